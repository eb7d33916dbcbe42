/*
 * Coordinates restore, full backup, frequent recovery point and integrity verification work so
 * that conflicting kinds do not overlap. Each kind has a manual-reset idle event that is signaled
 * while nothing of that kind runs and reset while one does; most checks test these events with a
 * zero wait, and the waiting methods block on them. Each kind is registered and unregistered in
 * pairs: SetXInProgress checks for conflicts under a per-kind lock, builds the job through a
 * virtual factory, records the caller's pSnapManager handle, settings and job, and resets the
 * event. SetXCompleted then checks that same handle, stamps the completion time, closes the job,
 * hands it to AddFinishedJob and signals the event again. Initialize must run first because it
 * creates the events and the configuration, and SetEventLog must be called before any error path
 * runs. A restore can also wait for running backups and verifications, and can disable and later
 * re-enable scheduled tasks through the configuration.
 */
using System;
using System.Collections.Generic;

namespace SMFW
{
    /// <summary>
    /// Base class for managing SnapManager concurrent jobs.
    /// </summary>
    public abstract partial class SMConcurrentJobMgr : IDisposable
    {
        // SnapManager full backup/verification, frequent recovery point jobs and SnapRestore shouldn't run concurrently.
        // m_fullBackupIdleEvent is used to synchonize SnapManager full backup and frequent recovery point jobs.
        // In other words, SnapManager full backup and SnapManager frequent point jobs
        // can run concurrently. SnapManager full backup job can overlap with or
        // contain SnapManager restore job.
        protected System.Threading.ManualResetEvent m_fullBackupIdleEvent;
        // m_restoreIdleEvent is used to synchronize SnapManager restore job. SnapManager restore job
        // can overlap with or contain backup verification job.
        protected System.Threading.ManualResetEvent m_restoreIdleEvent;
        // m_frequentRecoveryPointIdleEvent is used to synchonize SnapManager frequent recovery point jobs.
        // In other words, SnapManager full backup, integrity verification and frequent recovery point jobs
        // can't run concurrently. SnapManager restore job can overlap with or
        // contain SnapManager integrity verification job.
        protected System.Threading.ManualResetEvent m_frequentRecoveryPointIdleEvent;
        // m_verificationIdleEvent is for informational purpose, meaning whether there is any concurrent verification
        // jobs in the system
        protected System.Threading.ManualResetEvent m_verificationIdleEvent;
        /// <summary>
        /// Created unsignaled in Initialize and signaled by Shutdown; GetSystemInfo reports its
        /// state as "Job Management is ShutDown".
        /// </summary>
        protected System.Threading.ManualResetEvent m_shutDownEvent;

        /// <summary>
        /// Only set through SetServerStorageInfo, which rejects null, so once assigned it is never
        /// null.
        /// </summary>
        protected ServerStorageInfo m_serverStorageInfo;
        /// <summary>
        /// IntPtr.Zero means no instance of that kind is registered. The SetXCompleted methods and
        /// the IsSnapManagerRunningX methods compare handles by value against these fields, so the
        /// handle passed at completion must equal the one passed at registration.
        /// </summary>
        protected IntPtr m_pRunningFullBackupSnapManager;
        protected IntPtr m_pRunningRestoreSnapManager;
        protected IntPtr m_pRunningFrequentRecoveryPointSnapManager;
        /// <summary>
        /// Settings objects stored when a job of the matching kind registers successfully and reset
        /// to null when it completes.
        /// </summary>
        protected object m_backupSetting;
        protected object m_restoreSetting;
        protected object m_frequentRecoveryPointSetting;

        /// <summary>
        /// Current job of each kind. It is assigned on successful registration and set to null
        /// before it is passed to AddFinishedJob, so a non-null value means the job has not been
        /// unregistered yet.
        /// </summary>
        protected SMJobEx m_fullBackupJob;
        protected SMJobEx m_restoreJob;
        protected SMJobEx m_frequentRecoveryPointJob;

        /// <summary>
        /// Holds a far-future placeholder from the constructor until Initialize stores the current
        /// time. GetSystemInfo reports it and computes the run time from it.
        /// </summary>
        protected DateTime m_startTime;
        /// <summary>
        /// Shared by all instances. The static constructor creates s_trace, so every method can
        /// trace. s_events stays null until SetEventLog is called.
        /// </summary>
        protected static JobMgrTrace s_trace;
        protected static IJobMgrEvents s_events;
        protected static object s_objectLock;

        /// <summary>
        /// Four separate monitors, so restore, backup and frequent recovery point registrations do
        /// not block each other. Monitor locks are reentrant, which lets SetFullBackupInProgress
        /// call CanRunFullBackup, and SetFrequentRecoveryPointInProgress call
        /// CanRunFrequentRecoveryPoint, while the same lock is already held. GetSystemInfo probes
        /// all four locks to report whether they are held.
        /// </summary>
        protected object m_lockObject;
        protected object m_restoreLock;
        protected object m_backupLock;
        protected object m_frequentRecoveryPointLock;

        /// <summary>
        /// Created in Initialize, so it is null before that call. DisableScheduledJobs and
        /// EnableScheduledJobs also use this object as a monitor.
        /// </summary>
        protected SMConcurrentJobMgrConfig m_concurrentJobMgrConfiguration;

        /// <summary>
        /// Lets Initialize detect a repeated call and return without creating new events.
        /// </summary>
        protected bool m_isInitialized = false;
        /// <summary>
        /// SetRestoreInProgress clears this flag each time it accepts a restore.
        /// </summary>
        protected bool m_isPrepareToRunRestore = false;
        /// <summary>
        /// Public and static, so a change affects the text of every status and error message that
        /// names this job kind, across all instances.
        /// </summary>
        public static string FrequentRecoveryPointName = "Frequent Recovery Point Backup";

        /// <summary>
        /// Abstract hook that a derived class implements to log the parameters of the job with the
        /// given ID.
        /// </summary>
        public abstract void LogJobParameter(int jobID);

        /// <summary>
        /// The interface to log the progress for the specified jobs.
        /// The job manager requires this function to call at the specified time interval.
        /// The derived class should log this information in the log based on the logging configuration.
        /// </summary>
        /// <param name="jobID">job ID</param>
        public abstract void LogDetailedJobStatus(int jobID);

        /// <summary>
        /// Add the specified job to a finished job list for clients to review the job status.
        /// </summary>
        /// <param name="job"></param>
        public abstract void AddFinishedJob(SMJobEx job);
        /// <summary>
        /// Creates only the lock objects and the placeholder start time. The wait handles and the
        /// configuration are created in Initialize, so every method that touches an event or
        /// Configuration needs Initialize to have run first.
        /// </summary>
        public SMConcurrentJobMgr()
        {
            // This far-future value makes the "Run Time" reported by GetSystemInfo negative if it
            // is read before Initialize replaces the value.
            DateTime sysMaxTimeDestop = new DateTime(9999, 12, 31);
            m_startTime = sysMaxTimeDestop;

            m_lockObject = new object();
            m_restoreLock = new object();
            m_backupLock = new object();
            m_frequentRecoveryPointLock = new object();
        }
        /// <summary>
        /// Runs once per application domain, before the first use of the type, so s_trace exists
        /// before any instance traces anything.
        /// </summary>
        static SMConcurrentJobMgr()
        {
            string FUNCTION_NAME = null;
            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::SMConcurrentJobMgr (static class constructor)";

            s_trace = new JobMgrTrace();
            s_objectLock = new object();
        }

        private void Cleanup()
        {
        }

        private void FinalCleanup()
        {
        }

        /// <summary>
        /// Perform initialization work once. 
        /// </summary>
        public virtual void Initialize()
        {
            // bResult is true here and is only used for the comparison with m_isInitialized below.
            bool bResult = true;
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::Initialize";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            // On a second call this path only logs an error, so the existing events, and any jobs
            // they are tracking, are not replaced.
            if (m_isInitialized == bResult)
            {
                s_trace.WriteError(FUNCTION_NAME, "Already initialized");
                return;
            }

            try
            {
                // The idle events start signaled because no job is running yet. The shutdown event
                // starts unsignaled because the manager has not been shut down.
                m_fullBackupIdleEvent = new System.Threading.ManualResetEvent(true);
                m_restoreIdleEvent = new System.Threading.ManualResetEvent(true);
                m_frequentRecoveryPointIdleEvent = new System.Threading.ManualResetEvent(true);
                m_verificationIdleEvent = new System.Threading.ManualResetEvent(true);
                m_shutDownEvent = new System.Threading.ManualResetEvent(false);

                m_concurrentJobMgrConfiguration = new SMConcurrentJobMgrConfig();

                // The flag is set only after every event and the configuration were created. If
                // any of those steps throws, the flag stays false and a later call tries again.
                m_isInitialized = true;

                DateTime sysMinTimeDestop = DateTime.Now;
                m_startTime = sysMinTimeDestop;
            }
            catch (Exception e)
            {
                // Failures are traced and reported through s_events but not thrown, so the caller
                // gets no exception. s_events must already be set, or this report itself throws.
                s_trace.WriteException(FUNCTION_NAME, e);
                s_events.OnInitializationFailed(FUNCTION_NAME, e.Message);
            }

            s_trace.WriteInfo(FUNCTION_NAME, "Exit");
        }

