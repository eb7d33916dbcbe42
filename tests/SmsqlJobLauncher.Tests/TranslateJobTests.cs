/*
 * Checks that SMSQLTranslateJob turns an old job's split command line into one cmdlet line:
 * new-backup by default, verify-backup when -M is given, with -D becoming -RetainBackups and the
 * schedule switch the –mgmt value.
 */
using SMSQLUpgradeJobs;
using Xunit;

public class TranslateJobTests
{
    [Fact]
    public void OldBackupJobLineBecomesNewBackupLine()
    {
        string[] oldJob = { @"C:\SM\SmSqlJob.exe", "-H", "HOST", "-S", @"HOST\INST", "-C", "2", "db1", "db2", "-D", "3", "-DAILY" };

        string line = new SMSQLTranslateJob(oldJob).Translate();

        // The prefix has en dashes before svr and two spaces after -d, so it must match exactly.
        Assert.StartsWith(@"new-backup –svr 'HOST' -d  'HOST\INST', '2', 'db1', 'db2'", line);
        Assert.Contains(" -RetainBackups 3", line);
        Assert.Contains(" –mgmt daily", line);
    }

    [Fact]
    public void OldJobWithVerifyCountBecomesVerifyBackupLine()
    {
        string[] oldJob = { @"C:\SM\SmSqlJob.exe", "-H", "HOST", "-S", "HOST", "-C", "1", "db1", "-M", "2", "-ALL" };

        string line = new SMSQLTranslateJob(oldJob).Translate();

        Assert.StartsWith("verify-backup", line);
        Assert.Contains("'HOST', '1', 'db1'", line);
        Assert.Contains(" –mgmt all", line);
    }

    [Fact]
    public void SwitchAfterVerifyLoginWithoutPasswordIsRead()
    {
        // -I takes a login with no password after it; the switches that follow must still be read.
        string[] oldJob = { @"C:\SM\SmSqlJob.exe", "-H", "HOST", "-I", "sa", "-S", "HOST", "-C", "1", "db1", "-D", "3" };

        string line = new SMSQLTranslateJob(oldJob).Translate();

        Assert.Contains("'HOST', '1', 'db1'", line);
        Assert.Contains(" -RetainBackups 3", line);
    }
}
