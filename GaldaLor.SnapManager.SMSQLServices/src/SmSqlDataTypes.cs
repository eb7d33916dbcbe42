using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Data;
using System.Xml;

namespace GaldaLor.SnapManager.SMSQLServices
{
    [Serializable]
    public class SmVolumeInfo
    {
        public string strFiler;
        public string strVolName;
        public int nVolumeID;
        public int nVolDisk;
        public Boolean bSnapMirrored;
        public EnumLunType eLunType;
        public EnumFilerType eFilerType;
        public Boolean bSnapVaultPrimary;
    }

    [Serializable]
    public class SmLunInfo
    {
        public string strVLD;
        public ulong lSize;
        public uint nSerialNumber;
        public Boolean bGaldaLorDisk;
        public Boolean bUsed;
        public Boolean bCanShareDb;
        public Boolean bStreamBased;
        /// <summary>
        /// dwDbFlag means nothing unless bGaldaLorDisk is set, so check that flag first.
        /// </summary>
        public uint dwDbFlag;	// Only valid if bGaldaLorDisk is TRUE
        public Boolean bSnapshot;	// Read only & checked to determine whether valid VD (TRUE when snapshot in FlexClone filer volume)
        public Boolean bReadOnly;	// Read only & checked to determine whether valid VD (LUN made offline/RO during mount to permit avoid address conflict collision with earlier mount)
        public Boolean bHasNTFS;	// Handy to know for re-mounting db
        public Boolean bSQLRoot;	// Needed to detect if RWM after-the-fact/read/written
        public int lVolumeID;	// Valid only if LUN (set to -1 if LUN or FC clone of LUN)
        public uint dwWeldeFenLicense;  // Any RW operation will be truncated/DENIED if no license (Read operations OK)!, QTree - Is there any license for QTree?...

        public EnumLunType eVDType; // Read only; NONE if Volume, LUN or CLONE_LUN if LUN, CLONE if FC of LUN or volume

        public string strVolName;
        public string strServer;

        public Boolean bCanShareTwo;	// supports shareable 2
        /// <summary>
        /// A value of -1 means there is no paired VLD.
        /// </summary>
        public int nShareTwoId;    // if bCanShareDb is true then this is the id of the other VLD -1 if none..
        public int lAnotherPairShare2Index;  // used in IsAnotherShare2LunIsMounted to ANOTHER lun on the same computer which has snapshot higher than the current lun candidate for mounting

        public Boolean bIsSnapmirrorSource;
        public Boolean bSMBshare;
        public Boolean bFreeLayout;
        public int nUniqueDiskID;  // This is for the multi-database on the same lun case.
        public int nDriveNumber;    // this is a drive letter if the lun is not mps root
        public Boolean bMountPointRoot;
        public Boolean bSystemDisk;
        public String wszFilerPath;

        public Boolean bFlexCloneEnabled;
        public Boolean bShared;
        public Boolean bDoesVolumeHaveRWSFiles;
        public int iSnapDriveDiskID;
        public int nQTreeID;
        public EnumFilerType eFilerType;
        public Boolean bSnapVaultPrimary;
    }

    /// <summary>
    /// nStartIndex and nCount pick a run of entries from the array of the list that holds this
    /// host. For example, a start of 2 and a count of 3 covers entries 2, 3 and 4.
    /// </summary>
    [Serializable]
    public class SmSqlSQLHost2
    {
        public Boolean bActive;
        public string wszHost;
        public int nStartIndex;
        public int nCount;
        public string wszRestoreHost;
    }

    [Serializable]
    public class SmLunList
    {
        /// <summary>
        /// cwVLDs counts rgVLDInfo, and cHosts counts rgHosts. Each count is sent next to its
        /// array, so the two must be kept equal by hand.
        /// </summary>
        public uint cwVLDs;
        public SmLunInfo[] rgVLDInfo;
        public string wszHost;

        public uint cHosts;
        public SmSqlSQLHost2[] rgHosts;
    }


    [Serializable]
    public class SmSqlDbLogFile
    {
       public string wszFilePath;
       public string wszFileName;
       public int nDisk;
       public int nVolume;
       public string wszDBDisk;
       public int nQTree;
    }

    [Serializable]
    public class SmSqlFileGroup
    {
       public uint cDbFiles;
       public SmSqlDbLogFile[] pDbFile;
       public string wszGroupName;

       public string wszFiler;
       public string wszVolName;
       public Boolean bFGVolumed;
    }

    [Serializable]
    public class SmSqlDatabase
    {
       public string wszSIFPath;
       public string wszDbName;

       /// <summary>
       /// Every c-prefixed count in this class describes the array that follows it, and the two
       /// must agree.
       /// </summary>
       public uint cFGs;
       public SmSqlFileGroup[] pFileGroup;

       public uint cLogFiles;
       public SmSqlDbLogFile[] pLogFile;

       public EnumDbStatus dbStatus;
       public EnumDbAccess dbAccess;
       public uint opStatus;

