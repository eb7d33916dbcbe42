/*
 * Implements the new-backup PowerShell cmdlet. Its parameters are thin wrappers over fields of one
 * SMSQLBackupData object, and ProcessRecord runs Process, which does the work in order: it parses
 * the database and federated-group input, connects an SMSQLPSAgent, copies the parameters into an
 * SmSqlBackupIn request through GetSetInputData, validates them with ValidateInput, asks for
 * confirmation and hands the request to SMSQLAsyncInvoker. GetSetInputData must run before
 * ValidateInput, because validation reads log-backup flags already copied into the request and
 * needs the connected agent. Status lines are written to the output pipeline as objects, so a
 * variable that captures the cmdlet's output receives them too.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Management;
using System.Management.Automation;
using System.Security.Principal;
using System.Diagnostics;
using GaldaLor.SnapManager.SMSQLServices;
using SMHelper;
using SMSQLClientCommon;
using SMFW;
using System.Collections;
using System.ServiceModel;
namespace SMSQLPSSnapIn
 {
  /// <summary>
  /// <para type="synopsis">Creates a new SnapManager for SQL Backup on selected SQL Server. </para>
  /// 
  /// <para type="description">
  /// The new-backup cmdlet is used to create a new backup of the select SQL server and databases.  
  /// 
  /// </para>
  /// 
  /// <para type="link">new-backup</para>
  /// <example>
  ///   <para>Start an ad-hoc new-backup of a selected SQL server and database on server sqlsrv with default settings.</para>
  ///   <code>PS C:\\&gt; $BackupResults = new-backup -d sqlsrv 'sqldb1'</code>
  ///   <code> $BackupResults</code>
  /// </example>
  /// <example>
  ///   <para>Start an ad-hoc new-backup of multiple SQL servers and databases on the local computer with the login user credentials i.e. windows authentication and verification of backup on mountSQLServer server sqlsrv configured in Mount options dialog.</para>
  ///   <code>PS C:\\&gt; $BackupResults = new-backup -d '.' 'sqldb1' '.' 'sqldb2' -ver</code>
  ///   <code> $BackupResults</code>
  /// </example>
  ///  <example>
  ///   <para>Start an ad-hoc new-backup of multiple SQL servers and databases on a remote computer with the given credentials.</para>
  ///   <code>PS C:\\&gt; $BackupResults = new-backup -svr remoteSvr -usr myUser -pwd myPwd -d sqlsrv1 'sqldb1' 'sqldb2'</code>
  ///   <code> $BackupResults</code>
  /// </example>
  ///   <example>
  ///   <para>Start an ad-hoc new-backup of multiple SQL servers and databases on a remote computer with the given credentials.</para>
  ///   <code>PS C:\\&gt; $BackupResults = new-backup sqlsrv1 * sqlsrv2 'sqldb1'</code>
  ///   <code> $BackupResults</code>
  /// </example>
  /// <example>
  ///   <para>Start an ad-hoc new-backup of multiple SQL servers and databases on a remote computer with the given credentials.</para>
  ///   <code>PS C:\\&gt; $BackupResults = new-backup sqlsrv1 * sqlsrv2 * * * SqlInstance1 'sqldb1' 'sqldb2' * 'remoteSqlSrv'</code>
  ///   <code> $BackupResults</code>
  /// </example>
  /// </summary>
  /// 
  [Cmdlet("new", "backup", SupportsShouldProcess = true)]
  public class SMSQLBackup : Cmdlet
    , IDisposable
  {
    /// <summary>
    /// Created in Process once the input is parsed. ValidateInput and GetSetInputData read its
    /// authentication, cluster, credential and host fields, so neither may run before Process
    /// assigns it. Dispose only drops the reference.
    /// </summary>
    public SMSQLPSAgent m_PSBkupAgent = null;
    /// <summary>
    /// Backing store for nearly every cmdlet parameter. Each property below reads and writes a
    /// field of this object, so PowerShell parameter binding fills it before ProcessRecord runs.
    /// </summary>
    public SMSQLBackupData m_PSBkupData = new SMSQLBackupData();

    /// <summary>
    /// The backup request. GetSetInputData builds it and InvokeOperation passes it to the invoker.
    /// ValidateInput also writes the destination-volume override into it and reads its log-backup
    /// flags.
    /// </summary>
    public SmSqlBackupIn m_BkupInfo = new SmSqlBackupIn();
    public SmSqlBackupDbIn m_BkupDBIn = new SmSqlBackupDbIn();
    /// <summary>
    /// Enumerated instances and databases consulted by GetDatabaseIndexes, FindDatabasesOnLUN and
    /// IsSupportedForBackup. Entries are addressed as pDbs[instance].pDb[database] and bounded by
    /// cInstances and each instance's cDBs.
    /// </summary>
    public SmSqlInstances m_DBs = new SmSqlInstances();
    public SmLunList m_VldList = new SmLunList();
    public SmSqlSnapInfosMultiDbPerDisk m_MDbs = new SmSqlSnapInfosMultiDbPerDisk();
    /// <summary>
    /// Cleared by GetSetInputData when a mount point directory is used. It is passed as the
    /// drive-availability flag when mount point settings are written back on a cluster.
    /// </summary>
    public bool m_bUseDrvAvail = true;
    /// <summary>
    /// Built by ValidateInput from VerifyOnDestVolumes, with one slot per input string. A slot
    /// whose string fails to parse is left unset.
    /// </summary>
    public SmwSrcDestVolumeList m_overrideUserSelectedDestVolumeList;
    /// <summary>
    /// Holds the parsed Database and FederatedGroups input. instances lists whole instances, dbInfo
    /// lists single databases, and instancesGrpID maps an instance to its federated group ID.
    /// </summary>
    public SMPSDatabaseInfo dbInstInfo = new SMPSDatabaseInfo();
    /// <summary>
    /// Set to this instance by the constructor. Its static type is Cmdlet, so calls such as
    /// cmd.WriteObject reach the base Cmdlet methods rather than the re-declared wrappers further
    /// down. That is what keeps those wrappers from calling themselves.
    /// </summary>
    public Cmdlet cmd;
    /// <summary>
    /// Turns on the clone checks in ValidateCloneSources and IsSupportedForBackup, and is copied
    /// into the request as bCloneBackup. While it is false, ValidateCloneSources returns true at
    /// once.
    /// </summary>
    public bool m_CloneBackup = false;
   
    public SMSQLBackup()
    {
        cmd = this;
    }
    /// <summary>
    /// Databases skipped by IsSupportedForBackup. Entries are collected only when apicontext is set
    /// and are written out as one object by WriteSkippedDatabasesOut.
    /// </summary>
    public List<SmSqlBackupDbIn> lstSkippedDbs = new List<SmSqlBackupDbIn>();

    public SwitchParameter m_ClusterAware = false;
    /// <summary>
    /// Set only by the CopyLogBackupToShare setter. GetSetInputData uses it to tell an explicit
    /// value from the enum's default, and otherwise reads the option from the client registry.
    /// </summary>
    bool bCopyLogBackupToShare = false;
    /// <summary>
    /// Backing field of the apicontext switch. It is passed to the invoker and to
    /// SMSQLPSAgent.WriteObject, and it gates the skipped-database list.
    /// </summary>
    public bool _apicontext = false;
    /// <summary>
    /// Set by Dispose so that the provider cache is flushed at most once.
    /// </summary>
    public bool bDisposed = false;

    #region 1_Server

    /// <summary>
    /// <para type="description">Name of the host [Local Host, Remote Host].</para>
    /// </summary>
    /// 
    [AliasAttribute("svr")]
    [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
    public string Server
    {
      // ValidateInput replaces an empty value with the local machine name. Process creates and
      // connects the agent with the value as it stands before that step.
      get { return m_PSBkupData.m_strServer; }
      set { m_PSBkupData.m_strServer = value; }
    }

    /// <summary>
    /// <para type="description">User name for the selected host.</para>
    /// </summary>
    /// 
    [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
    [AliasAttribute("usr")]
    public string UserName
    {
      // Together with Password, handed to HandleAuthenticationMode in Process, which settles
      // whether the agent uses Windows or SQL Server authentication.
      get { return m_PSBkupData.m_strUserName; }
      set { m_PSBkupData.m_strUserName = value; }
    }

    /// <summary>
    /// <para type="description">Password for the selected user.</para>
    /// </summary>
    [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
    [AliasAttribute("pwd")]
    public string Password
    {
      // ConvertToString writes this back unchanged when the backup data is not set for Windows
      // authentication.
      get { return m_PSBkupData.m_strPassword; }
      set { m_PSBkupData.m_strPassword = value; }
    }
    
    /// <summary>
    /// <para type="description">List of Databases to configure.</para>
    /// </summary>
    [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
    [AliasAttribute("d")]
    public string[] Database
    {
      // Parsed by dbInstInfo.Initialize into whole instances and single databases. When neither
      // Database nor FederatedGroups is given and no AvailabilityGroup is set, GetSetInputData
      // adds one wildcard entry with no server. ValidateInput reports this case as all instances
      // on the server.
      get { return m_PSBkupData.m_strDatabases; }
      set { m_PSBkupData.m_strDatabases = value; }
    }

    /// <summary>
    /// <para type="description">List of Federated Groups to configure.</para>
    /// </summary>
    [AliasAttribute("g")]
    [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
    public string[] FederatedGroups
    {
        // Parsed first, by dbInstInfo.InitializeGroups. A parse failure ends the cmdlet with a
        // terminating error before any connection is made.
        get { return m_PSBkupData.m_strFederatedGroups; }
        set { m_PSBkupData.m_strFederatedGroups = value; }
    }
    /// <summary>
    /// <para type="description">Log backup Mark.</para>
    /// </summary>
    [AliasAttribute("m")]
    [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
    public string Mark
    {
      // Checked by ValidateInput only for log backups. It must start with a letter or underscore,
      // contain only letters, digits and underscores, and be at most 12 characters. For example,
      // _Mark1 passes, 1mark fails the first rule, my-mark fails the second and a 13-character
      // name fails the third.
      get { return m_PSBkupData.m_strMark; }
      set { m_PSBkupData.m_strMark = value; }
    }
    /// <summary>
    /// <para type="description">Log backup Mark Description.</para>
    /// </summary>
    [AliasAttribute("md")]
    [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
    public string MarkDesc
    {
      // Sent as wszTLMarkDesc only for log backups. When it is empty, the request carries an empty
      // string and the log reports that the default description will be used.
      get { return m_PSBkupData.m_strMarkDesc; }
      set { m_PSBkupData.m_strMarkDesc = value; }
    }
    /// <summary>
    /// <para type="description">Backup subsequent transaction logs too.</para>
    /// </summary>
    /// 
    [AliasAttribute("lb")]
    [Parameter(Mandatory = false)]
    public SwitchParameter LogBkup
    {
      // Copied into the request as bLogBackupAfter. Together with LogBkupOnly it enables the
      // truncation, mark and copy-to-share handling in ValidateInput.
      get { return m_PSBkupData.m_bDoTrnLogBkupAfrDbBkp; }
      set { m_PSBkupData.m_bDoTrnLogBkupAfrDbBkp = value; }
    }
    /// <summary>
    /// <para type="description">Verify the backup using non-VMware virtual machine. </para>
    /// </summary>
    /// 
    [Parameter(Mandatory = false)]
    [AliasAttribute("ver")]
    public SwitchParameter Verify
    {
      // ValidateInput also forces this on when VerDestVolume or VerifyOnDestVolumes is given, and
      // ValidateArchiveInputParameters forces it on when VerifyArchiveBackup is set. When it is
      // on, ValidateInput checks the verification server and the mount switches.
      get { return m_PSBkupData.m_bVerify; }
      set { m_PSBkupData.m_bVerify = value; }
    }
    /// <summary>
    /// <para type="description">Non-VMware virtual machine to run verification operation. </para>
    /// </summary>
    /// 
    [Parameter(Mandatory = false)]
    [AliasAttribute("verInst")]
    public string VerifyServerInstance
    {
      // When empty, SetupVerificationServer fills it from the client configuration, then from
      // Server, then from the local machine name.
      get { return m_PSBkupData.m_strVerifyServerInstance; }
      set { m_PSBkupData.m_strVerifyServerInstance = value; }
    }

    /// <summary>
    /// <para type="description">Login for the non-VMware virtual machine. </para>
    /// </summary>
    [AliasAttribute("verlogin")]
    [Parameter(Mandatory = false)]
    public string VerSvrLogin
    {
      // Stored in the backup data's mount server login field. A non-empty login makes
      // GetSetInputData use SQL Server authentication for verification.
      get { return m_PSBkupData.m_strMountServerLogin; }
      set { m_PSBkupData.m_strMountServerLogin = value; }
    }
    /// <summary>
    /// <para type="description">Login password for the non-VMware virtual machine. </para>
    /// </summary>
    /// 
    [AliasAttribute("verpwd")]
    [Parameter(Mandatory = false)]
    public string VerSvrPassword
    {
      // If this is left null while a login is given, GetSetInputData decrypts a stored password
      // for that server and login. If decryption fails, it falls back to Windows authentication.
      get { return m_PSBkupData.m_strMountServerPassword; }
      set { m_PSBkupData.m_strMountServerPassword = value; }
    }

    /// <summary>
    /// Number of backups to keep; -1 means not set, and it cannot be combined with
    /// RetainBackupDays. A value above zero turns on DeleteSnaps and DeleteSnapsInExcess, so
    /// GetSetInputData sends the count, for example 5.
    /// </summary>
    [Parameter(Mandatory = false)]
    
    [AliasAttribute("rtbackups")]
    public int RetainBackups
    {
      get
      {
        return m_PSBkupData.m_nRetainBackups;
      }
      set
      {
        m_PSBkupData.m_nRetainBackups = value;
      }
    }

    /// <summary>
    /// Number of days to keep backups; -1 means not set. It becomes fKeep only when RetainBackups
    /// is not above zero, for example 7.5 days.
    /// </summary>
    [AliasAttribute("rtdays")]
    [Parameter(Mandatory = false)]
    public float RetainBackupDays
    {
      get
      {
        return m_PSBkupData.m_nRetainDays;
      }
      set
      {
        m_PSBkupData.m_nRetainDays = value;
      }
    }

    /// <summary>
    /// Share-side counterpart of RetainBackups. It cannot be combined with RetainShareBackupDays,
    /// and when above zero it is chosen for fKeep_InShare.
    /// </summary>
    [AliasAttribute("rtsharebackups")]
    [Parameter(Mandatory = false)]
    public int RetainShareBackups
    {
      get
      {
        return m_PSBkupData.m_nRetainShareBackups;
      }
      set
      {
        m_PSBkupData.m_nRetainShareBackups = value;
      }
    }

    /// <summary>
    /// Share-side counterpart of RetainBackupDays. It is used for fKeep_InShare when
    /// RetainShareBackups is not above zero.
    /// </summary>
    [Parameter(Mandatory = false)]
    [AliasAttribute("rtsharedays")]
    public float RetainShareBackupDays
    {
      get
      {
        return m_PSBkupData.m_nRetainShareDays;
      }
      set
      {
        m_PSBkupData.m_nRetainShareDays = value;
      }
    }

    /// <summary>
    /// Number of recent backups that keep up-to-the-minute restore ability; -1 means not set.
    /// Setting this or RetainUtmDays selects the new UTM method, and setting both is rejected.
    /// </summary>
    [AliasAttribute("rubackups")]
    [Parameter(Mandatory = false)]
    public int RetainUtmBackups
    {
      get
      {
        return m_PSBkupData.RetainUtmBackups;
      }
      set
      {
        m_PSBkupData.RetainUtmBackups = value;
      }
    }

    /// <summary>
    /// Day-based form of UTM retention; -1 means not set. When set, it decides the request's UTM
    /// mode and is saved to the client configuration with option flag 1.
    /// </summary>
    [Parameter(Mandatory = false)]
    [AliasAttribute("rudays")]
    public float RetainUtmDays
    {
      get
      {
        return m_PSBkupData.RetainUtmDays;
      }
      set
      {
        m_PSBkupData.RetainUtmDays = value;
      }
    }

    /// <summary>
    /// Makes verification mount on MountPointDir. When verifying, ValidateInput rejects it together
    /// with UseDriveAvailable.
    /// </summary>
    [AliasAttribute("mp")]
    [Parameter(Mandatory = false)]
    public SwitchParameter UseMountPoint
    {
      get { return m_PSBkupData.m_bUseMountPoint; }
      set { m_PSBkupData.m_bUseMountPoint = value; }
    }

    /// <summary>
    /// Becomes the request's mount directory only when UseMountPoint is also set. On a cluster it
    /// is also written back through SetMountPointRegSettings.
    /// </summary>
    [AliasAttribute("mpdir")]
    [Parameter(Mandatory = false)]
    public string MountPointDir
    {
      get { return m_PSBkupData.m_strMountPointDir; }
      set { m_PSBkupData.m_strMountPointDir = value; }
    }

    /// <summary>
    /// Either this or a non-empty MountPointDir makes GetSetInputData resolve and validate the
    /// mount SQL Server.
    /// </summary>
    [Parameter(Mandatory = false)]
    [AliasAttribute("drvavail")]
    public SwitchParameter UseDriveAvailable
    {
      get { return m_PSBkupData.m_bUseDrvAvail; }
      set { m_PSBkupData.m_bUseDrvAvail = value; }
    }

    [AliasAttribute("attdb")]
    [Parameter(Mandatory = false)]
    public SwitchParameter AttachDB
    {
      get { return m_PSBkupData.m_bAttachDatabase; }
      set { m_PSBkupData.m_bAttachDatabase = value; }
    }
    /// <summary>
    /// <para type="description">Update mirror after a backup.</para>
    /// </summary>
    /// 
    [Parameter(Mandatory = false)]
    [AliasAttribute("updmir")]
    public SwitchParameter UpdateMirror
    {
      // Also forced on when destination volumes are used for verification.
      get { return m_PSBkupData.m_bUpdateMirror; }
      set { m_PSBkupData.m_bUpdateMirror = value; }
    }

    /// <summary>
    /// <para type="description">Not Retain UTM.</para>
    /// </summary>
    /// 
    [Parameter(Mandatory = false)]
    [AliasAttribute("noutm")]
    public SwitchParameter NoRetainUTM
    {
      // Matters only for the old UTM method, which is used when neither RetainUtmBackups nor
      // RetainUtmDays is set. The request receives its inverse as bDelRetainUpMin.
      get { return m_PSBkupData.m_bNoRetUTM; }
      set { m_PSBkupData.m_bNoRetUTM = value; }
    }

    /// <summary>
    /// <para type="description">Verify Destination Volume.</para>
    /// </summary>
    /// 
    [AliasAttribute("verdest")]
    [Parameter(Mandatory = false)]
    public SwitchParameter VerDestVolume
    {
      // Makes ValidateInput turn on Verify and UpdateMirror, and sets bRunVerifOnDestVolumes in
      // the request.
      get { return m_PSBkupData.bVerifyOnDestVols; }
      set { m_PSBkupData.bVerifyOnDestVols = value; }
    }

    /// <summary>
    /// <para type="description">Backup Management Group.</para>
    /// </summary>
    /// 
    [Parameter(Mandatory = false)]
    [AliasAttribute("mgmt")]
    public string ManagementGroup
    {
      // ValidateInput accepts daily, weekly or standard in any letter case and ends the cmdlet on
      // anything else. GetSetInputData also maps all, then replaces it with standard.
      get { return m_PSBkupData.m_strManagementGroup; }
      set { m_PSBkupData.m_strManagementGroup = value; }
    }

    /// <summary>
    /// <para type="description">Log backup only.</para>
    /// </summary>
    [AliasAttribute("lgbkonly")]
    [Parameter(Mandatory = false)]
    public SwitchParameter LogBkupOnly
    {
      // Copied into the request as bLogBackup. It forces the standard management group and
      // switches DisplayRetentionInput to log-backup wording.
      get { return m_PSBkupData.m_bTransactionLogBackupOnly; }
      set { m_PSBkupData.m_bTransactionLogBackupOnly = value; }
    }

    /// <summary>
    /// <para type="description">Backup SnapInfo as snapshot.</para>
    /// </summary>
    /// 
    [Parameter(Mandatory = false)]
    [AliasAttribute("bksif")]
    public SwitchParameter BkupSIF
    {
      // Requests a snapshot of SnapInfo. Its retention comes from RetainSnapofSnapInfo or
      // RetainSnapofSnapInfoDays.
      get { return m_PSBkupData.m_bSnapofSnapInfo; }
      set { m_PSBkupData.m_bSnapofSnapInfo = value; }
    }

    /// <summary>
    /// Count-based SnapInfo snapshot retention; -1 means not set. It cannot be combined with the
    /// day-based form, and GetSetInputData prefers it whenever it is above zero.
    /// </summary>
    [Parameter(Mandatory = false)]
    [AliasAttribute("rtsifsnap")]
    public int RetainSnapofSnapInfo
    {
      get
      {
        return m_PSBkupData.m_nRetainSnapofSnapInfo;
      }
      set
      {
        m_PSBkupData.m_nRetainSnapofSnapInfo = value;
      }
    }
    [AliasAttribute("rtsifsnapdays")]
    [Parameter(Mandatory = false)]
    public float RetainSnapofSnapInfoDays
    {
      get
      {
        return m_PSBkupData.m_fRetainDaysSnapofSnapInfo;
      }
      set
      {
        m_PSBkupData.m_fRetainDaysSnapofSnapInfo = value;
      }
    }

    /// <summary>
    /// Shares one stored value with TruncateLogs. Each setter marks which parameter was used so
    /// ValidateInput can warn about it. Only log backups pass the inverse of this value to the
    /// request as bNoTruncateLog.
    /// </summary>
    [Parameter(Mandatory = false)]
    [AliasAttribute("truncLog")]
    public bool TruncateSqlLog
    {
      get
      {
        return m_PSBkupData.m_bTruncateSqlLog;
      }
      set
      {
        this.m_PSBkupData.m_bTruncateSqlLog_ver52 = true;
        m_PSBkupData.m_bTruncateSqlLog = value;
      }
    }

    /// <summary>
    /// Reads the same value as TruncateSqlLog. If both parameters are bound, the one bound last
    /// decides the stored value.
    /// </summary>
    [AliasAttribute("trlog")]
    [Parameter(Mandatory = false)]
    public SwitchParameter TruncateLogs
    {
      get
      {
        return this.TruncateSqlLog;
      }
      set
      {
        this.m_PSBkupData.m_bTruncateSqlLog_ver51 = true;
        m_PSBkupData.m_bTruncateSqlLog = value;
      }
    }
    /// <summary>
    /// <para type="description">Post Backup Command.</para>
    /// </summary>
    /// 
    [AliasAttribute("cmd")]
    [Parameter(Mandatory = false)]
    public SwitchParameter Command
    {
      // Command, RunCommand, CommandArguments and CommandServer are alternate names for the
      // post-command properties below and share their storage.
      get { return PostCommand; }
      set { PostCommand = value; }
    }
    /// <summary>
    /// <para type="description">Post Command to Run.</para>
    /// </summary>
    /// 
    [AliasAttribute("runcmd")]
    [Parameter(Mandatory = false)]
    public string RunCommand
    {
      get { return PostCommandPath; }
      set { PostCommandPath = value; }
    }
    /// <summary>
    /// <para type="description">Post Command arguments.</para>
    /// </summary>
    /// 
    [Parameter(Mandatory = false)]
    [AliasAttribute("cmdargs")]
    public string CommandArguments
    {
      get { return PostCommandArguments; }
      set { PostCommandArguments = value; }
    }
    /// <summary>
    /// <para type="description">Post Command Host.</para>
    /// </summary>
    /// 
    [Parameter(Mandatory = false)]
    [AliasAttribute("cmdsvr")]
    public string CommandServer
    {
      get { return PostCommandHost; }
      set { PostCommandHost = value; }
    }

    /// <summary>
    /// PreCmd and PostCmd expose the stored command settings. ConvertToString reads them to decide
    /// whether the pre- and post-command options are written.
    /// </summary>
    public SMSQLRunCmd PreCmd
    {
      get { return m_PSBkupData.m_RunCmdPre; }
    }
    public SMSQLRunCmd PostCmd
    {
      get { return m_PSBkupData.m_RunCmdPost; }
    }

    [AliasAttribute("precmd")]
    [Parameter(Mandatory = false)]
    public SwitchParameter PreCommand
    {
      get { return m_PSBkupData.m_RunCmdPre.m_bRun; }
      set { m_PSBkupData.m_RunCmdPre.m_bRun = value; }
    }
    [AliasAttribute("precmdpath")]
    [Parameter(Mandatory = false)]
    public string PreCommandPath
    {
      get { return m_PSBkupData.m_RunCmdPre.m_strPath; }
      set { m_PSBkupData.m_RunCmdPre.m_strPath = value; }
    }
    [Parameter(Mandatory = false)]
    [AliasAttribute("precmdargs")]
    public string PreCommandArguments
    {
      get { return m_PSBkupData.m_RunCmdPre.m_strArgs; }
      set { m_PSBkupData.m_RunCmdPre.m_strArgs = value; }
    }
    [Parameter(Mandatory = false)]
    [AliasAttribute("precmdhost")]
    public string PreCommandHost
    {
      get { return m_PSBkupData.m_RunCmdPre.m_strHost; }
      set { m_PSBkupData.m_RunCmdPre.m_strHost = value; }
    }
    /// <summary>
    /// The setter folds the array into one error-handling mask. The getter returns that mask as a
    /// one-element array, which GetSetInputDataRunCmd and ConvertToString read at index 0.
    /// </summary>
    [Parameter(Mandatory = false)]
    [AliasAttribute("precmderrors")]
    public EnumHandleCmdError[] PreCommandErrors
    {
      get { EnumHandleCmdError[] rt = { m_PSBkupData.m_RunCmdPre.m_eHandleErrors }; return rt; }
      set { m_PSBkupData.m_RunCmdPre.m_eHandleErrors = SMSQLRunCmd.GetCommandErrorsMask(value); }
    }

    [AliasAttribute("postcmd")]
    [Parameter(Mandatory = false)]
    public SwitchParameter PostCommand
    {
      get { return m_PSBkupData.m_RunCmdPost.m_bRun; }
      set { m_PSBkupData.m_RunCmdPost.m_bRun = value; }
    }
    [AliasAttribute("postcmdpath")]
    [Parameter(Mandatory = false)]
    public string PostCommandPath
    {
      get { return m_PSBkupData.m_RunCmdPost.m_strPath; }
      set { m_PSBkupData.m_RunCmdPost.m_strPath = value; }
    }
    [Parameter(Mandatory = false)]
    [AliasAttribute("postcmdargs")]
    public string PostCommandArguments
    {
      get { return m_PSBkupData.m_RunCmdPost.m_strArgs; }
      set { m_PSBkupData.m_RunCmdPost.m_strArgs = value; }
    }
    [AliasAttribute("postcmdhost")]
    [Parameter(Mandatory = false)]
    public string PostCommandHost
    {
      get { return m_PSBkupData.m_RunCmdPost.m_strHost; }
      set { m_PSBkupData.m_RunCmdPost.m_strHost = value; }
    }
    /// <summary>
    /// Uses the same mask folding as PreCommandErrors, for the post-command.
    /// </summary>
    [Parameter(Mandatory = false)]
    [AliasAttribute("postcmderrors")]
    public EnumHandleCmdError[] PostCommandErrors
    {
      get { EnumHandleCmdError[] rt = { m_PSBkupData.m_RunCmdPost.m_eHandleErrors }; return rt; }
      set { m_PSBkupData.m_RunCmdPost.m_eHandleErrors = SMSQLRunCmd.GetCommandErrorsMask(value); }
    }
    /// <summary>
    /// <para type="description">Run a DBCC on live snapshot of backup.</para>
    /// </summary>
    /// 
    [AliasAttribute("dbccaf")]
    [Parameter(Mandatory = false)]
    public SwitchParameter RunDBCCAfter
    {
      get { return m_PSBkupData.m_bRunLiveDBCCAfter; }
      set { m_PSBkupData.m_bRunLiveDBCCAfter = value; }
    }
    /// <summary>
    /// <para type="description">Run a DBCC on live databases before a backup.</para>
    /// </summary>
    /// 
    [Parameter(Mandatory = false)]
    [AliasAttribute("dbccbf")]
    public SwitchParameter RunDBCCBefore
    {
      get { return m_PSBkupData.m_bRunLiveDBCCBefore; }
      set { m_PSBkupData.m_bRunLiveDBCCBefore = value; }
    }

    /// <summary>
    /// <para type="description">DBCC Option Bit. A bitmask that represents the options to use for the DBCC command.</para>
    /// </summary>
    [AliasAttribute("dbccopt")]
    [Parameter(Mandatory = false)]
    public EnumDbccOption[] DBCCOption
    {
      // Converted to a mask and then to the DBCC option string, but only when some form of
      // verification is requested.
      get
      {
        return m_PSBkupData.m_eDbccOptions;
      }
      set { m_PSBkupData.m_eDbccOptions = value; }
    }
    /// <summary>
    /// <para type="description">Generic Naming Convention.</para>
    /// </summary>
    /// 
    [AliasAttribute("gen")]
    [Parameter(Mandatory = false)]
    public SwitchParameter GenericNaming
    {
      // Copied into the request as bUseRecent. Process rejects GenericNamingAdvanced when this
      // switch is absent.
      get { return m_PSBkupData.bGenericNaming; }
      set { m_PSBkupData.bGenericNaming = value; }
    }

    /// <summary>
    /// <para type="description">Generic Naming Convention Advanced Option.</para>
    /// </summary>
    /// 
    [AliasAttribute("genadv")]
    [Parameter(Mandatory = false)]
    public SwitchParameter GenericNamingAdvanced
    {
      // Valid only together with GenericNaming. When both are used, Process prints a
      // recommendation to keep using this switch.
      get { return m_PSBkupData.bGenericNamingAdvanced; }
      set { m_PSBkupData.bGenericNamingAdvanced = value; }
    }

    /// <summary>
    /// <para type="description">Source and Destination Volumes to be used for Verification.</para>
    /// </summary>
    [AliasAttribute("vermirror")]
    [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
    public string[] VerifyOnDestVolumes
    {
      // Each entry must have the form SourceFiler:SourceVolume:DestinationFiler:DestinationVolume,
      // which splits on colons into exactly four parts, for example f1:v1:f2:v2. Giving any
      // entries implies VerDestVolume.
      get { return m_PSBkupData.lstVerifyDestVols; }
      set { m_PSBkupData.lstVerifyDestVols = value; }
    }

    /// <summary>
    /// Turns on collection of skipped databases, and is passed to the invoker and to the exception
    /// writer in Process.
    /// </summary>
    [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
    public SwitchParameter apicontext
    {
      get { return _apicontext; }
      set { _apicontext = value; }
    }

    /// <summary>
    /// <para type="description">Archives the backup to the secondary storages  </para>
    /// </summary>
    [AliasAttribute("arch")]
    [Parameter(Mandatory = false)]
    public SwitchParameter ArchiveBackup
    {
      // Copied into the request as bRemoteBackup by GetSetInputData.
      // ValidateArchiveInputParameters can also switch it on.
      get { return m_PSBkupData.bArchiveBackup; }
      set { m_PSBkupData.bArchiveBackup = value; }
    }
    /// <summary>
    /// <para type="description">Verifies the archived backup in secondary storages  </para>
    /// </summary>
    [AliasAttribute("verarch")]
    [Parameter(Mandatory = false)]
    public SwitchParameter VerifyArchiveBackup
    {
      // Setting this also forces Verify and, in ValidateArchiveInputParameters, ArchiveBackup.
      get { return m_PSBkupData.bArchiveVerify; }
      set { m_PSBkupData.bArchiveVerify = value; }
    }
    /// <summary>
    /// <para type="description">Remote Archive Retention  </para>
    /// </summary>
    [AliasAttribute("archret")]
    [Parameter(Mandatory = false)]
    public string ArchivedBackupRetention
    {
      // Stored both as the given text and as the parsed retention type. The getter converts the
      // stored type back to text.
      get
      {
        var retention = SmRetentionTypeHelper.RemoteRetentionType(m_PSBkupData.remoteRetention);
        return retention;
      }
      set
      {
        // A value the helper does not accept ends the cmdlet with a terminating error during
        // binding, before any backup data changes.
        var isValid = SmRetentionTypeHelper.IsValidRemoteRetentionForBackup(value);
        if (isValid == false)
        {
          var message =
              "Error: Invalid Input for Remote Retention Type. Valid Values: 'Daily' or 'Hourly' or 'Monthly' or 'Unlimited' or 'Weekly'" +
              "\\nPlease specify one of the valid values for Remote Retention types.";

          ThrowTerminatingError(new ErrorRecord(new Exception(message), "Invalid value for Backup Management Group",
              ErrorCategory.InvalidArgument, this));
          return;
        }
        m_PSBkupData.strRemoteRetention = value;
        m_PSBkupData.remoteRetention = SmRetentionTypeHelper.RemoteRetentionType(m_PSBkupData.strRemoteRetention);
      }
    }

    /// <summary>
    /// Accepted as VaultSet-&lt;number&gt; or as a bare number. ValidateArchiveInputParameters
    /// strips a case-insensitive VaultSet- prefix and keeps just the number, and any non-empty
    /// value also forces ArchiveBackup.
    /// </summary>
    [Parameter(Mandatory = false)]
    [AliasAttribute("vset")]
    public string VaultSet
    {
      get { return m_PSBkupData.m_VaultSet; }
      set 
      { 
          { m_PSBkupData.m_VaultSet = value; }
      }
    }
    /// <summary>
    /// <para type="description">Clusteraware parameter .This parameter is used to fail the cmdlet when not running on Active node based on the cluster configuration.</para>
    /// </summary>
    /// 
    [Parameter(Mandatory = false)]
    [AliasAttribute("cl")]
    public SwitchParameter ClusterAware
    {
      // When set, ValidateInput stops the cmdlet unless it runs on the server host itself or on
      // the active cluster node. Process also ends with an error instead of prompting when
      // validation fails.
      get { return m_ClusterAware; }
      set { m_ClusterAware = value; }
    }
    /// <summary>
    /// <para type="description">Availability Groups.</para>
    /// </summary>
    [AliasAttribute("ag")]
    [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
    public string[] AvailabilityGroup
    {
        // The names are copied to the request and joined for the log. Replica selection then comes
        // from PreferredBackupReplica, or else from BackupPriority, Primary and Secondary.
        get { return m_PSBkupData.m_strAvailabilityGroups; }
        set { m_PSBkupData.m_strAvailabilityGroups = value; }
    }

    /// <summary>
    /// Takes exactly two values: a minimum and a maximum backup priority.
    /// </summary>
    [AliasAttribute("bp")]
    [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
    public int[] BackupPriority
    {
        get
        {
            return m_PSBkupData.m_nBackupPriority;
        }
        set
        {
            if (value != null && value.Length == 2)
            {

                // Both values must lie in 1 to 100 and the minimum must not exceed the maximum.
                // For example, 10,50 is stored and 50,10 fails. Null, or any length other than
                // two, also ends with a terminating error.
                if (value[0] >= 1 && value[0] <= 100 && value[1] >= 1 && value[1] <= 100 && value[0] <= value[1])
                {
                    m_PSBkupData.m_nBackupPriority = value;
                    return;
                }
                else
                {
                    string message = "Error: Invalid Input for backup priority. Valid Values: must be in range of 1 to 100 and  Minimum Backup Priority must be less than or equal to Maximum Backup Priority." +
                        "Please specify backup priority applies to all replica";

                    ThrowTerminatingError(new ErrorRecord(new Exception(message), "Invalid value for Availability Group",
                        ErrorCategory.InvalidArgument, this));
                    return;
                }

            }
            else
            {
                string message = "Error: Invalid Input for backup priority. Valid Values: must be an minimum,maximum integer values" +
                    "Please specify backup priority applies to all replica";

                ThrowTerminatingError(new ErrorRecord(new Exception(message), "Invalid value for Availability Group",
                    ErrorCategory.InvalidArgument, this));
                return;
            }
        }
    }
    /// <summary>
    /// <para type="description">Primary.</para>
    /// </summary>
    /// 
    [Parameter(Mandatory = false)]
    [AliasAttribute("prm")]
    public SwitchParameter Primary
    {
        // Ignored when PreferredBackupReplica is set. If neither Primary nor Secondary is set, the
        // log reports that all replicas are backed up.
        get { return m_PSBkupData.m_bPrimary; }
        set { m_PSBkupData.m_bPrimary = value; }
    }

    /// <summary>
    /// <para type="description">Secondary.</para>
    /// </summary>
    /// 
    [Parameter(Mandatory = false)]
    [AliasAttribute("sec")]
    public SwitchParameter Secondary
    {
        get { return m_PSBkupData.m_bSecondary; }
        set { m_PSBkupData.m_bSecondary = value; }
    }
    /// <summary>
    /// <para type="description">CopyOnly.</para>
    /// </summary>
    /// 
    [Parameter(Mandatory = false)]
    [AliasAttribute("cpyonly")]
    public SwitchParameter CopyOnly
    {
        // Copied into the request as bCopyOnlyBackup whether or not Availability Groups are given.
        get { return m_PSBkupData.m_bCopyOnly; }
        set { m_PSBkupData.m_bCopyOnly = value; }
    }
    /// <summary>
    /// <para type="description">Preferred Backup Replica .</para>
    /// </summary>
    /// 
    [AliasAttribute("preferbkReplica")]
    [Parameter(Mandatory = false)]
    public SwitchParameter PreferredBackupReplica
    {
        // When set, GetSetInputData sends only this flag and ignores BackupPriority, Primary and
        // Secondary.
        get { return m_PSBkupData.m_bPreferredBackupReplica; }
        set { m_PSBkupData.m_bPreferredBackupReplica = value; }
    }
    /// <summary>
    /// <para type="description">CopyOnlyLogBackup.</para>
    /// </summary>
    /// 
    [Parameter(Mandatory = false)]
    [AliasAttribute("cpyonlylgBk")]
    public SwitchParameter CopyOnlyLogBackup
    {
        // Reported in the log only for log backups, but always copied into the request.
        get { return m_PSBkupData.m_bCopyOnlyLogBackup; }
        set { m_PSBkupData.m_bCopyOnlyLogBackup = value; }
    }
    /// <summary>
    /// <para type="description">Copy Transaction Log to backup share.</para>
    /// </summary>
    /// 
    [Parameter(Mandatory = false)]
    [AliasAttribute("cpylgbkshare")]
    public EnumBackupToShareType CopyLogBackupToShare
    {
        get { return m_PSBkupData.m_nCopyLogBackupToShare; }
        // Records that a value was given, so GetSetInputData uses it instead of the registry
        // default.
        set { bCopyLogBackupToShare = true; m_PSBkupData.m_nCopyLogBackupToShare = value; }
    }
    #endregion 1_server
    /// <summary>
    /// Writes the start messages and applies branding through SMSQLPSAgent before any record is
    /// processed.
    /// </summary>
    protected override void BeginProcessing()
    {
      WriteVerbose("Starting new-backup");
      WriteDebug("new-backup::BeginProcessing");
      WriteObject("Initializing [new-backup]");
      SMSQLPSAgent.SetBranding(this);
    }

    /// <summary>
    /// Checks that the value's text form contains only digits and dots. For an int this fails only
    /// on negatives: -1 becomes "-1", whose minus sign fails the test, while 254 passes.
    /// </summary>
    public bool IsValid(int nRet)
    {
      try
      {
        string valid = "0123456789.";
        string s = nRet.ToString();

        if (s == null || s == String.Empty)
          return false;

        foreach (char c in s)
        {
          if (valid.IndexOf(c) == -1)
          {
            return false;
          }
        }
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Applies the same text check to a float. ToString uses the current culture, so 2.5 passes
    /// where the decimal separator is a dot and fails where it is a comma. Negative values and
    /// exponent forms such as 1E+20 also fail.
    /// </summary>
    public bool IsValid(float fRet)
    {
      try
      {
        string valid = "0123456789.";
        string s = fRet.ToString();

        if (s == null || s == String.Empty)
          return false;

        foreach (char c in s)
        {
          if (valid.IndexOf(c) == -1)
          {
            return false;
          }
        }
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }
    /// <summary>
    /// Logs the resolved settings into strLog, forces linked switches on, and returns false for
    /// problems the user may still choose to override. Hard errors end the cmdlet through
    /// ThrowTerminatingError, which does not return. Needs m_PSBkupAgent connected and m_BkupInfo
    /// already filled by GetSetInputData, as Process arranges.
    /// </summary>
    public bool ValidateInput(out List<string> strLog)
    {
      strLog = new List<string>();

      bool bRet = true;

      try
      {
        WriteObject("Host: " + Server);
        if (m_PSBkupAgent.m_bNTAuth)
        {
          WriteObject("Authentication Mode: Windows");
        }
        else
        {
          WriteObject("Authentication Mode: SQL Server");
          WriteObject("User :" + m_PSBkupAgent.m_strUserName);
        }

        WriteObject("The input parameters are being validated.");

        WriteVerbose("Validating the Input Parameters ....");
        // Filling Server here also changes what later checks and SetupVerificationServer see.
        if (String.IsNullOrEmpty(Server))
        {
          Server = System.Environment.MachineName;
          strLog.Add(String.Format("Defaulting to Local server : {0} as no Server is specified.", Server));
        }


        if(AvailabilityGroup!=null)
        {
            // Joins the names with a comma and a space, so ag1 and ag2 become "ag1, ag2".
            string s = string.Empty;
            int cAG = AvailabilityGroup.Length;
            for (int nIter = 0; nIter < cAG - 1; nIter++)
            {
                s += String.Format("{0}, ", AvailabilityGroup[nIter]);
            }

            s += AvailabilityGroup[cAG - 1];

            strLog.Add("The following SQL Server Availability Group [" + s + "] will be backed up.");

            if ((bool)PreferredBackupReplica)
            {
                strLog.Add("Availability Group qualify preferred backup replica property will be backed up.");
            }
            else
            {
                if ((bool)Primary)
                {
                    strLog.Add("Availability Group present on primary replica will be backed up.");
                }
                if ((bool)Secondary)
                {
                    strLog.Add("Availability Group present on secondary replica will be backed up.");
                }
                if (BackupPriority != null)
                {
                    strLog.Add("Availability Group replicas range between [" + BackupPriority[0] + "] and  [" + BackupPriority[1] + "] will be backed up.");
                }
                if (Primary == false && Secondary == false)
                {
                    strLog.Add("Availability Group will be backed up on all replicas.");
                }
            }
        }
        if ((bool)CopyOnly)
        {
            strLog.Add("Backup performed with CopyOnly parameter.");
        }
        if (Database == null || Database.Length <= 0)
        {
            strLog.Add("All SQL Server instances under server [" + Server + "] will be backed up.");
        }
        else
        {
            if (dbInstInfo != null && dbInstInfo.instances != null && dbInstInfo.instances.Count > 0)
            {
                strLog.Add("The following SQL Server instances under server [" + Server + "] will be backed up:");
                foreach (string inst in dbInstInfo.instances)
                {
                    strLog.Add(inst);
                }
            }

            if (dbInstInfo != null && dbInstInfo.dbInfo != null && dbInstInfo.dbInfo.Count > 0)
            {
                strLog.Add("The following Database instances in host [" + Server + "] will be backed up.");

                foreach (SMPSDatabase db in dbInstInfo.dbInfo)
                {
                    strLog.Add(String.Format("SQL Server Instance: {0},Database: {1}", db.strInstance, db.strDatabase));
                }
            }
        }

        if (ClusterAware == true)
        {
            strLog.Add("Checking for Cluster Configuration as ClusterAware flag is set.");
            WriteVerbose("ClusterAware input flag is set ..checking for Cluster Configuration...");
            // Either cluster flag on the agent marks a cluster configuration. The local host name
            // is then compared, ignoring case, first with the SQL server name and then with the
            // active node.
            if (m_PSBkupAgent.m_bMSCS || m_PSBkupAgent.bMSCS)
            {
                string clusterMessage = "This is a Cluster Configuration. Active Node : " + m_PSBkupAgent.m_strMSCSNode;
                WriteVerbose(clusterMessage);
                strLog.Add(clusterMessage);

                string machine = System.Net.Dns.GetHostName();

                // Running on the host named as the server is accepted without checking the active
                // node.
                if (machine.ToLower() == m_PSBkupAgent.m_strServer.ToLower())
                {
                    WriteVerbose("The current node: " + machine + ". SQL Server: " + m_PSBkupAgent.m_strServer + ". SQL Instance: " + m_PSBkupAgent.strSQLInstance);
                }
                else if (machine.ToLower() != m_PSBkupAgent.m_strMSCSNode.ToLower())
                {
                    clusterMessage = "Cmdlet will exit as it is not running in the Active node: " + m_PSBkupAgent.m_strMSCSNode + ". The current node: "
                    + machine + ". SQL Server: " + m_PSBkupAgent.m_strServer +
                    ". SQL Instance: " + m_PSBkupAgent.strSQLInstance;
                    WriteVerbose(clusterMessage);
                    strLog.Add(clusterMessage);

                    string message = "new-backup cmdlet will exit as it is not running in the Active node: ";
                    clusterMessage = message + m_PSBkupAgent.m_strMSCSNode + ". The current node: "
                    + machine + ". SQL Server: " + m_PSBkupAgent.m_strServer +
                    ". SQL Instance: " + m_PSBkupAgent.strSQLInstance;

                    ThrowTerminatingError(new ErrorRecord(new Exception(clusterMessage), "Cluster Aware - Not Active Node",
                 ErrorCategory.InvalidArgument, this));                    
                    return false;

                }
                else
                {
                    clusterMessage = "The cmdlet is running in the Active node : " + m_PSBkupAgent.m_strMSCSNode;
                    WriteVerbose(clusterMessage);
                    strLog.Add(clusterMessage);
                }
            }
            else
            {
                string s = "This is not Cluster Configuration.";
                WriteVerbose(s);
                strLog.Add(s);
            }
        }

        // Verification on destination volumes implies both verification and a mirror update. These
        // switches are forced on before the verification branch below reads Verify.
        if (VerDestVolume == true || VerifyOnDestVolumes != null)
        {
            Verify = true;
            UpdateMirror = true;
            VerDestVolume = true;
        }

        if (!Verify)
        {
          strLog.Add("This is a back up only job. It is highly recommended to do  verification of the backed up databases and logs.");
        }
        else
        {
          strLog.Add("This is a back up with verification job.");

          if (VerDestVolume == true)
          {
            strLog.Add("Integrity Verification will use available Snapmirror destination volumes.");
          }

          // Only warns when the verification server is unsuitable; it never makes validation fail.
          ValidateVerificationServer();

          if (UseMountPoint == true && UseDriveAvailable == true)
          {
            string strTest = "Use either -UseMountPoint or -UseDriveAvailable to specify mount point for verification";
            WriteVerbose(strTest);

            strLog.Add(strTest);

            ThrowTerminatingError(new ErrorRecord(new Exception(strTest), "Invalid mount point switch parameter",
                              ErrorCategory.InvalidArgument, this));

            return false;
          }
        }

        if (VerifyOnDestVolumes != null)
        {
            WriteVerbose("VerifyOnDestVolumes is not empty..processing the list");
            WriteDebug("No of RelationShips => " + VerifyOnDestVolumes.Length.ToString());

            m_overrideUserSelectedDestVolumeList = new SmwSrcDestVolumeList();
            m_overrideUserSelectedDestVolumeList.cCount = VerifyOnDestVolumes.Length;
            m_overrideUserSelectedDestVolumeList.pListSrcDestVolumes = new SmwSrcDestVolume[VerifyOnDestVolumes.Length];

            for (int i = 0; i < VerifyOnDestVolumes.Length; i++)
            {
                string strTemp = VerifyOnDestVolumes[i];
                string[] words = strTemp.Split(new char[] { ':' });

                // An entry without exactly four colon-separated parts is logged and makes
                // validation fail, but later entries are still parsed.
                if (words == null || words.Length != 4)
                {
                    WriteVerbose("VerifyOnDestVolumes input format not valid.");
                    strLog.Add("The VerifyOnDestVolumes input parameter is not valid.");
                    strLog.Add("Valid Expression: Comma separated list of SourceFiler:SourceVolume:DestinationFiler:DestinationVolume");
                    bRet = false;
                    continue;
                }
                m_overrideUserSelectedDestVolumeList.pListSrcDestVolumes[i] = new SmwSrcDestVolume();
                m_overrideUserSelectedDestVolumeList.pListSrcDestVolumes[i].strSrcFiler = words[0];
                m_overrideUserSelectedDestVolumeList.pListSrcDestVolumes[i].strSrcVolume = words[1];
                m_overrideUserSelectedDestVolumeList.pListSrcDestVolumes[i].strDestFiler = words[2];
                m_overrideUserSelectedDestVolumeList.pListSrcDestVolumes[i].strDestVolume = words[3];
            }

            // The override list goes straight into the request here, because GetSetInputData does
            // not build it.
            m_BkupInfo.overrideUserSelectedDestVolumeList = m_overrideUserSelectedDestVolumeList;
        }
        if (ManagementGroup.ToLower() != "daily".ToLower() && ManagementGroup.ToLower() != "weekly".ToLower() && ManagementGroup.ToLower() != "standard".ToLower())
        {
            string message = "Error: Invalid Input for Management Group. Valid Values: 'daily' or 'weekly' or 'standard'." +
                        "\nPlease specify one of the valid values for Management Group and retry the backup operation.";

            strLog.Add(message);

            ThrowTerminatingError(new ErrorRecord(new Exception(message), "Invalid value for Backup Management Group",
                        ErrorCategory.InvalidArgument, this));
            bRet = false;

        }

        // A conflicting retention pair ends the cmdlet inside ValdiateRetentionInput. Otherwise
        // that call returns true and the retention choice is displayed.
        bool bRet1 = ValdiateRetentionInput();
        if (bRet1 == false)
        {
            return false;
        }

        DisplayRetentionInput();

        // Invalid archive input makes validation fail, but the method still goes on to report the
        // log and UTM settings.
        bool bRet2 = ValidateArchiveInputParameters(ref strLog);

        if(bRet2==false)
        {
            bRet = false;
        }


        #region Log Backup (Transaction Log) Related
        // These request flags come from LogBkupOnly and LogBkup through GetSetInputData, which
        // must already have run.
        if (m_BkupInfo.bLogBackup || m_BkupInfo.bLogBackupAfter)
        {
            if (m_BkupInfo.bNoTruncateLog)
                strLog.Add("SQL Transaction log files will be backed up without truncation.");
            else
                strLog.Add("SQL Transaction log files will be backed up and truncated.");

            if (this.m_PSBkupData.m_bTruncateSqlLog_ver51)
                this.cmd.WriteWarning("Please do not use the -TruncateLogs parameter. The -TruncateLogs parameter is deprecated, please use -TruncateSqlLog instead");
            if (this.m_PSBkupData.m_bTruncateSqlLog_ver52 && this.m_PSBkupData.m_bTruncateSqlLog_ver51)
                this.cmd.WriteWarning("Please do not use both the -TruncateLogs and -TruncateSqlLog parameters, only the last parameter will apply.");
            // Logged only when CopyLogBackupToShare was given explicitly. The all-database and
            // federated-group choices share one message.
            if (this.bCopyLogBackupToShare)
            {
                switch (this.CopyLogBackupToShare)
                {
                    case EnumBackupToShareType.ALL_DB_TLOG_TO_SHARE:
                    case EnumBackupToShareType.FG_DB_TLOG_TO_SHARE:
                        strLog.Add("Transaction log of all databases will copy to repository share.");
                        break;
                    case EnumBackupToShareType.AG_DB_TLOG_TO_SHARE:
                        strLog.Add("Transaction log of Availability Group databases will copy to repository share.");
                        break;
                    case EnumBackupToShareType.NO_TLOG_TO_SHARE:
                    default:
                        strLog.Add("Transaction log will not copy to repository share.");
                        break;
                }
            }
            if ((bool)CopyOnlyLogBackup)
            {
                strLog.Add("Backup performed with CopyonlyLogBackup parameter.");
            }
            if (string.IsNullOrEmpty(Mark))
                strLog.Add(String.Format("Default Mark name will be used for transaction log backup."));
            else
            {
                // All three mark rules are checked and logged before the method returns, so the
                // user sees every problem at once.
                bool flag = true;
                char ch = (char)(Mark.ToCharArray().GetValue(0));
                if (!char.IsLetter(ch) && !ch.Equals('_'))
                {
                    string message = "Error: Invalid input for mark name. First character must be a letter or underscore. Please provide a valid mark name.";
                    strLog.Add(message);
                    WriteVerbose(message);
                    flag = false;
                }

                foreach(char cm in Mark.ToCharArray())
                {
                    if (!char.IsLetterOrDigit(cm) && !cm.Equals('_'))
                    {
                        string message = "Error: Invalid input for mark name. Only Alphnumeric or underscore are allowed in SQL identifiers. Please provide a valid mark name.";
                        strLog.Add(message);
                        WriteVerbose(message);
                        flag = false;
                        break;
                    }
                }

                if (Mark.Length > 12)
                {
                    string message = "Error: Invalid input for mark name. Maximum length supported: 12. Please provide a mark name with valid length.";
                    strLog.Add(message);
                    WriteVerbose(message);
                    flag = false;
                }

                if (flag == false)
                {
                    return false;
                }

                strLog.Add(String.Format("Transaction log backup Mark : {0} .", Mark));                    
            }
            if (string.IsNullOrEmpty(MarkDesc))
                strLog.Add(String.Format("Default Mark Description will be used for transaction log backup."));
            else
                strLog.Add(String.Format("Transaction log backup Mark Description: {0} .", MarkDesc));
        }
        #endregion Log Backup (Transaction Log) Related

        // -1 marks a UTM option as unset, and only one of the two may be set.
        if (RetainUtmBackups != -1 && RetainUtmDays != -1)
        {
            strLog.Add("Error : You cannot have both Day based UTM Retention and No of Backups based UTM Retention set in the same job. ");
            strLog.Add("Error : Please choose either Day based or No of Backups based UTM retention.");

            return false;
        }

        if (RetainUtmBackups != -1 || RetainUtmDays != -1)
        {
            strLog.Add("New UTM restore method is used.");

            if (RetainUtmDays != -1)
            {
                strLog.Add("Day based Backup UTM Retention option has been selected.");

                // IsValid already rejects a negative day count by its minus sign, so the range
                // test that follows repeats that check.
                if (IsValid(RetainUtmDays) == false)
                {
                    strLog.Add("Error: Please enter a valid number for the 'RetainUtmDays' parameter [>0].");
                    return false;
                }

                if (RetainUtmDays < 0)
                {
                    strLog.Add("Error: Please specify a valid input for 'RetainUTMDays' [>0].");
                    return false;
                }

                strLog.Add(String.Format("Backups within {0} days will retain up-to-the-minute restore ability.", RetainUtmDays));
            }
            else
            {
                strLog.Add("Number-based backup UTM Retention option has been selected ");
                if (IsValid(RetainUtmBackups) == false)
                {

                    strLog.Add("Please enter a valid number for the RetainUtmBackups parameter (0-254)");
                    return false;
                }

                // Counts from 0 up to FILER_MAX_SNAPSHOT are accepted.
                if (RetainUtmBackups > SMSQLKeyStringsBase.FILER_MAX_SNAPSHOT || RetainUtmBackups < 0)
                {

                    strLog.Add(String.Format("Error: Invalid number of snapshots to retain up-to-the-minute restore ability after the backup. Valid Range : 0 < RetainUTMBackups < {0} ", SMSQLKeyStringsBase.FILER_MAX_SNAPSHOT.ToString()));
                    return false;
                }

                strLog.Add(String.Format("The most recent {0} backups will retain up-to-the-minute restore ability.", RetainUtmBackups));
            }
        }
        else
        {
            strLog.Add("Old UTM restore method is used.");
            if (NoRetainUTM == true)
            {
                strLog.Add("Upto the Minute Restore ability for older backups in other  backup management group will not be maintained  when deleting backups.");
            }
            else
            {
                strLog.Add("Upto the Minute Restore ability for older backups in other  backup management group will be maintained  when deleting backups.");
            }
        }

        // bRet may already be false because of unparsable destination volumes or archive input.
        // The caller then offers to continue anyway.
        return bRet;
      }
      catch (PipelineStoppedException)
      {
        // Pipeline stops are passed on, so they are not logged and turned into a false result
        // below.
        throw;
      }
      catch (Exception ex)
      {
        // Any other exception is reported on the verbose and debug streams and leads to the false
        // result.
        WriteVerbose("An Error occured while validating the input for new-backup.");
        if (ex != null)
        {
          if (!string.IsNullOrEmpty(ex.Message))
          {
            WriteVerbose(ex.Message);
          }
          if (!string.IsNullOrEmpty(ex.StackTrace))
          {
              this.WriteDebug(ex.StackTrace);
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Leaves a given VerifyServerInstance alone. Otherwise it tries the mount server from the
    /// client configuration, then Server, then the local machine name. An exception while reading
    /// the configuration falls back to Server.
    /// </summary>
    public void SetupVerificationServer()
    {
      if (String.IsNullOrEmpty(VerifyServerInstance))
      {
        try
        {
          WriteObject("Setup verification server default value [processing]");

          WriteDebug("VerifyServerInstance input: Not specified");
          VerifyServerInstance = SmSqlPsConfig.GetCfgString(SMSQLKeyStringsBase.CLIENT_KEY_MOUNT_SERVER);
          WriteDebug("VerifyServerInstance from registry: " + VerifyServerInstance);

          if (String.IsNullOrEmpty(VerifyServerInstance))
          {
              if (!String.IsNullOrEmpty(Server))
              {
                  VerifyServerInstance = Server;
              }
              else
              {
                  VerifyServerInstance = System.Environment.MachineName;
              }

            WriteDebug("VerifyServerInstance = Backup Server: " + VerifyServerInstance);
          }
        }
        catch (Exception)
        {
          VerifyServerInstance = Server;
          WriteDebug("VerifyServerInstance = Backup Server (ex): " + VerifyServerInstance);
        }
      }
      else
      {
        WriteDebug("VerifyServerInstance input: " + VerifyServerInstance);
      }
    }
    /// <summary>
    /// Fills in a verification server if none is set, then asks the helper whether that server may
    /// verify a backup of Server. A rejection is only written as a warning to the output, the debug
    /// stream and the Windows event log.
    /// </summary>
    public void ValidateVerificationServer()
    {
      if (String.IsNullOrEmpty(VerifyServerInstance))
      {
        SetupVerificationServer();
      }

      WriteObject("Validate Verification Server [processing]");

      WriteDebug("Validate if verification server is running on VM ...");
      
      string errorMsg = string.Empty;

      if (SmSqlPsParamHelper.IsValidVmTargetServer(EnumOp.SM_OP_BACKUP, Server, VerifyServerInstance, ref errorMsg) == false)
      {
        errorMsg = errorMsg + "A non-VMware virtual machine can't be a verification server if the source database(s) reside on VMDK storage.\n";

        WriteDebug(errorMsg);
        WriteObject("Warning:" + errorMsg + "\n");
        EventLog.WriteEntry("SnapManager for SQL Job", "Warning :" + errorMsg, EventLogEntryType.Warning);
      }
    }

    #region ArchiveValidation

    /// <summary>
    /// Normalizes the archive switches before checking them: VerifyArchiveBackup forces Verify and
    /// ArchiveBackup, and a VaultSet forces ArchiveBackup. An invalid retention or vault set ends
    /// the cmdlet, and so does any exception, with its details. On success it adds messages to
    /// strLog and returns true.
    /// </summary>
    public bool ValidateArchiveInputParameters(ref List<string> strLog)
    {
      string message = string.Empty;
      try
      {
        if (strLog == null)
        {
          strLog = new List<string>();
        }
        var isValid = SmRetentionTypeHelper.IsValidRemoteRetentionForBackup(ArchivedBackupRetention);
        if (isValid == false)
        {
          message =
              "Error: Invalid Input for Remote Retention Type. Valid Values: 'Daily' or 'Hourly' or 'Monthly' or 'Unlimited' or 'Weekly'" +
              "\\nPlease specify one of the valid values for Remote Retention types.";

          ThrowTerminatingError(new ErrorRecord(new Exception(message), "Invalid value for Backup Management Group",
              ErrorCategory.InvalidArgument, this));
          return false;
        }

        if (VerifyArchiveBackup == true)
        {
          Verify = true;
        }
        if (VerifyArchiveBackup == true && ArchiveBackup == false)
        {
          strLog.Add("The -ArchiveBackup needs to be specified along with -VerifyArchiveBackup.");
          strLog.Add("The -ArchiveBackup switch will be defaulted.");
          ArchiveBackup = true;
        }
        if (VaultSet != String.Empty && ArchiveBackup == false)
        {
          strLog.Add("The -ArchiveBackup needs to be specified along with -VaultSet.");
          strLog.Add("The -ArchiveBackup switch will be defaulted.");
          ArchiveBackup = true;
        }
        if (VaultSet != string.Empty)
        {
          int defVaultSet;
          string strVaultNumber = this.VaultSet;
          // The prefix is stripped only when the value is longer than it, so VaultSet- on its own
          // is left whole and then fails to parse. VaultSet-3 and vaultset-3 both become 3, and 3
          // stays 3.
          int lenOfprefix = "VaultSet-".Length;
          if (this.VaultSet.Length > lenOfprefix)
          {
            if (String.Compare(this.VaultSet, 0, "VaultSet-", 0, lenOfprefix, true) == 0)
            {
              strVaultNumber = this.VaultSet.Substring("VaultSet-".Length);
            }
          }
          // A value that parses replaces the stored text with the bare number. Anything else, such
          // as VaultSet-x, ends the cmdlet.
          if (int.TryParse(strVaultNumber, out defVaultSet))
          {
            this.VaultSet = strVaultNumber;
          }
          else
          {
            message = "Error: -VaultSet paramter has to be specified as -VaultSet VaultSet-<num>.\nFor example -VaultSet VaultSet-1 ";
            ThrowTerminatingError(new ErrorRecord(new Exception(message), "Invalid value for Vault Set", ErrorCategory.InvalidArgument, this));
            return false;
          }
        }

        if (ArchiveBackup == true)
        {
          strLog.Add("The backups will be archived to secondary storage.");
        }

        if (VerifyArchiveBackup == true)
        {
          strLog.Add("The archived backups in secondary storage will be verified.");
        }

        if (ArchiveBackup == true || VerifyArchiveBackup == true)
        {
          // The text is parsed to a retention type and turned back into text, so the log shows the
          // helper's own form of the name.
          var remoteRetentionType = SmRetentionTypeHelper.RemoteRetentionType(ArchivedBackupRetention);
          var retType = SmRetentionTypeHelper.RemoteRetentionType(remoteRetentionType);
          strLog.Add("Remote Retention Type : [" + retType + "]");
        }

        return true;
      }
      catch (Exception ex)
      {
        message = SMSQLErrorHandler.ProcessSmSqlExceptionEx("An Error occured while validating Archive Input parameters.", ex);
        ThrowTerminatingError(new ErrorRecord(new Exception(message), "Error occured while validating Archive Input parameters.", ErrorCategory.InvalidArgument, this));
      }
      return false;

    }

    #endregion ArchiveValidation

    /// <summary>
    /// Runs the whole backup for one record: parse the input, connect, build the request, validate,
    /// confirm and invoke. Each failure ends in a terminating error. Any exception is also written
    /// through SMSQLPSAgent.WriteObject and raised again as a terminating error with its details.
    /// Returns true only after the invoker reports success.
    /// </summary>
    public Boolean Process()
    {
      try
      {
        this.WriteDebug("new-backup::Process-begin");

        // Federated groups are parsed before plain databases, and either failure stops the cmdlet
        // before any connection is made.
        bool bRet = dbInstInfo.InitializeGroups(this.FederatedGroups, this.cmd);
        if (!bRet)
        {
          WriteObject("An Error occured while processing the FederatedGroups input information.\nPlease make sure the databases are specified in the required format.\n");
          ThrowTerminatingError(new ErrorRecord(new Exception("Error: Input Not Valid"), "[new-backup: Input validation failed]",
              ErrorCategory.InvalidArgument, this));
          return false;
        }

        bRet = dbInstInfo.Initialize(this.Database, this.cmd, -1);
        if (!bRet)
        {
          WriteObject("An Error occured while processing the Database input information.\nPlease make sure the databases are specified in the required format.\n");
          ThrowTerminatingError(new ErrorRecord(new Exception("Error: Input Not Valid"), "[new-backup: Input validation failed]",
              ErrorCategory.InvalidArgument, this));
          return false;
        }


        // Using -genadv without -gen is rejected before connecting.
        if (!GenericNaming && GenericNamingAdvanced)
        {
          cmd.WriteObject("\nInvalid Input: For Advanced Generic Naming Option");
          string message = "switch -genadv should be should be used in conjunction with switch -gen";
          this.ThrowTerminatingError(new ErrorRecord(new Exception(message), "[Invalid Input]",
                   ErrorCategory.OpenError, this.cmd));
          return false;
        }

        // The agent is created and its authentication mode settled before connecting.
        // ValidateInput later reads the agent's mode and cluster fields.
        this.m_PSBkupAgent = new SMSQLPSAgent(this.Server, this.cmd);        
        this.m_PSBkupAgent.info = dbInstInfo;
        this.m_PSBkupAgent.HandleAuthenticationMode(this.cmd, this.Server, this.UserName, this.Password);

        uint rc = 0;

        if (GenericNaming == true && (GenericNamingAdvanced != false))
        {
            WriteObject("\n\nOnce backup is taken with -genadv switch, it is highly recommended to use -genadv in PowerShell cmdlet whenever backup is taken with generic naming convention i.e. using switch -gen.\n\n");
        }

        WriteObject("Connecting to server: [" + this.Server + "]");
        // A return code of 0 means the connection succeeded. Any other code ends the cmdlet before
        // the request is built.
        rc = this.m_PSBkupAgent.ConnectToSMSQL(Server);

        if (rc == 0)
        {
          WriteObject("Initialization of Backup Input Data: [" + this.Server + "][processing]");

          // Builds the request before validation, so that ValidateInput can read the request's
          // log-backup flags.
          GetSetInputData(this.m_PSBkupData, ref m_BkupInfo, m_PSBkupAgent);

          WriteObject("Initialization of Backup Input Data: [" + this.Server + "][completed]");
        }
        else
        {
          WriteObject("Failed to connect to Server: [" + this.m_PSBkupData.m_strServer + "]");
          ThrowTerminatingError(new ErrorRecord(new Exception("Failed to invoke the backup operation."), "[new-backup failed]",
              ErrorCategory.OpenError, this.cmd));
          return false;
        }
        WriteVerbose("Processing new-backup..");

        List<string> strLog = null;

        bRet = ValidateInput(out strLog);

        // The whole list is written to the output as a single object.
        WriteObject(strLog);

        if (!bRet)
        {
          // With ClusterAware set there is no prompt: a failed validation stops the cmdlet at
          // once.
          if (ClusterAware)
          {
              ThrowTerminatingError(new ErrorRecord(new Exception("Input Not Valid"),
                   "[new-backup: Input validation failed]", ErrorCategory.InvalidArgument,
                   this));
              return false;
          }
          // Without ClusterAware, the user may choose to continue even though validation failed.
          if (!this.ShouldContinue("Please check the results of the Input validation above. Do you still want to continue with the backup anyway", "SnapManager for SQL Server"))
          {
            this.ThrowTerminatingError(new ErrorRecord(new Exception("Input Not Valid"),
                "[new-backup: Input validation failed]", ErrorCategory.InvalidArgument,
                this));
            return false;
          }
          else
          {
            this.WriteDebug("Input Parameters validation failed..Still continuing with the backup as Admin has confirmed to continue with the operation ");
            WriteVerbose("The backup will continue as the Administrator has choosen to continue with the operation.");
          }
        }
        else
        {
          WriteObject("The input parameters validation successful.");
          // ShouldProcess honours -WhatIf and -Confirm, which the cmdlet enables through
          // SupportsShouldProcess.
          if (!ShouldProcess(Server, "new-backup"))
          {
            ThrowTerminatingError(new ErrorRecord
            (new Exception("The cmdlet was cancelled by the Administrator."),
            "Operation Cancelled.",
            ErrorCategory.OperationStopped,
            "new-backup"));
            return false;
          }
          this.WriteDebug("Proceeding with new-backup. ");
          WriteObject("Proceeding with [new-backup]");
        }

        // InvokeOperation reports its own exceptions as non-terminating errors and returns false.
        // That false result becomes the terminating error here.
        if (!this.InvokeOperation())
        {
          this.ThrowTerminatingError(new ErrorRecord(new Exception("The Backup operation completed with errors.Please check the SnapManager Reports/Windows EventLogs for more information."),
              "[new-backup completed with errors]", ErrorCategory.OpenError, this.cmd));
          return false;
        }

        WriteDebug("Invoke successful.");
      }
      catch (Exception ex)
      {
        SMSQLPSAgent.WriteObject(this, ex, apicontext); 
        WriteDebug("An Error occured while executing new-backup.\nPlease check the SnapManager Reports/Windows EventLogs for more information.\nDetails: " + SMSQLClientCommon.SMSQLErrorHandler.FormatEx(ex));
        ThrowTerminatingError(new ErrorRecord(new Exception("An Unexpected Error occured while executing new-backup.\n" + " Details: " +
                      SMSQLErrorHandler.Format(ex)), "[new-backup :: operation failed]",
                      ErrorCategory.OpenError, cmd));
        return false;
      }
      finally
      {
        WriteDebug("new-backup::Process-end");
      }
      return true;
    }

    /// <summary>
    /// Each pipeline record runs the full Process sequence.
    /// </summary>
    protected override void ProcessRecord()
    {
      try
      {
          this.WriteDebug("new-backup::ProcessRecord-end");

          Process();
      }
      finally
      {
          this.WriteDebug("new-backup::ProcessRecord-end");

      }
    }

    /// <summary>
    /// The invoker needs the agent, apicontext and the request set, and LoadInvoker called, before
    /// StartInvoke runs. StartInvoke's result becomes this method's result.
    /// </summary>
    public bool InvokeOperation()
    {
      try
      {
        WriteDebug("new-backup::Invoke-begin");

        SMSQLAsyncInvoker invoker = new SMSQLAsyncInvoker(this.m_PSBkupAgent, cmd, SmTaskType.backup);
        invoker.apicontext = apicontext;  
        invoker.SetBackupInputData(m_BkupInfo);
        invoker.LoadInvoker();

        bool bRet = invoker.StartInvoke();

        return bRet;

      }
      catch (Exception ex)
      {
        WriteError(new ErrorRecord
          (new Exception("An Error occurred while invoking backup on the selected databases.Please retry the operation." +
                 "Details : " + SMSQLErrorHandler.Format(ex)),
          "Error: new-backup ", ErrorCategory.InvalidResult, cmd));
        return false;
      }
      finally
      {
        WriteDebug("new-backup::Invoke-end");
      }
    }

    /// <summary>
    /// This method and the next need m_BkupInfo.pDbIn set by GetSetInputData, and return values in
    /// request order. This class sets no database name on entries that stand for whole instances.
    /// </summary>
    public string[] GetUsedDatabases()
    {
      string[] s = new string[m_BkupInfo.pDbIn.Length];

      for (uint uIter = 0; uIter < m_BkupInfo.pDbIn.Length; uIter++)
      {
        s[uIter] = m_BkupInfo.pDbIn[uIter].wszDbName;
      }

      return s;
    }
    /// <summary>
    /// The catch-all entry added when nothing is selected has a null server.
    /// </summary>
    public string[] GetUsedTargetServerInstances()
    {
      string[] s = new string[m_BkupInfo.pDbIn.Length];

      for (uint uIter = 0; uIter < m_BkupInfo.pDbIn.Length; uIter++)
      {
        s[uIter] = m_BkupInfo.pDbIn[uIter].wszServer;
      }

      return s;
    }

    /// <summary>
    /// Matches the instance and the database name, both ignoring case.
    /// </summary>
    bool FindDatabaseInSourceDbs(string strSqlSrvInstance, string strDatabase, List<SMPSDatabase> dbs)
    {
      foreach (SMPSDatabase db in dbs)
      {
        if (string.Compare(db.strInstance, strSqlSrvInstance, true) == 0
            && string.Compare(db.strDatabase, strDatabase, true) == 0)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Scans every enumerated database that is not a clone and whose LUN equals strLunToFind,
    /// ignoring case. It collects those not listed in dbs and returns true when none are missing.
    /// </summary>
    bool FindDatabasesOnLUN(String strLunToFind, List<SMPSDatabase> dbs, out List<SMPSDatabase> missingDbs)
    {
      missingDbs = new List<SMPSDatabase>();

      bool bIsClone = false;
      String strLUN = null;

      for (int intInstanceIndex = 0; intInstanceIndex < (int)m_DBs.cInstances; intInstanceIndex++)
      {
        for (int intDbIndex = 0; intDbIndex < (int)m_DBs.pDbs[intInstanceIndex].cDBs; intDbIndex++)
        {
          SmSqlBackupProviderCommon.GetDatabaseDisplayStatus(m_DBs.pDbs[intInstanceIndex], m_DBs.pDbs[intInstanceIndex].pDb[intDbIndex],
                                out bIsClone, out strLUN);

          if (bIsClone == true)
          { //Skip clone DBs
            continue;
          }

          if (string.Compare(strLUN, strLunToFind, true) == 0)
          {
            if (FindDatabaseInSourceDbs(m_DBs.pDbs[intInstanceIndex].wszServer,
              m_DBs.pDbs[intInstanceIndex].pDb[intDbIndex].wszDbName, dbs) == false)
            {

              SMPSDatabase db = new SMPSDatabase();
              db.strInstance = m_DBs.pDbs[intInstanceIndex].wszServer;
              db.strDatabase = m_DBs.pDbs[intInstanceIndex].pDb[intDbIndex].wszDbName;
              missingDbs.Add(db);
            }
          }
        }
      }

      return (missingDbs.Count <= 0);
    }

    /// <summary>
    /// A clone backup must include every database on each LUN it touches. For each requested
    /// non-clone database, FindDatabasesOnLUN lists the others on its LUN. For example, if LUN L
    /// holds db1 and db2 and only db1 is given, db2 is reported and the method returns false.
    /// Requested databases not found among the enumerated ones are skipped.
    /// </summary>
    public bool ValidateCloneSources()
    {
      bool bIsClone = false;
      String strLUN = null;

      if (m_CloneBackup == false)
      {
        return true;
      }

      if (dbInstInfo.dbInfo == null || dbInstInfo.dbInfo.Count <= 0)
      {
        return true;
      }

      foreach (SMPSDatabase db in dbInstInfo.dbInfo)
      {
        int intInstanceIndex;
        int intDbIndex;

        this.GetDatabaseIndexes(db.strInstance, db.strDatabase, out intInstanceIndex, out intDbIndex);

        if (intInstanceIndex != -1 && intDbIndex != -1)
        {
          SmSqlBackupProviderCommon.GetDatabaseDisplayStatus(m_DBs.pDbs[intInstanceIndex], m_DBs.pDbs[intInstanceIndex].pDb[intDbIndex],
          out bIsClone, out strLUN);

          if (bIsClone == false)
          { //Validate only non-clone db

            List<SMPSDatabase> missingDbs;

            if (!FindDatabasesOnLUN(strLUN, dbInstInfo.dbInfo, out missingDbs))
            {
              // The message names the first database whose LUN is incomplete, then lists each
              // missing database.
              string strError = String.Format("Failed to find all the required databases for a clone operation.\nThe clone of database: {0} - {1} requries all databases on: {2} to be specified.\nPlease add the missing databases in order to clone: ({3})\n"
                                    , db.strInstance
                                    , db.strDatabase
                                    , strLUN
                                    , strLUN);

              foreach (SMPSDatabase mdb in missingDbs)
              {
                strError += String.Format("  Server:{0} Database:{1}\n"
                                            , mdb.strInstance
                                            , mdb.strDatabase);
              }

              SmSqlErrorPs.WriteError(this.cmd, strError, ErrorCategory.InvalidArgument,
                  "Detected missing databases to for complete LUN clone");

              return false;
            }
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Decides for one database whether it can be backed up, writing warnings or errors only when
    /// showErrors is true. The parameter m_PSBkupData hides the field of the same name, so the
    /// clone LUN is recorded in the object passed in.
    /// </summary>
    public Boolean IsSupportedForBackup(Boolean showErrors,
                                  Int32 instIndex, Int32 dbIndex, ref SMSQLBackupData m_PSBkupData, int FederatedID)
    {
      if (instIndex == -1 || dbIndex == -1)
      {//this is only for filtering. the input validation by cmdlet will catch any errors
        return true;
      }

      string message = string.Empty;

      bool bIsClone = false;
      String strLUN = null;
      SmSqlBackupProviderCommon.GetDatabaseDisplayStatus(m_DBs.pDbs[instIndex], m_DBs.pDbs[instIndex].pDb[dbIndex],
                                                         out bIsClone, out strLUN);
      // Outside clone mode, a database marked as a clone only draws a warning and, with
      // apicontext, is listed as skipped. It is not rejected here.
      if (bIsClone == true)
      {
        if (showErrors)
        {
          message = String.Format("Database requested has not been configured for backup.\nThis database is marked as:{0}.\n" + "Server:{1} Database:{2}.\n" + "This Database will be skipped.\n"
              , strLUN
              , m_DBs.pDbs[instIndex].wszServer
              , m_DBs.pDbs[instIndex].pDb[dbIndex].wszDbName);

          cmd.WriteWarning(message);
          if (this._apicontext) // add database to skippedlist
          {
              AddToSkippedDatabases(m_DBs.pDbs[instIndex].wszServer, m_DBs.pDbs[instIndex].pDb[dbIndex].wszDbName);
          }
        }
      }

      // tempdb is always rejected, whatever its letter case.
      if (m_DBs.pDbs[instIndex].pDb[dbIndex].wszDbName.ToLower() ==
          "tempdb".ToLower())
      {
        if (showErrors)
        {
          message = String.Format("Unsupported database requested for backup.\nTemporary databases are not supported in a operation.\nDatabase will be skipped.\nServer:{0} Database:{1}\n\n"
                        , m_DBs.pDbs[instIndex].wszServer
                        , m_DBs.pDbs[instIndex].pDb[dbIndex].wszDbName);

          cmd.WriteWarning(message);
          if (this._apicontext) // add database to skippedlist
          {
            AddToSkippedDatabases(m_DBs.pDbs[instIndex].wszServer, m_DBs.pDbs[instIndex].pDb[dbIndex].wszDbName);
          }
        }
        return false;
      }

      // A federated ID other than -1 rejects system databases and databases on stream-backup
      // disks.
      if (FederatedID != -1)
      {
        if (m_DBs.pDbs[instIndex].pDb[dbIndex].bSystemDb)
        {
          if (showErrors)
          {
            message = String.Format("Unsupported database requested for backup.\nSystem databases are not supported in federated backup operation.\nDatabase will be skipped.\nServer:{0} Database:{1}\n\n"
                          , m_DBs.pDbs[instIndex].wszServer
                          , m_DBs.pDbs[instIndex].pDb[dbIndex].wszDbName);

            cmd.WriteWarning(message);
            if (this._apicontext) // add database to skippedlist
            {
              AddToSkippedDatabases(m_DBs.pDbs[instIndex].wszServer, m_DBs.pDbs[instIndex].pDb[dbIndex].wszDbName);
            }
          }
          return false;
        }

        if (m_DBs.pDbs[instIndex].pDb[dbIndex].nMultiDBsDiskID == SMSQLKeyStringsBase.MULTIDB_PERDISK_ID_STREAM)
        {
          if (showErrors)
          {
            message = String.Format("Unsupported database requested for backup.\nDatabases marked for stream backup are not supported in federated backup.\nDatabase will be skipped.\nServer:{0} Database:{1}\n\n"
                          , m_DBs.pDbs[instIndex].wszServer
                          , m_DBs.pDbs[instIndex].pDb[dbIndex].wszDbName);

            cmd.WriteWarning(message);

            if (this._apicontext) // add database to skippedlist
            {
              AddToSkippedDatabases(m_DBs.pDbs[instIndex].wszServer, m_DBs.pDbs[instIndex].pDb[dbIndex].wszDbName);
            }
          }
          return false;
        }
      }

      // In clone mode, errors are written instead of warnings, and every database must lie on one
      // LUN.
      if (m_CloneBackup == true)
      {
        if (bIsClone == true)
        {
          if (showErrors)
          {
            message = String.Format("Database requested has not been configured for backup.\nThis database is marked as:{0}.\n" + "Server:{1} Database:{2}\n\n"
                  , strLUN
                  , m_DBs.pDbs[instIndex].wszServer
                  , m_DBs.pDbs[instIndex].pDb[dbIndex].wszDbName);

            SmSqlErrorPs.WriteError(this.cmd, message, ErrorCategory.InvalidArgument,
                message);
          }
          return false;
        }

        if (m_DBs.pDbs[instIndex].pDb[dbIndex].wszDbName.ToLower() ==
          "tempdb".ToLower())
        {
          if (showErrors)
          {
            message = String.Format("Unsupported database requested for backup.\nTemporary databases are not supported in a clone operation.\nServer:{0} Database:{1}\n\n"
                        , m_DBs.pDbs[instIndex].wszServer
                        , m_DBs.pDbs[instIndex].pDb[dbIndex].wszDbName);

            SmSqlErrorPs.WriteError(this.cmd, message, ErrorCategory.InvalidArgument,
                      message);
          }
          return false;
        }

        if (m_DBs.pDbs[instIndex].pDb[dbIndex].bSystemDb)
        {
          if (showErrors)
          {
            message = String.Format("Unsupported database requested for clone.\nSystem databases are not supported in a clone operation.\nServer:{0} Database:{1}\n\n"
                          , m_DBs.pDbs[instIndex].wszServer
                          , m_DBs.pDbs[instIndex].pDb[dbIndex].wszDbName);

            SmSqlErrorPs.WriteError(this.cmd, message, ErrorCategory.InvalidArgument,
                      message);
          }
          return false;
        }

        if (m_DBs.pDbs[instIndex].pDb[dbIndex].nMultiDBsDiskID == SMSQLKeyStringsBase.MULTIDB_PERDISK_ID_STREAM)
        {
          if (showErrors)
          {
            message = String.Format("Unsupported database requested for clone.\nDatabases marked for stream backup are not supported in a clone.\nTo clone this database, try moving it to a volume-LUN without system databases.\nServer:{0} Database:{1}\n\n"
                        , m_DBs.pDbs[instIndex].wszServer
                        , m_DBs.pDbs[instIndex].pDb[dbIndex].wszDbName);

            SmSqlErrorPs.WriteError(this.cmd, message, ErrorCategory.InvalidArgument,
                      message);
          }
          return false;
        }

        // The first accepted database fixes the LUN. A later database on another LUN, compared
        // ignoring case, is rejected.
        if (String.IsNullOrEmpty(m_PSBkupData.m_strLunVolumeToBackup))
        {
          m_PSBkupData.m_strLunVolumeToBackup = strLUN;
        }
        else
          if (string.Compare(strLUN, m_PSBkupData.m_strLunVolumeToBackup, true) != 0)
          {
            if (showErrors)
            {
              message = String.Format("Database to clone conflicts with other database locations.\n  Conflicting Database: (Server:{0} Database:{1} Location:{2})\nThe clone operation requires all databases to be on the same LUN-OS volume(s).\nTo clone this database, specify all databases that exist at the location:{3}.\nIn the current operation, other databases were specified on the conflicting location:{4}.\n",
                            m_DBs.pDbs[instIndex].wszServer
                            , m_DBs.pDbs[instIndex].pDb[dbIndex].wszDbName
                            , strLUN, strLUN
                            , m_PSBkupData.m_strLunVolumeToBackup);

              SmSqlErrorPs.WriteError(this.cmd, message, ErrorCategory.InvalidArgument,
                        message);
            }
            return false;
          }

      }

      return true;
    }
    /// <summary>
    /// Returns the position of the database within one enumerated instance, ignoring case, or -1 if
    /// it is not found.
    /// </summary>
    int GetDatabaseIndex(String strDatabaseToFind, int instIndex)
    {
      // enumerate all the DBs
      for (int intIndex = 0; intIndex < m_DBs.pDbs[instIndex].cDBs; intIndex++)
      {
        //check if the DB exists in the list of enumerated ones.
        if (string.Compare(m_DBs.pDbs[instIndex].pDb[intIndex].wszDbName, strDatabaseToFind, true) == 0) return intIndex;
      }
      return -1;
    }
    /// <summary>
    /// Returns true as soon as an instance matches, even when the database is missing; dbIndexFound
    /// then stays -1. For example, if instance sqlA is enumerated at 0 but has no db9, the result
    /// is true with indexes 0 and -1. An unknown instance gives false with both indexes -1.
    /// </summary>
    bool GetDatabaseIndexes(String strSqlSrvInstanceToFind,
                              String strDatabaseToFind,
                              out Int32 instIndexFound, out Int32 dbIndexFound)
    {
      instIndexFound = -1;
      dbIndexFound = -1;

      for (int i = 0; i < m_DBs.cInstances; i++)
      {
        if (string.Compare(m_DBs.pDbs[i].wszServer,
                           strSqlSrvInstanceToFind,
                           true) == 0)
        {
          instIndexFound = i;

          dbIndexFound = GetDatabaseIndex(strDatabaseToFind, i);
          return true;
        }
      } //enumerate next instance from the enumerate instances

      return false;
    }

    /// <summary>
    /// Writes nothing outside apicontext or when the list is empty. Otherwise the list goes out as
    /// one object, and any exception is swallowed.
    /// </summary>
    public void WriteSkippedDatabasesOut()
    {
        try
        {

            if (!this._apicontext || this.lstSkippedDbs == null || this.lstSkippedDbs.Count <= 0)
            {
                return;
            }

            this.WriteObject(this.lstSkippedDbs);
        }
        catch (Exception)
        {
        }
        catch
        { }
    }
    /// <summary>
    /// Null names become empty strings before the entry is added. Any exception is swallowed, so a
    /// failed add is silent.
    /// </summary>
    public void AddToSkippedDatabases(string strInstance, string strDatabase)
    {
        try
        {
            if (!this._apicontext)
            {
                return;
            }
            if (strInstance == null)
            {
                strInstance = string.Empty;
            }
            if (strDatabase == null)
            {
                strDatabase = string.Empty;
            }
            SmSqlBackupDbIn sdb = new SmSqlBackupDbIn();
            sdb.wszServer = strInstance;
            sdb.wszDbName = strDatabase;

            this.lstSkippedDbs.Add(sdb);
        }
        catch (Exception)
        {
        }
        catch
        { }
    }
    /// <summary>
    /// Copies the pre- and post-command settings into the request. When SMSQLRunCmd reports that a
    /// requested command cannot run, only a warning is written and the run flag is still sent.
    /// </summary>
    void GetSetInputDataRunCmd()
    {
      SMSQLRunCmd cmdPre = new SMSQLRunCmd(PreCommand, PreCommandHost, PreCommandPath, PreCommandArguments, PreCommandErrors[0]);

      this.m_BkupInfo.bRunCmdPre = PreCommand;
      if (PreCommand)
      {
        m_BkupInfo.bRunCmdPre = PreCommand;
        m_BkupInfo.wszRunCmdHostPre = PreCommandHost;
        m_BkupInfo.wszRunCmdPathPre = PreCommandPath;
        m_BkupInfo.wszRunCmdArgsPre = PreCommandArguments;
        m_BkupInfo.eRunCmdHandleErrorsPre = PreCommandErrors[0];

        if (cmdPre.IsValidForRun() == false)
        {
          this.WriteWarning("Pre-command requested but missing required command host or path");
        }
      }

      SMSQLRunCmd cmdPost = new SMSQLRunCmd(PostCommand, PostCommandHost, PostCommandPath, PostCommandArguments, PostCommandErrors[0]);

      // bRunCmd follows PostCommand even when the command is reported as not runnable.
      this.m_BkupInfo.bRunCmd = PostCommand;
      if (PostCommand)
      {
        m_BkupInfo.wszRunCmdHost = PostCommandHost;
        m_BkupInfo.wszRunCmdPath = PostCommandPath;
        m_BkupInfo.wszRunCmdArgs = PostCommandArguments;
        m_BkupInfo.eRunCmdHandleErrors = PostCommandErrors[0];

        if (cmdPost.IsValidForRun() == false)
        {
          this.WriteWarning("Post-command requested but missing required command host or path");
        }
      }
    }

    /// <summary>
    /// Copies the bound parameters into the request and resolves server-side defaults. These cover
    /// the verification server, the copy-to-share option, the mount server, retention and UTM
    /// options, database entries, the management group, DBCC options, commands and log marks. It
    /// also saves UTM retention to the client configuration on Server. Its parameters hide the
    /// fields of the same names.
    /// </summary>
    public void GetSetInputData(SMSQLBackupData m_PSBkupData, ref SmSqlBackupIn m_BkupInfo, SMSQLPSAgent m_PSBkupAgent)
    {
      try
      {
        this.WriteDebug("new-backup::GetSetInputData-begin");
        

        m_BkupInfo.bRunFilter = true;
        m_BkupInfo.bRemoteBackup = ArchiveBackup;
        m_BkupInfo.bVerifyOnRemoteBackup = VerifyArchiveBackup;
        var lenOfprefix = "VaultSet-".Length;
        // Drops the first nine characters, the length of VaultSet-, when the value is longer than
        // that, so VaultSet-3 gives 3. A value that does not parse leaves nVaultSet unchanged.
        var strVaultNumber = this.VaultSet.Length > lenOfprefix ? this.VaultSet.Substring(lenOfprefix) : this.VaultSet;
        int nVaultSet;
        if (Int32.TryParse(strVaultNumber, out nVaultSet))
        {
          m_BkupInfo.nVaultSet = nVaultSet;
        }
        m_BkupInfo.remoteRetentType = SmRetentionTypeHelper.RemoteRetentionType(ArchivedBackupRetention);

        uint rc = 0;
        // Runs before the verification server is copied into wszMountSQLSvr, so that field is
        // filled whenever a default can be found.
        SetupVerificationServer();
        if (AvailabilityGroup != null)
        {
            List<string> lstAG = new List<string>();
            for(int i1=0;i1<AvailabilityGroup.Length;i1++)
            {
                lstAG.Add(AvailabilityGroup[i1]);
            }
            if (lstAG.Count > 0)
            {
                m_BkupInfo.cAGs = lstAG.Count;
                m_BkupInfo.ppwszAvailabilityGroups = lstAG.ToArray();
            }
            // The preferred replica setting overrides both the priority range and primary or
            // secondary selection.
            if ((bool)PreferredBackupReplica)
            {
                    m_BkupInfo.bPreferredBackupReplica = PreferredBackupReplica;
            }
            else
            {
                if (BackupPriority != null)
                {
                    m_BkupInfo.nBackupPriorityMin = BackupPriority[0];
                    m_BkupInfo.nBackupPriorityMax = BackupPriority[1];
                }
                m_BkupInfo.bPrimary = Primary;
                m_BkupInfo.bSecondary = Secondary;
            }
        }

        m_BkupInfo.bCopyOnlyBackup = (bool)CopyOnly;
        m_BkupInfo.bCopyOnlyLogBackup = (bool)CopyOnlyLogBackup;

        if (this.bCopyLogBackupToShare)
        {
            m_BkupInfo.nBackupToShareType = this.CopyLogBackupToShare;
        }
        else
        {
            // Without an explicit value, the option comes from the client registry, and the
            // Availability Group choice is the fallback.
            uint backupToShareType = SMSQLClientReg.GetDword(SMSQLKeyStringsBase.CLIENT_COPY_TLOG_TO_SHARE_OPTION, (uint)EnumBackupToShareType.AG_DB_TLOG_TO_SHARE);
            m_BkupInfo.nBackupToShareType = (EnumBackupToShareType)((int)backupToShareType);
        }

        // Local time, formatted as month-day-year, an underscore, then 24-hour
        // hours.minutes.seconds.
        string timestamp = DateTime.Now.ToString("MM-dd-yyyy_HH.mm.ss");
        m_BkupInfo.wszTimeStamp = timestamp;
        m_BkupInfo.bVerifyOnly = false;
      
        m_BkupInfo.bUseRecent = GenericNaming;

        m_BkupInfo.bUseRecentAdvanced = GenericNamingAdvanced;
        m_BkupInfo.nMaxDbJob = 255;
        // Windows authentication for the mount server is the default until the credential handling
        // below changes it.
        m_BkupInfo.bMountNTAuth = true;
        m_BkupInfo.wszHost = this.m_PSBkupAgent.Host;
        m_BkupInfo.wszMountSQLSvr = this.VerifyServerInstance;

        // Mount handling runs only when a mount directory is given or drive availability is
        // requested.
        if (!string.IsNullOrEmpty(MountPointDir) || UseDriveAvailable == true)
        {
          if (UseMountPoint == true)
          {
            this.m_bUseDrvAvail = false;
            m_BkupInfo.bUseDrvAvail = false;
            m_BkupInfo.wszMountDir = MountPointDir;
          }
          else if (UseDriveAvailable == true)
          {
            m_BkupInfo.bUseDrvAvail = UseDriveAvailable;
          }

          {

            SMSQLPSAgent MountAgent = null;

            try
            {
              uint rcMount = 0;

              // The mount server is read from the provider's mount point settings only when no
              // verification server is known yet. A service fault prints the details and keeps its
              // error code.
              if (string.IsNullOrEmpty(m_BkupInfo.wszMountSQLSvr))
              {
                string strMountSql = String.Empty;
                string strPassword = String.Empty;
                bool bMountNTAuth = false;

                try
                {
                  m_PSBkupAgent.m_PSPrvdr.config.GetMountPointRegSettings(ref strMountSql,
                                out strPassword,
                                out bMountNTAuth);
                  m_BkupInfo.wszMountSQLSvr = strMountSql;
                }
                catch (System.ServiceModel.FaultException<SmException> fe)
                {
                  SMSQLPSAgent.WriteObject(this, fe, apicontext);
                  string strMountMessage = "\nFailed to get mount point settings for " + Server;
                  if (fe.Detail != null)
                  {
                    if (!string.IsNullOrEmpty(fe.Detail.Message))
                    {
                        strMountMessage = strMountMessage + "\nDetails: " + fe.Detail.Message + "\n";
                    }
                    strMountMessage = strMountMessage + "[Error Code: " + fe.Detail.ErrorCode.ToString() + "]." +
                      "\nPlease specify the mount point directory using -MountPointDir parameter.";
                  }

                  WriteObject(strMountMessage);
                  rcMount = fe.Detail.ErrorCode;
                }
              }

              // Validation goes on after success, or when the error is ERROR_SM_NO_VIRTUAL_DISK.
              if (rcMount == 0 ||
                  rcMount == (uint)EnumWin32Error.ERROR_SM_NO_VIRTUAL_DISK)
              {
                MountAgent = new SMSQLPSAgent(m_BkupInfo.wszMountSQLSvr, this.cmd);

                // The backup connection's credentials are offered for the mount server.
                // ValidateMountSqlServer may rewrite the server, login, password and
                // authentication mode.
                m_BkupInfo.wszMountLogin = this.m_PSBkupAgent.m_strUserName;
                m_BkupInfo.wszMountPasswd = this.m_PSBkupAgent.m_strPassword;


                rc = MountAgent.ValidateMountSqlServer(ref m_BkupInfo.wszMountSQLSvr,
                                ref m_BkupInfo.wszMountLogin,
                                ref m_BkupInfo.wszMountPasswd,
                                ref m_BkupInfo.bMountNTAuth);
                if (SMSQLHResult.FAILED(rc))
                {
                  ThrowTerminatingError(new ErrorRecord(
                      new Exception("Failed to connect to Verification Server: [" + m_BkupInfo.wszMountSQLSvr + "]"),
                          "[new-backup: connection failure]", ErrorCategory.OpenError, this));
                  return;
                }

                // On a cluster where no virtual disk was reported, the mount settings are written
                // back to the mount server's configuration.
                if (this.m_PSBkupAgent.m_bMSCS || this.m_PSBkupAgent.bMSCS)
                {
                  if (rcMount == (uint)EnumWin32Error.ERROR_SM_NO_VIRTUAL_DISK)
                  {

                    try
                    {

                      MountAgent.m_PSPrvdr.config.SetMountPointRegSettings(m_BkupInfo.wszMountSQLSvr,
                                    m_PSBkupData.m_strMountPointDir, m_bUseDrvAvail);

                    }
                    catch (Exception)
                    {
                      ThrowTerminatingError(new ErrorRecord(
                        new Exception("Failed to set Mount Point Registry setting on Server: [" + m_BkupInfo.wszMountSQLSvr + "]"),
                        "[new-backup: connection failure]", ErrorCategory.OpenError, this));
                      return;
                    }
                  }
                }
              }
            }
            finally
            {

              // The mount agent is disposed on every path, including terminating errors.
              if (MountAgent != null)
                MountAgent.Dispose();
              MountAgent = null;
            }
          }
        }

        m_BkupInfo.bVerify = Verify;
        // Destination-volume verification forces verification and a mirror update in the request,
        // whatever Verify holds.
        if (VerDestVolume == true || VerifyOnDestVolumes != null)
        {
          m_BkupInfo.bVerify = true;
          m_BkupInfo.bUpdateMirror = true;
          m_BkupInfo.bRunVerifOnDestVolumes = true;
        }
        // Explicit verification credentials override the mount credentials set above. Without
        // VerSvrLogin, the request asks for Windows authentication.
        if (Verify)
        {
          m_BkupInfo.bMountNTAuth = true;
          if (!string.IsNullOrEmpty(VerifyServerInstance))
          {
            m_BkupInfo.wszMountSQLSvr = VerifyServerInstance;
            if (!string.IsNullOrEmpty(VerSvrLogin))
            {
              m_BkupInfo.bMountNTAuth = false;
              m_BkupInfo.wszMountLogin = VerSvrLogin;
              // A null password means the stored encrypted password for this server and login is
              // used. If decryption fails, Windows authentication is used instead.
              if (VerSvrPassword == null)
              {
                String strPassword = string.Empty;

                //Decrypt the Password
                bool bRet = SMHelper.SMHelper.DecryptPassword(VerifyServerInstance, VerSvrLogin,
                                out strPassword);
                if (!bRet)
                {
                  string message = string.Format("Failed to Decrypt password for DBCC Verification User Credentials[Server : {0}, UserName: {1}]\n [Windows Authentication will be used as a fallback].", VerifyServerInstance, VerSvrLogin);
                  WriteError(new ErrorRecord(new Exception(message), "[new-backup-Invocation failed]",
                      ErrorCategory.OpenError, this));
                  m_BkupInfo.bMountNTAuth = true;
                  m_BkupInfo.wszMountLogin = string.Empty;
                  m_BkupInfo.wszMountPasswd = string.Empty;
                }
                else
                {
                  m_BkupInfo.wszMountPasswd = strPassword;
                }

              }
              else
              {
                m_BkupInfo.wszMountPasswd = VerSvrPassword;
              }
            }
          }
        }
        m_BkupInfo.bDel_InShare = DeleteShareSnaps;
        m_BkupInfo.bDelExcess_InShare = DeleteShareSnapsInExcess;
        // Count-based share retention is used when RetainShareBackups is above zero. Otherwise the
        // day value is sent as RetainShareBackupDays holds it.
        if (m_BkupInfo.bDelExcess_InShare)
          m_BkupInfo.fKeep_InShare = (uint)RetainShareBackups;
        else
          m_BkupInfo.fKeep_InShare = RetainShareBackupDays;



        m_BkupInfo.bDel = DeleteSnaps;
        m_BkupInfo.bDelExcess = DeleteSnapsInExcess;
        // Makes the same choice for primary retention. RetainBackups 5 sends 5; RetainBackups -1
        // with RetainBackupDays 7.5 sends 7.5.
        if (m_BkupInfo.bDelExcess)
          m_BkupInfo.fKeep = (uint)RetainBackups;
        else
          m_BkupInfo.fKeep = RetainBackupDays;
        #region Up-To-The-Minute (UTM) Restore Options

        if (RetainUtmBackups != -1 || RetainUtmDays != -1)
        {
          m_BkupInfo.bNewUtm = true;
        }
        else
        {
          m_BkupInfo.bNewUtm = false;
        }

        if (m_BkupInfo.bNewUtm && RetainUtmBackups != -1)
        {
          m_BkupInfo.bUtmDays = false;
        }
        else
        {
          m_BkupInfo.bUtmDays = true;
        }

        // This assignment fixes bUtmDays: it is true only when the new UTM method is used and
        // RetainUtmDays is set.
        if (m_BkupInfo.bNewUtm && RetainUtmDays != -1)
        {
          m_BkupInfo.bUtmDays = true;
        }
        else
        {
          m_BkupInfo.bUtmDays = false;
        }

        // For example, RetainUtmDays 3 gives day-based retention of 3, and RetainUtmBackups 10
        // with RetainUtmDays -1 gives count-based retention of 10.
        if (m_BkupInfo.bNewUtm)
        {
          if (m_BkupInfo.bUtmDays)
          {
            m_BkupInfo.fUtmKeep = RetainUtmDays;
          }
          else
          {
            m_BkupInfo.fUtmKeep = (uint)RetainUtmBackups;
          }
        }

        {
          // UTM retention is also saved to the client configuration on Server. The day value is
          // saved with option 1 when RetainUtmDays is set; otherwise the count is saved with
          // option 0.
          long rtNoUtm = RetainUtmBackups;
          string key = SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPNUM_UTM_KEY;
          string key1 = SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY;
          if (RetainUtmDays != -1)
          {
            key = SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY;
            SmSqlPsConfig.SetCfgSetting(this.Server, key,RetainUtmDays.ToString());
            SmSqlPsConfig.SetCfgSetting(this.Server, key1, 1u);
          }
          else
          {
              key = SMSQLKeyStringsBase.CLIENT_DELSNAP_KEEPNUM_UTM_KEY;
              SmSqlPsConfig.SetCfgSetting(this.Server, key, (uint)rtNoUtm);
              SmSqlPsConfig.SetCfgSetting(this.Server, key1, 0u);             
          }
        }

        m_BkupInfo.bDelRetainUpMin = !NoRetainUTM;

        #endregion Up-To-The-Minute (UTM) Restore Options

        m_BkupInfo.bAttachDb = AttachDB;
        m_BkupInfo.bUpdateMirror = UpdateMirror;
        m_BkupInfo.bCloneBackup = m_CloneBackup;

        // Explicit databases come first, then whole instances, each marked as wildcard and given
        // its federated group ID. Both kinds use file group ID -1.
        List<SmSqlBackupDbIn> phDbIn = new List<SmSqlBackupDbIn>();
        if ((this.dbInstInfo.dbInfo != null) && this.dbInstInfo.dbInfo.Count > 0)
        {
            foreach (SMPSDatabase db in this.dbInstInfo.dbInfo)
            {
                SmSqlBackupDbIn dbIn = new SmSqlBackupDbIn();
                dbIn.wszDbName = db.strDatabase;
                dbIn.wszServer = db.strInstance;
                dbIn.nFederatedID = db.nFederatedID;
                dbIn.nFileGroupID = -1;
                phDbIn.Add(dbIn);
            }
        }
     
        if ((this.dbInstInfo.instances != null) && this.dbInstInfo.instances.Count > 0)
        {
            for (int i = 0; i < this.dbInstInfo.instances.Count; i++)
            {
                SmSqlBackupDbIn dbIn = new SmSqlBackupDbIn();
                dbIn.wszServer = this.dbInstInfo.instances[i];
                int grpID = -1;
                this.dbInstInfo.instancesGrpID.TryGetValue(dbIn.wszServer, out grpID);
                dbIn.nFileGroupID = -1;
                dbIn.nFederatedID = grpID;
                dbIn.bWildcardSelected = true;
                phDbIn.Add(dbIn);
            }
        }
        // When nothing is selected and there is no Availability Group, one wildcard entry with a
        // null server is added, which ValidateInput reports as all instances on the server.
        if (SmSqlHelper.IsArrayEmpty(Database) &&
            SmSqlHelper.IsArrayEmpty(this.FederatedGroups) && this.AvailabilityGroup == null)
        {
            
            SmSqlBackupDbIn dbIn = new SmSqlBackupDbIn();
            
            dbIn.wszServer = null;
            dbIn.nFileGroupID = -1;
            dbIn.nFederatedID = -1;
            dbIn.bWildcardSelected = true;
            phDbIn.Add(dbIn);
        }
        // With no Availability Group and no entries, the request gets zero databases and a
        // non-terminating error is written. The backup is not stopped here.
        if (this.AvailabilityGroup == null && ((phDbIn == null) || phDbIn.Count < 1))
        {
            m_BkupInfo.cDBs = 0;
            m_BkupInfo.pDbIn = null;
            SmSqlErrorPs.WriteError(this.cmd, "Failed to find a supported SQL server and database for backup.", ErrorCategory.InvalidArgument,
                                      "Failed to find a supported SQL server and database");
        }
        else 
        {
            m_BkupInfo.cDBs = (uint)phDbIn.Count;
            m_BkupInfo.pDbIn = phDbIn.ToArray();
        }

        if (ManagementGroup.ToLower() == "daily".ToLower())
        {
          m_BkupInfo.retentType = EnumRetentionType.SM_DAILY_RETENTION;
        }
        else if (ManagementGroup.ToLower() == "weekly".ToLower())
        {
          m_BkupInfo.retentType = EnumRetentionType.SM_WEEKLY_RETENTION;
        }
        else if (ManagementGroup.ToLower() == "standard".ToLower())
        {
          m_BkupInfo.retentType = EnumRetentionType.SM_STANDARD_RETENTION;
        }
        else if (ManagementGroup.ToLower() == "all".ToLower())
        {
          m_BkupInfo.retentType = EnumRetentionType.SM_ALL_RETENTION;
        }

        // Log-only backups, and the all group, always use the standard group.
        if (LogBkupOnly == true || m_BkupInfo.retentType == EnumRetentionType.SM_ALL_RETENTION)
        {
          m_BkupInfo.retentType = EnumRetentionType.SM_STANDARD_RETENTION;  //Hard coding to standard
        }

        m_BkupInfo.bRunLiveDBCCAfter = RunDBCCAfter;
        m_BkupInfo.bRunLiveDBCCBefore = RunDBCCBefore;
        m_BkupInfo.bLogBackup = LogBkupOnly;
        m_BkupInfo.bLogBackupAfter = LogBkup;

        bool bDbccOptionSet = false;

        // The DBCC option string is built only when some form of verification is requested.
        if (m_BkupInfo.bVerify || m_BkupInfo.bVerifyOnly || m_BkupInfo.bVerifyOnRemoteBackup)
        {
          SmSqlPsConfig.GetDbccOptionString(this, SMConfigBase.GetDbccOptionsMask(DBCCOption),
            ref bDbccOptionSet, ref m_BkupInfo.wszDBCCOptions);
        }

        m_BkupInfo.bLogBkSnapshotSIF = BkupSIF;
        m_BkupInfo.bDelSnapshotSIF = DeleteSIFSnaps;

        // Falls back to the backup server when no verification server is known.
        if (string.IsNullOrEmpty(VerifyServerInstance))
        {
          m_BkupInfo.wszMountSQLSvr = Server;
        }

        GetSetInputDataRunCmd();

        if (m_BkupInfo.bLogBackup && BkupSIF == true)
        {
          m_BkupInfo.bLogBkSnapshotSIF = true;
        }

        m_BkupInfo.bDelSnapshotSIF = DeleteSIFSnaps;
        m_BkupInfo.bDelSIFExcess = DeleteSIFSnapsInExcess;
        if (m_BkupInfo.bDelSIFExcess)
          m_BkupInfo.fKeepSIFSnapshot = (uint)RetainSnapofSnapInfo;
        else
          m_BkupInfo.fKeepSIFSnapshot = RetainSnapofSnapInfoDays;

        // Truncation matters only for log backups; for any other backup bNoTruncateLog is false.
        if (m_BkupInfo.bLogBackup || m_BkupInfo.bLogBackupAfter)
          m_BkupInfo.bNoTruncateLog = !TruncateSqlLog;
        else
          m_BkupInfo.bNoTruncateLog = false;

        // Marks are cleared first and set only for log backups with a non-empty value, so a mark
        // given for another kind of backup never reaches the request.
        m_BkupInfo.wszTLMark = string.Empty;
        m_BkupInfo.wszTLMarkDesc = string.Empty;
        if (m_BkupInfo.bLogBackup || m_BkupInfo.bLogBackupAfter)
        {
          if (!string.IsNullOrEmpty(Mark))
            m_BkupInfo.wszTLMark = Mark;
          if (!string.IsNullOrEmpty(MarkDesc))
            m_BkupInfo.wszTLMarkDesc = MarkDesc;
        }
      }
      finally
      {
        WriteDebug("new-backup::GetSetInputData-end");
      }
    }
    /// <summary>
    /// Exceptions from the base end step are swallowed.
    /// </summary>
    protected override void EndProcessing()
    {
        try
        {
            base.EndProcessing();
        }
        catch (Exception)
        { }
    }


    /// <summary>
    /// Flushes the shared provider cache once, ignoring errors. It always drops the agent reference
    /// and marks the object as disposed.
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

        }
        finally
        {
            this.m_PSBkupAgent = null;
            this.bDisposed = true;
        }
    }

    /// <summary>
    /// This method and those that follow re-declare the Cmdlet prompt, output and error methods and
    /// forward them to cmd. Because cmd is typed Cmdlet, each forwarded call reaches the base
    /// method.
    /// </summary>
    public bool ShouldContinue(string query, string caption)
    {
        return this.cmd.ShouldContinue(query, caption);
    }

    /// <summary>Gets a value indicating whether the command should continue without user input.</summary>
    /// <returns>Returns a value indicating whether the command should continue without user input.</returns>
    /// <param name="query">The description of the action to take.</param>
    /// <param name="caption">The caption of the message.</param>
    /// <param name="yesToAll">A value indicating that the command should do all operations.</param>
    /// <param name="noToAll">Set to true if the user chooses No to All; otherwise, false.</param>
    public bool ShouldContinue(string query, string caption, ref bool yesToAll, ref bool noToAll)
    {
        return this.cmd.ShouldContinue(query, caption, ref yesToAll, ref noToAll);
    }

    /// <summary>Gets a value indicating whether the command should process a target.</summary>
    /// <returns>Returns a value indicating whether the command should process a target.</returns>
    /// <param name="target">The name of the target that was passed to the verbose message.</param>
    public bool ShouldProcess(string target)
    {
        return this.cmd.ShouldProcess(target);
    }

    /// <summary>Gets a value indicating whether the command should process a target.</summary>
    /// <returns>Returns a value indicating whether the command should process a target.</returns>
    /// <param name="target">The name of the target that is passed to the verbose message.</param>
    /// <param name="action">The name of the action that is passed to the verbose message.</param>
    public bool ShouldProcess(string target, string action)
    {
        return this.cmd.ShouldProcess(target, action);
    }

    /// <summary>Gets a value indicating whether the command should process a target.</summary>
    /// <returns>Returns a value indicating whether the command should process a target.</returns>
    /// <param name="verboseDescription">The description of the action to take, including the target, that is passed to the verbose message.</param>
    /// <param name="verboseWarning">The warning that is passed to the verbose message.</param>
    /// <param name="caption">The caption of the message.</param>
    public bool ShouldProcess(string verboseDescription, string verboseWarning, string caption)
    {
        return this.cmd.ShouldProcess(verboseDescription, verboseWarning, caption);
    }

    /// <summary>Gets a value indicating whether the command should process the requested target and identifies the reason behind that decision.</summary>
    /// <returns>Returns a value indicating whether the command should process a target.</returns>
    /// <param name="verboseDescription">The description of the action to take, which includes the target passed to the verbose message.</param>
    /// <param name="verboseWarning">The warning passed to the verbose message.</param>
    /// <param name="caption">The caption of the message.</param>
    /// <param name="shouldProcessReason">An output parameter specifying the reason ShouldProcess returned its value.</param>
    public bool ShouldProcess(string verboseDescription, string verboseWarning, string caption, out ShouldProcessReason shouldProcessReason)
    {
        return this.cmd.ShouldProcess(verboseDescription, verboseWarning, caption, out shouldProcessReason);
    }

    /// <summary>Returns an error record for a terminating error.</summary>
    /// <param name="errorRecord">An object that contains information about an error, such as the type of error, the error messages, and so on. The <see cref="T:System.Management.Automation.ErrorRecord" /> class is available in the .NET Framework version 3.0.</param>
    public void ThrowTerminatingError(ErrorRecord errorRecord)
    {
        this.cmd.ThrowTerminatingError(errorRecord);
    }

    /// <summary>Writes command details to the command detail stream.</summary>
    /// <param name="text">The command detail to be written to the command detail stream.</param>
    public void WriteCommandDetail(string text)
    {
        this.cmd.WriteCommandDetail(text);
    }

    /// <summary>Writes a debug message to the debug stream.</summary>
    /// <param name="text">The debug message to be written to the debug stream.</param>
    public void WriteDebug(string text)
    {
        this.cmd.WriteDebug(text);

    }

    /// <summary>Writes an object to the error stream.</summary>
    /// <param name="errorRecord">An object that contains information about an error, such as the type of error, the error messages, and so on.</param>
    public void WriteError(ErrorRecord errorRecord)
    {
        this.cmd.WriteError(errorRecord);
    }

    /// <summary>Writes an object to the pipeline.</summary>
    /// <param name="sendToPipeline">The object to be written to the pipeline.</param>
    public void WriteObject(object sendToPipeline)
    {
        this.cmd.WriteObject(sendToPipeline);
    }

    /// <summary>Writes an object to the pipeline.</summary>
    /// <param name="sendToPipeline">The object to be written to the pipeline.</param>
    /// <param name="enumerateCollection">Enumerates the collection if true. Enumerates the first level child objects if the input object is a collection.</param>
    public void WriteObject(object sendToPipeline, bool enumerateCollection)
    {
        this.cmd.WriteObject(sendToPipeline, enumerateCollection);
    }

    /// <summary>Writes Progress records to the progress stream.</summary>
    /// <param name="progressRecord">An object that contains information about the running command.</param>
    public void WriteProgress(ProgressRecord progressRecord)
    {
        this.cmd.WriteProgress(progressRecord);
    }

    /// <summary>Writes a verbose message to the verbose stream.</summary>
    /// <param name="text">The verbose message to be written to the verbose stream.</param>
    public void WriteVerbose(string text)
    {
        this.cmd.WriteVerbose(text);
    }

    /// <summary>Writes a warning message to the warning error stream.</summary>
    /// <param name="text">The warning message to be written to the warning error stream.</param>
    public void WriteWarning(string text)
    {
        this.cmd.WriteWarning(text);
    }


    /// <summary>
    /// Each pair of count-based and day-based retention settings is exclusive, with -1 meaning
    /// unset, and a conflict ends the cmdlet. Returns true when no pair conflicts.
    /// </summary>
    public bool ValdiateRetentionInput()
    {
      string message = string.Empty;

      if (RetainBackupDays != -1 && RetainBackups != -1)
      {
        message = "Error: Both 'RetainBackupDays' and 'RetainBackups' cannot be specified together." +
                    "\nPlease specify either 'RetainBackupDays' or 'RetainBackups'";

        ThrowTerminatingError(new ErrorRecord(new Exception(message), "Invalid Arguments for Backup Retention.",
                    ErrorCategory.InvalidArgument, cmd));

        return false;
      }

      if (RetainShareBackupDays != -1 && RetainShareBackups != -1)
      {
        message = "Error: Both 'RetainShareBackupDays' and 'RetainShareBackups' cannot be specified together." +
                    "\nPlease specify either 'RetainShareBackupDays' or 'RetainShareBackups'";

        ThrowTerminatingError(new ErrorRecord(new Exception(message), "Invalid Arguments for Share Backup Retention.",
                    ErrorCategory.InvalidArgument, cmd));
        return false;
      }

      if (RetainSnapofSnapInfo != -1 && RetainSnapofSnapInfoDays != -1)
      {
        message = "Error: Both 'RetainSnapofSnapInfo' and 'RetainSnapofSnapInfoDays' cannot be specified together." +
                    "\nPlease specify either 'RetainSnapOfSnapInfo' or 'RetainSnapofSnapInfoDays'";

        ThrowTerminatingError(new ErrorRecord(new Exception(message), "Invalid Arguments for Backup Retention.",
                    ErrorCategory.InvalidArgument, cmd));

        return false;
      }

      if (RetainUtmBackups != -1 && RetainUtmDays != -1)
      {
        message = "Error: Both 'RetainUtmDays' and 'RetainUtmBackups' cannot be specified together." +
                    "\nPlease specify either 'RetainUtmDays' or 'RetainUtmBackups'";

        ThrowTerminatingError(new ErrorRecord(new Exception(message), "Invalid Arguments for Backup Retention.",
                    ErrorCategory.InvalidArgument, cmd));

        return false;
      }


      return true;
    }

    /// <summary>
    /// Only writes the chosen retention to the verbose stream; for log-only backups, share
    /// retention is reported as well. Errors are reported on the verbose stream and never stop the
    /// backup.
    /// </summary>
    public void DisplayRetentionInput()
    {
      try
      {
        if (LogBkupOnly == true)
        {
          if (RetainBackupDays != -1)
          {

            WriteVerbose(String.Format("Delete log backups of last {0} days", RetainBackupDays));
          }
          if (RetainBackups != -1)
          {
            WriteVerbose(String.Format("Delete log backups greater than {0}", RetainBackups));
          }

          if (RetainShareBackupDays != -1)
          {

            WriteVerbose(String.Format("Delete log backups in share older than {0} days", RetainShareBackupDays));
          }
          if (RetainShareBackups != -1)
          {
            WriteVerbose(String.Format("Delete log backups in share greater than {0}", RetainShareBackups));
          }
        }
        else
        {

          if (RetainBackupDays != -1)
          {

            WriteVerbose(String.Format("Delete backups older than {0} days", RetainBackupDays));
          }
          if (RetainBackups != -1)
          {
            WriteVerbose(String.Format("Delete backups greater than {0}", RetainBackups));
          }
        }

        if (RetainSnapofSnapInfo != -1)
        {
          WriteVerbose(String.Format("Delete backups older than {0}", RetainSnapofSnapInfo));
        }

        if (RetainSnapofSnapInfoDays != -1)
        {
          WriteVerbose(String.Format("Delete SnapInfo snapshots older than {0} days", RetainSnapofSnapInfoDays));
        }
      }
      catch (Exception ex)
      {
        WriteVerbose("An Error occured while displaying retention input.");
        if (ex != null && !String.IsNullOrEmpty(ex.Message))
        {
          WriteVerbose(ex.Message);
        }
      }
      catch
      {
        WriteVerbose("An Error occured while displaying retention input.");
      }
    }

    /// <summary>
    /// These derived switches work the same way: retention applies when either value is above zero,
    /// and the count form is chosen whenever it is above zero. For example, RetainBackups 0 with
    /// RetainBackupDays 0 deletes nothing.
    /// </summary>
    public bool DeleteSnaps
    {
      get { if (RetainBackupDays > 0 || RetainBackups > 0) return true; return false; }
    }

    public bool DeleteShareSnaps
    {
      get { if (RetainShareBackupDays > 0 || RetainShareBackups > 0) return true; return false; }
    }

    public bool DeleteSIFSnaps
    {
      get { if ((RetainSnapofSnapInfo > 0) || (RetainSnapofSnapInfoDays > 0)) return true; return false; }
    }
    public bool DeleteSnapsInExcess
    {
      get { if (RetainBackups > 0) return true; return false; }
    }
    public bool DeleteShareSnapsInExcess
    {
      get { if (RetainShareBackups > 0) return true; return false; }
    }
    public bool DeleteSIFSnapsInExcess
    {
      get { if (RetainSnapofSnapInfo > 0) return true; return false; }
    }

    /// <summary>
    /// Rebuilds a new-backup command line from the current settings, writing only the options that
    /// differ from their unset values. Any exception produces an empty string after a verbose note.
    /// </summary>
    public string ConvertToString()
    {
      try
      {
        string cmdString;

        cmdString = "new-backup";
        cmdString = cmdString + " –svr " + "'" + this.Server.ToString() + "'";

        string host;
        //databases
        cmdString += " -d ";
        List<string> hosts = new List<string>();
        Hashtable ht = new Hashtable();
        Hashtable htCount = new Hashtable();
        // Groups the requested databases under the listed instance names, ignoring case, together
        // with a count. For example, instance sqlA with db1 and db2 becomes 'sqlA', '2', 'db1',
        // 'db2'. Databases whose instance is not in instances are not written.
        for (int i = 0; i < dbInstInfo.instances.Count; i++)
        {
          host = dbInstInfo.instances[i];
          foreach (SMPSDatabase db in dbInstInfo.dbInfo)
          {
            if (db.strInstance.ToLower() == host.ToLower())
            {
              if (hosts.Contains(host))
              {
                ht[host] = ht[host] + ", " + "'" + db.strDatabase + "'";
                htCount[host] = Convert.ToInt32(htCount[host]) + 1;
              }
              else
              {
                hosts.Add(host);
                ht.Add(host, "'" + db.strDatabase + "'");
                htCount.Add(host, 1);
              }
            }
          }
        }

        for (int i = 0; i < hosts.Count; i++)
        {
          cmdString += " '";
          cmdString += hosts[i].ToString();
          cmdString += "', '";
          cmdString += htCount[hosts[i]].ToString();
          cmdString += "', ";
          cmdString += ht[hosts[i]].ToString();
          if (i != hosts.Count - 1)
            cmdString += ", ";
        }


        // The SQL login and password are written as given when the backup data is not set for
        // Windows authentication.
        if (m_PSBkupData.m_bNTAuth == false)
        {
          cmdString += " -usr ";
          cmdString = cmdString + "'" + UserName.ToString() + "'";

          cmdString += " -pwd ";
          cmdString = cmdString + "'" + Password.ToString() + "'";
        }

        if (Verify)
        {
          cmdString += " -ver ";

          cmdString += " –verInst ";
          cmdString = cmdString + "'" + VerifyServerInstance.ToString() + "'";

          if (m_PSBkupData.m_bMountNTAuth == false)
          {
            cmdString += " -verlogin ";
            cmdString = cmdString + "'" + VerSvrLogin.ToString() + "'";

            cmdString += " -verpwd ";
            // The verification password passes through CCypher.Encrypt before it is written.
            cmdString = cmdString + "'" + CCypher.Encrypt(VerSvrPassword.ToString()) + "'";
          }

          if (UseMountPoint == true)
          {
            cmdString += " -mp ";

            cmdString = cmdString + " –mpdir '" + MountPointDir.ToString() + "'";
          }
        }

        // When both retention values are set, the count is written and the day value is left out.
        if (RetainBackups != -1)
        {
          cmdString += " -RetainBackups ";

          cmdString += RetainBackups;
        }
        else if (RetainBackupDays != -1)
        {
          cmdString += " -RetainBackupDays ";

          cmdString += RetainBackupDays;
        }

        if (LogBkup == true)
        {
          cmdString += " -lb";
        }

        if (LogBkupOnly == true)
        {
          cmdString += " -lgbkonly";
        }

        if (LogBkup == true || LogBkupOnly == true)
        {
          if (!String.IsNullOrEmpty(Mark))
          {
            cmdString += " -m ";
            cmdString = cmdString + "'" + Mark.ToString() + "'";
          }
          if (!String.IsNullOrEmpty(MarkDesc))
          {
            cmdString += " -md ";
            cmdString = cmdString + "'" + MarkDesc.ToString() + "'";
          }
        }

        if (BkupSIF == true)
        {
          cmdString += " -bksif";
        }

        if (RetainSnapofSnapInfo != -1)
        {
          cmdString += " -rtsifsnap ";

          cmdString += RetainSnapofSnapInfo;
        }
        else if (RetainSnapofSnapInfoDays != -1)
        {
          cmdString += " -rtsifsnapdays ";

          cmdString += RetainSnapofSnapInfoDays;
        }

        // TruncateSqlLog is written only when false, in the form -truncLog $false.
        if (TruncateSqlLog == false)
        {
          cmdString += " -truncLog $false";
        }

        if (RetainUtmBackups != -1)
        {
          cmdString += " -RetainUtmBackups ";
          cmdString += RetainUtmBackups;
        }
        else if (RetainUtmDays != -1)
        {
          cmdString += " -RetainUtmDays ";
          cmdString += RetainUtmDays;
        }
        else if (NoRetainUTM == true)
        {
          cmdString += " -noutm";
        }

        if (RunDBCCAfter == true)
        {
          cmdString += " -dbccaf ";
        }

        if (RunDBCCBefore == true)
        {
          cmdString += " -dbccbf";
        }

        if (GenericNaming == true)
        {
          cmdString += " -gen";
        }

        if (GenericNaming == true && GenericNamingAdvanced == true)
        {
          cmdString += " -genadv";
        }

        if (UpdateMirror == true)
        {
          cmdString += " -updmir";
        }
        if (VerDestVolume == true)
        {
          cmdString += " -verdest";
        }

        cmdString += " –mgmt ";

        cmdString += ManagementGroup;

        if (AttachDB == true)
        {
          cmdString += " -attdb";
        }
        // Pre- and post-commands are written only when SMSQLRunCmd considers them runnable. Their
        // error handling is written only when it differs from HANDLE_CMD_ERROR_NONE.
        if (PreCmd.IsValidForRun() == true)
        {
          cmdString += " -precmd";
          if (!String.IsNullOrEmpty(this.PreCommandPath))
          {
            cmdString += " -precmdpath " + "'" + this.PreCommandPath + "'";
          }
          if (!String.IsNullOrEmpty(this.PreCommandArguments))
          {
            cmdString += " -precmdargs " + "'" + this.PreCommandArguments + "'";
          }
          if (!String.IsNullOrEmpty(this.PreCommandHost))
          {
            cmdString += " -precmdhost " + "'" + this.PreCommandHost + "'";
          }
          if (this.PreCommandErrors[0] != EnumHandleCmdError.HANDLE_CMD_ERROR_NONE)
          {
            cmdString += " -precmderrors " + "'" + PreCommandErrors[0].ToString() + "'";
          }
        }
        if (PostCmd.IsValidForRun() == true)
        {
          cmdString += " -postcmd";
          if (!String.IsNullOrEmpty(this.PostCommandPath))
          {
            cmdString += " -postcmdpath " + "'" + this.PostCommandPath + "'";
          }
          if (!String.IsNullOrEmpty(this.PostCommandArguments))
          {
            cmdString += " -postcmdargs " + "'" + this.PostCommandArguments + "'";
          }
          if (!String.IsNullOrEmpty(this.PostCommandHost))
          {
            cmdString += " -postcmdhost " + "'" + this.PostCommandHost + "'";
          }
          if (this.PostCommandErrors[0] != EnumHandleCmdError.HANDLE_CMD_ERROR_NONE)
          {
            cmdString += " -postcmderrors " + "'" + PostCommandErrors[0].ToString() + "'";
          }
        }

        if (ArchiveBackup == true)
        {
          cmdString += " -arch";
        }

        if (VerifyArchiveBackup == true)
        {
          cmdString += " -verarch";
        }

        if (ArchiveBackup == true || VerifyArchiveBackup == true)
        {
          if (!String.IsNullOrEmpty(ArchivedBackupRetention))
          {
            cmdString += " -archret " + ArchivedBackupRetention + " ";
          }
        }

        // The vault set is written only when archiving is on and the value is not empty.
        if (ArchiveBackup == true && VaultSet != String.Empty)
        {
          cmdString += " -vset " + this.VaultSet.ToString() + " ";

        }

        return cmdString;
      }
      catch (Exception ex)
      {

        WriteVerbose("An Error occured while converting the command to string for new-backup.");
        if (ex != null)
        {
          if (!String.IsNullOrEmpty(ex.Message))
          {
            WriteVerbose(ex.Message);
          }
          if (!String.IsNullOrEmpty(ex.StackTrace))
          {
              this.WriteDebug(ex.StackTrace);
          }
        }
      }
      return String.Empty;
    }
  }
}
