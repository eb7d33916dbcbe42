using System;
using System.Collections.Generic;
using System.Management;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLClientCommon
{
    /// <summary>
    /// Holds WQL queries for use in Scom discoveries as well as
    /// diagnostic collecctors. 
    /// </summary>
    public class SMWmiQueries
    {
        /// <summary>
        /// returns wql used to query windows server systeminfo for server model
        /// </summary>
        public static string _wql_ComputerSystemModel = "SELECT Model FROM Win32_ComputerSystem";

        /// <summary>
        /// return the scoped path used by wmi for localhost
        /// </summary>
        /// <param name="strMachine">hostname for scope server</param>
        /// <returns>return "root\CIMV2" if no scope server, otherwise  "\\" + strMachine + "\root\CIMV2"</returns>
        public static string _scope_server(string strMachine)
        {
            // An empty name gives a relative scope, which WMI resolves against the local machine.
            if (string.IsNullOrEmpty(strMachine))
                return "root\\CIMV2";
            return String.Concat(@"\\", strMachine, @"\root\CIMV2");
        }

        /// <summary>
        /// Constant Strings used to detect if the server is
        /// a VMWare or a Hyper-V machine
        /// </summary>
        public static string strVMware = "VMware Virtual Platform".ToLower();
        /// <summary>
        /// Stored lower-case so it can be compared directly with SystemModel(), which lowercases
        /// its result.
        /// </summary>
        public static string strHyperV = "Virtual Machine".ToLower();
    }

    /// <summary>
    /// Used to get server level system information of a server from WMI
    /// </summary>
    public class SMWMIWrapper
    {
        public string m_scope_server;
        public ManagementObjectCollection m_listMOFObjs;
        public ManagementObjectSearcher m_searcher;

        /// <summary>
        /// constructor - initializes the search scope that is passed as argument
        /// </summary>
        /// <param name="strServer">server instance name</param>
        public SMWMIWrapper(string strServer)
        {
            // The server name may carry an instance part, so only the host root is used for the
            // WMI path.
            string strSrv = String.Empty;
            SmSqlSrvName oSm = new SmSqlSrvName(strServer);
            oSm.GetHostRoot(ref strSrv);
            m_scope_server = SMWmiQueries._scope_server(strSrv);
        }

        /// <summary>
        /// return the wmi system model attribute value with or without tolower
        /// </summary>
        /// <param name="bToLowerCase">true, return in lower case; false, return as is</param>
        /// <returns></returns>
        public string SystemModelEx(bool bToLowerCase)
        {
            // Returns null when there is no scope, no result, or an empty Model value, and where
            // WMI is not implemented (Mono); other WMI or connection errors are not caught here.
            if (!string.IsNullOrEmpty(m_scope_server))
            {
                try
                {
                    m_searcher = SmWmiConnection.GetSearcher(m_scope_server, SMWmiQueries._wql_ComputerSystemModel);
                    m_listMOFObjs = m_searcher.Get();
                }
                catch (NotImplementedException) { return null; }
                if (m_listMOFObjs != null && m_listMOFObjs.Count > 0)
                {

                    // Only the first Win32_ComputerSystem instance is read. CopyTo into a one-slot
                    // array assumes the query returns a single row.
                    ManagementObject[] moArray = new ManagementObject[1];
                    m_listMOFObjs.CopyTo(moArray, 0);
                    ManagementObject mo = moArray[0];
                    if (mo != null)
                    {
                        string s = (string)mo.Properties["Model"].Value;
                        if (string.IsNullOrEmpty(s))
                            return null;
                        if (bToLowerCase)
                            return s.ToLower();
                        return s;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// return the wmi system model attribute value with tolower
        /// </summary>
        /// <returns></returns>
        public string SystemModel()
        {
            // local server scope established through constructor
            return SystemModelEx(true);
        }

        /// <summary>
        /// to get string description of server model ready for logging
        /// </summary>
        /// <returns>"(< model return from SystemModelEx)"</returns>
        public string SystemModelDescription()
        {
            string sDescription = string.Empty;
            // local server scope established through constructor

            try
            {
                if (!string.IsNullOrEmpty(m_scope_server))
                {
                    string s = SystemModelEx(false);
                    if (!string.IsNullOrEmpty(s))
                    {
                        // The generic Hyper-V model string is replaced so logs name the
                        // hypervisor. The comparison ignores case.
                        if (string.Compare(s, SMWmiQueries.strHyperV, true) == 0)
                            s = "HyperV Virtual Machine";
                        sDescription = string.Format("({0})", s);
                    }
                }
            }
            catch
            { sDescription = string.Empty;  }
            return sDescription;
        }
     
        /// <summary>
        /// Returns true is server is a VMWare VM
        /// </summary>
        public bool IsVMware()
        {
            // Exact match on the lower-cased model. A null model, from no data, gives false.
            if (SystemModel() == SMWmiQueries.strVMware)
                return true;
            return false;
        }

        /// <summary>
        /// Returns true is server is a Hyper-V VM
        /// </summary>
        public bool IsHyperV()
        {
            if (SystemModel() == SMWmiQueries.strHyperV)
                return true;
            return false;
        }
    }


    /// <summary>
    /// A set of static methods to communicate with WMI on the local
    /// or remote machine.
    /// </summary>
    public class SmWmiConnection
    {
       

        /// <summary>
        /// Returns a ManagementScope object representing the passed
        /// WMI scope.
        /// </summary>
        public static System.Management.ManagementScope Scope(string strScope)
        {
            try
            {
                // 12-2011 no password allowed
                if (string.IsNullOrEmpty(strScope))
                    return new ManagementScope();

                // Remote scopes use encrypted packets and the caller's impersonated identity, and
                // no credentials are supplied.
                System.Management.ConnectionOptions con =  new ConnectionOptions();
                con.Authentication = AuthenticationLevel.PacketPrivacy;
                con.Impersonation = ImpersonationLevel.Impersonate;
                ManagementScope mScope = new System.Management.ManagementScope(strScope, con);
		        return mScope;
            }
            catch ( System.Exception)
            {
			    return new System.Management.ManagementScope(strScope);
            }
            catch
            {
                return new System.Management.ManagementScope(strScope);
            }
        }

        /// <summary>
        /// Returns a ManagementObjectSearcher used to made WMI calls
        /// </summary>
        public static System.Management.ManagementObjectSearcher GetSearcher(string scope, string query)
        {
            try
            {
                System.Management.ManagementObjectSearcher mSearch = new System.Management.ManagementObjectSearcher(
                    Scope(scope), new ObjectQuery(query));
			    return mSearch;
            }
            catch ( System.Exception)
            {
			    System.Management.ManagementObjectSearcher mSearch =  new System.Management.ManagementObjectSearcher(scope, query );
			    return mSearch;
            }
            catch
            {
			    System.Management.ManagementObjectSearcher mSearch = new System.Management.ManagementObjectSearcher(scope, query);
			    return mSearch;
            }
        }
    }
}
