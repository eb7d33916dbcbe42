using System;
using System.Xml.Serialization;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// A registered SQL Server: how to reach it, as kept in the registered-servers file, and the
    /// agent and restore source the console uses for it while it runs.
    /// </summary>
    public class SMSQLSvrData
    {
        public string Server = string.Empty;
        public string SQLInstance = string.Empty;
        public string User = string.Empty;
        public string Password = string.Empty;
        public bool NTAuth = true;
        public string Version = string.Empty;
        public bool ClusterFlag = false;

        [XmlIgnore]
        public SMSQLAgent m_Agent = null;

        [XmlIgnore]
        public SMSQLLoadRestoreBackups m_loadRestore = new SMSQLLoadRestoreBackups();
    }
}
