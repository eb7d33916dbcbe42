/*
 * Creates a SQL Server Agent job through SMO with one command-line step, then can walk the user
 * toward scheduling it by offering to start the management studio. CreateSqlAgentJob stores the
 * connected server's major version in m_lSqlAgentVersion and passes it to
 * LaunchYukonManagementStudio, which picks the executable and dialog wording from that version.
 * Errors are caught and turned into a false result. Depending on a flag, the error text goes to a
 * message box or back through an out string. Static helpers work on existing jobs: they classify a
 * job by searching its step commands for known command words or the SmSqlBi.exe name, read the
 * first non-empty step command, unpack the Agent's integer date and time, and map a job outcome to
 * display text.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;

using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo.Agent;

namespace SMSQLClientCommon
{
    public class SmSqlAgentJobMgr
    {
        /// <summary>
        /// Major version of the server that CreateSqlAgentJob last connected to. It stays at its
        /// default of zero until a connection succeeds, and is overwritten on each later call.
        /// </summary>
        public long m_lSqlAgentVersion;
        
        public static string SQL_2005_MANAGEMENT_STUDIO_EXE = "SqlWb.exe";
        public static string SQL_2008_MANAGEMENT_STUDIO_EXE = "Ssms.exe";

        /// <summary>
        /// Major version numbers, compared with the server's VersionMajor to choose the management
        /// studio executable and the dialog text.
        /// </summary>
        public static long SQL_2005 = 9;
        public static long SQL_2008 = 10;
        public static long SQL_2012 = 11;

        /// <summary>
        /// Command words searched for by IsSmSqlJob. A case-sensitive substring match anywhere in a
        /// step command is enough for the job to count.
        /// </summary>
        public static string _cmd_backup = "new-backup";
        public static string _cmd_verify = "verify-backup";
        public static string _cmd_clone = "clone-database";
        public static string _cmd_delete_clone = "delete-clone";
        /// <summary>
        /// Executable name searched for by IsSmSqlBiJob, with the same substring rule as the
        /// command words.
        /// </summary>
        public static string _cmd_SmSqlBi = "SmSqlBi.exe";

        /// <summary>
        /// Convenience overload. It passes no schedule, always runs the follow-up launch dialog,
        /// and reports errors by message box (bMsg false). The error text is thrown away.
        /// </summary>
        public bool CreateSqlAgentJob(
            string wszServer,
            string wszLogin,
            string wszPasswd,
            string wszJobName,
            bool bNTAuth,
            string wszCmd,
            bool bOverWriteJob)
        {
            string errMsg = string.Empty;
            return CreateSqlAgentJob(wszServer, wszLogin, wszPasswd, wszJobName,
                                     bNTAuth, wszCmd, bOverWriteJob,
                                     null, true, false,
                                     out errMsg);
            
        }

        /// <summary>
        /// Connects with SMO and deals with any job of the same name, then creates the job on the
        /// given target server and adds one CmdExec step that runs wszCmd. It can then call
        /// LaunchYukonManagementStudio. Returns true once the step exists, whether or not the user
        /// goes on to open the studio. Returns false when the name is taken and overwriting is off,
        /// or on any error.
        /// </summary>
        public bool CreateSqlAgentJob(
            string wszServer,
            string wszLogin,
            string wszPasswd,
            string wszJobName,
            bool bNTAuth,
            string wszCmd,
            bool bOverWriteJob,
            GaldaLor.SnapManager.SMSQLServices.SmwSqlAgentJobSchedule smSqlJobSchedule,
            bool bLaunch,
            bool bMsg,
            out string errMsg
            )
        {
            errMsg = string.Empty;
            Server sqlserver = null;
            JobServer jobserver = null;
            JobCollection jc = null;
            Job sqljob = null;
            JobStep jstep = null;
            JobStep sqljobstep = null;

            try
            {
                // A null connection is turned into an exception so that the shared catch below
                // reports it, in the same way as any other failure.
                sqlserver = SMSQLClientCommon.CreateSMOServerConnection(wszServer, wszLogin, wszPasswd, bNTAuth);
                if (sqlserver == null)
                {
                    throw new Exception("Error: Failed to create SQL Server Object(null)");
                }
                // Recorded before any job work, so that LaunchYukonManagementStudio below, and any
                // caller reading the field afterwards, see this server's version.
                m_lSqlAgentVersion = sqlserver.VersionMajor;
                jobserver = sqlserver.JobServer;
                jc = jobserver.Jobs;
                if (jc == null)
                {
                    throw new Exception("Error: The SQL Server Jobs Container is null/empty.");
                }
                // With bOverWriteJob the old job is dropped first, so that Create below does not
                // collide with it. Otherwise the user is always warned by a message box, even when
                // bMsg asks for text, and false comes back with errMsg still empty.
                if (jc.Contains(wszJobName))
                {
                    if (bOverWriteJob)
                    {
                        jc[wszJobName].Drop();
                    }
                    else
                    {
                        MessageBox.Show("A job by name : " + wszJobName + " already exists in the server: " + wszServer + " .",
                                        "SnapManager for SQL Server",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                        return false;
                    }
                }

                // The job must exist on the server before it can be bound to a target server and
                // before any step can be attached to it, so this order is required.
                sqljob = new Job(jobserver, wszJobName);
                
                sqljob.Create();
                sqljob.ApplyToTargetServer(wszServer);

                // The single step runs wszCmd as an operating-system command. IsSmSqlJob and
                // GetJobStep later recognise and read jobs through this step's Command text.
                sqljobstep = new JobStep(sqljob, "SnapManager for SQL Server Backup Step");
                sqljobstep.SubSystem = AgentSubSystem.CmdExec;
                sqljobstep.Command = wszCmd;

                jstep = sqljobstep;
                
                jstep.Create();

                // The launch result is ignored. Whether the job was created is all that decides
                // the return value.
                if (bLaunch)
                {
                    LaunchYukonManagementStudio(wszServer, wszJobName, m_lSqlAgentVersion);
                }

                return true;
            }
            catch (Exception e)
            {
                // Builds one message from the outer exception and, when present, the inner
                // exception. bMsg decides whether it goes back through errMsg or is shown in a
                // message box.
                string strMsg = "An Error occured while processing SQL Agent Job creation.\n";
                if(!string.IsNullOrEmpty(e.Message))
                {
                    strMsg += e.Message;
                }
                if (e.InnerException != null && !string.IsNullOrEmpty(e.InnerException.Message))
                {
                    strMsg += "\n" + e.InnerException.Message;
                }
                if (bMsg)
                {
                    errMsg = strMsg;
                }
                else
                {
                    MessageBox.Show(strMsg,
                               "SnapManager for SQL Server", 
                               MessageBoxButtons.OK, 
                               MessageBoxIcon.Warning);
                }
                return false;
            }
            catch
            {
                string strMsg = "An unexpected error occured while processing SQL Agent Job creation.\n";
                if (bMsg)
                {
                    errMsg = strMsg;
                }
                else
                {
                    MessageBox.Show(strMsg, 
                                    "SnapManager for SQL Server", 
                                    MessageBoxButtons.OK, 
                                    MessageBoxIcon.Warning);
                }
                return false;
            }
            finally 
            {
                // Runs on every exit path, including the early return for an existing job, so the
                // SMO connection is closed whether or not creation succeeded.
                if (sqlserver != null && sqlserver.ConnectionContext.IsOpen)
                {
                    sqlserver.ConnectionContext.Disconnect();
                }

                try
                {
                    if (sqlserver != null && sqlserver.ConnectionContext.IsOpen)
                    {
                        sqlserver.ConnectionContext.Disconnect();
                    }
                }
                catch (Exception )
                {
                }
                catch
                {
                }
            }

        }


        public bool StartSQLJobNS(string wszServer, string wszJobName)
        {
            return true;
        }

        public bool DeleteSqlAgentJob(string wszServer, string wszJobName)
        {
            return true;
        }
        
        /// <summary>
        /// Picks an executable and a version label from iSQLVersion, then asks the user whether to
        /// open that program. Returns true only when the user answers Yes and Process.Start does
        /// not throw. For versions not matched below, no program is offered: the scheduling steps
        /// are shown and false is returned. Any exception, including one from starting the process,
        /// gives false with no message.
        /// </summary>
        public bool LaunchYukonManagementStudio(string wszServer, string wszJobName, long iSQLVersion)
        {
            try
            {
                bool bLaunch = true;
                string strMgmtStudioExe = "";
                string strSqlServer = "";

                string strMsg = "";

                // Version 11 and above reuse the Ssms.exe name. For example, a VersionMajor of 13
                // takes this branch and is labelled "2012 or later".
                if (iSQLVersion >= SQL_2012)
                {
                    strMgmtStudioExe = SQL_2008_MANAGEMENT_STUDIO_EXE;
                    strSqlServer = "SQL Server 2012 or later";
                }
                else if (iSQLVersion == SQL_2008)
                {
                    strMgmtStudioExe = SQL_2008_MANAGEMENT_STUDIO_EXE;
                    strSqlServer = "SQL Server 2008";
                }
                else if (iSQLVersion == SQL_2005)
                {
                    strMgmtStudioExe = SQL_2005_MANAGEMENT_STUDIO_EXE;
                    strSqlServer = "SQL Server 2005";
                }
                else  // else 2000
                {
                    // Any value other than 9, 10 or 11-and-above lands here, for example 8 or 0.
                    // It only informs the user and never starts a process.
                    strSqlServer = "SQL Server 2000";

                    strMsg = "SnapManager has successfully created the job '{0}' on {1} '{2}'. However this SnapManager backup/verification job has not yet been scheduled.\n\n" +
                              "To schedule the job from SQL Server Enterprise Manager:\n" +
                              "\n" +
                              "   1. In Object Explorer, connect to instance '{3}' of the SQL Server Database Engine, and then expand that instance.\n" +
                              "   2. Expand SQL Server Agent, expand Jobs, right-click the job '{4}', and click Properties.\n" +
                              "   3. Select the Schedules page, and then click New.\n" +
                              "\n" +
                              "Please note that the SnapManager backup/verification job '{5}' has not yet been scheduled.\n";

                    // The template has six placeholders. The job name fills {0}, {4} and {5}, and
                    // the server name fills {2} and {3}.
                    strMsg = String.Format(strMsg, wszJobName, strSqlServer, wszServer, wszServer, wszJobName, wszJobName);
                    MessageBox.Show(strMsg, "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                strMsg = "SnapManager has successfully created the job '{0}' on {1} '{2}'. However this SnapManager backup/verification job has not yet been scheduled.\n\n" +
                              "Do you want to open SQL Server Management Studio to schedule this job?\n" +
                              "\n" +
                              "To schedule the job from SQL Server Management Studio:\n" +
                              "\n" +
                              "   1. In Object Explorer, connect to instance '{3}' of the SQL Server Database Engine, and then expand that instance.\n" +
                              "   2. Expand SQL Server Agent, expand Jobs, right-click the job '{4}', and click Properties.\n" +
                              "   3. Select the Schedules page, and then click New.";
                // This template has five placeholders. The server name is passed twice, for {2}
                // and {3}, and the job name twice, for {0} and {4}.
                strMsg = String.Format(strMsg, wszJobName, strSqlServer, wszServer, wszServer, wszJobName);

                {
                    if (MessageBox.Show(strMsg, "SnapManager for SQL Server", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        Process proc = new Process();
                        // With UseShellExecute, the Windows shell resolves the bare executable
                        // name, so no full path is needed. Output redirection must stay off when
                        // the shell is used, and nothing is captured.
                        proc.StartInfo.FileName = strMgmtStudioExe;
                        proc.StartInfo.UseShellExecute = true;
                        proc.StartInfo.Verb = "open";
                        proc.StartInfo.RedirectStandardOutput = false;
                        proc.StartInfo.RedirectStandardError = false;
                        proc.Start();
                    }
                    else
                    {
                        bLaunch = false;
                    }
                }

                // When the user declines, a second message reminds them that the job has no
                // schedule. The method then returns false.
                if (bLaunch == false)
                {
                    strMsg = String.Format("Please note that the SnapManager backup/verification job '{0}' has not yet been scheduled.\n", wszJobName);
                    MessageBox.Show(strMsg, "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return bLaunch;
                
            }
            catch (Exception)
            {
                return false;
            }
            catch
            {
                return false;
            }
        }

        public void ShellExecError(uint nError)
        {
        }
    
        /// <summary>
        /// Returns true as soon as any step's command contains one of the four command words. For
        /// example, a command containing "verify-backup" matches. A null job, a null step
        /// collection, steps with only empty commands, or any exception while reading the steps all
        /// give false.
        /// </summary>
        public static bool IsSmSqlJob(Job sqljob)
        {
            try
            {
                if (sqljob == null || sqljob.JobSteps == null)
                {
                    return false;
                }

                foreach (JobStep jobstep in sqljob.JobSteps)
                {
                    string cmd = jobstep.Command;
                    if (!string.IsNullOrEmpty(cmd))
                    {
                        int iBackupIndex = cmd.IndexOf(_cmd_backup);
                        int iVerifyIndex = cmd.IndexOf(_cmd_verify);
                        int iCloneIndex = cmd.IndexOf(_cmd_clone);
                        int iDelCloneIndex = cmd.IndexOf(_cmd_delete_clone);

                        if (iBackupIndex != -1 ||
                            iVerifyIndex != -1 ||
                            iCloneIndex != -1 ||
                            iDelCloneIndex != -1 )
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            catch
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Returns the command of the first step, in collection order, whose command is non-empty.
        /// Returns an empty string for a null job, when no step has a command, or when reading the
        /// steps throws.
        /// </summary>
        public static string GetJobStep(Job sqljob)
        {
            try
            {
                if (sqljob == null || sqljob.JobSteps == null)
                {
                    return string.Empty;
                }

                foreach (JobStep jobstep in sqljob.JobSteps)
                {
                    if (!string.IsNullOrEmpty(jobstep.Command))
                    {
                        return jobstep.Command;
                    }
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }

            return string.Empty;
        }

        /// <summary>
        /// Unpacks an eight-digit year-month-day integer and a six-digit hour-minute-second integer
        /// using division and remainder. For time 185500: 185500/10000 = 18 hours, (185500 %
        /// 10000)/100 = 55 minutes, 185500 % 100 = 0 seconds. Out-of-range parts, such as a date of
        /// 0, make the DateTime constructor throw. That is caught and returned as
        /// default(DateTime), that is, DateTime.MinValue.
        /// </summary>
        public static DateTime GetDateTime(int date, int time)
        {
            //C5=20080430 T=185500
            try
            {
                int yyyy = date / 10000;
                int MM = (date % 10000) / 100;
                int dd = date % 100;

                int hh = time / 10000;
                int mm = (time % 10000) / 100;
                int ss = time % 100;

                DateTime dt = new DateTime(yyyy, MM, dd, hh, mm, ss);
                return dt;
            }
            catch (Exception)
            {
                return new DateTime();
            }
            catch
            {
                return new DateTime();
            }
        }

        /// <summary>
        /// Maps the five named CompletionResult members to display text. Any other value gives
        /// "Unknown-Status".
        /// </summary>
        public static string GetJobStatus(CompletionResult _joboutcome)
        {
            try
            {
                if (_joboutcome == CompletionResult.Cancelled)
                {
                    return "Cancelled";
                }
                else if (_joboutcome == CompletionResult.Failed)
                {
                    return "Failed";
                }
                else if (_joboutcome == CompletionResult.InProgress)
                {
                    return "In Progres";
                }
                else if (_joboutcome == CompletionResult.Succeeded)
                {
                    return "Succeeded";
                }
                else if (_joboutcome == CompletionResult.Unknown)
                {
                    return "Unknown";
                }
                else
                {
                    return "Unknown-Status";
                }
            }
            catch (Exception )
            {
                return "Error retrieving Job status";
            }
            catch
            {
                return "Error retrieving Job status";
            }
        }

        /// <summary>
        /// Same scan as IsSmSqlJob, but looks for the executable name in step commands. The two
        /// checks are independent, so one job can satisfy both.
        /// </summary>
        public static bool IsSmSqlBiJob(Job sqljob)
        {
            try
            {
                if (sqljob == null || sqljob.JobSteps == null)
                {
                    return false;
                }

                foreach (JobStep jobstep in sqljob.JobSteps)
                {
                    string cmd = jobstep.Command;
                    if (!string.IsNullOrEmpty(cmd))
                    {
                        int iIndex = cmd.IndexOf(_cmd_SmSqlBi);
                        if (iIndex != -1)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            catch
            {
                return false;
            }

            return false;
        }
    }

}
