/*
 * Lets the user move the default SnapInfo directory of each SQL Server instance whose current one
 * is not usable. InitializeControl reads three objects owned by the wizard's move page
 * (ctrlConfigMoveDB): m_pDBs holds each instance's current setting, m_pNewSvr holds the new
 * setting and m_pVldList holds the disk list. It sorts every instance into treeSQL, which lists
 * instances still needing a location, or treeResults, which lists instances already resolved, and
 * it fills treeStorage with disks. The "<=>" button, Reconfigure and Details move rows between the
 * two trees and write the chosen path into m_pNewSvr. Every instance row's Tag is its index into
 * the pDbs arrays, and Initialize must run before any of this because m_Wizard is set there.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using SMUIBaseLib;
using SMSQLClientCommon;

using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    //this is used while modifying the snapinfo path
    public partial class SMSQLWzConfigMoveSIF : UserControl, ISMWizardPage
    {
        /// <summary>
        /// The wizard host, set by Initialize or WzBase; ActionNext and ActionBack navigate through
        /// it.
        /// </summary>
        public SMWizBase m_smWz;
        /// <summary>
        /// Taken from the constructor, then replaced in Initialize by the wizard's own agent;
        /// supplies the instance name for Details and the layout flags for BuildVLDList.
        /// </summary>
        public SMSQLAgent m_Agent;
        /// <summary>
        /// m_smWz cast to SMSQLConfigWiz; null when the host is another wizard type, and nearly
        /// every method dereferences it.
        /// </summary>
        public SMSQLConfigWiz m_Wizard;
        public List<string> m_LogDisk;
        /// <summary>
        /// Set to true whenever a path is changed or an instance is found needing relocation; this
        /// class never resets it.
        /// </summary>
        public bool m_bModified = false;
        /// <summary>
        /// When true, ActionNext copies the flag onto the move page as m_bModified and then clears
        /// it here.
        /// </summary>
        public bool m_bSet2Modify = false;
        /// <summary>
        /// The same disk list object as the move page's, taken in InitializeControl; treeStorage
        /// row Tags index its rgVLDInfo array.
        /// </summary>
        public SmLunList m_pVldList;
        /// <summary>
        /// The move page's new-settings object, shared by reference, so paths written here are seen
        /// there; pDbs uses the same indexes as m_pDBs.pDbs, and a null wszDefaultSIF means no new
        /// path has been chosen.
        /// </summary>
        public SmSqlInstances m_pNewSvr;

        public SMSQLWzConfigMoveSIF(SMSQLAgent exAgent)
        {
            m_Agent = exAgent;
            InitializeComponent();

            buttonLink.Enabled = true;

            // ActionNext, ActionBack and IsNextSet read the panel and the neighbouring pages from
            // this metadata object stored in Tag.
            SMWzPageMetadata meta = new SMWzPageMetadata(this);
            this.Tag = meta;

        }

        /// <summary>
        /// With a host list, PopulateNodeList checks each host, and each check fires
        /// checkedListBoxHosts_ItemCheck, which rebuilds the trees. Without one, the host pane is
        /// hidden and every instance is loaded.
        /// </summary>
        public void OnActivatePage()
        {
            // Populating the hosts
            if (m_Wizard.ctrlConfigMoveDB.m_pDBs != null && m_Wizard.ctrlConfigMoveDB.m_pDBs.rgHosts != null)
            {
                PopulateNodeList(m_Wizard.ctrlConfigMoveDB.m_pDBs);
            }
            else
            {
                // we will not populate Database instances and LUNS without selecting the hosts, since it takes more time to populate
                //so the following code will hide the instances selection pane and host selection pane

                checkedListBoxHosts.Size = new Size(0, 0);
                checkedListBoxHosts.Visible = false;
                splitContainerFilterAndDBs.SplitterWidth = 1;
                // With Panel1MinSize 0 set by the designer, a distance of 0 collapses the host
                // pane entirely and gives the width to the instance pane.
                splitContainerFilterAndDBs.SplitterDistance = 0;

                // A null host list means no host filter, so every instance is classified.
                InitializeControl(null);
            }
        }

        #region ISMWizardPage Members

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

        public String NavigationID
        {
            // Key the wizard uses to identify this page.
            get { return SMSQLResource.W_CONFIG_SNAPINFO; }
        }

        public String PageTitle
        {
            get
            {
                return SMSQLResource.SI_PAGE_TITLE;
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
        /// Must run before OnActivatePage and the button handlers, which all read m_Wizard; it
        /// throws if smWz is not an SMSQLConfigWiz, since m_Wizard is then null.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMSQLConfigWiz;
            m_Agent = m_Wizard.m_Agent;
        }

        public void ActionNext()
        {
            try
            {
                // The first row found in treeSQL shows the warning and returns, so the page cannot
                // advance while any instance still waits for a location.
                int nCount = treeSQL.Nodes.Count;
                //need to check if there are any invalid strings
                for (int i = 0; i < nCount; i++)
                {
                    int nIndex = Convert.ToInt32(treeSQL.Nodes[i].Tag);
                    MessageBox.Show("There are still default SnapInfo directories for SQL Server instances in invalid locations for use with SnapManager." +
                            "Please set them to valid paths before proceeding further.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (m_bSet2Modify == true)
                {
                    // Marks the move page changed so its settings are treated as modified later in
                    // the wizard.
                    m_Wizard.ctrlConfigMoveDB.m_bModified = true;
                    m_bSet2Modify = false;
                }
                SMWzPageMetadata meta = this.Tag as SMWzPageMetadata;
                // The current panel is hidden before the next page is added.
                meta.m_panelCurrent.Visible = false;

                //Go to the Repository share page for a single SnapInfo directory shared by several hosts, else go to the next page
                if ((m_Wizard.ctrlSnapInfoType.rdSingle.Checked) && (m_Wizard.m_pDBs.rgHosts != null))
                {
                    // A single shared SnapInfo directory across hosts needs the repository share
                    // page; otherwise the wizard goes to ctrlConfigDBDSIF.
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlConfigRepositoryShare);
                }
                else
                {
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlConfigDBDSIF);
                }
            }
            catch (System.Exception exc)
            {
                MessageBox.Show("An error occurred while loading the configuration data. " +
                    "Retry the operation.\nDetails : " + exc.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        public void ActionBack()
        {
            SMWzPageMetadata meta = Tag as SMWzPageMetadata;
            // Hides this panel, then shows the page recorded as previous in the metadata.
            meta.m_panelCurrent.Visible = false;

            m_smWz.ShowWizardPage(meta.m_wzPrev);
        }
        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return false;
        }

        /// <summary>
        /// True only when Tag holds metadata that already names a next page.
        /// </summary>
        bool IsNextSet
        {
            get
            {
                SMWzPageMetadata meta = Tag as SMWzPageMetadata;
                if (meta == null)
                {
                    return false;
                }
                else if (meta.m_wzNext == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public void ActionHelp()
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-C4DE2F10-AD73-4FA7-B99D-A76D1E0CEF2C.html");
        }

        #endregion
        /// <summary>
        /// Checks run in this order: a host row in treeStorage is rejected first (host rows are the
        /// nodes with children), then a missing instance selection, then a missing disk selection.
        /// Any exception is reported and counts as failure.
        /// </summary>
        public bool ValidateSelection()
        {

            try
            {
                DataGridViewSelectedRowCollection storageSelNodes = this.treeStorage.SelectedRows;
                DataGridViewSelectedRowCollection sqlSelNodes = this.treeSQL.SelectedRows;

                // Dont let the user select a host.
                for (int nItem = 0; nItem < storageSelNodes.Count; nItem++)
                {
                    TreeGridNode node = storageSelNodes[nItem] as TreeGridNode;
                    if (node.HasChildren == true)
                    {
                        MessageBox.Show("You have selected a Host in Disk Selection Pane. Please select a LUN under the a Host and then click button \"<=>\"."
                            , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                }

                if (sqlSelNodes == null || sqlSelNodes.Count <= 0)
                {
                    MessageBox.Show("Select the SQL objects to be moved and the LUN, then click <=> "
                        , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                if (storageSelNodes == null || storageSelNodes.Count <= 0)
                {
                    MessageBox.Show("Select a LUN, then click <=> "
                        , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            catch (Exception exc)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while validating the input.",
                  exc, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while validating the input.",
                  MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            return true;
        }

        #region Control Events
        private void buttonLink_Click(object sender, EventArgs e)
        {

            if (!ValidateSelection())
                return;

            // ValidateSelection guarantees at least one treeSQL row is selected here.
            int nRow = this.treeSQL.SelectedRows[0].Index;

            if (this.treeStorage.SelectedRows.Count >= (int)1)
            {
                // The disk row's Tag is its index into m_pVldList.rgVLDInfo.
                int nLun = Convert.ToInt32(this.treeStorage.SelectedRows[0].Tag);

                if (!SMSQLConfigHelper.ValidateSelectedDisk(ref treeStorage, ref m_pVldList, ref m_Agent))
                    return;

                // A disk marked in use is refused unless it is an SMB share.
                if (m_pVldList.rgVLDInfo[nLun].bUsed && !m_pVldList.rgVLDInfo[nLun].bSMBshare)
                {
                    MessageBox.Show("The selected LUN is in use.", SMSQLResource.MSG_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // treeSQL has MultiSelect off, so this loop handles at most one row.
                for (int sqlItem = 0; sqlItem < this.treeSQL.SelectedRows.Count; sqlItem++)
                {

                    int nIndex = Convert.ToInt32(this.treeSQL.SelectedRows[sqlItem].Tag);
                    // The Tag is checked against the new-settings instance count before it indexes
                    // pDbs.
                    if (nIndex >= m_pNewSvr.cInstances)
                    {
                        MessageBox.Show("Invalid index.", SMSQLResource.MSG_TITLE,
                                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }

                    m_bModified = true;
                    // Rewrites the instance's path onto the chosen disk and adds the result row
                    // before the instance row leaves treeSQL.
                    CommitDefaultSIFToResultList(nIndex, ref m_pVldList.rgVLDInfo[nLun].strVLD);
                    this.treeSQL.Nodes.Remove(this.treeSQL.Nodes[this.treeSQL.SelectedRows[sqlItem].Index]);
                }
            }
            else
            {
                MessageBox.Show("Select a LUN, then click <=> button."
                    , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
        }
        #endregion


        /// <summary>
        /// Empty handler with no body.
        /// </summary>
        private void treeStorage_AfterSelect_1(object sender, TreeViewEventArgs e)
        {

        }

        /// <summary>
        /// Builds the new SnapInfo path for instance lIndex on disk wszDisk, stores it in m_pNewSvr
        /// and adds a treeResults row whose From column shows the old path and whose To column
        /// shows the new one. A null disk name stops it with an error box.
        /// </summary>
        private void CommitDefaultSIFToResultList(long lIndex, ref string wszDisk)
        {
            if (wszDisk == null)
            {
                MessageBox.Show("Null pointer.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            SMSQLWzConfigMove ctrl = m_Wizard.ctrlConfigMoveDB;
            // Used as the From text when the move page has no path for this instance.
            string wszSIFPath = "C:\\SMSQL_SnapInfo";       // Default display value

            if (ctrl.m_pDBs.pDbs[lIndex].wszDefaultSIF != null)
                wszSIFPath = ctrl.m_pDBs.pDbs[lIndex].wszDefaultSIF;

            // Fills the new path from the old one when none is set, so the drive replacement below
            // has a path to work on.
            if (m_pNewSvr.pDbs[lIndex].wszDefaultSIF == null)
                m_pNewSvr.pDbs[lIndex].wszDefaultSIF = wszSIFPath;

            // if the new path is not stored in the m_pVldList, the replace function will not work
            // so we will do some checking.
            String SIFPathDisk = null;
            // The replacement needs the current disk name; when the path's disk is not in
            // m_pVldList the volume path is asked of the system instead.
            bool bDiskFound = SMSQLConfigHelper.GetDiskNameFromFilePath(ref m_pNewSvr.pDbs[lIndex].wszDefaultSIF,
                            ref m_pVldList, ref SIFPathDisk);
            // When the path's disk is not in m_pVldList, the mount point of the path is taken from
            // the system; the buffer holds SMSQL_MAX_PATH characters and the length passed is one
            // less.
            if (bDiskFound == false)
            {
                StringBuilder strvolumePathName = new StringBuilder(SMSQLKeyStrings.SMSQL_MAX_PATH);
                bool retHR = SMSQLConfigHelper.GetVolumePathName(new StringBuilder(m_pNewSvr.pDbs[lIndex].wszDefaultSIF),
                    strvolumePathName, Convert.ToUInt32(SMSQLKeyStrings.SMSQL_MAX_PATH - 1));
                if (retHR)
                    SIFPathDisk = strvolumePathName.ToString();
            }

            // Replacing the drive

            string wszNewDir = null;
            SMSQLConfigHelper.ReplaceFilePathWithNewDrive(
                    ref m_pNewSvr.pDbs[lIndex].wszDefaultSIF, ref SIFPathDisk, ref wszDisk, ref wszNewDir);

            // check to see that the replacement worked, else there is a bug somewhere
            if (wszNewDir == null || wszNewDir == String.Empty)
            {
                MessageBox.Show("The new SnapInfo path is null", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The new path is stored even when the replacement returned nothing.
            m_pNewSvr.pDbs[lIndex].wszDefaultSIF = wszNewDir;

            object[] row = {
				            m_pNewSvr.pDbs[lIndex].wszServer,
				            wszSIFPath,
			                m_pNewSvr.pDbs[lIndex].wszDefaultSIF
			               };
            // The row's Tag keeps the instance index that Reconfigure and Details read.
            TreeGridNode tvNode = this.treeResults.Nodes.Add(row);
            // The same image index is used for every instance row on this page.
            tvNode.ImageIndex = 35;
            tvNode.Tag = lIndex;
        }

        #region misc
        /// <summary>
        /// Slices the resource bitmap strip into 16x16 images, treats pure green (0,255,0) as
        /// transparent and gives the one list to all three trees.
        /// </summary>
        private void SMSQLWzConfigMove_Load(object sender, EventArgs e)
        {
            Color color = System.Drawing.Color.FromArgb(0, 255, 0);
            imageList.ImageSize = new System.Drawing.Size(16, 16);
            imageList.TransparentColor = color;

            imageList.ImageSize = new System.Drawing.Size(16, 16);
            Bitmap bmpRunButton = new Bitmap(SMSQLResource.SMSQLimagelist);
            imageList.Images.AddStrip(bmpRunButton);

            treeSQL.ImageList = imageList;
            treeResults.ImageList = imageList;
            treeStorage.ImageList = imageList;
        }
        #endregion

        #region Control Events

        /// <summary>
        /// Moves each selected result back to treeSQL marked "Invalid", so it can be given another
        /// disk with "&lt;=&gt;".
        /// </summary>
        private void buttonReconfigure_Click(object sender, EventArgs e)
        {
            try
            {

                if ((this.treeResults.SelectedRows == null) || (this.treeResults.SelectedRows.Count == 0))
                {
                    MessageBox.Show("Highlight an item from the result list, then click Reconfigure button. " +
                        "You will be able to change the location of the log files again.",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                for (int nRow = 0; nRow < this.treeResults.SelectedRows.Count; nRow++)
                {
                    m_bModified = true;
                    int nIndex = Convert.ToInt32(this.treeResults.SelectedRows[nRow].Tag);
                    SMSQLWzConfigMove ctrl = m_Wizard.ctrlConfigMoveDB;
                    // The Tag is checked against the current-settings instance count before it
                    // indexes pDbs.
                    if (nIndex >= ctrl.m_pDBs.cInstances)
                    {
                        MessageBox.Show("Invalid index.", SMSQLResource.MSG_TITLE,
                                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    // Used as the displayed path when the move page holds none for this instance.
                    string wszMDFPath = "C:\\SMSQL_SnapInfo";       // Default display value

                    if (ctrl.m_pDBs.pDbs[nIndex].wszDefaultSIF != null)
                        wszMDFPath = ctrl.m_pDBs.pDbs[nIndex].wszDefaultSIF;

                    if (m_pNewSvr.pDbs[nIndex].wszDefaultSIF != null)
                        m_pNewSvr.pDbs[nIndex].wszDefaultSIF = wszMDFPath;

                    object[] row = {
										ctrl.m_pDBs.pDbs[nIndex].wszServer,
										wszMDFPath,
                                        "Invalid"
									   };
                    // The returned row keeps the instance index in Tag so "<=>" can map it back to
                    // pDbs.
                    TreeGridNode tvNode = this.treeSQL.Nodes.Add(row);
                    tvNode.Tag = nIndex;
                    tvNode.ImageIndex = 35;
                    // Removes the highlighted result row once its copy is back in treeSQL.
                    this.treeResults.Nodes.Remove(this.treeResults.SelectedRows[0] as TreeGridNode);
                }

            }
            catch (System.Exception exc)
            {
                MessageBox.Show("An error occurred while reconfiguring the selected item. " +
                    "Retry the operation.\nDetails : " + exc.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the SnapInfo path dialog for each selected result row, seeded with the instance's
        /// new path and the disk list.
        /// </summary>
        private void buttonDetails_Click(object sender, EventArgs e)
        {
            try
            {
                if ((this.treeResults.SelectedRows == null) || (this.treeResults.SelectedRows.Count < 1))
                {
                    MessageBox.Show("Highlight an item from the result list, then click Detail button."
                        , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                for (int nRow = 0; nRow < this.treeResults.SelectedRows.Count; nRow++)
                {
                    int nIndex = Convert.ToInt32(this.treeResults.SelectedRows[nRow].Tag);
                    SMSQLWzConfigMove ctrl = m_Wizard.ctrlConfigMoveDB;
                    if (nIndex >= ctrl.m_pDBs.cInstances)
                    {
                        MessageBox.Show("Invalid index.", SMSQLResource.MSG_TITLE,
                                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    string strInstance = m_Agent.m_strInstance;

                    SMSQLSIFPath wizSIFPath = new SMSQLSIFPath(strInstance, m_pNewSvr.pDbs[nIndex].wszDefaultSIF, m_pNewSvr.pDbs[nIndex].wszDefaultSIF, m_pVldList);
                    // A new path is taken only when the dialog returns OK and the path differs
                    // ignoring case; for example, "F:\SnapInfo" against "f:\snapinfo" leaves
                    // everything unchanged.
                    if (DialogResult.OK == wizSIFPath.ShowDialog() &&
                        wizSIFPath.m_strNewSIF.ToLower() != m_pNewSvr.pDbs[nIndex].wszDefaultSIF.ToLower())
                    {
                        m_pNewSvr.pDbs[nIndex].wszDefaultSIF = wizSIFPath.m_strNewSIF;
                        m_bModified = true;
                        // Cell 2 is the To column, so the grid shows the path now stored in
                        // m_pNewSvr.
                        this.treeResults.SelectedRows[nRow].Cells[2].Value = m_pNewSvr.pDbs[nIndex].wszDefaultSIF;
                    }
                }
            }
            catch (System.Exception exc)
            {
                MessageBox.Show("An error occurred while retrieving/setting the path settings for the selected item. " +
                    "Retry the operation.\nDetails : " + exc.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        /// <summary>
        /// Lists every host in upper case and checks it; each SetItemChecked call raises ItemCheck,
        /// so the trees are rebuilt once per host, the last time with all hosts checked.
        /// </summary>
        private void PopulateNodeList(SmSqlInstances sqlInstances)
        {
            checkedListBoxHosts.Items.Clear();
            // Clear all nodes of tree and add the Check boxes as selected
            for (UInt32 nItem = 0; nItem < sqlInstances.cHosts; nItem++)
            {
                String nodename = sqlInstances.rgHosts[nItem].wszHost;
                checkedListBoxHosts.Items.Add(nodename.ToUpper());
                checkedListBoxHosts.SetItemChecked((int)nItem, true);
            }
        }
        /// <summary>
        /// Clears the three trees and sorts each instance (in the selected hosts when the list is
        /// not null) into one of three outcomes. A new path on a disk that is neither in use nor
        /// local goes to treeResults. Otherwise a current path passing the same test goes to
        /// treeResults, and one failing it goes to treeSQL as "Invalid". With neither path set, the
        /// instance goes to treeSQL as "Not Set". BuildVLDList then fills the disk pane.
        /// </summary>
        private void InitializeControl(List<String> lstSelectedHosts)
        {
            // Remove all the items
            treeSQL.Nodes.Clear();
            treeStorage.Nodes.Clear();
            treeResults.Nodes.Clear();

            SMSQLWzConfigMove wzPageMove = m_Wizard.ctrlConfigMoveDB;

            // Taken by reference from the move page, so choices already written into m_pNewSvr
            // survive a rebuild and show up in treeResults.
            m_pNewSvr = wzPageMove.m_pNewSvr;
            m_pVldList = wzPageMove.m_pVldList;

            int nCount = 0;

            for (long nInstance = 0; nInstance < wzPageMove.m_pDBs.cInstances; nInstance++)
            {
                // An instance is kept only when its host matches one of the selected names
                // ignoring case; an empty list therefore skips every instance.
                if(lstSelectedHosts != null)
                {
                    bool bSkip = true;
                    String pstrHost = string.Empty;

                    foreach(string strHostName in lstSelectedHosts)
                    {
                        pstrHost = string.Empty;
                        if (SMSQLConfigHelper.GetHostNameBySmSqlInstances(ref wzPageMove.m_pDBs, ref pstrHost, (int)nInstance))
                            if (String.Equals(strHostName, pstrHost, StringComparison.OrdinalIgnoreCase))
                            {
                                bSkip = false;
                                break;
                            }
                    }
                    if (bSkip)
                        continue;
                }
                
                if (m_pNewSvr.pDbs[nInstance].wszDefaultSIF != null)
                {
                    GaldaLor.SnapManager.SMSQLServices.EnumLunType type = default(GaldaLor.SnapManager.SMSQLServices.EnumLunType);
                    string wszDisk = null;
                    bool bDiskFound = SMSQLConfigHelper.GetDiskNameFromFilePath(ref m_pNewSvr.pDbs[nInstance].wszDefaultSIF,
                                    ref m_pVldList, ref wszDisk);

                    // The decision rests on IsDiskUsed; the result of the preceding lookup is
                    // overwritten.
                    bDiskFound = SMSQLConfigHelper.IsDiskUsed(ref wszDisk, ref m_pVldList, ref type);

                    // Check if default snapInfo was not on any disk.
                    // E.g. SMSQL_SnapInfo folder on C:
                    if (bDiskFound == false)
                    {
                        wszDisk = null;
                        bDiskFound = SMSQLConfigHelper.GetDiskNameFromFilePath(ref m_pNewSvr.pDbs[nInstance].wszDefaultSIF,
                                            ref m_pVldList, ref wszDisk);
                        bDiskFound = SMSQLConfigHelper.IsLocalDisk(ref wszDisk, ref m_pVldList);
                    }

                    if (bDiskFound == true)
                    {
                        // Saving path is not valid, so clear it.

                        m_pNewSvr.pDbs[nInstance].wszDefaultSIF = null;
                        // The cleared new path lets the instance fall through to the
                        // current-settings check below.
                        m_bModified = true;

                    }
                    else
                    {
                        object[] row = {
			                wzPageMove.m_pDBs.pDbs[nInstance].wszServer,
			                m_pNewSvr.pDbs[nInstance].wszDefaultSIF,
			                m_pNewSvr.pDbs[nInstance].wszDefaultSIF
		                    };
                        TreeGridNode tvRes = this.treeResults.Nodes.Add(row);
                        tvRes.ImageIndex = 35;
                        tvRes.Tag = nInstance;
                        nCount++;
                        continue;
                    }
                }

                // Lets look at the user settings
                if (wzPageMove.m_pDBs.pDbs[nInstance].wszDefaultSIF != null)
                {
                    GaldaLor.SnapManager.SMSQLServices.EnumLunType type = default(GaldaLor.SnapManager.SMSQLServices.EnumLunType);
                    string wszDisk = null;
                    bool bDiskFound = SMSQLConfigHelper.GetDiskNameFromFilePath(ref wzPageMove.m_pDBs.pDbs[nInstance].wszDefaultSIF,
                                    ref m_pVldList, ref wszDisk);
                    bDiskFound = SMSQLConfigHelper.IsDiskUsed(ref wszDisk, ref m_pVldList, ref type);

                    // Check if default snapInfo was not on any disk.
                    // E.g. SMSQL_SnapInfo folder on C:
                    if (bDiskFound == false)
                    {
                        wszDisk = null;

                        // the stored user snapInfo path is checked here
                        bDiskFound = SMSQLConfigHelper.GetDiskNameFromFilePath(ref wzPageMove.m_pDBs.pDbs[nInstance].wszDefaultSIF,
                                            ref m_pVldList, ref wszDisk);
                        bDiskFound = SMSQLConfigHelper.IsLocalDisk(ref wszDisk, ref m_pVldList);
                    }

                    if (bDiskFound == true)
                    {
                        // Saving path is not valid, so list the SQL object for relocation.
                        object[] row = {
			                wzPageMove.m_pDBs.pDbs[nInstance].wszServer,
			                wzPageMove.m_pDBs.pDbs[nInstance].wszDefaultSIF,
			                "Invalid"
		                    };

                        TreeGridNode tvNode = this.treeSQL.Nodes.Add(row);
                        tvNode.ImageIndex = 35;
                        tvNode.Tag = nInstance;
                        // An instance needing relocation counts as a change even before the user
                        // acts.
                        m_bModified = true;
                        nCount++;
                        continue;
                    }
                    else
                    {
                        object[] row = {
			                wzPageMove.m_pDBs.pDbs[nInstance].wszServer,
			                wzPageMove.m_pDBs.pDbs[nInstance].wszDefaultSIF,
			                wzPageMove.m_pDBs.pDbs[nInstance].wszDefaultSIF
		                    };

                        TreeGridNode tvNode = this.treeResults.Nodes.Add(row);
                        tvNode.ImageIndex = 35;
                        tvNode.Tag = nInstance;
                        nCount++;
                        continue;
                    }
                }
                // Default SQL path and user settings are NULL
                object[] newrow = {
	                wzPageMove.m_pDBs.pDbs[nInstance].wszServer,
	                "C:\\SMSQL_SnapInfo",
	                "Not Set"
                    };
                TreeGridNode newtvNode = this.treeSQL.Nodes.Add(newrow);
                newtvNode.ImageIndex = 35;
                newtvNode.Tag = nInstance;
                m_bModified = true;
                nCount++;
                continue;
            }
            // The disk pane is filled with the same host filter as the instance list.
            BuildVLDList(lstSelectedHosts);
        }
        /// <summary>
        /// Fills treeStorage from m_pVldList for the selected hosts, passing the agent's
        /// local-disk, cluster and free-layout flags.
        /// </summary>
        private void BuildVLDList(List<String> lstSelectedHosts)
        { 
            SMSQLConfigHelper.AddVLDToList(ref this.treeStorage, ref m_pVldList, m_Agent.m_Data.m_bAllowLocal,
                                             m_Agent.m_Data.m_bMSCS, false, 1, lstSelectedHosts, m_Agent.m_Data.m_bFreeLayoutEnabled);
        }
        private void labelTitle_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the page for every host; paths already written into m_pNewSvr are kept.
        /// </summary>
        private void btnUndo_Click(object sender, EventArgs e)
        {
            this.InitializeControl(null);
        }

        /// <summary>
        /// ItemCheck fires before the item's state changes, so the clicked item is added from
        /// e.NewValue, and every other item from its current checked state. Exceptions while
        /// collecting are ignored and the rebuild uses whatever names were gathered.
        /// </summary>
        private void checkedListBoxHosts_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            List<String> listCheckedHosts = new List<string>();
            try
            {
                if (e.NewValue == CheckState.Checked)
                {
                    listCheckedHosts.Add(checkedListBoxHosts.Items[e.Index] as string);
                }

                for (int nItem = 0; nItem < checkedListBoxHosts.Items.Count; nItem++)
                {
                    if (nItem != e.Index && checkedListBoxHosts.GetItemChecked(nItem))
                    {
                        listCheckedHosts.Add(checkedListBoxHosts.Items[nItem] as string);
                    }
                }
            }
            catch(Exception)
            {}
                    
            
            // Clear all the items from database instances and LUN
            treeSQL.Nodes.Clear();
            // Rebuilding for the checked hosts also clears treeResults and treeStorage, which
            // InitializeControl then refills.
            InitializeControl(listCheckedHosts);            
        }
    }
}
