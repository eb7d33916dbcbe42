using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// What the service is told to keep: report folder, mount point, notification and monitor
    /// settings, the commands run before and after operations. Kept in one XML file.
    /// </summary>
    [Serializable]
    public class SMSQLServiceSettings
    {
        public int MaxDbPerJob = 255;
        public string ReportFolderPath;
        public bool EnableEMS;
        public bool EnableAsup;
        public bool EnableAsupOnFail;
        public SmNotifyInfo NotifyInfo;
        public SmSqlMonitorOption MonitorOption;
        public string MountPointSqlHost;
        public string MountPointDir;
        public bool UseDrvLetterIfAvail;
        public List<SMSQLRunCmdSetting> RunCmds = new List<SMSQLRunCmdSetting>();
        public List<SMSQLConfiguredDatabase> ConfiguredDatabases = new List<SMSQLConfiguredDatabase>();
        public SmSqlSnapInfosMultiDbPerDisk MultiDbSnapInfos;

        /// <summary>The configured database of an instance, null when it is not configured.</summary>
        public SMSQLConfiguredDatabase FindDatabase(string server, string database)
        {
            return ConfiguredDatabases.Find(delegate(SMSQLConfiguredDatabase d)
            {
                return String.Equals(d.Server, server, StringComparison.OrdinalIgnoreCase) && String.Equals(d.Database, database, StringComparison.OrdinalIgnoreCase);
            });
        }

        public void SetDatabase(string server, string database, string snapInfoPath)
        {
            SMSQLConfiguredDatabase configured = FindDatabase(server, database);
            if (configured == null)
            {
                configured = new SMSQLConfiguredDatabase();
                configured.Server = server;
                configured.Database = database;
                ConfiguredDatabases.Add(configured);
            }
            configured.SnapInfoPath = snapInfoPath;
        }

        /// <summary>The instance's default SnapInfo directory is kept as its database "".</summary>
        public string DefaultSnapInfoPath(string server)
        {
            SMSQLConfiguredDatabase configured = FindDatabase(server, String.Empty);
            return (configured == null) ? String.Empty : configured.SnapInfoPath;
        }

        public void SetDefaultSnapInfoPath(string server, string snapInfoPath)
        {
            SetDatabase(server, String.Empty, snapInfoPath);
        }

        public SMSQLRunCmdSetting FindRunCmd(bool preCommand, EnumOp operation)
        {
            return RunCmds.Find(delegate(SMSQLRunCmdSetting c) { return c.PreCommand == preCommand && c.Operation == operation; });
        }

        /// <summary>The settings in the file, or the defaults when there is no file yet.</summary>
        public static SMSQLServiceSettings Load(string file)
        {
            if (!File.Exists(file))
            {
                return new SMSQLServiceSettings();
            }
            using (FileStream stream = File.OpenRead(file))
            {
                SMSQLServiceSettings settings = (SMSQLServiceSettings)new DataContractSerializer(typeof(SMSQLServiceSettings)).ReadObject(stream);
                if (settings.RunCmds == null)
                {
                    settings.RunCmds = new List<SMSQLRunCmdSetting>();
                }
                if (settings.ConfiguredDatabases == null)
                {
                    settings.ConfiguredDatabases = new List<SMSQLConfiguredDatabase>();
                }
                return settings;
            }
        }

        /// <summary>Writes a new file and then replaces the old one, so a failed write keeps the old settings.</summary>
        public void Save(string file)
        {
            string newFile = file + ".new";
            using (FileStream stream = File.Create(newFile))
            {
                new DataContractSerializer(typeof(SMSQLServiceSettings)).WriteObject(stream, this);
            }
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            File.Move(newFile, file);
        }
    }

    /// <summary>A database configured on this host, with its SnapInfo directory.</summary>
    [Serializable]
    public class SMSQLConfiguredDatabase
    {
        public string Server;
        public string Database;
        public string SnapInfoPath;
    }

    /// <summary>The command run before or after one kind of operation.</summary>
    [Serializable]
    public class SMSQLRunCmdSetting
    {
        public bool PreCommand;
        public EnumOp Operation;
        public string Host;
        public string Path;
        public string Arguments;
        public bool Execute;
        public EnumHandleCmdError HandleErrors;
    }
}
