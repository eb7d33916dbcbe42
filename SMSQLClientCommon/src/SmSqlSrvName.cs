using System;
using System.Net;

namespace SMSQLClientCommon
{

	///
	/// <summary> * This class provides a set of methods to handle all
	/// * the variety of strings that might/can be used
	/// * to describe the SQLserver name string.
	/// * the outputs are:
	/// *		HostRoot (the part before the last backslash, or the whole name)
	/// *		ExpandedHost (HostRoot, with "." and "local" expanded to the local host name)
	/// *		InstanceLeaf (the part after the last backslash, or the whole name)
	/// * </summary>
	///
	public class SmSqlSrvName
	{
		/// <summary>
		/// Only the three-argument constructor sets the cluster flag and active node; the other
		/// constructors leave it false, so GetConfigHost takes the standalone branch for them.
		/// </summary>
		public bool m_isClusterSqlInstance;
		public string m_strSqlServer = string.Empty;
		public string m_strActiveClusterNode = string.Empty;

        public SmSqlSrvName(string strFullHostAndInstanceName)
        {
            m_strSqlServer = strFullHostAndInstanceName;
        }

        /// <summary>
        /// The active node is stored only when the instance is clustered and the node name is
        /// non-empty, otherwise it stays an empty string.
        /// </summary>
        public SmSqlSrvName(string strFullHostAndInstanceName, string strActiveClusterNode, bool isClusterSqlInstance)
        {
            m_strSqlServer = strFullHostAndInstanceName;
            if (isClusterSqlInstance) {
				this.m_isClusterSqlInstance = isClusterSqlInstance;

				if (!string.IsNullOrEmpty(strActiveClusterNode)) {
					this.m_strActiveClusterNode = strActiveClusterNode;
				}
			}
		}

		/// <summary>
		/// Builds a normalized upper-case "HOST\INSTANCE" name. Any exception is swallowed, leaving
		/// the name empty rather than failing construction.
		/// </summary>
		public SmSqlSrvName(string strHostIn, string strSqlSrvInstanceLeafIn)
		{
			try {
				BuildFullName(strHostIn, strSqlSrvInstanceLeafIn, out m_strSqlServer);
			} catch {}
		}

		/// <summary>
		/// For a cluster the order is active node, then local DNS name, then host root; for
		/// standalone it is host root, then DNS name. Returns empty if anything throws.
		/// </summary>
		public string GetConfigHost()
		{
			string result = string.Empty;

			try {
				string strHost = string.Empty;
				GetHostRoot(ref strHost);

				string strDnsHost = System.Net.Dns.GetHostName();
				if (this.m_isClusterSqlInstance) {
					//For cluster, in order to get right UniqueId, we should use active node name.
					result = this.m_strActiveClusterNode;
					if (string.IsNullOrEmpty(result)) {
						result = strDnsHost;
					}
					if (string.IsNullOrEmpty(result)) {
						result = strHost;
					}
				} else {
					//For standalone, in our GUI, we assume service and SnapCenter and physical database(s)
					//are installed on same machine; so, in order to get right UniqueId, we should use local host name.
					result = strHost;
					if (string.IsNullOrEmpty(result)) {
						result = strDnsHost;
					}
				}
			} catch {}

			return result;
		}

