/*
 * Opens the job-migration window after warning when Windows was not booted normally and after
 * trying to apply branding.
 */
using System;
using System.Windows.Forms;

namespace SMSQLUpgradeJobs
{
    static class SMSQLUpgradeJobs
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The warning does not stop startup.
            if (SystemInformation.BootMode != BootMode.Normal)
            {
                MessageBox.Show("SMSQLUpgradeJob.exe is not designed to run in "
                                + "Safe Mode",
                                "SnapManager for SQL Server",
                                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            try
            {
                // A branding failure is swallowed so the window still opens.
                SMSQLClientCommon.SMSQLKeyStringsBase.SetBranding(true);
            }
            catch (Exception)
            {

            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SMSQLMigrateJobs());
        }
    }
}
