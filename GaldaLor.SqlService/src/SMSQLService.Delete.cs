/*
 * Deletes backups, either as snapshot-based sets recorded in SnapInfo or as stream backup files on
 * disk. DeleteBackup decides per database which records are past retention, by count or by age,
 * and queues each snapshot once. Unless it is previewing, it hands each queued record to
 * DeleteBackupSet, keeps going after failures and raises one combined fault at the end.
 * DeleteSingleBackup looks up one record by snapshot name in a given SnapInfo directory and
 * deletes it the same way. DeleteStreamBackup removes files matched by path or by a time-stamp
 * pattern.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SMSQLClientCommon;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// ISMSQLDelete: a backup set goes with its snapshot, so deleting one deletes the snapshot on
    /// its LUNs and the SnapInfo records of every database that snapshot holds.
    /// </summary>
    public partial class SMSQLService
    {
        #region ISMSQLDelete

        /// <summary>
        /// Deletes the backups of the input's databases (all databases with backups when there is
        /// no input) past the retention: beyond fKeepRestore sets when bDelRestoreExcess, else older
        /// than fKeepRestore days. With bPreview only lists the snapshots that would go.
        /// </summary>
        public void DeleteBackup(SmSqlBackupIn pBkInfo, float fKeepRestore, bool bDelRestoreExcess, string wszRptTimeStamp, bool bPreview, out SmSqlSnapshotDeletePreviewList ppDelPreviewSnapshotList)
        {
            SMSQLOperation op = SessionOperation(SMSQLKeyStringsBase.CLIENT_REPORT_FOLDER_DELSHOT, wszRptTimeStamp);
            List<KeyValuePair<string, string>> databases = new List<KeyValuePair<string, string>>();
            // Explicit input databases are used as given; otherwise every instance and database
            // under every SnapInfo root is taken.
            if (pBkInfo != null && pBkInfo.pDbIn != null && pBkInfo.pDbIn.Length > 0)
            {
                foreach (SmSqlBackupDbIn dbIn in pBkInfo.pDbIn)
                {
                    databases.Add(new KeyValuePair<string, string>(dbIn.wszServer, dbIn.wszDbName));
                }
            }
            else
            {
                foreach (string root in SnapInfoRoots(null))
                {
                    foreach (string instance in SMSQLSnapInfo.Instances(root))
                    {
                        foreach (string database in SMSQLSnapInfo.Databases(root, instance))
                        {
                            databases.Add(new KeyValuePair<string, string>(instance, database));
                        }
                    }
                }
            }

            List<SMSQLBackupSetRecord> toDelete = new List<SMSQLBackupSetRecord>();
            // The cutoff is computed once: with fKeepRestore 7, a set whose StartDate (an OLE
            // Automation date) is earlier than now minus 7 days is past; fractional days are
            // allowed.
            DateTime oldest = DateTime.Now.AddDays(-fKeepRestore);
            foreach (KeyValuePair<string, string> database in databases)
            {
                string dbSifDir = SMSQLSnapInfo.DatabaseDir(SnapInfoDirectory(database.Key, database.Value), database.Key, database.Value);
                List<SMSQLBackupSetRecord> sets = SMSQLSnapInfo.Read(dbSifDir);
                // Reversed so that index 0 is the last record Read returns. In count mode, indexes
                // at or beyond fKeepRestore, truncated to an int, are past: with 3 and five sets,
                // indexes 3 and 4 go, which are the first two Read returned.
                sets.Reverse();
                for (int i = 0; i < sets.Count; i++)
                {
                    bool past = bDelRestoreExcess ? i >= (int)fKeepRestore : DateTime.FromOADate(sets[i].StartDate) < oldest;
                    // A snapshot can hold several databases, so a snapshot reached again through
                    // another database's records is queued once, using the first record found.
                    if (past && !toDelete.Exists(delegate(SMSQLBackupSetRecord s) { return String.Equals(s.SnapshotName, sets[i].SnapshotName, StringComparison.OrdinalIgnoreCase); }))
                    {
                        toDelete.Add(sets[i]);
                    }
                }
            }

            List<SmSqlSnapshotDeletePreview> preview = new List<SmSqlSnapshotDeletePreview>();
            List<string> errors = new List<string>();
            // The task is logged in preview mode too.
            op.Task(SMSQLKeyStringsBase.TASK_BACKUP_DELETE_OLDBACKUP, SMSQLKeyStringsBase.TASKID_BACKUP_DELETE_OLDBACKUP);
            foreach (SMSQLBackupSetRecord set in toDelete)
            {
                SmSqlSnapshotDeletePreview entry = new SmSqlSnapshotDeletePreview();
                entry.wszSnapShotName = set.SnapshotName;
                entry.wszVLD = set.Luns.ToArray();
                entry.cwNumVLDs = (uint)set.Luns.Count;
                entry.wszFilerName = String.Empty;
                entry.wszVolName = String.Empty;
                // A failed deletion does not stop the loop; its entry gets hr E_FAIL and its
                // message is collected.
                if (!bPreview)
                {
                    op.Text(String.Format("Deleting backup {0}.", set.SnapshotName));
                    string error = DeleteBackupSet(set, op);
                    if (error != null)
                    {
                        entry.hr = E_FAIL;
                        errors.Add(error);
                        op.Error(error, E_FAIL);
                    }
                }
                preview.Add(entry);
            }
            // The list holds every queued set, whether previewed, deleted or failed; afterwards,
            // any failure raises a single fault with all the messages joined by newlines.
            ppDelPreviewSnapshotList = new SmSqlSnapshotDeletePreviewList();
            ppDelPreviewSnapshotList.cwDelSnapShotPreviewCount = (uint)preview.Count;
            ppDelPreviewSnapshotList.delSnapShotPreview = preview.ToArray();
            if (errors.Count > 0)
            {
                throw SmFault(E_FAIL, String.Join("\n", errors.ToArray()));
            }
        }

        /// <summary>Deletes the backup GetOtherConcurrentBackups filled in: its snapshot and its concurrent backups' records.</summary>
        public void DeleteSingleBackup(SmSqlBackupDataInfo pDataInfo, bool bRemoteBackup)
        {
            // Remote backups are refused before any lookup.
            if (bRemoteBackup)
            {
                throw SmFault(E_FAIL, "The selected backup does not have archived backup.");
            }
            if (pDataInfo == null || String.IsNullOrEmpty(pDataInfo.wszSnapshot) || String.IsNullOrEmpty(pDataInfo.wszSIFDir))
            {
                throw SmFault(E_FAIL, "No backup was selected to delete.");
            }
            SMSQLOperation op = SessionOperation(SMSQLKeyStringsBase.CLIENT_REPORT_FOLDER_DELSHOT, null);
            // The record is matched by snapshot name without regard to case, only within the given
            // directory.
            SMSQLBackupSetRecord set = SMSQLSnapInfo.Read(pDataInfo.wszSIFDir).Find(delegate(SMSQLBackupSetRecord r)
            {
                return String.Equals(r.SnapshotName, pDataInfo.wszSnapshot, StringComparison.OrdinalIgnoreCase);
            });
            if (set == null)
            {
                throw SmFault(SMSQLHResult.SMSQLERR_RESTORE_GETSET_NOSIF, String.Format("Backup {0} of database [{1}] is not in the SnapInfo directory {2}.", pDataInfo.wszSnapshot, pDataInfo.wszDbName, pDataInfo.wszSIFDir));
            }
            op.Text(String.Format("Deleting backup {0}.", set.SnapshotName));
            // DeleteBackupSet returns null on success, or else a message that becomes the fault.
            string error = DeleteBackupSet(set, op);
            if (error != null)
            {
                throw SmFault(E_FAIL, error);
            }
            op.Text(String.Format("Backup {0} is deleted.", set.SnapshotName));
        }

        /// <summary>
        /// Deletes a stream backup file: the path itself when it is the file, else the database's
        /// backup files of that time stamp in that folder (.FBK, or .TRB for a log backup).
        /// </summary>
        public void DeleteStreamBackup(string wszBackupPath, string wszServer, string wszDbName, string wszTimeStamp, string wszHost, bool bLogBackup)
        {
            // The path is resolved first; a file is deleted on its own, and a directory is
            // searched instead.
            string path = SMSQLPaths.Resolve(wszBackupPath);
            List<string> files = new List<string>();
            if (path != null && File.Exists(path))
            {
                files.Add(path);
            }
            else if (path != null && Directory.Exists(path))
            {
                string extension = bLogBackup ? SMSQLKeyStringsBase.LOGBACKUP_FILE_EXTENSION : SMSQLKeyStringsBase.DBBACKUP_FILE_EXTENSION;
                // For time stamp T1 and database Sales, the pattern is "T1__Sales*" followed by
                // the data or log backup extension.
                files.AddRange(Directory.GetFiles(path, wszTimeStamp + "__" + wszDbName + "*" + extension));
            }
            // When nothing matches, the call faults without deleting anything.
            if (files.Count == 0)
            {
                throw SmFault(SMSQLHResult.SMSQLERR_DELETE_STREAM_INVALIDNUMBER, String.Format("The stream backup of database [{0}] at {1} was not found in {2}.", wszDbName, wszTimeStamp, wszBackupPath));
            }
            foreach (string file in files)
            {
                // Files are deleted one at a time with a client notice after each, so an exception
                // from File.Delete leaves the remaining files in place.
                File.Delete(file);
                NotifyClient(String.Format("Deleted stream backup file {0}.", file), 0, 0);
            }
        }

        #endregion
    }
}
