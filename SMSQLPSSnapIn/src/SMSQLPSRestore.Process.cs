/*
 * Runs a restore cmdlet's processing. It connects to the server, turns an availability group into
 * database names, checks alternate-path and verification settings, asks the user to confirm, and
 * submits one combined restore request. Helpers load backup datasets from the service level by
 * level, find a database inside virtual-disk backups, and work out which transaction log backups
 * can follow a full backup. CreateConnection creates m_RstrAgent, and Process, FillAGDbs and the
 * loaders all call through it, so the connection has to exist first. Process reads lstRstDbIn and
 * lstDatasetDB only after GetSetInputData has run and packs both lists into the request.
 */
namespace SMSQLPSSnapIn
{
    using GaldaLor.SnapManager.SMSQLServices;
    using SMSQLClientCommon;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Management.Automation;
    using System.Security;
    using System.ServiceModel;

    public partial class SMSQLPSRestore : Cmdlet, IDisposable
    {
        /// <summary>
        /// Fills the verification (mount) server, its login and password, and the DBCC option
        /// string into restoreIn. It then asks the server agent to validate that mount server. It
        /// returns false only when that validation reports a failed HRESULT.
        /// </summary>
        private bool GetSetInputVerifyData(ref SmSqlRestoreDbIn restoreIn)
        {
            try
            {
                cmd.WriteDebug("restore-backup::GetSetInputVerifyData-begin");
                cmd.WriteObject("Validating verification settings [processing]");
                cmd.WriteDebug("Validate if verification server is running on VM ...");
                string message = string.Empty;

                // A failed VM target check is only a warning: the message goes to debug output and
                // the Windows event log, and processing continues.
                if (!SmSqlPsParamHelper.IsValidVmTargetServer(EnumOp.OP_RESTORE, this.Server, this.VerifyServerInstance, ref message))
                {
                    message += "A non-VMware virtual machine can't be a verification server if the source database(s) reside on VMDK storage.\n";
                    this.WriteDebug(message);
                    EventLog.WriteEntry("SnapManager for SQL Job", "Warning :" + message, EventLogEntryType.Warning);
                }


                cmd.WriteDebug("Get Dbcc Options  ...");

                bool bstop = false;

                // Turns the DBCCOption switches into a mask and writes the matching option text
                // straight into restoreIn.wszDBCCOptions through the ref argument.
                SmSqlPsConfig.GetDbccOptionString(this, global::SMSQLClientCommon.SMConfigBase.GetDbccOptionsMask(this.DBCCOption), ref bstop, ref restoreIn.wszDBCCOptions);

                string strMessage = string.Empty;
                uint dwRet = SMSQLHResult.S_OK;
                // Windows authentication is the default. It is turned off only when both a
                // verification instance and a login are given.
                restoreIn.bMountNTAuth = true;

                if (!string.IsNullOrEmpty(this.VerifyServerInstance))
                {
                    restoreIn.wszMountSQLSvr = this.VerifyServerInstance;
                    // With a login, the password comes from the VerSvrPassword parameter if one
                    // was passed. Otherwise it comes from a stored credential that is decrypted
                    // for this instance and login pair.
                    if (!string.IsNullOrEmpty(this.VerSvrLogin))
                    {
                        restoreIn.bMountNTAuth = false;
                        restoreIn.wszMountLogin = this.VerSvrLogin;
                        if (this.VerSvrPassword == null)
                        {
                            string szPassword = string.Empty;
                            bool IsDecrypt = SMHelper.SMHelper.DecryptPassword(this.VerifyServerInstance, this.VerSvrLogin, out szPassword);
                            // On a failed decrypt the error is written as non-terminating and the
                            // inputs are switched back to Windows authentication, as the message
                            // states.
                            if (!IsDecrypt)
                            {
                                strMessage = string.Format("Failed to Decrypt password for DBCC Verification User Credentials" +
                                    "[Server : {0}, UserName: {1}]\n [Windows Authentication will be used as a fallback].", this.VerifyServerInstance, this.VerSvrLogin);
                                cmd.WriteError(new ErrorRecord(new Exception(strMessage), "[new-backup-Invocation failed]", ErrorCategory.OpenError, cmd));
                                restoreIn.bMountNTAuth = true;
                                restoreIn.wszMountLogin = string.Empty;
                                restoreIn.wszMountPasswd = string.Empty;
                            }
                            restoreIn.wszMountPasswd = szPassword;
                        }
                        else
                        {
                            restoreIn.wszMountPasswd = this.VerSvrPassword;
                        }
                    }
                }

                // When no VerifyServerInstance was given, validation still runs against whatever
                // server name restoreIn already carries.
                SMSQLPSAgent m_Agent = null;
                try
                {

                    strMessage = string.Format("Validating Verification Server: [ {0} ]", restoreIn.wszMountSQLSvr);
                    cmd.WriteObject(strMessage);

                    m_Agent = new SMSQLPSAgent(restoreIn.wszMountSQLSvr, cmd);
                    // The agent gets all four mount fields by ref, so validation can rewrite the
                    // server name, credentials or authentication mode that end up in restoreIn.
                    dwRet = m_Agent.ValidateMountSqlServer(ref restoreIn.wszMountSQLSvr, ref restoreIn.wszMountLogin, ref restoreIn.wszMountPasswd, ref restoreIn.bMountNTAuth);
                    if (SMSQLHResult.FAILED(dwRet))
                    {
                        strMessage = "Failed to connect to and validate Verification Server: [" + restoreIn.wszMountSQLSvr + "]";
                        SmSqlErrorPs.WriteError(cmd, strMessage, ErrorCategory.OpenError, strMessage);
                        return false;
                    }
                }
                finally
                {
                    // The temporary agent is disposed whether validation succeeds, fails or
                    // throws.
                    if (m_Agent != null)
                        m_Agent.Dispose();
                    m_Agent = null;
                }
            }
            catch (Exception ex)
            {
                SmSqlErrorPs.WriteException(cmd, ex, "Failed to validate verification parameters", ErrorCategory.InvalidArgument, "Failed to validate verification parameters", apicontext);
            }
            finally
            {
                cmd.WriteDebug("restore-backup::GetSetInputVerifyData-end");
            }
            return true;
        }

