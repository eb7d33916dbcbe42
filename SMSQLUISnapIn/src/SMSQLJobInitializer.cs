/*
 * Turns the settings chosen in the backup, verify and clone dialogs into PowerShell command lines
 * and hands them to SMSQLScheduleDlg, which schedules them to run through SmsqlJobLauncher.exe.
 * Dialogs first fill the public fields through the Set* methods. GetBackupInData then copies those
 * fields into a new SmSqlBackupIn (m_pBkInfo), and GetBackupParameters or GetCloneParameters read
 * both m_pBkInfo and the fields to append switches. Both builders use m_pBkInfo without a null
 * check, so GetBackupInData has to run first, as GetStrcmdlet and ScheduleCloneJobs do.
 * ConstructPath reads the install folder from the server's registry so the scheduled job can find
 * the shell's console file.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using SMUIBaseLib;
using Microsoft.Win32;
using Microsoft.SqlServer.Management.Smo;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;
using GaldaLor.SnapManager;
using SMSQLUISnapIn.Resources;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Holds one job's settings as mutable fields. The timestamp is fixed at construction, so every
    /// SmSqlBackupIn built by one instance carries the same value.
    /// </summary>
    class SMSQLJobInitializer
    {
        public SMSQLAgent m_Agent;
        /// <summary>
        /// Input of the current job, rebuilt by GetBackupInData. It is null before the first build
        /// and is set to null when the user cancels the archive prompt, which callers treat as a
        /// signal to stop.
        /// </summary>
        public SmSqlBackupIn m_pBkInfo;
        public int m_nGroupSet;
        public bool m_bBackSysDb;
        /// <summary>
        /// Timestamp text built in the constructor in month-day-year_hours.minutes.seconds order;
        /// it is copied into wszTimeStamp of every SmSqlBackupIn this instance builds.
        /// </summary>
        public string m_wszTime;
        /// <summary>
        /// The server's database list, indexed by instance through pDbs and cInstances.
        /// GetInstanceIndexes, the AG and federated loops, and the host name of production backups
        /// all read it.
        /// </summary>
        public SmSqlInstances m_pDBs;

        /// <summary>
        /// Set by SetBackupDataStructure2 and the other setters, then copied into m_pBkInfo by
        /// GetBackupInData; the command builders read mostly those copies.
        /// </summary>
        public bool m_bLogBackupAfter;
        public bool m_bRunLiveDBCCBefore;
        public bool m_bRunLiveDBCCAfter;
        public bool m_bBackupLog;
        public bool m_bLogBkSnapshotSIF;
        public bool m_bDelSIFSnapshot;
        public bool m_bDelSIFSnapshotInExcess;
        /// <summary>
        /// Retention value for snapshots of SnapInfo. When retention is count based
        /// (m_bDelSIFSnapshotInExcess), GetBackupInData drops the fraction, so 3.7 becomes 3.
        /// </summary>
        public float m_fKeepSIFSnapshot;
        public bool m_bCopyOnlyBackup;
        public bool m_bCopyOnlyLogBackup;
        public bool m_bShDelLogs;
        /// <summary>
        /// When false, share retention is by count (m_nShRetain); when true, it is by days
        /// (m_fShRetainDays). GetBackupInData stores the inverse of this flag as
        /// bDelExcess_InShare.
        /// </summary>
        public bool m_bShDayBasedRentention;
        public int m_nShRetain;
        public float m_fShRetainDays;

        /// <summary>
        /// Transaction log mark name and description. They reach the command only for log-only
        /// backups or for backups followed by a log backup, and they are quote-escaped there.
        /// </summary>
        public string m_wszTLMark = string.Empty;
        public string m_wszTLMarkDesc = string.Empty;
        /// <summary>
        /// Selected database tree nodes. Each node's SMNode Tag holds its SmSqlDatabase under the
        /// DATA key, and its parent node holds the instance's SmSqlDatabases; the builders use that
        /// parent to group the selection by instance.
        /// </summary>
        public List<TreeNode> m_lstDBNodes;

        public long m_pCheck;
        public int m_nSelected;

        public bool m_bDel;
        /// <summary>
        /// Chooses count-based deletion (-RetainBackups) over age-based deletion
        /// (-RetainBackupDays) for the value in m_fKeepShot.
        /// </summary>
        public bool m_bDelInExcess;
        /// <summary>
        /// Backups to keep, as a count or in days. For a verify-only job the same value is passed
        /// as -bkno.
        /// </summary>
        public float m_fKeepShot;
        public bool m_bVerify;
        public bool m_bVerifyOnly;
        /// <summary>
        /// Picks the word written after -mgmt. Daily, standard and weekly apply to every job; the
        /// remaining levels apply only to verify-only backups, and anything else falls back to
        /// standard.
        /// </summary>
        public EnumRetentionType m_nRetentLevel;
        /// <summary>
        /// When deletion is on, no new Utm setting is given and this flag is false, the backup
        /// command carries -noutm.
        /// </summary>
        public bool m_bDelRetainUpMin;

        /// <summary>
        /// Utm retention settings. m_bNewUtm turns them on, m_bUtmDays chooses days (-rudays) over
        /// a count (-rubackups), and m_fUtmKeep is the value. They are used only when full backups
        /// are deleted.
        /// </summary>
        bool m_bNewUtm;
        bool m_bUtmDays;
        float m_fUtmKeep;

        // Data mountpoint directory.
        public bool m_bUseDrvAvail;
        /// <summary>
        /// Mount directory for verification. GetBackupInData copies it to wszMountDir; when that is
        /// not empty, it is passed as -mp -mpdir ahead of the agent's default directory.
        /// </summary>
        public string m_strMountDir;

        /// <summary>
        /// Emit -updmir (or -UpdateMirror for clones) and -verdest respectively.
        /// </summary>
        public bool m_bUpdateMirror;
        public bool m_bVerifyMirrored;

        /// <summary>
        /// Adds -trunclog $false to backup and clone commands.
        /// </summary>
        public bool m_bNoTruncateLog;

        /// <summary>
        /// Starts as an empty tree and is replaced by SetBackupStructure. GetBackupParameters and
        /// the production clone path ask it which instance and database nodes are selected, to tell
        /// a whole-instance selection from a partial one.
        /// </summary>
        private SMSQLBackupTree m_BackupTree = new SMSQLBackupTree();

        // AlwaysOn AG.
        public DatabaseFilterCriteria m_AGParameter;

        // For Clone and Restore
        public string m_strCmdLet = string.Empty;

        /// <summary>
        /// Restore input. Its file group and full backup indexes pick the backup set entry inside
        /// m_pRestoreDbSet, and its mount directory becomes -tgmpdir.
        /// </summary>
        public SmSqlRestoreDbIn m_pRestoreIn;
		public SmSqlDataSetDatabase m_pRestoreDbSet;
        /// <summary>
        /// Restore dialog data: the restore host, the original server, and the resync,
        /// terminate-connection, change-path and mirror-verify choices for clones.
        /// </summary>
        public SMSQLRestoreData m_RstData;

        /// <summary>
        /// Target database names keyed by lower-cased source name. Lookups use
        /// m_lstSelDBs[i].ToLower(), so a key stored in another case is not found. The map's count
        /// must equal m_lstSelDBs' count for -tgDb to be written.
        /// </summary>
        public Hashtable m_htNewDBs;
        public List<string> m_lstSelDBs;
        /// <summary>
        /// Target SQL Server instances of a clone. Only the first entry is used, both for -tgInst
        /// and for the delete command's server and instance.
        /// </summary>
        public List<string> m_lstNewSqlServerInstances;

        /// <summary>
        /// Period and window of the scheduled clone jobs, passed to SetJobDuration for both the
        /// resync job and the auto-delete job. m_bCloneAutoDelete decides whether the second job is
        /// offered at all.
        /// </summary>
        public short m_daysInterval;
        public short m_minsInterval;
        public short m_minsDuration;
        public DateTime m_startTime;
        public DateTime m_endTime;
        public bool m_bCloneAutoDelete = false;

        /// <summary>
        /// Clones to remove: m_nServers[i] and m_nDBs[i] together index one database in
        /// m_pDBsDelClone. All three go unchanged to SMSQLScheduleDlg.DeleteCloneJobs.
        /// </summary>
        public SmSqlInstances m_pDBsDelClone;
        public int[] m_nServers;
        public int[] m_nDBs;

        // Archive or Offload.
        public SMSQLArchiveParams ArchiveInfo = new SMSQLArchiveParams();

        /// <summary>
        /// Ten entries, all true, until SetCloneStructure replaces the array with the caller's.
        /// </summary>
        public bool[] m_pbRecovery = { true, true, true, true, true, true, true, true, true, true };

        /// <summary>
        /// True means cloning live databases chosen in the tree; false means cloning from a backup
        /// set. The choice decides the host, the database count and which clone selection builder
        /// runs.
        /// </summary>
        public bool m_bCloneProdDB = true;

        // Multiple task loop.
        public int m_nTotalTaskLoop = 1;

        // Clustering.
        bool m_bClusterAware;

        // Records the max Group
        public int m_MaxGrpID = -1;

        // If selected instances is federated, records it is true otherwise false
        // For non-Federated DB it will always be false.
        public bool m_bFederated = false;

        /// <summary>
        /// Only the agent and the timestamp are set here; everything else comes from the Set*
        /// methods before a command is built.
        /// </summary>
        public SMSQLJobInitializer(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;

            DateTime timee = DateTime.Now;
            SMSQLTime time = new SMSQLTime(timee);

            string dataAndTime =
                String.Format("{0}-{1}-{2}_{3}.{4}.{5}", time.Month, time.Day, time.Year,
                time.Hours, time.Minutes, time.Seconds);

            m_wszTime = dataAndTime;
        }

        /// <summary>
        /// Takes the tree, the selection and the retention choices of a backup. The node list is
        /// kept by reference, so GetBackupParameters sees the caller's later changes to it. Always
        /// returns true.
        /// </summary>
        public bool SetBackupStructure(SMSQLBackupTree backupTreeIn, ref SmSqlInstances pDBs,
                                       ref List<TreeNode> lstDBNodes,
                                       bool bDel, bool bDelInExcess, float fDel, bool bBackupLog,
                                       bool bVerify, bool bVerifyOnly, EnumRetentionType nRetentLevel,
                                       bool bNewUtm, bool bUtmDays, float fUtmKeep)
        {
            m_pDBs = pDBs;
            m_lstDBNodes = lstDBNodes;

            m_BackupTree = backupTreeIn;

            m_bDel = bDel;
            m_bDelInExcess = bDelInExcess;
            m_fKeepShot = fDel;
            m_bBackupLog = bBackupLog;
            m_bVerify = bVerify;
            m_bVerifyOnly = bVerifyOnly;
            m_nRetentLevel = nRetentLevel;

            m_bNewUtm = bNewUtm;
            m_bUtmDays = bUtmDays;
            m_fUtmKeep = fUtmKeep;

            return true;
        }

        /// <summary>
        /// Same as SetBackupStructure but without the tree and the node list, which keep their
        /// earlier values. Always returns true.
        /// </summary>
        public bool SetBackupStructure5(ref SmSqlInstances pDBs,
                                        bool bDel, bool bDelInExcess, float fDel, bool bBackupLog,
                                        bool bVerify, bool bVerifyOnly, EnumRetentionType nRetentLevel,
                                        bool bNewUtm, bool bUtmDays, float fUtmKeep)
        {
            m_pDBs = pDBs;

            m_bDel = bDel;
            m_bDelInExcess = bDelInExcess;
            m_fKeepShot = fDel;
            m_bBackupLog = bBackupLog;
            m_bVerify = bVerify;
            m_bVerifyOnly = bVerifyOnly;
            m_nRetentLevel = nRetentLevel;

            m_bNewUtm = bNewUtm;
            m_bUtmDays = bUtmDays;
            m_fUtmKeep = fUtmKeep;

            return true;
        }

        /// <summary>
        /// Stores the log-backup, DBCC, SnapInfo snapshot and truncate settings; GetBackupInData
        /// copies them into m_pBkInfo.
        /// </summary>
        public void SetBackupDataStructure2(bool bLogBackupAfter, bool bRunLiveDBCCBefore, bool bRunLiveDBCCAfter,
                                            bool bLogBkSnapshotSIF, float fKeepSIFSnapshot, bool bDelSIFSnapshot, bool bDelSIFSnapshotInExcess,
                                            bool bNoTruncateLog)
        {
            m_bLogBackupAfter = bLogBackupAfter;
            m_bRunLiveDBCCBefore = bRunLiveDBCCBefore;
            m_bRunLiveDBCCAfter = bRunLiveDBCCAfter;

            m_bLogBkSnapshotSIF = bLogBkSnapshotSIF;
            m_fKeepSIFSnapshot = fKeepSIFSnapshot;
            m_bDelSIFSnapshot = bDelSIFSnapshot;
            m_bDelSIFSnapshotInExcess = bDelSIFSnapshotInExcess;

            m_bNoTruncateLog = bNoTruncateLog;
        }

        // Pre/Post Backup Attributes.
        public SMSQLRunCmd m_RunCmdPre = new SMSQLRunCmd(true);
        public SMSQLRunCmd m_RunCmdPost = new SMSQLRunCmd(false);

        /// <summary>
        /// Replaces the default pre and post command objects. BuildRunCmd and GetBackupInData use
        /// each one only when its IsValidForRun returns true.
        /// </summary>
        public void SetBackupDataRunCmd(SMSQLRunCmd runCmdPre, SMSQLRunCmd runCmdPost)
        {
            m_RunCmdPre = runCmdPre;
            m_RunCmdPost = runCmdPost;
        }

        /// <summary>
        /// Stores the verification mount choices. GetBackupInData copies both into m_pBkInfo, where
        /// backup and clone commands read them differently.
        /// </summary>
        public void SetBackupDataMountPointDir(bool bUseDrvAvail, string strMountDir)
        {
            m_bUseDrvAvail = bUseDrvAvail;
            m_strMountDir = strMountDir;
        }

        /// <summary>
        /// Mirror update and mirror verification flags, copied into m_pBkInfo as bUpdateMirror and
        /// bRunVerifOnDestVolumes.
        /// </summary>
        public void SetBackupDataStructure4(bool bUpdateMirror, bool bVerifyMirrored)
        {
            m_bUpdateMirror = bUpdateMirror;
            m_bVerifyMirrored = bVerifyMirrored;
        }

        /// <summary>
        /// Log-to-share mode. It defaults to the AG-only mode and is written after -cpylgbkshare by
        /// its enum name.
        /// </summary>
        public EnumBackupToShareType m_nCopyLogToShare = EnumBackupToShareType.COPYLOG_TOSHARE_AGONLY;

        /// <summary>
        /// Copy-only and share settings. iShRetain is the count and shDayRetain the days;
        /// bShDayBasedRentention decides in GetBackupInData which one is used. Always returns true.
        /// </summary>
        public bool SetBackupDataStructure5(bool bCopyOnlyBackup, EnumBackupToShareType nBackupToShareType, bool bCopyOnlyLogBackup, bool bShDelLogs,
                                            int iShRetain, float shDayRetain, bool bShDayBasedRentention)
        {
            m_bCopyOnlyBackup = bCopyOnlyBackup;
            m_nCopyLogToShare = nBackupToShareType;
            m_bCopyOnlyLogBackup = bCopyOnlyLogBackup;

            m_bShDelLogs = bShDelLogs;
            m_nShRetain = iShRetain;
            m_fShRetainDays = shDayRetain;
            m_bShDayBasedRentention = bShDayBasedRentention;

            return true;
        }

        /// <summary>
        /// Program the scheduled job runs; the cmdlet text built here becomes its arguments.
        /// </summary>
        static string POWERSHELL = "SmsqlJobLauncher.exe";
        /// <summary>
        /// Console file prefix. {0} is the install folder and is joined with no separator, so the
        /// folder needs its trailing backslash.
        /// </summary>
        static string PS_PREFIX = " -PSConsoleFile \"{0}smsqlshell.psc1\" -Command ";
        /// <summary>
        /// Used when the install folder cannot be read; it names the console file without a folder.
        /// </summary>
        static string FALLBACK_PS_PREFIX = " -PSConsoleFile smsqlshell.psc1 -Command ";

        // Doubles single quotes so a value stays inside a single-quoted argument.
        private static string EscapeQuotes(string strValue)
        {
            // Null and empty values come back unchanged. Example: it's becomes it''s, which reads
            // back as it's inside '...'.
            if (String.IsNullOrEmpty(strValue))
                return strValue;
            return strValue.Replace("'", "''");
        }

        /// <summary>
        /// Builds the backup command and shows the schedule dialog. Returns true only when the
        /// dialog closes with OK. An empty command, a cancelled dialog or any exception gives
        /// false, and exceptions are not reported here.
        /// </summary>
        public bool ScheduleJob()
        {
            try
            {
                string strInstallPath = string.Empty;
                // Only the out path is kept. It stays empty when the registry cannot be read, and
                // the dialog receives it as is.
                ConstructPath(out strInstallPath);
                string strCommand = string.Empty;
                strCommand = GetStrcmdlet(false);
                if (String.IsNullOrEmpty(strCommand))
                    return false;
                SMSQLScheduleDlg scheduleDlg = new SMSQLScheduleDlg(m_Agent);
                // The cluster flag passed here is the one GetStrcmdlet has just decided.
                scheduleDlg.SetSchedule(POWERSHELL, strCommand, strInstallPath, true, m_bVerify, m_nRetentLevel, m_bClusterAware);

                if (scheduleDlg.ShowDialog() == DialogResult.OK)
                    return true;

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the full backup command and stores it in m_strCmdLet. On a clustered server,
        /// bClickBackup true makes the job cluster-aware without asking, and false asks the user.
        /// Returns an empty string when no input could be built or anything throws.
        /// </summary>
        public string GetStrcmdlet(bool bClickBackup)
        {
            try
            {
                // Rebuilds m_pBkInfo. A null result, such as after the archive prompt is
                // cancelled, ends the build here.
                GetBackupInData();
                if (m_pBkInfo == null)
                    return string.Empty;


                // Always set m_bClusterAware to false to fix SMSQL-6659.
                m_bClusterAware = false;


                // Only a clustered server can make the job cluster-aware; any other server keeps
                // the false value set above.
                if (m_Agent.m_Data.m_bMSCS)
                {
                    if (!bClickBackup)
                    {
                        // The node list from the agent is shown inside the question.
                        string strNodes = m_Agent.FormatClusterNodes();
                        string strM1 = "SQL Server : " + m_Agent.m_strInstance + " [ Host: "
                            + m_Agent.m_Data.m_strMSCSNode + " ] is a clustered configuration.\n"
                            + "Do you want this job to be scheduled on all of the cluster nodes for fault tolerance?\n"
                            + strNodes + "\n"
                            + "The job that is scheduled in the active node alone will implement the backup/verification operations.\n";
                        DialogResult res = MessageBox.Show(strM1,
                            SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Information);

                        if (res == DialogResult.Yes)
                            m_bClusterAware = true;
                        else
                            m_bClusterAware = false;
                    }
                    else
                    {
                        m_bClusterAware = true;
                    }
                }

                // GetBackupParameters has already set m_strCmdLet; it is stored again here with
                // the same value.
                string strCommand = GetBackupParameters();
                m_strCmdLet = strCommand;
                return strCommand;
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the switches for one pre or post command, or an empty string when the command is
        /// not valid to run. Example: a pre command with path C:\a.cmd, arguments x y, no host and
        /// no error action gives -PreCmd, then -PreCmdPath 'C:\a.cmd', then -PreCmdArgs 'x y'.
        /// </summary>
        public string BuildRunCmd(bool bPreCmd, SMSQLRunCmd runCmd)
        {
            string strCommand = string.Empty;

            if (runCmd.IsValidForRun())
            {
                if (bPreCmd)
                    strCommand += " -PreCmd ";
                else
                    strCommand += " -PostCmd ";


                if (!String.IsNullOrEmpty(runCmd.m_strPath))
                {
                    if (bPreCmd)
                        strCommand += " -PreCmdPath '" + EscapeQuotes(runCmd.m_strPath) + "'";
                    else
                        strCommand += " -PostCmdPath '" + EscapeQuotes(runCmd.m_strPath) + "'";
                }

                if (!String.IsNullOrEmpty(runCmd.m_strArgs))
                {
                    if (bPreCmd)
                        strCommand += " -PreCmdArgs '" + EscapeQuotes(runCmd.m_strArgs) + "'";
                    else
                        strCommand += " -PostCmdArgs '" + EscapeQuotes(runCmd.m_strArgs) + "'";
                }

                if (!String.IsNullOrEmpty(runCmd.m_strHost))
                {
                    if (bPreCmd)
                        strCommand += " -PreCmdHost '" + EscapeQuotes(runCmd.m_strHost) + "'";
                    else
                        strCommand += " -PostCmdHost '" + EscapeQuotes(runCmd.m_strHost) + "'";
                }

                // The error action is written by its enum name, and only when it differs from
                // SMSQL_RUN_CMD_NO_ACTION. It is not escaped, since enum names cannot contain
                // quotes.
                if (runCmd.m_eHandleErrors != EnumHandleCmdError.SMSQL_RUN_CMD_NO_ACTION)
                {
                    if (bPreCmd)
                        strCommand += " -PreCmdErrors '" + runCmd.m_eHandleErrors.ToString() + "'";
                    else
                        strCommand += " -PostCmdErrors '" + runCmd.m_eHandleErrors.ToString() + "'";
                }
            }

            return strCommand;
        }

        /// <summary>
        /// Finds the first instance in m_pDBs whose server name matches, ignoring case. Returns
        /// false and -1 when none matches.
        /// </summary>
        private bool GetInstanceIndexes(string strSqlSrvInstanceToFind, out int instIndexFound)
        {
            instIndexFound = -1;
            for (int iInst = 0; iInst < m_pDBs.cInstances; iInst++)
            {
                if (string.Compare(m_pDBs.pDbs[iInst].wszServer, strSqlSrvInstanceToFind, true) == 0)
                {
                    instIndexFound = iInst;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts the databases that are not flagged bad and are not tempdb, in any letter case.
        /// GetBackupParameters compares this count with the instance's selected databases: equal
        /// counts, with the instance node selected, mean the whole instance is selected.
        /// </summary>
        private int GetDatabasesOnSnapShotLUN(SmSqlDatabases pDbs)
        {
            int nCount = 0;

            for (int iDB = 0; iDB < pDbs.cDBs; iDB++)
            {
                SmSqlDatabase pDb = pDbs.pDb[iDB];

                if (!pDb.bBad_DBs && pDb.wszDbName.ToLower() != "tempdb")
                {
                    nCount++;
                }
            }

            return nCount;
        }

        /// <summary>
        /// Drops from lstAGs every availability group that has a database missing from the selected
        /// names of an instance with a selection. Names are compared case-sensitively. Instances
        /// with no selected databases are skipped, so they never remove a group.
        /// </summary>
        private void DoFilterAGList(ref List<string> lstAGs,
                                    ref Dictionary<string, List<string>> dicDBList, ref List<string> lstInstances)
        {
            for (int iInst = 0; iInst < m_pDBs.cInstances; iInst++)
            {
                SmSqlDatabases pDbs = m_pDBs.pDbs[iInst];
                if (lstInstances.Contains(pDbs.wszServer))
                {
                    // dicDBList needs an entry for every name in lstInstances, or the indexer
                    // throws.
                    List<string> lstDBName = dicDBList[pDbs.wszServer];
                    if (lstDBName.Count == 0) continue;

                    for (int iAG = 0; iAG < pDbs.cAGs; iAG++)
                    {
                        SmSqlAG pTAG = pDbs.rgAGs[iAG];
                        if (!lstAGs.Contains(pTAG.wszAGName)) continue;

                        int iAG_DB = 0;
                        // The loop stops at the first group database that is not selected, so
                        // iAG_DB reaches cAGDbCount only when every one is selected. Example: a
                        // group of three with two selected stops at the missing one, and the group
                        // is removed.
                        for (; iAG_DB < pTAG.cAGDbCount; iAG_DB++)
                        {
                            bool bFound = false;
                            for (int iThis = 0; iThis < lstDBName.Count; iThis++)
                            {
                                if (pTAG.rgAGDatabase[iAG_DB].wszDbName.Equals(lstDBName[iThis]))
                                {
                                    bFound = true;
                                    break;
                                }
                            }

                            if (!bFound) break;
                        }


                        // Not all the databases from this AG are selected,
                        // remove it from this list.
                        if (iAG_DB != pTAG.cAGDbCount)
                            lstAGs.Remove(pTAG.wszAGName);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the selection for an AG-aware backup. Groups whose databases are all selected go
        /// to -ag with -prm and/or -sec and a -bp low,high range. Other selected databases go to a
        /// -d list with entries 'server','0' for a whole instance, or 'server',count,names
        /// otherwise. htInstanceSelection must map each instance name to a bool here.
        /// </summary>
        private void GetAGParameters(ref string strCommand, ref List<string> lstInstances, ref Hashtable htInstanceSelection,
                                    ref Dictionary<string, List<string>> dicDBList, ref List<string> lstAGs)
        {
            /*
                We won't include the databases in non-selected AG, but:
                
                1. If non-selected AG is not to the SQL Server, we fully selected the SQL Server instance.

                2. If non-selected AG IS to the SQL Server, we will _partially_ selected the SQL Server instance,
                    and the databases.

                3. If the selected SQL Server doesn't have the selected AG, we always do backup
                    for the databases on this SQL Server, But.

                4. If one SQL Server has selected the AG and other SQL Server doesn't have the AG and has no
                    databases selected, we don't back up the non-selected instance.
             */
            Dictionary<string, uint> dicAGRole = new Dictionary<string, uint>();
            // dicAGRole ORs together the local replica roles of each group over every instance
            // that fully selects it; dicAGPrio collects one backup priority per such instance.
            Dictionary<string, List<uint>> dicAGPrio = new Dictionary<string, List<uint>>();

            List<string> lstAGAdded = new List<string>();
            // ' -d' is three characters long, so a length above 3 means an entry is already
            // written and a comma goes first.
            string str = " -d";

            bool bPrimAdded = false;
            bool bSecoAdded = false;

            DoFilterAGList(ref lstAGs, ref dicDBList, ref lstInstances);

            for (int iInst = 0; iInst < m_pDBs.cInstances; iInst++)
            {
                SmSqlDatabases pDbs = m_pDBs.pDbs[iInst];
                if (lstInstances.Contains(pDbs.wszServer))     // There are some DBs selected on this SQL Server.
                {
                    List<string> lstDBName = dicDBList[pDbs.wszServer];
                    if (lstDBName.Count == 0) continue;

                    bool bThisAGMatch = false;
                    string strThisAGName = "";
                    int iThisAGDBCount = 0;
                    List<string> lstThisAGName = new List<string>();

                    for (int iAG = 0; iAG < pDbs.cAGs; iAG++)
                    {
                        SmSqlAG pTAG = pDbs.rgAGs[iAG];
                        if (lstAGs.Contains(pTAG.wszAGName))    // We found an AG matched.
                        {
                            int iAG_DB = 0;
                            uint uBackupPriority=0;
                            for (; iAG_DB < pTAG.cAGDbCount; iAG_DB++)
                            {
                                bool bFound = false;
                                for (int iThis = 0; iThis < lstDBName.Count; iThis++)
                                {
                                    if (pTAG.rgAGDatabase[iAG_DB].wszDbName.Equals(lstDBName[iThis]))
                                    {
                                        bFound = true;
                                        // Matched names move from lstDBName to lstThisAGName, so
                                        // the databases of fully matched groups do not appear in
                                        // the -d list.
                                        lstThisAGName.Add(lstDBName[iThis]);
                                        iThisAGDBCount++;
                                        lstDBName.Remove(lstDBName[iThis]);
                                        break;
                                    }
                                }
                                if (!bFound) break;
                            }

                            // Refactoring for SM-143
                            // We find all the databases from this AG are all selected.
                            // n.b. Even no databases are selected from this SQL Server,
                            //      we still need to back up it.
                            if (iAG_DB == pTAG.cAGDbCount)
                            {
                                // At least one group on this instance is fully selected, so the
                                // instance is not written as a whole instance below.
                                bThisAGMatch = true;

                                if (!lstAGAdded.Contains(pTAG.wszAGName))
                                    lstAGAdded.Add(pTAG.wszAGName);

                                if (!dicAGRole.ContainsKey(pTAG.wszAGName))
                                {
                                    dicAGRole.Add(pTAG.wszAGName, pTAG.ulLocalReplicRole);
                                }

                                // Roles are combined bitwise, so a group that is primary on one
                                // instance and secondary on another asks for both -prm and -sec.
                                dicAGRole[pTAG.wszAGName] |= pTAG.ulLocalReplicRole;

                                // seach the priority of the selected replica.
                                for (int iRep = 0; iRep < pTAG.cReplicas; iRep++)
                                {
                                    // The priority taken is that of the replica whose instance
                                    // name equals this server exactly; it stays 0 when no replica
                                    // matches.
                                    SmSqlAGReplica pRep = pTAG.rgAvailabilityReplicas[iRep];
                                    if (pRep.wszReplicaInstName.Equals(pDbs.wszServer))
                                    {
                                        uBackupPriority = pRep.ulBackupPrioirty;
                                        break;
                                    }
                                }

                                if (!dicAGPrio.ContainsKey(pTAG.wszAGName))
                                {
                                    List<uint> lst = new List<uint>();
                                    dicAGPrio.Add(pTAG.wszAGName, lst);
                                }

                                dicAGPrio[pTAG.wszAGName].Add(uBackupPriority);

                                // Takes this fully matched group's names back out of the count, so
                                // iThisAGDBCount equals the number of names kept in strThisAGName
                                // from partially matched groups.
                                iThisAGDBCount = iThisAGDBCount - lstThisAGName.Count;
                                lstThisAGName.Clear();
                            }
                            else  //We didn't find an match, we remove it from lstAGs.
                            {
                                // A partially matched group: its selected databases are kept as
                                // plain names for the -d list, and the group is dropped from -ag.
                                foreach (string strTempDBName in lstThisAGName)
                                {
                                    if (strThisAGName.Length > 0)
                                        strThisAGName += ",";
                                    strThisAGName += strTempDBName;
                                }
                                lstThisAGName.Clear();
                                lstAGs.Remove(pTAG.wszAGName);
                            }
                        }
                    }

                    // 1. None of AG match on this SQL Server, but we still need to back up it.
                    if (!bThisAGMatch && (bool)htInstanceSelection[pDbs.wszServer])
                    {
                        // An instance with no fully matched group that is marked as wholly
                        // selected is written as 'server','0', and its names are cleared.
                        if (str.Length > 3)
                            str += ",";

                        str += " '";
                        str += pDbs.wszServer;
                        str += "',";
                        str += "'0'";

                        // Remove the dbs from the dictionary, so that it won't be processed again.
                        dicDBList[pDbs.wszServer].Clear();
                    }
                    else if (lstDBName.Count > 0)
                    {
                        if (str.Length > 3)
                            str += ",";

                        // this one is presenting.
                        str += " '";
                        str += pDbs.wszServer;
                        str += "',";

                        // Add the additional AG member
                        int iCount = lstDBName.Count + iThisAGDBCount;

                        // The count covers the names outside any group plus the names from
                        // partially matched groups. Example: two ungrouped names and one
                        // partial-group name give 3.
                        str += iCount.ToString();
                        if (iThisAGDBCount > 0)
                        {
                            str += ",";
                            str += strThisAGName;
                        }

                        for (int i = 0; i < lstDBName.Count; i++)
                        {
                            str += ",";
                            str += "'" + lstDBName[i] + "'";
                        }
                        lstDBName.Clear();
                    }
                }
            }

            // 2. Starting to process AG.
            if (lstAGAdded.Count > 0)
            {
                // Low and high priority over every fully matched instance. While both bounds are
                // 0, the next value sets both, so priorities 50 and 30 for one group and 70 for
                // another give -bp 30,70.
                uint uLowerValue = 0, uHigher = 0;
                string strAG = "", strAGOption = "";

                for (int iAG = 0; iAG < lstAGs.Count; iAG++)
                {
                    strAG += "'" + lstAGs[iAG] + "'";
                    if (iAG + 1 < lstAGs.Count)
                        strAG += ",";

                    // -prm and -sec are each added at most once, by whichever group first carries
                    // that role.
                    if ((dicAGRole[lstAGs[iAG]] & (uint)AGReplicaRole.AVAILABILITY_REPLICA_ROLE_PRIMARY) == (uint)AGReplicaRole.AVAILABILITY_REPLICA_ROLE_PRIMARY
                        && !bPrimAdded)
                    {
                        strAGOption += " -prm";
                        bPrimAdded = true;
                    }

                    if ((dicAGRole[lstAGs[iAG]] & (uint)AGReplicaRole.AVAILABILITY_REPLICA_ROLE_SECONDARY) == (uint)AGReplicaRole.AVAILABILITY_REPLICA_ROLE_SECONDARY
                        && !bSecoAdded)
                    {
                        strAGOption += " -sec";
                        bSecoAdded = true;
                    }

                    List<uint> lst = dicAGPrio[lstAGs[iAG]];
                    for (int iPr = 0; iPr < lst.Count; iPr++)
                    {
                        if (uLowerValue == 0 && uHigher == 0)
                        {
                            uLowerValue = lst[iPr];
                            uHigher = lst[iPr];
                        }
                        else
                        {
                            if (uLowerValue > lst[iPr])
                                uLowerValue = lst[iPr];
                            if (uHigher < lst[iPr])
                                uHigher = lst[iPr];
                        }
                    }
                }

                // The groups listed are those left in lstAGs after filtering, followed by the
                // combined role options and the priority range.
                strCommand += " -ag";
                strCommand += " " + strAG;
                strCommand += strAGOption;
                strCommand += " -bp";
                strCommand += " " + uLowerValue.ToString() + "," + uHigher;
            }

            if (str.Length > 3)
                strCommand += " " + str;
        }

        /// <summary>
        /// Builds the backup or verify command from m_pBkInfo and the fields. It writes the verb,
        /// the server and the selection (an AG filter, a -d list, or federated -d and -g lists).
        /// Then come credentials, verification, retention, log, DBCC and naming switches, then
        /// -mgmt with a retention word, attach, pre/post commands and archive switches. m_pBkInfo
        /// must be set, and the result is also kept in m_strCmdLet.
        /// </summary>
        public string GetBackupParameters()
        {
           
            string strCommand = string.Empty;
            
            // A verify-only job uses verify-backup; every other job uses new-backup.
            if (m_pBkInfo.bVerifyOnly)
                strCommand += "verify-backup ";
            else
                strCommand += "new-backup ";

            // When the database list carries hosts, the agent's server name is used; otherwise its
            // instance name is used.
            if (m_pDBs.rgHosts != null)
                strCommand += " -svr '" + m_Agent.m_strServer.ToString() + "' ";
            else
                strCommand += " –svr '" + m_Agent.m_strInstance.ToString() + "' ";

            //Clustering Support
            if (m_bClusterAware)
                strCommand += " -ClusterAware";

            // An AG filter replaces the per-database selection entirely. Its first group name is
            // read unconditionally, so the list needs at least one name.
            if (m_AGParameter != null)
            {
                strCommand += " -ag ";
                int i = 0;
                strCommand += "'" + m_AGParameter.LstAGsName[i] + "'";

                for (i = 1; i < m_AGParameter.LstAGsName.Count; i++)
                {
                    strCommand += ",";
                    strCommand += "'" + m_AGParameter.LstAGsName[i] + "'";
                }

                // A preferred-backup-replica request takes the place of the role and priority
                // switches.
                if (m_AGParameter.PrefBackupReplica)
                {
                    strCommand += " -preferbkReplica";
                }
                else
                {
                    switch (m_AGParameter.DbType)
                    {
                        case DatabaseType.Primary:
                            strCommand += " -prm";
                            break;
                        case DatabaseType.Secondary:
                            strCommand += " -sec";
                            break;
                        case DatabaseType.All:
                        default:
                            strCommand += " -prm -sec";
                            break;
                    }

                    strCommand += " -bp";
                    strCommand += " ";
                    // The two BackupPriority entries are written in index order as the range after
                    // -bp.
                    strCommand += m_AGParameter.BackupPriority[0].ToString();
                    strCommand += ",";
                    strCommand += m_AGParameter.BackupPriority[1].ToString();
                }
            }
            else
            {
                List<string> lstInstances = new List<string>();
                Hashtable htInstanceSelection = new Hashtable();
                Hashtable htInstanceDBCount = new Hashtable();
                Dictionary<string, List<string>> dicDBList = new Dictionary<string, List<string>>();

                // Groups the selected nodes by their parent instance. Example: A/db1, A/db2 and
                // B/db3 give instances [A, B], names A: 'db1', 'db2' and B: 'db3', and counts A: 2
                // and B: 1.
                for (int i = 0; i < m_lstDBNodes.Count; i++)
                {
                    SmSqlDatabase pDB = (SmSqlDatabase)(m_lstDBNodes[i].Tag as SMNode).m_Data["DATA"];
                    SmSqlDatabases pParDbs = (SmSqlDatabases)((m_lstDBNodes[i].Parent.Tag as SMNode)).m_Data["DATA"];

                    if (lstInstances.Contains(pParDbs.wszServer))
                    {
                        // Later names of an instance are appended with a comma and the count grows
                        // by one, so each instance's name string and count stay in step.
                        htInstanceSelection[pParDbs.wszServer] = htInstanceSelection[pParDbs.wszServer] + ", '" + pDB.wszDbName + "'";
                        htInstanceDBCount[pParDbs.wszServer] = Convert.ToInt32(htInstanceDBCount[pParDbs.wszServer]) + 1;
                        dicDBList[pParDbs.wszServer].Add(pDB.wszDbName);
                    }
                    else
                    {
                        lstInstances.Add(pParDbs.wszServer);
                        htInstanceSelection.Add(pParDbs.wszServer, "'" + pDB.wszDbName + "'");
                        htInstanceDBCount.Add(pParDbs.wszServer, 1);

                        dicDBList.Add(pParDbs.wszServer, new List<string>());
                        dicDBList[pParDbs.wszServer].Add(pDB.wszDbName);
                    }
                }

                //Checking if user has selected all Databases.
                Hashtable htSetAll = new Hashtable(lstInstances.Count);

                // Non-federated: when the root and every instance are wholly selected, no -d is
                // written at all, so the command covers everything; otherwise each selected
                // instance is listed.
                if (!m_bFederated)
                {
                    List<TreeNode> lstInstBKNoded = m_BackupTree.GetInstances();

                    TreeNode rootNode = m_BackupTree.GetRoot();
                    bool bRootSel = true;
                    if (rootNode != null)
                        bRootSel = m_BackupTree.IsSelected(rootNode);

                    foreach (TreeNode pTN in lstInstBKNoded)
                    {
                        SmSqlDatabases pTDBs = (SmSqlDatabases)(pTN.Tag as SMNode).m_Data["DATA"];

                        int nInstIndex = -1;
                        if (!GetInstanceIndexes(pTDBs.wszServer, out nInstIndex))
                        {
                            string strMsg = String.Format("Unable to find [{0}] instance on the server", pTDBs.wszServer);
                            // An instance shown in the tree but missing from m_pDBs stops the
                            // build; GetStrcmdlet catches this and returns an empty command.
                            throw new System.Exception(strMsg);
                        }

                        List<TreeNode> lstDBnodes = m_BackupTree.GetDatabases(pTDBs.wszServer); // databases selected in DataGridView
                        List<TreeNode> lstAllDBNodes = m_BackupTree.GetDatabasesEx(true, true, pTDBs.wszServer);

                        // look at total number of Databases on the Snapshot LUN
                        // because a LUN can have excluded databases
                        int nDBs = GetDatabasesOnSnapShotLUN(pTDBs);
                        // An instance counts as whole only when its node is selected and its
                        // selected count equals the count of usable databases. Either test failing
                        // also clears bRootSel.
                        bool bAll = true;

                        // check if the Server node (instance) is selected
                        if (!m_BackupTree.IsSelected(pTN))
                        {
                            bAll = false;
                            bRootSel = false;
                        }

                        // check if the number of selected databases matches
                        if (nDBs != lstDBnodes.Count)
                        {
                            bAll = false;
                            bRootSel = false;
                        }

                        // Keyed by instance name, so a name appearing twice in the tree makes Add
                        // throw.
                        htSetAll.Add(pTDBs.wszServer, bAll);
                    }

                    // if not everything is selected
                    if (!bRootSel)
                    {
                        // Example, using the grouping above with B whole: -d  'A', '2', 'db1',
                        // 'db2',  'B', '0'.
                        strCommand += " -d ";
                        for (int i = 0; i < lstInstances.Count; i++)
                        {
                            string strInstance = lstInstances[i];

                            strCommand += " '";
                            strCommand += lstInstances[i].ToString();
                            strCommand += "', '";

                            if ((bool)htSetAll[strInstance])
                            {
                                strCommand += "0'";
                            }
                            else
                            {
                                strCommand += htInstanceDBCount[lstInstances[i]].ToString();
                                strCommand += "', ";
                                strCommand += htInstanceSelection[lstInstances[i]].ToString();
                            }

                            if (i != lstInstances.Count - 1)
                                strCommand += ", ";
                        }
                    }
                }
                else
                {
                    // Count the federated groups that hold at least one database.
                    int nGroupCount = 0;
                    // Counts the group ids from 0 to m_MaxGrpID that any database in m_pDBs
                    // carries, so the loop below knows which group is written last. The whole
                    // database list is scanned, not the tree selection.
                    for (int iGrp = 0; iGrp <= m_MaxGrpID; iGrp++)
                    {
                        bool bNotFound = true;
                        for (int iInst = 0; iInst < m_pDBs.cInstances; iInst++)
                        {
                            for (int iDB = 0; iDB < m_pDBs.pDbs[iInst].cDBs; iDB++)
                            {
                                if (m_pDBs.pDbs[iInst].pDb[iDB].nFederatedID == iGrp)
                                {
                                    nGroupCount++;
                                    bNotFound = false;
                                    break;
                                }
                            }
                            if (!bNotFound)
                                break;
                        }
                    }

                    bool bFirstGroup = true;
                    int nGroupAdded = 0;
                    // Group -1 holds databases outside any federated group and is written after
                    // -d. Each real group goes after a single -g as its instance count followed by
                    // its instances. Example: group 0 with A: db1 and B: db2, db3 gives -g  '2',
                    // 'A', '1', 'db1',  'B', '2', 'db2', 'db3'.
                    for (int iGrp = -1; iGrp <= m_MaxGrpID; iGrp++)
                    {
                        List<string> lstGrpInstances = new List<string>();
                        Hashtable htGrpSelection = new Hashtable();
                        Hashtable htGrpDBCount = new Hashtable();

                        for (int iInst = 0; iInst < m_pDBs.cInstances; iInst++)
                        {
                            for (int iDB = 0; iDB < m_pDBs.pDbs[iInst].cDBs; iDB++)
                            {
                                if (m_pDBs.pDbs[iInst].pDb[iDB].nFederatedID == iGrp)
                                {
                                    string strServer = m_pDBs.pDbs[iInst].wszServer;
                                    string strDbName = m_pDBs.pDbs[iInst].pDb[iDB].wszDbName;

                                    if (lstGrpInstances.Contains(strServer))
                                    {
                                        htGrpSelection[strServer] = htGrpSelection[strServer] + ", '" + strDbName + "'";
                                        htGrpDBCount[strServer] = Convert.ToInt32(htGrpDBCount[strServer]) + 1;
                                    }
                                    else
                                    {
                                        lstGrpInstances.Add(strServer);
                                        htGrpSelection.Add(strServer, "'" + strDbName + "'");
                                        htGrpDBCount.Add(strServer, 1);
                                    }
                                }
                            }
                        }

                        // Groups with no database are skipped entirely and do not count toward
                        // nGroupAdded.
                        if (htGrpDBCount.Count != 0)
                        {
                            if (iGrp == -1)
                            {
                                strCommand += " -d ";
                            }
                            else
                            {
                                if (bFirstGroup)
                                {
                                    strCommand += " -g ";
                                    bFirstGroup = false;
                                }
                                strCommand += " '";
                                strCommand += lstGrpInstances.Count;
                                strCommand += "', ";
                                nGroupAdded++;
                            }

                            for (int i = 0; i < lstGrpInstances.Count; i++)
                            {
                                strCommand += " '";
                                strCommand += lstGrpInstances[i].ToString();
                                strCommand += "', '";
                                strCommand += htGrpDBCount[lstGrpInstances[i]].ToString();
                                strCommand += "', ";
                                strCommand += htGrpSelection[lstGrpInstances[i]].ToString();

                                if (i != lstGrpInstances.Count - 1)
                                    strCommand += ", ";
                            }

                            // A comma separates groups; comparing with nGroupCount keeps it off
                            // the last group written.
                            if (iGrp > -1 && nGroupAdded < nGroupCount)
                                strCommand += ", ";
                        }
                    }
                }
			}
            // With SQL Server authentication, the login and password are added in single quotes
            // with embedded quotes doubled.
            if (!m_Agent.m_Data.m_bNTAuth)
            {
                strCommand += " -username ";
                strCommand += "'" + EscapeQuotes(m_Agent.m_Data.m_strLogin.ToString()) + "'";
                strCommand += " -password ";
                strCommand += "'" + EscapeQuotes(m_Agent.m_Data.m_strPasswd.ToString()) + "'";
            }	

            // Verification runs on the agent's mount server, and -ver is added only for
            // new-backup. The job's own mount directory is used first. Otherwise the agent's
            // default directory is used, unless the agent prefers free drive letters, in which
            // case no -mp is written.
            if (m_pBkInfo.bVerify || m_pBkInfo.bVerifyOnly)
            {
                if (!m_pBkInfo.bVerifyOnly)
                    strCommand += " -ver ";
                strCommand += " –verInst ";
                strCommand += "'" + m_Agent.m_Data.m_strMountSvrName.ToString() + "'";
                if (!m_pBkInfo.bMountNTAuth)
                {
                    strCommand += " -verlogin ";
                    strCommand += "'" + EscapeQuotes(m_pBkInfo.wszMountLogin.ToString()) + "'";
                    strCommand += " -verpwd ";
                    // The mount password is passed through CCypher.Encrypt before it is quoted.
                    strCommand += "'" + SMSQLClientCommon.CCypher.Encrypt(m_pBkInfo.wszMountPasswd.ToString()) + "'";
                }

                // Data mountpoint directory.
                if (!String.IsNullOrEmpty(m_pBkInfo.wszMountDir))
                    strCommand += " -mp –mpdir '" + m_pBkInfo.wszMountDir + "'";
                else if (!m_Agent.m_Data.m_bUseDrvLetterIfAvail)
                    strCommand += " -mp –mpdir '" + m_Agent.m_Data.m_strMountDir + "'";
            }
            if (!m_pBkInfo.bVerifyOnly)
            {
                if (m_pBkInfo.bDel)
                {
                    // Count or age retention for the backups themselves. The float prints with its
                    // default formatting, so 7 appears as 7.
                    if (m_bDelInExcess)
                    {
                        strCommand += " -RetainBackups  ";
                        strCommand += m_pBkInfo.fKeep;
                    }
                    else
                    {
                        strCommand += " -RetainBackupDays  ";
                        strCommand += m_pBkInfo.fKeep;
                    }
                }

                // Share retention is by count unless day-based retention was chosen, in which case
                // it is in days.
                if (m_pBkInfo.bDel_InShare)
                {
                    if (m_pBkInfo.bDelExcess_InShare)
                    {
                        strCommand += " -RetainShareBackups  ";
                        strCommand += m_pBkInfo.fKeep_InShare;
                    }
                    else
                    {
                        strCommand += " -RetainShareBackupDays  ";
                        strCommand += m_pBkInfo.fKeep_InShare;
                    }
                }

                if (m_bCopyOnlyBackup)
                    strCommand += " -cpyonly";

                if (m_bCopyOnlyLogBackup)
                    strCommand += " -cpyonlylgBk";

                // -cpylgbkshare is written for every backup job; an unknown mode prints as
                // NOTHING_TOSHARE.
                strCommand += " -cpylgbkshare";
                switch (m_nCopyLogToShare)
                {
                    case EnumBackupToShareType.COPYLOG_TOSHARE_AGONLY:
                        strCommand += " COPYLOG_TOSHARE_AGONLY";
                        break;
                    case EnumBackupToShareType.COPYLOG_TOSHARE:
                        strCommand += " COPYLOG_TOSHARE";
                        break;
                    case EnumBackupToShareType.LOG_TOSHARE_ONLY:
                        strCommand += " LOG_TOSHARE_ONLY";
                        break;
                    case EnumBackupToShareType.NOTHING_TOSHARE:
                    default:
                        strCommand += " NOTHING_TOSHARE";
                        break;
                }
                

                // A log-only backup gets -lgbkonly and never -lb.
                if (m_pBkInfo.bLogBackup)
                {
                    strCommand += " -lgbkonly";
                }
                else if (m_pBkInfo.bLogBackupAfter)
                {
                    strCommand += " -lb";
                }

                // Marks are written only when a log backup is made.
                if (m_pBkInfo.bLogBackup || m_pBkInfo.bLogBackupAfter)
                {
                    if (!string.IsNullOrEmpty(m_pBkInfo.wszTLMark))
                        strCommand += " -m '" + EscapeQuotes(m_pBkInfo.wszTLMark) + "'";

                    if (!string.IsNullOrEmpty(m_pBkInfo.wszTLMarkDesc))
                        strCommand += " -md '" + EscapeQuotes(m_pBkInfo.wszTLMarkDesc) + "'";
                }

                if (m_pBkInfo.bLogBkSnapshotSIF)
                {
                    strCommand += " -bksif";
                }

                if (m_pBkInfo.bDelSnapshotSIF)
                {
                    if (m_bDelSIFSnapshotInExcess)
                    {
                        strCommand += " -RetainSnapofSnapInfo ";
                        strCommand += m_pBkInfo.fKeepSIFSnapshot;
                    }
                    else
                    {
                        strCommand += " -RetainSnapofSnapInfoDays ";
                        strCommand += m_pBkInfo.fKeepSIFSnapshot;
                    }
                }

                if (m_pBkInfo.bNoTruncateLog)
                    strCommand += " -trunclog $false";


                // SM-521
                if (!m_pBkInfo.bLogBackup && !m_pBkInfo.bVerifyOnly && m_pBkInfo.bDel)
                {
                    // Utm switches are written only when backups are deleted and the job is not
                    // log-only: -rudays or -rubackups with bNewUtm, otherwise -noutm unless
                    // bDelRetainUpMin is set.
                    if (m_pBkInfo.bNewUtm)
                    {
                        if (m_pBkInfo.bUtmDays)
                        {
                            strCommand += " -rudays " + m_pBkInfo.fUtmKeep;
                        }
                        else
                        {
                            strCommand += " -rubackups " + m_pBkInfo.fUtmKeep;
                        }
                    }
                    else if (!m_pBkInfo.bDelRetainUpMin)
                    {
                        strCommand += " -noutm ";
                    }
                }



                if (m_pBkInfo.bRunLiveDBCCAfter)
                {
                    strCommand += " -dbccaf ";
                }

                if (m_pBkInfo.bRunLiveDBCCBefore)
                {
                    strCommand += " -dbccbf ";
                }

                // -genadv is written only together with -gen.
                if (m_pBkInfo.bUseRecent)
                    strCommand += " -gen";

                if (m_pBkInfo.bUseRecent && m_pBkInfo.bUseRecentAdvanced)
                    strCommand += " -genadv";
            }
            else
            {
                // Verify Only.
                strCommand += " -bkno ";
                // For verify-only jobs the keep value goes to -bkno instead of the retention
                // switches.
                strCommand += m_pBkInfo.fKeep.ToString();
            }

            if (m_pBkInfo.bUpdateMirror)
            {
                strCommand += " -updmir ";
            }

            // SMSQL-6735
            if (m_pBkInfo.bRunVerifOnDestVolumes)
            {
                strCommand += " -verdest ";
            }


            // Always add -mgmt.
            strCommand += " –mgmt";


            // SMSQL-7590
            if (m_nRetentLevel == EnumRetentionType.SMSQL_DAILY_RETENTION)
            {
                // Example: a verify-only job at the recent level ends with -mgmt recent, while a
                // backup job at that level reaches the last branch and gets -mgmt standard.
                strCommand += " daily ";
            }
            else if (m_nRetentLevel == EnumRetentionType.SMSQL_STD_RETENTION)
            {
                strCommand += " standard ";
            }
            else if (m_nRetentLevel == EnumRetentionType.SMSQL_WEEKLY_RETENTION)
            {
                strCommand += " weekly ";
            }
            else if (m_pBkInfo.bVerifyOnly && m_nRetentLevel == EnumRetentionType.SMSQL_ALL_LATEST)
            {
                strCommand += " all ";
            }
            else if (m_pBkInfo.bVerifyOnly && m_nRetentLevel == EnumRetentionType.SMSQL_RECENT_RETENTION)
            {
                strCommand += " recent ";
            }
            else if (m_pBkInfo.bVerifyOnly && m_nRetentLevel == EnumRetentionType.SMSQL_NEWDAY_RETENTION)
            {
                strCommand += " __daily ";
            }
            else if (m_pBkInfo.bVerifyOnly && m_nRetentLevel == EnumRetentionType.SMSQL_NEWWEEK_RETENTION)
            {
                strCommand += " __weekly ";
            }
            else
            {
                // Default.
                strCommand += " standard ";
            }


            if (m_pBkInfo.bAttachDb)
            {
                strCommand += " -attdb";
            }


            // Pre and post command switches come just before the archive switches; each is empty
            // when its command is not valid.
            strCommand += BuildRunCmd(true, m_RunCmdPre);
            strCommand += BuildRunCmd(false, m_RunCmdPost);


            if (m_pBkInfo.bRemoteBackup)
            {
                strCommand += " -ArchiveBackup ";
            }

            if (m_pBkInfo.bVerifyOnRemoteBackup)
            {
                strCommand += " -VerifyArchiveBackup ";
            }

            // The archive retention word comes from SmRetentionTypeHelper and is written whenever
            // archiving or archive verification is on.
            if (m_pBkInfo.bRemoteBackup || m_pBkInfo.bVerifyOnRemoteBackup)
            {
                string returnString;
                returnString = SmRetentionTypeHelper.RemoteRetentionType(m_pBkInfo.remoteRetentType);
                strCommand = strCommand + " -ArchivedBackupRetention " + returnString + " ";
            }

            // The finished command is kept in m_strCmdLet as well as returned.
            m_strCmdLet = strCommand;
            return strCommand;
        }

        /// <summary>
        /// Returns the -PSConsoleFile prefix and puts the install folder in strInstallPath. The
        /// registry is read locally when the server name, or the active node on a cluster, equals
        /// this machine's DNS host name ignoring case, and remotely otherwise. A missing key, a
        /// missing or invalid value, or any exception gives the fallback prefix with strInstallPath
        /// left empty.
        /// </summary>
        public string ConstructPath(out string strInstallPath)
        {
            strInstallPath = String.Empty;
            String strServer = m_Agent.m_Data.m_strServerName;
            try
            {
                RegistryKey MtcmBaseKey = null;
                if (m_Agent.m_Data.m_bMSCS)
                    strServer = m_Agent.m_Data.m_strMSCSNode;
                if (strServer.ToLower() == System.Net.Dns.GetHostName().ToLower())
                {
                    MtcmBaseKey = Registry.LocalMachine;
                }
                else
                {
                    // The remote read uses the agent's server name, even on a cluster.
                    MtcmBaseKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine,
                                                m_Agent.m_Data.m_strServerName);
                }

                if (MtcmBaseKey == null)
                {
                    return FALLBACK_PS_PREFIX;
                }

                RegistryKey MtcmSubKey1 = MtcmBaseKey.OpenSubKey(SMSQLKeyStrings.CLIENT_KEY, false);

                if (MtcmSubKey1 == null)
                {
                    return FALLBACK_PS_PREFIX;
                }

                Object Value1 = MtcmSubKey1.GetValue(SMSQLKeyStrings.SMSQL_INSTALL_PATH);
                String wszReturnString = Value1 as String;

                if (!SMSTR.Valid(wszReturnString))
                {
                    return FALLBACK_PS_PREFIX;
                }

                strInstallPath = wszReturnString;
                // Example: an install folder C:\SM\ yields -PSConsoleFile "C:\SM\smsqlshell.psc1"
                // -Command.
                wszReturnString = String.Format(PS_PREFIX, wszReturnString);
                return wszReturnString;

            }
            catch (Exception o)
            {
                // The warning asks the user to fix the path before scheduling; the fallback prefix
                // is still returned.
                MessageBox.Show("An error occurred while reading registry value from the server: " +
                    strServer + "\n." +
                    "Please update the SnapManager Installation Path for -PSConsoleFile smsqlshell.psc1 parameter " +
                    "before scheduling the Job.\n" +
                    "Error Details: " + o.Message,
                                SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return FALLBACK_PS_PREFIX;
            }
        }

        /// <summary>
        /// Fills a new SmSqlBackupIn from the fields, the agent's connection data and client
        /// registry settings. Errors are shown in a message and not rethrown, so m_pBkInfo may be
        /// left partly filled; a cancelled archive prompt leaves it null.
        /// </summary>
        private void GetBackupInData()
        {
            if (m_bCloneProdDB)
            {
                // Only an existing but empty list stops the build here, and a null list goes on.
                // Returning here leaves m_pBkInfo as it was.
                if (m_lstDBNodes != null && m_lstDBNodes.Count == 0)
                {
                    MessageBox.Show("No databases are selected.",
                        SMSQLResource.MSG_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            // Any earlier input is dropped before the new one is built.
            if (m_pBkInfo != null)
                m_pBkInfo = null;

            try
            {
                m_pBkInfo = new SmSqlBackupIn();

                if (m_bCloneProdDB)
                {
                    // For live databases the host comes from the database list; for backup-set
                    // clones it comes from the restore data.
                    m_pBkInfo.wszHost = m_pDBs.wszHost;
                }
                else
                {
                    m_pBkInfo.wszHost = m_RstData.m_strRestoreHost;
                }

                m_pBkInfo.wszMountSQLSvr = m_Agent.m_Data.m_strMountSvrName;

                // Data mountpoint directory.
                m_pBkInfo.bUseDrvAvail = m_bUseDrvAvail;
                m_pBkInfo.wszMountDir = m_strMountDir;

                m_pBkInfo.bMountNTAuth = m_Agent.m_Data.m_bMountNTAuth;

                // Mount credentials are copied only for SQL Server authentication.
                if (!m_pBkInfo.bMountNTAuth)
                {
                    m_pBkInfo.wszMountLogin = m_Agent.m_Data.m_strMountLogin;
                    m_pBkInfo.wszMountPasswd = m_Agent.m_Data.m_strMountPasswd;
                }

                m_pBkInfo.bVerify = m_bVerify;

                string strDBCCOptions = String.Empty;
                // Reads the DBCC options and the attach flag from the common configuration. An
                // empty option string leaves wszDBCCOptions at its default.
                SMSQLClientCommon.SMConfigBase.GetDBCCOptionString(ref strDBCCOptions, ref m_pBkInfo.bAttachDb);
                if (strDBCCOptions != String.Empty)
                    m_pBkInfo.wszDBCCOptions = strDBCCOptions;

                m_pBkInfo.wszTimeStamp = m_wszTime;
                m_pBkInfo.fKeep = m_fKeepShot;
                m_pBkInfo.bDel = m_bDel;
                m_pBkInfo.bDelExcess = m_bDelInExcess;

                m_pBkInfo.bLogBackup = m_bBackupLog;

                // No Truncate Log.
                m_pBkInfo.bNoTruncateLog = m_bNoTruncateLog;

                m_pBkInfo.bLogBkSnapshotSIF = m_bLogBkSnapshotSIF;
                m_pBkInfo.bDelSnapshotSIF = m_bDelSIFSnapshot;
                m_pBkInfo.bDelSIFExcess = m_bDelSIFSnapshotInExcess;
                // Count-based SnapInfo retention drops the fraction: 3.7 becomes 3.
                if (m_pBkInfo.bDelSIFExcess)
                    m_pBkInfo.fKeepSIFSnapshot = (float)(uint)m_fKeepSIFSnapshot;
                else
                    m_pBkInfo.fKeepSIFSnapshot = m_fKeepSIFSnapshot;

                m_pBkInfo.bLogBackupAfter = m_bLogBackupAfter;
                m_pBkInfo.bRunLiveDBCCBefore = m_bRunLiveDBCCBefore;
                m_pBkInfo.bRunLiveDBCCAfter = m_bRunLiveDBCCAfter;

                m_pBkInfo.bVerifyOnly = m_bVerifyOnly;

                m_pBkInfo.retentType = m_nRetentLevel;
                m_pBkInfo.bDelRetainUpMin = m_bDelRetainUpMin;


                // SM-521
                m_pBkInfo.bNewUtm = m_bNewUtm;
                m_pBkInfo.bUtmDays = m_bUtmDays;
                m_pBkInfo.fUtmKeep = m_fUtmKeep;


                // SMSQL-7841.
                m_pBkInfo.bUseRecent = Convert.ToBoolean(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_KEY_BACKUP_USERECENT));
                // Naming settings come from the client registry, and any nonzero DWORD means true.
                m_pBkInfo.bUseRecentAdvanced = Convert.ToBoolean(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_KEY_BACKUP_USERECENT_ADV));


                // SMSQL-8670
                if (m_pDBs != null)
                    m_pBkInfo.nMaxDbJob = m_pDBs.nMaxDbJob;


                // Pre/Post Backup Attributes.
                if (m_RunCmdPre.IsValidForRun())
                {
                    // Pre command values go to fields ending in Pre; post command values go to the
                    // fields without a suffix.
                    m_pBkInfo.bRunCmdPre = true;

                    m_pBkInfo.wszRunCmdHostPre = m_RunCmdPre.m_strHost;
                    m_pBkInfo.wszRunCmdPathPre = m_RunCmdPre.m_strPath;
                    m_pBkInfo.wszRunCmdArgsPre = m_RunCmdPre.m_strArgs;
                    m_pBkInfo.eRunCmdHandleErrorsPre = m_RunCmdPre.m_eHandleErrors;
                }

                if (m_RunCmdPost.IsValidForRun())
                {
                    m_pBkInfo.bRunCmd = true;

                    m_pBkInfo.wszRunCmdHost = m_RunCmdPost.m_strHost;
                    m_pBkInfo.wszRunCmdPath = m_RunCmdPost.m_strPath;
                    m_pBkInfo.wszRunCmdArgs = m_RunCmdPost.m_strArgs;
                    m_pBkInfo.eRunCmdHandleErrors = m_RunCmdPost.m_eHandleErrors;
                }

                m_pBkInfo.bUpdateMirror = m_bUpdateMirror;

                // SMSQL-6735
                m_pBkInfo.bRunVerifOnDestVolumes = m_bVerifyMirrored;

                m_pBkInfo.bCopyOnlyBackup = m_bCopyOnlyBackup;
                m_pBkInfo.bCopyOnlyLogBackup = m_bCopyOnlyLogBackup;
                m_pBkInfo.nBackupToShareType = (EnumBackupToShareType)m_nCopyLogToShare;

                m_pBkInfo.bDel_InShare = m_bShDelLogs;
                // bDelExcess_InShare is the inverse of day-based retention. With day-based
                // retention off and m_nShRetain 5, fKeep_InShare is 5.
                m_pBkInfo.bDelExcess_InShare = !m_bShDayBasedRentention;
                
                m_pBkInfo.fKeep_InShare = (m_pBkInfo.bDelExcess_InShare ? m_nShRetain : m_fShRetainDays);

                if (m_bCloneProdDB)
                    m_pBkInfo.cDBs = (uint)m_lstDBNodes.Count;
                else
                    m_pBkInfo.cDBs = (uint)m_htNewDBs.Count;

                // One empty SmSqlBackupDbIn is created per database: the selected nodes for live
                // databases, or the new-name map for backup-set clones.
                m_pBkInfo.pDbIn = new SmSqlBackupDbIn[m_pBkInfo.cDBs];

                for (int i = 0; i < m_pBkInfo.cDBs; i++)
                {
                    m_pBkInfo.pDbIn[i] = new SmSqlBackupDbIn();
                }

                // SMSQL-7841.
                if (ArchiveInfo != null)
                { 
                    if (ArchiveInfo.bArchive && !m_pBkInfo.bVerifyOnly)
                    {
                        bool bAdv = Convert.ToBoolean(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_KEY_BACKUP_USERECENT_ADV));
                        bool bUseRecent = Convert.ToBoolean(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_KEY_BACKUP_USERECENT));
                        // Archiving with generic naming prompts the user. No turns off archiving
                        // and archive verification, Yes switches to unique naming, and Cancel
                        // nulls m_pBkInfo so every caller stops.
                        if (bUseRecent)
                        {
                            DialogResult dlgRes = MessageBox.Show(
                                "You select to archive backup to a secondary storage with the generic naming convention, which is not supported by SnapManager for SQL Server.\n\n" +
                                "Do you want to continue to archive the backup to a secondary storage?\n\n" +
                                "Select 'Yes' to continue to archive the backup to a secondary storage with the unique naming convention;\n" +
                                "Select 'No' to disable the backup archive option and continue backup with generic naming convention;\n" +
                                "Select 'Cancel' to cancel the operation. " +
                                "You can use 'Backup Settings' from the Actions pane to change the default backup naming convention.",
                                                               Resources.SMSQLResources.MSG_TITLE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

                            if (dlgRes == DialogResult.No)
                            {
                                ArchiveInfo.bArchive = false;
                                ArchiveInfo.bVerifyOnArchive = false;
                            }
                            else if (dlgRes == DialogResult.Yes)
                            {
                                ArchiveInfo.bChangeToUniqueNaming = true;
                            }
                            else
                            {
                                m_pBkInfo = null;
                                return;
                            }
                        }
                    }
                }

                if (ArchiveInfo != null)
                {
                    if (ArchiveInfo.bArchive || ArchiveInfo.bVerifyOnArchive)
                    {
                        m_pBkInfo.bRemoteBackup = ArchiveInfo.bArchive;
                        m_pBkInfo.bVerifyOnRemoteBackup = ArchiveInfo.bVerifyOnArchive;
                        m_pBkInfo.remoteRetentType = ArchiveInfo.retentionRemote;
                        // Unique naming clears bUseRecent, so -gen and -genadv are not written.
                        if (ArchiveInfo.bChangeToUniqueNaming)
                        {
                            m_pBkInfo.bUseRecent = false;
                        } 
                    }   
                }

                // Marks are cleared first and set only for log-only backups or backups followed by
                // a log backup.
                m_pBkInfo.wszTLMark = string.Empty;
                m_pBkInfo.wszTLMarkDesc = string.Empty;

                if (m_pBkInfo.bLogBackup || m_pBkInfo.bLogBackupAfter)
                {
                    if (!string.IsNullOrEmpty(m_wszTLMark))
                        m_pBkInfo.wszTLMark = m_wszTLMark;

                    if (!string.IsNullOrEmpty(m_wszTLMarkDesc))
                        m_pBkInfo.wszTLMarkDesc = m_wszTLMarkDesc;
                }
            }
            catch (Exception SMex)
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException(
                    "An Error occured while processing input for backup/verification job",
                    SMex, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException(
                    "An Error occured while processing input for backup/verification job",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Keeps the restore input and backup set that GetInstanceAndDbParametersBkup and
        /// ScheduleCloneJobs index into.
        /// </summary>
        public void SetCloneRestoreStructure(SmSqlRestoreDbIn pRestoreIn, SmSqlDataSetDatabase pRestoreDbSet)
        {
            m_pRestoreIn = pRestoreIn;
            m_pRestoreDbSet = pRestoreDbSet;
        }

        /// <summary>
        /// Stores the clone selection, the target names, the instances and the schedule. The list,
        /// map and array are kept by reference.
        /// </summary>
        public void SetCloneStructure(ref List<string> lstSelDBs,
                                        ref Hashtable ihtNewDBs,
                                        ref bool[] pbRecoveryIn,
                                        ref List<string> lstNewSqlServerInstances,
                                        short daysInterval, short minsInterval, short minsDuration,
                                        DateTime startTime, DateTime endTime, bool bCloneAutoDelete,
                                        bool bCloneProdDB)
        {
            m_lstSelDBs = lstSelDBs;
            m_htNewDBs = ihtNewDBs;

            m_pbRecovery = pbRecoveryIn;

            m_lstNewSqlServerInstances = lstNewSqlServerInstances;

            m_daysInterval = daysInterval;
            m_minsInterval = minsInterval;
            m_minsDuration = minsDuration;

            m_startTime = startTime;
            m_endTime = endTime;
            m_bCloneAutoDelete = bCloneAutoDelete;
            m_bCloneProdDB = bCloneProdDB;
        }

        public void SetRestoreDataStructure(SMSQLRestoreData rstData)
        {
            m_RstData = rstData;
        }

        /// <summary>
        /// Stores the clone list and the parallel index arrays used by DeleteCloneJobs.
        /// </summary>
        public void SetDeleteCloneStructure(ref SmSqlInstances pDelClone, ref int[] iServer, ref int[] iDBs)
        {
            m_pDBsDelClone = pDelClone;
            m_nServers = iServer;
            m_nDBs = iDBs;
        }

        /// <summary>
        /// Builds the clone command and its matching delete-clone command together. Both get the
        /// cluster flag, credentials, the target server and the database lists. Only the clone
        /// command gets the source selection, mount directory, resync and connection options,
        /// verification (live clones only), retention and the other m_pBkInfo switches. m_pBkInfo,
        /// m_pRestoreIn and m_RstData must be set.
        /// </summary>
        public void GetCloneParameters(ref string strCommand, ref string strCommandDel)
        {
            strCommand = "clone-database";
            strCommandDel = "delete-clone";

            // The clone command uses the agent's server name.
            strCommand = strCommand + " –svr '" + m_Agent.m_strServer.ToString() + "'";

            //Clustering Support
            if (m_bClusterAware)
            {
                strCommand = strCommand + " -ClusterAware";
                strCommandDel = strCommandDel + " -ClusterAware";
            }

            if (m_bCloneProdDB)
            {
                GetInstanceAndDbParametersProd(ref strCommand, ref strCommandDel);
            }
            else
            {
                GetInstanceAndDbParametersBkup(ref strCommand, ref strCommandDel);
            }

            // Data mountpoint directory.
            if (!String.IsNullOrEmpty(m_pRestoreIn.wszMountDir))
                strCommand = strCommand + " -tgmpdir '" + m_pRestoreIn.wszMountDir + "'";


            if (m_RstData.m_bCloneResync)
            {
                strCommand = strCommand + " -Resynchronize";
            }

            if (m_RstData.m_bTerminateConnection)
            {
                strCommand = strCommand + " -ForceTerminateConnection";
            }

            //SMSQL-7208
            if (m_RstData.m_bChangeClonePath)
            {
                strCommand = strCommand + " -chgpath";
            }


            if (m_RstData.m_bSnapMirrorVerify)
            {
                strCommand = strCommand + " -cloneonmir";
            }

            if (!m_Agent.m_Data.m_bNTAuth)
            {
                strCommand = strCommand + " -username '";
                strCommand = strCommand + EscapeQuotes(m_Agent.m_Data.m_strLogin.ToString());
                strCommand = strCommand + "' -password '";
                strCommand = strCommand + EscapeQuotes(m_Agent.m_Data.m_strPasswd.ToString()) + "'";

                strCommandDel = strCommandDel + " -username '";
                strCommandDel = strCommandDel + EscapeQuotes(m_Agent.m_Data.m_strLogin.ToString());
                strCommandDel = strCommandDel + "' -password '";
                strCommandDel = strCommandDel + EscapeQuotes(m_Agent.m_Data.m_strPasswd.ToString()) + "'";
            }

            if (m_bCloneProdDB)
            {
                if (m_pBkInfo.bVerify || m_pBkInfo.bVerifyOnly)
                {
                    if (!m_pBkInfo.bVerifyOnly)
                        strCommand = strCommand + " -ver";
                    strCommand = strCommand + " –verInst '";
                    strCommand = strCommand + m_Agent.m_Data.m_strMountSvrName.ToString() + "'";
                    if (!m_pBkInfo.bMountNTAuth)
                    {
                        strCommand = strCommand + " -verlogin '";
                        strCommand = strCommand + EscapeQuotes(m_pBkInfo.wszMountLogin.ToString());
                        strCommand = strCommand + "' -verpwd '";
                        strCommand = strCommand + SMSQLClientCommon.CCypher.Encrypt(m_pBkInfo.wszMountPasswd.ToString()) + "'";
                    }

                    // Data mountpoint directory.
                    if (!m_pBkInfo.bUseDrvAvail)
                    {
                        // Unlike backup, the mount directory follows bUseDrvAvail: when drive
                        // letters are not preferred, -mp -mpdir is written even with an empty
                        // directory.
                        strCommand = strCommand + " -mp";
                        strCommand = strCommand + " –mpdir '" + m_pBkInfo.wszMountDir + "'";
                    }
                }
                if (m_pBkInfo.bRunVerifOnDestVolumes)
                {
                    strCommand = strCommand + " -verdest";
                }
            }


            if (!m_pBkInfo.bVerifyOnly)
            {
                if (m_pBkInfo.bDel)
                {
                    if (m_bDelInExcess)
                    {
                        strCommand = strCommand + " -RetainBackups ";
                        strCommand = strCommand + m_pBkInfo.fKeep;
                    }
                    else
                    {
                        strCommand = strCommand + " -RetainBackupDays ";
                        strCommand = strCommand + m_pBkInfo.fKeep;
                    }
                }

                if (m_pBkInfo.bDel_InShare)
                {
                    if (m_pBkInfo.bDelExcess_InShare)
                    {
                        strCommand = strCommand + " -RetainShareBackups ";
                        strCommand = strCommand + m_pBkInfo.fKeep_InShare;
                    }
                    else
                    {
                        strCommand = strCommand + " -RetainShareBackupDays ";
                        strCommand = strCommand + m_pBkInfo.fKeep_InShare;
                    }
                }

                if (m_pBkInfo.bLogBackupAfter)
                {
                    strCommand = strCommand + " -lb";
                }

                if (m_pBkInfo.bNoTruncateLog)
                    strCommand = strCommand + " -trunclog $false";

                if (m_pBkInfo.bRunLiveDBCCAfter)
                {
                    strCommand = strCommand + " -dbccaf";
                }

                if (m_pBkInfo.bRunLiveDBCCBefore)
                {
                    strCommand = strCommand + " -dbccbf";
                }

                if (m_pBkInfo.bUseRecent)
                    strCommand = strCommand + " -gen";

                if (m_pBkInfo.bUseRecent && m_pBkInfo.bUseRecentAdvanced)
                    strCommand = strCommand + " -genadv";
            }

            if (m_pBkInfo.bUpdateMirror)
            {
                strCommand = strCommand + " -UpdateMirror";
            }

            // Always add -mgmt.
            strCommand = strCommand + " –mgmt";

            // Only daily, standard, weekly and, for verify-only jobs, all are handled; every other
            // level falls back to standard.
            if (m_nRetentLevel == EnumRetentionType.SMSQL_DAILY_RETENTION)
            {
                strCommand = strCommand + " daily ";
            }
            else if (m_nRetentLevel == EnumRetentionType.SMSQL_STD_RETENTION)
            {
                strCommand = strCommand + " standard ";
            }
            else if (m_nRetentLevel == EnumRetentionType.SMSQL_WEEKLY_RETENTION)
            {
                strCommand = strCommand + " weekly ";
            }
            else if (m_pBkInfo.bVerifyOnly && m_nRetentLevel == EnumRetentionType.SMSQL_ALL_LATEST)
            {
                strCommand = strCommand + " all ";
            }
            else
            {
                // Default.
                strCommand = strCommand + " standard ";
            }


            if (m_pBkInfo.bAttachDb)
            {
                strCommand = strCommand + " -attdb";
            }

            strCommand = strCommand + BuildRunCmd(true, m_RunCmdPre);
            strCommand = strCommand + BuildRunCmd(false, m_RunCmdPost);

            if (m_pBkInfo.bRemoteBackup)
            {
                strCommand = strCommand + " -ArchiveBackup";
            }

            if (m_pBkInfo.bVerifyOnRemoteBackup)
            {
                strCommand = strCommand + " -VerifyArchiveBackup";
            }

            if (m_pBkInfo.bRemoteBackup || m_pBkInfo.bVerifyOnRemoteBackup)
            {
                string ReturnString;
                ReturnString = SMSQLClientCommon.SmRetentionTypeHelper.RemoteRetentionType(m_pBkInfo.remoteRetentType);
                strCommand = strCommand + " -ArchivedBackupRetention " + ReturnString;
            }
        }

        /// <summary>
        /// Source selection for live-database clones. -inst repeats each instance once per selected
        /// database so that it lines up with the -d names. Example: A with db1 and db2 and B with
        /// db3, neither wholly selected, gives –inst 'A', 'A', 'B' -d 'db1', 'db2', 'db3'. Wholly
        /// selected instances are left out of both lists.
        /// </summary>
        private void GetInstanceAndDbParametersProd(ref string strCommand, ref string strCommandDel)
        {
            List<string> lstInstances = new List<string>();
            Hashtable htInstanceSelection = new Hashtable();
            Hashtable htInstanceDBCount = new Hashtable();
            for (int i = 0; i < m_lstDBNodes.Count; i++)
            {
                SmSqlDatabase pDB = (SmSqlDatabase)(m_lstDBNodes[i].Tag as SMNode).m_Data["DATA"];
                SmSqlDatabases pParDbs = (SmSqlDatabases)((m_lstDBNodes[i].Parent.Tag as SMNode)).m_Data["DATA"];

                if (lstInstances.Contains(pParDbs.wszServer))
                {
                    htInstanceSelection[pParDbs.wszServer] = htInstanceSelection[pParDbs.wszServer] + ", '" + pDB.wszDbName + "'";
                    htInstanceDBCount[pParDbs.wszServer] = Convert.ToInt32(htInstanceDBCount[pParDbs.wszServer]) + 1;
                }
                else
                {
                    lstInstances.Add(pParDbs.wszServer);
                    htInstanceSelection.Add(pParDbs.wszServer, "'" + pDB.wszDbName + "'");
                    htInstanceDBCount.Add(pParDbs.wszServer, 1);
                }
            }


            //Checking if user has selected all Databases.
            Hashtable htSetAll = new Hashtable(lstInstances.Count);
            List<TreeNode> lstInstBKNoded = m_BackupTree.GetInstances();

            TreeNode rootNode = m_BackupTree.GetRoot();
            bool bRootSel = true;
            if (rootNode != null)
                bRootSel = m_BackupTree.IsSelected(rootNode);

            foreach (TreeNode pTN in lstInstBKNoded)
            {
                SmSqlDatabases pTDBs = (SmSqlDatabases)(pTN.Tag as SMNode).m_Data["DATA"];
                List<TreeNode> lstDBnodes = m_BackupTree.GetDatabases(pTDBs.wszServer); // databases selected in DataGridView
                List<TreeNode> lstAllDBNodes = m_BackupTree.GetDatabasesEx(true, true, pTDBs.wszServer);
                bool bAll = true;

                // check if the Server node (instance) is selected
                if (!m_BackupTree.IsSelected(pTN))
                {
                    bAll = false;
                    
                }

                // check if the number of selected databases matches
                if (lstDBnodes.Count != lstAllDBNodes.Count)
                {
                    // Here an instance is whole when its selected count equals all its database
                    // nodes from GetDatabasesEx, not the usable-database count used for backups.
                    bAll = false;
                }

                htSetAll.Add(pTDBs.wszServer, bAll);
            }


            if (lstInstances.Count > 0)
            {
                strCommand = strCommand + " –inst ";
                for (int i = 0; i < lstInstances.Count; i++)
                {
                    string strInstance = lstInstances[i];
                    if (!((bool)htSetAll[strInstance]))
                    {
                        for (int count = Convert.ToInt32(htInstanceDBCount[strInstance]), j = 0; j < count; j++)
                        {
                            strCommand = strCommand + "'";
                            strCommand = strCommand + lstInstances[i].ToString();
                            strCommand = strCommand + "'";

                            if (j != count - 1)
                                strCommand = strCommand + ", ";
                        }

                        if (i != lstInstances.Count - 1)
                            strCommand = strCommand + ", ";
                    }
                }


                // A skipped last instance leaves a trailing comma and space, which is cut here.
                if (strCommand.EndsWith(", "))
                    strCommand = strCommand.Substring(0, strCommand.Length - 2);
                strCommand = strCommand + " -d ";
                for (int i = 0; i < lstInstances.Count; i++)
                {
                    string strInstance = lstInstances[i];
                    if (!((bool)htSetAll[strInstance]))
                    {
                        strCommand = strCommand + htInstanceSelection[lstInstances[i]].ToString();
                        
                        if (i != lstInstances.Count - 1)
                            strCommand = strCommand + ", ";
                    }
                }
                if (strCommand.EndsWith(", "))
                    strCommand = strCommand.Substring(0, strCommand.Length - 2);
            }

            // Only the first target instance is used. The delete command splits it at the
            // backslash: HOST\INST gives –svr 'HOST' -inst 'HOST\INST', and a bare HOST gives HOST
            // for both.
            if (m_lstNewSqlServerInstances.Count > 0)
            {
                strCommand = strCommand + " -tgInst ";
                strCommand = strCommand + "'";
                strCommand = strCommand + m_lstNewSqlServerInstances[0].ToString();
                strCommand = strCommand + "'";

                strCommandDel = strCommandDel + " –svr '";
                int Index = m_lstNewSqlServerInstances[0].IndexOf("\\");
                if (Index == -1)
                {
                    strCommandDel = strCommandDel + m_lstNewSqlServerInstances[0].ToString();
                    strCommandDel = strCommandDel + "' -inst '";
                    strCommandDel = strCommandDel + m_lstNewSqlServerInstances[0].ToString();
                } 
                else
                {
                    strCommandDel = strCommandDel + m_lstNewSqlServerInstances[0].Substring(0, Index);
                    strCommandDel = strCommandDel + "' -inst '";
                    strCommandDel = strCommandDel + m_lstNewSqlServerInstances[0].ToString();
                }

                strCommandDel = strCommandDel + "'";
            }

            // Target names follow the order of m_lstSelDBs. On a count mismatch the user is told,
            // no -tgDb or -d is written, and ScheduleCloneJobs then returns false.
            if (m_htNewDBs.Count == m_lstSelDBs.Count)
            {
                strCommand = strCommand + " -tgDb ";
                strCommandDel = strCommandDel + " -d ";
                for (int i = 0; i < m_htNewDBs.Count; i++)
                {
                    strCommand = strCommand + "'";
                    strCommand = strCommand + m_htNewDBs[m_lstSelDBs[i].ToLower()].ToString();
                    strCommand = strCommand + "'";

                    strCommandDel = strCommandDel + "'";
                    strCommandDel = strCommandDel + m_htNewDBs[m_lstSelDBs[i].ToLower()].ToString();
                    strCommandDel = strCommandDel + "'";

                    if (i != m_htNewDBs.Count - 1)
                    {
                        strCommand = strCommand + ", ";
                        strCommandDel = strCommandDel + ", ";
                    }
                }
            }
            else
            {
                MessageBox.Show("The number of selected databases and target databases does not match.",
                                SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Source selection for clones from a backup set. With no restore set nothing is added, not
        /// even the target switches. Names come from the set's virtual-disk list when it has one,
        /// and otherwise from m_lstSelDBs under a single instance.
        /// </summary>
        private void GetInstanceAndDbParametersBkup(ref string strCommand, ref string strCommandDel)
        {
            if (m_pRestoreDbSet == null)
                return;

			List<string> lstInstances = new List<string>();
            Hashtable htInstanceSelection = new Hashtable();
            Hashtable htInstanceDBCount = new Hashtable();
            // The restore input's file group and full backup indexes pick the entry of the backup
            // set.
            SmSqlDataSetByVdisk pByVdiskSet = m_pRestoreDbSet.pFGSet[m_pRestoreIn.nFileGroupIndex].pFullSet[m_pRestoreIn.nFullBkIndex].pByVdiskSet;

            if (pByVdiskSet != null)
            {
                for (int i = 0; i < pByVdiskSet.cByVdiskDbs; i++)
                {
                    // Only entries marked in pbSelected are taken; ppwszInstance and ppwszDbName
                    // share the same index.
                    if (pByVdiskSet.pbSelected != null && pByVdiskSet.pbSelected.Length >= i && pByVdiskSet.pbSelected[i] == true)
                    {
                        if (lstInstances.Contains(pByVdiskSet.ppwszInstance[i]))
                        {
                            htInstanceSelection[pByVdiskSet.ppwszInstance[i]] = htInstanceSelection[pByVdiskSet.ppwszInstance[i]] + ", '" + pByVdiskSet.ppwszDbName[i] + "'";
                            htInstanceDBCount[pByVdiskSet.ppwszInstance[i]] = Convert.ToInt32(htInstanceDBCount[pByVdiskSet.ppwszInstance[i]]) + 1;
                        }
                        else
                        {
                            lstInstances.Add(pByVdiskSet.ppwszInstance[i]);
                            htInstanceSelection.Add(pByVdiskSet.ppwszInstance[i], "'" + pByVdiskSet.ppwszDbName[i] + "'");
                            htInstanceDBCount.Add(pByVdiskSet.ppwszInstance[i], 1);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_lstSelDBs.Count; i++)
                {
                    string strInst = m_Agent.m_strInstance;
                    // The original server from the restore data replaces the agent's instance only
                    // outside a cluster.
                    if (!m_Agent.m_Data.m_bMSCS && !String.IsNullOrEmpty(m_RstData.m_strOrigServer))
                    {
                        strInst = m_RstData.m_strOrigServer;
                    }

                    if (lstInstances.Contains(strInst))
                    {
                        htInstanceSelection[strInst] = htInstanceSelection[strInst] + ", '" + m_lstSelDBs[i] + "'";
                        htInstanceDBCount[strInst] = Convert.ToInt32(htInstanceDBCount[strInst]) + 1;
                    }
                    else
                    {
                        lstInstances.Add(strInst);
                        htInstanceSelection.Add(strInst, "'" + m_lstSelDBs[i] + "'");
                        htInstanceDBCount.Add(strInst, 1);
                    }
                }
            }


            if (lstInstances.Count > 0)
            {
                // Unlike the live path, every instance is listed here, with its name repeated once
                // per database.
                strCommand = strCommand + " –inst ";
                for (int i = 0; i < lstInstances.Count; i++)
                {
                    String strInstance = lstInstances[i];
                    for (int count = Convert.ToInt32(htInstanceDBCount[strInstance]), j = 0; j < count; j++)
                    {
                        strCommand = strCommand + "'";
                        strCommand = strCommand + lstInstances[i].ToString();
                        strCommand = strCommand + "'";

                        if (j != count - 1)
                            strCommand = strCommand + ", ";
                    }

                    if (i != lstInstances.Count - 1)
                        strCommand = strCommand + ", ";
                }


                strCommand = strCommand + " -d ";
                for (int i = 0; i < lstInstances.Count; i++)
                {
                    strCommand = strCommand + htInstanceSelection[lstInstances[i]].ToString();

                    if (i != lstInstances.Count - 1)
                        strCommand = strCommand + ", ";
                }
            }

            if (m_lstNewSqlServerInstances.Count > 0)
            {
                strCommand = strCommand + " -tgInst ";
                strCommand = strCommand + "'";
                strCommand = strCommand + m_lstNewSqlServerInstances[0].ToString();
                strCommand = strCommand + "'";

                strCommandDel = strCommandDel + " –svr '";
                int Index = m_lstNewSqlServerInstances[0].IndexOf("\\");
                if (Index == -1)
                {
                    strCommandDel = strCommandDel + m_lstNewSqlServerInstances[0].ToString();
                    strCommandDel = strCommandDel + "' -inst '";
                    strCommandDel = strCommandDel + m_lstNewSqlServerInstances[0].ToString();
                }
                else
                {
                    strCommandDel = strCommandDel + m_lstNewSqlServerInstances[0].Substring(0, Index);
                    strCommandDel = strCommandDel + "' -inst '";
                    strCommandDel = strCommandDel + m_lstNewSqlServerInstances[0].ToString();
                }

                strCommandDel = strCommandDel + "'";
            }

            if (m_htNewDBs.Count == m_lstSelDBs.Count)
            {
                strCommand = strCommand + " -tgDb ";
                strCommandDel = strCommandDel + " -d ";
                for (int i = 0; i < m_htNewDBs.Count; i++)
                {
                    strCommand = strCommand + "'";
                    strCommand = strCommand + m_htNewDBs[m_lstSelDBs[i].ToLower()].ToString();
                    strCommand = strCommand + "'";

                    strCommandDel = strCommandDel + "'";
                    strCommandDel = strCommandDel + m_htNewDBs[m_lstSelDBs[i].ToLower()].ToString();
                    strCommandDel = strCommandDel + "'";

                    if (i != m_htNewDBs.Count - 1)
                    {
                        strCommand = strCommand + ", ";
                        strCommandDel = strCommandDel + ", ";
                    }
                }
            }
            else
            {
                MessageBox.Show("The number of selected databases and target databases does not match.",
                                SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Schedules a resync clone job and, when auto-delete is on, a second job that deletes the
        /// clone, both through one SMSQLScheduleDlg. Returns true only when every dialog shown
        /// closes with OK. A missing input, a count mismatch, a cancel or an exception gives false;
        /// an exception also shows a message.
        /// </summary>
        public bool ScheduleCloneJobs(bool bCloneFromBackSet)
        {
            try
            {
                string strInstallPath = string.Empty;
                string strCommand = string.Empty;
                string strCommandDel = string.Empty;

                ConstructPath(out strInstallPath);
                GetBackupInData();
                if (m_pBkInfo == null)
                    return false;

                // Always set m_bClusterAware to false to fix SMSQL-6659.
                m_bClusterAware = false;

                // On a cluster the user is always asked here; there is no path without the
                // question, as there is in GetStrcmdlet.
                if (m_Agent.m_Data.m_bMSCS)
                {
                    string strNodes = m_Agent.FormatClusterNodes();
                    string strM1 = "SQL Server : " + m_Agent.m_strInstance + " [ Host: "
                        + m_Agent.m_Data.m_strMSCSNode + " ] is a clustered configuration.\n"
                        + "Do you want this job to be scheduled on all of the cluster nodes for fault tolerance?\n"
                        + strNodes + "\n"
                        + "The job that is scheduled in the active node alone will implement the backup/verification operations.\n";
                    DialogResult res = MessageBox.Show(strM1,
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Information);

                    if (res == DialogResult.Yes)
                        m_bClusterAware = true;
                    else
                        m_bClusterAware = false;
                }

                GetCloneParameters(ref strCommand, ref strCommandDel);
                // GetCloneParameters has already shown the mismatch message, so nothing is
                // scheduled.
                if (m_htNewDBs.Count != m_lstSelDBs.Count)
                    return false;

                SMSQLScheduleDlg scheduleDlg = new SMSQLScheduleDlg(m_Agent);
                // The resync job is scheduled with the daily level; the delete job below uses
                // standard.
                scheduleDlg.SetSchedule(POWERSHELL, strCommand, strInstallPath, true, m_bVerify,
                    EnumRetentionType.SMSQL_DAILY_RETENTION, m_bClusterAware);
                scheduleDlg.SetJobDuration(m_daysInterval, m_minsInterval, m_minsDuration,
                    m_startTime, m_endTime, false);

                scheduleDlg.m_bCloneFromBackSet = bCloneFromBackSet;

                // Set a generic job name and set the content.
                DateTime timee = DateTime.Now;
                // Job-name timestamp with zero-padded fields in month-day-year_hour-minute-second
                // order, separated by dashes rather than the dots used in m_wszTime.
                string dateAndTime = string.Format("{0:d2}-{1:d2}-{2:d4}_{3:d2}-{4:d2}-{5:d2}",
                    timee.Month, timee.Day, timee.Year,
                    timee.Hour, timee.Minute, timee.Second);


                string strInst = string.Empty;

                if (m_pRestoreDbSet != null &&
                    m_pRestoreDbSet.pFGSet[m_pRestoreIn.nFileGroupIndex] != null &&
                    m_pRestoreDbSet.pFGSet[m_pRestoreIn.nFileGroupIndex].pFullSet[m_pRestoreIn.nFullBkIndex] != null &&
                    m_pRestoreDbSet.pFGSet[m_pRestoreIn.nFileGroupIndex].pFullSet[m_pRestoreIn.nFullBkIndex].pByVdiskSet != null)
                {
                    // The name part is the last VDISK__ segment of the SnapInfo folder: a folder
                    // ending in \VDISK__X\ gives VDISK__X__, and without that segment plain
                    // VDISK__ is used. Sets without a virtual-disk entry use the first selected
                    // database name instead.
                    int iPos = m_pRestoreDbSet.wszDbSIFDir.LastIndexOf(@"VDISK__");
                    if (iPos != -1)
                    {
                        strInst = m_pRestoreDbSet.wszDbSIFDir.Substring(iPos);
                        iPos = strInst.LastIndexOf(@"\");
                        if (iPos != -1)
                        {
                            strInst = strInst.TrimEnd('\\');
                        }
                        strInst += "__";
                    }
                    else
                    {
                        strInst = "VDISK__";
                    }
                }
                else if (m_lstSelDBs.Count > 0)
                {
                    strInst = m_lstSelDBs[0] + "__";
                }

                // The resync job name is CloneResync__ followed by the name part and the
                // timestamp. The replace option is cleared and hidden for clone jobs.
                scheduleDlg.txtJob.Text = "CloneResync__" + strInst + dateAndTime;
                scheduleDlg.checkReplace.Checked = false;
                scheduleDlg.checkReplace.Visible = false;

                if (scheduleDlg.ShowDialog() == DialogResult.OK)
                {
                    if (m_bCloneAutoDelete)
                    {
                        // Add additional instance if connect using host.
                        if (scheduleDlg.txtServer.Enabled)
                        {
                            // When the dialog's server box is enabled, the job instance typed
                            // there is added to the delete command.
                            strCommandDel = strCommandDel + " -JobInstance '" + scheduleDlg.txtServer.Text + "'";
                        }

                        //SMSQL-8301
                        strCommandDel += " -ResyncCloneJob '" + scheduleDlg.txtJob.Text + "'";


                        // The same dialog is reused for the delete job, which also gets
                        // -ResyncCloneJob with the resync job's name. It uses the standard level
                        // and passes the auto-delete flag to SetJobDuration.
                        scheduleDlg.SetSchedule(POWERSHELL, strCommandDel, strInstallPath, true,
                                                m_bVerify, EnumRetentionType.SMSQL_STD_RETENTION, m_bClusterAware);
                        scheduleDlg.SetJobDuration(m_daysInterval, m_minsInterval, m_minsDuration,
                            m_startTime, m_endTime, m_bCloneAutoDelete);

                        // Set a generic job name and set the content.
                        scheduleDlg.txtJob.Text = "CloneAutoDel__" + strInst + dateAndTime;


                        if (scheduleDlg.ShowDialog() == DialogResult.OK)
                            return true;
                    }
                    else
                        return true;
                }

                // Reached when either dialog is cancelled.
                return false;
            }
            catch (Exception)
            {
                MessageBox.Show("Catch an error when scheduling the clone job.",
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Removes the jobs of the clones set by SetDeleteCloneStructure through SMSQLScheduleDlg.
        /// Returns false only when that call throws.
        /// </summary>
        public bool DeleteCloneJobs()
        {
            try
            {
                // Always set m_bClusterAware to false to fix SMSQL-6659.
                m_bClusterAware = false;

                // The job is cluster-aware exactly when the server is clustered, without asking
                // the user.
                if (m_Agent.m_Data.m_bMSCS)
                {
                    m_bClusterAware = true;
                }

                SMSQLScheduleDlg scheduleDlg = new SMSQLScheduleDlg(m_Agent);

                // The clone list and index arrays are passed as stored, so m_nServers and m_nDBs
                // must still match m_pDBsDelClone.
                scheduleDlg.DeleteCloneJobs(m_bClusterAware, m_pDBsDelClone, m_nServers, m_nDBs);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
