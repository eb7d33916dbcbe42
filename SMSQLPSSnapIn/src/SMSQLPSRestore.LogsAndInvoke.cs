/*
 * Works out which transaction-log backups to replay for each database in a by-virtual-disk full
 * backup, and then hands a prepared restore request to an asynchronous invoker.
 * GetByVDiskLogBackupStartIndex fills one SmSqlRestoreLogByVdisk entry per database in the full
 * backup with a start index and a count. GetByVDiskLogRestoreToMark reads those same entries back
 * and adds mark settings, so it must run after them on the same object. Both methods, when a time
 * target is involved, check it with ValidatePointInTime and then trim the count with
 * GetLogsToApply. The class also forwards the Cmdlet write and confirm members to the wrapped cmd
 * object, and CopySingleDbSetDataStructureEx builds a one-database copy of a selected backup.
 */
using System;
using System.Management.Automation;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;
using SMHelper;

namespace SMSQLPSSnapIn
{
    public partial class SMSQLPSRestore : Cmdlet, IDisposable
    {
         /// <summary>
         /// Builds a new pLogByVDisk with one entry per database in pByVdiskSet. Each entry is
         /// matched to the log set that has the same instance and database name, and gets a start
         /// index, a log count and, if requested, point-in-time data. Invalid log counts or times
         /// end the pipeline through ThrowTerminatingError. Returns false only when an input set is
         /// null. There is no catch, so other exceptions reach the caller, and the finally block
         /// only writes the end debug line.
         /// </summary>
         public bool GetByVDiskLogBackupStartIndex(ref SmSqlRestoreLogByVdisk pLogByVDisk, ref SmSqlRestoreDbIn restoreIn, ref string strFullBackTime, SmSqlDataSetByVdiskLogs pLogsByVdisk, SmSqlDataSetByVdisk pByVdiskSet)
        {
            try
            {
                cmd.WriteDebug("GetByVDiskLogBackupStartIndex-begin");

                DateTime fristPit;
                DateTime lastPit;

                //Allocate the output result structure
                DateTime timeRefNow = System.DateTime.Now;

                // This check runs before pLogByVDisk is assigned, so on a null input the caller's
                // ref argument keeps whatever it held before.
                if ((pLogsByVdisk == null) || (pLogsByVdisk == null) || (pByVdiskSet == null))
                {
                    return false;
                }

                // Index i is shared: pOneLog[i] describes the database at position i of every
                // per-database array in pByVdiskSet (ppwszInstance, ppwszDbName, pnLastLSN and so
                // on).
                pLogByVDisk = new SmSqlRestoreLogByVdisk();
                pLogByVDisk.cByVdiskDbs = pByVdiskSet.cByVdiskDbs;
                pLogByVDisk.pOneLog = new SmSqlRestoreLogOneByVdisk[pByVdiskSet.cByVdiskDbs];
                string instanceName;
                string instanceNameTemp;
                UInt64 i;

                for (i = 0; i < pByVdiskSet.cByVdiskDbs; i++)
                {
                    // The value -1 marks "no log set found". If no instance or database matches,
                    // the entry keeps these markers and its other fields keep their defaults.
                    pLogByVDisk.pOneLog[i].nLogSetInstanceIndex = -1;
                    pLogByVDisk.pOneLog[i].nLogSetDbIndex = -1;

                    // The full backup's last LSN and recovery id are what the start-index helpers
                    // use to find the first log that follows this full backup.
                    decimal blastLsn = pByVdiskSet.pnLastLSN[i];
                    string lastRecoveryId = pByVdiskSet.ppwszLastRecoveryId[i];

                    for (UInt64 j = 0; j < pLogsByVdisk.cByVInstance; j++)
                    {
                        // Only the part after the first backslash is compared. For example,
                        // "HOST1\SQL01" becomes "SQL01", while "SQL01" is used unchanged.
                        instanceName = pByVdiskSet.ppwszInstance[i];
                        int idx = instanceName.IndexOf("\\");
                        if (idx != -1)
                        {
                            instanceNameTemp = instanceName.Substring(idx + 1);
                        }
                        else
                        {
                            instanceNameTemp = pByVdiskSet.ppwszInstance[i];
                        }
                        // Instance names are compared case-insensitively without trimming.
                        // Database names, below, are also trimmed before comparison.
                        if (pLogsByVdisk.pByVInstanceSet[j].wszInstance.ToLower() == instanceNameTemp.ToLower())
                        {
                            for (UInt64 ii = 0; ii < pLogsByVdisk.pByVInstanceSet[j].cByVDbs; ii++)
                            {
                                if (pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[ii].wszDbName.ToLower().Trim() == pByVdiskSet.ppwszDbName[i].ToLower().Trim())
                                {
                                    pLogByVDisk.pOneLog[i].nLogSetInstanceIndex = (int)j;
                                    pLogByVDisk.pOneLog[i].nLogSetDbIndex = (int)ii;
                                    // The start index begins at cLogs, one past the last log. Both
                                    // helpers receive it by ref and may move it back to the first
                                    // log that applies.
                                    pLogByVDisk.pOneLog[i].nLogByVDiskStartIndex = (int)pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[ii].cLogs;
                                    int nCount = (int)pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[ii].cLogs;

                                    // The helper depends on how the log set is sorted. Only the
                                    // non-LSN path also receives nCount by ref, so only there can
                                    // the available log count change.
                                    if (!(pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[ii].bSortOnLSN))
                                    {
                                        GetLogIndexRestoreAvailable(strFullBackTime, lastRecoveryId, blastLsn,
                                                                    pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[ii].cLogs,
                                                                    pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[ii].pByVLogSet,
                                                                    ref pLogByVDisk.pOneLog[i].nLogByVDiskStartIndex,
                                                                    ref nCount);
                                    }
                                    else
                                    {
                                        GetLogIndexRestoreOnLSN(blastLsn, pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[ii].cLogs,
                                                                pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[ii].pByVLogSet,
                                                                ref pLogByVDisk.pOneLog[i].nLogByVDiskStartIndex);
                                    }

                                    //Seet the LogSet Count
                                    if (restoreIn.nLogBkCount == -1)
                                    {
                                        // A requested count of -1 means "all remaining logs". For
                                        // example, with nCount 10 and start index 3, the count is
                                        // 7.
                                        pLogByVDisk.pOneLog[i].nLogByVDiskCount = (int)(nCount - pLogByVDisk.pOneLog[i].nLogByVDiskStartIndex);

                                    }
                                    else
                                    {
                                        // An explicit count must fit after the start index. For
                                        // example, start 3 with a request of 5 needs at least 8
                                        // logs; with 7 logs the command stops with an
                                        // InvalidArgument error.
                                        if (nCount < (restoreIn.nLogBkCount + pLogByVDisk.pOneLog[i].nLogByVDiskStartIndex))
                                        {
                                            string strErrorMsg = "\nThe number of logs to be applied using -TransLogsToApply switch are not available in Backup set. Enter the appropriate value using -TransLogsToApply option.\n";
                                            cmd.WriteObject(strErrorMsg);
                                            this.ThrowTerminatingError(new ErrorRecord(new Exception(strErrorMsg), "Invalid Number of Transaction Logs", ErrorCategory.InvalidArgument, cmd));
                                            return false;
                                        }
                                        pLogByVDisk.pOneLog[i].nLogByVDiskCount = restoreIn.nLogBkCount;
                                    }

                                    // From here on, nCount is the exclusive end index of the
                                    // chosen logs (start + count). For example, 3 + 5 gives 8, so
                                    // logs 3 to 7 are used.
                                    nCount = (int)(pLogByVDisk.pOneLog[i].nLogByVDiskCount + pLogByVDisk.pOneLog[i].nLogByVDiskStartIndex);


                                    //Check for Point-in-time Restore
                                    if (restoreIn.bPointInTime == true)
                                    {
                                        // Point in time is applied only when this entry's name
                                        // equals one of the requested databases. On a
                                        // mismatch the point-in-time setup is skipped for this
                                        // entry.
                                        if (!Array.Exists(m_PSRstrData.m_strDatabasename, n => n.ToLower().Trim() == pByVdiskSet.ppwszDbName[i].ToLower().Trim()))
                                        {
                                            break;
                                        }

                                        //Get the Point-in-time value
                                        timeRefNow = SMHelper.SMHelper.GetPointinTimeDateTime(wszPointInTime);
                                        
                                        //Validate the Point-in-time
                                        //Get the full backup start time
                                        if (pByVdiskSet.IsBkIntervalValid(i))
                                        {
                                            fristPit = pByVdiskSet.GetBkIntervalStart(i);
                                        }
                                        //For backwards compatibility
                                        else
                                        {
                                            // Full backups without a valid interval fall back to
                                            // parsing the caller's strFullBackTime string.
                                            fristPit = SMHelper.SMHelper.GetDateTime(strFullBackTime);
                                        }
                                        
                                        //Get the ending log's starting time
                                        //If there is no backwards compatiblity with the old Backup timestamp, add the else part. Same implementation diff sets.
                                        SmSqlDataSetBackup backup = pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[ii].pByVLogSet[nCount - 1];
                                        // The upper bound is the start time of the last chosen log
                                        // (index nCount - 1), not its end time. A target after
                                        // that log's start is rejected.
                                        if(backup.IsBkIntervalValid())
                                        {
                                            lastPit = backup.GetBkIntervalStart();
                                        }
                                        //For backwards compatibility
                                        else
                                        {
                                            lastPit = SMHelper.SMHelper.GetDateTime(backup.wszTimeStamp); 
                                        }

                                        // The target must lie between the full backup start and
                                        // the last chosen log's start, both bounds included.
                                        // ValidatePointInTime has already written its own message
                                        // before this error is raised.
                                        if (ValidatePointInTime(fristPit, lastPit, timeRefNow) != true)
                                        {
                                            string strErrorMsg = "\r\nThe Point-in-time restore value specified is not valid.\n";
                                            cmd.WriteObject(strErrorMsg);
                                            this.ThrowTerminatingError(new ErrorRecord(new Exception(strErrorMsg), "Invalid Value for Point in Time Restore", ErrorCategory.InvalidArgument, cmd));
                                            return false;
                                        }

                                        //Set the nLogCount
                                        int nLogCount = 0;

                                        // GetLogsToApply scans logs 0 to nCount-1 and reads start
                                        // times the same way as lastPit. Because the target is not
                                        // after lastPit, the scan finds a log at or before index
                                        // nCount-1.
                                        bool bLogsAvailable = GetLogsToApply(timeRefNow,
                                                                              (UInt64)nCount,
                                                                              pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[ii].pByVLogSet,
                                                                              ref nLogCount);
                                        if (bLogsAvailable != true)
                                        {
                                            string strErrorMsg = "\nThe Point-in-time restore value specified is not valid. Can not locate the appropriate logs for the specified Point-in-time value in the available transaction logs.\n";
                                            cmd.WriteObject(strErrorMsg);
                                            this.ThrowTerminatingError(new ErrorRecord(new Exception(strErrorMsg), "Invalid Value for Point-in-Time Restore", ErrorCategory.InvalidArgument, cmd));
                                            return false;
                                        }

                                        // GetLogsToApply returns an absolute position (index + 1),
                                        // so the start index is subtracted. For example, nLogCount
                                        // 6 with start 3 gives a count of 3, which covers logs 3
                                        // to 5.
                                        pLogByVDisk.pOneLog[i].nLogByVDiskCount = (int)(nLogCount - pLogByVDisk.pOneLog[i].nLogByVDiskStartIndex);

                                        // Here nCount is still the end index from the count step.
                                        // The new count is checked against it before the
                                        // point-in-time fields are set.
                                        if (nCount < pLogByVDisk.pOneLog[i].nLogByVDiskCount)
                                        {
                                            string strErrorMsg = "\nCan not apply the Point-in-time restore value to the specified transaction logs. Verify the arguments specified for -TransLogsToApply and -PointInTime options are appropriate.\n";
                                            cmd.WriteObject(strErrorMsg);
                                            this.ThrowTerminatingError(new ErrorRecord(new Exception(strErrorMsg), "Invalid Value for Point-in-Time Restore", ErrorCategory.InvalidArgument, cmd));
                                            return false;
                                        }

                                        pLogByVDisk.pOneLog[i].bPointInTime = true;
                                        // The target is stored twice: as an OLE Automation date
                                        // (days since 30 December 1899 as a double) and as the
                                        // original string.
                                        pLogByVDisk.pOneLog[i].dblPointInTime = timeRefNow.ToOADate();
                                        pLogByVDisk.pOneLog[i].wszPointInTime = wszPointInTime;
                                    }
                                    // Stops at the first database in this instance whose name
                                    // matches. Any later duplicates are ignored.
                                    break;
                                }
                            }
                            // Leaves the instance loop after the first instance whose name
                            // matches, even if no database in it matched. Such an entry keeps the
                            // -1 markers.
                            break;
                        }
                    }
                }

                // Returns true even when some entries found no matching log set, so callers must
                // check nLogSetInstanceIndex for -1.
                return true;
            }
            finally 
            {
                // Runs on every exit path, including the terminating errors above.
                cmd.WriteDebug("GetByVDiskLogBackupStartIndex-end");
            }
        }




