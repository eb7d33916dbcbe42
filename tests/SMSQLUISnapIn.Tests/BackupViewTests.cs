/*
 * Tests the Backup view's tree building and a data-protection qtree check against in-memory
 * proxies. Both proxies share one HostSession, so a connect through the admin contract changes
 * what a later config read through the configure contract reports, as one real service connection
 * would. The first test connects two instances of one host, then checks the first server node's
 * databases. The second test builds two databases by hand and calls the qtree helper directly.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using GaldaLor.SnapManager.SMSQLServices;
using SMUIBaseLib;
using Xunit;

namespace SMSQLUISnapIn.Tests
{
    /// <summary>
    /// The Backup view's database tree of a server node.
    /// </summary>
    public class BackupViewTests
    {
        // The host's one service session: its configuration is that of the instance it connected to last.
        private class HostSession
        {
            public string Current;
        }

        /// <summary>
        /// Answers either service contract. RealProxy routes every call on the transparent proxy to
        /// Invoke as a message, so only the two methods handled there need an answer, and any other
        /// call throws NotSupportedException.
        /// </summary>
        private class SessionProxy : RealProxy
        {
            private readonly HostSession m_session;

            public SessionProxy(Type contract, HostSession session) : base(contract) { m_session = session; }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                object[] args = call.Args;
                if (call.MethodName == "ConnectToSqlServer")
                {
                    // Remembers the instance just connected, then fills the two trailing out
                    // arguments, a bool and an int, that the caller reads back.
                    m_session.Current = (string)args[0];
                    args[4] = true;
                    args[5] = 0;
                }
                else if (call.MethodName == "GetSmSqlConfig")
                {
                    // Names the one database after the session's current instance. A tree built
                    // while the session points at VM\INST3 would therefore show VM\INST3_DB rather
                    // than VM_DB.
                    SmSqlDatabase db = new SmSqlDatabase { wszDbName = m_session.Current + "_DB", pFileGroup = new SmSqlFileGroup[0], pLogFile = new SmSqlDbLogFile[0] };
                    SmSqlDatabases inst = new SmSqlDatabases { wszServer = m_session.Current, cDBs = 1, pDb = new[] { db }, lSvcStatus = 4 };
                    args[0] = new SmSqlInstances { cInstances = 1, pDbs = new[] { inst } };
                    args[1] = new SmLunList { rgVLDInfo = new SmLunInfo[0] };
                    args[2] = new SmSqlSnapInfosMultiDbPerDisk { pMDbSet = new SmSqlSnapInfoMultiDbPerDisk[0] };
                }
                else
                {
                    throw new NotSupportedException(call.MethodName);
                }
                // Returning the args array as the out arguments carries the values written above
                // back into the caller's out parameters; the return value itself is null.
                return new ReturnMessage(null, args, args.Length, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void EachServerNodeOfAHostListsItsOwnInstance()
        {
            HostSession session = new HostSession();
            // Creates the provider without running its constructor, so no channel is opened and
            // only the two contract fields set below are filled.
            SmSqlServiceProvider service = (SmSqlServiceProvider)FormatterServices.GetUninitializedObject(typeof(SmSqlServiceProvider));
            service.admin = (ISMSQLAdmin)new SessionProxy(typeof(ISMSQLAdmin), session).GetTransparentProxy();
            service.config = (ISMSQLConfigure)new SessionProxy(typeof(ISMSQLConfigure), session).GetTransparentProxy();

            // Two server nodes of host VM share its service connection; INST3's node connected last.
            SMSQLAgent vm = new SMSQLAgent("VM");
            SMSQLAgent inst3 = new SMSQLAgent("VM\\INST3");
            vm.m_Provider = service;
            inst3.m_Provider = service;
            service.admin.ConnectToSqlServer(vm.m_strInstance, "", "", true, out bool b, out int v);
            // After this second connect the shared session points at VM\INST3. The proxy names a
            // database VM_DB only while the session's last connection was to VM.
            service.admin.ConnectToSqlServer(inst3.m_strInstance, "", "", true, out b, out v);

            SMNode root = new SMSQLBackupProvider(null, vm).GetRootData(null, true);

            Assert.Equal("VM", root.m_lstChildren[0].m_strNodeName);
            // The node name starts with the database name followed by a space.
            Assert.StartsWith("VM_DB ", root.m_lstChildren[0].m_lstChildren[0].m_strNodeName);
        }

        // The data protection page's check: a database outside any shared-disk set whose qtree
        // another such database also uses.
        [Fact]
        public void QTreeOfTwoDatabasesOutsideASetCountsAsShared()
        {
            SmSqlDatabase[] dbs = new SmSqlDatabase[2];
            for (int i = 0; i < 2; i++)
            {
                SmSqlFileGroup fg = new SmSqlFileGroup { cDbFiles = 1, pDbFile = new[] { new SmSqlDbLogFile { nQTree = 5 } } };
                dbs[i] = new SmSqlDatabase { bSameDisk_AllFiles = true, nMultiDBsDiskID = -1, cFGs = 1, pFileGroup = new[] { fg }, pLogFile = new SmSqlDbLogFile[0] };
            }
            // Both databases sit under one instance, so the helper sees qtree 5 used by two of
            // them.
            SmSqlInstances svrs = new SmSqlInstances { cInstances = 1, pDbs = new[] { new SmSqlDatabases { cDBs = 2, pDb = dbs } } };

            Assert.True(SmSqlDataSetHelper.IsSingleQTreeUsedByOtherDatabases(5, -1, 0, 0, svrs));
        }
    }
}
