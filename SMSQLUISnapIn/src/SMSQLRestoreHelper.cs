/*
 * Helpers for a database restore UI that pick which transaction log backups can follow a chosen
 * full backup and that build the SmSqlRestoreDbIn restore request. GetByVDiskLogBackupStartIndex
 * matches each database of a by-Vdisk backup to its log set by instance and database name. It then
 * finds the first usable log either by LSN (GetLogIndexRestoreOnLSN) or by timestamp and recovery
 * fork (GetLogIndexRestoreAvailable, which uses GetTimestampTimePart). PrepareRestore copies the
 * provider's selected indexes, the form's restore data and stored configuration options into the
 * request, resolving the original host through GetHostNamesBySmSqlDataSetInstances. Most problems
 * are shown in message boxes; permission failures from the LSN check are thrown instead.
 */
using System;
using GaldaLor.SnapManager.SMSQLServices;
using System.Windows.Forms;
using SMSQLClientCommon;
using SMHelper;
using System.Security.Policy;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Stateless static helpers; the only shared state is the static m_bShowNoLogbackupsPopup field
    /// near the end.
    /// </summary>
    public class SMSQLRestoreHelper
    {
        /// <summary>
        /// Builds a display string of distinct disk entries followed by the total entry count, e.g.
        /// {"E","F","E"} gives "E:, F:, Total 3". A null array throws on Length.
        /// </summary>
        public static void GetBackupDiskList(string[] ppwszDiskList, ref string strDisk)
        {
            // The ref target is reset, so any text the caller passed in is discarded.
            strDisk = "";
            int numOfDisks = ppwszDiskList.Length;
            for (int i = 0; i < numOfDisks; i++)
            {
                // Duplicate test is a substring search over the text built so far, so an entry is
                // skipped if its characters already appear anywhere in it, not only as a whole
                // entry.
                if (strDisk.IndexOf(ppwszDiskList[i]) == -1)
                {
                    strDisk += ppwszDiskList[i];
                    // One-character entries get a colon appended ("E" becomes "E:"); longer
                    // entries are added as they are.
                    if (ppwszDiskList[i].Length == 1)
                    {

                        strDisk += ":, ";
                    }
                    else
                    {
                        strDisk += ", ";
                    }
                }
            }
            // The total counts every input entry, including the ones skipped above, so it can
            // exceed the number of names listed.
            strDisk += "Total ";
            strDisk += numOfDisks.ToString();
        }

        /// <summary>
        /// Returns exactly LENGTH_TIMESTAMP characters. A longer input drops its first character
        /// and takes the next LENGTH_TIMESTAMP; an input of exactly that length is returned whole;
        /// a shorter one makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        public static string GetTimestampTimePart(string strRetentionAndTime)
        {
            int iLen = strRetentionAndTime.Length;
            if (iLen > SMSQLKeyStrings.LENGTH_TIMESTAMP)
            {
                return strRetentionAndTime.Substring(1, SMSQLKeyStrings.LENGTH_TIMESTAMP);
            }
            else
            {
                return strRetentionAndTime.Substring(0, SMSQLKeyStrings.LENGTH_TIMESTAMP);
            }
        }

        /// <summary>
        /// Sets nIndex to the first log at or after the full backup time whose recovery fork and
        /// LSN range fit the full backup, and sets endIndex to where the unbroken LSN chain from
        /// there stops. It returns true when the timestamp search found a log, even if the fork/LSN
        /// walk then rejects it. The caller treats endIndex - nIndex as the number of logs to
        /// apply.
        /// </summary>
        public static bool GetLogIndexRestoreAvailable(string strFullBackTime, string strFullBkupLastRecoveryForkId, decimal nFullBkupLastLSN,
                                                Int32 cLogSets, ref SmSqlDataSetBackup[] pLogSet, ref Int32 nIndex, ref Int32 endIndex)
        {
            bool bValid = false;
            bool hasError = false;

            string strErrorMsg = string.Empty;
            // cLogSets means "no usable log"; it stays this way unless the timestamp loop breaks
            // on a match.
            nIndex = cLogSets;
            // pLogSet is expected to be ordered by time, since the first log not older than the
            // full backup is taken as the start.
            for (int i = 0; i < cLogSets; i++)
            {
                try
                {
                    string strLogTime = GetTimestampTimePart(pLogSet[i].wszTimeStamp);
                    string strFullTime = GetTimestampTimePart(strFullBackTime);
                    DateTime LogDateTime = SMHelper.SMHelper.GetDateTime(strLogTime);
                    DateTime FullDateTime = SMHelper.SMHelper.GetDateTime(strFullTime);
                    if (LogDateTime >= FullDateTime)
                    {
                        nIndex = i;
                        bValid = true;
                        break;
                    }
                }
                catch (Exception ex)
                {
                    hasError = true;
                    if (ex != null)
                    {
                        strErrorMsg = SMSQLErrorHandler.Format(ex);
                    }
                }
                catch
                {
                    hasError = true;
                    strErrorMsg = "Unknown Error";
                }
            }

            // At most one warning dialog is shown, however many entries failed.
            if (hasError)
            {
                string strError = "An Error occured while processing transaction log backup timestamps.\n";

                if (!string.IsNullOrEmpty(strErrorMsg))
                {
                    strError += strErrorMsg;
                }
                SMSQLErrorHandler.ProcessSmSqlException(strError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Starting from the timestamp match, the log must share the full backup's recovery
            // fork (compared case-insensitively) and its [nFirstLSN, nLastLSN] range must contain
            // the full backup's last LSN.
            if (nIndex < cLogSets)
            {

                while ((String.Compare(pLogSet[nIndex].wszLastRecoveryId, strFullBkupLastRecoveryForkId, true) != 0) ||
                      ((nFullBkupLastLSN < pLogSet[nIndex].nFirstLSN) || (nFullBkupLastLSN > pLogSet[nIndex].nLastLSN)))
                {
                    // The walk can only advance to a neighbouring log with the identical timestamp
                    // string; any other mismatch ends the search.
                    if ((nIndex + 1 < cLogSets) && (pLogSet[nIndex].wszTimeStamp == pLogSet[nIndex + 1].wszTimeStamp))
                    {
                        nIndex += 1;
                    }
                    else
                    {
                        // Setting both indexes to cLogSets makes the caller's count endIndex -
                        // nIndex come out as zero logs.
                        nIndex = cLogSets;
                        endIndex = cLogSets;
                        return bValid;
                    }
                }
            }

            // The chain ends at the first later log that has a fork LSN or whose nFirstLSN differs
            // from the previous log's nLastLSN. If none does, endIndex keeps the value the caller
            // passed in (the log count), so every remaining log is included.
            for (int i = nIndex + 1; i < cLogSets; i++)
            {
                if (pLogSet[i].bHasForkLSN ||
                        ((pLogSet[i - 1].nLastLSN) != pLogSet[i].nFirstLSN))
                {
                    endIndex = i;
                    break;
                }
            }
            return bValid;
        }

        /// <summary>
        /// Returns true when time X is at or after time Y. Both strings are read by fixed position:
        /// month 0-1, day 3-4, year 6-9, hour 11-12, minute 14-15, second 17-18. The characters
        /// between fields are not checked, and strings shorter than 19 characters throw.
        /// </summary>
        public static bool CompareTimeString(string strTimeX, string strTimeY)
        {
            // Each value starts at DateTime's default (year 1, January 1, midnight), which is why
            // one is subtracted from year, month and day before they are added.
            DateTime X = new DateTime();
            DateTime Y = new DateTime();

            X = X.AddHours(Convert.ToDouble(strTimeX.Substring(11, 2)));	//hour
            X = X.AddMinutes(Convert.ToDouble(strTimeX.Substring(14, 2)));	//minutes
            X = X.AddSeconds(Convert.ToDouble(strTimeX.Substring(17, 2)));	//second
            X = X.AddYears(Convert.ToInt32(strTimeX.Substring(6, 4)) - 1);	//year
            X = X.AddMonths(Convert.ToInt32(strTimeX.Substring(0, 2)) - 1);	//month
            X = X.AddDays(Convert.ToDouble(strTimeX.Substring(3, 2)) - 1);	//day

            Y = Y.AddHours(Convert.ToDouble(strTimeY.Substring(11, 2)));	//hour
            Y = Y.AddMinutes(Convert.ToDouble(strTimeY.Substring(14, 2)));	//minutes
            Y = Y.AddSeconds(Convert.ToDouble(strTimeY.Substring(17, 2)));	//second
            Y = Y.AddYears(Convert.ToInt32(strTimeY.Substring(6, 4)) - 1);	//year
            Y = Y.AddMonths(Convert.ToInt32(strTimeY.Substring(0, 2)) - 1);	//month
            Y = Y.AddDays(Convert.ToDouble(strTimeY.Substring(3, 2)) - 1);	//day

            if (X >= Y)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Builds pLogByVDisk with one entry per database in pByVdiskSet, giving each database's
        /// matching log set (instance and database index) and the start index and count of its
        /// applicable log backups. Exceptions from the permission check propagate to the caller.
        /// The method returns true whenever it does not return early or throw.
        /// </summary>
        public static bool GetByVDiskLogBackupStartIndex(ref SmSqlRestoreLogByVdisk pLogByVDisk, string strFullBackTime, ref SmSqlDataSetByVdiskLogs pLogsByVdisk, ref SmSqlDataSetByVdisk pByVdiskSet)
        {

            pLogByVDisk = null;

            pLogByVDisk = new SmSqlRestoreLogByVdisk();
            if (null == pLogByVDisk)
            {
                MessageBox.Show("OUT OF MEMORY.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
            // Entries are indexed like pByVdiskSet's parallel arrays (pnLastLSN, ppwszInstance,
            // ppwszDbName, ...), so entry i always describes database i.
            pLogByVDisk.cByVdiskDbs = pByVdiskSet.cByVdiskDbs;
            pLogByVDisk.pOneLog = new SmSqlRestoreLogOneByVdisk[pLogByVDisk.cByVdiskDbs];
            for (int i = 0; i < pLogByVDisk.cByVdiskDbs; i++)
            {
                pLogByVDisk.pOneLog[i] = new SmSqlRestoreLogOneByVdisk();
            }
            if (null == pLogByVDisk.pOneLog)
            {
                MessageBox.Show("OUT OF MEMORY.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            for (int i = 0; i < pByVdiskSet.cByVdiskDbs; i++)
            {
                // -1 in both indexes marks a database for which no log set was found, including
                // every database when pLogsByVdisk is null.
                pLogByVDisk.pOneLog[i].nLogSetInstanceIndex = -1;
                pLogByVDisk.pOneLog[i].nLogSetDbIndex = -1;
                if (null != pLogsByVdisk)
                {
                    decimal nLastLSN = pByVdiskSet.pnLastLSN[i];
                    string pwszLastRecoveryId = pByVdiskSet.ppwszLastRecoveryId[i];
                    bool bStopLsnChk = false;

                    for (int j = 0; j < pLogsByVdisk.cByVInstance; j++)
                    {
                        string wszInstance = string.Empty;
                        // The instance name is reduced to its leaf form before comparison, because
                        // the log sets store instances in that form.
                        SmSqlSrvName.GetInstanceLeaf(pByVdiskSet.ppwszInstance[i], false, ref wszInstance);

                        // Instance names must match exactly (case-sensitive), while database names
                        // below are compared trimmed and lowercased.
                        if (pLogsByVdisk.pByVInstanceSet[j].wszInstance == wszInstance)
                        {
                            for (int k = 0; k < pLogsByVdisk.pByVInstanceSet[j].cByVDbs; k++)
                            {
                                if (pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].wszDbName.Trim().ToLower() == pByVdiskSet.ppwszDbName[i].Trim().ToLower())
                                {
                                    pLogByVDisk.pOneLog[i].nLogSetInstanceIndex = j;
                                    pLogByVDisk.pOneLog[i].nLogSetDbIndex = k;
                                    // The start index defaults to cLogs (no log) and endLogIndex
                                    // to cLogs (end of the set) before the index searches below
                                    // narrow them.
                                    pLogByVDisk.pOneLog[i].nLogByVDiskStartIndex = (int)pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].cLogs;
                                    Int32 endLogIndex = (int)pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].cLogs;
                                    // The most recent log in the set supplies the timestamp,
                                    // recovery id and datavault flag for the LSN check; with no
                                    // logs it is null and the check is skipped.
                                    SmSqlDataSetBackup lastLogApplied = (endLogIndex > 0) ? pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].pByVLogSet[pLogByVDisk.pOneLog[i].nLogByVDiskStartIndex - 1] : null;

                                    // LSN based Verification.
                                    // Stop LSN Checking.
                                    // 1. When DBName differs.
                                    // 2. When Instances comparison gives mismatch.
                                    // 3. When fc/cluster, one of the existing node being down.
                                    if (wszInstance.ToLower().CompareTo(pLogsByVdisk.pByVInstanceSet[j].wszInstance.ToLower()) != 0 ||
                                        pByVdiskSet.ppwszDbName[i].Trim().ToLower() != pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].wszDbName.Trim().ToLower())
                                    {
                                        bStopLsnChk = true;
                                    }
                                    else if (wszInstance.ToLower().CompareTo(pLogsByVdisk.pByVInstanceSet[j].wszInstance.ToLower()) == 0)
                                    {
                                        // Only the cluster node status decides whether the LSN
                                        // check runs; any result not listed leaves bStopLsnChk
                                        // unchanged.
                                        switch (SMSQLRestoreProvider.isClusterActiveNodesMismatch(pLogsByVdisk.pByVInstanceSet[j].wszInstance.ToLower()))
                                        {
                                            case DBStatus.NodeMismatch:
                                                // Log Node is active, but Host is down - STOP LSN Check
                                                bStopLsnChk = true;
                                                break;
                                            case (DBStatus.IncorrectPermission_Log | DBStatus.NodeMismatch):
                                                // Both Log and Host nodes are active - CONTINUE LSN Check
                                                bStopLsnChk = false;
                                                break;
                                            case DBStatus.NoError:
                                                // Log Host is down - STOP LSN Check
                                                bStopLsnChk = true;
                                                break;
                                            default: break;
                                        }
                                    }

                                    if (!bStopLsnChk && lastLogApplied != null)
                                    {

                                        string selLsnStr = string.Empty;
                                        // In LSN-sorted sets the full backup's last LSN is sent to
                                        // the check; otherwise 14 characters of the last log's
                                        // timestamp, skipping its first character, are sent.
                                        if (pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].bSortOnLSN)
                                        {
                                            selLsnStr = nLastLSN.ToString();
                                        }
                                        else
                                        {
                                            selLsnStr = lastLogApplied.wszTimeStamp.Substring(1, 14);
                                        }

                                        string dataLsnStr = string.Empty;
                                        // Only the two permission results abort, by throwing with
                                        // the message formatted from dataLsnStr; every other
                                        // result lets the index search continue.
                                        switch (SMSQLRestoreProvider.CheckLSNRestore(pByVdiskSet.pDbStatus[i],
                                            pByVdiskSet.ppwszInstance[i], pByVdiskSet.ppwszDbName[i],
                                            selLsnStr, pLogsByVdisk.pByVInstanceSet[j].wszBackupSvrName,
                                            pByVdiskSet.ReconciledForkId[i], lastLogApplied.wszLastRecoveryId,
                                            out dataLsnStr, lastLogApplied.bIsBackupDatavault))
                                        {
                                            case DBStatus.IncorrectPermission_Data:
                                                throw new Exception(String.Format(SMSQLResource.NO_PERMISSION_DATA_MESSAGE, dataLsnStr));
                                            case DBStatus.IncorrectPermission_Log:
                                                throw new Exception(String.Format(SMSQLResource.NO_PERMISSION_LOG_MESSAGE, dataLsnStr));

                                        }
                                    }

                                    // LSN-sorted sets use the LSN search, which leaves endLogIndex
                                    // at cLogs; others use the timestamp and fork search, which
                                    // may shorten endLogIndex.
                                    if (pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].bSortOnLSN)
                                    {
                                        GetLogIndexRestoreOnLSN(nLastLSN,
                                            (Int32)pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].cLogs,
                                            ref pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].pByVLogSet,
                                            ref pLogByVDisk.pOneLog[i].nLogByVDiskStartIndex);
                                    }
                                    else
                                    {
                                        GetLogIndexRestoreAvailable(strFullBackTime, pwszLastRecoveryId, nLastLSN,
                                            (Int32)pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].cLogs,
                                            ref pLogsByVdisk.pByVInstanceSet[j].pByVDbSet[k].pByVLogSet,
                                            ref pLogByVDisk.pOneLog[i].nLogByVDiskStartIndex, ref endLogIndex);
                                    }
                                    // For example, with 10 logs, a start index of 3 and no chain
                                    // break, the count is 10 - 3 = 7; when no log is usable, start
                                    // equals end and the count is 0.
                                    pLogByVDisk.pOneLog[i].nLogByVDiskCount =
                                        endLogIndex - pLogByVDisk.pOneLog[i].nLogByVDiskStartIndex;
                                    // Only the first database name match inside the instance is
                                    // used.
                                    break;
                                }
                            }
                            // The search stops at the first matching instance, even if none of its
                            // databases matched.
                            break;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Normal restore entry point; same as the four-argument overload with bCloneLiveDB false.
        /// </summary>
        public static SmSqlRestoreDbIn PrepareRestore(ref SMSQLAgent m_Agent, ref SMSQLRestoreData oRestoreData, ref SMSQLRestoreProvider oProvider)
        {
            return PrepareRestore(ref m_Agent, ref oRestoreData, ref oProvider, false);
        }

        /// <summary>
        /// Fills a new SmSqlRestoreDbIn from the provider's selection, the form data in
        /// oRestoreData, the agent's mount settings and stored configuration. It returns null when
        /// no backup is selected, when the user declines the DBCC attach warning, or when any
        /// exception occurs, so callers cannot tell these cases apart.
        /// </summary>
        public static SmSqlRestoreDbIn PrepareRestore(ref SMSQLAgent m_Agent, ref SMSQLRestoreData oRestoreData, ref SMSQLRestoreProvider oProvider, bool bCloneLiveDB)
        {
            SmSqlRestoreDbIn DBin = new SmSqlRestoreDbIn();
            DBin.bRunVerifOnDestVolumes = oRestoreData.m_bSnapMirrorVerify;
            DBin.bChangeClonePath = oRestoreData.m_bChangeClonePath;
            try
            {
                string strfileGroupName = "";
                string strHost = "";
                string strAlwaysOnNodeSelected = null;

                // Only a normal restore reads the provider's selected instance, database, file
                // group, full backup and log range; a live-database clone or a missing provider
                // takes the defaults in the else branch.
                if (oProvider != null && !bCloneLiveDB)
                {
                    // Exact comparison with "" means a null value passes this check.
                    if ("" == oRestoreData.m_strRestoreParam ||
                        "" == oRestoreData.m_strNewDbName ||
                        "" == oRestoreData.m_strNewServer)
                    {
                        MessageBox.Show("Select a backup dataset for restore.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return null;
                    }
                    strHost = oProvider.m_pDataSet.wszHost;

                    // Arguments are crossed on purpose here: the dataset host is replaced by the
                    // range entry's restore host when it has one, and strAlwaysOnNodeSelected
                    // receives that entry's host (or stays null).
                    GetHostNamesBySmSqlDataSetInstances(oProvider.m_pDataSet, oProvider.m_nInstanceIndex, ref strHost, ref strAlwaysOnNodeSelected);

                    DBin.bInternalCall = false;
                    DBin.wszAlwaysOnNode = strAlwaysOnNodeSelected;
                    DBin.nFullBkIndex = oProvider.m_nFullBkIndex;
                    DBin.nFileGroupIndex = oProvider.m_nFileGroupIndex;
                    if (oProvider.m_pDataSet.pDBsSet[oProvider.m_nInstanceIndex].pDbSet[oProvider.m_nDbIndex].pFGSet[oProvider.m_nFileGroupIndex].wszFGName != null)
                    {
                        strfileGroupName = oProvider.m_pDataSet.pDBsSet[oProvider.m_nInstanceIndex].pDbSet[oProvider.m_nDbIndex].pFGSet[oProvider.m_nFileGroupIndex].wszFGName;
                    }
                    DBin.nLogBkStartIndex = oProvider.m_nStartLogIndex;
                    DBin.nLogBkCount = oProvider.m_nLogBkCount;
                    DBin.bStreamBased = oProvider.m_pDataSet.pDBsSet[oProvider.m_nInstanceIndex].pDbSet[oProvider.m_nDbIndex].pFGSet[oProvider.m_nFileGroupIndex].pFullSet[oProvider.m_nFullBkIndex].bStreamBased;
                    DBin.wszOldInstance = oProvider.m_pDataSet.pDBsSet[oProvider.m_nInstanceIndex].wszServer;
                    DBin.wszOldHost = strHost;
                    DBin.bByVdisk = oProvider.m_pDataSet.pDBsSet[oProvider.m_nInstanceIndex].bByVdisk;
                    DBin.pLogByVDisk = oProvider.m_pLogByVdisk;
                }
                else
                {
                    // "All" file groups with no log backups to apply.
                    strfileGroupName = "All";
                    DBin.nFileGroupIndex = 0;
                    DBin.nLogBkStartIndex = 0;
                    DBin.nLogBkCount = 0;
                }

                if (null == DBin)
                {
                    MessageBox.Show("OUT OF MEMORY.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return null;
                }

                DBin.bMountDB = oRestoreData.m_bMountDb;
                DBin.bMountOnly = false;
                if (DBin.bMountDB == false)
                {
                    if (oRestoreData.m_bRestoreLocation)
                    {
                        // For by-Vdisk backups, the new paths are written into the provider's
                        // selected full backup set rather than into DBin, so that set is modified
                        // in place.
                        if (DBin.bByVdisk)
                        {
                            oProvider.m_pDataSet.pDBsSet[oProvider.m_nInstanceIndex].pDbSet[oProvider.m_nDbIndex].pFGSet[oProvider.m_nFileGroupIndex].pFullSet[oProvider.m_nFullBkIndex].pByVdiskSet.pNewRstPath = oRestoreData.m_pNewRstPaths.ToArray();
                        }
                        else
                        {
                            DBin.pNewRstPath = oRestoreData.m_pNewRstPaths[0];
                        }
                        DBin.bRstLocation = oRestoreData.m_bRestoreLocation;
                    }
                }

                EnumFetchLogbackups fetchLogbackup;
                // Reseed uses fixed options (force restore, no log backup, no
                // recovery-without-restore) instead of the stored restore options.
                if (!oRestoreData.m_bReseed)
                {
                    SMSQLClientCommon.SMConfigBase.GetRestoreOptions(out DBin.bRecoverNoRestore,
                                                                     out DBin.bKeepReplication,
                                                                     out DBin.bForceRestore,
                                                                     out DBin.bNoLogBackup,
                                                                     out DBin.bLogBackFailAbort,
                                                                     out fetchLogbackup,
                                                                     out DBin.nBackupToShareType);
                }
                else
                {
                    DBin.bReseed = true;
                    DBin.bRecoverNoRestore = false;
                    DBin.bKeepReplication = false;
                    DBin.bForceRestore = true;
                    DBin.bNoLogBackup = true;
                    DBin.bLogBackFailAbort = false;
                }

                string strDBCCOptions = "";
                // bAttachDb is filled from the stored DBCC settings and is needed before the
                // warning below.
                SMSQLClientCommon.SMConfigBase.GetDBCCOptionString(ref strDBCCOptions, ref DBin.bAttachDb);
                // Declining the prompt cancels the whole preparation by returning null.
                if (DBin.bAttachDb && oRestoreData.m_bPerformVerify)
                {
                    if (DialogResult.Yes != MessageBox.Show("WARNING: Because the DBCC option \"Leave database attached after verification\" is selected, SnapManager for SQL Server will leave the database attached and Snapshot LUNs mounted after the DBCC CHECKDB operation" +
                                                            " completes. Unless you explicitly detach the database and dismount the Snapshot LUNs after the operation completes, subsequent backup operations on this database" +
                                                            " will encounter busy Snapshot copies.\n\nAre you sure you want to continue?",
                                                            SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                    {
                        return null;
                    }
                }
                // A live-database clone never gets DBCC options or verification.
                if (bCloneLiveDB == false)
                {
                    DBin.wszDBCCOptions = strDBCCOptions;
                    DBin.bVerify = oRestoreData.m_bPerformVerify;
                }
                DBin.wszNewDbName = oRestoreData.m_strNewDbName;
                DBin.wszFGName = strfileGroupName;
                DBin.bRecovery = oRestoreData.m_bRecovery;
                DBin.wszStandbyFile = oRestoreData.m_strStandbyFile;
                DBin.bPointInTime = oRestoreData.m_bPointInTime;
                DBin.wszPointInTime = oRestoreData.m_strPointInTime;
                DBin.wszNewServer = oRestoreData.m_strNewServer;
                DBin.bRestoreFromOther = oRestoreData.m_bRestoreFromOtherServer;
                DBin.wszMarkName = oRestoreData.m_wszMarkName;
                DBin.wszMarkTime = oRestoreData.m_wszMarkTime;
                DBin.bUseRestoreToMark = oRestoreData.m_bUseRestoreToMark;
                DBin.bRestoreBeforeMark = oRestoreData.m_bRestoreBeforeMark;
                DBin.bUseDrvAvail = oRestoreData.m_bUseDrvAvail;
                DBin.wszMountDir = oRestoreData.m_strMountDirOnNewServer;
                DBin.wszMountSQLSvr = m_Agent.m_Data.m_strMountSvrName;
                // A mount restore uses the credentials entered on the restore form; any other
                // restore uses the agent's stored mount credentials. Login and password are copied
                // only when NT authentication is off.
                DBin.bMountNTAuth = DBin.bMountDB ? oRestoreData.m_bResMountAuth : m_Agent.m_Data.m_bMountNTAuth;
                if (DBin.bMountNTAuth == false)
                {
                    DBin.wszMountLogin = DBin.bMountDB ? oRestoreData.m_strResMountLogin : m_Agent.m_Data.m_strMountLogin;
                    DBin.wszMountPasswd = DBin.bMountDB ? oRestoreData.m_strResMountPasswd : m_Agent.m_Data.m_strMountPasswd;
                }
                DBin.bArchiveOnly = oRestoreData.m_bArchieve;

                // This block runs whether or not the database is mounted, but only when the path
                // list is non-null.
                if (oRestoreData.m_bRestoreLocation && oRestoreData.m_pNewRstPaths != null)
                {
                    DBin.bRstLocation = oRestoreData.m_bRestoreLocation;
                    if (DBin.bByVdisk)
                    {
                        oProvider.m_pDataSet.pDBsSet[oProvider.m_nInstanceIndex].pDbSet[oProvider.m_nDbIndex].pFGSet[oProvider.m_nFileGroupIndex].pFullSet[oProvider.m_nFullBkIndex].pByVdiskSet.pNewRstPath = oRestoreData.m_pNewRstPaths.ToArray();
                    }
                    else
                    {
                        DBin.pNewRstPath = oRestoreData.m_pNewRstPaths[0];
                    }
                }
                // A pre-restore command is passed on only if IsValidForRun accepts it; otherwise
                // it is explicitly disabled.
                if (oRestoreData.m_RunCmdPre.IsValidForRun())
                {
                    DBin.bRunCmdPre = oRestoreData.m_RunCmdPre.m_bRun;
                    DBin.wszRunCmdArgsPre = oRestoreData.m_RunCmdPre.m_strArgs;
                    DBin.wszRunCmdHostPre = oRestoreData.m_RunCmdPre.m_strHost;
                    DBin.wszRunCmdPathPre = oRestoreData.m_RunCmdPre.m_strPath;
                    DBin.eRunCmdHandleErrorsPre = oRestoreData.m_RunCmdPre.m_eHandleErrors;
                }
                else
                {
                    DBin.bRunCmdPre = false;
                }
                // Same rule for the post-restore command.
                if (oRestoreData.m_RunCmdPost.IsValidForRun())
                {
                    DBin.bRunCmd = oRestoreData.m_RunCmdPost.m_bRun;
                    DBin.wszRunCmdArgs = oRestoreData.m_RunCmdPost.m_strArgs;
                    DBin.wszRunCmdHost = oRestoreData.m_RunCmdPost.m_strHost;
                    DBin.wszRunCmdPath = oRestoreData.m_RunCmdPost.m_strPath;
                    DBin.eRunCmdHandleErrors = oRestoreData.m_RunCmdPost.m_eHandleErrors;
                }
                else
                {
                    DBin.bRunCmd = false;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return DBin;
        }
        /// <summary>
        /// Evaluated once during the class's static initialization; nothing in this class re-reads
        /// the configuration afterwards.
        /// </summary>
        public static bool m_bShowNoLogbackupsPopup = SMSQLClientCommon.SMConfigBase.GetRestoreOptIgnoreLogs() == EnumFetchLogbackups.NOLOGBACKUPS;

        /// <summary>
        /// Finds the host entry whose instance range contains nInstanceIndex and returns true only
        /// when that entry names a host. Entry i covers indexes nStartIndex up to nStartIndex +
        /// nCount - 1. When rgHosts is null or no range matches, both ref values are left as passed
        /// in.
        /// </summary>
        public static bool GetHostNamesBySmSqlDataSetInstances(SmSqlDataSetInstances pDataset, Int32 nInstanceIndex, ref string strRestoreHost, ref string strHost)
        {
            if (null == pDataset.rgHosts)
            {
                return false;
            }
            bool bFound = false;
            for (int i = 0; i < pDataset.cHosts; i++)
            {
                // For example, nStartIndex 2 and nCount 3 covers instance indexes 2, 3 and 4; the
                // first covering entry wins.
                if ((pDataset.rgHosts[i].nStartIndex <= nInstanceIndex) && (nInstanceIndex < (pDataset.rgHosts[i].nStartIndex + pDataset.rgHosts[i].nCount)))
                {
                    if (null != pDataset.rgHosts[i].wszHost)
                    {
                        strHost = pDataset.rgHosts[i].wszHost;
                        bFound = true;
                    }
                    // With no restore host on the entry, strRestoreHost keeps the caller's value,
                    // which PrepareRestore sets to the dataset host.
                    if (null == pDataset.rgHosts[i].wszRestoreHost)
                    {
                        break;
                    }
                    strRestoreHost = pDataset.rgHosts[i].wszRestoreHost;
                    break;
                }
            }
            return bFound;
        }

        /// <summary>
        /// Sets nIndex to the first log whose range can continue from the full backup's last LSN,
        /// or to cLogSets when none can; it always returns true. With a full backup LSN of 100, a
        /// log spanning 90 to 150 matches (90 &lt;= 100 and 101 &lt; 150), but one spanning 90 to
        /// 101 does not.
        /// </summary>
        public static bool GetLogIndexRestoreOnLSN(decimal nFullBkupLastLSN, Int32 cLogSets,
                                        ref SmSqlDataSetBackup[] pLogSet, ref Int32 nIndex)
        {
            int logIndex = 0;
            for (; logIndex < cLogSets; logIndex++)
            {
                try
                {
                    if ((pLogSet[logIndex].nFirstLSN <= nFullBkupLastLSN) && (nFullBkupLastLSN + 1 < pLogSet[logIndex].nLastLSN))
                    {
                        nIndex = logIndex;
                        break;
                    }
                }
                catch (Exception)
                {
                    string strError = "An Error occurred while getting the transaction log backup index based on LSN.\n";
                    SMSQLErrorHandler.ProcessSmSqlException(strError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            // After a break logIndex is the match; after a full loop it equals cLogSets, so this
            // assignment alone decides the result.
            nIndex = logIndex;
            return true;
        }
    }
}
