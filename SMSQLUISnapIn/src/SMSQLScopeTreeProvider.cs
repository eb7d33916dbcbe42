using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// The servers of the console's scope tree: the registered servers, kept in the
    /// registered-servers file beside the snap-in (SMSQLKeyStrings.REG_FILE), and the SQL Servers
    /// that can be registered.
    /// </summary>
    public static class SMSQLScopeTreeProvider
    {
        /// <summary>
        /// The registered-servers file beside the snap-in. SMSQLHelper.GetRegDataFile names the
        /// same file but cuts a Windows file URI prefix off the code base, which leaves a relative
        /// path under Mono; AssemblyDirectory gives the folder on both.
        /// </summary>
        private static string RegDataFile
        {
            get { return Path.Combine(SMSQLHelper.AssemblyDirectory, SMSQLKeyStrings.REG_FILE); }
        }

        public static List<SMSQLSvrData> GetRegisteredServers()
        {
            List<SMSQLSvrData> lstServers = new List<SMSQLSvrData>();
            string strPath = RegDataFile;
            // A missing or empty file means no server is registered yet.
            if (!File.Exists(strPath) || new FileInfo(strPath).Length == 0)
            {
                return lstServers;
            }

            XmlSerializer serializer = new XmlSerializer(typeof(List<SMSQLSvrData>));
            using (XmlReader reader = XmlReader.Create(strPath))
            {
                List<SMSQLSvrData> lstRead = serializer.Deserialize(reader) as List<SMSQLSvrData>;
                if (lstRead != null)
                {
                    lstServers = lstRead;
                }
            }
            return lstServers;
        }

        public static void SaveRegisteredServers(List<SMSQLSvrData> lstServers)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<SMSQLSvrData>));
            using (XmlWriter writer = XmlWriter.Create(RegDataFile))
            {
                serializer.Serialize(writer, lstServers);
            }
        }

        /// <summary>
        /// Adds the server to the registered-servers file, replacing a registration of the same
        /// SQL instance.
        /// </summary>
        public static void RegisterServer(SMSQLSvrData svrData)
        {
            List<SMSQLSvrData> lstServers = GetRegisteredServers();
            lstServers.RemoveAll(delegate(SMSQLSvrData data)
            {
                return string.Compare(data.SQLInstance, svrData.SQLInstance, StringComparison.OrdinalIgnoreCase) == 0;
            });
            lstServers.Add(svrData);
            SaveRegisteredServers(lstServers);
        }

        public static void UnregisterServer(SMSQLSvrData svrData)
        {
            List<SMSQLSvrData> lstServers = GetRegisteredServers();
            lstServers.RemoveAll(delegate(SMSQLSvrData data)
            {
                return string.Compare(data.SQLInstance, svrData.SQLInstance, StringComparison.OrdinalIgnoreCase) == 0;
            });
            SaveRegisteredServers(lstServers);
        }

        /// <summary>
        /// Gives the SQL Servers found on the network and on this machine, and the registered
        /// ones.
        /// </summary>
        public static void GetAllSMSQLServers(out List<SMSQLSvrData> lstAllServers, out List<SMSQLSvrData> lstRegServers)
        {
            lstAllServers = new List<SMSQLSvrData>();
            lstRegServers = GetRegisteredServers();

            List<SmSQLServerInfoData> sqlData;
            SMSQLHelper.GetSQLDataForAll(out sqlData);
            foreach (SmSQLServerInfoData info in sqlData)
            {
                SMSQLSvrData data = new SMSQLSvrData();
                data.Server = info.strServerName;
                data.SQLInstance = info.strInstance;
                data.Version = info.strVersion;
                data.ClusterFlag = info.m_bIsCluster;
                lstAllServers.Add(data);
            }
        }
    }
}
