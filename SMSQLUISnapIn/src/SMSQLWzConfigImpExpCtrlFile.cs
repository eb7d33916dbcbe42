/*
 * Implements a configuration-wizard page that either imports a configuration from an XML control
 * file or exports the current server configuration to one. The designer wires the checkbox, radio
 * buttons and buttons to the handlers here, which keep m_bImport and the enabled state of the
 * controls in step with the user's choices, while the Advanced dialog turns ten booleans into the
 * CONTROL_FILE_SECTION flags held in m_eSection. ActionNext checks the path, then calls
 * ImportConfigFromControlFile or ExportToControlFile; both gather client-side verification and
 * backup settings and pass m_eSection to the agent's config service. A successful import copies
 * the returned data onto other pages of the owning SMSQLConfigWiz and moves on, while a successful
 * export writes the file and closes the wizard.
 */
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;
using SMSQLUISnapIn.Resources;
using System;
using System.Drawing;
using SMUIBaseLib;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SMSQLUISnapIn
{
    public partial class SMSQLWzConfigImpExpCtrlFile : UserControl, ISMWizardPage
    {
        #region Class & UI layout declarations

        /// <summary>
        /// Supplies the server name shown on the page and passed to the service, the
        /// ServiceProvider used for validate and export calls, and m_Data, which holds login, host
        /// name and local-migration settings read and written here.
        /// </summary>
        public SMSQLAgent m_Agent = null;
        /// <summary>
        /// Set only by Initialize through an as-cast, so it stays null unless the owning wizard is
        /// an SMSQLConfigWiz; the import and navigation code reaches the other wizard pages through
        /// it.
        /// </summary>
        public SMSQLConfigWiz m_Wizard = null;

        // Control File Import options
        public bool m_bImport = true;

        /// <summary>
        /// Becomes true only after an import whose storage-layout section returned a volume list
        /// and both instance sets; no other shown code sets it.
        /// </summary>
        public bool m_bStorageImported = false;
        /// <summary>
        /// These ten flags mirror the check boxes of the Advanced dialog, and all start true so
        /// that their defaults agree with m_eSection starting at ALL.
        /// </summary>
        public bool m_bStorage = true;
        public bool m_bNotify = true;
        public bool m_bVerify = true;
        public bool m_bReport = true;
        public bool m_bBackup = true;
        public bool m_bSnapMir = true;
        public bool m_bSchedJobs = true;
        public bool m_bRunCmd = true;
        public bool m_bMonitor = true;
        public bool m_bCloneSchedJobs = true;
        /// <summary>
        /// Bit set of the sections to import or export, cast to uint for the service calls. It
        /// changes only when the Advanced button is clicked, so until then it stays ALL whatever
        /// the booleans hold; NONE makes both import and export stop with a warning.
        /// </summary>
        public CONTROL_FILE_SECTION m_eSection = CONTROL_FILE_SECTION.ALL;

        // Control file import content
        public SmwCommonConfigure m_commConfig = null;
        /// <summary>
        /// Filled by the out parameters of ValidateConfigure during import; the storage-layout
        /// branch hands these objects to the move-database and snapinfo pages and, without review,
        /// to the wizard itself.
        /// </summary>
        public SmSqlInstances m_pSvr;
        public SmSqlInstances m_pNewSvr;
        public SmSqlSnapInfosMultiDbPerDisk m_pMDBs;
        public SmSqlSnapInfosMultiDbPerDisk m_pNewMDBs;
        public SmSqlSnapMirrorVolume[] m_snapMirrorVolumeList;
        /// <summary>
        /// Also an out parameter of ValidateConfigure; its non-null value is one of the three
        /// conditions for treating the storage layout as imported.
        /// </summary>
        public SmLunList m_vldList;

        /// <summary>
        /// Shared wizard host, set either through WzBase or Initialize; navigation in ActionNext
        /// and ActionBack goes through it.
        /// </summary>
        protected SMWizBase m_smWz;

        #endregion



        #region Control Initialization Routines

        /// <summary>
        /// Stores the agent before InitializeComponent, so the Load handler can read the server
        /// name when the control first loads.
        /// </summary>
        public SMSQLWzConfigImpExpCtrlFile(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();

            // set the metadata associated with this page.
            SMWzPageMetadata meta = new SMWzPageMetadata(this);
            // The metadata stored in Tag is what ActionNext, ActionBack and IsNextSet read back to
            // find the current panel and the neighbouring pages.
            Tag = meta;
        }

        #endregion



        #region Wizard Page routines

        /// <summary>
        /// Lets the wizard host assign itself without going through Initialize; unlike Initialize,
        /// this setter does not set m_Wizard.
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
        /// Both navigation ID and title come from the resource class, so renaming this page is a
        /// resource change rather than a code change.
        /// </summary>
        public string NavigationID
        {
            get
            {
                return SMSQLResource.W_CONFIG_IMPEXP;
            }
        }

        public string PageTitle
        {
            get
            {
                return SMSQLResource.W_CONFIG_IMPEXP_TITLE;
            }
        }

        /// <summary>
        /// Help, Back, Next and Cancel are shown on this page while Finish is hidden; finishing
        /// happens on a later page or, for export, by ActionNext closing the wizard.
        /// </summary>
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

        /// <summary>
        /// Called by the wizard to bind the page; m_Wizard must be set here before ActionNext runs,
        /// because both branches of import handling and navigation read its child pages.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMSQLConfigWiz;
        }

        public void OnActivatePage()
        {
        }

        /// <summary>
        /// Runs when Next is pressed. On any validation failure or cancelled prompt it returns
        /// early, leaving the page visible; only after a successful import, or with the control
        /// file unchecked, does it hide this panel and move on.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                // With the control-file box unchecked all file handling is skipped and the user
                // goes straight to the next page.
                if (checkUseControlFile.Checked)
                {
                    if (textFilePath.Text == null || textFilePath.Text == string.Empty)
                    {
                        MessageBox.Show("Specify a control file.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }

                    // The comparison lowers the text first, so "Config.XML" passes while
                    // "config.txt" is rejected.
                    if (!textFilePath.Text.ToLower().EndsWith(".xml"))
                    {
                        MessageBox.Show("Specify a control file in .xml format.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }

                    // Import needs an existing file, while export below only warns when the target
                    // exists, because the export writes a new file.
                    if (radioImport.Checked)
                    {
                        if (!File.Exists(textFilePath.Text))
                        {
                            string strError = "File " + textFilePath.Text + " doesn't exist. Select the control file again.";
                            MessageBox.Show(strError, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Question);
                            return;
                        }
                        
                        // Only the wait cursor is set; the current cursor is not restored here.
                        Cursor.Current = Cursors.WaitCursor;

                        // A false result means ImportConfigFromControlFile has already shown its
                        // own message, so nothing else is reported here.
                        if (!ImportConfigFromControlFile(textFilePath.Text))
                        {
                            return;
                        }
                    }
                    else if (radioExport.Checked)
                    {
                        // Any answer other than Yes keeps the page open and leaves the existing
                        // file untouched.
                        if (File.Exists(textFilePath.Text))
                        {
                            string strWarning = "File " + textFilePath.Text + " already exists. Do you want to replace the existing file?";
                            DialogResult drExist = MessageBox.Show(strWarning, SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (drExist != DialogResult.Yes)
                            {
                                return;
                            }
                        }
                        Cursor.Current = Cursors.WaitCursor;

                        // ExportToControlFile overwrites the file, which the prompt above has
                        // already allowed.
                        if (!ExportToControlFile(textFilePath.Text))
                        {
                            return;
                        }
                        // A finished export ends the wizard here, so the navigation code below
                        // applies only to the no-file and import cases.
                        m_Wizard.Close();
                        return;
                    }
                }

                // The cast yields null if Tag was replaced by something other than
                // SMWzPageMetadata; the next line dereferences it directly.
                SMWzPageMetadata meta = this.Tag as SMWzPageMetadata;

                meta.m_panelCurrent.Visible = false;

                // Reviewing moves through the normal pages; an import without review skips them
                // and jumps to the finish page instead.
                if (!checkUseControlFile.Checked || checkReviewConfig.Checked)
                {
                    // If a next page was already linked, for example after going Back and Next
                    // again, it is reused rather than added a second time.
                    if (meta.m_wzNext != null)
                    {
                        m_smWz.ShowWizardPage(meta.m_wzNext);
                    }
                    else
                    {
                        // First time through, the verification page is appended after this page,
                        // which presumably links it as m_wzNext for later passes.
                        m_smWz.AddtoWizard(this, m_Wizard.ctrlConfigVerification);
                    }
                }
                else if (checkUseControlFile.Checked && radioImport.Checked)
                {
                    // Import without review goes straight to the finish page, relying on the
                    // values ImportConfigFromControlFile copied onto the wizard.
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlConfigFinish);
                }
            }
            catch (Exception e)
            {
                // Any exception thrown in the steps above, including a failure of the page
                // navigation itself, ends up here and keeps the user on this page.
                MessageBox.Show("An error occurred loading configuration data. Restart the Configuration Wizard.\nDetails : " + e.Message, SMSQLResource.MSG_TITLE,
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Hides this panel before showing the previous one, the same order ActionNext follows when
        /// moving forward.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata meta = this.Tag as SMWzPageMetadata;
            meta.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(meta.m_wzPrev);
        }

        /// <summary>
        /// Always returns true; this page imposes no check of its own on Cancel or Finish.
        /// </summary>
        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }

        /// <summary>
        /// Returns true only when Tag holds metadata and that metadata already has a next page
        /// linked.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMWzPageMetadata meta = this.Tag as SMWzPageMetadata;
                if (meta == null)
                {
                    return false;
                }
                if (meta.m_wzNext == null)
                {
                    return false;
                }
                return true;
            }
        }

        public void ActionHelp()
        {
            // Opens a fixed topic in the compiled help file; the file name is relative, so it is
            // resolved against the process's current location.
            Help.ShowHelp(this, @"SnapMgrSql.chm", @"GUID-BDAEAA4F-615D-40BB-8929-3AAFD29CAE80.html");
        }
        #endregion



        #region UI Event Handlers

        /// <summary>
        /// The same open-file dialog serves both modes; m_bImport decides whether the chosen file
        /// must already exist.
        /// </summary>
        private void buttonBrwCtrlFile_Click(object sender, EventArgs e)
        {
            try
            {
                string currPath = Directory.GetCurrentDirectory();

                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.InitialDirectory = "Desktop";
                openFileDialog.Title = SMSQLResource.W_CONFIG_IMPEXP_PATH;
                openFileDialog.Filter = "xml files (*.xml)|*.xml";
                openFileDialog.FilterIndex = 1;
                openFileDialog.RestoreDirectory = true;
                openFileDialog.Multiselect = false;

                // For export the file may not exist yet, so only the folder is required to exist.
                if (m_bImport)
                {
                    openFileDialog.CheckFileExists = true;
                }
                else
                {
                    openFileDialog.CheckFileExists = false;
                }
                openFileDialog.CheckPathExists = true;

                DialogResult result = openFileDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // Only an OK result replaces the path; cancelling leaves the current text,
                    // including any generated export name, as it was.
                    textFilePath.Text = openFileDialog.FileName;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("An error occurred while choosing the control file. " + "Retry the operation." + "\nDetails : " + err.Message,
                                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Copies the ten flags into the Advanced dialog, reads them back only on OK, then rebuilds
        /// the matching bits of m_eSection.
        /// </summary>
        private void buttonAdv_Click(object sender, EventArgs e)
        {
            try
            {
                SMConfigImportExportAdvOption dlg = new SMConfigImportExportAdvOption();

                dlg.checkStorageLayout.Checked = m_bStorage;
                dlg.checkNotifySettings.Checked = m_bNotify;
                dlg.checkVerifySettings.Checked = m_bVerify;
                dlg.checkReportFolder.Checked = m_bReport;
                dlg.checkBackupSettings.Checked = m_bBackup;
                dlg.checkSnapMirrorVol.Checked = m_bSnapMir;
                dlg.checkScheduleJobs.Checked = m_bSchedJobs;
                dlg.checkRunCmdSettings.Checked = m_bRunCmd;
                dlg.checkMonitor.Checked = m_bMonitor;
                dlg.checkCloneScheduledJobs.Checked = m_bCloneSchedJobs;

                // On Cancel the flags are unchanged, so the rebuild below just reapplies the
                // current values to m_eSection.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    m_bStorage = dlg.checkStorageLayout.Checked;
                    m_bNotify = dlg.checkNotifySettings.Checked;
                    m_bVerify = dlg.checkVerifySettings.Checked;
                    m_bReport = dlg.checkReportFolder.Checked;
                    m_bBackup = dlg.checkBackupSettings.Checked;
                    m_bSnapMir = dlg.checkSnapMirrorVol.Checked;
                    m_bSchedJobs = dlg.checkScheduleJobs.Checked;
                    m_bRunCmd = dlg.checkRunCmdSettings.Checked;
                    m_bMonitor = dlg.checkMonitor.Checked;
                    m_bCloneSchedJobs = dlg.checkCloneScheduledJobs.Checked;
                }

                // Each flag either sets or clears its own section bit and leaves other bits alone;
                // clearing every flag leaves only bits not covered here, which is NONE if ALL
                // consists of these ten.
                if (m_bStorage)
                {
                    m_eSection |= CONTROL_FILE_SECTION.STORAGE_LAYOUT;
                }
                else
                {
                    m_eSection &= ~CONTROL_FILE_SECTION.STORAGE_LAYOUT;
                }

                if (m_bNotify)
                {
                    m_eSection |= CONTROL_FILE_SECTION.NOTIFY_LOG_ASUP;
                }
                else
                {
                    m_eSection &= ~CONTROL_FILE_SECTION.NOTIFY_LOG_ASUP;
                }

                if (m_bVerify)
                {
                    m_eSection |= CONTROL_FILE_SECTION.VERIFICATION;
                }
                else
                {
                    m_eSection &= ~CONTROL_FILE_SECTION.VERIFICATION;
                }

                if (m_bReport)
                {
                    m_eSection |= CONTROL_FILE_SECTION.REPORT_FOLDER;
                }
                else
                {
                    m_eSection &= ~CONTROL_FILE_SECTION.REPORT_FOLDER;
                }

                if (m_bBackup)
                {
                    m_eSection |= CONTROL_FILE_SECTION.BACKUP;
                }
                else
                {
                    m_eSection &= ~CONTROL_FILE_SECTION.BACKUP;
                }

                if (m_bSnapMir)
                {
                    m_eSection |= CONTROL_FILE_SECTION.SNAPMIRROR_VOL;
                }
                else
                {
                    m_eSection &= ~CONTROL_FILE_SECTION.SNAPMIRROR_VOL;
                }

                if (m_bSchedJobs)
                {
                    m_eSection |= CONTROL_FILE_SECTION.SCHEDULED_JOBS;
                }
                else
                {
                    m_eSection &= ~CONTROL_FILE_SECTION.SCHEDULED_JOBS;
                }

                if (m_bRunCmd)
                {
                    m_eSection |= CONTROL_FILE_SECTION.RUN_AFTER_BACKUP;
                }
                else
                {
                    m_eSection &= ~CONTROL_FILE_SECTION.RUN_AFTER_BACKUP;
                }

                if (m_bMonitor)
                {
                    m_eSection |= CONTROL_FILE_SECTION.MONITORING;
                }
                else
                {
                    m_eSection &= ~CONTROL_FILE_SECTION.MONITORING;
                }

                if (m_bCloneSchedJobs)
                {
                    m_eSection |= CONTROL_FILE_SECTION.CLONE_SCHED_JOBS;
                }
                else
                {
                    m_eSection &= ~CONTROL_FILE_SECTION.CLONE_SCHED_JOBS;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("An error occurred while setting the Mount Point settings. " + "Retry the operation." + "\nDetails : " + err.Message,
                                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Sets the page's start state: control file on, Import chosen, review checked and
        /// m_bImport true.
        /// </summary>
        private void SMSQLWzConfigImpExpCtrlFile_Load(object sender, EventArgs e)
        {
            try
            {
                string strCurrent = m_Agent.m_strServer;
                this.labelCurrentServer.Text = String.Format("SQL Server: {0}", strCurrent);

                // If Checked was already true no CheckedChanged event fires, so the enabling below
                // is done here directly as well.
                checkUseControlFile.Checked = true;

                textFilePath.Enabled = checkUseControlFile.Checked;
                radioImport.Enabled = checkUseControlFile.Checked;
                radioExport.Enabled = checkUseControlFile.Checked;
                buttonBrwCtrlFile.Enabled = checkUseControlFile.Checked;
                buttonAdv.Enabled = checkUseControlFile.Checked;
                checkReviewConfig.Enabled = checkUseControlFile.Checked;

                // Checking radioImport raises the designer-wired radioExport_CheckedChanged
                // handler when the state changes, which clears the path and sets the review box.
                radioImport.Checked = true;
                // Sets the review box explicitly, since the handler above does not run if Import
                // was already checked.
                checkReviewConfig.Checked = radioImport.Checked;

                // Same rule as checkUseControlFile_CheckedChanged: import mode only when the
                // control file is used and Export is not chosen.
                if (checkUseControlFile.Checked)
                {
                    m_bImport = (radioExport.Checked ? false : true);
                }
                else
                {
                    m_bImport = false;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("An error occurred while initializing the Import/Export dialog." + "\nDetails : " + err.Message,
                                    SMSQLResources.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Enables or disables all file-related controls together and keeps m_bImport false
        /// whenever no control file is used, which makes the browse dialog skip the file-exists
        /// check.
        /// </summary>
        private void checkUseControlFile_CheckedChanged(object sender, EventArgs e)
        {
            textFilePath.Enabled = checkUseControlFile.Checked;
            radioImport.Enabled = checkUseControlFile.Checked;
            radioExport.Enabled = checkUseControlFile.Checked;
            buttonBrwCtrlFile.Enabled = checkUseControlFile.Checked;
            buttonAdv.Enabled = checkUseControlFile.Checked;
            checkReviewConfig.Enabled = checkUseControlFile.Checked;

            if (checkUseControlFile.Checked)
            {
                m_bImport = (radioExport.Checked ? false : true);
            }
            else
            {
                m_bImport = false;
            }
        }

        /// <summary>
        /// The designer hooks this handler to radioImport, and because the two radio buttons flip
        /// together it runs whenever either selection changes.
        /// </summary>
        private void radioExport_CheckedChanged(object sender, EventArgs e)
        {
            // Export has nothing to review, so the review box is cleared and disabled; switching
            // back to Import ticks and enables it again.
            checkReviewConfig.Enabled = !radioExport.Checked;
            checkReviewConfig.Checked = !radioExport.Checked;
            // Unlike the checkbox handler, this sets import mode from the radio buttons alone,
            // without looking at checkUseControlFile.
            m_bImport = (radioExport.Checked ? false : true);

            // Builds a timestamp for the default export name in month_day_year_hour.minute.second
            // order, padding single digits with a zero: month 4 and minute 7 become "04" and "07".
            string currPath = Directory.GetCurrentDirectory();
            string strTemp, strDate;
            // Each DateTime.Now part is read separately, so if the clock crosses a boundary
            // between reads the parts can come from different moments.
            strTemp = DateTime.Now.Month.ToString();
            strDate = (strTemp.Length < 2 ? "0" + strTemp : strTemp);
            strDate += "_";
            strTemp = DateTime.Now.Day.ToString();
            strDate += (strTemp.Length < 2 ? "0" + strTemp : strTemp);
            strDate += "_";
            // The year already has four digits, so the padding check leaves it unchanged.
            strTemp = DateTime.Now.Year.ToString();
            strDate += (strTemp.Length < 2 ? "0" + strTemp : strTemp);
            strDate += "_";
            strTemp = DateTime.Now.Hour.ToString();
            strDate += (strTemp.Length < 2 ? "0" + strTemp : strTemp);
            strDate += ".";
            strTemp = DateTime.Now.Minute.ToString();
            strDate += (strTemp.Length < 2 ? "0" + strTemp : strTemp);
            strDate += ".";
            strTemp = DateTime.Now.Second.ToString();
            strDate += (strTemp.Length < 2 ? "0" + strTemp : strTemp);

            // For export the path becomes the current directory plus SMSQLConfig_ and the
            // timestamp, such as ...\SMSQLConfig_04_09_2024_03.07.05.xml shape; the user can still
            // change it or browse.
            if (radioExport.Checked)
            {
                textFilePath.Text = currPath + "\\";
                textFilePath.Text += "SMSQLConfig_" + strDate + ".xml";
            }
            else
            {
                // Switching to Import clears the path so a generated export name is never taken as
                // the file to import.
                textFilePath.Text = "";
            }
        }
        #endregion



        /// <summary>
        /// Validates the control file through the config service, then applies each selected
        /// section's data to the wizard pages, collecting sections with no data. Returns false
        /// after showing a message on any failure or when the user declines to continue; it reads
        /// textFilePath.Text, which is the value ActionNext passes as strPath.
        /// </summary>
        private bool ImportConfigFromControlFile(string strPath)
        {
            string strError = string.Empty;
            string strValidationError = string.Empty;

            try
            {
                // Returns before any file or service access, so an empty selection never reaches
                // ValidateConfigure.
                if (m_eSection == CONTROL_FILE_SECTION.NONE)
                {
                    strError = "No section specified for import. Click Advanced to select the sections.";
                    MessageBox.Show(strError, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // The whole file is read as one string and sent as-is; only the empty case is
                // checked here and the XML itself is judged by the service.
                string strConfigCont = File.ReadAllText(textFilePath.Text);
                if (strConfigCont == string.Empty)
                {
                    strError = "The selected control file is empty.";
                    MessageBox.Show(strError, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                string strCurrent = m_Agent.m_strServer;


                // The client-side verification settings are read for the current server and sent
                // with the file, so the service can combine them with what the file provides.
                SmwVerifyInfoOnClient verifyInfoClient = new SmwVerifyInfoOnClient();    // Verification Client (Phase 1) info
                bool bReadRegError = false;

                // The read-error flag is filled by both reads but is not examined afterwards.
                verifyInfoClient.strVerServer = SMSQLHelper.GetClientCfgSetting(strCurrent, SMSQLKeyStrings.CLIENT_KEY_MOUNT_SERVER, out bReadRegError);
                // A zero value means SQL authentication, in which case the stored login is read;
                // any non-zero value means Windows authentication and the login stays null.
                uint nAuth = SMSQLHelper.GetClientDWORDCfgSetting(strCurrent, SMSQLKeyStrings.CLIENT_KEY_MOUNTSERVER_NTAUTH);
                if (nAuth == 0)
                {
                    verifyInfoClient.bNTAuth = false;
                    verifyInfoClient.strMountServerLogin = SMSQLHelper.GetClientCfgSetting(strCurrent, SMSQLKeyStrings.CLIENT_KEY_MOUNTSERVER_LOGIN, out bReadRegError);
                }
                else
                {
                    verifyInfoClient.bNTAuth = true;
                    verifyInfoClient.strMountServerLogin = null;
                }

                verifyInfoClient.bNoIndex = false;
                verifyInfoClient.bAllErrMsg = false;
                verifyInfoClient.bNoInFoMsg = true;
                verifyInfoClient.bTabLock = false;
                verifyInfoClient.bPhyOnly = true;
                verifyInfoClient.bAttachDb = false;
                // GetDBCCOptions fills all six DBCC flags through out parameters, so the values
                // written just above are replaced by what it returns.
                SMConfigBase.GetDBCCOptions(out verifyInfoClient.bNoIndex, out verifyInfoClient.bAllErrMsg, out verifyInfoClient.bNoInFoMsg, out verifyInfoClient.bTabLock, out verifyInfoClient.bPhyOnly, out verifyInfoClient.bAttachDb);

                // These four migration-related flags are set to fixed values rather than read from
                // settings.
                verifyInfoClient.bDBCC = true;
                verifyInfoClient.bDBCC2 = false;
                verifyInfoClient.bDelete = true;
                verifyInfoClient.bUpdateStatistics = true;

                // Backup retention settings come from the client registry; DWORD values are
                // converted to uint, while the UTM day setting is read as a string with null as
                // its default.
                SmwBackupSettingsOnClient backupSettings = new SmwBackupSettingsOnClient();              // Backup client info
                backupSettings.uUseRecent = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_KEY_BACKUP_USERECENT));
                backupSettings.uUseRecentAdvanced = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_KEY_BACKUP_USERECENT_ADV));
                backupSettings.uKeepLastNSnapshotOpt = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELETE_BACKUPS_OPTION));
                backupSettings.uKeepLastNSnapshotLogOpt = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELETE_LOG_BACKUPS_OPTION));
                backupSettings.uKeepLastNSnapshot = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY));
                backupSettings.uKeepLastNSnapshotOlder = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPOLDER_KEY));
                backupSettings.uKeepLastNSnapshotLogs = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELLOGSNAP_KEEPNUM_KEY));
                backupSettings.uKeepLastNSnapshotLogsOlder = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELLOGSNAP_KEEPOLDER_KEY));
                backupSettings.uVerifyLastNSnapshot = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DBCCONLY_NUM_KEY));

                backupSettings.uKeepLastNSnapshotOlderDayUtm = SmSqlGuiConfig.GetClientRegistryStringSetting(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY, null);
                backupSettings.uKeepLastNSnapshotUtm = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY));
                backupSettings.uKeepLastNSnapshotOptUtm = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY));

                uint nResult = 0;

                try
                {
                    // Sends the selected sections and file content; on success the out parameters
                    // fill m_commConfig and the server, database, volume and SnapMirror fields,
                    // which the branches below read.
                    m_Agent.ServiceProvider.config.ValidateConfigure(m_Agent.m_strServer, m_Agent.m_Data.m_strSQLHostName, (uint)m_eSection,
                                                                      strConfigCont, verifyInfoClient, backupSettings,
                                                                      m_Agent.m_Data.m_bAllowLocal, 
                                                                      m_Agent.m_Data.m_strLogin, 
                                                                      m_Agent.m_Data.m_strPasswd,
                                                                      out m_commConfig, 
                                                                      out m_pSvr, 
                                                                      out m_pNewSvr, 
                                                                      out m_pMDBs, 
                                                                      out m_pNewMDBs, 
                                                                      out m_vldList, 
                                                                      out m_snapMirrorVolumeList);
                }
                catch (System.ServiceModel.FaultException<SmException> e)
                {
                    // A service fault with an SmException detail gets a message pointing to the
                    // report; like the other two catches it returns false, so execution continues
                    // below only after a successful call.
                    nResult = e.Detail.ErrorCode;
                    strValidationError = "File " + textFilePath.Text + " contains invalid configuration or doesn't contain the specified sections. " +
                               "Check the report for detailed information.\n\n";
                    MessageBox.Show(strValidationError, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                    
                }
                catch(System.ServiceModel.FaultException e)
                {
                    // Other WCF faults and any remaining exception show the exception text, since
                    // no SmException detail is available.
                    nResult = 1;
                    MessageBox.Show("Failed to validate imported settings. Details:" + e.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                catch (Exception e)
                {
                    nResult = 1;
                    MessageBox.Show("Failed to validate imported settings. Details:" + e.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                if (nResult != 0)
                {
                    strValidationError = "File " + textFilePath.Text + " contains invalid configuration or doesn't contain the specified sections. " +
                               "Check the report for detailed information.\n\n";
                    strValidationError += "If the local disk is specified as the target LUN for database in the control file, you need to enable the option of migrating database back to local disk prior to import the control file.\n\n";
                }

                // When local-disk migration is allowed, the user is warned that the imported data
                // is not validated and answering No abandons the import; the short-circuit skips
                // the prompt otherwise.
                if (m_Agent.m_Data.m_bAllowLocal &&
                    MessageBox.Show("It is allowed to migrate databases and logs to local disk. The imported data is not validated. \n\nDo you still want to continue?", SMSQLResources.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                {
                    return false;
                }

                // Heading for the prompt shown at the end when one or more selected sections came
                // back without data.
                string strSectionUnpopulatedError = "SnapManager has detected there is no data in the following sections of the .xml configuration file.\n\n";

                // Each section test checks that all bits of that flag are present in m_eSection
                // before reading the matching part of the result.
                if ((m_eSection & CONTROL_FILE_SECTION.STORAGE_LAYOUT) == CONTROL_FILE_SECTION.STORAGE_LAYOUT)
                {
                    // Storage layout counts as imported only when the volume list and both
                    // instance sets are present; the multi-database sets are passed along even if
                    // null.
                    if ((m_vldList != null) && (m_pSvr != null) && (m_pNewSvr != null))
                    {
                        m_Wizard.ctrlConfigMoveDB.m_pVldList = m_vldList;
                        m_Wizard.ctrlConfigMoveDB.m_pDBs = m_pSvr;
                        m_Wizard.ctrlConfigMoveDB.m_pOldMDbs = m_pMDBs;
                        m_Wizard.ctrlConfigMoveDB.m_pNewSvr = m_pNewSvr;
                        m_Wizard.ctrlSingleSnapInfo.m_pNewMDbs = m_pNewMDBs;

                        m_bStorageImported = true;

                        // Without review the move-database pages are skipped, so the layout is
                        // also stored directly on the wizard for the finish page to use.
                        if (!checkReviewConfig.Checked)
                        {
                            m_Wizard.m_pVldList = m_vldList;
                            m_Wizard.m_pDBs = m_pSvr;
                            m_Wizard.m_pOldMDbs = m_pMDBs;
                        }
                    }
                    else
                    {
                        // Missing data is only collected here; the user decides at the end whether
                        // to go on without it.
                        strError += " Storge Layout - No data for import\n";
                    }
                }

                // Verification data is split into a client part, for the mount server and
                // authentication, and a server part, for mount-point settings; either may be
                // absent.
                if ((m_eSection & CONTROL_FILE_SECTION.VERIFICATION) == CONTROL_FILE_SECTION.VERIFICATION)
                {
                    if ((m_commConfig == null) || (m_commConfig.verifyInfo == null))
                    {
                        strError += " Verfication settings - No data for import\n";
                    }
                    else
                    {
                        if (m_commConfig.verifyInfo.verifyInfoClient != null)
                        {
                            // Before an imported server name replaces the current one, the old
                            // server and mount directory are saved on the verification page.
                            if ((m_commConfig.verifyInfo.verifyInfoClient.strVerServer != null) &&
                                (m_commConfig.verifyInfo.verifyInfoClient.strVerServer != string.Empty))
                            {
                                m_Wizard.ctrlConfigVerification.m_strOldServer = m_Wizard.ctrlConfigVerification.m_strServer;
                                m_Wizard.ctrlConfigVerification.m_strOldMountPointDir = m_Wizard.ctrlConfigVerification.m_strMountPointDir;
                                m_Wizard.ctrlConfigVerification.m_strServer = m_commConfig.verifyInfo.verifyInfoClient.strVerServer;
                                m_Wizard.ctrlConfigVerification.m_strMountSvrName = m_commConfig.verifyInfo.verifyInfoClient.strVerServer;
                            }

                            // Empty, "." and "local" all mean this machine, so they are replaced
                            // with the DNS host name; this check also runs when the file gave no
                            // server and the page kept its earlier name.
                            if ((m_Wizard.ctrlConfigVerification.m_strMountSvrName == "") || 
                                (m_Wizard.ctrlConfigVerification.m_strMountSvrName == ".") || 
                                (m_Wizard.ctrlConfigVerification.m_strMountSvrName == "local"))
                            {
                                // The resolved name is copied into the agent data below so later
                                // steps use the same mount server as the verification page.
                                m_Wizard.ctrlConfigVerification.m_strMountSvrName = System.Net.Dns.GetHostName();
                            }

                            m_Agent.m_Data.m_strMountSvrName = m_Wizard.ctrlConfigVerification.m_strMountSvrName;

                            // Maps the boolean to the page's numeric setting: 1 for Windows
                            // authentication, 0 for SQL authentication.
                            m_Wizard.ctrlConfigVerification.m_nAuth = (m_commConfig.verifyInfo.verifyInfoClient.bNTAuth ? (uint)1 : 0);
                            // The login is taken from the file only with SQL authentication and a
                            // non-null login; otherwise the page keeps its current login.
                            if ((m_Wizard.ctrlConfigVerification.m_nAuth == 0) && (m_commConfig.verifyInfo.verifyInfoClient.strMountServerLogin != null))
                            {
                                m_Wizard.ctrlConfigVerification.m_strLogin = m_commConfig.verifyInfo.verifyInfoClient.strMountServerLogin;
                            }
                            
                            // The four fixed flags set on verifyInfoClient before validation reach
                            // the migration options page through the returned data, not from the
                            // local object.
                            m_Wizard.ctrlConfigDBMigOptions.chkVerBeforeMigration.Checked = m_commConfig.verifyInfo.verifyInfoClient.bDBCC;
                            m_Wizard.ctrlConfigDBMigOptions.chkVerAfterMigration.Checked = m_commConfig.verifyInfo.verifyInfoClient.bDBCC2;
                            m_Wizard.ctrlConfigDBMigOptions.chkDelete.Checked = m_commConfig.verifyInfo.verifyInfoClient.bDelete;
                            m_Wizard.ctrlConfigDBMigOptions.chkUpdateStats.Checked = m_commConfig.verifyInfo.verifyInfoClient.bUpdateStatistics;

                            m_Wizard.ctrlConfigVerification.m_bVerificationImported = true;
                        }

                        // An empty mount-point directory in the file leaves the page's directory
                        // unchanged, while the drive-letter flag is always copied.
                        if (m_commConfig.verifyInfo.verifyInfoSrvr != null)
                        {
                            if ((m_commConfig.verifyInfo.verifyInfoSrvr.strMountPointDir != null) &&
                                (m_commConfig.verifyInfo.verifyInfoSrvr.strMountPointDir != string.Empty))
                            {

                                m_Wizard.ctrlConfigVerification.m_strMountPointDir = m_commConfig.verifyInfo.verifyInfoSrvr.strMountPointDir;
                            }

                            m_Wizard.ctrlConfigVerification.m_bUseDrvIfAvail = m_commConfig.verifyInfo.verifyInfoSrvr.bUseDrvLetterIfAvail;

                            m_Wizard.ctrlConfigVerification.m_bVerificationImported = true;
                        }
                    }
                }

                // Marks the notification page as loaded from a control file before filling it,
                // even when the email part is absent.
                if ((m_eSection & CONTROL_FILE_SECTION.NOTIFY_LOG_ASUP) == CONTROL_FILE_SECTION.NOTIFY_LOG_ASUP)
                {
                    if ((m_commConfig == null) || (m_commConfig.notifyInfo == null))
                    {
                        strError += " Notification settings - No data for import\n";
                    }
                    else
                    {
                        m_Wizard.ctrlMailNotification.m_bFromCtrlFile = true;
                        if (m_commConfig.notifyInfo.emailNotifyInfo != null)
                        {
                            // Each email text field is overwritten only when the file supplies a
                            // non-empty value, so blank entries keep what the page already shows.
                            if ((m_commConfig.notifyInfo.emailNotifyInfo.strFrom != null) &&
                                (m_commConfig.notifyInfo.emailNotifyInfo.strFrom != string.Empty))
                            {
                                m_Wizard.ctrlMailNotification.ctrlAutoNitification.textFrom.Text =
                                    m_commConfig.notifyInfo.emailNotifyInfo.strFrom;
                            }

                            if ((m_commConfig.notifyInfo.emailNotifyInfo.strSmtpServer != null) &&
                                (m_commConfig.notifyInfo.emailNotifyInfo.strSmtpServer != string.Empty))
                            {
                                m_Wizard.ctrlMailNotification.ctrlAutoNitification.textSMTP.Text =
                                    m_commConfig.notifyInfo.emailNotifyInfo.strSmtpServer;
                            }

                            if ((m_commConfig.notifyInfo.emailNotifyInfo.strSubject != null) &&
                                (m_commConfig.notifyInfo.emailNotifyInfo.strSubject != string.Empty))
                            {
                                m_Wizard.ctrlMailNotification.ctrlAutoNitification.textSubject.Text =
                                    m_commConfig.notifyInfo.emailNotifyInfo.strSubject;
                            }

                            if ((m_commConfig.notifyInfo.emailNotifyInfo.strTo != null) &&
                                (m_commConfig.notifyInfo.emailNotifyInfo.strTo != string.Empty))
                            {
                                m_Wizard.ctrlMailNotification.ctrlAutoNitification.textTo.Text =
                                    m_commConfig.notifyInfo.emailNotifyInfo.strTo;
                            }

                            // EnableEmail is called after checkEmail is set, presumably so the
                            // email controls' enabled state follows the imported value.
                            m_Wizard.ctrlMailNotification.ctrlAutoNitification.checkEmail.Checked = m_commConfig.notifyInfo.emailNotifyInfo.bNotifyAuto;
                            m_Wizard.ctrlMailNotification.ctrlAutoNitification.EnableEmail();

                            m_Wizard.ctrlMailNotification.ctrlAutoNitification.m_bLongMsg = m_commConfig.notifyInfo.emailNotifyInfo.bLongMsg;
                            m_Wizard.ctrlMailNotification.ctrlAutoNitification.m_bAttachReport = m_commConfig.notifyInfo.emailNotifyInfo.bAttachment;
                            m_Wizard.ctrlMailNotification.ctrlAutoNitification.m_bFailReport = m_commConfig.notifyInfo.emailNotifyInfo.bFailedReport;
                        }
                        // The event-log, AutoSupport and failure-only flags sit outside the email
                        // block and are applied whenever notify data exists.
                        m_Wizard.ctrlMailNotification.ctrlAutoNitification.checkLog.Checked = m_commConfig.notifyInfo.bEnableEMS;
                        m_Wizard.ctrlMailNotification.ctrlAutoNitification.checkAutoSupport.Checked = m_commConfig.notifyInfo.bEnableAsup;
                        m_Wizard.ctrlMailNotification.ctrlAutoNitification.checkOnFailureOnly.Checked = m_commConfig.notifyInfo.bEnableAsupOnFail;
                    }
                }

                // The report folder is written straight into the agent data rather than onto a
                // wizard page.
                if ((m_eSection & CONTROL_FILE_SECTION.REPORT_FOLDER) == CONTROL_FILE_SECTION.REPORT_FOLDER)
                {
                    if ((m_commConfig == null) || (m_commConfig.reportFolder == null))
                    {
                        strError += " Report folder setting - No data for import\n";
                    }
                    else
                    {
                        m_Agent.m_Data.m_strReportFolder = m_commConfig.reportFolder;
                    }
                }


                if ((m_eSection & CONTROL_FILE_SECTION.MONITORING) == CONTROL_FILE_SECTION.MONITORING)
                {
                    if ((m_commConfig == null) || (m_commConfig.monitorSettings == null))
                    {
                        strError += " Monitoring settings - No data for import";
                    }
                    else
                    {
                        // An empty or missing report time falls back to "4:00 AM".
                        if (m_commConfig.monitorSettings.strRptOClock != null && m_commConfig.monitorSettings.strRptOClock != string.Empty)
                        {
                            m_Wizard.ctrlConfigMonitor.dateTimePickerStart.Text = m_commConfig.monitorSettings.strRptOClock;
                        }
                        else
                        {
                            m_Wizard.ctrlConfigMonitor.dateTimePickerStart.Text = "4:00 AM";
                        }

                        m_Wizard.ctrlConfigMonitor.checkBoxBackup.Checked = m_commConfig.monitorSettings.bRptBackup;
                        m_Wizard.ctrlConfigMonitor.checkBoxVerification.Checked = m_commConfig.monitorSettings.bRptVerify;

                        m_Wizard.ctrlConfigMonitor.checkBoxClone.Checked = m_commConfig.monitorSettings.bRptClone;
                        // Monitoring is turned on when at least one of the backup, verification or
                        // clone reports is enabled; with none enabled all monitoring controls are
                        // disabled below.
                        m_Wizard.ctrlConfigMonitor.chkBoxMonitorEnable.Checked =
                            (m_Wizard.ctrlConfigMonitor.checkBoxBackup.Checked || m_Wizard.ctrlConfigMonitor.checkBoxVerification.Checked || m_Wizard.ctrlConfigMonitor.checkBoxClone.Checked);

                        if (!m_Wizard.ctrlConfigMonitor.chkBoxMonitorEnable.Checked)
                        {
                            m_Wizard.ctrlConfigMonitor.checkBoxBackup.Enabled = false;
                            m_Wizard.ctrlConfigMonitor.checkBoxVerification.Enabled = false;
                            m_Wizard.ctrlConfigMonitor.checkBoxClone.Enabled = false;
                            m_Wizard.ctrlConfigMonitor.numericUpDownDay.Enabled = false;
                            m_Wizard.ctrlConfigMonitor.numericUpDownHour.Enabled = false;
                            m_Wizard.ctrlConfigMonitor.comboBoxHour.Enabled = false;
                            m_Wizard.ctrlConfigMonitor.comboBoxDay.Enabled = false;
                            m_Wizard.ctrlConfigMonitor.dateTimePickerStart.Enabled = false;
                        }

                        // Empty hour and day boxes get "23" and "0" before SetMonitorInterval
                        // applies the imported interval in hours.
                        if (string.IsNullOrEmpty(m_Wizard.ctrlConfigMonitor.comboBoxHour.Text))
                        {
                            m_Wizard.ctrlConfigMonitor.comboBoxHour.Text = "23";
                        }

                        if (string.IsNullOrEmpty(m_Wizard.ctrlConfigMonitor.comboBoxDay.Text))
                        {
                            m_Wizard.ctrlConfigMonitor.comboBoxDay.Text = "0";
                        }

                        m_Wizard.ctrlConfigMonitor.SetMonitorInterval(m_commConfig.monitorSettings.nIntervalHours);
                    }
                }

                // Backup, run-command and SnapMirror sections are only checked for presence here;
                // their data is not copied onto any wizard page in this method.
                if ((m_eSection & CONTROL_FILE_SECTION.BACKUP) == CONTROL_FILE_SECTION.BACKUP)
                {
                    if ((m_commConfig == null) || (m_commConfig.backupSettings == null))
                    {
                        strError += " Backup settings - No data for import\n";
                    }
                }

                if ((m_eSection & CONTROL_FILE_SECTION.RUN_AFTER_BACKUP) == CONTROL_FILE_SECTION.RUN_AFTER_BACKUP)
                {
                    // Run-command data counts as missing when the server command block is absent
                    // or when all four of its backup, restore, clone and verify commands are null.
                    if ((m_commConfig == null) || (m_commConfig.runcmdSettings == null) || (m_commConfig.runcmdSettings.cmdSrvr == null) ||
                         ((m_commConfig.runcmdSettings.cmdSrvr.cmdBackup == null) && (m_commConfig.runcmdSettings.cmdSrvr.cmdRestore == null) &&
                          (m_commConfig.runcmdSettings.cmdSrvr.cmdClone == null) && (m_commConfig.runcmdSettings.cmdSrvr.cmdVerify == null)))
                    {
                        strError += " Run command setting - No data for import\n";
                    }
                }

                if ((m_eSection & CONTROL_FILE_SECTION.SNAPMIRROR_VOL) == CONTROL_FILE_SECTION.SNAPMIRROR_VOL)
                {
                    if ((m_commConfig == null) || (m_commConfig.snapMirrorList == null))
                    {
                        strError += " SnapMirrored Volumes - No data for import\n";
                    }
                }

                // Both job flags share one check against the scheduled-job list, so a missing list
                // is reported once even when both flags are set.
                if (((m_eSection & CONTROL_FILE_SECTION.SCHEDULED_JOBS) == CONTROL_FILE_SECTION.SCHEDULED_JOBS) ||
                    ((m_eSection & CONTROL_FILE_SECTION.CLONE_SCHED_JOBS) == CONTROL_FILE_SECTION.CLONE_SCHED_JOBS))
                {
                    if ((m_commConfig == null) || (m_commConfig.smScheduledJobList == null))
                    {
                        strError += " Scheduled Jobs - No data for import\n";
                    }
                }

                // A validation error stops the import outright, with any missing-section notes
                // added, rather than offering to continue.
                if (strValidationError != string.Empty)
                {
                    if (strError != string.Empty)
                    {
                        strError += "\nInvalid configuration is imported from control file. It is not allowed to proceed. Check the report.\n";
                    }

                    MessageBox.Show(strValidationError + strError, SMSQLResources.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Missing sections alone only trigger a Yes/No prompt; Yes returns true and the
                // partly filled wizard proceeds.
                if (strError != string.Empty)
                {
                    strError += "\nDo you still want to continue?\n";
                    if (MessageBox.Show(strSectionUnpopulatedError + strError, SMSQLResources.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    {
                        return false;
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("An error occurred while importing the control file. " + "Retry the operation." + "\nDetails : " + err.Message,
                                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Asks the config service for the selected sections as one string and writes it to
        /// strPath. Returns false after showing a message when no section is selected, the service
        /// call fails or writing the file throws.
        /// </summary>
        private bool ExportToControlFile(string strPath)
        {
            try
            {
                string strOut, strError;

                // The same NONE check as import, made before any settings are read or the service
                // is contacted.
                if (m_eSection == CONTROL_FILE_SECTION.NONE)
                {
                    strOut = "No section specified for export. Click Advanced to select the sections.";
                    MessageBox.Show(strOut, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    return false;
                }

                // Here the server name is used only in the settings lookups and the error text;
                // the service call below passes m_Agent.m_strInstance instead.
                string strCurrent = m_Agent.m_strServer;

                SmwVerifyInfoOnClient verifyInfoClient = new SmwVerifyInfoOnClient();    // Verification Client (Phase 1) info
                bool bReadRegError = false;

                // The verification and backup settings are gathered exactly as in
                // ImportConfigFromControlFile, so a change to one block normally belongs in both.
                verifyInfoClient.strVerServer = SMSQLHelper.GetClientCfgSetting(strCurrent, SMSQLKeyStrings.CLIENT_KEY_MOUNT_SERVER, out bReadRegError);
                uint nAuth = SMSQLHelper.GetClientDWORDCfgSetting(strCurrent, SMSQLKeyStrings.CLIENT_KEY_MOUNTSERVER_NTAUTH);
                if (nAuth == 0)
                {
                    verifyInfoClient.bNTAuth = false;
                    verifyInfoClient.strMountServerLogin = SMSQLHelper.GetClientCfgSetting(strCurrent, SMSQLKeyStrings.CLIENT_KEY_MOUNTSERVER_LOGIN, out bReadRegError);
                }
                else
                {
                    verifyInfoClient.bNTAuth = true;
                    verifyInfoClient.strMountServerLogin = null;
                }

                verifyInfoClient.bNoIndex = false;
                verifyInfoClient.bAllErrMsg = false;
                verifyInfoClient.bNoInFoMsg = true;
                verifyInfoClient.bTabLock = false;
                verifyInfoClient.bPhyOnly = true;
                verifyInfoClient.bAttachDb = false;
                SMConfigBase.GetDBCCOptions(out verifyInfoClient.bNoIndex, out verifyInfoClient.bAllErrMsg, out verifyInfoClient.bNoInFoMsg, out verifyInfoClient.bTabLock, out verifyInfoClient.bPhyOnly, out verifyInfoClient.bAttachDb);

                verifyInfoClient.bDBCC = true;
                verifyInfoClient.bDBCC2 = false;
                verifyInfoClient.bDelete = true;
                verifyInfoClient.bUpdateStatistics = true;


                SmwBackupSettingsOnClient backupSettings = new SmwBackupSettingsOnClient();              // Backup client info
                backupSettings.uUseRecent = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_KEY_BACKUP_USERECENT));
                backupSettings.uUseRecentAdvanced = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_KEY_BACKUP_USERECENT_ADV));
                backupSettings.uKeepLastNSnapshotOpt = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELETE_BACKUPS_OPTION));
                backupSettings.uKeepLastNSnapshotLogOpt = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELETE_LOG_BACKUPS_OPTION));
                backupSettings.uKeepLastNSnapshot = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY));
                backupSettings.uKeepLastNSnapshotOlder = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPOLDER_KEY));
                backupSettings.uKeepLastNSnapshotLogs = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELLOGSNAP_KEEPNUM_KEY));
                backupSettings.uKeepLastNSnapshotLogsOlder = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELLOGSNAP_KEEPOLDER_KEY));
                backupSettings.uVerifyLastNSnapshot = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DBCCONLY_NUM_KEY));

                backupSettings.uKeepLastNSnapshotOlderDayUtm = SmSqlGuiConfig.GetClientRegistryStringSetting(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY, null);
                backupSettings.uKeepLastNSnapshotUtm = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY));
                backupSettings.uKeepLastNSnapshotOptUtm = Convert.ToUInt32(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY));

                string strConfigCont = "";
                uint nResult = 0;

                try
                {
                     // On success strConfigCont holds the exported configuration; any exception
                     // leaves it empty and sets nResult instead.
                     m_Agent.ServiceProvider.config.ExportConfigureToString(m_Agent.m_strInstance, m_Agent.m_Data.m_strSQLHostName, (uint)m_eSection,
                                                                             verifyInfoClient, backupSettings, 
                                                                             m_Agent.m_Data.m_strLogin, m_Agent.m_Data.m_strPasswd, 
                                                                             out strConfigCont);
                }
                catch (System.ServiceModel.FaultException<SmException> e)
                {
                    // The service error code is kept as the result; other faults and exceptions
                    // are mapped to 1 so that any failure becomes non-zero.
                    nResult = e.Detail.ErrorCode;
                }
                catch (System.ServiceModel.FaultException)
                {
                    nResult = 1;
                }
                catch (Exception)
                {
                    nResult = 1;
                }

                // All failures share one message pointing to the Windows event log, since the
                // exception details are not shown here.
                if (nResult != 0)
                {
                    strError = "Failed to export the current configuration of the server [" + strCurrent + "]. Check the Windows event log for detailed information.";
                    MessageBox.Show(strError, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    return false;
                }

                // Overwrites an existing file without asking; the replace prompt happens earlier
                // in ActionNext, and I/O errors land in the outer catch.
                File.WriteAllText(strPath, strConfigCont);
                MessageBox.Show("The configuration has been exported to " + strPath + " successfully.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
            catch (Exception err)
            {
                // Covers failures from reading settings and writing the file; a false return keeps
                // the wizard open on this page.
                MessageBox.Show("Failed to export configuration data " + "\nDetails : " + err.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
    }
}
