/*
 * Defines the settings objects that the SnapManager SQL services persist as XML and exchange over
 * WCF. These cover backup retention, pre and post run-commands for each operation, verification
 * destinations, scheduled jobs with their trigger lists or SQL Agent schedules, monitor reporting
 * options, and volume and file group records. On each field, XmlElement or XmlArray fixes the XML
 * tag, and DataMember adds the field to the data contract. ConvertVersion50RunCmdSettings moves
 * the single run-command that the older backup server settings held into the post-command slots
 * for backup and verify, then drops the old object. SMTrigger copies task scheduler trigger fields
 * in when it is constructed and copies them back out through SetSmTrigger.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using TaskSchedulerInterop;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Runtime.Serialization;
using System.ServiceModel.Configuration;
using TaskScheduler;


namespace GaldaLor.SnapManager.SMSQLServices
{ 
    #region BackupSetting
    [Serializable]
    [DataContract]
    public class SmwBackupSettingsOnClient
    { 
        /// <summary>
        /// XmlSerializer reads and writes this field under the NAMING_CONVENTION tag, not its field
        /// name, so renaming the field is XML-compatible, but changing the tag breaks existing
        /// settings files.
        /// </summary>
        [DataMember] [XmlElement(ElementName = "NAMING_CONVENTION")] public ulong uUseRecent; 
        /// <summary>
        /// This field has no XmlElement attribute, so XmlSerializer writes it under its own field
        /// name. Renaming it changes the XML it produces and reads.
        /// </summary>
        [DataMember] public ulong uUseRecentAdvanced;
        [DataMember] [XmlElement(ElementName = "BACKUP_SET_TO_KEEP")] public ulong uKeepLastNSnapshot; 
        [DataMember] [XmlElement(ElementName = "BACKUP_SET_TO_KEEP_IN_DAYS")] public ulong uKeepLastNSnapshotOlder;         
        [DataMember] [XmlElement(ElementName = "LOG_BACKUP_SET_TO_KEEP")] public ulong uKeepLastNSnapshotLogs;       
        [DataMember] [XmlElement(ElementName = "LOG_BACKUP_SET_TO_KEEP_IN_DAYS")] public ulong uKeepLastNSnapshotLogsOlder; 
        [DataMember] [XmlElement(ElementName = "DELETE_BACKUPS_OPTION")] public ulong uKeepLastNSnapshotOpt; 
        [DataMember] [XmlElement(ElementName = "DELETE_LOG_BACKUPS_OPTION")] public ulong uKeepLastNSnapshotLogOpt;        
        [DataMember] [XmlElement(ElementName = "BACKUP_SET_TO_VERIFY")] public ulong uVerifyLastNSnapshot; 
        /// <summary>
        /// This field and the DELETE_BACKUPS_OPTION_UTM field are uint, while the retention counts
        /// above are ulong.
        /// </summary>
        [DataMember] [XmlElement(ElementName = "BACKUP_SET_TO_KEEP_UTM")] public uint uKeepLastNSnapshotUtm; 
        /// <summary>
        /// This value is held as a string, unlike the numeric retention fields around it, so any
        /// numeric use requires a parse by the caller.
        /// </summary>
        [DataMember] [XmlElement(ElementName = "BACKUP_SET_TO_KEEP_IN_DAYS_UTM")] public string uKeepLastNSnapshotOlderDayUtm;          
        [DataMember] [XmlElement(ElementName = "DELETE_BACKUPS_OPTION_UTM")] public uint uKeepLastNSnapshotOptUtm; 

        /// <summary>
        /// XmlIgnore keeps this field out of the XML file, and because it lacks DataMember it is
        /// not part of the data contract either.
        /// </summary>
        [XmlIgnore] public String strRunCmdComputer;
    }
    [Serializable]
    [DataContract]
    public class SmwBackupSettingsOnSrvr
    {
        /// <summary>
        /// ConvertVersion50RunCmdSettings reads these three fields. Once it succeeds, the whole
        /// object is set to null, so the fields are no longer written back.
        /// </summary>
        [DataMember] [XmlElement(ElementName = "RUN_CMD_HOST")] public String strRunCmdHost_DEPRECATED_V50;        
        [DataMember] [XmlElement(ElementName = "RUN_CMD_PATH")] public String strRunCmdPath_DEPRECATED_V50;       
        [DataMember] [XmlElement(ElementName = "RUN_CMD_ARGUMENT")] public String strRunCmdArgs_DEPRECATED_V50;      
    }
    #endregion

    #region Runcmd Setting
    [Serializable]
    [DataContract]
    public class SmwRuncmdSettingsOnClient
    {
        /// <summary>
        /// XmlIgnore keeps this field out of the XML file, and it is not a DataMember, so it does
        /// not travel in the data contract.
        /// </summary>
        [XmlIgnore] public String strRunCmdComputer;        
    }
    /// <summary>
    /// Holds one pre/post command set for each operation. The version 5.0 conversion fills only
    /// cmdBackup and cmdVerify and leaves restore and clone as they are.
    /// </summary>
    public class SmwRuncmdSettingsOnSrvr
    {
        [DataMember] [XmlElement(ElementName = "RUN_CMD_BACKUP")] public SmwRuncmdSettingsForOp cmdBackup; 
        [DataMember] [XmlElement(ElementName = "RUN_CMD_VERIFY")] public SmwRuncmdSettingsForOp cmdVerify;
        [DataMember] [XmlElement(ElementName = "RUN_CMD_RESTORE")] public SmwRuncmdSettingsForOp cmdRestore; 
        [DataMember] [XmlElement(ElementName = "RUN_CMD_CLONE")] public SmwRuncmdSettingsForOp cmdClone; 

    }
    [Serializable]
    [DataContract]
    public class SmwRuncmdSettingsForOp
    {
        /// <summary>
        /// The Pre fields describe the command to run before the operation. Host, path and
        /// arguments are kept as separate strings.
        /// </summary>
        [DataMember] [XmlElement(ElementName = "RUN_CMD_HOST_PRE")] public String strCmdHostPre;        
        [DataMember] [XmlElement(ElementName = "RUN_CMD_PATH_PRE")] public String strCmdPathPre;        
        [DataMember] [XmlElement(ElementName = "RUN_CMD_ARGUMENT_PRE")] public String strCmdArgsPre;        
        /// <summary>
        /// Selects what happens when the pre command fails. The conversion below never sets this
        /// value.
        /// </summary>
        [DataMember] [XmlElement(ElementName = "RUN_CMD_HDLERROR_PRE")] public EnumHandleCmdError eCmdHandleErrorsPre;       
        /// <summary>
        /// The Post fields describe the command to run after the operation. These are the only
        /// slots the version 5.0 conversion writes.
        /// </summary>
        [DataMember] [XmlElement(ElementName = "RUN_CMD_HOST_POST")] public String strCmdHostPost;        
        [DataMember] [XmlElement(ElementName = "RUN_CMD_PATH_POST")] public String strCmdPathPost;        
        [DataMember] [XmlElement(ElementName = "RUN_CMD_ARGUMENT_POST")] public String strCmdArgsPost;        
        [DataMember] [XmlElement(ElementName = "RUN_CMD_HDLERROR_POST")] public EnumHandleCmdError eCmdHandleErrorsPost;       

        #region Version5.0
        /// <summary>
        /// Returns true only when old settings were moved. It returns false when the config, its
        /// backupSettings or bkupSettingsSrvr is null, or when host, arguments and path are all
        /// empty. For example, host "H" with empty arguments and path copies "H" into both post
        /// slots and returns true. Calling it a second time returns false, because the first call
        /// nulls bkupSettingsSrvr.
        /// </summary>
        public static bool ConvertVersion50RunCmdSettings(SmwCommonConfigure commonConfig)
        {
            SmwRuncmdSettingsOnSrvr cmdSrvr;
            SmwRuncmdSettingsForOp cmdBackup;
            SmwRuncmdSettingsForOp cmdVerify;
            bool bConverted = false;
            bool bValidOldSetting = false;

            if (null == commonConfig)
            {
                return false;
            }
            SmwBackupSettings bkupSettings = commonConfig.backupSettings;
            if (null == bkupSettings)
            {
                return false;
            }
            SmwBackupSettingsOnSrvr bkupSrvrSettings = bkupSettings.bkupSettingsSrvr;
            if (null == bkupSrvrSettings)
            {
                return false;
            }
            SmwBackupSettingsOnSrvr srvrConfig = bkupSrvrSettings;
            SmwRuncmdSettings runcmdSetting = commonConfig.runcmdSettings;            
            // Any missing link along runcmdSettings, cmdSrvr, cmdBackup and cmdVerify is created
            // here only as a local object. It is attached to the config after the decision to
            // convert, so an early return leaves the config untouched.
            if( null == runcmdSetting )
            {
                runcmdSetting = new SmwRuncmdSettings();
            }

            cmdSrvr = runcmdSetting.cmdSrvr;
            if (null == cmdSrvr)
            {
                cmdSrvr = new SmwRuncmdSettingsOnSrvr();
            }
            // When the config already holds cmdBackup or cmdVerify, these locals are the same
            // objects, so the copies below change them in place. Their existing post values are
            // overwritten, and their pre values are left alone.
            cmdBackup = cmdSrvr.cmdBackup;
            if (null == cmdBackup)
            {
                cmdBackup = new SmwRuncmdSettingsForOp();
            }
            cmdVerify = cmdSrvr.cmdVerify;
            if (null == cmdVerify)
            {
                cmdVerify = new SmwRuncmdSettingsForOp();
            }

            // The old single command becomes the post command of both backup and verify, so each
            // non-empty old field is copied to both.
            if (!String.IsNullOrEmpty(srvrConfig.strRunCmdHost_DEPRECATED_V50))
            {
                cmdBackup.strCmdHostPost = srvrConfig.strRunCmdHost_DEPRECATED_V50;
                cmdVerify.strCmdHostPost = srvrConfig.strRunCmdHost_DEPRECATED_V50; 
                bValidOldSetting = true;
            }
            if (!String.IsNullOrEmpty(srvrConfig.strRunCmdArgs_DEPRECATED_V50))
            {
                cmdBackup.strCmdArgsPost = srvrConfig.strRunCmdArgs_DEPRECATED_V50; 
                cmdVerify.strCmdArgsPost = srvrConfig.strRunCmdArgs_DEPRECATED_V50;
                bValidOldSetting = true;
            }
            // A non-empty path is copied whether or not host or arguments were set, so a path
            // alone still leads to a conversion.
            if (!String.IsNullOrEmpty(srvrConfig.strRunCmdPath_DEPRECATED_V50))
            {
                cmdBackup.strCmdPathPost = srvrConfig.strRunCmdPath_DEPRECATED_V50; 
                cmdVerify.strCmdPathPost = srvrConfig.strRunCmdPath_DEPRECATED_V50;
            }
            else if (false == bValidOldSetting)
            {
                return bConverted;
            }
            // Every converted post command is set to continue on error, replacing any error
            // setting the existing objects held.
            cmdBackup.eCmdHandleErrorsPost = EnumHandleCmdError.ContinueOnError;
            cmdVerify.eCmdHandleErrorsPost = EnumHandleCmdError.ContinueOnError;            
            // Dropping the deprecated object stops it from being written again and makes a
            // repeated call stop at the bkupSettingsSrvr null check.
            commonConfig.backupSettings.bkupSettingsSrvr = null;

            /* set the new runcmd settings */
            if (null == commonConfig.runcmdSettings)
            {
                commonConfig.runcmdSettings = runcmdSetting;
            }
            SmwRuncmdSettings pRuncmdSettings = commonConfig.runcmdSettings;
            if (null == pRuncmdSettings.cmdSrvr)
            {
                pRuncmdSettings.cmdSrvr = cmdSrvr;
            }
            // These assignments also store the objects when they came from the config. In that
            // case each assignment rewrites the same reference.
            commonConfig.runcmdSettings.cmdSrvr.cmdBackup = cmdBackup;
            commonConfig.runcmdSettings.cmdSrvr.cmdVerify = cmdVerify;            
            bConverted = true;

            return bConverted;
        }
        #endregion

    }
    #endregion
    #region Verification Settings
    /// <summary>
    /// KnownType tells the data contract serializer what element type the untyped ArrayList fields
    /// hold. The XmlArrayItem Type does the same job for XmlSerializer.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(SmwSrcDestVolume1))]
    public class SmwVerificationOnDestination
    {
        /// <summary>
        /// Selected and other available pairs are kept in separate lists, each under its own
        /// wrapper tag. The item tag names must match the stored XML exactly.
        /// </summary>
        [DataMember] [XmlArray("SELECTED_DESTINATIONS")] [XmlArrayItem(ElementName = "SELECTED_DESTINATION", Type = typeof(SmwSrcDestVolume1))] public ArrayList pSelectedSrcDestVols;
        [DataMember] [XmlArray("OTHER_AVAILABLE_DESTINATIONS")] [XmlArrayItem(ElementName = "AVAILBALE_DESTINATION", Type = typeof(SmwSrcDestVolume1))] public ArrayList pAvailSrcDestVols;
    }    
    #endregion Verification Settings

    #region class SmwSrcDestVolume1 : class contains details of source and destination volumes for verificaiton in configure form
    [Serializable]
    [DataContract]
    public class SmwSrcDestVolume1
    {
        /// <summary>
        /// Each entry pairs a source filer and volume with a destination filer and volume, all as
        /// plain strings.
        /// </summary>
        [DataMember] [XmlElement(ElementName = "SOURCE_FILER")] public String strSrcFiler;
        [DataMember] [XmlElement(ElementName = "SOURCE_VOLUME")] public String strSrcVolume;
        [DataMember] [XmlElement(ElementName = "DESTINATION_FILER")] public String strDestFiler;
        [DataMember] [XmlElement(ElementName = "DESTINATION_VOLUME")] public String strDestVolume;
    }
    #endregion
    #region Select Schedule

    #region class SmwScheduledJobList
    [Serializable]
    [DataContract]
    public class SmwScheduledJobList
    {
        /// <summary>
        /// XmlElement on a List writes each job as a repeated JOB element with no wrapper element.
        /// A null list writes no JOB elements.
        /// </summary>
        [DataMember] [XmlElement(ElementName = "JOB")] public List<SmwScheduledJob> scheduledJobList;
    }
    #endregion
    #region class SmwScheduledJob
    [Serializable]
    [DataContract]
    public class SmwScheduledJob
    {
        /// <summary>
        /// A job carries both a task scheduler trigger list and a SQL Agent schedule. The
        /// serializers themselves do not require either to be set.
        /// </summary>
        [DataMember] [XmlElement(ElementName = "SCHEDULER")] public String scheduler;
        [DataMember] [XmlElement(ElementName = "JOB_NAME")] public String jobName;
        [DataMember] [XmlElement(ElementName = "HOST_NAME")] public String hostName;
        [DataMember] [XmlElement(ElementName = "START_DIR")] public String startDir;
        [DataMember] [XmlElement(ElementName = "APPLICATION_NAME")] public String applicationName;
        /// <summary>
        /// The parameters field is stored under the COMMAND tag, so its XML name differs from its
        /// field name.
        /// </summary>
        [DataMember] [XmlElement(ElementName = "COMMAND")] public String parameters;
        [DataMember] [XmlElement(ElementName = "START_TIME")] public String startTime;
        [DataMember] [XmlElement(ElementName = "SCHEDULES")] public SmwTriggerList smTriggerList;
        [DataMember] [XmlElement(ElementName = "SQLAGENTSCHEDULES")] public SmwSqlAgentJobSchedule smSqlJobSchedule;
    }
    #endregion
    #region class SmwTriggerList
    /// <summary>
    /// This class holds one wrapper per trigger kind, and each wrapper holds a List of the same
    /// SMTrigger type. The kind is therefore carried by the list a trigger sits in, as well as by
    /// its own Type value.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SmwTriggerList
    {
        [DataMember] [XmlElement(ElementName = "RUN_ONCE_TRIGGERS")] public SmwRunOnceTriggers runOnceTriggers;
        [DataMember] [XmlElement(ElementName = "DAILY_TRIGGERS")] public SmwDailyTriggers dailyTriggers;
        [DataMember] [XmlElement(ElementName = "WEEKLY_TRIGGERS")] public SmwWeeklyTriggers weeklyTriggers;
        [DataMember] [XmlElement(ElementName = "MONTHLY_DOW_TRIGGERS")] public SmwMonthlyDOWTriggers monthlyDOWTriggers;
        [DataMember] [XmlElement(ElementName = "MONTHLY_TRIGGERS")] public SmwMonthlyTriggers monthlyTriggers;
        [DataMember] [XmlElement(ElementName = "ONIDLE_TRIGGERS")] public SmwOnIdleTriggers onIdleTriggers;
        [DataMember] [XmlElement(ElementName = "ON_SYSTEM_START_TRIGGERS")] public SmwOnSystemStartTriggers onSysStartTriggers;
        [DataMember] [XmlElement(ElementName = "ON_LOGON_TRIGGERS")] public SmwOnLogonTriggers onLogonTriggers;
    }
    #endregion
    #region class SmwRunOnceTriggers
    [Serializable]
    [DataContract]
    public class SmwRunOnceTriggers
    {
        /// <summary>
        /// As with every trigger list here, XmlElement on the List writes each item as a repeated
        /// element directly inside the parent wrapper.
        /// </summary>
        [DataMember] [XmlElement(ElementName = "RUN_ONCE_TRIGGER")] public List<SMTrigger> runOnceList;
    }
    #endregion
    #region class SmwDailyTriggers
    [Serializable]
    [DataContract]
    public class SmwDailyTriggers
    {
        [DataMember] [XmlElement(ElementName = "DAILY_TRIGGER")] public List<SMTrigger> dailyList;
    }
    #endregion
    #region class SmwWeeklyTriggers
    [Serializable]
    [DataContract]
    public class SmwWeeklyTriggers
    {
        [DataMember] [XmlElement(ElementName = "WEEKLY_TRIGGER")] public List<SMTrigger> weeklyList;
    }
    #endregion
    #region class SmwMonthlyDOWTriggers
    [Serializable]
    [DataContract]
    public class SmwMonthlyDOWTriggers
    {
        [DataMember] [XmlElement(ElementName = "MONTHLY_DOW_TRIGGER")] public List<SMTrigger> monthlyDOWList;
    }
    #endregion
    #region class SmwMonthlyTriggers
    [Serializable]
    [DataContract]
    public class SmwMonthlyTriggers
    {
        [DataMember] [XmlElement(ElementName = "MONTHLY_TRIGGER")] public List<SMTrigger> monthlyList;
    }
    #endregion
    #region class SmwOnIdleTriggers
    [Serializable]
    [DataContract]
    public class SmwOnIdleTriggers
    {
        [DataMember] [XmlElement(ElementName = "ONIDLE_TRIGGER")] public List<SMTrigger> onIdleList;
    }
    #endregion
    #region class SmwOnSystemStartTriggers
    [Serializable]
    [DataContract]
    public class SmwOnSystemStartTriggers
    {
        [DataMember] [XmlElement(ElementName = "ON_SYSTEM_START_TRIGGER")] public List<SMTrigger> onSystemStartList;
    }
    #endregion
    #region class SmwOnLogonTriggers
    [Serializable]
    [DataContract]
    public class SmwOnLogonTriggers
    {
        [DataMember] [XmlElement(ElementName = "ON_LOGON_TRIGGER")] public List<SMTrigger> onLogonList;
    }
    #endregion
    #region class SmTriggerTypeData
    [Serializable]
    [DataContract]
    public class SmTriggerTypeData
    {
        /// <summary>
        /// These fields have no XmlElement attributes, so XmlSerializer uses their field names as
        /// tags. SMTrigger copies their members one by one.
        /// </summary>
        [DataMember] public TaskSchedulerInterop.Daily daily;
        [DataMember] public TaskSchedulerInterop.Weekly weekly;
        [DataMember] public TaskSchedulerInterop.MonthlyDate monthlyDate;
        [DataMember] public TaskSchedulerInterop.MonthlyDOW monthlyDOW;
    }
    #endregion
    #region class SmTrigger
    [Serializable]
    [DataContract]
    public class SMTrigger
    {
        /// <summary>
        /// Holds the copied trigger fields. It stays null after the parameterless constructor until
        /// deserialization or a caller sets it.
        /// </summary>
        [DataMember] [XmlElement(ElementName = "TASK_TRIGGER")] public SMTaskTrigger smTaskTrigger;
        #region public SMTrigger()
        /// <summary>
        /// Builds a new SMTaskTrigger and copies every listed field from the source trigger,
        /// including the nested daily, weekly and monthly data. It reads trigger.smTaskTrigger and
        /// its Data without checks.
        /// </summary>
        public SMTrigger(TaskScheduler.Trigger trigger)
        {
            if (this.smTaskTrigger == null)
                this.smTaskTrigger = new SMTaskTrigger();

            smTaskTrigger.BeginDay = trigger.smTaskTrigger.BeginDay;
            smTaskTrigger.BeginMonth = trigger.smTaskTrigger.BeginMonth;
            smTaskTrigger.BeginYear = trigger.smTaskTrigger.BeginYear;

            // A fresh data object is attached before the nested fields are copied, so they go into
            // this trigger's own Data rather than into one shared with the source. smData and
            // smTaskTrigger.Data refer to the same object.
            SmTriggerTypeData smData = new SmTriggerTypeData();
            smTaskTrigger.Data = smData;
            smData.daily.DaysInterval = trigger.smTaskTrigger.Data.daily.DaysInterval;
            smTaskTrigger.Data.monthlyDate.Days = trigger.smTaskTrigger.Data.monthlyDate.Days;
            smTaskTrigger.Data.monthlyDate.Months = trigger.smTaskTrigger.Data.monthlyDate.Months;
            smTaskTrigger.Data.monthlyDOW.DaysOfTheWeek = trigger.smTaskTrigger.Data.monthlyDOW.DaysOfTheWeek;
            smTaskTrigger.Data.monthlyDOW.Months = trigger.smTaskTrigger.Data.monthlyDOW.Months;
            smTaskTrigger.Data.monthlyDOW.WhichWeek = trigger.smTaskTrigger.Data.monthlyDOW.WhichWeek;
            smTaskTrigger.Data.weekly.DaysOfTheWeek = trigger.smTaskTrigger.Data.weekly.DaysOfTheWeek;
            smTaskTrigger.Data.weekly.WeeksInterval = trigger.smTaskTrigger.Data.weekly.WeeksInterval;
            smTaskTrigger.EndDay = trigger.smTaskTrigger.EndDay;
            smTaskTrigger.EndMonth = trigger.smTaskTrigger.EndMonth;
            smTaskTrigger.EndYear = trigger.smTaskTrigger.EndYear;
            smTaskTrigger.Flags = trigger.smTaskTrigger.Flags;
            smTaskTrigger.MinutesDuration = trigger.smTaskTrigger.MinutesDuration;
            smTaskTrigger.MinutesInterval = trigger.smTaskTrigger.MinutesInterval;
            smTaskTrigger.RandomMinutesInterval = trigger.smTaskTrigger.RandomMinutesInterval;
            smTaskTrigger.Reserved1 = trigger.smTaskTrigger.Reserved1;
            smTaskTrigger.Reserved2 = trigger.smTaskTrigger.Reserved2;
            smTaskTrigger.StartHour = trigger.smTaskTrigger.StartHour;
            smTaskTrigger.StartMinute = trigger.smTaskTrigger.StartMinute;
            smTaskTrigger.TriggerSize = trigger.smTaskTrigger.TriggerSize;
            smTaskTrigger.Type = trigger.smTaskTrigger.Type;
        }
        #endregion
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances when it reads
        /// XML.
        /// </summary>
        public SMTrigger()
        {
        }
        /// <summary>
        /// This method is the reverse of the copying constructor: it writes this trigger's fields
        /// into an existing trigger. It does nothing when either the trigger or smTaskTrigger is
        /// null, and it assumes the target's smTaskTrigger and Data exist. Its field list matches
        /// the constructor's, so a round trip keeps every field, and a new field must be added to
        /// both.
        /// </summary>
        public void SetSmTrigger(TaskScheduler.Trigger trigger)
        {
            if (trigger != null)
            {
                if (this.smTaskTrigger != null)
                {
                    trigger.smTaskTrigger.BeginDay = smTaskTrigger.BeginDay;
                    trigger.smTaskTrigger.BeginMonth = smTaskTrigger.BeginMonth;
                    trigger.smTaskTrigger.BeginYear = smTaskTrigger.BeginYear;
                    trigger.smTaskTrigger.Data.daily.DaysInterval = smTaskTrigger.Data.daily.DaysInterval;
                    trigger.smTaskTrigger.Data.monthlyDate.Days = smTaskTrigger.Data.monthlyDate.Days;
                    trigger.smTaskTrigger.Data.monthlyDate.Months = smTaskTrigger.Data.monthlyDate.Months;
                    trigger.smTaskTrigger.Data.monthlyDOW.DaysOfTheWeek = smTaskTrigger.Data.monthlyDOW.DaysOfTheWeek;
                    trigger.smTaskTrigger.Data.monthlyDOW.Months = smTaskTrigger.Data.monthlyDOW.Months;
                    trigger.smTaskTrigger.Data.monthlyDOW.WhichWeek = smTaskTrigger.Data.monthlyDOW.WhichWeek;
                    trigger.smTaskTrigger.Data.weekly.DaysOfTheWeek = smTaskTrigger.Data.weekly.DaysOfTheWeek;
                    trigger.smTaskTrigger.Data.weekly.WeeksInterval = smTaskTrigger.Data.weekly.WeeksInterval;
                    trigger.smTaskTrigger.EndDay = smTaskTrigger.EndDay;
                    trigger.smTaskTrigger.EndMonth = smTaskTrigger.EndMonth;
                    trigger.smTaskTrigger.EndYear = smTaskTrigger.EndYear;
                    trigger.smTaskTrigger.Flags = smTaskTrigger.Flags;
                    trigger.smTaskTrigger.MinutesDuration = smTaskTrigger.MinutesDuration;
                    trigger.smTaskTrigger.MinutesInterval = smTaskTrigger.MinutesInterval;
                    trigger.smTaskTrigger.RandomMinutesInterval = smTaskTrigger.RandomMinutesInterval;
                    trigger.smTaskTrigger.Reserved1 = smTaskTrigger.Reserved1;
                    trigger.smTaskTrigger.Reserved2 = smTaskTrigger.Reserved2;
                    trigger.smTaskTrigger.StartHour = smTaskTrigger.StartHour;
                    trigger.smTaskTrigger.StartMinute = smTaskTrigger.StartMinute;
                    trigger.smTaskTrigger.TriggerSize = smTaskTrigger.TriggerSize;
                    trigger.smTaskTrigger.Type = smTaskTrigger.Type;
                }
            }
        }
    }
    #endregion
    #region class SmwSqlAgentJobSchedule
    [Serializable]
    [DataContract]
    public class SmwSqlAgentJobSchedule
    {
        /// <summary>
        /// Start and end dates and times of day are kept as strings in this class. Parsing them is
        /// left to the code that uses them.
        /// </summary>
        [DataMember] [XmlElement(ElementName = "START_DATE_TIME")] public string strActiveStartDate;
        [DataMember] [XmlElement(ElementName = "START_TIME_OF_DAY")] public string strActiveStartTimeOfDay;
        [DataMember] [XmlElement(ElementName = "END_DATE_TIME")] public string strActiveEndDate;
        [DataMember] [XmlElement(ElementName = "END_TIME_OF_DAY")] public string strActiveEndTimeOfDay;
        /// <summary>
        /// Frequency type, interval, sub-day type and interval, relative interval and recurrence
        /// factor are stored as separate values under their own tags.
        /// </summary>
        [DataMember] [XmlElement(ElementName = "FREQUENCY_TYPE")] public FrequencyTypes eFrequencyTypes;
        [DataMember] [XmlElement(ElementName = "FREQUENCY_INTERVAL")] public int nFrequencyInterval;
        [DataMember] [XmlElement(ElementName = "FREQUENCY_SUBDAY_TYPE")] public FrequencySubDayTypes eFrequencySubDayTypes;
        [DataMember] [XmlElement(ElementName = "FREQUENCY_SUBDAY_INTERVAL")] public int nFrequencySubDayInterval;
        [DataMember] [XmlElement(ElementName = "FREQUENCY_RELATIVE_INTERVAL")] public FrequencyRelativeIntervals eFrequencyRelativeIntervals;
        [DataMember] [XmlElement(ElementName = "FREQUENCY_RECURRENCE_FACTOR")] public int nFrequencyRecurrenceFactor;
    }
    #endregion
    #endregion
    
    #region MonitorSetting
    [Serializable]
    [DataContract]
    public class SmwMonitorOption
    {
        /// <summary>
        /// These flags choose which operations the monitor reports on: backup, verification and
        /// clone.
        /// </summary>
        [DataMember] [XmlElement(ElementName = "REPORT_BACKUP")] public bool bRptBackup;        
        [DataMember] [XmlElement(ElementName = "REPORT_VERIFICATION")] public bool bRptVerify;
        [DataMember] [XmlElement(ElementName = "REPORT_CLONE")] public bool bRptClone;        
        /// <summary>
        /// The monitor's timing is held as an hour count plus a clock string. The class applies no
        /// range to either value.
        /// </summary>
        [DataMember] [XmlElement(ElementName = "INTERVAL_HOURS")] public int nIntervalHours;        
        [DataMember] [XmlElement(ElementName = "REPORT_CLOCK")] public String strRptOClock;        
    }
    #endregion
    
    #region SmVolumeInfoForSerialization
    /// <summary>
    /// This class has XmlElement mappings but no DataContract or DataMember attributes.
    /// </summary>
    [Serializable]
    public class SmVolumeInfoForSerialization
    { 
        [XmlElement(ElementName = "FILER_NAME")] public String strFiler;        
        [XmlElement(ElementName = "VOLUME_NAME")] public String strVolName;
               
    }
    #endregion

    #region SmSqlDbLogFileForSerialization
    [Serializable]
    public class SmSqlDbLogFileForSerialization
    {

        /// <summary>
        /// File name and path are stored as two separate strings.
        /// </summary>
        [XmlElement(ElementName = "FILE_NAME")] public String wszFileName;        
        [XmlElement(ElementName = "FILE_PATH")] public String wszFilePath;
        
    }
    #endregion

    #region SmSqlFileGroupForSerialization
    [Serializable]
    public class SmSqlFileGroupForSerialization
    {
        [XmlElement(ElementName = "GROUP_NAME")] public String wszGroupName;        
        [XmlElement(ElementName = "FILER_NAME")] public String wszFiler;        
        [XmlElement(ElementName = "VOLUME_NAME")] public String wszVolName;        
        /// <summary>
        /// The untyped ArrayList is serialized with DATABASE_FILE items of
        /// SmSqlDbLogFileForSerialization under a DATABASE_FILES wrapper, so items of any other
        /// type cannot be written by XmlSerializer.
        /// </summary>
        [XmlArray("DATABASE_FILES")] [XmlArrayItem(ElementName = "DATABASE_FILE", Type = typeof(SmSqlDbLogFileForSerialization))] public ArrayList pDbFile;        
    }
    #endregion

}
