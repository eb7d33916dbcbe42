/*
 * Builds the last, read-only summary page of the backup wizard and lets the user schedule the job
 * from it. Each time the page is activated the summary box is cleared, and DisplayConfirmation
 * rewrites it one line per SetText call. It reads the server name from the agent and every backup
 * choice from the owning backup wizard's m_BackupData and selection controls. Initialize must have
 * set m_Wizard before activation; otherwise the summary build throws and is reported in a message
 * box. Navigation reads the SMWzPageMetadata the constructor stores in Tag, which holds the
 * current panel and the neighbouring pages.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SMSQLUISnapIn;
using SMUIBaseLib;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
	public class SMSQLWzBackupEnd : System.Windows.Forms.UserControl,ISMWizardPage
	{
		/// <summary>
		/// Values of m_BackupData.m_nBackType that DisplayConfirmation compares against; any other
		/// value gets neither the full-backup nor the log-backup lines.
		/// </summary>
		private const int BACKUP_TYPE_FULL = 0;
		private const int BACKUP_TYPE_TLOG = 1;

		/// <summary>
		/// Agent whose m_Data supplies the backup server name printed as the first summary line.
		/// </summary>
		public SMSQLAgent m_Agent;
		/// <summary>
		/// Owning backup wizard, set by Initialize only when the wizard base is an SMSQLBackupWiz
		/// and left null otherwise.
		/// </summary>
		public SMSQLBackupWiz m_Wizard;
		protected SMWizBase m_smWz;
		private System.ComponentModel.Container components = null;
		public System.Windows.Forms.Button buttonSchedule;
		public System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.Label lblVrfy;
		public System.Windows.Forms.RichTextBox txtConfirm;
		public System.Windows.Forms.Panel panel2;
		public System.Windows.Forms.TableLayoutPanel tableRst;
		
		public SMSQLWzBackupEnd(SMSQLAgent sqlAgent)
		{
			m_Agent = sqlAgent;
			
			InitializeComponent();

			// ActionNext, ActionBack and IsNextSet cast Tag back to this metadata to find the
			// current panel and the previous and next pages.
			SMWzPageMetadata wzMetadata = new SMWzPageMetadata(this);
			this.Tag = wzMetadata;
		}

		// this is required by ISMWizardPage
		public SMWizBase WzBase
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
		// this property is required to return the navigation ID of each individual page.
		public string NavigationID
		{
			get
			{
				return SMSQLResource.W_BACKUP_END;
			}
		}

		// this property is required to return the page title of each individual page.
		public string PageTitle
		{
			get
			{
				return String.Empty;
			}
		}	

		// this function is required to initialize the each individual control before it
		// is added to the wizard.
		public void InitializeControl()
		{			
			//Give the confirmation about the operation
			DisplayConfirmation();
		}
		
		public void SetText(string strText)
		{
			// Each call adds the text plus a newline, so one call is one summary line; text that
			// already ends in "\n" leaves a blank line after it.
			txtConfirm.AppendText(strText);
			txtConfirm.AppendText("\n");
		}
		// this function is required to execute whenever Page gets activated.
		public void OnActivatePage()
		{
			// Clearing first keeps a second activation, such as going Back and returning, from
			// appending a duplicate summary under the old one.
			this.txtConfirm.Text = "";

			InitializeControl();		
		}
		#region PROPERTIES SET AND GET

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
				// This is the closing page, so Finish is offered instead of Next.
				return false;
			}
		}

		public bool ShowFinish
		{
			get
			{
				return true;
			}
		}

		public bool ShowCancel
		{
			get
			{
				return true;
			}
		}

		public void Initialize(SMWizBase smWz)
		{
			m_smWz = smWz;
			// The as-cast yields null for any other wizard type, and every later use of m_Wizard
			// then throws.
			m_Wizard = m_smWz as SMSQLBackupWiz;			
		}		

		public bool CreateSQLServerAgentJob()
		{
			// Always returns true.
			return true;
		}

		public bool CreateTaskSchedulerJob()
		{
			return true;
		}

		public bool SaveSettings()
		{
			// Always returns true, so ActionNext never stops at this check.
			return true;
		}

		// This function is required to 
		// perform the actions to be done when moving to next page.
		public void ActionNext()
		{
			// Hides this page's panel and shows m_wzNext when one is set; with no next page it
			// only hides the panel. A missing Tag metadata throws inside the try and ends in the
			// error box.
			try
			{
				// Update the backup settinfs.
				if(!SaveSettings())
					return;

				SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
				if( md.m_wzNext != null )
				{
					md.m_panelCurrent.Visible = false;
					m_smWz.ShowWizardPage( md.m_wzNext );
				}
				else
				{
					md.m_panelCurrent.Visible = false;
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("An error occurred loading configuration data. Restart the Configuration Wizard.\nDetails : " + ex.Message, 
					SMSQLResource.MSG_TITLE,
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

		// This function is required to 
		// perform the actions to be done when moving to back page.
		public void ActionBack()
		{
			// There is no handler here, so a Tag without metadata throws to the caller.
			SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
			md.m_panelCurrent.Visible = false;
			m_smWz.ShowWizardPage( md.m_wzPrev );		
		}

		// This function is required to 
		// perform the actions to be done when clicked on  cancel button.
		public bool ActionCancel()
		{
			return true;
		}
		// This function is required to 
		// perform the actions to be done when clicked on finish.
		public bool ActionFinish()
		{
			return true;
		}

		#endregion PROPERTIES SET AND GET
		
		private bool IsNextSet
		{
			get
			{
				// True only when Tag holds metadata that names a next page.
				SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
				if( md == null ) return false;
				if( md.m_wzNext == null ) return false;

				return true;
			}
		}
		public void ActionHelp()
		{
			// Opens the compiled help file at this page's topic.
			Help.ShowHelp( this, "SnapMgrSql.chm",
				"GUID-C971A9D2-2AD7-48CF-BE1B-F8DF559A8777.html" );
		}


		private void buttonSchedule_Click(object sender, System.EventArgs e)
		{
			// Any exception from scheduling is swallowed, so a failure leaves the page unchanged
			// and shows no message.
			try
			{	
				m_Wizard.ScheduleJob();
			}
			catch (Exception )
			{
				//do nothing
			}
		}
		
		public string GetBackupDatabasesNames()
		{
			string strDbInfo = string.Empty;
			// In availability group mode, groups are numbered from 1 with no space before the
			// number. For groups "A" and "B" this gives the two header lines, then "Availability
			// Group1: A" and "Availability Group2: B". With no parameter or an empty list the
			// result stays empty.
			if (m_Wizard.ctrlFederatedOption.rdAGBackup.Checked)
			{
				if (m_Wizard.ctrlAvlGrpBackup.AgParameter != null &&
					m_Wizard.ctrlAvlGrpBackup.AgParameter.LstAGsName.Count > 0)
				{
					strDbInfo += "Availability Group Level Backup Enabled.\n";
					strDbInfo += "Following Availability Group selected for Backup:\n";
					int aggCount = 1;
					foreach (string strAG in m_Wizard.ctrlAvlGrpBackup.AgParameter.LstAGsName)
					{
						strDbInfo += string.Format("Availability Group{0}: {1}\n", aggCount, strAG);
						aggCount++;
					}
					
				}
			}
			else
			{
				// Outside availability group mode, each entry of m_lstSelDBs becomes one line. An
				// empty list returns an empty string.
				for( int dbCount = 0; dbCount < m_Wizard.m_lstSelDBs.Count; dbCount++ )
				{						
					strDbInfo += m_Wizard.m_lstSelDBs[dbCount];
					strDbInfo += "\n";
				}
			}
			return strDbInfo;
		}

		/// <summary>
		/// Writes the summary in a fixed order: server, databases, backup type and retention
		/// details (or verify-only details), management group, SnapMirror, pre and post commands,
		/// then mount directory.
		/// </summary>
		private void DisplayConfirmation()
		{
			try
			{		
				string szText;
				string strSummary = "";
				SMSQLBackupWiz s;
				s = m_Wizard;	
				szText = string.Format("Backup Server: {0}", m_Agent.m_Data.m_strServerName);
				SetText( szText );
				
				szText = "";
				szText = this.GetBackupDatabasesNames();			
				
				// An empty database list stops the summary after the server line.
				if( szText.Length != 0 )
				{
					SetText(szText);
					// m_VerifyBtn selects a verification-only run, which replaces all backup-type
					// lines with the verify lines.
					if (!s.m_BackupData.m_VerifyBtn)
					{
						strSummary += "Backup";
						SmSqlGuiConfig  config = new SmSqlGuiConfig();
						// Client registry settings are read on every build and supply the naming
						// convention and truncation lines.
						config.GetClientRegistryParams();
					
						if( s.m_BackupData.m_nBackType == BACKUP_TYPE_FULL )
						{
							SetText( "This is a Full database backup.");
														
							// m_bUseRecent true reports the Generic naming convention; false
							// reports Unique.
							if(config.m_bUseRecent == true )
							{
								SetText( "Naming convention: Generic");
							}
							else
							{
								SetText( "Naming convention: Unique");
							}						
						}
						else if (s.m_BackupData.m_nBackType == BACKUP_TYPE_TLOG)
						{
							SetText( "This is a Transaction log backup.");
						}

						if (s.m_BackupData.m_nBackType == BACKUP_TYPE_FULL)
						{
							if( s.m_BackupData.m_bLogBackupAfter )
							{
								SetText( "Run transaction log backup after full database backup: Yes");
							}
							else
							{
								SetText( "Run transaction log backup after full database backup: No");
							}

							if( config.m_bNoTruncateLog == true )
							{
								SetText( "Transaction logs will be truncated after backup: No");
							}
							else
							{
								SetText( "Transaction logs will be truncated after backup: Yes");
							}

							if( s.m_BackupData.m_bDelCmd )
							{
								// m_bDelInExcess chooses how m_SnapKeep is read: 8 gives "Keep the
								// latest 8 full backups." when set, or "Keep the full backups of
								// last 8 days." when clear.
								if( s.m_BackupData.m_bDelInExcess )
									strSummary = string.Format( "Keep the latest {0} full backups.", s.m_BackupData.m_SnapKeep );
								else
									strSummary = string.Format( "Keep the full backups of last {0} days.", s.m_BackupData.m_SnapKeep );

								SetText( strSummary );		
								// These strings end in "\n", and SetText adds another, so a blank
								// line follows whichever up-to-the-minute line is written.
								if(s.m_BackupData.m_bNewUtm)
								{
									if (s.m_BackupData.m_bUtmDays)
										strSummary = string.Format("Retain up-to-the-minute restore ability for backups created in the last {0} days.\n", s.m_BackupData.m_fUtmKeep); 
									else
										strSummary = string.Format("Retain up-to-the-minute restore ability for the recent {0} backups.\n", s.m_BackupData.m_fUtmKeep);

									SetText(strSummary);
								}
								else if (s.m_BackupData.m_bDelRetainUpMin)
									SetText("Retain up-to-the-minute restore ability for older backups in other management groups: Yes\n");
								else
									SetText("Retain up-to-the-minute restore ability for older backups in other management groups: No\n");


							}						
							if( s.m_BackupData.m_bBkVerify )
							{
								// The verification server name comes from the wizard's agent
								// rather than m_Agent.
								strSummary = string.Format( "Verify snapshot after backup(run DBCC) on {0}: Yes", m_Wizard.m_Agent.m_Data.m_strMountSvrName);
								SetText( strSummary );
							}
						}
						else if (s.m_BackupData.m_nBackType == BACKUP_TYPE_TLOG)
						{
							if( s.m_BackupData.m_bDelCmd )
							{
								if( s.m_BackupData.m_bDelInExcess )
									strSummary = string.Format( "Keep the latest {0} log backups.", s.m_BackupData.m_SnapKeep );
								else
									strSummary = string.Format( "Keep the log backups of last {0} days.", s.m_BackupData.m_SnapKeep );

								SetText( strSummary );
							}
							if( s.m_BackupData.m_bBkVerify )
							{
								SetText( "Verify log backup upon completion: Yes" );
							}
							else
							{
								SetText( "Verify log backup upon completion: No" );
							}

							if( config.m_bNoTruncateLog == true )
							{
								SetText( "Transaction logs will be truncated after backup: No");
							}
							else
							{
								SetText( "Transaction logs will be truncated after backup: Yes");
							}
						}
					}
					else
					{
						SetText( "Database Verification Only.");
						// In verify-only mode m_SnapKeep is the number of backups to verify.
						szText =string.Format( "Verify last {0} backups on {1}", s.m_BackupData.m_SnapKeep, m_Wizard.m_Agent.m_Data.m_strMountSvrName);
						SetText( szText );
					}


					// Retention policy scope
					// If Transaction Log backup is selected, this option is irrelevant.

					if(s.m_BackupData.m_nBackType != BACKUP_TYPE_TLOG)
					{
						// Verify-only runs also reach this switch unless the type is log backup. A
						// retention value not listed here adds no line.
						switch( m_Wizard.m_BackupData.m_nRetent )
						{
							case EnumRetentionType.STANDARD:
								SetText( "Backup/Verification Management Group: Standard" );
								break;

							case EnumRetentionType.DAILY:
								SetText( "Backup/Verification Management Group: Daily" );
								break;

							case EnumRetentionType.WEEKLY:
								SetText( "Backup/Verification Management Group: Weekly" );
								break;

							case EnumRetentionType.ALL:
								SetText( "Backup/Verification Management Group: All" );
								break;
						}
					}

					// SnapMirror update
					if( s.m_BackupData.m_bUpdateMirror )
					{
						SetText( "Update SnapMirror after operation: Yes");
					}
					else
					{
						SetText( "Update SnapMirror after operation: No");
					}

					// Command details are listed only when IsValidForRun holds. Error handling is
					// shown by its enum name.
					if( m_Wizard.m_BackupData.m_RunCmdPre.IsValidForRun() )
					{
						SetText( "Run Command before the current operation: Yes");
						SetText( "    Run Command Host Name:");
						SetText( "      " + m_Wizard.m_BackupData.m_RunCmdPre.m_strHost );
						SetText( "    Command Path:" );
						SetText( "      " + m_Wizard.m_BackupData.m_RunCmdPre.m_strPath );
						SetText( "    Command Arguments:" );
						SetText( "      " + m_Wizard.m_BackupData.m_RunCmdPre.m_strArgs );
						SetText( "    Command Error Handling: " + m_Wizard.m_BackupData.m_RunCmdPre.m_eHandleErrors.ToString() );	
					}
					else
					{
						SetText( "Run Command before the current operation: No");
					}
					if( m_Wizard.m_BackupData.m_RunCmdPost.IsValidForRun() )
					{
						SetText( "Run Command after the current operation: Yes");
						SetText( "    Run Command Host Name:" );
						SetText( "      " + m_Wizard.m_BackupData.m_RunCmdPost.m_strHost );
						SetText( "    Command Path:" );
						SetText( "      " + m_Wizard.m_BackupData.m_RunCmdPost.m_strPath );
						SetText( "    Command Arguments:" );
						SetText( "      " + m_Wizard.m_BackupData.m_RunCmdPost.m_strArgs );
						SetText( "    Command Error Handling: " + m_Wizard.m_BackupData.m_RunCmdPost.m_eHandleErrors.ToString() );								
					}
					else	
					{
						SetText( "Run Command after the current operation: No");
					}
					// The mount directory line appears only when a non-empty directory is set.
					if( !( string.IsNullOrEmpty( s.m_BackupData.m_strMountDir )))
					{
						SetText( "Mount Point Directory: " + s.m_BackupData.m_strMountDir );
					}
				}
			}
			catch( Exception ex )
			{
				// Lines already appended stay in the box when a later step fails.
				MessageBox.Show( "An error occurred while updating backup summary information. Details: "+ ex.Message,
					SMSQLResource.MSG_TITLE, 
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation );
				return;
			}
		}
		
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// The table stacks the label panel in row 0 above the panel with the schedule button and
		/// read-only summary in row 1. Sizes and text come from resources.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzBackupEnd));
			this.buttonSchedule = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblVrfy = new System.Windows.Forms.Label();
			this.txtConfirm = new System.Windows.Forms.RichTextBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.tableRst = new System.Windows.Forms.TableLayoutPanel();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.tableRst.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonSchedule
			// 
			resources.ApplyResources(this.buttonSchedule, "buttonSchedule");
			this.buttonSchedule.Name = "buttonSchedule";
			this.buttonSchedule.UseVisualStyleBackColor = true;
			this.buttonSchedule.Click += new System.EventHandler(this.buttonSchedule_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.lblVrfy);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// lblVrfy
			// 
			resources.ApplyResources(this.lblVrfy, "lblVrfy");
			this.lblVrfy.Name = "lblVrfy";
			// 
			// txtConfirm
			// 
			this.txtConfirm.BackColor = System.Drawing.SystemColors.ControlLightLight;
			resources.ApplyResources(this.txtConfirm, "txtConfirm");
			this.txtConfirm.Name = "txtConfirm";
			this.txtConfirm.ReadOnly = true;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.buttonSchedule);
			this.panel2.Controls.Add(this.txtConfirm);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// tableRst
			// 
			resources.ApplyResources(this.tableRst, "tableRst");
			this.tableRst.Controls.Add(this.panel1, 0, 0);
			this.tableRst.Controls.Add(this.panel2, 0, 1);
			this.tableRst.Name = "tableRst";
			// 
			// SMSQLWzBackupEnd
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.Controls.Add(this.tableRst);
			this.Name = "SMSQLWzBackupEnd";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.tableRst.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
