/*
 * Keeps, per SnapMirror source volume, the destination chosen for verification in an XML list in
 * the data folder. Also lists the storage's dataset policies, moves backups between management
 * groups by renaming their snapshot, and checks an exported control file against this server.
 * ValidateConfigure reads the file and copies the requested settings sections through Take. For
 * the storage section it deep-copies GetSmSqlConfig's present layout and overlays the file's
 * SnapInfo paths and per-file LUN indexes. It collects every problem before failing once.
 * GetFlexCloneDestVolumes reads the choices that SetNewSelectedDestVolumes writes under the
 * settings lock. Both retention entry points find a backup record and hand it to
 * ChangeManagementGroup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using SMFW;
using SmSDBroker;
using SMSQLClientCommon;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// The rest of the configure operations: checking an imported control file against this
    /// server, the storage's dataset policies, moving a backup set to another management group, and
    /// the SnapMirror destination volumes chosen for verification (kept in
    /// snapmirror-destinations.xml in the service's data folder).
    /// </summary>
    public partial class SMSQLService
    {
        /// <summary>
        /// The path is built again on each access from m_dataFolder.
        /// </summary>
        private string SelectedDestVolumesFile
        {
            get { return Path.Combine(m_dataFolder, "snapmirror-destinations.xml"); }
        }

        /// <summary>
        /// A missing file gives an empty list. A file that is not a serialized list makes the
        /// XmlSerializer throw.
        /// </summary>
        private List<SmwSrcDestVolume> LoadSelectedDestVolumes()
        {
            if (!File.Exists(SelectedDestVolumesFile))
            {
                return new List<SmwSrcDestVolume>();
            }
            using (FileStream stream = File.OpenRead(SelectedDestVolumesFile))
            {
                return (List<SmwSrcDestVolume>)new XmlSerializer(typeof(List<SmwSrcDestVolume>)).Deserialize(stream);
            }
        }

        #region ISMSQLVerify

        /// <summary>
        /// The volumes of the LUNs (lunList, else this host's) that have SnapMirror destinations,
        /// each with its destinations and the one chosen for verification: the one
        /// SetNewSelectedDestVolumes recorded while it is still a destination, else the first.
        /// </summary>
        public void GetFlexCloneDestVolumes(out SmSqlSnapMirrorVolume[] ppSnapMirrorVolumes, SmLunList lunList, bool bGetMirror, bool bGetVault)
        {
            // As in the configuration methods, a caller's list is used only when it carries LUNs.
            SmLunList luns = (lunList != null && lunList.rgVLDInfo != null) ? lunList : ReadLunList();
            List<string> volumes = new List<string>();
            List<string> filers = new List<string>();
            foreach (SmLunInfo lun in luns.rgVLDInfo)
            {
                // Volume names are deduplicated case-insensitively. filers is kept parallel, so
                // filers[i] is the server of volumes[i]; a volume seen on two servers is listed
                // once, with the first server.
                if (!String.IsNullOrEmpty(lun.strVolName) && !volumes.Exists(delegate(string v) { return String.Equals(v, lun.strVolName, StringComparison.OrdinalIgnoreCase); }))
                {
                    volumes.Add(lun.strVolName);
                    filers.Add(lun.strServer);
                }
            }
            List<SnapMirrorSource> sources = new List<SnapMirrorSource>();
            // With no volumes there is no broker call, and the result is empty.
            if (volumes.Count > 0)
            {
                List<string> errors = new List<string>();
                using (CSmSDSnapShot broker = NewBroker(SessionOperation(), errors))
                {
                    if (!broker.SDGetSnapmirrorDestinations(volumes, filers, ref sources))
                    {
                        // errors, handed to NewBroker, supplies the broker's messages that are
                        // joined into the fault text.
                        throw SmFault(E_FAIL, "Failed to get the SnapMirror destinations of " + String.Join(", ", volumes.ToArray()) + ". " + String.Join(" ", errors.ToArray()));
                    }
                }
            }
            List<SmwSrcDestVolume> selected = LoadSelectedDestVolumes();
            List<SmSqlSnapMirrorVolume> result = new List<SmSqlSnapMirrorVolume>();
            foreach (SnapMirrorSource source in sources)
            {
                SmSqlSnapMirrorVolume volume = new SmSqlSnapMirrorVolume();
                volume.SourceFilerVolName = new SmwFilerVolumeName();
                volume.SourceFilerVolName.strFilerName = source.SourceServer;
                volume.SourceFilerVolName.strVolName = source.SourceVolume;
                foreach (SnapMirrorDestination dest in source.pDestinations)
                {
                    // A destination that is the source volume itself is dropped from the list.
                    if (String.Equals(dest.DestinationVolume, source.SourceVolume, StringComparison.OrdinalIgnoreCase) && String.Equals(dest.DestinationServer, source.SourceServer, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    SmwFilerVolumeName destName = new SmwFilerVolumeName();
                    destName.strFilerName = dest.DestinationServer;
                    destName.strVolName = dest.DestinationVolume;
                    // Every state other than snapmirrored is reported as unknown.
                    destName.eSnapMirrorState = dest.SnapMirrorState == SmCommonData.EnumSnapMirrorState.SNAPMIRROR_STATE_SNAPMIRRORED ? EnumSnapMirrorState.SNAPMIRROR_STATE_SNAPMIRRORED : EnumSnapMirrorState.SNAPMIRROR_STATE_UNKNOWN;
                    volume.DestVolumeList.Add(destName);
                }
                // A source with no other destination is left out of the result.
                if (volume.DestVolumeList.Count == 0)
                {
                    continue;
                }
                SmwSrcDestVolume chosen = selected.Find(delegate(SmwSrcDestVolume s)
                {
                    return String.Equals(s.strSrcFiler, source.SourceServer, StringComparison.OrdinalIgnoreCase) && String.Equals(s.strSrcVolume, source.SourceVolume, StringComparison.OrdinalIgnoreCase);
                });
                // The recorded choice is matched by destination filer and volume. If nothing is
                // recorded, or the recorded destination is no longer listed, the index is -1 and
                // falls back to 0, the first destination.
                volume.SelectedDestVolNameIndex = (chosen == null) ? -1 : volume.DestVolumeList.FindIndex(delegate(SmwFilerVolumeName d)
                {
                    return String.Equals(d.strFilerName, chosen.strDestFiler, StringComparison.OrdinalIgnoreCase) && String.Equals(d.strVolName, chosen.strDestVolume, StringComparison.OrdinalIgnoreCase);
                });
                if (volume.SelectedDestVolNameIndex < 0)
                {
                    volume.SelectedDestVolNameIndex = 0;
                }
                volume.SelectedDestVolName = volume.DestVolumeList[volume.SelectedDestVolNameIndex];
                // Every LUN whose volume name equals the source volume adds its mount point, so
                // one volume can carry several LUNs.
                foreach (SmLunInfo lun in luns.rgVLDInfo)
                {
                    if (String.Equals(lun.strVolName, source.SourceVolume, StringComparison.OrdinalIgnoreCase))
                    {
                        SmSqlLunDB lunDb = new SmSqlLunDB();
                        lunDb.MountPoint = lun.strVLD;
                        volume.LunList.Add(lunDb);
                    }
                }
                result.Add(volume);
            }
            ppSnapMirrorVolumes = result.ToArray();
        }

        /// <summary>Records the destination volume chosen for each source volume in the list.</summary>
        public void SetNewSelectedDestVolumes(SmwSrcDestVolume[] pListSrcDestVol, string wszHost)
        {
            // Loading, merging and rewriting happen under m_settingsLock, so two concurrent saves
            // cannot overwrite each other's entries.
            lock (m_settingsLock)
            {
                List<SmwSrcDestVolume> selected = LoadSelectedDestVolumes();
                // A null list changes nothing, but the file is still rewritten with the entries it
                // already held.
                foreach (SmwSrcDestVolume volume in pListSrcDestVol ?? new SmwSrcDestVolume[0])
                {
                    if (volume == null || String.IsNullOrEmpty(volume.strSrcVolume))
                    {
                        continue;
                    }
                    // There is one entry per source filer and volume. A later entry for the same
                    // source, even one in this same array, replaces the earlier one.
                    selected.RemoveAll(delegate(SmwSrcDestVolume s)
                    {
                        return String.Equals(s.strSrcFiler, volume.strSrcFiler, StringComparison.OrdinalIgnoreCase) && String.Equals(s.strSrcVolume, volume.strSrcVolume, StringComparison.OrdinalIgnoreCase);
                    });
                    selected.Add(volume);
                }
                Directory.CreateDirectory(m_dataFolder);
                // File.Create truncates any existing file, so the file holds exactly the merged
                // list.
                using (FileStream stream = File.Create(SelectedDestVolumesFile))
                {
                    new XmlSerializer(typeof(List<SmwSrcDestVolume>)).Serialize(stream, selected);
                }
            }
        }

        #endregion

        #region ISMSQLConfigure

        /// <summary>The storage's protection policies (the storage service's dataset policies).</summary>
        public int ListDataSetPolicies(out SmeDataSetPolicyList pPolicyList)
        {
            List<string> names = new List<string>();
            List<string> descriptions = new List<string>();
            List<string> errors = new List<string>();
            using (CSmSDDataSet broker = new CSmSDDataSet())
            {
                // Only error events are collected; informational events are dropped.
                broker.ClientEvent += delegate(string message, bool bError)
                {
                    if (bError)
                    {
                        errors.Add(message);
                    }
                };
                if (!broker.DatasetGetAvailablePolicies(null, ref names, ref descriptions, false))
                {
                    throw SmFault(E_FAIL, "Failed to list the dataset protection policies. " + String.Join(" ", errors.ToArray()));
                }
            }
            pPolicyList = new SmeDataSetPolicyList();
            pPolicyList.rgPolicy = new SmeDataSetPolicy[names.Count];
            for (int i = 0; i < names.Count; i++)
            {
                pPolicyList.rgPolicy[i] = new SmeDataSetPolicy();
                pPolicyList.rgPolicy[i].strPolicyName = names[i];
                // When the broker returns fewer descriptions than names, the remaining policies
                // get an empty description.
                pPolicyList.rgPolicy[i].strPolicyDescription = i < descriptions.Count ? descriptions[i] : String.Empty;
            }
            pPolicyList.nPolicyCount = names.Count;
            // On success the result is always 0; any failure is thrown as a fault instead.
            return 0;
        }

        /// <summary>Moves the backup set pDataInfo names (its snapshot in its SnapInfo directory) to the new management group.</summary>
        public void ChangeBackupRetentionLevel(SmSqlBackupDataInfo pDataInfo, EnumRetentionType nNewRetent, EnumRetentionType nOldRetent)
        {
            // The backup is matched by snapshot name, case-insensitively, and the first record
            // found is used.
            SMSQLBackupSetRecord set = SMSQLSnapInfo.Read(pDataInfo.wszSIFDir).Find(delegate(SMSQLBackupSetRecord r)
            {
                return String.Equals(r.SnapshotName, pDataInfo.wszSnapshot, StringComparison.OrdinalIgnoreCase);
            });
            if (set == null)
            {
                throw SmFault(SMSQLHResult.SMSQLERR_RESTORE_GETSET_NOSIF, String.Format("The backup {0} is not in the SnapInfo directory {1}.", pDataInfo.wszSnapshot, pDataInfo.wszSIFDir));
            }
            ChangeManagementGroup(set, nNewRetent);
        }

        /// <summary>
        /// The same for a backup named by its folder in the SnapInfo directory
        /// (&lt;database's SnapInfo directory&gt;\FG__\StreamFullBackup\&lt;time&gt;__&lt;database&gt;) and its time stamp.
        /// </summary>
        public void ChangeStreamBackRetentionLevel(string wszBackupPath, string wszServer, string wszDbName, string wszTimeStamp, string wszHost, EnumRetentionType nOldRetent, EnumRetentionType nNewRetent)
        {
            // For "S:\\SnapInfo\\db1\\FG__\\StreamFullBackup\\x__db1", the directory read is
            // "S:\\SnapInfo\\db1". A path without "\\FG__\\" is used whole.
            int fgDir = (wszBackupPath ?? String.Empty).IndexOf(@"\FG__\", StringComparison.OrdinalIgnoreCase);
            string dbSifDir = (fgDir < 0) ? wszBackupPath : wszBackupPath.Substring(0, fgDir);
            // A time stamp longer than one character loses its first character before the match. A
            // shorter one is kept as it is, and null stays null.
            string timeStamp = (wszTimeStamp ?? String.Empty).Length > 1 ? wszTimeStamp.Substring(1) : wszTimeStamp;
            // The time stamp match is exact and case-sensitive.
            SMSQLBackupSetRecord set = SMSQLSnapInfo.Read(dbSifDir).Find(delegate(SMSQLBackupSetRecord r) { return r.TimeStamp == timeStamp; });
            if (set == null)
            {
                throw SmFault(SMSQLHResult.SMSQLERR_RESTORE_GETSET_NOSIF, String.Format("The backup of database [{0}] at {1} is not in the SnapInfo directory {2}.", wszDbName, timeStamp, dbSifDir));
            }
            ChangeManagementGroup(set, nNewRetent);
        }

        /// <summary>
        /// A backup's management group is the suffix of its snapshot's name: the snapshot is renamed
        /// on its LUNs to the name of its time in the new group, and the records of every database
        /// it holds follow.
        /// </summary>
        private void ChangeManagementGroup(SMSQLBackupSetRecord set, EnumRetentionType newRetention)
        {
            // The operation is taken before the early return, so it is fetched even when nothing
            // changes.
            SMSQLOperation op = SessionOperation();
            // If the backup is already in the requested group, nothing is renamed or rewritten.
            if (set.RetentionType == newRetention)
            {
                return;
            }
            string newName = SmRetentionTypeHelper.SnapshotName(set.Host, set.TimeStamp, newRetention);
            // The monthly group's name carries an extra suffix after the name that SnapshotName
            // builds.
            if (newRetention == EnumRetentionType.eRetentMonthly)
            {
                newName += SMSQLKeyStringsBase.TEXT_RETENT_SS_MONTHLY;
            }
            // The records of every database that shares this snapshot, each paired with the key
            // that SMSQLSnapInfo.Write takes for it.
            List<KeyValuePair<string, SMSQLBackupSetRecord>> sets = SetsOfSnapshot(set.Instance, set.SnapshotName);
            List<string> luns = new List<string>(set.Luns);
            foreach (KeyValuePair<string, SMSQLBackupSetRecord> coSet in sets)
            {
                // The LUN list becomes the union of all the sets' LUNs, with no name added twice.
                // This makes the rename cover every LUN the shared snapshot is on.
                luns.AddRange(coSet.Value.Luns.FindAll(delegate(string l) { return !luns.Contains(l); }));
            }
            List<string> errors = new List<string>();
            using (CSmSDSnapShot broker = NewBroker(op, errors))
            {
                // The snapshot is renamed before any record is rewritten. If the rename fails, the
                // records keep the old name and group.
                if (!broker.RenameSDSnapshot(luns, set.SnapshotName, newName))
                {
                    throw SmFault(E_FAIL, String.Format("Failed to rename snapshot {0} to {1}. {2}", set.SnapshotName, newName, String.Join(" ", errors.ToArray())));
                }
            }
            foreach (KeyValuePair<string, SMSQLBackupSetRecord> coSet in sets)
            {
                coSet.Value.SnapshotName = newName;
                coSet.Value.RetentionType = newRetention;
                coSet.Value.NamingType = SMSQLBackupSetRecord.NamingTypeOf(newRetention, false);
                SMSQLSnapInfo.Write(coSet.Key, coSet.Value);
            }
            op.Text(String.Format("Backup {0} is renamed {1}.", set.SnapshotName, newName));
        }

        /// <summary>
        /// Checks a control file (an exported SMSQLCONFIG document) against this server for the
        /// sections uSections asks: the settings sections come back in commonConfig; the storage
        /// layout comes back as the present configuration (pOldSvr, pOldMDBs, pVldList) and the
        /// configuration the file asks (pNewSvr, pNewMDBs), which SetSmSqlConfig then carries out.
        /// Every database of the file must be on the instance, and its files and SnapInfo directory
        /// on LUNs unless bAllowLocal. Each problem goes to the client; any gives the fault.
        /// </summary>
        public void ValidateConfigure(string strServer, string strHost, uint uSections, string strXmlConfig, SmwVerifyInfoOnClient verifyInfoClient, SmwBackupSettingsOnClient bkupSettingsClient, bool bAllowLocal, string strLogin, string strPasswd, out SmwCommonConfigure commonConfig, out SmSqlInstances pOldSvr, out SmSqlInstances pNewSvr, out SmSqlSnapInfosMultiDbPerDisk pOldMDBs, out SmSqlSnapInfosMultiDbPerDisk pNewMDBs, out SmLunList pVldList, out SmSqlSnapMirrorVolume[] pSnapMirrorVolumeList)
        {
            BeginOperation();
            CONTROL_FILE_SECTION sections = (CONTROL_FILE_SECTION)uSections;
            SmSqlConfigure file;
            try
            {
                // A null control file is read as an empty string, which fails to deserialize and
                // ends in the fault below.
                file = (SmSqlConfigure)new XmlSerializer(typeof(SmSqlConfigure)).Deserialize(new StringReader(strXmlConfig ?? String.Empty));
            }
            catch (InvalidOperationException e)
            {
                // The inner exception usually names the XML problem more precisely, so its message
                // is preferred when there is one.
                string message = "The control file is not a SnapManager configuration. " + (e.InnerException != null ? e.InnerException.Message : e.Message);
                NotifyClient(message, unchecked((int)E_FAIL), 0);
                throw SmFault(E_FAIL, message);
            }
            List<string> errors = new List<string>();
            bool found = false;

            commonConfig = null;
            SmwCommonConfigure given = file.commonConfig;
            if (given != null)
            {
                commonConfig = new SmwCommonConfigure();
                // The non-short-circuit |= makes every Take run, so all requested sections are
                // copied even after one has been found.
                found |= Take(sections, CONTROL_FILE_SECTION.NOTIFICATION, given.notifyInfo, ref commonConfig.notifyInfo);
                found |= Take(sections, CONTROL_FILE_SECTION.VERIFICATION, given.verifyInfo, ref commonConfig.verifyInfo);
                found |= Take(sections, CONTROL_FILE_SECTION.REPORT, given.reportFolder, ref commonConfig.reportFolder);
                found |= Take(sections, CONTROL_FILE_SECTION.MONITORING, given.monitorSettings, ref commonConfig.monitorSettings);
                found |= Take(sections, CONTROL_FILE_SECTION.BACKUP, given.backupSettings, ref commonConfig.backupSettings);
                found |= Take(sections, CONTROL_FILE_SECTION.SNAPMIRROR, given.snapMirrorList, ref commonConfig.snapMirrorList);
                // The scheduled job list is taken when either the scheduled-job or the clone-job
                // flag is asked for.
                found |= Take(sections, CONTROL_FILE_SECTION.SCHEDULEDJOB | CONTROL_FILE_SECTION.CLONEJOB, given.smScheduledJobList, ref commonConfig.smScheduledJobList);
                found |= Take(sections, CONTROL_FILE_SECTION.RUNCOMMAND, given.runcmdSettings, ref commonConfig.runcmdSettings);
                // The client-side verification and backup settings fill in only when the file's
                // section lacks them.
                if (commonConfig.verifyInfo != null && commonConfig.verifyInfo.verifyInfoClient == null)
                {
                    commonConfig.verifyInfo.verifyInfoClient = verifyInfoClient;
                }
                if (commonConfig.backupSettings != null && commonConfig.backupSettings.bkupSettingsClient == null)
                {
                    commonConfig.backupSettings.bkupSettingsClient = bkupSettingsClient;
                }
            }

            pOldSvr = null;
            pNewSvr = null;
            pOldMDBs = null;
            pNewMDBs = null;
            pVldList = null;
            if ((sections & CONTROL_FILE_SECTION.STORAGE) != 0 && file.sqlInstances != null && file.sqlInstances.pDbs != null)
            {
                found = true;
                GetSmSqlConfig(out pOldSvr, out pVldList, out pOldMDBs);
                // Deep copies let pNewSvr and pNewMDBs be edited while pOldSvr and pOldMDBs still
                // describe the present state.
                pNewSvr = Copy(pOldSvr);
                pNewMDBs = Copy(pOldMDBs);
                // Only a positive job count in the file replaces the present one.
                if (file.sqlInstances.nMaxDbJob > 0)
                {
                    pNewSvr.nMaxDbJob = file.sqlInstances.nMaxDbJob;
                }
                foreach (SmSqlDatabasesForSerialization fileInstance in file.sqlInstances.pDbs)
                {
                    // Instances are matched on the part after the backslash only. "HOST\\SQL1"
                    // matches "OTHER\\SQL1", and two names without a backslash match as default
                    // instances.
                    SmSqlDatabases instance = Array.Find(pNewSvr.pDbs, delegate(SmSqlDatabases i) { return String.Equals(InstancePart(i.wszServer), InstancePart(fileInstance.sqlInstanceName), StringComparison.OrdinalIgnoreCase); });
                    if (instance == null)
                    {
                        errors.Add(String.Format("SQL Server instance {0} of the control file is not on server {1}.", fileInstance.sqlInstanceName, strServer));
                        continue;
                    }
                    ApplyFileInstance(fileInstance, instance, pVldList, bAllowLocal, errors);
                }
            }

            pSnapMirrorVolumeList = null;
            if ((sections & CONTROL_FILE_SECTION.SNAPMIRROR) != 0 && commonConfig != null && commonConfig.snapMirrorList != null)
            {
                // pVldList is still null when the storage section was not asked for, and
                // GetFlexCloneDestVolumes then reads this host's LUNs itself.
                GetFlexCloneDestVolumes(out pSnapMirrorVolumeList, pVldList, true, true);
            }

            if (!found)
            {
                errors.Add("The control file holds none of the sections asked for.");
            }
            foreach (string error in errors)
            {
                NotifyClient(error, unchecked((int)E_FAIL), 0);
            }
            // Every error is reported to the client first, and then a single fault carries them
            // all.
            if (errors.Count > 0)
            {
                throw SmFault(E_FAIL, String.Join(" ", errors.ToArray()));
            }
            NotifyClient("The control file is valid for this server.", 0, 0);
        }

        /// <summary>Takes a section of the file when it is asked for; true when it was there to take.</summary>
        private static bool Take<T>(CONTROL_FILE_SECTION asked, CONTROL_FILE_SECTION section, T value, ref T target) where T : class
        {
            // A section that is not asked for, or that is missing from the file, leaves the target
            // untouched and returns false.
            if ((asked & section) == 0 || value == null)
            {
                return false;
            }
            target = value;
            return true;
        }

        /// <summary>The instance's name without its host: "" for a default instance.</summary>
        private static string InstancePart(string server)
        {
            // "HOST\\SQL1" gives "SQL1", while "HOST" and null both give "".
            int slash = (server ?? String.Empty).IndexOf('\\');
            return slash < 0 ? String.Empty : server.Substring(slash + 1);
        }

        private static T Copy<T>(T value)
        {
            // A round trip through DataContractSerializer gives an independent copy of the whole
            // object graph, so T must be serializable by it.
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        /// <summary>
        /// Puts the file's layout on the instance's databases: each file's LUN (nDisk) is the one its
        /// path in the file is on (SetSmSqlConfig moves it there); the SnapInfo directories are the file's.
        /// </summary>
        private static void ApplyFileInstance(SmSqlDatabasesForSerialization fileInstance, SmSqlDatabases instance, SmLunList luns, bool allowLocal, List<string> errors)
        {
            // The instance's default SnapInfo path is taken from the file even when the check
            // records an error for it.
            if (!String.IsNullOrEmpty(fileInstance.sqlInstanceSIF))
            {
                CheckOnLun(luns, fileInstance.sqlInstanceSIF, "The SnapInfo directory of instance " + instance.wszServer, allowLocal, errors);
                instance.wszDefaultSIF = fileInstance.sqlInstanceSIF;
            }
            // Missing lists in the file are read as empty, and each element is cast to its
            // serialization type as it is read.
            foreach (SmSqlDatabaseForSerialization fileDb in fileInstance.pDb ?? new ArrayList())
            {
                // Databases are matched by name, case-insensitively.
                SmSqlDatabase db = Array.Find(instance.pDb, delegate(SmSqlDatabase d) { return String.Equals(d.wszDbName, fileDb.wszDbName, StringComparison.OrdinalIgnoreCase); });
                if (db == null)
                {
                    errors.Add(String.Format("Database [{0}] of the control file is not on instance {1}.", fileDb.wszDbName, instance.wszServer));
                    continue;
                }
                if (!String.IsNullOrEmpty(fileDb.wszSIFPath))
                {
                    CheckOnLun(luns, fileDb.wszSIFPath, String.Format("The SnapInfo directory of database [{0}]", db.wszDbName), allowLocal, errors);
                    db.wszSIFPath = fileDb.wszSIFPath;
                }
                List<SmSqlDbLogFile> dbFiles = new List<SmSqlDbLogFile>(db.pLogFile);
                foreach (SmSqlFileGroup group in db.pFileGroup)
                {
                    dbFiles.AddRange(group.pDbFile);
                }
                List<SmSqlDbLogFileForSerialization> fileFiles = new List<SmSqlDbLogFileForSerialization>();
                foreach (SmSqlFileGroupForSerialization group in fileDb.pFileGroup ?? new ArrayList())
                {
                    foreach (SmSqlDbLogFileForSerialization f in group.pDbFile ?? new ArrayList())
                    {
                        fileFiles.Add(f);
                    }
                }
                foreach (SmSqlDbLogFileForSerialization f in fileDb.pLogFile ?? new ArrayList())
                {
                    fileFiles.Add(f);
                }
                foreach (SmSqlDbLogFileForSerialization fileFile in fileFiles)
                {
                    // Files are matched by logical file name, case-insensitively. A file of the
                    // database that the control file does not list keeps its present LUN.
                    SmSqlDbLogFile dbFile = dbFiles.Find(delegate(SmSqlDbLogFile d) { return String.Equals(d.wszFileName, fileFile.wszFileName, StringComparison.OrdinalIgnoreCase); });
                    if (dbFile == null)
                    {
                        errors.Add(String.Format("Database [{0}] has no file {1}.", db.wszDbName, fileFile.wszFileName));
                        continue;
                    }
                    CheckOnLun(luns, fileFile.wszFilePath, String.Format("File {0} of database [{1}]", fileFile.wszFileName, db.wszDbName), allowLocal, errors);
                    // A path that is not on any LUN sets nDisk to -1, which is allowed only with
                    // bAllowLocal. TargetPath then leaves that file where it is.
                    dbFile.nDisk = LunIndex(luns, fileFile.wszFilePath);
                }
            }
        }

        /// <summary>A path not on one of the LUNs is an error, unless local disks are allowed.</summary>
        private static void CheckOnLun(SmLunList luns, string path, string what, bool allowLocal, List<string> errors)
        {
            // Paths on LUNs are never errors. Paths that are not on a LUN are errors only when
            // local disks are not allowed.
            if (LunIndex(luns, path) < 0 && !allowLocal)
            {
                errors.Add(String.Format("{0}, {1}, is not on a LUN.", what, path));
            }
        }

        #endregion
    }
}
