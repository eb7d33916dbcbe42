// Stand-in for SQL Server Management Objects (SMO), namespace Microsoft.SqlServer.Management.Smo:
// the server object over one instance folder of the local model (LocalModel.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo.Agent;

namespace Microsoft.SqlServer.Management.Smo
{
    /// <summary>
    /// Imitates the SMO server object over one instance folder of the local model. Server resolves
    /// that instance through the connection on each use. Information, Settings, Configuration and
    /// the collections read the instance's XML record, while the attach, detach, session and
    /// Configuration.Alter calls write back to the model.
    /// </summary>
    public class SmoException : SqlServerManagementException
    {
        public SmoException() { }
        public SmoException(string message) : base(message) { }
        public SmoException(string message, Exception inner) : base(message, inner) { }
    }

    public class FailedOperationException : SmoException
    {
        public FailedOperationException(string message) : base(message) { }
        public FailedOperationException(string message, Exception inner) : base(message, inner) { }

        /// <summary>"X failed for Server 'S'." with the server's own error inside, as SMO reports it.</summary>
        internal static FailedOperationException For(string operation, string target, string error)
        {
            return new FailedOperationException(operation + " failed for " + target + ". ",
                new ExecutionFailureException("An exception occurred while executing a Transact-SQL statement or batch.", new Exception(error)));
        }
    }

    public enum FileStreamEffectiveLevel
    {
        Disabled = 0,
        TSqlAccess = 1,
        TSqlLocalFileSystemAccess = 2,
        TSqlFullFileSystemAccess = 3
    }

    /// <summary>Base of the collections: a fresh read of the model on each use.</summary>
    public abstract class SmoCollectionBase<T> : ICollection where T : class
    {
        internal abstract List<T> Items();
        internal abstract string KeyOf(T item);

