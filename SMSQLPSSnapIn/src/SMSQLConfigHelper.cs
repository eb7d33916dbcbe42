using System;
using System.Text;
using GaldaLor.SnapManager.SMSQLServices;
using SMHelper;
using System.Management.Automation; 

namespace SMSQLPSSnapIn
{
    // common static routines
    public static class SMSQLConfigHelper
    {
        #region "PINVOKE Declarations"

        public static Int32 PathGetDriveNumber(System.Text.StringBuilder pszPath)
        {
            return SMWin32Adapter._PathGetDriveNumber(pszPath);
        }

        #endregion

        /// <summary>
        /// Picks the longest case-insensitive prefix match among the volumes, so a mount point wins
        /// over its parent drive. For "C:\Mnt\Data\db.mdf" with "C:\" (3 chars) and "C:\Mnt\Data\"
        /// (12 chars), wszDisk becomes "C:\Mnt\Data\". Returns true if any volume matched; wszDisk
        /// is left unchanged when none did.
        /// </summary>
        public static bool GetDiskNameFromFilePath(ref string wszFilePath, ref SmLunList pVldList, ref string wszDisk)
        {
            bool bRetVal = false;
            if (wszFilePath == null)
            {
                return bRetVal;
            }

            if (pVldList != null)
            {
                string wszTemp = wszFilePath;
                int nCharCounter = 0;
                //	Loop until all the Units are Scanned
                for (ulong iDickCounter = 0; iDickCounter < pVldList.cwVLDs; iDickCounter++)
                {
                    int wszLength = pVldList.rgVLDInfo[iDickCounter].strVLD.Length;

                    // The length check keeps Substring from throwing when a volume name is longer
                    // than the path.
                    if (wszLength <= wszTemp.Length &&
                        pVldList.rgVLDInfo[iDickCounter].strVLD.ToLower() == wszTemp.Substring(0, wszLength).ToLower())
                    {
                        bRetVal = true;

                        // Only a strictly longer match replaces the current one, so among
                        // equal-length matches the first in the list stays.
                        if (nCharCounter < wszLength)
                        {
                            nCharCounter = wszLength;
                            wszDisk = pVldList.rgVLDInfo[iDickCounter].strVLD;
                        }
                    }
                }
            }
            else
            {
                // A null list is treated as a caller error rather than as "no match".
                throw new System.Exception("Invalid disk list (NULL pointer).\n\nRestart cmdlet.");
            }

            return bRetVal;
        }

        /// <summary>
        /// Returns the list's nUniqueDiskID for the volume, or -1 when the path is null or no entry
        /// matches. Without a usable list it falls back to the Win32 drive number of the path.
        /// </summary>
        public static int VolumePathGetDriveNumber_UniqueID(ref string wszVolumePath, ref SmLunList pVldList, bool bGetVolPath)
        {
            if (wszVolumePath == null)
            {
                return -1;
            }

            string szDrive = null;
            if (pVldList == null || pVldList.rgVLDInfo == null)
            {
                // A path of 3 chars or fewer is taken as a drive such as "C:" or "C:\", and is
                // rebuilt as "<letter>:\" before the drive number is looked up.
                if (wszVolumePath.Length <= 3)
                {
                    szDrive = wszVolumePath.Substring(0, 1) + ":\\";
                    return (PathGetDriveNumber(new System.Text.StringBuilder(szDrive)));
                }
                else
                {
                    return (PathGetDriveNumber(new System.Text.StringBuilder(wszVolumePath)));
                }
            }

            int nRetVal = -1;
            for (ulong iDiskCounter = 0; iDiskCounter < pVldList.cwVLDs; iDiskCounter++)
            {
                //	Compare volume path, or drive letter in case of compatibility
                //	Win32 version always gets volume because it deals with disk numbers and it's no sense having
                //	several volume paths on the same disk. Win64 version has a version with disk number because
                //	Win32 cmdlet does not run on Win64 machines
                if (wszVolumePath.Length <= 3)
                {
                    //	compare simple drive with volume
                    //	Only 1st letter is valid drive letter
                    szDrive = wszVolumePath.Substring(0, 1);
                    // In the short-path case an entry matches when its strVLD is that single
                    // letter or that letter followed by ":\". Any other volume name is skipped here.
                    if (szDrive.ToLower() != pVldList.rgVLDInfo[iDiskCounter].strVLD.ToLower() &&
                        (szDrive + ":\\").ToLower() != pVldList.rgVLDInfo[iDiskCounter].strVLD.ToLower())
                    {
                        continue;
                    }

                    //	1st letter is the same
                    nRetVal = pVldList.rgVLDInfo[iDiskCounter].nUniqueDiskID;
                    break;
                }
                else if (wszVolumePath.ToLower() == pVldList.rgVLDInfo[iDiskCounter].strVLD.ToLower())
                {
                    nRetVal = pVldList.rgVLDInfo[iDiskCounter].nUniqueDiskID;
                    break;
                }
            }

            return nRetVal;
        }

