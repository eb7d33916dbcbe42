using System;
using System.Collections.Generic;
using System.IO;
using System.Management.Automation;

using GaldaLor.SnapManager.SMSQLServices;
using SMHelper;
using SMSQLClientCommon;

namespace SMSQLPSSnapIn
{
    [Cmdlet(VerbsCommon.Clone, "database", SupportsShouldProcess = true)]
    public class SMSQLPSCloneDatabase : Cmdlet, IDisposable
    {
        /// <summary>
        /// Backup half of the clone. Many parameters below write straight into this object, so
        /// their values live here, not on this cmdlet.
        /// </summary>
        public SMSQLBackup cmdBackup = new SMSQLBackup();

        /// <summary>
        /// Restore half of the clone. It mounts the fresh backup, and several getters read from it
        /// even when the setter also writes to cmdBackup.
        /// </summary>
        public SMSQLPSRestore cmdRestore = new SMSQLPSRestore();

        #region cmdlet parameters

        /// <summary>Represent Switch: [whether to Change the ClonePath or Not] (Default Value) In:[false(default)|True] for "-ChangeClonePath" Switch</summary>
        public bool m_bChangeClonePath = false;

        /// <summary>Represent Switch: [whether to Resync Clone or Not] (Default Value) In:[Not Set-Not Resync clone Option exposed in PS CMDLET(default)|False-Not Resync Clone] for "-Resynchronize" Switch</summary>
        public bool m_bCloneResync = false;

        /// <summary>Represent Switch: [whether to Terminate the Connections or Not] (Default Value) In:[false(default)] for "-ForceTerminateConnection" Switch</summary>
        public bool m_bTerminateConnection = false;

        /// <summary>
        /// Has no parameter; it is always passed as true to the restore.
        /// </summary>
        public bool m_bQuickCutoff = true;

        /// <summary>
        /// Null means no availability group was given; only a non-null value makes ProcessRecord
        /// resolve the group's databases.
        /// </summary>
        private string m_AGName = null;

        /// <summary>
        /// One value drives both halves, so backup and restore always point at the same server.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("svr")]
        public string Server
        {
            get
            {
                return cmdRestore.Server;
            }
            set
            {
                // Both setters must be kept in step; the getter reads only cmdRestore.
                cmdRestore.Server = value;
                cmdBackup.Server = value;
            }
        }

        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("usr")]
        public string UserName
        {
            get
            {
                return cmdRestore.UserName;
            }
            set
            {
                cmdBackup.UserName = value;
                cmdRestore.UserName = value;
            }
        }

        /// <summary>Represent Switch: [Representing DB - The SQL Sysadmin password] Not Mandatory, Default value($servername/username/password based on config file) for [-password]</summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("pwd")]
        public string Password
        {
            get
            {
                return cmdRestore.Password;
            }
            set
            {
                cmdBackup.Password = value;
                cmdRestore.Password = value;
            }
        }

        /// <summary>Represent Switch: [whether Transaction Log backup will be Taken or Not] (Default Value) In:[false(default)|True] for "-logBkup" Switch</summary>
        [Alias("lb")]
        [Parameter(Mandatory = false)]
        public SwitchParameter LogBkup
        {
            get
            {
                return cmdBackup.LogBkup;
            }
            set
            {
                cmdBackup.LogBkup = value;
            }
        }

        /// <summary>Represent Switch: [whether to Verify the Backup or NOT] (Default Value) In:[false(default)|True] for "-Verify" Switch</summary>
        [Alias("ver")]
        [Parameter(Mandatory = false)]
        public SwitchParameter Verify
        {
            get
            {
                return cmdBackup.Verify;
            }
            set
            {
                cmdBackup.Verify = value;
            }
        }

        /// <summary>Represent Switch: [whether to Terminate the Connections or Not] (Default Value) In:[false(default)] for "-VerifyServerInstance" Switch</summary>
        [Alias("verInst")]
        [Parameter(Mandatory = false)]
        public string VerifyServerInstance
        {
            get
            {
                return cmdBackup.VerifyServerInstance;
            }
            set
            {
                cmdBackup.VerifyServerInstance = value;
            }
        }

