/*
 * Builds this host's LUN list from the one-letter folders under the drives root, tags each
 * database file with the index of the LUN its path is on, and carries out a new layout by
 * detaching a database, copying its moved files to their new drive letter and attaching it from
 * the new paths. LunIndex and TargetPath both key on a path's drive letter: the first maps a path
 * to a LUN index, the second rewrites a path onto the LUN a file's nDisk names. GetSmSqlConfig
 * reads the layout and the SnapInfo directories kept in the settings, and SetSmSqlConfig writes
 * them back through ChangeSettings after the moves. ConfigCheckFreeSpace and
 * GetConcurrentMaxDbCount measure a proposed layout. LUN indexes are positions in rgVLDInfo, so a
 * layout and the list it is read against must be the same list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using SmSqlSMO;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// The configuration: which LUNs this host has, moving databases' files onto them and the
    /// SnapInfo directory of each configured database, kept in the settings file.
    /// </summary>
    public partial class SMSQLService
    {
        /// <summary>
        /// The disks of this host: every drive of the shared drives folder, which the storage keeps
        /// as LUNs, except the system drive C:. The host is no virtual machine, so its LUNs are
        /// not mapped through a hypervisor.
        /// </summary>
        public void GetLunList(string bstrServer, out SmLunList pVldList, int nIndex, bool bInternalCall)
        {
            // The server, index and internal-call arguments play no part: the list is always this
            // host's, rebuilt from the folders on each call.
            pVldList = ReadLunList();
        }

        /// <summary>
        /// When the drives root does not exist, the result is an empty LUN list that still has one
        /// host entry, whose count is zero.
        /// </summary>
        internal static SmLunList ReadLunList()
        {
            List<SmLunInfo> luns = new List<SmLunInfo>();
            string drivesRoot = SMSQLPaths.DrivesRoot;
            if (Directory.Exists(drivesRoot))
            {
                List<string> drives = new List<string>(Directory.GetDirectories(drivesRoot));
                // The ordinal sort keeps the LUN order, and so every nDisk index, stable between
                // calls. With folders F, D and E the indexes are D=0, E=1 and F=2.
                drives.Sort(StringComparer.Ordinal);
                foreach (string folder in drives)
                {
                    string letter = Path.GetFileName(folder);
                    // Only single-letter folder names count as drives. Names such as "data" or "1"
                    // are skipped, and so is C in either case.
                    if (letter.Length != 1 || !Char.IsLetter(letter[0]) || Char.ToUpperInvariant(letter[0]) == 'C')
                    {
                        continue;
                    }
                    // The letter is uppercased, so a folder "e" gives the LUN "E:\\".
                    luns.Add(NewLun(Char.ToUpperInvariant(letter[0]), folder));
                }
            }
            SmLunList list = new SmLunList();
            list.wszHost = Dns.GetHostName();
            list.cwVLDs = (uint)luns.Count;
            list.rgVLDInfo = luns.ToArray();
            // One host covers the whole list: its slice starts at index 0 and spans every LUN.
            list.cHosts = 1;
            SmSqlSQLHost2 host = new SmSqlSQLHost2();
            host.bActive = true;
            host.wszHost = list.wszHost;
            host.nStartIndex = 0;
            host.nCount = luns.Count;
            list.rgHosts = new SmSqlSQLHost2[] { host };
            return list;
        }

        /// <summary>
        /// The drive and disk numbers are the letter's offset from A, so E gives 4. lSize is the
        /// total length of every file under the folder.
        /// </summary>
        private static SmLunInfo NewLun(char letter, string folder)
        {
            SmLunInfo lun = new SmLunInfo();
            lun.strVLD = letter + ":\\";
            lun.bGaldaLorDisk = true;
            lun.bCanShareDb = true;
            lun.bHasNTFS = true;
            lun.eVDType = EnumLunType.NotMappedLun;
            lun.strVolName = "vol_" + letter;
            lun.strServer = Dns.GetHostName();
            lun.nDriveNumber = letter - 'A';
            lun.nShareTwoId = -1;
            lun.lVolumeID = -1;
            lun.nUniqueDiskID = letter - 'A';
            long size = 0;
            // The walk is recursive, so each call reads the size of every file in the drive's
            // whole tree.
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                size += new FileInfo(file).Length;
            }
            lun.lSize = (ulong)size;
            return lun;
        }

        /// <summary>The index in the LUN list of the LUN a file is on, -1 for another disk.</summary>
        private static int LunIndex(SmLunList luns, string path)
        {
            // Only a path that starts with a letter and a colon can match. Null, UNC and relative
            // paths give -1.
            if (path == null || path.Length < 2 || path[1] != ':')
            {
                return -1;
            }
            // The match is on the first letter of strVLD, compared case-insensitively, and the
            // first match wins. With LUNs D and E, "e:\\db\\a.mdf" gives 1.
            for (int i = 0; i < luns.rgVLDInfo.Length; i++)
            {
                if (Char.ToUpperInvariant(luns.rgVLDInfo[i].strVLD[0]) == Char.ToUpperInvariant(path[0]))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The session's instance as GetSqlServerDatabases gives it, with each file's LUN index and
        /// each configured database's SnapInfo directory.
        /// </summary>
        public void GetSmSqlConfig(out SmSqlInstances ppDbs, out SmLunList pVldList, out SmSqlSnapInfosMultiDbPerDisk ppMDbs)
        {
            // The LUN list from GetSqlServerDatabases is replaced by a fresh ReadLunList, so the
            // file indexes that MarkDisks sets refer to the folder-based list.
            GetSqlServerDatabases(out ppDbs, out pVldList);
            pVldList = ReadLunList();
            string server = CurrentServer();
            foreach (SmSqlDatabases instance in ppDbs.pDbs)
            {
                // Every instance gets the default SnapInfo path the settings hold for
                // CurrentServer, whatever its own server name.
                instance.wszDefaultSIF = m_settings.DefaultSnapInfoPath(server);
                foreach (SmSqlDatabase db in instance.pDb)
                {
                    MarkDisks(db, pVldList);
                    SMSQLConfiguredDatabase configured = m_settings.FindDatabase(server, db.wszDbName);
                    // A database with no record in the settings gets an empty SnapInfo path.
                    // SetSmSqlConfig later creates no directory for such a path.
                    db.wszSIFPath = (configured == null) ? String.Empty : configured.SnapInfoPath;
                    db.wszInstance = server;
                }
            }
            // The result is never null: a missing settings value or set array becomes an empty
            // one.
            ppMDbs = m_settings.MultiDbSnapInfos ?? new SmSqlSnapInfosMultiDbPerDisk();
            if (ppMDbs.pMDbSet == null)
            {
                ppMDbs.pMDbSet = new SmSqlSnapInfoMultiDbPerDisk[0];
            }
        }

        /// <summary>
        /// Each file's LUN, and the database's disks: whether all its files are on one, and a
        /// volume per LUN it is on.
        /// </summary>
        private static void MarkDisks(SmSqlDatabase db, SmLunList luns)
        {
            // dataDisk and logDisk end up holding the index of the last data file and the last log
            // file seen. Each stays -1 when the database has no file of that kind.
            int dataDisk = -1, logDisk = -1;
            List<int> disks = new List<int>();
            foreach (SmSqlFileGroup group in db.pFileGroup)
            {
                foreach (SmSqlDbLogFile file in group.pDbFile)
                {
                    file.nDisk = LunIndex(luns, file.wszFilePath);
                    dataDisk = file.nDisk;
                    // A file that is not on a LUN adds -1 once. So one file on E and one on C:
                    // count as two disks.
                    if (!disks.Contains(file.nDisk)) disks.Add(file.nDisk);
                }
            }
            foreach (SmSqlDbLogFile file in db.pLogFile)
            {
                file.nDisk = LunIndex(luns, file.wszFilePath);
                logDisk = file.nDisk;
                if (!disks.Contains(file.nDisk)) disks.Add(file.nDisk);
            }
            db.nDbDisk1 = dataDisk;
            db.nDbDisk2 = logDisk;
            // Only those last indexes are compared. Data on E (1) and log on F (2) gives true;
            // both on E gives false.
            db.bTwoDisks_AllFiles = dataDisk != logDisk;
            // True only when every file, including any file that is not on a LUN, has the same
            // index.
            db.bSameDisk_AllFiles = disks.Count == 1;
            List<SmVolumeInfo> volumes = new List<SmVolumeInfo>();
            foreach (int disk in disks)
            {
                // The -1 entry is skipped, so volumes name real LUNs only, and each volume's
                // nVolDisk and nVolumeID are the LUN index.
                if (disk >= 0)
                {
                    volumes.Add(new SmVolumeInfo { strVolName = luns.rgVLDInfo[disk].strVolName, nVolDisk = disk, nVolumeID = disk, eLunType = EnumLunType.LUN });
                }
            }
            db.cVolume = (uint)volumes.Count;
            db.pVolume = volumes.ToArray();
        }

        /// <summary>
        /// Configures the databases of the new configuration: a file whose LUN (nDisk, an index in
        /// lunList) is not the drive it is on moves there, keeping its folders, by detaching the
        /// database, copying its files and attaching it from the new ones. Each database's SnapInfo
        /// directory (wszSIFPath) is recorded. Progress goes to the subscribed client.
        /// </summary>
        public void SetSmSqlConfig(SmSqlInstances pOldSvr, SmSqlInstances pSvr, SmSqlSnapInfosMultiDbPerDisk pOldMDbs, SmSqlSnapInfosMultiDbPerDisk pNewMDbs, SmLunList lunList, SmSqlConfigIn pCfgIn)
        {
            // The operation is begun before any check, so the empty-configuration fault is raised
            // inside it.
            BeginOperation(SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_REPORT_FOLDER_CONFIG, pCfgIn == null ? null : pCfgIn.wszTimeStamp);
            if (pSvr == null || pSvr.pDbs == null)
            {
                throw SmFault(E_FAIL, "The new configuration is empty.");
            }
            // A caller's list is used only when it carries LUNs, because the nDisk values of pSvr
            // index the list the client built them against.
            SmLunList luns = (lunList != null && lunList.rgVLDInfo != null) ? lunList : ReadLunList();
            string server = CurrentServer();
            foreach (SmSqlDatabases instance in pSvr.pDbs)
            {
                foreach (SmSqlDatabase db in instance.pDb)
                {
                    // Cancellation is checked before each database. When the fault is thrown,
                    // databases already handled stay moved and their settings stay changed.
                    if (IsCancelRequested())
                    {
                        throw SmFault(E_ABORT, "The configuration is canceled.");
                    }
                    // System databases are neither moved nor recorded.
                    if (db.bSystemDb)
                    {
                        continue;
                    }
                    // The move comes before the SnapInfo directory is created and the database is
                    // recorded. If the move fails, the fault is thrown before this database's
                    // settings change.
                    MoveDatabase(db, luns);
                    if (!String.IsNullOrEmpty(db.wszSIFPath))
                    {
                        Directory.CreateDirectory(SMSQLPaths.Resolve(db.wszSIFPath));
                    }
                    ChangeSettings(delegate(SMSQLServiceSettings s) { s.SetDatabase(server, db.wszDbName, db.wszSIFPath); });
                }
                if (!String.IsNullOrEmpty(instance.wszDefaultSIF))
                {
                    ChangeSettings(delegate(SMSQLServiceSettings s) { s.SetDefaultSnapInfoPath(server, instance.wszDefaultSIF); });
                }
            }
            // The multi-database SnapInfo sets are replaced wholesale by pNewMDbs.
            ChangeSettings(delegate(SMSQLServiceSettings s) { s.MultiDbSnapInfos = pNewMDbs; });
            NotifyClient("SnapManager configuration is complete.", 0, 0);
        }

        /// <summary>The new place of each file: on its chosen LUN, in the same folders.</summary>
        private static string TargetPath(SmSqlDbLogFile file, SmLunList luns)
        {
            string path = file.wszFilePath;
            // A file stays where it is when its LUN index is out of range, or when its path lacks
            // a drive prefix followed by at least one more character.
            if (file.nDisk < 0 || luns.rgVLDInfo == null || file.nDisk >= luns.rgVLDInfo.Length || path == null || path.Length < 3 || path[1] != ':')
            {
                return path;
            }
            string lun = luns.rgVLDInfo[file.nDisk].strVLD;
            if (Char.ToUpperInvariant(lun[0]) == Char.ToUpperInvariant(path[0]))
            {
                return path;
            }
            // Only the drive letter changes. With nDisk naming "F:\\", "E:\\Data\\db.mdf" becomes
            // "F:\\Data\\db.mdf".
            return lun.Substring(0, 2) + path.Substring(2);
        }

        /// <summary>
        /// Detaches, copies and reattaches one database, but only when at least one of its files
        /// has a new path. The originals are deleted only after the attach succeeds.
        /// </summary>
        private void MoveDatabase(SmSqlDatabase db, SmLunList luns)
        {
            List<KeyValuePair<string, string>> moves = new List<KeyValuePair<string, string>>();
            // newFiles holds every file's final path, whether moved or not, in data-then-log
            // order, because the attach needs the database's full file set.
            StringCollection newFiles = new StringCollection();
            List<SmSqlDbLogFile> files = new List<SmSqlDbLogFile>();
            foreach (SmSqlFileGroup group in db.pFileGroup)
            {
                files.AddRange(group.pDbFile);
            }
            files.AddRange(db.pLogFile);
            foreach (SmSqlDbLogFile file in files)
            {
                string target = TargetPath(file, luns);
                newFiles.Add(target);
                // Paths are compared case-insensitively, so a change of letter case alone is not a
                // move.
                if (!String.Equals(target, file.wszFilePath, StringComparison.OrdinalIgnoreCase))
                {
                    moves.Add(new KeyValuePair<string, string>(file.wszFilePath, target));
                }
            }
            // When nothing has to move, there is no detach, so a database that is already in place
            // stays online.
            if (moves.Count == 0)
            {
                return;
            }

            using (CSmSqlSMO smo = ConnectSession())
            {
                NotifyClient(String.Format("Detaching database [{0}].", db.wszDbName), 0, 0);
                // The database is detached before any copy is made, so its files are released for
                // copying.
                if (!smo.m_pSMOBase.DetachDatabase(db.wszDbName, false))
                {
                    throw SmFault(E_FAIL, String.Format("Failed to detach database {0}. {1}", db.wszDbName, smo.m_pSMOBase.GetLastSMOError()));
                }
                foreach (KeyValuePair<string, string> move in moves)
                {
                    NotifyClient(String.Format("Moving {0} to {1}.", move.Key, move.Value), 0, 0);
                    string target = SMSQLPaths.Resolve(move.Value);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    // The copy overwrites any file already at the target. The source is kept so
                    // that it is still there if the attach below fails.
                    File.Copy(SMSQLPaths.Resolve(move.Key), target, true);
                }
                NotifyClient(String.Format("Attaching database [{0}].", db.wszDbName), 0, 0);
                // The attach uses the new paths. If it fails, the fault leaves the originals in
                // place, because the deletions run only after this point.
                if (!smo.m_pSMOBase.AttachDatabase(db.wszDbName, newFiles))
                {
                    throw SmFault(E_FAIL, String.Format("Failed to attach database {0}. {1}", db.wszDbName, smo.m_pSMOBase.GetLastSMOError()));
                }
                smo.Disconnect();
            }
            // The originals are deleted after the session connection is disposed.
            foreach (KeyValuePair<string, string> move in moves)
            {
                File.Delete(SMSQLPaths.Resolve(move.Key));
            }
        }
    

        /// <summary>
        /// Fails when the files the new configuration moves do not fit in the free space of the
        /// drives they move to.
        /// </summary>
        public void ConfigCheckFreeSpace(SmSqlInstances pOldSvr, SmSqlInstances pNewSvr, SmSqlSnapInfosMultiDbPerDisk pOldMDbs, SmSqlSnapInfosMultiDbPerDisk pNewMDbs, SmLunList pVldList)
        {
            // The LUN list is chosen the same way as in SetSmSqlConfig, so the same nDisk values
            // give the same targets.
            SmLunList luns = (pVldList != null && pVldList.rgVLDInfo != null) ? pVldList : ReadLunList();
            Dictionary<char, long> needed = new Dictionary<char, long>();
            foreach (SmSqlDatabases instance in pNewSvr.pDbs)
            {
                foreach (SmSqlDatabase db in instance.pDb)
                {
                    List<SmSqlDbLogFile> files = new List<SmSqlDbLogFile>(db.pLogFile);
                    foreach (SmSqlFileGroup group in db.pFileGroup)
                    {
                        files.AddRange(group.pDbFile);
                    }
                    foreach (SmSqlDbLogFile file in files)
                    {
                        string target = TargetPath(file, luns);
                        string source = SMSQLPaths.Resolve(file.wszFilePath);
                        // A file is counted only when it moves and its source exists. Two files of
                        // 3 GB and 2 GB moving to F add up to 5 GB needed on F.
                        if (!String.Equals(target, file.wszFilePath, StringComparison.OrdinalIgnoreCase) && File.Exists(source))
                        {
                            char drive = Char.ToUpperInvariant(target[0]);
                            needed[drive] = (needed.ContainsKey(drive) ? needed[drive] : 0) + new FileInfo(source).Length;
                        }
                    }
                }
            }
            foreach (KeyValuePair<char, long> drive in needed)
            {
                string folder = SMSQLPaths.Resolve(drive.Key + ":\\");
                // The free space is that of the volume holding the resolved drive folder, or of
                // the drives root when that folder is missing. Letters that resolve to one real
                // volume are each checked against its whole free space separately.
                long free = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(Directory.Exists(folder) ? folder : SMSQLPaths.DrivesRoot))).AvailableFreeSpace;
                if (drive.Value > free)
                {
                    throw SmFault(E_FAIL, String.Format("Drive {0}: has {1} bytes free; the databases moved there need {2}.", drive.Key, free, drive.Value));
                }
            }
        }

        /// <summary>
        /// Per instance of the new configuration: the most databases that share one LUN (they are
        /// backed up together), and the worker threads the instance has and uses now.
        /// </summary>
        public void GetConcurrentMaxDbCount(ref SmSqlInstances pNewSvrs, SmLunList pVldList)
        {
            // The instances are updated in place; pNewSvrs itself is not replaced.
            foreach (SmSqlDatabases instance in pNewSvrs.pDbs)
            {
                Dictionary<int, int> databasesPerLun = new Dictionary<int, int>();
                foreach (SmSqlDatabase db in instance.pDb)
                {
                    // Only data files count here, and files that are not on a LUN (-1) are
                    // skipped.
                    List<int> disks = new List<int>();
                    foreach (SmSqlFileGroup group in db.pFileGroup)
                    {
                        foreach (SmSqlDbLogFile file in group.pDbFile)
                        {
                            if (file.nDisk >= 0 && !disks.Contains(file.nDisk))
                            {
                                disks.Add(file.nDisk);
                            }
                        }
                    }
                    foreach (int disk in disks)
                    {
                        // Each database counts once per LUN it uses. If db1 is on LUNs 0 and 1 and
                        // db2 is on LUN 0, the counts are {0:2, 1:1} and the most is 2.
                        databasesPerLun[disk] = (databasesPerLun.ContainsKey(disk) ? databasesPerLun[disk] : 0) + 1;
                    }
                }
                uint most = 0;
                foreach (int count in databasesPerLun.Values)
                {
                    most = Math.Max(most, (uint)count);
                }
                instance.lMaxVolDbCount = most;
                // An instance with no server name keeps its thread and service fields unchanged.
                if (String.IsNullOrEmpty(instance.wszServer))
                {
                    continue;
                }
                using (CSmSqlSMO smo = ConnectSession())
                {
                    int maxThreads = 0, currentThreads = 0;
                    string serviceName = null;
                    // The thread counts come from the session's connection, while the service name
                    // is asked for by instance.wszServer.
                    smo.GetMaxWorkerThread(ref maxThreads, ref currentThreads);
                    smo.GetServiceName(instance.wszServer, ref serviceName);
                    instance.lMaxWorkThread = maxThreads;
                    instance.lCurrentThread = currentThreads;
                    instance.wszServiceName = serviceName;
                    smo.Disconnect();
                }
            }
        }
    }
}
