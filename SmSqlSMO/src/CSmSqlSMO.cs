/*
 * Exposes one SQL Server instance's databases and their files through SMO as a cursor-style API of
 * bool-returning calls with ref outputs. GetServerInstance must run first: it connects through
 * m_pSMOBase, preloads the properties later calls read, and caches the database collection.
 * GetNextDb then steps through the databases, making one current and caching its filegroup, log
 * and full-text collections. GetNextFG likewise caches the current filegroup's data files, so each
 * Count/Next pair reads whatever the latest call one level up chose. Per-database queries act on
 * the current database, and server queries go straight to the connected Server object.
 */
using System;
using System.Data;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;
using System.Collections;
using GaldaLor.SnapManager.SMSQLServices;
namespace SmSqlSMO
{
	/// <summary>
	/// Owns m_pSMOBase and releases it through Dispose; the other fields hold SMO objects that are
	/// only replaced or dropped, not disposed here.
	/// </summary>
	public class CSmSqlSMO : IDisposable
	{
		/// <summary>
		/// Connection helper; server-level queries read its m_pServer and m_pConn directly, and it
		/// receives the error and status messages raised here.
		/// </summary>
		public CSmSqlSMOAG			m_pSMOBase;
		/// <summary>
		/// Cursor over m_pDbs, created on the first GetNextDb call and kept across calls;
		/// Disconnect drops it so a later connection starts from the first database.
		/// </summary>
		protected IEnumerator		m_pDbsEnumerator;
		protected DatabaseCollection m_pDbs;
		/// <summary>
		/// Database chosen by the latest GetNextDb; the per-database queries read it, and most of
		/// them report failure or a default value while it is null.
		/// </summary>
		protected Database			m_pDb;
		/// <summary>
		/// Set by GetNextDb for the current database; GetNextFG indexes into it.
		/// </summary>
		protected FileGroupCollection m_pFGs;
		protected FileGroup			m_pFG;
		/// <summary>
		/// Files of the filegroup chosen by GetNextFG; it stays null until a filegroup has been
		/// selected, so GetDataFileCount fails before then.
		/// </summary>
		protected DataFileCollection m_pFiles;
		protected DataFile			m_pFile;
		protected FullTextCatalogCollection m_pFullTexts;
		protected FullTextCatalog	m_pFullText;
		protected LogFileCollection	m_pLogs;
		protected LogFile			m_pLog;
		/// <summary>
		/// True after a successful connect; GetServerInstance then skips connecting and only
		/// compares instance names, and Disconnect clears it.
		/// </summary>
		protected bool				m_bConnected;

		/// <summary>
		/// Creates the connection helper at once with the given login timeout; nothing connects
		/// until GetServerInstance runs.
		/// </summary>
		public CSmSqlSMO(int nLoginTimeout)
		{
			m_pDbs		 = null ;
			m_pDb		 = null ;
			m_pFGs		 = null ;
			m_pFG        = null ;
			m_pFiles     = null ;
			m_pFile      = null ;
			m_pFullTexts = null ;
			m_pFullText  = null ;
			m_pLogs      = null ;
			m_pLog       = null ;
			m_pSMOBase	 = new CSmSqlSMOAG(nLoginTimeout);
			m_bConnected = false;
		}

		/// <summary>
		/// Leaves the helper null so GetServerInstance creates it with the timeout passed to that
		/// call.
		/// </summary>
		public CSmSqlSMO()
		{
			m_pSMOBase	 = null ;
			m_pDbs		 = null ;
			m_pDb		 = null ;
			m_pFGs		 = null ;
			m_pFG        = null ;
			m_pFiles     = null ;
			m_pFile      = null ;
			m_pFullTexts = null ;
			m_pFullText  = null ;
			m_pLogs      = null ;
			m_pLog       = null ;
			m_pDbsEnumerator = null;
			m_bConnected = false;
		}

		/// <summary>
		/// Nulling the field after disposal makes a second Dispose call do nothing.
		/// </summary>
		private void ReleaseSMOBase()
		{
			if (m_pSMOBase != null)
			{
				m_pSMOBase.Dispose();
				m_pSMOBase = null;
			}
		}
	
