/*
 * Reads and writes named string and DWORD values under the client and service keys in
 * HKEY_LOCAL_MACHINE. SMSQLClientReg offers static get and set calls. Each one either creates an
 * SMSQLClientRegKey, opens the key it needs and disposes it, or borrows a RegistryKey the caller
 * already holds through Attach and Detach. SMSQLClientRegKey holds one RegistryKey and an attached
 * flag. Keys it opened itself are closed by Close, Dispose or the finalizer; attached keys stay
 * open and remain the caller's. Every Get or Set on an SMSQLClientRegKey needs an Open or Attach
 * call first.
 */
using System;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;
using GaldaLor.SnapManager.SMSQLServices;


namespace SMSQLClientCommon
{
    public class SMSQLClientReg
    {
        /// <summary>
        /// These are the values for the bool access argument of OpenHklmKey and OpenInstance: false
        /// opens read-only and true opens read-write.
        /// </summary>
        public const bool READONLY = false;
        public const bool READWRITE = true;

        /// <summary>
        /// MountSQLServer and MPDir are read from the per-instance subkey, or from the client key
        /// when that subkey does not exist. Every other name is read from the client key.
        /// </summary>
        public static string GetString(string strValueName, string strInstance)
        {
            string strValue = string.Empty;
            using (SMSQLClientRegKey regKey = new SMSQLClientRegKey())
            {
                if (strValueName.Equals("MountSQLServer") ||
                    strValueName.Equals("MPDir"))
                {
                    regKey.OpenInstance(strInstance, SMSQLClientReg.READONLY);
                }
                else
                {
                    regKey.OpenClientForRead();
                }
                strValue = regKey.GetString(strValueName);
            }
            return strValue;
        }

        /// <summary>
        /// Reads from a key owned by the caller. The Detach in finally hands the key back still
        /// open, even if the read throws.
        /// </summary>
        public static string GetString(ref RegistryKey key, string strValueName)
        {
            SMSQLClientRegKey regKey = new SMSQLClientRegKey();
            string strValue = string.Empty;
            try
            {
                regKey.Attach(key);
                strValue = regKey.GetString(strValueName);
            }
            finally
            {
                regKey.Detach();
            }
            return strValue;
        }

        /// <summary>
        /// Always writes to the client key. MountSQLServer is also copied into the per-instance
        /// subkey for strServer, which is created if it is missing.
        /// </summary>
        public static void SetString(
            string strValueName, string strData, string strServer)
        {
            using (SMSQLClientRegKey regKey = new SMSQLClientRegKey())
            {
                regKey.OpenClient();
                regKey.SetString(strValueName, strData);
                if (strValueName.Equals("MountSQLServer"))
                {
                    // OpenInstance closes the client key before opening the instance key, so the
                    // second SetString goes only to the instance key.
                    regKey.OpenInstance(strServer, SMSQLClientReg.READWRITE);
                    regKey.SetString(strValueName, strData);
                }
            }
        }

        public static void SetString(ref RegistryKey key,
            string strValueName, string strData)
        {
            SMSQLClientRegKey regKey = new SMSQLClientRegKey();
            try
            {
                regKey.Attach(key);
                regKey.SetString(strValueName, strData);
            }
            finally
            {
                regKey.Detach();
            }
        }

        /// <summary>
        /// Returns defaultValue when the value is absent from the client key.
        /// </summary>
        public static uint GetDword(string strValueName, uint defaultValue)
        {
            uint dwValue = 0;
            using (SMSQLClientRegKey regKey = new SMSQLClientRegKey())
            {
                regKey.OpenClientForRead();
                dwValue = regKey.GetDword(strValueName, defaultValue);
            }
            return dwValue;
        }

        public static uint GetDword(ref RegistryKey key, string strValueName, uint defaultValue)
        {
            SMSQLClientRegKey regKey = new SMSQLClientRegKey();
            uint dwValue = 0;
            try
            {
                regKey.Attach(key);
                dwValue = regKey.GetDword(strValueName, defaultValue);
            }
            finally
            {
                regKey.Detach();
            }
            return dwValue;
        }

        /// <summary>
        /// The default is passed to the DWORD read as 1 or 0, and any nonzero result counts as
        /// true, e.g. a stored 2 gives true.
        /// </summary>
        public static bool GetBool(string strValueName, bool bDefaultValue)
        {
            uint dwValue = 0;
            if (bDefaultValue)
            {
                dwValue = 1;
            }

            dwValue = SMSQLClientReg.GetDword(strValueName, dwValue);

            bool b = false;
            if (dwValue != 0)
            {
                b = true;
            }
            return b;
        }

        public static void SetDword(string strValueName, uint dwData)
        {
            using (SMSQLClientRegKey regKey = new SMSQLClientRegKey())
            {
                regKey.OpenClient();
                regKey.SetDword(strValueName, dwData);
            }
        }

        public static void SetDword(ref RegistryKey key,
            string strValueName, uint dwData)
        {
            SMSQLClientRegKey regKey = new SMSQLClientRegKey();
            try
            {
                regKey.Attach(key);
                regKey.SetDword(strValueName, dwData);
            }
            finally
            {
                regKey.Detach();
            }
        }
    } /* class */



