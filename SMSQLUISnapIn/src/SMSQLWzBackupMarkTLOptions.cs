/*
 * Wizard page that lets the user either keep a default transaction-log mark name and description
 * or enter their own, checks a custom name, and writes both values into the backup data of the
 * hosting wizard. The host calls Initialize, which picks the clone or the backup wizard according
 * to m_bClone. ActionNext then validates, stores the text in that wizard's m_BackupData, and
 * either shows the next page already linked in the page metadata kept in Tag or adds a follow-up
 * page chosen by clone mode and backup type. ActionBack hides this page and shows the previous
 * page recorded in the same metadata.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    public class SMSQLWzBackupMarkTLOptions : System.Windows.Forms.UserControl, SMUIBaseLib.ISMWizardPage
    {
		public SMSQLAgent m_Agent;
		public SMSQLBackupWiz m_Wizard;
		/// <summary>
		/// Initialize reads this flag to decide which wizard field to fill, so it has to be set
		/// before Initialize is called; NavigationID and ActionNext branch on it as well.
		/// </summary>
		public bool m_bClone = false;
		public SMSQLCloneWiz m_CWizard;
		protected SMWizBase	  m_smWz = null;		//	Wizard base class

		private System.ComponentModel.IContainer components = null;
		public System.Windows.Forms.GroupBox groupMarkingTransactionOptions;
		public System.Windows.Forms.TextBox txtMarkDescription;
		public System.Windows.Forms.TextBox txtMarkName;
		public System.Windows.Forms.RadioButton radioDefaultMark;
		public System.Windows.Forms.RadioButton radioMarkName;

		public SMSQLWzBackupMarkTLOptions(SMSQLAgent sqlAgent)
		{		
			m_Agent = sqlAgent;
			//	This call is required by the Windows Form Designer.
			InitializeComponent();

			//	Description of the wizard page, which is used by the wizard master page
			SMWzPageMetadata smWzPageData = new SMWzPageMetadata(this);
			// ActionNext, ActionBack and IsNextSet read this metadata back from Tag to get the
			// current panel and the previous and next page links.
			Tag		= smWzPageData;
		}

        private void SMSQLWzBackupMarkTLOptions_Load(object sender, System.EventArgs e)
        {
            // When this changes the check state, radioDefaultMark_CheckedChanged runs and replaces
            // the designer text with the default name and description.
            this.radioDefaultMark.Checked = true;
            this.txtMarkDescription.Enabled = false;
            this.txtMarkName.Enabled = false;
        }
		#region ISMWizardPage Members

		//  Provide access to the wizard which has control over the instance of this master page
		public SMWizBase WzBase
		{
			get { return m_smWz; }
			set { m_smWz = value; }
		}

		//  Title of the page
		public string NavigationID
		{
			get { 
							
				if(m_bClone)
				{
					return SMSQLResource.W_CLONE_BACKUP_SETTINGS;
				}
				return SMSQLResource.W_BACKUP_MARK_TRANLOGS;
			}
		}

		public string PageTitle
		{
			get { return "Back Up Transaction Log with Mark Name and Description"; }
		}

		//  User Gets Control of the Page
		public void OnActivatePage()
		{
		}

		//  Should we show the Help button
		public bool ShowHelp
		{
			get { return true; }
		}

		//  Should we show the Back button
		public bool ShowBack
		{
			get 
			{ 
				return true; 
			}
		}

		//  Should we show the Next button
		public bool ShowNext
		{
			get { return true; }
		}

		//  Should we show the Finish 
		public bool ShowFinish
		{
			get { return false; }
		}

		//  Should we show the Cancel
		public bool ShowCancel
		{
			get { return true; }
		}


		//  Controller (Wizard Master Page) is asking us to initialize our settings.
		public void Initialize(SMWizBase smWz)
		{
			m_smWz = smWz;
			// The as casts yield null when the host is a different wizard type, and ActionNext
			// then fails into its catch block.
			if(m_bClone)
			{
				m_CWizard = m_smWz as SMSQLCloneWiz;
			}
			else
			{
				m_Wizard = m_smWz as SMSQLBackupWiz;
			}
		}

        public void ActionNext()
        {
            try
            {
                // Only a custom name is checked; in default mode the text box holds
                // "smsql_backup", which the rules below accept.
                if (radioMarkName.Checked)
                {
                    // bInvalidMarkName stays true while the name passes and is set to false when
                    // it fails.
                    bool bInvalidMarkName = true;
                    bool bIsFirst = true;
                    // The first character must be a letter or underscore and later ones letters,
                    // digits or underscores: "_log1" passes, "1log" fails on its first character,
                    // "my-mark" fails on '-'. An empty name skips the loop and passes.
                    foreach (char c in txtMarkName.Text.ToCharArray())
                    {                        
                        if (bIsFirst)
                        {
                            if (!Char.IsLetter(c) && !c.Equals('_'))
                            {
                                bInvalidMarkName = false;
                                break;
                            }
                            else {
                                bIsFirst = false;
                            }
                        }
                        else if (!Char.IsLetterOrDigit(c) && !c.Equals('_'))
                        {
                            bInvalidMarkName = false;
                            break;
                        }
                    }

                    // "smsql_backup" has exactly 12 characters and passes, while a 13-character
                    // name is rejected.
                    if (bInvalidMarkName && txtMarkName.Text.Length > 12)
                    {
                        bInvalidMarkName = false;
                    }

                    if (!bInvalidMarkName)
                    {
                        MessageBox.Show(
                         "Error: Invalid input for mark name. First character has to be a letter or an underscore. Only Alphnumeric or underscores are allowed in SQL identifiers. Maximum length supported is 12. Please provide a mark name with valid length.", SMSQLResource.MSG_TITLE, 
                         MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        // Returning here saves nothing and keeps the user on this page.
                        txtMarkName.Focus();
                        return;                        
                    }
                }

                SMSQLBackupData bkData = null;
				if (m_bClone)
				{
					bkData = m_CWizard.m_BackupData;
				}
				else
				{
					bkData = m_Wizard.m_BackupData;
				}

				// Both texts are saved in either mode; in default mode they are the defaults
				// written by radioDefaultMark_CheckedChanged.
				bkData.m_strTLMarkName	= this.txtMarkName.Text;
				bkData.m_strTLMarkDesc	= this.txtMarkDescription.Text;

				SMWzPageMetadata pageData = Tag as SMWzPageMetadata;

				// A next page that is already linked is shown again rather than added a second
				// time.
				if (pageData.m_wzNext != null)
				{
					pageData.m_panelCurrent.Visible = false;
					m_smWz.ShowWizardPage(pageData.m_wzNext);
					return;
				}
				else
				{
					pageData.m_panelCurrent.Visible = false;
					if (m_bClone)
					{
						m_smWz.AddtoWizard  (this, m_CWizard.ctrlBackupDelOldBk);
					}
					else
					{
						// A backup type of 0 continues to ctrlBackupDelOldBk and any other value
						// to ctrlBackupDelOldTLBk.
						if (m_Wizard.m_BackupData.m_nBackType == 0)
						{
							m_smWz.AddtoWizard (this, m_Wizard.ctrlBackupDelOldBk);
						}
						else
						{
							m_smWz.AddtoWizard (this, m_Wizard.ctrlBackupDelOldTLBk);

						}
					}
				}
			}
			catch( System.Exception ex )
			{
				// Any exception thrown above, such as one from a null wizard or missing metadata,
				// ends here with a message instead of moving to another page.
				MessageBox.Show ("An error occurred loading configuration data. Restart the Configuration Wizard.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, 
					MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		//  User wants us to process the back action
		public void ActionBack()
		{
			SMWzPageMetadata pageData = Tag as SMWzPageMetadata;

			pageData.m_panelCurrent.Visible = false;
			m_smWz.ShowWizardPage(pageData.m_wzPrev);
		}

		//  User wants us to process the Cancel action
		public bool ActionCancel()
		{
			return true;
		}

		//  User wants us to process the Finish action
		public bool ActionFinish()
		{
			return true;
		}

		//  Check to see if the Next page has been set, do not use this Control.
		private bool IsNextSet
		{
			get
			{
				// IsNextSet is true only when Tag holds metadata whose next page is set.
				SMWzPageMetadata pageData = Tag as SMWzPageMetadata;
				if (pageData == null)
				{
					return false;
				}

				if (pageData.m_wzNext == null)
				{
					return false;
				}
				return true;
			}
		}

		public void ActionHelp()
		{
		}

		#endregion

        private void radioMarkName_CheckedChanged(object sender, EventArgs e)
        {
            // Both text boxes are editable exactly while the custom option is selected.
            this.txtMarkName.Enabled = this.radioMarkName.Checked;
            this.txtMarkDescription.Enabled = this.radioMarkName.Checked;
            if (radioMarkName.Checked)
            {
                txtMarkName.Focus();
            }
        }

        private void radioDefaultMark_CheckedChanged(object sender, EventArgs e)
        {
           this.txtMarkName.Enabled = !this.radioDefaultMark.Checked;
           this.txtMarkDescription.Enabled = !this.radioDefaultMark.Checked;
           if (radioMarkName.Checked)
           {
               txtMarkName.Focus();
           }
           // These defaults are written on every check change of this button, including when it is
           // cleared because the user picked the custom option, so custom editing starts from the
           // default text.
           this.txtMarkDescription.Text = "smsql created mark description";
           this.txtMarkName.Text = "smsql_backup";
        }

		protected override void Dispose(bool disposing)
		{
			// Only the designer's component container is disposed here; the child controls are
			// released by the base class.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{			
            this.groupMarkingTransactionOptions = new System.Windows.Forms.GroupBox();
            this.txtMarkDescription = new System.Windows.Forms.TextBox();
            this.txtMarkName = new System.Windows.Forms.TextBox();
            this.radioDefaultMark = new System.Windows.Forms.RadioButton();
            this.radioMarkName = new System.Windows.Forms.RadioButton();
            this.groupMarkingTransactionOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupMarkingTransactionOptions
            // 
            this.groupMarkingTransactionOptions.Controls.Add(this.txtMarkDescription);
            this.groupMarkingTransactionOptions.Controls.Add(this.txtMarkName);
            this.groupMarkingTransactionOptions.Controls.Add(this.radioDefaultMark);
            this.groupMarkingTransactionOptions.Controls.Add(this.radioMarkName);
            this.groupMarkingTransactionOptions.Location = new System.Drawing.Point(34, 51);
            this.groupMarkingTransactionOptions.Name = "groupMarkingTransactionOptions";
            this.groupMarkingTransactionOptions.Size = new System.Drawing.Size(481, 258);
            this.groupMarkingTransactionOptions.TabIndex = 29;
            this.groupMarkingTransactionOptions.TabStop = false;
            this.groupMarkingTransactionOptions.Text = "Marking Transaction Options";
            // 
            // txtMarkDescription
            // 
            this.txtMarkDescription.BackColor = System.Drawing.SystemColors.Window;
            this.txtMarkDescription.Location = new System.Drawing.Point(62, 120);
            this.txtMarkDescription.Multiline = true;
            this.txtMarkDescription.Name = "txtMarkDescription";
            this.txtMarkDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMarkDescription.Size = new System.Drawing.Size(336, 112);
            this.txtMarkDescription.TabIndex = 28;
            this.txtMarkDescription.Text = "smsql created mark description";
            // 
            // txtMarkName
            // 
            this.txtMarkName.BackColor = System.Drawing.SystemColors.Window;
            this.txtMarkName.Location = new System.Drawing.Point(227, 71);
            this.txtMarkName.Name = "txtMarkName";
            this.txtMarkName.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.txtMarkName.Size = new System.Drawing.Size(171, 20);
            this.txtMarkName.TabIndex = 27;
            this.txtMarkName.Text = "mark_name";
            // 
            // radioDefaultMark
            // 
            this.radioDefaultMark.AutoSize = true;
            this.radioDefaultMark.Location = new System.Drawing.Point(62, 40);
            this.radioDefaultMark.Name = "radioDefaultMark";
            this.radioDefaultMark.Size = new System.Drawing.Size(134, 17);
            this.radioDefaultMark.TabIndex = 25;
            this.radioDefaultMark.TabStop = true;
            this.radioDefaultMark.Text = "Use &default mark name";
            this.radioDefaultMark.UseVisualStyleBackColor = true;
            this.radioDefaultMark.CheckedChanged += new System.EventHandler(this.radioDefaultMark_CheckedChanged);
            // 
            // radioMarkName
            // 
            this.radioMarkName.AutoSize = true;
            this.radioMarkName.Location = new System.Drawing.Point(62, 72);
            this.radioMarkName.Name = "radioMarkName";
            this.radioMarkName.Size = new System.Drawing.Size(159, 17);
            this.radioMarkName.TabIndex = 24;
            this.radioMarkName.TabStop = true;
            this.radioMarkName.Text = "&Mark name and description: ";
            this.radioMarkName.UseVisualStyleBackColor = true;
            this.radioMarkName.CheckedChanged += new System.EventHandler(this.radioMarkName_CheckedChanged);
            // 
            // SMSQLWzBackupMarkTLOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.groupMarkingTransactionOptions);
            this.Name = "SMSQLWzBackupMarkTLOptions";
            this.Size = new System.Drawing.Size(582, 345);
            this.Load += new System.EventHandler(this.SMSQLWzBackupMarkTLOptions_Load);
            this.groupMarkingTransactionOptions.ResumeLayout(false);
            this.groupMarkingTransactionOptions.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion
    }
}
