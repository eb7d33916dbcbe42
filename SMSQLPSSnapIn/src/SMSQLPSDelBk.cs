/*
 * Implements a PowerShell cmdlet that finds one named backup of one database on a SQL Server
 * instance and asks a remote service to delete it. ProcessRecord connects through an SMSQLPSAgent,
 * checks the SnapVaultSecondary input, and lets GetSetInputData load the restore dataset tree into
 * m_pDataset. It then walks that tree from instance to database to filegroup to full backup set;
 * LoadDatabaseBackups fills database-level branches on demand along the way. Vdisk instances are
 * matched on instance/database pairs and handed to Delete, while other instances are matched by
 * rebuilding each backup's name and comparing it with the Backup parameter. Stream-based backups
 * go to DeleteStreamFullBackup, which builds a file path; all other backups go through
 * m_BkupDtInfo to DeleteSingleBackup. Every path that sends a delete request sets bDeletedBackup,
 * and the finally block in ProcessRecord reads that flag to report a backup that was not found.
 */
namespace SMSQLPSSnapIn
{
    using System;
    using System.Collections.Generic;
    using System.Management.Automation;
    using System.ServiceModel;
    using System.Text;
    using GaldaLor.SnapManager.SMSQLServices;
    using SMSQLClientCommon;

    /// <summary>
    /// Registers the cmdlet as verb "delete" and noun "backup". SupportsShouldProcess adds -WhatIf
    /// and -Confirm, which the ShouldProcess calls before each delete honour. Because the class
    /// implements IDisposable, PowerShell calls Dispose once the pipeline has finished with the
    /// cmdlet.
    /// </summary>
    [Cmdlet("delete", "backup", SupportsShouldProcess = true)]
    public class SMSQLPSDelBk : Cmdlet, IDisposable
    {
        /// <summary>
        /// Holds the string parameters. Most of the properties below only read and write fields of
        /// this object, so the values live here and not in the properties.
        /// </summary>
        private SMSQLPSDeldata m_inputs = new SMSQLPSDeldata();
        /// <summary>
        /// ProcessRecord replaces this with an agent bound to Server. Every provider call (restore,
        /// admin, backup, delete) goes through agent.m_PSPrvdr, so those calls assume the
        /// replacement has already happened.
        /// </summary>
        private SMSQLPSAgent agent = new SMSQLPSAgent();
        /// <summary>
        /// Set to true just before a delete request is sent, whether or not that request then
        /// succeeds. CheckforBackupLookupErrors writes the "could not be found" error only while
        /// this is still false.
        /// </summary>
        public bool bDeletedBackup = false;
        /// <summary>
        /// The restore dataset tree. pDBsSet holds instances (count cInstances), each with pDbSet
        /// databases (cDBs), each with pFGSet filegroups (cFGs), each with pFullSet full backup
        /// sets (cSets). GetSetInputData replaces the whole object through an out parameter.
        /// </summary>
        private SmSqlDataSetInstances m_pDataset = new SmSqlDataSetInstances();
        /// <summary>
        /// Set in GetSetInputData from a client registry value. When true, database branches are
        /// fetched one at a time by LoadDatabaseBackups, and FindVdiskDatabaseBackup really
        /// searches instead of returning true.
        /// </summary>
        public bool m_bEnableOnDemandExpand = false;
        /// <summary>
        /// The delete request. It receives the filegroup and full-backup indices of the match, then
        /// whatever GetOtherConcurrentBackups adds through ref, then the secondary filer/volume
        /// pairs, and is finally passed to DeleteSingleBackup.
        /// </summary>
        private SmSqlBackupDataInfo m_BkupDtInfo = new SmSqlBackupDataInfo();
        private SmSqlDataSetDatabase ppRestoreDbset = new SmSqlDataSetDatabase();
        /// <summary>
        /// The database node given to GetOtherConcurrentBackups. The scan loops reassign it for
        /// each database they visit, so its value depends on where the last loop stopped.
        /// </summary>
        public SmSqlDataSetDatabase pRestoreDbSet = new SmSqlDataSetDatabase();


        /// <summary>
        /// The server that the agent connects to and that the error texts name. It is optional, but
        /// it is passed to ConnectToSMSQL and GetOneInstanceDataSets unchanged, null included.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("svr")]
        public string Server
        {
            get { return this.m_inputs.m_strServer; }
            set { this.m_inputs.m_strServer = value; }
        }

        /// <summary>
        /// Passed together with Server and Password to HandleAuthenticationMode before the
        /// connection is opened.
        /// </summary>
        [Alias("usr")]
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string UserName
        {
            get { return this.m_inputs.m_strUserName; }
            set { this.m_inputs.m_strUserName = value; }
        }

        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("pwd")]
        public string Password
        {
            get { return this.m_inputs.m_strPassword; }
            set { this.m_inputs.m_strPassword = value; }
        }

        /// <summary>
        /// The SQL Server instance. SmSqlSrvName splits it into a host root and an instance leaf.
        /// The whole value is also compared, ignoring case, with the instance names stored in vdisk
        /// backups.
        /// </summary>
        [Alias("inst")]
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        public string ServerInstance
        {
            get { return this.m_inputs.m_strSqlSrvInstance; }
            set { this.m_inputs.m_strSqlSrvInstance = value; }
        }

        /// <summary>
        /// Compared, ignoring case, with wszDbName on non-vdisk nodes and with the database names
        /// stored in vdisk backup lists.
        /// </summary>
        [Alias("d")]
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        public string Database
        {
            get { return this.m_inputs.m_strDBName; }
            set { this.m_inputs.m_strDBName = value; }
        }

        /// <summary>
        /// Compared, ignoring case, with names rebuilt from each backup set. For host "H1" the
        /// rebuilt names look like "sqlsnap__H1__Recent", "sqlsnap__H1__Daily__Recent",
        /// "sqlsnap__H1__Weekly__Recent", or "sqlsnap__H1_" plus the timestamp minus its first
        /// character, optionally followed by "__Daily" or "__Weekly".
        /// </summary>
        [Alias("bkup")]
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        public string Backup
        {
            get { return this.m_inputs.strBackup; }
            set { this.m_inputs.strBackup = value; }
        }

        /// <summary>
        /// Passed to every error and output helper. When set, CheckforBackupLookupErrors also
        /// writes the not-found exception to the pipeline as an ordinary object.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter apicontext
        {
            get
            {
                return _apicontext;
            }
            set
            {
                _apicontext = value;
            }
        }

        /// <summary>
        /// When set, a matched backup must have bRemoteBackup set, or the cmdlet stops with
        /// InvalidArgument. The flag is also passed to DeleteSingleBackup.
        /// </summary>
        [Alias("arcbk")]
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter ArchiveBackup
        {
            get
            {
                return bArchiveBackup;
            }
            set
            {
                bArchiveBackup = value;
            }
        }

        /// <summary>
        /// The first element is a pair count and the rest are "filer:volume" entries. For example,
        /// {"2", "f1:v1", "f2:v2"} passes ValidateRemoteVolumesParam, while {"2", "f1:v1"} fails it
        /// because the count does not match.
        /// </summary>
        [Alias("vaultsec")]
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string[] SnapVaultSecondary
        {
            get { return this.m_inputs.m_strRemoteVolumes; }
            set { this.m_inputs.m_strRemoteVolumes = value; }
        }

        private bool bArchiveBackup = false;
        public bool _apicontext = false;
        /// <summary>
        /// Makes the provider cache flush in Dispose happen once only.
        /// </summary>
        public bool bDisposed = false;

        /// <summary>
        /// Runs once before any pipeline input. The status strings are written with WriteObject, so
        /// they show up as output objects, not as verbose text.
        /// </summary>
        protected override void BeginProcessing()
        {
            WriteVerbose("Starting delete-backup");
            WriteDebug("delete-backup::BeginProcessing");

            WriteObject("Initializing [delete-backup]");
            SMSQLPSAgent.SetBranding(this);

        }

