using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Specialized;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using SmSqlDMPReader;

namespace SmSqlSMO
{
    /// <summary>
    /// Base class that handles SQL SMO connection and operation. Other dreived class 
    /// includes CSmSqlSMOInstance which operates on server instance such as changing
    /// recovery model or setting trace flag and another class is
    /// CSmSqlSMODatabase which operates on database directly.
    /// </summary>
    public class CSmSqlSMOBase: IDisposable
    {
        /// <summary>
        /// This is the callback behind theNotifyDelegate. While it is null, messages are discarded.
        /// </summary>
        private NotifyEventDelegate myDelegate2;

        //This is a public variable that user should turn on if he or she wants to 
        //display debug info to sql output.
        public bool m_bDebugEnable;

        //This is the SMO common connection object.
        public ServerConnection m_pConn;

        //This is the SMO server object and it is specific for this instance.
        public Server m_pServer;

        /// <summary>
        /// This is passed to ServerConnection.ConnectTimeout, scaled by SetServerObjectDefault and
        /// SetNewServerObject when nRetry is not negative.
        /// </summary>
        public int m_dwSQLLogInTimeout;

        //If Windows integrated authentication is used.
        private bool m_bNTAuth = false;

        private string m_strErr;

        /// <summary>
        /// This is copy constructor.
        /// </summary>
        /// <param name="p"></param>
        public CSmSqlSMOBase(CSmSqlSMOBase p)
        {
            //nothing to do    
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="LogInTimeout"></param>
        public CSmSqlSMOBase(int dwLogInTimeout)
        {
            m_dwSQLLogInTimeout = dwLogInTimeout;
            m_strErr = "";
            m_pServer = null;
            m_pConn = null;
            m_bDebugEnable = false;
        }

        /// <summary>
        /// m_dwSQLLogInTimeout stays 0 here. With nRetry of 0 or more, the scaling in
        /// SetServerObjectDefault still raises each attempt to 90.
        /// </summary>
        public CSmSqlSMOBase()
        {
            m_pConn = null;
            m_pServer = null;
            m_bDebugEnable = false;
            m_strErr = "";
        }

        /// <summary>
        /// This is called  when a new server object is needed to replace existing one.
        /// This happens when the password express and this routine is called to replace
        /// the expressed connection object.
        /// </summary>
        /// <param name="bNTAuth"></param>
        /// <returns></returns>
        public bool SetServerObjectDefault(bool bNTAuth, int nRetry)
        {
            try
            {
                if (m_pConn == null)
                {
                    m_pConn = new ServerConnection();
                }

                if (nRetry < 0)
                {
                    m_pConn.ConnectTimeout = m_dwSQLLogInTimeout;
                }
                else
                {
                    // Values up to 60 are raised to 90 before scaling, and each retry adds one
                    // more base period. For example, a timeout of 30 with nRetry 0 gives 90, and
                    // with nRetry 2 gives 270; a timeout of 120 with nRetry 1 gives 240. A
                    // negative nRetry uses the stored value unchanged.
                    int connectTimeout = (m_dwSQLLogInTimeout < 61) ? 90 : m_dwSQLLogInTimeout;
                    m_pConn.ConnectTimeout = (nRetry + 1) * connectTimeout;
                }

                m_bNTAuth = bNTAuth;
                m_pConn.LoginSecure = bNTAuth;
                m_pConn.ApplicationName = "SnapManager for SQL Server";
                return true;
            }
            catch (SmoException ex)
            {
                DisplayErrorMessage(ex);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }

            return false;
        }

        /// <summary>
        /// This is called  when a new server object is needed to replace existing one.
        /// This happens when the password express and this routine is called to replace
        /// the expressed connection object.
        /// </summary>
        /// <param name="bNTAuth"></param>
        /// <returns></returns>
        public bool SetNewServerObject(bool bNTAuth, int nRetry)
        {
            try
            {
                // The old connection is disconnected before it is replaced. m_pServer is not
                // touched here, so it stays bound to the old connection until ConnectSqlInstance
                // builds a new Server.
                ServerConnection pConn = m_pConn;

                if (pConn != null)
                {
                    pConn.Disconnect();
                    m_pConn = null;
                }

                // m_pConn is always null at this point, so a fresh ServerConnection is always
                // created.
                if (m_pConn == null)
                {
                    m_pConn = new ServerConnection();
                }

                if (nRetry < 0)
                {
                    m_pConn.ConnectTimeout = m_dwSQLLogInTimeout;
                }
                else
                {
                    // Same scaling as in SetServerObjectDefault. A stored timeout of 45 with
                    // nRetry 1 gives 180, and 200 with nRetry 0 gives 200.
                    int connectTimeout = (m_dwSQLLogInTimeout < 61) ? 90 : m_dwSQLLogInTimeout;
                    m_pConn.ConnectTimeout = (nRetry + 1) * connectTimeout;
                }

                m_bNTAuth = bNTAuth;
                m_pConn.LoginSecure = bNTAuth;
                m_pConn.ApplicationName = "SnapManager for SQL Server";
                return true;
            }
            catch (SmoException ex)
            {
                DisplayErrorMessage(ex);
            }
            catch (Exception ex)
            {      
                DisplayErrorMessage(ex);
            }

            return false;
        }

        public void PrepareConnectSqlInstance(string strServer, string strUserName,
            string strPasswd, bool bNTAuth)
        {
            // bNTAuth only matters when no connection object exists yet. Otherwise LoginSecure
            // keeps whatever an earlier SetServerObjectDefault or SetNewServerObject gave it.
            if (m_pConn == null)
            {
                SetServerObjectDefault(bNTAuth, -1);
            }

            m_pConn.ServerInstance = strServer;
            // Login and password are set only for SQL authentication. With Windows authentication
            // they are left as they were.
            if (!m_pConn.LoginSecure)
            {
                m_pConn.Login = strUserName;
                m_pConn.Password = strPasswd;
            }
            // With NoAutoDisconnect and a non-pooled connection, every command goes over the same
            // dedicated session. It stays open until Disconnect is called, so GetProcessID keeps
            // returning the same session id between calls.
            m_pConn.AutoDisconnectMode = AutoDisconnectMode.NoAutoDisconnect;
            m_pConn.NonPooledConnection = true;
        }

        /// <summary>
        /// This method establishes SMO connection to a SQL Server instance.
        /// </summary>
        /// <param name="strServer"></param>
        /// <param name="strUserName"></param>
        /// <param name="strPasswd"></param>
        /// <returns></returns>
        public bool ConnectSqlInstance(string strServer, string strUserName, 
            string strPasswd, bool bNTAuth, int dwSmoStatementTimeout)
        {
            try
            {
                PrepareConnectSqlInstance(strServer, strUserName, strPasswd, bNTAuth);

                // This message is marked debug-only, so the callback can choose to suppress it.
                NotifyClientEvent("m_dwSmoStatementTimeout: " + dwSmoStatementTimeout.ToString(), true);
                m_pConn.StatementTimeout = dwSmoStatementTimeout;

                // The Server object is created before Connect. If Connect throws, m_pServer is
                // still assigned, so the m_pServer null checks in other methods pass even though
                // no session is open.
                m_pServer = new Server(m_pConn);
                m_pConn.Connect();
                return true;
            }
            catch (SmoException ex)
            {
                DisplayErrorMessage(ex);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }
           
            return false;
        }

        /// <summary>
        /// This method establishes SMO connection to a SQL Server instance.
        /// </summary>
        /// <param name="strServer"></param>
        /// <param name="strUserName"></param>
        /// <param name="strPasswd"></param>
        /// <returns></returns>
        public bool ConnectSqlInstance(string strServer, string strUserName,
            string strPasswd, bool bNTAuth)
        {
            try
            {
                PrepareConnectSqlInstance(strServer, strUserName, strPasswd, bNTAuth);
                 
                m_pServer = new Server(m_pConn);
                m_pConn.Connect();
                return true;
            }
            catch (SmoException ex)
            {
                DisplayErrorMessage(ex);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }

            return false;
        }

        public int GetMajorVersion()
        {
            int nVersion;

            if (m_pServer == null)
                throw new Exception("Invalid SMO server pointer");

            try
            {
                nVersion = m_pServer.Information.Version.Major;
                return nVersion;
            }
            catch (SmoException ex)
            {
                DisplayErrorMessage(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
                throw ex;
            }
        }

        public int GetProductLevel()
        {
            if (m_pServer == null)
                throw new Exception("Invalid SMO server pointer");
            string strProductLevel = m_pServer.Information.ProductLevel;
            // The last character of the product level is taken as a number. For example, "SP2"
            // gives 2. A non-digit last character, as in a level without a service pack, gives 0.
            int nLevel;
            return int.TryParse(strProductLevel.Substring(strProductLevel.Length - 1), out nLevel) ? nLevel : 0;
        }

        public bool GetIsClustered()
        {
            byte bClustered;

            if (m_pServer == null)
                throw new Exception("Invalid SMO server pointer");

            try
            {
                bClustered = (byte)((m_pServer.Information.IsClustered) ? 1 : 0);
                return (bClustered == 1) ? true : false;
            }
            catch (SmoException ex)
            {
                DisplayErrorMessage(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
                throw ex;
            }
        }

        /// <summary>
        /// This method execute t-SQL command and return results set in the 
        /// input/output pSet.
        /// </summary>
        /// <param name="strCmd"></param>
        /// <param name="pSet"></param>
        /// <returns></returns>
        public bool ExecuteSQLCmd(string strCmd, ref DataSet pSet)
        {
            if (m_pServer == null)
            {
                NotifyClientEvent("Invalid SMO server pointer");
                return false;
            }

            try
            {
               pSet = m_pConn.ExecuteWithResults(strCmd);
               return true;
            }
            catch (SmoException ex)
            {
                DisplayErrorMessage(ex);    
            } 
            catch (Exception ex)
            {
              DisplayErrorMessage(ex);
            }

            return false;
        }

        /// <summary>
        /// This method execute t-SQL command and return results set in the 
        /// input/output pSet.
        /// </summary>
        /// <param name="strCmd"></param>
        /// <param name="pSet"></param>
        /// <returns></returns>
        public bool ExecuteSQLCmd(string strCmd, ref bool bError)
        {
            // bError is reset first, so a stale true from the caller never survives a failed call.
            bError = false;

            if (m_pServer == null)
            {
                NotifyClientEvent("Invalid SMO server pointer");
                return false;
            }

            try
            {
                DataSet pSet = m_pConn.ExecuteWithResults(strCmd);
                // bError becomes true only when the command returns at least one row in any result
                // set. An empty result or no result sets leaves it false, and so does any failure.
                bError = DisplayDataSet(pSet);
               return true;
            }
            catch (SmoException ex)
            {
                DisplayErrorMessage(ex);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }

            return false;
        }

        public bool ExecuteSQLCmdNonQuery(string strCmd)
        {
            if (m_pServer == null)
            {
                NotifyClientEvent("Invalid SMO server pointer");
                return false;
            }

            try
            {
                // The affected-row count is discarded. Success means only that no exception was
                // raised.
                int cmdReturn = m_pConn.ExecuteNonQuery(strCmd);
                return true;
            }
            catch (SmoException ex)
            {
                DisplayErrorMessage(ex);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }

            return false;
        }

        public bool DetachDatabase(string strDbName, bool bUpdateStatics)
        {
            return DetachDatabase(strDbName, bUpdateStatics, false);
        }

        /// <summary>
        /// This method detaches a user database. User can specify if to update statics
        /// of this database before detaching.
        /// </summary>
        /// <param name="strDbName"></param>
        /// <param name="bUpdateStatics"></param>
        /// <returns></returns>
        public bool DetachDatabase(string strDbName, bool bUpdateStatics, bool bForce)
        {
            if (m_pServer == null)
            {
                NotifyClientEvent("Invalid SMO server pointer");
                return false;
            }

            try
            {
                if (bForce)
                {
                    m_pServer.KillAllProcesses(strDbName);
                }
                m_pServer.DetachDatabase(strDbName, bUpdateStatics);
                return true;
            }
            catch (SmoException ex)
            {
                DisplayErrorMessage(ex);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }

            return false;
        }

        /// <summary>
        /// This method attaches a detached database and it needs all the paths of
        /// the data and log files.
        /// </summary>
        /// <param name="strDbName"></param>
        /// <param name="strFiles"></param>
        /// <returns></returns>
        public bool AttachDatabase(string strDbName, StringCollection strFiles)
        {
            if (m_pServer == null)
            {
                NotifyClientEvent("Invalid SMO server pointer");
                return false;
            }

            try
            {
                m_pServer.AttachDatabase(strDbName, strFiles); 
                return true;
            }
            catch (SmoException ex)
            {
                DisplayErrorMessage(ex);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }

            return false;
        }


        /// <summary>
        /// This method change MaxThreads configuration value.
        /// </summary>
        /// <returns></returns>
        public bool ChangeMaxWorkerThread(int nNewMaxThread, ref bool bReboot)
        {
            // When there is no server object, false is returned and bReboot is left as the caller
            // passed it.
            if (m_pServer != null)
            {
                bReboot = false;

                try
                {
                    // max worker threads is an advanced option, so show advanced options is
                    // switched on when it is not already running. It is not switched back off
                    // afterwards.
                    if (m_pServer.Configuration.ShowAdvancedOptions.RunValue == 0)
                    {
                        m_pServer.Configuration.ShowAdvancedOptions.ConfigValue = 1;
                    }

                    m_pServer.Configuration.MaxWorkerThreads.ConfigValue = nNewMaxThread;
                    // Alter(true) applies the pending ConfigValue changes with override.
                    m_pServer.Configuration.Alter(true);
                    // A non-dynamic option only takes effect after a service restart, which the
                    // caller learns through bReboot.
                    if (m_pServer.Configuration.MaxWorkerThreads.IsDynamic == false)
                    {
                        //restart is needed to take effect
                        bReboot = true;
                    }
                    return true;
                }
                catch (SmoException ex)
                {
                    DisplayErrorMessage(ex);
                }
                catch (Exception ex)
                {
                    DisplayErrorMessage(ex);
                }

                return false;
            }
            return false;
        }

        public int GetCurrentMaxWorkerThread()
        {
            if (m_pServer != null)
                return m_pServer.Configuration.MaxWorkerThreads.RunValue;

            return -1;
        }

        /// <summary>
        /// Simple retrieval method
        /// </summary>
        /// <returns></returns>
        public string GetServerName()
        {
            if (m_pConn != null)
                return m_pConn.ServerInstance;

            return "";
        }

        /// <summary>
        /// Simple retrieval method
        /// </summary>
        /// <returns></returns>
        public string GetLoginName()
        {
            if (m_pConn != null)
                return m_pConn.Login;

            return "";
        }

        /// <summary>
        /// Simple retrieval method
        /// </summary>
        /// <returns></returns>
        public string GetPassword()
        {
            if (m_pConn != null)
                return m_pConn.Password;

            return "";
        }

        /// <summary>
        /// Simple retrieval method
        /// </summary>
        /// <returns></returns>
        public bool GetNTAuth()
        {
            if (m_pConn != null)
                return m_pConn.LoginSecure;

            // With no connection object, Windows authentication is reported.
            return true;
        }

        public int GetProcessID()
        {
            try
            {
                if (m_pConn != null)
                {
                    return m_pConn.ProcessID;
                }
                return -1;
            }
            catch (SmoException ex)
            {
                // Errors while reading the process id are reported as debug-only, and -1 is
                // returned both here and when there is no connection.
                DisplayErrorMessage(ex, true);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex, true);
            }
            return -1;
        }

        /// <summary>
        ///   This method returns the SQL Server service name which is either
        ///   'MSSQLSERVER' or 'MSSQL$<instanceName>' depending on the type of the 
        ///   instance. If the caller specify to query the agent service then the agent
        ///   serice name is returned which is either 'SQLSERVERAGENT' or 
        ///   'SQLAgent$<instanceName>' depending on the type the instance.
        /// </summary>
        /// <param name="strServer"></param>
        /// <param name="strServiceName"></param>
        /// <param name="strHost"></param>
        /// <param name="bAgentJob"></param>
        /// <returns></returns>
        public bool GetSQLServiceName(string strServer, ref string strServiceName, 
            ref string strHost, bool bAgentJob)
        {
            string strInst = null;
            bool bDefault = true;

            // A null strServer stops here with false, and strServiceName is left unchanged.
            if (GetSQLServerInstance(strServer, ref strInst, ref strHost, 
                ref bDefault) == false)
            {
                return false;
            }

            strServiceName = "MSSQLSERVER";
            if (bAgentJob)
                strServiceName = "SQLSERVERAGENT";

            // For example, "HOST\INST" yields "MSSQL$INST", or "SQLAgent$INST" when bAgentJob is
            // set. A plain "HOST" keeps "MSSQLSERVER" or "SQLSERVERAGENT".
            if (!bDefault)
            {
                if (strInst != null)
                {
                    strServiceName = "MSSQL$";
                    if (bAgentJob)
                        strServiceName = "SQLAgent$";

                    strServiceName = strServiceName + strInst;
                }
            }

            return true;
        }

       /// <summary>
       /// This method enumerates availaable SQL Server instances..
       /// </summary>
       /// <param name="dtServers"></param>
       /// <returns></returns>
       public bool GetInstalledInstances(ref DataTable dtServers)
       {
            try
            {
                dtServers = SmoApplication.EnumAvailableSqlServers(true);
                return true;
            }
            catch (SmoException ex)
            {
                DisplayErrorMessage(ex);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }

          return false;
      }

      /// <summary>
      /// This method reads header of a backup file and returns the header to
      /// the caller.
      /// </summary>
      /// <param name="strBackupFile"></param>
      /// <param name="pHeader"></param>
      /// <returns></returns>
      public bool GetBackupHeaderDataTable(string strBackupFile, ref DataTable pHeader)
      { 
            try
            {
                BackupDeviceItem deviceItem = 
                   new BackupDeviceItem(strBackupFile, DeviceType.File);

                Restore res = new Restore();
                res.Devices.Add(deviceItem);

                // Only the first backup set on the media is read. The file is opened by the server
                // through m_pServer, so the path must be reachable from the SQL Server service
                // rather than from this process.
                res.FileNumber = 1; //Just check the first backup file only
                pHeader = res.ReadBackupHeader(m_pServer);
                return true;
            }
            catch (SmoException ex)
            {
                DisplayErrorMessage(ex);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex);
            }

            return false;
      }

      public bool GetBackupHeaderDataTable(string strBackupFile, 
          ref DataTable pHeader, string strDeviceName)
      {
          try
          { 
              DMPReader pReader = new DMPReader(m_pServer, strDeviceName, 
                 strBackupFile);
              pReader.ReadDMPFile(ref pHeader);
              return true;
          }
          catch (SmoException ex)
          {
              DisplayErrorMessage(ex);
          }
          catch (Exception ex)
          {
              DisplayErrorMessage(ex);
          }

          return false;
      }

      /// <summary>
      /// This method reads the file list of a backup file and returns the header 
      /// to the caller.
      /// </summary>
      /// <param name="strBackupFile"></param>
      /// <param name="pHeader"></param>
      /// <returns></returns>
      public bool GetBackupFileListTable(string strBackupFile, ref DataTable pHeader)
      {
          try
          {
              BackupDeviceItem deviceItem =
                 new BackupDeviceItem(strBackupFile, DeviceType.File);

              Restore res = new Restore();
              res.Devices.Add(deviceItem);

              // As with the header, only backup set 1 is listed, and the path is resolved on the
              // server.
              res.FileNumber = 1; //Just check the first backup file only
              pHeader = res.ReadFileList(m_pServer);
              return true;
          }
          catch (SmoException ex)
          {
              DisplayErrorMessage(ex);
          }
          catch (Exception ex)
          {
              DisplayErrorMessage(ex);
          }

          return false;
      }

      /// <summary>
      /// This method displays the contents of a dataset for debug purpose only
      /// for being internal use only.
      /// </summary>
      /// <param name="pSet"></param>
      /// <returns></returns>
      public bool DisplayDataSet(DataSet pSet)
      {
          if (pSet == null)
              return false;

          bool bSomethingFound = false;
          int i = 1;
          string strDisplay;
          foreach (DataTable dtTable in pSet.Tables)
          {
              // Result sets are numbered from 1 in the order SQL Server returned them.
              strDisplay = string.Format(">>> Result set #{0}\n", i++);
              NotifyClientEvent(strDisplay);
              
              //Display Column name first
              strDisplay = "";
              foreach (DataColumn col in dtTable.Columns)
              {
                  // Each name is followed by "---", so columns a and b print as "a---b---". Rows
                  // use the same layout.
                  strDisplay = strDisplay + col.ColumnName;
                  strDisplay = strDisplay + "---";
              }
              NotifyClientEvent(strDisplay);
              
              //Display Data
              foreach (DataRow row in dtTable.Rows)
              {
                  strDisplay = "";
                  foreach (DataColumn col in row.Table.Columns)
                  {
                      strDisplay = strDisplay + row[col].ToString();
                      strDisplay = strDisplay + "---";
                  }
                  NotifyClientEvent(strDisplay);
                  bSomethingFound = true;
              }
              strDisplay = string.Format("Rows processed ({0})", dtTable.Rows.Count);
              NotifyClientEvent(strDisplay);
          }

          // True only when some table has at least one row. Tables with columns but no rows still
          // print their header and count.
          return bSomethingFound;
      }

      /// <summary>
      /// General exception display method.
      /// </summary>
      /// <param name="ex"></param>
      public void DisplayErrorMessage(Exception ex)
      {
          DisplayErrorMessage(ex, false);
      }

      /// <summary>
      /// Basic message display method
      /// </summary>
      /// <param name="ex)"></param>
      /// <param name="bDebugOnly"></param>
      public void DisplayErrorMessage(Exception ex, bool bDebugOnly)
      {
        string strErr = "[SQL SMO Error]: ";
        strErr = strErr + ex.Message;

        if (ex.InnerException != null)
        {
           // The whole inner exception chain is appended, one message per line, so the root cause
           // reaches the caller as well as the SMO wrapper text.
           do
           {
              strErr = strErr + System.Environment.NewLine + ex.InnerException.Message;
              ex = ex.InnerException;
           } while (ex.InnerException != null);
        }

        // Only the next error overwrites the stored message. A later successful call does not
        // clear what GetLastSMOError returns.
        m_strErr = strErr;

        NotifyClientEvent(strErr, bDebugOnly);
      }

      public string GetLastSMOError()
      {
          return m_strErr;
      }


        protected bool GetSQLServerInstance(string strServer, ref string strInst,
            ref string strHost, ref bool bDefault)
        {
            if (strServer == null)
                return false;

            // The split happens at the first backslash. "HOST\INST" gives host "HOST", instance
            // "INST" and a named instance. "HOST" gives "HOST" for both the host and the instance,
            // marked as default.
            int nIndex = strServer.IndexOf('\\');
            if (nIndex != -1)
            {
                strHost = strServer.Substring(0, nIndex);
                strInst = strServer.Substring(nIndex + 1);
                bDefault = false;
            }
            else
            {
                bDefault = true;
                strHost = strServer;
                strInst = strServer;
            }

            return true;
        }

        public void NotifyClientEvent(string str)
      {
          NotifyClientEvent(str, false);
      }

      public void NotifyClientEvent(string str, bool bDebugOnly)
      {
          // With no delegate assigned, every message, including errors, is dropped.
          if (myDelegate2 != null)
          {
              myDelegate2(str, bDebugOnly);
          }
      }
      
      ////////////////////////////////////////////////////////////////////////
      //This is the interface to the notification event from SMO to the caller
      ////////////////////////////////////////////////////////////////////////
      public NotifyEventDelegate theNotifyDelegate
      {
           set { myDelegate2 = value; }
           get { return myDelegate2; }
      }

      /// <summary>
      /// Basic object destructor.
      /// </summary>
      /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The connection is disconnected and the references are cleared.
                if (m_pConn != null)
                {
                    m_pConn.Disconnect();
                }
                m_pConn = null;
                m_pServer = null;
            }
        }

      public void Dispose()
      {
          this.Dispose(true);
          GC.SuppressFinalize(this);
      }


    }
}
