using System;

namespace SMFW
{
	/// <summary>
	/// Job status. The parts of the product spell the same state several ways; each spelling is a
	/// name for the one value of that state.
	/// </summary>
	[Serializable]
	public enum SMJobStatus
	{
		Unknown = 0,
		SM_STATUS_QUEUED = 1,
		Queued = SM_STATUS_QUEUED,
		SM_STATUS_RUNNING = 2,
		SMJOB_STATUS_RUNNING = SM_STATUS_RUNNING,
		InProgress = SM_STATUS_RUNNING,
		Processing = SM_STATUS_RUNNING,
		SM_STATUS_SUCCEEDED = 3,
		Succeeded = SM_STATUS_SUCCEEDED,
		SM_STATUS_FAILED = 4,
		Aborted = SM_STATUS_FAILED,
		SM_STATUS_CANCELED = 5,
		Cancelled = SM_STATUS_CANCELED,
		SMJobStatusCancelled = SM_STATUS_CANCELED,
		SM_CANCELLED = SM_STATUS_CANCELED,
		Suspended = 6
	}

	/// <summary>
	/// Job type, with the product's several spellings of one type as names of one value.
	/// </summary>
	[Serializable]
	public enum SMJobType
	{
		Unknown = 0,
		SM_NO_TYPE = Unknown,
		SmVssFull = 1,
		Backup = SmVssFull,
		SmVssCopy = 2,
		SmVssLog = 3,
		SmVssRestore = 4,
		Restore = SmVssRestore,
		SM_BACKUP_DEFERRED_INTEGRITY_VERIFICATION = 5,
		SM_RESTORE_INTEGRITY_VERIFICATION = 6,
		SmVerificationRestore = 7,
		SmVerificationDbccCheckDB = 8,
		SmVerificationDbccCheckCatalog = 9,
		SmVerificationDbccCheckAllocation = 10,
		SmVerificationDbccCheckTable = 11,
		Clone = 12,
		ReportJob = 13,
		Mount = 14,
		Unmount = 15,
		StorageReclaim = 16,
		VerifyMountedBackup = 17
	}

	/// <summary>
	/// One job's status as the job manager reports it to clients. Priority is the job's position
	/// in the queue, -1 when it is not queued.
	/// </summary>
	[Serializable]
	public class SMJobDetailedStatusData
	{
		public int Priority;
		public int JobID;
		public SMJobType JobType;
		public SMJobStatus JobStatus;
		public string Server;
		public string ServerHost;
		public string ParentServer;
		public int ParentJobID;
		public SMJobType ParentJobType;
		public DateTime SubmissionTime;
		public DateTime StartTime;
		public DateTime CompleteTime;
		public string ReportFilePath;

		public SMJobDetailedStatusData(int priority, int jobID, SMJobType jobType, SMJobStatus jobStatus,
			string server, string serverHost, string parentServer, int parentJobID, SMJobType parentJobType,
			DateTime submissionTime, DateTime startTime, DateTime completeTime, string reportFilePath)
		{
			Priority = priority;
			JobID = jobID;
			JobType = jobType;
			JobStatus = jobStatus;
			Server = server;
			ServerHost = serverHost;
			ParentServer = parentServer;
			ParentJobID = parentJobID;
			ParentJobType = parentJobType;
			SubmissionTime = submissionTime;
			StartTime = startTime;
			CompleteTime = completeTime;
			ReportFilePath = reportFilePath;
		}
	}

	/// <summary>A service the SnapManager Windows service starts and stops.</summary>
	public interface ISMService
	{
		void OnStart();
		void OnStop();
	}

	/// <summary>SnapMirror state of a volume.</summary>
	[Serializable]
	public enum EnumSnapMirrorState
	{
		SnapMirrorState_Unknown = 0,
		SNAPMIRROR_STATE_UNKNOWN = SnapMirrorState_Unknown,
		SnapMirrorState_Uninitialized = 1,
		SnapMirrorState_SnapMirrored = 2,
		SNAPMIRROR_STATE_SNAPMIRRORED = SnapMirrorState_SnapMirrored,
		SnapMirrorState_BrokenOff = 3,
		SnapMirrorState_Quiesced = 4,
		SnapMirrorState_Source = 5
	}

	/// <summary>Whether a FlexClone can be made of a volume, and why not.</summary>
	[Serializable]
	public enum EnumFlexCloneState
	{
		FlexCloneState_Unknown = 0,
		FlexCloneState_Success = 1,
		FlexCloneState_NoLicense = 2,
		FlexCloneState_InvalidVolume = 3,
		FlexCloneState_FilerVersion = 4,
		FlexCloneState_AggrNoSpace = 5,
		FlexCloneState_HostDisabled = 6,
		FlexCloneState_HostVssDisabled = 7
	}

	/// <summary>State of the FlexClone destination volumes chosen for a verification.</summary>
	[Serializable]
	public enum EnumFlexCloneDestVolumeStatus
	{
		// The value a field holds before anything sets it; the serializer needs it named.
		None = 0
	}
}
