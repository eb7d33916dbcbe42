using System;
using System.ServiceModel;
using SMFW;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// The configure operations over the SQL Server layer (SmSqlSMO) and the storage (SmSDBroker) that this
    /// build does not carry out yet: each answers with the service's fault saying so.
    /// </summary>
    public partial class SMSQLService
    {
        #region ISMSQLConfigure

        public void SendEmail(SmNotifyInfo pNotifyInfo, string wszRptFile, string wszMsg, bool bAllOK)
        {
            throw NotInThisBuild("SendEmail");
        }

        public void SendTextToServer(string wszServer, string wszText, string wszRptTimeStamp, uint ulType, bool bAllOK, bool bEmail)
        {
            throw NotInThisBuild("SendTextToServer");
        }

        #endregion
    }
}