       public Boolean bSystemDb;
       public Boolean bSimpleRecoveryMode;

       public int lDbID;

	   //new volume info structure
       public uint cVolume;
       public SmVolumeInfo[] pVolume;

       public Boolean bTempFlag;
       public Boolean bTempFlag2;

	   // bad dbs
	   public Boolean bBad_DBs;
	   public string wszBadDbReason;

	   // AlwaysOn info
	   public Boolean bIsAG;
	   public string wszAGName;
	   public uint ulAGSynchState;
	   public uint ulAGRole;
	   public Boolean bAGPreferredBackupReplica;
	   public uint ulBackupPriority;

       public Boolean bInvalidSIFLocation;

	   // back up unable
       public Boolean bNoBackupPermission;

	   //multi-dbs on same disk
	   public Boolean bSameDisk_AllFiles;
       public Int32 nMultiDBsDiskID;

	   // snapshot lun info
	   public Boolean bSnapshotLUN;
	   public Boolean bLeafClone;
	   public int lCloneLevel;

	   //Db files, log files located in different disks
	   public Boolean bTwoDisks_AllFiles;

	   // on SMB
	   public Boolean bOnSMB;

	   //additional info for getting the version from registry
       public string wszInstance;

       public int lDbSqlVersion;

       public int nDbDisk1;
       public int nDbDisk2;

       public EnumSnapMirrorStatus eSnapMirrorInfo;
       public EnumSnapMirrorStatus eSnapMirror;

       public bool bHasBadDestVolumes;
       public SMFW.EnumFlexCloneDestVolumeStatus eDestVolumesState;

       public Boolean bDataSetEnabled;
       public string wszDataSet;
       public string wszDataSetPolicy;

       public Boolean bInvalidForSnapVault;
       public int nBackupVersion; // db version at backup time
       public int nFederatedID;
    }

    [Serializable]
    public class SmSqlAGReplica
    {
        public string wszReplicaInstName;
        public uint ulBackupPrioirty;
        public uint ulAGRole;
        public int nFailoverMode;
        public int nAvailabilityMode;
    }

    [Serializable]
    public class SmSqlAGDatabase
    {
        public string wszDbName;
        public int nDbIndex;
        public uint ulAGSynchState;
        public int bIsJoined;
    }

    [Serializable]
    public class SmSqlAG
    {
        public string wszAGName;
        public string wszPrimaryInstName;
        public uint ulLocalReplicRole;
        public uint cReplicas;
        public SmSqlAGReplica[] rgAvailabilityReplicas;
        public uint cAGDbCount;
        public SmSqlAGDatabase[] rgAGDatabase;
    }

    [Serializable]
    public class SmSqlDatabases
    {
        public string wszServer;
        public string wszDefaultSIF;
        public uint cDBs;
        public Int32 lSvcStatus;
        public string wszVersion;
        public string wszProductLevel;
        public Int32 lSqlVersion;
        public Int32 lMaxWorkThread;
        public Int32 lCurrentThread;
        public uint lMaxVolDbCount;
        public Int32 lNewMaxWorkThread;
        public Boolean bAddiSCSI;
        public string wszServiceName;

        public string wszSQLRootPath;
        public string wszSQLDataRootPath;
        public string wszSQLErrorLogPath;

        /// <summary>
        /// cDBs gives the number of entries in pDb. cAGs covers rgAGs, and cReplicas covers
        /// ppwszAlwaysOnInstances.
        /// </summary>
        public SmSqlDatabase[] pDb;

        // AlwaysOn data
        public Int32 cAGs;
        public SmSqlAG[] rgAGs;

        // Enterprise info
        public uint cReplicas;
        public string[] ppwszAlwaysOnInstances;
    }

    /// <summary>
    /// The instance run and the multi-database run are separate windows into arrays of the
    /// containing SmSqlInstances, each given as a start index and a count.
    /// </summary>
    [Serializable]
    public class SmSqlSQLHost
    {
        public Boolean bActive;
        public string wszHost;

        public Int32 nInstStartIndex;
        public Int32 nInstCount;
        public Int32 nMDbStartIndex;
        public Int32 nMDbCount;
        public string wszRepositoryShareHost;
    }

    [Serializable]
    public class SmSqlInstances
    {
        public string wszHost;
        public Boolean bDependiSCSI;

        public Boolean bModifyWorkThread;
        public Int32 nMaxDbJob;
        public Boolean bDataSetPossible;
        public string wszRepositoryShare;
        public string wszMountSvr;

        public uint cHosts;
        public SmSqlSQLHost[] rgHosts;

        public uint cInstances;
        public SmSqlDatabases[] pDbs;

        public string wszRetentionRuleXML;
    }

    [Serializable]
    public class DestinationRelation
    {
        /// <summary>
        /// The destination name starts empty instead of null, so consumers can compare it without a
        /// null check.
        /// </summary>
        public DestinationRelation()
        {
            this.DestVolName = string.Empty;
            this.RelationSet = 0;
        }
        public string DestVolName;
        public int RelationSet;
    }

