using System;

namespace GaldaLor.SnapManager.SMSQLServices
{
    // Enums the contracts, the clients and the service share. The parts spell one value several
    // ways; every spelling of one value is a name of that value.

    /// <summary>
    /// Retention group of a backup. The digit of a backup's time stamp is its naming type: 0
    /// (Standard), SMSQL_RETENTION_TIME_HOUR_9 or _DAY_6 for a uniquely named Daily or Weekly
    /// backup, Recent, DailySpan or WeeklySpan for a generic (Recent) name; those stay single digits.
    /// </summary>
    public enum EnumRetentionType
    {
        RETENT_NONE = 0,
        RETENT_NORMAL = RETENT_NONE,
        Standard = RETENT_NONE,
        STANDARD = RETENT_NONE,
        KEEP_STANDARD = RETENT_NONE,
        SMSQL_RETENTION_STANDARD = RETENT_NONE,
        SMSQL_RETENTION_TYPE_STANDARD = RETENT_NONE,
        SMSQL_STD_RETENTION = RETENT_NONE,
        SM_STANDARD_RETENTION = RETENT_NONE,
        eRetentionTypeStandard = RETENT_NONE,
        enumRetentionTypeStandard = RETENT_NONE,
        eRetentDefault = RETENT_NONE,
        RTT_FULL = RETENT_NONE,

        RETENT_HOURLY = 1,
        Recent = RETENT_HOURLY,
        SMSQL_RETENTION_RECENT = RETENT_HOURLY,
        SMSQL_RECENT_RETENTION = RETENT_HOURLY,
        eRetentionTypeHourly = RETENT_HOURLY,
        enumRetentionTypeHourly = RETENT_HOURLY,
        enumRetentionTypeRecent = RETENT_HOURLY,
        RTT_HOURLY = RETENT_HOURLY,

        RETENT_DAILY = 2,
        RETENT_SS_DAILY = RETENT_DAILY,
        Daily = RETENT_DAILY,
        DAILY = RETENT_DAILY,
        daily = RETENT_DAILY,
        KEEP_DAILY = RETENT_DAILY,
        SMSQL_RETENTION_DAILY = RETENT_DAILY,
        SMSQL_RETENTION_TYPE_DAILY = RETENT_DAILY,
        SMSQL_DAILY_RETENTION = RETENT_DAILY,
        SM_DAILY_RETENTION = RETENT_DAILY,
        eRetentionTypeDaily = RETENT_DAILY,
        enumRetentionTypeDaily = RETENT_DAILY,
        eRetentDaily = RETENT_DAILY,
        RTT_DAY = RETENT_DAILY,

        RETENT_WEEKLY = 3,
        RETENT_SS_WEEKLY = RETENT_WEEKLY,
        Weekly = RETENT_WEEKLY,
        WEEKLY = RETENT_WEEKLY,
        weekly = RETENT_WEEKLY,
        KEEP_WEEKLY = RETENT_WEEKLY,
        SMSQL_RETENTION_WEEKLY = RETENT_WEEKLY,
        SMSQL_RETENTION_TYPE_WEEKLY = RETENT_WEEKLY,
        SMSQL_WEEKLY_RETENTION = RETENT_WEEKLY,
        SM_WEEKLY_RETENTION = RETENT_WEEKLY,
        eRetentionTypeWeekly = RETENT_WEEKLY,
        enumRetentionTypeWeekly = RETENT_WEEKLY,
        eRetentWeekly = RETENT_WEEKLY,
        RTT_WEEKLY = RETENT_WEEKLY,

        ALL = 4,
        KEEP_ALL = ALL,
        SMSQL_RETENTION_ALL = ALL,
        SMSQL_RETENTION_TYPE_ALL = ALL,
        SM_ALL_RETENTION = ALL,
        eRetentionTypeAll = ALL,

        RETENT_UNVERIFIED = 5,

        monthly = 6,
        eRetentMonthly = monthly,

