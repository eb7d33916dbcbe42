/*
 * A wizard page lets the user pick one of three backup paths: federated backup, availability group
 * backup, or continuing with the databases already selected. Initialize must run before Load,
 * OnActivatePage or ActionNext, because they all dereference m_Wizard. Load resets the wizard's
 * backup flags and selects the plain path. OnActivatePage disables the availability group choice
 * when the server has no groups. ActionNext then writes the chosen flags into the wizard's backup
 * data and adds the matching follow-on page, and ActionBack returns to the previous page through
 * the metadata kept in Tag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
	/// <summary>
	/// Summary description for SMSQLWzFedOption.
	/// </summary>
	public class SMSQLWzFederatedOption : System.Windows.Forms.UserControl, ISMWizardPage
	{
        /// <summary>
        /// SMSQLAgent
        /// </summary>
        public SMSQLAgent m_Agent = null;

        /// <summary>
        /// SMSQLBackupWiz
        /// </summary>
        public SMSQLBackupWiz m_Wizard = null;

        /// <summary>
        /// Shared by the WzBase property and Initialize; it is the wizard used for page navigation.
        /// </summary>
        protected SMWizBase m_smWz = null;

        /// <summary>
        /// FRC button 
        /// </summary>
        public System.Windows.Forms.RadioButton rdFederated;

        /// <summary>
        /// NonFRC button 
        /// </summary>
        public System.Windows.Forms.RadioButton rdNoFederated;

        /// <summary>
        /// Label for the warning  msg
        /// </summary>
        public System.Windows.Forms.Label labelFederatedWarning;


        /// <summary>
        /// Enabled only when OnActivatePage finds availability groups for the provider's databases.
        /// </summary>
        public System.Windows.Forms.RadioButton rdAGBackup;
        private System.Windows.Forms.GroupBox groupBox1;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sqlAgent">Sql Agent</param>
        public SMSQLWzFederatedOption(SMSQLAgent sqlAgent)
		{
		   // Stored before the controls are built; OnActivatePage reads its server name for the
		   // disabled-option label.
		   m_Agent = sqlAgent;

		   InitializeComponent();
		   
		   // ActionNext, ActionBack and IsNextSet read this metadata back from Tag with an
		   // as-cast.
		   SMWzPageMetadata pagedata = new SMWzPageMetadata(this);
		   this.Tag = pagedata;
		}

        /// <summary>
        /// WzBase
        /// </summary>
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

        /// <summary>
        /// Navigation ID
        /// </summary>
        public string NavigationID
        {
            get
            {
                 return SMSQLResource.W_BACKUP_FEDERATEDOPTION;
            }
        }

        /// <summary>
        /// Page Title
        /// </summary>
        public string PageTitle
        {
            get
            {
                return "Select to Apply Backup Option";
            }
        }

        /// <summary>
        /// OnActivatePage
        /// </summary>
        public void OnActivatePage()
        {
            // Needs m_Wizard to have been set by Initialize to an SMSQLBackupWiz, otherwise this
            // throws a null reference.
            SMSQLBackupProvider provider = m_Wizard.ctrlBackupDbs.m_Provider;

            rdAGBackup.Enabled = SMSQLConfigHelper.GetListOfAGsPerServer(provider.m_pDBInfo).Count > 0;

            // When no group exists, the option is cleared and the plain path is selected unless
            // federated was chosen, so one option stays checked.
            if (!rdAGBackup.Enabled)
            {
                rdAGBackup.Checked = false;
                if (!rdFederated.Checked)
                    rdNoFederated.Checked = true;

                // The Contains check stops the suffix from being added again each time the page is
                // shown. For a server named SQL01 the text ends in " ( N/A for host - SQL01 )".
                if (!rdAGBackup.Text.Contains(" ( N/A for host - "))
                    rdAGBackup.Text = rdAGBackup.Text + " ( N/A for host - " + m_Agent.m_strServer + " )";
            }
        }

        /// <summary>
        /// Show Help
        /// </summary>
        public bool ShowHelp
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Show Back
        /// </summary>
        public bool ShowBack
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Show Forward
        /// </summary>
        public bool ShowNext
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Show Finish
        /// </summary>
        public bool ShowFinish
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Show Cancel
        /// </summary>
        public bool ShowCancel
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Initialize 
        /// </summary>
        /// <param name="smWz"></param>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;

            // The as-cast leaves m_Wizard null if the wizard is not an SMSQLBackupWiz.
            m_Wizard = m_smWz as SMSQLBackupWiz;
        }

        /// <summary>
        /// Action Next
        /// </summary>
        public void ActionNext()
        {
                try
                {
                    // At most one of the two flags ends up true. The availability group parameter
                    // is cleared on the federated and plain paths so earlier group settings do not
                    // carry forward.
                    if (rdFederated.Checked == true)
                    {
                        m_Wizard.m_BackupData.m_bFederated = true;
                        m_Wizard.m_BackupData.m_bAGBackup = false;
                        m_Wizard.ctrlAvlGrpBackup.AgParameter = null;
                    }
                    else if (rdAGBackup.Checked == true)
                    {
                        m_Wizard.m_BackupData.m_bAGBackup = true;
                        m_Wizard.m_BackupData.m_bFederated = false;
                    }
                    else
                    {
                        m_Wizard.ctrlAvlGrpBackup.AgParameter = null;
                        m_Wizard.m_BackupData.m_bAGBackup = false;
                        m_Wizard.m_BackupData.m_bFederated = false;
                    }

                    SMWzPageMetadata pagedata = this.Tag as SMWzPageMetadata;

                    // The current panel is hidden before AddtoWizard brings in the next page.
                    pagedata.m_panelCurrent.Visible = false;

                    // The follow-on page is picked from the federated flag first, then from the
                    // radio buttons.
                    if (m_Wizard.m_BackupData.m_bFederated == true)
                    {
                        m_smWz.AddtoWizard(this, m_Wizard.ctrlFederatedBackup);
                    }
                    else if (rdNoFederated.Checked == true)
                    {                
                        m_smWz.AddtoWizard(this, m_Wizard.ctrlBackupType);
                    }
                    else if (rdAGBackup.Checked == true)
                    {
                        m_smWz.AddtoWizard(this, m_Wizard.ctrlAvlGrpBackup);
                    }

                }
                catch (Exception ex)
                {
                    // Any exception, such as a null wizard or missing metadata, is shown in a
                    // message box and not rethrown.
                    MessageBox.Show("An Error occurred loading the Backup data. Please try restarting the Wizard." +
                        "\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
        }

        /// <summary>
        /// Action Back
        /// </summary>
        public void ActionBack()
        {
            
                SMWzPageMetadata pagedata = this.Tag as SMWzPageMetadata;

                // The page hides itself and then shows the previous page recorded in its metadata.
                pagedata.m_panelCurrent.Visible = false;

                m_smWz.ShowWizardPage(pagedata.m_wzPrev);
        }

        /// <summary>
        /// Action Cancel
        /// </summary>
        /// <returns></returns>
        public bool ActionCancel()
        {
            return true;
        }

        /// <summary>
        /// Action Finish
        /// </summary>
        /// <returns></returns>
        public bool ActionFinish()
        {
            return true;
        }

        /// <summary>
        /// Is Next Set
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                // Returns true only when Tag holds page metadata that already has a next page.
                SMWzPageMetadata pagedata = this.Tag as SMWzPageMetadata;

                if (pagedata == null)
                    return false;

                if (pagedata.m_wzNext == null)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Displays Help
        /// </summary>
        public void ActionHelp()
        {
            // Opens a fixed topic in the compiled help file.
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-06269BCC-4199-4728-A92F-2D168204D3BA.html");
        }

        /// <summary>
        /// onload
        /// </summary>
        private void SMSQLWzFederatedOption_Load(object sender, System.EventArgs e)
        {
            // Runs when the control first loads and resets the flags and selection. OnActivatePage
            // may then change the selection if no availability groups exist.
            m_Wizard.m_BackupData.m_bFederated = false;
            m_Wizard.m_BackupData.m_bAGBackup = false;

            rdFederated.Checked = false;
            rdNoFederated.Checked = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // components is null unless the designer created container-owned components.
                if (components != null) 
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
            this.rdFederated = new System.Windows.Forms.RadioButton();
            this.rdNoFederated = new System.Windows.Forms.RadioButton();
            this.labelFederatedWarning = new System.Windows.Forms.Label();
            this.rdAGBackup = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdFederated
            // 
            this.rdFederated.AutoSize = true;
            this.rdFederated.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rdFederated.Location = new System.Drawing.Point(23, 31);
            this.rdFederated.Name = "rdFederated";
            this.rdFederated.Size = new System.Drawing.Size(152, 17);
            this.rdFederated.TabIndex = 2;
            this.rdFederated.TabStop = true;
            this.rdFederated.Text = "&Federated Backup Options";
            this.rdFederated.UseVisualStyleBackColor = true;
            // 
            // rdNoFederated
            // 
            this.rdNoFederated.AutoSize = true;
            this.rdNoFederated.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rdNoFederated.Location = new System.Drawing.Point(23, 231);
            this.rdNoFederated.Name = "rdNoFederated";
            this.rdNoFederated.Size = new System.Drawing.Size(184, 17);
            this.rdNoFederated.TabIndex = 3;
            this.rdNoFederated.TabStop = true;
            this.rdNoFederated.Text = "&Continue with selected databases";
            this.rdNoFederated.UseVisualStyleBackColor = true;
            // 
            // labelFederatedWarning
            // 
            this.labelFederatedWarning.AutoSize = true;
            this.labelFederatedWarning.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelFederatedWarning.Location = new System.Drawing.Point(40, 65);
            this.labelFederatedWarning.Name = "labelFederatedWarning";
            this.labelFederatedWarning.Size = new System.Drawing.Size(329, 13);
            this.labelFederatedWarning.TabIndex = 4;
            this.labelFederatedWarning.Text = "*This will overwrite the database selections from the previous page. .";
            // 
            // rdAGBackup
            // 
            this.rdAGBackup.AutoSize = true;
            this.rdAGBackup.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rdAGBackup.Location = new System.Drawing.Point(23, 131);
            this.rdAGBackup.Name = "rdAGBackup";
            this.rdAGBackup.Size = new System.Drawing.Size(198, 17);
            this.rdAGBackup.TabIndex = 3;
            this.rdAGBackup.TabStop = true;
            this.rdAGBackup.Text = "&Availability Group  Database Backup";
            this.rdAGBackup.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelFederatedWarning);
            this.groupBox1.Controls.Add(this.rdAGBackup);
            this.groupBox1.Controls.Add(this.rdNoFederated);
            this.groupBox1.Controls.Add(this.rdFederated);
            this.groupBox1.Location = new System.Drawing.Point(24, 61);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(436, 264);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = " Backup Options";
            // 
            // SMSQLWzFederatedOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "SMSQLWzFederatedOption";
            this.Size = new System.Drawing.Size(575, 418);
            this.Load += new System.EventHandler(this.SMSQLWzFederatedOption_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
