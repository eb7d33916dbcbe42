using System;
using System.ServiceModel;
using SMFW;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// NOT AVAILABLE IN THIS BUILD: verification for another server, proxy drives, the marked
    /// transactions of log backups (the SQL Server stand-in keeps none) and the licence
    /// operations. Each answers with the service's fault saying so.
    /// </summary>
    public partial class SMSQLService
    {
        private static FaultException<SmException> NotInThisBuild(string operation)
        {
            return SmFault(E_FAIL, String.Format("The operation {0} is not available in this build of the SnapManager service.", operation));
        }

        #region ISMSQLVerify

        public uint RemoteDBCCVerify(ref MountInfo pMountSet, SmLunList lunList)
        {
            throw NotInThisBuild("RemoteDBCCVerify");
        }

        #endregion

        #region ISMSQLConfigure

        public void SetServerSideLicense(string wszLicenseKey)
        {
            throw NotInThisBuild("SetServerSideLicense");
        }

        public void GetServerSideLicense(ref string wszLicenseKey, ref bool pbValid)
        {
            throw NotInThisBuild("GetServerSideLicense");
        }



        #endregion

        #region ISMSQLRestore

        public void RemoteMountProxyDrive(string strDataSet, int nBackupVersion, string strVLDComputer, string strVLD, string strSnapshot, string strMountPointDir, out string strMounted, bool bUseDrvLetterIfAvail, string strProxyServer)
        {
            throw NotInThisBuild("RemoteMountProxyDrive");
        }

        public void RemoteDismountProxyDrive(string strShare, string strMountedLUN, string strProxyServer)
        {
            throw NotInThisBuild("RemoteDismountProxyDrive");
        }

        public void QueryTransLogMarkList(string strInstance, string strDbName, string startLSN, string endLSN, out SmSqlTransLogMarkList marks)
        {
            throw NotInThisBuild("QueryTransLogMarkList");
        }

        #endregion

    }
}
