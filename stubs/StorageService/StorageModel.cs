// Stand-in for the storage systems behind the storage service: the real state the stand-in works on.
// A LUN is a folder under the shared drives folder (X:\ is folder X, \\server\share is UNC/server/share);
// its volume is named after it. A snapshot is a copy of the LUN's files under the data folder, with
// an .info file beside it; clones (connected snapshots), mirror relationships with their retention
// rules, and the autosupport log are files in the data folder too.
namespace StorageService
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;

    public static class SDErrors
    {
        public const int Ok = 0;
        public const int NotFound = 2;
        public const int Exists = 3;
        public const int Invalid = 4;
        public const int Failed = 5;
        public const int NotSupported = 6;
        public const int DatasetNotFound = 300;
    }

    /// <summary>
    /// A failed storage operation, with the error code the service reports.
    /// </summary>
    public class StorageException : Exception
    {
        public int Code { get; private set; }

        public StorageException(int code, string message) : base(message)
        {
            Code = code;
        }
    }

    public class SnapshotInfo
    {
        public string SystemName;
        public string Volume;
        public string Name;
        public string Lun;
        public string VersionUuid;
        public string Label;
        public DateTime Created;
    }

    public class CloneRecord
    {
        public string MountPath;
        public string SourceVolume;
        public string Snapshot;
        public bool Split;
    }

    public class RetentionRuleRecord
    {
        public string SnapLabel;
        public string Keep;
        public bool? Preserve;
        public string Policy;
    }

    public class MirrorRecord
    {
        public string SourceSystem;
        public string SourceVolume;
        public string DestinationSystem;
        public string DestinationVolume;
        public string Type = "mirror";
        public string LastSnapshot;
        public DateTime LastTransfer;
        public bool Transferring;
        public List<RetentionRuleRecord> Rules = new List<RetentionRuleRecord>();
    }

    public class StorageModel
    {
        private readonly object m_lock = new object();

        public string DrivesRoot { get; private set; }
        public string DataRoot { get; private set; }
        public string SystemName { get; private set; }

        public StorageModel(string drivesRoot, string dataRoot, string systemName)
        {
            DrivesRoot = Path.GetFullPath(drivesRoot);
            DataRoot = Path.GetFullPath(dataRoot);
            SystemName = systemName;
            Directory.CreateDirectory(DrivesRoot);
            Directory.CreateDirectory(Path.Combine(DataRoot, "snapshots"));
        }

        public object Lock
        {
            get { return m_lock; }
        }

        #region Paths

        private static string[] Parts(string winPath)
        {
            return winPath.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The folder of a Windows path: X:\a\b is DrivesRoot/X/a/b, \\srv\share\a is
        /// DrivesRoot/UNC/srv/share/a.
        /// </summary>
        public string MapPath(string winPath)
        {
            if (string.IsNullOrEmpty(winPath))
                throw new StorageException(SDErrors.Invalid, "No path given.");
            string[] parts = Parts(winPath);
            string root;
            if (winPath.StartsWith("\\\\"))
                root = Path.Combine(DrivesRoot, "UNC");
            else if (winPath.Length >= 2 && winPath[1] == ':' && char.IsLetter(winPath[0]))
            {
                root = Path.Combine(DrivesRoot, char.ToUpperInvariant(winPath[0]).ToString());
                parts[0] = parts[0].Substring(2);
                parts = parts.Where(p => p.Length > 0).ToArray();
            }
            else
                throw new StorageException(SDErrors.Invalid, string.Format("'{0}' is not a drive or share path.", winPath));
            return parts.Length == 0 ? root : Path.Combine(root, Path.Combine(parts));
        }

        private static string Normalize(string winPath)
        {
            string s = winPath.Replace('/', '\\');
            if (s.Length == 1 && char.IsLetter(s[0]))
                s += ":";
            if (!s.EndsWith("\\"))
                s += "\\";
            if (s.Length >= 2 && s[1] == ':')
                s = char.ToUpperInvariant(s[0]) + s.Substring(1);
            return s;
        }

        /// <summary>
        /// The LUN holding a path: a connected clone whose mount path contains it, else the share
        /// root for a UNC path, else the drive root.
        /// </summary>
        public string LunOf(string winPath)
        {
            string path = Normalize(winPath);
            CloneRecord clone = LoadClones()
                .Where(c => path.StartsWith(Normalize(c.MountPath), StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(c => c.MountPath.Length).FirstOrDefault();
            if (clone != null)
                return Normalize(clone.MountPath);
            if (path.StartsWith("\\\\"))
            {
                string[] parts = Parts(path);
                if (parts.Length < 2)
                    throw new StorageException(SDErrors.Invalid, string.Format("'{0}' is not a share path.", winPath));
                return string.Format("\\\\{0}\\{1}\\", parts[0], parts[1]);
            }
            if (path.Length >= 2 && path[1] == ':')
                return path.Substring(0, 3);
            throw new StorageException(SDErrors.Invalid, string.Format("'{0}' is not a drive or share path.", winPath));
        }

        public bool IsLun(string winPath)
        {
            return string.Equals(LunOf(winPath), Normalize(winPath), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The volume a LUN is on: vol_ and the LUN path with its separators as underscores.
        /// </summary>
        public string VolumeOf(string lun)
        {
            string name = new string(Normalize(lun).Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray()).Trim('_');
            return "vol_" + name;
        }

        #endregion

        #region Files

        private static void CopyDirectory(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(source))
                CopyDirectory(dir, Path.Combine(target, Path.GetFileName(dir)));
        }

        private static void ClearDirectory(string dir)
        {
            foreach (string file in Directory.GetFiles(dir))
                File.Delete(file);
            foreach (string sub in Directory.GetDirectories(dir))
                Directory.Delete(sub, true);
        }

        private static long DirectorySize(string dir)
        {
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length) : 0;
        }

        private T LoadRecords<T>(string name) where T : new()
        {
            string file = Path.Combine(DataRoot, name);
            if (!File.Exists(file))
                return new T();
            using (FileStream stream = File.OpenRead(file))
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }

        private void SaveRecords<T>(string name, T records)
        {
            string file = Path.Combine(DataRoot, name);
            using (FileStream stream = File.Create(file))
                new XmlSerializer(typeof(T)).Serialize(stream, records);
        }

        public List<CloneRecord> LoadClones()
        {
            return LoadRecords<List<CloneRecord>>("clones.xml");
        }

        public List<MirrorRecord> LoadMirrors()
        {
            return LoadRecords<List<MirrorRecord>>("snapmirror.xml");
        }

        public void SaveMirrors(List<MirrorRecord> mirrors)
        {
            SaveRecords("snapmirror.xml", mirrors);
        }

        #endregion

        #region Snapshots

        private string SnapshotDir(string volume, string name)
        {
            return Path.Combine(DataRoot, "snapshots", volume, name);
        }

        private static void CheckName(string name)
        {
            if (string.IsNullOrEmpty(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.StartsWith("."))
                throw new StorageException(SDErrors.Invalid, string.Format("'{0}' is not a valid snapshot name.", name));
        }

        private void WriteInfo(SnapshotInfo info)
        {
            File.WriteAllLines(SnapshotDir(info.Volume, info.Name) + ".info", new[]
            {
                "Lun=" + info.Lun,
                "VersionUuid=" + info.VersionUuid,
                "Label=" + (info.Label ?? ""),
                "Created=" + info.Created.ToString("o"),
            });
        }

        private SnapshotInfo ReadInfo(string volume, string name)
        {
            string file = SnapshotDir(volume, name) + ".info";
            if (!File.Exists(file) || !Directory.Exists(SnapshotDir(volume, name)))
                return null;
            Dictionary<string, string> values = File.ReadAllLines(file).Where(l => l.Contains('='))
                .ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
            return new SnapshotInfo
            {
                SystemName = SystemName,
                Volume = volume,
                Name = name,
                Lun = values["Lun"],
                VersionUuid = values["VersionUuid"],
                Label = values["Label"],
                Created = DateTime.Parse(values["Created"], null, System.Globalization.DateTimeStyles.RoundtripKind),
            };
        }

        /// <summary>
        /// The snapshots of a volume, oldest first.
        /// </summary>
        public List<SnapshotInfo> ListSnapshots(string volume)
        {
            string dir = Path.Combine(DataRoot, "snapshots", volume);
            if (!Directory.Exists(dir))
                return new List<SnapshotInfo>();
            return Directory.GetDirectories(dir).Select(d => ReadInfo(volume, Path.GetFileName(d)))
                .Where(i => i != null).OrderBy(i => i.Created).ToList();
        }

        public List<string> ListVolumes()
        {
            string dir = Path.Combine(DataRoot, "snapshots");
            return Directory.GetDirectories(dir).Select(Path.GetFileName).ToList();
        }

        /// <summary>
        /// Snapshot names are matched without regard to case, as on the storage systems.
        /// </summary>
        public SnapshotInfo FindSnapshot(string volume, string name)
        {
            string dir = Path.Combine(DataRoot, "snapshots", volume ?? "");
            string actual = Directory.Exists(dir) && !string.IsNullOrEmpty(name)
                ? Directory.GetDirectories(dir).Select(Path.GetFileName).FirstOrDefault(d => string.Equals(d, name, StringComparison.OrdinalIgnoreCase))
                : null;
            SnapshotInfo info = actual != null ? ReadInfo(volume, actual) : null;
            if (info == null)
                throw new StorageException(SDErrors.NotFound, string.Format("Snapshot '{0}' does not exist on volume '{1}'.", name, volume));
            return info;
        }

        /// <summary>
        /// Copies the files of the LUN holding the resource into a new snapshot of its volume.
        /// </summary>
        public SnapshotInfo CreateSnapshot(string resource, string name)
        {
            CheckName(name);
            string lun = LunOf(resource);
            string volume = VolumeOf(lun);
            string source = MapPath(lun);
            if (!Directory.Exists(source))
                throw new StorageException(SDErrors.NotFound, string.Format("LUN '{0}' does not exist.", lun));
            string target = SnapshotDir(volume, name);
            if (ListSnapshots(volume).Any(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase)))
                throw new StorageException(SDErrors.Exists, string.Format("Snapshot '{0}' already exists on volume '{1}'.", name, volume));
            CopyDirectory(source, target);
            SnapshotInfo info = new SnapshotInfo
            {
                SystemName = SystemName,
                Volume = volume,
                Name = name,
                Lun = lun,
                VersionUuid = Guid.NewGuid().ToString(),
                Created = DateTime.UtcNow,
            };
            WriteInfo(info);
            return info;
        }

        public void DeleteSnapshot(string volume, string name)
        {
            name = FindSnapshot(volume, name).Name;
            if (LoadClones().Any(c => c.SourceVolume == volume && c.Snapshot == name && !c.Split))
                throw new StorageException(SDErrors.Failed, string.Format("Snapshot '{0}' on volume '{1}' is connected; disconnect or split its clone first.", name, volume));
            Directory.Delete(SnapshotDir(volume, name), true);
            File.Delete(SnapshotDir(volume, name) + ".info");
        }

        public SnapshotInfo RenameSnapshot(string volume, string name, string newName)
        {
            CheckName(newName);
            SnapshotInfo info = FindSnapshot(volume, name);
            name = info.Name;
            if (ListSnapshots(volume).Any(i => string.Equals(i.Name, newName, StringComparison.OrdinalIgnoreCase) && i.Name != name))
                throw new StorageException(SDErrors.Exists, string.Format("Snapshot '{0}' already exists on volume '{1}'.", newName, volume));
            Directory.Move(SnapshotDir(volume, name), SnapshotDir(volume, newName));
            File.Move(SnapshotDir(volume, name) + ".info", SnapshotDir(volume, newName) + ".info");
            info.Name = newName;
            return info;
        }

        public void SetLabel(string volume, string name, string label)
        {
            SnapshotInfo info = FindSnapshot(volume, name);
            info.Label = label;
            WriteInfo(info);
        }

        /// <summary>
        /// Puts the LUN back as it was in the snapshot: its files are replaced by the snapshot's.
        /// </summary>
        public void RestoreLun(string volume, string name)
        {
            SnapshotInfo info = FindSnapshot(volume, name);
            string target = MapPath(info.Lun);
            Directory.CreateDirectory(target);
            ClearDirectory(target);
            CopyDirectory(SnapshotDir(volume, info.Name), target);
        }

        /// <summary>
        /// Copies one file back from the snapshot of the LUN that holds it.
        /// </summary>
        public void RestoreFile(string volume, string name, string file)
        {
            SnapshotInfo info = FindSnapshot(volume, name);
            string lun = LunOf(file);
            if (!string.Equals(lun, info.Lun, StringComparison.OrdinalIgnoreCase))
                throw new StorageException(SDErrors.Invalid, string.Format("File '{0}' is not on LUN '{1}' of snapshot '{2}'.", file, info.Lun, name));
            string relative = Normalize(file).Substring(lun.Length).TrimEnd('\\');
            string source = Path.Combine(SnapshotDir(volume, info.Name), Path.Combine(Parts(relative)));
            if (!File.Exists(source))
                throw new StorageException(SDErrors.NotFound, string.Format("File '{0}' is not in snapshot '{1}'.", file, name));
            string target = MapPath(file);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(source, target, true);
        }

        #endregion

        #region Clones

        /// <summary>
        /// Connects a snapshot as a new LUN at the mount path: the snapshot's files are copied there.
        /// Without a mount path the first free drive letter from D is taken.
        /// </summary>
        public string ConnectSnapshot(string volume, string name, string mountPath)
        {
            name = FindSnapshot(volume, name).Name;
            if (string.IsNullOrEmpty(mountPath))
            {
                char letter = "DEFGHIJKLMNOPQRSTUVWXYZ".FirstOrDefault(c => !Directory.Exists(Path.Combine(DrivesRoot, c.ToString())));
                if (letter == '\0')
                    throw new StorageException(SDErrors.Failed, "No drive letter is free.");
                mountPath = letter + ":\\";
            }
            mountPath = Normalize(mountPath);
            string target = MapPath(mountPath);
            if (Directory.Exists(target) && Directory.EnumerateFileSystemEntries(target).Any())
                throw new StorageException(SDErrors.Exists, string.Format("Mount path '{0}' is in use.", mountPath));
            CopyDirectory(SnapshotDir(volume, name), target);
            List<CloneRecord> clones = LoadClones();
            clones.Add(new CloneRecord { MountPath = mountPath, SourceVolume = volume, Snapshot = name });
            SaveRecords("clones.xml", clones);
            return mountPath;
        }

        private CloneRecord FindClone(List<CloneRecord> clones, string mountPath)
        {
            string path = Normalize(mountPath);
            CloneRecord clone = clones.FirstOrDefault(c => string.Equals(Normalize(c.MountPath), path, StringComparison.OrdinalIgnoreCase));
            if (clone == null)
                throw new StorageException(SDErrors.NotFound, string.Format("'{0}' is not a connected snapshot.", mountPath));
            return clone;
        }

        public void DisconnectSnapshot(string mountPath)
        {
            List<CloneRecord> clones = LoadClones();
            CloneRecord clone = FindClone(clones, mountPath);
            string target = MapPath(clone.MountPath);
            if (Directory.Exists(target))
                Directory.Delete(target, true);
            clones.Remove(clone);
            SaveRecords("clones.xml", clones);
        }

        /// <summary>
        /// Space a split needs (the clone's size) and space there is (free space of the drives folder).
        /// </summary>
        public void EstimateSplit(string mountPath, out long required, out long available)
        {
            CloneRecord clone = FindClone(LoadClones(), mountPath);
            required = DirectorySize(MapPath(clone.MountPath));
            available = new DriveInfo(DrivesRoot).AvailableFreeSpace;
        }

        /// <summary>
        /// Splits a clone from its snapshot: it stays as a LUN of its own and the snapshot is free.
        /// </summary>
        public void SplitClone(string mountPath)
        {
            List<CloneRecord> clones = LoadClones();
            CloneRecord clone = FindClone(clones, mountPath);
            clone.Split = true;
            SaveRecords("clones.xml", clones);
        }

        #endregion

        #region Mirrors

        private static bool Same(string a, string b)
        {
            return string.Equals(a ?? "", b ?? "", StringComparison.OrdinalIgnoreCase);
        }

        public List<MirrorRecord> MirrorsOf(List<MirrorRecord> mirrors, string system, string volume)
        {
            return mirrors.Where(m => (Same(m.SourceVolume, volume) && (string.IsNullOrEmpty(system) || Same(m.SourceSystem, system)))
                || (Same(m.DestinationVolume, volume) && (string.IsNullOrEmpty(system) || Same(m.DestinationSystem, system)))).ToList();
        }

        public MirrorRecord FindMirror(List<MirrorRecord> mirrors, string srcSystem, string srcVolume, string dstSystem, string dstVolume)
        {
            return mirrors.FirstOrDefault(m => Same(m.SourceVolume, srcVolume) && Same(m.SourceSystem, srcSystem)
                && (string.IsNullOrEmpty(dstVolume) || (Same(m.DestinationVolume, dstVolume) && Same(m.DestinationSystem, dstSystem))));
        }

        /// <summary>
        /// Transfers a snapshot of the source volume to the destination volume of the relationship;
        /// the newest snapshot when none is named.
        /// </summary>
        public void TransferSnapshot(MirrorRecord mirror, string snapshotName)
        {
            List<SnapshotInfo> snapshots = ListSnapshots(mirror.SourceVolume);
            SnapshotInfo source = string.IsNullOrEmpty(snapshotName) ? snapshots.LastOrDefault() : FindSnapshot(mirror.SourceVolume, snapshotName);
            if (source == null)
                throw new StorageException(SDErrors.NotFound, string.Format("Volume '{0}' has no snapshot to transfer.", mirror.SourceVolume));
            string target = SnapshotDir(mirror.DestinationVolume, source.Name);
            if (Directory.Exists(target))
                Directory.Delete(target, true);
            CopyDirectory(SnapshotDir(source.Volume, source.Name), target);
            File.Copy(SnapshotDir(source.Volume, source.Name) + ".info", target + ".info", true);
            mirror.LastSnapshot = source.Name;
            mirror.LastTransfer = DateTime.UtcNow;
        }

        #endregion

        public void AppendAutosupport(string line)
        {
            File.AppendAllText(Path.Combine(DataRoot, "autosupport.log"), line + Environment.NewLine);
        }
    }
}
