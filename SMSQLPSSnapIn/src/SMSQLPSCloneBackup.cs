/*
 * Implements a PowerShell `clone-backup` cmdlet that clones databases from an existing backup by
 * driving an `SMSQLPSRestore` object. Most parameter properties read and write straight through to
 * `cmdRestore` or its `m_PSRstrData`, so bound values already sit in the restore object when
 * `ProcessRecord` runs. `ProcessRecord` sets fixed restore inputs for mounting the backup as a new
 * database, opens a connection and resolves source and target instances, using the availability
 * group first when one is given. It then runs `cmdRestore.Process`. A false result or an exception
 * becomes a terminating error, and `Dispose` flushes the service provider cache once and drops the
 * restore object.
 */
using System;
using System.Management.Automation;
using SMSQLClientCommon;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLPSSnapIn
{
    //
    // Summary    : Clones databases from an existing backup in cmdlet form.
    //
    [Cmdlet(
         "clone"
    , "backup", SupportsShouldProcess = true)]
    public class SMSQLPSCloneBackup : Cmdlet, IDisposable
    {
        /// <summary>
        /// Points at this cmdlet and is set in the constructor; the processing methods write their
        /// debug trace through it.
        /// </summary>
        public Cmdlet cmd = null;
        /// <summary>
        /// Holds nearly all parameter state, and is created by the field initializer so that it
        /// already exists when PowerShell binds parameters through the setters below. Those setters
        /// dereference it, so any property access after `Dispose` sets it to null throws a
        /// `NullReferenceException`.
        /// </summary>
        public SMSQLPSRestore cmdRestore = new SMSQLPSRestore();
        /// <summary>
        /// Kept here and not forwarded; only `ProcessRecord` reads it, and only a non-null value
        /// triggers the availability-group step.
        /// </summary>
        private string m_AGName = null;
        /// <summary>
        /// Copied into `m_RestoreIn.bChangeClonePath` on each `ProcessRecord` call.
        /// </summary>
        public bool m_bChangeClonePath = false;
        /// <summary>
        /// Forwarded to `cmdRestore.apicontext` in `ProcessRecord` and passed to
        /// `SMSQLPSAgent.WriteObject` when an exception is reported.
        /// </summary>
        public bool _apicontext = false;

        public SMSQLPSCloneBackup()
        {
            // Routes debug output through this instance; `cmdRestore` is only linked back to this
            // cmdlet later, in `ProcessRecord`.
            cmd = this;
        }

        #region parameters
        /// <summary>
        /// Like most parameters here, this stores nothing locally, so a read returns whatever the
        /// restore object currently holds, including values that object changed itself.
        /// </summary>
        [Alias(new string[] { "svr" })]
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true
            )]
        public string Server
        {
            get { return cmdRestore.Server; }
            set { cmdRestore.Server = value; }
        }

        [Alias(new string[] { "usr" })]
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true
            )]
        public string UserName
        {
            get { return cmdRestore.UserName; }
            set { cmdRestore.UserName = value; }
        }

        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true
            )]
        [Alias(new string[] { "pwd" })]
        public string Password
        {
            get { return cmdRestore.Password; }
            set { cmdRestore.Password = value; }
        }

        [Alias(new string[] { "inst" })]
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true
            )]
        public string[] ServerInstance
        {
            get { return cmdRestore.ServerInstance; }
            set { cmdRestore.ServerInstance = value; }
        }

        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true
            )]
        [Alias(new string[] { "d" })]
        public string[] Database
        {
            get { return cmdRestore.Database; }
            set { cmdRestore.Database = value; }
        }

        /// <summary>
        /// Unlike its neighbours this value stays in the cmdlet; the restore object only sees its
        /// effect through `FillAGDbs` in `ProcessRecord`.
        /// </summary>
        [Alias(new string[] { "ag" })]
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true
            )]
        public string AvailabilityGroup
        {
            get
            {
                return m_AGName;
            }
            set
            {
                m_AGName = value;
            }
        }

        #region Restore Element
        /// <summary>
        /// Together with `RestoreLastBackup` and `SnapInfoDirectory`, this is the input
        /// `GetBackupDescription` summarises in the first status line of `ProcessRecord`.
        /// </summary>
        [Parameter(ValueFromPipelineByPropertyName = true)]
        [Alias(new string[] { "bkup" })]
        public string Backup
        {
            get { return cmdRestore.Backup; }
            set { cmdRestore.Backup = value; }
        }

        [Alias(new string[] { "LastBkup" })]
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true
            )]
        public int RestoreLastBackup
        {
            get { return cmdRestore.RestoreLastBackup; }
            set { cmdRestore.RestoreLastBackup = value; }
        }

        [Alias(new string[] { "translogs" })]
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true
            )]
        public int[] TransLogsToApply
        {
            get { return cmdRestore.TransLogsToApply; }
            set { cmdRestore.TransLogsToApply = value; }
        }

        [Parameter(
            Mandatory = false
            )]
        [Alias(new string[] { "force" })]
        public bool ForceRestore
        {
            get { return cmdRestore.ForceRestore; }
            set { cmdRestore.ForceRestore = value; }
        }

        [Alias(new string[] { "tgDb" })]
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true
            )]
        public string[] TargetDatabase
        {
            get { return cmdRestore.TargetDatabase; }
            set { cmdRestore.TargetDatabase = value; }
        }

        /// <summary>
        /// `ValidateCount(0, 1)` rejects more than one target instance at binding time, so a clone
        /// goes to at most one instance.
        /// </summary>
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true
            )]
        [Alias(new string[] { "tgInst" })]
        [ValidateCount(0, 1)]
        public string[] TargetServerInstance
        {
            get { return cmdRestore.TargetServerInstance; }
            set { cmdRestore.TargetServerInstance = value; }
        }

        /// <summary>
        /// Writes the restore data field directly rather than a restore property, so no logic on
        /// the restore object sees this assignment.
        /// </summary>
        [Alias(new string[] { "tgmpdir" })]
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true
            )]
        public string TargetServerMountPointDir
        {
            get { return cmdRestore.m_PSRstrData.m_strMountDirOnNewSqlSrvInstance; }
            set { cmdRestore.m_PSRstrData.m_strMountDirOnNewSqlSrvInstance = value; }
        }

        [Alias(new string[] { "pit" })]
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true
            )]
        public string[] PointInTime
        {
            get { return cmdRestore.PointInTime; }
            set { cmdRestore.PointInTime = value; }
        }

        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true
            )]
        [Alias(new string[] { "snapinfo" })]
        public string SnapInfoDirectory
        {
            get { return cmdRestore.SnapInfoDirectory; }
            set { cmdRestore.SnapInfoDirectory = value; }
        }

        /// <summary>
        /// `MarkName`, `MarkTime` and `RestoreBeforeMark` all write straight into `m_PSRstrData`
        /// fields rather than restore properties.
        /// </summary>
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true
            )]
        [Alias(new string[] { "mark" })]
        public string[] MarkName
        {
            get { return cmdRestore.m_PSRstrData.m_strMarkName; }
            set { cmdRestore.m_PSRstrData.m_strMarkName = value; }
        }

        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true
            )]
        [Alias(new string[] { "mktm" })]
        public string[] MarkTime
        {
            get { return cmdRestore.m_PSRstrData.m_strMarkTime; }
            set { cmdRestore.m_PSRstrData.m_strMarkTime = value; }
        }

        [Parameter(
            Mandatory = false
            )]
        [Alias(new string[] { "beforemk" })]
        public bool RestoreBeforeMark
        {
            get { return cmdRestore.m_PSRstrData.m_bRestoreBeforeMark; }
            set { cmdRestore.m_PSRstrData.m_bRestoreBeforeMark = value; }
        }

        [Alias(new string[] { "recoverDb" })]
        [Parameter(
            Mandatory = false
            )]
        public bool[] RecoverDatabase
        {
            get { return cmdRestore.RecoverDatabase; }
            set { cmdRestore.RecoverDatabase = value; }
        }

        [Alias(new string[] { "standby" })]
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true
            )]
        public string StandbyPath
        {
            get { return cmdRestore.StandbyPath; }
            set { cmdRestore.StandbyPath = value; }
        }

        /// <summary>
        /// Kept locally as a `bool`, using the implicit conversions between `bool` and
        /// `SwitchParameter` in both directions.
        /// </summary>
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true
            )]
        public SwitchParameter apicontext
        {
            get { return _apicontext; }
            set { _apicontext = value; }
        }
        [Parameter(
            Mandatory = false
            )]
        [Alias(new string[] { "rstarchbkup" })]
        public SwitchParameter RestoreArchivedBackup
        {
            get { return cmdRestore.RestoreArchivedBackup; }
            set { cmdRestore.RestoreArchivedBackup = value; }
        }
        [Alias(new string[] { "vaultsec" })]
        [Parameter(Mandatory = false
            , ValueFromPipelineByPropertyName = true)]
        public string[] SnapVaultSecondary
        {
            get { return cmdRestore.SnapVaultSecondary; }
            set { cmdRestore.SnapVaultSecondary = value; }
        }
        /// <summary>
        /// Maps onto the restore object's `VerDestVolume`, so cloning on a mirror destination
        /// reuses that object's destination-volume setting.
        /// </summary>
        [Alias(new string[] { "cloneonmir" })]
        [Parameter(
            Mandatory = false
            )]
        public SwitchParameter CloneOnMirrorDestination
        {
            get { return cmdRestore.VerDestVolume; }
            set { cmdRestore.VerDestVolume = value; }
        }
        /// <summary>
        /// Kept locally and applied only when `ProcessRecord` copies it into `m_RestoreIn`.
        /// </summary>
        [Parameter(
           Mandatory = false
           )]
        [Alias(new string[] { "chgpath" })]
        public SwitchParameter ChangeClonePath
        {
            get { return m_bChangeClonePath; }
            set { m_bChangeClonePath = value; }
        }
        /// <summary>
        /// Maps onto `VerifyOnDestVolumes`, the volume list paired with the `VerDestVolume` flag
        /// set by `CloneOnMirrorDestination`.
        /// </summary>
        [Parameter(
            Mandatory = false,
            ValueFromPipelineByPropertyName = true
            )]
        [Alias(new string[] { "clonemir" })]
        public string[] CloneMirrorDestVolumes
        {
            get { return cmdRestore.VerifyOnDestVolumes; }
            set { cmdRestore.VerifyOnDestVolumes = value; }
        }
        [Alias(new string[] { "precmd" })]
        [Parameter(
            Mandatory = false
            )]
        public SwitchParameter PreCommand
        {
            get { return cmdRestore.PreCommand; }
            set { cmdRestore.PreCommand = value; }
        }

        [Alias(new string[] { "precmdpath" })]
        [Parameter(
            Mandatory = false
            )]
        public string PreCommandPath
        {
            get { return cmdRestore.PreCommandPath; }
            set { cmdRestore.PreCommandPath = value; }
        }

        [Alias(new string[] { "precmdargs" })]
        [Parameter(
            Mandatory = false
            )]
        public string PreCommandArguments
        {
            get { return cmdRestore.PreCommandArguments; }
            set { cmdRestore.PreCommandArguments = value; }
        }
        [Parameter(
            Mandatory = false
            )]
        [Alias(new string[] { "precmdhost" })]
        public string PreCommandHost
        {
            get { return cmdRestore.PreCommandHost; }
            set { cmdRestore.PreCommandHost = value; }
        }
        [Alias(new string[] { "precmderrors" })]
        [Parameter(
            Mandatory = false
            )]
        public EnumHandleCmdError[] PreCommandErrors
        {
            get { return cmdRestore.PreCommandErrors; }
            set { cmdRestore.PreCommandErrors = value; }
        }

        [Parameter(
            Mandatory = false
            )]
        [Alias(new string[] { "postcmd" })]
        public SwitchParameter PostCommand
        {
            get { return cmdRestore.PostCommand; }
            set { cmdRestore.PostCommand = value; }
        }

        [Alias(new string[] { "postcmdpath" })]
        [Parameter(
            Mandatory = false
            )]
        public string PostCommandPath
        {
            get { return cmdRestore.PostCommandPath; }
            set { cmdRestore.PostCommandPath = value; }
        }

        [Alias(new string[] { "postcmdargs" })]
        [Parameter(
            Mandatory = false
            )]
        public string PostCommandArguments
        {
            get { return cmdRestore.PostCommandArguments; }
            set { cmdRestore.PostCommandArguments = value; }
        }
        [Parameter(
            Mandatory = false
            )]
        [Alias(new string[] { "postcmdhost" })]
        public string PostCommandHost
        {
            get { return cmdRestore.PostCommandHost; }
            set { cmdRestore.PostCommandHost = value; }
        }
        [Alias(new string[] { "postcmderrors" })]
        [Parameter(
            Mandatory = false
            )]
        public EnumHandleCmdError[] PostCommandErrors
        {
            get { return cmdRestore.PostCommandErrors; }
            set { cmdRestore.PostCommandErrors = value; }
        }
        [Alias(new string[] { "nosharelogs" })]
        [Parameter(
            Mandatory = false
            )]
        public SwitchParameter IgnoreRepLogs
        {
            get { return cmdRestore.IgnoreRepLogs; }
            set { cmdRestore.IgnoreRepLogs = value; }
        }
        #endregion


        #endregion

        /// <summary>
        /// Runs once per invocation, before any record; the status line goes to the output pipeline
        /// as a string object, not to the verbose stream.
        /// </summary>
        protected override void BeginProcessing()
        {
            WriteVerbose("Starting clone-backup");
            WriteDebug("clone-backup::BeginProcessing");

            WriteObject("Initializing [clone-backup]");
            SMSQLPSAgent.SetBranding(this);

        }

        /// <summary>
        /// Ordering matters: `cmdRestore` is linked back and given fixed clone inputs, then a
        /// connection is opened. Source instances are resolved next, followed by target instances,
        /// which depend on the resolved source list. Only after that does the restore run.
        /// </summary>
        protected override void ProcessRecord()
        {
            try
            {
                cmd.WriteDebug("clone-backup::ProcessRecord-begin");
                // `cmdRestore` was created with `new` rather than by the pipeline, so it is given
                // this cmdlet to write output and errors through.
                cmdRestore.cmd = this;
                cmdRestore.apicontext = apicontext;
                // Runs after binding, so the description reflects the `Backup`,
                // `RestoreLastBackup` and other values already forwarded to the restore object.
                WriteObject("Backup : [" + cmdRestore.GetBackupDescription() + "]");
                // defaults
                cmdRestore.m_UseClientCfgRestoreSettingsForDefault = false;
                cmdRestore.m_RestoreIn.bRecoverNoRestore = false;
                cmdRestore.m_RestoreIn.bKeepReplication = true;
                cmdRestore.m_RestoreIn.bForceRestore = false;
                cmdRestore.m_RestoreIn.bNoLogBackup = true;
                cmdRestore.m_RestoreIn.bLogBackFailAbort = false;
                cmdRestore.m_RestoreIn.bChangeClonePath = m_bChangeClonePath;
                cmdRestore.m_PSRstrData.m_bMountAsNewDB = true;
                cmdRestore.m_RestoreIn.bMountDB = true;
                // Local copies are needed because the helpers below take the arrays by `ref` and
                // may replace them.
                string[] Sqlinstnaces = ServerInstance;
                string[] ClonedDbInsts = TargetServerInstance;
                // A failed connection ends the record quietly, without a terminating error; any
                // reporting is left to `CreateConnection`.
                if (!cmdRestore.CreateConnection())
                    return;

                // Only runs when `-AvailabilityGroup` was given. `FillAGDbs` may replace the
                // instance array, and the database list is then reread from the restore object and
                // assigned back through the `Database` property.
                if (m_AGName != null)
                {
                    cmdRestore.FillAGDbs(m_AGName, ref Sqlinstnaces, false);
                    Database = cmdRestore.Database;
                }
                // Settles the source instances for the chosen databases. Writing the result back
                // through `ServerInstance` stores it in `cmdRestore` before the target helper
                // reads it.
                SmSqlPsParamHelper.GetSetInputServerInstance(this, Database, ref Sqlinstnaces);
                ServerInstance = Sqlinstnaces;
                // Must follow the assignment above, because target resolution is based on the
                // resolved source instances. For example, databases `{A, B}` on one source
                // instance with no `-TargetServerInstance` arrive here with that single source
                // entry.
                SmSqlPsParamHelper.GetSetInputTargetServerInstanceClone(this, ServerInstance, Database, ref ClonedDbInsts);
                cmdRestore.TargetServerInstance = ClonedDbInsts;
                // Sets `VerifyDisable` before `Process` runs.
                cmdRestore.VerifyDisable = true;
                // A false result is turned into a terminating `InvalidResult` error that points
                // the user to the reports and event logs.
                if (!cmdRestore.Process())
                {
                    string errorMsgClone = "Cloning a database from an existing backup completed with errors. Please check the SnapManager Reports and EventLogs for more information";
                    ThrowTerminatingError(new ErrorRecord(new Exception(errorMsgClone), "[clone-backup: Restore operation failed]", ErrorCategory.InvalidResult, this));
                    return;
                }
            }
            catch (Exception e)
            {
                // The exception is first written through the agent, honouring `apicontext`, and
                // then logged in full on the debug stream. It is then rethrown as a terminating
                // `OpenError` record whose message carries the formatted details.
                SMSQLPSAgent.WriteObject(this, e, apicontext);
                WriteDebug("An Error occured while executing clone-backup.\nPlease check the SnapManager Reports/Windows EventLogs for more information.\nDetails: " + SMSQLErrorHandler.FormatEx(e));
                ThrowTerminatingError(new ErrorRecord(new Exception("An Unexpected Error occured while executing clone-backup.\n Details: " + SMSQLErrorHandler.Format(e)), "[clone-backup :: operation failed]", ErrorCategory.OpenError, this));
                return;
            }
            finally
            {
                // Runs on every exit path, including the early return after a failed connection,
                // so the begin and end debug lines always pair up.
                cmd.WriteDebug("clone-backup::ProcessRecord-end");
            }
        }

        /// <summary>
        /// Any exception from the base implementation is swallowed, so end-of-pipeline processing
        /// never fails this cmdlet.
        /// </summary>
        protected override void EndProcessing()
        {
            try
            {
                cmd.WriteDebug("clone-backup::EndProcessing-begin");
                base.EndProcessing();
            }
            catch (Exception)
            {
            }
            finally
            {
                cmd.WriteDebug("clone-backup::EndProcessing-end");
            }
        }

        /// <summary>
        /// Makes the cache flush happen only on the first `Dispose`; later calls only null the
        /// restore object again.
        /// </summary>
        public bool bDisposed = false;
        /// <summary>
        /// The flush sits inside `try` with an empty `catch`, so a flush failure is ignored. The
        /// `finally` still drops `cmdRestore` and marks the object disposed, so a later call does
        /// not retry the flush.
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
                cmdRestore = null;
                bDisposed = true;
            }
        }
    }
}
