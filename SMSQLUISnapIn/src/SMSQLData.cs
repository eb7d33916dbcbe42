/*
 * A plain holder of public fields with no logic of its own. It groups the SQL server and host
 * names, the SQL or Windows login, cluster and mount-server settings, report and mount folders,
 * the instance and LUN lists, and availability-group values. Fields with initializers start as
 * empty strings or true. The rest start at their type defaults: null, false or zero.
 */
using System;
using Microsoft.ManagementConsole;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    public class SMSQLData
    {
        //UI
        public string m_strServerName;
        public string m_strSQLHostName;
        /// <summary>
        /// With an empty login and password and m_bNTAuth true, a new instance describes Windows
        /// authentication with no stored SQL credentials.
        /// </summary>
        public string m_strLogin = "";
        public string m_strPasswd = "";
        public bool m_bNTAuth = true;
        public bool m_bNeedPasswd;
        public bool m_bMSCS;
        public ulong lUpgradeVersion;
        public string m_strMSCSNode = "";
        public ulong lSpecVersion;
        public bool m_bVSS;
        /// <summary>
        /// The mount-server login follows the same defaults as the main login: Windows
        /// authentication and empty strings.
        /// </summary>
        public bool m_bMountNTAuth = true;
        public string m_strMountSvrName = "";
        public string m_strMountLogin = "";
        public string m_strMountPasswd = "";
        public bool m_bUseDrvLetterIfAvail = true;
        public string m_strReportFolder;
        public string m_strMountDir = "";

        //Other data.
        public int m_nSSQLVersion;
        public bool m_bAllowLocal;
        public bool m_bSelAny;
        public bool m_bOverDBCC;
        public SmSqlInstances m_pDBs;
        public SmLunList m_pVldList;
        public Int64 m_lVerifySqlVersion;
        public bool m_bUseMP;
        public Microsoft.Win32.RegistryKey m_hKeyCluster;
        public bool m_bSyncRep;
        public bool m_bFailMode;
        public bool m_bFreeLayoutEnabled;
        public string m_strAgName = "";
        public string m_strPrimarySvr = "";
        public string m_instName = "";
        public bool m_bReadableSecondary = true;
        public string m_strCloneInst = string.Empty;
        public string m_strCloneDb = string.Empty;
    }

}
