using System;
using System.IO;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// Windows paths the clients send, on this machine: a drive X: is the folder X under the shared
    /// drives folder (the setting SMSQL_DRIVES_ROOT, default ~/.smsql/drives), the folder the SQL
    /// Server and storage stand-ins use for the same drives.
    /// </summary>
    internal static class SMSQLPaths
    {
        public const string DrivesRootSetting = "SMSQL_DRIVES_ROOT";

        public static string DrivesRoot
        {
            get
            {
                return SMSQLService.Setting(DrivesRootSetting, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".smsql/drives"));
            }
        }

        /// <summary>The local path of a Windows path; a path that is already local stays as it is; null for none.</summary>
        public static string Resolve(string windowsPath)
        {
            if (String.IsNullOrEmpty(windowsPath))
            {
                return null;
            }
            return SMHelper.SMWin32Adapter.ToLocalPath(windowsPath);
        }
    }
}
