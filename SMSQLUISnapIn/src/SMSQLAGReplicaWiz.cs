/*
 * Runs a multi-page wizard that clones availability group replica databases by combining a backup
 * and a restore. The constructor builds every page control around the server node's shared agent
 * and flags the reused backup and restore pages as replica pages. It then registers the step
 * titles and a key-to-page map with the base wizard and opens the start page. Replica_handler
 * reads the databases ticked in the backup page tree into parallel index arrays. On Finish,
 * btnFinish_Click gathers the backup settings and a prepared restore request, loads both into a
 * status dialog and shows that dialog, which reads this wizard's shared fields by reference.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using GaldaLor.SnapManager.SMSQLServices;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    public class SMSQLAGReplicaWiz : SMWizBase
    {
        /// <summary>
        /// Keys that tie each page control to its slot in mapControls. REPLICA_START also selects
        /// the first page shown. Each key must be distinct, because Dictionary.Add throws on a
        /// duplicate key.
        /// </summary>
        private static string REPLICA_START = "REPLICA_START";
        private static string REPLICA_TYPE = "REPLICA_TYPE";        
        private static string REPLICA_AG = "REPLICA_AG";
        private static string REPLICA_DB = "REPLICA_DB";
        private static string BACKUP_DB = "BACKUP_DB";
        private static string BACKUP_MGMT = "BACKUP_MGMT";
        private static string BACKUP_TLOGS = "BACKUP_TLOGS";
        private static string BACKUP_DELETE = "BACKUP_DELETE";
        private static string RETAIN_UTM = "RETAIN_UTM";
        private static string ADV_CLONE_BKUP = "ADV_CLONE_BKUP";
        private static string CLONE_DBNAME = "CLONE_DBNAME";
        private static string BACKUP_VERIFY = "BACKUP_VERIFY";
        private static string REPLICA_SELECT = "REPLICA_SELECT";
        private static string REPLICA_PROPERTIES = "REPLICA_PROPERTIES";
        private static string REPLICA_END = "REPLICA_END";

        public SMSQLWzConfigStart ctrlReplicaStart;
        public SMSQLWzAGReplicaTypes ctrlReplicaTypes;
        public SMSQLWzAGReplicaAGSelect ctrlAGSelect;
        public SMSQLWzAGReplicaSelectDBs ctrlAGSelectDbs;
        public SMSQLWzBackupDBs ctrlBackupDbs;
        public SMSQLWzBackupMgmt ctrlBackupMgmt;
        public SMSQLWzBackupTranLogs ctrlBackupTranLogs;
        public SMSQLWzBackupDelOldBk ctrlBackupDelOldBk;
        public SMSQLWzBackupUptoMin ctrlBackupUptoMin;
        public SMSQLWzBackupSettings ctrlAdvBackupSettings;
        public SMSQLWzRstrVDiskDBNewName ctrlRstrVDiskNewDBName;
        public SMSQLWzRstrVerificationSettings ctrlVerificationSettings;
        public SMSQLWzAGReplicaAddReplicas ctrlAddReplicas;
        public SMSQLWzAGReplicaEnd ctrlEnd;
        public SMSQLWzAGReplicaRepProp ctrlRepProp;

        /// <summary>
        /// Availability-group choices for one wizard run. The defaults are the AGReplica type, no
        /// selected replica and the filter off.
        /// </summary>
        public class SMSQLAGData
        {
            public DataTable m_ReplicaNodes = null;
            public string m_selReplica = String.Empty; // selected availability group replica
            public ReplicaType m_ReplicaType = ReplicaType.AGReplica;   // replica type readonly or availability
            public bool bAgFilter = false;             // true-apply AG Filter
        }
        
        public SmLunList m_pVldList;
        public SmSqlInstances m_pDBs;
        public SmSqlSnapInfosMultiDbPerDisk m_pOldMDbs;

        public SMSQLAgent m_Agent;

        /// <summary>
        /// Three flags, all starting true, that are handed by reference to the status dialog's
        /// SetCloneStructure on Finish.
        /// </summary>
        public bool[] m_pbRecovery = { true, true, true };
        /// <summary>
        /// Emptied each time Replica_handler runs, then passed by reference to the status dialog.
        /// </summary>
        public Hashtable m_htNewDBs = new Hashtable();  
        public int m_nSelected = 0;
        public long m_pCheck = 0;
        public List<string> m_lstNewInstances = new List<string>();

        public bool bQuick = false;
        public bool m_bLoad = true;
        public SMSQLRestoreData m_RstData = new SMSQLRestoreData();
        public SMSQLRestoreProvider m_RstProvider;
        public SMSQLBackupData m_BackupData = new SMSQLBackupData();
        public SMSQLAGData m_AgData = new SMSQLAGData();
        SMSQLStatusDlg m_pDlg = null;

        /// <summary>
        /// Filled from the backup page tree by Replica_handler. It is then passed by reference to
        /// PreOnBackup, which may replace it, and to SetBackupStructure.
        /// </summary>
        public List<TreeNode> m_lstDBNodes = new List<TreeNode>();
        public List<string> m_lstSelDBs = new List<string>();

        /// <summary>
        /// Parallel arrays sized to the number of selected tree nodes: entry i holds the server and
        /// database indices of the i-th selected node.
        /// </summary>
        public int[] m_nServers;
        public int[] m_nDBs;
        public bool bTreeInitialised = false;

        /// <summary>
        /// Set through a ref argument by PreOnBackup and forwarded to SetBackupStructure.
        /// </summary>
        private float nSnapShot;
        bool bNoTruncated;

        /// <summary>
        /// These are filled by CheckAndGetOtherBackupParmaters and forwarded by
        /// SetBackupDataStructure2. bDelSIFSnapshotInExcess is an out argument, so its initial true
        /// survives only when that call is skipped.
        /// </summary>
        bool bSnapshotSIF;
        float fKeepSIFShot;
        bool bDelSIFSnapshot;
        bool bDBCCBefore;
        bool bDBCCAfter;
        bool bDelSIFSnapshotInExcess = true;

        #region Constructor
        /// <summary>
        /// Construction order matters. The pages are created first, then registered with the base
        /// wizard, then the start page is shown, and InitializeComponent runs last. Any exception
        /// is reported in a message box instead of propagating to the caller.
        /// </summary>
        public SMSQLAGReplicaWiz(SMSQLServerNode sqlServerNode)
        {
            try
            {
                // set icon
                this.Icon = SMSQLKeyStrings.AppIcon;

                // attach cancel method
                btnFinish.Click += new EventHandler(btnFinish_Click);
                btnCancel.Click += new EventHandler(btnCancel_Click);

                // startup variables
                m_Agent = sqlServerNode.m_ServerData.m_Agent;

                this.ctrlReplicaStart = new SMSQLWzConfigStart(m_Agent);                
                this.ctrlReplicaTypes = new SMSQLWzAGReplicaTypes();
                this.ctrlAGSelect = new SMSQLWzAGReplicaAGSelect(m_Agent);
                this.ctrlAGSelectDbs = new SMSQLWzAGReplicaSelectDBs();
                this.ctrlBackupDbs = new SMSQLWzBackupDBs(m_Agent);
                this.ctrlBackupMgmt = new SMSQLWzBackupMgmt(m_Agent);
                this.ctrlBackupTranLogs = new SMSQLWzBackupTranLogs(m_Agent);
                this.ctrlBackupDelOldBk = new SMSQLWzBackupDelOldBk(m_Agent);
                this.ctrlBackupUptoMin = new SMSQLWzBackupUptoMin(m_Agent);
                this.ctrlAdvBackupSettings = new SMSQLWzBackupSettings(m_Agent);
                this.ctrlRstrVDiskNewDBName = new SMSQLWzRstrVDiskDBNewName(m_Agent);
                this.ctrlVerificationSettings = new SMSQLWzRstrVerificationSettings(m_Agent);
                this.ctrlAddReplicas = new SMSQLWzAGReplicaAddReplicas();
                this.ctrlEnd = new SMSQLWzAGReplicaEnd(m_Agent);
                this.ctrlRepProp = new SMSQLWzAGReplicaRepProp();

                // Marks the shared backup and restore pages as running inside the replica wizard;
                // the availability-group pages are not flagged.
                ctrlReplicaStart.m_bReplica = true;
                ctrlBackupDbs.m_bReplica = true;
                ctrlBackupMgmt.m_bReplica = true;
                ctrlBackupTranLogs.m_bReplica = true;
                ctrlBackupDelOldBk.m_bReplica = true;
                ctrlBackupUptoMin.m_bReplica = true;
                ctrlAdvBackupSettings.m_bReplica = true;
                ctrlRstrVDiskNewDBName.m_bReplica = true;
                ctrlVerificationSettings.m_bReplica = true;

                // Step titles in display order; their sequence matches the page order in
                // mapControls below.
                List<string> stepList = new List<string>();
                stepList.Add(SMSQLResource.W_AGR_START);
                stepList.Add(SMSQLResource.W_AGR_TYP);
                stepList.Add(SMSQLResource.W_AGR_AG);
                stepList.Add(SMSQLResource.W_AGR_DB);
                stepList.Add(SMSQLResource.W_BACKUP_DBs);
                stepList.Add(SMSQLResource.W_BACK_MGMT);
                stepList.Add(SMSQLResource.W_BACKUP_TRANLOGS);
                stepList.Add(SMSQLResource.W_BACKUP_DEL_OLD);
                stepList.Add(SMSQLResource.W_BACKUP_UPTOMIN);
                stepList.Add(SMSQLResource.W_BACKUP_VERIFICATION);
                stepList.Add(SMSQLResource.W_BACKUP_VERSETTING);
                stepList.Add(SMSQLResource.W_AGR_REPLICA);
                stepList.Add(SMSQLResource.W_AGR_REP_PROP);
                stepList.Add(SMSQLResource.W_AGR_END); 
               
                InitializeWizard("SnapManager For SQL Server: AG Replica Wizard",
                    SMSQLResource.REPLICA_CLONE_WIZ_HEADER, stepList);

                // Maps each page key to its control for InitializeControls; Add throws if the same
                // key appears twice.
                Dictionary<string, Control> mapControls = new Dictionary<string, Control>();
                mapControls.Add(REPLICA_START, this.ctrlReplicaStart);
                mapControls.Add(REPLICA_TYPE, this.ctrlReplicaTypes);
                mapControls.Add(REPLICA_AG, this.ctrlAGSelect);
                mapControls.Add(REPLICA_DB, this.ctrlAGSelectDbs);
                mapControls.Add(BACKUP_DB, this.ctrlBackupDbs);
                mapControls.Add(BACKUP_MGMT, this.ctrlBackupMgmt);
                mapControls.Add(BACKUP_TLOGS, this.ctrlBackupTranLogs);
                mapControls.Add(BACKUP_DELETE, this.ctrlBackupDelOldBk);
                mapControls.Add(RETAIN_UTM, this.ctrlBackupUptoMin);
                mapControls.Add(ADV_CLONE_BKUP, this.ctrlAdvBackupSettings);
                mapControls.Add(CLONE_DBNAME, this.ctrlRstrVDiskNewDBName);
                mapControls.Add(BACKUP_VERIFY, this.ctrlVerificationSettings);
                mapControls.Add(REPLICA_SELECT, this.ctrlAddReplicas);
                mapControls.Add(REPLICA_PROPERTIES, this.ctrlRepProp);
                mapControls.Add(REPLICA_END, this.ctrlEnd);

                // Copies the agent's mount server and login settings into the restore data, where
                // PrepareRestore later reads them. The clone instance and database fields are
                // cleared because the agent is shared through the server node and may still hold
                // values from earlier use.
                m_RstData.m_strMountSvrName = m_Agent.m_Data.m_strMountSvrName;
                m_RstData.m_strMountLogin = m_Agent.m_Data.m_strMountLogin;
                m_RstData.m_strMountPasswd = m_Agent.m_Data.m_strMountPasswd;
                m_RstData.m_bMountNTAuth = m_Agent.m_Data.m_bMountNTAuth;
                m_Agent.m_Data.m_strCloneInst = String.Empty;
                m_Agent.m_Data.m_strCloneDb = String.Empty;


                InitializeControls(mapControls);
                // Looks up the start page in the base map filled by InitializeControls and casts
                // its Tag to the page metadata, so this call comes after registration.
                this.ShowWizardPage(base.m_mapControls[REPLICA_START].Tag as SMWzPageMetadata);
                // Runs last, so the Text it assigns is the form caption in effect once
                // construction ends.
                InitializeComponent();
            }
            catch (Exception e)
            {
                MessageBox.Show("An error occurred while launching the Clone Replica wizard. Details: " + e.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        /// <summary>
        /// Shows the wizard modally; ShowDialog returns only after the dialog closes.
        /// </summary>
        public void LoadWizard()
        {
            base.ShowDialog();
            btnNext.Select();
        }

        /// <summary>
        /// Returns true only if PreOnBackup succeeds and, when it leaves selected nodes, the
        /// follow-up parameter check also succeeds; any exception yields false. For example, if
        /// PreOnBackup succeeds with zero nodes, the &amp;&amp; short-circuits, the check is
        /// skipped and the result is true.
        /// </summary>
        public bool GetBackupStructure()
        {
            try
            {
                if (SMSQLBackUpHelper.PreOnBackup(ref m_Agent, ref m_BackupData, ref m_lstDBNodes, ref nSnapShot))
                {
                    // This call fills the snapshot, integrity-check and share-backup settings,
                    // either into the fields above or into m_BackupData through ref and out
                    // arguments.
                    if ((m_lstDBNodes.Count > 0) && (!(SMSQLBackUpHelper.CheckAndGetOtherBackupParmaters(ref bNoTruncated, ref bSnapshotSIF, ref bDelSIFSnapshot, ref fKeepSIFShot, ref bDBCCBefore, ref bDBCCAfter, m_BackupData.m_nBackType, m_BackupData.m_bLogBackupAfter, out bDelSIFSnapshotInExcess, ref m_BackupData.enBackupToShareOption, ref m_BackupData.m_bShDelLogs, ref m_BackupData.m_nShRetain, ref m_BackupData.m_fShRetainDays, ref m_BackupData.m_bShDayBasedRentention))))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        #region Button_Click
        /// <summary>
        /// Builds and launches the clone job. A status dialog from an earlier Finish is closed
        /// first, so only one is tied to this wizard. A failed backup gather or a null restore
        /// request ends the handler before a new dialog is created.
        /// </summary>
        private void btnFinish_Click(object sender, EventArgs e)
        {
            try
            {
                // Errors while closing the old dialog are ignored so that they cannot stop a new
                // launch.
                try
                {
                    if (m_pDlg != null)
                    {
                        m_pDlg.Close();
                        m_pDlg = null;
                    }
                }
                catch (Exception) { }
                
                if (!GetBackupStructure())
                {
                    return;
                }
                
                // do restore first
                SmSqlRestoreDbIn rstr = null;
                // Uses m_RstData as filled by the constructor and by Replica_handler, including
                // the new database name.
                rstr = SMSQLRestoreHelper.PrepareRestore(ref m_Agent, ref m_RstData, ref m_RstProvider, true);
                if (rstr == null)
                {
                    return;
                }

                m_pDlg = new SMSQLStatusDlg(m_Agent);
                m_pDlg.SetType(8u);
                // Gives the status dialog a reference back to this wizard.
                m_pDlg.m_Launch = this;
                // The clone fields are passed by reference, so the dialog works on the same
                // objects this wizard holds.
                m_pDlg.SetCloneStructure(ref m_htNewDBs, ref m_pbRecovery, ref m_lstNewInstances, ref m_Agent.m_Data.m_pVldList);
                // Converts backup-type codes to flags: type 1 gives the first flag and type 2 the
                // second, and any other value sets neither.
                m_pDlg.SetBackupStructure(ref m_Agent.m_Data.m_pDBs,
                    ref m_lstDBNodes, m_BackupData.m_bDelCmd, m_BackupData.m_bDelInExcess, nSnapShot, (m_BackupData.m_nBackType == 1),
                    m_BackupData.m_bBkVerify, m_BackupData.m_nBackType == 2, m_BackupData.m_nRetent,
                    m_BackupData.m_bNewUtm, m_BackupData.m_bUtmDays, m_BackupData.m_fUtmKeep);
                m_pDlg.SetBackupDataStructure2(m_BackupData.m_bLogBackupAfter, bDBCCBefore, bDBCCAfter,
                    bSnapshotSIF, fKeepSIFShot, bDelSIFSnapshot, bDelSIFSnapshotInExcess, bNoTruncated);
                // Without a mount directory in the backup data, the agent's default directory and
                // drive-letter preference apply. Otherwise the backup's directory is used and the
                // drive-letter option is forced off.
                if (String.IsNullOrEmpty(m_BackupData.m_strMountDir))
                {
                    m_pDlg.SetBackupDataMountPointDir(m_Agent.m_Data.m_bUseDrvLetterIfAvail, m_Agent.m_Data.m_strMountDir);
                }
                else
                {
                    m_pDlg.SetBackupDataMountPointDir(false, m_BackupData.m_strMountDir); // value will be m_BackupData.m_strMountDir
                }
                m_pDlg.SetBackupDataStructure4(m_BackupData.m_bUpdateMirror, m_BackupData.m_bVerifyMirrored);
                
                //set data
                m_pDlg.SetBackupDataStructure5(m_BackupData.m_bCopyOnlyBackup, m_BackupData.enBackupToShareOption, m_BackupData.m_bCopyOnlyLogBackup, m_BackupData.m_bShDelLogs, m_BackupData.m_nShRetain, m_BackupData.m_fShRetainDays, m_BackupData.m_bShDayBasedRentention);

                // Points the clone at the agent's current instance and clears any clone database
                // name before the dialog starts.
                m_Agent.m_Data.m_strCloneInst = m_Agent.m_Data.m_instName;
                m_Agent.m_Data.m_strCloneDb = String.Empty;

                //set the restore structure
                m_pDlg.SetCloneRestoreStructure(rstr);
                //set the archival struture
                m_pDlg.ArchiveInfo = m_BackupData.archiveInput;

                // launch status dialog
                m_pDlg.Show();
            }
            catch
            {
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
        }
        #endregion

        // do preliminary step checks here
        public bool Replica_handler()
        {
            try
            {
                // A null database list means no databases were found, so nothing can be selected
                // for cloning.
                if (m_Agent.m_Data.m_pDBs == null)
                {
                    MessageBox.Show("SnapManager for SQL Server failed to detect any Data WELDEFEN LUNs connected to this computer. Databases cannot be cloned. ", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                m_pCheck = 0;
                int nTotalDBs = 0;

                // Totals filegroups across all databases of every instance and resets each
                // database's nFederatedID to -1. For example, two databases with 2 and 3
                // filegroups give nTotalDBs = 5.
                for (long i = 0; i < m_Agent.m_Data.m_pDBs.cInstances; i++)
                {
                    int nFGcnt = 0;

                    for (long j = 0; j < m_Agent.m_Data.m_pDBs.pDbs[i].cDBs; j++)
                    {
                        nFGcnt += (int)m_Agent.m_Data.m_pDBs.pDbs[i].pDb[j].cFGs;
                        m_Agent.m_Data.m_pDBs.pDbs[i].pDb[j].nFederatedID = -1;
                    }
                    nTotalDBs += nFGcnt;
                }

                //Get selected databases from the SmTreeView   
                m_lstDBNodes = ctrlBackupDbs.treeBackup.GetSelectedDatabases();
                // The selection comes from the backup page's tree; an empty or null result stops
                // the wizard with a warning.
                if (m_lstDBNodes == null || m_lstDBNodes.Count == 0)
                {
                    MessageBox.Show(this, SMSQLResource.MSG_NOCLONEDBSEL, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                m_nSelected = m_lstDBNodes.Count;
                m_nServers = new int[m_nSelected];
                m_nDBs = new int[m_nSelected];

                // build server and db list
                int nSel = 0;
                m_lstSelDBs.Clear();
                m_htNewDBs.Clear();
                // Each selected node's Tag is an SMNode whose m_Data holds the database under
                // "DATA" and its indices under "ITEMDATA". The loop keeps the tree's order.
                // m_strNewDbName is overwritten on each pass, so selecting A then B leaves B.
                foreach (TreeNode tn in m_lstDBNodes)
                {
                    SmSqlDatabase db = ((tn.Tag as SMNode).m_Data["DATA"] as SmSqlDatabase);
                    m_lstSelDBs.Add(db.wszDbName);
                    m_RstData.m_strNewDbName = db.wszDbName;

                    ItemData ID = (ItemData)((tn.Tag as SMNode).m_Data["ITEMDATA"]);
                    m_nServers[nSel] = ID.m_nServer;
                    m_nDBs[nSel] = ID.m_nDb;

                    nSel++;
                }
            }
            catch (Exception) { }
            return true;
        }

        #region IContainer Members
        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not during
            // finalization.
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
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Text = "SMSQL Availability Group Replica Wizard";
        }
        #endregion
    }
}
