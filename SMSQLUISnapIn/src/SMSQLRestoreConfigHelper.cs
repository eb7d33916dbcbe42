/*
 * Checks and records where a restore or migration places each SQL database file across a list of
 * LUN entries. BuildConfiguration clears every entry's sharing flags, then replays the disks of
 * eligible instance databases and already-selected copies through SetUsedDisk. That marks disks as
 * used, shared by one database, paired with a second disk, or holding a system database.
 * IsNewRestorePathGood then runs MakeMove's ordered checks for one destination path, updates those
 * flags and the database's layout flags, and rejects disks that other databases still use.
 * SetDBNewFilePath writes an accepted path into the database and into its index-aligned restore
 * record, which the Initialize methods build beforehand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Management;
using System.Windows.Forms;

using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Holds no state of its own: every list, counter and database record it reads or changes is
    /// passed in by the caller, mostly by ref. The per-entry flags of the LUN list are the main
    /// state carried between BuildConfiguration, MakeMove and the validity checks.
    /// </summary>
    public static class SMSQLRestoreConfigHelper
    {
        /// <summary>
        /// These are placement types for MakeMove and its checks: ADD_DBONLY when all of a
        /// database's files go to one path (bSameDisk), ADD_DBFILE otherwise. The checks branch
        /// only on whether the type equals ADD_DBONLY.
        /// </summary>
        private static int ADD_DBONLY = 1;
        private static int ADD_FGONLY = 2;
        private static int ADD_LGONLY = 3;
        private static int ADD_DBFILE = 4;
        private static int ADD_LOGFILE = 5;


        /// <summary>
        /// Finds the file by its logical name: data files first, using a case-sensitive match, then
        /// log files, using a case-insensitive match. It applies the new path and name to both pDb
        /// and the restore record, then records the disk the file lands on. The restore record must
        /// have the same filegroup and file layout as pDb. Returns false only when the path is not
        /// on a known disk. If no file matches, the rename is skipped, but the disk is still
        /// resolved and added to the disk list, and no file record is updated.
        /// </summary>
        public static bool SetDBNewFilePath(ref SmLunList pVldList, ref SmSqlDatabase pDb, string strLogicalName, String strNewLogicalName, String strFilePath, ref SmSqlNewRestorePath pNewRstPath, ref List<String> lstDisk, ref String lunDisplay)
        {
            // bDbFile records whether the match was a data file. fg and df are declared outside
            // the loops because they must still index that file when its disk is written back at
            // the end.
            bool bDbFile = false;
            UInt64 fg = 0;
            UInt64 df = 0;
            UInt64 lg = 0;
            fg = 0;
            for (; fg < pDb.cFGs; fg++)
            {
                df = 0;
                for (; df < pDb.pFileGroup[fg].cDbFiles; df++)
                {
                    // string.Equals without a comparison argument is ordinal and case-sensitive,
                    // so "Data1" does not match "data1" here, while the log-file search below
                    // ignores case.
                    if (pDb.pFileGroup[fg].pDbFile[df].wszFileName.Equals(strLogicalName) == true)
                    {
                        pDb.pFileGroup[fg].pDbFile[df].wszFilePath = strFilePath;
                        pDb.pFileGroup[fg].pDbFile[df].wszFileName = strNewLogicalName;
                        // The same fg/df indices address pNewRstPath, so it must have pDb's
                        // filegroup and file layout, as InitializeNewRestorePathList builds it; a
                        // shorter restore record would throw IndexOutOfRangeException.
                        pNewRstPath.pFileGroup[fg].pDbFile[df].wszFilePath = strFilePath;
                        pNewRstPath.pFileGroup[fg].pDbFile[df].wszFileName = strNewLogicalName;
                        bDbFile = true;
                        break;
                    }
                }
                // The break inside the inner loop leaves only that loop. This second check stops
                // the outer one, so fg stays on the matching filegroup instead of advancing past
                // it.
                if (bDbFile) break;
            }
            if (!bDbFile)
            {
                // If no log file matches either, lg finishes equal to cLogFiles, which is how the
                // write-back at the end tells that nothing was renamed.
                lg = 0;
                for (; lg < pDb.cLogFiles; lg++)
                {
                    if (pDb.pLogFile[lg].wszFileName.Equals(strLogicalName, StringComparison.OrdinalIgnoreCase))
                    {
                        pDb.pLogFile[lg].wszFilePath = strFilePath;
                        pDb.pLogFile[lg].wszFileName = strNewLogicalName;
                        pNewRstPath.pLogFile[lg].wszFilePath = strFilePath;
                        pNewRstPath.pLogFile[lg].wszFileName = strNewLogicalName;
                        break;
                    }
                }
            }
            // pick up disk
            String strDiskName = String.Empty;
            // Resolves the LUN entry name covering strFilePath. If this fails, the renames above
            // have already been applied to pDb and pNewRstPath and are not undone.
            if (!SMSQLConfigHelper.GetDiskNameFromFilePath(ref strFilePath, ref pVldList, ref strDiskName))
            {
                MessageBox.Show("Error:There is no valid GaldaLor disk or mount point exist on system given in database path: " + strFilePath + ".", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // get drive number from disk internal index
            int nDiskNum = SMSQLConfigHelper.VolumePathGetDriveNumber_UniqueID(ref strDiskName, ref pVldList, false);
            // Root volumes are kept by drive letter only: E:\ (length 3) becomes E, while a mount
            // point such as E:\Mnt\ keeps its full path.
            if (strDiskName.Length <= 3)
                strDiskName = strDiskName.Substring(0, 1);

            // The shortened name is what enters lstDisk and lunDisplay, so one root volume reached
            // through several files is listed only once.
            PushDiskList(strDiskName, ref  lstDisk, ref  lunDisplay);

            // Stores the resolved disk on the renamed file so SetDbFilesLocationType and the
            // sharing checks see its new location.
            if (bDbFile)
            {
                pDb.pFileGroup[fg].pDbFile[df].nDisk = nDiskNum;
                pDb.pFileGroup[fg].pDbFile[df].wszDBDisk = strDiskName;
            }
            else if (lg < pDb.cLogFiles)
            {
                pDb.pLogFile[lg].nDisk = nDiskNum;
                pDb.pLogFile[lg].wszDBDisk = strDiskName;
            }

            return true;
        }

        /// <summary>
        /// Adds disk to lstDisk at most once, comparing case-insensitively, and keeps lunDisplay as
        /// the comma-joined list. Example: with lstDisk [E] and lunDisplay "E", pushing "F" gives
        /// [E, F] and "E,F"; pushing "e" after that changes nothing. lunDisplay stays in step with
        /// lstDisk only if both are built through this method.
        /// </summary>
        public static void PushDiskList(String disk, ref List<String> lstDisk, ref String lunDisplay)
        {
            // check if we already know this disk.
            bool found = false;
            foreach (String item in lstDisk)
                if (disk.Equals(item, StringComparison.OrdinalIgnoreCase))
                {
                    found = true;
                    break;
                }
            if (!found)
            {
                // A comma is added only when the list already holds an entry, so the text never
                // starts with one.
                if (lstDisk.Count > 0) lunDisplay += ",";
                lstDisk.Add(disk);
                lunDisplay += disk;
            }
        }

        /// <summary>
        /// Recomputes bSameDisk_AllFiles, bTwoDisks_AllFiles, nDbDisk1 and nDbDisk2 from the nDisk
        /// of every data file and then every log file, tracking the first two distinct disk numbers
        /// in file order. Example: disks 5, 5, 3 give same=false and two=true, and after sorting
        /// nDbDisk1=3, nDbDisk2=5. Disks 5, 3, 7 clear both flags. Disks 5, 5 keep same=true with
        /// nDbDisk2=-1. A database with no files keeps same=true and nDbDisk1=-1.
        /// </summary>
        public static void SetDbFilesLocationType(ref SmSqlDatabase pDb)
        {
            // Both flags start true. The loops only ever clear them, and they are reconciled after
            // the loops.
            pDb.bSameDisk_AllFiles = true;
            pDb.bTwoDisks_AllFiles = true;

            int nDisk1 = -1;
            int nDisk2 = -1;

            for (int f = 0; f < pDb.cFGs; f++)
            {
                for (int d = 0; d < pDb.pFileGroup[f].cDbFiles; d++)
                {
                    // -1 marks a slot not yet filled. The first file fills nDisk1, the first
                    // different disk fills nDisk2, and any third distinct disk clears the two-disk
                    // flag.
                    if (nDisk1 == -1)
                        nDisk1 = pDb.pFileGroup[f].pDbFile[d].nDisk;
                    else if (nDisk1 != pDb.pFileGroup[f].pDbFile[d].nDisk)
                    {
                        pDb.bSameDisk_AllFiles = false;
                        if (nDisk2 == -1)
                            nDisk2 = pDb.pFileGroup[f].pDbFile[d].nDisk;
                        else if (nDisk2 != pDb.pFileGroup[f].pDbFile[d].nDisk)
                        {
                            pDb.bTwoDisks_AllFiles = false;
                        }
                    }
                }
            }
            for (int l = 0; l < pDb.cLogFiles; l++)
            {
                if (nDisk1 == -1)
                    nDisk1 = pDb.pLogFile[l].nDisk;
                else if (nDisk1 != pDb.pLogFile[l].nDisk)
                {
                    pDb.bSameDisk_AllFiles = false;
                    if (nDisk2 == -1)
                        nDisk2 = pDb.pLogFile[l].nDisk;
                    else if (nDisk2 != pDb.pLogFile[l].nDisk)
                    {
                        pDb.bTwoDisks_AllFiles = false;
                    }
                }
            }
            // A two-disk layout needs a second disk, so with none found the flag is cleared. A
            // single-disk layout also overrides it.
            if ((pDb.bTwoDisks_AllFiles == true) && (nDisk2 == -1))
                pDb.bTwoDisks_AllFiles = false;

            if (pDb.bSameDisk_AllFiles == true)
                pDb.bTwoDisks_AllFiles = false;

            pDb.nDbDisk1 = nDisk1;
            pDb.nDbDisk2 = nDisk2;
            // Only pairs are sorted, so nDbDisk1 < nDbDisk2 and later pair comparisons see the
            // same order for the same two disks.
            if (pDb.bTwoDisks_AllFiles == true)
            {
                if (nDisk1 > nDisk2)
                {
                    pDb.nDbDisk1 = nDisk2;
                    pDb.nDbDisk2 = nDisk1;
                }
            }
        }

        /// <summary>
        /// Finds the index of a LUN entry whose name is a case-insensitive prefix of strFilePath,
        /// considering only entries with the vendor-disk flag set. The scan does not stop at a
        /// match: if entries E:\ and E:\Mnt\ are both prefixes of E:\Mnt\a.mdf, dwVLD ends at
        /// whichever appears later in the list. Returns false and leaves dwVLD unchanged when
        /// nothing matches.
        /// </summary>
        private static bool GetDiskNameByFilePath(
            ref SmLunList pVldList,
            String strFilePath,
            ref UInt64 dwVLD)
        {
            bool bGot = false;
            String strVLD = string.Empty;
            int sLen1 = strFilePath.Length, sLen2 = 0;

            for (UInt64 v = 0; v < pVldList.cwVLDs; v++)
            {
                sLen2 = pVldList.rgVLDInfo[v].strVLD.Length;
                strVLD = pVldList.rgVLDInfo[v].strVLD;
                // When the path is shorter than the entry, a trailing backslash is dropped from
                // the entry so a bare path still matches. Example: path E:\Mnt (6 chars) against
                // entry E:\Mnt\ (7) compares E:\Mnt with E:\Mnt and succeeds.
                if (sLen1 < sLen2)
                {
                    if (strVLD[strVLD.Length - 1] == '\\')
                    {
                        strVLD = strVLD.Substring(0, strVLD.Length - 1);
                        sLen2 = strVLD.Length;
                    }
                }
                // The length test keeps Substring in range for entries that are still longer than
                // the path after trimming.
                if ((sLen1 >= sLen2) &&
                     (strVLD.Equals(strFilePath.Substring(0, sLen2), StringComparison.OrdinalIgnoreCase)) &&
                     (pVldList.rgVLDInfo[v].bGaldaLorDisk == true))
                {
                    bGot = true;
                    dwVLD = v;
                }
            }
            return bGot;
        }

        /// <summary>
        /// Validates strDestPath as the new location of pDb's files and, when it passes, records
        /// the resulting sharing state on the LUN entry and on pDb. The checks run in a fixed
        /// order: entry lookup, disk-role refusals for non-SMB entries, the master rule, the
        /// free-layout exit, the shared-LUN rule, IsAllFilesOnSameDiskType and then
        /// IsVDiskSelectionValid. Each failure shows a message and returns false. Once
        /// IsVDiskSelectionValid passes, nothing further can fail.
        /// </summary>
        private static bool MakeMove(
            ref SmLunList pVldList,
            ref SmSqlInstances pSvrs,
            ref SmSqlDatabase pDb,
            ref int m_nLastShareTwoId,
            ref List<int> m_nShareDisks,
            ref String strDestPath,
            bool bSameDisk,
            bool bFreeLayoutEnabled
            )
        {
            UInt64 dwVLD = 0;

            if (!GetDiskNameByFilePath(ref pVldList, strDestPath, ref dwVLD))
            {
                String strMsg = "Error: There is no valid GaldaLor disk or mount point exist on system given in database path: " + strDestPath + ".";
                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // SMB share entries skip the four disk-role refusals that follow; they apply only to
            // block LUN entries.
            if (!pVldList.rgVLDInfo[dwVLD].bSMBshare)
            {
                // bStreamBased is set on non-SMB entries that hold a system database (in
                // SetUsedDisk and IsVDiskSelectionValid). Any such entry is refused here for every
                // database, system databases included.
                if (pVldList.rgVLDInfo[dwVLD].bStreamBased)
                {
                    String strMsg = "Warning: Do not restore user database to a LUN which contains system database. Storing the user database on a LUN that stores system database prevents SnapManager from performing Snapshot based backups of the user database that shares a LUN with the system database.";
                    MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                if (pVldList.rgVLDInfo[dwVLD].bSystemDisk)
                {
                    String strMsg = "The disk [" + pVldList.rgVLDInfo[dwVLD].strVLD + "] is a SAN boot LUN. You cannot restore a user database to a LUN that is a SAN boot LUN.";
                    MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                if (pVldList.rgVLDInfo[dwVLD].bSQLRoot)
                {
                    String strMsg = "SQL Server root path, data root path or SQL error log path resides on disk [" + pVldList.rgVLDInfo[dwVLD].strVLD + "].\n\nYou cannot restore a user database to a LUN that is also used by the SQL Server root path, data root path or SQL error log path.";
                    MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                if (pVldList.rgVLDInfo[dwVLD].bMountPointRoot)
                {
                    String strMsg = "The disk [" + pVldList.rgVLDInfo[dwVLD].strVLD + "] is a mount point root. You cannot restore a user database to a LUN that is a mount point root.";
                    MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }

            // bSameDisk chooses the placement type: ADD_DBONLY when all files go to this one path,
            // ADD_DBFILE when only some do.
            int nType = 0;
            if (bSameDisk)
                nType = ADD_DBONLY;
            else
                nType = ADD_DBFILE;

            // The master database may only move as a whole. The name test lower-cases the name, so
            // MASTER matches too.
            if ((nType != ADD_DBONLY) && (pDb.wszDbName.ToLower() == "master"))
            {
                String strMsg = "Select all of the database files in the master database for restore to a LUN.";
                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // With free layout enabled, the remaining sharing rules are skipped and no LUN or
            // database flags are changed, not even bOnSMB.
            if (bFreeLayoutEnabled == true) return true;

            // An entry that is already used and marked as holding one whole database accepts
            // another database only as a whole, so a partial move to it is refused.
            if ((pVldList.rgVLDInfo[dwVLD].bUsed == true) &&
                (pVldList.rgVLDInfo[dwVLD].bCanShareDb == true) &&
                (nType != ADD_DBONLY))
            {
                String strMsg = "The selected LUN is shared by another database. All database files belonging to this database must be selected in order to use the selected LUN.";
                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (!IsAllFilesOnSameDiskType(pDb, pVldList, dwVLD, nType, strDestPath))
            {
                return false;
            }

            if (!IsVDiskSelectionValid(ref pVldList, ref pDb, ref dwVLD, nType))
            {
                return false;
            }

            bool bCanShareDb = false;
            bool bCanShareTwo = false;
            int nDbDisk1 = -1;
            int nDbDisk2 = -1;
            string wszVLD1 = null;
            string wszVLD2 = null;
            // A whole-database move claims the entry directly. It is marked used only if it is a
            // vendor-disk entry, and single-shareable only if it is not an SMB share.
            if (nType == ADD_DBONLY)
            {
                if (pVldList.rgVLDInfo[dwVLD].bGaldaLorDisk)
                {
                    pVldList.rgVLDInfo[dwVLD].bUsed = true;
                }
                if (!pVldList.rgVLDInfo[dwVLD].bSMBshare)
                    pVldList.rgVLDInfo[dwVLD].bCanShareDb = true;
                bCanShareDb = true;
            }
            else
            {
                // For a partial move, pDb's current per-file disks decide between single, pair or
                // neither. nDbDisk1 and nDbDisk2 must enter as -1 because IsThisDiskShareDb treats
                // -1 as an empty slot and does not reset it.
                IsThisDiskShareDb(ref pDb, ref bCanShareDb, ref bCanShareTwo, ref nDbDisk1, ref nDbDisk2, ref wszVLD1, ref wszVLD2);
            }

            if (pVldList.rgVLDInfo[dwVLD].bSMBshare)
                pDb.bOnSMB = true;

            // With neither layout, the entry leaves any pairing. Its partner is cleared first,
            // while lAnotherPairShare2Index still points at it; resetting this entry's index
            // earlier would make the partner lookups use -1. The database is then marked as
            // neither single- nor two-disk.
            if ((bCanShareDb == false) && (bCanShareTwo == false))
            {
                pVldList.rgVLDInfo[dwVLD].bCanShareTwo = false;
                if (pVldList.rgVLDInfo[dwVLD].lAnotherPairShare2Index != -1)
                {
                    if (pVldList.rgVLDInfo[pVldList.rgVLDInfo[dwVLD].lAnotherPairShare2Index] != null)
                    {
                        pVldList.rgVLDInfo[pVldList.rgVLDInfo[dwVLD].lAnotherPairShare2Index].bCanShareTwo = false;
                        pVldList.rgVLDInfo[pVldList.rgVLDInfo[dwVLD].lAnotherPairShare2Index].lAnotherPairShare2Index = -1;
                        pVldList.rgVLDInfo[pVldList.rgVLDInfo[dwVLD].lAnotherPairShare2Index].nShareTwoId = -1;
                    }
                }

                pVldList.rgVLDInfo[dwVLD].nShareTwoId = -1;
                pVldList.rgVLDInfo[dwVLD].lAnotherPairShare2Index = -1;
                pDb.bSameDisk_AllFiles = false;
                pDb.bTwoDisks_AllFiles = false;
            }
            else if (bCanShareDb == true)
            {
                // AddToShareDiskArray returns true when the disk number is already in
                // m_nShareDisks. So nMultiDBsDiskID is set to 0 only when another database has
                // already put this disk there; otherwise it is left unchanged.
                pVldList.rgVLDInfo[dwVLD].bCanShareDb = true;
                pDb.bSameDisk_AllFiles = true;
                if (pVldList.rgVLDInfo[dwVLD].bGaldaLorDisk)
                {
                    if (AddToShareDiskArray(ref pVldList, ref pVldList.rgVLDInfo[dwVLD].strVLD, ref m_nShareDisks))
                    {
                        if (pDb.nMultiDBsDiskID == -1)
                            pDb.nMultiDBsDiskID = 0;
                    }
                }
            }
            else if (bCanShareTwo == true)
            {
                // The pair is stored on pDb in sorted order, but MarkLUNListShareTwo receives the
                // unsorted locals together with their entry names.
                pDb.bSameDisk_AllFiles = false;
                pDb.bTwoDisks_AllFiles = true;
                pDb.nDbDisk1 = nDbDisk1;
                pDb.nDbDisk2 = nDbDisk2;
                if (nDbDisk1 > nDbDisk2)
                {
                    pDb.nDbDisk1 = nDbDisk2;
                    pDb.nDbDisk2 = nDbDisk1;
                }
                // Pair marks on the LUN list are made only for non-SMB entries, while pDb still
                // records the pair.
                if (pVldList.rgVLDInfo[dwVLD].bSMBshare == false)
                    SMSQLConfigHelper.MarkLUNListShareTwo(nDbDisk1, nDbDisk2, ref m_nLastShareTwoId, ref pVldList, ref wszVLD1, ref wszVLD2);
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the LUN entries' sharing flags from scratch. It clears them all, then replays
        /// each eligible database's disks, first from every instance in pDBs and then from
        /// pSelectedDbs, skipping the entry at nSelectedIndex so that entry leaves no marks in this
        /// pass. Eligible means not bad, not on a snapshot LUN, and readable. MakeMove's checks
        /// read the flags set here.
        /// </summary>
        public static void BuildConfiguration(
            ref SmLunList pVldList,
            ref SmSqlInstances pDBs,
            ref int nLastShareTwoId,
            ref List<SmSqlDatabase> pSelectedDbs,
            int nSelectedIndex
        )
        {
            // Returns without touching anything when either input is missing, so flags from an
            // earlier build stay in place.
            if ((pVldList == null) || (pDBs == null)) return;

            UInt64 v;
            int i, d;
            for (v = 0; v < pVldList.cwVLDs; v++)
            {
                pVldList.rgVLDInfo[v].bUsed = false;
                pVldList.rgVLDInfo[v].bCanShareDb = false;
                pVldList.rgVLDInfo[v].bStreamBased = false;
                pVldList.rgVLDInfo[v].bCanShareTwo = false;
                pVldList.rgVLDInfo[v].nShareTwoId = -1;
                pVldList.rgVLDInfo[v].lAnotherPairShare2Index = -1;
                // bSMBshare is derived again from eVDType each time, not carried over from earlier
                // edits.
                pVldList.rgVLDInfo[v].bSMBshare = (pVldList.rgVLDInfo[v].eVDType == EnumLunType.LocationType_SMBDirect);
            }
            for (i = 0; i < pDBs.cInstances; i++)
            {
                for (d = 0; d < pDBs.pDbs[i].cDBs; d++)
                {
                    // Masking keeps only the read bit, so any access value that includes read
                    // passes, whatever other bits it carries.
                    EnumDbAccess dbReadAccess = pDBs.pDbs[i].pDb[d].dbAccess & EnumDbAccess.DbAccessRead;
                    if ((pDBs.pDbs[i].pDb[d].bBad_DBs == false)
                        && (pDBs.pDbs[i].pDb[d].bSnapshotLUN == false)
                        && (dbReadAccess == EnumDbAccess.DbAccessRead))
                    {
                        // A database whose multi-database id equals the stream value is reset to
                        // -1 before its disks are replayed. This changes the record in pDBs
                        // itself.
                        if (pDBs.pDbs[i].pDb[d].nMultiDBsDiskID == SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                        {
                            pDBs.pDbs[i].pDb[d].nMultiDBsDiskID = -1;
                        }

                        // get all the files location
                        int nCount = 0;
                        // Buffer for the database's distinct disk ids; nCount says how many slots
                        // hold data.
                        Int32[] nList = new Int32[40];
                        UInt32 fg;
                        // A single-disk database contributes one id, taken from the first file of
                        // the first filegroup that has files. If no filegroup has files, nList[0]
                        // stays 0 and disk id 0 is looked up.
                        if (pDBs.pDbs[i].pDb[d].bSameDisk_AllFiles)
                        {
                            nCount = 1;
                            for (fg = 0; fg < pDBs.pDbs[i].pDb[d].cFGs; fg++)
                            {
                                if ((pDBs.pDbs[i].pDb[d].pFileGroup[fg].pDbFile != null) &&
                                    (pDBs.pDbs[i].pDb[d].pFileGroup[fg].cDbFiles > 0))
                                {
                                    nList[0] = pDBs.pDbs[i].pDb[d].pFileGroup[fg].pDbFile[0].nDisk;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            nCount = 0;
                            SMSQLConfigHelper.GetNonDupDatabaseDisksList(ref pDBs.pDbs[i].pDb[d], ref nCount, ref nList);
                        }
                        // Packs the instance index from bit 24 up, the database index from bit 8
                        // up, and 255 into the low byte. Example: instance 1, database 2 gives
                        // 0x010002FF (16777983). Selected copies below pass 0 instead.
                        Int32 dwDbFlag = i << 24 | d << 8 | 255;

                        SetUsedDisk(ref pVldList, nCount, ref nList, dwDbFlag, pDBs.pDbs[i].pDb[d], ref nLastShareTwoId);
                    }
                }
            }
            // This pass treats pending selections as occupying their disks, so a placement is
            // checked against other selected databases as well as against the instances.
            for (int nDbIndex = 0; nDbIndex < pSelectedDbs.Count; nDbIndex++)
            {
                if (nSelectedIndex == nDbIndex)
                    continue;
                SmSqlDatabase pDB = pSelectedDbs[nDbIndex];
                EnumDbAccess dbReadAccess = pDB.dbAccess & EnumDbAccess.DbAccessRead;
                if ((pDB.bBad_DBs == false)
                    && (pDB.bSnapshotLUN == false)
                    && (dbReadAccess == EnumDbAccess.DbAccessRead))
                {
                    if (pDB.nMultiDBsDiskID == SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                    {
                        // pDB is a reference taken from the list, so this reset changes the
                        // selected copy held in pSelectedDbs.
                        pDB.nMultiDBsDiskID = -1;
                    }

                    // get all the files location
                    int nCount = 0;
                    Int32[] nList = new Int32[40];
                    // Same disk-list rule as in the instance pass above.
                    if (pDB.bSameDisk_AllFiles)
                    {
                        nCount = 1;
                        for (UInt32 fg = 0; fg < pDB.cFGs; fg++)
                        {
                            if ((pDB.pFileGroup[fg].pDbFile != null) &&
                                (pDB.pFileGroup[fg].cDbFiles > 0))
                            {
                                nList[0] = pDB.pFileGroup[fg].pDbFile[0].nDisk;
                                break;
                            }
                        }
                    }
                    else
                    {
                        nCount = 0;
                        SMSQLConfigHelper.GetNonDupDatabaseDisksList(ref pDB, ref nCount, ref nList);
                    }

                    SetUsedDisk(ref pVldList, nCount, ref nList, 0, pDB, ref nLastShareTwoId);
                }
            }
        }

        /// <summary>
        /// Marks the LUN entries behind each disk id in nList and, for a database on exactly two
        /// non-SMB disks, pairs them. Each matching entry gets dwDbFlag, and bUsed if it is a
        /// vendor-disk entry. A non-SMB match also gets bCanShareDb when nCount is 1, is remembered
        /// as first or second disk when nCount is 2, and gets bStreamBased for a system database.
        /// With three or more disks, only bUsed and dwDbFlag change.
        /// </summary>
        private static void SetUsedDisk(
            ref SmLunList pVldList,
            int nCount,
            ref int[] nList,
            int dwDbFlag,
            SmSqlDatabase pDb,
            ref int nLastShareTwoId
            )
        {
            Int64 nDisk1 = -1;
            Int64 nDisk2 = -1;
            for (int j = 0; j < nCount; j++)
            {
                for (UInt64 i = 0; i < pVldList.cwVLDs; i++)
                {
                    // Scanning for this id stops at the first non-SMB match. SMB matches do not
                    // stop it, so every SMB entry carrying the id is marked.
                    if (pVldList.rgVLDInfo[i].nUniqueDiskID == nList[j])
                    {
                        if (pVldList.rgVLDInfo[i].bGaldaLorDisk)
                        {
                            pVldList.rgVLDInfo[i].bUsed = true;
                        }
                        pVldList.rgVLDInfo[i].dwDbFlag = Convert.ToUInt32(dwDbFlag);
                        // if it is a non smb share disk
                        if (pVldList.rgVLDInfo[i].bSMBshare == false)
                        {
                            // if there is only 1 nCount, it means that it's ok to share
                            if (nCount == 1)
                            {
                                pVldList.rgVLDInfo[i].bCanShareDb = true;
                            }
                            else if (nCount == 2)
                            {
                                // nDisk1 and nDisk2 hold LUN list indexes, not disk ids, so the
                                // pairing below can address the entries directly.
                                if (j == 0)
                                    nDisk1 = Convert.ToInt64(i);
                                else
                                    nDisk2 = Convert.ToInt64(i);
                            }
                            // mark System Dbs disk.
                            if (pDb.bSystemDb == false)
                                break;
                            pVldList.rgVLDInfo[i].bStreamBased = true;
                            break;
                        }
                    }
                }
            }

            // Pairing happens only when both disks were found as non-SMB entries and neither is
            // already paired, so a pair made by an earlier database is not overwritten. Both
            // entries get the same nShareTwoId and then the counter advances: with nLastShareTwoId
            // at 4, both get 4 and the counter becomes 5. Paired entries lose bCanShareDb and are
            // marked used regardless of the vendor-disk flag.
            if (nDisk1 != -1 && nDisk2 != -1)
            {
                if ((pVldList.rgVLDInfo[nDisk1].bCanShareTwo == false) &&
                    (pVldList.rgVLDInfo[nDisk2].bCanShareTwo == false))
                // there both disk are not been used by any
                {
                    pVldList.rgVLDInfo[nDisk1].bCanShareTwo = true;
                    pVldList.rgVLDInfo[nDisk1].lAnotherPairShare2Index = (int)nDisk2;
                    pVldList.rgVLDInfo[nDisk1].nShareTwoId = nLastShareTwoId;
                    pVldList.rgVLDInfo[nDisk2].bCanShareTwo = true;
                    pVldList.rgVLDInfo[nDisk2].lAnotherPairShare2Index = (int)nDisk1;
                    pVldList.rgVLDInfo[nDisk2].nShareTwoId = nLastShareTwoId++;
                    pVldList.rgVLDInfo[nDisk1].bCanShareDb = false;
                    pVldList.rgVLDInfo[nDisk2].bCanShareDb = false;
                    pVldList.rgVLDInfo[nDisk1].bUsed = true;
                    pVldList.rgVLDInfo[nDisk2].bUsed = true;
                }
            }
        }

        /// <summary>
        /// Refuses a partial move when the database's current disk and the chosen entry differ in
        /// whether they are SMB shares. The current disk is the name of the first data file with a
        /// known disk or, failing that, the first such log file. These all pass: whole moves,
        /// databases with no known disk, a current disk equal to the chosen entry, and a name found
        /// in no entry. Example: files on an SMB share with a non-SMB target is refused.
        /// </summary>
        private static bool IsAllFilesOnSameDiskType(
            SmSqlDatabase pDb,
            SmLunList pVldList,
            UInt64 dwVLD,
            int nType,
            String strDestPath
        )
        {
            if (nType == ADD_DBONLY) return true;

            int nDisk = -1;
            String strVLD_UserData = null;

            UInt64 nFG;
            for (nFG = 0; nFG < pDb.cFGs; nFG++)
            {
                UInt64 nFile;
                for (nFile = 0; nFile < pDb.pFileGroup[nFG].cDbFiles; nFile++)
                {
                    // After the first known disk is taken, the next known one breaks this loop and
                    // the test after it leaves the outer loop, so only the first file counts.
                    if (pDb.pFileGroup[nFG].pDbFile[nFile].nDisk != -1)
                    {
                        if (nDisk != -1)
                            break;
                        nDisk = pDb.pFileGroup[nFG].pDbFile[nFile].nDisk;
                        strVLD_UserData = pDb.pFileGroup[nFG].pDbFile[nFile].wszDBDisk;
                    }
                }
                if (nDisk != -1)
                    break;
            }
            if (nDisk == -1)
            {
                UInt64 nLog;
                for (nLog = 0; nLog < pDb.cLogFiles; nLog++)
                {
                    if (pDb.pLogFile[nLog].nDisk != -1)
                    {
                        if (nDisk != -1)
                            break;
                        nDisk = pDb.pLogFile[nLog].nDisk;
                        strVLD_UserData = pDb.pLogFile[nLog].wszDBDisk;
                    }
                }
            }
            if (nDisk == -1)
                return true;

            // even if the user data exist on selected disk, we should keep search all the 
            // disks in case of same name disks of SMB.
            if (pVldList.rgVLDInfo[dwVLD].strVLD.ToLower() == strVLD_UserData.ToLower())
                return true;

            // Only the first entry with the current disk's name is compared. XOR is true exactly
            // when one of the two entries is an SMB share and the other is not.
            for (UInt64 v = 0; v < pVldList.cwVLDs; v++)
            {
                if (pVldList.rgVLDInfo[v].strVLD.ToLower() == strVLD_UserData.ToLower())
                {
                    if (pVldList.rgVLDInfo[v].bSMBshare ^ pVldList.rgVLDInfo[dwVLD].bSMBshare)
                    {
                        String strMsg = "The \"" + pDb.wszDbName + "\" database could not be migrated to [" + pVldList.rgVLDInfo[dwVLD].strVLD + "] because disks [" + pVldList.rgVLDInfo[dwVLD].strVLD + "] are of different type. Move all database files to same type of disks.";
                        MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                    return true;
                }
            }

            // all the files in a database reside on same SMB share, but it's not registered in GaldaLor MAP
            return true;
        }


        /// <summary>
        /// Check if all files in a datbase shared by one (TWO) disk(s) or NONE.
        /// </summary>
        private static bool IsThisDiskShareDb(ref SmSqlDatabase pDb, ref bool bCanShareDb, ref bool bCanShareTwo, ref int nDbDisk1, ref int nDbDisk2, ref String wszVLD1, ref String wszVLD2)
        {
            // Both outcomes start possible and are cleared as distinct disks appear. nDbDisk1,
            // nDbDisk2, wszVLD1 and wszVLD2 are not reset here and keep whatever the caller passed
            // in. Example: data files on disks 2 and 2 with the log on 7 give nDbDisk1=2,
            // nDbDisk2=7, bCanShareDb false and bCanShareTwo true; a third disk would clear both
            // flags.
            bCanShareDb = true;
            bCanShareTwo = true;

            for (UInt64 fg = 0; fg < (UInt32)pDb.cFGs; fg++)
            {
                for (UInt64 df = 0; df < (UInt32)pDb.pFileGroup[fg].cDbFiles; df++)
                {
                    // Files without a resolved disk name are ignored, so they neither fill a slot
                    // nor break a layout.
                    if (pDb.pFileGroup[fg].pDbFile[df].wszDBDisk == null) continue;
                    if (nDbDisk1 == -1)
                    {
                        if (pDb.pFileGroup[fg].pDbFile != null)
                        {
                            nDbDisk1 = pDb.pFileGroup[fg].pDbFile[df].nDisk;
                            wszVLD1 = pDb.pFileGroup[fg].pDbFile[df].wszDBDisk;
                        }
                    }
                    else if (pDb.pFileGroup[fg].pDbFile != null)
                    {
                        if (nDbDisk1 != pDb.pFileGroup[fg].pDbFile[df].nDisk)
                        {
                            bCanShareDb = false;
                            if (nDbDisk2 == -1)
                            {
                                nDbDisk2 = pDb.pFileGroup[fg].pDbFile[df].nDisk;
                                wszVLD2 = pDb.pFileGroup[fg].pDbFile[df].wszDBDisk;
                            }
                            else if (nDbDisk2 != pDb.pFileGroup[fg].pDbFile[df].nDisk)
                            {
                                bCanShareTwo = false;
                                // The break leaves only the file loop, so later filegroups are
                                // still scanned, but both flags are already false and stay so.
                                break;
                            }
                        }
                    }
                }
            }

            // Log files are checked only while some layout is still possible. Unlike the data
            // loop, this loop never fills nDbDisk1.
            if ((bCanShareDb == true) || (bCanShareTwo == true))
            {
                for (UInt64 log = 0; log < pDb.cLogFiles; log++)
                {
                    if (pDb.pLogFile[log].wszDBDisk == null) continue;
                    if (nDbDisk1 != pDb.pLogFile[log].nDisk)
                    {
                        bCanShareDb = false;
                        if (nDbDisk2 == -1)
                        {
                            nDbDisk2 = pDb.pLogFile[log].nDisk;
                            wszVLD2 = pDb.pLogFile[log].wszDBDisk;
                        }
                        else if (nDbDisk2 != pDb.pLogFile[log].nDisk)
                        {
                            bCanShareTwo = false;
                            break;
                        }
                    }
                }
            }

            // A single-disk result overrides the pair flag, so at most one of the two is true. The
            // method itself returns true in every case.
            if (bCanShareDb == true) bCanShareTwo = false;

            return true;
        }

        /// <summary>
        /// Turns the entry name into drive-root form, looks up its disk number, and appends it to
        /// m_nShareDisks if it is not there. Names of up to three characters become the letter plus
        /// :\, so E, E: and E:\ all become E:\. Returns true when the number was already listed,
        /// which MakeMove reads as another database already sharing the disk. The caller's wszDisk
        /// is not changed.
        /// </summary>
        private static bool AddToShareDiskArray(
            ref SmLunList pVldList,
            ref String wszDisk,
            ref List<int> m_nShareDisks
            )
        {
            String strDiskDrive = wszDisk;
            if (strDiskDrive.Length <= 3)
                strDiskDrive = strDiskDrive.Substring(0, 1) + ":\\";
            int nDiskNum = SMSQLConfigHelper.VolumePathGetDriveNumber_UniqueID(ref strDiskDrive, ref pVldList, false);

            bool found = false;
            for (int i = 0; i < m_nShareDisks.Count; i++)
                if (m_nShareDisks[i] == nDiskNum)
                {
                    found = true;
                    break;
                }

            if (!found)
                m_nShareDisks.Add(nDiskNum);
            return found;
        }

        /// <summary>
        /// Runs MakeMove first and then, unless free layout is on, refuses the path if other
        /// databases still use pDb's disks. Flag changes made by MakeMove stay in pVldList and pDb
        /// even when the second check fails.
        /// </summary>
        public static bool IsNewRestorePathGood(ref SmLunList pVldList, ref SmSqlInstances pSvrs, ref SmSqlDatabase pDb, ref int m_nLastShareTwoId, ref List<int> m_nShareDisks, ref String strDestPath, bool bSameDisk, ref List<SmSqlDatabase> pSelectedDbs, bool bFreeLayoutEnabled)
        {
            if (!MakeMove(ref pVldList, ref pSvrs, ref pDb, ref m_nLastShareTwoId, ref m_nShareDisks, ref strDestPath, bSameDisk, bFreeLayoutEnabled))
                return false;

            if (!bFreeLayoutEnabled && IsThisDatabaseDisksUsedByOtherDatabases(ref pVldList, ref pDb, ref pSvrs, ref pSelectedDbs))
            {
                String strMsg = "The LUNs used by database [" + pDb.wszDbName + "] are still used by other databases.";
                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks pDb's disks against every instance database and every other selected database,
        /// choosing the test by pDb's layout flags, and sets nMultiDBsDiskID from the result.
        /// Missing inputs count as in use, and SMB databases are never reported as in use. A
        /// single-disk layout tolerates other single-disk databases on its disk, and a pair
        /// tolerates the identical pair. Either case sets nMultiDBsDiskID to 0 for user databases.
        /// A split layout tolerates no overlap.
        /// </summary>
        private static bool IsThisDatabaseDisksUsedByOtherDatabases(ref SmLunList pVldList, ref SmSqlDatabase pDb, ref SmSqlInstances pSvrs, ref List<SmSqlDatabase> pSelectedDbs)
        {
            if ((pDb == null) || (pSvrs == null)) return true;
            if (pDb.bOnSMB == true) return false;

            bool bMoreThan1Share = false;
            // The disk is taken from the first file of the first filegroup that has files with a
            // path; if none qualifies, nDisk stays 0.
            if (pDb.bSameDisk_AllFiles == true)
            {
                int nDisk = 0;
                UInt64 fg;
                for (fg = 0; fg < pDb.cFGs; fg++)
                {
                    if ((pDb.pFileGroup[fg].cDbFiles > 0) &&
                        (pDb.pFileGroup[fg].pDbFile != null) &&
                        (pDb.pFileGroup[fg].pDbFile[0].wszFilePath != null))
                    {
                        nDisk = pDb.pFileGroup[fg].pDbFile[0].nDisk;
                        break;
                    }
                }
                // Passing true lets other single-disk databases on this disk count as sharing
                // rather than as a conflict.
                if (IsSingleDiskUsedByOtherDatabases(nDisk, ref pSvrs, true, ref bMoreThan1Share, ref pSelectedDbs, ref pDb))
                    return true;

                // System databases always get -1, so only user databases are flagged as sharing a
                // disk with other databases.
                if (pDb.bSystemDb == false)
                {
                    if (bMoreThan1Share == true)
                        pDb.nMultiDBsDiskID = 0;
                    else
                        pDb.nMultiDBsDiskID = -1;
                }
                else
                {
                    pDb.nMultiDBsDiskID = -1;
                }
            }
            else if (pDb.bTwoDisks_AllFiles == true)
            {
                bool bIn2Disks = AreTwoDisksUsedByOtherDatabases(ref pVldList, pDb.nDbDisk1, pDb.nDbDisk2, ref pSvrs, ref bMoreThan1Share, ref pSelectedDbs, ref pDb);
                if (bIn2Disks)
                    return true;

                if (pDb.bSystemDb == false)
                {
                    if (bMoreThan1Share == true)
                        pDb.nMultiDBsDiskID = 0;
                    else
                        pDb.nMultiDBsDiskID = -1;
                }
                else
                {
                    pDb.nMultiDBsDiskID = -1;
                }

            }
            else
            {
                // A split layout never shares, so the id is cleared and each data and log file's
                // disk must be free of every other database.
                if (pDb.nMultiDBsDiskID != -1)
                    pDb.nMultiDBsDiskID = -1;
                UInt64 fg;
                for (fg = 0; fg < pDb.cFGs; fg++)
                {
                    if (pDb.pFileGroup[fg].pDbFile != null)
                    {
                        UInt64 df;
                        for (df = 0; df < pDb.pFileGroup[fg].cDbFiles; df++)
                        {
                            bool bIn1Disk = IsSingleDiskUsedByOtherDatabases(pDb.pFileGroup[fg].pDbFile[df].nDisk, ref pSvrs, false, ref bMoreThan1Share, ref pSelectedDbs, ref pDb);
                            if (bIn1Disk)
                                return true;
                        }
                    }
                }
                for (UInt64 df = 0; df < pDb.cLogFiles; df++)
                {
                    bool bIn1Disk = IsSingleDiskUsedByOtherDatabases(pDb.pLogFile[df].nDisk, ref pSvrs, false, ref bMoreThan1Share, ref pSelectedDbs, ref pDb);
                    if (bIn1Disk)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when any other database touches nDisk1 or nDisk2 in a way that conflicts
        /// with a pair. Instance databases are scanned first, then selected ones, skipping selected
        /// entries named like pDb. Single-disk databases conflict if any file path resolves to
        /// either disk, and split databases if any data or log file sits on either disk. A two-disk
        /// database with the same pair sets bMoreThan1Share instead. Example for pair (3,5):
        /// another (3,5) or (5,3) shares, while another (3,8) conflicts.
        /// </summary>
        private static bool AreTwoDisksUsedByOtherDatabases(
            ref SmLunList pVldList,
            int nDisk1,
            int nDisk2,
            ref SmSqlInstances pSvrs,
            ref bool bMoreThan1Share,
            ref List<SmSqlDatabase> pSelectedDbs,
            ref SmSqlDatabase pDb
            )
        {
            bMoreThan1Share = false;
            String wszVLD = null;
            for (UInt64 nSvr = 0; nSvr < pSvrs.cInstances; nSvr++)
            {
                for (UInt64 nDb = 0; nDb < pSvrs.pDbs[nSvr].cDBs; nDb++)
                {
                    if (pSvrs.pDbs[nSvr].pDb[nDb].bSameDisk_AllFiles == true)
                    {
                        int nDisk = 0;
                        for (UInt64 fg = 0; fg < pSvrs.pDbs[nSvr].pDb[nDb].cFGs; fg++)
                        {
                            for (UInt64 df = 0; df < pSvrs.pDbs[nSvr].pDb[nDb].pFileGroup[fg].cDbFiles; df++)
                            {
                                if ((pSvrs.pDbs[nSvr].pDb[nDb].pFileGroup[fg].pDbFile != null) &&
                                    (pSvrs.pDbs[nSvr].pDb[nDb].pFileGroup[fg].pDbFile[df].wszFilePath != null))
                                {
                                    // Single-disk databases are checked by resolving each file
                                    // path to its entry and disk number, not by the stored nDisk.
                                    // wszVLD is reused as the output buffer for every lookup.
                                    SMSQLConfigHelper.GetDiskNameFromFilePath(ref pSvrs.pDbs[nSvr].pDb[nDb].pFileGroup[fg].pDbFile[df].wszFilePath, ref pVldList, ref wszVLD);
                                    nDisk = SMSQLConfigHelper.VolumePathGetDriveNumber_UniqueID(ref wszVLD, ref pVldList, false);
                                    if (nDisk == nDisk1 || nDisk == nDisk2)
                                        return true;
                                }
                            }
                        }
                    }
                    else if (pSvrs.pDbs[nSvr].pDb[nDb].bTwoDisks_AllFiles == true)
                    {
                        // The pair tests compare slot by slot, so matching one slot but not the
                        // other is a conflict.
                        if ((pSvrs.pDbs[nSvr].pDb[nDb].nDbDisk1 == nDisk1) && (pSvrs.pDbs[nSvr].pDb[nDb].nDbDisk2 != nDisk2))
                            return true;
                        else if ((pSvrs.pDbs[nSvr].pDb[nDb].nDbDisk1 != nDisk1) && (pSvrs.pDbs[nSvr].pDb[nDb].nDbDisk2 == nDisk2))
                            return true;
                        else if (((pSvrs.pDbs[nSvr].pDb[nDb].nDbDisk1 == nDisk1) && (pSvrs.pDbs[nSvr].pDb[nDb].nDbDisk2 == nDisk2)) ||
                                ((pSvrs.pDbs[nSvr].pDb[nDb].nDbDisk1 == nDisk2) && (pSvrs.pDbs[nSvr].pDb[nDb].nDbDisk2 == nDisk1)))
                            bMoreThan1Share = true;
                    }
                    else
                    {
                        for (UInt64 fg = 0; fg < pSvrs.pDbs[nSvr].pDb[nDb].cFGs; fg++)
                        {
                            for (UInt64 df = 0; df < pSvrs.pDbs[nSvr].pDb[nDb].pFileGroup[fg].cDbFiles; df++)
                            {
                                if (pSvrs.pDbs[nSvr].pDb[nDb].pFileGroup[fg].pDbFile != null)
                                {
                                    if ((pSvrs.pDbs[nSvr].pDb[nDb].pFileGroup[fg].pDbFile[df].nDisk == nDisk1) ||
                                        (pSvrs.pDbs[nSvr].pDb[nDb].pFileGroup[fg].pDbFile[df].nDisk == nDisk2))
                                        return true;
                                }
                            }
                        }
                        for (UInt64 log = 0; log < pSvrs.pDbs[nSvr].pDb[nDb].cLogFiles; log++)
                        {
                            if ((pSvrs.pDbs[nSvr].pDb[nDb].pLogFile[log].nDisk == nDisk1) || (pSvrs.pDbs[nSvr].pDb[nDb].pLogFile[log].nDisk == nDisk2))
                                return true;
                        }
                    }
                }
            }

            foreach (SmSqlDatabase pDbSelected in pSelectedDbs)
            {
                // Selected entries are skipped by database name alone, compared
                // case-insensitively; the instance is not compared.
                if (pDb.wszDbName.Equals(pDbSelected.wszDbName, StringComparison.OrdinalIgnoreCase) == true)
                    continue;
                if (pDbSelected.bSameDisk_AllFiles == true)
                {
                    int nDisk = 0;
                    for (UInt64 fg = 0; fg < pDbSelected.cFGs; fg++)
                    {
                        for (UInt64 df = 0; df < pDbSelected.pFileGroup[fg].cDbFiles; df++)
                        {
                            if ((pDbSelected.pFileGroup[fg].pDbFile != null) &&
                                (pDbSelected.pFileGroup[fg].pDbFile[df].wszFilePath != null))
                            {
                                SMSQLConfigHelper.GetDiskNameFromFilePath(ref pDbSelected.pFileGroup[fg].pDbFile[df].wszFilePath, ref pVldList, ref wszVLD);
                                nDisk = SMSQLConfigHelper.VolumePathGetDriveNumber_UniqueID(ref wszVLD, ref pVldList, false);
                                if (nDisk == nDisk1 || nDisk == nDisk2)
                                    return true;
                            }
                        }
                    }
                }
                else if (pDbSelected.bTwoDisks_AllFiles == true)
                {
                    if ((pDbSelected.nDbDisk1 == nDisk1) && (pDbSelected.nDbDisk2 != nDisk2))
                        return true;
                    else if ((pDbSelected.nDbDisk1 != nDisk1) && (pDbSelected.nDbDisk2 == nDisk2))
                        return true;
                    else if (((pDbSelected.nDbDisk1 == nDisk1) && (pDbSelected.nDbDisk2 == nDisk2)) ||
                            ((pDbSelected.nDbDisk1 == nDisk2) && (pDbSelected.nDbDisk2 == nDisk1)))
                        bMoreThan1Share = true;
                }
                else
                {
                    for (UInt64 fg = 0; fg < pDbSelected.cFGs; fg++)
                    {
                        for (UInt64 df = 0; df < pDbSelected.pFileGroup[fg].cDbFiles; df++)
                        {
                            if (pDbSelected.pFileGroup[fg].pDbFile != null)
                            {
                                if ((pDbSelected.pFileGroup[fg].pDbFile[df].nDisk == nDisk1) ||
                                    (pDbSelected.pFileGroup[fg].pDbFile[df].nDisk == nDisk2))
                                    return true;
                            }
                        }
                    }
                    for (UInt64 log = 0; log < pDbSelected.cLogFiles; log++)
                    {
                        if ((pDbSelected.pLogFile[log].nDisk == nDisk1) || (pDbSelected.pLogFile[log].nDisk == nDisk2))
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when another database has a file on nDisk, checking instance databases
        /// first and then selected ones other than pDb by name. A single-disk database is judged by
        /// the disk of the first file in its first filegroup with files and a path, or 0 if there
        /// is none. With bIAMSameDisk true, a match only sets bMoreThan1Share; otherwise it is a
        /// conflict. Databases not on a single disk conflict when any data or log file sits on
        /// nDisk, whatever bIAMSameDisk says.
        /// </summary>
        private static bool IsSingleDiskUsedByOtherDatabases(
            int nDisk,
            ref SmSqlInstances pSvrs,
            bool bIAMSameDisk,
            ref bool bMoreThan1Share,
            ref List<SmSqlDatabase> pSelectedDbs,
            ref SmSqlDatabase pDb
        )
        {
            // Reset on every call, so in the caller's split-layout loop only the last call's value
            // survives, and that branch does not read it.
            bMoreThan1Share = false;
            for (UInt64 nSvr = 0; nSvr < pSvrs.cInstances; nSvr++)
            {
                for (UInt64 nDb = 0; nDb < pSvrs.pDbs[nSvr].cDBs; nDb++)
                {
                    if (pSvrs.pDbs[nSvr].pDb[nDb].bSameDisk_AllFiles == true)
                    {
                        int nDiskOfDb = 0;
                        for (UInt64 fg = 0; fg < pSvrs.pDbs[nSvr].pDb[nDb].cFGs; fg++)
                        {
                            if ((pSvrs.pDbs[nSvr].pDb[nDb].pFileGroup[fg].pDbFile != null) &&
                                (pSvrs.pDbs[nSvr].pDb[nDb].pFileGroup[fg].cDbFiles > 0) &&
                                (pSvrs.pDbs[nSvr].pDb[nDb].pFileGroup[fg].pDbFile[0].wszFilePath != null))
                            {
                                nDiskOfDb = pSvrs.pDbs[nSvr].pDb[nDb].pFileGroup[fg].pDbFile[0].nDisk;
                                break;
                            }
                        }
                        if (bIAMSameDisk == false)
                        {
                            if (nDiskOfDb == nDisk)
                                return true;
                        }
                        else if (nDiskOfDb == nDisk)
                            bMoreThan1Share = true;
                    }
                    else
                    {
                        for (UInt64 fg = 0; fg < pSvrs.pDbs[nSvr].pDb[nDb].cFGs; fg++)
                        {
                            for (UInt64 df = 0; df < pSvrs.pDbs[nSvr].pDb[nDb].pFileGroup[fg].cDbFiles; df++)
                            {
                                if (pSvrs.pDbs[nSvr].pDb[nDb].pFileGroup[fg].pDbFile != null)
                                {
                                    if (pSvrs.pDbs[nSvr].pDb[nDb].pFileGroup[fg].pDbFile[df].nDisk == nDisk)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                        for (UInt64 log = 0; log < pSvrs.pDbs[nSvr].pDb[nDb].cLogFiles; log++)
                        {
                            if (pSvrs.pDbs[nSvr].pDb[nDb].pLogFile[log].nDisk == nDisk)
                                return true;
                        }

                    }
                }
            }

            foreach (SmSqlDatabase pDbSelected in pSelectedDbs)
            {
                if (pDb.wszDbName.Equals(pDbSelected.wszDbName, StringComparison.OrdinalIgnoreCase) == true)
                    continue;
                if (pDbSelected.bSameDisk_AllFiles == true)
                {
                    int nDiskOfDb = 0;
                    for (UInt64 fg = 0; fg < pDbSelected.cFGs; fg++)
                    {
                        if ((pDbSelected.pFileGroup[fg].pDbFile != null) &&
                            (pDbSelected.pFileGroup[fg].cDbFiles > 0) &&
                            (pDbSelected.pFileGroup[fg].pDbFile[0].wszFilePath != null))
                        {
                            nDiskOfDb = pDbSelected.pFileGroup[fg].pDbFile[0].nDisk;
                            break;
                        }
                    }
                    if (bIAMSameDisk == false)
                    {
                        if (nDiskOfDb == nDisk)
                            return true;
                    }
                    else if (nDiskOfDb == nDisk)
                        bMoreThan1Share = true;
                }
                else
                {
                    for (UInt64 fg = 0; fg < pDbSelected.cFGs; fg++)
                    {
                        for (UInt64 df = 0; df < pDbSelected.pFileGroup[fg].cDbFiles; df++)
                        {
                            if (pDbSelected.pFileGroup[fg].pDbFile != null)
                            {
                                if (pDbSelected.pFileGroup[fg].pDbFile[df].nDisk == nDisk)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    for (UInt64 log = 0; log < pDbSelected.cLogFiles; log++)
                    {
                        if (pDbSelected.pLogFile[log].nDisk == nDisk)
                            return true;
                    }

                }
            }

            return false;
        }

        /// <summary>
        /// Applies sharing rules for the chosen entry. A whole move to an unused entry is accepted.
        /// A whole move to a used entry is refused if the entry is half of a pair, or if a system
        /// database would join a single-shared entry not marked stream-based. A partial move must
        /// pass IsDbShareTwoSelectionValid, and a system database may not take a paired entry not
        /// marked stream-based. A partial move that passes marks vendor-disk entries used, and
        /// non-SMB entries stream-based for system databases.
        /// </summary>
        private static bool IsVDiskSelectionValid(
            ref SmLunList pVldList,
            ref SmSqlDatabase pDb,
            ref UInt64 dwVLD,
            int nType
        )
        {
            // Shared prefix for the two system-database refusals below.
            String strModel = "Error: It is not recommended to restore system database to a LUN which contains user database. Storing system database on a LUN that stores user databases will prevent SnapManager from performing snapshot based backups of all user databases that share a LUN with a system database. ";

            if (nType == ADD_DBONLY)
            {
                if (pVldList.rgVLDInfo[dwVLD].bUsed == false)
                {
                    if (pDb.bSystemDb)
                    {
                        // A system database claims an unused non-SMB entry as stream-based, and
                        // MakeMove then refuses that entry for any later placement.
                        if (!pVldList.rgVLDInfo[dwVLD].bSMBshare) pVldList.rgVLDInfo[dwVLD].bStreamBased = true;
                    }
                    return true;
                }
                else
                {
                    // A used entry that is half of a pair cannot take a whole database.
                    if (pVldList.rgVLDInfo[dwVLD].bCanShareTwo)
                    {
                        String strMsg = "You cannot restore all the files of a database to the specified LUN. The specified LUN is one of two LUNs already shared by multiple databases.\n\nTo restore a database to this LUN, you must use both of the shared LUNs.";
                        MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                    else if ((pVldList.rgVLDInfo[dwVLD].bCanShareDb) && (pDb.bSystemDb) && (!pVldList.rgVLDInfo[dwVLD].bStreamBased))
                    {
                        String strMsg = strModel + pDb.wszDbName + "' database restore is not supported.";
                        MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    else
                        return true;
                }
            }

            // This is reached only for partial moves, because the whole-move branch above returns
            // in every case.
            if (nType != ADD_DBONLY)
            {
                if (!IsDbShareTwoSelectionValid(ref pVldList, ref pDb, dwVLD))
                {
                    return false;
                }
                else if ((pVldList.rgVLDInfo[dwVLD].bCanShareTwo) && (pDb.bSystemDb) && (!pVldList.rgVLDInfo[dwVLD].bStreamBased))
                {
                    String strMsg = strModel + pDb.wszDbName + "' database restore is not supported.";
                    MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            // Claiming happens only after the partial-move checks pass.
            if ((pVldList.rgVLDInfo[dwVLD].bUsed == false) && (pVldList.rgVLDInfo[dwVLD].bGaldaLorDisk))
            {
                pVldList.rgVLDInfo[dwVLD].bUsed = true;
            }
            if (pDb.bSystemDb)
            {
                if (!pVldList.rgVLDInfo[dwVLD].bSMBshare) pVldList.rgVLDInfo[dwVLD].bStreamBased = true;
            }
            return true;
        }

        /// <summary>
        /// Validates a partial move against pairs. It first collects the first two distinct disks
        /// (number and name) of pDb's data files and then its log files, skipping files with no
        /// disk name; a third disk is refused only when the chosen entry is paired. It then
        /// accepts, refuses or scans for conflicts, depending on whether the chosen entry's name
        /// equals the first disk's name, the second's, or neither. Returns true when pDb has no
        /// known disk.
        /// </summary>
        private static bool IsDbShareTwoSelectionValid(
            ref SmLunList pVldList,
            ref SmSqlDatabase pDb,
            UInt64 dwVLD
        )
        {
            int nDisk1 = -1;
            int nDisk2 = -1;

            String wszVLD1 = null;
            String wszVLD2 = null;
            UInt64 fg;
            for (fg = 0; fg < pDb.cFGs; fg++)
            {
                UInt64 df;
                for (df = 0; df < pDb.pFileGroup[fg].cDbFiles; df++)
                {
                    if (pDb.pFileGroup[fg].pDbFile[df].wszDBDisk != null)
                    {
                        if (nDisk1 == -1)
                        {
                            nDisk1 = pDb.pFileGroup[fg].pDbFile[df].nDisk;
                            wszVLD1 = pDb.pFileGroup[fg].pDbFile[df].wszDBDisk;
                        }
                        else if (nDisk1 != pDb.pFileGroup[fg].pDbFile[df].nDisk)
                        {
                            if (nDisk2 == -1)
                            {
                                nDisk2 = pDb.pFileGroup[fg].pDbFile[df].nDisk;
                                wszVLD2 = pDb.pFileGroup[fg].pDbFile[df].wszDBDisk;
                            }
                            else if (nDisk2 != pDb.pFileGroup[fg].pDbFile[df].nDisk)
                            {
                                // A third distinct disk is an error only against a paired entry.
                                // Otherwise the break leaves the file loop and the scan goes on
                                // with the next filegroup.
                                if (pVldList.rgVLDInfo[dwVLD].bCanShareTwo)
                                {
                                    String strMsg = "The files belonging to the database \"" + pDb.wszDbName + "\" reside on more than two LUNs. You cannot restore this database to a LUNs that is shared by multiple databases.";
                                    MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return false;
                                }
                                break;
                            }

                        }
                    }
                }
            }
            UInt64 log;
            for (log = 0; log < pDb.cLogFiles; log++)
            {
                if (pDb.pLogFile[log].wszDBDisk != null)
                {
                    if (nDisk1 == -1)
                    {
                        nDisk1 = pDb.pLogFile[log].nDisk;
                        wszVLD1 = pDb.pLogFile[log].wszDBDisk;
                    }
                    else if (nDisk1 != pDb.pLogFile[log].nDisk)
                    {
                        if (nDisk2 == -1)
                        {
                            nDisk2 = pDb.pLogFile[log].nDisk;
                            wszVLD2 = pDb.pLogFile[log].wszDBDisk;
                        }
                        else if (nDisk2 != pDb.pLogFile[log].nDisk)
                        {
                            // Same rule for log files. Here there is no break, so later logs keep
                            // being compared with the second disk.
                            if (pVldList.rgVLDInfo[dwVLD].bCanShareTwo)
                            {
                                String strMsg = "Files belonging to database \"" + pDb.wszDbName + "\" reside on more than 2 LUNs. You cannot restore this database to a LUNs that is shared by multiple databases.";
                                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return false;
                            }
                        }
                    }
                }
            }
            bool seleted = false;
            // seleted records that the chosen entry is the database's first disk. Names are
            // compared lower-cased.
            if (nDisk1 != -1)
            {
                if (pVldList.rgVLDInfo[dwVLD].strVLD.ToLower() == wszVLD1.ToLower())
                {
                    seleted = true;
                }
                else    // let's compare wszVLD2
                {
                    // easy logic case
                    if (pVldList.rgVLDInfo[dwVLD].bCanShareTwo)
                    {
                        // A paired entry must be paired with the database's first disk. Example:
                        // with files on E:\ and target G:\ paired to H:\, H:\ differs from E:\ and
                        // the move is refused. A null partner slot is reported as a mismatched
                        // index.
                        if (pVldList.rgVLDInfo[pVldList.rgVLDInfo[dwVLD].lAnotherPairShare2Index] != null)
                        {
                            if (pVldList.rgVLDInfo[pVldList.rgVLDInfo[dwVLD].lAnotherPairShare2Index].strVLD.ToLower() !=
                                wszVLD1.ToLower())
                            {
                                String strMsg = "LUN [" + pVldList.rgVLDInfo[dwVLD].strVLD + "] is one of two LUNs[" +
                                    pVldList.rgVLDInfo[dwVLD].strVLD + "," +
                                    pVldList.rgVLDInfo[pVldList.rgVLDInfo[dwVLD].lAnotherPairShare2Index].strVLD +
                                    "] shared by multiple databases. You cannot select this LUN for storing the remaining files of this database \"" + pDb.wszDbName + "\".";
                                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return false;
                            }
                        }
                        else
                        {
                            MessageBox.Show("A mismatched index is detected.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                    // If the target is the database's second disk, the move is accepted without
                    // the conflict scan.
                    if (nDisk2 != -1)
                    {
                        if (pVldList.rgVLDInfo[dwVLD].strVLD.ToLower() == wszVLD2.ToLower())
                        {
                            return true;
                        }
                    }
                }
                if (seleted)
                {
                    // When every known file is already on the target and the target is half of a
                    // pair, the move is refused. The message names the partner only when its slot
                    // is non-null.
                    if ((wszVLD2 == null) && 
                        (pVldList.rgVLDInfo[dwVLD].strVLD.ToLower() == wszVLD1.ToLower()) && 
                        (pVldList.rgVLDInfo[dwVLD].bCanShareTwo))
                    {
                        String strMsg;
                        if (pVldList.rgVLDInfo[pVldList.rgVLDInfo[dwVLD].lAnotherPairShare2Index] != null)
                            strMsg = "LUN \"" + pVldList.rgVLDInfo[dwVLD].strVLD + "\" is one of two LUNs[" + pVldList.rgVLDInfo[dwVLD].strVLD + "," + pVldList.rgVLDInfo[pVldList.rgVLDInfo[dwVLD].lAnotherPairShare2Index].strVLD + "] sharing by multiple databases. You cannot select all files in this database \"" + pDb.wszDbName + "\" to restore to this LUN.";
                        else
                            strMsg = "LUN \"" + pVldList.rgVLDInfo[dwVLD].strVLD + "\" is one of two LUNs shared by multiple databases. You cannot select all of the files in this database. \"" + pDb.wszDbName + "\" to restore to this LUN.";

                        MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                    else
                        return true;
                }
                else
                {
                    // here is the biggest part. we should check the possible "conflicts"
                    for (UInt64 v = 0; v < pVldList.cwVLDs; v++)
                    {
                        // The first entry named like the database's first disk decides. If it is
                        // unpaired, has no partner index, or is paired with the target itself, the
                        // move is allowed. If it is paired with some other entry, the move is
                        // refused. Example: files on E:\, E:\ paired with F:\, target G:\ is
                        // refused, and the message suggests E:\ and F:\ instead.
                        if ((pVldList.rgVLDInfo[v].strVLD.ToLower() == wszVLD1.ToLower()))
                        {
                            // Situation (1): Same disk
                            // Result: Allow
                            if (pVldList.rgVLDInfo[v].bCanShareTwo == false)
                            {
                                break;
                            }
                            else
                            {
                                if (pVldList.rgVLDInfo[v].lAnotherPairShare2Index == -1)
                                    break;
                                else if (pVldList.rgVLDInfo[v].lAnotherPairShare2Index == (int)dwVLD)
                                    break;
                                // Situation (2): only selected one disk
                                // Result: Not Allowed.
                                String strDiskName = "unknown";
                                // "unknown" is shown when the partner slot is null.
                                if (pVldList.rgVLDInfo[pVldList.rgVLDInfo[v].lAnotherPairShare2Index] != null)
                                    strDiskName = pVldList.rgVLDInfo[pVldList.rgVLDInfo[v].lAnotherPairShare2Index].strVLD;
                                String strMsg = "The \"" + pDb.wszDbName + "\" database could not be restored to LUNs [" + wszVLD1 + "] and [" + pVldList.rgVLDInfo[dwVLD].strVLD + "], because LUNs [" + wszVLD1 + "] and [" + strDiskName + "] are currently shared by databases in a multiple LUN configuration.specify a different database path. Choose from either of the following actions:\n\n1. Restore the database to the LUNs [" + wszVLD1 + "] and [" + strDiskName + "].\n2. Restore the database to different LUNs altogether.";
                                MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return false;
                            }

                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// It sets new restore path in SnapRestore structure.
        /// </summary>
        /// <param name="pDb">Selected Database Structure</param>
        /// <param name="pRstPath">Restore Database structure</param>
        public static void SetNewRestorePath(
            ref SmSqlDatabase pDb,
            ref SmSqlNewRestorePath pRstPath
            )
        {
            // Logic: Initialize pRstPath structure from pDb structure as source
            // Files id and files count on File group and files count on database log should be same
            for (int fg = 0; fg < pDb.cFGs; fg++)
            {
                // Only path, disk name and disk number are copied, so file names already in
                // pRstPath, set by InitializeNewRestorePathList or SetDBNewFilePath, are kept. A
                // restore record with fewer filegroups or files than pDb throws
                // IndexOutOfRangeException.
                for (int fl = 0; fl < pDb.pFileGroup[fg].cDbFiles; fl++)
                {
                    pRstPath.pFileGroup[fg].pDbFile[fl].wszFilePath = pDb.pFileGroup[fg].pDbFile[fl].wszFilePath;
                    pRstPath.pFileGroup[fg].pDbFile[fl].wszDBDisk = pDb.pFileGroup[fg].pDbFile[fl].wszDBDisk;
                    pRstPath.pFileGroup[fg].pDbFile[fl].nDisk = pDb.pFileGroup[fg].pDbFile[fl].nDisk;
                }
            }

            // copy the Database log file path and details in SnapRestore structure
            for (int l = 0; l < pDb.cLogFiles; l++)
            {
                // Log files follow the same index rule as data files.
                pRstPath.pLogFile[l].wszFilePath = pDb.pLogFile[l].wszFilePath;
                pRstPath.pLogFile[l].wszDBDisk = pDb.pLogFile[l].wszDBDisk;
                pRstPath.pLogFile[l].nDisk = pDb.pLogFile[l].nDisk;
            }
        }

        /// <summary>
        /// Initialize the DB List for migrate.
        /// </summary>
        /// <param name="pDbsFrom"></param>
        /// <param name="pDbLunList"></param>
        public static void InitializeDbNewLunList(ref SmSqlDatabases pDbsFrom, ref Dictionary<String, String> pDbLunList, bool bQuickDialog)
        {
            // Keys are the database name or, with bQuickDialog, "name (instance)", e.g. Sales
            // (INST1). An existing key is reset to an empty value. Without bQuickDialog,
            // same-named databases from different instances collapse into one key.
            for (int dbs = 0; dbs < pDbsFrom.cDBs; dbs++)
            {
                String key = string.Empty;
                if (bQuickDialog)
                {
                    key = string.Format("{0} ({1})", pDbsFrom.pDb[dbs].wszDbName, pDbsFrom.pDb[dbs].wszInstance);
                }
                else
                {
                    key = pDbsFrom.pDb[dbs].wszDbName;
                }

                if (pDbLunList.ContainsKey(key))
                    pDbLunList[key] = "";
                else
                    pDbLunList.Add(key,"");
            }
        }

        /// <summary>
        /// Initialize the New DB List for migrate.
        /// </summary>
        /// <param name="pDbsFrom"></param>
        /// <param name="pSelectedDbs"></param>
        public static void InitializeNewDBList(ref SmSqlDatabases pDbsFrom, ref List<SmSqlDatabase> pSelectedDbs)
        {
            // Appends the result of CopyDBStructure for each database. The list is not cleared
            // first, so a second call appends duplicates, and list positions match pDbsFrom
            // indices only when the list started empty.
            for (int dbs = 0; dbs < pDbsFrom.cDBs; dbs++)
            {
                SmSqlDatabase pDb = null;
                SMSQLConfigHelper.CopyDBStructure(ref pDbsFrom.pDb[dbs], ref pDb);
                pSelectedDbs.Add(pDb);
            }
        }

        /// <summary>
        /// Initialize the New Restore Path List Structure
        /// </summary>
        /// <param name="pDbsFrom"></param>
        /// <param name="pRstPaths"></param>
        public static void InitializeNewRestorePathList(
            ref SmSqlDatabases pDbsFrom,
            ref List<SmSqlNewRestorePath> pRstPaths)
        {
            // Builds one restore record per database with the same filegroup, file and log counts
            // and the same file names. Paths, disk names and disk numbers are not set here;
            // SetNewRestorePath and SetDBNewFilePath rely on this index-aligned shape when they
            // fill them.
            for (int dbs = 0; dbs < pDbsFrom.cDBs; dbs++)
            {
                SmSqlDatabase pDb = pDbsFrom.pDb[dbs];
                SmSqlNewRestorePath pRstPath = new SmSqlNewRestorePath();

                // Initializing the SnapRestore structure
                // Number of file groups
                pRstPath.cFGs = pDb.cFGs;

                // File Counts in each File Group
                pRstPath.cLogFiles = pDb.cLogFiles;

                // Allocate the SnapRestore new file group
                pRstPath.pFileGroup = new SmSqlFileGroup[pDb.cFGs];
                for (int fg = 0; fg < pDb.cFGs; fg++)
                {
                    pRstPath.pFileGroup[fg] = new SmSqlFileGroup();
                    SmSqlFileGroup pFG = pRstPath.pFileGroup[fg];

                    pFG.pDbFile = new SmSqlDbLogFile[pDb.pFileGroup[fg].cDbFiles];
                    for (int fi = 0; fi < pDb.pFileGroup[fg].cDbFiles; fi++)
                    {
                        // A new file object is created for every slot, because elements of a new
                        // array of a class type start as null.
                        SmSqlDbLogFile pFile = pFG.pDbFile[fi] = new SmSqlDbLogFile();
                        pFile.wszFileName = pDb.pFileGroup[fg].pDbFile[fi].wszFileName;
                    }
                }

                pRstPath.pLogFile = new SmSqlDbLogFile[pDb.cLogFiles];
                for (int l = 0; l < pDb.cLogFiles; l++)
                {
                    SmSqlDbLogFile pLog = pRstPath.pLogFile[l] = new SmSqlDbLogFile();
                    pLog.wszFileName = pDb.pLogFile[l].wszFileName;
                }
                pRstPaths.Add(pRstPath);
            }
        }

        /// <summary>
        /// Fetches instances, LUN list and multi-database info from the agent's config service in
        /// one call. The outputs are set to null first so every exit leaves them defined. Each
        /// failure shows a message, unless the snap-in is shutting down, and returns false. The one
        /// exception is a typed service fault, which returns true when both pDBs and pVldList are
        /// non-null after it.
        /// </summary>
        public static bool LoadSmSqlConfig(
            ref SMSQLAgent agent,
            out SmSqlInstances pDBs,
            out SmLunList pVldList,
            out SmSqlSnapInfosMultiDbPerDisk pMDBInfo)
        {
            pDBs = null;
            pVldList = null;
            pMDBInfo = null;

            // FaultException<SmException> derives from FaultException, so its handler must come
            // before the general one; C# rejects the reverse order as unreachable.
            try
            {
                agent.m_Provider.config.GetSmSqlConfig(out pDBs, out pVldList, out pMDBInfo);
            }
            catch (ProtocolException Protocolexception)
            {
                // bShutdown suppresses only the message box; the return value is the same either
                // way.
                if (!SMSQLSnapIn.bShutdown)
                {
                    MessageBox.Show("Failed to get SnapManager for SQL Server configuration information (Protocal Error). Message: " + Protocolexception.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
            catch (FaultException<SmException> smsqlException)
            {
                if (!SMSQLSnapIn.bShutdown)
                {
                    MessageBox.Show("Failed to get SnapManager for SQL Server configuration information. Message: " + smsqlException.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Unlike the other handlers, a typed fault with both main outputs non-null falls
                // through to return true, so the caller receives data after the error message.
                if ((pDBs == null) || (pVldList == null)) return false;
            }
            catch (FaultException faultException)
            {
                if (!SMSQLSnapIn.bShutdown)
                {
                    MessageBox.Show("Failed to get SnapManager for SQL Server configuration information (WCF Fault). Message: " + faultException.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
            catch (Exception exception)
            {
                if (!SMSQLSnapIn.bShutdown)
                {
                    MessageBox.Show("Failed to get SnapManager for SQL Server configuration information (.NET exception). Message: " + exception.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
            return true;
        }
    }

}
