/*
 * Exercises the snapshot broker end to end against a storage server run in this process, with each
 * LUN backed by a folder on disk. The class fixture starts one server for all tests in the class
 * and publishes its port through an environment variable before any test builds a broker. Each
 * test uses its own drive letter, so one test's snapshots and files never show up in another. The
 * tests create, list, restore, rename and delete snapshots, check the events of a failed restore,
 * and restore a single file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using SmSDBroker;
using StorageService;
using Xunit;

namespace SmSDBroker.Tests
{
    /// <summary>
    /// Runs the storage service stand-in in this process on a free loopback port, with LUN F:\ as
    /// folder F of a fresh drives folder, and points the broker at that port.
    /// </summary>
    public class StorageFixture : IDisposable
    {
        public string Root { get; private set; }
        public StorageServer Server { get; private set; }

        public StorageFixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "smsdbroker-tests-" + Guid.NewGuid().ToString("N"));
            // Binding to port 0 lets the system pick a free port, which is read back and released
            // so the server can take it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // In this code the variable is the only link from the fixture to the broker's port,
            // and it is set before any test builds a broker.
            Environment.SetEnvironmentVariable("SMSQL_STORAGE_PORT", port.ToString());
            Server = new StorageServer(port, Path.Combine(Root, "drives"), Path.Combine(Root, "storage"));
            Server.Start();
        }

        public string LunFolder(string letter)
        {
            // Folders under the server's drives root act as LUNs; creating a folder that already
            // exists does nothing.
            string folder = Path.Combine(Server.Model.DrivesRoot, letter);
            Directory.CreateDirectory(folder);
            return folder;
        }

        public void Dispose()
        {
            Server.Dispose();
            // Stops the server first, then removes the whole temporary tree, including both the
            // drives and storage folders.
            Directory.Delete(Root, true);
        }
    }

    public class CSmSDSnapShotTests : IClassFixture<StorageFixture>
    {
        private readonly StorageFixture m_storage;

        public CSmSDSnapShotTests(StorageFixture storage)
        {
            m_storage = storage;
        }

        /// <summary>
        /// Fails the test if enumeration fails; otherwise returns the snapshot names of the given
        /// LUNs.
        /// </summary>
        private static List<string> Snapshots(CSmSDSnapShot broker, List<string> luns)
        {
            List<string> names = null;
            Assert.True(broker.EnumSDSnapshotOneResource(luns, ref names));
            return names;
        }

        [Fact]
        public void SnapshotsOfALunAreCreatedListedRestoredRenamedAndDeleted()
        {
            string file = Path.Combine(m_storage.LunFolder("F"), "db.mdf");
            File.WriteAllText(file, "first");
            List<string> luns = new List<string> { "F" };
            using (CSmSDSnapShot broker = new CSmSDSnapShot())
            {
                List<string> created = null;
                Assert.True(broker.CreateSDSnapshot(luns, "sqlsnap_1", true, false, ref created));
                // The created list reports the LUN as its drive root, F:\.
                Assert.Equal(new[] { "F:\\" }, created);
                File.WriteAllText(file, "second");
                Assert.True(broker.CreateSDSnapshot(luns, "sqlsnap_2", true, false, ref created));
                // Names come back in creation order.
                Assert.Equal(new[] { "sqlsnap_1", "sqlsnap_2" }, Snapshots(broker, luns));

                File.WriteAllText(file, "changed");
                Assert.True(broker.RestoreSDSnapshot(luns, "sqlsnap_1", false, false));
                // Restoring sqlsnap_1 brings back the content written before that snapshot was
                // taken, discarding both later writes.
                Assert.Equal("first", File.ReadAllText(file));

                Assert.True(broker.RenameSDSnapshot(luns, "sqlsnap_2", "sqlsnap_2_renamed"));
                Assert.Equal(new[] { "sqlsnap_1", "sqlsnap_2_renamed" }, Snapshots(broker, luns));
                Assert.True(broker.DeleteSDSnapshot(luns, "sqlsnap_2_renamed", true));
                Assert.Equal(new[] { "sqlsnap_1" }, Snapshots(broker, luns));
            }
        }

        [Fact]
        public void RestoringASnapshotThatDoesNotExistFailsWithTheBrokersError()
        {
            m_storage.LunFolder("G");
            List<string> events = new List<string>();
            using (CSmSDSnapShot broker = new CSmSDSnapShot())
            {
                // Collects every message the broker raises, so the failure text can be checked
                // after the broker is disposed.
                broker.ClientEvent += (message, error) => events.Add(message);
                Assert.False(broker.RestoreSDSnapshot(new List<string> { "G" }, "no_such_snapshot", false, false));
            }
            Assert.Contains("Snapshot restore failed.", events);
            // Besides the generic failure line, one event must name the missing snapshot and say
            // it does not exist.
            Assert.Contains(events, e => e.Contains("no_such_snapshot") && e.Contains("does not exist"));
        }

        [Fact]
        public void FileRestoreBringsBackOnlyTheNamedFile()
        {
            string lun = m_storage.LunFolder("H");
            File.WriteAllText(Path.Combine(lun, "db.mdf"), "data v1");
            File.WriteAllText(Path.Combine(lun, "db.ldf"), "log v1");
            using (CSmSDSnapShot broker = new CSmSDSnapShot())
            {
                List<string> created = null;
                Assert.True(broker.CreateSDSnapshot(new List<string> { "H" }, "filesnap", true, false, ref created));
                File.WriteAllText(Path.Combine(lun, "db.mdf"), "data v2");
                File.WriteAllText(Path.Combine(lun, "db.ldf"), "log v2");

                // Passing a file path instead of a LUN letter, with the last flag true, restores
                // only that one file.
                Assert.True(broker.RestoreSDSnapshot(new List<string> { "H:\\db.mdf" }, "filesnap", false, true));
            }
            Assert.Equal("data v1", File.ReadAllText(Path.Combine(lun, "db.mdf")));
            Assert.Equal("log v2", File.ReadAllText(Path.Combine(lun, "db.ldf")));
        }
    }
}