    [Serializable]
    public class SourceVolume
    {
        /// <summary>
        /// The constructor makes an empty destination list, so callers can add entries right away
        /// without checking for null.
        /// </summary>
        public SourceVolume()
        {
            SrcVolume = string.Empty;
            DestVolList = new List<DestinationRelation>();
        }

        public string SrcVolume;
        public List<DestinationRelation> DestVolList;
    }

    [Serializable]
    public class RetentionRule
    {
        /// <summary>
        /// Both fields start empty. The retain count is kept as text, so it has to be parsed before
        /// it is used as a number.
        /// </summary>
        public RetentionRule()
        {
            strLabel = string.Empty;
            NoOfSnapshotToRetain = string.Empty;
        }

        public string strLabel;
        public string NoOfSnapshotToRetain;
    }

    [Serializable]
    public class DatabaseVolumeGroup
    {
        /// <summary>
        /// All four lists start empty and non-null. A group with no entries serializes as empty
        /// lists.
        /// </summary>
        public DatabaseVolumeGroup()
        {
            DatabaseListPerGroup = new List<string>();
            SourceVolumeListPerGroup = new List<SourceVolume>();
            RetentionRuleListPerGroup = new List<RetentionRule>();
            DefaultRetentionRuleListPerGroup = new List<RetentionRule>();
        }

        public List<string> DatabaseListPerGroup;
        public List<SourceVolume> SourceVolumeListPerGroup;
        public List<RetentionRule> RetentionRuleListPerGroup;
        public List<RetentionRule> DefaultRetentionRuleListPerGroup;
    }

    [Serializable]
    public class SmSqlServers
    {
        public Int32 nServers;

        public string[] ppwszServer;
    }

    [Serializable]
    public class SmSqlBackupDbIn
    {
       public string wszServer;
       public string wszDbName;
       /// <summary>
       /// A null name and an empty name are told apart: null is for local backup and empty is for
       /// remote. Do not merge the two.
       /// </summary>
       public string wszFGName;	// if nameless or NULL or empty (NULL - local; empty - remote) (no file group name stored in repository when saving DB only)
       public Int32 nFileGroupID;     // index
       public Int32 nSvrIndex;        // not valid in remote backup
       public Int32 nDbIndex;		// valid only in remote backup and remote retention needs restore of whole DB always - on service side
       public Int32 nHostIndex;		// not valid
       public Int32 nVolCount;
       public SmVolumeInfo[] pVolumeID;		// valid

       public Boolean bTempFlag;
       public Boolean bStreamBased;

       public Boolean bSimpleRecoveryMode;
       public Boolean bWildcardSelected;
       public string wszDataSet;

	   public Int32 nMultiDBsDiskID;

       public Int32 nDiskCount;
       public Int32[] pnDbVLD;
       public string[] ppwszDbVLD;

       public Int32 nFederatedID;
    }

    //Contains details per backup and and for all related configurations: verification, mounting, DB consistency checking
    [Serializable]
    public class SmSqlBackupIn
    {
        public string wszHost;
        public string wszTimeStamp;

        public Boolean bDel;
        public float fKeep;
        public Boolean bDelExcess;
        public Boolean bRunFilter;

        public Boolean bLogBackup;
        public Boolean bNoTruncateLog;
        public Boolean bVerify;
        public Boolean bVerifyOnly;
        public Boolean bAttachDb;

        public Boolean bLogBkSnapshotSIF;
        public Boolean bDelSnapshotSIF;
        public float fKeepSIFSnapshot;
        public Boolean bDelSIFExcess;
        public Boolean bLogBackupAfter;

        public Boolean bRunLiveDBCCBefore;
        public Boolean bRunLiveDBCCAfter;
        public string wszDBCCOptions;

        public string wszMountSQLSvr;
        public Boolean bMountNTAuth;
        public string wszMountLogin;
        public string wszMountPasswd;

        /// <summary>
        /// This flag decides how wszMountDir is read. When it is false the value is a directory,
        /// and when it is true it is a drive.
        /// </summary>
        public Boolean bUseDrvAvail;	// if false then wszMountDir is directory, else drive
        public string wszMountDir;
        public Boolean bUpdateMirror;

        public Boolean bRunCmdPre;
        public string wszRunCmdHostPre;
        public string wszRunCmdPathPre;
        public string wszRunCmdArgsPre;
        public EnumHandleCmdError eRunCmdHandleErrorsPre;

        public Boolean bRunCmd;
        public string wszRunCmdHost;
        public string wszRunCmdPath;
        public string wszRunCmdArgs;
        public EnumHandleCmdError eRunCmdHandleErrors;

        public EnumRetentionType retentType;
        public Boolean bUseRecent;
        public Boolean bUseRecentAdvanced;
        public Boolean bDelRetainUpMin;

        public Int32 nMaxDbJob;

        /// <summary>
        /// cDBs has to match the length of pDbIn.
        /// </summary>
        public uint cDBs;
        public SmSqlBackupDbIn[] pDbIn;