        DailySpan = RETENT_DAILY,
        WeeklySpan = RETENT_WEEKLY,

        enumRetentionTypeHalfhourly = 10,
        enumRetentionTypeOther = 11,
        unchanged = 12,
        SMSQL_ALL_LATEST = 13,
        SMSQL_NEWDAY_RETENTION = 14,
        SMSQL_NEWWEEK_RETENTION = 15,
        SMSQL_RETENTION_DAILY_BASE = 16,
        SMSQL_RETENTION_WEEKLY_BASE = 17,

        SMSQL_RETENTION_TIME_MIN_15 = 20,
        // The leading digit of a backup's time stamp: a uniquely named Daily or Weekly backup (the
        // backup list adds __Daily or __Weekly for these two), or its "Recent" kind (the delete path
        // reads 1, 2 and 3 so; the backup list reads the same digit as the other three).
        SMSQL_RETENTION_TIME_HOUR_9 = 7,
        SMSQL_RETENTION_TIME_HOUR_24 = RETENT_DAILY,
        SMSQL_RETENTION_TIME_DAY_6 = 8,
        SMSQL_RETENTION_TIME_DAY_7 = RETENT_WEEKLY,
        SMSQL_RETENTION_TIME_INFINITE = RETENT_HOURLY
    }

    /// <summary>Retention group of a backup on the archive (remote) side.</summary>
    public enum EnumRemoteRetentionType
    {
        HOURLY_RETENT_REMOTE = 0,
        HOURLY = HOURLY_RETENT_REMOTE,
        EnumRemoteRetentionType_Hourly = HOURLY_RETENT_REMOTE,

        DAILY_RETENT_REMOTE = 1,
        Daily_SM = DAILY_RETENT_REMOTE,
        EnumRemoteRetentionType_Daily = DAILY_RETENT_REMOTE,

        WEEKLY_RETENT_REMOTE = 2,
        EnumRemoteRetentionType_Weekly = WEEKLY_RETENT_REMOTE,

        MONTHLY_RETENT_REMOTE = 3,
        EnumRemoteRetentionType_Monthly = MONTHLY_RETENT_REMOTE,

        UNLIMITED_RETENT_REMOTE = 4,
        EnumRemoteRetentionType_Unlimited = UNLIMITED_RETENT_REMOTE,
        SMSQL_REMOTE_RETENTION_TYPE_INFINITY = UNLIMITED_RETENT_REMOTE,

        ALL_RETENT_REMOTE = 5,
        EnumRemoteRetentionType_All = ALL_RETENT_REMOTE,

        EnumRemoteRetentionType_SMSQLHourly = 6,
        EnumRemoteRetentionType_SMSQLDaily = 7,
        EnumRemoteRetentionType_SMSQLWeekly = 8,
        EnumRemoteRetentionType_SMSQLMonthly = 9,

        TRANSACTIONLOG = 10,
        SMSQL_DEL_REMOTE_FROM_ARCHIVE = 11
    }

    /// <summary>The operation a run command, a check or a setting is for.</summary>
    public enum EnumOp
    {
        BACKUP = 0,
        ENUMOP_BACKUP = BACKUP,
        SM_OP_BACKUP = BACKUP,
        ENUM_BACKUPALL = BACKUP,

        VERIFY = 1,
        OP_VERIFY = VERIFY,
        enumOpOnVerify = VERIFY,
        ENUM_VERIFYALL = VERIFY,

        RESTORE = 2,
        Restore = RESTORE,
        OP_RESTORE = RESTORE,
        ENUM_RESTOREALL = RESTORE,

        CLONE = 3,
        Clone = CLONE,
        ENUM_CLONEALL = CLONE,

        CLONE_DATABASE = 4,
        ClonerSqlRestore = 5,
        ImportCloneSrcDBs = 6,
        ENUMOP_BCKONLYDST = 7
    }

