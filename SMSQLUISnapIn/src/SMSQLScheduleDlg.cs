using System;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using TaskScheduler;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// The console's schedule dialog: the common schedule dialog for the agent's server, given the
    /// cmdlet line to run (SetSchedule) and its start and repetition (SetJobDuration). In import mode
    /// (m_bImportJob) it only asks for the account the imported jobs run as. DeleteCloneJobs removes
    /// the resync and auto-delete jobs scheduled for clones that are deleted.
    /// </summary>
    public class SMSQLScheduleDlg : SMSQLUICommon.SMSQLScheduleDlg
    {
        public SMSQLAgent m_Agent;
        public bool m_bImportJob = false;
        public bool m_bCloneFromBackSet = false;
        public bool m_bVerify;
        public bool m_bClusterAware;
        public EnumRetentionType m_eRetention;

        public SMSQLScheduleDlg(SMSQLAgent agent)
            : base(null, null, agent.m_strServer, agent.m_strServer, null)
        {
            m_Agent = agent;
            checkDelete.Visible = false;
        }

        public void SetSchedule(string strAppName, string strParams, string strStartingDir, bool bBackup,
            bool bVerify, EnumRetentionType eRetention, bool bClusterAware)
        {
            m_strAppName = strAppName;
            m_strParams = strParams;
            m_strStartingDir = strStartingDir;
            m_bVerify = bVerify;
            m_eRetention = eRetention;
            m_bClusterAware = bClusterAware;
        }

        /// <summary>
        /// The job starts at startTime (the auto-delete job at endTime), daily when daysInterval is
        /// set, else once.
        /// </summary>
        public void SetJobDuration(short daysInterval, short minsInterval, short minsDuration,
            DateTime startTime, DateTime endTime, bool bAutoDelete)
        {
            DateTime start = bAutoDelete ? endTime : startTime;
            if (start > DateTimePicker.MinimumDateTime && start < DateTimePicker.MaximumDateTime)
                dateTimeStart.Value = start;
            comboFrequency.SelectedIndex = daysInterval > 0 ? 1 : 0;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!m_bImportJob)
                return;
            // Only the account is asked for: the imported jobs are created by the caller.
            Button buttonAccount = new Button { Text = buttonOK.Text, Bounds = buttonOK.Bounds };
            buttonAccount.Click += new EventHandler(OnAccountOK);
            buttonOK.Visible = false;
            Controls.Add(buttonAccount);
            AcceptButton = buttonAccount;
            txtJob.Enabled = false;
            txtCommand.Enabled = false;
            comboFrequency.Enabled = false;
            dateTimeStart.Enabled = false;
            radioButtonSqlJob.Enabled = false;
        }

        private void OnAccountOK(object sender, EventArgs e)
        {
            if (txtPassword.Text != txtConfirmPassword.Text)
            {
                MessageBox.Show("The passwords do not match.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Deletes the "CloneResync__db__..." and "CloneAutoDel__db__..." tasks of each deleted clone
        /// (pDBs.pDbs[nServers[i]].pDb[nDBs[i]]) on the server, and on every cluster node when
        /// bClusterAware.
        /// </summary>
        public void DeleteCloneJobs(bool bClusterAware, SmSqlInstances pDBs, int[] nServers, int[] nDBs)
        {
            if (pDBs == null || nServers == null || nDBs == null)
                return;
            System.Collections.Generic.List<string> hosts = new System.Collections.Generic.List<string>();
            hosts.Add(m_Agent.m_strServer);
            if (bClusterAware && m_Agent.m_ClusterNodes.NodeName != null)
            {
                for (int n = 0; n < m_Agent.m_ClusterNodes.cNodeCount; n++)
                    hosts.Add(m_Agent.m_ClusterNodes.NodeName[n]);
            }
            foreach (string strHost in hosts)
            {
                ScheduledTasks tasks = new ScheduledTasks(@"\\" + strHost);
                string[] names = tasks.GetTaskNames();
                for (int i = 0; i < nServers.Length && i < nDBs.Length; i++)
                {
                    string strDb = pDBs.pDbs[nServers[i]].pDb[nDBs[i]].wszDbName;
                    foreach (string strTask in names)
                    {
                        if (strTask.StartsWith("CloneResync__" + strDb + "__") || strTask.StartsWith("CloneAutoDel__" + strDb + "__"))
                            tasks.DeleteTask(strTask);
                    }
                }
            }
        }
    }
}
