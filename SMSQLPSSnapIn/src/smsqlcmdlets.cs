using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Collections;
using System.ServiceModel;
using System.Xml.Serialization;
using GaldaLor.SnapManager.SMSQLServices;
using System.Management;
using System.Security;
using SMSQLClientCommon;
using Microsoft.Win32;
using TaskScheduler;

/// <summary>
/// The .NET assembly that contains cmdlet and provider implementation.
/// </summary>

namespace SMSQLPSSnapIn
{
    #region "SnapManager for SQL Delete-Clone-Cmdlet"
	/// <summary>
	/// Invoked as "delete-clone". For each named database it detaches the clone and disconnects its
	/// snapshot LUN, then optionally removes the resync job from SQL Agent or from the Task
	/// Scheduler on every node.
	/// </summary>
	[Cmdlet("delete", "clone", SupportsShouldProcess = true)]
    public class SMSQLPSDeleteClone : System.Management.Automation.Cmdlet, IDisposable
    {
        #region Public variables
        public SMSQLPSAgent agent = null;
        public SMSQLPSCloneData deleteData = new SMSQLPSCloneData();
        public SmSqlInstances m_pDelCloneInstances = new SmSqlInstances();
        public SmSqlInstances ppDbs;
        public SmLunList pVldList;
        public SmSqlSnapInfosMultiDbPerDisk ppMDbs;
        /// <summary>
        /// Both indexes start at -1 as "not found" and are only ever set, never reset, so after the
        /// first database they keep the previous match's values.
        /// </summary>
        public int nInstanceIndex = -1;
        public int nDbIndex = -1;
        public SwitchParameter m_ClusterAware = false;
        public SwitchParameter m_TerminateConnection = false;
        #endregion