        #region "Clone Database Routines"

        /// <summary>
        /// Builds a new pDbTo, replacing whatever the caller passed in. It copies the flags, file
        /// groups and log files. For data files it copies name, path and disk name; for log files,
        /// path and name. nDisk is not copied.
        /// </summary>
        static public void CopyDBStructure(ref SmSqlDatabase pDbFrom, ref SmSqlDatabase pDbTo)
        {
            try
            {
                pDbTo = new SmSqlDatabase();
                pDbTo.opStatus = pDbFrom.opStatus;
                pDbTo.bBad_DBs = pDbFrom.bBad_DBs;
                pDbTo.bInvalidSIFLocation = pDbFrom.bInvalidSIFLocation;
                pDbTo.bSameDisk_AllFiles = pDbFrom.bSameDisk_AllFiles;
                pDbTo.bSystemDb = pDbFrom.bSystemDb;
                pDbTo.wszDbName = pDbFrom.wszDbName;
                pDbTo.dbAccess = pDbFrom.dbAccess;

                pDbTo.cFGs = pDbFrom.cFGs;
                // Arrays are sized from the counts, so cFGs, cDbFiles and cLogFiles must not
                // exceed the source arrays, or indexing throws.
                pDbTo.pFileGroup = new SmSqlFileGroup[pDbFrom.cFGs];
                for (ulong lFgCounter = 0; lFgCounter < pDbTo.cFGs; lFgCounter++)
                {
                    pDbTo.pFileGroup[lFgCounter] = new SmSqlFileGroup();
                    pDbTo.pFileGroup[lFgCounter].wszGroupName = pDbFrom.pFileGroup[lFgCounter].wszGroupName;
                    pDbTo.pFileGroup[lFgCounter].cDbFiles = pDbFrom.pFileGroup[lFgCounter].cDbFiles;
                    pDbTo.pFileGroup[lFgCounter].pDbFile = new SmSqlDbLogFile[pDbTo.pFileGroup[lFgCounter].cDbFiles];
                    for (ulong lFileCounter = 0; lFileCounter < pDbTo.pFileGroup[lFgCounter].cDbFiles; lFileCounter++)
                    {
                        pDbTo.pFileGroup[lFgCounter].pDbFile[lFileCounter] = new SmSqlDbLogFile();
                        pDbTo.pFileGroup[lFgCounter].pDbFile[lFileCounter].wszFileName =
                            pDbFrom.pFileGroup[lFgCounter].pDbFile[lFileCounter].wszFileName;
                        pDbTo.pFileGroup[lFgCounter].pDbFile[lFileCounter].wszFilePath =
                            pDbFrom.pFileGroup[lFgCounter].pDbFile[lFileCounter].wszFilePath;
                        pDbTo.pFileGroup[lFgCounter].pDbFile[lFileCounter].wszDBDisk =
                            pDbFrom.pFileGroup[lFgCounter].pDbFile[lFileCounter].wszDBDisk;
                    }
                }
        
                pDbTo.cLogFiles = pDbFrom.cLogFiles;
                pDbTo.pLogFile = new SmSqlDbLogFile[pDbTo.cLogFiles];

                for (ulong lFileCounter = 0; lFileCounter < pDbTo.cLogFiles; lFileCounter++)
                {
                    pDbTo.pLogFile[lFileCounter] = new SmSqlDbLogFile();
                    pDbTo.pLogFile[lFileCounter].wszFilePath = pDbFrom.pLogFile[lFileCounter].wszFilePath;
                    pDbTo.pLogFile[lFileCounter].wszFileName = pDbFrom.pLogFile[lFileCounter].wszFileName;
                }
                
                pDbTo.bOnSMB = pDbFrom.bOnSMB;
            }
            catch (System.Exception)
            {
                // Any failure, including a null source or a count larger than its array, surfaces
                // as this single message.
                throw new System.Exception("Failed to copy database structure.");
            }
        }

