/*
 * Runs the SnapManager service end to end. Each test gets a new temp root whose drives folder
 * holds one subfolder per drive letter, plus a SQL instance made by make-instance.sh with SalesDB
 * and HRDB moved onto the F and G folders, a storage server on a loopback port, and the service
 * reached through a client on localhost. Tests send backup, verify, delete and restore requests
 * through the client's channels, or run snap-in cmdlets in a runspace. They then check the
 * listings, the storage model's snapshots and clones, the files under the root and the notices the
 * client received. Setup runs in order: environment, instance, storage, service, client. Dispose
 * takes these down in the reverse order and deletes the root.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using GaldaLor.SnapManager.SMSQLServices;
using SmSqlSMO;
using SMSQLClientCommon;
using StorageService;
using Xunit;

namespace SMSQLServiceBackup.Tests
{
    /// <summary>
    /// Backup, listing, verification and delete as a client asks them of the hosted service, over a
    /// fresh SQL Server stand-in instance (SalesDB on LUN F:, HRDB on LUN G:, InvDB left on the local
    /// disk C:) and the storage stand-in on a free loopback port, both on one fresh drives folder.
    /// </summary>
    [Collection("SnapManager service")]
    public class BackupTests : IDisposable
    {
        /// <summary>
        /// Host name the backups are taken for; it appears in every expected name, e.g.
        /// sqlsnap__SQLHOST1_12-14-2026_05.00.01.
        /// </summary>
        const string Host = "SQLHOST1";
        readonly string m_root;
        readonly string m_drives;
        /// <summary>
        /// Server name of the default instance; a named instance is addressed as this name, a
        /// backslash and the instance, e.g. m_server\INST3.
        /// </summary>
        readonly string m_server = Environment.MachineName;
        readonly StorageServer m_storage;
        readonly SMSQLService m_service;
        readonly SmSqlServiceProvider m_client;
        /// <summary>
        /// Pairs of progress type and message from the client's notify event; the handler and
        /// TaskSteps both take the lock because callbacks arrive on other threads.
        /// </summary>
        readonly List<KeyValuePair<int, SmNotifyMessage>> m_notices = new List<KeyValuePair<int, SmNotifyMessage>>();

        public BackupTests()
        {
            // A new Guid-named root per test keeps tests from seeing each other's drives, storage
            // or service files.
            m_root = Path.Combine(Path.GetTempPath(), "smsql-backup-tests-" + Guid.NewGuid().ToString("N"));
            m_drives = Path.Combine(m_root, "drives");
            // These variables are process-wide; setting one to null removes it, so a value left by
            // the shell or an earlier test does not apply.
            Environment.SetEnvironmentVariable("SMSQL_DRIVES_ROOT", m_drives);
            Environment.SetEnvironmentVariable("SMSQL_DATA_ROOT", null);
            Environment.SetEnvironmentVariable("SMSQL_SNAPINFO_DIR", null);
            // Must come before MoveToLun, which moves files out of
            // drives/C/SQLServer/MSSQLSERVER/<db>, the folder the instance is made in.
            MakeInstance("MSSQLSERVER SalesDB HRDB InvDB");
            MoveToLun("SalesDB", 'F');
            MoveToLun("HRDB", 'G');

            // Binding port 0 lets the system pick a free port, which is read and released so the
            // storage server can bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // Set before the service is created, so code that reads SMSQL_STORAGE_PORT from then
            // on sees this port.
            Environment.SetEnvironmentVariable("SMSQL_STORAGE_PORT", port.ToString());
            m_storage = new StorageServer(port, m_drives, Path.Combine(m_root, "storage"));
            m_storage.Start();
            m_service = new SMSQLService(Path.Combine(m_root, "service"));
            m_service.OnStart();
            m_client = new SmSqlServiceProvider("localhost");
            // Registered after the service has started, so only notices caused by the test's own
            // calls are collected.
            m_client.OnNotifyEvent += (type, msg) => { lock (m_notices) m_notices.Add(new KeyValuePair<int, SmNotifyMessage>(type, msg)); };
        }

        /// <summary>
        /// Order is client, service, storage, then the root, so the folder is deleted only after
        /// everything using it has stopped.
        /// </summary>
        public void Dispose()
        {
            // A duplex channel does not close in time under Mono: it is aborted.
            ((IClientChannel)m_client.service).Abort();
            m_service.OnStop();
            m_storage.Dispose();
            Directory.Delete(m_root, true);
        }

        void MakeInstance(string arguments)
        {
            // The script is found beside the test assembly; CodeBase is a file URI, so it is
            // turned into a local path first.
            string script = Path.Combine(Path.GetDirectoryName(new Uri(typeof(BackupTests).Assembly.CodeBase).LocalPath), "make-instance.sh");
            // The script path is quoted so a folder with spaces stays one argument; the rest is
            // the instance name and its databases, e.g. "INST3 OtherDB".
            ProcessStartInfo psi = new ProcessStartInfo("sh", "\"" + script + "\" " + arguments) { UseShellExecute = false };
            psi.EnvironmentVariables["SMSQL_DRIVES_ROOT"] = m_drives;
            using (Process p = Process.Start(psi))
            {
                p.WaitForExit();
                // A failing script fails the test right there, before any service call.
                Assert.Equal(0, p.ExitCode);
            }
        }

        /// <summary>Moves a database's files to the root of a LUN (its log to logLun if given), as configuration does: detach, move, attach.</summary>
        void MoveToLun(string db, char lun, char logLun = '\0', string instance = null)
        {
            CSmSqlSMODb smo = new CSmSqlSMODb(30);
            // A null instance means the default instance, reached by the machine name alone.
            Assert.True(smo.ConnectSqlInstance(instance == null ? m_server : m_server + @"\" + instance, null, null, true));
            Assert.True(smo.DetachDatabase(db, false, false));
            // E.g. SalesDB of the default instance starts in
            // drives/C/SQLServer/MSSQLSERVER/SalesDB.
            string source = Path.Combine(m_drives, "C", "SQLServer", instance ?? "MSSQLSERVER", db);
            StringCollection files = new StringCollection();
            foreach (string name in new[] { db + ".mdf", db + "_log.ldf" })
            {
                // The log goes to logLun only when one is given ('\0' means none):
                // MoveToLun("InvDB", 'H', 'I') puts InvDB.mdf under H and InvDB_log.ldf under I.
                char to = (logLun != '\0' && name.EndsWith(".ldf")) ? logLun : lun;
                Directory.CreateDirectory(Path.Combine(m_drives, to.ToString(), db));
                File.Move(Path.Combine(source, name), Path.Combine(m_drives, to.ToString(), db, name));
                // Attach takes the path as SQL Server sees it, e.g. F:\SalesDB\SalesDB.mdf, for
                // the file now at drives/F/SalesDB/SalesDB.mdf.
                files.Add(to + @":\" + db + @"\" + name);
            }
            Assert.True(smo.AttachDatabase(db, files));
        }

        /// <summary>
        /// Request for the named databases on the default instance under Host and timeStamp; tests
        /// change fields afterwards, e.g. the server of a named instance or the verify flags.
        /// </summary>
        SmSqlBackupIn BackupIn(string timeStamp, params string[] dbs)
        {
            SmSqlBackupIn input = new SmSqlBackupIn();
            input.wszHost = Host;
            input.wszTimeStamp = timeStamp;
            input.fKeep = -1;
            input.bMountNTAuth = true;
            input.nMaxDbJob = 255;
            input.pDbIn = dbs.Select(db => new SmSqlBackupDbIn { wszServer = m_server, wszDbName = db, nFileGroupID = -1, nFederatedID = -1 }).ToArray();
            // cDBs is kept equal to the length of pDbIn.
            input.cDBs = (uint)input.pDbIn.Length;
            return input;
        }

        SmSqlBackupDbOut[] Backup(SmSqlBackupIn input)
        {
            SmSqlBackupResults results;
            m_client.backup.Backup(input, out results);
            // Returns the database results of the first entry at each level of the results, which
            // for these single-server requests are the ones asked for.
            return results.ppBkResult[0].lstBackupResults[0].rgGroupResult[0].rgDbResult;
        }

        /// <summary>The backups get-backup shows: database and backup name as the cmdlet builds it.</summary>
        List<string> ListedBackups()
        {
            SmSqlDataSetInstances sets;
            // Only backups taken for Host are listed.
            m_client.restore.GetRestoreDataSets(out sets, Host, null, false, false, true);
            List<string> listed = new List<string>();
            // Each full backup gives "<db> sqlsnap__<host>_<time>"; the listed timestamp has one
            // leading character that is dropped, so "012-14-2026_05.00.01" gives "SalesDB
            // sqlsnap__SQLHOST1_12-14-2026_05.00.01".
            foreach (SmSqlDataSetDatabases instance in sets.pDBsSet)
                foreach (SmSqlDataSetDatabase db in instance.pDbSet)
                    foreach (SmSqlDataSetBackup backup in db.pFGSet[0].pFullSet)
                        listed.Add(db.wszDbName + " sqlsnap__" + sets.wszHost + "_" + backup.wszTimeStamp.Substring(1));
            return listed;
        }

        /// <summary>The task ids the client's task list moved to (callbacks may come a little after the call).</summary>
        List<int> TaskSteps()
        {
            // Polls for up to 50 × 100 ms, about 5 s, until the backup-done notice has come; if it
            // never comes, the steps received so far are returned.
            for (int i = 0; i < 50; i++)
            {
                lock (m_notices)
                    if (m_notices.Any(n => (int)n.Value.hrResult == SMSQLKeyStringsBase.TASKID_BACKUP_DONE))
                        break;
                System.Threading.Thread.Sleep(100);
            }
            // The task ids are carried in hrResult of the task-step notices.
            lock (m_notices)
                return m_notices.Where(n => n.Key == SMSQLKeyStringsBase.PROGRESS_TYPE_TASK_STEP).Select(n => (int)n.Value.hrResult).ToList();
        }

        List<string> Snapshots(string volume)
        {
            // Volumes carry the LUN letter, e.g. vol_F for F:, and list snapshots by backup name.
            return m_storage.Model.ListSnapshots(volume).Select(s => s.Name).ToList();
        }

        [Fact]
        public void TwoBackupsOfTwoDatabasesAreListedWithTheirNamesAndTimes()
        {
            // Every database result must have hr 0; the second backup is ten minutes later, so
            // there are two per database.
            Assert.All(Backup(BackupIn("12-14-2026_05.00.01", "SalesDB", "HRDB")), r => Assert.Equal(0u, r.hr));
            Assert.All(Backup(BackupIn("12-14-2026_05.10.02", "SalesDB", "HRDB")), r => Assert.Equal(0u, r.hr));

            // Listed by database, then by time within each database.
            Assert.Equal(new[]
            {
                "HRDB sqlsnap__SQLHOST1_12-14-2026_05.00.01", "HRDB sqlsnap__SQLHOST1_12-14-2026_05.10.02",
                "SalesDB sqlsnap__SQLHOST1_12-14-2026_05.00.01", "SalesDB sqlsnap__SQLHOST1_12-14-2026_05.10.02",
            }, ListedBackups());
            Assert.Equal(new[] { "sqlsnap__SQLHOST1_12-14-2026_05.00.01", "sqlsnap__SQLHOST1_12-14-2026_05.10.02" }, Snapshots("vol_F"));
            Assert.Equal(new[] { "sqlsnap__SQLHOST1_12-14-2026_05.00.01", "sqlsnap__SQLHOST1_12-14-2026_05.10.02" }, Snapshots("vol_G"));
            // The snapshot step of the task list must have been reported to the client.
            Assert.Contains((int)SMSQLKeyStringsBase.TASKID_BACKUP_SNAPSHOT_DB, TaskSteps());
        }

        [Fact]
        public void VerifyingTheNewestBackupChecksItOnTheMountedSnapshot()
        {
            // Verify-only with a newer timestamp does not take a new backup; it checks the
            // existing 05.00.01 backup.
            Backup(BackupIn("12-14-2026_05.00.01", "SalesDB"));
            SmSqlBackupIn verify = BackupIn("12-14-2026_05.20.00", "SalesDB");
            verify.bVerifyOnly = true;
            verify.bVerify = true;
            verify.fKeep = 1;

            Assert.Equal(0u, Backup(verify)[0].hr);

            SmSqlDataSetDatabases instance = null;
            m_client.admin.GetOneInstanceDataSets(m_server, Host, ref instance, null);
            // The DBCC result is stored on the newest full backup of SalesDB.
            Assert.Equal(EnumDBCCResult.DBCC_CHK_OK, instance.pDbSet.Single(d => d.wszDbName == "SalesDB").pFGSet[0].pFullSet[0].nDBCC);
            // The snapshot mounted for the check must be removed, leaving no clone.
            Assert.Empty(m_storage.Model.LoadClones());
        }

        [Fact]
        public void AQueuedDeferredVerificationChecksTheBackupAndACanceledOneStops()
        {
            Backup(BackupIn("12-14-2026_05.00.01", "SalesDB"));
            SMSQLJob job = new SMSQLJob { BackupInput = BackupIn("12-14-2026_05.20.00", "SalesDB") };
            job.BackupInput.bVerifyOnly = true;
            job.BackupInput.fKeep = 1;

            // Runs the deferred verification directly, without the queue; 0 means it succeeded.
            Assert.Equal(0u, m_service.RunVerification(job, new SMFW.SMVerificationJobEx(job, null, null)));
            SmSqlDataSetDatabases instance = null;
            m_client.admin.GetOneInstanceDataSets(m_server, Host, ref instance, null);
            Assert.Equal(EnumDBCCResult.DBCC_CHK_OK, instance.pDbSet.Single(d => d.wszDbName == "SalesDB").pFGSet[0].pFullSet[0].nDBCC);

            SMFW.SMVerificationJobEx canceled = new SMFW.SMVerificationJobEx(job, null, null);
            // A job canceled before it runs must give a nonzero result.
            canceled.CancelJob();
            Assert.NotEqual(0u, m_service.RunVerification(job, canceled));
        }

        [Fact]
        public void DeletingOneBackupLeavesTheOtherListedAndItsSnapshotsGone()
        {
            Backup(BackupIn("12-14-2026_05.00.01", "SalesDB", "HRDB"));
            Backup(BackupIn("12-14-2026_05.10.02", "SalesDB", "HRDB"));

            SmSqlDataSetInstances sets;
            m_client.restore.GetRestoreDataSets(out sets, Host, null, false, false, true);
            SmSqlDataSetDatabase sales = sets.pDBsSet[0].pDbSet.Single(d => d.wszDbName == "SalesDB");
            SmSqlBackupDataInfo info = new SmSqlBackupDataInfo { nFileGroupIndex = 0, nFullBkIndex = 0 };
            // SalesDB's index-0 full backup is the 05.00.01 one, which HRDB shared, so the delete
            // removes both databases' copies.
            m_client.backup.GetOtherConcurrentBackups(sales, ref info, Host);
            Assert.Equal(new[] { "HRDB" }, info.pCoBackInfo.Select(c => c.wszDbName));
            m_client.delete.DeleteSingleBackup(info, false);

            // Only the 05.10.02 backup is left, in the listing and on both volumes.
            Assert.Equal(new[] { "HRDB sqlsnap__SQLHOST1_12-14-2026_05.10.02", "SalesDB sqlsnap__SQLHOST1_12-14-2026_05.10.02" }, ListedBackups());
            Assert.Equal(new[] { "sqlsnap__SQLHOST1_12-14-2026_05.10.02" }, Snapshots("vol_F"));
            Assert.Equal(new[] { "sqlsnap__SQLHOST1_12-14-2026_05.10.02" }, Snapshots("vol_G"));
        }

        [Fact]
        public void ABackupOfADatabaseNotOnALunFailsWithTheServicesMessage()
        {
            // InvDB was left on C:, so the service's fault reaches the client as a FaultException
            // with an SmException detail.
            FaultException<SmException> fault = Assert.Throws<FaultException<SmException>>(() => Backup(BackupIn("12-14-2026_05.00.01", "InvDB")));
            Assert.StartsWith("Database requested has not been configured for backup.", fault.Detail.Message);
            Assert.Contains("Database:InvDB", fault.Detail.Message);
            // A failed backup must leave nothing listed.
            Assert.Empty(ListedBackups());
        }

        [Fact]
        public void SplitCloneSplitsACloneOnTwoLuns()
        {
            // Data on H and log on I, so the clone made from this backup spans two LUNs.
            MoveToLun("InvDB", 'H', 'I');
            Backup(BackupIn("12-14-2026_05.00.01", "InvDB"));
            // Timestamp in the listing's form, with the extra leading character.
            SmSqlDataSetBackup full = new SmSqlDataSetBackup { wszTimeStamp = "012-14-2026_05.00.01" };
            SmSqlDataSetFileGroup fg = new SmSqlDataSetFileGroup { wszFGName = "", cSets = 1, pFullSet = new[] { full } };
            SmSqlRestoreResult result;
            // Restores the backup as a mounted new database, InvDB_clone, on the same server,
            // which creates the clones.
            m_client.restore.Restore(new SmSqlRestoreDbIn { wszOldInstance = m_server, wszNewServer = m_server, wszNewDbName = "InvDB_clone", bRecovery = true, bMountDB = true },
                new SmSqlDataSetDatabase { wszDbName = "InvDB", cFGs = 1, pFGSet = new[] { fg } }, out result);

            // The split-clone cmdlet runs through the snap-in, as a user would type it.
            new RunspaceInvoke(SnapInRunspace()).Invoke("split-clone -svr " + m_server + " -inst " + m_server + " -d InvDB_clone");

            // One clone per LUN, and both must be split.
            Assert.Equal(2, m_storage.Model.LoadClones().Count);
            Assert.All(m_storage.Model.LoadClones(), c => Assert.True(c.Split));
        }

        Runspace SnapInRunspace()
        {
            RunspaceConfiguration config = RunspaceConfiguration.Create();
            // The assembly path is taken as it is, so no registration of the snap-in is needed;
            // the load warning is not checked.
            config.AddPSSnapIn(typeof(SMSQLPSSnapIn.SMSQLPSBkupLst).Assembly.Location, out PSSnapInException warning);
            Runspace runspace = RunspaceFactory.CreateRunspace(config);
            runspace.Open();
            return runspace;
        }

        [Fact]
        public void GetBackupListsADailyBackupUnderItsDailyNameAndGroup()
        {
            SmSqlBackupIn input = BackupIn("12-14-2026_05.00.01", "SalesDB");
            // A daily retention type must show up in the cmdlet's name and group.
            input.retentType = EnumRetentionType.RETENT_DAILY;
            Backup(input);

            SmSQLBackup listed = new RunspaceInvoke(SnapInRunspace()).Invoke("get-backup -svr " + m_server + " -inst " + m_server + " -d SalesDB")
                .Select(o => o.BaseObject).OfType<SmSQLBackup>().Single();

            // A daily backup's name ends with "__Daily".
            Assert.Equal("sqlsnap__" + m_server + "_12-14-2026_05.00.01__Daily", listed.Backup);
            Assert.Equal("Backup Management Group: Daily ", listed.Retention_Type);
        }

        [Fact]
        public void ANamedInstancesBackupIsListedAndRestoredByItsLeafName()
        {
            // A second instance, INST3, gets its own database on H.
            MakeInstance("INST3 OtherDB");
            MoveToLun("OtherDB", 'H', instance: "INST3");
            string data = Path.Combine(m_drives, "H", "OtherDB", "OtherDB.mdf");
            SmSqlBackupIn input = BackupIn("12-14-2026_05.00.01", "OtherDB");
            // A named instance's database is backed up under machine\INST3.
            input.pDbIn[0].wszServer = m_server + @"\INST3";
            Backup(input);
            byte[] backedUp = File.ReadAllBytes(data);
            // Overwrites the data file with three bytes, so the later equality holds only if the
            // restore brings back the backed-up contents.
            File.WriteAllBytes(data, new byte[] { 1, 2, 3 });

            SmSqlDataSetInstances sets;
            m_client.restore.GetRestoreDataSets(out sets, Host, null, false, true, true);
            // The listing names the instance by its leaf, INST3, not machine\INST3.
            SmSqlDataSetDatabases inst3 = sets.pDBsSet.Single(i => i.wszServer == "INST3");
            // Fills the instance's databases and backups before the restore.
            m_client.admin.GetOneInstanceDataSets(inst3.wszServer, Host, ref inst3, null);
            SmSqlRestoreResult result;
            m_client.restore.Restore(new SmSqlRestoreDbIn { wszOldInstance = inst3.wszServer, bRecovery = true }, inst3.pDbSet.Single(), out result);

            Assert.Equal(backedUp, File.ReadAllBytes(data));
        }

        [Fact]
        public void ABackupWritesItsReportNamedByItsTimeStampUnderBackup()
        {
            Backup(BackupIn("12-14-2026_05.00.01", "SalesDB"));

            // The report sits under the service folder in Report/Backup, named by the backup
            // timestamp with ".txt".
            string report = File.ReadAllText(Path.Combine(m_root, "service", "Report", "Backup", "12-14-2026_05.00.01.txt"));
            Assert.Contains("Database [SalesDB] on [" + m_server + "] is backed up in snapshot sqlsnap__SQLHOST1_12-14-2026_05.00.01.", report);
            Assert.EndsWith("The operation completed." + Environment.NewLine, report);
        }
    }
}