        public Boolean bRemoteBackup;
        public EnumRemoteRetentionType remoteRetentType;
        public Boolean bVerifyOnRemoteBackup;
        public Boolean bRunVerifOnDestVolumes;
        public SMFW.SmwSrcDestVolumeList overrideUserSelectedDestVolumeList;
        public float fUtmKeep;
        public Boolean bUtmDays;
        public Boolean bNewUtm;

        // Federated Keywords
        public string wszFederatedDrivingHost;
        public Int32 nServerIdx;
        public Int32 cHostsInFedGrp;
        public Int32 lDrivingJobID;
        public string wszTLMark;
        public string wszTLMarkDesc;

        //AlwaysOn-related settings
        public Int32 cAGs;
        public string[] ppwszAvailabilityGroups;
        //Replica backup settings
        public Boolean bPreferredBackupReplica;
        public Boolean bPrimary;
        public Boolean bSecondary;
        public Boolean bCopyOnlyBackup;
        public Boolean bCopyOnlyLogBackup;
        public Int32 nBackupPriorityMin;
        public Int32 nBackupPriorityMax;

        public EnumBackupToShareType nBackupToShareType;

        //  for XP
        public Boolean bDel_InShare;
        public float fKeep_InShare;
        public Boolean bDelExcess_InShare;

        public Int32 nVaultSet;

        //power shell
        public string strCmdLet;
        public Boolean bCloneBackup;
    }

    /*	get info for each file to be copied
     */
    [Serializable]
    public class SmSqlCoBackupInfo
    {
       public string wszInstance;
       public string wszDbName;
       public string wszVDisks;	/* file group level */
       public string wszDbSIFPath;
       public string wszSIFDisk;
       public Boolean bSIFExist;
       public string wszSIFDir;
    }

    [Serializable]
    public class SmSqlBackupDataInfo
    {
       public int nFileGroupIndex;
       public int nFullBkIndex;

       // actually a database name
       public string wszDbName;
       public string wszSnapshot;
       public string wszVDisks;	//fg level
       public int nAllBkDiskCount;
       public int[] pnAllBkDisk;
       public string[] ppwszAllBkDisk;
       public string wszHost;
       public string wszSIFDir;
       public string wszSIFDisk;
       public string wszSIFSnapShot;
       public Boolean bLocalBackupExist;

       public uint cCoBackups;
       public SmSqlCoBackupInfo[] pCoBackInfo;	// for copy

       public int nSecFilerVolumePair;     // for secondary RPC call it has same value as primary server
       public string[] ppwszFilerVolumePair;    // for secondary RPC call it has same value as primary server
    }

    [Serializable]
    public class SmSqlBackupDbOut
    {
       public string wszDbName;
       public string wszInstance;
       public string wszErrorString;
       public Int32 nResultType;
       public string wszErrorDetail;
       public uint hr;
       public string wszSIFPath;
       public string wszFGName;
       public string wszSqlSnapshot;
       public string wszSnapInfoPath;
       public string wszLogBackupPath;
       public string wszInfoSnapshot;
       public string wszSnapInfoName;
       public Boolean bDataSetDone;
    }

    [Serializable]
    public class SmSqlBackupOut
    {
       public uint cDBs;
       public SmSqlBackupDbOut[] rgDbResult;
    }

    [Serializable]
    public class SmSqlBackupAllOut
    {
       /// <summary>
       /// Backup latest sets this to 1, so rgGroupResult then holds exactly one entry.
       /// </summary>
       public uint cGroups;	// always equal to 1 for backup latest
       public string wszTimeStamp;
       public SmSqlBackupOut[] rgGroupResult;
    }

    [Serializable]
    public class SmSqlNewRestorePath
    {
       public uint cFGs;
       public SmSqlFileGroup[] pFileGroup;

       public uint cLogFiles;
       public SmSqlDbLogFile[] pLogFile;
    }

    [Serializable]
    public class SmSqlDataSetByVdisk
    {
       public uint cByVdiskDbs;
       public string[] ppwszDbName;
       public string[] ppwszAGName;
       public string[] ppwszInstance;
       public Boolean[] pbRecovery;
       public Boolean[] pbIsJoined;
       public string[] ppwszLastLogPath;
       public Int64[] pnBackupSize;
       public decimal[] pnFirstLSN;
       public decimal[] pnLastLSN;
       public double[] pbkStartDate;
       public double[] pbkFinishDate;
       public Boolean[] pbHasForkLSN;
       public string[] ppwszFirstRecoveryId;
       public string[] ppwszLastRecoveryId;
       public EnumDbStatus[] pDbStatus;
       public string[] ReconciledForkId;

       // Restore by VDISK only
       public Boolean[] pbSelected;

       public string[] ppwszNewInstance;
       public string[] ppwszNewDbName;

       public Int32[] pnDBCC;
       public Int32[] pnRemoteDBCC;

       public SmSqlNewRestorePath[] pNewRstPath;

       public Int32[] plSqlDbVersion;
       public uint cByVDbSelected;

