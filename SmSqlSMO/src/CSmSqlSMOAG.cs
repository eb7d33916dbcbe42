/*
 * Wraps SQL Server Management Objects (SMO) calls for Always On availability groups on the server
 * connection held by the base class. It lists groups, their replicas and their databases, adds or
 * removes a database, restores a local copy without recovery, and creates a replica. The class
 * caches SMO collections in fields, and the index-based readers depend on them, so calls come in
 * order: GetAGCount, then GetNextAG(i), then GetAGProperties or GetAGReplicaCount / GetAGDbCount,
 * then the matching per-index property call. GetAvailabiltyGroupByName also sets the current
 * group, which the add, remove and lookup methods use. Disconnect drops every cache. Boolean
 * results are marshalled as one-byte values for native callers.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using Microsoft.SqlServer.Management.Smo;

// Exception security attributes
using System.Security.Permissions;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace SmSqlSMO
{
    /// <summary>
    /// Extends the database layer with availability group operations. It inherits the server
    /// object, the connection, the login timeout field and the client notification helpers.
    /// </summary>
    public class CSmSqlSMOAG : CSmSqlSMODb
    {
        /// <summary>
        /// Filled lazily by GetAGCount or GetAvailabiltyGroupByName. IsAvailRepExist,
        /// CreateAvailRep, GetPrimaryReplicaName and GetReplicaConnProperties replace it with a
        /// fresh read. It must be non-null before groups can be read by index.
        /// </summary>
        protected AvailabilityGroupCollection   m_pAvailGroups;         // List of avail groups
        /// <summary>
        /// The current group. It is set by GetNextAG or GetAvailabiltyGroupByName, and either one
        /// clears it first, so a failed selection leaves no group selected.
        /// </summary>
        protected AvailabilityGroup             m_pAvailGroup;          // One availability group
        /// <summary>
        /// Set by GetAGReplicaCount or GetReplicaConnProperties. GetAGReplicaProperties reads it by
        /// index.
        /// </summary>
        protected AvailabilityReplicaCollection m_pAvailReplicas;       // Replicas
        /// <summary>
        /// Set by GetAGDbCount. GetAGDatabaseProperties reads it by index.
        /// </summary>
        protected AvailabilityDatabaseCollection m_pAvailDatabases;     // Databases replica
        /// <summary>
        /// Set by GetDatabaseReplicaStateCollection. IsReplicaDatabaseJoined searches it.
        /// </summary>
        protected DatabaseReplicaStateCollection m_pAvailDatabasesReplicaStates;                       // Databases replica states


        // Copy constructor
        public CSmSqlSMOAG(CSmSqlSMOAG p)
            : base()
        {
        }

        /////////////////////////////////////////////////////////////////////////////////
        // Constructor
        public CSmSqlSMOAG(Int32 dwLogInTimeout)
            : base()
        {
            // The flag stays false if an assignment throws, and the finally block then disposes
            // the base object so a half-built instance releases its resources.
            Boolean bSucceeded = false;

            try
            {
                m_pAvailGroups = null;
                m_pAvailGroup = null;
                m_pAvailReplicas = null;
                m_pAvailDatabases = null;
                m_pAvailDatabasesReplicaStates = null;
                // Only this constructor stores a login timeout. The parameterless one keeps
                // whatever value the base class set.
                m_dwSQLLogInTimeout = dwLogInTimeout;
                bSucceeded = true;
            }

            finally
            {
                if (bSucceeded == false)
                    base.Dispose(true);
            }

        }

        public CSmSqlSMOAG()
            : base()
        {
            Boolean bSucceeded = false;

            try
            {
                m_pAvailGroups = null;
                m_pAvailGroup = null;
                m_pAvailReplicas = null;
                m_pAvailDatabases = null;
                m_pAvailDatabasesReplicaStates = null;
                bSucceeded = true;
            }

            finally
            {
                if (bSucceeded == false)
                    base.Dispose(true);
            }
        }


        /////////////////////////////////////////////////////////////////////////////////
        private void gn()
        {

        }

        public Int32 GetAGCount()
        // Get number of avail groups
        {
            // The collection is read only once and reused until Disconnect. The default init
            // fields must be set before that first read so that SMO loads the listed properties
            // together with the collection.
            if(m_pAvailGroups == null)
            {
                // Set fields that should by initialized
                m_pServer.SetDefaultInitFields(typeof(AvailabilityGroup), "Name", "PrimaryReplicaServerName", "LocalReplicaRole");
                // Preloads the replica properties that GetAGReplicaProperties reads.
                m_pServer.SetDefaultInitFields(typeof(AvailabilityReplica), "Name", "BackupPriority", "Role", "FailoverMode", "AvailabilityMode");
                // Preloads the database properties that GetAGDatabaseProperties reads.
                m_pServer.SetDefaultInitFields(typeof(AvailabilityDatabase), "Name", "SynchronizationState");
			
                // Get list of availability groups
                m_pAvailGroups = m_pServer.AvailabilityGroups;
            }

            // Return number of avail groups
            return m_pAvailGroups.Count;
        }

        /// <summary>
        /// Selects the group at nIndex as the current group. It returns false if GetAGCount has not
        /// loaded the collection yet, or if the index is past the end. For example, with 3 groups
        /// and nIndex 3, the current group is cleared and the result is false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean GetNextAG(Int32 nIndex)
        // Get one of avail groups
        {
            // Check parameters
            AvailabilityGroupCollection pAvailGroups = m_pAvailGroups;
            if (pAvailGroups == null)
                return false;
            // Reset
            m_pAvailGroup = null;
            // Get group by index
            if (nIndex < pAvailGroups.Count)
            {
                m_pAvailGroup = m_pAvailGroups[nIndex];
                return true;
            }

            // Can not get configuration 
            return false;
        }

        /// <summary>
        /// Copies name, primary replica server and local role (as the enum's integer value) from
        /// the group chosen by GetNextAG or GetAvailabiltyGroupByName. It returns false and leaves
        /// the refs untouched if no group is selected.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean GetAGProperties(ref String wszAGName, ref String wszPrimaryInstName, ref Int32 ulLocalReplicRole)
        // Get properties for each avail group
        {
            // Check group collection
            if (m_pAvailGroups != null)
            {
                AvailabilityGroup pAvailGroup = m_pAvailGroup;
                if (pAvailGroup != null)
                {
                    wszAGName = pAvailGroup.Name;
                    wszPrimaryInstName = m_pAvailGroup.PrimaryReplicaServerName;
                    ulLocalReplicRole = (Int32)m_pAvailGroup.LocalReplicaRole;
                    return true;
                }
            }
            // Can not reteive information
            return false;
        }

        /// <summary>
        /// Caches the current group's replicas for GetAGReplicaProperties and returns their count.
        /// With no group selected it returns 0 and leaves m_pAvailReplicas as it was, so an older
        /// replica list can still be read afterwards.
        /// </summary>
        public Int32 GetAGReplicaCount()
        // Get number of Replicas
        {
            // Check group collection
            if (m_pAvailGroups != null)
            {
                // Get replicas
                AvailabilityGroup pAvailGroup = m_pAvailGroup;
                if (pAvailGroup != null)
                {
                    AvailabilityReplicaCollection pAvailReplicas = pAvailGroup.AvailabilityReplicas;
                    m_pAvailReplicas = pAvailReplicas;
                    if (pAvailReplicas == null)
                        return 0;
                    // Get number replicas
                    return pAvailReplicas.Count;
                }
            }
            return 0;
        }

        /// <summary>
        /// Reads one replica from the list cached by GetAGReplicaCount. Role, failover mode and
        /// availability mode are returned as the integer values of their SMO enums.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean GetAGReplicaProperties(Int32 nReplicaIndex, ref String wszReplicaInstName, ref Int32 nBackupPrioirty, 
                                     ref Int32 ulAGRole, ref Int32 nFailoverMode, ref Int32 nAvailabilityMode)
        // Get replica properties
        {
            // Check replica collection
            AvailabilityReplica pReplica;
            AvailabilityReplicaCollection pAvailReplicas = m_pAvailReplicas;
            if (pAvailReplicas == null)
                return false;
            // Get replica
            if (nReplicaIndex < pAvailReplicas.Count)
            {
                pReplica = m_pAvailReplicas[nReplicaIndex];
                if (pReplica != null)
                {
                    wszReplicaInstName = pReplica.Name;
                    nBackupPrioirty = pReplica.BackupPriority;
                    ulAGRole = (Int32)pReplica.Role;
                    nFailoverMode = (Int32)pReplica.FailoverMode;
                    nAvailabilityMode = (Int32)pReplica.AvailabilityMode;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same pattern as GetAGReplicaCount: caches the current group's databases for
        /// GetAGDatabaseProperties and returns their count, or 0 when no group is selected.
        /// </summary>
        public Int32 GetAGDbCount()
        // Get number of Databases
        {
            // Check group collection
            if (m_pAvailGroups != null)
            {
                // Get databases
                AvailabilityGroup pAvailGroup = m_pAvailGroup;
                if (pAvailGroup != null)
                {
                    AvailabilityDatabaseCollection pAvailDatabases = pAvailGroup.AvailabilityDatabases;
                    m_pAvailDatabases = pAvailDatabases;
                    if (pAvailDatabases == null)
                        return 0;
                    // Get number databases
                    return pAvailDatabases.Count;
                }
            }
            return 0;
        }

        /// <summary>
        /// Reads one database from the list cached by GetAGDbCount. The synchronization state is
        /// returned as its enum's integer value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean GetAGDatabaseProperties(Int32 nDbIndex, ref String wszDbName, ref Int32 ulAGSynchState, ref Boolean bIsJoined)
        // Get Database properties
        {
            // Check database collection
            AvailabilityDatabase pAvailDatabase;
            AvailabilityDatabaseCollection pAvailDatabases = m_pAvailDatabases;
            if (pAvailDatabases == null)
                return false;
            // Get database
            if (nDbIndex < pAvailDatabases.Count)
            {
                pAvailDatabase = m_pAvailDatabases[nDbIndex];
                if (pAvailDatabase != null)
                {
                    wszDbName = pAvailDatabase.Name;
                    ulAGSynchState = (Int32)pAvailDatabase.SynchronizationState;
                    bIsJoined = pAvailDatabase.IsJoined;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds the database to the named group, and the steps depend on this server's role in that
        /// group. On the primary it creates the availability database. On a secondary the database
        /// must already be listed in the group, and the local copy is joined with retries. It
        /// returns false for empty names, an unknown group, or a secondary where the database is
        /// not listed. Any exception is reported to the client and thrown again.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean AddDatabaseToAG(ref String wszDBName, ref String wszAGName)
        // Add Database to availability group
        {
            AvailabilityDatabase  pAGDb = null;
            AvailabilityGroup     pAGroup = null;
            String sErrMessage;


            try
            { 
                // Check pointers
                if (!String.IsNullOrEmpty(wszDBName) && !String.IsNullOrEmpty(wszAGName))
                {
                    // Get availability group by name
                    if (GetAvailabiltyGroupByName(ref wszAGName))
                    {
                        pAGDb = null;
                        // GetAvailabiltyGroupByName has just set m_pAvailGroup to the matching
                        // group, so it is non-null here.
                        pAGroup = m_pAvailGroup;
                        // Server=Primary, Add database
                        if (pAGroup.LocalReplicaRole == AvailabilityReplicaRole.Primary)
                        {
                            // Only the primary replica can create the availability database.
                            // Create sends it to the server.
                            pAGDb = new AvailabilityDatabase(pAGroup, wszDBName);
                            // Failed to create adatabase
                            if (pAGDb == null)
                                return false;

                            // Create database
                            pAGDb.Create();
                            return true;
                        }
                        else
                        {
                            // Get Ag database by name
                            if (GetAGDatabaseByName(ref wszDBName, ref pAGDb))
                            {
                                // Up to five join attempts with a 4 s wait before each, so up to
                                // about 20 s. Refresh picks up state the primary has changed. A
                                // failure is retried; the fifth one is passed on.
                                for (Int32 i = 0; i <= 4; i++)
                                {
                                    try
                                    {
                                        System.Threading.Thread.Sleep(4000);
                                        pAGDb.Refresh();
                                        pAGDb.JoinAvailablityGroup();
                                        break;
                                    }
                                    catch (Exception)
                                    {
                                        if (i == 4)
                                            throw;
                                    }
                                }
                                // Reached only after a join that did not throw, because the fifth
                                // failure is rethrown to the outer catch.
                                return true;
                            }
                        }
                    }
                }

                return false;
            }

            catch (Exception ex3)
            {
                sErrMessage = "Exception at AddDatabaseToAG() function.";
                NotifyClientEvent(sErrMessage, false);
                throw ex3;
            }


        }

        /// <summary>
        /// Removes the database from the named group. On the primary, Drop removes it from the
        /// group. On a secondary, only the local copy leaves the group. Exceptions from SMO are not
        /// caught here and reach the caller.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean RemoveDatabaseFromAG(ref String wszDBName, ref String wszAGName)
        // Remove Database from availability group
        {
            AvailabilityDatabase pAGDb = null;
            AvailabilityGroup pAGroup = null;
                // Check pointers
            if (!String.IsNullOrEmpty(wszDBName) && !String.IsNullOrEmpty(wszAGName))
            {
                // Get availability group by name
                if (GetAvailabiltyGroupByName(ref wszAGName))
                {
                    pAGDb = null;
                    // Get AG database by name
                    if (GetAGDatabaseByName(ref wszDBName, ref pAGDb))
                    {
                        if (m_pAvailGroup.LocalReplicaRole == AvailabilityReplicaRole.Primary)
                        {
                            pAGDb.Drop();
                            return true;
                        }
                        else
                        {
                            pAGDb.LeaveAvailabilityGroup();
                            return true;
                        }
                    }
                }

                return false;
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean GetDatabaseReplicaStateCollection(ref String wszAGName)
        // Get certain availability group
        {
            DatabaseReplicaState pState;

            // Get availability group by name
            if (GetAvailabiltyGroupByName(ref wszAGName))
            {
                // Cached for IsReplicaDatabaseJoined, which searches this collection rather than
                // reading the server again.
                m_pAvailDatabasesReplicaStates = m_pAvailGroup.DatabaseReplicaStates;

                // Iterate through the databases on each availability database
                for(Int32 i = 0; i < m_pAvailDatabasesReplicaStates.Count; i++)
                {
                    pState = m_pAvailDatabasesReplicaStates[i];
                    // Read the replica and database states
                    string abc = pState.AvailabilityReplicaServerName;
                    string abd = pState.AvailabilityDatabaseName;
                    bool abe = pState.IsJoined;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up the state for the given replica server and database, comparing both names
        /// without regard to case. It searches the collection cached by the last
        /// GetDatabaseReplicaStateCollection call. The first match decides the result; no match, or
        /// no cache, gives false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean IsReplicaDatabaseJoined(ref String wszAGName, ref String wszDbName, ref String wszReplicaSever)
        // Is database replica joined to availability group
        {
            // Check collection state
            if (m_pAvailDatabasesReplicaStates == null)
                return false;
            
            // Iterate throw replica collection
            for(Int32 i = 0; i < m_pAvailDatabasesReplicaStates.Count; i++)
            {
                DatabaseReplicaState pState = m_pAvailDatabasesReplicaStates[i];
                if (String.Compare(pState.AvailabilityReplicaServerName, wszReplicaSever, true) == 0)
                {
                    if (String.Compare(pState.AvailabilityDatabaseName, wszDbName, true) == 0)
                    {
                        return pState.IsJoined;
                    }
                }
            }
            
            return false;
        }

        /// <summary>
        /// Restores a backup from the given device into wszDbName. For a full backup (bLogBackup
        /// false), each logical file name pFiles[i] is moved to the physical path pFilePaths[i], so
        /// pFilePaths needs at least as many entries as pFiles, and bReplace controls overwriting
        /// an existing database. For a log backup, files and bReplace are ignored.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean RestoreLocalDatabase(ref String wszDbName, ref String wszBkFile, ref BackupDeviceItem pBackupDevice, 
                                                 ref ArrayList pFiles, ref ArrayList pFilePaths, 
                                                 [MarshalAs(UnmanagedType.U1)] Boolean bReplace,
                                                 [MarshalAs(UnmanagedType.U1)] Boolean bLogBackup)
        // Restore local database
        {
            if (pBackupDevice == null)
                return false;

            // Get restore objects
            Restore rest = new Restore();
            rest.Database = wszDbName;
            rest.Devices.Add(pBackupDevice);
            
            if (!bLogBackup)
            {
                // Relocate files
                for (Int32 i = 0; i < pFiles.Count; i++)
                {
                    rest.RelocateFiles.Add(new RelocateFile((String)(pFiles[i]), (String)(pFilePaths[i])));
                }

                rest.ReplaceDatabase = bReplace;
            }
            
            // Restoring with NORECOVERY leaves the database in the restoring state, so more log
            // backups can be restored on top of it.
            rest.NoRecovery = true;
            rest.SqlRestore(m_pServer);
            // Takes the caller's device back out of the restore object after the restore has run.
            rest.Devices.Remove(pBackupDevice);

            return true;
        }

        /// <summary>
        /// Reloads the server's group list into the cache without setting default init fields, then
        /// checks whether a group with this name exists.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean IsAvailRepExist(ref String wszAGName)
        // Check availability group exist
        {
            // Check pointers
            if (m_pServer == null)
                return false;

            if (wszAGName == null)
                return false;

            // Get availability groups
            AvailabilityGroupCollection pAvailGroups = m_pServer.AvailabilityGroups;
            m_pAvailGroups = pAvailGroups;

            // Check exist
            return pAvailGroups.Contains(wszAGName);
        }

        /// <summary>
        /// Creates a replica on server wszReplicaSvr in the named group. Each flag picks one of two
        /// SMO settings: bFailMode gives automatic or manual failover, bSyncRep gives synchronous
        /// or asynchronous commit, and bReadableSecondary allows all or no connections on a
        /// secondary. Failures are reported to the client and give false instead of an exception.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean CreateAvailRep(ref String wszAGName, ref String wszQry, ref String wszMachine, ref String wszReplicaSvr, 
                                    ref String port, [MarshalAs(UnmanagedType.U1)] Boolean bSyncRep,
                                    [MarshalAs(UnmanagedType.U1)] Boolean bFailMode,
                                    [MarshalAs(UnmanagedType.U1)] Boolean bReadableSecondary)
        // Create availability replica
        {
            try
            {
                AvailabilityGroupCollection pAvailGroups = m_pServer.AvailabilityGroups;
                m_pAvailGroups = pAvailGroups;

                AvailabilityReplica newReplica = new AvailabilityReplica(pAvailGroups[wszAGName], wszReplicaSvr);

                // Set different properties for newReplica:
                // Set endpoint url
                String endPointUrl = "TCP://" + wszMachine + "." + IPGlobalProperties.GetIPGlobalProperties().DomainName + ":" + port;
                newReplica.EndpointUrl = endPointUrl;

                // Set failover mode
                if (bFailMode)
                    newReplica.FailoverMode = AvailabilityReplicaFailoverMode.Automatic;
                else
                    newReplica.FailoverMode = AvailabilityReplicaFailoverMode.Manual;

                // Set availability mode
                if (bSyncRep)
                    newReplica.AvailabilityMode = AvailabilityReplicaAvailabilityMode.SynchronousCommit;
                else
                    newReplica.AvailabilityMode = AvailabilityReplicaAvailabilityMode.AsynchronousCommit;

                
                // Set connection mode in secondary role
                if(bReadableSecondary)
                    newReplica.ConnectionModeInSecondaryRole = AvailabilityReplicaConnectionModeInSecondaryRole.AllowAllConnections;
                else
                    newReplica.ConnectionModeInSecondaryRole = AvailabilityReplicaConnectionModeInSecondaryRole.AllowNoConnections;

                
                // Create actual replica
                newReplica.Initialize();
                // Initialize and Create send the new replica to the server with the properties set
                // above.
                newReplica.Create();

                return true;

            }
            catch (SqlException e)
            {
                SqlErrorCollection errs = e.Errors;
                int nError = e.ErrorCode;

                // The message combines the full exception text with its error code for the client
                // notification.
                String wszErrorDescr = e.ToString() + ", Error Code: " + nError.ToString();
                NotifyClientEvent(wszErrorDescr, false);
            }
            catch (SmoException s)
            {
                DisplayErrorMessage(s);
            }
            catch (Exception w)
            {
                DisplayErrorMessage(w);
            }
            // Creation failed            
            return false;
        }

        /// <summary>
        /// Reads the TCP port of the database mirroring endpoint, taking only the first row, and
        /// returns it as a string. It returns false when the server has no such endpoint.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean GetDbMirroringPort(ref String port)
        // Get database mirroring port
        {
            // General query for port
            String wszQry = "SELECT port FROM sys.tcp_endpoints WHERE type_desc = 'DATABASE_MIRRORING'";
            var rdr = m_pServer.ConnectionContext.ExecuteReader(wszQry);
            if (!rdr.HasRows)
            {
                rdr.Close();
                return false;
            }
            
            // Get port
            rdr.Read();
            int portnum = rdr.GetInt32(0);
            // Return port
            port = portnum.ToString();

            rdr.Close();
            return true;
        }

        /// <summary>
        /// Reloads the group list, then returns the server name of the named group's primary
        /// replica, or false if the group does not exist.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean GetPrimaryReplicaName(ref String wszAGName, ref String wszPrimReplica)
        // Get primary replica
        {
            // Get availability groups
            AvailabilityGroupCollection pAvailGroups = m_pServer.AvailabilityGroups;
            m_pAvailGroups = pAvailGroups;

            // Check exist
            if (!pAvailGroups.Contains(wszAGName))
                return false;

            AvailabilityGroup pAg = m_pAvailGroups[wszAGName];
            wszPrimReplica = pAg.PrimaryReplicaServerName;
            return true;
        }

        /// <summary>
        /// Selects the named group as the current group, then reports whether it lists the
        /// database. The SMO collection indexer gives null for a name it does not contain.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean IsAGDatabase(ref String wszDBName, ref String wszAgName)
        // Check database availability group
        {
            // Check strings
            if (!String.IsNullOrEmpty(wszDBName) && !String.IsNullOrEmpty(wszAgName))
            {
                 // Get availability group
                if (!GetAvailabiltyGroupByName(ref wszAgName))
                    return false;

                // Check avail database
                return m_pAvailGroup.AvailabilityDatabases[wszDBName] != null;
            }

            return false;
        }
        
        /// <summary>
        /// Makes the named group current. If the current group already has this name (ignoring
        /// case), it is kept without reading the server again, so its loaded properties may be
        /// older. Otherwise the collection is loaded if needed and the group is looked up, and a
        /// name that is not found leaves no group selected.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean GetAvailabiltyGroupByName(ref String wszAGName)
        // Get certain availability group by name
        {
            // Check param
            if (String.IsNullOrEmpty(wszAGName))
                return false;

            // Check exist
            AvailabilityGroup pAGroup= m_pAvailGroup;
            if (pAGroup != null)
            {
                if (String.Compare(wszAGName, pAGroup.Name, true) == 0)
                return true;
            }

            // Get the list of AvailabilityGroups
            if (m_pAvailGroups == null)
            {
                // Set fields that should by initialized
                m_pServer.SetDefaultInitFields(typeof(AvailabilityGroup), "Name", "PrimaryReplicaServerName", "LocalReplicaRole");
                m_pServer.SetDefaultInitFields(typeof(AvailabilityReplica), "Name", "BackupPriority", "Role", "FailoverMode", "AvailabilityMode");
                m_pServer.SetDefaultInitFields(typeof(AvailabilityDatabase), "Name", "SynchronizationState");
               
                // Get list of Availability groups
                m_pAvailGroups = m_pServer.AvailabilityGroups;
            }

            // Get Avail group by name (re-get)
            m_pAvailGroup = null;
            // A name that is not in the collection gives null here, and that null makes the method
            // return false.
            pAGroup = m_pAvailGroups[wszAGName];
            m_pAvailGroup = pAGroup;
            
            // return required group
            return pAGroup != null;
        }

        /// <summary>
        /// Looks up the database in the current group and returns it through pAGDb. It returns
        /// false without touching pAGDb when the name is empty or no group is selected.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean GetAGDatabaseByName(ref String wszDBName, ref AvailabilityDatabase pAGDb)
        // Get certain database witin availability group by availability group and database name
        {
            // Check availability group is exist
            if (!String.IsNullOrEmpty(wszDBName) && m_pAvailGroup != null)
            {
                pAGDb = null;
                AvailabilityDatabase pAGroupDb = m_pAvailGroup.AvailabilityDatabases[wszDBName];
                pAGDb = pAGroupDb;
                return (pAGroupDb != null);
            }
            return false;
        }

        /// <summary>
        /// Reloads the group list and the named group's replicas, which caches both. It sets
        /// nReplicaCnt to the replica count. The other two counts are added to the values the
        /// caller passes in rather than set. For example, with 3 replicas of which 2 use automatic
        /// failover and 2 use synchronous commit, inputs of 0 become 3, 2 and 2.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean GetReplicaConnProperties(ref String wszAGName, ref Int32 nReplicaCnt, 
                                                ref Int32 nFailModeCnt, ref Int32 nSyncRepCnt)
        // Get avaialability group replica count and properties
        {
            if (String.IsNullOrEmpty(wszAGName))
                return false;

            // Get availability group
            AvailabilityGroupCollection pAvailGroups = m_pServer.AvailabilityGroups;
            m_pAvailGroups = pAvailGroups;
            if (!pAvailGroups.Contains(wszAGName))
                return false;
            // Get avaialbility replicas
            AvailabilityReplicaCollection pReplicas = m_pAvailGroups[wszAGName].AvailabilityReplicas;
            m_pAvailReplicas = pReplicas;

            // Get Replicas count
            Int32 nCount = pReplicas.Count;
            nReplicaCnt = nCount;

            // iterate throw replicas
            for (Int32 i = 0; i < nReplicaCnt; i++ )
            {
                AvailabilityReplica pAv = m_pAvailReplicas[i];
                if (pAv.FailoverMode == AvailabilityReplicaFailoverMode.Automatic)
                    nFailModeCnt += 1;

                if (pAv.AvailabilityMode == AvailabilityReplicaAvailabilityMode.SynchronousCommit)
                    nSyncRepCnt += 1;

            }

            // Teminate
            return true;
        }

        /// <summary>
        /// Closes the SMO connection. The cached database and availability group objects belong to
        /// it, so they are dropped; the next connect reads them again.
        /// </summary>
        public void Disconnect()
        {
            m_pAvailGroups = null;
            m_pAvailGroup = null;
            m_pAvailReplicas = null;
            m_pAvailDatabases = null;
            m_pAvailDatabasesReplicaStates = null;
            m_pDbs = null;
            m_pDb = null;

            if (m_pConn != null)
                m_pConn.Disconnect();
        }

        /// <summary>
        /// Disposal with true runs the class's own step in a try block, and the finally makes sure
        /// the base disposal runs even if that step throws. Disposal with false goes straight to
        /// the base class.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)]Boolean A_0)
        {
            // If call for destructor
            if (A_0)
            {
                try { gn(); }
                finally { base.Dispose(true); }
            }
            else
                base.Dispose(false);
        }

    }

}
