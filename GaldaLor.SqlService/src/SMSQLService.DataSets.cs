/*
 * Turns the backup set records kept in SnapInfo directories into the dataset structures the
 * restore and admin clients read. InstanceDataSets walks every SnapInfo root for one instance and
 * makes one entry per database, matching names without regard to case. Unless quick mode is on, it
 * fills each entry through LoadDbDataSet, which maps each record through DataSetBackup into one
 * unnamed filegroup plus optional log entries. GetRestoreDataSets collects the instance names
 * found across all roots and reports them under a single host entry. The single-database and
 * detail calls first expand a leaf instance name with InstanceFullName, then read that database's
 * records; the detail call also turns the chosen set's file paths into DbFile entries.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Microsoft.SqlServer.Management.Smo;
using SmSqlSMO;
using SMSQLClientCommon;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// The backup lists (restore view, get-backup, delete-backup): the backup sets read back from
    /// the SnapInfo directory, per instance and database, oldest first.
    /// </summary>
    public partial class SMSQLService
    {
        /// <summary>
        /// Maps one SnapInfo record to a client backup entry; the LUN list is comma-joined, so LUNs
        /// "E:" and "F:" give "E:,F:" with cDisks 2, and both recovery IDs take the same fork id,
        /// or empty when it is null.
        /// </summary>
        private static SmSqlDataSetBackup DataSetBackup(SMSQLBackupSetRecord set)
        {
            SmSqlDataSetBackup backup = new SmSqlDataSetBackup();
            backup.nDBCC = set.DBCC;
            backup.wszTimeStamp = set.DataSetTimeStamp;
            backup.wszFullLogPath = String.Empty;
            backup.wszDiskList = String.Join(",", set.Luns.ToArray());
            backup.cDisks = (uint)set.Luns.Count;
            backup.ppwszDisk = set.Luns.ToArray();
            backup.nRetentLevel = set.RetentionType;
            backup.nBackupSize = set.BackupSize;
            backup.bkStartDate = set.StartDate;
            backup.bkFinishDate = set.FinishDate;
            // Every entry built here is marked local and has an empty log path, which
            // LoadDbDataSet overrides for log entries.
            backup.bLocalBackup = true;
            backup.nFirstLSN = set.FirstLSN;
            backup.nLastLSN = set.LastLSN;
            backup.wszFirstRecoveryId = set.RecoveryForkId ?? String.Empty;
            backup.wszLastRecoveryId = set.RecoveryForkId ?? String.Empty;
            backup.wszDataSet = String.Empty;
            return backup;
        }

        /// <summary>Fills one database's entry with its backup sets (and log backups when asked).</summary>
        private static void LoadDbDataSet(SmSqlDataSetDatabase dbSet, string snapInfoDir, string instance, bool getLogs)
        {
            // A directory the caller already set, as InstanceDataSets does, is kept; one is
            // derived only when it is empty.
            if (String.IsNullOrEmpty(dbSet.wszDbSIFDir))
            {
                dbSet.wszDbSIFDir = SMSQLSnapInfo.DatabaseDir(snapInfoDir, instance, dbSet.wszDbName);
            }
            List<SMSQLBackupSetRecord> sets = SMSQLSnapInfo.Read(dbSet.wszDbSIFDir);
            // All full sets go into one filegroup with an empty name, so cFGs is always 1 here and
            // callers read the sets through pFGSet[0].
            SmSqlDataSetFileGroup fg = new SmSqlDataSetFileGroup();
            fg.wszFGName = String.Empty;
            fg.pFullSet = sets.ConvertAll(DataSetBackup).ToArray();
            fg.cSets = (uint)fg.pFullSet.Length;
            dbSet.cFGs = 1;
            dbSet.pFGSet = new SmSqlDataSetFileGroup[] { fg };
            List<SmSqlDataSetBackup> logs = new List<SmSqlDataSetBackup>();
            if (getLogs)
            {
                // A log entry is made only for a record with a LogBackupPath: it starts as a copy
                // of that record's full-set entry, then takes the log's path and LSNs, so such a
                // record yields both a full entry and a log entry.
                foreach (SMSQLBackupSetRecord set in sets)
                {
                    if (!String.IsNullOrEmpty(set.LogBackupPath))
                    {
                        SmSqlDataSetBackup log = DataSetBackup(set);
                        log.wszFullLogPath = set.LogBackupPath;
                        log.nFirstLSN = set.LogFirstLSN;
                        log.nLastLSN = set.LogLastLSN;
                        logs.Add(log);
                    }
                }
            }
            // When logs are not requested, cLogSets is 0 and pLogSet is an empty array rather than
            // null.
            dbSet.eFetchLogBackups = getLogs ? EnumFetchLogbackups.ALL : EnumFetchLogbackups.NOLOGS;
            dbSet.cLogSets = (uint)logs.Count;
            dbSet.pLogSet = logs.ToArray();
        }

        /// <summary>
        /// An instance's databases with backups; in quick mode without their sets (loaded on demand).
        /// The clients read the instance by its leaf: the host's name for the default instance.
        /// </summary>
        private static SmSqlDataSetDatabases InstanceDataSets(List<string> snapInfoDirs, string instance, bool quickMode, bool getLogs)
        {
            SmSqlDataSetDatabases dbsSet = new SmSqlDataSetDatabases();
            // The server is reported by its leaf name, which InstanceFullName later expands again
            // when a client passes it back.
            dbsSet.wszServer = new SmSqlSrvName(instance).GetInstanceLeaf();
            dbsSet.bByVdisk = false;
            // Marked as attempted even in quick mode, where no sets are read.
            dbsSet.bLoadAttempted = true;
            List<SmSqlDataSetDatabase> dbSets = new List<SmSqlDataSetDatabase>();
            foreach (string snapInfoDir in snapInfoDirs)
            {
                foreach (string database in SMSQLSnapInfo.Databases(snapInfoDir, instance))
                {
                    // A database found under more than one root keeps the entry from the first
                    // root that lists it; later roots are skipped.
                    if (dbSets.Exists(delegate(SmSqlDataSetDatabase d) { return String.Equals(d.wszDbName, database, StringComparison.OrdinalIgnoreCase); }))
                    {
                        continue;
                    }
                    SmSqlDataSetDatabase dbSet = new SmSqlDataSetDatabase();
                    dbSet.wszDbName = database;
                    dbSet.wszDbSIFDir = SMSQLSnapInfo.DatabaseDir(snapInfoDir, instance, database);
                    dbSet.wszAGName = String.Empty;
                    // In quick mode an entry carries only its name and directory, and its cFGs
                    // stays 0, which GetDetailRestoreDataSet takes as the cue to load it;
                    // otherwise databases with no sets are dropped.
                    if (!quickMode)
                    {
                        LoadDbDataSet(dbSet, snapInfoDir, instance, getLogs);
                        if (dbSet.pFGSet[0].cSets == 0)
                        {
                            continue;
                        }
                    }
                    dbSets.Add(dbSet);
                }
            }
            // Sorting by name without regard to case makes the order independent of the root
            // order.
            dbSets.Sort(delegate(SmSqlDataSetDatabase a, SmSqlDataSetDatabase b) { return String.Compare(a.wszDbName, b.wszDbName, StringComparison.OrdinalIgnoreCase); });
            dbsSet.cDBs = (uint)dbSets.Count;
            dbsSet.pDbSet = dbSets.ToArray();
            return dbsSet;
        }

        /// <summary>
        /// The instance a client names: a leaf (as the restore datasets name instances) stands for
        /// that instance on this host; a full name, and the host's name for its default instance, stay.
        /// </summary>
        private static string InstanceFullName(string instance)
        {
            // With host SRV1, "INST" becomes "SRV1\INST", while "SRV1", "OTHER\INST" and a null or
            // empty name are returned unchanged.
            string host = Dns.GetHostName();
            if (String.IsNullOrEmpty(instance) || instance.IndexOf('\\') >= 0 || String.Equals(instance, host, StringComparison.OrdinalIgnoreCase))
            {
                return instance;
            }
            return host + @"\" + instance;
        }

        #region ISMSQLRestore

        public void GetRestoreDataSets(out SmSqlDataSetInstances ppSets, string wszHost, string wszSIFDir, bool bArchiveOnly, bool bQuickMode, bool bGetLogs)
        {
            List<string> roots = SnapInfoRoots(wszSIFDir);
            ppSets = new SmSqlDataSetInstances();
            ppSets.wszHost = String.IsNullOrEmpty(wszHost) ? Dns.GetHostName() : wszHost;
            List<SmSqlDataSetDatabases> instances = new List<SmSqlDataSetDatabases>();
            // With bArchiveOnly no instances are listed, but the result still carries the host
            // entry, with a count of 0.
            if (!bArchiveOnly)
            {
                List<string> names = new List<string>();
                foreach (string root in roots)
                {
                    // Only names not collected from earlier roots are added, compared without
                    // regard to case.
                    names.AddRange(SMSQLSnapInfo.Instances(root).FindAll(delegate(string n) { return !names.Exists(delegate(string m) { return String.Equals(m, n, StringComparison.OrdinalIgnoreCase); }); }));
                }
                foreach (string instance in names)
                {
                    instances.Add(InstanceDataSets(roots, instance, bQuickMode, bGetLogs));
                }
            }
            ppSets.cInstances = (uint)instances.Count;
            ppSets.pDBsSet = instances.ToArray();
            // A single host entry covers all instances from index 0 and names the same host as its
            // restore host.
            SmSqlSQLHost2 host = new SmSqlSQLHost2();
            host.bActive = true;
            host.wszHost = ppSets.wszHost;
            host.nStartIndex = 0;
            host.nCount = instances.Count;
            host.wszRestoreHost = ppSets.wszHost;
            ppSets.cHosts = 1;
            ppSets.rgHosts = new SmSqlSQLHost2[] { host };
        }

        /// <summary>This service's host is one server: the same lists.</summary>
        public void GetRestoreDataSets_OneServer(out SmSqlDataSetInstances ppSets, string wszHost, string wszSIFDir, bool bArchiveOnly, bool bQuickMode, bool bGetLogs)
        {
            GetRestoreDataSets(out ppSets, wszHost, wszSIFDir, bArchiveOnly, bQuickMode, bGetLogs);
        }

        public void GetOneDbDataSets(string wszInstance, bool bByVdisk, string wszHost, ref SmSqlDataSetDatabase DbSet, bool bSkipRemoteBackup, string wszAlwaysOnNode, bool bInternalCall)
        {
            // Without a database name there is no directory to read, so the call faults before
            // touching SnapInfo.
            if (DbSet == null || String.IsNullOrEmpty(DbSet.wszDbName))
            {
                throw SmFault(E_FAIL, "No database was given to list backups of.");
            }
            // The instance is expanded first, because SnapInfoDirectory and LoadDbDataSet are
            // given the full name; logs are always included.
            wszInstance = InstanceFullName(wszInstance);
            LoadDbDataSet(DbSet, SnapInfoDirectory(wszInstance, DbSet.wszDbName), wszInstance, true);
        }

        /// <summary>The database as its backup nFullBkIndex holds it: its files, for the restore's paths.</summary>
        public void GetDetailRestoreDataSet(ref SmSqlDataSetDatabase ppRestoreDbSet, string wszOldHost, int nFullBkIndex, bool bArchiveOnly, string wszOldInstance, SmLunList pVldList, string wszAlwaysOnNode, bool bInternalCall, out SmSqlDatabases pDbs)
        {
            wszOldInstance = InstanceFullName(wszOldInstance);
            // An entry from quick mode has cFGs 0, so its sets are loaded here before SelectedSet
            // picks one; an entry that is already loaded is used as it is.
            if (ppRestoreDbSet != null && ppRestoreDbSet.cFGs == 0)
            {
                LoadDbDataSet(ppRestoreDbSet, SnapInfoDirectory(wszOldInstance, ppRestoreDbSet.wszDbName), wszOldInstance, true);
            }
            // Picks the set at nFullBkIndex in filegroup 0, the only filegroup LoadDbDataSet
            // builds.
            SMSQLBackupSetRecord set = SelectedSet(ppRestoreDbSet, 0, nFullBkIndex);
            SmSqlDatabase db = new SmSqlDatabase();
            db.wszDbName = set.Database;
            db.wszInstance = set.Instance;
            db.wszSIFPath = ppRestoreDbSet.wszDbSIFDir;
            SmSqlFileGroup fg = new SmSqlFileGroup();
            // All data files go into a single group named "PRIMARY", whatever groups the database
            // had.
            fg.wszGroupName = "PRIMARY";
            fg.pDbFile = set.DataFiles.ConvertAll(DbFile).ToArray();
            fg.cDbFiles = (uint)fg.pDbFile.Length;
            db.cFGs = 1;
            db.pFileGroup = new SmSqlFileGroup[] { fg };
            db.pLogFile = set.LogFiles.ConvertAll(DbFile).ToArray();
            db.cLogFiles = (uint)db.pLogFile.Length;
            // True only when the set spans exactly one LUN.
            db.bSameDisk_AllFiles = set.Luns.Count == 1;
            db.dbAccess = EnumDbAccess.DB_ACCESS_READWRITE;
            pDbs = new SmSqlDatabases();
            pDbs.wszServer = set.Instance;
            pDbs.wszDefaultSIF = SnapInfoDirectory(set.Instance, String.Empty);
            pDbs.cDBs = 1;
            pDbs.pDb = new SmSqlDatabase[] { db };
        }

        /// <summary>
        /// Backslashes become slashes so that GetFileNameWithoutExtension splits on either
        /// separator; "E:\Data\Sales.mdf" gives "Sales". The disk is the first character of LunOf's
        /// result, and nDisk is its offset from 'A' (a LUN starting with "E" gives 4); without a
        /// LUN, the disk is empty and nDisk is -1.
        /// </summary>
        private static SmSqlDbLogFile DbFile(string path)
        {
            SmSqlDbLogFile file = new SmSqlDbLogFile();
            file.wszFilePath = path;
            file.wszFileName = System.IO.Path.GetFileNameWithoutExtension(path.Replace('\\', '/'));
            string lun = LunOf(path);
            file.wszDBDisk = (lun == null) ? String.Empty : lun.Substring(0, 1);
            file.nDisk = (lun == null) ? -1 : lun[0] - 'A';
            return file;
        }

        /// <summary>An availability group of the instance, its replicas and databases, from SmSqlSMO's SQL Server.</summary>
        public void GetOneAGDatabasesForRestore(string strServer, string strAGName, out bool bIsSecondary, out SmSqlAG AvailiabilityGroup)
        {
            // The group is matched by name without regard to case among those read from the
            // server; if none matches, the call faults.
            AvailiabilityGroup = ReadAvailabilityGroups(strServer).Find(delegate(SmSqlAG ag) { return String.Equals(ag.wszAGName, strAGName, StringComparison.OrdinalIgnoreCase); });
            if (AvailiabilityGroup == null)
            {
                throw SmFault(E_FAIL, String.Format("Availability group {0} does not exist on {1}.", strAGName, strServer));
            }
            // Any local role other than Primary counts as secondary.
            bIsSecondary = AvailiabilityGroup.ulLocalReplicRole != (uint)AvailabilityReplicaRole.Primary;
        }

        #endregion

        #region ISMSQLAdmin

        /// <summary>All the backup sets of one instance, read from the SnapInfo directory given (else the service's).</summary>
        public void GetOneInstanceDataSets(string wszSqlServer, string wszHost, ref SmSqlDataSetDatabases pInstanceSet, string wszSnapInfoDir)
        {
            // A full load with logs, never quick mode; the caller's entry is replaced, not merged.
            pInstanceSet = InstanceDataSets(SnapInfoRoots(wszSnapInfoDir), InstanceFullName(wszSqlServer), false, true);
        }

        #endregion
    }
}
