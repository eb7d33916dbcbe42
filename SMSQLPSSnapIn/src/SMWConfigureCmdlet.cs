/*
 * Implements the PowerShell "export-config" cmdlet. It reads client-side verification and
 * backup-retention settings from the registry of the target host, or of a cluster's active node.
 * It then asks the SnapManager service, through an agent connection, for the configuration as
 * serialized text. That text is either written to an XML control file or deserialized and emitted
 * to the pipeline as an object. ProcessRecord connects first, then calls ValidateInput, which
 * fills in defaults and turns section names into the m_eSection flag set, and finally calls
 * Invoke, which depends on both that flag set and the agent's connection state. Dispose flushes
 * the service provider cache at most once per instance.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.IO;
using Microsoft.Win32;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;
using System.ServiceModel;


namespace SMSQLPSSnapIn
{
    /// <summary>
    /// Represents the configure command set data container.
    /// </summary>
    public class SMWConfigureData
    {
        /// <summary>
        /// The server name to configure.
        /// </summary>
        public string Server = System.Net.Dns.GetHostName();
        /// <summary>
        /// The control file to initialize the configuration. To be used for export only.
        /// </summary>
        public string ControlFilePath = string.Empty;
        /// <summary>
        /// The Administrator's user name.
        /// </summary>
        public string UserName = string.Empty;
        /// <summary>
        /// The password associated with the user anme.
        /// </summary>
        public string Password = string.Empty;
        /// <summary>
        /// Switch stored as a field with a default of off; SwitchParameter converts implicitly from
        /// the bool literal.
        /// </summary>
        public SwitchParameter ClusterAware = false;
        /// <summary>
        /// Whether to do DBCC for the specified server
        /// </summary>
        public bool bDBCC = true;
        /// <summary>
        /// If allow DBCC on client. Needed for application database on seperate server other than SQL server when full recovery is required
        /// </summary>
        public bool bDBCC2 = false;
        /// <summary>
        /// flag to say if the verification should be done locally
        /// </summary>
        public bool bAllowLocal = false;
        /// <summary>
        /// Whether to do delete
        /// </summary>
        public bool bDelete = true;
        /// <summary>
        /// Whether to update statistics
        /// </summary>
        public bool bUpdateStatistics = true;
        /// <summary>
        /// include all verification settings
        /// </summary>
        public string[] SectionList;
        /// <summary>
        /// Validation check flag
        /// </summary>
        public bool ValidateAndApply = false;


    }
    /// <summary>
    /// Exports the configuration data from the client machine to a file or short like a object
    /// </summary>
    [Cmdlet("export", "config", SupportsShouldProcess = true)]
    public class SMSQLConfigExport : Cmdlet, IDisposable
    {
        /// <summary>
        /// Backing store for the Server, ControlFilePath and Section properties. Its Server field
        /// starts as the DNS host name, so Server is only empty if a caller explicitly passes an
        /// empty value.
        /// </summary>
        SMWConfigureData data = new SMWConfigureData();
        public GaldaLor.SnapManager.SMSQLServices.SmLunList m_VldList = new GaldaLor.SnapManager.SMSQLServices.SmLunList();
        /// <summary>
        /// Section flag set built by ValidateInput. Invoke refuses to export while it equals NULL,
        /// and otherwise passes it to the service cast to uint.
        /// </summary>
        private CONTROL_FILE_SECTION m_eSection;
        /// <summary>
        /// Handed to the agent in ProcessRecord before validation. ValidateInput lists its
        /// instances and databases in the validation log.
        /// </summary>
        public SMPSDatabaseInfo dbInstInfo = new SMPSDatabaseInfo();
        /// <summary>
        /// Finalizer routes through Dispose so the provider cache is flushed even when Dispose is
        /// not called explicitly. bDisposed keeps a second call from flushing again.
        /// </summary>
        ~SMSQLConfigExport()
        {
            Dispose();
        }

        /// <summary>
        /// Name of the machine on which the configuration is to be exported.
        /// </summary>
        [Alias("svr")]
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string Server
        {
            // Reads and writes go straight to data.Server, so defaults set in ValidateInput are
            // visible to Invoke.
            get { return data.Server; }
            set { data.Server = value; }
        }

        /// <summary>
        /// Control file path for export.
        /// </summary>
        [Alias("config")]
        [Parameter(Mandatory = false)]
        public string ControlFilePath
        {
            get { return data.ControlFilePath; }
            set { data.ControlFilePath = value; }
        }

        /// <summary>
        /// List of sections of the SnapManager's configuration information to export.
        /// </summary>
        [Alias("sect")]
        [Parameter(Mandatory = false)]
        public string[] Section
        {
            // A null value here means "export all sections" in ValidateInput, while an empty array
            // yields no sections at all.
            get { return data.SectionList; }
            set { data.SectionList = value; }
        }
        /// <summary>
        /// Host part of Server, computed in Invoke by cutting at the first backslash. For example,
        /// "sql01\INST1" gives "sql01".
        /// </summary>
        private string strServer;
        protected bool bDisposed = false;
        /// <summary>
        /// Created per record in ProcessRecord and used by Invoke for the service proxy, cluster
        /// information, host name and credentials. Dispose clears it.
        /// </summary>
        public SMSQLPSAgent m_PSAgent = null;
        /// <summary>
        /// Passed to SMSQLPSAgent.WriteObject whenever an exception is reported, controlling how
        /// that report is written.
        /// </summary>
        public bool _apicontext = false;
        public bool _exportobject = false;

        /// <summary>
        /// The apicontext parameter specifies whether the command-line prompt for the configure command is to be enabled or not.
        /// If ApiContext is true, then command promt for the configure command is disabled.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter apicontext
        {
            get { return _apicontext; }
            set { _apicontext = value; }
        }

        /// <summary>
        /// Specifies whether to export the configuration information as an object or xml file.
        /// If exportobject is true, then the SnapManager configuration is exported as a object to the pipeline.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter exportobject
        {
            get { return _exportobject; }
            set { _exportobject = value; }
        }

        #region Protected methods

        /// <summary>
        /// Runs once before any record: it writes startup progress and applies branding to this
        /// cmdlet instance.
        /// </summary>
        protected override void BeginProcessing()
        {
            WriteVerbose("Starting export-config");

            WriteDebug("export-config::BeginProcessing");
            WriteObject("Initializing [export-config]");

            SMSQLPSAgent.SetBranding(this);
        }
        /// <summary>
        /// Validate the input parameters.
        /// </summary>
        /// <returns>
        /// true if validation succeeds.
        /// false otherwise.
        /// </returns>
        public bool ValidateInput(out List<string> strLog)
        {

            // Collects informational messages. ProcessRecord writes the whole list to the pipeline
            // after this method returns, whether it returned true or false.
            strLog = new List<string>();
            // Declare variables.
            string strCurDir;		// Holds current directory.
            string strCurTime;
            string strPart;
            string strName;
            string strLog2;

            try
            {
                WriteObject("The input parameters are being validated.");
                // Validate the input
                WriteVerbose("Validating the Input Parameters ....");


                // Falls back to Environment.MachineName (the NetBIOS name), not the DNS host name
                // that the field was initialized with.
                if (string.IsNullOrEmpty(Server))
                {
                    Server = System.Environment.MachineName;
                    strLog.Add(String.Format("Defaulting to Local server : {0} as no Server is specified.", Server));
                }

                // dbInstInfo is created at construction, so this guard only matters if a caller
                // replaces it with null.
                if (null != dbInstInfo)
                {
                    if (dbInstInfo.instances != null && dbInstInfo.instances.Count > 0)
                    {
                        strLog.Add("The configuration of the following SQL Server instances in host [" + Server + "] will be exported.");


                        foreach (string str in dbInstInfo.instances)
                        {
                            strLog.Add(str);
                        }

                    }
                }
                if (null != dbInstInfo)
                {

                    if (dbInstInfo.dbInfo != null && dbInstInfo.dbInfo.Count > 0)
                    {
                        strLog.Add("The configuration of the following Database instances in host [" + Server + "] will be exported.");


                        foreach (SMPSDatabase str in dbInstInfo.dbInfo)
                        {
                            strLog.Add(String.Format("SQL Server Instance: {0}, Database: {1}", str.strInstance, str.strDatabase));
                        }

                    }
                }

                // File-path checks and defaults apply only to file export. With -exportobject,
                // ControlFilePath is neither validated nor generated.
                if (!(bool)exportobject)
                {
                    if (!string.IsNullOrEmpty(ControlFilePath))
                    {
                        // Comparison is case-insensitive through ToLower, so "C:\cfg\Out.XML" is
                        // accepted while "out.txt" returns false.
                        if (!(ControlFilePath.ToLower().EndsWith(".xml")))
                        {
                            WriteObject("Please specify a control file with \"xml\" extension.");
                            return false;
                        }

                        WriteVerbose("Validating the -Config parameter");
                        // The existing file is overwritten at export only after the administrator confirms.
                        // Declining ends the cmdlet with a terminating error.
                        if (File.Exists(ControlFilePath))
                        {
                            WriteVerbose(ControlFilePath + " already exists.");
                            // Asks the administrator before overwriting. Declining raises a
                            // terminating error, so the method does not return normally on that
                            // path.
                            if (ShouldContinue("Do you want to replace the existing file?", "SnapManager for SQL Server"))
                            {
                                WriteVerbose(ControlFilePath + " will be overwritten by the export.");

                            }
                            else
                            {
                                this.ThrowTerminatingError(new ErrorRecord(new Exception("File Name Not Valid"),
                                                                            "[export-config :: operation failed]",
                                                                            ErrorCategory.InvalidArgument,
                                                                            this));
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // With no path given, a file name is built in the current working
                        // directory from the current local time, each component read separately
                        // from DateTime.Now.
                        strCurDir = Directory.GetCurrentDirectory();

                        // Month, day, hour, minute and second are each padded to two digits. For
                        // instance, month 3, day 7, 9:05:03 in 24-hour time gives
                        // "03_07_<year>_09.05.03".
                        strPart = (DateTime.Now.Month).ToString();
                        strCurTime = (strPart.Length < 2) ? "0" + strPart : strPart;
                        strCurTime = strCurTime + "_";

                        strPart = (DateTime.Now.Day).ToString();
                        strCurTime = strCurTime + ((strPart.Length < 2) ? "0" + strPart : strPart);
                        strCurTime = strCurTime + "_";

                        strPart = (DateTime.Now.Year).ToString();
                        strCurTime = strCurTime + ((strPart.Length < 2) ? "0" + strPart : strPart);
                        strCurTime = strCurTime + "_";

                        strPart = (DateTime.Now.Hour).ToString();
                        strCurTime = strCurTime + ((strPart.Length < 2) ? "0" + strPart : strPart);
                        strCurTime = strCurTime + ".";

                        strPart = (DateTime.Now.Minute).ToString();
                        strCurTime = strCurTime + ((strPart.Length < 2) ? "0" + strPart : strPart);
                        strCurTime = strCurTime + ".";

                        strPart = (DateTime.Now.Second).ToString();
                        strCurTime = strCurTime + ((strPart.Length < 2) ? "0" + strPart : strPart);


                        // Directory and name are joined with a backslash, giving a path such as
                        // <curdir>\SMSQLConfig_03_07_<year>_09.05.03.xml.
                        ControlFilePath = strCurDir + "\\";
                        ControlFilePath = ControlFilePath + "SMSQLConfig_" + strCurTime + ".xml";
                    }

                }
                else
                {
                    WriteDebug("ExportObject switch is not specified.Not checking for config file path.");
                }


                // Only a null Section selects ALL. Any supplied list, even an empty one, is
                // handled by the loop below.
                if (Section == null)
                {
                    WriteVerbose("There is no section specified. All sections will be exported");
                    m_eSection = CONTROL_FILE_SECTION.ALL;
                }
                else
                {
                    int iLoop;
                    bool bIsInvaid;
                    // Holds the string for all sections specified.
                    strName = string.Empty;

                    strLog2 = "The following section name is invalid: ";
                    bIsInvaid = false;
                    // Starts from NULL and ORs in one flag per recognized name. Repeating a name
                    // leaves the flags unchanged but lists the name twice in the log message.
                    m_eSection = CONTROL_FILE_SECTION.NULL;
                    for (iLoop = 0; iLoop < Section.Length; iLoop++)
                    {
                        // Matching is case-insensitive. Note that the user-facing name
                        // "snapmirrorvolume" maps to the SNAPMIRROR flag.
                        if (Section[iLoop].ToLower() == "storage")
                        {
                            m_eSection |= CONTROL_FILE_SECTION.STORAGE;
                            strName = strName + Section[iLoop] + " ";
                        }
                        else if (Section[iLoop].ToLower() == "notification")
                        {
                            m_eSection |= CONTROL_FILE_SECTION.NOTIFICATION;
                            strName = strName + Section[iLoop] + " ";
                        }
                        else if (Section[iLoop].ToLower() == "verification")
                        {
                            m_eSection |= CONTROL_FILE_SECTION.VERIFICATION;
                            strName = strName + Section[iLoop] + " ";
                        }
                        else if (Section[iLoop].ToLower() == "report")
                        {
                            m_eSection |= CONTROL_FILE_SECTION.REPORT;
                            strName = strName + Section[iLoop] + " ";
                        }
                        else if (Section[iLoop].ToLower() == "backup")
                        {
                            m_eSection |= CONTROL_FILE_SECTION.BACKUP;
                            strName = strName + Section[iLoop] + " ";
                        }
                        else if (Section[iLoop].ToLower() == "scheduledjob")
                        {
                            m_eSection |= CONTROL_FILE_SECTION.SCHEDULEDJOB;
                            strName = strName + Section[iLoop] + " ";
                        }
                        else if (Section[iLoop].ToLower() == "clonejob")
                        {
                            m_eSection |= CONTROL_FILE_SECTION.CLONEJOB;
                            strName = strName + Section[iLoop] + " ";
                        }
                        else if (Section[iLoop].ToLower() == "snapmirrorvolume")
                        {
                            m_eSection |= CONTROL_FILE_SECTION.SNAPMIRROR;
                            strName = strName + Section[iLoop] + " ";
                        }
                        else if (Section[iLoop].ToLower() == "runcommand")
                        {
                            m_eSection |= CONTROL_FILE_SECTION.RUNCOMMAND;
                            strName = strName + Section[iLoop] + " ";
                        }
                        else if (Section[iLoop].ToLower().CompareTo("monitor") == 0)
                        {
                            m_eSection |= CONTROL_FILE_SECTION.MONITOR;
                            strName = strName + Section[iLoop] + " ";
                        }
                        else
                        {
                            // Unrecognized names are gathered rather than stopping the loop, so
                            // every bad name appears in a single message.
                            bIsInvaid = true;
                            strLog2 = strLog2 + Section[iLoop] + " ";
                        }
                    }//End of for loop

                    // On any invalid name, the method returns false with m_eSection still holding
                    // the valid names. If the user then chooses to continue, Invoke exports only
                    // those sections, or refuses when none were valid.
                    if (bIsInvaid)
                    {
                        strLog2 = strLog2 + ". \nPlease specify the name from the following list.\n" + "[storage,notification,verification,monitor,report,backup,scheduledjob,clonejob,snapmirrorvolume,runcommand]";
                        WriteObject(strLog2);
                        return false;
                    }

                    strLog.Add(String.Format("The sections [{0}] will be exported from Server: {1}.", strName, Server));

                }

                // If we reach this point then all the input paramters are valid.
                WriteVerbose("All the Input Parameters are valid.");
                return true;
            }
            catch (Exception ex)
            {
                // Reports the exception through the agent helper first, then raises a terminating
                // error with the formatted details.
                SMSQLPSAgent.WriteObject(this, ex, _apicontext);
                WriteDebug("An exception occurred while validating Input. \n Details : " + ex.Message + " .");

                this.ThrowTerminatingError(new ErrorRecord(new Exception("An Unexpected Error occured while executing export-config.\n Details: " + SMSQLErrorHandler.Format(ex)),
                                                            "[export-config :: operation failed]",
                                                            ErrorCategory.OpenError,
                                                            this));
                return false;
            }
        }

        /// <summary>
        /// Per-record flow: connect, validate, confirm, then Invoke. Each failure ends in a
        /// terminating error.
        /// </summary>
        protected override void ProcessRecord()
        {
            try
            {
                WriteDebug("export-config::ProcessRecord-begin");
                // A new agent is built for every record and given dbInstInfo before connecting, so
                // Invoke sees this record's connection state.
                m_PSAgent = new SMSQLPSAgent(Server, this);
                m_PSAgent.info = dbInstInfo;
                uint uRet = 0;

                WriteObject("Connecting to server: [" + Server + "]");
                // ConnectToSMSQL signals success with 0. Any other value stops the cmdlet before
                // parameters are validated.
                uRet = m_PSAgent.ConnectToSMSQL(Server);
                if (0 != uRet) // Failed to connect.
                {
                    WriteObject("Failed to connect to Server: [" + Server + "]");
                    ThrowTerminatingError(new ErrorRecord(new Exception("Failed to invoke the export operation."),
                                                            "[export-config failed]",
                                                            ErrorCategory.OpenError,
                                                            this));
                    return;
                }

                // Process export-config
                WriteVerbose("Processing export-config...");
                List<string> strLog = null;
                // Validation runs only after a successful connection, so an unreachable server
                // fails first even when the other parameters are also wrong.
                bool bRet = ValidateInput(out strLog);


                // The log list is emitted whatever the validation result, letting the
                // administrator inspect it before the prompt that follows.
                base.WriteObject(strLog);
                if (bRet == false)
                {
                    // After a failed validation, the administrator may force the export. This path
                    // skips the ShouldProcess confirmation used on the success path.
                    if (ShouldContinue("Please check the results of the Input validation above. Do you still want to continue with the export anyway", "SnapManager for SQL Server"))
                    {
                        WriteDebug("Input Parameters validation failed..Still continuing with the configuration export as Admin has confirmed to continue with the operation ");
                        WriteVerbose("The configuration export will continue as the Administrator has choosen to continue with the operation.");
                    }
                    else
                    {
                        ThrowTerminatingError(new ErrorRecord(new Exception("Input Not Valid"),
                                                                "[export-config: Input validation failed]",
                                                                ErrorCategory.InvalidArgument,
                                                                this));
                        return;
                    }
                }
                else
                {
                    WriteObject("The input parameters validation successful.");

                    // Confirm the user action
                    if (!ShouldProcess(Server, "export-config"))
                    {
                        ThrowTerminatingError(new ErrorRecord(new Exception("The cmdlet was cancelled by the Administrator."),
                                                            "Operation Cancelled.",
                                                            ErrorCategory.OperationStopped,
                                                            "export-config"));

                        return;
                    }
                    WriteDebug("Proceeding with export-config. ");
                    WriteObject("Proceeding with [export-config]");
                }

                // Invoke reports its own reason through WriteObject or WriteError; here a false
                // result is turned into a terminating error.
                if (Invoke() == false)
                {
                    ThrowTerminatingError(new ErrorRecord(new Exception("Failed to invoke the configuration export operation."),
                                                            "[export-config failed]",
                                                            ErrorCategory.OpenError,
                                                            this));

                    return;
                }

                WriteDebug("Invoke successful.");
            }
            catch (Exception ex)
            {
                // Exceptions from connection, validation or Invoke are reported through the agent
                // helper and then rethrown as a terminating OpenError.
                SMSQLPSAgent.WriteObject(this, ex, _apicontext);
                WriteDebug("An unexpected Error occured while executing export-config.\n Details: " + SMSQLErrorHandler.FormatEx(ex));
                ThrowTerminatingError(new ErrorRecord(new Exception("An unexpected Error occured while executing export-config.\n Details: " + SMSQLErrorHandler.Format(ex)),
                                                        "[export-config :: operation failed]",
                                                        ErrorCategory.OpenError,
                                                        this));

                return;
            }
            finally
            {
                WriteDebug("export-config::ProcessRecord-end");
            }
        }
        #endregion
        /// <summary>
        /// Gathers client settings from the chosen registry, asks the service to serialize the
        /// configuration for m_eSection, and delivers the result. Returns false on any failure
        /// after writing a message.
        /// </summary>
        public bool Invoke()
        {
            try
            {
                WriteDebug("export-config::Invoke-begin");

                // Reached with NULL when every supplied section name was invalid and the
                // administrator chose to continue anyway.
                if (m_eSection == CONTROL_FILE_SECTION.NULL)
                {
                    WriteObject("There is no section for export.");
                    return false;
                }

                WriteObject("Getting all the client side settings for export on [" + Server + "]");

                // Lowercased on both sides so that the host comparisons below are
                // case-insensitive.
                string strLocalHost = System.Net.Dns.GetHostName().ToLower();
                // Strips a named-instance suffix so that the registry is opened on the host, not
                // on "host\instance".
                int i = Server.IndexOf("\\");
                if (i != -1)
                {
                    strServer = Server.Substring(0, i);
                }
                else
                {
                    strServer = Server;
                }

                SmwVerifyInfoOnClient verifyInfo = new SmwVerifyInfoOnClient();

                RegistryKey filehandle = null;
                // Registry source: the local machine when Server is this host. For a cluster, the
                // active node, or the local machine if the active node is this host or cannot be
                // determined. Otherwise the remote machine named by strServer.
                if (strServer.ToLower() == strLocalHost)
                {
                    // Local Machine
                    filehandle = Registry.LocalMachine;
                }
                else if (true == m_PSAgent.m_bMSCS)
                {
                    // Cluster Environment
                    WriteObject("[" + Server + "] is cluster instance.");

                    if ((m_PSAgent.m_ClusterNodes.strActiveNode != null) && (m_PSAgent.m_ClusterNodes.strActiveNode != string.Empty))
                    {
                        WriteObject("Active node name: " + m_PSAgent.m_ClusterNodes.strActiveNode);

                        if (m_PSAgent.m_ClusterNodes.strActiveNode.ToLower() == strLocalHost)
                        {
                            filehandle = Registry.LocalMachine;
                        }
                        else
                        {
                            // Remote machine.
                            filehandle = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, m_PSAgent.m_ClusterNodes.strActiveNode);
                        }
                    }
                    else
                    {
                        WriteObject("Cannot get active node name. Local host is [" + strLocalHost + "]");
                        filehandle = Registry.LocalMachine;
                    }
                }
                else
                {
                    filehandle = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, strServer);
                }
                WriteVerbose("Open client key");
                // Opened read-only. The helpers below receive the handle by ref and read
                // individual values from it.
                RegistryKey clientkeyhandle = filehandle.OpenSubKey(SMSQLKeyStringsBase.CLIENT_KEY, false);

                // Mount Server
                WriteVerbose("Get verification server from registry.");
                verifyInfo.strVerServer = SmSqlPsConfig.GetClientCfgSetting(ref clientkeyhandle, SMSQLKeyStringsBase.CLIENT_KEY_MOUNT_SERVER);

                // Mount Server Authentication
                WriteVerbose("Get authentication setting from registry.");
                // A zero DWORD means SQL authentication, so the mount-server login is read. A
                // nonzero value means Windows authentication, and the login is left null.
                uint ui = SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientkeyhandle, SMSQLKeyStringsBase.CLIENT_KEY_MOUNTSERVER_NTAUTH);
                if (ui == 0)
                {
                    verifyInfo.bNTAuth = false;
                    verifyInfo.strMountServerLogin = SmSqlPsConfig.GetClientCfgSetting(ref clientkeyhandle, SMSQLKeyStringsBase.CLIENT_KEY_MOUNTSERVER_LOGIN);
                }
                else
                {
                    verifyInfo.bNTAuth = true;
                    verifyInfo.strMountServerLogin = null;
                }

                //DBCC
                verifyInfo.bNoIndex = false;
                verifyInfo.bAllErrMsg = false;
                verifyInfo.bNoInFoMsg = true;
                verifyInfo.bTabLock = false;
                verifyInfo.bPhyOnly = true;
                verifyInfo.bAttachDb = false;
                WriteVerbose("Get DBCC settings from registry.");
                SMSQLClientCommon.SMConfigBase.GetDBCCOptions(ref clientkeyhandle, out verifyInfo.bNoIndex, out verifyInfo.bAllErrMsg, out verifyInfo.bNoInFoMsg, out verifyInfo.bTabLock, out verifyInfo.bPhyOnly, out verifyInfo.bAttachDb);

                //Defaults
                verifyInfo.bDBCC = true;
                verifyInfo.bDBCC2 = false;
                verifyInfo.bDelete = true;
                verifyInfo.bUpdateStatistics = true;


                // Backup related settings.
                // client side settings.
                GaldaLor.SnapManager.SMSQLServices.SmwBackupSettingsOnClient ClientBackupSettings = new GaldaLor.SnapManager.SMSQLServices.SmwBackupSettingsOnClient();
                WriteVerbose("Get backup client side settings from registry.");
                // Retention and verification counts are stored as DWORD values and converted to
                // uint one by one.
                ClientBackupSettings.uUseRecent = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientkeyhandle, SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_USERECENT));
                ClientBackupSettings.uUseRecentAdvanced = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientkeyhandle, SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_USERECENT_ADV));
                ClientBackupSettings.uKeepLastNSnapshotOpt = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientkeyhandle, SMSQLKeyStringsBase.CLIENT_DELETE_BACKUPS_OPTION));
                ClientBackupSettings.uKeepLastNSnapshotLogOpt = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientkeyhandle, SMSQLKeyStringsBase.CLIENT_DELETE_LOG_BACKUPS_OPTION));
                ClientBackupSettings.uKeepLastNSnapshot = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientkeyhandle, SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPNUM_KEY));
                ClientBackupSettings.uKeepLastNSnapshotOlder = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientkeyhandle, SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPOLDER_KEY));
                ClientBackupSettings.uKeepLastNSnapshotLogs = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientkeyhandle, SMSQLKeyStringsBase.CLIENT_DELLOGSNAP_KEEPNUM_KEY));
                ClientBackupSettings.uKeepLastNSnapshotLogsOlder = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientkeyhandle, SMSQLKeyStringsBase.CLIENT_DELLOGSNAP_KEEPOLDER_KEY));
                ClientBackupSettings.uVerifyLastNSnapshot = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientkeyhandle, SMSQLKeyStringsBase.CLIENT_DBCCONLY_NUM_KEY));
                // Unlike its neighbours, this UTM day setting is read as a string value rather
                // than a DWORD.
                ClientBackupSettings.uKeepLastNSnapshotOlderDayUtm = SmSqlPsConfig.GetClientCfgSetting(ref clientkeyhandle, SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY);
                ClientBackupSettings.uKeepLastNSnapshotUtm = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientkeyhandle, SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPNUM_UTM_KEY));
                ClientBackupSettings.uKeepLastNSnapshotOptUtm = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientkeyhandle, SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY));
                
                string strMsg;
                string strConfigExport = "";
                uint uRet = 0;
                try
                {
                    WriteObject("Export the settings ...");
                    // The service builds the export for the selected sections. It receives the
                    // local settings gathered above plus the agent's host and credentials, and
                    // fills strConfigExport.
                    m_PSAgent.m_PSPrvdr.config.ExportConfigureToString(Server, m_PSAgent.strHost,
                        (uint)m_eSection, verifyInfo, ClientBackupSettings,
                        m_PSAgent.m_strUserName,
                        m_PSAgent.m_strPassword,
                        out strConfigExport);

                }
                catch (FaultException<SmException> fex)
                {
                    // A typed SmException fault carries an error code. It is checked after the try
                    // block instead of returning here, so it gets its own message.
                    uRet = fex.Detail.ErrorCode;
                }
                catch (FaultException fex)
                {
                    // An untyped fault or any other exception ends the export immediately with a
                    // message pointing to the Windows event log.
                    strMsg = "Fail to get configuration info from server [" + Server + "]. Please check Windows event log for detailed information.\n" + fex.Message;
                    WriteObject(strMsg);
                    return false;

                }
                catch (Exception ex)
                {
                    strMsg = "Fail to get configuration info from server [" + Server + "]. Please check Windows event log for detailed information.\n" + ex.Message;
                    WriteObject(strMsg);
                    return false;
                }


                // Nonzero only when the service raised an SmException fault with a nonzero code.
                if (uRet != 0)
                {
                    strMsg = "Fail to export current configuration of server [" + Server + "]. Please check Windows event log for detailed information.";
                    WriteObject(strMsg);
                    return false;
                }

                // Object export deserializes the service's text into SmSqlConfigure; file export
                // writes the text unchanged.
                if ((bool)(exportobject) == true)
                {
                    //Export Object
                    GaldaLor.SnapManager.SMSQLServices.SmSqlConfigure obData = null;
                    try
                    {
                        obData = SMSQLSerializationHelper.Deserialize<GaldaLor.SnapManager.SMSQLServices.SmSqlConfigure>(strConfigExport);
                    }
                    catch (Exception ex)
                    {
                        WriteObject("An Error occured while de-serializing the configuration information.");
                        // The null check guards the message output so that an exception without
                        // text writes nothing extra.
                        if (ex != null && !string.IsNullOrEmpty(ex.Message))
                        {
                            WriteObject(ex.Message);
                        }
                        return false;
                    }

                    // A deserializer that yields null without throwing is treated as a failed
                    // export.
                    if (obData == null)
                    {
                        WriteObject("Error:The deserialized SnapManager configuration information is null/empty.");
                        return false;
                    }

                    // The configuration object is written to the pipeline for further scripting.
                    WriteObject(obData);
                }
                else
                {
                    // Export to a file.
                    File.WriteAllText(ControlFilePath, strConfigExport);
                    // Reached only after WriteAllText succeeds. That call overwrites
                    // ControlFilePath, which ValidateInput either confirmed with the administrator
                    // or generated fresh.
                    strMsg = "The configuration is exported successfully to " + ControlFilePath;
                    WriteObject(strMsg);
                }
                return true;

            }
            catch (Exception ex)
            {
                // Non-terminating here; the false result lets ProcessRecord raise the terminating
                // error.
                WriteError(new ErrorRecord(new Exception("An error occurred while invoking configuration export. Please retry the operation.Details : " + SMSQLErrorHandler.Format(ex)),
                                            "Error: export-config ",
                                            ErrorCategory.InvalidResult,
                                            this));
                return false;
            }
            finally
            {
                WriteDebug("export-config::Invoke-end");
            }

        }
        #region IDisposable Members
        /// <summary>
        /// Any exception from the base EndProcessing is swallowed so that it does not surface to
        /// the pipeline.
        /// </summary>
        protected override void EndProcessing()
        {
            try
            {
                base.EndProcessing();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Can be called from user code and from the finalizer; bDisposed makes the cache flush
        /// happen only on the first call.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (bDisposed == false)
                {
                    // Clears the provider cache held by the service factory.
                    SmSqlServiceFactory.FlushProviderCache();
                }
            }
            catch (Exception) { } // squlsh / eat exceptions here
            finally
            {
                // Runs even if the flush throws, so the agent reference is always dropped and the
                // instance is marked disposed.
                m_PSAgent = null;
                bDisposed = true;
            }
        }
        #endregion
    }
}
