using System.ServiceModel;
using System.Runtime.InteropServices;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// ISMSQLDelete service contract
    /// </summary>
    [ServiceContract(Namespace = "http://GaldaLor.SnapManager.SMSQLServices")]
    public interface ISMSQLDelete
    {
        /// <summary>
        /// Delete SM-SQL backup
        /// </summary>
        /// <param name="pBkInfo">const SmSqlBackupIn* pBkInfo</param>       
        /// <param name="fKeepRestore">float fKeepRestore</param>
        /// <param name="bDelRestoreExcess">BOOL bDelRestoreExcess</param>
        /// <param name="wszRptTimeStamp">LPCWSTR wszRptTimeStamp</param>
        /// <param name="bPreview">BOOL bPreview</param>         
        /// <param name="ppDelPreviewSnapshotList">out SmSqlSnapshotDeletePreview** ppDelPreviewSnapshotList</param>        
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void DeleteBackup(SmSqlBackupIn pBkInfo, float fKeepRestore, [MarshalAs(UnmanagedType.U1)]bool bDelRestoreExcess,
                          string wszRptTimeStamp, [MarshalAs(UnmanagedType.U1)]bool bPreview,
                          out  SmSqlSnapshotDeletePreviewList ppDelPreviewSnapshotList);

        /// <summary>
        /// Delete database from all its stream backup sets
        /// </summary>
        /// <param name="wszBackupPath">LPCWSTR wszBackupPath</param>
        /// <param name="wszServer">LPCWSTR wszServer</param>
        /// <param name="wszDbName">LPCWSTR wszDbName</param>
        /// <param name="wszTimeStamp">LPCWSTR wszTimeStamp</param>
        /// <param name="wszHost">LPCWSTR wszHost</param>
        /// <param name="bLogBackup">bool bLogBackup</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void DeleteStreamBackup(string wszBackupPath, string wszServer, string wszDbName,
                                    string wszTimeStamp, string wszHost, [MarshalAs(UnmanagedType.U1)]bool bLogBackup);

        /// <summary>
        /// Deletes one backup described by pDataInfo; bRemoteBackup selects remote-backup handling.
        /// The operation is two-way, so the caller waits for it to finish, and a failure reaches
        /// the console as a FaultException of SmException rather than a return code. The bool is
        /// marshalled as a single byte, matching the other flags in these contracts.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void DeleteSingleBackup(SmSqlBackupDataInfo pDataInfo, [MarshalAs(UnmanagedType.U1)]bool bRemoteBackup);
    }
}
