using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;

namespace SMFW
{
	/// <summary>
	/// The client side of a job: the session that submitted it receives its messages and status
	/// changes through this.
	/// </summary>
	public interface ISMJobClientCallback
	{
		void NotifyClientEvent(string message, uint hr, uint type);
		void OnJobStatusChanged(SMJobStatus newJobStatus);
	}

	public delegate void QueueJobEventDelegate(System.Object sender, SMJobMgrEventArg eventArgs);
	public delegate void JobFinishEventDelegate(System.Object sender, SMJobStatus jobStatus);

	public class SMJobMgrEventArg : EventArgs
	{
		public SMJobEx Job;

		public SMJobMgrEventArg(SMJobEx job)
		{
			Job = job;
		}
	}

	/// <summary>Set while the service shuts down; the job manager starts no parent job then.</summary>
	public class SMJobMgr
	{
		public static volatile bool m_shuttingDown = false;
	}

	/// <summary>What a restore does before it runs, besides waiting for conflicting jobs.</summary>
	public enum SMRestoreAction
	{
		SMRESTORE_ACTION_NONE = 0,
		SMSQL_RESTORE = 1
	}

	/// <summary>The storage layout of the server, kept for the job manager's derived classes.</summary>
	public class ServerStorageInfo
	{
	}

	/// <summary>
	/// A job as the job manager runs it: the job record, its parent, its thread and the client
	/// session that waits on it.
	/// </summary>
	public class SMJobEx
	{
		private const uint E_FAIL = 0x80004005;
		private const uint E_ABORT = 0x80004004;

		public SMJob JobData;
		public SMJobEx ParentJob;
		public Thread RunningThread;
		public IIdentity Identity;
		public IntPtr Log;
		public DateTime LastPingTime;
		public List<string> SnapShots;
		public bool IsRunningIntegrityVerification;

		protected ISMJobClientCallback m_client;
		private JobFinishEventDelegate m_jobFinishEvent;
		private GCHandle m_instanceHandle;
		private bool m_finished;
		private volatile bool m_cancelRequested;
		private readonly object m_statusLock = new object();

		public SMJobEx(SMJob jobData, SMJobEx parentJob, ISMJobClientCallback client)
		{
			if (jobData == null)
			{
				throw new ArgumentNullException("jobData");
			}
			JobData = jobData;
			ParentJob = parentJob;
			m_client = client;
			RunningThread = null;
			Identity = Thread.CurrentPrincipal.Identity;
			Log = IntPtr.Zero;
			LastPingTime = DateTime.Now;
			SnapShots = new List<string>();
			IsRunningIntegrityVerification = false;
		}

		/// <summary>Whether CancelJob was called; a running job stops its work when it sees this.</summary>
		public bool IsCancelRequested
		{
			get { return m_cancelRequested; }
		}

		public void SetJobFinishEventHandler(JobFinishEventDelegate handler)
		{
			lock (m_statusLock)
			{
				m_jobFinishEvent += handler;
			}
		}

		public void SetJobStatus(SMJobStatus jobStatus)
		{
			SetJobStatus(jobStatus, JobData.HRResult, null);
		}

		/// <summary>
		/// Records the new status and tells the client. A finished job (succeeded, failed or
		/// canceled) keeps its status; its finish handlers run once, on this thread.
		/// </summary>
		public void SetJobStatus(SMJobStatus jobStatus, uint hr, string message)
		{
			if (ChangeStatus(jobStatus, hr, message))
			{
				RaiseJobFinished(jobStatus);
			}
		}

