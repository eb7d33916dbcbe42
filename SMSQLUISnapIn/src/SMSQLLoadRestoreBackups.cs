using System;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Where the Restore view loads backups from: the server itself, another server's backups
    /// (m_bDiffServer) or an unmanaged SnapInfo folder (m_bArchive).
    /// </summary>
    public class SMSQLLoadRestoreBackups
    {
        public bool m_bArchive = false;
        public bool m_bDiffServer = false;
        public string m_strHost = string.Empty;
        public string m_strSqlSrvInstance = string.Empty;
        public string m_strSIFDir = string.Empty;
        /// <summary>
        /// Asks the service for a verbose search; used for one load only.
        /// </summary>
        public bool m_bVerboseFindBackups = false;
        /// <summary>
        /// Set by the find wizard when the backups come from an unmanaged folder the user named.
        /// </summary>
        public bool m_unmanagedBackups = false;
    }
}
