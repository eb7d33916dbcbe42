/*
 * Connects to a SnapManager server for one host and checks that it can be used to upgrade jobs.
 * ConnectToSQLServer gets the provider through the base class, logs into the SQL Server instance
 * and rejects any server whose version differs from the client's. It then stores cluster details
 * in m_Data and m_ClusterNodes for callers to read. ValidateISnapMgr reports whether a provider is
 * still held. Failures are shown to the user in message boxes and end with a false return.
 */
using System;
using SMSQLClientCommon;
using SMSQLUICommon;
using System.Windows.Forms;
using System.ServiceModel;
using System.Net.Sockets;

namespace SMSQLUpgradeJobs
{
	public class SMSQLAgent : SMSQLSvrAgentBase
	{
		public SMSQLAgent(string strServer) : base (strServer)
		{
		}
		/// <summary>
		/// Returns true whenever m_Provider is set, for clustered and standalone data alike; in the
		/// clustered case it also asks the provider about failover for the stored node before
		/// returning.
		/// </summary>
		public bool ValidateISnapMgr()
		{
			if ( !m_Data.bMSCS )
			{
				if ( m_Provider == null )
					return false;
				return true;
			}
			if ( m_Provider == null )
				return false;
			string strNodeName = null;
			m_Provider.config.IsMSCSFailover(m_strServer, m_Data.strMSCSNode, out strNodeName);
			return true;
		}

		public bool ConnectToSQLServer(bool bNTAuth, string strUserName,  string strPassword)
		{
			// An HRESULT-style failure code stops here with false, before m_Provider is used.
			uint uiR = GetIElsatraSnapMgrInterface(m_strServer);
            if (SMSQLHResult.FAILED(uiR))
            {
                return false;
            }
			int iServerVersion = 0;
			bool bServerAdmin = false;
			// This call sits outside the try block, so any exception it throws goes to the caller
			// and not to the handlers below.
			m_Provider.admin.ConnectToSqlServer(m_strInstance, strUserName, strPassword
																, bNTAuth, 
																out bServerAdmin, out iServerVersion);
			// Only an exact match with the client's version goes on. Either mismatch shows a
			// message, clears m_Provider so that ValidateISnapMgr then returns false, and returns
			// false.
			if ( iServerVersion > SMSQLKeyStringsBase.SMSQL_VERSION_CURRENT ) // higher version
			{
                string strMsgUpgradeServer = string.Format("You are connecting to a newer version SnapManager server.\n\nPlease upgrade your SnapManager for SQL Server on {0}.", m_strServer);
                MessageBox.Show(strMsgUpgradeServer, "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Information);
				m_Provider = null;
				return false;
			}
			else if ( iServerVersion < SMSQLKeyStringsBase.SMSQL_VERSION_CURRENT ) // Lower version
			{
                string strMsgLowerVer = string.Format("You are connecting to an earlier version({0}) SnapManager server.\n\nPlease upgrade your SnapManager for SQL Server on {1}.", iServerVersion, m_strServer);
                MessageBox.Show(strMsgLowerVer, "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Information);
				m_Provider = null;
				return false;
			}
			// get MSCS info from the server
			try
			{
				bool bMSCS = false;
				string strMSCSNode = string.Empty;
				int iNodes = 0;
				// With Windows authentication the credentials are passed as empty strings;
				// otherwise the SQL login from the caller is passed on.
				if ( bNTAuth )
					m_Provider.config.VerifySmSqlLanuch(m_strInstance, 
												string.Empty,
												string.Empty,
												true,
												true,
												true,
												out bMSCS,
												out strMSCSNode,
												out iNodes);
				else
					m_Provider.config.VerifySmSqlLanuch(m_strInstance, 
												strUserName,
												strPassword,
												true,
												true,
												true,
												out bMSCS,
												out strMSCSNode,
												out iNodes);
				// The cluster fields in m_Data are written only when the server reports a cluster,
				// so a standalone result leaves any earlier values in place.
				if ( bMSCS )
				{
					m_Data.bMSCS = bMSCS;
					m_Data.strMSCSNode = strMSCSNode;
					m_Provider.admin.GetClusterNodes(m_strServer,
						out m_ClusterNodes);
				}
			}
			catch ( System.ServiceModel.ProtocolException e)
			{
                    // A missing SnapInfo registry entry is shown as a warning instead of an error,
                    // but the connection still counts as failed.
                    if (e.Message.IndexOf("SnapInfo registry key entry is not set") == -1)
                        MessageBox.Show("Failed to connect to SMSQL Server [" + m_strServer + "]. " + e.Message, "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        MessageBox.Show("Failed to connect to SMSQL Server [" + m_strServer + "]. " + e.Message, "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			catch ( System.ServiceModel.FaultException e )
			{
                    if (e.Message.IndexOf("SnapInfo registry key entry is not set") == -1)
                        MessageBox.Show("Failed to connect to SMSQL Server [" + m_strServer + "]. " + e.Message, "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        MessageBox.Show("Failed to connect to SMSQL Server [" + m_strServer + "]. " + e.Message, "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			catch ( System.Exception e )
			{
                    if (e.Message.IndexOf("SnapInfo registry key entry is not set") == -1) 
                        MessageBox.Show("Failed to connect to SMSQL Server [" + m_strServer + "]. Message: " + e.Message, "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        MessageBox.Show("Failed to connect to SMSQL Server [" + m_strServer + "]. Message: " + e.Message, "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}
	}
}
