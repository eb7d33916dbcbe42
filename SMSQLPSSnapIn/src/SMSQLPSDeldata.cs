/*
 * Holds a request's server, instance, database, credential and count settings as public fields
 * with no behavior. Server and instance default to the local machine name and the other strings to
 * empty, except m_strPassword, which stays null; the unsigned counts start at zero and
 * m_strRemoteVolumes at null.
 */
using System;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLPSSnapIn
{
    //added as a part of cmdlets
    public class SMSQLPSDeldata
    {
        public string m_strServer                   = Environment.MachineName;
        public string m_strSqlSrvInstance           = Environment.MachineName;
        public string m_strDBName                   = String.Empty;
        public string m_strBkupCom                  = String.Empty;

        public ulong  m_ulDelExus;
        public ulong  m_ulDelDaysOlder;

        public bool m_bRetUTM;
        public bool m_bWhatIf;
        public bool m_bConfirm;

        public string m_strMgmtGp                   = String.Empty;
        public string m_strPassword;
        public String strBackup                     = String.Empty;

        public string m_strUserName                 = String.Empty;
        public string[] m_strRemoteVolumes;
    }
}