		private bool ChangeStatus(SMJobStatus jobStatus, uint hr, string message)
		{
			bool finished = false;

			lock (m_statusLock)
			{
				if (m_finished)
				{
					return false;
				}

				JobData.JobStatus = jobStatus;
				JobData.HRResult = hr;
				if (message != null)
				{
					JobData.ErrorDescription = message;
				}

				if (jobStatus == SMJobStatus.SM_STATUS_RUNNING)
				{
					JobData.StartTime = DateTime.Now;
				}
				else if (jobStatus == SMJobStatus.SM_STATUS_SUCCEEDED
					|| jobStatus == SMJobStatus.SM_STATUS_FAILED
					|| jobStatus == SMJobStatus.SM_STATUS_CANCELED)
				{
					JobData.CompleteTime = DateTime.Now;
					m_finished = true;
					finished = true;
				}
			}

			ISMJobClientCallback client = m_client;
			if (client != null)
			{
				try
				{
					client.OnJobStatusChanged(jobStatus);
				}
				catch (Exception)
				{
					// The client session is gone; the job goes on without it.
					m_client = null;
				}
			}

			return finished;
		}

		private void RaiseJobFinished(SMJobStatus jobStatus)
		{
			JobFinishEventDelegate handler = null;

			lock (m_statusLock)
			{
				handler = m_jobFinishEvent;
			}

			if (handler != null)
			{
				handler(this, jobStatus);
			}
		}

		/// <summary>
		/// Cancels the job. The status changes at once; the finish handlers run on a pool thread
		/// because the canceller may hold the job manager's list locks that those handlers take.
		/// </summary>
		public virtual void CancelJob()
		{
			m_cancelRequested = true;
			if (ChangeStatus(SMJobStatus.SM_STATUS_CANCELED, E_ABORT, "The job is canceled."))
			{
				ThreadPool.QueueUserWorkItem(delegate(object state) { RaiseJobFinished(SMJobStatus.SM_STATUS_CANCELED); });
			}
		}

		/// <summary>Sends a message to the client session that waits on this job.</summary>
		public virtual void NotifyClientEvent(string message, uint hr, uint type)
		{
			ISMJobClientCallback client = m_client;
			if (client != null)
			{
				try
				{
					client.NotifyClientEvent(message, hr, type);
				}
				catch (Exception)
				{
					m_client = null;
				}
			}
		}

		/// <summary>Writes the job's parameters to its report.</summary>
		public virtual void LogJobParameter()
		{
			NotifyClientEvent(JobData.ToString(), 0, 0);
		}

		/// <summary>
		/// The snapshots a job works on are given when it is created; a job type that learns them
		/// from its backup overrides this.
		/// </summary>
		public virtual void GetPreProcessingInfo()
		{
		}

		/// <summary>
		/// Creates the job's SnapManager instance. The instance is the job object itself; its handle
		/// is what FindJob(IntPtr) and SetReportFilePath match, and it carries the job's log.
		/// </summary>
		public virtual IntPtr CreateNewSnapMgrInstance()
		{
			lock (m_statusLock)
			{
				if (!m_instanceHandle.IsAllocated)
				{
					m_instanceHandle = GCHandle.Alloc(this);
				}
				JobData.SnapManagerInstance = GCHandle.ToIntPtr(m_instanceHandle);
				Log = JobData.SnapManagerInstance;
			}
			return JobData.SnapManagerInstance;
		}

		/// <summary>The job's thread: runs the work and records how it ended.</summary>
		public virtual void Run()
		{
			uint hr = 0;
			string message = string.Empty;

			if (m_cancelRequested)
			{
				return;
			}

			SetJobStatus(SMJobStatus.SM_STATUS_RUNNING, 0, string.Empty);
			try
			{
				if (JobData.SnapManagerInstance == IntPtr.Zero && CreateNewSnapMgrInstance() == IntPtr.Zero)
				{
					throw new InvalidOperationException("Failed to create SnapManager instance");
				}
				hr = Execute();
			}
			catch (Exception e)
			{
				hr = E_FAIL;
				message = e.Message;
			}

			// S_OK and S_FALSE are both success.
			SetJobStatus((hr == 0 || hr == 1) ? SMJobStatus.SM_STATUS_SUCCEEDED : SMJobStatus.SM_STATUS_FAILED, hr, message);
		}

