/*
 * Wizard page that picks a full or transaction log backup and whether it is copy-only, and records
 * the choice in the backup wizard's m_BackupData. ActionNext writes type 0 for full or 1 for log
 * and sets the log flag to match. It then routes full backups to ctrlBackupMgmtGrp, federated log
 * backups to ctrlBackupMarkTL and other log backups to ctrlBackupDelOldTLBk. The Load handler
 * preselects Full and needs m_Wizard, so Initialize must run before the control loads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SMUIBaseLib;


namespace SMSQLUISnapIn
{
	public class SMSQLWzBackupType : System.Windows.Forms.UserControl, SMUIBaseLib.ISMWizardPage
	{		
		#region Component Designer generated code
        private System.Windows.Forms.CheckBox chkBoxCopyOnly;
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzBackupType));
            this.rdFull = new System.Windows.Forms.RadioButton();
            this.rdTLogs = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkBoxCopyOnly = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdFull
            // 
            resources.ApplyResources(this.rdFull, "rdFull");
            this.rdFull.Name = "rdFull";
            this.rdFull.TabStop = true;
            this.rdFull.UseVisualStyleBackColor = true;
            // 
            // rdTLogs
            // 
            resources.ApplyResources(this.rdTLogs, "rdTLogs");
            this.rdTLogs.Name = "rdTLogs";
            this.rdTLogs.TabStop = true;
            this.rdTLogs.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdTLogs);
            this.groupBox1.Controls.Add(this.rdFull);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // chkBoxCopyOnly
            // 
            resources.ApplyResources(this.chkBoxCopyOnly, "chkBoxCopyOnly");
            this.chkBoxCopyOnly.Name = "chkBoxCopyOnly";
            this.chkBoxCopyOnly.UseVisualStyleBackColor = true;
            // 
            // SMSQLWzBackupType
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.chkBoxCopyOnly);
            this.Controls.Add(this.groupBox1);
            this.Name = "SMSQLWzBackupType";
            this.Load += new System.EventHandler(this.SMSQLWzBackupType_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		public SMSQLAgent m_Agent = null;
		public SMSQLBackupWiz m_Wizard = null;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		public System.Windows.Forms.RadioButton rdFull;
        public System.Windows.Forms.RadioButton rdTLogs;
        private System.Windows.Forms.GroupBox groupBox1;
		
		protected SMWizBase m_smWz;
		
		public SMSQLWzBackupType( SMSQLAgent sqlAgent)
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
				return SMSQLResource.W_BACKUP_BACKUPTYPE;
			}
		}

		public string PageTitle
		{
			get
			{
				return "Select SQL Server backup Type" ;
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
			// m_Wizard is null if the host is not an SMSQLBackupWiz, yet the Load handler and
			// ActionNext dereference it.
			m_Wizard = m_smWz as SMSQLBackupWiz;
		}

		public void ActionNext()
		{
			try
			{
				// Anything other than Full being checked counts as a log backup; rdTLogs itself is
				// never read here.
				if( rdFull.Checked == true )
				{
					m_Wizard.m_BackupData.m_nBackType = 0;
					m_Wizard.m_BackupData.m_bBackupTransLog = false;
				}
				else
				{
					m_Wizard.m_BackupData.m_nBackType = 1;
					m_Wizard.m_BackupData.m_bBackupTransLog = true;
				}
                // The copy-only flag is saved for both backup types.
                m_Wizard.m_BackupData.m_bCopyOnlyBackup = chkBoxCopyOnly.Checked;

				// The current panel is hidden before the next page is added, so only one page
				// shows at a time.
				SMWzPageMetadata smMeta = Tag as SMWzPageMetadata;
				smMeta.m_panelCurrent.Visible = false;

				// m_bFederated is read from m_BackupData as already filled. A federated log backup
				// goes to ctrlBackupMarkTL, and a non-federated one goes to ctrlBackupDelOldTLBk.
				if( m_Wizard.m_BackupData.m_nBackType == 0 )
					m_smWz.AddtoWizard(this ,m_Wizard.ctrlBackupMgmtGrp);
                else if (m_Wizard.m_BackupData.m_nBackType == 1 && m_Wizard.m_BackupData.m_bFederated)
					m_smWz.AddtoWizard(this ,m_Wizard.ctrlBackupMarkTL);
				else
					m_smWz.AddtoWizard(this ,m_Wizard.ctrlBackupDelOldTLBk);
			}
			catch(System.Exception err)
			{	
				// Any exception shows its details in a message box and leaves this page in place.
				System.Windows.Forms.MessageBox.Show( "An Error occurred loading the Configuration data. Please try restarting the Wizard.\nDetails : " + err.Message,
					SMSQLResource.MSG_TITLE,MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
		}

		public void ActionBack()
		{
			SMWzPageMetadata smMeta = Tag as SMWzPageMetadata;
			smMeta.m_panelCurrent.Visible = false;
			// Returns to the page stored as previous in the metadata.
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
            System.Windows.Forms.Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-06269BCC-4199-4728-A92F-2D168204D3BA.html");
		}
		#endregion

		

		/// <summary>
		/// Each load restores Full as the default and clears the log flag, so the data agrees with
		/// the radios before ActionNext runs.
		/// </summary>
		private void SMSQLWzBackupType_Load(object sender, System.EventArgs e)
		{
			m_Wizard.m_BackupData.m_bBackupTransLog = false;
			rdFull.Checked = true;
			rdTLogs.Checked = false;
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
