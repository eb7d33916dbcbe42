/*
 * Plain holder of public settings fields with no behaviour of its own; each field keeps its
 * default until a caller assigns it.
 */
using System;


namespace SMSQLPSSnapIn
{
    public class SMSQLPSDeleteCloneData
    {
        
        /// <summary>
        /// Server and instance both start as the local machine name, lowercased.
        /// </summary>
        public string m_strServername = Environment.MachineName.ToLower();
        public string m_strSqlSrvInstance = Environment.MachineName.ToLower();
        public string m_strUserName = String.Empty;
        /// <summary>
        /// Password and database names start null, not empty like the other strings.
        /// </summary>
        public string m_strPassword;
        public string m_strJobInstance = String.Empty;
        public string[] m_strDatabaseNames;
        public string m_resyncCloneJob = String.Empty;

    }
}