        /// <summary>
        /// Start job management related activies
        /// </summary>
        public virtual void Start()
        {
            // The base implementation only traces entry; derived classes override it to start
            // their own activities.
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::Start";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
        }

        /// <summary>
        /// Stop job management related activies
        /// </summary>
        public virtual void Shutdown()
        {
            // Signals m_shutDownEvent and nothing else; the registered jobs and the idle events
            // are left unchanged.
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::Shutdown";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");

            // set the event to stop the monitoring thread
            m_shutDownEvent.Set();
            s_trace.WriteInfo(FUNCTION_NAME, "Exit");
        }

        /// <summary>
        /// Check whether it is fine to run snapmanager restore.
        /// </summary>
        /// <param name="messages"></param>
        /// <returns></returns>
        public bool CanRunRestore(ref string[] messages)
        {
            // Checks all four kinds instead of stopping at the first conflict, so the returned
            // messages can list several reasons. For example, with a full backup and a
            // verification running, the method returns false and gives two messages.
            string userMessage;
            string FUNCTION_NAME = null;
            bool bResult;
            Exception e = null;
            List<string> outputMessages = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::CanRunRestore";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            userMessage = string.Empty;
            outputMessages = new List<string>();
            bResult = true;

            try
            {
                // Holding m_restoreLock serializes this check with restore registration and
                // completion. It does not stop other kinds of job from starting while the check
                // runs.
                System.Threading.Monitor.Enter(m_restoreLock);
                // A zero-timeout WaitOne tests the event without blocking. True means the event is
                // signaled, which means that kind of job is idle.
                if (m_restoreIdleEvent.WaitOne(0, false) == false)
                {
                    userMessage = "another SnapManager restore is in progress";
                    s_trace.WriteInfo(FUNCTION_NAME, userMessage);
                    outputMessages.Add(userMessage);
                    bResult = false;
                }

                if (m_fullBackupIdleEvent.WaitOne(0, false) == false)
                {
                    userMessage = "SnapManager backup is in progress";
                    s_trace.WriteInfo(FUNCTION_NAME, userMessage);
                    outputMessages.Add(userMessage);
                    bResult = false;
                }

                if (m_frequentRecoveryPointIdleEvent.WaitOne(0, false) == false)
                {
                    userMessage = String.Format("SnapManager {0} is in progress", FrequentRecoveryPointName);
                    s_trace.WriteInfo(FUNCTION_NAME, userMessage);
                    outputMessages.Add(userMessage);
                    bResult = false;
                }

                // A running verification makes this check fail. SetRestoreInProgress, by contrast,
                // accepts the restore and then waits for verifications to finish.
                if (m_verificationIdleEvent.WaitOne(0, false) == false)
                {
                    userMessage = "SnapManager backup integrity verification is in progress";
                    s_trace.WriteInfo(FUNCTION_NAME, userMessage);
                    outputMessages.Add(userMessage);
                    bResult = false;
                }
            }
            catch (Exception exp)
            {
                // Any exception turns the answer into false, with "Unknown error" added to the
                // messages.
                e = exp;
                s_trace.WriteException(FUNCTION_NAME, e);
                s_events.OnInvalidOperation(FUNCTION_NAME, e.Message);
                bResult = false;
                userMessage = "Unknown error";
                outputMessages.Add(userMessage);
            }
            finally
            {
                System.Threading.Monitor.Exit(m_restoreLock);
            }

            // The messages array is always replaced. It is empty when the result is true.
            messages = outputMessages.ToArray();
            s_trace.WriteInfo(FUNCTION_NAME, "Exit");
            return bResult;
        }

        /// <summary>
        /// Register the restore instance. This function will be called by a ProviderManager before PM starts snapshot creation.
        /// </summary>
        /// <param name="pSnapManager">it is used to keep a reference of restore instance so that the restore instance
        /// can be unregistered later. The SnapManager object is also used to call back to ask a hold on a server.</param>
        /// <param name="restoreSettings">used to log the restore snapshots</param>
        /// <param name="clientCallback">the client callback implemented by main UI application which will be
        /// called when the job manager fails to start restore and the client has to retry. We need this function because UI and service
        /// are running in different security context, the UI can't receive the event generated from service directly.
        /// The client contains a lock (owned in UI code, in a different security context), part of it waits on an event generated based on 
        /// the outcome of whether SetRestoresInProgress returns without exception.
        /// In GaldaLor's case, SetRestoreInProgress will be called by OCPM separately from individual restore request. In order for the client to
        /// proceed, it has to wait for the completion of SetRestoresInProgress call.
        /// Also it will wait on the standard Provider's Revert synch/ReleaseLock synchobjects in case the provider is running.</param>
        /// <param name="restoreAction">
        /// It tells whether to perform restore pre-processing actions such as disabling background jobs, canceling verification jobs and 
        /// clean up left over caches.
        /// </param>
        /// <returns></returns>
        public virtual bool SetRestoreInProgress(object restoreSettings, IntPtr pSnapManager, SMRestoreAction restoreAction, object clientCallback)
        {
            // On success, registers the caller as the single running non-test restore and records
            // the job. If restoreAction is not SMRESTORE_ACTION_NONE, it then blocks until any
            // full backup, frequent recovery point and verification jobs finish. It never returns
            // false: a rejection or an error is thrown as an exception, so a normal return always
            // means true.
            string FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::SetRestoreInProgress";

            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            string userMessage = string.Empty;
            SMJobEx newRestoreJob = null;
            bool bResult = false;
            Exception e = null;

            // A zero handle is rejected before the lock is taken. No job is created in that case.
            if (pSnapManager == System.IntPtr.Zero)
            {
                s_trace.WriteError(FUNCTION_NAME, "Input argument does not have SnapManager object");
                s_events.OnInvalidOperation(FUNCTION_NAME, "Input argument does not have SnapManager object");
                throw new ArgumentException("There must be SnapManager object", "pSnapManager");
            }
            else
            {
                s_trace.WriteInfo(FUNCTION_NAME, String.Format("pSnapManager={0}", pSnapManager));
            }

            try
            {
                System.Threading.Monitor.Enter(m_restoreLock);

                // The base CreateRestoreJob throws NotImplementedException, so a derived class
                // must override it. If it throws, the exception is reported through
                // OnStartRestoreFailed and rethrown to the caller.
                newRestoreJob = CreateRestoreJob(restoreSettings, pSnapManager);
                s_trace.WriteIdentity(FUNCTION_NAME, newRestoreJob.JobData, newRestoreJob.Identity);

                // this function is called by the provider manager (PM) when simple restore is requested.
                // The restores can have conflicts with other jobs, which run concurrently.
                // For GaldaLor, the conflict is snapshot busy.
                if (newRestoreJob.JobData.IsTestRestore == true)
                {
                    // A test restore is accepted without checking for a running restore or calling
                    // PrepareRestoreToRun.
                    bResult = true;
                }
                else if (IsRunningRestore == false)
                {
                    // PrepareRestoreToRun receives the requested restoreAction and decides whether
                    // conflicting jobs allow the restore to go ahead. If it returns false, the
                    // restore is rejected.
                    if (PrepareRestoreToRun(restoreSettings, pSnapManager, restoreAction, newRestoreJob) == false)
                    {
                        s_trace.WriteInfo(FUNCTION_NAME, "PrepareRestoreToRun returns false");
                        userMessage = "another jobs are running that have conflict with restore job.";
                        bResult = false;
                    }
                    else
                    {
                        bResult = true;
                    }
                }
                else
                {
                    // The restore idle event is already reset, so a non-test restore is
                    // registered, and a second one is refused.
                    bResult = false;
                    userMessage = "another jobs are running that can have conflict with restore job.";
                }

                if (bResult == true)
                {
                    if (newRestoreJob.JobData.IsTestRestore == false)
                    {
                        // Test restores leave the idle event signaled, so they neither block other
                        // jobs nor make IsRunningRestore true. They do still take over
                        // m_pRunningRestoreSnapManager and m_restoreJob.
                        m_restoreIdleEvent.Reset();
                    }
                    m_isPrepareToRunRestore = false;
                    m_pRunningRestoreSnapManager = pSnapManager;
                    m_restoreSetting = restoreSettings;

                    m_restoreJob = newRestoreJob;
                    DateTime sysTimeNow = DateTime.Now;
                    m_restoreJob.JobData.StartTime = sysTimeNow;
                    m_restoreJob.JobData.JobStatus = SMJobStatus.SMJOB_STATUS_RUNNING;
                    // Records the registering thread on the job, along with the start time and the
                    // running status.
                    m_restoreJob.RunningThread = System.Threading.Thread.CurrentThread;
                }
            }
            catch (Exception exp)
            {
                e = exp;
                s_trace.WriteException(FUNCTION_NAME, e);
                s_events.OnStartRestoreFailed(FUNCTION_NAME, e.Message);
                // Rethrown after tracing and reporting; the finally block still releases
                // m_restoreLock.
                throw e;
            }
            finally
            {
                System.Threading.Monitor.Exit(m_restoreLock);
            }

            // Rejections are turned into exceptions only after m_restoreLock has been released.
            // The caller gets an Exception whose text is "Restore operation is terminated because"
            // followed by the reason, and the same reason goes to OnAbortRestoreOperation.
            if (bResult == false)
            {
                string stackMessage = String.Format("Restore operation is terminated because {0}", userMessage);
                s_trace.WriteInfo(FUNCTION_NAME, stackMessage);
                s_events.OnAbortRestoreOperation(userMessage);
                throw new Exception(stackMessage);
            }
            else if (bResult == true && restoreAction != SMRestoreAction.SMRESTORE_ACTION_NONE)
            {
                // Converts the configured interval from seconds to milliseconds for WaitOne. For
                // example, an interval of 30 gives 30000 ms, so the client gets one "Waiting for"
                // notice about every 30 seconds until the job finishes. These waits run after the
                // restore lock is released, so other callers of that lock are not held up by them.
                int timeout = Configuration.LogDetailedJobStatusInterval * 1000;
                SMJobEx backupJob = GetFullBackupJob();
                // Waits only when the idle event is reset and a job object is still recorded. The
                // job object supplies the JobType and JobID used in the client messages.
                if (IsRunningFullBackup == true && backupJob != null)
                {
                    userMessage = String.Format("Waiting for {0} job with JobID={1} to finish.", backupJob.JobData.JobType, backupJob.JobData.JobID);
                    s_trace.WriteInfo(FUNCTION_NAME, userMessage);
                    newRestoreJob.NotifyClientEvent(userMessage, 0, 0);

                    // There is no overall time limit: the loop repeats for each timeout until the
                    // full backup idle event is signaled by SetFullBackupCompleted.
                    while (WaitForFullBackupToComplete(timeout) == false)
                    {
                        userMessage = String.Format("Waiting for {0} job with JobID={1} to finish.", backupJob.JobData.JobType, backupJob.JobData.JobID);
                        newRestoreJob.NotifyClientEvent(userMessage, 0, 0);
                    }
                    userMessage = String.Format("{0} job with JobID={1} is finished.", backupJob.JobData.JobType, backupJob.JobData.JobID);
                    s_trace.WriteInfo(FUNCTION_NAME, userMessage);
                    newRestoreJob.NotifyClientEvent(userMessage, 0, 0);
                }

                // Same pattern as the full backup wait, but for the frequent recovery point job,
                // which SetFrequentRecoveryPointCompleted signals when it ends.
                SMJobEx frequentRecoveryPointJob = GetFrequentRecoveryPointJob();
                if (IsRunningFrequentRecoveryPoint == true && frequentRecoveryPointJob != null)
                {
                    userMessage = String.Format("Waiting for {0} job with JobID={1} to finish.", frequentRecoveryPointJob.JobData.JobType,
                        frequentRecoveryPointJob.JobData.JobID);
                    newRestoreJob.NotifyClientEvent(userMessage, 0, 0);
                    s_trace.WriteInfo(FUNCTION_NAME, userMessage);

                    // Loops without limit until the frequent recovery point idle event is signaled
                    // again.
                    while (WaitForFrequentRecoveryPointToComplete(timeout) == false)
                    {
                        userMessage = String.Format("Waiting for {0} job with JobID={1} to finish.", frequentRecoveryPointJob.JobData.JobType,
                            frequentRecoveryPointJob.JobData.JobID);
                        newRestoreJob.NotifyClientEvent(userMessage, 0, 0);
                    }

                    userMessage = String.Format("{0} job with JobID={1} is finished.", frequentRecoveryPointJob.JobData.JobType, frequentRecoveryPointJob.JobData.JobID);
                    s_trace.WriteInfo(FUNCTION_NAME, userMessage);
                    newRestoreJob.NotifyClientEvent(userMessage, 0, 0);
                }

                // Verifications have no single job object, so the client messages here are fixed
                // text without a JobID.
                if (IsRunningVerification == true)
                {
                    s_trace.WriteInfo(FUNCTION_NAME, "Start to wait for all integrity verification jobs to finish");
                    newRestoreJob.NotifyClientEvent("Start to wait for all integrity verification jobs to finish", 0, 0);

                    // Returns only when m_verificationIdleEvent is signaled; each timeout just
                    // sends one more notice to the client.
                    while (WaitForAllIntegrityVerificationJobsToComplete(timeout) == false)
                    {
                        newRestoreJob.NotifyClientEvent("Waiting for all integrity verification jobs to finish.", 0, 0);
                    }
                    s_trace.WriteInfo(FUNCTION_NAME, "All integrity verification jobs are finished");
                    newRestoreJob.NotifyClientEvent("All integrity verification jobs are finished", 0, 0);
                }
            }

            s_trace.WriteInfo(FUNCTION_NAME, "Exit");
            return bResult;
        }

