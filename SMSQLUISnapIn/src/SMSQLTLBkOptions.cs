/*
 * A user control for transaction log backup settings that reads them from
 * SMConfigBase.GetTLSettings into its controls and writes them back through SetTLSettings.
 * InitControl must be called first to load the values. Every later control change goes through
 * Modified, which recomputes which controls are enabled and raises eventModified so the host knows
 * the page changed. SaveSettings checks the day fields, converts them and saves all eleven values
 * in one call; on any failure it shows a message and returns false.
 */
using System;
using System.Windows.Forms;
using SMSQLClientCommon;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// The transaction log tab of the advanced backup settings: log truncation, the SnapInfo snapshot
    /// taken after a log backup and how many of them are kept, and the copy of log backups to a
    /// share with its retention. The values are the client settings SMConfigBase.Get/SetTLSettings
    /// keep.
    /// </summary>
    public class SMSQLTLBkOptions : System.Windows.Forms.UserControl
    {
        public SMSQLAgent m_Agent = null;

        /// <summary>
        /// Raised with no arguments on any control change, including while InitControl fills the
        /// controls, because the handlers are attached in the constructor.
        /// </summary>
        public delegate void SetModified();
        public event SetModified eventModified;

        public CheckBox chkTruncateLog;
        public CheckBox chkSnapshotSIF;
        public CheckBox chkDelSnapshotSIF;
        public RadioButton rdKeepCount;
        public NumericUpDown numKeepCount;
        public RadioButton rdKeepDays;
        public TextBox txtKeepDays;
        public GroupBox groupShare;
        public Label lblShareOption;
        public ComboBox cmbShareOption;
        public CheckBox chkShDelLogs;
        public RadioButton rdShKeepCount;
        public NumericUpDown numShKeepCount;
        public RadioButton rdShKeepDays;
        public TextBox txtShKeepDays;

        /// <summary>
        /// Parallel to s_ShareOptionNames: combo box position i means s_ShareOptions[i], so both
        /// arrays must keep the same order and length. Position 0 must stay the no-copy choice,
        /// which UpdateEnabled tests for.
        /// </summary>
        private static readonly EnumBackupToShareType[] s_ShareOptions = new EnumBackupToShareType[]
        {
            EnumBackupToShareType.NO_TLOG_TO_SHARE,
            EnumBackupToShareType.ALL_DB_TLOG_TO_SHARE,
            EnumBackupToShareType.AG_DB_TLOG_TO_SHARE,
            EnumBackupToShareType.STARTUPOPTION
        };
        private static readonly string[] s_ShareOptionNames = new string[]
        {
            "Do not copy transaction log backups to a share",
            "Copy transaction log backups of all databases",
            "Copy transaction log backups of availability group databases",
            "As set at startup"
        };

        public SMSQLTLBkOptions()
        {
            InitializeComponent();
        }

        public void InitControl()
        {
            bool bSnapshotSIF, bDelSnapshotSIF, bNoTruncateLog, bDayBasedRetention, bShDelLogs, bShDayBasedRentention;
            int iRetain, iShRetain;
            float dayRetain, shDayRetain;
            EnumBackupToShareType enBackupToShareOption;
            SMConfigBase.GetTLSettings(out bSnapshotSIF, out bDelSnapshotSIF, out bNoTruncateLog, out iRetain, out dayRetain,
                out bDayBasedRetention, out enBackupToShareOption, out bShDelLogs, out iShRetain, out shDayRetain, out bShDayBasedRentention);

            chkTruncateLog.Checked = !bNoTruncateLog;
            chkSnapshotSIF.Checked = bSnapshotSIF;
            chkDelSnapshotSIF.Checked = bDelSnapshotSIF;
            // Setting NumericUpDown.Value outside Minimum..Maximum throws, so the stored count is
            // clamped first; a stored 0 shows as 1.
            numKeepCount.Value = Math.Max(numKeepCount.Minimum, Math.Min(numKeepCount.Maximum, iRetain));
            // The days text is filled only for day-based retention, so count mode starts with an
            // empty field.
            txtKeepDays.Text = bDayBasedRetention ? dayRetain.ToString() : string.Empty;
            rdKeepDays.Checked = bDayBasedRetention;
            rdKeepCount.Checked = !bDayBasedRetention;

            // A stored option missing from the table gives IndexOf -1 and selects the last entry,
            // "As set at startup".
            int nShare = Array.IndexOf(s_ShareOptions, enBackupToShareOption);
            cmbShareOption.SelectedIndex = nShare < 0 ? s_ShareOptions.Length - 1 : nShare;
            chkShDelLogs.Checked = bShDelLogs;
            numShKeepCount.Value = Math.Max(numShKeepCount.Minimum, Math.Min(numShKeepCount.Maximum, iShRetain));
            txtShKeepDays.Text = bShDayBasedRentention ? shDayRetain.ToString() : string.Empty;
            rdShKeepDays.Checked = bShDayBasedRentention;
            rdShKeepCount.Checked = !bShDayBasedRentention;
            // Called directly because the change handlers fire only when a value actually changes,
            // so a load that changes nothing would leave the enabled states stale.
            UpdateEnabled();
        }

        public bool SaveSettings()
        {
            // These stay 0 when count-based retention is chosen, so the saved day values are then
            // 0.
            float dayRetain = 0;
            float shDayRetain = 0;
            // The days text is validated only when its radio button is checked; in count mode it
            // is ignored.
            if (rdKeepDays.Checked && !SmSqlDelOptions.ValidateDayBasedRetention(txtKeepDays.Text))
            {
                MessageBox.Show("Error: Invalid input specified for the number of days to keep SnapInfo Snapshot copies.",
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtKeepDays.Focus();
                return false;
            }
            if (rdShKeepDays.Checked && !SmSqlDelOptions.ValidateDayBasedRetention(txtShKeepDays.Text))
            {
                MessageBox.Show("Error: Invalid input specified for the number of days to keep transaction log backups on the share.",
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtShKeepDays.Focus();
                return false;
            }
            try
            {
                if (rdKeepDays.Checked)
                {
                    // The conversion sits inside the try, so text that passed validation but still
                    // fails to parse ends in the failure message.
                    dayRetain = (float)Convert.ToDouble(txtKeepDays.Text);
                }
                if (rdShKeepDays.Checked)
                {
                    shDayRetain = (float)Convert.ToDouble(txtShKeepDays.Text);
                }
                // The truncate check box is inverted here because the setting is stored as "do not
                // truncate".
                SMConfigBase.SetTLSettings(chkSnapshotSIF.Checked, chkDelSnapshotSIF.Checked, !chkTruncateLog.Checked,
                    (int)numKeepCount.Value, dayRetain, rdKeepDays.Checked,
                    s_ShareOptions[cmbShareOption.SelectedIndex], chkShDelLogs.Checked,
                    (int)numShKeepCount.Value, shDayRetain, rdShKeepDays.Checked);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to save transaction log backup settings. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deleting SnapInfo copies requires taking them, the retention choice requires both, and
        /// only the field of the selected radio button is editable. Any share option past position
        /// 0, including "As set at startup", enables the share deletion controls.
        /// </summary>
        private void UpdateEnabled()
        {
            chkDelSnapshotSIF.Enabled = chkSnapshotSIF.Checked;
            bool bKeep = chkSnapshotSIF.Checked && chkDelSnapshotSIF.Checked;
            rdKeepCount.Enabled = bKeep;
            rdKeepDays.Enabled = bKeep;
            numKeepCount.Enabled = bKeep && rdKeepCount.Checked;
            txtKeepDays.Enabled = bKeep && rdKeepDays.Checked;
            bool bShare = cmbShareOption.SelectedIndex > 0;
            chkShDelLogs.Enabled = bShare;
            rdShKeepCount.Enabled = bShare && chkShDelLogs.Checked;
            rdShKeepDays.Enabled = bShare && chkShDelLogs.Checked;
            numShKeepCount.Enabled = rdShKeepCount.Enabled && rdShKeepCount.Checked;
            txtShKeepDays.Enabled = rdShKeepDays.Enabled && rdShKeepDays.Checked;
        }

        private void Modified(object sender, EventArgs e)
        {
            UpdateEnabled();
            if (eventModified != null)
            {
                eventModified();
            }
        }

        /// <summary>
        /// Builds the controls in code, caps both counters at FILER_MAX_SNAPSHOT − 1 and routes
        /// every change event to Modified.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkTruncateLog = new CheckBox();
            this.chkSnapshotSIF = new CheckBox();
            this.chkDelSnapshotSIF = new CheckBox();
            this.rdKeepCount = new RadioButton();
            this.numKeepCount = new NumericUpDown();
            this.rdKeepDays = new RadioButton();
            this.txtKeepDays = new TextBox();
            this.groupShare = new GroupBox();
            this.lblShareOption = new Label();
            this.cmbShareOption = new ComboBox();
            this.chkShDelLogs = new CheckBox();
            this.rdShKeepCount = new RadioButton();
            this.numShKeepCount = new NumericUpDown();
            this.rdShKeepDays = new RadioButton();
            this.txtShKeepDays = new TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.numKeepCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numShKeepCount)).BeginInit();
            this.groupShare.SuspendLayout();
            this.SuspendLayout();

            this.chkTruncateLog.SetBounds(12, 10, 380, 20);
            this.chkTruncateLog.Text = "Truncate logs after backing up transaction logs";
            this.chkSnapshotSIF.SetBounds(12, 34, 380, 20);
            this.chkSnapshotSIF.Text = "Create a Snapshot copy of the SnapInfo drive after the log backup";
            this.chkDelSnapshotSIF.SetBounds(28, 58, 360, 20);
            this.chkDelSnapshotSIF.Text = "Delete older SnapInfo Snapshot copies";
            this.rdKeepCount.SetBounds(44, 82, 150, 20);
            this.rdKeepCount.Text = "Keep this many:";
            this.numKeepCount.SetBounds(200, 82, 70, 20);
            this.numKeepCount.Minimum = 1;
            this.numKeepCount.Maximum = SMSQLKeyStrings.FILER_MAX_SNAPSHOT - 1;
            this.rdKeepDays.SetBounds(44, 106, 150, 20);
            this.rdKeepDays.Text = "Keep days:";
            this.txtKeepDays.SetBounds(200, 106, 70, 20);

            this.groupShare.SetBounds(8, 136, 410, 140);
            this.groupShare.Text = "Copy transaction log backups to share";
            this.lblShareOption.SetBounds(10, 22, 60, 20);
            this.lblShareOption.Text = "Copy:";
            this.cmbShareOption.SetBounds(72, 20, 326, 21);
            this.cmbShareOption.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbShareOption.Items.AddRange(s_ShareOptionNames);
            this.chkShDelLogs.SetBounds(10, 50, 380, 20);
            this.chkShDelLogs.Text = "Delete older transaction log backups on the share";
            this.rdShKeepCount.SetBounds(28, 74, 150, 20);
            this.rdShKeepCount.Text = "Keep this many:";
            this.numShKeepCount.SetBounds(184, 74, 70, 20);
            this.numShKeepCount.Minimum = 1;
            this.numShKeepCount.Maximum = SMSQLKeyStrings.FILER_MAX_SNAPSHOT - 1;
            this.rdShKeepDays.SetBounds(28, 98, 150, 20);
            this.rdShKeepDays.Text = "Keep days:";
            this.txtShKeepDays.SetBounds(184, 98, 70, 20);
            this.groupShare.Controls.AddRange(new Control[] { this.lblShareOption, this.cmbShareOption, this.chkShDelLogs,
                this.rdShKeepCount, this.numShKeepCount, this.rdShKeepDays, this.txtShKeepDays });

            this.Controls.AddRange(new Control[] { this.chkTruncateLog, this.chkSnapshotSIF, this.chkDelSnapshotSIF,
                this.rdKeepCount, this.numKeepCount, this.rdKeepDays, this.txtKeepDays, this.groupShare });
            foreach (CheckBox chk in new CheckBox[] { this.chkTruncateLog, this.chkSnapshotSIF, this.chkDelSnapshotSIF, this.chkShDelLogs })
            {
                chk.CheckedChanged += new EventHandler(this.Modified);
            }
            foreach (RadioButton rd in new RadioButton[] { this.rdKeepCount, this.rdKeepDays, this.rdShKeepCount, this.rdShKeepDays })
            {
                rd.CheckedChanged += new EventHandler(this.Modified);
            }
            this.numKeepCount.ValueChanged += new EventHandler(this.Modified);
            this.numShKeepCount.ValueChanged += new EventHandler(this.Modified);
            this.txtKeepDays.TextChanged += new EventHandler(this.Modified);
            this.txtShKeepDays.TextChanged += new EventHandler(this.Modified);
            this.cmbShareOption.SelectedIndexChanged += new EventHandler(this.Modified);
            this.Name = "SMSQLTLBkOptions";
            this.Size = new System.Drawing.Size(424, 290);
            ((System.ComponentModel.ISupportInitialize)(this.numKeepCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numShKeepCount)).EndInit();
            this.groupShare.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
