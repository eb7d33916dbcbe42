using System;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// What a node of the restore tree, or a row of the log list, stands for: indexes into the
    /// service's SmSqlDataSetInstances. An index of -1 means "not set".
    /// A row of a database carries m_cDb (and m_cTotalLogs); a row of a log carries a log index.
    /// </summary>
    public class RestoreItemData
    {
        public int m_cInstance = -1;
        /// <summary>
        /// 1 when the backup is kept by virtual disk, 0 when not, -1 when the node is no backup.
        /// </summary>
        public int m_cByVDisk = -1;
        public int m_cDb = -1;
        public int m_cFG = -1;
        public int m_cSet = -1;
        public long m_cTotalLogs = -1;
        public uint lCloneLevel = 0;

        // A log row: by-vdisk log set position, or the classic log index.
        public int m_nLogSetInstanceIndex = -1;
        public int m_nLogSetDbIndex = -1;
        public int m_nLogSetLogIndex = -1;
        public int m_nLogIndex = -1;

        public RestoreItemData()
        {
        }

        public RestoreItemData(int cInstance)
        {
            m_cInstance = cInstance;
        }

        /// <summary>
        /// A database of a by-vdisk backup: its position among cByVdiskDbs databases.
        /// </summary>
        public RestoreItemData(int cInstance, int cByVdiskDbs, int cDb)
        {
            m_cInstance = cInstance;
            m_cByVDisk = cByVdiskDbs;
            m_cDb = cDb;
        }

        public RestoreItemData(int cInstance, int cByVDisk, int cDb, int cFG, int cSet)
        {
            m_cInstance = cInstance;
            m_cByVDisk = cByVDisk;
            m_cDb = cDb;
            m_cFG = cFG;
            m_cSet = cSet;
        }

        /// <summary>
        /// True for a list row of a database (its full backup).
        /// </summary>
        public static bool IsDatabaseBackup(object tag)
        {
            RestoreItemData data = tag as RestoreItemData;
            return data != null && data.m_cDb >= 0;
        }

        /// <summary>
        /// True for a list row of a transaction log backup.
        /// </summary>
        public static bool IsLogBackup(object tag)
        {
            RestoreItemData data = tag as RestoreItemData;
            return data != null && data.m_cDb < 0 && (data.m_nLogIndex >= 0 || data.m_nLogSetLogIndex >= 0);
        }
    }
}
