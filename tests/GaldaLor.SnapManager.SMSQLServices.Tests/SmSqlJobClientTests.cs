/*
 * Tells a new job client that its job is running, then that it failed, and checks that
 * WaitToExecute(0) holds after the first report but WaitToComplete(0) holds only after the second.
 */
using GaldaLor.SnapManager.SMSQLServices;
using SMFW;
using Xunit;

public class SmSqlJobClientTests
{
    [Fact]
    public void AJobThatFailsOnTheServerEndsTheClientsWait()
    {
        SmSqlJobClient client = new SmSqlJobClient();
        client.OnNewJob(new SMSQLJob());

        client.OnJobStatusChanged(SMJobStatus.SM_STATUS_RUNNING);
        Assert.True(client.WaitToExecute(0));
        Assert.False(client.WaitToComplete(0));

        // The service reports a failed job as SM_STATUS_FAILED.
        client.OnJobStatusChanged(SMJobStatus.SM_STATUS_FAILED);
        Assert.True(client.WaitToComplete(0));
    }
}
