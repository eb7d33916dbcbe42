using System.ServiceModel;
using System.Runtime.InteropServices;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// ISMSQLRestore service contract
    /// </summary>
    [ServiceContract(Namespace = "http://GaldaLor.SnapManager.SMSQLServices")]
    public interface ISMSQLRestore
    {
        /// <summary>
        /// Restore database
        /// </summary>
        /// <param name="pRestoreIn">const SmSqlRestoreDbIn* pRestoreIn</param>
        /// <param name="pRestoreDbSet">const SmSqlDataSetDatabase* pRestoreDbSet</param>
        /// <param name="restoreResult">out SmSqlRestoreResult restoreResult</param>        
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void Restore(SmSqlRestoreDbIn pRestoreIn, SmSqlDataSetDatabase pRestoreDbSet, out SmSqlRestoreResult restoreResult);

        /// <summary>
        /// Restore databases and stream backups
        /// </summary>
        /// <param name="pRestoreIn">SmSqlRestoreIn* pRestoreIn</param>
        /// <param name="pRestoreDbSet">const SmSqlDataSetDatabases* pRestoreDbSet</param>
        /// <param name="restoreResult">out SmSqlRestoreResult restoreResult</param>       
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void RestoreAll(SmSqlRestoreIn pRestoreIn, SmSqlDataSetDatabases pRestoreDbSet, out SmSqlRestoreResult restoreResult);

        /// <summary>
        /// Restore individual log
        /// </summary>
        /// <param name="wszLogPath">LPCWSTR wszLogPath</param>
        /// <param name="wszServer">LPCWSTR wszServer</param>
        /// <param name="wszDbName">LPCWSTR wszDbName</param>
        /// <param name="bRecovery">bool bRecovery</param>
        /// <param name="wszStandbyFile">LPCWSTR wszStandbyFile</param>
        /// <param name="bKeepReplication">bool bKeepReplication</param>
        /// <param name="pVldList">const SmLunList* pVldList</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void RestoreIndividualLog(string wszLogPath, string wszServer, string wszDbName, 
            [MarshalAs(UnmanagedType.U1)]bool bRecovery, string wszStandbyFile, 
            [MarshalAs(UnmanagedType.U1)]bool bKeepReplication, SmLunList pVldList);

        /// <summary>
        /// GetDetailRestoreDataSet
        /// </summary>
        /// <param name="ppRestoreDbSet">SmSqlDataSetDatabase** ppDataSet</param>
        /// <param name="wszOldHost">LPCWSTR wszOldHost</param>
        /// <param name="nFullBkIndex">int nFullBkIndex</param>
        /// <param name="bArchiveOnly">bool bArchiveOnly</param>
        /// <param name="wszOldInstance">string wszOldInstance</param>
        /// <param name="pVldList">const SmLunList* pVldList</param>
        /// <param name="wszAlwaysOnNode">const std::wstring&  wszAlwaysOnNode</param>
        /// <param name="bInternalCall">bool bInternalCall</param>
        /// <param name="pDbs">out SmSqlDatabases** ppDbs</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetDetailRestoreDataSet(ref SmSqlDataSetDatabase ppRestoreDbSet, string wszOldHost,
            int nFullBkIndex, [MarshalAs(UnmanagedType.U1)]bool bArchiveOnly, string wszOldInstance,
            SmLunList pVldList, string wszAlwaysOnNode, [MarshalAs(UnmanagedType.U1)]bool bInternalCall, out SmSqlDatabases pDbs);

        /// <summary>
        /// Get Restore Data sets
        /// </summary>
        /// <param name="ppSets">SmSqlDataSetInstances** ppSets</param>
        /// <param name="wszHost">LPCWSTR wszHost</param>
        /// <param name="wszSIFDir">LPCWSTR wszSIFDir</param>    
        /// <param name="bArchiveOnly">bool bArchiveOnly</param>    
        /// <param name="bQuickMode">bool bQuickMode</param>
        /// <param name="bGetLogs">bool bGetLogs</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetRestoreDataSets(out SmSqlDataSetInstances ppSets, string wszHost, string wszSIFDir,
            [MarshalAs(UnmanagedType.U1)]bool bArchiveOnly, [MarshalAs(UnmanagedType.U1)]bool bQuickMode,
            [MarshalAs(UnmanagedType.U1)]bool bGetLogs);

        /// <summary>
        /// Get Restore Data sets from a Server
        /// </summary>
        /// <param name="ppSets">SmSqlDataSetInstances** ppSets</param>
        /// <param name="wszHost">LPCWSTR wszHost</param>
        /// <param name="wszSIFDir">LPCWSTR wszSIFDir</param>   
        /// <param name="bArchiveOnly">bool bArchiveOnly</param>
        /// <param name="bQuickMode">bool bQuickMode</param>
        /// <param name="bGetLogs">bool bGetLogs</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetRestoreDataSets_OneServer(out SmSqlDataSetInstances ppSets, string wszHost, 
            string wszSIFDir, [MarshalAs(UnmanagedType.U1)]bool bArchiveOnly, 
            [MarshalAs(UnmanagedType.U1)]bool bQuickMode, [MarshalAs(UnmanagedType.U1)]bool bGetLogs);

        /// <param name="wszInstance">const _bstr_t& bstrInstance</param>
        /// <param name="bByVdisk">bool bByVdisk</param>
        /// <param name="wszHost">LPCWSTR wszHost</param>
        /// <param name="DbSet">SmSqlDataSetDatabase** ppDbSets</param>
        /// <param name="bSkipRemoteBackup">bool bSkipRemoteBackup</param>
        /// <param name="wszAlwaysOnNode">const std::wstring&  wszAlwaysOnNode</param>
        ///  <param name="bInternalCall">BOOL bInternalCall</param>     
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetOneDbDataSets(string wszInstance, [MarshalAs(UnmanagedType.U1)]bool bByVdisk,
            string wszHost, ref SmSqlDataSetDatabase DbSet, [MarshalAs(UnmanagedType.U1)]bool bSkipRemoteBackup,
            string wszAlwaysOnNode, [MarshalAs(UnmanagedType.U1)]bool bInternalCall);

        /// <summary>
        /// Mount proxy drive
        /// </summary>
        /// <param name="strDataSet">LPCWSTR wszDataSet</param>
        /// <param name="nBackupVersion">int nBackupVersion</param>
        /// <param name="strVLDComputer">LPCWSTR wszVLDComputer</param>
        /// <param name="strVLD">LPCWSTR wszVLD</param>
        /// <param name="strSnapshot">LPCWSTR wszSnapshot</param>
        /// <param name="strMountPointDir">LPCWSTR wszMountPointDir</param>
        /// <param name="bUseDrvLetterIfAvail">bool bUseDrvLetterIfAvail</param>
        /// <param name="strProxyServer">LPCWSTR wszProxyServer</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void RemoteMountProxyDrive(string strDataSet, int nBackupVersion, string strVLDComputer, string strVLD, 
            string strSnapshot, string strMountPointDir, out string strMounted, 
            [MarshalAs(UnmanagedType.U1)]bool bUseDrvLetterIfAvail, string strProxyServer);

        /// <summary>
        /// Remote dismount proxy drive
        /// </summary>
        /// <param name="strShare">LPCWSTR wszShare</param>
        /// <param name="strMountedLUN">LPCWSTR wszMountedLUN</param>
        /// <param name="strProxyServer">LPCWSTR wszProxyServer</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void RemoteDismountProxyDrive(string strShare, string strMountedLUN, string strProxyServer);

        /// <summary>
        /// Query the transaction log marks
        /// </summary>
        /// <param name="strInstance">string strInstance</param>
        /// <param name="strDbName">string strDbName</param>
        /// <param name="startLSN">string startLSN</param>
        /// <param name="endLSN">string endLSN</param>
        /// <param name="marks">SmSqlTransLogMarkList marks</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void QueryTransLogMarkList(string strInstance, string strDbName, string startLSN, string endLSN, out SmSqlTransLogMarkList marks);

        /// <summary>
        /// Get one availability group in reverse synchronization
        /// For each of primary and secondary databases, we need to get a list of backup sets, which contains the information about
        /// database, log backup and file-group backup.
        /// </summary>
        /// <param name="strServer">AG replica. this replica could be either primary or secondary. </param>
        /// <param name="strAGName">AG name</param>
        /// <param name="bIsSecondary">whether this sql node is AG secondary</param>
        /// <param name="AvailiabilityGroup">SmSqlAG AvailiabilityGroup</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetOneAGDatabasesForRestore(string strServer, string strAGName, out bool bIsSecondary, out SmSqlAG AvailiabilityGroup);

    }
}
