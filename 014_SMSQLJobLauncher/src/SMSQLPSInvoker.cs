using System;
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
    }


}
