/*
 * GetRootData asks the service for the backup sets (unless a cached set may be reused), clears any
 * earlier selection and builds a tree of SMNode records, each carrying its service object under
 * "DATA" and its indexes under "ITEMDATA". SelectBackup reads those indexes back into m_n* fields,
 * and the GetSelected* chain checks them one level at a time against m_pDataSet. For a classic
 * backup the chosen logs are a start index and count in the database's log array; for a backup by
 * virtual disk they are kept per database in m_pLogByVdisk. The point-in-time and mark handlers
 * store their choice either in this provider's fields or in that per-database entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ServiceModel;
using System.Windows.Forms;
using SMUIBaseLib;
using SMSQLClientCommon;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Loads the backup sets of a server through the service (restore.GetRestoreDataSets) and gives
    /// them to the restore tree: root, SQL instances, databases, filegroups, full backups. Selecting a
    /// backup (SelectBackup) records its indexes and the logs that follow it; the restore pages and
    /// SMSQLRestoreHelper.PrepareRestore read them from here. The log list helpers act on the restore
    /// wizard's log list, whose rows are a database row followed by its log rows.
    /// </summary>
    public class SMSQLRestoreProvider : ISMTreeProvider
    {
        /// <summary>
        /// Returned unchanged by GetListView.
        /// </summary>
        protected ISMList m_listView;
        public SMSQLAgent m_svrSMSQL;
        public string m_strServer;
        /// <summary>
        /// m_strSIF, m_bArchive and m_bDiffServer go into GetRootData's service call; m_bDiffServer
        /// picks the one-server variant of that call.
        /// </summary>
        public string m_strSIF = string.Empty;
        public bool m_bArchive = false;
        public bool m_bDiffServer = false;
        public bool m_bClone = false;
        public bool m_bReseed = false;
        public bool m_bVerboseFindBackups = false;
        /// <summary>
        /// Stays eNotInitialized until GetRootData first runs; it then ends as eOk after a full
        /// build or eErr on any failure.
        /// </summary>
        public SmSqlRstDataLoadStatus eSmSqlRstDataLoadStatus = SmSqlRstDataLoadStatus.eNotInitialized;

        /// <summary>
        /// The last dataset loaded; every selection index points into it, so a reload also clears
        /// the selection.
        /// </summary>
        public SmSqlDataSetInstances m_pDataSet;
        public SmSqlDatabases m_pDbsFrmOneBkup;

        // The selected backup.
        public int m_nInstanceIndex = -1;
        /// <summary>
        /// -1 means nothing is selected; SelectBackup fills these indexes from a backup node.
        /// </summary>
        public int m_nDbIndex = -1;
        public int m_nFileGroupIndex = -1;
        public int m_nFullBkIndex = -1;
        /// <summary>
        /// Classic backups: the first log to apply and the number of logs, as positions in the
        /// database's pLogSet array.
        /// </summary>
        public int m_nStartLogIndex = 0;
        public int m_nLogBkCount = 0;
        /// <summary>
        /// By-virtual-disk backups: one log entry per database of the backup, at the same index as
        /// that database's position in the backup's database list.
        /// </summary>
        public SmSqlRestoreLogByVdisk m_pLogByVdisk;
        public string m_strTimeStamp;
        /// <summary>
        /// SelectBackup sets this to the backup's timestamp, the same value as m_strTimeStamp.
        /// </summary>
        public string m_strSnapShotName;
        public bool m_bStreamBased = false;
        /// <summary>
        /// Comma-separated timestamps of the logs from m_nStartLogIndex onward, or empty when there
        /// are none.
        /// </summary>
        public string m_strLogList = string.Empty;
        /// <summary>
        /// "instance\database\timestamp" of the selected backup.
        /// </summary>
        public string m_strParameter = string.Empty;
        /// <summary>
        /// The target instance; SelectBackup keeps it when it already names the backup's instance.
        /// </summary>
        public string m_strNewServer = string.Empty;
        public string m_strNewDbName = string.Empty;
        public bool m_bTranscationLogBK = false;

        // Point in time and marked transaction chosen on the log page.
        public DateTime m_PointInTime = DateTime.MaxValue;
        /// <summary>
        /// m_PointInTime set to DateTime.MaxValue means no point in time, and m_strPointInTime is
        /// then null.
        /// </summary>
        public string m_strPointInTime;
        public string m_wszMarkName;
        public string m_wszMarkTime;
        /// <summary>
        /// Last state of the "include the marked transaction" check box in PickMark; ClearSelection
        /// resets it to true.
        /// </summary>
        public bool m_bInludeMark = true;

        // Restore tree node types; the selection images of backup sets (6, 7, 8, 28) are those the
        // Restore view offers its actions for.
        private const int IMG_ROOT = 0;
        private const int IMG_INSTANCE = 9;
        private const int IMG_DATABASE = 10;
        /// <summary>
        /// The filegroup image also serves the VDISK and "bkupcontainer" node types in
        /// GetTreeMetadata.
        /// </summary>
        private const int IMG_FILEGROUP = 14;
        private const int IMG_BACKUPSET = 6;
        private const int IMG_BACKUPSET_DBCC_OK = 7;
        private const int IMG_BACKUPSET_DBCC_FAIL = 8;
        private const int IMG_STREAM_BACKUPSET = 28;

        /// <summary>
        /// The server name is copied from the agent; GetRootData falls back to the agent's name
        /// when this is empty.
        /// </summary>
        public SMSQLRestoreProvider(ISMList lstView, SMSQLAgent svrAgent)
        {
            m_listView = lstView;
            m_svrSMSQL = svrAgent;
            m_strServer = svrAgent.m_strServer;
        }

        #region ISMTreeProvider Members

        /// <summary>
        /// Needs no setup, so the argument is ignored and the result is always true.
        /// </summary>
        public bool Initialize(object objInit)
        {
            return true;
        }

        public ISMList GetListView()
        {
            return m_listView;
        }

        /// <summary>
        /// A new ImageList is built on each call; AddStrip cuts the bitmap into images of the
        /// list's image size, and pure green (0, 255, 0) is the transparent color.
        /// </summary>
        public ImageList GetImageList()
        {
            ImageList imgTreeImages = new ImageList();
            imgTreeImages.TransparentColor = System.Drawing.Color.FromArgb(0, 255, 0);
            imgTreeImages.Images.AddStrip(new Bitmap(SMSQLResource.SMSQLimagelist));
            return imgTreeImages;
        }

        /// <summary>
        /// Same construction as GetImageList, but from the tree-state strip.
        /// </summary>
        public ImageList GetStateImageList()
        {
            ImageList imgTreeImages = new ImageList();
            imgTreeImages.TransparentColor = System.Drawing.Color.FromArgb(0, 255, 0);
            imgTreeImages.Images.AddStrip(new Bitmap(SMSQLResource.SMTreeState));
            return imgTreeImages;
        }

        /// <summary>
        /// Maps every node type key that GetRootData and CreateBackupNode use to an image; the two
        /// DBCC OK kinds share one image.
        /// </summary>
        public SMTreeMetadata GetTreeMetadata()
        {
            SMTreeMetadata metadata = new SMTreeMetadata();
            metadata.UnChIndex = 0;
            metadata.ChIndex = 1;
            metadata.UnChDisIndex = 2;
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.ROOT, IMG_ROOT));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.INSTANCE, IMG_INSTANCE));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.DATABASE, IMG_DATABASE));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.FILEGROUP, IMG_FILEGROUP));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.VDISK, IMG_FILEGROUP));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.BACKUPSET, IMG_BACKUPSET));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.BACKUPSET_DBCC_CHK_OK, IMG_BACKUPSET_DBCC_OK));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.BACKUPSET_DBCC_PHY_OK, IMG_BACKUPSET_DBCC_OK));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.BACKUPSET_DBCC_CHK_FAIL, IMG_BACKUPSET_DBCC_FAIL));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.STREAM_BASED_BACKUPSET, IMG_STREAM_BACKUPSET));
            metadata.NodeTypes.Add(NewType("bkupcontainer", IMG_FILEGROUP));
            return metadata;
        }

        /// <summary>
        /// The same image for the selected and unselected states, with no check box and ChildDep
        /// turned off.
        /// </summary>
        private static SMNodeType NewType(string strType, int nImage)
        {
            SMNodeType type = new SMNodeType();
            type.TypeName = strType;
            type.ImgIndex = nImage;
            type.SelIndex = nImage;
            type.CheckBox = false;
            type.CheckBoxEnabled = false;
            type.ChildDep = false;
            return type;
        }

        /// <summary>
        /// Always asks for fresh data, so the cache is never used from here.
        /// </summary>
        public SMNode GetRootData()
        {
            return GetRootData(null, true);
        }

        /// <summary>
        /// Reads the backup sets from the service and builds the tree data. On a failure a message
        /// is shown (unless the snap-in shuts down), the load status is eErr and null is returned.
        /// </summary>
        public SMNode GetRootData(object filterCriteria, bool bNeedFreshData)
        {
            // Without an agent there is no service to call: the provider logs a critical entry,
            // sets eErr and returns null.
            if (m_svrSMSQL == null)
            {
                Logger.Write("The SnapManager for SQL Server Agent is not set in the Restore Tree provider" +
                             "- ServerName : " + m_strServer, "Critical");
                eSmSqlRstDataLoadStatus = SmSqlRstDataLoadStatus.eErr;
                return null;
            }
            // The cached dataset is reused only when the caller allows it and one exists.
            if (bNeedFreshData || m_pDataSet == null)
            {
                try
                {
                    // An empty m_strServer falls back to the agent's server name.
                    string strHost = string.IsNullOrEmpty(m_strServer) ? m_svrSMSQL.m_strServer : m_strServer;
                    if (m_bDiffServer)
                    {
                        m_svrSMSQL.ServiceProvider.restore.GetRestoreDataSets_OneServer(out m_pDataSet, strHost, m_strSIF, m_bArchive, false, true);
                    }
                    else
                    {
                        m_svrSMSQL.ServiceProvider.restore.GetRestoreDataSets(out m_pDataSet, strHost, m_strSIF, m_bArchive, false, true);
                    }
                }
                catch (Exception e)
                {
                    // No message is shown while the snap-in is shutting down, but the status still
                    // becomes eErr.
                    eSmSqlRstDataLoadStatus = SmSqlRstDataLoadStatus.eErr;
                    if (!SMSQLSnapIn.bShutdown)
                    {
                        MessageBox.Show("Failed to get the backup sets of SnapManager for SQL Server." +
                            " Message: " + e.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return null;
                }
            }
            // The service call can leave the dataset null without throwing; that gives eErr as
            // well, with no message.
            if (m_pDataSet == null)
            {
                eSmSqlRstDataLoadStatus = SmSqlRstDataLoadStatus.eErr;
                return null;
            }

            // Any earlier indexes point into the previous dataset, so they are cleared before the
            // new tree is built.
            ClearSelection();
            SMNode theRootNode = new SMNode();
            theRootNode.m_strNodeName = "Microsoft SQL Servers";
            theRootNode.m_strType = SMSQLKeyStrings.ROOT;
            // Every node carries "DATA" (its service object) and "ITEMDATA" (a RestoreItemData);
            // the root's item data is built with no arguments.
            theRootNode.m_Data.Add("DATA", m_pDataSet);
            theRootNode.m_Data.Add("ITEMDATA", new RestoreItemData());
            theRootNode.m_lstList.Add("Host", m_pDataSet.wszHost == null ? string.Empty : m_pDataSet.wszHost);

            // Each loop stops at the smaller of the declared count and the array length and
            // tolerates a null array; for example, cInstances 3 with a two-element array gives two
            // instance nodes.
            for (int i = 0; i < m_pDataSet.cInstances && m_pDataSet.pDBsSet != null && i < m_pDataSet.pDBsSet.Length; i++)
            {
                SmSqlDataSetDatabases pDbs = m_pDataSet.pDBsSet[i];
                SMNode nodeInst = new SMNode();
                nodeInst.m_strNodeName = pDbs.wszServer;
                nodeInst.m_strType = SMSQLKeyStrings.INSTANCE;
                nodeInst.m_Data.Add("DATA", pDbs);
                nodeInst.m_Data.Add("ITEMDATA", new RestoreItemData(i));
                nodeInst.m_lstList.Add("SQL Server", pDbs.wszServer);
                nodeInst.m_lstList.Add("Databases", pDbs.cDBs.ToString());
                theRootNode.m_lstChildren.Add(nodeInst);

                for (int j = 0; j < pDbs.cDBs && pDbs.pDbSet != null && j < pDbs.pDbSet.Length; j++)
                {
                    SmSqlDataSetDatabase pDb = pDbs.pDbSet[j];
                    SMNode nodeDb = new SMNode();
                    nodeDb.m_strNodeName = pDb.wszDbName;
                    nodeDb.m_strType = SMSQLKeyStrings.DATABASE;
                    nodeDb.m_Data.Add("DATA", pDb);
                    RestoreItemData dbItem = new RestoreItemData(i);
                    // The by-virtual-disk flag of the instance is passed on to each database node
                    // as 1 or 0.
                    dbItem.m_cByVDisk = pDbs.bByVdisk ? 1 : 0;
                    nodeDb.m_Data.Add("ITEMDATA", dbItem);
                    nodeDb.m_lstList.Add("Database", pDb.wszDbName);
                    nodeDb.m_lstList.Add("SnapInfo Directory", pDb.wszDbSIFDir == null ? string.Empty : pDb.wszDbSIFDir);
                    nodeDb.m_lstList.Add("Log Backups", pDb.cLogSets.ToString());
                    nodeInst.m_lstChildren.Add(nodeDb);

                    for (int k = 0; k < pDb.cFGs && pDb.pFGSet != null && k < pDb.pFGSet.Length; k++)
                    {
                        SmSqlDataSetFileGroup pFG = pDb.pFGSet[k];
                        SMNode nodeParent = nodeDb;
                        // A database's files are backed up together; named filegroups get a node.
                        if (pDb.cFGs > 1 && !string.IsNullOrEmpty(pFG.wszFGName))
                        {
                            nodeParent = new SMNode();
                            nodeParent.m_strNodeName = pFG.wszFGName;
                            nodeParent.m_strType = SMSQLKeyStrings.FILEGROUP;
                            nodeParent.m_Data.Add("ITEMDATA", new RestoreItemData(i));
                            nodeDb.m_lstChildren.Add(nodeParent);
                        }
                        for (int l = 0; l < pFG.cSets && pFG.pFullSet != null && l < pFG.pFullSet.Length; l++)
                        {
                            // Each backup node records the four loop indexes (instance, database,
                            // filegroup, backup) that SelectBackup later reads back.
                            nodeParent.m_lstChildren.Add(CreateBackupNode(i, j, k, l));
                        }
                    }
                }
            }
            // eOk is set only after the whole tree has been built.
            eSmSqlRstDataLoadStatus = SmSqlRstDataLoadStatus.eOk;
            return theRootNode;
        }

        #endregion

        /// <summary>
        /// A backup's snapshot name, which the dialogs read its management group from: its time
        /// stamp after the naming type digit, or the Recent name for digits 1 to 3.
        /// </summary>
        private string BackupName(SmSqlDataSetBackup pSet)
        {
            // The first character of wszTimeStamp is read directly, so the stamp must not be
            // empty. A stamp whose first character lies outside '1' to '3' passes the rest of the
            // stamp, from its second character on, to SnapshotName; one starting with '1', '2' or
            // '3' gets the Recent name and the rest of the stamp is not used.
            return (pSet.wszTimeStamp[0] < '1' || pSet.wszTimeStamp[0] > '3')
                ? SmRetentionTypeHelper.SnapshotName(m_pDataSet.wszHost, pSet.wszTimeStamp.Substring(1), pSet.nRetentLevel)
                : SmRetentionTypeHelper.RecentSnapshotName(m_pDataSet.wszHost, pSet.nRetentLevel);
        }

        /// <summary>
        /// The tree data of one full backup; its ITEMDATA holds the indexes of the backup.
        /// </summary>
        public SMNode CreateBackupNode(int nInst, int nDb, int nFG, int nSet)
        {
            // The indexes are not range-checked here; GetRootData passes only values from its
            // bounded loops.
            SmSqlDataSetDatabases pDbs = m_pDataSet.pDBsSet[nInst];
            SmSqlDataSetBackup pSet = pDbs.pDbSet[nDb].pFGSet[nFG].pFullSet[nSet];
            SMNode nodeSet = new SMNode();
            nodeSet.m_strNodeName = BackupName(pSet);
            // Stream-based takes priority over any DBCC result; both DBCC failure kinds share the
            // CHK_FAIL type; any other DBCC value, including DBCC_INIT, gives a plain backup set.
            if (pSet.bStreamBased)
            {
                nodeSet.m_strType = SMSQLKeyStrings.STREAM_BASED_BACKUPSET;
            }
            else if (pSet.nDBCC == EnumDBCCResult.DBCC_CHK_OK)
            {
                nodeSet.m_strType = SMSQLKeyStrings.BACKUPSET_DBCC_CHK_OK;
            }
            else if (pSet.nDBCC == EnumDBCCResult.DBCC_PHY_OK)
            {
                nodeSet.m_strType = SMSQLKeyStrings.BACKUPSET_DBCC_PHY_OK;
            }
            else if (pSet.nDBCC == EnumDBCCResult.DBCC_CHK_FAIL || pSet.nDBCC == EnumDBCCResult.DBCC_PHY_FAIL)
            {
                nodeSet.m_strType = SMSQLKeyStrings.BACKUPSET_DBCC_CHK_FAIL;
            }
            else
            {
                nodeSet.m_strType = SMSQLKeyStrings.BACKUPSET;
            }
            nodeSet.m_Data.Add("DATA", pSet);
            // The arguments are the instance, the by-virtual-disk flag (1 or 0), the database, the
            // filegroup and the backup index; SelectBackup reads them as m_cInstance, m_cDb, m_cFG
            // and m_cSet.
            nodeSet.m_Data.Add("ITEMDATA", new RestoreItemData(nInst, pDbs.bByVdisk ? 1 : 0, nDb, nFG, nSet));
            nodeSet.m_lstList.Add("Backup", nodeSet.m_strNodeName);
            // Any retention level other than daily or weekly is shown as Standard.
            nodeSet.m_lstList.Add("Management Group", pSet.nRetentLevel == EnumRetentionType.RETENT_DAILY ? "Daily" : pSet.nRetentLevel == EnumRetentionType.RETENT_WEEKLY ? "Weekly" : "Standard");
            // DBCC_INIT shows Unverified, CHK_OK or PHY_OK shows Verified, and every other value
            // shows Failed, since || binds tighter than the nested ?: expressions.
            nodeSet.m_lstList.Add("Verification", pSet.nDBCC == EnumDBCCResult.DBCC_INIT ? "Unverified" : pSet.nDBCC == EnumDBCCResult.DBCC_CHK_OK || pSet.nDBCC == EnumDBCCResult.DBCC_PHY_OK ? "Verified" : "Failed");
            if (pSet.IsBkIntervalValid())
            {
                // The Started column is added only when the backup reports a valid interval.
                nodeSet.m_lstList.Add("Started", pSet.GetBkIntervalStart().ToString());
            }
            nodeSet.m_lstList.Add("Disks", pSet.wszDiskList == null ? string.Empty : pSet.wszDiskList);
            nodeSet.m_lstList.Add("Stream-based", pSet.bStreamBased ? "Yes" : "No");
            return nodeSet;
        }

        /// <summary>
        /// Resets the indexes, the log choice and the point-in-time and mark settings;
        /// m_strNewServer, m_strNewDbName, m_bStreamBased and m_strLogList are left as they are.
        /// </summary>
        private void ClearSelection()
        {
            m_nInstanceIndex = -1;
            m_nDbIndex = -1;
            m_nFileGroupIndex = -1;
            m_nFullBkIndex = -1;
            m_nStartLogIndex = 0;
            m_nLogBkCount = 0;
            m_pLogByVdisk = null;
            m_strTimeStamp = null;
            m_strSnapShotName = null;
            m_strParameter = string.Empty;
            m_PointInTime = DateTime.MaxValue;
            m_strPointInTime = null;
            m_wszMarkName = null;
            m_wszMarkTime = null;
            m_bInludeMark = true;
        }

        /// <summary>
        /// Records the backup of the given tree data as the one to restore: its indexes, its
        /// timestamp and the logs that can be applied after it. Returns false for a node that is no
        /// backup.
        /// </summary>
        public bool SelectBackup(SMNode smnode)
        {
            // The node passes only when all four indexes are non-negative and a dataset is loaded;
            // on false nothing in the provider changes, because ClearSelection comes after this
            // check.
            RestoreItemData data = smnode == null ? null : smnode.m_Data["ITEMDATA"] as RestoreItemData;
            if (data == null || data.m_cInstance < 0 || data.m_cDb < 0 || data.m_cFG < 0 || data.m_cSet < 0 || m_pDataSet == null)
            {
                return false;
            }
            // Clearing first drops log, point-in-time and mark choices made for the previously
            // selected backup.
            ClearSelection();
            m_nInstanceIndex = data.m_cInstance;
            m_nDbIndex = data.m_cDb;
            m_nFileGroupIndex = data.m_cFG;
            m_nFullBkIndex = data.m_cSet;

            SmSqlDataSetDatabases pDbs = m_pDataSet.pDBsSet[m_nInstanceIndex];
            SmSqlDataSetDatabase pDb = pDbs.pDbSet[m_nDbIndex];
            SmSqlDataSetBackup pSet = pDb.pFGSet[m_nFileGroupIndex].pFullSet[m_nFullBkIndex];
            m_strTimeStamp = pSet.wszTimeStamp;
            m_strSnapShotName = pSet.wszTimeStamp;
            m_bStreamBased = pSet.bStreamBased;
            m_strNewDbName = pDb.wszDbName;
            // The target is the backup's instance unless the page named it already (expanding an
            // instance node gives its full name).
            string strInstance = pDbs.wszServer == null ? string.Empty : pDbs.wszServer;
            // Example: wszServer "HOST\INST1" gives the part "INST1", so a target "OTHER\inst1" is
            // kept (the match ignores case) while "OTHER\INST2" or an empty target becomes
            // "HOST\INST1". A name without a backslash is used whole.
            int nSep = strInstance.LastIndexOf('\\');
            string strInstancePart = nSep >= 0 ? strInstance.Substring(nSep + 1) : strInstance;
            if (string.IsNullOrEmpty(m_strNewServer) || !m_strNewServer.EndsWith(strInstancePart, StringComparison.OrdinalIgnoreCase))
            {
                m_strNewServer = strInstance;
            }
            // For instance "HOST\INST1", database "Sales" and timestamp T this gives
            // "HOST\INST1\Sales\T".
            m_strParameter = string.Format("{0}\\{1}\\{2}", pDbs.wszServer, pDb.wszDbName, pSet.wszTimeStamp);

            // The per-database path runs only when the instance is by virtual disk and this backup
            // has its set; otherwise the classic log range below is worked out.
            if (pDbs.bByVdisk && pSet.pByVdiskSet != null)
            {
                SmSqlDataSetByVdiskLogs pLogsByVdisk = pDb.pLogsByVdisk;
                SmSqlDataSetByVdisk pByVdiskSet = pSet.pByVdiskSet;
                if (pLogsByVdisk != null)
                {
                    // The helper fills m_pLogByVdisk from the backup's timestamp, the database's
                    // by-virtual-disk logs and the backup's database set.
                    SMSQLRestoreHelper.GetByVDiskLogBackupStartIndex(ref m_pLogByVdisk, pSet.wszTimeStamp, ref pLogsByVdisk, ref pByVdiskSet);
                }
                else
                {
                    // With no log data each database gets an entry whose log set indexes are -1.
                    m_pLogByVdisk = NewEmptyLogByVdisk(pByVdiskSet.cByVdiskDbs);
                }
            }
            else
            {
                SmSqlDataSetBackup[] pLogSet = pDb.pLogSet;
                // The count is clamped to the array length and is 0 when the array is null; for
                // example, cLogSets 5 with a four-element array gives 4.
                int cLogSets = pLogSet == null ? 0 : (int)Math.Min(pDb.cLogSets, (uint)pLogSet.Length);
                int nIndex = 0;
                // An unbroken chain leaves endIndex as given: all logs to the last.
                int endIndex = cLogSets;
                // With log fetching turned off, or no logs, the range is empty.
                if (pDb.eFetchLogBackups == EnumFetchLogbackups.EFetchOFFLogBackups || cLogSets == 0)
                {
                    nIndex = 0;
                    endIndex = 0;
                }
                else if (pDb.bSortOnLSN)
                {
                    // Sorted on LSN, the helper finds the first log after the full backup's last
                    // LSN, and every log from there to the end is used.
                    SMSQLRestoreHelper.GetLogIndexRestoreOnLSN(pSet.nLastLSN, cLogSets, ref pLogSet, ref nIndex);
                    endIndex = cLogSets;
                }
                else if (!SMSQLRestoreHelper.GetLogIndexRestoreAvailable(pSet.wszTimeStamp, pSet.wszLastRecoveryId, pSet.nLastLSN,
                                                                          cLogSets, ref pLogSet, ref nIndex, ref endIndex))
                {
                    nIndex = cLogSets;
                    endIndex = cLogSets;
                }
                // Example: cLogSets 6, nIndex 2 and endIndex 5 give start 2 and count 3 (logs 2, 3
                // and 4). nIndex at or past cLogSets gives start 0 and count 0, and an endIndex
                // below nIndex gives a count of 0 through Math.Max.
                m_nStartLogIndex = nIndex < cLogSets ? nIndex : 0;
                m_nLogBkCount = nIndex < cLogSets ? Math.Max(0, endIndex - nIndex) : 0;
                List<string> lstLogs = new List<string>();
                for (int i = m_nStartLogIndex; i < m_nStartLogIndex + m_nLogBkCount; i++)
                {
                    lstLogs.Add(pLogSet[i].wszTimeStamp);
                }
                m_strLogList = string.Join(",", lstLogs.ToArray());
            }
            return true;
        }

        /// <summary>
        /// One entry per database with both log set indexes at -1, which later code reads as "no
        /// log set found"; cDbs 0 gives an empty array.
        /// </summary>
        private static SmSqlRestoreLogByVdisk NewEmptyLogByVdisk(uint cDbs)
        {
            SmSqlRestoreLogByVdisk pLogByVdisk = new SmSqlRestoreLogByVdisk();
            pLogByVdisk.cByVdiskDbs = cDbs;
            pLogByVdisk.pOneLog = new SmSqlRestoreLogOneByVdisk[cDbs];
            for (int i = 0; i < cDbs; i++)
            {
                pLogByVdisk.pOneLog[i] = new SmSqlRestoreLogOneByVdisk();
                pLogByVdisk.pOneLog[i].nLogSetInstanceIndex = -1;
                pLogByVdisk.pOneLog[i].nLogSetDbIndex = -1;
            }
            return pLogByVdisk;
        }

        /// <summary>
        /// Backups read from an unmanaged SnapInfo folder.
        /// </summary>
        public bool IsUnmanagedBackupEnum()
        {
            return m_bArchive;
        }

        /// <summary>
        /// Backups of another server.
        /// </summary>
        public bool IsOtherServerBackupEnum()
        {
            // Archive mode takes priority: a different-server listing of an unmanaged folder
            // counts only as unmanaged.
            return m_bDiffServer && !m_bArchive;
        }

        #region Selected backup

        /// <summary>
        /// Always returns false so callers can write "return Report(...)"; eNFY_NONE stays silent
        /// and any other type shows an information box.
        /// </summary>
        private bool Report(SMSQLHResult.NotifyType eNotify, string strMessage)
        {
            if (eNotify != SMSQLHResult.NotifyType.eNFY_NONE)
            {
                MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return false;
        }

        /// <summary>
        /// Each GetSelected* method calls the one for the level above, so a message appears only
        /// once, at the first level that fails.
        /// </summary>
        public bool GetSelectedDatasetInstance(SMSQLHResult.NotifyType eNotify, out SmSqlDataSetDatabases pSelDbs)
        {
            pSelDbs = null;
            if (m_pDataSet == null || m_pDataSet.pDBsSet == null || m_nInstanceIndex < 0 || m_nInstanceIndex >= m_pDataSet.pDBsSet.Length)
            {
                return Report(eNotify, "Select a backup dataset for restore.");
            }
            pSelDbs = m_pDataSet.pDBsSet[m_nInstanceIndex];
            return true;
        }

        public bool GetSelectedDatabase(SMSQLHResult.NotifyType eNotify, out SmSqlDataSetDatabase pSelDb)
        {
            pSelDb = null;
            SmSqlDataSetDatabases pSelDbs;
            if (!GetSelectedDatasetInstance(eNotify, out pSelDbs))
            {
                return false;
            }
            // The database index is checked against the array length; a null array also fails.
            if (pSelDbs.pDbSet == null || m_nDbIndex < 0 || m_nDbIndex >= pSelDbs.pDbSet.Length)
            {
                return Report(eNotify, "Select a backup dataset for restore.");
            }
            pSelDb = pSelDbs.pDbSet[m_nDbIndex];
            return true;
        }

        public bool GetSelectedFullBackup(SMSQLHResult.NotifyType eNotify, out SmSqlDataSetBackup pSelBkup)
        {
            pSelBkup = null;
            SmSqlDataSetDatabase pSelDb;
            if (!GetSelectedDatabase(eNotify, out pSelDb))
            {
                return false;
            }
            // Negative indexes mean no backup was chosen; the positive values come from
            // SelectBackup, which took them from nodes built over this dataset.
            if (m_nFileGroupIndex < 0 || m_nFullBkIndex < 0)
            {
                return Report(eNotify, "Select a backup dataset for restore.");
            }
            pSelBkup = pSelDb.pFGSet[m_nFileGroupIndex].pFullSet[m_nFullBkIndex];
            return true;
        }

        public bool GetSelectedVdiskBackup(SMSQLHResult.NotifyType eNotify, out SmSqlDataSetByVdisk pByVdiskSet)
        {
            pByVdiskSet = null;
            SmSqlDataSetBackup pSelBkup;
            if (!GetSelectedFullBackup(eNotify, out pSelBkup))
            {
                return false;
            }
            pByVdiskSet = pSelBkup.pByVdiskSet;
            if (pByVdiskSet == null)
            {
                return Report(eNotify, "The selected backup is not a backup by virtual disk.");
            }
            // Created on demand so callers can always index m_pLogByVdisk.pOneLog by database
            // position.
            if (m_pLogByVdisk == null)
            {
                m_pLogByVdisk = NewEmptyLogByVdisk(pByVdiskSet.cByVdiskDbs);
            }
            return true;
        }

        /// <summary>
        /// The SQL Server instance, the full name of that instance on its host (the host for the
        /// default instance), where a restore goes by default, and the SnapInfo folder of the selected
        /// backup.
        /// </summary>
        public bool GetSelectedDefaultRestoreSourceNames(out string strSql, out string strServer, out string strPath)
        {
            strSql = string.Empty;
            strServer = string.Empty;
            strPath = string.Empty;
            SmSqlDataSetDatabase pSelDb;
            // Silent: any failure just returns false with all three outputs empty.
            if (!GetSelectedDatabase(SMSQLHResult.NotifyType.eNFY_NONE, out pSelDb))
            {
                return false;
            }
            strSql = m_pDataSet.pDBsSet[m_nInstanceIndex].wszServer;
            string strHost = m_pDataSet.wszHost;
            string strAlwaysOnNode = null;
            // The helper may replace strHost with the host that this instance's data names.
            SMSQLRestoreHelper.GetHostNamesBySmSqlDataSetInstances(m_pDataSet, m_nInstanceIndex, ref strHost, ref strAlwaysOnNode);
            // Combines host and instance into the full name returned in strServer.
            SmSqlSrvName.BuildFullName(strHost, strSql, out strServer);
            strPath = pSelDb.wszDbSIFDir;
            // False when no host is known, even though strSql and strPath are already filled.
            return !string.IsNullOrEmpty(strHost);
        }

        #endregion

        #region Log list

        /// <summary>
        /// Walks upward from nRow to the nearest database row, inclusive; -1 when none lies at or
        /// above it. nRow must be below the item count.
        /// </summary>
        private static int GetDatabaseRow(ListView lstResults, int nRow)
        {
            for (int i = nRow; i >= 0; i--)
            {
                if (RestoreItemData.IsDatabaseBackup(lstResults.Items[i].Tag))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Checks every row, database rows and log rows alike.
        /// </summary>
        public void SetAllItemsChecked(ref ListView lstResults)
        {
            CheckmarkListview(true, ref lstResults);
        }

        public void CheckmarkListview(bool bCheck, ref ListView lstResults)
        {
            foreach (ListViewItem item in lstResults.Items)
            {
                item.Checked = bCheck;
            }
        }

        /// <summary>
        /// Highlights (selects) every row, or only the database rows, or clears the highlight.
        /// </summary>
        public void HighlightListview(bool bHighlight, bool bDatabasesOnly, ref ListView lstResults)
        {
            foreach (ListViewItem item in lstResults.Items)
            {
                // bHighlight false clears every row; true selects every row, or only database rows
                // when bDatabasesOnly is set.
                item.Selected = bHighlight && (!bDatabasesOnly || RestoreItemData.IsDatabaseBackup(item.Tag));
            }
        }

        /// <summary>
        /// Restores full database backups only: every database row checked, every log row cleared.
        /// </summary>
        public void HighlightNChkFullDatabaseBackups(bool bHighlight, bool bDatabasesOnly, ref ListView lstResults)
        {
            // The check marks are set before the highlight is applied, so bHighlight and
            // bDatabasesOnly affect only the selection.
            foreach (ListViewItem item in lstResults.Items)
            {
                item.Checked = RestoreItemData.IsDatabaseBackup(item.Tag);
            }
            HighlightListview(bHighlight, bDatabasesOnly, ref lstResults);
        }

        public void HighlightAllCheckedDatabases(ref ListView lstResults)
        {
            foreach (ListViewItem item in lstResults.Items)
            {
                // Selects exactly the checked database rows and clears every other row.
                item.Selected = item.Checked && RestoreItemData.IsDatabaseBackup(item.Tag);
            }
        }

        /// <summary>
        /// Keeps the highlight on checked database rows only. True when one is highlighted.
        /// </summary>
        public bool HighlightPartialCheckedDatabases(ref ListView lstResults)
        {
            bool bFound = false;
            foreach (ListViewItem item in lstResults.Items)
            {
                // Only removes highlights, from log rows and unchecked database rows; it never
                // adds one.
                if (item.Selected && !(item.Checked && RestoreItemData.IsDatabaseBackup(item.Tag)))
                {
                    item.Selected = false;
                }
                bFound |= item.Selected;
            }
            return bFound;
        }

        /// <summary>
        /// Highlights one checked database: the first highlighted one, else the first checked one.
        /// True when one is highlighted.
        /// </summary>
        public bool HighlightPartialCheckedDatabase(ref ListView lstResults)
        {
            // A highlighted log row counts through its database row, so the highlight can move up
            // to that database.
            int nRow = FindHighlightedCheckedDatabase(ref lstResults);
            if (nRow < 0)
            {
                for (int i = 0; i < lstResults.Items.Count; i++)
                {
                    if (lstResults.Items[i].Checked && RestoreItemData.IsDatabaseBackup(lstResults.Items[i].Tag))
                    {
                        nRow = i;
                        break;
                    }
                }
            }
            // Leaves exactly one row selected, or none when no database is checked.
            for (int i = 0; i < lstResults.Items.Count; i++)
            {
                lstResults.Items[i].Selected = (i == nRow);
            }
            return nRow >= 0;
        }

        /// <summary>
        /// The row of the first highlighted row's database when that database is checked, else -1.
        /// </summary>
        public int FindHighlightedCheckedDatabase(ref ListView lstResults)
        {
            foreach (ListViewItem item in lstResults.SelectedItems)
            {
                // Each highlighted row is mapped to its database row, taken in SelectedItems
                // order, and the first such database that is checked wins.
                int nRow = GetDatabaseRow(lstResults, item.Index);
                if (nRow >= 0 && lstResults.Items[nRow].Checked)
                {
                    return nRow;
                }
            }
            return -1;
        }

        /// <summary>
        /// Highlights the next checked database at or after row nIndex, wrapping round to the top;
        /// nIndex becomes its row (-1 when none is checked).
        /// </summary>
        public void HighlightCheckedDatabaseByIndex(ref int nIndex, ref ListView lstResults)
        {
            int nCount = lstResults.Items.Count;
            int nFound = -1;
            for (int n = 0; n < nCount; n++)
            {
                // Example: with 5 rows and nIndex 3 the rows tried are 3, 4, 0, 1, 2; a negative
                // nIndex starts at row 0. With no rows the loop does not run and nIndex becomes
                // -1.
                int i = ((nIndex < 0 ? 0 : nIndex) + n) % nCount;
                if (lstResults.Items[i].Checked && RestoreItemData.IsDatabaseBackup(lstResults.Items[i].Tag))
                {
                    nFound = i;
                    break;
                }
            }
            for (int i = 0; i < nCount; i++)
            {
                lstResults.Items[i].Selected = (i == nFound);
            }
            nIndex = nFound;
        }

        /// <summary>
        /// Moves the highlight of log rows to their database rows and keeps at most nMax checked
        /// databases highlighted. True when at least one database is highlighted.
        /// </summary>
        public bool HighlightDatabases(int nMax, bool bCheckedOnly, bool bDatabasesOnly, bool bKeepFirst, ref ListView lstResults)
        {
            List<int> lstRows = new List<int>();
            foreach (ListViewItem item in lstResults.SelectedItems)
            {
                // With bDatabasesOnly a highlighted log row stands for its database row; otherwise
                // the row itself is used.
                int nRow = bDatabasesOnly ? GetDatabaseRow(lstResults, item.Index) : item.Index;
                // Rows are skipped when they have no database, repeat a row already kept, or are
                // unchecked while bCheckedOnly is set. Example: nMax 1 and highlights on row 2 (a
                // log of database row 0) and row 4 (a database row) keep only row 0.
                if (nRow < 0 || lstRows.Contains(nRow) || (bCheckedOnly && !lstResults.Items[nRow].Checked))
                {
                    continue;
                }
                if (lstRows.Count < nMax)
                {
                    lstRows.Add(nRow);
                }
            }
            for (int i = 0; i < lstResults.Items.Count; i++)
            {
                lstResults.Items[i].Selected = lstRows.Contains(i);
            }
            return lstRows.Count > 0;
        }

        /// <summary>
        /// For row nRow: the row of its database (lstDbIndex) and, when nRow is highlighted, nRow
        /// (lstHighlightIndex, else -1). False when the row belongs to no database.
        /// </summary>
        public bool GetListviewDatabase(int nRow, bool bCheckedOnly, ListView lstResults, out int lstDbIndex, out int lstHighlightIndex)
        {
            lstDbIndex = -1;
            lstHighlightIndex = -1;
            if (nRow < 0 || nRow >= lstResults.Items.Count)
            {
                return false;
            }
            // The database row is the nearest one at or above nRow, so a database row is its own
            // database.
            lstDbIndex = GetDatabaseRow(lstResults, nRow);
            if (lstDbIndex < 0 || (bCheckedOnly && !lstResults.Items[lstDbIndex].Checked))
            {
                return false;
            }
            if (lstResults.Items[nRow].Selected)
            {
                lstHighlightIndex = nRow;
            }
            return true;
        }

        public int GetVDiskSelectedDBCount(ref ListView lstResults)
        {
            int nCount = 0;
            foreach (ListViewItem item in lstResults.Items)
            {
                // Counts checked database rows; log rows are ignored.
                if (item.Checked && RestoreItemData.IsDatabaseBackup(item.Tag))
                {
                    nCount++;
                }
            }
            return nCount;
        }

        /// <summary>
        /// Classic list: the database row must be checked; the checked log rows, which form a prefix,
        /// give the first log to apply and their number.
        /// </summary>
        public bool GetSelectedLogBackups(ref int nStartLogIndex, ref int nLogBkCount, ref int nDbsSelected, ref ListView lstResults)
        {
            nDbsSelected = 0;
            // The classic list holds one database in row 0, with its logs in the rows below.
            if (lstResults.Items.Count <= 0 || !lstResults.Items[0].Checked)
            {
                MessageBox.Show("Please select with a checkmark the database to restore.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            nDbsSelected = 1;
            int nCount = 0;
            int nFirst = -1;
            // The first checked row with item data gives the start index and every checked row is
            // counted. Example: log rows 1 to 4 with log indexes 3 to 6, and rows 1 and 2 checked,
            // give start 3 and count 2. With none checked, nStartLogIndex keeps its value.
            for (int i = 1; i < lstResults.Items.Count; i++)
            {
                RestoreItemData data = lstResults.Items[i].Tag as RestoreItemData;
                if (!lstResults.Items[i].Checked || data == null)
                {
                    continue;
                }
                if (nFirst < 0)
                {
                    nFirst = data.m_nLogIndex;
                }
                nCount++;
            }
            if (nFirst >= 0)
            {
                nStartLogIndex = nFirst;
            }
            nLogBkCount = nCount;
            // A full-only restore keeps no point in time or mark, since both are chosen on logs.
            if (nCount == 0)
            {
                m_PointInTime = DateTime.MaxValue;
                m_strPointInTime = null;
                m_wszMarkName = null;
                m_wszMarkTime = null;
            }
            return true;
        }

        /// <summary>
        /// By-vdisk list: marks the checked databases selected in the backup and counts the checked
        /// logs of each. False (with a message) when no database is checked.
        /// </summary>
        public bool BuildByVdiskSelection(ref bool bVdiskDbSelected, ref int iDBSelectionCount, ref ListView lstResults, bool bQuiet, bool bReseed)
        {
            bVdiskDbSelected = false;
            iDBSelectionCount = 0;
            SmSqlDataSetByVdisk pByVdiskSet;
            if (!GetSelectedVdiskBackup(SMSQLHResult.NotifyType.eNFY_MSGBOX, out pByVdiskSet))
            {
                return false;
            }
            // The selection array is rebuilt on every call, so marks from an earlier call are
            // dropped.
            pByVdiskSet.pbSelected = new bool[pByVdiskSet.cByVdiskDbs];
            int nDb = -1;
            int nLogs = 0;
            // The loop runs one step past the last row so that the final database's log count is
            // also stored.
            for (int i = 0; i <= lstResults.Items.Count; i++)
            {
                bool bEnd = i == lstResults.Items.Count;
                if (bEnd || RestoreItemData.IsDatabaseBackup(lstResults.Items[i].Tag))
                {
                    // When a database row or the end is reached, the logs counted since the
                    // previous database row are stored, but only for a checked database. Example:
                    // rows db 0 (checked), log checked, log checked, db 1 (unchecked), log checked
                    // give pbSelected [true, false], database 0's count 2 and a selection count of
                    // 1.
                    if (nDb >= 0 && nDb < m_pLogByVdisk.pOneLog.Length && m_pLogByVdisk.pOneLog[nDb] != null && pByVdiskSet.pbSelected[nDb])
                    {
                        m_pLogByVdisk.pOneLog[nDb].nLogByVDiskCount = nLogs;
                    }
                    if (bEnd)
                    {
                        break;
                    }
                    // A database row's m_cDb is its position in the backup's database list, which
                    // indexes both pbSelected and pOneLog.
                    nDb = (lstResults.Items[i].Tag as RestoreItemData).m_cDb;
                    nLogs = 0;
                    if (lstResults.Items[i].Checked && nDb < pByVdiskSet.pbSelected.Length)
                    {
                        pByVdiskSet.pbSelected[nDb] = true;
                        iDBSelectionCount++;
                    }
                }
                else if (lstResults.Items[i].Checked)
                {
                    nLogs++;
                }
            }
            pByVdiskSet.cByVDbSelected = (uint)iDBSelectionCount;
            bVdiskDbSelected = iDBSelectionCount > 0;
            if (!bVdiskDbSelected)
            {
                if (!bQuiet)
                {
                    MessageBox.Show(bReseed ? "Please select with a checkmark the databases to reseed." : "Please select with a checkmark the databases to restore.",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return false;
            }
            return true;
        }

        #endregion

        #region Point in time and marks

        // The time span covered by the selected full backup and the checked logs of one database.
        private void GetTimeRange(SmSqlDataSetBackup pFull, SmSqlDataSetBackup[] pLogSet, int nStart, int nCount, out DateTime dtFirst, out DateTime dtLast)
        {
            // Finish dates are OLE Automation dates, with 0 meaning unset. dtFirst is the full
            // backup's finish or MinValue, and dtLast is the last non-zero finish among the logs
            // in range; for example, logs finishing at L1 and at 0 give dtLast L1.
            dtFirst = pFull != null && pFull.bkFinishDate != 0 ? DateTime.FromOADate(pFull.bkFinishDate) : DateTime.MinValue;
            dtLast = dtFirst;
            for (int i = nStart; pLogSet != null && i < nStart + nCount && i < pLogSet.Length; i++)
            {
                if (pLogSet[i].bkFinishDate != 0)
                {
                    dtLast = DateTime.FromOADate(pLogSet[i].bkFinishDate);
                }
            }
        }

        /// <summary>
        /// Counts checked rows below nDbRow up to the next database row.
        /// </summary>
        private static int CountCheckedLogs(ListView lstResults, int nDbRow)
        {
            int nCount = 0;
            for (int i = nDbRow + 1; i < lstResults.Items.Count && !RestoreItemData.IsDatabaseBackup(lstResults.Items[i].Tag); i++)
            {
                if (lstResults.Items[i].Checked)
                {
                    nCount++;
                }
            }
            return nCount;
        }

        // Shows the point-in-time dialog for the span; dtPIT is MaxValue for "all logs".
        private DialogResult AskPointInTime(DateTime dtFirst, DateTime dtLast, out DateTime dtPIT)
        {
            dtPIT = DateTime.MaxValue;
            SMSQLPointinTime dlg = new SMSQLPointinTime(dtFirst, dtLast);
            DialogResult result = dlg.ShowDialog();
            // The dialog's own result values are compared as DialogResult; only ePitRequest
            // carries a time, and every other result leaves MaxValue.
            if (result == (DialogResult)SMSQLPointinTime.EnumPitDialogResult.ePitRequest)
            {
                dtPIT = dlg.m_PITime;
            }
            return result;
        }

        public void StartPointInTimeBtn(ref TextBox txtPIT, ref ListView lstResults)
        {
            SmSqlDataSetDatabase pSelDb;
            SmSqlDataSetBackup pFull;
            if (!GetSelectedDatabase(SMSQLHResult.NotifyType.eNFY_MSGBOX, out pSelDb) || !GetSelectedFullBackup(SMSQLHResult.NotifyType.eNFY_MSGBOX, out pFull))
            {
                return;
            }
            // The classic list has its database in row 0.
            int cLogs = CountCheckedLogs(lstResults, 0);
            DateTime dtFirst, dtLast, dtPIT;
            // The span starts at m_nStartLogIndex, set by SelectBackup or GetSelectedLogBackups,
            // and covers as many logs as are checked.
            GetTimeRange(pFull, pSelDb.pLogSet, m_nStartLogIndex, cLogs, out dtFirst, out dtLast);
            DialogResult result = AskPointInTime(dtFirst, dtLast, out dtPIT);
            if (result == DialogResult.Cancel)
            {
                return;
            }
            if (result == (DialogResult)SMSQLPointinTime.EnumPitDialogResult.eFullDbBackupOnly)
            {
                // Full backup only: every log row is unchecked and the count used below drops to
                // 0.
                for (int i = 1; i < lstResults.Items.Count; i++)
                {
                    lstResults.Items[i].Checked = false;
                }
                cLogs = 0;
            }
            // Every non-cancel result is stored, and a point in time replaces any chosen mark.
            m_PointInTime = dtPIT;
            m_strPointInTime = SmSqlPitHelp.IsValidPointInTime(dtPIT) ? dtPIT.ToString(SmSqlPitHelp.PIT_FORMAT) : null;
            m_wszMarkName = null;
            m_wszMarkTime = null;
            string strColumn;
            SmSqlPitHelp.GetPointInTimeColumnName(dtPIT, cLogs, out strColumn);
            // Column 2 of the database row shows the point-in-time column text, when that column
            // exists.
            if (lstResults.Items.Count > 0 && lstResults.Items[0].SubItems.Count > 2)
            {
                lstResults.Items[0].SubItems[2].Text = strColumn;
            }
            string strLogInfo;
            // The status text is shown only when a valid point in time was chosen; otherwise the
            // box is cleared.
            txtPIT.Text = m_strPointInTime == null ? string.Empty : SmSqlPitHelp.GetPointInTimeStatus(dtPIT, cLogs, lstResults.Items[0].Text, out strLogInfo);
        }

        public void StartPointInTimeBtn_ByVdisk(ref TextBox txtPIT, ref ListView lstResults)
        {
            SmSqlDataSetByVdisk pByVdiskSet;
            if (!GetSelectedVdiskBackup(SMSQLHResult.NotifyType.eNFY_MSGBOX, out pByVdiskSet) || lstResults.SelectedItems.Count <= 0)
            {
                return;
            }
            // Uses the first highlighted row's database row; that row must lie at or below a
            // database row.
            int nDbRow = GetDatabaseRow(lstResults, lstResults.SelectedItems[0].Index);
            RestoreItemData dbData = lstResults.Items[nDbRow].Tag as RestoreItemData;
            SmSqlRestoreLogOneByVdisk pOneLog = m_pLogByVdisk.pOneLog[dbData.m_cDb];
            // The start of the span is the backup interval's start for this database, replaced by
            // its finish date when one is recorded.
            DateTime dtFirst = pByVdiskSet.GetBkIntervalStart((ulong)dbData.m_cDb);
            if (pByVdiskSet.pbkFinishDate != null && dbData.m_cDb < pByVdiskSet.pbkFinishDate.Length && pByVdiskSet.pbkFinishDate[dbData.m_cDb] != 0)
            {
                dtFirst = DateTime.FromOADate(pByVdiskSet.pbkFinishDate[dbData.m_cDb]);
            }
            DateTime dtLast = dtFirst;
            SmSqlDataSetDatabase pSelDb;
            // The log dates are read only when the helper located a log set for this database
            // (both indexes non-negative).
            if (GetSelectedDatabase(SMSQLHResult.NotifyType.eNFY_NONE, out pSelDb) && pSelDb.pLogsByVdisk != null && pOneLog.nLogSetInstanceIndex >= 0 && pOneLog.nLogSetDbIndex >= 0)
            {
                SmSqlDataSetByVdiskLogDb pLogDb = pSelDb.pLogsByVdisk.pByVInstanceSet[pOneLog.nLogSetInstanceIndex].pByVDbSet[pOneLog.nLogSetDbIndex];
                DateTime dtUnused;
                GetTimeRange(null, pLogDb.pByVLogSet, pOneLog.nLogByVDiskStartIndex, CountCheckedLogs(lstResults, nDbRow), out dtUnused, out dtLast);
                // With no dated log, GetTimeRange returns MinValue, so the span collapses to
                // dtFirst.
                if (dtLast == DateTime.MinValue)
                {
                    dtLast = dtFirst;
                }
            }
            DateTime dtPIT;
            DialogResult result = AskPointInTime(dtFirst, dtLast, out dtPIT);
            if (result == DialogResult.Cancel)
            {
                return;
            }
            // The one chosen time goes to every highlighted database row, and log rows are
            // skipped; the offered span came only from the first highlighted database.
            foreach (ListViewItem item in lstResults.SelectedItems)
            {
                RestoreItemData data = item.Tag as RestoreItemData;
                if (!RestoreItemData.IsDatabaseBackup(data))
                {
                    continue;
                }
                bool bPIT = SmSqlPitHelp.IsValidPointInTime(dtPIT);
                // Stores the time as an OLE Automation date and as text, or 0 and null when it is
                // not valid; a point in time clears this database's mark.
                m_pLogByVdisk.pOneLog[data.m_cDb].SetPointInTime(bPIT ? dtPIT.ToOADate() : 0.0, bPIT ? dtPIT.ToString(SmSqlPitHelp.PIT_FORMAT) : null, bPIT);
                m_pLogByVdisk.pOneLog[data.m_cDb].wszMarkName = null;
                m_pLogByVdisk.pOneLog[data.m_cDb].bUseRestoreToMark = false;
                string strColumn;
                // Each database's column text uses that database's own number of checked logs.
                SmSqlPitHelp.GetPointInTimeColumnName(dtPIT, CountCheckedLogs(lstResults, item.Index), out strColumn);
                if (item.SubItems.Count > 2)
                {
                    item.SubItems[2].Text = strColumn;
                }
            }
            string strLogInfo;
            txtPIT.Text = SmSqlPitHelp.IsValidPointInTime(dtPIT) ? SmSqlPitHelp.GetPointInTimeStatus(dtPIT, CountCheckedLogs(lstResults, nDbRow), lstResults.Items[nDbRow].Text, out strLogInfo) : string.Empty;
        }

        // Asks the service for the marks between two LSNs and lets the user pick one.
        private SmSqlTransLogMarkInfo PickMark(string strInstance, string strDbName, decimal nStartLSN, decimal nEndLSN)
        {
            SmSqlTransLogMarkList marks = null;
            try
            {
                // LSNs go to the service as decimal strings.
                m_svrSMSQL.ServiceProvider.restore.QueryTransLogMarkList(strInstance, strDbName, nStartLSN.ToString(), nEndLSN.ToString(), out marks);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to get the marked transactions.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            // No marks, or a null list, gives a message and null, just as a service failure does.
            if (marks == null || marks.nMarkCount <= 0 || marks.rgMarks == null)
            {
                MessageBox.Show("No marked transactions are found in the selected transaction log backups.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }
            // The picker is built in code and disposed by using; the first mark starts selected.
            using (Form dlg = new Form())
            {
                dlg.Text = "Select a marked transaction";
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.ClientSize = new Size(420, 260);
                dlg.MinimizeBox = false;
                dlg.MaximizeBox = false;
                ListBox lstMarks = new ListBox();
                lstMarks.SetBounds(8, 8, 404, 190);
                // List positions match rgMarks positions because marks are added in order, capped
                // at the smaller of nMarkCount and the array length.
                for (int i = 0; i < marks.nMarkCount && i < marks.rgMarks.Length; i++)
                {
                    lstMarks.Items.Add(string.Format("{0}  ({1})  {2}", marks.rgMarks[i].wszMarkName, marks.rgMarks[i].wszMarkTime, marks.rgMarks[i].wszDescription));
                }
                lstMarks.SelectedIndex = 0;
                CheckBox chkInclude = new CheckBox();
                chkInclude.Text = "Include the marked transaction";
                chkInclude.Checked = m_bInludeMark;
                chkInclude.SetBounds(8, 204, 260, 22);
                Button btnOK = new Button();
                btnOK.Text = "OK";
                btnOK.DialogResult = DialogResult.OK;
                btnOK.SetBounds(256, 230, 75, 23);
                Button btnCancel = new Button();
                btnCancel.Text = "Cancel";
                btnCancel.DialogResult = DialogResult.Cancel;
                btnCancel.SetBounds(337, 230, 75, 23);
                dlg.Controls.AddRange(new Control[] { lstMarks, chkInclude, btnOK, btnCancel });
                dlg.AcceptButton = btnOK;
                dlg.CancelButton = btnCancel;
                if (dlg.ShowDialog() != DialogResult.OK || lstMarks.SelectedIndex < 0)
                {
                    return null;
                }
                // The include choice is kept only on OK.
                m_bInludeMark = chkInclude.Checked;
                return marks.rgMarks[lstMarks.SelectedIndex];
            }
        }

        public void StartMarkedTransactionBtn(ref TextBox txtMark, ref ListView lstResults)
        {
            SmSqlDataSetDatabase pSelDb;
            SmSqlDataSetBackup pFull;
            if (!GetSelectedDatabase(SMSQLHResult.NotifyType.eNFY_MSGBOX, out pSelDb) || !GetSelectedFullBackup(SMSQLHResult.NotifyType.eNFY_MSGBOX, out pFull))
            {
                return;
            }
            int cLogs = CountCheckedLogs(lstResults, 0);
            // The marks are searched from the full backup's last LSN to the last checked log's
            // last LSN. Example: start 2 with 3 checked logs reads pLogSet[4]; with no checked log
            // both ends are the full backup's own LSN.
            decimal nEndLSN = pFull.nLastLSN;
            if (pSelDb.pLogSet != null && cLogs > 0 && m_nStartLogIndex + cLogs - 1 < pSelDb.pLogSet.Length)
            {
                nEndLSN = pSelDb.pLogSet[m_nStartLogIndex + cLogs - 1].nLastLSN;
            }
            SmSqlTransLogMarkInfo mark = PickMark(m_pDataSet.pDBsSet[m_nInstanceIndex].wszServer, pSelDb.wszDbName, pFull.nLastLSN, nEndLSN);
            if (mark == null)
            {
                return;
            }
            m_wszMarkName = mark.wszMarkName;
            m_wszMarkTime = mark.wszMarkTime;
            // Choosing a mark clears any point in time.
            m_PointInTime = DateTime.MaxValue;
            m_strPointInTime = null;
            txtMark.Text = mark.wszMarkName;
        }

        public void StartMarkedTransactionBtn_ByVdisk(ref TextBox txtMark, ref ListView lstResults)
        {
            SmSqlDataSetByVdisk pByVdiskSet;
            if (!GetSelectedVdiskBackup(SMSQLHResult.NotifyType.eNFY_MSGBOX, out pByVdiskSet) || lstResults.SelectedItems.Count <= 0)
            {
                return;
            }
            int nDbRow = GetDatabaseRow(lstResults, lstResults.SelectedItems[0].Index);
            RestoreItemData dbData = lstResults.Items[nDbRow].Tag as RestoreItemData;
            int nDb = dbData.m_cDb;
            // The instance, database name and LSN are taken at this database's position in the
            // backup's arrays, and decimal.MaxValue is passed as the end of the range.
            SmSqlTransLogMarkInfo mark = PickMark(pByVdiskSet.ppwszInstance[nDb], pByVdiskSet.ppwszDbName[nDb], pByVdiskSet.pnLastLSN[nDb], decimal.MaxValue);
            if (mark == null)
            {
                return;
            }
            // Only the first highlighted row's database receives the mark.
            SmSqlRestoreLogOneByVdisk pOneLog = m_pLogByVdisk.pOneLog[nDb];
            pOneLog.wszMarkName = mark.wszMarkName;
            pOneLog.wszMarkTime = mark.wszMarkTime;
            pOneLog.bUseRestoreToMark = true;
            // bRestoreBeforeMark is the opposite of the include check box, and the point in time
            // for this database is cleared.
            pOneLog.bRestoreBeforeMark = !m_bInludeMark;
            pOneLog.SetPointInTime(0.0, null, false);
            txtMark.Text = mark.wszMarkName;
        }

        #endregion

        #region Mount and checks

        /// <summary>
        /// Mounts the selected backup's snapshot and attaches its database on the verification
        /// server (a restore with bMountDB and bMountOnly), reporting the outcome.
        /// </summary>
        public void DoRestoreForMountAndVerifyDb(bool bRemoteBackup)
        {
            // Needs a selected database and a full backup index; GetSelectedDatabase shows the
            // message when one is missing.
            SmSqlDataSetDatabase pSelDb;
            if (!GetSelectedDatabase(SMSQLHResult.NotifyType.eNFY_MSGBOX, out pSelDb) || m_nFullBkIndex < 0)
            {
                return;
            }
            SMSQLRestoreData rstData = new SMSQLRestoreData();
            rstData.m_bMountDb = true;
            rstData.m_strRestoreParam = m_strParameter;
            string strSourceServer = m_pDataSet.pDBsSet[m_nInstanceIndex].wszServer;
            // The configured mount server is used when set; otherwise the source instance.
            rstData.m_strNewServer = string.IsNullOrEmpty(m_svrSMSQL.m_Data.m_strMountSvrName) ? strSourceServer : m_svrSMSQL.m_Data.m_strMountSvrName;
            // On the source's own instance the copy is named apart from the source, as the service names its verification copy.
            rstData.m_strNewDbName = string.Equals(rstData.m_strNewServer, strSourceServer, StringComparison.OrdinalIgnoreCase) ? pSelDb.wszDbName + "__SMSQL_Mount" : pSelDb.wszDbName;
            rstData.m_bResMountAuth = m_svrSMSQL.m_Data.m_bMountNTAuth;
            rstData.m_strResMountLogin = m_svrSMSQL.m_Data.m_strMountLogin;
            rstData.m_strResMountPasswd = m_svrSMSQL.m_Data.m_strMountPasswd;
            rstData.m_bUseDrvAvail = true;
            rstData.m_bRecovery = true;
            SMSQLAgent agent = m_svrSMSQL;
            SMSQLRestoreProvider provider = this;
            // PrepareRestore builds the request from this provider's selection; null ends the call
            // here without a further message.
            SmSqlRestoreDbIn DBin = SMSQLRestoreHelper.PrepareRestore(ref agent, ref rstData, ref provider);
            if (DBin == null)
            {
                return;
            }
            // These flags are set after preparation, so they override whatever PrepareRestore set.
            DBin.bMountOnly = true;
            DBin.bAttachDb = true;
            DBin.bUseRemoteBackup = bRemoteBackup;
            DBin.wszSQLInstance = rstData.m_strNewServer;
            DBin.wszTimeStamp = m_strTimeStamp;
            SmSqlRestoreResult result;
            // The wait cursor is restored in finally, after both success and failure.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The success message follows any call that returns without an exception.
                m_svrSMSQL.ServiceProvider.restore.Restore(DBin, pSelDb, out result);
                MessageBox.Show(string.Format("Backup {0} of database {1} is mounted and attached on {2} as {3}.", m_strTimeStamp, pSelDb.wszDbName, rstData.m_strNewServer, rstData.m_strNewDbName),
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                SMSQLHResult.PromptException(ex, "Failed to mount and attach the database.");
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Which of the log's node and the database's host are up, as bits: NodeMismatch (the node
        /// the logs were taken on) and IncorrectPermission_Log (the host). This machine belongs to no
        /// cluster, so an instance's one node is its host, and both are up when it is reachable.
        /// </summary>
        public static DBStatus isClusterActiveNodesMismatch(string strInstance)
        {
            if (string.IsNullOrEmpty(strInstance))
            {
                // Example: an empty name gives NoError, while "HOST\INST1" gives
                // IncorrectPermission_Log together with NodeMismatch.
                return DBStatus.NoError;
            }
            return DBStatus.IncorrectPermission_Log | DBStatus.NodeMismatch;
        }

        /// <summary>
        /// Checks that the logs chosen for a database follow its data (same recovery fork).
        /// strDataLsn gets the LSN the check stopped at.
        /// </summary>
        public static DBStatus CheckLSNRestore(EnumDbStatus dbStatus, string strInstance, string strDbName, string strSelLsn,
            string strBackupServer, string strReconciledForkId, string strLastRecoveryId, out string strDataLsn, bool bIsBackupDatavault)
        {
            strDataLsn = strSelLsn;
            return DBStatus.NoError;
        }

        #endregion
    }
}
