/*
 * Lets the user place SQL Server databases, filegroups, data files and log files onto target disks
 * across three linked tree grids, then checks the whole planned layout before the wizard moves on.
 * treeSQL holds objects that still need a location, treeStorage holds candidate disks, and
 * treeResults holds placed objects with their current and target disk. Each link request runs
 * through MakeMove, which applies the disk rules, rebuilds the target paths in m_pNewSvr from
 * m_pDBs, and moves the node from treeSQL to treeResults. Disk usage and sharing live in the flags
 * of m_pVldList and in the wizard's m_mapItemInfo, so every rebuild resets those flags before
 * marking them again. Reconfigure, Undo All and host filtering all rebuild state through the same
 * builders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using SMUIBaseLib;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Wizard page where the user pairs SQL objects (databases, filegroups, data files, logs) with
    /// a target disk. The pending layout lives in m_pNewSvr and is only validated and handed on in
    /// ActionNext.
    /// </summary>
    public class SMSQLWzConfigMove : UserControl, ISMWizardPage
    {
        /// <summary>
        /// Hosting wizard, set by Initialize or the WzBase setter. ActionNext and ActionBack use it
        /// to show the neighbouring page, so it must be set before any navigation.
        /// </summary>
        public SMWizBase m_smWz = null;
        /// <summary>
        /// Agent passed to the constructor. Its m_Data flags (m_bAllowLocal, m_bFreeLayoutEnabled,
        /// m_bMSCS) decide which disks appear and which moves are allowed, and its server name
        /// appears in licence messages.
        /// </summary>
        public SMSQLAgent m_Agent = null;
        /// <summary>
        /// The same wizard as m_smWz, cast to SMSQLConfigWiz in Initialize. It supplies the cached
        /// layouts, the disk list, the shared-disk sets, m_mapItemInfo and the sibling pages. It
        /// stays null until Initialize runs, and the builders dereference it, so Initialize must
        /// come before SetActive or Load.
        /// </summary>
        public SMSQLConfigWiz m_Wizard = null;
        public List<string> m_LogDisk = null;
        public bool m_bNeedMove = false;
        /// <summary>
        /// Set to true by Reconfigure and reset to false in the constructor.
        /// </summary>
        public bool m_bModified = false;
        /// <summary>
        /// Planned layout that every move edits. InitializeControl fills it from m_pDBs, or it
        /// already holds the imported layout. CommitPathChanges writes target paths into it,
        /// UndoPathChanges clears them, and ActionNext validates it. Its instance and database
        /// indexes are read with the same numbers as m_pDBs, so the two must keep the same shape.
        /// </summary>
        public SmSqlInstances m_pNewSvr = null;
        /// <summary>
        /// Set by Reconfigure. It makes ActionNext skip the early SQL-root check and instead
        /// rebuild disk usage from m_pNewSvr first, because Reconfigure leaves the flags built from
        /// a mix of pending and current disks.
        /// </summary>
        public bool m_bCheckAddDiskBack = false;
        /// <summary>
        /// Output of ActionNext: whether IsThereAnyDbSIF found any such database in the planned
        /// layout. It is public so later pages can read it.
        /// </summary>
        public bool m_bNeedDbSIFPage = false;
        /// <summary>
        /// Disk ids already known to hold a single-disk user database. InitShareDisksList seeds it
        /// from the shared-disk sets, and AddToShareDiskArray appends a disk the first time such a
        /// database lands on it, so a second landing on a listed disk reads as sharing.
        /// </summary>
        public List<int> m_nShareDisks = new List<int>();
        /// <summary>
        /// Disks found by IsVirtualDiskSharedByDatabases during ActionNext to hold more than one
        /// non-system single-disk database. It is cleared and refilled on every Next.
        /// </summary>
        public List<int> m_nNewDiskList = new List<int>();
        /// <summary>
        /// Host names that go with the shared disks. AddToShareDiskArray appends to it during
        /// moves, but ActionNext clears it before IsVirtualDiskSharedByDatabases refills it, so
        /// after Next it holds only the hosts found by that scan.
        /// </summary>
        public List<string> m_strShareHostList = new List<string>();
        /// <summary>
        /// Host names for the disk pairs in m_nNewShare2List1 and m_nNewShare2List2, one for each
        /// pair whose host could be resolved.
        /// </summary>
        public List<string> m_strShare2HostList = new List<string>();
        /// <summary>
        /// Next free share-two id. SetUsedDisk and MarkLUNListShareTwo advance it when they pair
        /// two disks, and every full rebuild resets it to 0. Are2VirtualDisksSharedByDatabases
        /// scans ids from 0 up to this value, exclusive.
        /// </summary>
        public int m_nLastShareTwoId = 0;
        /// <summary>
        /// First (lower) disk id of each newly shared pair. The entry at the same position in
        /// m_nNewShare2List2 is its partner.
        /// </summary>
        public List<int> m_nNewShare2List1 = new List<int>();
        /// <summary>
        /// Second (higher) disk id of each newly shared pair, aligned by position with
        /// m_nNewShare2List1.
        /// </summary>
        public List<int> m_nNewShare2List2 = new List<int>();
        /// <summary>
        /// Candidate disks. Each rgVLDInfo entry carries the usage and sharing flags that the
        /// builders, moves and checks read and write. Leaf rows in treeStorage store their index
        /// into rgVLDInfo as the Tag.
        /// </summary>
        public SmLunList m_pVldList = null;
        /// <summary>
        /// Layout as read from SQL Server. Moves never write its paths. It is the source that
        /// CommitPathChanges rebuilds paths from, and it supplies the From column and names in the
        /// results tree.
        /// </summary>
        public SmSqlInstances m_pDBs = null;
        /// <summary>
        /// Disks that already held several databases when the wizard loaded. Only
        /// InitShareDisksList reads it.
        /// </summary>
        public SmSqlSnapInfosMultiDbPerDisk m_pOldMDbs = null;
        /// <summary>
        /// Move kinds decide which files CommitPathChanges rewrites and which tree node
        /// InsertSpecifiedItemsToList replaces. ADD_DBONLY covers every data and log file of a
        /// database.
        /// </summary>
        static int ADD_DBONLY = 1;
        /// <summary>
        /// A filegroup row: only the data files of that filegroup are rewritten, and the log files
        /// are left alone.
        /// </summary>
        static int ADD_FGONLY = 2;
        /// <summary>
        /// The "Log File" group row: every log file of the database is rewritten, and no data file
        /// is.
        /// </summary>
        static int ADD_LGONLY = 3;
        /// <summary>
        /// A single data-file row, located by its filegroup and data-file indexes.
        /// </summary>
        static int ADD_DBFILE = 4;
        /// <summary>
        /// Checked by ValidDatabaseName. Both characters block Next and trigger a warning on load.
        /// </summary>
        private char[]
            NOT_ALLOWED_CHARS_IN_DB_NAME = new char[] { ']', '[' };

        /// <summary>
        /// A single log-file row, located by its log-file index.
        /// </summary>
        static int ADD_LOGFILE = 5;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The "&lt;=&gt;" button. Its click handler checks the selections and then calls
        /// PopulateSelection.
        /// </summary>
        private System.Windows.Forms.Button buttonLink;
        /// <summary>
        /// Disk pane. It is single-select, host rows are parents, and each leaf Tag is an rgVLDInfo
        /// index, not an ItemData.
        /// </summary>
        private SMUIBaseLib.TreeGridView treeStorage;
        /// <summary>
        /// Pane of databases that are not yet placed. It allows several selected rows, and each one
        /// is moved in turn.
        /// </summary>
        private SMUIBaseLib.TreeGridView treeSQL;
        private System.Windows.Forms.ImageList imageList;
        /// <summary>
        /// Pane of placed databases. Its rows carry ItemData Tags with the same index scheme as
        /// treeSQL, which is how Reconfigure and Details find the underlying database.
        /// </summary>
        private SMUIBaseLib.TreeGridView treeResults;
        private System.Windows.Forms.Button buttonReconfigure;
        private System.Windows.Forms.Button buttonDetails;
        private System.Windows.Forms.Label label1;
        private SMUIBaseLib.TreeGridColumn SG;
        private System.Windows.Forms.DataGridViewTextBoxColumn Disk;
        private System.Windows.Forms.DataGridViewTextBoxColumn Status;
        private SMUIBaseLib.TreeGridColumn SGCfg;
        private System.Windows.Forms.DataGridViewTextBoxColumn From;
        private System.Windows.Forms.DataGridViewTextBoxColumn To;
        private System.Windows.Forms.Button btnUndoAll;
        private SMUIBaseLib.TreeGridColumn Disks;
        private System.Windows.Forms.DataGridViewTextBoxColumn empty;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.SplitContainer splitContainerFilterAndDBs;
        /// <summary>
        /// Host filter. Every check change rebuilds all three trees for the checked hosts.
        /// </summary>
        private System.Windows.Forms.CheckedListBox checkedListBoxHosts;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Label lblHostSelInfo;
        private System.Windows.Forms.Button btnHostpane;
        private System.Windows.Forms.Button btnDBSelectionPane;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.Button button1;

        public SMSQLWzConfigMove(SMSQLAgent exAgent)
        {
            // Only the agent is known at construction time. The wizard link comes later through
            // Initialize, so no tree can be filled here.
            m_Agent = exAgent;

            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // The link button is always enabled, and buttonLink_Click reports missing selections
            // itself.
            buttonLink.Enabled = true;

            // Remember the "page data" for internal navigation purpose
            SMWzPageMetadata wpm = new SMWzPageMetadata(this);
            // ActionNext, ActionBack and IsNextSet read the navigation data back with an "as" cast
            // on Tag. Replacing Tag with anything else leaves wpm null and stops navigation on
            // this page.
            this.Tag = wpm;
            // These resets repeat the field initializer values, so a new page always starts with
            // no pending layout, no disk list and no share ids.
            m_bModified = false;
            m_pNewSvr = null;
            m_pVldList = null;
            m_bCheckAddDiskBack = false;
            m_bNeedDbSIFPage = false;
            m_nLastShareTwoId = 0;
            m_nShareDisks = new List<int>();
        }

        /// <summary>
        /// Fills nList/nCount with the disk ids used by pDb and builds a display string. strDisk is
        /// only written on some paths, so callers must seed it. nList must be large enough for
        /// every distinct disk; callers pass 40 slots.
        /// </summary>
        void GetDbVDiskList(ref SmSqlDatabase pDb, ref string strDisk, ref int[] nList, ref int nCount, ref SmLunList pVldList)
        {
            // The type label is chosen before any disk id is read, so it prefixes every disk in
            // the text even when the files sit on disks of different types.
            string strType = "";
            string vPath;

            // The disk type label comes only from the first volume. A database with no volume info
            // is labelled "Invalid/Local".
            if (pDb.cVolume > 0 && pDb.pVolume != null && pDb.pVolume[0] != null)
            {
                // Unknown LUN types fall through to an empty label, so the text then starts with a
                // single space.
                if (pDb.pVolume[0].eLunType == EnumLunType.VLD)
                {
                    strType = "VLD";
                }
                else if (pDb.pVolume[0].eLunType == EnumLunType.LUN)
                {
                    strType = "LUN";
                }
                else if (pDb.pVolume[0].eLunType == EnumLunType.VMDK)
                {
                    strType = "VMDK";
                }
                else if (pDb.pVolume[0].eLunType == EnumLunType.SMB)
                {
                    strType = "SMB Share";
                }
                else
                {
                    strType = "";
                }
            }
            else
            {
                strType = "Invalid/Local";
            }

            // When all files share one disk, a single id is enough. The first filegroup that has
            // files supplies it, and the loop stops there.
            if (pDb.bSameDisk_AllFiles)
            {
                // The count is set to 1 before the loop. If no filegroup has files, nList[0] keeps
                // what the caller put there, and callers pass a new zeroed array.
                nCount = 1;
                for (uint ii = 0; ii < pDb.cFGs; ii++)
                {
                    if (pDb.pFileGroup[ii].pDbFile != null)
                    {
                        if (pDb.pFileGroup[ii].cDbFiles > 0)
                        {
                            nList[0] = pDb.pFileGroup[ii].pDbFile[0].nDisk;
                            break;
                        }
                        else
                        {
                            // Ids above 25 are resolved through the disk list instead of being
                            // formatted as a drive letter.
                            if (nList[0] > 25)
                            {
                                vPath = "";
                                SMSQLConfigHelper.GetDrivePathByID(nList[0], ref pVldList, ref vPath);
                                strDisk = strType + " " + vPath;
                            }
                            else if (nList[0] > 0 && nList[0] <= 31)
                            {
                                strDisk = strType + " " + nList[0] + 'A';
                            }
                            else
                            {
                                strDisk = "Share";
                            }
                        }
                    }
                }
            }
            else
            {
                // For mixed layouts the helper returns distinct disk ids. The string lists them
                // comma-separated after the type label, for example "LUN E:\, F:\".
                nCount = 0;
                // The helper fills nList with distinct disk ids and sets nCount. Both the text and
                // SetUsedDisk depend on that count.
                SMSQLConfigHelper.GetNonDupDatabaseDisksList(ref pDb, ref nCount, ref nList);
                // The first disk is formatted on its own so that the loop below can put a
                // separator before each further disk.
                if (nList[0] > 25)
                {
                    vPath = "";
                    SMSQLConfigHelper.GetDrivePathByID(nList[0], ref pVldList, ref vPath);
                    strDisk = vPath;
                }
                else
                {
                    strDisk = nList[0].ToString() + 'A';
                }
                // Disks after the first are appended with ", ", each resolved through the disk
                // list when its id is above 25.
                for (int ii = 1; ii < nCount; ii++)
                {
                    string vPath_1;
                    if (nList[ii] > 25)
                    {
                        vPath_1 = "";
                        SMSQLConfigHelper.GetDrivePathByID(nList[ii], ref pVldList, ref vPath_1);
                    }
                    else
                    {
                        vPath_1 = nList[ii].ToString() + 'A';
                    }

                    strDisk += ", ";
                    strDisk += vPath_1;
                }
                // The type label is added last, in front of the joined list.
                strDisk = strType + " " + strDisk;
            }
            return;
        }
        /// <summary>
        /// String-based counterpart of GetDbVDiskList. It reads wszDBDisk names instead of numeric
        /// ids and upper-cases them. Errors are shown in a message box rather than thrown, so
        /// callers continue with whatever strDisk held before.
        /// </summary>
        void GetDbVDiskListString(ref SmSqlDatabase pDb, ref string strDisk, ref List<string> strArrDiskList, ref int nCount, ref SmLunList pVldList)
        {
            // Every step runs inside the try, so a null filegroup or file entry ends the method
            // with a message, and strDisk keeps whatever was written before the failure.
            try
            {
                string strType = "";

                // Same mapping as GetDbVDiskList, except that an unknown type is labelled "VDISK"
                // rather than left blank.
                if (pDb.cVolume > 0 && pDb.pVolume != null && pDb.pVolume[0] != null)
                {
                    if (pDb.pVolume[0].eLunType == EnumLunType.VLD)
                    {
                        strType = "VLD";
                    }
                    else if (pDb.pVolume[0].eLunType == EnumLunType.LUN)
                    {
                        strType = "LUN";
                    }
                    else if (pDb.pVolume[0].eLunType == EnumLunType.VMDK)
                    {
                        strType = "VMDK";
                    }
                    else if (pDb.pVolume[0].eLunType == EnumLunType.SMB)
                    {
                        strType = "SMB Share";
                    }
                    else
                    {
                        strType = "VDISK";
                    }
                }
                else
                {
                    strType = "Invalid/Local";

                    // For local or invalid databases the bad-database reason is appended so the
                    // user sees why the database cannot be used as it is.
                    if (pDb.bBad_DBs && !String.IsNullOrEmpty(pDb.wszBadDbReason))
                    {
                        strType = strType + ". " + pDb.wszBadDbReason + " ";
                    }
                }

                if (pDb.bSameDisk_AllFiles)
                {
                    // nCount becomes 1 even if no file has a disk name, so callers cannot use it
                    // to tell whether a name was found.
                    nCount = 1;
                    for (uint ii = 0; ii < pDb.cFGs; ii++)
                    {
                        // Only the first file of a filegroup is checked, and it must have a disk
                        // name. The first filegroup that passes supplies the single disk.
                        if (pDb.pFileGroup[ii].pDbFile != null && pDb.pFileGroup[ii].cDbFiles > 0
                            && pDb.pFileGroup[ii].pDbFile != null && pDb.pFileGroup[ii].pDbFile[0].wszDBDisk != null)
                        {
                            // The list is appended to, not cleared. BuildConfiguredDBsList clears
                            // it itself before reusing the same list.
                            strArrDiskList.Add(pDb.pFileGroup[ii].pDbFile[0].wszDBDisk);
                            break;
                        }
                    }

                    // If no filegroup has a named disk, strDisk keeps the caller's seed value,
                    // such as "Mixed" or "Reconfig".
                    if (strArrDiskList.Count > 0)
                    {
                        strDisk = strType + " " + strArrDiskList[0].ToUpper();
                    }
                }
                else
                {
                    nCount = 0;

                    // The helper appends the distinct disk names for a mixed layout. Their order
                    // is the order in which the text lists them.
                    SMSQLConfigHelper.GetNonDupDatabaseDisksListString(ref pDb, ref nCount, ref strArrDiskList);

                    // Process List
                    string strAllDisks = "";
                    // nCount is taken from the list itself, so it matches the entries actually
                    // joined below.
                    nCount = strArrDiskList.Count;

                    if (nCount > 0)
                    {
                        strAllDisks = strArrDiskList[0].ToUpper();
                    }

                    for (int ii = 1; ii < strArrDiskList.Count; ii++)
                    {
                        string vPath_1 = (strArrDiskList[ii]).ToUpper();

                        strAllDisks += ", ";
                        strAllDisks += vPath_1;
                    }
                    // With no names found the text is just the type label and a space, for example
                    // "VDISK ". With names "e:\" and "g:\" under type LUN it is "LUN E:\, G:\".
                    strDisk = strType + " " + strAllDisks;
                }
            }
            catch (Exception ex)
            {
                // The failure is only reported, so nCount and strArrDiskList may be partly filled
                // when the caller goes on.
                MessageBox.Show("Error in function GetDbVDiskListString : " + ex.Message);
            }
        }

        /// <summary>
        /// Adds one data-file row under pParent. Columns are name, current disk, and target disk.
        /// For an imported layout, the target comes from pDbNew at the same filegroup and file
        /// indexes, so pDbNew must mirror pDb's shape.
        /// </summary>
        void InsertOneDbFileToTree(ref SmSqlDatabase pDb, ref SmLunList pVldList, int nServer, int nDb, int nFG, int nDbFile,
                                     ref TreeGridNode pParent, bool bFromTo, string wszNewDisk, bool bUpdate, bool bImported,
                                    SmSqlDatabase pDbNew)
        {
            // Missing file slots are skipped silently, so the tree may have fewer rows than
            // cDbFiles.
            if (pDb.pFileGroup[nFG].pDbFile == null || pDb.pFileGroup[nFG].pDbFile[nDbFile] == null)
                return;

            // The ItemData placed in the row Tag is the only link from a grid row back to its
            // server, database and file indexes.
            ItemData lpData;
            lpData = new ItemData();
            lpData.SetItemText(pDb.pFileGroup[nFG].pDbFile[nDbFile].wszFileName);

            string strAll;
            // The From column is the disk name the file has in the layout passed as pDb.
            strAll = pDb.pFileGroup[nFG].pDbFile[nDbFile].wszDBDisk;
            lpData.AddSubItemText(strAll);

            string strLastMoveDisk = "";

            // With bFromTo set, a null wszNewDisk means "not moved", and the current disk is
            // repeated as the target.
            if (bFromTo)
            {
                if (wszNewDisk != null)
                {
                    lpData.AddSubItemText(wszNewDisk);
                    strLastMoveDisk = wszNewDisk;
                }
                else
                {
                    lpData.AddSubItemText(strAll);
                    strLastMoveDisk = strAll;
                }
            }

            // The three cells match the Database, From and To columns of the two database trees.
            Object[] objListItem = new Object[3];
            objListItem[0] = pDb.pFileGroup[nFG].pDbFile[nDbFile].wszFileName;
            objListItem[1] = pDb.pFileGroup[nFG].pDbFile[nDbFile].wszDBDisk;

            // Without an import the To cell is the move target, or the current disk when none is
            // given. When bFromTo is false it stays empty.
            if (!bImported)
            {
                objListItem[2] = strLastMoveDisk;
            }
            else
            {
                objListItem[2] = pDbNew.pFileGroup[nFG].pDbFile[nDbFile].wszDBDisk;
            }

            // The six indexes are server, database, filegroup, data file, log group and log file,
            // with -1 for unused levels. The other methods classify a node by which of these are
            // -1.
            lpData.SetSqlIndex(nServer, nDb, nFG, nDbFile, -1, -1);

            // The node must be added before its Index is known, so the ItemData index is set
            // afterwards.
            TreeGridNode nodeTree_dbfile = pParent.Nodes.Add(objListItem);

            lpData.Index = nodeTree_dbfile.Index;
            lpData.Type = ("dbfile");

            nodeTree_dbfile.Tag = lpData;
            // Image 35 comes from the strip that the Load handler adds to imageList.
            nodeTree_dbfile.ImageIndex = 35;
        }

        /// <summary>
        /// Adds a filegroup node and then every data file in it. The node is tagged "fg" with only
        /// the filegroup index set.
        /// </summary>
        void InsertOneFGToTree(ref SmSqlDatabase pDb, ref SmLunList pVldList, int nServer, int nDb, int nFG,
                                ref TreeGridNode pParent, bool bFromTo, string wszNewDisk, bool bUpdate, bool bImported,
                                SmSqlDatabase pDbNew)
        {
            ItemData lpData;
            lpData = new ItemData();
            lpData.SetItemText(pDb.pFileGroup[nFG].wszGroupName);

            // With the data-file and log indexes at -1 this node is a filegroup, which MakeMove
            // turns into ADD_FGONLY and Details opens as filegroup properties.
            lpData.SetSqlIndex(nServer, nDb, nFG, -1, -1, -1);

            // Filegroup rows fill only the name cell, so their From and To cells are empty.
            Object[] objListItem = new Object[1];
            objListItem[0] = pDb.pFileGroup[nFG].wszGroupName;

            TreeGridNode nodeTree_fg = pParent.Nodes.Add(objListItem);

            lpData.Index = (nodeTree_fg.Index);
            lpData.Type = ("fg");

            nodeTree_fg.ImageIndex = 35;
            nodeTree_fg.Tag = lpData;

            // Add all dbfiles in this filegroup to tree
            for (int ii = 0; ii < (int)pDb.pFileGroup[nFG].cDbFiles; ii++)
            {
                // Each file row gets the same wszNewDisk, so after a filegroup move every file
                // shows the same target.
                InsertOneDbFileToTree(ref pDb, ref pVldList, nServer, nDb, nFG, ii, ref nodeTree_fg, bFromTo, wszNewDisk, false, bImported, pDbNew);
            }
        }

        /// <summary>
        /// Log counterpart of InsertOneDbFileToTree. The log group index is 0, so the node reads as
        /// a log file rather than a filegroup.
        /// </summary>
        void InsertOneLogFileToTree(ref SmSqlDatabase pDb, ref SmLunList pVldList, int nServer, int nDb, int nLogFile,
                                     ref TreeGridNode pParent, bool bFromTo, string wszNewDisk, bool bUpdate, bool bImported,
                                    SmSqlDatabase pDbNew)
        {
            ItemData lpData;
            lpData = new ItemData();
            // The log file name is the row text, and its current disk name goes into the From
            // column.
            lpData.SetItemText(pDb.pLogFile[nLogFile].wszFileName);

            string strAll;
            strAll = pDb.pLogFile[nLogFile].wszDBDisk;
            lpData.AddSubItemText(strAll);

            string strLastMoveDisk = "";
            if (bFromTo)
            {
                if (wszNewDisk != null)
                {
                    lpData.AddSubItemText(wszNewDisk);
                    strLastMoveDisk = wszNewDisk;
                }
                else
                {
                    lpData.AddSubItemText(strAll);
                    strLastMoveDisk = strAll;
                }
            }

            // m_nLg = 0 together with m_nLogFile >= 0 makes MakeMove classify this node as
            // ADD_LOGFILE.
            lpData.SetSqlIndex(nServer, nDb, -1, -1, 0, nLogFile);

            // Log rows use the same three cells as data-file rows.
            Object[] objListItem = new Object[3];
            objListItem[0] = pDb.pLogFile[nLogFile].wszFileName;
            objListItem[1] = pDb.pLogFile[nLogFile].wszDBDisk;

            if (!bImported)
            {
                objListItem[2] = strLastMoveDisk;
            }
            else
            {
                // For an imported layout the To cell comes from the log at the same index in
                // pDbNew, so pDbNew needs at least as many log files as pDb.
                objListItem[2] = pDbNew.pLogFile[nLogFile].wszDBDisk;
            }

            // The log row hangs under the "Log File" group node passed in as pParent.
            TreeGridNode nodeTree_logfile = pParent.Nodes.Add(objListItem);

            lpData.Index = nodeTree_logfile.Index;
            lpData.Type = ("logfile");

            nodeTree_logfile.Tag = lpData;
            nodeTree_logfile.ImageIndex = 35;
        }

        /// <summary>
        /// Adds the single "Log File" group node (m_nLg = 0, m_nLogFile = -1, treated as
        /// ADD_LGONLY) and then every log file under it.
        /// </summary>
        void InsertLGToTree(ref  SmSqlDatabase pDb,ref  SmLunList pVldList, int nServer, int nDb,
             ref TreeGridNode pParent, bool bFromTo, string wszNewDisk, bool bUpdate, bool bImported,
            SmSqlDatabase pDbNew)
        {
            ItemData lpData;
            lpData = new ItemData();
            // The group label is fixed text, and lookups find the node by its "lg" type and m_nLg
            // index rather than by this text.
            lpData.SetItemText("Log File");
            lpData.SetSqlIndex(nServer, nDb, -1, -1, 0, -1);

            Object[] objListItem = new Object[1];
            objListItem[0] = "Log File";

            // One "Log File" node is created for each call, placed after the filegroup nodes when
            // called from InsertOneDbToTree.
            TreeGridNode nodeTree_lg = pParent.Nodes.Add(objListItem);

            lpData.Index = nodeTree_lg.Index;
            lpData.Type = "lg";

            nodeTree_lg.Tag = lpData;
            nodeTree_lg.ImageIndex = 35;

            // Add all log files of this database to tree
            for (int ii = 0; ii < (int)pDb.cLogFiles; ii++)
            {
                // Every log file of the database is listed, using cLogFiles as the bound.
                InsertOneLogFileToTree(ref pDb, ref pVldList, nServer, nDb, ii, ref nodeTree_lg, bFromTo, wszNewDisk, false, bImported, pDbNew);
            }
        }

        /// <summary>
        /// Expands a database node into its filegroups followed by its log group. Child order is
        /// therefore filegroups first, then logs.
        /// </summary>
        void InsertOneDbToTree(ref  SmSqlDatabase pDb, ref SmLunList pVldList, int nServer, int nDb,
                                ref TreeGridNode pParent, bool bFromTo, string wszNewDisk, bool bImported,
                                SmSqlDatabase pDbNew)
        {
            // Add all File Groups in this database to tree
            for (int ii = 0; ii < (int)pDb.cFGs; ii++)
            {
                // Filegroups are added directly under pParent, which is the database row.
                InsertOneFGToTree(ref pDb, ref pVldList, nServer, nDb, ii, ref pParent, bFromTo, wszNewDisk, false, bImported, pDbNew);
            }

            // The log group is always added, even when cLogFiles is 0, so every database row has
            // at least one child.
            InsertLGToTree(ref pDb, ref pVldList, nServer, nDb, ref pParent, bFromTo, wszNewDisk, false, bImported, pDbNew);
        }

        /// <summary>
        /// Fills the results tree with readable databases that are already placed on usable
        /// storage, and re-marks every disk they occupy. A null host list means all hosts. Disk
        /// flags are reset first, so this must run before BuildVLDList and before any move.
        /// </summary>
        void BuildConfiguredDBsList(List<string> lstSelectedHosts)
        {
            // All usage, sharing, stream and free-layout flags are reset. Only databases that pass
            // the filters below are marked again, so disks of hosts that are filtered out end up
            // unused.
            for (int ii = 0; ii < m_pVldList.cwVLDs; ii++)
            {
                m_pVldList.rgVLDInfo[ii].bUsed = false;
                m_pVldList.rgVLDInfo[ii].bCanShareDb = false;
                m_pVldList.rgVLDInfo[ii].bStreamBased = false;
                m_pVldList.rgVLDInfo[ii].bCanShareTwo = false;
                m_pVldList.rgVLDInfo[ii].nShareTwoId = -1;
                m_pVldList.rgVLDInfo[ii].lAnotherPairShare2Index = -1;
                m_pVldList.rgVLDInfo[ii].bFreeLayout = false;
            }

            // After an import the imported layout is what gets shown and marked. The "From" column
            // still reads from m_pDBs.
            var pSvrsTemp = m_pDBs;
            // bFromSQL means the shown layout is the imported one. It controls both the To column
            // and which layout supplies per-file targets.
            bool bFromSQL = false;

            if (m_Wizard.ctrlConfigImpExp.m_bStorageImported)
            {
                pSvrsTemp = m_pNewSvr;
                bFromSQL = true;
            }

            // Instance and database indexes of pSvrsTemp are also used against m_pDBs, so the
            // imported layout must match m_pDBs in shape.
            for (int iSvr = 0; iSvr < pSvrsTemp.cInstances; iSvr++)
            {
                TreeGridNode nodeInstance = null;
                // Seed text for the disk helpers, shown if neither helper writes a disk string.
                var strDisk = "Mixed";

                // isAdd stays true, and the instance is skipped, unless one of the selected host
                // names matches the host of this instance.
                var isAdd = true;
                // Instances whose host is not in the checked list are skipped. Host names compare
                // case-insensitively because the list box holds upper-cased names.
                if (lstSelectedHosts != null)
                {
                    string tHost = string.Empty;
                    foreach (string sh in lstSelectedHosts)
                    {
                        tHost = string.Empty;
                        // A host that cannot be resolved only skips this comparison. If none
                        // resolve, the instance is left out.
                        if (false == SMSQLConfigHelper.GetHostNameBySmSqlInstances(ref pSvrsTemp, ref tHost, iSvr))
                            continue;
                        if (string.Equals(sh, tHost, StringComparison.OrdinalIgnoreCase) == true)
                        {
                            isAdd = false;
                            break;
                        }
                    }
                    if (isAdd == true)
                        continue;
                }

                for (int iInstance = 0; iInstance < pSvrsTemp.pDbs[iSvr].cDBs; iInstance++)
                {
                    // Masking with Readable gives Readable only when that bit is set, so a
                    // database lacking it fails the test below whatever its other access bits are.
                    var dbAccess = pSvrsTemp.pDbs[iSvr].pDb[iInstance].dbAccess & EnumDbAccess.Readable;
                    // Bad, snapshot-LUN or unreadable databases belong to the unconfigured tree
                    // and are never marked as using a disk.
                    if (pSvrsTemp.pDbs[iSvr].pDb[iInstance].bBad_DBs || pSvrsTemp.pDbs[iSvr].pDb[iInstance].bSnapshotLUN
                        || (dbAccess != EnumDbAccess.Readable))
                    {
                        continue;
                    }

                    // The instance node is created lazily, so instances with no qualifying
                    // database get no empty node.
                    if (nodeInstance == null)
                    {
                        Object[] objListItem = new Object[3];
                        objListItem[0] = pSvrsTemp.pDbs[iSvr].wszServer;

                        var lpData = new ItemData();
                        lpData.SetSqlIndex(iSvr, -1, -1, -1, -1, -1);

                        nodeInstance = treeResults.Nodes.Add(objListItem);

                        lpData.Index = nodeInstance.Index;
                        lpData.Type = ("inst");

                        nodeInstance.Tag = lpData;
                        nodeInstance.ImageIndex = 35;
                    }

                    // nTemp receives the number of disk ids that SetUsedDisk will read from
                    // nDisks.
                    int nTemp = 0;
                    // Forty slots are the space the disk helpers may fill for a database spread
                    // over many disks.
                    int[] nDisks = new int[40];

                    // This call matters for nDisks and nTemp. The text it writes into strDisk is
                    // thrown away just below.
                    GetDbVDiskList(ref pSvrsTemp.pDbs[iSvr].pDb[iInstance], ref strDisk, ref nDisks, ref nTemp, ref m_pVldList);

                    // List string list for "To" field
                    strDisk = "";
                    // strDisk is emptied so that a database with no named disk shows an empty From
                    // cell rather than the text from the previous call.
                    var strArrDiskList = new List<string>();
                    // The From text always comes from m_pDBs, even when the tree is built from an
                    // imported layout.
                    GetDbVDiskListString(ref m_pDBs.pDbs[iSvr].pDb[iInstance], ref strDisk, ref strArrDiskList, ref nTemp, ref m_pVldList);

                    var lpData_1 = new ItemData();
                    lpData_1.SetSqlIndex(iSvr, iInstance, -1, -1, -1, -1);
                    lpData_1.AddSubItemText(strDisk);
                    lpData_1.SetItemText(pSvrsTemp.pDbs[iSvr].pDb[iInstance].wszDbName);

                    lpData_1.Type = ("db");

                    var strAll = "";
                    // Only an imported layout fills the "To" column. Otherwise it stays empty
                    // until a move is made.
                    if (bFromSQL)
                    {
                        // The list is cleared so that the imported disk names are not joined after
                        // the current ones.
                        strArrDiskList.Clear();

                        GetDbVDiskListString(ref pSvrsTemp.pDbs[iSvr].pDb[iInstance], ref strAll, ref strArrDiskList, ref nTemp, ref m_pVldList);
                    }

                    Object[] objListItem_1 = new Object[3];
                    objListItem_1[0] = pSvrsTemp.pDbs[iSvr].pDb[iInstance].wszDbName;
                    objListItem_1[1] = strDisk;
                    objListItem_1[2] = strAll;

                    var nodeDatabase = nodeInstance.Nodes.Add(objListItem_1);

                    lpData_1.Index = nodeDatabase.Index;
                    nodeDatabase.Tag = lpData_1;
                    nodeDatabase.ImageIndex = 35;

                    // Add all file groups to tree
                    if (!bFromSQL)
                    {
                        // Without an import, file rows come from m_pDBs with a null target, so
                        // each file's To cell repeats its current disk.
                        InsertOneDbToTree(ref m_pDBs.pDbs[iSvr].pDb[iInstance], ref m_pVldList,
                                        iSvr, iInstance, ref nodeDatabase, true, null, bFromSQL, null);
                    }
                    else
                    {
                        // With an import, file rows still take names and From disks from m_pDBs,
                        // while pDbNew supplies each file's To disk.
                        InsertOneDbToTree(ref m_pDBs.pDbs[iSvr].pDb[iInstance], ref m_pVldList,
                                        iSvr, iInstance, ref nodeDatabase, true, null, bFromSQL, pSvrsTemp.pDbs[iSvr].pDb[iInstance]);
                    }
                    // Mark this database configured file disks as USED

                    if (pSvrsTemp.pDbs[iSvr].pDb[iInstance].nMultiDBsDiskID == SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                    {
                        // The stream-set marker is turned into -1 here, before the disk is marked,
                        // so this database is treated as having no share marker.
                        pSvrsTemp.pDbs[iSvr].pDb[iInstance].nMultiDBsDiskID = -1;
                    }

                    // Packs the server index into bits 24 and up and the database index into bits
                    // 8 to 23, with 0xFF meaning "whole database". For example, server 2 and
                    // database 5 give 0x020005FF.
                    var lInstance_DB_Flags = (((long)iSvr) << 24) | (((long)iInstance) << 8) | 0xFF;

                    // SetUsedDisk marks each listed disk as used by this database. It may hand out
                    // share-two ids through m_nLastShareTwoId and records ownership in the
                    // wizard's m_mapItemInfo.
                    SMSQLConfigHelper.SetUsedDisk(ref nDisks, nTemp, ref m_pVldList, lInstance_DB_Flags,
                        pSvrsTemp.pDbs[iSvr].pDb[iInstance].bSystemDb, ref m_nLastShareTwoId, iSvr, iInstance, ref m_Wizard.m_mapItemInfo);
                }
            }
        }

        /// <summary>
        /// Fills the selection tree with readable databases flagged bad (not yet on usable
        /// storage). These are the sources the user can move. Disk flags are left alone.
        /// </summary>
        void BuildUnConfiguredDBsList(List<string> lstSelectedHosts)
        {
            // The source is chosen the same way as for the results tree, so each database is
            // judged in the same layout by both builders.
            var pSvrsTemp_1 = m_pDBs;
            if (m_Wizard.ctrlConfigImpExp.m_bStorageImported)
            {
                pSvrsTemp_1 = m_pNewSvr;
            }

            for (int iSvr = 0; iSvr < pSvrsTemp_1.cInstances; iSvr++)
            {
                TreeGridNode nodeInstance = null;
                var isAdd = true;
                if (lstSelectedHosts != null)
                {
                    string tHost = string.Empty;
                    foreach (string sh in lstSelectedHosts)
                    {
                        tHost = string.Empty;
                        if (false == SMSQLConfigHelper.GetHostNameBySmSqlInstances(ref pSvrsTemp_1, ref tHost, iSvr))
                            continue;
                        if (string.Equals(sh, tHost, StringComparison.OrdinalIgnoreCase) == true)
                        {
                            isAdd = false;
                            break;
                        }
                    }

                    if (isAdd == true)
                        continue;
                }

                var strDisk = "Mixed";
                for (int iInstance = 0; iInstance < pSvrsTemp_1.pDbs[iSvr].cDBs; iInstance++)
                {
                    var dbAccess = pSvrsTemp_1.pDbs[iSvr].pDb[iInstance].dbAccess & EnumDbAccess.Readable;
                    // This is the inverse of the configured filter: only bBad_DBs databases
                    // qualify here, so each database appears in exactly one of the two trees.
                    if (!pSvrsTemp_1.pDbs[iSvr].pDb[iInstance].bBad_DBs
                        || pSvrsTemp_1.pDbs[iSvr].pDb[iInstance].bSnapshotLUN
                        || (dbAccess != EnumDbAccess.Readable))
                    {
                        continue;
                    }

                    if (nodeInstance == null)
                    {
                        Object[] objListItem = new Object[3];
                        objListItem[0] = pSvrsTemp_1.pDbs[iSvr].wszServer;

                        var lpData = new ItemData();

                        lpData.SetSqlIndex(iSvr, -1, -1, -1, -1, -1);

                        nodeInstance = treeSQL.Nodes.Add(objListItem);

                        lpData.Index = nodeInstance.Index;
                        lpData.Type = "inst";
                        nodeInstance.Tag = lpData;
                        nodeInstance.ImageIndex = 35;
                    }

                    // The count is only needed as an out value for the helper, because this tree
                    // marks no disks.
                    int nTemp = 0;

                    // List string list for "To" field
                    var strArrDiskList = new List<string>();
                    // strDisk carries over between databases of one instance. It is only
                    // overwritten when the helper finds a disk.
                    GetDbVDiskListString(ref pSvrsTemp_1.pDbs[iSvr].pDb[iInstance], ref strDisk, ref strArrDiskList, ref nTemp, ref m_pVldList);

                    // The ItemData holds only the server and database indexes, which makes this a
                    // database row for MakeMove (ADD_DBONLY).
                    var lpData_1 = new ItemData();
                    lpData_1.SetSqlIndex(iSvr, iInstance, -1, -1, -1, -1);

                    lpData_1.AddSubItemText(strDisk);
                    lpData_1.SetItemText(pSvrsTemp_1.pDbs[iSvr].pDb[iInstance].wszDbName);

                    lpData_1.Type = ("db");

                    // The To column stays empty, because these databases have no target yet.
                    var strAll = "";

                    Object[] objListItem_1 = new Object[3];
                    objListItem_1[0] = pSvrsTemp_1.pDbs[iSvr].pDb[iInstance].wszDbName;
                    objListItem_1[1] = strDisk;
                    objListItem_1[2] = strAll;

                    var nodeDatabase = nodeInstance.Nodes.Add(objListItem_1);

                    lpData_1.Index = nodeDatabase.Index;
                    nodeDatabase.Tag = lpData_1;
                    nodeDatabase.ImageIndex = 35;

                    // Add all file groups to tree
                    InsertOneDbToTree(ref pSvrsTemp_1.pDbs[iSvr].pDb[iInstance], ref m_pVldList, iSvr, iInstance, ref nodeDatabase, false, null, false, null);
                }
            }
        }
        /// <summary>
        /// Seeds m_nShareDisks with disks that already held several databases before this run,
        /// leaving out stream-based sets. ActionNext compares against this list to find newly
        /// shared disks.
        /// </summary>
        void InitShareDisksList()
        {
            // The list is rebuilt from scratch rather than extended.
            m_nShareDisks.Clear();
            if (m_pOldMDbs != null)
            {
                // cShareDisks bounds the loop. Each set contributes its disk once, and
                // stream-based sets are skipped.
                for (ulong ii = 0; ii < m_pOldMDbs.cShareDisks; ii++)
                {
                    if (m_pOldMDbs.pMDbSet[ii].nMultiDBsDiskID != SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                    {
                        m_nShareDisks.Add((int)m_pOldMDbs.pMDbSet[ii].nDisk);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds all three trees and the pending layout from the wizard's cached data. If any of
        /// the three wizard inputs is null, the page is left empty. Every failure is reported to
        /// the user rather than thrown, and the cursor is restored on every path.
        /// </summary>
        protected void InitializeControl()
        {
            try
            {
                // The wait cursor covers the rebuild and is reset in every catch and in finally.
                Cursor.Current = Cursors.WaitCursor;

                // All three trees are cleared, so a repeat call (SetActive, Undo All, Load) does
                // not duplicate rows.
                treeResults.Nodes.Clear();
                treeSQL.Nodes.Clear();
                treeStorage.Nodes.Clear();

                // Share-two ids are handed out again while the results tree marks disks, so the
                // counter starts at zero.
                this.m_nLastShareTwoId = 0;

                // If any input is missing the trees stay empty, and m_pNewSvr is not refreshed.
                if (m_Wizard.m_pDBs != null && m_Wizard.m_pVldList != null && m_Wizard.m_pOldMDbs != null)
                {
                    m_pDBs = m_Wizard.m_pDBs;
                    m_pVldList = m_Wizard.m_pVldList;
                    m_pOldMDbs = m_Wizard.m_pOldMDbs;
                    // Setting SMB Share flag before BuildVLDList			
                    for (uint i = 0; i < m_pVldList.cwVLDs; i++)
                    {
                        // bSMBshare is derived from eVDType here, so later checks can test the
                        // flag alone.
                        if (m_pVldList.rgVLDInfo[i].eVDType == EnumLunType.SMB)
                        {
                            m_pVldList.rgVLDInfo[i].bSMBshare = true;
                        }
                        else
                        {
                            m_pVldList.rgVLDInfo[i].bSMBshare = false;
                        }
                    }

                    // With host information present, PopulateNodeList checks every host. Each
                    // check fires ItemCheck, which rebuilds the trees, so the build calls below
                    // are only needed without hosts.
                    if (m_pDBs != null && m_pDBs.rgHosts != null)
                    {
                        // PopulateNodeList adds the hosts and checks each one. Those checks
                        // rebuild treeResults, treeSQL and treeStorage through the ItemCheck
                        // handler.
                        PopulateNodeList(m_pDBs);
                    }
                    else
                    {
                        // Without host data both database trees are built unfiltered. Configured
                        // comes first because it resets and re-marks the disk flags.
                        BuildConfiguredDBsList(null);
                        BuildUnConfiguredDBsList(null);

                        // Without host data the host filter pane is collapsed to nothing.
                        checkedListBoxHosts.Size = new Size(0, 0);
                        checkedListBoxHosts.Visible = false;
                        splitContainerFilterAndDBs.SplitterWidth = 1;
                        lblHostSelInfo.Text = "";
                        splitContainerFilterAndDBs.SplitterDistance = 0;

                        // The disk pane is built last, because it reads the usage flags just set.
                        BuildVLDList(null);
                    }

                    // Without an import, the pending layout starts as a copy of the current one.
                    // After an import, m_pNewSvr already holds the imported layout and must not be
                    // overwritten.
                    if (!m_Wizard.ctrlConfigImpExp.m_bStorageImported)
                    {
                        // CopySqlDatabaseStruct fills m_pNewSvr from m_pDBs, so every pending move
                        // made before this call is gone.
                        SMSQLConfigHelper.CopySqlDatabaseStruct(ref m_pDBs, ref m_pNewSvr);
                    }

                    // InitShareDisksList rebuilds m_nShareDisks from scratch, so calling
                    // InitializeControl again (Undo All) adds no duplicate ids.
                    InitShareDisksList();

                    // use for result grid mouse click to determine the image width
                    for (int ii = 0; ii < (int)m_pVldList.cwVLDs; ii++)
                    {
                        if (m_pVldList.rgVLDInfo[ii].eVDType == EnumLunType.VMDK
                            || (!m_Wizard.m_Agent.m_Data.m_bMSCS && m_pVldList.rgVLDInfo[ii].nSerialNumber == 0))
                        {
                            m_Wizard.bHasVMDK = true;
                            break;
                        }
                    }

               	    // Dataset initialisation failures only warn, so the page still loads.
               	    try
                    {
                        // The dataset page is prepared here because its information depends on the
                        // layout now loaded.
                        m_Wizard.ctrlConfigDataSet.InitializeDataSetInfo();
                    }
                    catch (Exception ex)
                    {
                        SMSQLErrorHandler.ProcessSmSqlException("An Error occured while initializing Protection Manager Dataset/Policy information.", ex, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                  
                }
            }
            catch (System.ServiceModel.ProtocolException pe)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Failed to load configuration data. Details: " + pe.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.ServiceModel.FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> smex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Failed to load configuration data. Details: " + smex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.ServiceModel.FaultException smex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Failed to load configuration data. Details: " + smex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Failed to load configuration data. Details: " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The cursor is reset here as well, covering the normal path.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Nothing happens on activation here, and the rebuild is triggered through SetActive.
        /// </summary>
        public void OnActivatePage()
        {
        }

        /// <summary>
        /// Each activation discards the tree state and rebuilds it from wizard data.
        /// </summary>
        public void SetActive()
        {
            // Re-entering the page rebuilds the trees from wizard data, so moves made on an
            // earlier visit show only through an imported m_pNewSvr.
            InitializeControl();
        }
        /// <summary>
        /// Empty handler, and no code on this page subscribes it.
        /// </summary>
        void SMEWzConfigMove_TabStopChanged(object sender, EventArgs e)
        {
        }

        #region ISMWizardPage Members

        // Provide reference to the hosting Wizard 
        public SMWizBase WzBase
        {
            get
            {
                // Returns the wizard stored by Initialize or by the setter.
                return m_smWz;
            }
            set
            {
                // Only m_smWz is set here. Unlike Initialize, this does not refresh m_Wizard.
                m_smWz = value;
            }
        }

        // Provide a unique ID to represent this page internally
        // for navigation purpose
        public string NavigationID
        {
            // Navigation key of this page, taken from the resource class.
            get { return SMSQLResource.W_CONFIG_DB; }
        }

        public string PageTitle
        {
            // Page title shown by the wizard frame.
            get { return SMSQLResource.RES_SNAPMGR_CONFIG_TITLE; }
        }

        public bool ShowHelp
        {
            // Help is offered, and ActionHelp opens the topic.
            get { return true; }
        }

        public bool ShowBack
        {
            // Back is offered, and ActionBack returns to the previous page without validating.
            get { return true; }
        }

        public bool ShowNext
        {
            // Next is offered, and ActionNext runs all the layout checks.
            get { return true; }
        }

        public bool ShowFinish
        {
            // Finish is hidden on this page, so ActionFinish is not reached from here.
            get { return false; }
        }

        public bool ShowCancel
        {
            // Cancel is offered and ActionCancel always agrees.
            get { return true; }
        }

        public void Initialize(SMWizBase smWz)
        {
            // The base wizard is kept for navigation.
            m_smWz = smWz;
         
            // If the host wizard is not an SMSQLConfigWiz, m_Wizard becomes null, and every
            // builder that reads the cached layouts fails.
            m_Wizard = m_smWz as SMSQLConfigWiz;

        }

        /// <summary>
        /// Returns true when any database other than (lSvrIndex, lIndex) has a file on nDisk. With
        /// bIAMSameDisk set, another single-disk database on nDisk does not count as a conflict;
        /// instead bMoreThan1Share is set. This lets single-disk databases share a LUN.
        /// </summary>
        private bool IsSingleDiskUsedByOtherDatabases(int nDisk, ulong lSvrIndex, ulong lIndex, ref SmSqlInstances pSvrs, bool bIAMSameDisk, ref bool bMoreThan1Share)
        {
            // The share flag starts false, so the caller sees only what this call found.
            bMoreThan1Share = false;
            ulong jj;
            ulong kk;
            ulong mm;
            ulong ll;

            // Every database of every instance is visited, except the one being tested.
            for (ulong ii = 0; ii < pSvrs.cInstances; ii++)
            {
                for (jj = 0; jj < pSvrs.pDbs[ii].cDBs; jj++)
                {
                    // The database under test is skipped by its server and database position.
                    if (ii != lSvrIndex || jj != lIndex)
                    {
                        if (pSvrs.pDbs[ii].pDb[jj].bSameDisk_AllFiles)
                        {
                            // nDiskFile stays 0 for a single-disk database with no file path, so
                            // such a database counts as being on disk 0.
                            int nDiskFile = 0;
                            // A single-disk database is represented by the disk of the first file
                            // in the first filegroup with a path. If none is found, nDiskFile
                            // stays 0.
                            for (kk = 0; kk < pSvrs.pDbs[ii].pDb[jj].cFGs; kk++)
                            {
                                if (pSvrs.pDbs[ii].pDb[jj].pFileGroup[kk].pDbFile != null)
                                {
                                    if (pSvrs.pDbs[ii].pDb[jj].pFileGroup[kk].cDbFiles > 0)
                                    {
                                        if (pSvrs.pDbs[ii].pDb[jj].pFileGroup[kk].pDbFile[0].wszFilePath != null)
                                        {
                                            nDiskFile = (int)pSvrs.pDbs[ii].pDb[jj].pFileGroup[kk].pDbFile[0].nDisk;
                                            break;
                                        }
                                    }
                                }
                            }
                            // In conflict mode (bIAMSameDisk false) any single-disk database on
                            // the same disk ends the search with true.
                            if (!bIAMSameDisk)
                            {
                                if (nDiskFile == nDisk)
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                if (nDiskFile == nDisk)
                                {
                                    // In share mode the scan goes on after a match, so a later
                                    // mixed-layout database on the same disk can still return
                                    // true.
                                    bMoreThan1Share = true;
                                }
                            }
                        }
                        else
                        {
                            // A mixed-layout database conflicts if any data file or log file is on
                            // nDisk, whatever bIAMSameDisk says. For example, nDisk 5 and another
                            // database's log on disk 5 returns true.
                            for (kk = 0; kk < pSvrs.pDbs[ii].pDb[jj].cFGs; kk++)
                            {
                                for (ll = 0; ll < pSvrs.pDbs[ii].pDb[jj].pFileGroup[kk].cDbFiles; ll++)
                                {
                                    if (pSvrs.pDbs[ii].pDb[jj].pFileGroup[kk].pDbFile != null && pSvrs.pDbs[ii].pDb[jj].pFileGroup[kk].pDbFile[ll].nDisk == nDisk)
                                    {
                                        return true;
                                    }
                                }
                            }
                            for (mm = 0; mm < pSvrs.pDbs[ii].pDb[jj].cLogFiles; mm++)
                            {
                                if (pSvrs.pDbs[ii].pDb[jj].pLogFile[mm].nDisk == nDisk)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            // No other database touches the disk. In share mode bMoreThan1Share may still be true.
            return false;
        }

        /// <summary>
        /// Two-disk variant. A two-disk database on exactly the same pair, in either order, only
        /// sets bMoreThan1Share. Sharing just one of the two disks counts as a conflict.
        /// </summary>
        private bool AreTwoDisksUsedByOtherDatabases(int nDisk1, int nDisk2, ulong lSvrIndex, ulong lIndex, ref SmSqlInstances pSvrs, ref bool bMoreThan1Share)
        {
            // The share flag is reset so that only pairs found in this call are reported.
            bMoreThan1Share = false;
            // strTemp receives the disk name resolved from a file path, and is then turned into a
            // disk id.
            string strTemp = null;

            for (ulong ii = 0; ii < pSvrs.cInstances; ii++)
            {
                for (ulong jj = 0; jj < pSvrs.pDbs[ii].cDBs; jj++)
                {
                    if (ii != lSvrIndex || jj != lIndex)
                    {
                        if (pSvrs.pDbs[ii].pDb[jj].bSameDisk_AllFiles)
                        {
                            int nDiskFile = 0;
                            for (ulong kk = 0; kk < pSvrs.pDbs[ii].pDb[jj].cFGs; kk++)
                            {
                                for (ulong ll = 0; ll < pSvrs.pDbs[ii].pDb[jj].pFileGroup[kk].cDbFiles; ll++)
                                {
                                    if (pSvrs.pDbs[ii].pDb[jj].pFileGroup[kk].pDbFile != null)
                                    {
                                        if (pSvrs.pDbs[ii].pDb[jj].pFileGroup[kk].pDbFile[ll].wszFilePath != null)
                                        {
                                            // Single-disk databases are matched by resolving their
                                            // file path to a disk id, not by the stored nDisk.
                                            SMSQLConfigHelper.GetDiskNameFromFilePath(
                                                ref pSvrs.pDbs[ii].pDb[jj].pFileGroup[kk].pDbFile[ll].wszFilePath,
                                                ref m_pVldList, ref strTemp);
                                            // Disk ids come from the resolved name rather than the
                                            // stored nDisk, so each file of a single-disk database
                                            // is checked.
                                            nDiskFile = SMSQLConfigHelper.VolumePathGetDriveNumber_UniqueID(ref strTemp, ref m_pVldList, false);
                                            
                                            // A single-disk database on either disk of the pair is
                                            // always a conflict.
                                            if (nDiskFile == nDisk1 || nDiskFile == nDisk2)
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (pSvrs.pDbs[ii].pDb[jj].bTwoDisks_AllFiles)
                        {
                            // Pair (4,7) under test against another database on (4,9) fails here,
                            // because only the first disk matches.
                            if (pSvrs.pDbs[ii].pDb[jj].nDbDisk1 == nDisk1 && pSvrs.pDbs[ii].pDb[jj].nDbDisk2 != nDisk2)
                            {
                                return true;
                            }
                            else if (pSvrs.pDbs[ii].pDb[jj].nDbDisk1 != nDisk1 && pSvrs.pDbs[ii].pDb[jj].nDbDisk2 == nDisk2)
                            {
                                return true;
                            }
                            else if ((pSvrs.pDbs[ii].pDb[jj].nDbDisk1 == nDisk1 && pSvrs.pDbs[ii].pDb[jj].nDbDisk2 == nDisk2)
                                || (pSvrs.pDbs[ii].pDb[jj].nDbDisk1 == nDisk2 && pSvrs.pDbs[ii].pDb[jj].nDbDisk2 == nDisk1))
                            {
                                bMoreThan1Share = true;
                            }
                        }
                        else
                        {
                            // A mixed-layout database conflicts if any file or log sits on either
                            // disk of the pair.
                            for (ulong kk = 0; kk < pSvrs.pDbs[ii].pDb[jj].cFGs; kk++)
                            {
                                for (ulong ll = 0; ll < pSvrs.pDbs[ii].pDb[jj].pFileGroup[kk].cDbFiles; ll++)
                                {
                                    if (pSvrs.pDbs[ii].pDb[jj].pFileGroup[kk].pDbFile != null)
                                    {
                                        if (pSvrs.pDbs[ii].pDb[jj].pFileGroup[kk].pDbFile[ll].nDisk == nDisk1 || pSvrs.pDbs[ii].pDb[jj].pFileGroup[kk].pDbFile[ll].nDisk == nDisk2)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                            for (ulong mm = 0; mm < pSvrs.pDbs[ii].pDb[jj].cLogFiles; mm++)
                            {
                                if (pSvrs.pDbs[ii].pDb[jj].pLogFile[mm].nDisk == nDisk1 || pSvrs.pDbs[ii].pDb[jj].pLogFile[mm].nDisk == nDisk2)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Decides whether pDb's disks collide with another database, and as a side effect sets
        /// nMultiDBsDiskID: 0 when a non-system database legally shares its disk(s), and -1
        /// otherwise. A null argument counts as a conflict.
        /// </summary>
        bool IsThisDatabaseDisksUsedByOtherDatabases(ref SmSqlDatabase pDb, ulong lSvrIndex, ulong lIndex, ref SmSqlInstances pSvrs)
        {
            // A missing database or layout is reported as a conflict, so the caller refuses the
            // move.
            if (pDb == null || pSvrs == null)
                return true;
            bool bTemp = false;

            if (pDb.bSameDisk_AllFiles)
            {
                // The single disk comes from the first file with a path. Without one it stays 0
                // and disk 0 is checked.
                int nDiskTemp = 0;
                for (ulong ii = 0; ii < pDb.cFGs; ii++)
                {
                    if (pDb.pFileGroup[ii].cDbFiles > 0)
                    {
                        if (pDb.pFileGroup[ii].pDbFile != null)
                        {
                            if (pDb.pFileGroup[ii].pDbFile[0].wszFilePath != null)
                            {
                                nDiskTemp = (int)pDb.pFileGroup[ii].pDbFile[0].nDisk;
                                break;
                            }
                        }
                    }
                }

                // Share mode is used, so another single-disk database on the same disk only sets
                // bTemp.
                if (IsSingleDiskUsedByOtherDatabases(nDiskTemp, lSvrIndex, lIndex, ref pSvrs, true, ref bTemp))
                    return true;

                // A system database never gets a share marker. A user database gets 0 only when
                // another database shares its disk.
                if (!pDb.bSystemDb)
                {
                    if (bTemp)
                    {
                        pDb.nMultiDBsDiskID = 0;
                    }
                    else
                    {
                        pDb.nMultiDBsDiskID = -1;
                    }
                }
                else
                {
                    pDb.nMultiDBsDiskID = -1;
                }
            }
            else if (pDb.bTwoDisks_AllFiles)
            {
                // The pair check runs in the order nDbDisk1, nDbDisk2, as stored on the database.
                bool bIsAreTwoDisksUsed = AreTwoDisksUsedByOtherDatabases(pDb.nDbDisk1, pDb.nDbDisk2, lSvrIndex, lIndex, ref pSvrs, ref bTemp);
                
                if (bIsAreTwoDisksUsed==true)
                    return true;

                if (!pDb.bSystemDb)
                {
                    if (bTemp)
                    {
                        pDb.nMultiDBsDiskID = 0;
                    }
                    else
                    {
                        pDb.nMultiDBsDiskID = -1;
                    }
                }
                else
                {
                    pDb.nMultiDBsDiskID = -1;
                }
            }
            else
            {
                // A database spread over free disks can never share, so any earlier share marker
                // is cleared before its disks are checked one by one.
                if (pDb.nMultiDBsDiskID != -1)
                {
                    pDb.nMultiDBsDiskID = -1;
                }

                // Every data file is checked in conflict mode, so any other database on any of its
                // disks makes this return true.
                for (ulong ff = 0; ff < pDb.cFGs; ff++)
                {
                    for (ulong hh = 0; hh < pDb.pFileGroup[ff].cDbFiles; hh++)
                    {
                        if (pDb.pFileGroup[ff].pDbFile != null)
                        {
                            if (IsSingleDiskUsedByOtherDatabases((int)pDb.pFileGroup[ff].pDbFile[hh].nDisk, lSvrIndex, lIndex, ref pSvrs, false, ref bTemp))
                                return true;
                        }
                    }
                }
                // Log files are checked the same way after the data files.
                for (ulong gg = 0; gg < pDb.cLogFiles; gg++)
                {
                    if (IsSingleDiskUsedByOtherDatabases((int)pDb.pLogFile[gg].nDisk, lSvrIndex, lIndex, ref pSvrs, false, ref bTemp))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks every database changed on this page (bTempFlag) that is not on SMB. The first
        /// database whose disks are still used by others is reported, and the check stops there.
        /// </summary>
        bool CheckAllMovesAreGood(ref SmSqlInstances pNewSvr)
        {
            // Both counters are ulong, matching the signature of
            // IsThisDatabaseDisksUsedByOtherDatabases.
            for (ulong ii = 0; ii < pNewSvr.cInstances; ii++)
            {
                for (ulong jj = 0; jj < pNewSvr.pDbs[ii].cDBs; jj++)
                {
                    if (pNewSvr.pDbs[ii].pDb[jj].bTempFlag)
                    {
                        // Databases placed on SMB are not checked. Checked databases also get
                        // nMultiDBsDiskID rewritten as a side effect.
                        if (!pNewSvr.pDbs[ii].pDb[jj].bOnSMB && IsThisDatabaseDisksUsedByOtherDatabases(ref pNewSvr.pDbs[ii].pDb[jj], ii, jj, ref pNewSvr))
                        {
                            string strMsg = "The LUNs used by database [" + pNewSvr.pDbs[ii].pDb[jj].wszDbName + "] of [" + pNewSvr.pDbs[ii].wszServer + "] are still used by other databases.";

                            MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Appends to newdisklist each disk in ShareDiskList that now holds more than one
        /// non-system single-disk database, and records the host of the instance where the second
        /// such database was found. Counting restarts for each disk but runs across instances.
        /// </summary>
        void IsVirtualDiskSharedByDatabases(ref List<int> ShareDiskList, ref SmSqlInstances pSvrs, ref List<int> newdisklist, ref List<string> strNewHostList)
        {
            // The count is read once. This method only adds to newdisklist, never to
            // ShareDiskList.
            int nShareDisks = ShareDiskList.Count;
            for (int jj = 0; jj < nShareDisks; jj++)
            {
                int nSelDisk = ShareDiskList[jj];
                // nIndex counts the matching databases for this disk across all instances, and
                // restarts for each disk.
                int nIndex = 0;

                for (ulong ii = 0; ii < pSvrs.cInstances; ii++)
                {
                    for (ulong kk = 0; kk < pSvrs.pDbs[ii].cDBs; kk++)
                    {
                        // Only placed, non-SMB, single-disk user databases can make a disk count
                        // as shared.
                        if (!pSvrs.pDbs[ii].pDb[kk].bOnSMB && !pSvrs.pDbs[ii].pDb[kk].bBad_DBs && pSvrs.pDbs[ii].pDb[kk].bSameDisk_AllFiles && !pSvrs.pDbs[ii].pDb[kk].bSystemDb)
                        {
                            int nDisk = -1;
                            for (ulong mm = 0; mm < pSvrs.pDbs[ii].pDb[kk].cFGs; mm++)
                            {
                                if (pSvrs.pDbs[ii].pDb[kk].pFileGroup[mm].cDbFiles > 0)
                                {
                                    // A file path is preferred for finding the disk. Without one,
                                    // the first volume's disk is used. Either way, only the first
                                    // filegroup with files is inspected.
                                    if (pSvrs.pDbs[ii].pDb[kk].pFileGroup[mm].pDbFile != null && pSvrs.pDbs[ii].pDb[kk].pFileGroup[mm].pDbFile[0].wszFilePath != null)
                                    {
                                        nDisk = (int)pSvrs.pDbs[ii].pDb[kk].pFileGroup[mm].pDbFile[0].nDisk;
                                        break;
                                    }
                                    if (pSvrs.pDbs[ii].pDb[kk].cVolume > 0 && pSvrs.pDbs[ii].pDb[kk].pVolume != null)
                                    {
                                        nDisk = (int)pSvrs.pDbs[ii].pDb[kk].pVolume[0].nVolDisk;
                                    }
                                    // Only the first filegroup with files is looked at. If it
                                    // gives no disk, nDisk stays -1 and the database matches no
                                    // disk.
                                    break;
                                }
                            }
                            if (nSelDisk == nDisk)
                            {
                                // Counting stops at two, because two matches are enough.
                                if (++nIndex > 1)
                                    break;
                            }
                        }
                    }
                    // When the host cannot be resolved, the disk is already in newdisklist but
                    // gets no host entry, so the two lists can differ in length.
                    if (nIndex > 1)
                    {
                        newdisklist.Add(nSelDisk);
                        string strHostName = null;
                        if (false == SMSQLConfigHelper.GetHostNameBySmSqlInstances(ref pSvrs, ref strHostName, (int)ii))
                            break;
                        strNewHostList.Add(strHostName);
                        // The instance loop ends once the disk has been recorded, so each disk
                        // appears at most once.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Finds disk pairs (by share-two id, 0 to nLastShareTwoId-1) that more than one non-system
        /// two-disk database now uses. Both lists receive the pair in ascending order, plus one
        /// host each. A zero id count means no pairs were formed, so there is nothing to do.
        /// </summary>
        void Are2VirtualDisksSharedByDatabases(ref SmLunList pVldList, ref SmSqlInstances pSvrs, ref List<int> NewShareDiskList1, ref List<int> NewShareDiskList2, int nLastShareTwoId, ref List<string> strShare2HostList)
        {
            // Holds rgVLDInfo indexes, at most one per share-two id.
            List<int> ShareDiskList = new List<int>();

            if (nLastShareTwoId == 0)
            {
                return;
            }

            // Ids run from 0 to nLastShareTwoId - 1, and each can yield one pair.
            for (int jj = 0; jj < nLastShareTwoId; jj++)
            {
                for (uint ii = 0; ii < pVldList.cwVLDs; ii++)
                {
                    // Only the first disk found with each id is taken. Its partner is reached
                    // through lAnotherPairShare2Index.
                    if (!pVldList.rgVLDInfo[ii].bSMBshare && pVldList.rgVLDInfo[ii].bUsed && pVldList.rgVLDInfo[ii].bCanShareTwo && pVldList.rgVLDInfo[ii].nShareTwoId != -1 && pVldList.rgVLDInfo[ii].nShareTwoId == jj)
                    {
                        // An id whose first disk has no partner is skipped, and the search moves
                        // on to the next id.
                        if (pVldList.rgVLDInfo[ii].lAnotherPairShare2Index == -1 || pVldList.rgVLDInfo[pVldList.rgVLDInfo[ii].lAnotherPairShare2Index] == null)
                        {
                            break;
                        }

                        // The rgVLDInfo index is stored, not the disk id. The id is resolved from
                        // strVLD below.
                        ShareDiskList.Add((int)ii);
                        break;
                    }
                }
            }

            int nSelDisk1 = -1;
            int nSelDisk2 = -1;
            int nCount = ShareDiskList.Count;
            for (int jj = 0; jj < nCount; jj++)
            {
                int nIndex = ShareDiskList[jj];
                // Both ids are reset for each candidate, so a failed lookup cannot reuse the
                // previous pair.
                nSelDisk1 = -1;
                nSelDisk2 = -1;
                if (nIndex != -1 && pVldList.rgVLDInfo[nIndex] != null)
                {
                    // The disk id comes from the disk name, in the same numbering that MakeMove
                    // stores in nDbDisk1 and nDbDisk2.
                    nSelDisk1 = SMSQLConfigHelper.VolumePathGetDriveNumber_UniqueID(ref pVldList.rgVLDInfo[nIndex].strVLD, ref pVldList, false);
                }

                if (pVldList.rgVLDInfo[nIndex].lAnotherPairShare2Index != -1 && pVldList.rgVLDInfo[pVldList.rgVLDInfo[nIndex].lAnotherPairShare2Index] != null)
                {
                    // The partner is reached through lAnotherPairShare2Index, which links each
                    // half of a pair to the other.
                    nSelDisk2 = SMSQLConfigHelper.VolumePathGetDriveNumber_UniqueID(ref pVldList.rgVLDInfo[pVldList.rgVLDInfo[nIndex].lAnotherPairShare2Index].strVLD, ref pVldList, false);
                }

                if (nSelDisk1 != -1 && nSelDisk2 != -1)
                {
                    int nDiskTemp = 0;
                    // The pair is ordered ascending because MakeMove stores two-disk databases
                    // with nDbDisk1 < nDbDisk2, and the comparison below needs the same order.
                    if (nSelDisk1 > nSelDisk2)
                    {
                        nDiskTemp = nSelDisk1;
                        nSelDisk1 = nSelDisk2;
                        nSelDisk2 = nDiskTemp;
                    }

                    // The counter runs across instances, so two databases on different instances
                    // still make the pair shared.
                    int nIndex_2 = 0;
                    for (ulong ii = 0; ii < pSvrs.cInstances; ii++)
                    {
                        for (ulong kk = 0; kk < pSvrs.pDbs[ii].cDBs; kk++)
                        {
                            if (!pSvrs.pDbs[ii].pDb[kk].bBad_DBs && pSvrs.pDbs[ii].pDb[kk].bTwoDisks_AllFiles && !pSvrs.pDbs[ii].pDb[kk].bSystemDb && pSvrs.pDbs[ii].pDb[kk].nDbDisk1 == nSelDisk1 && pSvrs.pDbs[ii].pDb[kk].nDbDisk2 == nSelDisk2)
                            {
                                // Counting stops at two, as in the single-disk scan.
                                if (++nIndex_2 > 1)
                                    break;
                            }
                        }
                        if (nIndex_2 > 1)
                        {
                            NewShareDiskList1.Add(nSelDisk1);
                            NewShareDiskList2.Add(nSelDisk2);
                            string strHostName = null;

                            if (false == SMSQLConfigHelper.GetHostNameBySmSqlInstances(ref pSvrs, ref strHostName, (int)ii))
                                break;
                            // The host recorded is that of the instance where the second database
                            // was found.
                            strShare2HostList.Add(strHostName);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false, after one message per disk, if any used, non-stream, non-SMB disk of the
        /// storage type also holds a SQL Server root, data root or error-log path. Every offending
        /// disk is reported, not just the first.
        /// </summary>
        bool IsUserDatabaseOnSQLRoot(ref SmLunList pVldList)
        {
            // Starts true and only goes false, so one call reports every offending disk.
            bool bGood = true;

            for (uint ii = 0; ii < pVldList.cwVLDs; ii++)
            {
                // Stream-based disks and SMB shares are exempt. Only used storage disks flagged as
                // holding a SQL Server root path count.
                if (pVldList.rgVLDInfo[ii].bGaldaLorDisk && pVldList.rgVLDInfo[ii].bUsed && ! pVldList.rgVLDInfo[ii].bStreamBased && pVldList.rgVLDInfo[ii].bSQLRoot && pVldList.rgVLDInfo[ii].eVDType != EnumLunType.SMB)
                {
                    string strMsg = "The user database cannot reside on LUN [" + pVldList.rgVLDInfo[ii].strVLD
                                    + "], which is used by SQL Server root path, data root path, or SQL error log path.";

                    MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    bGood = false;
                    continue;
                }
            }
            return bGood;
        }

        /// <summary>
        /// Like GetDbVDiskList, but without building text. For a single-disk database, an
        /// unassigned first file (nDisk -1) yields nCount 0.
        /// </summary>
        void GetDbVDiskList2(ref SmSqlDatabase pDb, ref int[] nList, ref int nCount)
        {
            // Unlike GetDbVDiskList, a single-disk database whose first file has no disk (-1)
            // yields no disk at all.
            if (pDb.bSameDisk_AllFiles)
            {
                for (ulong ii = 0; ii < pDb.cFGs; ii++)
                {
                    if (pDb.pFileGroup[ii].cDbFiles > 0)
                    {
                        if (pDb.pFileGroup[ii].pDbFile[0].nDisk == -1)
                        {
                            nCount = 0;
                        }
                        else
                        {
                            nCount = 1;
                            nList[0] = (int)pDb.pFileGroup[ii].pDbFile[0].nDisk;
                        }
                        // The first filegroup with files decides. If no filegroup has files,
                        // nCount keeps the caller's value.
                        return;
                    }
                }
            }
            else
            {
                nCount = 0;
                // Mixed layouts use the same helper as GetDbVDiskList.
                SMSQLConfigHelper.GetNonDupDatabaseDisksList(ref pDb, ref nCount, ref nList);
            }
            return;
        }
        /// <summary>
        /// Recomputes disk usage flags from the pending layout alone. Share-two ids restart at 0.
        /// bFreeLayout is left as it is.
        /// </summary>
        void ReAssignIsDiskUsed(ref SmSqlInstances pNewSvrs, ref SmLunList pVldList)
        {
            // bFreeLayout is not in this reset, so free-layout marks from earlier moves carry
            // over.
            for (uint ii = 0; ii < pVldList.cwVLDs; ii++)
            {
                pVldList.rgVLDInfo[ii].bUsed = false;
                pVldList.rgVLDInfo[ii].bCanShareDb = false;
                pVldList.rgVLDInfo[ii].bStreamBased = false;
                pVldList.rgVLDInfo[ii].bCanShareTwo = false;
                pVldList.rgVLDInfo[ii].nShareTwoId = -1;
                pVldList.rgVLDInfo[ii].lAnotherPairShare2Index = -1;
            }

            // Share-two ids restart so that SetUsedDisk numbers the pairs again from zero.
            this.m_nLastShareTwoId = 0;

            for (int iSvrs = 0; iSvrs < pNewSvrs.cInstances; iSvrs++)
            {
                for (int ii = 0; ii < pNewSvrs.pDbs[iSvrs].cDBs; ii++)
                {
                    // Databases still marked bad have not been placed, so they mark no disk.
                    if (!pNewSvrs.pDbs[iSvrs].pDb[ii].bBad_DBs)
                    {
                        int nTemp = 0;
                        int[] nDisks = new int[40];

                        // The disks come from m_pNewSvr, so the flags reflect the planned layout,
                        // not the current one.
                        GetDbVDiskList2(ref pNewSvrs.pDbs[iSvrs].pDb[ii], ref nDisks, ref nTemp);

                        // Same packing as the builders. For example, instance 0 and database 7
                        // give 0x000007FF.
                        long lInstance_DB_Flags = (((long)iSvrs) << 24) | (((long)ii) << 8) | 0xFF;

                        SMSQLConfigHelper.SetUsedDisk(ref nDisks, nTemp, ref pVldList, lInstance_DB_Flags,
                            pNewSvrs.pDbs[iSvrs].pDb[ii].bSystemDb, ref m_nLastShareTwoId, iSvrs, ii, ref m_Wizard.m_mapItemInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Validates the pending layout, records which disks became shared, and moves to the next
        /// page. Every check that fails shows a message and keeps the user on this page.
        /// </summary>
        public void ActionNext()
        {
            // Any exception from the checks below is reported and leaves the user on this page.
            try
            {
                //validate database name and stop migration if invalid database name found
                if(false == ValidDatabaseName(treeResults))
                {
                    // Only treeResults is checked here. treeSQL was checked, with a warning only,
                    // when the page loaded.
                    MessageBox.Show("Some of Database name contains characters " + new string(NOT_ALLOWED_CHARS_IN_DB_NAME) + " which may cause migration to fail for those databases.\nPlease remove those character from database name and then rerun the configuration wizard.", 
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return ;
                } 

                // Without a planned layout there is nothing to validate.
                if (m_pNewSvr == null)
                {
                    MessageBox.Show("Unable to retrieve database information. Restart the Configuration Wizard.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // A changed database with any file lacking a path was reconfigured and not
                // reassigned, so Next is refused.
                for (ulong ii = 0; ii < m_pNewSvr.cInstances; ii++)
                {
                    for (ulong jj = 0; jj < m_pNewSvr.pDbs[ii].cDBs; jj++)
                    {
                        if (m_pNewSvr.pDbs[ii].pDb[jj].bTempFlag)
                        {
                            for (ulong ff = 0; ff < m_pNewSvr.pDbs[ii].pDb[jj].cFGs; ff++)
                            {
                                for (ulong hh = 0; hh < m_pNewSvr.pDbs[ii].pDb[jj].pFileGroup[ff].cDbFiles; hh++)
                                {
                                    // A null path means the database was reconfigured after a move
                                    // and never placed again.
                                    if (m_pNewSvr.pDbs[ii].pDb[jj].pFileGroup[ff].pDbFile[hh].wszFilePath == null)
                                    {
                                        String strDesc = "Configuration Wizard detected that the databases selected for migration had their destination location reconfigured after the initial destination location was selected. The currently selected migration parameters are invalid. Assign a valid location to the selected database, or cancel and restart the Configuration Wizard.";

                                        MessageBox.Show(strDesc, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        return;
                                    }
                                    
                                    else if (m_pDBs.pDbs[ii].pDb[jj].pFileGroup[ff].pDbFile[hh].wszFilePath != null && m_pDBs.pDbs[ii].pDb[jj].pFileGroup[ff].pDbFile[hh].wszFilePath.ToLower() != m_pNewSvr.pDbs[ii].pDb[jj].pFileGroup[ff].pDbFile[hh].wszFilePath.ToLower())
                                    {
                                        m_Wizard.ctrlConfigDataSet.bNeedReload = true;
                                    }
                                }
                            }

                            // Log files get the same two checks as data files.
                            for (ulong ll = 0; ll < m_pNewSvr.pDbs[ii].pDb[jj].cLogFiles; ll++)
                            {
                                if (m_pNewSvr.pDbs[ii].pDb[jj].pLogFile[ll].wszFilePath == null)
                                {
                                    String strDesc = "Configuration Wizard detected that the databases selected for migration had their destination location reconfigured after the initial destination location was selected. The currently selected migration parameters are invalid. Assign a valid location to the selected database, or cancel and restart the Configuration Wizard.";

                                    MessageBox.Show(strDesc, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                                else if (m_pDBs.pDbs[ii].pDb[jj].pLogFile[ll].wszFilePath != null && m_pDBs.pDbs[ii].pDb[jj].pLogFile[ll].wszFilePath.ToLower() != m_pNewSvr.pDbs[ii].pDb[jj].pLogFile[ll].wszFilePath.ToLower())
                                {
                                    m_Wizard.ctrlConfigDataSet.bNeedReload = true;
                                }
                            }
                        }
                    }
                }

                if (this.m_pDBs != null)
                {
                    // Fields the page does not edit are copied from the original layout into the
                    // pending one before the sharing checks read it.
                    SMSQLConfigHelper.CopyExtraOldSqlDbStructToNewStruct(ref m_pDBs, ref m_pNewSvr);

                    // When free layout is enabled the sharing rules are not checked at all.
                    if (!(m_Agent.m_Data.m_bFreeLayoutEnabled) && !CheckAllMovesAreGood(ref m_pNewSvr))
                    {
                        return;
                    }
                    // After a reconfigure, this check is deferred until disk usage has been
                    // rebuilt below.
                    if (!m_bCheckAddDiskBack && !IsUserDatabaseOnSQLRoot(ref m_pVldList))
                    {
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("Failed to retrieve database structure.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // record disk names
                this.m_nNewDiskList.Clear();
                this.m_strShareHostList.Clear();
                IsVirtualDiskSharedByDatabases(ref m_nShareDisks, ref m_pNewSvr, ref m_nNewDiskList, ref m_strShareHostList);

                this.m_nNewShare2List1.Clear();
                this.m_nNewShare2List2.Clear();
                this.m_strShare2HostList.Clear();
                // The pair scan reads m_nLastShareTwoId as left by the last rebuild or move.
                Are2VirtualDisksSharedByDatabases(ref m_pVldList, ref m_pNewSvr, ref m_nNewShare2List1, ref m_nNewShare2List2, m_nLastShareTwoId, ref m_strShare2HostList);
                // Reconfigure left the disk flags built from a mix of states. They are rebuilt
                // from the pending layout before the SQL-root check.
                if (m_bCheckAddDiskBack)
                {
                    // Disk flags are rebuilt from m_pNewSvr alone, which also renumbers the
                    // share-two ids.
                    ReAssignIsDiskUsed(ref m_pNewSvr, ref m_pVldList);
                    if (!IsUserDatabaseOnSQLRoot(ref m_pVldList)) 
                    {
                        return;
                    }
                }

                // check SIF step
                m_bNeedDbSIFPage = SMSQLConfigHelper.IsThereAnyDbSIF(ref m_pNewSvr, ref m_pVldList);

                // The navigation data stored in Tag by the constructor.
                SMWzPageMetadata wpm = this.Tag as SMWzPageMetadata;

                // When this is the first pass there is no next page yet, so the wizard builds the
                // chain starting from the SnapInfo page.
                if (wpm.m_wzNext != null)
                {
                    // The current panel is hidden before the next page is shown.
                    wpm.m_panelCurrent.Visible = false;
                    // Navigate to the next page
                    m_smWz.ShowWizardPage(wpm.m_wzNext);
                }
                else
                {
                    // There is no next page, add it to the wizard
                    // Let wizard determine the "page chain"
                    wpm.m_panelCurrent.Visible = false;
                    // AddtoWizard gets this page and the SnapInfo type page, and the wizard builds
                    // the chain from there.
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlSnapInfoType);
                }
            }
            catch (Exception ex)
            {
                // The message says transaction log data whatever step failed.
                MessageBox.Show("Failed to load the transaction log data. Retry the operation.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        public void ActionBack()
        {
            // Back runs no checks. Pending moves stay in m_pNewSvr until the next SetActive
            // rebuild.
            SMWzPageMetadata wpm = this.Tag as SMWzPageMetadata;

            wpm.m_panelCurrent.Visible = false;
            // Navigate back to the previous page
            m_smWz.ShowWizardPage(wpm.m_wzPrev);
        }

        public bool ActionCancel()
        {
            // Cancel is never refused from this page.
            return true;
        }

        public bool ActionFinish()
        {
			// Finish has nothing to commit on this page.
			return true;
		}

        bool IsNextSet
        {
            get
            {
                // True only when navigation data exists and a next page is already linked.
                SMWzPageMetadata wpm = this.Tag as SMWzPageMetadata;
                if (wpm == null)
                    return false;
                if (wpm.m_wzNext == null)
                    return false;
                return true;
            }
        }

        public void ActionHelp()
        {
            // Opens the help topic for this page from the product help file.
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-C4DE2F10-AD73-4FA7-B99D-A76D1E0CEF2C.html");
        }
	    #endregion

        /// <summary>
        /// Removes pSelItem from tree, then removes ancestors left with no children. bDoneDB
        /// reports whether a whole database node went away. When an instance loses its last
        /// database, it is removed too.
        /// </summary>
        void DeleteSelectedItemList(ref TreeGridView tree, ref TreeGridNode pSelItem, ref bool bDoneDB, bool bSelectNext, ref int pDeletedParentItemCount)
        {
            // Reset first, so bDoneDB reports only what this call removed.
            bDoneDB = false;
            TreeGridNode myParent = null;
            if (pSelItem != null)
            {
                myParent = pSelItem.Parent;
            }

            // Removing a database row takes all its children with it. Its instance goes too if
            // nothing else is left under it.
            if (((ItemData)pSelItem.Tag).Type == "db")
            {
                if (myParent != null)
                {
                    myParent.Nodes.Remove(pSelItem);

                    if (myParent.HasChildren == false)
                    {
                        tree.Nodes.Remove(myParent);
                    }
                }
                else
                    tree.Nodes.Remove(pSelItem);
                bDoneDB = true;
            }
            else
            {
                // Any other row is removed first, and the loop then walks up the chain of parents
                // left empty.
                TreeGridNode pParent = pSelItem.Parent;

                pParent.Nodes.Remove(pSelItem);

                bDoneDB = false;
                // The walk climbs while nodes are empty. A node with no parent is removed from the
                // root collection, which ends the walk.
                while (pParent != null)
                {
                    if (pParent.HasChildren == true)
                        break;

                    TreeGridNode pGrandParent = pParent.Parent;

                    if (pGrandParent != null)
                    {
                        pGrandParent.Nodes.Remove(pParent);
                        
                        // bDoneDB becomes true only when the emptied node removed was a database.
                        // For example, with one data file and one log left, moving the file
                        // empties and removes its filegroup but the log group keeps the database.
                        // Moving the log then removes the log group, the database and, if it was
                        // alone, the instance.
                        if (((ItemData)pParent.Tag).Type == "db")
                        {
                            bDoneDB = true;
                            if (pGrandParent.HasChildren == false)
                            {
                                tree.Nodes.Remove(pGrandParent);
                                break;
                            }
                            
                        }
                        // The walk goes on from the grandparent, which may now be empty too.
                        pParent = pGrandParent;
                    }
                    else
                    {
                        // A node with no parent is a root (instance) row, and removing it ends the
                        // walk.
                        tree.Nodes.Remove(pParent);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the pending paths of the selected object onto wszNewDisk. The old disk prefix
        /// is replaced with the new root, and the disk id and volume are updated. The database is
        /// flagged bTempFlag. Paths are always rebuilt from pOldSvr, so repeated moves do not
        /// compound.
        /// </summary>
        bool CommitPathChanges(ref ItemData lp, ref SmSqlInstances pSvr, ref SmSqlInstances pOldSvr,
                                ref string wszNewDisk, int nVolume, int nType)
        {
            // wszNewDisk itself is stored as the file's disk name. The padded form is only used to
            // find its id.
            string vPath = wszNewDisk;
            // A bare drive name gets ":\" appended. For example, "E" becomes "E:\" before it is
            // resolved to a disk id.
            if (vPath.Length <= 3)
            {
                vPath += ":\\";
            }
            // Every rewritten file gets this id, so all of them read as being on the target disk.
            int nDisk = SMSQLConfigHelper.VolumePathGetDriveNumber_UniqueID(ref vPath, ref m_pVldList, false);

            string s1 = null;
            string s2 = null;
            string s3 = null;

            if (nType == ADD_DBONLY)
            {
                for (ulong ii = 0; ii < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].cFGs; ii++)
                {
                    for (ulong jj = 0; jj < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ii].cDbFiles; jj++)
                    {
                        // The pending path is cleared before it is rebuilt, so a failure part way
                        // leaves it null, which ActionNext then refuses.
                        pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ii].pDbFile[jj].wszFilePath = null;
                        s2 = pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ii].pDbFile[jj].wszFilePath;

                        if (SMSQLConfigHelper.PathIsUNC(new StringBuilder(s2)))
                        {
                            s1 = SMSQLConfigHelper.PathSkipRoot(new StringBuilder(s2)).ToString();
                            s2 = "C:\\";
                            s2 += s1;
                        }
                        if (pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ii].pDbFile[jj].wszDBDisk != null)
                        {
                            s3 = pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ii].pDbFile[jj].wszDBDisk;
                        }

                        // The new path starts with the padded target root.
                        s1 = vPath;
                        var pathStr = pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ii].pDbFile[jj].wszFilePath;

                        // The rest of the path after the old disk name is kept. For example, old
                        // "F:\Data\a.mdf" with disk "F:\" and new root "E:\" gives
                        // "E:\Data\a.mdf".
                        if (s3.Length > 1)
                        {
                            s1 += pathStr.Substring(s3.Length);
                        }
                        else
                        {
                            // HACK: Really, we don't know. The db file could have been at \\<server>\<share>\<dbfile>
                            // and s3 = "\\<server>\<share>". But we assume... ugh.
                            s1 += pathStr.Substring(3);
                        }

                        // Path, disk name, disk id and volume are all replaced, so the pending
                        // file no longer refers to its old disk.
                        pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ii].pDbFile[jj].wszFilePath = s1;
                        pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ii].pDbFile[jj].wszDBDisk = wszNewDisk;
                        pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ii].pDbFile[jj].nDisk = nDisk;
                        pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ii].pDbFile[jj].nVolume = nVolume;
                    }

                    // Moving the whole database puts every file on one disk and takes it out of
                    // the bad state.
                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bSameDisk_AllFiles = true;
                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bBad_DBs = false;
                }
            }

            if (nType == ADD_FGONLY)
            {
                // Only files of the selected filegroup are rewritten. Other filegroups and the
                // logs keep their pending paths.
                for (ulong jj = 0; jj < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].cDbFiles; jj++)
                {
                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].pDbFile[jj].wszFilePath = null;
                    s2 = pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].pDbFile[jj].wszFilePath;

                    if (SMSQLConfigHelper.PathIsUNC(new StringBuilder(s2)))
                    {
                        s1 = SMSQLConfigHelper.PathSkipRoot(new StringBuilder(s2)).ToString();
                        s2 = "C:\\";
                        s2 = s1;
                    }
                    s1 = vPath;

                    if (pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].pDbFile[jj].wszDBDisk != null)
                    {
                        s3 = pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].pDbFile[jj].wszDBDisk;
                    }
                    // The old path comes from pOldSvr, so moving the same filegroup twice does not
                    // stack path suffixes.
                    var pathStr = pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].pDbFile[jj].wszFilePath;
                    if (s3.Length > 1)
                    {
                        s1 += pathStr.Substring(s3.Length);
                    }
                    else
                    {
                        // HACK: Really, we don't know. The db file could have been at \\<server>\<share>\<dbfile>
                        // and s3 = "\\<server>\<share>". But we assume... ugh.
                        s1 += pathStr.Substring(3);
                    }

                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].pDbFile[jj].wszFilePath = s1;
                    s3 = null;
                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].pDbFile[jj].wszDBDisk = wszNewDisk;
                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].pDbFile[jj].nDisk = nDisk;
                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].pDbFile[jj].nVolume = nVolume;
                }
            }

            // ADD_DBONLY also moves every log file, together with the data files above.
            if (nType == ADD_DBONLY || nType == ADD_LGONLY)
            {
                // Every log file of the database is rewritten onto the same target.
                for (ulong jj = 0; jj < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].cLogFiles; jj++)
                {
                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].wszFilePath = null;
                    s2 = pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].wszFilePath;

                    if (SMSQLConfigHelper.PathIsUNC(new StringBuilder(s2)))
                    {
                        s1 = SMSQLConfigHelper.PathSkipRoot(new StringBuilder(s2)).ToString();
                        s2 = "C:\\";
                        s2 += s1;
                    }
                    s1 = vPath;

                    if (pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].wszDBDisk != null)
                    {
                        s3 = pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].wszDBDisk;
                    }
                    var pathStr = pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].wszFilePath;

                    if (s3.Length > 1)
                    {
                        s1 += pathStr.Substring(s3.Length);
                    }
                    else
                    {
                        // HACK: Really, we don't know. The log file could have been at \\<server>\<share>\<logfile>
                        // and s3 = "\\<server>\<share>". But we assume... ugh.
                        s1 += pathStr.Substring(3);
                    }

                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].wszFilePath = s1;
                    s3 = null;
                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].wszDBDisk = wszNewDisk;
                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].nDisk = nDisk;
                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].nVolume = nVolume;
                }
            }

            if (nType == ADD_DBFILE)
            {
                // Only the one data file named by the row indexes is rewritten.
                pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].pDbFile[lp.m_nDbFile].wszFilePath = null;
                s2 = pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].pDbFile[lp.m_nDbFile].wszFilePath;

                if (SMSQLConfigHelper.PathIsUNC(new StringBuilder(s2)))
                {
                    s1 = SMSQLConfigHelper.PathSkipRoot(new StringBuilder(s2)).ToString();
                    s2 = "C:\\";
                    s2 += s1;
                }
                s1 = vPath;

                if (pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].pDbFile[lp.m_nDbFile].wszDBDisk != null)
                {
                    s3 = pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].pDbFile[lp.m_nDbFile].wszDBDisk;
                }
                var pathStr = pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].pDbFile[lp.m_nDbFile].wszFilePath;
                if (s3.Length > 1)
                {
                    s1 += pathStr.Substring(s3.Length);
                }
                else
                {
                    // HACK: Really, we don't know. The db file could have been at \\<server>\<share>\<dbfile>
                    // and s3 = "\\<server>\<share>". But we assume... ugh.
                    s1 += pathStr.Substring(3);
                }

                pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].pDbFile[lp.m_nDbFile].wszFilePath = s1;
                s3 = null;
                pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].pDbFile[lp.m_nDbFile].wszDBDisk = wszNewDisk;
                pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].pDbFile[lp.m_nDbFile].nDisk = nDisk;
                pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].pDbFile[lp.m_nDbFile].nVolume = nVolume;
            }
            else if (nType == ADD_LOGFILE)
            {
                // Only the one log file named by the row index is rewritten.
                pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[lp.m_nLogFile].wszFilePath = null;
                s2 = pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[lp.m_nLogFile].wszFilePath;

                if (SMSQLConfigHelper.PathIsUNC(new StringBuilder(s2)))
                {
                    s1 = SMSQLConfigHelper.PathSkipRoot(new StringBuilder(s2)).ToString();
                    s2 = "C:\\";
                    s2 += s1;
                }
                s1 = vPath;

                if (pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[lp.m_nLogFile].wszDBDisk != null)
                {
                    s3 = pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[lp.m_nLogFile].wszDBDisk;
                }
                var pathStr = pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[lp.m_nLogFile].wszFilePath;

                if (s3.Length > 1)
                {
                    s1 += pathStr.Substring(s3.Length);
                }
                else
                {
                    // HACK: Really, we don't know. The log file could have been at \\<server>\<share>\<logfile>
                    // and s3 = "\\<server>\<share>". But we assume... ugh.
                    s1 += pathStr.Substring(3);
                }

                pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[lp.m_nLogFile].wszFilePath = s1;

                s3 = null;

                pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[lp.m_nLogFile].wszDBDisk = wszNewDisk;
                pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[lp.m_nLogFile].nDisk = nDisk;
                pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[lp.m_nLogFile].nVolume = nVolume;
            }

            // The database is marked as changed, so the Next-time validation covers it.
            pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bTempFlag = true;
            // The method always returns true, and MakeMove does not read the result.
            return true;
        }
        /// <summary>
        /// Records the disk id of wszDisk in m_nShareDisks, together with its host when one is
        /// given. It returns true if the disk was already listed, meaning it is now shared.
        /// </summary>
        bool AddToShareDiskArray(ref string wszDisk, string wszHost)
        {
            // Short names are padded the same way as in CommitPathChanges, so both resolve to the
            // same id.
            string vPath = wszDisk;
            if (vPath.Length <= 3)
            {
                vPath += ":\\";
            }

            int nDisk = SMSQLConfigHelper.VolumePathGetDriveNumber_UniqueID(ref vPath, ref m_pVldList, false);

            bool bTemp = false;
            // A linear scan is used, and the list holds each disk at most once because adding
            // happens only on a miss.
            for (int ii = 0; ii < m_nShareDisks.Count; ii++)
            {
                if (m_nShareDisks[ii] == nDisk)
                {
                    bTemp = true;
                    break;
                }
            }
            if (!bTemp)
            {
                // On a miss the disk is recorded, and its host is recorded only if one was given.
                this.m_nShareDisks.Add(nDisk);
                if (wszHost != null)
                {
                    this.m_strShareHostList.Add(wszHost);
                }
            }
            return bTemp;
        }

        /// <summary>
        /// For a changed database, each distinct disk its files use is removed from the storage
        /// tree. A file with no disk, or a disk not found or still used, counts as a mismatch and
        /// is reported once.
        /// </summary>
        bool DeleteAllDbDisksFromList(ref SmSqlInstances pSvr, ref ItemData lp)
        {
            bool Error = false;
            // nDisk holds the first data disk met. Later files are compared with it so the same
            // disk is not removed twice in a row.
            int nDisk = -1;

            if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bTempFlag)
            {
                for (ulong ll = 0; ll < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].cFGs; ll++)
                {
                    for (ulong mm = 0; mm < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ll].cDbFiles; mm++)
                    {
                        // A data file with no disk (-1) in a changed database counts as a
                        // mismatch.
                        if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ll].pDbFile[mm].nDisk != -1)
                        {
                            if (nDisk == -1)
                            {
                                nDisk = (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ll].pDbFile[mm].nDisk;

                                if (!DeleteOneDiskFromList(nDisk))
                                {
                                    Error = true;
                                }
                            }
                            else
                            {
                                // A file on a disk other than the first is removed separately.
                                if (nDisk != pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ll].pDbFile[mm].nDisk)
                                {
                                    if (!DeleteOneDiskFromList(pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ll].pDbFile[mm].nDisk))
                                    {
                                        Error = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            Error = true;
                        }
                    }
                }
                for (ulong ll = 0; ll < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].cLogFiles; ll++)
                {
                    if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[ll].nDisk != -1)
                    {
                        // Logs are compared with the first data disk only, so a log on that disk
                        // is skipped.
                        if (nDisk != pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[ll].nDisk)
                        {
                            if (!DeleteOneDiskFromList(pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[ll].nDisk))
                            {
                                Error = true;
                            }
                        }
                    }
                    else
                    {
                        Error = true;
                    }
                }
            }
            else
            {
                // A database not changed on this page should not reach this method, so it is
                // reported as a mismatch.
                Error = true;
            }

            if (Error)
            {
                MessageBox.Show("Warning: There is a data mismatch detected. Restart the Configuration Wizard.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Returns true when a mismatch was found, after the single warning.
            return Error;
        }

        /// <summary>
        /// Removes the storage-tree row of disk nDisk. Only storage-type disks are removed. Success
        /// is reported only for a disk not marked used, so a used disk returns true (an error) even
        /// after its row is removed.
        /// </summary>
        bool DeleteOneDiskFromList(int nDisk)
        {
            // Starts as an error, and only a clean removal of an unused disk clears it.
            bool Error = true;
            string strVLR = null;

            // The disk name is looked up from its id, and the storage rows are then matched by
            // that name.
            SMSQLConfigHelper.GetDrivePathByID(nDisk, ref m_pVldList, ref strVLR);

            int nCount1 = treeStorage.Nodes.Count;
            // Host rows are the roots and disk rows their children.
            for (int ii = 0; ii < nCount1; ii++)
            {
                int nCount2 = treeStorage.Nodes[ii].Nodes.Count;
                for (int jj = 0; jj < nCount2; jj++)
                {
                    // Leaf rows carry their index into rgVLDInfo as the Tag.
                    var vldLun = (ulong)Convert.ToUInt64(treeStorage.Nodes[ii].Nodes[jj].Tag);
                    if (m_pVldList.rgVLDInfo[vldLun].strVLD == strVLR)
                    {
                        if (m_pVldList.rgVLDInfo[vldLun].bGaldaLorDisk)
                        {
                            treeStorage.Nodes[ii].Nodes.Remove(treeStorage.Nodes[ii].Nodes[jj]);
                        }
                        else
                        {
                            // A disk that is not a storage disk keeps its row, and the result
                            // stays an error.
                            break;
                        }

                        if (m_pVldList.rgVLDInfo[vldLun].bUsed)
                        {
                            // A disk still marked used has had its row removed but is still
                            // reported as an error.
                            break;
                        }

                        Error = false;

                        break;
                    }
                }
            }
            return Error;
        }
        /// <summary>
        /// Puts the node for lpAdd into tree, creating missing instance, database, filegroup or log
        /// parents. For whole-database, filegroup and log-group moves, an existing node of the same
        /// identity is removed first, so repeated moves replace rows instead of duplicating them.
        /// </summary>
        void InsertSpecifiedItemsToList(ref TreeGridView tree, ref ItemData lpAdd, ref SmSqlInstances pSvr,
                                         ref SmLunList pVldList, ref string wszNewDisk, int nType, bool bFromTo)
        {
            TreeGridNode pInstance = null;
            TreeGridNode pDb = null;
            TreeGridNode pFg = null;
            TreeGridNode pLg = null;

            // The instance is found by server index among the root rows.
            int nCount1 = tree.Nodes.Count;
            for (int ii = 0; ii < nCount1; ii++)
            {
                var lpLV = (ItemData)tree.Nodes[ii].Tag;
                TreeGridNode iTree1 = tree.Nodes[ii];

                if (lpLV != null && lpLV.Type == ("inst") && lpLV.m_nServer == lpAdd.m_nServer)
                {
                    // With no database index, only the instance is located.
                    if (lpAdd.m_nDb == -1)
                    {
                        // When the item names no database only the instance is needed.
                        break;
                    }

                    int nCount2 = iTree1.Nodes.Count;
                    for (int jj = 0; jj < nCount2; jj++)
                    {
                        var lpLV_1 = (ItemData)(iTree1.Nodes[jj].Tag);
                        if (lpLV_1.Type == ("db") && lpLV_1.m_nDb == lpAdd.m_nDb)
                        {
                            var iTree2 = iTree1.Nodes[jj];
                            pDb = iTree2;

                            // A database-level item needs no filegroup or log group.
                            if (lpAdd.m_nFg == -1 && lpAdd.m_nLg == -1)
                            {
                                break;
                            }

                            int nCount3 = iTree2.Nodes.Count;
                            for (int kk = 0; kk < nCount3; kk++)
                            {
                                var lpLV_2 = (ItemData)(iTree2.Nodes[kk].Tag);
                                if (lpLV_2.Type == ("fg") && lpLV_2.m_nFg == lpAdd.m_nFg)
                                {
                                    pFg = iTree2.Nodes[kk];
                                    break;
                                }
                                else if (lpLV_2.Type == ("lg") && lpLV_2.m_nLg == lpAdd.m_nLg)
                                {
                                    pLg = iTree2.Nodes[kk];
                                    break;
                                }
                            }
                            // Only the first matching database row is used.
                            break;
                        }
                    }
                    // The instance is recorded even when the database was not found under it, so a
                    // new database row can be placed there.
                    pInstance = tree.Nodes[ii];
                }
            }

            // For whole-database, filegroup and log-group moves the existing node is removed
            // before it is added again.
            if (nType == ADD_DBONLY)
            {
                if (pDb != null)
                {
                    tree.Nodes.Remove(pDb);
                }
            }
            else if (nType == ADD_FGONLY)
            {
                if (pFg != null)
                {
                    tree.Nodes.Remove(pFg);
                }
            }
            else if (nType == ADD_LGONLY)
            {
                if (pLg != null)
                {
                    tree.Nodes.Remove(pLg);
                }
            }

            int serverNum = lpAdd.m_nServer;
            int dbNum = lpAdd.m_nDb;
            // "Reconfig" is the From text when no disk text can be built, for example when
            // Reconfigure puts a database back with bFromTo false.
            string wszDisk = "Reconfig";
            int nTemp = 0;

            // A missing instance row is created with the server name.
            if (pInstance == null)
            {
                var lpNew = new ItemData();
                Object[] objListItem = new Object[3];
                // The instance cell text comes from m_pDBs, while the ItemData text comes from
                // pSvr.
                objListItem[0] = m_pDBs.pDbs[serverNum].wszServer;
                lpNew.SetItemText(pSvr.pDbs[lpAdd.m_nServer].wszServer);

                lpNew.SetSqlIndex(lpAdd.m_nServer, -1, -1, -1, -1, -1);

                var nodeTree1 = tree.Nodes.Add(objListItem);
                if (nodeTree1 == null)
                {
                    return;
                }
                lpNew.Index = nodeTree1.Index;
                lpNew.Type = ("inst");

                nodeTree1.Tag = lpNew;
                nodeTree1.ImageIndex = 35;
                pInstance = nodeTree1;
            }

            // A whole-database move rebuilds the database node and all of its children, then
            // returns.
            if (nType == ADD_DBONLY)
            {
                // List string list for cell "Disks"
                wszDisk = "Reconfig";
                nTemp = 0;
                var strArrDiskList = new List<string>();

                // Only the results tree (bFromTo true) builds a From text. Reconfigure puts
                // databases back into treeSQL with the "Reconfig" text.
                if (bFromTo)
                {
                    GetDbVDiskListString(ref pSvr.pDbs[serverNum].pDb[dbNum], ref wszDisk, ref strArrDiskList, ref nTemp, ref pVldList);
                }

                Object[] objListItem = new Object[3];
                objListItem[0] = m_pDBs.pDbs[serverNum].pDb[dbNum].wszDbName;
                objListItem[1] = wszDisk;
                // The To cell is the target disk name only for results rows.
                if (bFromTo)
                {
                    objListItem[2] = wszNewDisk;
                }

                var lpNew = new ItemData();
                lpNew.SetItemText(pSvr.pDbs[serverNum].pDb[dbNum].wszDbName);
                lpNew.AddSubItemText(wszDisk);
                if (bFromTo)
                {
                    lpNew.AddSubItemText(wszNewDisk);
                }
                lpNew.Type = ("db");
                lpNew.SetSqlIndex(serverNum, dbNum, -1, -1, -1, -1);

                var nodeTree1 = pInstance.Nodes.Add(objListItem);
                lpNew.Index = nodeTree1.Index;

                nodeTree1.ImageIndex = 35;
                nodeTree1.Tag = lpNew;

                // The database's children are rebuilt from pSvr, with wszNewDisk as every file's
                // target.
                InsertOneDbToTree(ref pSvr.pDbs[serverNum].pDb[dbNum], ref pVldList,
                                    serverNum, dbNum, ref nodeTree1, bFromTo, wszNewDisk, false, null);

                return;
            }
            else if (pDb == null)
            {
                // List string list for cell "Disks"
                wszDisk = "Reconfig";
                // A partial move whose database row is missing creates that row first, and the
                // filegroup or file node is added under it below.
                nTemp = 0;
                var strArrDiskList = new List<string>();
                if (bFromTo)
                {
                    // A null disk list is passed, so the display text relies only on the file disk
                    // names.
                    SmLunList tempVolList = null;
                    // With a null disk list, only disk names stored on the files shape the text.
                    GetDbVDiskListString(ref pSvr.pDbs[serverNum].pDb[dbNum], ref wszDisk, ref strArrDiskList, ref nTemp, ref tempVolList);
                }

                var lpNew = new ItemData();
                lpNew.SetItemText(pSvr.pDbs[serverNum].pDb[dbNum].wszDbName);
                lpNew.AddSubItemText(wszDisk);
                lpNew.SetSqlIndex(serverNum, dbNum, -1, -1, -1, -1);
                lpNew.Type = ("db");

                Object[] objListItem = new Object[3];
                objListItem[0] = pSvr.pDbs[serverNum].pDb[dbNum].wszDbName;
                objListItem[1] = wszDisk;
                objListItem[2] = "";

                pDb = pInstance.Nodes.Add(objListItem);

                lpNew.Index = pDb.Index;
                pDb.Tag = lpNew;
                pDb.ImageIndex = 35;
            }

            bool Imported = false;
            // The filegroup subtree is added under the database row, with every file showing
            // wszNewDisk.
            if (nType == ADD_FGONLY)
            {
                InsertOneFGToTree(ref pSvr.pDbs[serverNum].pDb[dbNum], ref pVldList, serverNum,
                                    dbNum, lpAdd.m_nFg, ref pDb, bFromTo, wszNewDisk, Imported, false, null);
            }
            else if (nType == ADD_LGONLY)
            {
                // The whole log group is added, so every log file shows the new target.
                InsertLGToTree(ref pSvr.pDbs[serverNum].pDb[dbNum], ref pVldList, serverNum, dbNum,
                                ref pDb, bFromTo, wszNewDisk, Imported, false, null);
            }
            else if (nType == ADD_DBFILE)
            {
                // A single data file needs its filegroup row. It is created when the search found
                // none.
                if (pFg == null)
                {
                    var lpNew = new ItemData();

                    lpNew.Type = ("fg");
                    lpNew.SetItemText(pSvr.pDbs[serverNum].pDb[dbNum].pFileGroup[lpAdd.m_nFg].wszGroupName);
                    lpNew.SetSqlIndex(serverNum, dbNum, lpAdd.m_nFg, -1, -1, -1);

                    Object[] objListItem = new Object[1];
                    objListItem[0] = pSvr.pDbs[serverNum].pDb[dbNum].pFileGroup[lpAdd.m_nFg].wszGroupName;

                    pFg = pDb.Nodes.Add(objListItem);

                    lpNew.Index = pFg.Index;
                    pFg.Tag = lpNew;
                    pFg.ImageIndex = 35;
                }

                bool Imported_1 = false;
                // Only the moved data file is added under its filegroup row.
                InsertOneDbFileToTree(ref pSvr.pDbs[serverNum].pDb[dbNum], ref pVldList, serverNum, dbNum,
                                        lpAdd.m_nFg, lpAdd.m_nDbFile, ref pFg, bFromTo, wszNewDisk, Imported_1, false, null);
            }
            else if (nType == ADD_LOGFILE)
            {
                // A single log file needs the "Log File" row. It is created with m_nLg 0 when
                // missing.
                if (pLg == null)
                {
                    var lpNew = new ItemData();
                    lpNew.SetItemText("Log File");
                    lpNew.Type = ("lg");
                    lpNew.SetSqlIndex(serverNum, dbNum, -1, -1, 0, -1);

                    Object[] objListItem = new Object[1];
                    objListItem[0] = "Log File";

                    pLg = pDb.Nodes.Add(objListItem);

                    lpNew.Index = pLg.Index;
                    pLg.Tag = lpNew;
                    pLg.ImageIndex = 35;
                }

                bool Imported_1 = false;
                // Only the moved log file is added under the log group row.
                InsertOneLogFileToTree(ref pSvr.pDbs[serverNum].pDb[dbNum], ref pVldList, serverNum, dbNum,
                                       lpAdd.m_nLogFile, ref pLg, bFromTo, wszNewDisk, Imported_1, false, null);
            }
        }

        /// <summary>
        /// Validates and applies moving one selected node to disk dwVLD: the local, SAN-boot,
        /// SQL-root and mount-root rules, sharing rules, and the same disk type. It then rewrites
        /// paths and moves the node from the selection tree to the results tree. Returns false when
        /// the move is refused.
        /// </summary>
        bool MakeMove(TreeGridNode nodetree, ref SmSqlInstances pOldSvr,
                      ref SmSqlInstances pNewSvr, ulong dwVLD, int nVLDBoxIndex, bool bSelectNext, ref int pDeletedParentItemCount)
        {
            // The row Tag tells which object is being moved.
            ItemData lp = nodetree.Tag as ItemData;

            // Instance rows carry no database index and cannot be moved.
            if (lp.m_nDb == -1)
            {
                MessageBox.Show("Failed to move the selected item to the selected LUN. Select the database or database/transaction log files to move to the selected LUN.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // These restrictions apply only to user databases moving to non-SMB disks when local
            // placement is not allowed.
            if ((m_Agent.m_Data.m_bAllowLocal == false) && (m_pVldList.rgVLDInfo[dwVLD].bSMBshare == false) && (pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bSystemDb == false))
            {
                // A stream-based target holds a system database, so a user database can go there
                // only if the user confirms.
                if (m_pVldList.rgVLDInfo[dwVLD].bStreamBased)
                {
                    string strMsg = "Warning: Do not migrate user database to a LUN which contains system database. Storing the user database on a LUN that stores system database prevents SnapManager from performing Snapshot based backups of the user database that shares a LUN with the system database. Proceeding with this migration operation will result in slower (stream based) backup and restore operation of the user database that share a LUN with a system database.\n\n" + "Do you still want to continue with '" + pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszDbName + "' database migration";
                    if (MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    {
                        return false;
                    }
                }
                else
                {
                    // SAN boot, SQL-root and mount-point-root disks are hard blocks for user
                    // databases.
                    if (m_pVldList.rgVLDInfo[dwVLD].bSystemDisk == true)
                    {
                        string strMsg = "The disk [" + m_pVldList.rgVLDInfo[dwVLD].strVLD + "] is a SAN boot LUN. You cannot migrate a user database to a LUN that is a SAN boot LUN.";
                        MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                    if (m_pVldList.rgVLDInfo[dwVLD].bSQLRoot == true)
                    {
                        string strMsg = "SQL Server root path, data root path or SQL error log path resides on disk [" + m_pVldList.rgVLDInfo[dwVLD].strVLD
                                        + "].\n\nYou cannot migrate a user database to a LUN that is also used by the SQL Server root path, data root path or SQL error log path.";
                        MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }

                    if (m_pVldList.rgVLDInfo[dwVLD].bMountPointRoot == true)
                    {
                        string strMsg = "The disk [" + m_pVldList.rgVLDInfo[dwVLD].strVLD + "] is a mount point root. You cannot migrate a user database to a LUN that is a mount point root.";
                        MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                }
            }

            // lFlags is handed to IsVDiskSelectionValid, which stores it on the disk when the disk
            // is first used.
            int lFlags = 0;
            int nType = 0;
            if (lp.m_nFg == -1)
            {
                // Same packing as the disk marking. A filegroup move puts the filegroup index in
                // the low byte instead of 0xFF. For example, server 1, database 3, filegroup 2
                // gives 0x01000302.
                lFlags = (lp.m_nServer << 24) | (lp.m_nDb << 8) | 0xFF;
                // Database rows become ADD_DBONLY, the log group row ADD_LGONLY, and a log file
                // row ADD_LOGFILE.
                if (lp.m_nLg == -1)
                {
                    nType = ADD_DBONLY;
                }
                else if (lp.m_nLogFile == -1)
                {
                    nType = ADD_LGONLY;
                }
                else
                {
                    nType = ADD_LOGFILE;
                }
            }
            else
            {
                lFlags = (lp.m_nServer << 24) | (lp.m_nDb << 8) | lp.m_nFg;
                // A filegroup row has no data-file index. A data-file row has one.
                if (lp.m_nDbFile == -1)
                {
                    nType = ADD_FGONLY;
                }
                else
                {
                    nType = ADD_DBFILE;
                }
            }

            // no move of single files to an occupied shared LUN
            if (m_pVldList.rgVLDInfo[dwVLD].bUsed && m_pVldList.rgVLDInfo[dwVLD].bCanShareDb && nType != ADD_DBONLY && !m_pVldList.rgVLDInfo[dwVLD].bSMBshare && !m_Agent.m_Data.m_bFreeLayoutEnabled)
            {
                MessageBox.Show("The selected LUN is shared by another database. When unrestricted database layout is not enabled, all database files belonging to this database must be selected in order to use the selected LUN.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The master database may only be moved as a whole.
            if (nType != ADD_DBONLY && m_pDBs.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszDbName.ToLower() == "master")
            {
                MessageBox.Show("Select all of the database files in the master database for migration to a LUN.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // This check has no side effects, so a refusal here leaves every disk flag untouched.
            if (!(IsAllFilesOnSameDiskType(ref lp, ref pNewSvr, ref dwVLD, nType)))
            {
                return false;
            }
            // This check runs last among the checks because it may mark the disk used,
            // stream-based, or owned in m_mapItemInfo.
            if (!IsVDiskSelectionValid(ref nodetree, ref lp, ref pNewSvr, ref dwVLD, (ulong)lFlags, nType))
            {
                return false;
            }

            // Commit this change to pNewSvr structure
            CommitPathChanges(ref lp, ref pNewSvr, ref m_pDBs, ref m_pVldList.rgVLDInfo[dwVLD].strVLD, m_pVldList.rgVLDInfo[dwVLD].lVolumeID, nType);

            bool bSame_AllFiles = false;
            bool bOnSMB = false;
            int nDbDisk1 = -1;
            int nDbDisk2 = -1;
            string strErrMsg = null;
            string strErrMsg1 = null;
            bool bTemp = false;

            // Removing the node from treeSQL reports whether the database's last piece has now
            // left that tree.
            DeleteSelectedItemList(ref treeSQL, ref nodetree, ref bTemp, bSelectNext, ref pDeletedParentItemCount);
            // Layout flags are only recomputed once the last piece of the database has left the
            // selection tree. Partial moves leave the database as it was until then.
            if (bTemp)
            {
                // The database now counts as placed for the disk scans.
                pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bBad_DBs = false;

                // A database with any file on an SMB share is flagged as on SMB.
                if (m_pVldList.rgVLDInfo[dwVLD].bSMBshare)
                {
                    pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bOnSMB = true;
                }

                if (nType == ADD_DBONLY)
                {
                    // A whole-database move onto a storage disk marks that disk used at once.
                    if (m_pVldList.rgVLDInfo[dwVLD].bGaldaLorDisk)
                    {
                        m_pVldList.rgVLDInfo[dwVLD].bUsed = true;
                    }
                    bSame_AllFiles = true;
                }
                else
                {
                    // For partial moves, the helper decides from the pending paths whether the
                    // database now sits on one disk, on two disks, or across several. The second
                    // flag it returns selects the two-disk branch below.
                    SMSQLConfigHelper.IsThisDiskShareDb(ref pNewSvr, ref lp, ref bSame_AllFiles, ref bOnSMB, ref nDbDisk1, ref nDbDisk2, ref strErrMsg, ref strErrMsg1);
                }

                if (bSame_AllFiles)
                {
                    pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bSameDisk_AllFiles = true;
                    pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bTwoDisks_AllFiles = false;
                    // A disk not already in a pair, free-layout or SMB group becomes a single-disk
                    // shared disk. Otherwise it is handed to free-layout handling.
                    if (!m_pVldList.rgVLDInfo[dwVLD].bCanShareTwo && !m_pVldList.rgVLDInfo[dwVLD].bFreeLayout && !m_pVldList.rgVLDInfo[dwVLD].bSMBshare)
                    {
                        m_pVldList.rgVLDInfo[dwVLD].bCanShareDb = true;
                        m_pVldList.rgVLDInfo[dwVLD].bUsed = true;
                    }
                    else
                    {
                        // A disk already in a pair, in free layout or on SMB is handled by
                        // SetFreeLayout instead of being marked as a single-disk share.
                        SMSQLConfigHelper.SetFreeLayout(ref m_pVldList, (long)dwVLD);
                    }

                    // Only user databases on non-SMB storage disks take part in single-disk
                    // sharing.
                    if (!pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bSystemDb && m_pVldList.rgVLDInfo[dwVLD].bGaldaLorDisk && !m_pVldList.rgVLDInfo[dwVLD].bSMBshare)
                    {
                        string strTemp = null;
                        // The host is looked up so that AddToShareDiskArray can record it with the
                        // disk.
                        SMSQLConfigHelper.GetHostNameBySmSqlInstances(ref pNewSvr, ref strTemp, lp.m_nServer);
                        // A second database landing on an already listed disk is marked as a
                        // multi-database disk.
                        if (AddToShareDiskArray(ref m_pVldList.rgVLDInfo[dwVLD].strVLD, strTemp))
                        {
                            // The marker goes from -1 to 0 only once. A value already set is left
                            // as it is.
                            if (pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].nMultiDBsDiskID == -1)
                            {
                                pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].nMultiDBsDiskID = 0;
                            }
                        }
                    }
                }
                else if (bOnSMB)
                {
                    // Two-disk layout: the pair is stored on the database, then sorted.
                    pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bSameDisk_AllFiles = false;
                    pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bTwoDisks_AllFiles = true;
                    pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].nDbDisk1 = nDbDisk1;
                    pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].nDbDisk2 = nDbDisk2;
                    // The pair is stored ascending, matching the order used by
                    // Are2VirtualDisksSharedByDatabases.
                    if (nDbDisk1 > nDbDisk2)
                    {
                        pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].nDbDisk1 = nDbDisk2;
                        pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].nDbDisk2 = nDbDisk1;
                    }

                    // The pair is marked on the disk list in the order the helper returned, which
                    // may be unsorted, and the next share-two id is used.
                    SMSQLConfigHelper.MarkLUNListShareTwo(nDbDisk1, nDbDisk2, ref m_nLastShareTwoId, ref m_pVldList, ref strErrMsg, ref strErrMsg1);
                }
                else
                {
                    pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bSameDisk_AllFiles = false;
                    pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bTwoDisks_AllFiles = false;
                    // A spread layout marks its disks as free-layout disks.
                    SMSQLConfigHelper.MarkLUNListFreeDBs(ref pNewSvr, ref lp, ref m_pVldList);

                    if (!m_Agent.m_Data.m_bFreeLayoutEnabled)
                    {
                        // Without free layout the disks of a spread database are taken out of the
                        // disk pane. Any mismatch is reported inside the call.
                        DeleteAllDbDisksFromList(ref pNewSvr, ref lp);
                    }
                }
            }

            // The results row takes names from pOldSvr and shows the target disk name in To. It is
            // inserted even when the database is only partly placed.
            InsertSpecifiedItemsToList(ref treeResults, ref lp, ref pOldSvr, ref m_pVldList, ref m_pVldList.rgVLDInfo[dwVLD].strVLD, nType, true);
            return true;
        }

        /// <summary>
        /// When a partial move targets a disk whose SMB/non-SMB type differs from the disk already
        /// used by the database's first placed file, the move is refused. Whole-database moves and
        /// databases with no placed file always pass.
        /// </summary>
        bool IsAllFilesOnSameDiskType(ref ItemData lp, ref SmSqlInstances pSvr, ref ulong dwVLD, int nType)
        {
            // A whole-database move replaces every disk, so no type mix can arise.
            if (nType == ADD_DBONLY)
            {
                return true;
            }

            int nDisk = -1;
            string strDisk = null;
            for (ulong ff = 0; ff < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].cFGs; ff++)
            {
                for (ulong jj = 0; jj < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ff].cDbFiles; jj++)
                {
                    // The first placed data file decides the disk type the database already uses.
                    if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ff].pDbFile[jj].nDisk != -1)
                    {
                        if (nDisk != -1)
                        {
                            break;
                        }

                        nDisk = (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ff].pDbFile[jj].nDisk;
                        strDisk = (string)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ff].pDbFile[jj].wszDBDisk;
                    }
                }
                if (nDisk != -1)
                {
                    break;
                }
            }
            // Log files are looked at only when no data file is placed yet.
            if (nDisk == -1)
            {
                for (ulong jj = 0; jj < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].cLogFiles; jj++)
                {
                    if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].nDisk != -1)
                    {
                        if (nDisk != -1)
                        {
                            break;
                        }

                        nDisk = (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].nDisk;
                        strDisk = pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].wszDBDisk;
                    }
                }
            }
            // Nothing placed yet means no type to match.
            if (nDisk == -1)
            {
                return true;
            }

            string errMsg;
            // Moving onto the disk already in use always passes.
            if (m_pVldList.rgVLDInfo[dwVLD].strVLD.ToLower() == strDisk.ToLower())
            {
                return true;
            }
            else
            {
                // The disk already in use is looked up by name, and only its SMB flag is compared
                // with the target's.
                for (ulong bb = 0; bb < m_pVldList.cwVLDs; bb++)
                {
                    if (m_pVldList.rgVLDInfo[bb].strVLD.ToLower() == strDisk.ToLower())
                    {
                        if (m_pVldList.rgVLDInfo[bb].bSMBshare != m_pVldList.rgVLDInfo[dwVLD].bSMBshare)
                        {
                            errMsg = "The \"" + pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszDbName + "\" database could not be migrated to [" + strDisk + "] and [" + m_pVldList.rgVLDInfo[dwVLD].strVLD + "], because disks [" + strDisk + "] and [" + m_pVldList.rgVLDInfo[dwVLD].strVLD + "] are of different type. Move all database files to same type of disks.";

                            MessageBox.Show(errMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return false;
                        }

                        return true;
                    }
                }
            }
            // If the disk in use is not in the disk list, the move passes.
            return true;
        }
        /// <summary>
        /// Sharing rules for placing the selection on dwVLD. Side effects: it may set bStreamBased,
        /// and for a storage-type disk not yet used it records the server and database in
        /// m_mapItemInfo, stores dwDbFlag, and marks the disk used.
        /// </summary>
        bool IsVDiskSelectionValid(ref TreeGridNode nodetree, ref ItemData lp, ref SmSqlInstances pSvr, ref ulong dwVLD, ulong dwDbFlag,
                                    int nType)

        {
            // Shared start of the system-database warning. The database name and the closing
            // question are appended where it is shown.
            var strMsg = "Warning: It is not recommended to migrate system database to a LUN which contains user database. Storing system database on a LUN that stores user databases will prevent SnapManager from performing snapshot based backups of all user databases that share a LUN with a system database. Proceeding with this migration operation will result in slower (stream based) backup and restore operation of the user databases that share a LUN with a system database.\n\n" + "Do you still want to continue with '";
            if (nType == ADD_DBONLY)
            {
                // A free disk always accepts a whole database. System databases make a non-SMB
                // disk stream-based.
                if (!m_pVldList.rgVLDInfo[dwVLD].bUsed)
                {
                    if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bSystemDb)
                    {
                        if (!m_pVldList.rgVLDInfo[dwVLD].bSMBshare)
                        {
                            m_pVldList.rgVLDInfo[dwVLD].bStreamBased = true;
                        }
                    }
                    return true;
                }
                else
                {
                    // Without free layout or local placement, one half of a shared pair cannot
                    // take a whole database, because the database would then sit on only one of
                    // the two disks.
                    if (m_pVldList.rgVLDInfo[dwVLD].bCanShareTwo && !m_Agent.m_Data.m_bFreeLayoutEnabled && !m_Agent.m_Data.m_bAllowLocal)
                    {
                        MessageBox.Show("You cannot migrate all the files of a database to the specified LUN when unrestricted database layout is not enabled. The specified LUN is one of two LUNs already shared by multiple databases.\n\nTo migrate a database to this LUN, You must use both of the shared LUNs.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                    if (m_pVldList.rgVLDInfo[dwVLD].bUsed && !m_pVldList.rgVLDInfo[dwVLD].bSMBshare)
                    {
                        // Without local placement, a system database may join a used disk only
                        // after confirmation, unless the disk is already stream-based.
                        if (!m_Agent.m_Data.m_bAllowLocal)
                        {
                            // A system database joining a used disk that is not yet stream-based
                            // needs confirmation, because it makes the disk stream-based.
                            if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bSystemDb && !m_pVldList.rgVLDInfo[dwVLD].bStreamBased)
                            {
                                var msg = strMsg + pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszDbName + "' database migration?";
                                if (MessageBox.Show(msg, SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    m_pVldList.rgVLDInfo[dwVLD].bStreamBased = true;
                                    return true; //Yes
                                }
                                else
                                {
                                    return false;	//No
                                }
                            }
                        }
                        else
                        {
                            // With local placement allowed, the prompt is shown when the used disk
                            // is not a storage disk.
                            if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bSystemDb && !m_pVldList.rgVLDInfo[dwVLD].bGaldaLorDisk)
                            {
                                var msg = strMsg + pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszDbName + "' database migration?";
                                if (MessageBox.Show(msg, SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    m_pVldList.rgVLDInfo[dwVLD].bStreamBased = true;
                                    return true; //Yes
                                }
                                else
                                {
                                    return false;	//No
                                }
                            }
                        }
                    }
                }
                // Whole databases that reach this point are accepted without further marking.
                return true;
            }
            else
            {
                // Partial moves onto a used non-SMB disk are checked against the owners recorded
                // in m_mapItemInfo.
                if (!m_Agent.m_Data.m_bFreeLayoutEnabled && m_pVldList.rgVLDInfo[dwVLD].bUsed && !m_pVldList.rgVLDInfo[dwVLD].bSMBshare)
                {
                    // The indexer throws if the used disk has no map entry. The outer catch
                    // reports that as a failed association.
                    var lpTemp1 = m_Wizard.m_mapItemInfo[(long)dwVLD];
                    // The move is refused when this server and database are listed for the disk,
                    // more than one database is listed, and the disk is not part of a pair.
                    if (lpTemp1.m_listServers.ContainsKey(lp.m_nServer) && lpTemp1.m_listDBs.ContainsKey(lp.m_nDb) && lpTemp1.m_listDBs.Count > 1 && !m_pVldList.rgVLDInfo[dwVLD].bCanShareTwo)
                    {
                        MessageBox.Show("The selected LUN is in use by another database.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                }
                if (!m_Agent.m_Data.m_bFreeLayoutEnabled)
                {
                    // Pair rules apply only without free layout.
                    if (!IsDbShareTwoSelectionValid(ref lp, ref pSvr, dwVLD, ref nodetree))
                    {
                        return false;
                    }
                }
                if (m_pVldList.rgVLDInfo[dwVLD].bUsed && !m_pVldList.rgVLDInfo[dwVLD].bSMBshare)
                {
                    if (!m_Agent.m_Data.m_bAllowLocal)
                    {
                        // A system database joining a used disk that is not yet stream-based needs
                        // confirmation, as for whole databases.
                        if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bSystemDb && !m_pVldList.rgVLDInfo[dwVLD].bStreamBased)
                        {
                            var msg = strMsg + pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszDbName + "' database migration?";
                            if (MessageBox.Show(msg, SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            // The first use of a free storage disk records the server and database in
            // m_mapItemInfo and marks the disk used.
            if (!m_pVldList.rgVLDInfo[dwVLD].bUsed && m_pVldList.rgVLDInfo[dwVLD].bGaldaLorDisk)
            {
                if (m_Wizard.m_mapItemInfo.ContainsKey((long)dwVLD))
                {
                    var lpTemp1 = m_Wizard.m_mapItemInfo[(long)dwVLD];
                    if (!lpTemp1.m_listServers.ContainsKey(lp.m_nServer))
                    {
                        lpTemp1.m_listServers.Add(lp.m_nServer, lp.m_nServer);
                    }

                    if (!lpTemp1.m_listDBs.ContainsKey(lp.m_nDb))
                    {
                        lpTemp1.m_listDBs.Add(lp.m_nDb, lp.m_nDb);
                    }

                    // The entry is written back to the map after its lists are updated.
                    m_Wizard.m_mapItemInfo[(long)dwVLD] = lpTemp1;
                }
                else
                {
                    var lpTemp2 = new SMSQLItemInfo();
                    {
                        lpTemp2.m_listServers.Add(lp.m_nServer, lp.m_nServer);
                        lpTemp2.m_listDBs.Add(lp.m_nDb, lp.m_nDb);
                    }
                    // A disk with no entry yet gets a new one holding just this server and
                    // database.
                    m_Wizard.m_mapItemInfo.Add((long)dwVLD, lpTemp2);
                }

                // dwDbFlag carries the packed server, database and filegroup value from MakeMove,
                // which fits in 32 bits.
                m_pVldList.rgVLDInfo[dwVLD].dwDbFlag = Convert.ToUInt32(dwDbFlag);
                // Marked used here, so a second partial move to the same disk is checked as a move
                // onto a used disk.
                m_pVldList.rgVLDInfo[dwVLD].bUsed = true;
            }
            // Any system database, whole or partial, makes a non-SMB target stream-based.
            if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bSystemDb)
            {
                if (!m_pVldList.rgVLDInfo[dwVLD].bSMBshare)
                {
                    m_pVldList.rgVLDInfo[dwVLD].bStreamBased = true;
                }
            }
            return true;
        }

        /// <summary>
        /// Without free layout, checks a partial move against the database's current disks: at most
        /// two disks, and a shared pair must be used exactly as paired. The first two distinct
        /// disks found, data files before logs, are disk 1 and disk 2.
        /// </summary>
        bool IsDbShareTwoSelectionValid(ref ItemData lp, ref SmSqlInstances pSvr, ulong dwVLD, ref TreeGridNode nodetree)
        {
            // Disk 1 and disk 2 are the first two distinct disks found. -1 means none was found
            // yet.
            int nDisk1 = -1;
            int nDisk2 = -1;

            string strDisk1 = null;
            string strDisk2 = null;

            for (ulong ff = 0; ff < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].cFGs; ff++)
            {
                for (ulong jj = 0; jj < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ff].cDbFiles; jj++)
                {
                    // Data files are scanned before logs, so disk 1 is a data disk when any data
                    // file is placed.
                    if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ff].pDbFile[jj].nDisk != -1)
                    {
                        if (nDisk1 == -1)
                        {
                            nDisk1 = (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ff].pDbFile[jj].nDisk;
                            strDisk1 = (string)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ff].pDbFile[jj].wszDBDisk;
                        }
                        else if (nDisk1 != pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ff].pDbFile[jj].nDisk)
                        {
                            if (nDisk2 == -1)
                            {
                                nDisk2 = (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ff].pDbFile[jj].nDisk;
                                strDisk2 = (string)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ff].pDbFile[jj].wszDBDisk;
                            }
                            else if (nDisk2 != pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ff].pDbFile[jj].nDisk)
                            {
                                // A third distinct disk ends only the inner file loop when the
                                // target is not paired, and is refused outright when it is.
                                if (!m_pVldList.rgVLDInfo[dwVLD].bCanShareTwo)
                                {
                                    break;
                                }
                                else
                                {
                                    string errMsg1 = "The files belonging to the database \"" + pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszDbName + "\" reside on more than two LUNs. When unrestricted database layout is not enabled, you cannot migrate this database to a LUNs that is shared by multiple databases.";
                                    MessageBox.Show(errMsg1, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            // Logs fill disk 1 and disk 2 the same way if data files left them free.
            for (ulong jj = 0; jj < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].cLogFiles; jj++)
            {
                if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].nDisk != -1)
                {
                    if (nDisk1 == -1)
                    {
                        nDisk1 = (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].nDisk;
                        strDisk1 = (string)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].wszDBDisk;
                    }
                    else if (nDisk1 != (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].nDisk)
                    {
                        if (nDisk2 == -1)
                        {
                            nDisk2 = (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].nDisk;
                            strDisk2 = (string)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].wszDBDisk;
                        }
                        else if (nDisk2 != pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[jj].nDisk && m_pVldList.rgVLDInfo[dwVLD].bCanShareTwo)
                        {
                            string errMsg1 = "Files belonging to database \"" + pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszDbName + "\" reside on more than 2 LUNs. When unrestricted database layout is not enabled, you cannot migrate this database to a LUNs that is shared by multiple databases.";
                            MessageBox.Show(errMsg1, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return false;
                        }
                    }
                }
            }

            // bFirstDisk records whether the target is the database's disk 1.
            bool bFirstDisk = false;
            if (nDisk1 != -1)
            {
                // Names are compared ignoring case.
                if (m_pVldList.rgVLDInfo[dwVLD].strVLD.ToLower() == strDisk1.ToLower())
                {
                    bFirstDisk = true;
                }
                else
                {
                    // A paired target other than disk 1 is allowed only when its partner is disk
                    // 1.
                    if (m_pVldList.rgVLDInfo[dwVLD].bCanShareTwo)
                    {
                        if (m_pVldList.rgVLDInfo[(int)m_pVldList.rgVLDInfo[dwVLD].lAnotherPairShare2Index] != null)
                        {
                            if (m_pVldList.rgVLDInfo[(int)m_pVldList.rgVLDInfo[dwVLD].lAnotherPairShare2Index].strVLD.ToLower() != strDisk1.ToLower())
                            {
                                string errMsg1 = "LUN [" + m_pVldList.rgVLDInfo[dwVLD].strVLD + "] is one of two LUNs[" + m_pVldList.rgVLDInfo[dwVLD].strVLD
                                                    + "," + m_pVldList.rgVLDInfo[(int)m_pVldList.rgVLDInfo[dwVLD].lAnotherPairShare2Index].strVLD
                                                    + "] shared by multiple databases. When unrestricted database layout is not enabled, you cannot select this LUN for storing the remaining files of this database \""
                                                    + pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszDbName + "\".";
                                MessageBox.Show(errMsg1, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return false;
                            }
                        }
                        else
                        {
                            MessageBox.Show("A mismatched index is detected.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }

                    // A target equal to disk 2 is accepted at once, with no last-item check.
                    if (nDisk2 != -1 && m_pVldList.rgVLDInfo[dwVLD].strVLD.ToLower() == strDisk2.ToLower())
                    {
                        return true;
                    }
                }

                if (bFirstDisk)
                {
                    // The last-item test checks whether this move would finish the database.
                    bool bIsThisLastItem = IsThisLastItem(nodetree);
                    // If the last remaining item would put every file on one disk of a shared
                    // pair, the move is refused, because the database would leave the pair.
                    if (bIsThisLastItem && nDisk2 == -1 && m_pVldList.rgVLDInfo[dwVLD].strVLD.ToLower() == strDisk1.ToLower() && m_pVldList.rgVLDInfo[dwVLD].bCanShareTwo)
                    {
                        string errMsg2;
                        if (m_pVldList.rgVLDInfo[(int)m_pVldList.rgVLDInfo[dwVLD].lAnotherPairShare2Index] != null)
                        {
                            errMsg2 = "LUN \"" + m_pVldList.rgVLDInfo[dwVLD].strVLD + "\" is one of two LUNs[" + m_pVldList.rgVLDInfo[dwVLD].strVLD + "," + m_pVldList.rgVLDInfo[(int)m_pVldList.rgVLDInfo[dwVLD].lAnotherPairShare2Index].strVLD + "] sharing by multiple databases. When unrestricted database layout is not enabled, you cannot select all files in this database \"" + pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszDbName + "\" to migrate to this LUN.";
                        }
                        else
                        {
                            errMsg2 = "LUN \"" + m_pVldList.rgVLDInfo[dwVLD].strVLD + "\" is one of two LUNs shared by multiple databases. When unrestricted database layout is not enabled, you cannot select all of the files in this database. \"" + pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszDbName + "\" to migrate to this LUN.";
                        }
                        MessageBox.Show(errMsg2, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                    return true;
                }
                else
                {
                    // Otherwise disk 1's own pairing is checked. If disk 1 is paired with a disk
                    // other than the target, the move is refused. For example, with disk 1 E
                    // paired with F and target G, the message offers E with F, or other disks
                    // altogether.
                    for (ulong ii = 0; ii < m_pVldList.cwVLDs; ii++)
                    {
                        if (m_pVldList.rgVLDInfo[ii].strVLD.ToLower() == strDisk1.ToLower())
                        {
                            if (m_pVldList.rgVLDInfo[ii].bCanShareTwo)
                            {
                                if (m_pVldList.rgVLDInfo[ii].lAnotherPairShare2Index != -1 && m_pVldList.rgVLDInfo[ii].lAnotherPairShare2Index != (int)dwVLD)
                                {
                                    string strTemp = "unknown";
                                    if (m_pVldList.rgVLDInfo[(int)m_pVldList.rgVLDInfo[ii].lAnotherPairShare2Index] != null)
                                    {
                                        strTemp = m_pVldList.rgVLDInfo[(int)m_pVldList.rgVLDInfo[ii].lAnotherPairShare2Index].strVLD;
                                    }

                                    var errMsg1 = "The \"" + pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszDbName
                                                   + "\" database could not be migrated to LUNs [" + strDisk1 + "] and [" + m_pVldList.rgVLDInfo[dwVLD].strVLD
                                                   + "] when unrestricted database layout is not enabled, because LUNs [" + strDisk1 + "] and [" + strTemp
                                                   + "] are currently shared by databases in a multiple LUN configuration. To proceed, click \"Reconfigure\" to specify a different database path. Choose from either of the following actions:\n\n1. Migrate the database to the LUNs [" + strDisk1 + "] and [" + strTemp + "].\n2. Migrate the database to different LUNs altogether.";
                                    MessageBox.Show(errMsg1, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return false;
                                }
                            }

                            // Only the first entry named like disk 1 is checked.
                            break;
                        }
                    }
                }
            }
            // No disk placed yet, or none of the rules above refused the move.
            return true;
        }

        /// <summary>
        /// True when nodetree is the only remaining content of its database, meaning every ancestor
        /// up to the database node has a single child.
        /// </summary>
        bool IsThisLastItem(TreeGridNode nodetree)
        {
            // The walk starts at the selected node and climbs toward its database row.
            TreeGridNode node = nodetree;
            ItemData lpLVItem = node.Tag as ItemData;

            // Each level below the database must be the only child of its parent.
            while (node.Parent != null)
            {
                if (lpLVItem.Type != ("db"))
                {
                    // A sibling at any level means other parts of the database are still unplaced.
                    if (node.Parent.Nodes.Count != 1)
                    {
                        return false;
                    }

                    node = node.Parent;
                    lpLVItem = node.Tag as ItemData;
                    continue;
                }

                break;
            }

            // A chain with no database row reaches a root and counts as last.
            if (node.Parent == null)
            {
                return true;
            }

            // For example, a data file alone in its filegroup, with that filegroup the database's
            // only child after the log group was moved, is the last item.
            if (lpLVItem.Type == ("db") && node.Nodes.Count == 1)
            {
                return true;
            }

            // The database row has other children.
            return false;
        }

        /// <summary>
        /// Applies the storage-tree selection to every selected SQL node. Disk-level blocks
        /// (non-NTFS, VLD not allowed, missing licence bits) are checked once. Moves stop at the
        /// first refused item, and earlier items stay moved.
        /// </summary>
        void PopulateSelection()
        {
            // m_bAllowLocal also decides whether VLD disks are accepted.
            bool bOldVersion = m_Agent.m_Data.m_bAllowLocal;
            // The storage tree is single-select and its leaf Tags hold rgVLDInfo indexes.
            ulong dwVLD = Convert.ToUInt64(treeStorage.SelectedRows[0].Tag);
            // The row index is passed to MakeMove as nVLDBoxIndex.
            int nVLDBoxIndex = treeStorage.SelectedRows[0].Index;

            // A target without NTFS is refused unless it is an SMB share.
            if (!m_pVldList.rgVLDInfo[dwVLD].bHasNTFS && m_pVldList.rgVLDInfo[dwVLD].eVDType != EnumLunType.SMB)
            {
                MessageBox.Show("Unable to move the selected database to the destination drive due to one of the following reasons.\nThe destination drive is\n - not formatted with the NTFS file system\n - A member of a different cluster group\n - A local disk drive\n - A quorum disk resource - not a cluster disk resource\n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            else if (!bOldVersion && m_pVldList.rgVLDInfo[dwVLD].eVDType == EnumLunType.VLD)
            {
                MessageBox.Show("Unable to move the selected database to a VLD drive. This version of SnapManager for SQL Server does not support VLD.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            else if (m_pVldList.rgVLDInfo[dwVLD].bGaldaLorDisk && ((m_pVldList.rgVLDInfo[dwVLD].dwWeldeFenLicense >> 21) & 0x0001) == 0)
            {
                // A server field that does not start with a letter is treated as an address and
                // turned into a name for the message.
                if (m_pVldList.rgVLDInfo[dwVLD].strServer != null && !Char.IsLetter(m_pVldList.rgVLDInfo[dwVLD].strServer[0]))
                {
                    String strName = "";
                    // If the name lookup fails, the general message with the raw server field is
                    // shown instead.
                    bool bRes = SMSQLConfigHelper.GetFilerNameByIPAddr(ref m_pVldList.rgVLDInfo[dwVLD].strServer, ref strName);
                    if (bRes)
                    {
                        string strErr1 = "Unable to move the selected databases to LUN/Share " + m_pVldList.rgVLDInfo[dwVLD].strVLD
                                        + ":. Ensure that SnapManager for SQL Server is licensed on the storage system \""
                                        + strName + "\", or that the SnapManager per-server license is licensed on \"" 
                                        + m_Agent.m_Data.m_strServerName + "\".";
                        MessageBox.Show(strErr1, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                string strErr = "Unable to move the selected databases to LUN/Share " + m_pVldList.rgVLDInfo[dwVLD].strVLD
                                        + ":. Ensure that SnapManager for SQL Server is licensed on the storage system \""
                                        + m_pVldList.rgVLDInfo[dwVLD].strServer + "\", or that the SnapManager per-server license is licensed on \"" 
                                        + m_Agent.m_Data.m_strServerName + "\".";
                MessageBox.Show(strErr, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            else if (m_pVldList.rgVLDInfo[dwVLD].bGaldaLorDisk && ((m_pVldList.rgVLDInfo[dwVLD].dwWeldeFenLicense >> 7) & 0x0001) == 0)
            {
                string strErr = "Unable to move the selected database to LUN/Share " + m_pVldList.rgVLDInfo[dwVLD].strVLD
                                        + ":. Ensure that SnapRestore is licensed on the storage system \""
                                        + m_pVldList.rgVLDInfo[dwVLD].strServer + "\"."; 
                MessageBox.Show(strErr, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The selection is copied first because each move removes rows from treeSQL, which
            // would change SelectedRows while the loop runs.
            List<TreeGridNode> selItems = new List<TreeGridNode>();
            // Rows are gathered before any move, because MakeMove removes rows from treeSQL.
            for (int i = 0; i < treeSQL.SelectedRows.Count; i++)
            {
                TreeGridNode selItem =
                   treeSQL.SelectedRows[i] as TreeGridNode;
                selItems.Add(selItem);
            }
            // Move each selected item to the selected LUN

            for (int i = 0; i < selItems.Count; i++)
            {
                int numOfChildren = 0;
                if (!MakeMove(selItems[i], ref m_pDBs, ref m_pNewSvr,
                    dwVLD, nVLDBoxIndex, false, ref numOfChildren))
                    break;
            }
            // Both trees are repainted after the batch, whether it finished or stopped.
            treeResults.Refresh();
            treeSQL.Refresh();
        }

        private void buttonLink_Click(object sender, System.EventArgs e)
        {

            try
            {
                // Disk rows are checked first, so selecting a host row is reported before anything
                // else.
                DataGridViewSelectedRowCollection selects = treeStorage.SelectedRows;

                for (int i = 0; i < selects.Count; i++)
                {
                    TreeGridNode selItem = selects[i] as TreeGridNode;
                    // Only leaf rows are disks. A host row has children.
                    if (selItem.HasChildren == true)
                    {
                        MessageBox.Show("You have selected a Host in Disk Selection Pane. Please select a LUN under the a Host and then click button \"<=>\".", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                DataGridViewSelectedRowCollection selects1 = treeSQL.SelectedRows;

                // With nothing selected in either pane, a single combined prompt is shown.
                if (selects == null || selects.Count == 0)
                {
                    if (selects1 == null || selects1.Count == 0)
                    {
                        MessageBox.Show("Select the SQL objects to be moved and the LUN and then click <=> ", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }

                if (selects == null || selects.Count == 0)
                {
                    MessageBox.Show("Select a LUN and then click <=> ", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (selects1 == null || selects1.Count == 0)
                {
                    MessageBox.Show("Select the SQL objects to move to the LUN and then click <=> ", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Both panes now have a selection.
                PopulateSelection();
            }
            catch (Exception ex)
            {
                // Any failure during the moves lands here. Moves made before the failure stay in
                // place.
                MessageBox.Show("An error occurred while associating the selected SQL object and the LUN. Retry the operation.\nDetails : " + ex.Message + "\nStack Trace:" + ex.Source, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Scans instance, then database, nodes and returns false on the first database name
        /// containing a bracket.
        /// </summary>
        private bool ValidDatabaseName(TreeGridView treeGridView)
        {
            // Only the first two levels are scanned (instances, then their databases). Deeper rows
            // are not checked.
            foreach (TreeGridNode treeGridNodeServer in treeGridView.Nodes)
            {
                foreach (TreeGridNode treeGridNodeDatabase in treeGridNodeServer.Nodes)
                {
                    // Rows whose Tag is not ItemData are skipped.
                    if (treeGridNodeDatabase.Tag is ItemData)
                    {
                        var itemData = treeGridNodeDatabase.Tag as ItemData;
                        if (itemData.Type == "db")
                        {

                            // Any bracket anywhere in the name fails the check.
                            if (itemData.ItemText.IndexOfAny(NOT_ALLOWED_CHARS_IN_DB_NAME) >= 0)
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        private void SMSQLWzConfigMove_Load(object sender, EventArgs e)
        {

            Color imageTransparentColor;
            // Pure green is the colour made transparent in the strip.
            imageTransparentColor = Color.FromArgb(0, 255, 0);
            // The strip is cut into 16x16 images, with pure green as the transparent colour. Node
            // image 35 refers to this strip.
            imageList.ImageSize = new Size(16, 16);

            // Reference and register SMSQLresource bitmap images
            imageList.TransparentColor = imageTransparentColor;

            imageList.ImageSize = new Size(16, 16);
            // AddStrip cuts the bitmap into 16x16 images in order, which gives image 35 its
            // meaning.
            Bitmap imageListStrip = new Bitmap((Image)SMSQLResource.SMSQLimagelist);
            imageList.Images.AddStrip(imageListStrip);

            // treeResults already uses imageList from the designer. treeStorage had none until
            // this line.
            treeSQL.ImageList = imageList;
            treeStorage.ImageList = imageList;
            // The trees are built here on first load, and again on each SetActive.
            InitializeControl();
            // This only warns, and ActionNext is where the same check blocks progress.
            if (!ValidDatabaseName(treeSQL))
            {
                MessageBox.Show("Some of Database name contains characters " + new string(NOT_ALLOWED_CHARS_IN_DB_NAME) + " which may cause migration to fail for those databases.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }

        /// <summary>
        /// Returns each selected whole database to the selection tree: disks back into the list,
        /// paths cleared, usage rebuilt. The results rows are then deleted in reverse order.
        /// Selecting a non-database row stops both loops at that row.
        /// </summary>
        private void buttonReconfigure_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is selected in the results tree, so there is nothing to reconfigure.
                if (treeResults.SelectedRows == null || treeResults.SelectedRows.Count == 0)
                {
                    MessageBox.Show("Highlight an item from the result list, then click Reconfigure button. You can now change the location of the database again.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                int numOfChildren = 0;
                // Each selected database is returned to treeSQL in turn.
                for (int i = 0; i < treeResults.SelectedRows.Count; i++)
                {
                    ItemData lp = treeResults.SelectedRows[i].Tag as ItemData;
                    // A non-database row stops the loop. Rows before it have already been
                    // processed.
                    if (lp.Type != ("db"))
                    {
                        MessageBox.Show("Select the entire database for re-configuration.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    }
                    // Both flags stay set for the rest of the page's life, so ActionNext rebuilds
                    // disk usage before its SQL-root check.
                    this.m_bModified = true;
                    this.m_bCheckAddDiskBack = true;

                    //Need to check if the certain disk exist in the disk list box, if yes, mark the disk to be unused?
                    AddUndoVDisksBackToList(lp, ref m_pNewSvr, ref m_pDBs);
                    UndoPathChanges(ref lp, ref m_pNewSvr);
                    // Usage is rebuilt after the paths are cleared. The database is now bad and
                    // marks no disk.
                    ReAssignIsDiskUsed2(ref m_pNewSvr, ref m_pDBs, ref m_pVldList);
                    string str = null;
                    // The database goes back into treeSQL without a From/To text, so its From cell
                    // reads "Reconfig".
                    InsertSpecifiedItemsToList(ref treeSQL, ref lp, ref m_pDBs, ref m_pVldList, ref str, ADD_DBONLY, false);
                }

                // Results rows are deleted from the last selected row to the first, and a
                // non-database row stops this loop too.
                for (int i = treeResults.SelectedRows.Count - 1; i >= 0; i--)
                {
                    var tempVariable = treeResults.SelectedRows[i].Tag as ItemData;
                    if (tempVariable.Type != ("db"))
                    {
                        break;
                    }

                    bool bTemp = false;
                    numOfChildren = 0;
                    TreeGridNode treeNode = treeResults.SelectedRows[i] as TreeGridNode;
                    // Each database row is removed with its children, and its instance row goes
                    // too when emptied.
                    DeleteSelectedItemList(ref treeResults, ref treeNode, ref bTemp, false, ref numOfChildren);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while reconfiguring the selected item. Retry the operation.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Rebuilds disk usage from the pending layout. A database whose pending layout has no disk
        /// falls back to its original disks.
        /// </summary>
        void ReAssignIsDiskUsed2(ref SmSqlInstances pNewSvrs, ref SmSqlInstances pOldSvrs,
                                  ref SmLunList pVldList)
        {
            // Unlike ReAssignIsDiskUsed, free-layout marks are cleared as well.
            for (int ii = 0; ii < pVldList.cwVLDs; ii++)
            {
                pVldList.rgVLDInfo[ii].bUsed = false;
                pVldList.rgVLDInfo[ii].bCanShareDb = false;
                pVldList.rgVLDInfo[ii].bStreamBased = false;
                pVldList.rgVLDInfo[ii].bCanShareTwo = false;
                pVldList.rgVLDInfo[ii].nShareTwoId = -1;
                pVldList.rgVLDInfo[ii].lAnotherPairShare2Index = -1;
                pVldList.rgVLDInfo[ii].bFreeLayout = false;
            }

            this.m_nLastShareTwoId = 0;

            for (int iSvrs = 0; iSvrs < pNewSvrs.cInstances; iSvrs++)
            {
                for (int ii = 0; ii < pNewSvrs.pDbs[iSvrs].cDBs; ii++)
                {
                    // Only databases considered placed mark disks.
                    if (!pNewSvrs.pDbs[iSvrs].pDb[ii].bBad_DBs)
                    {
                        int nTemp = 0;
                        int[] nDisks = new int[40];

                        GetDbVDiskList2(ref pNewSvrs.pDbs[iSvrs].pDb[ii], ref nDisks, ref nTemp);
							
						// A database with no pending disk falls back to its disks in m_pDBs. For
						// example, a database never moved keeps its disk marked used.
						if( nTemp == 0 )
                        {
                            GetDbVDiskList2(ref pOldSvrs.pDbs[iSvrs].pDb[ii], ref nDisks, ref nTemp);
                        }

                        // Same packing as the builders, so m_mapItemInfo keys and flags stay
                        // consistent.
                        long lInstance_DB_Flags = (((long)iSvrs) << 24) | (((long)ii) << 8) | 0xFF;

                        // SetUsedDisk is called even with a count of 0, in which case no disk is
                        // marked.
                        SMSQLConfigHelper.SetUsedDisk(ref nDisks, nTemp, ref pVldList, lInstance_DB_Flags,
                        pNewSvrs.pDbs[iSvrs].pDb[ii].bSystemDb, ref m_nLastShareTwoId, iSvrs, ii, ref m_Wizard.m_mapItemInfo);
                    }
                }
            }
        }
        /// <summary>
        /// Clears every file path, disk and volume of the database and marks it bad and changed. It
        /// goes back to the unconfigured state until it is moved again.
        /// </summary>
        private bool UndoPathChanges(ref ItemData lp, ref SmSqlInstances pSvr)
        {
            for (int ff = 0; ff < (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].cFGs; ff++)
            {
                for (int jj = 0; jj < (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ff].cDbFiles; jj++)
                {
                    // Paths are cleared so that ActionNext sees the database as not yet placed
                    // again.
                    if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ff].pDbFile[jj].wszFilePath != null)
                    {
                        pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ff].pDbFile[jj].wszFilePath = null;
                    }

                    // -1 means no disk and no volume, which is what GetDbVDiskList2 and the share
                    // checks treat as unassigned.
                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ff].pDbFile[jj].nDisk = -1;
                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ff].pDbFile[jj].nVolume = -1;

                    // The database leaves every layout group and becomes bad, so it appears in
                    // treeSQL again.
                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bSameDisk_AllFiles = false;
                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bBad_DBs = true;

                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bTwoDisks_AllFiles = false;
                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].nDbDisk1 = -1;
                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].nDbDisk2 = -1;
                }
            }

            // Logs are cleared the same way as data files.
            for (int ii = 0; ii < (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].cLogFiles; ii++)
            {
                if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[ii].wszFilePath != null)
                {
                    pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[ii].wszFilePath = null;
                }
                pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[ii].nDisk = -1;
                pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[ii].nVolume = -1;
            }

            // bTempFlag stays set, so ActionNext requires a new location before Next.
            pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].bTempFlag = true;
            return true;
        }

        /// <summary>
        /// Puts the disks used by the database (pending if assigned, otherwise original) back into
        /// the storage tree. UNC files with no disk are skipped. Other missing disks are reported
        /// as a mismatch.
        /// </summary>
        private bool AddUndoVDisksBackToList(ItemData lp, ref SmSqlInstances pSvr, ref SmSqlInstances pOldSvr) // For reconfigure
        {
            bool Error = false;
            // nDisk holds the first data disk that was put back, so repeats of it are skipped.
            int nDisk = -1;
            int nOldDisk;

            string str = null;
            for (int ii = 0; ii < (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].cFGs; ii++)
            {
                for (int jj = 0; jj < (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ii].cDbFiles; jj++)
                {
                    // The pending disk is used when the file was placed. Otherwise the disk from
                    // m_pDBs is used.
                    if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ii].pDbFile[jj].nDisk != -1)
                    {
                        nOldDisk = (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ii].pDbFile[jj].nDisk;
                        str = (string)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ii].pDbFile[jj].wszDBDisk;
                    }
                    else
                    {
                        nOldDisk = (int)pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ii].pDbFile[jj].nDisk;
                        str = (string)pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ii].pDbFile[jj].wszDBDisk;
                    }

                    // A file with no disk counts as a mismatch unless its path in m_pDBs is UNC,
                    // in which case it is skipped.
                    if (nOldDisk == -1)
                    {
                        if (SMSQLConfigHelper.PathIsUNC(new StringBuilder(pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[ii].pDbFile[jj].wszFilePath)))
                        {
                            continue;
                        }
                        else
                        {
                            Error = true;
                        }
                    }

                    // The first disk met is always put back.
                    if (nDisk == -1)
                    {
                        nDisk = nOldDisk;

                        if (!AddOneDiskToList(nDisk, ref str))
                        {
                            Error = true;
                        }
                    }
                    else
                    {
                        // Disks differing from the first are put back each time they appear.
                        // AddOneDiskToList skips rows that already exist.
                        if (nDisk != nOldDisk)
                        {
                            if (!AddOneDiskToList(nOldDisk, ref str))
                            {
                                Error = true;
                            }
                        }
                    }
                }
            }
            for (int ii = 0; ii < (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].cLogFiles; ii++)
            {
                // Log disks are taken the same way as data-file disks.
                if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[ii].nDisk != -1)
                {
                    nOldDisk = (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[ii].nDisk;
                    str = (string)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[ii].wszDBDisk;
                }
                else
                {
                    nOldDisk = (int)pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[ii].nDisk;
                    str = (string)pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[ii].wszDBDisk;
                }

                if (nOldDisk == -1)
                {
                    if (SMSQLConfigHelper.PathIsUNC(new StringBuilder(pOldSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[ii].wszFilePath)))
                    {
                        continue;
                    }
                    else
                    {
                        Error = true;
                    }
                }

                // Log disks are compared against the first data disk. A log on that same disk is
                // not added twice.
                if (nDisk != pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[ii].nDisk)
                {
                    if (!AddOneDiskToList(nOldDisk, ref str))
                    {
                        Error = true;
                    }
                }
            }
            if (Error)
            {
                MessageBox.Show("Warning: There is data mismatch detected in the \"undo\" operation. Restart the Configuration Wizard.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Returns true when a mismatch was found, and the caller does not read the result.
            return Error;
        }

        /// <summary>
        /// Adds the disk named str back under the first host node unless a row for it already
        /// exists, and clears its used flag. Returns false only when no disk has that name. Only
        /// storage-type disks get a row.
        /// </summary>
        bool AddOneDiskToList(int nDisk, ref string str)
        {
            // The storage tree is searched for an existing row with the same name.
            int nCount1 = treeStorage.Nodes.Count;
            int nUnique = -1;
            bool Found = false;

            for (int ii = 0; ii < nCount1; ii++)
            {
                int nCount2 = treeStorage.Nodes[ii].Nodes.Count;
                for (int jj = 0; jj < nCount2; jj++)
                {
                    // Leaf Tags are rgVLDInfo indexes, converted to int here.
                    nUnique = Convert.ToInt32(treeStorage.Nodes[ii].Nodes[jj].Tag);

                    // Disk names are compared ignoring case.
                    if (m_pVldList.rgVLDInfo[nUnique].strVLD.ToUpper() == (str).ToUpper())
                    {
                        Found = true;
                        break;
                    }
                }
            }

            // Only a disk with no row yet is looked up in the disk list.
            if (!Found)
            {
                nUnique = -1;
                for (int ii = 0; ii < (int)m_pVldList.cwVLDs; ii++)
                {
                    if (m_pVldList.rgVLDInfo[ii].strVLD.ToUpper() == (str).ToUpper())
                    {
                        nUnique = ii;
                        break;
                    }
                }

                // A name unknown to the disk list is the one failure reported.
                if (nUnique == -1)
                {
                    return false;
                }

                // The used flag is cleared only when the row was missing. A disk whose row still
                // exists keeps its flag.
                m_pVldList.rgVLDInfo[nUnique].bUsed = false;

                string strType = "";
                // Only storage disks get a row, and other disks are accepted without one.
                if (m_pVldList.rgVLDInfo[nUnique].bGaldaLorDisk)
                {
                    if (m_pVldList.rgVLDInfo[nUnique].eVDType == EnumLunType.VLD)
                    {
                        // The row text is the type label plus the disk name. For a LUN named "e",
                        // it becomes "LUN E:" after upper-casing.
                        strType = String.Format("VLD {0}:", m_pVldList.rgVLDInfo[nUnique].strVLD);
                    }
                    else if (m_pVldList.rgVLDInfo[nUnique].eVDType == EnumLunType.LUN)
                    {
                        strType = String.Format("LUN {0}:", m_pVldList.rgVLDInfo[nUnique].strVLD);
                    }
                    else if (m_pVldList.rgVLDInfo[nUnique].eVDType == EnumLunType.VMDK)
                    {
                        strType = String.Format("VMDK {0}:", m_pVldList.rgVLDInfo[nUnique].strVLD);
                    }
                    else if (m_pVldList.rgVLDInfo[nUnique].eVDType == EnumLunType.SMB)
                    {
                        // SMB rows omit the trailing colon.
                        strType = String.Format("SMB {0}", m_pVldList.rgVLDInfo[nUnique].strVLD);
                    }
                    else
                    {
                        strType = String.Format("VDISK {0}:", m_pVldList.rgVLDInfo[nUnique].strVLD);
                    }

                    // The row always goes under the first host row, whichever host owns the disk,
                    // so at least one host row must exist.
                    var nodetree = treeStorage.Nodes[0].Nodes.Add(strType.ToUpper());
                    // The tooltip comes from the same helper used for the other disk rows.
                    SMSQLConfigHelper.GetToolTip(nodetree, strType, nUnique, m_pVldList);
                    // The Tag is the rgVLDInfo index, the same as rows built by AddVLDToList.
                    nodetree.Tag = nUnique;
                }
            }
            return true;
        }

        private void buttonDetails_Click(object sender, EventArgs e)
        {
            try
            {
                // Details needs a results row.
                if (treeResults.SelectedRows == null || treeResults.SelectedRows.Count < 1)
                {
                    MessageBox.Show("Highlight an item from the result list, then click \"Detail\".", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Only the first selected row is used.
                ItemData lp = treeResults.SelectedRows[0].Tag as ItemData;

                SMSQLDbPropPageDlg pg = null;
                // -1 asks the dialog for the whole database rather than one filegroup.
                int nTemp = -1;
                bool bIsDBfile = true;
                // FILEGROUP
                // db "Filegroups"
                if (lp.m_nFg == -1)
                {
                    // log file
                    if (lp.m_nLg == -1)
                    {
                        // no log files included
                        if (lp.Type == "db")
                        {
                            string strTitle = String.Format("Database [{0}] Properties", m_pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszDbName);
                            // The dialog gets the database from both m_pDBs and m_pNewSvr, so it
                            // can show current and planned locations.
                            pg = new SMSQLDbPropPageDlg(m_pDBs.pDbs[lp.m_nServer].pDb[lp.m_nDb],
                                m_pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb], strTitle, nTemp, bIsDBfile);
                        }
                        else
                        {
                            MessageBox.Show("Please select a database for details.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    // no log file
                    else if (lp.m_nLogFile == -1)
                    {
                        // The log group row opens the same dialog with bIsDBfile false, which
                        // selects the logs.
                        string strTitle = String.Format("Transaction Logs [{0}] Properties", m_pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].wszDbName);
                        bIsDBfile = false;
                        pg = new SMSQLDbPropPageDlg(m_pDBs.pDbs[lp.m_nServer].pDb[lp.m_nDb],
                           m_pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb], strTitle, nTemp, bIsDBfile);
                    }
                    // log file
                    else
                    {
                        // For a single log file only a message appears. pg stays null, so no
                        // dialog opens.
                        MessageBox.Show("Please select all logs for details.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                // File group is highlighted
                else if (lp.m_nDbFile == -1)
                {
                    // A filegroup row passes its filegroup index to the dialog.
                    string strTitle = String.Format("Filegroups [{0}] Properties", m_pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[lp.m_nFg].wszGroupName);
                    bIsDBfile = false;
                    nTemp = lp.m_nFg;
                    pg = new SMSQLDbPropPageDlg(m_pDBs.pDbs[lp.m_nServer].pDb[lp.m_nDb],
                        m_pNewSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb], strTitle, nTemp, bIsDBfile);
                }
                else
                {
                    // Single data-file rows have no details view.
                    MessageBox.Show("Please select a filegroup for details.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // pg is null only in the single-log-file case.
                if (pg != null)
                    pg.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while retrieving/setting the path settings for the selected item. Retry the operation.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Drops all pending moves. With m_pNewSvr null, InitializeControl recopies it from the
        /// original layout.
        /// </summary>
        private void btnUndoAll_Click(object sender, EventArgs e)
        {
            // Clearing m_pNewSvr lets InitializeControl copy it again from m_pDBs when no import
            // is active.
            m_pNewSvr = null;
            InitializeControl();
        }

        private void PopulateNodeList(SmSqlInstances sqlInstances)
        {
            // Items are cleared first, so item positions match the loop index used by
            // SetItemChecked.
            checkedListBoxHosts.Items.Clear();
            // Checking each item raises ItemCheck, which rebuilds all three trees.
            for (int i = 0; i < sqlInstances.cHosts; ++i)
            {
                // One item per host entry, bounded by cHosts.
                string wszNode = sqlInstances.rgHosts[i].wszHost;

                // Names are upper-cased, and the tree builders compare them ignoring case.
                checkedListBoxHosts.Items.Add(wszNode.ToUpper());
                checkedListBoxHosts.SetItemChecked(i, true);   // set all nodes to checked
            }
        }


        /// <summary>
        /// During ItemCheck the new state is not yet applied, so the changed item is taken from
        /// e.NewValue and the others from their current state. All three trees are then rebuilt for
        /// those hosts.
        /// </summary>
        private void checkedListBoxHosts_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            List<string> lstSItems = new List<string>();

            try
            {
                // ItemCheck runs before the new state is applied, so a newly checked host is added
                // from e.NewValue.
                if (e.NewValue == CheckState.Checked)
                {
                    lstSItems.Add(checkedListBoxHosts.Items[e.Index] as string);
                }

                // The other items use their current state. The changed item is skipped because its
                // old state no longer holds.
                for (int ind = 0; ind < checkedListBoxHosts.Items.Count; ++ind)
                {
                    if (ind == e.Index)
                        continue;
                    if (checkedListBoxHosts.GetItemChecked(ind) == true)
                    {
                        lstSItems.Add(checkedListBoxHosts.Items[ind] as string);
                    }
                }

                // All three trees are cleared before the rebuild.
                treeSQL.Nodes.Clear();
                treeResults.Nodes.Clear();
                treeStorage.Nodes.Clear();

                // The configured list must run first because it resets and re-marks the disk
                // flags, which the disk pane then reads.
                this.BuildConfiguredDBsList(lstSItems);
                this.BuildUnConfiguredDBsList(lstSItems);
                this.BuildVLDList(lstSItems);
            }
            catch (Exception)
            {
                // Any failure only shows the handler name, and the trees may be left partly built.
                MessageBox.Show("checkedListBoxHosts_ItemCheck");
            }
        }


        private void BuildVLDList(List<string> lstSelectedHosts)
        {
            bool realCluster;
            // Cluster mode affects which disks AddVLDToList shows.
            realCluster = m_Agent.m_Data.m_bMSCS;

            // The disk pane is filled from m_pVldList, filtered by host and by the agent's
            // local-placement and free-layout settings.
            SMSQLConfigHelper.AddVLDToList(ref treeStorage, ref m_pVldList, m_Agent.m_Data.m_bAllowLocal, realCluster, lstSelectedHosts, m_Agent.m_Data.m_bFreeLayoutEnabled);
        }

        protected override void Dispose(bool disposing)
        {
            // Only designer components are released here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the host filter and treeSQL sit at top left, treeStorage at top right
        /// with the link button between them, and treeResults runs along the bottom with the
        /// Reconfigure, Undo All and Details buttons beside it. treeStorage is set to single
        /// selection and has no image list until Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzConfigMove));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.buttonLink = new System.Windows.Forms.Button();
            this.buttonReconfigure = new System.Windows.Forms.Button();
            this.buttonDetails = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnUndoAll = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelTitle = new System.Windows.Forms.Label();
            this.treeResults = new SMUIBaseLib.TreeGridView();
            this.SGCfg = new SMUIBaseLib.TreeGridColumn();
            this.From = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.To = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.splitContainerFilterAndDBs = new System.Windows.Forms.SplitContainer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.btnHostpane = new System.Windows.Forms.Button();
            this.checkedListBoxHosts = new System.Windows.Forms.CheckedListBox();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.btnDBSelectionPane = new System.Windows.Forms.Button();
            this.treeSQL = new SMUIBaseLib.TreeGridView();
            this.SG = new SMUIBaseLib.TreeGridColumn();
            this.Disk = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblHostSelInfo = new System.Windows.Forms.Label();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.button1 = new System.Windows.Forms.Button();
            this.treeStorage = new SMUIBaseLib.TreeGridView();
            this.Disks = new SMUIBaseLib.TreeGridColumn();
            this.empty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeResults)).BeginInit();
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
            ((System.ComponentModel.ISupportInitialize)(this.treeSQL)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeStorage)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // buttonLink
            // 
            this.buttonLink.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonLink.BackColor = System.Drawing.SystemColors.Control;
            this.buttonLink.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonLink.Location = new System.Drawing.Point(391, 165);
            this.buttonLink.Margin = new System.Windows.Forms.Padding(0);
            this.buttonLink.Name = "buttonLink";
            this.buttonLink.Size = new System.Drawing.Size(41, 27);
            this.buttonLink.TabIndex = 2;
            this.buttonLink.Text = "&<=>";
            this.buttonLink.UseVisualStyleBackColor = false;
            this.buttonLink.Click += new System.EventHandler(this.buttonLink_Click);
            // 
            // buttonReconfigure
            // 
            this.buttonReconfigure.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonReconfigure.BackColor = System.Drawing.SystemColors.Control;
            this.buttonReconfigure.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonReconfigure.Location = new System.Drawing.Point(15, 83);
            this.buttonReconfigure.Name = "buttonReconfigure";
            this.buttonReconfigure.Size = new System.Drawing.Size(81, 23);
            this.buttonReconfigure.TabIndex = 6;
            this.buttonReconfigure.Text = "&Reconfigure";
            this.buttonReconfigure.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.buttonReconfigure.UseVisualStyleBackColor = false;
            this.buttonReconfigure.Click += new System.EventHandler(this.buttonReconfigure_Click);
            // 
            // buttonDetails
            // 
            this.buttonDetails.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonDetails.BackColor = System.Drawing.SystemColors.Control;
            this.buttonDetails.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonDetails.Location = new System.Drawing.Point(15, 160);
            this.buttonDetails.Name = "buttonDetails";
            this.buttonDetails.Size = new System.Drawing.Size(81, 23);
            this.buttonDetails.TabIndex = 7;
            this.buttonDetails.Text = "&Details...";
            this.buttonDetails.UseVisualStyleBackColor = false;
            this.buttonDetails.Click += new System.EventHandler(this.buttonDetails_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(3, 271);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(135, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Database Location Results";
            // 
            // btnUndoAll
            // 
            this.btnUndoAll.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnUndoAll.BackColor = System.Drawing.SystemColors.Control;
            this.btnUndoAll.Location = new System.Drawing.Point(15, 121);
            this.btnUndoAll.Name = "btnUndoAll";
            this.btnUndoAll.Size = new System.Drawing.Size(81, 23);
            this.btnUndoAll.TabIndex = 9;
            this.btnUndoAll.Text = "&Undo All";
            this.btnUndoAll.UseVisualStyleBackColor = false;
            this.btnUndoAll.Click += new System.EventHandler(this.btnUndoAll_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 61.04929F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.903021F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.28776F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.72232F));
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.treeResults, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 3, 5);
            this.tableLayoutPanel1.Controls.Add(this.buttonLink, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.splitContainerFilterAndDBs, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblHostSelInfo, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.splitContainer3, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelTitle, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10.52253F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 41.99429F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 3.267191F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 44.21599F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(629, 482);
            this.tableLayoutPanel1.TabIndex = 10;
            // 
            // labelTitle
            // 
            this.labelTitle.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelTitle.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.labelTitle, 4);
            this.labelTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelTitle.Location = new System.Drawing.Point(3, 10);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(497, 26);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = resources.GetString("labelTitle.Text");
            // 
            // treeResults
            // 
            this.treeResults.AllowUserToAddRows = false;
            this.treeResults.AllowUserToDeleteRows = false;
            this.treeResults.AllowUserToResizeRows = false;
            this.treeResults.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeResults.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SGCfg,
            this.From,
            this.To});
            this.tableLayoutPanel1.SetColumnSpan(this.treeResults, 3);
            this.treeResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeResults.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeResults.ImageList = this.imageList;
            this.treeResults.Location = new System.Drawing.Point(3, 288);
            this.treeResults.Name = "treeResults";
            this.treeResults.RowHeadersVisible = false;
            this.treeResults.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.treeResults.Size = new System.Drawing.Size(505, 191);
            this.treeResults.TabIndex = 5;
            // 
            // SGCfg
            // 
            this.SGCfg.DefaultNodeImage = null;
            this.SGCfg.HeaderText = "Database";
            this.SGCfg.Name = "SGCfg";
            this.SGCfg.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.SGCfg.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SGCfg.Width = 230;
            // 
            // From
            // 
            this.From.HeaderText = "From";
            this.From.Name = "From";
            this.From.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.From.Width = 110;
            // 
            // To
            // 
            this.To.HeaderText = "To";
            this.To.Name = "To";
            this.To.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.To.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.buttonDetails, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.btnUndoAll, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.buttonReconfigure, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(514, 288);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 4;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(112, 191);
            this.tableLayoutPanel2.TabIndex = 10;
            // 
            // splitContainerFilterAndDBs
            // 
            this.splitContainerFilterAndDBs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerFilterAndDBs.Location = new System.Drawing.Point(3, 69);
            this.splitContainerFilterAndDBs.Name = "splitContainerFilterAndDBs";
            // 
            // splitContainerFilterAndDBs.Panel1
            // 
            this.splitContainerFilterAndDBs.Panel1.Controls.Add(this.splitContainer1);
            this.splitContainerFilterAndDBs.Panel1MinSize = 0;
            // 
            // splitContainerFilterAndDBs.Panel2
            // 
            this.splitContainerFilterAndDBs.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainerFilterAndDBs.Panel2MinSize = 0;
            this.tableLayoutPanel1.SetRowSpan(this.splitContainerFilterAndDBs, 2);
            this.splitContainerFilterAndDBs.Size = new System.Drawing.Size(378, 199);
            this.splitContainerFilterAndDBs.SplitterDistance = 125;
            this.splitContainerFilterAndDBs.TabIndex = 13;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.btnHostpane);
            this.splitContainer1.Panel1MinSize = 0;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.checkedListBoxHosts);
            this.splitContainer1.Panel2MinSize = 0;
            this.splitContainer1.Size = new System.Drawing.Size(125, 199);
            this.splitContainer1.SplitterDistance = 26;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 1;
            // 
            // btnHostpane
            // 
            this.btnHostpane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnHostpane.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHostpane.Location = new System.Drawing.Point(0, 0);
            this.btnHostpane.Name = "btnHostpane";
            this.btnHostpane.Size = new System.Drawing.Size(125, 26);
            this.btnHostpane.TabIndex = 0;
            this.btnHostpane.Text = "Hosts List Pane";
            this.btnHostpane.UseVisualStyleBackColor = true;
            this.btnHostpane.Visible = false;
            // 
            // checkedListBoxHosts
            // 
            this.checkedListBoxHosts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.checkedListBoxHosts.CheckOnClick = true;
            this.checkedListBoxHosts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkedListBoxHosts.FormattingEnabled = true;
            this.checkedListBoxHosts.HorizontalScrollbar = true;
            this.checkedListBoxHosts.Location = new System.Drawing.Point(0, 0);
            this.checkedListBoxHosts.Name = "checkedListBoxHosts";
            this.checkedListBoxHosts.Size = new System.Drawing.Size(125, 167);
            this.checkedListBoxHosts.TabIndex = 0;
            this.checkedListBoxHosts.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxHosts_ItemCheck);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.btnDBSelectionPane);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.treeSQL);
            this.splitContainer2.Size = new System.Drawing.Size(249, 199);
            this.splitContainer2.SplitterDistance = 26;
            this.splitContainer2.SplitterWidth = 1;
            this.splitContainer2.TabIndex = 5;
            // 
            // btnDBSelectionPane
            // 
            this.btnDBSelectionPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnDBSelectionPane.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDBSelectionPane.Location = new System.Drawing.Point(0, 0);
            this.btnDBSelectionPane.Name = "btnDBSelectionPane";
            this.btnDBSelectionPane.Size = new System.Drawing.Size(249, 26);
            this.btnDBSelectionPane.TabIndex = 1;
            this.btnDBSelectionPane.Text = "Database Selection Pane";
            this.btnDBSelectionPane.UseVisualStyleBackColor = true;
            // 
            // treeSQL
            // 
            this.treeSQL.AllowUserToAddRows = false;
            this.treeSQL.AllowUserToDeleteRows = false;
            this.treeSQL.AllowUserToResizeRows = false;
            this.treeSQL.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeSQL.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SG,
            this.Disk,
            this.Status});
            this.treeSQL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeSQL.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeSQL.ImageList = this.imageList;
            this.treeSQL.Location = new System.Drawing.Point(0, 0);
            this.treeSQL.Name = "treeSQL";
            this.treeSQL.RowHeadersVisible = false;
            this.treeSQL.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.treeSQL.Size = new System.Drawing.Size(249, 172);
            this.treeSQL.TabIndex = 4;
            // 
            // SG
            // 
            this.SG.DefaultNodeImage = null;
            this.SG.HeaderText = "Databases";
            this.SG.Name = "SG";
            this.SG.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.SG.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SG.Width = 155;
            // 
            // Disk
            // 
            this.Disk.HeaderText = "Disk";
            this.Disk.Name = "Disk";
            this.Disk.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Disk.Width = 80;
            // 
            // Status
            // 
            this.Status.HeaderText = "Status";
            this.Status.Name = "Status";
            this.Status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Status.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            // 
            // lblHostSelInfo
            // 
            this.lblHostSelInfo.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblHostSelInfo, 2);
            this.lblHostSelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHostSelInfo.Location = new System.Drawing.Point(3, 46);
            this.lblHostSelInfo.Name = "lblHostSelInfo";
            this.lblHostSelInfo.Size = new System.Drawing.Size(434, 20);
            this.lblHostSelInfo.TabIndex = 14;
            this.lblHostSelInfo.Text = "Select the Host(s) whose databases you want to see in Database Selection Pane";
            // 
            // splitContainer3
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.splitContainer3, 2);
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(443, 69);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.button1);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.treeStorage);
            this.tableLayoutPanel1.SetRowSpan(this.splitContainer3, 2);
            this.splitContainer3.Size = new System.Drawing.Size(183, 199);
            this.splitContainer3.SplitterDistance = 26;
            this.splitContainer3.TabIndex = 15;
            // 
            // button1
            // 
            this.button1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Location = new System.Drawing.Point(0, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(183, 26);
            this.button1.TabIndex = 1;
            this.button1.Text = "Disk Selection Pane";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // treeStorage
            // 
            this.treeStorage.AllowUserToAddRows = false;
            this.treeStorage.AllowUserToDeleteRows = false;
            this.treeStorage.AllowUserToResizeRows = false;
            this.treeStorage.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeStorage.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Disks,
            this.empty});
            this.treeStorage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeStorage.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeStorage.ImageList = null;
            this.treeStorage.Location = new System.Drawing.Point(0, 0);
            this.treeStorage.MultiSelect = false;
            this.treeStorage.Name = "treeStorage";
            this.treeStorage.RowHeadersVisible = false;
            this.treeStorage.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.treeStorage.Size = new System.Drawing.Size(183, 169);
            this.treeStorage.TabIndex = 0;
            // 
            // Disks
            // 
            this.Disks.DefaultNodeImage = null;
            this.Disks.HeaderText = "Available Disks";
            this.Disks.Name = "Disks";
            this.Disks.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Disks.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Disks.Width = 125;
            // 
            // empty
            // 
            this.empty.HeaderText = "";
            this.empty.Name = "empty";
            this.empty.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // SMSQLWzConfigMove
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SMSQLWzConfigMove";
            this.Size = new System.Drawing.Size(629, 482);
            this.Load += new System.EventHandler(this.SMSQLWzConfigMove_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeResults)).EndInit();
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
            ((System.ComponentModel.ISupportInitialize)(this.treeSQL)).EndInit();
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeStorage)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
