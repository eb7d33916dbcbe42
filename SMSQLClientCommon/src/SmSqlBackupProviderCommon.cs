/*
 * Builds the one-line disk or state text shown for a database and decides whether the database is
 * marked bad. GetDatabaseDisplayStatus splits on the database's bad, SIF-location and
 * backup-permission flags. A usable database gets a storage-type label plus its drives. A flagged
 * database gets its state names, or, when online, a local or clone label with its drives. Both
 * drive lists come from GetNonDupDatabaseDisksListString, which collects each disk once across
 * data and log files, and state names are joined through AddStatus.
 */
using System;
using System.Collections.Generic;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLClientCommon
{
    public class SmSqlBackupProviderCommon
    {
        /// <summary>
        /// Precondition: pDb.pFileGroup must have at least one entry, because element 0 is read
        /// without a check on the usable path; pDbs is not read. On return, bBadDB is true for
        /// tempdb and for every flagged database, and false otherwise.
        /// </summary>
        public static void GetDatabaseDisplayStatus(SmSqlDatabases pDbs, SmSqlDatabase pDb, out bool bBadDB, out string strDbStatus)
        {
            string sDbPreamble = "";
            bBadDB = false;
            strDbStatus = string.Empty;


            // Usable path: none of the three problem flags is set.
            if (!pDb.bBad_DBs && !pDb.bInvalidSIFLocation && !pDb.bNoBackupPermission)
            {
                // Only the first volume decides the label; with no volume, sDbPreamble stays empty
                // and the text starts with a space, e.g. " E:".
                if (pDb.pVolume != null && pDb.cVolume > 0)
                {
                    switch (pDb.pVolume[0].eLunType)
                    {
                        case EnumLunType.LSU_VMDK:
                            sDbPreamble = "VMDK";
                            break;

						case EnumLunType.LSU_STANDARD:
							sDbPreamble = "LUN";
							break;

						case EnumLunType.LSU_VIRTUAL_DISK:
							sDbPreamble = "VLD";
							break;

						case EnumLunType.LSU_SMB_SHARE:
							sDbPreamble = "SMB Share";
							break;

						default:
							sDbPreamble = "VDISK";
							break;
                    }
                }

                // When all files share one disk, the first data file's disk stands for all of
                // them, e.g. "LUN E:".
                if (pDb.pFileGroup[0].pDbFile != null && pDb.bSameDisk_AllFiles)
                {
                    strDbStatus = string.Format( "{0} {1}:", sDbPreamble, pDb.pFileGroup[0].pDbFile[0].wszDBDisk);
                }
                else
                {
                    int nCount = 0;
                    List<string> strList = new List<string>();
                    // Otherwise each distinct disk gets a trailing colon and the disks are joined
                    // with ", ", so disks E, F and L on a standard LUN give "LUN E:, F:, L:". An
                    // empty list leaves just the label and a trailing space.
                    SmSqlBackupProviderCommon.GetNonDupDatabaseDisksListString(ref pDb, ref nCount, ref strList);

                    string strDisks = string.Empty;
                    if (strList.Count > 0)
                    {
                        strDisks = string.Format("{0}:", strList[0]);
                        for (int i = 1; i < strList.Count; i++)
                        {
                            string strDisk = string.Format("{0}:", strList[i]);
                            strDisks += ", ";
                            strDisks += strDisk;
                        }
                    }
                    strDbStatus = string.Format("{0} {1}", sDbPreamble, strDisks);
                }
                bBadDB = false;

                // tempdb is marked bad even when its layout is usable; the name match is exact and
                // case-sensitive.
                if (pDb.wszDbName == "tempdb")
                {
                    bBadDB = true;
                }
            }
            else
            {
                // Flagged path, not online: each status bit present adds its name, in the fixed
                // order below, joined by " / ", so the restoring and standby bits together give
                // "Restoring / Standby".
                if (pDb.dbStatus != EnumDbStatus.DATABASE_ONLINE)
                {
                    if (((uint)EnumDbStatus.DATABASE_RESTORING == ((uint)pDb.dbStatus & (uint)EnumDbStatus.DATABASE_RESTORING)))
                    {
                        SmSqlBackupProviderCommon.AddStatus(ref strDbStatus, "Restoring");
                    }
                    if (((uint)EnumDbStatus.DATABASE_OFFLINE == ((uint)pDb.dbStatus & (uint)EnumDbStatus.DATABASE_OFFLINE)))
                    {
                        SmSqlBackupProviderCommon.AddStatus(ref strDbStatus, "Offline");
                    }
                    if (((uint)EnumDbStatus.DATABASE_RECOVERING == ((uint)pDb.dbStatus & (uint)EnumDbStatus.DATABASE_RECOVERING)))
                    {
                        SmSqlBackupProviderCommon.AddStatus(ref strDbStatus, "Recovering");
                    }
                    if (((uint)EnumDbStatus.DATABASE_STANDBY == ((uint)pDb.dbStatus & (uint)EnumDbStatus.DATABASE_STANDBY)))
                    {
                        SmSqlBackupProviderCommon.AddStatus(ref strDbStatus, "Standby");
                    }
                    if (((uint)EnumDbStatus.DATABASE_SUSPECT == ((uint)pDb.dbStatus & (uint)EnumDbStatus.DATABASE_SUSPECT)))
                    {
                        SmSqlBackupProviderCommon.AddStatus(ref strDbStatus, "Suspect");
                    }
                    if (((uint)EnumDbStatus.DATABASE_RECOVERY_PENDING == ((uint)pDb.dbStatus & (uint)EnumDbStatus.DATABASE_RECOVERY_PENDING)))
                    {
                        SmSqlBackupProviderCommon.AddStatus(ref strDbStatus, "Recovery Pending");
                    }
                    if (((uint)EnumDbStatus.DATABASE_NATIVE_SQL_SNAPSHOT == ((uint)pDb.dbStatus & (uint)EnumDbStatus.DATABASE_NATIVE_SQL_SNAPSHOT)))
                    {
                        SmSqlBackupProviderCommon.AddStatus(ref strDbStatus, "Native SQL Snapshot");
                    }
                    if (((uint)EnumDbStatus.DATABASE_SHUTDOWN == ((uint)pDb.dbStatus & (uint)EnumDbStatus.DATABASE_SHUTDOWN)))
                    {
                        SmSqlBackupProviderCommon.AddStatus(ref strDbStatus, "Shutdown");
                    }
                    if (((uint)EnumDbStatus.DATABASE_EMERGENCY_MODE == ((uint)pDb.dbStatus & (uint)EnumDbStatus.DATABASE_EMERGENCY_MODE)))
                    {
                        SmSqlBackupProviderCommon.AddStatus(ref strDbStatus, "EmergencyMode");
                    }
                    // Read-only is tested against dbAccess rather than dbStatus, using the
                    // DATABASE_READ_ONLY bit.
                    if (((int)EnumDbStatus.DATABASE_READ_ONLY == ((uint)pDb.dbAccess & (uint)EnumDbStatus.DATABASE_READ_ONLY)))
                    {
                        SmSqlBackupProviderCommon.AddStatus(ref strDbStatus, "Read-Only");                       
                    }
                    // When no recognised bit is set, the text falls back to "Unknown".
                    if (string.IsNullOrEmpty(strDbStatus))
                    {
                        SmSqlBackupProviderCommon.AddStatus(ref strDbStatus, "Unknown");
                    }
                }
                else
                {
                    // Flagged but online: the label is "Invalid/Local", or "CloneLUN" when
                    // bSnapshotLUN is set.
                    sDbPreamble = "Invalid/Local";
                    if (pDb.bSnapshotLUN)
                    {
                        sDbPreamble = "CloneLUN";
                    }

                    int nCount = 0;
                    List<string> strList = new List<string>();
                    SmSqlBackupProviderCommon.GetNonDupDatabaseDisksListString(ref pDb, ref nCount, ref strList);

                    // Here the disks are listed without colons, e.g. "CloneLUN E, F"; with no
                    // disks the whole text is just "Unknown", with no label.
                    if (strList.Count > 0)
                    {
                        string strDisks = string.Format("{0}", strList[0]);
                        for (int i = 1; i < strList.Count; i++)
                        {
                            string strDisk = string.Format("{0}", strList[i]);
                            strDisks += ", ";
                            strDisks += strDisk;
                        }
                        strDbStatus = string.Format("{0} {1}", sDbPreamble, strDisks);
                    }
                    else
                    {
                        strDbStatus = "Unknown";
                    }
                }
                

                // Every flagged database is reported bad, whichever sub-case built its text.
                bBadDB = true;
            }
        }

        /// <summary>
        /// Joins state names with " / "; the first name is stored as is, so "Offline" then
        /// "Suspect" give "Offline / Suspect".
        /// </summary>
        public static void AddStatus(ref string strDbStatus, string strValue)
        {
            if (string.IsNullOrEmpty(strDbStatus))
            {
                strDbStatus = strValue;
            }
            else
            {
                strDbStatus = strDbStatus + " / " + strValue;
            }
        }

        /// <summary>
        /// Appends to strList every distinct disk name, first from data files filegroup by
        /// filegroup, then from log files, skipping files whose nDisk is -1. Names are compared
        /// case-insensitively and the first spelling seen is kept, so data disks "E", "e", "F" and
        /// log disk "L" give ["E", "F", "L"]. Entries already in strList count as present, so
        /// callers pass a new list.
        /// </summary>
        public static void GetNonDupDatabaseDisksListString(ref SmSqlDatabase pDb, ref int nCount, ref List<string> strList )
        {
            nCount = 0; 

            for ( uint f = 0; f < pDb.cFGs; f++ )
            {
                for ( uint d = 0; d < pDb.pFileGroup[f].cDbFiles; d++ )
                {
                    // A filegroup whose file array is null adds nothing, even when its cDbFiles is
                    // non-zero.
                    if (pDb.pFileGroup[f].pDbFile != null)
                        if (pDb.pFileGroup[f].pDbFile[d].nDisk != -1)
                        {
                            bool bFound = false;
                            // Linear search over the list built so far, so the work grows with
                            // files times distinct disks.
                            for ( int i = 0; i < strList.Count; i++)
                            {
                                if ( pDb.pFileGroup[f].pDbFile[d].wszDBDisk.ToLower() == strList[i].ToLower())
                                {
                                    bFound = true;
                                    break;
                                }
                            }
                            if (bFound == false)
                                strList.Add(pDb.pFileGroup[f].pDbFile[d].wszDBDisk);
                        }
                }
            }

            // Log files are walked after all data files, so their disks appear last; pLogFile is
            // read without a null check and must hold cLogFiles entries.
            for ( uint l = 0; l < pDb.cLogFiles; l++ )
            {
                if (pDb.pLogFile[l].nDisk != -1)
                {
                    bool bFound = false;
                    for (int i = 0; i < strList.Count; i++)
                    {
                        if (pDb.pLogFile[l].wszDBDisk.ToLower() == strList[i].ToLower())
                        {
                            bFound = true;
                            break;
                        }
                    }
                    if (bFound == false)
                        strList.Add(pDb.pLogFile[l].wszDBDisk);
                }
            }
        }
    }
}
