/*
 * Decides whether a SQL Server database's files may be restored to chosen LUNs or SMB shares, and
 * keeps per-LUN sharing state in step with that choice. LoadSmSqlConfig fetches the server's
 * databases and LUN list. InitializeNewDBList and InitializeNewRestorePathList build working
 * copies of the databases to restore. BuildConfiguration resets the LUN flags and marks the disks
 * that counted databases already use. SetDBNewFilePath then records each new file path and its
 * disk, and IsNewRestorePathGood checks a destination and updates the flags it reads. All state is
 * the SmLunList entries (bUsed, bCanShareDb, bCanShareTwo, pair index, share-two id,
 * bStreamBased), the share-two counter and the share-disk list, all passed by ref. Broken rules
 * are thrown as Exception with a message meant for the user.
 */
using System;
using System.Collections.Generic;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLPSSnapIn
{
	public static class SMSQLRestoreConfigHelper
	{
		/// <summary>
		/// Placement kind that MakeMove hands to the checks: ADD_DBONLY when the whole database
		/// goes to one LUN (bSameDisk), ADD_DBFILE otherwise. The checks only test for ADD_DBONLY
		/// versus anything else.
		/// </summary>
		static private int ADD_DBONLY = 1;
		static private int ADD_FGONLY = 2;
		static private int ADD_LGONLY = 3;
		static private int ADD_DBFILE = 4;
		static private int ADD_LOGFILE = 5;

		/// <summary>
		/// An nMultiDBsDiskID value that BuildConfiguration resets to -1 on each database it
		/// counts, before that database's disk use is recorded.
		/// </summary>
		static private int MULTIDB_PERDISK_ID_STREAM = 9999;
		/// <summary>
		/// Stores strFilePath for the file whose logical name equals strLogicalName, ignoring case.
		/// It writes the path into pDb and into the same filegroup and file slot of pNewRstPath, so
		/// pNewRstPath must have pDb's layout, as InitializeNewRestorePathList builds it. Data
		/// files are searched before log files, and only the first match changes. If no name
		/// matches, it returns false and changes nothing. If the path resolves to no disk, it
		/// throws after the path has already been stored.
		/// </summary>
		public static bool SetDBNewFilePath( ref SmLunList pVldList,
			ref SmSqlDatabase pDb,
            string strLogicalName,
            string strFilePath,
			ref SmSqlNewRestorePath pNewRstPath,
			ref List<string> lstDisk,
			ref string lunDisplay)
		{
			bool bovrdone = false;
			bool bovr = false;
			// Declared outside the loops so that, after the breaks, dwI/dwJ or dwK still point at
			// the matched file when the disk is written at the end.
			ulong dwI = 0;
			ulong dwJ = 0;
			ulong dwK = 0;

			for( dwI = 0; dwI < pDb.cFGs; dwI++ )
			{
				for( dwJ = 0; dwJ < pDb.pFileGroup[ dwI ].cDbFiles; dwJ++ )
				{
					if( pDb.pFileGroup[ dwI ].pDbFile[ dwJ ].wszFileName.Equals( strLogicalName, StringComparison.OrdinalIgnoreCase ) )
					{
						pDb.pFileGroup[ dwI ].pDbFile[ dwJ ].wszFilePath = strFilePath;
						pNewRstPath.pFileGroup[ dwI ].pDbFile[ dwJ ].wszFilePath = strFilePath;
						// bovr marks a data-file match and also stops the outer loop; bovrdone
						// marks a match of either kind.
						bovr = true;				 
						bovrdone = true;				 
						break;
					}
				}
				if( bovr ){
					break;
				}
			}

			// Log files are searched only when no data file matched, so a data file wins over a
			// log file with the same logical name.
			if( !bovr )
			{
				for( dwK = 0; dwK < pDb.cLogFiles; dwK++ )
				{
					if( pDb.pLogFile[ dwK ].wszFileName.Equals( strLogicalName, StringComparison.OrdinalIgnoreCase ) )
					{
						pDb.pLogFile[ dwK ].wszFilePath = strFilePath;
						pNewRstPath.pLogFile[ dwK ].wszFilePath = strFilePath;
						bovrdone = true;				 
						break;
					}
				}
			}

			if (!bovrdone)
			{
				return false;
			}
	
			// now bovrdone is True	

			string disk = string.Empty;
            if( !SMSQLConfigHelper.GetDiskNameFromFilePath( ref strFilePath, ref pVldList, ref disk ))
			{
                throw new Exception("Error:There is no valid GaldaLor disk or mount point exist on system given in database path: " + strFilePath);        
            }

			// The drive id is taken from the full disk name, before the name is shortened below.
			int nDisk = SMSQLConfigHelper.VolumePathGetDriveNumber_UniqueID( ref disk, ref pVldList, false );
            // A drive-letter name of three characters or fewer keeps only its letter: "E:\"
            // becomes "E" both in the disk list and in wszDBDisk. A mount-point path such as
            // "C:\mnt\data\" stays whole.
            if (disk.Length <= 3 )
				disk = disk.Substring( 0, 1 );

			PushDiskList(disk, ref lstDisk, ref lunDisplay);

			// bovr still tells a data file from a log file, and the indices left by the searches
			// pick the entry to update.
			if (bovr)
			{
				//for data file
				pDb.pFileGroup[ dwI ].pDbFile[ dwJ ].nDisk = nDisk;
				pDb.pFileGroup[ dwI ].pDbFile[ dwJ ].wszDBDisk = disk;
			}
			else
			{
				//for log file
				pDb.pLogFile[ dwK ].nDisk = nDisk;
				pDb.pLogFile[ dwK ].wszDBDisk = disk;
			}

			return true;
		}

		/// <summary>
		/// Adds disk to lstDisk unless an entry equal to it, ignoring case, is already there, and
		/// appends it to lunDisplay. A comma goes first when the list was not empty. Example:
		/// starting empty, pushing "E", "F" and then "e" leaves lstDisk {E, F} and lunDisplay
		/// "E,F". The comma depends on lstDisk.Count, so lunDisplay stays in step only if it
		/// started in step with lstDisk.
		/// </summary>
		public static void PushDiskList(string disk, ref List<string> lstDisk, ref string lunDisplay )
		{
			bool bExist = false;
			foreach ( string tmp in lstDisk )
			{
				if (disk.Equals(tmp, StringComparison.OrdinalIgnoreCase))
				{
					bExist = true;
					break;
				}
			}

			if ( !bExist )
			{
				if(lstDisk.Count > 0)
					lunDisplay += ",";
				lstDisk.Add( disk );
				lunDisplay += disk;
			}
		}


		/// <summary>
		/// Classifies where pDb's files lie by their nDisk ids, reading data files first and then
		/// log files. The first id seen becomes sameDisk and the first different id becomes
		/// anotherDisk. A third distinct id clears bTwoDisks_AllFiles. Example: ids 5, 5, 3 give
		/// bSameDisk_AllFiles false, bTwoDisks_AllFiles true, nDbDisk1 3 and nDbDisk2 5.
		/// </summary>
		public static void SetDbFilesLocationType( ref SmSqlDatabase pDb )
		{
			int sameDisk;
			int anotherDisk;
			int i, j;

			pDb.bSameDisk_AllFiles = true;
			pDb.bTwoDisks_AllFiles = true;

			// -1 means no id seen yet. A file whose nDisk is itself -1 therefore leaves the slot
			// open for the next file.
			sameDisk = -1;
			anotherDisk = -1;
			for (i = 0; i < pDb.cFGs; i++)
			{
				for (j = 0; j < pDb.pFileGroup[i].cDbFiles; j++)
				{
					if (sameDisk == -1 )
						sameDisk = pDb.pFileGroup[i].pDbFile[j].nDisk;
					else if (sameDisk != pDb.pFileGroup[i].pDbFile[j].nDisk)
					{
						pDb.bSameDisk_AllFiles = false;
					
						if (anotherDisk == -1 )
							anotherDisk = pDb.pFileGroup[i].pDbFile[j].nDisk;
						else if (anotherDisk != pDb.pFileGroup[i].pDbFile[j].nDisk)
							pDb.bTwoDisks_AllFiles = false;
					}
				}
			}

			for (i = 0; i < pDb.cLogFiles; i++)
			{
				if (sameDisk == -1 )
					sameDisk = pDb.pLogFile[i].nDisk;
				else if (sameDisk != pDb.pLogFile[i].nDisk)
				{
					pDb.bSameDisk_AllFiles = false;
					
					if (anotherDisk == -1 )
						anotherDisk = pDb.pLogFile[i].nDisk;
					else if (anotherDisk != pDb.pLogFile[i].nDisk)
						pDb.bTwoDisks_AllFiles = false;
				}
			}

			// When every file has the same id, anotherDisk is never set, so the database cannot
			// count as two-disk. With no files at all, sameDisk stays -1 and bSameDisk_AllFiles
			// stays true.
			if ( pDb.bTwoDisks_AllFiles && (anotherDisk == -1) )
				pDb.bTwoDisks_AllFiles = false;

			if ( pDb.bSameDisk_AllFiles )
				pDb.bTwoDisks_AllFiles = false;

			pDb.nDbDisk1 = sameDisk;
			pDb.nDbDisk2 = anotherDisk;
			// A pair is stored in ascending order, the same order MakeMove uses, so pairs from
			// both places compare slot by slot in AreTwoDisksUsedByOtherDatabases.
			if (pDb.bTwoDisks_AllFiles)
			{
				if (sameDisk > anotherDisk)
				{
					pDb.nDbDisk1 = anotherDisk;
					pDb.nDbDisk2 = sameDisk;
				}
			}
		}

		/// <summary>
		/// Maps a path to the list entry whose name is a case-insensitive prefix of it. Only disks
		/// flagged bGaldaLorDisk count, and the last matching entry wins.
		/// </summary>
		static private bool GetDiskNameByFilePath( ref SmLunList pVldList, string strFilePath, ref ulong dwVLD )
		{
			bool bGot = false;
			string wszDisk = String.Empty;
			int strPath = strFilePath.Length;

			for (ulong i = 0; i < (ulong )pVldList.cwVLDs; i++ )
			{
				int strDisk = pVldList.rgVLDInfo[(int)i].strVLD.Length;
				wszDisk = pVldList.rgVLDInfo[(int)i].strVLD;

				// A trailing backslash is dropped only when the path is shorter than the entry, so
				// a bare "E:" still matches the entry "E:\".
				if ( strPath < strDisk)
                {
                    if ( wszDisk[ wszDisk.Length - 1 ].Equals('\\'))
					{
						wszDisk = wszDisk.Substring( 0, wszDisk.Length - 1 );
						strDisk = wszDisk.Length;
					}
				}

                if ( strFilePath.Length >= strDisk )
                {
                    if( wszDisk.Equals( strFilePath.Substring( 0, strDisk ), StringComparison.OrdinalIgnoreCase) )
                    {
                        if( pVldList.rgVLDInfo[(int)i].bGaldaLorDisk )
                        {
                            bGot = true;
                            dwVLD = i;
                        }
                    }
                }
			}

			return bGot;
		}

		/// <summary>
		/// Checks strDestPath as a target for pDb and, unless bFreeLayoutEnabled is set, records in
		/// pVldList and pDb how the database now uses that LUN. It finds the GaldaLor LUN under the
		/// path and refuses reserved non-SMB LUNs and a partial move of master. With free layout
		/// off, it also refuses a per-file move onto a LUN already shared, runs the type and
		/// selection checks, and updates the sharing flags. A broken rule is thrown as Exception
		/// with a user-facing message.
		/// </summary>
		static private bool MakeMove(
			ref SmLunList	pVldList,
			ref SmSqlInstances pSvrs,
			ref SmSqlDatabase pDb,
			ref int	m_nLastShareTwoId,
			ref List<int> m_nShareDisks,
			ref string strDestPath,
			bool bSameDisk,
            bool bFreeLayoutEnabled)
		{
			ulong dwVLD = 0;
			string sMsg;

			if (GetDiskNameByFilePath(ref pVldList, strDestPath, ref dwVLD ) == false)
			{
				sMsg = "Error: There is no valid GaldaLor disk or mount point exist on system given in database path: " + strDestPath + ".";
				throw new Exception(sMsg);
			}

			// The four reserved-LUN checks apply only to non-SMB targets, and the first flag that
			// is set decides the message. bStreamBased comes from SetUsedDisk and
			// IsVDiskSelectionValid, which set it on LUNs holding a system database.
			if ( !pVldList.rgVLDInfo[ (int)dwVLD].bSMBshare )
			{
				if (pVldList.rgVLDInfo[ (int)dwVLD].bStreamBased)
				{
					sMsg = "Warning: Do not restore user database to a LUN which contains system database. Storing the user database on a LUN that stores system database prevents SnapManager from performing Snapshot based backups of the user database that shares a LUN with the system database.";
					throw new Exception(sMsg);
				}
				else if ( pVldList.rgVLDInfo[ (int)dwVLD].bSystemDisk )
				{
					sMsg = "The disk [" + pVldList.rgVLDInfo[ (int)dwVLD].strVLD + "] is a SAN boot LUN. You cannot restore a user database to a LUN that is a SAN boot LUN.";
					throw new Exception(sMsg);
				}
				else if ( pVldList.rgVLDInfo[ (int)dwVLD].bSQLRoot )
				{
					sMsg = "SQL Server root path, data root path or SQL error log path resides on disk [" + pVldList.rgVLDInfo[ (int)dwVLD].strVLD 
						+ "].\n\nYou cannot restore a user database to a LUN that is also used by the SQL Server root path, data root path or SQL error log path.";
					throw new Exception(sMsg);
				}
				else if ( pVldList.rgVLDInfo[ (int)dwVLD].bMountPointRoot )
				{
					sMsg = "The disk [" + pVldList.rgVLDInfo[ (int)dwVLD].strVLD + "] is a mount point root. You cannot restore a user database to a LUN that is a mount point root.";
					throw new Exception(sMsg);
				}
			}
			
			int nType = 0;
			if (bSameDisk)
				nType = ADD_DBONLY;
			else
				nType = ADD_DBFILE;
			// master may be moved only as a whole (bSameDisk). The name test ignores case through
			// ToLower.
			if (nType != ADD_DBONLY && pDb.wszDbName.ToLower() == "master")
			{
                throw new Exception("Select all of the database files in the master database for restore to a LUN.");
            }

            // Free layout returns here, before any share flag in pVldList or pDb has been written.
            if ( bFreeLayoutEnabled )
            {
                return true;
            }
			// To stop restore to those LUNs being used by other databases.
			if ( (pVldList.rgVLDInfo[(int)dwVLD].bUsed == true) 
				&& (pVldList.rgVLDInfo[(int)dwVLD].bCanShareDb == true)
				&& nType != ADD_DBONLY)
			{
					sMsg = "The selected LUN is shared by another database. All database files belonging to this database must be selected in order to use the selected LUN.";
					throw new Exception(sMsg);
			}

			// IsVDiskSelectionValid can already mark the LUN used or stream-based before the
			// bookkeeping below runs.
			if ( !IsAllFilesOnSameDiskType( pDb, pVldList, dwVLD, nType, strDestPath ))
			{
				return false;
			}

			if ( !IsVDiskSelectionValid( ref pVldList, ref pDb, ref dwVLD,nType )) 
			{
				return false;
			}

			// -----------------------------------------------


			bool bCanShareDb = false;
			bool bCanShareTwo = false;
			// i and j start at -1 because IsThisDiskShareDb reads -1 as an empty slot. It fills
			// them with the database's first and second disk ids.
			int i = -1;
			int j = -1;
			string wszVLD1 = null;
			string wszVLD2 = null;

			// A whole-database move makes the LUN a candidate for several single-disk databases.
			// bUsed is set only on GaldaLor disks, and bCanShareDb on the LUN entry only on
			// non-SMB targets.
			if ( nType == ADD_DBONLY )
			{
				if ( pVldList.rgVLDInfo[(int)dwVLD].bGaldaLorDisk )
					pVldList.rgVLDInfo[(int)dwVLD].bUsed = true;
				if( !pVldList.rgVLDInfo[ (int)dwVLD].bSMBshare )
				{
					pVldList.rgVLDInfo[(int)dwVLD].bCanShareDb = true;
				}
				bCanShareDb = true;
			}
			else
			{
				IsThisDiskShareDb( ref pDb, ref bCanShareDb, ref bCanShareTwo, 
					ref i, ref j, ref wszVLD1, ref wszVLD2 );
			}

            if(pVldList.rgVLDInfo[(int)dwVLD].bSMBshare)
			{
				pDb.bOnSMB = true;
			}

			// The files lie on more than two disks. Any two-LUN pairing this LUN had is undone on
			// both sides, and the database is marked as neither single-disk nor two-disk.
			if (bCanShareDb == false && bCanShareTwo == false)
			{
				pVldList.rgVLDInfo[(int)dwVLD].bCanShareTwo = false;
				// The partner is reached through this entry's lAnotherPairShare2Index. The partner
				// is reset first, and this entry's index is cleared only afterwards; the other
				// order would lose the partner.
				if ( pVldList.rgVLDInfo[(int)dwVLD].lAnotherPairShare2Index != -1 
					&& pVldList.rgVLDInfo[(int)(pVldList.rgVLDInfo[(int)dwVLD].lAnotherPairShare2Index)] != null )
				{
					pVldList.rgVLDInfo[(int)(pVldList.rgVLDInfo[(int)dwVLD].lAnotherPairShare2Index)].bCanShareTwo = false;
					pVldList.rgVLDInfo[(int)(pVldList.rgVLDInfo[(int)dwVLD].lAnotherPairShare2Index)].lAnotherPairShare2Index = -1;
					pVldList.rgVLDInfo[(int)(pVldList.rgVLDInfo[(int)dwVLD].lAnotherPairShare2Index)].nShareTwoId =-1;
				}
				pVldList.rgVLDInfo[(int)dwVLD].nShareTwoId = -1;
				pVldList.rgVLDInfo[(int)dwVLD].lAnotherPairShare2Index = -1;
				pDb.bSameDisk_AllFiles = false;
 				pDb.bTwoDisks_AllFiles = false;
			}
			else if (bCanShareDb)
			{
				pVldList.rgVLDInfo[(int)dwVLD].bCanShareDb = true;
				pDb.bSameDisk_AllFiles = true;

				// Because of the && order, AddToShareDiskArray runs only for GaldaLor disks. It
				// returns true when the disk id was already in m_nShareDisks from an earlier call.
				// Only then does a database with no multi-database id (-1) get 0.
				if (pVldList.rgVLDInfo[(int)dwVLD].bGaldaLorDisk 
					&& (AddToShareDiskArray(ref pVldList, ref pVldList.rgVLDInfo[(int)dwVLD].strVLD, ref m_nShareDisks) == true)
					&& pDb.nMultiDBsDiskID == -1)
				{
					pDb.nMultiDBsDiskID = 0;
				}
			}
			else if (bCanShareTwo)
			{
				pDb.bSameDisk_AllFiles = false;
 				pDb.bTwoDisks_AllFiles = true;
				pDb.nDbDisk1 = i;
				pDb.nDbDisk2 = j;
				// Ids are stored in ascending order. For example, i 7 and j 2 give nDbDisk1 2 and
				// nDbDisk2 7.
				if ( i > j )
				{
					pDb.nDbDisk1 = j;
					pDb.nDbDisk2 = i;
				}
				
				// MarkLUNListShareTwo gets the unsorted ids, the disk names that IsThisDiskShareDb
				// found, and the share-two counter. Only non-SMB targets are paired.
				if ( !pVldList.rgVLDInfo[(int)dwVLD].bSMBshare )
				{
					SMSQLConfigHelper.MarkLUNListShareTwo( i, j, ref m_nLastShareTwoId, ref pVldList, 
						ref wszVLD1, ref wszVLD2 );
				}
			}
			// ---------------------------------------------

			return true;
		}

		/// <summary>
		/// Rebuilds the per-LUN usage flags from scratch. Every LUN is reset first. Then each
		/// counted database on the server, and each counted pSelectedDbs entry except the one at
		/// nSelectedIndex, marks the LUNs its files use through SetUsedDisk. A database counts only
		/// if it is not flagged bad, is not on a snapshot LUN and has read-write access. If either
		/// list is null, nothing changes.
		/// </summary>
		static public void BuildConfiguration( 
			ref SmLunList pVldList,
			ref SmSqlInstances pDBs,
			ref int	nLastShareTwoId,
			ref List<SmSqlDatabase> pSelectedDbs,
			int nSelectedIndex)
		{
			if (pVldList == null)
				return;
			if (pDBs == null)
				return;
			int i;

			// After this reset the flags reflect only the databases counted below. bGaldaLorDisk,
			// bSystemDisk and the LUN's other loaded properties are left as they are.
			for (i = 0; i < pVldList.cwVLDs; i++)
			{
				pVldList.rgVLDInfo[i].bUsed = false;
				pVldList.rgVLDInfo[i].bCanShareDb = false;
				pVldList.rgVLDInfo[i].bStreamBased = false;
				pVldList.rgVLDInfo[i].bCanShareTwo = false;
				pVldList.rgVLDInfo[i].nShareTwoId = -1;
				pVldList.rgVLDInfo[i].lAnotherPairShare2Index = -1;
				
				// bSMBshare is derived from the LUN type on every rebuild, and the later checks
				// read it.
				pVldList.rgVLDInfo[i].bSMBshare = pVldList.rgVLDInfo[i].eVDType == EnumLunType.LUN_TYPE_SMB ? true : false;

			}
						
			for (i = 0; i < pDBs.cInstances; i++)
			{
				for (int l = 0; l < pDBs.pDbs[i].cDBs; l++)
				{					
					// A database passes this test only when every bit of DB_ACCESS_READWRITE is
					// set in its access value. Other access bits do not matter.
					EnumDbAccess dwaccess1mark = pDBs.pDbs[i].pDb[l].dbAccess & EnumDbAccess.DB_ACCESS_READWRITE;

					if (pDBs.pDbs[i].pDb[l].bBad_DBs == false 
						&& pDBs.pDbs[i].pDb[l].bSnapshotLUN == false
						&& EnumDbAccess.DB_ACCESS_READWRITE == dwaccess1mark)
					{
						// If multiple databases per disk is on stream mode, clear it
						if ( pDBs.pDbs[i].pDb[l].nMultiDBsDiskID == MULTIDB_PERDISK_ID_STREAM )
							pDBs.pDbs[i].pDb[l].nMultiDBsDiskID = -1;

						int nCount = 0;
						int[] nList = new int[ 40 ];
						UInt32 dwf = 0;
						// A single-disk database gives one id, from the first file of the first
						// filegroup that has files; if no filegroup has files, nList[0] keeps 0.
						// Any other database gives its distinct disk ids through
						// GetNonDupDatabaseDisksList.
						if (pDBs.pDbs[i].pDb[l].bSameDisk_AllFiles)
						{
							nCount = 1;
							for (dwf = 0 ; dwf < pDBs.pDbs[i].pDb[l].cFGs; dwf++)
								if ((pDBs.pDbs[i].pDb[l].pFileGroup[dwf].pDbFile != null) &&
									(pDBs.pDbs[i].pDb[l].pFileGroup[dwf].cDbFiles > 0))
								{
									nList[0] = (int)pDBs.pDbs[i].pDb[l].pFileGroup[dwf].pDbFile[0].nDisk;
									break;
								}
						}
						else
						{
							nCount = 0;
							SMSQLConfigHelper.GetNonDupDatabaseDisksList( ref pDBs.pDbs[i].pDb[l], ref nCount, ref nList );
						}

                        // Packs the instance index into bits 24 and up, the database index into
                        // bits 8 to 23, and 255 into the low byte. For example, i 1 and l 2 give
                        // 0x010002FF (16777983). The selected databases below pass 0 instead.
                        int dwDbFlag = i << 24 | l << 8 | 255;
						
						SetUsedDisk( ref pVldList, nCount, ref nList, dwDbFlag, pDBs.pDbs[i].pDb[l], 
							ref nLastShareTwoId );
					}			
				}
			}

			//And then go over the new selection to figure out what has been used, also take care of duplicate disks.
			for (int l = 0; l < pSelectedDbs.Count; l++)
			{					
				// The entry at nSelectedIndex is skipped, so its own old placement is not recorded
				// as usage.
				if (nSelectedIndex == l)
					continue;
				// SmSqlDatabase is a reference type (null is assigned to it), so selDb is the
				// list's own object and the reset below changes the entry in pSelectedDbs.
				SmSqlDatabase selDb = pSelectedDbs[l];
				EnumDbAccess dwaccess1mark = selDb.dbAccess & EnumDbAccess.DB_ACCESS_READWRITE;
				if (selDb.bBad_DBs == false 
					&& selDb.bSnapshotLUN == false
					&& EnumDbAccess.DB_ACCESS_READWRITE == dwaccess1mark)
				{
					// If multiple databases per disk is on stream mode, clear it
					if ( selDb.nMultiDBsDiskID == MULTIDB_PERDISK_ID_STREAM)
						selDb.nMultiDBsDiskID = -1;
						
					int nCount = 0;
					int[] nList = new int[ 40 ];
					if (selDb.bSameDisk_AllFiles)
					{
						nCount = 1;
						for (UInt32 dwf = 0 ; dwf < selDb.cFGs; dwf++)
							if ((selDb.pFileGroup[dwf].pDbFile != null) &&
								(selDb.pFileGroup[dwf].cDbFiles > 0))
							{
								nList[0] = (int)selDb.pFileGroup[dwf].pDbFile[0].nDisk;
								break;
							}
					}
					else
					{
						nCount = 0;
						SMSQLConfigHelper.GetNonDupDatabaseDisksList( ref selDb, ref nCount, ref nList );
					}

					SetUsedDisk( ref pVldList, nCount, ref nList, 
						0, selDb, ref nLastShareTwoId );
				}
			}
		}

		/// <summary>
		/// Marks the LUNs whose nUniqueDiskID appears in the first nCount entries of nList:
		/// GaldaLor disks get bUsed, and every match gets dwDbFlag. On a non-SMB match, one disk
		/// makes the LUN shareable by several databases and two disks record both LUN indices for
		/// pairing. A system database also marks the LUN stream-based, and the search for that id
		/// stops. An SMB match does not stop the search, so later entries with the same id are
		/// stamped too.
		/// </summary>
		static private void SetUsedDisk( ref SmLunList pVldList, int nCount, ref int[] nList, int dwDbFlag, 
			SmSqlDatabase pDb,
			ref int	nLastShareTwoId )
		{
			long lIndex1= -1;
			long lIndex2 = -1;
			for (int j = 0; j < nCount; j++)
			{
				for( ulong k = 0; k < (UInt32)pVldList.cwVLDs; k++ )
				{
					if( pVldList.rgVLDInfo[ (int)k ].nUniqueDiskID == nList[ j ] )
					{		
						if( pVldList.rgVLDInfo[ (int)k ].bGaldaLorDisk )
						{
							pVldList.rgVLDInfo[(int)k].bUsed = true;
						}					
						
						pVldList.rgVLDInfo[ (int)k ].dwDbFlag = Convert.ToUInt32(dwDbFlag);

						if( !pVldList.rgVLDInfo[ (int)k ].bSMBshare )
						{
							if (nCount == 1)
							{
								pVldList.rgVLDInfo[ (int)k ].bCanShareDb = true;
							}
							else if (nCount == 2)
							{
								if ( j == 0 )
									lIndex1 = Convert.ToInt64(k);
								else
									lIndex2 = Convert.ToInt64(k);
							}
										
							if( pDb.bSystemDb )
							{
								pVldList.rgVLDInfo[(int)k].bStreamBased = true;
							}
							break;
						}
					}
				}
			}

			// The two LUNs are paired only if neither is already in a pair. Both get the current
			// nLastShareTwoId, which is then incremented: 4 goes to both and the counter becomes
			// 5. Paired LUNs lose bCanShareDb and are marked used even when they are not GaldaLor
			// disks.
			if ( lIndex1 != -1 && lIndex2 != -1 )
			{
				if ( !pVldList.rgVLDInfo[(int)lIndex1].bCanShareTwo 
					&& !pVldList.rgVLDInfo[(int)lIndex2].bCanShareTwo )
				{
					pVldList.rgVLDInfo[(int)lIndex1].bCanShareTwo = true;
					pVldList.rgVLDInfo[(int)lIndex1].lAnotherPairShare2Index = (int)lIndex2;
					pVldList.rgVLDInfo[(int)lIndex1].nShareTwoId = nLastShareTwoId;
 
					pVldList.rgVLDInfo[(int)lIndex2].bCanShareTwo = true;
					pVldList.rgVLDInfo[(int)lIndex2].lAnotherPairShare2Index = (int)lIndex1;
					pVldList.rgVLDInfo[(int)lIndex2].nShareTwoId = nLastShareTwoId++;

					pVldList.rgVLDInfo[(int)lIndex1].bCanShareDb = false;
					pVldList.rgVLDInfo[(int)lIndex2].bCanShareDb =false;

					pVldList.rgVLDInfo[(int)lIndex1].bUsed = true;
					pVldList.rgVLDInfo[(int)lIndex2].bUsed = true;
				}
			}
		}

		/// <summary>
		/// For a per-file move, finds the first file of pDb (data files, then log files) that
		/// already has a disk id and compares its disk name with the target LUN, ignoring case. If
		/// they differ, that disk is looked up in pVldList by name, and an Exception is thrown when
		/// exactly one of the two is an SMB share. Every other case returns true, including a
		/// whole-database move, no placed file, or a disk missing from the list.
		/// </summary>
		static private bool IsAllFilesOnSameDiskType(	SmSqlDatabase pDb, SmLunList pVldList,
			ulong dwVLD, int nType, string strDestPath )
		{
			ulong i;
			ulong j;
			int nExistDisk = -1;
			string existDisk = null;
			if (nType == ADD_DBONLY)
				return true;

			//PSCmdlet can access file system for individual files, however, cannot access whole directory for r files.
			//Since  r files are in directory form, E.g., c:\mount\r0000000002, this process does not work for 
			//the condition:  restore a database separate data and log disks.

			for ( i = 0; i < pDb.cFGs; i ++ )
			{
				for ( j = 0; j < pDb.pFileGroup[i].cDbFiles; j ++ )
				{
					if ( pDb.pFileGroup[i].pDbFile[j].nDisk != -1)
					{
						if (nExistDisk != -1)
							break;
						nExistDisk = pDb.pFileGroup[i].pDbFile[j].nDisk;
						existDisk = pDb.pFileGroup[i].pDbFile[j].wszDBDisk;
					}
				}
				if (nExistDisk != -1)
					break;
			}
			if (nExistDisk == -1)
			{
				for ( j = 0; j < pDb.cLogFiles; j ++ )
				{
					if ( pDb.pLogFile[j].nDisk  != -1)
					{
						if (nExistDisk != -1)
							break;
						nExistDisk = pDb.pLogFile[j].nDisk;
						existDisk = pDb.pLogFile[j].wszDBDisk;
					}
				}
			}
			if (nExistDisk == -1)		
				return true;	//all are the same disk.

			if (pVldList.rgVLDInfo[dwVLD].strVLD.ToLower() == existDisk.ToLower())
				return true;	//Good.
			for (i = 0; i < pVldList.cwVLDs; i++)
			{
				if (pVldList.rgVLDInfo[i].strVLD.ToLower() == existDisk.ToLower())
				{
					//however, check it's the same type or not.
					if (pVldList.rgVLDInfo[i].bSMBshare ^ pVldList.rgVLDInfo[dwVLD].bSMBshare) 
					{
						string sMsg = "The \"" + pDb.wszDbName + "\" database could not be migrated to [" +
							pVldList.rgVLDInfo[dwVLD].strVLD + "] because disks [" +
							pVldList.rgVLDInfo[dwVLD].strVLD + "] are of different type. Move all database files to same type of disks.";
						throw new Exception( sMsg );
					}

					return true;	//Good
				}
			}
			return true;	//Another type of site.
		}

		/// <summary>
		/// Works out whether pDb's placed files (those with a wszDBDisk) sit on one disk
		/// (bCanShareDb) or on exactly two (bCanShareTwo). The first two distinct ids and names go
		/// into nDbDisk1/wszVLD1 and nDbDisk2/wszVLD2. These arguments are read as passed in, so
		/// callers pass -1 for an empty slot. The result is only in the ref arguments; the return
		/// value is always true.
		/// </summary>
		static private bool IsThisDiskShareDb( ref SmSqlDatabase pDb,
			ref bool bCanShareDb, ref bool bCanShareTwo, 
			ref int nDbDisk1, ref int nDbDisk2,
			ref string wszVLD1, ref string wszVLD2 ) 
		{
			ulong i, j;
			// Set Initial Data
			bCanShareDb = true;
			bCanShareTwo = true;


			// Check Database Files
			for( i = 0; i < pDb.cFGs; i++ )
			{
				for( j = 0; j < pDb.pFileGroup[ i ].cDbFiles; j++ )
				{
					if ( pDb.pFileGroup[ i ].pDbFile[ j ].wszDBDisk != null)
					{
						if ( nDbDisk1 == -1 )
						{
							if (pDb.pFileGroup[ i ].pDbFile != null) 
							{							
								nDbDisk1 = pDb.pFileGroup[ i ].pDbFile[ j ].nDisk;
								wszVLD1 = pDb.pFileGroup[ i ].pDbFile[ j ].wszDBDisk;
							}
						}
						else
                        {
							if ( (pDb.pFileGroup[ i ].pDbFile != null) &&
								(nDbDisk1 != pDb.pFileGroup[ i ].pDbFile[ j ].nDisk) )
							{
								bCanShareDb = false;
								if ( nDbDisk2 == -1 )
								{
									nDbDisk2 = pDb.pFileGroup[ i ].pDbFile[ j ].nDisk;
									wszVLD2 = pDb.pFileGroup[ i ].pDbFile[ j ].wszDBDisk;
								}
								else if ( nDbDisk2 != pDb.pFileGroup[ i ].pDbFile[ j ].nDisk )
								{
									bCanShareTwo = false;
									// The break leaves only the current filegroup's loop. Later
									// filegroups are still scanned, but bCanShareTwo stays false.
									break;
								}
							}
						}							
					}
				}
			}

			// Check Log Files
			if( bCanShareDb == true || bCanShareTwo == true )
			{
				for( j = 0; j < pDb.cLogFiles; j++ )
                {
					if ( pDb.pLogFile[ j ].wszDBDisk != null)
					{
						if( nDbDisk1 != pDb.pLogFile[ j ].nDisk )
						{
							bCanShareDb = false;
							if ( nDbDisk2 == -1 )
							{
								nDbDisk2 = pDb.pLogFile[ j ].nDisk;
								wszVLD2 = pDb.pLogFile[ j ].wszDBDisk;
							}
							else if ( nDbDisk2 != pDb.pLogFile[ j ].nDisk )
							{
								bCanShareTwo = false;
								break;
							}
						}
					}
				}
			}

			// A single disk takes precedence, so at most one of the two flags ends true.
			if ( bCanShareDb == true )
				bCanShareTwo = false;

			return true;
		}

		/// <summary>
		/// Records the disk's unique id in m_nShareDisks. Returns true when it was already present.
		/// A name of 3 characters or fewer such as "E" or "E:\" is taken as the root "E:\" for lookup.
		/// </summary>
		static private bool AddToShareDiskArray(ref SmLunList pVldList, ref string wszDisk, ref List<int> m_nShareDisks)
		{
			string str = wszDisk;
			if (str.Length <= 3)
				str = str.Substring(0, 1) + ":\\";

			// The id returned here is what the list stores and compares. Since it is added only
			// when not found, this method never adds the same id twice.
			int index = SMSQLConfigHelper.VolumePathGetDriveNumber_UniqueID(ref str, ref pVldList, false );
			bool bFound = false;
			for (int i = 0; i < m_nShareDisks.Count; i++)
			{
				if (m_nShareDisks[i] == index)
				{
					bFound = true;
					break;
				}
			}

			if (!bFound)
			{
				m_nShareDisks.Add(index);
			}

			return bFound;// if the disk already in list, return true;
		}

		/// <summary>
		/// Checks one file or whole-database destination. MakeMove validates the LUN and sets pDb's
		/// single-disk or two-disk flags and the LUN sharing state. Then, unless bFreeLayoutEnabled
		/// is set, it throws when the disks now chosen for pDb are still used by databases on the
		/// server or in pSelectedDbs. That second check reads the flags MakeMove just set, so the
		/// order matters.
		/// </summary>
		static public bool IsNewRestorePathGood( ref SmLunList pVldList, ref SmSqlInstances pSvrs, 
			ref SmSqlDatabase pDb, 
			ref int	m_nLastShareTwoId,
			ref List<int> m_nShareDisks,
			ref string strDestPath,
			bool bSameDisk,
			ref List<SmSqlDatabase> pSelectedDbs, bool bFreeLayoutEnabled)
		{
			// -----------------------
			if( !MakeMove( ref pVldList, ref pSvrs, ref pDb, ref m_nLastShareTwoId, ref m_nShareDisks, ref strDestPath, bSameDisk, bFreeLayoutEnabled) )
			{
				return false;
			}

			// ----------------------
			if( !bFreeLayoutEnabled )
            {
			    if( IsThisDatabaseDisksUsedByOtherDatabases( ref pVldList, ref pDb, ref pSvrs, ref pSelectedDbs ) )
			    {
				    string strMsg = "The LUNs used by database [" + pDb.wszDbName + "] are still used by other databases.";
				    throw new Exception( strMsg );
			    }
            }
			return true;
		}

		/// <summary>
		/// Picks the check from pDb's layout flags: one disk, a pair, or each file's disk on its
		/// own. A null argument counts as in use, and a database on SMB never does. In the one-disk
		/// and two-disk layouts, a non-system database gets nMultiDBsDiskID 0 when another database
		/// shares exactly that disk or pair, and -1 otherwise. A system database, and the per-file
		/// layout, always end with -1.
		/// </summary>
		static private bool IsThisDatabaseDisksUsedByOtherDatabases( ref SmLunList pVldList,
			ref SmSqlDatabase pDb, ref SmSqlInstances pSvrs, ref List<SmSqlDatabase> pSelectedDbs)
		{
			if ( pDb == null || pSvrs == null )
				return true;
			if (pDb.bOnSMB)
				return false;

			bool bMoreThan1Share = false;
	
			if ( pDb.bSameDisk_AllFiles )
			{
				// The disk id comes from the first filegroup whose first file has a path, and
				// stays 0 if none does.
				int sameDisk = 0;
				for( ulong i = 0; i < pDb.cFGs; i++ )
				{
					if ((pDb.pFileGroup[ i ].cDbFiles > 0) 
						&& (pDb.pFileGroup[ i ].pDbFile != null)
						&& (pDb.pFileGroup[ i ].pDbFile[0].wszFilePath != null))
					{
						sameDisk = pDb.pFileGroup[ i ].pDbFile[ 0 ].nDisk;
						break;
					}
				}

				// With bIAMSameDisk true, another single-disk database on this disk only raises
				// bMoreThan1Share. A database of any other layout touching the disk makes the call
				// return true.
				if ( IsSingleDiskUsedByOtherDatabases( sameDisk, ref pSvrs, true, ref bMoreThan1Share, ref pSelectedDbs, ref pDb ) )
					return true;

				if ( !pDb.bSystemDb )
				{
					if ( bMoreThan1Share )
						pDb.nMultiDBsDiskID = 0;
					else
						pDb.nMultiDBsDiskID = -1;
				}
				else
				{
					// System Database
					pDb.nMultiDBsDiskID = -1;
				}
			}
			else if ( pDb.bTwoDisks_AllFiles )
			{
				if ( AreTwoDisksUsedByOtherDatabases( ref pVldList, pDb.nDbDisk1, pDb.nDbDisk2, 
					ref pSvrs, ref bMoreThan1Share, ref pSelectedDbs, ref pDb ) )
					return true;

				if ( !pDb.bSystemDb )
				{
					if ( bMoreThan1Share )
						pDb.nMultiDBsDiskID = 0;
					else
						pDb.nMultiDBsDiskID = -1;
				}
				else
				{
					// System Database
					pDb.nMultiDBsDiskID = -1;
				}
			}
			else
			{
				if ( pDb.nMultiDBsDiskID != -1 )
					pDb.nMultiDBsDiskID = -1;

				// if one of the files is shared by other databases, return true
				for( ulong i = 0; i < pDb.cFGs; i++ )
				{
					for( ulong j = 0; j < pDb.pFileGroup[ i ].cDbFiles; j++ )
					{
						if (pDb.pFileGroup[ i ].pDbFile != null)
						{
							// With bIAMSameDisk false, any other database using this disk, in any
							// layout, is a conflict.
							if ( IsSingleDiskUsedByOtherDatabases( pDb.pFileGroup[ i ].pDbFile[ j ].nDisk, 
								ref pSvrs, false, ref bMoreThan1Share, ref pSelectedDbs, ref pDb ) )
								return true;
						}
					}
				}

				for( ulong i = 0; i < pDb.cLogFiles; i++ )
				{
					if ( IsSingleDiskUsedByOtherDatabases( pDb.pLogFile[ i ].nDisk, 
						ref pSvrs, false, ref bMoreThan1Share, ref pSelectedDbs, ref pDb ) )
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Compares nDisk1 and nDisk2 with every database on the server, then with each
		/// pSelectedDbs entry whose name differs from pDb's, ignoring case. It returns true on a
		/// conflict. When another two-disk database uses exactly this pair, in either order, it
		/// only sets bMoreThan1Share, which starts each call as false.
		/// </summary>
		static private bool AreTwoDisksUsedByOtherDatabases( ref SmLunList pVldList,
			int nDisk1, int nDisk2, ref SmSqlInstances pSvrs, 
			ref bool bMoreThan1Share, ref List<SmSqlDatabase> pSelectedDbs, ref SmSqlDatabase pDb)
		{
			bMoreThan1Share = false;
			string strDisk = null;

			for( ulong i = 0; i < pSvrs.cInstances; i++ )
			{
				for( ulong j = 0; j < pSvrs.pDbs[ i ].cDBs; j++ )
				{
					// A single-disk database's disk is worked out from each file path through
					// pVldList, not from nDisk. Any file on either disk is a conflict.
					if ( pSvrs.pDbs[ i ].pDb[ j ].bSameDisk_AllFiles )
					{
						int sameDisk = 0;
						for( ulong k = 0; k < pSvrs.pDbs[ i ].pDb[ j ].cFGs; k++ )
						{
                            for( ulong l = 0; l < pSvrs.pDbs[ i ].pDb[ j ].pFileGroup[ k ].cDbFiles; l++ )
							{
								if ((pSvrs.pDbs[ i ].pDb[ j ].pFileGroup[ k ].pDbFile != null) &&
									(pSvrs.pDbs[ i ].pDb[ j ].pFileGroup[ k ].pDbFile[ l ].wszFilePath != null))
								{
									SMSQLConfigHelper.GetDiskNameFromFilePath( ref pSvrs.pDbs[ i ].pDb[ j ].pFileGroup[ k ].pDbFile[ l ].wszFilePath,
										ref pVldList, ref strDisk );
									sameDisk = SMSQLConfigHelper.VolumePathGetDriveNumber_UniqueID( ref strDisk,
										ref pVldList, false );
									if ( sameDisk == nDisk1 || sameDisk == nDisk2 )
										return true;
								}
							}
						}
					}
					else if ( pSvrs.pDbs[ i ].pDb[ j ].bTwoDisks_AllFiles )
					{
						// Two-disk databases are compared slot by slot: a match in the first slot
						// with a difference in the second is a conflict, and so is the reverse.
						// Checking (3,5), a database on (3,7) returns true, while one on (3,5) or
						// (5,3) sets bMoreThan1Share.
						if ( pSvrs.pDbs[ i ].pDb[ j ].nDbDisk1 == nDisk1 
							&& pSvrs.pDbs[ i ].pDb[ j ].nDbDisk2 != nDisk2 )
							return true;
						else if ( pSvrs.pDbs[ i ].pDb[ j ].nDbDisk1 != nDisk1 
							&& pSvrs.pDbs[ i ].pDb[ j ].nDbDisk2 == nDisk2 )
							return true;
						else if ( ( pSvrs.pDbs[ i ].pDb[ j ].nDbDisk1 == nDisk1 
							&& pSvrs.pDbs[ i ].pDb[ j ].nDbDisk2 == nDisk2 )
							|| ( pSvrs.pDbs[ i ].pDb[ j ].nDbDisk1 == nDisk2
							&& pSvrs.pDbs[ i ].pDb[ j ].nDbDisk2 == nDisk1 ) )
							bMoreThan1Share = true;
					}
					else
					{
						// Check if all files are one of two disks
						for( ulong k = 0; k < pSvrs.pDbs[ i ].pDb[ j ].cFGs; k++ )
						{
                            for( ulong l = 0; l < pSvrs.pDbs[ i ].pDb[ j ].pFileGroup[ k ].cDbFiles; l++)
							{
								if (pSvrs.pDbs[ i ].pDb[ j ].pFileGroup[ k ].pDbFile != null)
								{
									if ( pSvrs.pDbs[ i ].pDb[ j ].pFileGroup[ k ].pDbFile[l].nDisk == nDisk1
										|| pSvrs.pDbs[ i ].pDb[ j ].pFileGroup[ k ].pDbFile[l].nDisk == nDisk2)
										return true;
								}
							}
						}

						for( ulong k = 0; k < pSvrs.pDbs[ i ].pDb[ j ].cLogFiles; k++ )
						{
							if ( pSvrs.pDbs[ i ].pDb[ j ].pLogFile[k].nDisk == nDisk1
								|| pSvrs.pDbs[ i ].pDb[ j ].pLogFile[k].nDisk == nDisk2)
							return true;
						}
					}
				}
			}

			// check pSelectedDbs
			foreach ( SmSqlDatabase db in pSelectedDbs)
			{
				// The same three cases apply to the selected databases; an entry with pDb's name
				// is skipped as pDb itself.
				if (!pDb.wszDbName.Equals(db.wszDbName, StringComparison.OrdinalIgnoreCase))
				{
					if ( db.bSameDisk_AllFiles )
					{
						int sameDisk = 0;
						for( ulong k = 0; k < db.cFGs; k++ )
						{
							for( ulong l = 0; l < db.pFileGroup[ k ].cDbFiles; l++ )
							{
								if ((db.pFileGroup[ k ].pDbFile != null) &&
									(db.pFileGroup[ k ].pDbFile[ l ].wszFilePath != null))
								{
									SMSQLConfigHelper.GetDiskNameFromFilePath( ref db.pFileGroup[ k ].pDbFile[ l ].wszFilePath,
										ref pVldList, ref strDisk );
									sameDisk = SMSQLConfigHelper.VolumePathGetDriveNumber_UniqueID( ref strDisk,
										ref pVldList, false );
									if ( sameDisk == nDisk1 || sameDisk == nDisk2 )
										return true;
								}
							}
						}
					}
					else if ( db.bTwoDisks_AllFiles )
					{
						if ( db.nDbDisk1 == nDisk1 
							&& db.nDbDisk2 != nDisk2 )
							return true;
						else if ( db.nDbDisk1 != nDisk1 
							&& db.nDbDisk2 == nDisk2 )
							return true;
						else if ( ( db.nDbDisk1 == nDisk1 
							&& db.nDbDisk2 == nDisk2 ) 
							|| ( db.nDbDisk1 == nDisk2
							&& db.nDbDisk2 == nDisk1) )
							bMoreThan1Share = true;
					}
					else
					{
						// Check if all files are one of two disks
						for( ulong k = 0; k < db.cFGs; k++ )
						{
							for( ulong l = 0; l < db.pFileGroup[ k ].cDbFiles; l++ )
							{
								if (db.pFileGroup[ k ].pDbFile != null)
								{
									if ( db.pFileGroup[ k ].pDbFile[l].nDisk == nDisk1
										|| db.pFileGroup[ k ].pDbFile[l].nDisk == nDisk2)
										return true;
								}
							}
						}

						for( ulong k = 0; k < db.cLogFiles; k++ )
						{
							if ( db.pLogFile[k].nDisk == nDisk1
								|| db.pLogFile[k].nDisk == nDisk2)
								return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Compares one disk id with every server database, then with the pSelectedDbs entries
		/// whose name differs from pDb's. A database not on a single disk conflicts whenever any of
		/// its files uses nDisk. A single-disk database conflicts only when bIAMSameDisk is false;
		/// when it is true, a match only sets bMoreThan1Share. That flag is reset to false at the
		/// start of each call.
		/// </summary>
		static private bool IsSingleDiskUsedByOtherDatabases( int nDisk, 
			ref SmSqlInstances pSvrs,  bool bIAMSameDisk, 
			ref bool bMoreThan1Share, ref List<SmSqlDatabase> pSelectedDbs, ref SmSqlDatabase pDb )
		{
			bMoreThan1Share = false;
			// if that disk is used by other databases, return true
			for( ulong i = 0; i < pSvrs.cInstances; i++ )
			{
				for( ulong j = 0; j < pSvrs.pDbs[ i ].cDBs; j++ )
				{
					if ( pSvrs.pDbs[ i ].pDb[ j ].bSameDisk_AllFiles )
					{
						// A single-disk database's id is read from the first filegroup whose first
						// file has a path, and stays 0 when none does.
						int sameDisk = 0;
						for( ulong k = 0; k < pSvrs.pDbs[ i ].pDb[ j ].cFGs; k++ )
						{
							if ((pSvrs.pDbs[ i ].pDb[ j ].pFileGroup[ k ].pDbFile != null) &&
								(pSvrs.pDbs[ i ].pDb[ j ].pFileGroup[ k ].cDbFiles > 0) &&
								(pSvrs.pDbs[ i ].pDb[ j ].pFileGroup[ k ].pDbFile[0].wszFilePath != null))
							{
								sameDisk = pSvrs.pDbs[ i ].pDb[ j ].pFileGroup[ k ].pDbFile[ 0 ].nDisk;
								break;
							}
						}
						if (!bIAMSameDisk)
						{
							if ( sameDisk == nDisk )
								return true;
						}
						else
						{
							if ( sameDisk == nDisk )
								bMoreThan1Share = true;
						}
					}
					else
					{
						for( ulong k = 0; k < pSvrs.pDbs[ i ].pDb[ j ].cFGs; k++ )
						{
							for( ulong l = 0; l < pSvrs.pDbs[ i ].pDb[ j ].pFileGroup[ k ].cDbFiles; l++ )
							{
								if ((pSvrs.pDbs[ i ].pDb[ j ].pFileGroup[ k ].pDbFile != null) &&
									(pSvrs.pDbs[ i ].pDb[ j ].pFileGroup[ k ].pDbFile[ l ].nDisk == nDisk))
									return true;
							}
						}

						for( ulong k = 0; k < pSvrs.pDbs[ i ].pDb[ j ].cLogFiles; k++ )
						{
							if ( pSvrs.pDbs[ i ].pDb[ j ].pLogFile[ k ].nDisk == nDisk )
								return true;
						}
					}
				}
			}

			// check those database which selected before the current one, useful for re-restore
			foreach ( SmSqlDatabase db in pSelectedDbs)
			{
				if (!pDb.wszDbName.Equals(db.wszDbName, StringComparison.OrdinalIgnoreCase))
				{
					if ( db.bSameDisk_AllFiles )
					{
						int sameDisk = 0;
						for( ulong k = 0; k < db.cFGs; k++ )
						{
							if ((db.pFileGroup[ k ].pDbFile != null) &&
								(db.pFileGroup[ k ].cDbFiles > 0) &&
								(db.pFileGroup[ k ].pDbFile[0].wszFilePath != null))
							{
								sameDisk = db.pFileGroup[ k ].pDbFile[ 0 ].nDisk;
								break;
							}
						}
						if (!bIAMSameDisk)
						{
							if ( sameDisk != nDisk )
								continue;
							return true;
						}
						else
						{
							if ( sameDisk == nDisk )
								bMoreThan1Share = true;
						}
					}
					else
					{
						for( ulong k = 0; k < db.cFGs; k++ )
						{
							for( ulong l = 0; l < db.pFileGroup[ k ].cDbFiles; l++ )
							{
								if ((db.pFileGroup[ k ].pDbFile!= null) && 
									(db.pFileGroup[ k ].pDbFile[ l ].nDisk == nDisk))
									return true;
							}
						}

						for( ulong k = 0; k < db.cLogFiles; k++ )
						{
							if ( db.pLogFile[ k ].nDisk == nDisk )
								return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Checks whether pDb may use LUN dwVLD, given the flags set by BuildConfiguration and by
		/// earlier moves. On success it marks the LUN used, and marks a non-SMB LUN stream-based
		/// when a system database goes there. A broken rule is thrown as Exception.
		/// </summary>
		static private bool IsVDiskSelectionValid( ref SmLunList pVldList, ref SmSqlDatabase pDb, 
			ref ulong dwVLD, int nType )
		{

			string str = "Error: It is not recommended to restore system database to a LUN which contains user database. Storing system database on a LUN that stores user databases will prevent SnapManager from performing snapshot based backups of all user databases that share a LUN with a system database. ";
			// A whole-database move onto an unused LUN always passes. Onto a used LUN it is
			// refused when the LUN is one half of a two-LUN pair. It is also refused when a system
			// database would join user databases already sharing the LUN, that is, when the LUN is
			// not stream-based. Every branch returns, so the code after this block handles
			// per-file moves only.
			if (nType == ADD_DBONLY)
			{
				if ( pVldList.rgVLDInfo[(int)dwVLD].bUsed == false )
				{
					if ( pDb.bSystemDb && !pVldList.rgVLDInfo[(int)dwVLD].bSMBshare )
						pVldList.rgVLDInfo[(int)dwVLD].bStreamBased = true;

					return true;
				}
				else if ( pVldList.rgVLDInfo[(int)dwVLD].bCanShareTwo )
				{
					throw new Exception("You cannot restore all the files of a database to the specified LUN. The specified LUN is one of two LUNs already shared by multiple databases.\n\nTo restore a database to this LUN, you must use both of the shared LUNs.");
				}
				else if ( pVldList.rgVLDInfo[(int)dwVLD].bCanShareDb == true
					&& pDb.bSystemDb == true
					&& pVldList.rgVLDInfo[(int)dwVLD].bStreamBased == false)
				{
					str += pDb.wszDbName + "' database restore is not supported.";
					throw new Exception(str);
				}
				else 
				{
					return true;
				}
			}

			if (nType != ADD_DBONLY)
			{
				if( !IsDbShareTwoSelectionValid(ref pVldList, ref  pDb, dwVLD) )
				{
					return false;
				}
				// For a per-file move onto a paired LUN, a system database is refused unless the
				// LUN is already stream-based.
				if (pVldList.rgVLDInfo[(int)dwVLD].bCanShareTwo == true
					&& pDb.bSystemDb == true
					&& pVldList.rgVLDInfo[(int)dwVLD].bStreamBased == false)
				{
					str += pDb.wszDbName + "' database restore is not supported.";
					throw new Exception(str);
				}
			}
			
			// Reaching here accepts the LUN. GaldaLor disks become used, and a system database
			// marks a non-SMB LUN stream-based, so MakeMove later refuses user databases on it.
			if (pVldList.rgVLDInfo[(int)dwVLD].bUsed == false &&
				pVldList.rgVLDInfo[(int)dwVLD].bGaldaLorDisk == true)
			{
				pVldList.rgVLDInfo[(int)dwVLD].bUsed = true;
			}
			
			if ( pDb.bSystemDb && !pVldList.rgVLDInfo[(int)dwVLD].bSMBshare)
				pVldList.rgVLDInfo[(int)dwVLD].bStreamBased = true;

			return true;
		}

		/// <summary>
		/// Checks a per-file move of pDb onto LUN dwVLD against two-LUN pairs. It first collects
		/// the first two distinct disk ids and names among pDb's placed files, data files then log
		/// files. A paired target must be paired with the database's first disk. A database already
		/// placed on one half of a pair may not keep all its files there. A move to a new LUN is
		/// refused when the database's first disk is paired with some LUN other than the target.
		/// </summary>
		static private bool IsDbShareTwoSelectionValid( ref SmLunList pVldList, ref SmSqlDatabase pDb, 
			ulong dwVLD )
		{
			int nDbDisk1 = -1;
			int nDbDisk2 = -1;
			string wszVLD1 = null;
			string wszVLD2 = null;
			for( ulong i = 0; i < pDb.cFGs; i++ )
			{
				for( ulong j = 0; j < pDb.pFileGroup[ i ].cDbFiles; j++ )
				{
					if ( pDb.pFileGroup[ i ].pDbFile[ j ].wszDBDisk != null)
					{
						if ( nDbDisk1 == -1 )
						{
							nDbDisk1 = pDb.pFileGroup[ i ].pDbFile[ j ].nDisk;
							wszVLD1 = pDb.pFileGroup[ i ].pDbFile[ j ].wszDBDisk;
						}
						else
						{
							if ( nDbDisk1 != pDb.pFileGroup[ i ].pDbFile[ j ].nDisk  )
							{
								if ( nDbDisk2 == -1 )
								{
									nDbDisk2 = pDb.pFileGroup[ i ].pDbFile[ j ].nDisk;
									wszVLD2 = pDb.pFileGroup[ i ].pDbFile[ j ].wszDBDisk;
								}
								else if ( nDbDisk2 != pDb.pFileGroup[ i ].pDbFile[ j ].nDisk )
								{
									// A third distinct data-file disk throws only when the target
									// is paired; otherwise the break leaves this filegroup's loop.
									if ( pVldList.rgVLDInfo[(int)dwVLD].bCanShareTwo == false )
										break;
									string sMsg = "The files belonging to the database \"" + pDb.wszDbName + "\" reside on more than two LUNs. You cannot restore this database to a LUNs that is shared by multiple databases.";
									throw new Exception(sMsg);
								}
							}
						}
					}
				}
			}

			for( ulong j = 0; j < pDb.cLogFiles; j++ )
			{
				if ( pDb.pLogFile[ j ].wszDBDisk != null)
				{
					if ( nDbDisk1 == -1 )
					{
						nDbDisk1 = pDb.pLogFile[ j ].nDisk;
						wszVLD1 = pDb.pLogFile[ j ].wszDBDisk;
					}
					else
					{
						if ( nDbDisk1 != pDb.pLogFile[ j ].nDisk )
						{
							if ( nDbDisk2 == -1 )
							{
								nDbDisk2 = pDb.pLogFile[ j ].nDisk;
								wszVLD2 = pDb.pLogFile[ j ].wszDBDisk;
							}
							else if ( nDbDisk2 != pDb.pLogFile[ j ].nDisk )
							{
								// A third distinct log-file disk likewise throws only when the
								// target is paired.
								if ( pVldList.rgVLDInfo[(int)dwVLD].bCanShareTwo == true )
								{
									string sMsg = "Files belonging to database \"" + pDb.wszDbName + "\" reside on more than 2 LUNs. You cannot restore this database to a LUNs that is shared by multiple databases.";
									throw new Exception(sMsg);
								}
							}
						}
					}
				}
			}

			bool bMarkDbFileExists = false;
			// With no placed file at all, nDbDisk1 stays -1 and the move passes.
			if ( nDbDisk1 != -1 )
			{
				if ( pVldList.rgVLDInfo[(int)dwVLD].strVLD.ToLower() == wszVLD1.ToLower() )
				{
					// This VLD is in this database already
					bMarkDbFileExists = true;
				}	
				else
				{
					// Check 1st VLD: if shared 2, this must be the first used VLD
					if ( pVldList.rgVLDInfo[(int)dwVLD].bCanShareTwo )
					{
						// The partner is read through lAnotherPairShare2Index, and a null partner
						// entry throws the mismatch message.
						if (pVldList.rgVLDInfo[(int)(pVldList.rgVLDInfo[(int)dwVLD].lAnotherPairShare2Index)] != null )
						{
							if ( pVldList.rgVLDInfo[(int)(pVldList.rgVLDInfo[(int)dwVLD].lAnotherPairShare2Index)].strVLD.ToLower() != wszVLD1.ToLower() )
							{
								string sMsg = "LUN [" + pVldList.rgVLDInfo[(int)dwVLD].strVLD
									+ "] is one of two LUNs[" + pVldList.rgVLDInfo[(int)dwVLD].strVLD + "," + pVldList.rgVLDInfo[(int)(pVldList.rgVLDInfo[(int)dwVLD].lAnotherPairShare2Index)].strVLD
									+ "] shared by multiple databases. You cannot select this LUN for storing the remaining files of this database \"" 
									+ pDb.wszDbName + "\".";
								throw new Exception(sMsg);
							}
						}
						else
						{
							throw new Exception("A mismatched index is detected.");				
						}
					}
					// Check 2nd VLD: if exist, 2nd VLD must be VLD2
					if ( nDbDisk2 != -1 )
					{
						// A target equal to the database's second disk passes at once and skips
						// the pair check below.
						if ( pVldList.rgVLDInfo[(int)dwVLD].strVLD.ToLower() == wszVLD2.ToLower() )
						{
							return true;
						}
					}
				}


				if (bMarkDbFileExists == true)
				{		
					// The target is the database's only disk so far and belongs to a pair, so
					// keeping all the files on that one half is refused. The message names the
					// partner when its entry exists.
					if ((wszVLD2 == null) 
						&& (pVldList.rgVLDInfo[(int)dwVLD].strVLD.ToLower() == wszVLD1.ToLower())
						&& (pVldList.rgVLDInfo[(int)dwVLD].bCanShareTwo == true) )// Also check if it is sharetwoed.
					{
						string sMsg;
		
						if (pVldList.rgVLDInfo[(int)(pVldList.rgVLDInfo[(int)dwVLD].lAnotherPairShare2Index)] != null )
						{
							sMsg = "LUN \"" + pVldList.rgVLDInfo[(int)dwVLD].strVLD
								+ "\" is one of two LUNs[" + pVldList.rgVLDInfo[(int)dwVLD].strVLD + "," 
								+ pVldList.rgVLDInfo[(int)(pVldList.rgVLDInfo[(int)dwVLD].lAnotherPairShare2Index)].strVLD
								+ "] sharing by multiple databases. You cannot select all files in this database \"" + pDb.wszDbName + "\" to restore to this LUN.";
						}
						else
						{
							sMsg = "LUN \"" + pVldList.rgVLDInfo[(int)dwVLD].strVLD
								+ "\" is one of two LUNs shared by multiple databases. You cannot select all of the files in this database. \"" 
								+ pDb.wszDbName + "\" to restore to this LUN.";
						}
						throw new Exception(sMsg);		
					}

					return true;
				}
				else
				{
					// check VLDs: if one VLD already use two slot, 
					for( ulong i = 0; i < pVldList.cwVLDs; i++ )
					{
						// Only the first entry whose name equals wszVLD1, ignoring case, is
						// checked; the loop stops there.
						if ( pVldList.rgVLDInfo[(int)i].strVLD.ToLower() == wszVLD1.ToLower() )
						{
							if (pVldList.rgVLDInfo[(int)i].bCanShareTwo 
								&& pVldList.rgVLDInfo[(int)i].lAnotherPairShare2Index != -1
								&& pVldList.rgVLDInfo[(int)i].lAnotherPairShare2Index != (int)dwVLD )
							{
								// SnapDrive allow LUN share by 3 LUNs, however the remaining file must be in the same LUN, otherwise, this situation should be forbidden here.
								string sMsg2	= "unknown";
                                if (pVldList.rgVLDInfo[(int)(pVldList.rgVLDInfo[(int)i].lAnotherPairShare2Index)] != null)
                                {
                                    sMsg2 = pVldList.rgVLDInfo[(int)(pVldList.rgVLDInfo[(int)i].lAnotherPairShare2Index)].strVLD;
                                }
								string sMsg = "The \"" + pDb.wszDbName + "\" database could not be restored to LUNs [" + wszVLD1 + "] and [" + 
									pVldList.rgVLDInfo[(int)dwVLD].strVLD + "], because LUNs [" + wszVLD1 + "] and [" + 
									sMsg2 + "] are currently shared by databases in a multiple LUN configuration.specify a different database path. Choose from either of the following actions:\n\n1. Restore the database to the LUNs [" + wszVLD1 + "] and [" + 
									sMsg2 + "].\n2. Restore the database to different LUNs altogether.";
								throw new Exception(sMsg);	
							}
							break;
						}
					}
				}
			}
			return true;
		}

        /// <summary>
        /// Copies the path, disk name and disk id of every data and log file in pDb into the same
        /// slots of pRstPath. pRstPath needs at least pDb's filegroup and file counts, as
        /// InitializeNewRestorePathList gives it for the same source database.
        /// </summary>
        static public void SetNewRestorePath( ref SmSqlDatabase pDb, ref SmSqlNewRestorePath pRstPath )
        {
            for ( int k = 0; k < pDb.cFGs; k++ )
            {
                for( int l = 0; l < pDb.pFileGroup[k].cDbFiles; l++)
                {
                    pRstPath.pFileGroup[k].pDbFile[l].wszFilePath = pDb.pFileGroup[k].pDbFile[l].wszFilePath;
                    pRstPath.pFileGroup[k].pDbFile[l].wszDBDisk = pDb.pFileGroup[k].pDbFile[l].wszDBDisk;
                    pRstPath.pFileGroup[k].pDbFile[l].nDisk = pDb.pFileGroup[k].pDbFile[l].nDisk;
                }
            }

            for( int m = 0; m < pDb.cLogFiles; m++)
            {
                pRstPath.pLogFile[m].wszFilePath = pDb.pLogFile[m].wszFilePath;
                pRstPath.pLogFile[m].wszDBDisk = pDb.pLogFile[m].wszDBDisk;
                pRstPath.pLogFile[m].nDisk = pDb.pLogFile[m].nDisk;
            }
        }

		/// <summary>
		/// Appends one copy of each database in pDbsFrom to pSelectedDbs, in source order, without
		/// clearing the list. pDb is reset to null before each CopyDBStructure call, and the list
		/// gets whatever object that call leaves in pDb.
		/// </summary>
		static public void InitializeNewDBList( 
			ref SmSqlDatabases pDbsFrom,  ref List<SmSqlDatabase> pSelectedDbs )
		{
			SmSqlDatabase pDb;
			for ( int i = 0; i < pDbsFrom.cDBs; i++ )
			{
				pDb = null;
				SMSQLConfigHelper.CopyDBStructure( ref pDbsFrom.pDb[i], ref pDb );
				pSelectedDbs.Add( pDb );
			}
		}

        /// <summary>
        /// Appends one SmSqlNewRestorePath per database in pDbsFrom, in source order, with the same
        /// filegroup, data-file and log-file counts. Only the logical file names are filled in;
        /// paths and disks are written later by SetDBNewFilePath or SetNewRestorePath. Both
        /// initializers follow pDbsFrom's order, so when both lists start empty, index i in each
        /// refers to the same database.
        /// </summary>
        static public void InitializeNewRestorePathList(
            ref SmSqlDatabases pDbsFrom, ref List<SmSqlNewRestorePath> pRstPaths )
        {
            for ( int i = 0; i < pDbsFrom.cDBs; i++ )
            {
                SmSqlDatabase db = pDbsFrom.pDb[i];
                SmSqlNewRestorePath rstPath = new SmSqlNewRestorePath();
                rstPath.cFGs = db.cFGs;
                rstPath.cLogFiles = db.cLogFiles;
                rstPath.pFileGroup = new SmSqlFileGroup[(int)db.cFGs];
                for ( int j = 0; j < db.cFGs; j++ )
                {
                    rstPath.pFileGroup[j] = new SmSqlFileGroup();
                    SmSqlFileGroup fg = rstPath.pFileGroup[j];
                    fg.pDbFile = new SmSqlDbLogFile[(int)db.pFileGroup[j].cDbFiles];
                    for ( int k = 0; k < db.pFileGroup[j].cDbFiles; k++ )
                    {
                        SmSqlDbLogFile dbFile = fg.pDbFile[k] = new SmSqlDbLogFile();
                        dbFile.wszFileName = db.pFileGroup[j].pDbFile[k].wszFileName;
                    }
                }

                rstPath.pLogFile = new SmSqlDbLogFile[(int)db.cLogFiles];
                for ( int k = 0; k < db.cLogFiles; k++ )
                {
                    SmSqlDbLogFile dbFile = rstPath.pLogFile[k] = new SmSqlDbLogFile();
                    dbFile.wszFileName = db.pLogFile[k].wszFileName;
                }

                pRstPaths.Add( rstPath );
            }
        }

		/// <summary>
		/// Fetches the instance, LUN and multi-database-per-disk configuration through the agent's
		/// provider in one call. Any failure is rethrown as a plain Exception whose text names the
		/// kind of failure. It carries only the original message, not the original exception.
		/// Returns true on success.
		/// </summary>
		static public bool LoadSmSqlConfig( ref SMSQLPSAgent agent,
			out SmSqlInstances pDBs,
			out SmLunList		 pVldList,
			out SmSqlSnapInfosMultiDbPerDisk	pMDBInfo)
		{
			pDBs	= null;
			pVldList = null;
			pMDBInfo = null;
 
			// The catch clauses go from most to least specific. FaultException<SmException>
			// derives from FaultException, and System.Exception takes the rest. C# rejects a
			// clause placed after one that already catches its type.
			try
			{
				agent.m_PSPrvdr.config.GetSmSqlConfig( out pDBs, out pVldList, out pMDBInfo ); 
			}
			catch (System.ServiceModel.ProtocolException e)
			{
				throw new Exception( "Failed to get SnapManager for SQL Server configuration information (Protocal Error). Message: " + e.Message);
			}
			catch (System.ServiceModel.FaultException<SmException> e)
			{
				throw new Exception( "Failed to get SnapManager for SQL Server configuration information. Message: " + e.Message);
			}
			catch (System.ServiceModel.FaultException e)
			{
				throw new Exception( "Failed to get SnapManager for SQL Server configuration information (WCF Fault). Message: " + e.Message);
			}		
			catch (System.Exception e)
			{
				throw new Exception( "Failed to get SnapManager for SQL Server configuration information (.NET exception). Message: " + e.Message );
			}
			return true;
		}

		/// <summary>
		/// Returns a 19-character slice, starting at index 1 when the input is longer than 19
		/// characters and at index 0 otherwise. A 20-character input loses its first character. A
		/// 25-character input loses its first character and its last five. Fewer than 19 characters
		/// make Substring throw ArgumentOutOfRangeException.
		/// </summary>
		static public string GetTimestampTimePart(string strRetentionAndTime)
		{
			int lenghtTimestampNow = strRetentionAndTime.Length ;
			int lengthTimestampString = 19;
			int index = (lenghtTimestampNow > lengthTimestampString ? 1 : 0);

			return strRetentionAndTime.Substring(index, lengthTimestampString);
		}
	}
}
