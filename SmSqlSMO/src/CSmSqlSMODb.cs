/*
 * Adds a cached database list and a "current" database to the SMO server connection held by the
 * base class. The list is loaded once, on first use, and the current database is looked up in it
 * by name. IsDbNormalStatus and IsSystemDb work on whatever database was selected last. Detach
 * clears the current database and refreshes the list so that later lookups do not return a
 * detached database. Failures are mostly reported through the base class's error helpers and
 * returned as false rather than thrown.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;

// Exception security attributes
using System.Security.Permissions;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace SmSqlSMO
{
    public class CSmSqlSMODb : CSmSqlSMOBase
    {
        /// <summary>
        /// Loaded from the server on first use and kept until Disconnect or a detach refreshes it.
        /// </summary>
        protected DatabaseCollection m_pDbs;
        /// <summary>
        /// The database selected by GetCurrentDatabase. It is null until a lookup succeeds, after a
        /// failed lookup, and after a detach.
        /// </summary>
        protected Database m_pDb;

        // Copy constructor
        public CSmSqlSMODb(CSmSqlSMODb p) : base()
        {
 
        }

        public CSmSqlSMODb(Int32 dwLogInTimeout)
            : base()
        {
            Boolean bSucceeded = false;

            try
            {
                m_pDbs = null;
                m_pDb = null;
                m_dwSQLLogInTimeout = dwLogInTimeout;
                bSucceeded = true;
            }

            finally
            {
                if (bSucceeded == false)
                    base.Dispose(true);
            }

        }

        public CSmSqlSMODb()
            : base()
        {
            Boolean bSucceeded = false;

            try
            {
                m_pDbs = null;
                m_pDb = null;
                bSucceeded = true;
            }

            finally
            {
                if (bSucceeded == false)
                    base.Dispose(true);
            }
        }

        

        /////////////////////////////////////////////////////////////////////////////////
        private void gm()
        {

        }


        /////////////////////////////////////////////////////////////////////////////////
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean GetServerDatabases()
        {
            // Loads the database collection only when nothing is cached yet. Later calls reuse it.
            Server       pServer = m_pServer;

            // Check input parameters
            if (pServer == null)
                return false;

            // Get databases for server
            if (m_pDbs == null)
                m_pDbs = pServer.Databases;

            return true;
        }

        /// <summary>
        /// Same lazy load as GetServerDatabases, but returns the collection itself, or null when
        /// there is no server.
        /// </summary>
        public DatabaseCollection GetServerDatabasesList()
        {
            Server pServer = m_pServer;

            // Check input parameters
            if (pServer == null)
                return null;

            // Get databases for server
            if (m_pDbs == null)
                m_pDbs = pServer.Databases;

            return m_pDbs;
        }

        /////////////////////////////////////////////////////////////////////////////////
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean GetCurrentDatabase(String strDbName)
        {
            if(m_pServer == null)
                return false;

            // Get server database, if they are not presented
            if (m_pDbs == null)
            {
                if(GetServerDatabases() == false)
                    return false;
            }

            try
            {
                // A current database with the same name (compared without regard to case) is
                // reused without a lookup. Any other name is looked up, and if the lookup fails
                // m_pDb becomes null, so the previous selection is lost.
                Database db = m_pDb;
                // If active database different
                if (db == null || String.Compare(db.Name, strDbName, true) != 0)
                {
                    // Get new current database from collection
                    m_pDb = m_pDbs[strDbName];
                    if (m_pDb == null)
                        return false;
                }
                return true;
            }
            catch (SmoException s)
            {
                DisplayErrorMessage(s);
            }
            catch (Exception w)
            {
                DisplayErrorMessage(w);
            }

            // Get failed
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean DetachDatabase(String strDbName, [MarshalAs(UnmanagedType.U1)] Boolean bUpdateStatics, [MarshalAs(UnmanagedType.U1)] Boolean bForce)
        {
            // A detach that is not forced is handled by the base class. The current database is
            // cleared only if it is the one detached, and the list is refreshed so it no longer
            // shows that database.
            if (!bForce)
            {
                if (!base.DetachDatabase(strDbName, bUpdateStatics, false))
                    return false;
                if (m_pDb != null && String.Compare(m_pDb.Name, strDbName, true) == 0)
                    m_pDb = null;
                if (m_pDbs != null)
                    m_pDbs.Refresh();
                return true;
            }
            try
            {
                // Get database by name
                if (GetCurrentDatabase(strDbName))
                {   
                    // Remove process that work with database
                    m_pServer.KillAllProcesses(strDbName);
                    // Switch database to single user access
                    m_pDb.DatabaseOptions.UserAccess = DatabaseUserAccess.Single;
                    m_pDb.Alter(TerminationClause.RollbackTransactionsImmediately); 
                }
                m_pServer.DetachDatabase(strDbName, bUpdateStatics);
                m_pDb = null;
                if (m_pDbs != null)
                    m_pDbs.Refresh();
                return true;
            }
            catch (SmoException s)
            {
                DisplayErrorMessage(s);
            }
            catch (Exception w)
            {
                DisplayErrorMessage(w);
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the current database's status is exactly Normal. Otherwise each
        /// status flag that is set is reported to the client, and the result is false. bRestoring
        /// becomes true only when the Restoring flag is set. For example, Offline together with
        /// AutoClosed gives two messages and false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean IsDbNormalStatus(ref Boolean bRestoring)
        {
            DatabaseStatus dbStatus;
            Boolean        bError1 = false;
            
            bRestoring = false;

            if(m_pDb == null)
            {
                NotifyClientEvent("Invalid database pointer", false);
                return false;
            }

            // Refresh reads the status from the server again, instead of using a value loaded
            // earlier.
            m_pDb.Refresh();

            dbStatus = m_pDb.Status;
            if(dbStatus != DatabaseStatus.Normal)
            {
                if((dbStatus & DatabaseStatus.Restoring) != 0)
                {
                    String m;
                    m = m_pDb.Name + ": Database is in restoring state";
                    NotifyClientEvent(m, false);
                    bRestoring = true;
                    bError1 = true;
                }

                if((dbStatus & DatabaseStatus.Offline) != 0)
                {
                    String m;
                    m = m_pDb.Name + ": Database is in offline state";
                    NotifyClientEvent(m, false);
                    bError1 = true;
                }

                if((dbStatus & DatabaseStatus.Recovering) != 0)
                {
                    String m;
                    m = m_pDb.Name + ": Database is in recovering state";
                    NotifyClientEvent(m, false);
                    bError1 = true;
                }

                if((dbStatus & DatabaseStatus.Standby) != 0)
                {
                    String m;
                    m = m_pDb.Name + ": Database is in standby state";
                    NotifyClientEvent(m, false);
                    bError1 = true;
                }

                if((dbStatus & DatabaseStatus.Suspect) != 0)
                {
                    String m;
                    m = m_pDb.Name + ": Database is in suspect state";
                    NotifyClientEvent(m, false);
                    bError1 = true;
                }

                // Unlike the other tests, which fire on any shared bit, this one needs every bit
                // of the Inaccessible value to be set.
                if((dbStatus & DatabaseStatus.Inaccessible) == DatabaseStatus.Inaccessible)
                {
                    String m;
                    m = m_pDb.Name + ": Database is in inaccessible state";
                    NotifyClientEvent(m, false);
                    bError1 = true;
                }

                if((dbStatus & DatabaseStatus.RecoveryPending) != 0)
                {
                    String m;
                    m = m_pDb.Name + ": Database is in recovery pending state";
                    NotifyClientEvent(m, false);
                    bError1 = true;
                }

                if((dbStatus & DatabaseStatus.Shutdown) != 0)
                {
                    String m;
                    m = m_pDb.Name + ": Database is in shutdown state";
                    NotifyClientEvent(m, false);
                    bError1 = true;
                }

                if((dbStatus & DatabaseStatus.AutoClosed) != 0)
                {
                    String m;
                    m = m_pDb.Name + ": Database is in auto closed state";
                    NotifyClientEvent(m, false);
                    bError1 = true;
                }
              
                // Emergency mode is reported but does not set bError1. The "unknown state" message
                // is sent only when no flag above matched and emergency mode is not set either.
                if((dbStatus & DatabaseStatus.EmergencyMode) != 0)
                {
                    String m;
                    m = m_pDb.Name + ": Database is in emergency mode state";
                    NotifyClientEvent(m, false);
                }
                else
                {
                    if(bError1 == false)
                    {
                        String m;
                        m = m_pDb.Name + ": Database is in unknown state";
                        NotifyClientEvent(m, false);
                    }
                }

                return false;
            }

            return true;
        }


        /// <summary>
        /// Reports whether the current database is a system database, and gives false when none is
        /// selected.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean IsSystemDb()
        {
            Database pDb = m_pDb;
            
            // Check currant database is system
            if (pDb == null)
                return false;
            return pDb.IsSystemObject;
        }

        /// <summary>
        /// Same disposal pattern as the derived class: its own step, then the base disposal in a
        /// finally block.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)]Boolean A_0)
        {
            // If call for destructor
            if (A_0)
            {
                try { gm(); }
                finally { base.Dispose(true); }
            }
            else
                base.Dispose(false);
        }


    }
}