		/// <summary>
		/// Connects on first use and returns true on success. Once connected, later calls don't
		/// reconnect and return true only when the server's instance name equals strServer ignoring
		/// case, so moving to another server needs Disconnect first. Connection failures and
		/// exceptions are reported through m_pSMOBase and give false.
		/// </summary>
		public bool GetServerInstance(String strServer, String strUserName, String strPasswd, bool bNTAuth, int nLoginTimeout)
		{
			bool						bReturn = false ;
			Server						pServer = null ;
			try
			{
				if (m_pSMOBase == null)
				{
					m_pSMOBase = new CSmSqlSMOAG(nLoginTimeout);
				}
				if (!m_bConnected)
				{
					m_pSMOBase.SetServerObjectDefault(bNTAuth,-1);
					if (m_pSMOBase.ConnectSqlInstance(strServer, strUserName, strPasswd, bNTAuth) == true)
					{
						m_bConnected = true;
						// SetDefaultInitFields tells SMO which properties to fetch when it fills a
						// collection, so the Name, FileName, RootPath and option reads made by
						// later calls come with the initial queries instead of one round trip per
						// object.
						m_pSMOBase.m_pServer.SetDefaultInitFields(typeof(Database), true);
						m_pSMOBase.m_pServer.SetDefaultInitFields(typeof(DatabaseOptions), new string[] { "RecoveryModel", "ReadOnly"});
						m_pSMOBase.m_pServer.SetDefaultInitFields(typeof(FileGroup), new string[] { "Name"});
						m_pSMOBase.m_pServer.SetDefaultInitFields(typeof(DataFile), new string[] { "Name", "FileName"});
						m_pSMOBase.m_pServer.SetDefaultInitFields(typeof(LogFile), new string[] { "Name", "FileName"});
						m_pSMOBase.m_pServer.SetDefaultInitFields(typeof(FullTextCatalog), new string[] { "Name", "RootPath"});
						// Cached here so GetDbCount and GetNextDb work without going back to the
						// server object.
						m_pDbs = m_pSMOBase.m_pServer.Databases;
						bReturn = true ;
					}
				}
				else
				{
					pServer = m_pSMOBase.m_pServer;
					if (pServer != null)
					{
						if (String.Compare(pServer.InstanceName, strServer, true) == 0)
							bReturn = true;
						else
							bReturn = false;
					}
				}
			}
			catch ( Microsoft.SqlServer.Management.Smo.SmoException exSmo )
			{
				m_pSMOBase.DisplayErrorMessage(exSmo);
			}
			catch ( Exception ex )
			{
				m_pSMOBase.DisplayErrorMessage(ex);
			}
			return bReturn ;
		}

		/// <summary>
		/// Fails and leaves nCount untouched until GetServerInstance has connected.
		/// </summary>
		public bool	GetDbCount(ref int nCount)
		{
			bool bReturn = false;
			DatabaseCollection pDbs = this.m_pDbs ;
			if (pDbs != null)
			{
				nCount = pDbs.Count ;
				bReturn = true ;
			}
			return bReturn ;
		}

		/// <summary>
		/// Moves the shared enumerator one database forward and returns false once it is exhausted,
		/// after which ResetDBEnumerator or a new connection is needed to start over.
		/// </summary>
		public bool GetNextDb(int nIndex, ref String strName)
		{
			Database pDb;
			bool bReturn = true ;
			if (m_pDbs == null)
				return false;
			
			try
			{
			if (m_pDbsEnumerator == null)
				m_pDbsEnumerator = m_pDbs.GetEnumerator();
			if (m_pDbsEnumerator != null && !m_pDbsEnumerator.MoveNext())
				return false;
			pDb = (Database) m_pDbsEnumerator.Current;
			// Selecting a database replaces the cached log, filegroup and full-text collections
			// below; m_pFiles is only set by GetNextFG, so call that before reading data files of
			// the new database.
			m_pDb = pDb ;
			if (m_pDb == null)
				return false;
			strName = m_pDb.Name;
			m_pFGs = m_pDb.FileGroups ;
			m_pLogs = m_pDb.LogFiles ;
			m_pFullTexts = m_pDb.FullTextCatalogs ;
			}
			catch ( Microsoft.SqlServer.Management.Smo.SmoException exSmo )
			{
				m_pSMOBase.DisplayErrorMessage(exSmo);
				bReturn = false;
			}
			catch( Exception ex )
			{
				m_pSMOBase.DisplayErrorMessage(ex);
				bReturn = false;
			}
			return bReturn ;
		}

