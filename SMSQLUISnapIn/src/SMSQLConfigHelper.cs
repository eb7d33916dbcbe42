/*
 * Works out where the SnapInfo (SIF) directories of SQL Server databases go during configuration,
 * and renders the results into TreeGridView controls. CopySqlDatabaseStruct clones the instance
 * structure into a working copy with file locations blanked, and
 * CopyExtraOldSqlDbStructToNewStruct fills the path, disk and qtree blanks back from the original
 * at the same indexes. The SmLunList entries, addressed by rgVLDInfo index or by nUniqueDiskID,
 * are shared state changed in place: SetUsedDisk, MarkLUNListShareTwo, MarkLUNListFreeDBs and
 * SetFreeLayout mark each entry as used and as holding one database, a pair of disks, or free
 * layout, and AddVLDToList then lists only the entries that can still take a SIF.
 * GetNewSIFsMultiDbDisk builds the per-disk SIF list, which BuildDbSIFList and
 * BuildSIFsMultiDbDisk look up by disk id. Tree rows carry an ItemData tag with SetSqlIndex
 * positions, or for LUN rows the raw list index, so that a selected row maps back to these arrays.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ServiceModel;
using GaldaLor.SnapManager.SMSQLServices;
using SMUIBaseLib;
using SMHelper;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    public static class SMSQLConfigHelper
    {
        /// <summary>
        /// Win32 GetVolumePathName writes into lpszVolumePathName the mount point root of the
        /// volume that holds lpszFileName, using at most cchBufferLength characters, and returns
        /// false on failure. The output StringBuilder therefore needs at least that capacity before
        /// the call.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        extern public static bool GetVolumePathName(
                [In] StringBuilder /*LPCTSTR*/      lpszFileName,
                [Out] StringBuilder /*LPTSTR*/      lpszVolumePathName,
                [In] uint /*DWORD*/      cchBufferLength);

        /// <summary>
        /// Fills tree with a root row per SQL instance and a child row per database whose SnapInfo
        /// state fits the mode. When bBadBox is true it lists only databases whose SIF is invalid;
        /// when false, only those whose SIF is valid. pSvrs is the current configuration and
        /// pNewSvr the working copy at the same indexes, while pMDbs and pNewMDbs are the old and
        /// new shared-disk SIF lists. Each row has three cells (database, current SIF, new SIF) and
        /// an ItemData whose SetSqlIndex(i, j) points at pSvrs.pDbs[i].pDb[j]. As a side effect,
        /// pNewSvr.pDbs[i].pDb[j].wszSIFPath may be set to null.
        /// </summary>
        public static void BuildDbSIFList( ref SmSqlInstances pSvrs,
                                    ref SmSqlInstances pNewSvr,
                                    ref SmLunList pVldList,
                                    bool bBadBox,
                                    ref TreeGridView tree,
                                    ref SmSqlSnapInfosMultiDbPerDisk pMDbs,
                                    ref SmSqlSnapInfosMultiDbPerDisk pNewMDbs,
                                    List<string> lstSelectedHosts)
        {
            // -1 means the database was not matched to an entry of pNewMDbs. The value is reset
            // for every database, and the later branches test it.
            int iVDiskID = -1;
            string strSIF = String.Empty;
            bool bBadSif = false;
       
            for (int i = 0; i < pSvrs.cInstances; i++)
            {
                // root is created lazily by AddRootNode, so an instance with no qualifying
                // database gets no row at all.
                TreeGridNode root = null;
                bool bHostSelected = true;
                // With a host filter, an instance is kept only when its owning host, found from
                // the rgHosts ranges, equals one of lstSelectedHosts ignoring case. bHostSelected
                // is cleared on a match, so a value that is still true means no match and the
                // instance is skipped. A null list keeps every instance.
                if (lstSelectedHosts != null)
                {
                    string strHostName;
                    foreach (string strHost in lstSelectedHosts)
                    {
                        strHostName = string.Empty;
                        // An instance index that falls in no host range makes
                        // GetHostNameBySmSqlInstances return false, so it never matches and the
                        // instance is skipped.
                        if (GetHostNameBySmSqlInstances(ref pSvrs, ref strHostName, i) && string.Equals(strHost, strHostName, StringComparison.OrdinalIgnoreCase ))
                        {
                            bHostSelected = false;
                            break;
                        }
                    }
                    if (bHostSelected)
                    {
                        continue;
                    }
                }
                {
                    // This default is used only by the last branch. The working copy's value wins
                    // when it is set, then the current value, and otherwise it stays null.
                    string wszSvrDfltSIF = null;
                    if (pSvrs.pDbs[i].wszDefaultSIF != null)
                    {
                        wszSvrDfltSIF = pSvrs.pDbs[i].wszDefaultSIF; 
                    }
                    if (pNewSvr.pDbs[i].wszDefaultSIF != null)
                    {
                        wszSvrDfltSIF = pNewSvr.pDbs[i].wszDefaultSIF;
                    }
                    for( int j = 0; j < pSvrs.pDbs[i].cDBs; j++ )
                    {
                        iVDiskID = -1;
                        // Databases that the working copy flags as bad or as on a snapshot LUN
                        // never get a shared-disk row here.
                        if (!pNewSvr.pDbs[i].pDb[j].bBad_DBs && !pNewSvr.pDbs[i].pDb[j].bSnapshotLUN)
                        {
                            strSIF = string.Empty;
                            bBadSif = false;

                            // When all files are on one disk, the disk id comes from the first
                            // filegroup that has files. Its first file's path is resolved to the
                            // longest matching LUN name and then to that LUN's nUniqueDiskID. If
                            // that file has no path, the database's first volume nVolDisk is used
                            // instead. Both branches break, so later filegroups are never
                            // examined.
                            if (pNewSvr.pDbs[i].pDb[j].bSameDisk_AllFiles)
                            {
                                int nDisk1 = -1;
                                for (long k = 0; k < pSvrs.pDbs[i].pDb[j].cFGs; k++)
                                {
                                    if (pNewSvr.pDbs[i].pDb[j].pFileGroup[k].cDbFiles > 0)
                                    {
                                        if (pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile != null &&
                                            pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[0].wszFilePath != null)
                                        {
                                            string wszDrive = string.Empty;
                                            SMSQLConfigHelper.GetDiskNameFromFilePath(ref pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[0].wszFilePath, ref pVldList, ref wszDrive);
                                            nDisk1 = SMSQLConfigHelper.VolumePathGetDriveNumber_UniqueID(ref wszDrive, ref pVldList, false);
                                            break;
                                        }
                                        else if (pNewSvr.pDbs[i].pDb[j].pVolume != null &&
                                            pNewSvr.pDbs[i].pDb[j].cVolume > 0)
                                        {
                                            nDisk1 = pNewSvr.pDbs[i].pDb[j].pVolume[0].nVolDisk;
                                        }
                                        break;
                                    }
                                }
                                // nDisk2 == -1
                                GetVDISKInstanceID(ref pNewMDbs, nDisk1, -1, out iVDiskID, out strSIF, out bBadSif);
                            }
                            // Two-disk databases look up the pair in nDbDisk1 and nDbDisk2, which
                            // must equal an entry's nDisk and nDisk2 in that order. If both layout
                            // flags are set, this lookup overwrites the result of the one above.
                            if (pNewSvr.pDbs[i].pDb[j].bTwoDisks_AllFiles)
                            {
                                // pDb[j].nDbDisk1, pDb[j].nDbDisk2
                                GetVDISKInstanceID(ref pNewMDbs, pNewSvr.pDbs[i].pDb[j].nDbDisk1, pNewSvr.pDbs[i].pDb[j].nDbDisk2, out iVDiskID, out strSIF, out bBadSif);
                            }

                            // A match means the database's SIF follows its shared disk. The row
                            // appears only when the entry's bBadSIF agrees with the mode;
                            // otherwise continue skips every remaining branch for this database.
                            if (iVDiskID != -1)
                            {
                                if (bBadBox)
                                {
                                    if (!bBadSif)
                                    {
                                        continue;
                                    }
                                }
                                else
                                {
                                    if (bBadSif)
                                    {
                                        continue;
                                    }
                                }
                                // The instance row is created only once the first qualifying
                                // database is known, and it is reused for the rest of that
                                // instance.
                                if (root == null)
                                {
                                    root = AddRootNode(ref tree, pSvrs.pDbs[i].wszServer, i);
                                }
                                string strSifPath = string.Empty;
                                // The current-path cell prefers the pMDbs entry at the same index
                                // when the index is in range and has a path. Otherwise it uses the
                                // database's own SIF path, and if both are null it stays empty.
                                // The new-path cell is the pNewMDbs entry's path.
                                if (iVDiskID < pMDbs.cShareDisks && pMDbs.pMDbSet[iVDiskID].wszSIFPath != null)
                                {
                                    strSifPath = pMDbs.pMDbSet[iVDiskID].wszSIFPath;
                                }
                                else if(pSvrs.pDbs[i].pDb[j].wszSIFPath != null)
                                {
                                    strSifPath = pSvrs.pDbs[i].pDb[j].wszSIFPath; 
                                }

                                // objs supplies the visible cells and ItemData mirrors the same
                                // texts. The node's Index and a Type of "db" are stored so that
                                // DeleteSelectedItemList and other callers can recognise and
                                // locate the row.
                                ItemData db = new ItemData();
                                object[] objs = new object[3]; 
                                objs[0] = pSvrs.pDbs[i].pDb[j].wszDbName;
                                db.SetItemText(pSvrs.pDbs[i].pDb[j].wszDbName);
                                db.AddSubItemText(strSifPath);
                                objs[1] = strSifPath;
                                db.AddSubItemText(strSIF);
                                // Only the instance and database positions are recorded; the other
                                // four indexes are -1.
                                db.SetSqlIndex(i, j, -1, -1, -1, -1);
                                objs[2] = strSIF;
                                // m_nVDiskID keeps the pNewMDbs index, so the row can be traced
                                // back to its shared-disk entry.
                                db.m_nVDiskID = iVDiskID;
                                TreeGridNode node = root.Nodes.Add( objs);
                                db.Index = node.Index;
                                db.Type = "db";
                                node.Tag = db;
                                node.ImageIndex = 35;
                            }
                        }
                        // A per-database SIF in the working copy is considered only when the
                        // database matched no shared disk. A matched database leaves here through
                        // continue, so it never reaches the current-path branch.
                        if( pNewSvr.pDbs[i].pDb[j].wszSIFPath != null ) 
                        {
                            // add invalidate database
                            if (iVDiskID != -1)
                            {
                                // be already good instance id 
                                continue;
                            }
                            string wszDrive = string.Empty;
                            // The drive is the longest LUN name that prefixes the path, and it
                            // stays empty when none does.
                            SMSQLConfigHelper.GetDiskNameFromFilePath(ref pNewSvr.pDbs[i].pDb[j].wszSIFPath, ref pVldList, ref wszDrive);
                            EnumLunType enLunType = EnumLunType.VDISK;
                            // The disk is unusable when it is unknown, is a bGaldaLorDisk entry
                            // that is used or a VLD (SMB entries excepted), or is not a
                            // bGaldaLorDisk entry at all; the last case is what IsLocalDisk
                            // catches.
                            bool bIsDiskUsed = SMSQLConfigHelper.IsDiskUsed(ref wszDrive, ref pVldList, ref enLunType);
                            
                            // local disk
                            if (!bIsDiskUsed)
                            {
                                bIsDiskUsed = SMSQLConfigHelper.IsLocalDisk(ref wszDrive, ref pVldList);
                            }

                            if (bIsDiskUsed)
                            {
                                // The rejected path is dropped from the working copy, and control
                                // falls through so that the branch below judges the current path
                                // instead.
                                pNewSvr.pDbs[i].pDb[j].wszSIFPath = null;
                            }
                            else
                            {
                                // A usable new path is a valid state. Bad mode skips the database;
                                // good mode shows the current path (or "" when there is none)
                                // beside the new path, then continue ends this database.
                                if (bBadBox)
                                {
                                    continue;
                                }
                                if (root == null)
                                {
                                    root = AddRootNode(ref tree, pSvrs.pDbs[i].wszServer, i);
                                }
                                ItemData db = new ItemData();
                                object[] objs = new object[3];
                                objs[0] = pSvrs.pDbs[i].pDb[j].wszDbName;
                                db.SetItemText(pSvrs.pDbs[i].pDb[j].wszDbName);
                                if (pSvrs.pDbs[i].pDb[j].wszSIFPath != null)
                                {
                                    db.AddSubItemText(pSvrs.pDbs[i].pDb[j].wszSIFPath);
                                    objs[1] = pSvrs.pDbs[i].pDb[j].wszSIFPath;
                                }
                                else
                                {
                                    db.AddSubItemText("");
                                    objs[1] = "";
                                }
                                db.AddSubItemText(pNewSvr.pDbs[i].pDb[j].wszSIFPath);
                                db.SetSqlIndex(i, j, -1, -1, -1, -1);
                                objs[2] = pNewSvr.pDbs[i].pDb[j].wszSIFPath;

                                TreeGridNode node = root.Nodes.Add( objs);
                                db.Index = node.Index;
                                db.Type = "db";
                                node.Tag = db;
                                node.ImageIndex = 35;
                                continue;
                            }
                        }
                        // Otherwise the current per-database SIF is judged by the same disk test.
                        // This applies only to databases that are not bad, not on a multi-database
                        // disk (nMultiDBsDiskID is -1) and not on a snapshot LUN.
                        if (pSvrs.pDbs[i].pDb[j].wszSIFPath != null )
                        {
                            if (pNewSvr.pDbs[i].pDb[j].bBad_DBs == false &&
                                pNewSvr.pDbs[i].pDb[j].nMultiDBsDiskID == -1 && 
                                pNewSvr.pDbs[i].pDb[j].bSnapshotLUN == false )
                            {
                                string strDrive = string.Empty;
                                SMSQLConfigHelper.GetDiskNameFromFilePath(ref pSvrs.pDbs[i].pDb[j].wszSIFPath, ref pVldList, ref strDrive);

                                EnumLunType enLunType = EnumLunType.VDISK;

                                bool bIsDiskUsed = SMSQLConfigHelper.IsDiskUsed(ref strDrive, ref pVldList, ref enLunType);

                                // local disk
                                if (!bIsDiskUsed)
                                {
                                    bIsDiskUsed = SMSQLConfigHelper.IsLocalDisk(ref strDrive, ref pVldList);
                                }

                                // An unusable disk produces an "Invalid" row, but only in bad
                                // mode. A usable disk produces a row with the current path in both
                                // path cells, but only in good mode.
                                if (bIsDiskUsed)
                                {
                                    if (bBadBox)
                                    {
                                        if (root == null)
                                        {
                                            root = AddRootNode(ref tree, pSvrs.pDbs[i].wszServer, i);
                                        }
                                        ItemData db = new ItemData();
                                        object[] objs = new object[3];
                                        objs[0] = pSvrs.pDbs[i].pDb[j].wszDbName;
                                        db.SetItemText(pSvrs.pDbs[i].pDb[j].wszDbName);
                                        db.AddSubItemText(pSvrs.pDbs[i].pDb[j].wszSIFPath);
                                        objs[1] = pSvrs.pDbs[i].pDb[j].wszSIFPath;
                                        db.AddSubItemText("Invalid");
                                        db.SetSqlIndex(i, j, -1, -1, -1, -1);
                                        db.Type = "db";
                                        objs[2] = "Invalid";

                                        TreeGridNode node = root.Nodes.Add( objs);
                                        db.Index = node.Index;
                                        node.Tag = db;
                                        node.ImageIndex = 35;
                                    }
                                }
                                else
                                {
                                    if (!bBadBox)
                                    {
                                        if (root == null)
                                        {
                                            root = AddRootNode(ref tree, pSvrs.pDbs[i].wszServer, i);
                                        }
                                        ItemData db = new ItemData();
                                        object[] objs = new object[3];
                                        objs[0] = pSvrs.pDbs[i].pDb[j].wszDbName;
                                        db.SetItemText(pSvrs.pDbs[i].pDb[j].wszDbName);
                                        db.AddSubItemText(pSvrs.pDbs[i].pDb[j].wszSIFPath);
                                        objs[1] = pSvrs.pDbs[i].pDb[j].wszSIFPath;
                                        db.AddSubItemText(pSvrs.pDbs[i].pDb[j].wszSIFPath);
                                        db.SetSqlIndex(i, j, -1, -1, -1, -1);
                                        objs[2] = pSvrs.pDbs[i].pDb[j].wszSIFPath;
                                        db.Type = "db";

                                        TreeGridNode node = root.Nodes.Add( objs);
                                        db.Index = node.Index;
                                        node.Tag = db;
                                        node.ImageIndex = 35;
                                    }
                                }
                            }
                        }
                        else if (!bBadBox)
                        {
                            if (pNewSvr.pDbs[i].pDb[j].bBad_DBs == false &&
                                pNewSvr.pDbs[i].pDb[j].nMultiDBsDiskID == -1 &&
                                pNewSvr.pDbs[i].pDb[j].bSnapshotLUN == false)
                            {
                                if (root == null)
                                {
                                    root = AddRootNode(ref tree, pSvrs.pDbs[i].wszServer, i);
                                }
                                ItemData db = new ItemData();
                                object[] objs = new object[3];
                                objs[0] = pSvrs.pDbs[i].pDb[j].wszDbName;
                                db.SetItemText(pSvrs.pDbs[i].pDb[j].wszDbName);
                                db.AddSubItemText(wszSvrDfltSIF);
                                objs[1] = wszSvrDfltSIF;
                                db.AddSubItemText(wszSvrDfltSIF);
                                db.SetSqlIndex(i, j, -1, -1, -1, -1);
                                objs[2] = wszSvrDfltSIF;
                                db.Type = "db";

                                TreeGridNode node = root.Nodes.Add( objs);
                                db.Index = node.Index;
                                node.Tag = db;
                                node.ImageIndex = 35;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds a one-cell top-level row for an instance; its ItemData records only the instance
        /// index. The node is returned so that callers can add database rows under it.
        /// </summary>
        public static TreeGridNode AddRootNode(ref TreeGridView tree, string strServer, int iServerIndex)
        {
            TreeGridNode root = null;
            ItemData server = new ItemData();
            server.SetItemText(strServer);
            server.SetSqlIndex(iServerIndex, -1, -1, -1, -1, -1);
            object[] objs = new object[1]; 
            objs[0] = strServer;

            root = tree.Nodes.Add( objs);
            server.Index = root.Index;
            root.Tag = server;
            root.ImageIndex = 35;
            return root;
        }

        /// <summary>
        /// Searches pNewMDbs linearly for the first entry on nDisk1 whose pairing agrees with
        /// nDisk2. A paired entry needs nDisk2 to equal its second disk, and an unpaired entry
        /// needs nDisk2 to be -1. For example, entries {3,-1} and {3,5} with arguments (3,5) skip
        /// index 0 and return index 1. With no match the outputs stay -1, an empty string and
        /// false.
        /// </summary>
        public static void GetVDISKInstanceID(ref SmSqlSnapInfosMultiDbPerDisk pNewMDbs, 
                                              int nDisk1, 
                                              int nDisk2,
                                              out int iVDiskID, 
                                              out string strSIF,
                                              out bool bBadSIF)
        {
            strSIF = string.Empty;
            iVDiskID = -1;
            bBadSIF = false;
            for (int m = 0; m < pNewMDbs.cShareDisks; m++)
            {
                if (pNewMDbs.pMDbSet[m].nDisk == nDisk1)
                {
                    if (pNewMDbs.pMDbSet[m].nDisk2 != -1)
                    {
                        if (pNewMDbs.pMDbSet[m].nDisk2 == nDisk2)
                        {
                            iVDiskID = m;
                            strSIF = pNewMDbs.pMDbSet[m].wszSIFPath;
                            bBadSIF = pNewMDbs.pMDbSet[m].bBadSIF;
                            break;
                        }
                    }
                    else if (nDisk2 == -1)
                    {
                        iVDiskID = m; 
                        strSIF = pNewMDbs.pMDbSet[m].wszSIFPath;
                        bBadSIF = pNewMDbs.pMDbSet[m].bBadSIF;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds one top-level row for a shared disk, with cells for the name, old path and new
        /// path, tagged with the shared-disk index nMDbIndex. It then lists under that row every
        /// database whose files sit on nDisk, or on the pair nDisk and nDisk2.
        /// </summary>
        public static void InsertMDbSIFPathToList(  int nDisk,
                                                    int nDisk2,
                                                    int nMDbIndex,
                                                    ref string strVLD,
                                                    ref string wszOldPath,
                                                    ref string wszNewPath,
                                                    ref SmSqlInstances pSvrs,
                                                    ref TreeGridView treeResult,
                                                    ref SmLunList pVldList)
        {
            object[] objs = new object[3];
            objs[0] = strVLD;
            objs[1] = wszOldPath;
            objs[2] = wszNewPath;

            ItemData storage = new ItemData();
            storage.SetItemText(strVLD);
            storage.SetSqlIndex(nMDbIndex, -1, -1, -1, -1, -1);
            storage.AddSubItemText(wszOldPath);
            storage.AddSubItemText(wszNewPath);

            TreeGridNode node = treeResult.Nodes.Add( objs);
            storage.Index = node.Index;
            node.Tag = storage;
            node.ImageIndex = 35;


            // Children are added after the row exists because PutDbNameToShareDiskList attaches
            // them to node.
            PutDbNameToShareDiskList(nDisk, nDisk2, ref node, ref pSvrs, ref pVldList);
        }

        public static void GetVDISKStringFromRegistry(ref string pwszVdiskString, ref string pwszMountPoint1, ref string pwszMountPoint2)
        {
            return;
        }


        /// <summary>
        /// Checks the LUN behind the first selected row, whose Tag is read as an index into
        /// rgVLDInfo, as AddVLDToList stores it on LUN rows. At least one row must be selected. It
        /// warns and returns false when the disk lacks NTFS, is a VLD, or is a bGaldaLorDisk entry
        /// with bit 21 of dwWeldeFenLicense clear; otherwise it returns true.
        /// </summary>
        public static bool ValidateSelectedDisk(ref TreeGridView treeStorage, ref SmLunList m_pVldList, ref SMSQLAgent m_Agent)
        {
            int nCount = Convert.ToInt32(treeStorage.SelectedRows[0].Tag);

            // The NTFS check runs first, so a non-NTFS VLD gets only the NTFS warning.
            if (!m_pVldList.rgVLDInfo[nCount].bHasNTFS)
            {
                MessageBox.Show("Warning: Unable to set SnapInfo directory to the destination drive due to one of the following reasons.\n"
                    + "The destination drive is\n"
                    + " - unformatted with the NTFS file system\n"
                    + " - a member of a different cluster group\n"
                    + " - a local disk drive\n"
                    + " - a quorum disk resource - not a cluster disk resource\n", SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (m_pVldList.rgVLDInfo[nCount].eVDType == EnumLunType.VLD)
            {
                MessageBox.Show("Unable to set the SnapInfo directory to a VLD drive. This version of SnapManager does not support VLD.",
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Bit 21 of dwWeldeFenLicense is the same bit that AddVLDToList labels "NL/SMSQL", so a
            // cleared bit rejects the disk here.
            if( m_pVldList.rgVLDInfo[nCount].bGaldaLorDisk &&
                ((m_pVldList.rgVLDInfo[nCount].dwWeldeFenLicense & (1 << 21)) == 0) ) 
            {
                // A server name that does not start with a letter, such as an IP address, is
                // replaced in the message by the storage system name when GetFilerNameByIPAddr
                // succeeds. If that lookup fails, the message below uses the raw value. Both paths
                // return false.
                if (m_pVldList.rgVLDInfo[nCount].strServer != null && 
                    !char.IsLetter(m_pVldList.rgVLDInfo[nCount].strServer[0]))
                {
                    string wszFilerName = "";
                    if (SMSQLConfigHelper.GetFilerNameByIPAddr(ref m_pVldList.rgVLDInfo[nCount].strServer, ref wszFilerName))
                    {
                        string sSNAPMgrNotEnabled = "Unable to set the default SnapInfo directory to the LUN "
                                        + m_pVldList.rgVLDInfo[nCount].strVLD + ":. Ensure that SnapManager for SQL Server is licensed on the storage system \"" +
                                        wszFilerName + "\", or that the SnapManager per-server license is licensed on \"" + m_Agent.m_strServer + "\".";
                        MessageBox.Show(sSNAPMgrNotEnabled, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
                string sSnapMgrNotEnabled = "Unable to set the default SnapInfo directory to the LUN "
                    + m_pVldList.rgVLDInfo[nCount].strVLD + ":. Ensure that SnapManager for SQL Server is licensed on the storage system \"" +
                    m_pVldList.rgVLDInfo[nCount].strServer + "\", or that the SnapManager per-server license is licensed on \"" + m_Agent.m_strServer + "\".";
                MessageBox.Show(sSnapMgrNotEnabled, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }






        /// <summary>
        /// Adds one top-level row per shared-disk entry of pMDbs whose bBadSIF agrees with the
        /// mode. The cells are the disk label, the SIF path, and "Valid" or "Invalid", and the
        /// databases on that disk are added as children. Each row's ItemData records the pMDbs
        /// index i.
        /// </summary>
        public static void BuildSIFsMultiDbDisk(ref SmSqlSnapInfosMultiDbPerDisk pMDbs, 
                                                ref SmSqlInstances pSvr, 
                                                bool bBadBox,
                                                ref SmLunList pVldList,
                                                ref TreeGridView treeSQL)
        {
            TreeGridNode node;
            string strDisk = null;
            string strWValid;
            for (int i = 0; i < pMDbs.cShareDisks; i++)
            {
                if (bBadBox)
                {
                    if (!pMDbs.pMDbSet[i].bBadSIF)
                    {
                        continue;
                    }
                }
                else
                {
                    if (pMDbs.pMDbSet[i].bBadSIF)
                    {
                        continue;
                    }
                }
                string s1 = String.Empty;
                string s2 = string.Empty;
                // GetDriveByStruct fills s1 and s2 with the drive names found on files located on
                // nDisk or nDisk2. Both start empty so that the first name found goes to s1.
                GetDriveByStruct(ref pSvr, pMDbs.pMDbSet[i].nDisk, pMDbs.pMDbSet[i].nDisk2, ref s1, ref s2);
                if (s1.Length > 1 || s2.Length > 1)
                {
                    strDisk = null;
                    GetVDISKStringFromRegistry(ref strDisk, ref s1, ref s2);
                }
                else
                {
                    // Labels are built from the disk ids. nDisk 3 alone gives "VDISK 3A", and the
                    // pair 3 and 5 gives "VDISK 3A:,5A".
                    if (pMDbs.pMDbSet[i].nDisk2 == -1)
                    {
                        strDisk = "VDISK " + Convert.ToString(pMDbs.pMDbSet[i].nDisk) + "A";
                    }
                    else
                    {
                        strDisk = "VDISK " + pMDbs.pMDbSet[i].nDisk + "A:," + pMDbs.pMDbSet[i].nDisk2 + "A";
                    }
                }

                object[] objs = new object[3]; 
                objs[0] = strDisk;
                objs[1] = pMDbs.pMDbSet[i].wszSIFPath;

                // The status cell follows the mode rather than the entry, because the filter above
                // has already made them agree.
                if (bBadBox)
                {
                    strWValid = "Invalid";
                    objs[2] = strWValid;
                }
                else
                {
                    strWValid = "Valid";
                    objs[2] = strWValid;
                }
 
                node = treeSQL.Nodes.Add( objs);

                ItemData storage = new ItemData();
                storage.SetSqlIndex(i, -1, -1, -1, -1, -1);
                storage.Index = node.Index;
                node.Tag = storage;
                node.ImageIndex = 35;

                if (node == null)
                    return;

                // The entry's disk ids select the databases shown under this row.
                PutDbNameToShareDiskList(pMDbs.pMDbSet[i].nDisk, pMDbs.pMDbSet[i].nDisk2, ref node, ref pSvr, ref pVldList);
            }
        }

        /// <summary>
        /// Adds a two-cell child row (database name, instance server) under pRoot for each database
        /// that is not flagged bad and lives on the given disk layout. Child rows get all -1
        /// indexes, so they do not map back to the instance arrays.
        /// </summary>
        public static void PutDbNameToShareDiskList(int nDisk, int nDisk2, ref TreeGridNode pRoot, ref SmSqlInstances pSvrs, ref SmLunList pVldList)
        {
            for (long i = 0; i < pSvrs.cInstances; i++)
            {
                for (long j = 0; j < pSvrs.pDbs[i].cDBs; j++)
                {
                    if (!pSvrs.pDbs[i].pDb[j].bBad_DBs)
                    {
                        // With nDisk2 of -1, it matches single-disk databases whose disk id equals
                        // nDisk. That id is derived from the first non-empty filegroup, as in
                        // BuildDbSIFList.
                        if (pSvrs.pDbs[i].pDb[j].bSameDisk_AllFiles && nDisk2 == -1)
                        {
                            int nLogID = -1;
                            for (long k = 0; k < pSvrs.pDbs[i].pDb[j].cFGs; k++)
                            {
                                if (pSvrs.pDbs[i].pDb[j].pFileGroup[k].cDbFiles > 0)
                                {
                                    if (pSvrs.pDbs[i].pDb[j].pFileGroup[k].pDbFile != null &&
                                        pSvrs.pDbs[i].pDb[j].pFileGroup[k].pDbFile[0].wszFilePath != null)
                                    {
                                        string wszDrive = string.Empty;
                                        SMSQLConfigHelper.GetDiskNameFromFilePath(ref pSvrs.pDbs[i].pDb[j].pFileGroup[k].pDbFile[0].wszFilePath, ref pVldList, ref wszDrive);
                                        
                                        nLogID = VolumePathGetDriveNumber_UniqueID(ref wszDrive, ref pVldList, false);
                                        break;

                                    }
                                    else if (pSvrs.pDbs[i].pDb[j].pVolume != null &&
                                             pSvrs.pDbs[i].pDb[j].cVolume > 0)
                                    {
                                        nLogID = pSvrs.pDbs[i].pDb[j].pVolume[0].nVolDisk;
                                    }
                                    break;
                                }
                            }

                            // A database whose disk could not be resolved has nLogID -1 and
                            // matches only when nDisk is also -1.
                            if (nDisk == nLogID)
                            {
                                object[] objs = new object[2];
                                objs[0] = pSvrs.pDbs[i].pDb[j].wszDbName;
                                objs[1] = pSvrs.pDbs[i].wszServer;

                                ItemData db = new ItemData();
                                db.SetItemText(pSvrs.pDbs[i].pDb[j].wszDbName);
                                db.AddSubItemText(pSvrs.pDbs[i].wszServer);
                                db.SetSqlIndex(-1, -1, -1, -1, -1, -1);

                                TreeGridNode node = pRoot.Nodes.Add( objs);
                                db.Index = node.Index;
                                node.Tag = db;
                                node.ImageIndex = 35;
                            }
                        }
                        else if (pSvrs.pDbs[i].pDb[j].bTwoDisks_AllFiles && nDisk2 != -1)
                        {
                            // With a pair, it matches two-disk databases whose nDbDisk1 and
                            // nDbDisk2 equal nDisk and nDisk2 in that order, so (3,5) does not
                            // match (5,3).
                            if (pSvrs.pDbs[i].pDb[j].nDbDisk1 == nDisk &&
                                pSvrs.pDbs[i].pDb[j].nDbDisk2 == nDisk2)
                            {

                                object[] objs = new object[2];
                                objs[0] = pSvrs.pDbs[i].pDb[j].wszDbName;
                                objs[1] = pSvrs.pDbs[i].wszServer;

                                ItemData db = new ItemData();
                                db.SetItemText(pSvrs.pDbs[i].pDb[j].wszDbName);
                                db.AddSubItemText(pSvrs.pDbs[i].wszServer);
                                db.SetSqlIndex(-1, -1, -1, -1, -1, -1);

                                TreeGridNode node = pRoot.Nodes.Add( objs);
                                db.Index = node.Index;
                                db.Type = "db";
                                node.Tag = db;
                                node.ImageIndex = 35;
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Scans the data files of every database for files on either disk id. The first such
        /// file's wszDBDisk fills wszDisk1 when that is null or empty, and a later file with a
        /// different name, ignoring case, fills wszDisk2. For example, ids 3 on "E" and 5 on "F"
        /// give "E" and "F". If both ids resolve to one name, wszDisk2 keeps its incoming value.
        /// </summary>
        public static void GetDriveByStruct( ref SmSqlInstances pNewSvr,
                                             int nDbDisk1, 
                                             int nDbDisk2, 
                                             ref string wszDisk1, 
                                             ref string wszDisk2)
        {
            bool bFind = false;
            for (long i = 0; i < pNewSvr.cInstances; i++)
            {
                for (long j = 0; j < pNewSvr.pDbs[i].cDBs; j++)
                {
                    for (long k = 0; k < pNewSvr.pDbs[i].pDb[j].cFGs; k++)
                    {
                        for (long l = 0; l < pNewSvr.pDbs[i].pDb[j].pFileGroup[k].cDbFiles; l++)
                        {
                            if (pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile != null)
                            {
                                if (pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].nDisk == nDbDisk1 ||
                                    pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].nDisk == nDbDisk2)
                                {
                                    if (wszDisk1 == null || wszDisk1 == "")
                                    {
                                        wszDisk1 = pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].wszDBDisk;
                                    }
                                    else if (wszDisk1.ToLower() != pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].wszDBDisk.ToLower())
                                    {
                                        wszDisk2 = pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].wszDBDisk;
                                        bFind = true;
                                        break;
                                    }
                                }
                            }
                        }
                        // Log files are tried only when the data files seen so far have not
                        // yielded a second name.
                        if( !bFind)
                        {
                            for (long m = 0; m < pNewSvr.pDbs[i].pDb[j].cLogFiles; m++)
                            {
                                if (pNewSvr.pDbs[i].pDb[j].pLogFile[m].nDisk == nDbDisk1 
                                    || pNewSvr.pDbs[i].pDb[j].pLogFile[m].nDisk == nDbDisk2)
                                {
                                    if (wszDisk1.ToLower() != pNewSvr.pDbs[i].pDb[j].pLogFile[m].wszDBDisk.ToLower())
                                    {
                                        wszDisk2 = pNewSvr.pDbs[i].pDb[j].pLogFile[m].wszDBDisk;
                                        bFind = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // The scan stops after the database in which a second name was found, so later
                    // databases cannot change the result.
                    if( bFind) 
                    {
                        break;
                    } 
                }
                if( bFind) 
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Writes the distinct disk ids of a database's data files, then of its log files, into
        /// pList, and sets nCount to their number; ids of -1 are ignored. pList is written in place
        /// and must already be long enough for every distinct id. Example: data files on 3, 3 and 5
        /// with a log on 5 give pList [3, 5] and nCount 2.
        /// </summary>
        public static void GetNonDupDatabaseDisksList(ref SmSqlDatabase pDb, ref int nCount, ref int[] pList)
        {
            nCount = 0;

            for (long i = 0; i < pDb.cFGs; i++ )
            {
                for (long j = 0; j < pDb.pFileGroup[i].cDbFiles; j++ )
                {
                    if (pDb.pFileGroup[i].pDbFile != null &&
                        pDb.pFileGroup[i].pDbFile[j].nDisk != -1)
                    {
                        bool bFind = false;
                        for (long k = 0; k < nCount; k++ )
                        {
                            if (pDb.pFileGroup[i].pDbFile[j].nDisk == pList[k] )
                            {
                                bFind = true;
                                break;
                            }
                        }
                        if( bFind == false )
                        {
                            pList[nCount++] = pDb.pFileGroup[i].pDbFile[j].nDisk;
                        }
                    }
                }
            }

            for (long k = 0; k < pDb.cLogFiles; k++ )
            {
                if (pDb.pLogFile[k].nDisk != -1)
                {
                    bool bFind = false;
                    for (long m = 0; m < nCount; m++ )
                    {
                        if (pDb.pLogFile[k].nDisk == pList[m] )
                        {
                            bFind = true;
                            break;
                        }
                    }
                    if( bFind == false )
                    {
                        pList[nCount++] = pDb.pLogFile[k].nDisk;
                    }
                }
            }
        }

        /// <summary>
        /// Appends to strList the distinct disk names of the database's data files, then of its log
        /// files, comparing them case-insensitively. Files with disk id -1, and data files without
        /// a name, are skipped. strList is not cleared first, so names it already holds are not
        /// added again.
        /// </summary>
        public static void GetNonDupDatabaseDisksListString(ref SmSqlDatabase pDb, ref int nCount, ref List<string> strList)
        {
            nCount = 0;
            for (uint i = 0; i < pDb.cFGs; i++)
            {
                for (uint j = 0; j < pDb.pFileGroup[i].cDbFiles; j++)
                {
                    if (pDb.pFileGroup[i].pDbFile != null &&
                        pDb.pFileGroup[i].pDbFile[j].nDisk != -1 &&
                        pDb.pFileGroup[i].pDbFile[j].wszDBDisk != null)
                    {
                        bool bFind = false;
                        for (int k = 0; k < strList.Count; k++)
                        {
                            if (pDb.pFileGroup[i].pDbFile[j].wszDBDisk.ToLower() == strList[k].ToLower())
                            {
                                bFind = true;
                                break;
                            }
                        }
                        if (bFind == false)
                        {
                            strList.Add(pDb.pFileGroup[i].pDbFile[j].wszDBDisk);
                        }
                    }
                }
            }

            for (uint k = 0; k < pDb.cLogFiles; k++)
            {
                if (pDb.pLogFile[k].nDisk != -1)
                {
                    bool bFind = false;
                    for (int m = 0; m < strList.Count; m++)
                    {
                        if (pDb.pLogFile[k].wszDBDisk.ToLower() == strList[m].ToLower())
                        {
                            bFind = true;
                            break;
                        }
                    }
                    if (bFind == false)
                    {
                        strList.Add(pDb.pLogFile[k].wszDBDisk);
                    }
                }
            }
        }

        /// <summary>
        /// Records that one database (nServer, nDB) uses the disks in nDiskList[0..nCount) and
        /// updates the matching LUN entries. Each matched entry gets dwDbFlag, and bUsed when
        /// bGaldaLorDisk is set. SMB entries stop there and the scan goes on; the first matched
        /// non-SMB entry is classified and ends the scan. nLastShareTwoId advances only when a new
        /// pair is formed.
        /// </summary>
        public static void SetUsedDisk(ref int[] nDiskList, int nCount, ref SmLunList pVldList, long dwDbFlag, bool bSysDbUsed, ref int nLastShareTwoId, long nServer, long nDB, ref Dictionary<long, SMSQLItemInfo> mapItemInfo)
        {
            long nIndex1 = -1;
            long nIndex2 = -1;

            for (int j = 0; j < nCount; j++)
            {
                for (ulong i = 0; i < pVldList.cwVLDs; i++)
                {
                    if (pVldList.rgVLDInfo[i].nUniqueDiskID == nDiskList[j])
                    {
                        if (pVldList.rgVLDInfo[i].bGaldaLorDisk)
                        {
                            pVldList.rgVLDInfo[i].bUsed = true;
                        }
                        // Convert.ToUInt32 throws OverflowException when dwDbFlag is negative or
                        // above uint.MaxValue.
                        pVldList.rgVLDInfo[i].dwDbFlag = Convert.ToUInt32( dwDbFlag);
                        if (pVldList.rgVLDInfo[i].bSMBshare == false)
                        {
                            // nCount is the database's number of distinct disks. With one disk,
                            // the entry becomes a single-database disk unless it is already paired
                            // or in free layout; in that case it moves to free layout.
                            if (nCount == 1)
                            {
                                if (pVldList.rgVLDInfo[i].bFreeLayout == false &&
                                    pVldList.rgVLDInfo[i].bCanShareTwo == false )
                                {
                                    pVldList.rgVLDInfo[i].bCanShareDb = true;
                                }
                                else
                                {
                                    SMSQLConfigHelper.SetFreeLayout(ref pVldList, (long)i);
                                }
                            }
                            else if (nCount == 2 )
                            {
                                // Two disks are only remembered here, and j tells which of them
                                // this entry is. The pairing decision is made after both have been
                                // seen.
                                if (j == 0)
                                {
                                    nIndex1 = Convert.ToInt64(i);
                                }
                                else
                                {
                                    nIndex2 = Convert.ToInt64(i);
                                }
                            }
                            else
                            {
                                // Three or more disks force every one of them into free layout.
                                SMSQLConfigHelper.SetFreeLayout(ref pVldList, (long)i);
                            }
                            // mapItemInfo, keyed by LUN index, gathers the servers and databases
                            // that use each non-SMB LUN. The ContainsKey checks keep a repeated
                            // server or database from being added twice.
                            if (!mapItemInfo.ContainsKey((long)i))
                            {
                                SMSQLItemInfo dbInfo = new SMSQLItemInfo();
                                dbInfo.m_listDBs.Add(nDB, nDB);
                                dbInfo.m_listServers.Add(nServer, nServer);
                                mapItemInfo.Add((long)i, dbInfo);
                            }
                            else
                            {
                                SMSQLItemInfo dbInfo = mapItemInfo[(long)i];
                                if (!dbInfo.m_listServers.ContainsKey(nServer))
                                {
                                    dbInfo.m_listServers.Add(nServer, nServer);
                                }
                                if (!dbInfo.m_listDBs.ContainsKey(nDB))
                                {
                                    dbInfo.m_listDBs.Add(nDB, nDB);
                                }
                                mapItemInfo[(long)i] = dbInfo;
                            }

                            // bStreamBased is set only when bSysDbUsed is true; either way, the
                            // scan for this disk id ends at this entry.
                            if (!bSysDbUsed)
                                break;
                            pVldList.rgVLDInfo[i].bStreamBased = true;
                            break;
                        }
                    }
                }
            }

            // Three cases. Two unclassified disks form a new pair and take the next share-two id; for
            // example, with nLastShareTwoId 4 both disks get id 4 and the counter becomes 5. Two
            // disks already paired with each other are left alone. Any other mix sends both disks
            // to free layout.
            if (nIndex1 != -1 && nIndex2 != -1 &&
                !pVldList.rgVLDInfo[nIndex1].bSMBshare && !pVldList.rgVLDInfo[nIndex2].bSMBshare)
            {
                if (!pVldList.rgVLDInfo[nIndex1].bCanShareTwo && !pVldList.rgVLDInfo[nIndex2].bCanShareTwo &&
                    !pVldList.rgVLDInfo[nIndex1].bCanShareDb && !pVldList.rgVLDInfo[nIndex2].bCanShareDb &&
                    !pVldList.rgVLDInfo[nIndex1].bFreeLayout && !pVldList.rgVLDInfo[nIndex2].bFreeLayout)
                {
                    pVldList.rgVLDInfo[nIndex1].bCanShareTwo = true;
                    pVldList.rgVLDInfo[nIndex1].lAnotherPairShare2Index = (int)nIndex2;
                    pVldList.rgVLDInfo[nIndex1].nShareTwoId = nLastShareTwoId;
                    pVldList.rgVLDInfo[nIndex2].bCanShareTwo = true;
                    pVldList.rgVLDInfo[nIndex2].lAnotherPairShare2Index = (int)nIndex1;
                    pVldList.rgVLDInfo[nIndex2].nShareTwoId = nLastShareTwoId++;
                    pVldList.rgVLDInfo[nIndex1].bCanShareDb = false;
                    pVldList.rgVLDInfo[nIndex2].bCanShareDb = false;
                    pVldList.rgVLDInfo[nIndex1].bUsed = true;
                    pVldList.rgVLDInfo[nIndex2].bUsed = true;
                }
                else if (pVldList.rgVLDInfo[nIndex1].bCanShareTwo && pVldList.rgVLDInfo[nIndex2].bCanShareTwo &&
                         (pVldList.rgVLDInfo[nIndex1].lAnotherPairShare2Index == nIndex2) )
                {
                    //double selection is OK
                    return;
                }
                else
                {
                    // Freeing each entry also frees its previous partner, through SetFreeLayout's
                    // recursion.
                    SMSQLConfigHelper.SetFreeLayout(ref pVldList, nIndex1);
                    SMSQLConfigHelper.SetFreeLayout(ref pVldList, nIndex2);

                }
            }
        }

        /// <summary>
        /// Builds strRef from every other entry that shares this entry's nUniqueDiskID, each
        /// written as " &lt;name&gt;;". For example, if entries 0 "E" and 2 "M" share an id, index
        /// 0 gives " &lt;M&gt;;". An entry whose id is unique gives an empty string.
        /// </summary>
        public static void GetOtherReferenceStringToLUN(ulong lIndex, ref SmLunList pVldList, ref string strRef)
        {
            strRef = "";
            for (ulong i = 0; i < pVldList.cwVLDs; i++)
            {
                if (lIndex != i && pVldList.rgVLDInfo[lIndex].nUniqueDiskID == pVldList.rgVLDInfo[i].nUniqueDiskID)
                {
                    strRef += " <";
                    strRef += pVldList.rgVLDInfo[i].strVLD;
                    strRef += ">;";
                }
            }
        }

        /// <summary>
        /// Replaces pNewSvr with a new object that mirrors pSvr's instances, hosts, databases,
        /// filegroups, files, log files and volumes. Strings are shared by reference, but every
        /// array and element object is new, so changing pNewSvr's members leaves pSvr's objects
        /// alone. Fields not assigned here keep a new object's defaults. An exception is reported,
        /// not rethrown, and leaves pNewSvr partly built.
        /// </summary>
        public static void CopySqlDatabaseStruct(ref SmSqlInstances pSvr, ref SmSqlInstances pNewSvr)
        {
            try
            {
                if (pNewSvr != null)
                {
                    pNewSvr = null;
                }

                pNewSvr = new SmSqlInstances();
                if (pNewSvr == null)
                {
                    throw new Exception("Out of memory");
                }
                pNewSvr.cInstances = pSvr.cInstances;
                pNewSvr.pDbs = new SmSqlDatabases[pSvr.cInstances];
                if (pNewSvr.pDbs == null)
                {
                    throw new Exception("Out of memory");
                }
                for (int i = 0; i < pSvr.cInstances; i++)
                {
                    pNewSvr.pDbs[i] = new SmSqlDatabases();
                }

                pNewSvr.bDependiSCSI = pSvr.bDependiSCSI;
                pNewSvr.nMaxDbJob = pSvr.nMaxDbJob;
                pNewSvr.bModifyWorkThread = pSvr.bModifyWorkThread;
                pNewSvr.bDataSetPossible = pSvr.bDataSetPossible;
                pNewSvr.wszHost = pSvr.wszHost;
                pNewSvr.cHosts = pSvr.cHosts;
                // Host records keep their instance and multi-database index ranges, which
                // GetHostNameBySmSqlInstances uses to map an instance index to its host. Source
                // hosts that are null stay null in the copy.
                if (pSvr.cHosts > 0)
                {
                    pNewSvr.rgHosts = new SmSqlSQLHost[pSvr.cHosts];
                    for (int i = 0; i < pSvr.cHosts; i++)
                    {
                        if (pSvr.rgHosts[i] != null)
                        {
                            pNewSvr.rgHosts[i] = new SmSqlSQLHost();
                            if (pSvr.rgHosts[i].wszHost != null)
                            {
                                pNewSvr.rgHosts[i].wszHost = pSvr.rgHosts[i].wszHost;
                            }
                            if (pSvr.rgHosts[i].wszRepositoryShareHost != null)
                            {
                                pNewSvr.rgHosts[i].wszRepositoryShareHost = pSvr.rgHosts[i].wszRepositoryShareHost;
                            }
                            pNewSvr.rgHosts[i].bActive = pSvr.rgHosts[i].bActive;
                            pNewSvr.rgHosts[i].nInstCount = pSvr.rgHosts[i].nInstCount;
                            pNewSvr.rgHosts[i].nInstStartIndex = pSvr.rgHosts[i].nInstStartIndex;
                            pNewSvr.rgHosts[i].nMDbCount = pSvr.rgHosts[i].nMDbCount;
                            pNewSvr.rgHosts[i].nMDbStartIndex = pSvr.rgHosts[i].nMDbStartIndex;
                        }
                    }
                }

                for (ulong i = 0; i < pNewSvr.cInstances; i++)
                {
                    // An instance with no database container or no server name keeps an empty
                    // SmSqlDatabases with default values.
                    if (pSvr.pDbs[i] != null && pSvr.pDbs[i].wszServer != null)
                    {
                        pNewSvr.pDbs[i].wszServer = pSvr.pDbs[i].wszServer;
                        if (pSvr.pDbs[i].wszServiceName != null)
                        {
                            pNewSvr.pDbs[i].wszServiceName = pSvr.pDbs[i].wszServiceName;
                        }
                        if (pSvr.pDbs[i].wszDefaultSIF != null)
                        {
                            pNewSvr.pDbs[i].wszDefaultSIF = pSvr.pDbs[i].wszDefaultSIF;
                        }
                        pNewSvr.pDbs[i].lSvcStatus = pSvr.pDbs[i].lSvcStatus;
                        pNewSvr.pDbs[i].lMaxWorkThread = pSvr.pDbs[i].lMaxWorkThread;
                        pNewSvr.pDbs[i].lCurrentThread = pSvr.pDbs[i].lCurrentThread;
                        pNewSvr.pDbs[i].lMaxVolDbCount = pSvr.pDbs[i].lMaxVolDbCount;
                        pNewSvr.pDbs[i].cDBs = pSvr.pDbs[i].cDBs;
                        pNewSvr.pDbs[i].pDb = new SmSqlDatabase[pSvr.pDbs[i].cDBs];
                        for (int j = 0; j < pNewSvr.pDbs[i].cDBs; j++)
                        {
                            pNewSvr.pDbs[i].pDb[j] = new SmSqlDatabase();
                        }
                        for (ulong j = 0; j < pNewSvr.pDbs[i].cDBs; j++)
                        {
                            if (pSvr.pDbs[i].pDb[j].wszDbName != null)
                            {
                                pNewSvr.pDbs[i].pDb[j].wszDbName = pSvr.pDbs[i].pDb[j].wszDbName;
                            }
                            if (pSvr.pDbs[i].pDb[j].wszSIFPath != null)
                            {
                                pNewSvr.pDbs[i].pDb[j].wszSIFPath = pSvr.pDbs[i].pDb[j].wszSIFPath;
                            }
                            pNewSvr.pDbs[i].pDb[j].bSnapshotLUN = pSvr.pDbs[i].pDb[j].bSnapshotLUN;
                            pNewSvr.pDbs[i].pDb[j].cFGs = pSvr.pDbs[i].pDb[j].cFGs;
                            pNewSvr.pDbs[i].pDb[j].pFileGroup = new SmSqlFileGroup[pSvr.pDbs[i].pDb[j].cFGs];
                            if (pNewSvr.pDbs[i].pDb[j].pFileGroup == null)
                            {
                                throw new Exception("out of memory");
                            }
                            for (int k = 0; k < pSvr.pDbs[i].pDb[j].cFGs; k++)
                            {
                                pNewSvr.pDbs[i].pDb[j].pFileGroup[k] = new SmSqlFileGroup();
                            }

                            for (ulong k = 0; k < pNewSvr.pDbs[i].pDb[j].cFGs; k++)
                            {
                                if (pSvr.pDbs[i].pDb[j].pFileGroup[k].wszGroupName != null)
                                {
                                    pNewSvr.pDbs[i].pDb[j].pFileGroup[k].wszGroupName = pSvr.pDbs[i].pDb[j].pFileGroup[k].wszGroupName;
                                }
                                // A filegroup with no files gets a zero-length file array rather
                                // than null, so loops over pDbFile stay valid.
                                if (pSvr.pDbs[i].pDb[j].pFileGroup[k].cDbFiles > 0)
                                {
                                    pNewSvr.pDbs[i].pDb[j].pFileGroup[k].cDbFiles = pSvr.pDbs[i].pDb[j].pFileGroup[k].cDbFiles;
                                    pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile = new SmSqlDbLogFile[pNewSvr.pDbs[i].pDb[j].pFileGroup[k].cDbFiles];
                                    if (pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile == null)
                                    {
                                        throw new Exception("out of memory");
                                    }
                                    for (int l = 0; l < pNewSvr.pDbs[i].pDb[j].pFileGroup[k].cDbFiles; l++)
                                    {
                                        pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l] = new SmSqlDbLogFile();
                                    }
                                }
                                else
                                {
                                    pNewSvr.pDbs[i].pDb[j].pFileGroup[k].cDbFiles = 0;
                                    pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile = new SmSqlDbLogFile[0];
                                }
                                for (ulong l = 0; l < pNewSvr.pDbs[i].pDb[j].pFileGroup[k].cDbFiles; l++)
                                {
                                    if (pSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile != null)
                                    {
                                        // Location fields are reset: wszFilePath to null, nDisk
                                        // and nQTree to -1, and nVolume to 0 for data files (-1
                                        // for logs below). File names and disk names are kept.
                                        // CopyExtraOldSqlDbStructToNewStruct later fills back only
                                        // the null and -1 values.
                                        pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].wszFilePath = null;
                                        if (pSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile != null && pSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].wszFileName != null)
                                        {
                                            pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].wszFileName = pSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].wszFileName;
                                        }
                                        pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].nDisk = -1;
                                        pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].nVolume = 0;
                                        pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].wszDBDisk = null;
                                        if (pSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile != null && pSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].wszDBDisk != null)
                                        {
                                            pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].wszDBDisk = pSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].wszDBDisk;
                                        }
                                        pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].nQTree = -1;
                                    }
                                }
                            }

                            pNewSvr.pDbs[i].pDb[j].cLogFiles = pSvr.pDbs[i].pDb[j].cLogFiles;
                            pNewSvr.pDbs[i].pDb[j].pLogFile = new SmSqlDbLogFile[pNewSvr.pDbs[i].pDb[j].cLogFiles];
                            if (pNewSvr.pDbs[i].pDb[j].pLogFile == null)
                            {
                                throw new Exception("Out of memory");
                            }
                            for (int k = 0; k < pNewSvr.pDbs[i].pDb[j].cLogFiles; k++)
                            {
                                pNewSvr.pDbs[i].pDb[j].pLogFile[k] = new SmSqlDbLogFile();
                            }
                            for (ulong k = 0; k < pNewSvr.pDbs[i].pDb[j].cLogFiles; k++)
                            {
                                pNewSvr.pDbs[i].pDb[j].pLogFile[k].wszFilePath = null;
                                if (pSvr.pDbs[i].pDb[j].pLogFile[k].wszFileName != null)
                                {
                                    pNewSvr.pDbs[i].pDb[j].pLogFile[k].wszFileName = pSvr.pDbs[i].pDb[j].pLogFile[k].wszFileName;
                                }
                                pNewSvr.pDbs[i].pDb[j].pLogFile[k].nDisk = -1;
                                pNewSvr.pDbs[i].pDb[j].pLogFile[k].nVolume = -1;
                                pNewSvr.pDbs[i].pDb[j].pLogFile[k].wszDBDisk = null;
                                if (pSvr.pDbs[i].pDb[j].pLogFile[k].wszDBDisk != null)
                                {
                                    pNewSvr.pDbs[i].pDb[j].pLogFile[k].wszDBDisk = pSvr.pDbs[i].pDb[j].pLogFile[k].wszDBDisk;
                                }
                                pNewSvr.pDbs[i].pDb[j].pLogFile[k].nQTree = -1;
                            }

                            pNewSvr.pDbs[i].pDb[j].dbStatus = pSvr.pDbs[i].pDb[j].dbStatus;
                            pNewSvr.pDbs[i].pDb[j].dbAccess = pSvr.pDbs[i].pDb[j].dbAccess;
                            pNewSvr.pDbs[i].pDb[j].opStatus = pSvr.pDbs[i].pDb[j].opStatus;
                            pNewSvr.pDbs[i].pDb[j].bSystemDb = pSvr.pDbs[i].pDb[j].bSystemDb;
                            pNewSvr.pDbs[i].pDb[j].lDbID = pSvr.pDbs[i].pDb[j].lDbID;
                            pNewSvr.pDbs[i].pDb[j].cVolume = pSvr.pDbs[i].pDb[j].cVolume;
                            pNewSvr.pDbs[i].pDb[j].pVolume = new SmVolumeInfo[pNewSvr.pDbs[i].pDb[j].cVolume];
                            if (pNewSvr.pDbs[i].pDb[j].pVolume == null)
                            {
                                throw new Exception("Out of memory");
                            }
                            for (int l = 0; l < pNewSvr.pDbs[i].pDb[j].cVolume; l++)
                            {
                                pNewSvr.pDbs[i].pDb[j].pVolume[l] = new SmVolumeInfo();
                            }

                            for (ulong l = 0; l < pNewSvr.pDbs[i].pDb[j].cVolume; l++)
                            {
                                if (pSvr.pDbs[i].pDb[j].pVolume[l].strFiler != null)
                                {
                                    pNewSvr.pDbs[i].pDb[j].pVolume[l].strFiler = pSvr.pDbs[i].pDb[j].pVolume[l].strFiler;
                                }
                                if (pSvr.pDbs[i].pDb[j].pVolume[l].strVolName != null)
                                {
                                    pNewSvr.pDbs[i].pDb[j].pVolume[l].strVolName = pSvr.pDbs[i].pDb[j].pVolume[l].strVolName;
                                }
                                pNewSvr.pDbs[i].pDb[j].pVolume[l].nVolumeID = pSvr.pDbs[i].pDb[j].pVolume[l].nVolumeID;
                                pNewSvr.pDbs[i].pDb[j].pVolume[l].nVolDisk = pSvr.pDbs[i].pDb[j].pVolume[l].nVolDisk;
                                pNewSvr.pDbs[i].pDb[j].pVolume[l].eLunType = pSvr.pDbs[i].pDb[j].pVolume[l].eLunType;
                                pNewSvr.pDbs[i].pDb[j].pVolume[l].eFilerType = pSvr.pDbs[i].pDb[j].pVolume[l].eFilerType;
                                pNewSvr.pDbs[i].pDb[j].pVolume[l].bSnapVaultPrimary = pSvr.pDbs[i].pDb[j].pVolume[l].bSnapVaultPrimary;
                            }
                            // bTempFlag starts false in the copy.
                            // CopyExtraOldSqlDbStructToNewStruct warns only for databases whose
                            // flag has been set by the time it finds a missing path.
                            pNewSvr.pDbs[i].pDb[j].bTempFlag = false;
                            pNewSvr.pDbs[i].pDb[j].bBad_DBs = pSvr.pDbs[i].pDb[j].bBad_DBs;
                            pNewSvr.pDbs[i].pDb[j].bSameDisk_AllFiles = pSvr.pDbs[i].pDb[j].bSameDisk_AllFiles;
                            pNewSvr.pDbs[i].pDb[j].nMultiDBsDiskID = pSvr.pDbs[i].pDb[j].nMultiDBsDiskID;
                            pNewSvr.pDbs[i].pDb[j].bTwoDisks_AllFiles = pSvr.pDbs[i].pDb[j].bTwoDisks_AllFiles;
                            pNewSvr.pDbs[i].pDb[j].bSnapshotLUN = pSvr.pDbs[i].pDb[j].bSnapshotLUN;
                            pNewSvr.pDbs[i].pDb[j].nDbDisk1 = pSvr.pDbs[i].pDb[j].nDbDisk1;
                            pNewSvr.pDbs[i].pDb[j].nDbDisk2 = pSvr.pDbs[i].pDb[j].nDbDisk2;
                            pNewSvr.pDbs[i].pDb[j].bDataSetEnabled = pSvr.pDbs[i].pDb[j].bDataSetEnabled;
                            if (pSvr.pDbs[i].pDb[j].wszDataSet != null)
                            {
                                pNewSvr.pDbs[i].pDb[j].wszDataSet = pSvr.pDbs[i].pDb[j].wszDataSet;
                            }
                            if (pSvr.pDbs[i].pDb[j].wszDataSetPolicy != null)
                            {
                                pNewSvr.pDbs[i].pDb[j].wszDataSetPolicy = pSvr.pDbs[i].pDb[j].wszDataSetPolicy;
                            }

                            pNewSvr.pDbs[i].pDb[j].bInvalidForSnapVault = pSvr.pDbs[i].pDb[j].bInvalidForSnapVault;
                            pNewSvr.pDbs[i].pDb[j].nBackupVersion = pSvr.pDbs[i].pDb[j].nBackupVersion;


                            pNewSvr.pDbs[i].pDb[j].bOnSMB = pSvr.pDbs[i].pDb[j].bOnSMB;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                SMSQLHResult.ReportException(Ex, "Failed to copy database structure.");
            }
        }



        /// <summary>
        /// Builds a new pDbTo from pDbFrom, copying the identity, status and SIF fields and the
        /// filegroups with each file's name, path and disk name. Log files keep only their path and
        /// name, and disk ids keep a new object's defaults. Errors are reported, not rethrown, and
        /// leave pDbTo partly built.
        /// </summary>
        public static void CopyDBStructure(ref SmSqlDatabase pDbFrom, ref SmSqlDatabase pDbTo)
        {
            try
            {
                pDbTo = new SmSqlDatabase();
                pDbTo.opStatus = pDbFrom.opStatus;
                pDbTo.bBad_DBs = pDbFrom.bBad_DBs;
                pDbTo.bInvalidSIFLocation = pDbFrom.bInvalidSIFLocation;
                pDbTo.wszInstance = pDbFrom.wszInstance;
                pDbTo.wszSIFPath = pDbFrom.wszSIFPath;
                pDbTo.bSameDisk_AllFiles = pDbFrom.bSameDisk_AllFiles;
                pDbTo.bSystemDb = pDbFrom.bSystemDb;
                pDbTo.wszDbName = pDbFrom.wszDbName;
                pDbTo.dbAccess = pDbFrom.dbAccess;

                pDbTo.cFGs = pDbFrom.cFGs;
                pDbTo.pFileGroup = new SmSqlFileGroup[pDbFrom.cFGs];
                for (uint i = 0; i < pDbTo.cFGs; i++)
                {
                    pDbTo.pFileGroup[i] = new SmSqlFileGroup();
                    pDbTo.pFileGroup[i].wszGroupName = pDbFrom.pFileGroup[i].wszGroupName;
                    pDbTo.pFileGroup[i].cDbFiles = pDbFrom.pFileGroup[i].cDbFiles;
                    pDbTo.pFileGroup[i].pDbFile = new SmSqlDbLogFile[pDbTo.pFileGroup[i].cDbFiles];
                    for (uint j = 0; j < pDbTo.pFileGroup[i].cDbFiles; j++)
                    {
                        pDbTo.pFileGroup[i].pDbFile[j] = new SmSqlDbLogFile();
                        pDbTo.pFileGroup[i].pDbFile[j].wszFileName = pDbFrom.pFileGroup[i].pDbFile[j].wszFileName;
                        pDbTo.pFileGroup[i].pDbFile[j].wszFilePath = pDbFrom.pFileGroup[i].pDbFile[j].wszFilePath;
                        pDbTo.pFileGroup[i].pDbFile[j].wszDBDisk = pDbFrom.pFileGroup[i].pDbFile[j].wszDBDisk;
                    }
                }

                pDbTo.cLogFiles = pDbFrom.cLogFiles;
                pDbTo.pLogFile = new SmSqlDbLogFile[pDbTo.cLogFiles];
                for (uint k = 0; k < pDbTo.cLogFiles; k++)
                {
                    pDbTo.pLogFile[k] = new SmSqlDbLogFile();
                    pDbTo.pLogFile[k].wszFilePath = pDbFrom.pLogFile[k].wszFilePath;
                    pDbTo.pLogFile[k].wszFileName = pDbFrom.pLogFile[k].wszFileName;
                }
                pDbTo.bOnSMB = pDbFrom.bOnSMB;
            }
            catch (Exception Ex)
            {
                SMSQLHResult.ReportException(Ex, "Failed to copy database structure.");
            }
        }


        /// <summary>
        /// Returns true when the helper resolves wszServer to a name, which it signals by returning
        /// 0; in both cases filerName is whatever the helper wrote.
        /// </summary>
        public static bool GetFilerNameByIPAddr(ref string wszServer, ref string filerName)
        {
            if (SMHelper.SMHelper.GetFilerNameByIPAddr(wszServer, out filerName) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// PathIsUNC, PathSkipRoot and PathGetDriveNumber pass straight through to SMWin32Adapter.
        /// </summary>
        public static bool PathIsUNC(StringBuilder lpszPath)
        {
            return SMWin32Adapter._PathIsUNC(lpszPath);
        }

        public static System.Text.StringBuilder PathSkipRoot(StringBuilder lpszPath)
        {
            return SMWin32Adapter._PathSkipRoot(lpszPath);
        }

        public static int PathGetDriveNumber(StringBuilder pszPath)
        {
            return SMWin32Adapter._PathGetDriveNumber(pszPath);
        }

        /// <summary>
        /// Returns the unique disk id of the LUN whose name matches the path, or -1 if none
        /// matches. Paths of up to 3 characters are compared by their first letter only, so "E",
        /// "E:" and "E:\" all match the entry "E" or "E:\". Longer paths must match a full mount-point name,
        /// case-insensitively. Without a LUN list, the drive number from the path is returned
        /// instead. bGetVolPath is not used.
        /// </summary>
        public static int VolumePathGetDriveNumber_UniqueID(ref string wszVolumePath, ref SmLunList pVldList, bool bGetVolPath)
        {
            if (wszVolumePath == null)
            {
                return -1;
            }
            string wszPath = null;
            if (pVldList == null || pVldList.rgVLDInfo == null)
            {
                // With no list, a short path is rebuilt as its first letter plus ":\", so "E:"
                // becomes "E:\" before PathGetDriveNumber reads it.
                if (wszVolumePath.Length <= 3 )
                {
                    wszPath = wszVolumePath.Substring(0,1) + ":\\";
                    return PathGetDriveNumber(new StringBuilder(wszPath));
                }
                return PathGetDriveNumber(new StringBuilder(wszVolumePath));
            }

            int nResult = -1;
            for (ulong j = 0; j < pVldList.cwVLDs; j++)
            {
                if (wszVolumePath.Length <= 3 )
                {
                    wszPath = wszVolumePath.Substring(0,1);
                    if ( wszPath.ToLower() != pVldList.rgVLDInfo[j].strVLD.ToLower() &&
                        (wszPath + ":\\").ToLower() != pVldList.rgVLDInfo[j].strVLD.ToLower())
                    {
                        continue;
                    }
                    nResult = pVldList.rgVLDInfo[j].nUniqueDiskID;
                    break;
                }
                else
                {
                    if (wszVolumePath.ToLower() == pVldList.rgVLDInfo[j].strVLD.ToLower())
                    {
                        nResult = pVldList.rgVLDInfo[j].nUniqueDiskID;
                        break;
                    }
                }
            }
            return nResult;
        }




        /// <summary>
        /// Classifies one database, chosen by lp.m_nServer and lp.m_nDb, by the disk ids of its
        /// files. The first id seen is disk one, and wszVLD1 gets its name. Any other id clears
        /// bCanShareDb and becomes disk two (wszVLD2). A third distinct id clears bCanShareTwo. A
        /// database with no located files stays a one-disk database.
        /// </summary>
        public static bool IsThisDiskShareDb( ref SmSqlInstances pSvr, ref ItemData lp, ref bool bCanShareDb, 
                                              ref bool bCanShareTwo, ref int nDbDisk1, ref int nDbDisk2, 
                                              ref string wszVLD1, ref string wszVLD2) 
        {
            int nIndex1 =  -1;
            int nIndex2 =  -1;
            bCanShareDb = true;
            bCanShareTwo = true;
            for (ulong i = 0; i < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].cFGs; i++)
            {
                for (ulong j = 0; j < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[i].cDbFiles; j++)
                {
                    if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[i].pDbFile[j].nDisk != -1)
                    {
                        if (nIndex1 == -1)
                        {
                            if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[i].pDbFile != null)
                            {
                                nIndex1 = (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[i].pDbFile[j].nDisk;
                                wszVLD1 = pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[i].pDbFile[j].wszDBDisk;
                            }
                        }
                        else if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[i].pDbFile != null)
                        {
                            if (nIndex1 != pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[i].pDbFile[j].nDisk)
                            {
                                bCanShareDb = false;
                                if (nIndex2 == -1)
                                {
                                    nIndex2 = (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[i].pDbFile[j].nDisk;
                                    wszVLD2 = pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[i].pDbFile[j].wszDBDisk;
                                }
                                else if (nIndex2 != pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[i].pDbFile[j].nDisk)
                                {
                                    bCanShareTwo = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Log files are checked the same way, but only while one of the flags still holds.
            if (bCanShareDb || bCanShareTwo)
            {
                for (ulong k = 0; k < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].cLogFiles; k++)
                {
                    if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[k].nDisk != -1)
                    {
                        if (nIndex1 != pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[k].nDisk)
                        {
                            bCanShareDb = false;
                            if (nIndex2 == -1)
                            {
                                nIndex2 = (int)pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[k].nDisk;
                                wszVLD2 = pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[k].wszDBDisk;
                            }
                            else if (nIndex2 != pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[k].nDisk)
                            {
                                bCanShareTwo = false;
                                break;
                            }
                        }
                    }
                }
            }

            // A one-disk result forces bCanShareTwo to false, and only a two-disk result writes
            // nDbDisk1 and nDbDisk2. Example: data on 3 and a log on 5 give bCanShareTwo true with
            // disks 3 and 5. The return value is always true.
            if (bCanShareDb)
            {
                bCanShareTwo = false;
            }
            if (bCanShareTwo)
            {
                nDbDisk1 = nIndex1;
                nDbDisk2 = nIndex2;
            }

            return true;
        }

        /// <summary>
        /// Pairs two LUN entries that are found by name, ignoring case. An entry matching wszVLD1
        /// sets the first index; otherwise, one matching wszVLD2 sets the second. Because of that
        /// order, equal names never fill both indexes and lead to the warning. If either name is
        /// missing, it warns and returns false.
        /// </summary>
        public static bool MarkLUNListShareTwo( int nShareTwoDisk1, 
                                                int nShareTwoDisk2, 
                                                ref int nLastShareTwoId, 
                                                ref SmLunList pVldList, 
                                                ref string wszVLD1, 
                                                ref string wszVLD2)
        {
            int nIndex1 = -1;
            int nIndex2 = -1;
            for (int i = 0; i < pVldList.cwVLDs; i++)
            {
                if (pVldList.rgVLDInfo[i].strVLD.ToLower() == wszVLD1.ToLower())
                {
                    nIndex1 = i;
                }
                else if (pVldList.rgVLDInfo[i].strVLD.ToLower() == wszVLD2.ToLower())
                {
                    nIndex2 = i;
                }
                if (nIndex1 != -1 && nIndex2 != -1)
                {
                    break;
                }
            }
            if (nIndex1 != -1 && nIndex2 != -1)
            {
                // If both entries are unclassified and neither is an SMB entry, they become a pair
                // under nLastShareTwoId, which then advances, and the bGaldaLorDisk entries are
                // marked used. An existing pair of these same two entries is left as it is. Any
                // other combination sends both entries to free layout.
                if (pVldList.rgVLDInfo[nIndex1].bCanShareTwo == false && pVldList.rgVLDInfo[nIndex2].bCanShareTwo == false &&
                    pVldList.rgVLDInfo[nIndex1].bCanShareDb == false && pVldList.rgVLDInfo[nIndex2].bCanShareDb == false &&
                    pVldList.rgVLDInfo[nIndex1].bFreeLayout == false && pVldList.rgVLDInfo[nIndex2].bFreeLayout == false &&
                    pVldList.rgVLDInfo[nIndex1].bSMBshare == false && pVldList.rgVLDInfo[nIndex2].bSMBshare == false)
                {
                    if (pVldList.rgVLDInfo[nIndex1].bGaldaLorDisk)
                    {
                        pVldList.rgVLDInfo[nIndex1].bUsed = true;
                    }
                    if (pVldList.rgVLDInfo[nIndex2].bGaldaLorDisk)
                    {
                        pVldList.rgVLDInfo[nIndex2].bUsed = true;
                    }

                    pVldList.rgVLDInfo[nIndex1].bCanShareTwo = true;
                    pVldList.rgVLDInfo[nIndex1].lAnotherPairShare2Index = nIndex2;
                    pVldList.rgVLDInfo[nIndex1].nShareTwoId = nLastShareTwoId;
                    pVldList.rgVLDInfo[nIndex2].bCanShareTwo = true;
                    pVldList.rgVLDInfo[nIndex2].lAnotherPairShare2Index = (int)nIndex1;
                    pVldList.rgVLDInfo[nIndex2].nShareTwoId = nLastShareTwoId++;
                    pVldList.rgVLDInfo[nIndex1].bCanShareDb = false;
                    pVldList.rgVLDInfo[nIndex2].bCanShareDb = false;
                    pVldList.rgVLDInfo[nIndex1].bFreeLayout = false;
                    pVldList.rgVLDInfo[nIndex2].bFreeLayout = false;
                }
                else if (pVldList.rgVLDInfo[nIndex1].bCanShareTwo && pVldList.rgVLDInfo[nIndex2].bCanShareTwo &&
                         (pVldList.rgVLDInfo[nIndex1].lAnotherPairShare2Index == nIndex2) )
                {
                    //double selection is OK
                }
                else
                {
                    SMSQLConfigHelper.SetFreeLayout(ref pVldList, nIndex1);
                    SMSQLConfigHelper.SetFreeLayout(ref pVldList, nIndex2);
                }
            }
            else
            {
                MessageBox.Show("WARNING: An index mismatch was detected. Restart the configuration wizard.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Collects the distinct lowercased disk names of one database's data and log files that
        /// have a located disk. A database on one or two disks is left alone. For three or more
        /// disks, every LUN entry bearing one of those names goes to free layout, together with any
        /// partner it was paired with.
        /// </summary>
        public static void MarkLUNListFreeDBs(ref SmSqlInstances pSvr,
                                       ref ItemData lp,
                                       ref SmLunList pVldList)
        {
            System.Collections.Generic.List<string> strDiskNames = new System.Collections.Generic.List<string>();

            for (ulong i = 0; i < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].cFGs; i++)
            {
                for (ulong j = 0; j < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[i].cDbFiles; j++)
                {
                    if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[i].pDbFile[j].nDisk != -1)
                    {
                        string disk = pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pFileGroup[i].pDbFile[j].wszDBDisk.ToLower();
                        if (!strDiskNames.Contains(disk))
                        {
                            strDiskNames.Add(disk);
                        }
                    }
                }
            }
            for (ulong i = 0; i < pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].cLogFiles; i++)
            {
                if (pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[i].nDisk != -1)
                {
                    string disk = pSvr.pDbs[lp.m_nServer].pDb[lp.m_nDb].pLogFile[i].wszDBDisk.ToLower();
                    if (!strDiskNames.Contains(disk))
                    {
                        strDiskNames.Add(disk);
                    }
                }
            }

            if (strDiskNames.Count <= 2)
            {
                return;
            }

            for (long i = 0; i < (long)pVldList.cwVLDs; i++)
            {
                if (!strDiskNames.Contains(pVldList.rgVLDInfo[i].strVLD.ToLower()))
                {
                    continue;
                }
                SetFreeLayout(ref pVldList, i);
            }
        }

        /// <summary>
        /// Moves one LUN entry to free layout: sharing is turned off, the entry is marked used, and
        /// its partner link and share-two id are cleared. SMB entries and entries already in free
        /// layout are left untouched, which also ends the recursion. For example, with entries 2
        /// and 6 paired, SetFreeLayout(2) frees 2 and calls SetFreeLayout(6), which frees 6 and
        /// calls SetFreeLayout(2), which returns at once.
        /// </summary>
        public static void SetFreeLayout(ref SmLunList pVldList, long index)
        {
            if (pVldList.rgVLDInfo[index].bSMBshare || pVldList.rgVLDInfo[index].bFreeLayout)
            {
                return;
            }
            // The partner index is read before the reset below overwrites the link.
            long nAnother = pVldList.rgVLDInfo[index].lAnotherPairShare2Index;
            pVldList.rgVLDInfo[index].bCanShareTwo = false;
            pVldList.rgVLDInfo[index].bCanShareDb = false;
            pVldList.rgVLDInfo[index].bFreeLayout = true;
            pVldList.rgVLDInfo[index].bUsed = true;
            pVldList.rgVLDInfo[index].lAnotherPairShare2Index = -1;
            pVldList.rgVLDInfo[index].nShareTwoId = -1;
            if (nAnother != -1)
            {
                SetFreeLayout(ref pVldList, nAnother);
            }
        }


        /// <summary>
        /// Returns the name of the first LUN entry whose nUniqueDiskID equals the id. An id of -1,
        /// a null list, or an id with no entry returns false and leaves wszDisk untouched.
        /// </summary>
        public static bool GetDrivePathByID(int nUniqueDiskID, ref SmLunList pVldList, ref string wszDisk)
        {
            if (nUniqueDiskID == -1 || pVldList == null)
            {
                return false;
            }
            for (ulong i = 0; i < pVldList.cwVLDs; i++)
            {
                if (nUniqueDiskID == pVldList.rgVLDInfo[i].nUniqueDiskID)
                {
                    wszDisk = pVldList.rgVLDInfo[i].strVLD;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Fills gaps in pNewSvr from pSvr at the same instance, database, filegroup and file
        /// indexes. A null file path, a disk id of -1 and a qtree of -1 are each replaced with the
        /// old value, for data and log files alike. The two structures must have the same shape: an
        /// index past the end of pSvr throws, the exception is reported rather than rethrown, and
        /// the remaining entries stay unfilled.
        /// </summary>
        public static void CopyExtraOldSqlDbStructToNewStruct(ref SmSqlInstances pSvr, ref SmSqlInstances pNewSvr)
        {
            try
            {
                for (ulong i = 0; i < pNewSvr.cInstances; i++)
                {
                    if (pSvr.pDbs[i] != null)
                    {
                        for (ulong j = 0; j < pNewSvr.pDbs[i].cDBs; j++)
                        {
                            for (ulong k = 0; k < pNewSvr.pDbs[i].pDb[j].cFGs; k++)
                            {
                                for (ulong l = 0; l < pNewSvr.pDbs[i].pDb[j].pFileGroup[k].cDbFiles; l++)
                                {
                                    if (pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile != null &&
                                        pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].wszFilePath == null)
                                    {
                                        // A gap in a database whose bTempFlag is set shows a
                                        // warning once for each affected file, and the value is
                                        // still copied.
                                        if (pNewSvr.pDbs[i].pDb[j].bTempFlag)
                                        {
                                            MessageBox.Show("Warning: There is mismatching information in the database structures. Re-run the Configuration Wizard.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                        pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].wszFilePath = pSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].wszFilePath;
                                    }

                                    if (pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile != null &&
                                        pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].nDisk == -1)
                                    {
                                        pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].nDisk = pSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].nDisk;
                                    }

                                    if (pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile != null &&
                                        pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].nQTree == -1)
                                    {
                                        pNewSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].nQTree = pSvr.pDbs[i].pDb[j].pFileGroup[k].pDbFile[l].nQTree;
                                    }
                                }
                            }
                            for (ulong m = 0; m < pNewSvr.pDbs[i].pDb[j].cLogFiles; m++)
                            {
                                if (pNewSvr.pDbs[i].pDb[j].pLogFile[m].wszFilePath == null)
                                {
                                    if (pNewSvr.pDbs[i].pDb[j].bTempFlag)
                                    {
                                        MessageBox.Show("Warning: There is mismatching information in the database structures. Re-run the Configuration Wizard.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    pNewSvr.pDbs[i].pDb[j].pLogFile[m].wszFilePath = pSvr.pDbs[i].pDb[j].pLogFile[m].wszFilePath;
                                }
                                if (pNewSvr.pDbs[i].pDb[j].pLogFile[m].nDisk == -1)
                                {
                                    pNewSvr.pDbs[i].pDb[j].pLogFile[m].nDisk = pSvr.pDbs[i].pDb[j].pLogFile[m].nDisk;
                                }
                                if (pNewSvr.pDbs[i].pDb[j].pLogFile[m].nQTree == -1)
                                {
                                    pNewSvr.pDbs[i].pDb[j].pLogFile[m].nQTree = pSvr.pDbs[i].pDb[j].pLogFile[m].nQTree;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception Ex)
            {
                SMSQLHResult.ReportException(Ex, "Failed to copy database structure.");
            }
        }

        /// <summary>
        /// Finds the LUN whose name is the longest case-insensitive prefix of the path. For
        /// example, with entries "E" and "E:\MP1", the path "E:\MP1\sif" matches both and yields
        /// "E:\MP1". It returns true on any match. wszDisk is left as it was when nothing matches
        /// or the path is null. A null list shows a warning and returns false.
        /// </summary>
        public static bool GetDiskNameFromFilePath(ref string wszFilePath, ref SmLunList pVldList, ref string wszDisk)
        {
            bool bResult = false;
            if (wszFilePath == null)
            {
                return bResult;
            }

            if (pVldList != null)
            {
                string wszPath = wszFilePath;
                int length = 0;
                for (ulong i = 0; i < pVldList.cwVLDs; i++)
                {
                    // Entries longer than the path cannot be its prefix, and skipping them keeps
                    // Substring from throwing.
                    int iSize = pVldList.rgVLDInfo[i].strVLD.Length;
                    if (iSize > wszPath.Length)
                    {
                        continue;
                    }
                    string wszDrive = wszPath.Substring(0, iSize);
                    if (pVldList.rgVLDInfo[i].strVLD.ToLower() == wszDrive.ToLower())
                    {
                        bResult = true;
                        // Only a strictly longer match replaces the chosen name, so among matches
                        // of equal length the first entry wins.
                        if (length < iSize)
                        {
                            length = iSize;
                            wszDisk = pVldList.rgVLDInfo[i].strVLD;
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("Invalid disk list (NULL pointer).\n\nRestart configuration wizard.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return bResult;
        }

        /// <summary>
        /// Returns true when the disk is unavailable as a SnapInfo target: null inputs, an unknown
        /// name, a disk that is already used, or a VLD. SMB shares and disks that are not GaldaLor
        /// disks count as free. For GaldaLor disks, eVDType is set to the disk's type.
        /// </summary>
        public static bool IsDiskUsed(ref string wszDisk, ref SmLunList pVldList, ref EnumLunType eVDType)
        {
            // eVDType is reset first, so callers see VDISK unless a bGaldaLorDisk entry supplies
            // its own type. The first entry whose name matches decides the result.
            eVDType = EnumLunType.VDISK;
            if (wszDisk == null || pVldList == null)
            {
                return true;
            }

            for (long i = 0; i < pVldList.cwVLDs; i++)
            {
                if (wszDisk.ToLower() == pVldList.rgVLDInfo[i].strVLD.ToLower())
                {
                    if (pVldList.rgVLDInfo[i].bGaldaLorDisk)
                    {
                        eVDType = pVldList.rgVLDInfo[i].eVDType;
                        if (eVDType == EnumLunType.SMB)
                        {
                            return false;
                        }
                        if (pVldList.rgVLDInfo[i].bUsed)
                        {
                            return true;
                        }
                        if (eVDType == EnumLunType.VLD)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true at the first database that either has a per-database SIF whose disk is not
        /// in use, or is neither bad nor on a multi-database disk. SIF paths on used or unknown
        /// disks are cleared in pNewSvr along the way, but only for databases visited before the
        /// method returns. Only IsDiskUsed is consulted here, so a SIF on a non-bGaldaLorDisk entry
        /// counts as usable.
        /// </summary>
        public static bool IsThereAnyDbSIF( ref SmSqlInstances pNewSvr,
                                            ref SmLunList pVldList)
        {
            EnumLunType enLunType = EnumLunType.VDISK;
            for (long i = 0; i < pNewSvr.cInstances; i++)
            {
                for (long j = 0; j < pNewSvr.pDbs[i].cDBs; j++)
                {
                    if (pNewSvr.pDbs[i].pDb[j].wszSIFPath != null)
                    {
                        string wszDrive = null;
                        SMSQLConfigHelper.GetDiskNameFromFilePath(ref pNewSvr.pDbs[i].pDb[j].wszSIFPath, ref pVldList, ref wszDrive);
                        bool bIsDiskUsed = SMSQLConfigHelper.IsDiskUsed(ref wszDrive, ref pVldList, ref enLunType);
                        if (bIsDiskUsed)
                        {
                            pNewSvr.pDbs[i].pDb[j].wszSIFPath = null;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    if (pNewSvr.pDbs[i].pDb[j].bBad_DBs == false &&
                        pNewSvr.pDbs[i].pDb[j].nMultiDBsDiskID == -1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A disk counts as local unless it is a known GaldaLor disk. Null inputs and unknown names
        /// also count as local.
        /// </summary>
        public static bool IsLocalDisk(ref string wszDisk, ref SmLunList pVldList)
        {
            if (wszDisk == null || pVldList == null)
            {
                return true;
            }

            for (long i = 0; i < pVldList.cwVLDs; i++)
            {
                if (wszDisk.ToLower() == pVldList.rgVLDInfo[i].strVLD.ToLower())
                {
                    if (pVldList.rgVLDInfo[i].bGaldaLorDisk)
                    {
                        return false;
                    }
                    return true;
                }
            }
            return true;
        }

        public static bool PathSearchAndQualify(StringBuilder lpszPath, out StringBuilder lpszFullyQualifiedPath, uint cchFullyQualifiedPath)
        {
            return SMWin32Adapter._PathSearchAndQualify(lpszPath, out lpszFullyQualifiedPath, cchFullyQualifiedPath);
        }

        /// <summary>
        /// Rewrites wszFilePath onto a new drive or mount point and returns true with the result in
        /// wszNewFilePath. Null inputs, an empty path, or two empty drives return false and leave
        /// wszNewFilePath unchanged.
        /// </summary>
        public static bool ReplaceFilePathWithNewDrive(ref string wszFilePath, ref string wszOldDrive, ref string wszNewDrive, ref string wszNewFilePath)
        {
            if (wszFilePath == null || wszFilePath == string.Empty || wszOldDrive == null || wszNewDrive == null)
            {
                return false;
            }

            int iOldDrive = wszOldDrive.Length;
            int iNewDrive = wszNewDrive.Length;

            // An empty old drive means the path starts with a drive letter. Example: "E:\db\a.mdf"
            // with new drive "F" drops one character, with "F:\" drops three, and with "F:" drops
            // two, and all three give "F:\db\a.mdf". A path shorter than the part dropped makes
            // Substring throw.
            if (iOldDrive == 0)
            {
                if (iNewDrive == 0)
                {
                    return false;
                }
                if (iNewDrive == 1)
                {
                    wszNewFilePath = wszNewDrive + wszFilePath.Substring(1, wszFilePath.Length - 1);
                }
                else
                {
                    if (wszNewDrive[iNewDrive - 1] == '\\')
                    {
                        wszNewFilePath = wszNewDrive + wszFilePath.Substring(3, wszFilePath.Length - 3);
                    }
                    else
                    {
                        wszNewFilePath = wszNewDrive + wszFilePath.Substring(2, wszFilePath.Length - 2);
                    }
                }
                return true;
            }
            else if (iOldDrive == 1 && iNewDrive == 1)
            {
                wszNewFilePath = wszNewDrive[0] + wszFilePath.Substring(1, wszFilePath.Length - 1);
                return true;
            }

            StringBuilder wszOldPath = new StringBuilder(SMSQLKeyStrings.MAX_PATH);
            StringBuilder wszNewPath = new StringBuilder(SMSQLKeyStrings.MAX_PATH);

            // Roots of three characters or fewer collapse to their first letter plus ":\", so "E",
            // "E:" and "E:\" all give "E:\". Longer names get a trailing backslash, so "E:\mnt"
            // cannot match inside "E:\mnt2".
            if (iOldDrive <= 3)
            {
                wszOldPath = new StringBuilder(wszOldDrive[0] + ":\\");
            }
            else
            {
                wszOldPath = new StringBuilder(wszOldDrive);
                PathAddBackslash(ref wszOldPath);
            }

            if (iNewDrive <= 3)
            {
                wszNewPath = new StringBuilder(wszNewDrive[0] + ":\\");
            }
            else
            {
                wszNewPath = new StringBuilder(wszNewDrive);
                PathAddBackslash(ref wszNewPath);
            }

            bool bAdded = false;
            StringBuilder wszFile = new StringBuilder(wszFilePath);
            // When PathIsDirectory reports a directory without a trailing backslash, one is added
            // so that a path equal to the old root still matches, and it is removed again after
            // the swap. For example, "E:\mnt" with old "E:\mnt" and new "F:\x" becomes "E:\mnt\",
            // then "F:\x\", then "F:\x".
            if (PathIsDirectory(wszFile))
            {
                int length = wszFile.Length;
                if (wszFile[length - 1] != '\\')
                {
                    PathAddBackslash(ref wszFile);
                    bAdded = true;
                }
            }

            string strFilePath = wszFile.ToString();

            // IndexOf equals LastIndexOf when the root appears exactly once or not at all; in the
            // second case, Replace changes nothing and the original path comes back with true. Two
            // or more occurrences return false. Both calls are case-sensitive. Example:
            // "E:\mnt\db\a.mdf" with old "E:\mnt" and new "F:\x" gives "F:\x\db\a.mdf".
            if (strFilePath.IndexOf(wszOldPath.ToString()) == strFilePath.LastIndexOf(wszOldPath.ToString()))
            {
                strFilePath = strFilePath.Replace(wszOldPath.ToString(), wszNewPath.ToString());
                wszNewFilePath = strFilePath;
                if (bAdded)
                {
                    StringBuilder sTmp = new StringBuilder(wszNewFilePath);
                    SMSQLHelper.PathRemoveBackslash(ref sTmp);
                    wszNewFilePath = sTmp.ToString();
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        public static void PathAddBackslash(ref StringBuilder lpszPath)
        {
            SMWin32Adapter._PathAddBackslash(ref lpszPath);
        }

        public static bool PathIsDirectory(StringBuilder lpszPath)
        {
            return SMWin32Adapter._PathIsDirectory(lpszPath);
        }

        /// <summary>
        /// Writes the local computer's host name, as returned by Dns.GetHostName.
        /// </summary>
        public static void GetHostName(ref string strHostName)
        {
            strHostName = System.Net.Dns.GetHostName();
        }

        /// <summary>
        /// Asks the agent's service for the cluster nodes of its server and returns true only when
        /// at least one node comes back. Any exception, including a failed service call, yields
        /// false.
        /// </summary>
        public static bool IsConfiguringCluster(SMSQLAgent smSqlAgent)
        {
            bool retval = false;

            try
            {
                SmSqlClusterNodes nodes = new SmSqlClusterNodes();
                smSqlAgent.m_Provider.admin.GetClusterNodes(smSqlAgent.m_strServer, out nodes);

                if ((nodes != null) && (nodes.cNodeCount > 0))
                {
                    retval = true;
                }
            }
            catch (Exception)
            {
            }

            return retval;
        }

        /// <summary>
        /// Loads the verification page's mount-server settings from the agent's client
        /// configuration into ctrlVer's fields and controls. The order of steps matters.
        /// m_strOldServer keeps the raw stored name before it is resolved, so "." or "local" stay
        /// as they were stored there, while m_strMountSvrName becomes the local host name; an empty
        /// name falls back to the agent's instance. The resolved name then selects the mount point
        /// settings.
        /// </summary>
        public static void LoadVerificationSettings(SMSQLWzConfigVer ctrlVer, string strMountSvrName)
        {
            try
            {
                ctrlVer.cmbClusterInstances.Items.Add(ctrlVer.m_Agent.m_strServer);

                //Get mount server setting
                ctrlVer.m_strMountSvrName = SMSQLHelper.GetClientCfgSetting(ctrlVer.m_Agent.m_strServer, SMSQLKeyStrings.CLIENT_KEY_MOUNT_SERVER, out ctrlVer.m_bFirstSet);
                ctrlVer.m_strOldServer = ctrlVer.m_strMountSvrName;

                //Get Authentication type
                uint nData = SMSQLHelper.GetClientDWORDCfgSetting(ctrlVer.m_Agent.m_strServer, SMSQLKeyStrings.CLIENT_KEY_MOUNTSERVER_NTAUTH);
                // Any non-zero stored value selects Windows authentication; only SQL
                // authentication reads and shows the stored login.
                ctrlVer.m_nAuth = (uint)((nData == 0) ? 0 : 1);
                if (ctrlVer.m_nAuth == 1)
                {
                    ctrlVer.rdNTAuth.Checked = true;
                }
                else
                {
                    ctrlVer.rdSQLAuth.Checked = true;
                    ctrlVer.m_strLogin = SMSQLHelper.GetClientCfgSetting(ctrlVer.m_Agent.m_strServer, SMSQLKeyStrings.CLIENT_KEY_MOUNTSERVER_LOGIN, out ctrlVer.m_bFirstSet);
                    ctrlVer.txtLoginName.Text = ctrlVer.m_strLogin;
                }

                string strMountHost = string.Empty;
                if (ctrlVer.m_strMountSvrName != string.Empty && ctrlVer.m_strMountSvrName != "")
                {
                    if (ctrlVer.m_strMountSvrName == "." || ctrlVer.m_strMountSvrName == "local")
                    {
                        //Get host name
                        SMSQLConfigHelper.GetHostName(ref strMountHost);
                    }
                    else
                    {
                        strMountHost = ctrlVer.m_strMountSvrName;
                    }
                }
                else
                {
                    strMountHost = ctrlVer.m_Agent.m_strInstance;
                }

                ctrlVer.m_strMountSvrName = strMountHost;

                //Get Mount point setting
                string szHostName = ctrlVer.m_strMountSvrName;
                // szHostName is a separate variable, so whatever the call writes to it does not
                // change m_strMountSvrName.
                uint nResult = ctrlVer.m_Agent.GetMountPointRegSettings(ref szHostName, ref ctrlVer.m_strMountPointDir, ref ctrlVer.m_bUseDrvIfAvail);

                ctrlVer.m_strOldMountPointDir = ctrlVer.m_strMountPointDir;

                // A non-zero result shows a warning unless it equals the one code that this method
                // also tolerates in the fault handler below.
                if (nResult != 0u && 0xC0040976u != nResult)
                {
                    MessageBox.Show("Failed to get Mount point settings.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (FaultException<SmException> Ex)
            {
                // A service fault carrying that same code is not reported. m_bUseDrvIfAvail falls
                // back to true, and the fault text is shown only when a mount server name had been
                // stored.
                if (Ex.Detail.ErrorCode != 0xC0040976u)
                {
                    SMSQLHResult.ReportException(Ex, "Failed to get verification settings.");
                }
                ctrlVer.m_bUseDrvIfAvail = true;
                if (ctrlVer.m_strOldServer != string.Empty)
                {
                    MessageBox.Show(Ex.Message, SMSQLResource.MSG_TITLE + " LoadVerificationSettings", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception E)
            {
                MessageBox.Show("Failed to get verification settings. Details: " + E.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Shorthand for the full overload, with bGetUsedLuns set to true and a minimum of two LUNs
        /// per host.
        /// </summary>
        public static void AddVLDToList(ref TreeGridView treeStorage, ref SmLunList m_pVldList, bool bAllowLocal, bool m_bMSCS, List<string> lstSelectedHosts, bool bFreeLayoutEnabled)
        {
            AddVLDToList(ref treeStorage, ref m_pVldList, bAllowLocal, m_bMSCS, true, 2, lstSelectedHosts, bFreeLayoutEnabled);
        }


        /// <summary>
        /// Sets the tooltip of node's first cell to "&lt;strNode&gt; Storage System:&lt;server&gt;
        /// Volume:&lt;volume&gt;", using listLun entry nIndex. Any missing piece returns quietly.
        /// Exceptions, such as an index past the end of rgVLDInfo, are swallowed, so a bad index
        /// only leaves the tooltip unset.
        /// </summary>
        public static void GetToolTip(TreeGridNode node, string strNode, int nIndex, SmLunList listLun)
        {
            string strResult = string.Empty;
            try
            {
                if (node == null)
                {
                    return;
                }
                if (nIndex < 0)
                {
                    return;
                }
                if (listLun == null)
                {
                    return;
                }
                if (listLun.cwVLDs <= 0 || listLun.rgVLDInfo == null)
                {
                    return;
                }
                if (listLun.rgVLDInfo[nIndex] == null)
                {
                    return;
                }
                SmLunInfo lunInfo = listLun.rgVLDInfo[nIndex];
                if (lunInfo == null)
                {
                    return;
                }
                strResult = strNode + " Storage System:" + lunInfo.strServer + " Volume:" + lunInfo.strVolName;
                if (node.Cells == null || node.Cells.Count <= 0)
                {
                    return;
                }
                if (node.Cells[0] == null)
                {
                    return;
                }
                node.Cells[0].ToolTipText = strResult;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Lists the server name of every instance in pDbs order, skipping null or empty names;
        /// duplicates are kept.
        /// </summary>
        public static List<string> GetListOfSQLInstncePerServer(SmSqlInstances sqlInstances)
        {
            List<string> instances = new System.Collections.Generic.List<string>();

            for (int i = 0; i < sqlInstances.cInstances; i++)
            {
                string strHost = sqlInstances.pDbs[i].wszServer;
                if (!string.IsNullOrEmpty(strHost))
                {
                    instances.Add(strHost);
                }
            }
            return instances;
        }

        /// <summary>
        /// For each node whose SMNode tag holds an SmSqlDatabase under "DATA", adds the database
        /// name to lstDBNames and the label "name [parent text]" to lstDisplayDbs, for example "db1
        /// [HOST1]". A missing name or parent leaves that part empty, as in "db1 []". Every node's
        /// Tag must be an SMNode. Nodes whose data is not a database add nothing, so the two lists
        /// stay the same length.
        /// </summary>
        public static void GetDatabaseNameAndDisplayName(List<TreeNode> lstSelDBs, out List<string> lstDBNames, out List<string> lstDisplayDbs)
        {
            lstDBNames = new System.Collections.Generic.List<string>();
            lstDisplayDbs = new System.Collections.Generic.List<string>();
            SmSqlDatabase db;
            foreach (TreeNode node in lstSelDBs)
            {
                db = ((node.Tag as SMNode).m_Data["DATA"] as SmSqlDatabase);
                if (db != null)
                {
                    lstDBNames.Add(db.wszDbName);
                    string strLabel = string.Empty;
                    string strName = string.Empty;
                    if ( !string.IsNullOrEmpty(db.wszDbName))
                    {
                        strLabel = db.wszDbName;
                    }
                    if ((node.Parent != null) && (!string.IsNullOrEmpty(node.Parent.Text)))
                    {
                        strName = node.Parent.Text;
                    }
                    strLabel = strLabel + " [" + strName + "]";
                    lstDisplayDbs.Add(strLabel);
                }
            }
        }


        /// <summary>
        /// Collects availability group names across the instances that have a server name, in
        /// first-seen order. List.Contains compares case-sensitively, so "AG1" and "ag1" are both
        /// kept. A null argument gives an empty list.
        /// </summary>
        public static List<string> GetListOfAGsPerServer(SmSqlInstances sqlInstances)
        {
            
            List<string> allAgs = new System.Collections.Generic.List<string>();
            if (sqlInstances == null)
            {
                return allAgs;
            }

            for (int i = 0; i < sqlInstances.cInstances; i++)
            {
                string strHost = sqlInstances.pDbs[i].wszServer;
                if (string.IsNullOrEmpty(strHost))
                {
                    continue;
                }
                for (int j = 0; j < sqlInstances.pDbs[i].cAGs; j++)
                {
                    string agName = sqlInstances.pDbs[i].rgAGs[j].wszAGName;
                    if (!string.IsNullOrEmpty(agName) && !allAgs.Contains(agName))
                    {
                        allAgs.Add(sqlInstances.pDbs[i].rgAGs[j].wszAGName);
                    }
                }

            }
            return allAgs;
        }

        /// <summary>
        /// Rebuilds treeStorage with a top-level row per host and a child row per LUN entry that
        /// can still take a SnapInfo directory, then warns for each host that has too few LUNs.
        /// Each child row's Tag is the entry's ulong index into rgVLDInfo, which
        /// ValidateSelectedDisk reads back. Host rows carry an ItemData of Type "inst" holding the
        /// index h into the hosts array built here.
        /// </summary>
        public static void AddVLDToList(
         ref TreeGridView treeStorage,
         ref SmLunList m_pVldList,
         bool bAllowLocal,
         bool m_bMSCS,
         bool bGetUsedLuns,
         int nReqMinimumLuns,
         List<string> lstSelectedHosts,
         bool bFreeLayoutEnabled)
        {
            // The tree is cleared even when the list is null or empty; it is then left blank and
            // no warning is shown.
            treeStorage.Nodes.Clear();
            if ((m_pVldList != null) && (m_pVldList.cwVLDs > 0))
            {
                bool bNeedSnapDrive = false;
                string wszVLD;
                SmSqlSQLHost2[] hosts = null;
                if (lstSelectedHosts == null || m_pVldList.rgHosts == null)
                {
                    SmSqlSQLHost2 defaulthost = new SmSqlSQLHost2();
                    defaulthost.wszHost = m_pVldList.wszHost;
                    defaulthost.nCount = m_pVldList.rgVLDInfo.Length;
                    defaulthost.nStartIndex = 0;
                    hosts = new SmSqlSQLHost2[1];
                    hosts[0] = defaulthost;
                }
                else
                {
                    SmSqlSQLHost2[] hostsFromSever = m_pVldList.rgHosts;
                    hosts = new SmSqlSQLHost2[lstSelectedHosts.Count];
                    for (int i = 0; i < lstSelectedHosts.Count; i++)
                    {
                        for (int j = 0; j < hostsFromSever.Length; j++)
                        {
                            if (string.Equals(lstSelectedHosts[i], hostsFromSever[j].wszHost, StringComparison.OrdinalIgnoreCase))
                            {
                                hosts[i] = hostsFromSever[j];
                            }
                        }
                    }
                }
                for (int h = 0; h < hosts.Length; h++)
                {
                    if (hosts[h] == null)
                    {
                        continue;
                    }
                    SmSqlSQLHost2 host = hosts[h];
                    TreeGridNode root = null;
                    bool bShareFound = false;
                    int nLuns = 0;

                    // Each host owns the index range [nStartIndex, nStartIndex + nCount) of
                    // rgVLDInfo; snapshot entries are never listed.
                    for (ulong i = (ulong)host.nStartIndex; i < (ulong)(host.nCount + host.nStartIndex); i++)
                    {
                        if (m_pVldList.rgVLDInfo[i].bSnapshot)
                        {
                            continue;
                        }

                        // Used non-SMB entries are considered only when bGetUsedLuns is set. They
                        // are then listed if they can still share (one database, a pair, or free
                        // layout with bFreeLayoutEnabled); otherwise they are only counted.
                        if (bGetUsedLuns || !m_pVldList.rgVLDInfo[i].bUsed || m_pVldList.rgVLDInfo[i].bSMBshare)
                        {
                            if (root == null)
                            {
                                ItemData hostData = new ItemData();
                                hostData.SetSqlIndex(h, -1, -1, -1, -1, -1);
                                root = treeStorage.Nodes.Add(host.wszHost);
                                hostData.Index = root.Index;
                                hostData.Type = "inst";
                                root.Tag = hostData;
                                root.ImageIndex = 35;
                            }
                            if (!m_pVldList.rgVLDInfo[i].bUsed ||
                                m_pVldList.rgVLDInfo[i].bSMBshare ||
                                ((m_pVldList.rgVLDInfo[i].bUsed) && (m_pVldList.rgVLDInfo[i].bCanShareDb)) ||
                                ((m_pVldList.rgVLDInfo[i].bUsed) && (m_pVldList.rgVLDInfo[i].bCanShareTwo) ||
                                ((m_pVldList.rgVLDInfo[i].bUsed) && (m_pVldList.rgVLDInfo[i].bFreeLayout) && bFreeLayoutEnabled != false)))
                            {
                                if (m_pVldList.rgVLDInfo[i].bSMBshare)
                                    bShareFound = true;
                                // Only one license suffix is added, with bit 21 tested before bit
                                // 7.
                                if (m_pVldList.rgVLDInfo[i].bGaldaLorDisk)
                                {
                                    string strSystem = "";
                                    if ((m_pVldList.rgVLDInfo[i].dwWeldeFenLicense & (1 << 21)) == 0)
                                    {
                                        strSystem = " (NL/SMSQL)";
                                    }
                                    else if ((m_pVldList.rgVLDInfo[i].dwWeldeFenLicense & (1 << 7)) == 0)
                                    {
                                        strSystem = " (NL/SnapRes)";
                                    }
                                    else
                                    {
                                        bNeedSnapDrive = true;
                                    }

                                    string strSQLRoot = "";
                                    if (m_pVldList.rgVLDInfo[i].bSQLRoot)
                                    {
                                        strSQLRoot = " (SQLRoot)";
                                    }
                                    // Entries with NTFS, and SMB entries, get a typed label with
                                    // suffixes. For example, an NTFS LUN "E" with bit 21 clear and
                                    // bSQLRoot set shows as "LUN E: (NL/SMSQL) (SQLRoot)". All
                                    // other entries get a label ending in "(N/A)".
                                    if (m_pVldList.rgVLDInfo[i].bHasNTFS || m_pVldList.rgVLDInfo[i].eVDType == EnumLunType.SMB)
                                    {
                                        EnumLunType lunType = m_pVldList.rgVLDInfo[i].eVDType;
                                        switch (lunType)
                                        {
                                            case EnumLunType.VLD:
                                                wszVLD = "VLD " + m_pVldList.rgVLDInfo[i].strVLD + ": (N/A)";
                                                break;
                                            case EnumLunType.iSCSI:
                                            case EnumLunType.LUN:
                                                wszVLD = "LUN " + m_pVldList.rgVLDInfo[i].strVLD + ":" + strSystem +
                                                                strSQLRoot;
                                                break;
                                            case EnumLunType.VMDK:
                                                wszVLD = "VMDK " + m_pVldList.rgVLDInfo[i].strVLD + ":" + strSystem +
                                                                strSQLRoot;
                                                break;
                                            case EnumLunType.SMB:
                                                wszVLD = "SMB " + m_pVldList.rgVLDInfo[i].strVLD + strSystem +
                                                                strSQLRoot;
                                                break;
                                            default:
                                                wszVLD = "VDISK " + m_pVldList.rgVLDInfo[i].strVLD + ":" + strSystem +
                                                                strSQLRoot;
                                                break;
                                        }
                                        // Only NTFS or SMB GaldaLor disks count toward the
                                        // minimum. Used disks that cannot be listed also count, in
                                        // the else branch below.
                                        ++nLuns;
                                    }
                                    else
                                    {
                                        bNeedSnapDrive = false;
                                        switch (m_pVldList.rgVLDInfo[i].eVDType)
                                        {
                                            case EnumLunType.VLD:
                                                wszVLD = "VLD " + m_pVldList.rgVLDInfo[i].strVLD + ": (N/A)";
                                                break;
                                            case EnumLunType.iSCSI:
                                            case EnumLunType.LUN:
                                                wszVLD = "LUN " + m_pVldList.rgVLDInfo[i].strVLD + ": (N/A)";
                                                break;
                                            case EnumLunType.VMDK:
                                                wszVLD = "VMDK " + m_pVldList.rgVLDInfo[i].strVLD + ": (N/A)";
                                                break;
                                            default:
                                                wszVLD = "VDISK " + m_pVldList.rgVLDInfo[i].strVLD + ": (N/A)";
                                                break;
                                        }
                                    }
                                    if (m_pVldList.rgVLDInfo[i].bMountPointRoot)
                                    {
                                        wszVLD += " (MPRoot)";
                                    }

                                    string strRef = "";
                                    // Other names for the same disk are appended, for example "
                                    // <M>;".
                                    SMSQLConfigHelper.GetOtherReferenceStringToLUN(i, ref m_pVldList, ref strRef);
                                    wszVLD += strRef;

                                    TreeGridNode child = root.Nodes.Add( new object[] { wszVLD });
                                    GetToolTip(child, wszVLD, (int)i, m_pVldList);
                                    child.Tag = i;
                                    child.ImageIndex = 39;

                                }
                                else if (bAllowLocal)
                                {
                                    wszVLD = "Local " + m_pVldList.rgVLDInfo[i].strVLD + ":";
                                    TreeGridNode child = root.Nodes.Add( new object[] { wszVLD });
                                    GetToolTip(child, wszVLD, (int)i, m_pVldList);
                                    child.Tag = i;
                                    child.ImageIndex = 39;
                                }
                            }
                            else
                            {
                                if (m_pVldList.rgVLDInfo[i].bGaldaLorDisk)
                                {
                                    ++nLuns;
                                }
                            }
                        }
                    }

                    // A host with an SMB entry is never warned about. With the default minimum of
                    // two, a host that has only one listable NTFS LUN and no counted used ones
                    // gets the two-disk warning, worded for a cluster when m_bMSCS is set.
                    if (bShareFound == false && nLuns < nReqMinimumLuns)
                    {
                        if (nReqMinimumLuns < 2)
                        {
                            MessageBox.Show("All of the virtual disks are used. Create more virtual disks using SnapDrive for Windows, then re-run Configuration wizard.",
                                SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else if (m_bMSCS)
                        {
                            MessageBox.Show("The minimum number of virtual disks required to run SnapManager for SQL Server for the selected virtual server is two. Create more virtual disks on an appropriate cluster group using SnapDrive for Windows, then re-run the Configuration wizard.",
                                SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                            MessageBox.Show("The minimum number of virtual disks required to run SnapManager for SQL Server is two. Create more virtual disks using SnapDrive for Windows, then re-run the Configuration wizard.",
                                SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds ppNewMDbs with one entry per single disk in newdisklist, followed by one entry
        /// per pair from nNewShare2List1 and nNewShare2List2. For example, singles [3, 5] and the
        /// pair (6, 7) give entries 0→3, 1→5 and 2→(6, 7). Every entry starts as bad, with no SIF
        /// and nOldIndex -1. A null pMDbs throws, and any later failure is rethrown wrapped in a
        /// new Exception.
        /// </summary>
        public static uint GetNewSIFsMultiDbDisk(ref SmSqlSnapInfosMultiDbPerDisk pMDbs,
                                          ref List<int> newdisklist,
                                          ref SmSqlSnapInfosMultiDbPerDisk ppNewMDbs,
                                          ref List<int> nNewShare2List1,
                                          ref List<int> nNewShare2List2,
                                          ref SmLunList m_pVldList,
                                          ref List<string> strShareHostList,
                                          ref List<string> strShare2HostList)
        {
            if (pMDbs == null)
            {
                throw new Exception("Failed to construct multiple Database list");
            }
            uint ret = 0;

            try
            {
                ppNewMDbs = new SmSqlSnapInfosMultiDbPerDisk();
                ppNewMDbs.cShareDisks = (uint)(newdisklist.Count + nNewShare2List1.Count);
                EnumLunType eDbVDType = EnumLunType.VDISK;
                int j = 0;

                ppNewMDbs.pMDbSet = new SmSqlSnapInfoMultiDbPerDisk[ppNewMDbs.cShareDisks];

                for (int i = 0; i < ppNewMDbs.cShareDisks; i++)
                {
                    ppNewMDbs.pMDbSet[i] = new SmSqlSnapInfoMultiDbPerDisk();
                }

                bool bTryToUseHosts = false;
                if (strShareHostList.Count > 0)
                {
                    bTryToUseHosts = true;
                }

                for (j = 0; j < newdisklist.Count; j++)
                {
                    ppNewMDbs.pMDbSet[j].nDisk = newdisklist[j];
                    ppNewMDbs.pMDbSet[j].nDisk2 = -1;
                    ppNewMDbs.pMDbSet[j].bBadSIF = true;
                    ppNewMDbs.pMDbSet[j].nOldIndex = -1;
                    ppNewMDbs.pMDbSet[j].eDbVDType = EnumLunType.VDISK;

                    // For a single disk, the search stops at the first old entry on the same
                    // nDisk. Its SIF and nOldIndex are carried over only if that entry is
                    // unpaired, and strShareHostList[j] sets the host either way when the list is
                    // non-empty.
                    for (int i = 0; i < pMDbs.cShareDisks; i++)
                    {
                        if (pMDbs.pMDbSet[i].nDisk == newdisklist[j])
                        {
                            if (pMDbs.pMDbSet[i].nDisk == newdisklist[j] &&
                                pMDbs.pMDbSet[i].nDisk2 == -1)
                            {
                                ppNewMDbs.pMDbSet[j].wszSIFPath = pMDbs.pMDbSet[i].wszSIFPath;
                                string strDrive = null;
                                SMSQLConfigHelper.GetDiskNameFromFilePath(ref ppNewMDbs.pMDbSet[j].wszSIFPath, ref m_pVldList, ref strDrive);
                                // bBadSIF becomes true when the SIF's disk is used, unknown or a
                                // VLD, and also when it is not a bGaldaLorDisk entry.
                                ppNewMDbs.pMDbSet[j].bBadSIF = SMSQLConfigHelper.IsDiskUsed(ref strDrive, ref m_pVldList, ref eDbVDType);
                                if (!ppNewMDbs.pMDbSet[j].bBadSIF)
                                {
                                    SMSQLConfigHelper.GetDiskNameFromFilePath(ref ppNewMDbs.pMDbSet[j].wszSIFPath, ref m_pVldList, ref strDrive);
                                    ppNewMDbs.pMDbSet[j].bBadSIF = SMSQLConfigHelper.IsLocalDisk(ref strDrive, ref m_pVldList);
                                }
                                ppNewMDbs.pMDbSet[j].nOldIndex = i;
                            }
                            if (bTryToUseHosts == false || strShareHostList[j] == null)
                            {
                                break;
                            }
                            ppNewMDbs.pMDbSet[j].wszHost = strShareHostList[j];
                            break;
                        }
                    }
                }
                bTryToUseHosts = false;
                if (strShare2HostList.Count > 0)
                {
                    bTryToUseHosts = true;
                }
                // j now equals the number of singles, so the pair entries start right after them.
                // strShare2HostList is read at the same position i as the pair lists.
                for (int i = 0; i < nNewShare2List1.Count; i++)
                {
                    ppNewMDbs.pMDbSet[j + i].nDisk = nNewShare2List1[i];
                    ppNewMDbs.pMDbSet[j + i].nDisk2 = nNewShare2List2[i];
                    ppNewMDbs.pMDbSet[j + i].bBadSIF = true;
                    ppNewMDbs.pMDbSet[j + i].nOldIndex = -1;
                    ppNewMDbs.pMDbSet[j + i].eDbVDType = EnumLunType.VDISK;
                    // A pair needs an exact (nDisk, nDisk2) match in that order, and a SIF is
                    // carried over only when the old entry has one.
                    for (int k = 0; k < pMDbs.cShareDisks; k++)
                    {
                        if (pMDbs.pMDbSet[k].nDisk == nNewShare2List1[i] &&
                            pMDbs.pMDbSet[k].nDisk2 == nNewShare2List2[i])
                        {
                            if (pMDbs.pMDbSet[k].wszSIFPath != null)
                            {
                                ppNewMDbs.pMDbSet[j + i].wszSIFPath = pMDbs.pMDbSet[k].wszSIFPath;
                                string strDrive = null;
                                SMSQLConfigHelper.GetDiskNameFromFilePath(ref ppNewMDbs.pMDbSet[j + i].wszSIFPath, ref m_pVldList, ref strDrive);
                                ppNewMDbs.pMDbSet[j + i].bBadSIF = SMSQLConfigHelper.IsDiskUsed(ref strDrive, ref m_pVldList, ref eDbVDType);
                                if (!ppNewMDbs.pMDbSet[j + i].bBadSIF)
                                {
                                    strDrive = null;
                                    SMSQLConfigHelper.GetDiskNameFromFilePath(ref ppNewMDbs.pMDbSet[j + i].wszSIFPath, ref m_pVldList, ref strDrive);
                                    ppNewMDbs.pMDbSet[j + i].bBadSIF = SMSQLConfigHelper.IsLocalDisk(ref strDrive, ref m_pVldList);
                                }
                                ppNewMDbs.pMDbSet[j + i].nOldIndex = k;
                            }
                            if (!bTryToUseHosts || strShare2HostList[i] == null)
                            {
                                break;
                            }
                            ppNewMDbs.pMDbSet[j + i].wszHost = strShare2HostList[i];
                            break;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("Failed to load configuration data", Ex);
            }
            return ret;
        }
        /// <summary>
        /// Removes pSelItem from the tree and prunes a parent that is left without children;
        /// pSelItem's Tag must be an ItemData. For a row of Type "db", bDoneDB is always true, and
        /// a top-level db row is removed from the tree itself. For any other row, bDoneDB becomes
        /// true only when the emptied parent was itself a "db" row.
        /// </summary>
        public static void DeleteSelectedItemList(ref TreeGridView tree, ref TreeGridNode pSelItem, ref bool bDoneDB , bool bSelectNext, ref int pDeletedParentItemCount)
        {
            bDoneDB = false;
            TreeGridNode pParentItem = null;
            TreeGridNode pParentParentItem = null;
            if (pSelItem != null)
            {
                pParentItem = pSelItem.Parent as TreeGridNode;
            }

            if (pParentItem != null)
            {
                pParentParentItem = pParentItem.Parent as TreeGridNode;
            }

            if ((pSelItem.Tag as ItemData).Type == "db")
            {
                if (pParentItem != null)
                {
                    pParentItem.Nodes.Remove(pSelItem);
                    if (!pParentItem.HasChildren)
                    {
                        if (pParentParentItem != null)
                        {
                            pParentParentItem.Nodes.Remove(pParentItem);
                        }
                        else
                        {
                            tree.Nodes.Remove(pParentItem);
                        }
                    }
                }
                else
                {
                    tree.Nodes.Remove(pSelItem);
                }
                
                bDoneDB = true;
                return;
            }

            // When the parent still has other children, the method stops there with bDoneDB false.
            TreeGridNode pParent = pSelItem.Parent as TreeGridNode;
            pParent.Nodes.Remove(pSelItem);
            if( pParent != null) 
            {
                if (pParent.HasChildren)
                {
                    bDoneDB = false;
                    return;
                }
                if (pParent.Parent != null)
                {
                    pParent.Parent.Nodes.Remove(pParent);
                }
                else
                {
                    tree.Nodes.Remove(pParent);
                }

                if (pParent.Tag != null && (pParent.Tag as ItemData).Type == "db")
                {
                    bDoneDB = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Opens the configuration wizard for the agent, passing on its cluster flag and marking
        /// the wizard as initialising before LoadWizard runs.
        /// </summary>
        public static void OpenConfiguratorWizard(SMSQLAgent sqlAgent)
        {
            SMSQLConfigWiz configWiz = new SMSQLConfigWiz(sqlAgent);

            configWiz.m_bConfiguringCluster = sqlAgent.ClusterFlag;
            configWiz.bIsInit = true;
            configWiz.LoadWizard();
        }

        /// <summary>
        /// Finds the host whose instance range [nInstStartIndex, nInstStartIndex + nInstCount)
        /// contains nIndex and returns its name. Example: host A starting at 0 with 2 instances and
        /// host B starting at 2 with 3 give B for index 3. A null rgHosts, no containing range, or
        /// a null name on the first containing host returns false and leaves strHost unchanged.
        /// </summary>
        public static bool GetHostNameBySmSqlInstances(ref SmSqlInstances pSvrs, ref string strHost, int nIndex)
        {
            if (pSvrs.rgHosts == null)
            {
                return false;
            }
            bool bRet = false;
            for (int i = 0; i < pSvrs.cHosts; i++)
            {
                if (pSvrs.rgHosts[i].nInstStartIndex <= nIndex &&
                    nIndex < pSvrs.rgHosts[i].nInstStartIndex + pSvrs.rgHosts[i].nInstCount)
                {
                    if (pSvrs.rgHosts[i].wszHost == null)
                    {
                        break;
                    }
                    strHost = pSvrs.rgHosts[i].wszHost;
                    bRet = true;
                    break;
                }
            }
            return bRet;
        }
    }
}
