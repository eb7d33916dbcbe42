/*
 * Checks how the restore provider picks the log backups that follow a chosen full backup, and how
 * a shared-disk log lookup handles a database with no logs. LoadProvider builds one host with one
 * database of three full and four log backups. It feeds them through a restore contract stub into
 * a provider whose service object skips its constructor, and returns the database node of the
 * resulting tree. Each test then either selects a full backup and reads the provider's start
 * index, count and log list, or hands the provider a list of checked log rows. The last test calls
 * the restore helper directly with hand-built shared-disk data.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLUISnapIn;
using SMUIBaseLib;
using Xunit;

namespace SMSQLUISnapIn.Tests
{
    /// <summary>
    /// The Restore view's and restore wizard's choice of the log backups to apply after a full
    /// backup (run under xvfb: the log list is a ListView).
    /// </summary>
    public class RestoreSelectionTests
    {
        // Answers the backup listing the provider asks for; nothing else is called.
        private class ListingRestore : ISMSQLRestore
        {
            public SmSqlDataSetInstances Sets;
            /// <summary>
            /// Both listing calls return the same prepared sets, whatever host or flags the
            /// provider passes.
            /// </summary>
            public void GetRestoreDataSets(out SmSqlDataSetInstances s, string host, string sif, bool a, bool q, bool l) { s = Sets; }
            public void GetRestoreDataSets_OneServer(out SmSqlDataSetInstances s, string host, string sif, bool a, bool q, bool l) { s = Sets; }
            public void Restore(SmSqlRestoreDbIn a, SmSqlDataSetDatabase b, out SmSqlRestoreResult r) { throw new NotSupportedException(); }
            public void RestoreAll(SmSqlRestoreIn a, SmSqlDataSetDatabases b, out SmSqlRestoreResult r) { throw new NotSupportedException(); }
            public void RestoreIndividualLog(string a, string b, string c, bool d, string e, bool f, SmLunList g) { throw new NotSupportedException(); }
            public void GetDetailRestoreDataSet(ref SmSqlDataSetDatabase a, string b, int c, bool d, string e, SmLunList f, string g, bool h, out SmSqlDatabases i) { throw new NotSupportedException(); }
            public void GetOneDbDataSets(string a, bool b, string c, ref SmSqlDataSetDatabase d, bool e, string f, bool g) { throw new NotSupportedException(); }
            public void RemoteMountProxyDrive(string a, int b, string c, string d, string e, string f, out string g, bool h, string i) { throw new NotSupportedException(); }
            public void RemoteDismountProxyDrive(string a, string b, string c) { throw new NotSupportedException(); }
            public void QueryTransLogMarkList(string a, string b, string c, string d, out SmSqlTransLogMarkList m) { throw new NotSupportedException(); }
            public void GetOneAGDatabasesForRestore(string a, string b, out bool c, out SmSqlAG d) { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Builds a local backup entry whose timestamp doubles as its display name. Its LSN range
        /// from firstLSN to lastLSN decides which logs follow it.
        /// </summary>
        private static SmSqlDataSetBackup Backup(string strName, decimal firstLSN, decimal lastLSN)
        {
            SmSqlDataSetBackup b = new SmSqlDataSetBackup();
            b.wszTimeStamp = strName;
            b.nFirstLSN = firstLSN;
            b.nLastLSN = lastLSN;
            b.bLocalBackup = true;
            return b;
        }

        // One instance, one database "Sales" with three full backups and four logs in LSN order.
        private static SMSQLRestoreProvider LoadProvider(out SMNode nodeDb)
        {
            SmSqlDataSetDatabase db = new SmSqlDataSetDatabase();
            db.wszDbName = "Sales";
            db.bSortOnLSN = true;
            SmSqlDataSetFileGroup fg = new SmSqlDataSetFileGroup();
            fg.cSets = 3;
            // The last LSNs 100, 400 and 600 fall, in turn, inside log1, inside log4 and inside no
            // log at all.
            fg.pFullSet = new[] { Backup("full1", 10, 100), Backup("full2", 300, 400), Backup("full3", 500, 600) };
            db.cFGs = 1;
            db.pFGSet = new[] { fg };
            db.cLogSets = 4;
            // Each log starts where the previous one ended, so the ranges form one unbroken chain
            // from 50 to 450.
            db.pLogSet = new[] { Backup("log1", 50, 150), Backup("log2", 150, 250), Backup("log3", 250, 350), Backup("log4", 350, 450) };
            SmSqlDataSetDatabases inst = new SmSqlDataSetDatabases();
            inst.wszServer = "HOST1";
            inst.cDBs = 1;
            inst.pDbSet = new[] { db };
            SmSqlDataSetInstances sets = new SmSqlDataSetInstances();
            sets.wszHost = "HOST1";
            sets.cInstances = 1;
            sets.pDBsSet = new[] { inst };

            // The client settings the restore helper reads live under the key the installer makes.
            Microsoft.Win32.Registry.LocalMachine.CreateSubKey(SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_KEY).Close();

            // The provider's channels are never opened: only its restore contract is used.
            SmSqlServiceProvider service = (SmSqlServiceProvider)FormatterServices.GetUninitializedObject(typeof(SmSqlServiceProvider));
            service.restore = new ListingRestore { Sets = sets };
            SMSQLAgent agent = new SMSQLAgent("HOST1");
            agent.m_Provider = service;

            SMSQLRestoreProvider provider = new SMSQLRestoreProvider(null, agent);
            // The tree runs instance, then database, and the tests take the database node's
            // children 0, 1 and 2 as full1, full2 and full3.
            SMNode root = provider.GetRootData(null, true);
            nodeDb = root.m_lstChildren[0].m_lstChildren[0];
            return provider;
        }

        [Fact]
        public void SelectedFullBackupStartsTheLogChainAtTheLogCoveringItsLastLSN()
        {
            SMNode nodeDb;
            SMSQLRestoreProvider provider = LoadProvider(out nodeDb);

            Assert.True(provider.SelectBackup(nodeDb.m_lstChildren[0]));
            // full1 ends at LSN 100, which log1 (50 to 150) covers, so the chain starts at index 0
            // and takes all four logs.
            Assert.Equal(0, provider.m_nStartLogIndex);
            Assert.Equal(4, provider.m_nLogBkCount);

            Assert.True(provider.SelectBackup(nodeDb.m_lstChildren[1]));
            // full2 ends at 400. Only log4 (350 to 450) covers it, which leaves a one-log chain
            // starting at index 3.
            Assert.Equal(3, provider.m_nStartLogIndex);
            Assert.Equal(1, provider.m_nLogBkCount);
            Assert.Equal("log4", provider.m_strLogList);
        }

        [Fact]
        public void FullBackupNewerThanEveryLogOffersNoLogs()
        {
            SMNode nodeDb;
            SMSQLRestoreProvider provider = LoadProvider(out nodeDb);

            Assert.True(provider.SelectBackup(nodeDb.m_lstChildren[2]));
            // full3 ends at 600, past log4's last LSN of 450, so no log is offered and the list
            // text is empty rather than null.
            Assert.Equal(0, provider.m_nLogBkCount);
            Assert.Equal(string.Empty, provider.m_strLogList);
        }

        [Fact]
        public void CheckedLogsGiveTheStartAndCountToRestore()
        {
            SMNode nodeDb;
            SMSQLRestoreProvider provider = LoadProvider(out nodeDb);
            // Selecting full1 sets the chain to start 0 and count 4 before the checked rows narrow
            // it.
            provider.SelectBackup(nodeDb.m_lstChildren[0]);

            // The database row, then one row per log as the log page lists them.
            ListView lv = new ListView();
            lv.CheckBoxes = true;
            // This first row has no log index set and stands for the database itself; the expected
            // nDbs of 1 matches this one checked database row.
            lv.Items.Add(new ListViewItem("Sales") { Tag = new RestoreItemData(0), Checked = true });
            for (int i = 0; i < 4; i++)
            {
                RestoreItemData data = new RestoreItemData(0);
                data.m_nLogIndex = i;
                // Only log2 and log3 (indices 1 and 2) are checked, so the expected result is
                // start 1 and count 2.
                lv.Items.Add(new ListViewItem("log" + (i + 1)) { Tag = data, Checked = i == 1 || i == 2 });
            }

            // The provider's current start and count go in as the ref values that the method may
            // replace.
            int nStart = provider.m_nStartLogIndex, nCount = provider.m_nLogBkCount, nDbs = 0;
            Assert.True(provider.GetSelectedLogBackups(ref nStart, ref nCount, ref nDbs, ref lv));
            Assert.Equal(1, nStart);
            Assert.Equal(2, nCount);
            Assert.Equal(1, nDbs);
        }

        [Fact]
        public void SharedDiskDatabaseWithoutLogBackupsGetsNoLogs()
        {
            string strLeaf = string.Empty;
            // The log side keys its instance by the leaf that GetInstanceLeaf gives for HOST1,
            // while the shared-disk set names the instance HOST1.
            SMSQLClientCommon.SmSqlSrvName.GetInstanceLeaf("HOST1", false, ref strLeaf);
            // Each per-database array has one slot, matching cByVdiskDbs of 1; the database's last
            // LSN is 100.
            SmSqlDataSetByVdisk set = new SmSqlDataSetByVdisk { cByVdiskDbs = 1, ppwszDbName = new[] { "Sales" }, ppwszInstance = new[] { "HOST1" },
                pnLastLSN = new decimal[] { 100 }, ppwszLastRecoveryId = new string[1], pDbStatus = new EnumDbStatus[1], ReconciledForkId = new string[1] };
            // Zero log backups, with an empty rather than null array.
            SmSqlDataSetByVdiskLogDb db = new SmSqlDataSetByVdiskLogDb { wszDbName = "Sales", cLogs = 0, pByVLogSet = new SmSqlDataSetBackup[0], bSortOnLSN = true };
            SmSqlDataSetByVdiskLogs logs = new SmSqlDataSetByVdiskLogs { cByVInstance = 1,
                pByVInstanceSet = new[] { new SmSqlDataSetByVdiskLogInstance { wszInstance = strLeaf, cByVDbs = 1, pByVDbSet = new[] { db } } } };

            // Starts null; the helper is expected to create the result, and the assertion reads
            // its first log entry.
            SmSqlRestoreLogByVdisk result = null;
            Assert.True(SMSQLRestoreHelper.GetByVDiskLogBackupStartIndex(ref result, "", ref logs, ref set));
            Assert.Equal(0, result.pOneLog[0].nLogByVDiskCount);
        }
    }
}
