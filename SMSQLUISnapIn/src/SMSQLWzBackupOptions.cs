/*
 * Wizard page that chooses between creating a new backup and verifying existing ones, and for
 * verification sets how many of the most recent unverified backups to check. ActionNext copies the
 * two radio states into the backup wizard's m_BackupData. When verify is chosen, it validates and
 * range-checks the count, stores it, marks the run as backup type 2 and clears the log, verify and
 * delete flags. It then routes verification to ctrlBackupMgmtGrp and creation to
 * ctrlFederatedOption. The Load handler sets the defaults and fills the count list, so Initialize
 * must have supplied the wizard before the control loads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
	public class SMSQLWzBackupOptions : System.Windows.Forms.UserControl, SMUIBaseLib.ISMWizardPage 
	{
		#region Component Designer generated code
        private System.Windows.Forms.ComboBox comboVer;
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzBackupOptions));
            this.comboVer = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.radioVerifyDBLog = new System.Windows.Forms.RadioButton();
            this.radioCreateBackUp = new System.Windows.Forms.RadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupOperationSel = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tableRst = new System.Windows.Forms.TableLayoutPanel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupOperationSel.SuspendLayout();
            this.tableRst.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboVer
            // 
            this.comboVer.FormattingEnabled = true;
            resources.ApplyResources(this.comboVer, "comboVer");
            this.comboVer.Name = "comboVer";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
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
            // radioVerifyDBLog
            // 
            resources.ApplyResources(this.radioVerifyDBLog, "radioVerifyDBLog");
            this.radioVerifyDBLog.Name = "radioVerifyDBLog";
            this.radioVerifyDBLog.TabStop = true;
            this.radioVerifyDBLog.UseVisualStyleBackColor = true;
            this.radioVerifyDBLog.CheckedChanged += new System.EventHandler(this.radioVerifyDBLog_CheckedChanged);
            // 
            // radioCreateBackUp
            // 
            resources.ApplyResources(this.radioCreateBackUp, "radioCreateBackUp");
            this.radioCreateBackUp.Name = "radioCreateBackUp";
            this.radioCreateBackUp.TabStop = true;
            this.radioCreateBackUp.UseVisualStyleBackColor = true;
            this.radioCreateBackUp.CheckedChanged += new System.EventHandler(this.radioCreateBackUp_CheckedChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.groupOperationSel);
            this.panel2.Controls.Add(this.label2);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // groupOperationSel
            // 
            this.groupOperationSel.Controls.Add(this.comboVer);
            this.groupOperationSel.Controls.Add(this.label5);
            this.groupOperationSel.Controls.Add(this.radioVerifyDBLog);
            this.groupOperationSel.Controls.Add(this.radioCreateBackUp);
            resources.ApplyResources(this.groupOperationSel, "groupOperationSel");
            this.groupOperationSel.Name = "groupOperationSel";
            this.groupOperationSel.TabStop = false;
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
            // SMSQLWzBackupOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tableRst);
            this.Name = "SMSQLWzBackupOptions";
            this.Load += new System.EventHandler(this.SMSQLWzBackupOptions_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupOperationSel.ResumeLayout(false);
            this.groupOperationSel.PerformLayout();
            this.tableRst.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		public System.Windows.Forms.Label label5;
		public SMSQLAgent m_Agent = null;
		public SMSQLBackupWiz m_Wizard = null;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// This is set by Initialize or WzBase; ActionNext and ActionBack use it to switch pages.
		/// </summary>
		protected SMWizBase m_smWz;
        public System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.RadioButton radioVerifyDBLog;
        public System.Windows.Forms.RadioButton radioCreateBackUp;
        public System.Windows.Forms.Panel panel2;
        public System.Windows.Forms.GroupBox groupOperationSel;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.TableLayoutPanel tableRst;
		
		public SMSQLWzBackupOptions( SMSQLAgent sqlAgent)
		{
			m_Agent = sqlAgent;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			SMWzPageMetadata smMeta = new SMWzPageMetadata( this );
			Tag = smMeta;

		}

		#region ISMWizardPage Members
		public SMUIBaseLib.SMWizBase WzBase 
		{
			get
			{
				return m_smWz;
			}
			set
			{
				m_smWz = value;
			}
		}

		public string NavigationID 
		{
			get
			{
				return SMSQLResource.W_BACKUP_OPTIONS;
			}
		}

		public string PageTitle
		{
			get
			{
				return "Backup or Verify Databases and Transaction Logs" ;
			}
		}

		public void OnActivatePage()
		{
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

		public void Initialize( SMUIBaseLib.SMWizBase smWz )
		{
			m_smWz = smWz;
			// If the host is not an SMSQLBackupWiz, the "as" cast leaves m_Wizard null, yet every
			// action on this page reads or writes m_Wizard.m_BackupData.
			m_Wizard = m_smWz as SMSQLBackupWiz;

		}

		public void ActionNext()
		{
			try
			{
                // Both flags are stored before validation, so they stay set even when the count is
                // rejected and the page does not advance. SMSQLWzBackupMgmt reads m_VerifyBtn to
                // show the All option and to choose the verification page.
                m_Wizard.m_BackupData.m_VerifyBtn = radioVerifyDBLog.Checked;
                m_Wizard.m_BackupData.m_BkUpRadioBtn = radioCreateBackUp.Checked;

                int SnapNumber;
                if (m_Wizard.m_BackupData.m_VerifyBtn == true)
                {
                    // The text is checked with SMSQLHelper.ValidateCombo before it is parsed; if
                    // that check fails the user stays on this page.
                    if (false == SMSQLHelper.ValidateCombo(comboVer))
                    {
                        MessageBox.Show("Invalid input for " + '\u0027' + "No of most recent unverified backups to verify" + '\u0027' + " option." + "\n",
                                          SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }

                    SnapNumber = Convert.ToInt32(comboVer.Text);

                    // The accepted range is 1 to FILER_MAX_SNAPSHOT inclusive. For example, 0 or a
                    // value one above the maximum shows a warning and keeps the page open.
                    if (SnapNumber > SMSQLKeyStrings.FILER_MAX_SNAPSHOT || SnapNumber < 1)
                    {
                        MessageBox.Show("Invalid number of Snapshots copies to run database verification.",
                      SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    m_Wizard.m_BackupData.m_SnapKeep = SnapNumber;
                    m_Wizard.m_BackupData.m_SnapIKeepStr = comboVer.Text;
                    // Verification runs as backup type 2 (the backup type page uses 0 for full and
                    // 1 for log), with m_bBackupTransLog, m_bBkVerify and m_bDelCmd cleared.
                    m_Wizard.m_BackupData.m_bBackupTransLog = false;
                    m_Wizard.m_BackupData.m_bBkVerify = false;
                    m_Wizard.m_BackupData.m_bDelCmd = false;
                    m_Wizard.m_BackupData.m_nBackType = 2;
                }

                SMWzPageMetadata smMeta = Tag as SMWzPageMetadata;
                smMeta.m_panelCurrent.Visible = false;

                // Verification skips ctrlFederatedOption and goes straight to ctrlBackupMgmtGrp.
                if (radioVerifyDBLog.Checked == true)
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlBackupMgmtGrp);
                else
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlFederatedOption);
			}
            catch (System.Exception err)
            {
                MessageBox.Show("An error occurred loading configuration data. Restart the Configuration Wizard.\nDetails : " + err.Message,
                                 SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

		}

		public void ActionBack()
		{
			SMWzPageMetadata smMeta = Tag as SMWzPageMetadata;
			smMeta.m_panelCurrent.Visible = false;
			m_smWz.ShowWizardPage( smMeta.m_wzPrev );
			return;
		}

		public bool ActionCancel()
		{
			return true;
		}

		public bool ActionFinish()
		{
			return true;
		}

		bool IsNextSet
		{
			get
			{
				SMWzPageMetadata smMeta = Tag as SMWzPageMetadata;
				if( smMeta == null )
					return false;

				if( smMeta.m_wzNext == null )
					return false;

				return true;
			}
		}

		public void ActionHelp()
		{
            System.Windows.Forms.Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-D6F0DD8F-3E54-465E-B141-726639AFB1B5.html");
		}
		#endregion
		
		/// <summary>
		/// Called from the Load handler. It dereferences m_Wizard, so Initialize must run first.
		/// Create backup is the default, and both data flags are reset to match the radios.
		/// </summary>
		private void InitializeControl()
		{
			radioCreateBackUp.Checked = true;
			radioVerifyDBLog.Checked = false;
			m_Wizard.m_BackupData.m_BkUpRadioBtn = true;
            m_Wizard.m_BackupData.m_VerifyBtn = false;

			// Fills the list with 1 through FILER_MAX_SNAPSHOT - 1. Index 3 below selects the
			// value 4, so the list needs at least four entries.
			for( int i = 1 ; i < SMSQLKeyStrings.FILER_MAX_SNAPSHOT; i++ )
				comboVer.Items.Add(i);

            comboVer.SelectedIndex = 3;
		}
		



		/// <summary>
		/// Radio buttons in one group box uncheck each other, so a single switch raises both
		/// handlers. Each handler enables the count only while verify is selected, and resets the
		/// run-command page, if it has been created, to disabled with No checked.
		/// </summary>
		private void radioCreateBackUp_CheckedChanged(object sender, System.EventArgs e)
		{
			comboVer.Enabled = !radioCreateBackUp.Checked;

			// disable verification run cmd
			if (m_Wizard.ctrlBackupRunCmd != null)
			{
				m_Wizard.ctrlBackupRunCmd.SetRunCmdsInWizardToDisabled();
				m_Wizard.ctrlBackupRunCmd.radioNo.Checked = true;
			}
		}

		/// <summary>
		/// This handler has the same body as the create handler and also tests radioCreateBackUp,
		/// so the outcome is the same whichever button raised the event.
		/// </summary>
		private void radioVerifyDBLog_CheckedChanged(object sender, System.EventArgs e)
		{
			comboVer.Enabled = !radioCreateBackUp.Checked;
			// disable verification run cmd
			if (m_Wizard.ctrlBackupRunCmd != null)
			{
				m_Wizard.ctrlBackupRunCmd.SetRunCmdsInWizardToDisabled();
				m_Wizard.ctrlBackupRunCmd.radioNo.Checked = true;
			}
		}

		private void SMSQLWzBackupOptions_Load(object sender, System.EventArgs e)
		{
			InitializeControl();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
