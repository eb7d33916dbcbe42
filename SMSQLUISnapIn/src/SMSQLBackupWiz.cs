/*
 * Runs a multi-page wizard dialog that collects options for a database backup, then either starts
 * the backup at once behind a status dialog or creates a scheduled job. The constructor builds
 * every page against one shared agent, registers each page under a key, connects the backup
 * provider to the database tree and opens the start page. Backup_handler checks preconditions and
 * fills m_lstDBNodes from the tree or the federated page. GetBackupStructure then gathers the
 * remaining parameters into private fields and m_BackupData. btnFinish_Click and ScheduleJob both
 * copy that gathered state, in the same order, into a job initializer, and the finish path also
 * copies it into the status dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.SqlServer.Management.Smo;
using GaldaLor.SnapManager.SMSQLServices;
using SMUIBaseLib;
using System.Xml.Serialization;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// This is the Backup Wizard class
    /// </summary>

    public class SMSQLBackupWiz : SMWizBase
    {
        #region Control/Class Variables
        /// <summary>
        /// Wizard pages. Each one is built in the constructor with the shared agent and registered
        /// under one of the key constants below. Other methods read their radio buttons, combo
        /// boxes and tree directly, so the pages act as live sources of the chosen options.
        /// </summary>
        public SMSQLWzBackupStart ctrlBackupStart;
        public SMSQLWzBackupDBs ctrlBackupDbs;
        public SMSQLWzBackupOptions ctrlBackupOptions;
        public SMSQLWzBackupType ctrlBackupType;
        public SMSQLWzBackupMgmt ctrlBackupMgmtGrp;
        public SMSQLWzBackupTranLogs ctrlBackupTranLogs;
        public SMSQLWzBackupDelOldBk ctrlBackupDelOldBk;
        public SMSQLWzBackupDelOldTLBk ctrlBackupDelOldTLBk;
        public SMSQLWzBackupUptoMin ctrlBackupUptoMin;
        public SMSQLWzBackupVerSettings ctrlBackupVerification;
        public SMSQLWzMirrorVaultOptions ctrlMirrorArchiveOptions;
        public SMSQLWzBackupLogVerSettings ctrlBackupLogVerification;
        public SMSQLWzBackupSettings ctrlAdvBackupSettings;
        public SMSQLWzBackupRunCmd ctrlBackupRunCmd;
        public SMSQLWzBackupEnd ctrlBackupEnd;
        public SMSQLWzFederatedBackup ctrlFederatedBackup;
        public SMSQLWzFederatedOption ctrlFederatedOption;
        public SMSQLWzBackupMarkTLOptions ctrlBackupMarkTL;
        /// <summary>
        /// Availability-group page. Its AgParameter is forwarded to the status dialog and the job
        /// initializer only when m_BackupData.m_bAGBackup is set and the parameter is not null.
        /// </summary>
        public SMSQLWzAGParametersInputPage ctrlAvlGrpBackup;

        /// <summary>
        /// Holds the cmdlet text that the job initializer builds in btnFinish_Click; it is handed
        /// to the status dialog before that dialog is shown.
        /// </summary>
        private string m_strCmdLet = string.Empty;
        /// <summary>
        /// Shared agent taken from the node's server data. It is passed by ref to PreOnBackup, so
        /// that helper may replace it, and its m_Data.m_pDBs structure is read and rewritten by
        /// Backup_handler.
        /// </summary>
        public SMSQLAgent m_Agent = null;
        public SMSQLBackupProvider m_Provider;
        public SMSQLBackupNode m_nodeSMSQL;
        public SmSqlGuiConfig.SMSQLServerReg m_ServerSetting = null;
        /// <summary>
        /// Database names of the current selection, cleared and rebuilt on each Backup_handler run.
        /// </summary>
        public List<string> m_lstSelDBs = new List<string>();
        /// <summary>
        /// Selected database tree nodes. Backup_handler replaces the list, and several helpers
        /// receive it by ref, so the list used at finish time may differ from the one first
        /// selected.
        /// </summary>
        public List<TreeNode> m_lstDBNodes = new List<TreeNode>();
        /// <summary>
        /// Option bag that pages and helpers fill and the finish and schedule paths read; its
        /// backup type is set to full at the end of the constructor.
        /// </summary>
        public SMSQLBackupData m_BackupData = new SMSQLBackupData();

        /// <summary>
        /// Keys for the page dictionary passed to InitializeControls; ShowWizardPage later looks up
        /// BACKUP_START in m_mapControls, so the key strings must match the ones registered.
        /// </summary>
        private static string BACKUP_START = "BACKUP_START";
        private static string BACKUP_DBS = "BACKUP_DBS";
        private static string BACKUP_OPTIONS = "BACKUP_OPTIONS";
        private static string BACKUP_TYPE = "BACKUP_TYPE";
        private static string BACKUP_MGMT_GRP = "BACKUP_MGMT_GRP";
        private static string BACKUP_TRAN_LOGS = "BACKUP_TRAN_LOGS";
        private static string BACKUP_DEL_OLD = "BACKUP_DEL_OLD";
        private static string BACKUP_DEL_TL_OLD = "BACKUP_DEL_TL_OLD";
        private static string BACKUP_UPTOMIN = "BACKUP_UPTOMIN";
        private static string BACKUP_VERIFICATION = "BACKUP_VERIFICATION";
        private static string BACKUP_LOG_VERIFICATION = "BACKUP_LOG_VERIFICATION";
        private static string BACKUP_ADV_OPTIONS = "BACKUP_ADV_OPTIONS";
        private static string BACKUP_SNAPMIRROR = "BACKUP_SNAPMIRROR";
        private static string BACKUP_RUNCMD = "BACKUP_RUNCMD";
        private static string BACKUP_END = "BACKUP_END";
        private static string BACKUP_MIRROR_ARCHIVE = "BACKUP_MIRROR_ARCHIVE";
        private static string BACKUP_FEDERATED = "BACKUP_FEDERATED";
        private static string BACKUP_FEDERATED_OPTION = "BACKUP_FEDERATED_OPTION";
        private static string BACKUP_MARK_TRANLOGS = "BACKUP_MARK_TRANLOGS";
        private static string BACKUP_AVL_GRP = "BACKUP_AVL_GRP";
        #endregion

        #region Backup Options

        /// <summary>
        /// Status dialog for an immediate backup; any previous instance is closed before each
        /// Finish creates a new one.
        /// </summary>
        private SMSQLStatusDlg m_pDlg = null;
        public string m_strPasswd;
        public string m_strUser;
        /// <summary>
        /// The following fields are filled by ref or out from the helper calls in
        /// GetBackupStructure and then passed unchanged to both the status dialog and the job
        /// initializer.
        /// </summary>
        private float nSnapShot;
        private bool bNoTruncated = false;
        private float fKeepSIFShot;
        private bool bSnapshotSIF;
        private bool bDelSIFSnapshot;
        private bool bDBCCBefore;
        private bool bDBCCAfter;
        /// <summary>
        /// Starts true, but as an out argument it is overwritten whenever
        /// CheckAndGetOtherBackupParmaters runs, which happens only when m_lstDBNodes is non-empty.
        /// </summary>
        private bool bDeleteSIFSnapsInExcess = true;

        public SMSQLBackupWiz(SMSQLBackupNode sqlBkNode)
        {
            Icon = SMSQLKeyStrings.AppIcon;
            btnFinish.Click += new EventHandler(btnFinish_Click);
            btnCancel.Click += new EventHandler(btnCancel_Click);

            // The agent must be read before the pages are built, because every page constructor
            // takes it.
            this.m_Agent = sqlBkNode.m_ServerData.m_Agent;

            // create pages
            ctrlBackupStart = new SMSQLWzBackupStart(m_Agent);
            ctrlBackupDbs = new SMSQLWzBackupDBs(m_Agent);
            ctrlBackupOptions = new SMSQLWzBackupOptions(m_Agent);
            ctrlBackupType = new SMSQLWzBackupType(m_Agent);
            ctrlBackupMgmtGrp = new SMSQLWzBackupMgmt(m_Agent);
            ctrlBackupTranLogs = new SMSQLWzBackupTranLogs(m_Agent);
            ctrlBackupDelOldBk = new SMSQLWzBackupDelOldBk(m_Agent);
            ctrlBackupDelOldTLBk = new SMSQLWzBackupDelOldTLBk(m_Agent);
            ctrlBackupUptoMin = new SMSQLWzBackupUptoMin(m_Agent);
            ctrlBackupVerification = new SMSQLWzBackupVerSettings(m_Agent);
            ctrlMirrorArchiveOptions = new SMSQLWzMirrorVaultOptions(m_Agent);
            // Lets the mirror and archive page ask the wizard for its operation context and flags;
            // the reply is computed from the other pages' current state at the time of the
            // request.
            ctrlMirrorArchiveOptions._GetSmMirrorVaultOptionsInfo += ctrlMirrorArchiveOptions__GetSmMirrorVaultOptionsInfo;
            ctrlBackupLogVerification = new SMSQLWzBackupLogVerSettings(m_Agent);
            ctrlAdvBackupSettings = new SMSQLWzBackupSettings(m_Agent);
            ctrlBackupRunCmd = new SMSQLWzBackupRunCmd(m_Agent);
            ctrlBackupEnd = new SMSQLWzBackupEnd(m_Agent);
            ctrlFederatedBackup = new SMSQLWzFederatedBackup(m_Agent);
            ctrlFederatedOption = new SMSQLWzFederatedOption(m_Agent);
            ctrlBackupMarkTL = new SMSQLWzBackupMarkTLOptions(m_Agent);
            ctrlAvlGrpBackup = new SMSQLWzAGParametersInputPage(m_Agent);

            // Marks the shared database page as used for backup.
            ctrlBackupDbs.m_bBackup = true;

            // set the title and main instruction
            List<string> pageHeaders = new List<string>();
            // The order of these headers is the order in which they are handed to InitializeWizard
            // together with the title and header strings.
            pageHeaders.Add(SMSQLResource.W_BACKUP_START);
            pageHeaders.Add(SMSQLResource.W_BACKUP_DBs);
            pageHeaders.Add(SMSQLResource.W_BACKUP_OPTIONS);
            pageHeaders.Add(SMSQLResource.W_BACKUP_BACKUPTYPE);
            pageHeaders.Add(SMSQLResource.W_BACK_MGMT);
            pageHeaders.Add(SMSQLResource.W_BACKUP_TRANLOGS);
            pageHeaders.Add(SMSQLResource.W_BACKUP_DEL_OLD);
            pageHeaders.Add(SMSQLResource.W_BACKUP_UPTOMIN);
            pageHeaders.Add(SMSQLResource.W_BACKUP_VERSETTING);
            pageHeaders.Add(SMSQLResource.W_BACKUP_RUNCMD);
            pageHeaders.Add(SMSQLResource.W_BACKUP_END);
            pageHeaders.Add(SMSQLResource.W_BACKUP_FEDERATEDBACKUP);
            pageHeaders.Add(SMSQLResource.W_BACKUP_FEDERATEDOPTION);
            pageHeaders.Add(SMSQLResource.W_BACKUP_MARK_TRANLOGS);
            pageHeaders.Add(SMSQLResource.W_BACKUP_AVL_GRP);
            InitializeWizard(SMSQLResource.BACK_WIZ_TITLE, SMSQLResource.BACK_WIZ_HEADER, pageHeaders);

            // Map the controls
            Dictionary<string, Control> controlsByName = new Dictionary<string, Control>();
            // Each page is stored under its key so that the base wizard can locate pages and their
            // metadata by name.
            controlsByName.Add(BACKUP_START, ctrlBackupStart);
            controlsByName.Add(BACKUP_DBS, ctrlBackupDbs);
            controlsByName.Add(BACKUP_OPTIONS, ctrlBackupOptions);
            controlsByName.Add(BACKUP_TYPE, ctrlBackupType);
            controlsByName.Add(BACKUP_MGMT_GRP, ctrlBackupMgmtGrp);
            controlsByName.Add(BACKUP_TRAN_LOGS, ctrlBackupTranLogs);
            controlsByName.Add(BACKUP_DEL_OLD, ctrlBackupDelOldBk);
            controlsByName.Add(BACKUP_DEL_TL_OLD, ctrlBackupDelOldTLBk);
            controlsByName.Add(BACKUP_UPTOMIN, ctrlBackupUptoMin);
            controlsByName.Add(BACKUP_VERIFICATION, ctrlBackupVerification);
            controlsByName.Add(BACKUP_MIRROR_ARCHIVE, ctrlMirrorArchiveOptions);
            controlsByName.Add(BACKUP_LOG_VERIFICATION, ctrlBackupLogVerification);
            controlsByName.Add(BACKUP_ADV_OPTIONS, ctrlAdvBackupSettings);
            controlsByName.Add(BACKUP_RUNCMD, ctrlBackupRunCmd);
            controlsByName.Add(BACKUP_END, ctrlBackupEnd);
            controlsByName.Add(BACKUP_FEDERATED, ctrlFederatedBackup);
            controlsByName.Add(BACKUP_FEDERATED_OPTION, ctrlFederatedOption);
            controlsByName.Add(BACKUP_MARK_TRANLOGS, ctrlBackupMarkTL);
            controlsByName.Add(BACKUP_AVL_GRP, ctrlAvlGrpBackup);
            // Must run before ShowWizardPage, which reads the Tag metadata from m_mapControls.
            InitializeControls(controlsByName);

            // Loads GUI settings for the server named by the agent.
            m_ServerSetting = new SmSqlGuiConfig.SMSQLServerReg(m_Agent.m_strServer);
            // The provider is bound to the database page's list and installed as the tree's
            // provider, so the tree takes its contents and its mirrored state from this provider.
            m_Provider = new SMSQLBackupProvider(ctrlBackupDbs.listSMSQL, m_Agent);
            ISMTree backupTree = ctrlBackupDbs.treeBackup;
            backupTree.TreeProvider = m_Provider;
            m_Agent = sqlBkNode.m_ServerData.m_Agent;

            // startup
            ShowWizardPage(m_mapControls[BACKUP_START].Tag as SMWzPageMetadata);

            // The backup type defaults to full until a page or helper changes it.
            m_BackupData.m_nBackType = (int)EnBackupType.SMSQL_FULL;
           
        }

        /// <summary>
        /// Handles GetSmMirrorVaultOptionsInfo event of object ctrlMirrorArchiveOptions
        /// </summary>
        /// <param name="smMirrorVaultOpInfo"></param>
        void ctrlMirrorArchiveOptions__GetSmMirrorVaultOptionsInfo(out SmMirrorVaultOpInfo smMirrorVaultOpInfo)
        {
            // The out parameter is assigned first, so the caller always receives an object, even
            // when an exception is caught below.
            smMirrorVaultOpInfo = new SmMirrorVaultOpInfo();
            try
            {
                // Later checks override earlier ones. With create-backup selected, transaction
                // logs selected gives TRN_BACKUP, and verify with full gives BK_VERIFY; otherwise
                // the value stays BACKUP. When neither radio button is checked, opContext keeps
                // its default.
                if (ctrlBackupOptions.radioCreateBackUp.Checked)
                {
                    smMirrorVaultOpInfo.opContext = SMSQLOperation.BACKUP;
                    if (ctrlBackupType.rdTLogs.Checked)
                        smMirrorVaultOpInfo.opContext = SMSQLOperation.TRN_BACKUP;
                    if (ctrlBackupVerification.rdVerifyBackup.Checked && ctrlBackupType.rdFull.Checked)
                        smMirrorVaultOpInfo.opContext = SMSQLOperation.BK_VERIFY;
                }
                else if (ctrlBackupOptions.radioVerifyDBLog.Checked)
                {
                    smMirrorVaultOpInfo.opContext = SMSQLOperation.TRN_VERIFY;
                }
                // The mirror-update, verify-on-destination and archive flags are each derived from
                // the databases behind the currently selected tree nodes.
                List<SmSqlDatabase> dbsToBeBackedUp = SMSQLBackupTree.GetDbInfo(m_lstDBNodes);
                smMirrorVaultOpInfo.smMirrorParams.bUpdateMirror = SmSqlCommonHelper.QualifyForSnapMirrorUpdate(dbsToBeBackedUp);
                smMirrorVaultOpInfo.smMirrorParams.bVerifyOnDestination = SmSqlCommonHelper.QualifyForSnapMirrorVerification(dbsToBeBackedUp);
                smMirrorVaultOpInfo.smArchiveParams.bArchive = SmSqlCommonHelper.QualifyForArchive(dbsToBeBackedUp);

                // For a log backup, archive and verify-on-destination are forced off even when the
                // selected databases qualify for them.
                if (ctrlBackupOptions.radioCreateBackUp.Checked && ctrlBackupType.rdTLogs.Checked)
                {
                    smMirrorVaultOpInfo.smArchiveParams.bArchive = false;
                    smMirrorVaultOpInfo.smMirrorParams.bVerifyOnDestination = false;
                }
            }
            catch (Exception ex)
            {
                // Shows a warning and returns whatever was filled in before the failure.
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while retrieving the SnapMirror/ Backup Archival options", ex,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion

        #region Initiate Wizard UI

        /// <summary>
        /// Designer-style layout: loads the image list from the form's resources, names its two
        /// images, sets a client size of 741 by 566 and centers the form on its parent.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SMSQLBackupWiz));
            panelFinish.SuspendLayout();
            SuspendLayout();
            // 
            // btnFinish
            // 
            btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // btnCancel
            // 
            btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // imageSM
            // 
            imageSM.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageSM.ImageStream")));
            imageSM.Images.SetKeyName(0, "curr_ico.ico");
            imageSM.Images.SetKeyName(1, "curr_ico1.ico");
            // 
            // SMSQLBackupWiz
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            ClientSize = new System.Drawing.Size(741, 566);
            Name = "SMSQLBackupWiz";
            StartPosition = FormStartPosition.CenterParent;
            this.Text = "SnapManager for SQL Backup Wizard";
            panelFinish.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// ShowDialog is modal, so btnNext is selected only after the dialog has closed.
        /// </summary>
        public void LoadWizard()
        {
            base.ShowDialog();
            btnNext.Select();
        }
        #endregion

        #region Get Backup parameters

        /// <summary>
        /// Returns false when PreOnBackup declines, when the second helper declines, or when an
        /// exception is shown to the user. With an empty node list it skips the second helper and
        /// returns true, leaving the SIF, DBCC and truncation fields at their previous values.
        /// </summary>
        public bool GetBackupStructure()
        {
            try
            {
                // Every argument is passed by ref, so the agent, the backup data, the node list
                // and nSnapShot may all be replaced here.
                if (SMSQLBackUpHelper.PreOnBackup(ref m_Agent, ref m_BackupData, ref m_lstDBNodes,
                    ref nSnapShot) == false)
                {
                    return false;
                }

                // Get details
                if (m_lstDBNodes.Count > 0)
                {
                    // The backup type and log-after flag are passed by value; the remaining values
                    // are returned into the private fields and into the backup-to-share settings
                    // of m_BackupData.
                    if (SMSQLBackUpHelper.CheckAndGetOtherBackupParmaters(
                        ref bNoTruncated,
                        ref bSnapshotSIF,
                        ref bDelSIFSnapshot,
                        ref fKeepSIFShot,
                        ref bDBCCBefore,
                        ref bDBCCAfter,
                        m_BackupData.m_nBackType,
                        m_BackupData.m_bLogBackupAfter,
                        out bDeleteSIFSnapsInExcess,
                        ref m_BackupData.enBackupToShareOption,
                        ref m_BackupData.m_bShDelLogs,
                        ref m_BackupData.m_nShRetain,
                        ref m_BackupData.m_fShRetainDays,
                        ref m_BackupData.m_bShDayBasedRentention) == false)
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while collecting backup information. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }


        /// <summary>
        /// once finish creates the backup xml and displays status window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnFinish_Click(object sender, EventArgs e)
        {
            try
            {
                // Refuses to start while another operation is active for the same server, leaving
                // the wizard open.
                if (SMSQLActiveOperations.IsActive(m_Agent.m_strServer))
                {
                    MessageBox.Show("Complete the existing operation before starting the backup.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                try
                {
                    // Closes a status dialog left from an earlier Finish. Errors are ignored so
                    // that a failing close does not block the new run.
                    if (m_pDlg != null)
                    {
                        m_pDlg.Close();
                        m_pDlg = null;
                    }
                }
                catch (Exception)
                {
                }
                
                // Nothing is launched unless the parameter collection succeeds.
                if (GetBackupStructure())
                {

                    // The status dialog is tied to the agent and is told which wizard launched it.
                    m_pDlg = new SMSQLStatusDlg(m_Agent);
                    m_pDlg.m_bFederated = m_BackupData.m_bFederated;

                    // launch the status dialog
                    m_pDlg.SetType((uint)WizOpType.MSSQL_BACKUP); // backup
                    m_pDlg.m_Launch = this;          

                    // The mark name and description are forwarded only when non-empty, so the
                    // dialog keeps its own defaults otherwise.
                    if (m_BackupData.m_strTLMarkName != null && m_BackupData.m_strTLMarkName.Length > 0)
                    {
                        m_pDlg.m_wszTLMark = m_BackupData.m_strTLMarkName;
                    }

                    if (m_BackupData.m_strTLMarkDesc != null && m_BackupData.m_strTLMarkDesc.Length > 0)
                    {
                        m_pDlg.m_wszTLMarkDesc = m_BackupData.m_strTLMarkDesc;
                    }
                    // Must run before SetBackupStructure, because it sets m_bNewUtm, m_bUtmDays
                    // and m_fUtmKeep, which are passed there.
                    GetUtmOptions();
                    // The log and verify flags are derived from the single backup type. For
                    // example, m_nBackType equal to SMSQL_LOG passes true for the log argument and
                    // false for the verify argument.
                    m_pDlg.SetBackupStructure(ref m_Agent.m_Data.m_pDBs,
                        ref m_lstDBNodes,
                        m_BackupData.m_bDelCmd,
                        m_BackupData.m_bDelInExcess,
                        nSnapShot,
                        m_BackupData.m_nBackType == (int)EnBackupType.SMSQL_LOG,
                        m_BackupData.m_bBkVerify,
                        m_BackupData.m_nBackType == (int)EnBackupType.SMSQL_VERIFY,
                        m_BackupData.m_nRetent,
                        m_BackupData.m_bNewUtm,
                        m_BackupData.m_bUtmDays,
                        m_BackupData.m_fUtmKeep);
                    m_pDlg.SetBackupDataStructure2(
                        m_BackupData.m_bLogBackupAfter,
                        bDBCCBefore,
                        bDBCCAfter,
                        bSnapshotSIF,
                        fKeepSIFShot,
                        bDelSIFSnapshot,
                        bDeleteSIFSnapsInExcess,
                        bNoTruncated);
                    // Run commands are passed only when at least one of the pre or post commands
                    // is valid to run.
                    if (m_BackupData.m_RunCmdPre.IsValidForRun()
                        || m_BackupData.m_RunCmdPost.IsValidForRun())
                    {
                        m_pDlg.SetBackupDataRunCmd(
                            m_BackupData.m_RunCmdPre,
                            m_BackupData.m_RunCmdPost);
                    }
                    // With no wizard mount directory, the agent's mount-point flag and directory
                    // are used; otherwise the wizard's directory is passed with the flag false.
                    if (string.IsNullOrEmpty(m_BackupData.m_strMountDir))
                    {
                        m_pDlg.SetBackupDataMountPointDir(m_Agent.m_Data.m_bUseMP,
                            m_Agent.m_Data.m_strMountDir);
                    }
                    else
                    {
                        m_pDlg.SetBackupDataMountPointDir(false, m_BackupData.m_strMountDir);
                    }
                    m_pDlg.SetBackupDataStructure4(
                        m_BackupData.m_bUpdateMirror,
                        m_BackupData.m_bVerifyMirrored);
                    m_pDlg.SetBackupDataStructure5(
                        m_BackupData.m_bCopyOnlyBackup,
                        m_BackupData.enBackupToShareOption,
                        m_BackupData.m_bCopyOnlyLogBackup,
                        m_BackupData.m_bShDelLogs,
                        m_BackupData.m_nShRetain,
                        m_BackupData.m_fShRetainDays,
                        m_BackupData.m_bShDayBasedRentention);

                    m_pDlg.ArchiveInfo = m_BackupData.archiveInput;

                    if (m_BackupData.m_bAGBackup)
                    {
                        if (ctrlAvlGrpBackup.AgParameter != null)
                            m_pDlg.AGParameter = ctrlAvlGrpBackup.AgParameter;
                    }

                    // The job initializer receives the same values as the status dialog, so the
                    // cmdlet it produces matches the backup that the dialog runs.
                    SMSQLJobInitializer jobInitializer = new SMSQLJobInitializer(m_Agent);
                    jobInitializer.ArchiveInfo = m_BackupData.archiveInput;
                    jobInitializer.m_bFederated = m_BackupData.m_bFederated;
                    jobInitializer.m_MaxGrpID = m_BackupData.m_MaxGrpID;
                    if (m_BackupData.m_strTLMarkName != null && m_BackupData.m_strTLMarkName.Length > 0)
                    {
                        jobInitializer.m_wszTLMark = m_BackupData.m_strTLMarkName;
                    }

                    if (m_BackupData.m_strTLMarkDesc != null && m_BackupData.m_strTLMarkDesc.Length > 0)
                    {
                        jobInitializer.m_wszTLMarkDesc = m_BackupData.m_strTLMarkDesc;
                    }
                    jobInitializer.SetBackupStructure(ctrlBackupDbs.treeBackup,
                        ref m_Agent.m_Data.m_pDBs,
                        ref m_lstDBNodes,
                        m_BackupData.m_bDelCmd,
                        m_BackupData.m_bDelInExcess,
                        nSnapShot,
                        m_BackupData.m_nBackType == (int)EnBackupType.SMSQL_LOG,
                        m_BackupData.m_bBkVerify,
                        m_BackupData.m_nBackType == (int)EnBackupType.SMSQL_VERIFY,
                        m_BackupData.m_nRetent,
                        m_BackupData.m_bNewUtm,
                        m_BackupData.m_bUtmDays,
                        m_BackupData.m_fUtmKeep);
                    jobInitializer.SetBackupDataStructure2(
                        m_BackupData.m_bLogBackupAfter,
                        bDBCCBefore,
                        bDBCCAfter,
                        bSnapshotSIF,
                        fKeepSIFShot,
                        bDelSIFSnapshot,
                        bDeleteSIFSnapsInExcess,
                        bNoTruncated);
                    if (m_BackupData.m_RunCmdPre.IsValidForRun()
                        || m_BackupData.m_RunCmdPost.IsValidForRun())
                    {
                        jobInitializer.SetBackupDataRunCmd(
                            m_BackupData.m_RunCmdPre,
                            m_BackupData.m_RunCmdPost);
                    }
                    if (string.IsNullOrEmpty(m_BackupData.m_strMountDir))
                    {
                        jobInitializer.SetBackupDataMountPointDir(m_Agent.m_Data.m_bUseMP,
                            m_Agent.m_Data.m_strMountDir);
                    }
                    else
                    {
                        jobInitializer.SetBackupDataMountPointDir(false, m_BackupData.m_strMountDir);
                    }
                    jobInitializer.SetBackupDataStructure4(
                        m_BackupData.m_bUpdateMirror,
                        m_BackupData.m_bVerifyMirrored);
                    jobInitializer.SetBackupDataStructure5(
                        m_BackupData.m_bCopyOnlyBackup,
                        m_BackupData.enBackupToShareOption,
                        m_BackupData.m_bCopyOnlyLogBackup,
                        m_BackupData.m_bShDelLogs,
                        m_BackupData.m_nShRetain,
                        m_BackupData.m_fShRetainDays,
                        m_BackupData.m_bShDayBasedRentention);

                    //Provide AG parameter data to job initializer
                    if (m_BackupData.m_bAGBackup)
                    {
                        if (ctrlAvlGrpBackup.AgParameter != null)
                            jobInitializer.m_AGParameter = ctrlAvlGrpBackup.AgParameter;
                    }
                    
                    // GetStrcmdlet fills m_strCmdLet on the initializer. The text is copied to the
                    // dialog before Show, which is modeless, so this handler returns while the
                    // dialog stays open.
                    jobInitializer.GetStrcmdlet(true);
                    m_strCmdLet = jobInitializer.m_strCmdLet;
                    m_pDlg.strCmdLet = m_strCmdLet;
                    m_pDlg.Show();
                }
            }
            catch (Exception ex)
            {
                // Any failure in the steps above is reported, and no status dialog is shown for
                // it.
                MessageBox.Show("Failed to perform backup operation. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }   
        }

        /// <summary>
        /// Does no work of its own.
        /// </summary>
        void btnCancel_Click(object sender, EventArgs e)
        {
        }

        #endregion

        #region Some Health Check and Custom Parameters check

        /// <summary>
        /// Checks some pre-condition to perform a back-up
        /// </summary>
        /// <returns>Success/Failure</returns>
        public bool Backup_handler()
        {
            try
            {
                int i, j;

                // Have they discovered dbs yet ?
                if (m_Agent.m_Data.m_pDBs == null)
                {
                    // A null database structure means no discovery result exists, so no backup can
                    // be prepared.
                    MessageBox.Show("SnapManager for SQL Server failed to detect any Data WELDEFEN LUNs connected to this computer. Databases cannot be backed up. ",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return false;
                }

                // For a federated backup, the agent's database structure is replaced by the
                // federated page's, after the host and the maximum job count are copied into it.
                // Otherwise every database in every instance gets nFederatedID -1.
                if (m_BackupData.m_bFederated)
                {
                    ctrlFederatedBackup.m_pSvr.wszHost = m_Agent.m_Data.m_pDBs.wszHost;
                    ctrlFederatedBackup.m_pSvr.nMaxDbJob = m_Agent.m_Data.m_pDBs.nMaxDbJob;
                    m_Agent.m_Data.m_pDBs = ctrlFederatedBackup.m_pSvr;
                }
                else
                {
                    for (i = 0; i < m_Agent.m_Data.m_pDBs.cInstances; i++)
                    {
                        for (j = 0; j < m_Agent.m_Data.m_pDBs.pDbs[i].cDBs; j++)
                        {
                            m_Agent.m_Data.m_pDBs.pDbs[i].pDb[j].nFederatedID = -1;
                        }
                    }
                }

                // For a verify run, the count of copies to verify is parsed with Convert.ToInt32.
                // Non-numeric text throws, and the catch returns false. The value must lie from 1
                // to FILER_MAX_SNAPSHOT, so "0" is rejected with a warning.
                float fKeepGot = 0.0f;

                // These may be changed on this screen
                if (m_BackupData.m_nBackType != (int)EnBackupType.SMSQL_VERIFY)
                {
                    fKeepGot = m_BackupData.m_SnapKeep;
                }
                else
                {
                    fKeepGot = Convert.ToInt32(m_BackupData.m_SnapIKeepStr);
                    if ((fKeepGot > SMSQLKeyStrings.FILER_MAX_SNAPSHOT) || (fKeepGot < 1))
                    {
                        MessageBox.Show("Invalid number of Snapshot copies to verify.",
                            SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        return false;
                    }
                }

                // Resets the check result before the selection is examined.
                m_BackupData.m_pCheck = 0;

                int nLUNs = 0;
                uint i1;
                long i2;
                string strMsg;
                int nLocalLUNs;
                long j1;

                // For each instance, asks the user to confirm when its database count reaches
                // UInt16.MaxValue, 65535, and aborts on anything other than Yes. It also sums
                // every database's cFGs into nLUNs.
                for (i1 = 0; i1 < m_Agent.m_Data.m_pDBs.cInstances; i1++)
                {
                    if (m_Agent.m_Data.m_pDBs.pDbs[i1].cDBs >= UInt16.MaxValue)
                    {
                        strMsg = string.Format("WARNING: There are {0} databases on server instance {1}. "
                            + "\nThe number of databases on this server exceeds the maximum number of databases supported by this version of the SnapManager by SQL Server. Unexpected error may occur if you continue to use SnapManager for SQL Server before reducing the number of the databases on this server.\n\nContinue?",
                            m_Agent.m_Data.m_pDBs.pDbs[i1].cDBs,
                            m_Agent.m_Data.m_pDBs.pDbs[i1].wszServer);

                        if (MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            return false;
                        }
                    }
                    nLocalLUNs = 0;
                    for (j1 = 0; j1 < m_Agent.m_Data.m_pDBs.pDbs[i1].cDBs; j1++)
                    {
                        nLocalLUNs = nLocalLUNs + (int)m_Agent.m_Data.m_pDBs.pDbs[i1].pDb[j1].cFGs;
                    }
                    nLUNs = nLUNs + nLocalLUNs;
                }

                // get the user selected stuff
                m_BackupData.m_nSelected = 0;
                // The tree selection is taken first. A federated backup overrides it with the node
                // list held by the federated page.
                m_lstDBNodes = ctrlBackupDbs.treeBackup.GetSelectedDatabases();
                if (m_BackupData.m_bFederated)
                {
                    m_lstDBNodes = ctrlFederatedBackup.m_lstDBNodes;
                }
                // A null or empty selection warns the user and stops the wizard from proceeding.
                if ((m_lstDBNodes == null) || (m_lstDBNodes.Count == 0))
                {
                    MessageBox.Show(this, SMSQLResource.MSG_NOSGSSEL, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return false;
                }

                m_lstSelDBs.Clear();
                foreach (TreeNode tn in m_lstDBNodes)
                {
                    // Each node's Tag must be an SMNode whose m_Data is a dictionary holding an
                    // SmSqlDatabase under the "DATA" key; otherwise a cast or null access throws
                    // and the catch returns false.
                    SMNode n = tn.Tag as SMNode;
                    Dictionary<object, object> nodeData = (Dictionary<object, object>)n.m_Data;
                    SmSqlDatabase inst = nodeData[(object)"DATA"] as SmSqlDatabase;

                    // Collects each selected database name in tree order.
                    m_lstSelDBs.Add(inst.wszDbName);
                }

                // The mirror check runs only when something is selected and the provider reports
                // mirrored databases.
                if (m_lstSelDBs.Count > 0)
                {
                    if (m_Provider.m_bMirrored)
                    {
                        m_BackupData.m_bNoAllMirrored = SMSQLBackUpHelper.CheckSnapMirror(ref m_lstDBNodes);
                    }
                }

                // The helper checks run in turn, and the first one that fails aborts. The
                // log-backup and verification checks run only for their matching backup type.
                if (SMSQLBackUpHelper.IsSelectedBackupSetsOK(ref m_Agent.m_Data.m_pDBs,
                    ref m_lstDBNodes, ref m_Agent.m_Data.m_pVldList) == false)
                {
                    return false;
                }

                if ((m_BackupData.m_nBackType == (int)EnBackupType.SMSQL_LOG)
                    && (!SMSQLBackUpHelper.CheckLogBackupSimpleMode(ref m_Agent.m_Data.m_pDBs, ref m_lstDBNodes)))
                {
                    return false;
                }

                if ((m_BackupData.m_nBackType == (int)EnBackupType.SMSQL_VERIFY)
                    && (!SMSQLBackUpHelper.CheckStreamBasedDatabaseForVerification(ref m_Agent.m_Data.m_pDBs, ref m_lstDBNodes)))
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Any exception ends validation with false and no message.
                return false;
            }
            return true;
        }
        #endregion

        #region Schedule the Job

        /// <summary>
        /// Schedule the job
        /// </summary>
        /// <returns>Success/failure</returns>
        public bool ScheduleJob()
        {
            // Mirrors the finish path but creates a scheduled job instead of a status dialog, and
            // it skips the active-operation check.
            try
            {
                if (!GetBackupStructure())
                    return false;

                SMSQLJobInitializer jobInitializer = new SMSQLJobInitializer(m_Agent);
                jobInitializer.ArchiveInfo = m_BackupData.archiveInput;
                jobInitializer.m_bFederated = m_BackupData.m_bFederated;
                jobInitializer.m_MaxGrpID = m_BackupData.m_MaxGrpID;
                
                // IsNullOrEmpty here has the same effect as the null and length checks in
                // btnFinish_Click.
                if (!string.IsNullOrEmpty(m_BackupData.m_strTLMarkName))
                {
                    jobInitializer.m_wszTLMark = m_BackupData.m_strTLMarkName;
                }

                if (!string.IsNullOrEmpty(m_BackupData.m_strTLMarkDesc))
                {
                    jobInitializer.m_wszTLMarkDesc = m_BackupData.m_strTLMarkDesc;
                }

                // As in the finish path, this must run before SetBackupStructure, which reads the
                // values it sets.
                GetUtmOptions();

                jobInitializer.SetBackupStructure(ctrlBackupDbs.treeBackup,
                    ref m_Agent.m_Data.m_pDBs,
                    ref m_lstDBNodes,
                    m_BackupData.m_bDelCmd,
                    m_BackupData.m_bDelInExcess,
                    nSnapShot,
                    m_BackupData.m_nBackType == (int)EnBackupType.SMSQL_LOG,
                    m_BackupData.m_bBkVerify,
                    m_BackupData.m_nBackType == (int)EnBackupType.SMSQL_VERIFY,
                    m_BackupData.m_nRetent,
                    m_BackupData.m_bNewUtm,
                    m_BackupData.m_bUtmDays,
                    m_BackupData.m_fUtmKeep);
                jobInitializer.SetBackupDataStructure2(
                    m_BackupData.m_bLogBackupAfter,
                    bDBCCBefore,
                    bDBCCAfter,
                    bSnapshotSIF,
                    fKeepSIFShot,
                    bDelSIFSnapshot,
                    bDeleteSIFSnapsInExcess,
                    bNoTruncated);
                if (m_BackupData.m_RunCmdPre.IsValidForRun()
                    || m_BackupData.m_RunCmdPost.IsValidForRun())
                {
                    jobInitializer.SetBackupDataRunCmd(
                        m_BackupData.m_RunCmdPre,
                        m_BackupData.m_RunCmdPost);
                }
                if (string.IsNullOrEmpty(m_BackupData.m_strMountDir))
                {
                    jobInitializer.SetBackupDataMountPointDir(m_Agent.m_Data.m_bUseMP,
                        m_Agent.m_Data.m_strMountDir);
                }
                else
                {
                    jobInitializer.SetBackupDataMountPointDir(false, m_BackupData.m_strMountDir);
                }
                jobInitializer.SetBackupDataStructure4(
                    m_BackupData.m_bUpdateMirror,
                    m_BackupData.m_bVerifyMirrored);
                jobInitializer.SetBackupDataStructure5(
                    m_BackupData.m_bCopyOnlyBackup,
                    m_BackupData.enBackupToShareOption,
                    m_BackupData.m_bCopyOnlyLogBackup,
                    m_BackupData.m_bShDelLogs,
                    m_BackupData.m_nShRetain,
                    m_BackupData.m_fShRetainDays,
                    m_BackupData.m_bShDayBasedRentention);

                if (m_BackupData.m_bAGBackup)
                {
                    if (ctrlAvlGrpBackup.AgParameter != null)
                        jobInitializer.m_AGParameter = ctrlAvlGrpBackup.AgParameter;
                }

                // On success, confirms to the user and closes the wizard; otherwise the wizard
                // stays open.
                if (jobInitializer.ScheduleJob())
                {
                    MessageBox.Show("Scheduled job created successfully", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Close();
                }
            }
            catch (Exception)
            {
                // Errors, including parse failures in GetUtmOptions, end scheduling with false and
                // no message.
                return false;
            }
            return true;
        }
        #endregion

        #region Some Utility Functions

        /// <summary>
        /// Will get UTM (Retention for Logs) options
        /// </summary>
        private void GetUtmOptions()
        {
            // The new retention flag is always set. Days mode parses the combo text as a double,
            // so "7" gives 7.0 with m_bUtmDays true. Count mode parses an integer, so "3" gives
            // 3.0 with m_bUtmDays false. All mode keeps FILER_MAX_SNAPSHOT. With no radio button
            // checked, m_bUtmDays and m_fUtmKeep stay unchanged.
            m_BackupData.m_bNewUtm = true;
            if (ctrlBackupUptoMin.radioUtmDays.Checked)
            {
                m_BackupData.m_bUtmDays = true;
                m_BackupData.m_fUtmKeep = (float)Convert.ToDouble(ctrlBackupUptoMin.comboUtmDays.Text);
            }
            else if (ctrlBackupUptoMin.radioUtmBkups.Checked)
            {
                m_BackupData.m_bUtmDays = false;
                m_BackupData.m_fUtmKeep = Convert.ToInt32(ctrlBackupUptoMin.comboUtmBkups.Text);
            }
            else if (ctrlBackupUptoMin.radioUtmAll.Checked)
            {
                m_BackupData.m_bUtmDays = false;
                m_BackupData.m_fUtmKeep = SMSQLKeyStrings.FILER_MAX_SNAPSHOT;
            }
        }
        #endregion

    }
}
