/*
 * Lists the kinds of operation, from backup through clone from backup, as plain enum values.
 */
using GaldaLor.SnapManager.SMSQLServices;
namespace SMSQLClientCommon
{
   public enum SMSQLOperation
    {
       backup,
       backup_verification,
       log_backup,
       verification,
       deletebackup,
       clonelivedbs,
       clonefrombackup
    }
}
