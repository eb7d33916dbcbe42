using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using SMSQLClientCommon;

namespace SMHelper
{
    /// <summary>
    /// Windows path helpers (the Shell path functions) for the clients. Paths keep their Windows
    /// form; where the file system is asked, a drive path X:\... is the folder X under the drives
    /// folder (setting SMSQL_DRIVES_ROOT, default ~/.smsql/drives) that the SQL Server and storage
    /// stand-ins use too.
    /// </summary>
    public class SMWin32Adapter
    {
        public const int MAX_PATH = 260;

        static bool HasDrive(string path)
        {
            return path.Length >= 2 && path[1] == ':' && char.IsLetter(path[0]);
        }

        static bool IsRoot(string path)
        {
            return (HasDrive(path) && (path.Length == 2 || (path.Length == 3 && path[2] == '\\'))) || path == "\\";
        }

        /// <summary>The local folder or file behind a Windows path.</summary>
        public static string ToLocalPath(string path)
        {
            if (HasDrive(path))
            {
                string root = Environment.GetEnvironmentVariable("SMSQL_DRIVES_ROOT");
                if (string.IsNullOrEmpty(root))
                    root = ConfigurationManager.AppSettings["SMSQL_DRIVES_ROOT"];
                if (string.IsNullOrEmpty(root))
                    root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".smsql", "drives");
                string rest = path.Substring(2).Replace('\\', '/').Trim('/');
                string drive = Path.Combine(root, char.ToUpperInvariant(path[0]).ToString());
                return rest.Length == 0 ? drive : Path.Combine(drive, rest);
            }
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>Removes the trailing backslash, except from a root such as "C:\".</summary>
        public static void _PathRemoveBackslash(ref StringBuilder lpszPath)
        {
            string path = lpszPath.ToString();
            if (path.EndsWith("\\") && !IsRoot(path))
                lpszPath.Length = lpszPath.Length - 1;
        }

        public static void _PathAddBackslash(ref StringBuilder lpszPath)
        {
            if (lpszPath.Length == 0 || lpszPath[lpszPath.Length - 1] != '\\')
                lpszPath.Append('\\');
        }

        /// <summary>Joins pszMore to the path with one backslash and resolves "." and ".."; a
        /// fully qualified pszMore replaces the path. False when the result is too long.</summary>
        public static bool _PathAppend(ref StringBuilder lpszPath, StringBuilder pszMore)
        {
            string more = pszMore == null ? string.Empty : pszMore.ToString();
            string result;
            if (HasDrive(more) || _PathIsUNC(new StringBuilder(more)))
                result = more;
            else
            {
                StringBuilder joined = new StringBuilder(lpszPath.ToString());
                if (more.TrimStart('\\').Length > 0)
                {
                    if (joined.Length > 0)
                        _PathAddBackslash(ref joined);
                    joined.Append(more.TrimStart('\\'));
                }
                result = joined.ToString();
            }
            result = Canonicalize(result);
            if (result.Length >= MAX_PATH)
                return false;
            lpszPath.Length = 0;
            lpszPath.Append(result);
            return true;
        }

        /// <summary>Drops "." segments and folds ".." into the segment before it.</summary>
        static string Canonicalize(string path)
        {
            string prefix = string.Empty;
            string rest = path;
            if (HasDrive(path))
            {
                prefix = path.Substring(0, 2);
                rest = path.Substring(2);
            }
            else if (path.StartsWith("\\\\"))
            {
                prefix = "\\\\";
                rest = path.Substring(2);
            }
            bool rooted = rest.StartsWith("\\");
            bool trailing = rest.EndsWith("\\") && rest.Length > 1;
            List<string> parts = new List<string>();
            foreach (string part in rest.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (part == ".")
                    continue;
                if (part == "..")
                {
                    if (parts.Count > 0)
                        parts.RemoveAt(parts.Count - 1);
                    continue;
                }
                parts.Add(part);
            }
            string joined = prefix + (rooted ? "\\" : string.Empty) + string.Join("\\", parts.ToArray());
            if (trailing && parts.Count > 0)
                joined += "\\";
            return joined;
        }

        /// <summary>The fully qualified form of a path: a drive path is canonicalized, a path
        /// without a drive is taken from the current folder. False when it does not fit in
        /// cchFullyQualifiedPath characters.</summary>
        public static bool _PathSearchAndQualify(StringBuilder lpszPath, out StringBuilder lpszFullyQualifiedPath, uint cchFullyQualifiedPath)
        {
            string path = lpszPath.ToString();
            string full;
            if (HasDrive(path) && path.Length > 2 && path[2] == '\\')
                full = Canonicalize(path);
            else if (_PathIsUNC(lpszPath))
                full = Canonicalize(path);
            else
                full = Path.GetFullPath(path.Replace('\\', Path.DirectorySeparatorChar));
            lpszFullyQualifiedPath = new StringBuilder(full);
            return full.Length < cchFullyQualifiedPath;
        }

        public static bool _PathIsDirectory(StringBuilder lpszPath)
        {
            string path = lpszPath.ToString();
            if (path.Length == 0 || _PathIsUNC(lpszPath))
                return false;
            return Directory.Exists(ToLocalPath(path));
        }

