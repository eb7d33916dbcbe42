using System;
using System.Diagnostics;
using System.IO;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>The commands run before and after an operation, on this host.</summary>
    public partial class SMSQLService
    {
        /// <summary>The command must be a program on this host.</summary>
        public void VerifyRunCmd(string wszRunCmdHost, string wszCmdPath, string wszCmdArgs)
        {
            string program = SMSQLPaths.Resolve(wszCmdPath);
            if (program == null || !File.Exists(program))
            {
                throw SmFault(E_FAIL, String.Format("The command {0} does not exist on {1}.", wszCmdPath, Environment.MachineName));
            }
        }

        /// <summary>
        /// Runs the command with its arguments (the parsed ones when given) and sends its output to
        /// the client. A failing command fails the call unless its errors are to be ignored.
        /// </summary>
        public void RunCmd(bool bPreCmd, string wszRunCmdPath, string wszRunCmdArgs, string wszRunCmdArgsParsed, string wszTimeStamp, string wszBackupServer, EnumHandleCmdError eHandleErrors)
        {
            VerifyRunCmd(wszBackupServer, wszRunCmdPath, wszRunCmdArgs);
            ProcessStartInfo start = new ProcessStartInfo(SMSQLPaths.Resolve(wszRunCmdPath), String.IsNullOrEmpty(wszRunCmdArgsParsed) ? wszRunCmdArgs : wszRunCmdArgsParsed);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            NotifyClient(String.Format("Running {0} command: {1} {2}", bPreCmd ? "pre" : "post", start.FileName, start.Arguments), 0, 0);
            int exitCode;
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                exitCode = process.ExitCode;
                if (output.Length > 0)
                {
                    NotifyClient(output, 0, 0);
                }
            }
            if (exitCode != 0)
            {
                string message = String.Format("The command {0} ended with exit code {1}.", wszRunCmdPath, exitCode);
                if ((eHandleErrors & EnumHandleCmdError.ContinueOnError) == 0)
                {
                    throw SmFault(E_FAIL, message);
                }
                NotifyClient(message, unchecked((int)E_FAIL), 0);
            }
        }
    }
}
