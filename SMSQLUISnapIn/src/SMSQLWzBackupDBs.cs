/*
 * Provides the wizard page for choosing databases to back up or verify, serving either a backup
 * wizard or an AG replica wizard depending on m_bBackup and m_bReplica. Initialize binds the page
 * to its wizard and agent, and the Load event then runs InitializeControl, which disables
 * Next/Back, attaches a new SMSQLBackupProvider to treeBackup and starts an asynchronous tree
 * load. When that load completes, the handler moves onto the UI thread and fills the tree. In
 * replica mode it also fills the node and AG filter lists and narrows the tree to the agent's AG
 * through OnActivatePage, before the wizard buttons are enabled again. The filter pane builds a
 * DatabaseFilterCriteria from the checked hosts, AGs, database type and backup priority and
 * rebuilds the tree, while ActionNext validates through the owning wizard and moves on to the next
 * page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    public partial class SMSQLWzBackupDBs : UserControl, SMUIBaseLib.ISMWizardPage
    {
        /// <summary>
        /// Agent for the target server, taken from whichever wizard Initialize binds; its instance,
        /// server and AG names feed the tree filters, the restore data and the wait label.
        /// </summary>
        public SMSQLAgent m_Agent;
        /// <summary>
        /// Only one of these two is set by Initialize, depending on the mode flags; FilterTree and
        /// the replica branches read m_RWizard without a null check, so they rely on replica mode.
        /// </summary>
        public SMSQLBackupWiz m_Wizard;
        public SMSQLAGReplicaWiz m_RWizard;
        /// <summary>
        /// Mode flags, set by the owner before Initialize runs. Every method tests m_bBackup first,
        /// so backup handling wins if both flags are true.
        /// </summary>
        public bool m_bReplica;
        public bool m_bBackup;
        /// <summary>
        /// Provider behind treeBackup; Initialize creates one with no list, and InitializeControl
        /// replaces it with one bound to listSMSQL.
        /// </summary>
        public SMSQLBackupProvider m_Provider;

        /// <summary>
        /// Last open splitter positions, restored when a collapsed pane is shown again; the
        /// constructor seeds them with the designer layout.
        /// </summary>
        int SplitterDistance1;
        int SplitterDistance2;

        /// <summary>
        /// True while the pane is open; each toggle handler reads the flag to choose a branch and
        /// then flips it.
        /// </summary>
        bool bShownFilterpane = true;
        bool bShownPropertyPane = true;


        public SMSQLWzBackupDBs(SMSQLAgent sqlAgent)
        {
            InitializeComponent();

            // The page metadata is kept in Tag; ActionNext, ActionBack and IsNextSet read it back
            // from there to find the neighbouring pages.
            SMUIBaseLib.SMWzPageMetadata smd = new SMUIBaseLib.SMWzPageMetadata(this);
            this.Tag = smd;

            SplitterDistance1 = this.spltCntrBkupTreeAndFilter.SplitterDistance;
            SplitterDistance2 = this.splitContainerRoot.SplitterDistance;

            // The handler finishes page setup once the tree reports that its asynchronous load has
            // ended.
            treeBackup.eventAysnchLoadComplete += new SMUIBaseLib.SMTree.AysnchronousLoadComplete(treeBackup_eventAysnchLoadComplete);
        }

        /// <summary>
        /// Rebuilds the tree for replica mode, limited to the agent's instance and to AG entries
        /// that depend on the replica type, with every priority and database type allowed.
        /// </summary>
        private void FilterTree(string strAgName)
        {
            var filterCriteria = new DatabaseFilterCriteria();
            filterCriteria.LstHostsName.Add(m_Agent.m_Data.m_instName);
            // With bAgFilter set, only the named AG is listed; AGReplica without it also adds a
            // null entry, and AddDbToAG lists only the null entry. Other replica types leave the
            // AG list empty.
            if (m_RWizard.m_AgData.m_ReplicaType == ReplicaType.AGReplica && m_RWizard.m_AgData.bAgFilter)
            {
                filterCriteria.LstAGsName.Add(strAgName);
            }
            else if(m_RWizard.m_AgData.m_ReplicaType == ReplicaType.AGReplica)
            {
                filterCriteria.LstAGsName.Add(strAgName);
                filterCriteria.LstAGsName.Add(null);
            }
            else if (m_RWizard.m_AgData.m_ReplicaType == ReplicaType.AddDbToAG)
            {
                filterCriteria.LstAGsName.Add(null);
            }

            // A 0..100 priority span and DatabaseType.All leave only the host and AG lists to
            // narrow the tree.
            filterCriteria.BackupPriority[0] = 0;
            filterCriteria.BackupPriority[1] = 100;
            filterCriteria.DbType = DatabaseType.All;

            // The tree is cleared and rebuilt synchronously, then UpdateContainment runs from
            // Nodes[0], which assumes the rebuild produced a root node.
            this.treeBackup.Nodes.Clear();
            this.treeBackup.InitializeCtrl(filterCriteria, false);
            this.treeBackup.UpdateContainment(this.treeBackup.Nodes[0], true);
        }


        /// <summary>
        /// Collapses the filter pane and hides both pane toggle buttons, so the user can't reopen
        /// the filter or property panes afterwards.
        /// </summary>
        private void HideFilter()
        {
            bShownFilterpane = true;
            // Forcing the flag to true makes the toggle always take its collapse branch, whatever
            // the current state. That branch also saves the current width in SplitterDistance1 and
            // sets the button text to ">>".
            btnShowFilterPane_Click(this.btnShowFilterPane, null);
            btnShowFilterPane.Visible = false;
            btnShowPropertyPane.Visible = false;
        }

        /// <summary>
        /// Completion callback of the tree's asynchronous load; it leaves the wait state in every
        /// case, including a null root.
        /// </summary>
        void treeBackup_eventAysnchLoadComplete(object data)
        {
            try
            {
                // The event may arrive off the UI thread, so the handler re-posts itself with
                // BeginInvoke and returns; the posted call then does the work on the UI thread.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new AysnchronousLoadComplete(treeBackup_eventAysnchLoadComplete), new object[] { data });
                    return;
                }

                // With no root node, the tree and filter steps are skipped, but the wait label,
                // progress picture and buttons below are still reset.
                if (treeBackup.m_nodeRoot != null)
                {
                    this.treeBackup.AsynchLoadTree();
                    this.treeBackup.Nodes[0].Expand();

                    // Set the replica info to treeBackup
                    if (m_bReplica)
                    {
                        // Reapplies the replica data that InitializeControl already set, and
                        // PopulateFilterControls then reads m_pDBInfo to build the node and AG
                        // lists.
                        m_Provider.m_pDBInfo = m_RWizard.m_pDBs;
                        m_Provider.m_lVldList = m_RWizard.m_pVldList;
                        m_Provider.m_pMDBInfo = m_RWizard.m_pOldMDbs;
                        PopulateFilterControls(m_Provider);
                        EnableFilterControl(true);
                    }
                    else
                    {
                        // In backup mode the filter pane is hidden and its buttons stay disabled.
                        this.spltCntrBkupTreeAndFilter.Panel1.Hide();
                    }

                    if (m_bReplica)
                    {
                        // The flag must be set before OnActivatePage runs, because that method
                        // only filters and selects nodes when it is true.
                        m_RWizard.bTreeInitialised = true;
                        OnActivatePage();
                    }
                }

                lblPleaseWait.Visible = false;
                // Enable the wizard button
                EnableWizardButtons();

                splitContainerRoot.Visible = true;
                pictureProgress.Visible = false;
                // Collapses the 40-pixel status row so the tree area takes its place.
                this.tableRst.RowStyles[0].Height = 0;
            }
            catch (Exception excp)
            {
                // A wizard closed before the load finished has no window to report to.
                if (this.IsDisposed || !this.IsHandleCreated)
                    return;
                lblPleaseWait.Visible = false;
                pictureProgress.Visible = false;
                EnableWizardButtons();
                System.Windows.Forms.MessageBox.Show("Failed to load backup information. Details: " + excp.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Enables the wizard buttons that the load disabled.</summary>
        private void EnableWizardButtons()
        {
            // Only one wizard's buttons change, and backup mode is checked first.
            if (m_bBackup == true)
            {
                m_Wizard.btnNext.Enabled = true;
                m_Wizard.btnBack.Enabled = true;
            }
            else if (m_bReplica == true)
            {
                m_RWizard.btnNext.Enabled = true;
                m_RWizard.btnBack.Enabled = true;
            }
        }

        /// <summary>
        /// Signature that BeginInvoke uses to re-post the completion handler onto the UI thread.
        /// </summary>
        public delegate void AysnchronousLoadComplete(object data);

        #region NAVIGATIONAL_CONTROLS

        /// <summary>
        /// Wizard host set by Initialize; used to show the next or previous page or to add one.
        /// </summary>
        protected SMUIBaseLib.SMWizBase m_smWz;

        public SMUIBaseLib.SMWizBase WzBase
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


        public string NavigationID
        {
            get
            {
                return SMSQLResource.W_BACKUP_DBs;
            }
        }


        public string PageTitle
        {
            get
            {
                return "Databases to Backup or Verify";
            }
        }


        #region Actions
        /// <summary>
        /// Starts loading the database tree and returns true once the load has begun, before it has
        /// finished. It returns false after showing an error if setup throws.
        /// </summary>
        public bool InitializeControl()
        {
            SMSQLRestoreProvider rstProvider = null;
            SMSQLRestoreData rstData = null;

            try
            {
                // Apply and Show All stay disabled until a replica-mode load finishes; the
                // completion handler enables them only in replica mode.
                EnableFilterControl(false);
                if (m_bBackup == true)
                {
                    // Disable the wizard button
                    m_Wizard.btnNext.Enabled = false;
                    m_Wizard.btnBack.Enabled = false;
                }
                else if (m_bReplica == true)
                {
                    // Disable the wizard button
                    m_RWizard.btnBack.Enabled = false;
                    m_RWizard.btnNext.Enabled = false;

                    // Replica mode prepares the restore side: mounting is on, the restore host is
                    // the agent's server and the SIF directory is empty.
                    m_RWizard.m_RstData.m_bMountDb = true;
                    rstData = m_RWizard.m_RstData;

                    // Set the rst data values
                    rstData.m_strRestoreHost = m_Agent.m_Data.m_strServerName;
                    rstData.m_strSIFDir = String.Empty;

                    // A restore provider already stored on the wizard is reused, so reentering the
                    // page doesn't rebuild it; otherwise a new one is built from the restore data.
                    rstProvider = m_RWizard.m_RstProvider;
                    if (rstProvider == null)
                    {
                        rstProvider = new SMSQLRestoreProvider(listSMSQL, m_Agent);
                        rstProvider.m_strServer = rstData.m_strRestoreHost;
                        rstProvider.m_strSIF = rstData.m_strSIFDir;
                        rstProvider.m_bClone = this.m_bReplica;
                    }
                    // Save the rst Provider information
                    m_RWizard.m_RstProvider = rstProvider;
                }

                // Set the cursor to a wait cursor
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // A new provider is made on every call, replacing the one from Initialize, and is
                // bound to listSMSQL so the tree can fill the property list.
                m_Provider = new SMSQLBackupProvider(listSMSQL, m_Agent);
                SMUIBaseLib.ISMTree smTree = this.treeBackup;

                smTree.TreeProvider = m_Provider;

                // Set the replica info to treeBackup
                if (m_bReplica)
                {
                    // The provider gets the replica wizard's database, validation and old-database
                    // data before the load starts, so the tree can use them while building.
                    m_Provider.m_bReplica = true;
                    m_Provider.m_pDBInfo = m_RWizard.m_pDBs;
                    m_Provider.m_lVldList = m_RWizard.m_pVldList;
                    m_Provider.m_pMDBInfo = m_RWizard.m_pOldMDbs;
                }
                // Returns at once; the completion handler later ends the wait state and re-enables
                // Next/Back.
                treeBackup.AysnchInitializeCtrl();
            }
            catch (Exception e)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                System.Windows.Forms.MessageBox.Show("Failed to load backup information. Details: " + e.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                // The cursor is reset here as well as in the catch, so it is restored on success
                // too.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            return true;
        }
        /// <summary>
        /// Collapses the filter pane each time the page is shown. After the replica tree has
        /// loaded, it narrows the tree to the agent's AG and selects the first database-level node.
        /// </summary>
        public void OnActivatePage()
        {
            HideFilter();

            if (m_bReplica && m_RWizard.bTreeInitialised == true)
            {
                HideFilter();
                FilterTree(m_Agent.m_Data.m_strAgName);
                // Takes the first child of the root, so it expects the filtered tree to have at
                // least one node under the root.
                TreeNode node = this.treeBackup.Nodes[0].Nodes[0];
                this.treeBackup.SelectedNode = node;
                treeBackup.SelectedNode.Expand();
                

                this.treeBackup.Enabled = true;
            }
        }

        /// <summary>
        /// Any key message that carries both the Control and Shift modifier bits toggles the tree's
        /// m_bIsAlt mode and reports the new state. For example, Ctrl+Shift+A also toggles it.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            int keyValue = (int)keyData;

            if (((keyValue & (int)Keys.Control) != 0) &&
                ((keyValue & (int)Keys.Shift) != 0)) 
            {
                treeBackup.m_bIsAlt = !treeBackup.m_bIsAlt;
                if (treeBackup.m_bIsAlt)
                {
                    MessageBox.Show("Selecting any database option is enabled. Press 'Ctrl + Shift' again to disable this mode.", 
                        SMSQLResource.MSG_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    MessageBox.Show("Selecting any database option is disabled. Press 'Ctrl + Shift' again to enable this mode.", 
                        SMSQLResource.MSG_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            // The key is always passed to the base class, so normal key handling still runs after
            // a toggle.
            return base.ProcessCmdKey(ref msg, keyData);
        }


        /// <summary>
        /// Show help button
        /// </summary>
        public bool ShowHelp
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Show BACK button
        /// </summary>
        public bool ShowBack
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Show NEXT button
        /// </summary>
        public bool ShowNext
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Show FINISH button
        /// </summary>
        public bool ShowFinish
        {
            get
            {
                // Finish is hidden because this page always hands over to another page through
                // ActionNext.
                return false;
            }
        }


        /// <summary>
        /// Show CANCEL button
        /// </summary>
        public bool ShowCancel
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Initializes this object with some values
        /// </summary>
        /// <param name="smWz"></param>
        public void Initialize(SMUIBaseLib.SMWizBase smWz)
        {
            // Binds the wizard host, then casts it to the wizard type chosen by the mode flags. A
            // host of the wrong type gives null, and reading m_Agent from it throws.
            m_smWz = smWz;

            if (m_bBackup == true)
            {
                m_Wizard = m_smWz as SMSQLBackupWiz;
                m_Agent = m_Wizard.m_Agent;
            }
            else if (m_bReplica == true)
            {
                m_RWizard = m_smWz as SMSQLAGReplicaWiz;
                m_Agent = m_RWizard.m_Agent;
            }

            // Temporary provider with no list; InitializeControl replaces it before the load
            // starts.
            m_Provider = new SMSQLBackupProvider(m_Agent);
            // Builds a wait message such as "...Loading SQL Server database information from Host
            // : SRV01", using "Cluster" for clustered agents.
            string strLabelMessage = "Please wait... Loading SQL Server database information from";
            strLabelMessage += (m_Agent.m_bIsCluster) ? (" Cluster : ") : (" Host : ");
            strLabelMessage += m_Agent.m_strServer;
            lblPleaseWait.Text = strLabelMessage;
        }


        /// <summary>
        /// Validates that everything is fine with the data before moving on to the next page
        /// </summary>
        private bool ValidateData()
        {
            // Delegates the check of the selected databases to the owning wizard's handler; false
            // keeps the user on this page.
            if (m_bBackup == true)
            {
                if (m_Wizard.Backup_handler() == false)
                {
                    return false;
                }
            }
            else if (m_bReplica == true)
            {
                if (m_RWizard.Replica_handler() == false)
                {
                    return false;
                }

                // Allocates one recovery flag per selected database, all set to true. With no
                // selection, the existing array is left unchanged.
                if (m_RWizard.m_nSelected > 0)
                {
                    m_RWizard.m_pbRecovery = new bool[m_RWizard.m_nSelected];
                    for (int nCtr = 0; nCtr < m_RWizard.m_nSelected; nCtr++)
                    {
                        m_RWizard.m_pbRecovery[nCtr] = true;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Validates and then advances. A page already recorded in m_wzNext is shown again;
        /// otherwise the next page is chosen by mode and added to the wizard. Any exception is
        /// reported in a message box and the page stays.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                if (ValidateData() == false)
                {
                    return;
                }

                SMUIBaseLib.SMWzPageMetadata smd = this.Tag as SMUIBaseLib.SMWzPageMetadata;

                // check if the next page is critical for wizard to load
                if (smd.m_wzNext != null)
                {
                    // The current panel is hidden before the next page is shown, so only one page
                    // stays visible.
                    smd.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(smd.m_wzNext);
                    return;
                }

                // it is not critical... simple lightweight page
                // hide current panel
                smd.m_panelCurrent.Visible = false;

                // Backup mode always continues with the backup options page.
                if (m_bBackup == true)
                {
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlBackupOptions);
                }
                else if (m_bReplica == true)
                {
                    // Fill the list with all selected DBs
                    foreach (string strDB in m_RWizard.m_lstSelDBs)
                    {
                        // Selected databases are keyed by lowercase name, keeping the original
                        // spelling as the value.
                        m_RWizard.m_htNewDBs.Add(strDB.ToLower(), strDB);
                    }

                    // Replica mode always asks for a log backup afterwards; bQuick chooses between
                    // the backup management page and the add-replicas page.
                    m_RWizard.m_BackupData.m_bLogBackupAfter = true;
                    if (m_RWizard.bQuick == false)
                    {
                        m_smWz.AddtoWizard(this, m_RWizard.ctrlBackupMgmt);
                    }
                    else
                    {
                        m_smWz.AddtoWizard(this, m_RWizard.ctrlAddReplicas);
                    }
                }
            }
            catch (Exception excp)
            {
                System.Windows.Forms.MessageBox.Show("An error occurred loading configuration data. " +
                    "Restart the Configuration Wizard.\nDetails : " + excp.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }
        }


        public void ActionBack()
        {
            // Hides this page and shows the previous page recorded in the metadata.
            SMUIBaseLib.SMWzPageMetadata smd = this.Tag as SMUIBaseLib.SMWzPageMetadata;

            smd.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(smd.m_wzPrev);
        }

        public bool ActionCancel()
        {
            // Always allows cancel, with no cleanup here.
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }

        /// <summary>
        /// True only when Tag holds page metadata that already records a next page.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMUIBaseLib.SMWzPageMetadata smd = this.Tag as SMUIBaseLib.SMWzPageMetadata;
                if (smd == null)
                {
                    return false;
                }
                if (smd.m_wzNext == null)
                {
                    return false;
                }
                return true;
            }
        }

        #endregion


        public void ActionHelp()
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-07E067C4-2A43-4ECC-8AC3-E14766D830E0.html");
        }

        #endregion

        private void tableRst_Paint(object sender, PaintEventArgs e)
        {
            
        }

        private void SMSQLWzBackupDBs_Load(object sender, EventArgs e)
        {
            // Loading the control starts the tree load; the returned success flag is not used
            // here.
            InitializeControl();
        }

        #region Filter part
        /// <summary>
        /// Populate the filter controls with the give information
        /// </summary>
        /// <param name="bkupProvider">Backup provider holding the instance information</param>
        void PopulateFilterControls(SMSQLBackupProvider bkupProvider)
        {
            // Fills the node list with every instance's server name and maps each host to its
            // named AGs. It then widens the filter pane, selects the first database type and
            // disables the AG inputs. Errors are shown in a message box.
            try
            {
                // clear all items
                chkLstBoxNodes.Items.Clear();
                chkLstBoxAGs.Items.Clear();

                
                SmSqlInstances pDBInfo = bkupProvider.m_pDBInfo;
                Dictionary<string, List<string>> lstNodeToAGs = new Dictionary<string, List<string>>();
                
                for (int nInst = 0; nInst < pDBInfo.cInstances; nInst++)
                {
                    string strHostName = pDBInfo.pDbs[nInst].wszServer;
                    // Every instance is listed, including ones with empty or repeated server
                    // names.
                    chkLstBoxNodes.Items.Add(strHostName);
                    List<string> lstHostAgs = new List<string>();
                    for (int nAgs = 0; nAgs < pDBInfo.pDbs[nInst].cAGs; nAgs++)
                    {
                        if (!string.IsNullOrEmpty(pDBInfo.pDbs[nInst].rgAGs[nAgs].wszAGName))
                        {
                            lstHostAgs.Add(pDBInfo.pDbs[nInst].rgAGs[nAgs].wszAGName);
                        }
                    }
                    // Only hosts with a name and at least one named AG go into the map; for a
                    // repeated host, the first instance's AGs are kept.
                    if (!string.IsNullOrEmpty(strHostName) && lstHostAgs != null && lstHostAgs.Count != 0)
                    {
                        if (!lstNodeToAGs.ContainsKey(strHostName))
                        {
                            lstNodeToAGs.Add(strHostName, lstHostAgs);
                        }
                    }
                }
                // The map is kept on the list's Tag, where chkLstBoxNodes_ItemCheck reads it to
                // fill the AG list.
                chkLstBoxNodes.Tag = lstNodeToAGs;

                // set default dbtype
                cbDBType.SelectedIndex = 0;

                // Opens the pane so that only the dummy button's width, the splitter and a
                // 10-pixel margin remain for the other side. For example, width 800, dummy button
                // 150 and splitter 4 give a distance of 636.
                spltCntrBkupTreeAndFilter.SplitterDistance = spltCntrBkupTreeAndFilter.Width - btnDummy.Width - spltCntrBkupTreeAndFilter.SplitterWidth - 10;

                // disable the AG related inputs. They will be enabled if the user selects any items from the AG list
                EnableAGReleatedInputCtl(false);
            }
            catch (Exception excp)
            {
                System.Windows.Forms.MessageBox.Show("Exception in PopulateFilterControls: " + excp.Message);
            }
        }
        /// <summary>
        /// Rebuilds the AG list from scratch on each node check change, so earlier AG check marks
        /// are lost.
        /// </summary>
        private void chkLstBoxNodes_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            try
            {
                chkLstBoxAGs.Items.Clear();
                Dictionary<string, List<string>> lstNodeToAGs = chkLstBoxNodes.Tag as Dictionary<string, List<string>>;
                // ItemCheck fires before the item's state changes, so the changing item's state
                // comes from e.NewValue and it is skipped in the loop below.
                if (e.NewValue == CheckState.Checked)
                {
                    List<string> listAgs;
                    // A host missing from the map, such as one with no AGs, adds nothing.
                    if (lstNodeToAGs.TryGetValue(chkLstBoxNodes.Items[e.Index] as string, out listAgs))
                    {
                        foreach (string agName in listAgs)
                        {
                            chkLstBoxAGs.Items.Add(agName);
                        }
                    }
                }

                for (int i = 0; i < chkLstBoxNodes.Items.Count; i++)
                {
                    if (i != e.Index && chkLstBoxNodes.GetItemChecked(i))
                    {
                        List<string> listAgs;
                        if (lstNodeToAGs.TryGetValue(chkLstBoxNodes.Items[i] as string, out listAgs))
                        {
                            foreach (string agName in listAgs)
                            {
                                chkLstBoxAGs.Items.Add(agName);
                            }
                        }
                    }
                }
                // The AG inputs are enabled only when the rebuilt list has items and some are
                // selected; then the duplicates that come from hosts sharing an AG are removed.
                EnableAGReleatedInputCtl(chkLstBoxAGs.Items.Count != 0 && chkLstBoxAGs.SelectedItems.Count != 0);

                RemoveDuplicateItems(chkLstBoxAGs);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps the first occurrence of each item and removes later ones, using a case-sensitive
        /// compare. Scanning from the end means a removal never shifts an index still to be
        /// checked. For example, [A,B,A,C,B] becomes [A,B,C].
        /// </summary>
        private void RemoveDuplicateItems(CheckedListBox chkListtBox)
        {
            for (int nCount = 0; nCount < chkListtBox.Items.Count - 1; nCount++)
            {
                for (int nIndex = chkListtBox.Items.Count - 1; nIndex > nCount; nIndex--)
                {
                    if (string.Compare((chkListtBox.Items[nCount] as string), (chkListtBox.Items[nIndex] as string)) == 0)
                    {
                        // remove the item from list
                        chkListtBox.Items.RemoveAt(nIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Case-insensitive check of whether a name is already in the node list.
        /// </summary>
        private bool ItemAlreadyPresent(string strItem)
        {
            bool bRet = false;
            for (int nIndex = 0; nIndex < chkLstBoxNodes.Items.Count; nIndex++)
            {
                if (String.Compare(strItem, (chkLstBoxNodes.Items[nIndex] as string), true) == 0)
                {
                    bRet = true;
                    break;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Double-clicking checks every instance on the same node as the selected one.
        /// </summary>
        private void chkLstBoxNodes_MouseDoubleClick(object sender, EventArgs e)
        {
            try
            {
                string selectedItem = (chkLstBoxNodes.SelectedItem as string);
                if (string.IsNullOrEmpty(selectedItem))
                {
                    MessageBox.Show("Please select an instance before double clicking to select all instances on same node", SMSQLResource.MSG_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The node is the text before the first backslash: "SRV1\INST2" and "SRV1" both
                // give "SRV1", and matching is case-sensitive.
                string nodeName = selectedItem.Split('\\')[0];

                for (int nIndex = 0; nIndex < chkLstBoxNodes.Items.Count; nIndex++)
                {
                    if (string.Equals(nodeName, chkLstBoxNodes.Items[nIndex].ToString().Split('\\')[0]))
                    {
                        // Each check raises ItemCheck, which rebuilds the AG list.
                        chkLstBoxNodes.SetItemChecked(nIndex,true);
                    }
                }
            }
            catch (Exception)
            {
            }
            
        }

        /// <summary>
        /// Database type, replica preference and both priority bounds are enabled or disabled
        /// together.
        /// </summary>
        private void EnableAGReleatedInputCtl(bool bEnable)
        {
            cbDBType.Enabled = bEnable;
            chkPrefBackupReplica.Enabled = bEnable;
            bkupPrioMin.Enabled = bEnable;
            bkupPrioMax.Enabled = bEnable;
        }

        /// <summary>
        /// Keeps the AG-related inputs enabled while at least one AG stays checked.
        /// </summary>
        private void chkLstBoxAGs_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            try
            {
                if (e.NewValue == CheckState.Checked)
                {
                    EnableAGReleatedInputCtl(true);
                    return;
                }
                // The changing item still shows its old state here, so it is skipped, and the
                // inputs stay on only if another AG is checked.
                bool bItemFound = false;
                for (int i = 0; i < chkLstBoxAGs.Items.Count; i++)
                {
                    if (i != e.Index && chkLstBoxAGs.GetItemChecked(i))
                    {
                        bItemFound = true;
                        break;
                    }
                }
                EnableAGReleatedInputCtl(bItemFound);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// on click of apply filter button, call the filter logic.
        /// </summary>
        private void btnApplyFilter_Click(object sender, EventArgs e)
        {
            // Builds the criteria from the checked hosts and AGs; an empty check list adds no
            // names.
            DatabaseFilterCriteria filterCriteria = new DatabaseFilterCriteria();
            for (int nHostsIndex = 0; nHostsIndex < chkLstBoxNodes.Items.Count; nHostsIndex++)
            {
                if (chkLstBoxNodes.GetItemChecked(nHostsIndex))
                {
                    filterCriteria.LstHostsName.Add(chkLstBoxNodes.Items[nHostsIndex] as string);
                }
            }
            
            for (int nAGIndex = 0; nAGIndex < chkLstBoxAGs.Items.Count; nAGIndex++)
            {
                if (chkLstBoxAGs.GetItemChecked(nAGIndex))
                {
                    filterCriteria.LstAGsName.Add(chkLstBoxAGs.Items[nAGIndex] as string);
                }
            }

            // Combo index 1 maps to Primary and 2 to Secondary; index 3, 0 or no selection maps to
            // All.
            switch (cbDBType.SelectedIndex)
            {
                case 1:
                    filterCriteria.DbType = DatabaseType.Primary;
                    break;
                case 2:
                    filterCriteria.DbType = DatabaseType.Secondary;
                    break;
                case 3:
                    filterCriteria.DbType = DatabaseType.All;
                    break;
                default:
                    filterCriteria.DbType = DatabaseType.All;
                    break;
            }

            // Bounds are truncated to int and each must be in 1..100, otherwise a warning is shown
            // and the tree is not rebuilt. A min above the max is not checked.
            filterCriteria.BackupPriority[0] = (int)bkupPrioMin.Value;
            filterCriteria.BackupPriority[1] = (int)bkupPrioMax.Value;

            if ((filterCriteria.BackupPriority[0] < 1 || filterCriteria.BackupPriority[0] > 100) ||
                (filterCriteria.BackupPriority[1] < 1 || filterCriteria.BackupPriority[1] > 100))
            {
                MessageBox.Show("Backup priority should be in the range [1,100].", SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            filterCriteria.PrefBackupReplica = this.chkPrefBackupReplica.Checked;

            // The tree is rebuilt synchronously with the new criteria and its root is expanded.
            this.treeBackup.Nodes.Clear();
            this.treeBackup.InitializeCtrl(filterCriteria, false);
            this.treeBackup.Nodes[0].Expand();
        }

        private void btnShowAll_Click(object sender, EventArgs e)
        {
            Unfilter(); 
        }

        /// <summary>
        /// Null criteria rebuild the tree without any filter.
        /// </summary>
        private void Unfilter()
        {
            this.treeBackup.Nodes.Clear();
            this.treeBackup.InitializeCtrl(null, false);
            this.treeBackup.Nodes[0].Expand();
        }

        /// <summary>
        /// This function handle the show/hide filter pane
        /// </summary>
        private void btnShowFilterPane_Click(object sender, EventArgs e)
        {
            // The sender must be the toggle button; HideFilter passes it directly. ">>" means the
            // pane is collapsed and "<<" means it is open.
            Button currentFilterButton = sender as Button;

            if (bShownFilterpane)
            {
                // The current width is saved before collapsing to 0, so reopening restores any
                // position the user had dragged.
                SplitterDistance1 = spltCntrBkupTreeAndFilter.SplitterDistance;
                spltCntrBkupTreeAndFilter.SplitterDistance = 0;
                currentFilterButton.Text = ">>";
                bShownFilterpane = false;
                
            }
            else
            {
                spltCntrBkupTreeAndFilter.SplitterDistance = SplitterDistance1;
                currentFilterButton.Text = "<<";
                bShownFilterpane = true;
            }
            
        }

        /// <summary>
        /// This function handle the show/hide Property pane
        /// </summary>
        private void btnShowPropertyPane_Click(object sender, EventArgs e)
        {
            // The property pane toggle uses the opposite arrows: "<<" when collapsed and ">>" when
            // open.
            Button currentFilterButton = sender as Button;

            if (bShownPropertyPane)
            {
                SplitterDistance2 = splitContainerRoot.SplitterDistance;
                // Collapses the property side by moving the splitter to the full container width,
                // after saving the old distance for restore.
                splitContainerRoot.SplitterDistance = splitContainerRoot.Width;
                currentFilterButton.Text = "<<";
                bShownPropertyPane = false;

            }
            else
            {
                splitContainerRoot.SplitterDistance = SplitterDistance2;
                currentFilterButton.Text = ">>";
                bShownPropertyPane = true;
            }

        }

        #endregion

        /// <summary>
        /// Enables or disables Apply and Show All; they stay off until a replica-mode load
        /// completes.
        /// </summary>
        private void EnableFilterControl(bool bEnabled)
        {
            btnApplyFilter.Enabled = bEnabled;
            btnShowAll.Enabled = bEnabled;
        }

    }
}
