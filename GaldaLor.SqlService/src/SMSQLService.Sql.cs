using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using SmSqlSMO;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// The connect and admin operations over the SQL Server layer (SmSqlSMO): which instances there are,
    /// connecting to one with the caller's credentials, and what databases and files it has.
    /// </summary>
    public partial class SMSQLService
    {
        /// <summary>SMSQLERR_INITSVR_CONNECTSQL: the clients try another instance on this error.</summary>
        private const uint SMSQLERR_INITSVR_CONNECTSQL = 0xC0040804;

        private const int LoginTimeout = 30;

        /// <summary>The instance each session connected to, with its credentials.</summary>
        private readonly Dictionary<string, SqlLogin> m_sessionLogins = new Dictionary<string, SqlLogin>();

        private class SqlLogin
        {
            public string Server;
            public string Login;
            public string Password;
            public bool NTAuth;
        }

        /// <summary>
        /// Connects to the instance with the caller's credentials and keeps them for the session's
        /// later calls. A failed connection is the fault SMSQLERR_INITSVR_CONNECTSQL.
        /// </summary>
        private CSmSqlSMO Connect(string server, string login, string password, bool bNTAuth)
        {
            CSmSqlSMO smo = new CSmSqlSMO(LoginTimeout);
            if (!smo.GetServerInstance(server, login, password, bNTAuth, LoginTimeout))
            {
                string error = smo.GetLastSMOError();
                smo.Dispose();
                throw SmFault(SMSQLERR_INITSVR_CONNECTSQL, String.Format("Failed to connect to SQL Server {0}. {1}", server, error));
            }
            return smo;
        }

        private CSmSqlSMO ConnectSession()
        {
            SqlLogin login;
            lock (m_sessionLogins)
            {
                if (!m_sessionLogins.TryGetValue(SessionId, out login))
                {
                    throw SmFault(SMSQLERR_INITSVR_CONNECTSQL, "The session is not connected to a SQL Server instance.");
                }
            }
            return Connect(login.Server, login.Login, login.Password, login.NTAuth);
        }

        private void RememberLogin(string server, string login, string password, bool bNTAuth)
        {
            SqlLogin sqlLogin = new SqlLogin();
            sqlLogin.Server = server;
            sqlLogin.Login = login;
            sqlLogin.Password = password;
            sqlLogin.NTAuth = bNTAuth;
            lock (m_sessionLogins)
            {
                m_sessionLogins[SessionId] = sqlLogin;
            }
        }

        /// <summary>
        /// Connects the session to the instance. bServerAdmin tells whether the login is a
        /// sysadmin; lVersion is this service's version, which the clients compare with theirs.
        /// </summary>
        public void ConnectToSqlServer(string wszServer, string wszLogin, string wszPassword, bool bNTAuth, out bool bConnected, out int lVersion)
        {
            using (CSmSqlSMO smo = Connect(wszServer, wszLogin, wszPassword, bNTAuth))
            {
                bConnected = smo.IsSystemAdmin();
                smo.Disconnect();
            }
            RememberLogin(wszServer, wszLogin, wszPassword, bNTAuth);
            lVersion = ServiceVersion;
        }

        /// <summary>
        /// The launch check of the clients: with bTryConnectSQL the instance must take the login,
        /// and plSqlVersion is its major version. This host is in no cluster.
        /// </summary>
        public void VerifySmSqlLanuch(string wszServer, string wszLogin, string wszPasswd, bool bNTAuth, bool bTryConnectSQL, bool bCheckSQLVersion, out bool bMSCS, out string bstrMSCSNode, out int plSqlVersion)
        {
            bMSCS = false;
            bstrMSCSNode = String.Empty;
            plSqlVersion = 0;
            if (bTryConnectSQL)
            {
                using (CSmSqlSMO smo = Connect(wszServer, wszLogin, wszPasswd, bNTAuth))
                {
                    plSqlVersion = smo.GetMajorVersion();
                    smo.Disconnect();
                }
                RememberLogin(wszServer, wszLogin, wszPasswd, bNTAuth);
            }
        }

        /// <summary>The verification server must take the login; lVersion is its major version.</summary>
        public void ValidateMountSqlServer(string wszServer, string wszLogin, string wszPassword, bool bNTAuth, bool bCheckVersion, out int lVersion, bool bLocal)
        {
            using (CSmSqlSMO smo = Connect(wszServer, wszLogin, wszPassword, bNTAuth))
            {
                lVersion = smo.GetMajorVersion();
                smo.Disconnect();
            }
        }

        /// <summary>ValidateMountSqlServer; the instance is no cluster instance and no cluster name object watches it.</summary>
        public void ValidateMountSqlServer2(string wszServer, string wszLogin, string wszPassword, bool bNTAuth, bool bCheckVersion, out int lVersion, bool bLocal, out bool bClusterInstance, out bool bCnoMonitored)
        {
            ValidateMountSqlServer(wszServer, wszLogin, wszPassword, bNTAuth, bCheckVersion, out lVersion, bLocal);
            bClusterInstance = false;
            bCnoMonitored = false;
        }

        /// <summary>The SQL Server instances of this machine (there is no network browsing here).</summary>
        public void GetAvailableSqlServers(out SmSqlServers ppServers, bool bLocal)
        {
            DataTable servers = null;
            CSmSqlSMOBase smo = new CSmSqlSMOBase();
            if (!smo.GetInstalledInstances(ref servers))
            {
                throw SmFault(E_FAIL, "Failed to list the SQL Server instances. " + smo.GetLastSMOError());
            }
            List<string> names = new List<string>();
            foreach (DataRow row in servers.Rows)
            {
                names.Add((string)row["Name"]);
            }
            ppServers = new SmSqlServers();
            ppServers.nServers = names.Count;
            ppServers.ppwszServer = names.ToArray();
        }

        /// <summary>
        /// The databases of the instance the session connected to, with their file groups, data
        /// and log files and status, each file with the index of its LUN in the LUN list.
        /// </summary>
        public void GetSqlServerDatabases(out SmSqlInstances ppInstances, out SmLunList ppLuns)
        {
            SmSqlDatabases instance;
            using (CSmSqlSMO smo = ConnectSession())
            {
                instance = ReadInstance(smo, CurrentServer());
                smo.Disconnect();
            }

            ppInstances = new SmSqlInstances();
            ppInstances.wszHost = Dns.GetHostName();
            ppInstances.nMaxDbJob = m_settings.MaxDbPerJob;
            ppInstances.cHosts = 1;
            ppInstances.rgHosts = new SmSqlSQLHost[] { new SmSqlSQLHost() };
            ppInstances.rgHosts[0].bActive = true;
            ppInstances.rgHosts[0].wszHost = ppInstances.wszHost;
            ppInstances.rgHosts[0].nInstStartIndex = 0;
            ppInstances.rgHosts[0].nInstCount = 1;
            ppInstances.cInstances = 1;
            ppInstances.pDbs = new SmSqlDatabases[] { instance };

            ppLuns = ReadLunList();
            foreach (SmSqlDatabase db in instance.pDb)
            {
                MarkDisks(db, ppLuns);
            }
            // A user database that shares its data LUN with another is backed up, cloned and
            // deleted with it: the LUN is their multi-database disk; a database alone has none.
            foreach (SmSqlDatabase db in instance.pDb)
            {
                db.nMultiDBsDiskID = -1;
                foreach (SmSqlDatabase other in instance.pDb)
                {
                    if (other != db && !db.bSystemDb && !other.bSystemDb && db.nDbDisk1 >= 0 && other.nDbDisk1 == db.nDbDisk1)
                    {
                        db.nMultiDBsDiskID = db.nDbDisk1;
                    }
                }
            }
            MarkCloneDatabases(ppInstances);
        }

        private string CurrentServer()
        {
            lock (m_sessionLogins)
            {
                return m_sessionLogins[SessionId].Server;
            }
        }

        /// <summary>The instance's version, paths, databases and availability groups as SmSqlSMO reads them.</summary>
        private static SmSqlDatabases ReadInstance(CSmSqlSMO smo, string server)
        {
            SmSqlDatabases instance = new SmSqlDatabases();
            instance.wszServer = server;
            string serviceName = null;
            smo.GetServiceName(server, ref serviceName);
            instance.wszServiceName = serviceName;
            // The clients list the databases of an instance whose service runs; SmSqlSMO answers in
            // SMO's numbering, the contract has its own.
            int smoState = 0;
            ServiceState state = ServiceState.UNKNOWN;
            if (new CSmSqlSMOService().GetSQLServerStatus(server, ref smoState, false))
            {
                Enum.TryParse(((Microsoft.SqlServer.Management.Smo.Wmi.ServiceState)smoState).ToString(), out state);
            }
            instance.lSvcStatus = (int)state;
            int maxThreads = 0, currentThreads = 0;
            smo.GetMaxWorkerThread(ref maxThreads, ref currentThreads);
            instance.lMaxWorkThread = maxThreads;
            instance.lCurrentThread = currentThreads;
            string productLevel = null, version = null, root = null, errorLog = null, defaultFile = null;
            smo.GetVersionString(ref productLevel, ref version);
            smo.GetSQLRootPath(ref root, ref errorLog, ref defaultFile);
            instance.wszVersion = version;
            instance.wszProductLevel = productLevel;
            instance.lSqlVersion = smo.GetMajorVersion();
            instance.wszSQLRootPath = root;
            instance.wszSQLDataRootPath = defaultFile;
            instance.wszSQLErrorLogPath = errorLog;

            List<SmSqlDatabase> databases = new List<SmSqlDatabase>();
            string name = null;
            smo.ResetDBEnumerator();
            for (int i = 0; smo.GetNextDb(i, ref name); i++)
            {
                databases.Add(ReadDatabase(smo, name, instance.lSqlVersion));
            }
            instance.cDBs = (uint)databases.Count;
            instance.pDb = databases.ToArray();
            ReadAvailabilityGroups(instance);
            return instance;
        }

        /// <summary>The current database of the enumeration (GetNextDb) with its files.</summary>
        private static SmSqlDatabase ReadDatabase(CSmSqlSMO smo, string name, int sqlVersion)
        {
            SmSqlDatabase db = new SmSqlDatabase();
            db.wszDbName = name;
            db.lDbID = smo.GetDbID();
            db.bSystemDb = smo.IsSystemDb();
            db.lDbSqlVersion = sqlVersion;
            Microsoft.SqlServer.Management.Smo.DatabaseStatus status = Microsoft.SqlServer.Management.Smo.DatabaseStatus.Normal;
            if (smo.GetDbStatus(ref status))
            {
                db.dbStatus = smo.SmoToSmSqlDbStatus(status);
            }
            bool simpleRecovery = false, readOnly = false;
            if (smo.GetDbOptions(ref simpleRecovery, ref readOnly))
            {
                db.bSimpleRecoveryMode = simpleRecovery;
            }
            // A system administrator, the owner and a backup operator back up by their role; any
            // other login needs both backup permissions granted.
            bool backupRole = false;
            smo.IsBackupOperator(ref backupRole);
            db.bNoBackupPermission = !smo.IsSystemAdmin() && !backupRole && smo.IsNoBackupPermission();

            List<SmSqlFileGroup> groups = new List<SmSqlFileGroup>();
            int groupCount = 0;
            smo.GetFGCount(ref groupCount);
            for (int g = 0; g < groupCount; g++)
            {
                string groupName = null;
                if (!smo.GetNextFG(g, ref groupName))
                {
                    break;
                }
                SmSqlFileGroup group = new SmSqlFileGroup();
                group.wszGroupName = groupName;
                List<SmSqlDbLogFile> files = new List<SmSqlDbLogFile>();
                int fileCount = 0;
                smo.GetDataFileCount(ref fileCount);
                for (int f = 0; f < fileCount; f++)
                {
                    string path = null, fileName = null;
                    if (smo.GetNextDataFile(f, ref path, ref fileName))
                    {
                        files.Add(NewFile(path, fileName));
                    }
                }
                group.cDbFiles = (uint)files.Count;
                group.pDbFile = files.ToArray();
                groups.Add(group);
            }
            db.cFGs = (uint)groups.Count;
            db.pFileGroup = groups.ToArray();

            List<SmSqlDbLogFile> logs = new List<SmSqlDbLogFile>();
            int logCount = 0;
            smo.GetLogCount(ref logCount);
            for (int l = 0; l < logCount; l++)
            {
                string path = null, fileName = null;
                if (smo.GetNextLog(l, ref path, ref fileName))
                {
                    logs.Add(NewFile(path, fileName));
                }
            }
            db.cLogFiles = (uint)logs.Count;
            db.pLogFile = logs.ToArray();
            // SQL Server reads an online database and writes it unless it is read-only. One it
            // cannot read, or with a file off the LUNs, is not (yet) configured: bad.
            if ((db.dbStatus & EnumDbStatus.ENUM_DBSTATUS_ONLINE) != 0)
            {
                db.dbAccess = readOnly ? EnumDbAccess.Readable | EnumDbAccess.eDbAccess_readonly_mode : EnumDbAccess.DB_ACCESS_READWRITE;
            }
            bool onLuns = logs.TrueForAll(f => IsLunPath(f.wszFilePath));
            foreach (SmSqlFileGroup group in groups)
            {
                onLuns &= Array.TrueForAll(group.pDbFile, f => IsLunPath(f.wszFilePath));
            }
            db.bBad_DBs = db.dbAccess == 0 || !onLuns;
            db.cVolume = 0;
            db.pVolume = new SmVolumeInfo[0];
            return db;
        }

        /// <summary>A file with the drive it is on.</summary>
        private static SmSqlDbLogFile NewFile(string path, string name)
        {
            SmSqlDbLogFile file = new SmSqlDbLogFile();
            file.wszFilePath = path;
            file.wszFileName = name;
            file.wszDBDisk = (path != null && path.Length >= 2 && path[1] == ':') ? path.Substring(0, 2).ToUpperInvariant() + "\\" : String.Empty;
            file.nDisk = -1;
            file.nVolume = -1;
            file.nQTree = -1;
            return file;
        }
    }
}
