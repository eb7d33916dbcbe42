/*
 * Implements the "get-backup" cmdlet, which lists the SnapManager for SQL Server backups of one
 * SQL Server instance and, when a database is given, of that database only. ProcessRecord connects
 * an SMSQLPSAgent, decides whether the instance is on another host than the server, and reads the
 * on-demand expansion setting. EnumerateSnapshots then loads the restore dataset tree into
 * m_pDataset and walks instances, databases, filegroups and backup sets. For each match it calls
 * DisplayRecord, which fills in database data on demand, builds the backup name, works out the
 * restorable transaction logs and writes an SmSQLBackup object. The counters nBackups and bkups
 * are shared across these calls; EndProcessing reports the total and warns when it is zero.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using GaldaLor.SnapManager.SMSQLServices;
using System.ServiceModel;
using SMSQLClientCommon;
using System.Xml.Serialization;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using SMHelper;

namespace SMSQLPSSnapIn
{
    /// <summary>
    /// Cmdlet whose parameters are all stored in a SMSQLPSLstBkupData instance, so the property
    /// accessors below read and write that object's fields.
    /// </summary>
    [Cmdlet("get", "backup", SupportsShouldProcess = true)]    
    public class SMSQLPSBkupLst: Cmdlet, IDisposable
    {
        /// <summary>
        /// Backing store for every cmdlet parameter except apicontext; SetDefaultsIfRequired is
        /// applied to it at the start of ProcessRecord.
        /// </summary>
        private SMSQLPSLstBkupData PSLstBkup = new SMSQLPSLstBkupData();
        /// <summary>
        /// Created anew in each ProcessRecord call; its m_PSPrvdr restore and admin providers serve
        /// every dataset query in this class, and Dispose sets it to null.
        /// </summary>
        public SMSQLPSAgent agent;
        /// <summary>
        /// Root of the restore dataset tree, indexed as
        /// pDBsSet[instance].pDbSet[database].pFGSet[filegroup].pFullSet[backup set].
        /// LoadRestorableBackups replaces it wholesale, and the load calls later fill in its parts
        /// by reference.
        /// </summary>
        private SmSqlDataSetInstances m_pDataset = new SmSqlDataSetInstances();
        /// <summary>
        /// Counts every backup set DisplayRecord processes, duplicates included, so it can be
        /// larger than the number of objects written to the pipeline.
        /// </summary>
        public int nBackups = 0;
        /// <summary>
        /// Only nLogBkCount and bPointInTime are read from it, in GetByVDiskLogBackupStartIndex;
        /// this file never assigns them, so they keep whatever the SmSqlRestoreDbIn constructor
        /// sets.
        /// </summary>
        public SmSqlRestoreDbIn m_pRestoreIn = new SmSqlRestoreDbIn();
        /// <summary>
        /// True means results are filtered to the Database parameter; GetSetInputData clears it
        /// when Database is null or empty, and then all databases of the instance are listed.
        /// </summary>
        public Boolean b_DBSnapShots = true;
        /// <summary>
        /// Every backup already written, used by IsDuplicate to keep the same name, database and
        /// instance from being written twice.
        /// </summary>
        private List<SmSQLBackup> bkups = new List<SmSQLBackup>();
        /// <summary>
        /// When false, the dataset is assumed to be fully loaded already, so LoadDatabaseBackups
        /// does nothing and FindVdiskDatabaseBackup accepts every database.
        /// </summary>
        public bool m_bEnableOnDemandExpand = false;
        /// <summary>
        /// Set in ProcessRecord when the host part of ServerInstance differs from the host part of
        /// Server; it selects the remote form of GetOneDbDataSets.
        /// </summary>
        public bool m_bRemoteSvr = false;

        #region parameters

        /// <summary>
        /// Host that the agent connects and authenticates to; its text before the first backslash
        /// is compared with the instance host to detect a remote instance.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("svr")]
        public string Server
        {
            get { return PSLstBkup.m_strServername; }
            set { PSLstBkup.m_strServername = value;}
        }

        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("bksvr")]
        public string BackupServer
        {
            get { return PSLstBkup.m_strBackupServer; }
            set { PSLstBkup.m_strBackupServer = value; }
        }


        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("usr")]
        public string UserName
        {
            get { return PSLstBkup.m_strUserName; }
            set { PSLstBkup.m_strUserName = value; }
        }


        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("pwd")]
        public string Password
        {
            get { return PSLstBkup.m_strPassword; }
            set { PSLstBkup.m_strPassword = value; }
        }



        /// <summary>
        /// Instance to list; if empty, ProcessRecord sets it to the lower-cased local machine name
        /// before any matching is done.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("inst")]
        public string ServerInstance
        {
            get { return PSLstBkup.m_strSqlSrvInstance; }
            set { PSLstBkup.m_strSqlSrvInstance = value; }
        }

        /// <summary>
        /// Optional database filter, matched case-insensitively; empty lists every database of the
        /// instance.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("d")]
        public string Database
        {
            get { return PSLstBkup.m_strDatabasename; }
            set { PSLstBkup.m_strDatabasename = value; }
        }

        /// <summary>
        /// Passed to the dataset queries and, when the instance is remote, it must name an existing
        /// directory that has at least one subdirectory.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("sif")]
        public string SnapInfoDirectory
        {
            get { return PSLstBkup.m_strSnapInfo; }
            set { PSLstBkup.m_strSnapInfo = value; }
        }


        /// <summary>
        /// Forwarded to SmSqlErrorPs.WriteException in each call that reports a dataset load error.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter apicontext
        {
            get { return _apicontext; }
            set { _apicontext = value; }
        }
        public bool _apicontext = false;

        #endregion
        
        #region Cmdlet Processing
        /// <summary>
        /// Writes progress text and applies branding through SMSQLPSAgent.SetBranding before any
        /// record is processed.
        /// </summary>
        protected override void BeginProcessing()
        {
            WriteVerbose("Starting get-backup");
            WriteDebug("get-backup::BeginProcessing");
            System.Console.WriteLine("Initializing [get-backup]");
            SMSQLPSAgent.SetBranding(this);
        }

       
        /// <summary>
        /// Runs the whole listing once per pipeline input; any exception not handled further down
        /// is turned into a terminating error here.
        /// </summary>
        protected override void ProcessRecord()
        {
            try
            {
                WriteDebug("get-backup::BeginProcessing-begin");
                // Defaults are applied before the agent is built, since the Server value read next
                // comes from the same data object.
                PSLstBkup.SetDefaultsIfRequired();
                //create SMSQLPSAgent with server name for restore
                agent = new SMSQLPSAgent(Server, this);
                agent.HandleAuthenticationMode(this, Server, UserName, Password);

                // The default instance name is needed before the remote-host comparison and before
                // it is registered in agent.info below.
                if (String.IsNullOrEmpty(ServerInstance))
                {
                    ServerInstance = Environment.MachineName.ToLower();
                    WriteVerbose(String.Format("ServerInstance not specified  so defaulting to current machine name:{0}", ServerInstance));
                }

                uint hr = 0;
                //connection to SMSQL
                agent.info = new SMPSDatabaseInfo();
                // The instance name is used as both key and value in the agent's instance list, so
                // the connection knows which instance is being queried.
                agent.info.lstInstances[ServerInstance] = ServerInstance;
                Console.WriteLine("Connecting to server: [" + Server + "] [processing]");
                // A nonzero return code from ConnectToSMSQL stops the cmdlet with a terminating
                // error, so nothing after this runs without a connection.
                hr = agent.ConnectToSMSQL(Server);
                if (hr == 0)
                {
                    Console.WriteLine("Connecting to server: [" + Server + "] [completed]");
                }
                else
                {
                    Console.WriteLine("Failed to connect to Server: [" + Server + "]");
                    ThrowTerminatingError(new ErrorRecord(new Exception("Failed to invoke the backup operation."), "[new-backup failed]", ErrorCategory.OpenError, this));
                    return;
                }

                #region host-ishost
                // Both roots are the text before the first backslash, or the whole name; for
                // example "hostA\inst1" and "HOSTA" give the same root because the comparison
                // ignores case.
                string strInstanceRoot = String.Empty;
                int nIndexOf = ServerInstance.IndexOf("\\");
                if (nIndexOf != -1)
                {
                    strInstanceRoot = ServerInstance.Substring(0, nIndexOf);
                }
                else
                {
                    strInstanceRoot = ServerInstance;
                }

                string strServerRoot = String.Empty;
                nIndexOf = Server.IndexOf("\\");
                if (nIndexOf != -1)
                {
                    strServerRoot = Server.Substring(0, nIndexOf);
                }
                else
                {
                    strServerRoot = Server;
                }

                // A different root means the instance lives on another host, and its backups can
                // only be found through a SnapInfo directory that holds that host's metadata.
                if (strInstanceRoot.ToLower() != strServerRoot.ToLower())
                {
                    m_bRemoteSvr = true;
                    if (!IsOtherServerMetadataPath(SnapInfoDirectory))
                    {
                        this.ThrowTerminatingError(new ErrorRecord(new Exception("Input Not Valid"), "[get-backup: Input validation failed]", ErrorCategory.InvalidArgument, this));
                        return;
                    }
                }
                #endregion
                // Must run before EnumerateSnapshots, because it sets the on-demand flag and the
                // database filter that the enumeration relies on.
                GetSetInputData();
                // An empty backup name puts DisplayRecord into listing mode, where it writes each
                // match instead of looking up a single named backup.
                string strBackupName = string.Empty;
                int iBackupIndex = -1;
                string strServerName = string.Empty;
                EnumerateSnapshots(strBackupName, ref iBackupIndex, ref strServerName);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                WriteDebug("An Error occured while executing get-backup.\nPlease check the SnapManager Reports/Windows EventLogs for more information.\n Details: " + SMSQLErrorHandler.FormatEx(ex));
                ThrowTerminatingError(new ErrorRecord(new Exception("An Unexpected Error occured while executing get-backup.\n Details: " + SMSQLErrorHandler.Format(ex)), "[get-backup :: operation failed]", ErrorCategory.OpenError, this));
                return;
            }
            finally
            {
                WriteDebug("get-backup::BeginProcessing-end");
            }
        }

        /// <summary>
        /// Fills one database entry of m_pDataset with its filegroups and backup sets when
        /// on-demand expansion is on, so data is fetched only for databases that are actually
        /// visited.
        /// </summary>
        public void LoadDatabaseBackups(ulong nInstanceIndex, ulong nDbIndex)
        {
            string strMsg = string.Empty;
            try
            {
                // Without on-demand expansion the tree came fully loaded from GetRestoreDataSets,
                // so there is nothing to fetch.
                if (m_bEnableOnDemandExpand == false)
                {
                    return;
                }
                // A nonzero filegroup count means an earlier call already loaded this entry; the
                // early return keeps repeat visits from DisplayRecord and EnumerateSnapshots from
                // querying again.
                if (m_pDataset.pDBsSet[nInstanceIndex].pDbSet[nDbIndex].cFGs != 0)
                {
                    String strDebug = "Found previously loaded database rdset:{0} db:{1} with vfilegroups:{2} with server:{3} via vdisk:{4}";
                    WriteVerbose(String.Format(strDebug, nInstanceIndex, nDbIndex, m_pDataset.pDBsSet[nInstanceIndex].pDbSet[nDbIndex].cFGs, m_pDataset.pDBsSet[nInstanceIndex].wszServer, m_pDataset.pDBsSet[nInstanceIndex].bByVdisk));
                    return;
                }

                string serverName = this.Server;
                String strInstRoot = new SmSqlSrvName(this.ServerInstance).GetHostRoot();

                String strHostName = m_pDataset.wszHost;
                string strInstName = null;

                // Works out the instance name for the given dataset instance index; strInstName is
                // passed to GetOneDbDataSets below.
                SmSqlPSDenaliHelper.GetHostNamesBySmSqlDataSetInstances(m_pDataset, (int)nInstanceIndex, ref strHostName, ref strInstName);

                // Both branches fill the same database entry by reference; they differ only in the
                // fifth argument, which carries the remote-server flag.
                if (!this.m_bRemoteSvr)
                                {
                    this.agent.m_PSPrvdr.restore.GetOneDbDataSets(m_pDataset.pDBsSet[nInstanceIndex].wszServer,
                                                m_pDataset.pDBsSet[nInstanceIndex].bByVdisk,
                                                              m_pDataset.wszHost,
                                                              ref m_pDataset.pDBsSet[nInstanceIndex].pDbSet[nDbIndex],
                                                              false, strInstName, false
                                                );
                }
                else
                {
                    this.agent.m_PSPrvdr.restore.GetOneDbDataSets(m_pDataset.pDBsSet[nInstanceIndex].wszServer,
                                                m_pDataset.pDBsSet[nInstanceIndex].bByVdisk,
                                                              m_pDataset.wszHost,
                                                              ref m_pDataset.pDBsSet[nInstanceIndex].pDbSet[nDbIndex],
                                                              true, strInstName, false);
                }
                String strDebug3 = "Loaded database backups {0} in rstDataset:{1} database:{2} server:{3} instServer:{4}";
                WriteVerbose(String.Format(strDebug3, this.ServerInstance + "-" + this.Database, nInstanceIndex, nDbIndex, this.Server, this.m_pDataset.pDBsSet[nInstanceIndex].wszServer));
                WriteVerbose(String.Format("Loaded database backups for Sql Server Instance: {0} host:{1} Server:{2}",
                                        strInstRoot,
                                        this.m_pDataset.wszHost,
                                        this.Server));
            }
            catch (FaultException<SmException> e)
            {
                string strMessage = "Failed to retrieve one databases list of backups '{0}-{1}' from SnapManger for SQL Server.";
                // The message identifies the entry as server plus instance index, database index
                // and the vdisk flag, for example "srv-0-3-False".
                strMsg = string.Format(strMessage, this.m_pDataset.pDBsSet[nInstanceIndex].wszServer, nInstanceIndex.ToString() + "-" + nDbIndex.ToString() + "-" + this.m_pDataset.pDBsSet[nInstanceIndex].bByVdisk.ToString());
                SmSqlErrorPs.WriteException(this, e, strMsg, ErrorCategory.ObjectNotFound, strMsg, this.apicontext);
            }
            catch (Exception e)
            {
                string strMessage = "Failed to retrieve one databases list of backups '{0}-{1}' from SnapManger for SQL Server.";
                strMsg = string.Format(strMessage, this.m_pDataset.pDBsSet[nInstanceIndex].wszServer, nInstanceIndex.ToString() + "-" + nDbIndex.ToString() + "-" + this.m_pDataset.pDBsSet[nInstanceIndex].bByVdisk.ToString());
                SmSqlErrorPs.WriteException(this, e, strMsg, ErrorCategory.ObjectNotFound, strMsg, this.apicontext);
            }
        }

        /// <summary>
        /// Decides whether a database entry of a vdisk instance holds a backup for the requested
        /// instance and database, using the entry's parallel arrays of instance and database names.
        /// </summary>
        public bool FindVdiskDatabaseBackup(ulong nInstanceIndex, ulong nDbIndex)
        {
            string strMsg = string.Empty;
            try
            {
                // With on-demand expansion off, no filtering is done here and every entry is
                // treated as a candidate.
                if (m_bEnableOnDemandExpand == false)
                {
                    return true;
                }
                // Vdisk entries are expected to have no database name of their own and to belong
                // to a vdisk instance; any other entry is rejected by an exception, which the
                // catch below reports before returning false.
                if (!string.IsNullOrEmpty(m_pDataset.pDBsSet[nInstanceIndex].pDbSet[nDbIndex].wszDbName) || (m_pDataset.pDBsSet[nInstanceIndex].bByVdisk == false))
                {
                    throw new Exception("Invalid call to search non-vdisk backups with vdisk code");
                }
                SmSqlDataSetDatabase pDbSet = m_pDataset.pDBsSet[nInstanceIndex].pDbSet[nDbIndex];
                // An entry with no names cannot match anything, so it is skipped without an error.
                if (SmSqlHelper.IsArrayEmpty(pDbSet.ppwszvInstance) || SmSqlHelper.IsArrayEmpty(pDbSet.ppwszvDbName))
                {
                    WriteVerbose("Empty list of database or instance names in backup loaded for restore");
                    return false;
                }
                // The two arrays are read at the same index, so different lengths would pair
                // instances with the wrong databases; this is reported as an error.
                if (pDbSet.ppwszvDbName.Length != pDbSet.ppwszvInstance.Length)
                {
                    strMsg = String.Format("Searching backups for restore found mismatch instance and database counts, ins:{0} db:{1}", pDbSet.ppwszvInstance.Length, pDbSet.ppwszvDbName.Length);
                    throw new Exception(strMsg);
                }
                // Returns true on the first position whose instance name equals ServerInstance,
                // ignoring case.
                for (int nVindex = 0; nVindex < pDbSet.ppwszvInstance.Length; nVindex++)
                {
                    if (String.Compare(this.ServerInstance, pDbSet.ppwszvInstance[nVindex], true) == 0)
                    {
                        // An empty Database parameter accepts any database at a matching instance
                        // position.
                        if (String.IsNullOrEmpty(this.Database) || String.Compare(this.Database, pDbSet.ppwszvDbName[nVindex], true) == 0)
                        {
                            String strDebug = "Found {0} in rdSet:{1} database:{2} vdisk backup Item:{3}";
                            WriteVerbose(String.Format(strDebug, this.ServerInstance + "-" + this.Database, nInstanceIndex, nDbIndex, nVindex));
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                strMsg = e.Message;
                SmSqlErrorPs.WriteException(this, e, strMsg, ErrorCategory.ObjectNotFound, strMsg, this.apicontext);
            }
            return false;
        }

        /// <summary>
        /// Prepares the two flags that steer the enumeration: on-demand expansion from the client
        /// registry setting, and whether to filter by database.
        /// </summary>
        public void GetSetInputData()
        {
            try
            {
                // GetBool is given true as its default; if the read throws, the empty catch leaves
                // the field at its initial false.
                m_bEnableOnDemandExpand = SMSQLClientReg.GetBool(SMSQLKeyStringsBase.CLIENT_KEY_ONDEMAND_RESTORETREE, true);
            }
            catch
            {

            }
            WriteDebug("Enumerate backups for " + ServerInstance);
            // Turns off the database filter, so EnumerateSnapshots matches on the instance alone.
            if (String.IsNullOrEmpty(this.Database))
            {
                b_DBSnapShots = false;
            }
        }

        /// <summary>
        /// Replaces m_pDataset with the restore dataset tree for the host that owns ServerInstance,
        /// read through the SnapInfo directory.
        /// </summary>
        public void LoadRestorableBackups()
        {
            try
            {
                string strServerName = this.Server;
                // The query is made for the instance's host root, not for the Server parameter, so
                // a remote instance is looked up by its own host.
                SmSqlSrvName name = new SmSqlSrvName(this.ServerInstance);
                strServerName = name.GetHostRoot();

                // The on-demand flag is passed on, so when it is true the returned tree may hold
                // only the outline that LoadDatabaseBackups later fills in.
                this.agent.m_PSPrvdr.restore.GetRestoreDataSets(out m_pDataset, strServerName, SnapInfoDirectory, false, m_bEnableOnDemandExpand, true);
            }
            catch (FaultException<SmException> e)
            {
                System.Console.WriteLine(e.Message);
                string strMessage = "\nFailed to retrieve Backup Datasets information from SnapManager for SQL Server.\n";
                // The service fault detail is optional; when it is there, its message and error
                // code are added to the terminating error text.
                if (null != e.Detail)
                {
                    if (!String.IsNullOrEmpty(e.Detail.Message))
                    {
                        strMessage += "Details: " + e.Detail.Message + "\n";
                    }
                    strMessage += "[Error Code: " + e.Detail.ErrorCode.ToString() + "]";
                }
                System.Console.WriteLine(strMessage);
                ThrowTerminatingError(new ErrorRecord(new Exception(strMessage), "[Failed to retrive Backup Datasets information]", ErrorCategory.OpenError, this));
            }

        }

        /// <summary>
        /// Walks every instance in the dataset and passes each backup that matches ServerInstance
        /// and the optional Database to DisplayRecord. With a non-empty strBackupname it looks up a
        /// named backup instead, returning its set index and server through the ref parameters.
        /// </summary>
        public void EnumerateSnapshots(string strBackupname, ref int iBackupIndex, ref string strServer)
        {
            int i = 0;
            Boolean bFound = false;
            int j = 0;
            int iBackup = -1;
            // BackupServer, when given, takes the place of Server as the host passed to
            // GetOneInstanceDataSets.
            string srvName = this.Server;
            if (!String.IsNullOrEmpty(this.BackupServer))
                srvName = this.BackupServer;
            string strInstance = ServerInstance;
            string strDatabase = Database;
            // Runs first because every loop below reads m_pDataset, which this call replaces.
            LoadRestorableBackups();
            if (null != m_pDataset)
            {
                ulong n;
                ulong nInstanceCount = m_pDataset.cInstances;         //modified to a local processing var
                for (n = 0; n < nInstanceCount; n++)
                {
                    bFound = false;
                    // An instance with no database list is filled in here, by reference, before
                    // its database count is read.
                    if (m_pDataset.pDBsSet[n].pDbSet == null || (m_pDataset.pDBsSet[n].pDbSet != null && m_pDataset.pDBsSet[n].pDbSet.Length == 0))
                    {

                        this.agent.m_PSPrvdr.admin.GetOneInstanceDataSets(m_pDataset.pDBsSet[n].wszServer, srvName, ref m_pDataset.pDBsSet[n], this.SnapInfoDirectory);

                    }
                    WriteDebug("GetOneInstanceDataSets for Host: " + srvName + " InstanceName: " + m_pDataset.pDBsSet[n].wszServer);
                    ulong cDBs = m_pDataset.pDBsSet[n].cDBs;
                    // Vdisk instances record their instance and database names per backup set, so
                    // they are matched down at the vdisk level; other instances are matched by
                    // instance name first and then by database.
                    if (m_pDataset.pDBsSet[n].bByVdisk == true)
                    {
                        WriteDebug(" Instance ByVdisk: " + m_pDataset.pDBsSet[n].wszServer);
                        for (ulong MyIndexDB = 0; MyIndexDB < cDBs; MyIndexDB++)
                        {
                            // Cheap name check on the database entry before its full backup data
                            // is loaded.
                            if (!FindVdiskDatabaseBackup(n, MyIndexDB))
                                continue;
                            else
                            {
                                // Loads filegroups and sets now, because the loops below read
                                // cFGs, pFGSet and pFullSet of this entry.
                                LoadDatabaseBackups(n, MyIndexDB);

                                for (ulong MyIndexFG = 0; MyIndexFG < m_pDataset.pDBsSet[n].pDbSet[MyIndexDB].cFGs; MyIndexFG++)
                                {
                                    for (ulong MyIndexBS = 0; MyIndexBS < m_pDataset.pDBsSet[n].pDbSet[MyIndexDB].pFGSet[MyIndexFG].cSets; MyIndexBS++)
                                    {

                                        // Each vdisk entry pairs an instance name with a database
                                        // name at the same index; each pair is a candidate on its
                                        // own.
                                        for (ulong MyIndexVDisk = 0; MyIndexVDisk < m_pDataset.pDBsSet[n].pDbSet[MyIndexDB].pFGSet[MyIndexFG].pFullSet[MyIndexBS].pByVdiskSet.cByVdiskDbs; MyIndexVDisk++)
                                        {
                                            // Reset for each vdisk entry so that one match does
                                            // not carry over to the next entry.
                                            bFound = false;
                                            if (strInstance.ToLower() == m_pDataset.pDBsSet[n].pDbSet[MyIndexDB].pFGSet[MyIndexFG].pFullSet[MyIndexBS].pByVdiskSet.ppwszInstance[MyIndexVDisk].ToLower())
                                            {
                                                // With the database filter on, the database name
                                                // must match as well; without it, a matching
                                                // instance is enough.
                                                if (b_DBSnapShots)
                                                {
                                                    if (strDatabase.ToLower() == m_pDataset.pDBsSet[n].pDbSet[MyIndexDB].pFGSet[MyIndexFG].pFullSet[MyIndexBS].pByVdiskSet.ppwszDbName[MyIndexVDisk].ToLower())
                                                        bFound = true;
                                                }
                                                else
                                                {
                                                    bFound = true;
                                                }
                                            }

                                            if (bFound)
                                            {
                                                i = i + 1;
                                                Boolean bNextFlag = false;
                                                // Passes a single-database range (MyIndexDB to
                                                // MyIndexDB + 1) with exact filegroup, set and vdisk
                                                // indices, so DisplayRecord handles just this one
                                                // backup set.
                                                iBackup = DisplayRecord(strBackupname, (int)n, (int)MyIndexDB, (int)(MyIndexDB + 1), (int)MyIndexFG, (int)MyIndexBS, (int)MyIndexVDisk, m_pDataset, ref bNextFlag, ref strServer);
                                                // DisplayRecord returns an index only when a named
                                                // lookup matched, so in listing mode these checks
                                                // never end the loops early.
                                                if (iBackup != -1)
                                                {
                                                    iBackupIndex = iBackup;
                                                    if (bNextFlag == false)
                                                    {
                                                        return;
                                                    }
                                                    j = j + 1;
                                                    break;
                                                }
                                            }
                                            // These breaks climb out of the vdisk, set and
                                            // filegroup loops once a named match has been
                                            // recorded, and go on with the next database.
                                            if (iBackup != -1)
                                                break;
                                        }
                                        if (iBackup != -1)
                                            break;
                                    }
                                    if (iBackup != -1)
                                        break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Non-vdisk instances are stored under their leaf name, so the leaf of
                        // ServerInstance is what gets compared with wszServer.
                        string strMyInstanceName = string.Empty;
                        SmSqlSrvName.GetInstanceLeaf(ServerInstance, false, ref strMyInstanceName);
                        // Only the dataset instance whose name equals the requested leaf (ignoring
                        // case) is listed; other instances are skipped.
                        if (strMyInstanceName.ToLower() == m_pDataset.pDBsSet[n].wszServer.ToLower())
                        {
                            ulong StartIndxex = 0;
                            ulong EndIndex = 0;
                            // With a filter, the range covers only the first database whose name
                            // matches, for example index 2 gives start 2 and end 3; the range
                            // stays empty if no name matches.
                            if (b_DBSnapShots)
                            {
                                for (ulong m = 0; m < cDBs; m++)
                                {
                                    if (strDatabase.ToLower() == m_pDataset.pDBsSet[n].pDbSet[m].wszDbName.ToLower())
                                    {
                                        StartIndxex = m;
                                        EndIndex = m + 1;
                                        bFound = true;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Without a filter, every database of the instance is in range.
                                StartIndxex = 0;
                                EndIndex = cDBs;
                                bFound = true;
                            }
                            if (bFound)
                            {
                                i = i + 1;
                                Boolean bNextFlag = false;
                                // Passing -1 for filegroup, set and vdisk tells DisplayRecord to
                                // go through every filegroup and backup set of each database in
                                // range.
                                iBackup = DisplayRecord(strBackupname, (int)n, (int)StartIndxex, (int)EndIndex, -1, -1, -1, m_pDataset, ref bNextFlag, ref strServer);
                                if (iBackup != -1)
                                {
                                    iBackupIndex = iBackup;
                                    if (bNextFlag == false)
                                    {
                                        return;
                                    }
                                    j = j + 1;
                                }
                            }
                        }// end if
                    } // end else
                }
            }// if (null != m_pDataset)

            // More than one named match that asked for continuation makes the result ambiguous, so
            // no single index is returned.
            if (j > 1)
            {
                iBackupIndex = -1;
            }
        }

        /// <summary>
        /// Visits the backup sets selected by the database range and, for vdisk, the single
        /// filegroup and set; it builds the display name of each. In lookup mode it returns the
        /// index of the set whose name equals strBackupName. Otherwise it builds an SmSQLBackup
        /// with SnapInfo path, retention, verification, remote copies and restorable logs, writes
        /// it unless it is a duplicate, and returns -1.
        /// </summary>
        public int DisplayRecord(string strBackupName, int m_nInstanceIndex, int m_nDBStartIndex, int m_nDBEndIndex,
                                int iFileGroupID, int iBackupSetID, int iVDiskID, SmSqlDataSetInstances m_pDataSet, ref Boolean bRecentFound, ref string strRetServer)
        {
            try
            {
                // Each database is loaded on demand before its filegroups are read, because the
                // counts come from the loaded data.
                for (ulong i = (ulong)m_nDBStartIndex; i < (ulong)m_nDBEndIndex; i++)
                {

                    LoadDatabaseBackups((ulong)m_nInstanceIndex, i);
                    for (ulong j = 0; j < m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].cFGs; j++)
                    {
                        // In vdisk mode only the filegroup named by the caller is processed.
                        if (iVDiskID != -1 && j != (ulong)iFileGroupID)
                            continue;
                        ulong k = 0;
                        ulong length = m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[j].cSets;
                        WriteDebug("FG: " + j + " BSCount: " + length);
                        // In vdisk mode the set loop runs once, over iBackupSetID only.
                        if (iVDiskID != -1)
                        {
                            k = (ulong)iBackupSetID;
                            length = (ulong)iBackupSetID + 1;
                        }
                        for (ulong l = k; l < length; l++)
                        {
                            decimal nLastLSN = (decimal)m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[j].pFullSet[l].nLastLSN;
                            string strLastRecoveryID = m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[j].pFullSet[l].wszLastRecoveryId;
                            string strFullBackTime = m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[j].pFullSet[l].wszTimeStamp;
                            // The stored retention read here is replaced on the next lines by the
                            // integer parsed from the first character of the timestamp, so the
                            // timestamp's leading character decides the retention used everywhere
                            // below.
                            EnumRetentionType nRetention = m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[j].pFullSet[l].nRetentLevel;
                            WriteDebug("  BS: " + l + " Timestamp: " + strFullBackTime);

                            //Retention Information
                            EnumRetentionType tmpRetention = (EnumRetentionType)int.Parse(strFullBackTime.Substring(0, 1));
                            nRetention = tmpRetention;


                            EnumRetentionType myRetention = nRetention;
                            string strRetention = "";


                            string cstrBackUpName = string.Empty;
                            // The three "Recent" retentions get a fixed name per host; any other
                            // gets the timestamp without its first character. For host "hostA" and
                            // a timestamp whose rest is "ABC", the name is "sqlsnap__hostA_ABC",
                            // with "__Daily" or "__Weekly" added for the two retentions handled in
                            // the inner switch.
                            switch (myRetention)
                            {
                                case EnumRetentionType.SMSQL_RETENTION_TIME_INFINITE:
                                    cstrBackUpName = "sqlsnap__" + m_pDataSet.wszHost + @"__Recent";
                                    break;

                                case EnumRetentionType.SMSQL_RETENTION_TIME_HOUR_24: //Daily Backup
                                    cstrBackUpName = @"sqlsnap__" + m_pDataSet.wszHost + @"__Daily__Recent";
                                    break;


                                case EnumRetentionType.SMSQL_RETENTION_TIME_DAY_7:  //Weekly backup
                                    cstrBackUpName = @"sqlsnap__" + m_pDataSet.wszHost + @"__Weekly__Recent";
                                    break;

                                default:
                                    cstrBackUpName = @"sqlsnap__" + m_pDataSet.wszHost + "_" + strFullBackTime.Substring(1);
                                    switch (myRetention)
                                    {
                                        case EnumRetentionType.SMSQL_RETENTION_TIME_HOUR_9: //Daily Backup
                                            strRetention = "__Daily";
                                            break;


                                        case EnumRetentionType.SMSQL_RETENTION_TIME_DAY_6:  //Weekly backup
                                            strRetention = "__Weekly";
                                            break;
                                    }
                                    cstrBackUpName += strRetention;
                                    break;
                            }

                            // Lookup mode: non-matching sets are skipped without being written or
                            // counted, and the first match ends the method.
                            if (!string.IsNullOrEmpty(strBackupName))
                            {
                                if (strBackupName.ToLower() == cstrBackUpName.ToLower())
                                {
                                    // Marks whether the match is one of the three Recent names;
                                    // EnumerateSnapshots reads this flag to decide whether to keep
                                    // searching.
                                    switch (myRetention) //Only Recent has an option to restore
                                    {
                                        case EnumRetentionType.SMSQL_RETENTION_TIME_INFINITE:
                                        case EnumRetentionType.SMSQL_RETENTION_TIME_HOUR_24:
                                        case EnumRetentionType.SMSQL_RETENTION_TIME_DAY_7:
                                            bRecentFound = true;
                                            break;
                                    }
                                    // Hands the owning instance server back to the caller along
                                    // with the backup set index.
                                    strRetServer = m_pDataSet.pDBsSet[m_nInstanceIndex].wszServer;
                                    return (int)l;
                                }
                                else
                                {
                                    continue;
                                }
                            }

                            WriteDebug("  BS: " + l + " cstrBackUpName:" + cstrBackUpName + " strBackupName:" + strBackupName);
                            // From here on the method is in listing mode; itemList collects a text
                            // version of the same data for the debug report.
                            SmSQLBackup bk = new SmSQLBackup();
                            bk.Backup = cstrBackUpName;
                            string itemList = string.Empty;
                            itemList += "\r\n \r\n Backup: ";
                            itemList += cstrBackUpName;
                            itemList += "\r\n SnapInfo Directory: ";
                            itemList += m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].wszDbSIFDir;
                            // The SnapInfo path is the database's SnapInfo directory, then "FG__",
                            // then "StreamFullBackup" for a database named exactly "master", then
                            // the timestamp without its first character.
                            bk.SnapManager_SnapInfo = m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].wszDbSIFDir + @"\FG__\";
                            if (m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].wszDbName == "master")
                            {
                                bk.SnapManager_SnapInfo += @"StreamFullBackup\";

                            }
                            bk.SnapManager_SnapInfo += strFullBackTime.Substring(1);
                            // For a normal instance, host, database and instance come from the
                            // dataset; for vdisk they come from the vdisk arrays at iVDiskID, and
                            // the instance is labelled with the vdisk server.
                            if (iVDiskID == -1)
                            {
                                itemList += "\r\n Host : ";
                                itemList += m_pDataSet.wszHost;
                                itemList += "\r\n Database Name: ";
                                itemList += m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].wszDbName;

                                bk.Host = m_pDataSet.wszHost;
                                bk.Database = m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].wszDbName;
                                bk.Instance = m_pDataSet.pDBsSet[m_nInstanceIndex].wszServer;
                            }
                            else
                            {
                                itemList += "\r\n Host : ";
                                itemList += m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[iFileGroupID].pFullSet[l].pByVdiskSet.ppwszInstance[iVDiskID];
                                itemList += "\r\n Database Name: ";
                                itemList += m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[iFileGroupID].pFullSet[l].pByVdiskSet.ppwszDbName[iVDiskID];

                                bk.Host = m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[iFileGroupID].pFullSet[l].pByVdiskSet.ppwszInstance[iVDiskID];
                                bk.Database = m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[iFileGroupID].pFullSet[l].pByVdiskSet.ppwszDbName[iVDiskID];
                                bk.Instance = this.ServerInstance + "[vdisk - " + m_pDataSet.pDBsSet[m_nInstanceIndex].wszServer + "]";
                            }
                            itemList += "\r\n Full Backup TimeStamp : ";
                            itemList += strFullBackTime.Substring(1);
                            
                            bk.Time_Stamp = strFullBackTime.Substring(1);

                            bk.SetRetentionType(myRetention);
                            bk.SetDBCCResult(m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[j].pFullSet[l].nDBCC);
                            bk.LocalBackup = m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[j].pFullSet[l].bLocalBackup;
                            bk.RemoteBackup = m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[j].pFullSet[l].bRemoteBackup;
                            bk.SetRemoteDBCCResult(m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[j].pFullSet[l].nRemoteDBCC);
                           
                            bk.SetRemoteRetentionType(m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[j].pFullSet[l].nRemoteRetentLevel);
                            // Each remote copy becomes one string of "system:volume" pairs joined
                            // by commas, for example "s1:v1,s2:v2" for two volumes.
                            if (m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[j].pFullSet[l].nRemoteBackup > 0)
                            {
                                for (int c = 0; c < m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[j].pFullSet[l].nRemoteBackup; c++)
                                {
                                    SmSqlNativeRemoteVolumeInfo csVol = m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[j].pFullSet[l].pRemoteBackups[c];
                                    String strBk = String.Empty;
                                    for (int k1 = 0; k1 < csVol.nVolumes; k1++)
                                    {
                                        SmSqlRemoteBackupVolume rVol = csVol.pRemoteVolList[k1];
                                        strBk += rVol.wszStorageSystemName;
                                        strBk += ":";
                                        strBk += rVol.wszStorageVolumeName;
                                        if (k1 < csVol.nVolumes - 1)
                                            strBk += ",";
                                    }
                                    bk.AddRemoteBackup(strBk);
                                    itemList += strBk;
                                }
                            }
                            else
                            {

                                bk.SetRemoteRetentionType(m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[j].pFullSet[l].nRemoteRetentLevel);
                            }
                            // Each management group has two retention values, the Recent one and
                            // the timestamped one, and both print the same label.
                            switch (myRetention)
                            {
                                case EnumRetentionType.SMSQL_RETENTION_TIME_INFINITE:
                                case EnumRetentionType.SMSQL_RETENTION_TIME_MIN_15:
                                    itemList += "\r\n Backup Management Group: Standard ";
                                    break;


                                case EnumRetentionType.SMSQL_RETENTION_TIME_HOUR_24: //Daily Backup
                                case EnumRetentionType.SMSQL_RETENTION_TIME_HOUR_9:
                                    itemList += "\r\n Backup Management Group: Daily ";
                                    break;


                                case EnumRetentionType.SMSQL_RETENTION_TIME_DAY_7:  //Weekly backup
                                case EnumRetentionType.SMSQL_RETENTION_TIME_DAY_6:

                                    itemList += "\nBackup Management Group: Weekly ";
                                    break;
                            }
                            switch (m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[j].pFullSet[l].nDBCC)
                            {
                                case EnumDBCCResult.SUCCESS:
                                    itemList += "\r\n Database Verification: Succeeded";
                                    break;
                                case EnumDBCCResult.FAILURE:
                                    itemList += "\r\n Database Verification: Failed";
                                    break;

                                case EnumDBCCResult.PHYSICALONLYSUCCESS:
                                    itemList += "\r\n Database Verification: Physical only - Succeeded";
                                    break;
                                case EnumDBCCResult.PHYSICALONLYFAILURE:
                                    itemList += "\r\n Database Verification: Physical only - Failed";
                                    break;
                                default:
                                    itemList += "\r\n Database Verification: Unverified";
                                    break;
                            }

                            // A start index equal to the log count means no logs, so both defaults
                            // below stay safe if no start index is found.
                            int nLogRestrictedStarIndex = 0;
                            SmSqlRestoreLogByVdisk pLogByVDisk = null;
                            string strFullBackupTime = strFullBackTime.Substring(1);
                            if (iVDiskID == -1)
                            {
                                // The end defaults to the full log count; only
                                // GetLogIndexRestoreAvailable can lower it, and the LSN-sorted
                                // path leaves it at the end of the list.
                                int nLogRestrictedEndIndex = (int)m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].cLogSets;
                                // Logs not sorted on LSN are matched by time, recovery fork and
                                // LSN range; sorted logs only need the first log that covers the
                                // full backup's last LSN.
                                if (m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].bSortOnLSN == false)
                                {

                                    GetLogIndexRestoreAvailable(ref strFullBackupTime, strLastRecoveryID, nLastLSN, m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].cLogSets, m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pLogSet, ref nLogRestrictedStarIndex, ref nLogRestrictedEndIndex);
                                }
                                else
                                {
                                    GetLogIndexRestoreOnLSN(nLastLSN, m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].cLogSets, m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pLogSet, ref nLogRestrictedStarIndex);
                                  
                                }

                                WriteDebug("GetLogIndexRestoreAvailable: cLogSets " + (nLogRestrictedEndIndex - nLogRestrictedStarIndex));

                                // Adds the logs in the half-open range from start to end as log
                                // timestamps on the backup object.
                                if (m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].cLogSets > 0)
                                {
                                    itemList += "\r\n Transaction log details";
                                    for (int kk = nLogRestrictedStarIndex; kk < nLogRestrictedEndIndex; kk++)
                                    {
                                        itemList += "\r\n  Log: ";
                                        itemList += m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pLogSet[kk].wszTimeStamp;
                                        bk.AddLog(m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pLogSet[kk].wszTimeStamp);
                                    }
                                }
                            }
                            else
                            {
                                // Vdisk log data is kept per vdisk instance and database, so the
                                // matching log list is found through the indices that
                                // GetByVDiskLogBackupStartIndex returns.
                                if (m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pLogsByVdisk != null && m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[j].pFullSet[l].pByVdiskSet != null)
                                {

                                    WriteDebug("Before GetByVDiskLogBackupStartIndex");
                                    GetByVDiskLogBackupStartIndex(ref pLogByVDisk, ref strFullBackupTime, m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pLogsByVdisk, m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pFGSet[j].pFullSet[l].pByVdiskSet);
                                    if (pLogByVDisk != null)
                                    {
                                        // Negative indices mean no log list matched this vdisk
                                        // entry's instance and database, so no logs are added.
                                        if (pLogByVDisk.pOneLog[iVDiskID].nLogSetInstanceIndex >= 0 && pLogByVDisk.pOneLog[iVDiskID].nLogSetDbIndex >= 0)
                                        {
                                            WriteDebug("After GetByVDiskLogBackupStartIndex: " + "nLogSetInstanceIndex= " + pLogByVDisk.pOneLog[iVDiskID].nLogSetInstanceIndex + " nLogSetDbIndex= " + pLogByVDisk.pOneLog[iVDiskID].nLogSetDbIndex);
                                            SmSqlDataSetByVdiskLogDb pLoggbVdiskSet = m_pDataSet.pDBsSet[m_nInstanceIndex].pDbSet[i].pLogsByVdisk.pByVInstanceSet[pLogByVDisk.pOneLog[iVDiskID].nLogSetInstanceIndex].pByVDbSet[pLogByVDisk.pOneLog[iVDiskID].nLogSetDbIndex];
                                            if (pLoggbVdiskSet != null)
                                            {
                                                itemList += "\r\n Transaction log details";
                                                // Lists nLogByVDiskCount logs beginning at
                                                // nLogByVDiskStartIndex in the matched vdisk log
                                                // list.
                                                for (int kk = pLogByVDisk.pOneLog[iVDiskID].nLogByVDiskStartIndex; kk < pLogByVDisk.pOneLog[iVDiskID].nLogByVDiskCount + pLogByVDisk.pOneLog[iVDiskID].nLogByVDiskStartIndex; kk++)
                                                {
                                                    itemList += "\r\n  Log: ";
                                                    itemList += pLoggbVdiskSet.pByVLogSet[kk].wszTimeStamp;
                                                    bk.AddLog(pLoggbVdiskSet.pByVLogSet[kk].wszTimeStamp);
                                                }

                                            }
                                        }
                                    }
                                }
                            }

                            // Only backups not seen before are written to the pipeline;
                            // IsDuplicate also records this one as seen.
                            if (!IsDuplicate(bk))
                            {
                                WriteDebug("Backupset:" + bk.Backup);
                                WriteObject(bk);
                            }
                            else
                            {
                                WriteDebug("Duplicate Backupset:" + bk.Backup);
                            }
                            // Counted even when the backup was a duplicate and not written.
                            nBackups = nBackups + 1;
                            Report(itemList);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
                WriteDebug("An Error occured while executing get-backup (DisplayRecord).\nPlease check the SnapManager Reports/Windows EventLogs for more information.\n Details: " + SMSQLErrorHandler.FormatEx(e));
                // Any failure while building a record stops the whole cmdlet with a terminating
                // error.
                ThrowTerminatingError(new ErrorRecord(new Exception("An Unexpected Error occured while executing get-backup.\n Details: " + SMSQLErrorHandler.Format(e)), "[get-backup :: operation failed]", ErrorCategory.OpenError, this));
                return -1;
            }
            // Listing mode and an unmatched lookup both end here with -1.
            return -1;
        }

        /// <summary>
        /// Builds one log plan per vdisk entry of a full backup set. It finds the log list with the
        /// same instance leaf and database name and stores its instance and database index, start
        /// index and count, plus point-in-time data when a point-in-time restore is set up for the
        /// Database parameter. Returns false with pLogByVDisk null when either input is null.
        /// </summary>
        public bool GetByVDiskLogBackupStartIndex(ref SmSqlRestoreLogByVdisk pLogByVDisk, ref string strFullBackTime, SmSqlDataSetByVdiskLogs pLogsByVdisk, SmSqlDataSetByVdisk pByVdiskSet)
        {
            pLogByVDisk = null;
            // The point in time is the current time, used only when m_pRestoreIn.bPointInTime is
            // set.
            DateTime dtPointInTime = DateTime.Now;
            WriteDebug("GetByVDiskLogBackupStartIndex: pLogsByVdisk " + ((pLogsByVdisk != null) ? 1 : 0));
            WriteDebug("GetByVDiskLogBackupStartIndex: pByVdiskSet " + ((pByVdiskSet != null) ? 1 : 0));
            if ((pLogsByVdisk == null) || (pByVdiskSet == null))
                return false;

            pLogByVDisk = new SmSqlRestoreLogByVdisk();
            pLogByVDisk.cByVdiskDbs = pByVdiskSet.cByVdiskDbs;
            // One plan slot per vdisk entry, so plan l lines up with ppwszInstance[l] and
            // ppwszDbName[l].
            pLogByVDisk.pOneLog = new SmSqlRestoreLogOneByVdisk[pByVdiskSet.cByVdiskDbs];
            for (ulong k = 0; k < pByVdiskSet.cByVdiskDbs; k++)
            {
                pLogByVDisk.pOneLog[k] = new SmSqlRestoreLogOneByVdisk();
            }
           
            String strInstance = string.Empty;
            String strInstanceInner = string.Empty;
            WriteDebug("L MAX=" + pByVdiskSet.cByVdiskDbs.ToString());
            for (ulong l = 0; l < pByVdiskSet.cByVdiskDbs; l++)
            {
                decimal nFullBkupLastLSN = pByVdiskSet.pnLastLSN[l];
                string strFullBkupLastRecoveryForkId = pByVdiskSet.ppwszLastRecoveryId[l];
                WriteDebug("L=" + l.ToString());
                // -1 marks "no matching log list", which DisplayRecord checks before reading any
                // logs.
                pLogByVDisk.pOneLog[l].nLogSetInstanceIndex = -1;
                pLogByVDisk.pOneLog[l].nLogSetDbIndex = -1;
                WriteDebug("J MAX=" + pLogsByVdisk.cByVInstance.ToString());
                for (ulong j = 0; j < pLogsByVdisk.cByVInstance; j++)
                {
                    WriteDebug("J=" + j.ToString());
                    // Log lists are keyed by instance leaf, so "host\inst" is compared as "inst"
                    // and a name without a backslash is compared as a whole.
                    strInstance = pByVdiskSet.ppwszInstance[l];
                    int index = strInstance.IndexOf("\\");
                    if (index != -1)
                    {
                        strInstanceInner = strInstance.Substring(index + 1);
                    }
                    else
                    {
                        strInstanceInner = pByVdiskSet.ppwszInstance[l];
                    }
                    // Only the first log instance with a matching name is searched; the break at
                    // the end of this block stops the instance loop even when none of its
                    // databases matched.
                    if (pLogsByVdisk.pByVInstanceSet[j].wszInstance.ToLower() == strInstanceInner.ToLower())
                    {
                        WriteDebug("K MAX=" + pLogsByVdisk.pByVInstanceSet[j].cByVDbs.ToString());
                        for (ulong k = 0; k < pLogsByVdisk.pByVInstanceSet[j].cByVDbs; k++)
                        {
                            WriteDebug("K=" + k.ToString());
                            if (pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].wszDbName.ToLower() == pByVdiskSet.ppwszDbName[l].ToLower())
                            {

                                pLogByVDisk.pOneLog[l].nLogSetInstanceIndex =(int)j;
                                pLogByVDisk.pOneLog[l].nLogSetDbIndex = (int)k;



                                // Start and end both begin at the log count, meaning "no logs",
                                // until one of the index searches below finds a start.
                                pLogByVDisk.pOneLog[l].nLogByVDiskStartIndex = (int)pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].cLogs;
                                int nEndIndex = (int)pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].cLogs;
                                if (pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].bSortOnLSN == false)
                                {
                                    GetLogIndexRestoreAvailable(ref strFullBackTime, strFullBkupLastRecoveryForkId, nFullBkupLastLSN, pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].cLogs, pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].pByVLogSet, ref pLogByVDisk.pOneLog[l].nLogByVDiskStartIndex, ref nEndIndex);
                                }
                                else
                                {
                                    GetLogIndexRestoreOnLSN(nFullBkupLastLSN, pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].cLogs, pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].pByVLogSet, ref pLogByVDisk.pOneLog[l].nLogByVDiskStartIndex);

                                }

                                // A log count of -1 means all logs from start to end; otherwise
                                // the requested count is used only if that many logs exist past
                                // the start, and otherwise the count keeps its earlier value.
                                if (m_pRestoreIn.nLogBkCount == -1)
                                {
                                    pLogByVDisk.pOneLog[l].nLogByVDiskCount = nEndIndex - pLogByVDisk.pOneLog[l].nLogByVDiskStartIndex;
                                }
                                else
                                {
                                    // For example with 10 logs, start 4 and a requested count of
                                    // 3, 10 >= 7 holds and the count becomes 3.
                                    if ((long)pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].cLogs >= m_pRestoreIn.nLogBkCount + pLogByVDisk.pOneLog[l].nLogByVDiskStartIndex)
                                    {
                                        pLogByVDisk.pOneLog[l].nLogByVDiskCount = (int)m_pRestoreIn.nLogBkCount;
                                    }

                                }


                                // Point-in-time restore applies only to the vdisk entry whose
                                // database equals the Database parameter, after trimming and
                                // ignoring case.
                                if (m_pRestoreIn.bPointInTime && pByVdiskSet.ppwszDbName[l].ToLower().Trim() == this.PSLstBkup.m_strDatabasename.ToLower().Trim())
                                {

                                    DateTime dtFirstLogRestorePoint;
                                    if (pByVdiskSet.IsBkIntervalValid(l))
                                    {
                                        dtFirstLogRestorePoint = pByVdiskSet.GetBkIntervalStart(l);
                                    }
                                    else
                                    {
                                        dtFirstLogRestorePoint = SMHelper.SMHelper.GetDateTime(strFullBackTime);
                                    }

                                    // The last restore point is taken from the last log in range;
                                    // this reads index nEndIndex - 1, so it expects at least one
                                    // log in the list.
                                    ulong currentIndex = Convert.ToUInt64(nEndIndex) - 1;
                                    WriteDebug("before indexSet=" + currentIndex);
                                    SmSqlDataSetBackup indexSet = pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].pByVLogSet[currentIndex];
                                    WriteDebug("after indexSet=" + currentIndex);
                                    DateTime dtLastLogRestorePoint;
                                    if (indexSet.IsBkIntervalValid())
                                    {
                                        dtLastLogRestorePoint = indexSet.GetBkIntervalStart();
                                    }
                                    else
                                    {
                                        dtLastLogRestorePoint = SMHelper.SMHelper.GetDateTime(indexSet.wszTimeStamp);
                                    }

                                    // The range check result is not used; the log count below is
                                    // worked out whatever it returns.
                                    ValidatePointInTime(dtFirstLogRestorePoint, dtLastLogRestorePoint, dtPointInTime);
                                    int nEndIndex1 = 0;
                                    // If a log starts after the point in time, the count is cut to
                                    // end with that log; otherwise the count set above is kept.
                                    if (GetLogsToApply(dtPointInTime, Convert.ToUInt64(nEndIndex), pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].pByVLogSet, ref nEndIndex1))
                                    {
                                        pLogByVDisk.pOneLog[l].nLogByVDiskCount = nEndIndex1 - pLogByVDisk.pOneLog[l].nLogByVDiskStartIndex;
                                    }
                                    pLogByVDisk.pOneLog[l].bPointInTime = true;
                                    pLogByVDisk.pOneLog[l].dblPointInTime = dtPointInTime.ToOADate();
                                }
                                // Only the first database with a matching name is used for this
                                // vdisk entry.
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// For time-ordered logs, finds where the restorable log chain for a full backup begins and
        /// ends. The start is the first log whose time is not earlier than the full backup, moved
        /// forward over logs with the same timestamp until one shares the recovery fork and covers
        /// the full backup's last LSN. The end is the first break in the chain after that.
        /// </summary>
        public bool GetLogIndexRestoreAvailable(ref string strFullBackTime, string strFullBkupLastRecoveryForkId, decimal nFullBkupLastLSN, UInt64 cLogSets, SmSqlDataSetBackup[] pLogSet, ref int nIndex, ref int endIndex)
        {
            try
            {
                WriteDebug("GetLogIndexRestoreAvailable-begin");
                bool bFoundValidCandidate = false;
                // The count means "no usable log"; it stays that way if no log is late enough.
                nIndex = (int)(cLogSets);
                // Only the time parts of the two timestamps are parsed and compared.
                for (UInt64 p = 0; p < cLogSets; p++)
                {
                    string strLogTime = SMSQLRestoreConfigHelper.GetTimestampTimePart(pLogSet[p].wszTimeStamp);
                    string strFullTime = SMSQLRestoreConfigHelper.GetTimestampTimePart(strFullBackTime);
                    DateTime logTm = SMHelper.SMHelper.GetDateTime(strLogTime);
                    DateTime fullBkTm = SMHelper.SMHelper.GetDateTime(strFullTime);
                    if (logTm >= fullBkTm)
                    {
                        nIndex = (int)p;
                        bFoundValidCandidate = true;
                        break;
                    }
                }
                // With a candidate, it must have the same recovery fork ID (ignoring case) and an
                // LSN range that includes the full backup's last LSN.
                if (nIndex < (int)cLogSets)
                {
                    while ((String.Compare(pLogSet[nIndex].wszLastRecoveryId, strFullBkupLastRecoveryForkId, true) != 0) ||
                        (nFullBkupLastLSN < pLogSet[nIndex].nFirstLSN) || (nFullBkupLastLSN > pLogSet[nIndex].nLastLSN))
                    {
                        // A failing candidate can only give way to a next log with the very same
                        // timestamp; otherwise the chain is unusable and start and end are both
                        // set to the count, which selects no logs.
                        if ((nIndex + 1 < (int)cLogSets) && pLogSet[nIndex].wszTimeStamp == pLogSet[nIndex + 1].wszTimeStamp)
                        {
                            nIndex = nIndex + 1;
                        }
                        else
                        {
                            nIndex = (int)cLogSets;
                            endIndex = (int)cLogSets;
                            return bFoundValidCandidate;
                        }
                    }
                }

                // From the start onward, the chain ends at the first log that has a fork LSN or
                // whose first LSN differs from the previous log's last LSN. For LSN ranges
                // [100,200], [200,300], [350,400] with start 0, the break is at 2, so logs 0 and 1
                // are restorable.
                for (int i = nIndex + 1; i < (int)cLogSets; i++)
                {
                    // If no break is found, endIndex keeps the value the caller passed in,
                    // normally the log count.
                    if (pLogSet[i].bHasForkLSN || (pLogSet[i - 1].nLastLSN != pLogSet[i].nFirstLSN))
                    {
                        endIndex = i;
                        bFoundValidCandidate = true;
                        break;
                    }

                }
                return bFoundValidCandidate;
            }
            catch (Exception e)
            {
                string strMessage = "An Error occured while retrieving the Log Index available for Restore.\nDetails: " + SMSQLErrorHandler.FormatEx(e);
                WriteError(new ErrorRecord(new Exception(strMessage), "[Error occured while retrieving Log Index available for Restore]", ErrorCategory.InvalidResult, this));
                return false;
            }
            finally
            {
                WriteDebug("GetLogIndexRestoreAvailable-end");
            }
        }


        /// <summary>
        /// Sets nLogCount to one past the first log whose time is after pointintime, so the logs up
        /// to and including that one are applied. For example, a point in time between the times of
        /// logs 1 and 2 gives a count of 3; if no log is later, it returns false and leaves
        /// nLogCount unchanged.
        /// </summary>
        public bool GetLogsToApply(DateTime pointintime, UInt64 cLogSets, SmSqlDataSetBackup[] pLogSet, ref int nLogCount)
        {
            bool found = false;
            for (UInt64 p = 0; p < cLogSets; p++)
            {
                DateTime logTm;
                if (pLogSet[p].IsBkIntervalValid())
                {
                    logTm = pLogSet[p].GetBkIntervalStart();
                }
                else
                {
                    logTm = SMHelper.SMHelper.GetDateTime(pLogSet[p].wszTimeStamp);
                }

                // The log time is its backup interval start when that is valid, and otherwise its
                // parsed timestamp.
                TimeSpan d1 = pointintime - logTm;

                if (d1.TotalSeconds < 0)
                {
                    nLogCount = (int)p + 1;
                    found = true;
                    break;
                }

            }
            return found;
        }

        /// <summary>
        /// Returns true only when Pit lies between firstTime and lastTime, both ends included.
        /// </summary>
        public bool ValidatePointInTime(DateTime firstTime, DateTime lastTime, DateTime Pit)
        {

            TimeSpan d1 = Pit - firstTime;
            if (d1.TotalSeconds < 0)
            {
                return false;
            }

            if ((Pit - lastTime).TotalSeconds > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the two characters at offset 11 of strTimeX as an hour number and returns true in
        /// every case; it throws if strTimeX is shorter than 13 characters or those characters are
        /// not a number.
        /// </summary>
        public Boolean CompareTimeString(string strTimeX, ref string strTimeY)
        {
            DateTime myLogDateTime;
            myLogDateTime= new DateTime();
            double nHour = Convert.ToDouble(strTimeX.Substring(11,2));
            myLogDateTime.AddHours(nHour);
            
            return true;
        }

        /// <summary>
        /// Sends a backup's text summary to the debug stream; a failure is printed to the console
        /// and does not stop the listing.
        /// </summary>
        private void Report(string strReport)
        {
            try
            {
                WriteDebug(strReport);
            }
            catch (Exception e)
            {
                System.Console.WriteLine(System.Runtime.InteropServices.Marshal.GetLastWin32Error());
                string strMessage = e.Message;
                System.Console.WriteLine(strMessage);
            }
        }
        #endregion

        #region IDisposable
        public bool bDisposed = false;
        /// <summary>
        /// Flushes the service provider cache once; the finally block drops the agent and marks the
        /// object disposed even if the flush throws.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (!this.bDisposed)
                {
                    SmSqlServiceFactory.FlushProviderCache();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                this.agent = null;
                this.bDisposed = true;
            }
        }
        #endregion
        #region EndProcessing
        /// <summary>
        /// Prints the number of processed backups and warns when there were none; any exception
        /// here is swallowed so the count report cannot fail the cmdlet.
        /// </summary>
        protected override void EndProcessing()
        {
            try
            {
                System.Console.WriteLine("Number of Backups = " + nBackups + ".");

                // nBackups includes duplicates, so this warning appears only when no backup set
                // was reached at all.
                if (nBackups <= 0)
                {
                    WriteWarning("No backups found for the specified input parameters.\nPlease verify the input.");
                }
                base.EndProcessing();
            }
            catch (Exception)
            {
            }
        }
        #endregion


        /// <summary>
        /// Returns true if a backup with the same name, database and instance (ignoring case) was
        /// already seen; otherwise adds bk to the seen list and returns false, so calling it also
        /// records the backup. Backup, Database and Instance are expected to be non-null.
        /// </summary>
        private bool IsDuplicate(SmSQLBackup bk)
        {
            bool isDupl = false;

            // A null backup is reported as a duplicate so that it is never written.
            if (bk == null)
                return true;

            foreach (var bkup in this.bkups)
            {
                if ((bk.Backup.ToLower() == bkup.Backup.ToLower()) && (bk.Database.ToLower() == bkup.Database.ToLower())
                    && (bk.Instance.ToLower() == bkup.Instance.ToLower()))
                {
                    isDupl = true;
                    break;
                }
            }

            // Recording happens here, so a second call with the same backup returns true.
            if (!isDupl)
            {
                bkups.Add(bk);
            }
            return isDupl;
        }

        /// <summary>
        /// Accepts a SnapInfo path for a remote instance only when, after trimming, it is
        /// non-empty, exists and has at least one subdirectory; each rejection prints its reason.
        /// </summary>
        private bool IsOtherServerMetadataPath(string strPath)
        {
            bool isValid = true;

            if (string.IsNullOrEmpty(strPath) || string.IsNullOrEmpty(strPath.Trim()))
            {
                Console.WriteLine("Error: Empty SnapInfo directory. A valid SnapInfo directory must be provided for remote server backups.");
                return false;
            }

            strPath = strPath.Trim();
            // Existence is checked on the trimmed path, which is also the path listed below.
            if (!Directory.Exists(strPath))
            {
                Console.WriteLine("Error: The SnapInfo directory input does not exist. A valid SnapInfo directory must be provided for remote server backups.");
                return false;
            }

            try
            {
                DirectoryInfo d = new DirectoryInfo(strPath);
                // Only the top level is listed; one subdirectory of any name is enough to pass.
                DirectoryInfo[] Dirs = d.GetDirectories("*", SearchOption.TopDirectoryOnly); //Getting SQL Server Instances               
                if (Dirs.GetLength(0) <= 0)
                {
                    isValid = false;
                }
            }
            catch (System.IO.FileNotFoundException)
            {
                isValid = false;
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                isValid = false;
            }
            catch
            {

            }

            // Exceptions other than the two not-found kinds are ignored by the empty catch and
            // leave the path accepted.
            if (!isValid)
            {
                Console.WriteLine("The specified SnapInfo directory is missing some of the required snapinfo metadata files (e.g. no directories exist below the snapinfo directory path specified). Please provide a valid SnapInfo path.");
            }

            return isValid;
        }

       
        /// <summary>
        /// Finds Start index for restore
        /// </summary>
        /// <param name="nFullBkupLastLSN">RestoreSets[myIndex].nLastLSN</param>
        /// <param name="cLogSets">RestoreSets[myIndex].cLogSets; </param>
        /// <param name="pLogSet">RestoreSets[myIndex].pLogSet</param>
        /// <param name="nIndex"> return restore start Index</param>
        public bool GetLogIndexRestoreOnLSN(decimal nFullBkupLastLSN, UInt64 cLogSets, SmSqlDataSetBackup[] pLogSet, ref int nIndex)
        {
            // Finds the first log whose first LSN is at or below the full backup's last LSN and
            // whose last LSN is more than one above it. For a full backup ending at LSN 150, a log
            // covering [100,151] is skipped because 151 is not greater than 151, and a log
            // covering [100,200] is chosen.
            int nStartLogIndex = 0;
            for (nStartLogIndex = 0; nStartLogIndex < (int)cLogSets; nStartLogIndex++)
            {
                try
                {
                    // An exception while reading one log is written as a non-terminating error,
                    // and the search continues with the next log.
                    if ((pLogSet[nStartLogIndex].nFirstLSN <= nFullBkupLastLSN) &&
                        ((nFullBkupLastLSN + 1) < pLogSet[nStartLogIndex].nLastLSN))
                    {
                        nIndex = nStartLogIndex;
                        break;
                    }


                }
                catch (Exception ex)
                {
                    string strEx = "An Error occurred while getting the transaction log backup index based on LSN.\nDetails: " + SMSQLErrorHandler.FormatEx(ex);
                    WriteError(new ErrorRecord(new Exception(strEx), "[Error occurred while retrieving Log Index available for Restore]", ErrorCategory.InvalidResult, this));
                }

            }

            // After the loop, nIndex is the matching position, or the log count when no log
            // matched, which selects no logs; the method returns true in both cases.
            nIndex = nStartLogIndex;
            return true;
        }

          
    }
}
