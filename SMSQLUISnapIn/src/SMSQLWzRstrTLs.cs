/*
 * Implements the restore or clone wizard page on which the user picks which transaction log
 * backups to apply, and optionally a point in time or a marked transaction, for the database
 * chosen on the previous page. Initialize must run first: it decides, from m_bClone, whether the
 * page serves the clone wizard or the restore wizard, and detects reseed mode. OnActivatePage
 * rebuilds the list only when the restore tree reports a point-in-time change, using either the
 * by-vdisk or the classic layout. Each list row carries a RestoreItemData in its Tag, and most
 * checking and highlighting work is handed to SMSQLRestoreProvider. ActionNext writes the choices
 * into the wizard's restore data and adds the next page, which depends on clone, reseed and
 * by-vdisk state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using SMUIBaseLib;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// TransactionLogs selection page.
    /// </summary>
    public class SMSQLWzRstrTLs : UserControl, ISMWizardPage
    {
        /// <summary>
        /// Set to true by ActionNext whenever the by-vdisk path gets past its early exit, including
        /// when the provider reported a failed selection but at least one database was selected.
        /// </summary>
        public bool bVDiskDBSelectionChange;
        /// <summary>
        /// Agent passed to the constructor; ShowLogs_ByClassic uses its m_strInstance to build the
        /// full instance name shown on the database row.
        /// </summary>
        public SMSQLAgent m_Agent;
        /// <summary>
        /// Restore wizard, assigned by Initialize only when m_bClone is false.
        /// </summary>
        public SMSQLRstrWiz m_Wizard;
        /// <summary>
        /// Per-database log ranges and point-in-time or mark values for the by-vdisk layout.
        /// ShowLogs_ByVDisk copies it from the wizard's provider, and SetSelectionSummary indexes
        /// it by a database row's m_cDb.
        /// </summary>
        public SmSqlRestoreLogByVdisk m_pLogByVDisk;
        /// <summary>
        /// Dataset assigned from the provider by either listing method. ActionNext shows "Invalid
        /// pointer." and stays on the page while it is null.
        /// </summary>
        public SmSqlDataSetInstances m_pDataSet;

        /// <summary>
        /// Chosen in OnActivatePage from the selected instance's dataset. It selects the listing
        /// method, the point-in-time and mark routines, and the check-propagation rules in
        /// lstResults_ItemChecked.
        /// </summary>
        private bool m_bByVdisk = false;
        /// <summary>
        /// Gate for lstResults_ItemChecked. ProcessItemSelection sets it to true, and the handler
        /// clears it before changing other checkboxes, so its own cascading changes and later
        /// programmatic checks are ignored.
        /// </summary>
        private bool m_bFromUser = false;
        /// <summary>
        /// Fetched again from the active wizard's restore tree on each activation.
        /// </summary>
        private SMSQLRestoreProvider m_RstProvider = null;
        private SMSQLRestoreData m_RstData = null;
        /// <summary>
        /// Read by Initialize and OnActivatePage to choose between m_CWizard and m_Wizard, so it
        /// must be set before Initialize runs.
        /// </summary>
        public bool m_bClone = false;
        /// <summary>
        /// Set by Initialize when the restore wizard was opened for reseed. It disables the
        /// point-in-time, mark and highlight controls and sends ActionNext down its reseed branch.
        /// </summary>
        public bool m_bReseed = false;
        public SMSQLCloneWiz m_CWizard;

        /// <summary>
        /// Cursor over the checked databases used by btnHighlight_Click in individual mode. -1
        /// means no cursor, and most list actions reset it to -1.
        /// </summary>
        private int m_HighlightLstDbIndexCurrent = -1;

        /// <summary>
        /// Stores the agent, builds the controls, and stores page metadata in Tag; ActionNext,
        /// ActionBack and IsNextSet read the current panel and previous/next pages from that
        /// metadata.
        /// </summary>
        public SMSQLWzRstrTLs(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();
            SMWzPageMetadata wzPage = new SMWzPageMetadata(this);
            this.Tag = wzPage;

            // The space key toggles a ListView checkbox, so it is routed to ProcessItemSelection,
            // which sets m_bFromUser and lets the resulting ItemChecked event be treated as a user
            // action.
            this.lstResults.KeyDown += new KeyEventHandler(SMSQLWzRstrTLs_KeyDown);
        }

        #region SMSQLWzOptions Members

        private void SMSQLWzRstrTLs_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                ProcessItemSelection();
            }
        }
       
        #endregion

        #region ISMWizardPage Members

        protected SMWizBase m_smWz;
        public SMWizBase WzBase
        {
            set { m_smWz = value; }
            get { return m_smWz; }
        }

        public string NavigationID
        {
            get
            {
                // Returns the clone settings resource when m_bClone is set, and the restore log
                // page resource otherwise.
                return m_bClone ? SMSQLResource.W_CLONE_RESTORE_SETTINGS : SMSQLResource.W_RSTR_TLS;
            }
        }

        public string PageTitle
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// Takes the provider, the selected tree item and the restore data from whichever wizard
        /// owns the page. It rebuilds the list only when the tree's point-in-time flag is set, so
        /// on a revisit with no change the user's earlier checks are kept.
        /// </summary>
        public void OnActivatePage()
        {
            try
            {
                SMSQLWzRstrDBs ctrlRstrDBs = null;
                RestoreItemData pSelectItemData = null;

                if (m_bClone)
                {
                    ctrlRstrDBs = m_CWizard.ctrlRstrDBs;
                    m_RstProvider = m_CWizard.ctrlRstrDBs.treeRestore.m_Provider as SMSQLRestoreProvider;
                    // The selected tree node's "ITEMDATA" entry supplies m_cInstance, the instance
                    // index used below to look up bByVdisk.
                    pSelectItemData = m_CWizard.ctrlRstrDBs.treeRestore.m_SelNode.m_Data["ITEMDATA"] as RestoreItemData;
                    m_RstData = m_CWizard.m_RstData;
                }
                else
                {
                    ctrlRstrDBs = m_Wizard.ctrlRstrDBs;
                    m_RstProvider = m_Wizard.ctrlRstrDBs.treeRestore.m_Provider as SMSQLRestoreProvider;
                    pSelectItemData = m_Wizard.ctrlRstrDBs.treeRestore.m_SelNode.m_Data["ITEMDATA"] as RestoreItemData;
                    m_RstData = m_Wizard.m_RstData;

                    // Reseed mode offers no point-in-time, mark or highlight choices, so every
                    // control for them is disabled.
                    if (m_bReseed == true)
                    {
                        rdApplyAll.Enabled = false;
                        rdApplyIndividual.Enabled = false;
                        button1.Enabled = false;
                        groupboxHighlight.Enabled = false;
                        browsePIT.Enabled = false;
                        txtPIT.Enabled = false;
                        groupBoxPointInTime.Enabled = false;
                        browseMark.Enabled = false;
                        txtMark.Enabled = false;
                    }
                }

                if (ctrlRstrDBs.treeRestore.m_bPITChange == true)
                {
                    // A rebuild resets the highlight cursor and returns to apply-all mode before
                    // the rows are recreated.
                    m_HighlightLstDbIndexCurrent = -1;
                    rdApplyAll.Checked = true;

                    lstResults.Items.Clear();
                    m_bByVdisk = m_RstProvider.m_pDataSet.pDBsSet[pSelectItemData.m_cInstance].bByVdisk;
                    if (m_bByVdisk == true)
                    {
                        ShowLogs_ByVDisk();
                    }
                    else
                    {
                        ShowLogs_ByClassic();
                    }

                    ctrlRstrDBs.treeRestore.m_bPITChange = false;   // The next time user visit this page without changing anything, it won't be shown again.
                    // After a rebuild, the tree's name, selection, target-server and
                    // database-state change flags are raised; ProcessItemSelection raises three of
                    // these as well.
                    ctrlRstrDBs.treeRestore.m_bNameChange = true;
                    ctrlRstrDBs.treeRestore.m_bSelectionChanged = true;
                    ctrlRstrDBs.treeRestore.m_bTargetServerChange = true;
                    ctrlRstrDBs.treeRestore.m_bDBStateChanged = true;

                    // All rows start checked. The summary is then read from row 0, which is the
                    // first database row in both layouts.
                    m_RstProvider.SetAllItemsChecked(ref lstResults);
                    SetSelectionSummary(0, m_bByVdisk, m_pLogByVDisk, m_RstProvider, ref lstResults, ref txtPIT, ref txtMark);
                }

                // Uses the provider's current instance and database indices rather than the
                // selected node. It runs on every activation, even when the list was not rebuilt.
                if (m_RstProvider.m_pDataSet.pDBsSet[m_RstProvider.m_nInstanceIndex].pDbSet[m_RstProvider.m_nDbIndex].eFetchLogBackups == EnumFetchLogbackups.EFetchOFFLogBackups)
                {
                    groupBoxPointInTime.Text = "Note: Do not apply transaction log backup option is enabled.";
                }
            }
            catch (System.Exception Ex)
            {
                // Any failure during activation is reported as a warning and leaves the page in
                // whatever state it had reached.
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while activating Restore log selection page.", Ex, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while activating Restore log selection page.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public bool ShowHelp
        {
            get { return true; }
        }

        public bool ShowBack
        {
            get { return true; }
        }

        public bool ShowNext
        {
            get { return true; }
        }

        public bool ShowFinish
        {
            // Finish is hidden on this page; the wizard finishes only on later pages.
            get { return false; }
        }

        public bool ShowCancel
        {
            get { return true; }
        }

        /// <summary>
        /// Stores the wizard and casts it to the clone or restore type according to m_bClone. When
        /// m_bClone is false the wizard must be an SMSQLRstrWiz, because OpenedForReseed is read
        /// straight after the cast.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;              // initialize wizard object
            if (m_bClone == true)
            {
                m_CWizard = m_smWz as SMSQLCloneWiz;
            }
            else
            {
                m_Wizard = m_smWz as SMSQLRstrWiz;
                if (m_Wizard.OpenedForReseed)
                {
                    m_bReseed = true;
                }
            }
        }
        
        /// <summary>
        /// Validates and records the log selection in the provider, hides this page, adds the next
        /// page, and copies the point-in-time and mark choices into the wizard's restore data.
        /// Returning early at any check leaves the page visible.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                bool bVdiskDbSelected = false;

                //management structure is used to select byvdisk dataset
                //dataset structure is used to get data about byvdisk dataset
                if (m_pDataSet == null)
                {
                    System.Windows.Forms.MessageBox.Show("Invalid pointer.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
                
                if ((m_bByVdisk == true) && (m_pDataSet != null))
                {
                    int iDBSelectionCount = 0;
                    // On failure the page stays only when no database was selected; with a false
                    // result and, say, iDBSelectionCount 2, the code still moves on to the next
                    // page.
                    bool b = m_RstProvider.BuildByVdiskSelection(ref bVdiskDbSelected, ref iDBSelectionCount, ref lstResults, false, m_bReseed);

                    if (!b)
                    {
                        bVDiskDBSelectionChange = true;
                        if (iDBSelectionCount == 0)
                        {
                            return;
                        }
                    }

                    bVDiskDBSelectionChange = true;
                }
                else
                {
                    // A checked row of any kind, including the database row, counts as choosing
                    // transaction log backups.
                    if (lstResults.CheckedIndices.Count > 0)
                    {
                        m_RstProvider.m_bTranscationLogBK = true;
                    }
                    else
                    {
                        m_RstProvider.m_bTranscationLogBK = false;
                    }
                    int iNoOfDBsSelected = 0;
                    // The provider writes the start index and count of the chosen logs straight
                    // into its own m_nStartLogIndex and m_nLogBkCount through these ref arguments;
                    // false keeps the page shown.
                    if (m_RstProvider.GetSelectedLogBackups(ref m_RstProvider.m_nStartLogIndex, ref m_RstProvider.m_nLogBkCount, ref iNoOfDBsSelected, ref lstResults) == false)
                    {
                        return;
                    }
                }

                // hide current page
                SMWzPageMetadata wzPage = (this.Tag as SMWzPageMetadata);
                // The current panel is hidden before the next page is added.
                wzPage.m_panelCurrent.Visible = false;

                if (m_bClone == true)
                {
                    RestoreItemData pSelectItemData = m_CWizard.ctrlRstrDBs.treeRestore.m_SelNode.m_Data["ITEMDATA"] as RestoreItemData;

                    // In a clone, by-vdisk sets go next to the new database name page and classic
                    // sets go to the transaction log note page.
                    if (m_RstProvider.m_pDataSet.pDBsSet[pSelectItemData.m_cInstance].bByVdisk == true)
                    {
                        m_smWz.AddtoWizard(this, m_CWizard.ctrlRstrVDiskNewDBName); 
                    }
                    else
                    {
                        m_smWz.AddtoWizard(this, m_CWizard.ctrlRstrTLNote);
                    }
                    
                    // Point-in-time and mark use are inferred from whether their strings are
                    // empty. Before-mark is the inverse of the provider's include flag, so
                    // m_bInludeMark true yields m_bRestoreBeforeMark false.
                    m_CWizard.m_RstData.m_strPointInTime = m_RstProvider.m_strPointInTime;
                    if (string.IsNullOrEmpty(m_RstProvider.m_strPointInTime))
                    {
                        m_CWizard.m_RstData.m_bPointInTime = false;
                    }
                    else
                    {
                        m_CWizard.m_RstData.m_bPointInTime = true;
                    }

                    if (string.IsNullOrEmpty(m_RstProvider.m_wszMarkName))
                    {
                        m_CWizard.m_RstData.m_bUseRestoreToMark = false;
                    }
                    else
                    {
                        m_CWizard.m_RstData.m_bUseRestoreToMark = true;
                    }

                    m_CWizard.m_RstData.m_bRestoreBeforeMark = !m_RstProvider.m_bInludeMark;
                    m_CWizard.m_RstData.m_wszMarkTime = m_RstProvider.m_wszMarkTime;
                    m_CWizard.m_RstData.m_wszMarkName = m_RstProvider.m_wszMarkName;
                }
                else
                {
                    RestoreItemData pSelectItemData = m_Wizard.ctrlRstrDBs.treeRestore.m_SelNode.m_Data["ITEMDATA"] as RestoreItemData;

                    if (m_bReseed == false)
                    {
                        // A normal restore follows the same pattern as a clone, except that
                        // by-vdisk sets go next to the database state page.
                        if (m_RstProvider.m_pDataSet.pDBsSet[pSelectItemData.m_cInstance].bByVdisk == true)
                        {
                            m_smWz.AddtoWizard(this, m_Wizard.ctrkRstrVDiskDBState);
                        }
                        else
                        {
                            m_smWz.AddtoWizard(this, m_Wizard.ctrlRstrTLNote);
                        }

                        m_Wizard.m_RstData.m_strPointInTime = m_RstProvider.m_strPointInTime;
                        if (string.IsNullOrEmpty(m_RstProvider.m_strPointInTime))
                        {
                            m_Wizard.m_RstData.m_bPointInTime = false;
                        }
                        else
                        {
                            m_Wizard.m_RstData.m_bPointInTime = true;
                        }
                        if (string.IsNullOrEmpty(m_RstProvider.m_wszMarkName))
                        {
                            m_Wizard.m_RstData.m_bUseRestoreToMark = false;
                        }
                        else
                        {
                            m_Wizard.m_RstData.m_bUseRestoreToMark = true;
                        }
                        m_Wizard.m_RstData.m_bRestoreBeforeMark = !m_RstProvider.m_bInludeMark;
                        m_Wizard.m_RstData.m_wszMarkTime = m_RstProvider.m_wszMarkTime;
                        m_Wizard.m_RstData.m_wszMarkName = m_RstProvider.m_wszMarkName;
                    }
                    else
                    {
                        // A reseed always restores without a standby file, without recovery, to
                        // the original server, and with no point in time or mark.
                        m_Wizard.m_RstData.m_bReseed = true;
                        m_Wizard.m_RstData.m_strStandbyFile = null;
                        m_Wizard.m_RstData.m_bRecovery = false;
                        m_Wizard.m_RstData.m_bRestoreFromOtherServer = false;
                        m_Wizard.m_RstData.m_strNewServer = null;

                        m_Wizard.m_RstData.m_bPointInTime = false;
                        m_Wizard.m_RstData.m_bUseRestoreToMark = false;

                        // Finds the full backup the provider currently has selected through its
                        // instance, database, filegroup and full-backup indices.
                        SmSqlDataSetBackup pFullBackupSet = m_RstProvider.m_pDataSet.pDBsSet[m_RstProvider.m_nInstanceIndex].pDbSet[m_RstProvider.m_nDbIndex].pFGSet[m_RstProvider.m_nFileGroupIndex].pFullSet[m_RstProvider.m_nFullBkIndex];
                        if (m_RstProvider.m_pDataSet.pDBsSet[pSelectItemData.m_cInstance].bByVdisk == true)
                        {
                            SmSqlDataSetByVdisk pByVdiskSet = pFullBackupSet.pByVdiskSet as SmSqlDataSetByVdisk;
                            
                            if (pByVdiskSet != null)
                            {
                                // Each selected vdisk database is restored under its own name and
                                // instance. m_strNewServer ends up holding the instance of the
                                // last selected database in index order.
                                for (int iVirtualDiskDB = 0; iVirtualDiskDB < pByVdiskSet.cByVdiskDbs; iVirtualDiskDB++)
                                {
                                    if (pByVdiskSet.pbSelected[iVirtualDiskDB] == true)
                                    {
                                         pByVdiskSet.ppwszNewDbName[iVirtualDiskDB] = pByVdiskSet.ppwszDbName[iVirtualDiskDB];
                                         pByVdiskSet.ppwszNewInstance[iVirtualDiskDB] = pByVdiskSet.ppwszInstance[iVirtualDiskDB];

                                         m_Wizard.m_RstData.m_strNewServer = pByVdiskSet.ppwszInstance[iVirtualDiskDB];
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A classic reseed keeps the selected database's own name and server.
                            m_Wizard.m_RstData.m_strNewDbName = m_RstProvider.m_pDataSet.pDBsSet[m_RstProvider.m_nInstanceIndex].pDbSet[m_RstProvider.m_nDbIndex].wszDbName;
                            m_Wizard.m_RstData.m_strNewServer = m_RstProvider.m_pDataSet.pDBsSet[m_RstProvider.m_nInstanceIndex].wszServer;
                        }

                        // When DBCC was not selected or could not run on an invalid database, the
                        // verification page comes next; otherwise the run-command page follows
                        // directly.
                        if ((pFullBackupSet.nDBCC == EnumDBCCResult.EDBCCNotSelected) ||
                            (pFullBackupSet.nDBCC == EnumDBCCResult.EDBCCCannotDoOnInvalid))
                        {
                            m_smWz.AddtoWizard(this, m_Wizard.ctrlVerification); 
                        }
                        else
                        {
                            m_smWz.AddtoWizard(this, m_Wizard.ctrlRstrRunCmd);
                        }
                    }
                }
            }
            catch (System.Exception Ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occurred loading the Configuration data. Please try restarting the Wizard.", Ex, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occurred loading the Configuration data. Please try restarting the Wizard.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Hides this page and shows the previous page recorded in the Tag metadata, without
        /// changing any restore data.
        /// </summary>
        public void ActionBack()
        {
            // hide current page
            SMWzPageMetadata wzPage = (this.Tag as SMWzPageMetadata);
            wzPage.m_panelCurrent.Visible = false;
            // set new current page
            m_smWz.ShowWizardPage(wzPage.m_wzPrev);
        }

        /// <summary>
        /// Cancel and Finish are always allowed from this page and need no cleanup.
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
        /// Check if Next button should be enabled/disabled.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                // Reads the page metadata that the constructor stored in Tag.
                SMWzPageMetadata wzPage = (this.Tag as SMWzPageMetadata);
                if (wzPage == null)
                {
                    return false;
                }
                if (wzPage.m_wzNext == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Reseed takes precedence over clone when choosing the help topic; all topics come from
        /// the same compiled help file.
        /// </summary>
        public void ActionHelp()
        {
            string strHelpFile = "GUID-599DF5AE-C49F-4BF0-A96C-E6E71FAFF102.html";
            if (m_bReseed)
            {
                strHelpFile = "GUID-2DEC9D6D-C6B2-44FC-A59C-1C05F30B826C.html";
            }
            else if (m_bClone)
            {
                strHelpFile = "GUID-1E16E4C1-0580-4658-AFFE-17725146F560.html";
            }
            System.Windows.Forms.Help.ShowHelp(this, "SnapMgrSql.chm", strHelpFile);
        }

        public bool InitializeControl()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Builds one group of rows per vdisk database: a database row whose Text is "name
        /// (instance)", then one log row per log with empty Text. The database row's second and
        /// third columns hold "Total Logs = N" and either the mark or the point in time.
        /// </summary>
        private void ShowLogs_ByVDisk()
        {
            string strLog;

            lstResults.Items.Clear();
            m_pDataSet = m_RstProvider.m_pDataSet; 

            if (m_pDataSet == null)
            {
                System.Windows.Forms.MessageBox.Show("Invalid pointer.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // Get the selected full backup (virtual disks)
            SmSqlDataSetByVdisk pByVdiskSet;
            // When the provider cannot return the selected vdisk backup, the list stays empty.
            if (m_RstProvider.GetSelectedVdiskBackup(SMSQLHResult.NotifyType.Information, out pByVdiskSet) == false)
            {
                return;
            }

            if (pByVdiskSet != null)
            {
                if (m_bClone)
                {
                    m_pLogByVDisk = m_CWizard.m_RstProvider.m_pLogByVdisk;
                }
                else
                {
                    m_pLogByVDisk = m_Wizard.m_RstProvider.m_pLogByVdisk;
                }

                for (int i = 0; i < pByVdiskSet.cByVdiskDbs; i++)
                {
                    string strDbName;
                    string strInstance;

                    // The database row's Text is the only non-empty Text in this layout; the
                    // reseed branch of lstResults_ItemChecked relies on this to find group
                    // boundaries.
                    strDbName = string.Format("{0} ({1})", pByVdiskSet.ppwszDbName[i], pByVdiskSet.ppwszInstance[i]);
                    strInstance = string.Format("{0} - {1}", (i + 1), strDbName);
                    ListViewItem lvItemDb = new ListViewItem();
                    lvItemDb.Text = strDbName;
                    lvItemDb.ImageIndex = -1;                        
                    RestoreItemData itemData = new RestoreItemData(m_RstProvider.m_nInstanceIndex, (int)pByVdiskSet.cByVdiskDbs, i);
                    // Starts at zero and is replaced with the number of log rows actually added
                    // once the loop below finishes.
                    itemData.m_cTotalLogs = 0;
                    lvItemDb.Tag = itemData;
                    lstResults.Items.Add(lvItemDb);

                    // An index of -1 means the database has no log set, so it shows zero logs and
                    // a point-in-time column built from DateTime.MaxValue.
                    if ((m_pLogByVDisk.pOneLog[i].nLogSetInstanceIndex != -1 && m_pLogByVDisk.pOneLog[i].nLogSetDbIndex != -1))
                    {
                        if (m_pDataSet.pDBsSet[m_RstProvider.m_nInstanceIndex].pDbSet[m_RstProvider.m_nDbIndex].pLogsByVdisk == null)
                        {
                            lvItemDb.SubItems.Add("Total Logs = 0");
                            SmSqlPitHelp.GetPointInTimeColumnName(DateTime.MaxValue, itemData.m_cTotalLogs, out strLog);
                            lvItemDb.SubItems.Add(strLog);
                        }
                        else
                        {
                            // Finds the log list for this database through the log set instance
                            // and database indices recorded for position i.
                            SmSqlDataSetByVdiskLogDb pByVdiskLogDb = m_pDataSet.pDBsSet[m_RstProvider.m_nInstanceIndex].pDbSet[m_RstProvider.m_nDbIndex].pLogsByVdisk.pByVInstanceSet[m_pLogByVDisk.pOneLog[i].nLogSetInstanceIndex].pByVDbSet[m_pLogByVDisk.pOneLog[i].nLogSetDbIndex];
                            if( pByVdiskLogDb == null || m_pLogByVDisk.pOneLog[i].nLogByVDiskCount == 0)
                            {
                                lvItemDb.SubItems.Add("Total Logs = 0");
                                SmSqlPitHelp.GetPointInTimeColumnName(DateTime.MaxValue, itemData.m_cTotalLogs, out strLog);
                                lvItemDb.SubItems.Add(strLog);
                            }
                            else    
                            {
                                int lvItemLogIndex = 0;
                                int j = 1;
                                // Walks the half-open range [start, start + count) of that log
                                // list.
                                for (int index = m_pLogByVDisk.pOneLog[i].nLogByVDiskStartIndex; index < (m_pLogByVDisk.pOneLog[i].nLogByVDiskStartIndex + m_pLogByVDisk.pOneLog[i].nLogByVDiskCount); ++index)
                                {
                                    strDbName = pByVdiskLogDb.pByVLogSet[index].wszTimeStamp;
                                    // Repeated timestamps get numbered suffixes and are compared
                                    // without regard to case. For A, A, A, B the rows read "A
                                    // (1)", "A (2)", "A (3)" and "B": j counts up inside the run
                                    // and the last entry of the run takes j, then j resets to 1.
                                    if (((index + 1) < (m_pLogByVDisk.pOneLog[i].nLogByVDiskStartIndex + m_pLogByVDisk.pOneLog[i].nLogByVDiskCount)) &&
                                        (string.Compare(strDbName, pByVdiskLogDb.pByVLogSet[index + 1].wszTimeStamp, true) == 0))
                                    {
                                        // If next timesamp is the same as current, append the timestamp postfix to the current entry
                                        strDbName = strDbName + " (" + j + ")";
                                        j++;
                                    }
                                    else
                                    {
                                        if (j > 1)
                                        {
                                            strDbName = strDbName + " (" + j + ")";
                                            j = 1;
                                        }
                                    }
 
                                    // Log numbering starts at 1 for each database, for example "1
                                    // - A (1)".
                                    strInstance = string.Format("{0} - {1}", ++lvItemLogIndex, strDbName);
                                    ListViewItem lvItem = new ListViewItem();
                                    // Empty Text marks this as a log row; the timestamp goes in
                                    // the second column.
                                    lvItem.Text = "";
                                    lvItem.ImageIndex = -1;
                                    lvItem = lstResults.Items.Add(lvItem);
                                    lvItem.SubItems.Add(strInstance);
                                    RestoreItemData logItemData = new RestoreItemData(m_RstProvider.m_nInstanceIndex);
                                    logItemData.m_nLogSetInstanceIndex = m_pLogByVDisk.pOneLog[i].nLogSetInstanceIndex;
                                    logItemData.m_nLogSetDbIndex = m_pLogByVDisk.pOneLog[i].nLogSetDbIndex;
                                    // Stores the absolute index into the log list, not the 1-based
                                    // display number.
                                    logItemData.m_nLogSetLogIndex = index;
                                    lvItem.Tag = logItemData;
                                }

                                itemData.m_cTotalLogs = lvItemLogIndex;

                                strDbName = string.Format("Total Logs = {0}", lvItemLogIndex);
                                lvItemDb.SubItems.Add(strDbName);
                            
                                // A mark name, when present, takes the third column in place of
                                // the point in time.
                                if (String.IsNullOrEmpty(m_pLogByVDisk.pOneLog[i].wszMarkName) == false)
                                {
                                    lvItemDb.SubItems.Add(m_pLogByVDisk.pOneLog[i].wszMarkName);
                                }
                                else
                                {
                                    // The stored point in time is an OLE Automation date value.
                                    SmSqlPitHelp.GetPointInTimeColumnName(DateTime.FromOADate(m_pLogByVDisk.pOneLog[i].dblPointInTime), lvItemLogIndex, out strLog);
                                    lvItemDb.SubItems.Add(strLog);
                                }
                            }
                        }
                    }
                    else
                    {
                        lvItemDb.SubItems.Add("Total Logs = 0");
                        SmSqlPitHelp.GetPointInTimeColumnName(DateTime.MaxValue, itemData.m_cTotalLogs, out strLog);
                        lvItemDb.SubItems.Add(strLog);
                    }
                }

                // Checkboxes are switched on only after the rows exist. m_bFromUser is cleared so
                // that the checks OnActivatePage sets next are not treated as user actions.
                lstResults.CheckBoxes = true;
                m_bFromUser = false;
            }
        }

        /// <summary>
        /// Builds one database row followed by one log row per log backup, from index
        /// m_RstData.m_nStartLogIndex for the provider's m_nLogBkCount entries. Either provider
        /// lookup failing leaves the list empty.
        /// </summary>
        private void ShowLogs_ByClassic()
        {
            m_pDataSet = m_RstProvider.m_pDataSet;             
            
            // Get the selected database
            SmSqlDataSetDatabase pSelDb;
            if (m_RstProvider.GetSelectedDatabase(SMSQLHResult.NotifyType.Information, out pSelDb) == false)
            {
                return;
            }

            // Get the selected dataset instance
            SmSqlDataSetDatabases pSelDbs;
            if (m_RstProvider.GetSelectedDatasetInstance(SMSQLHResult.NotifyType.Information, out pSelDbs) == false)
            {
                return;
            }

            int cLog = m_RstProvider.m_nLogBkCount;
            
            string strDbRealName;           // real instance name based on server and instance name.
            // Combines the agent's instance name with the dataset's server to form the name shown
            // in brackets after the database.
            SmSqlSrvName.BuildFullName(m_Agent.m_strInstance, pSelDbs.wszServer, out strDbRealName);    
            string strDbName = string.Format("{0} [{1}]", pSelDb.wszDbName, strDbRealName);

            // Second, add a root node to the ListView for displaying the database name and find times. 
            ListViewItem lvItemCurRoot = new ListViewItem();
            lvItemCurRoot.Text = strDbName;
            // The database row sits at index 0 with m_cDb 0, which SetSelectionSummary(0, ...) in
            // OnActivatePage depends on.
            RestoreItemData itemCurRootData = new RestoreItemData(m_RstProvider.m_nInstanceIndex);
            itemCurRootData.m_cDb = 0;
            itemCurRootData.m_cTotalLogs = cLog;
            lvItemCurRoot.Tag = itemCurRootData;
            lstResults.Items.Add(lvItemCurRoot);
            strDbName = string.Format("Total Logs = {0}", itemCurRootData.m_cTotalLogs);
            lvItemCurRoot.SubItems.Add(strDbName);
            string strLog;
            SmSqlPitHelp.GetPointInTimeColumnName(m_RstProvider.m_PointInTime, itemCurRootData.m_cTotalLogs, out strLog);
            lvItemCurRoot.SubItems.Add(strLog);
            
            // empty?
            if (itemCurRootData.m_cTotalLogs <= 0)
            {
                lstResults.CheckBoxes = true;
                return;
            }

            long iLogKey = 1;
            long j = 1;
            // Uses the same duplicate-timestamp numbering as the by-vdisk layout; for A, A, B it
            // produces "1 - A (1)", "2 - A (2)" and "3 - B".
            for (long i = m_RstData.m_nStartLogIndex; i < (m_RstData.m_nStartLogIndex + cLog); i++)
            {
                ListViewItem lvItem = new ListViewItem();
                RestoreItemData logItemData = new RestoreItemData(m_RstProvider.m_nInstanceIndex);
                // The absolute index into pSelDb.pLogSet, which GetSelectedLogBackups presumably
                // reads back; only the shown cast to int is certain.
                logItemData.m_nLogIndex = (int)i;
                lvItem.Tag = logItemData;

                // add listview sub item
                strLog = pSelDb.pLogSet[i].wszTimeStamp;
                if (((i + 1) < (m_RstData.m_nStartLogIndex + cLog)) && (string.Compare(strLog, pSelDb.pLogSet[i + 1].wszTimeStamp, true) == 0))
                {
                    // If next timesamp is the same as current, append the timestamp postfix to the current entry
                    strLog = strLog + " (" + j + ")";
                    j++;
                }
                else
                {
                    if (j > 1)
                    {
                        strLog = strLog + " (" + j + ")";
                        j = 1;
                    }
                }

                strDbName = string.Format("{0} - {1}", iLogKey++, strLog);
                lvItem.SubItems.Add(strDbName);
                lstResults.Items.Add(lvItem);
            }

            lstResults.CheckBoxes = true;
        }

        /// <summary>
        /// Requires at least one checked row. It then makes sure at least one database is
        /// highlighted, according to the apply-all or individual radio, before the provider
        /// collects the point in time into txtPIT.
        /// </summary>
        private void btnPointInTime_Click(object sender, EventArgs e)
        {
            if (lstResults.CheckedItems.Count <= 0)
            {
                MessageBox.Show("Please select with a checkmark the database and log backups to restore from the list, then specify the point in time to restore.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (rdApplyAll.Checked)
            {
                // In apply-all mode with nothing highlighted, every checked database is
                // highlighted first.
                if (lstResults.SelectedItems.Count <= 0)
                {
                    m_RstProvider.HighlightAllCheckedDatabases(ref lstResults);
                }
                if (m_RstProvider.HighlightPartialCheckedDatabases(ref lstResults) == false)
                {
                    MessageBox.Show("Please highlight at least one of the databases from the list, then specify the point in time to restore.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            else
            {
                if (m_RstProvider.HighlightDatabases(1, true, true, true, ref lstResults) == false)
                {
                    MessageBox.Show("Please highlight at least one of the databases from the list, then specify the point in time to restore.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            if (m_bByVdisk == true)
            {
                m_RstProvider.StartPointInTimeBtn_ByVdisk(ref txtPIT, ref lstResults);
            }
            else
            {
                m_RstProvider.StartPointInTimeBtn(ref txtPIT, ref lstResults);
            }

            // A point in time and a mark are exclusive, so a chosen point in time clears the mark
            // text.
            if (string.IsNullOrEmpty(txtPIT.Text) == false)
            {
                txtMark.Text = string.Empty;
            }
        }

        /// <summary>
        /// Lets the user pick a marked transaction for the highlighted database. With by-vdisk and
        /// more than one selected database, it first asks for confirmation, because only the first
        /// database's marks are shown; answering No cancels.
        /// </summary>
        private void browseMark_Click(object sender, EventArgs e)
        {
            if (lstResults.CheckedItems.Count <= 0)
            {
                MessageBox.Show("Please select with a checkmark the database and log backups to restore from the list, then specify the mark to restore to.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (m_bByVdisk == true)
            {
                if (m_RstProvider.GetVDiskSelectedDBCount(ref lstResults) > 1)
                {
                    string strMessage = "Multiple databases are selected. Only marks of one database can be displayed at a time. " +
						                "Marks of the first selected database will be displayed and applied to that database. " +
						                "\n\nClick 'YES' to proceed with your selection." +
						                "\n\nClick 'NO' to return to the Restore window. ";
                    DialogResult result = MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.No)
                    {
                        return;
                    }
                }
            }

            if (m_RstProvider.HighlightDatabases(1, true, true, true, ref lstResults) == false)
            {
                MessageBox.Show("Please highlight at least one of the databases from the list, then specify the mark to restore to.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (m_bByVdisk == true)
            {
                m_RstProvider.StartMarkedTransactionBtn_ByVdisk(ref txtMark, ref lstResults);
            }
            else
            {
                m_RstProvider.StartMarkedTransactionBtn(ref txtMark, ref lstResults);
            }

            // A chosen mark clears the point-in-time text.
            if (string.IsNullOrEmpty(txtMark.Text) == false)
            {
                txtPIT.Text = string.Empty;
            }
                        
            // Copies the mark text, even when empty, into the third column of the first
            // highlighted row.
            lstResults.SelectedItems[0].SubItems[2].Text = txtMark.Text;
        }

        /// <summary>
        /// Fills txtPIT or txtMark for the database row at lvIndexDbStart; it does nothing when the
        /// list is empty or that row is not a database row. The ref parameters share names with the
        /// fields and hide them inside this method.
        /// </summary>
        private void SetSelectionSummary(int lvIndexDbStart, bool bByVdisk, SmSqlRestoreLogByVdisk rstLogbyVdisk, SMSQLRestoreProvider rstProvider, ref System.Windows.Forms.ListView lstResults, ref System.Windows.Forms.TextBox txtPIT, ref System.Windows.Forms.TextBox txtMark)
        {
            if (lstResults.Items.Count <= 0)
            {
                return;
            }

            if (RestoreItemData.IsDatabaseBackup(lstResults.Items[lvIndexDbStart].Tag) == false)
            {
                return;
            }
            RestoreItemData dbItemData = lstResults.Items[lvIndexDbStart].Tag as RestoreItemData;
            int iVDiskDatabase = dbItemData.m_cDb;

            double dblPIT = 0.0;
            string strMarkName = null;

            // By-vdisk values come from pOneLog at the row's m_cDb. A positive point in time is
            // taken first, and a mark name then overrides it and resets the point in time to 0.0.
            if (bByVdisk == true)
            {
                if (rstLogbyVdisk.pOneLog[iVDiskDatabase].dblPointInTime > 0.0)
                {
                    dblPIT = rstLogbyVdisk.pOneLog[iVDiskDatabase].dblPointInTime;
                    strMarkName = string.Empty;
                }
                if (String.IsNullOrEmpty(rstLogbyVdisk.pOneLog[iVDiskDatabase].wszMarkName) == false)
                {
                    strMarkName = rstLogbyVdisk.pOneLog[iVDiskDatabase].wszMarkName;
                    dblPIT = 0.0;
                }
            }
            else
            {
                // Classic values come from the provider: its DateTime point in time when its
                // string form is non-empty, and its mark name.
                if (string.IsNullOrEmpty(rstProvider.m_strPointInTime) == false)
                {
                    dblPIT = rstProvider.m_PointInTime.ToOADate();
                }
                if (String.IsNullOrEmpty(rstProvider.m_wszMarkName) == false)
                {
                    strMarkName = rstProvider.m_wszMarkName;
                }
            }

            // A mark wins: it is shown and the point-in-time text is cleared.
            if (string.IsNullOrEmpty(strMarkName) == false)
            {
                txtMark.Text = strMarkName;
                txtPIT.Text = string.Empty;
                return;
            }

            txtMark.Text = string.Empty;

            // When no point in time was found, 0.0 is passed on as the OLE Automation base date.
            DateTime dtPIT = DateTime.FromOADate(dblPIT);
            // SubItems[0] is the row's own Text, the database name.
            string strDBMarkLocation = lstResults.Items[lvIndexDbStart].SubItems[0].Text;
            string strLogInfo;
            txtPIT.Text = SmSqlPitHelp.GetPointInTimeStatus(dtPIT, (int)dbItemData.m_cTotalLogs, strDBMarkLocation, out strLogInfo);
        }

        private void SMSQLWzRstrTLs_Load(object sender, EventArgs e)
        {
            if (m_bClone == true)
            {
                // Clone mode replaces the instruction text once, when the control loads.
                this.lblInfo.Text = "Select log backups to be applied for each database. Highlight each database, then specify a point in time or marked transaction clone if desired.";
            }
        }

        #region Group Container Events
        /// <summary>
        /// Runs after a click or space press on the list. It sets m_bFromUser even when nothing is
        /// selected, so the next checkbox change counts as a user action, then shows the summary
        /// for the database of the highlighted row.
        /// </summary>
        public void ProcessItemSelection()
        {
            try
            {
                m_HighlightLstDbIndexCurrent = -1;
                m_bFromUser = true;

                if (lstResults.SelectedItems.Count <= 0)
                {
                    return;
                }

                int lstDbIndex = -1;
                int lstHighlightIndex = -1;
                // Asks the provider about each row in turn and stops at the first failure or the
                // first row reported as highlighted; the outputs of that last call are used.
                for (int i = 0; i < lstResults.Items.Count; i++)
                {
                    if (m_RstProvider.GetListviewDatabase(i, false, lstResults, out lstDbIndex, out lstHighlightIndex) == false || lstHighlightIndex >= 0)
                    {
                        break;
                    }
                }

                // Nothing is updated unless both a highlighted row and its database row were
                // found.
                if (lstHighlightIndex < 0 || lstDbIndex < 0)
                {
                    return;
                }


                SetSelectionSummary(lstDbIndex, m_bByVdisk, m_pLogByVDisk, m_RstProvider, ref lstResults, ref txtPIT, ref txtMark);
                // A changed highlight raises the tree's database-state, name and target-server
                // change flags of the active wizard.
                if (m_bClone == true)
                {
                    m_CWizard.ctrlRstrDBs.treeRestore.m_bDBStateChanged = true;
                    m_CWizard.ctrlRstrDBs.treeRestore.m_bNameChange = true;
                    m_CWizard.ctrlRstrDBs.treeRestore.m_bTargetServerChange = true;
                }
                else
                {
                    m_Wizard.ctrlRstrDBs.treeRestore.m_bDBStateChanged = true;
                    m_Wizard.ctrlRstrDBs.treeRestore.m_bNameChange = true;
                    m_Wizard.ctrlRstrDBs.treeRestore.m_bTargetServerChange = true;
                }
            }
            catch (Exception me)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while processing restore input", me, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while processing restore input", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Handle mouse click events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void lstResults_ItemClick(object sender, EventArgs e)
        {
            ProcessItemSelection();
        }

        /// <summary>
        /// Keeps checks consistent inside each database group. Only user-driven events are handled,
        /// and the flag is cleared before other rows are changed, so the cascade does not re-enter
        /// this logic.
        /// </summary>
        private void lstResults_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            m_HighlightLstDbIndexCurrent = -1;

            if (m_bFromUser == false)
            {
                return;
            }
            m_bFromUser = false;

            if (m_bReseed)
            {
                if (m_bByVdisk == false)
                {
                    // A classic reseed treats the whole list as one unit: every row takes the new
                    // state.
                    for (int i = 0; i < this.lstResults.Items.Count; i++)
                    {
                        this.lstResults.Items[i].Checked = e.Item.Checked;
                    }
                    return;
                }

                // A by-vdisk reseed uses empty Text to find group boundaries. The upward walk sets
                // rows up to and including the database row, and the downward walk stops at the
                // next database row, so the whole group takes the new state.
                string strTag = lstResults.Items[e.Item.Index].Text;
                for (int i = e.Item.Index - 1; strTag.Length == 0 && i >= 0; i--)
                {
                    this.lstResults.Items[i].Checked = e.Item.Checked;
                    strTag = lstResults.Items[i].Text;
                }
                for (int i = e.Item.Index + 1; i < this.lstResults.Items.Count; i++)
                {
                    strTag = lstResults.Items[i].Text;
                    if (strTag.Length > 0)
                    {
                        return;
                    }
                    this.lstResults.Items[i].Checked = e.Item.Checked;
                }

                return;
            }

            // Classic rules: checking a row checks every row above it; a change on row 0 is copied
            // to all rows below, and a change on any other row unchecks all rows below it. For
            // rows 0 to 5, checking row 3 checks 0 to 3 and unchecks 4 and 5, so the checked logs
            // always form an unbroken run from the first.
            if (m_bByVdisk == false)
            {
                for (int i = e.Item.Index - 1; i >= 0; i--)
                {
                    if (e.Item.Checked == true)
                    {
                        this.lstResults.Items[i].Checked = e.Item.Checked;
                    }
                }
                for (int i = e.Item.Index + 1; i < this.lstResults.Items.Count; i++)
                {
                    if (e.Item.Index != 0)
                    {
                        this.lstResults.Items[i].Checked = false;
                    }
                    else
                    {
                        this.lstResults.Items[i].Checked = e.Item.Checked;
                    }
                }

                return;
            }

            // By-vdisk rules apply the same run-from-the-first pattern inside one group. Checking
            // a log checks the rows above it back to its database row; a change on a database row
            // is copied to its logs, while a change on a log unchecks the logs after it.
            bool bItemData = RestoreItemData.IsDatabaseBackup(lstResults.Items[e.Item.Index].Tag);
            for (int i = e.Item.Index - 1; bItemData == false && i >= 0; i--)
            {
                if (e.Item.Checked == true)
                {
                    this.lstResults.Items[i].Checked = e.Item.Checked;
                }
                bItemData = RestoreItemData.IsDatabaseBackup(lstResults.Items[i].Tag);
            }
            for (int i = e.Item.Index + 1; i < this.lstResults.Items.Count; i++)
            {
                if (RestoreItemData.IsDatabaseBackup(lstResults.Items[i].Tag) == true)
                {
                    return;
                }
                if (RestoreItemData.IsLogBackup(lstResults.Items[e.Item.Index].Tag) == true)
                {
                    this.lstResults.Items[i].Checked = false;
                }
                else
                {
                    this.lstResults.Items[i].Checked = e.Item.Checked;
                }
            }
        }
        /// <summary>
        /// Applies the radio choice to the highlight. Individual mode highlights the first checked
        /// row if nothing is highlighted and records the cursor; apply-all clears the cursor and
        /// highlights every checked database.
        /// </summary>
        public void SelectDatabasesBasedOnIndividualOrAllRadio(ref ListView lstResults)
        {
            if (rdApplyIndividual.Checked == true)
            {
                if (lstResults.SelectedItems.Count <= 0 && lstResults.CheckedItems.Count > 0)
                {
                    lstResults.CheckedItems[0].Selected = true;
                }
                if (m_RstProvider.HighlightPartialCheckedDatabase(ref lstResults) == true)
                {
                    m_HighlightLstDbIndexCurrent = m_RstProvider.FindHighlightedCheckedDatabase(ref this.lstResults);
                }
            }
            else if (rdApplyAll.Checked == true)
            {
                m_HighlightLstDbIndexCurrent = -1;
                m_RstProvider.HighlightAllCheckedDatabases(ref lstResults);
            }
        }
        #endregion

        private void rdApplyAll_CheckedChanged(object sender, EventArgs e)
        {
            // Switching radios raises CheckedChanged on both buttons, so this runs twice; each run
            // follows the radios' current state.
            SelectDatabasesBasedOnIndividualOrAllRadio(ref this.lstResults);
        }

        private void rdApplyIndividual_CheckedChanged(object sender, EventArgs e)
        {
            SelectDatabasesBasedOnIndividualOrAllRadio(ref this.lstResults);
        }

        /// <summary>
        /// Checks every row and, outside reseed mode, also highlights them.
        /// </summary>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            m_HighlightLstDbIndexCurrent = -1;
            m_RstProvider.CheckmarkListview(true, ref lstResults);
            if (m_bReseed == false)
            {
                m_RstProvider.HighlightListview(true, true, ref lstResults);
            }                
        }

        private void btnUnselectAll_Click(object sender, EventArgs e)
        {
            m_HighlightLstDbIndexCurrent = -1;
            // Removes highlights before clearing checks.
            m_RstProvider.HighlightListview(false, false, ref lstResults);
            m_RstProvider.CheckmarkListview(false, ref lstResults);
        }

        private void btnFullDatabaseBackupOnly_Click(object sender, EventArgs e)
        {
            m_HighlightLstDbIndexCurrent = -1;
            // Resets the highlight cursor and lets the provider highlight and check full database
            // backups according to the two false arguments.
            m_RstProvider.HighlightNChkFullDatabaseBackups(false, false, ref lstResults);
        }

        private void groupBox2_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Wired to button1. In apply-all mode every checked database is highlighted; in individual
        /// mode each press moves the highlight to the next checked database.
        /// </summary>
        private void btnHighlight_Click(object sender, EventArgs e)
        {
            if (rdApplyAll.Checked == true)
            {
                m_HighlightLstDbIndexCurrent = -1;                
                m_RstProvider.HighlightAllCheckedDatabases(ref lstResults);
            }
            else if (rdApplyIndividual.Checked == true)
            {

                // Post-increment: a cursor of -1 becomes 0 and starts from the partial highlight;
                // a cursor of 2 becomes 3 and is passed by ref to the provider to pick that
                // checked database.
                if (m_HighlightLstDbIndexCurrent++ < 0)
                {
                    m_RstProvider.HighlightPartialCheckedDatabase(ref lstResults);
                }
                else
                {
                    m_RstProvider.HighlightCheckedDatabaseByIndex(ref m_HighlightLstDbIndexCurrent, ref lstResults);
                }

                // When the step leaves nothing highlighted but rows are checked, the first checked
                // row is highlighted as a fallback.
                if (lstResults.SelectedItems.Count == 0 && lstResults.CheckedItems.Count > 0)
                {
                    lstResults.CheckedItems[0].Selected = true;
                    m_RstProvider.HighlightPartialCheckedDatabase(ref lstResults);
                }

                // The cursor is re-read from the list, so it always reflects the database actually
                // highlighted.
                m_HighlightLstDbIndexCurrent = m_RstProvider.FindHighlightedCheckedDatabase(ref this.lstResults);
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on an explicit Dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzRstrTLs));
            this.colDB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLog = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPIT = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblInfo = new System.Windows.Forms.Label();
            this.groupboxHighlight = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.rdApplyIndividual = new System.Windows.Forms.RadioButton();
            this.rdApplyAll = new System.Windows.Forms.RadioButton();
            this.browsePIT = new System.Windows.Forms.Button();
            this.txtPIT = new System.Windows.Forms.TextBox();
            this.lstResults = new System.Windows.Forms.ListView();
            this.colDBName = new System.Windows.Forms.ColumnHeader();
            this.colLogInfo = new System.Windows.Forms.ColumnHeader();
            this.colPointInTime = new System.Windows.Forms.ColumnHeader();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.btnUnselectAll = new System.Windows.Forms.Button();
            this.groupBoxPointInTime = new System.Windows.Forms.GroupBox();
            this.browseMark = new System.Windows.Forms.Button();
            this.txtMark = new System.Windows.Forms.TextBox();
            this.groupboxSelect = new System.Windows.Forms.GroupBox();
            this.groupboxHighlight.SuspendLayout();
            this.groupBoxPointInTime.SuspendLayout();
            this.groupboxSelect.SuspendLayout();
            this.SuspendLayout();
            // 
            // colDB
            // 
            this.colDB.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            resources.ApplyResources(this.colDB, "colDB");
            this.colDB.Name = "colDB";
            this.colDB.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colLog
            // 
            this.colLog.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colLog, "colLog");
            this.colLog.Name = "colLog";
            this.colLog.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colPIT
            // 
            this.colPIT.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colPIT, "colPIT");
            this.colPIT.Name = "colPIT";
            this.colPIT.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            // 
            // groupboxHighlight
            // 
            this.groupboxHighlight.Controls.Add(this.button1);
            this.groupboxHighlight.Controls.Add(this.rdApplyIndividual);
            this.groupboxHighlight.Controls.Add(this.rdApplyAll);
            this.groupboxHighlight.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.groupboxHighlight, "groupboxHighlight");
            this.groupboxHighlight.Name = "groupboxHighlight";
            this.groupboxHighlight.TabStop = false;
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.btnHighlight_Click);
            // 
            // rdApplyIndividual
            // 
            resources.ApplyResources(this.rdApplyIndividual, "rdApplyIndividual");
            this.rdApplyIndividual.Name = "rdApplyIndividual";
            this.rdApplyIndividual.TabStop = true;
            this.rdApplyIndividual.UseVisualStyleBackColor = true;
            this.rdApplyIndividual.CheckedChanged += new System.EventHandler(this.rdApplyIndividual_CheckedChanged);
            // 
            // rdApplyAll
            // 
            resources.ApplyResources(this.rdApplyAll, "rdApplyAll");
            this.rdApplyAll.Name = "rdApplyAll";
            this.rdApplyAll.TabStop = true;
            this.rdApplyAll.UseVisualStyleBackColor = true;
            this.rdApplyAll.CheckedChanged += new System.EventHandler(this.rdApplyAll_CheckedChanged);
            // 
            // browsePIT
            // 
            resources.ApplyResources(this.browsePIT, "browsePIT");
            this.browsePIT.Name = "browsePIT";
            this.browsePIT.UseVisualStyleBackColor = true;
            this.browsePIT.Click += new System.EventHandler(this.btnPointInTime_Click);
            // 
            // txtPIT
            // 
            resources.ApplyResources(this.txtPIT, "txtPIT");
            this.txtPIT.Name = "txtPIT";
            this.txtPIT.ReadOnly = true;
            this.txtPIT.TabStop = false;
            // 
            // lstResults
            // 
            this.lstResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDBName,
            this.colLogInfo,
            this.colPointInTime});
            this.lstResults.FullRowSelect = true;
            this.lstResults.HideSelection = false;
            resources.ApplyResources(this.lstResults, "lstResults");
            this.lstResults.Name = "lstResults";
            this.lstResults.UseCompatibleStateImageBehavior = false;
            this.lstResults.View = System.Windows.Forms.View.Details;
            this.lstResults.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstResults_ItemChecked);
            this.lstResults.Click += new System.EventHandler(this.lstResults_ItemClick);
            // 
            // colDBName
            // 
            resources.ApplyResources(this.colDBName, "colDBName");
            // 
            // colLogInfo
            // 
            resources.ApplyResources(this.colLogInfo, "colLogInfo");
            // 
            // colPointInTime
            // 
            resources.ApplyResources(this.colPointInTime, "colPointInTime");
            // 
            // btnSelectAll
            // 
            resources.ApplyResources(this.btnSelectAll, "btnSelectAll");
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // btnUnselectAll
            // 
            resources.ApplyResources(this.btnUnselectAll, "btnUnselectAll");
            this.btnUnselectAll.Name = "btnUnselectAll";
            this.btnUnselectAll.UseVisualStyleBackColor = true;
            this.btnUnselectAll.Click += new System.EventHandler(this.btnUnselectAll_Click);
            // 
            // groupBoxPointInTime
            // 
            this.groupBoxPointInTime.Controls.Add(this.browseMark);
            this.groupBoxPointInTime.Controls.Add(this.txtMark);
            this.groupBoxPointInTime.Controls.Add(this.txtPIT);
            this.groupBoxPointInTime.Controls.Add(this.browsePIT);
            resources.ApplyResources(this.groupBoxPointInTime, "groupBoxPointInTime");
            this.groupBoxPointInTime.Name = "groupBoxPointInTime";
            this.groupBoxPointInTime.TabStop = false;
            // 
            // browseMark
            // 
            resources.ApplyResources(this.browseMark, "browseMark");
            this.browseMark.Name = "browseMark";
            this.browseMark.UseVisualStyleBackColor = true;
            this.browseMark.Click += new System.EventHandler(this.browseMark_Click);
            // 
            // txtMark
            // 
            resources.ApplyResources(this.txtMark, "txtMark");
            this.txtMark.Name = "txtMark";
            this.txtMark.ReadOnly = true;
            this.txtMark.TabStop = false;
            // 
            // groupboxSelect
            // 
            this.groupboxSelect.Controls.Add(this.btnUnselectAll);
            this.groupboxSelect.Controls.Add(this.btnSelectAll);
            resources.ApplyResources(this.groupboxSelect, "groupboxSelect");
            this.groupboxSelect.Name = "groupboxSelect";
            this.groupboxSelect.TabStop = false;
            this.groupboxSelect.Enter += new System.EventHandler(this.groupBox2_Enter);
            // 
            // SMSQLWzRstrTLs
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.groupboxSelect);
            this.Controls.Add(this.groupBoxPointInTime);
            this.Controls.Add(this.lstResults);
            this.Controls.Add(this.groupboxHighlight);
            this.Controls.Add(this.lblInfo);
            this.Name = "SMSQLWzRstrTLs";
            this.Load += new System.EventHandler(this.SMSQLWzRstrTLs_Load);
            this.groupboxHighlight.ResumeLayout(false);
            this.groupboxHighlight.PerformLayout();
            this.groupBoxPointInTime.ResumeLayout(false);
            this.groupBoxPointInTime.PerformLayout();
            this.groupboxSelect.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private DataGridViewTextBoxColumn colDB;
        private DataGridViewTextBoxColumn colLog;
        private DataGridViewTextBoxColumn colPIT;
        /// <summary>
        /// Its text is replaced on Load in clone mode.
        /// </summary>
        private Label lblInfo;
        private GroupBox groupboxHighlight;
        private RadioButton rdApplyIndividual;
        private RadioButton rdApplyAll;
        private Button browsePIT;
        /// <summary>
        /// Read-only; filled by the provider's point-in-time routines or by SetSelectionSummary.
        /// </summary>
        private TextBox txtPIT;
        /// <summary>
        /// Three columns: database name or blank, log information, and point in time or mark.
        /// SubItems[1] and SubItems[2] map to the last two columns.
        /// </summary>
        private ListView lstResults;
        private ColumnHeader colDBName;
        private ColumnHeader colLogInfo;
        private ColumnHeader colPointInTime;
        private Button btnSelectAll;
        private Button btnUnselectAll;
        private GroupBox groupBoxPointInTime;
        private GroupBox groupboxSelect;
        /// <summary>
        /// Highlight button, wired to btnHighlight_Click and disabled in reseed mode.
        /// </summary>
        private Button button1;
        private Button browseMark;
        /// <summary>
        /// Read-only; filled by the mark routines or by SetSelectionSummary, and always cleared
        /// when a point in time is chosen.
        /// </summary>
        private TextBox txtMark;
    }
}
