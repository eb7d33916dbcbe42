/*
 * A PowerShell cmdlet, bound as Restore-backup with ShouldProcess support, that collects restore
 * options and checks them before a restore request is sent to a remote service through an agent.
 * Nearly every parameter property reads and writes a field of m_PSRstrData, so that object carries
 * all user input to the rest of the class. BeginProcessing writes start-up messages and applies
 * branding. ProcessRecord opens a connection and runs the restore only if the connection succeeds.
 * ValidateInput needs m_RstrAgent set and ServerInstance and TargetServerInstance to hold at least
 * one entry; otherwise it ends in its catch block and returns false.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management.Automation;
using System.ServiceModel;
using GaldaLor.SnapManager.SMSQLServices;
using SMFW;
using SMSQLClientCommon;

namespace SMSQLPSSnapIn
{
    /// <summary>
    /// Provides the cmdlet to accept parameters and invoke the sqlrestore web service.
    /// </summary>
    [Cmdlet(VerbsData.Restore, "backup", SupportsShouldProcess = true)]
    public partial class SMSQLPSRestore : System.Management.Automation.Cmdlet, IDisposable
    {
        /// <summary>
        /// Databases picked for the restore, filled by code elsewhere in the class; starts empty
        /// for each cmdlet instance.
        /// </summary>
        public List<SmSqlRestoreDatabase> m_RestoreDbs = new List<SmSqlRestoreDatabase>();
        /// <summary>
        /// Captured once when the object is built, formatted as two-digit month, day, four-digit
        /// year, an underscore, then 24-hour time with dots, so it contains no characters that are
        /// illegal in file names.
        /// </summary>
        public string m_strTime = DateTime.Now.ToString("MM-dd-yyyy_HH.mm.ss");
        /// <summary>
        /// Backing store for almost all parameter properties below; reading a property reads this
        /// object, so defaults written here (such as Server in ValidateInput) are seen by all later
        /// code.
        /// </summary>
        public SMSQLPSRestoreData m_PSRstrData = new SMSQLPSRestoreData();
        public SmSqlRestoreDbIn m_RestoreIn = new SmSqlRestoreDbIn();
        public SmLunList m_pVldList = new SmLunList();
        /// <summary>
        /// Starts true; nothing in this part of the class changes it.
        /// </summary>
        public bool m_UseClientCfgRestoreSettingsForDefault = true;

        private List<SmSqlRestoreDbIn> lstRstDbIn = new List<SmSqlRestoreDbIn>();
        private List<SmSqlDataSetDatabase> lstDatasetDB = new List<SmSqlDataSetDatabase>();
        private List<SmSqlDataSetInstances> lstDataSet = new List<SmSqlDataSetInstances>();
        private List<SmSqlDatabase> m_pSelectedDbs = new List<SmSqlDatabase>();
        private List<SmSqlNewRestorePath> m_pNewRestorePaths = new List<SmSqlNewRestorePath>();
        private List<int> m_nShareDisks = new List<int>();
        public bool bRemoteBackupAvailable;
        public SMSQLPSAgent m_RstrAgent;
        public bool m_bDataStructureInitiated;
        public SmwSrcDestVolumeList m_overrideUserSelectedDestVolumeList;
        /// <summary>
        /// Every WriteObject, WriteVerbose and WriteDebug made through this field reaches whatever
        /// cmdlet it holds; the constructor stores this instance, so output goes to this cmdlet's
        /// own pipeline unless the field is reassigned.
        /// </summary>
        public Cmdlet cmd;
        public bool m_bEnableOnDemandExpand;
        private SmSqlDatabases pDbs;
        private SmSqlInstances m_pDBs;

        private SmLunList m_pConfigVldList;
        private SmSqlSnapInfosMultiDbPerDisk m_pMDBInfo;
        private int m_nLastShareTwoId;
        private List<Boolean> pbSelected;
        public bool _apicontext = false;
        public bool bDisposed;
        public string wszPointInTime = string.Empty;

        public SMSQLPSRestore()
        {
            // Points cmd at this instance so the output calls routed through cmd work as soon as
            // the object exists.
            cmd = this;
        }

        #region input parameter attributes

        /// <summary>
        /// Gets the input parameter to specify a server filter.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("svr")]
        public string Server
        {
            get { return m_PSRstrData.m_strServername; }
            set { m_PSRstrData.m_strServername = value; }
        }

        /// <summary>
        /// Gets the input parameter to specify a Backup server filter.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("bksvr")]
        public string BackupServer
        {
            get { return m_PSRstrData.m_strBackupServer; }
            set { m_PSRstrData.m_strBackupServer = value; }
        }

        /// <summary>
        /// Gets the input parameter to specify a username filter.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("usr")]
        public string UserName
        {
            get { return m_PSRstrData.m_strUserName; }
            set { m_PSRstrData.m_strUserName = value; }
        }

        /// <summary>
        /// Gets the input parameter to specify a password filter.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("pwd")]
        public string Password
        {
            get { return m_PSRstrData.m_strPassword; }
            set { m_PSRstrData.m_strPassword = value; }
        }

        /// <summary>
        /// Gets the input parameter to specify a SQL Server instance.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("inst")]
        public string[] ServerInstance
        {
            get { return m_PSRstrData.m_strSqlSrvInstance; }
            set { m_PSRstrData.m_strSqlSrvInstance = value; }
        }

        /// <summary>
        /// Gets the input parameter to specify a database.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("d")]
        public string[] Database
        {
            get { return m_PSRstrData.m_strDatabasename; }
            set { m_PSRstrData.m_strDatabasename = value; }
        }

        /// <summary>
        /// Gets the input parameter to specify a backup.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("bkup")]
        public string Backup
        {
            get { return m_PSRstrData.m_strBackupname; }
            set { m_PSRstrData.m_strBackupname = value; }
        }

        /// <summary>
        /// Gets or sets the input parameter to specify the no. of latest backup to be restored.
        /// </summary>
        [ValidateRange(0, Int32.MaxValue)]
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("LastBkup")]
        public int RestoreLastBackup
        {
            // ValidateRange rejects negative counts when PowerShell binds the parameter; a direct
            // set from code skips that check.
            get { return m_PSRstrData.m_restoreLastBackupCount; }
            set { m_PSRstrData.m_restoreLastBackupCount = value; }
        }

        /// <summary>
        /// Gets the input parameter to specify the transaction logs that need to be applied.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("translogs")]
        public int[] TransLogsToApply
        {
            get { return m_PSRstrData.m_nNoTransLogs; }
            set { m_PSRstrData.m_nNoTransLogs = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the restore should be forced
        /// </summary>
        [Parameter(Mandatory = false), Alias("force")]
        public bool ForceRestore
        {
            get { return m_PSRstrData.m_bForceRestore; }
            set { m_PSRstrData.m_bForceRestore = value; }
        }

        /// <summary>
        /// Gets the input parameter to specify a verification server instance.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("verInst")]
        public string VerifyServerInstance
        {
            get { return m_PSRstrData.m_strVerifyServerInstance; }
            set { m_PSRstrData.m_strVerifyServerInstance = value; }
        }

        /// <summary>
        /// Gets the input parameter to specify the verification server login.
        /// </summary>
        [Parameter(Mandatory = false), Alias("verlogin")]
        public string VerSvrLogin
        {
            get { return m_PSRstrData.m_strMountServerLogin; }
            set { m_PSRstrData.m_strMountServerLogin = value; }
        }

        /// <summary>
        /// Gets the input parameter to specify the verification server password.
        /// </summary>
        [Parameter(Mandatory = false), Alias("verpwd")]
        public string VerSvrPassword
        {
            get { return m_PSRstrData.m_strMountServerPassword; }
            set { m_PSRstrData.m_strMountServerPassword = value; }
        }

        /// <summary>
        /// Gets a value indicating whether to verfy using destination volume.
        /// </summary>
        [Parameter(Mandatory = false), Alias("verdest")]
        public SwitchParameter VerDestVolume
        {
            get { return m_PSRstrData.m_bVerDestVolume; }
            set { m_PSRstrData.m_bVerDestVolume = value; }
        }

        /// <summary>
        /// Each entry must have the form
        /// SourceFiler:SourceVolume:DestinationFiler:DestinationVolume; ValidateInput parses the
        /// entries, and a non-null list on its own switches VerDestVolume on.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("verMirror")]
        public string[] VerifyOnDestVolumes
        {
            get { return m_PSRstrData.m_strVerifyOnDestVolumes; }
            set { m_PSRstrData.m_strVerifyOnDestVolumes = value; }
        }

        /// <summary>
        /// Stored in the bOverride flag of the restore data, not in a field named after
        /// verification.
        /// </summary>
        [Parameter(Mandatory = false), Alias("verDis")]
        public SwitchParameter VerifyDisable
        {
            get { return m_PSRstrData.bOverride; }
            set { m_PSRstrData.bOverride = value; }
        }

        /// <summary>
        /// Passed through unchanged as an array of DBCC options; no checks are made here.
        /// </summary>
        [Parameter(Mandatory = false), Alias("dbccopt")]
        public EnumDbccOption[] DBCCOption
        {
            get { return m_PSRstrData.m_eDbccOptions; }
            set { m_PSRstrData.m_eDbccOptions = value; }
        }

        /// <summary>
        /// Target database names, stored as an array parallel to the other per-database array
        /// parameters.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("tgDb")]
        public string[] TargetDatabase
        {
            get { return m_PSRstrData.m_strNewDbName; }
            set { m_PSRstrData.m_strNewDbName = value; }
        }

        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("tgloc")]
        public string[] TargetLocation
        {
            get { return m_PSRstrData.m_strTargetLocation; }
            set { m_PSRstrData.m_strTargetLocation = value; }
        }

        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("tgInst")]
        public string[] TargetServerInstance
        {
            get { return m_PSRstrData.m_strNewSqlSrvInstance; }
            set { m_PSRstrData.m_strNewSqlSrvInstance = value; }
        }

        /// <summary>
        /// Kept as raw strings; no time parsing takes place in this property.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("pit")]
        public string[] PointInTime
        {
            get { return m_PSRstrData.m_strPointInTime; }
            set { m_PSRstrData.m_strPointInTime = value; }
        }

        /// <summary>
        /// RestoreArchive and RestoreFromUnmanagedMedia read and write the same m_bRstrArcv flag,
        /// so setting either one sets both, and when both are bound the value bound last wins.
        /// </summary>
        [Parameter(Mandatory = false), Alias("rstarch")]
        public SwitchParameter RestoreArchive
        {
            get { return m_PSRstrData.m_bRstrArcv; }
            set { m_PSRstrData.m_bRstrArcv = value; }
        }

        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("vaultsec")]
        public string[] SnapVaultSecondary
        {
            get { return m_PSRstrData.m_strRemoteVolumes; }
            set { m_PSRstrData.m_strRemoteVolumes = value; }
        }

        /// <summary>
        /// Shares m_bRstrArcv with RestoreArchive.
        /// </summary>
        [Parameter(Mandatory = false), Alias("rstumm")]
        public SwitchParameter RestoreFromUnmanagedMedia
        {
            get { return m_PSRstrData.m_bRstrArcv; }
            set { m_PSRstrData.m_bRstrArcv = value; }
        }

        /// <summary>
        /// Gets the input parameter to specify the AvailabilityGroup.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("ag")]
        public string AvailabilityGroup
        {
            get { return m_PSRstrData.m_strAGs; }
            set { m_PSRstrData.m_strAGs = value; }
        }

        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("snapinfo")]
        public string SnapInfoDirectory
        {
            get { return m_PSRstrData.m_strSnapInfo; }
            set { m_PSRstrData.m_strSnapInfo = value; }
        }
        
        /// <summary>
        /// Gets the mark name input parameter.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("mark")]
        public string[] MarkName
        {
            get { return m_PSRstrData.m_strMarkName; }
            set { m_PSRstrData.m_strMarkName = value; }
        }

        /// <summary>
        /// Gets the mark time input parameter.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("mktm")]
        public string[] MarkTime
        {
            get { return m_PSRstrData.m_strMarkTime; }
            set { m_PSRstrData.m_strMarkTime = value; }
        }

        /// <summary>
        /// true to restore before mark position time; false after mark position.
        /// </summary>
        [Parameter(Mandatory = false), Alias("beforemk")]
        public bool RestoreBeforeMark
        {
            get { return m_PSRstrData.m_bRestoreBeforeMark; }
            set { m_PSRstrData.m_bRestoreBeforeMark = value; }
        }

        /// <summary>
        /// The parameter to specify whether to recover the db or not.
        /// </summary>
        [Parameter(Mandatory = false), Alias("recoverdb")]
        public bool[] RecoverDatabase
        {
            get { return m_PSRstrData.m_arybRecoverDb; }
            set { m_PSRstrData.m_arybRecoverDb = value; }
        }

        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("standby")]
        public string StandbyPath
        {
            get { return m_PSRstrData.m_strStandbyPath; }
            set { m_PSRstrData.m_strStandbyPath = value; }
        }

        /// <summary>
        /// One of the few parameters kept on the cmdlet itself in _apicontext instead of in
        /// m_PSRstrData.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter apicontext
        {
            get { return _apicontext; }
            set { _apicontext = value; }
        }

        /// <summary>
        /// Maps to bRestoreRemoteBackup in the restore data, not to m_bRstrArcv.
        /// </summary>
        [Parameter(Mandatory = false), Alias("rstarchbkup")]
        public SwitchParameter RestoreArchivedBackup
        {
            get { return m_PSRstrData.bRestoreRemoteBackup; }
            set { m_PSRstrData.bRestoreRemoteBackup = value; }
        }

        /// <summary>
        /// Stored as bNoAccessToRemoteBackup; this property does not check it against
        /// RestoreArchivedBackup.
        /// </summary>
        [Parameter(Mandatory = false), Alias("noaccessarchivebkup")]
        public SwitchParameter NoAccessToRemoteBackup
        {
            get { return m_PSRstrData.bNoAccessToRemoteBackup; }
            set { m_PSRstrData.bNoAccessToRemoteBackup = value; }
        }

        /// <summary>
        /// Proxy server name, copied as given into strProxyServer.
        /// </summary>
        [Parameter(Mandatory = false), Alias("pxy")]
        public string ProxyServer
        {
            get { return m_PSRstrData.strProxyServer; }
            set { m_PSRstrData.strProxyServer = value; }
        }

        /// <summary>
        /// Pre-command options all live in m_PSRstrData.m_RunCmdPre; this switch sets whether that
        /// command runs.
        /// </summary>
        [Parameter(Mandatory = false), Alias("precmd")]
        public SwitchParameter PreCommand
        {
            get { return m_PSRstrData.m_RunCmdPre.m_bRun; }
            set { m_PSRstrData.m_RunCmdPre.m_bRun = value; }
        }

        /// <summary>
        /// Path of the pre-command, stored unchecked.
        /// </summary>
        [Parameter(Mandatory = false), Alias("precmdpath")]
        public string PreCommandPath
        {
            get { return m_PSRstrData.m_RunCmdPre.m_strPath; }
            set { m_PSRstrData.m_RunCmdPre.m_strPath = value; }
        }

        /// <summary>
        /// Arguments for the pre-command, stored as one string.
        /// </summary>
        [Parameter(Mandatory = false), Alias("precmdargs")]
        public string PreCommandArguments
        {
            get { return m_PSRstrData.m_RunCmdPre.m_strArgs; }
            set { m_PSRstrData.m_RunCmdPre.m_strArgs = value; }
        }

        /// <summary>
        /// Host on which the pre-command runs, stored as given.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("precmdhost")]
        public string PreCommandHost
        {
            get
            {
                return m_PSRstrData.m_RunCmdPre.m_strHost;
            }
            set { m_PSRstrData.m_RunCmdPre.m_strHost = value; }
        }

        /// <summary>
        /// The setter folds the whole array into one stored value through
        /// SMSQLRunCmd.GetCommandErrorsMask, and the getter wraps that single value in a
        /// one-element array, so reading the property back need not return the elements that were
        /// set.
        /// </summary>
        [Parameter(Mandatory = false), Alias("precmderrors")]
        public EnumHandleCmdError[] PreCommandErrors
        {
            get { return new EnumHandleCmdError[] { m_PSRstrData.m_RunCmdPre.m_eHandleErrors }; }
            set { m_PSRstrData.m_RunCmdPre.m_eHandleErrors = SMSQLRunCmd.GetCommandErrorsMask(value); }
        }

        /// <summary>
        /// Post-command options mirror the pre-command ones but live in m_RunCmdPost.
        /// </summary>
        [Parameter(Mandatory = false), Alias("postcmd")]
        public SwitchParameter PostCommand
        {
            get { return m_PSRstrData.m_RunCmdPost.m_bRun; }
            set { m_PSRstrData.m_RunCmdPost.m_bRun = value; }
        }

        /// <summary>
        /// Path of the post-command, stored unchecked.
        /// </summary>
        [Parameter(Mandatory = false), Alias("postcmdpath")]
        public string PostCommandPath
        {
            get { return m_PSRstrData.m_RunCmdPost.m_strPath; }
            set { m_PSRstrData.m_RunCmdPost.m_strPath = value; }
        }

        /// <summary>
        /// Arguments for the post-command, stored as one string.
        /// </summary>
        [Parameter(Mandatory = false), Alias("postcmdargs")]
        public string PostCommandArguments
        {
            get { return m_PSRstrData.m_RunCmdPost.m_strArgs; }
            set { m_PSRstrData.m_RunCmdPost.m_strArgs = value; }
        }

        /// <summary>
        /// Host on which the post-command runs, stored as given.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("postcmdhost")]
        public string PostCommandHost
        {
            get
            {
                return m_PSRstrData.m_RunCmdPost.m_strHost;
            }
            set { m_PSRstrData.m_RunCmdPost.m_strHost = value; }
        }

        /// <summary>
        /// Same folding as PreCommandErrors: many values go in and one combined value comes back
        /// out.
        /// </summary>
        [Parameter(Mandatory = false), Alias("postcmderrors")]
        public EnumHandleCmdError[] PostCommandErrors
        {
            get { return new EnumHandleCmdError[] { m_PSRstrData.m_RunCmdPost.m_eHandleErrors }; }
            set { m_PSRstrData.m_RunCmdPost.m_eHandleErrors = SMSQLRunCmd.GetCommandErrorsMask(value); }
        }

        /// <summary>
        /// No boolean is stored; the switch maps onto m_eFetchLogBackups.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("nosharelogs")]
        public SwitchParameter IgnoreRepLogs
        {
            // Reads true only when the mode is LOG_BKUPS_OFF, so any other enum value held in the
            // field reads as false.
            get { return m_PSRstrData.m_eFetchLogBackups == EnumFetchLogbackups.LOG_BKUPS_OFF; }
            set
            {
                // True selects LOG_BKUPS_OFF and false selects ENABLE_LOG_BKUPS, so clearing the
                // switch also sets a value and never leaves the field untouched.
                m_PSRstrData.m_eFetchLogBackups = value ? EnumFetchLogbackups.LOG_BKUPS_OFF : EnumFetchLogbackups.ENABLE_LOG_BKUPS;
            }
        }
        #endregion

        /// <summary>
        /// Initializes the requirements for processing a cmdlet request.
        /// </summary>
        protected override void BeginProcessing()
        {
            // Runs once before any record is processed: writes verbose, debug and pipeline
            // start-up messages, then applies branding to this cmdlet.
            cmd.WriteVerbose("Starting restore-backup");
            cmd.WriteDebug("restore-backup::BeginProcessing");
            cmd.WriteObject("Initializing [restore-backup]");
            SMSQLPSAgent.SetBranding(this);
        }

        /// <summary>
        /// Validates the input parameters given by the user.
        /// </summary>
        /// <returns>true: if input is valid; false otherwise.</returns>
        public bool ValidateInput(ref SmSqlRestoreDbIn restoreIn, out List<string> strLog)
        {
            // Assigned first so the caller always gets a non-null log, even when the method
            // returns early or fails in the catch block.
            strLog = new List<string>();

            // Turned false by soft failures (bad volume mapping, mount point fault) so every
            // problem is logged before returning; hard failures return false at once.
            bool isInputValid = true;
            try
            {
                if (AvailabilityGroup != null)
                {
                    cmd.WriteObject("Restore backup of Availability Group databases");
                }
                // Indexing [0] throws if either array is null or empty; the outer catch turns that
                // into a false result with no entry in strLog.
                cmd.WriteObject("Restore Source SQL Server Instance: " + ServerInstance[0]);
                cmd.WriteObject("Restore Destination SQL Server Instance: " + TargetServerInstance[0]);

                // Needs m_RstrAgent set beforehand; a null agent also ends in the outer catch and
                // returns false.
                if (m_RstrAgent.m_bNTAuth)
                {
                    cmd.WriteObject("Authentication Mode: Windows");
                }
                else
                {
                    cmd.WriteObject("Authentication Mode: SQL Server");
                    cmd.WriteObject("User :" + m_RstrAgent.m_strUserName);
                }

                cmd.WriteObject("The input parameters are being validated.");
                cmd.WriteVerbose("Validating the Input Parameters ....");

                // Writing Server goes through the property into m_PSRstrData, so the machine-name
                // default stays in effect for all later steps, including the host comparison for
                // the mount point check.
                if (string.IsNullOrEmpty(Server))
                {
                    Server = System.Environment.MachineName;
                    strLog.Add(String.Format("Defaulting to Local server : {0} as no Server is specified.", Server));
                }

                if (!string.IsNullOrEmpty(BackupServer))
                {
                    // Any backslash counts as a host\instance name and is rejected at once, which
                    // skips every check that follows.
                    if (BackupServer.IndexOf("\\") != -1)
                    {
                        strLog.Add("Error: Backup server name cannot be a SQL Server instance name. Please specify a server name where the backup was created.\n");
                        return false;
                    }
                }

                // Builds one log line; for Database = {"A","B"} the line is "List of Databases:
                // [A] [B]", with two spaces after the colon because the prefix ends in a space and
                // each entry adds " [".
                if (Database != null && Database.Length > 0)
                {
                    string strListOfDbs = "List of Databases: ";

                    foreach (string strDatabase in Database)
                    {
                        strListOfDbs += " [" + strDatabase + "]";
                    }

                    strLog.Add(strListOfDbs);
                }

                // A backup name is required here, so a call that sets only RestoreLastBackup fails
                // validation at this point.
                if (!string.IsNullOrEmpty(Backup))
                {
                    strLog.Add("Backup Name: " + Backup);
                }
                else
                {
                    strLog.Add("Error: Backup Name specified is null/empty.Please specify a valid Backup name.\n");
                    return false;
                }

                WriteDebug("Validate if target server is running on VM ...");
                {
                    string errMsg = string.Empty;
                    // A failed VM target check is only a warning: it is written to debug, the
                    // pipeline and the Windows event log, and isInputValid is left unchanged.
                    if (!SmSqlPsParamHelper.IsValidVmTargetServer(EnumOp.ClonerSqlRestore, Server, restoreIn.wszNewServer, ref errMsg))
                    {
                        errMsg += "A non-VMware virtual machine can't be a restore-clone destination server if the source database(s) were on VMDK storage.\n";
                        WriteDebug(errMsg);
                        WriteObject("Warning:" + errMsg + "\n");
                        EventLog.WriteEntry("SnapManager for SQL Job", "Warning :" + errMsg, EventLogEntryType.Warning);
                    }
                }

                // Either the switch or a mapping list alone turns the switch on; this must come
                // before the verification logging below so that its message reflects the final
                // value.
                if (VerDestVolume == true || VerifyOnDestVolumes != null)
                {
                    // either -VerifyOnDestVolume's switch should be given or source:target mapping alone should be given
                    VerDestVolume = true;
                }

                // Whether verification runs comes from the caller's restoreIn, not from any
                // parameter read in this method.
                if (restoreIn.bVerify)
                {
                    strLog.Add("This is a restore with integrity verification job.");

                    if (VerDestVolume == true)
                    {
                        strLog.Add("Verification will use available SnapMirror destination volumes.");
                    }
                }
                else
                {
                    strLog.Add("This is a restore job without integrity verification.");
                }

                if (VerifyOnDestVolumes != null)
                {
                    cmd.WriteVerbose("Verify on SnapMirror destination volumes is not empty..processing the list");
                    cmd.WriteDebug("No of RelationShips => " + VerifyOnDestVolumes.Length.ToString());

                    // The list is sized to the number of entries given, and cCount counts all of
                    // them, including malformed ones.
                    m_overrideUserSelectedDestVolumeList = new SmwSrcDestVolumeList();
                    m_overrideUserSelectedDestVolumeList.cCount = VerifyOnDestVolumes.Length;
                    m_overrideUserSelectedDestVolumeList.pListSrcDestVolumes = new SmwSrcDestVolume[VerifyOnDestVolumes.Length];

                    for (int i = 0; i < VerifyOnDestVolumes.Length; i++)
                    {
                        string strVerifyOnDestVolume = VerifyOnDestVolumes[i];
                        // Splits on every colon: "f1:v1:f2:v2" gives four parts and is accepted,
                        // while "f1:v1:f2" gives three and "f1:v1:f2:v2:x" gives five, and both
                        // are rejected.
                        string[] subStrings = strVerifyOnDestVolume.Split(":".ToCharArray());

                        if (subStrings == null || subStrings.Length != 4)
                        {
                            cmd.WriteVerbose("VerifyOnDestVolumes input format not valid.");
                            strLog.Add("The VerifyOnDestVolumes input parameter is not valid.");
                            strLog.Add("Valid Expression: Comma separated list of SourceFiler:SourceVolume:DestinationFiler:DestinationVolume");
                            isInputValid = false;
                            // A bad entry leaves its slot unset; parsing goes on so that every bad
                            // entry is logged, and the method later returns false.
                            continue;
                        }

                        m_overrideUserSelectedDestVolumeList.pListSrcDestVolumes[i] = new SmwSrcDestVolume();
                        m_overrideUserSelectedDestVolumeList.pListSrcDestVolumes[i].strSrcFiler = subStrings[0];
                        m_overrideUserSelectedDestVolumeList.pListSrcDestVolumes[i].strSrcVolume = subStrings[1];
                        m_overrideUserSelectedDestVolumeList.pListSrcDestVolumes[i].strDestFiler = subStrings[2];
                        m_overrideUserSelectedDestVolumeList.pListSrcDestVolumes[i].strDestVolume = subStrings[3];
                    }

                    // The parsed list is attached to restoreIn even when some entries were
                    // rejected; the false result is what tells the caller not to go on.
                    restoreIn.overrideUserSelectedDestVolumeList = m_overrideUserSelectedDestVolumeList;
                }

                // Validate VSS Mount Point Directory
                if (!string.IsNullOrEmpty(restoreIn.wszMountDir))
                {
                    cmd.WriteVerbose("Validating Mount Point Directory on destination SQL Server instance ....");
                    strLog.Add("Mount Point Directory on destination SQL Server instance: " + restoreIn.wszMountDir);

                    SMSQLPSAgent agent = null;
                    string strServerName = string.Empty;
                    // GetHostRoot takes the host part of the destination instance name, which is
                    // compared without regard to case against Server (already defaulted above).
                    SmSqlSrvName sqlInstance = new SmSqlSrvName(restoreIn.wszNewServer);
                    sqlInstance.GetHostRoot(ref strServerName);

                    if (strServerName.ToLower() == Server.ToLower())
                    {
                        // On the same host the existing connected agent is reused; for any other
                        // host a new agent is created and connected to the destination.
                        agent = this.m_RstrAgent;
                    }
                    else
                    {
                        agent = new SMSQLPSAgent(restoreIn.wszNewServer);
                        agent.ConnectToSMSQL(restoreIn.wszNewServer);
                    }

                    try
                    {
                        // Validation runs on the destination server. Only a
                        // FaultException<SmException> is handled next to it; any other exception
                        // goes to the outer catch and returns false at once.
                        bool blnVolExists = false;
                        // restore service is on target server as usual
                        agent.m_PSPrvdr.config.ValidateMountPoint(restoreIn.wszNewServer, restoreIn.wszMountDir, out blnVolExists);
                    }
                    catch (FaultException<SmException> e)
                    {
                        uint nError = e.Detail.ErrorCode;
                        // The formatted fault text goes to both verbose output and strLog, and the
                        // input is marked invalid, but the method does not return early.
                        string strLocalMessage = "Validating mount point directory failed.\n" + SMSQLErrorHandler.Format(e);
                        cmd.WriteVerbose(strLocalMessage);

                        strLog.Add(strLocalMessage);
                        isInputValid = false;
                    }
                }

                return isInputValid;
            }
            catch (Exception exp)
            {
                // Any exception not handled above makes the method return false; the message goes
                // to verbose output and the stack trace to debug, and strLog keeps the entries
                // gathered so far.
                WriteVerbose("An Error occured while validating the input for restore-backup.");

                if (exp != null)
                {
                    if (!string.IsNullOrEmpty(exp.Message))
                    {
                        WriteVerbose(exp.Message);
                    }

                    if (!string.IsNullOrEmpty(exp.StackTrace))
                    {
                        WriteDebug(exp.StackTrace);
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Finalizes the processing of the cmdlet request.
        /// </summary>
        protected override void EndProcessing()
        {
            // Any exception thrown by the base EndProcessing is caught and discarded, so the end
            // of the pipeline does not report it.
            try
            {
                base.EndProcessing();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Validates an incompatible database for restore scenario.
        /// </summary>
        /// <param name="strCurrentDb">The current database to restore.</param>
        /// <param name="strLastDb">The last database that can be restored.</param>
        /// <returns>Returns a false to indicate an error.</returns>
        public bool ReportIncompatDbError(string strCurrentDb, string strLastDb)
        {
            // The message names the database being added and the ones already chosen, then tells
            // the user to split the request.
            string strMsg = "The request to restore the database [" + strCurrentDb +
                        "] is not allowed in combination with the other database(s) [" +
                        strLastDb + "] specified (e.g. in the -Databases option). " +
                        "Only a single LUN that contains one or more databases can be " +
                        "restored at once. Please break up this operation into " +
                        "several separate requests.";

            // Writes a PowerShell error with category InvalidArgument through SmSqlErrorPs.
            SmSqlErrorPs.WriteError(cmd, strMsg, ErrorCategory.InvalidArgument, "[Incompatible databases detected for the restore database parameter.]");

            // Always false, so a caller can write "return ReportIncompatDbError(...)" to stop and
            // report in one step.
            return false;
        }

        protected override void ProcessRecord()
        {
            // Process runs only when CreateConnection returns true; the finally block writes the
            // closing debug line even when either call throws.
            try
            {
                cmd.WriteDebug("restore-backup::ProcessRecord-begin");
                if (CreateConnection())
                {

                    Process();
                }                

            }
            finally
            {
                cmd.WriteDebug("restore-backup::ProcessRecord-end");
            }

        }

        public string GetBackupDescription()
        {
            // Chooses a label: Backup empty with RestoreLastBackup 2 gives "Last backup 2"; Backup
            // "bk1" gives "bk1" whatever the count; Backup empty with a negative count (possible
            // only when set without parameter binding) gives an empty string.
            if (string.IsNullOrEmpty(this.Backup) && this.RestoreLastBackup >= 0)
            {
                return string.Format("Last backup {0}", this.RestoreLastBackup);
            }
            else if (!string.IsNullOrEmpty(this.Backup))
            {
                return this.Backup;
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// This function is a wrapper of writeerror()
        /// </summary>
        private bool WriteErrorForOnlyRst1BackupAtTime(SMSQLPSRestoreData m_PSRstrData, SmSqlRestoreDatabase rstDb)
        {
            // The message names the database, its instance, the backup in which it was found
            // (rstDb.backupToRestore.cursor.strBackup) and the requested Backup, then tells the
            // user to restore only databases from one backup.
            string msg;
            msg = string.Format("The database to restore '{0}' from the SQL server instance '{1}'\n  was found in the backup '{2}'.\n  However this is not in the same backup '{3}' that the other \n  databases requested for restore were found.\n  Please restore databases that are in the same backup only.\n",
                rstDb.strDBName, rstDb.strSqlSrvInstance, rstDb.backupToRestore.cursor.strBackup, this.Backup);
            // Reported with category InvalidArgument; the method always returns false so callers
            // can return its result directly.
            SmSqlErrorPs.WriteError(this.cmd, msg, ErrorCategory.InvalidArgument, "Invalid Input for database or backup parameter.");
            return false;
        }        
    }
}
