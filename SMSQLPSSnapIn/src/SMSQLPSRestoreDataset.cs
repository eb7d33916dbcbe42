/*
 * Loads the backup catalog for a restore on demand and tracks the outcome of a search.
 * SmSqlRestoreDataset stores a cloned search cursor with an existence flag and an index.
 * SmSqlRestoreDatabase groups one database's restore settings with the chosen backup.
 * SmSqlRestoreDataLoader calls the restore and admin services to fill the nested instance,
 * database and filegroup catalog in place. The loaders go from coarse to fine:
 * LoadRestorableBackups fetches the instance list once, LoadInstanceBackups fills one instance's
 * databases, and LoadDatabaseBackups fills one database, each skipping work already done. Service
 * faults go to SmSqlErrorPs.WriteException with the owning cmdlet rather than being rethrown here.
 */
using System;
using System.Reflection;                                    // for Assembly related objects do dynamic loading of classes
using System.Collections;                                   // for IEnumerable
using System.Collections.Generic;                           // for List
using System.Management.Automation;                         // for PSSnapIn, CmdletAttribute, etc.
using System.Management.Automation.Runspaces;
using System.ServiceModel;                                  // for FaultException definition
using System.Security.Principal;

using SMFW;
using SMHelper;

using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;


namespace SMSQLPSSnapIn
{
    /// <summary>
    /// Pairs a search cursor with an existence flag and a list index; the flag starts false and the
    /// index starts at -1 until a caller sets them.
    /// </summary>
    public class SmSqlRestoreDataset
    {
        public SmSqlRestoreDatasetCursor cursor;
        public bool bDatasetExist;
        public Int32 lstDataSetIndex;

        public SmSqlRestoreDataset(SmSqlRestoreDatasetCursor cursor)
        {
            // Keeps the object returned by cursor.Clone(), not the caller's reference; a null
            // cursor throws NullReferenceException here.
            this.cursor = (SmSqlRestoreDatasetCursor)cursor.Clone();
            this.bDatasetExist = false;
            this.lstDataSetIndex = -1;
        }

        public SmSqlRestoreDataset()
        {
            // The parameterless form starts from a new cursor;
            // SmSqlFindRestoreDataset.GetBackupFound returns one of these when nothing was found.
            this.cursor = new SmSqlRestoreDatasetCursor();
            this.bDatasetExist = false;
            this.lstDataSetIndex = -1;
        }


        public void SetDatasetExist(bool value)
        {
            this.bDatasetExist = value;
        }

        public void SetDatasetIndex(Int32 value)
        {
            this.lstDataSetIndex = value;
        }

        /// <summary>
        /// Found state is read from the cursor, not from bDatasetExist; the two are set
        /// independently.
        /// </summary>
        public bool IsFound()
        {
            return cursor.IsFound();
        }
    }

    public class SmSqlRestoreDatabase
    {
        public string strDBName;
        public string strSqlSrvInstance;
        public Int32 nLogBkCount;
        public string strPointInTime;
        public string strNewDbName;
        public string strNewSqlSrvInstance;
        public SmSqlRestoreDataset backupToRestore;
        public string strMarkName;
        public string strMarkTime;
        /// <summary>
        /// Starts true, so a request built with the empty constructor keeps this setting unless a
        /// caller clears it.
        /// </summary>
        public bool bRecoverDb = true ;

        public SmSqlRestoreDatabase()
        {
        }
    }

    public class SmSqlRestoreDataLoader
    {
        /// <summary>
        /// Receives every verbose line and error record this loader writes; m_apicontext is passed
        /// along unchanged to SmSqlErrorPs.WriteException.
        /// </summary>
        public Cmdlet  m_cmd;
        public bool    m_apicontext;
        public SMSQLPSAgent  m_agent;

        /// <summary>
        /// When false, both LoadDatabaseBackups overloads return without loading,
        /// FindVdiskDatabaseBackup reports every entry as a match, and LoadRestorableBackups passes
        /// false to GetRestoreDataSets.
        /// </summary>
        public bool    m_bEnableOnDemandExpand = true;