		/// <summary>
		/// Rewinds the cursor so the next GetNextDb returns the first database again; it returns
		/// true even when the reset throws or no enumerator exists yet.
		/// </summary>
		public bool ResetDBEnumerator()
		{
			try
			{
			if (m_pDbsEnumerator != null)
				m_pDbsEnumerator.Reset();
			}
			catch ( Microsoft.SqlServer.Management.Smo.SmoException exSmo )
			{
				m_pSMOBase.DisplayErrorMessage(exSmo);
			}
			catch( Exception ex )
			{
				m_pSMOBase.DisplayErrorMessage(ex);
			}
			return true ;
		}

		public bool	GetFGCount(ref int nCount)
		{
			bool bReturn = false ;

			// Unlike the data-file and full-text counts, this one zeroes nCount first, so the
			// caller sees 0 when no database has been selected.
			nCount = 0 ;
			if (m_pFGs != null)
			{
				try
				{
				nCount = m_pFGs.Count ;
				bReturn = true ;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException exSmo )
				{
					m_pSMOBase.DisplayErrorMessage(exSmo);
				}
				catch( Exception ex )
				{
					m_pSMOBase.DisplayErrorMessage(ex);
				}
			}
			return bReturn ;
		}

		/// <summary>
		/// Index-based, unlike GetNextDb: any nIndex from 0 to Count-1 works in any order, and the
		/// chosen filegroup's files become the target of GetDataFileCount and GetNextDataFile.
		/// </summary>
		public bool GetNextFG(int nIndex, ref string strName)
		{
			FileGroup pFG = null ;
			if (m_pFGs == null)
				return false;
			if ( m_pFGs.Count <= nIndex)
				return false ;
			pFG = m_pFGs[ nIndex ];
			this.m_pFG = pFG ;
			if (this.m_pFG == null)
				return false ;
			strName = this.m_pFG.Name;
			m_pFiles = this.m_pFG.Files ;
			return true ;
		}

		public bool	GetDataFileCount(ref int nCount)
		{
			bool bRtn = false ;
			DataFileCollection pFiles ;
			pFiles = m_pFiles ;
			if (pFiles != null ) 
			{
				nCount = pFiles.Count ;
				bRtn = true ;
			}
			return bRtn ;
		}

		/// <summary>
		/// Reads the file at nIndex within the current filegroup; strPath gets the physical file
		/// name and strName the logical name. An nIndex at or past Count gives false.
		/// </summary>
		public bool GetNextDataFile(int nIndex, ref string strPath, ref string strName)
		{
			DataFile pFile = null ;
			DataFileCollection pFiles ;

			pFiles = m_pFiles ;
			if (pFiles == null)
				return false ;
			if ( pFiles.Count <= nIndex)
				return false ;
			pFile = pFiles[ nIndex ];
			m_pFile = pFile ;
			if (pFile == null)
				return false ;
			strPath = pFile.FileName ;
			strName = m_pFile.Name;
			return true ;
		}


		public bool GetFullTextCount(ref int nCount)
		{
			bool bRtn = false ;
			FullTextCatalogCollection pFullTexts ;
			pFullTexts = m_pFullTexts ;
			if (pFullTexts != null )
			{
				nCount = pFullTexts.Count ;
				bRtn = true ;
			}
			return bRtn ;
		}

		/// <summary>
		/// Returns the catalog's RootPath as strPath and needs GetNextDb to have set m_pFullTexts
		/// first.
		/// </summary>
		public bool GetNextFullText(int nIndex, ref string strPath, ref string strName)
		{
			FullTextCatalog pFullText = null ;
			FullTextCatalogCollection pFullTexts ;
			pFullTexts = m_pFullTexts ;
			if (pFullTexts == null )
				return false ;
			if (pFullTexts.Count <= nIndex)
				return false ;
			pFullText = pFullTexts[nIndex] ;
			m_pFullText = pFullText ;
			if (pFullText == null)
				return false ;
			strPath = pFullText.RootPath ;
			strName = m_pFullText.Name ;
			return true ;
		}


