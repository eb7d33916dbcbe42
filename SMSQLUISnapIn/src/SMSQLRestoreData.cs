using System;
using System.Collections.Generic;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// What a restore, reseed or clone wizard collects page by page. SMSQLRestoreHelper.PrepareRestore
    /// turns it into the service's SmSqlRestoreDbIn.
    /// </summary>
    public class SMSQLRestoreData
    {
        // The backup chosen in the tree (copied from the restore provider).
        public RestoreItemData m_RstItemData;
        public string m_strTimeStamp;
        public string m_strSnapShotName;
        public bool m_bStreamBased = false;
        public string m_strLogList;
        public int m_nStartLogIndex = 0;
        public string m_strRestoreParam;

        // Source of the backups.
        public string m_strRestoreHost;
        public string m_strSIFDir = string.Empty;
        public string m_strOrigServer;
        public bool m_bArchieve = false;
        public bool m_bSqlServerRootChanged = true;

        // Target.
        public string m_strNewServer;
        public string m_strNewDbName;
        public bool m_bRestoreFromOtherServer = false;
        public bool m_bRestoreLocation = false;
        public bool m_bResetRstPaths = true;
        public List<SmSqlNewRestorePath> m_pNewRstPaths;
        public bool m_bChangeClonePath = false;

        // Database state after the restore.
        public bool m_bRecovery = true;
        public string m_strStandbyFile;
        public bool m_bTerminateConnection = false;

        // Point in time and marked transaction.
        public bool m_bPointInTime = false;
        public string m_strPointInTime;
        public bool m_bUseRestoreToMark = false;
        public bool m_bRestoreBeforeMark = false;
        public string m_wszMarkName;
        public string m_wszMarkTime;

        // Mount (clone) and verification.
        public bool m_bMountDb = false;
        public bool m_bUseDrvAvail = false;
        public string m_strMountDirOnNewServer;
        public string m_strMountSvrName;
        public bool m_bMountNTAuth = true;
        public string m_strMountLogin;
        public string m_strMountPasswd;
        public bool m_bResMountAuth = true;
        public string m_strResMountLogin;
        public string m_strResMountPasswd;
        public bool m_bPerformVerify = false;
        public bool m_bSnapMirrorVerify = false;

        // Operation kind.
        public bool m_bReseed = false;
        public bool m_bCloneResync = false;

        // Commands run before and after the restore.
        public SMSQLClientCommon.SMSQLRunCmd m_RunCmdPre = new SMSQLClientCommon.SMSQLRunCmd(true);
        public SMSQLClientCommon.SMSQLRunCmd m_RunCmdPost = new SMSQLClientCommon.SMSQLRunCmd(false);
    }
}
