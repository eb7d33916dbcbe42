/*
 * Static helpers for the snap-in UI. They read and write client settings under a LocalMachine
 * registry key, and they discover SQL Server instances either through SMO or through the agent's
 * admin provider. They also list failover clusters and their nodes through PowerShell, and ask the
 * user to confirm restore log-backup options. There is no shared state, so callers may use any
 * method on its own in any order. The registry and enumeration helpers catch their own exceptions,
 * report them in a MessageBox and return a default (empty string, -1 cast to uint, empty or
 * partial list), while the cluster and instance-list helpers let exceptions reach the caller.
 */
using Microsoft.ManagementConsole;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.Win32;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace SMSQLUISnapIn
{
    [Serializable]
    public class SmSQLServerInfoData
    {
        public string strServerName;
        public string strInstance;
        public string strVersion;
        public bool m_bIsCluster;
    }

    public static class SMSQLHelper
    {
        /// <summary>
        /// Delegates to SMWin32Adapter and passes the builder by reference, so the adapter's edits
        /// land in the caller's buffer.
        /// </summary>
        public static void PathRemoveBackslash(ref System.Text.StringBuilder lpszPath)
        {
            SMHelper.SMWin32Adapter._PathRemoveBackslash(ref lpszPath);
        }

        public static bool PathAppend(ref System.Text.StringBuilder lpszPath, System.Text.StringBuilder pszMore)
        {
            return SMHelper.SMWin32Adapter._PathAppend(ref lpszPath, pszMore);
        }

        public static string AssemblyDirectory
        {

            get
            {
                string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }
        public static string GetRegDataFile()
        {
            // Uses the calling assembly rather than this one, so the path follows whichever
            // assembly invokes the method.
            string codeBase = Assembly.GetCallingAssembly().CodeBase;
            string strAssemblyDirectory = Path.GetDirectoryName(codeBase);
            string strPath = Path.Combine(strAssemblyDirectory, SMSQLKeyStrings.REG_FILE);
            // The prefix is removed by the length of URI_FORMAT, not by parsing the URI, so this
            // needs the combined string to start with exactly that many prefix characters; no
            // unescaping is done, unlike AssemblyDirectory.
            strPath = strPath.Substring(SMSQLKeyStrings.URI_FORMAT.Length);
            return strPath;
        }
        
        /// <summary>
        /// Adds one MMC Action per SMActionInfo, in array order, with the entry's handler attached
        /// to Triggered; a null array throws, because nothing here catches.
        /// </summary>
        public static void AddAction(ref ActionsPaneItemCollection ActionsPaneItems, SMActionInfo[] actions)
        {
            for(int iIndex = 0; iIndex < actions.Length; ++iIndex)
            {
                Microsoft.ManagementConsole.Action AddVirtualMachineDiskAction = new Microsoft.ManagementConsole.Action(actions[iIndex].SMDisplayName, actions[iIndex].SMDescription, actions[iIndex].SMimageIndex);                
								AddVirtualMachineDiskAction.Triggered += actions[iIndex].SMActionEventHandler;
                ActionsPaneItems.Add(AddVirtualMachineDiskAction);
            }
        }
        /// <summary>
        /// Reads a string setting. MountSQLServer and MPDir come from the per-server subkey
        /// CLIENT_KEY\SQL__&lt;szSvr&gt;, and every other name comes from CLIENT_KEY itself.
        /// Example: szSvr "HOST1" and "MPDir" read CLIENT_KEY\SQL__HOST1 first. A missing value
        /// returns an empty string, and a value that is not a string returns null through the "as"
        /// cast.
        /// </summary>
        public static string GetClientCfgSetting(string szSvr, string strValue, out bool bFirstTime)
        {
            string szVal = string.Empty;
            RegistryKey oLMRegKey = null;
            RegistryKey oRegKey = null;
            bFirstTime = false;
            try 
            {
                oLMRegKey = Registry.LocalMachine;
                string strKey = string.Empty;
                if (strValue.Equals("MountSQLServer") || strValue.Equals("MPDir"))
                {
                    strKey = SMSQLKeyStringsBase.CLIENT_KEY + @"\SQL__" + szSvr;
                }
                else
                {
                    strKey = SMSQLKeyStringsBase.CLIENT_KEY;
                }

                // When the per-server subkey is absent, the read falls back to CLIENT_KEY, and
                // only for MountSQLServer is bFirstTime set, telling the caller no per-server
                // entry exists yet.
                if (Registry.LocalMachine.OpenSubKey(strKey) == null)
                {
                    strKey = SMSQLKeyStringsBase.CLIENT_KEY;
                    if (strValue.Equals("MountSQLServer"))
                    {
                        bFirstTime = true;
                    }
                }

                // If CLIENT_KEY itself is missing, OpenSubKey returns null and GetValue throws;
                // the catch shows the message and the method returns the empty string.
                oRegKey = oLMRegKey.OpenSubKey(strKey);
                object objValue = oRegKey.GetValue(strValue);
                if (objValue != null)
                {
                    szVal = objValue as string;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(string.Format("Retrieving the {0} setting for the server: {1} from the Windows Registry failed.\nDetails: " + err.Message,strValue,szSvr), "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            finally
            {
                if (oRegKey != null)
                {
                    oRegKey.Close();
                }
                if (oLMRegKey != null)
                {
                    oLMRegKey.Close();
                }
            }
            return szVal;
        }

        /// <summary>
        /// Reads a DWORD from CLIENT_KEY only; szSvr appears just in the error text. When the value
        /// is absent or the read fails, -1 cast to uint is returned, which is 4294967295
        /// (uint.MaxValue) in the default unchecked context.
        /// </summary>
        public static uint GetClientDWORDCfgSetting(string szSvr, string strValue)
        {
            int szVal = -1;
            RegistryKey oLMRegKey = null;
            RegistryKey oRegKey = null;
            
            try
            {
                oLMRegKey = Registry.LocalMachine;
                oRegKey = oLMRegKey.OpenSubKey(SMSQLKeyStrings.CLIENT_KEY);
                object objValue = oRegKey.GetValue(strValue);
                if (objValue != null)
                {
                    // Unboxing to int needs a REG_DWORD value; a string or QWORD throws
                    // InvalidCastException, which lands in the catch and yields the uint.MaxValue
                    // default. A stored 0xFFFFFFFF also comes back as uint.MaxValue.
                    szVal = ((int)objValue);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(string.Format("Retrieving the {0} setting for the server: {1} from Windows Registry failed.\nDetails: " + err.Message, strValue, szSvr), "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The return inside the catch still runs the finally block, so the keys are closed
                // on this path too.
                return (uint)szVal;
            }
            finally
            {
                if (oRegKey != null)
                {
                    oRegKey.Close();
                }
                if (oLMRegKey != null)
                {
                    oLMRegKey.Close();
                }
            }

            return (uint)szVal;
        }

        /// <summary>
        /// Writes a REG_DWORD under CLIENT_KEY, opened writable, which needs write access to HKLM;
        /// the key is opened, not created, so a missing key makes smKey null and the failure is
        /// reported in the message box. strSvr is used only in that message.
        /// </summary>
        public static void SetClientDwordCfgSetting(string strSvr, string strValue, uint dataVal)
        {
            try
            {
                RegistryKey key = Registry.LocalMachine;
                RegistryKey smKey = key.OpenSubKey(SMSQLKeyStrings.CLIENT_KEY, true);
                smKey.SetValue(strValue, dataVal, RegistryValueKind.DWord);
                smKey.Close();
                key.Close();

            }
            catch (Exception err)
            {
                MessageBox.Show(string.Format("Saving the client setting [{0} : {1}] for Server: {2} to Windows Registry failed.\nDetails: " + err.Message, strValue, dataVal, strSvr), "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Same as SetClientDwordCfgSetting but stores a REG_SZ string under CLIENT_KEY.
        /// </summary>
        public static void SetClientCfgSetting(string strSvr, string strValue, string dataVal)
        {
            try
            {
                RegistryKey key = Registry.LocalMachine;
                RegistryKey smKey = key.OpenSubKey(SMSQLKeyStrings.CLIENT_KEY, true);
                smKey.SetValue(strValue, dataVal, RegistryValueKind.String); 
                smKey.Close();
                key.Close();
                
            }
            catch(Exception err)
            {
                MessageBox.Show(string.Format("Saving the client setting [{0} : {1}] for Server: {2} to Windows Registry failed.\nDetails: " + err.Message, strValue, dataVal, strSvr), "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Network-wide listing: passes bLocal false, so no instance is filtered out by machine
        /// name.
        /// </summary>
        public static void GetSQLDataForAll(out List<SmSQLServerInfoData> sqlData)
        {
            EnumerateSQLServers(out sqlData, false);
        }


        /// <summary>
        /// Takes the text before the last backslash and upper-cases it, writing the result to
        /// strHost and returning it, e.g. "host1\SQLEXPRESS" gives "HOST1" and "db01" gives "DB01".
        /// </summary>
        public static string GetSQLServerHostName(string strServer, ref string strHost)
        {
            strHost = strServer;
            int index = strServer.LastIndexOf(@"\");
            if (index != -1)
            {
                strHost = strServer.Substring(0, index);
            }

            return strHost= strHost.ToUpper();

        }

        /// <summary>
        /// Returns "Major.Minor" from SMO, e.g. VersionMajor 15 and VersionMinor 0 give "15.0",
        /// using Windows authentication when bNTAuth is set and the given credentials otherwise.
        /// </summary>
        public static string GetSQLVersion(string strServer, bool bNTAuth, string strUserName, string strPassword)
        {
            _ = String.Empty;
            string strVersion;

            try
            {
                Microsoft.SqlServer.Management.Smo.Server sqlServer = null;
                try
                {
                    sqlServer = SMSQLClientCommon.SMSQLClientCommon.CreateSMOServerConnection(strServer, strUserName, strPassword, bNTAuth);
                                               
                }
                catch (Exception ex)
                {
                    // After this warning sqlServer is still null, so reading the version below
                    // throws and the outer catch returns an empty string.
                    MessageBox.Show("Catch error when loading SqlDmo library. Please install the newer version of SQL Server 2005 Backward Compatibility components.Details: " + ex.Message, "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch
                {
                    MessageBox.Show("Catch error when loading SqlDmo library. Please install the newer version of SQL Server 2005 Backward Compatibility components.", "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // An exception here, after a connection object was created, also yields an empty
                // string, but without a message.
                strVersion = sqlServer.VersionMajor.ToString() + "." + sqlServer.VersionMinor.ToString();
            }
            catch (Exception)
            {
                strVersion = string.Empty;
            }
            catch
            {
                strVersion = string.Empty;
            }
            return strVersion;
        }

        public static void SetVerificationOptions(SMSQLAgent sqlAgent, string strSqlComputer, string strMountItDir, bool bUseDrvIfAvail, string strHost)
        {
        }

        public static void LoadSQLServersCombo(ref SMSQLAgent sqlAgent, ref ComboBox cmbServers)
        {
        }

        /// <summary>
        /// Builds sqlData from SMO's EnumAvailableSqlServers(false), which does not limit the
        /// search to the local machine. Rows with a null or empty Name are skipped. The list is
        /// always created first, so on error the caller gets whatever rows were added before the
        /// failure.
        /// </summary>
        public static void EnumerateSQLServers(out List<SmSQLServerInfoData> sqlData, bool bLocal )
        {
            sqlData = new List<SmSQLServerInfoData>();
            try
            {
                Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                DataTable dtServers = Microsoft.SqlServer.Management.Smo.SmoApplication.EnumAvailableSqlServers(false);


                if (dtServers != null)
                {
                    foreach (DataRow drow in dtServers.Rows)
                    {
                        string strInstance = drow["Name"] as string;

                        if (!string.IsNullOrEmpty(strInstance))
                        {
                            if (bLocal)
                            {
                                // The local filter compares the whole Name with the machine name,
                                // ignoring case, so on machine HOST1 the row "HOST1" is kept but a
                                // named instance "HOST1\SQL2" is dropped.
                                if (strInstance.ToLower() != Environment.MachineName.ToLower())
                                {
                                    continue;
                                }
                            }

                            SmSQLServerInfoData sqlDataItem = new SmSQLServerInfoData();
                            sqlDataItem.strServerName = strInstance;
                            sqlDataItem.strInstance = strInstance;
                            sqlDataItem.strVersion = "0.0.0.0";

                            sqlData.Add(sqlDataItem);
                        }
                    }
                }

                dtServers = null;
            }
            catch (Exception ex)
            {
                // The cursor is reset before the MessageBox so the dialog does not show the wait
                // cursor; the finally resets it again for the success path.
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                MessageBox.Show("An error occurred while enumerating server instances. Details:" + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            catch
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                MessageBox.Show("An unexpected error occurred while enumerating server instances.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Convenience overload that lists all servers the agent reports, with bLocal false.
        /// </summary>
        public static void EnumerateSQLServers(SMSQLAgent sqlAgent, ComboBox cmbServers)
        {
            EnumerateSQLServers(sqlAgent, cmbServers, false);
        }

        /// <summary>
        /// Asks the agent's admin provider for the server list and fills the combo with the first
        /// nServers entries of ppwszServer.
        /// </summary>
        public static void EnumerateSQLServers(SMSQLAgent sqlAgent, ComboBox cmbServers, bool bLocal)
        {
            try
            {
                Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                SmSqlServers pwszServerList = null;
                sqlAgent.m_Provider.admin.GetAvailableSqlServers(out pwszServerList, bLocal);

                // The combo is cleared only after the provider call returns, so a failed call
                // leaves the previous items in place.
                cmbServers.Items.Clear();

                for (int i = 0; i < pwszServerList.nServers; i++)
                {
                    cmbServers.Items.Add(pwszServerList.ppwszServer[i]);
                }
            }
            catch (System.ServiceModel.ProtocolException ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("An error occurred while enumerating SQL server instances. Details: " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            catch (System.ServiceModel.FaultException<SmException> ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("An error occurred while enumerating SQL server instances. Details:" + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("An error occurred while enumerating SQL server instances. Details: " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("An error occurred while enumerating SQL server instances. Details:" + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Validate the value in a combo box
        /// </summary>
        /// <param name="combo"></param>
        /// <returns></returns>
        public static bool ValidateCombo(ComboBox combo)
        {
            string strValidChars = "0123456789.";
            string strCombo = combo.Text;

            if (!SMSTR.Valid(strCombo))
            {
                return false;

            }

            foreach (char chCombo in strCombo)
            {
		        if(strValidChars.IndexOf(chCombo) == -1)
		        {
                    return false;
		        }
            }
            return true;
        }

        /// <summary>
        /// Decides whether a restore may go ahead, checking in order. A mount restore returns true
        /// without prompting. With bNoLogBackup set, a Yes/No warning decides. When
        /// bLogBackFailAbort is false, SMSQLOptChkDlg decides: OK proceeds, Cancel stops, and No
        /// opens SMSQLRstrOptDlg and then proceeds. Any other result, or bLogBackFailAbort true,
        /// returns true.
        /// </summary>
        public static bool CheckLogBackupBeforeRestoreOptions(SmSqlRestoreDbIn pRestoreIn) 
        {
            if (pRestoreIn.bMountDB == true)
            {
                return true;
            }
            if (pRestoreIn.bNoLogBackup == true)
            {
                if (MessageBox.Show("WARNING: \"Create transaction log backup before restore\" option is disabled.\n\nA database can not be recovered to its most recent state if the transactions that were logged after the most recent full database or transaction log backup were not backed up. Some data may be lost if this option is disabled, and the up-to-minute restore option is selected.\n\nTo enable this option, select \"Restore Settings\" under \"Option\" menu.\n\nAre you sure you want to continue the restore operation with \"Create transaction log backup before restore\" option disabled?", SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            if (pRestoreIn.bLogBackFailAbort == false)
            {
                SMSQLOptChkDlg optChkDlg = new SMSQLOptChkDlg();
                DialogResult result = optChkDlg.ShowDialog();

                if (result == DialogResult.OK)
                {
                    return true;
                }
                else if (result == DialogResult.Cancel)
                {
                    return false;
                }
                else if (result == DialogResult.No)
                {
                    SMSQLRstrOptDlg rstrOpt = new SMSQLRstrOptDlg();
                    rstrOpt.ShowDialog();
                    // Returns true whatever was chosen in the options dialog; pRestoreIn is not
                    // re-read.
                    return true;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Show a report asynchronously
        /// </summary>
        /// <param name="strPath"></param>
        public static void ShowReportAsync(string strPath)
        {

            try
            {
                ThreadStart rptThreadRef = new ThreadStart(() => { new SMSQLReportViewer().LoadAsync(strPath); });
                Thread rptThread = new Thread(rptThreadRef);
                rptThread.SetApartmentState(ApartmentState.STA);
                rptThread.Start();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs the failoverclusters module's get-cluster for this machine's DNS domain, sorted by
        /// name. Each result's BaseObject is cast to Cluster, and repeated names are dropped while
        /// the sorted order is kept. Nothing is caught, so module or cast errors reach the caller.
        /// </summary>
        public static List<string> GetClusterList()
        {
            System.Management.Automation.PowerShell powerShell = System.Management.Automation.PowerShell.Create();
            String domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;

            powerShell.Commands.AddScript("import-module failoverclusters");
            powerShell.Commands.AddScript("get-cluster -domain " + domainName + " | sort-object -property Name");

            System.Collections.ObjectModel.Collection<System.Management.Automation.PSObject> psObjects = powerShell.Invoke();
            List<string> clusterList = new List<string>();

            foreach (var psObject in psObjects)
            {
                var cluster = (Microsoft.FailoverClusters.PowerShell.Cluster)psObject.BaseObject;
                if (!clusterList.Contains(cluster.Name))
                {
                    clusterList.Add(cluster.Name);
                }
            }
            return clusterList;
        }

        /// <summary>
        /// Lists the cluster's nodes sorted by name, dropping repeats. The cluster name is passed
        /// as a parameter value rather than spliced into script text.
        /// </summary>
        public static List<string> GetNodeList(string strClusterName)
        {

            System.Management.Automation.PowerShell powerShell = System.Management.Automation.PowerShell.Create();
            String domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;

            powerShell.Commands.AddScript("import-module failoverclusters");
            powerShell.Commands.AddCommand("Get-ClusterNode").AddParameter("Cluster", strClusterName);
            powerShell.Commands.AddCommand("Sort-Object").AddParameter("Property", "Name");

            System.Collections.ObjectModel.Collection<System.Management.Automation.PSObject> psObjects = powerShell.Invoke();
            List<string> nodeList = new List<string>();

            foreach (var psObject in psObjects)
            {
                var node = (Microsoft.FailoverClusters.PowerShell.ClusterNode)psObject.BaseObject;
                if (!nodeList.Contains(node.Name))
                {
                    nodeList.Add(node.Name);
                }
            }
            return nodeList;
        }

        /// <summary>
        /// Enumerates SQL Servers across the network and keeps the Name of rows whose Server column
        /// matches strNode, ignoring case, e.g. strNode "node1" matches Server "NODE1" and adds
        /// "NODE1\INST".
        /// </summary>
        public static List<string> GetAllSQLServerInstancesOnAServer(string strNode)
        {
            List<string> instancelist = new List<string>();
            DataTable dtServers = Microsoft.SqlServer.Management.Smo.SmoApplication.EnumAvailableSqlServers();
            if (dtServers.Rows.Count > 0)
            {
                foreach (DataRow row in dtServers.Rows)
                {
                    if ((row["Server"] as string).ToLower() == strNode.ToLower())
                    {
                        instancelist.Add(row["Name"] as string);
                    }
                }
            }

            return instancelist;
        }

        /// <summary>
        /// Queries each node returned by GetNodeList with EnumAvailableSqlServers(node) and appends
        /// every Name. Repeats are not removed, unlike GetNodeList, so an instance reported by two
        /// nodes appears twice.
        /// </summary>
        public static List<string> GetAllSQLServerInstancesOnACluster(string strClusterName)
        {
            List<string> instancelist = new List<string>();
            List<string> nodeList = new List<string>();
            nodeList = GetNodeList(strClusterName);

            foreach (var node in nodeList)
            {
                DataTable dtServers = Microsoft.SqlServer.Management.Smo.SmoApplication.EnumAvailableSqlServers(node);

                foreach (DataRow row in dtServers.Rows)
                {
                    instancelist.Add(row["Name"] as string);
                }
            }

            return instancelist;
        }


        /// <summary>
        /// Fills the combo with wszServer from the first cInstances entries of pDbs, one item per
        /// entry. When no instances are passed in, they are fetched from the agent and the LUN list
        /// is discarded. Only FaultException&lt;SmException&gt; is handled, by turning its error
        /// code into a description through SMSQLHResult; any other exception reaches the caller.
        /// </summary>
        internal static void EnumerateClusterInstance(SmSqlInstances sqlInstances, ComboBox cmbServers, SMSQLAgent sqlAgent)
        {
            uint udpoResult = (uint)0;
            try
            {
                if (sqlInstances == null )
                {
                    SmLunList components;
                    sqlAgent.m_Provider.admin.GetSqlServerDatabases(out sqlInstances, out components);
                }
                cmbServers.Items.Clear();
                for (int iInd = 0; iInd < sqlInstances.cInstances; iInd++)
                {
                    string strDBInstance = sqlInstances.pDbs[iInd].wszServer;

                    cmbServers.Items.Add(strDBInstance);
                }
            }
            catch (System.ServiceModel.FaultException<SmException> ex)
            {
                udpoResult = ex.Detail.ErrorCode;
                string strErrMsg = "Failed to enumerate instances in a Cluster.\n" + SMSQLClientCommon.SMSQLHResult.GetErrorDescription(udpoResult);
                MessageBox.Show(strErrMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
    
            }
        }
    }
}