        #region "Properties"
        /// <summary>
        /// Gets or sets the server name containing the target SQL instance.
        /// </summary>
        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = false)]
        [Alias("svr")]
        public string Server
        {
            get { return deleteData.m_strServername; }
            set { deleteData.m_strServername = value; }
        }

        /// <summary>
        /// Gets or sets the user name to use to connect to the server.
        /// </summary>
        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = false)]
        [Alias("usr")]
        public string UserName
        {
            get { return deleteData.m_strUserName; }
            set { deleteData.m_strUserName = value; }
        }

        /// <summary>
        /// Gets or sets the password for the user name connecting to the server.
        /// </summary>
        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = false)]
        [Alias("pwd")]
        public string Password
        {
            get { return deleteData.m_strPassword; }
            set { deleteData.m_strPassword = value; }
        }

        /// <summary>
        /// Gets or sets the target instance name for the command.
        /// </summary>
        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = false)]
        [Alias("inst")]
        public string ServerInstance
        {
            get { return deleteData.m_strSqlSrvInstance; }
            set { deleteData.m_strSqlSrvInstance = value; }
        }

        /// <summary>
        /// Gets or sets the list of database names to delete.
        /// </summary>
        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = true)]
        [Alias("d")]
        public string[] Database
        {
            get { return deleteData.m_strDatabaseNames; }
            set { deleteData.m_strDatabaseNames = value; }
        }

        /// <summary>
        /// Gets or sets the name of the SQL Server Agent job to run after operation.
        /// </summary>
        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = false)]
        [Alias("jobinst")]
        public string JobInstance
        {
            get { return deleteData.m_strJobInstance; }
            set { deleteData.m_strJobInstance = value; }
        }

        /// <summary>
        /// Gets or sets the SQL Server Agent job to run resync of a clone database.
        /// </summary>
        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = false)]
        [Alias("rcjob")]
        public string ResyncCloneJob
        {
            get { return deleteData.m_resyncCloneJob; }
            set { deleteData.m_resyncCloneJob = value; }
        }

        /// <summary>
        /// Gets or sets whether to enable the MSCS SnapManager cluster-aware setting.
        /// </summary>
        [Parameter(ValueFromPipelineByPropertyName = false, Mandatory = false)]
        [Alias("cl")]
        public SwitchParameter ClusterAware
        {
            get { return m_ClusterAware; }
            set { m_ClusterAware = value; }
        }

        /// <summary>
        /// Gets or sets whether to first terminate the client connection before clone delete.
        /// </summary>
        [Parameter(ValueFromPipelineByPropertyName = false, Mandatory = false)]
        [Alias("terminate")]
        public SwitchParameter TerminateConnection
        {
            get { return m_TerminateConnection; }
            set { m_TerminateConnection = value; }
        }

        #endregion
        #region Cmdlet Overrides
        protected override void BeginProcessing()
        {
            WriteVerbose("Starting delete-clone");
            WriteDebug("delete-clone::BeginProcessing: [processing]");
            WriteObject("Initializing [delete-clone]");
			
			SMSQLPSAgent.SetBranding(this); // for API Agent Automation

            WriteDebug("delete-clone::BeginProcessing: [completed]");
        }

        protected override void ProcessRecord()
        {
            // Every failure inside this try ends in ThrowTerminatingError, so one bad database
            // stops processing of the remaining names.
            try
            {
                // Database is mandatory, but the null and empty check comes later; a null array
                // would throw here and be caught by the outer handler.
                WriteDebug($"Number of Databases: {Database.Length}");
                foreach (string item in Database)
                {
                    WriteDebug($"Database: {item}");
                }
                // Report start of parameter collection
                WriteDebug("delete-clone::ProcessRecord: [processing]");

                agent = new SMSQLPSAgent(Server, this);
                agent.HandleAuthenticationMode(this, Server, UserName, Password);

                UInt32 nResult = 0;
                agent.info = new SMPSDatabaseInfo();

                // Registers the requested instance in the agent info before connecting; the
                // instance name serves as both key and value.
                agent.info.lstInstances[ServerInstance] = ServerInstance;

                // Report old the Server connect
                WriteObject("Connecting to server: [" + Server + "] [processing]");
                // 0 means connected. 0xC0040803 is let through as non-fatal, so execution goes on
                // with no completion message; any other code terminates.
                nResult = agent.ConnectToSMSQL(Server);
                if (0 == nResult)
                {
                    WriteObject("Connecting to server: [" + Server + "] [completed]");
                }
                else if (0xC0040803 != nResult)
                {
                    WriteObject("Failed to connect to Server: [" + Server + "]");
                    ThrowTerminatingError(new ErrorRecord(new System.Exception("Failed to invoke the clone deletion operation."), "[delete-clone failed]", ErrorCategory.OpenError, this));
                    return;
                }
                /*
                 * Check for the Active node for a Windows cluster configuration only if
                 * the ClusterAware flag is set
                 * */
                if (ClusterAware == true)
                {
                    // get Active node
                    WriteObject("Checking for Cluster Configuration as ClusterAware flag is set.");
                    WriteVerbose("ClusterAware input flag is set ..checking for Cluster Configuration...");
                    // Either cluster flag on the agent counts as a cluster configuration.
                    if (agent.m_bMSCS || agent.bMSCS)                    
                    {

                        string strClusterInfo = "This is a Cluster Configuration. Active Node : " + agent.m_strMSCSNode;
                        WriteVerbose(strClusterInfo);
                        WriteObject(strClusterInfo);

                        // What is the current host where the cmdlet is running
                        String localHost = System.Net.Dns.GetHostName();

                        // Case-insensitive host comparison. A local host equal to the specified
                        // server is accepted without checking the active node.
                        if (localHost.ToLower() == agent.m_strServer.ToLower())
                        {
                            // Server specified in the cmdlet matches with the local host.
                            WriteVerbose("The current node: " + localHost + ". SQL Server: " + agent.m_strServer + ". SQL Instance: " + agent.strSQLInstance);
                        }
                        else if (localHost.ToLower() != agent.m_strMSCSNode.ToLower()) // Check whether it is an Active node
                        {
                            strClusterInfo = "Cmdlet will exit as it is not running in the Active node : " + agent.m_strMSCSNode + ". The current node: " + localHost + ". SQL Server: " + agent.m_strServer + ". SQL Instance: " + agent.strSQLInstance;
                            WriteVerbose(strClusterInfo);
                            WriteObject(strClusterInfo);
							
							strClusterInfo = "delete-clone cmdlet will exit as it is not running in the Active node : " + agent.m_strMSCSNode + ". The current node: " + localHost + ". SQL Server: " + agent.m_strServer + ". SQL Instance: " + agent.strSQLInstance;
                            ThrowTerminatingError(new ErrorRecord(new System.Exception(strClusterInfo), "Cluster Aware - Not Active Node", ErrorCategory.InvalidArgument, this));
                            return;
                        }
                        else
                        {
                            strClusterInfo = "The cmdlet is running in the Active node : " + agent.m_strMSCSNode;
                            WriteVerbose(strClusterInfo);
                            WriteObject(strClusterInfo);
                        }
                    }
                    else
                    {
                        String strClusterInfo = "This is not Cluster Configuration.";
                        WriteVerbose(strClusterInfo);
                        WriteObject(strClusterInfo);
                    }
                }

                // Build a list of databases
                WriteObject("Retrieving SnapManager Configuration Information: [processing]");
                try
                {
                    //get SMSQLService SmSqlInstances here
                    agent.m_PSPrvdr.config.GetSmSqlConfig(out ppDbs, out pVldList, out ppMDbs);
                    WriteObject("Retrieving SnapManager Configuration Information: [completed]");
                }
                catch (System.ServiceModel.FaultException<SmException> se)
                {
                    SMSQLPSAgent.WriteObject(this, se, apicontext); // writes to EventLog/Trace if apicontext = true;
                    string strErrorMessage = "\nFailed to SnapManager Configuration Information from Server [" + Server + "]";
                    // Detail can be null on a fault, so the message and error code are only
                    // appended when it is present.
                    if (se.Detail != null)
                    {
                        if (!(String.IsNullOrEmpty(se.Detail.Message)))
                        {
                            strErrorMessage += "Details: " + se.Detail.Message + "\n";
                        }
                        strErrorMessage += "[Error Code: " + se.Detail.ErrorCode + "]";
                    }
                    WriteObject(strErrorMessage);
                    ThrowTerminatingError(new ErrorRecord(new System.Exception(strErrorMessage), "[Failed to retrive SnapManager Configuration Information]", ErrorCategory.OpenError, this));
                    return;
                }
                catch (Exception e)
                {
                    SMSQLPSAgent.WriteObject(this, e, apicontext); // writes to EventLog/Trace if apicontext = true;
                    string strErrorMessage = string.Format("{0}{1}{2}{3}{4}", "\nFailed to SnapManager Configuration Information from Server [", Server, "]", "\nDetails:", SMSQLErrorHandler.Format(e));
                    WriteObject(strErrorMessage);
                    ThrowTerminatingError(new ErrorRecord(new System.Exception(strErrorMessage), "[Failed to retrive SnapManager Configuration Information]", ErrorCategory.OpenError, this));
                    return;
                }


                // Checked only after connecting and loading the configuration, so an empty list
                // still costs a server round trip.
                if (Database == null || Database.Length == 0)
                {
                    String strClusterInfo = "Database Name specified is not valid. Please specify the name of the Database clone that you wish to delete.";
                    WriteObject(strClusterInfo);
                    ThrowTerminatingError(new ErrorRecord(new System.Exception(strClusterInfo), "[Invalid Database Name]", ErrorCategory.InvalidArgument, this));
                    return;
                }
                if (ppDbs == null || ppDbs.pDbs == null || ppDbs.cInstances <= 0)
                {
                    String strClusterInfo = "No SQL Instance available.Please check the input.";
                    ThrowTerminatingError(new ErrorRecord(new System.Exception(strClusterInfo), "[Invalid Input]", ErrorCategory.InvalidArgument, this));
                    return;
                }
                //Loop the list of database.
                // There may exist many database names in the Database array.
                foreach (string dbName in Database)
                {
                    bool bFound = false;
                    bool bSharedLun = false;
                    bool bLeafClone = false;
                    // Instance names match case-insensitively against ServerInstance. A null
                    // ServerInstance throws here and reaches the outer catch.
                    for (int i = 0; i < ppDbs.cInstances; i++)
                    {
                        SmSqlDatabases dbServer = ppDbs.pDbs[i];
                        if (dbServer.wszServer.ToLower() == ServerInstance.ToLower())
                        {
                            nInstanceIndex = i;
                            for (int j = 0; j < dbServer.cDBs; j++)
                            {
                                SmSqlDatabase pDb = dbServer.pDb[j];
                                if (pDb.wszDbName.ToLower() == dbName.ToLower())
                                {
                                    // Runs only for a name match, and it records the disk in
                                    // htDisk as a side effect, so the order of names in Database
                                    // decides which of two databases sharing a disk is processed.
                                    if (FilterDatabasesSharingLunForDeleteClone(pDb))
                                    {
                                        bSharedLun = true;
                                    }
                                    // Only a leaf clone (one with no clones depending on it) may
                                    // be deleted; this flag is checked after the loop.
                                    if (pDb.bLeafClone)
                                    {
                                        bLeafClone = true;
                                    }
                                    // As the database is found in this device.Set its index in the dbServer
                                    nDbIndex = j;
                                    bFound = true;
                                    break;
                                }
                            }
                            if (bFound == true)
                            {
                                break;
                            }
                        }
                    }
                    // A skipped shared-LUN database is not reported as an error, and the loop
                    // continues with the next name.
                    if (bSharedLun == true)
                    {
                        WriteVerbose($"Database [{dbName}] is sharing Lun, therefore skipped ");
                        continue;
                    }
                    // The index checks can't catch a missing name after an earlier match, since
                    // the indexes are not reset; bFound is the check that decides here.
                    if (bFound == false || nDbIndex == -1 || nInstanceIndex == -1)
                    {
                        String strClusterInfo = $"Database Name specified {dbName} is not valid. Please specify a valid name for the Database clone that you wish to delete.";
                        WriteObject(strClusterInfo);
                        ThrowTerminatingError(new ErrorRecord(new System.Exception(strClusterInfo), "[Invalid Database Name]", ErrorCategory.InvalidArgument, this));
                        return;
                    }
                    if (bLeafClone == false)
                    {
                        String strClusterInfo = $"Database Name specified {dbName} is not valid for delete clone operation as there are dependent clones.";
                        WriteObject(strClusterInfo);
                        ThrowTerminatingError(new ErrorRecord(new System.Exception(strClusterInfo), "[Dependent Clone Exists]", ErrorCategory.InvalidArgument, this));
                        return;
                    }
                    WriteVerbose($"Database [{dbName}] is valid");

                    WriteObject("[Delete-Clone] Detaching Database and disconnecting LUN mounted on a Snapshot: [processing]");
                    // invoke the database deletion API of the SMSQLService
                    try
                    {
                        // The whole instance list is sent along with the indexes; the service
                        // resolves the database by position, so ppDbs must not be changed between
                        // lookup and this call.
                        agent.m_PSPrvdr.admin.DetachDatabaseOnSnapshotLun(ppDbs, (uint)nInstanceIndex, (uint)nDbIndex, m_TerminateConnection);
                        WriteObject("[Delete-Clone] Detaching Database and disconnecting LUN mounted on a Snapshot: [completed]");
                        WriteObject("The [delete-clone] completed processing successfully. Please check the results.");
                    }

                    catch (System.ServiceModel.FaultException<SmException> se)
                    {
                        SMSQLPSAgent.WriteObject(this, se, apicontext); // writes to EventLog/Trace if apicontext = true;
                        string strErrorMessage = "An Error occured while deleting the Database clone [" + dbName + "].\nPlease check the SnapManager Reports/Windows EventLogs for more information.";
                        if (se.Detail != null)
                        {
                            if (!(String.IsNullOrEmpty(se.Detail.Message)))
                            {
                                strErrorMessage += "Details: " + se.Detail.Message + "\n";
                            }
                            strErrorMessage += "[Error Code: " + se.Detail.ErrorCode + "]";
                        }
                        WriteObject(strErrorMessage);
                        ThrowTerminatingError(new ErrorRecord(new System.Exception(strErrorMessage), "[An Error occured while deleting Database clone]", ErrorCategory.OpenError, this));
                        return;
                    }

                    catch (Exception e)
                    {
                        SMSQLPSAgent.WriteObject(this, e, apicontext); // writes to EventLog/Trace if apicontext = true;
                        string strErrorMessage = "An Error occured while deleting the Database clone [" + dbName + "].Please check the SnapManager Reports/Windows EventLogs for more information." + "\nDetails:" + SMSQLErrorHandler.Format(e);
                        WriteObject(strErrorMessage);
                        ThrowTerminatingError(new ErrorRecord(new System.Exception(strErrorMessage), "[An Error occured while deleting Database clone]", ErrorCategory.OpenError, this));
                        return;
                    }
                } // for each database - dbName
                // Only an explicit empty string skips cleanup; a null ResyncCloneJob (parameter
                // not given) is not equal to String.Empty and carries on into job deletion.
                if (ResyncCloneJob == String.Empty)
                {
                    return;
                }
                // A null JobInstance is not equal to String.Empty either, so this branch runs when
                // the parameter is omitted.
                if (JobInstance != String.Empty)
                {
                    try
                    {
                        string outInfo = null;
                        // If the SQL Agent job was deleted, the Task Scheduler cleanup is skipped;
                        // on a false result or an exception, the same name is tried as a scheduled
                        // task.
                        if (true == SMSQLClientCommon.SMSQLClientCommon.DeleteSQLServerAgentJob(JobInstance, agent.m_bNTAuth, agent.m_strUserName, agent.m_strPassword, ResyncCloneJob, out outInfo))
                        {
                            WriteObject(outInfo);
                            return;
                        }
                        WriteObject(outInfo);
                    }
                    catch (Exception except)
                    {
                        // Job-deletion errors are reported but not terminating, because the clones
                        // are already detached at this point.
                        SMSQLPSAgent.WriteObject(this, except, apicontext); // writes to EventLog/Trace if apicontext = true;
                        WriteObject("Catch an exception when deleting job [" + ResyncCloneJob + "] from SQL Agent on server ["
                            + JobInstance + "].");
                    }
                }

                List<string> hostList = new List<string>();
                // On a standalone server only the agent host is searched; on a cluster every node
                // is, since the task could exist on any of them.
                if (agent.m_ClusterNodes == null || agent.m_ClusterNodes.cNodeCount <= 0)
                {
                    hostList.Add(agent.strHost);
                }
                else
                {
                    int nodeCount = agent.m_ClusterNodes.cNodeCount;
                    for (int l = 0; l < nodeCount; l++)
                    {
                        hostList.Add(agent.m_ClusterNodes.NodeName[l]);
                    }
                }
                Task task = null;
                ScheduledTasks st = null;
                foreach (string host in hostList)
                {
                    try
                    {
                        // The \\host prefix targets the remote machine's Task Scheduler.
                        st = new ScheduledTasks(@"\\" + host);
                        task = st.OpenTask(ResyncCloneJob);
                        // A missing task on one node is normal in a cluster; it is reported and
                        // the next node is tried.
                        if (task == null)
                        {
                            WriteObject("Job [" + ResyncCloneJob + "] does't exist on [" + host + "]");
                            continue;
                        }
                        st.DeleteTask(ResyncCloneJob);
                    }
                    catch (Exception exc)
                    {
                        SMSQLPSAgent.WriteObject(this, exc, apicontext); // writes to EventLog/Trace if apicontext = true;
                        WriteObject("Catch an exception when deleting job[" + ResyncCloneJob + "] from Windows Task Scheduler on host ["
                            + host + "].");
                    }
                }
            }
            catch (Exception e)
            {
                // Catch-all for anything not handled above, such as null parameters or agent setup
                // failures.
                SMSQLPSAgent.WriteObject(this, e, apicontext); // writes to EventLog/Trace if apicontext = true;
                string strErrorMessage = "An Error occured while deleting the Database clone. Please check the SnapManager Reports/Windows EventLogs for more information." + "\nDetails:" + SMSQLErrorHandler.Format(e);
                WriteObject(strErrorMessage);
                ThrowTerminatingError(new ErrorRecord(new System.Exception(strErrorMessage), "[Error: delete-clone]", ErrorCategory.OpenError, this));
                return;
            }
            finally
            {
                // Report end of parameter collection
                WriteDebug("delete-clone::ProcessRecord: [completed]");
            }

        }

        #endregion

        #region Private variables
        /// <summary>
        /// Per-cmdlet-instance set of disks already seen; it lives across all databases in one
        /// invocation.
        /// </summary>
        private Hashtable htDisk = new Hashtable();
        #endregion
        /// <summary>
        /// Returns true when this database's first data file lives on a disk that an earlier
        /// database in this run already used. The first database on a disk returns false and claims
        /// the disk.
        /// </summary>
        private bool FilterDatabasesSharingLunForDeleteClone(SmSqlDatabase pDb)
        {
            bool bSharedLun = false;

            // Only file group 0 and its first file are examined. A database whose first group has
            // no file list never counts as sharing and doesn't claim a disk.
            if (pDb.pFileGroup[0].pDbFile != null)
            {
                string strDisk = pDb.pFileGroup[0].pDbFile[0].wszDBDisk;
                if (htDisk.ContainsKey(strDisk) == false)
                {
                    htDisk.Add(strDisk, strDisk);
                }
                else
                {
                    bSharedLun = true; // this database is sharing the lun
                }
            }

            return bSharedLun;
        }
        
        #region IDisposable Members

        public bool bDisposed = false;

        /// <summary>
        /// Flushes the provider cache once; repeated calls only clear the agent. Exceptions are
        /// swallowed so disposal never throws.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (bDisposed == false)
                {
                    SmSqlServiceFactory.FlushProviderCache();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                agent = null;
                bDisposed = true;
            }
        }
        #endregion

        #region ApiContext

        public bool _apicontext = false;

        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = false)]
        public SwitchParameter apicontext
        {
            get { return _apicontext; }
            set { _apicontext = value; }
        }

        #endregion // ApiContext

        #region Unused Object End Processing
        /// <summary>
        /// base.EndProcessing errors are swallowed so the closing debug line is always written.
        /// </summary>
        protected override void EndProcessing()
        {
            try
            {
                WriteDebug("delete-clone::EndProcessing: [processing]");
                base.EndProcessing();
            }
            catch (Exception)
            {
            }
            finally
            {
                WriteDebug("delete-clone::EndProcessing: [completed]");
            }
        }
        #endregion
    }
    #endregion
    #region SMSQLPSConstants
    public static class SMSQLPSErrors
    {
        public static string INPUT_INVALID = "INVALID INPUT PARAMETERS";
        public static string INVOKE_FAILED = "BACKUP INVOKE FAILED";
        public static string USER_CANCELLED = "USER CANCELLED THE JOB";
    }
    #endregion

    #region SmSqlErrorPs
    /**
     * <summary>
     * This class overrides the HResult class to acheive the robust error handling capability in powershell
     * along with the greater granularity.
     * </summary>
     * */
    public class SmSqlErrorPs : SMSQLClientCommon.SMSQLHResult
    {
        #region Local Constants
        /// <summary>
        /// Console output plus a terminating error; eNFY_ERROR is not included, so non-terminating
        /// error records are not written.
        /// </summary>
        private const NotifyType NFY_ALL_CMDLET = NotifyType.eNFY_OUTPUT
                                                  | NotifyType.eNFY_FATAL;
        #endregion

        /**
         * <summary>
         * This routine helps to write powershell exception
         * </summary>
         * <param name="cmd">
         * <remarks>Cmdlet type provided by .NET </remarks>
         * </param>
         * <param name="strFullError">
         * <remarks>String containing the full error</remarks>
         * </param>
         * <param name="eErrorCategory">
         * <remarks>Well defined categories for errors</remarks>
         * </param>          
         * <param name="strFatalError">
         * <remarks></remarks>
         * </param>         
         * <param name="eNotify">
         * <remarks>Pre-defined notification type: console, log, terminated</remarks>
         * </param>
         * <returns><remarks>String categorizing the error</remarks></returns>
         * <Note> This routines returns exceptions with the proper formatting using the SMSQLHResult class.</Note>
         * */
        public static string WriteEx(Cmdlet cmd, string strFullError, ErrorCategory eErrorCategory, string strFatalError, NotifyType eNotify)
        {
            // add carriage returns before and after error message if they do not already exist
            string strErrorMessage = strFullError;
            // A message not starting with a newline gets two newlines in front, so "x" becomes
            // "\n\nx\n"; one that already starts with "\n" gets nothing added in front.
            if (!strErrorMessage.StartsWith("\n"))
            {
                strErrorMessage = "\n\n" + strErrorMessage;
            }
            if (!strErrorMessage.EndsWith("\n"))
            {
                strErrorMessage += "\n";
            }

            // Each notify bit is tested on its own, so several outputs can fire for one call, in
            // the order console, error record, terminating error.
            if (NotifyType.eNFY_OUTPUT == (NotifyType.eNFY_OUTPUT & eNotify) && null != cmd)
            {
                cmd.WriteObject(strErrorMessage);
            }
            // treat as a regular Cmdlet error message
            if (NotifyType.eNFY_ERROR == (NotifyType.eNFY_ERROR & eNotify) && !String.IsNullOrEmpty(strFatalError) && null != cmd)
            {
                cmd.WriteError(new ErrorRecord(new System.Exception(strErrorMessage), strFatalError, eErrorCategory, cmd));
            }
            if (NotifyType.eNFY_FATAL == (NotifyType.eNFY_FATAL & eNotify) && !String.IsNullOrEmpty(strFatalError) && null != cmd)
            {
                // ThrowTerminatingError does not return, so the return below is reached only when
                // no termination was requested.
                cmd.ThrowTerminatingError(new ErrorRecord(new System.Exception(strErrorMessage), strFatalError, eErrorCategory, cmd));
            }

            // Returns the caller's text without the added newlines.
            return strFullError;
        }

        /**
        * <summary>
        * helps to write HResult exception in powershell
        * <seealso >Look in SMSQLClientCommon dll</seealso>
        * </summary>
        * <param name="cmd">
        * <remarks>Cmdlet type provided by .NET </remarks>
        * </param>
        * <param name="strErrorSummary">
        * <remarks>String containing the full error</remarks>
        * </param>
        * <param name="hr">
        * <remarks>to format the error</remarks>
        * </param>
        * <param name="strErrorDetails">
        * <remarks>string containing details may need attention of the user</remarks>
        * </param>
        * <param name="eErrorCategory">
        * <remarks>Well defined categories for errors</remarks>
        * </param>          
        * <param name="strFatalError">
        * <remarks></remarks>
        * </param>       
        * <param name="eNotify">
        * <remarks>logger argument.</remarks>
        * </param>   
        * <returns><remarks>String categorizing the error</remarks></returns>
        * */
        public static string WriteHResult(Cmdlet cmd, string strErrorSummary, uint hr, string strErrorDetails, ErrorCategory eErrorCategory, string strFatalError, NotifyType eNotify)
        {
            // FormatError combines hr, details and summary into the text shown to the user.
            string strFullMessage = FormatError(hr, strErrorDetails, strErrorSummary);

            return WriteEx(cmd, strFullMessage, eErrorCategory, strFatalError, eNotify);
        }

        /**
        * <summary>
        * Powershell error retrun only if the error is un exceptional.
        * </summary>
        * <param name="cmd">
        * <remarks>Cmdlet type provided by .NET</remarks>
        * </param>
        * <param name="strErrorSummary">
        * <remarks>Error to be displayed to user,<see cref="SmSqlErrorPs.FormatError"/></remarks>
        * </param>
        * <param name="hr">
        * <remarks>to format the error</remarks>
        * </param>
        * <param name="strErrorDetails">
        * <remarks>string containing details may need attention of the user,<see cref="SmSqlErrorPs.FormatError"/></remarks>
        * </param>       
        * <returns><remarks>String categorizing the error,<see cref="SmSqlErrorPs.WriteHResult"/></remarks></returns>
        * */
        public static string WriteErrorBenign(Cmdlet cmd, string strErrorSummary, uint hr, string strErrorDetails)
        {
            ErrorCategory eErrorCategory = ErrorCategory.NotSpecified;
            // A null fatal identifier and a console-only notify mean this never raises an error
            // record or stops the pipeline.
            string strFatalError = null;
            NotifyType eNotify = NotifyType.eNFY_OUTPUT;

            return WriteHResult(cmd, strErrorSummary, hr, strErrorDetails, eErrorCategory, strFatalError, eNotify);
        }

        /**
        * <summary>
        * whenever the error is displayed to user,writes to console and also terminates the pipeline.
        * </summary>
        * <param name="cmd">
        * <remarks>Cmdlet type provided by .NET</remarks>
        * </param>
        * <param name="strFullError">
        * <remarks>String containing the full error</remarks>
        * </param>
        * <param name="eErrorCategory">
        * <remarks>Well defined categories for errors</remarks>
        * </param>    
        * <param name="strFatalError">
        * <remarks>Error identifier of the terminating error</remarks>
        * </param>       
        * <returns><remarks>String categorizing the error,<see cref="SmSqlErrorPs.WriteEx"/></remarks></returns>
        * */
        public static string WriteError(Cmdlet cmd, string strFullError, ErrorCategory eErrorCategory, string strFatalError)
        {
            // Always terminates when strFatalError is non-empty and cmd is set; otherwise it only
            // writes to the console.
            return WriteEx(cmd, strFullError, eErrorCategory, strFatalError, NFY_ALL_CMDLET);
        }

        /**
        * <summary>
        * Support for the traditional exceptions in .NET
        * </summary>
        * <param name="cmd">
        * <remarks>Cmdlet type provided by .NET</remarks>
        * </param>
        * <param name="ex">
        * <remarks>To captures the exceptions in .NET</remarks>
        * </param>
        * <param name="strErrorSummary">
        * <remarks>Error to be displayed to user,<see cref="SmSqlErrorPs.FormatError"/></remarks>
        * </param>
        * <param name="eErrorCategory">
        * <remarks>Well defined categories for errors</remarks>
        * </param>         
        * <param name="strFatalError">
        * <remarks>String containing the full error</remarks>
        * </param>    
        * <param name="apicontext">
        * <remarks>Whether the exception is also written for the API context</remarks>
        * </param>    
        * <returns><remarks>String categorizing the error,<see cref="SmSqlErrorPs.WriteHResult"/></remarks></returns>
        * */
        public static string WriteException(Cmdlet cmd, Exception ex, string strErrorSummary, ErrorCategory eErrorCategory, string strFatalError, bool apicontext)
        {
            uint hr = S_OK;
            // FormatAttributes fills hr from the exception; it stays S_OK if the exception
            // carries none.
            string strErrorDetails = SMSQLErrorHandler.FormatAttributes(ex, ref hr);

            // The exception is logged through the agent only when a terminating error is going to
            // follow.
            if (!String.IsNullOrEmpty(strFatalError))
            {
                SMSQLPSAgent.WriteObject(cmd, ex, apicontext);
            }

            string strRet = WriteHResult(cmd, strErrorSummary, hr, strErrorDetails, eErrorCategory, strFatalError, SmSqlErrorPs.NFY_ALL_CMDLET);

            return strRet;
        }

        /**
        * <summary>
        * Writes only the red text to user under beinign circumstances.
        * </summary>
        * <param name="cmd">
        * <remarks>Cmdlet type provided by .NET</remarks>
        * </param>
        * <param name="ex">
        * <remarks>To captures the exceptions in .NET</remarks>
        * </param>
        * <param name="strErrorSummary">
        * <remarks>Error to be displayed to user,<see cref="SmSqlErrorPs.FormatError"/></remarks>
        * </param>
        * <param name="eErrorCategory">
        * <remarks>Well defined categories for errors</remarks>
        * </param>             
        * <returns><remarks>String categorizing the error,<see cref="SmSqlErrorPs.WriteHResult"/></remarks></returns>
        * */
        public static string WriteExceptionBenign(Cmdlet cmd, Exception ex, string strErrorSummary, ErrorCategory eErrorCategory)
        {
            uint hr = S_OK;
            string strErrorDetails = SMSQLErrorHandler.FormatAttributes(ex, ref hr);

            // A null fatal identifier makes this console-only, whatever the category.
            string strRet = WriteHResult(cmd, strErrorSummary, hr, strErrorDetails, eErrorCategory, null, NotifyType.eNFY_OUTPUT);

            return strRet;
        }
    }
    #endregion
}