        /// <summary>Represent Switch: [Representing Verify SqlSrvServerLogin - The SQL Server Instance Name] Not Mandatory, Default value($servername based on config file) for [-VerifierSqlServerLogin]</summary>
        [Parameter(Mandatory = false)]
        [Alias("verlogin")]
        public string VerSvrLogin
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_strMountServerLogin;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_strMountServerLogin = value;
            }
        }

        /// <summary>Represent Switch: [Representing Mount SqlSrvServerPassword - The SQL Server Instance Password] Not Mandatory, Default value(blank string) for [-VerifierSqlServerPwd]</summary>
        [Alias("verpwd")]
        [Parameter(Mandatory = false)]
        public string VerSvrPassword
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_strMountServerPassword;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_strMountServerPassword = value;
            }
        }

        /// <summary>Represent Switch: [whether the Destination Snapvault volumes need to be verified or not] (Default Value) In:[false(default)|True] for "-VerifyDestinationVolumes" Switch</summary>
        [Parameter(Mandatory = false)]
        [Alias("verdest")]
        public SwitchParameter VerDestVolume
        {
            get
            {
                return cmdBackup.m_PSBkupData.bVerifyOnDestVols;
            }
            set
            {
                cmdBackup.m_PSBkupData.bVerifyOnDestVols = value;
                // The value goes to the backup data and also to the restore's VerDestVolume, which
                // CloneOnMirrorDestination shares, so whichever of the two is bound last wins.
                cmdRestore.VerDestVolume = value;
            }
        }

        /// <summary>Represent Switch: [whether the Destination SnapMirror volumes need to be verified or not, Seperated by Comma(,)] (Default Value) `()</summary>
        [Alias("vermirror")]
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string[] VerifyOnDestVolumes
        {
            get
            {
                return cmdRestore.VerifyOnDestVolumes;
            }
            set
            {
                cmdRestore.VerifyOnDestVolumes = value;
                // Written to both halves, while CloneMirrorDestVolumes writes only the restore
                // side, so the last one bound decides the restore value.
                cmdBackup.VerifyOnDestVolumes = value;
            }
        }

        /// <summary>Represent Switch: [Representing the DBCC options of the `()database] Not Mandatory, Default value([-RunDBCC] representing whether DBCC will be run or not. DBCC will be default (will be run for both data and logs) if [-RunDBCC] is specified) for [-DbccOption]</summary>
        [Alias("dbccopt")]
        [Parameter(Mandatory = false)]
        public EnumDbccOption[] DBCCOption
        {
            get
            {
                return cmdBackup.DBCCOption;
            }
            set
            {
                cmdBackup.DBCCOption = value;
            }
        }

        /// <summary>Represent Switch: [whether the Destination SnapMirror volumes need to be verified or not, Seperated by Comma(,)] (Default Value) `()</summary>
        [Parameter(Mandatory = false)]
        [Alias("cloneonmir")]
        public SwitchParameter CloneOnMirrorDestination
        {
            get
            {
                // Shares cmdRestore.VerDestVolume with VerDestVolume; the two switches are not
                // independent.
                return cmdRestore.VerDestVolume;
            }
            set
            {
                cmdRestore.VerDestVolume = value;
            }
        }

        /// <summary>Represent Switch: [whether to Change the ClonePath or Not] (Default Value) In:[false(default)|True] for "-ChangeClonePath" Switch</summary>
        [Parameter(Mandatory = false)]
        [Alias("chgpath")]
        public SwitchParameter ChangeClonePath
        {
            get
            {
                return m_bChangeClonePath;
            }
            set
            {
                m_bChangeClonePath = value;
            }
        }

        /// <summary>Represent Switch: [whether to Resync Clone or Not] (Default Value) In:[Not Set-Not Resync clone Option exposed in PS CMDLET(default)|False-Not Resync Clone] for "-Resynchronize" Switch</summary>
        [Parameter(Mandatory = false)]
        [Alias("resync")]
        public SwitchParameter Resynchronize
        {
            get
            {
                return m_bCloneResync;
            }
            set
            {
                m_bCloneResync = value;
            }
        }

        /// <summary>Represent Switch: [whether to Terminate the Connections or Not] (Default Value) In:[false(default)] for "-ForceTerminateConnection" Switch</summary>
        [Alias("ftc")]
        [Parameter(Mandatory = false)]
        public SwitchParameter ForceTerminateConnection
        {
            get
            {
                return this.m_bTerminateConnection;
            }

            set
            {
                this.m_bTerminateConnection = value;
            }
        }

        #region BACKUP PSPARAMETERS
        #region getters-setters
        #region cluster variables and parameters
        /// <summary>[cluster aware from PS excution]</summary>
        [Parameter(Mandatory = false)]
        [Alias("cl")]
        public SwitchParameter ClusterAware
        {
            get
            {
                return cmdBackup.ClusterAware;
            }
            set
            {
                cmdBackup.ClusterAware = value;
            }
        }

        #endregion
        /// <summary>Represent Switch: [whether the Destination SnapMirror volumes need to be verified or not, Seperated by Comma(,)] (Default Value) `()</summary>
        [Alias("clonemir")]
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string[] CloneMirrorDestVolumes
        {
            get
            {
                // Same storage as VerifyOnDestVolumes on the restore side; setting this one leaves
                // the backup side unchanged.
                return cmdRestore.VerifyOnDestVolumes;
            }
            set
            {
                cmdRestore.VerifyOnDestVolumes = value;
            }
        }

        /// <summary>Represent Switch: [Short form option of VerifyDiable-Representing whether verification will be disabled or not] Not Mandatory, Default value(True(Default and if not Shortform Specified) Or False for the FullName Option(VerifyDiable)) for [-VerDis]</summary>
        [Parameter(Mandatory = false)]
        [Alias("verDis")]
        public SwitchParameter VerifyDisable
        {
            get
            {
                return cmdRestore.VerifyDisable;
            }
            set
            {
                cmdRestore.VerifyDisable = value;
            }
        }

        /// <summary>Represent Switch: [whether to create a DB using Hardware Mounted on New Drive] (Default Value) In:[false(default)|True] for "-UseMountPoint" Switch</summary>
        [Parameter(Mandatory = false)]
        [Alias("mp")]
        public SwitchParameter UseMountPoint
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_bUseMountPoint;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_bUseMountPoint = value;
            }
        }

        /// <summary>Represent Switch: [Representing the Mount point directory] (Default Value) "" or $null [-MountDirectory] representing MountDirectory parameter should not be specified if to [-MountPoint] is not specified] for [-MountPointDir]</summary>
        [Parameter(Mandatory = false)]
        [Alias("mpdir")]
        public string MountPointDir
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_strMountPointDir;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_strMountPointDir = value;
            }
        }

        /// <summary>Represent Switch: [whether to use Drive letter available to Mount the database to Primary Storage system after operation] (Default Value) In:[false(default)|True] for "-UseDrvAvail" Switch</summary>
        [Parameter(Mandatory = false)]
        [Alias("drvavail")]
        public SwitchParameter UseDriveAvailable
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_bUseDrvAvail;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_bUseDrvAvail = value;
            }
        }

        /// <summary>Represent Switch: [number of backup copies to retain] (Default Value) 10 [RetainBackups] representing Number of backup copies to retain.]  for [-RetainBackups: `()int]</summary>
        [Parameter(Mandatory = false)]
        [Alias("rtbkups")]
        public int RetainBackups
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_nRetainBackups;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_nRetainBackups = value;
            }
        }

        /// <summary>Represent Switch: [number of backup Days to retain] (Default Value) 31 [-RetainDays] representing Number of backup Days to retain.]  for [-RetainBackupDays: `()float]</summary>
        [Parameter(Mandatory = false)]
        [Alias("rtdays")]
        public float RetainBackupDays
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_nRetainDays;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_nRetainDays = value;
            }
        }

        /// <summary>Represent Switch: [number of Browsable backups(Snapshots) count to be taken with the cmdBackup on Secondary Storage] (Default Value) 10 [ShareRetainBackups] representing Number of Browsable cmdBackup copies to retain.]  for [-RetainShareBackups: `()int]</summary>
        [Alias("rtsharebkups")]
        [Parameter(Mandatory = false)]
        public int RetainShareBackups
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_nRetainShareBackups;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_nRetainShareBackups = value;
            }
        }

        /// <summary>Represent Switch: [number of Browsable backup Days to retain] (Default Value) 31 [-ShareRetainDays] representing Number of Browsable backup Days to retain.]  for [-RetainShareBackupDays: `()float]</summary>
        [Parameter(Mandatory = false)]
        [Alias("rtsharedays")]
        public float RetainShareBackupDays
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_nRetainShareDays;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_nRetainShareDays = value;
            }
        }

        /// <summary>Represent Switch: [whether to attach DB to SQL onto SecondaryStorage during operation and only backup the DB] (Default Value) In:[false(default)|True] for "-AttachDatabase" Switch</summary>
        [Parameter(Mandatory = false)]
        [Alias("attdb")]
        public SwitchParameter AttachDB
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_bAttachDatabase;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_bAttachDatabase = value;
            }
        }

        /// <summary>Represent Switch:  [whether to update SnapMirror relationship after operation] (Default Value) : [true] [-UpdateMirror] representing whether to update mirror after completion of cmdBackup or not. ] for [-UpdateMirror: `()bool|Switch]</summary>
        [Parameter(Mandatory = false)]
        [Alias("mir")]
        public SwitchParameter UpdateMirror
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_bUpdateMirror;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_bUpdateMirror = value;
            }
        }

        /// <summary>Represent Switch: [whether the removal of the older backups should be noUTM or not] (Default Value) In:[false(default)|True] for "-NoRetainUTM" Switch</summary>
        [Alias("noutm")]
        [Parameter(Mandatory = false)]
        public SwitchParameter NoRetainUTM
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_bNoRetUTM;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_bNoRetUTM = value;
            }
        }

        /// <summary>Represent Switch: [Representing the Host name of the Mgmt Group - To add this cmdBackup to, in the remote Managementserver database] (Default Value) $null [-ManagementGroup] if not specified]  for [-mgmt: `()string] Change to Account when identified</summary>
        [Parameter(Mandatory = false)]
        [Alias("mgmt")]
        public string ManagementGroup
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_strManagementGroup;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_strManagementGroup = value;
            }
        }

        /// <summary>Represent Switch: [whether to Backup only Transaction Log backup or not] (Default Value) In:[false(default)|True] for "-TransactionLogBackupOnly" Switch</summary>
        [Alias("lgbkonly")]
        [Parameter(Mandatory = false)]
        public SwitchParameter LogBkupOnly
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_bTransactionLogBackupOnly;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_bTransactionLogBackupOnly = value;
            }
        }

        /// <summary>Represent Switch: [whether to Backup the Snapinfo folder or not] (Default Value) In:[false(default)|True] for "-BackupSnapInfo" Switch</summary>
        [Parameter(Mandatory = false)]
        [Alias("bksif")]
        public SwitchParameter BkupSIF
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_bSnapofSnapInfo;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_bSnapofSnapInfo = value;
            }
        }

        /// <summary>Represent Switch: [number of SnapInfo backups to retain] (Default Value) 7 [RetainSnapofSnapInfo] representing Number of SnapInfo backup copies to retain.]  for [-RetainSnapofSnapInfo: `()int]</summary>
        [Alias("rtsifsnap")]
        [Parameter(Mandatory = false)]
        public int RetainSnapofSnapInfo
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_nRetainSnapofSnapInfo;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_nRetainSnapofSnapInfo = value;
            }
        }

        /// <summary>Represent Switch: [number of SnapInfo backup Days to retain] (Default Value) 15 [RetainDaysSnapofSnapInfo] representing Number of SnapInfo backup DAys to retain.]  for [-RetainDaysSnapofSnapInfo: `()float]</summary>
        [Parameter(Mandatory = false)]
        [Alias("rtsifsnapdays")]
        public float RetainSnapofSnapInfoDays
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_fRetainDaysSnapofSnapInfo;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_fRetainDaysSnapofSnapInfo = value;
            }
        }

        /// <summary>Represent Switch: [whether to truncate or not] (Default Value) In:[false(default)|True] for "-TruncateLogs" Switch</summary>
        [Alias("truncLog")]
        [Parameter(Mandatory = false)]
        public bool TruncateSqlLog
        {
            get
            {
                return cmdBackup.TruncateSqlLog;
            }
            set
            {
                cmdBackup.TruncateSqlLog = value;
            }
        }
        /// <summary>Represent Switch: [whether to truncate or not] (Default Value) In:[false(default)|True] for "-TruncateLogs" Switch</summary>
        [Alias("trlog")]
        [Parameter(Mandatory = false)]
        public SwitchParameter TruncateLogs
        {
            get
            {
                // Reads cmdBackup.TruncateSqlLog while the setter writes m_PSBkupData, so the
                // getter may not show what was just set.
                return cmdBackup.TruncateSqlLog;
            }
            set
            {
                // Setting the switch at all, even to false, marks that the newer truncate flag was
                // supplied; TruncateSqlLog does not set that mark.
                cmdBackup.m_PSBkupData.m_bTruncateSqlLog_ver51 = true;
                cmdBackup.m_PSBkupData.m_bTruncateSqlLog = value;
            }
        }

        /// <summary>Represent Switch: [whether to Run PreProcess command before the cmdBackup/Restore or not] (Default Value) `[false(default)|True-Run PreProcess command in ProcessRestore()-Restore-Primary/ProcessBackup()-Backup-Primary]  for [-PreCommand]</summary>
        [Parameter(Mandatory = false)]
        [Alias("precmd")]
        public SwitchParameter PreCommand
        {
            get
            {
                return cmdBackup.PreCommand;
            }
            set
            {
                cmdBackup.PreCommand = value;
            }
        }

        /// <summary>Represent Switch: [Representing the Full path of the PreProcess Command File(Should be .exe or .cmd or .bat OR anyFile with Execution Permissions)] (Default Value) [String].Empty  for [-PreCommandPath: `()string]</summary>
        [Parameter(Mandatory = false)]
        [Alias("precmdpath")]
        public string PreCommandPath
        {
            get
            {
                return cmdBackup.PreCommandPath;
            }
            set
            {
                cmdBackup.PreCommandPath = value;
            }
        }

        /// <summary>Represent Switch: [Representing the arguments to be passed onto the PreProcess Command File(.exe or .cmd or .bat OR anyFile with Execution Permissions)] (Default Value) [String].Empty  for [-PreCommandArguments: `()string]</summary>
        [Parameter(Mandatory = false)]
        [Alias("precmdargs")]
        public string PreCommandArguments
        {
            get
            {
                return cmdBackup.PreCommandArguments;
            }
            set
            {
                cmdBackup.PreCommandArguments = value;
            }
        }

        /// <summary>Represent Switch: [Representing the Host on which the PreProcess Command is to be run, or ]  Mandatory. Default value for [-PreCommandHost]</summary>
        [Alias("precmdhost")]
        [Parameter(Mandatory = false)]
        public string PreCommandHost
        {
            get
            {
                return cmdBackup.PreCommandHost;
            }
            set
            {
                cmdBackup.PreCommandHost = value;
            }
        }

        /// <summary>Represent Switch: <b>[Representing which Error codes are to be handled if the Command returns an Error]</b> Not Mandatory. Default -Last Exit/Last Errorted Code for [-PreCommandErrors: `()EnumHandleCmdError[]]</summary>
        [Parameter(Mandatory = false)]
        [Alias("precmderrors")]
        public EnumHandleCmdError[] PreCommandErrors
        {
            get
            {
                return cmdBackup.PreCommandErrors;
            }
            set
            {
                cmdBackup.PreCommandErrors = value;
            }
        }
        #endregion
        #endregion
        #region RESTORE PSPARAMETERS

        #region getters-setters

        /// <summary>Represent Switch: [whether to Run PostProcess command before the cmdBackup/Restore or not] (Default Value) `[false(default)|True-Run PostProcess command in ProcessRestore()-Restore-Primary/ProcessBackup()-Backup-Primary]  for [-PostCommand]</summary>
        [Alias("postcmd")]
        [Parameter(Mandatory = false)]
        public SwitchParameter PostCommand
        {
            get
            {
                return cmdRestore.PostCommand;
            }
            set
            {
                cmdRestore.PostCommand = value;
            }
        }

        /// <summary>Represent Switch: [Representing the Full path of the PostProcess Command File(Should be .exe or .cmd or .bat OR anyFile with Execution Permissions)] (Default Value) [String].Empty  for [-PostCommandPath: `()string]</summary>
        [Parameter(Mandatory = false)]
        [Alias("postcmdpath")]
        public string PostCommandPath
        {
            get
            {
                return cmdRestore.PostCommandPath;
            }
            set
            {
                cmdRestore.PostCommandPath = value;
            }
        }

        /// <summary>Represent Switch: [Representing the arguments to be passed onto the PostProcess Command File(.exe or .cmd or .bat OR anyFile with Execution Permissions)] (Default Value) [String].Empty  for [-PostCommandArguments: `()string]</summary>
        [Parameter(Mandatory = false)]
        [Alias("postcmdargs")]
        public string PostCommandArguments
        {
            get
            {
                return cmdRestore.PostCommandArguments;
            }
            set
            {
                cmdRestore.PostCommandArguments = value;
            }
        }

        /// <summary>Represent Switch: [Representing the Host on which the PostProcess Command is to be run, or ]  Mandatory. Default value for [-PostCommandHost]</summary>
        [Alias("postcmdhost")]
        [Parameter(Mandatory = false)]
        public string PostCommandHost
        {
            get
            {
                return cmdRestore.PostCommandHost;
            }
            set
            {
                cmdRestore.PostCommandHost = value;
            }
        }

        /// <summary>Represent Switch: <b>[Representing which Error codes are to be handled if the Command returns an Error]</b> Not Mandatory. Default -Last Exit/Last Error Code for [-PostCommandErrors: `()EnumHandleCmdError[]]</summary>
        [Parameter(Mandatory = false)]
        [Alias("postcmderrors")]
        public EnumHandleCmdError[] PostCommandErrors
        {
            get
            {
                return cmdRestore.PostCommandErrors;
            }
            set
            {
                cmdRestore.PostCommandErrors = value;
            }
        }

        /// <summary>Represent Switch: [Representing if DBCC should be ran afer Backup on snaps] (Default Value) false. for [-RunDBCCAfterBackup: `()bool|Swith]</summary>
        [Alias("dbccaf")]
        [Parameter(Mandatory = false)]
        public SwitchParameter RunDBCCAfter
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_bRunLiveDBCCAfter;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_bRunLiveDBCCAfter = value;
            }
        }

        /// <summary>Represent Switch: [Representing if DBCC should be ran afer Backup on snaps] (Default Value) false. for [-RunDBCCAfterBackup: `()bool|Swith]</summary>
        [Parameter(Mandatory = false)]
        [Alias("dbccbf")]
        public SwitchParameter RunDBCCBefore
        {
            get
            {
                return cmdBackup.m_PSBkupData.m_bRunLiveDBCCBefore;
            }
            set
            {
                cmdBackup.m_PSBkupData.m_bRunLiveDBCCBefore = value;
            }
        }

        /// <summary>Represent Switch: [whether Generic Backup Naming will be used or Not] (Default Value) If the switch parameter is <b>not specified, SnapManager simple Backup Naming</b> schema will be used.</summary>
        [Alias("gen")]
        [Parameter(Mandatory = false)]
        public SwitchParameter GenericNaming
        {
            get
            {
                return cmdBackup.GenericNaming;
            }
            set
            {
                cmdBackup.GenericNaming = value;
            }
        }

        /// <summary>Represent Switch: [whether Generic Advanced Naming will be used or Not] (Default Value) If the switch parameter is <b>not specified, SnapManager simple Backup Naming</b> schema will be used.</summary>
        [Parameter(Mandatory = false)]
        [Alias("genadv")]
        public SwitchParameter GenericNamingAdvanced
        {
            get
            {
                return cmdBackup.GenericNamingAdvanced;
            }
            set
            {
                cmdBackup.GenericNamingAdvanced = value;
            }
        }

        /// <summary>Represent Switch: [whether Archive Backup will be used or Not] (Default Value) If the switch parameter is <b>not specified</b>, operation will fail if SnapVault/SnapMirror are not set</summary>
        [Parameter(Mandatory = false)]
        [Alias("arch")]
        public SwitchParameter ArchiveBackup
        {
            get
            {
                return cmdBackup.ArchiveBackup;
            }
            set
            {
                cmdBackup.ArchiveBackup = value;
            }
        }

        /// <summary>Represent Switch: [whether Archive Backup will be verified or Not] (Default Value) If the switch parameter is <b>not specified, Archive BAckup will NOT be verified </b></summary>
        [Parameter(Mandatory = false)]
        [Alias("verarch")]
        public SwitchParameter VerifyArchiveBackup
        {
            get
            {
                return cmdBackup.VerifyArchiveBackup;
            }
            set
            {
                cmdBackup.VerifyArchiveBackup = value;
            }
        }

        /// <summary>Represent Switch: [Representing the Host name of thePlugin/Client/Remoteclient - To Archive this cmdBackup to, in the remote Managementserver database] (Default Value) $null [-ArchivedBackupRetention] if not specified]</summary>

        [Alias("archret")]
        [Parameter(Mandatory = false)]
        public string ArchivedBackupRetention
        {
            get
            {
                return cmdBackup.ArchivedBackupRetention;
            }
            set
            {
                // Rejects values outside the remote retention types; ThrowTerminatingError ends
                // the command, so the stored value is left unchanged.
                bool chk = SmRetentionTypeHelper.IsValidRemoteRetentionForBackup(value);
                if (!chk)
                {
                    string ers = "Error: Invalid Input for Remote Retention Type. Valid Values: 'Daily' or 'Hourly' or 'Monthly' or 'Unlimited' or 'Weekly'" +
                                 "\\nPlease specify one of the valid values for Remote Retention types.";
                    ThrowTerminatingError(new ErrorRecord(new Exception(ers), "Invalid value for Backup Management Group", ErrorCategory.InvalidArgument, this));
                    return;
                }
                cmdBackup.ArchivedBackupRetention = value;
            }
        }

        /// <summary>Represent Switch: [instance name on which sql server is installed (SQL Server on the same Host can be specified by "." or ""). <i>Routine -> "validateDBCC", "process", "populateDB", "flushApplnCache", <b>"MountDB", "configureMountDB", "disconnectmount", "getConnectionInfo"</b></i>] (Default Value) Will try to use the Servername in the <i>Configfile and if user has configured the same in the Configfile</i>. for [-ServerInstance: `()string]</summary>
        [Alias("Inst")]
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string[] ServerInstance
        {
            get
            {
                return cmdRestore.ServerInstance;
            }
            set
            {
                cmdRestore.ServerInstance = value;
            }
        }

        /// <summary>Represent Switch: [<b>Database</b> on which the operation needs to be performed] (<b>IF NOT SPECIFIED CONFIG FILES are consulted, to find whether 'Database' is present there or not are NOT</b>) for [-Database: `()string[]]</summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("d")]
        public string[] Database
        {
            get
            {
                return cmdRestore.Database;
            }
            set
            {
                cmdRestore.Database = value;
            }
        }

        /// <summary>Represent Switch: [<b>AvailabilityGroup</b> on which the operation needs to be performed]</summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("ag")]
        public string AvailabilityGroup
        {
            get
            {
                return m_AGName;
            }
            set
            {
                m_AGName = value;
            }
        }

        /// <summary>Represent Switch: [<b>List of Logs to Apply</b> ] (Till End Date which is Default or exclusive of the mentioned logs) for [-TransLogsToApply: `()Int[]]</summary>
        [Alias("translogs")]
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public int[] TransLogsToApply
        {
            get
            {
                return cmdRestore.TransLogsToApply;
            }
            set
            {
                cmdRestore.TransLogsToApply = value;
            }
        }

        /// <summary>Represent Switch: [Short form option of ForceRestore-Representing whether Database should be forcefully dropped and restored with the backup set] Not Mandatory, Default value(True(Default and if not Shortform Specified) Or False for the FullName Option(DropExistingName)) for [-Force]</summary>
        [Parameter(Mandatory = false)]
        [Alias("force")]
        public bool ForceRestore
        {
            get
            {
                return cmdRestore.ForceRestore;
            }
            set
            {
                cmdRestore.ForceRestore = value;
            }
        }

        /// <summary>Represent Switch: [<b>Target Database name</b>] for [-TargetDatabase: `()String[]]. Pair with (-TargetDatabase) For a 1:1 relationship. Or (-TargetServerInstance) for a 1:n relationship.</summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("tgDb")]
        public string[] TargetDatabase
        {
            get
            {
                return cmdRestore.TargetDatabase;
            }
            set
            {
                cmdRestore.TargetDatabase = value;
            }
        }

        /// <summary>Represent Switch: [<b>Target Server instance name</b>] for [-TargetServerInstance: `()String[]] (Target/Access) : 1:1 or 1:n relationship with (ServerInstance).</summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [ValidateCount(0, 1)]
        [Alias("tgInst")]
        public string[] TargetServerInstance
        {
            get
            {
                return cmdRestore.TargetServerInstance;
            }
            set
            {
                cmdRestore.TargetServerInstance = value;
            }
        }

        /// <summary>Represent Switch: [instance name of SQL Server to which mount has to be done (-MountAsNewDB) The default is destination SQL to be the serverInstance] (Default Value) $null [-TargetServerMountPointDir] if not specified the SQLDataDir of the target SQL server will be used to mount]  for [-TargetServerMountPointDir: `()string]</summary>
        [Alias("tgmpdir")]
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string TargetServerMountPointDir
        {
            get
            {
                return cmdRestore.m_PSRstrData.m_strMountDirOnNewSqlSrvInstance;
            }
            set
            {
                cmdRestore.m_PSRstrData.m_strMountDirOnNewSqlSrvInstance = value;
            }
        }

        /// <summary>Represent Switch: [the name of the restore point or mark] (Default $null) for [-MarkName: `()string]</summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("mark")]
        public string[] MarkName
        {
            get
            {
                return cmdRestore.m_PSRstrData.m_strMarkName;
            }
            set
            {
                cmdRestore.m_PSRstrData.m_strMarkName = value;
            }
        }

        /// <summary>Represent Switch: [the timestamp of the restore point or mark] (Default $null) for [-MarkTime: `()string]</summary>
        [Alias("mktm")]
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string[] MarkTime
        {
            get
            {
                return cmdRestore.m_PSRstrData.m_strMarkTime;
            }
            set
            {
                cmdRestore.m_PSRstrData.m_strMarkTime = value;
            }
        }

        /// <summary>Represent Switch: [Restore the database before or after the restore point] (Default: $false) for [-RestoreBeforeMark]</summary>
        [Alias("beforemk")]
        [Parameter(Mandatory = false)]
        public bool RestoreBeforeMark
        {
            get
            {
                return cmdRestore.m_PSRstrData.m_bRestoreBeforeMark;
            }
            set
            {
                cmdRestore.m_PSRstrData.m_bRestoreBeforeMark = value;
            }
        }

        /// <summary>Represent Switch: [Representing whether Database should be only backup or restore the database with pre-existing MountLabel] (Default Value) true which means backup. for [-RecoverDatabase: `()Boolean] (Target/Access)</summary>
        [Parameter(Mandatory = false)]
        [Alias("recoverDb")]
        public Boolean[] RecoverDatabase
        {
            get
            {
                return cmdRestore.RecoverDatabase;
            }
            set
            {
                cmdRestore.RecoverDatabase = value;
            }
        }

        /// <summary>Represent Switch: [<b>StandByServer File Full Path</b>] (MUTUALLY EXCLUSIVE- Should not be specified with -Recover-will Automatically set to BACKUP only if -RecoverDatabase is false) for [-StandByServer].</summary>
        [Alias("standby")]
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string StandbyPath
        {
            get
            {
                return cmdRestore.StandbyPath;
            }
            set
            {
                cmdRestore.StandbyPath = value;
            }
        }
        #endregion

        #region APIContext

        /// <summary>Represent Switch: [whether to return an object of class <i>SnapManager.Pipeline.MetaData.SmOperationResult</i> or <i>SnapManager.Backup.SmBackupResult</i> or a more more specific object of class <i>SnapManager.Backup.SmSQLBackupResult</i> or <i>SnapManager.Backup.SmExchangeBackupResult</i> respectively] (Default Value) In:[false(default)|True] <i>based on whether it is a SMSQLBackup operation or a SMSQLRestore operation]</i>. for "-csresult" Switch</summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter apicontext
        {
            get
            {
                return _apicontext;
            }
            set
            {
                _apicontext = value;
            }
        }
        /// <summary>
        /// Plain public field behind apicontext; it is copied to both halves at the start of
        /// ProcessRecord, so changes after that are not seen.
        /// </summary>
        public bool _apicontext = false;
        #endregion

        #region ShareMergeTool
        /// <summary>Represent Switch: [Restore Archived Backup to Primary] (Default Value) `$false  for [-RestoreArchivedBackup: `()System.Management.Automation.SwitchParameter]</summary>
        [Alias("rstarchbkup")]
        [Parameter(Mandatory = false)]
        public SwitchParameter RestoreArchivedBackup
        {
            get
            {
                return cmdRestore.RestoreArchivedBackup;
            }
            set
            {
                cmdRestore.RestoreArchivedBackup = value;
            }
        }
        #endregion
        /// <summary>Represent Switch: [Post Merge the Replicated Logs with the Live Logs] (Default Value) `$false  for [-IgnoreRepLogs: `()System.Management.Automation.SwitchParameter]</summary>
        [Parameter(Mandatory = false)]
        [Alias("nosharelogs")]
        public SwitchParameter IgnoreRepLogs
        {
            get
            {
                return cmdRestore.IgnoreRepLogs;
            }
            set
            {
                cmdRestore.IgnoreRepLogs = value;
            }
        }

        #endregion

        #endregion

        #region utilities

        /// <summary>
        /// Flattens ServerInstance/Database into the layout handed to the backup: for each run of
        /// adjacent equal instances (case-insensitive), the instance name, then the count as a
        /// string, then that many databases. Example: instances [A, a, B] with databases [d1, d2,
        /// d3] give [A, "2", d1, d2, B, "1", d3].
        /// </summary>
        private void BuildBackupList(ref List<string> dbs)
        {
            int i = 0;
            int j = 0;
            // The outer loop resumes at j, the first index past the run, so no instance is counted
            // twice and every index is visited once.
            for (; i < this.ServerInstance.Length; i = j)
            {
                int start = i;
                for (j = i + 1; j < this.ServerInstance.Length; j++)
                {
                    // The comparison is against the previous element, not the run's first, so a
                    // run ends at the first case-insensitive mismatch.
                    if (string.Compare(this.ServerInstance[j - 1], this.ServerInstance[j], true) != 0)
                    {
                        break;
                    }
                }
                // Size of the current run, written out as text so the consumer knows how many
                // database names follow the instance.
                int num2 = j - start;
                dbs.Add(this.ServerInstance[start]);
                dbs.Add(num2.ToString());
                for (int k = start; k < j; k++)
                {
                    dbs.Add(this.Database[k]);
                }
            }
        }

        #endregion

        /// <summary>Function called when the cmdlet is instantiated [Part of System.Management.Automation.Cmdlet Interface]</summary>
        protected override void BeginProcessing()
        {
            WriteVerbose("Starting clone-database");
            WriteDebug("clone-database::BeginProcessing");
            WriteObject("Initializing [clone-database]");
            SMSQLPSAgent.SetBranding(this);
        }

        /// <summary>Function called once for every piped in object [Part of System.Management.Automation.Cmdlet Interface]</summary>
        protected override void ProcessRecord()
        {
            try
            {
                WriteDebug("clone-database::BeginProcessing-begin");

                // Both halves are handed this cmdlet before any work, presumably so they write
                // output and errors through it.
                cmdBackup.cmd = this;
                cmdRestore.cmd = this;
                cmdBackup.apicontext = this.apicontext;
                cmdRestore.apicontext = this.apicontext;
                WriteObject("Creating a cmdBackup: [processing]");

                // Local copies are taken because the helpers below rewrite the arrays by ref
                // before the results are pushed back onto the cmdlet and restore objects.
                string[] backupInstance = this.ServerInstance;
                string[] targetInstance = this.TargetServerInstance;
                try
                {
                    // Nothing is backed up unless the restore side can connect first; a failed
                    // connection ends the record with no error thrown here.
                    if (!cmdRestore.CreateConnection())
                        return;

                    // When an availability group is named, its databases replace any -Database
                    // input, and backupInstance is refilled to match them.
                    if (m_AGName != null)
                    {
                        cmdRestore.FillAGDbs(m_AGName, ref backupInstance, false);
                        // Database reads and writes through cmdRestore, so this copies the group's
                        // databases into the same store; it matters because BuildBackupList reads
                        // this.Database.
                        this.Database = cmdRestore.Database;
                    }

                    // Instances are settled before BuildBackupList runs, since that method indexes
                    // ServerInstance and Database in parallel.
                    SmSqlPsParamHelper.GetSetInputServerInstance(this, this.Database, ref backupInstance);
                    this.ServerInstance = backupInstance;

                    // The target instance is worked out from the settled source instances and
                    // databases, so it has to come after the line above.
                    SmSqlPsParamHelper.GetSetInputTargetServerInstanceClone(this, this.ServerInstance, this.Database, ref targetInstance);
                    cmdRestore.TargetServerInstance = targetInstance;

                    List<string> dbs = new List<string>();
                    this.BuildBackupList(ref dbs);
                    cmdBackup.Database = dbs.ToArray();
                    // Marks the backup as taken for a clone, so the backup object can treat it
                    // differently from a plain backup.
                    cmdBackup.m_CloneBackup = true;

                    // A failed backup ends the operation before the restore side is touched, so no
                    // clone is mounted from an incomplete backup.
                    if (!cmdBackup.Process())
                    {
                        string ers = "Backup operation completed with errors.Please check the SnapManager Reports and EventLogs for more information";
                        // ThrowTerminatingError does not return, so the return after it is never
                        // reached.
                        ThrowTerminatingError(new ErrorRecord(new Exception(ers), "[clone-database: Backup operation failed]",
                                                        ErrorCategory.InvalidOperation, this));
                        return;
                    }

                    WriteObject("Creating a cmdBackup: [completed]");

                    // An empty backup name and RestoreLastBackup of zero, set only after the
                    // backup finished, leave the restore to choose the backup, presumably the one
                    // just taken.
                    cmdRestore.Backup = string.Empty;
                    cmdRestore.RestoreLastBackup = 0;
                    // Client configuration defaults are turned off so they cannot override the
                    // fixed clone settings set below.
                    cmdRestore.m_UseClientCfgRestoreSettingsForDefault = false;
                    // The backup is mounted as new databases rather than restored over the source
                    // databases.
                    cmdRestore.m_PSRstrData.m_bMountAsNewDB = true;
                    // These fixed flags set the clone behaviour: recovery is kept, replication is
                    // kept, there is no forced overwrite, no log backup is taken before the
                    // restore, and a failed log backup does not abort.
                    cmdRestore.m_RestoreIn.bRecoverNoRestore = false;
                    cmdRestore.m_RestoreIn.bKeepReplication = true;
                    // bForceRestore is hard-set here, so the -Force parameter value held on
                    // cmdRestore.ForceRestore is separate from this flag and does not change it.
                    cmdRestore.m_RestoreIn.bForceRestore = false;
                    cmdRestore.m_RestoreIn.bNoLogBackup = true;
                    cmdRestore.m_RestoreIn.bLogBackFailAbort = false;
                    cmdRestore.m_RestoreIn.bMountDB = true;

                    // The switches kept on this cmdlet only reach the restore here; setting them
                    // has no effect before this point.
                    cmdRestore.m_RestoreIn.bChangeClonePath = this.m_bChangeClonePath;
                    cmdRestore.m_RestoreIn.bCloneResync = this.m_bCloneResync;
                    cmdRestore.m_RestoreIn.bTerminateConnection = this.m_bTerminateConnection;
                    // m_bQuickCutoff has no parameter and is always true here.
                    cmdRestore.m_RestoreIn.bQuickCutoff = this.m_bQuickCutoff;
                    // Verification of the restore is always turned off here, overriding any
                    // -VerifyDisable value the caller gave.
                    cmdRestore.VerifyDisable = true;

                    if (!cmdRestore.Process())
                    {
                        string ers = "Database Cloning operation completed with errors.Please check the SnapManager Reports and EventLogs for more information";
                        ThrowTerminatingError(new ErrorRecord(new Exception(ers), "[clone-database: Restore operation failed]",
                                                        ErrorCategory.InvalidOperation, this));
                        return;
                    }
                }
                catch (Exception ex)
                {
                    SMSQLPSAgent.WriteObject(this, ex, this.apicontext);
                    this.WriteDebug("An Error occured while executing clone-database.\nPlease check the SnapManager Reports/Windows EventLogs for more information.\nDetails: " + SMSQLErrorHandler.FormatEx(ex));
                    this.ThrowTerminatingError(new ErrorRecord(new Exception("An Unexpected Error occured while executing clone-database.\n Details: " + SMSQLErrorHandler.Format(ex)),
                                "[clone-database :: operation failed]", ErrorCategory.NotSpecified, this));
                    return;
                }
            }
            finally
            {
                WriteDebug("clone-database::BeginProcessing-end");
            }
        }

        /// <summary>Function called for cleanup once all objects have been processed [Part of System.Management.Automation.Cmdlet Interface]</summary>
        protected override void EndProcessing()
        {
            // Exceptions from the base EndProcessing are swallowed, so cleanup never fails the
            // pipeline.
            try
            {
                WriteDebug("clone-database::EndProcessing-begin");

                base.EndProcessing();
            }
            catch (Exception)
            {
            }
            finally
            {
                WriteDebug("clone-database::EndProcessing-end");
            }
        }

        /// <summary>
        /// Builds the expected backup name from the host and the lowercased backup timestamp.
        /// Generic naming uses the fixed suffix "__Recent" instead, with no timestamp or group
        /// suffix.
        /// </summary>
        public string GetBackupEx()
        {
            string BackupName = string.Empty;
            try
            {
                WriteDebug("clone-database::GetBackupEx-begin");
                // A null timestamp or host info makes this throw; the catch reports it as a
                // non-terminating error and an empty name is returned.
                string tmpCreateTime = cmdBackup.m_BkupInfo.wszTimeStamp.ToLower();
                string createTime = tmpCreateTime;
                string ManagementGroup = string.Empty;
                if (cmdBackup.GenericNaming)
                {
                    BackupName = "sqlsnap__" + cmdBackup.m_PSBkupAgent.Host + "__Recent";
                }
                else
                {
                    BackupName = "sqlsnap__" + cmdBackup.m_PSBkupAgent.Host + "_" + createTime;
                    // A null ManagementGroup throws here and follows the same path, returning an
                    // empty string.
                    if (cmdBackup.ManagementGroup.ToLower() == "daily".ToLower())
                    {
                        ManagementGroup = "__Daily";
                    }
                    else if (cmdBackup.ManagementGroup.ToLower() == "weekly".ToLower())
                    {
                        ManagementGroup = "__Weekly";
                    }
                    BackupName += ManagementGroup;
                }
                return BackupName;
            }
            catch (Exception ex)
            {
                string er = "An Error occured while determining the Backup to be used for Clone-Database operation.\nDetails:" + SMSQLErrorHandler.FormatEx(ex);
                WriteError(new ErrorRecord(new Exception(er),
                    "[clone-database: Failed to determine cmdBackup for clone-database]",
                    ErrorCategory.InvalidOperation, this));
            }
            finally
            {
                WriteDebug("clone-database::GetBackupEx-end");
            }
            return BackupName;
        }

        #region Idispose implementation
        /// <summary>
        /// Set once Dispose has run, so the provider cache is flushed at most once.
        /// </summary>
        public bool bDisposed;

        /// <summary>Function called when the cmdlet is getting disposed [Part of System.Management.Automation.Cmdlet Interface]</summary>
        public void Dispose()
        {
            try
            {
                // Flush failures are ignored; the finally block still clears both sub-commands and
                // marks the object disposed.
                if (!bDisposed)
                    SmSqlServiceFactory.FlushProviderCache();
            }
            catch (Exception)
            {
            }
            finally
            {
                // After Dispose the cmdBackup and cmdRestore references are null, so every
                // parameter property that forwards to them throws if used.
                cmdRestore = null;
                cmdBackup = null;

                bDisposed = true;
            }
        }
        #endregion

    }
}
