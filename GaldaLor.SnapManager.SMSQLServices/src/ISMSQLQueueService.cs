using System.ServiceModel;
using System.Runtime.InteropServices;
using SMFW;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// SMSQL queue service contract.
    /// </summary>
    [ServiceContract( Namespace = "http://www.galdalor.com",
                           Name = "SMSQLQueueService",
                        SessionMode = SessionMode.Required,
                      CallbackContract = typeof(ISMSQLQueueServiceCallback))]           
    public interface ISMSQLQueueService
    {
        /// <summary>
        /// Run deferred verification job
        /// </summary>
        /// <param name="sqlServer">SQL Server Name</param>
        /// <param name="backupInput">Backup input details - SmSqlBackupIn</param>
        [FaultContract(typeof(SMQueueServiceException))]
        [OperationContract]
        SMSQLJob RunDeferredVerification(string sqlServer, SmSqlBackupIn backupInput);

        /// <summary>
        /// Run remote verification job
        /// </summary>
        [FaultContract(typeof(SMQueueServiceException))]
        [OperationContract]
        SMSQLJob RunRemoteVerification(SMJobType jobType, string sqlServer, 
                                       string verificationServer, SMSQLJob parentJob,
                                       MountInfo mountInfo, SmLunList lunList);

        /// <summary>
        /// Moves queeud job to specified position in queue.
        /// </summary>
        /// <param name="jobID">jobID</param>
        /// <param name="newPos">newPos</param>
        [OperationContract(Name = "MoveJob", Action = "Move job to different position in queue")]
        [FaultContract(typeof(SMQueueServiceException))]
        int MoveJob(int jobID, int newPos);

        /// <summary>
        /// Moves job up toward top of queue by number of positions
        /// </summary>
        /// <param name="jobID">jobID</param>
        /// <param name="numPos">numPos</param>
        [OperationContract(Name = "MoveJobUp", Action = "Move job toward beginning of queue by number of position")]
        [FaultContract(typeof(SMQueueServiceException))]
        int MoveJobUp(int jobID, int numPos);

        /// <summary>
        /// Moves job down toward end of Queue by number of positions
        /// </summary>
        /// <param name="movingJobID">movingJobID</param>
        /// <param name="numPos">numPos</param>
        [OperationContract(Name = "MoveJobDown", Action = "Move job toward end of queue by number of position")]
        [FaultContract(typeof(SMQueueServiceException))]
        int MoveJobDown(int movingJobID, int numPos);

        /// <summary>
        /// Write detailed job status to log file.
        /// </summary>
        /// <param name="jobID">jobID</param>
        [OperationContract(Name = "LogDetialedJobStatus", Action = "Log Detialed Job Status")]
        [FaultContract(typeof(SMQueueServiceException))]
        void LogDetailedJobStatus(int jobID);

        /// <summary>
        /// Writes job parameter to log file.
        /// </summary>
        /// <param name="jobID">jobID</param>
        [OperationContract(Name = "LogJobParameter", Action = "Log Job Parameter")]
        [FaultContract(typeof(SMQueueServiceException))]
        void LogJobParameter(int jobID);

        /// <summary>
        /// Cancels a queued or running job with specified id.
        /// </summary>
        /// <param name="server">SQL Server Name</param>
        /// <param name="jobID">jobID</param>
        [OperationContract(Name = "CancelVerificationJob", Action = "Cancel job")]
        [FaultContract(typeof(SMQueueServiceException))]
        SMSQLJob CancelJob(string server, int jobID);

        /// <summary>
        /// Cancels all queued and running verification jobs.
        /// </summary>
        [OperationContract(Name = "CancelAllVerificationJobs", Action = "Cancel all verification jobs")]
        [FaultContract(typeof(SMQueueServiceException))]
        SMSQLJob[] CancelAllVerificationJobs();

        /// <summary>
        /// Returns all queud and running jobs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        SMSQLJob[] GetAllJobs();

        /// <summary>
        /// Returns System information.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        string[] GetSystemInfo();

        /// <summary>
        /// Return queue service deatiled job status log interval
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        int GetDetailedJobStatusLogInterval();

        /// <summary>
        /// Returns detailed job query status for queued job without callback.
        /// </summary>
        /// <param name="sourceServer">Source of the job</param>
        /// <param name="jobID">jobID</param>
        [OperationContract(Name = "GetDetailedQueuedJobStatus", Action = "Get Detialed Queued Job Status")]
        [FaultContract(typeof(SMQueueServiceException))]
        string[] GetDetailedQueuedJobStatus(string sourceServer, int jobID);

        /// <summary>
        /// Check if queue job management is enabled.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsJobManagementEnabled();

        /// <summary>
        /// Close job
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        void CloseJob(string sourceServer, int jobID);

        /// <summary>
        /// Moves queued parent job to position in queue
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        int MoveQueuedParentJob(string productionServer, int jobID, int newPos);

        /// <summary>
        /// Receives when a parent job's status changes.
        /// </summary>        
        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        void OnParentJobStatusChanged(SMSQLJob job);

        /// <summary>
        /// Returns all jobs' detailed status.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        SMJobDetailedStatusData[] GetAllJobsDetailedStatus([MarshalAs(UnmanagedType.U1)]bool bIncludeAllChildJobs);

        /// <summary>
        /// Returns the status of a job.
        /// </summary>
        /// <param name="sourceServer">Source of queue requestor</param>
        /// <param name="jobID">jobID</param>
        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        SMJobStatus GetJobStatus(string sourceServer, int jobID);

        /// <summary>
        /// Aborts a Running job
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        [return: MarshalAs(UnmanagedType.U1)]
        bool AbortRunningJob(string sourceServer, int jobID);

        /// <summary>
        /// Monitor unresponsive jobs and cleanup
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SMQueueServiceException))]
        string[] MonitorAndCleanupUnresponsiveJobs();
    }

    /// <summary>
    /// ISMSQLQueueServiceCallback interface.
    /// </summary>
    public interface ISMSQLQueueServiceCallback
    {
        /// <summary>
        /// Sends a message with its result code and type to the console over the session's callback
        /// channel. The call is two-way, so the service-side caller blocks until the client handler
        /// returns, and a client that has closed or faulted its channel surfaces as an exception on
        /// the service side. hr and type are uint here but int in
        /// ISMSQLNotifyCallback.NotifyClient, so a value with the high bit set arrives negative on
        /// that path and positive on this one.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        void NotifyClientEvent(string message, uint hr, uint type);
        
        /// <summary>
        /// Notifies when a new job is added to the queue
        /// </summary>
        /// <param name="job">SMSQLJob</param>
        [OperationContract(IsOneWay = false)]
        void OnNewJob(SMSQLJob job);

        /// <summary>
        /// Notify on change in Job Status.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        void OnJobStatusChanged(SMJobStatus newJobStatus);

        /// <summary>
        /// Notify on updated job details.
        /// </summary>
        /// <param name="job">SMSQLJob</param>
        [OperationContract(IsOneWay = false)]
        void OnUpdatedJob(SMSQLJob job);
    }
}
