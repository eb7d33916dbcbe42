/*
 * Runs the service in-process against a temporary data folder and a temporary drives root, where a
 * shell script beside the test assembly lays out an instance MSSQLSERVER with SalesDB and HRDB.
 * Each test starts the service, calls it through a client built as the consoles build it, and
 * stops it; the persistence tests then start a new service over the same data folder and read the
 * values back. They cover report and mount point settings, the connect reply and fault, and moving
 * both user databases onto LUN F:.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using GaldaLor.SnapManager.SMSQLServices;
using Xunit;

[Collection("SnapManager service")]
public class SMSQLServiceTests : IDisposable
{
    /// <summary>
    /// Where the service keeps its settings; a second service over the same folder must find them.
    /// </summary>
    readonly string m_dataFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    /// <summary>
    /// Root of the drive folders; its F folder is what the service sees as F:.
    /// </summary>
    readonly string m_drives = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    // A SQL Server stand-in instance of this machine with SalesDB and HRDB, and the LUN F:.
    public SMSQLServiceTests()
    {
        // Set in this process for the in-process service, and below for the script, so both use
        // the same drives root.
        Environment.SetEnvironmentVariable("SMSQL_DRIVES_ROOT", m_drives);
        Environment.SetEnvironmentVariable("SMSQL_DATA_ROOT", null);
        string script = Path.Combine(Path.GetDirectoryName(new Uri(typeof(SMSQLServiceTests).Assembly.CodeBase).LocalPath), "make-instance.sh");
        ProcessStartInfo psi = new ProcessStartInfo("sh", "\"" + script + "\" MSSQLSERVER SalesDB HRDB") { UseShellExecute = false };
        psi.EnvironmentVariables["SMSQL_DRIVES_ROOT"] = m_drives;
        using (Process p = Process.Start(psi))
        {
            p.WaitForExit();
            // A failed script leaves no instance, so the constructor fails rather than the tests.
            Assert.Equal(0, p.ExitCode);
        }
        // Makes drive F: exist for the LUN the last test moves files onto.
        Directory.CreateDirectory(Path.Combine(m_drives, "F"));
    }

    public void Dispose()
    {
        Directory.Delete(m_dataFolder, true);
        Directory.Delete(m_drives, true);
    }

    // The client as the consoles and cmdlets make it; its channel is aborted, as a duplex
    // channel does not close in time under Mono. One client per start of the service: the
    // client's FSR channel to port 808 holds the service's listener (see the report).
    static T WithClient<T>(Func<SmSqlServiceProvider, T> call)
    {
        SmSqlServiceProvider provider = new SmSqlServiceProvider("localhost");
        try
        {
            // The call's result is returned, and the channel is aborted even when the call throws.
            return call(provider);
        }
        finally
        {
            ((IClientChannel)provider.service).Abort();
        }
    }

    [Fact]
    public void SettingsAClientMadeAreThereAfterTheServiceRestarts()
    {
        // This first instance only stores the settings sent through the client.
        SMSQLService service = new SMSQLService(m_dataFolder);
        service.OnStart();
        try
        {
            // Returns 0 only because WithClient needs a result.
            WithClient(p => { p.config.SetReportFolderPath(@"R:\SMSQL Reports"); p.config.SetMountPointRegSettings("VERIFYSRV", @"C:\MountPoints", true); return 0; });
        }
        finally
        {
            service.OnStop();
        }

        // A new instance over the same data folder must load what the first one stored.
        service = new SMSQLService(m_dataFolder);
        service.OnStart();
        try
        {
            // mountServer goes in by ref as SQLSRV and comes back as the server the settings were
            // stored with, expected to be VERIFYSRV.
            string reportPath = null, mountServer = "SQLSRV", mountDir = null;
            bool useDriveLetter = WithClient(p =>
            {
                string host;
                bool fci, use;
                // host and fci are read but not checked.
                p.config.GetReportFolderPath(out reportPath, out host, "SQLSRV", out fci);
                p.config.GetMountPointRegSettings(ref mountServer, out mountDir, out use);
                return use;
            });
            Assert.Equal(@"R:\SMSQL Reports", reportPath);
            Assert.Equal("VERIFYSRV", mountServer);
            Assert.Equal(@"C:\MountPoints", mountDir);
            Assert.True(useDriveLetter);
        }
        finally
        {
            service.OnStop();
        }
    }

    [Fact]
    public void ConnectingGivesTheServiceVersionAndAnUnknownInstanceTheServicesFault()
    {
        SMSQLService service = new SMSQLService(m_dataFolder);
        service.OnStart();
        try
        {
            WithClient(p =>
            {
                bool admin;
                int version;
                p.admin.ConnectToSqlServer(Environment.MachineName, null, null, true, out admin, out version);
                Assert.Equal(7, version);
                Assert.True(admin);

                FaultException<SmException> fault = Assert.Throws<FaultException<SmException>>(
                    () => p.admin.ConnectToSqlServer(@"NOSUCHHOST\NOSUCH", null, null, true, out admin, out version));
                Assert.Equal(0xC0040804u, fault.Detail.ErrorCode);
                return 0;
            });
        }
        finally
        {
            service.OnStop();
        }
    }

    [Fact]
    public void TwoDatabasesConfiguredOntoALunAreReadBackThereAfterARestart()
    {
        SMSQLService service = new SMSQLService(m_dataFolder);
        service.OnStart();
        try
        {
            WithClient(p =>
            {
                bool admin;
                int version;
                SmSqlInstances config;
                SmLunList luns;
                SmSqlSnapInfosMultiDbPerDisk snapInfos;
                p.admin.ConnectToSqlServer(Environment.MachineName, null, null, true, out admin, out version);
                p.config.GetSmSqlConfig(out config, out luns, out snapInfos);
                // Files are placed on a LUN by its index in this list.
                int lunF = Array.FindIndex(luns.rgVLDInfo, l => l.strVLD == @"F:\");
                // System databases stay where they are, which is why master is checked at the end
                // to still be on C:.
                foreach (SmSqlDatabase db in config.pDbs[0].pDb.Where(d => !d.bSystemDb))
                {
                    foreach (SmSqlDbLogFile file in db.pFileGroup.SelectMany(g => g.pDbFile).Concat(db.pLogFile))
                    {
                        // Every data file of every file group and every log file goes to F:, so
                        // the database lies wholly on one disk.
                        file.nDisk = lunF;
                    }
                    // The snap info folder is on F: too.
                    db.wszSIFPath = @"F:\SMSQL_SnapInfo";
                }
                // The edited instances and snap info settings are passed in both places of each
                // pair, with the LUN list and default options.
                p.config.SetSmSqlConfig(config, config, snapInfos, snapInfos, luns, new SmSqlConfigIn());
                return 0;
            });
        }
        finally
        {
            service.OnStop();
        }

        // A new instance reads the settings back, so the check sees what was saved and not what
        // the first instance held in memory.
        service = new SMSQLService(m_dataFolder);
        service.OnStart();
        SmSqlInstances readBack;
        try
        {
            readBack = WithClient(p =>
            {
                bool admin;
                int version;
                SmSqlInstances config;
                SmLunList luns;
                SmSqlSnapInfosMultiDbPerDisk snapInfos;
                p.admin.ConnectToSqlServer(Environment.MachineName, null, null, true, out admin, out version);
                p.config.GetSmSqlConfig(out config, out luns, out snapInfos);
                return config;
            });
        }
        finally
        {
            service.OnStop();
        }
        foreach (string name in new[] { "SalesDB", "HRDB" })
        {
            SmSqlDatabase db = readBack.pDbs[0].pDb.Single(d => d.wszDbName == name);
            Assert.Equal(@"F:\SMSQL_SnapInfo", db.wszSIFPath);
            // For SalesDB this is F:\SQLServer\MSSQLSERVER\SalesDB\SalesDB.mdf.
            Assert.Equal(string.Format(@"F:\SQLServer\MSSQLSERVER\{0}\{0}.mdf", name), db.pFileGroup[0].pDbFile[0].wszFilePath);
            Assert.Equal(EnumDbStatus.ENUM_DBSTATUS_ONLINE, db.dbStatus);
            // The log file must be under the drives root's F folder, so the move reached the file
            // system and not only the config.
            Assert.True(File.Exists(Path.Combine(m_drives, "F", "SQLServer", "MSSQLSERVER", name, name + "_log.ldf")));
            // Sharing LUN F:, the two are one multi-database disk, shown as on that LUN.
            Assert.Equal(db.nDbDisk1, db.nMultiDBsDiskID);
            Assert.True(db.bSameDisk_AllFiles);
            Assert.Equal(EnumLunType.LUN, db.pVolume.Single().eLunType);
            Assert.False(db.bNoBackupPermission);
        }
        // master was not moved: it is on no multi-database disk (-1) and keeps its path on C:.
        Assert.Equal(-1, readBack.pDbs[0].pDb.Single(d => d.wszDbName == "master").nMultiDBsDiskID);
        Assert.Equal(@"C:\SQLServer\MSSQLSERVER\master\master.mdf", readBack.pDbs[0].pDb.Single(d => d.wszDbName == "master").pFileGroup[0].pDbFile[0].wszFilePath);
    }
}
