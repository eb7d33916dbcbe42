/*
 * Holds the transaction log backup options and hands them to the backup dialog. When built with a
 * dialog, the control takes that dialog's agent and seeds the deletion and copy-only choices from
 * client registry settings. The Load event then enables the SnapMirror box only when m_bMirrored
 * was set beforehand. The dialog calls ValidateInput before it reads GetDeleteOptions and the
 * controls, and the run-command button routes back into the dialog's shared handler.
 */
using System;
using System.Windows.Forms;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// The "Backup Settings" tab of the backup dialog for a transaction log backup: deletion of older
    /// log backups, copy-only, verification, SnapMirror update, the run command summary and the
    /// marked transaction options. Its values are read by SMSQLBkupDlg.
    /// </summary>
    public class SMSQLBackupTLOptions : UserControl
    {
        /// <summary>
        /// Set only by the constructor that takes a dialog. The parameterless constructor leaves
        /// this and m_Agent null and skips InitiatizeControl, so the run-command button needs the
        /// other constructor.
        /// </summary>
        public SMSQLBkupDlg dlgBackup = null;
        public SMSQLAgent m_Agent = null;
        /// <summary>
        /// Read once by the Load handler, so it must be set before the control loads.
        /// </summary>
        public bool m_bMirrored;

        public GroupBox groupDeleteOptions;
        public CheckBox chkDeleteLogBk;
        public RadioButton radioInExcessOf;
        public RadioButton radioOlderThan;
        public ComboBox cmbDelExcess;
        public ComboBox cmdOlderThan;
        public Label lblDays;
        public CheckBox chkBoxCopyOnly;
        public CheckBox chkVerifyLogBk;
        public CheckBox chkUpdateSnapMirror;
        public Label lblRunCmd;
        public TextBox txtRunCmd;
        public Button btnRunCmdCfg;
        public GroupBox groupMarkingTransactionOptions;
        public RadioButton radioNoMark;
        public RadioButton radioDefaultMark;
        public RadioButton radioMarkName;
        public Label lblMarkName;
        public TextBox txtMarkName;
        public Label lblMarkDescription;
        public TextBox txtMarkDescription;

        public SMSQLBackupTLOptions()
        {
            InitializeComponent();
        }

        public SMSQLBackupTLOptions(SMSQLBkupDlg dlg)
        {
            InitializeComponent();
            dlgBackup = dlg;
            m_Agent = dlgBackup.m_Agent;
            InitiatizeControl();
        }

        /// <summary>
        /// Fills the deletion choices from the client settings: how many log backups to keep or how
        /// many days, and whether copy-only was chosen last time.
        /// </summary>
        public void InitiatizeControl()
        {
            try
            {
                // Both combos list 1 to FILER_MAX_SNAPSHOT - 1, so an item's index is its value
                // minus one.
                for (int i = 1; i < SMSQLKeyStrings.FILER_MAX_SNAPSHOT; i++)
                {
                    cmbDelExcess.Items.Add(i);
                    cmdOlderThan.Items.Add(i);
                }
                uint uValue = SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELLOGSNAP_KEEPNUM_KEY);
                // A stored 0 (unset) or a count past the end of the list falls back to 7, which
                // gives SelectedIndex 6, the item 7.
                if (0 == uValue || uValue >= SMSQLKeyStrings.FILER_MAX_SNAPSHOT)
                {
                    uValue = 7;
                }
                cmbDelExcess.SelectedIndex = (int)uValue - 1;

                uValue = SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELLOGSNAP_KEEPOLDER_KEY);
                if (0 == uValue)
                {
                    uValue = 7;
                }
                // The older-than combo is editable, so the day count goes in as text rather than
                // as a list index.
                cmdOlderThan.Text = uValue.ToString();

                bool bOlderThan = SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELETE_LOG_BACKUPS_OPTION) != 0;
                radioInExcessOf.Checked = !bOlderThan;
                radioOlderThan.Checked = bOlderThan;
                chkBoxCopyOnly.Checked = SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_COPY_ONLY_BACKUP_OPTION) != 0;
                // Syncs the enabled state explicitly, because the radio assignments above need not
                // raise a change event.
                chkDeleteLogBk_CheckedChanged(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An error occured while initializing transaction log backup options.", ex, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void SMSQLBackupTLOptions_Load(object sender, EventArgs e)
        {
            chkUpdateSnapMirror.Enabled = m_bMirrored;
            // Also clears the box, so that a disabled box is never read as checked.
            if (!m_bMirrored)
            {
                chkUpdateSnapMirror.Checked = false;
            }
        }

        private void chkDeleteLogBk_CheckedChanged(object sender, EventArgs e)
        {
            radioInExcessOf.Enabled = chkDeleteLogBk.Checked;
            radioOlderThan.Enabled = chkDeleteLogBk.Checked;
            // Each combo is usable only when deletion is on and its own radio is chosen. Both
            // radios share radioInExcessOf_CheckedChanged, so a change to either one reruns this.
            cmbDelExcess.Enabled = chkDeleteLogBk.Checked && radioInExcessOf.Checked;
            cmdOlderThan.Enabled = chkDeleteLogBk.Checked && radioOlderThan.Checked;
        }

        private void radioInExcessOf_CheckedChanged(object sender, EventArgs e)
        {
            chkDeleteLogBk_CheckedChanged(sender, e);
        }

        private void radioMark_CheckedChanged(object sender, EventArgs e)
        {
            // Runs for both the radio that loses its check and the one that gains it, and the
            // branches go by whichever is checked now. Only a mark of one's own leaves the text
            // boxes editable; the default mark fills in fixed text, and no mark clears it.
            txtMarkName.Enabled = radioMarkName.Checked;
            txtMarkDescription.Enabled = radioMarkName.Checked;
            if (radioDefaultMark.Checked)
            {
                txtMarkDescription.Text = "smsql created mark description";
                txtMarkName.Text = "smsql_backup";
            }
            else if (radioNoMark.Checked)
            {
                txtMarkName.Text = string.Empty;
                txtMarkDescription.Text = string.Empty;
            }
            else if (radioMarkName.Checked)
            {
                txtMarkName.Focus();
            }
        }

        private void btnRunCmdCfg_Click(object sender, EventArgs e)
        {
            dlgBackup.btnRunCmdCfg_ClickCommon(sender, e, GaldaLor.SnapManager.SMSQLServices.EnumOp.BACKUP);
        }

        public SMSQLClientCommon.SmSqlDelOptions GetDeleteOptions()
        {
            SMSQLClientCommon.SmSqlDelOptions options = new SMSQLClientCommon.SmSqlDelOptions();
            options.bDel = chkDeleteLogBk.Checked;
            options.bDelInExcess = radioInExcessOf.Checked;
            if (radioInExcessOf.Checked)
            {
                // Items were added as boxed ints, so SelectedItem unboxes to int; choosing 7 gives
                // 7.0.
                options.fDeleteKeep = (float)(int)cmbDelExcess.SelectedItem;
            }
            else
            {
                // Expects the text to hold a number. ValidateInput checks this text when deletion
                // by age is on.
                options.fDeleteKeep = (float)Convert.ToDouble(cmdOlderThan.Text);
            }
            return options;
        }

        /// <summary>
        /// A mark name must be a SQL identifier of at most 12 characters: a letter or underscore,
        /// then letters, digits or underscores. Only checked when a name of one's own is chosen.
        /// </summary>
        public bool ValidateMarkInput()
        {
            if (!radioMarkName.Checked)
            {
                return true;
            }
            string strName = txtMarkName.Text;
            // For example, _bk1 passes, 1abc fails on its first character, and a 13-character name
            // fails on length. Char.IsLetter also accepts non-ASCII letters.
            bool bValid = strName.Length > 0 && strName.Length <= 12 && (Char.IsLetter(strName[0]) || strName[0] == '_');
            for (int i = 1; bValid && i < strName.Length; i++)
            {
                bValid = Char.IsLetterOrDigit(strName[i]) || strName[i] == '_';
            }
            if (!bValid)
            {
                MessageBox.Show(
                    "Error: Invalid input for mark name. First character has to be a letter or an underscore. Only Alphnumeric or underscores are allowed in SQL identifiers. Maximum length supported is 12. Please provide a mark name with valid length.",
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtMarkName.Focus();
            }
            return bValid;
        }

        public bool ValidateInput()
        {
            try
            {
                // The day-based retention text is checked only when it will be used, and the mark
                // check always runs after it.
                if (chkDeleteLogBk.Checked && radioOlderThan.Checked)
                {
                    bool bValidResult = SMSQLClientCommon.SmSqlDelOptions.ValidateDayBasedRetention(cmdOlderThan.Text);
                    if (!bValidResult)
                    {
                        SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("Error: Invalid input specified for the \"Delete transaction log backups older than\" option", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        cmdOlderThan.Focus();
                        return false;
                    }
                }
                return ValidateMarkInput();
            }
            catch (Exception ex)
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An error occured while validating the transaction log backup input options.", ex,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Any exception is reported and counted as invalid input.
                return false;
            }
        }

        /// <summary>
        /// cmbDelExcess is a fixed list, while cmdOlderThan accepts typed text. The mark name box
        /// is capped at 12 characters to match ValidateMarkInput, and No mark starts checked, so
        /// both mark text boxes start disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupDeleteOptions = new GroupBox();
            this.chkDeleteLogBk = new CheckBox();
            this.radioInExcessOf = new RadioButton();
            this.radioOlderThan = new RadioButton();
            this.cmbDelExcess = new ComboBox();
            this.cmdOlderThan = new ComboBox();
            this.lblDays = new Label();
            this.chkBoxCopyOnly = new CheckBox();
            this.chkVerifyLogBk = new CheckBox();
            this.chkUpdateSnapMirror = new CheckBox();
            this.lblRunCmd = new Label();
            this.txtRunCmd = new TextBox();
            this.btnRunCmdCfg = new Button();
            this.groupMarkingTransactionOptions = new GroupBox();
            this.radioNoMark = new RadioButton();
            this.radioDefaultMark = new RadioButton();
            this.radioMarkName = new RadioButton();
            this.lblMarkName = new Label();
            this.txtMarkName = new TextBox();
            this.lblMarkDescription = new Label();
            this.txtMarkDescription = new TextBox();
            this.groupDeleteOptions.SuspendLayout();
            this.groupMarkingTransactionOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupDeleteOptions
            // 
            this.groupDeleteOptions.Controls.Add(this.chkDeleteLogBk);
            this.groupDeleteOptions.Controls.Add(this.radioInExcessOf);
            this.groupDeleteOptions.Controls.Add(this.cmbDelExcess);
            this.groupDeleteOptions.Controls.Add(this.radioOlderThan);
            this.groupDeleteOptions.Controls.Add(this.cmdOlderThan);
            this.groupDeleteOptions.Controls.Add(this.lblDays);
            this.groupDeleteOptions.SetBounds(8, 4, 440, 96);
            this.groupDeleteOptions.Text = "Transaction log backups";
            this.chkDeleteLogBk.SetBounds(12, 18, 300, 20);
            this.chkDeleteLogBk.Text = "Delete older transaction log backups";
            this.chkDeleteLogBk.CheckedChanged += new EventHandler(this.chkDeleteLogBk_CheckedChanged);
            this.radioInExcessOf.SetBounds(28, 42, 200, 20);
            this.radioInExcessOf.Text = "Delete log backups in excess of:";
            this.radioInExcessOf.CheckedChanged += new EventHandler(this.radioInExcessOf_CheckedChanged);
            this.cmbDelExcess.SetBounds(232, 42, 70, 21);
            this.cmbDelExcess.DropDownStyle = ComboBoxStyle.DropDownList;
            this.radioOlderThan.SetBounds(28, 66, 200, 20);
            this.radioOlderThan.Text = "Delete log backups older than:";
            this.radioOlderThan.CheckedChanged += new EventHandler(this.radioInExcessOf_CheckedChanged);
            this.cmdOlderThan.SetBounds(232, 66, 70, 21);
            this.lblDays.SetBounds(308, 69, 40, 20);
            this.lblDays.Text = "days";
            // 
            // options
            // 
            this.chkBoxCopyOnly.SetBounds(16, 104, 300, 20);
            this.chkBoxCopyOnly.Text = "Create copy-only transaction log backup";
            this.chkVerifyLogBk.SetBounds(16, 126, 300, 20);
            this.chkVerifyLogBk.Text = "Verify transaction log backup";
            this.chkUpdateSnapMirror.SetBounds(16, 148, 300, 20);
            this.chkUpdateSnapMirror.Text = "Update SnapMirror after operation";
            this.lblRunCmd.SetBounds(16, 174, 90, 20);
            this.lblRunCmd.Text = "Run command:";
            this.txtRunCmd.SetBounds(108, 172, 250, 20);
            this.txtRunCmd.ReadOnly = true;
            this.btnRunCmdCfg.SetBounds(364, 171, 84, 23);
            this.btnRunCmdCfg.Text = "Run Command";
            this.btnRunCmdCfg.Click += new EventHandler(this.btnRunCmdCfg_Click);
            // 
            // groupMarkingTransactionOptions
            // 
            this.groupMarkingTransactionOptions.Controls.Add(this.radioNoMark);
            this.groupMarkingTransactionOptions.Controls.Add(this.radioDefaultMark);
            this.groupMarkingTransactionOptions.Controls.Add(this.radioMarkName);
            this.groupMarkingTransactionOptions.Controls.Add(this.lblMarkName);
            this.groupMarkingTransactionOptions.Controls.Add(this.txtMarkName);
            this.groupMarkingTransactionOptions.Controls.Add(this.lblMarkDescription);
            this.groupMarkingTransactionOptions.Controls.Add(this.txtMarkDescription);
            this.groupMarkingTransactionOptions.SetBounds(8, 200, 440, 120);
            this.groupMarkingTransactionOptions.Text = "Marking transaction log backup";
            this.radioNoMark.SetBounds(12, 18, 130, 20);
            this.radioNoMark.Text = "No mark";
            this.radioNoMark.Checked = true;
            this.radioNoMark.CheckedChanged += new EventHandler(this.radioMark_CheckedChanged);
            this.radioDefaultMark.SetBounds(148, 18, 130, 20);
            this.radioDefaultMark.Text = "Default mark";
            this.radioDefaultMark.CheckedChanged += new EventHandler(this.radioMark_CheckedChanged);
            this.radioMarkName.SetBounds(284, 18, 140, 20);
            this.radioMarkName.Text = "Specify a mark";
            this.radioMarkName.CheckedChanged += new EventHandler(this.radioMark_CheckedChanged);
            this.lblMarkName.SetBounds(12, 46, 90, 20);
            this.lblMarkName.Text = "Mark name:";
            this.txtMarkName.SetBounds(108, 44, 316, 20);
            this.txtMarkName.MaxLength = 12;
            this.txtMarkName.Enabled = false;
            this.lblMarkDescription.SetBounds(12, 74, 90, 20);
            this.lblMarkDescription.Text = "Description:";
            this.txtMarkDescription.SetBounds(108, 72, 316, 20);
            this.txtMarkDescription.Enabled = false;
            // 
            // SMSQLBackupTLOptions
            // 
            this.Controls.Add(this.groupDeleteOptions);
            this.Controls.Add(this.chkBoxCopyOnly);
            this.Controls.Add(this.chkVerifyLogBk);
            this.Controls.Add(this.chkUpdateSnapMirror);
            this.Controls.Add(this.lblRunCmd);
            this.Controls.Add(this.txtRunCmd);
            this.Controls.Add(this.btnRunCmdCfg);
            this.Controls.Add(this.groupMarkingTransactionOptions);
            this.Name = "SMSQLBackupTLOptions";
            this.Size = new System.Drawing.Size(456, 328);
            this.Load += new EventHandler(this.SMSQLBackupTLOptions_Load);
            this.groupDeleteOptions.ResumeLayout(false);
            this.groupMarkingTransactionOptions.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
