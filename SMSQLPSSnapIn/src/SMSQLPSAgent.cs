/*
 * Keeps the connection and credential state that PowerShell cmdlets use to reach a SQL Server
 * instance through an SmSqlServiceProvider. ConnectToSMSQL splits the server name into host and
 * instance and picks an instance from info when only a host is given. It then gets a provider for
 * that host and verifies it, retrying other instances on the same host after a connect failure,
 * and loads cluster nodes and the layout flag. Every verify call reads m_strUserName,
 * m_strPassword and m_bNTAuth, so HandleAuthenticationMode and info must be set before connecting.
 * CheckConnectionStatus turns error codes into text written to cmd.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Management.Automation;
using System.ServiceModel;
using System.Runtime.InteropServices;
using GaldaLor.SnapManager.SMSQLServices;
using SMHelper;
using SMSQLClientCommon;


namespace SMSQLPSSnapIn
{
    // Represents a PowerShell agent that can be used to perform operations.
    public class SMSQLPSAgent : IDisposable
    {
        /// <summary>
        /// Replaced by each ConnectToSMSQL and ValidateMountSqlServer call, so after validating a
        /// mount server it points at that server's host.
        /// </summary>
        public SmSqlServiceProvider m_PSPrvdr;
        /// <summary>
        /// Instance list ConnectToSMSQL reads to resolve a bare host name and to pick retry
        /// candidates; when it is null or empty, no lookup or retry happens.
        /// </summary>
        public SMPSDatabaseInfo info = null;

        /// <summary>
        /// Windows shell helper that strips a trailing backslash from the path held in the builder.
        /// </summary>
        [DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
        public static extern StringBuilder PathRemoveBackslash([In, Out] StringBuilder lpszPath);

        /// <summary>
        /// Windows shell helper that appends pszMore to lpszPath in place, adding a separating
        /// backslash as needed; the native code writes into the builder, so its capacity must hold
        /// the joined path.
        /// </summary>
        [DllImport("shlwapi.dll", SetLastError = false, CharSet = CharSet.Auto)]
        public static extern bool PathAppend(
            [In, Out] StringBuilder lpszPath,
            [In] StringBuilder pszMore);

        /// <summary>
        /// Built without a cmdlet; NotifyEventHandler only pushes message text onto the static
        /// SMSQLMsgQueue and signals evtSync, ignoring type 150.
        /// </summary>
        public SMSQLEventHandler m_Eventhandler = new SMSQLEventHandler();

        public string m_strServer = string.Empty;
        /// <summary>
        /// ConnectToSMSQL overwrites the machine-name default with the instance it resolves;
        /// SQLInstance falls back to the machine name when this is null or empty.
        /// </summary>
        public string strSQLInstance = Environment.MachineName;
        public string SQLInstance
        {
            get
            {
                if (string.IsNullOrEmpty(strSQLInstance))
                    return Environment.MachineName;

                return strSQLInstance;
            }
        }

        /// <summary>
        /// Filled only after a successful connect to an instance flagged as clustered.
        /// </summary>
        public SmSqlClusterNodes m_ClusterNodes = new SmSqlClusterNodes();

        /// <summary>
        /// The first verify call sets m_bMSCS and the retry calls set bMSCS; ConnectToSMSQL treats
        /// either being true as a cluster.
        /// </summary>
        public bool m_bMSCS;
        public bool bMSCS;
        //Free Layout : Whether Free Layout is enabled or not
        public bool m_bFreeLayoutEnabled = false;

        /// <summary>
        /// Windows authentication is the default; HandleAuthenticationMode switches to SQL
        /// authentication only when it is given a user name.
        /// </summary>
        public bool m_bNTAuth = true;
        public string m_strUserName = string.Empty;
        public string m_strPassword = string.Empty;
        public string strHost = string.Empty;
        /// <summary>
        /// strHost is set by ConnectToSMSQL to the part of the server name before the first
        /// backslash; Host falls back to the machine name when it is empty.
        /// </summary>
        public string Host
        {
            get
            {
                if (string.IsNullOrEmpty(strHost))
                    return Environment.MachineName;

                return strHost;
            }
        }

        public string m_strMSCSNode = string.Empty;
        //Cmdlet whose cmd.writedebug() function is to be invoked
        public Cmdlet cmd;
        //object that holds the value of the result of the method being
        //called.hr=0 means success
        private uint hr;

        /// <summary>
        /// When false, error 0xC0040803 is written as plain solution text without FormatError
        /// detail; other errors are always formatted.
        /// </summary>
        public bool bShowError = true;

        /// <summary>
        /// Dispose releases nothing and only sets this flag.
        /// </summary>
        public bool bDisposed = false;
        //public constructor.

        public SMSQLPSAgent(string strServer, Cmdlet cmdlet)
        {
            m_strServer = strServer;
            cmd = cmdlet;
        }

        /// <summary>
        /// Leaves cmd null; ConnectToSMSQL's retry path calls cmd.WriteObject directly, so cmd must
        /// be assigned before a connect that may retry.
        /// </summary>
        public SMSQLPSAgent(string strServer)
        {
            m_strServer = strServer;
        }

        //To call the constructor if the parameters are not passed
        public SMSQLPSAgent()
        {
        }

        /// <summary>
        /// Writes only when a cmdlet and an object are given and apicontext is true; any exception
        /// from the write is swallowed, so a failed write is silent.
        /// </summary>
        public static void WriteObject(Cmdlet cmd, object smObj, bool apicontext)
        {
            try
            {
                if (cmd == null || smObj == null || !apicontext)
                    return;

                cmd.WriteObject(smObj);
            }

            catch (Exception)
            {
            }
            catch
            {
            }
        }

        public void Dispose()
        {
            try
            {
                //nothing to dispose
            }

            finally
            {
                bDisposed = true;
            }
        }

        /// <summary>
        /// Receives the version value returned by the most recent VerifySmSqlLanuch call.
        /// </summary>
        private int m_lSqlversion;
        private int nVersion;

        //Connect to SQL Server
        public uint ConnectToSMSQL(string Server)
        {
            // A null or empty Server is stored as-is in m_strServer and strHost, and
            // strSQLInstance keeps its earlier value.
            m_strServer = Server;
            strHost = Server;

            bool bInstance = false;
            if (!String.IsNullOrEmpty(Server))
            {
                // Only the first backslash splits host from instance, e.g. "DB1\SALES" gives host
                // "DB1" with that full string as instance, while "DB1" sets bInstance false and is
                // looked up below.
                int nIndex = Server.IndexOf('\\');
                if (nIndex != -1)
                {
                    strHost = Server.Substring(0, nIndex);
                    bInstance = true;
                }
                else
                {
                    strHost = Server;
                }
                strSQLInstance = Server;
            }

            //when instance is not specified, look it up by host name
            if (bInstance)
            {
                strSQLInstance = Server;
            }
            else
            {
                // For a bare host, the first entry whose host part matches ignoring case wins,
                // e.g. "db1" selects key "DB1\SQL1"; with no match strSQLInstance stays equal to
                // Server.
                if ((null != info) && (info.lstInstances != null) && info.lstInstances.Count > 0)
                {
                    foreach (KeyValuePair<string, string> entry in info.lstInstances)
                    {
                        //remove the instance part
                        int nIndex = entry.Key.IndexOf('\\');
                        string strHostName = String.Empty;
                        if (nIndex != -1)
                            strHostName = entry.Key.Substring(0, nIndex);
                        else
                            strHostName = entry.Key;
                        if (String.Compare(strHostName, strHost, true) == 0)
                        {
                            strSQLInstance = entry.Key;
                            break;
                        }
                    }
                }
            }

            // The retries below reuse this provider, since they only change the instance on the
            // same host.
            m_PSPrvdr = SmSqlServiceFactory.GetServiceProvider(strHost);

            try
            {
                string strSummaryCaller = string.Format("Failed to connect to remote server {0}", strSQLInstance);
                // hr is reset so a failure left from an earlier call cannot leak into this result.
                hr = 0x0;
                long snapMgrSqlVersion = 0;
                try
                {
                    // A fault's error code replaces hr; any other exception is caught neither here
                    // nor by the outer handler and reaches the caller.
                    m_PSPrvdr.config.VerifySmSqlLanuch(strSQLInstance, m_strUserName, m_strPassword, m_bNTAuth, true, true, out m_bMSCS, out m_strMSCSNode, out m_lSqlversion);
                }
                catch (FaultException<SmException> obFault)
                {
                    hr = obFault.Detail.ErrorCode;
                }
                // Failures are reported to the cmdlet here, before any retry, so a retried connect
                // can write several error messages.
                CheckConnectionStatus(hr, strSummaryCaller, snapMgrSqlVersion);
                //If the connection failed, retry with the other instances on the host
                if (0xC0040804 == hr)
                {
                    // Only 0xC0040804, which CheckConnectionStatus reports as a failed connection
                    // to the SQL Server, leads to retries over the other instances of the same
                    // host.
                    if ((null != info) && (info.lstInstances != null) && info.lstInstances.Count > 0)
                    {
                        foreach (KeyValuePair<string, string> entry in info.lstInstances)
                        {
                            int nSep = entry.Key.IndexOf('\\');
                            string strEntryHost = (nSep != -1) ? entry.Key.Substring(0, nSep) : entry.Key;
                            if (String.Compare(strEntryHost, strHost, true) != 0)
                            {
                                continue;
                            }
                            // strSQLInstance is set before the skip check, so after the loop it
                            // names the last entry visited, and entries equal to Server ignoring
                            // case are not retried.
                            strSQLInstance = entry.Key;
                            if (strSQLInstance.ToLower() == Server.ToLower())
                            {
                                continue;
                            }
                            strSummaryCaller = string.Format("Failed to connect to remote server ({0})", strSQLInstance);
                            cmd.WriteObject("Retrying to connect to SQL Server for validation [" + entry.Key + "]");
                            try
                            {
                                m_PSPrvdr.config.VerifySmSqlLanuch(strSQLInstance, m_strUserName, m_strPassword, m_bNTAuth, true, true, out bMSCS, out m_strMSCSNode, out m_lSqlversion);
                                hr = 0x0;
                            }
                            catch (FaultException<SmException> obFault)
                            {
                                hr = obFault.Detail.ErrorCode;
                            }
                            CheckConnectionStatus(hr, strSummaryCaller, snapMgrSqlVersion);
                            // Stops on success or on any error other than 0xC0040804; only that
                            // code moves on to the next instance.
                            if ((hr == 0x0) || (hr != 0xC0040804))
                            {
                                break;
                            }
                        }
                    }
                }
                // Cluster nodes and the layout flag are loaded only after a successful verify; a
                // fault from either call sets hr and makes the result a failure.
                if (hr == 0x0)
                {
                    if (bMSCS || m_bMSCS)
                    {
                        m_PSPrvdr.admin.GetClusterNodes(strHost, out m_ClusterNodes);
                    }
                    //Free Layout
                    //Call the method to get whether Free Layout is enabled or not
                    m_PSPrvdr.config.GetFreeLayoutEnabled(out m_bFreeLayoutEnabled);
                }
            }
            catch (FaultException<SmException> obFault)
            {
                hr = obFault.Detail.ErrorCode;
            }
            // 0 means success, 0xC0040803 is returned unchanged so callers can tell it apart, and
            // every other error is collapsed to 0x80004005.
            if (0xC0040803 == hr)
            {
                return hr;
            }
            if (hr != 0x0)
            {
                return 0x80004005;
            }

            return 0x0;
        }

        //added to validate mount server for VSS and non-VSS operation
        public uint ValidateMountSqlServer(ref string strMountSQLSvr, ref string strMountLogin, ref string strMountPasswd, ref bool bMountNtAuth)
        {
            //Check connection to remote server
            uint hr = 0x0;
            // The ref parameters are never written back. The method takes a host from
            // strMountSQLSvr and replaces m_PSPrvdr with that host's provider, and it rewrites the
            // agent's credential fields from the mount login, so later calls on this agent use
            // that connection and those credentials.
            string strSummaryCaller = String.Format("Validation of remote verification server ({0}) connection failed", strMountSQLSvr);
            int nVersion = 0;
            long snapMgrSqlVersion = 0;
            try
            {
                string strTemp = string.Empty;
                SmSqlSrvName cSqlSrvName = new SmSqlSrvName(strMountSQLSvr);
                cSqlSrvName.GetHostRoot(false, ref strTemp);
                m_PSPrvdr = SmSqlServiceFactory.GetServiceProvider(strTemp);
                // A null strMountPasswd makes HandleAuthenticationMode look up a stored password
                // for the mount server and login.
                HandleAuthenticationMode(cmd, strMountSQLSvr, strMountLogin, strMountPasswd);
                m_PSPrvdr.admin.ValidateMountSqlServer(strMountSQLSvr, m_strUserName, m_strPassword, m_bNTAuth, true, out nVersion, false);
            }
            catch (FaultException<SmException> obFault)
            {
                hr = obFault.Detail.ErrorCode;
            }
            CheckConnectionStatus(hr, strSummaryCaller, snapMgrSqlVersion);

            // Unlike ConnectToSMSQL, the raw error code is returned without being collapsed.
            return hr;
        }

        //Private methods
        private bool CheckConnectionStatus(uint hr, string strSummaryCaller, long snapMgrSqlVersion)
        {
            try
            {
                // A non-zero code writes one message to the cmdlet and returns false.
                if (hr != 0x0)
                {
                    string Solution = string.Empty;
                    string ErrWithDetails = string.Empty;
                    // Listed codes get a specific hint; an unlisted code falls back to the
                    // strSummaryCaller text given by the caller.
                    if (hr == 0xC0040803)
                        Solution = "\nSnapManager for SQL Server is not configured";
                    else if (hr == 0xC0040806)
                        Solution = "\nSnapManager Service is not installed";
                    else if (hr == 0xC0040828)
                        Solution = "\nThe version of SnapDrive with which SnapManager is communicating is not compatible.\n" +
                                          "\nPlease upgrade your SnapDrive, or contact support.";
                    else if (hr == 0xC0040834)
                        Solution = "\nFailed to verify SnapManager for SQL Server.\nPlease install SnapDrive on the server computer " + strHost;
                    else if (hr == 0x80040154)
                        Solution = "\nFailed to verify SnapManager for SQL Server.\nPlease make sure SQL Server is installed correctly on the server computer.";
                    else if (hr == 0xC0040804)
                        Solution = "\nFailed to connect to the specified SQL Server.";

                    // If FormatError throws, ErrWithDetails stays empty and an empty string is
                    // still written.
                    try
                    {
                        if (String.IsNullOrEmpty(Solution))
                            Solution = strSummaryCaller;

                        //'bShowError' default value is true, it could be flag as 'false' by powershell commands
                        if (bShowError || hr != 0xC0040803)
                            ErrWithDetails = SMSQLHResult.FormatError(hr, null, Solution);
                        else
                            ErrWithDetails = Solution;                        
                    }
                    catch (Exception)
                    {
                    }
                    cmd.WriteObject(ErrWithDetails);    
                    return false;
                }

                // After a zero code, true only when snapMgrSqlVersion equals
                // SMSQL_VERSION_CURRENT; higher or lower returns false without a message.
                if (snapMgrSqlVersion > SMSQLKeyStringsBase.SMSQL_VERSION_CURRENT)
                {
                    return false;
                }

                if (snapMgrSqlVersion < SMSQLKeyStringsBase.SMSQL_VERSION_CURRENT)
                {
                    return false;
                }

                return true;
            }

            catch (System.Exception)
            {
                // Any exception, including one from writing through cmd, is swallowed and reported
                // as false.
                return false;
            }
        }

        public static void SetBranding(Cmdlet cmd)
        {
            // Both branding setups run in order; a failure in either skips the rest and is written
            // as a non-terminating error, so the cmdlet continues. cmd must not be null, because
            // the catch also writes through it.
            try
            {
                cmd.WriteDebug( "Initializing Branding Information: [processing]");
                SMSQLKeyStringsBase.SetBranding(false);

                cmd.WriteDebug("Initializing Branding Information in SMHelper module: [processing]");
                SMHelper.SMHelper.SetBranding();

                cmd.WriteDebug( "Initializing Branding Information: [completed]");
            }
            
            catch (Exception)
            {
                cmd.WriteError(new ErrorRecord(new Exception("An Error occured while initializing Branding information." +
                                "Installed binaries could be corrupt[The cmdlet will not be aborted]"),
                                "[branding error]", ErrorCategory.MetadataError, cmd));
            }
        }

        // Added method to provide username/password authentication support for PS cmdlets        
        public void HandleAuthenticationMode(Cmdlet cmd, string Server, string UserName, string Password)
        {
            try
            {
                if (cmd != null)
                    cmd.WriteDebug("HandleAuthenticationMode-begin");

                // A null or empty user name selects Windows authentication and returns without
                // touching m_strUserName or m_strPassword, so values from an earlier call remain.
                if (string.IsNullOrEmpty(UserName))
                {
                    m_bNTAuth = true;
                    return;
                }
                m_bNTAuth = false;

                //otherwise
                m_strUserName = UserName;
                // Only a null password triggers the stored-password lookup; an empty string is
                // used as the password.
                if (Password == null)
                {
                    string temp = string.Empty;
                    bool bDecryPwd = SMHelper.SMHelper.DecryptPassword(Server, UserName, out temp);
                    if (!bDecryPwd)
                    {
                        // On decryption failure the error is written, not thrown, and the agent
                        // falls back to Windows authentication with user name and password
                        // cleared.
                        string warning = string.Format("Failed to Decrypt password [Server : {0}, UserName: {1}]\n" +
                                    " [Windows Authentication will be used as a fallback].",
                                    Server, UserName);
                        ErrorRecord err = new ErrorRecord(new Exception(warning), "[Decryption of Password failed]",
                                                ErrorCategory.OpenError, this);
                        if (cmd != null)
                            cmd.WriteError(err);
                        m_bNTAuth = true;
                        m_strUserName = String.Empty;
                        m_strPassword = String.Empty;
                        return;
                    }
                    m_strPassword = temp;
                }
                else
                {
                    m_strPassword = Password;
                }
            }

            finally
            {
                // Writes the end marker on every exit, including both early returns.
                if (cmd != null)
                    cmd.WriteDebug("HandleAuthenticationMode-end");
            }
        }
    }
}
