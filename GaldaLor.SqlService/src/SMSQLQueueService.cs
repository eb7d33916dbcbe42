using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Net;
using System.ServiceModel;
using SMFW;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// Runs the verification a queued job stands for. The SMSQL service is the one that verifies
    /// backups; it registers itself in SMSQLQueueService.VerificationRunner when it starts.
    /// </summary>
    public interface ISMSQLVerificationRunner
    {
        /// <summary>
        /// Verifies what the job names (its BackupInput, or its MountInformation and LunList for a
        /// remote verification). Messages go to runningJob.NotifyClientEvent; the work stops when
        /// runningJob.IsCancelRequested turns true. Returns the HRESULT of the verification.
        /// </summary>
        uint RunVerification(SMSQLJob job, SMJobEx runningJob);
    }

    /// <summary>
    /// The queue service: deferred and remote backup verifications wait in the verification job
    /// manager's queue and run there a few at a time. Every session's client hears of its own job
    /// through ISMSQLQueueServiceCallback. Its endpoint and binding come from the service's .config
    /// (the service element of this class), on a port of its own.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class SMSQLQueueService : SMFW.ISMService, ISMSQLQueueService
    {
        public const string FeatureRegKeySetting = "JobManagementRegKey";
        public const string DefaultFeatureRegKey = @"SOFTWARE\GaldaLor\SnapManager for SQL Server\Server\JobManagement";

        /// <summary>The verification engine the queued jobs run through.</summary>
        public static ISMSQLVerificationRunner VerificationRunner;

        private string m_featureRegKey;
        private ServiceHost m_host;
        private SMJobQueue m_jobQueue;
        private SMConcurrentVerificationJobMgr m_jobMgr;

        public SMSQLQueueService()
            : this(ConfigurationManager.AppSettings[FeatureRegKeySetting])
        {
        }

        /// <summary>featureRegKey: the HKLM key holding the job manager's settings and next job ID.</summary>
        public SMSQLQueueService(string featureRegKey)
        {
            m_featureRegKey = String.IsNullOrEmpty(featureRegKey) ? DefaultFeatureRegKey : featureRegKey;
        }

        #region ISMService Members

        public void OnStart()
        {
            m_jobQueue = new SMJobQueue(0);
            m_jobMgr = new SMConcurrentVerificationJobMgr();
            m_jobMgr.Initialize(m_featureRegKey, m_jobQueue, new SMSQLJobMgrEvents());

            m_host = MonoServiceHost.Open(new ServiceHost(this));
            Trace.WriteLine(String.Format("SMSQLQueueService listens at {0}.", m_host.Description.Endpoints.Count > 0 ? m_host.Description.Endpoints[0].Address.ToString() : "(no endpoint)"));
        }

        /// <summary>
        /// Closes the host first, so no job is queued while the job manager shuts down and
        /// cancels what is queued and running.
        /// </summary>
        public void OnStop()
        {
            if (m_host != null)
            {
                MonoServiceHost.Close(m_host);
                m_host = null;
            }
            if (m_jobMgr != null)
            {
                m_jobMgr.Shutdown();
                m_jobMgr = null;
            }
        }

        #endregion

        #region ISMSQLQueueService Members

        public SMSQLJob RunDeferredVerification(string sqlServer, SmSqlBackupIn backupInput)
        {
            SMSQLJob job = NewJob(SMJobType.SM_BACKUP_DEFERRED_INTEGRITY_VERIFICATION, sqlServer);
            job.ProductionSnapManagerServer = Dns.GetHostName();
            job.ProductionServerHost = Dns.GetHostName();
            job.BackupInput = backupInput;
            if (backupInput != null)
            {
                job.VerificationServer = backupInput.wszMountSQLSvr;
            }
            return QueueJob(job, null);
        }

        /// <summary>
        /// A verification that a backup on another SnapManager server asks this one to run. The
        /// parent job stays on its own server; here it stands in the parent lists so its children
        /// run in its turn.
        /// </summary>
        public SMSQLJob RunRemoteVerification(SMJobType jobType, string sqlServer, string verificationServer,
                                              SMSQLJob parentJob, MountInfo mountInfo, SmLunList lunList)
        {
            if (parentJob == null)
            {
                throw Fault("A remote verification needs its parent job.", 0);
            }
            SMSQLJob job = NewJob(jobType, sqlServer);
            job.ProductionSnapManagerServer = parentJob.ProductionSnapManagerServer;
            job.ProductionServerHost = parentJob.ProductionServerHost;
            job.BackupName = parentJob.BackupName;
            job.VerificationServer = verificationServer;
            job.RemoteVerification = true;
            job.ParentJobData = parentJob;
            job.MountInformation = mountInfo;
            job.LunList = lunList;
            return QueueJob(job, new SMJobEx(parentJob, null, null));
        }

        public int MoveJob(int jobID, int newPos)
        {
            return m_jobQueue.MoveJob(jobID, newPos);
        }

        public int MoveJobUp(int jobID, int numPos)
        {
            return m_jobMgr.MoveJobUp(jobID, numPos);
        }

        public int MoveJobDown(int movingJobID, int numPos)
        {
            return m_jobMgr.MoveJobDown(movingJobID, numPos);
        }

        public void LogDetailedJobStatus(int jobID)
        {
            FindJob(jobID);
            m_jobMgr.LogDetailedJobStatus(jobID);
        }

        public void LogJobParameter(int jobID)
        {
            FindJob(jobID);
            m_jobMgr.LogJobParameter(jobID);
        }

        /// <summary>Null when no queued or running job of that server has the ID.</summary>
        public SMSQLJob CancelJob(string server, int jobID)
        {
            return ToSMSQLJob(m_jobMgr.CancelJob(server, jobID));
        }

        public SMSQLJob[] CancelAllVerificationJobs()
        {
            return ToSMSQLJobs(m_jobMgr.CancelAllVerificationJobs());
        }

        public SMSQLJob[] GetAllJobs()
        {
            return ToSMSQLJobs(m_jobMgr.GetAllJobs());
        }

        public string[] GetSystemInfo()
        {
            return m_jobMgr.GetSystemInfo().ToArray();
        }

        public int GetDetailedJobStatusLogInterval()
        {
            return m_jobMgr.Configuration.LogDetailedJobStatusInterval;
        }

        /// <summary>The queue report of a queued job; null once the job runs or has ended.</summary>
        public string[] GetDetailedQueuedJobStatus(string sourceServer, int jobID)
        {
            FindJob(sourceServer, jobID);
            return m_jobMgr.GetDetailedQueuedJobStatus(sourceServer, jobID);
        }

        public bool IsJobManagementEnabled()
        {
            return m_jobMgr.Configuration.EnableJobManagement;
        }

        /// <summary>The client is done with the job: its session no longer hears of it.</summary>
        public void CloseJob(string sourceServer, int jobID)
        {
            FindJob(sourceServer, jobID).Close();
        }

        public int MoveQueuedParentJob(string productionServer, int jobID, int newPos)
        {
            return m_jobMgr.MoveQueuedParentJob(productionServer, jobID, newPos);
        }

        public void OnParentJobStatusChanged(SMSQLJob job)
        {
            m_jobMgr.OnParentJobStatusChanged(job);
        }

        public SMJobDetailedStatusData[] GetAllJobsDetailedStatus(bool bIncludeAllChildJobs)
        {
            return m_jobMgr.GetAllJobsDetailedStatus(bIncludeAllChildJobs);
        }

        public SMJobStatus GetJobStatus(string sourceServer, int jobID)
        {
            return FindJob(sourceServer, jobID).JobData.JobStatus;
        }

        public bool AbortRunningJob(string sourceServer, int jobID)
        {
            return m_jobMgr.AbortRunningJob(sourceServer, jobID);
        }

        /// <summary>Cancels running jobs whose thread has died; returns what it found.</summary>
        public string[] MonitorAndCleanupUnresponsiveJobs()
        {
            List<string> messages = new List<string>();
            m_jobMgr.MonitorAndCleanupUnresponsiveJobs(messages);
            return messages.ToArray();
        }

        #endregion

        private SMSQLJob NewJob(SMJobType jobType, string sqlServer)
        {
            SMSQLJob job = new SMSQLJob();
            job.JobID = m_jobMgr.Configuration.GetNextJobID(true);
            job.JobType = jobType;
            job.ProductionServer = sqlServer;
            job.ProductionServers.Add(sqlServer);
            job.VerificationServerHost = Dns.GetHostName();
            return job;
        }

        /// <summary>
        /// Tells the session's client of its job first, so the status changes that follow find it
        /// there, then queues the job.
        /// </summary>
        private SMSQLJob QueueJob(SMSQLJob job, SMJobEx parentJob)
        {
            ISMSQLQueueServiceCallback callback = OperationContext.Current.GetCallbackChannel<ISMSQLQueueServiceCallback>();
            MonoServiceHost.SendWithoutWaiting(callback);
            callback.OnNewJob(job);
            try
            {
                m_jobQueue.Enqueue(new SMSQLVerificationJob(job, parentJob, new SMSQLQueueClientCallback(callback, job)));
            }
            catch (InvalidOperationException e)
            {
                throw Fault(e.Message, job.JobID);
            }
            return job;
        }

        private SMJobEx FindJob(string sourceServer, int jobID)
        {
            SMJobEx job = m_jobMgr.FindJob(sourceServer, jobID);
            if (job == null)
            {
                throw NoSuchJob(jobID);
            }
            return job;
        }

        private SMJobEx FindJob(int jobID)
        {
            SMJobEx job = m_jobMgr.FindJob(jobID);
            if (job == null)
            {
                throw NoSuchJob(jobID);
            }
            return job;
        }

        private static FaultException<SMQueueServiceException> NoSuchJob(int jobID)
        {
            return Fault(String.Format("Job with JobID={0} is not existed in SnapManager job management", jobID), jobID);
        }

        private static FaultException<SMQueueServiceException> Fault(string message, int jobID)
        {
            SMQueueServiceException detail = new SMQueueServiceException(message);
            detail.JobID = jobID;
            return MonoServiceHost.Fault<SMQueueServiceException>(detail, message);
        }

        private static SMSQLJob ToSMSQLJob(SMJob job)
        {
            if (job == null || job is SMSQLJob)
            {
                return (SMSQLJob)job;
            }
            SMSQLJob sqlJob = new SMSQLJob();
            sqlJob.Copy(job, sqlJob);
            return sqlJob;
        }

        private static SMSQLJob[] ToSMSQLJobs(SMJob[] jobs)
        {
            return Array.ConvertAll<SMJob, SMSQLJob>(jobs, ToSMSQLJob);
        }
    }

    /// <summary>A queued verification; its work is the SMSQL service's verification.</summary>
    public class SMSQLVerificationJob : SMVerificationJobEx
    {
        public SMSQLVerificationJob(SMSQLJob jobData, SMJobEx parentJob, ISMJobClientCallback client)
            : base(jobData, parentJob, client)
        {
        }

        protected override uint Execute()
        {
            ISMSQLVerificationRunner runner = SMSQLQueueService.VerificationRunner;
            if (runner == null)
            {
                throw new InvalidOperationException("The SnapManager service that verifies backups is not running.");
            }
            return runner.RunVerification((SMSQLJob)JobData, this);
        }
    }

    /// <summary>
    /// The job's client as the job manager sees it: the queue service session's callback. A
    /// status change sends the job record first, so the client has the result and times with it.
    /// </summary>
    internal class SMSQLQueueClientCallback : ISMJobClientCallback
    {
        private ISMSQLQueueServiceCallback m_callback;
        private SMSQLJob m_job;

        public SMSQLQueueClientCallback(ISMSQLQueueServiceCallback callback, SMSQLJob job)
        {
            m_callback = callback;
            m_job = job;
        }

        public void NotifyClientEvent(string message, uint hr, uint type)
        {
            m_callback.NotifyClientEvent(message, hr, type);
        }

        public void OnJobStatusChanged(SMJobStatus newJobStatus)
        {
            m_callback.OnUpdatedJob(m_job);
            m_callback.OnJobStatusChanged(newJobStatus);
        }
    }

    /// <summary>The job manager's events go to the service's event log.</summary>
    internal class SMSQLJobMgrEvents : IJobMgrEvents
    {
        private const string EventSource = "SnapManager for SQL Server";

        private static void Write(string message, EventLogEntryType type)
        {
            Trace.WriteLine(message);
            try
            {
                EventLog.WriteEntry(EventSource, message, type);
            }
            catch (Exception e)
            {
                Trace.WriteLine("EventLog: " + e.Message);
            }
        }

        public void OnInitializationFailed(string functionName, string message) { Write(functionName + ": " + message, EventLogEntryType.Error); }
        public void OnInvalidOperation(string functionName, string message) { Write(functionName + ": " + message, EventLogEntryType.Warning); }
        public void OnStartRestoreFailed(string functionName, string message) { Write(functionName + ": " + message, EventLogEntryType.Error); }
        public void OnAbortRestoreOperation(string message) { Write(message, EventLogEntryType.Warning); }
        public void OnInvalidRestoreOperation(string functionName, string message) { Write(functionName + ": " + message, EventLogEntryType.Warning); }
        public void OnStartFullBackupFailed(string functionName, string message) { Write(functionName + ": " + message, EventLogEntryType.Error); }
        public void OnAbortFullBackupOperation(string message) { Write(message, EventLogEntryType.Warning); }
        public void OnInvalidFullBackupOperation(string functionName, string message) { Write(functionName + ": " + message, EventLogEntryType.Warning); }
        public void OnAbortFrequentRecoveryPointOperation(string message) { Write(message, EventLogEntryType.Warning); }
        public void OnInvalidFrequentRecoveryPointOperation(string functionName, string message) { Write(functionName + ": " + message, EventLogEntryType.Warning); }
        public void OnJobNotExist(string functionName, int jobID) { Write(String.Format("{0}: JobID={1} does not exist.", functionName, jobID), EventLogEntryType.Warning); }
        public void OnJobQueued(SMJobType jobType, int jobID) { Write(String.Format("{0} job JobID={1} is queued.", jobType, jobID), EventLogEntryType.Information); }
        public void OnJobPriorityChanged(SMJobType jobType, int jobID, int newPosition) { Write(String.Format("{0} job JobID={1} moved to position {2}.", jobType, jobID, newPosition), EventLogEntryType.Information); }
        public void OnJobFinished(SMJobType jobType, int jobID, SMJobStatus jobStatus) { Write(String.Format("{0} job JobID={1} finished with {2}.", jobType, jobID, jobStatus), EventLogEntryType.Information); }
    }
}
