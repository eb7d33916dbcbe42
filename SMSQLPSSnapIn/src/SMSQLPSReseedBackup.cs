/*
 * Implements the reseed-backup PowerShell cmdlet as a thin layer over one SMSQLPSRestore object.
 * Nearly every parameter reads and writes a property of cmdRestore directly, so values that
 * PowerShell binds land on the restore command itself. ProcessRecord forces a fixed set of reseed
 * options on that object, opens the connection, and resolves databases and instances, optionally
 * from an availability group. It then runs the restore. Failures end the pipeline with a
 * terminating error, and Dispose flushes the service factory's provider cache once and drops the
 * restore object.
 */
using System;
using System.Management.Automation;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLPSSnapIn
{
    /// <summary>
    /// SupportsShouldProcess is declared: the restore that ProcessRecord runs asks ShouldProcess
    /// through this cmdlet, so -WhatIf stops the restore.
    /// </summary>
    [Cmdlet("reseed", "backup", SupportsShouldProcess = true)]

    public class SMSQLPSReseedBackup : Cmdlet, IDisposable
    {
        /// <summary>
        /// Kept here rather than on cmdRestore; it is read only in ProcessRecord, where a non-null
        /// value is expanded before the restore runs.
        /// </summary>
        private string m_AGName = null;
        /// <summary>
        /// Set to this by the constructor; ProcessRecord and EndProcessing send their debug traces
        /// through it.
        /// </summary>
        public Cmdlet cmd = null;
        /// <summary>
        /// Backing value of the -apicontext switch. ProcessRecord copies it onto cmdRestore and
        /// passes it to SMSQLPSAgent.WriteObject when an exception is reported.
        /// </summary>
        public bool _apicontext = false;
        /// <summary>
        /// Set by Dispose so that a later call skips the provider-cache flush.
        /// </summary>
        public bool bDisposed = false;

        #region "Cmdlet parameters"
        /// <summary>
        /// Like most parameters below, this one has no storage of its own and goes straight to
        /// cmdRestore. That works during binding because C# runs the cmdRestore field initializer
        /// before the constructor body, whatever its position in the class.
        /// </summary>
        [Parameter(Mandatory = false,
            ValueFromPipelineByPropertyName = true)]
        [Alias("svr")]
        public string Server
        {
            get { return cmdRestore.Server; }
            set
            {
                cmdRestore.Server = value;
            }
        }

        [Parameter(Mandatory = false,
            ValueFromPipelineByPropertyName = true)]
        [Alias("usr")]
        public string UserName
        {
            get { return cmdRestore.UserName; }
            set
            {
                cmdRestore.UserName = value;
            }
        }

        [Parameter(Mandatory = false,
            ValueFromPipelineByPropertyName = true)]
        [Alias("pwd")]
        public string Password
        {
            get { return cmdRestore.Password; }
            set
            {
                cmdRestore.Password = value;
            }
        }

        //Source system
        [Parameter(Mandatory = false,
            ValueFromPipelineByPropertyName = true)]
        [Alias("inst")]
        public string[] ServerInstance
        {
            get { return cmdRestore.ServerInstance; }
            set
            {
                cmdRestore.ServerInstance = value;
            }
        }

        //Databases
        [Parameter(Mandatory = false,
            ValueFromPipelineByPropertyName = true)]
        [Alias("d")]
        public string[] Database
        {
            get { return cmdRestore.Database; }
            set
            {
                cmdRestore.Database = value;
            }
        }

        /// <summary>
        /// Unlike its neighbours, this parameter is stored in m_AGName rather than forwarded to
        /// cmdRestore.
        /// </summary>
        [Parameter(Mandatory = false,
            ValueFromPipelineByPropertyName = true)]
        [Alias("ag")]
        public string AvailabilityGroup
        {
            get { return this.m_AGName; }
            set
            {
                this.m_AGName = value;
            }
        }
        [Parameter(Mandatory = false,
            ValueFromPipelineByPropertyName = true)]
        [Alias("bkup")]
        public string Backup
        {
            get { return cmdRestore.Backup; }
            set
            {
                cmdRestore.Backup = value;
            }
        }

        [Parameter(Mandatory = false,
            ValueFromPipelineByPropertyName = true)]
        [Alias("LastBkup")]
        public int RestoreLastBackup
        {
            get { return cmdRestore.RestoreLastBackup; }
            set
            {
                cmdRestore.RestoreLastBackup = value;
            }
        }

        [Parameter(Mandatory = false,
            ValueFromPipelineByPropertyName = true)]
        [Alias("snapinfo")]
        public string SnapInfoDirectory
        {
            get { return cmdRestore.SnapInfoDirectory; }
            set
            {
                cmdRestore.SnapInfoDirectory = value;
            }
        }

        /// <summary>
        /// Setting the switch changes only _apicontext; cmdRestore sees the value only once
        /// ProcessRecord copies it across.
        /// </summary>
        [Parameter(Mandatory = false,
              ValueFromPipelineByPropertyName = true)]
        public SwitchParameter apicontext
        {
            get { return _apicontext; }
            set
            {
                _apicontext = value;
            }
        }

        [Parameter(Mandatory = false)]
        [Alias("rstarchbkup")]
        public SwitchParameter RestoreArchivedBackup
        {
            get { return cmdRestore.RestoreArchivedBackup; }
            set
            {
                cmdRestore.RestoreArchivedBackup = value;
            }
        }
        /// <summary>
        /// The PreCommand and PostCommand groups (flag, path, arguments, host, error handling) are
        /// all stored on cmdRestore. This cmdlet never checks or combines them and leaves their use
        /// to the restore.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("precmd")]
        public SwitchParameter PreCommand
        {
            get { return cmdRestore.PreCommand; }
            set
            {
                cmdRestore.PreCommand = value;
            }

        }
        [Parameter(Mandatory = false)]
        [Alias("precmdpath")]
        public string PreCommandPath
        {
            get { return cmdRestore.PreCommandPath; }
            set
            {
                cmdRestore.PreCommandPath = value;
            }

        }
        [Parameter(Mandatory = false)]
        [Alias("precmdargs")]
        public string PreCommandArguments
        {
            get { return cmdRestore.PreCommandArguments; }
            set
            {
                cmdRestore.PreCommandArguments = value;
            }

        }
        [Parameter(Mandatory = false)]
        [Alias("precmdhost")]
        public string PreCommandHost
        {
            get { return cmdRestore.PreCommandHost; }
            set
            {
                cmdRestore.PreCommandHost = value;
            }

        }
        [Parameter(Mandatory = false)]
        [Alias("precmderrors")]
        public EnumHandleCmdError[] PreCommandErrors
        {
            get { return this.cmdRestore.PreCommandErrors; }
            set
            {
                this.cmdRestore.PreCommandErrors = value;
            }
        }
        [Parameter(Mandatory = false)]
        [Alias("postcmd")]
        public SwitchParameter PostCommand
        {
            get { return cmdRestore.PostCommand; }
            set
            {
                cmdRestore.PostCommand = value;
            }

        }
        [Parameter(Mandatory = false)]
        [Alias("postcmdpath")]
        public string PostCommandPath
        {
            get { return cmdRestore.PostCommandPath; }
            set
            {
                cmdRestore.PostCommandPath = value;
            }

        }
        [Parameter(Mandatory = false)]
        [Alias("postcmdargs")]
        public string PostCommandArguments
        {
            get { return cmdRestore.PostCommandArguments; }
            set
            {
                cmdRestore.PostCommandArguments = value;
            }

        }
        [Parameter(Mandatory = false)]
        [Alias("postcmdhost")]
        public string PostCommandHost
        {
            get { return cmdRestore.PostCommandHost; }
            set
            {
                cmdRestore.PostCommandHost = value;
            }

        }
        [Parameter(Mandatory = false)]
        [Alias("postcmderrors")]
        public EnumHandleCmdError[] PostCommandErrors
        {
            get { return this.cmdRestore.PostCommandErrors; }
            set
            {
                this.cmdRestore.PostCommandErrors = value;
            }
        }

        [Parameter(Mandatory = false)]
        [Alias("nosharelogs")]
        public SwitchParameter IgnoreRepLogs
        {
            get { return cmdRestore.IgnoreRepLogs; }
            set
            {
                cmdRestore.IgnoreRepLogs = value;
            }

        }

        /// <summary>
        /// The verify parameters also live on cmdRestore. ProcessRecord later assigns VerifyDisable
        /// back to cmdRestore, which leaves the value unchanged because this getter reads that same
        /// property.
        /// </summary>
        [Parameter(Mandatory = false)]
        [Alias("verDis")]
        public SwitchParameter VerifyDisable
        {
            get { return cmdRestore.VerifyDisable; }
            set
            {
                cmdRestore.VerifyDisable = value;
            }
        }
        [Parameter(Mandatory = false)]
        [Alias("verInst")]
        public string VerifyServerInstance
        {
            get { return cmdRestore.VerifyServerInstance; }
            set
            {
                cmdRestore.VerifyServerInstance = value;
            }
        }
        [Parameter(Mandatory = false)]
        [Alias("verlogin")]
        public string VerSvrLogin
        {
            get { return cmdRestore.VerSvrLogin; }
            set
            {
                cmdRestore.VerSvrLogin = value;
            }
        }

        [Parameter(Mandatory = false)]
        [Alias("verpwd")]
        public string VerSvrPassword
        {
            get { return cmdRestore.VerSvrPassword; }
            set
            {
                cmdRestore.VerSvrPassword = value;
            }
        }
        [Parameter(Mandatory = false)]
        [Alias("verdest")]
        public SwitchParameter VerDestVolume
        {
            get { return cmdRestore.VerDestVolume; }
            set
            {
                cmdRestore.VerDestVolume = value;
            }
        }
        [Parameter(Mandatory = false,
              ValueFromPipelineByPropertyName = true)]
        [Alias("vermirror")]
        public string[] VerifyOnDestVolumes
        {
            get { return cmdRestore.VerifyOnDestVolumes; }
            set
            {
                cmdRestore.VerifyOnDestVolumes = value;
            }
        }

        [Parameter(Mandatory = false,
              ValueFromPipelineByPropertyName = true)]
        [Alias("vaultsec")]
        public string[] SnapVaultSecondary
        {
            get { return cmdRestore.SnapVaultSecondary; }
            set
            {
                cmdRestore.SnapVaultSecondary = value;
            }
        }

        #endregion

        /// <summary>
        /// Every forwarding property dereferences this object, and Dispose sets it to null, so no
        /// parameter may be read or written after Dispose.
        /// </summary>
        public SMSQLPSRestore cmdRestore = new SMSQLPSRestore();


        public SMSQLPSReseedBackup()
        {
            cmd = this;
        }

        /// <summary>
        /// Runs once before any record is processed. Besides tracing, it applies
        /// SMSQLPSAgent.SetBranding to this cmdlet and writes an initialization string, which
        /// callers receive ahead of any output from ProcessRecord.
        /// </summary>
        protected override void BeginProcessing()
        {
            base.WriteVerbose("Starting reseed-backup");
            WriteDebug("reseed-backup::BeginProcessing");
            base.WriteObject("Initializing [reseed-backup]");
            SMSQLPSAgent.SetBranding(this);
            return;
        }

        protected override void ProcessRecord()
        {
            try
            {
                cmd.WriteDebug("reseed-backup::ProcessRecord-begin");
                // Attached first so that every later call on cmdRestore, starting with
                // GetBackupDescription, has this cmdlet available.
                cmdRestore.cmd = this;
                cmdRestore.apicontext = apicontext;
                
                base.WriteObject("Backup : [" + this.cmdRestore.GetBackupDescription() + "]");
                // These values overwrite whatever cmdRestore holds, with client configuration
                // defaults turned off. The flags set on are reseed, force restore, keep
                // replication and no log backup. The flags set off are recovery,
                // recover-no-restore, abort on log backup failure, mounting, and mounting as a new
                // database.
                cmdRestore.m_UseClientCfgRestoreSettingsForDefault = false;
                cmdRestore.m_RestoreIn.bRecoverNoRestore = false;
                cmdRestore.m_RestoreIn.bKeepReplication = true;
                cmdRestore.m_RestoreIn.bForceRestore = true;
                cmdRestore.m_RestoreIn.bNoLogBackup = true;
                cmdRestore.m_RestoreIn.bLogBackFailAbort = false;
                cmdRestore.m_RestoreIn.bRecovery = false;
                cmdRestore.m_RestoreIn.bReseed = true;
                cmdRestore.m_PSRstrData.m_bMountAsNewDB = false;
                cmdRestore.m_RestoreIn.bMountDB = false;
                
                // Both locals start as the same ServerInstance array. The helper calls take them
                // by ref and may replace either, so one can become the source list and the other
                // the target list independently.
                string[] TempTargetServerInstance=ServerInstance;
                string[] reseedInstances = ServerInstance;
                // A failed connection ends this record quietly: the restore does not run, no error
                // record is written here, and only the finally trace follows.
                if (!cmdRestore.CreateConnection())
                {
                    return;
                }
                // With an availability group, its databases replace any Database value the user
                // passed, and the backups restored are its primary's rather than the given
                // instances', which stay the restore's target.
                if (m_AGName != null)
                {
                    // FillAGDbs fills cmdRestore.Database and may replace
                    // TempTargetServerInstance; reseedInstances still holds the instances bound by
                    // the caller.
                    cmdRestore.FillAGDbs(m_AGName, ref TempTargetServerInstance, true);
                    Database = cmdRestore.Database;
                }
                // Runs for both paths so that a plain database list also ends with resolved
                // instance lists: the source instances (the parameter and the restore command's)
                // and the target ones, equal to them without a group.
                SmSqlPsParamHelper.GetSetInputServerInstance(this, Database, ref TempTargetServerInstance);
                // ServerInstance changes only after reseedInstances was captured, so the second
                // call below starts from the bound value, not from this resolved list.
                ServerInstance = TempTargetServerInstance;
                SmSqlPsParamHelper.GetSetInputServerInstance(this, Database, ref reseedInstances);
                // The target list is set separately from ServerInstance, so the restore receives
                // distinct source and target instance lists.
                cmdRestore.TargetServerInstance = reseedInstances;
                cmdRestore.VerifyDisable = VerifyDisable;
                // A false result means the restore finished with errors. It is turned into a
                // terminating error with category InvalidResult, which stops the pipeline instead
                // of continuing to further records.
                if (!cmdRestore.Process())
                {
                    string errorMessage = "Reseeding of database completed with errors. Please check the SnapManager Reports and EventLogs for more information";
                    ThrowTerminatingError(new ErrorRecord(new Exception(errorMessage), "[reseed-backup: Reseed operation failed]", ErrorCategory.InvalidResult, this));
                    return;
                }
                return;
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is reported three ways, in this order:
                // through SMSQLPSAgent.WriteObject with apicontext, as a debug trace using
                // FormatEx, and finally as a terminating OpenError whose message uses Format.
                SMSQLPSAgent.WriteObject(this, ex, apicontext);
                WriteDebug("An Error occurred while executing reseed-backup.\n" + "Please check the SnapManager Reports/Windows EventLogs for more information.\n" + "Details: " + SMSQLErrorHandler.FormatEx(ex));
                ThrowTerminatingError(new ErrorRecord(new Exception("An Unexpected Error occurred while executing reseed-backup.\n" + " Details: " + SMSQLErrorHandler.Format(ex)), "[reseed-backup :: operation failed]", ErrorCategory.OpenError, this));
                return;
            }
            finally
            {
                // Runs on every exit path, including the early return after a failed connection.
                cmd.WriteDebug("reseed-backup::ProcessRecord-end");
            }
        }
        /// <summary>
        /// Exceptions from base.EndProcessing are discarded, so ending the pipeline cannot fail
        /// here; only the debug traces mark its start and end.
        /// </summary>
        protected override void EndProcessing()
        {
            try
            {
                cmd.WriteDebug("reseed-backup::EndProcessing-begin");
                base.EndProcessing();
            }
            catch (Exception)
            { }
            finally
            {
                cmd.WriteDebug("reseed-backup::EndProcessing-end");
            }
        }
        /// <summary>
        /// Safe to call more than once: the flush runs only while bDisposed is false, any exception
        /// from it is discarded, and the finally block still nulls cmdRestore and sets the flag.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (true != bDisposed)
                {
                    // A call on the factory type rather than on this instance, so the flushed
                    // cache is not limited to this cmdlet.
                    SmSqlServiceFactory.FlushProviderCache();
                }
            }
            catch (Exception)
            { }
            finally
            {
                cmdRestore = null;
                bDisposed = true;
            }
        }
    }
}