        /// <summary>
        /// Unregister the restore instance. This function will be called by a ProviderManager after PM finishes snapshot creation.
        /// </summary>
        /// <param name="pSnapManager"></param>
        public virtual void SetRestoreCompleted(IntPtr pSnapManager)
        {
            // Unregisters the restore that was registered with the same handle, closes its job,
            // moves it to the finished list and re-enables any scheduled tasks that were disabled
            // for the restore.
            string FUNCTION_NAME = null;
            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::SetRestoreCompleted";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");

            // These handle checks run before m_restoreLock is taken. A zero registered handle and
            // a different handle both cause an ArgumentException that names pSnapManager.
            if (m_pRunningRestoreSnapManager == System.IntPtr.Zero)
            {
                s_trace.WriteError(FUNCTION_NAME, "Must call SetRestoreInProgress before calling this function");
                s_events.OnInvalidRestoreOperation(FUNCTION_NAME, "The SnapManager object is not running restore operation but unregistered from the restore operation");
                throw new ArgumentException("Must call SetRestoreInProgress before calling this function", "pSnapManager");
            }
            else
            {
                if (m_pRunningRestoreSnapManager != pSnapManager)
                {
                    s_trace.WriteError(FUNCTION_NAME, "Must use the registered SnapManager instance to call this function");
                    s_events.OnInvalidRestoreOperation(FUNCTION_NAME, "The SnapManager object is not running restore operation but unregistered from the restore operation");
                    throw new ArgumentException("Must use the registered SnapManager instance to call this function", "pSnapManager");
                }
            }

            Exception ex = null;

