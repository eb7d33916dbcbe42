using System.ServiceModel;
using System.Runtime.InteropServices;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// ISMSQLService service contract: every SMSQL operation on one duplex session, with progress
    /// sent back through ISMSQLNotifyCallback.
    /// </summary>
    [ServiceContract(Namespace = "http://GaldaLor.SnapManager.SMSQLServices"
    , CallbackContract = typeof(ISMSQLNotifyCallback))]
    public interface ISMSQLService : ISMSQLBackup, ISMSQLRestore, ISMSQLConfigure, ISMSQLVerify,
        ISMSQLDelete, ISMSQLAdmin, ISMSQLNotify
    {
    }

    /// <summary>
    /// ISMSQLBackup service contract
    /// </summary>
    [ServiceContract(Namespace = "http://GaldaLor.SnapManager.SMSQLServices")]
    public interface ISMSQLBackup
    {
        /// <summary>
        /// Back up the databases the input names
        /// </summary>
        /// <param name="pBackupIn">SmSqlBackupIn* pBackupIn</param>
        /// <param name="ppBackupResults">out SmSqlBackupResults** ppBackupResults</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void Backup(SmSqlBackupIn pBackupIn, out SmSqlBackupResults ppBackupResults);

        /// <summary>
        /// Progress of the running backup of this input
        /// </summary>
        /// <param name="pBackupIn">SmSqlBackupIn* pBackupIn</param>
        /// <param name="pServers">SmSqlInstances* pServers</param>
        /// <param name="pResult">out SmSqlBackupResult** pResult</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetBackupProgress(ref SmSqlBackupIn pBackupIn, ref SmSqlInstances pServers, out SmSqlBackupResult pResult);

        /// <summary>
        /// Backups made together with the selected backup of this database (the same snapshots)
        /// </summary>
        /// <param name="pDbSet">SmSqlDataSetDatabase* pDbSet</param>
        /// <param name="pDataInfo">SmSqlBackupDataInfo* pDataInfo</param>
        /// <param name="wszHost">LPCWSTR wszHost</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetOtherConcurrentBackups(SmSqlDataSetDatabase pDbSet, ref SmSqlBackupDataInfo pDataInfo, string wszHost);
    }

    /// <summary>
    /// ISMSQLAdmin service contract
    /// </summary>
    [ServiceContract(Namespace = "http://GaldaLor.SnapManager.SMSQLServices")]
    public interface ISMSQLAdmin
    {
        /// <summary>
        /// Cancel the operation running for this session
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void CancelOperation();

        /// <summary>
        /// Connect to a SQL Server instance
        /// </summary>
        /// <param name="wszServer">LPCWSTR wszServer</param>
        /// <param name="wszLogin">LPCWSTR wszLogin</param>
        /// <param name="wszPassword">LPCWSTR wszPassword</param>
        /// <param name="bNTAuth">bool bNTAuth</param>
        /// <param name="bConnected">out bool bConnected</param>
        /// <param name="lVersion">out int lVersion: the service's version</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void ConnectToSqlServer(string wszServer, string wszLogin, string wszPassword,
            [MarshalAs(UnmanagedType.U1)] bool bNTAuth, out bool bConnected, out int lVersion);

        /// <summary>
        /// Detach a database that runs on a snapshot LUN (a clone) and disconnect the LUN
        /// </summary>
        /// <param name="pDbs">SmSqlInstances* pDbs</param>
        /// <param name="nInstance">instance index</param>
        /// <param name="nDb">database index</param>
        /// <param name="bTerminateConnections">bool bTerminateConnections</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void DetachDatabaseOnSnapshotLun(SmSqlInstances pDbs, uint nInstance, uint nDb,
            [MarshalAs(UnmanagedType.U1)] bool bTerminateConnections);

        /// <summary>
        /// SQL Server instances on this host, or on the network
        /// </summary>
        /// <param name="ppServers">out SmSqlServers** ppServers</param>
        /// <param name="bLocal">bool bLocal</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetAvailableSqlServers(out SmSqlServers ppServers, [MarshalAs(UnmanagedType.U1)] bool bLocal);

        /// <summary>
        /// Nodes of the cluster the server belongs to
        /// </summary>
        /// <param name="wszServer">LPCWSTR wszServer</param>
        /// <param name="ppNodes">out SmSqlClusterNodes** ppNodes</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetClusterNodes(string wszServer, out SmSqlClusterNodes ppNodes);

        /// <summary>
        /// Fill in the backup datasets of one instance
        /// </summary>
        /// <param name="wszSqlServer">LPCWSTR wszSqlServer</param>
        /// <param name="wszHost">LPCWSTR wszHost</param>
        /// <param name="pInstanceSet">SmSqlDataSetDatabases* pInstanceSet</param>
        /// <param name="wszSnapInfoDir">LPCWSTR wszSnapInfoDir, null or empty for the configured one</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetOneInstanceDataSets(string wszSqlServer, string wszHost, ref SmSqlDataSetDatabases pInstanceSet, string wszSnapInfoDir);

        /// <summary>
        /// Databases of the connected server and the disks they are on
        /// </summary>
        /// <param name="ppInstances">out SmSqlInstances** ppInstances</param>
        /// <param name="ppLuns">out SmLunList** ppLuns</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetSqlServerDatabases(out SmSqlInstances ppInstances, out SmLunList ppLuns);

        /// <summary>
        /// Split a cloned database from its snapshot, or get the status of the split
        /// </summary>
        /// <param name="pDbs">SmSqlInstances* pDbs</param>
        /// <param name="nInstance">instance index</param>
        /// <param name="nDb">database index</param>
        /// <param name="bGetStatus">bool bGetStatus</param>
        /// <param name="bstrStatus">out BSTR: the status, or the new database</param>
        /// <param name="pLuns">SmLunList* pLuns</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SplitDatabaseAndGetStatus(SmSqlInstances pDbs, uint nInstance, uint nDb,
            [MarshalAs(UnmanagedType.U1)] bool bGetStatus, out string bstrStatus, SmLunList pLuns);

        /// <summary>
        /// Check that the verification (mount) SQL Server can be reached with these credentials
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void ValidateMountSqlServer(string wszServer, string wszLogin, string wszPassword,
            [MarshalAs(UnmanagedType.U1)] bool bNTAuth, [MarshalAs(UnmanagedType.U1)] bool bCheckVersion,
            out int lVersion, [MarshalAs(UnmanagedType.U1)] bool bLocal);

        /// <summary>
        /// ValidateMountSqlServer, also telling whether the server is a cluster instance and
        /// whether it is monitored by the cluster name object
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void ValidateMountSqlServer2(string wszServer, string wszLogin, string wszPassword,
            [MarshalAs(UnmanagedType.U1)] bool bNTAuth, [MarshalAs(UnmanagedType.U1)] bool bCheckVersion,
            out int lVersion, [MarshalAs(UnmanagedType.U1)] bool bLocal,
            out bool bClusterInstance, out bool bCnoMonitored);
    }
}
