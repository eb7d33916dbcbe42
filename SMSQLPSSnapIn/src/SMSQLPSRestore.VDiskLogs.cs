/*
 * Supports the restore cmdlet by copying one database, one filegroup and one full backup out of a
 * multi-instance restore dataset into a small standalone SmSqlDataSetDatabase. Later it merges the
 * detail fields filled into that copy back into the original dataset at the same indices.
 * CopySingleDbSetDataStructure builds the copy and, through CopySingeDbLogBackups and
 * CopyByVDiskLogBackup, its log backups, carrying only names, timestamps and versions.
 * ReApplyExtraDetailDataBack and ReApplyExtraByVDiskDetailData then copy sizes, LSNs, dates and
 * recovery IDs back, relying on the copy keeping the source's array order. Logs come in two forms:
 * flat log sets, or a vdisk tree grouped by instance and database. Helpers also parse a mark time
 * and find the first log backup whose LSN range covers a full backup's last LSN.
 */
using System;
using System.Management.Automation;
using System.Security.Principal;
using System.Globalization;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;
using SMHelper;

namespace SMSQLPSSnapIn
{
    public partial class SMSQLPSRestore : Cmdlet, IDisposable
    {
        #region Internal Helper Functions
        /// <summary>
        /// Builds ppData as a new database entry holding exactly one filegroup and one full backup,
        /// taken from pDataset at the given instance, database, filegroup and full-backup indices;
        /// other filegroups and backups are left out. Every index must be in range for pDataset, or
        /// the indexing throws. The return value is always 0.
        /// </summary>
        uint CopySingleDbSetDataStructure(ref SmSqlDataSetDatabase ppData,
                                            ref SmSqlDataSetInstances pDataset,
                                          int m_nInstanceIndex, int m_nDbIndex,
                                          int m_nFileGroupIndex, int m_nFullBkIndex,
                                          bool bByVdisk, int m_nVDiskID)
        {
            uint u32Ret = 0;
            ppData = new SmSqlDataSetDatabase();

            // The name is copied only when the source has one, so a null source name leaves the
            // new object's own default in place.
            if (null != pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].wszDbName)
            {
                ppData.wszDbName = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].wszDbName;
            }
            ppData.wszDbSIFDir = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].wszDbSIFDir;
            // The count is fixed at 1: the copy holds only the filegroup at m_nFileGroupIndex,
            // placed at position 0.
            ppData.cFGs = 1;

            ppData.pFGSet = new SmSqlDataSetFileGroup[ppData.cFGs];
            for (ulong i = 0; i < ppData.cFGs; i++)
            {
                ppData.pFGSet[i] = new SmSqlDataSetFileGroup();
            }

            ppData.pFGSet[0].wszFGName = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pFGSet[m_nFileGroupIndex].wszFGName;
            ppData.pFGSet[0].cSets = 1;

            ppData.pFGSet[0].pFullSet = new SmSqlDataSetBackup[ppData.pFGSet[0].cSets];
            for (ulong i = 0; i < ppData.pFGSet[0].cSets; i++)
            {
                ppData.pFGSet[0].pFullSet[i] = new SmSqlDataSetBackup();
            }

            // Only the timestamp, stream flag and SQL version of the chosen full backup are
            // copied. Size, LSNs, dates and recovery IDs are not set here;
            // ReApplyExtraDetailDataBack later reads them from this entry.
            ppData.pFGSet[0].pFullSet[0].wszTimeStamp = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pFGSet[m_nFileGroupIndex].pFullSet[m_nFullBkIndex].wszTimeStamp;
            ppData.pFGSet[0].pFullSet[0].bStreamBased = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pFGSet[m_nFileGroupIndex].pFullSet[m_nFullBkIndex].bStreamBased;
            ppData.pFGSet[0].pFullSet[0].lSqlDbVersion = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pFGSet[m_nFileGroupIndex].pFullSet[m_nFullBkIndex].lSqlDbVersion;

            if (bByVdisk)
            {
                SmSqlDataSetByVdisk pByVdiskSet = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pFGSet[m_nFileGroupIndex].pFullSet[m_nFullBkIndex].pByVdiskSet;
                // A vdisk backup that has no vdisk set in the source gets none in the copy either.
                if (null != pByVdiskSet)
                {
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet = new SmSqlDataSetByVdisk();
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.cByVdiskDbs = pByVdiskSet.cByVdiskDbs;

                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.ppwszDbName = new string[pByVdiskSet.cByVdiskDbs];
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.ppwszInstance = new string[pByVdiskSet.cByVdiskDbs];
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.plSqlDbVersion = new int[pByVdiskSet.cByVdiskDbs];

                    // Instance, name and version are copied per vdisk database, so index i in the
                    // copy is the same database as index i in the source.
                    for (ulong i = 0; i < pByVdiskSet.cByVdiskDbs; i++)
                    {
                        ppData.pFGSet[0].pFullSet[0].pByVdiskSet.ppwszInstance[i] = pByVdiskSet.ppwszInstance[i];
                        ppData.pFGSet[0].pFullSet[0].pByVdiskSet.ppwszDbName[i] = pByVdiskSet.ppwszDbName[i];
                        ppData.pFGSet[0].pFullSet[0].pByVdiskSet.plSqlDbVersion[i] = pByVdiskSet.plSqlDbVersion[i];
                    }

                    // The detail arrays get one slot per vdisk database but stay at default
                    // values. ReApplyExtraByVDiskDetailData reads these slots back by index, so
                    // their length must equal the source's cByVdiskDbs.
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.pnBackupSize = new long[pByVdiskSet.cByVdiskDbs];
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.pnFirstLSN = new decimal[pByVdiskSet.cByVdiskDbs];
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.pnLastLSN = new decimal[pByVdiskSet.cByVdiskDbs];
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.pbkStartDate = new double[pByVdiskSet.cByVdiskDbs];
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.pbkFinishDate = new double[pByVdiskSet.cByVdiskDbs];
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.pbHasForkLSN = new bool[pByVdiskSet.cByVdiskDbs];
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.ppwszFirstRecoveryId = new string[pByVdiskSet.cByVdiskDbs];
                    ppData.pFGSet[0].pFullSet[0].pByVdiskSet.ppwszLastRecoveryId = new string[pByVdiskSet.cByVdiskDbs];
                }
            }

            // Log backups are copied last, into the same ppData; bByVdisk decides which log form
            // is built.
            CopySingeDbLogBackups(ref ppData, ref pDataset, m_nInstanceIndex, m_nDbIndex, m_nFileGroupIndex, m_nFullBkIndex, bByVdisk);
            return u32Ret;
        }

        /// <summary>
        /// Copies the database's log backups into ppData. When bByVdisk is false it copies the flat
        /// log sets; otherwise it copies the per-instance, per-database vdisk log tree. The
        /// filegroup and full-backup indices are only passed on to the vdisk path.
        /// </summary>
        private void CopySingeDbLogBackups(ref SmSqlDataSetDatabase ppData, ref SmSqlDataSetInstances pDataset, int m_nInstanceIndex,
                                          int m_nDbIndex, int m_nFileGroupIndex, int m_nFullBkIndex, bool bByVdisk)
        {
            if (!bByVdisk)
            {
                // The count is copied even when it is zero; in that case no log array is created.
                ppData.cLogSets = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].cLogSets;
                if (0 != ppData.cLogSets)
                {
                    ppData.pLogSet = new SmSqlDataSetBackup[ppData.cLogSets];
                    for (ulong i = 0; i < ppData.cLogSets; i++)
                    {
                        ppData.pLogSet[i] = new SmSqlDataSetBackup();
                    }

                    // Only timestamps are carried over, in the source's order, so index i in the
                    // copy matches index i in the source when details are merged back.
                    for (ulong i = 0; i < ppData.cLogSets; i++)
                    {
                        ppData.pLogSet[i].wszTimeStamp = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pLogSet[i].wszTimeStamp;
                    }
                }
            }
            else
            {
                CopyByVDiskLogBackup(ref ppData.pLogsByVdisk, ref pDataset, m_nInstanceIndex,
                                     m_nDbIndex, m_nFileGroupIndex, m_nFullBkIndex);
            }
        }

        /// <summary>
        /// Deep-copies the database's vdisk log tree level by level (instance, then database, then
        /// log), copying names, counts and timestamps only. If the source database has no vdisk
        /// logs, it returns at once and ppLogsByVdisk keeps its previous value. It returns 0 on
        /// both paths.
        /// </summary>
        uint CopyByVDiskLogBackup(ref SmSqlDataSetByVdiskLogs ppLogsByVdisk, ref SmSqlDataSetInstances pDataset, int m_nInstanceIndex,
                                          int m_nDbIndex, int m_nFileGroupIndex, int m_nFullBkIndex)
        {
            SmSqlDataSetByVdiskLogs pDsetByVdisk = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pLogsByVdisk;
            if (null == pDsetByVdisk)
            {
                return 0;
            }

            ppLogsByVdisk = new SmSqlDataSetByVdiskLogs();

            ppLogsByVdisk.cByVInstance = pDsetByVdisk.cByVInstance;
            ppLogsByVdisk.pByVInstanceSet = new SmSqlDataSetByVdiskLogInstance[ppLogsByVdisk.cByVInstance];

            // Each level's array is sized from the source count, so the copy has the same shape
            // that ReApplyExtraByVDiskDetailData later walks with the same i, j and k.
            for (ulong i = 0; i < ppLogsByVdisk.cByVInstance; i++)
            {
                ppLogsByVdisk.pByVInstanceSet[i] = new SmSqlDataSetByVdiskLogInstance();
                ppLogsByVdisk.pByVInstanceSet[i].wszInstance = pDsetByVdisk.pByVInstanceSet[i].wszInstance;
                ppLogsByVdisk.pByVInstanceSet[i].cByVDbs = pDsetByVdisk.pByVInstanceSet[i].cByVDbs;
                ppLogsByVdisk.pByVInstanceSet[i].pByVDbSet = new SmSqlDataSetByVdiskLogDb[ppLogsByVdisk.pByVInstanceSet[i].cByVDbs];


                for (ulong j = 0; j < ppLogsByVdisk.pByVInstanceSet[i].cByVDbs; j++)
                {
                    ppLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j] = new SmSqlDataSetByVdiskLogDb();
                    ppLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].wszDbName = pDsetByVdisk.pByVInstanceSet[i].pByVDbSet[j].wszDbName;
                    ppLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].cLogs = pDsetByVdisk.pByVInstanceSet[i].pByVDbSet[j].cLogs;
                    ppLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet = new SmSqlDataSetBackup[ppLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].cLogs];

                    for (ulong k = 0; k < ppLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].cLogs; k++)
                    {
                        ppLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k] = new SmSqlDataSetBackup();
                        ppLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k].wszTimeStamp = pDsetByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k].wszTimeStamp;
                    }
                }

            }

            return 0;
        }

        /// <summary>
        /// Parses a mark time that must match year-month-day, 24-hour time and exactly three
        /// millisecond digits. The invariant culture keeps local regional settings from changing
        /// the result. Any other layout makes ParseExact throw a FormatException.
        /// </summary>
        private DateTime GetRestoreToMarkTime(string strMarkTime)
        {
            DateTimeFormatInfo format = DateTimeFormatInfo.InvariantInfo;

            return DateTime.ParseExact(strMarkTime, "yyyy-MM-dd HH:mm:ss.fff", format);
        }

        /// <summary>
        /// Sets each vdisk database's new instance and new database name to its original ones in
        /// the chosen full backup, so the restore targets the same names. The new-name arrays must
        /// already exist with at least cByVdiskDbs slots. The method returns true whenever it
        /// completes.
        /// </summary>
        private bool ApplyVDiskNewDbName(SmSqlDataSetInstances pDataset, int m_nInstanceIndex, int m_nDbIndex,
                                   int m_nFileGroupIndex, int m_nFullBkIndex)
        {
            SmSqlDataSetBackup pBkup = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pFGSet[m_nFileGroupIndex].pFullSet[m_nFullBkIndex];

            for (ulong i = 0; i < pBkup.pByVdiskSet.cByVdiskDbs; i++)
            {
                pBkup.pByVdiskSet.ppwszNewInstance[i] = pBkup.pByVdiskSet.ppwszInstance[i];
                pBkup.pByVdiskSet.ppwszNewDbName[i] = pBkup.pByVdiskSet.ppwszDbName[i];
            }

            return true;
        }

        /// <summary>
        /// Merges the detail fields of the reduced copy pData back into the full backup and log
        /// sets of pDataset at the same indices. It writes an error and returns false when the
        /// target backup or the copy's full-backup array is null. Otherwise full-backup fields go
        /// to the one target backup and log fields go to the log at the same index.
        /// </summary>
        private bool ReApplyExtraDetailDataBack(SmSqlDataSetDatabase pData, SmSqlDataSetInstances pDataset, int m_nInstanceIndex, int m_nDbIndex,
                     int m_nFileGroupIndex, int m_nFullBkIndex)
        {
            SmSqlDataSetBackup pSetBkup = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pFGSet[m_nFileGroupIndex].pFullSet[m_nFullBkIndex];

            if (null == pSetBkup)
            {
                cmd.WriteError(new ErrorRecord(new Exception("ReApplyExtraDetailDataBack: Null/Empty DataSetBackup"), "[Invalid Data]", ErrorCategory.InvalidArgument, cmd));
                return false;
            }

            if (null == pData.pFGSet[0].pFullSet)
            {
                cmd.WriteError(new ErrorRecord(new Exception("ReApplyExtraDetailDataBack: Null/Empty Detailed Data Information"), "[Invalid Data]", ErrorCategory.InvalidArgument, cmd));
                return false;
            }

            // A copy built with bByVdisk set has its logs in pLogsByVdisk, and
            // CopySingeDbLogBackups never assigns pLogSet on that path; that combination sends the
            // merge to the vdisk variant.
            if (null == pData.pLogSet && null != pData.pLogsByVdisk)
            {
                return ReApplyExtraByVDiskDetailData(pData, pDataset, m_nInstanceIndex, m_nDbIndex, m_nFileGroupIndex, m_nFullBkIndex);
            }
            
            // The copy holds the chosen full backup at filegroup 0, backup 0, whatever its indices
            // were in the source.
            pSetBkup.bkFinishDate = pData.pFGSet[0].pFullSet[0].bkFinishDate;
            pSetBkup.bkStartDate = pData.pFGSet[0].pFullSet[0].bkStartDate;
            pSetBkup.nBackupSize = pData.pFGSet[0].pFullSet[0].nBackupSize;
            pSetBkup.nFirstLSN = pData.pFGSet[0].pFullSet[0].nFirstLSN;
            pSetBkup.nLastLSN = pData.pFGSet[0].pFullSet[0].nLastLSN;
            pSetBkup.bHasForkLSN = pData.pFGSet[0].pFullSet[0].bHasForkLSN;
            pSetBkup.wszFirstRecoveryId = pData.pFGSet[0].pFullSet[0].wszFirstRecoveryId;
            pSetBkup.wszLastRecoveryId = pData.pFGSet[0].pFullSet[0].wszLastRecoveryId;
         
            // The loop runs over the source's log count. Index i in pData.pLogSet is the same log
            // as index i in the source, because the copy kept the source order. Null entries in
            // the copy are skipped, leaving their source entries unchanged.
            for (ulong i = 0; i < (ulong)pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].cLogSets; i++)
            {
                if (null != pData.pLogSet[i])
                {
                    pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pLogSet[i].bkFinishDate = pData.pLogSet[i].bkStartDate;
                    pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pLogSet[i].bkStartDate = pData.pLogSet[i].bkStartDate;
                    pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pLogSet[i].bkFinishDate = pData.pLogSet[i].bkFinishDate;
                    pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pLogSet[i].nBackupSize = pData.pLogSet[i].nBackupSize;
                    pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pLogSet[i].nFirstLSN = pData.pLogSet[i].nFirstLSN;
                    pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pLogSet[i].nLastLSN = pData.pLogSet[i].nLastLSN;
                    pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pLogSet[i].bHasForkLSN = pData.pLogSet[i].bHasForkLSN;
                    pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pLogSet[i].wszFirstRecoveryId = pData.pLogSet[i].wszFirstRecoveryId;
                    pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pLogSet[i].wszLastRecoveryId = pData.pLogSet[i].wszLastRecoveryId;
                }
            }

            return true;
        }

        /// <summary>
        /// Vdisk form of the merge. It copies the chosen full backup's per-database detail arrays
        /// and every log in the vdisk log tree from pData back into pDataset, walking both with the
        /// same indices. It writes an error and returns false if the target full backup, its vdisk
        /// set, the copy's full-backup array or the copy's vdisk logs are null.
        /// </summary>
        private bool ReApplyExtraByVDiskDetailData(SmSqlDataSetDatabase pData, SmSqlDataSetInstances pDataset,
                                                   int m_nInstanceIndex, int m_nDbIndex, int m_nFileGroupIndex, int m_nFullBkIndex)
        {
            SmSqlDataSetBackup pSetBkup = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pFGSet[m_nFileGroupIndex].pFullSet[m_nFullBkIndex];
            SmSqlDataSetByVdiskLogs pSetLogsByVdisk = pDataset.pDBsSet[m_nInstanceIndex].pDbSet[m_nDbIndex].pLogsByVdisk;

            if (null == pSetBkup || null == pSetBkup.pByVdiskSet)
            {
                cmd.WriteError(new ErrorRecord(new Exception("ReApplyExtraByVDiskDetailData: Null/Empty DataSetBackup"), "[Invalid Data]", ErrorCategory.InvalidArgument, cmd));
                return false;
            }

            if (null == pData.pFGSet[0].pFullSet || null == pData.pLogsByVdisk)
            {
                cmd.WriteError(new ErrorRecord(new Exception("ReApplyExtraByVDiskDetailData: Null/Empty Detailed Data Information"), "[Invalid Data]", ErrorCategory.InvalidArgument, cmd));
                return false;
            }

            //Target Info
            for (ulong i = 0; i < pSetBkup.pByVdiskSet.cByVdiskDbs; i++)
            {
                pSetBkup.pByVdiskSet.pbkFinishDate[i] = pData.pFGSet[0].pFullSet[0].pByVdiskSet.pbkFinishDate[i];
                pSetBkup.pByVdiskSet.pbkStartDate[i] = pData.pFGSet[0].pFullSet[0].pByVdiskSet.pbkStartDate[i];
                pSetBkup.pByVdiskSet.pnBackupSize[i] = pData.pFGSet[0].pFullSet[0].pByVdiskSet.pnBackupSize[i];
                pSetBkup.pByVdiskSet.pnFirstLSN[i] = pData.pFGSet[0].pFullSet[0].pByVdiskSet.pnFirstLSN[i];
                pSetBkup.pByVdiskSet.pnLastLSN[i] = pData.pFGSet[0].pFullSet[0].pByVdiskSet.pnLastLSN[i];
                pSetBkup.pByVdiskSet.pbHasForkLSN[i] = pData.pFGSet[0].pFullSet[0].pByVdiskSet.pbHasForkLSN[i];
                pSetBkup.pByVdiskSet.ppwszFirstRecoveryId[i] = pData.pFGSet[0].pFullSet[0].pByVdiskSet.ppwszFirstRecoveryId[i];
                pSetBkup.pByVdiskSet.ppwszLastRecoveryId[i] = pData.pFGSet[0].pFullSet[0].pByVdiskSet.ppwszLastRecoveryId[i];

                // Each vdisk database's new instance and name are also reset to the originals
                // here, as ApplyVDiskNewDbName does.
                pSetBkup.pByVdiskSet.ppwszNewInstance[i] = pSetBkup.pByVdiskSet.ppwszInstance[i];
                pSetBkup.pByVdiskSet.ppwszNewDbName[i] = pSetBkup.pByVdiskSet.ppwszDbName[i];
            }

            // The loop bounds come from the source tree. CopyByVDiskLogBackup gave the copy the
            // same counts at every level, so pData is indexed with the same i, j and k.
            for (ulong i = 0; i < pSetLogsByVdisk.cByVInstance; i++)
            {
                for (ulong j = 0; j < pSetLogsByVdisk.pByVInstanceSet[i].cByVDbs; j++)
                {
                    for (ulong k = 0; k < pSetLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].cLogs; k++)
                    {
                        pSetLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k].bkFinishDate = pData.pLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k].bkFinishDate;
                        pSetLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k].bkStartDate = pData.pLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k].bkStartDate;
                        pSetLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k].nBackupSize = pData.pLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k].nBackupSize;
                        pSetLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k].nFirstLSN = pData.pLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k].nFirstLSN;
                        pSetLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k].nLastLSN = pData.pLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k].nLastLSN;
                        pSetLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k].bHasForkLSN = pData.pLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k].bHasForkLSN;
                        pSetLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k].wszFirstRecoveryId = pData.pLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k].wszFirstRecoveryId;
                        pSetLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k].wszLastRecoveryId = pData.pLogsByVdisk.pByVInstanceSet[i].pByVDbSet[j].pByVLogSet[k].wszLastRecoveryId;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Seeks the transaction log backup index in the given restore path 
        /// based on the Last LSN of the given Full backup
        /// </summary>
        /// <param name="nFullBkupLastLSN">Last LSN of the Full data backup</param>
        /// <param name="cLogSets"> Log backup count</param>
        /// <param name="pLogSet"> Log backup sets</param>
        /// <param name="nIndex">index of the first log backup set after the given Full data backup which can be restored</param>
        /// <returns>true on success</returns>
        public bool GetLogIndexRestoreOnLSN(decimal nFullBkupLastLSN, ulong cLogSets, SmSqlDataSetBackup[] pLogSet, ref int nIndex)
        {
            ulong cLogCnt = 0;
            // Scans logs in array order and stops at the first one that starts at or before the
            // full backup's last LSN and ends beyond that LSN plus one. For a full backup ending
            // at 100, a log from 90 to 150 matches. A log from 101 to 150 fails the first test,
            // and one from 80 to 101 fails the second.
            for (; cLogCnt < cLogSets; cLogCnt++)
            {
                try
                {
                    // The second condition compares nFullBkupLastLSN + 1 without changing
                    // nFullBkupLastLSN, so every iteration compares against the same value. For
                    // example, a full backup LSN of 100 is tested as 101 against each qualifying
                    // log.
                    if (pLogSet[cLogCnt].nFirstLSN <= nFullBkupLastLSN &&
                        (nFullBkupLastLSN + 1) < pLogSet[cLogCnt].nLastLSN) 
                    {
                        nIndex = (int)cLogCnt;
                        break;
                    }
                }
                catch (Exception e)
                {
                    string strError = "An Error occurred while getting the transaction log backup index based on LSN.\nDetails: ";
                    strError += SMSQLErrorHandler.FormatEx(e);
                    WriteError(new ErrorRecord(new Exception(strError), "[Error occurred while retrieving Log Index available for Restore]", ErrorCategory.InvalidResult, this));
                }
            }

            // Both the break and a full scan end here. nIndex is the matching index, or cLogSets
            // when nothing matched; with three logs and no match it becomes 3. The method returns
            // true either way.
            nIndex = (int)cLogCnt;
            return true;
        }
        #endregion
    }
}