		public bool	GetLogCount(ref int nCount)
		{
			bool bReturn = false ;
			if (m_pLogs != null)
			{
				try
				{
				nCount = m_pLogs.Count ;
				bReturn = true ;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException exSmo )
				{
					m_pSMOBase.DisplayErrorMessage(exSmo);
				}
				catch( Exception ex )
				{
					m_pSMOBase.DisplayErrorMessage(ex);
				}
			}
			return bReturn ;
		}

		/// <summary>
		/// Same index rule as the other file calls: an nIndex at or past Count gives false, and
		/// strPath receives the physical path.
		/// </summary>
		public bool GetNextLog(int nIndex, ref string strPath, ref string strName)
		{
			LogFile pLog = null ;
			LogFileCollection pLogs ;
			pLogs = m_pLogs ;
			if (pLogs == null) 
				return false;
			if ( pLogs.Count <= nIndex)
				return false ;
			pLog = pLogs[ nIndex ];
			m_pLog = pLog ;
			if (m_pLog == null)
				return false ;
			strPath = pLog.FileName;
			strName = m_pLog.Name;
			return true ;
		}
		
		public bool IsFullTextEnabled(ref bool bEnabled)
		{
			bool bReturn = false ;
			if (m_pDb != null)
			{
				bEnabled = m_pDb.IsFullTextEnabled		;				
				bReturn = true ;
			}
			return bReturn ;
		}


		public bool GetDbStatus(ref DatabaseStatus nStatus)
		{
			bool bReturn = false ;
			if (m_pDb != null)
			{
				nStatus = m_pDb.Status;
				bReturn = true ;
			}
			return bReturn ;
		}

		/// <summary>
		/// bSimpleRecoveryModel is true only for the Simple model, so Full and BulkLogged both give
		/// false.
		/// </summary>
		public bool GetDbOptions(ref bool bSimpleRecoveryModel, ref bool bReadOnly)
		{
			bool bReturn = false ;
			DatabaseOptions pOptions;
			Database pDb = m_pDb ;
			if (pDb != null)
			{
					pOptions = pDb.DatabaseOptions ;
					bSimpleRecoveryModel = (pOptions.RecoveryModel  == RecoveryModel.Simple );
					bReadOnly = pOptions.ReadOnly ;
					bReturn = true ;
			}
			return  bReturn ;
		}

 		/// <summary>
 		/// Sets bEnabled when the current user is in the backup-operator role or owns the database;
 		/// the return value only says whether a database was selected.
 		/// </summary>
 		public bool IsBackupOperator(ref bool bEnabled)
		{
			int		In;
			Database pDb = m_pDb ;
			if (pDb == null)
				return false;
			In = pDb.IsDbBackupOperator ? 1 : 0;
			bEnabled = (In != 0);
			if (In == 0)
			{
			bEnabled = pDb.IsDbOwner;
			}
			return true;
		}
		
		/// <summary>
		/// Returns false as soon as any permission entry for the current user grants both database
		/// and log backup; with no entry granting both, or no current database, it returns true.
		/// </summary>
		public bool IsNoBackupPermission()
		{
			int	i;
			bool bReturn = true ;
			DatabasePermissionInfo[] dp;
			
			Database pDb = m_pDb ;
			if (pDb != null)
			{
				 dp = pDb.EnumDatabasePermissions(pDb.UserName);
				for(i = 0; i < dp.Length; i++)
				{
					if(dp[i].PermissionType.BackupDatabase && dp[i].PermissionType.BackupLog)
					{
						return false;
					}
				}
			}
			return  bReturn ;
		}

		public bool IsSystemDb()
		{
			Database pDb = m_pDb ;
			if (pDb != null)
			{
				return pDb.IsSystemObject ;
			}
			return false ;
		}

