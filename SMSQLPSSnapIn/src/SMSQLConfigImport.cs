/*
 * Imports a configuration from an XML control file as a PowerShell cmdlet. It connects to the
 * target server, checks the parameters, and sends the file text to the server-side
 * ValidateConfigure call; with -ValidateAndApply it also writes the parsed settings back.
 * ProcessRecord drives a fixed order: connect, ValidateInput, confirmation, then Invoke.
 * ValidateInput builds the m_eSection bit mask that Invoke, ApplyCommonConfigureSettings and the
 * run command helpers all read, and that the backup step can widen. Parsed results land in the m_
 * fields that Invoke fills; common sections are applied directly and storage data goes to an
 * asynchronous invoker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security;

using Microsoft.Win32;

using System.ServiceModel;
using System.Net;
using System.Security.Principal;

using GaldaLor.SnapManager.SMSQLServices;

[assembly: CLSCompliant(true)]

namespace SMSQLPSSnapIn
{
    /// <summary>
    /// Cmdlet Import-config. SupportsShouldProcess lets ShouldProcess in ProcessRecord honour
    /// -WhatIf and -Confirm; under -WhatIf ShouldProcess returns false, so the run ends with the
    /// cancellation error instead of importing. IDisposable is used to flush the provider cache
    /// once when the instance is released.
    /// </summary>
    [Cmdlet(VerbsData.Import, "config", SupportsShouldProcess = true)]
    public class SMSQLConfigImport : Cmdlet, IDisposable
    {
        /// <summary>
        /// Connection result that ProcessRecord accepts alongside 0: a server that returns this
        /// code is still imported into, with a message that the control file will configure it. Any
        /// other nonzero result ends the run.
        /// </summary>
        private const uint SM_ERR_SERVER_NOT_CONFIGED = 0xC0040803;

        // Storage
        private CONTROL_FILE_SECTION m_eSection;
        /// <summary>
        /// Host part of Server, set in Invoke by cutting at the first backslash; it decides whose
        /// registry supplies the client settings baseline.
        /// </summary>
        private string strServer;

        /// <summary>
        /// This field and the ones through m_vldList start out null and are the out results of
        /// ValidateConfigure in Invoke. Later steps test them for null to decide whether the
        /// control file held that kind of data; ApplyCommonConfigureSettings also reads m_pNewSvr
        /// and m_snapMirrorVolumeList.
        /// </summary>
        private SmwCommonConfigure m_commConfig;
        private SmSqlInstances m_pSvr;
        private SmSqlInstances m_pNewSvr;
        private SmSqlSnapInfosMultiDbPerDisk m_pMDBs;
        private SmSqlSnapInfosMultiDbPerDisk m_pNewMDBs;
        /// <summary>
        /// Source volumes with their current destination lists, matched against the control file's
        /// saved source and destination pairs in the SnapMirror step of
        /// ApplyCommonConfigureSettings.
        /// </summary>
        private SmSqlSnapMirrorVolume[] m_snapMirrorVolumeList;
        /// <summary>
        /// Together with m_pSvr and m_pNewSvr, this must be non-null for the storage step in Invoke
        /// to run; otherwise that step reports that the file holds no storage layout data.
        /// </summary>
        private SmLunList m_vldList;
        

        /// <summary>
        /// Set at the end of every Dispose call, so later calls skip the cache flush.
        /// </summary>
        protected bool bDisposed = false;
        /// <summary>
        /// The finalizer falls back to Dispose, which catches every Exception, so nothing thrown by
        /// the flush escapes here.
        /// </summary>
        ~SMSQLConfigImport()
        {
            Dispose();
        }

        /// <summary>
        /// Agent created on each ProcessRecord call. It holds the connection, the cluster node
        /// data, the credentials and the m_PSPrvdr proxies that every apply step calls through;
        /// Dispose sets it to null.
        /// </summary>
        public SMSQLPSAgent m_PSAgent = null;
        /// <summary>
        /// Backing store for most parameters: the properties below forward straight into this
        /// object, and Invoke reads flags such as ValidateAndApply, bAllowLocal and the four DBCC
        /// related booleans from it directly rather than through the properties.
        /// </summary>
        private SMWConfigureData data = new SMWConfigureData();
        /// <summary>
        /// Instance and database lists that ValidateInput echoes into the log. ProcessRecord also
        /// hands them to the agent as its info before connecting.
        /// </summary>
        public SMPSDatabaseInfo dbInstInfo = new SMPSDatabaseInfo();
        /// <summary>
        /// Backing field of the apicontext switch; it is passed to SMSQLPSAgent.WriteObject when
        /// exceptions are reported and copied onto the asynchronous invoker.
        /// </summary>
        public bool _apicontext = false;
        #region parameter defintion

        /// <summary>
        /// Target given as host or host\instance. When left empty, ValidateInput fills in the local
        /// machine name; Invoke and the report step cut it at a backslash to get the host.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias(new[] { "svr" })]
        public string Server
        {
            get { return this.data.Server; }
            set { this.data.Server = value; }
        }

        /// <summary>
        /// Path of the control file. ValidateInput rejects a name that does not end in .xml (any
        /// case) and a file that does not exist; Invoke reads the whole file as text and sends it
        /// to the server.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias(new[] { "config" })]
        public string ControlFilePath
        {
            get { return this.data.ControlFilePath; }
            set { this.data.ControlFilePath = value; }
        }

        /// <summary>
        /// Section names chosen for import, matched case-insensitively in ValidateInput; leaving
        /// the parameter out selects ALLSECTIONS.
        /// </summary>
        [Alias( new[]{"sect"})]
        [Parameter(Mandatory = false)]
        public string[] Section
        {
            get { return this.data.SectionList; }
            set { this.data.SectionList = value; }
        }

        /// <summary>
        /// Without this switch, Invoke stops after server-side validation and reports success; with
        /// it, the parsed settings are written.
        /// </summary>
        [Alias(new[] { "apply" })]
        [Parameter(Mandatory = false)]
        public SwitchParameter ValidateAndApply
        {
            get { return data.ValidateAndApply; }
            set { data.ValidateAndApply = value; }
        }

        /// <summary>
        /// Passed to ValidateConfigure. When set, it also makes Invoke ask for confirmation before
        /// applying anything.
        /// </summary>
        [Alias(new[] { "tolocal" })]
        [Parameter(Mandatory = false)]
        public SwitchParameter AllowLocal
        {
            get { return data.bAllowLocal; }
            set { data.bAllowLocal = value; }
        }

        /// <summary>
        /// UserName and Password must both be non-null when scheduledjob or clonejob is named in
        /// Section. They are also the account set on every Task Scheduler job this cmdlet creates.
        /// </summary>
        [Alias(new[] { "usr" })]
        [Parameter(Mandatory = false)]
        public string UserName
        {
            get { return this.data.UserName; }
            set { this.data.UserName = value; }
        }

        [Alias(new[] { "pwd" })]
        [Parameter(Mandatory = false)]
        public string Password
        {
            get { return this.data.Password; }
            set { this.data.Password = value; }
        }

        /// <summary>
        /// When set, imported scheduled tasks are created on every known cluster node instead of
        /// only on the active node or the agent host.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias(new[] { "cl" })]
        public SwitchParameter ClusterAware
        {
            get { return data.ClusterAware; }
            set { data.ClusterAware = value; }
        }


        /// <summary>
        /// This boolean and the next three feed the matching flags of the SmSqlConfigIn built for
        /// the storage import in Invoke, where they take the place of the values read from the
        /// control file.
        /// </summary>
        [Alias(new[] { "dbcc" })]
        [Parameter(Mandatory = false)]
        public bool DBCCBefore
        {
            get { return data.bDBCC; }
            set { data.bDBCC = value; }
        }

        [Alias(new[] { "dbcc2" })]
        [Parameter(Mandatory = false)]
        public bool DBCCAfter
        {
            get { return data.bDBCC2; }
            set { data.bDBCC2 = value; }
        }

        [Alias(new[] { "deletedbfile" })]
        [Parameter(Mandatory = false)]
        public bool DeleteOriginalDBFile
        {
            get { return data.bDelete; }
            set { data.bDelete = value; }
        }

        [Alias(new[] { "updatestatistics" })]
        [Parameter(Mandatory = false)]
        public bool UpdateStatisticsTable
        {
            get { return data.bUpdateStatistics; }
            set { data.bUpdateStatistics = value; }
        }
        /// <summary>
        /// Switch stored in _apicontext; it controls how SMSQLPSAgent.WriteObject reports
        /// exceptions and is copied onto the asynchronous invoker.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter apicontext
        {
            get { return this._apicontext; }
            set { this._apicontext = value; }
        }
        #endregion

        /// <summary>
        /// Announces the start and calls SMSQLPSAgent.SetBranding before any record is processed.
        /// </summary>
        protected override void BeginProcessing()
        {
            WriteVerbose("Starting import-config");
            WriteDebug("import-config::BeginProcessing");
            WriteObject("Initializing [import-config]");
            SMSQLPSAgent.SetBranding(this);
        }


        /// <summary>
        /// Checks the parameters and builds m_eSection, returning false at the first failed rule so
        /// ProcessRecord can ask whether to go on anyway. strLog collects notes for the caller to
        /// write, while failure messages go straight out through WriteObject or WriteVerbose. The
        /// rules run in order: server default, control file extension and existence, section names,
        /// then credentials for job sections. A false from an early rule therefore leaves
        /// m_eSection untouched.
        /// </summary>
        public bool ValidateInput(out List<string> strLog)
        {
            strLog = new List<string>();
            try
            {
                WriteObject("The input parameters are being validated.");
                WriteVerbose("Validating the Input Parameters ....");
                // Defaulting here writes through to data.Server, so Invoke and the apply steps see
                // the local machine name.
                if (string.IsNullOrEmpty(Server))
                {
                    Server = System.Environment.MachineName;

                    strLog.Add(string.Format("Defaulting to Local server : {0} as no Server is specified.", Server));
                }

                // The instance list is only logged; nothing in this method filters by it.
                if (dbInstInfo != null && dbInstInfo.instances != null && dbInstInfo.instances.Count > 0)
                {
                    strLog.Add("The configuration of the following SQL Server instances in host [" + Server + "] will be imported.");
                    foreach (string instance in dbInstInfo.instances)
                    {
                        strLog.Add(instance);
                    }
                }
                // Each database is logged as an instance and database pair, again without
                // affecting validation.
                if (dbInstInfo != null && dbInstInfo.dbInfo != null && dbInstInfo.dbInfo.Count > 0)
                {
                    strLog.Add("The configuration of the following Database instances in host [" + Server + "] will be imported.");
                    foreach (SMPSDatabase db in dbInstInfo.dbInfo)
                    {
                        strLog.Add(string.Format("SQL Server Instance: {0}, Database: {1}", db.strInstance, db.strDatabase));
                    }
                }
                // An empty path skips both checks; Invoke then fails when it tries to read the
                // file.
                if (string.IsNullOrEmpty(ControlFilePath) == false)
                {
                    // The extension check ignores case: "Config.XML" passes, while "config.txt"
                    // returns false with a message.
                    if (!ControlFilePath.ToLower().EndsWith(".xml"))
                    {
                        WriteObject("Please specify a control file with \"xml\" extension.");
                        return false;
                    }
                    
                    WriteVerbose("Validating the -Config parameter");
                    // Only existence is checked here; a path that exists but cannot be read fails
                    // later in Invoke.
                    if (File.Exists(ControlFilePath) == false)
                    {
                        WriteVerbose(ControlFilePath + " does not exist.");
                        return false;
                    }
                }
                    

                // A null Section means every section. An empty array instead leaves m_eSection at
                // NONE, which Invoke turns away as nothing selected.
                if (this.Section == null)
                {
                    WriteVerbose("There is no section specified. All sections will be imported");
                    this.m_eSection = CONTROL_FILE_SECTION.ALLSECTIONS;
                }
                else
                {
                    string strSectList = string.Empty;
                    string strWarn = "The following section name is invalid: ";
                    bool bError = false;
                    // Starts from NONE and ORs in one flag per recognised name, so duplicates are
                    // harmless: ["backup","BACKUP"] sets BACKUP once but lists it twice in the
                    // log.
                    m_eSection = CONTROL_FILE_SECTION.NONE;
                    for (int i = 0; i < Section.Length; i++)
                    {
                        // Each name is compared after ToLower. "snapmirrorvolume" maps to the
                        // SNAPMIRROR flag and "monitor" maps to MONITORING.
                        if (Section[i].ToLower() == "storage")
                            m_eSection |= CONTROL_FILE_SECTION.STORAGE;
                        else if (Section[i].ToLower() == "notification")
                            m_eSection |= CONTROL_FILE_SECTION.NOTIFICATION;
                        else if (Section[i].ToLower() == "verification")
                            m_eSection |= CONTROL_FILE_SECTION.VERIFICATION;
                        else if (Section[i].ToLower() == "report")
                            m_eSection |= CONTROL_FILE_SECTION.REPORT;
                        else if (Section[i].ToLower() == "backup")
                            m_eSection |= CONTROL_FILE_SECTION.BACKUP;
                        else if (Section[i].ToLower() == "scheduledjob")
                            m_eSection |= CONTROL_FILE_SECTION.SCHEDULEDJOB;
                        else if (Section[i].ToLower() == "clonejob")
                            m_eSection |= CONTROL_FILE_SECTION.CLONEJOB;
                        else if (Section[i].ToLower() == "snapmirrorvolume")
                            m_eSection |= CONTROL_FILE_SECTION.SNAPMIRROR;
                        else if (Section[i].ToLower() == "runcommand")
                            m_eSection |= CONTROL_FILE_SECTION.RUNCOMMAND;
                        else if (Section[i].ToLower().CompareTo("monitor")==0)
                            m_eSection |= CONTROL_FILE_SECTION.MONITORING;
                        else
                        {
                            // Unknown names are gathered into one warning and skipped, so every
                            // bad name is reported before the method returns false.
                            bError = true;
                            strWarn = strWarn + Section[i] + " ";
                            continue;
                        }
                        // Only recognised names reach this line, so the log lists just the
                        // sections that set a bit.
                        strSectList = strSectList + Section[i] + " ";
                    }

                    // Any unknown name fails the whole validation, even when the other names are
                    // valid; the warning ends with the accepted names.
                    if (bError == true)
                    {
                        strWarn += ". \nPlease specify the name from the following list.\n";
                        strWarn += "[storage,notification,verification,monitor,report,backup,scheduledjob,clonejob,snapmirrorvolume,runcommand]";
                        WriteObject(strWarn);
                        return false;
                    }

                    strLog.Add(string.Format("The sections [{0}] will be imported from Server: {1}.", strSectList, Server));
                }

                // Job sections need an account because ApplyCommonConfigureSettings sets it on the
                // Task Scheduler jobs it creates.
                if ((m_eSection & CONTROL_FILE_SECTION.SCHEDULEDJOB) == CONTROL_FILE_SECTION.SCHEDULEDJOB || (m_eSection & CONTROL_FILE_SECTION.CLONEJOB) == CONTROL_FILE_SECTION.CLONEJOB)
                {
                    // Both values must be non-null; empty strings pass here and are checked again
                    // when the jobs are created.
                    if (UserName == null || Password == null)
                    {
                        WriteObject("To import scheduled job, please provide user credentials.\n");
                        return false;
                    }
                }

                WriteVerbose("All the Input Parameters are valid.");
                return true;
            }
            catch (Exception ex)
            {
                // An unexpected exception is written through the agent helper and then raised as a
                // terminating error, which ends the cmdlet.
                SMSQLPSAgent.WriteObject(this, ex, this.apicontext);
                WriteDebug("An exception occurred while validating Input. \n Details : " + ex.Message + " .");
                ThrowTerminatingError(new ErrorRecord(new Exception("An Unexpected Error occured while executing import-config.\n Details: " + SMSQLClientCommon.SMSQLErrorHandler.Format(ex)), "[import-config :: operation failed]", ErrorCategory.OpenError, this));
                return false;
            }
        }


        /// <summary>
        /// Runs the import for each pipeline record: it creates and connects the agent, validates
        /// input, asks for confirmation and calls Invoke. A connection error other than
        /// SM_ERR_SERVER_NOT_CONFIGED, a declined prompt, or a false from Invoke each end the run
        /// with a terminating error. Unexpected exceptions are written and raised the same way.
        /// </summary>
        protected override void ProcessRecord()
        {
            try
            {
                WriteDebug("import-config::ProcessRecord-begin");
                // The agent is built from Server before ValidateInput runs, so the local-name
                // default applies only to the steps after validation.
                m_PSAgent = new SMSQLPSAgent(Server, this);
                m_PSAgent.info = dbInstInfo;
                uint ulArg = 0;
                WriteObject("Connecting to server: [" + Server + "]");
                m_PSAgent.bShowError = false;
                ulArg = m_PSAgent.ConnectToSMSQL(Server);
                // Zero and SM_ERR_SERVER_NOT_CONFIGED both count as connected; any other code
                // stops the import here.
                if (ulArg != 0 && ulArg != SM_ERR_SERVER_NOT_CONFIGED)
                {
                    WriteObject("Failed to connect to Server: [" + Server + "]");
                    ThrowTerminatingError(new ErrorRecord(new Exception("Failed to invoke the import operation."), "[import-config failed]", ErrorCategory.OpenError, this));
                    return;
                }

                //imported system is not configured, it's ok.
                if (ulArg == SM_ERR_SERVER_NOT_CONFIGED)
                {
                    // The message names the control file path as given, before ValidateInput has
                    // checked it.
                    WriteObject("Configure the server using control file [" + ControlFilePath + "]");
                }

                WriteVerbose("Processing import-config...");
                List<string> strLog = null;
                // The log is written even when validation fails, so the user sees what was checked
                // before the prompt below.
                bool bResult = ValidateInput(out strLog);
                WriteObject(strLog);
                if (bResult == false)
                {
                    // A failed validation is not final: ShouldContinue lets the user go on and
                    // bypasses the ShouldProcess check of the success branch. Declining ends with
                    // an InvalidArgument terminating error.
                    if (!ShouldContinue("Please check the results of the Input validation above. Do you still want to continue with the import anyway", "SnapManager for SQL Server"))
                    {
                        ThrowTerminatingError(new ErrorRecord(new Exception("Input Not Valid"), "[import-config: Input validation failed]", ErrorCategory.InvalidArgument, this));
                        return;
                    }

                    WriteDebug("Input Parameters validation failed..Still continuing with the configuration import as Admin has confirmed to continue with the operation ");
                    WriteVerbose("The configuration import will continue as the Administrator has choosen to continue with the operation.");
                }
                else
                {
                    WriteObject("The input parameters validation successful.");
                    // With valid input, ShouldProcess applies -WhatIf and -Confirm; a false result
                    // ends the run as cancelled.
                    if (!ShouldProcess(this.Server, "import-config"))
                    {
                        ThrowTerminatingError(new ErrorRecord(new Exception("The cmdlet was cancelled by the Administrator."), "Operation Cancelled.", ErrorCategory.OperationStopped, "import-config"));
                        return;
                    }

                    WriteDebug("Proceeding with import-config. ");
                    WriteObject("Proceeding with [import-config]");
                }
                // Invoke writes its own details, so a false result here only adds the terminating
                // error.
                if (!Invoke())
                {
                    ThrowTerminatingError(new ErrorRecord(new Exception("Failed to invoke the configuration import operation."), "[import-config failed]", ErrorCategory.OpenError, this));
                    return;
                }
                WriteDebug("Invoke successful.");

            }
            catch (Exception ex)
            {
                SMSQLPSAgent.WriteObject(this, ex, this.apicontext);
                WriteDebug("An unexpected Error occured while executing import-config.\n Details: " + SMSQLClientCommon.SMSQLErrorHandler.FormatEx(ex));
                ThrowTerminatingError(new ErrorRecord(new Exception("An unexpected Error occured while executing import-config.\n Details: " + SMSQLClientCommon.SMSQLErrorHandler.Format(ex)), "[import-config :: operation failed]", ErrorCategory.OpenError, this));
                return;
            }
            finally
            {
                WriteDebug("import-config::ProcessRecord-end");
            }
        }

        /// <summary>
        /// Validates the control file on the server and, when asked, applies it. It reads the file,
        /// picks the registry that holds the client settings, collects the current verification and
        /// backup client settings as a baseline, and calls ValidateConfigure to fill the m_ result
        /// fields. It then applies common settings and, if STORAGE is selected and storage data
        /// came back, starts the storage import asynchronously. It returns false on a read,
        /// validation or unexpected error; a validate-only run returns true.
        /// </summary>
        public bool Invoke()
        {
            try
            {
                WriteDebug("import-config::Invoke-begin");

                //read content from file
                String strConfigure = System.IO.File.ReadAllText(this.ControlFilePath);
                // This check comes after the file read, so a missing file fails first through the
                // catch below even when no section is selected.
                if (m_eSection == CONTROL_FILE_SECTION.NONE)
                {
                    WriteObject("There is no section selected for import.");
                    return false;
                }

                // Local host name in lower case, compared with the target to choose between the
                // local registry and a remote one.
                String strHost = Dns.GetHostName().ToLower();

                // Cut at the first backslash: "sqlhost\inst1" gives "sqlhost", and a name without
                // a backslash is used whole.
                int iIndex = Server.IndexOf("\\");

                if (iIndex != -1)
                {
                    strServer = Server.Substring(0, iIndex);
                }
                else
                {
                    strServer = Server;
                }
                

                SmwVerifyInfoOnClient verify = new SmwVerifyInfoOnClient();
                RegistryKey regCtrl = null;

                // Three cases choose the registry. If the target is this machine, the local
                // registry is used. If the target is a cluster, the active node's registry is
                // used: the local one when that node is this machine or when no active node is
                // known. Otherwise the remote registry of the target host is used.
                if (strServer.ToLower() == strHost)
                    regCtrl = Microsoft.Win32.Registry.LocalMachine;

                else if (m_PSAgent.m_bMSCS == true)
                {
                    WriteObject("[" + Server + "] is cluster instance.");
                    if (m_PSAgent.m_ClusterNodes.strActiveNode != null && m_PSAgent.m_ClusterNodes.strActiveNode != string.Empty)
                    {
                        WriteObject("Active node name: " + m_PSAgent.m_ClusterNodes.strActiveNode);
                        if (m_PSAgent.m_ClusterNodes.strActiveNode.ToLower() == strHost)
                            regCtrl = Microsoft.Win32.Registry.LocalMachine;
                        else
                            regCtrl = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, m_PSAgent.m_ClusterNodes.strActiveNode);
                    }
                    else
                    {
                        // With no active node name known, the local machine's registry supplies
                        // the client settings.
                        WriteObject("Cannot get active node name. Local host is [" + strHost + "]");
                        regCtrl = Microsoft.Win32.Registry.LocalMachine;
                    }
                }
                else
                {
                    // Remote access goes through RegistryKey.OpenRemoteBaseKey on the host part
                    // only, without any instance suffix.
                    regCtrl = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, strServer);
                }
           

                WriteVerbose("Open client key");
                // The client settings key is opened read-only; its values form the baseline sent
                // to ValidateConfigure.
                RegistryKey clientKey = regCtrl.OpenSubKey(SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_KEY);
                WriteVerbose("Get verification server from registry.");
                verify.strVerServer = SmSqlPsConfig.GetClientCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_KEY_MOUNT_SERVER);

                WriteVerbose("Get authentication setting from registry.");
                // A zero DWORD means SQL authentication, so the stored login is read as well. Any
                // nonzero value means Windows authentication, and no login is sent.
                uint ulvalue = SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_KEY_MOUNTSERVER_NTAUTH);
                if (ulvalue == 0)
                {
                    verify.bNTAuth = false;
                    verify.strMountServerLogin = SmSqlPsConfig.GetClientCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_KEY_MOUNTSERVER_LOGIN);
                }
                else
                {
                    verify.bNTAuth = true;
                    verify.strMountServerLogin = null;
                }
                
                //set default values
                verify.bNoIndex = false;
                verify.bAllErrMsg = false;
                verify.bNoInFoMsg = true;
                verify.bTabLock = false;
                verify.bPhyOnly = true;
                verify.bAttachDb = false;

                WriteVerbose("Get DBCC settings from registry.");
                SMSQLClientCommon.SMConfigBase.GetDBCCOptions(ref clientKey, out verify.bNoIndex,
                    out verify.bAllErrMsg, out verify.bNoInFoMsg, out verify.bTabLock, out verify.bPhyOnly,
                    out verify.bAttachDb);

                // These four verification flags are set to fixed values before the call rather
                // than read from the registry or the parameters.
                verify.bDBCC = true;
                verify.bDBCC2 = false;
                verify.bDelete = true;
                verify.bUpdateStatistics = true;

                // Backup client settings read as the baseline: recent-use options, delete options,
                // keep counts and the verify count. The UTM day value is read as a string and the
                // others are read as DWORDs.
                SmwBackupSettingsOnClient backupClientSettings = new SmwBackupSettingsOnClient();
                WriteVerbose("Get backup client side settings from registry.");
                backupClientSettings.uUseRecent = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_USERECENT));
                backupClientSettings.uUseRecentAdvanced = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_USERECENT_ADV));
                backupClientSettings.uKeepLastNSnapshotOpt = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DELETE_BACKUPS_OPTION));
                backupClientSettings.uKeepLastNSnapshotLogOpt = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DELETE_LOG_BACKUPS_OPTION));
                backupClientSettings.uKeepLastNSnapshot = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPNUM_KEY));
                backupClientSettings.uKeepLastNSnapshotOlder = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPOLDER_KEY));
                backupClientSettings.uKeepLastNSnapshotLogs = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DELLOGSNAP_KEEPNUM_KEY));
                backupClientSettings.uKeepLastNSnapshotLogsOlder = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DELLOGSNAP_KEEPOLDER_KEY));
                backupClientSettings.uVerifyLastNSnapshot = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DBCCONLY_NUM_KEY));
                backupClientSettings.uKeepLastNSnapshotOlderDayUtm = SmSqlPsConfig.GetClientCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY);
                backupClientSettings.uKeepLastNSnapshotUtm = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPNUM_UTM_KEY));
                backupClientSettings.uKeepLastNSnapshotOptUtm = Convert.ToUInt32(SmSqlPsConfig.GetClientDWORDCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY));

                string strArg = string.Empty;
                uint err = 0;
                try
                {
                    WriteObject("Validating imported data ...");
                    // One server call parses the control file text for the sections in m_eSection,
                    // checks it against the baseline settings and fills every result field.
                    // Credentials and the AllowLocal flag travel with it.
                    m_PSAgent.m_PSPrvdr.config.ValidateConfigure(Server, m_PSAgent.strHost, (uint)m_eSection, strConfigure, verify, backupClientSettings, data.bAllowLocal, m_PSAgent.m_strUserName, m_PSAgent.m_strPassword, out m_commConfig, out m_pSvr, out m_pNewSvr, out m_pMDBs, out m_pNewMDBs, out m_vldList, out m_snapMirrorVolumeList);
                }
                catch (FaultException<SmException> exp)
                {
                    // A typed FaultException carries an error code, which is kept and checked
                    // below instead of returning at once. This catch must come before the plain
                    // FaultException catch, as C# requires the derived type first.
                    err = exp.Detail.ErrorCode;
                }
                catch (FaultException exp)
                {
                    strArg = "Failed to validate imported settings on server [" + Server + "]. Details: " + exp.Message;
                    WriteObject(strArg);
                    return false;
                }
                catch (Exception exp)
                {
                    strArg = "Failed to validate imported settings on server [" + Server + "]. Details: " + exp.Message;
                    WriteObject(strArg);
                    return false;
                }

                // A nonzero code means the file is invalid or lacks the selected sections; only a
                // pointer to the report is written.
                if (err != 0)
                {
                    //Error handling is done in Verification gui. Ignore now.
                    strArg = "File " + this.ControlFilePath + " contains invalid configuration or doesn't contain the specified sections. Please check the report for detailed information.\n";
                    WriteObject(strArg);
                    return false;
                }

                // Validate-only mode writes nothing and counts as success.
                if (data.ValidateAndApply == false)
                {
                    strArg = "The configuration in file " + this.ControlFilePath + " has been validated successfully.\n";
                    WriteObject(strArg);
                    return true;
                }

                // Allowing moves to local disk adds a confirmation prompt; declining ends with a
                // terminating error.
                if (data.bAllowLocal == true)
                {
                    if (!ShouldContinue("You have specified to allow to migrate databases and logs to local disk. The imported data is not validated. Do you still want to continue with the import anyway?", "SnapManager for SQL Server"))
                    {
                        ThrowTerminatingError(new ErrorRecord(new Exception("Input Not Valid"), "[import-config: Input validation failed]", ErrorCategory.InvalidArgument, this));
                        return true;
                    }

                    WriteDebug("Input Parameters validation failed..Still continuing with the configuration import as Admin has confirmed to continue with the operation ");
                    WriteVerbose("The configuration import will continue as the Administrator has choosen to continue with the operation.");
               }

                // Common settings are applied before storage, and a failure there is only
                // reported, so the storage step still runs. ApplyCommonConfigureSettings may also
                // add the RUNCOMMAND bit to m_eSection, and that bit then reaches the async
                // invoker.
                if (m_commConfig != null)
                {
                    if (ApplyCommonConfigureSettings() == false)
                    {
                        strArg = "There is error when applying common settings.\n";
                        WriteObject(strArg);
                    }
                    else if(m_eSection != CONTROL_FILE_SECTION.NONE)
                    {
                       WriteObject("All imported common settings have been applied successfully.\n");
                    }
                }

                // Without the STORAGE bit, the import ends here as a success.
                if ((m_eSection & CONTROL_FILE_SECTION.STORAGE) != CONTROL_FILE_SECTION.STORAGE)
                {
                    return true;
                }

                // All three storage results must be present; a file without a storage layout still
                // counts as a success.
                if (m_vldList == null || m_pSvr == null || m_pNewSvr == null)
                {
                    WriteObject("There is no Storge Layout data in control file.\n");
                    return true;
                }

                //new DB data
                SmSqlConfigIn smConfig = new SmSqlConfigIn();

                //Set backup settings
                if ((m_commConfig != null) && (m_commConfig.verifyInfo != null) && m_commConfig.verifyInfo.verifyInfoClient != null)
                {
                    // Each flag starts from the control file value and is replaced when the
                    // parameter differs. The net result therefore always equals the cmdlet's
                    // value, the same as in the else branch.
                    smConfig.bDBCC = m_commConfig.verifyInfo.verifyInfoClient.bDBCC;
                    if (this.data.bDBCC != smConfig.bDBCC)
                    {
                        smConfig.bDBCC = this.data.bDBCC;
                    }
                    smConfig.bDBCC2 = m_commConfig.verifyInfo.verifyInfoClient.bDBCC2;
                    if (this.data.bDBCC2 != smConfig.bDBCC2)
                    {
                        smConfig.bDBCC2 = this.data.bDBCC2;
                    }
                    smConfig.bDelete = m_commConfig.verifyInfo.verifyInfoClient.bDelete;
                    if (this.data.bDelete != smConfig.bDelete)
                    {
                        smConfig.bDelete = this.data.bDelete;
                    }
                    smConfig.bUpdateStatistics = m_commConfig.verifyInfo.verifyInfoClient.bUpdateStatistics;

                    if (this.data.bUpdateStatistics != smConfig.bUpdateStatistics)
                    {
                        smConfig.bUpdateStatistics = this.data.bUpdateStatistics;
                    }
                }
                else
                {
                    // Without verification data in the file, the cmdlet's four flags are used
                    // directly.
                    smConfig.bDBCC = this.data.bDBCC;
                    smConfig.bDBCC2 = this.data.bDBCC2;
                    smConfig.bDelete = this.data.bDelete;
                    smConfig.bUpdateStatistics = this.data.bUpdateStatistics;
                }
                

                //set timestamp
                DateTime dtnow = DateTime.Now;
                // The timestamp uses local time as MM-DD-YYYY_HH.MM.SS, with month, day, hour,
                // minute and second padded to two digits. For example, month 3, day 7 at 9:05:42
                // gives "03-07-YYYY_09.05.42" with the four-digit year in place.
                string strMonth;
                string strDay;
                string strYear;
                string strHour;
                string strMinute;
                string strSecond;

                if (dtnow.Month < 10)
                    strMonth = "0" + System.Convert.ToString(dtnow.Month);
                else
                    strMonth = System.Convert.ToString(dtnow.Month);
                if (dtnow.Day < 10)
                    strDay = "0" + System.Convert.ToString(dtnow.Day);
                else
                    strDay = System.Convert.ToString(dtnow.Day);
                strYear = System.Convert.ToString(dtnow.Year);
                if (dtnow.Hour < 10)
                    strHour = "0" + System.Convert.ToString(dtnow.Hour);
                else
                    strHour = System.Convert.ToString(dtnow.Hour);
                if (dtnow.Minute < 10)
                    strMinute = "0" + System.Convert.ToString(dtnow.Minute);
                else
                    strMinute = System.Convert.ToString(dtnow.Minute);
                if (dtnow.Second < 10)
                    strSecond = "0" + System.Convert.ToString(dtnow.Second);
                else
                    strSecond = System.Convert.ToString(dtnow.Second);
                // The dash and underscore layout is built by String.Format from the padded parts
                // above.
                smConfig.wszTimeStamp = String.Format("{0}-{1}-{2}_{3}.{4}.{5}", strMonth, strDay, strYear, strHour, strMinute, strSecond);


                WriteObject("Applying the imported data ...");
                // The storage import runs as a config task. The invoker gets the original and new
                // instance data, m_pMDBs and m_pNewMDBs, the storage flags, the LUN list, the
                // section mask and the common config.
                SMSQLAsyncInvoker asyncInvoker = new SMSQLAsyncInvoker(this.m_PSAgent, this, SmTaskType.config);
                asyncInvoker.apicontext = this.apicontext;
                asyncInvoker.SetConfigInputData(m_pSvr, m_pNewSvr, m_pMDBs, m_pNewMDBs, smConfig, m_vldList,m_eSection, m_commConfig);
                asyncInvoker.LoadInvoker();
                // Returns true after StartInvoke returns.
                asyncInvoker.StartInvoke();
                return true;
            }
            catch (Exception exp)
            {
                // Any failure in this method, including a missing control file or an unreadable
                // registry key, is written as a non-terminating error and returns false;
                // ProcessRecord turns that false into a terminating error.
                WriteError(new ErrorRecord(new Exception("An error occurred while invoking configuration import. Please retry the operation." + "Details : " + SMSQLClientCommon.SMSQLErrorHandler.Format(exp)), "Error: import-config ", ErrorCategory.InvalidResult, this));
                return false;
            }
            finally
            {
                WriteDebug("import-config::Invoke-end");
            }

        }

        /// <summary>
        /// convert 5.0-5.1 run command settings to 5.2
        /// all backup entries will be backupallcommand.
        /// verify entry in 5.0-5.1 will be verifyallcommand.
        /// </summary>
        private void ConvertVersion50ToCurrentRunCmdSettings()
        {
            // Called only from the BACKUP step of ApplyCommonConfigureSettings. Errors are written
            // as non-terminating, so the backup step carries on.
            try
            {
                // Conversion needs the server-side backup settings; without them the method does
                // nothing.
                if (m_commConfig == null || m_commConfig.backupSettings == null || m_commConfig.backupSettings.bkupSettingsSrvr == null)
                    return;
                WriteObject("Coverting version 5.0 run command settings to current...");
                // When the conversion reports a change, RUNCOMMAND is added to m_eSection. The run
                // command step, which runs later in ApplyCommonConfigureSettings, then applies the
                // converted entries even if the user did not select that section.
                if (SmwRuncmdSettingsForOp.ConvertVersion50RunCmdSettings(m_commConfig))
                {
                    this.m_eSection |= CONTROL_FILE_SECTION.RUNCOMMAND;
                    WriteObject("Coverted version 5.0 RunCmd backup settings.\n");
                }
            }
            catch (Exception exp)
            {
                // This local strServer hides the field of the same name and only names the agent's
                // server in the message.
                string strServer = string.Empty;
                if (this.m_PSAgent != null && this.m_PSAgent.m_strServer != null)
                    strServer = this.m_PSAgent.m_strServer;
                WriteError(new ErrorRecord(new Exception("An error occurred while converting RunCmd settings on ." + strServer + ". Details : " + SMSQLClientCommon.SMSQLErrorHandler.Format(exp)), "Error: import-config ", ErrorCategory.InvalidResult, this));
            }
        }

        /// <summary>
        /// Writes the pre- and post-operation run commands for backup, verify, restore and clone
        /// from m_commConfig to the server through SetRunCmd. The caller has already made sure
        /// m_commConfig is not null. An exception stops the remaining operations and is written as
        /// a non-terminating error that names the last host tried.
        /// </summary>
        private void ApplyRunCmdSettings()
        {
            SmwRuncmdSettingsOnSrvr runcmd = null;
            string strServer = string.Empty;
            try
            {
                // Starts with the agent's server so the error message has a name even if no
                // command is sent.
                strServer = m_PSAgent.m_strServer;
                // There is nothing to apply unless the file held server-side run command settings.
                if (m_commConfig.runcmdSettings == null || m_commConfig.runcmdSettings.cmdSrvr == null)
                    return;
                runcmd = m_commConfig.runcmdSettings.cmdSrvr;
                WriteObject("Applying run command settings...\n");
                // The four operations are handled in this fixed order.
                EnumOp[] allops = 
                {
                    EnumOp.ENUM_BACKUPALL,
                    EnumOp.ENUM_VERIFYALL,
                    EnumOp.ENUM_RESTOREALL,
                    EnumOp.ENUM_CLONEALL
                };
                foreach (EnumOp op in allops)
                {
                    SmwRuncmdSettingsForOp cmd = null;
                    // Each operation takes its own entry from the server settings; a null entry
                    // leaves cmd null and skips the operation.
                    switch (op)
                    {
                        case EnumOp.ENUM_BACKUPALL:
                            if (runcmd.cmdBackup != null)
                                cmd = runcmd.cmdBackup;
                            break;
                        case EnumOp.ENUM_VERIFYALL:
                            if (runcmd.cmdVerify != null)
                                cmd = runcmd.cmdVerify;
                            break;
                        case EnumOp.ENUM_RESTOREALL:
                            if (runcmd.cmdRestore != null)
                                cmd = runcmd.cmdRestore;
                            break;
                        case EnumOp.ENUM_CLONEALL:
                            if (runcmd.cmdClone != null)
                                cmd = runcmd.cmdClone;
                            break;
                        default:
                            break;
                    }
                    if (cmd != null)
                    {
                        // A side is sent only if its host, path or arguments is non-empty or its
                        // error handling value is nonzero, so a blank entry makes no SetRunCmd
                        // call.
                        if (!string.IsNullOrEmpty(cmd.strCmdHostPre) || !string.IsNullOrEmpty(cmd.strCmdPathPre)  || !string.IsNullOrEmpty(cmd.strCmdArgsPre)  || cmd.eCmdHandleErrorsPre != 0)
                        {
                            // strServer is updated before the call so the catch names the host
                            // that failed.
                            strServer = cmd.strCmdHostPre;
                            // The first argument is true for the pre-operation command here and
                            // false for the post-operation one below; the sixth argument is true
                            // in both calls.
                            this.m_PSAgent.m_PSPrvdr.config.SetRunCmd(true, op, cmd.strCmdHostPre, cmd.strCmdPathPre, cmd.strCmdArgsPre, true, cmd.eCmdHandleErrorsPre);
                            WriteObject("Applied pre-operation run command settings...\n");
                        }

                        if (!string.IsNullOrEmpty(cmd.strCmdHostPost) || !string.IsNullOrEmpty(cmd.strCmdPathPost)  || !string.IsNullOrEmpty(cmd.strCmdArgsPost)  || cmd.eCmdHandleErrorsPost != 0)
                        {
                            strServer = cmd.strCmdHostPost;
                            this.m_PSAgent.m_PSPrvdr.config.SetRunCmd(false, op, cmd.strCmdHostPost, cmd.strCmdPathPost, cmd.strCmdArgsPost, true, cmd.eCmdHandleErrorsPost);
                            WriteObject("Applied post-operation run command settings...\n");
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // An error here is written without rethrowing, so ApplyCommonConfigureSettings
                // goes on with the next sections.
                WriteError(new ErrorRecord(new Exception("An error occurred while saving RunCmd settings on ." + strServer + ". Details : " + SMSQLClientCommon.SMSQLErrorHandler.Format(exp)), "Error: import-config ", ErrorCategory.InvalidResult, this));
            }
        }

        /// <summary>
        /// Applies the non-storage sections of m_commConfig, each guarded by its bit in m_eSection
        /// and by the presence of its data. A failure in one section is written and the next
        /// section is still tried. hr holds the latest failure code, and bSuccess records whether
        /// any section with data was processed. The method returns false only when both are set; a
        /// run that applied nothing returns true.
        /// </summary>
        private bool ApplyCommonConfigureSettings()
        {
            uint hr = 0;
            String snapshotPrefix;
            String strArg;
            bool bSuccess = false;

            try
            {
                // Past this check, every block below uses m_commConfig without needing another
                // null test.
                if (m_commConfig == null)
                {
                    strArg = "There is no common data imported.\n";
                    WriteObject(strArg);
                    return true;
                }

                // Returns true, so an empty selection is not reported as a failure.
                if (m_eSection == CONTROL_FILE_SECTION.NONE)
                {
                    strArg = "There is no section specified for import.\n";
                    WriteObject(strArg);
                    return true;
                }

                //active host
                SMSQLClientCommon.SmSqlSrvName SrvName = new SMSQLClientCommon.SmSqlSrvName(
                   this.Server,
                   this.m_PSAgent.m_ClusterNodes.strActiveNode,
                   m_PSAgent.bMSCS);

                // Host whose registry receives the client-side verification and backup settings.
                // It is derived from Server, the active cluster node and the cluster flag, and
                // lower-cased for comparison with this machine's name.
                string strHost = SrvName.GetConfigHost().ToLower();

                // The notification section is applied through two server calls built from one
                // SmNotifyInfo.
                if ((m_eSection & CONTROL_FILE_SECTION.NOTIFICATION) == CONTROL_FILE_SECTION.NOTIFICATION)
                {
                    if (m_commConfig != null && m_commConfig.notifyInfo != null)
                    {
                        WriteObject("Applying the notification settings ...");
                        SmNotifyInfo newNotifyInfo = new SmNotifyInfo();
                        // Email fields are copied only when the file holds an email block. The EMS
                        // and ASUP flags are copied regardless, and bFailedReport only with the
                        // email block.
                        if (m_commConfig.notifyInfo.emailNotifyInfo != null)
                        {
                            WriteObject(" - Applying the email notification settings ...");
                            newNotifyInfo.bNotifyAuto = m_commConfig.notifyInfo.emailNotifyInfo.bNotifyAuto;
                            newNotifyInfo.wszSmtpServer = m_commConfig.notifyInfo.emailNotifyInfo.strSmtpServer;
                            newNotifyInfo.wszTo = m_commConfig.notifyInfo.emailNotifyInfo.strTo;
                            newNotifyInfo.wszFrom = m_commConfig.notifyInfo.emailNotifyInfo.strFrom;
                            newNotifyInfo.wszSubject = m_commConfig.notifyInfo.emailNotifyInfo.strSubject;
                            newNotifyInfo.bLongMsg = m_commConfig.notifyInfo.emailNotifyInfo.bLongMsg;
                            newNotifyInfo.bAttachment = m_commConfig.notifyInfo.emailNotifyInfo.bAttachment;
                        }
                        newNotifyInfo.bEnableEMS = m_commConfig.notifyInfo.bEnableEMS;
                        newNotifyInfo.bEnableAsup = m_commConfig.notifyInfo.bEnableAsup;
                        if (m_commConfig.notifyInfo.emailNotifyInfo != null)
                            newNotifyInfo.bFailedReport = m_commConfig.notifyInfo.emailNotifyInfo.bFailedReport;

                        try
                        {
                            // Each catch maps a failure to hr and a message: a typed
                            // FaultException keeps its error code and looks up its description,
                            // while protocol, plain FaultException and general errors use 1.
                            m_PSAgent.m_PSPrvdr.config.SetNotificationSettings(newNotifyInfo);
                            strArg = "   Email notification settings are changed.";
                        }
                        catch (System.ServiceModel.ProtocolException exp)
                        {
                            hr = 1;
                            strArg = "   Failed to save notification settings. Details:" + exp.Message;
                        }
                        catch (System.ServiceModel.FaultException<SmException> exp)
                        {
                            hr = exp.Detail.ErrorCode;
                            strArg = "   Failed to save notification settings.\n" + SMSQLClientCommon.SMSQLHResult.GetErrorDescription((uint)hr);
                        }
                        catch (System.ServiceModel.FaultException exp)
                        {
                            hr = 1;
                            strArg = "   Failed to save notification settings. Details:" + exp.Message;
                        }
                        catch (Exception exp)
                        {
                            hr = 1;
                            strArg = "   Failed to save notification settings. Details:" + exp.Message;
                        }
                        this.WriteObject(strArg);

                        // This call is tried even when the first one failed, and it sends the same
                        // three flags set above.
                        WriteObject(" - Applying the auto support notification settings ...");
                        try
                        {
                            m_PSAgent.m_PSPrvdr.config.SetAsupRegistrySettings(newNotifyInfo.bEnableEMS, newNotifyInfo.bEnableAsup, newNotifyInfo.bFailedReport);
                            strArg = "   Auto support notification settings are changed.\n";
                        }
                        catch (System.ServiceModel.ProtocolException exp)
                        {
                            hr = 1;
                            strArg = "   Failed to save auto support notification settings. Details:" + exp.Message;
                        }
                        catch (System.ServiceModel.FaultException<SmException> exp)
                        {
                            hr = exp.Detail.ErrorCode;
                            strArg = "   Failed to save auto support notification settings.\n" + SMSQLClientCommon.SMSQLHResult.GetErrorDescription((uint)hr);
                        }
                        catch (System.ServiceModel.FaultException exp)
                        {
                            hr = 1;
                            strArg = "Failed to save auto support notification settings. Details:" + exp.Message;
                        }
                        catch (Exception exp)
                        {
                            hr = 1;
                            strArg = "   Failed to save auto support notification settings. Details:" + exp.Message;
                        }
                        this.WriteObject(strArg);
                        // Marks that notification data existed, whether or not the calls
                        // succeeded; failures show through hr.
                        bSuccess = true;
                    }
                    else
                    {
                        strArg = "There is no Notification information in the control file.\n";
                        WriteObject(strArg);
                    }
                }

                // The verification section has a client part written to the registry and a server
                // part sent through the agent.
                if ((m_eSection & CONTROL_FILE_SECTION.VERIFICATION) == CONTROL_FILE_SECTION.VERIFICATION)
                {
                    if (m_commConfig.verifyInfo != null)
                    {
                        if (m_commConfig.verifyInfo.verifyInfoClient != null)
                        {
                            // Client-side settings are written only when a verification server
                            // name is present. Without one, the client block is skipped, but the
                            // server-side settings below are still tried.
                            if(m_commConfig.verifyInfo.verifyInfoClient.strVerServer == null 
                                || m_commConfig.verifyInfo.verifyInfoClient.strVerServer == string.Empty)
                            {
                                strArg = "There is no verification server specified in the control file or with wrong tag. All other verification settings will be ignored.\n";
                                WriteObject(strArg);
                            }
                            else
                            {
                                WriteObject("Applying the verification client side settings...");
                                RegistryKey regCtrl = null;
                                // Uses the local registry when the config host is this machine,
                                // otherwise the remote registry of that host; the client key is
                                // opened writable.
                                if (strHost == Dns.GetHostName().ToLower())
                                {
                                    regCtrl = Microsoft.Win32.Registry.LocalMachine;
                                }
                                else
                                {
                                    regCtrl = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, strHost);
                                }
                                RegistryKey clientKey = regCtrl.OpenSubKey(SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_KEY, true);

                                SmSqlPsConfig.SetCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_KEY_MOUNT_SERVER, m_commConfig.verifyInfo.verifyInfoClient.strVerServer);
                                // NT authentication is stored as a DWORD of 1 or 0, the same key
                                // Invoke reads back, where zero means a SQL login.
                                SmSqlPsConfig.SetCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_KEY_MOUNTSERVER_NTAUTH, m_commConfig.verifyInfo.verifyInfoClient.bNTAuth == true?(uint)1:(uint)0);
                                SMSQLClientCommon.SMConfigBase.SetDBCCOptions(
                                            ref clientKey,
                                            m_commConfig.verifyInfo.verifyInfoClient.bNoIndex,
                                            m_commConfig.verifyInfo.verifyInfoClient.bAllErrMsg,
                                            m_commConfig.verifyInfo.verifyInfoClient.bNoInFoMsg,
                                            m_commConfig.verifyInfo.verifyInfoClient.bTabLock,
                                            m_commConfig.verifyInfo.verifyInfoClient.bPhyOnly,
                                            m_commConfig.verifyInfo.verifyInfoClient.bAttachDb);

                            }
                            
                        }

                        //server side
                        if (m_commConfig.verifyInfo.verifyInfoSrvr != null)
                        {
                            // Server-side settings need either drive letters allowed or a mount
                            // point directory other than an empty string; otherwise they are
                            // skipped.
                            if (!m_commConfig.verifyInfo.verifyInfoSrvr.bUseDrvLetterIfAvail && m_commConfig.verifyInfo.verifyInfoSrvr.strMountPointDir == string.Empty)
                            {
                                strArg = string.Format("The mount point directory is not specified correctly and it will be ignored.");
                            }
                            else
                            {
                                WriteObject("Applying the verification server side settings...");
                                try
                                {
                                    // Mount point settings go to the agent's server unless the
                                    // file names a different verification server. In that case the
                                    // part before its last backslash is used: "vhost\inst2" gives
                                    // "vhost". A name without a backslash leaves the agent's
                                    // server in place.
                                    String strVerificationServer = m_PSAgent.m_strServer;
                                    if (m_commConfig.verifyInfo.verifyInfoClient != null
                                        && !string.IsNullOrEmpty(m_commConfig.verifyInfo.verifyInfoClient.strVerServer)
                                        && m_commConfig.verifyInfo.verifyInfoClient.strVerServer != m_PSAgent.m_strServer)
                                    {
                                        int lastslash = m_commConfig.verifyInfo.verifyInfoClient.strVerServer.LastIndexOf("\\");
                                        if (lastslash != -1)
                                        {
                                            strVerificationServer = m_commConfig.verifyInfo.verifyInfoClient.strVerServer.Substring(0, lastslash);
                                        }
                                    }
                                    // A failure here is written as an error but does not set hr,
                                    // so it does not change the return value.
                                    m_PSAgent.m_PSPrvdr.config.SetMountPointRegSettings(strVerificationServer, m_commConfig.verifyInfo.verifyInfoSrvr.strMountPointDir, m_commConfig.verifyInfo.verifyInfoSrvr.bUseDrvLetterIfAvail);
                                    bSuccess = true;
                                }
                                catch (Exception exp)
                                {
                                    WriteError(new ErrorRecord(new Exception("An error occurred while applying mount point directory." + "Details : " + SMSQLClientCommon.SMSQLErrorHandler.Format(exp)), "Error: import-config ", ErrorCategory.InvalidResult, this));
                                }
                            }
                        }
                    }
                    else
                    {
                        strArg = "There is no Verification information in the control file.\n";
                        WriteObject(strArg);
                    }
                }

                // The report folder is shared and saved on whichever SQL Server host accepts the
                // share first.
                if ((m_eSection & CONTROL_FILE_SECTION.REPORT) == CONTROL_FILE_SECTION.REPORT)
                {
                    if (m_commConfig.reportFolder != null)
                    {
                        int ret = 0;
                        String CurrentReportLocation = null;
                        String CurrentReportServer = null;

                        bool IsDefaultReportLocation = false;
                        String strServer = m_PSAgent.m_strServer;
                        // Host part of the agent's server, cut at the last backslash.
                        int iServerPos = strServer.LastIndexOf('\\');
                        if (iServerPos != -1)
                            strServer = strServer.Substring(0, iServerPos);
                        // Asks the server for the current report folder and the server holding it.
                        m_PSAgent.m_PSPrvdr.config.GetReportFolderPath(out CurrentReportLocation, out CurrentReportServer, strServer, out IsDefaultReportLocation);

                        // A null report server falls back to the agent's full server name.
                        if (CurrentReportServer == null)
                        {
                            CurrentReportServer = this.m_PSAgent.m_strServer;
                        }

                        WriteObject("Applying report folder setting ...");
                        //Set share on primary SQL Server
                        if (string.Compare(CurrentReportServer, strServer, true) != 0)
                        {
                            // When the current report server differs from the host, the share is
                            // created on the host first. A return of 1 is taken as success, and
                            // the path is then saved on the server.
                            ret = SMHelper.SMHelper.SetReportFolderShare(strServer, m_commConfig.reportFolder, true,
                                SMSQLClientCommon.SMSQLKeyStringsBase.SERVER_REPORT_FOLDER_SHARE,
                                SMSQLClientCommon.SMSQLKeyStringsBase.SMSQL_SHARE_REMRAK,
                                SMSQLClientCommon.SMSQLKeyStringsBase.SMSQL_APP_NAME);
                            if (ret == 1)
                            {
                                m_PSAgent.m_PSPrvdr.config.SetReportFolderPath(m_commConfig.reportFolder);
                            }
                        }

                        //Set Share on fail over SQL server
                        if (ret != 1)
                        {
                            // If the first attempt was skipped or did not return 1, the share is
                            // tried on the current report server instead. For example, when both
                            // names are equal, only this attempt runs.
                            ret = SMHelper.SMHelper.SetReportFolderShare(CurrentReportServer, m_commConfig.reportFolder, true,
                                SMSQLClientCommon.SMSQLKeyStringsBase.SERVER_REPORT_FOLDER_SHARE,
                                SMSQLClientCommon.SMSQLKeyStringsBase.SMSQL_SHARE_REMRAK,
                                SMSQLClientCommon.SMSQLKeyStringsBase.SMSQL_APP_NAME);
                            if (ret == 1)
                            {
                                m_PSAgent.m_PSPrvdr.config.SetReportFolderPath(m_commConfig.reportFolder);

                            }
                        }





                        // The message treats only 0 as failure; any other value reports the folder
                        // as changed.
                        if (ret == 0)
                        {
                            strArg = String.Format("Failed to set NetShare on report directory [{0}] on SQL Server computer {1}.", m_commConfig.reportFolder, strServer);
                        }
                        else
                        {
                            strArg = "Report folder is changed to \"" + m_commConfig.reportFolder + "\" on SQL Server [" + strServer + "]\n";
                        }
                        // Report failures do not set hr, so this section never makes the method
                        // return false.
                        bSuccess = true;
                    }
                    else
                    {
                        strArg = "There is no Report folder information in the control file.\n";
                    }
                    this.WriteObject(strArg);
                }

                // The backup section converts older run command data first and then writes the
                // client-side backup settings to the registry.
                if ((m_eSection & CONTROL_FILE_SECTION.BACKUP) == CONTROL_FILE_SECTION.BACKUP)
                {
                    if (m_commConfig.backupSettings != null)
                    {
                        //version 5.0-5.1, import wizard will convert run command settings
                        //and import as BACKUPALLCOMMAND
                        ConvertVersion50ToCurrentRunCmdSettings();

                        //client side
                        if (m_commConfig.backupSettings.bkupSettingsClient != null)
                        {
                            WriteObject("Applying Backup client side settings ...");

                            // Same registry choice as the verification client block: local for
                            // this machine, remote otherwise, with the client key opened writable.
                            RegistryKey regCtrl = null;
                            if (strHost == Dns.GetHostName().ToLower())
                            {
                                regCtrl = Microsoft.Win32.Registry.LocalMachine;
                            }
                            else
                            {
                                regCtrl = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, strHost);
                            }
                            RegistryKey clientKey = regCtrl.OpenSubKey(SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_KEY, true);

                            // Numeric settings are converted with ToString before they are written
                            // to the registry.
                            SmSqlPsConfig.SetCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_USERECENT, m_commConfig.backupSettings.bkupSettingsClient.uUseRecent.ToString());
                            SmSqlPsConfig.SetCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_USERECENT_ADV, m_commConfig.backupSettings.bkupSettingsClient.uUseRecentAdvanced.ToString());
                            SmSqlPsConfig.SetCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DELETE_BACKUPS_OPTION, m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOpt.ToString());
                            SmSqlPsConfig.SetCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DELETE_LOG_BACKUPS_OPTION, m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotLogOpt.ToString());
                            SmSqlPsConfig.SetCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPNUM_KEY, m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshot.ToString());
                            SmSqlPsConfig.SetCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPOLDER_KEY, m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOlder.ToString());
                            SmSqlPsConfig.SetCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DELLOGSNAP_KEEPNUM_KEY, m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotLogs.ToString());
                            SmSqlPsConfig.SetCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DELLOGSNAP_KEEPOLDER_KEY, m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotLogsOlder.ToString());
                            SmSqlPsConfig.SetCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DBCCONLY_NUM_KEY, m_commConfig.backupSettings.bkupSettingsClient.uVerifyLastNSnapshot.ToString());
                            // An empty UTM day value is replaced with "0" before it is written.
                            if (string.IsNullOrEmpty(m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOlderDayUtm))
                            {
                                m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOlderDayUtm = "0";
                            }
                            SmSqlPsConfig.SetCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY, m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOlderDayUtm);
                            SmSqlPsConfig.SetCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPNUM_UTM_KEY, m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotUtm);
                            SmSqlPsConfig.SetCfgSetting(ref clientKey, SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY, m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOptUtm);

                            strArg = "Backup settings are changed.\n";
                            this.WriteObject(strArg);
                        }//client
                        // bSuccess is set whenever backup data exists, even if the client block
                        // was absent.
                        bSuccess = true;
                    }
                    else
                    {
                        strArg = "There is no backup information in the control file.\n";
                        WriteObject(strArg);
                    }
                }//end backup

                // This check runs after the backup step, so a RUNCOMMAND bit added by the version
                // conversion is seen here.
                if ((m_eSection & CONTROL_FILE_SECTION.RUNCOMMAND) == CONTROL_FILE_SECTION.RUNCOMMAND)    
                {
                    ApplyRunCmdSettings();
                }

                if ((m_eSection & CONTROL_FILE_SECTION.SNAPMIRROR) == CONTROL_FILE_SECTION.SNAPMIRROR)
                {
                    // SnapMirror selections are applied only when ValidateConfigure returned no
                    // new instance data; with new instance data, this section is passed over
                    // without a message.
                    if (m_pNewSvr == null)
                    {//When we use new selected snapmirrored volumes, we can't restore verification config onto app server.
                        if (m_snapMirrorVolumeList != null && m_snapMirrorVolumeList.Length > 0)
                        {
                            // Needs both the live volume list from the server and the saved
                            // selected pairs from the file.
                            if (m_commConfig != null && m_commConfig.snapMirrorList != null && m_commConfig.snapMirrorList.pSelectedSrcDestVols != null)
                            {
                                this.WriteObject("Applying selected SnapMirrorred destination volume settings ...");
                                SmSqlSnapMirrorVolume svol = null;
                                List<SMFW.SmwSrcDestVolume> newselectedDestVolumes = new List<SMFW.SmwSrcDestVolume>();
                                // For each source volume, the saved selection is looked up by
                                // source filer and volume, ignoring case, and then its destination
                                // is looked up in that volume's current destination list. A match
                                // copies the live states and the list size. If the source is not
                                // in the file, or its saved destination no longer exists, the
                                // volume's currently selected destination is used instead.
                                for (int i = 0; i < m_snapMirrorVolumeList.Length; i++)
                                {
                                    svol = m_snapMirrorVolumeList[i];
                                    // Volumes without a source filer or volume name are skipped
                                    // and add nothing to the list.
                                    if (svol != null && svol.SourceFilerVolName != null && svol.SourceFilerVolName.strFilerName != null && svol.SourceFilerVolName.strVolName != null)
                                    {
                                        bool found = false;
                                        foreach (SmwSrcDestVolume1 selVol in m_commConfig.snapMirrorList.pSelectedSrcDestVols)
                                        {
                                            if (selVol.strSrcFiler != null && selVol.strSrcVolume != null && svol.SourceFilerVolName.strFilerName.ToLower() == selVol.strSrcFiler.ToLower() && svol.SourceFilerVolName.strVolName.ToLower() == selVol.strSrcVolume.ToLower())
                                            {
                                                // Searching the live destination list keeps the
                                                // copied SnapMirror and FlexClone states current
                                                // rather than taken from the file.
                                                for (int j = 0; j < svol.DestVolumeList.Count; j++)//find it in matching source volume destination list
                                                {
                                                    if (svol.DestVolumeList[j].strFilerName.ToLower() == selVol.strDestFiler.ToLower() &&
                                                        svol.DestVolumeList[j].strVolName.ToLower() == selVol.strDestVolume.ToLower())
                                                    {
                                                        SMFW.SmwSrcDestVolume newSel = new SMFW.SmwSrcDestVolume();
                                                        newSel.strSrcFiler = svol.SourceFilerVolName.strFilerName;
                                                        newSel.strSrcVolume = svol.SourceFilerVolName.strVolName;
                                                        newSel.strDestFiler = svol.DestVolumeList[j].strFilerName;
                                                        newSel.strDestVolume = svol.DestVolumeList[j].strVolName;
                                                        newSel.eSnapMirrorState = svol.DestVolumeList[j].eSnapMirrorState;
                                                        newSel.eFlexCloneState = svol.DestVolumeList[j].eFlexCloneState;
                                                        newSel.cFlexCloneDestVolumeCount = svol.DestVolumeList.Count;
                                                        newselectedDestVolumes.Add(newSel);
                                                        found = true;
                                                        break;
                                                    }
                                                }
                                                // Stops at the first saved entry for this source,
                                                // whether or not its destination matched.
                                                break;
                                            }
                                        }
                                        // found is set only by a destination match, so an
                                        // unmatched saved destination also falls back to the
                                        // selected one.
                                        if (!found)
                                        {
                                            SMFW.SmwSrcDestVolume selVol = new SMFW.SmwSrcDestVolume();
                                            selVol.strSrcFiler = svol.SourceFilerVolName.strFilerName;
                                            selVol.strSrcVolume = svol.SourceFilerVolName.strVolName;
                                            selVol.strDestFiler = svol.SelectedDestVolName.strFilerName;
                                            selVol.strDestVolume = svol.SelectedDestVolName.strVolName;
                                            selVol.eSnapMirrorState = svol.SelectedDestVolName.eSnapMirrorState;
                                            selVol.eFlexCloneState = svol.SelectedDestVolName.eFlexCloneState;
                                            selVol.cFlexCloneDestVolumeCount = svol.DestVolumeList.Count;
                                            newselectedDestVolumes.Add(selVol);
                                        }
                                    }
                                }
                                try
                                {
                                    // The whole list goes to the server in one call. A failure is
                                    // written, but the section still sets bSuccess and leaves hr
                                    // unchanged.
                                    this.m_PSAgent.m_PSPrvdr.verify.SetNewSelectedDestVolumes(newselectedDestVolumes.ToArray(), m_PSAgent.m_strServer);

                                }
                                catch (Exception exp)
                                {
                                    WriteError(new ErrorRecord(new Exception("An error occurred while setting new selected destinastion volumes on ." + this.data.Server + ". Details : " + SMSQLClientCommon.SMSQLErrorHandler.Format(exp)), "Error: import-config ", ErrorCategory.InvalidResult, this));
                                }
                                bSuccess = true;
                            }
                            else
                            {
                                strArg = "There is no SnapMirrored Volumes information in the control file.\n";
                                WriteObject(strArg);
                            }
                        }
                        else
                        {
                             strArg = "There is no SnapMirrored Volumes configured on the system.\n";
                             WriteObject(strArg);
                        }

                    }
                }

                // Jobs are created when every bit of ALLSECTIONS is set or when either job bit is
                // set.
                if ((m_eSection & CONTROL_FILE_SECTION.ALLSECTIONS) == CONTROL_FILE_SECTION.ALLSECTIONS
                    || (m_eSection & CONTROL_FILE_SECTION.CLONEJOB) == CONTROL_FILE_SECTION.CLONEJOB
                    || (m_eSection & CONTROL_FILE_SECTION.SCHEDULEDJOB) == CONTROL_FILE_SECTION.SCHEDULEDJOB)
                {
                    // Both the job list wrapper and its inner list must exist before any job is
                    // handled.
                    if (m_commConfig.smScheduledJobList != null && m_commConfig.smScheduledJobList.scheduledJobList != null)
                    {
                        WriteObject("Creating imported scheduled jobs ...");
                        // One job with triggers is enough to require an account and a host list,
                        // since only trigger jobs become Task Scheduler tasks.
                        bool needCredential = false;
                        foreach (SmwScheduledJob job in m_commConfig.smScheduledJobList.scheduledJobList)
                        {
                            SmwTriggerList triggerList = job.smTriggerList;
                            if (triggerList != null)
                            {
                                needCredential = true;
                                break;
                            }
                        }
                        string user = this.UserName;
                        string password = this.Password;
                        // Only empty strings are caught here; ValidateInput already rejects null
                        // credentials when scheduledjob or clonejob is named in Section.
                        if (needCredential && (user == string.Empty || password == string.Empty))
                        {
                            strArg = "Failed to get current user credential for creating schedule jobs.";
                            WriteObject(strArg);
                        }
                        else
                        {
                            // Hosts for Task Scheduler tasks. With ClusterAware, every cluster
                            // node is used, or the agent host when no nodes are known; otherwise
                            // the active node of a cluster or the agent host is used. For example,
                            // ClusterAware on a two-node cluster yields both node names.
                            List<string> hostNameList = new List<string>();
                            if (needCredential)
                            {
                                if (ClusterAware == true)
                                {
                                    if (m_PSAgent.m_ClusterNodes == null || m_PSAgent.m_ClusterNodes.cNodeCount <= 0)
                                    {
                                        hostNameList.Add(m_PSAgent.strHost);
                                    }
                                    else
                                    {
                                        int count = m_PSAgent.m_ClusterNodes.cNodeCount;
                                        for (int i = 0; i < count; i++)
                                        {
                                            hostNameList.Add(m_PSAgent.m_ClusterNodes.NodeName[i]);
                                        }
                                    }
                                }
                                else
                                {
                                    // A cluster without a known active node falls back to the
                                    // agent host.
                                    if (m_PSAgent.m_bMSCS && m_PSAgent.m_ClusterNodes.strActiveNode != null && m_PSAgent.m_ClusterNodes.strActiveNode != string.Empty)
                                        hostNameList.Add(m_PSAgent.m_ClusterNodes.strActiveNode);
                                    else
                                        hostNameList.Add(m_PSAgent.strHost);
                                }
                            }

                            TaskScheduler.Task task = null;
                            TaskScheduler.ScheduledTasks ts = null;
                            // This second pass over the same list sends jobs without triggers to
                            // SQL Server Agent and the rest to Task Scheduler on each host.
                            foreach (SmwScheduledJob job in m_commConfig.smScheduledJobList.scheduledJobList)
                            {
                                SmwTriggerList triggerList = job.smTriggerList;
                                // A job without triggers becomes a SQL Server Agent job on the
                                // job's own host and never reaches the Task Scheduler loop.
                                if(triggerList == null)//sql agent job, clone job
                                {
                                    try
                                    {
                                        // dephy becomes 1 when the parameters contain
                                        // "delete-clone" or "clone-database" in that exact case;
                                        // any other parameters give 0.
                                        uint dephy = 0;
                                        string[] deleteClonePara = { "delete-clone", "clone-database" };
                                        if(job.parameters.IndexOf(deleteClonePara[0]) != -1 
                                            || job.parameters.IndexOf(deleteClonePara[1]) != -1)
                                        {
                                            dephy = 1;
                                        }
                                        string strResult = null;
                                        string jobcmd = job.applicationName + " " + job.parameters;
                                        // Uses the agent's authentication mode and stored
                                        // credentials, not the cmdlet's UserName and Password.
                                        bool bSuccess1 = SMSQLClientCommon.SMSQLClientCommon.CreateSQLServerAgentJob(
                                        job.hostName,m_PSAgent.m_bNTAuth,m_PSAgent.m_strUserName, m_PSAgent.m_strPassword,job.jobName, jobcmd, 
                                        job.smSqlJobSchedule,dephy, out strResult);
                                        // An existing job is reported and left as it is without
                                        // counting as a failure; any other failure sets hr.
                                        if (strResult.EndsWith("already exists."))
                                        {
                                            strArg = "Failed to create the SQL agent job imported from control file.\nDetails: " + strResult
                                                + " This job is not modified.";
                                            WriteObject(strArg);
                                        }
                                        else if (!bSuccess1)
                                        {
                                            hr = 1;
                                            WriteObject(strResult);
                                        }
                                        else
                                        {
                                            WriteObject(strResult);
                                        }
                                        // continue skips the Task Scheduler code for this job in
                                        // every outcome.
                                        continue;
                                    }
                                    catch (Exception exp)
                                    {
                                        hr = 1;
                                        strArg = "Failed to create the SQL agent job imported from control file.\nDetails: " + exp.Message;
                                        if (strArg.EndsWith("already exists."))
                                        {
                                            strArg += " This task is not modified.";
                                            WriteObject(strArg);
                                        }
                                        else
                                        {
                                            WriteObject(strArg);
                                        }
                                        continue;
                                    }
                                }

                                // Each trigger job is created once per host in hostNameList, and a
                                // failure on one host does not stop the others.
                                foreach (string jobhost in hostNameList)
                                {
                                    try
                                    {
                                        // The host is passed as a UNC-style name such as "\\host"
                                        // to reach that machine's scheduler; ts and task are
                                        // reassigned on each pass.
                                        ts = new TaskScheduler.ScheduledTasks(@"\\" + jobhost);
                                        task = ts.CreateTask(job.jobName);
                                    }
                                    catch (Exception exp)
                                    {
                                        hr = 1;
                                        strArg = "Failed to create the job imported from control file.\nDetails: " + exp.Message;
                                        if (strArg.EndsWith("already exists."))
                                        {
                                            strArg += " This task is not modified.";
                                        }
                                        WriteObject(strArg);
                                        continue;
                                    }

                                    // A null task is treated as a name already in use on that
                                    // host; hr is set and the loop moves to the next host.
                                    if (task == null)
                                    {
                                        hr = 1;
                                        strArg = "A Job by name : " + job.jobName + " already exists in the Server: " + jobhost + " .";
                                        continue;
                                    }

                                    // An empty start directory leaves the task's default working
                                    // directory.
                                    if (!string.IsNullOrEmpty(job.startDir))
                                    {
                                        task.WorkingDirectory = job.startDir;
                                    }
                                    task.ApplicationName = job.applicationName;
                                    task.Parameters = job.parameters;
                                    // Every task runs under the UserName and Password given to the
                                    // cmdlet.
                                    task.SetAccountInformation(user, password);

                                    //set all triggers
                                    try
                                    {
                                        //for 5.2
                                        if (triggerList.runOnceTriggers != null)
                                        {
                                            // Each trigger kind in the file is converted the same
                                            // way: a new scheduler trigger is filled by
                                            // SetSmTrigger, finalised by SetTaskTrigger and added
                                            // to the task. Any exception while building triggers
                                            // skips the save for that host.
                                            foreach (SMTrigger trig in triggerList.runOnceTriggers.runOnceList)
                                            {
                                                TaskScheduler.RunOnceTrigger trigMe = new TaskScheduler.RunOnceTrigger();
                                                trig.SetSmTrigger(trigMe);
                                                trigMe.SetTaskTrigger();
                                                task.Triggers.Add(trigMe);
                                            }
                                        }
                                        if (triggerList.dailyTriggers != null)
                                        {
                                            foreach (SMTrigger trig in triggerList.dailyTriggers.dailyList)
                                            {
                                                TaskScheduler.DailyTrigger trigMe = new TaskScheduler.DailyTrigger();
                                                trig.SetSmTrigger(trigMe);
                                                trigMe.SetTaskTrigger();
                                                task.Triggers.Add(trigMe);
                                            }
                                        }
                                        if (triggerList.weeklyTriggers != null)
                                        {
                                            foreach (SMTrigger trig in triggerList.weeklyTriggers.weeklyList)
                                            {
                                                TaskScheduler.WeeklyTrigger trigMe = new TaskScheduler.WeeklyTrigger();
                                                trig.SetSmTrigger(trigMe);
                                                trigMe.SetTaskTrigger();
                                                task.Triggers.Add(trigMe);
                                            }
                                        }
                                        if (triggerList.monthlyDOWTriggers != null)
                                        {
                                            foreach (SMTrigger trig in triggerList.monthlyDOWTriggers.monthlyDOWList)
                                            {
                                                TaskScheduler.MonthlyDOWTrigger trigMe = new TaskScheduler.MonthlyDOWTrigger();
                                                trig.SetSmTrigger(trigMe);
                                                trigMe.SetTaskTrigger();
                                                task.Triggers.Add(trigMe);
                                            }
                                        }
                                        if (triggerList.monthlyTriggers != null)
                                        {
                                            foreach (SMTrigger trig in triggerList.monthlyTriggers.monthlyList)
                                            {
                                                TaskScheduler.MonthlyTrigger trigMe = new TaskScheduler.MonthlyTrigger();
                                                trig.SetSmTrigger(trigMe);
                                                trigMe.SetTaskTrigger();
                                                task.Triggers.Add(trigMe);
                                            }
                                        }
                                        if (triggerList.onIdleTriggers != null)
                                        {
                                            foreach (SMTrigger trig in triggerList.onIdleTriggers.onIdleList)
                                            {
                                                TaskScheduler.OnIdleTrigger trigMe = new TaskScheduler.OnIdleTrigger();
                                                trig.SetSmTrigger(trigMe);
                                                trigMe.SetTaskTrigger();
                                                task.Triggers.Add(trigMe);
                                            }
                                        }
                                        if (triggerList.onSysStartTriggers != null)
                                        {
                                            foreach (SMTrigger trig in triggerList.onSysStartTriggers.onSystemStartList)
                                            {
                                                TaskScheduler.OnSystemStartTrigger trigMe = new TaskScheduler.OnSystemStartTrigger();
                                                trig.SetSmTrigger(trigMe);
                                                trigMe.SetTaskTrigger();
                                                task.Triggers.Add(trigMe);
                                            }
                                        }
                                        if (triggerList.onLogonTriggers != null)
                                        {
                                            foreach (SMTrigger trig in triggerList.onLogonTriggers.onLogonList)
                                            {
                                                TaskScheduler.OnLogonTrigger trigMe = new TaskScheduler.OnLogonTrigger();
                                                trig.SetSmTrigger(trigMe);
                                                trigMe.SetTaskTrigger();
                                                task.Triggers.Add(trigMe);
                                            }
                                        }

                                        // The task is saved only after all its triggers have been
                                        // added.
                                        ts.SaveTask(task);
                                        WriteObject("Job [" + job.jobName + "] is created in Windows Task Scheduler.");
                                    }
                                    catch (Exception exp)
                                    {
                                        hr = 1;
                                        WriteError(new ErrorRecord(new Exception("An Error occurred while creating triggers.\nDetails : " + SMSQLClientCommon.SMSQLErrorHandler.Format(exp)), "Error: import-config ", ErrorCategory.InvalidResult, this));
                                    }
                                }
                            }
                        }
                        // Set once the job section had data, even when some jobs failed; those
                        // failures show through hr.
                        bSuccess = true;
                    }
                    else
                    {
                        strArg = "There is no scheduled job information in the control file.\n";
                        WriteObject(strArg);
                    }
                }

                // Monitoring needs both its bit and monitor data in the file; unlike the other
                // sections, it writes no message when the data is missing.
                if ((m_eSection & CONTROL_FILE_SECTION.MONITORING) == CONTROL_FILE_SECTION.MONITORING && m_commConfig.monitorSettings != null)
                {
                    SmSqlMonitorOption monitoroption = new SmSqlMonitorOption();
                    monitoroption.bRptBackup = m_commConfig.monitorSettings.bRptBackup;
                    monitoroption.bRptVerify = m_commConfig.monitorSettings.bRptVerify;
                    monitoroption.bRptClone = m_commConfig.monitorSettings.bRptClone;
                    monitoroption.nIntervalHours = m_commConfig.monitorSettings.nIntervalHours;
                    monitoroption.strRptOClock = m_commConfig.monitorSettings.strRptOClock;

                    //Set it
                    hr = 0;
                    // Copies the five monitoring fields as they are and sends them in one call.
                    try
                    {
                        m_PSAgent.m_PSPrvdr.config.SetSmSqlMonitorSettings(monitoroption);
                        strArg = "Monitoring and reporting options are set successfully.";
                        this.WriteObject(strArg);
                    }
                    catch (System.ServiceModel.FaultException<SmException> ex)
                    {
                        // A typed FaultException with error code 0 is treated as success and
                        // writes nothing.
                        hr = ex.Detail.ErrorCode;
                        if (hr != 0)
                        {
                            strArg = "Failed to set monitoring and reporting settings.\n" + ex.ToString();
                            this.WriteObject(strArg);
                        }
                    }
                    catch (Exception exp)
                    {
                        hr = 1;
                        WriteError(new ErrorRecord(new Exception("An Error occurred while setting monitoring and reporting settings.\nDetails : " + SMSQLClientCommon.SMSQLErrorHandler.Format(exp)), "Error: import-config ", ErrorCategory.InvalidResult, this));
                    }

                    // Reached after either catch; the general catch sets hr to 1, so the
                    // description for code 1 is appended as well.
                    if (hr != 0)
                    {
                        strArg = "Failed to set monitoring and reporting settings. ";
                        strArg += SMSQLClientCommon.SMSQLHResult.GetErrorDescription(hr);
                        this.WriteObject(strArg);
                    }
                }
            }
            catch (Exception exp)
            {
                // An unexpected exception sets hr, but the method returns false only if some
                // section had already set bSuccess.
                hr = 1;
                WriteError(new ErrorRecord(new Exception("An error occurred while applying common settings." + "Details : " + SMSQLClientCommon.SMSQLErrorHandler.Format(exp)), "Error: import-config ", ErrorCategory.InvalidResult, this));
            }

            // For example, with only the notification section selected, a SetNotificationSettings
            // FaultException with code 5 leaves bSuccess true and hr 5, so the method returns
            // false. A file with none of the selected data leaves bSuccess false and returns true.
            if (bSuccess)
            {
                if (hr != 0)
                    return false;
                return true;
            }
            return true;
        }

        /// <summary>
        /// Exceptions from the base implementation are ignored, so end-of-pipeline handling never
        /// fails the command.
        /// </summary>
        protected override void EndProcessing()
        {
            try
            {
                base.EndProcessing();
            }
            catch (Exception)
            {
                // ignore all exceptions
                ;
            }
        }

        /// <summary>
        /// Flushes the SmSqlServiceFactory provider cache on the first call only. Exceptions are
        /// ignored, and the agent reference is dropped and the flag set even when the flush throws.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (bDisposed == false)
                {
                    SmSqlServiceFactory.FlushProviderCache();
                }
            }
            catch (Exception)
            {
                // ignore all exceptions
                ;
            }
            finally
            {
                // Runs in finally so later calls skip the flush whether or not this one succeeded.
                m_PSAgent = null;
                bDisposed = true;
            }
        }
    }
}
