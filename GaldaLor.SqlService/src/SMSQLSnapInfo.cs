using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// What one backup of one database left in the SnapInfo directory: the snapshot taken of the
    /// LUNs holding its files, the files, the log backup, the verification result. Listing,
    /// verification, restore and delete read it back.
    /// </summary>
    [DataContract(Namespace = "http://GaldaLor.SnapManager.SMSQLServices")]
    public class SMSQLBackupSetRecord
    {
        [DataMember] public string Host;
        [DataMember] public string Instance;
        [DataMember] public string Database;
        /// <summary>The backup's time, MM-dd-yyyy_HH.mm.ss.</summary>
        [DataMember] public string TimeStamp;
        /// <summary>0 for a backup named by its time; for the most recent one (generic naming) 1, 2 for the daily and 3 for the weekly group.</summary>
        [DataMember] public int NamingType;
        [DataMember] public EnumRetentionType RetentionType;
        [DataMember] public string SnapshotName;
        /// <summary>The LUNs snapshotted, as drive roots (F:\).</summary>
        [DataMember] public List<string> Luns = new List<string>();
        [DataMember] public List<string> DataFiles = new List<string>();
        [DataMember] public List<string> LogFiles = new List<string>();
        /// <summary>The backup's metadata: SQL Server's backup of the database taken with the snapshot (Backup__&lt;db&gt;.dmp).</summary>
        [DataMember] public string MetadataPath;
        [DataMember] public decimal FirstLSN;
        [DataMember] public decimal LastLSN;
        [DataMember] public string RecoveryForkId;
        [DataMember] public string LogBackupPath;
        [DataMember] public decimal LogFirstLSN;
        [DataMember] public decimal LogLastLSN;
        [DataMember] public double StartDate;
        [DataMember] public double FinishDate;
        [DataMember] public ulong BackupSize;
        [DataMember] public EnumDBCCResult DBCC;

        /// <summary>The naming type of a backup of this management group: of its generic (Recent) name, or of its unique name.</summary>
        public static int NamingTypeOf(EnumRetentionType retention, bool generic)
        {
            if (retention == EnumRetentionType.RETENT_DAILY)
            {
                return (int)(generic ? EnumRetentionType.DailySpan : EnumRetentionType.SMSQL_RETENTION_TIME_HOUR_9);
            }
            if (retention == EnumRetentionType.RETENT_WEEKLY)
            {
                return (int)(generic ? EnumRetentionType.WeeklySpan : EnumRetentionType.SMSQL_RETENTION_TIME_DAY_6);
            }
            return generic ? (int)EnumRetentionType.Recent : 0;
        }

        /// <summary>The time stamp the clients read: the naming type's digit, then the time.</summary>
        public string DataSetTimeStamp
        {
            get { return NamingType.ToString() + TimeStamp; }
        }
    }

    /// <summary>
    /// The SnapInfo directory: SQL__&lt;instance&gt;\DB__&lt;database&gt;\FG__\&lt;time stamp&gt;\SnapInfo.xml for each
    /// backup set, log backups in SQL__&lt;instance&gt;\DB__&lt;database&gt;\LogBackup. Paths are Windows paths
    /// (resolved on this machine through SMSQLPaths).
    /// </summary>
    internal static class SMSQLSnapInfo
    {
        public const string SnapInfoDirSetting = "SMSQL_SNAPINFO_DIR";
        public const string RecordFile = "SnapInfo.xml";

        /// <summary>The SnapInfo directory the service uses when the caller names none.</summary>
        public static string DefaultDirectory
        {
            get { return SMSQLService.Setting(SnapInfoDirSetting, @"C:\SMSQL_SnapInfo"); }
        }

        public static string Root(string snapInfoDir)
        {
            return String.IsNullOrEmpty(snapInfoDir) ? DefaultDirectory : snapInfoDir.TrimEnd('\\');
        }

        /// <summary>
        /// The instance's folder name: SQL__ and the instance with its backslash as a dollar; an
        /// existing folder of the instance named in another case is its folder (instance names go without case).
        /// </summary>
        public static string InstanceDir(string snapInfoDir, string instance)
        {
            string name = "SQL__" + instance.Replace('\\', '$');
            string root = SMSQLPaths.Resolve(Root(snapInfoDir));
            string existing = Directory.Exists(root) ? Array.Find(Directory.GetDirectories(root, "SQL__*"), delegate(string d) { return String.Equals(Path.GetFileName(d), name, StringComparison.OrdinalIgnoreCase); }) : null;
            return Root(snapInfoDir) + @"\" + (existing == null ? name : Path.GetFileName(existing));
        }

        public static string DatabaseDir(string snapInfoDir, string instance, string database)
        {
            return InstanceDir(snapInfoDir, instance) + @"\DB__" + database;
        }

        public static string SetDir(string dbSifDir, string timeStamp)
        {
            return dbSifDir + @"\FG__\" + timeStamp;
        }

        public static string LogBackupDir(string dbSifDir)
        {
            return dbSifDir + @"\LogBackup";
        }

        /// <summary>A log backup of the database, in its LogBackup folder, named by its time stamp.</summary>
        public static string LogBackupFile(string dbSifDir, string timeStamp, string database)
        {
            return LogBackupDir(dbSifDir) + @"\" + timeStamp + "__" + database + SMSQLClientCommon.SMSQLKeyStringsBase.LOGBACKUP_FILE_EXTENSION;
        }

        public static void Write(string dbSifDir, SMSQLBackupSetRecord record)
        {
            string dir = SMSQLPaths.Resolve(SetDir(dbSifDir, record.TimeStamp));
            Directory.CreateDirectory(dir);
            using (FileStream stream = File.Create(Path.Combine(dir, RecordFile)))
            {
                new DataContractSerializer(typeof(SMSQLBackupSetRecord)).WriteObject(stream, record);
            }
        }

        public static void Remove(string dbSifDir, string timeStamp)
        {
            string dir = SMSQLPaths.Resolve(SetDir(dbSifDir, timeStamp));
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>The database's backup sets, oldest first.</summary>
        public static List<SMSQLBackupSetRecord> Read(string dbSifDir)
        {
            List<SMSQLBackupSetRecord> records = new List<SMSQLBackupSetRecord>();
            string fgDir = SMSQLPaths.Resolve(dbSifDir + @"\FG__");
            if (!Directory.Exists(fgDir))
            {
                return records;
            }
            foreach (string dir in Directory.GetDirectories(fgDir))
            {
                string file = Path.Combine(dir, RecordFile);
                if (!File.Exists(file))
                {
                    continue;
                }
                using (FileStream stream = File.OpenRead(file))
                {
                    records.Add((SMSQLBackupSetRecord)new DataContractSerializer(typeof(SMSQLBackupSetRecord)).ReadObject(stream));
                }
            }
            records.Sort(delegate(SMSQLBackupSetRecord a, SMSQLBackupSetRecord b) { return a.StartDate.CompareTo(b.StartDate); });
            return records;
        }

        /// <summary>The instances with a folder in the SnapInfo directory.</summary>
        public static List<string> Instances(string snapInfoDir)
        {
            List<string> instances = new List<string>();
            string root = SMSQLPaths.Resolve(Root(snapInfoDir));
            if (Directory.Exists(root))
            {
                foreach (string dir in Directory.GetDirectories(root, "SQL__*"))
                {
                    string instance = Path.GetFileName(dir).Substring(5).Replace('$', '\\');
                    if (!instances.Exists(delegate(string i) { return String.Equals(i, instance, StringComparison.OrdinalIgnoreCase); }))
                    {
                        instances.Add(instance);
                    }
                }
            }
            instances.Sort(StringComparer.OrdinalIgnoreCase);
            return instances;
        }

        /// <summary>The databases of an instance with a folder in the SnapInfo directory.</summary>
        public static List<string> Databases(string snapInfoDir, string instance)
        {
            List<string> databases = new List<string>();
            string dir = SMSQLPaths.Resolve(InstanceDir(snapInfoDir, instance));
            if (Directory.Exists(dir))
            {
                foreach (string db in Directory.GetDirectories(dir, "DB__*"))
                {
                    databases.Add(Path.GetFileName(db).Substring(4));
                }
            }
            databases.Sort(StringComparer.OrdinalIgnoreCase);
            return databases;
        }

        /// <summary>Every backup set of the instance that the named snapshot holds.</summary>
        public static List<KeyValuePair<string, SMSQLBackupSetRecord>> SetsOfSnapshot(string snapInfoDir, string instance, string snapshotName)
        {
            List<KeyValuePair<string, SMSQLBackupSetRecord>> sets = new List<KeyValuePair<string, SMSQLBackupSetRecord>>();
            foreach (string database in Databases(snapInfoDir, instance))
            {
                string dbSifDir = DatabaseDir(snapInfoDir, instance, database);
                foreach (SMSQLBackupSetRecord record in Read(dbSifDir))
                {
                    if (String.Equals(record.SnapshotName, snapshotName, StringComparison.OrdinalIgnoreCase))
                    {
                        sets.Add(new KeyValuePair<string, SMSQLBackupSetRecord>(dbSifDir, record));
                    }
                }
            }
            return sets;
        }
    }
}
