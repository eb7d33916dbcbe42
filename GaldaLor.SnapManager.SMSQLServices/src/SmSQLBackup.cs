/*
 * Keeps the description of one database backup and renders its parts as display text. Callers fill
 * the identity strings through properties, set the local and remote verification and retention
 * values through the Set methods, append log and remote backup names, and switch the LocalBackup
 * and RemoteBackup flags; the read-only text properties then format from that state. The local
 * flag gates Verification_Status and Retention_Type, and the remote flag gates
 * RemoteVerification_Status and RemoteRetention_Type, while the two list properties ignore both
 * flags.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GaldaLor.SnapManager.SMSQLServices
{
    public class SmSQLBackup 
    {
        private String strBackup;
        private String strDatabase;
        private String strHost;
        private String strInstance;
        private String strTime_Stamp;
        private String strSnapManager_SnapInfo;
        private EnumRetentionType retentionType;
        private EnumDBCCResult dbccResult;
        /// <summary>
        /// Insertion order is kept, and it is the order in which Transaction_Logs prints the
        /// entries.
        /// </summary>
        private List<String> logs;
        private bool bLocalBackup;
        private bool bRemoteBackup;
        private EnumRemoteRetentionType remoteRetentionType;
        private EnumDBCCResult dbccRemoteResult;
        /// <summary>
        /// Read only by Remote_Backup_Details; nothing here removes an entry once added.
        /// </summary>
        private List<String> remoteBackups;

        /// <summary>
        /// Starts as a local-only backup: LocalBackup true, RemoteBackup false, both verification
        /// results at DBCC_INIT. Strings start empty rather than null, and both lists exist from
        /// the start, so AddLog and AddRemoteBackup can append at once.
        /// </summary>
        public SmSQLBackup()
        {
            strBackup = String.Empty;
            strDatabase = String.Empty;
            strHost = String.Empty;
            strInstance = String.Empty;
            strTime_Stamp = String.Empty;
            strSnapManager_SnapInfo = String.Empty;
            retentionType = EnumRetentionType.RETENT_NORMAL;
            dbccResult = EnumDBCCResult.DBCC_INIT;
            
            logs = new List<String>();
            bLocalBackup = true;
            bRemoteBackup = false;
            remoteRetentionType = EnumRemoteRetentionType.DAILY_RETENT_REMOTE;
            dbccRemoteResult = EnumDBCCResult.DBCC_INIT;
            remoteBackups = new List<String>();
        } // constructor

        public String Backup
        {
            get
            {
                return strBackup;
            } // get;

            set
            {
                strBackup = value;
            } // set;
        } // property String Backup

        public String Database
        {
            get
            {
                return strDatabase;
            } // get;

            set
            {
                strDatabase = value;
            } // set;
        } // property String Database

        public String Host
        {
            get
            {
                return strHost;
            } // get

            set
            {
                strHost = value;
            } // set
        } // property String Host

        public String Instance
        {
            get
            {
                return strInstance;
            } // get

            set
            {
                strInstance = value;
            } // set
        } // property String Instance

        public String Time_Stamp
        {
            get
            {
                return strTime_Stamp;
            } // get

            set
            {
                strTime_Stamp = value;
            } // set
        } // property String Time_Stamp

        public String SnapManager_SnapInfo
        {
            get
            {
                return strSnapManager_SnapInfo;
            } // get

            set
            {
                strSnapManager_SnapInfo = value;
            } // set
        } // property String SnapManager_SnapInfo

        /// <summary>
        /// Stored as given; it shows in Retention_Type only while LocalBackup is true.
        /// </summary>
        public void SetRetentionType(EnumRetentionType retentType)
        {
            retentionType = retentType;
        } // void SetRetentionType

        /// <summary>
        /// Stored as given; Verification_Status reads it only while LocalBackup is true.
        /// </summary>
        public void SetDBCCResult(EnumDBCCResult dbccRes)
        {
            dbccResult = dbccRes;
        } // void SetDBCCResult

        /// <summary>
        /// Read only by RemoteRetention_Type, and only while RemoteBackup is true.
        /// </summary>
        public void SetRemoteRetentionType(EnumRemoteRetentionType retentType)
        {
            remoteRetentionType = retentType;
        } // void SetRemoteRetentionType

        /// <summary>
        /// Read only by RemoteVerification_Status, and only while RemoteBackup is true.
        /// </summary>
        public void SetRemoteDBCCResult(EnumDBCCResult dbccRes)
        {
            dbccRemoteResult = dbccRes;
        } // void SetRemoteDBCCResult

        /// <summary>
        /// Appends without checking for duplicates or null; a null entry later renders as an empty
        /// line, since Concat treats null as empty.
        /// </summary>
        public void AddLog(String strLog)
        {
            logs.Add(strLog);
        } // AddLog

        public void AddRemoteBackup(String strRemoteBackup)
        {
            remoteBackups.Add(strRemoteBackup);
        } // AddRemoteBackup

        /// <summary>
        /// Each entry is followed by a newline, so ["A", "B"] renders as "A\nB\n"; an empty list
        /// gives the empty string.
        /// </summary>
        public String Remote_Backup_Details
        {
            get
            {
                String strRBs;
                if ((remoteBackups != null) && (remoteBackups.Count > 0))
                {
                    strRBs = String.Empty;
                    foreach (String strRB in remoteBackups)
                    {
                        strRBs += String.Concat(strRB, "\n");
                    }
                    return strRBs;
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Empty when LocalBackup is false; otherwise one line ending in "\n", and any value not
        /// matched by the four cases is shown as Unverified.
        /// </summary>
        public String Verification_Status
        {
            get
            {
                if (!bLocalBackup) 
                {
                    return String.Empty;
                }
                switch (dbccResult) 
                {
                case EnumDBCCResult.DBCC_CHK_OK:
                    return "Database Verification: Succeeded\n";
                case EnumDBCCResult.DBCC_CHK_FAIL:
                    return "Database Verification: Failed\n";
                case EnumDBCCResult.DBCC_PHY_OK:
                    return "Database Verification: Physical only - Succeeded\n";
                case EnumDBCCResult.DBCC_PHY_FAIL:
                    return "Database Verification: Physical only - Failed\n";
                default:
                    return "Database Verification: Unverified\n";
                }
            } // get
        } // property String Verification_Status

        /// <summary>
        /// Same texts as Verification_Status, but driven by the remote result and gated by
        /// RemoteBackup, so a freshly constructed object yields the empty string here.
        /// </summary>
        public String RemoteVerification_Status
        {
            get
            {
                if (!bRemoteBackup) 
                {
                    return String.Empty;
                }
                switch (dbccRemoteResult) 
                {
                case EnumDBCCResult.DBCC_CHK_OK:
                    return "Database Verification: Succeeded\n";
                case EnumDBCCResult.DBCC_CHK_FAIL:
                    return "Database Verification: Failed\n";
                case EnumDBCCResult.DBCC_PHY_OK:
                    return "Database Verification: Physical only - Succeeded\n";
                case EnumDBCCResult.DBCC_PHY_FAIL:
                    return "Database Verification: Physical only - Failed\n";
                default:
                    return "Database Verification: Unverified\n";
                }
            } // get
        } // property String RemoteVerification_Status

        /// <summary>
        /// Joins the entries added through AddLog in order, each with a trailing newline; no logs
        /// gives the empty string.
        /// </summary>
        public String Transaction_Logs
        {
            get
            {
                String strLogs;

                if ((logs != null) && (logs.Count > 0))
                {
                    strLogs = String.Empty;
                    foreach (String strLog in logs)
                    {
                        strLogs += String.Concat(strLog, "\n");
                    }
                    return strLogs;
                }
                else
                {
                    return String.Empty;
                }
            }
        } // property String Transaction_Logs

        /// <summary>
        /// RETENT_NORMAL and RETENT_UNVERIFIED both read as Standard, and the hour-9 and day-6
        /// values share the Daily and Weekly texts; any other value is returned as its bare enum
        /// name without the label prefix. Labels end with a space, not a newline.
        /// </summary>
        public String Retention_Type
        {
            get
            {
                if (!bLocalBackup) 
                {
                    return String.Empty;
                }
                switch (retentionType) 
                {
                case EnumRetentionType.RETENT_NORMAL:
                    return "Backup Management Group: Standard ";
                case EnumRetentionType.RETENT_UNVERIFIED:
                    return "Backup Management Group: Standard ";
                case EnumRetentionType.RETENT_DAILY:
                case EnumRetentionType.SMSQL_RETENTION_TIME_HOUR_9:
                    return "Backup Management Group: Daily ";
                case EnumRetentionType.RETENT_WEEKLY:                        
                case EnumRetentionType.SMSQL_RETENTION_TIME_DAY_6:
                    return "Backup Management Group: Weekly ";
                default:
                    return retentionType.ToString();
                }
            }
        } // property Retention_Type

        public String RemoteRetention_Type
        {
            get
            {
                if (!bRemoteBackup) 
                {
                    return "<none>";
                }
                switch (remoteRetentionType) 
                {
                case EnumRemoteRetentionType.HOURLY_RETENT_REMOTE:
                    return "Backup Management Group: Hourly ";
                case EnumRemoteRetentionType.DAILY_RETENT_REMOTE:
                    return "Backup Management Group: Daily ";
                case EnumRemoteRetentionType.WEEKLY_RETENT_REMOTE:
                    return "Backup Management Group: Weekly ";
                case EnumRemoteRetentionType.MONTHLY_RETENT_REMOTE:
                    return "Backup Management Group: Monthly ";
                case EnumRemoteRetentionType.UNLIMITED_RETENT_REMOTE:
                    return "Backup Management Group: Unlimited ";
                case EnumRemoteRetentionType.ALL_RETENT_REMOTE:
                    return "Backup Management Group: All ";
                default:
                    return retentionType.ToString();
                }
            }
        } // property RemoteRetention_Type
        
        public bool LocalBackup
        {
            // MarshalAs U1 makes the flag cross to native callers as a single byte rather than the
            // default four-byte BOOL.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            { 
                return bLocalBackup;
            } // get 

            [param: MarshalAs(UnmanagedType.U1)]
            set 
            {
                bLocalBackup= value;
            } // set
        }// property LocalBackup

        public bool RemoteBackup
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            { 
                return bRemoteBackup;
            } // get 

            [param: MarshalAs(UnmanagedType.U1)]
            set 
            {
                bRemoteBackup= value;
            } // set
        }// property RemoteBackup
    }
}
