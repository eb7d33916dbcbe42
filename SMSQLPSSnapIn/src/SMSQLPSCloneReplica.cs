/*
 * Runs a SQL Server backup and then mounts that backup as new databases, as one PowerShell
 * command, by driving two helper command objects in turn. Almost every parameter property forwards
 * its value into the backup helper, the restore helper, or both, so binding fills those helpers
 * directly. ProcessRecord connects through the restore helper and optionally expands an
 * availability group into its databases. It then resolves source and target instances, flattens
 * them into the backup's database list and runs the backup, and finally sets clone-specific
 * restore flags and runs the mount. A failure in either phase ends the command with a terminating
 * error, and Dispose flushes the provider cache and releases both helpers.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Linq;
using SMSQLClientCommon;
using GaldaLor.SnapManager.SMSQLServices;



namespace SMSQLPSSnapIn
{
	#region clone-replica
	/// <summary>
	///   This class backs up SQL Server database(s) and mounts the resulting backup
	///   as new database(s) on the target server instance (clone/replica).
	/// </summary>
	[Cmdlet("clone", "replica", SupportsShouldProcess = true)]
	public class SMSQLPSCloneReplica : Cmdlet, IDisposable
	{
		#region Member Variables
		/// <summary>
		/// Backup half of the operation; bound parameters write into it and ProcessRecord later
		/// overwrites its Database list, clone flag and log-backup flag before calling Process.
		/// </summary>
		public SMSQLBackup cmdBackup = new SMSQLBackup();//Contains Purely for Backup Related Params, Options etc
		/// <summary>
		/// Restore half of the operation; besides mounting, ProcessRecord also uses it first to
		/// open the connection and to look up availability group databases.
		/// </summary>
		public SMSQLPSRestore cmdRestore = new SMSQLPSRestore();//Contains Purely for Restore/Mount Related Params, Options etc
		/// <summary>
		/// These switches are not read by the helpers directly; ProcessRecord copies each into
		/// cmdRestore.m_RestoreIn just before the restore runs.
		/// </summary>
		public bool m_bChangeClonePath = false, m_bCloneResync = false, m_bTerminateConnection = false, m_bSyncCommit = false, m_bFailMode = false, m_bReadableSecondary = false;
		/// <summary>
		/// Starts true and no parameter property in this class changes it, so the restore is always
		/// handed bQuickCutoff = true unless the public field is set in code.
		/// </summary>
		public bool m_bQuickCutoff = true;
		/// <summary>
		/// When non-null, ProcessRecord replaces the database list with the databases cmdRestore
		/// finds for this group.
		/// </summary>
		string m_AGName = null;
		/// <summary>
		/// No parameter binds this; it is filled from cmdRestore.Database after the group lookup
		/// and is indexed in parallel with ServerInstance by BuildBackupList.
		/// </summary>
		string[] Database;
		/// <summary>
		/// Copied into both helpers at the start of ProcessRecord and passed to the error writer in
		/// its catch block.
		/// </summary>
		public bool _apicontext = false;
		#endregion
		#region PARAMETER PROPERTIES
		[Alias("svr"),Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
		public string Server { get { return cmdRestore.Server; } set { cmdRestore.Server = value; cmdBackup.Server = value; } }
		/// <summary>
		/// Like Server and Password, the setter fans the value out to both helpers so backup and
		/// restore log in with the same credentials, while the getter reports only the restore
		/// copy.
		/// </summary>
		[Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true), Alias("usr")]
		public string UserName
		{
			get { return cmdRestore.UserName; }
			set { cmdBackup.UserName = value; cmdRestore.UserName = value; }
		}
		[Alias("pwd"),Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
		public string Password
		{
			get { return cmdRestore.Password; }
			set { cmdBackup.Password = value; cmdRestore.Password = value; }
		}
		/// <summary>
		/// ProcessRecord sets cmdBackup.LogBkup to true before the backup, so a value bound here
		/// does not change what the clone backup does.
		/// </summary>
		[Parameter(Mandatory = false), Alias("lb")]
		public SwitchParameter LogBkup { get { return cmdBackup.LogBkup; } set { cmdBackup.LogBkup = value; } }

		[Alias("ver"),Parameter(Mandatory = false)]
		public SwitchParameter Verify { get { return cmdBackup.Verify; } set { cmdBackup.Verify = value; } }

		[Parameter(Mandatory = false), Alias("verInst")]
		public string VerifyServerInstance
		{
			get { return cmdBackup.VerifyServerInstance; }
			set { cmdBackup.VerifyServerInstance = value; }
		}

		[Alias("verlogin"),Parameter(Mandatory = false)]
		public string VerSvrLogin { get { return cmdBackup.m_PSBkupData.m_strMountServerLogin; } set { cmdBackup.m_PSBkupData.m_strMountServerLogin = value; } }

		[Alias("verpwd"),Parameter(Mandatory = false)]
		public string VerSvrPassword { get { return cmdBackup.m_PSBkupData.m_strMountServerPassword; } set { cmdBackup.m_PSBkupData.m_strMountServerPassword = value; } }

		/// <summary>
		/// Sets the backup's verify-on-destination flag and the restore's VerDestVolume together;
		/// CloneOnMirrorDestination writes the same restore field, so the later assignment decides
		/// the restore setting.
		/// </summary>
		[Parameter(Mandatory = false), Alias("verdest")]
		public SwitchParameter VerDestVolume
		{
			get { return cmdBackup.m_PSBkupData.bVerifyOnDestVols; }
			set { cmdBackup.m_PSBkupData.bVerifyOnDestVols = value; cmdRestore.VerDestVolume = value; }
		}

		/// <summary>
		/// Shares cmdRestore.VerifyOnDestVolumes with CloneMirrorDestVolumes, so whichever of the
		/// two is bound last determines the restore's volume list; only this one also reaches the
		/// backup.
		/// </summary>
		[Alias("vermirror"),Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
		public string[] VerifyOnDestVolumes
		{
			get { return cmdRestore.VerifyOnDestVolumes; }
			set { cmdRestore.VerifyOnDestVolumes = value; cmdBackup.VerifyOnDestVolumes = value; }
		}

		[Parameter(Mandatory = false), Alias("dbccopt")]
		public EnumDbccOption[] DBCCOption
		{
			get { return cmdBackup.DBCCOption; }
			set { cmdBackup.DBCCOption = value; }
		}


		[Alias("cloneonmir"),Parameter(Mandatory = false)]
		public SwitchParameter CloneOnMirrorDestination { get { return cmdRestore.VerDestVolume; } set { cmdRestore.VerDestVolume = value; } }

		[Alias("chgpath"),Parameter(Mandatory = false)]
		public SwitchParameter ChangeClonePath { get { return m_bChangeClonePath; } set { m_bChangeClonePath = value; } }
		[Parameter(Mandatory = false), Alias("resync")]
		public SwitchParameter Resynchronize { get { return m_bCloneResync; } set { m_bCloneResync = value; } }
		[Alias("ftc"),Parameter(Mandatory = false)]
		public SwitchParameter ForceTerminateConnection { get { return m_bTerminateConnection; } set { m_bTerminateConnection = value; } }
		[Alias("cl"),Parameter(Mandatory = false)]
		public SwitchParameter ClusterAware { get { return cmdBackup.ClusterAware; } set { cmdBackup.ClusterAware = value; } }

		[Alias("clonemir"),Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
		public string[] CloneMirrorDestVolumes { get { return cmdRestore.VerifyOnDestVolumes; } set { cmdRestore.VerifyOnDestVolumes = value; } }
		/// <summary>
		/// ProcessRecord forces cmdRestore.VerifyDisable to true before the mount, so the bound
		/// value is replaced for the restore phase.
		/// </summary>
		[Parameter(Mandatory = false), Alias("verDis")]
		public SwitchParameter VerifyDisable { get { return cmdRestore.VerifyDisable; } set { cmdRestore.VerifyDisable = value; } }
		[Alias("mp"),Parameter(Mandatory = false)]
		public SwitchParameter UseMountPoint
		{
			get { return cmdBackup.m_PSBkupData.m_bUseMountPoint; }
			set { cmdBackup.m_PSBkupData.m_bUseMountPoint = value; }
		}
		[Alias("mpdir"),Parameter(Mandatory = false)]
		public string MountPointDir
		{
			get { return cmdBackup.m_PSBkupData.m_strMountPointDir; }
			set { cmdBackup.m_PSBkupData.m_strMountPointDir = value; }
		}
		[Parameter(Mandatory = false), Alias("drvavail")]
		public SwitchParameter UseDriveAvailable
		{
			get { return cmdBackup.m_PSBkupData.m_bUseDrvAvail; }
			set { cmdBackup.m_PSBkupData.m_bUseDrvAvail = value; }
		}
		[Parameter(Mandatory = false), Alias("rtbkups")]
		public int RetainBackups
		{
			get { return cmdBackup.m_PSBkupData.m_nRetainBackups; }
			set { cmdBackup.m_PSBkupData.m_nRetainBackups = value; }
		}
		[Alias("rtdays"),Parameter(Mandatory = false)]
		public float RetainBackupDays
		{
			get { return cmdBackup.m_PSBkupData.m_nRetainDays; }
			set { cmdBackup.m_PSBkupData.m_nRetainDays = value; }
		}
		[Parameter(Mandatory = false), Alias("attdb")]
		public SwitchParameter AttachDB
		{
			get { return cmdBackup.m_PSBkupData.m_bAttachDatabase; }
			set { cmdBackup.m_PSBkupData.m_bAttachDatabase = value; }
		}
		[Alias("mir"),Parameter(Mandatory = false)]
		public SwitchParameter UpdateMirror
		{
			get { return cmdBackup.m_PSBkupData.m_bUpdateMirror; }
			set { cmdBackup.m_PSBkupData.m_bUpdateMirror = value; }
		}
		[Parameter(Mandatory = false), Alias("noutm")]
		public SwitchParameter NoRetainUTM { get { return cmdBackup.m_PSBkupData.m_bNoRetUTM; } set { cmdBackup.m_PSBkupData.m_bNoRetUTM = value; } }
		[Alias("mgmt"),Parameter(Mandatory = false)]
		public string ManagementGroup
		{
			get { return cmdBackup.m_PSBkupData.m_strManagementGroup; }
			set { cmdBackup.m_PSBkupData.m_strManagementGroup = value; }
		}
		[Parameter(Mandatory = false), Alias("lgbkonly")]
		public SwitchParameter LogBkupOnly
		{
			get { return cmdBackup.m_PSBkupData.m_bTransactionLogBackupOnly; }
			set { cmdBackup.m_PSBkupData.m_bTransactionLogBackupOnly = value; }
		}
		[Alias("bksif"),Parameter(Mandatory = false)]
		public SwitchParameter BkupSIF
		{
			get { return cmdBackup.m_PSBkupData.m_bSnapofSnapInfo; }
			set { cmdBackup.m_PSBkupData.m_bSnapofSnapInfo = value; }
		}
		[Alias("rtsifsnap"),Parameter(Mandatory = false)]
		public int RetainSnapofSnapInfo
		{
			get { return cmdBackup.m_PSBkupData.m_nRetainSnapofSnapInfo; }
			set { cmdBackup.m_PSBkupData.m_nRetainSnapofSnapInfo = value; }
		}
		[Parameter(Mandatory = false), Alias("rtsifsnapdays")]
		public float RetainSnapofSnapInfoDays
		{
			get { return cmdBackup.m_PSBkupData.m_fRetainDaysSnapofSnapInfo; }
			set { cmdBackup.m_PSBkupData.m_fRetainDaysSnapofSnapInfo = value; }
		}

		[Alias("truncLog"),Parameter(Mandatory = false)]
		public bool TruncateSqlLog { get { return cmdBackup.TruncateSqlLog; } set { cmdBackup.TruncateSqlLog = value; } }

		/// <summary>
		/// The setter sets m_bTruncateSqlLog_ver51 to true on every assignment, even for a false
		/// switch, and the getter reads cmdBackup.TruncateSqlLog rather than the field it writes.
		/// </summary>
		[Alias("trlog"),Parameter(Mandatory = false)]
		public SwitchParameter TruncateLogs
		{
			get { return cmdBackup.TruncateSqlLog; }
			set { cmdBackup.m_PSBkupData.m_bTruncateSqlLog_ver51 = true; cmdBackup.m_PSBkupData.m_bTruncateSqlLog = value; }

		}

		/// <summary>
		/// Pre-command settings are stored on the backup helper, while the post-command settings
		/// below are stored on the restore helper.
		/// </summary>
		[Parameter(Mandatory = false), Alias("precmd")]
		public SwitchParameter PreCommand { get { return cmdBackup.PreCommand; } set { cmdBackup.PreCommand = value; } }
		[Alias("precmdpath"),Parameter(Mandatory = false)]
		public string PreCommandPath { get { return cmdBackup.PreCommandPath; } set { cmdBackup.PreCommandPath = value; } }
		[Parameter(Mandatory = false), Alias("precmdargs")]
		public string PreCommandArguments { get { return cmdBackup.PreCommandArguments; } set { cmdBackup.PreCommandArguments = value; } }
		[Parameter(Mandatory = false), Alias("precmdhost")]
		public string PreCommandHost { get { return cmdBackup.PreCommandHost; } set { cmdBackup.PreCommandHost = value; } }
		[Alias("precmderrors"),Parameter(Mandatory = false)]
		public EnumHandleCmdError[] PreCommandErrors { get { return cmdBackup.PreCommandErrors; } set { cmdBackup.PreCommandErrors = value; } }
		[Alias("postcmd"),Parameter(Mandatory = false)]
		public SwitchParameter PostCommand { get { return cmdRestore.PostCommand; } set { cmdRestore.PostCommand = value; } }
		[Alias("postcmdpath"),Parameter(Mandatory = false)]
		public string PostCommandPath { get { return cmdRestore.PostCommandPath; } set { cmdRestore.PostCommandPath = value; } }
		[Alias("postcmdargs"),Parameter(Mandatory = false)]
		public string PostCommandArguments { get { return cmdRestore.PostCommandArguments; } set { cmdRestore.PostCommandArguments = value; } }
		[Alias("postcmdhost"),Parameter(Mandatory = false)]
		public string PostCommandHost { get { return cmdRestore.PostCommandHost; } set { cmdRestore.PostCommandHost = value; } }
		[Alias("postcmderrors"),Parameter(Mandatory = false)]
		public EnumHandleCmdError[] PostCommandErrors { get { return cmdRestore.PostCommandErrors; } set { cmdRestore.PostCommandErrors = value; } }
		[Parameter(Mandatory = false), Alias("dbccaf")]
		public SwitchParameter RunDBCCAfter { get { return cmdBackup.m_PSBkupData.m_bRunLiveDBCCAfter; } set { cmdBackup.m_PSBkupData.m_bRunLiveDBCCAfter = value; } }
		[Parameter(Mandatory = false), Alias("dbccbf")]
		public SwitchParameter RunDBCCBefore { get { return cmdBackup.m_PSBkupData.m_bRunLiveDBCCBefore; } set { cmdBackup.m_PSBkupData.m_bRunLiveDBCCBefore = value; } }
		[Parameter(Mandatory = false), Alias("gen")]
		public SwitchParameter GenericNaming { get { return cmdBackup.GenericNaming; } set { cmdBackup.GenericNaming = value; } }
		[Alias("arch"),Parameter(Mandatory = false)]
		public SwitchParameter ArchiveBackup {
			get { return cmdBackup.ArchiveBackup; }
			set { cmdBackup.ArchiveBackup = value; }
		}
		[Alias("verarch"),Parameter(Mandatory = false)]
		public SwitchParameter VerifyArchiveBackup {
			get { return cmdBackup.VerifyArchiveBackup; }
			set { cmdBackup.VerifyArchiveBackup = value; }
		}
		[Alias("archret"),Parameter(Mandatory = false)]
		public string ArchivedBackupRetention
		{
			get { return cmdBackup.ArchivedBackupRetention; }
			set
			{
				// Validation happens during parameter binding: an unrecognised retention name
				// throws a terminating error, so the value is never stored in cmdBackup.
				if (!SmRetentionTypeHelper.IsValidRemoteRetentionForBackup(value))
				{
					string strMessage = "Error: Invalid Input for Remote Retention Type. Valid Values: 'Daily' or 'Hourly' or 'Monthly' or 'Unlimited' or 'Weekly'" + @"\nPlease specify one of the valid values for Remote Retention types.";
					ThrowTerminatingError((new ErrorRecord(new Exception(strMessage), "Invalid value for Backup Management Group", ErrorCategory.InvalidArgument, this)));
					return;
				}
				cmdBackup.ArchivedBackupRetention = value;
			}
		}
		/// <summary>
		/// Entries line up by index with Database; BuildBackupList groups only adjacent equal
		/// names, so databases on the same instance should be listed next to each other.
		/// </summary>
		[Alias("Inst"),Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
		public string[] ServerInstance
		{
			get { return cmdRestore.ServerInstance; }
			set { cmdRestore.ServerInstance = value; }
		}
		[Alias("ag"),Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
		public string AvailabilityGroup { get { return (m_AGName); } set { m_AGName = value; } }
		/// <summary>
		/// This switch and the two after it are kept locally and reach the restore only as
		/// bSyncRep, bFailMode and bReadableSecondary in ProcessRecord.
		/// </summary>
		[Alias("syncCommit"),Parameter(Mandatory = false)]
			public SwitchParameter SychronousCommit { get { return m_bSyncCommit; } set { m_bSyncCommit = value; } }
		[Alias("flMd"),Parameter(Mandatory = false)]
			public SwitchParameter FailoverMode { get { return m_bFailMode; } set { m_bFailMode = value; } }
		[Alias("readsec"), Parameter(Mandatory = false)]
			public SwitchParameter ReadableSecondary { get { return m_bReadableSecondary; } set { m_bReadableSecondary = value; } }
		[Alias("translogs"),Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
		public int[] TransLogsToApply { get { return (cmdRestore.TransLogsToApply); } set { cmdRestore.TransLogsToApply = value; } }

		/// <summary>
		/// ProcessRecord separately sets cmdRestore.m_RestoreIn.bForceRestore to false before the
		/// mount.
		/// </summary>
		[Alias("force"),Parameter(Mandatory = false)]
		public bool ForceRestore
		{
			get { return (cmdRestore.ForceRestore); }
			set { cmdRestore.ForceRestore = value; }
		}
		/// <summary>
		/// ValidateCount allows at most one target instance; when none is given, ProcessRecord lets
		/// SmSqlPsParamHelper choose a default.
		/// </summary>
		[Alias("tgInst"),ValidateCount(0, 1), Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
		public string[] TargetServerInstance
		{
			get { return cmdRestore.TargetServerInstance; }
			set { cmdRestore.TargetServerInstance = value; }
		}

		[Alias("tgmpdir"),Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
		public string TargetServerMountPointDir
		{
			get { return (cmdRestore.m_PSRstrData.m_strMountDirOnNewSqlSrvInstance); }
			set { cmdRestore.m_PSRstrData.m_strMountDirOnNewSqlSrvInstance = value; }
		}

		[Alias("recoverDb"),Parameter(Mandatory = false)]
		public bool[] RecoverDatabase
		{
			get { return (cmdRestore.RecoverDatabase); }
			set { cmdRestore.RecoverDatabase = value; }
		}

		[Alias("standby"),Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
		public string StandbyPath
		{
			get { return (cmdRestore.StandbyPath); }
			set { cmdRestore.StandbyPath = value; }
		}
		
		
		[Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
		public SwitchParameter apicontext { get { return _apicontext; } set { _apicontext = value; } }

		[Alias("rstarchbkup"), Parameter(Mandatory = false)]
		public SwitchParameter RestoreArchivedBackup
		{
			get { return cmdRestore.RestoreArchivedBackup; }
			set { cmdRestore.RestoreArchivedBackup = value; }
		}

		[Alias("nosharelogs"), Parameter(Mandatory = false)]
		public SwitchParameter IgnoreRepLogs { get { return cmdRestore.IgnoreRepLogs; } set { cmdRestore.IgnoreRepLogs = value; } }
		#endregion

		#region FUNCTIONS
		/// <summary>
		/// Flattens the parallel ServerInstance and Database arrays into the form
		/// cmdBackup.Database takes: instance name, database count, then those databases, repeated
		/// per run. Example: instances [A, a, B] with databases [d1, d2, d3] give [A, 2, d1, d2, B,
		/// 1, d3], because the comparison ignores case and the first name of a run is kept.
		/// Non-adjacent repeats such as [A, B, A] produce three groups. An empty ServerInstance
		/// adds nothing.
		/// </summary>
		private void BuildBackupList(ref List<string> dbs)
		{
			for (int start = 0; start < ServerInstance.Length;)
			{
				int end = start, count;
				// Advances end while each name matches its predecessor, so end stops at the first
				// index of the next run or at the array length.
				for (++end; end < ServerInstance.Length; ++end)
					if (String.Compare(ServerInstance[end - 1], ServerInstance[end], true) != 0)
						break;
				count = end - start;

				dbs.Add(ServerInstance[start]);
				dbs.Add(count.ToString());
				for (int ind = start; ind < end; ++ind)
					dbs.Add(Database[ind]);

				start = end;
			}
		}

		/// <summary>
		/// Besides tracing, writes a status string to the pipeline and applies branding before any
		/// record is processed.
		/// </summary>
		protected override void BeginProcessing()
		{
			WriteVerbose("Starting clone-replica");
			WriteDebug("clone-replica::BeginProcessing");
			WriteObject("Initializing [clone-replica]");
			SMSQLPSAgent.SetBranding(this);
		}

		protected override void ProcessRecord()
		{
			try
			{
				WriteDebug("clone-replica::BeginProcessing-begin");
				// Both helpers receive this cmdlet and the apicontext flag before any of their
				// methods are called below.
				cmdBackup.cmd = this;
				cmdRestore.cmd = this;
                cmdBackup.apicontext = apicontext;
                cmdRestore.apicontext = apicontext;

				#region Do cmdBackup Processing
				WriteObject("Creating a cmdBackup: [processing]");
				// Local copies are needed because the helper calls take the arrays by ref; the
				// resolved values are written back to the properties afterwards.
				string[] serInstances = ServerInstance;
				string[] tagetServInstances = TargetServerInstance;

				// Opening the connection comes first because the group lookup below goes through
				// cmdRestore; on failure this method returns without writing its own error.
				if (!cmdRestore.CreateConnection())
					return;

				//Get SQL Database Details based on Availabilty Group Name
				if (m_AGName != null)
				{
					//to get list of dbs from AgName
					bool agbackup = false;
					cmdRestore.FillAGDbs(m_AGName, ref serInstances, agbackup);
					Database = cmdRestore.Database;
				}
				// Runs after the group lookup so that Database and serInstances already hold the
				// group's databases when the instances are resolved.
				SmSqlPsParamHelper.GetSetInputServerInstance(this, Database, ref serInstances);
				ServerInstance = serInstances;

				//For Clone, Targetserver parameter can be defaulted if not specified
				SmSqlPsParamHelper.GetSetInputTargetServerInstanceClone(this, ServerInstance, Database, ref tagetServInstances);

				cmdRestore.TargetServerInstance = tagetServInstances;

				// The list must be built after ServerInstance is written back, since
				// BuildBackupList reads the property rather than the local array.
				List<string> dbs = new List<string>();
				BuildBackupList(ref dbs);
				cmdBackup.Database = dbs.ToArray();

				// Marks the backup as a clone backup and forces a transaction log backup
				// regardless of the LogBkup parameter.
				cmdBackup.m_CloneBackup = true;
				cmdBackup.LogBkup = true;

				// If the backup fails, a terminating error is raised here and the restore phase
				// below is never configured or run.
				if (!cmdBackup.Process())
				{
					String strMessage1 = "Backup operation completed with errors.Please check the SnapManager Reports and EventLogs for more information";
					ThrowTerminatingError((new ErrorRecord(new Exception(strMessage1), "[clone-replica: Backup operation failed]", ErrorCategory.InvalidResult, this)));
					return;
				}
				//Get Backup Information for cmdBackup
				WriteObject("Creating a cmdBackup: [completed]");
				#endregion

				#region Do cmdRestore Processing
				// Configured only after the backup succeeds, with an empty backup name and index
				// 0, so the restore targets the most recent backup, which is the one just taken.
				cmdRestore.Backup = string.Empty; // from the recent backup -- this will be default for clone and replica operations
				cmdRestore.RestoreLastBackup = 0;
				cmdRestore.m_UseClientCfgRestoreSettingsForDefault = false;
                cmdRestore.m_PSRstrData.m_bMountAsNewDB = true;
                cmdRestore.m_PSRstrData.m_strAGs = m_AGName;
				// Together these flags ask for a recovered database mounted as new, keeping
				// replication state, with no extra log backup and no abort on log backup failure.
				cmdRestore.m_RestoreIn.bRecoverNoRestore = false;
				cmdRestore.m_RestoreIn.bKeepReplication = true; //By Default, we can preserve existing replication state
				cmdRestore.m_RestoreIn.bForceRestore = false; //Since clone/replica operations comes from a backup, forcerestore is not applicable. User is not expected this when chooosing this scenario
				cmdRestore.m_RestoreIn.bNoLogBackup = true;//We Took Tlogbkup, so don't ask user for backup. The selection from snapmanager might mislead that we will backup
				cmdRestore.m_RestoreIn.bLogBackFailAbort = false; //ignore tlog backup. it should have been sucessfull anyway
				cmdRestore.m_RestoreIn.bCloneReplica = true;
				cmdRestore.m_RestoreIn.bMountDB = true;
				// Empty because this command mounts from its own backup rather than acting as a
				// secondary of another server.
				cmdRestore.m_RestoreIn.wszPrimarySvr = "";//to be used only by secondaries
				// The cmdlet's own switches are copied in here, after the fixed defaults above, so
				// user choices for path change, resync, connection termination and group settings
				// apply to the mount.
				cmdRestore.m_RestoreIn.bChangeClonePath = m_bChangeClonePath;
				cmdRestore.m_RestoreIn.bCloneResync = m_bCloneResync;
				cmdRestore.m_RestoreIn.bTerminateConnection = m_bTerminateConnection;
				cmdRestore.m_RestoreIn.bQuickCutoff = m_bQuickCutoff;
				cmdRestore.m_RestoreIn.bSyncRep = m_bSyncCommit;
				cmdRestore.m_RestoreIn.bFailMode = m_bFailMode;
				cmdRestore.m_RestoreIn.bReadableSecondary = m_bReadableSecondary;
				cmdRestore.VerifyDisable = true;

				if (!cmdRestore.Process())
				{
					String strMessage1 = "Database Cloning operation completed with errors.Please check the SnapManager Reports and EventLogs for more information";                    
					ThrowTerminatingError((new ErrorRecord(new Exception(strMessage1), "[clone-replica: Restore operation failed]", ErrorCategory.InvalidResult, this)));
					return;
				}
				#endregion
			}
			catch (Exception ex)
			{
				SMSQLPSAgent.WriteObject(this, ex, _apicontext);
				WriteDebug("An Error occured while executing clone-replica.\nPlease check the SnapManager Reports/Windows EventLogs for more information.\nDetails: " + SMSQLErrorHandler.FormatEx(ex));
				ThrowTerminatingError((new ErrorRecord(new Exception("An Unexpected Error occured while executing clone-replica.\n Details: " + SMSQLErrorHandler.Format(ex)), "[clone-replica :: operation failed]", ErrorCategory.OpenError, this)));
				return;
			}
			finally
			{
				// Runs on every exit path, including the early return after a failed connection.
				WriteDebug("clone-replica::BeginProcessing-end");
			}
		}

		/// <summary>
		/// Any exception from the base EndProcessing is swallowed, so this stage never ends the
		/// pipeline with an error of its own.
		/// </summary>
		protected override void EndProcessing()
		{
			try
			{
				WriteDebug("clone-replica::EndProcessing-begin");
				base.EndProcessing();
			}
			catch (Exception ex)
			{
			}
			finally
			{
				WriteDebug("clone-replica::EndProcessing-end");
			}
		}

		//this would provide the backup that would have been used for restoring
		public string GetBackupEx()
		{
			string strBackup = string.Empty;
			try
			{
				WriteDebug("clone-replica::GetBackupEx-begin");

				//As restore always take the recent backup for restoring we simulate
				//Backup and use the same backuyp info to restore
				string strTemp1 = cmdBackup.m_BkupInfo.wszTimeStamp.ToLower();
				string strTemp2 = strTemp1;
				//Frame the Backup Name based on the Input type
				string strTemp3 = string.Empty;
				// Generic naming gives a fixed name, for example host SRV1 yields
				// sqlsnap__SRV1__Recent, with no timestamp or group suffix.
				if (cmdBackup.GenericNaming)
					strBackup = "sqlsnap__" + cmdBackup.m_PSBkupAgent.Host + "__Recent";
				else
				{
					// Otherwise the lower-cased timestamp is appended and a suffix is added only
					// for the Daily or Weekly group, compared without regard to case. For example,
					// host SRV1, timestamp T and group daily give sqlsnap__SRV1_t__Daily, while
					// any other group adds no suffix.
					strBackup = "sqlsnap__" + cmdBackup.m_PSBkupAgent.Host + "_" + strTemp2;
					if (cmdBackup.ManagementGroup.ToLower() == "daily".ToLower())
						strTemp3 = "__Daily";
					else if (cmdBackup.ManagementGroup.ToLower() == "weekly".ToLower())
						strTemp3 = "__Weekly";
					strBackup = strBackup + strTemp3;
				}
				return strBackup;
			}
			catch (Exception ex)
			{
				// Errors here are reported without ending the pipeline, and the caller receives
				// whatever strBackup held, which is empty if the failure came before it was
				// assigned.
				String strMessage1 = "An Error occured while determining the Backup to be used for clone-replica operation.\nDetails:" + SMSQLErrorHandler.FormatEx(ex);
				WriteError((new ErrorRecord(new Exception(strMessage1), "[clone-replica: Failed to determine cmdBackup for clone-replica]", ErrorCategory.InvalidResult, this)));
				return strBackup;
			}
			finally
			{
				WriteDebug("clone-replica::GetBackupEx-end");
			}
		}

		public bool bDisposed = false;
		/// <summary>
		/// The cache is flushed only on the first call. The finally block still nulls both helpers
		/// and sets bDisposed when the flush throws. After disposal the forwarding properties and
		/// ProcessRecord must not be used, since they dereference the helpers.
		/// </summary>
		public void Dispose()
		{
			try
			{
				if (!bDisposed)
				{
					SmSqlServiceFactory.FlushProviderCache();
				}
			}
			catch (Exception ex)
			{
			}
			finally
			{
				cmdRestore = null;
				cmdBackup = null;
				bDisposed = true;
			}
		}
		#endregion
	}
	#endregion
}
