using System;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLUICommon
{
    /// <summary>
    /// A client's connection to the SnapManager service of one server: the server and SQL
    /// instance it was made for, what the server told about its cluster, and the service
    /// provider, which stays null until GetIElsatraSnapMgrInterface succeeds.
    /// </summary>
    public class SMSQLSvrAgentBase
    {
        public class SMSQLSvrAgentData
        {
            public bool bMSCS;
            public string strMSCSNode = string.Empty;
        }

        public string m_strServer;
        public string m_strInstance;
        public SMSQLSvrAgentData m_Data = new SMSQLSvrAgentData();
        public SmSqlServiceProvider m_Provider;
        public SmSqlClusterNodes m_ClusterNodes = new SmSqlClusterNodes();

        /// <summary>
        /// "HOST\INSTANCE" gives server "HOST" and the whole text as instance; a plain name is both.
        /// </summary>
        public SMSQLSvrAgentBase(string strServer)
        {
            m_strInstance = strServer;
            int nIndex = strServer.IndexOf("\\");
            m_strServer = nIndex != -1 ? strServer.Substring(0, nIndex) : strServer;
        }

        /// <summary>
        /// Gets the service provider of the server; 0 on success, else the HRESULT of the failure,
        /// whose message has been shown.
        /// </summary>
        public uint GetIElsatraSnapMgrInterface(string strServer)
        {
            try
            {
                m_Provider = SmSqlServiceFactory.GetServiceProvider(strServer);
            }
            catch (Exception err)
            {
                m_Provider = null;
                return SMSQLHResult.PromptException(err, "Failed to connect to SnapManager for SQL Server.\nPlease make sure that SnapManager Service is running on that system.");
            }
            return 0;
        }
    }
}