        /// <summary>
        /// For given database, load its backup list
        /// </summary>
        /// <param name="nInstanceIndex">database instance's index</param>
        /// <param name="nDbIndex">database's index</param>
        public void LoadDatabaseBackups(UInt64 nInstanceIndex, UInt64 nDbIndex)
        {
            // Expects valid indices into m_pDataset. On success the database node at
            // (nInstanceIndex, nDbIndex) holds its filegroups and backup sets, which the callers
            // then read through cFGs and pFGSet.
            String wszErrMsg = String.Empty;

            try
            {
                //on deman load was set off
                if (!m_bEnableOnDemandExpand)
                {
                    // With on-demand expansion off, the node is left as GetRestoreDataSets
                    // returned it.
                    return;
                }

                //check if this database backup was already loaded before, hence no need to perform another discovery
                if (m_pDataset.pDBsSet[nInstanceIndex].pDbSet[nDbIndex].cFGs > 0)
                {
                    // A cFGs above zero is taken to mean the node was already filled, so a node
                    // that comes back with zero filegroups is fetched again on every call.
                    WriteVerbose(String.Format("Found previously loaded database rdset:{0} db:{1} with vfilegroups:{2} with server:{3} via vdisk:{4}",
                                                nInstanceIndex,
                                                nDbIndex,
                                                m_pDataset.pDBsSet[nInstanceIndex].pDbSet[nDbIndex].cFGs,
                                                m_pDataset.pDBsSet[nInstanceIndex].wszServer,
                                                m_pDataset.pDBsSet[nInstanceIndex].bByVdisk));
                    return;
                }

                //get host details
                String wszHost = m_pDataset.wszHost;
                String opHostname = null;
                // Both host strings are passed by ref, so the helper may replace the dataset-level
                // host and fill opHostname before they are used in the fetch.
                SmSqlPSDenaliHelper.GetHostNamesBySmSqlDataSetInstances(m_pDataset, (int)nInstanceIndex, ref wszHost, ref opHostname);
                // The database node is passed by ref, so the service fills the filegroups and
                // backup sets inside m_pDataset itself. The later reads of cFGs and pFGSet in
                // ProcessRecord and Delete depend on this write.
                agent.m_PSPrvdr.restore.GetOneDbDataSets(m_pDataset.pDBsSet[nInstanceIndex].wszServer,
                                                          m_pDataset.pDBsSet[nInstanceIndex].bByVdisk,
                                                          wszHost, ref m_pDataset.pDBsSet[nInstanceIndex].pDbSet[nDbIndex],
                                                          false, opHostname, false);
            }
            catch (FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> ex)
            {
                // Both catch blocks build the same message from the server name, the two indices
                // and the vdisk flag. This method adds no rethrow of its own; what happens next is
                // up to SmSqlErrorPs.WriteException.
                wszErrMsg = "Failed to retrieve one databases list of backups '" + m_pDataset.pDBsSet[nInstanceIndex].wszServer + "-" + nInstanceIndex.ToString() + "-" + nDbIndex.ToString() + "-" + m_pDataset.pDBsSet[nInstanceIndex].bByVdisk.ToString() + "' from SnapManger for SQL Server.";
                SmSqlErrorPs.WriteException(this, ex, wszErrMsg, ErrorCategory.ObjectNotFound, wszErrMsg, this.apicontext);
            }
            catch (Exception ex)
            {
                wszErrMsg = "Failed to retrieve one databases list of backups '" + m_pDataset.pDBsSet[nInstanceIndex].wszServer + "-" + nInstanceIndex.ToString() + "-" + nDbIndex.ToString() + "-" + m_pDataset.pDBsSet[nInstanceIndex].bByVdisk.ToString() + "' from SnapManger for SQL Server.";
                SmSqlErrorPs.WriteException(this, ex, wszErrMsg, ErrorCategory.ObjectNotFound, wszErrMsg, this.apicontext);
            }

        }

        /// <summary>
        /// For given vdisk database, validate if matching backup exist
        /// </summary>
        /// <param name="nInstanceIndex"></param>
        /// <param name="nDbIndex"></param>
        /// <returns></returns>
        public bool FindVdiskDatabaseBackup(UInt64 nInstanceIndex, UInt64 nDbIndex)
        {
            // Searches the parallel arrays ppwszvInstance and ppwszvDbName of one vdisk database
            // node for the pair ServerInstance/Database. It returns true on a hit, or without
            // searching when on-demand expansion is off, and false on every other path, including
            // errors.
            String wszErrMsg = String.Empty;

            try
            {
                //on deman load was set off
                if (!m_bEnableOnDemandExpand)
                {
                    return true;
                }

                //at this point we should have already fetched vdisk DB level details only  (only current instance is important eg: PVT)
                //hence expecting following to be false
                //or,this call was expected to be used for vdisk based only
                if (!string.IsNullOrEmpty(m_pDataset.pDBsSet[nInstanceIndex].pDbSet[nDbIndex].wszDbName)
                    || (m_pDataset.pDBsSet[nInstanceIndex].bByVdisk == false))
                {
                    // A vdisk node is expected to have an empty wszDbName because its real names
                    // sit in the vdisk arrays. A named node, or a node of a non-vdisk instance, is
                    // rejected here; the catch below reports this and the method returns false.
                    throw new Exception("Invalid call to search non-vdisk backups with vdisk code");

                }

                //check for vdisk details
                SmSqlDataSetDatabase oneDb = m_pDataset.pDBsSet[nInstanceIndex].pDbSet[nDbIndex];
                // If either name list is null or empty, false is returned without an error, and
                // ProcessRecord moves on to the next database node.
                if (global::SMSQLClientCommon.SmSqlHelper.IsArrayEmpty(oneDb.ppwszvInstance) || global::SMSQLClientCommon.SmSqlHelper.IsArrayEmpty(oneDb.ppwszvDbName))
                {
                    WriteVerbose("Empty list of database or instance names in backup loaded for restore");
                    return false;
                }

                //basic sanity check
                if (oneDb.ppwszvDbName.Length != oneDb.ppwszvInstance.Length)
                {
                    // Position i in both arrays describes one database (instance i, database i),
                    // so lengths such as ins:3 db:2 cannot be paired and raise an error, which is
                    // caught below.
                    wszErrMsg = String.Format("Searching backups for restore found mismatch instance and database counts, ins:{0} db:{1}",
                                                oneDb.ppwszvInstance.Length,
                                                oneDb.ppwszvDbName.Length);
                    throw new Exception(wszErrMsg);
                }


                int i = 0;
                for (i = 0; i < oneDb.ppwszvInstance.Length; i++)
                {
                    // Both comparisons ignore case. For example, ServerInstance "HOST\SQL1" with
                    // Database "Sales" matches the entry "host\sql1"/"SALES" at any position, and
                    // the first match wins.
                    if ((String.Compare(ServerInstance, oneDb.ppwszvInstance[i], true) == 0)
                     && (String.Compare(Database, oneDb.ppwszvDbName[i], true) == 0))
                    {
                        //found
                        WriteVerbose(String.Format("Found {0} in rdSet:{1} database:{2} vdisk backup Item:{3}",
                                                    ServerInstance + "-" + Database,
                                                    nInstanceIndex,
                                                    nDbIndex,
                                                    i));
                        return true;
                    }
                }


            }
            catch (Exception ex)
            {
                // Catches the two exceptions thrown above as well as any others; after the report,
                // control falls through to return false.
                wszErrMsg = ex.Message;
                SmSqlErrorPs.WriteException(this, ex, wszErrMsg, ErrorCategory.ObjectNotFound, wszErrMsg, this.apicontext);
            }

            return false;
        }

