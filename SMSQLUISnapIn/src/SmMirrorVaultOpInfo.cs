/*
 * Holds the settings for one mirror or archive operation: the operation kind plus separate mirror
 * and archive option objects. Two properties sort the operation kind by the steps it includes.
 */
using System.Windows.Forms;
using SMUIBaseLib;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    /// <summary>
    ///  Holds Operation specific parameters
    /// Purpose to have a single class but different values based on operation
    /// </summary>
    public class SmMirrorVaultOpInfo
    {
        public SMSQLOperation opContext;

        public SMSQLMirrorOptions smMirrorParams = new SMSQLMirrorOptions();
        public SMSQLArchiveOptions smArchiveParams = new SMSQLArchiveOptions();

        public bool IsVerificationInvolved
        {
            get
            {
                // True only for opMirrorVerify and opMirrorArchWithVerify.
                if (opContext != SMSQLOperation.opMirrorVerify && opContext != SMSQLOperation.opMirrorArchWithVerify)
                    return false;

                return true;
            }
        }

        public bool IsFullBackupInvolved
        {
            get
            {
                // True only for opMirrorBackup and opMirrorVerify, so opMirrorVerify counts both
                // as verification and as full backup.
                if (opContext != SMSQLOperation.opMirrorBackup && opContext != SMSQLOperation.opMirrorVerify)
                    return false;

                return true;
            }
        }
    }
}