		/// <summary>The job's work; returns its HRESULT.</summary>
		protected virtual uint Execute()
		{
			throw new NotSupportedException(string.Format("No engine runs {0} jobs in this process.", JobData.JobType));
		}

		/// <summary>Lets go of the client session and the SnapManager instance.</summary>
		public virtual void Close()
		{
			lock (m_statusLock)
			{
				m_client = null;
				if (m_instanceHandle.IsAllocated)
				{
					m_instanceHandle.Free();
				}
				JobData.SnapManagerInstance = IntPtr.Zero;
				Log = IntPtr.Zero;
			}
		}
	}

	/// <summary>A backup integrity verification job, the kind the verification queue holds.</summary>
	public class SMVerificationJobEx : SMJobEx
	{
		public SMVerificationJobEx(SMJob jobData, SMJobEx parentJob, ISMJobClientCallback client)
			: base(jobData, parentJob, client)
		{
		}
	}

	/// <summary>
	/// The verification job queue, in run order. The queue object is also the lock the job manager
	/// takes around its reads and moves.
	/// </summary>
	public class SMJobQueue
	{
		private List<SMVerificationJobEx> m_jobs;
		public int MaxQueueSize;
		public event QueueJobEventDelegate OnQueueJobEvent;

		public SMJobQueue(int maxQueueSize)
		{
			m_jobs = new List<SMVerificationJobEx>();
			MaxQueueSize = maxQueueSize;
		}

		public int Count
		{
			get { lock (this) { return m_jobs.Count; } }
		}

		/// <summary>
		/// Appends the job as QUEUED and raises OnQueueJobEvent. A full queue refuses the job.
		/// </summary>
		public void Enqueue(SMVerificationJobEx job)
		{
			lock (this)
			{
				if (m_jobs.Count >= MaxQueueSize)
				{
					throw new InvalidOperationException(string.Format("The job queue is full ({0} jobs).", MaxQueueSize));
				}
				job.JobData.SubmissionTime = DateTime.Now;
				job.SetJobStatus(SMJobStatus.SM_STATUS_QUEUED, 0, null);
				m_jobs.Add(job);
			}

			// Raised outside the queue lock: the handlers take the job manager's parent job lists.
			QueueJobEventDelegate handler = OnQueueJobEvent;
			if (handler != null)
			{
				handler(this, new SMJobMgrEventArg(job));
			}
		}

		public SMVerificationJobEx[] ToArray()
		{
			lock (this) { return m_jobs.ToArray(); }
		}

		/// <summary>Position of the job in the queue, -1 when it is not queued.</summary>
		public int GetJobPos(int jobID)
		{
			lock (this)
			{
				return m_jobs.FindIndex(delegate(SMVerificationJobEx j) { return j.JobData.JobID == jobID; });
			}
		}

		/// <summary>Moves the job to newPos (kept inside the queue); returns its new position or -1.</summary>
		public int MoveJob(int jobID, int newPos)
		{
			lock (this)
			{
				int curPos = GetJobPos(jobID);
				if (curPos < 0)
				{
					return -1;
				}
				SMVerificationJobEx job = m_jobs[curPos];
				m_jobs.RemoveAt(curPos);
				if (newPos < 0)
				{
					newPos = 0;
				}
				if (newPos > m_jobs.Count)
				{
					newPos = m_jobs.Count;
				}
				m_jobs.Insert(newPos, job);
				return newPos;
			}
		}

		public SMVerificationJobEx PeekJobByPos(uint pos)
		{
			lock (this)
			{
				return (pos < m_jobs.Count) ? m_jobs[(int)pos] : null;
			}
		}

		public SMVerificationJobEx DequeueJobByJobID(int jobID)
		{
			lock (this)
			{
				int pos = GetJobPos(jobID);
				if (pos < 0)
				{
					return null;
				}
				SMVerificationJobEx job = m_jobs[pos];
				m_jobs.RemoveAt(pos);
				return job;
			}
		}
	}
}