       /// <summary>
       /// The ppwsz, pb, pn and pbk arrays are parallel and indexed per database. Each one needs at
       /// least cByVdiskDbs entries for the index checks here to hold.
       /// </summary>
       public Boolean IsBkIntervalValid(ulong index)
       {
           // Reports a valid interval only when index is below cByVdiskDbs and the start date is
           // non-zero. The && short-circuits, so an out-of-range index never reaches pbkStartDate.
           // The bound comes from cByVdiskDbs, not from the array length, so the count has to
           // match the arrays that are filled in.
           return (cByVdiskDbs > index && 0 != pbkStartDate[index]);
       }

       public System.DateTime GetBkIntervalStart(ulong index)
       {
           // Start dates are OLE Automation dates, so 1.5 maps to 31 Dec 1899 at noon. A zero or
           // out-of-range entry returns DateTime.MinValue, and callers should treat that as having
           // no start date.
           return (IsBkIntervalValid(index) ?
                  DateTime.FromOADate(pbkStartDate[index]) : DateTime.MinValue);
       }
    }

    [Serializable]
    public class SmSqlRemoteBackupVolume
    {
       public string wszStorageSystemName;
       public string wszStorageVolumeName;
       public string SnapshotUUID;
    }

    [Serializable]
    public class SmSqlNativeRemoteVolumeInfo
    {
       public string wszRetentionLevel;
       public Int32 nVolumes;
       public SmSqlRemoteBackupVolume[] pRemoteVolList;
    }

    [Serializable]
    public class SmSqlDataSetBackup
    {
       public EnumDBCCResult nDBCC;
       public string wszTimeStamp;
       public string wszFullLogPath;
       public string wszDiskList;
       public uint cDisks;
       public string[] ppwszDisk;
       public Boolean bStreamBased;
       public EnumRetentionType nRetentLevel;
       public Int32 lSqlDbVersion;
       public UInt64 nBackupSize;
       public decimal nFirstLSN;
       public decimal nLastLSN;
       public double bkStartDate;
       public double bkFinishDate;
       public Boolean bHasForkLSN;
       public string wszFirstRecoveryId;
       public string wszLastRecoveryId;
       public Boolean bIsBackupDatavault;
       public Boolean bLocalBackup;
       public Boolean bRemoteBackup;
       public EnumRemoteRetentionType nRemoteRetentLevel;
       public EnumDBCCResult nRemoteDBCC;
       public string wszDataSet;
       public Int32 nBackupVersion;
       public Int32 nBackupVersionSIF;

       /// <summary>
       /// This is an index into pRemoteBackups, and nRemoteBackup holds that array's length.
       /// </summary>
       public Int32 nSelRemoteBackup;	// For GUI, index in pRemoteBackups[] above
       public Int32 nRemoteBackup;		// Count of native remote snapshots (as remote LUNs) for this full backup

       public SmSqlNativeRemoteVolumeInfo[] pRemoteBackups;	// for GUI, native snapshots as remote LUNs for this full backup

       public SmSqlDataSetByVdisk pByVdiskSet;  // restore by vdisk only

       public SMFW.EnumFlexCloneDestVolumeStatus eDestVolumesState;
       public EnumHasSnapMirror eHasSnapMirror;

       public Boolean IsBkIntervalValid()
       {
           // A bkStartDate of 0 means no interval was recorded. Any non-zero OLE Automation date
           // counts as valid.
           return (0 != bkStartDate);
       }

       public System.DateTime GetBkIntervalStart()
       {
           // The test repeats IsBkIntervalValid, so an unset start gives DateTime.MinValue and
           // never the OLE base date of 30 Dec 1899.
           return (0 != bkStartDate ?
                   DateTime.FromOADate(bkStartDate) : DateTime.MinValue);
       }

       /// <summary>A member-wise copy, so one view of a backup can select its own remote copy.</summary>
       public SmSqlDataSetBackup Copy()
       {
           return (SmSqlDataSetBackup)MemberwiseClone();
       }
    }

    [Serializable]
    public class SmSqlDataSetByVdiskLogDb
    {
       public string wszDbName;
       public uint cLogs;
       public SmSqlDataSetBackup[] pByVLogSet;

       public Boolean bSortOnLSN;

    }

    [Serializable]
    public class SmSqlDataSetByVdiskLogInstance
    {
       public string wszInstance;
       public string wszBackupSvrName;
       public uint cByVDbs;
       public SmSqlDataSetByVdiskLogDb[] pByVDbSet;
    }

    [Serializable]
    public class SmSqlDataSetByVdiskLogs
    {
       public uint cByVInstance;
       public SmSqlDataSetByVdiskLogInstance[] pByVInstanceSet;
    }

    [Serializable]
    public class SmSqlDataSetFileGroup
    {
       public string wszFGName;
       public uint cSets;
       public SmSqlDataSetBackup[] pFullSet;
    }

    [Serializable]
    public class SmSqlRestoreByVdiskReplicas
    {
       public uint cReplicas;
       public string[] ppwszReplicaServers;
    }

