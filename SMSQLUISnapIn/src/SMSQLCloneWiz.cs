/*
 * Builds the Clone Wizard from shared restore and backup pages, marks each page as hosted by a
 * clone, and on Finish hands the gathered state to a status dialog. The pages are registered under
 * string keys, and the ctrlCloneType and ctrlCloneMgmt properties pick branch pages from
 * m_nCloneType and the chosen backup set. btnFinish_Click reads m_RstData, m_RstProvider,
 * m_BackupData, m_lstDBNodes and the clone fields. A backup set clone runs as a clone-only
 * restore. Any other type first gathers backup settings through SMSQLBackUpHelper and then runs
 * the backup and the restore as one clone operation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Clone Wizard. A clone of a backup set (CloneBkSetDB, opened from the Restore view) restores
    /// the chosen backup as a new database: backup, logs, new name, server, restore settings,
    /// database state, run command. Other clone types first back the live databases up, as the AG
    /// replica wizard does, and then restore that backup as the clone. Finish hands the job to the
    /// status dialog.
    /// </summary>
    public class SMSQLCloneWiz : SMWizBase
    {
        #region Control/Class Variables
        public SMSQLWzCloneStart ctrlCloneStart;
        public SMSQLWzRstrDBs ctrlRstrDBs;
        public SMSQLWzRstrTLs ctrlRstrTLs;
        public SMSQLWzRstrTLNote ctrlRstrTLNote;
        public SMSQLWzRstrDBState ctrlDBState;
        public SMSQLWzRstrVDIskDBState ctrlRstrVDiskDBState;
        public SMSQLWzRstrDBNewName ctrlRstrNewDBName;
        public SMSQLWzRstrVDiskDBNewName ctrlRstrVDiskNewDBName;
        public SMSQLWzRstrRestoreServer ctrlRstrServer;
        public SMSQLWzRstrTargetServer ctrlTargetServer;
        public SMSQLWzRstrVerificationSettings ctrlVerification;
        public SMSQLWzRstrSettings ctrlRestoreSettings;
        public SMSQLWzRstrRunCmd ctrlRstrRunCmd;
        public SMSQLWzRstrEnd ctrlCloneEnd;
        public SMSQLWzRstrEnd ctrlCloneDBSetEnd;

        /// <summary>
        /// Backup pages. ctrlCloneMgmt leads to ctrlBackupMgmt when the clone is not of a backup
        /// set.
        /// </summary>
        public SMSQLWzBackupDBs ctrlCloneDbs;
        public SMSQLWzBackupMgmt ctrlBackupMgmt;
        public SMSQLWzBackupTranLogs ctrlBackupTranLogs;
        public SMSQLWzBackupDelOldBk ctrlBackupDelOldBk;
        public SMSQLWzBackupUptoMin ctrlBackupUptoMin;
        public SMSQLWzBackupSettings ctrlAdvBackupSettings;
        public SMSQLWzMirrorVaultOptions ctrlMirrorArchiveOptions;

        public SMSQLAgent m_Agent;
        /// <summary>
        /// The constructor overwrites this default with its nCloneType argument.
        /// </summary>
        public EnumCloneType m_nCloneType = EnumCloneType.CloneBkSetDB;

        public SMSQLRestoreData m_RstData = new SMSQLRestoreData();
        public SMSQLRestoreProvider m_RstProvider;
        public SMSQLBackupData m_BackupData = new SMSQLBackupData();

        /// <summary>
        /// Three flags, all true at the start, passed by reference to the status dialog through
        /// SetCloneStructure.
        /// </summary>
        public bool[] m_pbRecovery = { true, true, true };
        public Hashtable m_htNewDBs = new Hashtable();
        public int m_nSelected = 0;
        public List<string> m_lstNewInstances = new List<string>();
        /// <summary>
        /// Each node's Tag is an SMNode whose "DATA" entry is an SmSqlDatabase, and the node's
        /// parent holds the SmSqlDatabases of its instance. PreOnBackup receives the list by
        /// reference.
        /// </summary>
        public List<TreeNode> m_lstDBNodes = new List<TreeNode>();
        public List<string> m_lstSelDBs = new List<string>();
        public List<bool> m_lstbNewCloneDbNameAssinged = new List<bool>();

        /// <summary>
        /// At most one status dialog is kept. Finish closes the earlier one before it opens
        /// another.
        /// </summary>
        private SMSQLStatusDlg m_pDlg = null;
        /// <summary>
        /// These backup options are filled through ref and out parameters in GetBackupStructure and
        /// passed on in SetBackupDataStructure2. bDelSIFSnapshotInExcess keeps its initial true
        /// when the helper that sets it is not called.
        /// </summary>
        private float nSnapShot;
        private bool bNoTruncated;
        private bool bSnapshotSIF;
        private float fKeepSIFShot;
        private bool bDelSIFSnapshot;
        private bool bDBCCBefore;
        private bool bDBCCAfter;
        private bool bDelSIFSnapshotInExcess = true;

        /// <summary>
        /// Keys of the page map; each one is distinct, as Dictionary.Add requires.
        /// </summary>
        private static string CLONE_START = "CLONE_START";
        private static string CLONE_DBS = "CLONE_DBS";
        private static string CLONE_TLS = "CLONE_TLS";
        private static string CLONE_TLNOTE = "CLONE_TLNOTE";
        private static string CLONE_DBSTATE = "CLONE_DBSTATE";
        private static string CLONE_VDISK_DBSTATE = "CLONE_VDISK_DBSTATE";
        private static string CLONE_NEW_DBNAME = "CLONE_NEW_DBNAME";
        private static string CLONE_VDISK_NEW_DBNAME = "CLONE_VDISK_NEW_DBNAME";
        private static string CLONE_SERVER = "CLONE_SERVER";
        private static string CLONE_TARGET_SERVER = "CLONE_TARGET_SERVER";
        private static string CLONE_VERIFICATION = "CLONE_VERIFICATION";
        private static string CLONE_SETTINGS = "CLONE_SETTINGS";
        private static string CLONE_RUNCMD = "CLONE_RUNCMD";
        private static string CLONE_END = "CLONE_END";
        private static string CLONE_DBSET_END = "CLONE_DBSET_END";
        private static string CLONE_BACKUP_MGMT = "CLONE_BACKUP_MGMT";
        private static string CLONE_BACKUP_TLOGS = "CLONE_BACKUP_TLOGS";
        private static string CLONE_BACKUP_DELETE = "CLONE_BACKUP_DELETE";
        private static string CLONE_BACKUP_UTM = "CLONE_BACKUP_UTM";
        private static string CLONE_BACKUP_ADV = "CLONE_BACKUP_ADV";
        #endregion

        /// <summary>
        /// The page after the start page: the backup selection for a backup set clone.
        /// </summary>
        public Control ctrlCloneType
        {
            // Returns the backup selection page whatever the clone type.
            get { return ctrlRstrDBs; }
        }

        /// <summary>
        /// The page after the restore settings. A backup set clone goes on to the database state
        /// page (the virtual disk one when the backup set is by virtual disk); other clones go on
        /// to the backup settings of the live databases.
        /// </summary>
        public Control ctrlCloneMgmt
        {
            get
            {
                if (m_nCloneType == EnumCloneType.CloneBkSetDB)
                {
                    if (IsVDiskSelection())
                        return ctrlRstrVDiskDBState;
                    return ctrlDBState;
                }
                return ctrlBackupMgmt;
            }
        }

        public SMSQLCloneWiz(SMSQLAgent sqlAgent, EnumCloneType nCloneType)
        {
            try
            {
                // Finish is handled here, not by the end page.
                Icon = SMSQLKeyStrings.AppIcon;
                btnFinish.Click += new EventHandler(btnFinish_Click);

                m_Agent = sqlAgent;
                m_nCloneType = nCloneType;

                // Every page gets the agent except ctrlDBState.
                ctrlCloneStart = new SMSQLWzCloneStart(m_Agent);
                ctrlRstrDBs = new SMSQLWzRstrDBs(m_Agent);
                ctrlRstrTLs = new SMSQLWzRstrTLs(m_Agent);
                ctrlRstrTLNote = new SMSQLWzRstrTLNote(m_Agent);
                ctrlDBState = new SMSQLWzRstrDBState();
                ctrlRstrVDiskDBState = new SMSQLWzRstrVDIskDBState(m_Agent);
                ctrlRstrNewDBName = new SMSQLWzRstrDBNewName(m_Agent);
                ctrlRstrVDiskNewDBName = new SMSQLWzRstrVDiskDBNewName(m_Agent);
                ctrlRstrServer = new SMSQLWzRstrRestoreServer(m_Agent);
                ctrlTargetServer = new SMSQLWzRstrTargetServer(m_Agent);
                ctrlVerification = new SMSQLWzRstrVerificationSettings(m_Agent);
                ctrlRestoreSettings = new SMSQLWzRstrSettings(m_Agent);
                ctrlRstrRunCmd = new SMSQLWzRstrRunCmd(m_Agent);
                ctrlCloneEnd = new SMSQLWzRstrEnd(m_Agent);
                ctrlCloneDBSetEnd = new SMSQLWzRstrEnd(m_Agent);
                ctrlCloneDbs = new SMSQLWzBackupDBs(m_Agent);
                ctrlBackupMgmt = new SMSQLWzBackupMgmt(m_Agent);
                ctrlBackupTranLogs = new SMSQLWzBackupTranLogs(m_Agent);
                ctrlBackupDelOldBk = new SMSQLWzBackupDelOldBk(m_Agent);
                ctrlBackupUptoMin = new SMSQLWzBackupUptoMin(m_Agent);
                ctrlAdvBackupSettings = new SMSQLWzBackupSettings(m_Agent);

                // Every shared page asks these flags in Initialize which wizard hosts it.
                ctrlRstrDBs.m_bClone = true;
                ctrlRstrTLs.m_bClone = true;
                ctrlRstrTLNote.m_bClone = true;
                ctrlDBState.m_bClone = true;
                ctrlRstrVDiskDBState.m_bClone = true;
                ctrlRstrNewDBName.m_bClone = true;
                ctrlRstrVDiskNewDBName.m_bClone = true;
                ctrlRstrServer.m_bClone = true;
                ctrlTargetServer.m_bClone = true;
                ctrlVerification.m_bClone = true;
                ctrlRestoreSettings.m_bClone = true;
                ctrlRstrRunCmd.m_bClone = true;
                ctrlCloneEnd.m_bClone = true;
                ctrlCloneDBSetEnd.m_bClone = true;
                ctrlBackupMgmt.m_bClone = true;
                ctrlBackupTranLogs.m_bClone = true;
                ctrlBackupDelOldBk.m_bClone = true;
                ctrlBackupUptoMin.m_bClone = true;
                ctrlAdvBackupSettings.m_bClone = true;

                // Step titles shown in the wizard's step list, in this order, nine in all.
                List<string> stepList = new List<string>();
                stepList.Add(SMSQLResource.W_CLONE_START);
                stepList.Add(SMSQLResource.W_CLONE_BACKUPSET_SELECTION);
                stepList.Add(SMSQLResource.W_CLONE_BACKUP_SETTINGS);
                stepList.Add(SMSQLResource.W_CLONE_RESTORE_SETTINGS);
                stepList.Add(SMSQLResource.W_RSTR_START);
                stepList.Add(SMSQLResource.W_CLONE_SERVER);
                stepList.Add(SMSQLResource.W_CLONE_SETTING);
                stepList.Add(SMSQLResource.W_CLONE_RUNCMD);
                stepList.Add(SMSQLResource.W_CLONE_END);
                InitializeWizard("SnapManager for SQL Server Clone Wizard", SMSQLResource.W_CLONE, stepList);

                // Add throws on a duplicate key, which the catch below would report as a launch
                // failure.
                Dictionary<string, Control> mapControls = new Dictionary<string, Control>();
                mapControls.Add(CLONE_START, ctrlCloneStart);
                mapControls.Add(CLONE_DBS, ctrlRstrDBs);
                mapControls.Add(CLONE_TLS, ctrlRstrTLs);
                mapControls.Add(CLONE_TLNOTE, ctrlRstrTLNote);
                mapControls.Add(CLONE_DBSTATE, ctrlDBState);
                mapControls.Add(CLONE_VDISK_DBSTATE, ctrlRstrVDiskDBState);
                mapControls.Add(CLONE_NEW_DBNAME, ctrlRstrNewDBName);
                mapControls.Add(CLONE_VDISK_NEW_DBNAME, ctrlRstrVDiskNewDBName);
                mapControls.Add(CLONE_SERVER, ctrlRstrServer);
                mapControls.Add(CLONE_TARGET_SERVER, ctrlTargetServer);
                mapControls.Add(CLONE_VERIFICATION, ctrlVerification);
                mapControls.Add(CLONE_SETTINGS, ctrlRestoreSettings);
                mapControls.Add(CLONE_RUNCMD, ctrlRstrRunCmd);
                mapControls.Add(CLONE_END, ctrlCloneEnd);
                mapControls.Add(CLONE_DBSET_END, ctrlCloneDBSetEnd);
                mapControls.Add(CLONE_BACKUP_MGMT, ctrlBackupMgmt);
                mapControls.Add(CLONE_BACKUP_TLOGS, ctrlBackupTranLogs);
                mapControls.Add(CLONE_BACKUP_DELETE, ctrlBackupDelOldBk);
                mapControls.Add(CLONE_BACKUP_UTM, ctrlBackupUptoMin);
                mapControls.Add(CLONE_BACKUP_ADV, ctrlAdvBackupSettings);

                // The restore uses the mount server and its credentials from the agent's shared
                // data.
                m_RstData.m_strMountSvrName = m_Agent.m_Data.m_strMountSvrName;
                m_RstData.m_strMountLogin = m_Agent.m_Data.m_strMountLogin;
                m_RstData.m_strMountPasswd = m_Agent.m_Data.m_strMountPasswd;
                m_RstData.m_bMountNTAuth = m_Agent.m_Data.m_bMountNTAuth;
                // Clears the clone instance and database in the agent's shared data, so each new
                // wizard starts with neither set.
                m_Agent.m_Data.m_strCloneInst = String.Empty;
                m_Agent.m_Data.m_strCloneDb = String.Empty;

                InitializeControls(mapControls);
                InitializeComponent();
                // The wizard opens on the page registered under CLONE_START.
                ShowWizardPage(m_mapControls[CLONE_START].Tag as SMWzPageMetadata);
            }
            catch (Exception e)
            {
                // The constructor still returns after this message, so the caller receives the
                // wizard object.
                MessageBox.Show("An error occurred while launching the Clone wizard. Details: " + e.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void LoadWizard()
        {
            // ShowDialog is modal and returns only when the wizard closes.
            base.ShowDialog();
            btnNext.Select();
        }

        /// <summary>
        /// True when the chosen backup set was taken by virtual disk, so several databases share
        /// its disks.
        /// </summary>
        public bool IsVDiskSelection()
        {
            // Before a backup set is chosen there is no data set, so the answer is false.
            if (m_RstProvider == null || m_RstProvider.m_pDataSet == null)
                return false;
            // Reads the virtual disk flag of the entry at m_nInstanceIndex in the chosen data set.
            return m_RstProvider.m_pDataSet.pDBsSet[m_RstProvider.m_nInstanceIndex].bByVdisk;
        }

        /// <summary>
        /// The row of lstDBs for database strDb on instance strInst (column 1), or null.
        /// </summary>
        public static ListViewItem IsDatabaseSelectedEx(string strInst, string strDb, ListView lstDBs)
        {
            // Both names are compared ignoring case. SubItems[0] is the row text, so a row needs
            // Count > 1 to have an instance column, and shorter rows never match.
            foreach (ListViewItem item in lstDBs.Items)
            {
                if (string.Compare(item.Text, strDb, true) == 0 &&
                    item.SubItems.Count > 1 &&
                    string.Compare(item.SubItems[1].Text, strInst, true) == 0)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Brings a clone list in line with the databases selected for cloning: rows of databases
        /// no longer selected go, newly selected databases get a row. Column 2 of a new row holds
        /// the target: the instance when bTargetServer, else the database name.
        /// </summary>
        public void UpdateCloneDBList(ListView lstDBs, bool bTargetServer)
        {
            // Rows for selected databases, old or new, go into lstKeep. An existing row keeps its
            // column 2 as it stands; only new rows get the default target. For example, rows A, B,
            // C with B and D selected become A, B, C, D, keep {B, D}, and end as B, D.
            List<ListViewItem> lstKeep = new List<ListViewItem>();
            foreach (TreeNode tn in m_lstDBNodes)
            {
                // Each node must have a parent, since its instance is read from tn.Parent.
                SmSqlDatabase db = (tn.Tag as SMNode).m_Data["DATA"] as SmSqlDatabase;
                SmSqlDatabases inst = (tn.Parent.Tag as SMNode).m_Data["DATA"] as SmSqlDatabases;
                ListViewItem item = IsDatabaseSelectedEx(inst.wszServer, db.wszDbName, lstDBs);
                if (item == null)
                {
                    item = new ListViewItem(db.wszDbName);
                    item.SubItems.Add(inst.wszServer);
                    item.SubItems.Add(bTargetServer ? inst.wszServer : db.wszDbName);
                    lstDBs.Items.Add(item);
                }
                lstKeep.Add(item);
            }
            // Removal runs from the end, so removing a row does not shift the indexes still to be
            // visited.
            for (int i = lstDBs.Items.Count - 1; i >= 0; i--)
            {
                if (!lstKeep.Contains(lstDBs.Items[i]))
                {
                    lstDBs.Items.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Same steps as the AG replica wizard: gather the backup settings of the live databases.
        /// </summary>
        private bool GetBackupStructure()
        {
            try
            {
                // PreOnBackup may change the agent, the backup data, the node list and nSnapShot
                // through ref. A false return ends the clone.
                if (!SMSQLBackUpHelper.PreOnBackup(ref m_Agent, ref m_BackupData, ref m_lstDBNodes, ref nSnapShot))
                {
                    return false;
                }
                // The remaining options are asked for only when at least one database node is
                // left. With no nodes, the option fields keep their earlier values.
                if ((m_lstDBNodes.Count > 0) && (!(SMSQLBackUpHelper.CheckAndGetOtherBackupParmaters(ref bNoTruncated, ref bSnapshotSIF, ref bDelSIFSnapshot, ref fKeepSIFShot, ref bDBCCBefore, ref bDBCCAfter, m_BackupData.m_nBackType, m_BackupData.m_bLogBackupAfter, out bDelSIFSnapshotInExcess, ref m_BackupData.enBackupToShareOption, ref m_BackupData.m_bShDelLogs, ref m_BackupData.m_nShRetain, ref m_BackupData.m_fShRetainDays, ref m_BackupData.m_bShDayBasedRentention))))
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Any exception counts as failure, and Finish then returns without a message.
                return false;
            }
            return true;
        }

        #region Button_Click
        /// <summary>
        /// The end page leaves Finish to the wizard. A backup set clone is a restore of that backup
        /// under the new name; a live clone is a backup followed by that restore.
        /// </summary>
        private void btnFinish_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // Errors while closing the earlier dialog are ignored, and the reference is
                    // cleared either way.
                    if (m_pDlg != null)
                    {
                        m_pDlg.Close();
                        m_pDlg = null;
                    }
                }
                catch (Exception) { }

                if (m_nCloneType == EnumCloneType.CloneBkSetDB)
                {
                    // Builds the restore input from the chosen backup set; null means it could not
                    // be prepared.
                    SmSqlRestoreDbIn rstIn = SMSQLRestoreHelper.PrepareRestore(ref m_Agent, ref m_RstData, ref m_RstProvider);
                    if (rstIn == null)
                    {
                        MessageBox.Show("An error occurred while preparing for clone.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    m_pDlg = new SMSQLStatusDlg(m_Agent);
                    // A backup set clone runs as a clone-only operation: a restore under the new
                    // name, with no backup.
                    m_pDlg.SetType((uint)SMSQLOperation.SMOP_CLONE_ONLY);
                    m_pDlg.m_Launch = this;
                    m_pDlg.SetCloneStructure(ref m_htNewDBs, ref m_pbRecovery, ref m_lstNewInstances, ref m_Agent.m_Data.m_pVldList);
                    // Passes, by reference, the chosen database's entry at m_nDbIndex within the
                    // instance entry at m_nInstanceIndex.
                    m_pDlg.SetRestoreStructure(ref m_RstProvider.m_pDataSet.pDBsSet[m_RstProvider.m_nInstanceIndex].pDbSet[m_RstProvider.m_nDbIndex], rstIn);
                    // Show is not modal, so the wizard stays open while the status dialog runs.
                    m_pDlg.Show();
                    return;
                }

                // A live clone needs the backup settings first. If gathering them fails, Finish
                // stops here.
                if (!GetBackupStructure())
                {
                    return;
                }
                // On null the method returns without a message.
                SmSqlRestoreDbIn rstr = SMSQLRestoreHelper.PrepareRestore(ref m_Agent, ref m_RstData, ref m_RstProvider, true);
                if (rstr == null)
                {
                    return;
                }

                m_pDlg = new SMSQLStatusDlg(m_Agent);
                m_pDlg.SetType((uint)SMSQLOperation.SMOP_CLONE);
                m_pDlg.m_Launch = this;
                m_pDlg.SetCloneStructure(ref m_htNewDBs, ref m_pbRecovery, ref m_lstNewInstances, ref m_Agent.m_Data.m_pVldList);
                // The backup structure passes the type as two flags, m_nBackType equal to 1 and
                // m_nBackType equal to 2.
                m_pDlg.SetBackupStructure(ref m_Agent.m_Data.m_pDBs,
                    ref m_lstDBNodes, m_BackupData.m_bDelCmd, m_BackupData.m_bDelInExcess, nSnapShot, (m_BackupData.m_nBackType == 1),
                    m_BackupData.m_bBkVerify, m_BackupData.m_nBackType == 2, m_BackupData.m_nRetent,
                    m_BackupData.m_bNewUtm, m_BackupData.m_bUtmDays, m_BackupData.m_fUtmKeep);
                m_pDlg.SetBackupDataStructure2(m_BackupData.m_bLogBackupAfter, bDBCCBefore, bDBCCAfter,
                    bSnapshotSIF, fKeepSIFShot, bDelSIFSnapshot, bDelSIFSnapshotInExcess, bNoTruncated);
                // With no mount directory in the backup data, the agent's default directory and
                // its drive-letter choice are used. A chosen directory such as C:\Mnt is passed
                // with the drive-letter option turned off.
                if (String.IsNullOrEmpty(m_BackupData.m_strMountDir))
                {
                    m_pDlg.SetBackupDataMountPointDir(m_Agent.m_Data.m_bUseDrvLetterIfAvail, m_Agent.m_Data.m_strMountDir);
                }
                else
                {
                    m_pDlg.SetBackupDataMountPointDir(false, m_BackupData.m_strMountDir);
                }
                m_pDlg.SetBackupDataStructure4(m_BackupData.m_bUpdateMirror, m_BackupData.m_bVerifyMirrored);
                m_pDlg.SetBackupDataStructure5(m_BackupData.m_bCopyOnlyBackup, m_BackupData.enBackupToShareOption, m_BackupData.m_bCopyOnlyLogBackup, m_BackupData.m_bShDelLogs, m_BackupData.m_nShRetain, m_BackupData.m_fShRetainDays, m_BackupData.m_bShDayBasedRentention);
                // The restore input prepared above goes with the backup settings into the same
                // operation.
                m_pDlg.SetCloneRestoreStructure(rstr);
                m_pDlg.ArchiveInfo = m_BackupData.archiveInput;
                m_pDlg.Show();
            }
            catch (Exception ex)
            {
                // Any exception while preparing or launching the status dialog ends here with a
                // message.
                MessageBox.Show("Failed to perform clone operation. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region IContainer Members
        private IContainer components;

        /// <summary>
        /// The container is disposed only on an explicit dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(741, 566);
            this.Name = "SMSQLCloneWiz";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "SnapManager for SQL Server Clone Wizard";
        }
        #endregion
    }
}