        public SmSqlRestoreDataLoader(Cmdlet cmd, bool apicontext, SMSQLPSAgent agent)
        {
            m_cmd = cmd;
            m_apicontext = apicontext;
            m_agent = agent;
        }

        /// <summary>
        /// Builds a key for failure messages from find's host, SQL instance and snap info
        /// directory, each added with a leading '-' only when non-empty, then the archive flag.
        /// Example: host "H", empty instance, directory "D", archive false gives "-H-D-False".
        /// </summary>
        public static string BuildRestoreDatasetName(SmSqlFindRestoreDataset find, string strSqlSrvInstance)
        {
            string strRestoreDatasetName = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(find.strHost))
                {
                    strRestoreDatasetName += "-" + find.strHost;
                }
                if (!string.IsNullOrEmpty(find.strSqlSrvInstance))
                {
                    strRestoreDatasetName += "-" + find.strSqlSrvInstance;
                }
                if (!string.IsNullOrEmpty(find.strSnapInfoDirectory))
                {
                    strRestoreDatasetName += "-" + find.strSnapInfoDirectory;
                }
                strRestoreDatasetName += "-" + find.bArchiveOnly.ToString();
            }
            catch
            {
            }

            return strRestoreDatasetName;
        }

        /// <summary>
        /// Same key built from separate values; with all three strings empty and the flag true, the
        /// result is just "-True".
        /// </summary>
        public static string BuildRestoreDatasetName(
            string strFindHost,
            string strFindSqlSvrInstance,
            string strFindSnapInfoDirectory,
            bool bFindArchiveOnly)
        {
            string strRestoreDatasetName = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(strFindHost))
                {
                    strRestoreDatasetName += "-" + strFindHost;
                }
                if (!string.IsNullOrEmpty(strFindSqlSvrInstance))
                {
                    strRestoreDatasetName += "-" + strFindSqlSvrInstance;
                }
                if (!string.IsNullOrEmpty(strFindSnapInfoDirectory))
                {
                    strRestoreDatasetName += "-" + strFindSnapInfoDirectory;
                }
                strRestoreDatasetName += "-" + bFindArchiveOnly.ToString();
            }
            catch
            {
            }

            return strRestoreDatasetName;
        }

        /// <summary>
        /// Fills the backup details of one database entry, chosen by instance and database index,
        /// inside pDataset. The string parameters feed the log text and an SmSqlSrvName object, not
        /// the lookup.
        /// </summary>
        public void LoadDatabaseBackups(ref SmSqlDataSetInstances pDataset, ulong nInstanceIndex, ulong nDbIndex, 
            string   ServerInstance, string Database, string Server)
        {
            string strMsg = string.Empty;

            try
            {
                if (false == this.m_bEnableOnDemandExpand)
                {
                    return;
                }

                // 
                // smsql.cs obj does not retain internal state of datasets as whole,
                //   instead it exposes the datasets via nested references in hte structure with flags for loaded/not loaded.
                //   the smsql api does return lists through some of it;s calls.  so need to use set to fill values
                // 
                if (pDataset.pDBsSet[nInstanceIndex].pDbSet[nDbIndex].cFGs > 0)
                {
                    // Reaching here means cFGs is non-zero, which this loader treats as already
                    // loaded, so it logs and skips the service call.
                    m_cmd.WriteVerbose(string.Format("Found previously loaded database rdset:{0} db:{1} with vfilegroups:{2} with server:{3} via vdisk:{4}",
                        nInstanceIndex,
                        nDbIndex,
                        pDataset.pDBsSet[nInstanceIndex].pDbSet[nDbIndex].cFGs,
                        pDataset.pDBsSet[nInstanceIndex].wszServer,
                        pDataset.pDBsSet[nInstanceIndex].bByVdisk
                        ));
                    return;
                }

                SmSqlSrvName srvName = new SmSqlSrvName(ServerInstance);
                srvName.GetHostRoot();

                // dsHost starts as the catalog's host and autoShareName as null; the helper may
                // replace either for this instance before both go to the service.
                string dsHost = pDataset.wszHost;
                string autoShareName = null;
                SmSqlPSDenaliHelper.GetHostNamesBySmSqlDataSetInstances(pDataset, (int)nInstanceIndex, ref dsHost, ref autoShareName );

                // The database element is passed by ref, so the service works on the entry inside
                // the shared catalog instead of returning a separate object.
                m_agent.m_PSPrvdr.restore.GetOneDbDataSets(
                    pDataset.pDBsSet[nInstanceIndex].wszServer,
                    pDataset.pDBsSet[nInstanceIndex].bByVdisk,
                    dsHost,
                    ref pDataset.pDBsSet[nInstanceIndex].pDbSet[nDbIndex],
                    false,
                    autoShareName,
                    false );

                m_cmd.WriteVerbose(string.Format("Loaded database backups {0} in rstDataset:{1} database:{2} server:{3} instServer:{4}",
                        ServerInstance + "-" + Database, nInstanceIndex, nDbIndex, Server, pDataset.pDBsSet[nInstanceIndex].wszServer));
            }
            catch (FaultException<SmException> e)
            {
                // Both handlers build the same message from the server, the two indices and the
                // vdisk flag, for example "2-0-True" for instance 2, database 0 over vdisk.
                strMsg = String.Format("Failed to retrieve one databases list of backups '{0}-{1}' from SnapManger for SQL Server.",
                    pDataset.pDBsSet[nInstanceIndex].wszServer,
                    nInstanceIndex.ToString() + "-" + nDbIndex.ToString() + "-" + pDataset.pDBsSet[nInstanceIndex].bByVdisk.ToString());

                SmSqlErrorPs.WriteException(m_cmd, e, strMsg, ErrorCategory.ObjectNotFound, strMsg, m_apicontext);
            }
            catch (Exception e)
            {
                strMsg = String.Format("Failed to retrieve one databases list of backups '{0}-{1}' from SnapManger for SQL Server.",
                    pDataset.pDBsSet[nInstanceIndex].wszServer,
                    nInstanceIndex.ToString() + "-" + nDbIndex.ToString() + "-" + pDataset.pDBsSet[nInstanceIndex].bByVdisk.ToString());

                SmSqlErrorPs.WriteException(m_cmd, e, strMsg, ErrorCategory.ObjectNotFound, strMsg, m_apicontext);
            }

            return;
        }

        /// <summary>
        /// Checks whether a vdisk backup entry lists the requested instance and database. The entry
        /// holds two parallel arrays, and index i of each describes one item. Returns true on the
        /// first item whose instance equals ServerInstance and, when Database is non-empty, whose
        /// database equals Database, both ignoring case. Example: instances ["A","B"] and databases
        /// ["x","y"] with ServerInstance "b" and Database "Y" match item 1.
        /// </summary>
        public bool FindVdiskDatabaseBackup(SmSqlDataSetInstances pDataset, ulong nInstanceIndex, ulong nDbIndex, string ServerInstance, string Database)
        {
            string strMsg = string.Empty;

            try
            {
                if (false == this.m_bEnableOnDemandExpand)
                {
                    // With on-demand expansion off nothing is loaded to check, so every entry
                    // counts as a match.
                    return true;
                }
                // Only vdisk entries with no single database name belong here; anything else is
                // thrown as an error, caught below, reported, and gives false.
                if (!string.IsNullOrEmpty(pDataset.pDBsSet[nInstanceIndex].pDbSet[nDbIndex].wszDbName) ||
                    false == pDataset.pDBsSet[nInstanceIndex].bByVdisk)
                {
                    throw new Exception("Invalid call to search non-vdisk backups with vdisk code");
                }

                SmSqlDataSetDatabase pDb = pDataset.pDBsSet[nInstanceIndex].pDbSet[nDbIndex];
                // An empty instance list or database list means there is nothing to match, so the
                // result is false without an error record.
                if (SmSqlHelper.IsArrayEmpty(pDb.ppwszvInstance) ||
                    SmSqlHelper.IsArrayEmpty(pDb.ppwszvDbName))
                {
                    m_cmd.WriteVerbose("Empty list of database or instance names in backup loaded for restore");
                    return false;
                }

                // Both arrays are read with the same index, so unequal lengths are raised as an
                // error before the loop can read past the shorter one.
                if (pDb.ppwszvDbName.Length != pDb.ppwszvInstance.Length)
                {
                    strMsg = string.Format("Searching backups for restore found mismatch instance and database counts, ins:{0} db:{1}",
                        pDb.ppwszvInstance.Length,
                        pDb.ppwszvDbName.Length);
                    throw new Exception(strMsg);
                }

                for (int nIns = 0; nIns < pDb.ppwszvInstance.Length; nIns++)
                {
                    if (0 != string.Compare(ServerInstance, pDb.ppwszvInstance[nIns], true))
                    {
                        continue;
                    }
                    // An empty Database matches any database on the matching instance.
                    if (
                        !string.IsNullOrEmpty(Database) &&
                        0 != string.Compare(Database, pDb.ppwszvDbName[nIns], true)
                        )
                    {
                        continue;
                    }
                    m_cmd.WriteVerbose(string.Format("Found {0} in rdSet:{1} database:{2} vdisk backup Item:{3}",
                        ServerInstance + "-" + Database, nInstanceIndex, nDbIndex, nIns));
                    return true;
                }
            }
            catch (Exception e)
            {
                // Every failure in the try block, including the deliberate throws, is reported
                // here and then falls through to return false.
                strMsg = e.Message;
                SmSqlErrorPs.WriteException(m_cmd, e, strMsg, ErrorCategory.ObjectNotFound, strMsg, m_apicontext);
            }

            return false;
        }

        /// <summary>
        /// Fetches the top-level instance list for find's host, snap info directory and archive
        /// flag. find.datasetsLoaded makes this happen once per find object. The out argument
        /// replaces pRestoreDatasets, so callers must pass the same variable they index later.
        /// </summary>
        public void LoadRestorableBackups(ref SmSqlRestoreDatasetCursor cursor, ref SmSqlFindRestoreDataset find, ref SmSqlDataSetInstances pRestoreDatasets)
        {
            string strMsg = string.Empty;

            if (false == find.datasetsLoaded)
            {
                try
                {
                    // WriteObject puts this notice into the cmdlet's output pipeline, not the
                    // verbose stream.
                    m_cmd.WriteObject("Retrieving backup list from SnapManager server. Please wait...");
                    m_agent.m_PSPrvdr.restore.GetRestoreDataSets(out pRestoreDatasets, find.strHost, find.strSnapInfoDirectory, find.bArchiveOnly, this.m_bEnableOnDemandExpand, true);
                }
                catch (FaultException<SmException> e)
                {
                    // On a service fault datasetsLoaded stays false, so the next call tries again;
                    // exception types other than FaultException are not caught here.
                    SmSqlErrorPs.WriteException(m_cmd, e, "Failed to retrieve the backup dataset information from for the specified input parameters.", ErrorCategory.ObjectNotFound, "Failed to retrieve the backup dataset information for restore.", m_apicontext);
                    return;
                }

                find.datasetsLoaded = true;

                // The count and host are logged only for a non-null result.
                if ( null != pRestoreDatasets)
                {
                    m_cmd.WriteVerbose(string.Format("{0}Loaded total instance backup sets:{1} with host:{2}",
                        SMSQLPSKeyStrings.TINDENT2, pRestoreDatasets.cInstances, pRestoreDatasets.wszHost));
                }
            }
            
        }

        /// <summary>
        /// Fills the database list of the instance at cursor.rdsetIdx unless bLoadAttempted is
        /// already set. pRestoreDatasets must already be loaded; a null catalog throws before the
        /// try and reaches the caller.
        /// </summary>
        public void LoadInstanceBackups(ref SmSqlRestoreDatasetCursor cursor, ref  SmSqlFindRestoreDataset find, ref SmSqlDataSetInstances pRestoreDatasets)
        {
            string strMsg = string.Empty;

            if ( true == pRestoreDatasets.pDBsSet[cursor.rdsetIdx].bLoadAttempted)
            {
                return;
            }

            try
            {
                // Only an instance with no database entries is fetched; the element is passed by
                // ref so the admin service works on it inside the shared catalog.
                if (SmSqlHelper.IsArrayEmpty(pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet))
                {
                    // 
                    // smsql.cs obj does not retain internal state of datasets as whole,
                    //   instead it exposes the datasets via nested references in hte structure with flags for loaded/not loaded.
                    //   the smsql api does return lists through some of it;s calls.  so need to use set to fill values
                    //   
                    m_agent.m_PSPrvdr.admin.GetOneInstanceDataSets(
                        pRestoreDatasets.pDBsSet[cursor.rdsetIdx].wszServer,
                        find.strHost,
                        ref pRestoreDatasets.pDBsSet[cursor.rdsetIdx],
                        find.strSnapInfoDirectory);
                }
            }
            catch (FaultException<SmException> e)
            {
                // The key built from find names the failed dataset; exceptions other than service
                // faults are not caught and reach the caller.
                strMsg = String.Format("Failed to retrieve the backup dataset '{0}' attributes from SnapManger for SQL Server.",
                    BuildRestoreDatasetName(find, pRestoreDatasets.pDBsSet[cursor.rdsetIdx].wszServer));

                SmSqlErrorPs.WriteException(m_cmd, e, strMsg, ErrorCategory.ObjectNotFound, strMsg, m_apicontext);
                return;
            }
        }

        /// <summary>
        /// Like the overload above, this passes the resolved host strDsHost to the service.
        /// pDatabase is assigned only after a fresh load, not on the early returns.
        /// </summary>
        public void LoadDatabaseBackups(ref SmSqlRestoreDatasetCursor cursor, ref SmSqlFindRestoreDataset find, ref SmSqlDataSetInstances pRestoreDatasets, ref SmSqlDataSetDatabase pDatabase)
        {
            string strMsg = string.Empty;

            try
            {
                if (false == this.m_bEnableOnDemandExpand)
                {
                    return;
                }

                //
                // smsql.cs obj does not retain internal state of datasets as whole,
                //   instead it exposes the datasets via nested references in hte structure with flags for loaded/not loaded.
                //   the smsql api does return lists through some of it;s calls.  so need to use set to fill values
                //
                if (pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet[cursor.dbIdx].cFGs > 0)
                {
                    // Uses the same skip rule as the index-based overload: a non-zero cFGs counts
                    // as loaded.
                    m_cmd.WriteVerbose(string.Format("   Found previously loaded database backup, rdset:{0} db:{1} with vfilegroups:{2} with server:{3} via vdisk:{4}",
                        cursor.rdsetIdx,
                        cursor.dbIdx,
                        pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet[cursor.dbIdx].cFGs,
                        pRestoreDatasets.pDBsSet[cursor.rdsetIdx].wszServer,
                        pRestoreDatasets.pDBsSet[cursor.rdsetIdx].bByVdisk
                        ));
                    return;
                }

                    string strDsHost = pRestoreDatasets.wszHost;
                    string strAutoShareName = null;
                    // cursor.rdsetIdx selects the instance whose host and auto share name the
                    // helper resolves.
                    SmSqlPSDenaliHelper.GetHostNamesBySmSqlDataSetInstances(pRestoreDatasets, cursor.rdsetIdx, ref strDsHost, ref strAutoShareName);

                    m_agent.m_PSPrvdr.restore.GetOneDbDataSets(
	                    pRestoreDatasets.pDBsSet[cursor.rdsetIdx].wszServer,
	                    pRestoreDatasets.pDBsSet[cursor.rdsetIdx].bByVdisk,
	                    strDsHost,
	                    ref pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet[cursor.dbIdx],
	                    false,
                        strAutoShareName,
                        false);


                        // The entry is read back from the catalog after the call, so the caller
                        // gets it as the service left it.
                        pDatabase = pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet[cursor.dbIdx];
            }
            catch (FaultException<SmException> e)
            {
                // The second format slot gets an empty string, so the quoted name ends in '-'
                // after the dataset key.
                strMsg = String.Format("Failed to retrieve the one database dataset '{0}-{1}' attributes from SnapManger for SQL Server.",
                    BuildRestoreDatasetName(find, pRestoreDatasets.pDBsSet[cursor.rdsetIdx].wszServer),
                    string.Empty);

                SmSqlErrorPs.WriteException(m_cmd, e, strMsg, ErrorCategory.ObjectNotFound, strMsg, m_apicontext);
                return;
            }
        }
    } // END   public class SmSqlRestoreDataLoader
}
