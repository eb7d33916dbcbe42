/*
 * Lets the user pick the database names, and for plain restore also other file locations, used
 * when a virtual-disk backup is restored, cloned or sent to an availability group replica, acting
 * as one page of a wizard. Three modes share the page: m_bClone, then m_bReplica, are tested in
 * that order by every branch, and with neither set the page works for the restore wizard.
 * OnActivatePage fills lstDBs from the chosen backup set or from the clone wizard's tree nodes,
 * and the user edits the third column via btnBrowse_Click. ActionNext writes those names back
 * through UpdateDBNames, checks plain restores for path conflicts and moves on. The mode flags
 * must be set before Initialize, which uses them to pick which wizard reference to cast.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    public partial class SMSQLWzRstrVDiskDBNewName : UserControl, SMUIBaseLib.ISMWizardPage
    {
        /// <summary>
        /// Passed to the restore location dialog so it can query the agent for disks and databases.
        /// </summary>
        public SMSQLAgent m_Agent;
        /// <summary>
        /// Only one of these three wizard references is set, by Initialize, matching the mode
        /// flags; code for the other modes dereferences its own one.
        /// </summary>
        public SMSQLRstrWiz m_Wizard = null;
        public SMSQLCloneWiz m_CWizard = null;
        public SMSQLAGReplicaWiz m_RWizard = null;
        /// <summary>
        /// Backup data set, taken from the active wizard's restore provider on each activation;
        /// every branch indexes it with that provider's instance, database, file group and
        /// full-backup indexes.
        /// </summary>
        public SmSqlDataSetInstances m_pDataSet = null;
        /// <summary>
        /// When both flags are true, clone behavior wins because every branch tests m_bClone first.
        /// </summary>
        public bool   m_bClone = false;
        public bool   m_bReplica = false;
        /// <summary>
        /// Database and LUN lists returned by the restore location dialog and handed back to it the
        /// next time it opens, so a lookup done once can be reused.
        /// </summary>
        private SmSqlInstances m_pDBs = null;
        private SmLunList m_pVldList = null;

        /// <summary>
        /// The next three lists are filled once per restore run in StartRstLocationDlg and passed
        /// by reference to the location dialog, which edits them in place.
        /// </summary>
        private List<SmSqlDatabase> m_pSelectedDbs = new List<SmSqlDatabase>();
        /// <summary>
        /// Per-database new file paths; ActionNext compares them with the backup's own file paths,
        /// matching entries by database index.
        /// </summary>
        private List<SmSqlNewRestorePath> m_pNewRestorePaths = new List<SmSqlNewRestorePath>();
        private List<int> m_nShareDisks = new List<int>();
        private SmSqlSnapInfosMultiDbPerDisk m_pMDBInfo = null;
        private bool m_bConfigLoaded = false;
        private bool m_bIsGetDBInfoSuccessful = false;
        /// <summary>
        /// Reset to zero whenever the path lists are rebuilt and passed to the dialog by value, so
        /// any change the dialog makes is not read back here.
        /// </summary>
        private int m_nLastShareTwoId = 0;
        /// <summary>
        /// Maps an original database name (list column 0) to the "LUN: ..." text shown in
        /// txtOtherLocation for it.
        /// </summary>
        private Dictionary<string, string> m_lstLunPerDB = new Dictionary<string, string>();
        protected SMUIBaseLib.SMWizBase m_smWz;

        /// <summary>
        /// Stores page metadata in Tag; ActionNext, ActionBack and IsNextSet read the wizard's
        /// navigation links from it, so Tag must not be replaced.
        /// </summary>
        public SMSQLWzRstrVDiskDBNewName(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();
            SMUIBaseLib.SMWzPageMetadata metadata =
                   new SMUIBaseLib.SMWzPageMetadata(this);
            this.Tag = metadata;
        }

        public SMUIBaseLib.SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        #region ISMWizardPage Members
        /// <summary>
        /// Returns a resource key naming this page's place in the wizard: the clone setting key in
        /// clone mode, otherwise the new database name key used by restore and replica.
        /// </summary>
        public string NavigationID
        {
            get
            {
                if (m_bClone)
                    return SMSQLResource.W_CLONE_SETTING;
                else
                    return SMSQLResource.W_RSTR_NEW_DBNAME;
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
        /// Runs each time the page is shown, so it decides between rebuilding the list (losing
        /// typed names) and keeping it. For a clone of a backup set, a name change flagged by the
        /// tree page forces a rebuild, after which that flag is cleared and the tree's
        /// target-server-change flag is raised; an empty list is built; otherwise
        /// UpdateDatabaseList rebuilds only if the selection differs. Other clone types refresh a
        /// filled list through the clone wizard or build it from tree nodes. Replica builds only
        /// when empty; restore rebuilds only on a flagged name change. Errors are shown as
        /// warnings, not rethrown.
        /// </summary>
        public void OnActivatePage()
        {
            try
            {
                if (m_bClone)
                {
                    if (m_CWizard.m_nCloneType == EnumCloneType.CloneBkSetDB)
                    {
                        m_pDataSet = m_CWizard.m_RstProvider.m_pDataSet;

                        // by default build the database list view  
                        if (m_CWizard.ctrlRstrDBs.treeRestore.m_bNameChange )
                        {
                            BuildDatabaseList();
                            m_CWizard.ctrlRstrDBs.treeRestore.m_bNameChange = false;
                            m_CWizard.ctrlRstrDBs.treeRestore.m_bTargetServerChange = true;
                        }
                        else if (lstDBs.Items != null && (lstDBs.Items.Count <= 0))
                        {
                            BuildDatabaseList();
                        }
                        else
                            UpdateDatabaseList();

                    }
                    else if (!(lstDBs.Items != null && (lstDBs.Items.Count <= 0)))
                        m_CWizard.UpdateCloneDBList(lstDBs, false);
                    else
                        BuildCloneDBList();

                    // Clones do not use the other-location controls, so they are hidden here
                    // rather than in the designer.
                    label1.Hide();
                    txtOtherLocation.Hide();
                    btnOtherLocation.Hide();
                }
                else if (m_bReplica)
                {
                    m_pDataSet = m_RWizard.m_RstProvider.m_pDataSet;
                    if (lstDBs.Items != null && (lstDBs.Items.Count <= 0))
                        BuildDatabaseList();
                }
                else
                {
                    m_pDataSet = m_Wizard.m_RstProvider.m_pDataSet;
                    if (m_Wizard.ctrlRstrDBs.treeRestore.m_bNameChange)
                    {
                        BuildDatabaseList();
                        m_Wizard.ctrlRstrDBs.treeRestore.m_bNameChange = false;
                        m_Wizard.ctrlRstrDBs.treeRestore.m_bTargetServerChange = true;
                    }
                }
            }
            catch (Exception e)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while initializing target database options for clone/restore.",
                    e, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                // This parameterless catch only sees throws that are not Exception, so the warning
                // is shown without details.
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while initializing target database options for clone/restore.",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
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
        /// Must run after m_bClone and m_bReplica are set; the as cast leaves the chosen wizard
        /// reference null if the host is of a different type.
        /// </summary>
        public void Initialize(SMUIBaseLib.SMWizBase smWz)
        {
            this.m_smWz = smWz;
            if (m_bClone)
                m_CWizard = this.m_smWz as SMSQLCloneWiz;
            else if (m_bReplica)
                m_RWizard = this.m_smWz as SMSQLAGReplicaWiz;
            else
                m_Wizard = this.m_smWz as SMSQLRstrWiz;
        }

        /// <summary>
        /// Copies the edited names (list column 2) into wherever each mode's wizard reads them,
        /// keyed by the original name (column 0) or by the row Tag, which BuildDatabaseList sets to
        /// the database's index in the by-vdisk arrays. It always returns true, so the failure
        /// check in ActionNext never stops navigation.
        /// </summary>
        public bool UpdateDBNames()
        {
            SmSqlDataSetBackup pFullSet = null;
            // pFullSet is only looked up when the list rows map to by-vdisk indexes; for other
            // clone types it stays null and is not read.
            if (m_bClone)
            {
                if (m_CWizard.m_nCloneType == EnumCloneType.CloneBkSetDB)
                    pFullSet = m_pDataSet.pDBsSet[m_CWizard.m_RstProvider.m_nInstanceIndex].pDbSet[m_CWizard.m_RstProvider.m_nDbIndex].pFGSet[m_CWizard.m_RstProvider.m_nFileGroupIndex].pFullSet[m_CWizard.m_RstProvider.m_nFullBkIndex];
            }
            else if (m_bReplica)
                pFullSet = m_pDataSet.pDBsSet[m_RWizard.m_RstProvider.m_nInstanceIndex].pDbSet[m_RWizard.m_RstProvider.m_nDbIndex].pFGSet[m_RWizard.m_RstProvider.m_nFileGroupIndex].pFullSet[m_RWizard.m_RstProvider.m_nFullBkIndex];
            else // Restore
                pFullSet = m_pDataSet.pDBsSet[m_Wizard.m_RstProvider.m_nInstanceIndex].pDbSet[m_Wizard.m_RstProvider.m_nDbIndex].pFGSet[m_Wizard.m_RstProvider.m_nFileGroupIndex].pFullSet[m_Wizard.m_RstProvider.m_nFullBkIndex];

            if (m_bClone)
            {
                m_CWizard.m_htNewDBs.Clear();
                // Update the virtual disk backup set with new database names
                if (m_CWizard.m_nCloneType == EnumCloneType.CloneFrmActBk || m_CWizard.m_nCloneType == EnumCloneType.CloneOfClonedDB )
                {
                    // For clones from an active backup or of a cloned database, a target equal to
                    // the source ignoring case gets "__Clone" appended, e.g. "Sales" left as
                    // "sales" is stored as "sales__Clone", and the matching flag added here
                    // records that the name was generated.
                    m_CWizard.m_lstbNewCloneDbNameAssinged.Clear();
                    for (int i = 0; i < lstDBs.Items.Count; i++)
                    {
                        bool bNewDbNameAssigned = false;
                        // Case-insensitive comparison: "Sales" and "SALES" count as the same name
                        // and trigger the suffix.
                        if (string.Compare(lstDBs.Items[i].SubItems[0].Text.ToLower(), lstDBs.Items[i].SubItems[2].Text.ToLower()) != 0)
                        {
                            {
                                m_CWizard.m_htNewDBs.Add(lstDBs.Items[i].SubItems[0].Text.ToLower(), lstDBs.Items[i].SubItems[2].Text);
                            }
                        }
                        else
                        {
                            m_CWizard.m_htNewDBs.Add(lstDBs.Items[i].SubItems[0].Text.ToLower(), lstDBs.Items[i].SubItems[2].Text + "__Clone");
                            bNewDbNameAssigned = true;
                        }
                        m_CWizard.m_lstbNewCloneDbNameAssinged.Add(bNewDbNameAssigned);
                    }
                }
                else if (m_CWizard.m_nCloneType == EnumCloneType.CloneBkSetDB)
                {
                    // One false flag per database in the backup set is added first, so the indexed
                    // write below, using the row's by-vdisk index k, stays in range even when only
                    // some databases are listed.
                    m_CWizard.m_lstbNewCloneDbNameAssinged.Clear();
                    for (int i = 0; i < pFullSet.pByVdiskSet.cByVdiskDbs; i++)
                    {
                        m_CWizard.m_lstbNewCloneDbNameAssinged.Add(false);
                    }


                    m_CWizard.m_lstSelDBs.Clear();
                    for (int i = 0; i < lstDBs.Items.Count; i++)
                    {
                        bool bNewDbNameAssigned = false;
                        int k = Convert.ToInt32(lstDBs.Items[i].Tag);
                        if (string.Compare(lstDBs.Items[i].SubItems[0].Text.ToLower(), lstDBs.Items[i].SubItems[2].Text.ToLower()) != 0)
                        {
                            {
                                pFullSet.pByVdiskSet.ppwszNewDbName[k] = lstDBs.Items[i].SubItems[2].Text;
                            }
                        }
                        else
                        {
                            pFullSet.pByVdiskSet.ppwszNewDbName[k] = lstDBs.Items[i].SubItems[2].Text + "__Clone";
                            bNewDbNameAssigned = true;
                        }
                        m_CWizard.m_lstSelDBs.Add(lstDBs.Items[i].SubItems[2].Text);
                        // Here the map key is the lower-cased target name from column 2 rather
                        // than the source name, and the value is the name actually stored,
                        // possibly with the suffix.
                        m_CWizard.m_htNewDBs.Add(lstDBs.Items[i].SubItems[2].Text.ToLower(), pFullSet.pByVdiskSet.ppwszNewDbName[k]);

                        m_CWizard.m_lstbNewCloneDbNameAssinged[k] = bNewDbNameAssigned;
                    }
                }
            }
            else if (m_bReplica)
            {
                // Replica names are passed unchanged; no suffix is added even when the target
                // matches the source.
                m_RWizard.m_htNewDBs.Clear();
                for (int i = 0; i < lstDBs.Items.Count; i++)
                {
                    m_RWizard.m_htNewDBs.Add(lstDBs.Items[i].SubItems[0].Text.ToLower(), lstDBs.Items[i].SubItems[2].Text);
                }
            }
            else
            {
                // Plain restore writes each target name straight into the backup set slot given by
                // the row's Tag index.
                for (int i = 0; i < lstDBs.Items.Count; i++)
                {
                    int k = Convert.ToInt32(lstDBs.Items[i].Tag);
                    pFullSet.pByVdiskSet.ppwszNewDbName[k] = lstDBs.Items[i].SubItems[2].Text;
                }
            }
            return true;
        }

        /// <summary>
        /// Saves the names first, then, for plain restore only, may refuse to move on; the conflict
        /// warning returns without changing page, while any exception is shown as an error and also
        /// keeps the page.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                if (!UpdateDBNames())
                    return;

                if (!m_bClone && !m_bReplica)
                {
                    //Check to see if restore as operation is done for which restore to other location is also set
                    //We do not support both operations in same job. User has to run the backup separately
                    SmSqlDatabases dbsFrmOneBkup = m_Wizard.m_RstProvider.m_pDbsFrmOneBkup;
                    SmSqlDataSetBackup pFullSet = m_pDataSet.pDBsSet[m_Wizard.m_RstProvider.m_nInstanceIndex].pDbSet[m_Wizard.m_RstProvider.m_nDbIndex].pFGSet[m_Wizard.m_RstProvider.m_nFileGroupIndex].pFullSet[m_Wizard.m_RstProvider.m_nFullBkIndex];

                    //check for changes in restore path information with respect to selected databases
                    bool isConfigChanged = false;
                    // The comparison below runs only when the saved path list has one entry per
                    // database in the backup set; otherwise every per-database flag stays false
                    // and no conflict can be reported.
                    if (m_pNewRestorePaths != null && m_pNewRestorePaths.Count == pFullSet.pByVdiskSet.cByVdiskDbs)
                        isConfigChanged = true;

                    // A database is flagged when its saved path list has the same number of file
                    // groups and files as the backup copy and any data file path equals the
                    // backup's path for that file, ignoring case; log files are checked the same
                    // way only if no data file matched.
                    for (int iNum = 0; iNum < pFullSet.pByVdiskSet.cByVdiskDbs; iNum++)
                    {
                        bool isConfigChangedByPath = false;
                        // Unselected databases are skipped, yet iNum still indexes both
                        // dbsFrmOneBkup and m_pNewRestorePaths, so all three lists must share the
                        // backup set's order.
                        if (!pFullSet.pByVdiskSet.pbSelected[iNum])
                            continue;
                        SmSqlDatabase pDb = dbsFrmOneBkup.pDb[iNum];

                        bool isConfigChangedPerDb = false;

                        isConfigChangedPerDb = isConfigChanged && (m_pNewRestorePaths[iNum].pFileGroup != null)
                                                     && ((int)m_pNewRestorePaths[iNum].cFGs == (int)pDb.cFGs);

                        for (int j = 0; j < pDb.cFGs; j++)
                        {
                            // The flag drops to false for good once any file group's file count
                            // differs, so later file groups in the same database are not compared.
                            isConfigChangedPerDb = isConfigChangedPerDb && (m_pNewRestorePaths[iNum].pFileGroup[j].pDbFile != null)
                                                         && ((int)m_pNewRestorePaths[iNum].pFileGroup[j].cDbFiles
                                                                == (int)pDb.pFileGroup[j].cDbFiles);
                            for (int k = 0; k < pDb.pFileGroup[j].cDbFiles; k++)
                            {
                                if (isConfigChangedPerDb
                                    && (m_pNewRestorePaths[iNum].pFileGroup[j].pDbFile[k].wszFilePath != null)
                                    && (pDb.pFileGroup[j].pDbFile[k].wszFilePath
                                            .Equals(m_pNewRestorePaths[iNum].pFileGroup[j].pDbFile[k].wszFilePath,
                                                    StringComparison.OrdinalIgnoreCase)))
                                {
                                    isConfigChangedByPath = true;
                                    break;
                                }
                            }
                            if (isConfigChangedByPath)
                                break;
                        }
                        if (!isConfigChangedByPath)
                        {
                            isConfigChangedPerDb = isConfigChanged && (m_pNewRestorePaths[iNum].pLogFile != null)
                                                         && ((int)m_pNewRestorePaths[iNum].cLogFiles
                                                                == (int)pDb.cLogFiles);

                            for (int j = 0; j < pDb.cLogFiles; j++)
                            {
                                if (isConfigChangedPerDb
                                    && (m_pNewRestorePaths[iNum].pLogFile[j].wszFilePath != null)
                                    && (pDb.pLogFile[j].wszFilePath
                                            .Equals(m_pNewRestorePaths[iNum].pLogFile[j].wszFilePath,
                                                    StringComparison.OrdinalIgnoreCase)))
                                {
                                    isConfigChangedByPath = true;
                                    break;
                                }
                            }

                        }


                        if (isConfigChangedByPath)
                        {
                            MessageBox.Show("Restore and \"Restore to other location\" operations cannot be performed in same job. "
                                          + "Please run each operation separately or re-run restore wizard to perform restore operation.", SMSQLResource.MSG_TITLE,
                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                }

                // With no next page recorded yet, the target server page is added; the replica
                // wizard has none and goes on to its verification settings page.
                SMUIBaseLib.SMWzPageMetadata smWzNav = this.Tag as SMUIBaseLib.SMWzPageMetadata;
                if (smWzNav.m_wzNext != null)
                {
                    smWzNav.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(smWzNav.m_wzNext);
                }
                else
                {
                    smWzNav.m_panelCurrent.Visible = false;
                    if (m_bClone)
                        m_smWz.AddtoWizard(this, m_CWizard.ctrlTargetServer);
                    else if (m_bReplica)
                        m_smWz.AddtoWizard(this, m_RWizard.ctrlVerificationSettings);
                    else
                        m_smWz.AddtoWizard(this, m_Wizard.ctrlTargetServer);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("An Error occurred loading the Configuration data. Please try restarting the Wizard.\nDetails : " + e.Message,
                                                            SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Only reached from btnOtherLocation_Click with a selected row, and only for plain
        /// restore, since it reads m_Wizard. The first call per restore run builds the shared path,
        /// database and LUN lists from the single-backup database list and raises m_bResetRstPaths,
        /// so later calls keep the user's earlier edits.
        /// </summary>
        private void StartRstLocationDlg()
        {
            try
            {
                string sDbName = lstDBs.SelectedItems[0].Text;
                string sInstName = lstDBs.SelectedItems[0].SubItems[1].Text;

                if (m_Wizard.m_RstData.m_bResetRstPaths == false)
                {
                    // Without a single-backup database list there are no files to relocate, so the
                    // dialog is not opened.
                    if (m_Wizard.m_RstProvider.m_pDbsFrmOneBkup == null)
                    {
                        MessageBox.Show("Restore to other location doesn't support system or stream based database backups.",
                            SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    m_pSelectedDbs.Clear();
                    m_pNewRestorePaths.Clear();
                    m_nShareDisks.Clear();
                    m_nLastShareTwoId = 0;

                    SMSQLRestoreConfigHelper.InitializeNewDBList(
                        ref m_Wizard.m_RstProvider.m_pDbsFrmOneBkup, ref m_pSelectedDbs);
                    SMSQLRestoreConfigHelper.InitializeNewRestorePathList(
                        ref m_Wizard.m_RstProvider.m_pDbsFrmOneBkup, ref m_pNewRestorePaths);
                    m_Wizard.m_RstData.m_bResetRstPaths = true;

                    //Populate Lun per database
                    SMSQLRestoreConfigHelper.InitializeDbNewLunList(ref m_Wizard.m_RstProvider.m_pDbsFrmOneBkup, ref m_lstLunPerDB, false);
                }

                // The dialog gets the lists by reference and edits them in place; the database and
                // LUN lists it loads are read back from its fields below.
                SMSQLRestoreLocationDlg ctrl = new SMSQLRestoreLocationDlg(sDbName, sInstName, m_Agent,
                                                                           m_Wizard.m_RstProvider.m_pDbsFrmOneBkup,
                                                                           ref m_pDBs, ref m_pVldList, ref m_pSelectedDbs,
                                                                           ref m_pNewRestorePaths, ref m_nShareDisks,
                                                                           m_nLastShareTwoId, m_bConfigLoaded);
                if (DialogResult.OK == ctrl.ShowDialog())
                {
                    // Update the dictionary with new LUN information if present
                    if (!string.IsNullOrEmpty(ctrl.StrLunDisplay))
                    {
                        if (m_lstLunPerDB.ContainsKey(sDbName))
                            m_lstLunPerDB[sDbName] = txtOtherLocation.Text = @"LUN: " + ctrl.StrLunDisplay;
                    }
                    // Handing the edited path list to the restore data and marking it as a
                    // restore-to-other-location run happens only on OK; Cancel leaves the restore
                    // data as it was.
                    m_Wizard.m_RstData.m_pNewRstPaths = m_pNewRestorePaths;
                    m_Wizard.m_RstData.m_bRestoreLocation = true;
                }
                // Copied back whatever the dialog result, so the next dialog reuses what was
                // loaded even after Cancel.
                m_bConfigLoaded = ctrl.m_bConfigLoaded;
                m_pDBs = ctrl.m_pDBs;
                m_pVldList = ctrl.m_pVldList;

            }
            catch (Exception ex)
            {
                MessageBox.Show("An Error occurred while starting restore to other location dialog.\nPlease restart the restore wizard.\nException: " + ex.Message,
                                SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnOtherLocation_Click(object sender, EventArgs e)
        {
            if (lstDBs.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select database to set different restore path." +
                    "\n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            StartRstLocationDlg();
        }

        /// <summary>
        /// Hides this page's panel and shows the previous page recorded in the Tag metadata.
        /// </summary>
        public void ActionBack()
        {
            SMUIBaseLib.SMWzPageMetadata smWzNav = this.Tag as SMUIBaseLib.SMWzPageMetadata;
            smWzNav.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(smWzNav.m_wzPrev);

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
        /// True only when Tag holds page metadata that already links a next page.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMUIBaseLib.SMWzPageMetadata smWzData =
                  this.Tag as SMUIBaseLib.SMWzPageMetadata;
                if (smWzData == null)
                    return false;
                if (smWzData.m_wzNext == null)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Opens the product help file at a topic chosen by clone versus non-clone mode.
        /// </summary>
        public void ActionHelp()
        {
            if (m_bClone)
                Help.ShowHelp(this, "SnapMgrSql.chm", @"GUID-1E16E4C1-0580-4658-AFFE-17725146F560.html");
            else
                Help.ShowHelp(this, "SnapMgrSql.chm", @"GUID-BAEAEEE5-2FBB-4F8B-943A-0D982684D3B4.html");
        }
        #endregion
        /// <summary>
        /// Clears and refills the list from the active wizard's by-vdisk backup set, one row per
        /// selected database: column 0 the name, column 1 the instance, column 2 the target name,
        /// starting equal to the name. Tag holds the index i in the backup set arrays, which
        /// UpdateDBNames uses to write names back. Any names typed earlier are lost.
        /// </summary>
        public void BuildDatabaseList()
        {
            lstDBs.Items.Clear();

            SmSqlDataSetByVdisk pVdiskBackupSet = null;
            if (m_bClone)
            {
                pVdiskBackupSet = m_pDataSet.pDBsSet[m_CWizard.m_RstProvider.m_nInstanceIndex].pDbSet[m_CWizard.m_RstProvider.m_nDbIndex].pFGSet[m_CWizard.m_RstProvider.m_nFileGroupIndex].pFullSet[m_CWizard.m_RstProvider.m_nFullBkIndex].pByVdiskSet;
            }
            else if (m_bReplica)
            {
                pVdiskBackupSet = m_pDataSet.pDBsSet[m_RWizard.m_RstProvider.m_nInstanceIndex].pDbSet[m_RWizard.m_RstProvider.m_nDbIndex].pFGSet[m_RWizard.m_RstProvider.m_nFileGroupIndex].pFullSet[m_RWizard.m_RstProvider.m_nFullBkIndex].pByVdiskSet;
            }
            else
            {
                pVdiskBackupSet = m_pDataSet.pDBsSet[m_Wizard.m_RstProvider.m_nInstanceIndex].pDbSet[m_Wizard.m_RstProvider.m_nDbIndex].pFGSet[m_Wizard.m_RstProvider.m_nFileGroupIndex].pFullSet[m_Wizard.m_RstProvider.m_nFullBkIndex].pByVdiskSet;
            }
            if (pVdiskBackupSet != null)
            {
                for (int i = 0; i < pVdiskBackupSet.cByVdiskDbs; i++)
                {
                    if (pVdiskBackupSet.pbSelected[i])
                    {
                        string s1 = string.Format("{0}", pVdiskBackupSet.ppwszDbName[i]);
                        string s2 = string.Format("{0}", pVdiskBackupSet.ppwszInstance[i]);

                        ListViewItem lstDbItem = lstDBs.Items.Add(s1);
                        lstDbItem.ImageIndex = 3;
                        lstDbItem.Tag = i;
                        lstDbItem.SubItems.Add(s2);
                        lstDbItem.SubItems.Add(pVdiskBackupSet.ppwszDbName[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the list only when it no longer matches the backup set's selection: an
        /// unselected database still listed, or a selected one missing. For example, with A and B
        /// selected and both listed, nothing changes and typed names survive; deselecting B forces
        /// a rebuild. Any exception is swallowed and leaves the list as it was.
        /// </summary>
        public void UpdateDatabaseList()
        {
            try
            {
                SmSqlDataSetByVdisk pVDiskBackupSet = null;
                if (m_bClone)
                {
                    pVDiskBackupSet = m_pDataSet.pDBsSet[m_CWizard.m_RstProvider.m_nInstanceIndex].pDbSet[m_CWizard.m_RstProvider.m_nDbIndex].pFGSet[m_CWizard.m_RstProvider.m_nFileGroupIndex].pFullSet[m_CWizard.m_RstProvider.m_nFullBkIndex].pByVdiskSet;
                }
                else
                {
                    // Every non-clone call, including replica mode, reads the backup set through
                    // the restore wizard reference.
                    pVDiskBackupSet = m_pDataSet.pDBsSet[m_Wizard.m_RstProvider.m_nInstanceIndex].pDbSet[m_Wizard.m_RstProvider.m_nDbIndex].pFGSet[m_Wizard.m_RstProvider.m_nFileGroupIndex].pFullSet[m_Wizard.m_RstProvider.m_nFullBkIndex].pByVdiskSet;
                }

                bool bNewDbAvailable = false;
                if (pVDiskBackupSet == null)
                    return;
                string strDbName = string.Empty;
                string strInstName = string.Empty;
                ListViewItem l = null;
                for (int i = 0; i < pVDiskBackupSet.cByVdiskDbs; i++)
                {
                    strDbName = pVDiskBackupSet.ppwszDbName[i];
                    strInstName = pVDiskBackupSet.ppwszInstance[i];
                    l = SMSQLCloneWiz.IsDatabaseSelectedEx(strInstName, strDbName, lstDBs);
                    if (!pVDiskBackupSet.pbSelected[i])
                    {
                        if (l != null)
                        {
                            bNewDbAvailable = true;
                            break;
                        }
                        else
                            continue;
                    }
                    else
                    {
                        if (l == null)
                        {
                            bNewDbAvailable = true;
                            break;
                        }
                    }
                }
                if (bNewDbAvailable)
                    BuildDatabaseList();
            }
            catch (Exception)
            {
            }
            catch
            {
            }

        }

        /// <summary>
        /// Fills the list from the clone wizard's database tree nodes, reading each node's and its
        /// parent's "DATA" entries: column 1 is the server of the parent's database set. Tag here
        /// is the node position in m_lstDBNodes, not a by-vdisk index. Exceptions are swallowed,
        /// which can leave the list partly filled.
        /// </summary>
        public void BuildCloneDBList()
        {
            try
            {
                lstDBs.Items.Clear();
                for (int i = 0; i < m_CWizard.m_lstDBNodes.Count; i++)
                {
                    SmSqlDatabase pDB = ((m_CWizard.m_lstDBNodes[i].Tag as SMUIBaseLib.SMNode).m_Data)["DATA"] as SmSqlDatabase;
                    SmSqlDatabases dataSetDB = ((m_CWizard.m_lstDBNodes[i].Parent.Tag as SMUIBaseLib.SMNode).m_Data)["DATA"] as SmSqlDatabases;
                    ListViewItem lstDbItem = lstDBs.Items.Add(pDB.wszDbName);
                    lstDbItem.ImageIndex = 3;
                    lstDbItem.Tag = i;// Store the index in the data set corresponding to this DB. Treeview works over the same data set
                    lstDbItem.SubItems.Add(dataSetDB.wszServer);
                    lstDbItem.SubItems.Add(pDB.wszDbName);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Load fires when the control first appears, so m_bClone must already be set for the clone
        /// label to show.
        /// </summary>
        private void SMSQLWzRstrVDiskDBNewName_Load(object sender, EventArgs e)
        {
            if (m_bClone)
                lblRestoreAs.Text = "Clone as &Database:";
        }

        /// <summary>
        /// Shows the selected row's target name, and its LUN text if one was recorded under the
        /// original name; when none exists, txtOtherLocation keeps its previous text.
        /// </summary>
        private void lstDBs_Click(object sender, EventArgs e)
        {
            if (lstDBs.SelectedItems.Count > 0)
            {
                txtRestoreAs.Text = lstDBs.SelectedItems[0].SubItems[2].Text;

                try
                {
                    if (m_lstLunPerDB != null && m_lstLunPerDB.ContainsKey(lstDBs.SelectedItems[0].Text))
                    {
                        txtOtherLocation.Text = m_lstLunPerDB[lstDBs.SelectedItems[0].Text];
                    }
                }
                catch (Exception)
                {
                    //No Action, dictionary may not have been initialized.
                }
            }
        }

        /// <summary>
        /// Needs a highlighted row and non-empty txtRestoreAs, both normally set by lstDBs_Click.
        /// The name dialog starts from the row's current target name and server; on OK the chosen
        /// name is written to column 2, which UpdateDBNames later reads, and to the text box.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtRestoreAs.Text) || lstDBs.SelectedItems == null || lstDBs.SelectedItems.Count <= 0)
            {
                MessageBox.Show("Highlight the database from the list above before specifying the new database name.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            int nIndex = Convert.ToInt32(lstDBs.SelectedItems[0].Tag);
            SMSQLVDBNewNameDlg ctrl = new SMSQLVDBNewNameDlg();
            ctrl.m_strDbName = lstDBs.SelectedItems[0].Text;
            ctrl.m_strNewDbName = lstDBs.SelectedItems[0].SubItems[2].Text;
            ctrl.m_strNewServer = lstDBs.SelectedItems[0].SubItems[1].Text;
            if (ctrl.ShowDialog() == DialogResult.OK)
            {
                // The selection is checked again because it may have changed while the dialog was
                // open.
                if (lstDBs.SelectedItems.Count > 0)
                {
                    lstDBs.SelectedItems[0].SubItems[2].Text = ctrl.m_strNewDbName;
                    txtRestoreAs.Text = ctrl.m_strNewDbName;
                    lstDBs.Focus();
                }
            }
        }

    }
}