        /// <summary>
        /// Fills pList with each distinct nDisk used by data and log files, in first-seen order,
        /// and skips -1. The caller must supply pList large enough for every distinct disk. nCount
        /// is reset here and ends as the number of entries written.
        /// </summary>
        public static void
        GetNonDupDatabaseDisksList(ref SmSqlDatabase pDb, ref int nCount, ref int[] pList)
        {
            int iFg, iFile;

            nCount = 0;
            // loop over all file groups
            for (iFg = 0; iFg < pDb.cFGs; iFg++)
            {
                for(iFile= 0; iFile < pDb.pFileGroup[iFg].cDbFiles; iFile++)
                {
                    // Groups with a null file array are skipped, while their cDbFiles still drives
                    // the loop.
                    if((pDb.pFileGroup[iFg].pDbFile != null) &&
                       (pDb.pFileGroup[iFg].pDbFile[iFile].nDisk != -1))
                    {
                        bool    found = false;
                        int iList;

                        for (iList = 0; iList < nCount; iList++)
                        {
                            if (pDb.pFileGroup[iFg].pDbFile[iFile].nDisk == pList[iList])
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            pList[nCount++] = pDb.pFileGroup[iFg].pDbFile[iFile].nDisk;
                        }
                    }
                }
            }
            // similarily for the log files
            int iLog;
            for(iLog= 0; iLog < pDb.cLogFiles; iLog++)
            {
                if(pDb.pLogFile[iLog].nDisk != -1)
                {
                    bool    found = false;
                    int i;

                    for (i = 0; i < nCount; i++)
                    {
                        if (pDb.pLogFile[iLog].nDisk == pList[i])
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        pList[nCount++] = pDb.pLogFile[iLog].nDisk;
                    }
                }
            }
        }

        #endregion

        // ------------------------------------------------------------------
        // Mark 2 LUNs as being a "double lun".
        //
        // Parameters:
        //				nShareTwoDisk1 - the disk number of the first lun 
        //                               from previous pair to be shared
        //              nShareTwoDisk2 - the disk number of the second lun 
        //                               from previous pair to be shared
        //              nLastShareTwoId - the share2 ID. Used for unique identification of shared LUN
        //              pVldList - the LUN list to search in
        //              wszVLD1 - the name of the first volume to match against disk number nShareTwoDisk1
        //              wszVLD2 - the name of the second volume to match against disk number nShareTwoDisk2
        //
        // Return Value:
        //				true on success; a mismatch throws
        //
        //  It also assumes that nLastShareTwoId is unique (starts with 0). The value is passed, instead of 
        //  being created inside the routine, because the static list is going to be reset by the caller.

