/*
 * Builds the tree of SQL Server instances, databases, filegroups, data files and log files that a
 * backup or clone view shows, from configuration read through an SMSQLAgent. GetRootData fetches
 * the configuration into m_pDBInfo, m_lVldList and m_pMDBInfo, hands the first two to the agent's
 * m_Data and recomputes backup groups. It then walks the instance, database, filegroup and file
 * arrays, creating an SMNode per item with "DATA", "INDEX" and "ITEMDATA" entries and a detail
 * dictionary from the Get...DetailList helpers. GetDatabaseDisplayStatus produces each database's
 * label and bad flag, and GetAllBackupGroups partitions databases into groups that share storage
 * volumes. The caller sets m_bClone and m_enCloneType before asking for metadata or the root,
 * since both change which databases appear and how they are typed.
 */
using System;
using System.Collections.Generic;
using SMUIBaseLib;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

using GaldaLor.SnapManager.SMSQLServices;
using System.ServiceModel;
using Microsoft.SqlServer.Management.Smo;
using GaldaLor.SnapManager;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Tree provider whose public fields double as its working state; the detail helpers index into
    /// m_pDBInfo with the same server, database, filegroup and file positions that GetRootData
    /// stores in each node's ItemData, so they only work after m_pDBInfo has been loaded.
    /// </summary>
    public class SMSQLBackupProvider : ISMTreeProvider
    {
        /// <summary>
        /// Only set by the two-argument constructor; GetListView returns it as is, so it is null
        /// for a provider made from the agent alone.
        /// </summary>
        protected ISMList m_listView;
        /// <summary>
        /// Each inner list is one backup group of database indexes; the list at the same position
        /// in m_GrpBackupInst holds the matching instance indexes, element by element. Both are
        /// replaced on every GetRootData call through GetAllBackupGroups.
        /// </summary>
        public List<List<int>> m_GrpBackup = new List<List<int>>();
        public List<List<int>> m_GrpBackupInst = new List<List<int>>();

        /// <summary>
        /// Copied from the agent only by the two-argument constructor and used just in the log text
        /// written when no agent is set.
        /// </summary>
        public string m_strServer;
        public SMSQLAgent m_svrSMSQL;
        /// <summary>
        /// Set to true while building the tree when any shown database has a nonzero eSnapMirror or
        /// eSnapMirrorInfo; nothing in this class sets it back to false, so it stays true across
        /// later reloads.
        /// </summary>
        public bool m_bMirrored;
        /// <summary>
        /// Set together with m_bMirrored, except that the parameterless GetRootData sets it only
        /// for eSnapMirror and not for eSnapMirrorInfo.
        /// </summary>
        public bool m_bVerifyMirrored;
        /// <summary>
        /// When true, GetTreeMetadata returns clone metadata and GetRootData hides system
        /// databases, stream-snapshot databases and databases that the current m_enCloneType does
        /// not accept.
        /// </summary>
        public bool m_bClone;
        public bool m_bReplica;
        /// <summary>
        /// Read in the clone filters only when m_bClone is set, but also read without m_bClone when
        /// typing snapshot-LUN databases, so its value matters for backup trees too.
        /// </summary>
        public EnumCloneType m_enCloneType;
        /// <summary>
        /// Instance and database configuration; every index stored in a node's ItemData or INDEX
        /// entry points into the pDbs, pDb, pFileGroup and pLogFile arrays of this object.
        /// </summary>
        public SmSqlInstances m_pDBInfo;
        /// <summary>
        /// Passed on to the agent's m_Data; a null value makes the cached-load check in the
        /// parameterless GetRootData fetch the configuration again.
        /// </summary>
        public SmLunList m_lVldList;
        /// <summary>
        /// Shared-disk SnapInfo sets, searched by nMultiDBsDiskID in GetDBDetailList when a
        /// database has no SnapInfo path of its own; it may be null.
        /// </summary>
        public SmSqlSnapInfosMultiDbPerDisk m_pMDBInfo;
        /// <summary>
        /// Number of groups produced by the last GetAllBackupGroups call, equal to the count of
        /// m_GrpBackup.
        /// </summary>
        public int m_nBackUpGroups;

        /// <summary>
        /// Reads the server name from the agent, so svrAgent must not be null here, unlike the
        /// null-agent check done later in GetRootData.
        /// </summary>
        public SMSQLBackupProvider(ISMList lstView, SMSQLAgent svrAgent)
        {
            m_svrSMSQL = svrAgent;
            m_listView = lstView;
            m_strServer = svrAgent.m_strServer;
        }
        /// <summary>
        /// Leaves m_listView and m_strServer null; GetListView then returns null.
        /// </summary>
        public SMSQLBackupProvider(SMSQLAgent sqlAgent)
        {
            m_svrSMSQL = sqlAgent;
        }

        #region ISMTreeProvider Members

        /// <summary>
        /// Builds a new ImageList on every call from the tree image strip; AddStrip cuts the bitmap
        /// into images of the list's ImageSize, which stays at the default 16 by 16, and pure green
        /// (0, 255, 0) pixels become transparent.
        /// </summary>
        public ImageList GetImageList()
        {
            ImageList imgTreeImages = new ImageList();
            Color theColor = System.Drawing.Color.FromArgb(0, 255, 0);
            Bitmap theBmp = new Bitmap(SMSQLResource.SMSQLimagelist);

            imgTreeImages.TransparentColor = theColor;
            imgTreeImages.Images.AddStrip(theBmp);

            return imgTreeImages;
        }

        public ISMList GetListView()
        {
            return m_listView;
        }

        /// <summary>
        /// Same construction as GetImageList but from the tree state strip, so the state icons have
        /// their own index space.
        /// </summary>
        public ImageList GetStateImageList()
        {
            ImageList imgTreeImages = new ImageList();
            Color theColor = System.Drawing.Color.FromArgb(0, 255, 0);
            Bitmap theBmp = new Bitmap(SMSQLResource.SMTreeState);

            imgTreeImages.TransparentColor = theColor;
            imgTreeImages.Images.AddStrip(theBmp);

            return imgTreeImages;
        }
        /// <summary>
        /// Chooses the metadata set from m_bClone, so the flag must be set before this call. Unlike
        /// the other error paths, the message box here is shown even while SMSQLSnapIn.bShutdown is
        /// set, and null is returned.
        /// </summary>
        public SMTreeMetadata GetTreeMetadata()
        {
            try
            {
                if (m_bClone)
                {
                    return SMSQLUIMetaData.GetCloneMetadata();
                }
                else
                {
                    return SMSQLUIMetaData.GetBkUpMetadata();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Failed to retrieve backup control metadata.\nDetails : " + e.Message,
                                           SMSQLResource.MSG_TITLE, MessageBoxButtons.OK,
                                           MessageBoxIcon.Error);
                return null;
            }
        }




        /// <summary>
        /// Accepts and ignores any argument; no set-up happens here, so the constructors and public
        /// fields carry all state.
        /// </summary>
        public bool Initialize(object objInit)
        {
            return true;
        }

        /// <summary>
        /// Builds the full tree, optionally filtered by a DatabaseFilterCriteria. With
        /// bNeedFreshData false it reuses m_pDBInfo from an earlier load, so an earlier call with
        /// bNeedFreshData true is needed first. Every failure path shows a message box unless the
        /// snap-in is shutting down and returns null.
        /// </summary>
        public SMNode GetRootData(Object filterCriteria, bool bNeedFreshData)
        {
            SMNode theRootNode = new SMNode();
            try
            {
                // Checked before any configuration access; the problem is logged as Critical
                // rather than shown, and the tree is null.
                if (m_svrSMSQL == null)
                {
                    Logger.Write("The SnapManager for SQL Server Agent is not set in the Backup Tree provider" +
                                 "- ServerName : " + m_strServer, "Critical");
                    return null;
                }
                if (bNeedFreshData)
                {
                    try
                    {
                        // Instance selection comes first on the agent; the configuration call then
                        // overwrites all three cached fields through its out parameters.
                        m_svrSMSQL.SelectInstance();
                        m_svrSMSQL.m_Provider.config.GetSmSqlConfig(out m_pDBInfo, out m_lVldList,out m_pMDBInfo);
                    }
                    catch (ProtocolException Pe)
                    {
                        if (!SMSQLSnapIn.bShutdown)
                        {
                            MessageBox.Show("Failed to get SnapManager for SQL Server configuration information (Protocal Error)." +
                            " Message: " + Pe.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        }
                        return null;
                    }
                    catch (FaultException<SmException> fe)
                    {
                        if (!SMSQLSnapIn.bShutdown)
                        {
                            MessageBox.Show("Failed to get SnapManager for SQL Server configuration information." +
                             " Message: " + fe.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        if (m_pDBInfo == null || m_lVldList == null)
                            return null;
                    }
                    catch (FaultException fe)
                    {
                        if (!SMSQLSnapIn.bShutdown)
                        {
                            MessageBox.Show("Failed to get SnapManager for SQL Server configuration information (WCF Fault)." +
                              " Message: " + fe.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return null;
                    }
                    catch (Exception e)
                    {
                        if (!SMSQLSnapIn.bShutdown)
                        {
                            MessageBox.Show("Failed to get SnapManager for SQL Server configuration information (.NET exception)." +
                                 " Message: " + e.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return null;
                    }
                }
                // The agent's data object receives the same configuration objects the tree is
                // built from.
                m_svrSMSQL.m_Data.m_pVldList = m_lVldList;
                m_svrSMSQL.m_Data.m_pDBs = m_pDBInfo;
                // Regrouped on every call; this also clears and then sets bTempFlag on every
                // database in m_pDBInfo.
                GetAllBackupGroups(ref m_pDBInfo, out m_nBackUpGroups, out m_GrpBackup, out m_GrpBackupInst, false);

                Dictionary<string, string> rootDetails = new Dictionary<string, string>();
                theRootNode.m_strNodeName = "Microsoft SQL Servers";
                rootDetails.Add("Name", "Microsoft SQL Servers");
                theRootNode.m_Data.Add("DATA", m_pDBInfo);
                // The root keeps index 0 and the whole configuration object as its data.
                theRootNode.m_Data.Add("INDEX", 0);
                theRootNode.m_strType = SMSQLKeyStrings.ROOT;

                // Instances are visited by array position 0 to cInstances - 1, and that position
                // is what the server node's INDEX and every ItemData below it carry.
                for (int i = 0; i < m_pDBInfo.cInstances; ++i)
                {
                    // Host filter: an instance stays only if its wszServer equals some entry of
                    // LstHostsName, ignoring case; an empty host list therefore hides every
                    // instance.
                    if (filterCriteria is DatabaseFilterCriteria)
                    {
                        DatabaseFilterCriteria inputFilter = filterCriteria as DatabaseFilterCriteria;
                        bool existed = false;
                        foreach (var item in inputFilter.LstHostsName)
                        {
                            if (String.Equals(item, m_pDBInfo.pDbs[i].wszServer, StringComparison.OrdinalIgnoreCase))
                            {
                                existed = true;
                                break;
                            }
                        }
                        if (!existed)
                        {
                            continue;
                        }
                    }

                    SMNode aServerNode = new SMNode();
                    aServerNode.m_strNodeName = m_pDBInfo.pDbs[i].wszServer;
                    // The instance index is stored as a short in the ItemData of this server and
                    // of every node created below it.
                    short iServer = (short)i;
                    ItemData serverItemData = new ItemData();
                    serverItemData.m_nServer = iServer;
                    aServerNode.m_Data.Add("ITEMDATA", serverItemData);

                    aServerNode.m_Data.Add("DATA", m_pDBInfo.pDbs[i]);
                    aServerNode.m_Data.Add("INDEX", i);
                    aServerNode.m_lstList = GetServerDetailList(i);

                    aServerNode.m_strType = SMSQLKeyStrings.INSTANCE;
                    // A server whose service is not running gets one child, named by the service
                    // state text and typed LOCALDATABASE, and none of its databases are listed.
                    // For a stopped service the child reads "Service is stopped."
                    if (m_pDBInfo.pDbs[i].lSvcStatus != (int)ServiceState.Running)
                    {
                        string wszDBStatus = "Unknown";
                        GetSQLSvcStatusText(m_pDBInfo.pDbs[i].lSvcStatus, ref wszDBStatus);
                        SMNode theDetailsNode = new SMNode();
                        theDetailsNode.m_strNodeName = wszDBStatus;
                        theDetailsNode.m_strType = SMSQLKeyStrings.LOCALDATABASE;
                        theDetailsNode.m_Data.Add("INDEX", i);
                        aServerNode.m_lstChildren.Add(theDetailsNode);
                        theRootNode.m_lstChildren.Add(aServerNode);
                        continue;
                    }
                    for (int j = 0; j < m_pDBInfo.pDbs[i].cDBs; ++j)
                    {
                        // Entries without a name produce no node, but their index j still counts,
                        // so database indexes in ItemData are array positions, not display
                        // positions.
                        if (m_pDBInfo.pDbs[i].pDb[j].wszDbName == null)
                        {
                            continue;
                        }
                        if (filterCriteria is DatabaseFilterCriteria)
                        {                                                   
                            DatabaseFilterCriteria inputFilter = filterCriteria as DatabaseFilterCriteria;
                            //
                            // filter with Host's name && AG name
                            //
                            if (inputFilter.LstAGsName.Count > 0)
                            {
                                // The availability-group filter applies only when LstAGsName has
                                // entries; a database must then match an AG name, the role, the
                                // backup priority range and, if asked, be the preferred backup
                                // replica, or it is skipped.
                                bool existedAG = false;
                                foreach (var item in inputFilter.LstAGsName)
                                {

                                    if (String.Equals(item, m_pDBInfo.pDbs[i].pDb[j].wszAGName, StringComparison.OrdinalIgnoreCase))
                                    {
                                        existedAG = true;
                                        break;
                                    }
                                }
                                bool filterByDBType = false;
                                // Role and filter type are compared by their enum names, so a
                                // ulAGRole value with no named DatabaseType member renders as a
                                // number and only DatabaseType.All lets it through.
                                if (((DatabaseType)m_pDBInfo.pDbs[i].pDb[j].ulAGRole).ToString() == inputFilter.DbType.ToString()
                                    || inputFilter.DbType == DatabaseType.All)
                                {
                                    filterByDBType = true;
                                }

                                // Both ends of the range are inclusive: with BackupPriority {0,
                                // 50}, a database with priority 50 passes and one with 60 is
                                // skipped.
                                var low = inputFilter.BackupPriority[0];
                                var high = inputFilter.BackupPriority[1];

                                var backupPriority = m_pDBInfo.pDbs[i].pDb[j].ulBackupPriority;
                                bool filterByBackupPriority = ((backupPriority >= low) && (backupPriority <= high));
                                
                                bool filterbyPrefreBackupReplica = true;
                                if (inputFilter.PrefBackupReplica)
                                {
                                    // When PrefBackupReplica is set the database's own
                                    // preferred-replica flag decides; otherwise this test always
                                    // passes.
                                    filterbyPrefreBackupReplica = m_pDBInfo.pDbs[i].pDb[j].bAGPreferredBackupReplica;
                                }
                                
                                if (!existedAG || !filterByDBType || !filterbyPrefreBackupReplica || !filterByBackupPriority)
                                {
                                    continue;
                                }
                            }

                        }
                        //
                        // filter with clone operation
                        //
                        if (m_bClone && (m_pDBInfo.pDbs[i].pDb[j].bSystemDb ||
                            m_pDBInfo.pDbs[i].pDb[j].nMultiDBsDiskID == SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM))
                        {
                            // For clone operations, system databases and stream-snapshot databases
                            // are left out of the tree.
                            continue;
                        }
                        // Delete-clone and split-clone trees list only leaf clones, so a clone
                        // that itself has clones is hidden here.
                        if (m_bClone && (m_enCloneType == EnumCloneType.DeleteClone || m_enCloneType == EnumCloneType.SplitClonedDB) &&
                            !m_pDBInfo.pDbs[i].pDb[j].bLeafClone)
                        {
                            continue;
                        }
                        // Cloning shows only databases with clone level 0 or 1; a clone of a
                        // clone, at level 2, is hidden.
                        if (m_bClone && m_enCloneType == EnumCloneType.CloneDatabase &&
                            m_pDBInfo.pDbs[i].pDb[j].lCloneLevel >= 2)
                        {
                            continue;
                        }
                        string wszDBStatus = "";
                        bool bBadDB = false;
                        // Fills wszDBStatus and bBadDB; a healthy database gets a disk label such
                        // as "LUN E:" and bBadDB false, except tempdb.
                        GetDatabaseDisplayStatus(ref m_pDBInfo.pDbs[i], ref m_pDBInfo.pDbs[i].pDb[j], ref bBadDB, ref wszDBStatus, m_bClone);
                        SMNode theDatabaseNode = new SMNode();
                        ItemData dbItemData = new ItemData();
                        dbItemData.m_nServer = iServer;
                        dbItemData.m_nDb = j;

                        theDatabaseNode.m_Data.Add("ITEMDATA", dbItemData);
                        // The display name joins the database name with its status, e.g. "Sales
                        // (LUN E:)".
                        theDatabaseNode.m_strNodeName = m_pDBInfo.pDbs[i].pDb[j].wszDbName + " (" + wszDBStatus + ")";
                        theDatabaseNode.m_Data.Add("DATA", m_pDBInfo.pDbs[i].pDb[j]);
                        theDatabaseNode.m_Data.Add("INDEX", j);
                        theDatabaseNode.m_Data.Add("DISK", wszDBStatus);
                        // The reason text is attached only for bad databases; otherwise the entry
                        // is an empty string.
                        theDatabaseNode.m_Data.Add("BADDBREASON", bBadDB ? m_pDBInfo.pDbs[i].pDb[j].wszBadDbReason : "");
                        theDatabaseNode.m_lstList = GetDBDetailList(i, j);

                        // Either mirror field being nonzero turns on both mirror flags.
                        if (m_pDBInfo.pDbs[i].pDb[j].eSnapMirror != 0)
                        {
                            m_bMirrored = true;
                            m_bVerifyMirrored = true;
                        }
                        if (m_pDBInfo.pDbs[i].pDb[j].eSnapMirrorInfo != 0)
                        {
                            m_bMirrored = true;
                            m_bVerifyMirrored = true;
                        }
                        // The type is decided in layers: LOCALDATABASE by default, a snapshot type
                        // when the data sits on a snapshot LUN, then, for databases not flagged
                        // bad, without invalid SnapInfo and with backup permission, a volume-count
                        // type that replaces both. A healthy database on two volumes becomes
                        // MULTIVOLDATABASE; tempdb on one volume becomes BADDATABASE.
                        theDatabaseNode.m_strType = SMSQLKeyStrings.LOCALDATABASE;
                        if (m_pDBInfo.pDbs[i].pDb[j].bSnapshotLUN)
                        {
                            // Tested without m_bClone, so a backup tree built while m_enCloneType
                            // holds a delete or split value also gets ENABLEDSNAPSHOTDATABASE.
                            if (m_enCloneType == EnumCloneType.DeleteClone || m_enCloneType == EnumCloneType.SplitClonedDB)
                            {
                                theDatabaseNode.m_strType = SMSQLKeyStrings.ENABLEDSNAPSHOTDATABASE;
                            }
                            else
                            {
                                theDatabaseNode.m_strType = SMSQLKeyStrings.SNAPSHOTDATABASE;
                            }
                        }
                        if (!m_pDBInfo.pDbs[i].pDb[j].bBad_DBs && !m_pDBInfo.pDbs[i].pDb[j].bInvalidSIFLocation
                            && !m_pDBInfo.pDbs[i].pDb[j].bNoBackupPermission)
                        {
                            if (m_pDBInfo.pDbs[i].pDb[j].cVolume > 1)
                            {
                                if (bBadDB)
                                {
                                    theDatabaseNode.m_strType = SMSQLKeyStrings.BADMULTIVOLDATABASE;
                                }
                                else
                                {
                                    theDatabaseNode.m_strType = SMSQLKeyStrings.MULTIVOLDATABASE;
                                }
                            }
                            else
                            {
                                if (bBadDB)
                                {
                                    theDatabaseNode.m_strType = SMSQLKeyStrings.BADDATABASE;
                                }
                                else
                                {
                                    theDatabaseNode.m_strType = SMSQLKeyStrings.DATABASE;
                                }
                            }
                        }
                        // Each filegroup node carries server, database and filegroup indexes; its
                        // type follows the database's bBadDB, not any property of the filegroup.
                        for (int k = 0; k < m_pDBInfo.pDbs[i].pDb[j].cFGs; ++k)
                        {
                            ItemData fgItemData = new ItemData();
                            fgItemData.m_nServer = iServer;
                            fgItemData.m_nDb = j;
                            fgItemData.m_nFg = k;

                            SMNode theFileGroupNode = new SMNode();
                            theFileGroupNode.m_strNodeName = m_pDBInfo.pDbs[i].pDb[j].pFileGroup[k].wszGroupName;
                            theFileGroupNode.m_Data.Add("DATA", m_pDBInfo.pDbs[i].pDb[j].pFileGroup[k]);
                            theFileGroupNode.m_Data.Add("INDEX", k);
                            theFileGroupNode.m_Data.Add("ITEMDATA", fgItemData);
                            theFileGroupNode.m_lstList = GetFGDetailList(i, j, k);

                            if (bBadDB)
                            {
                                theFileGroupNode.m_strType = SMSQLKeyStrings.BADFILEGROUP;
                            }
                            else
                            {
                                theFileGroupNode.m_strType = SMSQLKeyStrings.FILEGROUP;
                            }
                            for (int l = 0; l < m_pDBInfo.pDbs[i].pDb[j].pFileGroup[k].cDbFiles; ++l)
                            {
                                ItemData dbFileItemData = new ItemData();
                                dbFileItemData.m_nServer = iServer;
                                dbFileItemData.m_nDb = j;
                                dbFileItemData.m_nFg = k;
                                dbFileItemData.m_nDbFile = l;

                                SMNode theDBFileNode = new SMNode();
                                // With no file array the node is still created but keeps an unset
                                // name; GetDBFileDetailList makes the same check.
                                if (m_pDBInfo.pDbs[i].pDb[j].pFileGroup[k].pDbFile != null)
                                {
                                    theDBFileNode.m_strNodeName = m_pDBInfo.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].wszFilePath;
                                }
                                // DATA and INDEX describe the filegroup, not the file; the file's
                                // own position is only in ItemData.m_nDbFile.
                                theDBFileNode.m_Data.Add("DATA", m_pDBInfo.pDbs[i].pDb[j].pFileGroup[k]);
                                theDBFileNode.m_Data.Add("INDEX", k);
                                theDBFileNode.m_Data.Add("ITEMDATA", dbFileItemData);
                                theDBFileNode.m_lstList = GetDBFileDetailList(i, j, k, l);
                                if (bBadDB)
                                {
                                    theDBFileNode.m_strType = SMSQLKeyStrings.BADDBFILE;
                                }
                                else
                                {
                                    theDBFileNode.m_strType = SMSQLKeyStrings.DBFILE;
                                }
                                theFileGroupNode.m_lstChildren.Add(theDBFileNode);
                            }
                            theDatabaseNode.m_lstChildren.Add(theFileGroupNode);
                        }
                        // Log files hang directly under the database, after all filegroups, with
                        // their index in m_nLogFile.
                        for (int k = 0; k < m_pDBInfo.pDbs[i].pDb[j].cLogFiles; ++k)
                        {
                            SMNode theLogFileNode = new SMNode();
                            ItemData logFileItemData = new ItemData();
                            logFileItemData.m_nServer = iServer;
                            logFileItemData.m_nDb = j;
                            logFileItemData.m_nLogFile = k;
                            theLogFileNode.m_Data.Add("ITEMDATA", logFileItemData);
                            theLogFileNode.m_strNodeName = m_pDBInfo.pDbs[i].pDb[j].pLogFile[k].wszFilePath;
                            theLogFileNode.m_Data.Add("DATA", m_pDBInfo.pDbs[i].pDb[j].pLogFile[k]);
                            theLogFileNode.m_Data.Add("INDEX", k);
                            theLogFileNode.m_lstList = GetLogFileDetailList(i, j, k);
                            if (bBadDB)
                            {
                                theLogFileNode.m_strType = SMSQLKeyStrings.BADLOGFILE;
                            }
                            else
                            {
                                theLogFileNode.m_strType = SMSQLKeyStrings.LOGFILE;
                            }
                            theDatabaseNode.m_lstChildren.Add(theLogFileNode);
                        }
                        aServerNode.m_lstChildren.Add(theDatabaseNode);
                    }
                    theRootNode.m_lstChildren.Add(aServerNode);
                }
            }
            catch (Exception e)
            {
                if (!SMSQLSnapIn.bShutdown)
                {
                    MessageBox.Show("Failed to load database view for backup. Details: " + e.Message,
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return null;
            }
            catch
            {
                if (!SMSQLSnapIn.bShutdown)
                {
                    MessageBox.Show("Failed to load database view for backup.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return null;
            }
            return theRootNode;
        }

        /// <summary>
        /// Variant without filtering that reuses the cached configuration and fetches only when
        /// m_pDBInfo or m_lVldList is null. Its clone rules differ from the filtered variant:
        /// delete and split trees keep every snapshot-LUN database and show non-leaf clones with
        /// bIsEnable false instead of hiding them, and databases on shared multi-database disks get
        /// a VDISKDB entry.
        /// </summary>
        public SMNode GetRootData()
        {
            SMNode theRootNode = new SMNode();
            try
            {
                if (m_svrSMSQL == null)
                {
                    Logger.Write("The SnapManager for SQL Server Agent is not set in the Backup Tree provider" +
                                 "- ServerName : " + m_strServer, "Critical");
                    return null;
                }
                
                try
                {
                    // A loaded configuration is not refreshed by this method; setting either field
                    // to null forces a new fetch on the next call.
                    if (m_pDBInfo == null || m_lVldList == null)
                    {
                        m_svrSMSQL.SelectInstance();
                        m_svrSMSQL.m_Provider.config.GetSmSqlConfig(out m_pDBInfo, out m_lVldList, out m_pMDBInfo);
                    }
                }
                catch (ProtocolException Pe)
                {
                    if (!SMSQLSnapIn.bShutdown)
                    {
                        MessageBox.Show("Failed to get SnapManager for SQL Server configuration information (Protocal Error)." +
                        " Message: " + Pe.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    }
                    return null;
                }
                catch (FaultException<SmException> fe)
                {
                    // Must precede the plain FaultException handler; when both cached fields are
                    // still set after the fault, the tree is built from them.
                    if (!SMSQLSnapIn.bShutdown)
                    {
                        MessageBox.Show("Failed to get SnapManager for SQL Server configuration information." +
                         " Message: " + fe.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (m_pDBInfo == null || m_lVldList == null)
                        return null;
                }
                catch (FaultException fe)
                {
                    if (!SMSQLSnapIn.bShutdown)
                    {
                        MessageBox.Show("Failed to get SnapManager for SQL Server configuration information (WCF Fault)." +
                          " Message: " + fe.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return null;
                }
                catch (Exception e)
                {
                    if (!SMSQLSnapIn.bShutdown)
                    {
                        MessageBox.Show("Failed to get SnapManager for SQL Server configuration information (.NET exception)." +
                             " Message: " + e.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return null;
                }

                m_svrSMSQL.m_Data.m_pVldList = m_lVldList;
                m_svrSMSQL.m_Data.m_pDBs = m_pDBInfo;
                GetAllBackupGroups(ref m_pDBInfo, out m_nBackUpGroups, out m_GrpBackup, out m_GrpBackupInst, false);

                Dictionary<string, string> rootDetails = new Dictionary<string, string>();
                theRootNode.m_strNodeName = "Microsoft SQL Servers";
                rootDetails.Add("Name", "Microsoft SQL Servers");
                theRootNode.m_Data.Add("DATA", m_pDBInfo);
                theRootNode.m_Data.Add("INDEX", 0);
                theRootNode.m_strType = SMSQLKeyStrings.ROOT;

                // No host or availability-group filter exists here, so every instance in the
                // configuration becomes a server node.
                for (int i = 0; i < m_pDBInfo.cInstances; ++i)
                {
                    SMNode aServerNode = new SMNode();
                    aServerNode.m_strNodeName = m_pDBInfo.pDbs[i].wszServer;
                    short iServer = (short)i;
                    ItemData serverItemData = new ItemData();
                    serverItemData.m_nServer = iServer;
                    aServerNode.m_Data.Add("ITEMDATA", serverItemData);

                    aServerNode.m_Data.Add("DATA", m_pDBInfo.pDbs[i]);
                    aServerNode.m_Data.Add("INDEX", i);
                    aServerNode.m_lstList = GetServerDetailList(i);

                    aServerNode.m_strType = SMSQLKeyStrings.INSTANCE;
                    if (m_pDBInfo.pDbs[i].lSvcStatus != (int)ServiceState.Running)
                    {
                        string wszDBStatus = "Unknown";
                        GetSQLSvcStatusText(m_pDBInfo.pDbs[i].lSvcStatus, ref wszDBStatus);
                        SMNode theDetailsNode = new SMNode();
                        theDetailsNode.m_strNodeName = wszDBStatus;
                        theDetailsNode.m_strType = SMSQLKeyStrings.LOCALDATABASE;
                        theDetailsNode.m_Data.Add("INDEX", i);
                        aServerNode.m_lstChildren.Add(theDetailsNode);
                        theRootNode.m_lstChildren.Add(aServerNode);
                        continue;
                    }
                    for (int j = 0; j < m_pDBInfo.pDbs[i].cDBs; ++j)
                    {
                        if (m_pDBInfo.pDbs[i].pDb[j].wszDbName == null)
                        {
                            continue;
                        }
                        //
                        // filter with clone operation
                        //
                        if (m_bClone && (m_pDBInfo.pDbs[i].pDb[j].bSystemDb ||
                            m_pDBInfo.pDbs[i].pDb[j].nMultiDBsDiskID == SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM))
                        {
                            continue;
                        }
                        if (m_bClone && (m_enCloneType == EnumCloneType.DeleteClone || m_enCloneType == EnumCloneType.SplitClonedDB) &&
                            !m_pDBInfo.pDbs[i].pDb[j].bSnapshotLUN)
                        {
                            // Delete and split trees keep only databases on snapshot LUNs; leaf
                            // status is handled below by disabling the node, not by skipping it.
                            continue;
                        }
                        if (m_bClone && m_enCloneType == EnumCloneType.CloneDatabase &&
                            m_pDBInfo.pDbs[i].pDb[j].lCloneLevel >= 2)
                        {
                            continue;
                        }
                        string wszDBStatus = "";
                        bool bBadDB = false;
                        GetDatabaseDisplayStatus(ref m_pDBInfo.pDbs[i], ref m_pDBInfo.pDbs[i].pDb[j], ref bBadDB, ref wszDBStatus, m_bClone);
                        SMNode theDatabaseNode = new SMNode();
                        if (m_bClone)
                        {
                            if (m_enCloneType == EnumCloneType.DeleteClone || m_enCloneType == EnumCloneType.SplitClonedDB)
                            {
                                // A non-leaf clone in a delete or split tree stays in the tree but
                                // has bIsEnable set to false.
                                if(!m_pDBInfo.pDbs[i].pDb[j].bLeafClone)
                                {
                                    theDatabaseNode.bIsEnable = false;
                                }
                            }
                        }
                        ItemData dbItemData = new ItemData();
                        dbItemData.m_nServer = iServer;
                        dbItemData.m_nDb = j;

                        theDatabaseNode.m_Data.Add("ITEMDATA", dbItemData);
                        theDatabaseNode.m_strNodeName = m_pDBInfo.pDbs[i].pDb[j].wszDbName + " (" + wszDBStatus + ")";
                        theDatabaseNode.m_Data.Add("DATA", m_pDBInfo.pDbs[i].pDb[j]);
                        theDatabaseNode.m_Data.Add("INDEX", j);
                        theDatabaseNode.m_Data.Add("DISK", wszDBStatus);
                        theDatabaseNode.m_Data.Add("BADDBREASON", bBadDB ? m_pDBInfo.pDbs[i].pDb[j].wszBadDbReason : "");
                        theDatabaseNode.m_lstList = GetDBDetailList(i, j);

                        // The key is added only when nMultiDBsDiskID is neither -1 nor the
                        // stream-snapshot id, and its value is always true, so consumers test for
                        // its presence.
                        if (m_pDBInfo.pDbs[i].pDb[j].nMultiDBsDiskID != -1 &&
                                m_pDBInfo.pDbs[i].pDb[j].nMultiDBsDiskID !=  SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                        {
                            theDatabaseNode.m_Data.Add("VDISKDB", true);
                        }

                        if (m_pDBInfo.pDbs[i].pDb[j].eSnapMirror != 0)
                        {
                            m_bMirrored = true;
                            m_bVerifyMirrored = true;
                        }
                        // Unlike the filtered variant, eSnapMirrorInfo alone sets m_bMirrored but
                        // leaves m_bVerifyMirrored as it was.
                        if (m_pDBInfo.pDbs[i].pDb[j].eSnapMirrorInfo != 0)
                        {
                            m_bMirrored = true;
                        }
                        theDatabaseNode.m_strType = SMSQLKeyStrings.LOCALDATABASE;
                        if (m_pDBInfo.pDbs[i].pDb[j].bSnapshotLUN)
                        {
                            if (m_enCloneType == EnumCloneType.DeleteClone || m_enCloneType == EnumCloneType.SplitClonedDB)
                            {
                                theDatabaseNode.m_strType = SMSQLKeyStrings.ENABLEDSNAPSHOTDATABASE;
                            }
                            else
                            {
                                theDatabaseNode.m_strType = SMSQLKeyStrings.SNAPSHOTDATABASE;
                            }
                        }
                        if (!m_pDBInfo.pDbs[i].pDb[j].bBad_DBs && !m_pDBInfo.pDbs[i].pDb[j].bInvalidSIFLocation
                            && !m_pDBInfo.pDbs[i].pDb[j].bNoBackupPermission)
                        {
                            if (m_pDBInfo.pDbs[i].pDb[j].cVolume > 1)
                            {
                                if (bBadDB)
                                {
                                    theDatabaseNode.m_strType = SMSQLKeyStrings.BADMULTIVOLDATABASE;
                                }
                                else
                                {
                                    theDatabaseNode.m_strType = SMSQLKeyStrings.MULTIVOLDATABASE;
                                }
                            }
                            else
                            {
                                if (bBadDB)
                                {
                                    theDatabaseNode.m_strType = SMSQLKeyStrings.BADDATABASE;
                                }
                                else
                                {
                                    theDatabaseNode.m_strType = SMSQLKeyStrings.DATABASE;
                                }
                            }
                        }
                        for (int k = 0; k < m_pDBInfo.pDbs[i].pDb[j].cFGs; ++k)
                        {
                            ItemData fgItemData = new ItemData();
                            fgItemData.m_nServer = iServer;
                            fgItemData.m_nDb = j;
                            fgItemData.m_nFg = k;

                            SMNode theFileGroupNode = new SMNode();
                            theFileGroupNode.m_strNodeName = m_pDBInfo.pDbs[i].pDb[j].pFileGroup[k].wszGroupName;
                            theFileGroupNode.m_Data.Add("DATA", m_pDBInfo.pDbs[i].pDb[j].pFileGroup[k]);
                            theFileGroupNode.m_Data.Add("INDEX", k);
                            theFileGroupNode.m_Data.Add("ITEMDATA", fgItemData);
                            theFileGroupNode.m_lstList = GetFGDetailList(i, j, k);

                            if (bBadDB)
                            {
                                theFileGroupNode.m_strType = SMSQLKeyStrings.BADFILEGROUP;
                            }
                            else
                            {
                                theFileGroupNode.m_strType = SMSQLKeyStrings.FILEGROUP;
                            }
                            for (int l = 0; l < m_pDBInfo.pDbs[i].pDb[j].pFileGroup[k].cDbFiles; ++l)
                            {
                                ItemData dbFileItemData = new ItemData();
                                dbFileItemData.m_nServer = iServer;
                                dbFileItemData.m_nDb = j;
                                dbFileItemData.m_nFg = k;
                                dbFileItemData.m_nDbFile = l;

                                SMNode theDBFileNode = new SMNode();
                                if (m_pDBInfo.pDbs[i].pDb[j].pFileGroup[k].pDbFile != null)
                                {
                                    theDBFileNode.m_strNodeName = m_pDBInfo.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].wszFilePath;
                                }
                                theDBFileNode.m_Data.Add("DATA", m_pDBInfo.pDbs[i].pDb[j].pFileGroup[k]);
                                theDBFileNode.m_Data.Add("INDEX", k);
                                theDBFileNode.m_Data.Add("ITEMDATA", dbFileItemData);
                                theDBFileNode.m_lstList = GetDBFileDetailList(i, j, k, l);
                                if (bBadDB)
                                {
                                    theDBFileNode.m_strType = SMSQLKeyStrings.BADDBFILE;
                                }
                                else
                                {
                                    theDBFileNode.m_strType = SMSQLKeyStrings.DBFILE;
                                }
                                theFileGroupNode.m_lstChildren.Add(theDBFileNode);
                            }
                            theDatabaseNode.m_lstChildren.Add(theFileGroupNode);
                        }
                        for (int k = 0; k < m_pDBInfo.pDbs[i].pDb[j].cLogFiles; ++k)
                        {
                            SMNode theLogFileNode = new SMNode();
                            ItemData logFileItemData = new ItemData();
                            logFileItemData.m_nServer = iServer;
                            logFileItemData.m_nDb = j;
                            logFileItemData.m_nLogFile = k;
                            theLogFileNode.m_Data.Add("ITEMDATA", logFileItemData);
                            theLogFileNode.m_strNodeName = m_pDBInfo.pDbs[i].pDb[j].pLogFile[k].wszFilePath;
                            theLogFileNode.m_Data.Add("DATA", m_pDBInfo.pDbs[i].pDb[j].pLogFile[k]);
                            theLogFileNode.m_Data.Add("INDEX", k);
                            theLogFileNode.m_lstList = GetLogFileDetailList(i, j, k);
                            if (bBadDB)
                            {
                                theLogFileNode.m_strType = SMSQLKeyStrings.BADLOGFILE;
                            }
                            else
                            {
                                theLogFileNode.m_strType = SMSQLKeyStrings.LOGFILE;
                            }
                            theDatabaseNode.m_lstChildren.Add(theLogFileNode);
                        }
                        aServerNode.m_lstChildren.Add(theDatabaseNode);
                    }
                    theRootNode.m_lstChildren.Add(aServerNode);
                }
            }
            catch (Exception e)
            {
                if (!SMSQLSnapIn.bShutdown)
                {
                    MessageBox.Show("Failed to load database view for backup. Details: " + e.Message,
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return null;
            }
            catch
            {
                if (!SMSQLSnapIn.bShutdown)
                {
                    MessageBox.Show("Failed to load database view for backup.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return null;
            }
            return theRootNode;
        }

        /// <summary>
        /// Key/value pairs for the server's detail pane. Database keys are numbered from 1 by array
        /// position, e.g. "Database -1", "Database -2", so keys stay unique, and unnamed entries
        /// still take a number with a null value.
        /// </summary>
        private Dictionary<string, string> GetServerDetailList(int iServerIndex)
        {
            Dictionary<string, string> resultTable = new Dictionary<string, string>();

            resultTable.Add("Name", m_pDBInfo.pDbs[iServerIndex].wszServer);
            resultTable.Add("Server Version", m_pDBInfo.pDbs[iServerIndex].wszVersion);
            resultTable.Add("Product Level", m_pDBInfo.pDbs[iServerIndex].wszProductLevel);
            resultTable.Add("Default SnapInfo", m_pDBInfo.pDbs[iServerIndex].wszDefaultSIF);
            resultTable.Add("SQL Root Path", m_pDBInfo.pDbs[iServerIndex].wszSQLRootPath);
            resultTable.Add("SQL Data Root", m_pDBInfo.pDbs[iServerIndex].wszSQLDataRootPath);
            resultTable.Add("SQL Error Log", m_pDBInfo.pDbs[iServerIndex].wszSQLErrorLogPath);

            for (int i = 0; i < m_pDBInfo.pDbs[iServerIndex].cDBs; ++i)
            {
                string wszTmp = "Database -";
                wszTmp += ((int)(i + 1)).ToString();
                resultTable.Add(wszTmp, m_pDBInfo.pDbs[iServerIndex].pDb[i].wszDbName);
            }
            return resultTable;
        }

        /// <summary>
        /// Builds database details. Volume entries come in pairs numbered from 1: two volumes give
        /// "LUN storage system -1", "LUN Volume -1", "LUN storage system -2", "LUN Volume -2".
        /// </summary>
        private Dictionary<string, string> GetDBDetailList(int iServerIndex, int iDBIndex)
        {
            Dictionary<string, string> lstDBDetails = new Dictionary<string, string>();

            lstDBDetails.Add("Name", m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].wszDbName);
            // The clone level appears only for clones, that is for values above 0.
            if (m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].lCloneLevel > 0)
            {
                lstDBDetails.Add("Clone Level", m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].lCloneLevel.ToString());
            }
            for (int i = 0; i < m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].cVolume; ++i)
            {
                int iIndex = i + 1;
                string wszTmp = "LUN storage system -" + iIndex.ToString();
                lstDBDetails.Add(wszTmp, m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].pVolume[i].strFiler);

                wszTmp = "LUN Volume -" + iIndex.ToString();
                lstDBDetails.Add(wszTmp, m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].pVolume[i].strVolName);
            }
            // SnapInfo is resolved in order: the database's own path, then the shared-disk set
            // with the same nMultiDBsDiskID, then the server default, then "N/A"; exactly one
            // "Database SnapInfo" entry is added.
            if (m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].wszSIFPath != null)
            {
                lstDBDetails.Add("Database SnapInfo", m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].wszSIFPath);
            }
            else
            {
                //
                // Check multi diskid
                //
                bool bFoundMultidisk = false;
                if (m_pMDBInfo != null)
                {
                    for (int i = 0; i < m_pMDBInfo.cShareDisks; i++)
                    {
                        if (m_pMDBInfo.pMDbSet[i].nMultiDBsDiskID == m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].nMultiDBsDiskID)
                        {
                            lstDBDetails.Add("Database SnapInfo", m_pMDBInfo.pMDbSet[i].wszSIFPath);
                            bFoundMultidisk = true;
                            break;
                        }
                    }
                }
                if (!bFoundMultidisk)
                {
                    if (m_pDBInfo.pDbs[iServerIndex].wszDefaultSIF != null)
                    {
                        lstDBDetails.Add("Database SnapInfo", m_pDBInfo.pDbs[iServerIndex].wszDefaultSIF);
                    }
                    else
                    {
                        lstDBDetails.Add("Database SnapInfo", "N/A");
                    }
                }
            }

            // Availability-group rows are added only when the instance's lSqlVersion is at least
            // SQLDENALI2011_MAJVER_11.
            if (m_pDBInfo.pDbs[iServerIndex].lSqlVersion >= SMSQLKeyStrings.SQLDENALI2011_MAJVER_11)
            {
                AddAGInfoToList(ref lstDBDetails, iServerIndex, iDBIndex);
            }
            return lstDBDetails;
        }

        /// <summary>
        /// Always adds the membership row; the name, role, synchronization state and
        /// preferred-replica rows follow only for AG members. Role and state numbers are cast to
        /// the SMO enums, so their text is the member name, or the number when no member matches.
        /// </summary>
        private void AddAGInfoToList(ref Dictionary<string, string> lstDBDetails, int iServerIndex, int iDBIndex)
        {
            lstDBDetails.Add("Belong to Availability Group", (m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].bIsAG) ? "Yes" : "No");
            if (m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].bIsAG)
            {

                lstDBDetails.Add("Availability Group Name", m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].wszAGName);

                AvailabilityReplicaRole replicaRole = (AvailabilityReplicaRole)m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].ulAGRole;
                lstDBDetails.Add("Availability Group Role", replicaRole.ToString());

                AvailabilityDatabaseSynchronizationState replicaState = (AvailabilityDatabaseSynchronizationState)m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].ulAGSynchState;
                lstDBDetails.Add("Synchronization State", replicaState.ToString());
                lstDBDetails.Add("Availability Group Preferred Backup Replica",
                                            (m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].bAGPreferredBackupReplica) ? "Yes" : "No");


            }
        }


        /// <summary>
        /// Filer and volume rows appear only when bFGVolumed is set, each showing "N/A" for a null
        /// value. The SnapInfo row uses the database's own path with no shared-disk or default
        /// fallback, unlike GetDBDetailList.
        /// </summary>
        private Dictionary<string, string> GetFGDetailList(int iServerIndex, int iDBIndex, int iFGindex)
        {
            Dictionary<string, string> lstFGDetails = new Dictionary<string, string>();

            lstFGDetails.Add("Name", m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].pFileGroup[iFGindex].wszGroupName);
            if (m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].pFileGroup[iFGindex].bFGVolumed)
            {
                lstFGDetails.Add("FG Virtual Disk Filer", (m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].pFileGroup[iFGindex].wszFiler != null) ? m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].pFileGroup[iFGindex].wszFiler : "N/A");
                lstFGDetails.Add("FG Virtual Disk Volume", (m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].pFileGroup[iFGindex].wszVolName != null) ? m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].pFileGroup[iFGindex].wszVolName : "N/A");
            }

            lstFGDetails.Add("Database SnapInfo", m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].wszSIFPath);
            return lstFGDetails;
        }

        /// <summary>
        /// Shows the file name, while the tree node itself is named by wszFilePath.
        /// </summary>
        private Dictionary<string, string> GetLogFileDetailList(int iServerIndex, int iDBIndex, int iLogFileindex)
        {
            Dictionary<string, string> lstLogFileDetails = new Dictionary<string, string>();

            lstLogFileDetails.Add("Name", m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].pLogFile[iLogFileindex].wszFileName);
            return lstLogFileDetails;
        }

        /// <summary>
        /// Returns an empty dictionary when the filegroup has no file array, matching the unnamed
        /// node GetRootData creates in that case.
        /// </summary>
        private Dictionary<string, string> GetDBFileDetailList(int iServerIndex, int iDBIndex, int iFGindex, int iDBFileIndex)
        {
            Dictionary<string, string> lstDBFileDetails = new Dictionary<string, string>();

            if (m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].pFileGroup[iFGindex].pDbFile != null)
            {
                lstDBFileDetails.Add("Name", m_pDBInfo.pDbs[iServerIndex].pDb[iDBIndex].pFileGroup[iFGindex].pDbFile[iDBFileIndex].wszFileName);
            }
            return lstDBFileDetails;
        }
        /// <summary>
        /// Accepts the selection and reports success without acting on it.
        /// </summary>
        public bool Backup_handler(ref List<TreeNode> lstSelDBs)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Joins status parts with " / ". Starting from "" and adding "Restoring" then "Offline"
        /// gives "Restoring / Offline"; a null start is treated like an empty one.
        /// </summary>
        public void AddStatus(ref string strDbStatus, string strValue)
        {
            if (string.IsNullOrEmpty(strDbStatus))
            {
                strDbStatus = strValue;
            }
            else
            {
                strDbStatus += " / " + strValue;
            }
        }

        /// <summary>
        /// Writes the database's label into strDbStatus and sets bBadDB. A database with none of
        /// bBad_DBs, bInvalidSIFLocation or bNoBackupPermission gets a storage label; any of them
        /// routes to the bad branch, which lists SQL state flags or, when the state is unknown, an
        /// invalid-location label. In both cases an availability-group suffix may follow.
        /// </summary>
        private void GetDatabaseDisplayStatus(ref SmSqlDatabases pDbs, ref SmSqlDatabase pDb, ref bool bBadDB, ref string strDbStatus, bool cloneOp)
        {
            string strBaseDisk = "";

            // is the db not bad?
            if (!pDb.bBad_DBs
                    && !pDb.bInvalidSIFLocation
                    && !pDb.bNoBackupPermission)
            {
                // The disk kind comes from the first volume only; with no volumes strBaseDisk
                // stays empty and the label starts with a space, e.g. " E:".
                if (pDb.pVolume != null && pDb.cVolume > 0)
                {

                    if (pDb.pVolume[0].eLunType == EnumLunType.eLunType_VLD)
                    {
                        strBaseDisk = "VLD";
                    }
                    else if (pDb.pVolume[0].eLunType == EnumLunType.eLunType_LUN)
                    {
                        strBaseDisk = "LUN";
                    }
                    else if (pDb.pVolume[0].eLunType == EnumLunType.eLunType_VMDK)
                    {
                        strBaseDisk = "VMDK";
                    }
                    else if (pDb.pVolume[0].eLunType == EnumLunType.eLunType_SMB_Share)
                    {
                        strBaseDisk = "SMB Share";
                    }

                    else
                    {
                        // Any LUN type other than the four named ones is shown as VDISK.
                        strBaseDisk = "VDISK";
                    }
                }

                // simple case, all files reside in a single disk ...
                if (true == pDb.bSameDisk_AllFiles)
                {
                    // Uses the first filegroup that has at least one file; its first file's disk,
                    // uppercased, gives e.g. "LUN E:" from "LUN" and "e". If no filegroup
                    // qualifies, strDbStatus keeps the value passed in.
                    for (int i = 0; i < pDb.cFGs; i++)
                    {
                        if (pDb.pFileGroup[i].pDbFile != null)
                        {
                            if (pDb.pFileGroup[i].cDbFiles > 0)
                            {
                                strDbStatus = String.Format("{0} {1}:", strBaseDisk, pDb.pFileGroup[i].pDbFile[0].wszDBDisk.ToUpper());
                                break;
                            }
                        }
                    }
                }
                else
                {
                    //
                    // we end up here only for multi-vol db's
                    //
                    int iPos = 0;
                    // The helper returns the database's distinct disks; each is shown as "X:" in
                    // upper case and joined by ", ", so entries "e" and "f" on VMDK storage give
                    // "VMDK E:, F:".
                    List<string> lstDiskAndDrive = new List<string>();                    
                    SMSQLConfigHelper.GetNonDupDatabaseDisksListString(ref pDb, ref iPos, ref lstDiskAndDrive);

                    string strDisks = String.Empty;
                    string strDisk = String.Empty;
                    if (lstDiskAndDrive != null && lstDiskAndDrive.Count > 0)
                    {
                        strDisk = String.Format("{0}:", lstDiskAndDrive[0]);
                    }
                    //
                    // Convert all to upper case
                    strDisks = strDisk.ToUpper();

                    for (int i = 1; i < lstDiskAndDrive.Count; i++)
                    {
                        strDisk = String.Format("{0}:", lstDiskAndDrive[i]);
                        //
                        // Convert all to upper case
                        strDisk = strDisk.ToUpper();
                        strDisks += ", ";
                        strDisks += strDisk;
                    }
                    strDbStatus = string.Format("{0} {1}", strBaseDisk, strDisks);

                }

                bBadDB = false;
                // tempdb is marked bad even when its storage is fine, so it gets the bad node
                // types; the name test is exact and case-sensitive.
                if (pDb.wszDbName == "tempdb")
                {
                    bBadDB = true;
                }
            }
            else
            {
                //
                // evaluate to see why this db is bad ...
                //
                if (pDb.dbStatus != EnumDbStatus.eDbStatus_Unknown)       // sql related status ...
                {
                    // adding details about offline or restoring
                    if ((int)EnumDbStatus.eDbStatus_restoring == ((int)pDb.dbStatus & (int)EnumDbStatus.eDbStatus_restoring))
                    {
                        // Each test requires every bit of the flag to be set in dbStatus, and
                        // matches accumulate through AddStatus in this fixed order, so restoring
                        // plus offline gives "Restoring / Offline".
                        AddStatus(ref strDbStatus, "Restoring");
                    }
                    if ((int)EnumDbStatus.eDbStatus_offline == ((int)pDb.dbStatus & (int)EnumDbStatus.eDbStatus_offline))
                    {
                        AddStatus(ref strDbStatus, "Offline");
                    }
                    if ((int)EnumDbStatus.eDbStatus_recovering == ((int)pDb.dbStatus & (int)EnumDbStatus.eDbStatus_recovering))
                    {
                        AddStatus(ref strDbStatus, "Recovering");
                    }
                    if ((int)EnumDbStatus.eDbStatus_standby == ((int)pDb.dbStatus & (int)EnumDbStatus.eDbStatus_standby))
                    {
                        AddStatus(ref strDbStatus, "Standby");
                    }
                    if ((int)EnumDbStatus.eDbStatus_suspect == ((int)pDb.dbStatus & (int)EnumDbStatus.eDbStatus_suspect))
                    {
                        AddStatus(ref strDbStatus, "Suspect");
                    }
                    if ((int)EnumDbStatus.eDbStatus_recoveryPending == ((int)pDb.dbStatus & (int)EnumDbStatus.eDbStatus_recoveryPending))
                    {
                        AddStatus(ref strDbStatus, "Recovery Pending");
                    }
                    if ((int)EnumDbStatus.eDbStatus_IsSnapShot_Or_IsReadOnly == ((int)pDb.dbStatus & (int)EnumDbStatus.eDbStatus_IsSnapShot_Or_IsReadOnly))
                    {
                        AddStatus(ref strDbStatus, "Native SQL Snapshot");
                    }
                    if ((int)EnumDbStatus.eDbStatus_shutdown == ((int)pDb.dbStatus & (int)EnumDbStatus.eDbStatus_shutdown))
                    {
                        AddStatus(ref strDbStatus, "Shutdown");
                    }
                    if ((int)EnumDbAccess.eDbAccess_emergency_mode == ((int)pDb.dbStatus & (int)EnumDbAccess.eDbAccess_emergency_mode))
                    {
                        AddStatus(ref strDbStatus, "EmergencyMode");
                    }
                    // The read-only test reads dbAccess rather than dbStatus.
                    if ((int)EnumDbAccess.eDbAccess_readonly_mode == ((int)pDb.dbAccess & (int)EnumDbAccess.eDbAccess_readonly_mode))
                    {
                        AddStatus(ref strDbStatus, "Read-Only");
                    }
                    // If no flag matched, the label falls back to "Unknown".
                    if (true == string.IsNullOrEmpty(strDbStatus))
                        AddStatus(ref strDbStatus, "Unknown");
                }
                else
                {
                    // Later checks override earlier ones: a snapshot LUN shows "CloneLUN" even
                    // when the SnapInfo location is also invalid.
                    strBaseDisk = "Invalid/Local";

                    if (pDb.bInvalidSIFLocation)
                    {
                        strBaseDisk = "Invalid SnapInfo";
                    }
                    if (pDb.bSnapshotLUN)
                    {
                        strBaseDisk = "CloneLUN";
                    }
                    //
                    // handle the complex case where files reside in multiple LUNs ...
                    // determine the base name ...
                    //
                    int iPos = 0;
                    List<string> lstDiskAndDrive = new List<string>();
                    SMSQLConfigHelper.GetNonDupDatabaseDisksListString(ref pDb, ref iPos, ref lstDiskAndDrive);

                    // Disk names here are neither uppercased nor given a colon, so entries A and B
                    // give "Invalid/Local A, B"; with an invalid SnapInfo location only the base
                    // label is kept.
                    if (lstDiskAndDrive.Count > 0)
                    {
                        string strDisks = String.Format("{0}", lstDiskAndDrive[0]);

                        for (int i = 1; i < lstDiskAndDrive.Count; i++)
                        {
                            string strDisk = String.Format("{0}", lstDiskAndDrive[i]);
                            strDisks += ", ";
                            strDisks += strDisk;
                        }
                        if (pDb.bInvalidSIFLocation)
                        {
                            strDbStatus = strBaseDisk;
                        }
                        else
                        {
                            strDbStatus = String.Format("{0} {1}", strBaseDisk, strDisks);
                        }
                    }
                    else
                    {
                        // When no disks are found the label is "Unknown".
                        strDbStatus = "Unknown";
                    }
                }
                // Every database reaching this branch is bad, whatever its label says.
                bBadDB = true;
            }
            // The availability-group suffix is added after the main label in both branches.
            if (pDbs.lSqlVersion >= SMSQLKeyStrings.SQLDENALI2011_MAJVER_11)
            {
                GetAGDatabaseStatus(ref pDb, ref strDbStatus);
            }
        }

        /// <summary>
        /// Appends ", name : role - state" for AG members only, e.g. "LUN E:" becomes "LUN E:, AG1
        /// : Primary - Synchronized"; other databases keep their label unchanged.
        /// </summary>
        private void GetAGDatabaseStatus(ref SmSqlDatabase pDb, ref string strDbStatus)
        {
            if (pDb.bIsAG)
            {

                AvailabilityReplicaRole replicaRole = (AvailabilityReplicaRole)pDb.ulAGRole;
                AvailabilityDatabaseSynchronizationState replicaState = (AvailabilityDatabaseSynchronizationState)pDb.ulAGSynchState;
                string wszTmp = string.Format(", {0} : {1} - {2}", pDb.wszAGName, replicaRole.ToString(), replicaState.ToString());
                strDbStatus += wszTmp;
            }

        }
        //
        // Walk through all instances and database and compose list of list of backup group
        //
        public void GetAllBackupGroups(ref SmSqlInstances pDBs, out int nGroupSet, out List<List<int>> pGroupList,
            out List<List<int>> pInstList, bool bVolumeOnly)
        {
            // Partitions every database of every instance into backup groups, a group being
            // everything reachable from a starting database through shared volumes. pGroupList and
            // pInstList are parallel position by position. Instance 0 with databases on volumes 5,
            // 7 and 5 gives pGroupList {{0, 2}, {1}}, pInstList {{0, 0}, {0}} and nGroupSet 2.
            pGroupList = new List<List<int>>();
            pInstList = new List<List<int>>();

            nGroupSet = 0;
            //
            // Initialize the flag not processed
            //
            for (int inst = 0; inst < pDBs.cInstances; inst++)
            {
                for (int db = 0; db < pDBs.pDbs[inst].cDBs; db++)
                {
                    // bTempFlag marks processed databases and persists on the configuration
                    // objects between calls, so it has to be cleared before grouping starts.
                    pDBs.pDbs[inst].pDb[db].bTempFlag = false;
                }
            }
            //
            // Processing until all database on disk been checked
            //
            for (int inst = 0; inst < pDBs.cInstances; inst++)
            {
                for (int db = 0; db < pDBs.pDbs[inst].cDBs; db++)
                {
                    //
                    // If found a database not been processed, start a backup group
                    //
                    if (!pDBs.pDbs[inst].pDb[db].bTempFlag)
                    {
                        List<int> pGroup = new List<int>();
                        List<int> pIntLst = new List<int>();

                        // The first unprocessed database, in instance then database order, starts
                        // a new group and is marked so it cannot start or join another one.
                        pDBs.pDbs[inst].pDb[db].bTempFlag = true;
                        pGroup.Add(db);
                        pIntLst.Add(inst);
                        //
                        // We will not processe StreamSnapshot DB for group's backup
                        if (!pDBs.pDbs[inst].pDb[db].bSystemDb &&
                            pDBs.pDbs[inst].pDb[db].nMultiDBsDiskID != SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                        {
                            //
                            // Grouping the backup databases into backup groups
                            // 
                            GroupingBackupDatabasesRecusive(pDBs, pIntLst, pGroup, inst, db, bVolumeOnly);
                        }
                        //
                        //Add last group to list
                        //
                        pGroupList.Add(pGroup);
                        // System and stream-snapshot databases skip the search, so each forms a
                        // group of one; nGroupSet ends equal to the number of groups added.
                        pInstList.Add(pIntLst);
                        nGroupSet++;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search from the database at (lInstanceIndex, lTestIndex). Any other
        /// non-system, non-stream database joins the group when one of its volumes shares nVolumeID
        /// with one of the test database's volumes, or when both volumes are VMDK. A joined
        /// database is searched from in turn, so sharing is transitive: if A shares with B and B
        /// with C, all three end up together even when A and C share nothing.
        /// </summary>
        public void GroupingBackupDatabasesRecusive(SmSqlInstances pDBs, List<int> setInst,
                               List<int> setList, int lInstanceIndex, int lTestIndex, bool bVolumeOnly)
        {
            // Each call scans every instance from 0, not only those after the current one, so a
            // shared volume is found wherever the other database sits.
            for (int inst = 0; inst < pDBs.cInstances; inst++)
            {
                for (int db = 0; db < pDBs.pDbs[inst].cDBs; db++)
                {
                    // do not test the same database ...
                    if (inst != lInstanceIndex || db != lTestIndex)
                    {
                        // skip over master, msdb and model, StreamSnapshot databases ...
                        if (!pDBs.pDbs[inst].pDb[db].bSystemDb &&
                                 pDBs.pDbs[inst].pDb[db].nMultiDBsDiskID != SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                        {
                            bool bcomplete = false;     // default to false ...  check to see if any samedisk found
                            // Comparing that database to all databases we have
                            for (int ParentVolumeIndex = 0; ParentVolumeIndex < pDBs.pDbs[inst].pDb[db].cVolume; ParentVolumeIndex++)
                            {
                                // Compares every volume pair; with m and n volumes that is up to m
                                // times n checks, stopping at the first match.
                                for (int ChildVolumeIndex = 0; ChildVolumeIndex < pDBs.pDbs[lInstanceIndex].pDb[lTestIndex].cVolume; ChildVolumeIndex++)
                                {
                                    //
                                    // Check if have the same Volume(not UI Volume, but API Volume, Volume IDs, then is the same disks
                                    //
                                    if ((pDBs.pDbs[lInstanceIndex].pDb[lTestIndex].pVolume[ChildVolumeIndex].nVolumeID == pDBs.pDbs[inst].pDb[db].pVolume[ParentVolumeIndex].nVolumeID)
                                        // for vmdk database don't consider same diskgroup. Because a diskgroup can contain multiple vmdks of a vm
                                        || ((pDBs.pDbs[lInstanceIndex].pDb[lTestIndex].pVolume[ChildVolumeIndex].eLunType ==
                                                EnumLunType.eLunType_VMDK) && (pDBs.pDbs[inst].pDb[db].pVolume[ParentVolumeIndex].eLunType ==
                                                EnumLunType.eLunType_VMDK)))
                                    {
                                        //
                                        // If not validated before, add it to the group list too
                                        //
                                        if (!pDBs.pDbs[inst].pDb[db].bTempFlag)
                                        {
                                            // Index pairs are appended in step to both lists so
                                            // their positions stay aligned.
                                            setList.Add(db);
                                            setInst.Add(inst);

                                            // Mark the database as already been checked for backup group
                                            pDBs.pDbs[inst].pDb[db].bTempFlag = true;
                                            // Marking before recursing keeps the search from
                                            // revisiting this database; the recursion depth grows
                                            // with the size of the group.
                                            GroupingBackupDatabasesRecusive(pDBs, setInst, setList, inst, db, bVolumeOnly);
                                        }
                                        // A match with an already grouped database still ends the
                                        // volume scan but adds nothing.
                                        bcomplete = true;       // flag that a samedisk was found
                                        break;
                                    } // end check for disk match
                                } // end ChildVolumeIndex for loop
                                // Leaves the outer volume loop as well once a match was seen, then
                                // moves on to the next candidate database.
                                if (bcomplete)
                                    break;
                            } // end ParentVolumeIndex for loop
                        }
                    }//End if Backup Database can be on same disk (master, model, msdb, vStrmSnap cant be).
                }
            }
            return;
        }

        /// <summary>
        /// Maps a service state number to a fixed sentence, always overwriting wszStatus, so the
        /// caller's "Unknown" default is replaced; values outside the listed states give "Unknown
        /// service status."
        /// </summary>
        public void GetSQLSvcStatusText(long lSvcStatus, ref string wszStatus)
        {
            // get the SQL service status

            ServiceState ulSvcStatus = (ServiceState)lSvcStatus;
            switch (ulSvcStatus)
            {
                case ServiceState.ContinuePending:
                    wszStatus = "Service execution state in transition from paused to running.";
                    break;
                case ServiceState.Paused:
                    wszStatus = "Service execution is paused.";
                    break;
                case ServiceState.PausePending:
                    wszStatus = "Service execution state in transition from running to paused.";
                    break;
                case ServiceState.Running:
                    wszStatus = "Service is running.";
                    break;
                case ServiceState.StartPending:
                    wszStatus = "Service execution state in transition from stopped to running.";
                    break;
                case ServiceState.Stopped:
                    wszStatus = "Service is stopped.";
                    break;
                case ServiceState.StopPending:
                    wszStatus = "Service execution state in transition from running to stopped.";
                    break;
                // The UNKNOWN member is handled apart from unlisted values and yields "Unable to
                // determine service execution state."
                case ServiceState.UNKNOWN:
                    wszStatus = "Unable to determine service execution state.";
                    break;
                default:
                    wszStatus = "Unknown service status.";
                    break;
            }
            return;
        }
    }
}
