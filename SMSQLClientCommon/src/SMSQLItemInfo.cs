/*
 * Holds two long-to-long dictionaries, one for servers and one for databases, both created empty
 * by the constructor.
 */
using System.Collections.Generic;

namespace SMSQLClientCommon
{
    public class SMSQLItemInfo
    {
        public Dictionary<long, long> m_listServers;
        public Dictionary<long, long> m_listDBs;

        public SMSQLItemInfo()
        {
            m_listServers = new Dictionary<long, long>();
            m_listDBs = new Dictionary<long, long>();
        }
    }

}
