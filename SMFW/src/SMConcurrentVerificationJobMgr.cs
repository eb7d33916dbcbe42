using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using System.Net;
using System.Security.Principal;
using System.ServiceModel;
using SMFW;

namespace SMFW
{
	public partial class SMConcurrentVerificationJobMgr : SMConcurrentJobMgr, IDisposable
	{
		/// <summary>
		/// The general-failure HRESULT. It is passed to SetJobStatus as the error code whenever
		/// this class marks a job failed itself.
		/// </summary>
		private const uint E_FAIL = 0x80004005;

		/// <summary>
		/// Initialize throws InvalidOperationException when this flag is true.
		/// </summary>
		protected bool m_isInitalized;
		/// <summary>
		/// The waiting verification jobs. The object is also used as a Monitor lock by the find,
		/// cancel and status methods, always before m_runningVerificationJobs when both are held.
		/// </summary>
		protected SMJobQueue m_jobQueue;
		/// <summary>
		/// Created by Initialize with MaxConcurrentRunningJobs free slots. SetRunningJobFinished
		/// releases one count for each job it removes from m_runningVerificationJobs.
		/// </summary>
		protected Semaphore m_currentVerificationPoolSemaphore;

		/// <summary>
		/// Verification jobs currently executing. SetRunningJobFinished removes entries from it.
		/// The list object is also locked directly by several methods.
		/// </summary>
		protected List<SMVerificationJobEx> m_runningVerificationJobs;
		/// <summary>
		/// Completed jobs, kept in arrival order and trimmed from the front by AddFinishedJob to
		/// MaximumFinishedJobsRetention entries.
		/// </summary>
		protected List<SMJobEx> m_finishedVerificationJobs;
		/// <summary>
		/// Auto-reset event that is set whenever a job is queued, finishes, or a parent job leaves
		/// a parent list. A single Set releases at most one waiting thread.
		/// </summary>
		protected AutoResetEvent m_newVerificationJobEvent;
		/// <summary>
		/// Thread running DispatchQueuedJobs. It stays null until Start creates it, and Start
		/// creates it only once.
		/// </summary>
		protected Thread m_jobDispatchThread;
		/// <summary>
		/// Thread running MonitorUnresponsiveJobThreadProc, which ends when m_shutDownEvent is
		/// signaled.
		/// </summary>
		protected Thread m_monitorUnresponsiveJobThread;

		/// <summary>
		/// Parent jobs admitted to run. Entries are matched by JobID plus a case-insensitive
		/// ProductionSnapManagerServer, and the count is bounded by CanRunParentJob.
		/// </summary>
		protected List<SMJobEx> m_runningParentJobList;
		/// <summary>
		/// Parent jobs waiting for a slot, in priority order. The index in this list is the
		/// position that CanRunParentJob compares against the number of idle slots.
		/// </summary>
		protected List<SMJobEx> m_queuedParentJobList;

		/// <summary>
		/// Creates only the two parent lists. The job queue, the running and finished lists, the
		/// event and the semaphore remain null until Initialize runs.
		/// </summary>
		public SMConcurrentVerificationJobMgr()
		{
			// The flag becomes true only as the last step of the try block, so the finally block
			// disposes the base object exactly when an earlier step threw. The exception still
			// propagates to the caller.
			bool bInitSuccess = false;

			try
			{
				m_runningParentJobList = new List<SMJobEx>();
				m_queuedParentJobList = new List<SMJobEx>();
				m_monitorUnresponsiveJobThread = null;
				bInitSuccess = true;
			}
			finally
			{
				if (! bInitSuccess)
				{
					base.Dispose(true);
				}
			}
		}

		/// <summary>
		/// Called only from Dispose(false). It runs Shutdown, which shuts the base down and cancels
		/// every queued and running verification job.
		/// </summary>
		private void ReleaseUnmanagedResources()
		{
			string methodName = "SMFW::SMConcurrentVerificationJobMgr::!SMConcurrentVerificationJobMgr";
			Shutdown();
		}

		/// <summary>
		/// Sets up the manager under m_lockObject. It loads the configuration from featureRegKey,
		/// applies the log limits, builds the semaphore and collections, subscribes to the queue
		/// and finally starts both worker threads. Any failure is logged, reported through
		/// OnInitializationFailed and rethrown as a new Exception.
		/// </summary>
		public virtual void Initialize( string featureRegKey,
									SMJobQueue jobQueue,
									IJobMgrEvents jobMgrEvents
									)
		{
			// Holds the constant true that m_isInitalized is compared against.
			bool bIsInitalized = true;
			Exception retVal = null;
			string methodName = "SMFW::SMConcurrentVerificationJobMgr::Initialize";
			string errMsg = null;

			// A second call is rejected before any lock is taken or any state changes.
			if (m_isInitalized == bIsInitalized)
			{
				throw new InvalidOperationException("SMConcurrentVerificationJobMgr object is already initialized");
			}

			// The arguments are checked before the lock is taken, so a null argument leaves the
			// object untouched.
			if (featureRegKey == null || jobQueue == null || jobMgrEvents == null)
			{
				throw new ArgumentException("One or more input objects is missing");
			}

			try
			{
				// The lock is entered inside the try block so that the finally block releases it
				// on every path, including the rethrow from the catch block.
				Monitor.Enter(m_lockObject);

				base.Initialize();

				// The configuration has to be loaded first, because every value read below, such
				// as the log limits, the job limits and the queue length, comes from it.
				m_concurrentJobMgrConfiguration.Initialize(featureRegKey, jobMgrEvents, s_trace);
				
				// Copies the configured log-size monitoring interval, the size limit and the
				// number of retained files into the shared trace object s_trace.
				s_trace.MonitorLogSizeTimeInterval = m_concurrentJobMgrConfiguration.JobManagementLogSizeMonitoringInterval;
				s_trace.LogSize = m_concurrentJobMgrConfiguration.JobManagementLogSize;
				s_trace.NumKeptLogFiles = m_concurrentJobMgrConfiguration.JobManagementLogRetention;

				// With MaxConcurrentRunningJobs set to 4, the semaphore starts with 4 free slots
				// and a maximum of 4.
				if (m_concurrentJobMgrConfiguration.MaxConcurrentRunningJobs > 0)
				{
					m_currentVerificationPoolSemaphore = new Semaphore(m_concurrentJobMgrConfiguration.MaxConcurrentRunningJobs, m_concurrentJobMgrConfiguration.MaxConcurrentRunningJobs);
				}
				else
				{
					// With a zero or negative limit, the semaphore starts with no free slot and a
					// maximum of 1.
					m_currentVerificationPoolSemaphore = new Semaphore(0, 1);
				}

				// When the caller supplies a queue, it keeps its existing jobs, but its
				// MaxQueueSize is overwritten with the configured MaxQueueLength.
				if (jobQueue == null)
				{
					m_jobQueue = new SMJobQueue(m_concurrentJobMgrConfiguration.MaxQueueLength);
				}
				else
				{
					m_jobQueue = jobQueue;
					m_jobQueue.MaxQueueSize = m_concurrentJobMgrConfiguration.MaxQueueLength;
				}
				
				// From here on, every job added to the queue runs OnQueueJob.
				m_jobQueue.OnQueueJobEvent += new QueueJobEventDelegate(OnQueueJob);
				
				m_runningVerificationJobs = new List<SMVerificationJobEx>();
				m_finishedVerificationJobs = new List<SMJobEx>();
				// The event starts unsignaled; the first Set comes from a queued job, a finished
				// job or a retired parent.
				m_newVerificationJobEvent = new AutoResetEvent(false);

				SetEventLog(jobMgrEvents);
				
				// Start runs last so that both threads begin only after the lists, the event and
				// the semaphore exist.
				Start();

				s_trace.WriteInfo(methodName, "initialized");
			}
			catch (Exception e)
			{
				retVal = e;
				s_trace.WriteException(methodName, retVal);
				s_events.OnInitializationFailed(methodName, e.Message);
				errMsg = String.Format("Intialization of SMConcurrentVerificationJobMgr object failed: {0}.", e.Message);
				// The new exception carries e's message in its text and e.InnerException, not e
				// itself, as its inner exception. The finally block then releases m_lockObject.
				throw new Exception(errMsg, e.InnerException);
			}
			finally
			{
				Monitor.Exit(m_lockObject);
			}

			s_trace.WriteInfo(methodName, "Exit");
		}

