using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security.Principal;

namespace SMSQLPSSnapIn
{
    /// <summary>
    /// SMSqlTaskType
    /// </summary>
    public enum SmTaskType
    {
        /// <summary>
        /// SM_SQL_BACKUP_JOB
        /// </summary>
        backup = 0,
        /// <summary>
        /// SM_SQL_VERIFY_JOB
        /// </summary>
        verify = 1,
        /// <summary>
        /// SM_SQL_RESTORE_DATABASE
        /// </summary>
        restore = 2,
        /// <summary>
        /// Configure
        /// </summary>
        config = 3,
        /// <summary>
        /// unknown
        /// </summary>
        unknown = 4
    }
}
