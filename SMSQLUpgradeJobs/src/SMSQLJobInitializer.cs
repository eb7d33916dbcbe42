/*
 * Prepares and shows the scheduling dialog that moves one legacy SnapManager job, either a Windows
 * scheduled task or a SQL Server Agent job, to a target host. ScheduleJob connects an SMSQLAgent
 * to find out whether the target is clustered and, if so, switches the host to the cluster node.
 * It then reads the install folder from that machine's registry through ConstructPath and fills in
 * the dialog. Once the dialog is accepted, it can delete the legacy job and then refreshes
 * m_ctrlMigrate, which must be assigned before ScheduleJob is called.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.SqlServer.Management.Smo.Agent;
using SMSQLUICommon;
using SMScheduler;
using SMSQLClientCommon;
using TaskScheduler;

namespace SMSQLUpgradeJobs
{
	public class SMSQLJobInitializer
	{
		private static string POWERSHELL = "SMSQLJoblauncher.exe";
        private SMScheduleInfo m_schInfo;
        private Job m_sqlJob;
		public string m_strCmdletJob = string.Empty;
		public string m_TargetHost = string.Empty;
        public string m_TargetServer = string.Empty;
		public string m_TargetInstance = string.Empty;

		public string m_SourceServer = string.Empty;

		public string m_strJob = string.Empty;

		private static string SM_INSTALL_PATH = "SchedCliExePath";

		public SMSQLAgent m_Agent;
		public bool bConnection;
		public SMSQLMigrateJobs m_ctrlMigrate;

        public SMSQLJobInitializer(string szHost, string szServer, string szSourceServer, string szCmdletJob, SMScheduleInfo schInfo, Job sqlJob)
		{
			m_TargetHost = szHost;
			m_TargetInstance = szServer;
            // A host given as server\instance keeps only the part before the backslash, so
            // NODE1\INST gives NODE1; a plain name is used whole.
            int idx = m_TargetHost.IndexOf("\\");
            if (idx != -1)
            {
			    m_TargetServer = m_TargetHost.Substring(0, idx);
            }
            else
			    m_TargetServer = m_TargetHost;
			m_strCmdletJob = szCmdletJob;
			m_SourceServer = szSourceServer;
            m_schInfo = schInfo;
            m_sqlJob = sqlJob;
        }

		//
		// Returns FALLBACK if fails to get PowerShell path		
		//
		public string ConstructPath(out string strInstallPath)
		{
			const string PS_PREFIX = " -PSConsoleFile \"{0}smeshell.psc1\" -Command ";
			const string FALLBACK_PS_PREFIX = " -PSConsoleFile smeshell.psc1 -Command ";

			// strInstallPath stays empty on every fallback path and is set only when a non-empty
			// install path is read.
			strInstallPath = string.Empty;
			// construct the full path to powershell console file
			try
			{
				RegistryKey rk = null;
				// The local machine name is matched case-insensitively so that the local registry
				// is opened directly; any other host goes through the remote registry, whose
				// failures end in the catch below.
				if (m_TargetHost.ToLower() == System.Net.Dns.GetHostName().ToLower())
				{
					rk = Registry.LocalMachine;
				}
				else
				{	
					rk  = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, m_TargetHost);	
				
				}
				if ( rk == null) 
						return FALLBACK_PS_PREFIX;

				RegistryKey rkSub = rk.OpenSubKey(SMSQLKeyStringsBase.CLIENT_KEY, false);
				if (rkSub == null)
					return FALLBACK_PS_PREFIX;
				Object path = rkSub.GetValue(SM_INSTALL_PATH);
				if (path == null)
				{
					return FALLBACK_PS_PREFIX;
				}
				string strPath = path as string;
				if ( strPath == null || strPath == string.Empty)
				{
					return FALLBACK_PS_PREFIX;
				}
				else
				{
					strInstallPath = strPath;
					// The stored path is joined directly to the file name, so C:\SM\ gives
					// -PSConsoleFile "C:\SM\smeshell.psc1"; the path needs its own trailing
					// separator.
					strPath = string.Format(PS_PREFIX, strPath);
				}
				return strPath;
			}
			catch (System.Exception e)
			{
                MessageBox.Show("An error occurred while reading registry from server: " + m_TargetHost + "\n.Please specify the host name of the cluster node for Windows scheduled Tasks." +
                                    "\nError Details: " + e.Message, "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return FALLBACK_PS_PREFIX;
			}
		}
		//this reconstructs the jobstring command line
		public void ReInitJob(string strTargetServer, SMSQLScheduleDlg dlg)
		{
			m_TargetServer = strTargetServer;
			string strCmdletJob;
			strCmdletJob = m_strCmdletJob;

			string strInstallPath = string.Empty;
			// Only strInstallPath from this call reaches the dialog, as its starting directory.
			string strPath = ConstructPath(out strInstallPath);
			m_strJob = strCmdletJob;
			dlg.m_strAppName = POWERSHELL;
			dlg.m_strParams = m_strJob;
			dlg.m_strStartingDir = strInstallPath;
			dlg.m_ctrlMigrate = m_ctrlMigrate;
		}

		//opens the schedule jobs dialog
		public void ScheduleJob()
		{
			string strCmdletJob = m_strCmdletJob;

			string strInstallPath = string.Empty;
				m_strJob = strCmdletJob;
            string strRunAs = string.Empty;
            string strPassword = string.Empty;
			// Connects with Windows authentication and empty credentials; if an exception is
			// thrown, it is reported and scheduling goes on.
			m_Agent = new SMSQLAgent(m_TargetServer);
			m_Agent.m_strInstance = m_TargetInstance;
            try
            {
                bConnection = m_Agent.ConnectToSQLServer(true, strRunAs, strPassword);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Connection to Server : " + m_TargetServer + " failed. Cluster / Host resolution will not be done.", "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Information);
            } 
			// For a cluster, the host is replaced by the node name before ConstructPath runs, so
			// the install folder comes from that node's registry.
			if ( m_Agent.m_Data.bMSCS )
			{
				m_TargetHost = m_Agent.m_Data.strMSCSNode;
			}
			ConstructPath(out strInstallPath);
            string strJob = string.Empty;
            // The legacy job name comes from the Windows task when schedule info is present and
            // otherwise from the SQL Agent job, so one of the two must be non-null.
            if (m_schInfo != null)
                strJob = m_schInfo.m_Task.Name;
            else
                strJob = m_sqlJob.Name;
			SMSQLScheduleDlg dlg = new SMSQLScheduleDlg(m_schInfo != null ? m_schInfo.m_Task : null, m_sqlJob, m_TargetHost, m_SourceServer, this);
			dlg.m_strAppName = POWERSHELL;
			dlg.m_strParams = m_strJob;
			dlg.m_strStartingDir = strInstallPath;
			dlg.m_ctrlMigrate = m_ctrlMigrate;
			dlg.radioButtonSqlJob.Checked = m_ctrlMigrate.radioButtonSqlJob.Checked;
			dlg.radioButtonWinJob.Checked = m_ctrlMigrate.radioButtonWinJob.Checked; 
			// Run-as credentials apply only to Windows tasks, so they are disabled when the SQL
			// job type is chosen.
			if (dlg.radioButtonSqlJob.Checked)
			{
				dlg.txtRunAs.Enabled = false;
				dlg.txtPassword.Enabled = false;
				dlg.txtConfirmPassword.Enabled = false;
				dlg.buttonBrowse.Enabled = false;
			}
			else
			{
				dlg.txtRunAs.Enabled = true;
				dlg.txtPassword.Enabled = true;
				dlg.txtConfirmPassword.Enabled = true;
                dlg.buttonBrowse.Enabled = true;
			}

            if ( dlg.ShowDialog() == DialogResult.OK )
			{
				// Deletion is offered only when the job was renamed; keeping the same name skips
				// it and just refreshes the controls.
				if (dlg.checkDelete.Enabled && dlg.checkDelete.Checked && strJob != dlg.txtJob.Text)
				{
					DialogResult res = MessageBox.Show("The legacy SnapManager Job: " + strJob + 
						" will be deleted." +
						"Please choose 'Yes' to confirm.", "SnapManager for SQL Server", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (res == DialogResult.Yes)
					{
						bool bRes = false;
						if (dlg.radioButtonWinJob.Checked)
						{
							// Windows tasks are deleted from the source server's scheduler,
							// reached by its UNC name, while SQL Agent jobs are deleted from the
							// target instance.
							TaskScheduler.ScheduledTasks stskSched = new ScheduledTasks(@"\\" + m_SourceServer);
                            bRes = stskSched.DeleteTask(strJob);
						}
						else
						{
							string strError;
                            bRes = SMSQLClientCommon.SMSQLClientCommon.DeleteSQLServerAgentJob(m_TargetInstance, true, string.Empty, string.Empty, strJob, out strError);
						}
						if (bRes)
						{
							MessageBox.Show("The Job: " + strJob + " has been deleted successfully", "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Information);
							m_ctrlMigrate.InitializeControls();
						}
						// Returning here skips the refresh below, so after a confirmed deletion
						// the controls are refreshed only if it succeeded.
						return;

					}
				}
				
				m_ctrlMigrate.InitializeControls();
			}
		}
	}
}