    [Serializable]
    public class SmSqlDataSetDatabase
    {
       public string wszDbName;
       public string wszDbSIFDir;
       public string wszAGName;
       public Int32 bIsJoined;

       public uint cFGs;
       public SmSqlDataSetFileGroup[] pFGSet;

       public EnumFetchLogbackups eFetchLogBackups;

       public Boolean bSortOnLSN;	// Used for wasted local disk

       public uint cLogSets;
       public SmSqlDataSetBackup[] pLogSet;

       // AlwaysOn data
       public uint cReplicas;
       public string[] pwszReplicaServers;

        // restore pby Vdisk
       public SmSqlDataSetByVdiskLogs pLogsByVdisk;

       public uint cvByVdiskDbs;
       public string[] ppwszvDbName;
       public string[] ppwszvInstance;

       // restore from replicas
       public SmSqlRestoreByVdiskReplicas[] pvDbReplicaServers;
    }

    [Serializable]
    public class SmSqlDataSetDatabases
    {
       public string wszServer;
       public Boolean bByVdisk;  // Restore by VDISK only
       public Boolean bLoadAttempted;

       public uint cDBs;
       public SmSqlDataSetDatabase[] pDbSet;
    }

    [Serializable]
    public class SmSqlDataSetInstances
    {
       public string wszHost;
       public uint cHosts;
       public SmSqlSQLHost2[] rgHosts;
       public uint cInstances;
       public SmSqlDataSetDatabases[] pDBsSet;
    }

    [Serializable]
    public class SmSqlRestoreLogOneByVdisk
    {
        public Int32 nLogSetInstanceIndex;
        public Int32 nLogSetDbIndex;
        public Int32 nLogByVDiskStartIndex;  // Restore by VDISK only
        public Int32 nLogByVDiskCount;       // Restore by VDISK only

        public double dblPointInTime;
        /// <summary>
        /// Text form of the point in time, in the layout MM/DD/YYYY HH:MM:SS.
        /// </summary>
        public string wszPointInTime; 	// MM/DD/YYYY HH:MM:SS
        public Boolean bPointInTime;		// Restore by VDISK only
        public string wszMarkName;
        public string wszMarkTime;
        public Boolean bUseRestoreToMark;
        public Boolean bRestoreBeforeMark;

        /// <summary>
        /// Sets the numeric time, its text form and the flag together, so that they stay consistent
        /// with each other.
        /// </summary>
        public void SetPointInTime(double dblPointInTime, string wszPointInTime, Boolean bPointInTime)
        {
            this.dblPointInTime = dblPointInTime;
            this.wszPointInTime = wszPointInTime;
            this.bPointInTime = bPointInTime;
        }
    }

    [Serializable]
    public class SmSqlRestoreLogByVdisk
    {
        public uint cByVdiskDbs;
        public SmSqlRestoreLogOneByVdisk[] pOneLog;
    }

/*
 *  doesn't have to be all that flexible - only restore FG flag for restoring from tape
 *  includes Log restore!
*/
    [Serializable]
    public class SmSqlRestoreDbIn
    {
       /// <summary>
       /// A new request defaults to the SMSQL_RESTORE action. Callers change
       /// restoreJobControlAction only to request some other action.
       /// </summary>
       public SmSqlRestoreDbIn()
       {
           restoreJobControlAction = SMFW.SMRestoreAction.SMSQL_RESTORE;
       }

       public string wszSQLInstance;     // New to be restored
       public string wszOldInstance;
       public string wszOldHost;
       public string wszNewServer;		// New to be restored
       //for restoring a SQL database locally this should be left blank
       public string wszNewDbName; 		// New to be restored

       public string wszTimeStamp;		// Note: All need restoring

       public string wszFGName;		// Note: Fetch logs needs this only!
       public Int32 nFullBkIndex;
       public Int32 nFileGroupIndex;

       public Int32 nLogBkStartIndex;	// local restore by replica only! - fetch logs (nLogBkStartIndex and nLogBkCount are for restore db)
       public Int32 nLogBkCount;		// local restore by replica only! -  fetch logs

       public Boolean bRecovery;

       public Boolean bPointInTime;		// Never used by fetch logs!
       public string wszPointInTime; 	// MM/DD/YYYY HH:MM:SS
       public string wszMarkName;
       public string wszMarkTime;
       public Boolean bUseRestoreToMark;
       public Boolean bRestoreBeforeMark;
       public Boolean bStreamBased;
       public Boolean bNoLogBackup;
       public Boolean bLogBackFailAbort;

       public Boolean bKeepReplication;
       public Boolean bRecoverNoRestore;
       public Boolean bForceRestore;
       /// <summary>
       /// Must be an empty string when no standby file is used.
       /// </summary>
       public string wszStandbyFile; 	// Added over 6.0 Must be empty if not used
       public Boolean bByVdisk;     // Restore by VDISK only

       //Here are other options
       public Boolean bVerify;
       public Boolean bAttachDb;		// Restore attach
       public string wszDBCCOptions;

