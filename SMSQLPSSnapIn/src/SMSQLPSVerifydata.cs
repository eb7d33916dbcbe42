/*
 * Holds one request's database, server, mount-server and verification settings as public fields
 * with no behavior. By default the server is the local machine name and one backup is counted,
 * with DBCC on and mount connections on Windows authentication. The management group is
 * "standard", remote retention is daily, and passwords and arrays start null.
 */
using System;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLPSSnapIn
{
    //added as a part of new verify cmdlets
    public class SMSQLPSVerifydata
    {
        public string m_strServer                   = Environment.MachineName;
        public string m_strUserName                 = String.Empty;
        public string m_strPassword;
        public string[] m_strDBName;
        public string m_strSQLInstName              = String.Empty;
        public string m_strVerifyServerInstance     = String.Empty;
        public string m_strMountServerLogin         = String.Empty;
        public string m_strMountServerPassword;
        /// <summary>
        /// Starts at 1, the same default as m_nVerifyBackups in SMSQLBackupData.
        /// </summary>
        public int m_nVerBkups                      = 1;
        public bool m_bAttachDB;
        public bool m_bMountNTAuth                  = true;
        public bool m_bUseDrvAvail;

        public bool m_bDBCC                         = true;
        public string m_strMPDirPath                = String.Empty;
        /// <summary>
        /// Each instance builds its own command objects, constructed with true for the pre field
        /// and false for the post field.
        /// </summary>
        public SMSQLRunCmd m_RunCmdPre              = new SMSQLRunCmd(true);
        public SMSQLRunCmd m_RunCmdPost             = new SMSQLRunCmd(false);
        public string m_strManagementGroup          = "standard";
        /// <summary>
        /// m_strMPDirPath and m_strMountPointDir are separate fields, both empty by default.
        /// </summary>
        public string m_strMountPointDir            = String.Empty;
        public bool bVerifyOnDestVols;
        public EnumDbccOption[] m_eDbccOptions;

        public EnumRemoteRetentionType remoteRetention = EnumRemoteRetentionType.Daily_SM; //default
        public string strRemoteRetention            = "Daily";
        public bool m_bUpdateMirror;
        public bool m_bUseMountPoint;
        public string[] lstVerifyDestVols;

        // wth archive
        public bool bArchiveBackup;
        public bool bArchiveVerify;

        public string[] m_strAvailabilityGroups;
        public bool m_bPrimary;
        public bool m_bSecondary;
        public bool m_bPreferredBackupReplica;
        public int[] m_nBackupPriority;
    }
}
