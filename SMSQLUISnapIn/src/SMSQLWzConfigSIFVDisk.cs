/*
 * A wizard page for placing each server's SnapInfo directory on a LUN. Three tree grids share
 * state: treeSQL holds entries still waiting for a valid location, treeResults holds entries
 * already assigned, and treeStorage lists candidate LUNs from m_pVldList. OnActivatePage rebuilds
 * all three from data held by the move-database page, or from imported configuration, so
 * Initialize must have set m_Wizard first. The link button moves the selected treeSQL row onto the
 * selected LUN by rewriting its path in m_pNewMDbs, and Reconfigure sends a result row back to
 * treeSQL. Next is refused while treeSQL still has rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SMSQLUISnapIn.Resources;
using SMUIBaseLib;
using GaldaLor.SnapManager.SMSQLServices;
using SM = GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    public partial class SMSQLWzConfigSIFVDisk : UserControl, ISMWizardPage
    {
        public SMSQLAgent m_Agent = null;
        public SMSQLConfigWiz m_Wizard = null;
        /// <summary>
        /// Per-server SnapInfo settings, indexed by ItemData.m_nServer in MakeMove and
        /// buttonReconfigure_Click; it is kept between activations of the page.
        /// </summary>
        public SmSqlSnapInfosMultiDbPerDisk m_pNewMDbs = null;
        /// <summary>
        /// LUN list taken from the move-database page; rgVLDInfo is indexed by the Tag stored on
        /// each treeStorage row.
        /// </summary>
        public SmLunList m_pVldList = null;
        public SmSqlInstances m_pNewSvr = null;
        
        /// <summary>
        /// The SMWzPageMetadata placed in Tag carries the previous/next links and the panel that
        /// ActionNext and ActionBack use for navigation.
        /// </summary>
        public SMSQLWzConfigSIFVDisk(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;

            InitializeComponent();
            SMWzPageMetadata mdPageData = new SMWzPageMetadata(this);
            this.Tag = mdPageData;
        }

        protected SMWizBase m_smWz;

        #region ISMWizardPage Members
        public SMWizBase WzBase
        {
            get
            {
                return this.m_smWz;
            }
            set
            {
                this.m_smWz = value;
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
                return SMSQLResource.SI_VDISK_PAGE_TITLE;
            }
        }

        /// <summary>
        /// Clears all three grids and refills them from shared wizard state. On any exception it
        /// shows a message and returns, leaving the grids in whatever state they had reached.
        /// </summary>
        private void InitializeControl()
        {   
            try
            {
                treeSQL.Nodes.Clear();
                treeStorage.Nodes.Clear();
                treeResults.Nodes.Clear();
                
                // The server list and the LUN list come from the move-database page, so that page
                // must have been filled before this one is shown.
                SMSQLWzConfigMove ctrlMove = m_Wizard.ctrlConfigMoveDB;
                m_pNewSvr = ctrlMove.m_pNewSvr;

                m_pVldList = ctrlMove.m_pVldList;

                //If the Config has been imported then we need to deal with the New Metadata structures available in NewMdbs
                //else we need to deal with the mdbs structures available in OldMdbs
                if (m_Wizard.ctrlConfigImpExp.m_bStorageImported)
                {
                    // With imported storage, the imported metadata replaces whatever was held
                    // before.
                    m_pNewMDbs = m_Wizard.ctrlConfigImpExp.m_pNewMDBs;
                }

                // Generated only while nothing is held yet, so showing the page again keeps
                // earlier assignments instead of recomputing them.
                if (m_pNewMDbs == null)
                {
                    SMSQLConfigHelper.GetNewSIFsMultiDbDisk(ref ctrlMove.m_pOldMDbs, ref ctrlMove.m_nNewDiskList, ref m_pNewMDbs, ref ctrlMove.m_nNewShare2List1, ref ctrlMove.m_nNewShare2List2, ref m_pVldList, ref ctrlMove.m_strShareHostList, ref ctrlMove.m_strShare2HostList);
                }

                // The same data is built twice, and only the boolean differs: false fills
                // treeResults and true fills treeSQL.
                SMSQLConfigHelper.BuildSIFsMultiDbDisk(ref m_pNewMDbs, ref m_pNewSvr, false, ref m_pVldList, ref treeResults);
                SMSQLConfigHelper.BuildSIFsMultiDbDisk(ref m_pNewMDbs, ref m_pNewSvr, true, ref m_pVldList, ref treeSQL);
                
                // Fills treeStorage with the LUNs, applying the agent's local-disk, cluster and
                // free-layout flags.
                SMSQLConfigHelper.AddVLDToList(ref treeStorage, ref m_pVldList, m_Agent.m_Data.m_bAllowLocal, m_Agent.m_Data.m_bMSCS,null, m_Agent.m_Data.m_bFreeLayoutEnabled);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to load configuration data. Details: " + ex.Message, SMSQLResource.MSG_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Runs on every activation, so the grids always reflect the current shared state.
        /// </summary>
        public void OnActivatePage()
        {
            InitializeControl();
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
            get { return false; }
        }

        public bool ShowCancel
        {
            get { return true; }

        }

        /// <summary>
        /// Must run before OnActivatePage. The cast yields null when the wizard is not an
        /// SMSQLConfigWiz.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            this.m_smWz = smWz;
            this.m_Wizard = this.m_smWz as SMSQLConfigWiz;
        }

        /// <summary>
        /// Refuses to continue while treeSQL has rows. If a next page is already linked, it is
        /// shown. Otherwise the next page is chosen in order: the database SnapInfo page when the
        /// move page asks for it, then the dataset page when data protection is possible, and the
        /// repository share page in all other cases.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                if (treeSQL.Nodes.Count > 0)
                {
                    MessageBox.Show("There are still SnapInfo directories per LUN in invalid locations for use with SnapManager. Set them to valid paths before proceeding further.",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                SMWzPageMetadata mdPageData = this.Tag as SMWzPageMetadata;
                if (mdPageData.m_wzNext != null)
                {
                    // The current panel is hidden before the next page is shown, in both branches.
                    mdPageData.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(mdPageData.m_wzNext);
                }
                else
                {
                    mdPageData.m_panelCurrent.Visible = false;

                    if (m_Wizard.ctrlConfigMoveDB.m_bNeedDbSIFPage == true)
                    {
                        m_smWz.AddtoWizard(this, this.m_Wizard.ctrlConfigDBDSIF);
                    }
                    else
                    {
                        if (this.m_Wizard.IsDataProtectionPossible)
                            m_smWz.AddtoWizard(this, this.m_Wizard.ctrlConfigDataSet);
                        else
                            m_smWz.AddtoWizard(this, this.m_Wizard.ctrlConfigRepositoryShare);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An Error occurred loading the Configuration data. Please try restarting the Wizard.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
        }

        /// <summary>
        /// Goes back with no validation, so unfinished moves stay as they are.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata mdPageData = this.Tag as SMWzPageMetadata;
            mdPageData.m_panelCurrent.Visible = false;
            this.m_smWz.ShowWizardPage(mdPageData.m_wzPrev);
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
        /// True only when Tag holds metadata that already links to a next page.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMWzPageMetadata mdPageData = this.Tag as SMWzPageMetadata;
                if (mdPageData == null)
                {
                    return (false);
                }
                if (mdPageData.m_wzNext == null)
                {
                    return (false);
                }
                return (true);
            }
        }

        public void ActionHelp()
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-C4DE2F10-AD73-4FA7-B99D-A76D1E0CEF2C.html");
        }

        #endregion

        /// <summary>
        /// Runs three checks in order: no host row (a row with children) is selected in
        /// treeStorage, a treeSQL row is selected, and a LUN row is selected. MultiSelect is off on
        /// both grids, so each selection holds at most one row.
        /// </summary>
        public bool ValidateSelection()
        {
            try
            {
                DataGridViewSelectedRowCollection coll = treeStorage.SelectedRows;
                TreeGridNode hostnode;

                for (int i = 0; i < coll.Count; i++)
                {
                    hostnode = coll[i] as TreeGridNode;

                    if (hostnode.HasChildren == true)
                    {
                        MessageBox.Show("You have selected a Host in Disk Selection Pane. Please select a LUN under the a Host and then click button \"<=>\".", SMSQLResource.MSG_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                }

                DataGridViewSelectedRowCollection items = treeSQL.SelectedRows;
                if (items == null || items.Count <= 0)
                {
                    MessageBox.Show("Please select the SQL objects to be moved and the LUN and then click on <=> ", SMSQLResource.MSG_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                if (coll == null || coll.Count <= 0)
                {
                    MessageBox.Show("Please select a LUN and then click on <=> ", SMSQLResource.MSG_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                // Any failure during validation is reported as a warning and counts as an invalid
                // selection.
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while validating the input.", e, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while validating the input.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Links the selected treeSQL entry to the selected LUN once both the selection and the
        /// disk pass validation.
        /// </summary>
        private void buttonLink_Click(object sender, EventArgs e)
        {
            bool retVal = ValidateSelection();

            if (retVal == false)
            {
                return;
            }

            if (treeSQL.SelectedRows.Count >= 1)
            {
                // Disk-level checks live in the helper; when it returns false the move is
                // abandoned.
                if (SMSQLConfigHelper.ValidateSelectedDisk(ref treeStorage, ref m_pVldList, ref m_Agent) == false)
                {
                    return;
                }

                // The storage row's Tag is the index into m_pVldList.rgVLDInfo.
                int idx = Convert.ToInt32(treeStorage.SelectedRows[0].Tag);

                // The row index is used later to remove this node from treeSQL after the move.
                int iItem = treeSQL.SelectedRows[0].Index;

                MakeMove(iItem, ref m_pNewMDbs, idx);
            }
            else
            {
                MessageBox.Show("Please select a LUN, then click <=> button.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        }

        /// <summary>
        /// Moves one entry. It first rejects rows without a server index and LUNs already in use,
        /// then rewrites the server's SnapInfo path onto the LUN dwVLD, removes the row from
        /// treeSQL and inserts the result row into treeResults.
        /// </summary>
        private void MakeMove(int iItem, ref SmSqlSnapInfosMultiDbPerDisk pNewMDbs, int dwVLD)
        {
            ItemData pData = null;

            pData = treeSQL.SelectedRows[0].Tag as ItemData;
            if (pData == null)
            {
                return;
            }

            // A value of -1 means the row has no pMDbSet entry, so there is nothing to move.
            if (pData.m_nServer == -1)
            {
                MessageBox.Show("Please select a LUN that is shared by multiple databases.", SMSQLResource.MSG_TITLE);
                return;
            }

            ItemData pTemp = new ItemData(ref pData);

            string dbname = treeSQL.SelectedRows[0].Cells[0].Value.ToString();

            //Error to pick a LUN that is used by other LUNs
            if (m_pVldList.rgVLDInfo[dwVLD].bUsed && !m_pVldList.rgVLDInfo[dwVLD].bSMBshare)
            {
                MessageBox.Show("The selected LUN is in use by another database.", SMSQLResource.MSG_TITLE);
                return;
            }

            string geticondecide = "";
            string sSIFPath = "C:\\SMSQL_SnapInfo";

            // With no path set, the default C:\SMSQL_SnapInfo is both used and stored on the
            // entry.
            if (pNewMDbs.pMDbSet[pData.m_nServer].wszSIFPath == null)
            {
                pNewMDbs.pMDbSet[pData.m_nServer].wszSIFPath = sSIFPath;
            }
            else
            {
                sSIFPath = pNewMDbs.pMDbSet[pData.m_nServer].wszSIFPath;
            }

            geticondecide = sSIFPath;
            bool retVal = false;

            string old_MntPt = String.Empty;
            // The mount point of the current path is first looked up in the LUN list. If it is not
            // found, the volume path name is requested with a buffer of MAX_PATH characters.
            retVal = SMSQLConfigHelper.GetDiskNameFromFilePath(ref sSIFPath, ref m_pVldList, ref old_MntPt);
            if (retVal == false)
            {
                StringBuilder sbMntPt = new StringBuilder(old_MntPt, Convert.ToInt32(SMSQLKeyStrings.MAX_PATH));
                retVal = SMSQLConfigHelper.GetVolumePathName(new StringBuilder(sSIFPath), sbMntPt, Convert.ToUInt32(SMSQLKeyStrings.MAX_PATH - 1));
                old_MntPt = sbMntPt.ToString();
            }

            // Swaps the old mount point for the chosen LUN's strVLD. The rewritten path comes back
            // in geticondecide and becomes the server's SnapInfo path.
            SMSQLConfigHelper.ReplaceFilePathWithNewDrive(ref sSIFPath, ref old_MntPt, ref m_pVldList.rgVLDInfo[dwVLD].strVLD, ref geticondecide);
            pNewMDbs.pMDbSet[pData.m_nServer].wszSIFPath = geticondecide;

            // Removal comes before insertion, so the entry never appears in both grids. Both the
            // old path and the new path are passed to the insert.
            treeSQL.Nodes.Remove(treeSQL.Nodes[iItem]);

            SMSQLConfigHelper.InsertMDbSIFPathToList(pNewMDbs.pMDbSet[pData.m_nServer].nDisk, pNewMDbs.pMDbSet[pData.m_nServer].nDisk2, pData.m_nServer, ref dbname, ref sSIFPath, ref pNewMDbs.pMDbSet[pData.m_nServer].wszSIFPath, ref m_pNewSvr, ref treeResults, ref m_pVldList);
        }

        /// <summary>
        /// Reverses a link. It removes the selected result row, re-inserts the entry into treeSQL
        /// with the marker "Reconfig" as the path argument, and flags the server's SnapInfo as bad.
        /// </summary>
        private void buttonReconfigure_Click(object sender, EventArgs e)
        {
            if (treeResults.SelectedRows.Count == 0)
            {
                MessageBox.Show("Please highlight an item from the result list, then click the Reconfigure button. You will be able to change the location of the database again.", SMSQLResource.MSG_TITLE);

                return;
            }

            ItemData pData = null;
            
            pData = treeResults.SelectedRows[0].Tag as ItemData;
            if (pData == null)
            {
                return;
            }

            if (pData.m_nServer == -1)
            {
                MessageBox.Show("Please select a LUN that is shared by multiple databases.", SMSQLResource.MSG_TITLE);
                return;
            }

            string dbname = this.treeResults.Nodes[treeResults.SelectedRows[0].Index].Cells[0].Value.ToString();

            treeResults.Nodes.RemoveAt(treeResults.SelectedRows[0].Index);

            string sSIFPath = "C:\\SMSQL_SnapInfo";
            // Null and empty paths both fall back to the default location.
            if (m_pNewMDbs.pMDbSet[pData.m_nServer].wszSIFPath != null && m_pNewMDbs.pMDbSet[pData.m_nServer].wszSIFPath != "")
            {
                sSIFPath = m_pNewMDbs.pMDbSet[pData.m_nServer].wszSIFPath;
            }

            string old_MntPt = "Reconfig";

            SMSQLConfigHelper.InsertMDbSIFPathToList(m_pNewMDbs.pMDbSet[pData.m_nServer].nDisk, m_pNewMDbs.pMDbSet[pData.m_nServer].nDisk2, pData.m_nServer, ref dbname, ref sSIFPath, ref old_MntPt, ref m_pNewSvr, ref treeSQL, ref m_pVldList);

            // The flag is set after the row has been re-added, marking this server's SnapInfo path
            // as needing a new location.
            m_pNewMDbs.pMDbSet[pData.m_nServer].bBadSIF = true;
        }

        /// <summary>
        /// Loads the icon strip from resources into imageList and shares it with all three grids;
        /// treeStorage has no image list until this point.
        /// </summary>
        private void SMSQLWzConfigSIFVDisk_Load(object sender, EventArgs e)
        {
            Color backTransparent = Color.FromArgb(0,255,0);
            imageList.ImageSize = new System.Drawing.Size(16, 16);
            imageList.TransparentColor = backTransparent;

            imageList.ImageSize = new System.Drawing.Size(16, 16);
            Bitmap bmp = new Bitmap(SMSQLResource.SMSQLimagelist);
            // AddStrip cuts the bitmap into 16x16 images along its width, so a strip 64 pixels
            // wide yields four icons.
            imageList.Images.AddStrip(bmp);

            treeSQL.ImageList = imageList;
            treeResults.ImageList = imageList;
            treeStorage.ImageList = imageList;
        }

    }
}