        public static bool _PathIsUNC(StringBuilder lpszPath)
        {
            string path = lpszPath.ToString();
            return path.StartsWith("\\\\") && !path.StartsWith("\\\\?\\") || path.StartsWith("\\\\?\\UNC\\");
        }

        /// <summary>0 for A: to 25 for Z:, -1 without a drive letter.</summary>
        public static int _PathGetDriveNumber(StringBuilder pszPath)
        {
            string path = pszPath.ToString();
            if (HasDrive(path))
                return char.ToUpperInvariant(path[0]) - 'A';
            return -1;
        }

        /// <summary>The part after the root ("C:\", "\\server\share\"); null when there is no root.</summary>
        public static StringBuilder _PathSkipRoot(StringBuilder lpszPath)
        {
            string path = lpszPath.ToString();
            if (HasDrive(path) && path.Length >= 3 && path[2] == '\\')
                return new StringBuilder(path.Substring(3));
            if (_PathIsUNC(lpszPath))
            {
                string[] parts = path.TrimStart('\\').Split(new[] { '\\' }, 3);
                if (parts.Length < 2)
                    return null;
                return new StringBuilder(parts.Length == 3 ? parts[2] : string.Empty);
            }
            if (path.StartsWith("\\"))
                return new StringBuilder(path.Substring(1));
            return null;
        }
    }

    /// <summary>
    /// Helpers shared by the clients: branding of the registry root, stored SQL credentials,
    /// backup time stamps, the report folder share, the service's run-as account.
    /// </summary>
    public class SMHelper
    {
        private static string m_strClientKey = SMSQLKeyStringsBase.CLIENT_KEY;

        /// <summary>Backup time stamps, as the backups name them.</summary>
        public const string TIMESTAMP_FORMAT = "MM-dd-yyyy_HH.mm.ss";

        /// <summary>Takes the registry root of the brand that SMSQLKeyStringsBase.SetBranding chose,
        /// so the helper reads the same keys as the caller.</summary>
        public static void SetBranding()
        {
            m_strClientKey = SMSQLKeyStringsBase.CLIENT_KEY;
        }

