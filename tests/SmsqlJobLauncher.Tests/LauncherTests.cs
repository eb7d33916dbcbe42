/*
 * Runs the built job launcher under mono as a scheduled job would, with no DISPLAY, and checks
 * that a command naming an unknown cmdlet makes it exit with -1 and log both the command line and
 * the shell's error. The snap-in's registry entry is pointed at an assembly with no cmdlet
 * beforehand, then restored or deleted, with the log folder, whatever the outcome.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management.Automation;
using Microsoft.Win32;
using Xunit;

public class LauncherTests
{
    private const string SnapInKey = @"SOFTWARE\Microsoft\PowerShell\1\PowerShellSnapIns\GaldaLor.SnapManager.SQL.PS.Admin";

    [Fact]
    public void LineWithUnknownCmdletReturnsMinusOneAndLogsItsError()
    {
        // A fresh folder each run, so the log read at the end holds only this launch's entries.
        string logDir = Path.Combine(Path.GetTempPath(), "launcher-log-" + Guid.NewGuid().ToString("N"));
        object previous;
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SnapInKey))
        {
            // Kept for the finally block; null there means the whole subkey is deleted.
            previous = key.GetValue("ModuleName");
            key.SetValue("ModuleName", PathOf(typeof(LauncherTestSnapIn)));
        }
        try
        {
            string launcher = PathOf(typeof(SMSQLJobLauncher.SmChannelHelper));
            var start = new ProcessStartInfo("mono", "\"" + launcher + "\" -PSConsoleFile \"C:\\SM\\smsqlshell.psc1\" -Command get-nosuchjob -svr 'H'")
            {
                UseShellExecute = false,
            };
            // Mono's event log is written as files under logDir, which is how the test reads what
            // the launcher logged.
            start.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + logDir;
            // A scheduled job runs with no desktop.
            start.EnvironmentVariables.Remove("DISPLAY");
            int exitCode;
            using (Process process = Process.Start(start))
            {
                // A hung launcher fails the test after a minute instead of blocking it.
                Assert.True(process.WaitForExit(60000));
                exitCode = process.ExitCode;
            }

            // On Unix only the low byte of the exit status survives.
            Assert.Equal(255, exitCode); // -1
            // Every file the log wrote, at any depth, is joined into one string to search.
            string log = string.Join("\n", Directory.GetFiles(logDir, "*", SearchOption.AllDirectories).Select(File.ReadAllText));
            Assert.Contains("-Command get-nosuchjob -svr", log);
            Assert.Contains("'get-nosuchjob' is not recognized", log);
        }
        finally
        {
            if (previous != null)
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SnapInKey))
                    key.SetValue("ModuleName", previous);
            }
            else
            {
                Registry.LocalMachine.DeleteSubKey(SnapInKey, false);
            }
            if (Directory.Exists(logDir))
                Directory.Delete(logDir, true);
        }
    }

    // The build output, not the runner's shadow copy, holds the assemblies next to each other.
    private static string PathOf(Type type)
    {
        return new Uri(type.Assembly.CodeBase).LocalPath;
    }
}

/// <summary>The snap-in the launcher loads in the test: it holds no cmdlet.</summary>
public class LauncherTestSnapIn : PSSnapIn
{
    public override string Name => "LauncherTestSnapIn";
    public override string Vendor => "tests";
    public override string Description => "A snap-in with no cmdlet.";
}
