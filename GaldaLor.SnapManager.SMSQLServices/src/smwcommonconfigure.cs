/*
 * Defines the data classes for shared configuration and for backup and restore results. The
 * configuration classes carry both XmlElement and DataMember attributes, so XmlSerializer writes
 * them under the uppercase element names while the WCF data contract uses the field names.
 * SmwCommonConfigure is the root, holding the notification, verification, report folder,
 * monitoring, backup, destination verification, scheduled job and run-command groups;
 * verification, backup and run-command settings split further into client and server halves. The
 * result classes are only [Serializable] and pair arrays or lists with separate count fields that
 * callers must keep in step.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GaldaLor.SnapManager.SMSQLServices
{
    #region Property Classes
    #region CommonConfigure
    [Serializable]
    [DataContractAttribute]
    public class SmwEmailNotifyInfo 
    {
        /// <summary>
        /// Nothing is set, so strings start null and flags false until filled in or deserialized.
        /// </summary>
        public SmwEmailNotifyInfo()
        {
        } // SmwEmailNotifyInfo

        [XmlElement(ElementName = "SMTP_SERVER"), DataMemberAttribute]
        public String strSmtpServer;

        [XmlElement(ElementName = "FROM"), DataMemberAttribute]
        public String strFrom;

        [XmlElement(ElementName = "TO"), DataMemberAttribute]
        public String strTo;

        [XmlElement(ElementName = "SUBJECT"), DataMemberAttribute]
        public String strSubject;

        /// <summary>
        /// Flags default to false, so when this element is missing from the XML being read, the
        /// option stays off.
        /// </summary>
        [XmlElement(ElementName = "NOTIFY_AUTO"), DataMemberAttribute]
        public bool bNotifyAuto;

        [XmlElement(ElementName = "LONG_MSG"), DataMemberAttribute]
        public bool bLongMsg;

        [XmlElement(ElementName = "AS_ATTACHMENT"), DataMemberAttribute]
        public bool bAttachment;

        [XmlElement(ElementName = "SEND_ON_FAILURE"), DataMemberAttribute]
        public bool bFailedReport;
    }

    /// <summary>
    /// Nests the email settings under SEND_EMAIL_NOTIFICATION, with the EMS and ASUP flags stored
    /// beside them.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public class SmwNotifyInfo 
    {
        public SmwNotifyInfo() {
        } // SmwNotifyInfo

        [XmlElement(ElementName = "SEND_EMAIL_NOTIFICATION"), DataMemberAttribute]
        public SmwEmailNotifyInfo emailNotifyInfo;

        /// <summary>
        /// XmlIgnore keeps the server name out of the XML, while DataMember still carries it over
        /// WCF.
        /// </summary>
        [XmlIgnore, DataMemberAttribute]
        public String strServer;

        [DataMemberAttribute, XmlElement(ElementName = "EMS_ENABLED")]
        public bool bEnableEMS;

        [XmlElement(ElementName = "ASUP_ENABLED"), DataMemberAttribute]
        public bool bEnableAsup;

        [DataMemberAttribute, XmlElement(ElementName = "ASUP_ON_FAIL")]
        public bool bEnableAsupOnFail;
    }

    [Serializable]
    [DataContractAttribute]
    public class SmwVerifyInfoOnClient 
    {
        public SmwVerifyInfoOnClient() {
        } // SmwVerifyInfoOnClient

        [XmlElement(ElementName = "VERIFICATION_SERVER"), DataMemberAttribute]
        public String strVerServer;

        [XmlElement(ElementName = "VER_SERVER_NTAUTH"), DataMemberAttribute]
        public bool bNTAuth;

        [XmlElement(ElementName = "VER_SERVER_LOGIN"), DataMemberAttribute]
        public String strMountServerLogin;

        [XmlElement(ElementName = "VER_DBCC_NOINDEX"), DataMemberAttribute]
        public bool bNoIndex;

        [XmlElement(ElementName = "VER_DBCC_ALL_ERROR_MSG"), DataMemberAttribute]
        public bool bAllErrMsg;

        [XmlElement(ElementName = "VER_DBCC_NO_INFO_MSGS"), DataMemberAttribute]
        public bool bNoInFoMsg;

        [XmlElement(ElementName = "VER_DBCC_TABLOCK"), DataMemberAttribute]
        public bool bTabLock;

        [XmlElement(ElementName = "VER_DBCC_PHYSICAL_ONLY"), DataMemberAttribute]
        public bool bPhyOnly;

        [XmlElement(ElementName = "VER_DBCC_ATTACH_DB"), DataMemberAttribute]
        public bool bAttachDb;

        [XmlElement(ElementName = "VER_DBCC_BEFORE_MIGRATION"), DataMemberAttribute]
        public bool bDBCC;

        [XmlElement(ElementName = "VER_DBCC_AFTER_MIGRATION"), DataMemberAttribute]
        public bool bDBCC2;

        [XmlElement(ElementName = "VER_DELETE_DB_FILE_ORIG"), DataMemberAttribute]
        public bool bDelete;

        [XmlElement(ElementName = "VER_RUN_UPDATE_STATISTICS"), DataMemberAttribute]
        public bool bUpdateStatistics;
    }

    [Serializable]
    [DataContractAttribute]
    public class SmwVerifyInfoOnSrvr 
    {
        public SmwVerifyInfoOnSrvr() {
        } // SmwVerifyInfoOnSrvr

        [XmlElement(ElementName = "AUTO_DRIVELETTER"), DataMemberAttribute]
        public bool bUseDrvLetterIfAvail;

        [XmlElement(ElementName = "MP_DIR"), DataMemberAttribute]
        public String strMountPointDir;
    }

    [Serializable]
    [DataContractAttribute]
    public class SmwVerifyInfo 
    {
        public SmwVerifyInfo() {
        } // SmwVerifyInfo

        /// <summary>
        /// A null group is left out of the XML by XmlSerializer and reads back as null, so users of
        /// this class must handle either half being absent.
        /// </summary>
        [XmlElement(ElementName = "VERIFICATION_CLIENT_SETTING"), DataMemberAttribute]
        public SmwVerifyInfoOnClient verifyInfoClient;
        [XmlElement(ElementName = "VERIFICATION_SERVER_SETTING"), DataMemberAttribute]
        public SmwVerifyInfoOnSrvr verifyInfoSrvr;
    }

    [Serializable]
    [DataContractAttribute]
    public class SmwBackupSettings 
    {
        public SmwBackupSettings() {
        } // SmwBackupSettings

        [XmlElement(ElementName = "BACKUP_CLIENT_SETTING"), DataMemberAttribute]
        public SmwBackupSettingsOnClient bkupSettingsClient;

        [XmlElement(ElementName = "BACKUP_SERVER_SETTING"), DataMemberAttribute]
        public SmwBackupSettingsOnSrvr bkupSettingsSrvr;
    }

    [Serializable]
    [DataContractAttribute]
    public class SmwCommonConfigure 
    {
        public SmwCommonConfigure()
        {
        }

        /// <summary>
        /// Each group is a separate object; any of them can be null, and a configuration read from
        /// XML that lacks a group's element keeps that group null.
        /// </summary>
        [DataMemberAttribute, XmlElement(ElementName = "NOTIFICATION")]
        public SmwNotifyInfo notifyInfo;
        [DataMemberAttribute, XmlElement(ElementName = "VERIFICATION")]
        public SmwVerifyInfo verifyInfo;

        [XmlElement(ElementName = "REPORT_DIRECTORY"), DataMemberAttribute]
        public String reportFolder;

        [DataMemberAttribute, XmlElement(ElementName = "MONITORING")]
        public SmwMonitorOption monitorSettings;
        [DataMemberAttribute, XmlElement(ElementName = "BACKUP")]
        public SmwBackupSettings backupSettings;
        /// <summary>
        /// The field name and the element name differ, so the data contract member is
        /// snapMirrorList while the XML element is VERIFICATION_ON_DESTINATION.
        /// </summary>
        [DataMemberAttribute, XmlElement(ElementName = "VERIFICATION_ON_DESTINATION")]
        public SmwVerificationOnDestination snapMirrorList;
        [DataMemberAttribute, XmlElement(ElementName = "SCHEDULE_JOBS")]
        public SmwScheduledJobList smScheduledJobList;
        [DataMemberAttribute, XmlElement(ElementName = "RUNCMD")]
        public SmwRuncmdSettings runcmdSettings;

    }

    [Serializable]
    [DataContractAttribute]
    public class SmwRuncmdSettings
    {
        public SmwRuncmdSettings()
        {
        }

        [DataMemberAttribute, XmlElement(ElementName = "RUNCMD_CLIENT_SETTING")]
        public SmwRuncmdSettingsOnClient cmdClient;

        [DataMemberAttribute, XmlElement(ElementName = "RUNCMD_SERVER_SETTING")]
        public SmwRuncmdSettingsOnSrvr cmdSrvr;
    }

    #endregion CommonConfigure

    #endregion Property Classes
    #region Operation Results

    #region Backup

    [Serializable]
    public class SmSqlBackupResult
    {
        /// <summary>
        /// The result list exists from the start so results can be added at once; the system
        /// database result stays null until it is set.
        /// </summary>
        public SmSqlBackupResult() 
        {
            lstBackupResults = new List<SmSqlBackupAllOut>();
            bkSysDbResults = null;
        }

        public List<SmSqlBackupAllOut> lstBackupResults;
        public SmSqlBackupAllOut bkSysDbResults;
    }

    [Serializable]
    public class SmSqlBackupResults
    {
        /// <summary>
        /// cHosts is a separate counter starting at 0; nothing here keeps it equal to
        /// ppBkResult.Count.
        /// </summary>
        public SmSqlBackupResults() 
        {
            ppBkResult = new List<SmSqlBackupResult>();
            cHosts = 0;
        }

        public uint cHosts;
        public List<SmSqlBackupResult> ppBkResult;
    }

    #endregion Backup

    #region Restore

    [Serializable]
    public class SmSqlRestoreOut
    {
        /// <summary>
        /// Strings start empty, not null, and hrRestore starts at 0.
        /// </summary>
        public SmSqlRestoreOut()
        {
            wszDatabase = String.Empty;
            wszResult = String.Empty;
        }

        public uint hrRestore;
        public String wszDatabase;
        public String wszResult;
    }

    [Serializable]
    public class SmSqlRestoreResult
    {
        /// <summary>
        /// Starts with no array and a count of 0; a caller that assigns restoreResults must set
        /// cwResults to match, since neither is derived from the other.
        /// </summary>
        public SmSqlRestoreResult()
        {
            cwResults = 0;
            restoreResults = null;
        }
        
        public int cwResults;
        public SmSqlRestoreOut[] restoreResults;
    }

    [Serializable]
    public class SmSqlRestoreOutInternal
    {
        /// <summary>
        /// Carries the same fields as SmSqlRestoreOut plus the snapshot, target instance, SnapInfo
        /// path and standby file, and every string starts empty.
        /// </summary>
        public SmSqlRestoreOutInternal()
        {
            wszDatabase = String.Empty;
            wszResult = String.Empty;
            wszSqlSnapshot = String.Empty;
            wszTargetSqlSrvInstance = String.Empty;
            wszSnapInfoPath = String.Empty;
            wszStandbyFile = String.Empty;
        }

        public uint hrRestore;
        public String wszDatabase;
        public String wszResult;
        public String wszSqlSnapshot;
        public String wszTargetSqlSrvInstance;
        public String wszSnapInfoPath;
        public String wszStandbyFile;
    }

    [Serializable]
    public class SmSqlRestoreResultInternal
    {
        /// <summary>
        /// The pre-command, post-command and operation codes start at 0, and both arrays start null
        /// with their counts at 0; cwResults and cInstances are set by the caller, not derived from
        /// the arrays.
        /// </summary>
        public SmSqlRestoreResultInternal()
        {
            cwResults = 0;
            restoreResultsInt = null;
            cInstances = 0;
            pDbsTarget = null;
            hrPreCmd = 0;
            hrPostCmd = 0;
            hrOperation = 0;
        }
        
        public uint hrPreCmd;
        public uint hrPostCmd;
        public uint hrOperation;
        public int cwResults;
        public SmSqlRestoreOutInternal[] restoreResultsInt;
        public uint cInstances;
        public SmSqlDatabases[] pDbsTarget;
    }

    #endregion Restore

    #endregion Operation Results

    #region SM Pri-Snap

    /// <summary>
    /// Without XmlElement or DataMember attributes, XmlSerializer writes these fields under their
    /// own names.
    /// </summary>
    [Serializable]
    public class SmSqlMonitorOption 
    {
        public SmSqlMonitorOption() {
        } // SmSqlMonitorOption

        public String strRptOClock;
        public int nIntervalHours;
        public bool bRptBackup;
        public bool bRptVerify;
        public bool bRptClone;
    }

    [Serializable]
    public class SmSqlTransLogMarkInfo 
    {
        public SmSqlTransLogMarkInfo() {
        } // SmSqlTransLogMarkInfo

        // Name of database for transaction log mark
        public String wszDbName;
        // Name of transaction log mark
        public String wszMarkName;
        // Description for the transaction log mark
        public String wszDescription;
        // Log sequence number for the transaction log mark
        public String wszLSN;
        // Time of the transaction log mark
        public String wszMarkTime;
    }

    /// <summary>
    /// nMarkCount is not derived from rgMarks, which stays null until assigned.
    /// </summary>
    [Serializable]
    public class SmSqlTransLogMarkList 
    {
        public SmSqlTransLogMarkList() {
        } // SmSqlTransLogMarkList

        // # log marks available
        public int nMarkCount;
        // Log mark details
        public SmSqlTransLogMarkInfo[] rgMarks;
    }

    #endregion SM Pri-Snap

} // SMSQLServices
