using System.Collections.Generic;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Holds the filter choices for the database list; each collection starts empty rather than
    /// null, so readers need no null check unless a setter assigns null.
    /// </summary>
    public class DatabaseFilterCriteria
    {

        private List<string> lstHostsName = new List<string>();

        /// <summary>
        /// Hosts Name
        /// </summary>
        public List<string> LstHostsName
        {
            get { return lstHostsName; }
            set { lstHostsName = value; }
        }
        /// <summary>
        /// This map is never read or written inside this class.
        /// </summary>
        private Dictionary<string, List<string>> HostAGsMap = new Dictionary<string, List<string>>();

        private List<string> lstAGsName = new List<string>();

        /// <summary>
        /// Availability group Name
        /// </summary>
        public List<string> LstAGsName
        {
            get { return lstAGsName; }
            set { lstAGsName = value; }
        }
        private DatabaseType m_dbType = DatabaseType.All;

        public DatabaseType DbType
        {
            get { return m_dbType; }
            set { m_dbType = value; }
        }

        /// <summary>
        /// Two values, 1 and 100 by default; the class itself does not check their order or range.
        /// </summary>
        private int[] backupPriority = new int[] { 1, 100 };

        public int[] BackupPriority
        {
            get { return backupPriority; }
            set { backupPriority = value; }
        }
        /// <summary>
        /// Off by default, so no preferred-replica filtering applies until it is set.
        /// </summary>
        private bool prefBackupReplica = false;
        public bool PrefBackupReplica
        {
            get { return prefBackupReplica; }
            set { prefBackupReplica = value; }
        }
    }
}