        /// <summary>
        /// This function will retreive the restoredataset information
        /// </summary>
        public void GetSetInputData()
        {
            // Reads the on-demand flag, defaulting to true. If the read throws, the empty catch
            // leaves m_bEnableOnDemandExpand at its previous value, which is false on a first
            // call.
            try
            {
                m_bEnableOnDemandExpand = SMSQLClientReg.GetBool(global::SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_KEY_ONDEMAND_RESTORETREE, true);
            }
            catch { }

            if (ArchiveBackup == true)
            {
                WriteObject("Archived backup deletion: Yes");
            }
            else
            {
                WriteObject("Archived backup deletion: No");
            }

            // Only the host-root part of ServerInstance is used for the restore dataset query; the
            // instance part is matched later in ProcessRecord.
            SmSqlSrvName srvName = new SmSqlSrvName(ServerInstance);
            string wszHostRoot = srvName.GetHostRoot();

            WriteObject("Retrieving Restore Datasets: [processing]");
            try
            {
                // Replaces m_pDataset entirely, and passes the on-demand flag so the service can
                // decide how much of the tree to return. Whether database branches arrive filled
                // in depends on that flag.
                agent.m_PSPrvdr.restore.GetRestoreDataSets(out m_pDataset, wszHostRoot, null, false, m_bEnableOnDemandExpand, true);
                WriteObject("Retrieving Restore Datasets: [completed]");
            }
            catch (FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> ex)
            {
                // Failure here stops the cmdlet. The message is the title plus the fault detail;
                // for example, "...Server [S1]Details: text\n[Error Code: 5]" (the detail is
                // appended with no separator). The text is written as output and then wrapped in a
                // terminating ErrorRecord.
                SMSQLPSAgent.WriteObject(this, ex, apicontext);
                String strErrorText = "\nFailed to retrieve Backup Datasets from Server [" + this.Server + "]";

                if (ex.Detail != null)
                {
                    // #3 - Detailed Message.
                    if (string.IsNullOrEmpty(ex.Detail.Message) == false)
                    {
                        strErrorText += "Details: " + ex.Detail.Message + "\n";
                    }

                    // #4 - Error Code.
                    strErrorText += "[Error Code: " + ex.Detail.ErrorCode.ToString() + "]";
                }

                // #5 - Display Error Message.
                WriteObject(strErrorText);

                Exception exc = new Exception(strErrorText);
                // #7 - throw exception.
                this.ThrowTerminatingError(new ErrorRecord(exc, "[Failed to retrieve Backup sets]", ErrorCategory.OpenError, this));
            }
            catch (Exception ex)
            {
                // Non-fault exceptions get the same title plus SMSQLErrorHandler.Format text. They
                // also end in a terminating error, which ProcessRecord's outer catch then
                // receives.
                SMSQLPSAgent.WriteObject(this, ex, apicontext);

                // #1 - Error Message Title.
                string wszErrorText = "\nFailed to retrieve Backup Datasets from Server [" + this.Server + "]";

                // #2 - Details of the error message.
                wszErrorText += "\nDetails:" + SMSQLErrorHandler.Format(ex);

                // #3 - Display Error Message.
                WriteObject(wszErrorText);

                Exception exc = new Exception(wszErrorText);
                // #4 - throw exception.
                this.ThrowTerminatingError(new ErrorRecord(exc, "[Failed to retrieve Backup sets]", ErrorCategory.OpenError, this));

            }

        }


