/*
 * Restore and clone operations are called directly on an SMSQLService object in this process, with
 * no client proxy; only the drive-letter clone test calls OnStart, and only to store a setting.
 * The constructor builds the instance, copies SalesDB's files onto F and attaches them from there,
 * snapshots F through the broker, and writes the backup set record as SnapInfo.xml in the set
 * folder. It also keeps the backed-up .mdf bytes for later comparison. Tests then change or
 * replace databases and call Restore, detach, split, log restore, mount validation and
 * availability-group operations. Local maps Windows paths onto the drives folder, and DataSet,
 * RestoreIn and ConfigWith build the service inputs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using GaldaLor.SnapManager.SMSQLServices;
using SmSDBroker;
using SmSqlSMO;
using StorageService;
using Xunit;

namespace SMSQLServiceRestore.Tests
{
    /// <summary>
    /// The service's restore and clone operations, called in this process, over a fresh SQL Server
    /// stand-in instance and the storage stand-in. SalesDB is moved onto LUN F: and backed up there
    /// (a snapshot of F: and its backup set in the SnapInfo directory) before each test.
    /// </summary>
    public class RestoreTests : IDisposable
    {
        /// <summary>
        /// Assigned in the constructor before MakeInstance runs, since that helper builds its
        /// drives path from it.
        /// </summary>
        readonly string m_root;
        readonly string m_server = Environment.MachineName;
        readonly StorageServer m_storage;
        readonly SMSQLService m_service;
        /// <summary>
        /// The record written to SnapInfo.xml; BackupMetadata changes and rewrites it.
        /// </summary>
        readonly SMSQLBackupSetRecord m_backup;
        /// <summary>
        /// The .mdf content at snapshot time; restores are judged against it.
        /// </summary>
        readonly byte[] m_backedUpData;

        public RestoreTests()
        {
            m_root = Path.Combine(Path.GetTempPath(), "smsql-restore-tests-" + Guid.NewGuid().ToString("N"));
            string drives = Path.Combine(m_root, "drives");
            Environment.SetEnvironmentVariable("SMSQL_DRIVES_ROOT", drives);
            Environment.SetEnvironmentVariable("SMSQL_DATA_ROOT", null);
            // Builds the default instance with SalesDB and HRDB, both on C.
            MakeInstance("MSSQLSERVER SalesDB HRDB");
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Environment.SetEnvironmentVariable("SMSQL_STORAGE_PORT", port.ToString());
            m_storage = new StorageServer(port, drives, Path.Combine(m_root, "storage"));
            m_storage.Start();
            // Constructed but not started; tests call its operations directly.
            m_service = new SMSQLService(Path.Combine(m_root, "service"));

            // SalesDB onto LUN F:, then its backup: a snapshot of F: and the backup set record.
            CSmSqlSMODb db = new CSmSqlSMODb(30);
            Assert.True(db.ConnectSqlInstance(m_server, null, null, true));
            Assert.True(db.DetachDatabase("SalesDB", false, false));
            Directory.CreateDirectory(Local(@"F:\SalesDB"));
            // The files are copied, so the originals stay on C while SalesDB is attached from F.
            File.Copy(Local(@"C:\SQLServer\MSSQLSERVER\SalesDB\SalesDB.mdf"), Local(@"F:\SalesDB\SalesDB.mdf"));
            File.Copy(Local(@"C:\SQLServer\MSSQLSERVER\SalesDB\SalesDB_log.ldf"), Local(@"F:\SalesDB\SalesDB_log.ldf"));
            StringCollection files = new StringCollection();
            files.Add(@"F:\SalesDB\SalesDB.mdf");
            files.Add(@"F:\SalesDB\SalesDB_log.ldf");
            Assert.True(db.AttachDatabase("SalesDB", files));
            db.Dispose();

            m_backup = new SMSQLBackupSetRecord();
            m_backup.Host = m_server;
            m_backup.Instance = m_server;
            m_backup.Database = "SalesDB";
            m_backup.TimeStamp = "12-14-2026_05.00.00";
            // The broker call below uses the same name, so the record points at the snapshot
            // actually taken.
            m_backup.SnapshotName = "sqlsnap__" + m_server + "_12-14-2026_05.00.00";
            // The record lists the LUN and the F:\ data and log paths that a restore works from.
            m_backup.Luns.Add(@"F:\");
            m_backup.DataFiles.Add(@"F:\SalesDB\SalesDB.mdf");
            m_backup.LogFiles.Add(@"F:\SalesDB\SalesDB_log.ldf");
            using (CSmSDSnapShot broker = new CSmSDSnapShot())
            {
                List<string> created = null;
                // Only drive letter F is snapshotted, after SalesDB is attached there.
                Assert.True(broker.CreateSDSnapshot(new List<string> { "F" }, m_backup.SnapshotName, true, false, ref created));
            }
            // The set folder is SQL__<server>\DB__SalesDB\FG__\<time stamp>; the empty file group
            // part corresponds to the empty wszFGName that DataSet sends.
            string setDir = Local(@"C:\SMSQL_SnapInfo\SQL__" + m_server + @"\DB__SalesDB\FG__\" + m_backup.TimeStamp);
            Directory.CreateDirectory(setDir);
            using (FileStream stream = File.Create(Path.Combine(setDir, "SnapInfo.xml")))
            {
                new DataContractSerializer(typeof(SMSQLBackupSetRecord)).WriteObject(stream, m_backup);
            }
            // Read after the snapshot, so it equals what the snapshot holds.
            m_backedUpData = File.ReadAllBytes(Local(@"F:\SalesDB\SalesDB.mdf"));
        }

        /// <summary>
        /// Also called by the availability-group tests to add the INST3 instance alongside the
        /// default one.
        /// </summary>
        void MakeInstance(string arguments)
        {
            string script = Path.Combine(Path.GetDirectoryName(new Uri(typeof(RestoreTests).Assembly.CodeBase).LocalPath), "make-instance.sh");
            ProcessStartInfo psi = new ProcessStartInfo("sh", "\"" + script + "\" " + arguments) { UseShellExecute = false };
            psi.EnvironmentVariables["SMSQL_DRIVES_ROOT"] = Path.Combine(m_root, "drives");
            using (Process p = Process.Start(psi))
            {
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }

        public void Dispose()
        {
            m_storage.Dispose();
            Directory.Delete(m_root, true);
        }

        string Local(string windowsPath)
        {
            // Example: F:\SalesDB\SalesDB.mdf gives drive "F" and, from the fourth character on,
            // SalesDB/SalesDB.mdf, so the result is <root>/drives/F/SalesDB/SalesDB.mdf. The path
            // must start with a letter, a colon and a backslash.
            return Path.Combine(m_root, "drives", windowsPath.Substring(0, 1), windowsPath.Substring(3).Replace('\\', '/'));
        }

        List<string> Databases()
        {
            CSmSqlSMO smo = new CSmSqlSMO();
            Assert.True(smo.GetServerInstance(m_server, null, null, true, 30));
            List<string> names = new List<string>();
            string name = null;
            // GetNextDb returns false once the index runs past the last database, which ends the
            // loop.
            for (int i = 0; smo.GetNextDb(i, ref name); i++)
                names.Add(name);
            smo.Disconnect();
            return names;
        }

        /// <summary>What the restore cmdlet sends for the first full backup of SalesDB with this time stamp.</summary>
        SmSqlDataSetDatabase DataSet(string timeStamp)
        {
            // Only the time stamp identifies the full backup.
            SmSqlDataSetBackup full = new SmSqlDataSetBackup { wszTimeStamp = timeStamp };
            // cSets matches the single full backup in pFullSet.
            SmSqlDataSetFileGroup fg = new SmSqlDataSetFileGroup { wszFGName = "", cSets = 1, pFullSet = new[] { full } };
            return new SmSqlDataSetDatabase { wszDbName = "SalesDB", cFGs = 1, pFGSet = new[] { fg } };
        }

        SmSqlRestoreDbIn RestoreIn(string newDbName, bool bClone)
        {
            // A null new name restores in place; bMountDB is set for clones.
            return new SmSqlRestoreDbIn { wszOldInstance = m_server, wszNewServer = m_server, wszNewDbName = newDbName, bRecovery = true, bMountDB = bClone };
        }

        SmSqlInstances ConfigWith(string database)
        {
            // One instance holding one database, so the operations that take it are called with
            // indexes 0, 0.
            SmSqlDatabases dbs = new SmSqlDatabases { wszServer = m_server, cDBs = 1, pDb = new[] { new SmSqlDatabase { wszDbName = database } } };
            return new SmSqlInstances { cInstances = 1, pDbs = new[] { dbs } };
        }

        [Fact]
        public void ADatabaseChangedAfterItsBackupIsRestoredInPlace()
        {
            // Overwriting the .mdf means only a real restore can bring back the snapshot bytes.
            File.WriteAllBytes(Local(@"F:\SalesDB\SalesDB.mdf"), new byte[] { 1, 2, 3 });

            SmSqlRestoreResult result;
            m_service.Restore(RestoreIn(null, false), DataSet(m_backup.DataSetTimeStamp), out result);

            // hrRestore 0 is success for the one database restored.
            Assert.Equal(0u, result.restoreResults[0].hrRestore);
            Assert.Equal(m_backedUpData, File.ReadAllBytes(Local(@"F:\SalesDB\SalesDB.mdf")));
            Assert.Contains("SalesDB", Databases());
        }

        [Fact]
        public void ABackupIsRestoredToANewDatabaseBesideTheOriginal()
        {
            SmSqlRestoreResult result;
            m_service.Restore(RestoreIn("SalesDB_old", false), DataSet(m_backup.DataSetTimeStamp), out result);

            Assert.Contains("SalesDB", Databases());
            Assert.Contains("SalesDB_old", Databases());
            // Files for the new name sit next to the original on F, named after the new database.
            Assert.Equal(m_backedUpData, File.ReadAllBytes(Local(@"F:\SalesDB\SalesDB_old.mdf")));
            Assert.True(File.Exists(Local(@"F:\SalesDB\SalesDB_old_log.ldf")));
            // A plain restore under a new name leaves no clone in the storage model.
            Assert.Empty(m_storage.Model.LoadClones());
        }

        [Fact]
        public void ACloneIsAttachedBesideTheOriginalAndThenDeleted()
        {
            SmSqlRestoreResult result;
            m_service.Restore(RestoreIn("SalesDB_clone", true), DataSet(m_backup.DataSetTimeStamp), out result);

            Assert.Contains("SalesDB", Databases());
            Assert.Contains("SalesDB_clone", Databases());
            // MountPath ends in a separator, so appending SalesDB\SalesDB.mdf yields the file
            // inside the mounted clone.
            string mount = m_storage.Model.LoadClones()[0].MountPath;
            Assert.Equal(m_backedUpData, File.ReadAllBytes(Local(mount + @"SalesDB\SalesDB.mdf")));

            // Detaching the clone database also removes the clone from storage and deletes its
            // mount folder, as the assertions that follow check.
            m_service.DetachDatabaseOnSnapshotLun(ConfigWith("SalesDB_clone"), 0, 0, true);

            Assert.DoesNotContain("SalesDB_clone", Databases());
            Assert.Contains("SalesDB", Databases());
            Assert.Empty(m_storage.Model.LoadClones());
            Assert.False(Directory.Exists(Local(mount)));
        }

        [Fact]
        public void ACloneIsSplitFromItsSnapshot()
        {
            SmSqlRestoreResult result;
            m_service.Restore(RestoreIn("SalesDB_clone", true), DataSet(m_backup.DataSetTimeStamp), out result);
            string status;
            // In this sequence, a call with true reports status ("not started" before any split),
            // a call with false starts the split, and a later call with true reports "completed".
            m_service.SplitDatabaseAndGetStatus(ConfigWith("SalesDB_clone"), 0, 0, true, out status, null);
            Assert.Contains("not started", status);

            m_service.SplitDatabaseAndGetStatus(ConfigWith("SalesDB_clone"), 0, 0, false, out status, null);

            Assert.True(m_storage.Model.LoadClones()[0].Split);
            m_service.SplitDatabaseAndGetStatus(ConfigWith("SalesDB_clone"), 0, 0, true, out status, null);
            Assert.Contains("completed", status);
        }

        [Fact]
        public void ALogBackupAppliedByItselfRecoversADatabaseLeftRestoring()
        {
            CSmSqlSMOBackup backup = new CSmSqlSMOBackup(30);
            Assert.True(backup.ConnectSqlInstance(m_server, null, null, true));
            backup.SetBackupFileLocation(@"E:\Backup\full.bak");
            // A full backup comes first, since the log backup below needs one.
            Assert.True(backup.StreamFullBackup("SalesDB"));
            Microsoft.SqlServer.Management.Smo.Backup logBackup = new Microsoft.SqlServer.Management.Smo.Backup();
            logBackup.Action = Microsoft.SqlServer.Management.Smo.BackupActionType.Log;
            logBackup.Database = "SalesDB";
            logBackup.Devices.AddDevice(@"E:\Backup\log1.bak", Microsoft.SqlServer.Management.Smo.DeviceType.File);
            // The log backup is taken over the same server connection as the full backup.
            logBackup.SqlBackup(backup.m_pServer);
            backup.Dispose();
            CSmSqlSMORestore restore = new CSmSqlSMORestore(30);
            Assert.True(restore.ConnectSqlInstance(m_server, null, null, true));
            // The full backup is restored so that SalesDB is left restoring, waiting for its log.
            Assert.True(restore.StreamFullRestore("SalesDB", @"E:\Backup\full.bak", true, false, null, false));
            restore.Dispose();

            // The single log file is applied with recovery.
            m_service.RestoreIndividualLog(@"E:\Backup\log1.bak", m_server, "SalesDB", true, "", false, null);

            CSmSqlSMODb db = new CSmSqlSMODb(30);
            Assert.True(db.ConnectSqlInstance(m_server, null, null, true));
            Assert.True(db.GetCurrentDatabase("SalesDB"));
            // Set to true beforehand so a false afterwards shows the call wrote it.
            bool bRestoring = true;
            Assert.True(db.IsDbNormalStatus(ref bRestoring));
            Assert.False(bRestoring);
            db.Dispose();
        }

        [Fact]
        public void ASnapshotRestoreAppliesALogBackupOrIsLeftRestoring()
        {
            // The backup's metadata, as the backup writes it with the snapshot; then a change and its log backup.
            CSmSqlSMOBackup backup = BackupMetadata();
            // The log changes after the snapshot, so its log backup carries content the snapshot
            // lacks.
            byte[] changedLog = { 9, 9, 9 };
            File.WriteAllBytes(Local(@"F:\SalesDB\SalesDB_log.ldf"), changedLog);
            Microsoft.SqlServer.Management.Smo.Backup logBackup = new Microsoft.SqlServer.Management.Smo.Backup();
            logBackup.Action = Microsoft.SqlServer.Management.Smo.BackupActionType.Log;
            logBackup.Database = "SalesDB";
            logBackup.Devices.AddDevice(@"E:\Backup\log1.bak", Microsoft.SqlServer.Management.Smo.DeviceType.File);
            logBackup.SqlBackup(backup.m_pServer);
            backup.Dispose();
            SmSqlDataSetDatabase dbSet = DataSet(m_backup.DataSetTimeStamp);
            // The log set names the log backup file; nLogBkCount below says one log backup is to
            // be applied.
            dbSet.pLogSet = new[] { new SmSqlDataSetBackup { wszFullLogPath = @"E:\Backup\log1.bak" } };
            SmSqlRestoreDbIn restoreIn = RestoreIn(null, false);
            restoreIn.nLogBkCount = 1;
            SmSqlRestoreResult result;

            m_service.Restore(restoreIn, dbSet, out result);

            Assert.Equal(m_backedUpData, File.ReadAllBytes(Local(@"F:\SalesDB\SalesDB.mdf")));
            // After the restore, the data file holds the snapshot bytes and the log file holds the
            // changed bytes.
            Assert.Equal(changedLog, File.ReadAllBytes(Local(@"F:\SalesDB\SalesDB_log.ldf")));
            Assert.False(Restoring("SalesDB"));

            // Without recovery and with no logs, the same restore leaves SalesDB restoring.
            restoreIn.bRecovery = false;
            restoreIn.nLogBkCount = 0;
            m_service.Restore(restoreIn, dbSet, out result);

            Assert.True(Restoring("SalesDB"));
        }

        /// <summary>The backup's metadata, as the backup writes it with the snapshot; the connection it was taken on.</summary>
        CSmSqlSMOBackup BackupMetadata()
        {
            // The dump goes into the same set folder as SnapInfo.xml; the record is rewritten so
            // that it carries this path.
            m_backup.MetadataPath = @"C:\SMSQL_SnapInfo\SQL__" + m_server + @"\DB__SalesDB\FG__\" + m_backup.TimeStamp + @"\Backup__SalesDB.dmp";
            CSmSqlSMOBackup backup = new CSmSqlSMOBackup(30);
            Assert.True(backup.ConnectSqlInstance(m_server, null, null, true));
            backup.SetBackupFileLocation(m_backup.MetadataPath);
            Assert.True(backup.StreamFullBackup("SalesDB"));
            using (FileStream stream = File.Create(Local(m_backup.MetadataPath.Replace("Backup__SalesDB.dmp", "SnapInfo.xml"))))
            {
                new DataContractSerializer(typeof(SMSQLBackupSetRecord)).WriteObject(stream, m_backup);
            }
            // The connection stays open for the caller, which takes a log backup on it or disposes
            // of it at once.
            return backup;
        }

        bool Restoring(string database)
        {
            return Restoring(m_server, database);
        }

        bool Restoring(string instance, string database)
        {
            CSmSqlSMODb db = new CSmSqlSMODb(30);
            Assert.True(db.ConnectSqlInstance(instance, null, null, true));
            Assert.True(db.GetCurrentDatabase(database));
            bool bRestoring = false;
            // Unlike the log test, the return value is ignored here; only the restoring flag is
            // returned.
            db.IsDbNormalStatus(ref bRestoring);
            db.Dispose();
            return bRestoring;
        }

        [Fact]
        public void ARestoreOfABackupThatDoesNotExistFailsWithTheServicesMessage()
        {
            SmSqlRestoreResult result;
            FaultException<SmException> fault = Assert.Throws<FaultException<SmException>>(
                () => m_service.Restore(RestoreIn(null, false), DataSet("0no_such_backup"), out result));

            // The test expects this error code and a message naming the database, the instance and
            // the missing time stamp.
            Assert.Equal(0xC004087Fu, fault.Detail.ErrorCode);
            Assert.Equal("The database 'SalesDB' from SQL server instance '" + m_server + "' was not found in the backup '0no_such_backup' to be restored.", fault.Detail.Message);
            // The failed restore leaves the original SalesDB in place.
            Assert.Contains("SalesDB", Databases());
        }

        [Fact]
        public void AMountPointFolderThatIsMissingOrNotEmptyIsRefusedWithTheReason()
        {
            bool bValid;
            // C:\Mounts does not exist yet; creating a subfolder inside it then makes it exist but
            // not empty.
            FaultException<SmException> fault = Assert.Throws<FaultException<SmException>>(() => m_service.ValidateMountPoint(m_server, @"C:\Mounts", out bValid));
            Assert.Contains("does not exist", fault.Detail.Message);
            Directory.CreateDirectory(Local(@"C:\Mounts\used"));
            fault = Assert.Throws<FaultException<SmException>>(() => m_service.ValidateMountPoint(m_server, @"C:\Mounts", out bValid));
            Assert.Contains("is not empty", fault.Detail.Message);

            // The new subfolder itself exists and is empty, so it is accepted.
            m_service.ValidateMountPoint(m_server, @"C:\Mounts\used", out bValid);

            Assert.True(bValid);
        }

        /// <summary>AG1 with this machine's default instance its primary, SalesDB in it; the replicas and joins given.</summary>
        void WriteAG1(string replicas, string joined)
        {
            // The group's definition lives as XML under C:\SQLServer\availability-groups. This
            // machine's default instance is the primary and its first Replica; other replicas
            // follow, and joined lists the replicas SalesDB has joined.
            Directory.CreateDirectory(Local(@"C:\SQLServer\availability-groups"));
            File.WriteAllText(Local(@"C:\SQLServer\availability-groups\AG1.xml"), "<AvailabilityGroup Name='AG1' PrimaryReplicaServerName='" + m_server + "'><Replica Name='" + m_server
                + "' BackupPriority='50' FailoverMode='Automatic' AvailabilityMode='SynchronousCommit' ConnectionModeInSecondaryRole='AllowNoConnections' />" + replicas
                + "<Database Name='SalesDB' JoinedReplicas='" + joined + "' /></AvailabilityGroup>");
        }

        [Fact]
        public void ACloneReplicaCreatesTheReplicaAndJoinsTheDatabaseToTheGroup()
        {
            // INST3 holds only HRDB3, so the clone replica has to create SalesDB there.
            MakeInstance("INST3 HRDB3");
            WriteAG1("", m_server);
            // The metadata dump is written and its connection is closed straight away.
            BackupMetadata().Dispose();
            string replica = m_server + @"\INST3";
            SmSqlRestoreDbIn restoreIn = RestoreIn("SalesDB", true);
            restoreIn.wszNewServer = replica;
            // The chained assignment sets all four flags to true.
            restoreIn.bCloneReplica = restoreIn.bSyncRep = restoreIn.bFailMode = restoreIn.bReadableSecondary = true;
            SmSqlDataSetDatabase dbSet = DataSet(m_backup.DataSetTimeStamp);
            dbSet.wszAGName = "AG1";
            SmSqlRestoreResult result;

            m_service.Restore(restoreIn, dbSet, out result);

            bool bIsSecondary;
            SmSqlAG ag;
            m_service.GetOneAGDatabasesForRestore(replica, "AG1", out bIsSecondary, out ag);
            Assert.True(bIsSecondary);
            // bIsJoined 1 means SalesDB has joined the group on INST3.
            Assert.Equal(1, ag.rgAGDatabase[0].bIsJoined);
            SmSqlAGReplica created = Array.Find(ag.rgAvailabilityReplicas, r => r.wszReplicaInstName == replica);
            Assert.Equal((int)Microsoft.SqlServer.Management.Smo.AvailabilityReplicaAvailabilityMode.SynchronousCommit, created.nAvailabilityMode);
            Assert.Equal((int)Microsoft.SqlServer.Management.Smo.AvailabilityReplicaFailoverMode.Automatic, created.nFailoverMode);
            // The readable-secondary flag is written to the group file as AllowAllConnections.
            Assert.Contains("ConnectionModeInSecondaryRole=\"AllowAllConnections\"", File.ReadAllText(Local(@"C:\SQLServer\availability-groups\AG1.xml")));
        }

        [Fact]
        public void AReseedOnASecondaryRestoresThePrimarysBackupAndRejoinsTheGroup()
        {
            // INST3 already has its own SalesDB, which the reseed overwrites with the primary's
            // backup.
            MakeInstance("INST3 SalesDB");
            string replica = m_server + @"\INST3";
            // INST3 is already a manual, asynchronous replica that cannot be read as a secondary.
            WriteAG1("<Replica Name='" + replica + "' FailoverMode='Manual' AvailabilityMode='AsynchronousCommit' ConnectionModeInSecondaryRole='AllowNoConnections' />", m_server);
            BackupMetadata().Dispose();
            SmSqlRestoreDbIn restoreIn = new SmSqlRestoreDbIn { wszOldInstance = m_server, wszNewServer = replica, bReseed = true, bForceRestore = true };
            SmSqlRestoreResult result;

            m_service.Restore(restoreIn, DataSet(m_backup.DataSetTimeStamp), out result);

            // The restored files land in INST3's own data folder on C.
            Assert.Equal(m_backedUpData, File.ReadAllBytes(Local(@"C:\SQLServer\INST3\SalesDB\SalesDB.mdf")));
            bool bIsSecondary;
            SmSqlAG ag;
            m_service.GetOneAGDatabasesForRestore(replica, "AG1", out bIsSecondary, out ag);
            Assert.Equal(1, ag.rgAGDatabase[0].bIsJoined);
            Assert.False(Restoring(replica, "SalesDB"));
        }

        [Fact]
        public void ACloneOnDriveLettersMountsOnAFreeDriveLetterWhateverTheServicesMountFolder()
        {
            // The service reads its settings when it starts; its mount point folder is set, drive letters are not.
            m_service.OnStart();
            // The mount folder is stored while the service runs and takes effect after it is
            // started again.
            m_service.SetMountPointRegSettings(m_server, @"C:\SMSQL_Mounts", false);
            m_service.OnStop();
            SmSqlRestoreDbIn restoreIn = RestoreIn("SalesDB_clone", true);
            // Drive-letter mounting is asked for even though a mount folder is also given.
            restoreIn.bUseDrvAvail = true;
            restoreIn.wszMountDir = @"C:\Mounts";
            SmSqlRestoreResult result;

            m_service.Restore(restoreIn, DataSet(m_backup.DataSetTimeStamp), out result);

            // The clone is mounted at the root of a drive letter from D to Z, not in either
            // folder.
            Assert.Matches(@"^[D-Z]:\\$", m_storage.Model.LoadClones()[0].MountPath);
            Assert.Contains("SalesDB_clone", Databases());
        }

        [Fact]
        public void ARestoreBacksUpTheDatabasesLogFirstOrStopsWhenThatFails()
        {
            // The folder where the pre-restore log backup lands.
            string logDir = Local(@"C:\SMSQL_SnapInfo\SQL__" + m_server + @"\DB__SalesDB\LogBackup");
            File.WriteAllBytes(Local(@"F:\SalesDB\SalesDB.mdf"), new byte[] { 1, 2, 3 });
            SmSqlRestoreDbIn restoreIn = RestoreIn(null, false);
            // With this flag, a failed log backup stops the restore.
            restoreIn.bLogBackFailAbort = true;
            SmSqlRestoreResult result;

            // No full backup yet, so SQL Server takes no log backup and the restore stops.
            Assert.Throws<FaultException<SmException>>(() => m_service.Restore(restoreIn, DataSet(m_backup.DataSetTimeStamp), out result));
            // The stopped restore left the changed .mdf untouched.
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Local(@"F:\SalesDB\SalesDB.mdf")));

            CSmSqlSMOBackup backup = new CSmSqlSMOBackup(30);
            Assert.True(backup.ConnectSqlInstance(m_server, null, null, true));
            backup.SetBackupFileLocation(@"E:\Backup\full.bak");
            // A full backup makes the next log backup possible.
            Assert.True(backup.StreamFullBackup("SalesDB"));
            backup.Dispose();

            m_service.Restore(restoreIn, DataSet(m_backup.DataSetTimeStamp), out result);

            // Exactly one .TRB file for SalesDB is written before the data is restored.
            Assert.Single(Directory.GetFiles(logDir, "*__SalesDB.TRB"));
            Assert.Equal(m_backedUpData, File.ReadAllBytes(Local(@"F:\SalesDB\SalesDB.mdf")));
        }
    }
}
