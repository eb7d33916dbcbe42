/*
 * Lists the scheduled backup jobs for the connected SQL Server in an MMC form view. It merges
 * Windows scheduled tasks from SMSchedulerWrapper with the SQL Agent jobs that IsSmSqlJob accepts
 * into one grid. The console calls IFormViewControl.Initialize first to store the parent view, and
 * InitializeControl then reads the scope node's agent, rebuilds the host list and refills the
 * grid. Each row keeps its source object in Tag, and the Actions pane handlers branch on that
 * object. Every successful action, and every refresh notification for the matching server, ends by
 * calling InitializeControl again, which also rebuilds the Actions pane.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Management;
using System.Diagnostics;
using Microsoft.Win32;
using Microsoft.ManagementConsole;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;

using GaldaLor.SnapManager.SMSQLServices;
using SMHelper;
using SMScheduler;
using System.Windows.Forms.VisualStyles;
using System.Diagnostics.Contracts;
using System.Windows.Forms.VisualStyles;
using System.Diagnostics.Contracts;
using System.Management.Automation;
using TaskScheduler;

namespace SMSQLUISnapIn
{
	/// <summary>
	/// Rows hold an SMScheduleInfo in Tag for Windows tasks and an SMO Agent Job for SQL Agent
	/// jobs, so handlers recover the source object with an "as" cast instead of reading cell text.
	/// </summary>
	public class SMSQLJobsCtrl : System.Windows.Forms.UserControl, IFormViewControl
	{
		/// <summary>
		/// Set by IFormViewControl.Initialize; InitializeControl dereferences it without a null
		/// check, so it must be assigned before any refresh.
		/// </summary>
		public SMSQLJobsView m_parentView = null;
		/// <summary>
		/// Replaced from the scope node on every InitializeControl; the refresh handler compares
		/// its m_strServer with the server named in each notification.
		/// </summary>
		public SMSQLAgent m_Agent = null;
		/// <summary>
		/// Rebuilt by PopulateHosts on each refresh and always holds exactly one host name.
		/// </summary>
		public List<string> m_hosts = new List<string>();
		public SMSchedulerWrapper m_SchedulerWrapper = null;
		/// <summary>
		/// One entry per scheduled task returned for m_hosts; each entry becomes one grid row.
		/// </summary>
		public List<SMScheduleInfo> m_ScheduleInfo = null;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TableLayoutPanel tableJobs;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DataGridView gridJobs;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.DataGridViewTextBoxColumn JobName;
		private System.Windows.Forms.DataGridViewTextBoxColumn JobType;
		private System.Windows.Forms.DataGridViewTextBoxColumn JobDetails;
		private System.Windows.Forms.DataGridViewTextBoxColumn Host;
		private System.Windows.Forms.DataGridViewTextBoxColumn LastRuntime;
		private System.Windows.Forms.DataGridViewTextBoxColumn LastReturnCode;
		private System.Windows.Forms.DataGridViewTextBoxColumn NextRuntime;
		private System.Windows.Forms.DataGridViewTextBoxColumn Status;
		/// <summary>
		/// Rows are filled with eight values, so this ninth column stays empty for every row.
		/// </summary>
		private System.Windows.Forms.DataGridViewTextBoxColumn Column1;

		public SMSQLJobsCtrl()
		{
			InitializeComponent();

			// This is a static event, so the handler can still fire after the control is disposed;
			// the handler therefore checks IsDisposed before anything else.
			SMSQLNotificationHandler.eventJobs_NotifyRefresh += new SMSQLNotificationHandler.Jobs_NotifyRefresh(SMSQLNotificationHandler_eventJobs_NotifyRefresh);
			this.gridJobs.MouseClick += new System.Windows.Forms.MouseEventHandler(this.gridJobs_MouseClick);
			this.gridJobs.SelectionChanged += new EventHandler(gridJobs_SelectionChanged);
		}

		/// <summary>
		/// The Actions pane is rebuilt on every selection change so View/Edit appears only while a
		/// Windows task row is selected.
		/// </summary>
		void gridJobs_SelectionChanged(object sender, EventArgs e)
		{
			try
			{
				LoadActionPane();
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("An error occured while loading the Actions pane elements for a change in job selection.\nDetails:" + ex.Message,
					"SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show("An error occured while loading the Actions pane elements for a change in job selection.",
					"SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		/// <summary>
		/// Only a right click opens the console context menu; any exception is swallowed so a click
		/// never raises a dialog.
		/// </summary>
		private void gridJobs_MouseClick(object sender, MouseEventArgs e)
		{
			try
			{
				if (e.Button == System.Windows.Forms.MouseButtons.Right)
				{
					m_parentView.ShowContextMenu(this.PointToScreen(e.Location), true);
				}
			}
			catch (Exception)
			{
				// ignore any exception
			}
		}

		/// <summary>
		/// Used to re-post a notification onto the UI thread through BeginInvoke.
		/// </summary>
		public delegate void NotificationHandlerDelegate(string strServer);

		/// <summary>
		/// Refreshes only when the notified server matches the agent's server ignoring case, e.g.
		/// "SQL01" and "sql01"; a null or empty name, or a missing agent, leaves the grid
		/// unchanged.
		/// </summary>
		void SMSQLNotificationHandler_eventJobs_NotifyRefresh(string strServer)
		{
			try
			{
				if (IsDisposed)
				{
					return;
				}
			}
			catch (Exception )
			{ }
			catch 
			{ }

			try
			{
				if (string.IsNullOrEmpty(strServer))
				{
					return;
				}

				if ((m_Agent == null) || (string.IsNullOrEmpty(m_Agent.m_strServer)))
				{
					return;
				}

				if (m_Agent.m_strServer.ToLower() != strServer.ToLower())
				{
					return;
				}

				// Notifications may arrive off the UI thread; BeginInvoke queues this same handler
				// on the UI thread and returns, and the queued call passes the checks again before
				// rebuilding the grid.
				if (InvokeRequired)
				{
					BeginInvoke(new NotificationHandlerDelegate(SMSQLNotificationHandler_eventJobs_NotifyRefresh), new Object[] { strServer });
					return;
				}
				InitializeControl();
			}
			catch (Exception e)
			{
				SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An Error occured while loading SnapManager scheduled job information.", e, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch
			{
				SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An Error occured while loading SnapManager scheduled job information.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		private void gridJobs_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{

		}
		/// <summary>
		/// Picks the cluster node name for an MSCS setup and the SQL host name otherwise; m_Agent
		/// must already be set.
		/// </summary>
		private void PopulateHosts()
		{
			m_hosts.Clear();

			if (m_Agent.m_Data.m_bMSCS)
			{
				m_hosts.Add(m_Agent.m_Data.m_strMSCSNode);
			}
			else
			{
				m_hosts.Add(m_Agent.m_Data.m_strSQLHostName);
			}
		}
		#region IFormViewControl Members
		/// <summary>
		/// If the view is not an SMSQLJobsView, the cast throws and m_parentView stays null, so
		/// LoadActionPane later returns early.
		/// </summary>
		void IFormViewControl.Initialize(FormView parentSelectionFormView)
		{
			try
			{
				m_parentView = (SMSQLJobsView)parentSelectionFormView;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Failed to load the scheduled jobs information. Try again.\nDetails : " + ex.Message,
					SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
		}
		#endregion

		/// <summary>
		/// Returns with the grid untouched when the scope node is not an SMSQLJobsNode; otherwise
		/// the grid is cleared and refilled, with Windows tasks first, then SQL Agent jobs, then
		/// the Actions pane.
		/// </summary>
		public void InitializeControl()
		{
			SMSQLJobsNode regNode = (m_parentView.ScopeNode as SMSQLJobsNode);
			if (regNode == null)
			{
				return;
			}

			m_Agent = regNode.m_ServerData.m_Agent;
			PopulateHosts();
			gridJobs.Rows.Clear();
			m_SchedulerWrapper = new SMSchedulerWrapper(m_hosts);
			// On the Windows 2016 path the status comes from eStatus; on the other path it comes
			// from m_Task.
			if(m_SchedulerWrapper.IsWindows2016())
			{
				m_ScheduleInfo = m_SchedulerWrapper.GetV2_ScheduledJobs(SMSchedulerWrapper.CmdletOp.GetScheduledJobs);
			}
			else
			{
				m_ScheduleInfo = m_SchedulerWrapper.GetScheduledJobs(SMSchedulerWrapper.CmdletOp.GetScheduledJobs);
			}

			for (int hostCntr = 0; hostCntr < m_ScheduleInfo.Count; hostCntr++)
			{
				SMScheduleInfo smScheduleInfo = m_ScheduleInfo[hostCntr];

				// Kept as "Idle" when the older path has no m_Task.
				string jobState = "Idle";
				if (m_SchedulerWrapper.IsWindows2016())
				{
					jobState = smScheduleInfo.eStatus.ToString();
				}
				else 
				{
					if (smScheduleInfo.m_Task != null)
					{
						jobState = smScheduleInfo.m_Task.Status.ToString();
					}
				}

				string nextRunTime = smScheduleInfo.m_NextRunTime.ToString();
				if (SMSTR.Valid(nextRunTime))
				{
					// This is the text of DateTime.MinValue in a US-style culture, which is shown
					// as "Never".
					if (nextRunTime.ToLower() == "1/1/0001 12:00:00 AM".ToLower())
					{
						nextRunTime = "Never";
					}
				}
				// The OLE Automation zero date is shown as blank. This check is case-sensitive and
				// runs even when SMSTR.Valid fails.
				if (nextRunTime.Equals("12/30/1899 12:00:00 AM"))
				{
					nextRunTime = " ";
				}

				string lastRunTime = smScheduleInfo.m_LastRunTime.ToString();
				if (SMSTR.Valid(lastRunTime))
				{
					if (lastRunTime.ToLower() == "1/1/0001 12:00:00 AM".ToLower())
					{
						lastRunTime = "Never";
					}
				}

				// Formats the code in lowercase hex, e.g. 255 becomes "0xff"; if formatting
				// throws, the row keeps "0x0".
				string lastReturnCode = "0x0";
				try
				{
					lastReturnCode = string.Format("0x{0:x}", smScheduleInfo.nLastReturnCode);
				}
				catch (Exception)
				{
				}
				
				// The eight values fill the first eight columns in order. The "Windows Scheduled
				// Task" text is also what actionDel_Triggered compares against to choose its
				// branch.
				string[] RowData = { smScheduleInfo.m_strJob, "Windows Scheduled Task" , smScheduleInfo.m_strJobDetails, smScheduleInfo.m_strHost, lastRunTime, lastReturnCode, nextRunTime, jobState};
				int rowIndex = gridJobs.Rows.Add(RowData);
				gridJobs.Rows[rowIndex].Tag = smScheduleInfo;
			}

			//scan the SnapManager job agents in all hosts
			GaldaLor.SnapManager.SMSQLServices.SmSqlServers ppServers = null;
			// Passed as true to GetAvailableSqlServers; the returned list is walked by index up to
			// nServers.
			bool bServers = true;
			m_Agent.m_Provider.admin.GetAvailableSqlServers(out ppServers, bServers);

			//loop thru the sqlservers available on the host servers
			for (int nCnt = 0; nCnt < ppServers.nServers; nCnt++)
			{
				//for mscs machine skip the loop anywhere if thevirtual server does not match with the connection instance
				if (m_Agent.m_Data.m_bMSCS && m_Agent.m_strInstance.ToLower() != ppServers.ppwszServer[nCnt].ToLower())
				{
					continue;
				}

				Server srvSQL = null;

				//create a connection to SQL instance
				try
				{
					// An instance that cannot be reached is skipped silently, so its jobs simply
					// do not appear.
					srvSQL = SMSQLClientCommon.SMSQLClientCommon.CreateSMOServerConnection(ppServers.ppwszServer[nCnt], m_Agent.m_Data.m_strLogin, m_Agent.m_Data.m_strPasswd, m_Agent.m_Data.m_bNTAuth);
				}

				//ignore any SQL services connection error.
				catch
				{
					continue;
				}

				int nMajorVer = srvSQL.VersionMajor;
				Microsoft.SqlServer.Management.Smo.Agent.JobServer jobServer = srvSQL.JobServer;

				//get job servr objects
				foreach (Microsoft.SqlServer.Management.Smo.Agent.Job job in jobServer.Jobs)
				{
					// Only jobs recognised by IsSmSqlJob are listed; all other Agent jobs on the
					// instance are skipped.
					bool bJob = SMSQLClientCommon.SmSqlAgentJobMgr.IsSmSqlJob(job);
					if (bJob)
					{
						//get the job step or description
						string strStep = string.Empty;
						// The details column shows the job step text, or the job description when
						// the job has no step.
						if (job.HasStep)
						{
							strStep = SMSQLClientCommon.SmSqlAgentJobMgr.GetJobStep(job);
						}
						else
						{
							strStep = job.Description;
						}

						string strLastRunDate ;
						string strNextRunDate ;

						// SMO reports a date that was never set as DateTime.MinValue; this is a
						// DateTime comparison, so unlike the task branch it does not depend on
						// culture.
						if (job.LastRunDate == DateTime.MinValue)
						{
							strLastRunDate = "Never";
						}
						else
						{
							strLastRunDate = job.LastRunDate.ToString();
						}

						if (job.NextRunDate == DateTime.MinValue)
						{
							strNextRunDate = "Never";
						}
						else
						{
							strNextRunDate = job.NextRunDate.ToString();
						}

						// The return-code column gets GetJobStatus of the last outcome, the status
						// column gets an empty string, and Host gets the instance name that the
						// delete handler reconnects to.
						object[] aJobInfo = {job.Name, "SQL Agent Job", strStep, ppServers.ppwszServer[nCnt],
												strLastRunDate,  SMSQLClientCommon.SmSqlAgentJobMgr.GetJobStatus(job.LastRunOutcome), 
												strNextRunDate, string.Empty};
						int nRow = gridJobs.Rows.Add(aJobInfo);
						// The SMO Job is kept so the delete handler can remove it by JobID.
						gridJobs.Rows[nRow].Tag = job;
					}
				}
			}
			// The grid was rebuilt, so the actions must be recomputed for the new selection.
			LoadActionPane();
		}

		/// <summary>
		/// Sets the Refresh verb and the title "&lt;parent name&gt; - Schedule", clears the old
		/// actions, and adds View/Edit only for a Windows task row plus Delete Job in every case.
		/// It returns without changes when the view, its scope node or that node's parent is
		/// missing.
		/// </summary>
		public void LoadActionPane()
		{
			try
			{
				if ((m_parentView == null) || (m_parentView.ScopeNode == null) || (m_parentView.ScopeNode.Parent == null))
				{
					return;
				}
				string strDisplayName = m_parentView.ScopeNode.Parent.DisplayName;

				m_parentView.SelectionData.EnabledStandardVerbs = StandardVerbs.Refresh;
				m_parentView.SelectionData.DisplayName = strDisplayName + " - Schedule";
				m_parentView.SelectionData.Update(m_parentView.SelectionData.DisplayName, false);
				// Clearing before adding keeps repeated calls on every selection change from
				// stacking duplicate actions.
				m_parentView.SelectionData.ActionsPaneItems.Clear();

				if ((gridJobs.SelectedRows != null) && (gridJobs.SelectedRows.Count > 0) && (gridJobs.SelectedRows[0] != null))
				{
					if ((gridJobs.SelectedRows[0].Tag != null) && (gridJobs.SelectedRows[0].Tag is SMScheduleInfo))
					{
						Microsoft.ManagementConsole.Action viewEdit = new Microsoft.ManagementConsole.Action("&View/Edit", "View/Edit");
						viewEdit.ImageIndex = 4;
						viewEdit.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionSch_Triggered);
						m_parentView.SelectionData.ActionsPaneItems.Add(viewEdit);
					}
				}

				Microsoft.ManagementConsole.Action actionDel = new Microsoft.ManagementConsole.Action("Delete &Job", "Delete Job");
				actionDel.ImageIndex = 22;
				actionDel.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionDel_Triggered);
				m_parentView.SelectionData.ActionsPaneItems.Add(actionDel);
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show("An error occured while loading the Actions pane elements.\nDetails:" + e.Message,
					"SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show("An error occured while loading the Actions pane elements.",
					"SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		/// <summary>
		/// Starts the selected Windows task unless it is already running, then refreshes the grid.
		/// </summary>
		private void actionRun_Triggered(object sender, ActionEventArgs e)
		{
			try
			{
				if (gridJobs.SelectedRows == null || gridJobs.SelectedRows.Count <= 0)
				{
					return;
				}
				DataGridViewRow row = gridJobs.SelectedRows[0];
				if (row == null)
				{
					return;
				}

				SMScheduleInfo smJob = (row.Tag as SMScheduleInfo);
				if (smJob == null)
				{
					return;
				}

				if (smJob.m_Task != null)
				{
					if (smJob.m_Task.Status == TaskScheduler.TaskStatus.Running)
					{
						MessageBox.Show("The job is alreay running. Wait for it to complete before starting again.",
							SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}

					// Only the stored m_Task can be started; when it is null nothing runs, but the
					// grid is still refreshed.
					smJob.m_Task.Run();
				}
				InitializeControl();
			}
			catch (Exception ex)
			{
				MessageBox.Show("An error occured during the operation. Refresh and retry." + "\nDetails : " + ex.Message + "\nStack Trace : " + ex.StackTrace,
					SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}


		}

		/// <summary>
		/// The branch depends on the JobType cell: Windows tasks are deleted through the Task
		/// Scheduler on one or more hosts, and SQL Agent jobs through a new SMO connection. The
		/// grid is refreshed only when the try block completes without returning early or throwing.
		/// </summary>
		private void actionDel_Triggered(object sender, ActionEventArgs e)
		{
			try
			{
				if (gridJobs.SelectedRows == null || gridJobs.SelectedRows.Count <= 0)
				{
					MessageBox.Show("Select the job to be deleted. ", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				DataGridViewRow row = gridJobs.SelectedRows[0];
				if (row == null)
				{
					MessageBox.Show("Select the job to be deleted. ", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				if (row.Cells["JobType"].Value == "Windows Scheduled Task")
				{
					//get the SMScheduleInfo object for the windows scheduler task schedule
					SMScheduleInfo jobFile = (row.Tag as SMScheduleInfo);
					if (jobFile == null)
					{
						MessageBox.Show("Refresh and select a valid job to be deleted.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					List<string> TaskNodes = new List<string>();
					// In a cluster the Yes/No question replaces the plain confirmation: Yes
					// deletes from every node, and No still deletes from one node, the active node
					// or the server name.
					if ((m_Agent != null) && (m_Agent.m_Data.m_bMSCS))
					{
						bool bAllNodes = false;
						string strNodes = m_Agent.FormatClusterNodes();
						string strMsg = "SQL Server : " + m_Agent.m_strInstance + " [ Host: " + m_Agent.m_Data.m_strMSCSNode + " ] is a clustered configuration.\nDo you want to delete this job from all of the cluster nodes?.\n" + strNodes;
						DialogResult result = MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
						if (result == DialogResult.Yes)
						{
							bAllNodes = true;
						}

						if (bAllNodes)
						{
							// With no node list the server name is the only target; otherwise each
							// listed node is added, e.g. cNodeCount 3 adds three names.
							if ((m_Agent.m_ClusterNodes.cNodeCount == 0) || (m_Agent.m_ClusterNodes.NodeName == null))
							{
								TaskNodes.Add(m_Agent.m_Data.m_strServerName);
							}
							else
							{
								for (Int32 nIndex = 0; nIndex < m_Agent.m_ClusterNodes.cNodeCount; nIndex++)
								{
									TaskNodes.Add(m_Agent.m_ClusterNodes.NodeName[nIndex]);
								}

							}
						}
						else
						{
							if ((m_Agent.m_Data.m_bMSCS) && (m_Agent.m_ClusterNodes.strActiveNode != null)
								&& (m_Agent.m_ClusterNodes.strActiveNode != string.Empty))
							{
								TaskNodes.Add(m_Agent.m_ClusterNodes.strActiveNode);
							}
							else
							{
								TaskNodes.Add(m_Agent.m_Data.m_strServerName);
							}
						}

					}
					else
					{
						//select confirmation before dropping the schedule
						DialogResult result = MessageBox.Show("Confirm that you want to delete this job.\n", SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						if (result == DialogResult.No)
						{
							return;
						}

						//single node server
						TaskNodes.Add(jobFile.m_strHost);
					}

					//loop thru all the nodes and complete the deletion
					foreach (string s in TaskNodes) {
						// Prefixes the host with two backslashes, e.g. "\\NODE1", to reach that
						// machine's task scheduler.
						TaskScheduler.ScheduledTasks taskScheduler = new TaskScheduler.ScheduledTasks("\\\\" + s);
						// The task is deleted by its job name; a false result on one node shows no
						// message and the loop moves on to the next node.
						bool bReturn = taskScheduler.DeleteTask(jobFile.m_strJob);
						if(bReturn == true){
							//delete the entry from the grid view
							MessageBox.Show("Job [" + jobFile.m_strJob + "] has been deleted successfully from " + s, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
					 
							// The row is removed only for the node that matches the row's host;
							// deletions from other nodes just show a success message.
							if (s.ToLower() == jobFile.m_strHost)
							{
								gridJobs.Rows.Remove(row);
							}
                        } 
					}
				}
				else
				{
					// For SQL Agent rows the Host cell holds the instance name that gets the new
					// connection.
					string strServer = (string)row.Cells["Host"].Value;
					if (string.IsNullOrEmpty(strServer))
					{
						MessageBox.Show("Select a valid job to be deleted.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}

					// The SMO Job stored during the refresh supplies the name and JobID; the
					// removal runs on a fresh connection.
					Microsoft.SqlServer.Management.Smo.Agent.Job job = row.Tag as Microsoft.SqlServer.Management.Smo.Agent.Job;

					DialogResult result = MessageBox.Show("Confirm what you wish to delete this job [" + job.Name + "] from [" + strServer + "].\n", SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (result == DialogResult.No)
					{
						return;
					}

					Server srvSQL = SMSQLClientCommon.SMSQLClientCommon.CreateSMOServerConnection(strServer, m_Agent.m_Data.m_strLogin, m_Agent.m_Data.m_strPasswd, m_Agent.m_Data.m_bNTAuth);
					int nMajorVer = srvSQL.VersionMajor;
					//get job servr objects
					Microsoft.SqlServer.Management.Smo.Agent.JobServer jobServer = srvSQL.JobServer;
					if (jobServer != null)
					{
						jobServer.RemoveJobByID(job.JobID);
						MessageBox.Show("The job [" + job.Name + "] is deleted successfully from " + strServer, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
						gridJobs.Rows.Remove(row);
					}
					else
					{
						MessageBox.Show("Error: The job server information retrieved is null.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("An error occured during the delete operation. Refresh and retry." + "\nDetails : " + ex.Message + "\nStack Trace : " + ex.StackTrace,
					SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// Reached after a completed delete or after a declined confirmation; early returns
			// inside the try block skip it.
			InitializeControl();
		}

		/// <summary>
		/// Opens the scheduler's edit dialog for the selected Windows task and refreshes afterwards
		/// so edits appear in the grid.
		/// </summary>
		private void actionSch_Triggered(object sender, ActionEventArgs e)
		{
			try
			{
				if (gridJobs.SelectedRows == null || gridJobs.SelectedRows.Count <= 0)
				{
					MessageBox.Show("Select the job to be deleted. ", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				DataGridViewRow row = gridJobs.SelectedRows[0];
				if (row == null)
				{
					MessageBox.Show("Select the job to be deleted. ", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				SMScheduleInfo gs1 = row.Tag as SMScheduleInfo;
                if (gs1 == null)
				{
					MessageBox.Show("Refresh and select a valid job to be deleted.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				if (m_SchedulerWrapper.IsWindows2016() )
                {
                    // On the Windows 2016 path the task is looked up again by job name; when no
                    // task is found, only a message is shown.
                    Task scTask =  m_SchedulerWrapper.GetTask(gs1.m_strJob, SMSchedulerWrapper.CmdletOp.GetScheduledJobs);
                    if (scTask != null)
                    {
                        scTask.DisplayForEdit();
                    }
                    else
                    {
                        MessageBox.Show("Job name is not correct");
                    }
                }
                else
                {
                    // On the older path the task object stored during the refresh is edited
                    // directly.
                    gs1.m_Task.DisplayForEdit();
                }
				InitializeControl();
			}
			catch (Exception ex)
			{
				MessageBox.Show("An error occured during the operation. Refresh and retry." + "\nDetails : " + ex.Message + "\nStack Trace : " + ex.StackTrace,
					SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out a two-row table with a header panel above the grid. MultiSelect is off and
		/// whole rows are selected, so SelectedRows[0] is the only selection the handlers read, and
		/// the column names match the keys used in row.Cells.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLJobsCtrl));
			System.Windows.Forms.DataGridViewCellStyle alternatingRowStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle columnHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle rowHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
			this.tableJobs = new System.Windows.Forms.TableLayoutPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.gridJobs = new System.Windows.Forms.DataGridView();
			this.JobName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.JobType = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.JobDetails = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Host = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.LastRuntime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.LastReturnCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.NextRuntime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tableJobs.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridJobs)).BeginInit();
			this.SuspendLayout();
			// 
			// tableJobs
			// 
			resources.ApplyResources(this.tableJobs, "tableJobs");
			this.tableJobs.Controls.Add(this.panel1, 0, 0);
			this.tableJobs.Controls.Add(this.gridJobs, 0, 1);
			this.tableJobs.Name = "tableJobs";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Controls.Add(this.label1);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.label1.Name = "label1";
			// 
			// gridJobs
			// 
			alternatingRowStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(240)))), ((int)(((byte)(241)))));
			alternatingRowStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			alternatingRowStyle.ForeColor = System.Drawing.SystemColors.ControlText;
			alternatingRowStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			alternatingRowStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			this.gridJobs.AlternatingRowsDefaultCellStyle = alternatingRowStyle;
			this.gridJobs.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
			this.gridJobs.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Raised;
			columnHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			columnHeaderStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(230)))), ((int)(((byte)(232)))));
			columnHeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			columnHeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			columnHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			columnHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			columnHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.gridJobs.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
			this.gridJobs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridJobs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.JobName,
			this.JobType,
			this.JobDetails,
			this.Host,
			this.LastRuntime,
			this.LastReturnCode,
			this.NextRuntime,
			this.Status,
			this.Column1});
			defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
			defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
			defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.gridJobs.DefaultCellStyle = defaultCellStyle;
			resources.ApplyResources(this.gridJobs, "gridJobs");
			this.gridJobs.MultiSelect = false;
			this.gridJobs.Name = "gridJobs";
			rowHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			rowHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
			rowHeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			rowHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
			rowHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			rowHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			rowHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.gridJobs.RowHeadersDefaultCellStyle = rowHeaderStyle;
			this.gridJobs.RowHeadersVisible = false;
			this.gridJobs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			// 
			// JobName
			// 
			resources.ApplyResources(this.JobName, "JobName");
			this.JobName.Name = "JobName";
			this.JobName.ReadOnly = true;
			// 
			// JobType
			// 
			resources.ApplyResources(this.JobType, "JobType");
			this.JobType.Name = "JobType";
			// 
			// JobDetails
			// 
			resources.ApplyResources(this.JobDetails, "JobDetails");
			this.JobDetails.Name = "JobDetails";
			this.JobDetails.ReadOnly = true;
			// 
			// Host
			// 
			resources.ApplyResources(this.Host, "Host");
			this.Host.Name = "Host";
			this.Host.ReadOnly = true;
			// 
			// LastRuntime
			// 
			resources.ApplyResources(this.LastRuntime, "LastRuntime");
			this.LastRuntime.Name = "LastRuntime";
			this.LastRuntime.ReadOnly = true;
			// 
			// LastReturnCode
			// 
			resources.ApplyResources(this.LastReturnCode, "LastReturnCode");
			this.LastReturnCode.Name = "LastReturnCode";
			this.LastReturnCode.ReadOnly = true;
			// 
			// NextRuntime
			// 
			resources.ApplyResources(this.NextRuntime, "NextRuntime");
			this.NextRuntime.Name = "NextRuntime";
			this.NextRuntime.ReadOnly = true;
			// 
			// Status
			// 
			resources.ApplyResources(this.Status, "Status");
			this.Status.Name = "Status";
			this.Status.ReadOnly = true;
			// 
			// Column1
			// 
			resources.ApplyResources(this.Column1, "Column1");
			this.Column1.Name = "Column1";
			// 
			// SMSQLJobsCtrl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(230)))), ((int)(((byte)(232)))));
			this.Controls.Add(this.tableJobs);
			this.Name = "SMSQLJobsCtrl";
			this.tableJobs.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridJobs)).EndInit();
			this.ResumeLayout(false);
		}
	} //end class
} //end namepsace
