/*
 * Tests the PowerShell snap-in's commands and helpers. One test loads the snap-in into a runspace
 * and runs delete-backup with required arguments missing. Others check that the database list
 * parser reads groups of instance, count and names, and that backup jobs turn back into command
 * lines. Config export is checked to leave an existing control file alone when its input is
 * refused, and the database display status is checked for VMDK and virtual disks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLPSSnapIn;
using Xunit;

public class SnapInTests
{
    [Fact]
    public void DeleteBackupWithoutInstanceDatabaseAndBackupIsRefused()
    {
        RunspaceConfiguration config = RunspaceConfiguration.Create();
        // The snap-in is registered from the assembly that holds SMSQLPSDelBk; the warning it
        // returns is not checked.
        config.AddPSSnapIn(typeof(SMSQLPSDelBk).Assembly.Location, out PSSnapInException warning);
        Runspace runspace = RunspaceFactory.CreateRunspace(config);
        runspace.Open();

        // Only -svr is given, so the error must name each of the three missing parameters.
        RuntimeException ex = Assert.ThrowsAny<RuntimeException>(() => new RunspaceInvoke(runspace).Invoke("delete-backup -svr 'H'"));

        Assert.Contains("ServerInstance", ex.Message);
        Assert.Contains("Database", ex.Message);
        Assert.Contains("Backup", ex.Message);
    }

    [Fact]
    public void DatabaseListIsReadAsInstanceCountAndNames()
    {
        var info = new SMPSDatabaseInfo();

        Assert.True(info.Initialize(new[] { @"H\I", "2", "db1", "db2", "J", "0" }, new SMSQLBackup(), -1));

        Assert.Equal(new[] { @"H\I:db1", @"H\I:db2" }, info.dbInfo.ConvertAll(d => d.strInstance + ":" + d.strDatabase));
        Assert.Equal(new[] { "J" }, info.instances);
    }

    [Fact]
    public void DatabaseListWithTooFewNamesForItsCountIsRejected()
    {
        var info = new SMPSDatabaseInfo();

        // The count is 3 but only two names follow, so parsing fails.
        Assert.False(info.Initialize(new[] { "H", "3", "db1", "db2" }, new SMSQLBackup(), -1));
    }

    [Fact]
    public void BackupJobLineListsDatabasesPerInstanceAndRetention()
    {
        var job = new SMSQLBackup();
        job.m_PSBkupData.m_bNTAuth = true;
        job.Server = "H";
        job.dbInstInfo = new SMPSDatabaseInfo();
        job.dbInstInfo.instances = new List<string> { @"H\I" };
        job.dbInstInfo.dbInfo = new List<SMPSDatabase>
        {
            new SMPSDatabase { strInstance = @"H\I", strDatabase = "db1" },
            new SMPSDatabase { strInstance = @"H\I", strDatabase = "db2" },
        };
        job.RetainBackups = 7;
        job.ManagementGroup = "standard";

        string line = job.ConvertToString();

        // The expected text is matched exactly, including an en dash before svr, an ASCII hyphen
        // before d and two spaces after -d. The database list uses the same instance, count and
        // names form that Initialize reads.
        Assert.StartsWith("new-backup –svr 'H' -d  'H\\I', '2', 'db1', 'db2'", line);
        Assert.Contains(" -RetainBackups 7", line);
        Assert.Contains(" –mgmt standard", line);
    }

    [Fact]
    public void BackupJobLineNamesThePreCommandErrorHandling()
    {
        var job = new SMSQLBackup();
        job.Server = "H";
        job.PreCommand = true;
        job.PreCommandHost = "H";
        job.PreCommandPath = @"C:\pre.cmd";
        job.PreCommandErrors = new[] { EnumHandleCmdError.ContinueOnError };

        // Cuts out the quoted value after -precmderrors and parses it with Enum.Parse, so the line
        // must carry a value that maps back to ContinueOnError.
        string value = job.ConvertToString().Split(new[] { " -precmderrors '" }, StringSplitOptions.None)[1].Split('\'')[0];
        Assert.Equal(EnumHandleCmdError.ContinueOnError, (EnumHandleCmdError)Enum.Parse(typeof(EnumHandleCmdError), value));
    }

    [Fact]
    public void ExportConfigKeepsTheExistingControlFileWhenItsInputIsRefused()
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
        File.WriteAllText(file, "<old/>");
        var export = new SMSQLConfigExport { Server = "H", ControlFilePath = file, Section = new[] { "nosuchsection" } };

        Assert.False(export.ValidateInput(out List<string> log));

        // The control file must still hold its old content after the input is refused.
        Assert.Equal("<old/>", File.ReadAllText(file));
        File.Delete(file);
    }

    [Fact]
    public void ADatabaseOnAVmdkDiskOrAVirtualDiskIsShownWithItsOwnDiskType()
    {
        // Both disk types go through the same setup, and each is expected to show its own prefix.
        foreach (EnumLunType type in new[] { EnumLunType.LSU_VMDK, EnumLunType.LSU_VIRTUAL_DISK })
        {
            // One volume of the given LUN type, with all files on one disk and a single file on
            // disk F, gives a database that lives entirely on F.
            SmSqlDatabase db = new SmSqlDatabase { wszDbName = "SalesDB", bSameDisk_AllFiles = true, cVolume = 1,
                pVolume = new[] { new SmVolumeInfo { eLunType = type } },
                pFileGroup = new[] { new SmSqlFileGroup { pDbFile = new[] { new SmSqlDbLogFile { wszDBDisk = "F" } } } } };

            SMSQLClientCommon.SmSqlBackupProviderCommon.GetDatabaseDisplayStatus(new SmSqlDatabases(), db, out bool bad, out string status);

            Assert.False(bad);
            // A VMDK disk shows as "VMDK F:" and a virtual disk as "VLD F:", with bad left false
            // in both cases.
            Assert.Equal(type == EnumLunType.LSU_VMDK ? "VMDK F:" : "VLD F:", status);
        }
    }
}
