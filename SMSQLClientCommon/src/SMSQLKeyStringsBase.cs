/*
 * Holds the client's shared names as public statics: registry paths and value names, tree-node
 * tags, file and folder name parts, task type numbers, progress step texts with numeric IDs, and
 * size limits. Apart from two readonly fields and four constants, every field is writable, so any
 * code in the process can reassign one. SetBranding reads the company attribute of the assembly
 * holding this class. When that matches the alternate company-name field, ignoring case, it calls
 * SetIBMBrand, which rewrites three registry paths and clears the brand flag. SetBranding has to
 * run before other code copies those paths, since a copy taken earlier keeps the original root.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
namespace SMSQLClientCommon
{
	/// <summary>
	/// All members are static, so instances carry no state and every value here is shared by the
	/// whole process.
	/// </summary>
	public class SMSQLKeyStringsBase
	{
		/// <summary>
		/// Starts as null and nothing in this class assigns it, so readers must allow for null.
		/// </summary>
		public static Icon AppIcon = null;

		public static int SMSQL_VERSION_CURRENT = 7;

		/// <summary>
		/// The string names no hive, so the caller picks the hive it opens this path under; the
		/// doubled backslashes are C# escapes for single ones, and SetIBMBrand may replace the
		/// value, so read it after SetBranding has run.
		/// </summary>
		public static string CLIENT_KEY = "SOFTWARE\\Network Appliance\\SnapManager for SQL Server\\Client";

		public static string SERVER_KEY = "SOFTWARE\\Network Appliance\\SnapManager for SQL Server\\Server";

		public static string REG_FILE = "SMSQL_Servers.xml";

		public static string URI_FORMAT = "file:\\";

		public static int LENGTH_TIMESTAMP = 19;

		public static string SMSQL_INSTALL_PATH = "SchedCliExePath";

		public static string SMSQL_KEY = "SOFTWARE\\Network Appliance\\SnapManager for SQL Server";

		public static string REGKEY_NTAUTH = "ServerNTAuth";

		/// <summary>
		/// Lives under SYSTEM rather than SOFTWARE, so it points at a different part of the
		/// registry from the three product keys.
		/// </summary>
		public static string SMSERVICE_KEY = "SYSTEM\\CurrentControlSet\\Services\\SnapMgrService\\Settings";

		public static string SMSERVICE_ENABLE_FSR_MONITORING = "EnableFsrMonitoring";

		/// <summary>
		/// The value ends in a NUL character, so its Length is one more than the visible text and
		/// it is not equal to the plain company-name field further down under ordinary string
		/// comparison.
		/// </summary>
		public static string COMPANYNAME = "GaldaLor, Inc.\0";

		public static string WEB_PAGE = "http://www.galdalor.example";

		public static string NOW_WEB_PAGE = "http://now.galdalor.example.";

		public static string MAINFRAME_SD_ERR = "http://now.galdalor.example/NOW/knowledge/docs/olio/guides/snapmanager_snapdrive_compatibility";

		public static string PRODUCT_VERSION = "ProductVersion";

		public static string CLIENT_KEY_MOUNT_SERVER = "MountSQLServer";

		public static string CLIENT_KEY_MOUNT_DIRECTORY = "MPDir";

		public static string CLIENT_KEY_MOUNTSERVER_NTAUTH = "MountServerNTAuth";

		public static string CLIENT_KEY_MOUNTSERVER_LOGIN = "MountServerLogin";

		public static string CLIENT_KEY_IGNORE_VERIFYSERVER = "IgnoreVerifyServer";

		public static string CLIENT_NOWARN_PARTIAL_MIRROR = "NoWarnOnPartialSnapMirror";

		public static string CLIENT_NOWARN_SELECT_INSTANCE = "NoWarnOnSelectInstance";

		public static string CLIENT_WARN_SNAPSHOT_AUTODELETE_LAST_TIME = "WarnSnapshotAutoDeleteLastTime";

		public static string CLIENT_WARN_SNAPSHOT_AUTODELETE_IN_HOURS = "WarnSnapshotAutoDeleteInHours";

		public static string CLIENT_KEY_BACKUP_LOG_TRUNCATE = "TruncateLog";

		public static string CLIENT_KEY_BACKUP_LOG_SNAPSHOTSIF = "SnapshotSIFAfterLogBackup";

		public static string CLIENT_KEY_BACKUP_LOG_DELSIFSNAPSHOT = "DeleteSnapshotSIF";

		public static string CLIENT_KEY_BACKUP_LOG_DETAINSIFSNAPSHOT = "DetainSnapshotSIF";

		public static string CLIENT_KEY_BACKUP_LOG_DETAINSIFSNAPSHOT_OLDER = "DetainSnapshotSIFOlderThan";

		public static string CLIENT_KEY_BACKUP_LOG_DAY_SIFSNAP_RETENTION = "DayBasedSIFSnapshotRetention";

		public static string CLIENT_KEY_BACKUP_DBCCLIVE_BEFORE = "DBCCLiveBeforeBackup";

		public static string CLIENT_KEY_BACKUP_DBCCLIVE_AFTER = "DBCCLiveAfterBackup";

		public static string CLIENT_KEY_BACKUP_USERECENT = "UseRecent";

		public static string CLIENT_KEY_BACKUP_USERECENT_ADV = "UseRecentAdvanced";

		public static string CLIENT_DELSNAP_KEEPNUM_KEY = "KeepLastNSnapshot";

		public static string CLIENT_DELSNAP_KEEPOLDER_KEY = "KeepLastNSnapshotOlder";

		public static string CLIENT_DELLOGSNAP_KEEPNUM_KEY = "KeepLastNSnapshotLogs";

		public static string CLIENT_DELLOGSNAP_KEEPOLDER_KEY = "KeepLastNSnapshotLogsOlder";

		public static string CLIENT_DELETE_BACKUPS_OPTION = "KeepLastNSnapshotOpt";

		public static string CLIENT_DELETE_LOG_BACKUPS_OPTION = "KeepLastNSnapshotLogOpt";

		public static string CLIENT_SINGLE_SNAPINFO = "SingleSnapSelection";

		public static string CLIENT_COPY_ONLY_BACKUP_OPTION = "CopyOnlyBackup";

		public static string CLIENT_COPY_TLOG_TO_SHARE_OPTION = "CopyTLogsToShare";

		public static string CLIENT_DBCCONLY_NUM_KEY = "VerifyLastNSnapshot";

		public static string CLIENT_DELSNAP_KEEPNUM_UTM_KEY = "KeepLastNSnapshotUtm";

		public static string CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY = "KeepLastNSnapshotOlderDayUtm";

		public static string CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY = "KeepLastNSnapshotOptUtm";

		public static string CLIENT_DELSHARE_ENABLE_UTM_KEY = "ApplyShareRetention";

		public static string CLIENT_DELSHARE_KEEP_NUM_UTM_KEY = "KeepLastNShareUtm";

		public static string CLIENT_DELSHARE_KEEP_DAY_UTM_KEY = "KeepLastNShareOlderDayUtm";

		public static string CLIENT_DELSHARE_KEEP_OPT_UTM_KEY = "KeepLastNShareOptUtm";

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

		public static string CLIENT_KEY_RESTORE_IGNORE_REPLOGS = "IgnoreRepositoryLogs";

		public static string CLIENT_KEY_RESTORE_IGNORE_ALLLOGS = "IgnoreAllLogBackups";

		/// <summary>
		/// Each folder name starts with a backslash, so it is appended straight onto a base
		/// directory with no separator: a base of C:\Reports plus the backup entry gives
		/// C:\Reports\Backup.
		/// </summary>
		public static string CLIENT_REPORT_FOLDER_BACKUP = "\\Backup";

		public static string CLIENT_REPORT_FOLDER_RESTORE = "\\Restore";

		public static string CLIENT_REPORT_FOLDER_CONFIG = "\\Config";

		public static string CLIENT_REPORT_FOLDER_DELSHOT = "\\Delete Snapshot";

		/// <summary>
		/// Includes the leading dot, so it is appended to a file name directly.
		/// </summary>
		public static string CLIENT_REPORT_EXT = ".txt";

		/// <summary>
		/// This and the next field are the only static readonly strings here; every other non-const
		/// field can be reassigned at run time.
		/// </summary>
		public static readonly string CLIENT_KEY_ONDEMAND_RESTORETREE = "EnableOnDemandRestoreTree";

		public static readonly string CLIENT_KEY_ENABLE_DEBUG_GUITRACE = "EnableDebugUiTrace";

		/// <summary>
		/// Tag strings that are all distinct from each other and from HOST through LUN_FSR below.
		/// DBFILE holds "file" and BADDBFILE "badfile", not their field names. The backupset DBCC
		/// variants mix upper and lower case, so a case-sensitive match must use them exactly as
		/// written.
		/// </summary>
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

		public static string BACKUPSET_DBCC_CHK_OK = "backupset_DBCC_CHK_OK";

		public static string BACKUPSET_DBCC_CHK_FAIL = "backupset_DBCC_CHK_FAIL";

		public static string BACKUPSET_DBCC_PHY_OK = "backupset_DBCC_PHY_OK";

		public static string VDISK = "vdisk";

		public static string BADDATABASE = "baddatabase";

		public static string BADFILEGROUP = "badfilegroup";

		public static string BADLOGFILE = "badlogfile";

		public static string BADDBFILE = "badfile";

		public static string SNAPINFO_PREFIX_DBDIR = "DB__";

		public static string SNAPINFO_PREFIX_FGDIR = "FG__";

		public static string SNAPINFO_LOG_BACKUP_DIR = "LogBackup";

		public static string SNAPINFO_DB_BACKUP_DIR = "StreamFullBackup";

		public static string SERVER_REPORT_FOLDER_SHARE = "SMSQLReportFolder";

		public static string SMSQL_SHARE_REMRAK = "*Created by SnapManager for SQL Server*";

		public static string SMSQL_APP_NAME = "SnapManager for SQL Server";

		public static string SMSQLSVRV_APP_GUID = "{73926765-6CD5-43C4-BE17-CB85BABC1EA5}";

		/// <summary>
		/// Task type codes run from 1 to 7 without gaps or repeats, stored as uint.
		/// </summary>
		public static uint TASK_TYPE_BACKUP = 1u;

		public static uint TASK_TYPE_RESTORE = 2u;

		public static uint TASK_TYPE_CONFIG = 3u;

		public static uint TASK_TYPE_DELSHOT = 4u;

		public static uint TASK_TYPE_CLONEDB = 5u;

		public static uint TASK_TYPE_CLONEDB_BKSET = 6u;

		public static uint TASK_TYPE_DELETE_CLONE = 7u;

		/// <summary>
		/// GroupSuffix appends the daily and weekly suffixes to snapshot names; each begins with
		/// two underscores, so sqlsnap__SQL1_T becomes sqlsnap__SQL1_T__Daily by plain
		/// concatenation.
		/// </summary>
		public static string TEXT_RETENT_SS_DAILY = "__Daily";

		public static string TEXT_RETENT_SS_WEEKLY = "__Weekly";

		public static string TEXT_RETENT_SS_MONTHLY = "__Monthly";

		public static int TOT_RETENT = 3;

		/// <summary>
		/// Start of every name built by SnapshotName and RecentSnapshotName; it ends in two
		/// underscores, so the host name follows directly.
		/// </summary>
		public static string SIF_PREFIX_SNAPSHOT = "sqlsnap__";

		/// <summary>
		/// All lower case; RecentSnapshotName appends its own "__Recent" literal rather than this
		/// field.
		/// </summary>
		public static string SIF_TAILFIX_RECENTSHOT = "__recent";

		public static string RETENT_TEXT_STANDARD = "Standard";

		public static string RETENT_TEXT_DAILY = "Daily";

		public static string RETENT_TEXT_WEEKLY = "Weekly";

		public static string RETENT_TEXT_ALL = "All";

		public static int TOT_DEL_TYPE = 3;

		public static string SERVER_ORIGNAME_BYVDISK = "<Original server>";

		public static int MULTIDB_PERDISK_ID_STREAM = 9999;

		public static int UI_MAX_SQLINSTANCE = 16;

		public static int SMSQL_MAX_PATH = 1024;

		/// <summary>
		/// 260 is the classic Windows path length limit, while SMSQL_MAX_PATH above allows 1024.
		/// </summary>
		public static int MAX_PATH = 260;

		public static int FILER_MAX_SNAPSHOT = 256;

		public static string HOST = "host";

		public static string FILER = "filer";

		public static string DEFAULTPOLICY = "defaultpolicy";

		public static string VOLUME = "volume";

		public static string LUN_FSR = "lun";

		public static int SQL_AGENT_CMD_LENGTH_MAX = 7999;

		/// <summary>
		/// The extensions here include the leading dot and the prefixes end in underscores, so
		/// names are formed by plain concatenation: the metadata prefix, a name X and the metadata
		/// extension give Backup__X.dmp.
		/// </summary>
		public static string METADATA_FILE_EXTENSION = ".dmp";

		public static string METADATA_FILE_PREFIX = "Backup__";

		public static string LOGBACKUP_FILE_EXTENSION = ".TRB";

		public static string DBBACKUP_FILE_EXTENSION = ".FBK";

		public static string UNDO_FILE_EXTENSION = ".dat";

		public static string UNDO_FILE_PREFIX = "UNDO_";

		/// <summary>
		/// These four are const, so their values are copied into calling assemblies at compile
		/// time; changing one needs those callers rebuilt, unlike the static fields around them.
		/// </summary>
		public const int PROGRESS_STEP_1 = 1;

		public const int PROGRESS_STEP_1_MOUNT = 2;

		public const int PROGRESS_STEP_SPECIAL_TEXT = 123;

		public const int PROGRESS_TYPE_TASK_STEP = 150;

		public static string GALDALOR = "GaldaLor, Inc.";

		/// <summary>
		/// SetBranding lower-cases this field and the assembly's company attribute before comparing
		/// them, and a match selects the alternate registry root.
		/// </summary>
		public static string IBM = "IBM Corporation";

		/// <summary>
		/// True by default. SetIBMBrand is the only code in this class that changes it, setting it
		/// to false, and nothing here sets it back.
		/// </summary>
		public static bool GaldaLorBrand = true;

		public static string TASK_BACKUP_START_BACKUP = "Starting SnapManager backup";

		public static string TASK_BACKUP_CHECK_LICENSE = "Checking SnapManager license";

		public static string TASK_BACKUP_RENAME_OLDFOLDER = "Renaming most recent snapinfo directory before new backup";

		public static string TASK_BACKUP_RENAME_OLDSNAPSHOT = "Renaming previously most recent snapshot before new backup";

		public static string TASK_BACKUP_CREATE_SNAPINFO = "Creating new most recent snapinfo directory";

		public static string TASK_BACKUP_START_VDI = "Starting VDI online backup process";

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

		public static string TASK_RESTORE_PREPARE = "Preparing for SnapManager restore";

		public static string TASK_CLONE_PREPARE = "Preparing for SnapManager Clone";

		public static string TASK_RESTORE_GET_SNAPINFO = "Retrieving SnapManager backup information";

		/// <summary>
		/// Ends with a space, so text appended to it needs no separator;
		/// TASK_RESTORE_ONLINE_DISK_MSCS likewise ends in a space.
		/// </summary>
		public static string TASK_RESTORE_VERIFY_DATASET = "Verifying backup dataset ";

		public static string TASK_RESTORE_SNAPSHOT_LOG_DB = "Creating a snapshot of the virtual disks that store the databases or the logs";

		/// <summary>
		/// Same text as TASK_BACKUP_BKUP_LOGS, so only the step ID, not the text, tells the restore
		/// step from the backup step.
		/// </summary>
		public static string TASK_RESTORE_BACKUP_LOGS = "Backing up transaction logs";

		public static string TASK_RESTORE_VERIFY_SNAPSHOTDB = "Verifying database on virtual disk in snapshot";

		public static string TASK_RESTORE_SNAPRESTORE_DB_LOG = "Restoring virtual disk that stores the databases and logs from snapshot";

		public static string TASK_CLONE_SNAPRESTORE_DB_LOG = "Cloning virtual disk that stores the databases and logs from snapshot";

		public static string TASK_RESTORE_OFFLINE_DISK_MSCS = "Taking offline the physical disk cluster resource";

		public static string TASK_RESTORE_SNAPRESTORE_MSCS = "Restoring virtual disk that stores the SQL Server databases from snapshot";

		public static string TASK_RESTORE_ONLINE_DISK_MSCS = "Bringing online the physical disk cluster resource ";

		public static string TASK_RESTORE_PREPARE_DB = "Preparing DBCC for database recovery";

		public static string TASK_RESTORE_SNAPSHOT_ARCH = "Creating a snapshot of the virtual disk that stores the SQL Server database(s; before recovery";

		/// <summary>
		/// Identical text to TASK_RESTORE_SNAPRESTORE_MSCS; the two steps are told apart by their
		/// IDs, 211 for this one and 219 for the cluster variant.
		/// </summary>
		public static string TASK_RESTORE_SNAPRESTORE = "Restoring virtual disk that stores the SQL Server databases from snapshot";

		public static string TASK_RESTORE_COPY_LOG = "Restoring transaction logs to temporary directory";

		public static string TASK_RESTORE_UPDATE_DB = "Updating databases headers";

		public static string TASK_RESTORE_DELFILE_PIT = "Deleting transaction logs in live file system for point-in-time restore";

		public static string TASK_RESTORE_COPY_TRUNCATED_NONPIT = "Restoring previously truncated transaction logs";

		public static string TASK_RESTORE_START_DBCC = "Beginning DBCC database recovery";

		public static string TASK_RESTORE_DONE = "Completing SnapManager restore";

		public static string TASK_CLONE_DONE = "Completing SnapManager Clone";

		public static string TASK_CONFIG_START_CONFIG = "Starting SnapManager configuration";

		public static string TASK_CONFIG_SETUP_SNAPINFO = "Setting up Snapinfo directory";

		public static string TASK_CONFIG_MIGRATE_DB = "Migrating database";

		public static string TASK_CONFIG_DONE = "Completing SnapManager configuration";

		public static string TASK_DELETING_CLONE = "Delete Clone";

		/// <summary>
		/// Shares the value 100 with TASKID_BACKUP_START_BACKUP, TASKID_CONFIG_START_CONFIG and
		/// PROGRESS_BASE_STEP. The number alone therefore does not tell which kind of task a step
		/// belongs to, so pair it with the task type.
		/// </summary>
		public static int TASKID_DELETING_CLONE = 100;

		/// <summary>
		/// Backup step IDs run from 100 to 118 in the same order as the TASK_BACKUP texts above;
		/// 119 and 120 continue the run but have no matching text field.
		/// </summary>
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

		/// <summary>
		/// Restore IDs start at 201 and skip 208 and 209. The cluster-disk and SNAPSHOT_ARCH steps
		/// come last, at 218 to 221, even though their texts sit earlier in the list.
		/// </summary>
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

		public static int TASKID_RESTORE_OFFLINE_DISK_MSCS = 218;

		public static int TASKID_RESTORE_SNAPRESTORE_MSCS = 219;

		public static int TASKID_RESTORE_ONLINE_DISK_MSCS = 220;

		public static int TASKID_RESTORE_SNAPSHOT_ARCH = 221;

		/// <summary>
		/// Starts at 100, not 300, while the config steps after it use 301 to 304.
		/// </summary>
		public static int TASKID_CONFIG_START_CONFIG = 100;

		public static int TASKID_CONFIG_SETUP_SNAPINFO = 301;

		public static int TASKID_CONFIG_MIGRATE_DB = 302;

		public static int TASKID_CONFIG_MIGRATE_LOG = 303;

		public static int TASKID_CONFIG_DONE = 304;

		public static int PROGRESS_BASE_STEP = 100;

		/// <summary>
		/// Switches the three registry paths to the alternate brand's root and clears
		/// GaldaLorBrand. These fields are mutable statics, so any value read before this call
		/// keeps the old path. Only these three keys change: SERVER_KEY, CLIENT_KEY and SMSQL_KEY.
		/// SMSERVICE_KEY and the brand text fields stay as they are. Nothing in this class switches
		/// back afterwards.
		/// </summary>
		public static void SetIBMBrand()
		{
			SERVER_KEY = "SOFTWARE\\IBM\\SnapManager for SQL Server\\Server";
			CLIENT_KEY = "SOFTWARE\\IBM\\SnapManager for SQL Server\\Client";
			SMSQL_KEY = "SOFTWARE\\IBM\\SnapManager for SQL Server";
			GaldaLorBrand = false;
		}

		/// <summary>
		/// Picks the brand from the company attribute of the assembly containing this class, which
		/// need not be the program's entry assembly. On any failure with bMsg true, it shows the
		/// error in a message box and returns, leaving the default paths in place. With bMsg false
		/// it throws a new Exception instead, carrying the built text but not the original
		/// exception as InnerException.
		/// </summary>
		public static void SetBranding(bool bMsg)
		{
			try
			{
				// Taking element 0 throws IndexOutOfRangeException when the assembly has no
				// company attribute; the catch below handles that case like any other error.
				AssemblyCompanyAttribute assemblyCompanyAttribute = (AssemblyCompanyAttribute)Attribute.GetCustomAttributes(Assembly.GetExecutingAssembly(), typeof(AssemblyCompanyAttribute))[0];
				string company = assemblyCompanyAttribute.Company;
				// Lower-casing both sides makes the match ignore case, so an attribute written all
				// in lower case still matches the mixed-case field. A null Company throws here and
				// goes to the catch, and a non-matching name leaves every field at its default.
				if (company.ToLower() == IBM.ToLower())
				{
					SetIBMBrand();
				}
			}
			catch (Exception ex)
			{
				// In this branch the exception is shown and swallowed; the method returns
				// normally, so the caller cannot tell from the result that branding failed.
				if (bMsg)
				{
					MessageBox.Show("An Error occurred during setting up the branding information.The Installtion may be corrupt.\nYou may want to reinstall " + SMSQLKeyStringsBase.SMSQL_APP_NAME + "\nDetails : " + ex.Message + "\nStack Trace : " + ex.StackTrace, SMSQLKeyStringsBase.SMSQL_APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				// Details and stack trace are appended only when non-empty, so the message never
				// carries an empty Details or Stack Trace line.
				string text = "An Error occurred during setting up the branding information.The Installtion may be corrupt.\nYou may want to reinstall " + SMSQLKeyStringsBase.SMSQL_APP_NAME;
				if (!string.IsNullOrEmpty(ex.Message))
				{
					text = text + "\nDetails : " + ex.Message + "\n";
				}
				if (!string.IsNullOrEmpty(ex.StackTrace))
				{
					text = text + "Stack Trace : " + ex.StackTrace + "\n";
				}
				// Only the text survives; the original exception type is replaced by a plain
				// Exception, so callers cannot catch by the original type.
				Exception ex2 = new Exception(text);
				throw ex2;
			}
		}
	}
}
