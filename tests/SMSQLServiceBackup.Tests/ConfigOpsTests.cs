/*
 * Each test gets its own SQL Server instance, built by make-instance.sh, with SalesDB's files
 * moved onto the F folder and reattached from there, HRDB left on C, and an empty G folder. The
 * test then starts the storage server on a free loopback port and the hosted service, and talks to
 * the service only through an SmSqlServiceProvider client. The tests cover moving a backup to the
 * daily retention level, validating control files that ControlFile builds, and reading the
 * configuration that GetConfig fetches. Calls that inspect instance layout are made after
 * ConnectToSqlServer, as the console does. Dispose tears down in reverse: client channel, service,
 * storage server, then the whole temporary root.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Xml.Serialization;
using GaldaLor.SnapManager.SMSQLServices;
using SmSqlSMO;
using StorageService;
using Xunit;

namespace SMSQLServiceBackup.Tests
{
    /// <summary>
    /// Management groups and control-file validation as a client asks them of the hosted service,
    /// over a fresh SQL Server stand-in instance (SalesDB on LUN F:, HRDB on the local disk C:, LUN
    /// G: empty) and the storage stand-in on a free loopback port.
    /// </summary>
    [Collection("SnapManager service")]
    public class ConfigOpsTests : IDisposable
    {
        const string Host = "SQLHOST1";
        /// <summary>
        /// A fresh folder per test instance holds the drives, storage and service state, so no test
        /// sees another's files; Dispose deletes it recursively.
        /// </summary>
        readonly string m_root = Path.Combine(Path.GetTempPath(), "smsql-configops-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The machine name doubles as the default SQL instance name that every SMO and service
        /// call uses.
        /// </summary>
        readonly string m_server = Environment.MachineName;
        readonly StorageServer m_storage;
        readonly SMSQLService m_service;
        readonly SmSqlServiceProvider m_client;

        public ConfigOpsTests()
        {
            string drives = Path.Combine(m_root, "drives");
            // These are process-wide variables; the shared xUnit collection keeps classes that set
            // them from running at the same time. Clearing the other two drops values a previous
            // class may have left.
            Environment.SetEnvironmentVariable("SMSQL_DRIVES_ROOT", drives);
            Environment.SetEnvironmentVariable("SMSQL_DATA_ROOT", null);
            Environment.SetEnvironmentVariable("SMSQL_SNAPINFO_DIR", null);
            // CodeBase is a file URI, so it goes through Uri.LocalPath to find the script beside
            // the test assembly.
            string script = Path.Combine(Path.GetDirectoryName(new Uri(typeof(ConfigOpsTests).Assembly.CodeBase).LocalPath), "make-instance.sh");
            // The script path is quoted so a temp path with spaces stays one argument; the
            // remaining arguments are the instance name followed by its databases.
            ProcessStartInfo psi = new ProcessStartInfo("sh", "\"" + script + "\" MSSQLSERVER SalesDB HRDB") { UseShellExecute = false };
            psi.EnvironmentVariables["SMSQL_DRIVES_ROOT"] = drives;
            using (Process p = Process.Start(psi))
            {
                p.WaitForExit();
                // A failing script fails the constructor, so no test runs on a half-built
                // instance.
                Assert.Equal(0, p.ExitCode);
            }
            CSmSqlSMODb smo = new CSmSqlSMODb(30);
            Assert.True(smo.ConnectSqlInstance(m_server, null, null, true));
            // SalesDB is detached so its files can be moved and attached again from their new
            // location.
            Assert.True(smo.DetachDatabase("SalesDB", false, false));
            Directory.CreateDirectory(Path.Combine(drives, "F", "SalesDB"));
            // G exists but holds nothing, so it shows up as a LUN with no database on it.
            Directory.CreateDirectory(Path.Combine(drives, "G"));
            StringCollection files = new StringCollection();
            foreach (string name in new[] { "SalesDB.mdf", "SalesDB_log.ldf" })
            {
                // The file moves physically under drives/F, while the path recorded for the attach
                // is the Windows form F:\SalesDB\..., which the instance maps back onto that
                // folder.
                File.Move(Path.Combine(drives, "C", "SQLServer", "MSSQLSERVER", "SalesDB", name), Path.Combine(drives, "F", "SalesDB", name));
                files.Add(@"F:\SalesDB\" + name);
            }
            Assert.True(smo.AttachDatabase("SalesDB", files));

            // Binding to port 0 lets the OS choose a free port; stopping the listener releases it
            // for the storage server.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The port goes into the environment before the service is created.
            Environment.SetEnvironmentVariable("SMSQL_STORAGE_PORT", port.ToString());
            m_storage = new StorageServer(port, drives, Path.Combine(m_root, "storage"));
            m_storage.Start();
            m_service = new SMSQLService(Path.Combine(m_root, "service"));
            // The client is created only after OnStart, so the service is already hosted when it
            // connects.
            m_service.OnStart();
            m_client = new SmSqlServiceProvider("localhost");
        }

        public void Dispose()
        {
            // A duplex channel does not close in time under Mono: it is aborted.
            ((IClientChannel)m_client.service).Abort();
            // The service stops before the storage server it calls is disposed.
            m_service.OnStop();
            m_storage.Dispose();
            Directory.Delete(m_root, true);
        }

        [Fact]
        public void ABackupMovedToTheDailyGroupIsListedThereUnderItsDailyName()
        {
            // The time stamp becomes part of the snapshot name checked at the end of this test.
            SmSqlBackupIn input = new SmSqlBackupIn { wszHost = Host, wszTimeStamp = "12-14-2026_05.00.01", fKeep = -1, bMountNTAuth = true, nMaxDbJob = 255 };
            input.pDbIn = new[] { new SmSqlBackupDbIn { wszServer = m_server, wszDbName = "SalesDB", nFileGroupID = -1, nFederatedID = -1 } };
            // cDBs is kept equal to the length of pDbIn.
            input.cDBs = 1;
            SmSqlBackupResults results;
            m_client.backup.Backup(input, out results);

            SmSqlDataSetInstances sets;
            // pDBsSet[0] is the only instance, this machine's default one.
            m_client.restore.GetRestoreDataSets(out sets, Host, null, false, false, true);
            SmSqlBackupDataInfo info = new SmSqlBackupDataInfo { nFileGroupIndex = 0, nFullBkIndex = 0 };
            // With file group index 0 and full backup index 0, info is filled in for SalesDB's
            // first full backup, which is the only one taken above.
            m_client.backup.GetOtherConcurrentBackups(sets.pDBsSet[0].pDbSet.Single(d => d.wszDbName == "SalesDB"), ref info, Host);
            // New level daily, previous level none.
            m_client.config.ChangeBackupRetentionLevel(info, EnumRetentionType.RETENT_DAILY, EnumRetentionType.RETENT_NONE);

            m_client.restore.GetRestoreDataSets(out sets, Host, null, false, false, true);
            // Single also checks that SalesDB still has exactly one full backup after the change.
            Assert.Equal(EnumRetentionType.RETENT_DAILY, sets.pDBsSet[0].pDbSet.Single(d => d.wszDbName == "SalesDB").pFGSet[0].pFullSet.Single().nRetentLevel);
            // The snapshot on vol_F is renamed: "sqlsnap__", the host and the time stamp, then
            // "__Daily". It remains the only snapshot there.
            Assert.Equal(new[] { "sqlsnap__SQLHOST1_12-14-2026_05.00.01__Daily" }, m_storage.Model.ListSnapshots("vol_F").Select(s => s.Name));
        }

        [Fact]
        public void AControlFileMovingADatabaseOntoALunIsValidAndOneLeavingItOnTheLocalDiskIsNot()
        {
            bool admin;
            int version;
            // Validation reads the live layout, so the connection comes first.
            m_client.admin.ConnectToSqlServer(m_server, null, null, true, out admin, out version);
            SmwCommonConfigure common;
            SmSqlInstances oldSvr, newSvr;
            SmSqlSnapInfosMultiDbPerDisk oldMdbs, newMdbs;
            SmLunList luns;
            SmSqlSnapMirrorVolume[] mirrors;

            // Only the STORAGE section is validated, against a control file that puts HRDB's files
            // under G:\HRDB.
            m_client.config.ValidateConfigure(m_server, Host, (uint)CONTROL_FILE_SECTION.STORAGE, ControlFile(@"G:\HRDB"), new SmwVerifyInfoOnClient(), new SmwBackupSettingsOnClient(), false, null, null,
                out common, out oldSvr, out newSvr, out oldMdbs, out newMdbs, out luns, out mirrors);
            // nDisk values are indexes into luns.rgVLDInfo, so the index of G:\ is what the files
            // must carry.
            int lunG = Array.FindIndex(luns.rgVLDInfo, l => l.strVLD == @"G:\");
            SmSqlDatabase hr = newSvr.pDbs[0].pDb.Single(d => d.wszDbName == "HRDB");
            // The primary file group's data file and the log file both resolve to G.
            Assert.Equal(new[] { lunG, lunG }, hr.pFileGroup[0].pDbFile.Concat(hr.pLogFile).Select(f => f.nDisk));
            Assert.Equal(@"G:\SMSQL_SnapInfo", hr.wszSIFPath);
            // In the current layout HRDB's log is on C, which is no LUN, so its nDisk is -1.
            Assert.Equal(-1, oldSvr.pDbs[0].pDb.Single(d => d.wszDbName == "HRDB").pLogFile[0].nDisk);

            // A control file that keeps HRDB on C is rejected with a service fault.
            Assert.Throws<FaultException<SmException>>(() => m_client.config.ValidateConfigure(m_server, Host, (uint)CONTROL_FILE_SECTION.STORAGE, ControlFile(@"C:\SQLServer\MSSQLSERVER\HRDB"),
                new SmwVerifyInfoOnClient(), new SmwBackupSettingsOnClient(), false, null, null, out common, out oldSvr, out newSvr, out oldMdbs, out newMdbs, out luns, out mirrors));
        }

        /// <summary>An exported configuration placing HRDB's files in the folder given.</summary>
        string ControlFile(string hrFolder)
        {
            // The serialization classes hold their children in ArrayLists; PRIMARY has one data
            // file.
            SmSqlFileGroupForSerialization group = new SmSqlFileGroupForSerialization { wszGroupName = "PRIMARY", pDbFile = new ArrayList { new SmSqlDbLogFileForSerialization { wszFileName = "HRDB", wszFilePath = hrFolder + @"\HRDB.mdf" } } };
            SmSqlDatabaseForSerialization db = new SmSqlDatabaseForSerialization { wszDbName = "HRDB", wszSIFPath = @"G:\SMSQL_SnapInfo", pFileGroup = new ArrayList { group },
                pLogFile = new ArrayList { new SmSqlDbLogFileForSerialization { wszFileName = "HRDB_log", wszFilePath = hrFolder + @"\HRDB_log.ldf" } } };
            SmSqlConfigure config = new SmSqlConfigure { hostName = Host, sqlInstances = new SmSqlStorageLayout { pDbs = new ArrayList { new SmSqlDatabasesForSerialization { sqlInstanceName = m_server, pDb = new ArrayList { db } } } } };
            StringWriter writer = new StringWriter();
            // The resulting XML string is the control-file text that ValidateConfigure takes.
            new XmlSerializer(typeof(SmSqlConfigure)).Serialize(writer, config);
            return writer.ToString();
        }

        /// <summary>The configuration as the console reads it after connecting.</summary>
        SmSqlInstances GetConfig(out SmLunList luns)
        {
            bool admin;
            int version;
            m_client.admin.ConnectToSqlServer(m_server, null, null, true, out admin, out version);
            SmSqlInstances dbs;
            SmSqlSnapInfosMultiDbPerDisk mdbs;
            // The SnapInfo-per-disk output is not used by these tests.
            m_client.config.GetSmSqlConfig(out dbs, out luns, out mdbs);
            return dbs;
        }

        [Fact]
        public void TheConfigurationsLunListGivesItsLunsATypeTheConfigurationWizardCounts()
        {
            SmLunList luns;
            GetConfig(out luns);
            // Only F and G are listed, in that order; local disk C is not a LUN.
            Assert.Equal(new[] { @"F:\", @"G:\" }, luns.rgVLDInfo.Select(l => l.strVLD));
            // Every listed LUN has the NotMappedLun type.
            Assert.All(luns.rgVLDInfo, l => Assert.Equal(EnumLunType.NotMappedLun, l.eVDType));
        }

        [Fact]
        public void TheConfigurationListsOnlineDatabasesReadableAndOneOffTheLunsAsNotConfigured()
        {
            SmLunList luns;
            SmSqlInstances dbs = GetConfig(out luns);
            SmSqlDatabase sales = dbs.pDbs[0].pDb.Single(d => d.wszDbName == "SalesDB");
            SmSqlDatabase hr = dbs.pDbs[0].pDb.Single(d => d.wszDbName == "HRDB");
            Assert.Equal(EnumDbAccess.DB_ACCESS_READWRITE, sales.dbAccess);
            Assert.False(sales.bBad_DBs);
            Assert.Equal(EnumDbAccess.DB_ACCESS_READWRITE, hr.dbAccess);
            // HRDB is online and read-write but flagged bBad_DBs, because its files are on C
            // rather than on a LUN.
            Assert.True(hr.bBad_DBs);
        }
    }
}
