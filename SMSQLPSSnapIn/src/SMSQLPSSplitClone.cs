/*
 * Runs a PowerShell cmdlet that, for each named database on one SQL Server instance, asks a remote
 * provider to split a snapshot-backed clone's storage or, with GetStatus, to return a split status
 * message. ProcessRecord builds an SMSQLPSAgent, authenticates and connects, optionally confirms
 * it is on the active cluster node, fetches the configuration, then finds each database by
 * instance and name before calling SplitDatabaseAndGetStatus with the found indexes. A hashtable
 * of volume IDs lives for the cmdlet object, so a later database whose volume was already claimed
 * is skipped. SMPSDatabaseInfo turns -Database and -FederatedGroups argument arrays into
 * whole-instance selections and per-instance database entries; InitializeGroups cuts the array
 * into groups and passes each group to Initialize with its group number.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using GaldaLor.SnapManager.SMSQLServices;
using System.ServiceModel;
using System.Collections;
using SMSQLClientCommon;


namespace SMSQLPSSnapIn
{
    [Cmdlet("split", "clone", SupportsShouldProcess = true)]
    public class SMSQLPSSplitClone : Cmdlet, IDisposable
    {
        #region Members & Properties

        /// <summary>
        /// Created anew in each ProcessRecord call and set to null by Dispose; every remote call
        /// goes through its provider.
        /// </summary>
        public SMSQLPSAgent agent;
        /// <summary>
        /// Filled by GetSmSqlConfig; its pDbs array is searched by instance and database name, and
        /// the whole object is passed back to the split call along with the two indexes.
        /// </summary>
        public SmSqlInstances ppDbs;
        /// <summary>
        /// Volume list from the same configuration call, passed unchanged to
        /// SplitDatabaseAndGetStatus.
        /// </summary>
        public SmLunList pVldList;
        public SmSqlSnapInfosMultiDbPerDisk ppMDbs;
        /// <summary>
        /// Backing store for Server, UserName, Password, ServerInstance and Database; those
        /// properties read and write its fields directly.
        /// </summary>
        public SMSQLPSCloneData cloneData = new SMSQLPSCloneData();
        /// <summary>
        /// Both indexes start at -1 and are overwritten by the lookup in ProcessRecord but never
        /// reset between databases, so the per-database bValidDB flag is what decides whether a
        /// match was found for the current name.
        /// </summary>
        public int nInstanceIndex = -1;
        public int nDbIndex = -1;
        public SwitchParameter m_ClusterAware = false;
        public SwitchParameter m_bGetStatus = false;
        public string m_szStatusMessage = string.Empty;
        public bool _apicontext = false;
        /// <summary>
        /// Keys and values are the same volume ID string; because the table outlives each loop
        /// pass, sharing is detected across all names in Database in the order they are processed.
        /// </summary>
        Hashtable htDisk = new Hashtable();

        #region Input members for Snapmanager operation

        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("svr")]
        public String Server
        {
            get
            {
                return (cloneData.m_strServername);
            }
            set
            {
                cloneData.m_strServername = (String)value;
            }
        }

        [Alias("usr")]
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public String UserName
        {
            get
            {
                return (cloneData.m_strUserName);
            }
            set
            {
                cloneData.m_strUserName = (String)value;
            }
        }

        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("pwd")]
        public string Password
        {
            get
            {
                return (cloneData.m_strPassword);
            }
            set
            {
                cloneData.m_strPassword = (string)value;
            }
        }

        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("inst")]
        public String ServerInstance
        {
            get
            {
                return (cloneData.m_strSqlSrvInstance);
            }
            set
            {
                cloneData.m_strSqlSrvInstance = (String)value;
            }
        }

        /// <summary>
        /// The only mandatory parameter; each entry is one database name, looked up
        /// case-insensitively on ServerInstance.
        /// </summary>
        [Alias("d")]
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        public String[] Database
        {
            get
            {
                return (cloneData.m_strDatabaseNames);
            }
            set
            {
                cloneData.m_strDatabaseNames = (String[])value;
            }
        }
        #endregion
        /// <summary>
        /// When set, the split call only reports status, and a matching database is accepted even
        /// if it is not flagged as a leaf clone.
        /// </summary>
        [Alias("gtst")]
        [Parameter(Mandatory = false)]
        public SwitchParameter GetStatus
        {
            get
            {
                return this.m_bGetStatus;
            }
            set
            {
                this.m_bGetStatus = value;
            }
        }

        /// <summary>
        /// Enables the active-node check in ProcessRecord; without it no cluster state is
        /// consulted.
        /// </summary>
        [Alias("cl")]
        [Parameter(Mandatory = false)]
        public SwitchParameter ClusterAware
        {
            get
            {
                return this.m_ClusterAware;
            }
            set
            {
                this.m_ClusterAware = value;
            }
        }

        /// <summary>
        /// Forwarded to SMSQLPSAgent.WriteObject with every caught exception, alongside the normal
        /// text output.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter apicontext
        {
            get
            {
                return this._apicontext;
            }
            set
            {
                this._apicontext = value;
            }
        }
        #endregion

        #region Start of Cmdlet Execution
        /// <summary>
        /// Runs once before any pipeline record: writes the banner and lets
        /// SMSQLPSAgent.SetBranding adjust the cmdlet before ProcessRecord creates the agent.
        /// </summary>
        protected override void BeginProcessing()
        {
            WriteVerbose("Starting split-clone");
            WriteDebug("split-clone::BeginProcessing: [processing]");

            // Write Banner to the Console
            WriteObject("Initializing [split-clone]");
            SMSQLPSAgent.SetBranding(this);
            WriteDebug("split-clone::BeginProcessing: [completed]");
        }
        #endregion

        #region ProcessRecord of Cmdlet Execution
        protected override void ProcessRecord()
        {
            try
            {
                WriteDebug("Number of Databases: " + Database.Length);
                foreach (string str in Database)
                {
                    WriteDebug("Database: " + str);
                }
                WriteDebug("split-clone::ProcessRecord: [processing]");
                // The agent is bound to this cmdlet for output, and authentication is handled with
                // the supplied credentials before any connection attempt.
                agent = new SMSQLPSAgent(Server, this);
                agent.HandleAuthenticationMode(this, Server, UserName, Password);

                uint ulRet = 0;
                string szErrMsg;
                // A fresh info object per record, holding only the requested instance, keyed and
                // valued by its name.
                agent.info = new SMPSDatabaseInfo();
                agent.info.lstInstances[ServerInstance] = ServerInstance;
                WriteObject("Connecting to server: [" + Server + "] [processing]");

                // Connect to the SMSQL
                ulRet = agent.ConnectToSMSQL(Server);
                // Zero means connected; the one listed nonzero code is let through with no message
                // and processing continues; any other code stops the cmdlet.
                if (ulRet == 0)
                {
                    WriteObject("Connecting to server: [" + Server + "] [completed]");
                }
                else if (ulRet != 0xC0040803)
                {
                    WriteObject("Failed to connect to Server: [" + Server + "]");
                    // ThrowTerminatingError throws, so the return is never reached; the throw is
                    // also caught by the outer catch at the end of this method, which writes its
                    // own message and throws again.
                    ThrowTerminatingError(new ErrorRecord(new Exception("Failed to invoke the clone split operation."), "[split-clone failed]", ErrorCategory.OpenError, this));
                    return;
                }

                #region Checking for MSCS Configuration for SMSQL 6.0 to 6.0.1
                if (ClusterAware == true)
                {
                    WriteObject("Checking for Cluster Configuration as ClusterAware flag is set.");
                    WriteVerbose("ClusterAware input flag is set ..checking for Cluster Configuration...");
                    // Either of the two agent flags is taken as a cluster configuration.
                    if ((this.agent.m_bMSCS) || (this.agent.bMSCS))
                    {
                        szErrMsg = "This is a Cluster Configuration. Active Node : " + this.agent.m_strMSCSNode;
                        WriteVerbose(szErrMsg);
                        WriteObject(szErrMsg);
                        string host = System.Net.Dns.GetHostName();
                        // Order matters: a host name equal to the SQL Server name passes with only
                        // a verbose note; otherwise a host other than the active node stops the
                        // cmdlet. For example, host NODEA, server SQLVS and active node NODEB ends
                        // here; host NODEB passes. All comparisons ignore case through ToLower.
                        if (host.ToLower() == this.agent.m_strServer.ToLower())
                            WriteVerbose("The current node: " + host + ". SQL Server: " + this.agent.m_strServer + ". SQL Instance: " + this.agent.strSQLInstance);
                        else if (host.ToLower() != this.agent.m_strMSCSNode.ToLower())
                        {
                            szErrMsg = "Cmdlet will exit as it is not running in the Active node : " + this.agent.m_strMSCSNode + ". The current node: " + host + ". SQL Server: " + this.agent.m_strServer + ". SQL Instance: " + this.agent.strSQLInstance;
                            WriteVerbose(szErrMsg);
                            WriteObject(szErrMsg);
                            szErrMsg = "split-clone cmdlet will exit as it is not running in the Active node : " + this.agent.m_strMSCSNode + ". The current node: " + host + ". SQL Server: " + this.agent.m_strServer + ". SQL Instance: " + this.agent.strSQLInstance;
                            ThrowTerminatingError(new ErrorRecord(new Exception(szErrMsg), "Cluster Aware - Not Active Node", ErrorCategory.InvalidArgument, this));
                            return;
                        }
                        else
                        {
                            szErrMsg = "The cmdlet is running in the Active node : " + this.agent.m_strMSCSNode;
                            WriteVerbose(szErrMsg);
                            WriteObject(szErrMsg);
                        }
                    }
                    else
                    {
                        szErrMsg = "This is not Cluster Configuration.";
                        WriteVerbose(szErrMsg);
                        WriteObject(szErrMsg);
                    }
                }
                #endregion

                WriteObject("Retrieving SnapManager Configuration Information: [processing]");
                try
                {
                    // One call returns all three out values; the instance and volume data feed the
                    // lookup and split below, so a failure here must stop the run.
                    this.agent.m_PSPrvdr.config.GetSmSqlConfig(out ppDbs, out pVldList, out ppMDbs);
                    WriteObject("Retrieving SnapManager Configuration Information: [completed]");
                }
                catch (System.ServiceModel.FaultException<SmException> faultException)
                {
                    SMSQLPSAgent.WriteObject(this, faultException, this.apicontext);
                    szErrMsg = "\nFailed to SnapManager Configuration Information from Server [" + Server + "]";
                    if (faultException.Detail != null)
                    {
                        if (!string.IsNullOrEmpty(faultException.Detail.Message))
                        {
                            szErrMsg += "Details: " + faultException.Detail.Message + "\n";
                        }
                        szErrMsg += "[Error Code: " + faultException.Detail.ErrorCode.ToString() + "]";
                    }
                    WriteObject(szErrMsg);
                    ThrowTerminatingError(new ErrorRecord(new Exception(szErrMsg), "[Failed to retrive SnapManager Configuration Information]", ErrorCategory.OpenError, this));
                    return;
                }
                catch (System.Exception exc)
                {
                    SMSQLPSAgent.WriteObject(this, exc, this.apicontext);
                    szErrMsg = "\nFailed to SnapManager Configuration Information from Server [" + Server + "]" + "\nDetails:" + SMSQLErrorHandler.Format(exc);
                    WriteObject(szErrMsg);
                    ThrowTerminatingError(new ErrorRecord(new Exception(szErrMsg), "[Failed to retrive SnapManager Configuration Information]", ErrorCategory.OpenError, this));
                    return;
                }

                //check for null Database Names
                if ((Database == null) || (Database.Length == 0))
                {
                    szErrMsg = "Database Name specified is not valid. Please specify the name of the cloned database that you wish to split.";
                    WriteObject(szErrMsg);
                    ThrowTerminatingError(new ErrorRecord(new Exception(szErrMsg), "[Invalid Database Name]", ErrorCategory.InvalidArgument, this));
                    return;
                }

                //check the ppDbs
                if ((ppDbs == null) || (ppDbs.pDbs == null) || (ppDbs.cInstances <= 0))
                {
                    szErrMsg = "No SQL Instance available.Please check the input.";
                    ThrowTerminatingError(new ErrorRecord(new Exception(szErrMsg), "[Invalid Input]", ErrorCategory.InvalidArgument, this));
                    return;
                }

                // Each name is processed in order and the whole cmdlet stops on the first invalid
                // one; names already split stay split.
                foreach (String dbName in Database)
                {
                    bool bValidDB = false;
                    bool bSharedDbs = false;
                    bool bDependents = false;

                    // Iterate throgh the instances
                    for (int i = 0; i < ppDbs.cInstances; i++)
                    {
                        SmSqlDatabases pInst = ppDbs.pDbs[i];
                        // The instance match is case-insensitive on wszServer; nInstanceIndex is
                        // set on a name match even when no database on it qualifies.
                        if (pInst.wszServer.ToLower() == ServerInstance.ToLower())
                        {
                            nInstanceIndex = i;

                            //iterate through the databases
                            for (int j = 0; j < pInst.cDBs; j++)
                            {
                                SmSqlDatabase db = pInst.pDb[j];
                                if (db.wszDbName.ToLower() == dbName.ToLower())
                                {
                                    //ignore non leaf-clones when doing the PS split-clone operation
                                    //here we will see if the databases are sharing the same LUN and populate the hash of LUNS to check, to see if they are being overlapped. 
                                    //sharing volumes are filtered.
                                    if (db.bLeafClone || m_bGetStatus)
                                    {
                                        // Returns true when any of this database's volumes is
                                        // already in htDisk, meaning an earlier database in this
                                        // run claimed it.
                                        bSharedDbs = FilterDatabasesSharingLunForSplitClone(db);
                                        nDbIndex = j;
                                        if (db.bLeafClone)
                                        {
                                            bDependents = true;
                                        }
                                        bValidDB = true;
                                        break;
                                    }
                                }
                            }
                            // Leaves the instance loop on the first instance holding a qualifying
                            // database, so later instances with the same name are not searched.
                            if (bValidDB)
                                break;
                        }
                    }


                    // A database on an already-claimed volume is skipped without error, so only
                    // the first database per volume is split or queried.
                    if (bSharedDbs)
                    {
                        WriteVerbose("Database [" + dbName + "] is sharing the same Storage Volume, therefore skipped ");
                        continue;
                    }

                    // Without GetStatus, a name that was not accepted as a leaf clone ends the run
                    // with an invalid-name error.
                    if (!bDependents && !m_bGetStatus)
                    {
                        if ((bValidDB))
                        {
                            szErrMsg = "Database Name specified " + dbName + " is not valid for split clone operation as there are dependent clones.";
                            WriteObject(szErrMsg);
                            ThrowTerminatingError(new ErrorRecord(new Exception(szErrMsg), "[Dependent Clone Exists]", ErrorCategory.InvalidArgument, this));
                        }
                        else
                        {
                            szErrMsg = "Database Name specified " + dbName + " is not valid for split clone operation.";
                            WriteObject(szErrMsg);
                            ThrowTerminatingError(new ErrorRecord(new Exception(szErrMsg), "[Invalid Database Name for split]", ErrorCategory.InvalidArgument, this));
                        }
                        return;
                    }

                    // Final guard for the current name: the -1 starting values mean nothing was
                    // ever matched, and the guard keeps both indexes non-negative before the uint
                    // casts below.
                    if (!bValidDB || nDbIndex == -1 || nInstanceIndex == -1)
                    {
                        szErrMsg = "Database Name specified " + dbName + " is not valid for split clone operation.";
                        WriteObject(szErrMsg);
                        ThrowTerminatingError(new ErrorRecord(new Exception(szErrMsg), "[Invalid Database Name for split]", ErrorCategory.InvalidArgument, this));
                        return;
                    }

                    WriteVerbose("Database [" + dbName + "] is valid");

                    if (m_bGetStatus)
                        WriteObject("[Split-Clone] Getting the split status of the resources of unique storage volumes: [processing]");
                    else
                        WriteObject("[Split-Clone] Splitting the Database storage backed by Snapshot: [processing]");

                    try
                    {
                        // The same call serves both modes; the GetStatus flag picks between
                        // starting the split and filling m_szStatusMessage with the status text,
                        // which is written only in status mode.
                        agent.m_PSPrvdr.admin.SplitDatabaseAndGetStatus(ppDbs, (uint)nInstanceIndex, (uint)nDbIndex, m_bGetStatus, out m_szStatusMessage, this.pVldList);
                        if (m_bGetStatus)
                            WriteObject(m_szStatusMessage);
                        else
                            WriteObject("Split operation on storage is initiated successfully.");
                    }
                    catch (System.ServiceModel.FaultException<SmException> faultException)
                    {
                        SMSQLPSAgent.WriteObject(this, faultException, this.apicontext);
                        szErrMsg = "An Error occured during split clone operation on database [" + dbName + "].\nPlease check the SnapManager Reports/Windows EventLogs for more information.";
                        if (faultException.Detail != null)
                        {
                            if (!string.IsNullOrEmpty(faultException.Detail.Message))
                            {
                                szErrMsg += "Details: " + faultException.Detail.Message + "\n";
                            }
                            szErrMsg += "[Error Code: " + faultException.Detail.ErrorCode.ToString() + "]";
                        }
                        WriteObject(szErrMsg);
                        ThrowTerminatingError(new ErrorRecord(new Exception(szErrMsg), "[An Error occured during split clone operation]", ErrorCategory.OpenError, this));
                        return;
                    }
                    catch (System.Exception exc)
                    {
                        SMSQLPSAgent.WriteObject(this, exc, this.apicontext);
                        szErrMsg = "An Error occured during split clone operation on database [" + dbName + "].Please check the SnapManager Reports/Windows EventLogs for more information.\nDetails:" + SMSQLErrorHandler.Format(exc);
                        WriteObject(szErrMsg);
                        ThrowTerminatingError(new ErrorRecord(new Exception(szErrMsg), "[An Error occured during split clone operation]", ErrorCategory.OpenError, this));
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                SMSQLPSAgent.WriteObject(this, e, this.apicontext);
                string err = "An Error occured during split clone operation.Please check the SnapManager Reports/Windows EventLogs for more information.\nDetails:" + SMSQLErrorHandler.Format(e);
                WriteObject(err);
                ThrowTerminatingError(new ErrorRecord(new Exception(err), "[Error: split-clone]", ErrorCategory.OpenError, this));
                return;
            }
            finally
            {
                // Runs on success and on every throw path, so the completion debug line always
                // appears.
                WriteDebug("split-clone::ProcessRecord: [completed]");
            }

        }

        /// <summary>
        /// Walks every volume of the database and keeps going after a hit so all its volumes are
        /// registered. Example: A has volumes 3 and 5, both new, so false; B has 5 and 7, 5 is
        /// present so true and 7 is added; C has only 7, so true.
        /// </summary>
        private bool FilterDatabasesSharingLunForSplitClone(SmSqlDatabase pDb)
        {
            bool retVal = false;
            for (int j = 0; j < pDb.cVolume; j++)
            {
                if (!htDisk.ContainsKey(pDb.pVolume[j].nVolumeID.ToString()))
                {
                    htDisk.Add(pDb.pVolume[j].nVolumeID.ToString(), pDb.pVolume[j].nVolumeID.ToString());
                }
                else
                    retVal = true;
            }
            return retVal;
        }
        #endregion

        #region IDisposable Implementation...
        /// <summary>
        /// Set after the first Dispose so the provider cache is flushed at most once.
        /// </summary>
        public bool bDisposed;
        /// <summary>
        /// Flush the service provider cache and release the agent...
        /// </summary>
        public void Dispose()
        {
            // Errors from the cache flush are swallowed, and the agent is cleared and the flag set
            // even when the flush throws.
            try
            {
                if (!bDisposed)
                    SmSqlServiceFactory.FlushProviderCache();
            }
            catch (System.Exception)
            {
            }
            finally
            {
                this.agent = null;
                bDisposed = true;
            }
        }
        #endregion

        #region End of Cmdlet Execution
        /// <summary>
        /// Exceptions from the base call are swallowed, so end of processing never raises an error
        /// of its own.
        /// </summary>
        protected override void EndProcessing()
        {
            try
            {
                WriteDebug("split-clone::EndProcessing: [processing]");
                base.EndProcessing();
            }
            catch (Exception)
            {
            }
            finally
            {
                WriteDebug("split-clone::EndProcessing: [completed]");
            }
        }
        #endregion
    }


    #region Class to support Database Information
    /// <summary>
    /// One requested database; nFederatedID stays -1 unless Initialize sets it to the group number
    /// it was parsed in.
    /// </summary>
    public class SMPSDatabase
    {
        public string strInstance = string.Empty;
        public string strDatabase = string.Empty;
        public int nFederatedID = -1;
    }


    /// <summary>
    /// instances holds whole-instance selections, dbInfo single databases, lstInstances every
    /// instance name seen (case-insensitive keys), and instancesGrpID the group number of each
    /// whole-instance selection.
    /// </summary>
    public class SMPSDatabaseInfo
    {
        public List<string> instances = new List<string>();
        public List<SMPSDatabase> dbInfo = new List<SMPSDatabase>();
        public Dictionary<string, string> lstInstances = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, int> instancesGrpID = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Parses entries of the form instance or instance:db, cutting at the first colon, so A:b:c
        /// gives instance A and database b:c. Example: SQL1:db1 then SQL1 first adds the db entry
        /// and then removes it when the whole instance is added; in the reverse order the later db
        /// entry is ignored because the instance is already selected.
        /// </summary>
        public bool InitializeEx(string[] dbitems, Cmdlet cmd)
        {
            try
            {
                cmd.WriteDebug("Processing Database input information");
                // An empty or null list is a success with nothing recorded.
                if (dbitems == null || dbitems.Length <= 0)
                    return true;

                foreach (string dbspec in dbitems)
                {
                    if (!string.IsNullOrEmpty(dbspec))
                    {
                        int iPos = dbspec.IndexOf(":");
                        // A spec beginning with a colon has no instance part and is skipped
                        // entirely, not even recorded in lstInstances.
                        if (iPos != 0) //invalid string ":Dbname" when no server name is specified, still dbname is specified
                        {
                            if (iPos == -1) // no : specified for db
                            {
                                lstInstances[dbspec] = dbspec;
                                bool bFound = false;
                                foreach (string szInstance in instances)
                                    if (szInstance.ToLower() == dbspec.ToLower())
                                    {
                                        bFound = true;
                                        break;
                                    }
                                if (!bFound)
                                {
                                    //Remove any db from dbInfo associated with this instance name
                                    List<SMPSDatabase> dbList = new List<SMPSDatabase>();
                                    foreach (SMPSDatabase db in this.dbInfo)
                                    {
                                        if (db.strInstance.ToLower() != dbspec.ToLower())
                                            dbList.Add(db);
                                    }
                                    this.dbInfo = dbList;
                                    //add the instance to instances list
                                    instances.Add(dbspec);
                                }
                            }
                            else
                            {
                                string szInstance = dbspec.Substring(0, iPos);
                                lstInstances[szInstance] = szInstance;
                                bool bFound = false;

                                foreach (string szTemp in instances)
                                    if (szTemp.ToLower() == szInstance.ToLower())
                                    {
                                        bFound = true;
                                        break;
                                    }

                                if (!bFound)
                                {
                                    string szDb = dbspec.Substring(iPos + 1);
                                    // A trailing colon such as SQL1: selects the whole instance
                                    // but, unlike the plain form, does not remove earlier db
                                    // entries for it.
                                    if (string.IsNullOrEmpty(szDb))   //empty - add instance with the list
                                        instances.Add(szInstance);
                                    else  // add the dbname
                                    {
                                        SMPSDatabase db = new SMPSDatabase();
                                        db.strDatabase = szDb;
                                        db.strInstance = szInstance;
                                        bFound = false;
                                        //check if the database is already in the list
                                        foreach (SMPSDatabase tempdb in this.dbInfo)
                                        {
                                            // Both parts compare case-insensitively, so a repeated
                                            // spec differing only in case is added once.
                                            if (tempdb.strDatabase.ToLower() == db.strDatabase.ToLower() && tempdb.strInstance.ToLower() == db.strInstance.ToLower())
                                            {
                                                bFound = true;
                                                break;
                                            }
                                        }
                                        if (!bFound)
                                            this.dbInfo.Add(db);
                                    }
                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch (System.Exception any)
            {
                // Any exception is reported to output and, with extended formatting, to debug, and
                // turns into a false return.
                cmd.WriteObject("An error occured while processing Database input information.\nDetails: " + SMSQLErrorHandler.Format(any));
                cmd.WriteDebug("An error occured while processing Database input information.\nDetails: " + SMSQLErrorHandler.FormatEx(any));
                return false;
            }
        }


        /// <summary>
        /// Expects repeating runs of instance, count, then count database names; count 0 selects
        /// the whole instance. Example: SQL1, 0, SQL2, 2, dbA, dbB gives SQL1 in instances with
        /// this group number and dbA and dbB on SQL2 in dbInfo; then i ends at 6.
        /// </summary>
        public bool Initialize(string[] dbitems, Cmdlet cmd, int groupCount)
        {
            string strMsg = string.Empty;
            try
            {

                cmd.WriteDebug("Processing Database input information");
                if (dbitems == null || dbitems.Length <= 0)
                    return true;

                // The comma-joined copy of the whole input is used only in the invalid-count
                // warning.
                bool addComma = false;
                string dbsFull = string.Empty;
                foreach (string dbitem in dbitems)
                {
                    if (addComma)
                        dbsFull += ", ";
                    dbsFull += dbitem;
                    addComma = true;
                }

                for (int i = 0; i < dbitems.Length; )
                {
                    string dbname = dbitems[i];
                    // An empty instance slot advances by one, so the next element is read as an
                    // instance name.
                    if (string.IsNullOrEmpty(dbname))
                    {
                        strMsg = string.Format("-Database parameter has an empty or null value at index '{0}', expecting SQL Server Instance Name, skipping", i);
                        cmd.WriteWarning(strMsg);
                        i++;
                        continue;
                    }

                    // The name is recorded here before its count is checked, so it stays in
                    // lstInstances even if the rest of the run fails.
                    this.lstInstances[dbname] = dbname;

                    //get the next value, it should be a number zero or greater
                    if (i + 1 >= dbitems.Length)
                    {
                        strMsg = string.Format("-Database parameter is missing a count after the SQL server instance name '{0}'", dbname);
                        cmd.WriteWarning(strMsg);
                        throw new Exception(strMsg);
                    }

                    string strCnt = dbitems[i + 1];
                    // An empty count skips the instance and count pair together, with no databases
                    // consumed.
                    if (string.IsNullOrEmpty(strCnt))
                    {
                        strMsg = string.Format("-Database parameter has an empty or null value at index '{0}', skipping", i + 1);
                        cmd.WriteWarning(strMsg);
                        i += 2;
                        continue;
                    }

                    // Non-numeric text and negative numbers both come back negative and are
                    // rejected.
                    int count = this.ConvertToIndex(strCnt, cmd);
                    if (count < 0)
                    {
                        strMsg = string.Format("-Database parameter values: '{0}'\n must have a count after the SQL server instance name '{1}'\n This count must be zero or greater, instead the number: '{2}' was found", dbsFull, dbname, strCnt);
                        cmd.WriteWarning(strMsg);
                        strMsg = string.Format("-Database parameter value has an invalid count '{0}' after the SQL server instance name '{1}'", strCnt, dbname);
                        throw new Exception(strMsg);
                    }

                    //if count is zero use the complete list of databases 
                    if (count == 0)
                    {
                        this.instances.Add(dbname);
                        // Dictionary.Add throws on a repeated key, and keys ignore case, so naming
                        // the same whole instance twice makes the parse return false, while
                        // instances itself accepts repeats.
                        this.instancesGrpID.Add(dbname, groupCount);
                        i += 2;
                        continue;
                    }

                    // Index of the last database of this run: for SQL2 at index 2 with count 2,
                    // endI is 5, so the list must have at least 6 elements.
                    int endI = i + 1 + count;

                    if (endI >= dbitems.Length)
                    {
                        // The reported remaining figure counts elements after the count, for
                        // example 1 when only dbA follows a count of 2.
                        strMsg = string.Format("-Database parameter count of '{0}' database(s) is greater then the remaining database arguments '{1}'", count, (dbitems.Length - (i + 1 + 1)));
                        cmd.WriteWarning(strMsg);
                        throw new Exception(strMsg);
                    }

                    for (int x = i + 2; x <= endI; x++)
                    {
                        string dbdb = dbitems[x];

                        SMPSDatabase dbToAdd = new SMPSDatabase();
                        dbToAdd.strInstance = dbname;
                        dbToAdd.strDatabase = dbdb;
                        dbToAdd.nFederatedID = groupCount;
                        bool dbFound = false;
                        if ((this.dbInfo != null) && (this.dbInfo.Count > 0))
                        {
                            foreach (SMPSDatabase dbitem in this.dbInfo)
                                if ((dbitem.strInstance.ToLower() == dbname.ToLower()) && (dbitem.strDatabase == dbdb))
                                {
                                    dbFound = true;
                                }
                        }
                        if (!dbFound)
                        {
                            this.dbInfo.Add(dbToAdd);
                        }
                        else
                        {
                            strMsg = string.Format("Duplicate database '{0}' on instance '{1}', skipping", dbdb, dbname);
                            cmd.WriteWarning(strMsg);
                        }
                    }

                    // Moves to the element after the last database, which should be the next
                    // instance name.
                    i = endI + 1;

                }

                //make sure no entry for this instance name exists in the dbInfo list
                List<SMPSDatabase> tmpDbInfo = new List<SMPSDatabase>();
                if ((this.dbInfo != null) && (this.dbInfo.Count > 0))
                {
                    foreach (SMPSDatabase db in this.dbInfo)
                    {
                        bool dbFound = false;
                        if (instances != null && instances.Count > 0)
                        {
                            foreach (string instance in this.instances)
                            {
                                if (db.strInstance.ToLower() == instance.ToLower())
                                {
                                    dbFound = true;
                                    break;
                                }
                            }
                        }
                        if (!dbFound)
                            tmpDbInfo.Add(db);
                    }
                }
                this.dbInfo = tmpDbInfo;
                return true;
            }
            catch (System.Exception any)
            {
                cmd.WriteObject("Error: The Database Input in the command line does not conform to the required format." +
                                     "An error occured while processing Database input information.\nDetails: " +
                                     SMSQLErrorHandler.Format(any));

                cmd.WriteDebug("Error: The Database Input in the command line does not conform to the required format." +
                                     "An error occured while processing Database input information.\nDetails: " +
                                     SMSQLErrorHandler.FormatEx(any));
                return false;
            }
        }
        /// <summary>
        /// Case-insensitive membership test on the whole-instance list only; instances named just
        /// through single databases return false.
        /// </summary>
        public bool IsInstanceToBeBackedUp(string strInstance)
        {
            if (instances == null || instances.Count <= 0)
                return false;

            foreach (string instance in instances)
                if (instance.ToLower() == strInstance.ToLower())
                    return true;

            return false;
        }


        /// <summary>
        /// Parses with Convert.ToInt32: 3 returns 3, -3 returns -3, and text such as abc, or a
        /// value too large for int, throws inside and returns -1 after writing a message. Callers
        /// therefore treat any negative result as invalid.
        /// </summary>
        public int ConvertToIndex(string str, Cmdlet cmd)
        {
            try
            {
                if (string.IsNullOrEmpty(str))
                    return -1;

                int x = System.Convert.ToInt32(str);
                return x;
            }
            catch (System.Exception)
            {
                cmd.WriteObject("Invalid Input specified for Databases list in the cmdline." +
                                            "Please verify the job semantics");
                return -1;
            }
        }

        /// <summary>
        /// Expects repeating groups: instance count n, then n runs of instance, count and databases
        /// in the Initialize format. Example: 1, SQL1, 2, dbA, dbB gives group 0 made of SQL1, 2,
        /// dbA, dbB, and i ends at 5.
        /// </summary>
        public bool InitializeGroups(string[] dbitems, Cmdlet cmd)
        {
            string[] grpArr = null;
            string strMsg = string.Empty;
            try
            {
                cmd.WriteDebug("Processing FederatedGroups input information");
                if (dbitems == null || dbitems.Length <= 0)
                    return true;

                bool addComma = false;
                string dbsFull = string.Empty;
                foreach (string dbitem in dbitems)
                {
                    if (addComma)
                        dbsFull += ", ";
                    dbsFull += dbitem;
                    addComma = true;
                }

                int grpcount = 0;

                for (int i = 0; i < dbitems.Length; )
                {
                    string dbname = dbitems[i];
                    if (string.IsNullOrEmpty(dbname))
                    {
                        strMsg = string.Format("-FederatedGroups parameter has an empty or null value at index '{0}', expecting SQL Server Instance Name, skipping", i);
                        cmd.WriteWarning(strMsg);
                        i++;
                        continue;
                    }

                    // A group needs at least its count, one instance name and that instance's
                    // count.
                    if (i + 2 >= dbitems.Length)
                    {
                        strMsg = string.Format("-FederatedGroups parameter is missing a parameter after the SQL server instance count in federated group '{0}'", grpcount);
                        cmd.WriteWarning(strMsg);
                        throw new Exception(strMsg);
                    }

                    //this value should be the number of instances in the group, greater than zero
                    string strCnt = dbitems[i];
                    if (string.IsNullOrEmpty(strCnt))
                    {
                        strMsg = string.Format("-FederatedGroups parameter has an empty or null value at index '{0}', skipping", i + 1);
                        cmd.WriteWarning(strMsg);
                        i += 2;
                        continue;
                    }

                    int instCnt = this.ConvertToIndex(strCnt, cmd);
                    if (instCnt <= 0)
                    {
                        strMsg = string.Format("-FederatedGroups parameter values: '{0}'\n must have a count for the number of instances in the federated group '{1}'\n This count must be greater than zero, instead the number: '{2}' was found", dbsFull, grpcount, strCnt);
                        cmd.WriteWarning(strMsg);
                        strMsg = string.Format("-FederatedGroups parameter value has an invalid count '{0}' for the number of instances in the federated group '{1}'", strCnt, grpcount);
                        throw new Exception(strMsg);
                    }
                    grpArr = new string[instCnt];

                    // start points at the first instance name; endI then walks past each instance,
                    // its count and its databases.
                    int start = i + 0 + 1; //start index of the group
                    int endI = start;
                    for (int j = 0; j < instCnt; j++)
                    {
                        // Reads the database count that follows the instance name and jumps over
                        // that many names. For SQL1 with count 2 and start 1, endI becomes 4 and
                        // then 5.
                        grpArr[j] = dbitems[endI + 1];
                        int instpos = this.ConvertToIndex(grpArr[j], cmd);
                        endI = endI + 1 + instpos;

                        // Stops the parse when the declared databases would run past the end of
                        // the input.
                        if (endI >= dbitems.Length)
                        {
                            strMsg = string.Format("-FederatedGroups parameter count of '{0}' database(s) is greater then the remaining database arguments '{1}'", instpos, (dbitems.Length - (i + 1 + 1)));
                            cmd.WriteWarning(strMsg);
                            throw new Exception(strMsg);
                        }
                        endI++;
                    }

                    //create a collection of strings from the original string array for the current federated group
                    string[] dbitemgrp = new string[endI - start];
                    for (int x = 0; x < dbitemgrp.Length; x++)
                    {
                        dbitemgrp[x] = dbitems[start + x];
                    }

                    // Each group is parsed with its own zero-based number, which marks its dbInfo
                    // entries and instancesGrpID values; the final filter in Initialize runs after
                    // each group over everything gathered so far.
                    bool success = this.Initialize(dbitemgrp, cmd, grpcount);
                    if (!success)
                    {
                        strMsg = string.Format("An Error occured while processing the Database input information in federated group {0}.\nPlease make sure the databases are specified in the required format.\n", grpcount);
                        cmd.WriteWarning(strMsg);
                        throw new Exception(strMsg);
                    }

                    grpcount++;
                    // endI already points past the group, at the next group's instance count.
                    i = endI;
                }

                return true;
            }
            catch (System.Exception any)
            {
                cmd.WriteObject("Error: The Database Input in the command line does not conform to the required format." +
                                     "An error occured while processing Database input information.\nDetails: " +
                                     SMSQLErrorHandler.Format(any));

                cmd.WriteDebug("Error: The Database Input in the command line does not conform to the required format." +
                                     "An error occured while processing Database input information.\nDetails: " +
                                     SMSQLErrorHandler.FormatEx(any));
                return false;
            }
        }
    }

    #endregion
}