		/// <summary>
		/// Returns true when the name has no backslash and the whole name is used, and false when a
		/// real leaf was split off. With includeSeperator, "HOST\SQL1" gives "\SQL1", otherwise
		/// "SQL1".
		/// </summary>
		public bool GetInstanceLeaf(bool includeSeperator, ref string strInstance)
		{
			strInstance = "";
			int lastSeperator = m_strSqlServer.LastIndexOf(@"\");
			if ((int)-1 != lastSeperator)
			{
				if (includeSeperator == false)
				{
					lastSeperator += 1;
				}
				strInstance = m_strSqlServer.Substring(lastSeperator);
				return false;
			}
			// no Seperator char found; return autoexpanded value
			strInstance = m_strSqlServer;
			return true;

		}

        public string GetInstanceLeaf()
        {
            string strInstance = string.Empty;
            this.GetInstanceLeaf(false, ref strInstance);
            return strInstance;
        }

        /// <summary>
        /// The expansion tests the whole stored name, not the split host, so only a bare "." or
        /// "local" (case-insensitive) becomes the DNS host name; "(local)" or ".\SQL1" are not
        /// expanded.
        /// </summary>
        public bool GetExpandedHost(bool includeSeperator, ref string strHost)
		{
			bool getExpanded = GetHostRoot(includeSeperator, ref strHost);
			if (("." == m_strSqlServer) || (0 == string.Compare("local", m_strSqlServer, true)))
			{
				strHost = Dns.GetHostName();
			}
			return getExpanded;
		}
		public bool GetHostRoot(ref string strHost)
		{
			return GetHostRoot(false, ref strHost);
		}

		///
		/// <summary> * This method attempts to extract the host root for the SQL Server.
		/// * if its not possible it will return that the result is not root
		/// * but rather default
		/// </summary>
		///
		///
		public bool GetHostRoot(bool includeSeperator, ref string strHost)
		{
			strHost = string.Empty;
			int lastSeperator = m_strSqlServer.LastIndexOf(@"\");
			if ((int)-1 != lastSeperator)
			{
				if (includeSeperator == true)
				{
					lastSeperator += 1;
				}
				strHost = m_strSqlServer.Substring(0, lastSeperator);
				return false;
			}
			//
			// no backslash char found; return autoexpanded value
			//
			strHost = m_strSqlServer;
			return true;
		}

		public string GetHostRoot() 
		{
			string strHost = string.Empty;
			GetHostRoot(ref strHost);
			return strHost;
		}

        public bool IsMultiPartName()
        {
            return IsMultiPartName(m_strSqlServer);
        }

        /// <summary>
        /// A name counts as multi-part only if it has a backslash and its host and leaf differ
        /// ignoring case, so "HOST\HOST" is treated as single-part. Null input throws.
        /// </summary>
        public static bool IsMultiPartName(string strSqlServer)
		{
			int lastSeperator = strSqlServer.LastIndexOf(@"\");
			if ((int)-1 != lastSeperator)
			{
				string strHost = string.Empty;
				SmSqlSrvName.GetHostRoot(strSqlServer, out strHost);
				string strInst = string.Empty;
                SmSqlSrvName.GetInstanceLeaf(strSqlServer, false, ref strInst);
                return ! (0 == string.Compare(strHost, strInst, true));
			}
			return false;
		}

		//
		// PUBLIC STATIC SHORTCUT METHODS
		//
		public static bool GetInstanceLeaf(string strFullHostAndInstanceSqlServerName, bool includeSeperator, ref string strInstance)
		{
            SmSqlSrvName SrvName = new SmSqlSrvName(strFullHostAndInstanceSqlServerName);
			return SrvName.GetInstanceLeaf(includeSeperator, ref strInstance);
		}
        public static bool GetHostRoot(string strFullHostAndInstanceSqlServerName, out string strHost)
		{
			strHost = string.Empty;
			SmSqlSrvName SrvName = new SmSqlSrvName(strFullHostAndInstanceSqlServerName);
			return SrvName.GetHostRoot(false, ref strHost);
		}
        public static bool GetExpandedHostRoot(string strFullHostAndInstanceSqlServerName, bool includeSeperator, out string strHost)
		{
			SmSqlSrvName SrvName = new SmSqlSrvName(strFullHostAndInstanceSqlServerName);
			strHost = string.Empty;
			return SrvName.GetExpandedHost(includeSeperator, ref strHost);
		}
        public static bool GetExpandedHostRoot(string strFullHostAndInstanceSqlServerName, out string strHost)
		{
			SmSqlSrvName SrvName = new SmSqlSrvName(strFullHostAndInstanceSqlServerName);
			strHost = string.Empty;
			return SrvName.GetExpandedHost(false, ref strHost);
		}

		//
		// special case final step that takes autoexpanded values
		// and creates a reassembled Full name that has correct
		// striping and semi-sorted-order host\instance syntax
		//
		public static bool BuildFullName(string strHostIn, string strSqlSrvInstanceLeafIn, out string strFullHostAndInstanceSqlServerName)
		{
			strFullHostAndInstanceSqlServerName = string.Empty;
			string strHostRoot;
			GetExpandedHostRoot(strHostIn, false, out strHostRoot);

            string strInst = strSqlSrvInstanceLeafIn;
			GetInstanceLeaf(strSqlSrvInstanceLeafIn, false, ref strInst);
			//
			// checkfirst to skip setting the PK as host\host see code spec reference 5.2.4 and 6.1.4
			//
			if (0 == string.Compare(strHostRoot, strInst, true))
			{
				strFullHostAndInstanceSqlServerName = strHostRoot;
			}
			else
			{
                strFullHostAndInstanceSqlServerName = strHostRoot + @"\" + strInst;
            }
			strFullHostAndInstanceSqlServerName = strFullHostAndInstanceSqlServerName.ToUpper();
			return true;
		}
	}

}
