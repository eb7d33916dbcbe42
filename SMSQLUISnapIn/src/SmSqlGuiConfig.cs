/*
 * Reads and writes client configuration values through SMSQLClientCommon.SMSQLClientReg, and keeps
 * a list of server names in an XML file beside the calling assembly. Every registry getter and
 * setter goes through the GetCfg/SetCfg helpers. These catch any exception and report it through
 * ReportCfgException, and a failed read returns an empty string or 0. The XML part shares the
 * static configStore DataSet and the bInit flag: InitializeCfgXml loads the file and adds the
 * local host, then AddServer appends further names to that same loaded data. GetSMSQLVersion reads
 * a version string from a local or remote registry, and the nested SMSQLServerReg wraps an agent
 * for one host.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;
using SMSQLClientCommon;
using System.Data;
using SMHelper.Helpers;

namespace SMSQLUISnapIn
{
	public class SmSqlGuiConfig : SMConfigBase
	{
		/// <summary>
		/// Set by Initialize to SMSQLKeyStrings.CLIENT_KEY and stays null until then.
		/// </summary>
		private static string m_strBaseKey = null;

		/// <summary>
		/// The public Get/Set wrappers below add no logic of their own; each passes straight to a
		/// GetCfg/SetCfg helper, so a failure reaches the user as a prompt rather than as an
		/// exception to the caller.
		/// </summary>
		public static uint GetClientRegistryDWordSetting(string strValueName)
		{
			return GetCfgDword(strValueName);
		}

		public static uint GetClientDWORDCfgSetting(string strValueName)
		{
			return GetCfgDword(strValueName);
		}

		/// <summary>
		/// The ref-key overloads read or write under a key the caller has already opened, rather
		/// than by value name alone.
		/// </summary>
		public static uint  GetClientDWORDCfgSetting(ref Microsoft.Win32.RegistryKey key, string strValueName)
		{
			return GetCfgDword(ref key, strValueName);
		}

		public static string GetClientCfgSetting(ref Microsoft.Win32.RegistryKey key, string strValueName)
		{
			return GetCfgString(ref key, strValueName);
		}

		public static string GetCfgSetting(string strServer, string strKeyName)
		{
			return  GetCfgString(strKeyName, null);
		}

		public static void SetCfgSetting(string strServer, string strValueName, string strData)
		{
			SetCfgString(strValueName, strData);
		}


		public static void SetCfgSetting(string strServer, string strValueName, uint dwData)
		{
			SetCfgDword(strValueName, dwData);
		}

		public static void SetCfgSetting(ref Microsoft.Win32.RegistryKey key, string strValueName, uint dwData)
		{
			SetCfgDword(ref key, strValueName, dwData);
		}

		public static void SetCfgSetting(ref Microsoft.Win32.RegistryKey key, string strValueName, string strData)
		{
			SetCfgString(ref key, strValueName, strData);
		}

		public static uint GetClientRegistryDWordSetting(string strServer, string strValueName)
		{
			return GetCfgDword(strValueName);
		}

		public static string GetClientRegistryStringSetting(string strKeyName, string strInstance)
		{
			return GetCfgString(strKeyName, strInstance);
		}

		public static void SetClientRegistrySetting(string strKeyName, uint dwValue)
		{
			SetCfgDword(strKeyName, dwValue);
		}

		public static void SetClientRegistrySetting(string strKey, string strValue)
		{
			SetCfgString(strKey, strValue);
		}

		/// <summary>
		/// A getOp of false builds the "Getting" message and true the "Setting" one, which matches
		/// how the helpers below call it; the exception and message are then shown through
		/// SMSQLHResult.PromptException.
		/// </summary>
		private static void ReportCfgException(Exception ex, string strValueName, bool getOp)
		{
			string strErrorMessage = string.Empty;
			if (false == getOp)
			{
				strErrorMessage = string.Format("Getting the value for '{0}'in the Windows Registry failed.", strValueName);
			}
			else
			{
				strErrorMessage = string.Format("Setting the value for '{0}'in the Windows Registry failed.", strValueName);
			}
			SMSQLClientCommon.SMSQLHResult.PromptException(ex, strErrorMessage);
		}

		/// <summary>
		/// Starts from string.Empty, so a read that throws still returns an empty string after the
		/// prompt; strInstance is handed on unchanged to SMSQLClientReg.GetString.
		/// </summary>
		public static string GetCfgString(string strValueName, string strInstance)
		{
			string strValue = string.Empty;
			try
			{
				strValue = SMSQLClientCommon.SMSQLClientReg.GetString(strValueName, strInstance);
			}
			catch (Exception e)
			{
				ReportCfgException(e, strValueName, false);
			}
			return strValue;
		}

		public static string GetCfgString(ref Microsoft.Win32.RegistryKey key, string strValueName)
		{
			string strValue = string.Empty;
			try
			{
				strValue = SMSQLClientCommon.SMSQLClientReg.GetString(ref key, strValueName);
			}
			catch (Exception e)
			{
				ReportCfgException(e, strValueName, false);
			}

			return strValue;
		}

		public static void SetCfgString(string strValueName, string strData)
		{
            // Logs the name and data before the write, so the trace shows the attempt even if
            // SetString then throws.
            SMHelper.Utils.WriteLine("SmSqlGuiConfig.SetCfgString called. ValueName: {0}, strData: {1}", strValueName, strData);
			try
			{
				SMSQLClientCommon.SMSQLClientReg.SetString(strValueName,strData, null);
			}
			catch (Exception e)
			{
				ReportCfgException(e, strValueName, true);
			}
		}
		public static void SetCfgString(ref Microsoft.Win32.RegistryKey key, string strValueName, string strData)
		{
            SMHelper.Utils.WriteLine("SmSqlGuiConfig.SetCfgString called. ValueName: {0}, strData: {1}", strValueName, strData);
			try
			{
				SMSQLClientCommon.SMSQLClientReg.SetString(ref key, strValueName, strData);
			}
			catch (Exception e)
			{
				ReportCfgException(e, strValueName, true);
			}
		}
		/// <summary>
		/// Returns 0 when the read throws, so a caller cannot tell a failed read from a stored
		/// value of 0.
		/// </summary>
		public static uint GetCfgDword(string strValueName)
		{
			uint ulValue = 0;
			try
			{
				ulValue = SMSQLClientCommon.SMSQLClientReg.GetDword(strValueName, 0);
			}
			catch (Exception e)
			{
				ReportCfgException(e, strValueName, false);
			}
			return ulValue;
		}

		public static uint GetCfgDword(ref Microsoft.Win32.RegistryKey key, string strValueName)
		{
			uint ulValue = 0;
			try
			{
				ulValue = SMSQLClientCommon.SMSQLClientReg.GetDword(ref key, strValueName, 0);
			}
			catch (Exception e)
			{
				ReportCfgException(e, strValueName, false);
			}
			return ulValue;
		}

		public static void SetCfgDword(string strValueName, uint dwData)
		{
            SMHelper.Utils.WriteLine("SmSqlGuiConfig.SetCfgDword called. ValueName: {0}, dwData: {1}", strValueName, dwData);
			try
			{
				SMSQLClientCommon.SMSQLClientReg.SetDword(strValueName, dwData);
			}
			catch (Exception e)
			{
				ReportCfgException(e, strValueName, true);
			}
		}

		public static void SetCfgDword(ref Microsoft.Win32.RegistryKey key, string strValueName, uint dwData)
		{
			SMHelper.Utils.WriteLine("SmSqlGuiConfig.SetCfgDword called. ValueName: {0}, dwData: {1}", strValueName, dwData);
			try
			{
				SMSQLClientCommon.SMSQLClientReg.SetDword(ref key, strValueName, dwData);
			}
			catch (Exception e)
			{
				ReportCfgException(e, strValueName, true);
			}

		}
		/*
			XML based config
		 */

		public static bool bInit = false;
		/// <summary>
		/// File name of the XML store, which GetRegDataFile resolves next to the calling assembly.
		/// </summary>
		public static string CONFIG = "smsql_config.xml";
		/// <summary>
		/// Shared in-memory copy of the XML file; InitializeCfgXml fills it and AddServer edits and
		/// rewrites it, and both work only on Tables[0].
		/// </summary>
		public static DataSet configStore = new DataSet();

		public static string GetRegDataFile()
		{
			// GetCallingAssembly gives the assembly of the method that called GetRegDataFile, so a
			// call from inside this class resolves next to this assembly. CodeBase is a URI, so
			// the directory and the combined path still carry its scheme prefix.
			string strCodeBase = Assembly.GetCallingAssembly().CodeBase;
			string strDir = Path.GetDirectoryName(strCodeBase);
			string strpath = Path.Combine(strDir, SmSqlGuiConfig.CONFIG);
			// Drops as many leading characters as SMSQLKeyStrings.URI_FORMAT has, turning the
			// combined URI into a plain file path.
			strpath = strpath.Substring(SMSQLKeyStrings.URI_FORMAT.Length);
			return strpath;
		}

		public static void  Initialize()
		{
			m_strBaseKey = SMSQLKeyStrings.CLIENT_KEY;
		}

		/*
			if the local machine is not in the configuration file, add it
		 */

		public static void InitializeCfgXml()
		{
			try
			{
				string strpath = SmSqlGuiConfig.GetRegDataFile();
				SmSqlGuiConfig.configStore.ReadXml(strpath);

				bool bFound = false;

				object[] row = null;

				// Scans every row. A missing ConnectedExchServer value ("as string" gives null for
				// DBNull) stops with an error box and leaves bInit unchanged. A case-insensitive
				// match on the host name marks it found, and a row whose value is exactly "%INIT%"
				// is kept as the template, with the last such row winning.
				for (int i = 0; i < SmSqlGuiConfig.configStore.Tables[0].Rows.Count; i++)
				{
					string strServers = SmSqlGuiConfig.configStore.Tables[0].Rows[i]["ConnectedExchServer"] as string;
					if (strServers == null)
					{

						System.Windows.Forms.MessageBox.Show("The SnapManager Configuration file is either misssing or corrupt.", "SnapManager for SQL Server",
									System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						return;
					}

					if (strServers.ToLower() == System.Net.Dns.GetHostName().ToLower())
					{
						bFound = true;
					}

					if (strServers == "%INIT%")
					{
						// ItemArray returns a copy of the values, so changing row later leaves the
						// template row itself untouched.
						row = SmSqlGuiConfig.configStore.Tables[0].Rows[i].ItemArray;
					}

				}
				if (bFound == true)
				{
					SmSqlGuiConfig.bInit = true;
					return;
				}

				string strHostname = System.Net.Dns.GetHostName().ToLower();

				// The first two columns of the copied template take the lower-cased host name. If
				// no %INIT% row was found, row is still null here, and the exception goes to the
				// catch below, which leaves bInit false.
				row[0] = strHostname;
				row[1] = strHostname;

				// Adds the new row, then rewrites the whole DataSet to the same file it was read
				// from.
				SmSqlGuiConfig.configStore.Tables[0].Rows.Add(row);
				SmSqlGuiConfig.configStore.WriteXml(strpath);
				SmSqlGuiConfig.bInit = true;
			}
			catch (Exception)
			{
				System.Windows.Forms.MessageBox.Show("The SnapManager Configuration XML is misssing or corrupt.", "SnapManager for SQL Server",
							System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				SmSqlGuiConfig.bInit = false;
			}
		}

		/// <summary>
		/// Needs configStore already loaded by InitializeCfgXml; if no table is loaded, Tables[0]
		/// throws and the catch shows the error box. Works like InitializeCfgXml, but it matches
		/// szServer case-insensitively and stores it as given, not lower-cased.
		/// </summary>
		public static void AddServer(string szServer)
		{
			try
			{
				bool bFound = false;

				object[] row = null;

				for (int i = 0; i < SmSqlGuiConfig.configStore.Tables[0].Rows.Count; i++)
				{
					string strServers = SmSqlGuiConfig.configStore.Tables[0].Rows[i]["ConnectedExchServer"] as string;
					if (strServers == null)
					{
						System.Windows.Forms.MessageBox.Show("The SnapManager Configuration XML is misssing or corrupt.", "SnapManager for SQL Server",
									System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						return;
					}

					if (strServers.ToLower() == szServer.ToLower())
					{
						bFound = true;
					}

					if (strServers == "%INIT%")
					{
						row = SmSqlGuiConfig.configStore.Tables[0].Rows[i].ItemArray;
					}

				}
				if (bFound == true)
				{
					SmSqlGuiConfig.bInit = true;
					return;
				}

				row[0] = szServer;
				row[1] = szServer;

				SmSqlGuiConfig.configStore.Tables[0].Rows.Add(row);
				// AcceptChanges marks the added row as unchanged before the DataSet is written
				// back.
				SmSqlGuiConfig.configStore.AcceptChanges();
				SmSqlGuiConfig.configStore.WriteXml(SmSqlGuiConfig.GetRegDataFile());
				SmSqlGuiConfig.bInit = true;
			}
			catch (Exception)
			{
				System.Windows.Forms.MessageBox.Show("The SnapManager Configuration XML is misssing or corrupt.", "SnapManager for SQL Server",
							System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				SmSqlGuiConfig.bInit = false;
			}
		}

		
		/// <summary>
		/// Returns null on any failure, including an unreachable host, a missing key (OpenSubKey
		/// then gives null and GetValue throws) or a value that is not a string.
		/// </summary>
		public static string GetSMSQLVersion(string strHost)
		{
			string strVersion = null;
			Microsoft.Win32.RegistryKey _rootKey = null;
			Microsoft.Win32.RegistryKey _smsqlKey = null;
			try
			{
				// A name equal to the local host, ignoring case, uses the local hive directly; any
				// other name goes through the remote registry.
				if (strHost.ToLower() == System.Net.Dns.GetHostName().ToLower())
				{
					_rootKey = Microsoft.Win32.Registry.LocalMachine;
				}
				else
				{
					_rootKey = Microsoft.Win32.RegistryKey.OpenRemoteBaseKey(
							Microsoft.Win32.RegistryHive.LocalMachine, strHost);
				}
				_smsqlKey = _rootKey.OpenSubKey(SMSQLKeyStrings.SMSQL_KEY);

				object obj = _smsqlKey.GetValue(SMSQLKeyStrings.PRODUCT_VERSION);

				if (obj != null)
					strVersion = obj as string;
			}
			catch (Exception)
			{
			}

			return strVersion;
		}

		public SmSqlGuiConfig()
		{
		}
		
		/// <summary>
		/// Holds an agent for one host; the constructor does not set the public fields.
		/// </summary>
		public class SMSQLServerReg
		{
			public bool m_bUseDrvIfAvail;
			public string m_strMountPointDir;
			public string m_strHost;
			SMSQLAgent m_Agent;

			public SMSQLServerReg(string strHost)
			{
				// Reuses the factory's agent for the host if it has one; otherwise a new agent is
				// created and connected here.
				m_Agent = SMSQLAgentFactory.GetAgent(strHost);
				if (m_Agent == null)
				{
					m_Agent = new SMSQLAgent(strHost);
					m_Agent.ConnectToServer(strHost);
				}
			}

			public void GetAsupRegistrySettings()
			{
			}

			public void SetAsupRegistrySettings()
			{
			}

			public void GetMaxDbPerJob()
			{
			}

			public void SetMaxDbPerJob()
			{
			}

			public void GetReportFolderPath()
			{
			}

			public void SetReportFolderPath()
			{
			}

			public void GetNotificationSettings()
			{
			}

			public void SetNotificationSettings()
			{
			}

			public void GetConcurrentMaxDbCount()
			{
			}

			/// <summary>
			/// Delegates to the agent's service provider config, so it relies on the agent the
			/// constructor obtained or connected.
			/// </summary>
			public void GetCliExePath(out string strClientPath)
			{
				m_Agent.ServiceProvider.config.GetCliExePath(out strClientPath);
			}

			public void GetServerSideLicense()
			{
			}

			public void SetServerSideLicense()
			{
			}

			public void GetRunCmd()
			{
			}

			public void SetRunCmd()
			{
			}

			public void GetSmSql2KVersion()
			{
			}
		}
	}
}