		/// <summary>
		/// Checks only the SysAdmin bit of the login's fixed server roles; other roles set
		/// alongside it don't change the result.
		/// </summary>
		public bool IsSystemAdmin()
		{
			Microsoft.SqlServer.Management.Common.FixedServerRoles role;	
			role = this.m_pSMOBase.m_pConn.FixedServerRoles;
			if((role & FixedServerRoles.SysAdmin) == FixedServerRoles.SysAdmin)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Gives -1 when no database is selected.
		/// </summary>
		public int GetDbID()
		{
			Database pDb = m_pDb ;
			if (pDb != null)
			{
				return pDb.ID ;
			}
			return -1 ;
		}

		public bool IsDbSnapshot()
		{
			Database pDb = m_pDb ;
			if (pDb != null)
			{
				return pDb.IsDatabaseSnapshot ;
			}
			return false ;
		}

		public int GetMajorVersion()
		{
			return this.m_pSMOBase.GetMajorVersion();
		}

        /// <summary>
        /// Clears the enumerator along with the connected flag, so the next GetServerInstance
        /// recaches the databases and GetNextDb starts over.
        /// </summary>
        public void Disconnect()
        {
         	this.m_pSMOBase.Disconnect();
			this.m_bConnected = false;
			this.m_pDbsEnumerator = null;
        }

		/// <summary>
		/// Refreshes the current database and returns true only when its status equals Normal
		/// exactly. Any other value, including Normal combined with another flag, sends one message
		/// per flag set and returns false. bRestoring reports the Restoring flag. Example:
		/// Normal|AutoClosed gives the normal-mode and auto-closed messages and returns false.
		/// </summary>
		public bool IsDbNormalStatus(ref bool bRestoring)
		{
			DatabaseStatus dbStatus ;
			bRestoring = false;
			Database pDb = m_pDb ;
			if (pDb == null)
			{
				m_pSMOBase.NotifyClientEvent("Invalid database pointer", false);
				return false ;
			}
			// Refresh discards the status cached when the collection was filled, so the check sees
			// the server's current state.
			pDb.Refresh();
			dbStatus = m_pDb.Status;
			if (dbStatus != DatabaseStatus.Normal)
			{
				if ( (DatabaseStatus.Restoring & dbStatus)!= 0)
				{
					string strMsg = m_pDb.Name + "Database is in restoring state";
					m_pSMOBase.NotifyClientEvent(strMsg, false);
					bRestoring = true;
				}

				if ( (DatabaseStatus.Normal & dbStatus)!= 0)
				{
					string strMsg = m_pDb.Name + "Database is in normal mode state";
					m_pSMOBase.NotifyClientEvent(strMsg, false);
				}
				if ( (DatabaseStatus.Offline & dbStatus) != 0)
				{
					string strMsg = m_pDb.Name + "Database is in offline state";
					m_pSMOBase.NotifyClientEvent(strMsg, false);
				}
				if ( (DatabaseStatus.Recovering & dbStatus) != 0)
				{
					string strMsg = m_pDb.Name + "Database is in recovering state";
					m_pSMOBase.NotifyClientEvent(strMsg, false);
				}
				if ( (DatabaseStatus.Standby & dbStatus) != 0)
				{
					string strMsg = m_pDb.Name + "Database is in standby state";
					m_pSMOBase.NotifyClientEvent(strMsg, false);
				}
				if ( (DatabaseStatus.Suspect & dbStatus) != 0)
				{
					string strMsg = m_pDb.Name + "Database is in suspect state";
					m_pSMOBase.NotifyClientEvent(strMsg, false);
				}
				// Inaccessible matches only when all of its bits are set, unlike the any-bit tests
				// around it.
				if ( (DatabaseStatus.Inaccessible & dbStatus) == DatabaseStatus.Inaccessible)
				{
					string strMsg = m_pDb.Name + "Database is in inaccessible state";
					m_pSMOBase.NotifyClientEvent(strMsg, false);
				}
				if ( (DatabaseStatus.RecoveryPending & dbStatus) != 0)
				{
					string strMsg = m_pDb.Name + "Database is in recovery pending state";
					m_pSMOBase.NotifyClientEvent(strMsg, false);
				}
				if ( (DatabaseStatus.Shutdown & dbStatus) != 0)
				{
					string strMsg = m_pDb.Name + "Database is in shutdown state";
					m_pSMOBase.NotifyClientEvent(strMsg, false);
				}
				if ( (DatabaseStatus.AutoClosed & dbStatus) != 0)
				{
					string strMsg = m_pDb.Name + "Database is in auto closed state";
					m_pSMOBase.NotifyClientEvent(strMsg, false);
				}
				if ( (DatabaseStatus.EmergencyMode & dbStatus) != 0)
				{
					string strMsg = m_pDb.Name + "Database is in emergency mode state";
					m_pSMOBase.NotifyClientEvent(strMsg, false);
				}
				return false ;
			}
			else
			{
					return true;
			}
		}

		/// <summary>
		/// strServer is handed to the helper, and the instance name the helper also returns is
		/// discarded.
		/// </summary>
		public bool GetServiceName(String strServer, ref String strServiceName)
		{
			Server pServer = this.m_pSMOBase.m_pServer;
			if (pServer == null)
				return false;
			String strInstance = null;
			bool retValue = this.m_pSMOBase.GetSQLServiceName(strServer, ref strServiceName, ref strInstance,false);

			return retValue;
		}

		/// <summary>
		/// nMaxWorkThread is the configured run value; nCurrWorkThread is the number of rows
		/// EnumProcesses returns and is left unchanged if that call yields null.
		/// </summary>
		public bool GetMaxWorkerThread(ref int nMaxWorkThread, ref int nCurrWorkThread)
		{
			Server pServer = this.m_pSMOBase.m_pServer;
			if (pServer == null)
				return false;
			nMaxWorkThread = pServer.Configuration.MaxWorkerThreads.RunValue;
			DataTable processlist = this.m_pSMOBase.m_pServer.EnumProcesses();
			if (processlist != null)
				nCurrWorkThread = processlist.Rows.Count;

			return true;

		}

		public bool GetVersionString(ref String strProductLevel, ref String strVersion)
		{
			Server pServer = this.m_pSMOBase.m_pServer;
			if (pServer == null)
				return false;

			strProductLevel = pServer.Information.ProductLevel;
			strVersion = this.m_pSMOBase.m_pServer.Information.VersionString;
			return true;
		}

		/// <summary>
		/// strDefaultFile falls back to the master database path when the server's default data
		/// file setting is null or empty.
		/// </summary>
		public bool GetSQLRootPath(ref String strRoot, ref String strErrorLog, ref String strDefaultFile)
		{
			String strDefFile = null;
			Server pServer = this.m_pSMOBase.m_pServer;
			if (pServer == null)
				return false;

			strRoot = pServer.Information.RootDirectory;
			strErrorLog = this.m_pSMOBase.m_pServer.Information.ErrorLogPath;
			strDefFile = this.m_pSMOBase.m_pServer.Settings.DefaultFile;
			strDefaultFile = strDefFile;
			if(strDefFile == null || strDefFile == "")
			strDefaultFile = this.m_pSMOBase.m_pServer.Information.MasterDBPath;

			return true;
		}
        #region FileStream Functionality

        /// <summary>
        /// Check if filestream is enabled on SQL Instance
        /// </summary>
        /// <returns>returns true false</returns>
        public bool IsFileStreamSupportedOnInstance()
        {
            // Any filestream level other than Disabled counts as supported; errors are reported
            // and give false.
            try
            {
                Server pServer = this.m_pSMOBase.m_pServer;
                if (pServer != null)
                {
                    if (pServer.FilestreamLevel != FileStreamEffectiveLevel.Disabled)
                        return true;
                }
            }
            catch ( Microsoft.SqlServer.Management.Smo.SmoException exSmo )
            {
                m_pSMOBase.DisplayErrorMessage(exSmo, true );
            }
            catch(Exception ex)
            {
                m_pSMOBase.DisplayErrorMessage(ex, true );
            }
            return false;
        }

        #endregion
        public string GetLastSMOError()
		{
			return this.m_pSMOBase.GetLastSMOError();
		}

		/// <summary>
		/// Translates SMO status flags to EnumDbStatus one flag at a time, clearing each handled
		/// flag from the input. If any bits remain, the sign bit (int.MinValue) is added as a
		/// marker. Example: Normal|AutoClosed maps to ONLINE|AUTOCLOSED with nothing left over, so
		/// the result stays non-negative.
		/// </summary>
		public EnumDbStatus SmoToSmSqlDbStatus(DatabaseStatus dbStatusSmo)
		{
			EnumDbStatus dbStatus = 0;
			if ((DatabaseStatus.Restoring & dbStatusSmo) != 0)
			{
				dbStatusSmo &= ~DatabaseStatus.Restoring;
				// This is the first test, so assigning over the zero start value gives the same
				// result as |=.
				dbStatus = EnumDbStatus.ENUM_DBSTATUS_RESTORING;
			}

			if ((DatabaseStatus.Offline & dbStatusSmo) != 0)
			{
				dbStatusSmo &= ~DatabaseStatus.Offline;
				dbStatus |= EnumDbStatus.ENUM_DBSTATUS_OFFLINE;
			}

			if ((DatabaseStatus.Recovering & dbStatusSmo) != 0)
			{
				dbStatusSmo &= ~DatabaseStatus.Recovering;
				dbStatus |= EnumDbStatus.ENUM_DBSTATUS_RECOVERING;
			}

			if ((DatabaseStatus.Standby & dbStatusSmo) != 0)
			{
				dbStatusSmo &= ~DatabaseStatus.Standby;
				dbStatus |= EnumDbStatus.ENUM_DBSTATUS_STANDBY;
			}

			if ((DatabaseStatus.Suspect & dbStatusSmo) != 0)
			{
				dbStatusSmo &= ~DatabaseStatus.Suspect;
				dbStatus |= EnumDbStatus.ENUM_DBSTATUS_SUSPECT;
			}

			if ((DatabaseStatus.Inaccessible & dbStatusSmo) == DatabaseStatus.Inaccessible)
			{
				dbStatusSmo &= ~(DatabaseStatus.Inaccessible);
				dbStatus |= EnumDbStatus.ENUM_DBSTATUS_INACCESSIBLE;
			}
			if ((DatabaseStatus.RecoveryPending & dbStatusSmo) != 0)
			{
				dbStatusSmo &= ~DatabaseStatus.RecoveryPending;
				dbStatus |= EnumDbStatus.ENUM_DBSTATUS_RECOVERY_PENDING;
			}
			if ((DatabaseStatus.Shutdown & dbStatusSmo) != 0)
			{
				dbStatusSmo &= ~DatabaseStatus.Shutdown;
				dbStatus |= EnumDbStatus.ENUM_DBSTATUS_SHUTDOWN;
			}
			if ((DatabaseStatus.AutoClosed & dbStatusSmo) != 0)
			{
				dbStatusSmo &= ~DatabaseStatus.AutoClosed;
				dbStatus |= EnumDbStatus.ENUM_DBSTATUS_AUTOCLOSED;
			}
			if ((DatabaseStatus.EmergencyMode & dbStatusSmo) != 0)
			{
				dbStatusSmo &= ~DatabaseStatus.EmergencyMode;
				dbStatus |= EnumDbStatus.ENUM_DBSTATUS_EMERGENCY;
			}
			if ((DatabaseStatus.Normal & dbStatusSmo) != 0)
			{
				dbStatusSmo &= ~DatabaseStatus.Normal;
				dbStatus |= EnumDbStatus.ENUM_DBSTATUS_ONLINE ;
			}
			// Leftover bits make the result negative when it is read as an int.
			if(dbStatusSmo != 0)
				dbStatus |= (EnumDbStatus)int.MinValue;

			return dbStatus;
		}

		/// <summary>
		/// Only the helper is released, and only on the explicit Dispose path.
		/// </summary>
		protected virtual void Dispose(bool bDisposing)
		{
			if (bDisposing)
			{
				ReleaseSMOBase();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// SuppressFinalize skips finalization for this object because its resources were just
			// released.
			GC.SuppressFinalize(this);
		}
	}

}