        public int Count { get { return Items().Count; } }
        public T this[int index] { get { return Items()[index]; } }
        public T this[string name] { get { return Items().FirstOrDefault(i => string.Equals(KeyOf(i), name, StringComparison.OrdinalIgnoreCase)); } }
        public bool Contains(string name) { return this[name] != null; }
        // The items are read from the local model on each call, so there is no cached list to re-read.
        public void Refresh() { }
        public IEnumerator GetEnumerator() { return Items().GetEnumerator(); }
        public void CopyTo(Array array, int index) { ((ICollection)Items()).CopyTo(array, index); }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return this; } }
    }

    /// <summary>A SQL Server instance of this machine.</summary>
    public class Server
    {
        private readonly ServerConnection m_conn;
        private JobServer m_jobServer;

        public Server() : this(new ServerConnection()) { }
        public Server(string name) : this(new ServerConnection(name)) { }
        public Server(ServerConnection serverConnection)
        {
            m_conn = serverConnection;
        }

        public ServerConnection ConnectionContext { get { return m_conn; } }
        internal InstanceModel Instance { get { return m_conn.EnsureOpen(); } }

        public string Name { get { return Instance.ServerName; } }
        public string InstanceName { get { return Instance.InstanceName; } }
        public int VersionMajor { get { return Information.Version.Major; } }
        public int VersionMinor { get { return Information.Version.Minor; } }
        public Information Information { get { return new Information(this); } }
        public Settings Settings { get { return new Settings(this); } }
        public Configuration Configuration { get { return m_config ?? (m_config = new Configuration(this)); } }
        private Configuration m_config;

        public FileStreamEffectiveLevel FilestreamLevel
        {
            get { return (FileStreamEffectiveLevel)Enum.Parse(typeof(FileStreamEffectiveLevel), LocalModel.Attr(Instance.LoadInstance().Root, "FilestreamLevel", "Disabled"), true); }
        }

        public DatabaseCollection Databases { get { return new DatabaseCollection(this); } }
        public AvailabilityGroupCollection AvailabilityGroups { get { return new AvailabilityGroupCollection(this); } }
        public JobServer JobServer { get { return m_jobServer ?? (m_jobServer = new JobServer(this)); } }

        /// <summary>Which properties SMO fetches with a collection; the model reads whole records, so
        /// there is nothing to choose.</summary>
        public void SetDefaultInitFields(Type typeObject, bool allFields) { }
        public void SetDefaultInitFields(Type typeObject, params string[] fields) { }

        /// <summary>Attaches the given files as a database: the first is the primary data file, .ldf
        /// files are logs.</summary>
        public void AttachDatabase(string name, StringCollection files)
        {
            InstanceModel inst = Instance;
            string target = "Server '" + Name + "'";
            if (inst.FindDatabase(name) != null)
                throw FailedOperationException.For("Attach database", target, "Database '" + name + "' already exists. Choose a different database name.");
            if (files == null || files.Count == 0)
                throw FailedOperationException.For("Attach database", target, "No files were given for database '" + name + "'.");
            List<DatabaseFileModel> list = new List<DatabaseFileModel>();
            foreach (string file in files)
            {
                string local = LocalModel.ToLocal(file);
                if (!File.Exists(local))
                    throw FailedOperationException.For("Attach database", target, "Unable to open the physical file \"" + file + "\". Operating system error 2: \"2(The system cannot find the file specified.)\".");
                DatabaseModel owner = inst.DatabaseUsingFile(local);
                if (owner != null)
                    throw FailedOperationException.For("Attach database", target, "The file \"" + file + "\" is in use by database '" + owner.Name + "'.");
                bool isLog = string.Equals(Path.GetExtension(local), ".ldf", StringComparison.OrdinalIgnoreCase);
                string logical = Path.GetFileNameWithoutExtension(local);
                list.Add(new DatabaseFileModel { LogicalName = logical, IsLog = isLog, FileGroup = isLog ? null : "PRIMARY", StoredPath = LocalModel.ToWindows(local) });
            }
            if (list[0].IsLog)
                throw FailedOperationException.For("Attach database", target, "The first file given for database '" + name + "' is not a primary data file.");
            inst.CreateDatabaseRecord(name, list);
        }

        /// <summary>
        /// updateStatistics is ignored here, whereas SMO updates the database's statistics before
        /// detaching when it is true.
        /// </summary>
        public void DetachDatabase(string databaseName, bool updateStatistics)
        {
            InstanceModel inst = Instance;
            string target = "Server '" + Name + "'";
            DatabaseModel db = inst.FindDatabase(databaseName);
            if (db == null)
                throw FailedOperationException.For("Detach database", target, "The database '" + databaseName + "' does not exist. Supply a valid database name.");
            if (LocalModel.BoolAttr(db.Root, "IsSystemObject"))
                throw FailedOperationException.For("Detach database", target, "Cannot detach the system database '" + databaseName + "'.");
            if (inst.Sessions().Any(s => string.Equals(s[2], db.Name, StringComparison.OrdinalIgnoreCase)))
                throw FailedOperationException.For("Detach database", target, "Cannot detach the database '" + databaseName + "' because it is currently in use.");
            db.Detach();
        }

        /// <summary>Ends the sessions that use the database.</summary>
        public void KillAllProcesses(string databaseName)
        {
            InstanceModel inst = Instance;
            if (inst.FindDatabase(databaseName) == null)
                throw FailedOperationException.For("Kill all processes", "Server '" + Name + "'", "Database '" + databaseName + "' does not exist.");
            foreach (string[] s in inst.Sessions())
                if (string.Equals(s[2], databaseName, StringComparison.OrdinalIgnoreCase) && int.Parse(s[0]) != m_conn.ProcessID)
                    inst.CloseSession(int.Parse(s[0]));
        }

        /// <summary>The instance's sessions, one row each.</summary>
        public DataTable EnumProcesses()
        {
            DataTable t = new DataTable("Processes");
            t.Columns.Add("Spid", typeof(int));
            t.Columns.Add("Login", typeof(string));
            t.Columns.Add("Host", typeof(string));
            t.Columns.Add("Status", typeof(string));
            t.Columns.Add("Database", typeof(string));
            t.Columns.Add("Program", typeof(string));
            t.Columns.Add("IsSystem", typeof(bool));
            foreach (string[] s in Instance.Sessions())
                t.Rows.Add(int.Parse(s[0]), s[1], Environment.MachineName, "sleeping", s[2], "pid " + s[4], false);
            return t;
        }
    }

    public class Information
    {
        private readonly Server m_server;
        private readonly XElement m_root;

        internal Information(Server server)
        {
            m_server = server;
            m_root = server.Instance.LoadInstance().Root;
        }

        public Version Version { get { return new Version(VersionString); } }
        public string VersionString { get { return LocalModel.Attr(m_root, "Version", "11.0.2100.60"); } }
        public string ProductLevel { get { return LocalModel.Attr(m_root, "ProductLevel", "RTM"); } }
        public string Edition { get { return LocalModel.Attr(m_root, "Edition", "Developer Edition"); } }
        public bool IsClustered { get { return LocalModel.BoolAttr(m_root, "IsClustered"); } }
        public string RootDirectory { get { return LocalModel.ToWindows(m_server.Instance.Dir); } }
        public string ErrorLogPath { get { return LocalModel.ToWindows(Path.Combine(m_server.Instance.Dir, "Log")); } }

        /// <summary>The folder of master's primary data file.</summary>
        public string MasterDBPath
        {
            get
            {
                DatabaseModel master = m_server.Instance.FindDatabase("master");
                if (master == null)
                    return RootDirectory;
                string file = master.Files.First(f => !f.IsLog).FileName;
                return file.Substring(0, Math.Max(file.LastIndexOfAny(new[] { '\\', '/' }), 0));
            }
        }
    }

    public class Settings
    {
        private readonly Server m_server;

        internal Settings(Server server)
        {
            m_server = server;
        }

        /// <summary>Default folder for new data files; empty when the instance sets none.</summary>
        public string DefaultFile { get { return LocalModel.Attr(m_server.Instance.LoadInstance().Root, "DefaultFile", ""); } }
    }

    public class ConfigProperty
    {
        internal readonly string Name;
        internal readonly bool Dynamic;
        internal int? Pending;
        private readonly Configuration m_config;

        internal ConfigProperty(Configuration config, string name, bool dynamic)
        {
            m_config = config;
            Name = name;
            Dynamic = dynamic;
        }

        internal XElement Element(XDocument doc)
        {
            XElement e = doc.Root.Elements("Configuration").FirstOrDefault(c => LocalModel.Attr(c, "Name") == Name);
            if (e == null)
            {
                e = new XElement("Configuration", new XAttribute("Name", Name), new XAttribute("ConfigValue", 0), new XAttribute("RunValue", 0));
                doc.Root.Add(e);
            }
            return e;
        }

        public int ConfigValue
        {
            get { return Pending ?? LocalModel.IntAttr(Element(m_config.Server.Instance.LoadInstance()), "ConfigValue"); }
            set { Pending = value; }
        }

        public int RunValue { get { return LocalModel.IntAttr(Element(m_config.Server.Instance.LoadInstance()), "RunValue"); } }
        public bool IsDynamic { get { return Dynamic; } }
    }

    /// <summary>sp_configure options. Alter writes the configured values; dynamic ones run at once,
    /// the others when the service starts again (Wmi Service.Start).</summary>
    public class Configuration
    {
        internal readonly Server Server;

        /// <summary>
        /// Only two options exist in this stub, while SMO's Configuration exposes every
        /// sp_configure option.
        /// </summary>
        internal Configuration(Server server)
        {
            Server = server;
            ShowAdvancedOptions = new ConfigProperty(this, "show advanced options", true);
            MaxWorkerThreads = new ConfigProperty(this, "max worker threads", true);
        }

        public ConfigProperty ShowAdvancedOptions { get; private set; }
        public ConfigProperty MaxWorkerThreads { get; private set; }

        public void Alter() { Alter(false); }

        /// <summary>
        /// overrideValueChecking is ignored here, while SMO uses it to reconfigure with override.
        /// </summary>
        public void Alter(bool overrideValueChecking)
        {
            InstanceModel inst = Server.Instance;
            XDocument doc = inst.LoadInstance();
            foreach (ConfigProperty p in new[] { ShowAdvancedOptions, MaxWorkerThreads })
            {
                if (p.Pending == null)
                    continue;
                if (p == MaxWorkerThreads && p.Pending.Value != 0 && (p.Pending.Value < 128 || p.Pending.Value > 65535))
                    throw FailedOperationException.For("Alter", "Configuration", "Configuration option 'max worker threads' value " + p.Pending.Value + " is out of range (0 or 128..65535).");
                XElement e = p.Element(doc);
                e.SetAttributeValue("ConfigValue", p.Pending.Value);
                if (p.Dynamic)
                    e.SetAttributeValue("RunValue", p.Pending.Value);
                p.Pending = null;
            }
            inst.SaveInstance(doc);
        }
    }

    public static class SmoApplication
    {
        public static DataTable EnumAvailableSqlServers() { return EnumAvailableSqlServers(false); }

        /// <summary>The instances of this machine (there is no network browsing here).</summary>
        public static DataTable EnumAvailableSqlServers(bool localOnly)
        {
            DataTable t = new DataTable("SqlServers");
            t.Columns.Add("Name", typeof(string));
            t.Columns.Add("Server", typeof(string));
            t.Columns.Add("Instance", typeof(string));
            t.Columns.Add("IsClustered", typeof(bool));
            t.Columns.Add("Version", typeof(string));
            t.Columns.Add("IsLocal", typeof(bool));
            foreach (InstanceModel inst in LocalModel.AllInstances())
            {
                XElement root = inst.LoadInstance().Root;
                t.Rows.Add(inst.ServerName, Environment.MachineName.ToUpperInvariant(), inst.InstanceName,
                    LocalModel.BoolAttr(root, "IsClustered"), LocalModel.Attr(root, "Version", ""), true);
            }
            return t;
        }

        public static DataTable EnumAvailableSqlServers(string name)
        {
            DataTable t = EnumAvailableSqlServers(true);
            // Any name other than this host gives an empty table here, whereas SMO looks for
            // instances on the named machine.
            if (!LocalModel.IsLocalHost(name))
                t.Clear();
            return t;
        }
    }
}