       public string wszMountSQLSvr;	// local restore by replica only - fetch logs
       public Boolean bMountNTAuth;		// local restore by replica only - fetch logs
       public string wszMountLogin;		// local restore by replica only - fetch logs
       public string wszMountPasswd;	// local restore by replica only - fetch logs
       public Boolean bMountDB;			// local restore by replica only - fetch logs
       public Boolean bMountOnly;		// local restore by replica only - fetch logs
       public Boolean bArchiveOnly;		// local restore by replica only - fetch logs

       public Boolean bRestoreFromOther;	// Restore to different location/server

       public Boolean bUseDrvAvail; // local restore by replica only - fetch logs
       public string wszMountDir;		// local restore by replica only - fetch logs

       public Boolean bCloneResync; // Fail-over Clone Resync
       public Boolean bTerminateConnection;
       public Boolean bQuickCutoff;

       public SmSqlRestoreLogByVdisk pLogByVDisk;	// Restore by VDISK only

       // DR
       public Boolean bUseRemoteBackup;
       public Boolean bNoLocalAccessToRemoteBackup;	// Restore without DR terminology
       public string wszProxyServer;            	// If running DR-restore from other than backup server was selected

       public Boolean bRunVerifOnDestVolumes;
       public SMFW.SmwSrcDestVolumeList overrideUserSelectedDestVolumeList;
       public SMFW.SMRestoreAction restoreJobControlAction; // Enable/disable restore.. default to SMSQL_RESTORE.

       // Pre command
       public Boolean bRunCmdPre;
       public string wszRunCmdHostPre;
       public string wszRunCmdPathPre;
       public string wszRunCmdArgsPre;
       public EnumHandleCmdError eRunCmdHandleErrorsPre;

       // Post command
       public Boolean bRunCmd;
       public string wszRunCmdHost;
       public string wszRunCmdPath;
       public string wszRunCmdArgs;
       public EnumHandleCmdError eRunCmdHandleErrors;

       // Restore clone overrides
       public Boolean bChangeClonePath; // restore to alternate location

       // AlwaysOn specific restore settings
       // used with restore from node to determine whether clone AG should be created
       public Boolean bReseed;
       public Boolean bCloneReplica;
       // AlwaysOn-related settings .. to be set by service
       public Boolean bSyncRep;
       public Boolean bFailMode;
       public Boolean bReadableSecondary;
       // AlwaysOn-related settings .. to be set by GUI
       // used with restore from primary to interact with plugins
       public Boolean bInternalCall;
       public string  wszAlwaysOnNode;
       public string  wszPrimarySvr;
       public string  wszOldSvr;

       public EnumBackupToShareType nBackupToShareType;

       public Boolean bRstLocation;
       public SmSqlNewRestorePath pNewRstPath;
    }

/*
 * this will allow restore to multiple instances (and make changes later)
 * but it will be called in big bungle - same level array of Db restore (1 and only 1 restore per snapshot - so no logging necessary)
 */
    [Serializable]
    public class SmSqlRestoreIn
    {
       public string wszHost;
       /// <summary>
       /// For requests from the GUI, all databases share this one timestamp.
       /// </summary>
       public string wszTimeStamp;		// In case of GUI this will be same for all databases!

       /// <summary>
       /// cRstDBs has to match the length of pRestoreDbsIn.
       /// </summary>
       public uint cRstDBs;
       public SmSqlRestoreDbIn[] pRestoreDbsIn;
    }

    [Serializable]
    public class SmSqlSnapInfoMultiDbPerDisk
    {
       public Boolean bBadSIF;
       public Int32 nDisk;   // this is a diskID for MPS root case
       public Int32 nMultiDBsDiskID;
       public EnumLunType eDbVDType;
       public string wszSIFPath;

       public Int32 nOldIndex;
       public Int32 nDisk2;
       public String wszHost;
    }

    [Serializable]
    public class SmSqlSnapInfosMultiDbPerDisk
    {
       public uint cShareDisks;
       public SmSqlSnapInfoMultiDbPerDisk[] pMDbSet;
    }


    // 0 = just get info and return
    // 1 = consistency checks and return

    // 2 = delete corrupted snapshot in addition to consistency checks
    // 3 = update statistics in addition to consistency checks
    // 4 = 2+3

    [Serializable]
    public class SmSqlConfigIn
    {
        /// <summary>
        /// An empty value means the SIF file is not read. Otherwise the value is what gets searched
        /// for.
        /// </summary>
        public string wszTimeStamp;	// EMPTY if no need to read SIF file, else contents to search

        public Boolean bDBCC;
        public Boolean bDBCC2;
        public Boolean bDelete;
        public Boolean bUpdateStatistics;
        public Boolean bConfigDataSet;

        public Boolean bInternalCall;
        public Boolean bConfigSnapvault;
    }

