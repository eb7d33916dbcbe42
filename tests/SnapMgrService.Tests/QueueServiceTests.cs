/*
 * Starts the queue service in-process from a registry key allowing one running job and queues
 * deferred verifications through job clients. Each verification blocks on a shared gate, so the
 * first job holds the only slot and later jobs stay queued long enough to be listed, reordered by
 * priority and canceled. Dispose opens the gate, disposes every client, stops the service and
 * deletes the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Threading;
using GaldaLor.SnapManager.SMSQLServices;
using Microsoft.Win32;
using SMFW;
using Xunit;

[Collection("SnapManager service")]
public class QueueServiceTests : IDisposable
{
    // The verification each queued job runs: it holds until the test lets it end.
    class GatedVerification : ISMSQLVerificationRunner
    {
        public readonly ManualResetEvent Gate = new ManualResetEvent(false);

        public uint RunVerification(SMSQLJob job, SMJobEx runningJob)
        {
            // The 30 second bound lets a job end even if no test sets the gate.
            Gate.WaitOne(30000);
            return 0;
        }
    }

    /// <summary>
    /// A fresh subkey per test, so no test sees another's settings.
    /// </summary>
    readonly string m_key = @"SOFTWARE\SnapMgrService.Tests\" + Guid.NewGuid().ToString("N");
    readonly GatedVerification m_verification = new GatedVerification();
    readonly SMSQLQueueService m_service;
    // A duplex channel left open keeps polling after its test, and Mono then cannot unload the
    // tests' domain: every client is closed when its test ends.
    readonly List<SmSqlJobClient> m_clients = new List<SmSqlJobClient>();

    public QueueServiceTests()
    {
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(m_key))
        {
            key.SetValue("MaxConcurrentRunningJobs", 1, RegistryValueKind.DWord);
        }
        // Assigned before the service is built, so its jobs use the gated runner.
        SMSQLQueueService.VerificationRunner = m_verification;
        m_service = new SMSQLQueueService(m_key);
        m_service.OnStart();
    }

    public void Dispose()
    {
        // Opening the gate first lets a blocked verification return so the service can stop.
        m_verification.Gate.Set();
        m_clients.ForEach(client => client.Dispose());
        m_service.OnStop();
        Registry.LocalMachine.DeleteSubKeyTree(m_key, false);
    }

    SmSqlJobClient Client()
    {
        SmSqlJobClient client = new SmSqlJobClient();
        m_clients.Add(client);
        client.Connect("localhost");
        return client;
    }

    SmSqlJobClient Queue()
    {
        SmSqlJobClient client = Client();
        client.RunDeferredVerification("SQLSRV", new SmSqlBackupIn());
        return client;
    }

    static SMJobDetailedStatusData Listed(SmSqlJobClient client, int jobID)
    {
        return client.QueueService.GetAllJobsDetailedStatus(false).Single(j => j.JobID == jobID);
    }

    [Fact]
    public void QueuedVerificationsAreListedMovedAndCanceledThroughTheJobClient()
    {
        SmSqlJobClient running = Queue();
        // The first job must hold the single slot before the next two are queued, or they would
        // not both stay queued.
        Assert.True(running.WaitToExecute(10000));
        SmSqlJobClient first = Queue(), second = Queue();
        int firstID = first.Job.JobID, secondID = second.Job.JobID;

        SMJobDetailedStatusData listed = Listed(first, firstID);
        Assert.Equal(SMJobStatus.SM_STATUS_QUEUED, listed.JobStatus);
        Assert.Equal(0, listed.Priority);
        Assert.NotNull(first.GetDetailedQueuedJobStatus());

        // Moving the second job to priority 0 pushes the first one to 1, as the next asserts show.
        Assert.Equal(0, second.QueueService.MoveQueuedParentJob(Dns.GetHostName(), secondID, 0));
        Assert.Equal(0, Listed(first, secondID).Priority);
        Assert.Equal(1, Listed(first, firstID).Priority);

        first.CancelJob();
        Assert.True(first.WaitToComplete(10000));
        Assert.Equal(SMJobStatus.SM_STATUS_CANCELED, first.Job.JobStatus);
        // Read through another client, so the cancel is shown by the service and not only by the
        // first client's own job.
        Assert.Equal(SMJobStatus.SM_STATUS_CANCELED, second.QueueService.GetJobStatus(Dns.GetHostName(), firstID));

        // Ends the running job, which frees the slot for the second.
        m_verification.Gate.Set();
        Assert.True(second.WaitToComplete(10000));
        Assert.Equal(SMJobStatus.SM_STATUS_SUCCEEDED, second.Job.JobStatus);
    }

    [Fact]
    public void AJobIDTheQueueDoesNotHoldGivesTheQueuesFault()
    {
        SmSqlJobClient client = Client();

        FaultException<SMQueueServiceException> fault = Assert.Throws<FaultException<SMQueueServiceException>>(
            () => client.QueueService.GetJobStatus(Dns.GetHostName(), 987654));
        Assert.Equal(987654, fault.Detail.JobID);
    }
}
