/*
 * Checks the restore cmdlet's parameters and turns them into the restore request (m_RestoreIn) and
 * a list of per-database entries (m_RestoreDbs), reporting bad input through SmSqlErrorPs and
 * returning false. GetSetInputDataForFindBackupToRestore is the main path. It fills the server,
 * authentication and backup fields, builds m_RestoreDbs from -Database, and then applies recovery
 * mode, log counts, point-in-time, mark and new-name settings to those entries in that order. The
 * restore-to-alternate-path section works on shared state: InitializeNewRestorePath loads the
 * server configuration and builds the selected-database and new-path lists, which IsDatabaseExist,
 * ValidateNewRstPathParameters and ValidateRestoreConfig then index by the same position as
 * pDbs.pDb. GetSetInputDataRunCmd copies the pre- and post-command settings into the request.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Reflection;
using System.Configuration;
using System.ServiceModel;
using GaldaLor.SnapManager.SMSQLServices;
using System.IO;
using System.Linq;
using SMSQLClientCommon;
using System.Globalization;


namespace SMSQLPSSnapIn
{
    public partial class SMSQLPSRestore : Cmdlet, IDisposable
    {
        /// <summary>
        /// Reports a database that is missing from the chosen backup as an InvalidArgument error
        /// through the cmd object. It always returns false, so a caller can return its result
        /// directly to stop the input checks.
        /// </summary>
        private bool WriteErrorForDatabaseNotFoundInBackups(SMSQLPSRestoreData m_PSRstrData, SmSqlRestoreDatabase rstDb)
        {

            string errorMsg = string.Format("The database '{0}' from SQL server instance '{1}' was not found in the backup '{2}' to be restored.",
                rstDb.strDBName, rstDb.strSqlSrvInstance, GetBackupDescription());
            SmSqlErrorPs.WriteError(cmd, errorMsg, ErrorCategory.InvalidArgument,
                "Invalid Input for database or backup parameter.");
            return false;
        }

        /// <summary>
        /// Reports that reseeding was requested for a stream-based backup of the given database. It
        /// always returns false, so the caller can pass the result straight back up.
        /// </summary>
        private bool WriteErrorForReseedStreamBackups(SMSQLPSRestoreData m_PSRstrData, SmSqlRestoreDatabase rstDb)
        {

            string errorMsg = string.Format("The backup for database '{0}' from SQL server instance '{1}' is stream-based. Reseeding is not supported for stream-based backups.",
                rstDb.strDBName, rstDb.strSqlSrvInstance, GetBackupDescription());
            SmSqlErrorPs.WriteError(cmd, errorMsg, ErrorCategory.InvalidArgument,
                "Invalid Input for database or backup parameter.");
            return false;
        }

        /// <summary>
        /// Get Verification server.
        /// Use parameter option if exists;
        /// Otherwise use configured mount server;
        /// Otherwise use target instance (assumes it will be simple target database
        ///       instance name like 'Sqlserver1')
        /// Otherwise use backup server
        /// </summary>
        public void GetSetVerificationServer()
        {
            // A value given as a parameter is kept as it is. Only an empty value starts the
            // fallback chain below.
            if (string.IsNullOrEmpty(VerifyServerInstance))
            {
                try
                {
                    // This progress text goes to the pipeline output, not only to the debug or
                    // verbose streams.
                    WriteObject("Setup verification server value: [processing]");
                    WriteDebug("VerifyServerInstance input: Not specified");
                    WriteVerbose("VerifyServerInstance input: Not specified");
                    // The first fallback is the mount server stored in the client configuration.
                    VerifyServerInstance = SmSqlPsConfig.GetCfgString(SMSQLKeyStringsBase.CLIENT_KEY_MOUNT_SERVER);
                    WriteDebug("VerifyServerInstance from registry: " + VerifyServerInstance);
                    if (string.IsNullOrEmpty(VerifyServerInstance))
                    {
                        // If no mount server is configured, the first target instance is used. If
                        // that is also empty, the local machine name is used. The docs above
                        // mention the backup server, but this branch never uses Server.
                        if (!string.IsNullOrEmpty(TargetServerInstance[0]))
                        {
                            VerifyServerInstance = TargetServerInstance[0];
                        }
                        else
                        {
                            VerifyServerInstance = Environment.MachineName;
                        }
                        WriteDebug("VerifyServerInstance = Backup Server: " + VerifyServerInstance);
                    }
                }
                catch (Exception e)
                {
                    // Any exception thrown while reading the configuration or the target instance
                    // array lands here, and Server is used instead.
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
        /// Validate incompatible parameters request restore latest or specified named backup
        /// </summary>
        private bool ValidateRequestedBackupName()
        {
            // check incompatible parameter request
            if (RestoreLastBackup >= 0 && !String.IsNullOrEmpty(Backup))
            {
                // RestoreLastBackup counts as requested when it is zero or more. When both
                // parameters are given, the named backup wins. For example, -Backup "X" with
                // -RestoreLastBackup 0 produces this warning and resets the value to -1.
                string warningMessage = string.Format("\nIncompatible parameters requested. \n  Requested to restore a specific named backup (-Backup): {0}\n  "
                        + "and the most recent backup parameter (-RestoreLastBackup) ({1}), \n  only one should be requested at a time,\n  "
                        + "Ignoring parameter to restore most recent backup.\n", Backup, RestoreLastBackup);
                this.cmd.WriteWarning(warningMessage);
                // Setting the value to -1 ensures that later code sees only the named backup. It
                // also lets the missing-parameter check below pass, because Backup is non-empty.
                RestoreLastBackup = -1; // override the value and ignore request
            }

            // This is reached only when neither source was given: RestoreLastBackup is negative
            // and Backup is empty.
            if (RestoreLastBackup < 0 && String.IsNullOrEmpty(Backup)) // missed
            {
                string errorMsg = "Missing mandatory parameter detected\n  To restore a backup you must specify a named backup (with the -Backup parameter)\n"
                        + "  or request the most recent backup parameter (with the -RestoreLastBackup parameter)\n";
                SmSqlErrorPs.WriteError(this.cmd, errorMsg, ErrorCategory.InvalidArgument,
                    "Missing parameter detected for backup name to restore from.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Report databases requested to be recovered in standby restore mode
        /// </summary>
        private bool CheckNoRecoverySpecifiedInStandbyMode()
        {
            // check incompatible parameter request
            if (!String.IsNullOrEmpty(this.StandbyPath))
            {
                //  -standbypath requires -recoverdatabase $false
                for (int i = 0; i < m_RestoreDbs.Count; i++)
                {
                    // The check stops at the first database set to recover and reports only that
                    // one. It runs after GetSetInputDataForRecoverDatabaseMode has given every
                    // entry its bRecoverDb value.
                    if (m_RestoreDbs[i].bRecoverDb == true)
                    {
                        string errorMsg = string.Format("-StandbyPath restore mode conflicts with -RecoverDatabase parameter for database: {0}"
                            + "\nFor standby mode restore please request -RecoverDatabase $false for all databases (default is $true).", m_RestoreDbs[i].strDBName);
                        string errorId = "Illegal parameter request to recover database and leave in standby read-only mode";
                        SmSqlErrorPs.WriteError(this.cmd, errorMsg, ErrorCategory.InvalidArgument,
                            errorId);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Setup PSRstrData, SmSqlRestoreDbIn for input to restore command
        /// </summary>
        /// <param name="m_PSRstrData"></param>
        /// <param name="m_RestoreIn"></param>
        /// <param name="m_RstrAgent"></param>
        private bool GetSetInputDataForRecoverDatabaseMode(ref SMSQLPSRestoreData m_PSRstrData, ref SmSqlRestoreDbIn m_RestoreIn, ref SMSQLPSAgent m_RstrAgent)
        {
            // One value or none is treated as a single setting for every database. Two or more
            // values are matched to the databases by position.
            if (null == RecoverDatabase || RecoverDatabase.Length <= 1)
            {             // default to true unless specifically set
                // With no -RecoverDatabase value, databases are recovered unless -StandbyPath is
                // set, in which case they are left unrecovered. A single explicit value overrides
                // both defaults.
                bool recoverValue = true; 
                // standby restore mode defaults to de-activated (meaning not recovering database)
                if (!String.IsNullOrEmpty(this.StandbyPath))
                {
                    recoverValue = false;
                }
                if (null != RecoverDatabase && RecoverDatabase.Length > 0)
                {
                    recoverValue = RecoverDatabase[0];
                }
                // The chosen value is written to every entry in m_RestoreDbs, so this must run
                // after that list has been built from -Database.
                for (int i = 0; i < m_RestoreDbs.Count; i++)
                {
                    m_RestoreDbs[i].bRecoverDb = recoverValue;
                }
                this.cmd.WriteVerbose(string.Format("All databases defaulted to recoverDatabase = {0}", recoverValue));
            }
            else
            {
                // Inside this branch Length is always above one, so each database takes its own
                // value. For example, {true,false} with two databases gives db0 true and db1
                // false.
                bool multiSet = RecoverDatabase.Length > 1;
                if (multiSet)
                {
                    // This compares the number of values with the number of databases through the
                    // helper before the loop indexes RecoverDatabase by each database's position.
                    SmSqlPsParamHelper.CheckCounts(this.cmd, RecoverDatabase.Length, "–RecoverDatabase (recover database true or leave in state for further restores false)",
                        m_RestoreDbs.Count, "-Database (specified database(s) to restore)");
                }
                for (int i = 0; i < m_RestoreDbs.Count; i++)
                {
                    m_RestoreDbs[i].bRecoverDb = multiSet ? RecoverDatabase[i] : RecoverDatabase[0];
                }
            }
            // The standby conflict check runs last so that it sees the final per-database recovery
            // flags.
            return CheckNoRecoverySpecifiedInStandbyMode();
        }

        /// <summary>
        /// Builds the restore request in a fixed order: server and authentication fields, the
        /// backup name check, the database list, then per-database options. The first failing check
        /// returns false and skips everything after it.
        /// </summary>
        private bool GetSetInputDataForFindBackupToRestore(ref SMSQLPSRestoreData m_PSRstrData, ref SmSqlRestoreDbIn m_RestoreIn, ref SMSQLPSAgent m_RstrAgent)
        {
            // A value of -1 here marks the request as a find-backup call. It is overwritten below
            // with the first -TransLogsToApply value if that parameter is given.
            m_RestoreIn.wszTimeStamp = m_strTime;
            m_RestoreIn.nLogBkCount = -1;   // FInd backup flag
            m_RestoreIn.wszOldHost = Server;
            EnumFetchLogbackups enLogBackFetchOption;
            // When enabled, the client's configured restore options fill the request first. The
            // ForceRestore parameter is assigned right after, so the parameter always wins for
            // that one option.
            if (m_UseClientCfgRestoreSettingsForDefault)
            {
                SMConfigBase.GetRestoreOptions(out m_RestoreIn.bRecoverNoRestore, out m_RestoreIn.bKeepReplication, out m_RestoreIn.bForceRestore,
                            out m_RestoreIn.bNoLogBackup, out m_RestoreIn.bLogBackFailAbort, out enLogBackFetchOption, out m_RestoreIn.nBackupToShareType);
            }
            m_RestoreIn.bForceRestore = this.ForceRestore;
            if (m_PSRstrData.m_bRstrArcv)
            {
                m_RestoreIn.bArchiveOnly = true;
            }
            // setup parameter defaults for SQL server or target host parameters
            String[] sqlInstanceParameters = this.ServerInstance;
            // The helpers may fill in defaults for the server and target instance arrays. The
            // results are written back to the properties because every later step indexes those
            // arrays.
            String[] targetInstanceParameters = this.TargetServerInstance;
            SmSqlPsParamHelper.GetSetInputServerInstance(this.cmd, this.Database, ref sqlInstanceParameters);
            this.ServerInstance = sqlInstanceParameters;
            SmSqlPsParamHelper.GetSetInputTargetServerInstance(this.cmd, this.ServerInstance, this.Database, ref targetInstanceParameters);
            this.TargetServerInstance = targetInstanceParameters;
            // The instance counts as named when any ServerInstance value differs from Server,
            // ignoring case. The loop stops at the first difference.
            m_PSRstrData.m_bNamedInst = false;
            foreach (String instanceParam in ServerInstance)
            {
                if (instanceParam.ToLower() != Server.ToLower())
                {
                    m_PSRstrData.m_bNamedInst = true;
                    break;
                }
            }
            // The new and old servers are filled from the first instance entries only if the
            // request does not already have them.
            if (string.IsNullOrEmpty(m_RestoreIn.wszNewServer))
            {
                m_RestoreIn.wszNewServer = TargetServerInstance[0];    // restore to this host
            }
            if (string.IsNullOrEmpty(m_RestoreIn.wszOldSvr))
            {
                m_RestoreIn.wszOldSvr = ServerInstance[0];
            }
            // fetch up the board
            m_RestoreIn.bUseDrvAvail = false;
            // An empty mount directory is stored as null rather than an empty string.
            if (!string.IsNullOrEmpty(this.m_PSRstrData.m_strMountDirOnNewSqlSrvInstance))
            {
                m_RestoreIn.wszMountDir = this.m_PSRstrData.m_strMountDirOnNewSqlSrvInstance;
            }
            else
            {
                 m_RestoreIn.wszMountDir = null;
            }
            // Windows authentication with an empty login and password is the default. It is
            // replaced only when UserName is given, and then the password is taken as supplied.
            m_RestoreIn.bMountNTAuth = true;        // ntauth default
            m_RestoreIn.wszMountLogin = "";        // ntauth no login/password
            m_RestoreIn.wszMountPasswd = "";

            if (!String.IsNullOrEmpty(UserName))
            {             // but not if login specified
                m_RestoreIn.bMountNTAuth = false;
                m_RestoreIn.wszMountLogin = UserName;
                m_RestoreIn.wszMountPasswd = Password;
            }

            // User may leave off both bits of user info which is fine so only
            // check the user info for missing request of a backup set

            if (!ValidateRequestedBackupName())
            {
                return false;
            }

            // Each database takes the source and target instance at its own position. After the
            // helper calls, ServerInstance and TargetServerInstance must therefore have at least
            // as many entries as Database.
            if (null != Database && Database.Length > 0)
            {
                // The duplicate check uses the database names together with their instances,
                // before the entries are created.
                SmSqlPsParamHelper.CheckDuplicates(this.cmd, Database, ServerInstance, "-Database (selected database names to restore)");
                for (int i = 0; i < Database.Length; i++)
                {
                    SmSqlRestoreDatabase newDb = new SmSqlRestoreDatabase();
                    newDb.strDBName = Database[i];
                    newDb.strSqlSrvInstance = ServerInstance[i];
                    newDb.strNewSqlSrvInstance = TargetServerInstance[i];
                    m_RestoreDbs.Add(newDb);
                }
            }

            // recover or defer recovery
            if (!GetSetInputDataForRecoverDatabaseMode(ref m_PSRstrData, ref m_RestoreIn, ref m_RstrAgent))
            {
                // A recovery-mode conflict, such as standby mode combined with recovery, stops the
                // setup here.
                return false;
            }

            // get number of transaction logs to apply parameter (default = all in invoked mode (not interactive))
            if ((null != this.TransLogsToApply) && (this.TransLogsToApply.Length > 0))
            {
                // As with recovery, a single value applies to every database, and several values
                // must match the database count.
                bool multiSet = this.TransLogsToApply.Length > 1;
                if (multiSet)
                {
                    SmSqlPsParamHelper.CheckCounts(this.cmd, TransLogsToApply.Length, "–TransLogsToApply (transaction log files to replay)",
                        m_RestoreDbs.Count, "-Database (selected databases to restore)");
                }
                // Counts the databases that asked for zero log backups. If every database asked
                // for zero, the whole request is marked as fetching no logs. For example, {0,0}
                // for two databases gives 2 == 2, while {0,3} gives 1.
                int overallLogbackupsignalValue = 0;    // indicates if requesting no log backups for all databases
                for (int i = 0; i < m_RestoreDbs.Count; i++)
                {
                    // The request-level log count is taken from the first entry and is set before
                    // that entry is checked for being negative.
                    if (i == 0)
                    { // used for find backup call
                        m_RestoreIn.nLogBkCount = this.TransLogsToApply[i];
                    }
                    int logback = multiSet ? TransLogsToApply[i] : TransLogsToApply[0];
                    m_RestoreDbs[i].nLogBkCount = logback; // individual restore database value
                    // Any negative count fails the whole setup. Entries before it have already
                    // received their values.
                    if (logback < 0)
                    {
                        string errMsg = "Invalid Input -TransLogsToApply paramterer.Please specify non-negative numbers for -TransLogsToApply values.";
                        string exceptionInfo = "Invalid Input for -TransLogsToApply Parameter.";
                        SmSqlErrorPs.WriteError(cmd, errMsg, ErrorCategory.InvalidArgument, exceptionInfo);
                        return false;
                    }

                    if (logback == 0)
                    {
                        overallLogbackupsignalValue++;
                    }
                }
                // With an empty database list both numbers are zero, so the no-logs mark is also
                // set in that case.
                if (overallLogbackupsignalValue == m_RestoreDbs.Count)
                {
                    // we did a No-Log-Backup restore request, note so final message is accurate
                    m_PSRstrData.m_eFetchLogBackups = EnumFetchLogbackups.FETCH_NO_LOGS;
                }
            }

            #region Point in Time

            // default value for most recent
            if ((null != this.PointInTime) && (this.PointInTime.Length > 0))
            {
                // Point-in-time and mark restores exclude each other. The same check is repeated
                // in the mark section, so whichever section runs first rejects the combination.
                if (null != this.MarkName && this.MarkName.Length > 0)
                {
                    string errMsg = "Cannot use -Mark and -PointInTime in the same restore command. Please execute either RestoreToMark or PointInTime restore.";
                    string exceptionInfo = "Cannot use -Mark and -PointInTime in the same restore command.";
                    SmSqlErrorPs.WriteError(cmd, errMsg, ErrorCategory.InvalidArgument, exceptionInfo);
                    return false;
                }
                this.m_RestoreIn.bPointInTime = true;
                bool multiSet = this.PointInTime.Length > 1;
                if (multiSet)
                {
                    SmSqlPsParamHelper.CheckCounts(this.cmd, this.PointInTime.Length, "-PointInTime (point-in-time)",
                        m_RestoreDbs.Count, "-Database (selected databases to restore)");
                }
                for (int i = 0; i < m_RestoreDbs.Count; i++)
                {
                    if (i == 0)
                    { // used for find backup call
                        // The first database's point in time also becomes the value used for the
                        // find-backup call.
                        this.wszPointInTime = this.PointInTime[i];
                    }
                    string pointInTimeIn = multiSet ? PointInTime[i] : PointInTime[0];
                    m_RestoreDbs[i].strPointInTime = pointInTimeIn; // individual restore database value
                }
            }

            #endregion

            #region Mark
            if (null != this.MarkName && this.MarkName.Length > 0)
            {
                if (null != this.PointInTime && this.PointInTime.Length > 0)
                {
                    string errMsg = "Cannot use -Mark and -PointInTime in the same restore command. Please execute either RestoreToMark or PointInTime restore.";
                    string exceptionInfo = "Cannot use -Mark and -PointInTime in the same restore command.";
                    SmSqlErrorPs.WriteError(cmd, errMsg, ErrorCategory.InvalidArgument, exceptionInfo);
                    return false;
                }
                // Turning on restore-to-mark for the request happens before the per-database mark
                // names are assigned.
                this.m_RestoreIn.bUseRestoreToMark = true;
                bool multiSet = this.MarkName.Length > 1;
                if (multiSet)
                {
                    SmSqlPsParamHelper.CheckCounts(this.cmd, this.MarkName.Length, "-Mark (restore-to-mark)",
                        m_RestoreDbs.Count, "-Database (selected databases to restore)");
                }
                for (int i = 0; i < m_RestoreDbs.Count; i++)
                {
                    m_RestoreDbs[i].strMarkName = multiSet ? MarkName[i] : MarkName[0];
                }
                // A mark time is optional. When given, each value must match the exact SQL-style
                // format or the setup fails.
                if (null != this.MarkTime)
                {
                    multiSet = this.MarkTime.Length > 1;
                    if (multiSet)
                    {
                        SmSqlPsParamHelper.CheckCounts(this.cmd, this.MarkTime.Length, "-MarkTime (restore-to-mark time)",
                            m_RestoreDbs.Count, "-Database (selected databases to restore)");
                    }
                    for (int i = 0; i < m_RestoreDbs.Count; i++)
                    {
                        string markTime = multiSet ? MarkTime[i] : MarkTime[0];
                        try
                        {
                            // The parse only checks the format. The string itself, for example
                            // "2020-01-31 13:45:00.123", is what gets stored on the database
                            // entry.
                            DateTime.ParseExact(markTime, "yyyy-MM-dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
                        }
                        catch (Exception E)
                        {
                            string errMsg = "-MarkTime input parameter format is not valid." + "Please enter it as in SQL date/time format 'yyyy-MM-dd HH:mm:ss.fff'";
                            string exceptionInfo = "-MarkTime input parameter format is not valid.";
                            SmSqlErrorPs.WriteError(cmd, errMsg, ErrorCategory.InvalidArgument, exceptionInfo);

                            return false;
                        }
                        m_RestoreDbs[i].strMarkTime = markTime; // individual restore database value
                    }
                }

            }
            #endregion
            // Every database first keeps its own name as its target name. The block below replaces
            // these names only when new names were requested.
            for (int i = 0; i < m_RestoreDbs.Count; i++)
            {
                m_RestoreDbs[i].strNewDbName = m_RestoreDbs[i].strDBName;
            }

            // set up new target database names for databases when
            // request restore to a new/different name
            if (null != m_PSRstrData.m_strNewDbName && m_PSRstrData.m_strNewDbName.Length > 0)
            {
                // need same number of target database names as databases
                SmSqlPsParamHelper.CheckCounts(this.cmd, Database.Length, "-Database (selected original database names to restore)",
                    TargetDatabase.Length, "-TargetDatabase (target database names)");
                // verify names differ like restore to new instance same name ok but restore to new name
                // same instance is not meaningful
                SmSqlPsParamHelper.CheckDuplicates(this.cmd,
                    TargetDatabase,
                    TargetServerInstance,
                    "-TargetDatabase (target database names)");
                for (int i = 0; i < TargetDatabase.Length; i++)
                {
                    // Target names beyond the number of database entries are skipped, so the list
                    // cannot be overrun.
                    if (i < m_RestoreDbs.Count)
                    {
                        m_RestoreDbs[i].strNewDbName = TargetDatabase[i];   // set new target name
                    }
                }
            }

            try
            {
                // Reads whether the restore tree expands on demand, defaulting to true. Any
                // exception leaves the field's current value unchanged.
                m_bEnableOnDemandExpand = SMSQLClientReg.GetBool(SMSQLKeyStringsBase.CLIENT_KEY_ONDEMAND_RESTORETREE, true);
            }
            catch
            {
            }
            return true;
        }     

        #region Restore to alternate path

        /// <summary>
        /// Checks the alternate-path configuration. A failed check is turned into an exception so
        /// that one catch both prints the message and raises a terminating error, which stops the
        /// cmdlet.
        /// </summary>
        public bool RunNewRestorePaths()
        {
            try
            {
                if (!ValidateRestoreConfig())
                {
                    throw new Exception("Restore to alternate path configuration validation failed");
                }
            }
            catch (Exception E)
            {
                WriteObject(E.Message);
                ThrowTerminatingError(new ErrorRecord(E, "[Failed to set restore to alternate parameters]", ErrorCategory.InvalidResult, cmd));               
                return false;
            }
            return true;
        }

        // to initialize New Restore path 
        private bool InitializeNewRestorePath()
        {
            // pDbs holds the database details from the backup. Without it, the selected-database
            // and new-path lists cannot be built.
            if (null == pDbs)
            {
                cmd.WriteObject("Database details are not available.\n Pleas re-run cmdlet.");
                return false;
            }

            cmd.WriteObject("Loading server configuration details to validated against new restore database paths. Please wait....");
            // Loads the server's databases, the configuration used to check new paths, and
            // m_pMDBInfo. The steps below use the first two.
            if (!SMSQLRestoreConfigHelper.LoadSmSqlConfig(ref m_RstrAgent, out m_pDBs, out m_pConfigVldList, out m_pMDBInfo))
            {
                cmd.WriteObject("Failed to load configuration. Please re-run cmdlet.");
                return false;
            }

            cmd.WriteObject("Server Configuration loaded successfully");
            cmd.WriteObject("Initializing new restore paths and selected databases.");
            // The new-path list and the selected-database list are both built from pDbs, so their
            // positions match pDbs.pDb. Later validation relies on that match.
            SMSQLRestoreConfigHelper.InitializeNewRestorePathList(ref pDbs, ref m_pNewRestorePaths);
            SMSQLRestoreConfigHelper.InitializeNewDBList(ref pDbs, ref m_pSelectedDbs);
            SMSQLRestoreConfigHelper.BuildConfiguration(ref m_pConfigVldList, ref m_pDBs,ref m_nLastShareTwoId, ref m_pSelectedDbs, -1);
            // pbSelected starts with one false flag per backed-up database. IsDatabaseExist sets a
            // flag for each database that the user names.
            pbSelected = new List<bool>(new bool[pDbs.cDBs]);
            return true;
        }

        /// <summary>
        /// Finds the name in pDbs ignoring case. On a match it returns the index and marks that
        /// database as selected. It throws if InitializeNewRestorePath has not created pbSelected.
        /// </summary>
        private bool IsDatabaseExist(String dbName, ref int dbIndex)
        {
            bool valueExist = false;
            for (int i = 0; i < pDbs.cDBs; i++)
            {
                if (dbName.Equals(pDbs.pDb[i].wszDbName, StringComparison.OrdinalIgnoreCase))
                {
                    valueExist = true;
                    if (null != this.pbSelected)
                    {
                        dbIndex = i;
                        pbSelected[i] = true;
                    }
                    else
                    {
                        throw new Exception("Loading of database details failed. This lead to failure of selected database list initialization for restore.");
                    }
                    break;
                }
            }
            return valueExist;
        }

        /// <summary>
        /// Reads -SnapVaultSecondary as a count followed by "filer:volume" entries. Each entry adds
        /// its filer and volume at the same position in the two lists.
        /// </summary>
        public Boolean GetRemoteVolumeFilerList(ref List<String> pVolList, ref List<String> pFilerList)
        {
            try
            {
                if ((null != SnapVaultSecondary) && (SnapVaultSecondary.Length != 0))
                {
                    String sNumVols = SnapVaultSecondary[0];
                    // The count is parsed only to make sure it is a number. The check that it
                    // matches the number of entries is made in ValidateRemoteVolumesParam.
                    Int32.Parse(sNumVols);
                    for (int iter = 1; iter < SnapVaultSecondary.Length; ++iter)
                    {
                        String splitString = SnapVaultSecondary[iter];
                        // An entry must split into exactly two parts on ':'. Any extra colon, as
                        // in "f1:v1:x", makes the input invalid.
                        string[] volAndFiler = splitString.Split(':');
                        if (volAndFiler.Length == 2)
                        {
                            pFilerList.Add(volAndFiler[0]);
                            pVolList.Add(volAndFiler[1]);
                        }
                        else
                        {
                            throw new Exception("Please provide snapvault secondary input in this format: <Filer_Name>:<Volume_Name>");
                        }
                    }
                }
            }
            catch (Exception E)
            {
                cmd.WriteObject(E.Message);
                // On any failure both lists are emptied, including entries that were in them
                // before the call. Callers never get a partial list.
                pVolList.Clear();
                pFilerList.Clear();
                return false;
            }
            return true;
        }

        public Boolean ValidateRemoteVolumesParam()
        {
            try
            {
                if ((null != SnapVaultSecondary) && (SnapVaultSecondary.Length != 0))
                {
                    String sNumVols = SnapVaultSecondary[0];
                    int numVols = Int32.Parse(sNumVols);
                    // The leading count must equal the number of entries after it. For example,
                    // {"2","f1:v1","f2:v2"} passes, while {"3","f1:v1","f2:v2"} fails.
                    if (numVols != SnapVaultSecondary.Length - 1)   // verify count is correct
                    {
                        throw new Exception("Incorrect user input for snapvault secondary volumes");
                    }
                    for (int iter = 1; iter < SnapVaultSecondary.Length; ++iter)
                    {
                        String splitString = SnapVaultSecondary[iter];
                        string[] volAndFiler = splitString.Split(':');
                        if (volAndFiler.Length != 2)
                        {
                            throw new Exception("Please specify the correct snapVault secondary volume required for the restore using <storage system:volume name> format");
                        }
                    }
                }
            }
            catch (Exception E)
            {
                cmd.WriteObject("Validation failed for snapvault secondary volumes user input.");
                cmd.WriteObject(E.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads -TargetLocation as one group per database: the database name, its file count, then
        /// pairs of logical file name and new path. It checks each group against the backup's file
        /// layout and records the new paths.
        /// </summary>
        public Boolean ValidateNewRstPathParameters()
        {
            try
            {
                System.Collections.Generic.List<String> pLuns = new System.Collections.Generic.List<String>();
                String guids = String.Empty;
                int numDbsRenamed = 0;
                int targetLocationCounter = 0;
                // The outer loop only counts passes. Each pass reads the next group from
                // TargetLocation through targetLocationCounter, not by looking up Database[j].
                for (int j = 0; j < Database.Length; j++)
                {
                    if (targetLocationCounter > TargetLocation.Length - 1)
                    {
                        String errMsg = "Target location parameters are incorrect order or not in proper sequence.Please provide input in this format: <DatabaseName>, <Number_of_database_files>, <LogicalFileName_1>,<New_file_path_and_name_1>...<LogicalFileName_n>,<New_file_path_and_name_n>.Restore and \"Restore to other location\" operations cannot performed in same job. Run each operation separately.";
                        throw new Exception(errMsg);
                    }
                    String targetDB = TargetLocation[targetLocationCounter++];
                    int dbIndex = 0;
                    // When a name is not found, the counter moves back so that the next pass reads
                    // the same entry again. If the name never matches, numDbsRenamed ends up short
                    // and the final count check fails.
                    if (!IsDatabaseExist(targetDB, ref dbIndex))
                    {
                        --targetLocationCounter;
                        continue;
                    }

                    // validate the database user input
                    int fileCount = Int32.Parse(TargetLocation[targetLocationCounter++]);
                    // The expected count is all data files in all filegroups plus the log files.
                    // The user's count must equal it exactly.
                    int dbFilesCount = 0;
                    for (int fgIter = 0; fgIter < pDbs.pDb[dbIndex].cFGs; fgIter++)
                    {
                        dbFilesCount += (int)pDbs.pDb[dbIndex].pFileGroup[fgIter].cDbFiles;
                    }
                    dbFilesCount += (int)pDbs.pDb[dbIndex].cLogFiles;
                    if (fileCount != dbFilesCount)
                    {
                        String errMsg = String.Format("User input for database {0} target location files are not equal actual files", pDbs.pDb[dbIndex].wszDbName);
                        throw new Exception(errMsg);
                    }
                    
                    numDbsRenamed++;
                    // For example, a database with one data file and one log file gives fileCount
                    // 2, which doubles to 4 entries: name1, path1, name2, path2.
                    fileCount *= 2; // the input will be <FileName_n><NewName_n> in sequence.

                    for (int fNameCtr = 0; fNameCtr < fileCount; fNameCtr++)
                    {
                        String logFileName = TargetLocation[targetLocationCounter + fNameCtr];
                        // The counter moves twice per pair, once here and once at the loop step,
                        // so each pass handles one name/path pair.
                        fNameCtr++;
                        String newFilePathName = TargetLocation[targetLocationCounter + fNameCtr];

                        SmSqlDatabase pTmpDbRstData = m_pSelectedDbs[dbIndex];
                        SmSqlNewRestorePath pTmpNewPath = m_pNewRestorePaths[dbIndex];

                        // Sets the new path for the logical file in the selected-database and
                        // new-path entries at this database's index. It returns false if the
                        // logical name is not in the database, and the restore LUNs or shares are
                        // collected into guids.
                        bool isLogicalFileNameExist = SMSQLRestoreConfigHelper.SetDBNewFilePath(ref m_pConfigVldList, ref pTmpDbRstData, logFileName, newFilePathName,
                            ref pTmpNewPath, ref pLuns, ref guids);
                        if (!isLogicalFileNameExist)
                        {
                            throw new Exception(String.Format("User input of logical file name [{0}] doesn't exist in database {1}", logFileName, targetDB));
                        }

                    }
                    // Skips past the pairs just read. In the example above the counter moves from
                    // 2 to 6, where the next group must start.
                    targetLocationCounter += fileCount;
                }

                cmd.WriteObject("Destination LUNs/Shares selected for restore to alternate path: " + guids);

                // verify all databases selected have a target location passed
                if (numDbsRenamed != Database.Length)
                {
                    throw new Exception("Databases target location details are not equal to databases selected for restore");
                }
            }
            catch (Exception E)
            {
                // All errors in this method, including a failed number parse or an index past the
                // end of TargetLocation, are printed and turned into a false result.
                cmd.WriteObject(E.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs in two passes over the selected databases. The first pass rejects any new file
        /// placed in the same directory as its backed-up file and sets each database's location
        /// type. The second pass checks every new path against the loaded server configuration.
        /// </summary>
        private bool ValidateRestoreConfig()
        {
            
            for (int i = 0; i < pDbs.cDBs; i++)
            {
                if (!pbSelected[i])
                {
                    continue;
                }

                SmSqlDatabase pBkDb = pDbs.pDb[i];
                // The backup copy and the selected copy are read at the same filegroup and file
                // positions. This relies on both lists having been built from pDbs in
                // InitializeNewRestorePath.
                SmSqlDatabase pTmpDbRstData = m_pSelectedDbs[i];

                // check backup directory is not same to target directory
                for (int j = 0; j < pBkDb.cFGs; j++)
                {
                    for (int k = 0; k < pBkDb.pFileGroup[j].cDbFiles; k++)
                    {
                        string pBackupDirPath = Path.GetDirectoryName(pBkDb.pFileGroup[j].pDbFile[k].wszFilePath);
                        string pNewRestorePath = Path.GetDirectoryName(pTmpDbRstData.pFileGroup[j].pDbFile[k].wszFilePath);

                        // A new path with no directory part, such as a root path, is rejected
                        // together with a path in the same directory. The directory comparison
                        // ignores case.
                        if (null == pNewRestorePath || pBackupDirPath.Equals(pNewRestorePath, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new Exception("Source database directory path should not same as destination restored database path");
                        }
                    }
                }

                for (int k = 0; k < pBkDb.cLogFiles; k++)
                {
                    string pBackupLogPath = Path.GetDirectoryName(pBkDb.pLogFile[k].wszFilePath);
                    string pNewLogRestorePath = Path.GetDirectoryName(pTmpDbRstData.pLogFile[k].wszFilePath);

                    if (null == pNewLogRestorePath || pBackupLogPath.Equals(pNewLogRestorePath, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new Exception("Source database log directory path should not same as destination restored database log path");
                    }
                }

                // set database restore target locations to same, new global, or global-per file
                SMSQLRestoreConfigHelper.SetDbFilesLocationType(ref pTmpDbRstData);
            }

            for (int i = 0; i < pDbs.cDBs; i++)
            {
                if (!pbSelected[i])
                {
                    continue;
                }

                SmSqlDatabase pDB = pDbs.pDb[i];  // one selected db
                SmSqlDatabase pDBNew = m_pSelectedDbs[i];  // one selected db

                // When all files share one disk, only the first data file's path is checked, with
                // the same-disk flag set to true.
                if (pDBNew.bSameDisk_AllFiles)  // same disk for all files in db(s)
                {
                    if (!SMSQLRestoreConfigHelper.IsNewRestorePathGood(ref m_pConfigVldList, ref m_pDBs,
                        ref pDBNew, ref m_nLastShareTwoId, ref m_nShareDisks, ref pDBNew.pFileGroup[0].pDbFile[0].wszFilePath, true,
                        ref m_pSelectedDbs, m_RstrAgent.m_bFreeLayoutEnabled))
                    {
                        return false;
                    }
                }
                else  // different disk for diff files
                {
                    // validate FG files
                    for (int j = 0; j < pDBNew.cFGs; j++)
                    {
                        for (int k = 0; k < pDBNew.pFileGroup[j].cDbFiles; k++)
                        {
                            string wszFilePath = pDBNew.pFileGroup[j].pDbFile[k].wszFilePath;
                            if (!SMSQLRestoreConfigHelper.IsNewRestorePathGood(ref m_pConfigVldList, ref m_pDBs,
                                ref pDBNew, ref m_nLastShareTwoId, ref m_nShareDisks, ref wszFilePath, false,
                                ref m_pSelectedDbs, m_RstrAgent.m_bFreeLayoutEnabled))
                            {
                                return false;
                            }
                        }
                    }
                    // validate log files
                    for (int j = 0; j < pDBNew.cLogFiles; j++)
                    {
                        string wszFilePath = pDBNew.pLogFile[j].wszFilePath;
                        if (!SMSQLRestoreConfigHelper.IsNewRestorePathGood(ref m_pConfigVldList, ref m_pDBs,
                            ref pDBNew, ref m_nLastShareTwoId, ref m_nShareDisks, ref wszFilePath, false,
                            ref m_pSelectedDbs, m_RstrAgent.m_bFreeLayoutEnabled))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }
        #endregion Restore to alternate path

        /// <summary>
        /// Fills the request's pre- and post-command fields. SMSQLRunCmd is used only to check that
        /// host and path are present, and a failed check gives a warning, not an error.
        /// </summary>
        public void GetSetInputDataRunCmd(ref SmSqlRestoreDbIn restoreIn)
        {
            SMSQLRunCmd runCmdPre = new SMSQLRunCmd(this.PreCommand, this.PreCommandHost, this.PreCommandPath, this.PreCommandArguments, this.PreCommandErrors[0]);
            // The enabled flags are always copied. The host, path, arguments and error-handling
            // fields are copied only when the matching command is enabled.
            restoreIn.bRunCmdPre = this.PreCommand;

            if (this.PreCommand)
            {
                restoreIn.bRunCmdPre = this.PreCommand;
                restoreIn.wszRunCmdHostPre = this.PreCommandHost;
                restoreIn.wszRunCmdPathPre = this.PreCommandPath;
                restoreIn.wszRunCmdArgsPre = this.PreCommandArguments;
                restoreIn.eRunCmdHandleErrorsPre = this.PreCommandErrors[0];

                if (!(runCmdPre.IsValidForRun()))
                    WriteWarning("Pre-command requested but missing required command host or path");
            }
            // The same variable is reused for the post-command, so the check below applies to the
            // post-command values.
            runCmdPre = new SMSQLRunCmd(this.PostCommand, this.PostCommandHost, this.PostCommandPath, this.PostCommandArguments, this.PostCommandErrors[0]);
            restoreIn.bRunCmd = this.PostCommand;
            if (this.PostCommand)
            {
                restoreIn.wszRunCmdHost = this.PostCommandHost;
                restoreIn.wszRunCmdPath = this.PostCommandPath;
                restoreIn.wszRunCmdArgs = this.PostCommandArguments;
                restoreIn.eRunCmdHandleErrors = this.PostCommandErrors[0];
                if (!(runCmdPre.IsValidForRun()))
                    WriteWarning("Post-command requested but missing required command host or path");
            }
        }
    }

}