		/// <summary>
		/// With disposing true, only the base is disposed and Shutdown is not called here. With
		/// disposing false, Shutdown runs through ReleaseUnmanagedResources, and
		/// base.Dispose(false) still runs if that throws.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Explicit disposal path.
			if (disposing)
			{
				base.Dispose(true);
			}
			else
			{
				// Finalizer path: the jobs are cancelled before the base releases its resources.
				try
				{
					ReleaseUnmanagedResources();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}

		/// <summary>
		/// Returns the queue set by Initialize, or null before Initialize has run.
		/// </summary>
		public SMJobQueue VerificationJobQueue
		{
			get
			{
				SMJobQueue retVal = m_jobQueue;
				return (retVal);
			}
		}

		/// <summary>
		/// Returns the running parents first and then the queued parents. For example, running [A]
		/// and queued [B, C] give [A, B, C] as SMJob data. An exception is logged, and whatever was
		/// collected before it is returned.
		/// </summary>
		public SMJob[] GetParentJobs()
		{
			string methodName = null;
			List<SMJob> retVal = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::GetParentJobs";

			s_trace.WriteInfo(methodName, "Enter");

			retVal = new List<SMJob>();

			SMJobEx[] parentJobs = null;
			SMJobEx[] queuedParentJobs = null;

			// Add running and queued parent jobs
			try
			{
				// Both lists are copied with ToArray and the copies are iterated, so the loops
				// below are not affected by later changes to the lists.
				parentJobs = m_runningParentJobList.ToArray();
				queuedParentJobs = m_queuedParentJobList.ToArray();

				foreach(SMJobEx parentJob in parentJobs)
				{
					retVal.Add(parentJob.JobData);
				}

				foreach (SMJobEx job in queuedParentJobs)
				{
					retVal.Add(job.JobData);
				}

			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
			}

			s_trace.WriteInfo(methodName, "Exit");
			
			return(retVal.ToArray());
			
		}

		/// <summary>
		/// Works like GetParentJobs, but keeps only parents whose ProductionServerHost differs from
		/// this machine's DNS host name. The comparison ignores case.
		/// </summary>
		public SMJob[] GetForeignParentJobs()
		{
			string methodName = null;
			List<SMJob> retVal = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::GetForeignParentJobs";
			s_trace.WriteInfo(methodName, "Enter");
			retVal = new List<SMJob>();
			SMJobEx[] parentJobs = null;
			SMJobEx[] queuedParentJobs = null;

			// Add running and queued parent jobs
			try
			{
				parentJobs = m_runningParentJobList.ToArray();
				queuedParentJobs = m_queuedParentJobList.ToArray();

				foreach (SMJobEx parentJob in parentJobs)
				{
					// The comparison lowercases both sides. On host NODE1, a job whose host is
					// "node1" is left out, and one whose host is "node2" is included. A null host
					// throws, and the list is returned as far as it was built.
					if (parentJob.JobData.ProductionServerHost.ToLower() != Dns.GetHostName().ToLower())
					{
						retVal.Add(parentJob.JobData);
					}
				}

				foreach (SMJobEx job in queuedParentJobs)
				{
					if (job.JobData.ProductionServerHost.ToLower() != Dns.GetHostName().ToLower())
					{
						retVal.Add(job.JobData);
					}
				}
			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
			}

			s_trace.WriteInfo(methodName, "Exit");

			return (retVal.ToArray());
		}

		/// <summary>
		/// Collects job data in this order: parents, running, queued and finished verification
		/// jobs, then the backup, restore and frequent recovery point slots. With
		/// bIncludeAllChildJobs false, only jobs whose ParentJob is null are taken from the three
		/// verification lists. Parents from GetParentJobs are always included.
		/// </summary>
		public SMJob[] GetAllJobs([MarshalAs(UnmanagedType.U1)]bool bIncludeAllChildJobs)
		{
			string methodName = null;
			List<SMJob> allJobs = null;
			SMJobEx runningJob = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::GetAllJobs";

			s_trace.WriteInfo(methodName, "Enter");
			allJobs = new List<SMJob>();
			runningJob = null;

			SMJobEx[] runningVerificationJobs = null;
			SMJobEx[] queuedVerificationJobs = null;
			SMJobEx[] finishedVerificationJobs = null;
			SMJob[] parentJobs = null;
			
			try
			{
				s_trace.WriteInfo(methodName, "adding parent jobs to the list");
				// Parent entries are added without a duplicate check; List.Contains filters only
				// the verification jobs and the job slots added after them.
				parentJobs = GetParentJobs();
				foreach (SMJob job in parentJobs)
				{
					allJobs.Add(job);
					s_trace.WriteInfo(methodName, job);
				}

				// The three copies are taken one after another. A job that moves between lists in
				// the meantime can appear in two of them, and the Contains checks below keep it
				// only once.
				queuedVerificationJobs = m_jobQueue.ToArray();
				runningVerificationJobs = m_runningVerificationJobs.ToArray();
				finishedVerificationJobs = m_finishedVerificationJobs.ToArray();

				s_trace.WriteInfo(methodName, "adding all running integrity verification jobs to the list");

				foreach (SMJobEx jobEx in runningVerificationJobs)
				{
					// In both branches a job is skipped when List.Contains already finds its SMJob
					// data, for example because it is also a parent entry.
					if (bIncludeAllChildJobs == true)
					{
						if (! allJobs.Contains(jobEx.JobData))
						{
							allJobs.Add(jobEx.JobData);
							s_trace.WriteInfo(methodName, jobEx.JobData, "added running job");
						}
					}
					else
					{
						if (jobEx.ParentJob == null && ! allJobs.Contains(jobEx.JobData))
						{
							allJobs.Add(jobEx.JobData);
							s_trace.WriteInfo(methodName, jobEx.JobData, "added running parent job");
						}
					}
				}

				s_trace.WriteInfo(methodName, "adding all queued integrity verification jobs to the list");
				foreach (SMJobEx jobEx in queuedVerificationJobs)
				{
					if (bIncludeAllChildJobs == true)
					{
						if (!allJobs.Contains(jobEx.JobData))
						{
							allJobs.Add(jobEx.JobData);
							s_trace.WriteInfo(methodName, jobEx.JobData, "added queued job");
						}
					}
					else
					{
						if (jobEx.ParentJob == null && ! allJobs.Contains(jobEx.JobData))
						{
							allJobs.Add(jobEx.JobData);
							s_trace.WriteInfo(methodName, jobEx.JobData, "added queued parent job");
						}
					}
				}

				s_trace.WriteInfo(methodName, "adding all finished integrity verification jobs to the list");
				foreach (SMJobEx jobEx in finishedVerificationJobs)
				{
					if (bIncludeAllChildJobs == true)
					{
						if (!allJobs.Contains(jobEx.JobData))
						{
							allJobs.Add(jobEx.JobData);
							s_trace.WriteInfo(methodName, jobEx.JobData, "added finished job");
						}
					}
					else
					{
						if (jobEx.ParentJob == null && ! allJobs.Contains(jobEx.JobData))
						{
							allJobs.Add(jobEx.JobData);
							s_trace.WriteInfo(methodName, jobEx.JobData, "added finished parent job");
						}
					}
				}
			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}


			// Each job slot has its own try block, so a failure while reading one slot does not
			// stop the next one from being added. An exception in the earlier try block skips the
			// remaining verification lists but not these slots.
			try
			{
				// The field is read once into a local, so the null check and the use below see the
				// same job even if another thread replaces the field.
				runningJob = m_fullBackupJob;

				if (runningJob != null && !allJobs.Contains(runningJob.JobData))
				{
					allJobs.Add(runningJob.JobData);
					s_trace.WriteInfo(methodName, "adding running backup job to the list");
				}
			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}

			try
			{
				runningJob = m_restoreJob;

				if (runningJob != null && !allJobs.Contains(runningJob.JobData))
				{
					allJobs.Add(runningJob.JobData);
					s_trace.WriteInfo(methodName, "added running restore job to the list");
				}
			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}

			try
			{
				runningJob = m_frequentRecoveryPointJob;

				if (runningJob != null && !allJobs.Contains(runningJob.JobData))
				{
					allJobs.Add(runningJob.JobData);
					s_trace.WriteInfo(methodName, String.Format("added running {0} to the list", FrequentRecoveryPointName));
				}
			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}

			s_trace.WriteInfo(methodName, "Exit");

			return (allJobs.ToArray());
		}

		/// <summary>
		/// Shortcut that includes every child job.
		/// </summary>
		public SMJob[] GetAllJobs()
		{
			SMJob[] jobs = null;

			jobs = GetAllJobs(true);

			return (jobs);
		}


		/// <summary>
		/// Builds status records in a dictionary keyed "JobID:server". For example, job 12 on
		/// server SRV gets the key "12:SRV", and keys are case-sensitive here. Verification jobs
		/// and job slots are added only when their key is new, while parent entries are written
		/// with the indexer. The result is built only after the last step, so any exception returns
		/// an empty array rather than a partial one.
		/// </summary>
		public SMJobDetailedStatusData[] GetAllJobsDetailedStatus([MarshalAs(UnmanagedType.U1)]bool bIncludeAllChildJobs)
		{
			string methodName = null;
			Dictionary<string, SMJobDetailedStatusData> jobsTable = null;
			List<SMJobDetailedStatusData> allJobs = null;
			SMJobDetailedStatusData job = null;
			string key = null;
			SMJobEx localjob = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::GetAllJobsDetailedStatus";

			s_trace.WriteInfo(methodName, String.Format("Enter bIncludeAllChildJobs={0}", bIncludeAllChildJobs));

			jobsTable = new Dictionary<string, SMJobDetailedStatusData>();
			allJobs = new List<SMJobDetailedStatusData>();
			SMVerificationJobEx[] runningVerificationJobs = null;
			SMJobEx[] queuedVerificationJobs = null;
			SMJobEx[] finishedVerificationJobs = null;

			SMJob[] parentJobs = null;
			SMJob parentJob = null;
			int jobQueuePos = 0;
			job = null;
			key = String.Empty;

			try
			{
				s_trace.WriteInfo(methodName, "adding parent jobs to the list");
				parentJobs = GetParentJobs();
				// Queued parents get consecutive queue positions in the order GetParentJobs
				// returns them. With parents [running R, queued Q1, queued Q2], R gets -1, Q1 gets
				// 0 and Q2 gets 1.
				jobQueuePos = 0;
				foreach (SMJob smJob in parentJobs)
				{
					parentJob = smJob;
					if (parentJob.JobStatus == SMJobStatus.SM_STATUS_QUEUED)
					{
						job = new SMJobDetailedStatusData(jobQueuePos, parentJob.JobID,
														  parentJob.JobType,
														  parentJob.JobStatus,
														  parentJob.ProductionSnapManagerServer,
														  parentJob.ProductionServerHost,
														  "", 0, SMJobType.SM_NO_TYPE,
														  parentJob.SubmissionTime,
														  parentJob.StartTime,
														  parentJob.CompleteTime,
														  parentJob.ReportFilePath
														  );
						jobQueuePos++;
					}
					else
					{
						job = new SMJobDetailedStatusData(-1, parentJob.JobID,
														  parentJob.JobType,
														  parentJob.JobStatus,
														  parentJob.ProductionSnapManagerServer,
														  parentJob.ProductionServerHost,
														  "", 0, SMJobType.SM_NO_TYPE,
														  parentJob.SubmissionTime,
														  parentJob.StartTime,
														  parentJob.CompleteTime,
														  parentJob.ReportFilePath
														  );
					}
					// The parent key uses the record's Server value, while the verification jobs
					// below build theirs from ProductionSnapManagerServer.
					key = String.Format("{0}:{1}", job.JobID, job.Server);
					jobsTable[key] = job;
					s_trace.WriteInfo(methodName, parentJob);
				}

				// These are snapshots of the lists. A job that moves between two of them during
				// the copies is still recorded once, because the key is checked first.
				queuedVerificationJobs = m_jobQueue.ToArray();
				runningVerificationJobs = m_runningVerificationJobs.ToArray();
				finishedVerificationJobs = m_finishedVerificationJobs.ToArray();
				s_trace.WriteInfo(methodName, "adding all running integrity verification jobs to the list");

				foreach (SMVerificationJobEx jobEx in runningVerificationJobs)
				{
					// CreateJobDetailedStatusData returns null when building a record fails, and
					// such jobs are left out of the table.
					key = String.Format("{0}:{1}", jobEx.JobData.JobID, jobEx.JobData.ProductionSnapManagerServer);
					if (bIncludeAllChildJobs == true)
					{
						if (!jobsTable.ContainsKey(key))
						{
							job = CreateJobDetailedStatusData(jobEx);
							if (job != null)
							{
								jobsTable[key] = job;
								s_trace.WriteInfo(methodName, jobEx.JobData, "added running job");
							}
						}
					}
					else
					{
						if (jobEx.ParentJob == null && !jobsTable.ContainsKey(key))
						{
							job = CreateJobDetailedStatusData(jobEx);
							if (job != null)
							{
								jobsTable[key] = job;
								s_trace.WriteInfo(methodName, jobEx.JobData, "added running parent job");
							}
						}
					}
				}

				s_trace.WriteInfo(methodName, "adding all queued integrity verification jobs to the list");
				foreach (SMJobEx jobEx in queuedVerificationJobs)
				{
					key = String.Format("{0}:{1}", jobEx.JobData.JobID, jobEx.JobData.ProductionSnapManagerServer);
					if (bIncludeAllChildJobs == true)
					{
						if (!jobsTable.ContainsKey(key))
						{
							job = CreateJobDetailedStatusData(jobEx);
							if (job != null)
							{
								jobsTable[key] = job;
								s_trace.WriteInfo(methodName, jobEx.JobData, "added queued job");
							}
						}
					}
					else
					{
						if (jobEx.ParentJob == null && !jobsTable.ContainsKey(key))
						{
							job = CreateJobDetailedStatusData(jobEx);
							if (job != null)
							{
								jobsTable[key] = job;
								s_trace.WriteInfo(methodName, jobEx.JobData, "added running queued job");
							}
						}
					}
				}

				s_trace.WriteInfo(methodName, "adding all finished integrity verification jobs to the list");
				foreach (SMJobEx jobEx in finishedVerificationJobs)
				{
					key = String.Format("{0}:{1}", jobEx.JobData.JobID, jobEx.JobData.ProductionSnapManagerServer);
					if (bIncludeAllChildJobs == true)
					{
						if (!jobsTable.ContainsKey(key))
						{
							job = CreateJobDetailedStatusData(jobEx);
							if (job != null)
							{
								jobsTable[key] = job;
								s_trace.WriteInfo(methodName, jobEx.JobData, "added finished job");
							}
						}
					}
					else
					{
						if (jobEx.ParentJob == null && !jobsTable.ContainsKey(key))
						{
							job = CreateJobDetailedStatusData(jobEx);
							if (job != null)
							{
								jobsTable[key] = job;
								s_trace.WriteInfo(methodName, jobEx.JobData, "added finished queued job");
							}
						}
					}
				}

				// The job slots go through the same key check, so a slot job already listed as a
				// verification job or a parent is not added twice.
				localjob = m_fullBackupJob;

				if (localjob != null)
				{
					key = String.Format("{0}:{1}", localjob.JobData.JobID, localjob.JobData.ProductionSnapManagerServer);
					if (!jobsTable.ContainsKey(key))
					{
						job = CreateJobDetailedStatusData(localjob);
						if (job != null)
						{
							jobsTable[key] = job;
							s_trace.WriteInfo(methodName, localjob.JobData, "adding running backup job to the list");
						}
					}
				}

				localjob = m_restoreJob;

				if (localjob != null)
				{
					key = String.Format("{0}:{1}", localjob.JobData.JobID, localjob.JobData.ProductionSnapManagerServer);
					if (!jobsTable.ContainsKey(key))
					{
						job = CreateJobDetailedStatusData(localjob);
						if (job != null)
						{
							jobsTable[key] = job;
							s_trace.WriteInfo(methodName, localjob.JobData, "adding running restore job to the list");
						}
					}
				}

				localjob = m_frequentRecoveryPointJob;

				if (localjob != null)
				{
					key = String.Format("{0}:{1}", localjob.JobData.JobID, localjob.JobData.ProductionSnapManagerServer);
					if (!jobsTable.ContainsKey(key))
					{
						job = CreateJobDetailedStatusData(localjob);
						if (job != null)
						{
							jobsTable[key] = job;
							s_trace.WriteInfo(methodName, localjob.JobData, "adding running frequent recovery point job to the list");
						}
					}
				}

				s_trace.WriteInfo(methodName, "add all SMJobDetailedStatusData objects to allJobs list");
				// The dictionary values are copied into the list, and this is the only step that
				// fills allJobs.
				foreach (SMJobDetailedStatusData j in jobsTable.Values)
				{
					allJobs.Add(j);
				}
			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}

			s_trace.WriteInfo(methodName, "Exit");

			return (allJobs.ToArray());
		}

		/// <summary>
		/// Under m_lockObject, returns the running verification jobs whose status equals jobStatus.
		/// When jobStatus is SM_STATUS_QUEUED, it also returns every job in the queue, whatever
		/// that job's own status is. Errors are logged and the jobs gathered so far are returned.
		/// </summary>
		public virtual SMJob[] GetJobs(SMJobStatus jobStatus)
		{
			string methodName = null;
			List<SMJob> jobs = null;
			SMJobEx job = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::GetJobs";

			s_trace.WriteInfo(methodName, "Enter");
			jobs = new List<SMJob>();
			job = null;

			try
			{
				s_trace.WriteInfo(methodName, "");

				// Only m_lockObject is held here; the running list and the queue object themselves
				// are not locked.
				Monitor.Enter(m_lockObject);
				{
					// check running verification joblist
					foreach (SMVerificationJobEx j in m_runningVerificationJobs)
					{
						job = j;
						if (job.JobData.JobStatus == jobStatus)
						{
							jobs.Add(job.JobData);
							s_trace.WriteInfo(methodName, job.JobData);
						}
					}

					// if state is queued, check queued joblist
					if (jobStatus == SMJobStatus.SM_STATUS_QUEUED)
					{
						// Walks the queue by index. A null result from PeekJobByPos is skipped
						// rather than ending the loop.
						for (int i = 0; i < m_jobQueue.Count; i++)
						{
							job = m_jobQueue.PeekJobByPos((uint)i);
							if (job != null)
							{
								jobs.Add(job.JobData);
								s_trace.WriteInfo(methodName, job.JobData);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}
			finally
			{
				Monitor.Exit(m_lockObject);
			}

			s_trace.WriteInfo(methodName, "Exit");

			return (jobs.ToArray());
		}

		/// <summary>
		/// Returns status report lines for a job, found by server and ID, only while that job is
		/// queued; a running job produces null. Along the way it makes sure the job has an instance
		/// and a log handle. Every failed check returns null.
		/// </summary>
		public string[] GetDetailedQueuedJobStatus(string backupServer, int jobID)
		{
			string methodName = null;
			SMJobEx job = null;
			String message;
			string[] retVal = null;
			List<string> detailedJobStatusReport = null;
			int jobPosInQueue;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::GetDetailedQueuedJobStatus";

			s_trace.WriteInfo(methodName, "Enter");

			jobPosInQueue = -1;
			job = null;
			detailedJobStatusReport = null;

			try
			{
				detailedJobStatusReport = new List<string>();

				// find the job by jobID
				job = FindJob(backupServer, jobID);
				if (job == null)
				{
					message = String.Format("Job with JobID={0} is not existed in SnapManager job management", jobID);
					s_trace.WriteError(methodName, message);
					s_events.OnJobNotExist(methodName, jobID);
					retVal = null;
					return (retVal);
				}

				// A job with no instance gets one now. If creation fails, the job itself is marked
				// failed with E_FAIL.
				if (job.JobData.SnapManagerInstance == IntPtr.Zero)
				{
					if (job.CreateNewSnapMgrInstance() == IntPtr.Zero)
					{
						s_trace.WriteError(methodName, job.JobData, "Failed to create SnapManager instance");
						job.SetJobStatus(SMJobStatus.SM_STATUS_FAILED, E_FAIL,
							"Failed to create SnapManager instance");
						retVal = null;
						return (retVal);
					}
				}

				// Jobs in any state other than queued or running stop here, so finished jobs never
				// produce a report.
				if (job.JobData.JobStatus != SMJobStatus.SM_STATUS_QUEUED && job.JobData.JobStatus != SMJobStatus.SM_STATUS_RUNNING)
				{
					s_trace.WriteInfo(methodName, job.JobData, String.Format("Abort operation because the job is not in QUEUED state or in RUNNING state."));
					retVal = null;
					return (retVal);
				}

				// Jobs without a log handle are rejected and reported through OnInvalidOperation.
				if (job.Log == IntPtr.Zero)
				{
					message = String.Format("Job management could not log concurrent job status to the job's report because the job with JobID={0} does not have log component.", jobID);
					s_trace.WriteError(methodName, message);
					s_events.OnInvalidOperation(methodName, message);
					retVal = null;
					return (retVal);
				}

				DateTime curTime = DateTime.Now;
				message = String.Format("SnapManager {0} concurrent job status at {1} : ", Dns.GetHostName(), curTime);

				detailedJobStatusReport.Add("");
				detailedJobStatusReport.Add(message);
				detailedJobStatusReport.Add("=================================================================================================");
				LogAllRunningJobs(detailedJobStatusReport);

				message = String.Format("SnapManager is running {0} backup integrity verification jobs.", m_runningVerificationJobs.Count);
			   
				detailedJobStatusReport.Add(message);

				s_trace.WriteInfo(methodName, job.JobData, String.Format("jobPosInQueue={0}", jobPosInQueue));

				// The position is looked up by jobID alone, without the server. A result above -1
				// means the job is still waiting, and that result is the position printed.
				jobPosInQueue = m_jobQueue.GetJobPos(jobID);
				if (jobPosInQueue > -1)
				{
					message = String.Format("This {0:G} job with JobID={1} is waiting in the queue at position {2}.", 
						job.JobData.JobType, job.JobData.JobID, jobPosInQueue);
				}
				else
				{
					message = String.Format("This {0:G} job with JobID={1} has {2:G} status.", job.JobData.JobType, job.JobData.JobID, job.JobData.JobStatus);
				}
				detailedJobStatusReport.Add(message);
				detailedJobStatusReport.Add("=================================================================================================");
				detailedJobStatusReport.Add("");

			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
				retVal = null;
				return (retVal);
			}

			// The status is read again at this point. A job that started running while the report
			// was being built gets null even though the lines were collected.
			if (job.JobData.JobStatus == SMJobStatus.SM_STATUS_QUEUED)
			{
				s_trace.WriteInfo(methodName, "Exit with output as the job state is QUEUED.");
				retVal = detailedJobStatusReport.ToArray();
			}
			else
			{
				s_trace.WriteInfo(methodName, "Exit with nullptr.");
				retVal = null;
			}
			return (retVal);
		}

		/// <summary>
		/// Finds a job by ID alone and asks it to log its parameters. If that throws, the job is
		/// marked failed with E_FAIL and the error is reported.
		/// </summary>
		public override void LogJobParameter(int jobID)
		{
			string methodName = null;
			Exception e = null;
			SMJobEx smJob = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::LogJobParameter";

			s_trace.WriteInfo(methodName, "Enter");

			try
			{
				s_trace.WriteInfo(methodName, string.Format("JobID={0}", jobID));

				// FindJob(int) searches the queue, then the running list, then the finished list,
				// and returns the first job with this ID, whatever its server.
				smJob = FindJob(jobID);
				if (smJob != null)
				{
					smJob.LogJobParameter();
				}
			}
			catch (Exception j)
			{
				e = j;
				smJob.SetJobStatus(SMJobStatus.SM_STATUS_FAILED, E_FAIL, e.Message);
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}

			s_trace.WriteInfo(methodName, "Exit");
		}

		/// <summary>
		/// Cancels the first job found with jobID, matching the ID only. The search covers running
		/// verification jobs, queued jobs under the m_jobQueue lock, then the restore, backup and
		/// frequent recovery point slots when they are running, and finally running parents. It
		/// returns the cancelled job's data or null. Child jobs and queued parents are not searched
		/// in this overload.
		/// </summary>
		public virtual SMJob CancelJob(int jobID)
		{
			string methodName = null;
			SMJobEx job = null;
			SMJob retVal;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::CancelJob";

			s_trace.WriteInfo(methodName, "Enter");

			job = null;
			SMJobEx[] verificationJobs = null;
			SMVerificationJobEx[] runningJobs = null;

			try
			{
				s_trace.WriteInfo(methodName, String.Format("JobID={0}", jobID));

				// Cancel running and queued jobs
				try
				{
					// A running job is cancelled from a snapshot, without any list lock held
					// during its CancelJob call.
					runningJobs = m_runningVerificationJobs.ToArray();

					foreach (SMJobEx j in runningJobs)
					{
						job = j;
						if (job.JobData.JobID == jobID)
						{
							s_trace.WriteInfo(methodName, job.JobData);
							job.CancelJob();
							retVal = job.JobData;
							return (retVal);
						}
					}

					try
					{
						s_trace.WriteInfo(methodName, "Lock jobQueue");
						// Returning from inside this try block still runs the finally block, so
						// the queue lock is released on the found path too.
						Monitor.Enter(m_jobQueue);
						verificationJobs = m_jobQueue.ToArray();

						foreach (SMJobEx j in verificationJobs)
						{
							job = j;
							if (job.JobData.JobID == jobID)
							{
								s_trace.WriteInfo(methodName, job.JobData);
								job.CancelJob();
								retVal = job.JobData;
								return (retVal);
							}
						}
					}
					finally
					{
						s_trace.WriteInfo(methodName, "Unlock jobQueue");
						Monitor.Exit(m_jobQueue);
					}


					SMJobEx runningJob = null;
					// Cancel backup or restoration job
					try
					{
						// A slot job with a matching ID is cancelled only while its status is
						// running; otherwise the search moves on to the next slot.
						runningJob = m_restoreJob;

						if (runningJob != null && runningJob.JobData.JobID == jobID)
						{
							if (runningJob.JobData.JobStatus == SMJobStatus.SM_STATUS_RUNNING)
							{
								s_trace.WriteInfo(methodName, "cancel running restore job");
								runningJob.CancelJob();
								retVal = runningJob.JobData;
								return (retVal);
							}
						}
					}
					finally
					{
					}

					runningJob = null;
					try
					{
						runningJob = m_fullBackupJob;

						if (runningJob != null && runningJob.JobData.JobID == jobID)
						{
							if (runningJob.JobData.JobStatus == SMJobStatus.SM_STATUS_RUNNING)
							{
								s_trace.WriteInfo(methodName, "cancel running backup job");
								runningJob.CancelJob();
								retVal = runningJob.JobData;
								return (retVal);
							}
						}
					}
					finally
					{
					}

					runningJob = null;
					try
					{
						runningJob = m_frequentRecoveryPointJob;

						if (runningJob != null && runningJob.JobData.JobID == jobID)
						{
							if (runningJob.JobData.JobStatus == SMJobStatus.SM_STATUS_RUNNING)
							{
								s_trace.WriteInfo(methodName, String.Format("cancel running {0}", FrequentRecoveryPointName));
								runningJob.CancelJob();
								retVal = runningJob.JobData;
								return (retVal);
							}
						}
					}
					finally
					{
					}

					// Cancel parent job
					foreach (SMJobEx j in m_runningParentJobList)
					{
						// Marks the parent cancelled and timestamps it. OnParentJobStatusChanged
						// then removes it from this list, and the immediate return keeps the
						// foreach from advancing over the changed list, which would throw
						// InvalidOperationException.
						if (j.JobData.JobID == jobID)
						{
							j.JobData.JobStatus = SMJobStatus.SM_STATUS_CANCELED;
							DateTime curTime = DateTime.Now;
							j.JobData.CompleteTime = curTime;
							OnParentJobStatusChanged(j.JobData);
							retVal = j.JobData;
							return (retVal);
						}
					}
				}
				catch (Exception e)
				{
					s_trace.WriteException(methodName, e);
					s_events.OnInvalidOperation(methodName, e.Message);
				}
				finally
				{
				}
			
				s_trace.WriteInfo(methodName, "EXIT - no jobs was canceled");

				retVal = null;
			}
			finally
			{
			}

			return( retVal);


		}


		/// <summary>
		/// Like CancelJob(int), but a job must match both ID and server, ignoring case. This
		/// overload also covers queued parents. Cancelling a parent first cancels its queued and
		/// running children through CancelParentChildJobs. An empty or null server, or a jobID of
		/// zero or less, returns null without searching.
		/// </summary>
		public SMJob CancelJob(string backupServer, int jobID)
		{
			string methodName = null;
			SMJobEx job = null;
			SMJob retVal;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::CancelJob";

			s_trace.WriteInfo(methodName, "Enter");

			job = null;

			SMJobEx[] verificationJobs = null;
			SMVerificationJobEx[] runningJobs = null;

			try
			{
				// Job IDs must be positive here. An ID of 0 is treated as invalid input.
				if (backupServer == null || backupServer.Length == 0 || jobID <= 0)
				{
					s_trace.WriteError(methodName, "Invalid arguments");
					retVal = null;
					return (retVal);
				}

				s_trace.WriteInfo(methodName, String.Format("JobID={0}", jobID));

				// Cancel running and queued jobs
				runningJobs = m_runningVerificationJobs.ToArray();
				// The server comparison lowercases both sides, so "SRV1" matches "srv1".
				foreach (SMJobEx j in runningJobs)
				{
					job = j;
					if (job.JobData.JobID == jobID && job.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower())
					{
						s_trace.WriteInfo(methodName, job.JobData);
						job.CancelJob();
						retVal = job.JobData;
						return (retVal);
					}
				}

				try
				{
					s_trace.WriteInfo(methodName, "Lock jobQueue");
					Monitor.Enter(m_jobQueue);


					verificationJobs = m_jobQueue.ToArray();

					foreach (SMJobEx j in verificationJobs)
					{
						job = j;
						if (job.JobData.JobID == jobID && job.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower())
						{
							s_trace.WriteInfo(methodName, job.JobData);
							job.CancelJob();
							retVal = job.JobData;
							return (retVal);
						}
					}
				}
				finally
				{
					s_trace.WriteInfo(methodName, "Unlock jobQueue");
					Monitor.Exit(m_jobQueue);
				}

				SMJobEx runningJob = null;
				// Cancel backup or restoration job
				try
				{
					runningJob = m_restoreJob;

					if (runningJob != null && runningJob.JobData.JobID == jobID && runningJob.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower())
					{
						if (runningJob.JobData.JobStatus == SMJobStatus.SM_STATUS_RUNNING)
						{
							s_trace.WriteInfo(methodName, "cancel running restore job");
							runningJob.CancelJob();
							retVal = runningJob.JobData;
							return (retVal);
						}
					}
				}
				finally
				{
				}

				runningJob = null;
				try
				{
					runningJob = m_fullBackupJob;

					if (runningJob != null && runningJob.JobData.JobID == jobID && runningJob.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower())
					{
						if (runningJob.JobData.JobStatus == SMJobStatus.SM_STATUS_RUNNING)
						{
							s_trace.WriteInfo(methodName, "cancel running backup job");
							runningJob.CancelJob();
							retVal = runningJob.JobData;
							return (retVal);
						}
					}
				}
				finally
				{
				}

				runningJob = null;
				try
				{
					runningJob = m_frequentRecoveryPointJob;

					if (runningJob != null && runningJob.JobData.JobID == jobID && runningJob.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower())
					{
						if (runningJob.JobData.JobStatus == SMJobStatus.SM_STATUS_RUNNING)
						{
							s_trace.WriteInfo(methodName, "cancel running frequent recovery point job");
							runningJob.CancelJob();
							retVal = runningJob.JobData;
							return (retVal);
						}
					}
				}
				finally
				{
				}

				// Cancel parent job
				foreach (SMJobEx j in m_runningParentJobList)
				{
					// Children are cancelled before the parent is marked cancelled and removed, so
					// children cannot keep running under a parent that is already gone.
					if (j.JobData.JobID == jobID && j.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower())
					{
						s_trace.WriteWarning(methodName, j.JobData, "Parent job is removed from the runningParentJobList");
						// This runs while the foreach over m_runningParentJobList is still active.
						// The return below leaves right after OnParentJobStatusChanged removes the
						// entry.
						CancelParentChildJobs(backupServer, jobID);
						j.JobData.JobStatus = SMJobStatus.SM_STATUS_CANCELED;
						DateTime curTime = DateTime.Now;
						j.JobData.CompleteTime = curTime;
						OnParentJobStatusChanged(j.JobData);
						retVal = j.JobData;
						return (retVal);
					}
				}

				// Remove parent job from queuedParentJobList
				foreach(SMJobEx j in m_queuedParentJobList)
				{
					// Queued parents are handled the same way. OnParentJobStatusChanged finds the
					// entry in m_queuedParentJobList and removes it because of the cancelled
					// status.
					if (j.JobData.JobID == jobID && j.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower())
					{
						s_trace.WriteWarning(methodName, j.JobData, "Parent job is removed from the queuedParentJobList");
						CancelParentChildJobs(backupServer, jobID);
						j.JobData.JobStatus = SMJobStatus.SM_STATUS_CANCELED;
						DateTime curTime = DateTime.Now;
						j.JobData.CompleteTime = curTime;
						OnParentJobStatusChanged(j.JobData);
						retVal = j.JobData;
						return (retVal);
					}
				}
				
			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}
			finally
			{
			}
			
			s_trace.WriteInfo(methodName, "EXIT - no jobs was canceled");

			retVal = null;
			return (retVal);
		}


		/// <summary>
		/// Cancels every queued, then every running, verification job whose ParentJob matches the
		/// given ID and server, ignoring case. The parent itself is not changed. Invalid arguments
		/// return without doing anything.
		/// </summary>
		public void CancelParentChildJobs(string parentBackupServer, int parentJobID)
		{
			string methodName = null;
			SMJobEx childJob = null;
			SMJobEx parentJob = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::CancelParentChildJobs";
			s_trace.WriteInfo(methodName, "Enter");

			childJob = null;
			SMJobEx[] queuedVerificationJobs = null;
			SMVerificationJobEx[] runningVerificationJobs = null;

			try
			{
				// Same argument rules as CancelJob(string, int): a non-empty server and a positive
				// ID.
				if (parentBackupServer == null || parentBackupServer.Length == 0 || parentJobID <= 0)
				{
					s_trace.WriteError(methodName, "Invalid arguments");
					return;
				}


				// Cancel queued child jobs
				try
				{
					s_trace.WriteInfo(methodName, "Lock jobQueue");
					// The queue is locked while its snapshot is taken and its matching children
					// are cancelled.
					Monitor.Enter(m_jobQueue);


					queuedVerificationJobs = m_jobQueue.ToArray();

					foreach (SMJobEx j in queuedVerificationJobs)
					{
						childJob = j;
						// Jobs without a ParentJob are top-level jobs and never match.
						parentJob = childJob.ParentJob;
						if (parentJob != null && parentJob.JobData.JobID == parentJobID && parentJob.JobData.ProductionSnapManagerServer.ToLower() == parentBackupServer.ToLower())
						{
							s_trace.WriteInfo(methodName, childJob.JobData);
							childJob.CancelJob();
						}
					}
				}
				finally
				{
					s_trace.WriteInfo(methodName, "Unlock jobQueue");
					Monitor.Exit(m_jobQueue);
				}

				// Cancel running child jobs
				try
				{
					// The running list is locked while its matching children are cancelled, after
					// the queue lock has been released.
					Monitor.Enter(m_runningVerificationJobs);

					runningVerificationJobs = m_runningVerificationJobs.ToArray();
					foreach (SMJobEx j in runningVerificationJobs)
					{
						childJob = j;
						parentJob = childJob.ParentJob;
						if (parentJob != null && parentJob.JobData.JobID == parentJobID && parentJob.JobData.ProductionSnapManagerServer.ToLower() == parentBackupServer.ToLower())
						{
							s_trace.WriteInfo(methodName, childJob.JobData);
							childJob.CancelJob();
						}
					}
				}
				finally
				{
					s_trace.WriteInfo(methodName, "Unlock runningVerificationJobs");
					Monitor.Exit(m_runningVerificationJobs);
				}

			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}
		}


		/// <summary>
		/// Always reports the remote job as alive here. Unless a derived class overrides it, the
		/// ping checks in CanRunParentJob and MonitorAndCleanupUnresponsiveJobs never fail a remote
		/// parent.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool PingRemoteJob(string server, int jobID)
		{
			bool jobStatus = true;
			return (jobStatus);
		}

		/// <summary>
		/// Cancels every running verification job except those of type
		/// SM_RESTORE_INTEGRITY_VERIFICATION. The list is copied under its lock, and the jobs are
		/// cancelled after the lock is released.
		/// </summary>
		protected override void CancelAllRunningVerificationJobsExceptRestoreVerifications()
		{
			string methodName = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::CancelAllRunningVerificationJobsExceptRestoreVerifications";

			s_trace.WriteInfo(methodName, "Enter");

			SMVerificationJobEx[] runningVerificationJobs = null;
			try
			{
				// If the copy fails, runningVerificationJobs stays null. The loop below then
				// throws, and the second catch block reports it.
				Monitor.Enter(m_runningVerificationJobs);

				runningVerificationJobs = m_runningVerificationJobs.ToArray();
			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}
			finally
			{
				Monitor.Exit(m_runningVerificationJobs);
			}

			SMVerificationJobEx job = null;
			try
			{
				// The CancelJob calls run without m_runningVerificationJobs held.
				foreach (SMVerificationJobEx j in runningVerificationJobs)
				{
					job = j;
					if (job.JobData.JobType != SMJobType.SM_RESTORE_INTEGRITY_VERIFICATION)
					{
						s_trace.WriteInfo(methodName, job.JobData, "Canceling this job");
						job.CancelJob();
					}
				}
			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}
			
			s_trace.WriteInfo(methodName, "Exit");
		}

		/// <summary>
		/// Cancels every queued job while holding both the queue lock and the running-list lock,
		/// then cancels every running job from the snapshot after both locks are released. It
		/// returns the data of each job it called CancelJob on, queued jobs first. For example, 2
		/// queued and 1 running give 3 entries.
		/// </summary>
		public SMJob[] CancelAllVerificationJobs()
		{
			string methodName = null;
			SMJobEx job = null;
			List<SMJob> canceledJobs = null;
			
			methodName = "SMFW::SMConcurrentVerificationJobMgr::CancelAllVerificationJobs";

			s_trace.WriteInfo(methodName, "Enter");

			SMJobEx[] queuedJobs = null;
			SMVerificationJobEx[] runningJobs = null;

			try
			{
				canceledJobs = new List<SMJob>();
				try
				{
					s_trace.WriteInfo(methodName, "Lock jobQueue");
					// The queue lock is taken before the running-list lock, the same order FindJob
					// uses. They are released in reverse order below.
					Monitor.Enter(m_jobQueue);

					s_trace.WriteInfo(methodName, "Lock runningVerificationJobs");
					Monitor.Enter(m_runningVerificationJobs);

					runningJobs = m_runningVerificationJobs.ToArray();
					queuedJobs = m_jobQueue.ToArray();

					foreach (SMJobEx j in queuedJobs)
					{
						job = j;
						s_trace.WriteInfo(methodName, job.JobData);
						job.CancelJob();
						canceledJobs.Add(job.JobData);
					}
				}
				finally
				{
					s_trace.WriteInfo(methodName, "Unlock runningVerificationJobs");
					Monitor.Exit(m_runningVerificationJobs);
					s_trace.WriteInfo(methodName, "Unlock jobQueue");
					Monitor.Exit(m_jobQueue);
				}

				// The running jobs come from the snapshot taken under the locks; jobs started
				// after that are not cancelled here.
				foreach(SMVerificationJobEx j in runningJobs)
				{
					job = j;
					s_trace.WriteInfo(methodName, job.JobData);
					job.CancelJob();
					canceledJobs.Add(job.JobData);
				}
			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}
			finally
			{

			}

			s_trace.WriteInfo(methodName, "Exit");
			return(canceledJobs.ToArray());
		}

		/// <summary>
		/// Looks for a job by ID and server, ignoring case, in the queue, then the running list,
		/// then the finished list, and returns the first match or null. The queue and running
		/// copies are taken together under both locks, and the finished copy later under its own
		/// lock.
		/// </summary>
		public SMJobEx FindJob(string backupServer, int jobID)
		{
			string methodName = null;
			SMJobEx job = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::FindJob";

			s_trace.WriteInfo(methodName, String.Format("jobID={0}", jobID));

			SMJobEx[] localQueuedJobs = null;
			SMVerificationJobEx[] localRunningJobs = null;
			SMJobEx[] localFinishedJobs = null;

			try
			{
				try
				{
					s_trace.WriteInfo(methodName, "Lock jobQueue");
					Monitor.Enter(m_jobQueue);

					s_trace.WriteInfo(methodName, "Lock runningVerificationJobs");
					Monitor.Enter(m_runningVerificationJobs);

					// Copying both lists under both locks gives one consistent view of the queued
					// and running jobs.
					localQueuedJobs = m_jobQueue.ToArray();
					localRunningJobs = m_runningVerificationJobs.ToArray();


				}
				finally
				{
					s_trace.WriteInfo(methodName, "Unlock runningVerificationJobs");
					Monitor.Exit(m_runningVerificationJobs);
					s_trace.WriteInfo(methodName, "Unlock jobQueue");
					Monitor.Exit(m_jobQueue);

				}

				// search queued jobs

				foreach (SMJobEx j in localQueuedJobs)
				{
					job = j;
					if (job.JobData.JobID == jobID && job.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower())
					{
						s_trace.WriteInfo(methodName, job.JobData, "found job in job queue");
						return (job);
					}

				}

				// search running jobs

				foreach (SMJobEx j in localRunningJobs)
				{
					job = j;
					if (job.JobData.JobID == jobID && job.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower())
					{
						s_trace.WriteInfo(methodName, job.JobData, "found job in running job list");
						return (job);
					}

				}

				// The finished list is copied only when neither the queue nor the running list
				// matched.
				try
				{
					s_trace.WriteInfo(methodName, "Lock finishedVerificationJobs");
					Monitor.Enter(m_finishedVerificationJobs);

					localFinishedJobs = m_finishedVerificationJobs.ToArray();
				}
				finally
				{
					s_trace.WriteInfo(methodName, "Unlock finishedVerificationJobs");
					Monitor.Exit(m_finishedVerificationJobs);

				}

				foreach (SMJobEx j in localFinishedJobs)
				{
					job = j;
					if (job.JobData.JobID == jobID && job.JobData.ProductionSnapManagerServer.ToLower() == backupServer.ToLower())
					{
						s_trace.WriteInfo(methodName, job.JobData, "found job in finished job list");
						return (job);
					}
				}
			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}

			s_trace.WriteInfo(methodName, "Exit");

			job = null;

			return (job);

		}

		/// <summary>
		/// Same search order as FindJob(string, int), matching on JobID alone. With the same ID on
		/// two servers, the first one found wins, and a queued entry wins over a running or
		/// finished one.
		/// </summary>
		public SMJobEx FindJob(int jobID)
		{
			string methodName = null;
			SMJobEx job = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::FindJob";
			s_trace.WriteInfo(methodName, String.Format("jobID={0}", jobID));


			SMJobEx[] localQueuedJobs = null;
			SMVerificationJobEx[] localRunningJobs = null;
			SMJobEx[] localFinishedJobs = null;

			try
			{
					try
					{
						s_trace.WriteInfo(methodName, "Lock jobQueue");
						Monitor.Enter(m_jobQueue);

						s_trace.WriteInfo(methodName, "Lock runningVerificationJobs");
						Monitor.Enter(m_runningVerificationJobs);

						localQueuedJobs = m_jobQueue.ToArray();
						localRunningJobs = m_runningVerificationJobs.ToArray();

					}
					finally
					{
						s_trace.WriteInfo(methodName, "Unlock runningVerificationJobs");
						Monitor.Exit(m_runningVerificationJobs);
						s_trace.WriteInfo(methodName, "Unlock jobQueue");
						Monitor.Exit(m_jobQueue);
				
					}

					// search queued jobs
					

					foreach (SMJobEx j in localQueuedJobs)
					{
						// Matches on ID only; the server is not compared.
						job = j;
						if (job.JobData.JobID == jobID)
						{
							s_trace.WriteInfo(methodName, job.JobData, "found job in job queue");
							return (job);
						}
					
					}

					// search running jobs

					foreach (SMJobEx j in localRunningJobs)
					{
						job = j;
						if (job.JobData.JobID == jobID)
						{
							s_trace.WriteInfo(methodName, job.JobData, "found job in running job list");
							return (job);
						}
					
					}

				try
				{
					s_trace.WriteInfo(methodName, "Lock finishedVerificationJobs");
					Monitor.Enter(m_finishedVerificationJobs);

					localFinishedJobs = m_finishedVerificationJobs.ToArray();
				}
				finally
				{
					s_trace.WriteInfo(methodName, "Unlock finishedVerificationJobs");
					Monitor.Exit(m_finishedVerificationJobs);

				}

					foreach (SMJobEx j in localFinishedJobs)
					{
						job = j;
						if (job.JobData.JobID == jobID)
						{
							s_trace.WriteInfo(methodName, job.JobData, "found job in finished job list");
							return (job);
						}
					}
			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}

			s_trace.WriteInfo(methodName, "Exit");

			job = null;

			return (job);

		}

		/// <summary>
		/// Finds the job that owns the given instance pointer. It searches running jobs, queued
		/// jobs, then the backup, restore and frequent recovery point slots, and returns null when
		/// nothing matches.
		/// </summary>
		public SMJobEx FindJob(IntPtr pSnapManager)
		{
			string methodName = null;
			SMJobEx job = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::FindJob";
			s_trace.WriteInfo(methodName, "Enter");

			// IntPtr.Zero is rejected up front, so it never matches a job whose instance has not
			// been created yet.
			if (pSnapManager == IntPtr.Zero)
			{
				return (null);
			}

			job = null;

			SMVerificationJobEx[] localQueuedJobs = null;
			SMVerificationJobEx[] localRunningJobs = null;

			try
			{
				s_trace.WriteInfo(methodName, String.Format("pSnapManager={0}", pSnapManager));

				try
				{
					s_trace.WriteInfo(methodName, "Lock jobQueue");
					Monitor.Enter(m_jobQueue);

					s_trace.WriteInfo(methodName, "Lock runningVerificationJobs");
					Monitor.Enter(m_runningVerificationJobs);

					localRunningJobs = m_runningVerificationJobs.ToArray();
					localQueuedJobs = m_jobQueue.ToArray();

				}
				finally
				{
					s_trace.WriteInfo(methodName, "Unlock runningVerificationJobs");
					Monitor.Exit(m_runningVerificationJobs);
					s_trace.WriteInfo(methodName, "Unlock jobQueue");
					Monitor.Exit(m_jobQueue);
				}

				// Running jobs are searched before queued ones, the reverse of the ID-based
				// overloads.
				foreach (SMVerificationJobEx j in localRunningJobs)
				{
					job = j;
					if (job.JobData.SnapManagerInstance == pSnapManager)
					{
						s_trace.WriteInfo(methodName, job.JobData);
						return (job);
					}
				}

				foreach (SMVerificationJobEx j in localQueuedJobs)
				{
					job = j;
					if (job.JobData.SnapManagerInstance == pSnapManager)
					{
						s_trace.WriteInfo(methodName, job.JobData);
						return (job);
					}
				}

				// Each slot field is read into job once, so its null check and comparison see the
				// same object.
				job = m_fullBackupJob;
				if (job != null && job.JobData.SnapManagerInstance == pSnapManager)
				{
					return (job);
				}

				job = m_restoreJob;
				if (job != null && job.JobData.SnapManagerInstance == pSnapManager)
				{
					return (job);
				}

				job = m_frequentRecoveryPointJob;
				if (job != null && job.JobData.SnapManagerInstance == pSnapManager)
				{
					return (job);
				}
			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}

			s_trace.WriteInfo(methodName, "Exit");

			job = null;
		
			return (job);
		}

		/// <summary>
		/// Stores reportFilePath on the job that owns pSnapManager. Nothing is thrown to the
		/// caller: a missing job or any other error is traced and reported through
		/// OnInvalidOperation.
		/// </summary>
		public void SetReportFilePath(IntPtr pSnapManager, string reportFilePath)
		{
			string methodName = null;
			string message = null;
			SMJobEx job = null;
			Exception e = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::SetReportFilePath";
			s_trace.WriteInfo(methodName, "Enter");

			job = null;
			message = String.Empty;

			try
			{
				// The job is matched by instance pointer, so jobs without an instance are never
				// found.
				job = FindJob(pSnapManager);
				if (job == null)
				{
					message = String.Format("Failed to locate job associated with SnapManager instance {0}.", pSnapManager);
					s_trace.WriteError(methodName, message);
					// Thrown only to reach the shared catch block below, which turns it into a
					// report.
					throw new Exception(message);
				}

				job.JobData.ReportFilePath = reportFilePath;
				s_trace.WriteInfo(methodName, job.JobData, reportFilePath);
			}
			catch (Exception exception)
			{
				e = exception;
				message = String.Format("Exception occurred when setting report {0} to job object associated with SnapManager instance {1}. Error message: {2}.",
					reportFilePath, pSnapManager, e.Message);
				s_trace.WriteException(methodName, message);
				s_events.OnInvalidOperation(methodName, message);
			}

			s_trace.WriteInfo(methodName, "Exit");
		}

		/// <summary>
		/// Under m_lockObject, asks the queue to move movingJobID to the position that beforeJobID
		/// holds now. For example, with the queue [A, B, C], moving C ahead of B calls MoveJob(C,
		/// 1). When beforeJobID is not queued, nothing moves and an error is traced.
		/// </summary>
		public void MoveJobAhead(int movingJobID, int beforeJobID)
		{
			string methodName = null;
			int jobPosition = -1;
			string message = null;
			Exception e = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::MoveJobAhead";
			s_trace.WriteInfo(methodName, "Enter");

			jobPosition = -1;

			try
			{
				s_trace.WriteInfo(methodName, "");
				Monitor.Enter(m_lockObject);

				// GetJobPos returns -1 when the job is not in the queue, which leaves jobPosition
				// at -1 for the check below.
				jobPosition = m_jobQueue.GetJobPos(beforeJobID);
				if (jobPosition >= 0)
				{
					m_jobQueue.MoveJob(movingJobID, jobPosition);
					message = string.Format("Job with JobID={0} is moved to queue position={1}", movingJobID, beforeJobID);
					s_trace.WriteInfo(methodName, message);
				}
			}
			catch (Exception exception)
			{
				e = exception;
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}
			finally
			{
				Monitor.Exit(m_lockObject);
			}

			// The error is traced after the lock is released.
			if (jobPosition == -1)
			{
				message = String.Format("Job with JobID {0} is not in verification queue", beforeJobID);
				s_trace.WriteError(methodName, message);
			}

			s_trace.WriteInfo(methodName, "Exit");

		}

		/// <summary>
		/// Like MoveJobAhead, but asks for the slot after afterJobID. For example, with afterJobID
		/// at position 2, it calls MoveJob(movingJobID, 3).
		/// </summary>
		public void MoveJobBehind(int movingJobID, int afterJobID)
		{
			string methodName = null;
			int jobPosition = -1;
			string message = null;
			Exception e = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::MoveJobBehind";
			s_trace.WriteInfo(methodName, "Enter");

			jobPosition = -1;

			try
			{
				s_trace.WriteInfo(methodName, "");
				Monitor.Enter(m_lockObject);

				jobPosition = m_jobQueue.GetJobPos(afterJobID);
				if (jobPosition >= 0)
				{
					// The target is one past the reference job's current position.
					m_jobQueue.MoveJob(movingJobID, jobPosition + 1);
					message = string.Format("Job with JobID={0} is moved to queue position={1}", movingJobID, jobPosition + 1);
					s_trace.WriteInfo(methodName, message);
				}
			}
			catch (Exception exception)
			{
				e = exception;
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}
			finally
			{
				Monitor.Exit(m_lockObject);
			}

			if (jobPosition == -1)
			{
				message = String.Format("Job with JobID {0} is not in verification queue", afterJobID);
				s_trace.WriteError(methodName, message);
			}

			s_trace.WriteInfo(methodName, "Exit");

		}

		/// <summary>
		/// Moves a queued job numPos places toward the front and returns the result of MoveJob. It
		/// returns the current position when numPos is 0, and -1 when the job is not queued or an
		/// error occurs. The m_jobQueue lock is held throughout.
		/// </summary>
		public Int32 MoveJobUp(Int32 jobID, Int32 numPos)
		{
			string methodName = null;
			Int32 retVal = -1;

			Int32 newPos, curPos;
			Exception e = null;
			string message = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::MoveJobUp";

			s_trace.WriteInfo(methodName, "Enter");

			// A negative count throws before the lock is taken; zero is allowed.
			if (numPos < 0)
			{
				throw new IndexOutOfRangeException(String.Format("numPos={0} must be greater than 0", numPos));
			}

			newPos = -1;
			curPos = -1;

			try
			{
				s_trace.WriteInfo(methodName, "Lock jobQueue");
				Monitor.Enter(m_jobQueue);


				curPos = m_jobQueue.GetJobPos(jobID);
				if (curPos < 0)
				{
					retVal = -1;
					return (retVal);
				}

				// With zero steps, the job stays where it is and its current position is returned.
				if (numPos == 0)
				{
					retVal = curPos;
					return (retVal);
				}

				// For example, position 5 moved up by 3 gives 2, and position 1 moved up by 3
				// gives -2, which is clamped to 0.
				newPos = curPos - numPos;
				
				if (newPos < 0)
				{
					newPos = 0;
				}

				message = string.Format("Moving Job with JobID={0} to new queue position={1}", jobID, newPos);

				retVal = m_jobQueue.MoveJob(jobID, newPos);
				return (retVal);
			}
			catch (Exception exception)
			{
				e = exception;
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}
			finally
			{
				Monitor.Exit(m_jobQueue);
				s_trace.WriteInfo(methodName, "UnLocked jobQueue");
			}

			s_trace.WriteInfo(methodName, "Exit");

			retVal = -1;

			return (retVal);

		}

		/// <summary>
		/// Moves a queued job numPos places toward the back, with the same return rules and locking
		/// as MoveJobUp.
		/// </summary>
		public Int32 MoveJobDown(Int32 jobID, Int32 numPos)
		{
			string methodName = null;
			Int32 retVal = -1;

			Int32 newPos, curPos;
			Exception e = null;
			string message = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::MoveJobDown";

			s_trace.WriteInfo(methodName, "Enter");

			if (numPos < 0)
			{
				throw new IndexOutOfRangeException(String.Format("numPos={0} must be greater than 0", numPos));
			}

			newPos = -1;
			curPos = -1;

			try
			{
				s_trace.WriteInfo(methodName, "Lock jobQueue");
				Monitor.Enter(m_jobQueue);


				curPos = m_jobQueue.GetJobPos(jobID);
				if (curPos < 0)
				{
					retVal = -1;
					return (retVal);
				}

				if (numPos == 0)
				{
					retVal = curPos;
					return (retVal);
				}

				// No upper bound is applied here. For example, position 2 moved down by 3 asks
				// MoveJob for 5 even in a shorter queue, and that case is left to MoveJob.
				newPos = curPos + numPos;

				message = string.Format("Moving Job with JobID={0} to new queue position={1}", jobID, newPos);

				retVal = m_jobQueue.MoveJob(jobID, newPos);
				return (retVal);
			}
			catch (Exception exception)
			{
				e = exception;
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}
			finally
			{
				Monitor.Exit(m_jobQueue);
				s_trace.WriteInfo(methodName, "UnLocked jobQueue");
			}

			s_trace.WriteInfo(methodName, "Exit");

			retVal = -1;

			return (retVal);

		}


		/// <summary>
		/// Returns the running deferred-verification jobs that share at least one snapshot name
		/// with newJob, ignoring case. Any job type other than
		/// SM_BACKUP_DEFERRED_INTEGRITY_VERIFICATION returns an empty array at once. Errors are
		/// logged, reported and rethrown after m_lockObject is released.
		/// </summary>
		public virtual SMJobEx[] GetRunningDeferredIntegrityVerificationJobsHavingSameSnapShots(SMJobEx newJob)
		{
			string methodName = null;
			List<SMJobEx> retVal = null;
			string message = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::GetRunningDeferredIntegrityVerificationJobsHavingSameSnapShots";
			s_trace.WriteInfo(methodName, "Enter");

			if (newJob == null || newJob.JobData == null)
			{
				throw new ArgumentNullException("newJob or newJob->JobData has null value");
			}

			message = null;
			retVal = new List<SMJobEx>();

			SMVerificationJobEx[] backupJobs = null;
			SMJob backupJob = null;

			// Non-deferred jobs return before any lock is taken.
			if (newJob.JobData.JobType != SMJobType.SM_BACKUP_DEFERRED_INTEGRITY_VERIFICATION)
			{
				return (retVal.ToArray());
			}

			try
			{
				s_trace.WriteInfo(methodName, newJob.JobData);
				Monitor.Enter(m_lockObject);

				// Snapshots are loaded on demand: one GetPreProcessingInfo call when the list is
				// empty. If the list is still empty after it, the result is empty.
				if (newJob.SnapShots.Count == 0)
				{
					newJob.GetPreProcessingInfo();
					if (newJob.SnapShots.Count == 0)
					{
						s_trace.WriteWarning(methodName, newJob.JobData, "This deferred integrity verification job does not have any snapshots.");
						return (retVal.ToArray());
					}
				}

				backupJobs = m_runningVerificationJobs.ToArray();
				
				foreach (SMVerificationJobEx j in backupJobs)
				{
					bool foundSameSnapShot = false;
					s_trace.WriteInfo(methodName, j.JobData);
					backupJob = j.JobData;
					if (j.JobData.JobType != SMJobType.SM_BACKUP_DEFERRED_INTEGRITY_VERIFICATION)
					{
						continue;
					}

					foreach (string snapShot1 in j.SnapShots)
					{
						foreach (string snapShot2 in newJob.SnapShots)
						{
							// For example, new snapshots {"snapA", "snapB"} and a running job with
							// {"SNAPB"} match. The break leaves only the inner loop, so several
							// matches for one job log several lines.
							if (snapShot1.ToLower() == snapShot2.ToLower())
							{
								message = String.Format("\tNew {0} job with JobID={1} and running {2} job with JobID={3} have the same SnapShot {4}.", newJob.JobData.JobType, newJob.JobData.JobID,
									backupJob.JobType, backupJob.JobID, snapShot1);
								s_trace.WriteInfo(methodName, message);
								foundSameSnapShot = true;
								break;
							}
						}

					}

					// The flag makes sure each running job is added at most once, however many
					// snapshots match.
					if (foundSameSnapShot == true)
					{
						retVal.Add(j);
					}
				}
			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
				
				throw e;
			}
			finally
			{
				Monitor.Exit(m_lockObject);
			}

			s_trace.WriteInfo(methodName, "Exit");

			return(retVal.ToArray());
	   }

		/// <summary>
		/// Starts the dispatch thread and the monitor thread, each only if its field is still null,
		/// so repeated calls do not start extra threads. Both are default Thread objects and
		/// therefore foreground threads.
		/// </summary>
		public override void Start()
		{
			string methodName = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::Start";

			s_trace.WriteInfo(methodName, "Enter");

			// The thread field is set before Start is called on it, so a second call to this
			// method sees it as non-null.
			if (m_jobDispatchThread == null)
			{
				s_trace.WriteInfo(methodName, "Create thread object for DispatchQueuedJobs");
				m_jobDispatchThread = new Thread(new ThreadStart(DispatchQueuedJobs));
				s_trace.WriteInfo(methodName, "Start thread object for DispatchQueuedJobs");
				m_jobDispatchThread.Start();
			}

			if (m_monitorUnresponsiveJobThread == null)
			{
				s_trace.WriteInfo(methodName, "Create thread object for MonitorUnresponsiveJob");
				m_monitorUnresponsiveJobThread = new Thread(new ThreadStart(MonitorUnresponsiveJobThreadProc));
				s_trace.WriteInfo(methodName, "Start thread object for MonitorUnresponsiveJob");
				m_monitorUnresponsiveJobThread.Start();
			}

			s_trace.WriteInfo(methodName, "Exit");

		}

		/// <summary>
		/// Adds diagnostic lines to the list from the base class: queue and list sizes, whether
		/// backup and restore are running, the lock states of the five lists, two named system
		/// mutexes, the parent jobs, and the thread state of each running job. An exception ends
		/// the report early. The lines gathered so far are returned, or null if base.GetSystemInfo
		/// itself threw.
		/// </summary>
		public override List<string> GetSystemInfo()
		{
			string methodName = null;
			List<string> retVal = null;
			string message = null;
			Exception e = null;
			bool lockSuccess = false;
			bool jobQueueLocked = false;
			bool runningVerificationJobsLocked = false;
			bool finishedVerificationJobsLocked = false;
			bool runningParentJobListLocked = false;
			bool queuedParentJobListLocked = false;
			bool fullBackupIdleEventSet = false;
			bool restoreIdleEventSet = false;
			bool snapDriveLUNManagementMutexLocked = false;
			bool snapDriveDataRetrievalMutexLocked = false;
			SMVerificationJobEx[] runningJobs = null;
			
			methodName = "SMFW::SMConcurrentVerificationJobMgr::GetSystemInfo";

			s_trace.WriteInfo(methodName, "Enter");

			message = string.Empty;
			
			lockSuccess = false;
			fullBackupIdleEventSet = false;
			restoreIdleEventSet = false;
			SMJobEx localJob = null;

			retVal = null;

			try
			{
				// The lines below are appended to the list the base class returns.
				retVal = base.GetSystemInfo();

				// The format {0,-50} left-aligns each label in 50 characters so that the values
				// line up in a column.
				message = string.Format("{0,-50} : {1}", "Number of jobs in worker job queue", m_jobQueue.Count);
				retVal.Add(message);

				message = string.Format("{0,-50} : {1}", "Number of running jobs", m_runningVerificationJobs.Count);
				retVal.Add(message);

				message = string.Format("{0,-50} : {1}", "Number of finished jobs", m_finishedVerificationJobs.Count);
				retVal.Add(message);

				// full backup thread is running
				fullBackupIdleEventSet = (m_fullBackupIdleEvent.WaitOne(0, false) == false) ? true : false;
				// fullBackupIdleEventSet, assigned just above, is true when the idle event is not
				// signaled, which the line reports as a running backup; the restore check below
				// works the same way.
				message = string.Format("{0,-50} : {1}", "Full backup is running", fullBackupIdleEventSet);
				retVal.Add(message);

				localJob = m_fullBackupJob;
				if (localJob != null)
				{
					message = string.Format("{0,-50} : {1}", "Backup Job ID", localJob.JobData.JobID);
					retVal.Add(message);
				}

				// restore thread is running
				restoreIdleEventSet = (m_restoreIdleEvent.WaitOne(0, false) == false) ? true : false;
				message = string.Format("{0,-50} : {1}", "Restore operation is running", restoreIdleEventSet);
				retVal.Add(message);

				localJob = m_restoreJob;
				if (localJob != null)
				{
					message = string.Format("{0,-50} : {1}", "Restore Job ID", localJob.JobData.JobID);
					retVal.Add(message);
				}

				// object jobQueue is locked
				lockSuccess = Monitor.TryEnter(m_jobQueue);
				if (lockSuccess == true)
				{
					Monitor.Exit(m_jobQueue);
				}

				// TryEnter succeeds and is undone at once when nobody holds the lock, so failure
				// means another thread holds it. Monitor is reentrant, so a lock held by this
				// calling thread shows as unlocked.
				jobQueueLocked = (lockSuccess == false) ? true : false;

				message = string.Format("{0,-50} : {1}", "Object jobQueue is locked", jobQueueLocked);
				retVal.Add(message);

				// object runningVerificationJobs is locked
				lockSuccess = Monitor.TryEnter(m_runningVerificationJobs);
				if (lockSuccess == true)
				{
					Monitor.Exit(m_runningVerificationJobs);
				}

				runningVerificationJobsLocked = (lockSuccess == false) ? true : false;

				message = string.Format("{0,-50} : {1}", "Object runningVerificationJobs is locked", runningVerificationJobsLocked);
				retVal.Add(message);

				// object finishedVerificationJobs is locked
				lockSuccess = Monitor.TryEnter(m_finishedVerificationJobs);
				if (lockSuccess == true)
				{
					Monitor.Exit(m_finishedVerificationJobs);
				}

				finishedVerificationJobsLocked = (lockSuccess == false) ? true : false;

				message = string.Format("{0,-50} : {1}", "Object finishedVerificationJobs is locked", finishedVerificationJobsLocked);
				retVal.Add(message);

				// object runningParentJobList is locked
				lockSuccess = Monitor.TryEnter(m_runningParentJobList);
				if (lockSuccess == true)
				{
					Monitor.Exit(m_runningParentJobList);
				}

				runningParentJobListLocked = (lockSuccess == false) ? true : false;

				message = string.Format("{0,-50} : {1}", "Object runningParentJobList is locked", runningParentJobListLocked);
				retVal.Add(message);

				// object queuedParentJobList is locked
				lockSuccess = Monitor.TryEnter(m_queuedParentJobList);
				if (lockSuccess == true)
				{
					Monitor.Exit(m_queuedParentJobList);
				}

				queuedParentJobListLocked = (lockSuccess == false) ? true : false;

				message = string.Format("{0,-50} : {1}", "Object queuedParentJobList is locked", queuedParentJobListLocked);
				retVal.Add(message);


				// object mutex SnapDrive LUN management is locked
				Mutex snapDriveLUNManagementMutex = new Mutex(false, "LunManagementSynchronization");
				// The named mutex is opened, or created if it does not exist, and probed with a
				// zero timeout. If it was acquired it is released, and the handle is closed either
				// way, so the probe leaves the mutex as it found it.
				lockSuccess = snapDriveLUNManagementMutex.WaitOne(0, false);
				if (lockSuccess == true)
				{
					snapDriveLUNManagementMutex.ReleaseMutex();
				}
				snapDriveLUNManagementMutex.Close();
				snapDriveLUNManagementMutex = null;

				snapDriveLUNManagementMutexLocked = (lockSuccess == false) ? true : false;

				message = string.Format("{0,-50} : {1}", "Mutex SnapDrive Lun Management is locked", snapDriveLUNManagementMutexLocked);
				retVal.Add(message);

				// object mutex SnapDrive Data Retrieval is locked
				Mutex snapDriveDataRetrievalMutex = new Mutex(false, "DataRetrievalSynchronization");
				lockSuccess = snapDriveDataRetrievalMutex.WaitOne(0, false);
				if (lockSuccess == true)
				{
					snapDriveDataRetrievalMutex.ReleaseMutex();
				}
				snapDriveDataRetrievalMutex.Close();
				snapDriveDataRetrievalMutex = null;

				snapDriveDataRetrievalMutexLocked = (lockSuccess == false) ? true : false;

				message = string.Format("{0,-50} : {1}", "Mutex SnapDrive Data Retrieval is locked", snapDriveDataRetrievalMutexLocked);
				retVal.Add(message);

				// Parent job list
				message = string.Format("{0,-50} :", "Current parent jobs");
				retVal.Add(message);

				// The parent lists are enumerated without their locks; a concurrent change would
				// throw, and the catch block would end the report there.
				foreach (SMJobEx job in m_runningParentJobList)
				{
					message = string.Format("                              Source Server={0}, JobID={1}, JobType={2}, JobState={3}", 
						job.JobData.ProductionSnapManagerServer, job.JobData.JobID, job.JobData.JobType, job.JobData.JobStatus);
					retVal.Add(message);
				}

				foreach (SMJobEx job in m_queuedParentJobList)
				{
					message = string.Format("                              Source Server={0}, JobID={1}, JobType={2}, JobState={3}",
						job.JobData.ProductionSnapManagerServer, job.JobData.JobID, job.JobData.JobType, job.JobData.JobStatus);
					retVal.Add(message);
				}

				// Job thread status
				message = string.Format("{0,-50} :", "Current running job threads");
				retVal.Add(message);

				// RunningThread may be null, and then "none" is printed. The casts to object let
				// both branches of each conditional share one type.
				runningJobs = m_runningVerificationJobs.ToArray();
				foreach (SMVerificationJobEx j in runningJobs)
				{
					message = string.Format("                              JobType={0}, JobID={1}, JobState={2}, ThreadID={3}, ThreadState={4}, IsAlive={5}",
						j.JobData.JobType, j.JobData.JobID, j.JobData.JobStatus, (j.RunningThread != null) ? (object)j.RunningThread.ManagedThreadId : "none", (j.RunningThread != null) ? (object)j.RunningThread.ThreadState : "none", (j.RunningThread != null) && j.RunningThread.IsAlive);
					retVal.Add(message);
				}

			} // end try
			catch (Exception ex)
			{
				// The exception is kept but not traced, and the report returns whatever was built.
				e = ex;
			}

			s_trace.WriteInfo(methodName, "Exit");

			return (retVal);
		}


		/// <summary>
		/// Appends a finished job, trimming the oldest entries so the list never grows past
		/// MaximumFinishedJobsRetention. It takes no lock of its own, and SetRunningJobFinished
		/// calls it while holding m_finishedVerificationJobs.
		/// </summary>
		public override void AddFinishedJob(SMJobEx job)
		{
			int iJob = 0;
			int i = 0;
			string methodName = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::AddFinishedJob";

			s_trace.WriteInfo(methodName, "Enter");

			// A null job is ignored.
			if (job == null)
			{
				return;
			}

			// With a retention of zero or less, finished jobs are not recorded at all.
			if (m_concurrentJobMgrConfiguration.MaximumFinishedJobsRetention > 0)
			{
				if (m_finishedVerificationJobs.Count >= m_concurrentJobMgrConfiguration.MaximumFinishedJobsRetention)
				{
					// This removes enough entries from the front to leave room for one more. With
					// a limit of 100 and 100 entries, one is removed; with 103 entries after the
					// limit was lowered, four are removed, leaving 99.
					iJob = m_finishedVerificationJobs.Count - m_concurrentJobMgrConfiguration.MaximumFinishedJobsRetention + 1;
					for (i = 0; i < iJob; i++)
					{
						m_finishedVerificationJobs.RemoveAt(0);
					}
				}

				// A job already present is not added again, but the trimming above has already
				// happened.
				if (!m_finishedVerificationJobs.Contains(job))
				{
					m_finishedVerificationJobs.Add(job);
				}

				s_trace.WriteInfo(methodName, "Exit");
			}

		}


		/// <summary>
		/// Records the parent of newJob, or newJob itself when it has no parent, in the queued or
		/// running parent list. It returns true only when an entry was added. A parent already in
		/// either list is not added again; if newJob is a child, the parent's
		/// LastChildJobSubmissionTime is refreshed instead and false is returned. Both parent locks
		/// are held throughout.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool AddRunningParentJob(SMJobEx newJob)
		{
			bool retVal = false;
			SMJobEx runingParentJob = null;

			string methodName = null;
			Exception e = null;
			bool existed = false;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::AddRunningParentJob";

			retVal = false;
			runingParentJob = null;

			SMJobEx queuedParentJob = null;

			try
			{
				Monitor.Enter(m_runningParentJobList);

				s_trace.WriteInfo(methodName, "Lock runningParentJobLis");

				Monitor.Enter(m_queuedParentJobList);
				s_trace.WriteInfo(methodName, "Lock queuedParentJobList");

				s_trace.WriteInfo(methodName, newJob.JobData);

				// A top-level job acts as its own parent entry.
				if (newJob.ParentJob != null)
				{
					runingParentJob = newJob.ParentJob;
				}
				else
				{
					runingParentJob = newJob;
				}

				existed = false;

				// Check if the parent job is already in running job queue, update new status 
				foreach (SMJobEx job in m_runningParentJobList)
				{
					queuedParentJob = job;
					if (queuedParentJob.JobData.JobID == runingParentJob.JobData.JobID
						&& queuedParentJob.JobData.ProductionSnapManagerServer.ToLower() == runingParentJob.JobData.ProductionSnapManagerServer.ToLower())
					{
						existed = true;
						break;
					}
				}

				// Repeated parents return false, so the true result marks the first child that
				// introduced the parent.
				if (existed == true)
				{
					s_trace.WriteInfo(methodName, queuedParentJob.JobData, "Update LastChildJobSubmissionTime");
					if (newJob.ParentJob != null)
					{
						s_trace.WriteInfo(methodName, runingParentJob.JobData, "Update LastChildJobSubmissionTime");
						DateTime curTime = DateTime.Now;
						queuedParentJob.JobData.LastChildJobSubmissionTime = curTime;
					}

					retVal = false;
					return (retVal);
				}


				// Check if the parent job is already in queued job queue, update new status 
				existed = false;
				foreach (SMJobEx j in m_queuedParentJobList)
				{
					queuedParentJob = j;
					if (queuedParentJob.JobData.JobID == runingParentJob.JobData.JobID
						&& queuedParentJob.JobData.ProductionSnapManagerServer.ToLower() == runingParentJob.JobData.ProductionSnapManagerServer.ToLower())
					{
						existed = true;
						break;
					}
				}

				if (existed == true)
				{
					s_trace.WriteInfo(methodName, queuedParentJob.JobData, "Update LastChildJobSubmissionTime");
					if (newJob.ParentJob != null)
					{
						s_trace.WriteInfo(methodName, runingParentJob.JobData, "Update LastChildJobSubmissionTime");
						DateTime curTime = DateTime.Now;
						queuedParentJob.JobData.LastChildJobSubmissionTime = curTime;
					}

					retVal = false;
					return (retVal);
				}
				  
				
				// Remote parents always go to the queued list with a fresh submission time,
				// whatever status they arrived with. CanRunParentJob later moves them to running.
				if (runingParentJob.JobData.ProductionServerHost.ToLower() != Dns.GetHostName().ToLower())
				{
					// This is a foreign job.
					s_trace.WriteInfo(methodName, runingParentJob.JobData, "add parent job to queuedParentJobList");
					runingParentJob.JobData.JobStatus = SMJobStatus.SM_STATUS_QUEUED;
					DateTime curTime = DateTime.Now;
					runingParentJob.JobData.SubmissionTime = curTime;
					// Start and complete times are set to the date in DateTime_MAX until the
					// parent actually runs and finishes.
					DateTime DateTime_MAX = new DateTime(9999, 12, 31);
					runingParentJob.JobData.StartTime = DateTime_MAX;
					runingParentJob.JobData.CompleteTime = DateTime_MAX;
					m_queuedParentJobList.Add(runingParentJob);
					retVal = true;
				}
				else   // Else it is a local job
				{
					// A local parent is placed according to its current status. Statuses other
					// than queued or running add nothing and return false.
					if (runingParentJob.JobData.JobStatus == SMJobStatus.SM_STATUS_QUEUED)
					{
						// Add to queuedParentJobList
						if (!m_queuedParentJobList.Contains(runingParentJob))
						{
							m_queuedParentJobList.Add(runingParentJob);
							retVal = true;
						}
					}
					else
						// Add to runningParentJobList
						if (runingParentJob.JobData.JobStatus == SMJobStatus.SM_STATUS_RUNNING)
						{
							if (!m_runningParentJobList.Contains(runingParentJob))
							{
								m_runningParentJobList.Add(runingParentJob);
								retVal = true;
							}
						}
				}
			
			}
			catch (Exception exception)
			{

				e = exception;
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}
			finally
			{
				s_trace.WriteInfo(methodName, "Unlock queuedParentJobList");
				Monitor.Exit(m_queuedParentJobList);

				s_trace.WriteInfo(methodName, "Unlock runningParentJobLis");
				Monitor.Exit(m_runningParentJobList);
			}

			return (retVal);
		}

		/// <summary>
		/// Decides whether newJob's parent may run, and admits it from the queued parent list when
		/// there is room. It returns true if the parent is already running, or if it sits within
		/// the first idle slots of the queued list. Both parent locks are held. Nested calls to
		/// CancelParentChildJobs and OnParentJobStatusChanged re-enter them, which Monitor allows
		/// on the same thread.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool CanRunParentJob(SMJobEx newJob)
		{
			const bool conWaitForResourceAvailable = true;
			bool retVal = false;

			SMJobEx runningParentJob = null;

			string methodName = null;
			int runningThreads = 0;
			int idleThread = 0;
			int jobQueuePos = -1;
			Exception e = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::CanRunParentJob";

			retVal = false;
			runningParentJob = null;
			bool runningParentJobLock = false;
			bool queuedParentJobLock = false;

			SMJobEx job = null;

			try
			{

				// While the base reports shutdown in progress, the caller polls every 300 ms
				// before taking any lock.
				while (SMJobMgr.m_shuttingDown == conWaitForResourceAvailable)
				{
					Thread.Sleep(300);
				}

				// Each lock flag is set right after its Enter, so the finally block exits only the
				// locks actually taken.
				Monitor.Enter(m_runningParentJobList);
				runningParentJobLock = true;

				s_trace.WriteInfo(methodName, "Lock runningParentJobLis");

				Monitor.Enter(m_queuedParentJobList);
				queuedParentJobLock = true;

				s_trace.WriteInfo(methodName, "Lock queuedParentJobList");

				s_trace.WriteInfo(methodName, newJob.JobData);

				if (newJob.ParentJob != null)
				{
					runningParentJob = newJob.ParentJob;
				}
				else
				{
					runningParentJob = newJob;
				}

				// Check if the parent job is already in running parent job queue
				runningThreads = 0;
				retVal = false;
				foreach (SMJobEx j in m_runningParentJobList)
				{
					job = j;
					s_trace.WriteInfo(methodName, job.JobData, "iterating runningParentJobs");

					// Reaching MaxConcurrentRunningJobs entries without a match means no slot is
					// free. The loop stops with false, and the admission test below fails because
					// runningThreads is below Count.
					if (runningThreads >= Configuration.MaxConcurrentRunningJobs)
					{
						retVal = false;
						break;
					}
					
					// A match means the parent already holds a running slot, so the child may run.
					if (runningParentJob.JobData.JobID == job.JobData.JobID 
						&& runningParentJob.JobData.ProductionSnapManagerServer.ToLower() == job.JobData.ProductionSnapManagerServer.ToLower())
					{
						retVal = true;
						break;
					}
					else
					{
						bool bJobAlive = false;
						// input: running parent job. Verify alive job if the job is in remote server
						if (runningParentJob.JobData.ProductionServerHost.ToLower() != Dns.GetHostName().ToLower())
						{
							// Remote parents are pinged at most once per PingRemoteJobInterval
							// seconds. With an interval of 60, a parent last pinged 90 s ago is
							// pinged, and one pinged 30 s ago is not.
							if (((TimeSpan)(DateTime.Now - runningParentJob.LastPingTime)).TotalSeconds > Configuration.PingRemoteJobInterval)
							{
								// The ping concerns newJob's parent, not the list entry being
								// iterated.
								bJobAlive = PingRemoteJob(runningParentJob.JobData.ProductionSnapManagerServer, runningParentJob.JobData.JobID);
								// If job does not alive, move it to non queued parent job if it is in queued parent job queue.
								if (bJobAlive == false)
								{
									s_trace.WriteError(methodName, runningParentJob.JobData, "remove this remote job from running parent job queue since ping job failed");
									runningParentJob.JobData.JobStatus = SMJobStatus.SM_STATUS_FAILED;
									DateTime curTime = DateTime.Now;
									runningParentJob.JobData.CompleteTime = curTime;
									runningParentJob.JobData.ErrorDescription = "This job is not alive in the source backup server";
									// A parent that fails the ping has its children cancelled, and
									// OnParentJobStatusChanged then removes it from whichever
									// parent list holds it.
									CancelParentChildJobs(runningParentJob.JobData.ProductionSnapManagerServer, runningParentJob.JobData.JobID);
									OnParentJobStatusChanged(runningParentJob.JobData);
								}

								// The ping time is updated whether the ping succeeded or failed.
								runningParentJob.LastPingTime = DateTime.Now;
							}
						}
					}

					runningThreads++;
				}
				
				
				// If running job list count < maximun allowed jobs
				if (runningThreads >= m_runningParentJobList.Count
					&& m_runningParentJobList.Count < Configuration.MaxConcurrentRunningJobs)
				{
					// can run job
					idleThread = Configuration.MaxConcurrentRunningJobs - m_runningParentJobList.Count;
					// Only reached when the loop visited every entry without a match. For example,
					// with a maximum of 4 and 1 running parent, idleThread is 3, so the parent is
					// admitted from queued position 0, 1 or 2 but not 3.
					jobQueuePos = GetParentJobQueuePosition(runningParentJob);

					if ((jobQueuePos >= 0) && (idleThread > jobQueuePos) )
					{
						// Remove the parent job from queued job manager and put it into running job manager
						job = m_queuedParentJobList[jobQueuePos];
						// The entry is moved from queued to running only if Remove succeeds. A
						// remote parent also becomes running with a start time, while a local
						// parent keeps its status.
						if (m_queuedParentJobList.Remove(job))
						{
							// change status to be remote running
							if (job.JobData.ProductionServerHost.ToLower() != Dns.GetHostName().ToLower())
							{
								job.JobData.JobStatus = SMJobStatus.SM_STATUS_RUNNING;
								DateTime curTime = DateTime.Now;
								job.JobData.StartTime = curTime;
							}
							m_runningParentJobList.Add(job);
							s_trace.WriteInfo(methodName, job.JobData, "add job to parentJobList");
							retVal = true;
						}
					}
				}
			}
			catch (Exception exception)
			{
				e = exception;
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}
			finally
			{
				// Locks are released in the reverse of the order they were taken.
				if (queuedParentJobLock == true)
				{
					s_trace.WriteInfo(methodName, "Unlock queuedParentJobList");
					Monitor.Exit(m_queuedParentJobList);
					queuedParentJobLock = false;
				}

				if (runningParentJobLock == true)
				{
					s_trace.WriteInfo(methodName, "Unlock runningParentJobLis");
					Monitor.Exit(m_runningParentJobList);
					runningParentJobLock = false;
				}
			}

			s_trace.WriteInfo(methodName, String.Format("return value {0}",retVal));
			return (retVal);
		}

		/// <summary>
		/// Applies the status in job to the matching parent entry, found by ID and server with case
		/// ignored, looking in the queued list first and then the running list. A cancelled,
		/// succeeded or failed status removes the entry and sets m_newVerificationJobEvent; any
		/// other status is simply copied onto the entry. Remote parents that end are also stamped
		/// and added to the finished list.
		/// </summary>
		public virtual void OnParentJobStatusChanged(SMJob job)
		{

			string methodName = null;
			SMJobEx parentJob = null;
			SMJobEx runningParentJob = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::OnParentJobStatusChanged";

			s_trace.WriteInfo(methodName, "Enter");

			parentJob = null;

			bool jobFound = false;
			Exception e = null;

			try
			{
				// Same lock order as AddRunningParentJob and CanRunParentJob: running parents
				// first, then queued parents.
				Monitor.Enter(m_runningParentJobList);
				s_trace.WriteInfo(methodName, "Lock runningParentJobLis");

				Monitor.Enter(m_queuedParentJobList);
				s_trace.WriteInfo(methodName, "Lock queuedParentJobList");

				s_trace.WriteInfo(methodName, job);

				// Search queued parent job
				foreach (SMJobEx j in m_queuedParentJobList)
				{
					// The jobFound flag makes the running list be searched only when no queued
					// entry matched.
					parentJob = j;
					if (job.JobID == parentJob.JobData.JobID && job.ProductionSnapManagerServer.ToLower() == parentJob.JobData.ProductionSnapManagerServer.ToLower())
					{
						jobFound = true;
						s_trace.WriteInfo(methodName, job, "Found job in queuedParentJob list");
						if (job.JobStatus == SMJobStatus.SM_STATUS_CANCELED
							|| job.JobStatus == SMJobStatus.SM_STATUS_SUCCEEDED
							|| job.JobStatus == SMJobStatus.SM_STATUS_FAILED)
						{
							// Removing the entry frees its place, and the Set lets one waiting
							// thread react to the change.
							m_queuedParentJobList.Remove(parentJob);
							m_newVerificationJobEvent.Set();
							s_trace.WriteInfo(methodName, job, "remove parent from queuedParentJobList");

							// add parent job to finished job list
							if (parentJob.JobData.ProductionServerHost.ToLower() != Dns.GetHostName().ToLower())
							{
								// Only remote parents are recorded as finished here; a local
								// parent is only removed.
								DateTime curTime = DateTime.Now;
								parentJob.JobData.CompleteTime = curTime;
								parentJob.JobData.JobStatus = job.JobStatus;
								AddFinishedJob(parentJob);
							}
						}
						else
						{
							parentJob.JobData.JobStatus = job.JobStatus;
						}

						// The loop is left right after a possible Remove, before the enumerator
						// would advance over the changed list.
						break;
					}
				}

				// Search running parent job
				if (jobFound == false)
				{
					// Same handling for running parents, except that the final status goes through
					// SetJobStatus rather than a direct assignment.
					foreach (SMJobEx j in m_runningParentJobList)
					{
						runningParentJob = j;
						if (job.JobID == runningParentJob.JobData.JobID && job.ProductionSnapManagerServer.ToLower() == runningParentJob.JobData.ProductionSnapManagerServer.ToLower())
						{
							s_trace.WriteInfo(methodName, job, "Found job in runningParentJobs list");
							if (job.JobStatus == SMJobStatus.SM_STATUS_CANCELED
								|| job.JobStatus == SMJobStatus.SM_STATUS_SUCCEEDED
								|| job.JobStatus == SMJobStatus.SM_STATUS_FAILED)
							{
								// Removing a running parent frees one of the
								// MaxConcurrentRunningJobs slots that CanRunParentJob counts.
								m_runningParentJobList.Remove(runningParentJob);
								m_newVerificationJobEvent.Set();
								s_trace.WriteInfo(methodName, job, "remove parent from runningParentJobs");

								// add parent job to finished job list
								if (runningParentJob.JobData.ProductionServerHost.ToLower() != Dns.GetHostName().ToLower())
								{
									DateTime curTime = DateTime.Now;
									runningParentJob.JobData.CompleteTime = curTime;
									runningParentJob.SetJobStatus(job.JobStatus);
									AddFinishedJob(runningParentJob);
								}
							}
							else
							{
								runningParentJob.JobData.JobStatus = job.JobStatus;
							}

							break;
						}
					}
				}

			}
			catch (Exception exception)
			{

				e = exception;
				s_trace.WriteException(methodName, e);
			}
			finally
			{
				s_trace.WriteInfo(methodName, "Unlock queuedParentJobList");
				Monitor.Exit(m_queuedParentJobList);

				s_trace.WriteInfo(methodName, "Unlock runningParentJobLis");
				Monitor.Exit(m_runningParentJobList);
			}

			s_trace.WriteInfo(methodName, "Exit");
		}

		/// <summary>
		/// Moves a queued parent to newPos and returns its new index, or -1 when newPos is
		/// negative, the job is not queued, or an error occurs. For example, moving A to 5 in [A,
		/// B, C] leaves [B, C, A] and returns 2. The move is reported through OnJobPriorityChanged.
		/// </summary>
		public Int32 MoveQueuedParentJob(string productionServer, Int32 jobID, Int32 newPos)
		{
			string methodName = null;
			SMJobEx smJob = null;
			Int32 retVal = -1;
			Int32 foundPos = 0;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::MoveQueuedParentJob";

			s_trace.WriteInfo(methodName, "Enter");

			foundPos = 0;

			smJob = null;

			// A negative position is rejected before the lock is taken.
			if (newPos < 0)
			{
				s_trace.WriteError(methodName, String.Format("Invalid position {0} for job productionServer={1}, jobID={2}", newPos, productionServer, jobID));
				return (-1);
			}

			Exception e = null;
			try
			{
				s_trace.WriteInfo(methodName, "Lock queuedParentJobList");
				Monitor.Enter(m_queuedParentJobList);

				foundPos = 0;
				// foundPos counts the entries before the match. When nothing matches it ends equal
				// to Count, and smJob then holds the last entry, which the check below keeps from
				// being moved.
				foreach (SMJobEx job in m_queuedParentJobList)
				{
					smJob = job;
					// Check job id is in queue
					if (smJob.JobData.JobID == jobID && smJob.JobData.ProductionSnapManagerServer.ToLower() == productionServer.ToLower())
					{
						break;
					}

					foundPos++;
				}

				// Only a real match passes this test.
				if (foundPos < m_queuedParentJobList.Count)
				{
					if (m_queuedParentJobList.Remove(smJob))
					{
						// newPos is clamped against the count after removal, so inserting at the
						// end is the largest possible move.
						if (newPos > m_queuedParentJobList.Count)
						{
							newPos = m_queuedParentJobList.Count;
						}
						m_queuedParentJobList.Insert(newPos, smJob);

						s_trace.WriteInfo(methodName, smJob.JobData, String.Format("Moved parent job to new queue position {0}", newPos));
						s_events.OnJobPriorityChanged(smJob.JobData.JobType, smJob.JobData.JobID, newPos);
						retVal = newPos;
						return (retVal);
					}
				}
			}
			catch (Exception ex)
			{
				e = ex;
				s_trace.WriteException(methodName, e);
			}
			finally
			{
				s_trace.WriteInfo(methodName, "Unlock queuedParentJobList");
				Monitor.Exit(m_queuedParentJobList);
			}

			s_trace.WriteInfo(methodName, "Exit");

			return (-1);
		}

		/// <summary>
		/// Calls Thread.Abort on the live thread of the first running verification job, or else
		/// running parent, that matches the server and ID. It returns true only if Abort was
		/// called. Matches whose thread is dead or null are only traced, and the search goes on.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool AbortRunningJob(string server, int jobID)
		{
			string methodName = null;
			bool jobFound = false;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::AbortRunningJob";
			s_trace.WriteInfo(methodName, "Enter");

			jobFound = false;

			SMVerificationJobEx[] runningVerificationJobs = null;
			SMJobEx[] runningParentJobs = null;
			runningVerificationJobs = null;

			SMVerificationJobEx job = null;
			SMJobEx runningParentJob = null;

			Exception e = null;

			try
			{
				// Works on a snapshot without taking the list lock.
				runningVerificationJobs = m_runningVerificationJobs.ToArray();

				foreach (SMVerificationJobEx j in runningVerificationJobs)
				{
					job = j;
					if (job.JobData.ProductionSnapManagerServer.ToLower() == server.ToLower() && job.JobData.JobID == jobID)
					{
						// Jobs without a thread are skipped without any trace.
						if (job.RunningThread != null)
						{
							if (job.RunningThread.IsAlive == true)
							{
								s_trace.WriteError(methodName, job.JobData, "Abort the job's running thread (This operation is for testing purpose only).");
								job.RunningThread.Abort();
								jobFound = true;
								break;
							}
							else
							{
								s_trace.WriteError(methodName, job.JobData, "Canceling running job which the thread is not alive");
							}
						}
					}
				}

				// Parent jobs are searched only when no verification job thread was aborted.
				if (jobFound == false)
				{
					runningParentJobs = m_runningParentJobList.ToArray();
					foreach (SMJobEx j in runningParentJobs)
					{
						runningParentJob = j;
						if (runningParentJob.JobData.ProductionSnapManagerServer.ToLower() == server.ToLower() && runningParentJob.JobData.JobID == jobID)
						{
							if (runningParentJob.RunningThread != null)
							{
								if (runningParentJob.RunningThread.IsAlive == true)
								{
									s_trace.WriteError(methodName, runningParentJob.JobData, "Abort the job's running thread (This operation is for testing purpose only).");
									runningParentJob.RunningThread.Abort();
									jobFound = true;
									break;
								}
								else
								{
									s_trace.WriteError(methodName, runningParentJob.JobData, "Canceling running job which the thread is not alive");

								}
							}
						}
					}
				}
			}
			catch (Exception exception)
			{
				e = exception;
				s_trace.WriteException(methodName, e);
			}

			s_trace.WriteInfo(methodName, "Exit");

			return (jobFound);
		}

		/// <summary>
		/// Shuts down the base first and then cancels every queued and running verification job. If
		/// the base throws, the cancellation is skipped and the exception is only traced.
		/// </summary>
		public override void Shutdown()
		{
			string methodName = null;
			Exception e = null;
			ManualResetEvent shutdownEvent = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::Shutdown";
			s_trace.WriteInfo(methodName, "Enter");


			shutdownEvent = null;

			try
			{
				// Whatever the base shutdown does runs before the jobs here are cancelled.
				base.Shutdown();

				CancelAllVerificationJobs();
			}
			catch (Exception exception)
			{
				e = exception;
				s_trace.WriteException(methodName, e);
			}

			s_trace.WriteInfo(methodName, "Exit");

		}

		/// <summary>
		/// One monitoring pass. It cancels running verification jobs whose thread is null or no
		/// longer alive, then pings remote parents in the queued and then running parent lists that
		/// are due for a ping, and fails those that do not answer. If stateInfo is a
		/// List&lt;string&gt;, the messages are also appended to it; any other type throws on the
		/// cast and ends the pass in the catch block.
		/// </summary>
		public void MonitorAndCleanupUnresponsiveJobs(object stateInfo)
		{
			string methodName = null;
			SMVerificationJobEx[] runningVerificationJobs = null;
			string message = null;
			
			methodName = "SMFW::SMConcurrentVerificationJobMgr::MonitorAndCleanupUnresponsiveJobs";

			s_trace.WriteInfo(methodName, "Enter");


			runningVerificationJobs = null;
			message = string.Empty;

			SMJobEx[] parentJobs = null;
			SMJobEx parentjob = null;
			SMVerificationJobEx job = null;
			List<string> debugStatus = null;

			bool bJobAlive;
			try
			{
				// The periodic thread passes null, so in that case the messages only go to the
				// trace.
				if (stateInfo != null)
				{
					debugStatus = (List<string>)stateInfo;
				}

				runningVerificationJobs = m_runningVerificationJobs.ToArray();

				foreach (SMVerificationJobEx j in runningVerificationJobs)
				{
					job = j;

					message = String.Format("{0} job JobID={1} JobStatus={2} is running in Thread {3} with ThreadState={4}", job.JobData.JobType, job.JobData.JobID, job.JobData.JobStatus, (job.RunningThread != null) ? (object)job.RunningThread.ManagedThreadId : "none", (job.RunningThread != null) ? (object)job.RunningThread.ThreadState : "none");
					s_trace.WriteInfo(methodName, message);
					if (debugStatus != null)
					{
						debugStatus.Add(message);
					}
					// A job whose thread is missing or has ended cannot finish by itself, so
					// CancelJob is called for it.
					if (job.RunningThread == null || job.RunningThread.IsAlive == false)
					{
						message = String.Format("Cancel {0} job (JobID={1}, JobState={2}) which thread {3} has state {4}.", job.JobData.JobType, job.JobData.JobID, job.JobData.JobStatus, (job.RunningThread != null) ? (object)job.RunningThread.ManagedThreadId : "none", (job.RunningThread != null) ? (object)job.RunningThread.ThreadState : "none");
						if (debugStatus != null)
						{
							debugStatus.Add(message);
						}

						s_trace.WriteError(methodName, job.JobData, message);
						job.CancelJob();
					}
				}

				// The iteration uses an array copy, because OnParentJobStatusChanged below can
				// remove entries from the live list.
				parentJobs = m_queuedParentJobList.ToArray();
				foreach (SMJobEx j in parentJobs)
				{
					parentjob = j;
					s_trace.WriteInfo(methodName, parentjob.JobData, "iterating queuedParentJob");

					bJobAlive = false;
					if (parentjob.JobData.ProductionServerHost.ToLower() != Dns.GetHostName().ToLower())
					{
						// The interval is in seconds. For example, with PingRemoteJobInterval 60,
						// a parent last pinged 61 s ago is pinged now.
						if (((TimeSpan)(DateTime.Now - parentjob.LastPingTime)).TotalSeconds > Configuration.PingRemoteJobInterval)
						{
							s_trace.WriteInfo(methodName, parentjob.JobData, "ping this job");
							bJobAlive = PingRemoteJob(parentjob.JobData.ProductionSnapManagerServer, parentjob.JobData.JobID);
							if (bJobAlive == false)
							{
								message = s_trace.WriteError(methodName, parentjob.JobData, "remove this remote job from queued parent job queue since ping job failed");
								if (debugStatus != null)
								{
									debugStatus.Add(message);
								}

								parentjob.JobData.JobStatus = SMJobStatus.SM_STATUS_FAILED;
								DateTime curTime = DateTime.Now;
								parentjob.JobData.CompleteTime = curTime;
								parentjob.JobData.ErrorDescription = "This job is not alive in the source backup server";
								CancelParentChildJobs(parentjob.JobData.ProductionSnapManagerServer, parentjob.JobData.JobID);
								OnParentJobStatusChanged(parentjob.JobData);
							}

							// Updated after every ping, successful or not, so the next ping waits
							// a full interval.
							parentjob.LastPingTime = DateTime.Now;
						}
					}

				}


				// search for running jobs
				parentJobs = m_runningParentJobList.ToArray();
				// The same check applied to running remote parents; a failure frees their running
				// slot through OnParentJobStatusChanged.
				foreach (SMJobEx j in parentJobs)
				{
					parentjob = j;
					s_trace.WriteInfo(methodName, parentjob.JobData, "iterating runningParentJobs");

					bJobAlive = false;
					if (parentjob.JobData.ProductionServerHost.ToLower() != Dns.GetHostName().ToLower())
					{
						if (((TimeSpan)(DateTime.Now - parentjob.LastPingTime)).TotalSeconds > Configuration.PingRemoteJobInterval)
						{
							s_trace.WriteInfo(methodName, parentjob.JobData, "ping this job");
							bJobAlive = PingRemoteJob(parentjob.JobData.ProductionSnapManagerServer, parentjob.JobData.JobID);
							if (bJobAlive == false)
							{
								message = s_trace.WriteError(methodName, parentjob.JobData, "remove this remote job from running parent job queue since ping job failed");
								if (debugStatus != null)
								{
									debugStatus.Add(message);
								}

								parentjob.JobData.JobStatus = SMJobStatus.SM_STATUS_FAILED;
								DateTime curTime = DateTime.Now;
								parentjob.JobData.CompleteTime = curTime;
								parentjob.JobData.ErrorDescription = "This job is not alive in the source backup server";
								CancelParentChildJobs(parentjob.JobData.ProductionSnapManagerServer, parentjob.JobData.JobID);
								OnParentJobStatusChanged(parentjob.JobData);
							}

							parentjob.LastPingTime = DateTime.Now;
						}

					}
				}
			}
			catch (Exception e)
			{
				s_trace.WriteException(methodName, e);
			}

			s_trace.WriteInfo(methodName, "Exit");
		}

		/// <summary>
		/// Always reports true here, without checking any job.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected override bool IsVerificationJobRunningOnProductionVolumes()
		{
			string methodName = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::IsVerificationJobRunningOnProductionVolumes";

			s_trace.WriteInfo(methodName, "Enter");

			s_trace.WriteInfo(methodName, "Exit");

			{
				return (true);
			}

		}

		/// <summary>
		/// Always reports true here, without checking any job.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected override bool IsVerificationJobRunningOnSnapMirrorDestinationVolumes()
		{
			
			string methodName = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::IsVerificationJobRunningOnSnapMirrorDestinationVolumes";

			s_trace.WriteInfo(methodName, "Enter");

			s_trace.WriteInfo(methodName, "Exit");

			{
				return (true);
			}
		}
		
		/// <summary>
		/// Returns true as soon as a running job of type SM_BACKUP_DEFERRED_INTEGRITY_VERIFICATION
		/// is found in a snapshot of the running list.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool IsAnyDeferredIntegrityVerificationJobRunning()
		{
			string methodName = null;
			SMVerificationJobEx[] localRunningVerificationJobs = null;
			SMVerificationJobEx job = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::IsAnyDeferredIntegrityVerificationJobRunning";

			s_trace.WriteInfo(methodName, "Enter");

			localRunningVerificationJobs = m_runningVerificationJobs.ToArray();
			foreach (SMVerificationJobEx j in localRunningVerificationJobs)
			{
				job = j;
				if (job.JobData.JobType == SMJobType.SM_BACKUP_DEFERRED_INTEGRITY_VERIFICATION)
				{
					return (true);
				}
			}

			s_trace.WriteInfo(methodName, "Exit");

			return (false);
		}

		/// <summary>
		/// Moves a job that has finished from the running list, or failing that from the queue,
		/// into the finished list, then raises OnJobFinished. Under m_lockObject, only cancelled,
		/// succeeded or failed statuses are accepted. Any other status and any move failure are
		/// traced and reported here but never reach the caller.
		/// </summary>
		protected void SetRunningJobFinished(int jobID, string backupServer, SMJobStatus jobStatus)
		{
			string methodName = null;
			SMVerificationJobEx job = null;
			string message = null;
			Exception e = null;
			SMVerificationJobEx runningJob = null;
			Exception jobMoveException = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::SetRunningJobFinished";

			s_trace.WriteInfo(methodName, "Enter");

			job = null;

			try
			{

				Monitor.Enter(m_lockObject);
				{

					// A non-final status goes to the else branch, whose ArgumentException is
					// caught by the outer catch block of this method.
					if (jobStatus == SMJobStatus.SM_STATUS_CANCELED
						|| jobStatus == SMJobStatus.SM_STATUS_SUCCEEDED
						|| jobStatus == SMJobStatus.SM_STATUS_FAILED)
					{
						// Move the job to finished job queue
						try
						{
							runningJob = null;

							s_trace.WriteInfo(methodName, "Lock runningVerificationJobs");
							// The running and finished lists are both locked, so a job is never
							// seen in neither list or in both while it moves.
							Monitor.Enter(m_runningVerificationJobs);

							s_trace.WriteInfo(methodName, "Lock finishedVerificationJobs");
							Monitor.Enter(m_finishedVerificationJobs);


							for (int i = 0; i < m_runningVerificationJobs.Count; i++)
							{
								runningJob = m_runningVerificationJobs[i];
								// String.Compare with ignoreCase true matches servers
								// case-insensitively, for example "SRV" and "srv".
								if (runningJob.JobData.JobID == jobID && String.Compare(runningJob.JobData.ProductionSnapManagerServer, backupServer, true) == 0)
								{
									// One semaphore count is returned for each job removed from
									// the running list; the queue path below releases none.
									m_currentVerificationPoolSemaphore.Release();
									job = runningJob;

									m_runningVerificationJobs.RemoveAt(i);
									AddFinishedJob(runningJob);

									s_trace.WriteInfo(methodName, job.JobData, "job is removed from m_runningVerificationJobs");
									break;
								}
							}

						}
						catch (Exception exception)
						{
							jobMoveException = exception;
							message = String.Format("Exception occurred when moving job from running job queue to finished job list with error message : {0}.", jobMoveException.Message);
							s_trace.WriteError(methodName, message);

							if (job != null)
							{
								s_trace.WriteException(methodName, job.JobData, jobMoveException);
							}
							else
							{
								s_trace.WriteException(methodName, jobMoveException);
							}

							s_events.OnInvalidOperation(methodName, jobMoveException.Message);

							throw jobMoveException;
						}
						finally
						{
							s_trace.WriteInfo(methodName, "Unlock finishedVerificationJobs");
							Monitor.Exit(m_finishedVerificationJobs);

							s_trace.WriteInfo(methodName, "Unlock runningVerificationJobs");
							Monitor.Exit(m_runningVerificationJobs);
						}

						// A job not found among the running jobs may have been cancelled while
						// still queued, so the queue is checked next, by JobID only.
						if (job == null)
						{
							// The job could be canceled before put into running queue, move it from queued job queue to finished job queue.
							SMJobEx queuedJob = null;
							try
							{
								queuedJob = null;

								s_trace.WriteInfo(methodName, "Lock jobQueue");
								Monitor.Enter(m_jobQueue);

								s_trace.WriteInfo(methodName, "Lock finishedVerificationJobs");
								Monitor.Enter(m_finishedVerificationJobs);

								// DequeueJobByJobID removes the job from the queue, so it cannot
								// be dispatched after it has been recorded as finished.
								queuedJob = m_jobQueue.DequeueJobByJobID(jobID);

								if (queuedJob != null)
								{
									AddFinishedJob(queuedJob);
									job = (SMVerificationJobEx)queuedJob;
									s_trace.WriteInfo(methodName, job.JobData, "job is removed from m_jobQueue");
								}
							}
							catch (Exception exception)
							{
								jobMoveException = exception;
								message = String.Format("Exception occurred when moving job from waiting queue to finished job list with error message : {0}.",
									jobMoveException.Message);
								s_trace.WriteError(methodName, message);

								if (job != null)
								{
									s_trace.WriteException(methodName, job.JobData, jobMoveException);
								}
								else
								{
									s_trace.WriteException(methodName, jobMoveException);
								}

								s_events.OnInvalidOperation(methodName, jobMoveException.Message);

								throw jobMoveException;
							}
							finally
							{
								s_trace.WriteInfo(methodName, "Unlock finishedVerificationJobs");
								Monitor.Exit(m_finishedVerificationJobs);

								s_trace.WriteInfo(methodName, "Unlock jobQueue");
								Monitor.Exit(m_jobQueue);
							}
						}

						// The idle event is set each time the running list is empty after a
						// finish, including when the job came from the queue.
						if (m_runningVerificationJobs.Count == 0)
						{
							m_verificationIdleEvent.Set();
							s_trace.WriteInfo(methodName, "m_verificationIdleEvent->Set()");
						}

						// The job was in neither list. A warning is traced, and the return still
						// passes through the finally block that releases m_lockObject.
						if (job == null)
						{
							message = String.Format("Job not found. jobID={0}, jobStatus={1}", jobID, jobStatus);
							s_trace.WriteWarning(methodName, message);
							return;
						}

						// The job's own status is reported, not the jobStatus argument.
						s_events.OnJobFinished(job.JobData.JobType, job.JobData.JobID, job.JobData.JobStatus);

					}
					else
					{
						message = String.Format("invalid parameter: jobID={0}, jobStatus={1}", jobID, jobStatus);
						s_trace.WriteError(methodName, message);
						s_events.OnInvalidOperation(methodName, message);
						// This exception is caught by the outer catch block below.
						throw new ArgumentException(message);
					}

				}
			}
			catch (Exception exception)
			{
				// Inner exceptions rethrown above end up here too, so callers such as
				// OnJobFinished never see them.
				e = exception;
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}
			finally
			{
				Monitor.Exit(m_lockObject);
			}

			s_trace.WriteInfo(methodName, "Exit");
		}


		/// <summary>
		/// Body of the monitor thread. Every JobThreadMonitoringInterval seconds it runs
		/// MonitorAndCleanupUnresponsiveJobs, and it exits when m_shutDownEvent is signaled.
		/// Exceptions from a pass are traced so the loop keeps going.
		/// </summary>
		protected void MonitorUnresponsiveJobThreadProc()
		{
			string methodName = null;
			WaitHandle[] threadWaitEvents = null;
			Exception e = null;
			string traceMessage = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::MonitorUnresponsiveJobThreadProc";

			threadWaitEvents = new WaitHandle[1];
			threadWaitEvents[0] = m_shutDownEvent;


			int r = 0;

			// The interval is read once, so later configuration changes do not affect a running
			// thread. For example, 30 seconds becomes 30000 ms, and 0 makes every wait return at
			// once.
			int waitMilliseconds = Configuration.JobThreadMonitoringInterval * 1000;
			r = 0;

			traceMessage = string.Format("MonitorUnresponsiveJob Thread starts to run. Monitor interval = {0}", Configuration.JobThreadMonitoringInterval);
			s_trace.WriteInfo(methodName, traceMessage);

			while (true)
			{
				// The wait ends early if shutdown is signaled; otherwise it times out after the
				// interval.
				r = WaitHandle.WaitAny(threadWaitEvents, waitMilliseconds, false);

				// The event is tested directly rather than through the WaitAny result, so shutdown
				// is noticed whichever way the wait ended.
				if (m_shutDownEvent.WaitOne(0, false) == true)
				{
					s_trace.WriteInfo(methodName, string.Format("Total memory: {0} bytes.", GC.GetTotalMemory(false)));
					s_trace.WriteInfo(methodName, "MonitorUnresponsiveJob Thread Exit because of system shutdown.");
					break;
				}

				// A pass that throws is traced, and the loop waits for the next interval.
				try
				{
					MonitorAndCleanupUnresponsiveJobs(null);
				}
				catch (Exception exception)
				{
					e = exception;
					s_trace.WriteException(methodName, e);
				}
			}

			s_trace.WriteInfo(methodName, "MonitorUnresponsiveJob Thread exits");
		}


		/// <summary>
		/// Handler for OnQueueJobEvent. It records the job's parent, attaches OnJobFinished, sets
		/// m_newVerificationJobEvent and raises OnJobQueued. Any failure is traced and reported
		/// instead of reaching the queue.
		/// </summary>
		protected void OnQueueJob(System.Object sender, SMJobMgrEventArg eventArgs)
		{
			SMJobEx job = null;

			string methodName = null;
			Exception e = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::OnQueueJob";

			s_trace.WriteInfo(methodName, "Enter");

			try
			{
				job = eventArgs.Job;
				s_trace.WriteInfo(methodName, job.JobData);

				// The parent entry exists before the event is set, so anything woken by the event
				// already sees it.
				AddRunningParentJob(job);      // Add to runningParentJob queue

				// From here on, the job's completion runs OnJobFinished.
				job.SetJobFinishEventHandler(new JobFinishEventDelegate(OnJobFinished));

				// Auto-reset: one waiting thread is released for this job.
				m_newVerificationJobEvent.Set();
				
				s_events.OnJobQueued(job.JobData.JobType, job.JobData.JobID);

			}
			catch (Exception exception)
			{
				e = exception;
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}

			s_trace.WriteInfo(methodName, "Exit");

		}


		/// <summary>
		/// Called when a job reports completion. It moves the job to the finished list, updates the
		/// parent bookkeeping with the job's data, and sets m_newVerificationJobEvent so a waiting
		/// thread can react.
		/// </summary>
		protected void OnJobFinished(System.Object sender, SMJobStatus jobStatus)
		{
			string methodName = null;

			SMJobEx job = null;
			Exception e = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::OnJobFinished";
			job = null;

			s_trace.WriteInfo(methodName, "Enter");

			try
			{
				// A sender that is not an SMJobEx throws on this cast and is only traced.
				job = (SMJobEx)sender;
				s_trace.WriteInfo(methodName, String.Format("Sender={0}, job status={1})", sender.GetType().ToString(), jobStatus));

				// Matches the job by ID and server, ignoring case, in the running list, or by ID
				// alone in the queue.
				SetRunningJobFinished(job.JobData.JobID, job.JobData.ProductionSnapManagerServer, jobStatus);

				// A top-level job was registered as its own parent by AddRunningParentJob, so this
				// retires that entry. A child matches only a parent entry with the child's own
				// JobID and server.
				OnParentJobStatusChanged(job.JobData);

				m_newVerificationJobEvent.Set();
			}
			catch (Exception exception)
			{

				e = exception;
				s_trace.WriteException(methodName, e);
				s_events.OnInvalidOperation(methodName, e.Message);
			}

			s_trace.WriteInfo(methodName, "Exit");

		}

		/// <summary>
		/// Returns the index of newJob's parent entry in m_queuedParentJobList, matched by ID and
		/// server with case ignored, or -1 when it is absent. For example, in [A, B, C], B gives 1
		/// and a missing D gives -1.
		/// </summary>
		protected Int32 GetParentJobQueuePosition(SMJobEx newJob)
		{
			string methodName = null;
			Int32 listPos = 0;

			SMJobEx smJob = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::GetParentJobQueuePosition";
			s_trace.WriteInfo(methodName, "Enter");


			listPos = 0;
			int listLen = 0;

			try
			{
				s_trace.WriteInfo(methodName, "Lock queuedParentJobList");
				Monitor.Enter(m_queuedParentJobList);

				listPos = 0;
				// The length is read under the same lock as the scan, so a listPos equal to
				// listLen means no entry matched.
				listLen = m_queuedParentJobList.Count;

				foreach (SMJobEx runningJob in m_queuedParentJobList)
				{
					smJob = runningJob;
					if (smJob.JobData.JobID == newJob.JobData.JobID && smJob.JobData.ProductionSnapManagerServer.ToLower() == newJob.JobData.ProductionSnapManagerServer.ToLower())
					{
						break;
					}

					listPos++;
				}
			}
			finally
			{
				s_trace.WriteInfo(methodName, "Unlock queuedParentJobList");
				Monitor.Exit(m_queuedParentJobList);

			}

			s_trace.WriteInfo(methodName, "Exit");

			// The lock is already released here; the result uses only the two local values.
			if (listPos < listLen)
			{
				return (listPos);
			}

			return (-1);
		}

		/// <summary>
		/// Builds a status record with queue position -1 from a job, or returns null for a null job
		/// or on any exception. Callers leave jobs with a null record out of their results.
		/// </summary>
		protected SMJobDetailedStatusData CreateJobDetailedStatusData(SMJobEx job)
		{
			if (job == null)
			{
				return (null);
			}

			string methodName = null;
			SMJobDetailedStatusData j = null;
			Exception e = null;

			methodName = "SMFW::SMConcurrentVerificationJobMgr::CreateJobDetailedStatusData";

			s_trace.WriteInfo(methodName, String.Format("Enter JobID={0}", job.JobData.JobID));
			j = null;

			try
			{
				// Child jobs carry their parent's server, ID and type in the record.
				if (job.ParentJob != null)
				{
					j = new SMJobDetailedStatusData(-1, job.JobData.JobID,
													job.JobData.JobType,
													job.JobData.JobStatus,
													job.JobData.ProductionSnapManagerServer,
													job.JobData.ProductionServerHost,
													job.ParentJob.JobData.ProductionSnapManagerServer,
													job.ParentJob.JobData.JobID,
													job.ParentJob.JobData.JobType,
													job.JobData.SubmissionTime,
													job.JobData.StartTime,
													job.JobData.CompleteTime,
													job.JobData.ReportFilePath
													);

				}
				else
				{
					// Top-level jobs get an empty parent server, parent ID 0 and SM_NO_TYPE.
					j = new SMJobDetailedStatusData(-1, job.JobData.JobID,
													job.JobData.JobType,
													job.JobData.JobStatus,
													job.JobData.ProductionSnapManagerServer,
													job.JobData.ProductionServerHost,
													"", 0, SMJobType.SM_NO_TYPE,
													job.JobData.SubmissionTime,
													job.JobData.StartTime,
													job.JobData.CompleteTime,
													job.JobData.ReportFilePath);
				}
			}
			catch (Exception exception)
			{
				// On failure the exception is traced and the method returns null rather than
				// throwing.
				e = exception;
				s_trace.WriteException(methodName, e);
			}

			s_trace.WriteInfo(methodName, "Exit");

			return (j);

		}
	}
}
