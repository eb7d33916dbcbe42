/*
 * Runs SmSqlSMO's connection, listing, detach and attach, backup and restore, log-chain, role and
 * availability-group calls against a SQL Server instance built on disk for each test. The
 * constructor points SMSQL_DRIVES_ROOT at a fresh temp folder and runs make-instance.sh from the
 * test assembly's folder to create MSSQLSERVER with SalesDB and HRDB; Dispose deletes the folder.
 * Local maps Windows-style paths onto that folder so tests can read and edit the files the SQL
 * layer works on. Notify collects the messages that the backup class reports.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using SmSqlSMO;
using Xunit;

namespace SmSqlSMO.Tests
{
    /// <summary>
    /// The SQL layer's jobs through SmSqlSMO's own classes, on a SQL Server stand-in instance that the
    /// setup script creates in a fresh drives folder for each test.
    /// </summary>
    public class SqlLayerTests : IDisposable
    {
        readonly string m_drives;
        readonly string m_server = Environment.MachineName;
        readonly List<string> m_messages = new List<string>();

        public SqlLayerTests()
        {
            // A GUID in the folder name gives each test its own drives root, so tests never see
            // each other's files.
            m_drives = Path.Combine(Path.GetTempPath(), "smsql-tests-" + Guid.NewGuid().ToString("N"));
            // Setting the variable in this process as well as for the script lets the code under
            // test find the same folder.
            Environment.SetEnvironmentVariable("SMSQL_DRIVES_ROOT", m_drives);
            // Passing null removes SMSQL_DATA_ROOT from this process's environment.
            Environment.SetEnvironmentVariable("SMSQL_DATA_ROOT", null);
            // CodeBase is a URI, so it is turned into a local path before its folder is taken.
            string script = Path.Combine(Path.GetDirectoryName(new Uri(typeof(SqlLayerTests).Assembly.CodeBase).LocalPath), "make-instance.sh");
            // Quoting the script path keeps a folder name with spaces as one argument; the other
            // arguments name the instance and its two databases.
            ProcessStartInfo psi = new ProcessStartInfo("sh", "\"" + script + "\" MSSQLSERVER SalesDB HRDB") { UseShellExecute = false };
            psi.EnvironmentVariables["SMSQL_DRIVES_ROOT"] = m_drives;
            using (Process p = Process.Start(psi))
            {
                p.WaitForExit();
                // A failing script stops the test at setup, before any SQL-layer call runs.
                Assert.Equal(0, p.ExitCode);
            }
        }

        public void Dispose()
        {
            Directory.Delete(m_drives, true);
        }

        string Local(string windowsPath)
        {
            // Uses the drive letter as a subfolder and drops the first three characters. For
            // example, C:\SQLServer\a.xml becomes <drives>/C/SQLServer/a.xml, with backslashes
            // turned into slashes. Expects paths of the form X:\...
            return Path.Combine(m_drives, windowsPath.Substring(0, 1), windowsPath.Substring(3).Replace('\\', '/'));
        }

        int Notify(string message, bool debugOnly)
        {
            // Every message is kept so that a test can compare the last one with the reported
            // error.
            m_messages.Add(message);
            return 0;
        }

        List<string> ListDatabases()
        {
            CSmSqlSMO smo = new CSmSqlSMO();
            Assert.True(smo.GetServerInstance(m_server, null, null, true, 30));
            List<string> names = new List<string>();
            string name = null;
            // GetNextDb fills name for index i and returns false past the last database, which
            // ends the loop.
            for (int i = 0; smo.GetNextDb(i, ref name); i++)
                names.Add(name);
            // Disconnecting each time means every call lists the databases as they are at that
            // moment.
            smo.Disconnect();
            return names;
        }

        [Fact]
        public void ListsDetachesAndAttachesDatabases()
        {
            // The expected order is case-insensitive alphabetical, with the script's two databases
            // mixed among the four system ones.
            Assert.Equal(new[] { "HRDB", "master", "model", "msdb", "SalesDB", "tempdb" }, ListDatabases().ToArray());

            CSmSqlSMODb db = new CSmSqlSMODb(30);
            Assert.True(db.ConnectSqlInstance(m_server, null, null, true));
            Assert.True(db.DetachDatabase("HRDB", false, false));
            // A fresh listing taken after the detach must no longer include HRDB.
            Assert.DoesNotContain("HRDB", ListDatabases());

            // These are the Windows-style locations of HRDB's data and log files inside the
            // instance folder.
            StringCollection files = new StringCollection();
            files.Add(@"C:\SQLServer\MSSQLSERVER\HRDB\HRDB.mdf");
            files.Add(@"C:\SQLServer\MSSQLSERVER\HRDB\HRDB_log.ldf");
            Assert.True(db.AttachDatabase("HRDB", files));
            Assert.Contains("HRDB", ListDatabases());
        }

        [Fact]
        public void ASysadminLoginWithFurtherServerRolesIsASystemAdmin()
        {
            string instance = Local(@"C:\SQLServer\MSSQLSERVER\instance.xml");
            // Widens the login's Roles attribute from SysAdmin to SysAdmin,DBCreator before
            // connecting, so sysadmin must be found among several roles.
            File.WriteAllText(instance, File.ReadAllText(instance).Replace("Roles=\"SysAdmin\"", "Roles=\"SysAdmin,DBCreator\""));
            CSmSqlSMO smo = new CSmSqlSMO();
            Assert.True(smo.GetServerInstance(m_server, null, null, true, 30));
            Assert.True(smo.IsSystemAdmin());
        }

        [Fact]
        public void BacksUpAndRestoresADatabaseThroughAStreamFile()
        {
            string dataFile = Local(@"C:\SQLServer\MSSQLSERVER\SalesDB\SalesDB.mdf");
            // The data file's bytes before the backup are the reference that the restore must
            // bring back.
            byte[] original = File.ReadAllBytes(dataFile);

            CSmSqlSMOBackup backup = new CSmSqlSMOBackup(30);
            Assert.True(backup.ConnectSqlInstance(m_server, null, null, true));
            backup.SetBackupFileLocation(@"E:\Backup\SalesDB.bak");
            Assert.True(backup.StreamFullBackup("SalesDB"));
            Assert.True(File.Exists(Local(@"E:\Backup\SalesDB.bak")));

            // Overwriting the data file with three bytes means a restore that did nothing would
            // fail the final comparison.
            File.WriteAllBytes(dataFile, new byte[] { 1, 2, 3 });

            CSmSqlSMORestore restore = new CSmSqlSMORestore(30);
            Assert.True(restore.ConnectSqlInstance(m_server, null, null, true));
            Assert.True(restore.StreamFullRestore("SalesDB", @"E:\Backup\SalesDB.bak", true, true, null, false));
            Assert.Equal(original, File.ReadAllBytes(dataFile));
        }

        [Fact]
        public void LogChainCheckSkipsALogThatDoesNotFollowTheFullBackup()
        {
            CSmSqlSMOBackup backup = new CSmSqlSMOBackup(30);
            Assert.True(backup.ConnectSqlInstance(m_server, null, null, true));
            backup.SetBackupFileLocation(@"E:\Backup\full.bak");
            Assert.True(backup.StreamFullBackup("SalesDB"));
            System.Data.DataTable header = null;
            Assert.True(backup.GetBackupHeaderDataTable(@"E:\Backup\full.bak", ref header));
            // The full backup's fork ID and last LSN are what each log backup is checked against.
            string fork = header.Rows[0]["RecoveryForkID"].ToString();
            string fullLastLsn = header.Rows[0]["LastLSN"].ToString();
            // Two log backups are taken in a row: log1 follows the full backup directly, and log2
            // follows log1.
            foreach (string log in new[] { "log1", "log2" })
            {
                Microsoft.SqlServer.Management.Smo.Backup logBackup = new Microsoft.SqlServer.Management.Smo.Backup();
                logBackup.Action = Microsoft.SqlServer.Management.Smo.BackupActionType.Log;
                logBackup.Database = "SalesDB";
                logBackup.Devices.AddDevice(@"E:\Backup\" + log + ".bak", Microsoft.SqlServer.Management.Smo.DeviceType.File);
                // These log backups go straight through SMO on the wrapper's server object.
                logBackup.SqlBackup(backup.m_pServer);
            }

            bool bSkip = true;
            // log1 continues from the full backup's last LSN, so it is applied and not skipped.
            Assert.True(backup.CanApplyLogBackup(@"E:\Backup\log1.bak", fork, fullLastLsn, null, ref bSkip));
            Assert.False(bSkip);
            // log2 begins after log1 instead of at the full backup's end, so the call still
            // succeeds but sets bSkip.
            Assert.True(backup.CanApplyLogBackup(@"E:\Backup\log2.bak", fork, fullLastLsn, null, ref bSkip));
            Assert.True(bSkip);
            // A random fork ID with no LSN also gives success with bSkip set, not a failure.
            Assert.True(backup.CanApplyLogBackup(@"E:\Backup\log2.bak", Guid.NewGuid().ToString(), null, null, ref bSkip));
            Assert.True(bSkip);
        }

        [Fact]
        public void AMistypedDatabaseNameGivesTheSmoError()
        {
            CSmSqlSMOBackup backup = new CSmSqlSMOBackup(30);
            backup.theNotifyDelegate = Notify;
            Assert.True(backup.ConnectSqlInstance(m_server, null, null, true));
            backup.SetBackupFileLocation(@"E:\Backup\SalseDB.bak");

            // No database named SalseDB exists, so the backup must fail.
            Assert.False(backup.StreamFullBackup("SalseDB"));
            // The stored error carries an SMO prefix followed by the server's message naming the
            // missing database.
            Assert.StartsWith("[SQL SMO Error]: Backup failed", backup.GetLastSMOError());
            Assert.Contains("Database 'SalseDB' does not exist", backup.GetLastSMOError());
            // The same text is also passed to the notify delegate, where it arrives as the latest
            // message.
            Assert.Equal(backup.GetLastSMOError(), m_messages[m_messages.Count - 1]);
        }

        [Fact]
        public void JoiningADatabaseToAGroupOnASecondaryFailsWhenNoAttemptSucceeds()
        {
            // SalesDB here is online, not restored WITH NORECOVERY, so it cannot join.
            Directory.CreateDirectory(Local(@"C:\SQLServer\availability-groups"));
            // The group file names OTHER as primary, lists this machine as a replica, and shows
            // SalesDB as joined only on OTHER, which makes this server a secondary asking to join.
            File.WriteAllText(Local(@"C:\SQLServer\availability-groups\AG1.xml"), "<AvailabilityGroup Name='AG1' PrimaryReplicaServerName='OTHER'>"
                + "<Replica Name='OTHER' /><Replica Name='" + m_server + "' /><Database Name='SalesDB' JoinedReplicas='OTHER' /></AvailabilityGroup>");
            CSmSqlSMOAG smo = new CSmSqlSMOAG(30);
            Assert.True(smo.ConnectSqlInstance(m_server, null, null, true, 30));
            string database = "SalesDB", group = "AG1";

            // The join is expected to throw, not to return a result, when no attempt succeeds.
            Assert.ThrowsAny<Exception>(() => smo.AddDatabaseToAG(ref database, ref group));
        }
    }
}
