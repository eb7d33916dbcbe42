/*
 * Collects the backups that satisfy one restore search, decides when the search is done and picks
 * the result. The constructor stores the filters and turns the requested count into a find type
 * and findBackupCountMax. MatchBackup tests one full backup at a cursor position and stamps a
 * match into the cursor. AddBackupFound records matches in a linked list ordered newest first.
 * IsDone and IsFound report progress, and GetBackupFound picks the result from that list.
 */
using System;
using System.Management.Automation;
using System.ServiceModel;
using System.Collections.Generic;

using SMFW;
using SMHelper;

using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLPSSnapIn
{
    public class SmSqlFindRestoreDataset
    {
        public bool bArchiveOnly;
        public EnumFindType findType;
        public bool bRestoreArchivedBackupRemote;
        public Cmdlet cmd;
        public bool datasetsLoaded;
        public int mostRecentFmtBackupsCount;
        public int foundBackupsCount;
        public int foundDbCount;
        public int foundInstCount;
        /// <summary>
        /// Ordered by cursor.backupTime, newest first; AddBackupFound keeps this order and
        /// GetBackupFound depends on it.
        /// </summary>
        private LinkedList<SmSqlRestoreDataset> listFoundBackups;

        public SmSqlFindRestoreDataset(Cmdlet cmdIn, 
            string strBackupIn,
            string strHostIn, 
            string strSqlSrvInstanceIn, 
            string strDatabaseIn, 
            string strFileGroupIn,
            string strSnapInfoDirectoryIn, 
            bool bArchiveOnlyIn, 
            int findBackupCountMaxIn,
            bool restoreArchivedBackupRemoteIn)
        {
            // The defaults are overwritten by the arguments just below, so null arguments stay
            // null; findBackupCountMax keeps 1 unless the switch raises it.
            strBackup = string.Empty;
            strHost = string.Empty;
            strSqlSrvInstance = string.Empty;
            strSqlSrvInstanceLeaf = string.Empty;
            strDatabase = string.Empty;
            strFileGroup = string.Empty;
            strSnapInfoDirectory = string.Empty;
            findBackupCountMax = 1;

            cmd = cmdIn;
            strBackup = strBackupIn;
            strHost = strHostIn;
            strSqlSrvInstance = strSqlSrvInstanceIn;
            strDatabase = strDatabaseIn;
            strFileGroup = strFileGroupIn;
            strSnapInfoDirectory = strSnapInfoDirectoryIn;
            bArchiveOnly = bArchiveOnlyIn;         // archive backups on/off
            bRestoreArchivedBackupRemote = restoreArchivedBackupRemoteIn;

            // -1 asks for an exact name match; every other value selects most-recent and is raised
            // by one. Examples: -1 gives eExactMatch with findBackupCountMax 1, 0 gives 1, 1 gives
            // 2, 5 gives 6, and -5 becomes -4, which leaves the maximum at 1.
            switch (findBackupCountMaxIn)
            {
                case -1:
                    findType = EnumFindType.eExactMatch;
                    break;

                case 0:
                case 1:
                default:
                    findType = EnumFindType.eMostRecent;
                    findBackupCountMaxIn++;
                    break;
            }

            if (findBackupCountMaxIn >= 1)
            {
                findBackupCountMax = findBackupCountMaxIn;
            }

            mostRecentFmtBackupsCount = 0;
            foundBackupsCount = 0;
            listFoundBackups = new LinkedList<SmSqlRestoreDataset>();

            strSqlSrvInstanceLeaf = string.Empty;
            // GetInstanceLeaf writes its result into strSqlSrvInstanceLeaf through the ref
            // argument, after the field is reset to empty.
            SMSQLClientCommon.SmSqlSrvName.GetInstanceLeaf(strSqlSrvInstance, false, ref strSqlSrvInstanceLeaf);
        }

        public string strBackup;
        public string strHost;
        public string strSqlSrvInstance;
        public string strSqlSrvInstanceLeaf;
        public string strDatabase;
        public string strFileGroup;
        public string strSnapInfoDirectory;
        public int findBackupCountMax;

        /// <summary>
        /// Inserts before the first entry whose time is not later than the new one, or at the end,
        /// so the list stays newest first and a tie goes ahead of the equal older entry. Example:
        /// times [10, 7, 3] plus a new 7 gives [10, new 7, 7, 3]. Also counts Recent-retention
        /// backups separately, logs progress, and always returns true.
        /// </summary>
        public bool AddBackupFound(SmSqlRestoreDataset backupNew)
        {
            LinkedListNode<SmSqlRestoreDataset> node = null;
            for (LinkedListNode<SmSqlRestoreDataset> current = listFoundBackups.First; current != null; current = current.Next)
            {
                if (backupNew.cursor.backupTime >= current.Value.cursor.backupTime)
                {
                    node = current;
                    break;
                }
            }
            if (node != null)
            {
                listFoundBackups.AddBefore(node, backupNew);
            }
            else
            {
                listFoundBackups.AddLast(backupNew);
            }

            if (EnumRetentionType.Recent == backupNew.cursor.eRetention)
            {
                mostRecentFmtBackupsCount++;
            }
            foundBackupsCount++;

            cmd.WriteVerbose(string.Format("{0}Found matching backup to restore: {1}", SMSQLPSKeyStrings.TINDENT2, backupNew.cursor.strBackup));
            cmd.WriteVerbose(string.Format("{0}Found matching backups:({1})", SMSQLPSKeyStrings.TINDENT3, foundBackupsCount));
            cmd.WriteVerbose(string.Format("{0}Found matching databases:({1})", SMSQLPSKeyStrings.TINDENT3, foundBackupsCount));
            cmd.WriteVerbose(string.Format("{0}Found matching instances:({1})", SMSQLPSKeyStrings.TINDENT3, foundInstCount));
            return true;
        }

        /// <summary>
        /// Returns the entry at position findBackupCountMax in the newest-first list, counting from
        /// one, or an empty dataset when IsFound is false. Example: with findBackupCountMax 2 and
        /// times [10, 7, 3] it returns the 7 backup; with 1 it returns the newest.
        /// </summary>
        public SmSqlRestoreDataset GetBackupFound()
        {
            SmSqlRestoreDataset bkupFound = new SmSqlRestoreDataset();

            if (false == IsFound())
            {
                return bkupFound;
            }

            int foundCount = 0;
            foreach (SmSqlRestoreDataset current in listFoundBackups)
            {
                if (foundCount >= findBackupCountMax)
                {
                    break;
                }

                bkupFound = current;
                foundCount++;
            }

            return bkupFound;
        }

        public bool IsDone()
        {
            return IsDoneEx(false);
        }

        public bool IsFound()
        {
            return IsDoneEx(true);
        }

        /// <summary>
        /// With searchComplete true, found means at least findBackupCountMax entries. Otherwise
        /// only an exact-match search can finish early; a most-recent search always reports not
        /// done.
        /// </summary>
        private bool IsDoneEx(bool searchComplete)
        {
            if (searchComplete)
            {
                return (listFoundBackups.Count >= findBackupCountMax);
            }

            // search is not complete, 
            //   in exact dataset we are done when, 
            //      exact matched backup has been found
            if (EnumFindType.eExactMatch == findType)
            {
                SmSqlRestoreDataset bkupFound;
                // An exact search with a backup name is not done while the oldest listed entry has
                // Recent retention; otherwise it is done once the count reaches
                // findBackupCountMax.
                if (listFoundBackups.Count > 0
                    && !string.IsNullOrEmpty(strBackup)
                    )
                {
                    bkupFound = listFoundBackups.Last.Value;
                    if (EnumRetentionType.Recent == bkupFound.cursor.eRetention)
                    {
                        return false;
                    }
                }
                return (listFoundBackups.Count >= findBackupCountMax);
            }

            return false;
        }

        /// <summary>
        /// Tests the full backup at the cursor's instance, database, filegroup and set indices
        /// against find. On a match it writes the retention, name and time into the cursor.
        /// Out-of-range indices or a malformed stamp throw; the finally block only logs, so such
        /// exceptions reach the caller.
        /// </summary>
        public bool MatchBackup(SmSqlFindRestoreDataset find, SmSqlDataSetInstances pRestoreDatasets, ref SmSqlRestoreDatasetCursor cursor)
        {
            SmSqlDataSetFileGroup FG;
            try
            {

                FG = pRestoreDatasets.pDBsSet[cursor.rdsetIdx].pDbSet[cursor.dbIdx].pFGSet[cursor.fgIdx];
                cmd.WriteDebug("  MatchBackup-begin, insIdx:" + cursor.rdsetIdx + " startIdx:" + cursor.dbIdx + " fg:" + cursor.fgIdx + " set:" + cursor.bsetIdx + " vsetIdx:" + cursor.vsetIdx);
                cmd.WriteDebug("  MatchBackup-begin, bkpToFind:" + find.strBackup);

                // get its coordinated time stamp and retention level
                string strPackTime = FG.pFullSet[cursor.bsetIdx].wszTimeStamp;
                // The stamp holds a one-digit retention code followed by the time text. A code
                // that matches none of the four values keeps Standard. A non-digit first character
                // makes Convert.ToInt32 throw FormatException, and an empty stamp throws in
                // Substring.
                EnumRetentionType eRetent = EnumRetentionType.Standard;
                if (System.Convert.ToInt32(strPackTime.Substring(0, 1)) == (int)EnumRetentionType.Standard)
                {
                    eRetent = EnumRetentionType.Standard;
                }
                else if (System.Convert.ToInt32(strPackTime.Substring(0, 1)) == (int)EnumRetentionType.Recent)
                {
                    eRetent = EnumRetentionType.Recent;
                }
                else if (System.Convert.ToInt32(strPackTime.Substring(0, 1)) == (int)EnumRetentionType.DailySpan)
                {
                    eRetent = EnumRetentionType.DailySpan;
                }
                else if (System.Convert.ToInt32(strPackTime.Substring(0, 1)) == (int)EnumRetentionType.WeeklySpan)
                {
                    eRetent = EnumRetentionType.WeeklySpan;
                }

                // This per-set level is separate from the stamp's code and only adds a __Daily or
                // __Weekly suffix in the last branch below.
                EnumRetentionType fgRetent = FG.pFullSet[cursor.bsetIdx].nRetentLevel;
                string strDayWeek = string.Empty;
                string strBackupName;
                // Rolling backups get a fixed name per host, while all others include their time.
                // Example: host H with code Recent gives sqlsnap__H__Recent; code Standard with
                // time text T and level Weekly gives sqlsnap__H_T__Weekly.
                if (eRetent == EnumRetentionType.Recent)
                {
                    strBackupName = "sqlsnap__" + pRestoreDatasets.wszHost + "__Recent";
                }
                else if (eRetent == EnumRetentionType.DailySpan)
                {
                    strBackupName = "sqlsnap__" + pRestoreDatasets.wszHost + "__Daily__Recent";
                }
                else if (eRetent == EnumRetentionType.WeeklySpan)
                {
                    strBackupName = "sqlsnap__" + pRestoreDatasets.wszHost + "__Weekly__Recent";
                }
                else
                {
                    strBackupName = "sqlsnap__" + pRestoreDatasets.wszHost + "_" + strPackTime.Substring(1);
                    switch (fgRetent)
                    {
                        case EnumRetentionType.Daily:
                            strDayWeek = "__Daily";
                            break;

                        case EnumRetentionType.Weekly:
                            strDayWeek = "__Weekly";
                            break;

                        default:
                            break;
                    }

                    strBackupName = strBackupName + strDayWeek;
                }

                bool bMatch = false;
                // Most-recent accepts every backup and leaves the choice to the list order; exact
                // match compares find.strBackup with the built name, ignoring case.
                switch (find.findType)
                {
                    case EnumFindType.eMostRecent:
                        bMatch = true;
                        break;
                    case EnumFindType.eExactMatch:
                        if (string.Compare(find.strBackup, strBackupName, true) == 0)
                        {
                            bMatch = true;
                        }
                        break;
                }

                // check for the remote requirement independent of match so we can present better logging
                if (true == bMatch
                    && true == bRestoreArchivedBackupRemote
                    && true != FG.pFullSet[cursor.bsetIdx].bRemoteBackup
                    )
                {
                    // The remote rule comes from this object's bRestoreArchivedBackupRemote, not
                    // from find, and it drops a match whose set is not flagged as a remote backup.
                    cmd.WriteDebug(string.Format("  MatchBackup-[NotRemote Skip] Backup:{0} retent:{1} bset:{2} remote:{3} reqRemote:{4}",
                        strBackupName,
                        eRetent,
                        cursor.bsetIdx,
                        FG.pFullSet[cursor.bsetIdx].bRemoteBackup,
                        bRestoreArchivedBackupRemote));
                    bMatch = false;
                }

                if (true == bMatch)
                {
                    cursor.eRetention = eRetent;
                    cursor.strBackup = strBackupName;
                    // The time is parsed only when text follows the code digit; otherwise the
                    // cursor keeps its earlier backupTime, which AddBackupFound then sorts on.
                    if (strPackTime.Length > 1)
                    {
                        cursor.backupTime = SMHelper.SMHelper.GetDateTime(strPackTime.Substring(1));
                    }
                    cmd.WriteDebug(string.Format("  MatchBackup-[Matched] Backup:{0} retent:{1} bset:{2} time:{3}",
                        cursor.strBackup,
                        cursor.eRetention.ToString(),
                        cursor.bsetIdx,
                        cursor.backupTime.ToLongTimeString()));
                    return true;
                }

                cmd.WriteDebug(string.Format("  MatchBackup-[Skip] Backup:{0} retent:{1} bset:{2} time:{3} remote:{4}",
                    strBackupName,
                    eRetent.ToString(),
                    cursor.bsetIdx,
                    strPackTime,
                    FG.pFullSet[cursor.bsetIdx].bRemoteBackup));
                return false;
            }
            finally
            {
                cmd.WriteDebug("  MatchBackup-end");
            }
        }

        /// <summary>
        /// A null or empty strNameRhs matches anything and leaves strCursorName unchanged; a
        /// case-insensitive match copies strNameLhs into strCursorName.
        /// </summary>
        public bool MatchName(string strNameRhs, string strNameLhs, ref string strCursorName)
        {
            if (string.IsNullOrEmpty(strNameRhs))
            {
                return true;
            }

            if (0 == string.Compare(strNameRhs, strNameLhs, true))
            {
                strCursorName = strNameLhs;
                return true;
            }

            return false;
        }

        /// <summary>
        /// eExactMatch comes only from a count of -1 in the constructor; every other count gives
        /// eMostRecent.
        /// </summary>
        public enum EnumFindType
        {
            eExactMatch = 0,
            eMostRecent = 1,
        };
    }
}
