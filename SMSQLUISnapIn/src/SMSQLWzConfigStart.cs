/*
 * A WinForms wizard start page that loads SQL Server database and volume configuration on a
 * background worker, then sends the user to the next wizard page. It serves two modes chosen by
 * m_bReplica: the configuration wizard (m_Wizard) and the availability-group replica wizard
 * (m_RWizard). Initialize must run before ActionNext, because it picks which of the two wizard
 * fields gets set. ActionNext starts the worker, whose DoWork calls
 * GetDatabaseInformationFromServer and stores its outcome in m_bIsGetDBInfoSuccessful. The
 * completed handler reads that flag, runs the LUN/SMB check in configuration mode, and chooses the
 * next page from the mode and the control-file checkbox.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SMUIBaseLib;
using System.ServiceModel;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Pairs a mount server and mount point directory with their earlier values, plus a flag
    /// marking the entry as changed.
    /// </summary>
    public struct SMVerSetInfo
    {
        public string strMountServer;
        public string strOldMountServer;
        public string strMountPointDir;
        public string strOldMountPointDir;
        public bool bModified;

        /// <summary>
        /// Returns a value whose mount point directory strings are empty and whose bModified is
        /// false.
        /// </summary>
        public static SMVerSetInfo Create()
        {
            SMVerSetInfo smVer = new SMVerSetInfo();
            smVer.strMountPointDir = string.Empty;
            smVer.strOldMountPointDir = string.Empty;
            smVer.strMountPointDir = string.Empty;
            smVer.strOldMountPointDir = string.Empty;
            smVer.bModified = false;
            return smVer;
        }
    }

    /// <summary>
    /// Wizard start page that works for both the configuration wizard and the replica wizard,
    /// depending on m_bReplica.
    /// </summary>
    public class SMSQLWzConfigStart : UserControl, ISMWizardPage
    {
        /// <summary>
        /// Source of the connection state: cluster flag, server name, instance selection and the
        /// config provider used to fetch data.
        /// </summary>
        public SMSQLAgent m_Agent = null;
        /// <summary>
        /// Set by Initialize only when m_bReplica is false; it is the cast of the wizard base, so
        /// it is null if that base is another type.
        /// </summary>
        public SMSQLConfigWiz m_Wizard = null;
        /// <summary>
        /// Set by Initialize only when m_bReplica is true.
        /// </summary>
        public SMSQLAGReplicaWiz m_RWizard = null;
        /// <summary>
        /// Must be set before Initialize is called, since Initialize, navigation, help and loading
        /// all branch on it.
        /// </summary>
        public bool m_bReplica = false;
        /// <summary>
        /// ActionNext gives it a 500 ms interval and a handler that toggles the wait label; the
        /// completed handler stops it on success.
        /// </summary>
        Timer timer = new Timer(); 
        /// <summary>
        /// Records which next page was chosen: true when the import/export control-file page was
        /// added.
        /// </summary>
        public bool m_bUseCtrlFile = false;
        /// <summary>
        /// Set by any change of the checkbox and cleared on page activation; when true in
        /// configuration mode, the move-database page's m_pNewSvr is reset before moving on.
        /// </summary>
        public bool m_bNeed2Fresh = false;
        bool m_bIsGetDBInfoSuccessful = false; //It shows the result of the thread which gets database info from the server.

        private IContainer components = null;
        private Label label1;
        private Label label2;
        private Label label3;
        private CheckBox checkUseControlFile;
        private PictureBox pictureProgress;
        private Label lblPleaseWait;

        /// <summary>
        /// Stores the agent and attaches an SMWzPageMetadata to Tag, which the completed handler
        /// and IsNextSet later read back.
        /// </summary>
        public SMSQLWzConfigStart(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();

            SMWzPageMetadata wzMetaData = new SMWzPageMetadata(this);
            this.Tag = wzMetaData;
        }

        protected SMWizBase m_smWz;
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
        /// Returns the replica start ID in replica mode, else the configuration start ID.
        /// </summary>
        public string NavigationID
        {
            get
            {
                return m_bReplica ? SMSQLResource.W_AGR_START : SMSQLResource.W_CONFIG_START;
            }
        }

        public string PageTitle
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Clears m_bNeed2Fresh so that only checkbox changes made after activation count; in
        /// replica mode it swaps in replica texts and hides the control-file option.
        /// </summary>
        public void OnActivatePage()
        {
            m_bNeed2Fresh = false;
            if (m_bReplica == true)
            {
                label2.Text = "This wizard helps replicate Availability Group databases to another SQL instance in same cluster. \nThis wizard is applicable to only SQL Server 2012 and later.";
                checkUseControlFile.Visible = false;
                label1.Text = "Welcome to SnapManager for SQL Availability Group \n Clone Replica Wizard";
            }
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
                return false;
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
        /// Keeps the wizard base and casts it to the wizard type for the current mode, then
        /// prepares the wait message, which stays hidden until ActionNext.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            if (m_bReplica == false)
            {
                m_Wizard = m_smWz as SMSQLConfigWiz;
            }
            else
                if (m_bReplica == true)
                {
                    m_RWizard = m_smWz as SMSQLAGReplicaWiz;
                }
            string sMsg = string.Empty;
            sMsg = "Please wait... \n\nLoading SQL Server database information from";
            // Example: for a cluster, the message ends with " Cluster : " followed by
            // m_Agent.m_strServer.
            sMsg += (m_Agent.m_bIsCluster) ? " Cluster : " : " Host : ";
            sMsg += m_Agent.m_strServer;
            lblPleaseWait.TextAlign = ContentAlignment.MiddleLeft;
            lblPleaseWait.Text = sMsg;
            pictureProgress.Visible = false;
            lblPleaseWait.Visible = false;
        }
        //Calling the service to get the needed database info.
        private bool GetDatabaseInformationFromServer()
        {
            // bResult becomes true only when an exception is caught, so it works as an error flag,
            // not a success flag.
            bool bResult = false;
            try
            {
                // The instance is selected before the config call so that the provider queries the
                // intended instance.
                m_Agent.SelectInstance();
                if (m_bReplica == false)
                {
                    // Data is fetched only while either list is still null, so a later Next reuses
                    // lists already loaded; m_pOldMDbs is not part of this test.
                    if (m_Wizard.m_pDBs == null || m_Wizard.m_pVldList == null)
                    {
                        m_Agent.m_Provider.config.GetSmSqlConfig(out m_Wizard.m_pDBs, out m_Wizard.m_pVldList, out m_Wizard.m_pOldMDbs);
                    }
                }
                else
                    if (m_RWizard.m_pDBs == null || m_RWizard.m_pVldList == null)
                    {
                        m_Agent.m_Provider.config.GetSmSqlConfig(out m_RWizard.m_pDBs, out m_RWizard.m_pVldList, out m_RWizard.m_pOldMDbs);
                    }
            }
            catch (System.ServiceModel.ProtocolException ex)
            {
                // Each clause resets the cursor, sets the error flag and shows a message with its
                // own label. The SmException fault clause has to stay above the plain
                // FaultException clause, which it derives from.
                Cursor.Current = Cursors.Default;                    
                bResult = true;
                MessageBox.Show("Failed to load configuration data (Protocol Error). Details: " + ex.Message,
                                                                        SMSQLResource.MSG_TITLE,
                                                                        MessageBoxButtons.OK,
                                                                        MessageBoxIcon.Error);
            }
            catch (System.ServiceModel.FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> ex)
            {
                Cursor.Current = Cursors.Default;                    
                bResult = true;
                MessageBox.Show("Failed to load configuration data. Details: " + ex.Message,
                                                                        SMSQLResource.MSG_TITLE,
                                                                        MessageBoxButtons.OK,
                                                                        MessageBoxIcon.Error);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                bResult = true;
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Failed to load configuration data (WCF Fault). Details: " + ex.Message,
                                                                        SMSQLResource.MSG_TITLE,
                                                                        MessageBoxButtons.OK,
                                                                        MessageBoxIcon.Error);
            }
            catch (System.Exception ex)
            {
                bResult = true;
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Failed to load configuration data (.NET Exception). Details: " + ex.Message,
                                                                                SMSQLResource.MSG_TITLE,
                                                                                MessageBoxButtons.OK,
                                                                                MessageBoxIcon.Error);
            }

            // Success needs all three out values to be present, whether they came from this call
            // or an earlier one.
            bool bSucceeded = false;
            if (m_bReplica == false)
                bSucceeded = (m_Wizard.m_pDBs != null) && (m_Wizard.m_pVldList != null) && (m_Wizard.m_pOldMDbs != null);
            else
                bSucceeded = (m_RWizard.m_pDBs != null) && (m_RWizard.m_pVldList != null) && (m_RWizard.m_pOldMDbs != null);

            // Example: all three lists present but a fault caught gives true && false, so false.
            return bSucceeded && (!bResult);
        }

        //Besides this function, it is also running the thread "GetDatabaseInformationFromServer" itself for getting datbase info.
        public void ActionNext()
        {
            // Shows the progress picture and wait label and disables Next. On success the
            // completed handler hides them again and re-enables Next; on failure or a No answer,
            // Next stays disabled.
            pictureProgress.Visible = true;
            lblPleaseWait.Visible = true;

            if (m_bReplica == false)
                m_Wizard.btnNext.Enabled = false;
            else
            {
                m_RWizard.btnNext.Enabled = false;
            }
            // A new worker is made for each call. DoWork runs off the UI thread, and
            // RunWorkerCompleted is raised back on the UI thread that started it.
            BackgroundWorker bWorker = new BackgroundWorker();
            bWorker.DoWork += new DoWorkEventHandler(bkWkr_DoWork);
            bWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bkWkr_RunWorkerCompleted);
            bWorker.RunWorkerAsync();

            // Each call adds another Tick handler to the same timer.
            timer.Interval = 500;
            timer.Tick += new EventHandler(timer_Tick);            
        }

        //For flashing the label "Please wait..."
        void timer_Tick(object sender, EventArgs e)
        {
            // Each tick flips the wait label, so at 500 ms it shows for half a second and hides
            // for the next.
            lblPleaseWait.Visible = !lblPleaseWait.Visible;
        }

        /// <summary>
        /// SanityCheck to determine total number of LUNs and SMBShare presents.
        /// </summary>
        private bool SanityCheck(out int nLuns, out int nSMBShare)
        {
            // Reads only m_Wizard, so it applies to configuration mode. With a null list it
            // returns false with both counts zero.
            bool bLunCountSanity = false;
            int localLunVolumeCount = 0;
            int localSMBShareCount = 0;

            if (m_Wizard.m_pVldList != null)
            {
                //Volume summary
                for (int i = 0; i < m_Wizard.m_pVldList.cwVLDs; i++)
                {
                    switch (m_Wizard.m_pVldList.rgVLDInfo[i].eVDType)
                    {
                        case EnumLunType.VirtualMappedLun:
                        case EnumLunType.NotMappedLun:
                            localLunVolumeCount++;
                            break;
                        case EnumLunType.SMBShare:
                            localSMBShareCount++;
                            break;
                        default:
                            break;
                    }//end of switching lun type
                }//end of going through Volume Database View

                // Passes with at least two LUN volumes or at least one SMB share. Example: one
                // mapped LUN and no shares gives 1 and 0, so false; two LUNs, or one share alone,
                // gives true.
                bLunCountSanity = ((localLunVolumeCount >= 2) || (localSMBShareCount >= 1));
            }  //end of checking m_Wizard.m_pVldList != null

            nLuns = localLunVolumeCount;
            nSMBShare = localSMBShareCount;
           return bLunCountSanity;         
       }
        //Handles the result of the background work that loads the database info.
        private void bkWkr_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // On failure the wait text turns crimson and the progress picture is hidden.
                if (m_bIsGetDBInfoSuccessful == false)
                {
                    pictureProgress.Visible = false;
                    lblPleaseWait.ForeColor = Color.Crimson;
                    lblPleaseWait.Text = "Failed to load database information...";
                }
                else
                {
                    if (m_bReplica == false)
                    {
                        int nLuns;
                        int nSMBShare;
                        // A failed sanity check only asks; Yes carries on to the next page and No
                        // clears the wait text and stays on this page.
                        if (!SanityCheck(out nLuns, out nSMBShare))
                        {
                            string strMessage = "The number of LUN/VMDK: " + nLuns.ToString() + "\nThe number of SMB share: " + nSMBShare.ToString();
                            strMessage += "\n\nConfiguration Wizard requires access to at least two LUN/VMDK or one SMB share for database and snapinfo configuration.\n\nDo you want to proceed?";
                            DialogResult errRes = MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                            if (errRes == DialogResult.No)
                            {
                                pictureProgress.Visible = false;
                                lblPleaseWait.Text = string.Empty;
                                return;
                            }
                            
                        } 
                    }//end of checking != m_bReplica
                    // Resets the move-database page's new server after the checkbox was touched
                    // since activation.
                    if (m_bNeed2Fresh == true && (m_bReplica == false))
                        m_Wizard.ctrlConfigMoveDB.m_pNewSvr = null;

                    // Hides this page's own panel before the next page is added; this relies on
                    // the metadata set up in the constructor.
                    SMWzPageMetadata wzPrevMetaData = this.Tag as SMWzPageMetadata;
                    wzPrevMetaData.m_panelCurrent.Visible = false;
                    // Next page: replica types in replica mode, the import/export page when the
                    // control-file box is checked, otherwise the verification page.
                    if (m_bReplica == false)
                    {
                        if (checkUseControlFile.Checked == true)
                        {
                            m_bUseCtrlFile = true;
                            SMSQLWzConfigImpExpCtrlFile ctrlImpExpCtrlFile = m_Wizard.ctrlConfigImpExp;
                            m_smWz.AddtoWizard(this, ctrlImpExpCtrlFile);
                        }
                        else
                        {
                            m_bUseCtrlFile = false;
                            m_smWz.AddtoWizard(this, m_Wizard.ctrlConfigVerification);
                        }
                    }
                    else
                        m_smWz.AddtoWizard(this, m_RWizard.ctrlReplicaTypes);

                    pictureProgress.Visible = false;
                    lblPleaseWait.Visible = false;
                    if (m_bReplica == false)
                        m_Wizard.btnNext.Enabled = true;
                    else
                        m_RWizard.btnNext.Enabled = true;
                    // The timer is stopped only on this success path.
                    timer.Stop();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An Error occurred loading the Configuration data. Please try restarting the Wizard.\n" +
                                                        "Details : " + ex.Message,
                                                        SMSQLResource.MSG_TITLE,
                                                        MessageBoxButtons.OK,
                                                        MessageBoxIcon.Error);
            }
        }

        private void bkWkr_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // In configuration mode the load is skipped when the import/export page reports
                // imported storage, leaving the success flag as it was; in replica mode it always
                // loads.
                if (m_bReplica == false)
                {
                    if (m_Wizard.ctrlConfigImpExp.m_bStorageImported == false)
                    {
                        m_bIsGetDBInfoSuccessful = GetDatabaseInformationFromServer();
                    }
                }
                else
                    m_bIsGetDBInfoSuccessful = GetDatabaseInformationFromServer();
            }
            catch (Exception ex)
            {
                MessageBox.Show("An Error occurred loading the Configuration data. Please try restarting the Wizard.\n" +
                                                        "Details : " + ex.Message,
                                                        SMSQLResource.MSG_TITLE,
                                                        MessageBoxButtons.OK,
                                                        MessageBoxIcon.Error);
            }
        }

        public void ActionBack()
        {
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
        /// True only when the Tag metadata exists and already holds a next page.
        /// </summary>
        bool IsNextSet
        {
            get
            {
                SMWzPageMetadata wzPrevMetaData = this.Tag as SMWzPageMetadata;
                if (null == wzPrevMetaData)
                    return false;
                if (null == wzPrevMetaData.m_wzNext)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Opens a different help topic in the help file for each mode.
        /// </summary>
        public void ActionHelp()
        {
            if (m_bReplica == false)
                Help.ShowHelp(this, @"SnapMgrSql.chm", @"GUID-E71E736A-AC01-4CB7-8F98-AC1398B46597.html");
            else
                Help.ShowHelp(this, @"SnapMgrSql.chm", @"GUID-A674CF0C-120A-4C29-91A8-EF84DA595D72.html");     
        }

          /// <summary>
          /// On a cluster connection a check is undone at once and a notice is shown. Setting
          /// CheckState raises this handler again with Unchecked, which skips the notice. Either
          /// way m_bNeed2Fresh is set.
          /// </summary>
          private void checkUseControlFile_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (m_Agent.m_bIsCluster == true && (checkBox.CheckState == CheckState.Checked))
            {
                checkBox.CheckState = CheckState.Unchecked;
                string outtext = "Currently this option is not supported when connecting to AlwaysOn Windows Server Failover Cluster. Please connect to individual node to perform this operation.";
                MessageBox.Show(outtext,
                                                        SMSQLResource.MSG_TITLE,
                                                        MessageBoxButtons.OK,
                                                        MessageBoxIcon.Information);
            }
            m_bNeed2Fresh = true;
        }

        /// <summary>
        /// Disposes designer components when disposing is true, then lets the base class release
        /// the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Controls get their layout and text from the form's resources. The wait label starts
        /// green; the completed handler turns it crimson on failure.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SMSQLWzConfigStart));
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.checkUseControlFile = new CheckBox();
            this.pictureProgress = new PictureBox();
            this.lblPleaseWait = new Label();
            ((ISupportInitialize)(this.pictureProgress)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // checkUseControlFile
            // 
            resources.ApplyResources(this.checkUseControlFile, "checkUseControlFile");
            this.checkUseControlFile.Name = "checkUseControlFile";
            this.checkUseControlFile.UseVisualStyleBackColor = true;
            this.checkUseControlFile.CheckedChanged += new EventHandler(this.checkUseControlFile_CheckedChanged);
            // 
            // pictureProgress
            // 
            resources.ApplyResources(this.pictureProgress, "pictureProgress");
            this.pictureProgress.Name = "pictureProgress";
            this.pictureProgress.TabStop = false;
            // 
            // lblPleaseWait
            // 
            resources.ApplyResources(this.lblPleaseWait, "lblPleaseWait");
            this.lblPleaseWait.ForeColor = Color.Green;
            this.lblPleaseWait.Name = "lblPleaseWait";
            // 
            // SMSQLWzConfigStart
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlLightLight;
            this.Controls.Add(this.lblPleaseWait);
            this.Controls.Add(this.pictureProgress);
            this.Controls.Add(this.checkUseControlFile);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "SMSQLWzConfigStart";
            ((ISupportInitialize)(this.pictureProgress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