        /// <summary>
        /// Creates the restore agent for Server, records which instance the restore targets,
        /// applies the authentication settings and connects. Any connect failure it does not
        /// tolerate ends the cmdlet.
        /// </summary>
        public bool CreateConnection()
        {
            uint dwRet = 0;

            m_RstrAgent = new SMSQLPSAgent(Server, cmd);
            m_RstrAgent.info = new SMPSDatabaseInfo();
            bool bRecoverFromOther = false;

            // The restore counts as coming from another server when BackupServer is given and does
            // not appear anywhere in Server, ignoring case. For example, Server "HOSTA\INST1" with
            // BackupServer "hostb" gives true, but with "hosta" gives false.
            if ((!String.IsNullOrEmpty(BackupServer)) && (Server.IndexOf(this.BackupServer,StringComparison.OrdinalIgnoreCase)==-1))
            {
                bRecoverFromOther = true;
            }
            // The instance key is Server itself, unless explicit instances were passed and the
            // backup is local; in that case the first ServerInstance entry is used.
            String strInstc = Server;
            if (ServerInstance != null && ServerInstance.Length > 0)
            {
                if (!bRecoverFromOther)
                    strInstc = ServerInstance[0];
            }
            m_RestoreIn.bRestoreFromOther = bRecoverFromOther;
            // The instance map is keyed and valued by the same name, so setting it again for the
            // same name does not add a duplicate.
            m_RstrAgent.info.lstInstances[strInstc] = strInstc;

            // Authentication has to be set up before ConnectToSMSQL, which uses the agent's
            // connection settings.
            m_RstrAgent.HandleAuthenticationMode(cmd, Server, UserName, Password);
            cmd.WriteObject("Connecting to server: [" + Server + "]");
            dwRet = m_RstrAgent.ConnectToSMSQL(Server);

            bool bRedirected = false;

            // One specific return code, 0xC0040803, is accepted as a connection when a
            // SnapInfoDirectory was supplied. Every other non-zero code ends the cmdlet.
            if (dwRet == 0xC0040803 && !string.IsNullOrEmpty(this.SnapInfoDirectory))
                bRedirected = true;

            if (!bRedirected && dwRet != 0)
            {
                cmd.WriteObject("Failed to connect to Server: [" + Server + "]");
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to connect to Server: [" + Server + "]"), "[Connection to server failed]", ErrorCategory.OpenError, cmd));
                return false;
            }
            else
            {
                cmd.WriteObject("Connecting to server: [" + Server + "][successful]");
            }
            return true;
        }

