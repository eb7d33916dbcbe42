using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

namespace SMSQLJobLauncher
{
    using SMSQLClientCommon;
    /// <summary>
    /// Holds one runspace and its invoker for the whole job; Main does not dispose them.
    /// </summary>
    internal class SMSQLPSInvoker
    {
        private RunspaceConfiguration m_RunSpaceConfig;
        private Runspace m_RunSpace;
        private RunspaceInvoke m_RSInvoker;

        public SMSQLPSInvoker()
        {
            return;
        }
        /*                  ***********************
         * The function will initialize the snapmanager powershell snap-in strSnapIn
         *      strSnapIn is the Shell name 
         */
        public bool InitializeMonadRunSpace(string strSnapIn)
        {
            try
            {
                // The runspace is built only once, so a later call returns true without loading a
                // different snap-in.
                if (this.m_RSInvoker == null)
                {
                    this.m_RunSpaceConfig = RunspaceConfiguration.Create();
                    PSSnapInException seException;
                    // A snap-in load problem is reported through seException, which is not checked
                    // here; only a thrown exception makes this method return false.
                    this.m_RunSpaceConfig.AddPSSnapIn(strSnapIn, out seException);
                    this.m_RunSpace = RunspaceFactory.CreateRunspace(this.m_RunSpaceConfig);
                    this.m_RunSpace.Open();
                    this.m_RSInvoker = new RunspaceInvoke(this.m_RunSpace);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /*                  ***********************
         * The function runs the cmdlet line strCmd in the runspace opened by InitializeMonadRunSpace
         *      cmdRes gets the objects the cmdlet wrote, strErr the text of the errors it wrote
         *      a line given as  -PSConsoleFile "..." -Command <line>  runs only its <line>
         */
        public bool InvokeMonadCmdlet(string strCmd, ref Collection<PSObject> cmdRes, ref string strErr)
        {
            const string COMMAND_MARKER = "-Command ";
            int iCmd = strCmd.IndexOf(COMMAND_MARKER, StringComparison.OrdinalIgnoreCase);
            if (strCmd.TrimStart().StartsWith("-PSConsoleFile", StringComparison.OrdinalIgnoreCase) && iCmd != -1)
            {
                strCmd = strCmd.Substring(iCmd + COMMAND_MARKER.Length).Trim();
                // A line given as one quoted argument runs without its quotes, as with powershell.exe.
                if (strCmd.Length > 1 && strCmd[0] == '"' && strCmd[strCmd.Length - 1] == '"')
                {
                    strCmd = strCmd.Substring(1, strCmd.Length - 2);
                }
            }
            IList errors;
            // A terminating error (an unknown cmdlet, a failed connection) is thrown to the caller.
            cmdRes = this.m_RSInvoker.Invoke(strCmd, null, out errors);
            if (errors != null && errors.Count > 0)
            {
                foreach (object error in errors)
                {
                    strErr += error.ToString() + Environment.NewLine;
                }
                return false;
            }
            return true;
        }
    }


}
