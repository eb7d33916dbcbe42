using System;

namespace SMFW
{
    public abstract partial class SMConcurrentJobMgr
    {
        /// <summary>
        /// Gets the system ready for the restore job; called under m_restoreLock when no other
        /// restore runs. With SMRESTORE_ACTION_NONE nothing is stopped and SetRestoreInProgress does
        /// not wait, so any conflicting job refuses the restore. Otherwise the background jobs are
        /// disabled and the verification jobs (except those of a restore) are canceled; the caller
        /// then waits for the backups and verifications still running.
        /// </summary>
        protected virtual bool PrepareRestoreToRun(object restoreSettings, IntPtr pSnapManager, SMRestoreAction restoreAction, SMJobEx restoreJob)
        {
            string FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::PrepareRestoreToRun";
            s_trace.WriteInfo(FUNCTION_NAME, String.Format("Enter restoreAction={0}", restoreAction));

            if (restoreAction == SMRestoreAction.SMRESTORE_ACTION_NONE)
            {
                string[] messages = null;
                bool bResult = CanRunRestore(ref messages);
                s_trace.WriteInfo(FUNCTION_NAME, String.Format("Exit {0}", bResult));
                return bResult;
            }

            m_isPrepareToRunRestore = true;
            DisableScheduledJobs();
            CancelAllRunningVerificationJobsExceptRestoreVerifications();

            s_trace.WriteInfo(FUNCTION_NAME, "Exit");
            return true;
        }
    }
}