            try
            {
                s_trace.WriteInfo(FUNCTION_NAME, String.Format("pSnapManager={0}", pSnapManager));
                System.Threading.Monitor.Enter(m_restoreLock);

                // Checked again under the lock, since the field can change between the unlocked
                // check and this point. Whenever the handle checks passed, EnableScheduledJobs
                // runs after this block.
                if (m_pRunningRestoreSnapManager == pSnapManager)
                {
                    m_pRunningRestoreSnapManager = System.IntPtr.Zero;
                    m_restoreSetting = null;

                    if (m_restoreJob != null)
                    {
                        // Only a non-test restore reset the idle event in SetRestoreInProgress, so
                        // only a non-test restore signals it here.
                        if (m_restoreJob.JobData.IsTestRestore == false)
                        {
                            m_restoreIdleEvent.Set();
                        }
                        DateTime sysTimenow = DateTime.Now;
                        // Stamps the completion time before Close and before the job goes to the
                        // finished list.
                        m_restoreJob.JobData.CompleteTime = sysTimenow;

                        //dispose the socket used to communicate with client
                        m_restoreJob.Close();

                        //move the job from the running list to the complete list
                        SMJobEx localRestoreJob = m_restoreJob;
                        // The field is cleared before AddFinishedJob, so the finished job is no
                        // longer reported as the running restore.
                        m_restoreJob = null;
                        AddFinishedJob(localRestoreJob);
                    }
                }

                // Act on all disabled background jobs if any
                EnableScheduledJobs();
            }
            catch (Exception e)
            {
                ex = e;
                s_trace.WriteException(FUNCTION_NAME, ex);
                s_events.OnInvalidRestoreOperation(FUNCTION_NAME, ex.Message);
                // Rethrown after it has been reported through OnInvalidRestoreOperation; the
                // finally block releases the lock.
                throw ex;
            }
            finally
            {
                System.Threading.Monitor.Exit(m_restoreLock);
            }
            s_trace.WriteInfo(FUNCTION_NAME, "Exit");
        }

        /// <summary>
        /// Whether SnapManager is running restore.
        /// </summary>
        public bool IsRunningRestore
        {
            // True only while a non-test restore holds the restore idle event reset. The event is
            // read without a lock, so the answer is only a snapshot of the current state.
            get
            {
                if (!m_restoreIdleEvent.WaitOne(0, false))
                {
                    return (true);
                }

                return false;
            }
        }

        /// <summary>
        /// The base implementation traces entry and then throws NotImplementedException; derived
        /// classes supply the real behaviour.
        /// </summary>
        public virtual SMJobEx CancelRestoreJob()
        {
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::CancelRestoreJob";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            throw new NotImplementedException("CancelRestoreJob function is not implemented");
        }

        /// <summary>
        /// Factory used by SetRestoreInProgress. The base implementation throws, so every restore
        /// registration depends on a derived override.
        /// </summary>
        public virtual SMJobEx CreateRestoreJob(object restoreInput, IntPtr pSnapManager)
        {
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::CreateRestoreJob";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            throw new NotImplementedException("CreateRestoreJob function is not implemented");
        }

        /// <summary>
        /// Return whether the input object is the one running restore
        /// </summary>
        /// <param name="pSnapMgr"></param>
        /// <returns></returns>
        public bool IsSnapManagerRunningRestore(IntPtr pSnapMgr)
        {
            // Read without a lock. A zero handle never matches, because the registered handle is
            // checked against zero first.
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::IsSnapManagerRunningRestore";
            s_trace.WriteInfo(FUNCTION_NAME, String.Format("pSnapManager={0}", pSnapMgr));
            if ((m_pRunningRestoreSnapManager != System.IntPtr.Zero) && (m_pRunningRestoreSnapManager == pSnapMgr))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// register backup job. This function is called before FileSystem presnapshot callback.
        /// </summary>
        /// <param name="pSnapManager">it is used to keep a reference of backup instance so that the backup instance
        /// can be unregistered later. The SnapManager object is also used to call back to ask a hold on a server.</param>
        public virtual void SetFullBackupInProgress(object inputSettings, IntPtr pSnapManager)
        {
            // Registers a full backup. It returns normally only when the backup was accepted; a
            // rejection raises an Exception after the lock is released.
            bool bResult = true;
            string FUNCTION_NAME = null;
            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::SetFullBackupInProgress";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            string userMessage = string.Empty;
            SMJobEx newBackupJob = null;
            Exception e = null;

            // A zero handle is rejected before the lock is taken and before any job is created.
            if (pSnapManager == System.IntPtr.Zero)
            {
                s_trace.WriteError(FUNCTION_NAME, "The input must have SnapManager object");
                s_events.OnInvalidFullBackupOperation(FUNCTION_NAME, "invalid input argument");
                throw new ArgumentException("The input must have SnapManager object", "pSnapManager");
            }

            try
            {
                s_trace.WriteInfo(FUNCTION_NAME, String.Format("pSnapManager={0}", pSnapManager));
                System.Threading.Monitor.Enter(m_backupLock);

                // The base CreateFullBackupJob throws NotImplementedException, which reaches the
                // catch block, is reported through OnStartFullBackupFailed and is rethrown.
                newBackupJob = CreateFullBackupJob(inputSettings, pSnapManager);
                s_trace.WriteIdentity(FUNCTION_NAME, newBackupJob.JobData, newBackupJob.Identity);

                // this function is called by the provider manager (PM) when full backup is requested.
                // The full backups can have conflicts with other jobs, which run concurrently.
                // For GaldaLor, the conflict is snapshot busy.
                // NOTE: This function can not do any time consuming task such as call SDWritecachecontrol too , this function is called
                // by FilesystemPreSnapshot callback and there are callback timeout value. So if a FilesytemPreSnapshot callback
                // is timed out, the PM will confuse.
                bResult = CanRunFullBackup(newBackupJob, ref userMessage);
                // CanRunFullBackup takes m_backupLock again on this same thread; this works
                // because Monitor is reentrant. It also fills userMessage with the rejection
                // reason.
                if (bResult == true)
                {
                    m_pRunningFullBackupSnapManager = pSnapManager;
                    m_backupSetting = inputSettings;

                    m_fullBackupJob = newBackupJob;
                    DateTime sysTimeNow = DateTime.Now;
                    m_fullBackupJob.JobData.StartTime = sysTimeNow;
                    m_fullBackupJob.JobData.JobStatus = SMJobStatus.SMJOB_STATUS_RUNNING;
                    m_fullBackupJob.RunningThread = System.Threading.Thread.CurrentThread;
                    // The idle event is reset last, after the job fields are filled. Readers such
                    // as SetRestoreInProgress and LogAllRunningJobs check the event and then read
                    // m_fullBackupJob.
                    m_fullBackupIdleEvent.Reset();
                }
            }
            catch (Exception ex)
            {
                e = ex;
                s_trace.WriteException(FUNCTION_NAME, e);
                s_events.OnStartFullBackupFailed(FUNCTION_NAME, e.Message);
                throw e;
            }
            finally
            {
                System.Threading.Monitor.Exit(m_backupLock);
            }

            // Example: if another backup is running, the caller gets "Full backup job is
            // terminated because another SnapManager backup is in progress." and
            // OnAbortFullBackupOperation receives the bare reason.
            if (bResult == false)
            {
                string stackMessage = String.Format("Full backup job is terminated because {0}.", userMessage);
                s_trace.WriteInfo(FUNCTION_NAME, stackMessage);
                s_events.OnAbortFullBackupOperation(userMessage);
                throw new Exception(stackMessage);
            }
            s_trace.WriteInfo(FUNCTION_NAME, "Exit");
        }

        /// <summary>
        /// unregister full backup job. This function is called after FileSystem post snapshot callback.
        /// </summary>
        /// <param name="pSnapManager"></param>
        public virtual void SetFullBackupCompleted(IntPtr pSnapManager)
        {
            // Unlike the restore and frequent recovery point completions, this method validates
            // the handle while it already holds m_backupLock.
            string FUNCTION_NAME = null;
            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::SetFullBackupCompleted";

            Exception ex = null;
            InvalidOperationException exInvalidOperation = null;
            ArgumentException exArg = null;
            SMJobEx newBackupInfo = null;

            try
            {
                s_trace.WriteInfo(FUNCTION_NAME, String.Format("pSnapManager={0}", pSnapManager));
                System.Threading.Monitor.Enter(m_backupLock);

                // Calling this without a registered backup raises InvalidOperationException.
                // Passing a different handle raises ArgumentException. Both are traced and
                // reported before they are thrown.
                if (m_pRunningFullBackupSnapManager == System.IntPtr.Zero)
                {
                    s_trace.WriteError(FUNCTION_NAME, "Must call SetFullBackupInProgress before calling this function");
                    s_events.OnInvalidFullBackupOperation(FUNCTION_NAME, "invalid SnapManager object in the input argument");
                    throw new InvalidOperationException("Must call SetFullBackupInProgress before calling this function");
                }
                else
                {
                    if (m_pRunningFullBackupSnapManager != pSnapManager)
                    {
                        s_trace.WriteError(FUNCTION_NAME, "The input pSnapManager is not the registered one");
                        s_events.OnInvalidFullBackupOperation(FUNCTION_NAME, "The SnapManager object is not running full backup operation but unregistered from the full backup operation");
                        throw new System.ArgumentException("The input pSnapManager is not the registered one", "pSnapManager");
                    }
                }

                // After the checks above, this condition is always true; it repeats the handle
                // match before the state is cleared.
                if (m_pRunningFullBackupSnapManager == pSnapManager)
                {
                    m_pRunningFullBackupSnapManager = System.IntPtr.Zero;
                    m_backupSetting = null;

                    if (m_fullBackupJob != null)
                    {
                        DateTime sysTimenow = DateTime.Now;
                        m_fullBackupJob.JobData.CompleteTime = sysTimenow;
                        m_fullBackupJob.Close();

                        //move the job from the running list to the complete list
                        newBackupInfo = m_fullBackupJob;
                        // Cleared before AddFinishedJob, so the finished job is no longer reported
                        // as the running backup.
                        m_fullBackupJob = null;
                        AddFinishedJob(newBackupInfo);
                    }
                    // The idle event is signaled even when no job object was recorded, which
                    // releases any thread waiting in WaitForFullBackupToComplete or
                    // WaitForAllBackupsToComplete.
                    m_fullBackupIdleEvent.Set();
                }
            }
            catch (InvalidOperationException invalid)
            {
                // These two exception types were already traced and reported above. They are
                // rethrown here so that the general handler below does not report them a second
                // time.
                exInvalidOperation = invalid;
                throw exInvalidOperation;
            }
            catch (ArgumentException exArgument)
            {
                exArg = exArgument;
                throw exArg;
            }
            catch (Exception e)
            {
                // Any other failure is traced, reported through OnInvalidFullBackupOperation and
                // rethrown.
                ex = e;
                s_trace.WriteException(FUNCTION_NAME, ex);
                s_events.OnInvalidFullBackupOperation(FUNCTION_NAME, ex.Message);
                throw ex;
            }
            finally
            {
                System.Threading.Monitor.Exit(m_backupLock);
            }
            s_trace.WriteInfo(FUNCTION_NAME, "Exit");
        }

        /// <summary>
        /// The base implementation traces entry and then throws NotImplementedException.
        /// </summary>
        public virtual SMJobEx CancelFullBackupJob()
        {
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::CancelFullBackupJob";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            throw new NotImplementedException("CancelFullBackupJob function is not implemented");
        }

        /// <summary>
        /// Factory used by SetFullBackupInProgress. The base implementation throws, so a derived
        /// class must override it.
        /// </summary>
        public virtual SMJobEx CreateFullBackupJob(object backupInput, IntPtr pSnapManager)
        {
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::CreateFullBackupJob";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            throw new NotImplementedException("CreateFullBackupJob function is not implemented");
        }

        /// <summary>
        /// Factory used by SetFrequentRecoveryPointInProgress. The base implementation throws in
        /// the same way.
        /// </summary>
        public virtual SMJobEx CreateFrequentRecoveryPointJob(object backupInput, IntPtr pSnapManager)
        {
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::CreateFrequentRecoveryPointJob";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            throw new NotImplementedException("CreateFrequentRecoveryPointJob function is not implemented");
        }


        /// <summary>
        /// Check whether it is fine to run another snapmanager full backup with specified parameter.
        /// </summary> 
        public virtual bool CanRunFullBackup(SMJobEx newBackupJob, ref string message)
        {
            // Checks three things in order (another full backup, a restore, a verification that
            // could make a snapshot busy) and stops at the first conflict. The frequent recovery
            // point event is not checked. The early returns still pass through finally, so the
            // lock is always released.
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::CanRunFullBackup";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            bool bFlag = true;
            Exception e = null;

            try
            {
                // The message is reset first, so on success the caller receives an empty string.
                message = "";
                System.Threading.Monitor.Enter(m_backupLock);

                if (m_fullBackupIdleEvent.WaitOne(0, false) == false)
                {
                    message = "another SnapManager backup is in progress";
                    s_trace.WriteInfo(FUNCTION_NAME, message);
                    return false;
                }

                if (m_restoreIdleEvent.WaitOne(0, false) == false)
                {
                    message = "SnapManager restore is in progress";
                    s_trace.WriteInfo(FUNCTION_NAME, message);
                    return false;
                }

                // A running verification blocks the backup only when CanJobCauseBusySnapshot says
                // the new job could make a snapshot busy. The base version of that method throws,
                // which leads to the catch block below: the result is false with "Unknown error".
                if (m_verificationIdleEvent.WaitOne(0, false) == false)
                {
                    // only full backup jobs that write snapshot into the same volume
                    // as running verification job writes can cause snapshot busy
                    if (CanJobCauseBusySnapshot(newBackupJob) == true)
                    {
                        message = "SnapManager backup integrity verification is in progress";
                        s_trace.WriteInfo(FUNCTION_NAME, message);
                        return false;
                    }
                }
                s_trace.WriteInfo(FUNCTION_NAME, message);
            }
            catch (Exception exp)
            {
                e = exp;
                s_trace.WriteException(FUNCTION_NAME, e);
                s_events.OnInvalidFullBackupOperation(FUNCTION_NAME, e.Message);
                // Any exception makes the answer false, which SetFullBackupInProgress then turns
                // into a rejection.
                bFlag = false;
                message = "Unknown error";
            }
            finally
            {
                System.Threading.Monitor.Exit(m_backupLock);
            }

            s_trace.WriteInfo(FUNCTION_NAME, "Exit");
            return (bFlag);
        }

        /// <summary>
        /// Whether SnapManager is running full backup.
        /// </summary>
        public bool IsRunningFullBackup
        {
            // True while a full backup holds the idle event reset. The event is read with a zero
            // timeout and no lock.
            get
            {
                if (!m_fullBackupIdleEvent.WaitOne(0, false))
                {
                    return (true);
                }

                return false;
            }
        }

        /// <summary>
        /// Return whether the input object is the one running full backup.
        /// </summary>
        /// <param name="pSnapMgr"></param>
        /// <returns></returns>
        public bool IsSnapManagerRunningFullBackup(IntPtr pSnapMgr)
        {
            // Traces both handles and then matches them. A zero handle never matches.
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::IsSnapManagerRunningFullBackup";
            s_trace.WriteInfo(FUNCTION_NAME, String.Format("pSnapMgr={0}, m_pRunningFullBackupSnapManager={1}", pSnapMgr, m_pRunningFullBackupSnapManager));
            if ((m_pRunningFullBackupSnapManager != System.IntPtr.Zero) && (m_pRunningFullBackupSnapManager == pSnapMgr))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Block the caller thread until full backup jobs are finished. 
        /// </summary> 
        public bool WaitForFullBackupToComplete(int timeout)
        {
            // The timeout is in milliseconds, and -1 waits with no limit. The result is true once
            // the full backup idle event is signaled and false if the timeout expires first.
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::WaitForFullBackupToComplete";
            s_trace.WriteInfo(FUNCTION_NAME, String.Format("Enter timeout={0}", timeout));
            bool returnValue = m_fullBackupIdleEvent.WaitOne(timeout, false);
            s_trace.WriteInfo(FUNCTION_NAME, String.Format("EXIT with return value = {0}", returnValue));

            return returnValue;
        }

        /// <summary>
        /// Block the caller thread until full backup jobs are finished.
        /// </summary> 
        public void WaitForFullBackupToComplete()
        {
            // Waits with no limit by passing -1 to the overload above. The result is not needed,
            // because an unlimited wait only returns once the event is signaled.
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::WaitForFullBackupToComplete";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            s_trace.WriteInfo(FUNCTION_NAME, String.Format("timeout={0}", -1));

            WaitForFullBackupToComplete(-1);
            s_trace.WriteInfo(FUNCTION_NAME, "EXIT");
        }

        /// <summary>
        /// Block the caller thread until all backups are completed.
        /// </summary> 
        public bool WaitForAllBackupsToComplete(int timeout)
        {
            // Waits until both the full backup and the frequent recovery point idle events are
            // signaled at the same time. The result is false if that does not happen within the
            // timeout, given in milliseconds.
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::WaitForAllBackupsToComplete";
            s_trace.WriteInfo(FUNCTION_NAME, String.Format("Enter timeout={0}", timeout));
            System.Threading.WaitHandle[] waitHandles = new System.Threading.WaitHandle[2];
            waitHandles[0] = m_fullBackupIdleEvent;
            waitHandles[1] = m_frequentRecoveryPointIdleEvent;
            bool returnValue = System.Threading.WaitHandle.WaitAll(waitHandles, timeout, false);
            s_trace.WriteInfo(FUNCTION_NAME, String.Format("EXIT with return value = {0}", returnValue));

            return returnValue;
        }

        /// <summary>
        /// Block the caller thread until all running integrity verification jobs are finished.
        /// </summary> 
        public bool WaitForAllIntegrityVerificationJobsToComplete(int timeout)
        {
            // Blocks on m_verificationIdleEvent for up to timeout milliseconds. The result is true
            // if no verification is running by then.
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::WaitForAllIntegrityVerificationJobsToComplete";
            s_trace.WriteInfo(FUNCTION_NAME, String.Format("Enter timeout={0}", timeout));
            bool returnValue = m_verificationIdleEvent.WaitOne(timeout, false);
            s_trace.WriteInfo(FUNCTION_NAME, "EXIT");

            return returnValue;
        }

        /// <summary>
        /// Collects every conflict for a frequent recovery point. A full backup blocks it unless
        /// that backup's job is missing or is running an integrity verification; in that case only
        /// an informational message is added and the result is unchanged. For example, if a
        /// verifying backup is the only work running, the method returns true with one message. A
        /// running frequent recovery point or restore returns false. The verification idle event is
        /// not consulted here.
        /// </summary>
        public virtual bool CanRunFrequentRecoveryPoint(ref string[] messages)
        {
            string userMessage;
            string FUNCTION_NAME = null;
            List<string> outputMessages = null;
            bool bResult;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::CanRunFrequentRecoveryPoint";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            outputMessages = new List<string>();
            userMessage = string.Empty;
            bResult = true;
            Exception e = null;

            try
            {
                s_trace.WriteInfo(FUNCTION_NAME, "");
                System.Threading.Monitor.Enter(m_frequentRecoveryPointLock);

                // The full backup event is read first, so its message, if there is one, is always
                // the first in the array.
                if (m_fullBackupIdleEvent.WaitOne(0, false) == false)
                {
                    // A reset event with a null m_fullBackupJob also takes the informational
                    // branch, so the frequent recovery point is allowed in that case.
                    if (m_fullBackupJob != null && m_fullBackupJob.IsRunningIntegrityVerification == false)
                    {
                        userMessage = "another SnapManager backup is in progress";
                        s_trace.WriteInfo(FUNCTION_NAME, userMessage);
                        outputMessages.Add(userMessage);
                        bResult = false;
                    }
                    else
                    {
                        // SnapManager backup is running with concurrent background verification job
                        userMessage = "another SnapManager backup is in progress and is running integrity verification job.";
                        s_trace.WriteInfo(FUNCTION_NAME, userMessage);
                        outputMessages.Add(userMessage);
                    }
                }

                if (m_frequentRecoveryPointIdleEvent.WaitOne(0, false) == false)
                {
                    userMessage = String.Format("another SnapManager {0} is in progress", FrequentRecoveryPointName);
                    s_trace.WriteInfo(FUNCTION_NAME, userMessage);
                    outputMessages.Add(userMessage);
                    bResult = false;
                }

                if (m_restoreIdleEvent.WaitOne(0, false) == false)
                {
                    userMessage = "SnapManager restore is in progress";
                    s_trace.WriteInfo(FUNCTION_NAME, userMessage);
                    outputMessages.Add(userMessage);
                    bResult = false;
                }
            }
            catch (Exception exp)
            {
                // Any exception makes the answer false and adds "Unknown error". Every false
                // result therefore comes with at least one message.
                e = exp;
                s_trace.WriteException(FUNCTION_NAME, e);
                s_events.OnInvalidFrequentRecoveryPointOperation(FUNCTION_NAME, e.Message);
                bResult = false;
                userMessage = "Unknown error";
                outputMessages.Add(userMessage);
            }
            finally
            {
                System.Threading.Monitor.Exit(m_frequentRecoveryPointLock);
            }

            // The messages array is always replaced, and it may be non-empty even when the result
            // is true.
            messages = outputMessages.ToArray();
            s_trace.WriteInfo(FUNCTION_NAME, "Exit");
            return bResult;
        }

        /// <summary>
        /// register frequent recovery point job. This function is called before FileSystem presnapshot callback.
        /// </summary>
        /// <param name="pSnapManager">it is used to keep a reference of full backup instance so that the backup instance
        /// can be unregistered later. The SnapManager object is also used to call back to ask a hold on a server.</param>
        public virtual void SetFrequentRecoveryPointInProgress(object inputSettings, IntPtr pSnapManager)
        {
            // Registers a frequent recovery point job. The job is always created before the
            // conflict check runs, and it is only kept if the check passes.
            bool bResult = true;
            string FUNCTION_NAME = null;
            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::SetFrequentRecoveryPointInProgress";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            string[] userMessages = null;
            SMJobEx newJob = null;
            Exception e = null;

            if (pSnapManager == System.IntPtr.Zero)
            {
                s_trace.WriteError(FUNCTION_NAME, "The input must have SnapManager object");
                s_events.OnInvalidFrequentRecoveryPointOperation(FUNCTION_NAME, "no SnapManager object in the input argument");
                throw new ArgumentException("The input must have SnapManager object", "pSnapManager");
            }

            try
            {
                s_trace.WriteInfo(FUNCTION_NAME, String.Format("pSnapManager={0}", pSnapManager));
                // CanRunFrequentRecoveryPoint takes this same lock again on the same thread; this
                // works because Monitor is reentrant.
                System.Threading.Monitor.Enter(m_frequentRecoveryPointLock);

                newJob = CreateFrequentRecoveryPointJob(inputSettings, pSnapManager);
                s_trace.WriteIdentity(FUNCTION_NAME, newJob.JobData, newJob.Identity);

                // Every false result from this call carries at least one message, so
                // userMessages[0] below exists.
                bResult = CanRunFrequentRecoveryPoint(ref userMessages);
                if (bResult == true)
                {
                    m_pRunningFrequentRecoveryPointSnapManager = pSnapManager;
                    m_frequentRecoveryPointSetting = inputSettings;

                    m_frequentRecoveryPointJob = newJob;
                    DateTime sysTimeNow = DateTime.Now;
                    m_frequentRecoveryPointJob.JobData.StartTime = sysTimeNow;
                    m_frequentRecoveryPointJob.JobData.JobStatus = SMJobStatus.SMJOB_STATUS_RUNNING;
                    m_frequentRecoveryPointJob.RunningThread = System.Threading.Thread.CurrentThread;
                    // The idle event is reset after the job fields are filled, following the same
                    // order as the full backup registration.
                    m_frequentRecoveryPointIdleEvent.Reset();
                }
            }
            catch (Exception exp)
            {
                e = exp;
                s_trace.WriteException(FUNCTION_NAME, e);
                s_events.OnInvalidFrequentRecoveryPointOperation(FUNCTION_NAME, e.Message);
                throw e;
            }
            finally
            {
                System.Threading.Monitor.Exit(m_frequentRecoveryPointLock);
            }

            // Only the first collected message goes into the exception text and into the abort
            // event. The text tells the reader that the next frequent recovery point will try
            // again.
            if (bResult == false)
            {
                string stackMessage = String.Format("{0} is terminated because {1}. The next {2} will proceed if no other SnapManager backups or SnapManager restore are running at that time.",
                    FrequentRecoveryPointName, userMessages[0], FrequentRecoveryPointName);
                s_trace.WriteInfo(FUNCTION_NAME, stackMessage);
                s_events.OnAbortFrequentRecoveryPointOperation(userMessages[0]);
                throw new Exception(stackMessage);
            }
            s_trace.WriteInfo(FUNCTION_NAME, "Exit");
        }

        /// <summary>
        /// unregister frequent recovery point job. This function is called after FileSystem post snapshot callback.
        /// </summary>
        /// <param name="pSnapManager"></param>
        public void SetFrequentRecoveryPointCompleted(IntPtr pSnapManager)
        {
            // This method is not virtual, unlike the other completion methods. The handle is
            // validated before the lock is taken: a zero registered handle raises
            // InvalidOperationException, and a different handle raises ArgumentException.
            string FUNCTION_NAME = null;
            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::SetFrequentRecoveryPointCompleted";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");

            if (m_pRunningFrequentRecoveryPointSnapManager == System.IntPtr.Zero)
            {
                s_trace.WriteError(FUNCTION_NAME, "SetFrequentRecoveryPointInProgress must be called before this function");
                s_events.OnInvalidFrequentRecoveryPointOperation(FUNCTION_NAME, "no SnapManager instance in the input argument");
                throw new System.InvalidOperationException("SetFrequentRecoveryPointInProgress must be called before this function");
            }
            else
            {
                if (m_pRunningFrequentRecoveryPointSnapManager != pSnapManager)
                {
                    s_trace.WriteError(FUNCTION_NAME, "pSnapManager is not the same as the registered one");
                    s_events.OnInvalidFrequentRecoveryPointOperation(FUNCTION_NAME, "The SnapManager object is not running frequent recovery point operation but is unregistered from frequent recovery point operation");
                    throw new System.ArgumentException("There must be original SnapManager object used to call SetFrequentRecoveryPointInProgress", "pSnapManager");
                }
            }

            Exception ex = null;
            SMJobEx newInfo = null;

            try
            {
                s_trace.WriteInfo(FUNCTION_NAME, String.Format("pSnapManager={0}", pSnapManager));
                System.Threading.Monitor.Enter(m_frequentRecoveryPointLock);

                // Matched again under the lock before the registered state is cleared.
                if (m_pRunningFrequentRecoveryPointSnapManager == pSnapManager)
                {
                    m_pRunningFrequentRecoveryPointSnapManager = System.IntPtr.Zero;
                    m_frequentRecoveryPointSetting = null;

                    if (m_frequentRecoveryPointJob != null)
                    {
                        DateTime sysTimenow = DateTime.Now;
                        m_frequentRecoveryPointJob.JobData.CompleteTime = sysTimenow;
                        m_frequentRecoveryPointJob.Close();

                        //move the job from the running list to the complete list
                        newInfo = m_frequentRecoveryPointJob;
                        // Cleared before AddFinishedJob, so the finished job is no longer reported
                        // as running.
                        m_frequentRecoveryPointJob = null;
                        AddFinishedJob(newInfo);
                    }
                    // Signaled even if no job object was recorded. This releases anyone waiting in
                    // WaitForFrequentRecoveryPointToComplete, WaitForAllBackupsToComplete or the
                    // restore wait loop.
                    m_frequentRecoveryPointIdleEvent.Set();
                }
            }
            catch (Exception e)
            {
                ex = e;
                s_trace.WriteException(FUNCTION_NAME, ex);
                s_events.OnInvalidFrequentRecoveryPointOperation(FUNCTION_NAME, ex.Message);
                throw ex;
            }
            finally
            {
                System.Threading.Monitor.Exit(m_frequentRecoveryPointLock);
            }
            s_trace.WriteInfo(FUNCTION_NAME, "Exit");
        }

        /// <summary>
        /// Whether SnapManager is running frequent recovery point.
        /// </summary>
        public bool IsRunningFrequentRecoveryPoint
        {
            // True while a frequent recovery point holds the idle event reset. The event is read
            // without a lock.
            get
            {
                if (!m_frequentRecoveryPointIdleEvent.WaitOne(0, false))
                {
                    return (true);
                }

                return false;
            }
        }

        /// <summary>
        /// Return whether the input object is the one running frequent recovery point.
        /// </summary>
        /// <param name="pSnapMgr"></param>
        /// <returns></returns>
        public bool IsSnapManagerRunningFrequentRecoveryPoint(IntPtr pSnapMgr)
        {
            // Unlike the other handle checks, this one writes no trace entry. A zero handle never
            // matches.
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::IsSnapManagerRunningFrequentRecoveryPoint";
            if ((m_pRunningFrequentRecoveryPointSnapManager != System.IntPtr.Zero) && (m_pRunningFrequentRecoveryPointSnapManager == pSnapMgr))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Block the caller thread until frequent recovery point jobs are finished. 
        /// </summary> 
        public bool WaitForFrequentRecoveryPointToComplete(int timeout)
        {
            // The timeout is in milliseconds. The result is true once the event is signaled and
            // false if the time runs out; SetRestoreInProgress calls this in a loop.
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::WaitForFrequentRecoveryPointToComplete";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            bool returnValue = m_frequentRecoveryPointIdleEvent.WaitOne(timeout, false);
            s_trace.WriteInfo(FUNCTION_NAME, "Exit");

            return returnValue;
        }

        /// <summary>
        /// Appends one line per running kind of job to the caller's list and traces each line. The
        /// full backup and restore lines appear only when a job object is still recorded, because
        /// they include its JobID. The frequent recovery point and verification lines come from the
        /// idle events alone. Exceptions are traced and reported, not thrown.
        /// </summary>
        public void LogAllRunningJobs(List<string> outputText)
        {
            bool bFlag = true;
            string FUNCTION_NAME = null;
            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::LogAllRunningJobs";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            SMJobEx jobEx = null;
            string text = string.Empty;
            Exception e = null;

            try
            {
                // bFlag is always true here, so each condition simply tests whether that kind of
                // job is running.
                if (this.IsRunningFullBackup == bFlag)
                {
                    jobEx = m_fullBackupJob;
                    if (jobEx != null)
                    {
                        text = String.Format("SnapManager is creating full backup with JobID={0}.", jobEx.JobData.JobID);
                        outputText.Add(text);
                        s_trace.WriteInfo(FUNCTION_NAME, text);
                    }
                }

                if (this.IsRunningRestore == bFlag)
                {
                    jobEx = m_restoreJob;
                    if (jobEx != null)
                    {
                        text = String.Format("SnapManager is restoring a backup with JobID={0}.", jobEx.JobData.JobID);
                        outputText.Add(text);
                        s_trace.WriteInfo(FUNCTION_NAME, text);
                    }
                }

                if (this.IsRunningFrequentRecoveryPoint == bFlag)
                {
                    text = String.Format("SnapManager is creating {0}.", FrequentRecoveryPointName);
                    outputText.Add(text);
                    s_trace.WriteInfo(FUNCTION_NAME, text);
                }

                if (this.IsRunningVerification == bFlag)
                {
                    outputText.Add("SnapManager is verifying one or more backups.");
                    s_trace.WriteInfo(FUNCTION_NAME, "SnapManager is verifying one or more backups.");
                }
            }
            catch (Exception exp)
            {
                e = exp;
                s_trace.WriteException(FUNCTION_NAME, e);
                s_events.OnInvalidOperation(FUNCTION_NAME, e.Message);
            }

            s_trace.WriteInfo(FUNCTION_NAME, "Exit");
        }

        /// <summary>
        /// Virtual so that a derived class can supply its own answer. The base version is true
        /// while m_verificationIdleEvent is reset.
        /// </summary>
        public virtual bool IsRunningVerification
        {
            get
            {
                if (m_verificationIdleEvent.WaitOne(0, false) == true)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Returns the current reference without a lock. It may be null when no full backup is
        /// registered, or just after one completes.
        /// </summary>
        public SMJobEx GetFullBackupJob()
        {
            SMJobEx jobEx = m_fullBackupJob;
            return (jobEx);
        }

        /// <summary>
        /// Returns the current reference without a lock. It may be null when no frequent recovery
        /// point is registered.
        /// </summary>
        public SMJobEx GetFrequentRecoveryPointJob()
        {
            SMJobEx jobEx = m_frequentRecoveryPointJob;
            return (jobEx);
        }

        /// <summary>
        /// Exposes the static trace shared by every instance.
        /// </summary>
        public JobMgrTrace Trace
        {
            get
            {
                return (s_trace);
            }
        }

        /// <summary>
        /// Exposes the static event sink, which stays null until SetEventLog is called.
        /// </summary>
        public IJobMgrEvents EventLog
        {
            get
            {
                return s_events;
            }
        }
        /// <summary>
        /// Null until Initialize has run. The scheduled-job methods also use the returned object as
        /// their lock.
        /// </summary>
        public SMConcurrentJobMgrConfig Configuration
        {
            get
            {
                return (m_concurrentJobMgrConfiguration);
            }
        }

        /// <summary>
        /// Disables every enabled scheduled task on the local host whose Parameters contain one of
        /// ScheduledJobCommands, and records the disabled names in the configuration.
        /// EnableScheduledJobs can later enable the same tasks again. Errors are traced and
        /// reported, not thrown.
        /// </summary>
        public void DisableScheduledJobs()
        {
            const bool MATCHED = true;
            string FUNCTION_NAME = null;
            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::DisableScheduledJobs";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");

            TaskScheduler.ScheduledTasks schedTasks = null;
            string[] taskNames = null;
            string taskName = null;
            TaskScheduler.Task schedTask = null;
            List<string> disabledTasks = null;
            string cmd = null;
            Exception ex = null;

            try
            {
                s_trace.WriteInfo(FUNCTION_NAME, "");
                // Locking the configuration object serializes this method with
                // EnableScheduledJobs, so a disable and a re-enable cannot interleave.
                System.Threading.Monitor.Enter(this.Configuration);

                disabledTasks = new List<string>();

                // The host name is given in the "\\name" form, so the task scheduler of the
                // machine running this code is opened.
                schedTasks = new TaskScheduler.ScheduledTasks(@"\\" + System.Net.Dns.GetHostName());
                taskNames = schedTasks.GetTaskNames();

                if (taskNames != null)
                {
                    foreach (string name in taskNames)
                    {
                        taskName = name;
                        s_trace.WriteInfo(FUNCTION_NAME, String.Format("Look into properties of task {0}", taskName));

                        schedTask = schedTasks.OpenTask(taskName);

                        // Only tasks that are currently enabled and have non-empty Parameters are
                        // considered. Tasks that were already disabled are therefore not recorded,
                        // and they stay disabled after EnableScheduledJobs runs.
                        if (schedTask != null && schedTask.Enable == MATCHED
                            && schedTask.Parameters != null && schedTask.Parameters.Length > 0)
                        {
                            for (int m = 0; m < ScheduledJobCommands.Length; m++)
                            {
                                cmd = ScheduledJobCommands[m];
                                // This is an ordinal substring match. For example, with a command
                                // "x", any task whose Parameters contain "x" anywhere is disabled.
                                if (schedTask.Parameters.IndexOf(cmd) >= 0)
                                {
                                    disabledTasks.Add(taskName);
                                    schedTask.DisableTask();
                                    s_trace.WriteInfo(FUNCTION_NAME, String.Format("Disabled scheduled job {0} associated with SnapManager command {1}", taskName, cmd));
                                    // Stops at the first matching command, so each task is
                                    // disabled and recorded once even if it matches several
                                    // commands.
                                    break;
                                }
                            }
                        }
                    }
                }

                s_trace.WriteInfo(FUNCTION_NAME, "Save the disabled scheduled jobs into the registry");
                // Runs even when nothing matched. With the base ScheduledJobCommands, which is
                // empty, an empty array is stored.
                this.Configuration.SetDisabledScheduledJobs(disabledTasks.ToArray());
            }
            catch (Exception e)
            {
                ex = e;
                s_trace.WriteException(FUNCTION_NAME, ex);
                s_events.OnInvalidOperation(FUNCTION_NAME, ex.Message);
            }
            finally
            {
                System.Threading.Monitor.Exit(this.Configuration);
            }

            s_trace.WriteInfo(FUNCTION_NAME, "Exit");
        }

        /// <summary>
        /// Enables the tasks that DisableScheduledJobs recorded, then clears the record.
        /// SetRestoreCompleted calls this while holding m_restoreLock, which gives the lock order
        /// restore lock first, then configuration. Errors are traced and reported, not thrown.
        /// </summary>
        public void EnableScheduledJobs()
        {
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::EnableScheduledJobs";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");

            TaskScheduler.ScheduledTasks schedTasks = null;
            string[] disabledTaskNames = null;
            TaskScheduler.Task schedTask = null;
            Exception ex = null;

            try
            {
                s_trace.WriteInfo(FUNCTION_NAME, "");
                System.Threading.Monitor.Enter(this.Configuration);

                schedTasks = new TaskScheduler.ScheduledTasks(@"\\" + System.Net.Dns.GetHostName());
                disabledTaskNames = this.Configuration.GetDisabledScheduledJobs();

                // A task that no longer exists (OpenTask returns null) or is already enabled is
                // skipped. A null list throws here and lands in the catch block, which skips the
                // clear.
                foreach (string taskname in disabledTaskNames)
                {
                    schedTask = schedTasks.OpenTask(taskname);

                    if (schedTask != null && !schedTask.Enable)
                    {
                        schedTask.EnableTask();
                        s_trace.WriteInfo(FUNCTION_NAME, String.Format("Enable SnapManager job {0}", taskname));
                    }
                }
                // The record is cleared only after the whole list has been processed without an
                // exception.
                this.Configuration.ClearDisabledScheduledJobs();
            }
            catch (Exception e)
            {
                ex = e;
                s_trace.WriteException(FUNCTION_NAME, ex);
                s_events.OnInvalidOperation(FUNCTION_NAME, ex.Message);
            }
            finally
            {
                System.Threading.Monitor.Exit(this.Configuration);
            }

            s_trace.WriteInfo(FUNCTION_NAME, "Exit");
        }

        /// <summary>
        /// Return a list of strings to list the system setting for job management
        /// </summary>
        /// <returns></returns>
        public virtual List<string> GetSystemInfo()
        {
            // Builds a report of the manager's state and configuration, one "label : value" line
            // per entry, with each label left-aligned in 50 characters by the {0,-50} format. Any
            // exception stops the report silently, and the lines gathered so far are returned. For
            // example, a call made before Initialize fails on the null configuration and returns
            // an empty list.
            bool bFlag = true;
            List<string> outputText = null;
            String text = null;
            bool bLockResult;
            SMJobEx jobEx = null;
            string FUNCTION_NAME = null;
            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::GetSystemInfo";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");

            outputText = new List<string>();
            bLockResult = false;
            Exception ex = null;

            try
            {
                text = String.Format("{0,-50} : {1}", "Job management is enabled", m_concurrentJobMgrConfiguration.EnableJobManagement);
                outputText.Add(text);

                text = String.Format("{0,-50} : {1}", "Job Management is ShutDown", m_shutDownEvent.WaitOne(0, false));
                outputText.Add(text);

                // The start time and the run time are listed only when job management is enabled.
                // The run time is the current time minus m_startTime.
                if (m_concurrentJobMgrConfiguration.EnableJobManagement == bFlag)
                {
                    text = String.Format("{0,-50} : {1}", "Job management Start Time", m_startTime);
                    outputText.Add(text);
                    TimeSpan tspan = DateTime.Now - m_startTime;
                    text = String.Format("{0,-50} : {1}", "Job management Run Time", tspan);
                    outputText.Add(text);
                }

                // The idle lines print True when that kind of job is not running. The job ID lines
                // follow only when a job object is recorded.
                text = String.Format("{0,-50} : {1}", "FullBackupIdle", m_fullBackupIdleEvent.WaitOne(0, false));
                outputText.Add(text);
                jobEx = m_fullBackupJob;
                if (jobEx != null)
                {
                    text = String.Format("{0,-50} : {1}", "Backup Job ID", jobEx.JobData.JobID);
                    outputText.Add(text);
                }

                text = String.Format("{0,-50} : {1}", "RestoreIdle", m_restoreIdleEvent.WaitOne(0, false));
                outputText.Add(text);
                jobEx = m_restoreJob;
                if (jobEx != null)
                {
                    text = String.Format("{0,-50} : {1}", "Restore Job ID", jobEx.JobData.JobID);
                    outputText.Add(text);
                }

                text = String.Format("{0,-50} : {1}", "FrequentRecoveryPointIdle", m_frequentRecoveryPointIdleEvent.WaitOne(0, false));
                outputText.Add(text);

                text = String.Format("{0,-50} : {1}", "VerificationIdle", m_verificationIdleEvent.WaitOne(0, false));
                outputText.Add(text);

                // TryEnter with no timeout probes the lock and releases it at once if it
                // succeeded. Monitor is reentrant, so a lock already held by the calling thread is
                // reported as not locked.
                bLockResult = System.Threading.Monitor.TryEnter(m_lockObject);
                if (bLockResult == true) System.Threading.Monitor.Exit(m_lockObject);
                text = String.Format("{0,-50} : {1}", "Object lockObject is locked", !(bLockResult == true));
                outputText.Add(text);

                bLockResult = System.Threading.Monitor.TryEnter(m_backupLock);
                if (bLockResult == true) System.Threading.Monitor.Exit(m_backupLock);
                text = String.Format("{0,-50} : {1}", "Object backupLock is locked", !(bLockResult == true));
                outputText.Add(text);

                bLockResult = System.Threading.Monitor.TryEnter(m_restoreLock);
                if (bLockResult == true) System.Threading.Monitor.Exit(m_restoreLock);
                text = String.Format("{0,-50} : {1}", "Object restoreLock is locked", !(bLockResult == true));
                outputText.Add(text);

                bLockResult = System.Threading.Monitor.TryEnter(m_frequentRecoveryPointLock);
                if (bLockResult == true) System.Threading.Monitor.Exit(m_frequentRecoveryPointLock);
                text = String.Format("{0,-50} : {1}", "Object frequentRecoveryPointLock is locked", !(bLockResult == true));
                outputText.Add(text);

                text = String.Format("{0,-50} : {1}", "Max allowed concurrently running verification jobs", m_concurrentJobMgrConfiguration.MaxConcurrentRunningJobs);
                outputText.Add(text);

                text = String.Format("{0,-50} : {1}", "Max retention for finished verification jobs", m_concurrentJobMgrConfiguration.MaximumFinishedJobsRetention);
                outputText.Add(text);

                text = String.Format("{0,-50} : {1}", "Max verification job queue length", m_concurrentJobMgrConfiguration.MaxQueueLength);
                outputText.Add(text);

                // Reads the next job ID from the configuration, passing false.
                text = String.Format("{0,-50} : {1}", "Next new job ID", m_concurrentJobMgrConfiguration.GetNextJobID(false));
                outputText.Add(text);

                text = String.Format("{0,-50} : {1}", "SnapDrive Output Cache Duration (second)", m_concurrentJobMgrConfiguration.SnapDriveCacheDuration);
                outputText.Add(text);

                text = String.Format("{0,-50} : {1}", "Detailed job status log interval (second)", m_concurrentJobMgrConfiguration.LogDetailedJobStatusInterval);
                outputText.Add(text);

                text = String.Format("{0,-50} : {1}", "FRP backup wait time (second)", m_concurrentJobMgrConfiguration.MaximumFRPWaitTime);
                outputText.Add(text);

                text = String.Format("{0,-50} : {1}", "Ping Remote Job Interval (second)", m_concurrentJobMgrConfiguration.PingRemoteJobInterval);
                outputText.Add(text);

                text = String.Format("{0,-50} : {1}", "Job Thread Monitoring Interval (second)", m_concurrentJobMgrConfiguration.JobThreadMonitoringInterval);
                outputText.Add(text);

                text = String.Format("{0,-50} : {1}", "Log Size (MegaByte)", m_concurrentJobMgrConfiguration.JobManagementLogSize);
                outputText.Add(text);

                text = String.Format("{0,-50} : {1}", "Log Size Monitoring Interval (second)", m_concurrentJobMgrConfiguration.JobManagementLogSizeMonitoringInterval);
                outputText.Add(text);

                text = String.Format("{0,-50} : {1}", "Job Management Log Retention", m_concurrentJobMgrConfiguration.JobManagementLogRetention);
                outputText.Add(text);
            }
            catch (Exception e)
            {
                ex = e;
            }

            s_trace.WriteInfo(FUNCTION_NAME, "Exit");
            return (outputText);
        }

        /// <summary>
        /// Test whether the job will cause busy snapshot that may make other verification jobs to fail.
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        public virtual bool CanJobCauseBusySnapshot(SMJobEx job)
        {
            // Base hook for CanRunFullBackup. It throws NotImplementedException, which
            // CanRunFullBackup catches and turns into a rejection with "Unknown error" whenever a
            // verification is running.
            string FUNCTION_NAME = null;
            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::CanJobCauseBusySnapshot";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            throw new System.NotImplementedException("Component SMConcurrentJobMgr::CanJobCauseBusySnapshot is not implemented.");
        }

        /// <summary>
        /// The command strings that DisableScheduledJobs looks for in task parameters. The base
        /// version returns an empty array, so it matches no task.
        /// </summary>
        protected virtual String[] ScheduledJobCommands
        {
            get
            {
                return new string[0];
            }
        }

        /// <summary>
        /// Check whether a verification job is running on the production volumes.
        /// </summary>
        /// <returns></returns>
        protected virtual bool IsVerificationJobRunningOnProductionVolumes()
        {
            // Base hook that always answers true; derived classes can override it.
            string FUNCTION_NAME = null;
            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::IsVerificationJobRunningOnProductionVolumes";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            return true;
        }

        protected virtual bool IsVerificationJobRunningOnSnapMirrorDestinationVolumes()
        {
            // Base hook that always answers true; derived classes can override it.
            string FUNCTION_NAME = null;
            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::IsVerificationJobRunningOnSnapMirrorDestinationVolumes";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            return true;
        }

        protected virtual bool AreProductionVolumesFlexCloneEnabled()
        {
            // Base hook that always answers false; derived classes can override it.
            string FUNCTION_NAME = null;
            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::AreProductionVolumesFlexCloneEnabled";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            return false;
        }
        /// <summary>
        /// Cancels all running verification jobs except the verification jobs corresponding
        /// to VCB restore.
        /// </summary>
        protected virtual void CancelAllRunningVerificationJobsExceptRestoreVerifications()
        {
        }

        /// <summary>
        /// Rejects null with an ArgumentException before storing the value, so m_serverStorageInfo
        /// keeps its previous value when the argument is invalid.
        /// </summary>
        protected void SetServerStorageInfo(ServerStorageInfo serverStorageInfo)
        {
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::SetServerStorageInfo";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            if (serverStorageInfo == null)
            {
                throw new System.ArgumentException("There must be ServerStorageInfo object", "serverStorageInfo");
            }
            m_serverStorageInfo = serverStorageInfo;
            s_trace.WriteInfo(FUNCTION_NAME, "Exit");
            return;
        }

        /// <summary>
        /// Static: it replaces the event sink for every instance. It has to be called before any
        /// error or abort path runs, because those paths call s_events directly. A null argument is
        /// stored as it is.
        /// </summary>
        protected static void SetEventLog(IJobMgrEvents jobMgrEvents)
        {
            string FUNCTION_NAME = null;
            FUNCTION_NAME = "SMFW::SMConcurrentJobMgr::SetEventLog";
            s_trace.WriteInfo(FUNCTION_NAME, "Enter");
            s_events = jobMgrEvents;
            s_trace.WriteInfo(FUNCTION_NAME, "Exit");
            return;
        }

        /// <summary>
        /// Clears the references to the full backup, restore and frequent recovery point idle
        /// events. The verification and shutdown events are not cleared here.
        /// </summary>
        private void DisposeConcurrentJobMgr()
        {
            m_fullBackupIdleEvent = null;
            m_restoreIdleEvent = null;
            m_frequentRecoveryPointIdleEvent = null;
        }

        /// <summary>
        /// Follows the dispose pattern: Dispose() passes true, which runs Cleanup, and a false
        /// argument runs FinalCleanup instead.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool bDisposing)
        {
            if (bDisposing == true)
            {
                Cleanup();
            }
            else
            {
                FinalCleanup();
            }
        }

        /// <summary>
        /// Calls Dispose(true) and then suppresses finalization, so the false branch of
        /// Dispose(bool) is not reached through the finalizer after an explicit dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