        /// <summary>
        /// Validates the input combination, prepares per-database restore inputs, optionally sets
        /// up alternate restore paths, then confirms each database with the user. It bundles all
        /// databases into one SmSqlRestoreIn and one dataset list and invokes the operation. Any
        /// rejected step ends the cmdlet through ThrowTerminatingError.
        /// </summary>
        public bool Process()
        {
            try 
            {           
                cmd.WriteDebug("restore-backup::Process-begin");


                // At least one of AvailabilityGroup or Database must be set. An availability group
                // on its own is enough, because FillAGDbs fills Database from it.
                if (AvailabilityGroup == null && Database == null)
                {
                    cmd.WriteObject("Invalid Input: Availability Group or Database(s) required");
                    ThrowTerminatingError(new ErrorRecord(new Exception("Database(s) or Availability group is required to process command"), "[Invalid Input]", ErrorCategory.OpenError, cmd));
                    return false;
                }

                // With bReseed false, primary and secondary replicas are both accepted. The
                // group's databases are merged into Database before any later step reads it.
                if (AvailabilityGroup != null)
                    this.FillAGDbs(AvailabilityGroup, ref m_PSRstrData.m_strSqlSrvInstance, false);

                // This check comes after FillAGDbs, so the group lookup, including its own
                // terminating errors, has already run.
                if (TargetLocation != null && AvailabilityGroup != null)
                {
                    cmd.WriteObject("\nAvailability group is not supported for restore to alternate path.");
                    ThrowTerminatingError(new ErrorRecord(new Exception("Availability group is not supported for restore to alternate path"), "[Invalid Input]", ErrorCategory.OpenError, cmd));
                    return false;
                }

                if (!ValidateRemoteVolumesParam()) {
                    cmd.WriteObject("\nInvalid Input: Please provide snapvault secondary volume and storage system details.");
                    ThrowTerminatingError(new ErrorRecord(new Exception("Please specify the correct snapVault secondary volume required for the restore using <storage system:volume name> format, or remove the -SnapVaultSecondary switch to restore a remote backup selected by SnapManager automatically."), "[Invalid Input]", ErrorCategory.OpenError, cmd));
                    return false;
                }
              
                // Builds lstRstDbIn and lstDatasetDB. A false result stops the restore without a
                // terminating error.
                if (!GetSetInputData(ref m_PSRstrData,ref m_RstrAgent))
                {
                    return false;
                }

                // A restore to an alternate path works on one entry only. More than one restore
                // input means databases from different snapshots, which this path refuses.
                if (TargetLocation != null)
                {
                    if (lstRstDbIn.Count > 1)
                    {
                        cmd.WriteObject("Multiple databases belongs to different snapshots are not supported for restore to alternate path in same restore job.");
                        ThrowTerminatingError(new ErrorRecord(new Exception("Restore databases belong to different snapshots"), "[Invalid Input]", ErrorCategory.OpenError, cmd));
                        return false;
                    }

                    // The three steps must run in this order: initialise, validate, then run.
                    // Together they produce m_pNewRestorePaths, which is attached below.
                    if (!InitializeNewRestorePath())
                    {
                        ThrowTerminatingError(new ErrorRecord(new Exception("Initialization of restore to alternate path parameters failed"), "[Invalid Input]", ErrorCategory.OpenError, cmd));
                        return false;
                    }

                    if (!ValidateNewRstPathParameters())
                    {
                        ThrowTerminatingError(new ErrorRecord(new Exception("Valiation of restore to alternate path parameters are failed"), "[Invalid Input]", ErrorCategory.OpenError, cmd));
                        return false;
                    }

                    if (!RunNewRestorePaths())
                    {
                        ThrowTerminatingError(new ErrorRecord(new Exception("Error occured while setting restore to alternate path parameters"), "[Invalid Input]", ErrorCategory.OpenError, cmd));
                        return false;
                    }
                    

                    // For a virtual-disk backup, the whole path list goes on the vdisk set of the
                    // selected filegroup and full backup in the dataset. Otherwise only the first
                    // path is set on the restore input itself.
                    if (lstRstDbIn[0].bByVdisk)
                    {
                        SmSqlRestoreDbIn tempResDbIn = lstRstDbIn[0];
                        SmSqlDataSetDatabase tempDataset = lstDatasetDB[0];
                        tempDataset.pFGSet[tempResDbIn.nFileGroupIndex].pFullSet[tempResDbIn.nFullBkIndex].pByVdiskSet.pNewRstPath = m_pNewRestorePaths.ToArray();
                    }
                    else
                    {
                        // Writing a member through the list indexer compiles only because
                        // SmSqlRestoreDbIn is a reference type. The same fact lets the loop below
                        // change the list's entries through restoreIn.
                        lstRstDbIn[0].pNewRstPath = m_pNewRestorePaths[0];
                    }
                }

                // Each database is validated and confirmed on its own. Declining any one of them
                // ends the whole cmdlet, so no database is restored unless all are accepted.
                for (int i = 0; i < lstRstDbIn.Count; i++)
                {
                    SmSqlRestoreDbIn restoreIn = lstRstDbIn[i];
                    List<string> notes = null;
                    // When cloning a replica, every database inherits the single new server name
                    // from m_RestoreIn.
                    if (m_RestoreIn.bCloneReplica)
                    {
                        restoreIn.wszNewServer = m_RestoreIn.wszNewServer;
                    }
                    bool valid = ValidateInput(ref restoreIn, out notes);

                    cmd.WriteObject(notes);

                    // Invalid input asks the user through ShouldContinue, which can override the
                    // failure. Valid input goes through ShouldProcess, which follows the -WhatIf
                    // and -Confirm settings.
                    if (!valid)
                    {
                        if (!ShouldContinue("Please check the results of the Input validation above. Do you still want to continue with the restore operation anyway", "SnapManager for SQL Server"))
                        {
                            ThrowTerminatingError(new ErrorRecord(new Exception("Input Not Valid"), "[restore-backup: Input validation failed]", ErrorCategory.InvalidArgument, cmd));
                            return false;
                        }
                        cmd.WriteDebug("Input Parameters validation failed..Still continuing with the restore as Admin has confirmed to continue with the operation ");
                        cmd.WriteVerbose("The restore will continue as the Administrator has choosen to continue with the operation.");
                    }
                    else
                    {
                        cmd.WriteObject("The input parameters validation successful.");
                        if (!ShouldProcess(Server, "restore-backup"))
                        {
                            ThrowTerminatingError(new ErrorRecord(new Exception("The cmdlet was cancelled by the Administrator."), "Operation Cancelled.", ErrorCategory.OperationStopped, "restore-backup"));
                            return false;
                        }
                        cmd.WriteDebug("Proceeding with restore-backup. ");
                        cmd.WriteObject("Proceeding with [restore-backup]");
                    }
                    // Marks the entry for a restore to an alternate location, pairing it with the
                    // path attached above.
                    if(TargetLocation != null)
                    {
                        restoreIn.bRstLocation = true;
                    }
                }

                // The counts are taken from the list sizes so that they match the arrays sent with
                // them.
                SmSqlRestoreIn restorein = new SmSqlRestoreIn();

                restorein.cRstDBs = (uint)lstRstDbIn.Count;
                restorein.pRestoreDbsIn = lstRstDbIn.ToArray();

                SmSqlDataSetDatabases databasesIn = new SmSqlDataSetDatabases();
                databasesIn.cDBs = (uint)lstDatasetDB.Count;
                databasesIn.pDbSet = lstDatasetDB.ToArray();

                // The host is the text before the first backslash, for example "SQLHOST\INST1"
                // becomes "SQLHOST". A name without a backslash is used whole.
                restorein.wszHost = this.Server.Split('\\')[0];
                restorein.wszTimeStamp = m_strTime;


                // A false result ends the cmdlet with a terminating error that points to the
                // reports and event logs. The method returns true only on this path.
                if (!InvokeOperation(restorein, databasesIn))
                {
                    cmd.WriteDebug("Failed to invoke the restore operation.");
                    cmd.WriteObject("Failed to invoke the restore operation.");
                    ThrowTerminatingError(new ErrorRecord(new Exception("The Restore operation completed with errors.Please check the SnapManager Reports/Windows EventLogs for more information."), "[restore-backup failed]", ErrorCategory.OpenError, this));
                    return false;
                }

                cmd.WriteDebug("Invoke successful.");
                return true;

            }
            catch (Exception ex)
            {
                // Writes the exception to output first, then converts it into a terminating error
                // with the formatted details.
                SMSQLPSAgent.WriteObject(this, ex, apicontext);
                cmd.WriteDebug("An Error occured while executing restore-backup.\nPlease check the SnapManager Reports/Windows EventLogs for more information.\n Details: " + SMSQLErrorHandler.FormatEx(ex));
                ThrowTerminatingError(new ErrorRecord(new Exception("An Unexpected Error occured while executing restore-backup.\n Details: " + SMSQLErrorHandler.Format(ex)), "[restore-backup :: operation failed]", ErrorCategory.OpenError, cmd));
            }

            finally
            {
                cmd.WriteDebug("restore-backup::Process-end");
            }

            return false;
        }

