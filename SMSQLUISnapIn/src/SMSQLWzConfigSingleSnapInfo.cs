/*
 * Lets the user choose one SnapInfo directory and applies it to every SQL instance and share-disk
 * set of a configuration wizard. Most of its state comes from the wizard's move page
 * (ctrlConfigMoveDB): the instance list, the new server layout and the disk list. On load,
 * InitializeControl fills treeSQL with each instance's current SnapInfo path and its status, and
 * fills treeStorage with disks through BuildVLDList. Host checkboxes filter which instances are
 * shown. On Next, ActionNext checks the typed path, CommitSIFChange writes it into m_pNewSvr and
 * m_pNewMDbs, and the wizard moves on to the following page.
 */
using System;
using GaldaLor.SnapManager.SMSQLServices;
using SMUIBaseLib;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace SMSQLUISnapIn
{
    [System.ComponentModel.ToolboxItem(false)]
    public class SMSQLWzConfigSingleSnapInfo : System.Windows.Forms.UserControl, ISMWizardPage
    {
        /// <summary>
        /// Agent passed to the constructor; BuildVLDList reads its m_Data flags, and the link
        /// button passes it to ValidateSelectedDisk.
        /// </summary>
        public SMSQLAgent m_Agent;
        /// <summary>
        /// The SnapInfo path being edited. It stays empty until InitializeControl takes the first
        /// valid path it finds, the link button builds one, or ActionNext copies it from the text
        /// box.
        /// </summary>
        public string m_strSIF = "";
        /// <summary>
        /// Set by Initialize by casting the wizard. Load and ActionNext dereference it, so
        /// Initialize must run first and the wizard must be an SMSQLConfigWiz.
        /// </summary>
        public SMSQLConfigWiz m_Wizard;
        /// <summary>
        /// Disk list taken from the move page in InitializeControl. It is indexed by the Tag of
        /// treeStorage rows and searched by the path-to-disk helpers.
        /// </summary>
        public SmLunList m_pVldList;
        /// <summary>
        /// Target instance layout shared with the move page. CommitSIFChange overwrites its
        /// wszDefaultSIF for every instance.
        /// </summary>
        public SmSqlInstances m_pNewSvr;
        /// <summary>
        /// Share-disk sets produced by GetNewSIFsMultiDbPerDisk when the move page has new disks or
        /// shares. It stays null otherwise, so CommitSIFChange skips it.
        /// </summary>
        public SmSqlSnapInfosMultiDbPerDisk m_pNewMDbs;
        /// <summary>
        /// Set to true whenever the shown or chosen SnapInfo path differs from what the instances
        /// already hold, or a stored path had to be discarded. Nothing in this class resets it.
        /// </summary>
        public bool m_bModified;

        protected SMWizBase m_smWz;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private TreeGridView treeSQL;
        private System.Windows.Forms.Button buttonLink;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtSnapInfo;
        private TreeGridView treeStorage;
        private System.Windows.Forms.ImageList imageList;
        private TreeGridColumn disks;
        private System.Windows.Forms.DataGridViewTextBoxColumn empty;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.SplitContainer splitContainerFilterAndDBs;
        private System.Windows.Forms.CheckedListBox checkedListBoxHosts;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Button btnHostpane;
        private System.Windows.Forms.Button button1;
        private TreeGridColumn colItem;
        private TreeGridColumn colsnapinfo;
        private TreeGridColumn colstatus;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.Button button2;

        public SMSQLWzConfigSingleSnapInfo(SMSQLAgent sqlAgent)
        {
            // The agent is stored before InitializeComponent runs, so it is available once the
            // Load event fires.
            m_Agent = sqlAgent;
            InitializeComponent();
            // The page metadata lives in Tag. ActionNext and ActionBack read it back to find the
            // current panel and the next and previous pages.
            SMWzPageMetadata wzData = new SMWzPageMetadata(this);
            this.Tag = wzData;
        }
        #region ISMWizardPage methods
        public SMWizBase WzBase
        {
            set
            {
                m_smWz = value;
            }
            get
            {
                return m_smWz;
            }
        }

        public string NavigationID
        {
            get
            {
                return SMSQLResource.W_CONFIG_SNAPINFO;
            }
        }

        public string PageTitle
        {
            get
            {
                return SMSQLResource.RES_SNAPMGR_CONFIG_SIF_SINGLE_TITLE;
            }
        }

        public void OnActivatePage()
        {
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

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            // The cast gives null for any other wizard type, and the later use of m_Wizard would
            // then throw.
            m_Wizard = m_smWz as SMSQLConfigWiz;

        }

        public void ActionNext()
        {
            try
            {
                // The text box is the source of truth at this point. A path built with the link
                // button is only kept if it still sits in the box.
                m_strSIF = txtSnapInfo.Text;
                // A minimal drive path such as "D:\x" has four characters, so a bare "D:\" (three
                // characters) is rejected here.
                if (m_strSIF.Length < 4)
                {
                    MessageBox.Show("Please enter a path for SnapInfo directory.",
                                    SMSQLResource.MSG_TITLE,
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                string sVLD = null;
                if (m_pVldList != null)
                {
                    // Finds which disk in m_pVldList holds the path and returns its name through
                    // sVLD.
                    SMSQLConfigHelper.GetDiskNameFromFilePath(ref m_strSIF, ref m_pVldList, ref sVLD);
                    // Check if the SIF path is on a local disk
                    if (m_pVldList.cwVLDs > 0)
                    {
                        // The disk is rejected when its name matches, ignoring case, an entry that
                        // is neither marked bUsed nor bGaldaLorDisk. If sVLD is null here, ToLower
                        // throws and the catch below shows the error message.
                        for (long i = 0; i < (long)m_pVldList.cwVLDs; i++)
                        {
                            if (!m_pVldList.rgVLDInfo[i].bUsed && !m_pVldList.rgVLDInfo[i].bGaldaLorDisk)
                            {
                                if (sVLD.ToLower() == m_pVldList.rgVLDInfo[i].strVLD.ToLower())
                                {
                                    MessageBox.Show("SnapInfo directory cannot be moved to a local disk.",
                                                    SMSQLResource.MSG_TITLE,
                                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                            }
                        }
                    }
                }

                // CommitSIFChange shows its own message on failure, so the page just stays where
                // it is.
                if (!CommitSIFChange())
                    return;

                SMWzPageMetadata wzData = this.Tag as SMWzPageMetadata;
                // If a next page is already linked, it is shown again. Otherwise the next page is
                // chosen by IsDataProtectionPossible and added to the wizard after this one.
                if (wzData.m_wzNext != null)
                {
                    wzData.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(wzData.m_wzNext);
                }
                else
                {
                    wzData.m_panelCurrent.Visible = false;
                    if (m_Wizard.IsDataProtectionPossible)
                    {
                        m_smWz.AddtoWizard(this, m_Wizard.ctrlConfigDataSet);
                    }
                    else
                    {
                        //navigate to share configuration
                        m_smWz.AddtoWizard(this, m_Wizard.ctrlConfigRepositoryShare);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception in validation, commit or navigation ends here, and the page stays
                // visible.
                MessageBox.Show("An Error occurred loading the Configuration data. Please try restarting the Wizard.\nDetails : " + ex.Message,
                                SMSQLResource.MSG_TITLE,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        public void ActionBack()
        {
            // Hides this panel and shows the page recorded as previous in the Tag metadata.
            SMWzPageMetadata wzData = this.Tag as SMWzPageMetadata;
            wzData.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(wzData.m_wzPrev);
        }

        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }

        #endregion ISMWizardPage methods
        /// <summary>
        /// True only when Tag holds page metadata that already has a next page linked.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMWzPageMetadata wzData = this.Tag as SMWzPageMetadata;
                if (wzData == null)
                    return false;
                if (wzData.m_wzNext == null)
                    return false;

                return true;
            }
        }

        public void ActionHelp()
        {
            // Opens the help file at a fixed topic.
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-C4DE2F10-AD73-4FA7-B99D-A76D1E0CEF2C.html");
        }

        /// <summary>
        /// Fills the host filter with upper-cased host names, all checked. Each SetItemChecked call
        /// raises ItemCheck, so checkedListBoxHosts_ItemCheck clears and rebuilds treeSQL once for
        /// every host added.
        /// </summary>
        private void PopulateNodeList(SmSqlInstances sqlInstances)
        {
            checkedListBoxHosts.Items.Clear();
            for (int j = 0; j < sqlInstances.cHosts; j++)
            {
                string sServername = sqlInstances.rgHosts[j].wszHost;
                checkedListBoxHosts.Items.Add(sServername.ToUpper());
                checkedListBoxHosts.SetItemChecked(j, true);
            }
        }

        /// <summary>
        /// Builds treeSQL from the move page's instances. A null list shows all instances;
        /// otherwise only instances whose host name matches an entry (ignoring case) are shown. For
        /// each instance it tries the new layout's SnapInfo first, then the current one, then shows
        /// a "Not Set" row. It then refreshes the disk pane, puts m_strSIF into the text box and
        /// selects every row.
        /// </summary>
        private void InitializeControl(List<string> lstSelectedHosts)
        {
            try
            {
                // Shares the move page's objects rather than copies, so changes made here are seen
                // by that page as well.
                m_pNewSvr = m_Wizard.ctrlConfigMoveDB.m_pNewSvr;

                m_pVldList = m_Wizard.ctrlConfigMoveDB.m_pVldList;
                SMSQLWzConfigMove ctrlTemp = m_Wizard.ctrlConfigMoveDB;
                // The share-disk SnapInfo sets are worked out only when the move page has new
                // disks or new shares.
                if ((ctrlTemp.m_nNewDiskList.Count > 0) || (ctrlTemp.m_nNewShare2List1.Count > 0))
                {
                    SMSQLConfigHelper.GetNewSIFsMultiDbDisk(ref ctrlTemp.m_pOldMDbs, ref ctrlTemp.m_nNewDiskList, ref m_pNewMDbs, ref ctrlTemp.m_nNewShare2List1, ref ctrlTemp.m_nNewShare2List2,
                                                            ref m_pVldList, ref ctrlTemp.m_strShareHostList, ref ctrlTemp.m_strShare2HostList);
                }
                int nDisplayed = 0; // Just to display the index of the servers displayed
                for (long j = 0; j < ctrlTemp.m_pDBs.cInstances; j++)
                {
                    // bExisting starts as true and is cleared on a host match. An instance left as
                    // true belongs to an unchecked host and is skipped.
                    bool bExisting = true;
                    if (lstSelectedHosts != null)
                    {
                        foreach (string sHost in lstSelectedHosts)
                        {
                            string sTempHost = string.Empty;
                            if (SMSQLConfigHelper.GetHostNameBySmSqlInstances(ref ctrlTemp.m_pDBs, ref sTempHost, (int)j) && string.Equals(sHost, sTempHost, StringComparison.OrdinalIgnoreCase))
                            {
                                bExisting = false;
                                break;
                            }
                        }
                        if (bExisting)
                            continue;
                    }
                    // A SnapInfo path in the new layout is dropped if the helpers report its disk
                    // as used or as local. Control then falls through to the instance's current
                    // path.
                    if (m_pNewSvr.pDbs[j].wszDefaultSIF != null)
                    {
                        EnumLunType eLunTypeSif = 0;
                        string sVLD = null;
                        SMSQLConfigHelper.GetDiskNameFromFilePath(ref m_pNewSvr.pDbs[j].wszDefaultSIF, ref m_pVldList, ref sVLD);
                        bool bDuplicate = SMSQLConfigHelper.IsDiskUsed(ref sVLD, ref m_pVldList, ref eLunTypeSif);

                        // The local-disk test runs only when the used-disk test returned false.
                        // sVLD is reset and looked up again before it.
                        if (!bDuplicate)
                        {
                            sVLD = null;
                            SMSQLConfigHelper.GetDiskNameFromFilePath(ref m_pNewSvr.pDbs[j].wszDefaultSIF, ref m_pVldList, ref sVLD);
                            bDuplicate = SMSQLConfigHelper.IsLocalDisk(ref sVLD, ref m_pVldList);
                        }
                        if (bDuplicate)
                        {
                            // The rejected path is cleared in the shared layout, so
                            // CommitSIFChange and the move page no longer see it.
                            m_pNewSvr.pDbs[j].wszDefaultSIF = null;
                            m_bModified = true;
                        }
                        else
                        {
                            object[] objs = new object[3];
                            objs[0] = ctrlTemp.m_pDBs.pDbs[j].wszServer;
                            objs[1] = m_pNewSvr.pDbs[j].wszDefaultSIF;
                            objs[2] = "Valid";
                            TreeGridNode rowNode = treeSQL.Nodes.Add(objs);
                            rowNode.ImageIndex = 35;
                            // The first accepted path becomes the proposed SnapInfo. Any later
                            // path that differs ignoring case marks the page modified. For
                            // example, "E:\SI" followed by "e:\si" leaves it unchanged, but
                            // "F:\SI" sets it.
                            if (m_strSIF == "")
                            {
                                m_strSIF = m_pNewSvr.pDbs[j].wszDefaultSIF;
                            }
                            else if (m_strSIF.ToLower() != m_pNewSvr.pDbs[j].wszDefaultSIF.ToLower())
                            {
                                m_bModified = true;
                            }
                            nDisplayed++;
                            // Skips the current-path branch so each instance gets only one row.
                            continue;
                        }
                    }
                    // The same used-or-local test is applied to the instance's current path. A
                    // rejected path is still shown, but as "Invalid", and it marks the page
                    // modified.
                    if (ctrlTemp.m_pDBs.pDbs[j].wszDefaultSIF != null)
                    {
                        EnumLunType eLunTypeSif = 0;
                        string sVLD = null;
                        SMSQLConfigHelper.GetDiskNameFromFilePath(ref ctrlTemp.m_pDBs.pDbs[j].wszDefaultSIF, ref m_pVldList, ref sVLD);
                        bool bDuplicate = SMSQLConfigHelper.IsDiskUsed(ref sVLD, ref m_pVldList, ref eLunTypeSif);
                        if (!bDuplicate)
                        {
                            sVLD = null;
                            SMSQLConfigHelper.GetDiskNameFromFilePath(ref ctrlTemp.m_pDBs.pDbs[j].wszDefaultSIF, ref m_pVldList, ref sVLD);
                            bDuplicate = SMSQLConfigHelper.IsLocalDisk(ref sVLD, ref m_pVldList);
                        }
                        if (bDuplicate)
                        {
                            object[] objs = new object[3];
                            objs[0] = ctrlTemp.m_pDBs.pDbs[j].wszServer;
                            objs[1] = ctrlTemp.m_pDBs.pDbs[j].wszDefaultSIF;
                            objs[2] = "Invalid";
                            TreeGridNode rowNode = treeSQL.Nodes.Add(objs);
                            rowNode.ImageIndex = 35;

                            m_bModified = true;
                            nDisplayed++;
                        }
                        else
                        {
                            object[] objs = new object[3];
                            objs[0] = ctrlTemp.m_pDBs.pDbs[j].wszServer;
                            objs[1] = ctrlTemp.m_pDBs.pDbs[j].wszDefaultSIF;
                            objs[2] = "Valid:";
                            TreeGridNode rowNode = treeSQL.Nodes.Add(objs);
                            rowNode.ImageIndex = 35;

                            nDisplayed++;
                            // Same first-path and differing-path rule as the new-layout branch
                            // above.
                            if (m_strSIF == "")
                            {
                                m_strSIF = ctrlTemp.m_pDBs.pDbs[j].wszDefaultSIF;
                            }
                            else if (m_strSIF.ToLower() != ctrlTemp.m_pDBs.pDbs[j].wszDefaultSIF.ToLower())
                            {
                                m_bModified = true;
                            }
                        }
                    }
                    else    // No SIF is set, then show the default SIF
                    {
                        // The row shows a fixed default path with the status "Not Set". m_strSIF
                        // is not changed by this row.
                        object[] objs = new object[3];
                        objs[0] = ctrlTemp.m_pDBs.pDbs[j].wszServer;
                        objs[1] = "C:\\SMSQL_SnapInfo";

                        objs[2] = "Not Set";
                        TreeGridNode rowNode = treeSQL.Nodes.Add(objs);
                        rowNode.ImageIndex = 35;
                        m_bModified = true;

                        nDisplayed++;
                    }
                }

                // The disk pane is rebuilt from the same host filter, so it lists disks for the
                // shown hosts.
                BuildVLDList(lstSelectedHosts);

                txtSnapInfo.Text = m_strSIF;

                // Select all the rows
                for (int i = 0; i < treeSQL.Nodes.Count; i++)
                {
                    // Selecting every row shows the user that the single path applies to all
                    // listed instances.
                    treeSQL.Nodes[i].Selected = true;
                }
            }
            catch (System.Exception ex)
            {
                // Load errors leave whatever rows were already added in the grid.
                MessageBox.Show("An Error occurred loading the Configuration data. Please try restarting the Wizard.\nDetails : " + ex.Message,
                                SMSQLResource.MSG_TITLE,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Fills treeStorage from m_pVldList, passing the agent's local-disk, cluster and
        /// free-layout flags along with the host filter.
        /// </summary>
        private void BuildVLDList(List<string> lstSelectedHosts)
        {
            SMSQLConfigHelper.AddVLDToList(ref treeStorage,
                                           ref m_pVldList,
                                           m_Agent.m_Data.m_bAllowLocal,
                                           m_Agent.m_Data.m_bMSCS,
                                           false,
                                           1, lstSelectedHosts, m_Agent.m_Data.m_bFreeLayoutEnabled);
        }

        private void SMSQLWzConfigSingleSnapInfo_Load(object sender, EventArgs e)
        {
            // Pure green is the transparent mask colour for the image strip, which is cut into
            // 16x16 icons shared by both grids.
            Color cMask = Color.FromArgb(0, 255, 0);
            imageList.ImageSize = new System.Drawing.Size(16, 16);
            imageList.TransparentColor = cMask;
            imageList.ImageSize = new System.Drawing.Size(16, 16);
            Bitmap bMap = new Bitmap(SMSQLResource.SMSQLimagelist);
            imageList.Images.AddStrip(bMap);
            treeSQL.ImageList = imageList;
            treeStorage.ImageList = imageList;
            // With host data, the checklist drives filtering and grid loading through ItemCheck.
            // Without it, the host pane is collapsed and all instances load once, unfiltered.
            if (m_Wizard.ctrlConfigMoveDB.m_pDBs != null && m_Wizard.ctrlConfigMoveDB.m_pDBs.rgHosts != null)
            {
                PopulateNodeList(m_Wizard.ctrlConfigMoveDB.m_pDBs);
            }
            else
            {
                checkedListBoxHosts.Size = new Size(0, 0);
                checkedListBoxHosts.Visible = false;
                splitContainerFilterAndDBs.SplitterWidth = 1;
                splitContainerFilterAndDBs.SplitterDistance = 0;
                InitializeControl(null);
            }
        }

        /// <summary>
        /// Moves the path to the single disk selected in treeStorage. Rows with children are hosts
        /// and are refused; the selected disk must pass ValidateSelectedDisk and must not be marked
        /// bUsed unless it is an SMB share.
        /// </summary>
        private void buttonLink_Click(object sender, EventArgs e)
        {
            // Disallow the selection if a host node is selected.
            DataGridViewSelectedRowCollection selectedRows = treeStorage.SelectedRows;
            for (int i = 0; i < selectedRows.Count; i++)
            {
                TreeGridNode tgNode = selectedRows[i] as TreeGridNode;
                if (tgNode.HasChildren)
                {
                    MessageBox.Show("You have selected a Host in Disk Selection Pane. Please select a LUN under the a Host and then click button \"<=>\".",
                                    SMSQLResource.MSG_TITLE,
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            // Once that qualification test is passed, an item must at least be selected.
            if (treeStorage.SelectedRows.Count == 1)
            {
                if (!SMSQLConfigHelper.ValidateSelectedDisk(ref treeStorage, ref m_pVldList, ref m_Agent))
                    return;

                // The Tag of a disk row holds its index into m_pVldList.rgVLDInfo.
                int nIndex = Convert.ToInt32(treeStorage.SelectedRows[0].Tag);
                if ((m_pVldList.rgVLDInfo[nIndex].bUsed) && (!m_pVldList.rgVLDInfo[nIndex].bSMBshare))
                {
                    MessageBox.Show("The selected LUN is in use.",
                                    SMSQLResource.MSG_TITLE,
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;    // An unselectable item has been selected.
                }

                m_bModified = true;
                // Only the text box and m_strSIF change here. Instances are not updated until
                // CommitSIFChange runs on Next.
                MakeSIFChangeToResult(ref m_pVldList.rgVLDInfo[nIndex].strVLD);
            }
            else
            {
                MessageBox.Show("Please select a LUN, then click <=> button.",
                                SMSQLResource.MSG_TITLE,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Builds the SnapInfo path from a disk name and shows it. A name longer than one character
        /// gets "SMSQL_SnapInfo" appended directly, so "E:\" gives "E:\SMSQL_SnapInfo". A single
        /// letter "E" gets ":\SMSQL_SnapInfo" and gives the same result.
        /// </summary>
        public void MakeSIFChangeToResult(ref string wszDisk)
        {
            if (wszDisk == null)
            {
                MessageBox.Show("Null pointer.",
                                SMSQLResource.MSG_TITLE,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            m_strSIF = wszDisk;
            if (wszDisk.Length > 1)
            {
                m_strSIF += "SMSQL_SnapInfo";
            }
            else // It can't be 0 length
            {
                m_strSIF += ":\\SMSQL_SnapInfo";
            }

            txtSnapInfo.Text = m_strSIF;
        }

        /// <summary>
        /// Checks the text-box path with PathSearchAndQualify, using a buffer of twice MAX_PATH,
        /// and rejects it if its disk is reported as used. It then stores the trimmed path in every
        /// instance of m_pNewSvr and in every share-disk set of m_pNewMDbs. It returns false, after
        /// a message, on any failure, so ActionNext stays on the page.
        /// </summary>
        private bool CommitSIFChange()
        {
            uint nSize = Convert.ToUInt32((int)SMSQLKeyStrings.MAX_PATH * 2);
            System.Text.StringBuilder sTemp = new System.Text.StringBuilder((int)SMSQLKeyStrings.MAX_PATH * 2);
            string m_MsdashSIF = txtSnapInfo.Text.Trim();

            if (!SMSQLConfigHelper.PathSearchAndQualify(new System.Text.StringBuilder(m_MsdashSIF), out sTemp, nSize))
            {
                MessageBox.Show("The SnapInfo path entered is not a qualified path.",
                                SMSQLResource.MSG_TITLE,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            else
            {
                string strSifPath = sTemp.ToString();
                string sifPath = txtSnapInfo.Text.Trim();
                EnumLunType eLunTypeSif = 0;
                string sVLD = null;
                SMSQLConfigHelper.GetDiskNameFromFilePath(ref sifPath, ref m_pVldList, ref sVLD);
                if (SMSQLConfigHelper.IsDiskUsed(ref sVLD, ref m_pVldList, ref eLunTypeSif))
                {
                    MessageBox.Show("The selected LUN for storing the SnapInfo directory is used for storing a database.",
                                    SMSQLResource.MSG_TITLE,
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                try
                {
                    // Every instance gets the same path. This is the single-SnapInfo rule this
                    // page enforces.
                    for (long j = 0; j < m_pNewSvr.cInstances; j++)
                    {
                        if (m_pNewSvr.pDbs[j].wszDefaultSIF != null)
                        {
                            m_pNewSvr.pDbs[j].wszDefaultSIF = null;
                        }
                        m_pNewSvr.pDbs[j].wszDefaultSIF = sifPath;
                    }

                    if (m_pNewMDbs != null)
                    {
                        for (long j = 0; j < m_pNewMDbs.cShareDisks; j++)
                        {
                            if (m_pNewMDbs.pMDbSet[j].wszSIFPath != null)
                            {
                                m_pNewMDbs.pMDbSet[j].wszSIFPath = null;
                            }
                            m_pNewMDbs.pMDbSet[j].wszSIFPath = sifPath;
                        }
                    }
                }
                catch (System.Exception)
                {
                    // Any exception while writing the paths, including a null m_pNewSvr, is
                    // reported with this message and stops navigation.
                    MessageBox.Show("Out of memory.",
                                    SMSQLResource.MSG_TITLE,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            return true;
        }

        private void treeSQL_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// ItemCheck fires before the checkbox changes, so GetItemChecked still returns the old
        /// state for e.Index. The clicked item is therefore judged by e.NewValue and skipped in the
        /// loop, and the other items are read as they are. For example, unchecking B among A, B and
        /// C gives the list A, C.
        /// </summary>
        private void checkedListBoxHosts_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            List<string> lstHosts = new List<string>();
            try
            {
                if (e.NewValue == CheckState.Checked)
                    lstHosts.Add(checkedListBoxHosts.Items[e.Index] as string);
                for (int nCount = 0; nCount < checkedListBoxHosts.Items.Count; nCount++)
                {
                    if (nCount != e.Index && checkedListBoxHosts.GetItemChecked(nCount))
                        lstHosts.Add(checkedListBoxHosts.Items[nCount] as string);
                }
            }
            catch (System.Exception)
            {
            }
            // The grid is cleared before rebuilding, because InitializeControl only adds rows.
            // This happens even when the list building above failed.
            treeSQL.Nodes.Clear();
            InitializeControl(lstHosts);
        }

        /// <summary>
        /// Releases the designer container, which holds the image list, before the base control is
        /// disposed.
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
        /// Creates and lays out the controls from the resources: the host checklist and treeSQL on
        /// the left, the link button in the middle, treeStorage on the right and the path box
        /// below. It also wires the Load, ItemCheck, link Click and CellContentClick handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzConfigSingleSnapInfo));
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.treeSQL = new TreeGridView();
            this.colItem = new TreeGridColumn();
            this.colsnapinfo = new TreeGridColumn();
            this.colstatus = new TreeGridColumn();
            this.buttonLink = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.txtSnapInfo = new System.Windows.Forms.TextBox();
            this.treeStorage = new TreeGridView();
            this.disks = new TreeGridColumn();
            this.empty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.splitContainerFilterAndDBs = new System.Windows.Forms.SplitContainer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.btnHostpane = new System.Windows.Forms.Button();
            this.checkedListBoxHosts = new System.Windows.Forms.CheckedListBox();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.button1 = new System.Windows.Forms.Button();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.button2 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.treeSQL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeStorage)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.splitContainerFilterAndDBs.Panel1.SuspendLayout();
            this.splitContainerFilterAndDBs.Panel2.SuspendLayout();
            this.splitContainerFilterAndDBs.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.tableLayoutPanel1.SetColumnSpan(this.label2, 3);
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // treeSQL
            // 
            this.treeSQL.AllowUserToAddRows = false;
            this.treeSQL.AllowUserToDeleteRows = false;
            this.treeSQL.AllowUserToResizeRows = false;
            this.treeSQL.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeSQL.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colItem,
            this.colsnapinfo,
            this.colstatus});
            resources.ApplyResources(this.treeSQL, "treeSQL");
            this.treeSQL.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeSQL.ImageList = null;
            this.treeSQL.Name = "treeSQL";
            this.treeSQL.RowHeadersVisible = false;
            this.treeSQL.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.treeSQL.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.treeSQL_CellContentClick);
            // 
            // colItem
            // 
            this.colItem.DefaultNodeImage = null;
            resources.ApplyResources(this.colItem, "colItem");
            this.colItem.Name = "colItem";
            this.colItem.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colItem.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colsnapinfo
            // 
            this.colsnapinfo.DefaultNodeImage = null;
            resources.ApplyResources(this.colsnapinfo, "colsnapinfo");
            this.colsnapinfo.Name = "colsnapinfo";
            this.colsnapinfo.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colsnapinfo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colstatus
            // 
            this.colstatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colstatus.DefaultNodeImage = null;
            resources.ApplyResources(this.colstatus, "colstatus");
            this.colstatus.Name = "colstatus";
            this.colstatus.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colstatus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // buttonLink
            // 
            resources.ApplyResources(this.buttonLink, "buttonLink");
            this.buttonLink.BackColor = System.Drawing.SystemColors.Control;
            this.buttonLink.Name = "buttonLink";
            this.buttonLink.UseVisualStyleBackColor = false;
            this.buttonLink.Click += new System.EventHandler(this.buttonLink_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txtSnapInfo
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtSnapInfo, 2);
            resources.ApplyResources(this.txtSnapInfo, "txtSnapInfo");
            this.txtSnapInfo.Name = "txtSnapInfo";
            // 
            // treeStorage
            // 
            this.treeStorage.AllowUserToAddRows = false;
            this.treeStorage.AllowUserToDeleteRows = false;
            this.treeStorage.AllowUserToResizeRows = false;
            this.treeStorage.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeStorage.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.disks,
            this.empty});
            resources.ApplyResources(this.treeStorage, "treeStorage");
            this.treeStorage.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeStorage.ImageList = this.imageList;
            this.treeStorage.MultiSelect = false;
            this.treeStorage.Name = "treeStorage";
            this.treeStorage.RowHeadersVisible = false;
            this.treeStorage.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // disks
            // 
            this.disks.DefaultNodeImage = null;
            resources.ApplyResources(this.disks, "disks");
            this.disks.Name = "disks";
            this.disks.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // empty
            // 
            resources.ApplyResources(this.empty, "empty");
            this.empty.Name = "empty";
            this.empty.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonLink, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.txtSnapInfo, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.splitContainerFilterAndDBs, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.splitContainer3, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // splitContainerFilterAndDBs
            // 
            resources.ApplyResources(this.splitContainerFilterAndDBs, "splitContainerFilterAndDBs");
            this.splitContainerFilterAndDBs.Name = "splitContainerFilterAndDBs";
            this.splitContainerFilterAndDBs.Panel1.Controls.Add(this.splitContainer1);
            this.splitContainerFilterAndDBs.Panel2.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.btnHostpane);
            this.splitContainer1.Panel2.Controls.Add(this.checkedListBoxHosts);
            // 
            // btnHostpane
            // 
            resources.ApplyResources(this.btnHostpane, "btnHostpane");
            this.btnHostpane.Name = "btnHostpane";
            this.btnHostpane.UseVisualStyleBackColor = true;
            // 
            // checkedListBoxHosts
            // 
            this.checkedListBoxHosts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.checkedListBoxHosts.CheckOnClick = true;
            resources.ApplyResources(this.checkedListBoxHosts, "checkedListBoxHosts");
            this.checkedListBoxHosts.FormattingEnabled = true;
            this.checkedListBoxHosts.Name = "checkedListBoxHosts";
            this.checkedListBoxHosts.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxHosts_ItemCheck);
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Panel1.Controls.Add(this.button1);
            this.splitContainer2.Panel2.Controls.Add(this.treeSQL);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // splitContainer3
            // 
            resources.ApplyResources(this.splitContainer3, "splitContainer3");
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Panel1.Controls.Add(this.button2);
            this.splitContainer3.Panel2.Controls.Add(this.treeStorage);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // SMSQLWzConfigSingleSnapInfo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SMSQLWzConfigSingleSnapInfo";
            this.Load += new System.EventHandler(this.SMSQLWzConfigSingleSnapInfo_Load);
            ((System.ComponentModel.ISupportInitialize)(this.treeSQL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeStorage)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.splitContainerFilterAndDBs.Panel1.ResumeLayout(false);
            this.splitContainerFilterAndDBs.Panel2.ResumeLayout(false);
            this.splitContainerFilterAndDBs.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
