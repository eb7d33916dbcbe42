// Stand-in for SQL Server Management Objects (SMO), namespace Microsoft.SqlServer.Management.Smo:
// databases, their files, filegroups, status and options, read from each database folder's
// database.xml in the local model (LocalModel.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Management.Smo
{
    [Flags]
    public enum DatabaseStatus
    {
        Normal = 1,
        Restoring = 2,
        RecoveryPending = 4,
        Recovering = 8,
        Suspect = 16,
        Offline = 32,
        Standby = 64,
        Shutdown = 128,
        EmergencyMode = 256,
        AutoClosed = 512,
        Inaccessible = 992
    }

    public enum RecoveryModel
    {
        Full = 1,
        BulkLogged = 2,
        Simple = 3
    }

    public enum DatabaseUserAccess
    {
        Multiple = 0,
        Single = 1,
        Restricted = 2
    }

    public enum TerminationClause
    {
        FailOnOpenTransactions = 0,
        RollbackTransactionsImmediately = 1
    }

    public class DatabaseCollection : SmoCollectionBase<Database>
    {
        private readonly Server m_server;

        internal DatabaseCollection(Server server)
        {
            m_server = server;
        }

        internal override List<Database> Items()
        {
            return m_server.Instance.Databases().Select(d => new Database(m_server, d)).ToList();
        }

        internal override string KeyOf(Database item) { return item.Name; }
    }

    public class Database
    {
        private readonly Server m_server;
        internal DatabaseModel Model;
        private DatabaseOptions m_options;

        internal Database(Server server, DatabaseModel model)
        {
            m_server = server;
            Model = model;
        }

        public Server Parent { get { return m_server; } }
        public string Name { get { return Model.Name; } }
        public int ID { get { return Model.ID; } }

        public DatabaseStatus Status
        {
            get { return (DatabaseStatus)Enum.Parse(typeof(DatabaseStatus), Model.Get("Status", "Normal"), true); }
        }

        public bool IsSystemObject { get { return LocalModel.BoolAttr(Model.Root, "IsSystemObject"); } }
        public bool IsDatabaseSnapshot { get { return LocalModel.BoolAttr(Model.Root, "IsDatabaseSnapshot"); } }
        public bool IsFullTextEnabled { get { return LocalModel.BoolAttr(Model.Root, "IsFullTextEnabled"); } }

        bool IsSysAdmin { get { return (m_server.ConnectionContext.FixedServerRoles & FixedServerRoles.SysAdmin) != 0; } }

        bool InList(string attribute, string user)
        {
            return (Model.Get(attribute, "") ?? "").Split(';').Any(u => string.Equals(u.Trim(), user, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>dbo for sysadmin logins and the owner, else the login's own user name.</summary>
        public string UserName
        {
            get { return IsDbOwner ? "dbo" : m_server.ConnectionContext.TrueLogin; }
        }

        public bool IsDbOwner
        {
            get { return IsSysAdmin || InList("Owners", m_server.ConnectionContext.TrueLogin); }
        }

        public bool IsDbBackupOperator
        {
            get { return IsDbOwner || InList("BackupOperators", m_server.ConnectionContext.TrueLogin); }
        }

        public DatabaseOptions DatabaseOptions { get { return m_options ?? (m_options = new DatabaseOptions(this)); } }

        public FileGroupCollection FileGroups { get { return new FileGroupCollection(this); } }
        public LogFileCollection LogFiles { get { return new LogFileCollection(Model.Files.Where(f => f.IsLog).Select(f => new LogFile(f)).ToList()); } }

        public FullTextCatalogCollection FullTextCatalogs
        {
            get
            {
                return new FullTextCatalogCollection(Model.Root.Elements("FullTextCatalog").Select(e => new FullTextCatalog(
                    LocalModel.Attr(e, "Name"), LocalModel.ToWindows(LocalModel.ToLocal(LocalModel.Attr(e, "RootPath"))))).ToList());
            }
        }

        /// <summary>The permissions granted to the user in this database (Grant elements of the
        /// record).</summary>
        public DatabasePermissionInfo[] EnumDatabasePermissions(string granteeName)
        {
            return Model.Root.Elements("Grant")
                .Where(g => string.Equals(LocalModel.Attr(g, "User"), granteeName, StringComparison.OrdinalIgnoreCase))
                .Select(g => new DatabasePermissionInfo(LocalModel.Attr(g, "User"), new DatabasePermissionSet((LocalModel.Attr(g, "Permissions") ?? "").Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))))
                .ToArray();
        }

        public void Alter() { Alter(TerminationClause.FailOnOpenTransactions); }

        /// <summary>Writes the changed options to the record.</summary>
        public void Alter(TerminationClause terminationClause)
        {
            // Only UserAccess, ReadOnly and RecoveryModel reach database.xml, and only when
            // DatabaseOptions was read since the last Alter or Refresh; otherwise nothing is
            // written. SMO's Alter scripts every changed property of the database.
            DatabaseOptions o = m_options;
            if (o == null)
                return;
            if (o.PendingUserAccess.HasValue && o.PendingUserAccess.Value != DatabaseUserAccess.Multiple)
            {
                int mine = m_server.ConnectionContext.ProcessID;
                var others = m_server.Instance.Sessions().Where(s => string.Equals(s[2], Name, StringComparison.OrdinalIgnoreCase) && int.Parse(s[0]) != mine).ToList();
                if (others.Count > 0)
                {
                    if (terminationClause != TerminationClause.RollbackTransactionsImmediately)
                        throw FailedOperationException.For("Alter", "Database '" + Name + "'", "ALTER DATABASE failed because a lock could not be placed on database '" + Name + "'. Try again later.");
                    foreach (string[] s in others)
                        m_server.Instance.CloseSession(int.Parse(s[0]));
                }
            }
            if (o.PendingUserAccess.HasValue) Model.Set("UserAccess", o.PendingUserAccess.Value);
            if (o.PendingReadOnly.HasValue) Model.Set("ReadOnly", o.PendingReadOnly.Value ? "true" : "false");
            if (o.PendingRecoveryModel.HasValue) Model.Set("RecoveryModel", o.PendingRecoveryModel.Value);
            Model.Save();
            m_options = null;
        }

        /// <summary>Reads the record again.</summary>
        public void Refresh()
        {
            DatabaseModel fresh = m_server.Instance.FindDatabase(Name);
            if (fresh == null)
                throw new FailedOperationException("Refresh failed for Database '" + Name + "'. ", new Exception("The database no longer exists."));
            Model = fresh;
            m_options = null;
        }
    }

    public class DatabaseOptions
    {
        private readonly Database m_db;
        internal DatabaseUserAccess? PendingUserAccess;
        internal bool? PendingReadOnly;
        internal RecoveryModel? PendingRecoveryModel;

        internal DatabaseOptions(Database db)
        {
            m_db = db;
        }

        public bool ReadOnly
        {
            get { return PendingReadOnly ?? LocalModel.BoolAttr(m_db.Model.Root, "ReadOnly"); }
            set { PendingReadOnly = value; }
        }

        public RecoveryModel RecoveryModel
        {
            get { return PendingRecoveryModel ?? (RecoveryModel)Enum.Parse(typeof(RecoveryModel), m_db.Model.Get("RecoveryModel", "Full"), true); }
            set { PendingRecoveryModel = value; }
        }

        public DatabaseUserAccess UserAccess
        {
            get { return PendingUserAccess ?? (DatabaseUserAccess)Enum.Parse(typeof(DatabaseUserAccess), m_db.Model.Get("UserAccess", "Multiple"), true); }
            set { PendingUserAccess = value; }
        }
    }

    /// <summary>
    /// Only BackupDatabase and BackupLog can be asked for here, matched against the names in the
    /// Grant element's Permissions list. SMO's DatabasePermissionSet has a property for each
    /// database permission.
    /// </summary>
    public class DatabasePermissionSet
    {
        private readonly string[] m_names;

        internal DatabasePermissionSet(string[] names)
        {
            m_names = names;
        }

        bool Has(string name) { return m_names.Any(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)); }

        public bool BackupDatabase { get { return Has("BackupDatabase"); } }
        public bool BackupLog { get { return Has("BackupLog"); } }
    }

    public class DatabasePermissionInfo
    {
        internal DatabasePermissionInfo(string grantee, DatabasePermissionSet set)
        {
            Grantee = grantee;
            PermissionType = set;
        }

        public string Grantee { get; private set; }
        public DatabasePermissionSet PermissionType { get; private set; }
    }

    public class FileGroupCollection : SmoCollectionBase<FileGroup>
    {
        private readonly Database m_db;

        internal FileGroupCollection(Database db)
        {
            m_db = db;
        }

        internal override List<FileGroup> Items()
        {
            return m_db.Model.Files.Where(f => !f.IsLog).GroupBy(f => f.FileGroup)
                .Select(g => new FileGroup(g.Key, g.Select(f => new DataFile(f)).ToList())).ToList();
        }

        internal override string KeyOf(FileGroup item) { return item.Name; }
    }

    public class FileGroup
    {
        private readonly List<DataFile> m_files;

        internal FileGroup(string name, List<DataFile> files)
        {
            Name = name;
            m_files = files;
        }

        public string Name { get; private set; }
        public DataFileCollection Files { get { return new DataFileCollection(m_files); } }
    }

    public class DataFileCollection : SmoCollectionBase<DataFile>
    {
        private readonly List<DataFile> m_files;
        internal DataFileCollection(List<DataFile> files) { m_files = files; }
        internal override List<DataFile> Items() { return m_files; }
        internal override string KeyOf(DataFile item) { return item.Name; }
    }

    public class DataFile
    {
        internal DataFile(DatabaseFileModel f)
        {
            Name = f.LogicalName;
            FileName = f.FileName;
        }

        public string Name { get; private set; }
        public string FileName { get; private set; }
    }

    public class LogFileCollection : SmoCollectionBase<LogFile>
    {
        private readonly List<LogFile> m_files;
        internal LogFileCollection(List<LogFile> files) { m_files = files; }
        internal override List<LogFile> Items() { return m_files; }
        internal override string KeyOf(LogFile item) { return item.Name; }
    }

    public class LogFile
    {
        internal LogFile(DatabaseFileModel f)
        {
            Name = f.LogicalName;
            FileName = f.FileName;
        }

        public string Name { get; private set; }
        public string FileName { get; private set; }
    }

    public class FullTextCatalogCollection : SmoCollectionBase<FullTextCatalog>
    {
        private readonly List<FullTextCatalog> m_items;
        internal FullTextCatalogCollection(List<FullTextCatalog> items) { m_items = items; }
        internal override List<FullTextCatalog> Items() { return m_items; }
        internal override string KeyOf(FullTextCatalog item) { return item.Name; }
    }

    public class FullTextCatalog
    {
        internal FullTextCatalog(string name, string rootPath)
        {
            Name = name;
            RootPath = rootPath;
        }

        public string Name { get; private set; }
        public string RootPath { get; private set; }
    }
}