        protected override void ProcessRecord()
        {
            // Every ThrowTerminatingError below works by throwing, so inside this try it lands in
            // the outer catch (Exception) and is raised again as a second terminating error. The
            // finally block runs on every exit path.
            try
            {

                WriteDebug("delete-backup::processrecord-begin");

                // #1: One time - SMSQL Server name validation.
                agent = new SMSQLPSAgent(this.Server, this);

                // Hands the credentials to the agent before ConnectToSMSQL, so the connection uses
                // the chosen authentication mode.
                agent.HandleAuthenticationMode(this, Server, UserName, Password);

                string strMessage = String.Empty;
                int Count_found = 0;
                int index_dbs = -1;
                // Takes ConnectToSMSQL's return code; 0 means connected, and any other value stops
                // the cmdlet.
                uint rc = 0;
                // connect to sql server instance
                agent.info = new SMPSDatabaseInfo();
                // Registers ServerInstance in lstInstances, keyed and valued by the same string.
                agent.info.lstInstances[this.ServerInstance] = this.ServerInstance;

                WriteObject("Connecting to server: [" + Server + "] [processing]");
                rc = agent.ConnectToSMSQL(Server);
                if (rc == 0)
                {
                    WriteObject("Connecting to server: [" + Server + "] [completed]");
                }
                else
                {
                    WriteObject("Failed to connect to Server: [" + Server + "]");
                    this.ThrowTerminatingError(new ErrorRecord(new Exception("Failed to invoke the backup operation."), "[new-backup failed]", ErrorCategory.OpenError, this));
                    return;
                }

                //validate remote volumes
                if (!ValidateRemoteVolumesParam())
                {
                    // Bad SnapVaultSecondary input stops the cmdlet here, before any restore data
                    // is fetched, so no service load is spent on input that would fail later.
                    WriteObject("\nInvalid Input: Please provide snapvault secondary volume and storage system details.");
                    this.ThrowTerminatingError(new ErrorRecord(new Exception("Please specify the correct snapVault secondary volume required for the delete using <storage system:volume name> format"), "[Invalid Input]", ErrorCategory.OpenError, this));
                }

                // Retreive the Restore Datasets Info
                GetSetInputData();

                // Reused in the non-vdisk path as the number of backup sets in the current
                // filegroup.
                ulong nTotalBackups = 0;

                bool bFound = false;

                if (m_pDataset != null)
                {
                    String wszCatch1Msg = String.Empty;

                    // Visits every instance of the tree. bFound is reset for each instance, and
                    // again for each set and entry below.
                    for (ulong i = 0; i < m_pDataset.cInstances; i++)
                    {
                        bFound = false;

                        //make sure one time loading of db sets gets loaded - only if user has fetched at least one backup for restore 

                        try
                        {
                            // An instance node whose database list is null or empty is filled once
                            // through GetOneInstanceDataSets. The node is passed by ref, so cDBs
                            // and pDbSet are readable right after.
                            if (m_pDataset.pDBsSet[i].pDbSet == null ||
                               (m_pDataset.pDBsSet[i].pDbSet != null && m_pDataset.pDBsSet[i].pDbSet.Length == 0))
                            {
                                WriteVerbose("Retrieving Restore Datasets for Instance [" + m_pDataset.pDBsSet[i].wszServer + "][processing]");
                                agent.m_PSPrvdr.admin.GetOneInstanceDataSets(m_pDataset.pDBsSet[i].wszServer, Server, ref m_pDataset.pDBsSet[i], null);
                                WriteVerbose("Retrieving Restore Datasets for Instance [" + m_pDataset.pDBsSet[i].wszServer + "][completed]");
                            }
                        }
                        catch (FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> e3)
                        {
                            // Failure to load an instance's databases stops the cmdlet. The
                            // message names ServerInstance rather than the instance node being
                            // loaded.
                            SMSQLPSAgent.WriteObject(this, e3, apicontext);

                            // #1 - Error Message Title.
                            wszCatch1Msg = "\nFailed to retrieve Backup Datasets for SQL Instance [" + this.ServerInstance + "]";

                            if (e3.Detail != null)
                            {
                                // #2 - Detailed Message.
                                if (String.IsNullOrEmpty(e3.Detail.Message) == false)
                                {
                                    wszCatch1Msg += "Details: " + e3.Detail.Message + "\n";
                                }

                                // #3 - Error Code.
                                wszCatch1Msg += "[Error Code: " + e3.Detail.ErrorCode.ToString() + "]";
                            }

                            // #4 - Display Error Message.
                            WriteObject(wszCatch1Msg);

                            Exception exc = new Exception(wszCatch1Msg);
                            // #6 - throw exception.
                            this.ThrowTerminatingError(new ErrorRecord(exc, "[Failed to retrieve Backup sets for SQL Instance]", ErrorCategory.OpenError, this));
                            return;
                        }
                        catch (Exception e4)
                        {
                            SMSQLPSAgent.WriteObject(this, e4, apicontext);

                            // #1 - Error Message Title.
                            wszCatch1Msg = "\nFailed to retrieve Backup Datasets for SQL Instance  [" + ServerInstance + "]";

                            // #2 - Details of the error message.
                            wszCatch1Msg += "\nDetails:" + SMSQLErrorHandler.Format(e4);

                            // #3 - Display Error Message.
                            WriteObject(wszCatch1Msg);

                            Exception exc = new Exception(wszCatch1Msg);
                            // #4 - throw exception.
                            this.ThrowTerminatingError(new ErrorRecord(exc, "[Failed to retrieve Backup sets for SQL Instance]", ErrorCategory.OpenError, this));
                            return;
                        }

                        // Read after the possible fill above, so it counts the databases just
                        // loaded.
                        ulong nTotalDBs = m_pDataset.pDBsSet[i].cDBs;
                        SmSqlSrvName server_leaf = new SmSqlSrvName(ServerInstance);
                        string leaf_server_name = server_leaf.GetInstanceLeaf();
                        // The instance leaf selects matching non-vdisk instance nodes, and the
                        // host root is the host passed to GetOtherConcurrentBackups in the
                        // non-vdisk path.
                        String wszHost = server_leaf.GetHostRoot();


                        //for VDISK based we hit just one set, for non-vdisk we need to find server,db and loop over datasets till we find one that matches our search criteria
                        if (m_pDataset.pDBsSet[i].bByVdisk)
                        {
                            // Vdisk path: each database node is checked with
                            // FindVdiskDatabaseBackup, loaded, and then every full set's
                            // pByVdiskSet list of instance/database pairs is scanned for
                            // ServerInstance and Database.
                            for (ulong j = 0; j < nTotalDBs; j++)
                            {
                                if (FindVdiskDatabaseBackup(i, j))
                                {
                                    //found vdisk backup, we just have to load now
                                    //make sure one time loading of db sets happens
                                    LoadDatabaseBackups(i, j);

                                    ulong fgCount = m_pDataset.pDBsSet[i].pDbSet[j].cFGs;
                                    for (ulong k = 0; k < fgCount; k++)
                                    {                                        
                                        ulong nTotalBackupSets = m_pDataset.pDBsSet[i].pDbSet[j].pFGSet[k].cSets;

                                        for (ulong l = 0; l < nTotalBackupSets; l++)
                                        {
                                            // cByVdiskDbs gives the number of pairs, which are
                                            // read from ppwszInstance and ppwszDbName at the same
                                            // index m.
                                            ulong dbSetCount = m_pDataset.pDBsSet[i].pDbSet[j].pFGSet[k].pFullSet[l].pByVdiskSet.cByVdiskDbs;
                                            bFound = false;

                                            for (ulong m = 0; m < dbSetCount; m++)
                                            {
                                                bFound = false;

                                                // ToLower on both sides makes the comparison ignore
                                                // case. For example, "HOST\SQL1"/"Sales" matches
                                                // "host\sql1"/"sales".
                                                if (this.ServerInstance.ToLower() == m_pDataset.pDBsSet[i].pDbSet[j].pFGSet[k].pFullSet[l].pByVdiskSet.ppwszInstance[m].ToLower() &&
                                                    Database.ToLower() == m_pDataset.pDBsSet[i].pDbSet[j].pFGSet[k].pFullSet[l].pByVdiskSet.ppwszDbName[m].ToLower())
                                                {
                                                    bFound = true;
                                                }
                                                if (bFound)
                                                {
                                                    Count_found++;

                                                    bool bRecentFound = false;
                                                    string strTemp = string.Empty;
                                                    // The first matching pair hands the work to Delete.
                                                    // Delete scans every database of instance i again,
                                                    // matches backups by name, and performs the
                                                    // confirmation and the deletion.
                                                    Delete(strMessage, (int)i, (int)j, ((int)j + 1), (int)k, (int)l, (int)m,
                                                            m_pDataset, ref bRecentFound, ref strTemp);
                                                    // Ends ProcessRecord after the first vdisk match.
                                                    // The finally block still runs and checks
                                                    // bDeletedBackup.
                                                    return;
                                                }

                                                if (index_dbs != -1)
                                                {
                                                    break;
                                                }
                                            }

                                            if (index_dbs != -1)
                                                break;
                                        }

                                        if (index_dbs != -1)
                                            break;
                                    }

                                }

                            }
                        }
                        else
                        {
                            // Non-vdisk path: the instance node is used only when its wszServer
                            // equals the instance leaf of ServerInstance, ignoring case.
                            if (leaf_server_name.ToLower() == m_pDataset.pDBsSet[i].wszServer.ToLower())
                            {

                                // The set scan starts at zero, so every full set of every
                                // filegroup is visited.
                                ulong nStart = 0;

                                for (ulong j = 0; j < nTotalDBs; j++)
                                {
                                    //instance name
                                    pRestoreDbSet = m_pDataset.pDBsSet[i].pDbSet[j];

                                    // Compares the database name ignoring case; only a matching
                                    // node is loaded and scanned.
                                    if (Database.ToLower() == m_pDataset.pDBsSet[i].pDbSet[j].wszDbName.ToLower())
                                    {
                                        //make sure one time loading of db sets happens
                                        LoadDatabaseBackups(i, j);

                                        // Read again after LoadDatabaseBackups, so
                                        // GetOtherConcurrentBackups gets the node as the load left
                                        // it.
                                        pRestoreDbSet = m_pDataset.pDBsSet[i].pDbSet[j];

                                        // k holds the filegroup count and o walks the filegroups
                                        // from 0 to k-1.
                                        for (ulong k = m_pDataset.pDBsSet[i].pDbSet[j].cFGs, o = 0; o < k; o++)
                                        {
                                            nTotalBackups = m_pDataset.pDBsSet[i].pDbSet[j].pFGSet[o].cSets;

                                            for (ulong l = nStart; l < nTotalBackups; l++)
                                            {
                                                // The timestamp carries a retention digit as its
                                                // first character, followed by the text used in
                                                // backup names. For example, "3abc" gives digit 3
                                                // and name text "abc".
                                                string strTimestamp = m_pDataset.pDBsSet[i].pDbSet[j].pFGSet[o].pFullSet[l].wszTimeStamp;
                                                WriteDebug("Time Stamp: " + strTimestamp);

                                                EnumRetentionType enumRetent = 0;
                                                // Parses the first character as an integer and casts
                                                // it to EnumRetentionType. A non-digit makes
                                                // Convert.ToInt32 throw, which reaches the outer
                                                // catch and stops the cmdlet.
                                                enumRetent = (EnumRetentionType)Convert.ToInt32(strTimestamp.Substring(0, 1));


                                                // The stored retention level decides the "__Daily"
                                                // or "__Weekly" suffix of names that are not
                                                // "Recent" names.
                                                EnumRetentionType enumablation = m_pDataset.pDBsSet[i].pDbSet[j].pFGSet[o].pFullSet[l].nRetentLevel;
                                                string wszAblation = "";
                                                string strBkName = "";
                                                // Traced for host "H1": the hourly digit gives
                                                // "sqlsnap__H1__Recent", daily gives
                                                // "sqlsnap__H1__Daily__Recent", and weekly gives
                                                // "sqlsnap__H1__Weekly__Recent".
                                                if (enumRetent == EnumRetentionType.RETENT_HOURLY)
                                                {
                                                    strBkName = "sqlsnap__" + m_pDataset.wszHost + "__Recent";
                                                }
                                                else if (enumRetent == EnumRetentionType.RETENT_DAILY)
                                                {
                                                    strBkName = "sqlsnap__" + m_pDataset.wszHost + "__Daily" + "__Recent";
                                                }
                                                else if (enumRetent == EnumRetentionType.RETENT_WEEKLY)
                                                {
                                                    strBkName = "sqlsnap__" + m_pDataset.wszHost + "__Weekly" + "__Recent";
                                                }
                                                else
                                                {
                                                    // Any other digit gives a timestamp name. For
                                                    // example, timestamp "5abc" with nRetentLevel
                                                    // RETENT_SS_WEEKLY gives "sqlsnap__H1_abc__Weekly";
                                                    // with any other level the suffix stays empty.
                                                    strBkName = "sqlsnap__" + m_pDataset.wszHost + "_" + strTimestamp.Substring(1);
                                                    switch (enumablation)
                                                    {
                                                        case EnumRetentionType.RETENT_SS_DAILY:
                                                            wszAblation = "__Daily";
                                                            break;

                                                        case EnumRetentionType.RETENT_SS_WEEKLY:
                                                            wszAblation = "__Weekly";
                                                            break;
                                                    }
                                                    strBkName += wszAblation;
                                                }

                                                if (strBkName.ToLower() == Backup.ToLower())
                                                {
                                                    // Records which filegroup and which full set
                                                    // matched, before the concurrency lookup and the
                                                    // delete both read m_BkupDtInfo.
                                                    m_BkupDtInfo.nFileGroupIndex = (int)o;
                                                    m_BkupDtInfo.nFullBkIndex = (int)l;

                                                    //if stream based backup then we should use new code flow
                                                    if (m_pDataset.pDBsSet[i].pDbSet[j].pFGSet[o].pFullSet[l].bStreamBased)
                                                    {
                                                        // A stream-based backup is deleted as a file by
                                                        // DeleteStreamFullBackup. That route skips the
                                                        // archive check and GetOtherConcurrentBackups, and
                                                        // ProcessRecord returns after it.
                                                        WriteVerbose("It is Stream based backup");
                                                        WriteDebug("Invoking - DeleteStreamFullBackup: [processing]");
                                                        DeleteStreamFullBackup(m_pDataset.wszHost, m_pDataset.pDBsSet[i].wszServer, m_pDataset.pDBsSet[i].pDbSet[j].wszDbSIFDir,
                                                                                m_pDataset.pDBsSet[i].pDbSet[j].pFGSet[o].wszFGName, m_pDataset.pDBsSet[i].pDbSet[j].wszDbName,
                                                                                m_pDataset.pDBsSet[i].pDbSet[j].pFGSet[o].pFullSet[l].wszTimeStamp);
                                                        WriteDebug("Invoking - DeleteStreamFullBackup: [completed]");
                                                        return;
                                                    }

                                                    if (ArchiveBackup == true)
                                                    {
                                                        if (m_pDataset.pDBsSet[i].pDbSet[j].pFGSet[o].pFullSet[l].bRemoteBackup == false)
                                                        {
                                                            // Asking to delete an archived copy of a backup that
                                                            // has no remote copy stops the cmdlet before any
                                                            // service call.
                                                            this.ThrowTerminatingError(new ErrorRecord(new Exception("You are selecting to delete the archived backup, the selected backup does not have archived backup."), "The archived backup does not exist on the selected the backup!", ErrorCategory.InvalidArgument, this));
                                                            return;
                                                        }
                                                    }

                                                    try
                                                    {
                                                        WriteObject("Retrieving other concurrent Backups [processing]");
                                                        // Passes m_BkupDtInfo by ref so the service can add
                                                        // the backups taken together with this one before
                                                        // the delete request is sent.
                                                        agent.m_PSPrvdr.backup.GetOtherConcurrentBackups(pRestoreDbSet, ref m_BkupDtInfo, wszHost);
                                                        WriteObject("Retrieving other concurrent Backups [completed]");

                                                    }
                                                    catch (FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> e5)
                                                    {
                                                        SMSQLPSAgent.WriteObject(this, e5, apicontext);

                                                        // #1 - Error Message Title.
                                                        String wszErrorText = "\nFailed to retrieve other Concurrent Backups";

                                                        if (e5.Detail != null)
                                                        {
                                                            // #2 - Detailed Message.
                                                            if (string.IsNullOrEmpty(e5.Detail.Message) == false)
                                                            {
                                                                wszErrorText += "Details: " + e5.Detail.Message + "\n";
                                                            }

                                                            // #3 - Error Code.
                                                            wszErrorText += "[Error Code: " + e5.Detail.ErrorCode.ToString() + "]";
                                                        }

                                                        // #4 - Display Error Message.
                                                        WriteObject(wszErrorText);

                                                        Exception exc = new Exception(wszErrorText);
                                                        // #6 - throw exception.
                                                        this.ThrowTerminatingError(new ErrorRecord(exc, "[Failed to retrieve other concurrent Backup sets]", ErrorCategory.OpenError, this));
                                                        return;
                                                    }
                                                    catch (Exception e6)
                                                    {
                                                        SMSQLPSAgent.WriteObject(this, e6, apicontext);

                                                        // #1 - Error Message Title.
                                                        string wszErrorText = "\nFailed to retrieve other Concurrent Backups" + SMSQLErrorHandler.Format(e6);

                                                        WriteObject(wszErrorText);

                                                        Exception exc = new Exception(wszErrorText);
                                                        // #4 - throw exception.
                                                        this.ThrowTerminatingError(new ErrorRecord(exc, "[Failed to retrieve other concurrent Backup sets]", ErrorCategory.OpenError, this));
                                                        return;
                                                    }

                                                    // With -WhatIf, ShouldProcess returns false; with
                                                    // -Confirm it prompts the user. A cancel returns
                                                    // before bDeletedBackup is set, so
                                                    // CheckforBackupLookupErrors will still report the
                                                    // backup as not found.
                                                    if (!ShouldProcess("Please confirm you wish to delete the Backup [" + Backup + "]",
                                                                    "SnapManager for SQL Server"))
                                                    {
                                                        WriteVerbose("Exiting [delete-backup] operation as the Administrator cancelled the operation.");
                                                        return;
                                                    }
                                                    else
                                                    {
                                                        WriteVerbose("The [delete-backup] operation will continue as the Administrator has confirmed it.");
                                                    }

                                                    try
                                                    {
                                                        WriteObject("Deleting Backup [processing ]");

                                                        // Echoes the request object to the output before it
                                                        // is sent.
                                                        SMSQLPSAgent.WriteObject(this, m_BkupDtInfo, apicontext);
                                                        bDeletedBackup = true;
                                                        // Must run before DeleteSingleBackup so the
                                                        // filer/volume pairs are in the request. It may stop
                                                        // the cmdlet, and by then bDeletedBackup is already
                                                        // true.
                                                        PopulateSnapvaultSecondariesInput();

                                                        // Sends the filled request together with the
                                                        // ArchiveBackup flag.
                                                        agent.m_PSPrvdr.delete.DeleteSingleBackup(m_BkupDtInfo, ArchiveBackup);

                                                        WriteObject("Deleting Backup [completed ]");
                                                    }
                                                    catch (FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> e7)
                                                    {
                                                        SMSQLPSAgent.WriteObject(this, e7, apicontext);

                                                        // #1 - Error Message Title.
                                                        String wszErrorText = "\nAn Error occured while deleting Backup [" + Backup + "]";

                                                        if (e7.Detail != null)
                                                        {
                                                            // #2 - Detailed Message.
                                                            if (string.IsNullOrEmpty(e7.Detail.Message) == false)
                                                            {
                                                                wszErrorText += "Details: " + e7.Detail.Message + "\n";
                                                            }

                                                            // #3 - Error Code.
                                                            wszErrorText += "[Error Code: " + e7.Detail.ErrorCode.ToString() + "]";
                                                        }

                                                        // #4 - Display Error Message.
                                                        WriteObject(wszErrorText);

                                                        Exception exc = new Exception(wszErrorText);
                                                        // #6 - throw exception.
                                                        this.ThrowTerminatingError(new ErrorRecord(exc, "[Failed to delete Backup]", ErrorCategory.OpenError, this));
                                                        return;
                                                    }
                                                    catch (Exception e8)
                                                    {
                                                        SMSQLPSAgent.WriteObject(this, e8, apicontext);

                                                        // #1 - Error Message Title.
                                                        string wszErrorText = "\nAn Error occured while deleting Backup" + SMSQLErrorHandler.Format(e8);

                                                        WriteObject(wszErrorText);

                                                        Exception exc = new Exception(wszErrorText);
                                                        // #4 - throw exception.
                                                        this.ThrowTerminatingError(new ErrorRecord(exc, "[Failed to delete Backup]", ErrorCategory.OpenError, this));
                                                        return;
                                                    }
                                                }
                                            }
                                        }

                                    }

                                }
                            }
                        }
                    }

                }


            }
            catch (Exception ex)
            {
                // Reached by any exception in ProcessRecord, including those thrown by the
                // ThrowTerminatingError calls above. The full detail (FormatEx) goes to debug
                // output, and a shorter Format text goes into the final terminating error.
                SMSQLPSAgent.WriteObject(this, ex, apicontext);

                WriteDebug("An Error occured while executing delete-backup." +
                            "\nPlease check the SnapManager Reports/Windows EventLogs for more information." +
                            "\n Details: " + SMSQLErrorHandler.FormatEx(ex));
                this.ThrowTerminatingError(new ErrorRecord(new Exception("An Error occured while executing delete-backup." +
                                                                          "\n Details: " + SMSQLErrorHandler.Format(ex)),
                                                                          "[delete-backup :: operation failed]",
                                                                          ErrorCategory.OpenError, this));
            }
            finally
            {
                // Runs after success, after a cancel, and after terminating errors alike, so a
                // backup that was never sent for deletion is always reported as not found.
                CheckforBackupLookupErrors();
            }
        }

