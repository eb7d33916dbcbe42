using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security.Principal;
using SM.Admin.Cmdlets;
using SM.Admin.Cmdlets.Jobs;
using SM.Admin.Cmdlets.Configure;
using SM.Admin.Cmdlets.Invoke;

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