        /// <summary>
        /// Asks each given instance in turn for the group's databases and stops at the first
        /// instance that returns the group. With bReseed, a primary replica is rejected, and the
        /// instance list becomes the group's primary, whose backups a reseed restores.
        /// </summary>
        public void FillAGDbs(string avialabilityGroup, ref string[] serverInstance, bool bReseed)
        {
            SmSqlAG pOutAG = null;

            // Each instance is tried in order. An instance that does not return the group is
            // skipped, and only a miss on the last instance ends the cmdlet.
            for (int i = 0; i < serverInstance.Length; i++)
            {
                bool bIsSecondary = false;
                m_RstrAgent.m_PSPrvdr.restore.GetOneAGDatabasesForRestore(serverInstance[i], avialabilityGroup, out bIsSecondary, out pOutAG);

                if (pOutAG == null)
                {
                    string msg = "\nAvailability Group " + avialabilityGroup + " is not found    .";
                    cmd.WriteObject(msg);
                    if (i == serverInstance.Length - 1)
                        ThrowTerminatingError(new ErrorRecord(new Exception(msg), "Availability Group name is invalid", ErrorCategory.InvalidArgument, this));
                    continue;
                }
                else
                {
                    // A reseed found on a primary replica ends the cmdlet straight away, without
                    // trying the remaining instances.
                    if (bReseed && !bIsSecondary)
                    {
                        string msg = "\nReseed is supported only on Secondary Availability Group Replicas.";
                        cmd.WriteObject(msg);
                        ThrowTerminatingError(new ErrorRecord(new Exception(msg), "Reseed on Primary Replica is not valid", ErrorCategory.InvalidArgument, this));
                        continue;
                    }
                    break;
                }
            }

            // pOutAG holds the result of the last instance queried, which is the matching one
            // whenever the loop stopped at a match.
            if (pOutAG != null)
            {
                if (bReseed)
                {
                    // The caller's array is replaced through the ref parameter, so for a reseed
                    // the caller sees only the primary instance.
                    serverInstance = new string[] { pOutAG.wszPrimaryInstName };
                }

                // Names from Database come first, in their given order, and are kept even if the
                // group does not contain them. Group databases are appended after them, unless a
                // name is already present ignoring case. Example: Database {"Sales"} and group
                // {"sales","HR"} give {"Sales","HR"}.
                List<string> allDBs = new List<string>();

                if (Database != null && Database.Length > 0)
                {
                    for (int j = 0; j < Database.Length; j++)
                    {
                        allDBs.Add(Database[j]);
                    }
                }
               
                for (uint j = 0; j < pOutAG.cAGDbCount; j++)
                {
                    if (!IsAGDbsExist(ref allDBs, pOutAG.rgAGDatabase[j].wszDbName))
                        allDBs.Add(pOutAG.rgAGDatabase[j].wszDbName);
                }

                Database = allDBs.ToArray();
            }
        }