    /// <summary>What kind of disk a database's files are on.</summary>
    public enum EnumLunType
    {
        LUN = 0,
        eLunType_LUN = LUN,
        LSU_STANDARD = LUN,

        VLD = 1,
        eLunType_VLD = VLD,
        VDISK = VLD,
        LSU_VIRTUAL_DISK = VLD,
        VirtualMappedLun = VLD,

        VMDK = 2,
        eLunType_VMDK = VMDK,
        LSU_VMDK = VMDK,

        SMB = 3,
        eLunType_SMB_Share = SMB,
        LSU_SMB_SHARE = SMB,
        LUN_TYPE_SMB = SMB,
        SMBShare = SMB,
        LocationType_SMBDirect = SMB,

        iSCSI = 4,
        FC_FILE_LUN_TYPE = 5,
        NotMappedLun = 6,
        SMVDSK_LUNTYPE_MSDTC = 7
    }

    /// <summary>What the clone wizard clones, or which clone operation runs.</summary>
    public enum EnumCloneType
    {
        E_NULL = 0,
        CloneBkSetDB = 1,
        CloneProdDB = 2,
        CloneOfClonedDB = 3,
        ClonedDB = 4,
        CloneFrmActBk = 5,
        FullVolCloneOfSnapMirrorDest = 6,
        CloneDatabase = 7,
        DeleteClone = 8,
        SplitClonedDB = 9
    }

    /// <summary>Which transaction logs a backup copies to the share.</summary>
    public enum EnumBackupToShareType
    {
        NO_TLOG_TO_SHARE = 0,
        NOTHING_TOSHARE = NO_TLOG_TO_SHARE,
        ALL_DB_TLOG_TO_SHARE = 1,
        COPYLOG_TOSHARE = ALL_DB_TLOG_TO_SHARE,
        AG_DB_TLOG_TO_SHARE = 2,
        COPYLOG_TOSHARE_AGONLY = AG_DB_TLOG_TO_SHARE,
        FG_DB_TLOG_TO_SHARE = 3,
        LOG_TOSHARE_ONLY = 4,
        STARTUPOPTION = 5,
        MSSQLSERVER_BACKUP_SHARE = 6,
        DB_SHARE_TYPE_TLOG_FOLDER_TSNAP = 7,
        BackupStreamsPerDriveForEachNamedInstance = 8
    }

    /// <summary>Result of the DBCC integrity check of a backup.</summary>
    public enum EnumDBCCResult
    {
        DBCC_INIT = 0,
        EDBCCNotSelected = DBCC_INIT,

        DBCC_CHK_OK = 1,
        SUCCESS = DBCC_CHK_OK,
        E_DBCC_SUCCESS = DBCC_CHK_OK,
        DBCC_CHECKED = DBCC_CHK_OK,

        DBCC_CHK_FAIL = 2,
        FAILURE = DBCC_CHK_FAIL,
        E_DBCC_FAIL = DBCC_CHK_FAIL,
        DBCC_FAILED = DBCC_CHK_FAIL,

        DBCC_PHY_OK = 3,
        PHYSICALONLYSUCCESS = DBCC_PHY_OK,

        DBCC_PHY_FAIL = 4,
        PHYSICALONLYFAILURE = DBCC_PHY_FAIL,

        EDBCCCannotDoOnInvalid = 5,
        DBCC_BACKUP_CONSISTENT = 6,
        SM_DBCC_RUN_BY_BACKUP = 7,
        SM_DBCC_RUN_BY_BACKUP_SKIPPED_INDEXES = 8
    }

    /// <summary>Access mode flags of a database.</summary>
    [Flags]
    public enum EnumDbAccess
    {
        DbAccessRead = 0x1,
        Readable = DbAccessRead,
        DB_ACCESS_READWRITE = 0x3,
        eDbAccess_emergency_mode = 0x100,
        eDbAccess_readonly_mode = 0x1000
    }

