/*
 * Lists the legacy SnapManager jobs on a source server and upgrades the selected one to a cmdlet
 * job. Depending on the radio buttons, InitializeControls reads either the Windows scheduled tasks
 * of \\server or the SQL Server Agent jobs through SMO, keeping only the commands that IsLegacyJob
 * accepts. Each row's Tag holds an SMScheduleInfo for a task or the SMO Job for an agent job.
 * OnMigrate splits the chosen command with SplitCommandLine, translates it with SMSQLTranslateJob,
 * shows the result, and hands it with the source job to SMSQLJobInitializer for the target host.
 * Changing the job kind or clicking Refresh reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Agent;
using SMSQLClientCommon;
using SMScheduler;
using TaskScheduler;

namespace SMSQLUpgradeJobs
{
    /// <summary>
    /// Main window: lists the legacy (2.1.2 or earlier) SnapManager jobs of a server, kept as
    /// Windows scheduled tasks or as SQL Server Agent jobs, translates the selected one into a
    /// cmdlet job and schedules that through SMSQLJobInitializer.
    /// </summary>
    public class SMSQLMigrateJobs : Form
    {
        public TextBox txtSourceServer;
        public TextBox txtTargetServer;
        public RadioButton radioButtonWinJob;
        public RadioButton radioButtonSqlJob;
        public ListView listJobs;
        public TextBox txtNewJob;
        public Button buttonRefresh;
        public Button buttonMigrate;
        public Button buttonClose;

        public SMSQLMigrateJobs()
        {
            InitializeComponent();
            // Both servers default to the local host name, which InitializeControls uses right
            // away.
            txtSourceServer.Text = System.Net.Dns.GetHostName();
            txtTargetServer.Text = System.Net.Dns.GetHostName();
            // Must run after InitializeComponent because it reads and fills the controls created
            // there.
            InitializeControls();
        }

        private void InitializeComponent()
        {
            Text = "SnapManager for SQL Server - Upgrade Scheduled Jobs";
            ClientSize = new Size(720, 470);
            MinimumSize = new Size(560, 400);
            StartPosition = FormStartPosition.CenterScreen;

            Controls.Add(new Label { Text = "Server of the legacy jobs:", Left = 12, Top = 15, Width = 170 });
            txtSourceServer = new TextBox { Left = 185, Top = 12, Width = 200 };
            Controls.Add(txtSourceServer);
            Controls.Add(new Label { Text = "SnapManager server:", Left = 12, Top = 45, Width = 170 });
            txtTargetServer = new TextBox { Left = 185, Top = 42, Width = 200 };
            Controls.Add(txtTargetServer);

            radioButtonWinJob = new RadioButton { Text = "Windows scheduled tasks", Left = 400, Top = 12, Width = 200, Checked = true };
            radioButtonSqlJob = new RadioButton { Text = "SQL Server Agent jobs", Left = 400, Top = 40, Width = 200 };
            radioButtonWinJob.CheckedChanged += new EventHandler(OnJobKindChanged);
            Controls.Add(radioButtonWinJob);
            Controls.Add(radioButtonSqlJob);
            buttonRefresh = new Button { Text = "Refresh", Left = 610, Top = 12, Width = 95, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            buttonRefresh.Click += new EventHandler(OnRefresh);
            Controls.Add(buttonRefresh);

            listJobs = new ListView
            {
                Left = 12, Top = 75, Width = 693, Height = 250,
                View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            };
            listJobs.Columns.Add("Job", 180);
            listJobs.Columns.Add("Command", 500);
            Controls.Add(listJobs);

            Controls.Add(new Label { Text = "Translated job:", Left = 12, Top = 335, Width = 170, Height = 18, Anchor = AnchorStyles.Bottom | AnchorStyles.Left });
            txtNewJob = new TextBox
            {
                Left = 12, Top = 355, Width = 693, Height = 60, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical,
                Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            };
            Controls.Add(txtNewJob);

            buttonMigrate = new Button { Text = "Upgrade...", Left = 510, Top = 430, Width = 95, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            buttonMigrate.Click += new EventHandler(OnMigrate);
            buttonClose = new Button { Text = "Close", Left = 610, Top = 430, Width = 95, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            buttonClose.Click += new EventHandler(OnClose);
            Controls.Add(buttonMigrate);
            Controls.Add(buttonClose);
            AcceptButton = buttonMigrate;
        }

        /// <summary>
        /// Fills the list with the legacy jobs of the source server of the chosen kind.
        /// </summary>
        public void InitializeControls()
        {
            // The old translation is cleared as well, so it never sits beside a list it does not
            // belong to.
            listJobs.Items.Clear();
            txtNewJob.Text = string.Empty;
            string strSource = txtSourceServer.Text.Trim();
            try
            {
                if (radioButtonWinJob.Checked)
                {
                    // Builds a UNC machine name, for example "SQLHOST" becomes "\\SQLHOST".
                    ScheduledTasks tasks = new ScheduledTasks(@"\\" + strSource);
                    foreach (string name in tasks.GetTaskNames())
                    {
                        Task task = tasks.OpenTask(name);
                        if (task == null)
                            continue;
                        // The application and its parameters, joined with a blank; this same
                        // string is shown, tested and later translated.
                        string strCmd = task.ApplicationName + " " + task.Parameters;
                        if (!IsLegacyJob(strCmd))
                            continue;
                        // Carries the task and its command so that OnMigrate and the job
                        // initializer can use it.
                        SMScheduleInfo info = new SMScheduleInfo();
                        info.m_Task = task;
                        info.m_strJob = task.Name;
                        info.m_strHost = strSource;
                        info.m_strJobDetails = strCmd;
                        listJobs.Items.Add(new ListViewItem(new string[] { task.Name, strCmd }) { Tag = info });
                    }
                }
                else
                {
                    Server server = global::SMSQLClientCommon.SMSQLClientCommon.CreateSMOServerConnection(strSource, string.Empty, string.Empty, true);
                    foreach (Job job in server.JobServer.Jobs)
                    {
                        string strCmd = SmSqlAgentJobMgr.GetJobStep(job);
                        if (!IsLegacyJob(strCmd))
                            continue;
                        // Here the Tag is the SMO Job itself rather than an SMScheduleInfo.
                        listJobs.Items.Add(new ListViewItem(new string[] { job.Name, strCmd }) { Tag = job });
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure shows a warning; rows added before the failure stay in the list.
                MessageBox.Show("Failed to read the jobs of " + strSource + ".\n" + ex.Message, "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// A legacy job line names its host with -H and runs no cmdlet.
        /// </summary>
        public static bool IsLegacyJob(string strCmd)
        {
            // A command that already contains one of the cmdlet names is treated as new and is
            // never listed.
            if (string.IsNullOrEmpty(strCmd) ||
                strCmd.IndexOf(SmSqlAgentJobMgr._cmd_backup) != -1 || strCmd.IndexOf(SmSqlAgentJobMgr._cmd_verify) != -1 ||
                strCmd.IndexOf(SmSqlAgentJobMgr._cmd_clone) != -1 || strCmd.IndexOf(SmSqlAgentJobMgr._cmd_delete_clone) != -1)
                return false;
            // The flag is matched after ToUpper, so "-h" counts as well, but "-Host" does not.
            foreach (string token in SplitCommandLine(strCmd))
            {
                if (token.ToUpper() == "-H")
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Splits a command line at blanks; double quotes group words and are dropped.
        /// </summary>
        public static string[] SplitCommandLine(string strCmd)
        {
            // Example: backup.exe -H "my server" -d db gives backup.exe, -H, my server, -d, db. A
            // quote that is never closed keeps the rest of the line as one token.
            List<string> tokens = new List<string>();
            System.Text.StringBuilder token = new System.Text.StringBuilder();
            bool bQuoted = false;
            bool bToken = false;
            foreach (char c in strCmd)
            {
                if (c == '"')
                {
                    bQuoted = !bQuoted;
                    // Marks a token as started even when nothing is inside the quotes, so ""
                    // yields an empty-string token.
                    bToken = true;
                }
                else if (char.IsWhiteSpace(c) && !bQuoted)
                {
                    // Runs of blanks outside quotes produce no empty tokens, because bToken is
                    // false between them.
                    if (bToken)
                        tokens.Add(token.ToString());
                    token.Length = 0;
                    bToken = false;
                }
                else
                {
                    token.Append(c);
                    bToken = true;
                }
            }
            if (bToken)
                tokens.Add(token.ToString());
            return tokens.ToArray();
        }

        /// <summary>
        /// Wired only to the first radio button; its CheckedChanged fires on both check and
        /// uncheck, so switching either way reloads the list once.
        /// </summary>
        private void OnJobKindChanged(object sender, EventArgs e)
        {
            InitializeControls();
        }

        private void OnRefresh(object sender, EventArgs e)
        {
            InitializeControls();
        }

        private void OnClose(object sender, EventArgs e)
        {
            Close();
        }

        private void OnMigrate(object sender, EventArgs e)
        {
            if (listJobs.SelectedItems.Count == 0)
            {
                MessageBox.Show("Select the job to upgrade.", "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ListViewItem item = listJobs.SelectedItems[0];
            // Exactly one of the two casts is non-null, depending on which kind of job the list
            // holds.
            SMScheduleInfo schInfo = item.Tag as SMScheduleInfo;
            Job sqlJob = item.Tag as Job;
            string strOldJob = schInfo != null ? schInfo.m_strJobDetails : SmSqlAgentJobMgr.GetJobStep(sqlJob);

            SMSQLTranslateJob translator = new SMSQLTranslateJob(SplitCommandLine(strOldJob));
            string strCmdletJob = translator.Translate();
            txtNewJob.Text = strCmdletJob;
            // An empty translation means there is nothing to schedule; the text box is left empty.
            if (strCmdletJob == string.Empty)
                return;

            string strTarget = txtTargetServer.Text.Trim();
            // A target such as "HOST\INSTANCE" gives the host "HOST", while a plain "HOST" is used
            // unchanged; the full target is passed on as well.
            int idx = strTarget.IndexOf("\\");
            string strHost = idx != -1 ? strTarget.Substring(0, idx) : strTarget;
            SMSQLJobInitializer jobInit = new SMSQLJobInitializer(strHost, strTarget, txtSourceServer.Text.Trim(), strCmdletJob, schInfo, sqlJob);
            // Gives the initializer a reference back to this form.
            jobInit.m_ctrlMigrate = this;
            jobInit.ScheduleJob();
        }
    }
}
