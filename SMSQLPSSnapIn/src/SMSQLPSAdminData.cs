/*
 * Holds a server name and SQL Server instance name, both starting empty.
 */
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLPSSnapIn
{
    public class SMSQLPSAdminData
    {
        public string m_strServer = string.Empty;
        public string m_strSqlSrvInstance = string.Empty;
    }
}
