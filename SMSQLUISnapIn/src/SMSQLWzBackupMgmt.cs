/*
 * Wizard page that lets the user pick a backup management group and writes that choice into the
 * backup data of whichever wizard hosts it: the backup wizard, the clone wizard or the replica
 * wizard. The host is chosen by m_bClone and m_bReplica. These flags must be set before
 * Initialize, because Initialize casts the wizard into the matching field, and ActionNext,
 * OnActivatePage and the Load handler branch on the same flags. ActionNext stores the group and
 * hands control to the next page through AddtoWizard. ActionBack returns to the page recorded in
 * the SMWzPageMetadata kept in Tag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SMUIBaseLib;
using GaldaLor.SnapManager.SMSQLServices;
namespace SMSQLUISnapIn
{
	public class SMSQLWzBackupMgmt : System.Windows.Forms.UserControl, SMUIBaseLib.ISMWizardPage
	{
		public SMSQLAgent m_Agent = null;
		public SMSQLBackupWiz m_Wizard = null;
		public System.Windows.Forms.RadioButton radioDaily;
		public System.Windows.Forms.RadioButton radioAll;
		public System.Windows.Forms.RadioButton radioStandard;
		public System.Windows.Forms.Label label2;
		public System.Windows.Forms.RadioButton radioWeekly;
        public System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.TableLayoutPanel tableRst;
        public System.Windows.Forms.Panel panel2;
        public System.Windows.Forms.GroupBox groupBox1;
        private Label label3;

		
		/// <summary>
		/// These are mode flags. Every branch tests m_bClone first, so if both flags are true the
		/// page acts as a clone page.
		/// </summary>
		public bool m_bClone = false;
		public bool m_bReplica = false;
		/// <summary>
		/// Initialize fills only the wizard field that matches the mode flags; the other two stay
		/// null.
		/// </summary>
		public SMSQLCloneWiz m_CWizard = null;
		public SMSQLAGReplicaWiz m_RWizard = null;
		
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
	
		protected SMWizBase m_smWz;

		public SMSQLWzBackupMgmt( SMSQLAgent sqlAgent)
		{
			m_Agent = sqlAgent;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// ActionNext, ActionBack and IsNextSet cast Tag back to this metadata to reach the
			// current panel and the previous and next pages.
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
				if(m_bClone)
					return SMSQLResource.W_CLONE_BACKUP_SETTINGS;
				return SMSQLResource.W_BACK_MGMT;
            }
		}

        public string PageTitle
        {
            get
            {
                if (m_bClone)
                    return "Select the backup management group for this clone.";
                else if (m_bReplica)
                    return "Select the backup management group for this Replica.";
                return "Select the backup management group for this backup.";
            }
        }

		public void OnActivatePage()
		{
			// The All option is hidden for clone and replica runs. For plain backups it is shown
			// only when the verify option was chosen earlier, that is when m_VerifyBtn is set.
			if( m_bClone == true || m_bReplica == true)
			{
				this.radioAll.Visible = false;
				return;
			}
			if( m_Wizard.m_BackupData.m_VerifyBtn == true )
			{
				this.radioAll.Visible = true;
				return;
			}
			this.radioAll.Visible = false;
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
			if(m_bClone)
				m_CWizard = m_smWz as SMSQLCloneWiz;
			else if(m_bReplica)
				m_RWizard = m_smWz as SMSQLAGReplicaWiz;
			else
		        m_Wizard = m_smWz as SMSQLBackupWiz;
		}

		public void ActionNext()
		{
			try
			{
				 // Hourly is kept only when none of the four radio buttons is checked. The Load
				 // handler checks Standard, so normally one is set; for example, Weekly checked
				 // gives eRetentionTypeWeekly.
				 EnumRetentionType s_BackupRetention = EnumRetentionType.eRetentionTypeHourly;
				 if(radioDaily.Checked == true)
					 s_BackupRetention = EnumRetentionType.eRetentionTypeDaily;
				 else if(radioStandard.Checked == true)
					 s_BackupRetention = EnumRetentionType.eRetentionTypeStandard;
				 else if(radioWeekly.Checked == true)
					 s_BackupRetention = EnumRetentionType.eRetentionTypeWeekly;
				 else if(radioAll.Checked == true)
					 s_BackupRetention = EnumRetentionType.eRetentionTypeAll;
				
                if(m_bClone)
				    m_CWizard.m_BackupData.m_nRetent = s_BackupRetention;
			    else if(m_bReplica)
					m_RWizard.m_BackupData.m_nRetent = s_BackupRetention;
				else
					m_Wizard.m_BackupData.m_nRetent = s_BackupRetention;


				// The current panel is hidden before the next page is added, so only one page
				// shows at a time.
				SMWzPageMetadata smMeta = Tag as SMWzPageMetadata;
				smMeta.m_panelCurrent.Visible = false;

				// Clone and replica runs always go on to the transaction log page. A plain backup
				// goes to the verification page when verify was chosen, and to the transaction log
				// page otherwise.
				if(m_bClone)
					m_smWz.AddtoWizard(this ,m_CWizard.ctrlBackupTranLogs);
				else if(m_bReplica)
					m_smWz.AddtoWizard(this ,m_RWizard.ctrlBackupTranLogs);
				else if(m_Wizard.m_BackupData.m_VerifyBtn == true)
					m_smWz.AddtoWizard(this ,m_Wizard.ctrlBackupVerification);
				else
					m_smWz.AddtoWizard(this ,m_Wizard.ctrlBackupTranLogs);
			}
			catch(System.Exception err)
			{	
				// Any exception is reported in a message box and the wizard does not advance.
				System.Windows.Forms.MessageBox.Show( "An error occurred loading configuration data. Restart the Configuration Wizard.\nDetails : " + err.Message ,SMSQLResource.MSG_TITLE,MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
		}

		public void ActionBack()
		{
			SMWzPageMetadata smMeta = Tag as SMWzPageMetadata;
			smMeta.m_panelCurrent.Visible = false;
			// Going back uses the previous page stored in the metadata rather than a fixed page.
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

		/// <summary>
		/// True only when Tag holds page metadata whose next page has been set.
		/// </summary>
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
			System. Windows.Forms.Help.ShowHelp( this, "SnapMgrSql.chm","GUID-D2F69E58-37FA-42EF-940C-E31DE2442F4B.html" );  
		}

		
		#endregion

		
		/// <summary>
		/// Runs when the control first loads. For plain backups the label keeps its designer text,
		/// and Standard is preselected in every mode.
		/// </summary>
		private void SMSQLWzBackupMgmt_Load(object sender, System.EventArgs e)
		{
			if(m_bClone)
				label3.Text = "Select the backup management group for backup created during this clone operation:";
			else if(m_bReplica)
				label3.Text = "Select the backup management group for backup created during this Replica operation:";
			
			this.radioStandard.Checked = true;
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzBackupMgmt));
            this.radioDaily = new System.Windows.Forms.RadioButton();
            this.radioAll = new System.Windows.Forms.RadioButton();
            this.radioStandard = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.radioWeekly = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.tableRst = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.tableRst.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioDaily
            // 
            resources.ApplyResources(this.radioDaily, "radioDaily");
            this.radioDaily.Name = "radioDaily";
            this.radioDaily.TabStop = true;
            this.radioDaily.UseVisualStyleBackColor = true;
            // 
            // radioAll
            // 
            resources.ApplyResources(this.radioAll, "radioAll");
            this.radioAll.Name = "radioAll";
            this.radioAll.TabStop = true;
            this.radioAll.UseVisualStyleBackColor = true;
            // 
            // radioStandard
            // 
            resources.ApplyResources(this.radioStandard, "radioStandard");
            this.radioStandard.Name = "radioStandard";
            this.radioStandard.TabStop = true;
            this.radioStandard.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // radioWeekly
            // 
            resources.ApplyResources(this.radioWeekly, "radioWeekly");
            this.radioWeekly.Name = "radioWeekly";
            this.radioWeekly.TabStop = true;
            this.radioWeekly.UseVisualStyleBackColor = true;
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
            // tableRst
            // 
            resources.ApplyResources(this.tableRst, "tableRst");
            this.tableRst.Controls.Add(this.panel1, 0, 0);
            this.tableRst.Controls.Add(this.panel2, 0, 1);
            this.tableRst.Name = "tableRst";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Controls.Add(this.label2);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioDaily);
            this.groupBox1.Controls.Add(this.radioAll);
            this.groupBox1.Controls.Add(this.radioStandard);
            this.groupBox1.Controls.Add(this.radioWeekly);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // SMSQLWzBackupMgmt
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tableRst);
            this.Name = "SMSQLWzBackupMgmt";
            this.Load += new System.EventHandler(this.SMSQLWzBackupMgmt_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableRst.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

	}
}
