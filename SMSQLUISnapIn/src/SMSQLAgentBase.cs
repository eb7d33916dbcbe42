using System;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// What every agent of a server holds: the server's settings and, once connected, the
    /// client of its SnapManager service.
    /// </summary>
    public class SMSQLAgentBase
    {
        public SMSQLData m_Data = new SMSQLData();
        public SmSqlServiceProvider m_Provider = null;
    }
}
