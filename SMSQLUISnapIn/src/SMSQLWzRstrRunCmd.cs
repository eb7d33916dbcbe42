/*
 * Lets the user choose whether a command runs before and after a restore or clone, as one page in
 * a wizard. The owner must set m_bClone before Initialize, because Initialize picks either the
 * clone or the restore wizard and caches its restore data. The run commands are read and written
 * through one routing rule. For CloneProdDB and CloneOfClonedDB the pre-command lives in the clone
 * wizard's backup data; otherwise both commands live in the restore data.
 * m_bPromptForRunCmdSettings decides whether Next must first open the settings dialog. ActionNext
 * then shows the next page or links an end page chosen by wizard kind.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SMSQLClientCommon;
using SMUIBaseLib;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
	public class SMSQLWzRstrRunCmd : System.Windows.Forms.UserControl, ISMWizardPage
    {
        public SMSQLAgent m_Agent;
        public SMSQLRstrWiz m_rstWizard;
        public SMSQLCloneWiz m_CWizard;
        public SMSQLRestoreData m_RestoreData;

        /// <summary>
        /// Read by NavigationID, InitializeWizard, the command routing and ActionNext. Set it
        /// before Initialize.
        /// </summary>
        public bool m_bClone;

        protected SMWizBase m_smWz;

        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.RadioButton radioNo;
        public System.Windows.Forms.RadioButton radioYes;
        public System.Windows.Forms.Panel panel2;
        public System.Windows.Forms.TableLayoutPanel tableRst;
        public System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtboxRunCmd;
        private System.Windows.Forms.Button btnRunCmdCfg;

        /// <summary>
        /// While true, ActionNext opens the settings dialog before moving on. Load and every radio
        /// change set it; a completed, valid prompt or choosing No clears it.
        /// </summary>
        public bool m_bPromptForRunCmdSettings = true;            

		public SMSQLWzRstrRunCmd(SMSQLAgent sqlAgent) 
		{
            m_Agent = sqlAgent;
			InitializeComponent();

			// The metadata in Tag holds the previous, next and current-panel links that
			// ActionNext, ActionBack and IsNextSet rely on.
			SMWzPageMetadata metadata = new SMWzPageMetadata(this);
			this.Tag = metadata;
		}
        #region ISMWizardPage Members

		public SMWizBase WzBase
		{
			set
			{
				this.m_smWz = value;
			}
			get
			{
				return this.m_smWz;
			}
		}

		public string NavigationID
		{
			get
			{
                if (m_bClone)
                {
                    return SMSQLResource.W_CLONE_RUNCMD;
                }
                return SMSQLResource.W_RSTR_RUNCMD;
			}
		}
		public string PageTitle
		{
			get
			{
                return String.Empty;
			}
		}
        /// <summary>
        /// The text box and configure button are enabled only when Yes is checked. The summary is
        /// always refreshed from the wizard data.
        /// </summary>
        public void OnActivatePage()
        {            
            if (this.radioYes.Checked)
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
			get
			{
				return true;
			}
		}
		public bool ShowBack
		{
			get
			{
				return true;
			}
		}
		public bool ShowNext
		{
			get
			{
				return true;
			}
		}
		public bool ShowFinish
		{
			get
			{
				return false;
			}
		}
		public bool ShowCancel
		{
			get
			{
				return true;
			}
		}

		public void Initialize( SMWizBase smWz)
		{
			this.m_smWz = smWz;
            InitializeWizard();
		}

        /// <summary>
        /// The cast must match m_bClone, because the cached m_RestoreData is read from whichever
        /// wizard the flag selects.
        /// </summary>
        private void InitializeWizard()
        {
            if (m_bClone)
            {
                this.m_CWizard = this.m_smWz as SMSQLCloneWiz;
                this.m_RestoreData = this.m_CWizard.m_RstData;
                return;
            }

            this.m_rstWizard = this.m_smWz as SMSQLRstrWiz;
            this.m_RestoreData = this.m_rstWizard.m_RstData;          
        }

        /// <summary>
        /// Both results are the restore data's commands, except that for CloneProdDB or
        /// CloneOfClonedDB the pre-command is taken from the clone wizard's backup data. For
        /// example, CloneBkSetDB uses m_RstData for both commands.
        /// </summary>
        private void GetRunCmdsFromWizard(ref SMSQLRunCmd runCmdPre, ref SMSQLRunCmd runCmdPost)
        {
            runCmdPre = new SMSQLRunCmd(true);
            runCmdPost = new SMSQLRunCmd(false);

            runCmdPre = this.m_RestoreData.m_RunCmdPre;
            runCmdPost = this.m_RestoreData.m_RunCmdPost;

            if (this.m_bClone)
            {
                switch (this.m_CWizard.m_nCloneType)
                {
                    case EnumCloneType.CloneProdDB:
                    case EnumCloneType.CloneOfClonedDB:
                        runCmdPre = this.m_CWizard.m_BackupData.m_RunCmdPre;
                        runCmdPost = this.m_RestoreData.m_RunCmdPost;
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Clears m_bRun on every run command it can reach, skipping restore or backup data that is
        /// null. Choosing No therefore disables commands in both places a clone may keep them.
        /// </summary>
        private void SetRunCmdsInWizardToDisabled()
        {
            if (this.m_RestoreData != null)
            {
                this.m_RestoreData.m_RunCmdPost.m_bRun = false;
                this.m_RestoreData.m_RunCmdPre.m_bRun = false;
            }
            if (this.m_CWizard != null && this.m_CWizard.m_BackupData != null)
            {
                this.m_CWizard.m_BackupData.m_RunCmdPost.m_bRun = false;
                this.m_CWizard.m_BackupData.m_RunCmdPre.m_bRun = false;
            }
        }

        /// <summary>
        /// Writes to the same places GetRunCmdsFromWizard reads from. CloneBkSetDB and every other
        /// clone type store both commands in the restore data.
        /// </summary>
        private void SetRunCmdsToWizard(SMSQLRunCmd runCmdPre, SMSQLRunCmd runCmdPost)
        {
            if (this.m_bClone)
            {
                switch (this.m_CWizard.m_nCloneType)
                {
                    case EnumCloneType.CloneProdDB:
                    case EnumCloneType.CloneOfClonedDB:
                        this.m_CWizard.m_BackupData.m_RunCmdPre = runCmdPre;
                        this.m_RestoreData.m_RunCmdPost = runCmdPost;
                        break;

                    case EnumCloneType.CloneBkSetDB:
                        this.m_RestoreData.m_RunCmdPre = runCmdPre;
                        this.m_RestoreData.m_RunCmdPost = runCmdPost;
                        break;

                    default:
                        this.m_RestoreData.m_RunCmdPre = runCmdPre;
                        this.m_RestoreData.m_RunCmdPost = runCmdPost;
                        break;
                }

                return;
            }

            this.m_RestoreData.m_RunCmdPre = runCmdPre;
            this.m_RestoreData.m_RunCmdPost = runCmdPost;
        }

        private void ShowRunCmdSummary()
        {
            SMSQLRunCmd runCmdPre = null;
            SMSQLRunCmd runCmdPost = null;
            GetRunCmdsFromWizard(ref runCmdPre, ref runCmdPost);

            txtboxRunCmd.Text = SMSQLRunCmd.GetSummary(runCmdPre, runCmdPost);
        }

        /// <summary>
        /// The settings count as valid when either command is valid on its own. An exception is
        /// reported and gives false.
        /// </summary>
        private bool IsValidForRun()
        {
            bool bValid = false;
            try
            {
                SMSQLRunCmd runCmdPre = null;
                SMSQLRunCmd runCmdPost = null;
                GetRunCmdsFromWizard(ref runCmdPre, ref runCmdPost);

                bValid = (runCmdPre.IsValidForRun() || runCmdPost.IsValidForRun());
            }
            catch (Exception exc)
            {
                SMSQLErrorHandler.ProcessSmSqlException("Failed to determine if run command is valid", exc, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return bValid;
        }

        /// <summary>
        /// Returns false when the dialog is dismissed without OK or the chosen settings are not
        /// valid, which keeps the wizard on this page. Choosing No always succeeds and skips the dialog.
        /// </summary>
        private bool PromptForRunCmdSettings()
        {
            try
            {
                // Choosing No needs no dialog. It clears the prompt flag and turns off every
                // stored command.
                if (!this.radioYes.Checked)
                {
                    this.m_bPromptForRunCmdSettings = false;
                    this.SetRunCmdsInWizardToDisabled();
                    return true;
                }

                SMSQLRunCmd runCmdPre = null;
                SMSQLRunCmd runCmdPost = null;
                GetRunCmdsFromWizard(ref runCmdPre, ref runCmdPost);

                // The operation tells the dialog what it configures: Restore when not cloning,
                // ImportCloneSrcDBs for CloneProdDB and CloneOfClonedDB, and Clone for other clone
                // types.
                EnumOp nOp = (this.m_bClone ? EnumOp.Clone : EnumOp.Restore);
                if (this.m_bClone)
                {
                    switch (this.m_CWizard.m_nCloneType)
                    {
                        case EnumCloneType.CloneProdDB:
                        case EnumCloneType.CloneOfClonedDB:
                            nOp = EnumOp.ImportCloneSrcDBs;
                            break;
                        default:
                            nOp = EnumOp.Clone;
                            break;
                    }
                }

                SMSQLRunCmdDlg dlg = new SMSQLRunCmdDlg(m_Agent, false, nOp);
                // Only the m_bRun flags of the current commands are passed in; the dialog builds
                // its own command objects.
                dlg.m_RunCmdPre.m_bRun = runCmdPre.m_bRun;
                dlg.m_RunCmdPost.m_bRun = runCmdPost.m_bRun;
                // The dialog is told whether this is a standby restore by whether a standby file
                // name is set.
                if (string.IsNullOrEmpty(this.m_RestoreData.m_strStandbyFile))
                {
                    dlg.m_bStandbyRestore = false;
                }
                else
                {
                    dlg.m_bStandbyRestore = true;
                }

                // After a cancel, the stored settings are kept. A warning appears only if they are
                // not valid, and false is returned either way so the wizard stays on this page.
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    if (!IsValidForRun())
                    {
                        MessageBox.Show("Please specify valid 'Run Command' settings or choose to not run a command with the current operation.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        this.m_bPromptForRunCmdSettings = true;
                    }
                    return false;
                }

                // The dialog's commands are stored before validation, so an invalid choice is
                // still saved and shown in the summary.
                SetRunCmdsToWizard(dlg.m_RunCmdPre, dlg.m_RunCmdPost);

                this.m_bPromptForRunCmdSettings = false;

                // Invalid settings turn the prompt flag back on, so the next Next opens the dialog
                // again.
                if (!IsValidForRun())
                {
                    MessageBox.Show("Please specify valid 'Run Command' settings or choose to not run a command with the current operation.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.m_bPromptForRunCmdSettings = true;
                    return false;
                }
            }
            catch (Exception exc)
            {
                SMSQLErrorHandler.ProcessSmSqlException("Failure getting run command", exc, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ShowRunCmdSummary();
            }

            return true;
        }

        public void ActionNext()
        {            
            try
            {
                // A false result from the prompt leaves the wizard on this page.
                if (this.m_bPromptForRunCmdSettings)
                {
                    bool bRet = PromptForRunCmdSettings();
                    if (!bRet)
                    {
                        return;
                    }
                }
                
                #region Navigation code

			    SMWzPageMetadata metadata = this.Tag as SMWzPageMetadata;
			    // When a next page is already linked, as on a return visit, it is shown instead of
			    // adding another one.
			    if ( metadata.m_wzNext != null )
			    {
				    metadata.m_panelCurrent.Visible = false;
				    this.m_smWz.ShowWizardPage( metadata.m_wzNext );
				    return;
			    }

			    metadata.m_panelCurrent.Visible = false;
            
                // The end page depends on the wizard. CloneProdDB, CloneOfClonedDB and DeleteClone
                // go to ctrlCloneEnd, other clone types go to ctrlCloneDBSetEnd, and restore goes
                // to ctrlRstrEnd.
                if (this.m_bClone)
                {
                    switch (this.m_CWizard.m_nCloneType)
                    {
                        case EnumCloneType.CloneProdDB:
                        case EnumCloneType.CloneOfClonedDB:
                            this.m_smWz.AddtoWizard(this, this.m_CWizard.ctrlCloneEnd);
                            break;
                        case EnumCloneType.DeleteClone:
                            this.m_smWz.AddtoWizard(this, this.m_CWizard.ctrlCloneEnd);
                            break;
                        default:
                            this.m_smWz.AddtoWizard(this, this.m_CWizard.ctrlCloneDBSetEnd);
                            break;
                    }
                }
                else
                {
                    this.m_smWz.AddtoWizard(this, this.m_rstWizard.ctrlRstrEnd);
                }

                #endregion
            }
            catch (Exception exc)
            {
                MessageBox.Show("An error occurred loading run command data. Restart the Wizard.\nDetails : " + exc.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Needs metadata in Tag with a previous page linked.
        /// </summary>
        public void ActionBack()
        {
            #region Navigation code
			SMWzPageMetadata metadata = this.Tag as SMWzPageMetadata;
			metadata.m_panelCurrent.Visible = false;
			this.m_smWz.ShowWizardPage( metadata.m_wzPrev);
			#endregion
        }

        public bool ActionCancel()
        {
			return true;
        }

        public bool ActionFinish()
        {
			return true;
        }

		private bool IsNextSet
		{
			get
			{
				SMWzPageMetadata metadata = this.Tag as SMWzPageMetadata;
				if(metadata == null)
				{
					return false;
				}
				if ( metadata.m_wzNext == null )
				{
					return false;
				}
				return true;
			}
		}

        public void ActionHelp()
        {
            Help.ShowHelp( this, "SnapMgrSql.chm", "GUID-1CD7878B-AA77-4795-AFE1-1AB121E34F68.html" );
        }
		#endregion

        /// <summary>
        /// Checking radioNo here fires CheckedChanged if it was unchecked, which disables any
        /// stored commands. The page therefore starts with No and nothing set to run.
        /// </summary>
        private void SMSQLWzRestoreRunCmd_Load(object sender, EventArgs e)
        {
            this.radioNo.Checked = true;
            this.m_bPromptForRunCmdSettings = true;

        }

        /// <summary>
        /// Both radio buttons share this handler, so one switch fires it twice, once for the button
        /// unchecked and once for the one checked. Choosing No does not disable the text box or
        /// button here; OnActivatePage does that.
        /// </summary>
        private void RadioBtnRunCmd_Changed(object sender, EventArgs e)
        {
            this.m_bPromptForRunCmdSettings = true;

            if (this.radioYes.Checked)
            {
                txtboxRunCmd.Enabled = true;
                btnRunCmdCfg.Enabled = true;
            }
            else
            {
                SetRunCmdsInWizardToDisabled();
            }

            ShowRunCmdSummary();
        }

        /// <summary>
        /// The result is ignored; the prompt flag and stored commands still reflect the outcome.
        /// </summary>
        private void btnRunCmdCfg_Click(object sender, EventArgs e)
        {            
            PromptForRunCmdSettings();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzRstrRunCmd));
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.radioNo = new System.Windows.Forms.RadioButton();
            this.radioYes = new System.Windows.Forms.RadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.tableRst = new System.Windows.Forms.TableLayoutPanel();
            this.btnRunCmdCfg = new System.Windows.Forms.Button();
            this.txtboxRunCmd = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableRst.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // radioNo
            // 
            resources.ApplyResources(this.radioNo, "radioNo");
            this.radioNo.Name = "radioNo";
            this.radioNo.TabStop = true;
            this.radioNo.UseVisualStyleBackColor = true;
            this.radioNo.CheckedChanged += new System.EventHandler(this.RadioBtnRunCmd_Changed);
            // 
            // radioYes
            // 
            resources.ApplyResources(this.radioYes, "radioYes");
            this.radioYes.Name = "radioYes";
            this.radioYes.TabStop = true;
            this.radioYes.UseVisualStyleBackColor = true;
            this.radioYes.CheckedChanged += new System.EventHandler(this.RadioBtnRunCmd_Changed);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.txtboxRunCmd);
            this.panel2.Controls.Add(this.btnRunCmdCfg);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.radioNo);
            this.panel2.Controls.Add(this.radioYes);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tableRst
            // 
            resources.ApplyResources(this.tableRst, "tableRst");
            this.tableRst.Controls.Add(this.panel1, 0, 0);
            this.tableRst.Controls.Add(this.panel2, 0, 1);
            this.tableRst.Name = "tableRst";
            // 
            // btnRunCmdCfg
            // 
            resources.ApplyResources(this.btnRunCmdCfg, "btnRunCmdCfg");
            this.btnRunCmdCfg.Name = "btnRunCmdCfg";
            this.btnRunCmdCfg.UseVisualStyleBackColor = true;
            this.btnRunCmdCfg.Click += new System.EventHandler(this.btnRunCmdCfg_Click);
            // 
            // txtboxRunCmd
            // 
            resources.ApplyResources(this.txtboxRunCmd, "txtboxRunCmd");
            this.txtboxRunCmd.Name = "txtboxRunCmd";
            this.txtboxRunCmd.ReadOnly = true;
            this.txtboxRunCmd.TabStop = false;
            // 
            // SMSQLWzRstrRunCmd
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tableRst);
            this.Name = "SMSQLWzRstrRunCmd";
            this.Load += new System.EventHandler(this.SMSQLWzRestoreRunCmd_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableRst.ResumeLayout(false);
            this.ResumeLayout(false);
        }
	}
}
