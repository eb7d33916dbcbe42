/*
 * A wizard page that gives SQL Server databases new SnapInfo directories on chosen LUNs, either
 * one database at a time or as a group that shares an entry in m_pNewMDbs through the same
 * m_nVDiskID. InitializeControl fills three grids from data owned by the move page: treeSQL holds
 * databases still to be placed, treeStorage holds LUNs and treeResults holds placed databases with
 * from and to paths. The <=> button runs MakeMove, which works out the old path, swaps its drive
 * for the LUN, writes the result into m_pNewSvr or m_pNewMDbs and moves the row into treeResults.
 * Reconfigure clears that path and moves the row back, and Details edits a placed path through a
 * dialog. ActionNext will not leave the page while treeSQL still has rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using SMUIBaseLib;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;
using System.Management.Automation;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// The wizard calls Initialize before any navigation. The Action members run on the wizard's
    /// buttons and find their neighbouring pages through the SMWzPageMetadata stored in Tag.
    /// </summary>
    public class SMSQLWzConfigSIFDB : System.Windows.Forms.UserControl, ISMWizardPage
    {
        //*************************************************************************
        //Class Name: SMSQLWzConfigSIFDB
        //
        //Purpose: This class implements the functionality to create SnapInfo directory
        // for each databse in MSSQL Server. SnapInfo directory is used to store
        // retention related information about backup done for each user database.
        //
        //*************************************************************************

        //Public variable available to other wizard pages
        public SMSQLAgent  m_Agent;
        /// <summary>
        /// Set by Initialize through an "as" cast, so it is null when the base passed in is not an
        /// SMSQLConfigWiz.
        /// </summary>
        public SMSQLConfigWiz m_Wizard;
        /// <summary>
        /// LUN table taken from the move page. A LUN index taken from a treeStorage row Tag selects
        /// an entry in rgVLDInfo.
        /// </summary>
        public SmLunList m_pVldList;
        /// <summary>
        /// Server and database table that receives the new per-database SnapInfo paths. It is
        /// indexed as pDbs[m_nServer].pDb[m_nDb].
        /// </summary>
        public SmSqlInstances m_pNewSvr;
        /// <summary>
        /// Entries for database groups, indexed by m_nVDiskID. A null wszSIFPath means no path has
        /// been chosen for that group yet.
        /// </summary>
        public SmSqlSnapInfosMultiDbPerDisk m_pNewMDbs;
        /// <summary>
        /// Cleared by the first InitializeControl call. Nothing in this class reads it.
        /// </summary>
        public bool bFirstTime = true;

        /// <summary>
        /// Backing field for WzBase. Initialize also sets it.
        /// </summary>
        protected SMWizBase m_smWz = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonDetails;
        private System.Windows.Forms.Button buttonReconfigure;
        /// <summary>
        /// Placed databases, with columns for name, old path and new path. UpdateDbSIFPathInTheList
        /// writes the new path into Cells[2].
        /// </summary>
        private SMUIBaseLib.TreeGridView treeResults;
        private System.Windows.Forms.ImageList imageList;
        private SMUIBaseLib.TreeGridView treeStorage;
        /// <summary>
        /// Databases still waiting for a SnapInfo location. Each child row's Tag is an ItemData
        /// holding m_nServer, m_nDb and m_nVDiskID.
        /// </summary>
        private SMUIBaseLib.TreeGridView treeSQL;
        private System.Windows.Forms.Button buttonLink;
        private System.Windows.Forms.Label labelTitle;
        private SMUIBaseLib.TreeGridColumn SG;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPath;
        private System.Windows.Forms.DataGridViewTextBoxColumn Status;
        private SMUIBaseLib.TreeGridColumn SGCfg;
        private System.Windows.Forms.DataGridViewTextBoxColumn From;
        private System.Windows.Forms.DataGridViewTextBoxColumn To;
        private SMUIBaseLib.TreeGridColumn Disks;
        private System.Windows.Forms.DataGridViewTextBoxColumn Empty;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.SplitContainer splitContainerFilterAndDBs;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        /// <summary>
        /// Host filter. Every change to a tick rebuilds all three grids for the hosts that will be
        /// ticked.
        /// </summary>
        private System.Windows.Forms.CheckedListBox checkedListBoxHosts;
        private System.Windows.Forms.Button btnHostpane;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.Button button2;

        //*************************************************************************
        //Function name: SMSQLWzConfigSIFDB
        //
        //Description:This function initializes private as well public varibales
        //This function is called when an object of SMSQLWzConfigSIFDB cls is created
        //
        //*************************************************************************
        public SMSQLWzConfigSIFDB(SMSQLAgent sqlAgent)
        {
            // Kept for BuildVLDList, which reads the local, MSCS and free-layout flags from
            // m_Agent.m_Data.
            m_Agent = sqlAgent;
            InitializeComponent();

            //Need to be last in this function
            SMWzPageMetadata wzMetadata = new SMWzPageMetadata(this);
            // ActionNext, ActionBack and IsNextSet read the previous page, the next page and the
            // current panel from this Tag.
            this.Tag = wzMetadata;
        }

        //See wzWelcome.cs for documentation of ISMWizardPage
        #region ISMWizardPage
        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public string NavigationID
        {
            //Unique id for a page. Used to keep track of pages visited
            //Page is identified by this identifier
            get { return SMSQLResource.W_CONFIG_SNAPINFO; }
        }

        public string PageTitle
        {
            get { return SMSQLResource.SI_DB_PAGE_TITLE; }
        }

        public void OnActivatePage()
        {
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

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            // The page reads the move, import and next-page controls through m_Wizard, so a
            // non-SMSQLConfigWiz base makes those later accesses fail.
            m_Wizard = m_smWz as SMSQLConfigWiz;
            this.Size = new Size(630, 490);
        }

        public void ActionNext()
        {
            try
            {
                // Counts only the top-level server rows. MakeMove removes database rows from
                // treeSQL as they are placed, so any remaining row means some database has not
                // been placed.
                int nNoItems2 = treeSQL.Nodes.Count;

                //Check for incomplete moves
                if (nNoItems2 > 0)
                {
                    MessageBox.Show("There are still SnapInfo directories per database in invalid locations for use with SnapManager. Set them to valid paths before proceeding further.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // Whatever goes wrong from here on, including missing metadata, is caught below
                // and reported with the restart message.
                SMWzPageMetadata pageMetaData = this.Tag as SMWzPageMetadata;

                //Check if the order changed due to validation failure in the next page.
                if (null != pageMetaData.m_wzNext)
                {
                    // A next page that is already linked is reused as it is; only a page with no
                    // link gets a new one added.
                    pageMetaData.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(pageMetaData.m_wzNext);
                }
                else
                {
                    pageMetaData.m_panelCurrent.Visible = false;
                    // The flag picks which page follows this one the first time through.
                    if (m_Wizard.IsDataProtectionPossible)
                    {
                        m_smWz.AddtoWizard(this, m_Wizard.ctrlConfigDataSet);
                    }
                    else
                    {
                        m_smWz.AddtoWizard(this, m_Wizard.ctrlConfigRepositoryShare);
                    }

                    // Cleared on both Next and Back, after this page has been left.
                    m_Wizard.ctrlConfigMoveDB.m_bModified = false;
                }

            }
            catch (Exception Exp)
            {
                MessageBox.Show("An error occurred loading configuration data. Restart the Configuration Wizard.\nDetails : " + Exp.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Unlike ActionNext, this has no try block, so a missing Tag or previous page throws to
        /// the caller.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata pageMetaData = this.Tag as SMWzPageMetadata;
            pageMetaData.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(pageMetaData.m_wzPrev);
            m_Wizard.ctrlConfigMoveDB.m_bModified = false;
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
        /// True only when the page metadata exists and a next page is already linked.
        /// </summary>
        bool IsNextSet
        {
            get
            {
                SMWzPageMetadata pageMetaData = this.Tag as SMWzPageMetadata;
                if (null == pageMetaData)
                {
                    return false;
                }

                if (null == pageMetaData.m_wzNext)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Opens one fixed topic from the compiled help file next to the assembly.
        /// </summary>
        public void ActionHelp()
        {
            //Help for this page opens the help doc bound with this 
            //class (resource assembly)
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-C4DE2F10-AD73-4FA7-B99D-A76D1E0CEF2C.html");
        }
        #endregion ISMWizardPage

        //Function name: InitializeControl
        //
        //Description:This function displays SQL databse on Primary pane
        //and inserts volume on storage panes.
        //
        public void InitializeControl(List<string> lstSelectedHosts)
        {
            // Rebuilds everything from the move page's data. A host-filter change therefore throws
            // away placements made on this page but not yet stored in m_pNewSvr or m_pNewMDbs.
            bFirstTime = false;
            SMSQLWzConfigMove ctrlConfigMoveDB = m_Wizard.ctrlConfigMoveDB;
            treeSQL.Nodes.Clear();
            treeStorage.Nodes.Clear();
            treeResults.Nodes.Clear();
            // Reset so that an imported group list or a freshly computed one replaces any earlier
            // list.
            m_pNewMDbs = null;
            m_pNewSvr = ctrlConfigMoveDB.m_pNewSvr;
            m_pVldList = ctrlConfigMoveDB.m_pVldList;

            // Imported storage data takes precedence, and the helper below then leaves the group
            // list alone.
            if (m_Wizard.ctrlConfigImpExp.m_bStorageImported)
            {
                m_pNewMDbs = m_Wizard.ctrlConfigImpExp.m_pNewMDBs;
            }

            // The helper fills m_pNewMDbs through ref and can also change the move page's disk and
            // share lists and m_pVldList.
            if (null == m_pNewMDbs)
            {
                SMSQLConfigHelper.GetNewSIFsMultiDbDisk(
                    ref ctrlConfigMoveDB.m_pOldMDbs,
                    ref ctrlConfigMoveDB.m_nNewDiskList,
                    ref m_pNewMDbs,
                    ref ctrlConfigMoveDB.m_nNewShare2List1,
                    ref ctrlConfigMoveDB.m_nNewShare2List2,
                    ref m_pVldList,
                    ref ctrlConfigMoveDB.m_strShareHostList,
                    ref ctrlConfigMoveDB.m_strShare2HostList);
            }

            // The same builder fills both grids from the same data: false for treeResults and true
            // for treeSQL. m_pNewMDbs has to be set first, because it is passed in.
            SMSQLConfigHelper.BuildDbSIFList(
                ref m_Wizard.m_pDBs, ref m_pNewSvr, ref m_pVldList, false,
                ref treeResults,
                ref ctrlConfigMoveDB.m_pOldMDbs,
                ref m_pNewMDbs,lstSelectedHosts);

            SMSQLConfigHelper.BuildDbSIFList(
                ref m_Wizard.m_pDBs, ref m_pNewSvr, ref m_pVldList, true,
                ref treeSQL,
                ref ctrlConfigMoveDB.m_pOldMDbs,
                ref m_pNewMDbs,lstSelectedHosts);

            // The LUN pane is built last, from m_pVldList as the calls above left it.
            BuildVLDList(lstSelectedHosts);
        }

        /// <summary>
        /// The value 1 and the false argument are passed through to AddVLDToList unchanged. The
        /// agent flags decide which volumes are listed.
        /// </summary>
        void BuildVLDList(List<string> lstSelectedHosts)
        {
            //Show all the volumes in the SQL storage panes
            SMSQLConfigHelper.AddVLDToList(
                ref treeStorage, ref m_pVldList,
                m_Agent.m_Data.m_bAllowLocal, m_Agent.m_Data.m_bMSCS,
                false, 1,lstSelectedHosts,
                m_Agent.m_Data.m_bFreeLayoutEnabled);
        }

        /// <summary>
        /// Rebuilds all grids with a null host list in place of the ticked hosts.
        /// </summary>
        private void labelTitle_Click(object sender, EventArgs e)
        {
            InitializeControl(null);
        }

        /// <summary>
        /// Host names are upper-cased, in the same way PopulateNodeList does it, so names from both
        /// places match.
        /// </summary>
        private List<string> GetHostList(SmSqlInstances sqlInstances)
        {
            List<string> lstHosts = new List<string>();
            uint iHostCount = sqlInstances.cHosts;

            for (int dwHost = 0; dwHost < iHostCount; dwHost++)
            {
                string hName = sqlInstances.rgHosts[dwHost].wszHost;
                lstHosts.Add(hName.ToUpper());
            }
            return lstHosts;
        }

        /// <summary>
        /// Both grids allow a single selection only, so SelectedRows[0] is the one chosen row.
        /// </summary>
        private void buttonLink_Click(object sender, EventArgs e)
        {
            //To SQL Select
            if (treeSQL.SelectedRows.Count == 0)
            {
                MessageBox.Show("Select a database, then click <=>.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            DataGridViewSelectedRowCollection selectedRows = treeStorage.SelectedRows;
            //Check if host is selected
            for (int index = 0; index < selectedRows.Count; index++)
            {
                TreeGridNode selectedRow = (selectedRows[index] as TreeGridNode);
                // In treeStorage, rows that have children are host rows and are rejected; only
                // leaf LUN rows can be assigned.
                if (selectedRow.HasChildren)
                {
                    MessageBox.Show("You have selected a Host in Disk Selection Pane. Please select a LUN under the a Host and then click button \"<=>\".",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            if (treeStorage.SelectedRows.Count >= 1)
            {
                // This ItemData is read before MakeMove runs, so it still gives the group id of
                // the first database after its row is removed.
                ItemData lpItemData = treeSQL.SelectedRows[0].Tag as ItemData;
                TreeGridNode nodeDB = (TreeGridNode)treeSQL.SelectedRows[0];

                //Check for LUNs already assigned to another database
                if (false == SMSQLConfigHelper.ValidateSelectedDisk(ref treeStorage, ref m_pVldList, ref m_Agent))
                    return;

                // The LUN row's Tag holds its index into m_pVldList.rgVLDInfo.
                int dwVLD = Convert.ToInt32(treeStorage.SelectedRows[0].Tag);

                MakeMove(ref nodeDB, ref m_Wizard.m_pDBs, dwVLD);

                /* code that hanldles if one db has moved all the DBs in that mdbset should be moved*/
                //find out the other nodes which have the same vldisk id as the selected
                List<TreeGridNode> otherNodes = new List<TreeGridNode>();
                // With a group id of -1 the database stands alone and only that one row moves.
                // Otherwise every row that shares the id follows it to the same LUN.
                if (lpItemData.m_nVDiskID != -1)
                {
                    // Scans only server rows and their direct database children. Matches are
                    // collected first and moved afterwards, because MakeMove removes rows from
                    // treeSQL.
                    for (int i = 0; i < this.treeSQL.Nodes.Count; i++)
                    {
                        for (int j = 0; j < this.treeSQL.Nodes[i].Nodes.Count; j++)
                        {
                            ItemData lpTemp = this.treeSQL.Nodes[i].Nodes[j].Tag as ItemData;
                            if (lpTemp.m_nVDiskID == lpItemData.m_nVDiskID)
                            {
                                otherNodes.Add(this.treeSQL.Nodes[i].Nodes[j]);
                            }
                        }
                    }
                }
                for (int i = 0; i < otherNodes.Count; i++)
                {
                    TreeGridNode nodeForMove = otherNodes[i];
                    MakeMove(ref nodeForMove, ref m_Wizard.m_pDBs, dwVLD);
                }

            }//selectedRowcount
            else
            {
                MessageBox.Show("Select a LUN, then click <=>.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }//buttonLink_Click

        /// <summary>
        /// The path is written into the model before any grid changes. If the new path comes out
        /// empty, the method returns and both grids stay as they were.
        /// </summary>
        public void MakeMove(ref TreeGridNode nodeDB, ref SmSqlInstances pOldSvr, int dwVLD)
        {
            ItemData lpSource = nodeDB.Tag as ItemData;
            // Server rows carry m_nDb of -1 and are rejected here.
            if ((lpSource.m_nDb == -1) || (lpSource.Type != "db"))
            {
                MessageBox.Show("Select a database.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // A LUN already in use can still be chosen when it is flagged as an SMB share.
            if ((m_pVldList.rgVLDInfo[(int)dwVLD].bUsed) && (false == m_pVldList.rgVLDInfo[(int)dwVLD].bSMBshare))
            {
                MessageBox.Show("The selected LUN is in use by another database.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            string wszOldSIFPath = "C:\\SMSQL_SnapInfo"; // default SIF path. Not VLD

            // For a single database, the old path is the first one that is not null in this order:
            // the database's own path in pOldSvr, the new server default, the old server default,
            // then the built-in default. For example, with no per-database path and a new server
            // default of D:\SIF, the old path is D:\SIF.
            if (lpSource.m_nVDiskID == -1)
            {
                if (pOldSvr.pDbs[lpSource.m_nServer].pDb[lpSource.m_nDb].wszSIFPath != null)
                {
                    wszOldSIFPath = pOldSvr.pDbs[lpSource.m_nServer].pDb[lpSource.m_nDb].wszSIFPath;
                }
                else if (m_pNewSvr.pDbs[lpSource.m_nServer].wszDefaultSIF != null)
                {
                    wszOldSIFPath = m_pNewSvr.pDbs[lpSource.m_nServer].wszDefaultSIF;
                }
                else if (pOldSvr.pDbs[lpSource.m_nServer].wszDefaultSIF != null)
                {
                    wszOldSIFPath = pOldSvr.pDbs[lpSource.m_nServer].wszDefaultSIF;
                }

                // A database with no new path starts from the old path, so that the drive swap
                // below has a path to work on.
                if (m_pNewSvr.pDbs[lpSource.m_nServer].pDb[lpSource.m_nDb].wszSIFPath == null)
                {
                    m_pNewSvr.pDbs[lpSource.m_nServer].pDb[lpSource.m_nDb].wszSIFPath = wszOldSIFPath;
                }
            }
            else
            {
                // A group with no new path starts from the built-in default, since wszOldSIFPath
                // has not been changed yet in this branch.
                if (m_pNewMDbs.pMDbSet[lpSource.m_nVDiskID].wszSIFPath == null)
                {
                    m_pNewMDbs.pMDbSet[lpSource.m_nVDiskID].wszSIFPath = wszOldSIFPath;
                }

                // The old group path is used for display only, and only when the id is below
                // cShareDisks and that entry has a path.
                if ((lpSource.m_nVDiskID < m_Wizard.m_pOldMDbs.cShareDisks) && (m_Wizard.m_pOldMDbs.pMDbSet[lpSource.m_nVDiskID].wszSIFPath != null))
                {
                    wszOldSIFPath = m_Wizard.m_pOldMDbs.pMDbSet[lpSource.m_nVDiskID].wszSIFPath;
                }
            }

            string wszOldDriveLetter = String.Empty;
            string wszNewDBPath = String.Empty;

            // The helpers read the current new path through ref. They find its drive in
            // m_Wizard.m_pVldList, put the chosen LUN's strVLD in its place and return the result
            // in wszNewDBPath.
            if (lpSource.m_nVDiskID == -1)
            {
                SMSQLConfigHelper.GetDiskNameFromFilePath(ref m_pNewSvr.pDbs[lpSource.m_nServer].pDb[lpSource.m_nDb].wszSIFPath, ref m_Wizard.m_pVldList, ref wszOldDriveLetter);
                SMSQLConfigHelper.ReplaceFilePathWithNewDrive(ref m_pNewSvr.pDbs[lpSource.m_nServer].pDb[lpSource.m_nDb].wszSIFPath, ref wszOldDriveLetter, ref m_pVldList.rgVLDInfo[dwVLD].strVLD, ref wszNewDBPath);

                // An empty result ends the move before the grids change, but the seeded path
                // written above stays in the model.
                if (wszNewDBPath == String.Empty)
                {
                    MessageBox.Show("The new SnapInfo path is null", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (m_pNewSvr.pDbs[lpSource.m_nServer].pDb[lpSource.m_nDb].wszSIFPath != null)
                {
                    m_pNewSvr.pDbs[lpSource.m_nServer].pDb[lpSource.m_nDb].wszSIFPath = null;
                }

                m_pNewSvr.pDbs[lpSource.m_nServer].pDb[lpSource.m_nDb].wszSIFPath = wszNewDBPath;              
            }
            else
            {
                SMSQLConfigHelper.GetDiskNameFromFilePath(ref m_pNewMDbs.pMDbSet[lpSource.m_nVDiskID].wszSIFPath, ref m_Wizard.m_pVldList, ref wszOldDriveLetter);
                SMSQLConfigHelper.ReplaceFilePathWithNewDrive(
                     ref m_pNewMDbs.pMDbSet[lpSource.m_nVDiskID].wszSIFPath, ref wszOldDriveLetter,
                     ref m_pVldList.rgVLDInfo[dwVLD].strVLD,
                     ref wszNewDBPath);

                if (wszNewDBPath == String.Empty)
                {
                    MessageBox.Show("The new SnapInfo path is null", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                m_pNewMDbs.pMDbSet[lpSource.m_nVDiskID].wszSIFPath = wszNewDBPath;
            }

            // Delete the selected item from the left pane
            bool bRemoved = false;
            // nNoItems and bRemoved are filled in by the helper and are not used afterwards.
            int nNoItems = 0;
            TreeGridNode nodeToDelete = null;

            // The row removed here is nodeDB itself, whatever treeSQL's current selection is.
            if (nodeDB != null)
            {
                nodeToDelete = nodeDB;
                SMSQLConfigHelper.DeleteSelectedItemList(
                    ref treeSQL, ref nodeToDelete, ref bRemoved, false, ref nNoItems);
            }

            // The results row shows the old path and the path just stored. A group member shows
            // the group's shared path.
            if (lpSource.m_nVDiskID == -1)
            {
                InsertDbSIFPathToList(
                    ref treeResults, ref lpSource, ref wszOldSIFPath, ref m_pNewSvr.pDbs[lpSource.m_nServer].pDb[lpSource.m_nDb].wszSIFPath,
                    ref m_pNewSvr.pDbs[lpSource.m_nServer].pDb[lpSource.m_nDb].wszDbName,
                    ref m_pNewSvr.pDbs[lpSource.m_nServer].wszServer);
            }
            else
            {
                InsertDbSIFPathToList(
                    ref treeResults, ref lpSource, ref wszOldSIFPath, ref m_pNewMDbs.pMDbSet[lpSource.m_nVDiskID].wszSIFPath,
                    ref m_pNewSvr.pDbs[lpSource.m_nServer].pDb[lpSource.m_nDb].wszDbName,
                    ref m_pNewSvr.pDbs[lpSource.m_nServer].wszServer);
            }
        }

        /// <summary>
        /// Adds one database row under the server row in the given grid that has the same
        /// m_nServer, and creates that server row first if none exists. There is no check for an
        /// existing row for the same database.
        /// </summary>
        private void InsertDbSIFPathToList(
            ref TreeGridView tree, ref ItemData lpAdd, ref string wszOldPath,
            ref string wszNewPath, ref string wszDbName, ref string wszServer)
        {
            TreeGridNode nodeSQLSvr = null;
            // Rows whose Tag is not an ItemData are skipped.
            for (int i = 0; i < tree.Nodes.Count; i++)
            {
                ItemData lp = tree.Nodes[i].Tag as ItemData;
                if ((lp != null) && (lpAdd != null))
                {
                    if (lp.m_nServer == lpAdd.m_nServer)
                    {
                        nodeSQLSvr = tree.Nodes[i];
                        break;
                    }
                }
            }

            if (nodeSQLSvr == null)
            {
                ItemData lpData = new ItemData();

                lpData.SetItemText(wszServer);
                // The server row's ItemData has only the server index set; the other indexes are
                // -1, so the "select a database" checks reject this row.
                lpData.SetSqlIndex(lpAdd.m_nServer, -1, -1, -1, -1, -1);

                nodeSQLSvr = tree.Nodes.Add(new object[] { wszServer });
                lpData.Index = nodeSQLSvr.Index;
                nodeSQLSvr.Tag = lpData;

                nodeSQLSvr.ImageIndex = 35;
            }

            // The child's ItemData keeps m_nVDiskID, so later group scans in Reconfigure and
            // Details can find it.
            ItemData lpData2 = new ItemData();
            lpData2.SetItemText(wszDbName);
            lpData2.AddSubItemText(wszOldPath);
            lpData2.AddSubItemText(wszNewPath);
            lpData2.SetSqlIndex(lpAdd.m_nServer, lpAdd.m_nDb, -1, -1, -1, -1);
            lpData2.Type = "db";
            lpData2.m_nVDiskID = lpAdd.m_nVDiskID;

            TreeGridNode nodeDB = nodeSQLSvr.Nodes.Add(wszDbName, wszOldPath, wszNewPath);
            lpData2.Index = nodeDB.Index;
            nodeDB.ImageIndex = 35;
            nodeDB.Tag = lpData2;
        }//InsertDbSIFPathToList

        /// <summary>
        /// Takes a placed database out of treeResults, puts it back in treeSQL with "Reconfig" as
        /// its status, and clears its stored new path. Other members of the same group follow it.
        /// </summary>
        private void buttonReconfigure_Click(object sender, EventArgs e)
        {
            try
            {
                if (treeResults.SelectedRows.Count == 0)
                {
                    MessageBox.Show("Highlight an item from the result list, then click the Reconfigure. You can now change the location of the database again.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Server rows in treeResults have m_nDb of -1, so they are rejected just below.
                ItemData lp = treeResults.SelectedRows[0].Tag as ItemData;
                if ((lp.m_nDb == -1) || (lp.Type != "db"))
                {
                    MessageBox.Show("Select a database.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                //Delete the selected item from the result pane
                bool bRemoved = false;
                int nNoItems = 0;
                TreeGridNode nodeToDelete = treeResults.SelectedRows[0] as TreeGridNode;
                SMSQLConfigHelper.DeleteSelectedItemList(
                    ref treeResults, ref nodeToDelete, ref bRemoved, false, ref nNoItems);

                // The order here is: old group path, then the database's old path, then the new
                // server default, then the built-in default. This is not the same order MakeMove
                // uses.
                string wszOldPath = "C:\\SMSQL_SnapInfo"; // default SIF path. Not VLD

                if ((lp.m_nVDiskID != -1) && (m_Wizard.m_pOldMDbs.pMDbSet[lp.m_nVDiskID].wszSIFPath != null))
                {
                    wszOldPath = m_Wizard.m_pOldMDbs.pMDbSet[lp.m_nVDiskID].wszSIFPath;
                }
                else if (m_Wizard.m_pDBs.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszSIFPath != null)
                {
                    wszOldPath = m_Wizard.m_pDBs.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszSIFPath;
                }
                else if (m_pNewSvr.pDbs[lp.m_nServer].wszDefaultSIF != null)
                {
                    wszOldPath = m_pNewSvr.pDbs[lp.m_nServer].wszDefaultSIF;
                }

                // Shown in the third column of treeSQL in place of a new path.
                string wszNewPath = "Reconfig";
                InsertDbSIFPathToList(
                    ref treeSQL, ref lp, ref wszOldPath, ref wszNewPath,
                    ref m_pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszDbName,
                    ref m_pNewSvr.pDbs[lp.m_nServer].wszServer);

                // After this, the model entry is null again. The next MakeMove then seeds it from
                // the old path in the same way as for a database that was never placed.
                UndoPathChanges(ref lp, ref m_pNewSvr);

                /* code that hanldles if one db has moved all the DBs in that mdbset should be moved*/
                //find out the other nodes which have the same vldisk id as the selected
                List<TreeGridNode> otherNodes = new List<TreeGridNode>();
                // The selected row has already been removed, so only the other rows of the group
                // are found. Each one goes back with the same old path text computed above.
                if (lp.m_nVDiskID != -1)
                {
                    for (int i = 0; i < this.treeResults.Nodes.Count; i++)
                    {
                        for (int j = 0; j < this.treeResults.Nodes[i].Nodes.Count; j++)
                        {
                            ItemData lpTemp = this.treeResults.Nodes[i].Nodes[j].Tag as ItemData;

                            if (lpTemp.m_nVDiskID == lp.m_nVDiskID)
                            {
                                otherNodes.Add(this.treeResults.Nodes[i].Nodes[j]);
                            }
                        }
                    }
                }


                for (int i = 0; i < otherNodes.Count; i++)
                {
                    TreeGridNode nodeToRemove = otherNodes[i] as TreeGridNode;
                    ItemData lp1 = nodeToRemove.Tag as ItemData;
                    bool bRemove = false;
                    // Each group member is removed from treeResults, added back to treeSQL and has
                    // its stored path cleared, in that order.
                    SMSQLConfigHelper.DeleteSelectedItemList(ref treeResults, ref nodeToRemove, ref bRemove, false, ref nNoItems);
                    InsertDbSIFPathToList(
                    ref treeSQL, ref lp1, ref wszOldPath, ref wszNewPath,
                    ref m_pNewSvr.pDbs[lp1.m_nServer].pDb[lp1.m_nDb].wszDbName,
                    ref m_pNewSvr.pDbs[lp1.m_nServer].wszServer);

                    UndoPathChanges(ref lp1, ref m_pNewSvr);
                }
            }
            catch (Exception Exp)
            {
                MessageBox.Show("An error occurred while performing the requested operation. Details: " + Exp.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clears the per-database path in pSvr. For a group it also clears the shared entry in
        /// m_pNewMDbs, which affects every member of that group.
        /// </summary>
        private void UndoPathChanges(ref ItemData lp, ref SmSqlInstances pSvr)
        {
            if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszSIFPath != null)
            {
                pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszSIFPath = null;
            }
            if (lp.m_nVDiskID != -1)
            {
                m_pNewMDbs.pMDbSet[lp.m_nVDiskID].wszSIFPath = null;
            }
        }

        /// <summary>
        /// Runs once, after construction and Initialize, so m_Wizard is already set.
        /// </summary>
        private void SMSQLWzConfigSIFDB_Load(object sender, EventArgs e)
        {
            // Pure green pixels in the image strip become transparent. AddStrip cuts the bitmap
            // into 16-pixel-wide images, which gives the image indexes the grids use.
            Color backColor = Color.FromArgb(0x00, 0xff, 0x00);
            imageList.ImageSize = new Size(16, 16);
            imageList.TransparentColor = backColor;
            imageList.ImageSize = new Size(16, 16);
            Bitmap bitmap = new Bitmap(SMSQLResource.SMSQLimagelist);

            imageList.Images.AddStrip(bitmap);
            treeSQL.ImageList = imageList;
            treeResults.ImageList = imageList;
            treeStorage.ImageList = imageList;

            SmSqlInstances dbs = m_Wizard.ctrlConfigMoveDB.m_pDBs;

            // With host data present, PopulateNodeList ticks each host in turn. Each tick fires
            // checkedListBoxHosts_ItemCheck, which builds the grids, so no separate
            // InitializeControl call is needed here.
            if ((null != dbs) && (null != dbs.rgHosts))
            {
                PopulateNodeList(m_Wizard.ctrlConfigMoveDB.m_pDBs);
            }
            else
            {
                //No items are present to tick for filtering. so hiding the left pane.
                splitContainer1.Enabled = false;
                // With no hosts to filter on, the filter pane is hidden and its splitter
                // collapsed, and the grids are built once with a null host list.
                splitContainer1.Visible = false;
                btnHostpane.Text = "";
                btnHostpane.Visible = false;
                splitContainerFilterAndDBs.SplitterWidth = 1;
                splitContainerFilterAndDBs.SplitterDistance = 0;
                InitializeControl(null);
            }

        }

        /// <summary>
        /// Lets the user change the new path of a placed database by hand. For a group, the change
        /// goes to the shared entry and to every row of that group in treeResults.
        /// </summary>
        private void buttonDetails_Click(object sender, EventArgs e)
        {
            try
            {
                if (treeResults.SelectedRows.Count == 0)
                {
                    MessageBox.Show("Highlight an item from the result list, then click the Details button. You will be able to change the location of the database again.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                ItemData lp = treeResults.SelectedRows[0].Tag as ItemData;
                if ((lp.m_nDb == -1) || (lp.Type != "db"))
                {
                    MessageBox.Show("Select a database.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // For a single database, the current path is its new path in m_pNewSvr, or else
                // the server default. For a group, it is the group's new path, or else the
                // built-in default.
                string wszOldSIFPath = "C:\\SMSQL_SnapInfo"; // default SIF path. Not VLD

                if (lp.m_nVDiskID == -1)
                {
                    if (m_pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszSIFPath != null)
                    {
                        wszOldSIFPath = m_pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszSIFPath;
                    }
                    else
                    {
                        wszOldSIFPath = m_pNewSvr.pDbs[lp.m_nServer].wszDefaultSIF;
                    }
                }
                else
                {
                    if (m_pNewMDbs.pMDbSet[lp.m_nVDiskID].wszSIFPath != null)
                    {
                        wszOldSIFPath = m_pNewMDbs.pMDbSet[lp.m_nVDiskID].wszSIFPath;
                    }
                }

                string strInstanceInfo = "DB [" +
                    m_pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszDbName +
                    "] of [" + m_pNewSvr.pDbs[lp.m_nServer].wszServer + "]";

                // The current path is given to the dialog twice, as its starting value and as its
                // comparison value.
                SMSQLSIFPath details = new SMSQLSIFPath(strInstanceInfo, wszOldSIFPath, wszOldSIFPath, m_pVldList);
                if (details.ShowDialog() == DialogResult.OK)
                {
                    // The paths are compared case-insensitively, so a change in letter case alone
                    // is ignored and nothing is written.
                    if (details.m_strNewSIF.ToLower() != wszOldSIFPath.ToLower())
                    {
                        if (lp.m_nVDiskID == -1)
                        {
                            m_pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszSIFPath = details.m_strNewSIF;
                            UpdateDbSIFPathInTheList(ref treeResults, m_pNewSvr, lp, details.m_strNewSIF);
                        }
                        else
                        {
                            // Groups keep one path in m_pNewMDbs. Passing null makes the helper
                            // update only the grid cells and leave the per-database paths alone.
                            m_pNewMDbs.pMDbSet[lp.m_nVDiskID].wszSIFPath = details.m_strNewSIF;
                            UpdateDbSIFPathInTheList(ref treeResults, null, lp, details.m_strNewSIF);
                        }
                    }
                }
            }
            catch (Exception Exp)
            {
                MessageBox.Show("An error occurred while performing the requested operation. Details: " + Exp.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// For each server row in treeResults that matches lpAdd.m_nServer, this updates every
        /// child with the same m_nDb, or with the same group id when lpAdd belongs to a group. When
        /// pNewSvr is given, each match is also written to its per-database path.
        /// </summary>
        private void UpdateDbSIFPathInTheList(ref TreeGridView tree, SmSqlInstances pNewSvr, ItemData lpAdd, string wszNewPath)
        {
            int iNumNodes = tree.Nodes.Count;

            for (int i = 0; i < iNumNodes; i++)
            {
                ItemData lpTemp = tree.Nodes[i].Tag as ItemData;
                if (lpTemp.m_nServer == lpAdd.m_nServer)
                {
                    int iNumNodes1 = tree.Nodes[i].Nodes.Count;
                    for (int j = 0; j < iNumNodes1; j++)
                    {
                        ItemData lpTemp1 = tree.Nodes[i].Nodes[j].Tag as ItemData;

                        // Example: lpAdd has m_nDb 2 and group 5. Rows with m_nDb 2, and rows in
                        // group 5 such as m_nDb 3 and 4, under the same server all get the new
                        // path.
                        if ((lpTemp1.m_nDb == lpAdd.m_nDb) || ((lpAdd.m_nVDiskID != -1) && (lpTemp1.m_nVDiskID == lpAdd.m_nVDiskID)))
                        {
                            // Column 2 is the To column of treeResults.
                            tree.Nodes[i].Nodes[j].Cells[2].Value = wszNewPath;

                            if (null != pNewSvr)
                            {
                                pNewSvr.pDbs[lpTemp1.m_nServer].pDb[lpTemp1.m_nDb].wszSIFPath = wszNewPath;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the list first, then adds each host in upper case. Each SetItemChecked call fires
        /// ItemCheck, which rebuilds the grids.
        /// </summary>
        private void PopulateNodeList(SmSqlInstances sqlInstances)
        {
            checkedListBoxHosts.Items.Clear();
            uint iHostCount = sqlInstances.cHosts;
            for (int dwHost = 0; dwHost < iHostCount; dwHost++)
            {
                string hName = sqlInstances.rgHosts[dwHost].wszHost;
                int itemNo = checkedListBoxHosts.Items.Add(hName.ToUpper());
                checkedListBoxHosts.SetItemChecked(itemNo, true);
            }
        }

        /// <summary>
        /// ItemCheck fires before the tick changes, so the new state comes from e.NewValue while
        /// every other item keeps its current state. Example: hosts A, B and C are ticked and B is
        /// unticked, which passes [A, C]. Ticking C while only A is ticked passes [C, A].
        /// </summary>
        private void checkedListBoxHosts_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            List<string> lstHost = new List<string>();
            try
            {
                if (e.NewValue == CheckState.Checked)
                {
                    lstHost.Add(checkedListBoxHosts.Items[e.Index] as string);
                }
                for (int i = 0; i < checkedListBoxHosts.Items.Count; i++)
                {
                    if (i != e.Index)
                    {
                        if (checkedListBoxHosts.GetItemChecked(i))
                        {
                            lstHost.Add(checkedListBoxHosts.Items[i] as string);
                        }
                    }
                }
                // Any exception during the rebuild is caught below and not reported.
                InitializeControl(lstHost);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Disposes the designer's component container, which holds the image list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Creates the controls and lays them out. It also hooks up the button, title-click, host
        /// ItemCheck and Load handlers that the page logic above relies on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzConfigSIFDB));
            this.label1 = new System.Windows.Forms.Label();
            this.buttonDetails = new System.Windows.Forms.Button();
            this.buttonReconfigure = new System.Windows.Forms.Button();
            this.treeResults = new SMUIBaseLib.TreeGridView();
            this.SGCfg = new SMUIBaseLib.TreeGridColumn();
            this.From = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.To = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.treeStorage = new SMUIBaseLib.TreeGridView();
            this.Disks = new SMUIBaseLib.TreeGridColumn();
            this.Empty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.treeSQL = new SMUIBaseLib.TreeGridView();
            this.SG = new SMUIBaseLib.TreeGridColumn();
            this.colPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonLink = new System.Windows.Forms.Button();
            this.labelTitle = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.splitContainerFilterAndDBs = new System.Windows.Forms.SplitContainer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.btnHostpane = new System.Windows.Forms.Button();
            this.checkedListBoxHosts = new System.Windows.Forms.CheckedListBox();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.button1 = new System.Windows.Forms.Button();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.button2 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.treeResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeStorage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeSQL)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonDetails
            // 
            resources.ApplyResources(this.buttonDetails, "buttonDetails");
            this.buttonDetails.BackColor = System.Drawing.SystemColors.Control;
            this.buttonDetails.Name = "buttonDetails";
            this.buttonDetails.UseVisualStyleBackColor = false;
            this.buttonDetails.Click += new System.EventHandler(this.buttonDetails_Click);
            // 
            // buttonReconfigure
            // 
            resources.ApplyResources(this.buttonReconfigure, "buttonReconfigure");
            this.buttonReconfigure.BackColor = System.Drawing.SystemColors.Control;
            this.buttonReconfigure.Name = "buttonReconfigure";
            this.buttonReconfigure.UseVisualStyleBackColor = false;
            this.buttonReconfigure.Click += new System.EventHandler(this.buttonReconfigure_Click);
            // 
            // treeResults
            // 
            this.treeResults.AllowUserToAddRows = false;
            this.treeResults.AllowUserToDeleteRows = false;
            this.treeResults.AllowUserToResizeRows = false;
            this.treeResults.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.treeResults.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeResults.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SGCfg,
            this.From,
            this.To});
            this.tableLayoutPanel1.SetColumnSpan(this.treeResults, 3);
            resources.ApplyResources(this.treeResults, "treeResults");
            this.treeResults.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeResults.ImageList = this.imageList;
            this.treeResults.MultiSelect = false;
            this.treeResults.Name = "treeResults";
            this.treeResults.RowHeadersVisible = false;
            this.tableLayoutPanel1.SetRowSpan(this.treeResults, 2);
            this.treeResults.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // SGCfg
            // 
            this.SGCfg.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.SGCfg.DefaultNodeImage = null;
            resources.ApplyResources(this.SGCfg, "SGCfg");
            this.SGCfg.Name = "SGCfg";
            this.SGCfg.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.SGCfg.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // From
            // 
            this.From.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.From, "From");
            this.From.Name = "From";
            this.From.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // To
            // 
            this.To.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.To, "To");
            this.To.Name = "To";
            this.To.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // treeStorage
            // 
            this.treeStorage.AllowUserToAddRows = false;
            this.treeStorage.AllowUserToDeleteRows = false;
            this.treeStorage.AllowUserToResizeRows = false;
            this.treeStorage.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeStorage.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Disks,
            this.Empty});
            resources.ApplyResources(this.treeStorage, "treeStorage");
            this.treeStorage.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeStorage.ImageList = null;
            this.treeStorage.MultiSelect = false;
            this.treeStorage.Name = "treeStorage";
            this.treeStorage.RowHeadersVisible = false;
            this.treeStorage.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // Disks
            // 
            this.Disks.DefaultNodeImage = null;
            resources.ApplyResources(this.Disks, "Disks");
            this.Disks.Name = "Disks";
            this.Disks.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Disks.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Empty
            // 
            resources.ApplyResources(this.Empty, "Empty");
            this.Empty.Name = "Empty";
            this.Empty.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // treeSQL
            // 
            this.treeSQL.AllowUserToAddRows = false;
            this.treeSQL.AllowUserToDeleteRows = false;
            this.treeSQL.AllowUserToResizeRows = false;
            this.treeSQL.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.treeSQL.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeSQL.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SG,
            this.colPath,
            this.Status});
            resources.ApplyResources(this.treeSQL, "treeSQL");
            this.treeSQL.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeSQL.ImageList = this.imageList;
            this.treeSQL.MultiSelect = false;
            this.treeSQL.Name = "treeSQL";
            this.treeSQL.RowHeadersVisible = false;
            this.treeSQL.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // SG
            // 
            this.SG.DefaultNodeImage = null;
            resources.ApplyResources(this.SG, "SG");
            this.SG.Name = "SG";
            this.SG.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.SG.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colPath
            // 
            resources.ApplyResources(this.colPath, "colPath");
            this.colPath.Name = "colPath";
            this.colPath.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Status
            // 
            resources.ApplyResources(this.Status, "Status");
            this.Status.Name = "Status";
            this.Status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // buttonLink
            // 
            resources.ApplyResources(this.buttonLink, "buttonLink");
            this.buttonLink.BackColor = System.Drawing.SystemColors.Control;
            this.buttonLink.Name = "buttonLink";
            this.buttonLink.UseVisualStyleBackColor = false;
            this.buttonLink.Click += new System.EventHandler(this.buttonLink_Click);
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.tableLayoutPanel1.SetColumnSpan(this.labelTitle, 4);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Click += new System.EventHandler(this.labelTitle_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.treeResults, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelTitle, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 3, 4);
            this.tableLayoutPanel1.Controls.Add(this.buttonLink, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.splitContainerFilterAndDBs, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.splitContainer3, 2, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.buttonReconfigure, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonDetails, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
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
            this.tableLayoutPanel1.SetColumnSpan(this.splitContainer3, 2);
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
            // SMSQLWzConfigSIFDB
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SMSQLWzConfigSIFDB";
            this.Load += new System.EventHandler(this.SMSQLWzConfigSIFDB_Load);
            ((System.ComponentModel.ISupportInitialize)(this.treeResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeStorage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeSQL)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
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
        #endregion
    }
}
