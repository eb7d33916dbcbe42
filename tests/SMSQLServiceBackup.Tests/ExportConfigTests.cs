/*
 * One round-trip test over the same kind of fixture as the other service tests, without the G
 * folder: SalesDB's files are moved onto F and reattached, HRDB stays on C, and the storage server
 * and hosted service start on a free loopback port. The test connects, exports the STORAGE section
 * of the configuration as XML, and passes that text straight back to ValidateConfigure. It then
 * checks that SalesDB's data and log files still resolve to the F LUN.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using GaldaLor.SnapManager.SMSQLServices;
using SmSqlSMO;
using StorageService;
using Xunit;

namespace SMSQLServiceBackup.Tests
{
    /// <summary>
    /// Exporting the configuration as a client asks it of the hosted service, over a fresh SQL
    /// Server stand-in instance (SalesDB on LUN F:, HRDB on the local disk C:) and the storage
    /// stand-in on a free loopback port.
    /// </summary>
    [Collection("SnapManager service")]
    public class ExportConfigTests : IDisposable
    {
        const string Host = "SQLHOST1";
        /// <summary>
        /// The per-test root keeps drives and state apart from other classes and is removed in
        /// Dispose.
        /// </summary>
        readonly string m_root = Path.Combine(Path.GetTempPath(), "smsql-export-tests-" + Guid.NewGuid().ToString("N"));
        readonly string m_server = Environment.MachineName;
        readonly StorageServer m_storage;
        readonly SMSQLService m_service;
        readonly SmSqlServiceProvider m_client;

        public ExportConfigTests()
        {
            string drives = Path.Combine(m_root, "drives");
            // Process-wide settings, shared with the other classes in the same collection; the two
            // cleared ones may carry values from an earlier class.
            Environment.SetEnvironmentVariable("SMSQL_DRIVES_ROOT", drives);
            Environment.SetEnvironmentVariable("SMSQL_DATA_ROOT", null);
            Environment.SetEnvironmentVariable("SMSQL_SNAPINFO_DIR", null);
            string script = Path.Combine(Path.GetDirectoryName(new Uri(typeof(ExportConfigTests).Assembly.CodeBase).LocalPath), "make-instance.sh");
            ProcessStartInfo psi = new ProcessStartInfo("sh", "\"" + script + "\" MSSQLSERVER SalesDB HRDB") { UseShellExecute = false };
            psi.EnvironmentVariables["SMSQL_DRIVES_ROOT"] = drives;
            using (Process p = Process.Start(psi))
            {
                p.WaitForExit();
                // A script failure fails construction before any test runs.
                Assert.Equal(0, p.ExitCode);
            }
            CSmSqlSMODb smo = new CSmSqlSMODb(30);
            Assert.True(smo.ConnectSqlInstance(m_server, null, null, true));
            // Detach, move the files into drives/F, then attach again using the F:\ paths the
            // instance maps onto that folder.
            Assert.True(smo.DetachDatabase("SalesDB", false, false));
            Directory.CreateDirectory(Path.Combine(drives, "F", "SalesDB"));
            StringCollection files = new StringCollection();
            foreach (string name in new[] { "SalesDB.mdf", "SalesDB_log.ldf" })
            {
                File.Move(Path.Combine(drives, "C", "SQLServer", "MSSQLSERVER", "SalesDB", name), Path.Combine(drives, "F", "SalesDB", name));
                files.Add(@"F:\SalesDB\" + name);
            }
            Assert.True(smo.AttachDatabase("SalesDB", files));

            // The OS picks a free port, which is released and then reused by the storage server
            // and published to the service through SMSQL_STORAGE_PORT.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Environment.SetEnvironmentVariable("SMSQL_STORAGE_PORT", port.ToString());
            m_storage = new StorageServer(port, drives, Path.Combine(m_root, "storage"));
            m_storage.Start();
            m_service = new SMSQLService(Path.Combine(m_root, "service"));
            m_service.OnStart();
            // The client is created after OnStart so the service is already hosted.
            m_client = new SmSqlServiceProvider("localhost");
        }

        public void Dispose()
        {
            // A duplex channel does not close in time under Mono: it is aborted.
            ((IClientChannel)m_client.service).Abort();
            // The service stops before the storage server is disposed.
            m_service.OnStop();
            m_storage.Dispose();
            Directory.Delete(m_root, true);
        }

        [Fact]
        public void AnExportedConfigurationValidatesBackWithTheSameLunPlacement()
        {
            bool admin;
            int version;
            // Export and validate both read the live layout, so the connection comes first.
            m_client.admin.ConnectToSqlServer(m_server, null, null, true, out admin, out version);
            string xml;
            // The exported xml is the same kind of control-file text that ValidateConfigure
            // accepts.
            m_client.config.ExportConfigureToString(m_server, Host, (uint)CONTROL_FILE_SECTION.STORAGE, new SmwVerifyInfoOnClient(), new SmwBackupSettingsOnClient(), null, null, out xml);

            SmwCommonConfigure common;
            SmSqlInstances oldSvr, newSvr;
            SmSqlSnapInfosMultiDbPerDisk oldMdbs, newMdbs;
            SmLunList luns;
            SmSqlSnapMirrorVolume[] mirrors;
            m_client.config.ValidateConfigure(m_server, Host, (uint)CONTROL_FILE_SECTION.STORAGE, xml, new SmwVerifyInfoOnClient(), new SmwBackupSettingsOnClient(), false, null, null,
                out common, out oldSvr, out newSvr, out oldMdbs, out newMdbs, out luns, out mirrors);
            // nDisk values index luns.rgVLDInfo, so F's position there is the expected value.
            int lunF = Array.FindIndex(luns.rgVLDInfo, l => l.strVLD == @"F:\");
            SmSqlDatabase sales = newSvr.pDbs[0].pDb.Single(d => d.wszDbName == "SalesDB");
            // The data file and the log file, in that order, both map to F, matching where the
            // constructor placed them.
            Assert.Equal(new[] { lunF, lunF }, sales.pFileGroup[0].pDbFile.Concat(sales.pLogFile).Select(f => f.nDisk));
        }
    }
}
