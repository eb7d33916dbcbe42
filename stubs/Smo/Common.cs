// Stand-in for SQL Server Management Objects (SMO), namespace Microsoft.SqlServer.Management.Common:
// the connection to a SQL Server instance of the local model (LocalModel.cs). Only the members the
// product calls.
using System;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.SqlServer.Management.Smo;

namespace Microsoft.SqlServer.Management.Common
{
    public class SqlServerManagementException : Exception
    {
        public SqlServerManagementException() { }
        public SqlServerManagementException(string message) : base(message) { }
        public SqlServerManagementException(string message, Exception inner) : base(message, inner) { }
    }

    public class ConnectionException : SqlServerManagementException
    {
        public ConnectionException(string message) : base(message) { }
        public ConnectionException(string message, Exception inner) : base(message, inner) { }
    }

    public class ConnectionFailureException : ConnectionException
    {
        public ConnectionFailureException(string message) : base(message) { }
        public ConnectionFailureException(string message, Exception inner) : base(message, inner) { }
    }

    public class ExecutionFailureException : ConnectionException
    {
        public ExecutionFailureException(string message) : base(message) { }
        public ExecutionFailureException(string message, Exception inner) : base(message, inner) { }
    }

    public enum AutoDisconnectMode
    {
        DisconnectIfPooled = 0,
        NoAutoDisconnect = 1
    }

    [Flags]
    public enum FixedServerRoles
    {
        None = 0,
        SysAdmin = 1,
        ServerAdmin = 2,
        SetupAdmin = 4,
        SecurityAdmin = 8,
        ProcessAdmin = 16,
        DBCreator = 32,
        DiskAdmin = 64,
        BulkAdmin = 128
    }

    /// <summary>A message the server sends while a statement runs (backup and restore completion).</summary>
    public class ServerMessageEventArgs : EventArgs
    {
        private readonly string m_message;

        public ServerMessageEventArgs(string message)
        {
            m_message = message;
        }

        public override string ToString()
        {
            return m_message;
        }
    }

    public delegate void ServerMessageEventHandler(object sender, ServerMessageEventArgs e);

    /// <summary>A session with one instance of the local model.</summary>
    public class ServerConnection
    {
        private int m_spid = -1;
        private FixedServerRoles m_roles;
        internal InstanceModel Instance;

        public ServerConnection()
        {
            LoginSecure = true;
            ConnectTimeout = 15;
            StatementTimeout = 600;
            ApplicationName = ".Net SqlClient Data Provider";
            AutoDisconnectMode = AutoDisconnectMode.DisconnectIfPooled;
            ServerInstance = "(local)";
        }

        public ServerConnection(string serverInstance) : this()
        {
            ServerInstance = serverInstance;
        }

