// Stand-in for SQL Server Management Objects (SMO): the local model of the SQL Server instances on
// this machine that the stand-in types act on. SQL Server itself is not on these machines.
//
// Layout (all plain files):
//   SMSQL_DATA_ROOT/<instance>/instance.xml         version, logins, configuration, paths
//   SMSQL_DATA_ROOT/<instance>/service.xml          SQL Server and Agent service state (Wmi)
//   SMSQL_DATA_ROOT/<instance>/<db>/database.xml    an attached database: status, options, files
//   SMSQL_DATA_ROOT/<instance>/<db>/*.mdf|ndf|ldf   the database's data and log files
//   SMSQL_DATA_ROOT/<instance>/agent/<job>.xml      Agent jobs with their steps and schedules
//   SMSQL_DATA_ROOT/<instance>/sessions/<spid>      open connections
//   SMSQL_DATA_ROOT/availability-groups/<ag>.xml    availability groups of this machine's instances
// <instance> is MSSQLSERVER for the default instance, else the instance name.
// A Windows path X:\a\b is the file SMSQL_DRIVES_ROOT/X/a/b (X upper case); the storage stand-in
// uses the same drives folder. Each setting is an environment variable or an appSettings key.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SqlServer.Management.Smo
{
    internal static class LocalModel
    {
        public const string DefaultInstanceFolder = "MSSQLSERVER";

        static string Setting(string name)
        {
            string value = Environment.GetEnvironmentVariable(name);
            if (string.IsNullOrEmpty(value))
            {
                try { value = ConfigurationManager.AppSettings[name]; }
                catch (ConfigurationErrorsException) { value = null; }
            }
            return string.IsNullOrEmpty(value) ? null : value;
        }

        /// <summary>SMSQL_DRIVES_ROOT, default ~/.smsql/drives: one folder per drive letter.</summary>
        public static string DrivesRoot
        {
            get
            {
                return Path.GetFullPath(Setting("SMSQL_DRIVES_ROOT") ?? Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".smsql", "drives"));
            }
        }

        /// <summary>SMSQL_DATA_ROOT, default drive C:\SQLServer (SMSQL_DRIVES_ROOT/C/SQLServer).</summary>
        public static string DataRoot
        {
            get { return Path.GetFullPath(Setting("SMSQL_DATA_ROOT") ?? Path.Combine(DrivesRoot, "C", "SQLServer")); }
        }

        public static bool IsWindowsDrivePath(string path)
        {
            return path != null && path.Length >= 2 && path[1] == ':' && char.IsLetter(path[0]);
        }

        /// <summary>Turns a path the code passes (X:\... or a local path) into a local file path.</summary>
        public static string ToLocal(string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentException("Empty path");
            if (IsWindowsDrivePath(path))
            {
                string rest = path.Substring(2).Replace('\\', '/').Trim('/');
                string drive = Path.Combine(DrivesRoot, char.ToUpperInvariant(path[0]).ToString());
                return rest.Length == 0 ? drive : Path.Combine(drive, rest.Replace('/', Path.DirectorySeparatorChar));
            }
            // A UNC path is refused outright here, though SQL Server can read and write files on a
            // network share that its service account can reach.
            if (path.StartsWith(@"\\"))
                throw new IOException("Network path '" + path + "' is not reachable from this SQL Server.");
            return Path.GetFullPath(path.Replace('\\', Path.DirectorySeparatorChar));
        }

        /// <summary>Turns a local file path back into the Windows path the code expects, where it lies
        /// on a drive; other paths are given as they are.</summary>
        public static string ToWindows(string localPath)
        {
            string full = Path.GetFullPath(localPath);
            string root = DrivesRoot.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (full.StartsWith(root, StringComparison.Ordinal))
            {
                string rest = full.Substring(root.Length);
                int cut = rest.IndexOf(Path.DirectorySeparatorChar);
                string drive = cut < 0 ? rest : rest.Substring(0, cut);
                if (drive.Length == 1 && char.IsLetter(drive[0]))
                    return drive.ToUpperInvariant() + @":\" + (cut < 0 ? "" : rest.Substring(cut + 1).Replace(Path.DirectorySeparatorChar, '\\'));
            }
            return full;
        }

        public static bool SamePath(string a, string b)
        {
            return string.Equals(Path.GetFullPath(a), Path.GetFullPath(b), StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsLocalHost(string host)
        {
            if (string.IsNullOrEmpty(host) || host == "." || host == "(local)" ||
                string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase) || host == "127.0.0.1")
                return true;
            string h = host.Split('.')[0];
            return string.Equals(h, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Splits HOST or HOST\INSTANCE (with an optional ,port) into the local instance folder.
        /// Throws when the host is not this machine or the instance does not exist.</summary>
        public static InstanceModel OpenInstance(string serverInstance)
        {
            string s = (serverInstance ?? "").Trim();
            int comma = s.IndexOf(',');
            if (comma >= 0)
                s = s.Substring(0, comma);
            if (s.StartsWith("tcp:", StringComparison.OrdinalIgnoreCase))
                s = s.Substring(4);
            string host = s, inst = null;
            int slash = s.IndexOf('\\');
            if (slash >= 0)
            {
                host = s.Substring(0, slash);
                inst = s.Substring(slash + 1);
            }
            if (!IsLocalHost(host))
                throw new Microsoft.SqlServer.Management.Common.ConnectionFailureException("A network-related or instance-specific error occurred while establishing a connection to SQL Server. The server was not found or was not accessible: '" + serverInstance + "' is not on this machine.");
            string folder = string.IsNullOrEmpty(inst) || string.Equals(inst, DefaultInstanceFolder, StringComparison.OrdinalIgnoreCase)
                ? DefaultInstanceFolder : inst;
            string dir = Path.Combine(DataRoot, folder);
            if (!File.Exists(Path.Combine(dir, "instance.xml")))
                throw new Microsoft.SqlServer.Management.Common.ConnectionFailureException("A network-related or instance-specific error occurred while establishing a connection to SQL Server. The server was not found or was not accessible: no instance '" + serverInstance + "' (" + dir + ").");
            return new InstanceModel(dir, folder);
        }

        public static IEnumerable<InstanceModel> AllInstances()
        {
            if (!Directory.Exists(DataRoot))
                yield break;
            foreach (string dir in Directory.GetDirectories(DataRoot).OrderBy(d => d, StringComparer.OrdinalIgnoreCase))
                if (File.Exists(Path.Combine(dir, "instance.xml")))
                    yield return new InstanceModel(dir, Path.GetFileName(dir));
        }

        public static XDocument Load(string file)
        {
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                return XDocument.Load(fs);
        }

        public static void Save(XDocument doc, string file)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            string tmp = file + ".tmp" + Process.GetCurrentProcess().Id;
            doc.Save(tmp);
            if (File.Exists(file))
                File.Delete(file);
            File.Move(tmp, file);
        }

        public static string Attr(XElement e, string name, string def = null)
        {
            XAttribute a = e.Attribute(name);
            return a == null ? def : a.Value;
        }

        public static int IntAttr(XElement e, string name, int def = 0)
        {
            int v;
            return int.TryParse(Attr(e, name), out v) ? v : def;
        }

        public static bool BoolAttr(XElement e, string name, bool def = false)
        {
            bool v;
            return bool.TryParse(Attr(e, name), out v) ? v : def;
        }
    }

    /// <summary>One instance folder.</summary>
    internal class InstanceModel
    {
        public readonly string Dir;
        public readonly string Folder;

        public InstanceModel(string dir, string folder)
        {
            Dir = dir;
            Folder = folder;
        }

        public bool IsDefault { get { return string.Equals(Folder, LocalModel.DefaultInstanceFolder, StringComparison.OrdinalIgnoreCase); } }

        /// <summary>"" for the default instance, as SMO's InstanceName.</summary>
        public string InstanceName { get { return IsDefault ? "" : Folder; } }

        /// <summary>@@SERVERNAME: MACHINE or MACHINE\INSTANCE.</summary>
        public string ServerName { get { return IsDefault ? Environment.MachineName.ToUpperInvariant() : Environment.MachineName.ToUpperInvariant() + @"\" + Folder; } }

        public string ServiceName { get { return IsDefault ? "MSSQLSERVER" : "MSSQL$" + Folder; } }
        public string AgentServiceName { get { return IsDefault ? "SQLSERVERAGENT" : "SQLAgent$" + Folder; } }

        public string InstanceFile { get { return Path.Combine(Dir, "instance.xml"); } }
        public string ServiceFile { get { return Path.Combine(Dir, "service.xml"); } }
        public string AgentDir { get { return Path.Combine(Dir, "agent"); } }
        public string SessionDir { get { return Path.Combine(Dir, "sessions"); } }

        public XDocument LoadInstance() { return LocalModel.Load(InstanceFile); }
        public void SaveInstance(XDocument doc) { LocalModel.Save(doc, InstanceFile); }

        // ---- service state (Wmi) ----
        public XElement ServiceElement(XDocument doc, string serviceName)
        {
            XElement e = doc.Root.Elements("Service").FirstOrDefault(s => string.Equals(LocalModel.Attr(s, "Name"), serviceName, StringComparison.OrdinalIgnoreCase));
            if (e == null)
            {
                // A service that service.xml does not list is added as Running, so an instance
                // with no service.xml always counts as started and accepts connections. WMI would
                // list no such service at all.
                e = new XElement("Service", new XAttribute("Name", serviceName), new XAttribute("State", "Running"));
                doc.Root.Add(e);
            }
            return e;
        }

        public XDocument LoadServices()
        {
            return File.Exists(ServiceFile) ? LocalModel.Load(ServiceFile) : new XDocument(new XElement("Services"));
        }

        public bool IsRunning
        {
            get { return LocalModel.Attr(ServiceElement(LoadServices(), ServiceName), "State") == "Running"; }
        }

        // ---- databases ----
        public IEnumerable<DatabaseModel> Databases()
        {
            foreach (string dir in Directory.GetDirectories(Dir).OrderBy(d => d, StringComparer.OrdinalIgnoreCase))
                if (File.Exists(Path.Combine(dir, "database.xml")))
                    yield return new DatabaseModel(this, dir);
        }

        public DatabaseModel FindDatabase(string name)
        {
            return Databases().FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public DatabaseModel DatabaseOrThrow(string name)
        {
            DatabaseModel db = FindDatabase(name);
            if (db == null)
                throw new FailedOperationException("Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
            return db;
        }

        /// <summary>The attached database that already uses this local file, if any.</summary>
        public DatabaseModel DatabaseUsingFile(string localFile)
        {
            foreach (DatabaseModel db in Databases())
                foreach (DatabaseFileModel f in db.Files)
                    if (LocalModel.SamePath(f.LocalPath, localFile))
                        return db;
            return null;
        }

        public DatabaseModel CreateDatabaseRecord(string name, IEnumerable<DatabaseFileModel> files)
        {
            string dir = Path.Combine(Dir, name);
            Directory.CreateDirectory(dir);
            int id = Databases().Select(d => d.ID).DefaultIfEmpty(4).Max() + 1;
            XElement root = new XElement("Database",
                new XAttribute("Name", name), new XAttribute("ID", Math.Max(id, 5)),
                new XAttribute("Status", "Normal"), new XAttribute("IsSystemObject", "false"),
                new XAttribute("RecoveryModel", "Full"), new XAttribute("ReadOnly", "false"),
                new XAttribute("UserAccess", "Multiple"), new XAttribute("CreateDate", DateTime.Now.ToString("o")),
                new XAttribute("RecoveryForkID", Guid.NewGuid().ToString()), new XAttribute("Lsn", "1000000000000100001"));
            foreach (var fg in files.Where(f => !f.IsLog).GroupBy(f => f.FileGroup ?? "PRIMARY"))
                root.Add(new XElement("FileGroup", new XAttribute("Name", fg.Key),
                    fg.Select(f => new XElement("File", new XAttribute("Name", f.LogicalName), new XAttribute("Path", f.StoredPath)))));
            foreach (DatabaseFileModel f in files.Where(f => f.IsLog))
                root.Add(new XElement("LogFile", new XAttribute("Name", f.LogicalName), new XAttribute("Path", f.StoredPath)));
            LocalModel.Save(new XDocument(root), Path.Combine(dir, "database.xml"));
            return new DatabaseModel(this, dir);
        }

        // ---- sessions ----
        public int OpenSession(string login)
        {
            Directory.CreateDirectory(SessionDir);
            for (int spid = 51; ; spid++)
            {
                string file = Path.Combine(SessionDir, spid.ToString());
                if (File.Exists(file) && SessionAlive(file))
                    continue;
                File.WriteAllLines(file, new[] { Process.GetCurrentProcess().Id.ToString(), login ?? "", "master", DateTime.Now.ToString("o") });
                return spid;
            }
        }

        public void CloseSession(int spid)
        {
            string file = Path.Combine(SessionDir, spid.ToString());
            if (File.Exists(file))
                File.Delete(file);
        }

        static bool SessionAlive(string file)
        {
            try
            {
                int pid = int.Parse(File.ReadAllLines(file)[0]);
                Process.GetProcessById(pid);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Live sessions: spid, login, database, login time.</summary>
        public List<string[]> Sessions()
        {
            List<string[]> list = new List<string[]>();
            if (!Directory.Exists(SessionDir))
                return list;
            foreach (string file in Directory.GetFiles(SessionDir))
            {
                int spid;
                if (!int.TryParse(Path.GetFileName(file), out spid) || !SessionAlive(file))
                    continue;
                string[] lines = File.ReadAllLines(file);
                list.Add(new[] { spid.ToString(), lines.Length > 1 ? lines[1] : "", lines.Length > 2 ? lines[2] : "master", lines.Length > 3 ? lines[3] : "", lines[0] });
            }
            return list.OrderBy(s => int.Parse(s[0])).ToList();
        }

        public bool SessionExists(int spid)
        {
            string file = Path.Combine(SessionDir, spid.ToString());
            return File.Exists(file);
        }
    }

    /// <summary>One file of a database as database.xml lists it.</summary>
    internal class DatabaseFileModel
    {
        public string LogicalName;
        public string FileGroup;
        public bool IsLog;
        /// <summary>As stored: a name relative to the database folder, a Windows path or a local path.</summary>
        public string StoredPath;
        public string DbDir;

        public string LocalPath
        {
            get
            {
                if (LocalModel.IsWindowsDrivePath(StoredPath) || Path.IsPathRooted(StoredPath))
                    return LocalModel.ToLocal(StoredPath);
                return Path.Combine(DbDir, StoredPath);
            }
        }

        /// <summary>The physical file name SQL Server reports.</summary>
        public string FileName { get { return LocalModel.ToWindows(LocalPath); } }
    }

    /// <summary>One attached database: its folder and database.xml.</summary>
    internal class DatabaseModel
    {
        public readonly InstanceModel Instance;
        public readonly string Dir;
        public XDocument Doc;

        public DatabaseModel(InstanceModel instance, string dir)
        {
            Instance = instance;
            Dir = dir;
            Doc = LocalModel.Load(RecordFile);
        }

        public string RecordFile { get { return Path.Combine(Dir, "database.xml"); } }
        public XElement Root { get { return Doc.Root; } }
        public string Name { get { return LocalModel.Attr(Root, "Name"); } }
        public int ID { get { return LocalModel.IntAttr(Root, "ID"); } }

        public string Get(string name, string def = null) { return LocalModel.Attr(Root, name, def); }
        public void Set(string name, object value) { Root.SetAttributeValue(name, value); }
        public void Save() { LocalModel.Save(Doc, RecordFile); }

        public List<DatabaseFileModel> Files
        {
            get
            {
                List<DatabaseFileModel> files = new List<DatabaseFileModel>();
                foreach (XElement fg in Root.Elements("FileGroup"))
                    foreach (XElement f in fg.Elements("File"))
                        files.Add(new DatabaseFileModel { LogicalName = LocalModel.Attr(f, "Name"), FileGroup = LocalModel.Attr(fg, "Name"), StoredPath = LocalModel.Attr(f, "Path"), DbDir = Dir });
                foreach (XElement f in Root.Elements("LogFile"))
                    files.Add(new DatabaseFileModel { LogicalName = LocalModel.Attr(f, "Name"), IsLog = true, StoredPath = LocalModel.Attr(f, "Path"), DbDir = Dir });
                return files;
            }
        }

        public decimal Lsn
        {
            get { return decimal.Parse(Get("Lsn", "1000000000000100001")); }
            set { Set("Lsn", value.ToString()); }
        }

        /// <summary>Removes the record: the database is no longer attached; its files stay.</summary>
        public void Detach()
        {
            File.Delete(RecordFile);
        }
    }
}
