/*
 * Takes snapshot backups of SQL Server databases whose files are on storage-system LUNs, verifies
 * those backups, deletes old ones and reports how the databases group into snapshots. Backup reads
 * each database's files through SmSqlSMO, writes each database's metadata backup and SnapInfo
 * directory, then takes one snapshot of all the LUNs through the storage broker. It then backs up
 * logs if asked, writes each database's SnapInfo record, and verifies and applies retention if
 * asked. Verification mounts a snapshot, attaches the database copy, runs DBCC CHECKDB and
 * dismounts it. Each step reports through an SMSQLOperation, which routes text, errors and task
 * steps either to the session client or to a queued job's report.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Microsoft.SqlServer.Management.Smo;
using SMFW;
using SmSDBroker;
using SmSqlSMO;
using SMSQLClientCommon;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// ISMSQLBackup: backup makes one snapshot of the LUNs that hold the databases' files (through
    /// the storage service, SmSDBroker), backs up their logs when asked (SmSqlSMO), records each database's
    /// backup set in the SnapInfo directory, verifies it when asked and applies the retention the
    /// input asks. Verification only (verify-backup, the queue's jobs) verifies the newest sets.
    /// </summary>
    public partial class SMSQLService
    {
        /// <summary>The notify type of a task step: the client moves its task list to the id in hr.</summary>
        private const int TaskStepType = SMSQLKeyStringsBase.PROGRESS_TYPE_TASK_STEP;

        /// <summary>
        /// The same value is passed to every SmSqlSMO object's constructor and as
        /// GetServerInstance's timeout, so one change moves all of them.
        /// </summary>
        private const int SqlLoginTimeout = 30;

        /// <summary>Where the progress of one backup or verification goes, and whether it was canceled.</summary>
        private class SMSQLOperation
        {
            /// <summary>
            /// Receives (message, hr, type): Text sends 0 and 0, Error sends the HRESULT as hr, and
            /// Task puts the task id in the hr slot with TaskStepType.
            /// </summary>
            public Action<string, int, int> Notify;
            /// <summary>
            /// Polled between steps; once it returns true, later steps are skipped or fail with the
            /// cancel error.
            /// </summary>
            public Func<bool> Canceled;

            public void Text(string message)
            {
                // A plain message carries no error code and no step type.
                Notify(message, 0, 0);
            }

            public void Error(string message, uint hr)
            {
                // The unsigned HRESULT is reinterpreted as an int, so failure codes with the high
                // bit set arrive as negative numbers.
                Notify(message, (int)hr, 0);
            }

            public void Task(string task, int taskId)
            {
                // The task id goes in the hr argument, which the client reads as the step to move
                // to.
                Notify(task, taskId, TaskStepType);
            }
        }

        /// <summary>A database's files as SQL Server has them, and the LUNs (drive roots) they are on.</summary>
        private class SMSQLDatabaseFiles
        {
            /// <summary>
            /// Paths as SQL Server reports them, taken from every filegroup's data files.
            /// </summary>
            public List<string> DataFiles = new List<string>();
            public List<string> LogFiles = new List<string>();
            /// <summary>
            /// Distinct drive roots of the files that IsLunPath accepts, for example "F:\"; these
            /// are the LUNs the snapshot is taken of.
            /// </summary>
            public List<string> Luns = new List<string>();
            /// <summary>
            /// Drive roots of files on C:, or the full path of a file with no drive letter; any
            /// entry here makes BackupDatabases refuse the database.
            /// </summary>
            public List<string> LocalDisks = new List<string>();
            /// <summary>
            /// Set from IsSystemDb; system databases get no log backup and form their own group in
            /// GetBackupProgress.
            /// </summary>
            public bool SystemDb;
            /// <summary>
            /// Filled by GetDbOptions; a simple-recovery database gets no log backup.
            /// </summary>
            public bool SimpleRecovery;

            /// <summary>
            /// Yields the data files first and then the log files, and is evaluated again on each
            /// enumeration.
            /// </summary>
            public IEnumerable<string> AllFiles
            {
                get
                {
                    foreach (string f in DataFiles) yield return f;
                    foreach (string f in LogFiles) yield return f;
                }
            }
        }

        /// <summary>
        /// Whether a path is on a LUN of the storage system: every drive but C:, the machine's own
        /// disk that holds the SQL Server data root (the LUN list of GetLunList).
        /// </summary>
        internal static bool IsLunPath(string windowsPath)
        {
            // Example: "D:\Data\x.mdf" gives "D:\" and is a LUN, "c:\x.mdf" becomes "C:\" and is
            // not, and a UNC path gives null and is not.
            string lun = LunOf(windowsPath);
            return lun != null && lun[0] != 'C';
        }

        /// <summary>The drive root a path is on (F:\), null for a path with no drive.</summary>
        internal static string LunOf(string windowsPath)
        {
            // The path needs a letter followed by a colon; null, empty, one-character and UNC
            // paths all return null.
            if (String.IsNullOrEmpty(windowsPath) || windowsPath.Length < 2 || windowsPath[1] != ':' || !Char.IsLetter(windowsPath[0]))
            {
                return null;
            }
            // Upper-casing makes "f:\a" and "F:\b" map to the same root "F:\", which the LUN lists
            // and the mounted-path dictionary depend on.
            return Char.ToUpperInvariant(windowsPath[0]) + @":\";
        }

        /// <summary>Reads the database's files through SmSqlSMO; null with the reason when it cannot.</summary>
        private SMSQLDatabaseFiles GetDatabaseFiles(string instance, string database, out string error)
        {
            error = null;
            // A new SMO connection is opened for each call and is always disconnected in the
            // finally block, even on the early returns.
            CSmSqlSMO smo = new CSmSqlSMO(SqlLoginTimeout);
            try
            {
                // A failed connection returns null with SmSqlSMO's last error appended, and the
                // caller marks that database failed.
                if (!smo.GetServerInstance(instance, null, null, true, SqlLoginTimeout))
                {
                    error = String.Format("Failed to connect to SQL Server instance {0}. {1}", instance, smo.GetLastSMOError());
                    return null;
                }
                string name = null;
                // Walks the instance's databases by index until GetNextDb returns false; the SMO
                // object's current database follows the index, so the calls below read the matched
                // database.
                for (int i = 0; smo.GetNextDb(i, ref name); i++)
                {
                    // Names are matched case-insensitively, so "Sales" finds "sales".
                    if (!String.Equals(name, database, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    SMSQLDatabaseFiles files = new SMSQLDatabaseFiles();
                    files.SystemDb = smo.IsSystemDb();
                    bool readOnly = false;
                    // Only the recovery flag is kept; the read-only flag is read and dropped.
                    smo.GetDbOptions(ref files.SimpleRecovery, ref readOnly);
                    int fgCount = 0;
                    smo.GetFGCount(ref fgCount);
                    // GetNextFG makes filegroup fg current, and GetDataFileCount and
                    // GetNextDataFile then read that filegroup's files; a filegroup that cannot be
                    // read is skipped.
                    for (int fg = 0; fg < fgCount; fg++)
                    {
                        string fgName = null;
                        if (!smo.GetNextFG(fg, ref fgName))
                        {
                            continue;
                        }
                        int fileCount = 0;
                        smo.GetDataFileCount(ref fileCount);
                        for (int f = 0; f < fileCount; f++)
                        {
                            string path = null, fileName = null;
                            // A file that cannot be read is left out with no error, so a database
                            // can come back with fewer files than it has.
                            if (smo.GetNextDataFile(f, ref path, ref fileName))
                            {
                                files.DataFiles.Add(path);
                            }
                        }
                    }
                    int logCount = 0;
                    smo.GetLogCount(ref logCount);
                    for (int l = 0; l < logCount; l++)
                    {
                        string path = null, fileName = null;
                        if (smo.GetNextLog(l, ref path, ref fileName))
                        {
                            files.LogFiles.Add(path);
                        }
                    }
                    // Sorts every file's drive into Luns or LocalDisks, once per drive; a file
                    // with no drive letter is kept under its full path.
                    foreach (string file in files.AllFiles)
                    {
                        string lun = LunOf(file) ?? file;
                        List<string> list = IsLunPath(file) ? files.Luns : files.LocalDisks;
                        if (!list.Contains(lun))
                        {
                            list.Add(lun);
                        }
                    }
                    return files;
                }
                // Reached only when no database on the instance has the requested name.
                error = String.Format("Database '{0}' does not exist on SQL Server instance {1}.", database, instance);
                return null;
            }
            finally
            {
                smo.Disconnect();
            }
        }

        /// <summary>
        /// The SnapInfo directory of a database: the one configuration gave it, else its instance's,
        /// else the service's default.
        /// </summary>
        private string SnapInfoDirectory(string instance, string database)
        {
            // Reads the field once into a local so both lookups use the same settings object.
            SMSQLServiceSettings settings = m_settings;
            if (settings != null)
            {
                SMSQLConfiguredDatabase configured = settings.FindDatabase(instance, database);
                // The order is a path configured for the database, then the instance's default,
                // then the service-wide default; an empty string counts as not set.
                if (configured != null && !String.IsNullOrEmpty(configured.SnapInfoPath))
                {
                    return configured.SnapInfoPath;
                }
                if (!String.IsNullOrEmpty(settings.DefaultSnapInfoPath(instance)))
                {
                    return settings.DefaultSnapInfoPath(instance);
                }
            }
            return SMSQLSnapInfo.DefaultDirectory;
        }

        /// <summary>The SnapInfo directories to read: the one given, else the default and every configured one.</summary>
        private List<string> SnapInfoRoots(string given)
        {
            // With a given directory only that directory is searched; otherwise the service
            // default comes first, followed by each distinct configured path.
            List<string> roots = new List<string>();
            if (!String.IsNullOrEmpty(given))
            {
                roots.Add(given);
                return roots;
            }
            roots.Add(SMSQLSnapInfo.DefaultDirectory);
            SMSQLServiceSettings settings = m_settings;
            if (settings != null)
            {
                foreach (SMSQLConfiguredDatabase configured in settings.ConfiguredDatabases)
                {
                    // Paths are compared case-insensitively against every root already in the
                    // list, so a configured path equal to the default is not added again.
                    if (!String.IsNullOrEmpty(configured.SnapInfoPath) && !roots.Exists(delegate(string r) { return String.Equals(r, configured.SnapInfoPath, StringComparison.OrdinalIgnoreCase); }))
                    {
                        roots.Add(configured.SnapInfoPath);
                    }
                }
            }
            return roots;
        }

        /// <summary>Every backup set of the instance, in any SnapInfo directory, that the named snapshot holds.</summary>
        private List<KeyValuePair<string, SMSQLBackupSetRecord>> SetsOfSnapshot(string instance, string snapshotName)
        {
            // Each element pairs the database's SnapInfo directory (Key) with the record (Value),
            // so callers can write or remove the record where it was found.
            List<KeyValuePair<string, SMSQLBackupSetRecord>> sets = new List<KeyValuePair<string, SMSQLBackupSetRecord>>();
            foreach (string root in SnapInfoRoots(null))
            {
                sets.AddRange(SMSQLSnapInfo.SetsOfSnapshot(root, instance, snapshotName));
            }
            return sets;
        }

        private static string BackupHost(SmSqlBackupIn backupIn)
        {
            // An empty host in the input falls back to this machine's DNS host name.
            return String.IsNullOrEmpty(backupIn.wszHost) ? Dns.GetHostName() : backupIn.wszHost;
        }

        /// <summary>
        /// Before a new most recent backup, the previous one gets the name of its time: its
        /// snapshot is renamed on its LUNs and its databases' records follow. Returns the error, or null.
        /// </summary>
        private string RenameRecentBackup(string instance, string recentName, SMSQLOperation op)
        {
            // No record holding the recent name means nothing to rename, and the backup goes on.
            List<KeyValuePair<string, SMSQLBackupSetRecord>> sets = SetsOfSnapshot(instance, recentName);
            if (sets.Count == 0)
            {
                return null;
            }
            SMSQLBackupSetRecord previous = sets[0].Value;
            // The new name is built from the first record's host, time stamp and retention type;
            // all records found hold the same snapshot, so any one of them gives the name.
            string newName = SmRetentionTypeHelper.SnapshotName(previous.Host, previous.TimeStamp, previous.RetentionType);
            List<string> luns = new List<string>();
            foreach (KeyValuePair<string, SMSQLBackupSetRecord> set in sets)
            {
                // Collects the distinct LUNs of every database in the snapshot, because the rename
                // has to reach every LUN the snapshot is on.
                luns.AddRange(set.Value.Luns.FindAll(delegate(string l) { return !luns.Contains(l); }));
            }
            List<string> errors = new List<string>();
            using (CSmSDSnapShot broker = NewBroker(op, errors))
            {
                // On failure the records keep the recent name, and the broker's error messages are
                // added to the returned text.
                if (!broker.RenameSDSnapshot(luns, recentName, newName))
                {
                    return String.Format("Failed to rename snapshot {0} to {1}. {2}", recentName, newName, String.Join(" ", errors.ToArray()));
                }
            }
            foreach (KeyValuePair<string, SMSQLBackupSetRecord> set in sets)
            {
                set.Value.SnapshotName = newName;
                // The naming type is recomputed with the recent flag off, because after the rename
                // the set no longer carries the recent name.
                set.Value.NamingType = SMSQLBackupSetRecord.NamingTypeOf(set.Value.RetentionType, false);
                SMSQLSnapInfo.Write(set.Key, set.Value);
            }
            return null;
        }

        /// <summary>A new storage broker whose messages go to the operation's client.</summary>
        private static CSmSDSnapShot NewBroker(SMSQLOperation op, List<string> errors)
        {
            // Each broker call in this class creates its own broker and disposes it in a using
            // block.
            CSmSDSnapShot broker = new CSmSDSnapShot();
            broker.ClientEvent += delegate(string message, bool bError)
            {
                // Only error messages are collected, so a failure text can include the broker's
                // own reasons.
                if (bError && errors != null)
                {
                    errors.Add(message);
                }
                // Every broker message, error or not, also goes to the client; errors are sent
                // with E_FAIL as hr.
                op.Notify(message, bError ? unchecked((int)E_FAIL) : 0, 0);
            };
            return broker;
        }

        /// <summary>
        /// Starts the session's report before building the operation, so the first message already
        /// has a report to go to.
        /// </summary>
        private SMSQLOperation SessionOperation(string reportKind = null, string timeStamp = null)
        {
            BeginOperation(reportKind, timeStamp);
            SMSQLOperation op = new SMSQLOperation();
            op.Notify = NotifyClient;
            op.Canceled = IsCancelRequested;
            return op;
        }

        #region ISMSQLBackup

        /// <summary>
        /// Backs up or, with bVerifyOnly, only verifies the selected databases, and returns one
        /// host result holding one group; throws only when no database succeeded.
        /// </summary>
        public void Backup(SmSqlBackupIn pBackupIn, out SmSqlBackupResults ppBackupResults)
        {
            // Runs before the empty check, so a selection that names only a group can still get
            // databases from AddGroupDatabases.
            AddGroupDatabases(pBackupIn);
            if (pBackupIn == null || pBackupIn.pDbIn == null || pBackupIn.pDbIn.Length == 0)
            {
                throw SmFault(E_FAIL, "No database was selected for backup.");
            }
            // The report kind follows the mode: verification-only runs get the verification report
            // and backups get the backup report.
            SMSQLOperation op = SessionOperation(pBackupIn.bVerifyOnly ? ReportVerification : SMSQLKeyStringsBase.CLIENT_REPORT_FOLDER_BACKUP, pBackupIn.wszTimeStamp);
            SmSqlBackupOut groupOut = pBackupIn.bVerifyOnly ? VerifyOnly(pBackupIn, op) : BackupDatabases(pBackupIn, op);

            SmSqlBackupAllOut allOut = new SmSqlBackupAllOut();
            allOut.cGroups = 1;
            allOut.wszTimeStamp = pBackupIn.wszTimeStamp;
            allOut.rgGroupResult = new SmSqlBackupOut[] { groupOut };
            SmSqlBackupResult result = new SmSqlBackupResult();
            result.lstBackupResults.Add(allOut);
            ppBackupResults = new SmSqlBackupResults();
            ppBackupResults.cHosts = 1;
            ppBackupResults.ppBkResult.Add(result);

            // Nothing done at all is the operation's failure, with the databases' own messages.
            List<string> errors = new List<string>();
            uint hr = 0;
            foreach (SmSqlBackupDbOut dbOut in groupOut.rgDbResult)
            {
                if (dbOut.hr != 0)
                {
                    errors.Add(dbOut.wszErrorString);
                    hr = dbOut.hr;
                }
            }
            // Throws only when every database failed, using the last failing database's hr; with
            // three databases and one failure the call returns normally and the failure shows only
            // in that database's result.
            if (errors.Count == groupOut.rgDbResult.Length)
            {
                throw SmFault(hr, String.Join("\n", errors.ToArray()));
            }
        }

        /// <summary>
        /// Starts a result with no error code and an empty error string; Fail fills in failures
        /// later.
        /// </summary>
        private static SmSqlBackupDbOut DbResult(SmSqlBackupDbIn dbIn)
        {
            SmSqlBackupDbOut dbOut = new SmSqlBackupDbOut();
            dbOut.wszDbName = dbIn.wszDbName;
            dbOut.wszInstance = dbIn.wszServer;
            dbOut.wszFGName = dbIn.wszFGName;
            dbOut.wszErrorString = String.Empty;
            return dbOut;
        }

        /// <summary>
        /// Sets the code, message and result type, and sends the same message to the client as an
        /// error.
        /// </summary>
        private static void Fail(SMSQLOperation op, SmSqlBackupDbOut dbOut, uint hr, string message)
        {
            dbOut.hr = hr;
            dbOut.nResultType = 1;
            dbOut.wszErrorString = message;
            op.Error(message, hr);
        }

        /// <summary>
        /// The order of steps matters: metadata backups come before the snapshot, the old recent
        /// snapshot is renamed before the new one takes its name, and SnapInfo records are written
        /// only after the snapshot exists.
        /// </summary>
        private SmSqlBackupOut BackupDatabases(SmSqlBackupIn backupIn, SMSQLOperation op)
        {
            string host = BackupHost(backupIn);
            // Without a time stamp in the input, the local time is formatted as
            // month-day-year_hour.minute.second; this string names the set's SnapInfo directory
            // and, without bUseRecent, the snapshot.
            string timeStamp = String.IsNullOrEmpty(backupIn.wszTimeStamp) ? DateTime.Now.ToString("MM-dd-yyyy_HH.mm.ss") : backupIn.wszTimeStamp;
            // With bUseRecent the snapshot gets the fixed recent name for the host and retention
            // type, and the time stamp stays only in the SnapInfo records.
            string snapshot = backupIn.bUseRecent ? SmRetentionTypeHelper.RecentSnapshotName(host, backupIn.retentType) : SmRetentionTypeHelper.SnapshotName(host, timeStamp, backupIn.retentType);
            DateTime start = DateTime.Now;

            op.Task(SMSQLKeyStringsBase.TASK_BACKUP_START_BACKUP, SMSQLKeyStringsBase.TASKID_BACKUP_START_BACKUP);
            op.Text(String.Format("Backup of {0} database(s) with backup name {1}.", backupIn.pDbIn.Length, snapshot));

            // The arrays are indexed like pDbIn; a null in files[i] marks database i as failed or
            // dropped, and every later step skips it.
            SmSqlBackupDbOut[] results = new SmSqlBackupDbOut[backupIn.pDbIn.Length];
            SMSQLDatabaseFiles[] files = new SMSQLDatabaseFiles[backupIn.pDbIn.Length];
            List<string> luns = new List<string>();
            for (int i = 0; i < backupIn.pDbIn.Length; i++)
            {
                SmSqlBackupDbIn dbIn = backupIn.pDbIn[i];
                results[i] = DbResult(dbIn);
                string error;
                SMSQLDatabaseFiles dbFiles = GetDatabaseFiles(dbIn.wszServer, dbIn.wszDbName, out error);
                if (dbFiles == null)
                {
                    Fail(op, results[i], E_FAIL, error);
                    continue;
                }
                // A database is accepted only when all its files are on LUNs; a single file on C:,
                // or with no drive letter, rejects the whole database.
                if (dbFiles.LocalDisks.Count > 0 || dbFiles.Luns.Count == 0)
                {
                    Fail(op, results[i], SMSQLHResult.SMSQLERR_BADSNAPINFO_KEY, String.Format(
                        "Database requested has not been configured for backup.\nThis database is marked as:local disk {0}.\nServer:{1} Database:{2}.\n",
                        String.Join(" ", dbFiles.LocalDisks.ToArray()), dbIn.wszServer, dbIn.wszDbName));
                    continue;
                }
                files[i] = dbFiles;
            }
            // If every database was rejected, no SnapInfo directory is created and no snapshot is
            // taken.
            if (Array.TrueForAll(files, delegate(SMSQLDatabaseFiles f) { return f == null; }))
            {
                return GroupOut(results);
            }

            op.Task(SMSQLKeyStringsBase.TASK_BACKUP_CREATE_SNAPINFO, SMSQLKeyStringsBase.TASKID_BACKUP_CREATE_SNAPINFO);
            for (int i = 0; i < files.Length; i++)
            {
                if (files[i] != null)
                {
                    string dbSifDir = SnapInfoDirectory(backupIn.pDbIn[i].wszServer, backupIn.pDbIn[i].wszDbName);
                    // Creates each accepted database's SnapInfo directory before the cancel check,
                    // so a canceled backup can leave empty directories behind.
                    Directory.CreateDirectory(SMSQLPaths.Resolve(SMSQLSnapInfo.DatabaseDir(dbSifDir, backupIn.pDbIn[i].wszServer, backupIn.pDbIn[i].wszDbName)));
                }
            }

            // This is the last point where cancel is checked before the snapshot; the verify and
            // retention steps check it again later.
            if (op.Canceled())
            {
                for (int i = 0; i < files.Length; i++)
                {
                    if (files[i] != null)
                    {
                        Fail(op, results[i], SMSQLHResult.SMSQLERR_OP_USERCANCEL, "The backup was canceled.");
                    }
                }
                return GroupOut(results);
            }

            op.Task(SMSQLKeyStringsBase.TASK_BACKUP_START_VDI, SMSQLKeyStringsBase.TASKID_BACKUP_START_VDI);
            op.Task(SMSQLKeyStringsBase.TASK_BACKUP_DATABASE_HEADER, SMSQLKeyStringsBase.TASKID_BACKUP_DATABASE_HEADER);
            SMSQLBackupSetRecord[] records = new SMSQLBackupSetRecord[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                if (files[i] == null)
                {
                    continue;
                }
                SmSqlBackupDbIn dbIn = backupIn.pDbIn[i];
                // Computes the same directory the previous loop created, for the instance and
                // database of entry i.
                string dbSifDir = SMSQLSnapInfo.DatabaseDir(SnapInfoDirectory(dbIn.wszServer, dbIn.wszDbName), dbIn.wszServer, dbIn.wszDbName);
                SMSQLBackupSetRecord record = new SMSQLBackupSetRecord();
                record.Host = host;
                record.Instance = dbIn.wszServer;
                record.Database = dbIn.wszDbName;
                record.TimeStamp = timeStamp;
                record.RetentionType = backupIn.retentType;
                record.SnapshotName = snapshot;
                record.NamingType = SMSQLBackupSetRecord.NamingTypeOf(backupIn.retentType, backupIn.bUseRecent);
                // The record shares the file lists with files[i] rather than copying them.
                record.Luns = files[i].Luns;
                record.DataFiles = files[i].DataFiles;
                record.LogFiles = files[i].LogFiles;
                record.StartDate = start.ToOADate();
                record.BackupSize = FilesSize(files[i]);
                // The metadata file goes in the set directory under the time stamp, named with the
                // metadata prefix, the database name and the metadata extension.
                record.MetadataPath = SMSQLSnapInfo.SetDir(dbSifDir, timeStamp) + @"\" + SMSQLKeyStringsBase.METADATA_FILE_PREFIX + dbIn.wszDbName + SMSQLKeyStringsBase.METADATA_FILE_EXTENSION;
                // Runs SQL Server's backup of the database into the metadata file and fills the
                // record's LSNs; a failure drops only that database, before any snapshot is taken.
                string error = BackupMetadata(record);
                if (error != null)
                {
                    Fail(op, results[i], E_FAIL, error);
                    files[i] = null;
                    continue;
                }
                records[i] = record;
                // Stored here so later steps, and the cleanup after a failed rename or snapshot,
                // can find the database's SnapInfo directory.
                results[i].wszSIFPath = dbSifDir;
            }

            for (int i = 0; i < files.Length; i++)
            {
                if (files[i] != null)
                {
                    // The snapshot covers the union of the surviving databases' LUNs; two
                    // databases on F:\ and a third on F:\ and G:\ give "F:\ G:\".
                    luns.AddRange(files[i].Luns.FindAll(delegate(string l) { return !luns.Contains(l); }));
                }
            }
            // No LUNs means every database was dropped in the metadata step.
            if (luns.Count == 0)
            {
                return GroupOut(results);
            }

            if (backupIn.bUseRecent)
            {
                op.Task(SMSQLKeyStringsBase.TASK_BACKUP_RENAME_OLDSNAPSHOT, SMSQLKeyStringsBase.TASKID_BACKUP_RENAME_OLDSNAPSHOT);
                // The instance of the first surviving database is the one searched for sets
                // holding the recent name.
                string error = RenameRecentBackup(backupIn.pDbIn[Array.FindIndex(files, delegate(SMSQLDatabaseFiles f) { return f != null; })].wszServer, snapshot, op);
                if (error != null)
                {
                    for (int i = 0; i < files.Length; i++)
                    {
                        if (files[i] != null)
                        {
                            Fail(op, results[i], E_FAIL, error);
                            // On failure each surviving database's metadata directory for this
                            // time stamp is removed, so no set is left that has no snapshot behind
                            // it.
                            SMSQLSnapInfo.Remove(results[i].wszSIFPath, timeStamp);
                        }
                    }
                    return GroupOut(results);
                }
            }

            op.Task(SMSQLKeyStringsBase.TASK_BACKUP_SNAPSHOT_DB, SMSQLKeyStringsBase.TASKID_BACKUP_SNAPSHOT_DB);
            List<string> brokerErrors = new List<string>();
            using (CSmSDSnapShot broker = NewBroker(op, brokerErrors))
            {
                List<string> created = null;
                // One snapshot is taken across all the LUNs at once, and bUpdateMirror is passed
                // through to the broker.
                if (!broker.CreateSDSnapshot(luns, snapshot, true, backupIn.bUpdateMirror, ref created))
                {
                    string message = String.Format("Failed to create snapshot {0} of {1}. {2}", snapshot, String.Join(" ", luns.ToArray()), String.Join(" ", brokerErrors.ToArray()));
                    for (int i = 0; i < files.Length; i++)
                    {
                        if (files[i] != null)
                        {
                            Fail(op, results[i], E_FAIL, message);
                            SMSQLSnapInfo.Remove(results[i].wszSIFPath, timeStamp);
                        }
                    }
                    return GroupOut(results);
                }
            }

            // Either log flag, before or after, leads to the same log backup here, which runs
            // after the snapshot.
            bool logsAsked = backupIn.bLogBackup || backupIn.bLogBackupAfter;
            if (logsAsked)
            {
                op.Task(SMSQLKeyStringsBase.TASK_BACKUP_BKUP_LOGS, SMSQLKeyStringsBase.TASKID_BACKUP_BKUP_LOGS);
            }
            for (int i = 0; i < files.Length; i++)
            {
                if (files[i] == null)
                {
                    continue;
                }
                SmSqlBackupDbIn dbIn = backupIn.pDbIn[i];
                string dbSifDir = results[i].wszSIFPath;
                SMSQLBackupSetRecord record = records[i];
                // Log backups run only for full or bulk-logged user databases; others keep their
                // record without a log path.
                if (logsAsked && !files[i].SimpleRecovery && !files[i].SystemDb)
                {
                    string logPath = SMSQLSnapInfo.LogBackupFile(dbSifDir, timeStamp, dbIn.wszDbName);
                    string error = BackupLog(dbIn.wszServer, dbIn.wszDbName, logPath);
                    // A failed log backup is only recorded as error detail: the database keeps hr
                    // 0 and its set is still written.
                    if (error != null)
                    {
                        op.Error(error, E_FAIL);
                        results[i].wszErrorDetail = error;
                    }
                    else
                    {
                        record.LogBackupPath = logPath;
                        // Stores the LSN range of the log backup file in the record; both stay
                        // zero when the header cannot be read.
                        ReadHeader(record.Instance, logPath, out record.LogFirstLSN, out record.LogLastLSN);
                        results[i].wszLogBackupPath = logPath;
                    }
                }
                record.FinishDate = DateTime.Now.ToOADate();
                // The record is written only now, after the snapshot exists, with its finish time
                // and any log backup path.
                SMSQLSnapInfo.Write(dbSifDir, record);
                results[i].wszSIFPath = dbSifDir;
                results[i].wszSqlSnapshot = snapshot;
                results[i].wszSnapInfoPath = SMSQLSnapInfo.SetDir(dbSifDir, timeStamp);
                results[i].wszSnapInfoName = timeStamp;
                op.Text(String.Format("Database [{0}] on [{1}] is backed up in snapshot {2}.", dbIn.wszDbName, dbIn.wszServer, snapshot));
            }

            // Verification is skipped once a cancel has been asked, and the backups already made
            // are kept.
            if (backupIn.bVerify && !op.Canceled())
            {
                op.Task(SMSQLKeyStringsBase.TASK_BACKUP_VERIFY_DBS, SMSQLKeyStringsBase.TASKID_BACKUP_VERIFY_DBS);
                for (int i = 0; i < files.Length; i++)
                {
                    if (files[i] == null)
                    {
                        continue;
                    }
                    SmSqlBackupDbIn dbIn = backupIn.pDbIn[i];
                    string dbSifDir = results[i].wszSIFPath;
                    // Reads back the record just written, matched by this backup's time stamp.
                    SMSQLBackupSetRecord record = SMSQLSnapInfo.Read(dbSifDir).Find(delegate(SMSQLBackupSetRecord r) { return r.TimeStamp == timeStamp; });
                    string error = VerifyBackupSet(backupIn, dbSifDir, record, op);
                    if (error != null)
                    {
                        // A failed verification marks the database failed even though its snapshot
                        // and records stay.
                        Fail(op, results[i], E_FAIL, error);
                    }
                }
            }

            // Retention runs after verification, and only for databases that reached this point.
            if (backupIn.bDel && !op.Canceled())
            {
                op.Task(SMSQLKeyStringsBase.TASK_BACKUP_DELETE_OLDBACKUP, SMSQLKeyStringsBase.TASKID_BACKUP_DELETE_OLDBACKUP);
                for (int i = 0; i < files.Length; i++)
                {
                    if (files[i] != null)
                    {
                        // Each database's own SnapInfo directory is searched, and the new time
                        // stamp is passed so this backup is never deleted.
                        ApplyRetention(backupIn, backupIn.pDbIn[i], results[i].wszSIFPath, timeStamp, op);
                    }
                }
            }

            op.Task(SMSQLKeyStringsBase.TASK_BACKUP_DONE, SMSQLKeyStringsBase.TASKID_BACKUP_DONE);
            return GroupOut(results);
        }

        /// <summary>
        /// Adds up the sizes of the files that exist at their resolved local paths; a file that is
        /// missing adds nothing.
        /// </summary>
        private static ulong FilesSize(SMSQLDatabaseFiles files)
        {
            ulong size = 0;
            foreach (string file in files.AllFiles)
            {
                string local = SMSQLPaths.Resolve(file);
                if (File.Exists(local))
                {
                    // For example, a 1,048,576-byte data file and a 524,288-byte log file give
                    // 1,572,864.
                    size += (ulong)new FileInfo(local).Length;
                }
            }
            return size;
        }

        /// <summary>
        /// The count is taken from the array, so it always matches rgDbResult.
        /// </summary>
        private static SmSqlBackupOut GroupOut(SmSqlBackupDbOut[] results)
        {
            SmSqlBackupOut groupOut = new SmSqlBackupOut();
            groupOut.cDBs = (uint)results.Length;
            groupOut.rgDbResult = results;
            return groupOut;
        }

        /// <summary>
        /// SQL Server's backup of the database taken with the snapshot, written to the backup set's
        /// metadata file through SmSqlSMO; its header gives the set's LSNs. Null, or the error.
        /// </summary>
        private static string BackupMetadata(SMSQLBackupSetRecord record)
        {
            // A new SMO backup object is used per call and disposed in the finally block on every
            // path.
            CSmSqlSMOBackup smo = new CSmSqlSMOBackup(SqlLoginTimeout);
            try
            {
                if (!smo.ConnectSqlInstance(record.Instance, null, null, true))
                {
                    return String.Format("Failed to connect to SQL Server instance {0}. {1}", record.Instance, smo.GetLastSMOError());
                }
                // The full backup is streamed to the record's metadata path, which must be set
                // before StreamFullBackup.
                smo.SetBackupFileLocation(record.MetadataPath);
                if (!smo.StreamFullBackup(record.Database))
                {
                    return String.Format("Backup of database [{0}] failed. {1}", record.Database, smo.GetLastSMOError());
                }
                System.Data.DataTable header = null;
                // Only the first header row is read; if the header cannot be read, the LSN fields
                // keep whatever the record already held and the call still returns null.
                if (smo.GetBackupHeaderDataTable(record.MetadataPath, ref header) && header.Rows.Count > 0)
                {
                    record.FirstLSN = (decimal)header.Rows[0]["FirstLSN"];
                    record.LastLSN = (decimal)header.Rows[0]["LastLSN"];
                    record.RecoveryForkId = header.Rows[0]["RecoveryForkID"].ToString();
                }
                return null;
            }
            finally
            {
                smo.Dispose();
            }
        }

        /// <summary>The first and last LSN a backup file's header gives (zero when it cannot be read).</summary>
        private static void ReadHeader(string instance, string backupFile, out decimal firstLsn, out decimal lastLsn)
        {
            // Zero is the result when the connection, the header read or the row check fails; no
            // error is returned.
            firstLsn = 0;
            lastLsn = 0;
            CSmSqlSMOBackup smo = new CSmSqlSMOBackup(SqlLoginTimeout);
            try
            {
                System.Data.DataTable header = null;
                // Evaluation short-circuits, so the header is never read when the connection
                // fails.
                if (smo.ConnectSqlInstance(instance, null, null, true) && smo.GetBackupHeaderDataTable(backupFile, ref header) && header.Rows.Count > 0)
                {
                    firstLsn = (decimal)header.Rows[0]["FirstLSN"];
                    lastLsn = (decimal)header.Rows[0]["LastLSN"];
                }
            }
            finally
            {
                smo.Dispose();
            }
        }

        /// <summary>Backs up the database's log to the file through SmSqlSMO's SQL Server; null, or the error.</summary>
        private static string BackupLog(string instance, string database, string logPath)
        {
            CSmSqlSMOBackup smo = new CSmSqlSMOBackup(SqlLoginTimeout);
            try
            {
                if (!smo.ConnectSqlInstance(instance, null, null, true))
                {
                    return String.Format("Failed to connect to SQL Server instance {0}. {1}", instance, smo.GetLastSMOError());
                }
                // Creates the log file's folder at its resolved local path before SQL Server
                // writes to it.
                Directory.CreateDirectory(Path.GetDirectoryName(SMSQLPaths.Resolve(logPath)));
                Backup logBackup = new Backup();
                logBackup.Action = BackupActionType.Log;
                logBackup.Database = database;
                logBackup.Devices.AddDevice(logPath, DeviceType.File);
                // Runs an SMO log backup on the server object of the connection opened above.
                logBackup.SqlBackup(smo.m_pServer);
                return null;
            }
            catch (Exception e)
            {
                // Uses the innermost exception's message, which usually holds SQL Server's own
                // error text rather than SMO's outer wrapper.
                while (e.InnerException != null)
                {
                    e = e.InnerException;
                }
                return String.Format("Transaction log backup of database [{0}] failed. {1}", database, e.Message);
            }
            finally
            {
                smo.Dispose();
            }
        }

        /// <summary>
        /// Deletes the database's oldest backup sets of the input's management group past the
        /// retention: beyond fKeep sets when bDelExcess, else older than fKeep days.
        /// </summary>
        private void ApplyRetention(SmSqlBackupIn backupIn, SmSqlBackupDbIn dbIn, string dbSifDir, string newTimeStamp, SMSQLOperation op)
        {
            // A negative fKeep turns retention off.
            if (backupIn.fKeep < 0)
            {
                return;
            }
            // Only sets made with the same retention type as this backup are counted or deleted.
            List<SMSQLBackupSetRecord> sets = SMSQLSnapInfo.Read(dbSifDir).FindAll(delegate(SMSQLBackupSetRecord r) { return r.RetentionType == backupIn.retentType; });
            // After reversing, index 0 is the record SMSQLSnapInfo.Read returned last, and the
            // index counts from that end.
            sets.Reverse();
            // For example, fKeep 7 puts the cutoff seven days before now, compared with each set's
            // start time.
            DateTime oldest = DateTime.Now.AddDays(-backupIn.fKeep);
            for (int i = 0; i < sets.Count; i++)
            {
                SMSQLBackupSetRecord set = sets[i];
                if (set.TimeStamp == newTimeStamp)
                {
                    continue;
                }
                // With bDelExcess the index decides, so fKeep 3 keeps indexes 0, 1 and 2 and
                // deletes from index 3 on; the new set counts toward the three even though it is
                // skipped.
                bool past = backupIn.bDelExcess ? i >= (int)backupIn.fKeep : DateTime.FromOADate(set.StartDate) < oldest;
                if (past)
                {
                    op.Text(String.Format("Deleting backup {0} of database [{1}].", set.SnapshotName, dbIn.wszDbName));
                    // Deleting a set also removes the records of the other databases in its
                    // snapshot.
                    DeleteBackupSet(set, op);
                }
            }
        }

        /// <summary>
        /// Deletes a backup set: its snapshot on its LUNs and the SnapInfo records of every database
        /// the snapshot holds. Returns the error, or null.
        /// </summary>
        private string DeleteBackupSet(SMSQLBackupSetRecord set, SMSQLOperation op)
        {
            // Finds every database's record for this snapshot, so deleting it also clears their
            // sets.
            List<KeyValuePair<string, SMSQLBackupSetRecord>> coSets = SetsOfSnapshot(set.Instance, set.SnapshotName);
            // Starts with this set's own LUNs, so the snapshot is deleted on them even if its
            // record is not among those found.
            List<string> luns = new List<string>(set.Luns);
            foreach (KeyValuePair<string, SMSQLBackupSetRecord> coSet in coSets)
            {
                luns.AddRange(coSet.Value.Luns.FindAll(delegate(string l) { return !luns.Contains(l); }));
            }
            List<string> errors = new List<string>();
            using (CSmSDSnapShot broker = NewBroker(op, errors))
            {
                // If the snapshot cannot be deleted, the error is returned before any SnapInfo
                // record or log backup is removed.
                if (!broker.DeleteSDSnapshot(luns, set.SnapshotName, true))
                {
                    return String.Format("Failed to delete snapshot {0} of {1}. {2}", set.SnapshotName, String.Join(" ", luns.ToArray()), String.Join(" ", errors.ToArray()));
                }
            }
            foreach (KeyValuePair<string, SMSQLBackupSetRecord> coSet in coSets)
            {
                // Each database's log backup file is removed along with its SnapInfo set.
                DeleteLogBackup(coSet.Value);
                SMSQLSnapInfo.Remove(coSet.Key, coSet.Value.TimeStamp);
            }
            return null;
        }

        private static void DeleteLogBackup(SMSQLBackupSetRecord set)
        {
            string log = SMSQLPaths.Resolve(set.LogBackupPath);
            // The file is deleted only when the resolved path is not null and the file exists.
            if (log != null && File.Exists(log))
            {
                File.Delete(log);
            }
        }

        #endregion

        #region Verification

        /// <summary>Verifies the newest fKeep (at least one) backup sets of each database of the input.</summary>
        private SmSqlBackupOut VerifyOnly(SmSqlBackupIn backupIn, SMSQLOperation op)
        {
            // Sends the start and verify steps so the client's task list moves the same way it
            // does for a backup.
            op.Task(SMSQLKeyStringsBase.TASK_BACKUP_START_BACKUP, SMSQLKeyStringsBase.TASKID_BACKUP_START_BACKUP);
            op.Task(SMSQLKeyStringsBase.TASK_BACKUP_VERIFY_DBS, SMSQLKeyStringsBase.TASKID_BACKUP_VERIFY_DBS);
            // fKeep of zero or below still verifies one set; fKeep 3 verifies up to three.
            int count = Math.Max(1, (int)backupIn.fKeep);
            SmSqlBackupDbOut[] results = new SmSqlBackupDbOut[backupIn.pDbIn.Length];
            for (int i = 0; i < backupIn.pDbIn.Length; i++)
            {
                SmSqlBackupDbIn dbIn = backupIn.pDbIn[i];
                results[i] = DbResult(dbIn);
                // Uses the same SnapInfo lookup as the backup, so verification reads where the
                // backup wrote.
                string dbSifDir = SMSQLSnapInfo.DatabaseDir(SnapInfoDirectory(dbIn.wszServer, dbIn.wszDbName), dbIn.wszServer, dbIn.wszDbName);
                results[i].wszSIFPath = dbSifDir;
                List<SMSQLBackupSetRecord> sets = SMSQLSnapInfo.Read(dbSifDir);
                if (sets.Count == 0)
                {
                    Fail(op, results[i], SMSQLHResult.SMSQLERR_RESTORE_GETSET_NOSIF, String.Format("No backup of database [{0}] on [{1}] was found to verify.", dbIn.wszDbName, dbIn.wszServer));
                    continue;
                }
                // Reversed so the loop starts from the record Read returned last.
                sets.Reverse();
                for (int s = 0; s < sets.Count && s < count; s++)
                {
                    // Checked before each set; a cancel fails the database and leaves its
                    // remaining sets unverified.
                    if (op.Canceled())
                    {
                        Fail(op, results[i], SMSQLHResult.SMSQLERR_OP_USERCANCEL, "The verification was canceled.");
                        break;
                    }
                    string error = VerifyBackupSet(backupIn, dbSifDir, sets[s], op);
                    // The result names the last set it tried; a failure in an earlier set is not
                    // reset by a later success.
                    results[i].wszSqlSnapshot = sets[s].SnapshotName;
                    if (error != null)
                    {
                        Fail(op, results[i], E_FAIL, error);
                    }
                }
            }
            op.Task(SMSQLKeyStringsBase.TASK_BACKUP_DONE, SMSQLKeyStringsBase.TASKID_BACKUP_DONE);
            return GroupOut(results);
        }

        /// <summary>
        /// Verifies one backup set: mounts its snapshot, attaches the database from the mounted
        /// files on the verification instance, checks it with DBCC CHECKDB, detaches it and
        /// dismounts the snapshot. The result goes into the set's record. Returns the error, or null.
        /// </summary>
        private string VerifyBackupSet(SmSqlBackupIn backupIn, string dbSifDir, SMSQLBackupSetRecord set, SMSQLOperation op)
        {
            // Without a mount server in the input, the database is verified on its own instance.
            string verifyInstance = String.IsNullOrEmpty(backupIn.wszMountSQLSvr) ? set.Instance : backupIn.wszMountSQLSvr;
            // The copy is attached under the database name with this suffix, so it does not clash
            // with the live database on the same instance.
            string verifyDb = set.Database + "__SMSQL_Verify";
            string error = null;
            // Maps each LUN root to where its snapshot was mounted; the keys match LunOf output
            // case-insensitively.
            Dictionary<string, string> mounted = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            List<string> brokerErrors = new List<string>();
            using (CSmSDSnapShot broker = NewBroker(op, brokerErrors))
            {
                op.Task(SMSQLKeyStringsBase.TASK_BACKUP_DBCC_MOUNT_DB, SMSQLKeyStringsBase.TASKID_BACKUP_DBCC_MOUNT_DB);
                foreach (string lun in set.Luns)
                {
                    string mountPoint = null;
                    // A folder mount point is built only when bUseDrvAvail is off and a mount
                    // directory is given; otherwise the broker is asked to choose a drive.
                    if (!backupIn.bUseDrvAvail && !String.IsNullOrEmpty(backupIn.wszMountDir))
                    {
                        // For example, mount directory "D:\Mnt\" and LUN "F:\" give "D:\Mnt\F_"
                        // followed by the set's time stamp.
                        mountPoint = backupIn.wszMountDir.TrimEnd('\\') + @"\" + lun.Substring(0, 1) + "_" + set.TimeStamp;
                    }
                    List<string> newLuns = null;
                    // The snapshot is mounted on this host one LUN at a time; only the first new
                    // path the broker returns is used for the LUN.
                    if (!broker.MountSDSnapshot(new List<string> { lun }, set.SnapshotName, mountPoint == null, mountPoint, Dns.GetHostName(), null, null, false, null, ref newLuns, false) || newLuns == null || newLuns.Count == 0)
                    {
                        error = String.Format("Failed to mount snapshot {0} of {1}. {2}", set.SnapshotName, lun, String.Join(" ", brokerErrors.ToArray()));
                        // A failed mount stops further mounts, but the loop below still dismounts
                        // the LUNs already mounted.
                        break;
                    }
                    mounted[lun] = newLuns[0];
                }

                if (error == null)
                {
                    // The attach and DBCC check run only when every LUN was mounted.
                    error = CheckMountedDatabase(backupIn, set, verifyInstance, verifyDb, mounted, op);
                }

                op.Task(SMSQLKeyStringsBase.TASK_BACKUP_DBCC_DISMOUNT_DB, SMSQLKeyStringsBase.TASKID_BACKUP_DBCC_DISMOUNT_DB);
                foreach (KeyValuePair<string, string> mount in mounted)
                {
                    // Every mounted LUN is dismounted even after an error, but only the first
                    // error is kept and returned.
                    if (broker.DismountSDSnapshot(new List<string> { mount.Value }, set.SnapshotName, false, false, true) != 0 && error == null)
                    {
                        error = String.Format("Failed to dismount snapshot {0} from {1}. {2}", set.SnapshotName, mount.Value, String.Join(" ", brokerErrors.ToArray()));
                    }
                }
            }

            // The DBCC result is written to the set's record whether verification passed or
            // failed.
            set.DBCC = (error == null) ? EnumDBCCResult.DBCC_CHK_OK : EnumDBCCResult.DBCC_CHK_FAIL;
            SMSQLSnapInfo.Write(dbSifDir, set);
            op.Text(error == null
                ? String.Format("Database [{0}] in backup {1} is verified.", set.Database, set.SnapshotName)
                : String.Format("Verification of database [{0}] in backup {1} failed.", set.Database, set.SnapshotName));
            return error;
        }

        /// <summary>
        /// Connects to the verification instance, attaches the copy from the mounted files, runs
        /// DBCC CHECKDB and detaches it; returns the first error, or null.
        /// </summary>
        private static string CheckMountedDatabase(SmSqlBackupIn backupIn, SMSQLBackupSetRecord set, string verifyInstance, string verifyDb, Dictionary<string, string> mounted, SMSQLOperation op)
        {
            CSmSqlSMODb smo = new CSmSqlSMODb(SqlLoginTimeout);
            try
            {
                // With Windows authentication, or with no login given, no credentials are passed
                // and the integrated flag is set; otherwise the input's login and password are
                // used.
                if (!smo.ConnectSqlInstance(verifyInstance, backupIn.bMountNTAuth ? null : backupIn.wszMountLogin, backupIn.bMountNTAuth ? null : backupIn.wszMountPasswd, backupIn.bMountNTAuth || String.IsNullOrEmpty(backupIn.wszMountLogin)))
                {
                    return String.Format("Failed to connect to the verification server {0}. {1}", verifyInstance, smo.GetLastSMOError());
                }
                op.Task(SMSQLKeyStringsBase.TASK_BACKUP_DBCC_ATTACH_DB, SMSQLKeyStringsBase.TASKID_BACKUP_DBCC_ATTACH_DB);
                System.Collections.Specialized.StringCollection files = new System.Collections.Specialized.StringCollection();
                // Data files come first and log files after, each mapped from its original drive
                // to where its LUN is mounted.
                foreach (string file in set.DataFiles)
                {
                    files.Add(MountedPath(file, mounted));
                }
                foreach (string file in set.LogFiles)
                {
                    files.Add(MountedPath(file, mounted));
                }
                if (!smo.AttachDatabase(verifyDb, files))
                {
                    return String.Format("Failed to attach database [{0}] from the snapshot. {1}", verifyDb, smo.GetLastSMOError());
                }
                string error = null;
                op.Text(String.Format("Running DBCC CHECKDB on database [{0}].", verifyDb));
                // Doubling "]" keeps the name a valid bracketed identifier: "a]b__SMSQL_Verify"
                // becomes "[a]]b__SMSQL_Verify]".
                if (!smo.ExecuteSQLCmdNonQuery("DBCC CHECKDB ([" + verifyDb.Replace("]", "]]") + "])"))
                {
                    error = String.Format("DBCC CHECKDB of database [{0}] failed. {1}", verifyDb, smo.GetLastSMOError());
                }
                op.Task(SMSQLKeyStringsBase.TASK_BACKUP_DBCC_DETACH_DB, SMSQLKeyStringsBase.TASKID_BACKUP_DBCC_DETACH_DB);
                // Detach is attempted even after DBCC fails, so the copy does not stay attached; a
                // DBCC error takes priority in the returned message.
                if (!smo.DetachDatabase(verifyDb, false, true) && error == null)
                {
                    error = String.Format("Failed to detach database [{0}]. {1}", verifyDb, smo.GetLastSMOError());
                }
                return error;
            }
            finally
            {
                smo.Dispose();
            }
        }

        /// <summary>Where a database file is on the mounted snapshot of its LUN.</summary>
        private static string MountedPath(string file, Dictionary<string, string> mounted)
        {
            string lun = LunOf(file);
            string mount;
            // A file with no drive letter, or on a LUN that was not mounted, keeps its original
            // path.
            if (lun == null || !mounted.TryGetValue(lun, out mount))
            {
                return file;
            }
            // For example, "F:\Data\db.mdf" with F:\ mounted at "G:\" gives "G:\Data\db.mdf", and
            // at "D:\Mnt\F_x\" gives "D:\Mnt\F_x\Data\db.mdf".
            return mount.TrimEnd('\\') + @"\" + file.Substring(lun.Length);
        }

        /// <summary>The queue service's deferred verification jobs: verification only of the job's backup input; its report is the job's ReportFilePath.</summary>
        public uint RunVerification(SMSQLJob job, SMJobEx runningJob)
        {
            // A job with no backup input or no database list cannot run, and this throws instead
            // of returning an error code.
            if (job == null || job.BackupInput == null || job.BackupInput.pDbIn == null)
            {
                throw new InvalidOperationException("The verification job names no backup to verify.");
            }
            SMSQLOperation op = new SMSQLOperation();
            // A new report is created for the job and its path is stored on the job before
            // anything is written to it.
            string report = job.ReportFilePath = NewReport(ReportVerification, job.BackupInput.wszTimeStamp);
            // Each message is written to the report and also passed to the queued job's client
            // with hr and type as unsigned values.
            op.Notify = delegate(string msg, int hr, int type) { WriteReport(report, msg, hr, type); runningJob.NotifyClientEvent(msg, unchecked((uint)hr), (uint)type); };
            // Cancel is read from the running job, not from the session.
            op.Canceled = delegate() { return runningJob.IsCancelRequested; };
            SmSqlBackupOut result = VerifyOnly(job.BackupInput, op);
            // Returns the hr of the first failed database and closes the report with that
            // database's message; 0 means all databases were verified.
            foreach (SmSqlBackupDbOut dbOut in result.rgDbResult)
            {
                if (dbOut.hr != 0)
                {
                    EndReport(report, dbOut.wszErrorString);
                    return dbOut.hr;
                }
            }
            EndReport(report, null);
            return 0;
        }

        #endregion

        #region Progress and concurrent backups

        /// <summary>
        /// The sets a backup of this input makes: the user databases that share a LUN are one set,
        /// the system databases are the system result.
        /// </summary>
        public void GetBackupProgress(ref SmSqlBackupIn pBackupIn, ref SmSqlInstances pServers, out SmSqlBackupResult pResult)
        {
            pResult = new SmSqlBackupResult();
            // A missing input or database list gives an empty result, not an error.
            if (pBackupIn == null || pBackupIn.pDbIn == null)
            {
                return;
            }
            List<List<string>> groupLuns = new List<List<string>>();
            List<List<SmSqlBackupDbOut>> groups = new List<List<SmSqlBackupDbOut>>();
            List<SmSqlBackupDbOut> systemDbs = new List<SmSqlBackupDbOut>();
            foreach (SmSqlBackupDbIn dbIn in pBackupIn.pDbIn)
            {
                string error;
                // Each database's files are read live from SQL Server, so the grouping follows
                // where the files are now.
                SMSQLDatabaseFiles files = GetDatabaseFiles(dbIn.wszServer, dbIn.wszDbName, out error);
                SmSqlBackupDbOut dbOut = DbResult(dbIn);
                if (files == null)
                {
                    dbOut.hr = E_FAIL;
                    dbOut.wszErrorString = error;
                }
                // A database whose files could not be read is not a system database, so it goes
                // through the user grouping below with its error.
                if (files != null && files.SystemDb)
                {
                    systemDbs.Add(dbOut);
                    continue;
                }
                List<string> luns = (files == null) ? new List<string>() : new List<string>(files.Luns);
                // A database joins the first group that shares any of its LUNs, and its LUNs are
                // added to that group; a database with no LUNs never matches, so each failed
                // database gets a group of its own.
                int group = groupLuns.FindIndex(delegate(List<string> g) { return g.Exists(delegate(string l) { return luns.Contains(l); }); });
                if (group < 0)
                {
                    groupLuns.Add(luns);
                    groups.Add(new List<SmSqlBackupDbOut>());
                    group = groups.Count - 1;
                }
                else
                {
                    // Example: A on F:\ starts group 0, B on F:\ and G:\ joins it and adds G:\,
                    // and C on G:\ then also joins group 0.
                    groupLuns[group].AddRange(luns);
                }
                groups[group].Add(dbOut);
            }
            if (groups.Count > 0)
            {
                SmSqlBackupAllOut userOut = new SmSqlBackupAllOut();
                userOut.wszTimeStamp = pBackupIn.wszTimeStamp;
                userOut.cGroups = (uint)groups.Count;
                // Each group becomes one SmSqlBackupOut, in the order the groups were first
                // created.
                userOut.rgGroupResult = groups.ConvertAll(delegate(List<SmSqlBackupDbOut> g) { return GroupOut(g.ToArray()); }).ToArray();
                pResult.lstBackupResults.Add(userOut);
            }
            if (systemDbs.Count > 0)
            {
                // All system databases form one group in their own result, apart from the user
                // groups.
                pResult.bkSysDbResults = new SmSqlBackupAllOut();
                pResult.bkSysDbResults.wszTimeStamp = pBackupIn.wszTimeStamp;
                pResult.bkSysDbResults.cGroups = 1;
                pResult.bkSysDbResults.rgGroupResult = new SmSqlBackupOut[] { GroupOut(systemDbs.ToArray()) };
            }
        }

        /// <summary>
        /// Fills in the backup that pDataInfo selects (nFileGroupIndex, nFullBkIndex of pDbSet): its
        /// snapshot, LUNs and SnapInfo directory, and the other databases the same snapshot holds.
        /// </summary>
        public void GetOtherConcurrentBackups(SmSqlDataSetDatabase pDbSet, ref SmSqlBackupDataInfo pDataInfo, string wszHost)
        {
            // Throws when the indexes fall outside the data set or no SnapInfo record matches the
            // entry.
            SMSQLBackupSetRecord set = SelectedSet(pDbSet, pDataInfo.nFileGroupIndex, pDataInfo.nFullBkIndex);
            pDataInfo.wszDbName = set.Database;
            pDataInfo.wszSnapshot = set.SnapshotName;
            // The host given by the caller wins over the one in the record.
            pDataInfo.wszHost = String.IsNullOrEmpty(wszHost) ? set.Host : wszHost;
            pDataInfo.wszSIFDir = pDbSet.wszDbSIFDir;
            pDataInfo.wszVDisks = String.Join(",", set.Luns.ToArray());
            pDataInfo.nAllBkDiskCount = set.Luns.Count;
            pDataInfo.ppwszAllBkDisk = set.Luns.ToArray();
            // Drive numbers count from A as 0, so "F:\" gives 5.
            pDataInfo.pnAllBkDisk = set.Luns.ConvertAll(delegate(string l) { return l[0] - 'A'; }).ToArray();
            pDataInfo.bLocalBackupExist = true;
            List<SmSqlCoBackupInfo> coBackups = new List<SmSqlCoBackupInfo>();
            // Other databases in the same snapshot are found by searching every SnapInfo root for
            // the instance and snapshot name.
            foreach (KeyValuePair<string, SMSQLBackupSetRecord> coSet in SetsOfSnapshot(set.Instance, set.SnapshotName))
            {
                // The selected database is skipped by name, compared case-insensitively.
                if (String.Equals(coSet.Value.Database, set.Database, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                SmSqlCoBackupInfo co = new SmSqlCoBackupInfo();
                co.wszInstance = coSet.Value.Instance;
                co.wszDbName = coSet.Value.Database;
                co.wszVDisks = String.Join(",", coSet.Value.Luns.ToArray());
                co.wszDbSIFPath = coSet.Key;
                // Both SIF fields get the SnapInfo directory the co-backup's record was found in.
                co.wszSIFDir = coSet.Key;
                co.bSIFExist = true;
                coBackups.Add(co);
            }
            pDataInfo.cCoBackups = (uint)coBackups.Count;
            pDataInfo.pCoBackInfo = coBackups.ToArray();
        }

        /// <summary>The SnapInfo record of the backup a data set entry stands for.</summary>
        private static SMSQLBackupSetRecord SelectedSet(SmSqlDataSetDatabase dbSet, int fgIndex, int fullIndex)
        {
            // Checks both indexes and the arrays they index before any access, so an out-of-range
            // selection becomes an SmFault instead of an exception.
            if (dbSet == null || dbSet.pFGSet == null || fgIndex < 0 || fgIndex >= dbSet.pFGSet.Length
                || dbSet.pFGSet[fgIndex].pFullSet == null || fullIndex < 0 || fullIndex >= dbSet.pFGSet[fgIndex].pFullSet.Length)
            {
                throw SmFault(SMSQLHResult.SMSQLERR_RESTORE_GETSET_NOSIF, "The selected backup is not in the backup list.");
            }
            // The first character of the entry's time stamp is dropped before it is compared with
            // the records' time stamps.
            string timeStamp = dbSet.pFGSet[fgIndex].pFullSet[fullIndex].wszTimeStamp.Substring(1);
            // The record is matched by exact time stamp in the data set's own SnapInfo directory.
            SMSQLBackupSetRecord set = SMSQLSnapInfo.Read(dbSet.wszDbSIFDir).Find(delegate(SMSQLBackupSetRecord r) { return r.TimeStamp == timeStamp; });
            if (set == null)
            {
                throw SmFault(SMSQLHResult.SMSQLERR_RESTORE_GETSET_NOSIF, String.Format("The backup of database [{0}] at {1} is not in the SnapInfo directory {2}.", dbSet.wszDbName, timeStamp, dbSet.wszDbSIFDir));
            }
            return set;
        }

        #endregion
    }
}
