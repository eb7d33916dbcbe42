/*
 * Acts as the snap-in's client-side handle for one SQL Server instance and the SnapManager service
 * on its host. The constructor splits a "host\instance" name into host and instance.
 * ConnectToSQLServer then runs the connection sequence: GetINtapSnapMgrInterface and
 * ConnectToServer create the service provider, the service version is checked, the launch is
 * verified, cluster nodes are read, and the report folder, verification server and mount options
 * are set up. Nearly every method works through the inherited m_Provider and caches results in the
 * inherited m_Data, so a provider must exist before most calls succeed. Most failures are shown in
 * message boxes and returned as uint error codes or bool results, not thrown to the caller.
 */
using System;
using System.IO;
using System.Management;
using System.Windows.Forms;

using System.Security.Principal;

using System.ServiceModel;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    //
    //  class SMSQLAgent
    //

    public class SMSQLAgent : SMSQLAgentBase
    {
        /// <summary>
        /// Host part of the name given to the constructor. For "HOST\INST" it is "HOST". The
        /// provider is created for this host, and it is used in progress texts and host
        /// comparisons.
        /// </summary>
        public string m_strServer;
        /// <summary>
        /// Full name as given to the constructor, such as "HOST\INST" or just "HOST". It is sent to
        /// the service whenever a specific SQL Server instance must be addressed.
        /// </summary>
        public string m_strInstance;
        /// <summary>
        /// Filled only by SetServerReportFolderOption, when the service returned a report folder
        /// path without a fault.
        /// </summary>
        public string m_strPhysicalHost;
        public uint m_hrMainSTA;
        /// <summary>
        /// ConnectToSQLServer sets this to Connecting at its start and to ConnectionFailed or
        /// ConnectionDone on each exit.
        /// </summary>
        public SMSQLConnectionStatus m_statusConnection;
        /// <summary>
        /// Backing field for ClusterFlag. ConnectToSQLServer records cluster state in
        /// m_Data.m_bMSCS, not here.
        /// </summary>
        public bool m_bIsCluster;
        public SmLunList m_pVldList;

        public SMSQLEventHandler m_Eventhandler = new SMSQLEventHandler();
        /// <summary>
        /// Replaced by the out argument of GetClusterNodes when the service reports a cluster.
        /// FormatClusterNodes reads it.
        /// </summary>
        public SmSqlClusterNodes m_ClusterNodes = new SmSqlClusterNodes();

        // cluster flag
        public bool ClusterFlag
        {
            get { return m_bIsCluster; }
            set { m_bIsCluster = value; }
        }

        /// <summary>
        /// Splits at the first backslash. "SRV\SQL1" gives instance "SRV\SQL1" and server and host
        /// name "SRV". "SRV" gives "SRV" for all four fields. A null name throws at IndexOf.
        /// </summary>
        public SMSQLAgent(string SMSQLServer)
        {
            if (SMSQLServer.IndexOf("\\") != -1)
            {
                m_strInstance = SMSQLServer;
                int nIndex = SMSQLServer.IndexOf("\\");
                m_Data.m_strServerName = SMSQLServer.Substring(0, nIndex);
                m_Data.m_strSQLHostName = m_Data.m_strServerName;
                m_strServer = m_Data.m_strServerName;
                return;
            }

            m_strServer = SMSQLServer;
            m_strInstance = SMSQLServer;
            m_Data.m_strServerName = m_strServer;
            m_Data.m_strSQLHostName = m_strServer;
        }

        //
        //  SnapManager initialization
        //
        public uint ConnectToServer(string strServer)
        {
            // Returns 0 when the provider was created. Otherwise it returns the code from
            // PromptException, after a message has been shown.
            return ConnecttoServerEx(strServer);
        }

        /// <summary>
        /// The factory is called with m_strServer, the host from the constructor. On an exception,
        /// m_Provider keeps whatever value it had before, so callers check it as well as hr.
        /// </summary>
        public uint ConnecttoServerEx(string strServer)
        {
            uint hr = 0;
            try
            {
                m_Provider = SmSqlServiceFactory.GetServiceProvider(m_strServer);
            }
            catch (Exception err)
            {
                hr = SMSQLHResult.PromptException(err, "Failed to connect to SnapManager for SQL Server.\nPlease make sure that SnapManager Service is running on that system.");
            }
            return hr;
        }

        /// <summary>
        /// The server nodes of one host share its service connection, whose configuration and
        /// databases are those of the instance it connected to last: this connects it to this
        /// agent's own instance again, before the agent lists that instance or acts on it.
        /// </summary>
        public void SelectInstance()
        {
            bool bConnected;
            int lVersion;
            m_Provider.admin.ConnectToSqlServer(m_strInstance, m_Data.m_strLogin, m_Data.m_strPasswd, m_Data.m_bNTAuth, out bConnected, out lVersion);
        }

        /// <summary>
        /// Runs the full connect sequence and returns true only when it reaches ConnectionDone.
        /// When bInteractive is true, dlg must not be null because it receives progress steps 2, 5
        /// and 10 out of 10. A false result leaves m_statusConnection at ConnectionFailed, and the
        /// failing step has already shown its message.
        /// </summary>
        public bool ConnectToSQLServer(
    bool bFirstTime,
    bool bInteractive,
    Microsoft.ManagementConsole.AsyncStatus dlg,
    bool bNTAuth,
    String strUserName,
    String strPassword,
    bool bFederatedAndRemote)
        {
            // Credentials are cached first because SelectInstance and SetMountSQLServerOption
            // later reuse m_Data.m_strLogin and m_strPasswd for their own service calls.
            m_Data.m_strLogin = strUserName;
            m_Data.m_strPasswd = strPassword;
            m_Data.m_bNTAuth = bNTAuth;

            m_statusConnection = SMSQLConnectionStatus.Connecting;

            if (bInteractive)
            {
                dlg.Title = "Status : ";
                dlg.ReportProgress(2, 10, "Connecting to SQL Server - " + m_strServer.ToUpper());
            }

            uint hr = 0;
            // On failure GetINtapSnapMgrInterface has already shown the reason, so this method
            // only sets the status and returns.
            hr = GetINtapSnapMgrInterface(m_strServer);

            if (SMSQLHResult.FAILED(hr))
            {
                m_statusConnection = SMSQLConnectionStatus.ConnectionFailed;
                return false;
            }

            if (bInteractive)
            {
                dlg.ReportProgress(5, 10, "Initializing SnapManager for SQL Server - " + m_strServer.ToUpper());
            }

            // call remote object's method
            int lVersion = 0;
            bool connectSucceed = false;
            // The service connects to the named instance and reports its own version in lVersion,
            // which the next block compares with the client's version.
            m_Provider.admin.ConnectToSqlServer(m_strInstance,
                                                strUserName,
                                                strPassword,
                                                bNTAuth,
                                                out connectSucceed,
                                                out lVersion);

            string strNodeName;
            // Any version mismatch, newer or older, aborts the connection. m_Provider is cleared,
            // so ValidateISnapMgr returns false for this agent afterwards. Only an exact match
            // continues.
            if (lVersion > SMSQLKeyStrings.SMSQL_VERSION_CURRENT)
            {
                string strMsg = String.Format("You are connecting to a new version of SnapManager for SQL Server.\n\nUpgrade SnapManager for SQL Server on {0}.", 
                                                m_strServer);
                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                m_Provider = null;
                m_statusConnection = SMSQLConnectionStatus.ConnectionFailed;
                return false;
            }
            else if (lVersion < SMSQLKeyStrings.SMSQL_VERSION_CURRENT)
            {
                string strMsg = String.Format("You are connecting to an older version of SnapManager for SQL server.\n\nUpgrade SnapManager for SQL Server on {0}.",
                                                m_strServer);
                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                m_Provider = null;
                m_statusConnection = SMSQLConnectionStatus.ConnectionFailed;

                return false;
            }

            // Caches the free layout flag in m_Data. A failure here only shows a message and does
            // not stop the connection.
            GetFreeLayoutEnabled();

            try
            {
                // initialize registry
                bool pbIsAvailable = false;
                int pcNodeCount = 0;
                // With NT authentication the login fields are sent empty and the fourth argument
                // is true. With SQL authentication the user's credentials are sent and it is
                // false.
                if (bNTAuth)
                {
                    m_Provider.config.VerifySmSqlLanuch(
                        m_strInstance,
                        String.Empty,
                        String.Empty,
                        true,
                        true,
                        true,
                        out pbIsAvailable,
                        out strNodeName,
                        out pcNodeCount);
                }
                else
                {
                    m_Provider.config.VerifySmSqlLanuch(
                        m_strInstance,
                        strUserName,
                        strPassword,
                        false,
                        true,
                        true,
                        out pbIsAvailable,
                        out strNodeName,
                        out pcNodeCount);
                }

                // Only a reported cluster sets m_bMSCS and the node name. SQLServerTag and
                // GetFullInstanceName branch on these values, and m_ClusterNodes is filled from
                // the host name.
                if (pbIsAvailable == true)
                {
                    m_Data.m_bMSCS = pbIsAvailable;
                    m_Data.m_strMSCSNode = strNodeName;
                    
                    m_Provider.admin.GetClusterNodes(m_strServer, out m_ClusterNodes);
                }
            }
            catch (System.ServiceModel.ProtocolException eProtocol)
            {
                m_statusConnection = SMSQLConnectionStatus.ConnectionFailed;

                string strMsg = "Failed to connect to SnapManager for SQL Server. Message: " + eProtocol.Message;
                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (System.ServiceModel.FaultException<SmException> eFaultSmSql)
            {
                hr = eFaultSmSql.Detail.ErrorCode;

                if (SwitchTask(hr, m_strInstance, bFederatedAndRemote) == false)
                {
                    m_statusConnection = SMSQLConnectionStatus.ConnectionFailed;

                    return false;
                }
            }
            catch (System.ServiceModel.FaultException eFault)
            {
                m_statusConnection = SMSQLConnectionStatus.ConnectionFailed;

                string strMsg = "Failed to connect to SnapManager for SQL Server. Message: " + eFault.Message;
                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (System.Exception eFault)
            {
                m_statusConnection = SMSQLConnectionStatus.ConnectionFailed;

                string strMsg = "Failed to connect to SnapManager for SQL Server. Message: " + eFault.Message;
                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Failures from here on show a message but do not undo the connection, and the method
            // still ends in ConnectionDone.
            try
            {
                SetServerReportFolderOption();

                //
                // set verify settings
                //

                if (hr != 0xC0040803)
                {
                    // Federated remote connections skip validation of the verification SQL Server
                    // but still load the mount options.
                    if (!bFederatedAndRemote)
                    {
                        SetMountSQLServerOption();
                    }

                    SetMountOptions();
                }

                if (bInteractive)
                {
                    dlg.ReportProgress(10, 10, "Connected to SQL Server - " + m_strServer.ToUpper());
                }
            }
            catch (Exception err)
            {
                string strMsg = "An error occurred while setting up verification settings. Details: " + err.Message;
                MessageBox.Show(strMsg,
                                SMSQLResource.MSG_TITLE,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }

            m_statusConnection = SMSQLConnectionStatus.ConnectionDone;
            return true;
        }

        //
        //  property
        //
        public String SQLServerName()
        {
            return m_strServer;
        }


        public String GetSQLServerNameEx()
        {
            return SQLServerName();
        }

        /// <summary>
        /// Builds the label shown next to the server. A cluster gives "[SCC: " plus the node name
        /// reported by VerifySmSqlLanuch, such as "[SCC: NODE2]". Otherwise it gives "[Host: " plus
        /// the SQL host name, such as "[Host: SRV]".
        /// </summary>
        public string SQLServerTag()
        {
            if (m_Data.m_bMSCS)
            {
                return "[SCC: " + m_Data.m_strMSCSNode + "]";
            }

            return "[Host: " + m_Data.m_strSQLHostName + "]";
        }


        // for FassShapshot presence
        public bool ValidateISnapMgr()
        {
            // m_Provider is null before any connection, after a failed factory call, after a
            // version mismatch, and after most SwitchTask rejections.
            if (m_Provider == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A lighter connect path with its own wait dialog. It checks no versions, sets no status
        /// and stores no cluster data. The launch is verified for the host name m_strServer with
        /// empty credentials.
        /// </summary>
        public bool ConnecttoSQLServer(bool bFirstTime, bool bInteractive)
        {
            SMSQLWaitDlg dlg = new SMSQLWaitDlg();

            try
            {
                if (bInteractive)
                {
                    //
                    //  status dialog
                    //

                    dlg.Name = "SnapManager for SQL - " + m_strServer.ToUpper();
                    dlg.CanCancel = false;
                    dlg.Title = "SnapManager for SQL - " + m_strServer.ToUpper();
                    dlg.TotalWork = 10;
                    // A 1 ms delay makes the wait dialog appear almost at once.
                    dlg.DisplayDelay = TimeSpan.FromMilliseconds(1.0);
                    dlg.StatusText = "Connecting to SQL Server - " + m_strServer.ToUpper();
                    dlg.WorkProcessed = 1;
                    dlg.Show();

                    dlg.UpdateProgress(2, 10, "Connecting to SQL Server - " + m_strServer.ToUpper());
                }

                //
                //  get SnapManager interface
                //

                uint hr = 0;
                hr = GetINtapSnapMgrInterface(m_strServer);
                SMSQLHResult.FAILED(hr);


                if (bInteractive)
                {
                    dlg.UpdateProgress(5, 10, "Initializing SnapManager for SQL Server - " + m_strServer.ToUpper());
                }

                // initialize registry
                int pcNodeCount;
                string strNodeName;
                bool AutoResyncFlag = true;
                bool pbIsAvailable;
                // Any exception from here on, including the one raised when m_Provider is null,
                // ends in the empty catch, and the method returns false.
                m_Provider.config.VerifySmSqlLanuch(
                    m_strServer,
                    "",
                    "",
                    AutoResyncFlag,
                    true,
                    true,
                    out pbIsAvailable,
                    out strNodeName,
                    out pcNodeCount);


                if (bInteractive)
                {
                    dlg.UpdateProgress(10, 10, "Connected to SQL Server - " + m_strServer.ToUpper());
                }

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Returns 0 on success. A failure to create the provider comes back as a failing HRESULT,
        /// and the message has already been shown.
        /// </summary>
        public uint GetINtapSnapMgrInterface(String strSQLServerName)
        {
            uint hr = 0;
            try
            {
                hr = ConnectToServer(strSQLServerName);

                // A zero code with no provider means the factory returned null without throwing.
                // The well-known generic failure HRESULT 0x80004005 is used so that callers see a
                // failure.
                if (hr == 0 && m_Provider == null)
                {
                    hr = 0x80004005;
                    String strMsg = "SnapManager initialization failed.";
                    strMsg += SMSQLHResult.GetErrorDescription(hr);
                    MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return hr;
                }
            }
            catch (Exception err)
            {
                return SMSQLHResult.PromptException(err, "Failed to connect to SnapManager for SQL Server.\nPlease make sure that SnapManager Service is running on that system.");
            }

            return hr;
        }

        public void SetRegistrySettingsToServer()
        {
        }

        /// <summary>
        /// Passes bNotify as false, so the warning for fault code 0xC0040976 is not shown on this
        /// path.
        /// </summary>
        public uint GetMountPointRegSettings(ref String strSqlComputer, ref String strMountPointDir, ref bool bUseDrvIfAvail)
        {
            return GetMountPointRegSettingsEx(ref strSqlComputer, ref strMountPointDir, ref bUseDrvIfAvail, false);
        }
        /// <summary>
        /// Reads the mount point settings stored for strSqlComputer. The read goes through this
        /// agent when the name is its own server, or through a temporary agent connected to that
        /// computer's SQL host. It returns 0 or an error code. strMountPointDir changes only when
        /// the code is 0, and strSqlComputer may be rewritten to the local host name.
        /// </summary>
        public uint GetMountPointRegSettingsEx(ref String strSqlComputer, ref String strMountPointDir, ref bool bUseDrvIfAvail, bool bNotify)
        {
            uint hr = 0;
            try
            {
                // "." and "local", in any case for the latter, mean this machine and are replaced
                // by its host name before the comparison.
                if (strSqlComputer == "." || strSqlComputer.ToLower() == "local")
                {
                    SMSQLConfigHelper.GetHostName(ref strSqlComputer);
                }

                SMSQLAgent pAgent = null;
                if (strSqlComputer.ToLower() == m_Data.m_strServerName.ToLower())
                {
                    // If this agent has no provider, the message is shown and pAgent stays null.
                    // The method then returns 0 without changing any output.
                    if (ValidateISnapMgr())
                    {
                        pAgent = this;
                    }
                    else
                    {
                        string strMsg = "SnapManager for SQL Server is not operating on the server computer.";
                        MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                else
                {
                    string strHostName = null;
                    SMSQLHelper.GetSQLServerHostName(strSqlComputer, ref strHostName);
                    // If ConnectToServer fails for the temporary agent, its provider is null. The
                    // config call below then throws, and the outer catch returns 0x80004005.
                    pAgent = new SMSQLAgent(strHostName);
                    pAgent.ConnectToServer(strHostName);
                }

                if (pAgent != null)
                {
                    string strServer = "Unknown";

                    string strSqlComputerEx = null;
                    string strMountPointEx = null;

                    // The service may rewrite this name. The returned value is used only to name
                    // the server in the SnapDrive message.
                    strSqlComputerEx = strSqlComputer;


                    hr = 0;
                    try
                    {
                        pAgent.m_Provider.config.GetMountPointRegSettings(
                           ref strSqlComputerEx,
                           out strMountPointEx,
                           out bUseDrvIfAvail);
                    }
                    catch (System.ServiceModel.FaultException<SmException> eFaultSmSql)
                    {
                        hr = eFaultSmSql.Detail.ErrorCode;

                        // For this code, drive-letter use is forced to true and the fault text is
                        // shown as a warning if bNotify is set. hr stays nonzero, so the mount
                        // directory is not copied out.
                        if (hr == 0xC0040976)
                        {
                            bUseDrvIfAvail = true;

                            if (bNotify)
                            {
                                MessageBox.Show(eFaultSmSql.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }

                    if (strSqlComputerEx != null)
                    {
                        strServer = strSqlComputerEx;
                    }

                    if (hr == 0)
                    {
                        strMountPointDir = strMountPointEx;
                    }
                    else if (hr == 0xC00408E7)//SMSQL_E_SDW_UNSUPPORTED
                    {
                        String strMsg = "Failed to validate SnapDrive on verification server " + strServer;
                        SMSQLHResult.ReportCode(hr, strMsg);
                    }
                }
            }
            catch (System.ServiceModel.FaultException<SmException> eFaultSmSql)
            {
                hr = eFaultSmSql.Detail.ErrorCode;
            }
            catch (Exception)
            {
                // Any non-fault exception, including a null provider on the chosen agent, becomes
                // the generic failure code.
                hr = 0x80004005;
            }

            return hr;
        }

        /// <summary>
        /// Other agents and dialogs reach this agent's service connection through this property,
        /// for example a temporary agent created for another host.
        /// </summary>
        public SmSqlServiceProvider ServiceProvider
        {
            get { return m_Provider; }
            set { m_Provider = value; }
        }

        /// <summary>
        /// Turns a server name into a full instance name. Suppose m_strServerName and
        /// m_strSQLHostName are both "SRV". Then "SRV\X" and "srv" stay as they are, "." and
        /// "local" become "SRV" (these two are matched case-sensitively), and "X" becomes "SRV\X".
        /// When the name equals the SQL host name but not the server name, it is prefixed with the
        /// host only on a cluster.
        /// </summary>
        public void GetFullInstanceName(ref String strFullInstance, string strServer)
        {
            strFullInstance = strServer;

            if (strServer.LastIndexOf('\\') == -1)
            {
                if (String.Compare(strServer, m_Data.m_strServerName, true) != 0)
                {
                    if (strServer == "local" || strServer == ".") strFullInstance = m_Data.m_strServerName;
                    else
                    {
                        if (String.Compare(strServer, m_Data.m_strSQLHostName, true) != 0)
                        {
                            strFullInstance = String.Format("{0}\\{1}",
                                                m_Data.m_strSQLHostName,
                                                strServer);
                        }
                        else
                        {
                            // where MSCS named instance
                            if (m_Data.m_bMSCS)
                            {
                                strFullInstance = String.Format("{0}\\{1}",
                                                    m_Data.m_strSQLHostName,
                                                    strServer);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// The dialog loads its values from this agent before it is shown. It returns true only
        /// when the user closes it with OK.
        /// </summary>
        public bool SetVerificationSettings()
        {
            SMSQLVerSettingsDlg dlg = new SMSQLVerSettingsDlg();

            dlg.m_Agent = this;
            dlg.LoadData();

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes mount settings through the agent for the host of strMountServer, then caches them
        /// in this agent's m_Data. It returns false when another host has no provider or the
        /// service faults. Exceptions other than SmException faults propagate to the caller.
        /// </summary>
        public bool SetMountPointRegSettings(string strMountServer, string strMountPointDir, bool bUseDrvIfAvail)
        {
            try
            {
                SMSQLAgent pAgent = null;

                String strHostWithSqlServer = string.Empty;
                SMSQLHelper.GetSQLServerHostName(strMountServer, ref strHostWithSqlServer);

                // Compares with m_strServer, the host part. The constructor gives it the same
                // value as m_Data.m_strServerName.
                if (strHostWithSqlServer.ToLower() == m_strServer.ToLower())
                {
                    pAgent = this;
                }
                else
                {
                    pAgent = new SMSQLAgent(strMountServer);
                    pAgent.ConnectToServer(strMountServer);
                    if (!pAgent.ValidateISnapMgr())
                    {
                        return false;
                    }
                }

                pAgent.ServiceProvider.config.SetMountPointRegSettings(
                        strMountServer,
                        strMountPointDir,
                        bUseDrvIfAvail);

                // The cache is updated only after the service call returned without a fault, so
                // m_Data never shows settings that failed to save.
                m_Data.m_strMountSvrName = strMountServer;
                m_Data.m_strMountDir = strMountPointDir;
                m_Data.m_bUseDrvLetterIfAvail = bUseDrvIfAvail;
            }
            catch (System.ServiceModel.FaultException<SmException> eFaultSmSql)
            {
                uint hr = eFaultSmSql.Detail.ErrorCode;
                // The error code is printed in decimal here, not in hex.
                String strMsg = String.Format("Failed to set mount point directory on verification server {0}.\nError: {1}\nDetails: {2}",
                                                    strMountServer,
                                                    hr,
                                                    eFaultSmSql.Message);
                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        //
        //  helper
        //
        public bool SwitchTask(uint hr, String strInstance, bool bFederatedAndRemote)
        {
            if (hr != 0)
            {
                String strMsg;

                String strHost = strInstance;
                int nIndex = strInstance.IndexOf(@"\");
                if (nIndex != -1)
                {
                    strHost = strInstance.Substring(0, nIndex);
                }

                if (hr == 0xC0040803)//SMSQL_E_CONFIGSERVICE_NOT_FOUND
                {
                    // When not federated, the configuration wizard opens for this agent and true
                    // is returned with the provider kept. The federated case returns false here,
                    // before the line that clears m_Provider.
                    if (!bFederatedAndRemote)
                    {
                        strMsg = String.Format("SnapManager for SQL Server is not configured on {0}. Please run the Configuration Wizard first.", strHost);
                        MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                        SMSQLConfigHelper.OpenConfiguratorWizard(this);
                        return true;
                    }
                    else
                    {
                        strMsg = String.Format("Cannot add databases from {0} because SnapManager for SQL Server is not configured on it. Please log into {1} and run the Configuration Wizard first.", strHost, strHost);
                        MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                    return false;
                }
                else if (hr == 0xC0040806)//SMSQL_E_SERVICE_NOT_FOUND
                {
                    strMsg = String.Format("SnapManager Service is not installed in {0}.", strHost);
                    MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE);
                }
                else if (hr == 0xC0040828)//SMSQL_E_SDW_VERSION_NOT_SUPPORTED
                {
                    strMsg = String.Format("The version of SnapDrive for Windows is not compatible with SnapManager for SQL Server.\n\nUpgrade your SnapDrive for Windows on  {0}.",
                                        strHost);
                    MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else if (hr == 0xC0040834)//SMSQL_E_SDW_NOT_INSTALLED
                {
                    String strThisHost = "";
                    SMSQLConfigHelper.GetHostName(ref strThisHost);
                    if (strHost.ToLower() != strThisHost.ToLower())
                    {
                        strMsg = String.Format("Failed to validate SnapManager for SQL Server.\nPlease install SnapDrive on computer {0}.", strHost);
                        SMSQLHResult.ReportCode(hr, strMsg);
                    }
                    else
                    {
                        strMsg = String.Format("SnapDrive for Windows is not installed on computer {0}. SnapManager for SQL Server can be used only for remote administration only on this computer.", strHost);
                        MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else if (hr == 0xC00408E7)//SMSQL_E_SDW_UNSUPPORTED
                {
                    strMsg = String.Format("Failed to validate SnapManager for SQL Server.");
                    SMSQLHResult.ReportCode(hr, strMsg);
                }
                else if (hr == 0x80040154)
                {
                    strMsg = String.Format("Failed to validate SnapManager for SQL Server.\nMake sure SnapManager for SQL Server is installed correctly on computer  {0}.", strHost);
                    SMSQLHResult.ReportCode(hr, strMsg);
                }
                else if (hr == 0xC0040804)//SMSQL_E_INVALID_CREDENTIAL
                {
                    // With no backslash the instance is a default instance, so the wording
                    // differs. Both cases return true, so the connection proceeds and the provider
                    // is kept.
                    if (nIndex == -1)
                    {
                        strMsg = string.Format("Failed to connect to SQL Server instance \"{0}\". Either the default server instance does not exist or log-in credentials is not correct.\nYou may only perform restore operation. Please start the SQL Server you are connecting to, and SnapManager will also try to start SQL Server during restore if it is stopped.",
                     strInstance);
                    }
                    else
                    {
                        strMsg = String.Format("Failed to connect to SQL Server instance \"{0}\". Either this named server instance does not exist or log-in credentials is not correct.\nYou may only perform restore operation. Please start the SQL Server you are connecting to, and SnapManager will also try to start SQL Server during restore if it is stopped.",
                            strInstance);
                    }

                    SMSQLHResult.ReportCode(hr, strMsg);
                    return true;
                }
                else if (hr == 0xC00408E2)//SMSQL_E_NOT_MCSCS_NODE
                {
                    SMSQLHResult.ReportCode(hr, "Failed to validate SQL Server.");
                    return true;
                }
                else
                {
                    SMSQLHResult.ReportCode(hr, "Failed to start SnapManger for SQL Server instance.");
                }

                // Every branch that reaches here has shown its message. The provider is dropped,
                // so ValidateISnapMgr fails afterwards.
                m_Provider = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets m_Data.m_strReportFolder to a UNC path of the form \\host\share\. It is cleared
        /// first, so any failure leaves it empty. An SmException fault from the service sends the
        /// user to the report directory dialog, and any other failure ends in the outer catch with
        /// a message.
        /// </summary>
        public void SetServerReportFolderOption()
        {
            m_Data.m_strReportFolder = String.Empty;

            try
            {
                String strHostWithSqlServer = null;
                String strPhysycalHost = null;
                uint hrGet = 0;
                bool bUseLocal = false;
                try
                {
                    m_Provider.config.GetReportFolderPath(
                        out strHostWithSqlServer,
                        out strPhysycalHost,
                        m_strServer,
                        out bUseLocal);
                }
                catch (System.ServiceModel.FaultException<SmException> eFaultSmSql)
                {
                    hrGet = eFaultSmSql.Detail.ErrorCode;
                }
                catch (Exception)
                {
                    // A non-fault exception is treated like success, so the share step still runs
                    // with whatever out values were returned.
                    hrGet = 0;
                }

                if (hrGet == 0)
                {
                    String strFolderHost = null;
                    // The physical host is preferred unless the service asks for local use or it
                    // is not valid. With bUseLocal false and physical host "NODE2", the share is
                    // made on NODE2, giving \\NODE2\ followed by the share name.
                    if (bUseLocal || !SMSTR.Valid(strPhysycalHost))
                    {
                        strFolderHost = m_strServer;
                    }
                    else
                    {
                        strFolderHost = strPhysycalHost;
                    }

                    // A nonzero result from SetReportFolderShare counts as success. Zero throws,
                    // and the outer catch shows the report setup message.
                    if (SMHelper.SMHelper.SetReportFolderShare(strFolderHost,
                                                strHostWithSqlServer,
                                                true,
                                                SMSQLKeyStrings.SERVER_REPORT_FOLDER_SHARE,
                                                SMSQLKeyStrings.SMSQL_SHARE_REMRAK,
                                                SMSQLKeyStrings.SMSQL_APP_NAME) != 0)
                    {
                        m_Data.m_strReportFolder = @"\\" + strFolderHost + @"\" + SMSQLKeyStrings.SERVER_REPORT_FOLDER_SHARE + @"\";
                    }
                    else
                    {
                        throw new Exception("Error: Failed during reports retrieval.");
                    }

                    m_strPhysicalHost = strPhysycalHost;
                }
                else
                {
                    string strMsg = "Specify the location of the report directory using the screen that follows this message.";
                    MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    SMSQLReportDirSettingsDlg dlgReport = new SMSQLReportDirSettingsDlg(this);
                    dlgReport.m_bFirstTime = true;
                    if (SMSTR.Valid(strPhysycalHost))
                    {
                        dlgReport.m_strSQLHost = strPhysycalHost;
                    }

                    DialogResult result = dlgReport.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        // After the dialog, the folder is built on m_strServer, not on the
                        // physical host used in the success path.
                        m_Data.m_strReportFolder = @"\\" + m_strServer + @"\" + SMSQLKeyStrings.SERVER_REPORT_FOLDER_SHARE + @"\";
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        // print messege
                        strMsg = "Specify the location of the report directory using the option \"Report Directory Settings\" in the Actions pane before you start other operations.";
                        MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
            catch (Exception)
            {
                string strMsg = "Failed to setup the report directory. Specify the location of the report directory using the option \"Report Directory Setting\" in the Actions pane before you start other operations.";
                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Loads the verification server name and its authentication mode from the client registry,
        /// with m_strServer as the default name. It then validates that server through this agent's
        /// service unless NT authentication was configured for it.
        /// </summary>
        public bool SetMountSQLServerOption()
        {
            bool bConnect = true;

            // verification server
            m_Data.m_strMountSvrName = SmSqlGuiConfig.GetClientRegistryStringSetting(SMSQLKeyStrings.CLIENT_KEY_MOUNT_SERVER, m_strServer);
            // A configured name with NT authentication sets bConnect to false, which skips
            // validation. Without NT authentication the stored login is read and a password is
            // marked as needed.
            if (m_Data.m_strMountSvrName != null && m_Data.m_strMountSvrName != "")
            {
                UInt64 nValue = 1;

                // mount NT auth
                nValue = SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_KEY_MOUNTSERVER_NTAUTH);
                m_Data.m_bMountNTAuth = Convert.ToBoolean(nValue);
                if (m_Data.m_bMountNTAuth)
                {
                    bConnect = false;
                }
                else
                {
                    // login name
                    m_Data.m_strMountLogin = SmSqlGuiConfig.GetClientRegistryStringSetting(SMSQLKeyStrings.CLIENT_KEY_MOUNTSERVER_LOGIN, null);
                    m_Data.m_bNeedPasswd = true;
                }
            }

            if (bConnect == false)
            {
                UInt64 ulong1 = SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_KEY_IGNORE_VERIFYSERVER);
                if (ulong1 == 0)
                {
                }
            }
            else
            {
                // Skip the validation when scheduling a backup or verification
                UInt64 skipCheck = 0;
                // The skip flag is consulted only when the name is the empty string. A non-empty
                // name is always validated on this branch.
                if (m_Data.m_strMountSvrName == "")
                {
                    skipCheck = SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_KEY_IGNORE_VERIFYSERVER);
                }

                if(skipCheck == 0)
                {
                    int lServerVersion = 0;
                    uint hr = 0;

                    try
                    {
                        // The mount credentials are overwritten with the connection credentials
                        // before the call, replacing any login read from the registry above.
                        m_Data.m_strMountLogin = m_Data.m_strLogin;
                        m_Data.m_strMountPasswd = m_Data.m_strPasswd;
                        ServiceProvider.admin.ValidateMountSqlServer(m_Data.m_strMountSvrName, 
                                                                     m_Data.m_strMountLogin, 
                                                                     m_Data.m_strMountPasswd,
                                                                     m_Data.m_bMountNTAuth,
                                                                     true, 
                                                                     out lServerVersion, 
                                                                     false);
                        // The verification server's SQL version is stored only when validation
                        // returned without a fault.
                        m_Data.m_lVerifySqlVersion = lServerVersion;
                    }
                    catch (FaultException<SmException> eFaultSmSql)
                    {
                        hr = eFaultSmSql.Detail.ErrorCode;
                        // Code 0x80131501 gets a warning about the service on the verification
                        // server. SMSQL_E_INVALID_MOUNT_SERVER is passed over silently. Every
                        // other code gets the generic validation warning.
                        if (hr == 0x80131501)
                        {
                            SMSQLErrorHandler.ProcessSmSqlException("Failed to connect to the Verification Server.\nPlease make sure that the SnapManager Service is running on the Verification Server system.", eFaultSmSql, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else if (hr != 0xC0040841)//SMSQL_E_INVALID_MOUNT_SERVER
                        {
                            SMSQLErrorHandler.ProcessSmSqlException("Validation of the verification server has failed.\nMake sure that the verification server is a valid server", eFaultSmSql, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    catch (Exception eFaultSmSql)
                    {
                        SMSQLErrorHandler.ProcessSmSqlException("Validation of the verification server has failed.\nMake sure that the verification server is a valid server", eFaultSmSql, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    catch
                    {
                        SMSQLErrorHandler.ProcessSmSqlException("Validation of the verification server has failed.\nMake sure that the verification server is a valid server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                }
                return true;
            }

            return true;
        }

        public bool VerifyRestoreToAlternative(
            string strSqlServer,
            bool bNtAuth,
            string strUserName,
            string strPassword)
        {
            // Passes bUseDrvAvail as false, so the cluster drive-letter check is not applied.
            return VerifyRestoreToAlternative2(strSqlServer, bNtAuth, strUserName, strPassword, false);
        }

        /// <summary>
        /// Checks that strSqlServer can take a restore to an alternate location or a clone. It
        /// returns false for an empty name, a missing provider, a cluster target in drive-letter
        /// mode, or an unlisted fault code. Tolerated faults and unexpected exceptions still return
        /// true after a warning.
        /// </summary>
        public bool VerifyRestoreToAlternative2(
            string strSqlServer,
            bool bNtAuth,
            string strUserName,
            string strPassword,
            bool bUseDrvAvail)
        {
            try
            {
                if (String.IsNullOrEmpty(strSqlServer))
                {
                    string strMsg = "Specify the name of a SnapManager for SQL Server to restore the database to an alternate location using a writable Snapshot copy.";
                    MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                if (strUserName == null)
                {
                    strUserName = String.Empty;
                }

                if (strPassword == null)
                {
                    strPassword = String.Empty;
                }

                if (ValidateISnapMgr())
                {
                    int lServerVersion = 0;
                    uint hr = 0;
                    try
                    {
                        // The caller's user name and password are replaced by this agent's
                        // connection credentials. Only bNtAuth comes from the caller.
                        strUserName = m_Data.m_strLogin;
                        strPassword = m_Data.m_strPasswd;
                        bool isCluterServer = false;
                        bool isIsShared = false;
                        ServiceProvider.admin.ValidateMountSqlServer2(strSqlServer,
                                strUserName,
                                strPassword,
                                bNtAuth,
                                true,
                                out lServerVersion,
                                true,
                                out isCluterServer,
                                out isIsShared);

                        if (bUseDrvAvail)
                        {
                            // A cluster target is rejected only when drive-letter mounting was
                            // requested.
                            if (isCluterServer)
                            {
                                string strMsg = String.Format("The clone target server {0} is a Windows 2003 or older cluster server. Using available drive letter for mounting snapshot on clustered instance is not supported on Windows Server 2003 because the target SQL server resources will need to be taken offline during the clone process.\n\nPlease use a mount point directory belonging a shared disk on the SQL Server cluster group.",
                                                strSqlServer);

                                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }

                        return true;
                    }
                    catch (System.ServiceModel.FaultException<SmException> eFaultSmSql)
                    {
                        hr = eFaultSmSql.Detail.ErrorCode;
                        // This code gives an informational note about shared volumes and still
                        // accepts the target.
                        if (hr == 0xC0040841)//SMSQL_E_INVALID_MOUNT_SERVER
                        {
                            string strMsg = String.Format("A clustered SQL server instance is selected as a target for restore to an alternate location. Please make sure the mount point is also rooted in a shared volume. \n\nOperating System does not support mounting shared disk on non-shared volume.\n"
                                ,
                                strSqlServer
                                );
                            MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return true;
                        }
                        else if (hr != 0 && //S_OK
                            hr != 0xC0040803 && //SMSQL_E_CONFIGSERVICE_NOT_FOUND
                            hr != 0xC0040801 && //SMSQL_E_SERVICE_STOPPED
                            hr != 0xC00408DA && //SMSQL_E_DIFF_VERSION
                            hr != 0xC00408DB) //SMSQL_E_OLD_VERSION
                        {
                            string strMsg = String.Format("An Error occured while validating the target server for the \"Restore to an alternate location\" operation.");
                            strMsg += "\n" + SMSQLErrorHandler.Format(eFaultSmSql);

                            System.Windows.Forms.MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        return true;
                    }
                    catch (System.ServiceModel.FaultException eFaultCommunication)
                    {
                        SMSQLErrorHandler.ProcessSmSqlException("An Error occured while validating the target SQL Server for the clone operation.\nEnsure the the clone target is a valid SQL Server instance before proceeding further.", eFaultCommunication, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return true;
                    }
                    catch
                    {
                        SMSQLErrorHandler.ProcessSmSqlException("An Error occured while validating the target SQL Server for the clone operation.\nEnsure the the clone target is a valid SQL Server instance before proceeding further.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return true;
                    }
                }
                else
                {
                    String strMsg = "An Error occured while validating the target for the clone operation.\nSnapManager for SQL Server is not operating.";
                    MessageBox.Show(strMsg,
                                    SMSQLResource.MSG_TITLE,
                                    MessageBoxButtons.OK,
                                     MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            catch (System.Exception eAny)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while validating the target SQL Server for the clone operation.\nEnsure the the clone target is a valid SQL Server instance before proceeding further.", eAny, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return true;
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while validating the target SQL Server for the clone operation.\nEnsure the the clone target is a valid SQL Server instance before proceeding further.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }
        }

        /// <summary>
        /// Returns the service's verdict on strMountPoint for strSqlServer. An empty input, a fault
        /// or any other exception gives false after a message. The call goes through this agent or
        /// a temporary agent for another host, so a failed connection on that agent ends in the
        /// general catch.
        /// </summary>
        public bool ValidateMountPoint(string strSqlServer, string strMountPoint)
        {
            bool bValid = false;
            if (String.IsNullOrEmpty(strSqlServer))
            {
                string strMsg = "Specify the name of a SnapManager for SQL Server to restore the database to an alternate location using a writable Snapshot copy.";
                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return bValid;
            }

            if (String.IsNullOrEmpty(strMountPoint))
            {
                string strMsg = "Please specify mount point directory even if drive letter is selected. The mount point directory will be used if there is no available drive letter.";
                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return bValid;
            }

            SMSQLAgent pAgent = null;
            String strHostWithSqlServer = string.Empty;
            SMSQLHelper.GetSQLServerHostName(strSqlServer, ref strHostWithSqlServer);

            // Host names are compared case-insensitively through ToLower.
            if (strHostWithSqlServer.ToLower() == m_strServer.ToLower())
            {
                pAgent = this;
            }
            else
            {
                pAgent = new SMSQLAgent(strSqlServer);
                pAgent.ConnectToServer(strSqlServer);
            }


            try
            {
                pAgent.ServiceProvider.config.ValidateMountPoint(
                    strSqlServer,
                    strMountPoint,
                    out bValid);
            }
            catch (System.ServiceModel.FaultException<SmException> eFaultSmSql)
            {
                uint hr = eFaultSmSql.Detail.ErrorCode;
                // Unlike SetMountPointRegSettings, the code is shown in hex, such as "0xc0040841".
                String strMsg = String.Format("Validating mount point directory failed. Error code: 0x{0:x}\n", hr);
                strMsg += "\n" + SMSQLErrorHandler.Format(eFaultSmSql);

                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.Exception eAny)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while validating the mount point.\n", eAny, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return bValid;
        }

        /// <summary>
        /// Loads mount settings into m_Data in two stages. First it reads what this server's
        /// service stores for itself. Then, when the mount server equals the local host, it reads
        /// the verification server named in the client registry and, for a different host, asks
        /// that host for its settings, overriding the drive flag and mount directory.
        /// ConnectToSQLServer calls this after SetMountSQLServerOption.
        /// </summary>
        public bool SetMountOptions()
        {
            string strMountServer = "";

            UInt32 hr = 0;
            String tmpstrMountServer = "";
            bool bUseDrvIfAvail = true;

            // Get from the current seetings
            if (ValidateISnapMgr())
            {
                // Seeded with this server's host. The service may return a different mount server
                // through the ref argument.
                tmpstrMountServer = m_strServer;

                String tmpstrMountDir = null;
                bUseDrvIfAvail = true;

                hr = 0;
                try
                {
                    // series of steps will be using this same value or from new settings later
                    m_Provider.config.GetMountPointRegSettings(
                          ref tmpstrMountServer,
                          out tmpstrMountDir,
                          out bUseDrvIfAvail);
                }
                catch (System.ServiceModel.FaultException<SmException> eFaultSmSql)
                {
                    hr = eFaultSmSql.Detail.ErrorCode;

                    // On a cluster this code shows a warning and then counts as success with drive
                    // letters enabled. Elsewhere it stays an error.
                    if (m_Data.m_bMSCS && hr == 0xC0040976)
                    {
                        MessageBox.Show(eFaultSmSql.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        hr = 0;
                        bUseDrvIfAvail = true;
                    }
                }
                catch (Exception)
                {
                    hr = 0x80004005;
                }

                if (tmpstrMountServer != null)
                {
                    strMountServer = tmpstrMountServer;
                }

                // An empty or failed read keeps the mount directory already in m_Data. The drive
                // flag below is copied in every case.
                if (tmpstrMountDir != null && tmpstrMountDir != "" && hr == 0)
                {
                    m_Data.m_strMountDir = tmpstrMountDir;
                }

                m_Data.m_bUseDrvLetterIfAvail = bUseDrvIfAvail;

                // SMSQL_E_NOT_MCSCS_NODE is ignored. Among other errors, only
                // SMSQL_E_SDW_UNSUPPORTED is reported.
                if (hr != 0 && //S_OK
                    hr != 0xC00408E2)//SMSQL_E_NOT_MCSCS_NODE
                {
                    if (hr == 0xC00408E7)//SMSQL_E_SDW_UNSUPPORTED
                    {
                        string strMsg = String.Format("Failed to validate SnapDrive for SQL server {0} on host {1}.",
                                                m_strServer,
                                                strMountServer);

                        SMSQLHResult.ReportCode(hr, strMsg);
                    }
                }
            }


            // mount settings from the client registry
            bool bsave = true;
            String strLocalHost = "";
            String strLocalHostWithSqlServer = "";

            SMSQLConfigHelper.GetHostName(ref strLocalHost);
            // When no provider existed, strMountServer is still empty, so this branch runs only if
            // the local host name is empty too.
            if (strLocalHost.ToLower() == strMountServer.ToLower())
            {
                m_Data.m_strMountSvrName = SmSqlGuiConfig.GetClientRegistryStringSetting(SMSQLKeyStrings.CLIENT_KEY_MOUNT_SERVER, m_strServer);

                // get host with SQL server
                SMSQLHelper.GetSQLServerHostName(m_Data.m_strMountSvrName, ref strLocalHostWithSqlServer);
                // An empty host lookup result ends the method with the first-stage values in
                // place.
                if (strLocalHostWithSqlServer.Length > 0)
                {
                    if (strLocalHostWithSqlServer.ToLower() == strMountServer.ToLower())
                    {
                        if (hr != 0 && //S_OK
                            hr != 0xC00408E7)//SMSQL_E_SDW_UNSUPPORTED
                        {
                            bsave = false;
                        }
                    }
                    else
                    {
                        string strSqlComputer = "";
                        bool bUseDrvIfAvail_ = true;
                        String strSqlComputer_ = strLocalHostWithSqlServer;

                        // strSqlComputer_ names the host to query, and strSqlComputer receives the
                        // mount directory. On a nonzero code that directory is not written, so
                        // m_strMountDir becomes the empty string below.
                        hr = GetMountPointRegSettings(ref strSqlComputer_, ref strSqlComputer, ref bUseDrvIfAvail_);

                        if (hr != 0 && //S_OK
                            hr != 0xC00408E7 &&//SMSQL_E_SDW_UNSUPPORTED
                            hr != 0xC0040976)
                        {
                            bsave = false;
                        }
                        else
                        {
                            bsave = true;
                        }

                        m_Data.m_bUseDrvLetterIfAvail = bUseDrvIfAvail_;
                        m_Data.m_strMountDir = strSqlComputer;
                    }
                }
            }
            else
            {
                if (hr == 0xC00408E7)//SMSQL_E_SDW_UNSUPPORTED
                {
                    bsave = true;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns null when there are no names or the count is zero. Otherwise it joins the first
        /// cNodeCount names, each followed by a newline, such as "NODE1\nNODE2\n". NodeName must
        /// hold at least cNodeCount entries.
        /// </summary>
        public String FormatClusterNodes()
        {
            if (m_ClusterNodes.NodeName == null || m_ClusterNodes.cNodeCount == 0)
            {
                return null;
            }

            string strResult = string.Empty;

            for (int nIndex = 0; nIndex < m_ClusterNodes.cNodeCount; nIndex++)
            {
                strResult = strResult + m_ClusterNodes.NodeName[nIndex] + "\n";
            }
            return strResult;
        }

        
        /// <summary>
        /// Refreshes m_Data.m_bFreeLayoutEnabled from the service. A null provider is turned into
        /// an exception so that it reaches the same message. On any failure the value cached
        /// earlier in m_Data is returned unchanged.
        /// </summary>
        public bool GetFreeLayoutEnabled()
        {
            try
            {
                bool localFreeLayoutEnabled = false;
                if (m_Provider == null)
                {
                    throw new Exception();
                }
                m_Provider.config.GetFreeLayoutEnabled(out localFreeLayoutEnabled);
                m_Data.m_bFreeLayoutEnabled = localFreeLayoutEnabled;
            }
            catch (System.Exception)
            {
                string strMsg = String.Format("Failed to get unrestricted database layout enabled option from server.");
                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            return m_Data.m_bFreeLayoutEnabled;
        }

    }
}