        public string ServerInstance { get; set; }
        public bool LoginSecure { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// ConnectTimeout and StatementTimeout are only stored in this stub and never read again,
        /// whereas SMO applies them as the timeouts of the underlying connection and of each
        /// command it runs.
        /// </summary>
        public int ConnectTimeout { get; set; }
        public int StatementTimeout { get; set; }
        public string ApplicationName { get; set; }
        public AutoDisconnectMode AutoDisconnectMode { get; set; }
        public bool NonPooledConnection { get; set; }

        public bool IsOpen
        {
            get { return m_spid > 0 && Instance != null && Instance.SessionExists(m_spid); }
        }

        /// <summary>The session id (spid) of this connection.</summary>
        public int ProcessID
        {
            get { EnsureOpen(); return m_spid; }
        }

        public FixedServerRoles FixedServerRoles
        {
            get { EnsureOpen(); return m_roles; }
        }

        /// <summary>The login the session runs as.</summary>
        public string TrueLogin
        {
            get { EnsureOpen(); return m_login; }
        }
        private string m_login;

        public void Connect()
        {
            if (IsOpen)
                return;
            // Only an instance folder on this machine can be opened here, so a server name for
            // another host fails with ConnectionFailureException before any login check, where SMO
            // would try to reach that server over the network.
            InstanceModel inst = LocalModel.OpenInstance(ServerInstance);
            if (!inst.IsRunning)
                throw new ConnectionFailureException("Failed to connect to server " + ServerInstance + ".",
                    new Exception("A network-related or instance-specific error occurred while establishing a connection to SQL Server. The service " + inst.ServiceName + " is not running."));
            // In this stub the login is checked against the Login elements of instance.xml: a
            // Windows login by the current user name, a SQL login by the SHA-256 hex of the
            // password. SMO instead hands the credentials to SQL Server, which does the check.
            XElement login = Authenticate(inst);
            m_roles = FixedServerRoles.None;
            foreach (string r in (LocalModel.Attr(login, "Roles") ?? "").Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                m_roles |= (FixedServerRoles)Enum.Parse(typeof(FixedServerRoles), r, true);
            m_login = LocalModel.Attr(login, "Name");
            Instance = inst;
            m_spid = inst.OpenSession(m_login);
        }

        XElement Authenticate(InstanceModel inst)
        {
            XDocument doc = inst.LoadInstance();
            string user;
            XElement login;
            if (LoginSecure)
            {
                user = Environment.UserDomainName + @"\" + Environment.UserName;
                login = doc.Root.Elements("Login").FirstOrDefault(l => LocalModel.BoolAttr(l, "Windows") &&
                    (string.Equals(LocalModel.Attr(l, "Name"), user, StringComparison.OrdinalIgnoreCase) ||
                     string.Equals(LocalModel.Attr(l, "Name"), Environment.UserName, StringComparison.OrdinalIgnoreCase)));
            }
            else
            {
                user = Login ?? "";
                login = doc.Root.Elements("Login").FirstOrDefault(l => !LocalModel.BoolAttr(l, "Windows") &&
                    string.Equals(LocalModel.Attr(l, "Name"), user, StringComparison.OrdinalIgnoreCase));
                if (login != null && !string.Equals(LocalModel.Attr(login, "PasswordSha256"), Sha256(Password ?? ""), StringComparison.OrdinalIgnoreCase))
                    login = null;
            }
            if (login == null)
                throw new ConnectionFailureException("Failed to connect to server " + ServerInstance + ".",
                    new Exception("Login failed for user '" + user + "'."));
            return login;
        }

        internal static string Sha256(string s)
        {
            using (SHA256 sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("x2")));
        }

        public void Disconnect()
        {
            if (m_spid > 0 && Instance != null)
                Instance.CloseSession(m_spid);
            m_spid = -1;
        }

        /// <summary>Connects on first use, as SMO does.</summary>
        internal InstanceModel EnsureOpen()
        {
            if (!IsOpen)
            {
                m_spid = -1;
                Connect();
            }
            return Instance;
        }

        public DataSet ExecuteWithResults(string sqlCommand)
        {
            InstanceModel inst = EnsureOpen();
            DataSet ds = new DataSet();
            DataTable t = StatementAnswer(inst, sqlCommand);
            if (t != null)
                ds.Tables.Add(t);
            return ds;
        }

        public int ExecuteNonQuery(string sqlCommand)
        {
            InstanceModel inst = EnsureOpen();
            DataTable t = StatementAnswer(inst, sqlCommand);
            // This gives the row count of the stub's answer, so a SELECT reports how many rows it
            // found and DBCC CHECKDB gives -1, whereas SqlClient reports -1 for a SELECT and
            // counts only rows that were changed.
            return t == null ? -1 : t.Rows.Count;
        }

        /// <summary>SMO hands back a SqlDataReader, which only a live SQL Server can make; the
        /// stand-in gives a reader over the same rows.</summary>
        public DataTableReader ExecuteReader(string sqlCommand)
        {
            InstanceModel inst = EnsureOpen();
            DataTable t = StatementAnswer(inst, sqlCommand) ?? new DataTable();
            return t.CreateDataReader();
        }

        static readonly Regex s_endpoints = new Regex(@"^\s*SELECT\s+(?<cols>[\w\s,\*]+?)\s+FROM\s+sys\.tcp_endpoints(\s+WHERE\s+type_desc\s*=\s*'(?<type>[^']*)')?\s*;?\s*$", RegexOptions.IgnoreCase);
        static readonly Regex s_global = new Regex(@"^\s*SELECT\s+@@(?<v>VERSION|SERVERNAME|SPID)\s*;?\s*$", RegexOptions.IgnoreCase);
        static readonly Regex s_checkdb = new Regex(@"^\s*DBCC\s+CHECKDB\s*(\(\s*(N?'(?<db>[^']+)'|\[(?<db>[^\]]+)\]|(?<db>\w+))(\s*,[^)]*)?\s*\))?(\s+WITH\s+.*)?;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>Answers the statements the product sends; anything else fails as a statement the
        /// server does not understand.</summary>
        DataTable StatementAnswer(InstanceModel inst, string sql)
        {
            // Only three statement shapes are recognised: a SELECT of named columns or * from
            // sys.tcp_endpoints with an optional type_desc filter, SELECT @@VERSION, @@SERVERNAME
            // or @@SPID, and DBCC CHECKDB. Every other batch fails with ExecutionFailureException,
            // where SQL Server would run it.
            Match m = s_endpoints.Match(sql ?? "");
            if (m.Success)
            {
                XDocument doc = inst.LoadInstance();
                string[] cols = m.Groups["cols"].Value.Split(',').Select(c => c.Trim()).ToArray();
                if (cols.Length == 1 && cols[0] == "*")
                    cols = new[] { "name", "port", "type_desc", "state_desc" };
                DataTable t = new DataTable("tcp_endpoints");
                foreach (string c in cols)
                    t.Columns.Add(c, c.Equals("port", StringComparison.OrdinalIgnoreCase) ? typeof(int) : typeof(string));
                foreach (XElement e in doc.Root.Elements("Endpoint"))
                {
                    if (m.Groups["type"].Success && !string.Equals(LocalModel.Attr(e, "Type"), m.Groups["type"].Value, StringComparison.OrdinalIgnoreCase))
                        continue;
                    DataRow r = t.NewRow();
                    foreach (string c in cols)
                    {
                        switch (c.ToLowerInvariant())
                        {
                            case "port": r[c] = LocalModel.IntAttr(e, "Port"); break;
                            case "name": r[c] = LocalModel.Attr(e, "Name", ""); break;
                            case "type_desc": r[c] = LocalModel.Attr(e, "Type", ""); break;
                            case "state_desc": r[c] = LocalModel.Attr(e, "State", "STARTED"); break;
                            default: throw Fail(sql, "Invalid column name '" + c + "'.");
                        }
                    }
                    t.Rows.Add(r);
                }
                return t;
            }
            m = s_global.Match(sql ?? "");
            if (m.Success)
            {
                DataTable t = new DataTable();
                t.Columns.Add("Column1", typeof(string));
                Microsoft.SqlServer.Management.Smo.Server server = new Microsoft.SqlServer.Management.Smo.Server(this);
                switch (m.Groups["v"].Value.ToUpperInvariant())
                {
                    case "VERSION": t.Rows.Add("Microsoft SQL Server " + server.Information.VersionString + " " + server.Information.ProductLevel + " " + server.Information.Edition); break;
                    // The server name here is the current machine name in upper case, plus the
                    // instance folder for a named instance. SQL Server's @@SERVERNAME keeps the
                    // name recorded in sys.servers, which does not follow a later rename of the
                    // machine.
                    case "SERVERNAME": t.Rows.Add(inst.ServerName); break;
                    default: t.Rows.Add(m_spid.ToString()); break;
                }
                return t;
            }
            m = s_checkdb.Match(sql ?? "");
            if (m.Success)
            {
                DatabaseModel db = m.Groups["db"].Success ? inst.FindDatabase(m.Groups["db"].Value) : inst.FindDatabase("master");
                if (db == null)
                    throw Fail(sql, "Database '" + m.Groups["db"].Value + "' does not exist. Make sure that the name is entered correctly.");
                if (LocalModel.Attr(db.Root, "Status", "Normal") != "Normal")
                    throw Fail(sql, "Database '" + db.Name + "' cannot be opened. It is in the middle of a restore.");
                // This CHECKDB only checks that each listed data and log file exists and can be
                // read to its end. It checks no pages or allocations and sends no messages, unlike
                // the real DBCC CHECKDB.
                foreach (DatabaseFileModel f in db.Files)
                {
                    if (!System.IO.File.Exists(f.LocalPath))
                        throw Fail(sql, "Unable to open the physical file \"" + f.FileName + "\". Operating system error 2: \"2(The system cannot find the file specified.)\".");
                    using (System.IO.FileStream fs = System.IO.File.OpenRead(f.LocalPath))
                        fs.CopyTo(System.IO.Stream.Null);
                }
                return null;
            }
            throw Fail(sql, "Incorrect syntax, or a statement that this SQL Server stand-in does not carry out.");
        }

        static ExecutionFailureException Fail(string sql, string error)
        {
            return new ExecutionFailureException("An exception occurred while executing a Transact-SQL statement or batch.",
                new Exception(error + " (statement: " + sql + ")"));
        }
    }
}
