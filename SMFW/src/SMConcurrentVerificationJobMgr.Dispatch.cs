using System;
using System.Threading;

namespace SMFW
{
	public partial class SMConcurrentVerificationJobMgr
	{
		/// <summary>
		/// The dispatcher thread. It wakes when a job is queued or finishes, and starts queued jobs
		/// in queue order while a pool slot is free. Every LogDetailedJobStatusInterval seconds
		/// without a wake-up, it logs the queue to each queued job's report.
		/// </summary>
		protected void DispatchQueuedJobs()
		{
			string methodName = "SMFW::SMConcurrentVerificationJobMgr::DispatchQueuedJobs";
			WaitHandle[] threadWaitEvents = new WaitHandle[] { m_shutDownEvent, m_newVerificationJobEvent };

			// Initialize holds the lock while it starts this thread.
			Monitor.Enter(m_lockObject);
			Monitor.Exit(m_lockObject);

			int waitMilliseconds = Configuration.LogDetailedJobStatusInterval * 1000;
			if (waitMilliseconds <= 0)
			{
				waitMilliseconds = Timeout.Infinite;
			}

			s_trace.WriteInfo(methodName, "DispatchQueuedJobs Thread starts to run.");

			while (true)
			{
				int r = WaitHandle.WaitAny(threadWaitEvents, waitMilliseconds, false);

				if (m_shutDownEvent.WaitOne(0, false) == true)
				{
					s_trace.WriteInfo(methodName, "DispatchQueuedJobs Thread Exit because of system shutdown.");
					break;
				}

				try
				{
					if (r == WaitHandle.WaitTimeout)
					{
						foreach (SMJobEx queuedJob in m_jobQueue.ToArray())
						{
							LogDetailedJobStatus(queuedJob.JobData.JobID);
						}
					}

					StartQueuedJobs();
				}
				catch (Exception e)
				{
					s_trace.WriteException(methodName, e);
					s_events.OnInvalidOperation(methodName, e.Message);
				}
			}
		}

		/// <summary>
		/// Starts the queued jobs that may run now, in queue order. A job waits while a restore is
		/// being prepared or runs (unless it is the restore's own verification), while a deferred
		/// verification of the same snapshots runs, or while its parent job may not run; a job that
		/// waits does not hold back the jobs behind it. Starting stops when the pool has no free slot.
		/// </summary>
		private void StartQueuedJobs()
		{
			string methodName = "SMFW::SMConcurrentVerificationJobMgr::StartQueuedJobs";

			foreach (SMVerificationJobEx job in m_jobQueue.ToArray())
			{
				if (job.JobData.JobStatus != SMJobStatus.SM_STATUS_QUEUED)
				{
					continue;
				}

				if ((m_isPrepareToRunRestore || IsRunningRestore)
					&& job.JobData.JobType != SMJobType.SM_RESTORE_INTEGRITY_VERIFICATION)
				{
					continue;
				}

				if (GetRunningDeferredIntegrityVerificationJobsHavingSameSnapShots(job).Length > 0)
				{
					continue;
				}

				if (m_currentVerificationPoolSemaphore.WaitOne(0, false) == false)
				{
					s_trace.WriteInfo(methodName, "No free slot to run another job");
					return;
				}

				if (CanRunParentJob(job) == false)
				{
					m_currentVerificationPoolSemaphore.Release();
					continue;
				}

				bool started = false;
				try
				{
					Monitor.Enter(m_jobQueue);
					Monitor.Enter(m_runningVerificationJobs);

					// The job may have been canceled and taken off the queue meanwhile.
					if (m_jobQueue.DequeueJobByJobID(job.JobData.JobID) == job)
					{
						m_runningVerificationJobs.Add(job);
						m_verificationIdleEvent.Reset();
						job.RunningThread = new Thread(new ThreadStart(job.Run));
						started = true;
					}
				}
				finally
				{
					Monitor.Exit(m_runningVerificationJobs);
					Monitor.Exit(m_jobQueue);
				}

				if (started)
				{
					s_trace.WriteInfo(methodName, job.JobData, "start the job");
					job.RunningThread.Start();
				}
				else
				{
					m_currentVerificationPoolSemaphore.Release();
				}
			}
		}

		/// <summary>
		/// Writes the concurrent job status to the report of a queued job, through the job's client.
		/// </summary>
		public override void LogDetailedJobStatus(int jobID)
		{
			string methodName = "SMFW::SMConcurrentVerificationJobMgr::LogDetailedJobStatus";
			s_trace.WriteInfo(methodName, String.Format("Enter JobID={0}", jobID));

			SMJobEx job = FindJob(jobID);
			if (job == null)
			{
				s_events.OnJobNotExist(methodName, jobID);
				return;
			}

			string[] report = GetDetailedQueuedJobStatus(job.JobData.ProductionSnapManagerServer, jobID);
			if (report != null)
			{
				foreach (string line in report)
				{
					job.NotifyClientEvent(line, 0, 0);
				}
			}

			s_trace.WriteInfo(methodName, "Exit");
		}
	}
}
