/*
 * Runs the concurrent verification job manager through its queue with jobs whose work blocks until
 * the test releases it, so the order of starts can be seen. Each test gets its own registry key
 * holding MaxConcurrentRunningJobs, and a manager initialized from that key with a 10-slot queue
 * and an event sink that ignores every callback. Dispose shuts the manager down and deletes the
 * key. GatedJob adds its ID to a shared list when it starts, then blocks on its gate. With a limit
 * of one, later jobs stay queued until the running job's gate is set.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Microsoft.Win32;
using SMFW;
using Xunit;

public class VerificationJobQueueTests : IDisposable
{
    // A job whose work waits until the test lets it finish, and records when it started.
    class GatedJob : SMVerificationJobEx
    {
        public readonly ManualResetEvent Gate = new ManualResetEvent(false);
        public readonly ManualResetEvent Started = new ManualResetEvent(false);
        /// <summary>
        /// The list is shared by all jobs in a test and locked while adding, since several jobs may
        /// be running at once.
        /// </summary>
        readonly List<int> m_startOrder;

        /// <summary>
        /// The host is this machine's name, and the server name lets two jobs share an ID while
        /// still differing by server.
        /// </summary>
        public GatedJob(int jobID, List<int> startOrder, string server = "SRV")
            : base(new SMJob { JobID = jobID, JobType = SMJobType.SM_BACKUP_DEFERRED_INTEGRITY_VERIFICATION,
                ProductionSnapManagerServer = server, ProductionServerHost = Dns.GetHostName() }, null, null)
        {
            m_startOrder = startOrder;
        }

        protected override uint Execute()
        {
            lock (m_startOrder) { m_startOrder.Add(JobData.JobID); }
            // Started is set after the ID is recorded, so a test that sees Started knows the start
            // order already includes this job.
            Started.Set();
            Gate.WaitOne();
            // Returning 0 ends the work; the tests then expect the job's status to be
            // SM_STATUS_SUCCEEDED.
            return 0;
        }
    }

    class NoEvents : IJobMgrEvents
    {
        public void OnInitializationFailed(string f, string m) { }
        public void OnInvalidOperation(string f, string m) { }
        public void OnStartRestoreFailed(string f, string m) { }
        public void OnAbortRestoreOperation(string m) { }
        public void OnInvalidRestoreOperation(string f, string m) { }
        public void OnStartFullBackupFailed(string f, string m) { }
        public void OnAbortFullBackupOperation(string m) { }
        public void OnInvalidFullBackupOperation(string f, string m) { }
        public void OnAbortFrequentRecoveryPointOperation(string m) { }
        public void OnInvalidFrequentRecoveryPointOperation(string f, string m) { }
        public void OnJobNotExist(string f, int jobID) { }
        public void OnJobQueued(SMJobType t, int jobID) { }
        public void OnJobPriorityChanged(SMJobType t, int jobID, int pos) { }
        public void OnJobFinished(SMJobType t, int jobID, SMJobStatus s) { }
    }

    /// <summary>
    /// A GUID suffix gives each test instance its own key, so runs never share the concurrency
    /// setting.
    /// </summary>
    readonly string m_key = @"SOFTWARE\SMFW.Tests\" + Guid.NewGuid().ToString("N");
    // The service's manager makes a job record for each backup and restore it registers.
    class JobMgr : SMConcurrentVerificationJobMgr
    {
        /// <summary>
        /// The fixed IDs 100 and 101 keep these records apart from the gated jobs' IDs 1 to 3.
        /// </summary>
        public override SMJobEx CreateFullBackupJob(object backupInput, IntPtr pSnapManager)
        {
            return new SMJobEx(new SMJob { JobID = 100, JobType = SMJobType.SmVssFull }, null, null);
        }

        public override SMJobEx CreateRestoreJob(object restoreInput, IntPtr pSnapManager)
        {
            return new SMJobEx(new SMJob { JobID = 101, JobType = SMJobType.SmVssRestore }, null, null);
        }
    }

    readonly JobMgr m_mgr = new JobMgr();
    readonly SMJobQueue m_queue = new SMJobQueue(10);
    readonly List<int> m_startOrder = new List<int>();

    public VerificationJobQueueTests()
    {
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(m_key))
        {
            // Allowing one running job means a second job must wait for the first to finish, which
            // the ordering tests depend on.
            key.SetValue("MaxConcurrentRunningJobs", 1, RegistryValueKind.DWord);
        }
        // The key is written before Initialize, so the limit is in place when the manager starts.
        m_mgr.Initialize(m_key, m_queue, new NoEvents());
    }

    public void Dispose()
    {
        m_mgr.Shutdown();
        // Passing false means no error is raised if the key is already gone.
        Registry.LocalMachine.DeleteSubKeyTree(m_key, false);
    }

    static void WaitFor(Func<bool> condition)
    {
        // Polls up to 100 times at 100 ms, about 10 seconds, then asserts once more, so a timeout
        // fails the test.
        for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(100);
        Assert.True(condition());
    }

    [Fact]
    public void QueuedJobsRunOneAtATimeInTheOrderTheQueueWasRearrangedTo()
    {
        GatedJob a = new GatedJob(1, m_startOrder), b = new GatedJob(2, m_startOrder), c = new GatedJob(3, m_startOrder);
        m_queue.Enqueue(a);
        // Waiting for a to start before enqueuing b and c puts both of them in the queue behind a
        // running job.
        Assert.True(a.Started.WaitOne(10000));
        m_queue.Enqueue(b);
        m_queue.Enqueue(c);

        // Moves job 3 on server SRV to position 0, ahead of job 2; the test expects a return of 0.
        Assert.Equal(0, m_mgr.MoveQueuedParentJob("SRV", 3, 0));
        Thread.Sleep(300);
        // After the pause, b must still be queued, which shows the move started nothing while a
        // holds the only slot.
        Assert.Equal(SMJobStatus.SM_STATUS_QUEUED, b.JobData.JobStatus);

        a.Gate.Set();
        // Once a is released, c takes the freed slot instead of b, as the new order requires.
        Assert.True(c.Started.WaitOne(10000));
        Assert.Equal(SMJobStatus.SM_STATUS_SUCCEEDED, a.JobData.JobStatus);
        Assert.Equal(SMJobStatus.SM_STATUS_QUEUED, b.JobData.JobStatus);

        c.Gate.Set();
        b.Gate.Set();
        WaitFor(() => b.JobData.JobStatus == SMJobStatus.SM_STATUS_SUCCEEDED);
        // Start order 1, 3, 2 confirms that the move took effect.
        Assert.Equal(new[] { 1, 3, 2 }, m_startOrder.ToArray());
    }

    [Fact]
    public void CancelingAQueuedJobFinishesItWithoutRunningIt()
    {
        GatedJob a = new GatedJob(1, m_startOrder), b = new GatedJob(2, m_startOrder);
        m_queue.Enqueue(a);
        Assert.True(a.Started.WaitOne(10000));
        m_queue.Enqueue(b);

        m_mgr.CancelJob(2);
        // The queue must empty because of the cancel, while a is still blocked.
        WaitFor(() => m_queue.Count == 0);
        a.Gate.Set();
        WaitFor(() => a.JobData.JobStatus == SMJobStatus.SM_STATUS_SUCCEEDED);
        // The pause after a finishes gives b time to have started if it had been run, so an
        // empty-handed start list means something.
        Thread.Sleep(300);

        Assert.Equal(SMJobStatus.SM_STATUS_CANCELED, b.JobData.JobStatus);
        Assert.Equal(new[] { 1 }, m_startOrder.ToArray());
    }

    [Fact]
    public void ARestoreThatMayNotWaitIsRefusedWhileAFullBackupRunsAndThenBlocksBackups()
    {
        // The IntPtr values only serve as distinct handles, and the value 1 is passed back later
        // to complete this same backup.
        m_mgr.SetFullBackupInProgress(null, new IntPtr(1));
        // A restore with SMRESTORE_ACTION_NONE is refused with an exception while a full backup
        // runs, and no restore is recorded.
        Assert.Throws<Exception>(() => m_mgr.SetRestoreInProgress(null, new IntPtr(2), SMRestoreAction.SMRESTORE_ACTION_NONE, null));
        Assert.False(m_mgr.IsRunningRestore);

        m_mgr.SetFullBackupCompleted(new IntPtr(1));
        // After the backup completes, the same restore is accepted, and while it runs a new full
        // backup is refused in turn.
        Assert.True(m_mgr.SetRestoreInProgress(null, new IntPtr(2), SMRestoreAction.SMRESTORE_ACTION_NONE, null));
        Assert.True(m_mgr.IsRunningRestore);
        Assert.Throws<Exception>(() => m_mgr.SetFullBackupInProgress(null, new IntPtr(3)));
    }

    [Fact]
    public void AJobThatFinishesLeavesTheRunningJobOfTheSameIdFromAnotherServerRunning()
    {
        // A second key allowing two running jobs lets jobs with the same ID 1 from SRV1 and SRV2
        // run at the same time.
        string key = m_key + "-2";
        using (RegistryKey k = Registry.LocalMachine.CreateSubKey(key))
        {
            k.SetValue("MaxConcurrentRunningJobs", 2, RegistryValueKind.DWord);
        }
        JobMgr mgr = new JobMgr();
        SMJobQueue queue = new SMJobQueue(10);
        mgr.Initialize(key, queue, new NoEvents());
        try
        {
            GatedJob a = new GatedJob(1, m_startOrder, "SRV1"), b = new GatedJob(1, m_startOrder, "SRV2");
            queue.Enqueue(a);
            Assert.True(a.Started.WaitOne(10000));
            queue.Enqueue(b);
            // b starting while a is still blocked confirms that both jobs run together.
            Assert.True(b.Started.WaitOne(10000));

            b.Gate.Set();
            WaitFor(() => b.JobData.JobStatus == SMJobStatus.SM_STATUS_SUCCEEDED);
            Thread.Sleep(300);

            // The finished job is told apart by its server as well as its ID, so SRV1's job with
            // the same ID stays in the running list.
            Assert.Equal(new[] { "SRV1" }, Array.ConvertAll(mgr.GetJobs(SMJobStatus.SM_STATUS_RUNNING), j => j.ProductionSnapManagerServer));
            a.Gate.Set();
        }
        finally
        {
            // Dispose does not cover this manager and key, so they are cleaned up here.
            mgr.Shutdown();
            Registry.LocalMachine.DeleteSubKeyTree(key, false);
        }
    }
}