        public void CheckforBackupLookupErrors()
        {
            // Reports through WriteError, so the not-found case is a non-terminating error. Any
            // exception raised while writing, for example after the pipeline has already been
            // stopped, is swallowed by the two empty catches.
            try
            {
                if (bDeletedBackup == false)
                {
                    //build the message
                    string strErrorMsg = "Error: The backup specified for deletion could not be found. Please verify the input and retry the operation";

                    //process the error message
                    WriteError(
                        new ErrorRecord(
                        new Exception(strErrorMsg),
                        "Invalid Input",
                        ErrorCategory.InvalidArgument,
                        this));

                    //when api calls this cmdlet, we need to return with code
                    if (apicontext)
                    {
                        // For callers that read objects rather than the error stream, the same
                        // message is also written as an Exception object.
                        this.WriteObject(new Exception(strErrorMsg));
                    }
                }

            }
            catch (Exception)
            {
            }
            catch
            {
            }
        }



        protected override void EndProcessing()
        {
            // Any exception from the base EndProcessing is swallowed, so this step never fails the
            // cmdlet.
            try
            {
                base.EndProcessing();
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// cleanup code - called after instance timeout or cmdlet completes
        /// </summary>
        public void Dispose()
        {
            // The provider cache is flushed only on the first call. The finally block clears agent
            // and sets bDisposed even if the flush throws, so a later call does nothing.
            try
            {
                if (!bDisposed)
                {
                    GaldaLor.SnapManager.SMSQLServices.SmSqlServiceFactory.FlushProviderCache();
                }

            }
            catch (Exception )
            {
            }
            finally
            {
                                
                agent = null;
                bDisposed = true;
            }
        }

        public void Delete(string strBackupName, int m_nInstanceIndex, int m_nDBStartIndex, int m_nDBEndIndex,
                            int iFileGroupID, int iBackupSetID, int iVDiskID, SmSqlDataSetInstances m_pDataSet, ref bool bRecentFound, ref string strRetServer)
        {
            // Stays 0, so each filegroup's sets are scanned from index 0.
            UInt64 nTotalBackups = 0;

            // Scans every database of the given instance and matches by backup name alone, not by
            // the database name.
            int DBEndIndex = (int)m_pDataset.pDBsSet[m_nInstanceIndex].cDBs;
            for (int taskIndex = 0; taskIndex < DBEndIndex; taskIndex++)
            {
                //instance name
                pRestoreDbSet = m_pDataset.pDBsSet[m_nInstanceIndex].pDbSet[taskIndex];

                //make sure one time loading of db sets happens
                LoadDatabaseBackups((ulong)m_nInstanceIndex, (ulong)taskIndex);

                pRestoreDbSet = m_pDataset.pDBsSet[m_nInstanceIndex].pDbSet[taskIndex];

                UInt64 dbcount = m_pDataset.pDBsSet[m_nInstanceIndex].pDbSet[taskIndex].cFGs;

                for (UInt64 k = 0; k < dbcount; k++)
                {


                    // The set count is cast to int so it can bound the int loop index l.
                    int backupSetstart_Int = (int)m_pDataset.pDBsSet[m_nInstanceIndex].pDbSet[taskIndex].pFGSet[k].cSets;

                    for (int l = (int)nTotalBackups; l < backupSetstart_Int; l++)
                    {
                        string strTimestamp = m_pDataset.pDBsSet[m_nInstanceIndex].pDbSet[taskIndex].pFGSet[k].pFullSet[l].wszTimeStamp;
                        WriteDebug("Time Stamp: " + strTimestamp);

                        // Only two leading digits are told apart here: RETENT_NONE and
                        // RETENT_HOURLY. Any other digit leaves RETENT_NONE, so a daily or weekly
                        // digit yields the timestamp-based name in this method.
                        EnumRetentionType enumRetent = EnumRetentionType.RETENT_NONE;
                        if (Convert.ToInt32(strTimestamp.Substring(0, 1)) == (int)EnumRetentionType.RETENT_NONE)
                        {
                            enumRetent = EnumRetentionType.RETENT_NONE;
                        }
                        else if (Convert.ToInt32(strTimestamp.Substring(0, 1)) == (int)EnumRetentionType.RETENT_HOURLY)
                        {
                            enumRetent = EnumRetentionType.RETENT_HOURLY;
                        }

                        EnumRetentionType enumablation = m_pDataset.pDBsSet[m_nInstanceIndex].pDbSet[taskIndex].pFGSet[k].pFullSet[l].nRetentLevel;
                        string strAblation = "";
                        string strBkName = "";


                        if (enumRetent == EnumRetentionType.RETENT_HOURLY)
                        {
                            // For host "H1", a backup with the hourly digit is named
                            // "sqlsnap__H1__Recent".
                            strBkName = "sqlsnap__" + m_pDataset.wszHost + "__Recent";
                        }
                        else
                        {
                            // Otherwise the name is built from the timestamp. For example, "2abc"
                            // with nRetentLevel RETENT_SS_DAILY gives "sqlsnap__H1_abc__Daily".
                            strBkName = "sqlsnap__" + m_pDataset.wszHost + "_" + strTimestamp.Substring(1);
                            switch (enumablation)
                            {
                                case EnumRetentionType.RETENT_SS_DAILY:
                                    strAblation = "__Daily";
                                    break;

                                case EnumRetentionType.RETENT_SS_WEEKLY:
                                    strAblation = "__Weekly";
                                    break;
                            }
                            strBkName += strAblation;
                        }

                        if (strBkName.ToLower() == this.Backup.ToLower())
                        {
                            // Stores the matched indices in the shared request, just as the
                            // non-vdisk path of ProcessRecord does.
                            m_BkupDtInfo.nFileGroupIndex = (int)k;
                            m_BkupDtInfo.nFullBkIndex = l;

                            if (ArchiveBackup == true)
                            {
                                // Same archive rule as in ProcessRecord: an archived delete needs
                                // bRemoteBackup set on the matched set.
                                if (m_pDataset.pDBsSet[m_nInstanceIndex].pDbSet[taskIndex].pFGSet[k].pFullSet[l].bRemoteBackup == false)
                                {
                                    this.ThrowTerminatingError(new ErrorRecord(new Exception("You are selecting to delete the archived backup, the selected backup does not have archived backup."), "The archived backup does not exist on the selected the backup!", ErrorCategory.InvalidArgument, this));
                                    return;
                                }
                            }
                            try
                            {
                                WriteObject("Retrieving other concurrent Backups [processing]");
                                // The host given here is the passed dataset's wszHost, whereas the
                                // non-vdisk path of ProcessRecord passes the host root taken from
                                // ServerInstance.
                                agent.m_PSPrvdr.backup.GetOtherConcurrentBackups(pRestoreDbSet, ref m_BkupDtInfo, m_pDataSet.wszHost);
                                WriteObject("Retrieving other concurrent Backups [completed]");

                            }
                            catch (FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> e5)
                            {
                                SMSQLPSAgent.WriteObject(this, e5, apicontext);

                                // #1 - Error Message Title.
                                String wszErrorText = "\nFailed to retrieve other Concurrent Backups";

                                if (e5.Detail != null)
                                {
                                    // #2 - Detailed Message.
                                    if (string.IsNullOrEmpty(e5.Detail.Message) == false)
                                    {
                                        wszErrorText += "Details: " + e5.Detail.Message + "\n";
                                    }

                                    // #3 - Error Code.
                                    wszErrorText += "[Error Code: " + e5.Detail.ErrorCode.ToString() + "]";
                                }

                                // #4 - Display Error Message.
                                WriteObject(wszErrorText);

                                Exception exc = new Exception(wszErrorText);
                                // #6 - throw exception.
                                this.ThrowTerminatingError(new ErrorRecord(exc, "[Failed to retrieve other concurrent Backup sets]", ErrorCategory.OpenError, this));
                                return;
                            }
                            catch (Exception e6)
                            {
                                SMSQLPSAgent.WriteObject(this, e6, apicontext);

                                // #1 - Error Message Title.
                                string wszErrorText = "\nFailed to retrieve other Concurrent Backups" + SMSQLErrorHandler.Format(e6);

                                WriteObject(wszErrorText);

                                Exception exc = new Exception(wszErrorText);
                                // #4 - throw exception.
                                this.ThrowTerminatingError(new ErrorRecord(exc, "[Failed to retrieve other concurrent Backup sets]", ErrorCategory.OpenError, this));
                                return;
                            }

                            // A cancel returns before bDeletedBackup is set, so the not-found
                            // error follows in ProcessRecord's finally block.
                            if (!ShouldProcess("Please confirm you wish to delete the Backup [" + this.Backup + "]",
                                                                        "SnapManager for SQL Server"))
                            {
                                WriteVerbose("Exiting [delete-backup] operation as the Administrator cancelled the operation.");
                                return;
                            }
                            else
                            {
                                WriteVerbose("The [delete-backup] operation will continue as the Administrator has confirmed it.");
                            }

                            try
                            {
                                WriteObject("Deleting Backup [processing ]");

                                SMSQLPSAgent.WriteObject(this, m_BkupDtInfo, apicontext);
                                // The flag is set and the secondary pairs are added to the request
                                // before the delete call, in the same order as in ProcessRecord.
                                bDeletedBackup = true;
                                PopulateSnapvaultSecondariesInput();

                                agent.m_PSPrvdr.delete.DeleteSingleBackup(m_BkupDtInfo, ArchiveBackup);

                                WriteObject("Deleting Backup [completed ]");
                            }
                            catch (FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> e7)
                            {
                                // Delete failures stop the cmdlet. This message also points the
                                // user to the reports and the event logs.
                                SMSQLPSAgent.WriteObject(this, e7, apicontext);

                                // #1 - Error Message Title.
                                String wszErrorText = "\nAn Error occured while deleting Backup [" + Backup +
                                         "].Please check the SnapManager Reports/Windows EventLogs for more information.";

                                if (e7.Detail != null)
                                {
                                    // #2 - Detailed Message.
                                    if (string.IsNullOrEmpty(e7.Detail.Message) == false)
                                    {
                                        wszErrorText += "Details: " + e7.Detail.Message + "\n";
                                    }

                                    // #3 - Error Code.
                                    wszErrorText += "[Error Code: " + e7.Detail.ErrorCode.ToString() + "]";
                                }

                                // #4 - Display Error Message.
                                WriteObject(wszErrorText);

                                Exception exc = new Exception(wszErrorText);
                                // #6 - throw exception.
                                this.ThrowTerminatingError(new ErrorRecord(exc, "[Failed to delete Backup]", ErrorCategory.OpenError, this));
                                return;
                            }
                            catch (Exception e8)
                            {
                                SMSQLPSAgent.WriteObject(this, e8, apicontext);

                                // #1 - Error Message Title.
                                string wszErrorText = "\nAn Error occured while deleting Backup.Please check the SnapManager Reports/Windows EventLogs for more information." + SMSQLErrorHandler.Format(e8);

                                WriteObject(wszErrorText);

                                Exception exc = new Exception(wszErrorText);
                                // #4 - throw exception.
                                this.ThrowTerminatingError(new ErrorRecord(exc, "[Failed to delete Backup]", ErrorCategory.OpenError, this));
                                return;
                            }
                        }
                    }
                }
            }
        }
        public void DeleteStreamFullBackup(String wszHost, String wszServer, String wszDbSIFDir, String wszFGName, String wszDbName, String wszTimeStamp)
        {
            // Builds the backup file path as wszDbSIFDir, then the filegroup directory
            // (SNAPINFO_PREFIX_FGDIR plus wszFGName), then SNAPINFO_DB_BACKUP_DIR, then the file
            // name. It confirms with the user and asks the service to delete the stream backup.
            try
            {
                StringBuilder wszSIFPath = new StringBuilder();
                StringBuilder pwszFName = new StringBuilder();

                wszSIFPath.Append(wszDbSIFDir);

                // The file group directory prefix and wszFGName form the directory name.
                pwszFName.Append(String.Format("\\{0}{1}", SMSQLKeyStringsBase.SNAPINFO_PREFIX_FGDIR, wszFGName));
                // A PathAppend failure at this step or the next is only reported; the path keeps
                // being built, and only the last append decides whether the delete goes ahead.
                bool bRetVal = SMSQLPSAgent.PathAppend(wszSIFPath, pwszFName);
                if (!bRetVal)
                {
                    WriteObject("Error: PathAppend failed [wszFName, wszSIFPath]:");
                    WriteDebug("Error: PathAppend failed [wszFName, wszSIFPath]:");
                }

                bRetVal = SMSQLPSAgent.PathAppend(wszSIFPath, new StringBuilder(SMSQLKeyStringsBase.SNAPINFO_DB_BACKUP_DIR));
                if (!bRetVal)
                {
                    WriteObject("Error: PathAppend failed.[wszFName, new StringBuilder(SMSQLPSKeyStrings.SNAPINFO_DB_BACKUP_DIR]");
                    WriteDebug("Error: PathAppend failed.[wszFName, new StringBuilder(SMSQLPSKeyStrings.SNAPINFO_DB_BACKUP_DIR]");
                }

                //Get the retention
                string strRetent = wszTimeStamp.Substring(0, 1);
                // Here the suffix comes from the timestamp's first digit, whereas the
                // name-matching code in ProcessRecord and Delete takes its suffix from
                // nRetentLevel.
                EnumRetentionType enumRetent = (EnumRetentionType)Convert.ToInt32(strRetent);

                //Find and create the type of backup based on retention.
                string wszAblation = "";
                switch (enumRetent)
                {
                    case EnumRetentionType.RETENT_SS_DAILY:
                        wszAblation = SMSQLKeyStringsBase.TEXT_RETENT_SS_DAILY;
                        break;

                    case EnumRetentionType.RETENT_SS_WEEKLY:
                        wszAblation = SMSQLKeyStringsBase.TEXT_RETENT_SS_WEEKLY;
                        break;

                    default:
                        wszAblation = "";
                        break;
                }

                //Construct the backup file name.
                pwszFName.Length = 0;
                // The buffer was emptied on the line before so it can be reused for the file name.
                // For example, timestamp "4xyz", database "Sales" and a daily digit give
                // "xyz__Sales" followed by TEXT_RETENT_SS_DAILY and DBBACKUP_FILE_EXTENSION.
                pwszFName.AppendFormat("{0}__{1}{2}{3}", wszTimeStamp.Substring(1), wszDbName, wszAblation,
                                            SMSQLKeyStringsBase.DBBACKUP_FILE_EXTENSION);
                // The confirmation and the delete happen only when the last append succeeds;
                // otherwise an error line is written and the method ends without deleting.
                bRetVal = SMSQLPSAgent.PathAppend(wszSIFPath, pwszFName);
                if (bRetVal)
                {
                    // This warning, filled in with host, server, database, timestamp text and
                    // path, is the description the user sees in the ShouldProcess prompt.
                    string wszErrMsg = "WARNING: It is not recommended to delete backup individually!\nAre you sure you want to delete the following full database backup (stream based)?\n\nHost Name: {0}\nServer Name: {1}\nDatabase Name: {2}\nBackup Time: {3}\nBackup File Path: {4}";

                    // The timestamp without its retention digit is used here and in the
                    // DeleteStreamBackup call.
                    wszErrMsg = string.Format(wszErrMsg, wszHost, wszServer, wszDbName, wszTimeStamp.Substring(1), wszSIFPath);

                    if (!ShouldProcess(wszErrMsg, "SnapManager for SQL Server"))
                    {
                        WriteVerbose("Exiting [delete-backup] operation as the Administrator cancelled the operation.");
                        return;
                    }
                    else
                    {
                        WriteVerbose("The [delete-backup] operation will continue as the Administrator has confirmed it.");
                    }

                    try
                    {
                        // Set before the call, so a failing stream delete still counts as found
                        // for CheckforBackupLookupErrors.
                        bDeletedBackup = true;
                        // Sends the full path string together with server, database, the timestamp
                        // minus its retention digit, host, and false.
                        agent.m_PSPrvdr.delete.DeleteStreamBackup(wszSIFPath.ToString(),
                                                                   wszServer,
                                                                   wszDbName,
                                                                   wszTimeStamp.Substring(1), wszHost, false);
                    }
                    catch (FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> e7)
                    {
                        SMSQLPSAgent.WriteObject(this, e7, apicontext);

                        // #1 - Error Message Title.
                        String wszErrorText = "\nAn Error occured while deleting Backup [" + Backup + "]";

                        if (e7.Detail != null)
                        {
                            // #2 - Detailed Message.
                            if (string.IsNullOrEmpty(e7.Detail.Message) == false)
                            {
                                wszErrorText += "Details: " + e7.Detail.Message + "\n";
                            }

                            // #3 - Error Code.
                            wszErrorText += "[Error Code: " + e7.Detail.ErrorCode.ToString() + "]";
                        }

                        // #4 - Display Error Message.
                        WriteObject(wszErrorText);

                        Exception exc = new Exception(wszErrorText);
                        // #6 - throw exception.
                        this.ThrowTerminatingError(new ErrorRecord(exc, "[Failed to delete Backup]", ErrorCategory.OpenError, this));
                        return;
                    }
                    catch (Exception e8)
                    {
                        SMSQLPSAgent.WriteObject(this, e8, apicontext);

                        // #1 - Error Message Title.
                        string wszErrorText = "\nAn Error occured while deleting Backup.Please check the SnapManager Reports/Windows EventLogs for more information.\nDetails:" + SMSQLErrorHandler.Format(e8);

                        WriteObject(wszErrorText);

                        Exception exc = new Exception(wszErrorText);
                        // #4 - throw exception.
                        this.ThrowTerminatingError(new ErrorRecord(exc, "[Failed to delete Backup]", ErrorCategory.OpenError, this));
                        return;
                    }

                }
                else
                {
                    WriteObject("Error: PathAppend Failed.");
                }
            }
            catch (Exception e14)
            {
                // Also catches the exceptions thrown by the inner ThrowTerminatingError calls and
                // wraps them in a second terminating error.
                SMSQLPSAgent.WriteObject(this, e14, apicontext);

                string wszErrMsg = "\nAn Error occured while deleting Steam Based Backup" + SMSQLErrorHandler.Format(e14);
                WriteObject(wszErrMsg);

                Exception exc = new Exception(wszErrMsg);
                // #4 - throw exception.
                this.ThrowTerminatingError(new ErrorRecord(exc, "[Failed to delete Backup]", ErrorCategory.OpenError, this));
            }

        }

        private bool GetRemoteVolumeFilerList(ref List<string> pVolList, ref List<string> pFilerList)
        {
            // Splits each "filer:volume" entry after the first into the two lists. For example,
            // "f1:v1" adds "f1" to pFilerList and "v1" to pVolList.
            try
            {
                if (SnapVaultSecondary != null && SnapVaultSecondary.Length > 0)
                {
                    //Count should not be considered, need to check if both vol and filer count match
                    string FilerVolumePairCount = SnapVaultSecondary[0];
                    // The first element must parse as an integer, or the FormatException is caught
                    // below; its value is not compared with the number of entries here.
                    int tmp = Int32.Parse(FilerVolumePairCount);

                    for (int index = 1; index < SnapVaultSecondary.Length; index++)
                    {
                        string vol = SnapVaultSecondary[index];
                        string[] conv = vol.Split(new Char[] { ':' });
                        // Exactly one colon is required. "f1:v1:x" gives three parts and an error.
                        if (conv.Length == 2)
                        {
                            pFilerList.Add(conv[0]);
                            pVolList.Add(conv[1]);
                        }
                        else
                        {
                            throw new Exception("Please specify the snapVault secondary volume in the format <storage system name>:<volume name>.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteObject(ex.Message);

                // On any error both lists are cleared, so the caller sees empty lists together
                // with the false result.
                pVolList.Clear();
                pFilerList.Clear();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validate user inputs for filer and volume names
        /// </summary>
        /// <returns></returns>
        private bool ValidateRemoteVolumesParam()
        {
            // A null or empty SnapVaultSecondary counts as valid, because the parameter is
            // optional.
            try
            {
                if (this.SnapVaultSecondary != null && this.SnapVaultSecondary.Length > 0)
                {
                    string FilerVolumePairCount = this.SnapVaultSecondary[0];
                    int tmp = Int32.Parse(FilerVolumePairCount);

                    // The leading count must equal the number of entries after it. For {"2",
                    // "f1:v1", "f2:v2"}, 2 == 3 - 1 passes; {"0"} passes as well, since 0 == 1 -
                    // 1.
                    if (tmp != (this.SnapVaultSecondary.Length - 1))
                    {
                        throw new Exception("Incorrect user input for snapvault secondary volumes");
                    }

                    for (int index = 1; index < this.SnapVaultSecondary.Length; index++)
                    {
                        string vol = this.SnapVaultSecondary[index];
                        string[] conv = vol.Split(new Char[] { ':' });
                        if (conv.Length != 2)
                        {
                            throw new Exception("Please specify the snapVault secondary volume in the format <storage system name>:<volume name>.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteObject("Validation failed for snapvault secondary volumes user input.");
                WriteObject(ex.Message);
                // Writes both a general message and the specific reason before returning false.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Helper function to convert string array to list of string, useful to remove null entried from the converted list
        ///Also uses filer and volume validation by calling GetRemoteVolumeFilerList
        /// </summary>
        private void PopulateSnapvaultSecondariesInput()
        {
            // Without SnapVaultSecondary the request's pair fields are left as they are.
            if (this.SnapVaultSecondary != null)
            {
                List<string> volList = new List<string>();
                List<string> filerList = new List<string>();
                
                //validation is taken care of in the above call to GetRemoteVolumeFilerList function
                GetRemoteVolumeFilerList(ref volList, ref filerList);

                // Empty or unequal lists stop the cmdlet. For example, {"0"} passes
                // ValidateRemoteVolumesParam but yields no pairs, so it stops here, after
                // bDeletedBackup has already been set.
                if (volList.Count == 0 || filerList.Count == 0 || filerList.Count != volList.Count)
                {
                    string msg = "Please verify your input for snapvault secondary volume and storage system. You may run Get-Backup cmdlet to get detail list of remote backups.";
                    msg = msg + "Please specify the snapVault secondary in the format <storage system name>:<volume name>.";

                    this.ThrowTerminatingError(new ErrorRecord(new Exception(msg), "Invalid Input", ErrorCategory.InvalidOperation, this));
                    return;
                }

                // The pair count is the number of parsed entries, while ppwszFilerVolumePair
                // receives the raw parameter array, leading count element included.
                this.m_BkupDtInfo.nSecFilerVolumePair = volList.Count;
                //directly set user input in the backup data structure - format of input is correct since its already validated
                this.m_BkupDtInfo.ppwszFilerVolumePair = this.SnapVaultSecondary;
            }
        }
    }
}
