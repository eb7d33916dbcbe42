/*
 * Holds three parts of the job manager: the events interface it reports to, a trace writer, and
 * its registry-backed settings. JobMgrTrace turns each message into one line carrying a time
 * stamp, the managed thread ID, a level and the function name, and sends it to
 * System.Diagnostics.Trace. SMConcurrentJobMgrConfig.Initialize records the feature key and loads
 * every setting from it, keeping the field default for any value that is absent. The methods that
 * read or write the job-ID counter and the disabled-jobs list reopen that same key. So Initialize
 * must run before any of them.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;
using System.Threading;
using Microsoft.Win32;

namespace SMFW
{
	/// <summary>
	/// Where the job manager reports what users and administrators must know (the service writes
	/// these to the event log).
	/// </summary>
	public interface IJobMgrEvents
	{
		void OnInitializationFailed(string functionName, string message);
		void OnInvalidOperation(string functionName, string message);
		void OnStartRestoreFailed(string functionName, string message);
		void OnAbortRestoreOperation(string message);
		void OnInvalidRestoreOperation(string functionName, string message);
		void OnStartFullBackupFailed(string functionName, string message);
		void OnAbortFullBackupOperation(string message);
		void OnInvalidFullBackupOperation(string functionName, string message);
		void OnAbortFrequentRecoveryPointOperation(string message);
		void OnInvalidFrequentRecoveryPointOperation(string functionName, string message);
		void OnJobNotExist(string functionName, int jobID);
		void OnJobQueued(SMJobType jobType, int jobID);
		void OnJobPriorityChanged(SMJobType jobType, int jobID, int newPosition);
		void OnJobFinished(SMJobType jobType, int jobID, SMJobStatus jobStatus);
	}

	/// <summary>
	/// The job manager's trace. Lines go to System.Diagnostics.Trace, so the listeners of the
	/// service's .config decide where they are kept.
	/// </summary>
	public class JobMgrTrace
	{
		public int MonitorLogSizeTimeInterval;	// seconds
		public int LogSize;						// megabytes
		public int NumKeptLogFiles;

		public void WriteInfo(string functionName, string message)
		{
			Write("INFO", functionName, message);
		}

		public void WriteInfo(string functionName, SMJob job)
		{
			Write("INFO", functionName, Describe(job));
		}

		public void WriteInfo(string functionName, SMJob job, string message)
		{
			Write("INFO", functionName, Describe(job) + " : " + message);
		}

		public void WriteWarning(string functionName, string message)
		{
			Write("WARNING", functionName, message);
		}

		public void WriteWarning(string functionName, SMJob job, string message)
		{
			Write("WARNING", functionName, Describe(job) + " : " + message);
		}

		/// <summary>
		/// Besides writing the line, returns the exact formatted text, so a caller can pass the
		/// same words on elsewhere.
		/// </summary>
		public string WriteError(string functionName, string message)
		{
			return Write("ERROR", functionName, message);
		}

		public string WriteError(string functionName, SMJob job, string message)
		{
			return Write("ERROR", functionName, Describe(job) + " : " + message);
		}

		public void WriteException(string functionName, string message)
		{
			Write("EXCEPTION", functionName, message);
		}

		public void WriteException(string functionName, Exception e)
		{
			Write("EXCEPTION", functionName, e.ToString());
		}

		public void WriteException(string functionName, SMJob job, Exception e)
		{
			Write("EXCEPTION", functionName, Describe(job) + " : " + e.ToString());
		}

		public void WriteIdentity(string functionName, SMJob job, IIdentity identity)
		{
			// A null identity leaves the name empty, so the line ends with "submitted by ".
			Write("INFO", functionName, string.Format("{0} : submitted by {1}", Describe(job), (identity == null) ? string.Empty : identity.Name));
		}

		private static string Describe(SMJob job)
		{
			// A null job is written as "(no job)" instead of throwing.
			return (job == null) ? "(no job)" : job.ToString();
		}

		private static string Write(string level, string functionName, string message)
		{
			// The time is local and shown to the millisecond, and the managed thread ID goes in
			// brackets, e.g. "... [7] ERROR Start : text".
			string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} {3} : {4}", DateTime.Now,
				Thread.CurrentThread.ManagedThreadId, level, functionName, message);
			System.Diagnostics.Trace.WriteLine(line);
			return line;
		}
	}

	/// <summary>
	/// The job manager's settings, read from the feature key under HKEY_LOCAL_MACHINE. A value
	/// missing from the key keeps its default. The next job ID and the scheduled jobs a restore
	/// disabled are kept in the same key.
	/// </summary>
	public class SMConcurrentJobMgrConfig
	{
		private const string NextJobIDValue = "NextJobID";
		private const string DisabledScheduledJobsValue = "DisabledScheduledJobs";

		/// <summary>
		/// Only Initialize sets this key. Until it runs, the counter and disabled-jobs methods pass
		/// null to CreateSubKey, which throws ArgumentNullException.
		/// </summary>
		private string m_featureRegKey;

		public bool EnableJobManagement = true;
		public int MaxConcurrentRunningJobs = 3;
		public int MaxQueueLength = 100;
		public int MaximumFinishedJobsRetention = 100;
		public int LogDetailedJobStatusInterval = 60;					// seconds
		public int JobThreadMonitoringInterval = 300;					// seconds
		public int PingRemoteJobInterval = 300;						// seconds
		public int SnapDriveCacheDuration = 300;						// seconds
		public int MaximumFRPWaitTime = 300;							// seconds
		public int JobManagementLogSize = 10;							// megabytes
		public int JobManagementLogSizeMonitoringInterval = 3600;		// seconds
		public int JobManagementLogRetention = 5;

		public void Initialize(string featureRegKey, IJobMgrEvents jobMgrEvents, JobMgrTrace trace)
		{
			m_featureRegKey = featureRegKey;

			// CreateSubKey makes the key when it is missing, so a fresh machine reads all
			// defaults. It also needs write access to HKEY_LOCAL_MACHINE.
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(featureRegKey))
			{
				// Stored as a number, where any nonzero value enables job management. The current
				// default is passed in as 1 or 0.
				EnableJobManagement = ReadInt(key, "EnableJobManagement", EnableJobManagement ? 1 : 0) != 0;
				MaxConcurrentRunningJobs = ReadInt(key, "MaxConcurrentRunningJobs", MaxConcurrentRunningJobs);
				MaxQueueLength = ReadInt(key, "MaxQueueLength", MaxQueueLength);
				MaximumFinishedJobsRetention = ReadInt(key, "MaximumFinishedJobsRetention", MaximumFinishedJobsRetention);
				LogDetailedJobStatusInterval = ReadInt(key, "LogDetailedJobStatusInterval", LogDetailedJobStatusInterval);
				JobThreadMonitoringInterval = ReadInt(key, "JobThreadMonitoringInterval", JobThreadMonitoringInterval);
				PingRemoteJobInterval = ReadInt(key, "PingRemoteJobInterval", PingRemoteJobInterval);
				SnapDriveCacheDuration = ReadInt(key, "SnapDriveCacheDuration", SnapDriveCacheDuration);
				MaximumFRPWaitTime = ReadInt(key, "MaximumFRPWaitTime", MaximumFRPWaitTime);
				JobManagementLogSize = ReadInt(key, "JobManagementLogSize", JobManagementLogSize);
				JobManagementLogSizeMonitoringInterval = ReadInt(key, "JobManagementLogSizeMonitoringInterval", JobManagementLogSizeMonitoringInterval);
				JobManagementLogRetention = ReadInt(key, "JobManagementLogRetention", JobManagementLogRetention);
			}
		}

		private static int ReadInt(RegistryKey key, string name, int defaultValue)
		{
			object value = key.GetValue(name);
			// Convert.ToInt32 also accepts a numeric string value. A non-numeric one throws
			// FormatException, which nothing here catches, so Initialize fails.
			return (value == null) ? defaultValue : Convert.ToInt32(value);
		}

		/// <summary>
		/// The ID the next new job gets; with bIncrement the ID is taken and the stored one moves on.
		/// </summary>
		public int GetNextJobID(bool bIncrement)
		{
			// The lock makes the read and the increment one step for callers on this instance.
			// Without it, two callers could read the same ID before either stored the next one.
			lock (this)
			{
				using (RegistryKey key = Registry.LocalMachine.CreateSubKey(m_featureRegKey))
				{
					// With no stored value, the first job ID is 1.
					int nextJobID = ReadInt(key, NextJobIDValue, 1);
					if (bIncrement)
					{
						// For example, a stored 41 returns 41 and stores 42. At int.MaxValue the
						// counter wraps to 1 rather than overflowing, and without bIncrement the
						// ID is only read.
						key.SetValue(NextJobIDValue, (nextJobID == int.MaxValue) ? 1 : nextJobID + 1, RegistryValueKind.DWord);
					}
					return nextJobID;
				}
			}
		}

		public string[] GetDisabledScheduledJobs()
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(m_featureRegKey))
			{
				// A value of any other kind, such as a single string, fails the cast, so the
				// method returns an empty array.
				string[] names = key.GetValue(DisabledScheduledJobsValue) as string[];
				return (names == null) ? new string[0] : names;
			}
		}

		public void SetDisabledScheduledJobs(string[] taskNames)
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(m_featureRegKey))
			{
				// Replaces the whole list with these names. A null array makes SetValue throw.
				key.SetValue(DisabledScheduledJobsValue, taskNames, RegistryValueKind.MultiString);
			}
		}

		public void ClearDisabledScheduledJobs()
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(m_featureRegKey))
			{
				// The false argument means an absent value is not an error.
				key.DeleteValue(DisabledScheduledJobsValue, false);
			}
		}
	}
}