        /// <summary>
        /// Compute the start and end index of the logs to be restored when restoring to a mark.
        /// </summary>
        public bool GetByVDiskLogRestoreToMark(ref SmSqlRestoreLogByVdisk pLogByVDisk, ref string strFullBackTime, SmSqlDataSetByVdiskLogs pLogsByVdisk, SmSqlDataSetByVdisk pByVdiskSet, SmSqlRestoreDatabase rstDb)
        {
            try 
            {
                cmd.WriteDebug("GetByVDiskLogRestoreToMark-begin");
                DateTime fristPit;
                DateTime lastPit;
                
                // As in the start-index method, a null input returns false before any state
                // changes.
                if ((pLogsByVdisk == null) || (pLogsByVdisk == null) || (pByVdiskSet == null))
                {
                    return false;
                }

                // Lowercases the requested names in place on the shared m_PSRstrData. Later code
                // that reads m_strDatabasename sees the lowercased values. The Array.IndexOf test
                // below depends on this, and since it does not trim, names with surrounding spaces
                // will not match.
                for (int idx = 0; idx < this.m_PSRstrData.m_strDatabasename.Length; idx++)
                {
                    this.m_PSRstrData.m_strDatabasename[idx] = this.m_PSRstrData.m_strDatabasename[idx].ToLower();
                }
                string instanceName;
                string instanceNameTemp;
                
                for (UInt64 i = 0; i < pByVdiskSet.cByVdiskDbs; i++)
                {
                  
                    // Unlike GetByVDiskLogBackupStartIndex, there is no break after an instance
                    // match, so every instance whose name matches is searched.
                    for (int j = 0; j < (long)pLogsByVdisk.cByVInstance; j++)
                    {
                        instanceName = pByVdiskSet.ppwszInstance[i];
                        int idx = instanceName.IndexOf("\\");
                        if (idx != -1)
                        {
                            instanceNameTemp = instanceName.Substring(idx + 1);
                        }
                        else
                        {
                            instanceNameTemp = pByVdiskSet.ppwszInstance[i];
                        }
                        if (pLogsByVdisk.pByVInstanceSet[j].wszInstance.ToLower() == instanceNameTemp.ToLower())
                        {
                            for (int ii = 0; ii < (long)pLogsByVdisk.pByVInstanceSet[j].cByVDbs; ii++)
                            {
                                // An entry is only updated when three names agree: the log set's
                                // database, the full backup's database at position i, and the
                                // restore target rstDb.strDBName.
                                if (pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[ii].wszDbName.ToLower().Trim() == pByVdiskSet.ppwszDbName[i].ToLower().Trim() && pByVdiskSet.ppwszDbName[i].ToLower().Trim().Trim() == rstDb.strDBName.ToLower().Trim().Trim())
                                {
                                    if (Array.IndexOf(this.m_PSRstrData.m_strDatabasename, pByVdiskSet.ppwszDbName[i].ToLower()) > -1)
                                    {
                                        // Reads the start and count that
                                        // GetByVDiskLogBackupStartIndex stored in pLogByVDisk.
                                        // That method must therefore have filled pLogByVDisk for
                                        // this same pByVdiskSet first, and nCount here is the
                                        // exclusive end index.
                                        int nCount = (int)(pLogByVDisk.pOneLog[i].nLogByVDiskCount + pLogByVDisk.pOneLog[i].nLogByVDiskStartIndex);
                                        
                                        //Get the full backup start time
                                        if (pByVdiskSet.IsBkIntervalValid(i))
                                        {
                                            fristPit = pByVdiskSet.GetBkIntervalStart(i);
                                        }
                                            //For backwards compatibility
                                        else
                                        {
                                            fristPit = SMHelper.SMHelper.GetDateTime(strFullBackTime);
                                        }
                                        
                                        //Get the ending log's starting time
                                        //If there is no backwards compatiblity with the old Backup timestamp, add the else part. Same implementation diff sets.
                                        SmSqlDataSetBackup backup = pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[ii].pByVLogSet[nCount - 1];
                                        if (backup.IsBkIntervalValid())
                                        {
                                            lastPit = backup.GetBkIntervalStart();
                                        }
                                            //For backwards compatibility
                                        else
                                        {
                                            lastPit = SMHelper.SMHelper.GetDateTime(backup.wszTimeStamp);
                                        }
                                        

                                        //Check for Point-in-time Restore
                                        if (!string.IsNullOrEmpty(rstDb.strMarkTime))
                                        {
                                            //Get the Point-in-time value 
                                            DateTime timeRefNow = GetRestoreToMarkTime(rstDb.strMarkTime);

                                            // The mark time is only checked when more than one log
                                            // is chosen and the full backup starts before the last
                                            // log. For example, with nCount 1 the mark fields are
                                            // still set below, but no time check is done and the
                                            // count is not trimmed.
                                            if (nCount > 1)
                                            {
                                                if (fristPit < lastPit)
                                                {
                                                    //Validate the Point-in-time
                                                    if (this.ValidatePointInTime(fristPit, lastPit, timeRefNow) != true)
                                                    {
                                                        string strErrorMsg = "\r\n Restore to Mark Time value specified is not valid.\n";
                                                        cmd.WriteObject(strErrorMsg);
                                                        this.ThrowTerminatingError(new ErrorRecord(new Exception(strErrorMsg), "Restore to Mark Time value specified is not valid.", ErrorCategory.InvalidArgument, cmd));
                                                        return false;
                                                    }

                                                    //Set the nLogCount
                                                    int nLogCount = 0;

                                                    // Works like the point-in-time path: it finds the
                                                    // first log starting at or after the mark time, and
                                                    // the count is then trimmed to end at that log.
                                                    bool bLogsAvailable = GetLogsToApply(timeRefNow,
                                                                                          (UInt64)nCount,
                                                                                          pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[ii].pByVLogSet,
                                                                                          ref nLogCount);
                                                    if (bLogsAvailable != true)
                                                    {
                                                        string strErrorMsg = "\nRestore to Mark Time value specified is not valid. Can not locate the appropriate logs for the specified Restore to Mark Time value in the available transaction logs.\n";
                                                        cmd.WriteObject(strErrorMsg);
                                                        this.ThrowTerminatingError(new ErrorRecord(new Exception(strErrorMsg), "Invalid Value for Restore to Mark Time", ErrorCategory.InvalidArgument, cmd));
                                                        return false;
                                                    }

                                                    // nLogCount is an absolute position, so the start
                                                    // index is subtracted. For example, nLogCount 5 with
                                                    // start 2 gives a count of 3.
                                                    pLogByVDisk.pOneLog[i].nLogByVDiskCount = (int)(nLogCount - pLogByVDisk.pOneLog[i].nLogByVDiskStartIndex);

                                                    if (nCount < pLogByVDisk.pOneLog[i].nLogByVDiskCount)
                                                    {
                                                        string strErrorMsg = "\nCan not apply the Restore to Mark Time value to the specified transaction logs. Verify the arguments specified for -TransLogsToApply and -PointInTime options are appropriate.\n";
                                                        cmd.WriteObject(strErrorMsg);
                                                        this.ThrowTerminatingError(new ErrorRecord(new Exception(strErrorMsg), "Invalid Value for Restore to Mark Time", ErrorCategory.InvalidArgument, cmd));
                                                        return false;
                                                    }
                                                }
                                            }
                                        }

                                        // The mark settings below are written for every matching
                                        // entry, whether or not a mark time was given or checked.
                                        string infoMessage = "Restore to Mark ByVdisk:"+ rstDb.strDBName + " Mark:" + rstDb.strMarkName + " MarkTime:" + rstDb.strMarkTime;
                                        cmd.WriteVerbose(infoMessage);
                                        pLogByVDisk.pOneLog[i].bUseRestoreToMark = true;
                                        // Whether the restore stops just before the mark or at it
                                        // comes from this object's RestoreBeforeMark setting, not
                                        // from rstDb.
                                        pLogByVDisk.pOneLog[i].bRestoreBeforeMark = this.RestoreBeforeMark;
                                        pLogByVDisk.pOneLog[i].wszMarkName = rstDb.strMarkName;
                                        pLogByVDisk.pOneLog[i].wszMarkTime = rstDb.strMarkTime;

                                        // Stops at the first matching database in this instance.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                string strMessage = e.Message;
                // Any exception raised inside the try is reported through SmSqlErrorPs with
                // category ObjectNotFound, and the method then returns false. This includes the
                // terminating errors above.
                SmSqlErrorPs.WriteException(cmd, e, strMessage, ErrorCategory.ObjectNotFound, strMessage, apicontext);
            }
            finally 
            {
                cmd.WriteDebug("GetByVDiskLogRestoreToMark-end");
            }
            // Reached only after the catch block has handled an exception.
            return false;   
        }



        //Get the Logs to apply for the given restore point in time.
        public bool GetLogsToApply(DateTime pointintime, 
                                   ulong cLogSets,
                                   SmSqlDataSetBackup[] pLogSet,
                                   ref int nLogCount)
        {
            try
            {
                cmd.WriteDebug("GetLogsToApply-begin");            
                bool bRet = false;
            
                // Scans logs in array order, so the array is expected to be in time order.
                // Example: for logs starting at 10:00, 10:15 and 10:30, a target of 10:20 stops at
                // index 2 and gives nLogCount 3. A target of exactly 10:15 stops at index 1 and
                // gives nLogCount 2.
                for (ulong i = 0; i < cLogSets; i++)
                {
                    DateTime dt;

                    //Get the backup start time
                    if (pLogSet[i].IsBkIntervalValid())
                    {
                        dt = pLogSet[i].GetBkIntervalStart();
                    }
                    //For backwards compatibility
                    else
                    {
                        dt = SMHelper.SMHelper.GetDateTime(pLogSet[i].wszTimeStamp); 
                    }
                    // A log matches when it starts at or after the target, so the log containing
                    // the target is the one before it, and all logs up to and including the match
                    // are counted.
                    if (((pointintime - dt).TotalSeconds) <= 0)
                    {
                        nLogCount = (int)(i + 1);
                        bRet = true;
                        break;
                    }

                }

                // Returns false, and leaves nLogCount unchanged, when the target is later than the
                // start of every log checked. This includes the case cLogSets = 0.
                return bRet;
            }
            finally 
            {
                cmd.WriteDebug("GetLogsToApply-end");
            }
        }


        //Time Range Validation
        bool ValidatePointInTime(DateTime firstTime, DateTime lastTime, DateTime Pit)
        {
            try 
            {
                cmd.WriteDebug("ValidatePointInTime-begin");
                // The range is inclusive at both ends. Example: with first 09:00 and last 11:00,
                // the values 09:00, 10:00 and 11:00 pass, while 08:59 and 11:01 fail.
                TimeSpan val = Pit - firstTime;
                if (val.TotalSeconds < 0)
                {
                    // The messages go to the output pipeline through WriteObject, not to the error
                    // stream, and the caller raises its own error afterwards.
                    cmd.WriteObject("\r\nThe time specified is less than the minimum point in time allowed. Time corrected.");
                    return false;
                }

                TimeSpan val1 = Pit - lastTime;
                // Only a strictly positive difference fails, so a target equal to lastTime is
                // accepted.
                if (val1.TotalSeconds > 0)
                {
                    cmd.WriteObject("\r\nThe time specified is greater than the maximum point in time allowed. Time corrected.");
                    return false;
                }
                return true;
            }
            finally 
            {
                cmd.WriteDebug("ValidatePointInTime-end");
            }

        }


        /// <summary>
        /// Method that invokes the restore operation through the asynchronous invoker
        /// </summary>
        /// <returns>True if the restore operation was invoked successfully</returns>
        public bool InvokeOperation(SmSqlRestoreIn restoreIn, SmSqlDataSetDatabases restoreDbSet)
        {
            try
            {
                cmd.WriteDebug("restore-backup::Invoke-begin");
                // The invoker gets the restore agent and the running cmdlet, so output and errors
                // from the asynchronous work go through cmd.
                SMSQLAsyncInvoker invoker = new SMSQLAsyncInvoker(m_RstrAgent, cmd, SmTaskType.restore);
                invoker.apicontext = apicontext;
                invoker.SetBackupVerificationInputData(restoreIn, restoreDbSet);
                // The inputs are set and LoadInvoker is called before StartInvoke. The result of
                // StartInvoke is returned unchanged.
                invoker.LoadInvoker();
                bool bRet =  invoker.StartInvoke();
                return bRet; 
                
            }
            catch (Exception e)
            {
                // Failures are written as a non-terminating error with the formatted exception
                // details, so the pipeline continues and the caller only sees false.
                cmd.WriteError(new ErrorRecord(new Exception("An Error occurred while invoking restore." +
                        "Please retry the operation." + "Details : " + SMSQLClientCommon.SMSQLErrorHandler.Format(e)), "Error: restore-backup ", ErrorCategory.InvalidResult, cmd));
                return false;
            }
            finally 
            {
                cmd.WriteDebug("restore-backup::Invoke-end");
            }
        }

        /// <summary>
        /// SnapManager for SQL Dispose function
        /// </summary>
        public void Dispose()
        {
            //Release all the resources from the proxy
            try
            {
                // The provider cache is flushed only on the first call. Any exception from the
                // flush is swallowed.
                if (!bDisposed)
                {
                    GaldaLor.SnapManager.SMSQLServices.SmSqlServiceFactory.FlushProviderCache();
                }
            }
            catch
            {
            }
            finally
            {
                // These run even when the flush throws, so later Dispose calls skip the flush and
                // m_RstrAgent is always released.
                m_RstrAgent = null;
                bDisposed = true;
            }
        }

        /// <summary>
        /// This and the wrappers below have the same names and signatures as Cmdlet members. A call
        /// made through a SMSQLPSRestore reference goes to the wrapped cmd object and not to this
        /// object's own Cmdlet base.
        /// </summary>
        public bool ShouldContinue(string query, string caption)
        {
            return this.cmd.ShouldContinue(query, caption);
        }

        public bool ShouldContinue(string query, string caption, ref bool yesToAll, ref bool noToAll)
        {
            return this.cmd.ShouldContinue(query, caption, ref yesToAll, ref noToAll);
        }

        public bool ShouldProcess(string target)
        {
            return this.cmd.ShouldProcess(target);
        }

        public bool ShouldProcess(string target, string action)
        {
            return this.cmd.ShouldProcess(target, action);
        }

        public bool ShouldProcess(string verboseDescription, string verboseWarning, string caption)
        {
            return this.cmd.ShouldProcess(verboseDescription, verboseWarning, caption);
        }

        public bool ShouldProcess(string verboseDescription, string verboseWarning, string caption, out ShouldProcessReason shouldProcessReason)
        {
            return this.cmd.ShouldProcess(verboseDescription, verboseWarning, caption, out shouldProcessReason);
        }

        /// <summary>
        /// Used by the log-selection methods above, so their terminating errors are raised through
        /// cmd.
        /// </summary>
        public void ThrowTerminatingError(ErrorRecord errorRecord)
        {
            this.cmd.ThrowTerminatingError(errorRecord);
        }

        public void WriteCommandDetail(string text)
        {
            this.cmd.WriteCommandDetail(text);
        }

        public void WriteDebug(string text)
        {
            this.cmd.WriteDebug(text);
        }

        public void WriteError(ErrorRecord errorRecord)
        {
            this.cmd.WriteError(errorRecord);
        }

        public void WriteObject(object sendToPipeline)
        {
            this.cmd.WriteObject(sendToPipeline);
        }

        public void WriteObject(object sendToPipeline, bool enumerateCollection)
        {
            this.cmd.WriteObject(sendToPipeline, enumerateCollection);
        }

        public void WriteProgress(ProgressRecord progressRecord)
        {
            this.cmd.WriteProgress(progressRecord);
        }

        public void WriteVerbose(string text)
        {
            this.cmd.WriteVerbose(text);
        }

        public void WriteWarning(string text)
        {
            this.cmd.WriteWarning(text);
        }


        /// <summary>
        /// Builds a new single-database dataset from the database, filegroup and full backup that
        /// the index arguments select in pDataset. The result always has one filegroup holding one
        /// full backup. When bByVdisk is true, the database name comes from by-vdisk entry
        /// m_nVDiskID and the log data comes from CopyByVDiskLogBackup; otherwise the database's
        /// own name and log timestamps are used. The return value is always 0.
        /// </summary>
        uint CopySingleDbSetDataStructureEx(ref SmSqlDataSetDatabase ppData, ref SmSqlDataSetInstances pDataset, int m_nInstanceIndex, int m_nDbIndex, int m_nFileGroupIndex, int m_nFullBkIndex, bool bByVdisk, int m_nVDiskID)
        {
            uint lReturn = 0; 
            ppData = new SmSqlDataSetDatabase();

            if(bByVdisk)
            {
                // In by-vdisk mode the name comes from the selected full backup's by-vdisk entry
                // at m_nVDiskID, not from the database record itself.
                if(!string.IsNullOrEmpty(pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pFGSet[m_nFileGroupIndex].pFullSet[m_nFullBkIndex].pByVdiskSet.ppwszDbName[m_nVDiskID]))
                {
                    ppData.wszDbName = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pFGSet[m_nFileGroupIndex].pFullSet[m_nFullBkIndex].pByVdiskSet.ppwszDbName[m_nVDiskID];
                }
                if (!string.IsNullOrEmpty(pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].wszDbSIFDir))
                {
                    ppData.wszDbSIFDir = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].wszDbSIFDir;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].wszDbName))
                {
                    ppData.wszDbName = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].wszDbName;
                }
                if (!string.IsNullOrEmpty(pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].wszDbSIFDir))
                {
                    ppData.wszDbSIFDir = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].wszDbSIFDir;
                }
            }
            // The copy keeps only the selected filegroup and full backup, so the output indexes
            // are always 0, whatever the source indexes were.
            ppData.cFGs = 1;
            ppData.pFGSet = new SmSqlDataSetFileGroup[ppData.cFGs];
            ppData.pFGSet[0] = new SmSqlDataSetFileGroup();
            if (!string.IsNullOrEmpty(pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pFGSet[m_nFileGroupIndex].wszFGName))
            {
                ppData.pFGSet[0].wszFGName = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pFGSet[m_nFileGroupIndex].wszFGName;
            }
            ppData.pFGSet[0].cSets = 1;
            ppData.pFGSet[0].pFullSet = new SmSqlDataSetBackup[ppData.pFGSet[0].cSets];
            // The full backup object is always created; its timestamp is copied only when one
            // exists. The assignments after this block depend on the object being there.
            ppData.pFGSet[0].pFullSet[0] = new SmSqlDataSetBackup();
            if (!string.IsNullOrEmpty(pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pFGSet[m_nFileGroupIndex].pFullSet[m_nFullBkIndex].wszTimeStamp))
            {
                ppData.pFGSet[0].pFullSet[0].wszTimeStamp = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pFGSet[m_nFileGroupIndex].pFullSet[m_nFullBkIndex].wszTimeStamp;
            }
            // The stream flag and SQL version are copied whether or not a timestamp exists.
            ppData.pFGSet[0].pFullSet[0].bStreamBased = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pFGSet[m_nFileGroupIndex].pFullSet[m_nFullBkIndex].bStreamBased;
            ppData.pFGSet[0].pFullSet[0].lSqlDbVersion = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pFGSet[m_nFileGroupIndex].pFullSet[m_nFullBkIndex].lSqlDbVersion;

