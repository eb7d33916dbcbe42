/*
 * Opens SMO connections to a SQL Server instance, creates or deletes a SQL Server Agent job that
 * runs one CmdExec command, and parses a timestamp string. The create and delete methods both
 * check their inputs, get a Server from CreateSMOServerConnection and then work on that server's
 * JobServer job collection, reporting failure as a false result with a message in strError.
 * Creation builds the job, then its step, then an optional schedule, then assigns it to the target
 * server, and drops the job again if any later stage fails.
 */
using System;

using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Agent;
using System.Windows.Forms;
using SmwSqlAgentJobSchedule = GaldaLor.SnapManager.SMSQLServices.SmwSqlAgentJobSchedule;
using SmFrequencyTypes = GaldaLor.SnapManager.SMSQLServices.FrequencyTypes;
using SmFrequencySubDayTypes = GaldaLor.SnapManager.SMSQLServices.FrequencySubDayTypes;
using SmFrequencyRelativeIntervals = GaldaLor.SnapManager.SMSQLServices.FrequencyRelativeIntervals;

namespace SMSQLClientCommon {
	public class SMSQLClientCommon {
		/// <summary>
		/// Builds a ServerConnection and wraps it in an SMO Server, returning null after a warning
		/// dialog if the Server cannot be constructed, so callers must expect null.
		/// </summary>
		public static Server CreateSMOServerConnection(string wszServer, string wszLogin, string wszPasswd, bool bNTAuth)
		{
			Server server = null;
			ServerConnection wszSrvConn = new ServerConnection();
			wszSrvConn.ServerInstance = wszServer;
			// StatementTimeout is in seconds, so statements running longer than ten seconds are
			// cancelled.
			wszSrvConn.StatementTimeout = 10;
			wszSrvConn.LoginSecure = bNTAuth;
			// Supplying both a login and a password switches to SQL Server authentication even
			// when bNTAuth is true; if either is missing, the mode chosen by bNTAuth stays.
			if(wszLogin != null && wszLogin != string.Empty &&
				wszPasswd != null && wszPasswd != string.Empty)
			{
				if(bNTAuth == true)
					wszSrvConn.LoginSecure = false;
				// Only the login is trimmed; the password is passed exactly as given.
				wszSrvConn.Login = wszLogin.Trim();
				wszSrvConn.Password = wszPasswd;
			}
			try
			{
				server = new Server(wszSrvConn);
			}
			catch(System.Exception e)
			{
				// Constructing the Server is where a missing or mismatched SMO assembly shows up,
				// so both catch blocks warn the user interactively instead of throwing.
				MessageBox.Show("Catch error when loading SqlSmo library. Please install the newer version of SQL Server 2005 Backward Compatibility components." + "Details: " + 
				e.Message, "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return null;
			}
			catch
			{
				MessageBox.Show("Catch error when loading SqlSmo library. Please install the newer version of SQL Server 2005 Backward Compatibility components.", "SnapManager for SQL Server",MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return null;
			}
			return server;
		}

		/// <summary>
		/// Returns true only when the job, its step, the optional schedule and the target-server
		/// assignment all succeed; every failure path returns false with a message in strError.
		/// </summary>
		public static bool CreateSQLServerAgentJob(
			string strServer,
			bool bNTAuth,
			string strLogin,
			string strPasswd,
			string strJobName,
			string strCmd,
			SmwSqlAgentJobSchedule smSqlJobSchedule,
			uint iJobType,
			out string strError)
		{
			// Server, job name and command are required; a missing login or password only adds a
			// note and does not stop the call.
			bool hasError = false;
			strError = "";
			
			if(strServer == null || strServer == string.Empty)
			{
				strError += "SQL Server name is null or empty.\n";
				hasError = true;
			}
			if(strLogin == null || strLogin == string.Empty)
			{
				strError += "Login name is null or empty.\n";
			}
			if(strPasswd == null || strPasswd == string.Empty)
			{
				strError += "Password is null or empty.\n";
			}
			if(strJobName == null || strJobName == string.Empty)
			{
				strError += "Job name is null or empty.\n";
				hasError = true;
			}
			if(strCmd == null || strCmd == string.Empty)
			{
				strError += "Command is null or empty.\n";
				hasError = true;
			}
			
			if(hasError == true)
			{
				return false;
			}

			// Once the required inputs are present, the notes about login and password are
			// discarded here.
			strError = "";

			// Holds the job that the finally block must drop; it stays null until the server-side
			// Create succeeds.
			Job createdJob = null;
			try
			{
				Server server = CreateSMOServerConnection(strServer, strLogin, strPasswd, bNTAuth);
				JobServer jobServer = server.JobServer;

				JobCollection jobs = jobServer.Jobs;

				try
				{
					// Any exception from the existence check is swallowed and creation goes ahead.
					// The early return below happens before createdJob is set, so the finally
					// block drops nothing.
					if (jobs.Contains(strJobName) == true)
					{
						strError = "Job[" + strJobName + "] already exists.";
						return false;
					}
				}
				catch (System.Exception)
				{
					// It is OK if it catches the error here when job doesn't exit;
				}
				catch
				{
					// It is OK if it catches the error here when job doesn't exit;
				}
				// The job is created on the server before its step and schedule. A later failure
				// returns false and drops the partly built job again, so a retry can create it.
				Job spJob = new Job(jobServer, strJobName);
				spJob.Create();
				// Set only after Create succeeds, so the cleanup never drops a job with this name
				// that the call did not create.
				createdJob = spJob;

				string strStepName = string.Empty;
				// Type 0 gives backup names, type 1 gives clone names, and any other value gives
				// generic names; the schedule name below follows the same rule.
				if(iJobType == 0)
					strStepName = "SnapManager for SQL Server Backup Step";
				else if(iJobType == 1)
					strStepName = "SnapManager for SQL Server Clone Step";
				else
					strStepName = "SnapManager for SQL Server Step";

				JobStep spJobStep = new JobStep(spJob, strStepName);
				// CmdExec makes the Agent run strCmd as an operating-system command line rather
				// than as T-SQL.
				spJobStep.SubSystem = AgentSubSystem.CmdExec;
				spJobStep.Command = strCmd;
				spJobStep.Create();

				if(smSqlJobSchedule != null)
				{
					string strScheduleName = string.Empty;
					if(iJobType == 0)
						strScheduleName = "SnapManager for SQL Server Backup Schedule";
					else if(iJobType == 1)
						strScheduleName = "SnapManager for SQL Server Clone Schedule";
					else
						strScheduleName = "SnapManager for SQL Server Schedule";
					// The schedule exists only locally until Create below; all properties must be
					// set before that call.
					JobSchedule spJobSchedule = new JobSchedule(spJob, strScheduleName);
					try
					{
						// A null field leaves the SMO default. Times use "HHmmss" on a 24-hour
						// clock, so "093000" becomes 09:30:00, and any mismatch throws
						// FormatException.
						if(smSqlJobSchedule.strActiveStartDate != null)
						{
							spJobSchedule.ActiveStartDate = System.DateTime.ParseExact(smSqlJobSchedule.strActiveStartDate,"yyyyMMdd", null);
						}
						if(smSqlJobSchedule.strActiveStartTimeOfDay != null)
						{
							spJobSchedule.ActiveStartTimeOfDay = System.DateTime.ParseExact(smSqlJobSchedule.strActiveStartTimeOfDay,"HHmmss", null).TimeOfDay;
						}
						if(smSqlJobSchedule.strActiveEndDate != null)
						{
							spJobSchedule.ActiveEndDate = System.DateTime.ParseExact(smSqlJobSchedule.strActiveEndDate,"yyyyMMdd", null);
						}
						if(smSqlJobSchedule.strActiveEndTimeOfDay != null)
						{
							spJobSchedule.ActiveEndTimeOfDay = System.DateTime.ParseExact(smSqlJobSchedule.strActiveEndTimeOfDay,"HHmmss", null).TimeOfDay;
						}
					}
					catch(System.Exception eDateTimeParse)
					{
						// The four raw strings are all listed because the code does not track
						// which parse failed. Returning here lets the finally block drop the job,
						// which already has its step.
						System.Exception eInner;

						eInner = eDateTimeParse.InnerException;
						strError = string.Empty;
						strError = "An error occurred while setting one of followings:\n" +
							"ActiveStartDate [" + smSqlJobSchedule.strActiveStartDate + "]\n" +
							"ActiveStartTimeOfDay [" + smSqlJobSchedule.strActiveStartTimeOfDay + "]\n" +
							"ActiveEndDate [" + smSqlJobSchedule.strActiveEndDate + "]\n" + 
							"ActiveEndTimeOfDay [" + smSqlJobSchedule.strActiveEndTimeOfDay + "]\n";
						if(eDateTimeParse.Message != null && eDateTimeParse.Message != string.Empty)
						{
							strError += "Details:" + eDateTimeParse.Message+"\n";
						}
						if(eInner != null && eInner.Message != null && eInner.Message != string.Empty)
						{
							strError += eInner.Message;
						}
						return false;
					}
					// Each SnapManager frequency maps to its SMO counterpart; an unmatched value
					// becomes Unknown.
					switch (smSqlJobSchedule.eFrequencyTypes)
					{
						case SmFrequencyTypes.eODaily:
							spJobSchedule.FrequencyTypes = FrequencyTypes.Daily;
							break;
						case SmFrequencyTypes.eOOnce:
							spJobSchedule.FrequencyTypes = FrequencyTypes.OneTime;
							// One-time only needs an execution time
							smSqlJobSchedule.eFrequencySubDayTypes = SmFrequencySubDayTypes.eOOnce;
							// These writes change the caller's schedule object. They must come
							// before the sub-day switch, so a one-time job always gets Once with
							// interval 1, whatever the caller set.
							smSqlJobSchedule.nFrequencySubDayInterval = 1;
							break;
						case SmFrequencyTypes.eOWeekly:
							spJobSchedule.FrequencyTypes = FrequencyTypes.Weekly;
							break;
						case SmFrequencyTypes.eOMonthlyRelative:
							spJobSchedule.FrequencyTypes = FrequencyTypes.MonthlyRelative;
							break;
							
						case SmFrequencyTypes.eOMonthly:
							spJobSchedule.FrequencyTypes = FrequencyTypes.Monthly;
							break;
						case SmFrequencyTypes.eOOnIdle:
							spJobSchedule.FrequencyTypes = FrequencyTypes.OnIdle;
							break;
						case  SmFrequencyTypes.eOAutomatic:
							spJobSchedule.FrequencyTypes = FrequencyTypes.AutoStart;
							break;
						default:
							spJobSchedule.FrequencyTypes = FrequencyTypes.Unknown;
							break;
					}
					// Copied unchanged; SQL Agent reads this value according to the frequency
					// type, for example as a day-of-week bitmask for weekly schedules.
					spJobSchedule.FrequencyInterval = smSqlJobSchedule.nFrequencyInterval;
					switch (smSqlJobSchedule.eFrequencySubDayTypes)
					{
						case SmFrequencySubDayTypes.eOMinute:
							spJobSchedule.FrequencySubDayTypes = FrequencySubDayTypes.Minute;
							break;
						case SmFrequencySubDayTypes.eOHour:
							spJobSchedule.FrequencySubDayTypes = FrequencySubDayTypes.Hour;
							break;
						case SmFrequencySubDayTypes.eOOnce:
							spJobSchedule.FrequencySubDayTypes = FrequencySubDayTypes.Once;
							break;
						default:
							spJobSchedule.FrequencySubDayTypes = FrequencySubDayTypes.Unknown;
							break;
					}
					spJobSchedule.FrequencySubDayInterval = smSqlJobSchedule.nFrequencySubDayInterval;

					// This switch has no default, so an unmatched value leaves the SMO property at
					// its default.
					switch (smSqlJobSchedule.eFrequencyRelativeIntervals)
					{
						case SmFrequencyRelativeIntervals.eOFirst:
							spJobSchedule.FrequencyRelativeIntervals = FrequencyRelativeIntervals.First;
							break;
						case SmFrequencyRelativeIntervals.eOSecond:
							spJobSchedule.FrequencyRelativeIntervals = FrequencyRelativeIntervals.Second;
							break;
						case SmFrequencyRelativeIntervals.eOThrid:
							spJobSchedule.FrequencyRelativeIntervals = FrequencyRelativeIntervals.Third;
							break;
						case  SmFrequencyRelativeIntervals.eOFourth:
							spJobSchedule.FrequencyRelativeIntervals = FrequencyRelativeIntervals.Fourth;
							break;
						case SmFrequencyRelativeIntervals.eOLast:
							spJobSchedule.FrequencyRelativeIntervals = FrequencyRelativeIntervals.Last;
							break;
					}
					spJobSchedule.FrequencyRecurrenceFactor = smSqlJobSchedule.nFrequencyRecurrenceFactor;
					try
					{
						// Caught separately so the message names the schedule stage; the finally
						// block still drops the job.
						spJobSchedule.Create();
					}
					catch(System.Exception eSchedule)
					{
						System.Exception eInner;

						eInner = eSchedule.InnerException;
						strError = string.Empty;
						strError = "An error occurred while spJob.JobSchedules.Add() [" + strJobName + "].\n";
						if(eSchedule.Message != null && eSchedule.Message != string.Empty)
						{
							strError += "Details:" + eSchedule.Message+"\n";
						}
						if(eInner != null && eInner.Message != null && eInner.Message != string.Empty)
						{
							strError += eInner.Message;
						}
						return false;
					}
				}
				try
				{
					// Assigns the job to the local target server; a job with no target server is
					// not run by the Agent.
					spJob.ApplyToTargetServer(strServer);
					// Clearing this after a full success is what stops the finally block from
					// dropping the finished job.
					createdJob = null;
				}
				catch(System.Exception eApply)
				{
					System.Exception eInner;

					eInner = eApply.InnerException;
					strError = string.Empty;
					strError = "An error occurred while ApplyToTargetServer [" + strJobName + "].\n";
					if(eApply.Message != null && eApply.Message != string.Empty)
					{
						strError += "Details:" + eApply.Message+"\n";
					}
					if(eInner != null && eInner.Message != null && eInner.Message != string.Empty)
					{
						strError += eInner.Message;
					}
					return false;
				}
			}
			catch(System.Exception eJob)
			{
				// Also reached when the connection helper returned null, since reading JobServer
				// on a null server throws NullReferenceException.
				System.Exception eInner;

				eInner = eJob.InnerException;
				strError = string.Empty;
				strError = "An error occurred while creating SQL Server Agent Job [" + strJobName + "] on SQL server [" + 
					strServer + "].\n";
				if(eJob.Message != null && eJob.Message != string.Empty)
				{
					strError += "Details:" + eJob.Message+"\n";
				}
				if(eInner != null && eInner.Message != null && eInner.Message != string.Empty)
				{
					strError += eInner.Message;
				}
				return false;
			}
			catch
			{
				// Catches exceptions that do not derive from System.Exception, which carry no
				// message to report.
				strError = string.Empty;
				strError = "An unexpected error occurred while creating SQL Server Agent Job [" + strJobName + "].\n";
				return false;
			}
			finally
			{
				// Runs on every exit path, including the successful one, so the job is dropped
				// unless createdJob was cleared.
				DropPartialJob(createdJob);
			}
			
			return true;
		}

		/// <summary>
		/// Errors from Drop are ignored so that cleanup cannot replace the failure result or
		/// message the caller already set.
		/// </summary>
		private static void DropPartialJob(Job job)
		{
			if(job == null)
				return;
			try
			{
				job.Drop();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Drops the named job if it exists. On success strError holds an informational message
		/// rather than an empty string.
		/// </summary>
		public static bool DeleteSQLServerAgentJob(
			string strServer,
			bool bNTAuth,
			string strLogin,
			string strPasswd,
			string strJobName,
			out string strError)
		{
			bool hasError = false;
			strError = "";
			
			if(strServer == null || strServer == string.Empty)
			{
				strError += "SQL Server name is null or empty.\n";
				hasError = true;
			}
			if(strLogin == null || strLogin == string.Empty)
			{
				strError += "Login name is null or empty.\n";
			}
			if(strPasswd == null || strPasswd == string.Empty)
			{
				strError += "Password is null or empty.\n";
			}
			if(strJobName == null || strJobName == string.Empty)
			{
				strError += "Job name is null or empty.\n";
				hasError = true;
			}
			
			if(hasError == true)
			{
				return false;
			}

			strError = "";

			try
			{
				Server server = CreateSMOServerConnection(strServer, strLogin, strPasswd, bNTAuth);
				JobServer jobServer = server.JobServer;

				JobCollection jobs = jobServer.Jobs;

				try
				{
					// A missing job is reported as a failure, so deleting twice returns false the
					// second time.
					if (jobs.Contains(strJobName) == true)
					{
						//delete the job
						jobs[strJobName].Drop();
						strError = strJobName + " is removed from SQL Agent on " + strServer;
					}
					else
					{
						strError = strJobName + " does not exist in SQL Agent on " + strServer;
						return false;
					}

				}
				catch (System.Exception eJobOp)
				{
					System.Exception eInner;

					eInner = eJobOp.InnerException;
					strError = "An error occurred while deleting SQL Server Agent Job [" + strJobName + "].\n";
					if(eJobOp.Message != null && eJobOp.Message != string.Empty)
					{
						strError += "Details:" + eJobOp.Message+"\n";
					}
					if(eInner != null && eInner.Message != null && eInner.Message != string.Empty)
					{
						strError += eInner.Message;
					}
					return false;
				}
			}
			catch(System.Exception eJob)
			{
				System.Exception eInner;

				eInner = eJob.InnerException;
				strError = "An error occurred while connecting to SQL Server Agent on SQL server [" + 
					strServer + "].\n";
				if(eJob.Message != null && eJob.Message != string.Empty)
				{
					strError += "Details:" + eJob.Message+"\n";
				}
				if(eInner != null && eInner.Message != null && eInner.Message != string.Empty)
				{
					strError += eInner.Message;
				}
				return false;
			}
			
			return true;
		}


		/// <summary>
		/// Expects "month-day-year_hour.minute.second", with an underscore between the date and
		/// time parts, dashes within the date and dots within the time. Null returns the current
		/// local time.
		/// </summary>
		public static DateTime GetDateTime(string strSnapMgrTimeStamp)
		{
			if (strSnapMgrTimeStamp == null)
			{ 
				return DateTime.Now; 
			}
			// Too few parts throw IndexOutOfRangeException, and non-numeric parts throw
			// FormatException from Convert.ToInt32.
			string [] dateTimeArray = strSnapMgrTimeStamp.Split('_');
			string [] dateArray     = dateTimeArray[0].Split('-');
			string [] timeArray     = dateTimeArray[1].Split('.');

			int    month   = System.Convert.ToInt32(dateArray[0]);
			int    day     = System.Convert.ToInt32(dateArray[1]);
			int    year    = System.Convert.ToInt32(dateArray[2]);
			int    hour    = System.Convert.ToInt32(timeArray[0]);
			int    minute  = System.Convert.ToInt32(timeArray[1]);
			int    sec     = System.Convert.ToInt32(timeArray[2]);

			// Out-of-range values, such as hour 24 or month 13, make the constructor throw
			// ArgumentOutOfRangeException. The result has DateTimeKind.Unspecified.
			DateTime dateTime   = new DateTime(year, month, day, hour, minute, sec);

			return dateTime;
		}
	}
}
