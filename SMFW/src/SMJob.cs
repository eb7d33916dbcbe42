using System;

namespace SMFW
{
/// <summary>
/// The record must be serializable because it travels between processes through the job queue.
/// Every field added here must be serializable too.
/// </summary>
[Serializable]
/// <summary>SMJob class</summary>
public class SMJob : IDisposable
{
	/// <summary>
	/// The status is private and is reached through JobStatus. Copy writes it directly because Copy
	/// is a member of this class.
	/// </summary>
	private SMJobStatus m_JobStatus;	// Job status  
	public int JobID;					// job ID 
	public SMJobType JobType;			// job type 
	public string BackupName;			// backup copy name 
	public string ProductionSnapManagerServer;	// production server hostname 
	public string ProductionServer;		// production server hostname 
	public string ProductionServerHost;	// production server hostname 
	public string VerificationServer;	// verification server hostname 
	public string VerificationServerHost;	// verification server hostname 
	public string ReportFilePath;		// report file path 
	public DateTime SubmissionTime;					// job submit time 
	public DateTime StartTime;					// job starting time 
	public DateTime CompleteTime;					// job completion time 
	public DateTime LastChildJobSubmissionTime;		// last child job submit time 
	public IntPtr SnapManagerInstance;			// saapmanagerWeb instance ID 
	/// <summary>
	/// HRResult is not set in the constructor, so it starts at 0.
	/// </summary>
	public uint HRResult;				// job end result or error code
	public string ErrorDescription;     // job error description
	public bool RemoteVerification;		//	if the job is verification job and it is remote verification
	public bool IsTestRestore;				//  if the job is a normal restore job or test restore job

	
	/// <summary>SMJob class</summary>
	public SMJob()
	{
		JobID = 0;
		JobType = SMJobType.Unknown;
		m_JobStatus = SMJobStatus.Unknown;
		BackupName = string.Empty;
		
		ProductionSnapManagerServer = string.Empty;
		ProductionServer = string.Empty;
		ProductionServerHost = string.Empty;

		VerificationServer = string.Empty;
		VerificationServerHost = string.Empty;

		ReportFilePath = string.Empty;
				
		// Submission time defaults to local creation time, not UTC.
		SubmissionTime = DateTime.Now;
		// 31 December 9999 acts as a "not yet happened" marker for the start, completion and last
		// child submission times.
		StartTime = new DateTime(9999, 12, 31);
		CompleteTime =  new DateTime(9999, 12, 31);
		LastChildJobSubmissionTime = new DateTime(9999, 12, 31);
		// A zero handle means no instance is associated with the job.
		SnapManagerInstance = new IntPtr(0);
		ErrorDescription = string.Empty;
		RemoteVerification = false;
		IsTestRestore = false;
	}

	/// get job status
	public SMJobStatus JobStatus
	{
		get { return m_JobStatus; }
		set { m_JobStatus = value; }
	}

	/// <summary>
	///  Copy source SMJob object data to destination SMJob object data. sourceJob and DestJob must not be null and 
	///  must be valid objects
	/// </summary>
	public void Copy(SMJob sourceJob,  SMJob destJob)
	{
		// When either job is null, the call does nothing and reports nothing.
		if ((sourceJob != null) && (destJob != null))
		{
			// Exceptions during the copy are written to the console and swallowed, which can leave
			// destJob partly updated.
			try
			{
				destJob.JobID = sourceJob.JobID;
				destJob.JobType = sourceJob.JobType;
				destJob.m_JobStatus = sourceJob.m_JobStatus;

				// A null source string leaves the destination's existing value instead of
				// overwriting it with null.
				if (sourceJob.BackupName != null)
				{
					destJob.BackupName = string.Copy(sourceJob.BackupName);
				}
				if (sourceJob.ProductionSnapManagerServer != null)
				{
					destJob.ProductionSnapManagerServer = string.Copy(sourceJob.ProductionSnapManagerServer);
				}
				if (sourceJob.ProductionServer != null)
				{
					destJob.ProductionServer = string.Copy(sourceJob.ProductionServer);
				}
				if (sourceJob.ProductionServerHost !=  null)
				{
					destJob.ProductionServerHost = string.Copy(sourceJob.ProductionServerHost);
				}
				if (sourceJob.VerificationServer != null)
				{
					destJob.VerificationServer = string.Copy(sourceJob.VerificationServer);
				}
				if (sourceJob.VerificationServerHost !=  null)
				{
					destJob.VerificationServerHost = string.Copy(sourceJob.VerificationServerHost);
				}
				if (sourceJob.ReportFilePath != null)
				{
					destJob.ReportFilePath = string.Copy(sourceJob.ReportFilePath);
				}
				
				destJob.SubmissionTime = sourceJob.SubmissionTime;
				destJob.StartTime = sourceJob.StartTime;
				destJob.CompleteTime = sourceJob.CompleteTime;
				destJob.LastChildJobSubmissionTime = sourceJob.LastChildJobSubmissionTime;
				// The handle value is copied, not the instance it refers to.
				destJob.SnapManagerInstance = sourceJob.SnapManagerInstance;

				if (sourceJob.ErrorDescription != null)
				{
					destJob.ErrorDescription = string.Copy(sourceJob.ErrorDescription);
				}

				// HRResult is not copied, so destJob keeps its own result code.
				destJob.RemoteVerification = sourceJob.RemoteVerification;
				destJob.IsTestRestore = sourceJob.IsTestRestore;
			}
			catch(Exception e)
			{
				Console.WriteLine("{0} exception : {1}", e, e.Message);
			}
		}
	}

	/// <summary> Override ToString() to provide human friendly format </summary>
	public override string ToString()
	{
		// Times show only day and time of day, with no month or year. For example, 5 March
		// 14:07:09 prints as "5 14:7:9", because the fields are not zero-padded.
		string jobinfo1 = string.Format("JobID={0}, Type={1}, Status={2}, Backup={3}, ProductionServer={4}, VerificationServer={5}, SubmissionTime={6} {7}:{8}:{9}",
			JobID, JobType, m_JobStatus, BackupName, ProductionSnapManagerServer, VerificationServer, SubmissionTime.Day, SubmissionTime.Hour, SubmissionTime.Minute, SubmissionTime.Second);

		// Unstarted jobs print the 9999-12-31 marker as "31 0:0:0".
		string jobinfo2 = string.Format(", StartTime={0} {1}:{2}:{3}, CompleteTIme={4} {5}:{6}:{7}, HR={8}, Error={9}",
			StartTime.Day, StartTime.Hour, StartTime.Minute, StartTime.Second, CompleteTime.Day, CompleteTime.Hour, CompleteTime.Minute, CompleteTime.Second, HRResult, ErrorDescription);
		
		return jobinfo1 + jobinfo2;
	}

	/// <summary> dispote method implementation </summary>
	protected virtual void Dispose(bool disposing)
	{
	}           
	
	/// <summary> calling client dispose method </summary>
	public void Dispose()
	{
		// The disposing overload is empty, so this releases nothing. It only suppresses
		// finalization.
		Dispose(true);
		// prevent GC to call the object fanalizer as the daya is already disposed.
		GC.SuppressFinalize(this);
	}
}
}