        /// <summary>
        /// Linear, case-insensitive search of allDBs. It is used to keep the merged database list
        /// free of duplicates.
        /// </summary>
        private bool IsAGDbsExist(ref List<String> allDBs, string dbName)
        {
            bool IsDBExist = false;

            for (int i=0; i< allDBs.Count; i ++)
            {
                string name = allDBs[i];
                if (string.Compare(name, dbName, true) == 0)
                {
                    IsDBExist = true;
                    break;
                }
            }

            return IsDBExist;
        }

        /// <summary>
        /// Finds the first log backup at or after the full backup's time and checks that it
        /// continues the full backup's chain. It then sets endIndex to the first later log where
        /// the chain breaks. The return value only says whether a log was found by time, even when
        /// the chain check fails afterwards.
        /// </summary>
        public bool GetLogIndexRestoreAvailable(string strFullBackTime, string strFullBkupLastRecoveryForkId, decimal nFullBkupLastLSN, ulong cLogSets, SmSqlDataSetBackup[] pLogSet, ref int nIndex, ref int endIndex)
        {
            bool found = false;
            bool bErrorOccurred = false;
            string strError = String.Empty;


            // cLogSets serves as the "none" marker. With no logs, nIndex stays 0, both loops do
            // nothing, false is returned and endIndex is left as the caller passed it.
            nIndex = (int)cLogSets;

            for (uint i = 0; i < cLogSets; i++)
            {
                try
                {
                    // Only the time part of each timestamp is parsed and compared. The first log
                    // with a time at or after the full backup's time is chosen.
                    string sL = SMSQLRestoreConfigHelper.GetTimestampTimePart(pLogSet[i].wszTimeStamp);
                    string sF = SMSQLRestoreConfigHelper.GetTimestampTimePart(strFullBackTime);

                    DateTime logTime = SMHelper.SMHelper.GetDateTime(sL);
                    DateTime fullTime = SMHelper.SMHelper.GetDateTime(sF);

                    if (logTime >= fullTime)
                    {
                        nIndex = (int)i;
                        found = true;
                        break;
                    }
                }
                catch (Exception com)
                {
                    // A parse failure is recorded but the loop carries on with later logs. Any
                    // failure is reported after the loop as a terminating error.
                    SMSQLPSAgent.WriteObject(this, com, apicontext);
                    bErrorOccurred = true;
                    if (com != null)
                    {
                        strError = SMSQLErrorHandler.Format(com);
                    }
                }
                catch
                {
                    bErrorOccurred = true;
                    strError = "Unknown Error";
                }
            }

            if (bErrorOccurred)
            {
                string strMessage = "An Error occured while processing transaction log backup timestamps.\n";
                if (!String.IsNullOrEmpty(strError))
                {
                    strMessage += strError;
                }
                cmd.WriteDebug(strMessage);
                ThrowTerminatingError(new ErrorRecord(new Exception(strMessage), "Invalid log backup time stamp.", ErrorCategory.OpenError, cmd));
            }

            // The chosen log must match the full backup's recovery fork ID, ignoring case, and its
            // LSN range must contain the full backup's last LSN.
            if (nIndex < (int)cLogSets)
            {
                bool nLSNGood = false;
                bool bIdGood = false;
                // If the chosen log fails the match, the search moves forward only while the next
                // log has the exact same timestamp string. Otherwise nIndex and endIndex are both
                // set to cLogSets and the method returns early.
                while (!bIdGood || !nLSNGood)
                {
                    bIdGood = string.Compare(pLogSet[nIndex].wszLastRecoveryId, strFullBkupLastRecoveryForkId, true) == 0;
                    nLSNGood = (nFullBkupLastLSN >= pLogSet[nIndex].nFirstLSN) && (nFullBkupLastLSN <= pLogSet[nIndex].nLastLSN);
                    if (!(bIdGood && nLSNGood))
                    {
                        if (((nIndex + 1) < (int)cLogSets) && pLogSet[nIndex].wszTimeStamp == pLogSet[nIndex + 1].wszTimeStamp)
                        {
                            nIndex = nIndex + 1;
                        }
                        else
                        {
                            nIndex = (int)cLogSets;
                            endIndex = (int)cLogSets;
                            return found;
                        }
                    }
                }
            }

            // The chain ends at the first later log that carries a fork LSN or whose first LSN
            // differs from the previous log's last LSN. Example: ranges [100,200], [200,300],
            // [350,400] with nIndex 0 give endIndex 2. If no break is found, endIndex is left
            // unchanged.
            for (int i = nIndex + 1; i < (int)cLogSets; i++)
            {
                if ((pLogSet[i].bHasForkLSN) || ((pLogSet[i - 1].nLastLSN) != (pLogSet[i].nFirstLSN)))
                {
                    endIndex = i;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Returns true when strTimeX is at or after strTimeY. Each string is parsed from fixed
        /// character positions: month 0-1, day 3-4, year 6-9, hour 11-12, minute 14-15 and second
        /// 17-18.
        /// </summary>
        public bool CompareTimeString(String strTimeX, String strTimeY)
        {
            DateTime tX = new DateTime();
            DateTime tY = new DateTime();
            // Both values are built the same way, starting from DateTime.MinValue and adding each
            // field, so they can be compared even though neither is the real calendar date.
            // Example: "03-15-2020 10:20:30" compared with "03-15-2020 09:59:59" returns true.
            tX = tX.AddHours(Convert.ToDouble(strTimeX.Substring(11, 2)));
            tX = tX.AddMinutes(Convert.ToDouble(strTimeX.Substring(14, 2)));
            tX = tX.AddSeconds(Convert.ToDouble(strTimeX.Substring(17, 2)));
            // Strings shorter than 19 characters, or with non-numeric text at these positions,
            // make Substring or Convert throw.
            tX = tX.AddYears(Convert.ToInt32(strTimeX.Substring(6, 4)) - 1900);
            tX = tX.AddMonths(Convert.ToInt32(strTimeX.Substring(0, 2)) - 1);
            tX = tX.AddDays(Convert.ToDouble(strTimeX.Substring(3, 2)));

            tY = tY.AddHours(Convert.ToDouble(strTimeY.Substring(11, 2)));
            tY = tY.AddMinutes(Convert.ToDouble(strTimeY.Substring(14, 2)));
            tY = tY.AddSeconds(Convert.ToDouble(strTimeY.Substring(17, 2)));
            tY = tY.AddYears(Convert.ToInt32(strTimeY.Substring(6, 4)) - 1900);
            tY = tY.AddMonths(Convert.ToInt32(strTimeY.Substring(0, 2)) - 1);
            tY = tY.AddDays(Convert.ToDouble(strTimeY.Substring(3, 2)));

            if (tX >= tY)
                return true;

            return false;
        }

        /// <summary>
        /// Each check writes its own warning, so one failed search can produce several warnings.
        /// </summary>
        private void DisplayErrorsFindingBackupsToRestore(ref SmSqlFindRestoreDataset find)
        {
            if (find.foundBackupsCount == 0)
            {
                cmd.WriteWarning("\nThere are no backups sets available with the specified information. Verify the Server, Database and backup name.");
            }
            // More than one most-recent backup with the same generic name makes the choice
            // ambiguous, so the warning sends the user to the graphical interface.
            if (1 < find.mostRecentFmtBackupsCount)
            {
                cmd.WriteWarning("\nThe database selected for restore has multiple backups with the same genric backup name. Please use the graphical user interface to restore this database from the backup.");
            }
            if (SmSqlFindRestoreDataset.EnumFindType.eMostRecent == find.findType)
            {
                cmd.WriteWarning(string.Format("\nFailed to find the backup for restore.\n  The backup requested to be restored was the ({0}) most recent, but \n  ({1}) backups that matched the database ({2}) and SQL Server Instance ({3}) specified were found.\n", new object[] { find.findBackupCountMax, find.foundDbCount, find.strDatabase, find.strSqlSrvInstance }));
            }
        }

        /// <summary>
        /// Fetches the top-level list of restorable datasets for the host and SnapInfo directory
        /// once per find object. The datasetsLoaded flag stops later calls from fetching again.
        /// </summary>
        public void LoadRestorableBackups(ref SmSqlRestoreDatasetCursor cursor, ref SmSqlFindRestoreDataset find, ref SmSqlDataSetInstances pRestoreDatasets)
        {
            string errDesc = string.Empty;
            // A service fault returns before datasetsLoaded is set, so a later call will try the
            // fetch again.
            if (!find.datasetsLoaded)
            {
                try
                {
                    this.cmd.WriteObject("Retrieving backup list from SnapManager server. Please wait...");
                    this.m_RstrAgent.m_PSPrvdr.restore.GetRestoreDataSets(out pRestoreDatasets, find.strHost, find.strSnapInfoDirectory, find.bArchiveOnly, this.m_bEnableOnDemandExpand, true);
                }
                catch (FaultException<SmException> restoreData)
                {
                    SmSqlErrorPs.WriteException(this.cmd, restoreData, "Failed to retrieve the backup dataset information from for the specified input parameters.", ErrorCategory.ObjectNotFound, "Failed to retrieve the backup dataset information for restore.", this.apicontext);
                    return;
                }
                find.datasetsLoaded = true;
                if (pRestoreDatasets != null)
                {
                    base.WriteVerbose(string.Format("{0}Loaded total instance backup sets:{1} with host:{2}", SMSQLPSKeyStrings.TINDENT2, pRestoreDatasets.cInstances, pRestoreDatasets.wszHost));
                }
            }
        }

        /// <summary>
        /// Fills in the databases of the instance entry the cursor points at. The fetch runs only
        /// if that entry has not been load-attempted and has no databases yet.
        /// </summary>
        public void LoadInstanceBackups(ref SmSqlRestoreDatasetCursor cursor, ref SmSqlFindRestoreDataset find, ref SmSqlDataSetInstances pRestoreDatasets)
        {
            string errDesc = string.Empty;
            if (!pRestoreDatasets.pDBsSet[cursor.rdsetIdx].bLoadAttempted)
            {

                try
                {
                    if (SmSqlHelper.IsArrayEmpty(pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet))
                    {
         
                        // The entry is passed by ref into the array, so the service result
                        // replaces the stored instance entry in pRestoreDatasets.
                        this.m_RstrAgent.m_PSPrvdr.admin.GetOneInstanceDataSets(pRestoreDatasets.pDBsSet[cursor.rdsetIdx].wszServer, find.strHost, ref pRestoreDatasets.pDBsSet[cursor.rdsetIdx], find.strSnapInfoDirectory);
                    }
                }
                catch (FaultException<SmException> smexp)
                {
                    errDesc = string.Format("Failed to retrieve the backup dataset '{0}' attributes from SnapManger for SQL Server.", SmSqlRestoreDataLoader.BuildRestoreDatasetName(find, pRestoreDatasets.pDBsSet[cursor.rdsetIdx].wszServer));
                    SmSqlErrorPs.WriteException(this.cmd, smexp, errDesc, ErrorCategory.ObjectNotFound, errDesc, this.apicontext);
                }
            }
        }

        /// <summary>
        /// Loads the filegroup and backup detail for the single database the cursor points at, when
        /// on-demand expansion is on. An entry whose filegroup count is already non-zero counts as
        /// loaded.
        /// </summary>
        public void LoadDatabaseBackups(ref SmSqlRestoreDatasetCursor cursor, ref SmSqlFindRestoreDataset find, ref SmSqlDataSetInstances pRestoreDatasets, ref SmSqlDataSetDatabase pDatabase)
        {
            string errDesc = string.Empty;
            try
            {
                if (!this.m_bEnableOnDemandExpand)
                {
                    return;
                }

                // In this branch pDatabase is not reassigned, so it keeps whatever the caller
                // passed.
                if (pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet[cursor.dbIdx].cFGs != 0)
                {
                    this.WriteVerbose(string.Format("   Found previously loaded database backup, rdset:{0} db:{1} with vfilegroups:{2} with server:{3} via vdisk:{4}", new object[] { cursor.rdsetIdx, cursor.dbIdx, pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet[cursor.dbIdx].cFGs, pRestoreDatasets.pDBsSet[cursor.rdsetIdx].wszServer, pRestoreDatasets.pDBsSet[cursor.rdsetIdx].bByVdisk }));
                }
                else
                {
                    string strResHost = pRestoreDatasets.wszHost;
                    string strSvrHost = null;

                    // Works out the server host name that GetOneDbDataSets needs from the instance
                    // entry at cursor.rdsetIdx.
                    SmSqlPSDenaliHelper.GetHostNamesBySmSqlDataSetInstances(pRestoreDatasets, cursor.rdsetIdx, ref strResHost, ref strSvrHost);

                    this.m_RstrAgent.m_PSPrvdr.restore.GetOneDbDataSets(
                        pRestoreDatasets.pDBsSet[cursor.rdsetIdx].wszServer, 
                        pRestoreDatasets.pDBsSet[cursor.rdsetIdx].bByVdisk, 
                        find.strHost,
                        ref pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet[cursor.dbIdx], 
                        false, 
                        strSvrHost, false);
                    // pDatabase gets the freshly loaded entry so the caller can search it, for
                    // example in FindVdiskBackupDatabase.
                    pDatabase = pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet[cursor.dbIdx];
                }
            }
            catch (FaultException<SmException> smexp)
            {
                errDesc = string.Format("Failed to retrieve the one database dataset '{0}-{1}' attributes from SnapManger for SQL Server.", SmSqlRestoreDataLoader.BuildRestoreDatasetName(find, pRestoreDatasets.pDBsSet[cursor.rdsetIdx].wszServer), string.Empty);
                SmSqlErrorPs.WriteException(this.cmd, smexp, errDesc, ErrorCategory.ObjectNotFound, errDesc, this.apicontext);
            }
        }

        /// <summary>
        /// Searches a virtual-disk backup entry for the requested instance and database. It counts
        /// instance matches in find.foundInstCount and full matches in find.foundDbCount, and
        /// returns true at the first full match.
        /// </summary>
        public bool FindVdiskBackupDatabase(SmSqlRestoreDatasetCursor cursor, ref SmSqlFindRestoreDataset find, SmSqlDataSetInstances pRestoreDatasets, SmSqlDataSetDatabase pDatabase)
        {
            string errDesc = string.Empty;
            try
            {
                // With on-demand expansion off, no search is made and true is returned.
                if (!this.m_bEnableOnDemandExpand)
                {
                    return true;
                }
                // The entry must be a virtual-disk one, with an empty database name and an
                // instance flagged bByVdisk. Any other entry throws, which the catch below
                // reports, and the method returns false.
                if (!string.IsNullOrEmpty(pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet[cursor.dbIdx].wszDbName) || !pRestoreDatasets.pDBsSet[cursor.rdsetIdx].bByVdisk)
                {
                    throw new Exception("Invalid call to search non-vdisk backups with vdisk code");
                }
                // For unmanaged media, the names sit in every full backup's vdisk set. The search
                // walks filegroups, then full sets, then the paired instance and database name
                // arrays at the same index.
                if (RestoreFromUnmanagedMedia)
                {
                    for (int fgi = 0; fgi < ((long)((ulong)pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet[cursor.dbIdx].cFGs)); fgi++)
                    {
                        if (pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet[cursor.dbIdx].pFGSet[fgi].pFullSet != null)
                        {
                            for (int bi = 0; bi < ((long)((ulong)pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet[cursor.dbIdx].pFGSet[fgi].cSets)); bi++)
                            {
                                if (pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet[cursor.dbIdx].pFGSet[fgi].pFullSet[bi].pByVdiskSet != null)
                                {
                                    for (int vsi = 0; vsi < ((long)((ulong)pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet[cursor.dbIdx].pFGSet[fgi].pFullSet[bi].pByVdiskSet.cByVdiskDbs)); vsi++)
                                    {
                                        string svrName = pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet[cursor.dbIdx].pFGSet[fgi].pFullSet[bi].pByVdiskSet.ppwszInstance[vsi];
                                        string dbName = pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet[cursor.dbIdx].pFGSet[fgi].pFullSet[bi].pByVdiskSet.ppwszDbName[vsi];
                                        // Instance and database names are compared ignoring case.
                                        // Every instance match adds to foundInstCount, even when
                                        // the database on that row differs.
                                        if (0 == string.Compare(find.strSqlSrvInstance, svrName, true))
                                        {
                                            find.foundInstCount++;
                                            if (0 == string.Compare(find.strDatabase, dbName, true))
                                            {
                                                find.foundDbCount++;
                                                this.WriteVerbose(string.Format("{0}Found {1} in rdSet:{2} database:{3} vdisk backup Item:{4}", new object[] { SMSQLPSKeyStrings.TINDENT2, find.strSqlSrvInstance+ "-"+ find.strDatabase, cursor.rdsetIdx, cursor.dbIdx, vsi }));
                                                return true;
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // For managed backups, the names come from the paired arrays on pDatabase, so
                    // that entry must already be loaded, for example by LoadDatabaseBackups.
                    SmSqlDataSetDatabase pDb = pDatabase;
                    if (SmSqlHelper.IsArrayEmpty(pDb.ppwszvInstance) || SmSqlHelper.IsArrayEmpty(pDb.ppwszvDbName))
                    {
                        this.WriteVerbose("Empty list of database or instance names in backup loaded for restore");

                        return false;
                    }
                    // The two arrays are read by the same index, so different lengths are treated
                    // as an error rather than searched.
                    if (pDb.ppwszvDbName.Length != pDb.ppwszvInstance.Length)
                    {
                        errDesc = string.Format("Searching backups for restore found mismatch instance and database counts, ins:{0} db:{1}",  pDb.ppwszvInstance.Length, pDb.ppwszvDbName.Length);
                        throw new Exception(errDesc);
                    }
                    // Example: instances {"A","A","B"} and databases {"x","y","x"}, searching for
                    // A/y. Row 0 raises the instance count to 1, row 1 raises it to 2 and matches
                    // the database, so true is returned.
                    for (int vsi = 0; vsi < ((long)((ulong)pDb.ppwszvInstance.Length)); vsi++)
                    {
                        string svrName = pDb.ppwszvInstance[vsi];
                        if (0 == string.Compare(find.strSqlSrvInstance, svrName, true))
                        {
                            find.foundInstCount++;
                            if (0 == string.Compare(find.strDatabase, pDb.ppwszvDbName[vsi], true))
                            {
                                find.foundDbCount++;
                                this.WriteVerbose(string.Format("{0}Found {1} in rdSet:{2} database:{3} vdisk backup Item:{4}", new object[] { SMSQLPSKeyStrings.TINDENT2, find.strSqlSrvInstance + "-" + find.strDatabase, cursor.rdsetIdx, cursor.dbIdx, vsi }));
                                return true;
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are written as non-terminating with the exception's own message, and the
                // method then returns false.
                errDesc = ex.Message;
                SmSqlErrorPs.WriteException(this.cmd, ex, errDesc, ErrorCategory.ObjectNotFound, errDesc, this.apicontext);
            }
            return false;
        }
    }
}
