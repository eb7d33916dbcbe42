/*
 * Builds the per-database restore input records for the restore cmdlet. For each database selected
 * for restore, it finds the backup to use, groups databases that share a backup dataset, and
 * derives hosts, the remote copy, the log range, restore-to-mark and verification settings.
 * GetSetInputData makes two passes over m_RestoreDbs. The first pass fills the parallel lists
 * lstDataSet, lstRstDbIn and lstDatasetDB and stores each database's list position in
 * backupToRestore.lstDataSetIndex; the second pass reads back by that position.
 * InitializeCommonRestoreIn seeds every new record from the command-wide m_RestoreIn before the
 * per-database overrides are applied. Most problems end the command with a terminating error; a
 * failed detail fetch is only reported.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using GaldaLor.SnapManager.SMSQLServices;
using System.ServiceModel;
using System.Security.Principal;
using SMHelper;
using SMSQLClientCommon;

namespace SMSQLPSSnapIn
{
    public partial class SMSQLPSRestore : Cmdlet, IDisposable
    {
        /// <summary>
        /// Returns false when the input lookup step fails or a WriteError helper's result is
        /// returned, and true once every selected database has passed both passes. The first pass
        /// must finish for all databases before the LUN list is read and the second pass starts,
        /// because the second pass reads list entries by the index the first pass recorded.
        /// Whichever database resolves first fixes this.Backup, so all later databases are held to
        /// that same backup.
        /// </summary>
        public bool GetSetInputData(ref SMSQLPSRestoreData m_PSRstrData, ref SMSQLPSAgent m_RstrAgent)
        {
            try
            {
                cmd.WriteDebug("restore-backup::GetSetInputData-begin");

                this.GetSetVerificationServer();

                // Fills m_RestoreIn, which bCloneReplica, wszNewServer and
                // InitializeCommonRestoreIn read below. Nothing has been added to the lists yet
                // when a false result returns here.
                if (!this.GetSetInputDataForFindBackupToRestore(ref m_PSRstrData, ref m_RestoreIn, ref m_RstrAgent))
                {
                    return false;
                }

                bool bCloneReplica = m_RestoreIn.bCloneReplica;
                string wszNewServer = m_RestoreIn.wszNewServer;

                // The host used for the backup search and the LUN query starts as the Server value
                // and may be replaced by its host root. A non-empty BackupServer then overrides it
                // outright.
                string wszHostName = this.Server;
                SmSqlSrvName srvName = new SmSqlSrvName(this.Server);
                srvName.GetHostRoot(ref wszHostName);
                if (!string.IsNullOrEmpty(this.BackupServer))
                {
                    wszHostName = this.BackupServer;
                }

                // find all selected databases: which backup
                for (int iSelectedDb = 0; iSelectedDb < m_RestoreDbs.Count; iSelectedDb++)
                {
                  
                    // This local list hides the field of the same name. It receives what the
                    // finder returns for this database and is appended to this.lstDataSet only
                    // when a new dataset is created below.
                    SmSqlDataSetInstances lstDataSet = new SmSqlDataSetInstances();

                    // The search key is the chosen host plus this database's own instance and
                    // name. It is narrowed by the Backup value, SnapInfoDirectory and the archive,
                    // last-backup and archived-backup switches.
                    SmSqlFindRestoreDataset findRestoreDataset = new SmSqlFindRestoreDataset(this.cmd, this.Backup,
                        wszHostName, m_RestoreDbs[iSelectedDb].strSqlSrvInstance, m_RestoreDbs[iSelectedDb].strDBName,
                        string.Empty, this.SnapInfoDirectory, this.RestoreArchive, this.RestoreLastBackup, this.RestoreArchivedBackup);

                    // A fresh result object per database, so a cursor left by the previous
                    // database cannot leak into this one.
                    m_RestoreDbs[iSelectedDb].backupToRestore = new SmSqlRestoreDataset();

                    if (m_bEnableOnDemandExpand)
                    {
                        // Either finder fills lstDataSet and sets the cursor and flags in
                        // backupToRestore. m_bEnableOnDemandExpand alone picks which one runs.
                        this.FindBackupToRestore_OnDemand(ref findRestoreDataset, ref lstDataSet, ref m_RestoreDbs[iSelectedDb].backupToRestore);
                    }
                    else
                    {
                        this.FindBackupToRestore(ref findRestoreDataset, ref lstDataSet, ref m_RestoreDbs[iSelectedDb].backupToRestore);
                    }

                    if (this.m_RestoreIn.bReseed)
                    {
                        // get bsetindex
                        SmSqlRestoreDatasetCursor cursor = m_RestoreDbs[iSelectedDb].backupToRestore.cursor;
                        // The cursor's rdsetIdx, dbIdx, fgIdx and bsetIdx walk from dataset
                        // instance to database, file group and full backup. Reseeding is refused
                        // when that full backup is stream based.
                        if (lstDataSet.pDBsSet[cursor.rdsetIdx].
                            pDbSet[cursor.dbIdx].
                            pFGSet[cursor.fgIdx].
                            pFullSet[cursor.bsetIdx].
                            bStreamBased)
                        {
                            return this.WriteErrorForReseedStreamBackups(m_PSRstrData,
                                m_RestoreDbs[iSelectedDb]);
                        }
                    }

                    if (!m_RestoreDbs[iSelectedDb].backupToRestore.IsFound())
                    {
                        return this.WriteErrorForDatabaseNotFoundInBackups(m_PSRstrData,
                            m_RestoreDbs[iSelectedDb]);
                    }

                    // With no Backup given, the first database that resolves sets it. Each later
                    // database must resolve to the same backup name, compared through ToLower. For
                    // example, db1 resolving to backup A and db2 to backup B stops the command on
                    // db2.
                    if (string.IsNullOrEmpty(this.Backup))
                    {
                        this.Backup = m_RestoreDbs[iSelectedDb].backupToRestore.cursor.strBackup;
                    }

                    if (this.Backup.ToLower() != m_RestoreDbs[iSelectedDb].backupToRestore.cursor.strBackup.ToLower())
                    {
                        return this.WriteErrorForOnlyRst1BackupAtTime(m_PSRstrData,
                            m_RestoreDbs[iSelectedDb]);
                    }

                    // bDatasetExist false means this database opens a new dataset, so one entry is
                    // appended to each of the three lists. When it is true, lstDataSetIndex must
                    // already point at an existing entry, because the second pass reads it
                    // unconditionally.
                    if (!m_RestoreDbs[iSelectedDb].backupToRestore.bDatasetExist)
                    {
                        this.lstDataSet.Add(lstDataSet);
                      
                        SmSqlRestoreDbIn restoreIn = new SmSqlRestoreDbIn();
                        // Starts the record from the command-wide settings; the second pass
                        // overwrites the per-database fields.
                        this.InitializeCommonRestoreIn(ref restoreIn);

                        this.lstRstDbIn.Add(restoreIn);
                        SmSqlRestoreDatasetCursor cur = m_RestoreDbs[iSelectedDb].backupToRestore.cursor;
                        // This is the position of the entry just added to lstDataSet. lstRstDbIn
                        // and lstDatasetDB are read and replaced at the same position, so the
                        // three lists have to grow together.
                        m_RestoreDbs[iSelectedDb].backupToRestore.lstDataSetIndex = this.lstDataSet.Count - 1;
                        SmSqlDataSetDatabase ds = lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx];

                        // For a clone replica, the primary server is left empty. Sync, failover
                        // and readable-secondary options come from the command input, and the
                        // database entry carries the availability group names from m_PSRstrData.
                        if (bCloneReplica)
                        {
                            restoreIn.bCloneReplica = true;
                            restoreIn.wszPrimarySvr = "";
                            restoreIn.bSyncRep = m_RestoreIn.bSyncRep;
                            restoreIn.bFailMode = m_RestoreIn.bFailMode;
                            restoreIn.bReadableSecondary = m_RestoreIn.bReadableSecondary;
                            ds.wszAGName = m_PSRstrData.m_strAGs;
                        }

                        this.lstDatasetDB.Add(ds);

                    } // end new sqlsrv instance
                }

                // get vldlist info
                try
                {
                    // Loads the LUN list for the chosen host into m_pVldList.
                    // GetDetailRestoreDataSet receives this list for every new dataset in the
                    // second pass.
                    this.m_RstrAgent.m_PSPrvdr.config.GetLunList(wszHostName, out m_pVldList, 0, false);
                }
                catch (FaultException<SmException> fe)
                {
                    // Only a fault whose error code counts as failed stops the command. A fault
                    // with a non-failure code is passed over, and the second pass runs with
                    // whatever m_pVldList then holds.
                    if (SMSQLHResult.FAILED(fe.Detail.ErrorCode))
                    {
                        SMSQLPSAgent.WriteObject(this, fe, apicontext);
                        cmd.WriteObject("An Error occured while retrieving the LUN information.");
                        string sMessage = "An Error occured while retrieving the LUN information.";
                        this.ThrowTerminatingError(new ErrorRecord(new System.Exception(sMessage),
                                "[Failed to retrive LUN information]",
                                ErrorCategory.InvalidResult,
                                this.cmd)
                            );
                        return false;
                    }
                }


                // find appropriate backup for databases in -db param
                // to get restore index
                int nLogMax = -1;
                // nLogMax and db persist across iterations, but each is reassigned from the
                // current database before it is read.
                SmSqlRestoreDatabase db = null;

                for (int iSelectedDb = 0; iSelectedDb < m_RestoreDbs.Count; iSelectedDb++)
                {
                    bool bAlreadyExists = false;

                    // bAlreadyExists repeats the first pass's bDatasetExist. The blocks guarded by
                    // !bAlreadyExists therefore run only for databases that created their dataset,
                    // which keeps dataset-wide settings from being applied twice.
                    db = m_RestoreDbs[iSelectedDb];
                    SmSqlRestoreDatasetCursor cur = db.backupToRestore.cursor;

                    // The dataset and its restore record are both fetched by the position the
                    // first pass stored.
                    SmSqlDataSetInstances lstDataSet = this.lstDataSet[db.backupToRestore.lstDataSetIndex];
                    SmSqlRestoreDbIn restoreIn = this.lstRstDbIn[db.backupToRestore.lstDataSetIndex];

                    // dataset already exists
                    bAlreadyExists = db.backupToRestore.bDatasetExist;

                    if (cur.IsVdisk())
                    {
                        this.cmd.WriteDebug(" ByVDISK: DB FOUND in backup:" + db.strDBName
                            + " backupIndex:" + db.backupToRestore.cursor.bsetIdx);

                        // For by-vdisk datasets, one full backup holds several databases, each in
                        // its own slot vsetIdx of pByVdiskSet.
                        SmSqlDataSetFileGroup fg = lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx].pFGSet[cur.fgIdx];
                        SmSqlDataSetByVdisk byVDiskSet = fg.pFullSet[cur.bsetIdx].pByVdiskSet;

                        // Marks this database's slot as selected and counts it. Several databases
                        // sharing the set each mark their own slot.
                        byVDiskSet.pbSelected[cur.vsetIdx] = true;
                        byVDiskSet.cByVDbSelected++;

                        // Per-slot recovery and target instance come from the database input,
                        // except in clone replica mode, where the block below fills them for every
                        // slot.
                        if (!bCloneReplica)
                        {
                            byVDiskSet.pbRecovery[cur.vsetIdx] = db.bRecoverDb;
                            byVDiskSet.ppwszNewInstance[cur.vsetIdx] = db.strNewSqlSrvInstance;

                        }

                        // The new database name is set per slot in every mode.
                        byVDiskSet.ppwszNewDbName[cur.vsetIdx] = db.strNewDbName;

                        if (!bAlreadyExists)
                        {
                            restoreIn.wszOldInstance = lstDataSet.pDBsSet[cur.rdsetIdx].wszServer;
                            restoreIn.wszNewDbName = db.strNewDbName;
                            restoreIn.wszNewServer = db.strNewSqlSrvInstance;
                            if (bCloneReplica)
                            {
                                // In clone replica mode, the AG name and instance arrays are
                                // reallocated to cByVdiskDbs entries. Every slot gets recovery
                                // off, the AG names from m_PSRstrData and the new server from
                                // m_RestoreIn. For example, a set of 3 databases gets the same
                                // instance in all 3 slots, not only in the selected one.
                                UInt32 dbsCount = byVDiskSet.cByVdiskDbs;
                                byVDiskSet.ppwszAGName = new string[dbsCount];
                                byVDiskSet.ppwszNewInstance = new string[dbsCount];

                                for (int i = 0; i < dbsCount; i++)
                                {
                                    byVDiskSet.pbRecovery[i] = false;
                                    byVDiskSet.ppwszAGName[i] = m_PSRstrData.m_strAGs;
                                    byVDiskSet.ppwszNewInstance[i] = wszNewServer;
                                }
                            }
                        }
                    }
                    else
                    {
                        this.cmd.WriteDebug(" NON VDISK: DB FOUND in backup:" + db.strDBName
                            + " backupIndex:" + cur.bsetIdx);

                        // Unlike the vdisk branch, these fields are written for every database,
                        // whether or not the dataset already existed. When several databases share
                        // a dataset, the last one handled leaves its values.
                        restoreIn.wszOldInstance = lstDataSet.pDBsSet[cur.rdsetIdx].wszServer;
                        restoreIn.wszNewDbName = db.strNewDbName;
                        restoreIn.wszNewServer = db.strNewSqlSrvInstance;
                        restoreIn.bRecovery = db.bRecoverDb;
                    }

                    // Index of the chosen remote backup. It stays -1 when none is picked, and is
                    // stored as nSelRemoteBackup on the full backup below.
                    int nLogStartIndex = -1;
                    // Defaults to the dataset's host. For a new dataset,
                    // GetHostNamesBySmSqlDataSetInstances may replace it and also sets the
                    // AlwaysOn node, and both go to the detail fetch below.
                    string wszOldHost = lstDataSet.wszHost;
                    string wszAOHost = null;

                    if (!bAlreadyExists)
                    {
                        // A user-supplied standby path replaces the standby file copied from the
                        // command-wide input.
                        if (!string.IsNullOrEmpty(this.StandbyPath))
                        {
                            // take input from user and assign the same
                            restoreIn.wszStandbyFile = StandbyPath;
                        }

                        // get the host names
                        SmSqlPSDenaliHelper.GetHostNamesBySmSqlDataSetInstances(lstDataSet, cur.rdsetIdx, ref wszOldHost, ref wszAOHost);

                        // Dataset-wide fields: hosts, file group name, the full backup and file
                        // group indices taken straight from the cursor, and the agent's SQL
                        // instance.
                        restoreIn.bInternalCall = false;
                        restoreIn.wszAlwaysOnNode = wszAOHost;
                        restoreIn.wszOldHost = wszOldHost;
                        restoreIn.wszFGName = lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx].pFGSet[cur.fgIdx].wszFGName;
                        restoreIn.nFullBkIndex = cur.bsetIdx;
                        restoreIn.nFileGroupIndex = cur.fgIdx;
                        restoreIn.wszSQLInstance = this.m_RstrAgent.SQLInstance;



                        //check idf remote backup selected
                        bool bRemoteBackup = lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx].
                            pFGSet[cur.fgIdx].pFullSet[cur.bsetIdx].bRemoteBackup;
                        // With archived restore requested, the chosen full backup must have remote
                        // copies or the command stops. Without it, the local backup is used and
                        // none of the remote fields change.
                        if (this.RestoreArchivedBackup)
                        {
                            cmd.WriteDebug("RestoreArchivedBackup = true");
                            if (bRemoteBackup)
                            {
                                //if remote backups (i.e snapvault secondary) exist then use the
                                //user's input to pick which one to use
                                if (lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx].
                                    pFGSet[cur.fgIdx].pFullSet[cur.bsetIdx].nRemoteBackup > 0)
                                {
                                    // A non-null SnapVaultSecondary restricts the choice to a
                                    // remote copy holding every given storage system and volume
                                    // pair. Otherwise, the first remote copy, index 0, is used.
                                    if (this.SnapVaultSecondary != null)
                                    {
                                        // get the volume and filer name from the input
                                        List<string> volNames = new List<string>();
                                        List<string> filerNames = new List<string>();
                                        // Fills the two lists in parallel, so filerNames[i] and
                                        // volNames[i] form one pair.
                                        this.GetRemoteVolumeFilerList(ref volNames, ref filerNames);

                                        // Both lists must be non-empty and of equal length. For
                                        // example, two volumes with one storage system are
                                        // rejected here, before any search.
                                        if ((volNames.Count == 0) || (filerNames.Count == 0)
                                            || (filerNames.Count != volNames.Count))
                                        {
                                            string errMsg = "Please verify your input for snapvault secondary volume and storage system. Please run Get-Backup cmdlet to get detail list of remote backups.";
                                            errMsg += "Please specify the correct snapVault secondary volume required for the restore using <storage system:volume name> format, or remove the -SnapVaultSecondary switch to restore a remote backup selected by SnapManager automatically.";
                                            cmd.ThrowTerminatingError(new ErrorRecord(
                                                    new System.Exception(errMsg),
                                                    "Invalid Input",
                                                    ErrorCategory.InvalidOperation,
                                                    this)
                                                );
                                            return false;
                                        }
                                        //find remote backup selected
                                        bool bFound = false;
                                        // Picks the first remote backup that holds every requested
                                        // pair. With pairs f1:v1 and f2:v2, a remote backup 0
                                        // holding only f1:v1 fails on the second pair and is
                                        // skipped; a remote backup 1 holding both sets
                                        // nLogStartIndex to 1.
                                        for (int iRemBackup = 0;
                                            iRemBackup < lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx].
                                            pFGSet[cur.fgIdx].pFullSet[cur.bsetIdx].nRemoteBackup;
                                            iRemBackup++)
                                        {
                                            bFound = false;
                                            SmSqlNativeRemoteVolumeInfo remBlk = lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx].
                                                pFGSet[cur.fgIdx].pFullSet[cur.bsetIdx].pRemoteBackups[iRemBackup];

                                            for (int jRemVol = 0; jRemVol < volNames.Count; jRemVol++)
                                            {
                                                string volName = volNames[jRemVol];
                                                string filerName = filerNames[jRemVol];
                                                // Reset per pair, so once this pair's volume scan
                                                // ends, bFound reports only this pair. The break
                                                // below then rejects the remote backup at its first
                                                // missing pair.
                                                bFound = false;

                                                for (int iVolReloc = 0; iVolReloc < remBlk.nVolumes; iVolReloc++)
                                                {
                                                    SmSqlRemoteBackupVolume vol = remBlk.pRemoteVolList[iVolReloc];
                                                    // Both the volume name and the storage system name
                                                    // compare case-insensitively.
                                                    if ((vol.wszStorageVolumeName.Equals(volName, StringComparison.OrdinalIgnoreCase))
                                                        && (vol.wszStorageSystemName.Equals(filerName, StringComparison.OrdinalIgnoreCase)))
                                                    {
                                                        bFound = true;
                                                        break;
                                                    }
                                                }
                                                if (!bFound) break;
                                            }

                                            if (bFound)
                                            {
                                                cmd.WriteDebug("Selected remote backup Index: "
                                                    + iRemBackup.ToString());
                                                nLogStartIndex = iRemBackup;
                                                break;
                                            }
                                        }

                                        // Reached when no remote backup held all the requested
                                        // pairs.
                                        if (!bFound)
                                        {
                                            string errMessage = "Selected backup doesn't exist on selected snapvault secondary volumes. Please run Get-Backup cmdlet to get detail list of remote backups.";
                                            errMessage += "Please specify the correct snapVault secondary volume required for the restore using <storage system:volume name> format, or remove the -SnapVaultSecondary switch to restore a remote backup selected by SnapManager automatically.";
                                            cmd.ThrowTerminatingError(new ErrorRecord(
                                                    new System.Exception(errMessage),
                                                    "Invalid Input",
                                                    ErrorCategory.InvalidOperation,
                                                    this)
                                                );
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        // Without a SnapVaultSecondary choice, the first remote
                                        // copy is used.
                                        nLogStartIndex = 0;
                                    }
                                }


                                // Also reached when the full backup is marked remote but
                                // nRemoteBackup is 0; nLogStartIndex then stays -1 while the
                                // archived restore is still switched on.
                                cmd.WriteDebug("The Archive backup will be used for restore.");
                                restoreIn.bUseRemoteBackup = true;
                                restoreIn.bNoLocalAccessToRemoteBackup = this.NoAccessToRemoteBackup;
                                restoreIn.wszProxyServer = string.Empty;
                                // The proxy server is passed only when the restore server has no
                                // direct access to the archive storage; otherwise it stays empty.
                                if (this.NoAccessToRemoteBackup)
                                {
                                    restoreIn.wszProxyServer = this.ProxyServer;
                                }
                            }
                            else
                            {
                                // no archive backup exists
                                string errMessage = "There is no archived backup available for restore.\n";
                                errMessage += "Please specify a different backup for restore (or) remove the -RestoreRemoteBackup switch to restore the local backup.";
                                cmd.ThrowTerminatingError(new ErrorRecord(
                                        new System.Exception(errMessage),
                                        "Invalid Input",
                                        ErrorCategory.InvalidOperation,
                                        this)
                                    );
                                return false;
                            }
                        }
                        else
                        {
                            cmd.WriteDebug("RestoreArchivedBackup = false");
                        }

                        // Taken from the dataset instance, replacing the command-wide value copied
                        // earlier. The log range code below branches on it.
                        restoreIn.bByVdisk = lstDataSet.pDBsSet[cur.rdsetIdx].bByVdisk;

                    }   // end !bAlreadyExists

                    if (!bAlreadyExists)
                    {
                        try
                        {
                            cmd.WriteObject("Retrieving detailed restore data set info from SnapManager server. Please wait...");

                            // Log backup scope for the detail fetch: none when m_PSRstrData asks
                            // for none, primary only when IgnoreRepLogs is set, otherwise all. It
                            // is stored on the database entry the fetch receives.
                            if (m_PSRstrData.m_eFetchLogBackups == EnumFetchLogbackups.SM_DONT_FETCH_LOGBACKUPS)
                            {
                                lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx].eFetchLogBackups = EnumFetchLogbackups.SM_DONT_FETCH_LOGBACKUPS;
                            }
                            else if (this.IgnoreRepLogs)
                            {
                                lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx].eFetchLogBackups = EnumFetchLogbackups.SM_FETCH_LOGBACKUPS_FOR_PRIMARY;
                            }
                            else
                            {
                                lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx].eFetchLogBackups = EnumFetchLogbackups.SM_FETCH_LOGBACKUPS_ALL;
                            }

                            // Refreshes this database's dataset entry in place, passed by ref, for
                            // the chosen full backup, including the log sets the range code below
                            // reads. pDbs receives the per-database details checked next.
                            this.m_RstrAgent.m_PSPrvdr.restore.GetDetailRestoreDataSet(ref lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx],
                                wszOldHost, cur.bsetIdx, false, lstDataSet.pDBsSet[cur.rdsetIdx].wszServer, this.m_pVldList, wszAOHost, false, out pDbs);

                            // Mounting is refused when the first returned database is already at
                            // clone level 2 or higher.
                            if (m_RestoreIn.bMountDB && pDbs != null && pDbs.pDb[0].lCloneLevel >= 2)
                            {
                                string sMessage = "Clone is not supported beyond Level2.";
                                cmd.ThrowTerminatingError(new ErrorRecord(
                                    new System.Exception(sMessage),
                                    "Invalid Input",
                                    ErrorCategory.InvalidOperation,
                                    this)
                                );
                                return false;

                            }
                        }
                        catch (FaultException<SmException> fe)
                        {
                            // A failed fetch is reported to output and verbose but does not stop
                            // the restore. The log range below then works on the entry as the
                            // finder returned it.
                            if (SMSQLHResult.FAILED(fe.Detail.ErrorCode))
                            {
                                cmd.WriteObject("Failed to retrieve the detailed Restore Data set information.[The 'double' based time stamp comparsion will not be used.]");
                                string message = "Failed to retrieve the detailed Restore Data set information.\n"
                                    + "[The 'double' based time stamp comparsion will not be used.].Please check the results of the operation.\n"
                                    + SMSQLErrorHandler.Format(fe);
                                cmd.WriteVerbose(message);
                            }
                        }
                    }

                    // work on logsets index : and cmd opts log param

                    SmSqlDataSetDatabase dsDb = lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx];
                    // nLogMax starts at the log set count. It is passed by ref to the log search
                    // helpers and ends up as nLogBkStartIndex. On the vdisk path it stays at the
                    // count.
                    nLogMax = (int)lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx].cLogSets;

                    // Replaces the lstDatasetDB entry at this dataset's position with the current
                    // database entry. Removing and inserting at the same index keeps it aligned
                    // with lstDataSet and lstRstDbIn.
                    this.lstDatasetDB.RemoveAt(db.backupToRestore.lstDataSetIndex);

                    SmSqlDataSetDatabase dsDb2 = lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx];

                    if (!bAlreadyExists)
                    {
                        // Records the chosen remote backup, or -1, on the full backup of a new
                        // dataset.
                        dsDb2.pFGSet[cur.fgIdx].pFullSet[cur.bsetIdx].nSelRemoteBackup = nLogStartIndex;
                    }

                    this.lstDatasetDB.Insert(db.backupToRestore.lstDataSetIndex, dsDb2);

                    // LSN, recovery id and timestamp of the chosen full backup; the log search
                    // uses them to find logs that follow it.
                    decimal lastLSN = lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx].pFGSet[cur.fgIdx].pFullSet[cur.bsetIdx].nLastLSN;
                    string lastRecoveryId = lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx].pFGSet[cur.fgIdx].pFullSet[cur.bsetIdx].wszLastRecoveryId;
                    string fullBkTimestamp = lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx].pFGSet[cur.fgIdx].pFullSet[cur.bsetIdx].wszTimeStamp;
                    // Drops the first character. An empty timestamp would make Substring throw,
                    // which the outer catch turns into a terminating error.
                    fullBkTimestamp = fullBkTimestamp.Substring(1); // remove pre space

                    // search start log: of none vdisk
                    if (!restoreIn.bByVdisk)
                    {
                        // nLogMin starts as the log set count and marks the end of usable logs, so
                        // pLogSet[nLogMin - 1] is the last one. Without LSN ordering, both bounds
                        // come from the timestamp, recovery id and LSN; with it, only nLogMax
                        // moves. Vdisk datasets skip this and take their log range from
                        // GetByVDiskLogBackupStartIndex instead.
                        int nLogMin = (int)dsDb.cLogSets;
                        if (!dsDb.bSortOnLSN)
                        {
                            GetLogIndexRestoreAvailable(fullBkTimestamp, lastRecoveryId, lastLSN,
                            dsDb.cLogSets, dsDb.pLogSet, ref nLogMax, ref nLogMin);
                        }
                        else
                        {
                            GetLogIndexRestoreOnLSN(lastLSN, dsDb.cLogSets, dsDb.pLogSet,
                            ref nLogMax);
                        }

                        // apply log restore point in time
                        DateTime dtToday = DateTime.Now;
                        // The target time defaults to now and is replaced by the database's
                        // point-in-time string when one is given.
                        if (!string.IsNullOrEmpty(db.strPointInTime))
                        {
                            dtToday = SMHelper.SMHelper.GetPointinTimeDateTime(db.strPointInTime);
                        }

                        // The target must lie between the full backup's start and the start of the
                        // last usable log. Each is taken from the backup interval when valid and
                        // otherwise parsed from the timestamp.
                        if (restoreIn.bPointInTime)
                        {
                            SmSqlDataSetBackup firstBk = dsDb.pFGSet[cur.fgIdx].pFullSet[cur.bsetIdx];
                            DateTime dtFirst;
                            if (firstBk.IsBkIntervalValid())
                            {
                                dtFirst = firstBk.GetBkIntervalStart();
                            }
                            else
                            {
                                dtFirst = SMHelper.SMHelper.GetDateTime(fullBkTimestamp);
                            }

                            // Needs nLogMin of at least 1, since the last usable log is read at
                            // nLogMin - 1.
                            SmSqlDataSetBackup lastBk = dsDb.pLogSet[nLogMin - 1];
                            DateTime dtLast;
                            if (lastBk.IsBkIntervalValid())
                            {
                                dtLast = lastBk.GetBkIntervalStart();
                            }
                            else
                            {
                                dtLast = SMHelper.SMHelper.GetDateTime(lastBk.wszTimeStamp);
                            }

                            if (!ValidatePointInTime(dtFirst, dtLast, dtToday))
                            {
                                string sMessage1 = "\nThe Point-in-time string restore value specified is not valid. Enter appropriate Point-in-time restore value.";


                                this.cmd.WriteObject(sMessage1);
                                this.ThrowTerminatingError(new ErrorRecord(
                                new System.Exception(sMessage1),
                                "Point-in-Time Restore Time stamp is invalid",
                                ErrorCategory.InvalidArgument,
                                this)
                                );
                                return false;

                            }

                            restoreIn.wszPointInTime = db.strPointInTime;

                            int nLogStandInNotAppliedIndex = 0;

                            // Searches the logs below nLogMin for the target time and sets
                            // nLogStandInNotAppliedIndex. The count is that index minus the start;
                            // for example, 7 - 3 gives 4 logs starting at index 3.
                            if (!GetLogsToApply(dtToday, (ulong)nLogMin, dsDb.pLogSet,
                                ref nLogStandInNotAppliedIndex))
                            {
                                string message1 = "\r\nCan not locate the appropriate transaction logs to apply using the Point-in-time and number of logs to apply option. Verify the arguments specified using -L and -O option are appropriate.";

                                this.cmd.WriteObject(message1);
                                this.ThrowTerminatingError(new ErrorRecord(
                                        new System.Exception(message1),
                                        "No Appropriate Transaction Logs available",
                                        ErrorCategory.InvalidArgument,
                                        this)
                                    );
                                return false;
                            }
                            restoreIn.nLogBkCount = nLogStandInNotAppliedIndex - nLogMax;
                        }
                        else
                        {
                            // A count of -1 asks for every log from the start to the end bound. A
                            // count that runs past nLogMin is cut back. For example, with start 2,
                            // end 10 and count 12, 2 + 12 exceeds 10, so the count becomes 8.
                            if (restoreIn.nLogBkCount == -1)
                            {
                                restoreIn.nLogBkCount = nLogMin - nLogMax;
                            }
                            if ((nLogMax + restoreIn.nLogBkCount) > nLogMin)
                            {
                                restoreIn.nLogBkCount = nLogMin - nLogMax;
                            }
                        }

                    }
                    else
                    {
                        // apply for vdisk
                        GetByVDiskLogBackupStartIndex(ref restoreIn.pLogByVDisk,
                            ref restoreIn, ref fullBkTimestamp, dsDb.pLogsByVdisk,
                            dsDb.pFGSet[cur.fgIdx].pFullSet[cur.bsetIdx].pByVdiskSet, db);
                    }

                    // Restore to mark takes the mark name and time from the database input and the
                    // before-mark switch from the command.
                    if (restoreIn.bUseRestoreToMark)
                    {
                        restoreIn.wszMarkName = db.strMarkName;
                        restoreIn.wszMarkTime = db.strMarkTime;
                        restoreIn.bRestoreBeforeMark = RestoreBeforeMark;

                        // vdiksk based logindex end is set : only non vdisk in this block
                        if (!restoreIn.bByVdisk)
                        {
                            string message1 = "Restore to Mark:" + db.strDBName
                                + " Mark:" + db.strMarkName + " MarkTime:" + db.strMarkTime;
                            this.cmd.WriteVerbose(message1);

                            // Exclusive end of the log range chosen above. For example, start 3
                            // with count 4 gives 7, so pLogSet[6] is the last log read for dtLast.
                            int lastLogIndex = restoreIn.nLogBkCount + nLogMax;

                            DateTime dtFirst;
                            SmSqlDataSetBackup firstBk = dsDb.pFGSet[cur.fgIdx].pFullSet[cur.bsetIdx];
                            if (firstBk.IsBkIntervalValid())
                            {
                                dtFirst = firstBk.GetBkIntervalStart();
                            }
                            else
                            {
                                dtFirst = SMHelper.SMHelper.GetDateTime(fullBkTimestamp);
                            }
                            DateTime dtLast;
                            SmSqlDataSetBackup lastBk = dsDb.pLogSet[lastLogIndex - 1];
                            if (lastBk.IsBkIntervalValid())
                            {
                                dtLast = lastBk.GetBkIntervalStart();
                            }
                            else
                            {
                                dtLast = SMHelper.SMHelper.GetDateTime(lastBk.wszTimeStamp);
                            }

                            // With no mark time, the count chosen above stands.
                            if (!string.IsNullOrEmpty(db.strMarkTime))
                            {
                                DateTime dtToday = GetRestoreToMarkTime(db.strMarkTime);

                                // Validation and recounting run only when the end index is above 1
                                // and the full backup starts before the last log; otherwise the
                                // earlier count stands.
                                if ((lastLogIndex > 1) && (dtFirst < dtLast))
                                {
                                    if (!ValidatePointInTime(dtFirst, dtLast, dtToday))
                                    {
                                        string message11 = "\nThe Restore to Mark Time value specified is not valid. Enter appropriate Restore to Mark Time value.";
                                        this.cmd.WriteObject(message11);
                                        this.ThrowTerminatingError(new ErrorRecord(
                                                new System.Exception(message11),
                                                "Restore  To Mark Time is invalid",
                                                ErrorCategory.InvalidArgument,
                                                this)
                                            );
                                        return false;

                                    }
                                    int logStandInNotAppliedIndex = 0;

                                    // Same search as the point-in-time case, bounded by the
                                    // current end index instead of nLogMin.
                                    if (!GetLogsToApply(dtToday, (ulong)lastLogIndex, dsDb.pLogSet,
                                        ref logStandInNotAppliedIndex))
                                    {
                                        string message12 = "\r\nCan not locate the appropriate transaction logs to apply using the Restore to Mark Time, and number of logs to apply option. Verify the arguments specified are appropriate.";
                                        this.cmd.WriteObject(message12);
                                        this.ThrowTerminatingError(new ErrorRecord(
                            new System.Exception(message12),
                            "No Appropriate Transaction Logs available",
                            ErrorCategory.InvalidArgument,
                            this)
                        );
                                        return false;
                                    }
                                    // The count is recomputed from the mark time in the same way,
                                    // as first unapplied index minus start.
                                    restoreIn.nLogBkCount = logStandInNotAppliedIndex - nLogMax;

                                }
                            }
                        }
                        else
                        {
                            // Vdisk datasets set their mark range through this helper instead of
                            // the index arithmetic above.
                            GetByVDiskLogRestoreToMark(ref restoreIn.pLogByVDisk,
                                ref fullBkTimestamp, dsDb.pLogsByVdisk,
                                dsDb.pFGSet[cur.fgIdx].pFullSet[cur.bsetIdx].pByVdiskSet, db);

                        }
                    }

                    // verify param: remote backup : commit through reconcile
                    if (!bAlreadyExists)
                    {

                        // The remaining settings apply once, for the database that created the
                        // dataset.
                        restoreIn.bStreamBased = lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx].pFGSet[cur.fgIdx].pFullSet[cur.bsetIdx].bStreamBased;

                      

                        // Verification is turned on when the backup itself did not run DBCC, with
                        // or without skipped indexes. A verify already on from the command input
                        // stays on, and VerifyDisable switches it off in every case.
                        if ((lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx].pFGSet[cur.fgIdx].pFullSet[cur.bsetIdx].nDBCC
                                    != EnumDBCCResult.SM_DBCC_RUN_BY_BACKUP)
                            && (lstDataSet.pDBsSet[cur.rdsetIdx].pDbSet[cur.dbIdx].pFGSet[cur.fgIdx].pFullSet[cur.bsetIdx].nDBCC
                                != EnumDBCCResult.SM_DBCC_RUN_BY_BACKUP_SKIPPED_INDEXES))
                        {
                            // run the dbcc as post operation
                            // if the backup did not run a dbcc
                            restoreIn.bVerify = true;
                        }

                        // Start of the log range found above. For vdisk datasets, this is still
                        // the log set count.
                        restoreIn.nLogBkStartIndex = nLogMax;

                        if (this.VerifyDisable)
                        {
                            restoreIn.bVerify = false;
                        }

                        restoreIn.bRunVerifOnDestVolumes = this.VerDestVolume;

                        // get the verify information
                        if (restoreIn.bVerify)
                        {
                            // Verification details are gathered only when verification is still on
                            // after VerifyDisable.
                            this.GetSetInputVerifyData(ref restoreIn);
                        }

                        //the backup is archived backup. the user must either provide the access to the archived backup storage
                        // or the user must pick any local access point.
                        if (this.RestoreArchivedBackup && restoreIn.bUseRemoteBackup)
                        {

                            cmd.WriteDebug("the archived backup will be used for restore");

                            // Messages only; the remote-backup fields were already set in the
                            // selection block above.
                            this.cmd.WriteObject("The archived backup will be used for restore.");
                            //report when restore server has no access to archive storage
                            if (NoAccessToRemoteBackup)
                            {

                                cmd.WriteObject("Restore server does not have access to archived backup storage.");
                                var proxy = string.Empty;
                                // An empty proxy is shown when none was given.
                                if (!string.IsNullOrEmpty(ProxyServer))
                                {
                                    proxy = ProxyServer;
                                }
                                cmd.WriteObject("The following proxy server will be used for archived backup storage acces : " + proxy);

                            }
                        }

                        // run cmds
                        this.GetSetInputDataRunCmd(ref restoreIn);
                    }   // if !exists
                }

                // Reached only after every selected database passed both passes.
                return true;
            }
            catch (Exception e)
            {
                // Any exception not handled above is logged to the API context and the debug
                // stream, then turned into a terminating OpenError.
                SMSQLPSAgent.WriteObject(this, e, apicontext);
                cmd.WriteDebug("An Error occured while executing restore-backup.\nPlease check the SnapManager Reports/Windows EventLogs for more information.\n Details: " + SMSQLErrorHandler.FormatEx(e));
                this.ThrowTerminatingError(new ErrorRecord(
                                    new System.Exception("An Unexpected Error occured while executing restore-backup.\n Details: " + SMSQLErrorHandler.Format(e)),
                                    "[restore-backup :: operation failed]",
                                    ErrorCategory.OpenError,
                                    this.cmd)
                                );
                return false;
            }
            finally
            {
                // Runs on every exit path, including early returns and thrown errors, so the end
                // marker is always written.
                cmd.WriteDebug("restore-backup::GetSetInputData-end");
            }
        }

        /// <summary>
        /// Copies the command-wide settings from m_RestoreIn into a new per-dataset record, field
        /// by field. GetSetInputData then overwrites the per-database values, such as instances,
        /// database name, indices and log count. Fields not listed here keep the values of a newly
        /// constructed SmSqlRestoreDbIn.
        /// </summary>
        private void InitializeCommonRestoreIn(ref SmSqlRestoreDbIn restoreIn)
        {
            restoreIn.bArchiveOnly = this.m_RestoreIn.bArchiveOnly;
            restoreIn.bAttachDb = this.m_RestoreIn.bAttachDb;
            // Copied here, then replaced per dataset from the dataset instance in the second pass.
            restoreIn.bByVdisk = this.m_RestoreIn.bByVdisk;
            restoreIn.bChangeClonePath = this.m_RestoreIn.bChangeClonePath;
            restoreIn.bCloneResync = this.m_RestoreIn.bCloneResync;
            restoreIn.bForceRestore = this.m_RestoreIn.bForceRestore;
            restoreIn.bKeepReplication = this.m_RestoreIn.bKeepReplication;
            restoreIn.bLogBackFailAbort = this.m_RestoreIn.bLogBackFailAbort;
            restoreIn.bMountDB = this.m_RestoreIn.bMountDB;
            restoreIn.bMountNTAuth = this.m_RestoreIn.bMountNTAuth;
            restoreIn.bMountOnly = this.m_RestoreIn.bMountOnly;
            restoreIn.bNoLocalAccessToRemoteBackup = this.m_RestoreIn.bNoLocalAccessToRemoteBackup;
            restoreIn.bNoLogBackup = this.m_RestoreIn.bNoLogBackup;
            // bPointInTime and bUseRestoreToMark decide which log range branches GetSetInputData
            // takes for each dataset.
            restoreIn.bPointInTime = this.m_RestoreIn.bPointInTime;
            restoreIn.bQuickCutoff = this.m_RestoreIn.bQuickCutoff;
            restoreIn.bRecoverNoRestore = this.m_RestoreIn.bRecoverNoRestore;
            restoreIn.bRecovery = this.m_RestoreIn.bRecovery;
            restoreIn.bReseed = this.m_RestoreIn.bReseed;
            
            //  the restore to marktime
            restoreIn.bRestoreBeforeMark = this.m_RestoreIn.bRestoreBeforeMark;
          
            restoreIn.bRestoreFromOther = this.m_RestoreIn.bRestoreFromOther;
            restoreIn.bRunCmd = this.m_RestoreIn.bRunCmd;
            restoreIn.bRunCmdPre = this.m_RestoreIn.bRunCmdPre;
            restoreIn.bRunVerifOnDestVolumes = this.m_RestoreIn.bRunVerifOnDestVolumes;
            restoreIn.bStreamBased = this.m_RestoreIn.bStreamBased;
            restoreIn.bTerminateConnection = this.m_RestoreIn.bTerminateConnection;
            restoreIn.bUseDrvAvail = this.m_RestoreIn.bUseDrvAvail;
            // Set to true later, per dataset, when an archived backup is selected.
            restoreIn.bUseRemoteBackup = this.m_RestoreIn.bUseRemoteBackup;
            
            restoreIn.bUseRestoreToMark = this.m_RestoreIn.bUseRestoreToMark;
            // Starting value that the DBCC check in GetSetInputData may turn on and VerifyDisable
            // may turn off.
            restoreIn.bVerify = this.m_RestoreIn.bVerify;
            restoreIn.eRunCmdHandleErrors = this.m_RestoreIn.eRunCmdHandleErrors;
            restoreIn.eRunCmdHandleErrorsPre = this.m_RestoreIn.eRunCmdHandleErrorsPre;
            restoreIn.nFileGroupIndex = this.m_RestoreIn.nFileGroupIndex;
            restoreIn.nFullBkIndex = this.m_RestoreIn.nFullBkIndex;
            // When this is -1, the second pass replaces it with the full log range from the start
            // index to the end bound.
            restoreIn.nLogBkCount = this.m_RestoreIn.nLogBkCount;
            // Overwritten by the second pass with the computed start of the log range.
            restoreIn.nLogBkStartIndex = this.m_RestoreIn.nLogBkStartIndex;
            restoreIn.wszDBCCOptions = this.m_RestoreIn.wszDBCCOptions;
            restoreIn.wszFGName = this.m_RestoreIn.wszFGName;
            restoreIn.wszMarkName = this.m_RestoreIn.wszMarkName;
            restoreIn.wszMarkTime = this.m_RestoreIn.wszMarkTime;
            restoreIn.wszMountDir = this.m_RestoreIn.wszMountDir;
            restoreIn.wszMountLogin = this.m_RestoreIn.wszMountLogin;
            restoreIn.wszMountPasswd = this.m_RestoreIn.wszMountPasswd;
            restoreIn.wszMountSQLSvr = this.m_RestoreIn.wszMountSQLSvr;
            restoreIn.wszNewDbName = this.m_RestoreIn.wszNewDbName;
            restoreIn.wszNewServer = this.m_RestoreIn.wszNewServer;
            restoreIn.wszOldHost = this.m_RestoreIn.wszOldHost;
            restoreIn.wszOldInstance = this.m_RestoreIn.wszOldInstance;
            restoreIn.wszPointInTime = this.m_RestoreIn.wszPointInTime;
            restoreIn.wszProxyServer = this.m_RestoreIn.wszProxyServer;
            restoreIn.wszRunCmdArgs = this.m_RestoreIn.wszRunCmdArgs;
            restoreIn.wszRunCmdArgsPre = this.m_RestoreIn.wszRunCmdArgsPre;
            restoreIn.wszRunCmdHost = this.m_RestoreIn.wszRunCmdHost;
            restoreIn.wszRunCmdHostPre = this.m_RestoreIn.wszRunCmdHostPre;
            restoreIn.wszRunCmdPath = this.m_RestoreIn.wszRunCmdPath;
            restoreIn.wszRunCmdPathPre = this.m_RestoreIn.wszRunCmdPathPre;
            restoreIn.wszSQLInstance = this.m_RestoreIn.wszSQLInstance;
            // A user-supplied StandbyPath replaces this value for new datasets.
            restoreIn.wszStandbyFile = this.m_RestoreIn.wszStandbyFile;
            restoreIn.wszTimeStamp = this.m_RestoreIn.wszTimeStamp;

            // Copied as is; the second pass does not change it.
            restoreIn.wszOldSvr = this.m_RestoreIn.wszOldSvr;
            restoreIn.nBackupToShareType = this.m_RestoreIn.nBackupToShareType;
        }
    }
}
