// Stand-in for SQL Server Management Objects (SMO), namespace Microsoft.SqlServer.Management.Smo:
// availability groups of this machine's instances, one file each under
// SMSQL_DATA_ROOT/availability-groups/<name>.xml (see LocalModel.cs). An instance sees the groups
// that name it as a replica; it is the primary when the group's PrimaryReplicaServerName is its name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SqlServer.Management.Smo
{
    public enum AvailabilityReplicaRole
    {
        Resolving = 0,
        Primary = 1,
        Secondary = 2,
        Unknown = 3
    }

    public enum AvailabilityReplicaFailoverMode
    {
        Automatic = 0,
        Manual = 1,
        Unknown = 2
    }

    public enum AvailabilityReplicaAvailabilityMode
    {
        AsynchronousCommit = 0,
        SynchronousCommit = 1,
        Unknown = 2
    }

    public enum AvailabilityReplicaConnectionModeInSecondaryRole
    {
        AllowNoConnections = 0,
        AllowReadIntentConnectionsOnly = 1,
        AllowAllConnections = 2,
        Unknown = 3
    }

    public enum AvailabilityDatabaseSynchronizationState
    {
        NotSynchronizing = 0,
        Synchronizing = 1,
        Synchronized = 2,
        Reverting = 3,
        Initializing = 4
    }

    internal class AgFile
    {
        public static string Dir { get { return Path.Combine(LocalModel.DataRoot, "availability-groups"); } }

        public readonly string File;
        public readonly XDocument Doc;

        public AgFile(string file)
        {
            File = file;
            Doc = LocalModel.Load(file);
        }

        public string Name { get { return LocalModel.Attr(Doc.Root, "Name"); } }
        public void Save() { LocalModel.Save(Doc, File); }

        public static IEnumerable<AgFile> All()
        {
            if (!Directory.Exists(Dir))
                yield break;
            foreach (string f in Directory.GetFiles(Dir, "*.xml").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
                yield return new AgFile(f);
        }

        public XElement Replica(string name)
        {
            return Doc.Root.Elements("Replica").FirstOrDefault(r => string.Equals(LocalModel.Attr(r, "Name"), name, StringComparison.OrdinalIgnoreCase));
        }

        public XElement Database(string name)
        {
            return Doc.Root.Elements("Database").FirstOrDefault(r => string.Equals(LocalModel.Attr(r, "Name"), name, StringComparison.OrdinalIgnoreCase));
        }

        public static List<string> Joined(XElement db)
        {
            return (LocalModel.Attr(db, "JoinedReplicas") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }

    public class AvailabilityGroupCollection : SmoCollectionBase<AvailabilityGroup>
    {
        private readonly Server m_server;

        internal AvailabilityGroupCollection(Server server)
        {
            m_server = server;
        }

        internal override List<AvailabilityGroup> Items()
        {
            string me = m_server.Instance.ServerName;
            return AgFile.All().Where(a => a.Replica(me) != null).Select(a => new AvailabilityGroup(m_server, a)).ToList();
        }

        internal override string KeyOf(AvailabilityGroup item) { return item.Name; }
    }

    public class AvailabilityGroup
    {
        internal readonly Server Server;
        internal AgFile Ag;

        internal AvailabilityGroup(Server server, AgFile ag)
        {
            Server = server;
            Ag = ag;
        }

        internal string LocalName { get { return Server.Instance.ServerName; } }
        public string Name { get { return Ag.Name; } }
        public string PrimaryReplicaServerName { get { return LocalModel.Attr(Ag.Doc.Root, "PrimaryReplicaServerName"); } }

        /// <summary>
        /// The role comes only from comparing names in the group's file, so it is Primary or
        /// Secondary. It is never Resolving or Unknown, which SMO can report from a live server.
        /// </summary>
        public AvailabilityReplicaRole LocalReplicaRole
        {
            get { return string.Equals(PrimaryReplicaServerName, LocalName, StringComparison.OrdinalIgnoreCase) ? AvailabilityReplicaRole.Primary : AvailabilityReplicaRole.Secondary; }
        }

        public AvailabilityReplicaCollection AvailabilityReplicas
        {
            get { return new AvailabilityReplicaCollection(Ag.Doc.Root.Elements("Replica").Select(r => new AvailabilityReplica(this, r)).ToList()); }
        }

        public AvailabilityDatabaseCollection AvailabilityDatabases
        {
            get { return new AvailabilityDatabaseCollection(Ag.Doc.Root.Elements("Database").Select(d => new AvailabilityDatabase(this, d)).ToList()); }
        }

        /// <summary>
        /// There is one state for every database and replica pair, and it is joined when the
        /// replica's name is in the database's JoinedReplicas list. The state carries no queue or
        /// synchronization figures, unlike SMO's DatabaseReplicaState, which reports them from the
        /// server.
        /// </summary>
        public DatabaseReplicaStateCollection DatabaseReplicaStates
        {
            get
            {
                List<DatabaseReplicaState> states = new List<DatabaseReplicaState>();
                foreach (XElement d in Ag.Doc.Root.Elements("Database"))
                    foreach (XElement r in Ag.Doc.Root.Elements("Replica"))
                        states.Add(new DatabaseReplicaState(LocalModel.Attr(d, "Name"), LocalModel.Attr(r, "Name"),
                            AgFile.Joined(d).Contains(LocalModel.Attr(r, "Name"), StringComparer.OrdinalIgnoreCase)));
                return new DatabaseReplicaStateCollection(states);
            }
        }

        internal void Reload()
        {
            Ag = new AgFile(Ag.File);
        }
    }

    public class AvailabilityReplicaCollection : SmoCollectionBase<AvailabilityReplica>
    {
        private readonly List<AvailabilityReplica> m_items;
        internal AvailabilityReplicaCollection(List<AvailabilityReplica> items) { m_items = items; }
        internal override List<AvailabilityReplica> Items() { return m_items; }
        internal override string KeyOf(AvailabilityReplica item) { return item.Name; }
    }

    public class AvailabilityReplica
    {
        private readonly AvailabilityGroup m_ag;
        private XElement m_e;

        internal AvailabilityReplica(AvailabilityGroup ag, XElement e)
        {
            m_ag = ag;
            m_e = e;
        }

        /// <summary>A new replica, added to the group by Create.</summary>
        public AvailabilityReplica(AvailabilityGroup availabilityGroup, string name)
        {
            m_ag = availabilityGroup;
            m_e = new XElement("Replica", new XAttribute("Name", name), new XAttribute("BackupPriority", 50),
                new XAttribute("FailoverMode", AvailabilityReplicaFailoverMode.Manual), new XAttribute("AvailabilityMode", AvailabilityReplicaAvailabilityMode.AsynchronousCommit),
                new XAttribute("ConnectionModeInSecondaryRole", AvailabilityReplicaConnectionModeInSecondaryRole.AllowNoConnections));
        }

        T Enum<T>(string name) { return (T)System.Enum.Parse(typeof(T), LocalModel.Attr(m_e, name), true); }

        public string Name { get { return LocalModel.Attr(m_e, "Name"); } }
        public int BackupPriority { get { return LocalModel.IntAttr(m_e, "BackupPriority", 50); } set { m_e.SetAttributeValue("BackupPriority", value); } }

        /// <summary>
        /// The role comes from a name match with PrimaryReplicaServerName in the file, so it is
        /// always Primary or Secondary.
        /// </summary>
        public AvailabilityReplicaRole Role
        {
            get { return string.Equals(Name, m_ag.PrimaryReplicaServerName, StringComparison.OrdinalIgnoreCase) ? AvailabilityReplicaRole.Primary : AvailabilityReplicaRole.Secondary; }
        }

        public AvailabilityReplicaFailoverMode FailoverMode { get { return Enum<AvailabilityReplicaFailoverMode>("FailoverMode"); } set { m_e.SetAttributeValue("FailoverMode", value); } }
        public AvailabilityReplicaAvailabilityMode AvailabilityMode { get { return Enum<AvailabilityReplicaAvailabilityMode>("AvailabilityMode"); } set { m_e.SetAttributeValue("AvailabilityMode", value); } }
        public AvailabilityReplicaConnectionModeInSecondaryRole ConnectionModeInSecondaryRole { get { return Enum<AvailabilityReplicaConnectionModeInSecondaryRole>("ConnectionModeInSecondaryRole"); } set { m_e.SetAttributeValue("ConnectionModeInSecondaryRole", value); } }
        public string EndpointUrl { get { return LocalModel.Attr(m_e, "EndpointUrl", ""); } set { m_e.SetAttributeValue("EndpointUrl", value); } }

        /// <summary>Reads the replica's properties; true when it is in the group.</summary>
        public bool Initialize()
        {
            m_ag.Reload();
            XElement e = m_ag.Ag.Replica(Name);
            if (e == null)
                return false;
            m_e = e;
            return true;
        }

        public void Create()
        {
            m_ag.Reload();
            if (m_ag.LocalReplicaRole != AvailabilityReplicaRole.Primary)
                throw FailedOperationException.For("Create", "AvailabilityReplica '" + Name + "'", "Cannot add a replica: this instance is not the primary replica of availability group '" + m_ag.Name + "'.");
            if (m_ag.Ag.Replica(Name) != null)
                throw FailedOperationException.For("Create", "AvailabilityReplica '" + Name + "'", "The availability replica '" + Name + "' already exists in availability group '" + m_ag.Name + "'.");
            m_ag.Ag.Doc.Root.Add(new XElement(m_e));
            m_ag.Ag.Save();
        }
    }

    public class AvailabilityDatabaseCollection : SmoCollectionBase<AvailabilityDatabase>
    {
        private readonly List<AvailabilityDatabase> m_items;
        internal AvailabilityDatabaseCollection(List<AvailabilityDatabase> items) { m_items = items; }
        internal override List<AvailabilityDatabase> Items() { return m_items; }
        internal override string KeyOf(AvailabilityDatabase item) { return item.Name; }
    }

    public class AvailabilityDatabase
    {
        private readonly AvailabilityGroup m_ag;
        private readonly string m_name;

        internal AvailabilityDatabase(AvailabilityGroup ag, XElement e)
        {
            m_ag = ag;
            m_name = LocalModel.Attr(e, "Name");
        }

        public AvailabilityDatabase(AvailabilityGroup availabilityGroup, string name)
        {
            m_ag = availabilityGroup;
            m_name = name;
        }

        XElement Element { get { return m_ag.Ag.Database(m_name); } }
        string Target { get { return "AvailabilityDatabase '" + m_name + "'"; } }

        public string Name { get { return m_name; } }

        public bool IsJoined
        {
            get { XElement e = Element; return e != null && AgFile.Joined(e).Contains(m_ag.LocalName, StringComparer.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// The state follows only whether the local instance is joined. So it is never
        /// Synchronizing, Reverting or Initializing, unlike SMO, which reports the state the server
        /// gives for the database replica.
        /// </summary>
        public AvailabilityDatabaseSynchronizationState SynchronizationState
        {
            get { return IsJoined ? AvailabilityDatabaseSynchronizationState.Synchronized : AvailabilityDatabaseSynchronizationState.NotSynchronizing; }
        }

        public void Refresh()
        {
            m_ag.Reload();
        }

        /// <summary>On the primary: adds the local database to the group.</summary>
        public void Create()
        {
            m_ag.Reload();
            DatabaseModel db = m_ag.Server.Instance.FindDatabase(m_name);
            if (db == null)
                throw FailedOperationException.For("Create", Target, "Database '" + m_name + "' does not exist on this instance.");
            if (db.Get("RecoveryModel", "Full") != "Full")
                throw FailedOperationException.For("Create", Target, "Database '" + m_name + "' cannot be added to an availability group: it does not use the full recovery model.");
            if (Element != null)
                throw FailedOperationException.For("Create", Target, "Database '" + m_name + "' is already in availability group '" + m_ag.Name + "'.");
            m_ag.Ag.Doc.Root.Add(new XElement("Database", new XAttribute("Name", db.Name), new XAttribute("JoinedReplicas", m_ag.LocalName)));
            m_ag.Ag.Save();
        }

        public void Drop()
        {
            m_ag.Reload();
            XElement e = Element;
            if (e == null)
                throw FailedOperationException.For("Drop", Target, "Database '" + m_name + "' is not in availability group '" + m_ag.Name + "'.");
            e.Remove();
            m_ag.Ag.Save();
        }

        /// <summary>On a secondary: joins the local copy, which must be restored WITH NORECOVERY.</summary>
        public void JoinAvailablityGroup()
        {
            m_ag.Reload();
            XElement e = Element;
            if (e == null)
                throw FailedOperationException.For("Join", Target, "Database '" + m_name + "' is not in availability group '" + m_ag.Name + "'.");
            DatabaseModel db = m_ag.Server.Instance.FindDatabase(m_name);
            if (db == null || db.Get("Status", "Normal") != "Restoring")
                throw FailedOperationException.For("Join", Target, "The local copy of database '" + m_name + "' must exist and be restoring (restored WITH NORECOVERY) to join the availability group.");
            List<string> joined = AgFile.Joined(e);
            if (!joined.Contains(m_ag.LocalName, StringComparer.OrdinalIgnoreCase))
                joined.Add(m_ag.LocalName);
            e.SetAttributeValue("JoinedReplicas", string.Join(";", joined));
            m_ag.Ag.Save();
            db.Set("Status", "Normal");
            db.Save();
        }

        public void LeaveAvailabilityGroup()
        {
            m_ag.Reload();
            XElement e = Element;
            if (e == null)
                throw FailedOperationException.For("Leave", Target, "Database '" + m_name + "' is not in availability group '" + m_ag.Name + "'.");
            List<string> joined = AgFile.Joined(e).Where(r => !string.Equals(r, m_ag.LocalName, StringComparison.OrdinalIgnoreCase)).ToList();
            e.SetAttributeValue("JoinedReplicas", string.Join(";", joined));
            m_ag.Ag.Save();
        }
    }

    public class DatabaseReplicaStateCollection : SmoCollectionBase<DatabaseReplicaState>
    {
        private readonly List<DatabaseReplicaState> m_items;
        internal DatabaseReplicaStateCollection(List<DatabaseReplicaState> items) { m_items = items; }
        internal override List<DatabaseReplicaState> Items() { return m_items; }
        internal override string KeyOf(DatabaseReplicaState item) { return item.AvailabilityDatabaseName; }
    }

    public class DatabaseReplicaState
    {
        internal DatabaseReplicaState(string database, string replica, bool joined)
        {
            AvailabilityDatabaseName = database;
            AvailabilityReplicaServerName = replica;
            IsJoined = joined;
        }

        public string AvailabilityDatabaseName { get; private set; }
        public string AvailabilityReplicaServerName { get; private set; }
        public bool IsJoined { get; private set; }
    }
}