    [Serializable]
    public class SmSqlSnapshotDeletePreview
    {
       public Boolean bSnapInfo;
       public string wszSnapShotName;
       public string wszFilerName;
       public string wszVolName;
       /// <summary>
       /// cwNumVLDs counts the entries in wszVLD.
       /// </summary>
       public uint cwNumVLDs;
       public uint hr;
       public string[] wszVLD;
    }

    [Serializable]
    public class SmSqlSnapshotDeletePreviewList
    {
       public uint cwDelSnapShotPreviewCount;
       public SmSqlSnapshotDeletePreview[] delSnapShotPreview;
    }

    [Serializable]
    public class MountSnapshotInfo
    {
       public string wszSnapshot;

       public string wszSIFPath;
       public SmSqlDatabases pDbs;

       public SmSqlDatabases pNewDbs;
       public uint nDbCount;
       public string[] ppwszNewDbName;

       public uint nDiskCount;
       /// <summary>
       /// The old and new drive arrays are parallel, and nDiskCount gives their length.
       /// </summary>
       public string[] ppwszDrv;	// OLD-mounted address
       public string[] ppwszNewDrv;    //drive\mount path for the mounted snapshot.

       public string wszDataSet;
       public uint nBackupVersion;

       public SMFW.SmwSrcDestVolume[] pSrcDestVolumeList; // for mounting clones in DR case

       public Boolean[] pbDrvDatabaseHasBadDestVolumes;
    }

    [Serializable]
    public class MountInfo
    {
       public string wszSQLServer;
       public string wszVLDComputer;
       public string wszDBCCOptions;

       public Boolean bAttachDb;
       public Boolean bPreserveMount;
       public Boolean bDBCC;
       public Boolean bRWMount;

       public string wszMountDbName;// db name for restoring old sql servers
       //drive letter/mount path
       public Boolean bUseDrvAvail;       // Specifies drive letter
       public string wszMountDir;

       // Mount as any Windows user
       public Boolean bMountNTAuth;	    //never used by cli/service combo, just an artifact from old system

       public string wszMountLogin; //never used by cli/service combo, just an artifact from old system
       public string wszMountPasswd; //never used by cli/service combo, just an artifact from old system

       public uint cSnapshots;
       public MountSnapshotInfo[] pMountSnap;

       // DR
       public Boolean bVerifyOnRemoteBackup;    // CLI run verif on remote backup
       public Boolean bRemoteBackupFirst;	// DR
       // Volume retention
       public EnumRemoteRetentionType nRemoteRetentLevel;	// DR

       public Boolean bRunVerifnOnDestVolumes;

       public Boolean bMonitorSnapmirrorUpdateProgress;
       public SMFW.SmwVerifyOnDestVolumeSettings pRemoteVerifnOnDestVolumeSettings;

       public SMFW.SmwSrcDestVolume[] pOverrideUserSelectedDestVolumeList; // for mounting clones in DR case

       public Int32 nVaultSet;
    }

    [Serializable]
    public class SmNotifyMessage
    {
       public string wszText;
       public uint hrResult;
       public uint hrLast;
    }

    //appendix a (those bold)
    [Serializable]
    public class SmNotifyInfo
    {
        public string wszSmtpServer;
        public string wszFrom;
        public string wszTo;
        public string wszSubject;

        public Boolean bNotifyAuto;
        public Boolean bLongMsg;
        public Boolean bAttachment;
        public Boolean bFailedReport;
        public Boolean bEnableEMS;

        public Boolean bEnableAsup;
        public Boolean bEnableAsupOnFail;

        public Boolean bNotifyRestore;
        public Boolean bNotifyConfig;
    }

    [Serializable]
    public class SmSqlClusterNodes
    {
        public string strActiveNode;
        public Int32 cNodeCount;

        public string [] NodeName;
    }


    //Data policy is unique name/description combination which is associated with each backup
    [Serializable]
    public class SmeDataSetPolicy
    {
        public SmeDataSetPolicy()
        {
        }

        public string strPolicyName;
        public string strPolicyDescription;
    }

    [Serializable]
    public class SmeDataSetPolicyList
    {
        public Int32 nPolicyCount;
        public SmeDataSetPolicy[] rgPolicy;
    }

    [Serializable]
    public class SmSqlDataSet
    {
        //Dataset_Name mapped to DataSet Attribute DataSet_Name
        [XmlElement(ElementName = "DataSet_Name")]
        public string DataSetName;

        //Dataset mapped to ArrayList and Database_Name element within it.
        [XmlArray("DataSet")]
        [XmlArrayItem(ElementName = "Database_Name", Type = typeof(string))]
        public System.Collections.ArrayList rgDbs;
    }

    [Serializable]
    public class SmSqlDataSets
    {
        //SQLServer_Instance mapped to Instance Attribute
        [XmlElement(ElementName = "SQLServer_Instance")]
        public string ServerName;

        //DataSets mapped to Arraylist and Dataset
        [XmlArray("DataSets")]
        [XmlArrayItem(ElementName = "DataSet", Type = typeof(SmSqlDataSet))]
        public System.Collections.ArrayList rgDataSet;
    }

}
