/*
 * Wizard page used by both the restore wizard and the clone wizard to collect restore settings
 * before moving on. The m_bClone flag chooses the mode, and Initialize uses it to cast the wizard
 * base to SMSQLCloneWiz or SMSQLRstrWiz, so the flag must be set before Initialize runs. On each
 * activation, LoadArchiveOptions reads the earlier backup or clone choices and uses them to show
 * or hide the proxy-server group and the SnapMirror-destination option. ActionNext validates the
 * proxy entry, copies the clone checkboxes into the clone wizard's restore data, then shows the
 * linked next page or adds the one that fits the mode.
 */
using System;
using System.Windows.Forms;
using System.Management;
using GaldaLor.SnapManager.SMSQLServices;
using SMUIBaseLib;

using SMSQLClientCommon;
using System.Data.SqlClient;
using System.Windows;

namespace SMSQLUISnapIn
{
	public partial class SMSQLWzRstrSettings : UserControl, ISMWizardPage
	{
        /// <summary>
        /// Agent whose m_strServer is compared, case-insensitively, with the clone target server in
        /// chkboxMirrorDest_CheckedChanged.
        /// </summary>
        public SMSQLAgent   m_Agent;
        /// <summary>
        /// Initialize assigns only one of m_Wizard and m_CWizard, depending on m_bClone, and the
        /// other stays null, so each code path tests m_bClone before using either.
        /// </summary>
        public SMSQLRstrWiz m_Wizard;
        public SMSQLCloneWiz m_CWizard;
		public bool     m_bClone;
        /// <summary>
        /// SnapMirror state of the full backup selected in the clone wizard, captured by
        /// LoadArchiveOptions and later used to choose the warning shown when the
        /// mirror-destination box is checked.
        /// </summary>
        public EnumHasSnapMirror m_eHasSnapMirror;
        protected SMWizBase m_smWz;

		public SMSQLWzRstrSettings(SMSQLAgent sqlAgent)
		{
			m_Agent = sqlAgent;
			InitializeComponent();
            checkNoAccessToSecondary.CheckedChanged += new System.EventHandler(checkNoAccessToSecondary_CheckedChanged);
            // Page metadata is kept in Tag, and ActionNext, ActionBack and IsNextSet read it back
            // to find this panel and its neighbouring pages.
            SMWzPageMetadata smWzPageMetadata = new SMWzPageMetadata(this);
            this.Tag = smWzPageMetadata;
            // The proxy text box starts disabled with the local machine name as its default, so
            // turning the option on later gives a field that already holds a usable name.
            checkNoAccessToSecondary.Checked = false;
            textProxyServer.Enabled = false;
            textProxyServer.Text = Environment.MachineName;
        }

