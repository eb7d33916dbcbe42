/*
 * Registers the cmdlet assembly with Windows PowerShell as a snap-in and supplies the fixed name,
 * vendor and description strings that PowerShell shows for it.
 */
using System.ComponentModel;                                // for RunInstallerAttribute
using System.Diagnostics;                                   // for EventLogInstaller
using System.Management.Automation;                         // for PSSnapIn, CmdletAttribute, etc.

namespace SMSQLPSSnapIn
{
    /// <summary>
    /// RunInstaller(true) lets installutil run the PSSnapIn installer, which registers the snap-in
    /// so it can be added by name.
    /// </summary>
    [RunInstaller(true)]
    public class SMSQLPSSnapIn : PSSnapIn
    {
        public SMSQLPSSnapIn()
            : base()
        {
        }

        #region Overriden Properties

        public override string Name
        {
            get
            {
                // This is the name given to Add-PSSnapin to load these cmdlets.
                return "PSSMSQL";
            }
        }

        public override string Vendor
        {
            get
            {
                return "GaldaLor, Inc.";
            }
        }

        public override string VendorResource
        {
            get
            {
                return "SnapManagerPSSnapin,GaldaLor";
            }
        }

        public override string Description
        {
            get
            {
                return "SnapManager for Sql Server - Cmdlets";
            }
        }

        public override string DescriptionResource
        {
            get
            {
                return "SnapManager for Sql Server - Cmdlets";
            }
        }
        #endregion
    }
}
