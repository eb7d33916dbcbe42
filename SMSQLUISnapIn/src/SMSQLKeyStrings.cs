/*
 * Holds the shared strings and numbers the snap-in uses for registry key paths and value names,
 * file names and extensions, tree node type tags, command variables, report folders, retention
 * labels, and task step IDs with their progress texts. Most members are public static fields
 * rather than constants, so any code can reassign them. Within this class, SetIBMBrand does so:
 * SetBranding reads the company attribute of the executing assembly and, when it matches the
 * alternate brand, calls SetIBMBrand to rewrite the three registry root paths, then picks the
 * matching icon. SetBranding should therefore run before anything reads or copies those paths or
 * AppIcon, because values copied earlier keep the old text. Its finally block falls back to the
 * default icon when none was chosen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// The class is static, so it cannot be instantiated. Its fields live for the whole application
    /// domain and are shared by every caller.
    /// </summary>
    public static class SMSQLKeyStrings
    {
        /// <summary>
        /// Stays null until SetBranding runs, so code that reads it earlier gets null. Afterwards
        /// it holds a 32 by 32 icon from the resource class: the alternate one when the company
        /// attribute matches, the default one otherwise.
        /// </summary>
        public static Icon AppIcon = null;
        public static int SMSQL_VERSION_CURRENT = 7;
        public static string REG_FILE = "SMSQL_Servers.xml";
        /// <summary>
        /// This is a verbatim string, so the backslash is one literal character and the value is
        /// six characters long.
        /// </summary>
        public static string URI_FORMAT = @"file:\";
        public static string REGKEY_NTAUTH = "ServerNTAuth";
        /// <summary>
        /// Relative subkey path with no hive; the caller picks the hive when it opens the key.
        /// Unlike CLIENT_KEY, SERVER_KEY and SMSQL_KEY, SetIBMBrand leaves it unchanged.
        /// </summary>
        public static string SMSERVICE_KEY = @"SYSTEM\CurrentControlSet\Services\SnapManagerService\Settings";
        public static string SMSERVICE_ENABLE_FSR_MONITORING = "EnableFsrMonitoring";
        public static string CLIENT_WARN_SNAPSHOT_AUTODELETE_LAST_TIME = "WarnSnapshotAutoDeleteLastTime";
        public static string CLIENT_WARN_SNAPSHOT_AUTODELETE_IN_HOURS = "WarnSnapshotAutoDeleteInHours";
        public static string SNAPINFO_PREFIX_DBDIR = "DB__";
        public static string SNAPINFO_PREFIX_FGDIR = "FG__";
        public static string SNAPINFO_LOG_BACKUP_DIR = "LogBackup";
        public static string SNAPINFO_DB_BACKUP_DIR = "StreamFullBackup";
        public static string SERVER_REPORT_FOLDER_SHARE = "SMSQLReportFolder";
        public static string SMSQL_SHARE_REMRAK = "*Created by SnapManager for SQL Server*";
        /// <summary>
        /// Also used as the caption of the warning box that SetBranding shows when branding fails
        /// and bMsg is true.
        /// </summary>
        public static string SMSQL_APP_NAME = "SnapManager for SQL Server";
        /// <summary>
        /// The AppID of the SnapManager service's COM server: HKCR\APPID\{this}\RunAs names its
        /// Run As account.
        /// </summary>
        public static string SMSQLSVRV_APP_GUID = "{E529E48A-37E9-4F4F-9B13-E079A03477A8}";
        public static int TOT_DEL_TYPE = 3;
        public static int UI_MAX_SQLINSTANCE = 16;
        /// <summary>
        /// These type tags are all lower case. An ordinary string comparison against them is
        /// case-sensitive, so "Host" would not equal HOST unless the caller lowers the text or
        /// ignores case.
        /// </summary>
        public static string HOST = "host";
        public static string FILER = "filer";
        public static string DEFAULTPOLICY = "defaultpolicy";
        public static string VOLUME = "volume";
        public static string LUN_FSR = "lun";
        public static int SQL_AGENT_CMD_LENGTH_MAX = 7999;
        /// <summary>
        /// Extensions include their leading dot, so they can be appended straight to a base name.
        /// For example, METADATA_FILE_PREFIX + "db1" + METADATA_FILE_EXTENSION gives
        /// "Backup__db1.dmp", and UNDO_FILE_PREFIX + "db1" + UNDO_FILE_EXTENSION gives
        /// "UNDO_db1.dat".
        /// </summary>
        public static string METADATA_FILE_EXTENSION = ".dmp";
        public static string METADATA_FILE_PREFIX = "Backup__";
        public static string LOGBACKUP_FILE_EXTENSION = ".TRB";
        public static string DBBACKUP_FILE_EXTENSION = ".FBK";
        public static string UNDO_FILE_EXTENSION = ".dat";
        public static string UNDO_FILE_PREFIX = "UNDO_";
        public static string SMSQLVAR_SQL_SNAPSHOT = "$SqlSnapshot";
        public static string SMSQLVAR_INFO_SNAPSHOT = "$InfoSnapshot";
        public static string SMSQLVAR_SNAPINFO_NAME = "$SnapInfoName";
        public static string SMSQLVAR_SNAPINFO_PATH = "$SnapInfoPath";
        public static string SMSQLVAR_LOGBACKUP_FILE = "$LogBackupFile";
        public static string SMSQLVAR_TARGET_DB = "$TargetDatabase";
        public static string SMSQLVAR_TARGET_SQLSRVINST = "$TargetServerInstance";
        public static string SMSQLVAR_STANDBY_FILE = "$StandbyFile";
        /// <summary>
        /// "$TargetDatabase" is a leading part of "$TargetDatabaseFile". A plain text replacement
        /// that substitutes the shorter name first would turn "$TargetDatabaseFile" into the
        /// database value followed by "File", so the longer name has to be replaced before the
        /// shorter one.
        /// </summary>
        public static string SMSQLVAR_TARGET_DB_PATH = "$TargetDatabaseFile";
        public static string SMSQLVAR_DB = "$Database";
        public static string SMSQLVAR_SQLSRVINST = "$ServerInstance";
        public static string SMSQLVAR_OPSTATUS = "$OperationStatus";
        public static string SMSQLVAR_PRECMDSTATUS = "$PreCommandStatus";
        public static string SERVER_SMSQL_CMD_HOST = "RunCmdHost";
        /// <summary>
        /// SetIBMBrand rewrites this value. Read it only after SetBranding has run, because a copy
        /// taken earlier keeps this default path.
        /// </summary>
        public static string CLIENT_KEY = @"SOFTWARE\ObdaLin\SnapManager for SQL Server\Client";
        public static string SERVER_KEY = @"SOFTWARE\ObdaLin\SnapManager for SQL Server\Server";
        /// <summary>
        /// Holds the same value name as CLIENT_KEY_SCHEDEXE_PATH, so both fields refer to one
        /// registry value name.
        /// </summary>
        public static string SMSQL_INSTALL_PATH = "SchedCliExePath";
        /// <summary>
        /// SERVER_KEY and CLIENT_KEY are this path plus a Server or Client subkey. SetIBMBrand
        /// keeps that relation by rewriting all three together.
        /// </summary>
        public static string SMSQL_KEY = @"SOFTWARE\ObdaLin\SnapManager for SQL Server";
        /// <summary>
        /// Carries a trailing NUL character appended from char.MinValue, so it does not compare
        /// equal to GALDALOR; compare against the form the value is actually stored in.
        /// </summary>
        public static string COMPANYNAME = "GaldaLor, Inc." + char.MinValue.ToString();
        public static string WEB_PAGE = "http://www.vendor.example";
        public static string NOW_WEB_PAGE = "http://support.vendor.example.";
        public static string MAINFRAME_SD_ERR = "http://support.vendor.example/knowledge/docs/guides/snapmanager_snapdrive_compatibility";
        public static string PRODUCT_VERSION = "ProductVersion";
        public static string CLIENT_KEY_MOUNT_SERVER = "MountSQLServer";
        public static string CLIENT_KEY_MOUNTSERVER_NTAUTH = "MountServerNTAuth";
        public static string CLIENT_KEY_MOUNTSERVER_LOGIN = "MountServerLogin";
        public static string CLIENT_KEY_IGNORE_VERIFYSERVER = "IgnoreVerifyServer";
        public static string CLIENT_NOWARN_PARTIAL_MIRROR = "NoWarnOnPartialSnapMirror";
        public static string CLIENT_NOWARN_SELECT_INSTANCE = "NoWarnOnSelectInstance";
        public static string CLIENT_KEY_SCHEDEXE_PATH = "SchedCliExePath";
        public static string SMSQL_MOUNTPOINT_DEFAULT_ROOTDIR = "SnapMgrMountPoint";
        public static string CLIENT_KEY_BACKUP_LOG_TRUNCATE = "TruncateLog";
        public static string CLIENT_KEY_BACKUP_LOG_SNAPSHOTSIF = "SnapshotSIFAfterLogBackup";
        public static string CLIENT_KEY_BACKUP_LOG_DELSIFSNAPSHOT = "DeleteSnapshotSIF";
        public static string CLIENT_KEY_BACKUP_LOG_DETAINSIFSNAPSHOT = "DetainSnapshotSIF";
        public static string CLIENT_KEY_BACKUP_DBCCLIVE_BEFORE = "DBCCLiveBeforeBackup";
        public static string CLIENT_KEY_BACKUP_DBCCLIVE_AFTER = "DBCCLiveAfterBackup";
        public static string CLIENT_KEY_BACKUP_USERECENT = "UseRecent";
        public static string CLIENT_KEY_BACKUP_USERECENT_ADV = "UseRecentAdvanced";
        public static string CLIENT_DELSNAP_KEEPNUM_KEY = "KeepLastNSnapshot";
        public static string CLIENT_DELSNAP_KEEPOLDER_KEY = "KeepLastNSnapshotOlder";
        public static string CLIENT_DELLOGSNAP_KEEPNUM_KEY = "KeepLastNSnapshotLogs";
        public static string CLIENT_DELLOGSNAP_KEEPOLDER_KEY = "KeepLastNSnapshotLogsOlder";
        public static string CLIENT_DELSNAP_KEEPNUM_UTM_KEY = "KeepLastNSnapshotUtm";
        public static string CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY = "KeepLastNSnapshotOlderDayUtm";
        public static string CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY = "KeepLastNSnapshotOptUtm";
        public static string CLIENT_DELETE_BACKUPS_OPTION = "KeepLastNSnapshotOpt";
        public static string CLIENT_DELETE_LOG_BACKUPS_OPTION = "KeepLastNSnapshotLogOpt";
        public static string CLIENT_COPY_ONLY_BACKUP_OPTION = "CopyOnlyBackup";
        public static string CLIENT_COPY_TLOG_TO_SHARE_OPTION = "CopyTLogsToShare";
        public static string CLIENT_DBCCONLY_NUM_KEY = "VerifyLastNSnapshot";
        public static string CLIENT_KEY_DBCC_NOINDEX = "DBCCNoIndex";
        public static string CLIENT_KEY_DBCC_ALLERRMSG = "DBCCAllErrMsg";
        public static string CLIENT_KEY_DBCC_NOINFOMSG = "DBCCNoInfoMsg";
        public static string CLIENT_KEY_DBCC_TABLOCK = "DBCCTabLock";
        public static string CLIENT_KEY_DBCC_PHYONLY = "DBCCPhysicalOnly";
        public static string CLIENT_KEY_DBCC_ATTACHDB = "DBCCAttachDB";
        public static string CLIENT_KEY_RESTORE_RECOVER_NORESTORE = "RecoverWithoutRestore";
        public static string CLIENT_KEY_RESTORE_KEEP_REPLICATION = "RestoreKeepReplication";
        public static string CLIENT_KEY_RESTORE_FORCE_REPLACE = "RestoreEvenOnline";
        public static string CLIENT_KEY_RESTORE_NOT_LOGBACKUP = "NotLogBackupBeforeRestore";
        public static string CLIENT_KEY_RESTORE_LOGBACKUP_FAILABORT = "LogBackupFailAbortRestore";
        public static string CLIENT_REPORT_FOLDER_BACKUP = @"\Backup";
        public static string CLIENT_REPORT_FOLDER_RESTORE = @"\Restore";
        public static string CLIENT_REPORT_FOLDER_CONFIG = @"\Config";
        /// <summary>
        /// Unlike the three folder names above, this one has no leading backslash and contains
        /// spaces, so a separator must be added when it is joined to a base path.
        /// </summary>
        public static string CLIENT_REPORT_FOLDER_DELSHOT = "Delete Backup Set";
        public static string CLIENT_REPORT_EXT = ".txt";
        public static string ONDEMANDLOADPLACEHOLDER = "unloadedcontainer";
        public static string INSTANCE = "instance";
        public static string DATABASE = "database";
        public static string MULTIVOLDATABASE = "multivoldatabase";
        public static string BADMULTIVOLDATABASE = "badmultivoldatabase";
        public static string SNAPSHOTDATABASE = "snapshotdatabase";
        public static string ENABLEDSNAPSHOTDATABASE = "enabledsnapshotdatabase";
        public static string LOCALDATABASE = "localdatabase";
        public static string FILEGROUP = "filegroup";
        public static string LOGFILE = "logfile";
        public static string DBFILE = "file";
        public static string ROOT = "root";
        public static string BACKUPSET = "backupset";
        public static string STREAM_BASED_BACKUPSET = "stream_based_backupset";
        /// <summary>
        /// These three tags mix upper and lower case, unlike the other node type tags, so a
        /// case-sensitive match needs the exact casing shown.
        /// </summary>
        public static string BACKUPSET_DBCC_CHK_OK = "backupset_DBCC_CHK_OK";
        public static string BACKUPSET_DBCC_CHK_FAIL = "backupset_DBCC_CHK_FAIL";
        public static string BACKUPSET_DBCC_PHY_OK = "backupset_DBCC_PHY_OK";
        public static string VDISK = "vdisk";
        public static string BADDATABASE = "baddatabase";
        public static string BADFILEGROUP = "badfilegroup";
        public static string BADLOGFILE = "badlogfile";
        public static string BADDBFILE = "badfile";
        /// <summary>
        /// Each suffix begins with two underscores, the same separator used in SIF_PREFIX_SNAPSHOT
        /// and SIF_TAILFIX_RECENTSHOT and in the SnapInfo directory prefixes.
        /// </summary>
        public static string TEXT_RETENT_SS_DAILY = "__Daily";
        public static string TEXT_RETENT_SS_WEEKLY = "__Weekly";
        public static string TEXT_RETENT_SS_MONTHLY = "__Monthly";
        /// <summary>
        /// Equals the number of retention suffixes declared just above: __Daily, __Weekly and
        /// __Monthly.
        /// </summary>
        public static int TOT_RETENT = 3;
        public static int LENGTH_TIMESTAMP = 19;
        public static string SIF_PREFIX_SNAPSHOT = "sqlsnap__";
        public static string SIF_TAILFIX_RECENTSHOT = "__recent";
        public static string RETENT_TEXT_STANDARD = "Standard";
        public static string RETENT_TEXT_DAILY = "Daily";
        public static string RETENT_TEXT_WEEKLY = "Weekly";
        public static string RETENT_TEXT_ALL = "All";
        /// <summary>
        /// These fields are readonly, unlike most members here, so no code can reassign them once
        /// the static initializer has run. The angle brackets are part of the displayed text.
        /// </summary>
        public static readonly string ORIGINALVALUE_SRV = "<Original server>";
        public static readonly string ORIGINALVALUE_DB = "<Original database>";
        public static readonly string ORIGINALVALUE_PIT = "<Most recent backup time>";
        public static readonly string ORIGINALVALUE_PIT_SHORT = "Most recent";
        /// <summary>
        /// Initialized from ORIGINALVALUE_SRV, which is declared above it. Static field
        /// initializers run in text order, so moving this line above that field would leave this
        /// value null.
        /// </summary>
        public static readonly string SERVER_ORIGNAME_BYVDISK = ORIGINALVALUE_SRV;
        public static readonly string ORIGINALVALUE_NOLOG = "No log backups";
        public static readonly string ORIGINALVALUE_RUNCMD = "<No pre-post command(s) selected>";
        public static int MULTIDB_PERDISK_ID_STREAM = 9999;
        public static int SMSQL_MAX_PATH = 1024;
        /// <summary>
        /// Matches the classic Windows path length limit of 260 characters.
        /// </summary>
        public static int MAX_PATH = 260;
        public static int FILER_MAX_SNAPSHOT = 256;

        // Branding customization
        public static string GALDALOR = "GaldaLor, Inc.";
        /// <summary>
        /// SetBranding compares this text with the assembly's company attribute after lowering both
        /// sides, so the attribute matches in any casing.
        /// </summary>
        public static string IBM = "IBM Corporation";
        /// <summary>
        /// Starts true. Within this class only SetIBMBrand changes it, setting it to false, and
        /// nothing here sets it back, so after a switch it stays false for the rest of the process.
        /// </summary>
        public static bool GaldaLorBrand = true;
        /// <summary>
        /// Points the three registry root paths at the alternate vendor folder and clears the brand
        /// flag. It does not touch AppIcon, COMPANYNAME or SMSERVICE_KEY, and calling it twice has
        /// the same effect as calling it once.
        /// </summary>
        public static void SetIBMBrand()
        {
            // Change keys to IBM
            SERVER_KEY = @"SOFTWARE\IBM\SnapManager for SQL Server\Server";
            CLIENT_KEY = @"SOFTWARE\IBM\SnapManager for SQL Server\Client";
            SMSQL_KEY = @"SOFTWARE\IBM\SnapManager for SQL Server";

            //Set the variable.
            GaldaLorBrand = false;
        }
        /// <summary>
        /// Reads the company of the executing assembly and applies the alternate brand when it
        /// matches. bMsg only controls whether a failure shows a warning box. In either case the
        /// exception is caught and not rethrown, and the finally block supplies the default icon if
        /// none was chosen.
        /// </summary>
        public static void SetBranding(bool bMsg)
        {
            try
            {
                // Indexing [0] throws IndexOutOfRangeException when the assembly carries no
                // company attribute. That exception lands in the catch below, so such a build is
                // handled as a failure and ends with the default icon. GetExecutingAssembly
                // returns the assembly that contains this class, not necessarily the one that
                // started the process.
                string sCompany = ((AssemblyCompanyAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false)[0]).Company;
                // Lowering both sides makes the match ignore case, so a company attribute written
                // in capitals still matches. A null Company value throws NullReferenceException
                // here, and that also goes to the catch.
                if (sCompany.ToLower() == IBM.ToLower())
                {
                    // Runs before the icon is loaded. If loading the icon throws, the registry
                    // paths are already switched, and the finally block fills AppIcon with the
                    // default icon.
                    SetIBMBrand();
                    // The Icon(Icon, Size) constructor looks for the version of the resource icon
                    // closest to 32 by 32 pixels.
                    AppIcon = new Icon(SMSQLResource.IBM, new Size(32, 32));
                }
            }
            catch (Exception e)
            {
                // Shows the exception message and stack trace only when bMsg is true; otherwise
                // the failure passes without notice.
                if (bMsg == true)
                    MessageBox.Show("An error occurred during setting up the branding information." +
         "The installtion may be corrupt.\nYou may want to reinstall SnapManager for SQL Server" +
         "\nDetails : " + e.Message + "\nStack Trace : " + e.StackTrace,
         SMSQLKeyStrings.SMSQL_APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The finally block still runs after this return, so AppIcon is set before control
                // leaves the method.
                return;
            }
            finally
            {
                // Fills AppIcon only when nothing has set it. That covers a non-matching company,
                // any failure above, and a throw while loading the alternate icon. An icon set by
                // an earlier call is kept.
                if (AppIcon == null)
                    //We are going to be GaldaLor for all failures
                    AppIcon = new Icon(SMSQLResource.GaldaLor, new Size(32, 32));
            }
        }

        // Task definitions

        // parent tasks
        public const uint TASK_TYPE_BACKUP = 1;
        /// <summary>
        /// The parent task types are const, so their values are copied into calling code at compile
        /// time, and changing one means rebuilding every assembly that uses it. The sub-task IDs
        /// below are static fields and are read at run time.
        /// </summary>
        public const uint TASK_TYPE_RESTORE = 2;
        public const uint TASK_TYPE_CONFIG = 3;
        public const uint TASK_TYPE_DELSHOT = 4;
        public const uint TASK_TYPE_CLONEDB = 5;
        public const uint TASK_TYPE_CLONEDB_BKSET = 6;
        public const uint TASK_TYPE_DELETE_CLONE = 7;
        public const uint TASK_TYPE_CLONE_REPLICA = 8;
        public const uint TASK_TYPE_RESEED = 9;
        public const uint TASK_TYPE_SPLIT_CLONE = 10;

	// sub-tasks
        // Split Clone tasks
        public static int TASKID_SPLITCLONE_START = 501;
        /// <summary>
        /// Sub-task IDs fall in a range per operation: split clone 501 to 503, delete clone 400 to
        /// 403, and backup 100 to 120. Restore runs 201 to 221 with no field here for 208 or 209,
        /// and config runs 301 to 304 plus its start ID.
        /// </summary>
        public static int TASKID_SPLITCLONE_SPLIT = 502;
        public static int TASKID_SPLITCLONE_DONE = 503;

        /// <summary>
        /// Each progress text pairs by name with the TASKID_ field of the same suffix above. The
        /// names are the only link between them, so adding a step means adding both fields.
        /// </summary>
        public static string TASK_SPLITCLONE_START = "Starting SnapManager Split Clone operation";
        public static string TASK_SPLITCLONE_SPLIT = "Splitting cloned databases";
        public static string TASK_SPLITCLONE_DONE = "Completing SnapManager Split Clone";
       
        // Delete Clone tasks
        public static int TASKID_DELETECLONE_START = 400;
        public static int TASKID_DELETECLONE_DELETE = 401;
        public static int TASKID_DELETECLONE_CLEANUP = 402;
        public static int TASKID_DELETECLONE_DONE = 403;

        public static string TASK_DELETECLONE_START = "Starting SnapManager Delete Clone operation";
        public static string TASK_DELETECLONE_DELETE = "Deleting cloned databases";
        public static string TASK_DELETECLONE_CLEANUP = "Cleanup of resources";
        public static string TASK_DELETECLONE_DONE = "Completing SnapManager Delete Clone";
       // Backup tasks
        public static int TASKID_BACKUP_START_BACKUP = 100;
        public static int TASKID_BACKUP_CHECK_LICENSE = 101;
        public static int TASKID_BACKUP_RENAME_OLDFOLDER = 102;
        public static int TASKID_BACKUP_RENAME_OLDSNAPSHOT = 103;
        public static int TASKID_BACKUP_CREATE_SNAPINFO = 104;
        public static int TASKID_BACKUP_START_VDI = 105;
        public static int TASKID_BACKUP_DATABASE_HEADER = 106;
        public static int TASKID_BACKUP_SNAPSHOT_DB = 107;
        public static int TASKID_BACKUP_BKUP_LOGS = 108;
        public static int TASKID_BACKUP_SNAPSHOT_LOGSNAPINFO = 109;
        public static int TASKID_BACKUP_VERIFY_DBS = 110;
        public static int TASKID_BACKUP_DELETE_OLDBACKUP = 111;
        public static int TASKID_BACKUP_DELETE_LOGSNAPINFO = 112;
        public static int TASKID_BACKUP_VERIFY_LOGS = 113;
        public static int TASKID_BACKUP_DBCC_MOUNT_DB = 114;
        public static int TASKID_BACKUP_DBCC_ATTACH_DB = 115;
        public static int TASKID_BACKUP_DBCC_DETACH_DB = 116;
        public static int TASKID_BACKUP_DBCC_DISMOUNT_DB = 117;
        public static int TASKID_BACKUP_DONE = 118;
        public static int TASKID_BACKUP_DONE_FAILSNAPINFO = 119;
        public static int TASKID_BACKUP_SUBJOB_START = 120;

        public static string TASK_BACKUP_START_BACKUP = "Starting SnapManager backup";
        public static string TASK_BACKUP_CHECK_LICENSE = "Checking SnapManager license";
        public static string TASK_BACKUP_RENAME_OLDFOLDER = "Renaming most recent snapinfo directory before new backup";
        public static string TASK_BACKUP_RENAME_OLDSNAPSHOT = "Renaming previously most recent snapshot before new backup";
        public static string TASK_BACKUP_CREATE_SNAPINFO = "Creating new most recent snapinfo directory";
        public static string TASK_BACKUP_START_VDI = "Starting online backup process";
        public static string TASK_BACKUP_DATABASE_HEADER = "Backing up database files";
        public static string TASK_BACKUP_SNAPSHOT_DB = "Snapshot databases";
        public static string TASK_BACKUP_BKUP_LOGS = "Backing up transaction logs";
        public static string TASK_BACKUP_SNAPSHOT_LOGSNAPINFO = "Creating a snapshot of the virtual disk containing the snapinfo directory";
        public static string TASK_BACKUP_VERIFY_DBS = "Verifying databases in the snapshot of the virtual disk";
        public static string TASK_BACKUP_DELETE_OLDBACKUP = "Deleting the oldest backup data sets";
        public static string TASK_BACKUP_DELETE_LOGSNAPINFO = "Deleting the oldest snapshot of the virtual disk containing the snapinfo directory";
        public static string TASK_BACKUP_VERIFY_LOGS = "Verifying transaction log backup";
        public static string TASK_BACKUP_DBCC_MOUNT_DB = "Mounting snapshot backup";
        public static string TASK_BACKUP_DBCC_ATTACH_DB = "Attaching the database";
        public static string TASK_BACKUP_DBCC_DETACH_DB = "Detaching the database";
        public static string TASK_BACKUP_DBCC_DISMOUNT_DB = "Dismounting snapshot backup";
        public static string TASK_BACKUP_DONE = "Completing SnapManager backup";

        // Restore Tasks
        public static int TASKID_RESTORE_PREPARE = 201;
        public static int TASKID_RESTORE_GET_SNAPINFO = 202;
        public static int TASKID_RESTORE_VERIFY_DATASET = 203;
        public static int TASKID_RESTORE_SNAPSHOT_LOG_DB = 204;
        public static int TASKID_RESTORE_BACKUP_LOGS = 205;
        public static int TASKID_RESTORE_VERIFY_SNAPSHOTDB = 206;
        public static int TASKID_RESTORE_SNAPRESTORE_DB_LOG = 207;
        public static int TASKID_RESTORE_PREPARE_DB = 210;
        public static int TASKID_RESTORE_SNAPRESTORE = 211;
        public static int TASKID_RESTORE_COPY_LOG = 212;
        public static int TASKID_RESTORE_UPDATE_DB = 213;
        public static int TASKID_RESTORE_DELFILE_PIT = 214;
        public static int TASKID_RESTORE_COPY_TRUNCATED_NONPIT = 215;
        public static int TASKID_RESTORE_START_ESE = 216;
        public static int TASKID_RESTORE_DONE = 217;

        // MSCS Restore Tasks
        public static int TASKID_RESTORE_OFFLINE_DISK_MSCS = 218;
        public static int TASKID_RESTORE_SNAPRESTORE_MSCS = 219;
        public static int TASKID_RESTORE_ONLINE_DISK_MSCS = 220;


        // SqlSnapRestore to create a snapshot of mount LUNs before recovery
	public static int TASKID_RESTORE_SNAPSHOT_ARCH = 221;

        /// <summary>
        /// Restore, clone and reseed share the restore step IDs. The preparing and completing steps
        /// have a separate text for each operation, but TASKID_RESTORE_PREPARE and
        /// TASKID_RESTORE_DONE are single fields.
        /// </summary>
        public static string TASK_RESTORE_PREPARE = "Preparing for SnapManager Restore";
        public static string TASK_CLONE_PREPARE = "Preparing for SnapManager Clone";
        public static string TASK_RESEED_PREPARE = "Preparing for SnapManager Reseed";
        public static string TASK_RESTORE_GET_SNAPINFO = "Retrieving SnapManager backup information";
        public static string TASK_RESTORE_VERIFY_DATASET = "Verifying backup dataset ";
        public static string TASK_RESTORE_SNAPSHOT_LOG_DB = "Creating a snapshot of the virtual disks that store the databases or the logs";
        public static string TASK_RESTORE_BACKUP_LOGS = "Backing up transaction logs";
        public static string TASK_RESTORE_VERIFY_SNAPSHOTDB = "Verifying database on virtual disk in snapshot";
        public static string TASK_RESTORE_SNAPRESTORE_DB_LOG = "Restoring virtual disk that stores the databases and logs from snapshot";
        public static string TASK_CLONE_SNAPRESTORE_DB_LOG = "Cloning virtual disk that stores the databases and logs from snapshot";
        public static string TASK_RESTORE_OFFLINE_DISK_MSCS = "Taking offline the physical disk cluster resource";
        /// <summary>
        /// Same text as TASK_RESTORE_SNAPRESTORE, so the displayed step alone does not show which
        /// of the two restore paths ran.
        /// </summary>
        public static string TASK_RESTORE_SNAPRESTORE_MSCS = "Restoring virtual disk that stores the SQL Server databases from snapshot";
        public static string TASK_RESTORE_ONLINE_DISK_MSCS = "Bringing online the physical disk cluster resource ";
        public static string TASK_RESTORE_PREPARE_DB = "Preparing DBCC for database recovery";
        public static string TASK_RESTORE_SNAPSHOT_ARCH = "Creating a snapshot of the virtual disk that stores the SQL Server database(s; before recovery";
        public static string TASK_RESTORE_SNAPRESTORE = "Restoring virtual disk that stores the SQL Server databases from snapshot";
        public static string TASK_RESTORE_COPY_LOG = "Restoring transaction logs to temporary directory";
        public static string TASK_RESTORE_UPDATE_DB = "Updating databases headers";
        public static string TASK_RESTORE_DELFILE_PIT = "Deleting transaction logs in live file system for point-in-time restore";
        public static string TASK_RESTORE_COPY_TRUNCATED_NONPIT = "Restoring previously truncated transaction logs";
        public static string TASK_RESTORE_START_DBCC = "Beginning DBCC database recovery";
        public static string TASK_RESTORE_DONE = "Completing SnapManager restore";
        public static string TASK_CLONE_DONE = "Completing SnapManager Clone";
        public static string TASK_RESEED_DONE = "Completing SnapManager Reseed";

        // Config Tasks
        public static int TASKID_CONFIG_START_CONFIG = 100;
        /// <summary>
        /// Config steps run 301 to 304, but the config start ID above is 100, the same value as
        /// TASKID_BACKUP_START_BACKUP. An ID of 100 therefore needs the parent task type to tell a
        /// config start from a backup start.
        /// </summary>
        public static int TASKID_CONFIG_SETUP_SNAPINFO = 301;
        public static int TASKID_CONFIG_MIGRATE_DB = 302;
        public static int TASKID_CONFIG_MIGRATE_LOG = 303;
        public static int TASKID_CONFIG_DONE = 304;

        public static string TASK_CONFIG_START_CONFIG = "Starting SnapManager configuration";
        public static string TASK_CONFIG_SETUP_SNAPINFO = "Setting up Snapinfo directory";
        public static string TASK_CONFIG_MIGRATE_DB = "Migrating database";
        public static string TASK_CONFIG_DONE = "Completing SnapManager configuration";

        public static int PROGRESS_BASE_STEP = 100;

        /// <summary>
        /// These progress values are const ints, so they can serve as case labels in a switch
        /// statement. The static int fields in this class cannot.
        /// </summary>
        public const int PROGRESS_STEP_1 = 1;
        public const int PROGRESS_STEP_1_MOUNT = 2;
        public const int PROGRESS_STEP_SPECIAL_TEXT = 123;
        public const int PROGRESS_TYPE_TASK_STEP = 150;
        /// <summary>
        /// A static field rather than a const, so it cannot be used as a switch case label and can
        /// be reassigned at run time like most members here.
        /// </summary>
        public static int SQLDENALI2011_MAJVER_11 = 11;
    }
}
