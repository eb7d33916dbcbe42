/*
 * Implements a PowerShell cmdlet that gathers verification settings, works out which SQL Server
 * databases to check, and hands a verify-only request to an asynchronous invoker. Almost every
 * parameter property reads and writes one backing object, m_PSVerDt, or its pre- and post-command
 * sub-objects. ProcessRecord drives the run in a fixed order: it parses the database spec,
 * connects the agent, fills the shared request m_BkupInfo in GetSetInputData, then checks and
 * amends that request in ValidateInput, and finally submits it through InvokeOperation. Dispose
 * flushes the service provider cache once. ConvertToString rebuilds an equivalent command line
 * from the current parameters.
 */
using System;
using System.Linq;
using System.Management.Automation;
using System.Collections;
using System.Collections.Generic;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;
using SMHelper;

namespace SMSQLPSSnapIn
{
    /// <summary>
    /// Registered as Verify-backup. SupportsShouldProcess lets the ShouldProcess call in
    /// ProcessRecord respect -WhatIf and -Confirm. IDisposable gives Dispose the chance to flush
    /// the shared provider cache after the run.
    /// </summary>
    [Cmdlet(VerbsDiagnostic.Verify, "backup", SupportsShouldProcess = true)]
    public class SMSQLPSVerify : Cmdlet, IDisposable
    {
        /// <summary>
        /// Connection to the backup service. It stays null until ProcessRecord constructs it, so
        /// ValidateInput and GetSetInputData, which read its fields, must run after that point.
        /// Dispose sets it back to null.
        /// </summary>
        public SMSQLPSAgent m_PSBkupAgent;
        #region Members

        /// <summary>
        /// Backing store for every parameter except ClusterAware and apicontext, including the pre-
        /// and post-command settings reached through m_RunCmdPre and m_RunCmdPost.
        /// </summary>
        private SMSQLPSVerifydata m_PSVerDt = new SMSQLPSVerifydata();
        /// <summary>
        /// Parsed form of -Database, filled by Initialize in ProcessRecord. Its instances, dbInfo
        /// and lstInstances lists drive database selection, the validation log, the default
        /// verification server and ConvertToString.
        /// </summary>
        public SMPSDatabaseInfo dbInstInfo = new SMPSDatabaseInfo();
        /// <summary>
        /// The request that InvokeOperation submits. GetSetInputData fills most of it, and
        /// ValidateInput later amends the destination-volume and archive-verify fields, so those
        /// two calls must run in that order.
        /// </summary>
        public SmSqlBackupIn m_BkupInfo = new SmSqlBackupIn();
        private SmSqlBackupDbIn m_BkupDBIn = new SmSqlBackupDbIn();
        /// <summary>
        /// Filled, together with m_VldList and m_MDbs, by the GetSmSqlConfig call in
        /// GetSetInputData. Its per-instance database lists (pDbs, cDBs) are what instance
        /// expansion and all-database selection read from.
        /// </summary>
        private SmSqlInstances m_DBs = new SmSqlInstances();
        private SmLunList m_VldList = new SmLunList();
        private string m_strTime = DateTime.Now.ToString("MM-dd-yyyy_HH.mm.ss");
        private SmSqlSnapInfosMultiDbPerDisk m_MDbs = new SmSqlSnapInfosMultiDbPerDisk();
        /// <summary>
        /// Cleared only when -UseMountPoint supplies an explicit directory. It is separate from the
        /// UseDriveAvailable parameter, which reads m_PSVerDt, and the request gets its own
        /// bUseDrvAvail value directly.
        /// </summary>
        private bool m_bUseDrvAvail = true;
        /// <summary>
        /// Specify the override user selected source destination volume list to perform verify backup on destination volumes.
        /// </summary>
        public SMFW.SmwSrcDestVolumeList m_overrideUserSelectedDestVolumeList = null;
        #endregion
        #region InputParams
        /// <summary>
        /// Specify Sql Server Instance Name for Verification.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("svr")]
        public string Server
        {
            set
            {
                // ValidateInput replaces an empty value with the local machine name.
                // SetupVerificationServer falls back to this value when no verification instance
                // is configured.
                m_PSVerDt.m_strServer = value;
            }
            get
            {
                return (m_PSVerDt.m_strServer);
            }
        }

        /// <summary>
        /// Specifies the User Name to be used for Sql Authentication.
        /// If not provided, the current user creadentials will be used.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("usr")]
        public string UserName
        {
            set
            {
                // Passed with Password to HandleAuthenticationMode in ProcessRecord.
                // ConvertToString writes -usr only when this is non-empty, and writes -pwd only in
                // that case.
                m_PSVerDt.m_strUserName = value;
            }
            get
            {
                return (m_PSVerDt.m_strUserName);
            }
        }

        /// <summary>
        /// Specifies the Password to be used for Sql Authentication.
        /// If not provided, the current user creadentials will be used.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("pwd")]
        public string Password
        {
            set
            {
                m_PSVerDt.m_strPassword = value;
            }
            get
            {
                return (m_PSVerDt.m_strPassword);
            }
        }

        /// <summary>
        /// Use the -d'ir databaseName:(DatabaseGroupName)'' to specify Host, SQL Instance, Database or DatabaseGrouup patterns.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("d")]
        public string[] Database
        {
            set
            {
                // Raw spec handed to dbInstInfo.Initialize. A null or empty array means no
                // explicit selection; GetSetInputData then picks every configured database unless
                // an availability group is given.
                m_PSVerDt.m_strDBName = value;
            }
            get
            {
                return (m_PSVerDt.m_strDBName);
            }
        }

        /// <summary>
        /// Specify the SQL Server Instance for Backup Verification. The SQL Server Instance will be used to perform the Backup Verification.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("verInst")]
        public string VerifyServerInstance
        {
            set
            {
                // An empty value is filled by SetupVerificationServer before validation, so
                // GetSetInputData normally sees a server name here. That name becomes
                // wszMountSQLSvr in the request and is the server key for the stored-password
                // lookup when only a login is given.
                m_PSVerDt.m_strVerifyServerInstance = value;
            }
            get
            {
                return (m_PSVerDt.m_strVerifyServerInstance);
            }
        }

        /// <summary>
        /// UserName to be used for Sql Authentication while connecting to VerificationSql server instance.
        /// If not provided, the current user creadentials will be used.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("verlogin")]
        public string VerSvrLogin
        {
            set
            {
                // A login switches the request from Windows to SQL authentication on the
                // verification server. If VerSvrPassword is also absent, GetSetInputData looks the
                // password up with DecryptPassword.
                m_PSVerDt.m_strMountServerLogin = value;
            }
            get
            {
                return (m_PSVerDt.m_strMountServerLogin);
            }
        }

        /// <summary>
        /// Attached the verified database to the SQL Server Instance used for Verification.
        /// This will help SnapManager to Catalog the Backups in SnapInfo Directory efficiently and help an easy way to perform Restore operations from any SQL Server Instance 
        /// (including The SQL Server Instnaces from where the SnapInfo data is originally restored from).
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("attdb")]
        public SwitchParameter AttachDB
        {
            set
            {
                // Copied unchanged to bAttachDb near the end of GetSetInputData, and echoed as
                // -attdb by ConvertToString.
                m_PSVerDt.m_bAttachDB = value;
            }
            get
            {
                return (bool)(m_PSVerDt.m_bAttachDB);
            }
        }

        /// <summary>
        /// Password to be used for Sql Authentication while connecting to Verification Sql server instance.
        /// If not provided, the current user creadentials will be used.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("verpwd")]
        public string VerSvrPassword
        {
            set
            {
                // Null and empty are handled differently. Only null triggers the stored-password
                // lookup; an empty string is sent as the password. ConvertToString writes a
                // non-empty value encrypted with CCypher.
                m_PSVerDt.m_strMountServerPassword = value;
            }
            get
            {
                return (m_PSVerDt.m_strMountServerPassword);
            }
        }

