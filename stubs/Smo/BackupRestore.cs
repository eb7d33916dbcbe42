// Stand-in for SQL Server Management Objects (SMO), namespace Microsoft.SqlServer.Management.Smo:
// Backup and Restore over the local model (LocalModel.cs). A backup file (or a virtual device
// stream, VirtualDevice.cs) holds backup sets in the stand-in's own media format: the magic
// "SMSQLBAK", then per set an XML header (length-prefixed) and the copied database files.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Management.Smo
{
    /// <summary>
    /// Backup.SqlBackup copies a database's files (only the log files for a log backup) into a new
    /// set on a single file or virtual device, then moves the database's LSN settings forward.
    /// Restore reads those sets back through ReadMedia and then does one of three things: lists
    /// them as DataTables, checks their sizes and SHA-256 hashes, or writes the files out and sets
    /// the database's restore status. Both classes share BackupRestoreBase's device list, events
    /// and byte-based progress reporting.
    /// </summary>
    public enum DeviceType
    {
        LogicalDevice = 0,
        Tape = 1,
        File = 2,
        Pipe = 3,
        VirtualDevice = 4,
        Url = 5
    }

    public enum BackupActionType
    {
        Database = 0,
        Files = 1,
        Log = 2
    }

    public enum RestoreActionType
    {
        Database = 0,
        Files = 1,
        OnlinePage = 2,
        OnlineFiles = 3,
        Log = 4
    }

    public class BackupDeviceItem
    {
        public BackupDeviceItem() { }

        public BackupDeviceItem(string name, DeviceType deviceType)
        {
            Name = name;
            DeviceType = deviceType;
        }

        public string Name { get; set; }
        public DeviceType DeviceType { get; set; }
    }

    public class BackupDeviceList : List<BackupDeviceItem>
    {
        public void AddDevice(string name, DeviceType deviceType)
        {
            Add(new BackupDeviceItem(name, deviceType));
        }
    }

    public class RelocateFile
    {
        public RelocateFile() { }

        public RelocateFile(string logicalFileName, string physicalFileName)
        {
            LogicalFileName = logicalFileName;
            PhysicalFileName = physicalFileName;
        }

        public string LogicalFileName { get; set; }
        public string PhysicalFileName { get; set; }
    }

    public class PercentCompleteEventArgs : ServerMessageEventArgs
    {
        public PercentCompleteEventArgs(int percent, string message) : base(message)
        {
            Percent = percent;
        }

        public int Percent { get; private set; }
    }

    public delegate void PercentCompleteEventHandler(object sender, PercentCompleteEventArgs e);

    public abstract class BackupRestoreBase
    {
        protected BackupRestoreBase()
        {
            Devices = new BackupDeviceList();
            PercentCompleteNotification = 10;
        }

        public BackupDeviceList Devices { get; private set; }
        public string Database { get; set; }
        public int PercentCompleteNotification { get; set; }
        public bool Checksum { get; set; }
        /// <summary>
        /// ContinueAfterError is stored but never read in this stub. In SMO it makes the operation
        /// carry on past checksum errors.
        /// </summary>
        public bool ContinueAfterError { get; set; }

        public event PercentCompleteEventHandler PercentComplete;
        public event ServerMessageEventHandler Complete;

        internal ProgressReporter Progress(long total)
        {
            return new ProgressReporter(this, total);
        }

        internal void RaisePercent(int percent)
        {
            PercentCompleteEventHandler h = PercentComplete;
            if (h != null)
                h(this, new PercentCompleteEventArgs(percent, percent + " percent processed."));
        }

        internal void RaiseComplete(string message)
        {
            ServerMessageEventHandler h = Complete;
            if (h != null)
                h(this, new ServerMessageEventArgs(message));
        }

        /// <summary>
        /// This stub accepts only one device and fails on more. SMO stripes a backup across every
        /// device in the list, and a restore reads all of them.
        /// </summary>
        internal BackupDeviceItem SingleDevice(string operation, string target)
        {
            if (Devices.Count != 1)
                throw FailedOperationException.For(operation, target, "This SQL Server stand-in reads and writes exactly one backup device; " + Devices.Count + " were given.");
            return Devices[0];
        }

        internal static Stream OpenRead(InstanceModel inst, BackupDeviceItem device, string operation, string target)
        {
            if (device.DeviceType == DeviceType.VirtualDevice)
                return Vdi.VirtualDeviceSets.Take(inst.InstanceName, device.Name, operation, target);
            // Tape, logical and URL devices fail here. SMO passes them to SQL Server, which can
            // back up to and restore from them.
            if (device.DeviceType != DeviceType.File)
                throw FailedOperationException.For(operation, target, "Device type " + device.DeviceType + " is not available on this server.");
            string local = LocalModel.ToLocal(device.Name);
            if (!File.Exists(local))
                throw FailedOperationException.For(operation, target, "Cannot open backup device '" + device.Name + "'. Operating system error 2(The system cannot find the file specified.).");
            return new FileStream(local, FileMode.Open, FileAccess.Read, FileShare.Read);
        }
    }

    /// <summary>Reports PercentComplete every PercentCompleteNotification percent of the bytes.</summary>
    internal class ProgressReporter
    {
        private readonly BackupRestoreBase m_owner;
        private readonly long m_total;
        private long m_done;
        private int m_next;

        public ProgressReporter(BackupRestoreBase owner, long total)
        {
            m_owner = owner;
            m_total = Math.Max(total, 1);
            m_next = Math.Max(owner.PercentCompleteNotification, 1);
        }

        public void Add(long bytes)
        {
            m_done += bytes;
            int percent = (int)(m_done * 100 / m_total);
            while (m_next <= 100 && percent >= m_next)
            {
                m_owner.RaisePercent(m_next);
                m_next += Math.Max(m_owner.PercentCompleteNotification, 1);
            }
        }
    }

    /// <summary>One backup set as its header describes it.</summary>
    internal class BackupSetInfo
    {
        public XElement Header;
        public List<XElement> Files { get { return Header.Elements("File").ToList(); } }
        public int BackupType { get { return LocalModel.IntAttr(Header, "BackupType"); } }
        public string DatabaseName { get { return LocalModel.Attr(Header, "DatabaseName"); } }
        public decimal FirstLsn { get { return decimal.Parse(LocalModel.Attr(Header, "FirstLSN")); } }
        public decimal LastLsn { get { return decimal.Parse(LocalModel.Attr(Header, "LastLSN")); } }
        public decimal CheckpointLsn { get { return decimal.Parse(LocalModel.Attr(Header, "CheckpointLSN")); } }
        public Dictionary<string, byte[]> Data = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>The stand-in's backup media format.</summary>
    internal static class BackupMedia
    {
        static readonly byte[] Magic = Encoding.ASCII.GetBytes("SMSQLBAK");

        public static void WriteMagic(Stream s)
        {
            s.Write(Magic, 0, Magic.Length);
        }

        public static void WriteSet(Stream s, XElement header, IList<byte[]> files, ProgressReporter progress)
        {
            BinaryWriter w = new BinaryWriter(s, Encoding.UTF8);
            byte[] xml = Encoding.UTF8.GetBytes(header.ToString(SaveOptions.DisableFormatting));
            w.Write(xml.Length);
            w.Write(xml);
            foreach (byte[] data in files)
            {
                w.Write((long)data.Length);
                for (int off = 0; off < data.Length; off += 65536)
                {
                    int n = Math.Min(65536, data.Length - off);
                    w.Write(data, off, n);
                    progress.Add(n);
                }
            }
            w.Flush();
        }

        static byte[] ReadExactly(Stream s, long count)
        {
            byte[] buf = new byte[count];
            int off = 0;
            while (off < count)
            {
                int n = s.Read(buf, off, (int)Math.Min(count - off, 1 << 20));
                if (n <= 0)
                    throw new EndOfStreamException();
                off += n;
            }
            return buf;
        }

        /// <summary>Reads the sets on the media; withData keeps the file contents of set keepData
        /// (0: none).</summary>
        public static List<BackupSetInfo> ReadSets(Stream s, int keepData)
        {
            byte[] magic;
            try { magic = ReadExactly(s, Magic.Length); }
            catch (EndOfStreamException) { throw new InvalidDataException("The media family is incorrectly formed: the file holds no backup."); }
            if (!magic.SequenceEqual(Magic))
                throw new InvalidDataException("The media family on the device is incorrectly formed. SQL Server cannot process this media family.");
            List<BackupSetInfo> sets = new List<BackupSetInfo>();
            byte[] lenBuf = new byte[4];
            while (true)
            {
                int n = s.Read(lenBuf, 0, 4);
                if (n == 0)
                    break;
                if (n < 4)
                    lenBuf = lenBuf.Take(n).Concat(ReadExactly(s, 4 - n)).ToArray();
                int len = BitConverter.ToInt32(lenBuf, 0);
                BackupSetInfo set = new BackupSetInfo { Header = XElement.Parse(Encoding.UTF8.GetString(ReadExactly(s, len))) };
                foreach (XElement f in set.Files)
                {
                    long size = BitConverter.ToInt64(ReadExactly(s, 8), 0);
                    byte[] data = ReadExactly(s, size);
                    if (LocalModel.IntAttr(set.Header, "Position") == keepData)
                        set.Data[LocalModel.Attr(f, "LogicalName")] = data;
                }
                sets.Add(set);
                lenBuf = new byte[4];
            }
            return sets;
        }

        public static string Sha256(byte[] data)
        {
            using (SHA256 sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(data).Select(b => b.ToString("x2")));
        }
    }

    public class Backup : BackupRestoreBase
    {
        public BackupActionType Action { get; set; }
        public string BackupSetName { get; set; }
        public string BackupSetDescription { get; set; }
        public bool Incremental { get; set; }
        public bool Initialize { get; set; }
        public bool CopyOnly { get; set; }

        public void SqlBackup(Server srv)
        {
            InstanceModel inst = srv.Instance;
            string target = "Server '" + srv.Name + "'";
            string statement = Action == BackupActionType.Log ? "BACKUP LOG" : "BACKUP DATABASE";
            DatabaseModel db = inst.FindDatabase(Database);
            if (db == null)
                throw FailedOperationException.For("Backup", target, "Database '" + Database + "' does not exist. Make sure that the name is entered correctly.");
            if (db.Get("Status", "Normal") != "Normal")
                throw FailedOperationException.For("Backup", target, "Database '" + db.Name + "' cannot be opened. It is in the middle of a restore.");
            // This stub refuses file and file-group backups and differential backups. SMO runs
            // them as BACKUP DATABASE with FILE or FILEGROUP and WITH DIFFERENTIAL.
            if (Action == BackupActionType.Files || Incremental)
                throw FailedOperationException.For("Backup", target, "This SQL Server stand-in takes full database and log backups only.");
            if (Action == BackupActionType.Log)
            {
                if (db.Get("RecoveryModel", "Full") == "Simple")
                    throw FailedOperationException.For("Backup", target, "The statement BACKUP LOG is not allowed while the recovery model is SIMPLE. Use BACKUP DATABASE or change the recovery model using ALTER DATABASE.");
                if (db.Get("LastLogBackupLsn") == null)
                    throw FailedOperationException.For("Backup", target, "BACKUP LOG cannot be performed because there is no current database backup.");
            }
            BackupDeviceItem device = SingleDevice("Backup", target);

            List<DatabaseFileModel> files = db.Files.Where(f => Action == BackupActionType.Database || f.IsLog).ToList();
            List<byte[]> data = new List<byte[]>();
            foreach (DatabaseFileModel f in files)
            {
                if (!File.Exists(f.LocalPath))
                    throw FailedOperationException.For("Backup", target, "Unable to open the physical file \"" + f.FileName + "\". Operating system error 2.");
                data.Add(File.ReadAllBytes(f.LocalPath));
            }

            decimal lsn = db.Lsn;
            decimal first, last;
            if (Action == BackupActionType.Log)
                first = decimal.Parse(db.Get("LastLogBackupLsn"));
            else
                first = lsn;
            last = lsn + 1;
            DateTime start = DateTime.Now;

            Stream output;
            int position = 1;
            if (device.DeviceType == DeviceType.VirtualDevice)
            {
                output = Vdi.VirtualDeviceSets.Take(inst.InstanceName, device.Name, "Backup", target);
                BackupMedia.WriteMagic(output);
            }
            else if (device.DeviceType == DeviceType.File)
            {
                string local = LocalModel.ToLocal(device.Name);
                Directory.CreateDirectory(Path.GetDirectoryName(local));
                if (!Initialize && File.Exists(local) && new FileInfo(local).Length > 0)
                {
                    using (FileStream fs = File.OpenRead(local))
                        position = BackupMedia.ReadSets(fs, 0).Count + 1;
                    output = new FileStream(local, FileMode.Append, FileAccess.Write);
                }
                else
                {
                    output = new FileStream(local, FileMode.Create, FileAccess.Write);
                    BackupMedia.WriteMagic(output);
                }
            }
            else
                throw FailedOperationException.For("Backup", target, "Device type " + device.DeviceType + " is not available on this server.");

            XElement header = new XElement("BackupSet",
                new XAttribute("Position", position),
                new XAttribute("BackupType", Action == BackupActionType.Log ? 2 : 1),
                new XAttribute("BackupName", BackupSetName ?? ""),
                new XAttribute("BackupDescription", BackupSetDescription ?? ""),
                new XAttribute("DatabaseName", db.Name),
                new XAttribute("ServerName", inst.ServerName),
                new XAttribute("MachineName", Environment.MachineName.ToUpperInvariant()),
                new XAttribute("UserName", srv.ConnectionContext.TrueLogin ?? ""),
                new XAttribute("FirstLSN", first), new XAttribute("LastLSN", last),
                new XAttribute("CheckpointLSN", lsn),
                new XAttribute("DatabaseBackupLSN", db.Get("LastFullBackupLsn", "0")),
                new XAttribute("RecoveryForkID", db.Get("RecoveryForkID", Guid.Empty.ToString())),
                new XAttribute("RecoveryModel", db.Get("RecoveryModel", "Full").ToUpperInvariant()),
                new XAttribute("DatabaseCreationDate", db.Get("CreateDate", start.ToString("o"))),
                new XAttribute("BackupStartDate", start.ToString("o")),
                new XAttribute("BackupSize", data.Sum(d => (long)d.Length)),
                new XAttribute("HasBackupChecksums", Checksum),
                new XAttribute("IsCopyOnly", CopyOnly),
                new XAttribute("SoftwareVersion", srv.Information.VersionString),
                new XAttribute("BackupSetGUID", Guid.NewGuid()));
            for (int i = 0; i < files.Count; i++)
            {
                XElement fe = new XElement("File",
                    new XAttribute("LogicalName", files[i].LogicalName),
                    new XAttribute("PhysicalName", files[i].FileName),
                    new XAttribute("Type", files[i].IsLog ? "L" : "D"),
                    new XAttribute("FileGroupName", files[i].FileGroup ?? ""),
                    new XAttribute("FileId", i + 1),
                    new XAttribute("Size", data[i].Length));
                // With Checksum set, this stub only stores a SHA-256 of each whole file in the
                // header. SQL Server instead verifies each page's checksum while reading and
                // writes a checksum for the backup stream.
                if (Checksum)
                    fe.SetAttributeValue("Sha256", BackupMedia.Sha256(data[i]));
                header.Add(fe);
            }
            header.SetAttributeValue("BackupFinishDate", DateTime.Now.ToString("o"));
            try
            {
                BackupMedia.WriteSet(output, header, data, Progress(data.Sum(d => (long)d.Length)));
            }
            finally
            {
                if (device.DeviceType == DeviceType.File)
                    output.Dispose();
                else
                    output.Flush();
            }

            db.Lsn = last + 1;
            if (Action == BackupActionType.Database && !CopyOnly)
            {
                db.Set("LastFullBackupLsn", lsn);
                if (db.Get("LastLogBackupLsn") == null)
                    db.Set("LastLogBackupLsn", first);
            }
            else if (Action == BackupActionType.Log)
                db.Set("LastLogBackupLsn", last);
            db.Save();
            long pages = data.Sum(d => (long)d.Length) / 8192 + 1;
            RaiseComplete(statement + " successfully processed " + pages + " pages in " + (DateTime.Now - start).TotalSeconds.ToString("0.000", CultureInfo.InvariantCulture) + " seconds.");
        }
    }

    public class Restore : BackupRestoreBase
    {
        public Restore()
        {
            FileNumber = 1;
            RelocateFiles = new List<RelocateFile>();
        }

        public RestoreActionType Action { get; set; }
        public int FileNumber { get; set; }
        public bool NoRecovery { get; set; }
        public bool ReplaceDatabase { get; set; }
        /// <summary>
        /// KeepReplication is kept but never acted on in this stub. In SQL Server it preserves
        /// replication settings when the database is restored.
        /// </summary>
        public bool KeepReplication { get; set; }
        public string StandbyFile { get; set; }
        public string ToPointInTime { get; set; }
        public List<RelocateFile> RelocateFiles { get; private set; }

        List<BackupSetInfo> ReadMedia(Server srv, string operation, int keepData)
        {
            InstanceModel inst = srv.Instance;
            string target = "Server '" + srv.Name + "'";
            BackupDeviceItem device = SingleDevice(operation, target);
            Stream s = OpenRead(inst, device, operation, target);
            try
            {
                return BackupMedia.ReadSets(s, keepData);
            }
            catch (Exception ex) when (ex is InvalidDataException || ex is EndOfStreamException || ex is System.Xml.XmlException)
            {
                throw FailedOperationException.For(operation, target, ex is InvalidDataException ? ex.Message : "The media family on device '" + device.Name + "' is incorrectly formed. SQL Server cannot process this media family.");
            }
            finally
            {
                if (device.DeviceType == DeviceType.File)
                    s.Dispose();
            }
        }

        BackupSetInfo ReadSet(Server srv, string operation, bool withData)
        {
            List<BackupSetInfo> sets = ReadMedia(srv, operation, withData ? FileNumber : 0);
            if (FileNumber < 1 || FileNumber > sets.Count)
                throw FailedOperationException.For(operation, "Server '" + srv.Name + "'", "Cannot find file ID " + FileNumber + " on device '" + Devices[0].Name + "'.");
            return sets[FileNumber - 1];
        }

        static decimal Lsn(XElement h, string name) { return decimal.Parse(LocalModel.Attr(h, name, "0")); }
        static DateTime Date(XElement h, string name) { return DateTime.Parse(LocalModel.Attr(h, name), null, DateTimeStyles.RoundtripKind); }

        public DataTable ReadBackupHeader(Server srv)
        {
            DataTable t = new DataTable("BackupHeader");
            t.Columns.Add("BackupName", typeof(string));
            t.Columns.Add("BackupDescription", typeof(string));
            t.Columns.Add("BackupType", typeof(short));
            t.Columns.Add("Position", typeof(short));
            t.Columns.Add("DeviceType", typeof(byte));
            t.Columns.Add("UserName", typeof(string));
            t.Columns.Add("ServerName", typeof(string));
            t.Columns.Add("DatabaseName", typeof(string));
            t.Columns.Add("DatabaseCreationDate", typeof(DateTime));
            t.Columns.Add("BackupSize", typeof(decimal));
            t.Columns.Add("FirstLSN", typeof(decimal));
            t.Columns.Add("LastLSN", typeof(decimal));
            t.Columns.Add("CheckpointLSN", typeof(decimal));
            t.Columns.Add("DatabaseBackupLSN", typeof(decimal));
            t.Columns.Add("BackupStartDate", typeof(DateTime));
            t.Columns.Add("BackupFinishDate", typeof(DateTime));
            t.Columns.Add("SoftwareVersionMajor", typeof(int));
            t.Columns.Add("SoftwareVersionMinor", typeof(int));
            t.Columns.Add("SoftwareVersionBuild", typeof(int));
            t.Columns.Add("MachineName", typeof(string));
            t.Columns.Add("RecoveryForkID", typeof(Guid));
            t.Columns.Add("HasBackupChecksums", typeof(bool));
            t.Columns.Add("IsCopyOnly", typeof(bool));
            t.Columns.Add("RecoveryModel", typeof(string));
            t.Columns.Add("BackupTypeDescription", typeof(string));
            t.Columns.Add("BackupSetGUID", typeof(Guid));
            bool vdi = Devices.Count == 1 && Devices[0].DeviceType == DeviceType.VirtualDevice;
            foreach (BackupSetInfo set in ReadMedia(srv, "Read backup header", 0))
            {
                XElement h = set.Header;
                Version v = new Version(LocalModel.Attr(h, "SoftwareVersion", "0.0.0"));
                t.Rows.Add(LocalModel.Attr(h, "BackupName"), LocalModel.Attr(h, "BackupDescription"),
                    (short)set.BackupType, (short)LocalModel.IntAttr(h, "Position"), (byte)(vdi ? 7 : 2),
                    LocalModel.Attr(h, "UserName"), LocalModel.Attr(h, "ServerName"), set.DatabaseName,
                    Date(h, "DatabaseCreationDate"), Lsn(h, "BackupSize"), set.FirstLsn, set.LastLsn,
                    set.CheckpointLsn, Lsn(h, "DatabaseBackupLSN"), Date(h, "BackupStartDate"), Date(h, "BackupFinishDate"),
                    v.Major, v.Minor, Math.Max(v.Build, 0), LocalModel.Attr(h, "MachineName"),
                    new Guid(LocalModel.Attr(h, "RecoveryForkID")), LocalModel.BoolAttr(h, "HasBackupChecksums"),
                    LocalModel.BoolAttr(h, "IsCopyOnly"), LocalModel.Attr(h, "RecoveryModel"),
                    set.BackupType == 2 ? "Transaction Log" : "Database", new Guid(LocalModel.Attr(h, "BackupSetGUID")));
            }
            return t;
        }

        public DataTable ReadFileList(Server srv)
        {
            BackupSetInfo set = ReadSet(srv, "Read file list", false);
            DataTable t = new DataTable("FileList");
            t.Columns.Add("LogicalName", typeof(string));
            t.Columns.Add("PhysicalName", typeof(string));
            t.Columns.Add("Type", typeof(string));
            t.Columns.Add("FileGroupName", typeof(string));
            t.Columns.Add("Size", typeof(decimal));
            t.Columns.Add("MaxSize", typeof(decimal));
            t.Columns.Add("FileId", typeof(long));
            // MaxSize is the same fixed number for every file in this stub. SQL Server reports
            // each file's own maximum size as recorded in the backup.
            foreach (XElement f in set.Files)
                t.Rows.Add(LocalModel.Attr(f, "LogicalName"), LocalModel.Attr(f, "PhysicalName"), LocalModel.Attr(f, "Type"),
                    LocalModel.Attr(f, "Type") == "L" ? (object)DBNull.Value : LocalModel.Attr(f, "FileGroupName"),
                    decimal.Parse(LocalModel.Attr(f, "Size")), 35184372080640m, (long)LocalModel.IntAttr(f, "FileId"));
            return t;
        }

        public bool SqlVerify(Server srv)
        {
            string reason;
            return SqlVerify(srv, out reason);
        }

        /// <summary>Reads the backup set through and checks every file's size and checksum.</summary>
        public bool SqlVerify(Server srv, out string errorMessage)
        {
            errorMessage = null;
            BackupSetInfo set;
            try
            {
                set = ReadSet(srv, "Verify", true);
            }
            catch (FailedOperationException ex)
            {
                errorMessage = ex.InnerException != null && ex.InnerException.InnerException != null ? ex.InnerException.InnerException.Message : ex.Message;
                return false;
            }
            foreach (XElement f in set.Files)
            {
                byte[] data;
                string name = LocalModel.Attr(f, "LogicalName");
                if (!set.Data.TryGetValue(name, out data) || data.Length != long.Parse(LocalModel.Attr(f, "Size")))
                {
                    errorMessage = "The backup set on file " + FileNumber + " is not valid: file '" + name + "' is incomplete.";
                    return false;
                }
                string sha = LocalModel.Attr(f, "Sha256");
                if (sha != null && !string.Equals(sha, BackupMedia.Sha256(data), StringComparison.OrdinalIgnoreCase))
                {
                    errorMessage = "The backup set on file " + FileNumber + " is not valid: checksum failure on file '" + name + "'.";
                    return false;
                }
            }
            RaiseComplete("The backup set on file " + FileNumber + " is valid.");
            return true;
        }

        public void SqlRestore(Server srv)
        {
            InstanceModel inst = srv.Instance;
            string target = "Server '" + srv.Name + "'";
            if (string.IsNullOrEmpty(Database))
                throw FailedOperationException.For("Restore", target, "No database name was given for the restore.");
            DateTime start = DateTime.Now;
            BackupSetInfo set = ReadSet(srv, "Restore", true);
            DatabaseModel existing = inst.FindDatabase(Database);
            if (existing != null && inst.Sessions().Any(s => string.Equals(s[2], existing.Name, StringComparison.OrdinalIgnoreCase) && int.Parse(s[0]) != srv.ConnectionContext.ProcessID))
                throw FailedOperationException.For("Restore", target, "Exclusive access could not be obtained because the database is in use.");
            // ToPointInTime is only checked for being a date, and the whole log set is still
            // applied. SQL Server stops the roll-forward at that moment (STOPAT).
            if (ToPointInTime != null && ToPointInTime.Length > 0)
            {
                DateTime pit;
                if (!DateTime.TryParse(ToPointInTime, out pit))
                    throw FailedOperationException.For("Restore", target, "The STOPAT clause specifies a value that is not a valid date: '" + ToPointInTime + "'.");
            }

            long total = set.Data.Values.Sum(d => (long)d.Length);
            ProgressReporter progress = Progress(total);
            string statement;
            DatabaseModel db;
            if (Action == RestoreActionType.Log)
            {
                statement = "RESTORE LOG";
                if (set.BackupType != 2)
                    throw FailedOperationException.For("Restore", target, "The backup set on file " + FileNumber + " is not a transaction log backup.");
                if (existing == null)
                    throw FailedOperationException.For("Restore", target, "The database '" + Database + "' does not exist. RESTORE LOG can only be applied to a database being restored.");
                string status = existing.Get("Status", "Normal");
                if (status != "Restoring" && status != "Standby")
                    throw FailedOperationException.For("Restore", target, "The log or differential backup cannot be restored because no files are ready to rollforward.");
                decimal restored = decimal.Parse(existing.Get("RestoredLsn", "0"));
                if (restored < set.FirstLsn)
                    throw FailedOperationException.For("Restore", target, "The log in this backup set begins at LSN " + set.FirstLsn + ", which is too recent to apply to the database. An earlier log backup that includes LSN " + restored + " can be restored.");
                if (restored >= set.LastLsn)
                    throw FailedOperationException.For("Restore", target, "The log in this backup set terminates at LSN " + set.LastLsn + ", which is too early to apply to the database. A more recent log backup that includes LSN " + restored + " can be restored.");
                foreach (XElement f in set.Files)
                {
                    string logical = LocalModel.Attr(f, "LogicalName");
                    DatabaseFileModel dest = existing.Files.FirstOrDefault(x => x.IsLog && string.Equals(x.LogicalName, logical, StringComparison.OrdinalIgnoreCase));
                    if (dest == null)
                        throw FailedOperationException.For("Restore", target, "Logical file '" + logical + "' is not part of database '" + existing.Name + "'.");
                    File.WriteAllBytes(dest.LocalPath, set.Data[logical]);
                    progress.Add(set.Data[logical].Length);
                }
                db = existing;
                db.Set("RestoredLsn", set.LastLsn);
            }
            else
            {
                // Any action other than Log, including Files, OnlinePage and OnlineFiles, lands
                // here and restores the whole database. SMO restores only the named files or pages
                // for those actions.
                statement = "RESTORE DATABASE";
                if (set.BackupType != 1)
                    throw FailedOperationException.For("Restore", target, "The backup set on file " + FileNumber + " is not a database backup; restore it with RESTORE LOG.");
                if (existing != null && !ReplaceDatabase)
                {
                    if (!string.Equals(existing.Name, set.DatabaseName, StringComparison.OrdinalIgnoreCase))
                        throw FailedOperationException.For("Restore", target, "The backup set holds a backup of a database other than the existing '" + existing.Name + "' database.");
                    if (existing.Get("Status", "Normal") == "Normal" && existing.Get("RecoveryModel", "Full") != "Simple")
                        throw FailedOperationException.For("Restore", target, "The tail of the log for the database \"" + existing.Name + "\" has not been backed up. Use BACKUP LOG WITH NORECOVERY to backup the log if it contains work you do not want to lose. Use the WITH REPLACE or WITH STOPAT clause of the RESTORE statement to just overwrite the contents of the log.");
                }
                List<DatabaseFileModel> dest = new List<DatabaseFileModel>();
                foreach (XElement f in set.Files)
                {
                    string logical = LocalModel.Attr(f, "LogicalName");
                    RelocateFile move = RelocateFiles.FirstOrDefault(r => string.Equals(r.LogicalFileName, logical, StringComparison.OrdinalIgnoreCase));
                    DatabaseFileModel old = existing == null ? null : existing.Files.FirstOrDefault(x => string.Equals(x.LogicalName, logical, StringComparison.OrdinalIgnoreCase));
                    string local = move != null ? LocalModel.ToLocal(move.PhysicalFileName)
                        : old != null ? old.LocalPath : LocalModel.ToLocal(LocalModel.Attr(f, "PhysicalName"));
                    DatabaseModel owner = inst.DatabaseUsingFile(local);
                    if (owner != null && (existing == null || owner.Dir != existing.Dir))
                        throw FailedOperationException.For("Restore", target, "The file '" + LocalModel.ToWindows(local) + "' cannot be overwritten. It is being used by database '" + owner.Name + "'.");
                    dest.Add(new DatabaseFileModel { LogicalName = logical, IsLog = LocalModel.Attr(f, "Type") == "L", FileGroup = LocalModel.Attr(f, "FileGroupName"), StoredPath = LocalModel.ToWindows(local) });
                }
                for (int i = 0; i < dest.Count; i++)
                {
                    string local = LocalModel.ToLocal(dest[i].StoredPath);
                    Directory.CreateDirectory(Path.GetDirectoryName(local));
                    byte[] data = set.Data[dest[i].LogicalName];
                    File.WriteAllBytes(local, data);
                    progress.Add(data.Length);
                }
                int id = existing == null ? 0 : existing.ID;
                if (existing != null)
                    existing.Detach();
                db = inst.CreateDatabaseRecord(Database, dest);
                if (id > 0)
                    db.Set("ID", id);
                XElement h = set.Header;
                db.Set("RecoveryModel", LocalModel.Attr(h, "RecoveryModel") == "SIMPLE" ? "Simple" : LocalModel.Attr(h, "RecoveryModel") == "BULK-LOGGED" ? "BulkLogged" : "Full");
                db.Set("RecoveryForkID", LocalModel.Attr(h, "RecoveryForkID"));
                db.Set("CreateDate", LocalModel.Attr(h, "DatabaseCreationDate"));
                db.Set("RestoredLsn", set.LastLsn);
                db.Set("LastFullBackupLsn", set.CheckpointLsn);
                db.Set("LastLogBackupLsn", set.LastLsn);
            }
            // The standby file receives a one-line text note. SQL Server writes real undo data
            // there so that uncommitted transactions can be rolled back and later log restores can
            // continue.
            if (StandbyFile != null && StandbyFile.Length > 0)
            {
                string undo = LocalModel.ToLocal(StandbyFile);
                Directory.CreateDirectory(Path.GetDirectoryName(undo));
                File.WriteAllText(undo, "Standby undo file of database " + db.Name + " at LSN " + db.Get("RestoredLsn") + Environment.NewLine);
                db.Set("Status", "Standby");
            }
            else
                db.Set("Status", NoRecovery ? "Restoring" : "Normal");
            decimal next = set.LastLsn + 1;
            if (db.Lsn < next)
                db.Lsn = next;
            db.Save();
            RaiseComplete(statement + " successfully processed " + (total / 8192 + 1) + " pages in " + (DateTime.Now - start).TotalSeconds.ToString("0.000", CultureInfo.InvariantCulture) + " seconds.");
        }
    }
}
