/*
 * Controls a SQL Server or SQL Server Agent Windows service through SMO's WMI layer. It locates a
 * Service object via ManagedComputer, then starts, stops, polls and reports its state, and edits
 * its startup parameters, sending progress text through NotifyClientEvent. The fields
 * m_pMgrComputer, m_pService and m_strServer cache the last located service.
 * WaitForSQLServerStart, IsSQLServerRunning and the startup-parameter methods act only on that
 * cached service, so GetSQLServerService or GetSQLAgentJobService must succeed first. The wait
 * loops poll the optional cancellation delegate and throw an Exception as soon as it returns true.
 */
using System;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Wmi;
using Microsoft.SqlServer.Management.Common;

namespace SmSqlSMO
{  
    public class CSmSqlSMOService : CSmSqlSMODb
    {
        /// <summary>
        /// Last service located by GetSQLServerService or GetSQLAgentJobService; either the engine
        /// or the Agent service, whichever was looked up most recently.
        /// </summary>
        protected Service m_pService;
        /// <summary>
        /// WMI entry point for one host; it is replaced whenever a lookup targets a host whose name
        /// differs case-insensitively.
        /// </summary>
        protected ManagedComputer m_pMgrComputer;
        /// <summary>
        /// Server name that produced m_pService; methods taking a server name reuse m_pService only
        /// when their name matches this one case-insensitively.
        /// </summary>
        protected string m_strServer;
        /// <summary>
        /// Same as the parameterless constructor, but also stores the login timeout in the
        /// base-class field m_dwSQLLogInTimeout.
        /// </summary>
        public CSmSqlSMOService(int dwLogInTimeout)
        {
            try
            {
                m_pMgrComputer = null;
                m_pService = null;
                m_strServer = null;

                m_dwSQLLogInTimeout = dwLogInTimeout;
            }
            catch
            {
                Dispose();
                throw;
            }
        }
        public CSmSqlSMOService()
        {
            try
            {
                m_pMgrComputer = null;
                m_pService = null;
                m_strServer = null;
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        private void ReleaseResources()
        {
        }

        /// <summary>
        /// Makes up to three attempts to locate the service and call Start, sleeping 3 s before
        /// each, and swallows every error. It then polls for Running and, if needed, issues one
        /// more Start or Resume and polls again. Returns true only when a poll saw Running;
        /// cancellation is caught by the outer handler and yields false.
        /// </summary>
        public bool ReStartSQLServer(string strServer, bool bAgentJob)
        {
            int i;
            Service pService = null;
            bool bStartupFailed = false;
            bool bRunning = false;

            try
            {
                // The service is looked up again on a later attempt only while pService is still
                // null, so a failed Start is retried on the same object.
                for (i = 0; i < 3; i++)
                {
                    try
                    {
                        if (pService == null)
                            GetSQLServerService(strServer, ref pService, bAgentJob);

                        Thread.Sleep(3000);

                        if (pService != null)
                        {
                            pService.Start();
                            Thread.Sleep(3000);
                            // Set once Start returned without throwing; if no attempt reaches this
                            // point the client is told the start failed, but polling still runs
                            // when a service was found.
                            bStartupFailed = true;
                            break;
                        }
                    }
                    catch (SmoException)
                    {
                    }
                    catch (Exception)
                    {
                    }
                }

                if (!bStartupFailed)
                    NotifyClientEvent("Failed to start SQL Server.");

                if (pService != null)
                {
                    // Refresh reloads the WMI properties, so ServiceState reflects the live
                    // service rather than the value read when the object was fetched.
                    Thread.Sleep(9000);
                    pService.Refresh();

                    // Up to 20 checks 7 s apart, about 140 s after the initial 9 s wait, before
                    // the second start attempt.
                    for (i = 0; i < 20; i++)
                    {
                        if (IsUserCancelled())
                            throw new Exception("User cancelled the operation.");

                        if (pService.ServiceState == ServiceState.Running)
                        {
                            bRunning = true;
                            break;
                        }

                        Thread.Sleep(7000);

                        NotifyClientEvent("Waiting for server to start...");

                        pService.Refresh();
                    }

                    pService.Refresh();

                    if (pService.ServiceState != ServiceState.Running)
                    {
                        NotifyClientEvent("Server is not running, re-trying...");

                        Thread.Sleep(3000);
                        // A paused service does not leave Paused on Start, so it is resumed
                        // instead.
                        if (pService.ServiceState == ServiceState.Paused)
                            pService.Resume();
                        else
                            pService.Start();

                        Thread.Sleep(3000);
                        pService.Refresh();

                        for (i = 0; i < 20; i++)
                        {
                            if (IsUserCancelled())
                                throw new Exception("User cancelled.");

                            if (pService.ServiceState == ServiceState.Running)
                            {
                                bRunning = true;
                                break;
                            }

                            Thread.Sleep(7000);

                            NotifyClientEvent("Waiting for server to start...");

                            pService.Refresh();
                        }

                        pService.Refresh();

                        if (pService.ServiceState != ServiceState.Running)
                            NotifyClientEvent("WARNING: SQL Server is not running after long waiting.");
                    }
                }
            }
            catch (SmoException)
            {
            }
            catch (Exception)
            {
            }
            return bRunning;
        }
        /// <summary>
        /// Only issues the stop request; it does not wait for Stopped, which
        /// WaitForSQLServerShutdown does. Returns true when Stop was called without throwing or the
        /// service was already Stopped. When the lookup yields no service, the attempt is skipped,
        /// so three failed lookups return false.
        /// </summary>
        public bool ShutDownSQLServer(string strServer, bool bAgentJob)
        {
            int i;
            Service pService = null;
            bool bShutdown = false;

            for (i = 0; i < 3; i++)
            {
                try
                {
                    if (pService == null)
                    {
                        GetSQLServerService(strServer, ref pService, bAgentJob);
                        if (pService == null)
                            continue;
                    }

                    pService.Refresh();

                    if (pService.ServiceState != ServiceState.Stopped)
                    {
                        if (bAgentJob)
                            NotifyClientEvent("Stopping SQL Server Agent...");
                        else
                            NotifyClientEvent("Stopping SQL Server...");

                        pService.Stop();

                        Thread.Sleep(3000);

                        bShutdown = true;
                    }
                    else
                    {
                        bShutdown = true;
                    }
                    // Leaving after the first attempt that got this far; exceptions skip the break
                    // and cause a retry with the already located service.
                    break;
                }
                catch (SmoException)
                {
                }
                catch (Exception)
                {
                }
            }
            return bShutdown;
        }
        /// <summary>
        /// Reuses the cached service when the server name matches, regardless of bAgentJob,
        /// otherwise looks it up. Polls up to 60 times, about 3 s each (roughly three minutes), and
        /// reports the result both through bShutdown and the return value. Cancellation is not
        /// caught here and reaches the caller.
        /// </summary>
        public bool WaitForSQLServerShutdown(string strServer, ref bool bShutdown, bool bAgentJob)
        {
            Service pService;
            int cnt;
            bShutdown = false;

            pService = m_pService;
            if (pService == null || m_strServer == null || String.Compare(m_strServer, strServer, true) != 0)
                GetSQLServerService(strServer, ref pService, bAgentJob);

            if (pService == null)
            {
                if (bAgentJob)
                    NotifyClientEvent("Unable to get SQL Server Agent service from WMI.");
                else
                NotifyClientEvent("Unable to get SQL Server service from WMI.");
                return false;
            }

            cnt = 0;

            if (bAgentJob)
                NotifyClientEvent("\nWaiting for SQL Server Agent to shutdown...");
            else
                NotifyClientEvent("\nWaiting for SQL Server to shutdown...");

            do
            {
                cnt++;
                if (IsUserCancelled())
                {
                    throw new Exception("User cancelled the operation.");
                }

                pService.Refresh();

                // A Stopped state is confirmed by a second read 7 s later; if the service has left
                // Stopped by then, polling continues and that pass still counts toward the 60.
                if (pService.ServiceState == ServiceState.Stopped)
                {
                    Thread.Sleep(4000);
                    if (bAgentJob)
                        NotifyClientEvent("SQL Server Agent was stopped.\n");
                    else
                        NotifyClientEvent("SQL Server was stopped.\n");

                    Thread.Sleep(3000);

                    pService.Refresh();
                    if (pService.ServiceState == ServiceState.Stopped)
                    {
                        bShutdown = true;
                        break;
                    }

                    if (bAgentJob)
                        NotifyClientEvent("Re-confirming SQL Server Agent was stopped...");
                    else
                        NotifyClientEvent("Re-confirming SQL Server was stopped...");

                    Thread.Sleep(3000);
                    continue;
                }

                Thread.Sleep(3000);
                // cnt - cnt/5*5 is the remainder of cnt divided by 5, so the message shows every
                // fifth pass: cnt 10 gives 10 - 2*5 = 0 and prints, cnt 7 gives 7 - 5 = 2 and
                // stays silent.
                if (cnt - cnt / 5 * 5 == 0)
                    NotifyClientEvent("Waiting for shutdown...");
            } while (cnt < 60);//3 minutes

            return bShutdown;
        }
        /// <summary>
        /// Uses only the cached m_pService. The return value means the service was available;
        /// whether it reached Running comes back through bRunning. Up to 20 checks 7 s apart after
        /// a 3 s pause.
        /// </summary>
        public bool WaitForSQLServerStart(ref bool bRunning)
        {
            int i;

            bRunning = false;
            if (m_pService == null)
            {
                NotifyClientEvent("Unable to get SQL Server service from WMI.");
                return false;
            }

            Thread.Sleep(3000);

            i = 0;
            do
            {
                i++;
                if (IsUserCancelled())
                {
                    throw new Exception("User cancelled the operation.");
                }

                m_pService.Refresh();

                if (m_pService.ServiceState == ServiceState.Running)
                    break;

                Thread.Sleep(7000);

                NotifyClientEvent("Waiting for SQLServer to start...");
            } while (i < 20);

            // No extra Refresh here, so this reads the state from the last Refresh inside the
            // loop.
            if (m_pService.ServiceState == ServiceState.Running)
                bRunning = true;

            return true;
        }
        /// <summary>
        /// Prints one message for the current state; a state outside the listed cases prints
        /// nothing.
        /// </summary>
        public void DisplaySQLServerStatus(string strServer, bool bAgentJob)
        {
            Service pService;

            pService = m_pService;
            if (pService == null || m_strServer == null || String.Compare(m_strServer, strServer, true) != 0)
                GetSQLServerService(strServer, ref pService, bAgentJob);

            if (pService == null)
            {
                NotifyClientEvent("Unable to get SQL Server service from WMI.");
                return;
            }

            pService.Refresh();

            switch (pService.ServiceState)
            {
                case ServiceState.Stopped:
                    NotifyClientEvent("Service is stopped.");
                    break;
                case ServiceState.StartPending:
                    NotifyClientEvent("Service is start pending.");
                    break;
                case ServiceState.StopPending:
                    NotifyClientEvent("Service is stop pending.");
                    break;
                case ServiceState.Running:
                    NotifyClientEvent("Service is running.");
                    break;
                case ServiceState.ContinuePending:
                    NotifyClientEvent("Service is continuing pending.");
                    break;
                case ServiceState.PausePending:
                    NotifyClientEvent("Service is pause pending.");
                    break;
                case ServiceState.Paused:
                    NotifyClientEvent("Service is paused.");
                    break;
                case ServiceState.Unknown:
                    NotifyClientEvent("Service state is unkown.");
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Appends the parameter when it is not already present as a case-insensitive substring,
        /// inserting a ";" separator unless the existing string already ends with one. Example:
        /// "-dmaster.mdf;-elog" plus "-m" becomes "-dmaster.mdf;-elog;-m". Returns false only when
        /// no service is cached; errors are reported and still yield true.
        /// </summary>
        public bool ChangeServerStartupParameter(string strStartParm)
        {
            string strParm;
            int nLen;

            if (m_pService == null)
            {
                NotifyClientEvent("Invalid SMO WMI service pointer");
                return false;
            }

            try
            {
                strParm = m_pService.StartupParameters;
                if (strParm.IndexOf(strStartParm, StringComparison.OrdinalIgnoreCase) == -1)
                {
                    nLen = m_pService.StartupParameters.Length;
                    if (m_pService.StartupParameters.Substring(nLen - 1, 1) == ";")
                        m_pService.StartupParameters = strParm + strStartParm;
                    else
                        m_pService.StartupParameters = strParm + ";" + strStartParm;

                    // Alter writes the new parameters to the service configuration; SQL Server
                    // reads them at its next start, so a restart is needed for them to apply.
                    m_pService.Alter();
                }
                else
                    NotifyClientEvent("SQL Server is in " + strStartParm + " mode.");
            }
            catch (SmoException E)
            {
                DisplayErrorMessage(E);
            }
            catch (Exception E)
            {
                DisplayErrorMessage(E);
            }
            return true;
        }
        /// <summary>
        /// Replace removes every occurrence of the text but leaves surrounding separators, so
        /// removing "-m" from "-elog;-m" leaves "-elog;", and a later ChangeServerStartupParameter
        /// then appends without adding another ";". Returns true only when Alter ran.
        /// </summary>
        public bool RemoveServerStartupParameter(string strStartParm)
        {
            string strParm;

            if (m_pService == null)
            {
                NotifyClientEvent("Invalid SMO WMI service pointer");
                return false;
            }

            try
            {
                strParm = m_pService.StartupParameters;
                if (strParm.IndexOf(strStartParm, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    string strInst = strParm.Replace(strStartParm, "");
                    m_pService.StartupParameters = strInst;
                    m_pService.Alter();
                    return true;
                }
                else
                NotifyClientEvent("Unable to find the parameters: " + strStartParm, true);
            }
            catch (SmoException E)
            {
                DisplayErrorMessage(E);
            }
            catch (Exception E)
            {
                DisplayErrorMessage(E);
            }
            return false;
        }
        /// <summary>
        /// The match is a case-insensitive substring test, so "-m" is also found inside "-mSQLCMD";
        /// errors are reported and give false.
        /// </summary>
        public bool FindServerStartupParameter(string strStartParm)
        {
            string strParm;

            if (m_pService == null)
            {
                NotifyClientEvent("Invalid SMO WMI service pointer");
                return false;
            }

            try
            {
                strParm = m_pService.StartupParameters;
                if (strParm.IndexOf(strStartParm, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    return true;
                }
            }
            catch (SmoException E)
            {
                DisplayErrorMessage(E);
            }
            catch (Exception E)
            {
                DisplayErrorMessage(E);
            }
            return false;
        }
        public bool IsAgentJobServiceRunning(string strServer, ref bool bRunning)
        {
            return false;
        }
        /// <summary>
        /// Refresh first, since the SMO object keeps the state from its last read.
        /// </summary>
        public bool IsSQLServerRunning()
        {
            if (m_pService == null)
            {
                return true;//We use named pipe anyway
            }

            m_pService.Refresh();

            return (m_pService.ServiceState == ServiceState.Running);
        }
        /// <summary>
        /// On success nState receives the integer value of the SMO ServiceState enum; on failure it
        /// is left unchanged.
        /// </summary>
        public bool GetSQLServerStatus(string strServer, ref int nState, bool bAgentJob)
        {
            Service pService;

            pService = m_pService;
            if (pService == null || m_strServer == null || String.Compare(m_strServer, strServer, true) != 0)
                GetSQLServerService(strServer, ref pService, bAgentJob);

            if (pService == null)
            {
                NotifyClientEvent("Unable to get SQL Server service from WMI.");
                return false;
            }

            pService.Refresh();
            nState = (int)pService.ServiceState;

            return true;
        }
        /// <summary>
        /// Starts from the default service name "MSSQLSERVER", which GetSQLServiceName may replace
        /// while it also fills strInst with the host used for ManagedComputer. On success the
        /// service and server name are cached. True is also returned after a caught exception or
        /// when Services is null, so callers in this class test pService rather than the return
        /// value.
        /// </summary>
        protected bool GetSQLServerService(string strServer, ref Service pService, bool bAgentJob)
        {
            string strServiceName = null;

            if (strServer == null)
                return false;

            try
            {
                String strInst = null;

                strServiceName = "MSSQLSERVER";
                GetSQLServiceName(strServer, ref strServiceName, ref strInst, bAgentJob);

                // The managed computer is reused only for the same host; a call for a different
                // host creates a new one.
                if (m_pMgrComputer == null || String.Compare(m_pMgrComputer.Name, strInst, true) != 0)
                    m_pMgrComputer = new ManagedComputer(strInst);

                if (m_pMgrComputer.Services != null)
                {
                    Service pTempService;
                    pTempService = m_pMgrComputer.Services[strServiceName];
                    // Assigned before the null test, so a name that is not found also sets the
                    // caller's variable to null.
                    pService = pTempService;
                    if (pTempService != null)
                    {
                        m_strServer = strServer;
                        m_pService = pService;
                        return true;
                    }

                    NotifyClientEvent("Unable to find the SQL Server service instance: " + strServiceName);
                    return false;
                }
            }
            catch (Exception E)
            {
                DisplayErrorMessage(E, true);
            }

            return true;
        }
        /// <summary>
        /// Passes a copy of the cached service; a successful lookup updates m_pService through the
        /// protected overload, so the result is read from there.
        /// </summary>
        public bool GetSQLServerService(string strServer, bool bAgentJob)
        {
            Service pService = m_pService;
            return GetSQLServerService(strServer, ref pService, bAgentJob);
        }
        /// <summary>
        /// Maps the instance to its Agent service name: "SQLSERVERAGENT" for the default instance,
        /// "SQLAgent$" plus the instance name otherwise, e.g. instance "SALES" gives
        /// "SQLAgent$SALES". Unlike GetSQLServerService there is no try/catch, so WMI errors
        /// propagate to the caller.
        /// </summary>
        public bool GetSQLAgentJobService(string strServer)
        {
            String strInst = null;
            String strName = null;
            ManagedComputer pMgrComputer;
            Service pService;
            String strComputerName = null;

            if (strServer == null)
                return false;

            bool bDefaultInstance = true;

            strName = null;
            strComputerName = null;
            GetSQLServerInstance(strServer, ref strName, ref strComputerName, ref bDefaultInstance);

            pMgrComputer = m_pMgrComputer;
            if (pMgrComputer == null || String.Compare(pMgrComputer.Name, strComputerName, true) != 0)
            {
                pMgrComputer = new ManagedComputer(strComputerName);
                m_pMgrComputer = pMgrComputer;
            }

            strInst = "SQLSERVERAGENT";
            if (!bDefaultInstance && strName != null)
                strInst = "SQLAgent$" + strName;

            pService = pMgrComputer.Services[strInst];
            if (pService != null)
            {
                m_strServer = strServer;
                m_pService = pService;
                return true;
            }
            else
                NotifyClientEvent("Unable to find the SQL Agent Job service instance: " + strInst);

            return false;
        }
        /// <summary>
        /// Turns a service name into a connectable instance name: "MSSQLSERVER" on host "DB01"
        /// gives "DB01", and "MSSQL$SALES" gives "DB01\SALES". The prefix test ignores case, but
        /// the instance part keeps its original casing. A bare "MSSQL$" or any other name returns
        /// false and leaves strInst unchanged.
        /// </summary>
        public bool GetFullSQLInstNameFromServiceName(string strServiceName, string strHost, ref string strInst)
        {
            if (strServiceName == null || strHost == null)
                return false;

            if (String.Compare(strServiceName, "MSSQLSERVER", true) == 0)
            {
                strInst = strHost;
                return true;
            }

            if (strServiceName.ToUpper().IndexOf("MSSQL$") == 0)
            {
                String strTheInst;
                String strTheService = "MSSQL$";
                if (strServiceName.Length > strTheService.Length)
                {
                    strTheInst = strServiceName.Substring(strTheService.Length);
                    strInst = strHost + @"\" + strTheInst;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// With no delegate set, operations cannot be cancelled and the wait loops run to their
        /// limits.
        /// </summary>
        protected bool IsUserCancelled()
        {
            if (m_pUserCancelledDelegate2 != null)
                return m_pUserCancelledDelegate2();
            else
                return false;
        }
        /// <summary>
        /// Public property giving access to the private delegate field declared at the end of the
        /// class.
        /// </summary>
        public IsUserCancelledDelegate m_pUserCancelledDelegate
        {
            get
            {
                return m_pUserCancelledDelegate2;
            }
            set
            {
                m_pUserCancelledDelegate2 = value;
            }
        }
        /// <summary>
        /// ReleaseResources has no body, so the only work is the base disposal, which the finally
        /// block runs even if ReleaseResources throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                try
                {
                    ReleaseResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            else
                base.Dispose(false);
        }

        private IsUserCancelledDelegate m_pUserCancelledDelegate2;
    }
}

/// <summary>
/// U1 marshals the bool return as a single byte when this delegate is called from or passed to
/// unmanaged code.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
public delegate bool IsUserCancelledDelegate();

/// <summary>
/// The int return and the one-byte bool parameter define the signature native callers must match
/// when invoking this delegate.
/// </summary>
public delegate int NotifyEventDelegate(string str, [MarshalAs(UnmanagedType.U1)] bool bDebugOnly);
