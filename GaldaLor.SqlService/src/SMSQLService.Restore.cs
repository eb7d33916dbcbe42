/*
 * Restores databases from snapshot backup sets recorded in their SnapInfo directories. RestoreAll
 * runs RestoreOneDatabase for each requested database, turns a RestoreStepException into that
 * database's result, and ends in one fault if any database failed. RestoreOneDatabase finds the
 * backup set and may first back up the current log. It then takes one path: clone by mounting,
 * reseed for an availability group, copy through mounted snapshots to another name or location, or
 * snapshot restore in place. Every path then applies the chosen log backups. The helpers share one
 * pattern: a SQL layer object from ConnectSql or a storage broker inside RunBroker, each with its
 * messages forwarded to the client and its failures raised as RestoreStepException.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.ServiceModel;
using SmSDBroker;
using SmSqlSMO;
using SMSQLClientCommon;
using Microsoft.SqlServer.Management.Smo;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// Restore: a backup set's snapshots are restored in place, or mounted and copied
    /// to a new database name and path, or mounted and attached as a clone; then the chosen log
    /// backups are applied. Backup sets are read from the SnapInfo directory (SMSQLSnapInfo).
    /// </summary>
    public partial class SMSQLService
    {
        /// <summary>
        /// Used both when constructing each SQL layer object and as the login timeout passed when
        /// connecting it.
        /// </summary>
        private const int RestoreSqlLoginTimeout = 30;

        /// <summary>A failed step of one database's restore, with the HRESULT the client sees.</summary>
        private class RestoreStepException : Exception
        {
            /// <summary>
            /// The value RestoreAll places in SmSqlRestoreOut.hrRestore when it catches this
            /// exception.
            /// </summary>
            public readonly uint ErrorCode;

            public RestoreStepException(uint errorCode, string message)
                : base(message)
            {
                ErrorCode = errorCode;
            }
        }

        #region ISMSQLRestore

        /// <summary>
        /// Wraps the single request and backup set in one-element arrays, so it goes through the
        /// same per-database loop, result list and fault as RestoreAll.
        /// </summary>
        public void Restore(SmSqlRestoreDbIn pRestoreIn, SmSqlDataSetDatabase pRestoreDbSet, out SmSqlRestoreResult restoreResult)
        {
            SmSqlRestoreIn restoreIn = new SmSqlRestoreIn();
            restoreIn.cRstDBs = 1;
            restoreIn.pRestoreDbsIn = new SmSqlRestoreDbIn[] { pRestoreIn };
            restoreIn.wszTimeStamp = pRestoreIn.wszTimeStamp;
            SmSqlDataSetDatabases dbSets = new SmSqlDataSetDatabases();
            dbSets.cDBs = 1;
            dbSets.pDbSet = new SmSqlDataSetDatabase[] { pRestoreDbSet };
            RestoreAll(restoreIn, dbSets, out restoreResult);
        }

        /// <summary>
        /// pRestoreIn.pRestoreDbsIn[i] restores pRestoreDbSet.pDbSet[i]. Every database is tried;
        /// when one failed the call ends in a fault naming the failures.
        /// </summary>
        public void RestoreAll(SmSqlRestoreIn pRestoreIn, SmSqlDataSetDatabases pRestoreDbSet, out SmSqlRestoreResult restoreResult)
        {
            // The two arrays are matched by index, so there must be at least as many backup sets
            // as requests; any extra backup sets are ignored.
            if (pRestoreIn == null || pRestoreIn.pRestoreDbsIn == null || pRestoreDbSet == null || pRestoreDbSet.pDbSet == null
                || pRestoreDbSet.pDbSet.Length < pRestoreIn.pRestoreDbsIn.Length)
            {
                throw SmFault(E_FAIL, "The restore request names no database, or names more databases than backup sets.");
            }
            // The report goes to the clone folder when any database in the request is to be
            // mounted, and to the restore folder otherwise.
            BeginOperation(Array.Exists(pRestoreIn.pRestoreDbsIn, delegate(SmSqlRestoreDbIn d) { return d.bMountDB; }) ? ReportClone : SMSQLKeyStringsBase.CLIENT_REPORT_FOLDER_RESTORE, pRestoreIn.wszTimeStamp);
            NotifyTask(SMSQLKeyStringsBase.TASK_RESTORE_PREPARE, SMSQLKeyStringsBase.TASKID_RESTORE_PREPARE);
            List<SmSqlRestoreOut> results = new List<SmSqlRestoreOut>();
            List<string> failures = new List<string>();
            uint hrFirstFailure = 0;
            for (int i = 0; i < pRestoreIn.pRestoreDbsIn.Length; i++)
            {
                SmSqlRestoreDbIn restoreDbIn = pRestoreIn.pRestoreDbsIn[i];
                SmSqlDataSetDatabase dbSet = pRestoreDbSet.pDbSet[i];
                SmSqlRestoreOut result = new SmSqlRestoreOut();
                // The result is named after the new database when a new name is given.
                result.wszDatabase = String.IsNullOrEmpty(restoreDbIn.wszNewDbName) ? dbSet.wszDbName : restoreDbIn.wszNewDbName;
                // Cancellation is checked before each database, so a cancel skips only the
                // databases not yet started; each skipped one is recorded with E_ABORT and counts
                // as a failure.
                if (IsCancelRequested())
                {
                    result.hrRestore = E_ABORT;
                    result.wszResult = "The operation was canceled.";
                }
                else
                {
                    try
                    {
                        result.wszResult = RestoreOneDatabase(restoreDbIn, dbSet, pRestoreIn.wszTimeStamp);
                    }
                    catch (RestoreStepException e)
                    {
                        // Only RestoreStepException becomes a per-database failure; any other
                        // exception leaves both the loop and the call.
                        result.hrRestore = e.ErrorCode;
                        result.wszResult = e.Message;
                    }
                }
                if (result.hrRestore != 0)
                {
                    NotifyClient(result.wszResult, (int)result.hrRestore, 0);
                    failures.Add(result.wszResult);
                    // The fault carries the first failure's code, and its message lists every
                    // failure, one per line; if two databases fail with codes X then Y, the fault
                    // has code X and both messages.
                    if (hrFirstFailure == 0)
                    {
                        hrFirstFailure = result.hrRestore;
                    }
                }
                results.Add(result);
            }
            // The result array is built before the failure check and has one entry per requested
            // database, in request order.
            restoreResult = new SmSqlRestoreResult();
            restoreResult.cwResults = results.Count;
            restoreResult.restoreResults = results.ToArray();
            if (failures.Count > 0)
            {
                throw SmFault(hrFirstFailure, String.Join(Environment.NewLine, failures.ToArray()));
            }
            // The done step is reported only when every database succeeded.
            NotifyTask(SMSQLKeyStringsBase.TASK_RESTORE_DONE, SMSQLKeyStringsBase.TASKID_RESTORE_DONE);
        }

        /// <summary>Applies one log backup to a database left restoring; with bRecovery it is the last one.</summary>
        public void RestoreIndividualLog(string wszLogPath, string wszServer, string wszDbName, bool bRecovery, string wszStandbyFile, bool bKeepReplication, SmLunList pVldList)
        {
            BeginOperation();
            NotifyClient(String.Format("Restoring transaction log backup {0} to database {1}", wszLogPath, wszDbName), 0, 0);
            // ConnectSql disposes the object itself when connecting fails, so the try covers only
            // a connected object.
            CSmSqlSMORestore restore = ConnectSql(new CSmSqlSMORestore(RestoreSqlLoginTimeout), wszServer);
            try
            {
                // No stop-at time is used here: each call restores a whole log backup, and
                // recovers the database only when bRecovery is set.
                if (!restore.RestoreLogFile(wszDbName, wszLogPath, bRecovery, false, null, wszStandbyFile, bKeepReplication))
                {
                    throw SmFault(E_FAIL, SqlError(restore, String.Format("Failed to restore transaction log backup {0}.", wszLogPath)));
                }
            }
            finally
            {
                restore.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// The backup set the client chose (the full backup at nFileGroupIndex/nFullBkIndex of the
        /// database's data set), read back from the database's SnapInfo directory.
        /// </summary>
        private static SMSQLBackupSetRecord FindBackupSetToRestore(SmSqlRestoreDbIn restoreIn, SmSqlDataSetDatabase dbSet, string sourceInstance, string timeStamp)
        {
            SmSqlDataSetBackup full = null;
            // Both indexes are bounds-checked; an index out of range leaves full null, and the
            // timestamps of the request are used instead.
            if (dbSet.pFGSet != null && restoreIn.nFileGroupIndex >= 0 && restoreIn.nFileGroupIndex < dbSet.pFGSet.Length)
            {
                SmSqlDataSetBackup[] fullSets = dbSet.pFGSet[restoreIn.nFileGroupIndex].pFullSet;
                if (fullSets != null && restoreIn.nFullBkIndex >= 0 && restoreIn.nFullBkIndex < fullSets.Length)
                {
                    full = fullSets[restoreIn.nFullBkIndex];
                }
            }
            // The timestamp to look for is, in order, the chosen full backup's, the request's, and
            // then the one passed for the whole operation.
            string wanted = (full != null && !String.IsNullOrEmpty(full.wszTimeStamp)) ? full.wszTimeStamp
                : !String.IsNullOrEmpty(restoreIn.wszTimeStamp) ? restoreIn.wszTimeStamp : timeStamp;
            // When the data set has no SnapInfo directory, the default directory for the source
            // instance and database is used.
            string dbSifDir = String.IsNullOrEmpty(dbSet.wszDbSIFDir) ? SMSQLSnapInfo.DatabaseDir(null, sourceInstance, dbSet.wszDbName) : dbSet.wszDbSIFDir;
            if (!String.IsNullOrEmpty(wanted))
            {
                // The first record that matches by data-set timestamp, by backup timestamp (after
                // trimming the wanted text) or by snapshot name, ignoring case, is taken.
                foreach (SMSQLBackupSetRecord record in SMSQLSnapInfo.Read(dbSifDir))
                {
                    if (String.Equals(record.DataSetTimeStamp, wanted, StringComparison.OrdinalIgnoreCase)
                        || String.Equals(record.TimeStamp, wanted.Trim(), StringComparison.OrdinalIgnoreCase)
                        || String.Equals(record.SnapshotName, wanted, StringComparison.OrdinalIgnoreCase))
                    {
                        return record;
                    }
                }
            }
            // Also reached when no timestamp was found anywhere, so a request with none fails here
            // instead of picking some set.
            throw new RestoreStepException(SMSQLHResult.SMSQLERR_RESTORE_GETSET_NOSIF, String.Format("The database '{0}' from SQL server instance '{1}' was not found in the backup '{2}' to be restored.",
                dbSet.wszDbName, sourceInstance, wanted));
        }

        /// <summary>Restores one database; the result text says what was done.</summary>
        private string RestoreOneDatabase(SmSqlRestoreDbIn restoreIn, SmSqlDataSetDatabase dbSet, string timeStamp)
        {
            // The source instance is the old instance, else the SQL instance, else the new server;
            // the target prefers the new server, then the SQL instance, then the source. When only
            // wszSQLInstance is given, both are that instance.
            string sourceInstance = InstanceFullName(FirstGiven(restoreIn.wszOldInstance, restoreIn.wszSQLInstance, restoreIn.wszNewServer));
            string targetInstance = InstanceFullName(FirstGiven(restoreIn.wszNewServer, restoreIn.wszSQLInstance, sourceInstance));
            // With no new name, the database keeps the name it was backed up under.
            string targetDb = FirstGiven(restoreIn.wszNewDbName, dbSet.wszDbName, null);
            NotifyTask(SMSQLKeyStringsBase.TASK_RESTORE_GET_SNAPINFO, SMSQLKeyStringsBase.TASKID_RESTORE_GET_SNAPINFO);
            SMSQLBackupSetRecord set = FindBackupSetToRestore(restoreIn, dbSet, sourceInstance, timeStamp);
            NotifyClient(String.Format("Restoring database {0} from backup {1} (snapshot {2}) to {3} on {4}.", dbSet.wszDbName, set.TimeStamp, set.SnapshotName, targetDb, targetInstance), 0, 0);
            // clone-replica and reseed leave the database restoring, for its availability group to join.
            string agName = (restoreIn.bCloneReplica || restoreIn.bReseed) ? GroupOf(dbSet, targetInstance, targetDb) : null;
            // GroupOf is asked only for clone-replica or reseed requests, so agName is null for
            // every other restore.
            if (agName != null)
            {
                // Changing bRecovery on the request affects both the NORECOVERY choice below and
                // whether the last log recovers in ApplyLogBackups.
                restoreIn.bRecovery = false;
            }

            // A name or instance different from the backup's, or an alternate location, means the
            // files cannot be restored over the originals in place.
            bool bOtherDb = !String.Equals(targetDb, set.Database, StringComparison.OrdinalIgnoreCase)
                || !String.Equals(targetInstance, set.Instance, StringComparison.OrdinalIgnoreCase)
                || (restoreIn.bRstLocation && restoreIn.pNewRstPath != null);
            // Logs to apply, or a database to be left restoring, need it restored from the backup's
            // metadata WITH NORECOVERY over the snapshot's files instead of attached.
            bool bNoRecovery = !restoreIn.bRecovery || (restoreIn.nLogBkCount > 0 && dbSet.pLogSet != null && Math.Max(restoreIn.nLogBkStartIndex, 0) < dbSet.pLogSet.Length);
            // Clones leave the target's existing data alone, so only the other paths back up the
            // current log first.
            if (!restoreIn.bNoLogBackup && !restoreIn.bMountDB)
            {
                BackupLogBeforeRestore(restoreIn, targetInstance, targetDb);
            }
            string done;
            // The branches are tried in order; a reseed request whose group was not found falls
            // through to the copy or in-place paths.
            if (restoreIn.bMountDB)
            {
                CloneDatabase(restoreIn, set, targetInstance, targetDb, bNoRecovery);
                done = String.Format("Database {0} is attached on {1} as a clone of {2} from snapshot {3}.", targetDb, targetInstance, set.Database, set.SnapshotName);
            }
            else if (restoreIn.bReseed && agName != null)
            {
                ReseedDatabase(set, targetInstance, targetDb, agName);
                done = String.Format("Database {0} is reseeded on {1} from backup {2} of {3} on {4}.", targetDb, targetInstance, set.TimeStamp, set.Database, set.Instance);
            }
            else if (bOtherDb)
            {
                RestoreToOtherDatabase(restoreIn, set, targetInstance, targetDb, bNoRecovery);
                done = String.Format("Database {0} is restored on {1} from backup {2} of {3}.", targetDb, targetInstance, set.TimeStamp, set.Database);
            }
            else
            {
                RestoreInPlace(restoreIn, set, targetInstance, bNoRecovery);
                done = String.Format("Database {0} is restored from backup {1}.", targetDb, set.TimeStamp);
            }
            // Logs are applied on every path, including clones and reseeds.
            ApplyLogBackups(restoreIn, dbSet, targetInstance, targetDb);
            if (agName != null)
            {
                // Joining comes after the logs, while the database is still restoring with all its
                // logs applied.
                JoinAvailabilityGroup(restoreIn, agName, set.Instance, targetInstance, targetDb);
                done += String.Format(" It is joined to availability group {0} on {1}.", agName, targetInstance);
            }
            NotifyClient(done, 0, 0);
            return done;
        }

        /// <summary>
        /// Backs up the log of the database the restore overwrites into its SnapInfo directory, as a
        /// backup does; a failure stops the restore when bLogBackFailAbort says so.
        /// </summary>
        private void BackupLogBeforeRestore(SmSqlRestoreDbIn restoreIn, string instance, string database)
        {
            string error;
            SMSQLDatabaseFiles files = GetDatabaseFiles(instance, database, out error);
            // No log backup is taken when the database is absent on the target, uses the simple
            // recovery model, or is a system database.
            if (files == null || files.SimpleRecovery || files.SystemDb)
            {
                return;
            }
            NotifyTask(SMSQLKeyStringsBase.TASK_RESTORE_BACKUP_LOGS, SMSQLKeyStringsBase.TASKID_RESTORE_BACKUP_LOGS);
            string dbSifDir = SMSQLSnapInfo.DatabaseDir(SnapInfoDirectory(instance, database), instance, database);
            // The log backup file is named with the current local time in the SMHelper timestamp
            // format.
            string logPath = SMSQLSnapInfo.LogBackupFile(dbSifDir, DateTime.Now.ToString(SMHelper.SMHelper.TIMESTAMP_FORMAT), database);
            error = BackupLog(instance, database, logPath);
            // A failure stops the restore only with bLogBackFailAbort; otherwise the error is sent
            // to the client as an ordinary message and the restore continues.
            if (error != null && restoreIn.bLogBackFailAbort)
            {
                throw new RestoreStepException(E_FAIL, error + " The restore is stopped.");
            }
            NotifyClient(error ?? String.Format("The transaction log of database {0} is backed up to {1}.", database, logPath), 0, 0);
        }

        /// <summary>Detaches the database, restores its files from the snapshot and attaches them again.</summary>
        private void RestoreInPlace(SmSqlRestoreDbIn restoreIn, SMSQLBackupSetRecord set, string instance, bool bNoRecovery)
        {
            // The connection stays open through the detach, the snapshot restore and the attach,
            // and it is disposed even when a step fails.
            CSmSqlSMOAG db = ConnectSql(new CSmSqlSMOAG(RestoreSqlLoginTimeout), instance);
            try
            {
                // A database that is not currently present is not detached, and the snapshot
                // restore proceeds either way.
                if (db.GetCurrentDatabase(set.Database))
                {
                    NotifyTask(SMSQLKeyStringsBase.TASK_BACKUP_DBCC_DETACH_DB, SMSQLKeyStringsBase.TASKID_BACKUP_DBCC_DETACH_DB);
                    // The third argument is true when the client asked to force the restore or to
                    // terminate connections.
                    if (!db.DetachDatabase(set.Database, false, restoreIn.bForceRestore || restoreIn.bTerminateConnection))
                    {
                        throw new RestoreStepException(E_FAIL, SqlError(db, String.Format("Failed to detach database {0}.", set.Database)));
                    }
                }
                NotifyTask(SMSQLKeyStringsBase.TASK_RESTORE_SNAPRESTORE_DB_LOG, SMSQLKeyStringsBase.TASKID_RESTORE_SNAPRESTORE_DB_LOG);
                // Data files come first, then log files, the same order AttachOrRestoreMetadata
                // pairs against.
                List<string> files = new List<string>(set.DataFiles);
                files.AddRange(set.LogFiles);
                RunBroker(delegate(CSmSDSnapShot broker) { return broker.RestoreSDSnapshot(files, set.SnapshotName, restoreIn.bForceRestore, true); },
                    String.Format("Failed to restore the files of database {0} from snapshot {1}.", set.Database, set.SnapshotName));
                // The files are back at their original paths, so those same paths are passed as
                // the new ones.
                AttachOrRestoreMetadata(db, set, bNoRecovery, set.Database, set.DataFiles, set.LogFiles);
            }
            finally
            {
                db.Dispose();
            }
        }

        /// <summary>
        /// Mounts the backup's snapshots, copies the database's files to their new paths, dismounts,
        /// and attaches the copies under the new name.
        /// </summary>
        private void RestoreToOtherDatabase(SmSqlRestoreDbIn restoreIn, SMSQLBackupSetRecord set, string instance, string newDb, bool bNoRecovery)
        {
            CSmSqlSMOAG db = ConnectSql(new CSmSqlSMOAG(RestoreSqlLoginTimeout), instance);
            try
            {
                // An existing database with the new name is detached only when bForceRestore is
                // set; otherwise the step fails before anything is mounted.
                if (db.GetCurrentDatabase(newDb))
                {
                    if (!restoreIn.bForceRestore)
                    {
                        throw new RestoreStepException(E_FAIL, String.Format("Database {0} already exists on {1}; choose a different name or force the restore.", newDb, instance));
                    }
                    NotifyTask(SMSQLKeyStringsBase.TASK_BACKUP_DBCC_DETACH_DB, SMSQLKeyStringsBase.TASKID_BACKUP_DBCC_DETACH_DB);
                    if (!db.DetachDatabase(newDb, false, true))
                    {
                        throw new RestoreStepException(E_FAIL, SqlError(db, String.Format("Failed to detach database {0}.", newDb)));
                    }
                }
                // The new paths follow the order of the backup's file lists, which both
                // CopyFromMounts and AttachOrRestoreMetadata rely on.
                List<string> newDataFiles = NewFilePaths(restoreIn.pNewRstPath, set.DataFiles, set.Database, newDb, false);
                List<string> newLogFiles = NewFilePaths(restoreIn.pNewRstPath, set.LogFiles, set.Database, newDb, true);
                // Mount points are named after the new database with a _restore suffix.
                Dictionary<string, string> mounts = MountBackupLuns(set, MountRoot(restoreIn), newDb + "_restore");
                try
                {
                    NotifyTask(SMSQLKeyStringsBase.TASK_RESTORE_SNAPRESTORE_DB_LOG, SMSQLKeyStringsBase.TASKID_RESTORE_SNAPRESTORE_DB_LOG);
                    CopyFromMounts(mounts, set.DataFiles, newDataFiles);
                    CopyFromMounts(mounts, set.LogFiles, newLogFiles);
                }
                finally
                {
                    // Dismounting in finally frees the snapshots even when a copy fails; the
                    // attach runs only after the dismount.
                    DismountLuns(new List<string>(mounts.Values), set.SnapshotName);
                }
                AttachOrRestoreMetadata(db, set, bNoRecovery, newDb, newDataFiles, newLogFiles);
            }
            finally
            {
                db.Dispose();
            }
        }

        /// <summary>The log backups the client chose: pLogSet[nLogBkStartIndex] and the nLogBkCount that follow.</summary>
        private void ApplyLogBackups(SmSqlRestoreDbIn restoreIn, SmSqlDataSetDatabase dbSet, string instance, string database)
        {
            // This start-and-count test matches the NORECOVERY choice in RestoreOneDatabase: at
            // least one log is applied exactly when the count is positive and the clamped start
            // lies inside pLogSet.
            if (restoreIn.nLogBkCount <= 0 || dbSet.pLogSet == null)
            {
                return;
            }
            // With start 2, count 3 and four log sets, first is 2 and last is min(5,4)-1 = 3, so
            // logs 2 and 3 are applied; with start 5, no log is applied.
            int first = Math.Max(restoreIn.nLogBkStartIndex, 0);
            int last = Math.Min(first + restoreIn.nLogBkCount, dbSet.pLogSet.Length) - 1;
            if (last < first)
            {
                return;
            }
            // A mark is reached by its time: the SQL layer restores logs to a point in time.
            bool bStopAt = restoreIn.bPointInTime || (restoreIn.bUseRestoreToMark && !String.IsNullOrEmpty(restoreIn.wszMarkTime));
            // A point-in-time request takes priority over a mark time when both are set.
            string stopAt = restoreIn.bPointInTime ? restoreIn.wszPointInTime : restoreIn.wszMarkTime;
            NotifyTask(SMSQLKeyStringsBase.TASK_RESTORE_COPY_TRUNCATED_NONPIT, SMSQLKeyStringsBase.TASKID_RESTORE_COPY_TRUNCATED_NONPIT);
            CSmSqlSMORestore restore = ConnectSql(new CSmSqlSMORestore(RestoreSqlLoginTimeout), instance);
            try
            {
                for (int i = first; i <= last; i++)
                {
                    string logPath = dbSet.pLogSet[i].wszFullLogPath;
                    NotifyClient(String.Format("Restoring transaction log backup {0} to database {1}", logPath, database), 0, 0);
                    // Only the last log gets recovery, the stop-at time and the standby file;
                    // earlier logs leave the database restoring so the next one can follow.
                    bool bLast = i == last;
                    if (!restore.RestoreLogFile(database, logPath, bLast && restoreIn.bRecovery, bLast && bStopAt, stopAt, bLast ? restoreIn.wszStandbyFile : null, restoreIn.bKeepReplication))
                    {
                        throw new RestoreStepException(E_FAIL, SqlError(restore, String.Format("Failed to restore transaction log backup {0} to database {1}.", logPath, database)));
                    }
                }
            }
            finally
            {
                restore.Dispose();
            }
        }

        #region Helpers shared with the clone operations

        /// <summary>A task step: the console moves its task list to the task's id.</summary>
        private void NotifyTask(string task, int taskId)
        {
            // The progress type marks the message as a task step, with taskId passed in the code
            // position.
            NotifyClient(task, taskId, SMSQLKeyStringsBase.PROGRESS_TYPE_TASK_STEP);
        }

        private static string FirstGiven(string a, string b, string c)
        {
            // Empty strings count as not given; c is returned even when it is empty or null.
            return !String.IsNullOrEmpty(a) ? a : !String.IsNullOrEmpty(b) ? b : c;
        }

        /// <summary>A connected SQL layer object; its messages go to the client.</summary>
        private T ConnectSql<T>(T smo, string instance) where T : CSmSqlSMOBase
        {
            // Debug-only messages are dropped, and the delegate returns 0 for every message.
            smo.theNotifyDelegate = delegate(string str, bool bDebugOnly)
            {
                if (!bDebugOnly)
                {
                    NotifyClient(str, 0, 0);
                }
                return 0;
            };
            // On failure the object is disposed here before throwing, so callers dispose only
            // objects that connected.
            if (!smo.ConnectSqlInstance(instance, null, null, true, RestoreSqlLoginTimeout))
            {
                string message = SqlError(smo, String.Format("Failed to connect to SQL Server instance {0}.", instance));
                smo.Dispose();
                throw new RestoreStepException(SMSQLHResult.SMSQLERR_INITSVR_CONNECTSQL, message);
            }
            return smo;
        }

        private static string SqlError(CSmSqlSMOBase smo, string what)
        {
            string error = smo.GetLastSMOError();
            // When the SQL layer has a last error, it is appended to the step's message.
            return String.IsNullOrEmpty(error) ? what : what + " " + error;
        }

        /// <summary>Attaches the files: the primary data file first.</summary>
        private void AttachDatabase(CSmSqlSMOBase smo, string database, List<string> dataFiles, List<string> logFiles)
        {
            NotifyTask(SMSQLKeyStringsBase.TASK_BACKUP_DBCC_ATTACH_DB, SMSQLKeyStringsBase.TASKID_BACKUP_DBCC_ATTACH_DB);
            NotifyClient(String.Format("Attaching database {0}", database), 0, 0);
            // Data files and then log files form the single list handed to the attach.
            StringCollection files = new StringCollection();
            files.AddRange(dataFiles.ToArray());
            files.AddRange(logFiles.ToArray());
            if (!smo.AttachDatabase(database, files))
            {
                throw new RestoreStepException(E_FAIL, SqlError(smo, String.Format("Failed to attach database {0}.", database)));
            }
        }

        /// <summary>
        /// Attaches the files, recovered; with bNoRecovery restores the backup's metadata
        /// (Backup__&lt;db&gt;.dmp) over them WITH NORECOVERY instead, so log backups can follow.
        /// </summary>
        private void AttachOrRestoreMetadata(CSmSqlSMOAG smo, SMSQLBackupSetRecord set, bool bNoRecovery, string database, List<string> dataFiles, List<string> logFiles)
        {
            if (!bNoRecovery)
            {
                AttachDatabase(smo, database, dataFiles, logFiles);
                return;
            }
            NotifyClient(String.Format("Restoring database {0} from backup metadata {1} with no recovery", database, set.MetadataPath), 0, 0);
            DataTable fileList = null;
            // A backup set with no metadata path, or whose file list cannot be read, fails the
            // step.
            if (String.IsNullOrEmpty(set.MetadataPath) || !smo.GetBackupFileListTable(set.MetadataPath, ref fileList))
            {
                throw new RestoreStepException(E_FAIL, SqlError(smo, String.Format("Failed to read the backup metadata of database {0}.", set.Database)));
            }
            List<string> files = new List<string>(set.DataFiles);
            files.AddRange(set.LogFiles);
            List<string> newFiles = new List<string>(dataFiles);
            newFiles.AddRange(logFiles);
            System.Collections.ArrayList logicalNames = new System.Collections.ArrayList();
            System.Collections.ArrayList paths = new System.Collections.ArrayList();
            // Files are relocated by position: a row whose PhysicalName equals the set's i-th
            // file, ignoring case, moves to the i-th new path. For set files [E:\d.mdf, F:\l.ldf]
            // and new paths [G:\n.mdf, H:\n.ldf], the row F:\l.ldf goes to H:\n.ldf. Rows with no
            // match are left out of the move lists.
            foreach (DataRow row in fileList.Rows)
            {
                int i = files.FindIndex(delegate(string f) { return String.Equals(f, (string)row["PhysicalName"], StringComparison.OrdinalIgnoreCase); });
                if (i >= 0)
                {
                    logicalNames.Add(row["LogicalName"]);
                    paths.Add(newFiles[i]);
                }
            }
            string db = database;
            string metadata = set.MetadataPath;
            // The metadata file itself is the backup device restored from.
            BackupDeviceItem device = new BackupDeviceItem(metadata, DeviceType.File);
            try
            {
                smo.RestoreLocalDatabase(ref db, ref metadata, ref device, ref logicalNames, ref paths, true, false);
            }
            catch (Exception e)
            {
                // Any exception from the SQL layer is shown through DisplayErrorMessage and then
                // reported as the step's failure, together with the last SMO error.
                smo.DisplayErrorMessage(e);
                throw new RestoreStepException(E_FAIL, SqlError(smo, String.Format("Failed to restore database {0} from backup metadata {1}.", database, set.MetadataPath)));
            }
        }

        /// <summary>Runs one storage call; its messages go to the client and a failure becomes the step's error.</summary>
        private void RunBroker(Func<CSmSDSnapShot, bool> call, string failure)
        {
            List<string> errors = new List<string>();
            using (CSmSDSnapShot broker = new CSmSDSnapShot())
            {
                // Error events are forwarded with E_FAIL as their code and kept, so that the
                // failure message can list them.
                broker.ClientEvent += delegate(string message, bool bError)
                {
                    NotifyClient(message, bError ? unchecked((int)E_FAIL) : 0, 0);
                    if (bError)
                    {
                        errors.Add(message);
                    }
                };
                // The call's return value alone decides success; error events by themselves do not
                // fail the step.
                if (!call(broker))
                {
                    throw new RestoreStepException(E_FAIL, errors.Count == 0 ? failure : failure + " " + String.Join(" ", errors.ToArray()));
                }
            }
        }

        /// <summary>The folder mount points go under: none when the client chose drive letters, else the client's, else the configured one; none is free drive letters.</summary>
        private string MountRoot(SmSqlRestoreDbIn restoreIn)
        {
            if (restoreIn.bUseDrvAvail)
            {
                return null;
            }
            if (!String.IsNullOrEmpty(restoreIn.wszMountDir))
            {
                return restoreIn.wszMountDir;
            }
            // With bUseDrvAvail off, no client directory, and settings holding UseDrvLetterIfAvail
            // false with MountPointDir C:\Mnt, the root is C:\Mnt; missing settings mean drive
            // letters.
            return (m_settings == null || m_settings.UseDrvLetterIfAvail) ? null : m_settings.MountPointDir;
        }

        /// <summary>Mounts the backup's snapshot of each of its LUNs; answers LUN root to mount path.</summary>
        private Dictionary<string, string> MountBackupLuns(SMSQLBackupSetRecord set, string mountRoot, string mountName)
        {
            // Keys ignore case, so F:\ and f:\ name the same LUN.
            Dictionary<string, string> mounts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                foreach (string lun in set.Luns)
                {
                    // Root C:\Mnt\, name Sales_restore and LUN F:\ give C:\Mnt\Sales_restore_F\; a
                    // null root instead asks the broker for a drive letter, through the third
                    // argument.
                    string mountPoint = String.IsNullOrEmpty(mountRoot) ? null
                        : mountRoot.TrimEnd('\\') + "\\" + mountName + "_" + lun.Substring(0, 1) + "\\";
                    NotifyTask(SMSQLKeyStringsBase.TASK_BACKUP_DBCC_MOUNT_DB, SMSQLKeyStringsBase.TASKID_BACKUP_DBCC_MOUNT_DB);
                    NotifyClient(String.Format("Mounting snapshot {0} of {1}", set.SnapshotName, lun), 0, 0);
                    List<string> mounted = null;
                    RunBroker(delegate(CSmSDSnapShot broker) { return broker.MountSDSnapshot(new List<string> { lun }, set.SnapshotName, mountPoint == null, mountPoint, Environment.MachineName, null, null, false, null, ref mounted, false); },
                        String.Format("Failed to mount snapshot {0} of {1}.", set.SnapshotName, lun));
                    // A mount reported as successful but with no path is treated as a failure.
                    if (mounted == null || mounted.Count == 0)
                    {
                        throw new RestoreStepException(E_FAIL, String.Format("Mounting snapshot {0} of {1} gave no mount point.", set.SnapshotName, lun));
                    }
                    // Keyed by drive root, so PathOnMount can find each file's mount point from
                    // the drive of its original path.
                    mounts[LunRoot(lun)] = mounted[0];
                }
            }
            catch
            {
                // LUNs already mounted are dismounted before the error is rethrown, so a partial
                // mount is undone.
                DismountLuns(new List<string>(mounts.Values), set.SnapshotName);
                throw;
            }
            return mounts;
        }

        private void DismountLuns(List<string> mountPoints, string snapshot)
        {
            if (mountPoints.Count == 0)
            {
                return;
            }
            NotifyTask(SMSQLKeyStringsBase.TASK_BACKUP_DBCC_DISMOUNT_DB, SMSQLKeyStringsBase.TASKID_BACKUP_DBCC_DISMOUNT_DB);
            // The broker's dismount signals success by returning 0.
            RunBroker(delegate(CSmSDSnapShot broker) { return broker.DismountSDSnapshot(mountPoints, snapshot, false, false, true) == 0; },
                String.Format("Failed to dismount snapshot {0}.", snapshot));
        }

        /// <summary>"F:\" for F, F: or F:\.</summary>
        private static string LunRoot(string lun)
        {
            // Only the first character is used, upper-cased, so the string must not be empty.
            return Char.ToUpperInvariant(lun[0]) + ":\\";
        }

        /// <summary>Where a file of the backup is under the mount points of its LUNs.</summary>
        private static string PathOnMount(Dictionary<string, string> mounts, string file)
        {
            string mountPoint;
            if (!mounts.TryGetValue(LunRoot(file), out mountPoint))
            {
                throw new RestoreStepException(E_FAIL, String.Format("The file {0} is on no LUN of the backup.", file));
            }
            // Substring(3) drops the drive root: F:\Data\s.mdf, with F:\ mounted at
            // C:\Mnt\Sales_restore_F\, becomes C:\Mnt\Sales_restore_F\Data\s.mdf.
            return mountPoint.TrimEnd('\\') + "\\" + file.Substring(3);
        }

        private static void CopyFromMounts(Dictionary<string, string> mounts, List<string> files, List<string> newFiles)
        {
            for (int i = 0; i < files.Count; i++)
            {
                // newFiles must have at least as many entries as files, and the target's directory
                // is created before the copy.
                string target = SMSQLPaths.Resolve(newFiles[i]);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                // The copy does not overwrite, so an existing file at the target path makes
                // File.Copy throw an IOException.
                File.Copy(SMSQLPaths.Resolve(PathOnMount(mounts, files[i])), target, false);
            }
        }

        /// <summary>
        /// The new paths of the files: the client's alternate paths (pNewRstPath) in file order, else
        /// beside the old file, named after the new database.
        /// </summary>
        private static List<string> NewFilePaths(SmSqlNewRestorePath newPath, List<string> files, string oldDb, string newDb, bool bLogs)
        {
            List<string> given = new List<string>();
            // Data file paths are flattened across file groups in order, and log paths come from
            // pLogFile.
            if (newPath != null)
            {
                if (bLogs && newPath.pLogFile != null)
                {
                    foreach (SmSqlDbLogFile f in newPath.pLogFile)
                    {
                        given.Add(f.wszFilePath);
                    }
                }
                else if (!bLogs && newPath.pFileGroup != null)
                {
                    foreach (SmSqlFileGroup fg in newPath.pFileGroup)
                    {
                        foreach (SmSqlDbLogFile f in fg.pDbFile ?? new SmSqlDbLogFile[0])
                        {
                            given.Add(f.wszFilePath);
                        }
                    }
                }
            }
            List<string> paths = new List<string>();
            for (int i = 0; i < files.Count; i++)
            {
                // A given path is used only at the same position and only when it is non-empty;
                // otherwise the default name is built.
                if (i < given.Count && !String.IsNullOrEmpty(given[i]))
                {
                    paths.Add(given[i]);
                    continue;
                }
                int slash = files[i].LastIndexOf('\\');
                string name = files[i].Substring(slash + 1);
                // With old Sales and new Sales2, E:\Data\Sales_log.ldf becomes
                // E:\Data\Sales2_log.ldf, and E:\Data\main.mdf becomes E:\Data\Sales2_main.mdf; a
                // path with no backslash keeps no directory.
                name = name.StartsWith(oldDb, StringComparison.OrdinalIgnoreCase) ? newDb + name.Substring(oldDb.Length) : newDb + "_" + name;
                paths.Add(files[i].Substring(0, slash + 1) + name);
            }
            return paths;
        }

        #endregion
    }
}
