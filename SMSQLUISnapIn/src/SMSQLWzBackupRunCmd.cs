/*
 * Wizard page of the backup wizard that decides whether commands run before and after the backup,
 * and keeps those commands in the wizard's m_BackupData.m_RunCmdPre and m_RunCmdPost. With the yes
 * radio button selected, the user opens SMSQLRunCmdDlg through the configure button, or
 * automatically on Next while m_bPromptForRunCmdSettings is set. Choosing no replaces both
 * commands with new SMSQLRunCmd objects. The flag m_bPromptForRunCmdSettings links the radio
 * handler, the dialog prompt and ActionNext, and ShowRunCmdSummary refreshes the read-only text
 * box after each change. Initialize must run before Next or the radio handler, since both go
 * through m_Wizard.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;
using SMSQLClientCommon;
using GaldaLor.SnapManager.SMSQLServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

namespace SMSQLUISnapIn
{
    public partial class SMSQLWzBackupRunCmd : UserControl, ISMWizardPage
    {
        public SMSQLAgent 			    m_Agent;
        public SMSQLBackupWiz           m_Wizard;

        protected SMWizBase m_smWz = null;

        /// <summary>
        /// When true, ActionNext opens the run-command dialog before leaving the page. It is
        /// cleared once the commands are disabled or the dialog returns OK. It is set again
        /// whenever the radio choice changes or the stored commands fail IsValidForRun.
        /// </summary>
        public bool m_bPromptForRunCmdSettings = true;

        public SMSQLWzBackupRunCmd(SMSQLAgent sqlAgent)
        {
            this.m_Agent = sqlAgent;

            InitializeComponent();

            // The metadata object kept in Tag carries the previous, next and current-panel links
            // that ActionNext, ActionBack and IsNextSet read back.
            SMWzPageMetadata md = new SMWzPageMetadata(this);
            this.Tag = md;
        }

        #region Base Properties
        public SMWizBase WzBase
        {
            get { return this.m_smWz; }
            set { this.m_smWz = value; }
        }
        public string NavigationID
        {
            get { return SMSQLResource.W_BACKUP_RUNCMD; }
        }

        public string PageTitle
        {
            get { return string.Empty; }
        }
        /// <summary>
        /// Enables the text box and configure button only while yes is selected, then reloads the
        /// summary from the wizard's current commands.
        /// </summary>
        public void OnActivatePage()
        {
            if (radioYes.Checked)
            {
                txtboxRunCmd.Enabled = true;
                btnRunCmdCfg.Enabled = true;
            }
            else
            {
                txtboxRunCmd.Enabled = false;
                btnRunCmdCfg.Enabled = false;
            }

            ShowRunCmdSummary();
        }
        public bool ShowHelp
        {
            get { return true; }
        }
        public bool ShowBack
        {
            get { return true; }
        }
        public bool ShowNext
        {
            get { return true; }
        }
        public bool ShowFinish
        {
            get { return false; }
        }
        public bool ShowCancel
        {
            get { return true; }
        }
        #endregion

        public void Initialize(SMWizBase smWz)
        {
            this.m_smWz = smWz;
            // The as-cast leaves m_Wizard null if the wizard is not an SMSQLBackupWiz;
            // ShowRunCmdSummary swallows the resulting exception, other callers do not.
            this.m_Wizard = this.m_smWz as SMSQLBackupWiz;
        }

        public void ActionNext()
        {
            try
            {
                // With the flag set, a false result from the prompt (the dialog was cancelled)
                // keeps the user on this page.
                if (m_bPromptForRunCmdSettings && PromptForRunCmdSettings() == false)
                {
                    return;
                }

                // Create the next Page
                SMWzPageMetadata metadata = this.Tag as SMWzPageMetadata;
                // A page already linked as next is shown again; otherwise this page and the
                // wizard's ctrlBackupEnd page are passed to AddtoWizard.
                if (metadata.m_wzNext != null)
                {
                    metadata.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(metadata.m_wzNext);
                    return;
                }
                metadata.m_panelCurrent.Visible = false;
                m_smWz.AddtoWizard(this, m_Wizard.ctrlBackupEnd);
            }
            catch (Exception ex)
            {
                // Any exception from the prompt or the navigation ends here, and the page stays
                // visible.
                MessageBox.Show("An error occurred loading configuration data. Restart the Configuration Wizard.\n"
                                            + "Details : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void ActionBack()
        {
            SMWzPageMetadata metadata = this.Tag as SMWzPageMetadata;
            metadata.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(metadata.m_wzPrev);
        }

        public bool ActionCancel()
        {
            return true;
        }
        public bool ActionFinish()
        {
            return true;
        }

        /// <summary>
        /// True only when Tag holds page metadata whose next link is set.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMWzPageMetadata metadata = this.Tag as SMWzPageMetadata;
                if (metadata == null)
                    return false;
                if (metadata.m_wzNext == null)
                    return false;
                return true;
            }
        }

        public void ActionHelp()
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-1CD7878B-AA77-4795-AFE1-1AB121E34F68.html");
        }

        private void SMSQLWzBackupRunCmd_Load(object sender, EventArgs e)
        {
            radioNo.Checked = true;
        }

        bool IsValidForRun()
        {
            // True when either the pre or the post command is valid, so the warning appears only
            // when both are invalid.
            return m_Wizard.m_BackupData.m_RunCmdPre.IsValidForRun() || m_Wizard.m_BackupData.m_RunCmdPost.IsValidForRun();
        }

        public void SetRunCmdsInWizardToDisabled()
        {
            m_bPromptForRunCmdSettings = false;
            // Both commands become new objects rather than edited ones, and the prompt flag is
            // cleared so Next passes without a dialog.
            m_Wizard.m_BackupData.m_RunCmdPre = new SMSQLRunCmd(true);
            m_Wizard.m_BackupData.m_RunCmdPost = new SMSQLRunCmd(false);
        }

        private void GetRunCmdsFromWizard(ref SMSQLRunCmd runCmdPre, ref SMSQLRunCmd runCmdPost)
        {
            runCmdPre = m_Wizard.m_BackupData.m_RunCmdPre;
            runCmdPost = m_Wizard.m_BackupData.m_RunCmdPost;
        }

        private void SetRunCmdsToWizard(SMSQLRunCmd runCmdPre, SMSQLRunCmd runCmdPost)
        {
            m_Wizard.m_BackupData.m_RunCmdPre = runCmdPre;
            m_Wizard.m_BackupData.m_RunCmdPost = runCmdPost;
        }

        bool PromptForRunCmdSettings()
        {
            try
            {
                // With no selected, the commands are disabled and the method reports success
                // without opening the dialog.
                if (!radioYes.Checked)
                {
                    this.m_bPromptForRunCmdSettings = false;
                    SetRunCmdsInWizardToDisabled();
                    return true;
                }

                SMSQLRunCmd curPre = null;
                SMSQLRunCmd curPost = null;
                GetRunCmdsFromWizard(ref curPre, ref curPost);

                // A backup type of 2 opens the dialog with ENUMOP_BCKONLYDST, any other value with
                // ENUMOP_BACKUP.
                EnumOp enumOpFlag = (m_Wizard.m_BackupData.m_nBackType == 2) ?
                    EnumOp.ENUMOP_BCKONLYDST : EnumOp.ENUMOP_BACKUP;
                SMSQLRunCmdDlg dlg = new SMSQLRunCmdDlg(m_Agent, false, enumOpFlag);

                // Only the m_bRun flags of the wizard's current commands are copied into the
                // dialog's command objects.
                dlg.m_RunCmdPre.m_bRun = curPre.m_bRun;
                dlg.m_RunCmdPost.m_bRun = curPost.m_bRun;

                if (DialogResult.OK != dlg.ShowDialog())
                {
                    // On cancel the wizard still holds its earlier commands, so those are what
                    // IsValidForRun checks; the method returns false either way.
                    if (IsValidForRun() == false)
                    {
                        SMSQLErrorHandler.ProcessSmSqlException("Please specify valid 'Run Command' settings or choose to not run a command with the current operation.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.m_bPromptForRunCmdSettings = true;
                    }
                    return false;
                }

                SetRunCmdsToWizard(dlg.m_RunCmdPre, dlg.m_RunCmdPost);

                m_bPromptForRunCmdSettings = false;
                // After OK the result is true even when the new commands fail validation; the flag
                // is set again so a later Next from this page prompts once more.
                if (IsValidForRun() == false)
                {
                    MessageBox.Show("Please specify valid 'Run Command' settings or choose to not run a command with the current operation.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.m_bPromptForRunCmdSettings = true;
                }
            }
            catch (Exception exception)
            {
                SMSQLErrorHandler.ProcessSmSqlException("Failure getting run command", exception, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on every path, including after an exception, so the text box shows the
                // wizard's commands as they stand at the end.
                ShowRunCmdSummary();
            }

            // Reached after the try finishes without an early return, and also after the catch has
            // reported an exception.
            return true;
        }

        private void ShowRunCmdSummary()
        {
            try
            {
                SMSQLRunCmd runCmdPre;
                SMSQLRunCmd runCmdPost;
                runCmdPre = m_Wizard.m_BackupData.m_RunCmdPre;
                runCmdPost = m_Wizard.m_BackupData.m_RunCmdPost;
                // Exceptions, for example from a null m_Wizard, are swallowed and leave the
                // previous text in place.
                txtboxRunCmd.Text = SMSQLRunCmd.GetSummary(runCmdPre, runCmdPost);
            }
            catch { }
        }

        private void btnRunCmdCfg_Click(object sender, EventArgs e)
        {
            PromptForRunCmdSettings();
        }

        private void radiobtnRunCmd_Changed(object sender, EventArgs e)
        {
        	// Wired to radioYes only, so it fires both when yes becomes checked and when selecting
        	// no clears it.
        	this.m_bPromptForRunCmdSettings = true;
            if (radioYes.Checked)
            {
                txtboxRunCmd.Enabled = true;
                btnRunCmdCfg.Enabled = true;
            }
            else
            {
                // Leaving yes clears the commands, which also clears the prompt flag set just
                // above.
                SetRunCmdsInWizardToDisabled();
            }
            ShowRunCmdSummary();
        }
    }
}