    public class SMSQLClientRegKey : IDisposable
    {
        // Private member
        private RegistryKey m_key;
        /// <summary>
        /// True while m_key was supplied through Attach; this stops Close from closing a key the
        /// caller still owns.
        /// </summary>
        private bool m_attached;

        public SMSQLClientRegKey()
        {
            m_key = null;
            m_attached = false;
        }

        /// <summary>
        /// Closes an owned key if Dispose was never called.
        /// </summary>
        ~SMSQLClientRegKey()
        {
            Close();
        }

        public void Dispose()
        {
            try
            {
                Close();
                // Once the key is released there is nothing left for the finalizer to close, so it
                // is switched off.
                GC.SuppressFinalize(this);
            }
            finally
            {
                Detach();
            }
        }

        /// <summary>
        /// Closes any current key first, so an instance holds at most one key at a time. With write
        /// access, a missing key is created with read-write rights on its subtree; otherwise the
        /// key is opened with the requested access. A key that still cannot be opened raises
        /// ApplicationException naming the key and the access mode.
        /// </summary>
        public void OpenHklmKey(string strKeyName, bool bReadWrite)
        {
            Close();
            if (bReadWrite == true &&
                Registry.LocalMachine.OpenSubKey(strKeyName) == null)
            {
                m_key = Registry.LocalMachine.CreateSubKey(strKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            else
            {
                m_key = Registry.LocalMachine.OpenSubKey(strKeyName, bReadWrite);
            }

            if (m_key == null)
            {
                string strMessage = String.Format(
                    "Unable to open registry key '{0}' for '{1}' access",
                    strKeyName,
                    (bReadWrite) ? "read-write" : "read");
                throw new ApplicationException(strMessage);
            }
        }

        /// <summary>
        /// The subkey is CLIENT_KEY plus "\SQL__" and the server name, e.g. server DB1 gives
        /// CLIENT_KEY\SQL__DB1. A null server means the client key itself.
        /// </summary>
        public void OpenInstance(string strServer, bool flag)
        {
            string strSubKey = string.Empty;
            if (strServer != null)
            {
                strSubKey = SMSQLKeyStringsBase.CLIENT_KEY + "\\SQL__" + strServer;
            }

            else
            {
                strSubKey = SMSQLKeyStringsBase.CLIENT_KEY;
            }

            #region BUG NO 402700

            // Write access creates the instance subkey when needed. Read access falls back to the
            // client key when the subkey is missing, so reads for an instance without its own key
            // get the client-wide values.
            if (flag)
            {
                OpenHklmKey(strSubKey, true);
            }

            else
            {
                if (Registry.LocalMachine.OpenSubKey(strSubKey) == null)
                {
                    strSubKey = SMSQLKeyStringsBase.CLIENT_KEY;
                }

                OpenHklmKey(strSubKey, false);

            }

            #endregion BUG NO 402700

        }

        public void OpenClient()
        {
            OpenHklmKey(SMSQLKeyStringsBase.CLIENT_KEY, SMSQLClientReg.READWRITE);
        }

        public void OpenClientForRead()
        {
            OpenHklmKey(SMSQLKeyStringsBase.CLIENT_KEY, SMSQLClientReg.READONLY);
        }

        public void OpenService()
        {
            OpenHklmKey(SMSQLKeyStringsBase.SMSERVICE_KEY, SMSQLClientReg.READWRITE);
        }

        /// <summary>
        /// Closes only a key this object opened and ignores errors from closing it. The fields are
        /// always cleared, so calling Close twice does nothing more.
        /// </summary>
        public void Close()
        {
            try
            {
                if ((false == m_attached) && (null != m_key))
                {
                    m_key.Close();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Detach();
            }
        }

        /// <summary>
        /// Releases any key this object opened before taking the caller's key; that key is never
        /// closed here.
        /// </summary>
        public void Attach(RegistryKey key)
        {
            Close();
            m_key = key;
            m_attached = true;
        }

        public void Detach()
        {
            m_key = null;
            m_attached = false;
        }

        public void SetDword(string strValueName, uint dwData)
        {
            m_key.SetValue(strValueName, dwData, RegistryValueKind.DWord);
        }

        /// <summary>
        /// A missing value returns defaultValue converted to uint, and a null result gives 0. A
        /// stored value that Convert.ToUInt32 cannot convert throws.
        /// </summary>
        public uint GetDword(string strValueName, object defaultValue)
        {
            object objValue = m_key.GetValue(strValueName, defaultValue);
            if (objValue != null)
                return Convert.ToUInt32(objValue);
            return 0;
        }

        public void SetString(string strValueName, string strData)
        {
            m_key.SetValue(strValueName, strData, RegistryValueKind.String);
        }

        /// <summary>
        /// A missing value gives an empty string. A value of another kind, such as a DWORD, gives
        /// null because of the as cast.
        /// </summary>
        public string GetString(string strValueName)
        {
            object objValue = m_key.GetValue(strValueName);
            if (objValue != null)
                return objValue as string;
            return string.Empty;
        }

    } /* class */
}