    /// <summary>Status flags of a database (the SQL layer's DATABASE_* and ENUM_DBSTATUS_* names).</summary>
    [Flags]
    public enum EnumDbStatus
    {
        eDbStatus_Unknown = 0,
        DATABASE_ONLINE = 0x1,
        ENUM_DBSTATUS_ONLINE = DATABASE_ONLINE,
        DATABASE_RESTORING = 0x2,
        ENUM_DBSTATUS_RESTORING = DATABASE_RESTORING,
        eDbStatus_restoring = DATABASE_RESTORING,
        DATABASE_RECOVERY_PENDING = 0x4,
        ENUM_DBSTATUS_RECOVERY_PENDING = DATABASE_RECOVERY_PENDING,
        eDbStatus_recoveryPending = DATABASE_RECOVERY_PENDING,
        DATABASE_RECOVERING = 0x8,
        ENUM_DBSTATUS_RECOVERING = DATABASE_RECOVERING,
        eDbStatus_recovering = DATABASE_RECOVERING,
        DATABASE_SUSPECT = 0x10,
        ENUM_DBSTATUS_SUSPECT = DATABASE_SUSPECT,
        eDbStatus_suspect = DATABASE_SUSPECT,
        DATABASE_OFFLINE = 0x20,
        ENUM_DBSTATUS_OFFLINE = DATABASE_OFFLINE,
        eDbStatus_offline = DATABASE_OFFLINE,
        DATABASE_STANDBY = 0x40,
        ENUM_DBSTATUS_STANDBY = DATABASE_STANDBY,
        eDbStatus_standby = DATABASE_STANDBY,
        DATABASE_SHUTDOWN = 0x80,
        ENUM_DBSTATUS_SHUTDOWN = DATABASE_SHUTDOWN,
        eDbStatus_shutdown = DATABASE_SHUTDOWN,
        DATABASE_EMERGENCY_MODE = 0x100,
        ENUM_DBSTATUS_EMERGENCY = DATABASE_EMERGENCY_MODE,
        ENUM_DBSTATUS_AUTOCLOSED = 0x200,
        ENUM_DBSTATUS_INACCESSIBLE = 0x400,
        DATABASE_NATIVE_SQL_SNAPSHOT = 0x800,
        DATABASE_READ_ONLY = 0x1000,
        eDbStatus_IsSnapShot_Or_IsReadOnly = DATABASE_NATIVE_SQL_SNAPSHOT | DATABASE_READ_ONLY
    }

    /// <summary>DBCC options flags.</summary>
    [Flags]
    public enum EnumDbccOption : uint
    {
        eNotUsed = 0,
        NO_INDEX = 0x1,
        ERR_ALL = 0x2,
        NO_INFO = 0x4,
        TAB_LOCK = 0x8,
        PHY_ONLY = 0x10,
        ATTACH_DB = 0x20,
        eLeaveDbAttached = ATTACH_DB
    }

    /// <summary>Which log backups a restore fetches.</summary>
    public enum EnumFetchLogbackups
    {
        ALL = 0,
        SM_FETCH_LOGBACKUPS_ALL = ALL,
        ENABLE_LOG_BKUPS = ALL,

        NOLOGS = 1,
        NOLOGBACKUPS = NOLOGS,
        FETCH_NO_LOGS = NOLOGS,
        LOG_BKUPS_OFF = NOLOGS,
        SM_DONT_FETCH_LOGBACKUPS = NOLOGS,
        EFetchOFFLogBackups = NOLOGS,

        NOREPLICATION = 2,
        SM_FETCH_LOGBACKUPS_FOR_PRIMARY = NOREPLICATION
    }

    /// <summary>Whether a backup has a SnapMirror copy.</summary>
    public enum EnumHasSnapMirror
    {
        no = 0,
        unknown = 1
    }