            if (!bByVdisk)
            {
                // Regular log backups are copied by timestamp only. Every other field of each new
                // SmSqlDataSetBackup keeps its default value.
                ppData.cLogSets = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].cLogSets;
                ppData.pLogSet = new SmSqlDataSetBackup[ppData.cLogSets];
                for (UInt64 k = 0; k < ppData.cLogSets; k++)
                {
                    ppData.pLogSet[k] = new SmSqlDataSetBackup();
                    ppData.pLogSet[k].wszTimeStamp = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pLogSet[k].wszTimeStamp;
                }
            }
            else
            {
                SmSqlDataSetByVdisk byVdisk = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pFGSet[m_nFileGroupIndex].pFullSet[m_nFullBkIndex].pByVdiskSet;
                if (byVdisk != null)
                {
                    // Instance, name and SQL version are copied per database. The size, LSN, date,
                    // fork and recovery-id arrays are allocated to the same length but left at
                    // default values (0, false or null).
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet = new SmSqlDataSetByVdisk();
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.cByVdiskDbs = byVdisk.cByVdiskDbs;
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.ppwszDbName = new string[byVdisk.cByVdiskDbs];
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.ppwszInstance = new string[byVdisk.cByVdiskDbs];
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.plSqlDbVersion = new int[byVdisk.cByVdiskDbs];
                    for (ulong k = 0; k < byVdisk.cByVdiskDbs; k++)
                    {
                        ppData.pFGSet[0].pFullSet[0].pByVdiskSet.ppwszInstance[k] = byVdisk.ppwszInstance[k];
                        ppData.pFGSet[0].pFullSet[0].pByVdiskSet.ppwszDbName[k] = byVdisk.ppwszDbName[k];
                        ppData.pFGSet[0].pFullSet[0].pByVdiskSet.plSqlDbVersion[k] = byVdisk.plSqlDbVersion[k];
                    }
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.pnBackupSize = new Int64[byVdisk.cByVdiskDbs];
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.pnFirstLSN = new decimal[byVdisk.cByVdiskDbs];
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.pnLastLSN = new decimal[byVdisk.cByVdiskDbs];
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.pbkStartDate = new Double[byVdisk.cByVdiskDbs];
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.pbkFinishDate = new Double[byVdisk.cByVdiskDbs];
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.pbHasForkLSN = new bool[byVdisk.cByVdiskDbs];
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.ppwszFirstRecoveryId = new string[byVdisk.cByVdiskDbs];
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.ppwszLastRecoveryId = new string[byVdisk.cByVdiskDbs];

                }
                // The by-vdisk log sets are filled by CopyByVDiskLogBackup into
                // ppData.pLogsByVdisk from the same instance, database, filegroup and full backup
                // indexes.
                CopyByVDiskLogBackup(ref ppData.pLogsByVdisk, ref pDataset, m_nInstanceIndex, m_nDbIndex, m_nFileGroupIndex, m_nFullBkIndex);
            }
            // lReturn is never changed after it is set, so callers always receive 0.
            return lReturn;
        }

    }
}
