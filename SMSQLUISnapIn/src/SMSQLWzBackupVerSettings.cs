/*
 * Provides the wizard page where the user chooses whether to verify the backup and on which
 * server. On load it defaults to verifying and fills the server box from the agent's mount server
 * name. On activation it forces and locks the verify choice when the backup options page selected
 * verification of database and log backups. ActionNext writes the choice to
 * m_BackupData.m_bBkVerify and refuses to continue when verification is on with no server shown.
 * Otherwise it adds the mirror/archive options page after this one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    public class SMSQLWzBackupVerSettings : UserControl, ISMWizardPage
    {
        /// <summary>
        /// Agent whose SetVerificationSettings dialog and m_Data.m_strMountSvrName provide the
        /// verification server.
        /// </summary>
        public SMSQLAgent m_Agent;
        /// <summary>
        /// Owning backup wizard, set by Initialize; the Load handler and ActionNext both
        /// dereference it.
        /// </summary>
        public SMSQLBackupWiz m_Wizard;
        protected SMWizBase m_smWz;
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.Label lblInfo1;
        public System.Windows.Forms.RadioButton rdVerifyBackup;
        public System.Windows.Forms.RadioButton rdNoVerify;
        public System.Windows.Forms.Label lblInfo2;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox txtVerification;
        public System.Windows.Forms.Button btnVerification;
        private System.Windows.Forms.Label labelMountDir;
        private System.Windows.Forms.TextBox txtMountDir;
        private System.Windows.Forms.Label labelMPDirDes;

        public SMSQLWzBackupVerSettings( SMSQLAgent sqlAgent )
        {
            m_Agent = sqlAgent;
            InitializeComponent();

            SMWzPageMetadata wzMetadata = new SMWzPageMetadata( this );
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
                return SMSQLResource.W_BACKUP_VERSETTING;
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

        // this function is required to execute whenever Page gets activated.
        public void OnActivatePage()
        {
			try
			{
				// Verification of database and log backups selected: force verification on and lock the choice
				if( m_Wizard != null && m_Wizard.ctrlBackupOptions != null )
				{
					if (m_Wizard.ctrlBackupOptions.radioVerifyDBLog.Checked == true )
					{
						this.rdVerifyBackup.Checked = true;
						this.rdNoVerify.Checked = false;

						this.rdVerifyBackup.Enabled = false;
						this.rdNoVerify.Enabled = false;
					}
					else
					{
						// Re-enabling when not forced unlocks the choice after the user changes
						// the options page and returns; the checked state stays as it was.
						this.rdVerifyBackup.Enabled = true;
						this.rdNoVerify.Enabled = true;
					}
				}
			}
			catch( Exception ex )
			{
				SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException( "An Error occured while activating the verification options page", ex, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
			}
			catch
			{
				SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException( "An Error occured while activating the verification options page", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
			}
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

        public void Initialize( SMWizBase smWz )
        {
            m_smWz = smWz;
			// Null when the wizard base is not an SMSQLBackupWiz.
			m_Wizard = m_smWz as SMSQLBackupWiz;
        }		


        // This function is required to 
        // perform the actions to be done when moving to next page.
        public void ActionNext()
        {
			try
			{
				// Anything other than the no-verify button being checked counts as verify,
				// including neither button checked.
				if( rdNoVerify.Checked )
				{
					m_Wizard.m_BackupData.m_bBkVerify = false;
				}
				else
				{
					m_Wizard.m_BackupData.m_bBkVerify = true;
				}

				// A blank or whitespace-only server blocks navigation, but m_bBkVerify has already
				// been updated and keeps its new value.
				if( ( m_Wizard.m_BackupData.m_bBkVerify == true ) && 
					( this.txtVerification.Text.Trim() == string.Empty ))
				{
					MessageBox.Show("Select a server instance which will act as the database verification server.");
					return;
				}
				SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
				md.m_panelCurrent.Visible = false;
                // The page that follows is the wizard's mirror/archive options control, added
                // through AddtoWizard, not md.m_wzNext.
                m_smWz.AddtoWizard( this, m_Wizard.ctrlMirrorArchiveOptions );
			}
			catch( Exception ex )
			{
				MessageBox.Show( "An error occurred in loading configuration data. Restart the Configuration Wizard.\nDetails : " + ex.Message, 
					SMSQLResource.MSG_TITLE,
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error );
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
                "GUID-00117C74-F072-42C9-B628-84B10C3B88AF.html" );
        }

        /// <summary>
        /// Runs when the control first loads. It resets the choice to verify and sets m_bBkVerify
        /// to true, so m_Wizard must already be set.
        /// </summary>
        private void SMSQLWzBackupVerSettings_Load( object sender, EventArgs e )
        {
            this.rdVerifyBackup.Checked = true;
            this.btnVerification.Enabled = true;
            m_Wizard.m_BackupData.m_bBkVerify = true;

            this.txtVerification.Text = m_Agent.m_Data.m_strMountSvrName; 
        }

        /// <summary>
        /// Each radio handler runs whenever its button's state changes, checked or unchecked, and
        /// sets the browse button regardless of which way it changed.
        /// </summary>
        private void rdVerifyBackup_CheckedChanged( object sender, EventArgs e )
        {
            this.btnVerification.Enabled = true;
        }

        private void rdNoVerify_CheckedChanged( object sender, EventArgs e )
        {
            this.btnVerification.Enabled = false;
        }

        private void btnVerification_Click( object sender, EventArgs e )
        {
			try
			{
				// Open verification server settings..if user clicked ok then set this information on the mount server
				if( m_Agent.SetVerificationSettings() )
				{
					// show mount server name
					this.txtVerification.Text = m_Agent.m_Data.m_strMountSvrName;
				}
			}
			catch( Exception ex )
			{
				MessageBox.Show("Failed to update verification settings. Details: " + ex.Message, 
					SMSQLResource.MSG_TITLE,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
        }

        #region Component Designer generated code
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Sizes and text come from resources; the Load event and both radio CheckedChanged
        /// handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( SMSQLWzBackupVerSettings ) );
            this.lblInfo1 = new System.Windows.Forms.Label();
            this.rdVerifyBackup = new System.Windows.Forms.RadioButton();
            this.rdNoVerify = new System.Windows.Forms.RadioButton();
            this.lblInfo2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnVerification = new System.Windows.Forms.Button();
            this.txtVerification = new System.Windows.Forms.TextBox();
            this.labelMountDir = new System.Windows.Forms.Label();
            this.txtMountDir = new System.Windows.Forms.TextBox();
            this.labelMPDirDes = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblInfo1
            // 
            resources.ApplyResources( this.lblInfo1, "lblInfo1" );
            this.lblInfo1.Name = "lblInfo1";
            // 
            // rdVerifyBackup
            // 
            resources.ApplyResources( this.rdVerifyBackup, "rdVerifyBackup" );
            this.rdVerifyBackup.Name = "rdVerifyBackup";
            this.rdVerifyBackup.TabStop = true;
            this.rdVerifyBackup.UseVisualStyleBackColor = true;
            this.rdVerifyBackup.CheckedChanged += new System.EventHandler( this.rdVerifyBackup_CheckedChanged );
            // 
            // rdNoVerify
            // 
            resources.ApplyResources( this.rdNoVerify, "rdNoVerify" );
            this.rdNoVerify.Name = "rdNoVerify";
            this.rdNoVerify.TabStop = true;
            this.rdNoVerify.UseVisualStyleBackColor = true;
            this.rdNoVerify.CheckedChanged += new System.EventHandler( this.rdNoVerify_CheckedChanged );
            // 
            // lblInfo2
            // 
            resources.ApplyResources( this.lblInfo2, "lblInfo2" );
            this.lblInfo2.Name = "lblInfo2";
            // 
            // label1
            // 
            resources.ApplyResources( this.label1, "label1" );
            this.label1.Name = "label1";
            // 
            // btnVerification
            // 
            this.btnVerification.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources( this.btnVerification, "btnVerification" );
            this.btnVerification.Name = "btnVerification";
            this.btnVerification.UseVisualStyleBackColor = false;
            this.btnVerification.Click += new System.EventHandler( this.btnVerification_Click );
            // 
            // txtVerification
            // 
            this.txtVerification.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources( this.txtVerification, "txtVerification" );
            this.txtVerification.Name = "txtVerification";
            // 
            // labelMountDir
            // 
            resources.ApplyResources( this.labelMountDir, "labelMountDir" );
            this.labelMountDir.Name = "labelMountDir";
            // 
            // txtMountDir
            // 
            resources.ApplyResources( this.txtMountDir, "txtMountDir" );
            this.txtMountDir.Name = "txtMountDir";
            // 
            // labelMPDirDes
            // 
            resources.ApplyResources( this.labelMPDirDes, "labelMPDirDes" );
            this.labelMPDirDes.Name = "labelMPDirDes";
            // 
            // SMSQLWzBackupVerSettings
            // 
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add( this.labelMPDirDes );
            this.Controls.Add( this.txtMountDir );
            this.Controls.Add( this.labelMountDir );
            this.Controls.Add( this.txtVerification );
            this.Controls.Add( this.btnVerification );
            this.Controls.Add( this.label1 );
            this.Controls.Add( this.lblInfo2 );
            this.Controls.Add( this.rdNoVerify );
            this.Controls.Add( this.rdVerifyBackup );
            this.Controls.Add( this.lblInfo1 );
            this.Name = "SMSQLWzBackupVerSettings";
            this.Load += new System.EventHandler( this.SMSQLWzBackupVerSettings_Load );
            this.ResumeLayout( false );
            this.PerformLayout();
        }
        #endregion
    }
}