    /// <summary>SnapMirror role of a database's volumes.</summary>
    public enum EnumSnapMirrorStatus
    {
        SMSQL_SNAPMIRROR_NONE = 0,
        SMDB_MIRROR_STATUS_NONSNAPMIRRORED = SMSQL_SNAPMIRROR_NONE,
        SMSQL_SNAPMIRROR_PRIMARY = 1
    }

    /// <summary>What a failed run command does to the operation (a mask).</summary>
    [Flags]
    public enum EnumHandleCmdError
    {
        NONE = 0,
        HANDLE_CMD_ERROR_NONE = NONE,
        SMSQL_HANDLE_CMD_ERROR_NONE = NONE,
        SMSQL_RUN_CMD_NO_ACTION = NONE,
        ContinueOnError = 0x1,
        SMSQL_USE_RUN_IGNORE_ERROR_PRE_DEFAULT = ContinueOnError,
        SMSQL_USE_RUN_IGNORE_ERROR_POST_DEFAULT = ContinueOnError
    }

    /// <summary>Kind of storage system.</summary>
    public enum EnumFilerType
    {
        // The value a field holds before anything sets it; the serializer needs it named.
        None = 0
    }

    /// <summary>Sections of a configuration control file (flags).</summary>
    [Flags]
    public enum CONTROL_FILE_SECTION
    {
        NONE = 0,
        NULL = NONE,
        CF_SEC_NONE = NONE,

        STORAGE = 0x1,
        STORAGE_LAYOUT = STORAGE,

        NOTIFICATION = 0x2,
        NOTIFY_LOG_ASUP = NOTIFICATION,
        CF_SEC_NOTIFY = NOTIFICATION,

        VERIFICATION = 0x4,
        CF_SEC_VS_SETTINGS = VERIFICATION,

        REPORT = 0x8,
        REPORT_FOLDER = REPORT,
        CF_SEC_GENERAL_SETTINGS = REPORT,

        BACKUP = 0x10,
        CF_SEC_BKUP_SETTINGS = BACKUP,

        SCHEDULEDJOB = 0x20,
        SCHEDULED_JOBS = SCHEDULEDJOB,
        CF_SEC_SDJ_SETTINGS = SCHEDULEDJOB,

        CLONEJOB = 0x40,
        CLONE_SCHED_JOBS = CLONEJOB,
        CF_SEC_SDJ_TASKS = CLONEJOB,

        SNAPMIRROR = 0x80,
        SNAPMIRROR_VOL = SNAPMIRROR,
        CF_SEC_VS_FOR_WIZARD = SNAPMIRROR,
        CONTROL_SECTION_SNAPMIRROR_DEST = SNAPMIRROR,
        CFS_CONFIG = SNAPMIRROR,

        RUNCOMMAND = 0x100,
        RUN_AFTER_BACKUP = RUNCOMMAND,
        CF_SEC_RUN_CMD_SETTINGS = RUNCOMMAND,

        MONITORING = 0x200,
        MONITOR = MONITORING,
        CF_SEC_MONITORING = MONITORING,

        ALL = 0x3FF,
        ALLSECTIONS = ALL,
        CF_SEC_ALL = ALL
    }

    /// <summary>How often a SQL Server Agent job schedule runs.</summary>
    public enum FrequencyTypes
    {
        eOOnce = 0,
        eODaily = 1,
        eOWeekly = 2,
        eOMonthly = 3,
        eOMonthlyRelative = 4,
        eOAutomatic = 5,
        eOOnIdle = 6
    }

    /// <summary>The unit of a schedule's repeat within a day.</summary>
    public enum FrequencySubDayTypes
    {
        eOOnce = 0,
        eOMinute = 1,
        eOHour = 2
    }

    /// <summary>Which week of the month a monthly-relative schedule runs in.</summary>
    public enum FrequencyRelativeIntervals
    {
        eOFirst = 0,
        eOSecond = 1,
        eOThrid = 2,
        eOFourth = 3,
        eOLast = 4
    }
}
