/*
 * Provides one wizard page, shared by the restore wizard and the clone wizard, where the user
 * picks the target SQL Server instance for each database; m_bClone selects which wizard and which
 * behaviour apply. The list lstDBs holds one row per database with three columns (database, source
 * instance, target instance), and the Browse button writes a chosen instance into the target
 * column of every row or of one selected row. The page is used in this order: construction, then
 * Initialize (m_bClone must already be set), then the Load event, which fills the list, then
 * OnActivatePage each time the page is shown. OnActivatePage takes m_RstData and m_RstProvider
 * from the active wizard and refreshes the list. ActionNext validates the target, copies each
 * row's target into the backup set's per-vdisk new-instance array, and chooses the next page from
 * the DBCC result and the clone type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SMUIBaseLib;
using SMSQLClientCommon;
using SMSQLUISnapIn.Resources;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
	public class SMSQLWzRstrTargetServer : System.Windows.Forms.UserControl, ISMWizardPage
	{
        /// <summary>
        /// Stores the agent, builds the controls, and puts an SMWzPageMetadata in Tag; ActionNext,
        /// ActionBack and IsNextSet cast Tag back to read this page's panel and its neighbour
        /// pages, so Tag must keep holding that metadata.
        /// </summary>
        public SMSQLWzRstrTargetServer(SMSQLAgent sqlAgent)
		{
            m_Agent = sqlAgent;
			// Needed for designer support.
			InitializeComponent();
            SMWzPageMetadata pageData = new SMWzPageMetadata( this );
            this.Tag = pageData;
		}
        #region Public Variables

        public SMSQLAgent m_Agent;
        public SMSQLRstrWiz m_Wizard;
        public SMSQLCloneWiz m_CWizard;
        /// <summary>
        /// Chooses clone or restore behaviour throughout the page; it has to be set before
        /// Initialize runs, because Initialize uses it to decide whether m_CWizard or m_Wizard is
        /// filled, and the other field stays null.
        /// </summary>
        public bool m_bClone = false;
        /// <summary>
        /// Restore settings taken from the active wizard in OnActivatePage; ActionNext writes the
        /// mount flag, the target server, the drive-letter choice and the mount directory into this
        /// object.
        /// </summary>
        public SMSQLRestoreData m_RstData;
        /// <summary>
        /// Holds the backup data set and the instance, database, filegroup and full-backup indexes
        /// that BuildDatabaseList, UpdateDatabaseList and ActionNext follow to reach the per-vdisk
        /// arrays.
        /// </summary>
        public SMSQLRestoreProvider m_RstProvider;
        /// <summary>
        /// Last instance returned by the browse dialog; UpdateColumns copies this value into the
        /// target column.
        /// </summary>
        public string m_strNewServer;
        /// <summary>
        /// Credentials and authentication choice from the browse dialog, kept on the page and also
        /// copied into m_RstData for the clone checks in ActionNext.
        /// </summary>
        public string m_strResMountLogin;
        public string m_strResMountPasswd;
        public bool m_bResMountAuth;

        /// <summary>
        /// Wizard host set by Initialize; navigation calls AddtoWizard and ShowWizardPage on it.
        /// </summary>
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

        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.Label lblRestoreServer;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDB;
        private System.Windows.Forms.DataGridViewTextBoxColumn colServer;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRestoreto;
        /// <summary>
        /// Each row carries the database name as SubItems[0], the source instance as SubItems[1]
        /// and the target instance as SubItems[2]; several methods read SubItems[2] without
        /// checking the count, so every row must be added with exactly two extra subitems.
        /// </summary>
        private System.Windows.Forms.ListView lstDBs;
        private System.Windows.Forms.ColumnHeader colDatabase;
        private System.Windows.Forms.ColumnHeader colSQLServer;
        private System.Windows.Forms.ColumnHeader colRestoreServer;
        private System.Windows.Forms.TextBox textMountDir;
        private System.Windows.Forms.Label labelMPDirDes;
        private System.Windows.Forms.GroupBox groupBoxLUNAccess;
        private System.Windows.Forms.RadioButton radioButtonDrvLetter;
        private System.Windows.Forms.RadioButton radioButtonMP;

        #region ISMWizardPage Members

        /// <summary>
        /// Returns a different resource key in clone mode than in restore mode, so the wizard can
        /// identify this page under either flow.
        /// </summary>
        public string NavigationID
        {
            get
            {
                if (m_bClone) return SMSQLResource.W_CLONE_SERVER;
                return SMSQLResource.W_RSTR_TARGET_SERVER;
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
        /// Appends one row per database tree node held by the clone wizard, reading the database
        /// from the node's SMNode "DATA" entry and the server from the parent node's entry. The row
        /// Tag is the index into m_lstDBNodes. The list is not cleared first, so callers only use
        /// this when the list is empty. An exception stops the loop quietly and keeps the rows
        /// added up to that point.
        /// </summary>
        public void BuildCloneDBList()
        {
            try
            {
                for (int index = 0; index < m_CWizard.m_lstDBNodes.Count; index++)
                {
                    SmSqlDatabase dbObj = (m_CWizard.m_lstDBNodes[index].Tag as SMNode).m_Data["DATA"] as SmSqlDatabase;
                    SmSqlDatabases dbsObj = (m_CWizard.m_lstDBNodes[index].Parent.Tag as SMNode).m_Data["DATA"] as SmSqlDatabases;

                    ListViewItem item = lstDBs.Items.Add(dbObj.wszDbName);
                    item.ImageIndex = 3;
                    item.Tag = index;
                    // The same server goes into both the source column and the target column, so
                    // each target defaults to its source instance until the user browses.
                    item.SubItems.Add(dbsObj.wszServer);
                    item.SubItems.Add(dbsObj.wszServer);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rebuilds the list from the selected entries of the by-vdisk set that the provider's five
        /// indexes point to; the row Tag is the index i into the vdisk arrays. Nothing here catches
        /// exceptions, so a bad index reaches the caller, and OnActivatePage, Load and
        /// UpdateDatabaseList each wrap the call.
        /// </summary>
        public void BuildDatabaseList()
        {
            lstDBs.Items.Clear();

            SmSqlDataSetByVdisk pVDiskSet = m_RstProvider.m_pDataSet.pDBsSet[m_RstProvider.m_nInstanceIndex].pDbSet[m_RstProvider.m_nDbIndex].pFGSet[m_RstProvider.m_nFileGroupIndex].pFullSet[m_RstProvider.m_nFullBkIndex].pByVdiskSet;
            // A full backup without a by-vdisk set leaves the list empty after the Clear above.
            if (pVDiskSet != null)
            {
                string strDb, strInst;
                for (int i = 0; i < pVDiskSet.cByVdiskDbs; i++)
                {
                    if (pVDiskSet.pbSelected[i])
                    {
                        // Formatting with "{0}" turns a null name or instance into an empty
                        // string, so the row text is never null.
                        strDb = string.Format("{0}", pVDiskSet.ppwszDbName[i]);
                        strInst = string.Format("{0}", pVDiskSet.ppwszInstance[i]);
                        ListViewItem item = lstDBs.Items.Add(strDb);
                        item.ImageIndex = 3;
                        item.Tag = i;
                        item.SubItems.Add(strInst);
                        item.SubItems.Add(strInst);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the target box only while it is empty, so a value the user already chose survives
        /// when the page is shown again. The default is the local machine name, replaced by the
        /// first row's source instance when that cell exists and has text. For example, a first row
        /// of "Sales | HOSTA\INST1 | HOSTA\INST1" sets the box to "HOSTA\INST1". The mount-point
        /// controls are then loaded for that instance, and any exception is ignored.
        /// </summary>
        public void InitializeTarget()
        {
            try
            {
                if ((txtServer == null) || (!string.IsNullOrEmpty(txtServer.Text))) return;

                string defServer = System.Environment.MachineName;
                if ((lstDBs.Items != null) &&
                    (lstDBs.Items.Count > 0) &&
                    (lstDBs.Items[0] != null) &&
                    (lstDBs.Items[0].SubItems != null) &&
                    (lstDBs.Items[0].SubItems.Count >= 3) &&
                    (lstDBs.Items[0].SubItems[1] != null) &&
                    (!string.IsNullOrEmpty(lstDBs.Items[0].SubItems[1].Text)))
                {
                    defServer = lstDBs.Items[0].SubItems[1].Text;
                }
                txtServer.Text = defServer;

                DisplayTargetServerMountPointSetting(defServer);
            }
            catch (Exception)
            {
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs each time the page becomes current. In clone mode it copies the provider and the
        /// restore data from the clone wizard and then fills or refreshes the list. A backup-set
        /// clone builds the list when it is empty and otherwise reconciles it with
        /// UpdateDatabaseList. Other clone types build the list from tree nodes or let the clone
        /// wizard update it, and then record the first row's database and source instance as the
        /// clone source in the agent data. In restore mode the list is rebuilt only when the
        /// restore tree has flagged a change of target server.
        /// </summary>
        public void OnActivatePage()
        {
            try
            {
                if (m_bClone)
                {
                    m_RstProvider = m_CWizard.m_RstProvider;
                    m_RstData = m_CWizard.m_RstData;

                    if( m_CWizard.m_nCloneType == EnumCloneType.CloneBkSetDB )
                    {
                        if (( lstDBs.Items != null ) && (lstDBs.Items.Count <= 0))
                            BuildDatabaseList();
                        else
                            UpdateDatabaseList();
                    }
                    else
                    {
                        bool bListEmpty = ((lstDBs.Items != null) && (lstDBs.Items.Count <= 0));
                        if( bListEmpty )
                        {
                            BuildCloneDBList();
                        }
                        else
                        {
                            m_CWizard.UpdateCloneDBList(lstDBs, true);
                        }

                        // Reads row 0 without checking the count, so an empty list throws here and
                        // the error handler below reports the failure.
                        m_Agent.m_Data.m_strCloneDb = lstDBs.Items[0].Text;
                        m_Agent.m_Data.m_strCloneInst = lstDBs.Items[0].SubItems[1].Text;
                    }
                    // Only clone mode sets the default target; in restore mode the box keeps
                    // whatever the user set.
                    InitializeTarget();
                }
                else
                {
                    m_RstProvider = m_Wizard.m_RstProvider;
                    m_RstData = m_Wizard.m_RstData;

                    // The flag is cleared right after the rebuild, so the list, and the targets
                    // the user assigned, are rebuilt only once for each change made on the tree
                    // page.
                    if (m_Wizard.ctrlRstrDBs.treeRestore.m_bTargetServerChange)
                    {
                        BuildDatabaseList();
                        m_Wizard.ctrlRstrDBs.treeRestore.m_bTargetServerChange = false;
                    }
                }
            }
            catch (Exception e)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while initializing target SQL Server instance options for clone/restore.",
                    e, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while initializing target SQL Server instance options for clone/restore.",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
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
        /// Keeps the wizard host and casts it to the wizard type that matches m_bClone; the "as"
        /// cast leaves the field null if the host is of another type.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            if (m_bClone)
            {
                m_CWizard = m_smWz as SMSQLCloneWiz;
            }
            else
            {
                m_Wizard = m_smWz as SMSQLRstrWiz;
            }
        }

        /// <summary>
        /// Validates the page and moves forward. Clone mode requires a mount directory and checks
        /// the alternative server and the mount point. Restore mode runs the cluster check. Any
        /// failed check returns early, so the user stays on this page. The targets are then
        /// recorded, and the next page is added by the DBCC result. An exception shows an error and
        /// also keeps the user here.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                // Database mounting is tied to clone mode: a clone mounts, a restore does not.
                m_RstData.m_bMountDb = m_bClone;
                if (m_RstData.m_bMountDb)
                {
                    // A blank or whitespace-only box leaves the previously stored target server
                    // unchanged.
                    if (txtServer.Text.Trim() != string.Empty)
                    {
                        m_RstData.m_strNewServer = txtServer.Text;
                    }

                    if (radioButtonDrvLetter.Checked)
                    {
                        m_RstData.m_bUseDrvAvail = true;
                    }
                    else
                    {
                        m_RstData.m_bUseDrvAvail = false;
                    }
                    // A mount directory is required in both LUN access modes, because according to
                    // the message it is the fallback when no drive letter is free.
                    if (string.IsNullOrEmpty(textMountDir.Text))
                    {
                        if (radioButtonDrvLetter.Checked)
                        {
                            MessageBox.Show("Please specify mount point directory even if drive letter is selected. The mount point directory will be used if there is no available drive letter.", SMSQLResource.MSG_TITLE,
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        else
                        {
                            MessageBox.Show("Please specify mount point directory.", SMSQLResource.MSG_TITLE,
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }

                        return;
                    }
                    else
                    {
                        m_RstData.m_strMountDirOnNewServer = textMountDir.Text.Trim();
                        // When a clone wizard exists, the alternative server is first verified
                        // with the credentials captured by the browse dialog and the drive-letter
                        // choice, and then the mount directory is validated on that server; either
                        // failure returns and keeps the page open.
                        if (m_CWizard != null && m_CWizard.m_RstData != null)
                        {
                            if (m_CWizard.m_Agent.VerifyRestoreToAlternative2(m_CWizard.m_RstData.m_strNewServer, m_CWizard.m_RstData.m_bResMountAuth,
                                m_CWizard.m_RstData.m_strMountLogin, m_CWizard.m_RstData.m_strMountPasswd, m_RstData.m_bUseDrvAvail))
                            {
                                if (!m_CWizard.m_Agent.ValidateMountPoint(m_CWizard.m_RstData.m_strNewServer, m_RstData.m_strMountDirOnNewServer))
                                {
                                    return;
                                }
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Restore mode runs only the cluster check; false means the user declined at
                    // the second prompt.
                    if (!CheckTargetForCluster())
                    {
                        return;
                    }
                }

                SMSQLRestoreProvider rstProvider = m_RstProvider;
                // DBCC_FAILED stays the result when the targets come from the list below, so a
                // CloneProdDB or CloneOfClonedDB clone falls through to the verification page.
                EnumDBCCResult dbccResult = EnumDBCCResult.DBCC_FAILED;
                if (m_CWizard != null)
                {
                    // Cleared so that repeated Next clicks do not pile up duplicate target
                    // instances.
                    m_CWizard.m_lstNewInstances.Clear();
                }
                bool bInstancesFromList = false;
                if ((m_bClone) && (m_CWizard != null))
                {
                    if ((m_CWizard.m_nCloneType == EnumCloneType.CloneProdDB) || (m_CWizard.m_nCloneType == EnumCloneType.CloneOfClonedDB))
                    {
                        // Every row's target is added; m_strNewServer ends up holding the last
                        // row's target. For example, two rows targeting "HOSTB\I1" and "HOSTC\I2"
                        // leave "HOSTC\I2".
                        for (int iLoop = 0; iLoop < lstDBs.Items.Count; iLoop++)
                        {
                            m_RstData.m_strNewServer = lstDBs.Items[iLoop].SubItems[2].Text;
                            m_CWizard.m_lstNewInstances.Add(lstDBs.Items[iLoop].SubItems[2].Text);
                        }
                        bInstancesFromList = true;
                    }
                }

                // Backup-set path: reads the DBCC state of the selected full backup and fills the
                // per-vdisk new-instance array from the list.
                if (!bInstancesFromList)
                {
                    dbccResult = rstProvider.m_pDataSet.pDBsSet[rstProvider.m_nInstanceIndex].pDbSet[rstProvider.m_nDbIndex].pFGSet[rstProvider.m_nFileGroupIndex].pFullSet[rstProvider.m_nFullBkIndex].nDBCC;

                    SmSqlDataSetByVdisk pVDiskSet = m_RstProvider.m_pDataSet.pDBsSet[m_RstProvider.m_nInstanceIndex].pDbSet[m_RstProvider.m_nDbIndex].pFGSet[m_RstProvider.m_nFileGroupIndex].pFullSet[m_RstProvider.m_nFullBkIndex].pByVdiskSet;
                    if ((pVDiskSet != null) && (pVDiskSet.pbSelected != null) && (pVDiskSet.pbSelected.Length > 0))
                    {
                        // For an archive restore the flag starts false and is set true below as
                        // soon as any selected database's target host differs from its source
                        // host.
                        if (m_RstData.m_bArchieve == true)
                        {
                            //By default we are assuming its not a restore to other server
                            m_RstData.m_bRestoreFromOtherServer = false;
                        }
                        for (int i = 0; i < pVDiskSet.pbSelected.Length; i++)
                        {
                            if (pVDiskSet.pbSelected[i])
                            {
                                // Looks up the row that matches this database and source instance
                                // and takes its target; when no row matches, the source instance
                                // itself is stored.
                                pVDiskSet.ppwszNewInstance[i] = GetTargetInstance(pVDiskSet.ppwszDbName[i], pVDiskSet.ppwszInstance[i]);
                                if (!(string.IsNullOrEmpty(pVDiskSet.ppwszNewInstance[i])))
                                {
                                    if (m_RstData != null)
                                    {
                                        m_RstData.m_strNewServer = pVDiskSet.ppwszNewInstance[i];
                                        if ((m_bClone) && (m_CWizard != null) && (m_CWizard.m_nCloneType == EnumCloneType.CloneBkSetDB))
                                        {
                                            m_CWizard.m_lstNewInstances.Add(pVDiskSet.ppwszNewInstance[i]);
                                        }
                                        // A restore of a backup taken on this same server checks
                                        // that the target's host root matches the agent's server
                                        // host root, compared case-insensitively; on a mismatch
                                        // the user is warned, and any answer other than Yes
                                        // returns without moving on.
                                        if ((!m_bClone) && (!m_RstData.m_bRestoreFromOtherServer))
                                        {
                                            SmSqlSrvName srvNameNew = new SmSqlSrvName(m_RstData.m_strNewServer);
                                            SmSqlSrvName srvNameOld = new SmSqlSrvName(m_Agent.m_Data.m_strServerName);

                                            string strNewHostname = srvNameNew.GetHostRoot();
                                            string strOldHostname = srvNameOld.GetHostRoot();
                                            if (string.Compare(strNewHostname, strOldHostname, true) != 0)
                                            {
                                                string strMsg = string.Format("SnapManager does not support restore to remote server '{0}' unless you are restoring a backup created from a different server or restoring to alternate location. You can clone databases to a remote target instead. Restore might fail if you choose to continue. Do you still want to continue the restore? ", strNewHostname);
                                                string strCptn = SMSQLResources.MSG_TITLE;
                                                System.Windows.Forms.DialogResult dlgRt = MessageBox.Show(strMsg,
                                                    strCptn, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                                                if (dlgRt != DialogResult.Yes)
                                                    return;
                                            }
                                        }
                                    }
                                }
                                // Uses the stored source and target instance strings of this
                                // entry, independent of the remote-host prompt above.
                                if (m_RstData.m_bArchieve == true)
                                {
                                    //check if its a restore to other server
                                    SmSqlSrvName srvNameOld = new SmSqlSrvName(pVDiskSet.ppwszInstance[i]);
                                    SmSqlSrvName srvNameNew = new SmSqlSrvName(pVDiskSet.ppwszNewInstance[i]);
                                    if (string.Compare(srvNameOld.GetHostRoot(), srvNameNew.GetHostRoot(), true) != 0)
                                    {
                                        m_RstData.m_bRestoreFromOtherServer = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // Hides this page's panel before the next page is added.
                SMWzPageMetadata pageData = (this.Tag as SMWzPageMetadata);
                pageData.m_panelCurrent.Visible = false;
                if (m_bClone)
                {
                    // In clone mode a consistent or checked backup goes to restore settings;
                    // otherwise production and clone-of-clone sources go to verification and
                    // backup-set clones go to restore settings.
                    switch (dbccResult)
                    {
                        case EnumDBCCResult.DBCC_BACKUP_CONSISTENT:
                        case EnumDBCCResult.DBCC_CHECKED:
                            m_smWz.AddtoWizard(this, m_CWizard.ctrlRestoreSettings);
                            break;
                        default:
                            switch (m_CWizard.m_nCloneType)
                            {
                                case EnumCloneType.CloneProdDB:
                                case EnumCloneType.CloneOfClonedDB:
                                    m_smWz.AddtoWizard(this, m_CWizard.ctrlVerification);
                                    break;
                                default:
                                    m_smWz.AddtoWizard(this, m_CWizard.ctrlRestoreSettings);
                                    break;
                            }
                            break;
                    }
                }
                else
                {
                    // In restore mode a consistent or checked backup skips verification; any other
                    // DBCC state, including the DBCC_FAILED default, goes to the verification
                    // page.
                    switch (dbccResult)
                    {
                        case EnumDBCCResult.DBCC_BACKUP_CONSISTENT:
                        case EnumDBCCResult.DBCC_CHECKED:
                            m_smWz.AddtoWizard(this, m_Wizard.ctrlRestoreSettings);
                            break;
                        default:
                            m_smWz.AddtoWizard(this, m_Wizard.ctrlVerification);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                string message = "An Error occurred loading the Configuration data. Please try restarting the Wizard.\nDetails : " + e.Message;
                MessageBox.Show(message, SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Finds the target for a database by matching the database and source columns
        /// case-insensitively and returns the target column. For example, ("Sales", "hosta\i1")
        /// against a row "SALES | HOSTA\I1 | HOSTB\I2" returns "HOSTB\I2". A null instance is
        /// treated as empty. An empty database name is reported and the instance is returned. No
        /// match, or an exception, also returns the instance.
        /// </summary>
        public string GetTargetInstance(string strDatabase, string strInstance)
        {
            try
            {
                if (strInstance == null) strInstance = string.Empty;
                if (string.IsNullOrEmpty(strDatabase))
                {
                    SMSQLErrorHandler.ProcessSmSqlException("An Error occured while retrieving the target SQL Server instance.\nError: The database name is null/empty.",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return strInstance;
                }

                string strDbSource, strSqlInstSource;

                for (int iLoop = 0; iLoop < lstDBs.Items.Count; iLoop++ )
                {
                    // Null cell texts are replaced with empty strings below so that ToLower cannot
                    // throw on them.
                    strDbSource = lstDBs.Items[iLoop].SubItems[0].Text;
                    strSqlInstSource = lstDBs.Items[iLoop].SubItems[1].Text;

                    if (strDbSource == null) strDbSource = string.Empty;
                    if (strSqlInstSource == null) strSqlInstSource = string.Empty;

                    if ((strDatabase.ToLower() == strDbSource.ToLower()) && (strInstance.ToLower() == strSqlInstSource.ToLower()))
                    {
                        return lstDBs.Items[iLoop].SubItems[2].Text;
                    }
                }
                return strInstance;
            }
            catch (Exception e)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while determining the target SQL Server instance.",
                    e, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return strInstance;
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while determining the target SQL Server instance.",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return strInstance;
            }
        }

        /// <summary>
        /// Applies only when the agent data marks a clustered (MSCS) setup; otherwise it returns
        /// true. The stored target, unless it is the by-vdisk original-name key, and each row's
        /// target are expanded by GetFullInstanceName and compared case-insensitively with the
        /// agent's instance. On a mismatch the user is asked to switch to that instance. Yes
        /// rewrites the stored target, the text box and every row's target. No leads to a second
        /// prompt, where Yes continues with the targets unchanged and No returns false. Exceptions
        /// are reported and return true, so they do not block the wizard.
        /// </summary>
        public bool CheckTargetForCluster()
        {
            try
            {
                if (!m_Agent.m_Data.m_bMSCS) return true;

                bool bInstanceMismatch = false;
                string vInstanceName;

                if (m_RstData.m_strNewServer != SMSQLKeyStrings.SERVER_ORIGNAME_BYVDISK)
                {
                    vInstanceName = m_RstData.m_strNewServer;
                    m_Agent.GetFullInstanceName(ref vInstanceName, m_RstData.m_strNewServer);
                    // An empty agent instance name means there is nothing to compare against, so
                    // no mismatch is recorded.
                    if ((!string.IsNullOrEmpty(m_Agent.m_strInstance)) && (vInstanceName.ToLower() != m_Agent.m_strInstance.ToLower()))
                    {
                        bInstanceMismatch = true;
                    }
                }

                string instanceGrid;
                for (int iLoop = 0; iLoop < lstDBs.Items.Count; iLoop++)
                {
                    instanceGrid = lstDBs.Items[iLoop].SubItems[2].Text;
                    // Rows without a target, or whose target is the original-name key, are kept as
                    // they are and skipped.
                    if ((string.IsNullOrEmpty(instanceGrid)) || (instanceGrid == SMSQLKeyStrings.SERVER_ORIGNAME_BYVDISK))
                        continue;

                    vInstanceName = instanceGrid;
                    m_Agent.GetFullInstanceName(ref vInstanceName, instanceGrid);
                    if ((!string.IsNullOrEmpty(m_Agent.m_strInstance)) && (vInstanceName.ToLower() != m_Agent.m_strInstance.ToLower()))
                    {
                        bInstanceMismatch = true;
                    }
                }

                if (!bInstanceMismatch)
                {
                    return true;
                }
                string strMessage = string.Empty;

                strMessage = string.Format("Warning: You should only specify the SQL virtual server instance [{0}] as Restore to Server.\n\nDo you want to restore the selected backup to SQL Server instance [{1}]?", m_Agent.m_strInstance, m_Agent.m_strInstance);
                if (MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    strMessage = "Warning: The restore will fail if you proceed further.\nDo you still wish to proceed further ?";
                    System.Windows.Forms.DialogResult rt = MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                    if (rt == DialogResult.Yes)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                // Accepting the switch rewrites all targets, so GetTargetInstance later returns
                // the virtual instance for every database.
                m_RstData.m_strNewServer = m_Agent.m_strInstance;
                txtServer.Text = m_Agent.m_strInstance;

                // Each row's target is set to the virtual instance.
                for (int iLoop = 0; iLoop < lstDBs.Items.Count; iLoop++)
                {
                    lstDBs.Items[iLoop].SubItems[2].Text = m_Agent.m_strInstance;
                }
                return true;
            }
            catch (Exception e)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while checking if the target SQL Server instance is valid.\nPlease make sure that the target SQL Server Instance specified is valid for restore operation.",
                    e, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return true;
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while checking if the target SQL Server instance is valid.\nPlease make sure that the target SQL Server Instance specified is valid for restore operation.",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return true;
            }
        }
      
        /// <summary>
        /// Hides this page and shows the previous page recorded in the page metadata.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata pageData = (this.Tag as SMWzPageMetadata);
            pageData.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(pageData.m_wzPrev);
        }        

        /// <summary>
        /// Cancel and Finish are always allowed from this page.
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
        /// True only when the page metadata exists and names a next page.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMWzPageMetadata pageData = (this.Tag as SMWzPageMetadata);
                if (pageData == null) return false;
                if (pageData.m_wzNext == null) return false;
                return true;
            }
        }

        /// <summary>
        /// Opens the compiled help file at a topic that depends on whether the page serves the
        /// clone flow or the restore flow.
        /// </summary>
        public void ActionHelp()
        {
            string strHelpFile = "GUID-BAEAEEE5-2FBB-4F8B-943A-0D982684D3B4.html";
            if (m_bClone)
            {
                strHelpFile = "GUID-1E16E4C1-0580-4658-AFFE-17725146F560.html";
            }
            Help.ShowHelp(this, "SnapMgrSql.chm", strHelpFile);
        }

        #endregion

        private void chlAlternateLocation_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the message only when there are no rows to select; cancelling the browse dialog
        /// still counts as success and shows nothing.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (!AssignByVDiskRestoreInstance())
            {
                MessageBox.Show("Invalid selection.", SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
        }

        /// <summary>
        /// Returns the first row's target column, or an empty string when the list is empty or the
        /// cell is missing; SelectRestoreToServer uses it to preselect the dialog.
        /// </summary>
        public string GetDefaultRestoreToTarget()
        {
            try
            {
                if (lstDBs.Items.Count <= 0) return string.Empty;
                if ((lstDBs.Items[0].SubItems.Count >= 3) &&
                    (lstDBs.Items[0].SubItems[2] != null))
                    return lstDBs.Items[0].SubItems[2].Text;

                return string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Opens the server browse dialog limited to local instances unless databases are being
        /// mounted, and preselects the first row's target. After OK in clone mode, the chosen
        /// server is verified with the dialog's authentication choice and credentials, and a
        /// failure returns false with nothing changed. Otherwise the server and the credentials are
        /// stored on the page and in m_RstData, and the mount-point controls are reloaded. Cancel
        /// returns false.
        /// </summary>
        public bool SelectRestoreToServer()
        {
            SMSQLBrowseServerDlg dlg = new SMSQLBrowseServerDlg();
            dlg.m_bMountDB = m_RstData.m_bMountDb;
            dlg.m_bLocalOnly = !(dlg.m_bMountDB);
            dlg.m_strServer = GetDefaultRestoreToTarget();
            dlg.m_bForRestoreOnly = true;
            dlg.m_Agent = m_Agent;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                if (m_RstData.m_bMountDb &&
                    m_CWizard != null &&
                    m_CWizard.m_RstData != null &&
                    !m_CWizard.m_Agent.VerifyRestoreToAlternative(dlg.m_strServer, dlg.ctrlServer.rdNTAuth.Checked, dlg.ctrlServer.m_strLogin, dlg.ctrlServer.m_strPasswd))
                {
                    return false;
                }

                m_strNewServer = dlg.m_strServer;
                txtServer.Text = dlg.m_strServer;

                m_strResMountLogin = dlg.ctrlServer.m_strLogin;
                m_strResMountPasswd = dlg.ctrlServer.m_strPasswd;
                m_bResMountAuth = dlg.ctrlServer.rdNTAuth.Checked;

                m_RstData.m_bResMountAuth = dlg.ctrlServer.rdNTAuth.Checked;
                m_RstData.m_strMountLogin = dlg.ctrlServer.m_strLogin;
                m_RstData.m_strMountPasswd = dlg.ctrlServer.m_strPasswd;

                DisplayTargetServerMountPointSetting(m_strNewServer);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Selects every row when none is highlighted, so the browse result then applies to all
        /// rows; it fails only when the list is empty. After a successful browse, the target column
        /// is updated for all rows, or only for the first selected row. It returns true even if the
        /// dialog was cancelled.
        /// </summary>
        public bool AssignByVDiskRestoreInstance()
        {
            bool bAllSame = false;
            if (lstDBs.SelectedItems.Count <= 0)
            {
                for (int i = 0; i < lstDBs.Items.Count; i++)
                {
                    lstDBs.Items[i].Selected = true;
                }
            }
            if (lstDBs.SelectedItems.Count <= 0)
            {
                MessageBox.Show("Please highlight at least one of the databases from the list, then specify the destination server name.", SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            // For example, three rows with all three selected update every target, while two of
            // three selected update only the first selected row.
            if (lstDBs.SelectedItems.Count == lstDBs.Items.Count) bAllSame = true;

            if (SelectRestoreToServer())
            {
                UpdateColumns(bAllSame);
            }
            return true;
        }

        /// <summary>
        /// Writes m_strNewServer into the target column from iBegin up to iEnd (exclusive); when
        /// not all rows are covered, the range is the single row at the first selected item's
        /// index. An empty selection in that case shows a prompt and changes nothing.
        /// </summary>
        public void UpdateColumns(bool bAllSame)
        {
            try
            {
                int iBegin = 0;
                int iEnd = lstDBs.Items.Count;

                if (!bAllSame)
                {
                    if (lstDBs.SelectedItems.Count == 0)
                    {
                        MessageBox.Show("Please select a database", SMSQLResource.MSG_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    iBegin = lstDBs.SelectedItems[0].Index;
                    iEnd = iBegin + 1;
                }

                for (int index = iBegin; index < iEnd; index++)
                {
                    lstDBs.Items[index].SubItems[2].Text = m_strNewServer;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("An error occurred while updating information. Details: " +
                    e.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows the clicked row's target instance in the text box; the first selected item is used
        /// when several are selected.
        /// </summary>
        private void lstDBs_Click(object sender, EventArgs e)
        {
            if (lstDBs.SelectedItems.Count > 0)
            {
                txtServer.Text = lstDBs.SelectedItems[0].SubItems[2].Text;
            }
        }

        /// <summary>
        /// In clone mode, relabels the page for cloning, sets the clone wizard's mount flag, and
        /// builds the list from tree nodes for production and clone-of-clone sources or from the
        /// backup set otherwise. In restore mode the mount-point controls are hidden, because
        /// ActionNext only reads them when cloning.
        /// </summary>
        private void SMSQLWzRstrTargetServer_Load(object sender, EventArgs e)
        {
            try
            {
                if (m_bClone)
                {
                    lblRestoreServer.Text = "Clone to &Server (instance):";
                    lblInfo.Text = "\n\n\nSpecify the target SQL Server instance for clone.";

                    if (m_CWizard.m_RstData != null)
                    {
                        m_CWizard.m_RstData.m_bMountDb = true;
                    }

                    m_RstProvider = m_CWizard.m_RstProvider;
                    if ((m_CWizard.m_nCloneType == EnumCloneType.CloneProdDB) || (m_CWizard.m_nCloneType == EnumCloneType.CloneOfClonedDB))
                    {
                        BuildCloneDBList();
                    }
                    else
                    {
                        BuildDatabaseList();
                    }
                }
                else
                {
                    groupBoxLUNAccess.Visible = false;
                    labelMPDirDes.Visible = false;
                    textMountDir.Visible = false;

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while loading data. Details: " + ex.Message, 
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);               
            }
        }

        /// <summary>
        /// Reconciles the list with the current vdisk selection and rebuilds it at the first
        /// mismatch: a selected database with no row, or a row for a database that is no longer
        /// selected. When everything matches, the rows and the targets the user assigned are kept.
        /// The indexes come from the active wizard's provider. Exceptions are ignored.
        /// </summary>
        public void UpdateDatabaseList()
        {
            try
            {
                SmSqlDataSetByVdisk pVDiskSet = null;
                if (m_bClone)
                {
                    pVDiskSet = m_RstProvider.m_pDataSet.pDBsSet[m_CWizard.m_RstProvider.m_nInstanceIndex].pDbSet[m_CWizard.m_RstProvider.m_nDbIndex].pFGSet[m_CWizard.m_RstProvider.m_nFileGroupIndex].pFullSet[m_CWizard.m_RstProvider.m_nFullBkIndex].pByVdiskSet;
                }
                else
                {
                    pVDiskSet = m_RstProvider.m_pDataSet.pDBsSet[m_Wizard.m_RstProvider.m_nInstanceIndex].pDbSet[m_Wizard.m_RstProvider.m_nDbIndex].pFGSet[m_Wizard.m_RstProvider.m_nFileGroupIndex].pFullSet[m_Wizard.m_RstProvider.m_nFullBkIndex].pByVdiskSet;
                }

                bool bRebuild = false;

                if (pVDiskSet == null) return;

                string strDb = string.Empty, strInst = string.Empty;
                for (int i = 0; i < pVDiskSet.cByVdiskDbs; i++)
                {
                    strDb = pVDiskSet.ppwszDbName[i];
                    strInst = pVDiskSet.ppwszInstance[i];
                    // Returns the list row for this instance and database, or null when there is
                    // none; null combined with the selection flag decides whether a rebuild is
                    // needed.
                    ListViewItem item = SMSQLCloneWiz.IsDatabaseSelectedEx(strInst, strDb, lstDBs);
                    if (!(pVDiskSet.pbSelected[i]))
                    {
                        if (item != null)
                        {
                            bRebuild = true;
                            break;
                        }
                    }
                    else
                    {
                        if (item == null)
                        {
                            bRebuild = true;
                            break;
                        }
                    }
                }

                if (bRebuild)
                {
                    BuildDatabaseList();
                }

            }
            catch (Exception e)
            {
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each radio handler acts only when its own button becomes checked: the drive-letter
        /// choice disables the mount-directory box and the mount-point choice enables it.
        /// </summary>
        private void radioButtonDrvLetter_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonDrvLetter.Checked)
            {
                textMountDir.Enabled = false;
            }
        }

        private void radioButtonMP_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonMP.Checked)
            {
                textMountDir.Enabled = true;
            }
        }

        /// <summary>
        /// Asks the agent for the mount-point settings stored for the given instance, then checks
        /// the drive-letter option when a drive is reported available and the mount-point option
        /// otherwise, and shows the stored path. The host name is passed through a local copy, so
        /// the caller's string is not changed.
        /// </summary>
        private void DisplayTargetServerMountPointSetting(string strSqlServerInstance)
        {
            string hostName = strSqlServerInstance;
            string mountPointPath = string.Empty;
            bool driveAvailable = true;
            m_Agent.GetMountPointRegSettingsEx(ref hostName, ref mountPointPath, ref driveAvailable, true);

            if (driveAvailable)
            {
                radioButtonDrvLetter.Checked = true;
                textMountDir.Enabled = false;
            }
            else
            {
                radioButtonMP.Checked = true;
                textMountDir.Enabled = true;
            }
            textMountDir.Text = mountPointPath;
        }

        /// <summary>
        /// Standard designer disposal; disposes the component container when disposing managed
        /// resources.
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
        /// Creates the controls and applies their localized layout from the resource file. It wires
        /// the Browse click, the list click, the two radio-button changes and the Load event. The
        /// list uses details view with full-row selection, and HideSelection is false so the
        /// highlighted rows stay visible while the user presses Browse.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzRstrTargetServer));
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.lblRestoreServer = new System.Windows.Forms.Label();
            this.colDB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colServer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRestoreto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblInfo = new System.Windows.Forms.Label();
            this.lstDBs = new System.Windows.Forms.ListView();
            this.colDatabase = new System.Windows.Forms.ColumnHeader();
            this.colSQLServer = new System.Windows.Forms.ColumnHeader();
            this.colRestoreServer = new System.Windows.Forms.ColumnHeader();
            this.textMountDir = new System.Windows.Forms.TextBox();
            this.labelMPDirDes = new System.Windows.Forms.Label();
            this.groupBoxLUNAccess = new System.Windows.Forms.GroupBox();
            this.radioButtonDrvLetter = new System.Windows.Forms.RadioButton();
            this.radioButtonMP = new System.Windows.Forms.RadioButton();
            this.groupBoxLUNAccess.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtServer
            // 
            resources.ApplyResources(this.txtServer, "txtServer");
            this.txtServer.Name = "txtServer";
            // 
            // lblRestoreServer
            // 
            resources.ApplyResources(this.lblRestoreServer, "lblRestoreServer");
            this.lblRestoreServer.Name = "lblRestoreServer";
            // 
            // colDB
            // 
            this.colDB.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colDB, "colDB");
            this.colDB.Name = "colDB";
            this.colDB.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colServer
            // 
            this.colServer.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colServer, "colServer");
            this.colServer.Name = "colServer";
            this.colServer.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colRestoreto
            // 
            this.colRestoreto.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colRestoreto, "colRestoreto");
            this.colRestoreto.Name = "colRestoreto";
            this.colRestoreto.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            // 
            // lstDBs
            // 
            this.lstDBs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDatabase,
            this.colSQLServer,
            this.colRestoreServer});
            this.lstDBs.FullRowSelect = true;
            this.lstDBs.HideSelection = false;
            resources.ApplyResources(this.lstDBs, "lstDBs");
            this.lstDBs.Name = "lstDBs";
            this.lstDBs.UseCompatibleStateImageBehavior = false;
            this.lstDBs.View = System.Windows.Forms.View.Details;
            this.lstDBs.Click += new System.EventHandler(this.lstDBs_Click);
            // 
            // colDatabase
            // 
            resources.ApplyResources(this.colDatabase, "colDatabase");
            // 
            // colSQLServer
            // 
            resources.ApplyResources(this.colSQLServer, "colSQLServer");
            // 
            // colRestoreServer
            // 
            resources.ApplyResources(this.colRestoreServer, "colRestoreServer");
            // 
            // textMountDir
            // 
            resources.ApplyResources(this.textMountDir, "textMountDir");
            this.textMountDir.Name = "textMountDir";
            // 
            // labelMPDirDes
            // 
            resources.ApplyResources(this.labelMPDirDes, "labelMPDirDes");
            this.labelMPDirDes.Name = "labelMPDirDes";
            // 
            // groupBoxLUNAccess
            // 
            this.groupBoxLUNAccess.Controls.Add(this.radioButtonMP);
            this.groupBoxLUNAccess.Controls.Add(this.radioButtonDrvLetter);
            this.groupBoxLUNAccess.Controls.Add(this.labelMPDirDes);
            this.groupBoxLUNAccess.Controls.Add(this.textMountDir);
            resources.ApplyResources(this.groupBoxLUNAccess, "groupBoxLUNAccess");
            this.groupBoxLUNAccess.Name = "groupBoxLUNAccess";
            this.groupBoxLUNAccess.TabStop = false;
            // 
            // radioButtonDrvLetter
            // 
            resources.ApplyResources(this.radioButtonDrvLetter, "radioButtonDrvLetter");
            this.radioButtonDrvLetter.Name = "radioButtonDrvLetter";
            this.radioButtonDrvLetter.TabStop = true;
            this.radioButtonDrvLetter.UseVisualStyleBackColor = true;
            this.radioButtonDrvLetter.CheckedChanged += new System.EventHandler(this.radioButtonDrvLetter_CheckedChanged);
            // 
            // radioButtonMP
            // 
            resources.ApplyResources(this.radioButtonMP, "radioButtonMP");
            this.radioButtonMP.Name = "radioButtonMP";
            this.radioButtonMP.TabStop = true;
            this.radioButtonMP.UseVisualStyleBackColor = true;
            this.radioButtonMP.CheckedChanged += new System.EventHandler(this.radioButtonMP_CheckedChanged);
            // 
            // SMSQLWzRstrTargetServer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.groupBoxLUNAccess);
            this.Controls.Add(this.lstDBs);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.lblRestoreServer);
            this.Controls.Add(this.lblInfo);
            this.Name = "SMSQLWzRstrTargetServer";
            this.Load += new System.EventHandler(this.SMSQLWzRstrTargetServer_Load);
            this.groupBoxLUNAccess.ResumeLayout(false);
            this.groupBoxLUNAccess.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
