/*
 * Keeps a list of clone databases in an XML file and uses it to create, delete, split and report
 * on clones. Creating a clone mounts a backup set's snapshot LUNs, attaches the database files
 * from there under a new name, and then records the clone. Deleting detaches the clone, dismounts
 * its LUNs and then drops its record; splitting calls the broker and then marks the record split.
 * Each shown read of the file holds m_clonesLock, and each change goes through ChangeClones, which
 * loads, changes and rewrites the whole list under that lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using SmSDBroker;
using SmSqlSMO;
using SMSQLClientCommon;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>A clone database: attached from LUNs mounted on a backup's snapshot.</summary>
    [DataContract(Namespace = "http://GaldaLor.SnapManager.SMSQLServices")]
    public class SMSQLCloneRecord
    {
        /// <summary>
        /// Instance and Database identify the clone itself; every lookup compares them ignoring
        /// case.
        /// </summary>
        [DataMember] public string Instance;
        [DataMember] public string Database;
        /// <summary>
        /// The database the backup set was taken of; when this pair matches another record's
        /// Instance and Database, that record has a clone of its own.
        /// </summary>
        [DataMember] public string SourceInstance;
        [DataMember] public string SourceDatabase;
        [DataMember] public string SnapshotName;
        /// <summary>The mount points of the snapshot's LUNs, as Windows paths.</summary>
        [DataMember] public List<string> MountPoints = new List<string>();
        /// <summary>Split from its snapshot: its LUNs are its own.</summary>
        [DataMember] public bool Split;
        /// <summary>1 for a clone of a database, 2 for a clone of a clone, and so on.</summary>
        [DataMember] public int CloneLevel;
    }

    /// <summary>
    /// Clones: a backup set's snapshots mounted and attached under a new name, detached
    /// and dismounted again by delete-clone, split from their snapshot by split-clone. The clones
    /// are kept in clones.xml in the service's data folder.
    /// </summary>
    public partial class SMSQLService
    {
        /// <summary>
        /// Held around every load of clones.xml, and around each full load, change and save, so
        /// changes from concurrent calls in this service do not overwrite each other.
        /// </summary>
        private readonly object m_clonesLock = new object();

        private string ClonesFile
        {
            get { return Path.Combine(m_dataFolder, "clones.xml"); }
        }

        private List<SMSQLCloneRecord> LoadClones()
        {
            // A missing file means no clone has been recorded yet, so an empty list is returned
            // rather than an error.
            if (!File.Exists(ClonesFile))
            {
                return new List<SMSQLCloneRecord>();
            }
            using (FileStream stream = File.OpenRead(ClonesFile))
            {
                return (List<SMSQLCloneRecord>)new DataContractSerializer(typeof(List<SMSQLCloneRecord>)).ReadObject(stream);
            }
        }

        private void SaveClones(List<SMSQLCloneRecord> clones)
        {
            // Creates the data folder on the first save. File.Create truncates an existing file,
            // so each save rewrites the whole list.
            Directory.CreateDirectory(m_dataFolder);
            using (FileStream stream = File.Create(ClonesFile))
            {
                new DataContractSerializer(typeof(List<SMSQLCloneRecord>)).WriteObject(stream, clones);
            }
        }

        /// <summary>The clone record of a database, or null when the database is no clone.</summary>
        internal SMSQLCloneRecord FindClone(string instance, string database)
        {
            lock (m_clonesLock)
            {
                // Find returns null when no record matches, and the first match when several do.
                return LoadClones().Find(delegate(SMSQLCloneRecord c)
                {
                    return String.Equals(c.Instance, instance, StringComparison.OrdinalIgnoreCase) && String.Equals(c.Database, database, StringComparison.OrdinalIgnoreCase);
                });
            }
        }

        /// <summary>
        /// If the change delegate throws, SaveClones is not reached and the file keeps its previous
        /// contents.
        /// </summary>
        private void ChangeClones(Action<List<SMSQLCloneRecord>> change)
        {
            lock (m_clonesLock)
            {
                List<SMSQLCloneRecord> clones = LoadClones();
                change(clones);
                SaveClones(clones);
            }
        }

        /// <summary>Mounts the backup's snapshots and attaches the database's files there under the new name.</summary>
        private void CloneDatabase(SmSqlRestoreDbIn restoreIn, SMSQLBackupSetRecord set, string instance, string newDb, bool bNoRecovery)
        {
            NotifyTask(SMSQLKeyStringsBase.TASK_CLONE_PREPARE, SMSQLKeyStringsBase.TASKID_RESTORE_PREPARE);
            CSmSqlSMOAG db = ConnectSql(new CSmSqlSMOAG(RestoreSqlLoginTimeout), instance);
            try
            {
                // The name is checked before anything is mounted, so this failure leaves nothing
                // to undo.
                if (db.GetCurrentDatabase(newDb))
                {
                    throw new RestoreStepException(E_FAIL, String.Format("Database {0} already exists on {1}; a clone needs a new name.", newDb, instance));
                }
                NotifyTask(SMSQLKeyStringsBase.TASK_CLONE_SNAPRESTORE_DB_LOG, SMSQLKeyStringsBase.TASKID_RESTORE_SNAPRESTORE_DB_LOG);
                // The dictionary's values are the mount points. They are dismounted if the attach
                // fails, and stored in the record otherwise.
                Dictionary<string, string> mounts = MountBackupLuns(set, MountRoot(restoreIn), newDb);
                try
                {
                    // Each data and log file path from the backup set is mapped by PathOnMount
                    // onto the mounted LUNs, so the attach reads the snapshot's copies.
                    List<string> dataFiles = set.DataFiles.ConvertAll(delegate(string f) { return PathOnMount(mounts, f); });
                    List<string> logFiles = set.LogFiles.ConvertAll(delegate(string f) { return PathOnMount(mounts, f); });
                    AttachOrRestoreMetadata(db, set, bNoRecovery, newDb, dataFiles, logFiles);
                }
                catch
                {
                    // This catch covers only the path mapping and the attach. The LUNs mounted
                    // above are dismounted before the error is rethrown.
                    DismountLuns(new List<string>(mounts.Values), set.SnapshotName);
                    throw;
                }
                SMSQLCloneRecord clone = new SMSQLCloneRecord();
                clone.Instance = instance;
                clone.Database = newDb;
                clone.SourceInstance = set.Instance;
                clone.SourceDatabase = set.Database;
                clone.SnapshotName = set.SnapshotName;
                // A clone of a plain database gets level 0 + 1 = 1. A clone of a level-1 clone
                // finds that clone's record here and gets 1 + 1 = 2.
                SMSQLCloneRecord source = FindClone(set.Instance, set.Database);
                clone.CloneLevel = (source == null ? 0 : source.CloneLevel) + 1;
                clone.MountPoints.AddRange(mounts.Values);
                // The record is written only after the attach has succeeded.
                ChangeClones(delegate(List<SMSQLCloneRecord> clones) { clones.Add(clone); });
            }
            finally
            {
                // Disposes the SQL connection on success and on every failure path.
                db.Dispose();
            }
        }

        /// <summary>
        /// Marks the clones among the databases as the clone cmdlets read them: on a snapshot LUN
        /// until split, their clone level, and leaf when no other clone was made of them.
        /// </summary>
        internal void MarkCloneDatabases(SmSqlInstances instances)
        {
            List<SMSQLCloneRecord> clones;
            // The list is loaded under the lock, and the search below works on this loaded copy
            // after the lock is released.
            lock (m_clonesLock)
            {
                clones = LoadClones();
            }
            // Null instance or database arrays are treated as empty.
            foreach (SmSqlDatabases dbs in instances.pDbs ?? new SmSqlDatabases[0])
            {
                foreach (SmSqlDatabase db in dbs.pDb ?? new SmSqlDatabase[0])
                {
                    SMSQLCloneRecord clone = clones.Find(delegate(SMSQLCloneRecord c) { return String.Equals(c.Instance, dbs.wszServer, StringComparison.OrdinalIgnoreCase) && String.Equals(c.Database, db.wszDbName, StringComparison.OrdinalIgnoreCase); });
                    if (clone != null)
                    {
                        // A clone counts as lying on a snapshot LUN until split-clone has marked
                        // it split.
                        db.bSnapshotLUN = !clone.Split;
                        db.lCloneLevel = clone.CloneLevel;
                        // A clone is a leaf when no record names it as its source. With A cloned
                        // to B and B cloned to C, B is not a leaf and C is.
                        db.bLeafClone = !clones.Exists(delegate(SMSQLCloneRecord c) { return String.Equals(c.SourceInstance, clone.Instance, StringComparison.OrdinalIgnoreCase) && String.Equals(c.SourceDatabase, clone.Database, StringComparison.OrdinalIgnoreCase); });
                    }
                }
            }
        }

        /// <summary>The clone at pDbs.pDbs[nInstance].pDb[nDb]; a fault when it is no clone.</summary>
        private SMSQLCloneRecord CloneAt(SmSqlInstances pDbs, uint nInstance, uint nDb)
        {
            // Checks the indexes against both array lengths before they are used. Because they are
            // unsigned, only too-large values need rejecting.
            if (pDbs == null || pDbs.pDbs == null || nInstance >= pDbs.pDbs.Length || pDbs.pDbs[nInstance].pDb == null || nDb >= pDbs.pDbs[nInstance].pDb.Length)
            {
                throw SmFault(E_FAIL, "The database chosen is not in the list sent.");
            }
            string instance = pDbs.pDbs[nInstance].wszServer;
            string database = pDbs.pDbs[nInstance].pDb[nDb].wszDbName;
            // The chosen database must have a record, so only databases created by CloneDatabase
            // can be deleted or split here.
            SMSQLCloneRecord clone = FindClone(instance, database);
            if (clone == null)
            {
                throw SmFault(E_FAIL, String.Format("Database {0} on {1} is not on a LUN mounted from a snapshot.", database, instance));
            }
            return clone;
        }

        #region ISMSQLAdmin

        /// <summary>delete-clone: detaches the clone and dismounts the LUNs it was mounted on.</summary>
        public void DetachDatabaseOnSnapshotLun(SmSqlInstances pDbs, uint nInstance, uint nDb, bool bTerminateConnections)
        {
            BeginOperation(ReportDeleteClone, null);
            SMSQLCloneRecord clone = CloneAt(pDbs, nInstance, nDb);
            try
            {
                CSmSqlSMODb db = ConnectSql(new CSmSqlSMODb(RestoreSqlLoginTimeout), clone.Instance);
                try
                {
                    // If the database no longer exists on the instance, the detach is skipped and
                    // the LUNs are still dismounted, so a partly removed clone can be cleaned up.
                    if (db.GetCurrentDatabase(clone.Database))
                    {
                        NotifyTask(SMSQLKeyStringsBase.TASK_BACKUP_DBCC_DETACH_DB, SMSQLKeyStringsBase.TASKID_BACKUP_DBCC_DETACH_DB);
                        if (!db.DetachDatabase(clone.Database, false, bTerminateConnections))
                        {
                            throw new RestoreStepException(E_FAIL, SqlError(db, String.Format("Failed to detach database {0}.", clone.Database)));
                        }
                    }
                }
                finally
                {
                    db.Dispose();
                }
                // Dismounts only after the detach, because SQL Server holds the clone's files on
                // these LUNs until then.
                DismountLuns(clone.MountPoints, clone.SnapshotName);
            }
            catch (RestoreStepException e)
            {
                // Step failures are turned into faults for the client, and other exceptions pass
                // through unchanged.
                throw SmFault(e.ErrorCode, e.Message);
            }
            // The record is removed only after the detach and dismount succeeded. After a failure
            // it stays, and delete-clone can find the clone again.
            ChangeClones(delegate(List<SMSQLCloneRecord> clones)
            {
                clones.RemoveAll(delegate(SMSQLCloneRecord c) { return String.Equals(c.Instance, clone.Instance, StringComparison.OrdinalIgnoreCase) && String.Equals(c.Database, clone.Database, StringComparison.OrdinalIgnoreCase); });
            });
            NotifyClient(String.Format("Clone database {0} is detached and its LUNs are dismounted.", clone.Database), 0, 0);
        }

        /// <summary>split-clone: splits the clone's LUNs from their snapshot, or (bGetStatus) tells whether they are.</summary>
        public void SplitDatabaseAndGetStatus(SmSqlInstances pDbs, uint nInstance, uint nDb, bool bGetStatus, out string bstrStatus, SmLunList pLuns)
        {
            // A status query passes no report to BeginOperation; a real split passes
            // ReportSplitClone.
            BeginOperation(bGetStatus ? null : ReportSplitClone, null);
            SMSQLCloneRecord clone = CloneAt(pDbs, nInstance, nDb);
            // Both a status query and a clone already marked split skip the broker call and only
            // report.
            if (!bGetStatus && !clone.Split)
            {
                NotifyClient(String.Format("Splitting the LUNs of database {0} from snapshot {1}", clone.Database, clone.SnapshotName), 0, 0);
                try
                {
                    // The broker call counts as successful when SplitSDSnapshot returns 0;
                    // otherwise RunBroker is given the failure message.
                    RunBroker(delegate(CSmSDSnapShot broker) { return broker.SplitSDSnapshot(clone.MountPoints) == 0; },
                        String.Format("Failed to split the LUNs of database {0} from snapshot {1}.", clone.Database, clone.SnapshotName));
                }
                catch (RestoreStepException e)
                {
                    throw SmFault(e.ErrorCode, e.Message);
                }
                ChangeClones(delegate(List<SMSQLCloneRecord> clones)
                {
                    // Every stored record for this instance and database is marked split,
                    // duplicates included.
                    foreach (SMSQLCloneRecord c in clones)
                    {
                        if (String.Equals(c.Instance, clone.Instance, StringComparison.OrdinalIgnoreCase) && String.Equals(c.Database, clone.Database, StringComparison.OrdinalIgnoreCase))
                        {
                            c.Split = true;
                        }
                    }
                });
                // Also marks the copy held here, so the status built below reports the split as
                // completed.
                clone.Split = true;
            }
            // The status line lists the clone's mount points, taken from the record, and says
            // whether the split is completed or not started.
            bstrStatus = clone.Split
                ? String.Format("Split of database {0} from snapshot {1}: completed ({2}).", clone.Database, clone.SnapshotName, String.Join(", ", clone.MountPoints.ToArray()))
                : String.Format("Split of database {0} from snapshot {1}: not started ({2}).", clone.Database, clone.SnapshotName, String.Join(", ", clone.MountPoints.ToArray()));
            NotifyClient(bstrStatus, 0, 0);
        }

        #endregion
    }
}
