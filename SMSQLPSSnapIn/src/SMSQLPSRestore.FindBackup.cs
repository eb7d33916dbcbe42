/*
 * Locates the backup a restore should use, and works out which transaction logs to apply for
 * by-vdisk databases. Both finders first look for a match in the already-held dataset list
 * lstDataSet through ValidateDatasetForDb. Only when that fails do they load datasets from the
 * SnapManager service and walk instance, database, filegroup, backup set and, for by-vdisk
 * backups, each vdisk entry, recording hits in the shared SmSqlFindRestoreDataset. A
 * SmSqlRestoreDatasetCursor carries the current indices and matched names through the walk, and a
 * finally block in each finder either hands the chosen backup back through backupToRestore or
 * reports why none was found. GetByVDiskLogBackupStartIndex then fills, per vdisk database of a
 * chosen backup, the start index and count of logs to apply, narrowed by any point-in-time value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.ServiceModel;
using System.Xml.XPath;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLPSSnapIn
{
    public partial class SMSQLPSRestore : Cmdlet, IDisposable
    {
        /// <summary>Routine to search the restorable backups to match the one yet to restore.</summary>
        public void FindBackupToRestore_OnDemand(ref SmSqlFindRestoreDataset find, ref SmSqlDataSetInstances pRestoreDatasets, ref SmSqlRestoreDataset backupToRestore )
        {
            // These stay false and -1 unless ValidateDatasetForDb finds the backup in lstDataSet.
            // The finally block stamps them onto the result, so later code can tell whether the
            // backup came from the held list and at which position.
            bool isDatasetExist = false;
            int lstDatasetIndex = -1;

            try
            {
                cmd.WriteVerbose("Find backups to restore (OnDemand)-begin");
                cmd.WriteVerbose(String.Format("{0}Searching for instance:{1} database:{2}",
                                               SMSQLPSKeyStrings.TINDENT1,
                                               find.strSqlSrvInstance,
                                               find.strDatabase));
                cmd.WriteVerbose(String.Format("{0}Seatching for backup: {1}", SMSQLPSKeyStrings.TINDENT1, find.strBackup));
                cmd.WriteVerbose(String.Format("{0}Searching for backup index:({1})", SMSQLPSKeyStrings.TINDENT1, find.findBackupCountMax));

                SmSqlRestoreDatasetCursor cursor = null;
                // A hit in the held list returns at once. pRestoreDatasets has then been replaced
                // by that held dataset, and the finally block still runs and picks up the backup
                // already recorded in find.
                if (true == this.ValidateDatasetForDb(ref pRestoreDatasets, ref cursor, ref find, ref isDatasetExist, 
                                                                                                ref lstDatasetIndex))
                    return;

                // A fresh cursor is needed here because ValidateDatasetForDb leaves cursor null
                // after a miss.
                cursor = new SmSqlRestoreDatasetCursor();


                // LoadRestorableBackups fills pRestoreDatasets through the ref. A null result ends
                // the search, and the finally block then decides from find whether to return a
                // backup or display errors.
                LoadRestorableBackups(ref cursor, ref find, ref pRestoreDatasets);
                if (pRestoreDatasets == null)
                    return;

                // cursor.rdsetIdx is the loop variable itself, so any match recorded below carries
                // the index of the instance it came from.
                for (cursor.rdsetIdx = 0; cursor.rdsetIdx < pRestoreDatasets.cInstances; ++cursor.rdsetIdx)
                {
                    // LoadInstanceBackups is called before pDBsSet is read at this index, so this
                    // instance's database list can be filled before it is walked.
                    LoadInstanceBackups(ref cursor, ref find, ref pRestoreDatasets);
                    SmSqlDataSetDatabases pDBs = pRestoreDatasets.pDBsSet[cursor.rdsetIdx];
                    cursor.bByVdiskBackup = pDBs.bByVdisk;

                    // Per-instance reset. The database and filegroup indices start at 0, and the
                    // backup set and vdisk indices start at -1 until a loop positions them. The
                    // matched names are cleared so that a value left from the previous instance is
                    // not carried into a match recorded for this one.
                    cursor.dbIdx = 0;
                    cursor.fgIdx = 0;
                    cursor.bsetIdx = -1;
                    cursor.vsetIdx = -1;
                    cursor.strSqlSrvInstance = string.Empty;
                    cursor.strDatabase = string.Empty;
                    cursor.strFileGroup = string.Empty;

                    // By-vdisk instances keep the instance and database names per backup in
                    // pByVdiskSet, so matching happens at the vdisk-entry level. Other instances
                    // are matched on their server name and then on each database name.
                    if (pDBs.bByVdisk == true)
                    {
                        for (cursor.dbIdx = 0; cursor.dbIdx < pDBs.cDBs; ++cursor.dbIdx)
                        {
                            SmSqlDataSetDatabase pDB = pDBs.pDbSet[cursor.dbIdx];

                            // FindVdiskBackupDatabase decides whether this database is examined at
                            // all. Only then are its backups loaded with LoadDatabaseBackups and
                            // its filegroups walked.
                            if (FindVdiskBackupDatabase(cursor, ref find, pRestoreDatasets, pDB))
                            {
                                LoadDatabaseBackups(ref cursor, ref find, ref pRestoreDatasets, ref pDB);
                                for (cursor.fgIdx = 0; cursor.fgIdx < pDB.cFGs; ++cursor.fgIdx)
                                {
                                    SmSqlDataSetFileGroup pFG = pDB.pFGSet[cursor.fgIdx];
                                    if (true == find.MatchName(find.strFileGroup, pFG.wszFGName, ref cursor.strFileGroup))
                                    {
                                        for (cursor.bsetIdx = 0; cursor.bsetIdx < pFG.cSets; ++cursor.bsetIdx)
                                        {
                                            SmSqlDataSetBackup pBackup = pFG.pFullSet[cursor.bsetIdx];
                                            // One by-vdisk backup can cover several databases, and
                                            // each vdisk entry is a separate candidate. Both its
                                            // instance and its database name must match before
                                            // MatchBackup is asked about the backup itself.
                                            for (cursor.vsetIdx = 0; cursor.vsetIdx < pBackup.pByVdiskSet.cByVdiskDbs; ++cursor.vsetIdx)
                                            {
                                                if (find.MatchName(find.strSqlSrvInstance, pBackup.pByVdiskSet.ppwszInstance[cursor.vsetIdx], ref cursor.strSqlSrvInstance) == true &&
                                                    find.MatchName(find.strDatabase, pBackup.pByVdiskSet.ppwszDbName[cursor.vsetIdx], ref cursor.strDatabase) == true )
                                                {
                                                    if (true == find.MatchBackup(find, pRestoreDatasets, ref cursor))
                                                    {
                                                        // The found dataset is built from the cursor as it
                                                        // stands, so it holds the rdsetIdx, dbIdx, fgIdx,
                                                        // bsetIdx and vsetIdx of this hit. IsDone lets find
                                                        // end the walk early; otherwise every matching
                                                        // backup is added.
                                                        find.AddBackupFound(new SmSqlRestoreDataset(cursor));
                                                        if (find.IsDone() == true)
                                                            return;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        for (cursor.dbIdx = 0; cursor.dbIdx < pDBs.cDBs; ++cursor.dbIdx)
                        {
                            // The server name belongs to the whole instance. When MatchName
                            // rejects it, the break leaves the database loop and moves straight on
                            // to the next instance, so none of that instance's databases is
                            // checked.
                            if (false == find.MatchName(find.strSqlSrvInstanceLeaf, pDBs.wszServer, ref cursor.strSqlSrvInstance))
                                break;
                            SmSqlDataSetDatabase pDB = pDBs.pDbSet[cursor.dbIdx];

                            // foundInstCount rises once per database examined in an instance whose
                            // server matched, and foundDbCount once per database whose name
                            // matched. Both counters live in find and are passed on to
                            // DisplayErrorsFindingBackupsToRestore.
                            ++find.foundInstCount;
                            if (true == find.MatchName(find.strDatabase, pDB.wszDbName, ref cursor.strDatabase))
                            {
                                ++find.foundDbCount;
                                LoadDatabaseBackups(ref cursor, ref find, ref pRestoreDatasets, ref pDB);
                                for (cursor.fgIdx = 0; cursor.fgIdx < pDB.cFGs; ++cursor.fgIdx)
                                {
                                    SmSqlDataSetFileGroup pFG = pDB.pFGSet[cursor.fgIdx];
                                    if (true == find.MatchName(find.strFileGroup, pFG.wszFGName, ref cursor.strFileGroup))
                                    {
                                        for (cursor.bsetIdx = 0; cursor.bsetIdx < pFG.cSets; ++cursor.bsetIdx)
                                        {
                                            // In this layout bsetIdx alone identifies the backup,
                                            // so vsetIdx stays at -1 in every dataset recorded
                                            // here.
                                            if (true == find.MatchBackup(find, pRestoreDatasets, ref cursor))
                                            {
                                                find.AddBackupFound(new SmSqlRestoreDataset(cursor));
                                                if (find.IsDone() == true)
                                                    return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit, including the early returns and exceptions. A match is
                // returned with the dataset-exist flag and list index; otherwise the errors are
                // displayed. After an exception has been handled here, it still propagates to the
                // caller.
                if (true == find.IsFound())
                {
                    backupToRestore = find.GetBackupFound();                    
                    backupToRestore.SetDatasetExist(isDatasetExist);
                    backupToRestore.SetDatasetIndex(lstDatasetIndex);
                }
                else
                {
                    DisplayErrorsFindingBackupsToRestore(ref find);
                }
                cmd.WriteDebug("FindBackupToRestore_OnDemand-end");
            }

            return;
        }

        #region existing restorable list checking code
        /// <summary>
        /// Searches the datasets held in lstDataSet in order and stops at the first one in which
        /// IsDatasetExistForDb leaves find with a match. On success, pRestoreDatasets becomes that
        /// dataset, bDatasetExist becomes true, lstDatasetIndex gets its zero-based position (a hit
        /// in the third dataset gives 2) and true is returned. With an empty list or no hit, false
        /// is returned and pRestoreDatasets, bDatasetExist and lstDatasetIndex are left untouched.
        /// </summary>
        private bool ValidateDatasetForDb(ref GaldaLor.SnapManager.SMSQLServices.SmSqlDataSetInstances pRestoreDatasets,
                                          ref SmSqlRestoreDatasetCursor cursor, 
                                          ref SmSqlFindRestoreDataset find, 
                                          ref bool bDatasetExist,
                                          ref int lstDatasetIndex)
        {
            // cursor starts null and is nulled again after each miss. The caller therefore never
            // receives a cursor left inside a dataset that did not match.
            cursor = null;
            bool retVal = false;
            int datasetIndex = 0;

            foreach (SmSqlDataSetInstances pRestoreDataset in lstDataSet)
            {
                IsDatasetExistForDb(pRestoreDataset, ref cursor, ref find);
                if (true == find.IsFound())
                {
                    pRestoreDatasets = pRestoreDataset;
                    bDatasetExist = true;
                    lstDatasetIndex = datasetIndex;
                    retVal = true;
                    break;
                }
                else
                {
                    cursor = null;
                    datasetIndex++;
                }
            }
            return retVal;
        }


        /// <summary>
        /// Walks one held dataset with the same by-vdisk matching the finders use, but loads
        /// nothing, and adds each hit to find. Only instances with bByVdisk set are searched; the
        /// others contribute nothing. Any exception during the walk is caught and dropped, so find
        /// keeps whatever was added before it occurred.
        /// </summary>
        private void IsDatasetExistForDb(GaldaLor.SnapManager.SMSQLServices.SmSqlDataSetInstances pRestoreDatasets,
                                         ref SmSqlRestoreDatasetCursor cursor, 
                                         ref SmSqlFindRestoreDataset find
            )
        {
            // The cursor is always replaced, so the caller's ref receives a new cursor left
            // wherever this walk stopped.
            cursor = new SmSqlRestoreDatasetCursor();
            try
            {
                for (cursor.rdsetIdx = 0; cursor.rdsetIdx < pRestoreDatasets.cInstances; ++cursor.rdsetIdx)
                {
                    SmSqlDataSetDatabases pDBs = pRestoreDatasets.pDBsSet[cursor.rdsetIdx];
                    cursor.bByVdiskBackup = pDBs.bByVdisk;

                    cursor.dbIdx = 0;
                    cursor.fgIdx = 0;
                    cursor.bsetIdx = -1;
                    cursor.vsetIdx = -1;
                    cursor.strSqlSrvInstance = string.Empty;
                    cursor.strDatabase = string.Empty;
                    cursor.strFileGroup = string.Empty;

                    if (pDBs.bByVdisk == true)
                    {
                        for (cursor.dbIdx = 0; cursor.dbIdx < pDBs.cDBs; ++cursor.dbIdx)
                        {
                            SmSqlDataSetDatabase pDB = pDBs.pDbSet[cursor.dbIdx];

                            // LoadDatabaseBackups is not called here, so only backups already
                            // present in the held dataset are considered.
                            if (FindVdiskBackupDatabase(cursor, ref find, pRestoreDatasets, pDB))
                            {
                                for (cursor.fgIdx = 0; cursor.fgIdx < pDB.cFGs; ++cursor.fgIdx)
                                {
                                    SmSqlDataSetFileGroup pFG = pDB.pFGSet[cursor.fgIdx];
                                    if (true == find.MatchName(find.strFileGroup, pFG.wszFGName, ref cursor.strFileGroup))
                                    {
                                        for (cursor.bsetIdx = 0; cursor.bsetIdx < pFG.cSets; ++cursor.bsetIdx)
                                        {
                                            SmSqlDataSetBackup pBackup = pFG.pFullSet[cursor.bsetIdx];
                                            for (cursor.vsetIdx = 0; cursor.vsetIdx < pBackup.pByVdiskSet.cByVdiskDbs; ++cursor.vsetIdx)
                                            {
                                                if (find.MatchName(find.strSqlSrvInstance, pBackup.pByVdiskSet.ppwszInstance[cursor.vsetIdx], ref cursor.strSqlSrvInstance) == true &&
                                                    find.MatchName(find.strDatabase, pBackup.pByVdiskSet.ppwszDbName[cursor.vsetIdx], ref cursor.strDatabase) == true)
                                                {
                                                    if (true == find.MatchBackup(find, pRestoreDatasets, ref cursor))
                                                    {
                                                        find.AddBackupFound(new SmSqlRestoreDataset(cursor));
                                                        if (find.IsDone() == true)
                                                            return;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// All the instances are retrieved from discovery and merged into one list.
        /// Following code is to restorable backups of the required Database,instance and Backup name.
        /// This routine handles local and remote cases.
        /// </summary>
        public void FindBackupToRestore(ref SmSqlFindRestoreDataset find, ref SmSqlDataSetInstances pRestoreDatasets, ref SmSqlRestoreDataset backupToRestore)
        {
            // Same meaning as in FindBackupToRestore_OnDemand: false and -1 unless the held list
            // supplies the match.
            bool isDatasetExist = false;
            int lstDatasetIndex = -1;

            try
            {

                cmd.WriteDebug("FindBackupToRestore-begin, Backup:" +find.strBackup +" db:" + find.strDatabase + " ins:" + find.strSqlSrvInstance);


                SmSqlRestoreDatasetCursor cursor = null;
                // A match among the held datasets ends the search here. The finally block returns
                // it with the dataset-exist flag set and its list index.
                if (true == this.ValidateDatasetForDb(ref pRestoreDatasets, ref cursor, ref find, ref isDatasetExist, ref lstDatasetIndex))
                    return;

                cursor = new SmSqlRestoreDatasetCursor();
                // GetInstanceLeaf writes the leaf of the requested instance name through the ref.
                // The non-vdisk branch below compares this value, not the full name, with each
                // instance's server name.
                string strInstanceNameLeaf = String.Empty;
                SMSQLClientCommon.SmSqlSrvName.GetInstanceLeaf(find.strSqlSrvInstance, false, ref strInstanceNameLeaf);

                // Load backup set list
                if (false == find.datasetsLoaded)
                {
                    try
                    {
                        cmd.WriteObject("Retrieving backup list from SnapManager server. Please wait...");
                        // GetRestoreDataSets replaces pRestoreDatasets through out. A service
                        // fault is written as an error and ends the search, and the finally block
                        // still runs.
                        m_RstrAgent.m_PSPrvdr.restore.GetRestoreDataSets(out pRestoreDatasets, find.strHost, find.strSnapInfoDirectory, find.bArchiveOnly, false, true);
                    }
                    catch (FaultException<SmException> ex)
                    {
                        SmSqlErrorPs.WriteException(cmd, ex, "Failed to retrieve the backup dataset information from for the specified input parameters.",
                            ErrorCategory.ObjectNotFound, "Failed to retrieve the backup dataset information for restore.", apicontext);

                        return;
                    }
                    find.datasetsLoaded = true;
                }

                // A null dataset list skips the whole walk, and the finally block then reports
                // that nothing was found unless find holds a match.
                if (pRestoreDatasets != null)
                {
                    
                    for (cursor.rdsetIdx = 0; cursor.rdsetIdx < pRestoreDatasets.cInstances; ++cursor.rdsetIdx)
                    {
                        // An instance whose load was not attempted and whose database list is null
                        // or empty is filled in place by GetOneInstanceDataSets, through a ref to
                        // the array element. A fault for one instance writes an error naming that
                        // dataset and ends the whole search, not just that instance.
                        if (false == pRestoreDatasets.pDBsSet[cursor.rdsetIdx].bLoadAttempted)
                        {
                            try
                            {
                                if (pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet == null ||
                                    pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet != null && pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet.Length == 0)
                                {
                                    m_RstrAgent.m_PSPrvdr.admin.GetOneInstanceDataSets(pRestoreDatasets.pDBsSet[cursor.rdsetIdx].wszServer, find.strHost, ref pRestoreDatasets.pDBsSet[cursor.rdsetIdx], find.strSnapInfoDirectory);
                                }
                            }
                            catch (FaultException<SmException> ex)
                            {
                                string errorMessage = String.Format("Failed to retrieve the backup dataset '{0}' attributes from SnapManger for SQL Server.",
                                                                    SmSqlRestoreDataLoader.BuildRestoreDatasetName(find, pRestoreDatasets.pDBsSet[cursor.rdsetIdx].wszServer));

                                SmSqlErrorPs.WriteException(cmd, ex, errorMessage, ErrorCategory.ObjectNotFound, errorMessage, apicontext);

                                return;
                            }
                        }

                        // The element is read after the load above, so it holds any database list
                        // just filled in.
                        SmSqlDataSetDatabases pDBs = pRestoreDatasets.pDBsSet[cursor.rdsetIdx];
                        cursor.bByVdiskBackup = pDBs.bByVdisk;

                        cursor.dbIdx = 0;
                        cursor.fgIdx = 0;
                        cursor.bsetIdx = -1;
                        cursor.vsetIdx = -1;
                        cursor.strSqlSrvInstance = string.Empty;
                        cursor.strDatabase = string.Empty;
                        cursor.strFileGroup = string.Empty;

                        // Unlike FindBackupToRestore_OnDemand, this by-vdisk branch does not
                        // filter databases with FindVdiskBackupDatabase. Every filegroup of every
                        // database is scanned, and all matching is done on the vdisk entries.
                        if (pDBs.bByVdisk == true)
                        {
                            for (cursor.dbIdx = 0; cursor.dbIdx < pDBs.cDBs; ++cursor.dbIdx)
                            {
                                SmSqlDataSetDatabase pDB = pDBs.pDbSet[cursor.dbIdx];

                                for (cursor.fgIdx = 0; cursor.fgIdx < pDB.cFGs; ++cursor.fgIdx)
                                {
                                    SmSqlDataSetFileGroup pFG = pDB.pFGSet[cursor.fgIdx];
                                    if (true == find.MatchName(find.strFileGroup, pFG.wszFGName, ref cursor.strFileGroup))
                                    {
                                        for (cursor.bsetIdx = 0; cursor.bsetIdx < pFG.cSets; ++cursor.bsetIdx)
                                        {
                                            SmSqlDataSetBackup pBackup = pFG.pFullSet[cursor.bsetIdx];
                                            for (cursor.vsetIdx = 0; cursor.vsetIdx < pBackup.pByVdiskSet.cByVdiskDbs; ++cursor.vsetIdx)
                                            {
                                                // The three checks are joined with &&, so
                                                // MatchBackup runs only after both the instance and
                                                // the database name on this vdisk entry have
                                                // matched.
                                                if (find.MatchName(find.strSqlSrvInstance, pBackup.pByVdiskSet.ppwszInstance[cursor.vsetIdx], ref cursor.strSqlSrvInstance) == true &&
                                                    find.MatchName(find.strDatabase, pBackup.pByVdiskSet.ppwszDbName[cursor.vsetIdx], ref cursor.strDatabase) == true &&
                                                    find.MatchBackup(find, pRestoreDatasets, ref cursor))
                                                {
                                                    find.AddBackupFound(new SmSqlRestoreDataset(cursor));
                                                    if (find.IsDone() == true)
                                                        return;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (cursor.dbIdx = 0; cursor.dbIdx < pDBs.cDBs; ++cursor.dbIdx)
                            {
                                // Here the leaf computed above is compared with the server name. A
                                // mismatch leaves this instance at once, skipping its remaining
                                // databases.
                                if (false == find.MatchName(strInstanceNameLeaf, pDBs.wszServer, ref cursor.strSqlSrvInstance))
                                    break;
                                SmSqlDataSetDatabase pDB = pDBs.pDbSet[cursor.dbIdx];
                                if (true == find.MatchName(find.strDatabase, pDB.wszDbName, ref cursor.strDatabase))
                                {
                                    for (cursor.fgIdx = 0; cursor.fgIdx < pDB.cFGs; ++cursor.fgIdx)
                                    {
                                        SmSqlDataSetFileGroup pFG = pDB.pFGSet[cursor.fgIdx];
                                        if (true == find.MatchName(find.strFileGroup, pFG.wszFGName, ref cursor.strFileGroup))
                                        {
                                            for (cursor.bsetIdx = 0; cursor.bsetIdx < pFG.cSets; ++cursor.bsetIdx)
                                            {
                                                // In this branch bsetIdx alone identifies the backup
                                                // and vsetIdx stays -1 in what is recorded.
                                                if (true == find.MatchBackup(find, pRestoreDatasets, ref cursor))
                                                {
                                                    find.AddBackupFound(new SmSqlRestoreDataset(cursor));
                                                    if (find.IsDone() == true)
                                                        return;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit, as in FindBackupToRestore_OnDemand. It either copies the
                // match out with the flag and index, or displays the reasons nothing was found.
                if (true == find.IsFound())
                {
                    backupToRestore = find.GetBackupFound();
                    backupToRestore.SetDatasetExist(isDatasetExist);
                    backupToRestore.SetDatasetIndex(lstDatasetIndex);
                }
                else
                {
                    DisplayErrorsFindingBackupsToRestore(ref find);
                }
                cmd.WriteDebug("FindBackupToRestore-end");
            }

            return;
        }

        /// <summary>
        /// To Store Input parameters to SmSqlRestoreDb() REST API
        /// </summary>
        /// <param name="pLogByVDisk">SmSqlRestoreDb() Input parameter to populate</param>
        /// <param name="restoreIn">SmSqlRestoreDbIn</param>
        /// <param name="strFullBackTime">SnapShot date and time string</param>
        /// <param name="pLogsByVdisk">Pointer to SmSqlDataSetByVdiskLogs</param>
        /// <param name="pByVdiskSet">Pointer to SmSqlDataSetByVdisk</param>
        /// <param name="rstDb">Database to restore</param>
        /// <returns>bool type</returns>
        public bool GetByVDiskLogBackupStartIndex(ref SmSqlRestoreLogByVdisk pLogByVDisk, 
                                                  ref SmSqlRestoreDbIn restoreIn, 
                                                  ref String strFullBackTime,
                                                  SmSqlDataSetByVdiskLogs pLogsByVdisk,
                                                  SmSqlDataSetByVdisk pByVdiskSet,
                                                  SmSqlRestoreDatabase rstDb)
        {
            // Returns false without changes when the log set or the vdisk set is missing.
            // Otherwise each vdisk database of the full backup is matched to its log list, and
            // that entry's start index and log count are set. true is returned even when no log
            // list matches an entry, which then keeps its prior values (indices of -1 when freshly
            // created).
            if (pLogsByVdisk == null ||
                pLogsByVdisk == null ||
                pByVdiskSet == null)
            {
                cmd.WriteDebug("GetByVDiskLogBackupStartIndex::Invalid Input[pLogsByVdisk == null || pLogsByVdisk == null || pByVdiskSet == null]");
                return false;
            }
            if (pLogByVDisk == null)
            {
                // When the caller passes no result, one entry is created per vdisk database, with
                // instance and database indices of -1 meaning that no log list matched yet. Entry
                // idx always pairs with vdisk position idx, so a result passed in must already
                // hold at least cByVdiskDbs entries.
                pLogByVDisk = new SmSqlRestoreLogByVdisk();
                List<SmSqlRestoreLogOneByVdisk> lstLogOneByVdisk = new List<SmSqlRestoreLogOneByVdisk>();
                for (ulong i = 0; i < pByVdiskSet.cByVdiskDbs; i++)
                {
                    SmSqlRestoreLogOneByVdisk logOneByVdisk = new SmSqlRestoreLogOneByVdisk();
                    logOneByVdisk.nLogSetInstanceIndex = -1;
                    logOneByVdisk.nLogSetDbIndex = -1;
                    lstLogOneByVdisk.Add(logOneByVdisk);
                }
                pLogByVDisk.cByVdiskDbs = (uint)lstLogOneByVdisk.Count;
                pLogByVDisk.pOneLog = lstLogOneByVdisk.ToArray();
            }
            ulong idx;
            String inst, instLeaf;
            for (idx = 0; idx < pByVdiskSet.cByVdiskDbs; idx++)
            {
                // The full backup's last LSN and last recovery id for this vdisk database are the
                // reference points from which log selection begins.
                decimal decFullBackLSN = pByVdiskSet.pnLastLSN[idx];
                String lastRecoveryId = pByVdiskSet.ppwszLastRecoveryId[idx];
                for (int i = 0; i < (int)pLogsByVdisk.cByVInstance; i++)
                {
                    // The instance leaf is the part after the first backslash: HOST\SQL2 gives
                    // SQL2, and a plain SQL2 stays SQL2. It is compared with the log set's
                    // instance name without regard to case.
                    inst = pByVdiskSet.ppwszInstance[idx];
                    int pos = inst.IndexOf("\\");
                    if (pos != -1)
                        instLeaf = inst.Substring(pos + 1);
                    else
                        instLeaf = pByVdiskSet.ppwszInstance[idx];
                    if (pLogsByVdisk.pByVInstanceSet[i].wszInstance.ToLower() == instLeaf.ToLower())
                    {
                        for (int j = 0; j < (int)pLogsByVdisk.pByVInstanceSet[i].cByVDbs; j++)
                        {
                            // A log list is used only when its database name equals both the vdisk
                            // entry's database and the database being restored, ignoring case and
                            // surrounding spaces. Other vdisk databases in the same backup are
                            // left unset.
                            if (pLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].wszDbName.ToLower().Trim() == pByVdiskSet.ppwszDbName[idx].ToLower().Trim() &&
                                pByVdiskSet.ppwszDbName[idx].ToLower().Trim() == rstDb.strDBName.ToLower().Trim())
                            {
                                pLogByVDisk.pOneLog[idx].nLogSetInstanceIndex = i;
                                pLogByVDisk.pOneLog[idx].nLogSetDbIndex = j;

                                // Start and end both begin at cLogs, one past the last log, so if
                                // nothing moves them the count works out to zero.
                                // GetLogIndexRestoreAvailable is used when the logs are not sorted
                                // on LSN and receives both ends by ref; GetLogIndexRestoreOnLSN
                                // can move only the start.
                                pLogByVDisk.pOneLog[idx].nLogByVDiskStartIndex = (int)pLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].cLogs;
                                int end_cLogIdx = (int)pLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].cLogs;

                                if (pLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].bSortOnLSN == false)
                                {
                                    GetLogIndexRestoreAvailable(strFullBackTime, lastRecoveryId, decFullBackLSN, pLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].cLogs, pLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet, 
                                                                ref pLogByVDisk.pOneLog[idx].nLogByVDiskStartIndex,ref end_cLogIdx);
                                }
                                else
                                {
                                    GetLogIndexRestoreOnLSN(decFullBackLSN,pLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].cLogs, pLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet,
                                                                ref pLogByVDisk.pOneLog[idx].nLogByVDiskStartIndex);
                                }

                                // An nLogBkCount of -1 on restoreIn means all available logs. With
                                // cLogs 10 and start 4, the count is 10 - 4 = 6. Otherwise the
                                // rstDb.nLogBkCount logs must fit: asking for 3 gives 3, while
                                // asking for 7 needs 4 + 7 = 11 > 10 and raises a terminating
                                // error.
                                if (restoreIn.nLogBkCount == -1)
                                    pLogByVDisk.pOneLog[idx].nLogByVDiskCount = end_cLogIdx - pLogByVDisk.pOneLog[idx].nLogByVDiskStartIndex;
                                else
                                {
                                    if (end_cLogIdx < rstDb.nLogBkCount + pLogByVDisk.pOneLog[idx].nLogByVDiskStartIndex)
                                    {
                                        String restoreMsg = "\nThe number of transaction logs to be specified using -TransLogsToApply switch are not available in the Backup set. Enter appropriate value using -TransLogsToApply option.";
                                        cmd.WriteObject(restoreMsg);
                                        ThrowTerminatingError(new ErrorRecord(new Exception(restoreMsg), "Invalid Number of Transcation Logs ", ErrorCategory.InvalidArgument, this));
                                        return false;
                                    }
                                    else
                                        pLogByVDisk.pOneLog[idx].nLogByVDiskCount = rstDb.nLogBkCount;
                                }

                                // end_cLogIdx becomes one past the last chosen log, for example 4
                                // + 3 = 7. The point-in-time checks below use this bound.
                                end_cLogIdx = pLogByVDisk.pOneLog[idx].nLogByVDiskCount + pLogByVDisk.pOneLog[idx].nLogByVDiskStartIndex;

                                // Without point in time this entry is complete, and the break
                                // leaves the database loop.
                                if (!restoreIn.bPointInTime)
                                    break;

                                DateTime logPT = SMHelper.SMHelper.GetPointinTimeDateTime(rstDb.strPointInTime);
                                DateTime snapStart;
                                // The snapshot start comes from the vdisk entry's backup interval
                                // when that interval is valid, and otherwise from the full
                                // backup's time string.
                                if (pByVdiskSet.IsBkIntervalValid(idx))
                                {
                                    snapStart = pByVdiskSet.GetBkIntervalStart(idx);
                                }
                                else
                                {
                                    snapStart = SMHelper.SMHelper.GetDateTime(strFullBackTime);
                                }


                                DateTime logEnd;
                                // At least one log must be chosen, since a count of zero would
                                // make this index the log just before the start.
                                if (pLogByVDisk.pOneLog[idx].nLogByVDiskCount <= 0)
                                {
                                    String restoreMsg = "\nThe Point-in-time restore value specified is not valid.  No transaction logs are available to apply after the full backup.";
                                    cmd.WriteObject(restoreMsg);
                                    ThrowTerminatingError(new ErrorRecord(new Exception(restoreMsg), "Point-in-Time Restore Time stamp is invalid", ErrorCategory.InvalidArgument, this));
                                    return false;
                                }
                                // logEnd is taken from the last chosen log, at index end_cLogIdx -
                                // 1. ValidatePointInTime then judges logPT against the span from
                                // the snapshot start to that log.
                                SmSqlDataSetBackup pByVDisklog = pLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[end_cLogIdx - 1];
                                if (pByVDisklog.IsBkIntervalValid())
                                {
                                    logEnd = pByVDisklog.GetBkIntervalStart();
                                }
                                else
                                {
                                    logEnd = SMHelper.SMHelper.GetDateTime(pByVDisklog.wszTimeStamp);
                                }

                                if (!ValidatePointInTime(snapStart, logEnd, logPT))
                                {
                                    String restoreMsg = "\nThe Point-in-time restore value specified is not valid.";
                                    cmd.WriteObject(restoreMsg);
                                    ThrowTerminatingError(new ErrorRecord(new Exception(restoreMsg), "Point-in-Time Restore Time stamp is invalid", ErrorCategory.InvalidArgument, this));
                                    return false;
                                }
                                int endPIT = 0;
                                // GetLogsToApply searches the logs below end_cLogIdx for logPT and
                                // writes the end index into endPIT. The count becomes endPIT minus
                                // the start; for example, start 4 and endPIT 6 give 2 logs.
                                if (!GetLogsToApply(logPT, (ulong)end_cLogIdx, pLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet, ref endPIT))
                                {
                                    String restoreMsg = "\nThe Point-in-time restore value specified is not valid.  Can not locate the appropriate logs for the specified Point-in-time value in the available transaction logs.";
                                    cmd.WriteObject(restoreMsg);
                                    ThrowTerminatingError(new ErrorRecord(new Exception(restoreMsg), "Point-in-Time Restore Time stamp is invalid", ErrorCategory.InvalidArgument, cmd));
                                    return false;
                                }

                                pLogByVDisk.pOneLog[idx].nLogByVDiskCount = endPIT - pLogByVDisk.pOneLog[idx].nLogByVDiskStartIndex;
                                // The recomputed count is checked against end_cLogIdx, and a count
                                // above it raises a terminating error.
                                if (end_cLogIdx < pLogByVDisk.pOneLog[idx].nLogByVDiskCount)
                                {
                                    String restoreMsg = "\r\nCan not apply the Point-in-time restore value to the specified transaction logs. Verify the arguments specified for -TransLogsToApply and -PointInTime options are appropriate.";
                                    cmd.WriteObject(restoreMsg);
                                    ThrowTerminatingError(new ErrorRecord(new Exception(restoreMsg), "Point-in-Time Restore Time stamp is invalid", ErrorCategory.InvalidArgument, cmd));
                                    return false;
                                }
                                // The point in time is stored both as an OLE Automation date from
                                // ToOADate and as the text given in rstDb.strPointInTime.
                                pLogByVDisk.pOneLog[idx].bPointInTime = true;
                                pLogByVDisk.pOneLog[idx].dblPointInTime = logPT.ToOADate();
                                pLogByVDisk.pOneLog[idx].wszPointInTime = rstDb.strPointInTime;
                                break;
                            }
                        }
                        // This break runs once the first instance whose leaf name matches has been
                        // searched, whether or not any of its databases matched. Later instances
                        // are never checked for this vdisk entry.
                        break;
                    }
                }
            }
            // true signals only that the inputs were present; entries with no matching log list
            // keep their indices unset.
            return true;
        }
    }
}