        public static bool
        MarkLUNListShareTwo(int nShareTwoDisk1, int nShareTwoDisk2, ref int nLastShareTwoId, 
                            ref SmLunList pVldList, 
                            ref string wszVLD1, ref string wszVLD2)
        {
            // 1. First find the LUNs with the desired names
            //
            int iDisk1 = -1;
            int iDisk2 = -1;


            for (int i = 0; i < pVldList.cwVLDs; ++i)
            {
                if(pVldList.rgVLDInfo[i].strVLD.ToLower() == wszVLD1.ToLower())
                { 
                    iDisk1 = i;
                } 
                else if(pVldList.rgVLDInfo[i].strVLD.ToLower() == wszVLD2.ToLower())
                {
                    iDisk2 = i;
                }

                if(iDisk1 != -1 && iDisk2 != -1)
                {
                    break;
                }
            }

            // 2. Now mark them as being "double shared LUNs"
            if (iDisk1 != -1 && iDisk2 != -1)
            {
                // but ONLY if it's the 1st pass. We do not have to guess the rest of possible pairs.
                if (!pVldList.rgVLDInfo[iDisk1].bCanShareTwo && !pVldList.rgVLDInfo[iDisk2].bCanShareTwo)
                {
                    //
                    // WARNING: We now mark the disk as used. Also in this manner, we enforce a pairing, 
                    //          which we cannot do in other manner (for others, the lAnotherPairShare2Index
                    //          will resolve to -1, and rightfully, if there were not theoretically 
                    //          probable combinations)
                    //
                    if (pVldList.rgVLDInfo[iDisk1].bGaldaLorDisk)
                    {
                        pVldList.rgVLDInfo[iDisk1].bUsed = true;
                    }

                    if (pVldList.rgVLDInfo[iDisk2].bGaldaLorDisk)
                    {
                        pVldList.rgVLDInfo[iDisk2].bUsed = true;
                    }

                    // first disk is applicable
                    pVldList.rgVLDInfo[iDisk1].bCanShareTwo = true;
                    pVldList.rgVLDInfo[iDisk1].lAnotherPairShare2Index = iDisk2;
                    pVldList.rgVLDInfo[iDisk1].nShareTwoId = nLastShareTwoId;

                    // also second disk
                    pVldList.rgVLDInfo[iDisk2].bCanShareTwo = true;
                    pVldList.rgVLDInfo[iDisk2].lAnotherPairShare2Index = iDisk1;
                    // Both disks receive the same id, then the post-increment advances the
                    // caller's counter. With a counter of 0, both get id 0 and the counter becomes
                    // 1.
                    pVldList.rgVLDInfo[iDisk2].nShareTwoId = nLastShareTwoId++;

                    // neither disk may share a database
                    pVldList.rgVLDInfo[iDisk1].bCanShareDb = false;
                    pVldList.rgVLDInfo[iDisk2].bCanShareDb = false;
                }
            }
            else
            {
                throw new System.Exception("WARNING: An index mismatch was detected. Restart the cmdlet wizard.");
            }

            return true;
        }

        /// WARNING: This one works on DISK index
        public static void
            SetFreeLayout(ref SmLunList pVldList, long index)
        {
            if (!pVldList.rgVLDInfo[index].bSMBshare && !pVldList.rgVLDInfo[index].bFreeLayout)
            {
                // The partner index is saved before it is reset to -1 below, since the recursion
                // needs it.
                int iAnotherPairIndex = pVldList.rgVLDInfo[index].lAnotherPairShare2Index;

                // otherwise this is not valid, and it'll be overwritten anyway by the 
                // routine on behalf of the previous invocation
                pVldList.rgVLDInfo[index].bCanShareTwo = false;
                pVldList.rgVLDInfo[index].bCanShareDb = false;
                // Setting bFreeLayout before recursing is what ends the recursion. When the
                // partner's call reaches back to this disk, the guard above fails and it returns
                // at once.
                pVldList.rgVLDInfo[index].bFreeLayout = true;
                pVldList.rgVLDInfo[index].bUsed = true;
                pVldList.rgVLDInfo[index].lAnotherPairShare2Index = -1;

                // remove the share two id for the dummy, just to use it for the 
                // share 2 id to "unified" value
                pVldList.rgVLDInfo[index].nShareTwoId = -1;

                if (iAnotherPairIndex != -1)
                {
                    // A partner that is an SMB share is left unchanged.
                    SetFreeLayout(ref pVldList, iAnotherPairIndex);
                }
            }
        }
    } // end class

}