        private void checkNoAccessToSecondary_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The text box and the Browse button both follow the checkbox, so a proxy name can
                // only be typed or picked while the option is on.
                textProxyServer.Enabled = checkNoAccessToSecondary.Checked;
                buttonBrowse.Enabled = checkNoAccessToSecondary.Checked;   
            }
            catch (Exception ex)
            {
                // The second, parameterless catch reports exceptions that do not derive from
                // System.Exception.
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while processing the 'no access to secondary storage' option",
                ex, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while processing the 'no access to secondary storage' option",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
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
		public void LoadArchiveOptions()
		{
			try
			{
				bool bBackupRemote = false;
				SMSQLRestoreTree rstrTree = null;
				if ( m_bClone == true )
				{
                    // For a full-volume clone of a SnapMirror destination, the mirror-destination
                    // box is enabled only when the mirror archive page asked to update SnapMirror,
                    // and it is cleared when that update is off.
                    if(m_CWizard.m_nCloneType == EnumCloneType.FullVolCloneOfSnapMirrorDest)
                    {
                        if (m_CWizard.ctrlMirrorArchiveOptions != null)
                        {
                            chkboxMirrorDest.Enabled = m_CWizard.ctrlMirrorArchiveOptions.chkUpdateSnapMirror.Checked;
                            if (!m_CWizard.ctrlMirrorArchiveOptions.chkUpdateSnapMirror.Checked)
                                chkboxMirrorDest.Checked = false;
                        }

                        // If the mirror archive control is absent, the method returns here, before
                        // the proxy group is hidden below.
                        if (m_CWizard.ctrlMirrorArchiveOptions == null)
					return;

                        bBackupRemote = m_CWizard.ctrlMirrorArchiveOptions.checkRestoreFromArchive.Checked;                   
                    }
                    else if (m_CWizard.m_nCloneType == EnumCloneType.CloneBkSetDB)
                    {
                        // For a clone of a backup set, the box is cleared first, so a choice made
                        // on an earlier visit does not carry over.
                        chkboxMirrorDest.Checked = false;
                        rstrTree = m_CWizard.ctrlRstrDBs.treeRestore;
					if ( rstrTree == null )
						return;
					bBackupRemote = rstrTree.IsRemoteBackupToBeRestored();

                        SmSqlDataSetBackup selBkup;
                        // If no full backup is selected, GetSelectedFullBackup reports an error
                        // and the method returns, leaving m_eHasSnapMirror at its previous value.
                        if (!m_CWizard.m_RstProvider.GetSelectedFullBackup(SMSQLHResult.NotifyType.error, out selBkup))
                            return;

                        m_eHasSnapMirror = selBkup.eHasSnapMirror;

                        // A backup without SnapMirror disables the box. Otherwise (yes or unknown)
                        // the box is enabled but left unchecked, so the user must opt in and then
                        // gets the warnings in chkboxMirrorDest_CheckedChanged.
                        if (selBkup.eHasSnapMirror == EnumHasSnapMirror.no)
                        {
                            chkboxMirrorDest.Checked = false;
                            chkboxMirrorDest.Enabled = false;
                        }
                        else
                        {
                            chkboxMirrorDest.Checked = false;
                            chkboxMirrorDest.Enabled = true;
                        }
                    }

                    // In clone mode the proxy group is hidden and its checkbox cleared, so
                    // ProcessRestoreFromArchiveOptions never asks for a proxy name there.
                    groupProxy.Visible = false;
                    checkNoAccessToSecondary.Checked = false;
                }
				else
				{
					rstrTree = m_Wizard.ctrlRstrDBs.treeRestore;
					if ( rstrTree == null )
						return;
					bBackupRemote = rstrTree.IsRemoteBackupToBeRestored();
                    // For a restore, the proxy group is shown only when the selected backup is
                    // remote. When it is not, the checkbox is cleared so a hidden option cannot
                    // still require a proxy name on Next.
                    groupProxy.Visible = bBackupRemote;
                    
                    if (!bBackupRemote)
                    {
                        checkNoAccessToSecondary.Checked = false;
                    }
				}

            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while loading Restore from archive backup options.",
                ex, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while loading Restore from archive backup options.",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
		}
        public string NavigationID
        {
            // Returns a different resource key for clone mode and restore mode, so the two uses of
            // this page are told apart.
            get
            {
                if (m_bClone == true)
                    return SMSQLResource.W_CLONE_RESTORE_SETTINGS;
                else
                    return SMSQLResource.W_RSTR_SETTINGS;
            }
        }
        public string PageTitle
        {
			get
			{
				return string.Empty;
			}
		}
		public void OnActivatePage()
		{
			// Options are reloaded on every activation, so going Back to change the backup
			// selection and then returning refreshes the SnapMirror and proxy controls.
			LoadArchiveOptions();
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
          /// <summary>
          /// Finish is hidden, because this page always leads on to another page through
          /// ActionNext.
          /// </summary>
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
		public void Initialize(SMWizBase smWz) 
		{
			m_smWz = smWz;			
			// The cast uses 'as', so it yields null if the wizard is of the other type; later
			// calls through that field would then throw.
			if ( m_bClone == true )
				m_CWizard = m_smWz as SMSQLCloneWiz;
			else
				m_Wizard = m_smWz as SMSQLRstrWiz;
		}
		/// <summary>
		/// Validation run before leaving the page. It shows a warning and returns false if the
		/// restore tree is null, or if a remote backup is restored with no-access-to-secondary
		/// checked and an empty proxy name. Example: remote backup, box checked, text "" gives
		/// false, and ActionNext stays on this page.
		/// </summary>
		public bool ProcessRestoreFromArchiveOptions()
		{        
			try
			{
				SMSQLRestoreTree rstrTree = null;
				if ( m_bClone == true )
				{
					rstrTree = m_CWizard.ctrlRstrDBs.treeRestore;
                }
				else
				{
					rstrTree = m_Wizard.ctrlRstrDBs.treeRestore;
				}
				if ( rstrTree == null )
				{
					String sMsg;
					sMsg = string.Format("Error: The restore tree is null/empty");
					SMSQLErrorHandler.ProcessSmSqlException(sMsg, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
				bool bBackupRemote = rstrTree.IsRemoteBackupToBeRestored();
				if ( bBackupRemote == true && checkNoAccessToSecondary.Checked == true )
				{
					if ( textProxyServer.Text == null || textProxyServer.Text.Length == 0 )
					{
						SMSQLErrorHandler.ProcessSmSqlException("Please specify a valid proxy server name for access to archive backups.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return false;
					}
                }
                
				return true;
			}
			catch (Exception ex)
			{
				SMSQLErrorHandler.ProcessSmSqlException("An Error occured while processing the Restore from archive backup options.",
				ex, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                
                return false;
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while processing the Restore from archive backup options.",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                
                return false;
            }
        }
		public void ActionNext()
		{
			try
			{
				bool bSuccess = ProcessRestoreFromArchiveOptions();
				if ( bSuccess == false )
					return;

                // Clone choices are copied into the wizard's restore data only after validation
                // has passed.
                if(m_bClone)
                {
                    m_CWizard.m_RstData.m_bSnapMirrorVerify = chkboxMirrorDest.Checked;
                    m_CWizard.m_RstData.m_bChangeClonePath = chkboxChangePath.Checked;
                }

                SMWzPageMetadata metadata = this.Tag as SMWzPageMetadata;

				// A next page that is already linked is reused. Otherwise the follow-on page is
				// chosen by mode and clone type and added with AddtoWizard.
				if ( metadata.m_wzNext != null )
				{
					metadata.m_panelCurrent.Visible = false;
					m_smWz.ShowWizardPage(metadata.m_wzNext);
				}

				else
				{
					metadata.m_panelCurrent.Visible = false;
					if ( m_bClone == true )
					{
                        // A clone of a cloned database goes to a database-state page, using the
                        // VDisk variant when VDisk selection is active. Other clone types go to
                        // clone management, and a plain restore goes to the run-command page.
                        if (m_CWizard.m_nCloneType == EnumCloneType.CloneOfClonedDB)
                        {
                            if (m_CWizard.IsVDiskSelection() == true)
						m_smWz.AddtoWizard(this,m_CWizard.ctrlRstrVDiskDBState);
                            else
						m_smWz.AddtoWizard(this,m_CWizard.ctrlDBState);
					}
					else
						m_smWz.AddtoWizard(this,m_CWizard.ctrlCloneMgmt);
					}
					else
					m_smWz.AddtoWizard(this,m_Wizard.ctrlRstrRunCmd);
				}
			}
			catch (Exception ex)
			{             
				// Any exception while moving forward is reported here, including one caused by
				// missing Tag metadata.
				MessageBox.Show("An Error occurred loading the Configuration data. Please try restarting the Wizard.\n"
							   + "Details : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		public void ActionBack()
  		{
			// Hides this page's panel and shows the previous page linked in the Tag metadata.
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
		/// Private helper that is true only when Tag holds page metadata with a linked next page.
		/// </summary>
		bool IsNextSet
		{
			get
			   {
				   SMWzPageMetadata metadata = this.Tag as SMWzPageMetadata;
				   if ( metadata == null )
					   return false;
				   if ( metadata.m_wzNext ==  null )
					   return false;
				   return true;
			   }
		}
		public void ActionHelp()
        {
            // Clone mode and restore mode open different topics in the same compiled help file.
            if (m_bClone == true)
            {
                System.Windows.Forms.Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-1E16E4C1-0580-4658-AFFE-17725146F560.html");
            }
            else
            {
                 System.Windows.Forms.Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-BAEAEEE5-2FBB-4F8B-943A-0D982684D3B4.html");
            }
        }

		private void btnRstrSettings_Click(object sender, EventArgs e)
		{
			try
			{
				// The advanced restore options dialog is shown modally, and its dialog result is
				// not used here.
				SMSQLRstrOptDlg dlg = new SMSQLRstrOptDlg();
				dlg.ShowDialog();
			}
			catch ( Exception ex )
			{
				MessageBox.Show("An error occurred while updating restore settings. Details: " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		private void SMSQLWzRstrSettings_Load(object sender, EventArgs e)
		{
			// Clone mode relabels the settings button and shows the two clone-only checkboxes.
			// Restore mode hides and disables them, and ActionNext reads them only in clone mode.
			if ( m_bClone == true )
			{
				label1.Text = "Click the &Clone Restore Setting button to view and configure advanced clone restore settings for full database.";
				btnRstrSettings.Text = "&Clone Restore Settings";
                chkboxMirrorDest.Enabled = true;
                chkboxMirrorDest.Show();
                chkboxChangePath.Enabled = true;
                chkboxChangePath.Show();
            }
            else
            {
                chkboxMirrorDest.Enabled = false;
                chkboxMirrorDest.Hide();
                chkboxChangePath.Enabled = false;
                chkboxChangePath.Hide();
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                SMShellBrowser browser = new SMShellBrowser();
                // The shell browser is set to pick a computer rather than a folder, and the chosen
                // display name becomes the proxy server.
                browser.BrowseFlags = BrowseFlags.BIF_BROWSEFORCOMPUTER | BrowseFlags.BIF_NONEWFOLDERBUTTON | BrowseFlags.BIF_STATUSTEXT;
                browser.Title = "Please select the proxy server...";
                bool bret = browser.ShowDialog();
                // Cancelling the dialog or getting an empty name leaves the current proxy text
                // unchanged.
                if (!bret)
                {
                    return;
                }
                string name = browser.FolderDisplayName;
                if (String.IsNullOrEmpty(name))
                    return;

                textProxyServer.Text = name;
            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while choosing the proxy server for access to archive backups.",
                ex, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while choosing the proxy server for access to archive backups.",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        private void chkboxMirrorDest_CheckedChanged(object sender, EventArgs e)
        {
            // For a full-volume clone of a SnapMirror destination, LoadArchiveOptions controls the
            // box, so this handler shows no warnings.
            if(m_CWizard.m_nCloneType == EnumCloneType.FullVolCloneOfSnapMirrorDest)
            {
                return;
            }

            // Only checking the box can prompt. Unchecking, including the uncheck done below when
            // the user answers No, re-enters this handler and does nothing.
            if (chkboxMirrorDest.Checked)
            {
                string str = String.Empty;

                // When the clone target matches the agent's server, ignoring case, a VMDK note is
                // put in front of whichever message follows.
                if(m_CWizard.m_RstData.m_strNewServer.ToLower() == m_Agent.m_strServer.ToLower())
                {
                    str = string.Format("If the databases are on VMDK disks, they can only be cloned to a remote SQL server on the SnapMirror destination volume.\n\n");
                }

                // If the backup recorded no SnapMirror, or its state is unknown, the user must
                // confirm, and answering No clears the box again.
                if (m_eHasSnapMirror == EnumHasSnapMirror.no)
                {
                    if (MessageBox.Show(str +  "SnapMirror relationship was not detected during backup time. Please make sure the SnapMirror relationship is intact, " +
                        "and SnapMirror was updated, or the clone will fail.\n\nAre you sure you want to continue to enable this option?",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        chkboxMirrorDest.Checked = false;
                    }
                }
                else if (m_eHasSnapMirror == EnumHasSnapMirror.unknown)
                {
                    if (MessageBox.Show(str + "SnapMirror relationship was not detected during backup time. The SnapManager may have been upgraded after the backup was created. Please make sure the SnapMirror relationship is intact, " +
                        "and SnapMirror was updated, or the clone will fail.\n\nAre you sure you want to continue to enable this option?",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        chkboxMirrorDest.Checked = false;
                    }
                }
                else if(m_CWizard.m_RstData.m_strNewServer.ToLower() == m_Agent.m_strServer.ToLower())
                {
                    MessageBox.Show(str, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

        }
    }
}