        /// <summary>
        /// Set this flag to updated the Remote Vault (SnapMirror Destination) with the backup copies present locally (Primary Volume).
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("updmir")]
        public SwitchParameter UpdateMirror
        {
            set
            {
                // Copied to bUpdateMirror in GetSetInputData and echoed as -updmir by
                // ConvertToString.
                m_PSVerDt.m_bUpdateMirror = value;
            }
            get
            {
                return (bool)(m_PSVerDt.m_bUpdateMirror);
            }
        }

        /// <summary>
        /// Specify this flag to perform verify backups on all possible snapmirror destination volumes
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("verdest")]
        public SwitchParameter VerDestVolume
        {
            set
            {
                // GetSetInputData copies this to bRunVerifOnDestVolumes. ValidateInput later turns
                // both on when VerifyOnDestVolumes is supplied.
                m_PSVerDt.bVerifyOnDestVols = value;
            }
            get
            {
                return (bool)(m_PSVerDt.bVerifyOnDestVols);
            }
        }

        /// <summary>
        /// Specify this flag to perform verify backups on given snapmirror destination volumes
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("vermirror")]
        public string[] VerifyOnDestVolumes
        {
            set
            {
                // Each entry needs four colon-separated parts: source filer, source volume,
                // destination filer and destination volume. For example 'f1:v1:f2:v2' gives source
                // f1/v1 and destination f2/v2. ValidateInput does the parsing.
                m_PSVerDt.lstVerifyDestVols = value;
            }
            get
            {
                return m_PSVerDt.lstVerifyDestVols;
            }
        }

        /// <summary>
        /// Backup Management Class Display Name for the Backups to be verified.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("mgmt")]
        public string ManagementGroup
        {
            set
            {
                // Matched case-insensitively against seven names in ValidateInput, and mapped to a
                // retention enum in GetSetInputData. With null, the ToLower call in
                // GetSetInputData throws first, and the catch in ProcessRecord ends the cmdlet.
                m_PSVerDt.m_strManagementGroup = value;
            }
            get
            {
                return (m_PSVerDt.m_strManagementGroup);
            }
        }

        /// <summary>
        /// Maximum Number of Recent Backup Sets to be Verified. (Default = 1)
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("bkno")]
        public int BackupNo
        {
            set
            {
                // Sent as the float fKeep, the number of recent backups to verify. ValidateInput
                // flags values below 1, so 0 or -3 mark the input invalid but can still pass the
                // confirmation prompt in ProcessRecord.
                m_PSVerDt.m_nVerBkups = value;
            }
            get
            {
                return (m_PSVerDt.m_nVerBkups);
            }
        }

        /// <summary>
        /// Mandatory parameter when -UseMountPoint is true. Used for specifying mount point where verification should be done
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("mpdir")]
        public string MountPointDir
        {
            get
            {
                // Sent as wszMountDir only when UseMountPoint is also set, in which case drive
                // availability is switched off. A non-empty value on its own still triggers the
                // connection test to the verification server.
                return (m_PSVerDt.m_strMPDirPath);
            }
            set
            {
                m_PSVerDt.m_strMPDirPath = value;
            }
        }

        /// <summary>
        /// Used when user wants to specify mount point to do verification
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("mp")]
        public SwitchParameter UseMountPoint
        {
            get
            {
                // Setting this together with UseDriveAvailable ends the cmdlet in ValidateInput.
                // GetSetInputData has already run by then and applied this switch in preference to
                // the other.
                return (bool)(m_PSVerDt.m_bUseMountPoint);
            }
            set
            {
                m_PSVerDt.m_bUseMountPoint = value;
            }
        }

        /// <summary>
        /// Used when user wants SMSQL to automatically find mount point to do verification
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("drvavail")]
        public SwitchParameter UseDriveAvailable
        {
            get
            {
                // When set, GetSetInputData sends bUseDrvAvail and tests the connection to the
                // verification server. ConvertToString emits -drvavail only when UseMountPoint is
                // off.
                return (bool)(m_PSVerDt.m_bUseDrvAvail);
            }
            set
            {
                m_PSVerDt.m_bUseDrvAvail = value;
            }
        }

        /// <summary>
        /// Specifying this parameter will allow you to run any executable or cmdlet after a successful backup verification.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("cmd")]
        public SwitchParameter Command
        {
            set
            {
                // Command, RunCommand, CommandArguments and CommandServer write the same
                // m_RunCmdPost fields as PostCommand, PostCommandPath, PostCommandArguments and
                // PostCommandHost, so both names in each pair share one stored value.
                this.PostCommand = value;
            }
            get
            {
                return (bool)(this.PostCommand);
            }
        }

        /// <summary>
        /// Specify the path of the command to be executed after a successful backup verification.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("runcmd")]
        public string RunCommand
        {
            set
            {
                this.PostCommandPath = value;
            }
            get
            {
                return (this.PostCommandPath);
            }
        }

        /// <summary>
        /// Specify the arguments to be used while executing the command to be executed 
        /// after a successful backup verification.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("cmdargs")]
        public string CommandArguments
        {
            set
            {
                this.PostCommandArguments = value;
            }
            get
            {
                return (this.PostCommandArguments);
            }
        }

        /// <summary>
        /// Specify the Host where you want to execute the command found in -RunCommand Parameter
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("cmdsvr")]
        public string CommandServer
        {
            set
            {
                this.PostCommandHost = value;
            }
            get
            {
                return (this.PostCommandHost);
            }
        }
        #endregion

        #region PreCmdAccess
        /// <summary>
        /// Returns the stored pre-command object. ConvertToString asks its IsValidForRun before
        /// writing any -precmd option.
        /// </summary>
        public SMSQLRunCmd PreCmd
        {
            get
            {
                return m_PSVerDt.m_RunCmdPre;
            }
        }
        #endregion
        #region PostCmdAccess
        public SMSQLRunCmd PostCmd
        {
            get
            {
                return m_PSVerDt.m_RunCmdPost;
            }
        }
        #endregion

        #region PreCommandHandlers
        /// <summary>
        /// Specifying this parameter will allow you to run any executable or cmdlet before a successful backup verification.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("precmd")]
        public SwitchParameter PreCommand
        {
            set
            {
                // Sets only the run flag. GetSetInputData copies host, path, arguments and error
                // mask into the request only when this is true.
                this.m_PSVerDt.m_RunCmdPre.m_bRun = value;
            }
            get
            {
                return (bool)(this.m_PSVerDt.m_RunCmdPre.m_bRun);
            }
        }

        /// <summary>
        /// Specify the path of the command to be executed before a successful backup verification.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("precmdpath")]
        public string PreCommandPath
        {
            set
            {
                this.m_PSVerDt.m_RunCmdPre.m_strPath = value;
            }
            get
            {
                return (this.m_PSVerDt.m_RunCmdPre.m_strPath);
            }
        }

        /// <summary>
        /// Specify the arguments to be used while executing the command to be executed 
        /// before a successful backup verification.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("precmdargs")]
        public string PreCommandArguments
        {
            set
            {
                this.m_PSVerDt.m_RunCmdPre.m_strArgs = value;
            }
            get
            {
                return (this.m_PSVerDt.m_RunCmdPre.m_strArgs);
            }
        }

        /// <summary>
        /// Specify the Host where you want to execute the command found in -RunCommand Parameter
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("precmdhost")]
        public string PreCommandHost
        {
            set
            {
                this.m_PSVerDt.m_RunCmdPre.m_strHost = value;
            }
            get
            {
                return (this.m_PSVerDt.m_RunCmdPre.m_strHost);
            }
        }

        /// <summary>
        /// Combined error handling mask of the pre-command error options.
        /// </summary>
        public EnumHandleCmdError PreCommandErrorsMask
        {
            get
            {
                // ORs together the entries of PreCommandErrors. That array always has exactly one
                // element, so the result equals the stored mask; a stored NONE yields NONE.
                EnumHandleCmdError eMask = EnumHandleCmdError.NONE;
                foreach (EnumHandleCmdError nextError in PreCommandErrors)
                {
                    eMask |= nextError;
                }

                return eMask;
            }
        }

        /// <summary>
        /// Specify error handling criteria for -RunCommand Parameter.
        /// Valid ShowError Inputs: 'None' or NONE' or 'All' or 'ALL'
        /// Valid FailOnError Inputs: 'ConfigFailure' or 'ConfigFailure' or 'RunFailure' or 'RuntimeFailurePre' or 
        /// 'RuntimeFailurePost' or 'RuntimeFailure'
        /// Above options can be combined where multiple bit masks are applicable.
        /// Example: -RunCommandErrors 'ALL', 'RuntimeFailurePost'
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("precmderrors")]
        public EnumHandleCmdError[] PreCommandErrors
        {
            get
            {
                // Reading wraps the single stored value in a one-element array, which is why other
                // code indexes [0]. Writing folds the whole input array into one value through
                // GetCommandErrorsMask.
                return new EnumHandleCmdError[] { this.m_PSVerDt.m_RunCmdPre.m_eHandleErrors };
            }
            set
            {
                this.m_PSVerDt.m_RunCmdPre.m_eHandleErrors =
                    SMSQLClientCommon.SMSQLRunCmd.GetCommandErrorsMask(value);
            }
        }
        #endregion

        #region PostHandlers
        /// <summary>
        /// Specifying this parameter will allow you to run any executable or cmdlet after a successful backup verification.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("postcmd")]
        public SwitchParameter PostCommand
        {
            set
            {
                // Works like PreCommand. Only this flag always reaches the request; the
                // post-command host, path, arguments and error mask are copied only when it is
                // true.
                this.m_PSVerDt.m_RunCmdPost.m_bRun = value;
            }
            get
            {
                return (bool)(this.m_PSVerDt.m_RunCmdPost.m_bRun);
            }
        }

        /// <summary>
        /// Specify the path of the command to be executed after a successful backup verification.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("postcmdpath")]
        public string PostCommandPath
        {
            set
            {
                this.m_PSVerDt.m_RunCmdPost.m_strPath = value;
            }
            get
            {
                return (this.m_PSVerDt.m_RunCmdPost.m_strPath);
            }
        }

        /// <summary>
        /// Specify the arguments to be used while executing the command to be executed 
        /// after a successful backup verification.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("postcmdargs")]
        public string PostCommandArguments
        {
            set
            {
                this.m_PSVerDt.m_RunCmdPost.m_strArgs = value;
            }
            get
            {
                return (this.m_PSVerDt.m_RunCmdPost.m_strArgs);
            }
        }

        /// <summary>
        /// Specify the Host where you want to execute the command found in -RunCommand Parameter
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("postcmdhost")]
        public string PostCommandHost
        {
            set
            {
                this.m_PSVerDt.m_RunCmdPost.m_strHost = value;
            }
            get
            {
                return (this.m_PSVerDt.m_RunCmdPost.m_strHost);
            }
        }

        /// <summary>
        /// Specify error handling criteria for -RunCommand Parameter.
        /// Valid ShowError Inputs: 'None' or NONE' or 'All' or 'ALL'
        /// Valid FailOnError Inputs: 'ConfigFailure' or 'ConfigFailure' or 'RunFailure' or 'RuntimeFailurePre' or 
        /// 'RuntimeFailurePost' or 'RuntimeFailure'
        /// Above options can be combined where multiple bit masks are applicable.
        /// Example: -RunCommandErrors 'ALL', 'RuntimeFailurePost'
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("postcmderrors")]
        public EnumHandleCmdError[] PostCommandErrors
        {
            get
            {
                return new EnumHandleCmdError[] { this.m_PSVerDt.m_RunCmdPost.m_eHandleErrors };
            }
            set
            {
                this.m_PSVerDt.m_RunCmdPost.m_eHandleErrors =
                    SMSQLClientCommon.SMSQLRunCmd.GetCommandErrorsMask(value);
            }
        }
        #endregion
        #region VerifyParameters
        //DBCC option
        [Parameter(Mandatory = false)]
        [Alias("dbccopt")]
        public EnumDbccOption[] DBCCOption
        {
            set
            {
                // GetSetInputData turns the array into a bit mask with GetDbccOptionsMask, and
                // then into the wszDBCCOptions text.
                m_PSVerDt.m_eDbccOptions = value;
            }
            get
            {
                return m_PSVerDt.m_eDbccOptions;
            }
        }
        #endregion

        #region Advanced Hidden Params
        /// <summary>
        /// Public backing field for the apicontext switch. It is passed to the async invoker, and
        /// to SMSQLPSAgent.WriteObject when an exception ends ProcessRecord.
        /// </summary>
        public bool _apicontext;

        [Parameter(ValueFromPipelineByPropertyName = true)]
        public SwitchParameter apicontext
        {
            set
            {
                _apicontext = value;
            }
            get
            {
                return _apicontext;
            }
        }

        /// <summary>
        /// Sent as bRemoteBackup. ValidateArchiveInputParameters turns VerifyArchiveBackup on
        /// whenever this is set without it.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("arch")]
        public SwitchParameter ArchiveBackup
        {
            set
            {
                m_PSVerDt.bArchiveBackup = value;
            }
            get
            {
                return m_PSVerDt.bArchiveBackup;
            }
        }

        /// <summary>
        /// Sent as bVerifyOnRemoteBackup. ValidateArchiveInputParameters can switch it on later,
        /// and then patches the request as well.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("verarch")]
        public SwitchParameter VerifyArchiveBackup
        {
            set
            {
                m_PSVerDt.bArchiveVerify = value;
            }
            get
            {
                return m_PSVerDt.bArchiveVerify;
            }
        }

        /// <summary>
        /// The setter stores both the raw text and the enum from RemoteRetentionType. The getter
        /// converts the stored enum back to text, so the value read back comes from the enum, not
        /// from the text that was set.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("archret")]
        public string ArchivedBackupRetention
        {
            set
            {
                bool params_valid;
                // An invalid value ends the cmdlet through ThrowTerminatingError while the
                // parameter is being bound, before either stored field changes.
                params_valid = SmRetentionTypeHelper.IsValidRemoteRetention(value);
                if (params_valid == false)
                {
                    const string es_rtention_type = "Error: Invalid Input for Remote Retention Type. " +
                            "Valid Values: 'Daily' or 'Hourly' or 'Monthly' or 'Unlimited' or 'Weekly' or 'All'" +
                            "\\nPlease specify one of the valid values for Remote Retention types.";
                    ThrowTerminatingError(
                        new ErrorRecord(
                            new Exception(es_rtention_type), "Invalid value for Backup Management Group",
                            ErrorCategory.InvalidArgument, this));
                    return;
                } 
                m_PSVerDt.strRemoteRetention = value;
                m_PSVerDt.remoteRetention = SmRetentionTypeHelper.RemoteRetentionType(m_PSVerDt.strRemoteRetention);
            }
            get
            {
                string str = SmRetentionTypeHelper.RemoteRetentionType(m_PSVerDt.remoteRetention);
                return ( str );
            }
        }

        /// <summary>
        /// Kept in its own field rather than in m_PSVerDt. ValidateInput uses it to require the
        /// active cluster node, and ProcessRecord uses it to end the cmdlet on invalid input
        /// instead of asking the user whether to continue.
        /// </summary>
        public SwitchParameter m_ClusterAware = false;
        [Parameter(Mandatory = false)]
        [Alias("cl")]
        public SwitchParameter ClusterAware
        {
            set
            {
                this.m_ClusterAware = value;
            }
            get
            {
                return this.m_ClusterAware;
            }
        }

        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("ag")]
        public string[] AvailabilityGroup
        {
            set
            {
                m_PSVerDt.m_strAvailabilityGroups = value;
            }
            get
            {
                return m_PSVerDt.m_strAvailabilityGroups;
            }
        }

        /// <summary>
        /// Requires exactly two values, minimum then maximum, each between 1 and 100 with minimum
        /// &lt;= maximum. [10, 50] is stored, while [50, 10], [0, 5] or a single value ends the
        /// cmdlet. GetSetInputData uses it only when PreferredBackupReplica is off.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [Alias("bp")]
        public Int32[] BackupPriority
        {
            set
            {
                if (value != null && value.Length == 2)
                {
                    if (value[0] >= 1 && value[0] <= 100 && value[1] >= 1 && value[1] <= 100 && value[0] <= value[1])
                    {
                        m_PSVerDt.m_nBackupPriority = value;
                    }
                    else
                    {
                        string es_backup_priority = "Error: Invalid Input for backup priority. Valid Values: must be in range of 1 to 100"
                        + " and  Minimum Backup Priority must be less than or equal to Maximum Backup Priority."
                        + "Please specify backup priority applies to all replica";
                        ThrowTerminatingError(
                            new ErrorRecord(
                                new Exception(es_backup_priority), "Invalid value for Availability Group",
                                ErrorCategory.InvalidArgument, this));
                        return;
                    }                                   
                }
                else
                {
                    string es_backup_priority = "Error: Invalid Input for backup priority. Valid Values: must be an minimum,"
                        + "maximum integer values"
                        + "Please specify backup priority applies to all replica";
                    ThrowTerminatingError(
                        new ErrorRecord(
                            new Exception(es_backup_priority), "Invalid value for Availability Group",
                            ErrorCategory.InvalidArgument, this));
                    return;
                }
            }
            get
            {
                return m_PSVerDt.m_nBackupPriority
                    ;
            }
        }

        /// <summary>
        /// Together with Secondary, selects replicas for availability groups. GetSetInputData
        /// ignores both when PreferredBackupReplica is set, and ValidateInput logs "all replicas"
        /// when both are off.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("prm")]
        public SwitchParameter Primary
        {
            set
            {
                m_PSVerDt.m_bPrimary = value;
            }
            get
            {
                return (bool)(m_PSVerDt.m_bPrimary);
            }
        }

        [Parameter(Mandatory = false)]
        [Alias("sec")]
        public SwitchParameter Secondary
        {
            set
            {
                m_PSVerDt.m_bSecondary = value;
            }
            get
            {
                return (bool)(m_PSVerDt.m_bSecondary);
            }
        }

        /// <summary>
        /// Takes precedence over Primary, Secondary and BackupPriority: when it is set, only
        /// bPreferredBackupReplica is sent for the groups.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("preferbkReplica")]
        public SwitchParameter PreferredBackupReplica
        {
            set
            {
                m_PSVerDt.m_bPreferredBackupReplica = value;
            }
            get
            {
                return (bool)(m_PSVerDt.m_bPreferredBackupReplica);
            }
        }
      
        #endregion       

        #region Methods
        /// <summary>
        /// Runs once, before any record is processed. It only reports progress and applies
        /// branding, so no connection exists yet.
        /// </summary>
        protected override void BeginProcessing()
        {
            WriteVerbose("Starting verify-backup");
            WriteDebug("verify-backup::BeginProcessing");
            WriteObject("Initializing [verify-backup]");
            SMSQLPSAgent.SetBranding(this);
        }

        /// <summary>
        /// Checks the bound parameters and records its findings in strLog. Soft problems, such as
        /// BackupNo below 1 or a malformed destination volume, only make it return false. Hard
        /// problems, such as an invalid management group, both mount switches set, or running on an
        /// inactive cluster node, end the cmdlet through ThrowTerminatingError. It reads fields of
        /// m_PSBkupAgent and amends request fields that GetSetInputData filled, so it must run
        /// after both.
        /// </summary>
        public bool ValidateInput(out List<string> strLog)
        {
            strLog = new List<string>();
            bool bRet = true;
            try
            {
                WriteObject("Host: " + this.Server);

                // Reports the authentication mode that HandleAuthenticationMode chose in
                // ProcessRecord; SQL authentication also shows the user name.
                if (m_PSBkupAgent.m_bNTAuth) WriteObject("Authentication Mode: Windows");
                else
                {
                    WriteObject("Authentication Mode: SQL Server");
                    WriteObject("User :" + m_PSBkupAgent.m_strUserName);
                }

                WriteObject("The input parameters are being validated.");
                WriteVerbose("Validating the Input Parameters ....");
                if (string.IsNullOrEmpty(this.Server))
                {
                    Server = Environment.MachineName;
                    strLog.Add(string.Format("Defaulting to Local server : {0} as no Server is specified.", Server));
                }

                // The cmdlet may run on the host named as the SQL server or on the active node;
                // any other host ends it. For example, with server SQLVS and active node NODE1,
                // running on NODE1 or SQLVS passes and running on NODE2 fails. Names are compared
                // case-insensitively, and either of the agent's two cluster flags marks a cluster.
                if (this.ClusterAware == true)
                {
                    strLog.Add("Checking for Cluster Configuration as ClusterAware flag is set.");
                    this.WriteVerbose("ClusterAware input flag is set ..checking for Cluster Configuration...");
                    if (m_PSBkupAgent.m_bMSCS || m_PSBkupAgent.bMSCS)
                    {
                        string strMessage = "This is a Cluster Configuration. " +
                            "Active Node : " + m_PSBkupAgent.m_strMSCSNode;
                        WriteVerbose(strMessage);
                        strLog.Add(strMessage);

                        string strCurrentNode = System.Net.Dns.GetHostName();
                        if (strCurrentNode.ToLower() != m_PSBkupAgent.m_strServer.ToLower())
                        {
                            if (strCurrentNode.ToLower() != m_PSBkupAgent.m_strMSCSNode.ToLower())
                            {
                                strMessage = "Cmdlet will exit as it is not running in the Active node : " +
                                    m_PSBkupAgent.m_strMSCSNode + ". The current node: " + strCurrentNode +
                                    ". SQL Server: " + m_PSBkupAgent.m_strServer + 
                                    ". SQL Instance: " + m_PSBkupAgent.strSQLInstance;
                                WriteVerbose(strMessage);
                                strLog.Add(strMessage);
                                strMessage = "verify-backup cmdlet will exit as it is not running in the Active node : "
                                    + m_PSBkupAgent.m_strMSCSNode + ". The current node: " + strCurrentNode +
                                    ". SQL Server: " + m_PSBkupAgent.m_strServer + 
                                    ". SQL Instance: " + m_PSBkupAgent.strSQLInstance;

                                ThrowTerminatingError(new ErrorRecord(new Exception(strMessage),
                                    "Cluster Aware - Not Active Node",
                                    ErrorCategory.InvalidArgument, this));
                                return false;
                            }
                            else
                            {
                                strMessage = "The cmdlet is running in the Active node : " + m_PSBkupAgent.m_strMSCSNode;
                                WriteVerbose(strMessage);
                                strLog.Add(strMessage);
                            }
                        }
                        else
                        {
                            WriteVerbose("The current node: " + strCurrentNode +
                                ". SQL Server: " + m_PSBkupAgent.m_strServer +
                                ". SQL Instance: " + m_PSBkupAgent.strSQLInstance);
                        }
                    }
                    else
                    {
                        string strMessage = "This is not Cluster Configuration.";
                        WriteVerbose(strMessage);
                        strLog.Add(strMessage);
                    }
                }
                // Joins the group names for the log, so ['ag1','ag2','ag3'] becomes 'ag1, ag2,
                // ag3'. An empty array throws at the last-index access; the catch below handles it
                // and the method returns false.
                if (this.AvailabilityGroup != null)
                {
                    string agll = string.Empty;
                    int agnlen = AvailabilityGroup.Length;
                    for (int agcounter = 0; agcounter < agnlen - 1; agcounter++)
                    {
                        agll = agll + string.Format("{0}, ", AvailabilityGroup[agcounter]);
                    }
                    agll = agll + AvailabilityGroup[agnlen - 1];
                    strLog.Add("The following SQL Server Availability Group [" + agll + "] will be backed up.");                    
                    // The log follows the same precedence as GetSetInputData: the preferred
                    // replica first, otherwise the primary, secondary and priority filters, with
                    // all replicas when neither role is chosen.
                    if (this.PreferredBackupReplica)
                    {
                        strLog.Add("Availability Group qualify preferred backup replica property will be backed up.");
                    }
                    else
                    {
                        if (this.Primary)
                        {
                            strLog.Add("Availability Group present on primary replica will be backed up.");
                        }
                        if (this.Secondary)
                        {
                            strLog.Add("Availability Group present on secondary replica will be backed up.");
                        }
                        if (this.BackupPriority != null)
                        {
                            strLog.Add("Availability Group replicas range between [" + this.BackupPriority[0] + "] and  [" + this.BackupPriority[1] + "] will be backed up.");
                        }
                        if (this.Primary == false & this.Secondary == false)
                        {
                                strLog.Add("Availability Group will be backed up on all replicas.");
                        }
                    }
                }
                // With no -Database, every instance on the host is considered. Otherwise the log
                // lists the whole instances and the single instance/database pairs that Initialize
                // produced.
                if (this.Database == null || Database.Length <= 0)
                {
                    strLog.Add("The Databases in the following SQL Server instances in host [" + this.Server +
                        "] will be considered for Backup Verifcation.");
                }                
                else
                {
                    if (this.dbInstInfo != null && dbInstInfo.instances != null && dbInstInfo.instances.Count > 0)
                    {
                        strLog.Add("The Databases in the following SQL Server instances in host [" + this.Server +
                            "] will be considered for backed verification.");
                        foreach (string instance in dbInstInfo.instances)
                        {
                            strLog.Add(instance);
                        }
                    }
                    if (this.dbInstInfo != null && dbInstInfo.dbInfo != null && dbInstInfo.dbInfo.Count > 0)
                    {
                        strLog.Add("The following Database instances in host [" + this.Server +
                            "] will be considered for backup verification.");
                        foreach (SMPSDatabase db in dbInstInfo.dbInfo)
                        {
                            strLog.Add(string.Format("SQL Server Instance: {0},Database: {1}", db.strInstance, db.strDatabase));
                        }
                    }
                }

                //Validate Mgmt Group input
                if (this.ManagementGroup.ToLower() != "all".ToLower() && this.ManagementGroup.ToLower() != "daily".ToLower() &&
                    this.ManagementGroup.ToLower() != "weekly".ToLower() && this.ManagementGroup.ToLower() != "standard".ToLower() &&
                    this.ManagementGroup.ToLower() != "recent".ToLower() && this.ManagementGroup.ToLower() != "__daily".ToLower() &&
                    this.ManagementGroup.ToLower() != "__weekly".ToLower())
                {
                    // Accepted names, compared case-insensitively, are all, daily, weekly,
                    // standard, recent, __daily and __weekly, the same list that GetSetInputData
                    // maps to retention types. Any other value ends the cmdlet.
                    string strEx = "Error: Invalid Input for Management Group. Valid Values: " +
                        "'all' or 'daily' or 'weekly' or 'standard' or 'recent' or '__daily' or '__weekly'" +
                        "\nPlease specify one of the valid values for Management Group and retry the operation";
                    strLog.Add(strEx);
                    ThrowTerminatingError(
                        new ErrorRecord(
                            new Exception(strEx), "Invalid value for Backup Management Group",
                            ErrorCategory.InvalidArgument, this));
                    bRet = false;
                }

                // A count below 1 only marks the input invalid. Unless ClusterAware is set, the
                // user can still choose to continue at the prompt in ProcessRecord.
                if (this.BackupNo < 1)
                {
                    strLog.Add("The -BackupNo is not valid. Please specify a number > 0");
                    bRet = false;
                }

                // When called from ProcessRecord, GetSetInputData has already run this check and
                // filled VerifyServerInstance, so this second pass skips the default lookup and
                // repeats only the VM target check.
                ValidateVerificationServer();

                //Raise concern if user specifies switch parameters for mount point along with the input for mount point (to choose one or the other to do the verification)
                if (this.UseMountPoint == true && this.UseDriveAvailable == true)
                {
                    const string strUseOneOfTheMountSwitch = "Use either -UseMountPoint or -UseDriveAvailable to specify mount point for verification";
                    WriteVerbose(strUseOneOfTheMountSwitch);
                    ThrowTerminatingError(
                        new ErrorRecord(
                            new Exception(strUseOneOfTheMountSwitch), "Invalid mount point switch parameter",
                            ErrorCategory.InvalidArgument, this));
                }
                // Naming explicit destination volumes implies verifying on destination volumes, so
                // the switch is forced on and also written into
                // bRunVerifOnDestVolumes.
                if (this.VerDestVolume == true || this.VerifyOnDestVolumes != null)
                {
                    this.VerDestVolume = true;
                    this.m_BkupInfo.bRunVerifOnDestVolumes = true;
                    strLog.Add("Integrity Verification will use available Snapmirror destination volumes.");
                }
                // Each entry becomes one source/destination pair. An entry that doesn't split into
                // exactly four parts is logged, makes the result false and leaves its slot in
                // pListSrcDestVolumes null, while cCount still counts it.
                if (this.VerifyOnDestVolumes != null)
                {
                    this.WriteVerbose("VerifyOnDestVolumes is not empty..processing the list");
                    this.WriteDebug("No of RelationShips => " + this.VerifyOnDestVolumes.Length.ToString());
                    this.m_overrideUserSelectedDestVolumeList = new SMFW.SmwSrcDestVolumeList();
                    this.m_overrideUserSelectedDestVolumeList.cCount = this.VerifyOnDestVolumes.Length;
                    this.m_overrideUserSelectedDestVolumeList.pListSrcDestVolumes = new SMFW.SmwSrcDestVolume[this.VerifyOnDestVolumes.Length];
                    for (int i = 0; i < this.VerifyOnDestVolumes.Length; i++)
                    {
                        string strSnapMirror = this.VerifyOnDestVolumes[i];
                        // Splits on every colon, so 'f1:v1:f2:v2' gives four parts, while a value
                        // containing an extra colon gives five or more and is rejected.
                        string[] strFilerVolume = strSnapMirror.Split(":".ToCharArray());
                        if (strFilerVolume == null || strFilerVolume.Length != 4)
                        {
                            this.WriteVerbose("VerifyOnDestVolumes input format not valid.");
                            strLog.Add("The VerifyOnDestVolumes input parameter is not valid.");
                            strLog.Add("Valid Expression: Comma separated list of SourceFiler:SourceVolume:DestinationFiler:DestinationVolume");
                            bRet = false;
                            continue;
                        }
                        this.m_overrideUserSelectedDestVolumeList.pListSrcDestVolumes[i] = new SMFW.SmwSrcDestVolume();
                        this.m_overrideUserSelectedDestVolumeList.pListSrcDestVolumes[i].strSrcFiler = strFilerVolume[0];
                        this.m_overrideUserSelectedDestVolumeList.pListSrcDestVolumes[i].strSrcVolume = strFilerVolume[1];
                        this.m_overrideUserSelectedDestVolumeList.pListSrcDestVolumes[i].strDestFiler = strFilerVolume[2];
                        this.m_overrideUserSelectedDestVolumeList.pListSrcDestVolumes[i].strDestVolume = strFilerVolume[3];
                    }
                    // Written straight into the request because GetSetInputData has already run
                    // and does not set this list.
                    this.m_BkupInfo.overrideUserSelectedDestVolumeList = this.m_overrideUserSelectedDestVolumeList;
                }
                // Archive checks may switch on VerifyArchiveBackup. That correction is written to
                // both the cmdlet property and m_BkupInfo, which GetSetInputData has already filled.
                bool bValid = ValidateArchiveInputParameters(ref strLog);
                if (!bValid)
                {
                    bRet = false;
                }
            }
            catch (PipelineStoppedException)
            {
                // A stopped pipeline is passed on as it is, instead of being turned into a false
                // result by the general handler below.
                throw;
            }
            catch (Exception excep)
            {
                // Any other exception is reported only through verbose and debug output, and the
                // method returns false.
                WriteVerbose("An Error occured while validating the input for verify-backup.");
                if (excep != null)
                {
                    if (!string.IsNullOrEmpty(excep.Message))
                    {
                        WriteVerbose(excep.Message);
                    }
                    if (!string.IsNullOrEmpty(excep.StackTrace))
                    {
                        WriteDebug(excep.StackTrace);
                    }
                }
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Chooses a verification server only when none was given, trying in order: the configured
        /// mount-server value, the first key in dbInstInfo.lstInstances, -Server, and then the
        /// local machine name. For example, with no configured value and lstInstances holding
        /// 'HOST\INST1', that instance is chosen. Any exception along the way falls back to
        /// -Server.
        /// </summary>
        public void SetupVerificationServer()
        {
            if (string.IsNullOrEmpty(VerifyServerInstance))
            {
                try
                {
                    WriteObject("Setup default verification server: [processing]");
                    WriteDebug("VerifyServerInstance input: Not specified");

                    // First, try to get registry key set via custom .msi
                    VerifyServerInstance = SmSqlPsConfig.GetCfgString(SMSQLKeyStringsBase.CLIENT_KEY_MOUNT_SERVER);
                    WriteDebug("VerifyServerInstance from registry: " + VerifyServerInstance);

                    if (string.IsNullOrEmpty(VerifyServerInstance)
                        && dbInstInfo != null && dbInstInfo.lstInstances != null
                        && 0 < dbInstInfo.lstInstances.Count)
                    {
                        // next, assign .ps1 locked instance as the verification server
                        foreach (var m_ins in dbInstInfo.lstInstances)
                        {
                            // Takes only the first entry the enumeration yields, then stops.
                            VerifyServerInstance = m_ins.Key;
                            break;
                        }
                    }

                    if (string.IsNullOrEmpty(VerifyServerInstance))
                    {
                        if (!string.IsNullOrEmpty(Server))
                        {
                            VerifyServerInstance = Server;
                        }
                        else
                        {
                            VerifyServerInstance = Environment.MachineName;
                        }
                        WriteDebug("VerifyServerInstance = Backup Server: " + VerifyServerInstance);
                    }
                }
                catch (Exception)
                {
                    VerifyServerInstance = Server;
                    WriteDebug("VerifyServerInstance = Backup Server (ex): " + VerifyServerInstance);
                }
            }
            else
            {
                WriteDebug("VerifyServerInstance input: " + VerifyServerInstance);
            }
        }

        /// <summary>
        /// Fills a missing verification server first, then asks IsValidVmTargetServer whether that
        /// server can verify databases from Server. A rejection does not stop the run: the message
        /// is extended, written out as a warning, and recorded as a warning entry in the Windows
        /// event log under a fixed source name.
        /// </summary>
        public void ValidateVerificationServer()
        {
            if (string.IsNullOrEmpty(VerifyServerInstance))
            {
                SetupVerificationServer();
            }
            WriteObject("Validate verification server: [processing]");
            WriteDebug("Validate if verification server is running on VM ...");
            string msg = string.Empty;
            // The helper gets the operation type, the source server and the verification server.
            // msg may already hold the helper's text before the fixed sentence is appended.
            if (!SmSqlPsParamHelper.IsValidVmTargetServer(EnumOp.OP_VERIFY, Server, VerifyServerInstance, ref msg))
            {
                msg += "A non-VMware virtual machine can't be a verification server if the source database(s) reside on VMDK storage.\n";
                WriteDebug(msg);
                WriteObject("Warning:" + msg + "\n");
                System.Diagnostics.EventLog.WriteEntry("SnapManager for SQL Job", "Warning : " + msg, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Drives one verification: parse -Database, mark the request verify-only, create and
        /// authenticate the agent, connect, fill the request, validate, confirm, then invoke. A
        /// non-zero connect result ends the cmdlet before validation. Invalid input ends it
        /// outright when ClusterAware is set, and otherwise prompts through ShouldContinue. Valid
        /// input goes through ShouldProcess, so -WhatIf stops the run there.
        /// </summary>
        protected override void ProcessRecord()
        {
            try
            {
                WriteDebug("verify-backup::ProcessRecord-begin");
                // Parsing happens before any connection, so a malformed -Database spec ends the
                // cmdlet without contacting the server.
                bool bRet = dbInstInfo.Initialize(Database, this, -1);
                if (bRet == false)
                {
                    WriteObject("An Error occured while processing the Database input information.\nPlease make sure the databases are specified in the required format.\n");
                    ThrowTerminatingError(
                        new ErrorRecord(
                             new Exception("Error: Input Not Valid"),
                            "[verify-backup: Input validation failed]",
                            ErrorCategory.InvalidArgument, this));
                    return;
                }

                // Set before GetSetInputData, which sets it again together with bVerify.
                this.m_BkupInfo.bVerifyOnly = true;

                // A new agent is created for each record. ValidateInput and GetSetInputData depend
                // on it being set here.
                this.m_PSBkupAgent = new SMSQLPSAgent(Server, this);

                m_PSBkupAgent.info = this.dbInstInfo;
                // Authentication is decided here, before the connect call. ValidateInput later
                // reports the outcome from m_bNTAuth and m_strUserName.
                m_PSBkupAgent.HandleAuthenticationMode(this, Server, UserName, Password);
                uint uRet = 0;
                WriteObject("Connecting to server: [" + this.Server + "]");
                uRet = m_PSBkupAgent.ConnectToSMSQL(this.Server);
                if (uRet == 0)
                {
                    WriteObject("Initialization of Backup Verification Input Data: [" + this.Server + "][processing]");
                    // GetSetInputData receives this cmdlet's own fields, with m_BkupInfo passed by
                    // reference, so everything it fills ends up in this.m_BkupInfo for
                    // ValidateInput and InvokeOperation.
                    GetSetInputData(this.m_PSVerDt, ref this.m_BkupInfo, this.m_PSBkupAgent);
                    WriteObject("Initialization of Backup Verification Input Data: [" + this.Server + "][completed]");
                }
                else
                {
                    WriteObject("Failed to connect to Server: [" + m_PSVerDt.m_strServer + "]");
                    ThrowTerminatingError(
                        new ErrorRecord(
                             new Exception("Failed to invoke the backup verification operation."),
                            "[verify-backup failed]",
                            ErrorCategory.OpenError, this));
                    return;
                }
                WriteVerbose("Processing verify-backup..");
                List<string> strLog;
                bool bValidInput = this.ValidateInput(out strLog);                
                // The whole validation log is written as one object, whether or not validation
                // passed.
                WriteObject(strLog);
                if (bValidInput == false)
                {
                    if (this.ClusterAware)
                    {
                        ThrowTerminatingError(
                            new ErrorRecord(
                            new Exception("Input Not Valid"),
                            "[verify-backup: Input validation failed]",
                            ErrorCategory.InvalidArgument, this));
                        return;
                    }
                    else
                    {
                        const string strConfirmation = "Please check the results of the Input validation above. Do you still want to continue with the backup anyway";
                        // Answering no ends the cmdlet; answering yes carries on with the input
                        // that failed validation.
                        if (this.ShouldContinue(strConfirmation, "SnapManager for SQL Server") == false)
                        {
                            ThrowTerminatingError(
                                new ErrorRecord(
                                new Exception("Input Not Valid"),
                                "[verify-backup: Input validation failed]",
                                ErrorCategory.InvalidArgument, this));
                            return;
                        }
                        else
                        {
                            WriteDebug("Input Parameters validation failed..Still continuing with the backup as Admin has confirmed to continue with the operation ");
                            WriteVerbose("The backup will continue as the Administrator has choosen to continue with the operation.");
                        }
                    }
                }
                else
                {
                    WriteObject("The input parameters validation successful.");
                    const string strConfirmation = "verify-backup";
                    // ShouldProcess returns false under -WhatIf or when -Confirm is declined. The
                    // cmdlet then ends with OperationStopped, using the operation name as the
                    // target.
                    if (this.ShouldProcess(Server, strConfirmation) == false)
                    {
                        ThrowTerminatingError(
                            new ErrorRecord(
                                new Exception("The cmdlet was cancelled by the Administrator."),
                                "Operation Cancelled.",
                                ErrorCategory.OperationStopped,
                                strConfirmation));
                        return;
                    }
                    WriteDebug("Proceeding with verify-backup. ");
                    WriteObject("Proceeding with [verify-backup]");
                }

                // A false result, from a failed start or from an exception caught inside
                // InvokeOperation, ends the cmdlet and points the user to the reports and event
                // logs.
                if (this.InvokeOperation() == false)
                {
                    ThrowTerminatingError(
                        new ErrorRecord(
                        new Exception("The Backup verification operation completed with errors." +
                                            "Please check the SnapManager Reports/Windows EventLogs for more information."),
                        "[verify-backup failed]",
                        ErrorCategory.OpenError, this));
                    return;
                }

                this.WriteDebug("Invoke successful.");
            }
            catch (Exception ex)
            {
                // Every exception thrown in the try lands here, including the terminating errors
                // raised above. It is reported through the agent helper and then raised again as a
                // new terminating error with the formatted details.
                SMSQLPSAgent.WriteObject(this, ex, this.apicontext);
                WriteDebug("An Unexpected Error occured while executing verify-backup.\n Details: " + SMSQLErrorHandler.FormatEx(ex));
                ThrowTerminatingError(
                    new ErrorRecord(
                          new Exception("An Unexpected Error occured while executing verify-backup.\n Details: " + SMSQLErrorHandler.Format(ex)),
                          "[verify-backup :: operation failed]",
                           ErrorCategory.OpenError, this));
                return;
            }
            finally
            {
                WriteDebug("verify-backup::ProcessRecord-end");
            }
        }

        /// <summary>
        /// Builds an async invoker for a verify task around the connected agent, loads it with
        /// m_BkupInfo, and returns what StartInvoke reports. An exception becomes a non-terminating
        /// error and a false result, which ProcessRecord turns into a terminating error.
        /// </summary>
        public bool InvokeOperation()
        {
            try
            {
                WriteDebug("verify-backup::Invoke-begin");
                SMSQLAsyncInvoker bkupInvoker = new SMSQLAsyncInvoker(this.m_PSBkupAgent, this, SmTaskType.verify);
                bkupInvoker.apicontext = this.apicontext;
                bkupInvoker.SetBackupVerificationInputData(this.m_BkupInfo);
                bkupInvoker.LoadInvoker();
                bool bRet = bkupInvoker.StartInvoke();
                return bRet;
            }
            catch (Exception ex)
            {
                WriteError(
                    new ErrorRecord(
                            new Exception("An Error occurred while invoking backup verification." +
                            "Please retry the operation." +
                            "Details : " + SMSQLErrorHandler.Format(ex)),
                            "Error: verify-backup ",
                             ErrorCategory.InvalidResult,
                             this));
                return false;
            }
            finally
            {
                WriteDebug("verify-backup::Invoke-end");
            }
        }

        #region RunCommandSetup
        /// <summary>
        /// Configure RunCommand custom feature where appropriate
        /// </summary>
        private void GetSetInputDataRunCmd()
        {
            // This SMSQLRunCmd, built from the same settings, is used only to call IsValidForRun.
            // A missing host or path gives a warning, but the command is still requested.
            SMSQLRunCmd validatNotMakingMeMad = new SMSQLRunCmd(
                (bool)this.PreCommand, this.PreCommandHost, this.PreCommandPath, this.PreCommandArguments,
                this.PreCommandErrors[0]);

            // The run flag is always copied, so false overwrites any earlier value. The other
            // fields are copied only when the flag is on.
            m_BkupInfo.bRunCmdPre = this.PreCommand;
            if (this.PreCommand == true)
            {
                m_BkupInfo.bRunCmdPre = this.PreCommand;
                m_BkupInfo.wszRunCmdHostPre = this.PreCommandHost;
                m_BkupInfo.wszRunCmdPathPre = this.PreCommandPath;
                m_BkupInfo.wszRunCmdArgsPre = this.PreCommandArguments;
                m_BkupInfo.eRunCmdHandleErrorsPre = this.PreCommandErrors[0];
                if (!validatNotMakingMeMad.IsValidForRun())
                {
                    this.WriteWarning("Pre-command requested but missing required command host or path");
                }
            }

            validatNotMakingMeMad = new SMSQLRunCmd(
                (bool)this.PostCommand, this.PostCommandHost, this.PostCommandPath, this.PostCommandArguments,
                this.PostCommandErrors[0]);

            m_BkupInfo.bRunCmd = this.PostCommand;

            if (this.PostCommand == true)
            {
                m_BkupInfo.wszRunCmdHost = this.PostCommandHost;
                m_BkupInfo.wszRunCmdPath = this.PostCommandPath;
                m_BkupInfo.wszRunCmdArgs = this.PostCommandArguments;
                m_BkupInfo.eRunCmdHandleErrors = this.PostCommandErrors[0];
                if (!validatNotMakingMeMad.IsValidForRun())
                {
                    this.WriteWarning("Post-command requested but missing required command host or path");
                }
            }
        }
        #endregion
        /// <summary>
        /// Turns the parameters into the request in this order: archive settings, verification
        /// server, server configuration, timestamp, mount options, verification credentials,
        /// availability groups, database list, retention type, DBCC options and run commands. The
        /// parameters share names with the fields that ProcessRecord passes in. There is only a
        /// finally block, so exceptions other than configuration faults reach ProcessRecord.
        /// </summary>
        public void GetSetInputData(SMSQLPSVerifydata m_PSVerDt, ref SmSqlBackupIn m_BkupInfo, SMSQLPSAgent m_PSBkupAgent)
        {
            try
            {
                WriteDebug("verify-backup::GetSetInputData-begin");
                m_BkupInfo.bRemoteBackup = this.ArchiveBackup;
                m_BkupInfo.bVerifyOnRemoteBackup = this.VerifyArchiveBackup;
                m_BkupInfo.remoteRetentType = SmRetentionTypeHelper.RemoteRetentionType(this.ArchivedBackupRetention);

                uint uErr = 0;
                this.ValidateVerificationServer();
                try
                {
                    // A FaultException<SmException> leaves its ErrorCode in uErr, which ends the
                    // cmdlet below. Other exception types are not caught here.
                    m_PSBkupAgent.m_PSPrvdr.config.GetSmSqlConfig(out m_DBs, out m_VldList, out m_MDbs);
                }
                catch (System.ServiceModel.FaultException<SmException> ex)
                {
                    uErr = ex.Detail.ErrorCode;
                    WriteObject("Failed to retrieve SQL Server Configuration.\nDetails: " + SMSQLErrorHandler.Format(ex));
                    WriteDebug("Failed to retrieve SQL Server Configuration.\nDetails: " + SMSQLErrorHandler.FormatEx(ex));
                }
                if (uErr != 0)
                {
                    ThrowTerminatingError(
                        new ErrorRecord(
                             new Exception("Failed to retrive SQL Server Configuration."),
                             "[verify-backup: connection failure]",
                              ErrorCategory.OpenError, this));
                    return;
                }

                // Taken at each call, formatted as month-day-year, an underscore, then
                // hours.minutes.seconds on a 24-hour clock.
                string wszTimeStamp = DateTime.Now.ToString("MM-dd-yyyy_HH.mm.ss");
                m_BkupInfo.wszTimeStamp = wszTimeStamp;
                m_BkupInfo.bUseRecent = false;
                // nMaxDbJob is fixed and bMountNTAuth starts as true. fKeep carries BackupNo as a
                // float, so 3 becomes 3.0.
                m_BkupInfo.nMaxDbJob = 255;
                m_BkupInfo.bMountNTAuth = true;// default value is true, if a mount SQL server is specifed the switch is overridden
                m_BkupInfo.fKeep = (float)this.BackupNo;
                m_BkupInfo.wszHost = this.m_PSBkupAgent.Host;
                m_BkupInfo.wszMountSQLSvr = this.VerifyServerInstance;

                // The verification server is connection-tested only when a mount directory or
                // drive availability is requested. UseMountPoint wins over UseDriveAvailable, and
                // a directory given without UseMountPoint is not sent but still triggers the test.
                if (!String.IsNullOrEmpty(this.MountPointDir) || this.UseDriveAvailable == true)
                {
                    //Used for specifying mount point where verification should be done (Mandatory when -UseMountPoint is true)
                    if (this.UseMountPoint == true)
                    {
                        this.m_bUseDrvAvail = false;
                        this.m_BkupInfo.bUseDrvAvail = false;
                        this.m_BkupInfo.wszMountDir = this.MountPointDir;
                    }
                    //Used for specifying to automatically lookup mount point where verification should be done
                    else if (this.UseDriveAvailable == true)
                    {
                        this.m_BkupInfo.bUseDrvAvail = this.UseDriveAvailable;
                    }

                    // A separate, short-lived agent that the using block disposes. A failed result
                    // ends the cmdlet, except for one specific code that is only logged verbosely.
                    using (SMSQLPSAgent snapManagerObj = new SMSQLPSAgent())
                    {
                        uErr = snapManagerObj.ConnectToSMSQL(this.m_BkupInfo.wszMountSQLSvr);
                        if (SMSQLHResult.FAILED(uErr))
                        {
                            if (uErr == 0xc0040803)
                            {
                                WriteVerbose("SnapManager is not yet configured in the verification server");
                            }
                            else
                            {
                                ThrowTerminatingError(
                                new ErrorRecord(
                                new Exception("Failed to connect to Verification Server: [" + this.m_BkupInfo.wszMountSQLSvr + "]"), "[verify-backup: connection failure]",
                                ErrorCategory.OpenError, this));
                                return;
                            }
                        }
                    }
                }
                
                m_BkupInfo.bVerifyOnly = true;
                m_BkupInfo.bVerify = true;

                // Copied here; ValidateInput, which runs later, can still force it on when
                // destination volumes are listed.
                m_BkupInfo.bRunVerifOnDestVolumes = this.VerDestVolume;

                m_BkupInfo.bMountNTAuth = true;

                if (!string.IsNullOrEmpty(this.VerifyServerInstance))
                {
                    m_BkupInfo.wszMountSQLSvr = this.VerifyServerInstance;

                    // A login switches to SQL authentication. Without one, the request keeps
                    // Windows authentication even when a verification instance is named.
                    if (!string.IsNullOrEmpty(this.VerSvrLogin))
                    {
                        m_BkupInfo.bMountNTAuth = false;
                        m_BkupInfo.wszMountLogin = this.VerSvrLogin;
                        // A login without a password makes the code look for a stored password for
                        // this server and login pair. If decryption fails, it falls back to
                        // Windows authentication and the remaining settings are still filled in.
                        if (this.VerSvrPassword == null)
                        {
                            string strTmpPassword = string.Empty;
                            bool bRetDecrypt = SMHelper.SMHelper.DecryptPassword(VerifyServerInstance, VerSvrLogin, out strTmpPassword);
                            if (!bRetDecrypt)
                            {
                                string strMessage = string.Format("Failed to Decrypt password for "+                                                
                                                "DBCC Verification User Credentials[Server : {0}, UserName: {1}]" +
                                                "\n [Windows Authentication will be used as a fallback].", VerifyServerInstance, VerSvrLogin);
                                WriteError(new ErrorRecord(new Exception(strMessage), "[verify-backup-Invocation failed]",
                                    ErrorCategory.OpenError, this));
                                m_BkupInfo.bMountNTAuth = true;
                                m_BkupInfo.wszMountLogin = string.Empty;
                                m_BkupInfo.wszMountPasswd = string.Empty;
                                // The availability group, database list, retention, DBCC and
                                // command settings below are still set.
                            }
                            else
                            {
                                m_BkupInfo.wszMountPasswd = strTmpPassword;
                            }
                        }
                        else
                        {
                            m_BkupInfo.wszMountPasswd = this.VerSvrPassword;
                        }
                    }
                }

                m_BkupInfo.bUpdateMirror = this.UpdateMirror;

                // Setting up Availability Group
                if (AvailabilityGroup != null)
                {
                    // Group names are copied in order, and cAGs is set only when there is at least
                    // one. With PreferredBackupReplica only that flag is sent; otherwise the
                    // priority bounds, when given, and the primary and secondary flags are sent.
                    List<string> lstAgs = new List<string>();
                    for (int count = 0; count < this.AvailabilityGroup.Length; count++)
                    {
                        lstAgs.Add(this.AvailabilityGroup[count]);
                    }
                    if (lstAgs.Count > 0)
                    {
                        m_BkupInfo.cAGs = lstAgs.Count;
                        m_BkupInfo.ppwszAvailabilityGroups = lstAgs.ToArray();
                    }
                    if (this.PreferredBackupReplica == true)
                    {
                        m_BkupInfo.bPreferredBackupReplica = this.PreferredBackupReplica;
                    }
                    else
                    {
                        if (BackupPriority != null)
                        {
                            m_BkupInfo.nBackupPriorityMin = BackupPriority[0];
                            m_BkupInfo.nBackupPriorityMax = BackupPriority[1];
                        }
                        m_BkupInfo.bPrimary = this.Primary;
                        m_BkupInfo.bSecondary = this.Secondary;
                    }
                }

                // Databases come from three sources: explicit instance/database pairs, every
                // database of instances named in -Database, and, when neither -Database nor an
                // availability group is given, every database in the configuration.
                List<SmSqlBackupDbIn> lstSmSqlBackupdbIn = new List<SmSqlBackupDbIn>();

                //If there are database instances or databases, set the all database flag to 'false'.
                if (this.dbInstInfo.dbInfo != null && this.dbInstInfo.dbInfo.Count > 0)
                {
                    foreach (SMPSDatabase pd in this.dbInstInfo.dbInfo)
                    {
                        SmSqlBackupDbIn InData = new SmSqlBackupDbIn();
                        // Explicit pairs are taken as given, without the tempdb and
                        // bad-configuration filtering applied to expanded instances.
                        InData.wszDbName = pd.strDatabase;
                        InData.wszServer = pd.strInstance;
                        InData.nFederatedID = -1;
                        InData.nFileGroupID = -1;

                        lstSmSqlBackupdbIn.Add(InData);
                    }
                }

                if (this.dbInstInfo.instances != null && this.dbInstInfo.instances.Count > 0 && m_DBs != null)
                {
                    for (ulong i = 0; i < m_DBs.cInstances; i++)
                    {
                        // Server names are lowercased before IsInstanceToBeBackedUp checks them.
                        // Expanded databases skip tempdb in any casing and any database flagged
                        // bBad_DBs, and the rest are marked bWildcardSelected.
                        if (this.dbInstInfo.IsInstanceToBeBackedUp(m_DBs.pDbs[i].wszServer.ToLower()))
                        {
                            for (ulong j = 0; j < m_DBs.pDbs[i].cDBs; j++)
                            {
                                if (m_DBs.pDbs[i].pDb[j].wszDbName.ToLower() == "tempdb".ToLower())
                                {
                                    WriteObject("tempdb will be ignored for Backup Verification operation.");
                                }
                                else if (m_DBs.pDbs[i].pDb[j].bBad_DBs == true)
                                {
                                    string exMsg = "Database [" + m_DBs.pDbs[i].pDb[j].wszDbName + "] has invalid SnapManager Configuration.\n" +
                                        "It will be ignored for Backup Verification operation.";
                                    WriteObject(exMsg);
                                }
                                else
                                {
                                    SmSqlBackupDbIn InData = new SmSqlBackupDbIn();
                                    InData.wszDbName = m_DBs.pDbs[i].pDb[j].wszDbName;
                                    InData.wszServer = m_DBs.pDbs[i].wszServer;
                                    InData.nFederatedID = -1;
                                    InData.nFileGroupID = -1;
                                    InData.bWildcardSelected = true;
                                    lstSmSqlBackupdbIn.Add(InData);
                                }
                            }
                        }
                    }
                }

                // If no Database has been selected..All databases will be backedup.
                if ((this.Database == null || this.Database.Length <= 0) && (m_DBs != null && this.AvailabilityGroup == null))
                {
                    // Applies the same filtering as the instance expansion, over every configured
                    // instance.
                    for (ulong i = 0; i < m_DBs.cInstances; i++)
                    {
                        for (ulong j = 0; j < m_DBs.pDbs[i].cDBs; j++)
                        {
                            if (m_DBs.pDbs[i].pDb[j].wszDbName.ToLower() == "tempdb".ToLower())
                            {
                                WriteObject("tempdb will be ignored for Backup Verification operation.");
                            }
                            else if (m_DBs.pDbs[i].pDb[j].bBad_DBs == true)
                            {
                                string exMsg = "Database [" + m_DBs.pDbs[i].pDb[j].wszDbName + "] has invalid SnapManager Configuration.\n" +
                                    "It will be ignored for Backup Verification operation.";
                                WriteObject(exMsg);
                            }
                            else
                            {
                                SmSqlBackupDbIn InData = new SmSqlBackupDbIn();
                                InData.wszDbName = m_DBs.pDbs[i].pDb[j].wszDbName;
                                InData.wszServer = m_DBs.pDbs[i].wszServer;
                                InData.nFederatedID = -1;
                                InData.nFileGroupID = -1;
                                InData.bWildcardSelected = true;
                                lstSmSqlBackupdbIn.Add(InData);
                            }
                        }
                    }
                }

                if (lstSmSqlBackupdbIn != null && lstSmSqlBackupdbIn.Count > 0)
                {
                    // A non-empty selection is sent as an array with its count; an empty one sends
                    // cDBs 0 and a null pDbIn rather than an empty array.
                    m_BkupInfo.cDBs = (uint)lstSmSqlBackupdbIn.Count;
                    m_BkupInfo.pDbIn = lstSmSqlBackupdbIn.ToArray();
                }
                else
                {
                    m_BkupInfo.cDBs = 0;
                    m_BkupInfo.pDbIn = null;
                }

                // Maps the same seven names that ValidateInput accepts, ignoring case: 'Weekly'
                // gives SMSQL_RETENTION_WEEKLY and '__weekly' gives SMSQL_RETENTION_WEEKLY_BASE.
                // An unknown name leaves retentType unchanged, and ValidateInput ends the cmdlet
                // for it afterwards.
                if (this.ManagementGroup.ToLower() == "daily".ToLower())
                {
                    m_BkupInfo.retentType = EnumRetentionType.SMSQL_RETENTION_DAILY;
                }
                else if (this.ManagementGroup.ToLower() == "weekly".ToLower())
                {
                    m_BkupInfo.retentType = EnumRetentionType.SMSQL_RETENTION_WEEKLY;
                }
                else if (this.ManagementGroup.ToLower() == "all".ToLower())
                {
                    m_BkupInfo.retentType = EnumRetentionType.SMSQL_RETENTION_ALL;
                }
                else if (this.ManagementGroup.ToLower() == "standard".ToLower())
                {
                    m_BkupInfo.retentType = EnumRetentionType.SMSQL_RETENTION_STANDARD;
                }
                else if (this.ManagementGroup.ToLower() == "recent".ToLower())
                {
                    m_BkupInfo.retentType = EnumRetentionType.SMSQL_RETENTION_RECENT;
                }
                else if (this.ManagementGroup.ToLower() == "__daily".ToLower())
                {
                    m_BkupInfo.retentType = EnumRetentionType.SMSQL_RETENTION_DAILY_BASE;
                }
                else if (this.ManagementGroup.ToLower() == "__weekly".ToLower())
                {
                    m_BkupInfo.retentType = EnumRetentionType.SMSQL_RETENTION_WEEKLY_BASE;
                }
                
                bool bLogLevelSet = false;
                // DBCC options go from the enum array to a bit mask, then to the option string
                // written into wszDBCCOptions.
                SmSqlPsConfig.GetDbccOptionString(this, SMConfigBase.GetDbccOptionsMask(DBCCOption),
                    ref bLogLevelSet, ref m_BkupInfo.wszDBCCOptions);

                // Last fallback for the verification server; by this point
                // ValidateVerificationServer has normally filled VerifyServerInstance.
                if (String.IsNullOrEmpty(VerifyServerInstance))
                    this.m_BkupInfo.wszMountSQLSvr = this.Server;
               
                GetSetInputDataRunCmd();

                m_BkupInfo.bAttachDb = this.AttachDB;
                //Set this to false in cmdlet verify..There is no need to log the backups.
                //this is a verify..so it doesnt need to do auto-configuration.
                m_BkupInfo.bLogBackup = false;
                m_BkupInfo.bLogBackupAfter = false;
                m_BkupInfo.bLogBkSnapshotSIF = false;
                m_BkupInfo.bDelSnapshotSIF = false;
                m_BkupInfo.bRunLiveDBCCBefore = false;
                m_BkupInfo.bRunLiveDBCCAfter = false;
            }
            finally
            {
                WriteDebug("verify-backup::GetSetInputData-end");
            }
        }

        /// <summary>
        /// Any exception from the base call is swallowed, so ending the cmdlet raises no error
        /// here.
        /// </summary>
        protected override void EndProcessing()
        {
            try
            {
                base.EndProcessing();
            }
            catch (Exception)
            {
            }
        }
        #region IDisposable Members
        /// <summary>
        /// To take care of disposing our objects.
        /// </summary>
        public void Dispose()
        {
            // Safe to call more than once. The flush runs only on the first call, and its
            // exceptions are swallowed. The finally block always clears the agent reference and
            // sets bDisposed, even when the flush fails.
            try
            {
                if (bDisposed == false)
                {
                    //Flush the proxy information ot environment variable before we exit.
                    //This will be retrieved by the next powershell Cmdlet that invokes this Api.
                    SmSqlServiceFactory.FlushProviderCache();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                m_PSBkupAgent = null;
                bDisposed = true;
            }
        }
        /// <summary>
        /// Public flag set by Dispose; a later Dispose call sees it and skips the cache flush.
        /// </summary>
        public bool bDisposed = false;
        #endregion

        /// <summary>
        /// Checks the remote retention value, then makes archiving imply verifying the archive:
        /// ArchiveBackup without VerifyArchiveBackup turns the latter on in both the parameter and
        /// the request. Returns true when it completes; an invalid retention or any exception ends
        /// the cmdlet. A null strLog is replaced by a new list, which the ref parameter hands back
        /// to the caller.
        /// </summary>
        public bool ValidateArchiveInputParameters(ref List<string> strLog)
        {
            string strErrorLog = string.Empty;
            try
            {
                if (strLog == null)
                {
                    strLog = new List<string>();
                }
                //Validate whether user has choosen the valid remote retention policy.
                bool params_valid;
                params_valid = SmRetentionTypeHelper.IsValidRemoteRetention(this.ArchivedBackupRetention);
                if (params_valid == false)
                {
                    strErrorLog = "Error: Invalid Input for Remote Retention Type. Valid Values: " +
                            "'Daily' or 'Hourly' or 'Monthly' or 'Unlimited' or 'Weekly'" +
                            "\\nPlease specify one of the valid values for Remote Retention types.";

                    ThrowTerminatingError(
                        new ErrorRecord(
                            new Exception(strErrorLog), "Invalid value for Backup Management Group",
                            ErrorCategory.InvalidArgument, this));
                    return false;
                }
                if (this.VerifyArchiveBackup == false && this.ArchiveBackup == true)
                {
                    strLog.Add("For verify-backup, the -ArchiveBackup cannot be specified with out with -VerifyArchiveBackup switch.");
                    strLog.Add("The -VerifyArchiveBackup switch will be set.");
                    this.VerifyArchiveBackup = true;
                    this.m_BkupInfo.bVerifyOnRemoteBackup = true;
                }
                if (this.ArchiveBackup == true)
                {
                    strLog.Add("The backups will be archived to secondary storage.");
                }
                if (this.VerifyArchiveBackup == true)
                {
                    strLog.Add("The archived backups in secondary storage will be verified.");
                }
                if (this.ArchiveBackup == true || this.VerifyArchiveBackup == true)
                {
                    // The retention is converted to the enum and back, so the log shows the text
                    // RemoteRetentionType produces for the enum rather than the raw input.
                    EnumRemoteRetentionType remoteRetentType = SmRetentionTypeHelper.RemoteRetentionType(this.ArchivedBackupRetention);
                    string strRemoteRetentionType = SmRetentionTypeHelper.RemoteRetentionType(remoteRetentType);
                    strLog.Add("Remote Retention Type : [" + strRemoteRetentionType + "]");
                }

                return true;
            }
            catch (Exception ex)
            {
                strErrorLog = SMSQLErrorHandler.ProcessSmSqlExceptionEx(
                    "An Error occured while validating Archive Input parameters.", ex);
                ThrowTerminatingError(
                    new ErrorRecord(
                        new Exception(strErrorLog), "Error occured while validating Archive Input parameters.",
                            ErrorCategory.InvalidArgument, this));
                return false;
            }
        }

        /// <summary>
        /// Rebuilds a command line equivalent to the current parameters. Databases are grouped per
        /// instance as the instance name, a count, then the quoted names, so instance SQL1 with db1
        /// and db2 gives " 'SQL1', '2', 'db1', 'db2'". The verification password is written
        /// encrypted with CCypher. Any exception is reported verbosely and yields an empty string.
        /// </summary>
        public string ConvertToString()
        {
            try
            {
                string cmdletString = "verify-backup";
                cmdletString += " –svr '" + this.Server.ToString() + "'";

                cmdletString += " -d ";
                List<string> hostsvr = new List<string>();
                Hashtable ht = new Hashtable();
                Hashtable counter = new Hashtable();
                // ht holds the quoted database names per instance and counter holds how many there
                // are; hostsvr keeps first-seen order, so the output follows dbInstInfo.instances.
                // Instance names match case-insensitively, and an instance with no entry in dbInfo
                // is left out.
                for (int i = 0; i < dbInstInfo.instances.Count; i++)
                {
                    string isname = dbInstInfo.instances[i];
                    foreach (SMPSDatabase db in dbInstInfo.dbInfo)
                    {
                        if (db.strInstance.ToLower() == isname.ToLower())
                        {
                            if (hostsvr.Contains(isname))
                            {
                                ht[isname] = ht[isname] + ", " + "'" + db.strDatabase + "'";
                                counter[isname] = Convert.ToInt32(counter[isname]) + 1;
                            }
                            else
                            {
                                hostsvr.Add(isname);
                                ht.Add(isname, "'" + db.strDatabase + "'");
                                counter.Add(isname, 1);
                            }
                        }
                    }
                }
                for (int i = 0; i < hostsvr.Count; i++)
                {
                    cmdletString += " '";
                    cmdletString += hostsvr[i].ToString();
                    cmdletString += "', '";
                    cmdletString += counter[hostsvr[i]].ToString();
                    cmdletString += "', ";
                    cmdletString += ht[hostsvr[i]].ToString();
                    if (i != hostsvr.Count - 1)
                        cmdletString += ", ";
                }

                if (!String.IsNullOrEmpty(this.UserName))
                {
                    cmdletString += " -usr ";
                    cmdletString += "'" + this.UserName.ToString() + "'";
                    if (!String.IsNullOrEmpty(this.Password))
                    {
                        cmdletString += " -pwd ";
                        cmdletString += "'" + this.Password.ToString() + "'";
                    }
                }
                cmdletString += " –verInst ";
                cmdletString += "'" + this.VerifyServerInstance.ToString() + "'";

                if (!string.IsNullOrEmpty(this.VerSvrLogin))
                {
                    cmdletString += " -verlogin ";
                    cmdletString += "'" + this.VerSvrLogin.ToString() + "'";
                    if (!String.IsNullOrEmpty(this.VerSvrPassword))
                    {
                        cmdletString += " -verpwd ";
                        cmdletString += "'" + SMSQLClientCommon.CCypher.Encrypt(this.VerSvrPassword.ToString()) + "'";
                    }
                }

                // Uses the same precedence as GetSetInputData: -mp with its directory wins over
                // -drvavail.
                if (this.UseMountPoint == true)
                {
                    cmdletString += " -mp ";
                    cmdletString += " –mpdir '" + this.MountPointDir + "'";
                }

                else if (this.UseDriveAvailable == true)
                {
                    cmdletString += " -drvavail ";
                }

                cmdletString += " -bkno ";
                cmdletString += this.BackupNo.ToString();

                if (this.UpdateMirror == true)
                {
                    cmdletString += " -updmir";
                }

                if (this.VerDestVolume == true)
                {
                    cmdletString += " -verdest";
                }

                cmdletString += " –mgmt ";
                cmdletString += this.ManagementGroup;

                if (this.AttachDB == true)
                {
                    cmdletString += " -attdb";
                }

                

                // Pre- and post-command options are written only when the command object reports
                // it can run, and the error mask only when it is not NONE.
                if (this.PreCmd.IsValidForRun())
                {
                    cmdletString += " -precmd";
                    if (!String.IsNullOrEmpty(this.PreCommandPath))
                    {
                        cmdletString += " -precmdpath '" + this.PreCommandPath + "'";
                    }

                    if (!String.IsNullOrEmpty(this.PreCommandArguments))
                    {
                        cmdletString += " -precmdargs '" + this.PreCommandArguments + "'";
                    }

                    if (!String.IsNullOrEmpty(this.PreCommandHost))
                    {
                        cmdletString += " -precmdhost '" + this.PreCommandHost + "'";
                    }

                    if (this.PreCommandErrors[0] != EnumHandleCmdError.NONE)
                    {
                        cmdletString += " -precmderrors '" + this.PreCommandErrors[0].ToString() + "'";
                    }
                }

                if (this.PostCmd.IsValidForRun())
                {
                    cmdletString += " -postcmd";
                    if (!String.IsNullOrEmpty(this.PostCommandPath))
                    {
                        cmdletString += " -postcmdpath '" + this.PostCommandPath + "'";
                    }

                    if (!String.IsNullOrEmpty(this.PostCommandArguments))
                    {
                        cmdletString += " -postcmdargs '" + this.PostCommandArguments + "'";
                    }

                    if (!String.IsNullOrEmpty(this.PostCommandHost))
                    {
                        cmdletString += " -postcmdhost '" + this.PostCommandHost + "'";
                    }

                    if (this.PostCommandErrors[0] != EnumHandleCmdError.NONE)
                    {
                        cmdletString += " -postcmderrors '" + this.PostCommandErrors[0].ToString() + "'";
                    }
                }

                if (this.ArchiveBackup == true)
                {
                    cmdletString += " -arch";
                }
                if (this.VerifyArchiveBackup == true)
                {
                    cmdletString += " -verarch";
                }
                // Retention is written only together with an archive switch, and only when the
                // getter returns non-empty text.
                if (this.ArchiveBackup == true || this.VerifyArchiveBackup == true)
                {
                    if (!string.IsNullOrEmpty(this.ArchivedBackupRetention))
                    {
                        cmdletString += " -archret " + this.ArchivedBackupRetention + " ";
                    }
                }
                return cmdletString;
            }
            catch (Exception ex)
            {
                WriteVerbose("An Error occured while converting the command to string for verify-backup.");
                if (ex != null)
                {
                    if (!string.IsNullOrEmpty(ex.Message))
                    {
                        WriteVerbose(ex.Message);
                    }
                    if (!string.IsNullOrEmpty(ex.StackTrace))
                    {
                        WriteDebug(ex.StackTrace);
                    }
                }
            }
            return string.Empty;
        }
        #endregion
    }
}
