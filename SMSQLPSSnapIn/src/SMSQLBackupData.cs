/*
 * Holds the settings of one backup request as public fields that callers fill in, with no behavior
 * of its own. By default the server, SQL instance and mount server are the local machine name, and
 * both connections use Windows authentication. Retention counts and days start at -1 and one
 * backup is verified. The SQL log is truncated, the management group is "standard" and remote
 * retention is daily.
 */
using System;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLPSSnapIn
{
    //added as a part of new backup cmdlets
    public class SMSQLBackupData
    {
        /// <summary>
        /// As a const it is shared by every instance and compiled into any code that reads it.
        /// </summary>
        public const string vaultRelationPrefix = "VaultSet-";

        public string m_strServer                   = Environment.MachineName;
        public bool m_bNTAuth                       = true;
        public string m_strUserName                 = String.Empty;
        /// <summary>
        /// Left null, unlike the user name; if passed as the password to
        /// SMSQLPSAgent.HandleAuthenticationMode, null makes it look up a stored password instead
        /// of using the value.
        /// </summary>
        public string m_strPassword;
        public string m_strSqlSrvInstance           = Environment.MachineName;
        public string m_strVerifyServerInstance     = String.Empty;
        public string m_strMountServer              = Environment.MachineName;
        public string m_strMountServerLogin         = String.Empty;
        /// <summary>
        /// Also null by default, with the same meaning if passed as a password to
        /// HandleAuthenticationMode.
        /// </summary>
        public string m_strMountServerPassword;
        public bool   m_bMountNTAuth                = true;

       
        public bool   m_bDelInExus;
        public bool   m_bNoRetUTM;
        public int    m_nRetainBackups              = -1;
        /// <summary>
        /// Day limits are floats, so fractional days can be held; each count and day pair here and
        /// below starts at -1.
        /// </summary>
        public float  m_nRetainDays                 = -1;

        public int    m_nRetainShareBackups         = -1;
        public float  m_nRetainShareDays            = -1;

        public int RetainUtmBackups                 = -1;
        public float RetainUtmDays                  = -1;

        public bool   bGenericNaming;
        public bool   bGenericNamingAdvanced;

        public string m_strLunVolumeToBackup;

        public bool   m_bUseMountPoint;
        public string m_strMountPointDir            = String.Empty;
        public bool   m_bDoTrnLogBkupAfrDbBkp;
        public bool   m_bUseDrvAvail;

        public string m_strManagementGroup          = "standard";
        /// <summary>
        /// Array fields start null, not empty, so readers need a null check before iterating.
        /// </summary>
        public string[] m_strDatabases;

        public string[] m_strAvailabilityGroups;
        public bool m_bPrimary;
        public bool m_bSecondary;
        public bool m_bCopyOnly;
        public bool m_bPreferredBackupReplica;
        public bool m_bCopyOnlyLogBackup;
        public int[] m_nBackupPriority;
        public EnumBackupToShareType m_nCopyLogBackupToShare;
        public string[] m_strFederatedGroups;

        /// <summary>
        /// Each instance builds its own command objects, constructed with true for the pre field
        /// and false for the post field.
        /// </summary>
        public SMSQLRunCmd m_RunCmdPre              = new SMSQLRunCmd(true);
        public SMSQLRunCmd m_RunCmdPost             = new SMSQLRunCmd(false);

        public bool   m_bUpdateMirror;
        public bool   m_bVerify;
        public bool   m_bTransactionLogBackupOnly;

        /// <summary>
        /// Starts at 1, while the other counts start at -1.
        /// </summary>
        public int    m_nVerifyBackups              = 1;

        public bool   m_bDelSnapofSnapInfo;

        public int    m_nRetainSnapofSnapInfo       = -1;
        public float  m_fRetainDaysSnapofSnapInfo   = -1;

        public bool   m_bSnapofSnapInfo;

        /// <summary>
        /// True by default, while the two versioned truncate flags start false.
        /// </summary>
        public bool   m_bTruncateSqlLog             = true;

        public bool   m_bTruncateSqlLog_ver51;
        public bool   m_bTruncateSqlLog_ver52;
        //for scheduling of performing SMSQLBackup operation

        public bool m_bMSCS;
        public bool m_bGenericName;
        public string m_strTime                     = String.Empty;
        public bool m_bRunLiveDBCCBefore;
        public bool m_bRunLiveDBCCAfter;
        public EnumDbccOption[] m_eDbccOptions;
        /// <summary>
        /// remoteRetention and strRemoteRetention are separate fields, both starting at daily;
        /// changing one does not change the other.
        /// </summary>
        public EnumRemoteRetentionType remoteRetention = EnumRemoteRetentionType.Daily_SM; //default
        public string strRemoteRetention            = "Daily";
        public string m_strMark = String.Empty;
        public string m_strMarkDesc = String.Empty;

        // For verification on vault
        public bool   m_bVerifyDestinationvolume;
        public string[] m_strVerifyOnDestVolumes;


        // For verification primary only option
        public bool m_bAttachDatabase;

        // WAF
        public bool bVerifyOnDestVols;
        public string[] lstVerifyDestVols;

        // Archive Backup
        public bool bArchiveBackup;
        public bool bArchiveVerify;
        public string m_VaultSet                    = String.Empty;
    }
}