        /// <summary>
        /// The stored password of a SQL login on a server: the value named after the login under
        /// the client key's SQL__server subkey, encrypted with CCypher (as job command lines carry
        /// passwords). False when none is stored or it cannot be decrypted.
        /// </summary>
        public static bool DecryptPassword(string strServer, string strLogin, out string strPassword)
        {
            strPassword = string.Empty;
            if (string.IsNullOrEmpty(strServer) || string.IsNullOrEmpty(strLogin))
                return false;
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(m_strClientKey + "\\SQL__" + strServer))
                {
                    string strEncrypted = key == null ? null : key.GetValue(strLogin) as string;
                    if (string.IsNullOrEmpty(strEncrypted))
                        return false;
                    strPassword = CCypher.Decrypt(strEncrypted);
                    return true;
                }
            }
            catch (Exception)
            {
                strPassword = string.Empty;
                return false;
            }
        }

        /// <summary>Parses a backup time stamp such as "01-31-2024_23.05.00".</summary>
        public static DateTime GetDateTime(string strTimeStamp)
        {
            return DateTime.ParseExact(strTimeStamp.Trim(), TIMESTAMP_FORMAT, CultureInfo.InvariantCulture);
        }

        /// <summary>Parses the point in time a restore stops at: a backup time stamp or a date and
        /// time as the user's culture writes it.</summary>
        public static DateTime GetPointinTimeDateTime(string strPointInTime)
        {
            DateTime dt;
            if (DateTime.TryParseExact(strPointInTime.Trim(), TIMESTAMP_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                return dt;
            return DateTime.Parse(strPointInTime, CultureInfo.CurrentCulture);
        }

        static bool IsThisHost(string strHost)
        {
            string host = (strHost ?? string.Empty).Split('\\')[0].Split('.')[0];
            return host.Length == 0 || host == "." || string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
        }

        [DllImport("libc", SetLastError = true)]
        static extern int symlink(string target, string link);

        [DllImport("libc", SetLastError = true)]
        static extern int unlink(string path);

        /// <summary>
        /// Shares the report folder on a host of this machine under strShareName, creating the
        /// folder: the share is a link to the folder where its UNC path \\host\share is on this
        /// machine (ToLocalPath, as MONO_IOMAP maps it), so the clients reach the folder by that
        /// path. A share of that name on another folder is removed and made anew on this one, as
        /// the report directory dialog tells its user, whether or not the caller asks to replace.
        /// Returns 1 when the share is in place, 0 otherwise.
        /// </summary>
        public static int SetReportFolderShare(string strHost, string strFolder, bool bReplace, string strShareName, string strRemark, string strAppName)
        {
            try
            {
                if (!IsThisHost(strHost) || string.IsNullOrEmpty(strFolder) || string.IsNullOrEmpty(strShareName))
                    return 0;
                string strLocal = SMWin32Adapter.ToLocalPath(strFolder);
                Directory.CreateDirectory(strLocal);
                string strShare = SMWin32Adapter.ToLocalPath(@"\\" + strHost + @"\" + strShareName);
                Directory.CreateDirectory(Path.GetDirectoryName(strShare));
                unlink(strShare);
                return symlink(Path.GetFullPath(strLocal), strShare) == 0 ? 1 : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>The storage system's name for an address: 0 on success.</summary>
        public static int GetFilerNameByIPAddr(string strAddress, out string strFilerName)
        {
            strFilerName = string.Empty;
            try
            {
                string strHost = Dns.GetHostEntry(strAddress).HostName;
                strFilerName = strHost.Split('.')[0];
                return 0;
            }
            catch (Exception)
            {
                return unchecked((int)0x80004005);
            }
        }

        static List<string> LocalAccounts()
        {
            List<string> accounts = new List<string>();
            if (File.Exists("/etc/passwd"))
                foreach (string line in File.ReadAllLines("/etc/passwd"))
                {
                    string[] fields = line.Split(':');
                    if (fields.Length > 2 && fields[0].Length > 0)
                        accounts.Add(fields[0]);
                }
            return accounts;
        }

        /// <summary>True when the account ("user" or "HOST\user") is a local account here.</summary>
        public static bool LookupAccountNameWrapper(string strUser)
        {
            if (string.IsNullOrEmpty(strUser))
                return false;
            string strName = strUser;
            int nSlash = strUser.IndexOf('\\');
            if (nSlash >= 0)
            {
                if (!IsThisHost(strUser.Substring(0, nSlash)))
                    return false;
                strName = strUser.Substring(nSlash + 1);
            }
            return LocalAccounts().Contains(strName, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Checks an account for a service logon: 0x8009030C (logon denied) for an unknown account;
        /// 0x80004005 when the account exists but its password cannot be checked on this machine.
        /// </summary>
        public static int SSPLogonUser(string wszDomain, string wszUserName, string wszPasswd)
        {
            string strUser = string.IsNullOrEmpty(wszDomain) ? wszUserName : wszDomain + "\\" + wszUserName;
            if (!LookupAccountNameWrapper(strUser))
                return unchecked((int)0x8009030C);
            return unchecked((int)0x80004005);
        }

        /// <summary>Run-as account records: one file per application id under ~/.smsql/runas.</summary>
        static string RunAsFile(string strAppGuid)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".smsql", "runas", strAppGuid.Trim('{', '}') + ".runas");
        }

        /// <summary>Stores the account and its password (CCypher) that the service of the application
        /// id runs as. 0 on success.</summary>
        public static int SetRunAsPassword(string strAppGuid, string strUser, string strPassword)
        {
            try
            {
                string strFile = RunAsFile(strAppGuid);
                Directory.CreateDirectory(Path.GetDirectoryName(strFile));
                File.WriteAllLines(strFile, new[] { strUser, CCypher.Encrypt(strPassword ?? string.Empty) });
                return 0;
            }
            catch (Exception)
            {
                return unchecked((int)0x80004005);
            }
        }

        /// <summary>The stored run-as password of the application id; 0 on success.</summary>
        public static uint GetRunAsPassword(string strAppGuid, out string strPassword)
        {
            strPassword = string.Empty;
            try
            {
                string strFile = RunAsFile(strAppGuid);
                if (!File.Exists(strFile))
                    return 0x80070002;
                string[] lines = File.ReadAllLines(strFile);
                strPassword = lines.Length > 1 ? CCypher.Decrypt(lines[1]) : string.Empty;
                return 0;
            }
            catch (Exception)
            {
                return 0x80004005;
            }
        }

        /// <summary>Lets the user pick a local account; "HOST\user", or null when cancelled.</summary>
        public static string LoadBrowseUser(IntPtr hwndOwner)
        {
            using (Form form = new Form())
            using (ListBox list = new ListBox())
            using (Button ok = new Button())
            using (Button cancel = new Button())
            {
                form.Text = "Select User";
                form.ClientSize = new System.Drawing.Size(300, 320);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                list.SetBounds(10, 10, 280, 260);
                list.Items.AddRange(LocalAccounts().OrderBy(a => a).Cast<object>().ToArray());
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.SetBounds(130, 282, 75, 26);
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.SetBounds(215, 282, 75, 26);
                form.Controls.AddRange(new Control[] { list, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                IWin32Window owner = hwndOwner == IntPtr.Zero ? null : Control.FromHandle(hwndOwner);
                if (form.ShowDialog(owner) != DialogResult.OK || list.SelectedItem == null)
                    return null;
                return Environment.MachineName.ToUpperInvariant() + "\\" + list.SelectedItem;
            }
        }
    }

    /// <summary>Trace output of the clients.</summary>
    public class Utils : Helpers.Utils
    {
        private Utils() { }
    }

    namespace Helpers
    {
        public class Utils
        {
            protected Utils() { }

            public static void WriteLine(string format, params object[] args)
            {
                Trace.WriteLine(DateTime.Now.ToString("MM-dd HH:mm:ss.f") + " " + string.Format(format, args));
            }
        }
    }
}
