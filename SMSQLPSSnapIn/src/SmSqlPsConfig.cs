using System;
using System.Management.Automation;
using System.Security;
using GaldaLor.SnapManager.SMSQLServices;

/*System.Management.Automation.ErrorCategory
 *   NotSpecified = 0, OpenError = 1, CloseError = 2, DeviceError = 3,
 *   DeadlockDetected = 4, InvalidArgument = 5, InvalidData = 6, 
 *   InvalidOperation = 7, InvalidResult = 8, InvalidType = 9, NotImplemented = 10,
 *   ObjectNotFound = 11, OperationStopped = 12, OperationTimeout = 13, 
 *   SyntaxError = 14, ParserError = 15, MetadataError = 16, PermissionDenied = 17, 
 *   ResourceBusy = 18, ResourceExists = 19, ResourceUnavailable = 20, 
 *   ReadError = 21, WriteError = 22, FromStdErr = 23, SecurityError = 24, 
 *   ProtocolError = 25, ConnectionError = 26, AuthenticationError = 27, LimitsExceeded = 28, 
 *   QuotaExceeded = 29, NotInstalled = 30
 * */
using SMSQLClientCommon;

namespace SMSQLPSSnapIn
{
    #region "SnapManager for SQL Configuration Settings"

    /// <summary>
    /// Static facade over the SMConfigBase registry helpers that reports registry failures to a
    /// cmdlet instead of letting them propagate.
    /// </summary>
    public class SmSqlPsConfig : SMConfigBase
    {                  
        /// <summary>
        /// Static, so every instance shares one cmdlet: constructing a new SmSqlPsConfig redirects
        /// the error output of all later static calls that don't take a cmdlet argument to the
        /// newest cmdlet.
        /// </summary>
        static Cmdlet m_cmd;

        public SmSqlPsConfig(Cmdlet cmd)
        {
            // This must run before any static Get/Set call without a cmdlet argument, since
            // ReportCfgException(ex, name, getOp) reads this field.
            m_cmd = cmd;
        }

        /// <overload>
        /// <summary>
        /// SnapManager configuration settings in the registry.
        /// </summary>
        /// </overload>
        /// <summary>
        /// Retrieve the DWORD type SnapManager configuration setting from the Window Registry.
        /// </summary>
        /// <param name="strValueName">The value name of the setting.</param>
        /// <returns>The configuration data.</returns>
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/>                        
        public static UInt32 GetClientRegistryDWordSetting(string strValueName)
        {
            // Same behavior as GetCfgDword: a missing value or a failed read yields 0, and the
            // failure is written to the console rather than thrown.
            return GetCfgDword(strValueName);
        }

        /// <summary>
        /// Retrieve the DWORD type SnapManager configuration setting from the Window Registry.
        /// </summary>
        /// <param name="strValueName">The value name of the setting.</param>
        /// <returns>The configuration data.</returns>        
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/>                        
        public static UInt32 GetClientDWORDCfgSetting(string strValueName)
        {
            // Identical to GetClientRegistryDWordSetting(string); both forward to GetCfgDword, so
            // a read failure returns 0 and does not throw.
            return GetCfgDword(strValueName);                         
        }

        /// <summary>
        /// Retrieve the DWORD type SnapManager configuration setting from the Window Registry.
        /// </summary>
        /// <param name="key">The open handle to the registry key to be read.</param>
        /// <param name="strValueName">The value name of the setting.</param>
        /// <returns>The configuration data.</returns>        
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/>                        
        public static UInt32 GetClientDWORDCfgSetting(ref Microsoft.Win32.RegistryKey key, string strValueName)
        {            
            // The key is passed by ref so SMSQLClientReg can use or replace the caller's handle; a
            // failure returns 0 and is reported, not thrown.
            return GetCfgDword(ref key, strValueName);
        }

        /// <summary>
        /// Retrieve the String type SnapManager configuration setting from the Window Registry.
        /// </summary>
        /// <param name="key">The open handle to the registry key to be read.</param>
        /// <param name="strValueName">The value name of the setting.</param>                        
        /// <returns>The configuration data.</returns>
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/>                        
        public static String GetClientCfgSetting(ref Microsoft.Win32.RegistryKey key, string strValueName)        
        {            
            // A read failure returns String.Empty and is reported, not thrown, so callers can't
            // tell an empty value from a failed read.
            return GetCfgString(ref key, strValueName);
        }           

        /// <summary>
        /// Get the string configuration setting.
        /// </summary>
        /// <param name="strServer">Not currently used.</param>
        /// <param name="strKeyName">The name of the key value to retrieve.</param>
        /// <returns>The specified registry string value.</returns>
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/> 
        public static String GetCfgSetting(string strServer, string strKeyName)
        {
            // strServer is ignored; the value is always read from the local client registry
            // settings.
            return GetCfgString(strKeyName);            
        }

        /// <overload>
        /// <summary>
        /// Set the SnapManager configuration settings in the registry.
        /// </summary>      
        /// <param name="strServer">Not currently used.</param>
        /// <param name="strValueName">The name of the registry value to set.</param>
        /// <param name="strData">The data to set in the specified value name.</param>
        /// <param name="dwData">The new unsigned integer value to be set in the specified value name.</param>                
        /// <returns></returns>
        /// </overload>       
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/>         
        public static void SetCfgSetting(string strServer, string strValueName, string strData)
        {
            // strServer is ignored; a write failure is reported to the console and the call
            // returns normally.
            SetCfgString(strValueName, strData);            
        }

        /// <summary>
        /// Set the SnapManager configuration settings in the registry.
        /// </summary>      
        /// <param name="strServer">Not currently used.</param>
        /// <param name="strValueName">The name of the registry value to set.</param>
        /// <param name="dwData">The new unsigned integer value to be set in the specified value name.</param>                
        /// <returns></returns>
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/>         
        public static void SetCfgSetting(string strServer, string strValueName, UInt32 dwData)
        {
            // strServer is ignored; the DWORD is written through SetCfgDword, which swallows and
            // reports failures.
            SetCfgDword(strValueName, dwData);
        }

        /// <summary>
        /// Set the SnapManager configuration settings in the registry.
        /// </summary>      
        /// <param name="key">The open handle to the registry key to be read.</param>
        /// <param name="strValueName">The name of the registry value to set.</param>
        /// <param name="dwData">The new unsigned integer value to be set in the specified value name.</param>                        
        /// <returns></returns>
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/> 
        public static void SetCfgSetting(ref Microsoft.Win32.RegistryKey key, string strValueName, UInt32 dwData)
        {           
            // Writes through the caller's open key; failures are reported, not thrown.
            SetCfgDword(ref key, strValueName, dwData);
        }

        /// <summary>
        /// Set the SnapManager configuration settings in the registry.
        /// </summary>      
        /// <param name="key">The open handle to the registry key to be read.</param>
        /// <param name="strValueName">The name of the registry value to set.</param>
        /// <param name="strData">The new string value to be set in the specified value name.</param>                
        /// <returns></returns>
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/> 
        public static void SetCfgSetting(ref Microsoft.Win32.RegistryKey key, string strValueName, string strData)
        {
            // Writes through the caller's open key; failures are reported, not thrown.
            SetCfgString(ref key, strValueName, strData);           
        }

        /// <summary>
        /// Get the DWORD configuration setting in the registry.
        /// </summary>
        /// <param name="strServer">Not currently used.</param>
        /// <param name="strValueName">The name of the registry value to set.</param>
        /// <returns>The specified registry value.</returns>
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/>
        public static UInt32 GetClientRegistryDWordSetting(string strServer, string strValueName)
        {
            // strServer is ignored; a read failure returns 0.
            return GetCfgDword(strValueName);
        }

        /// <summary>
        /// Get the string configuration setting from the registry.
        /// </summary>
        /// <param name="strKeyName">The name of the registry key.</param>
        /// <returns>The specified registry string value.</returns>
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/> 
        public static String GetClientRegistryStringSetting(string strKeyName)
        {
            // A read failure returns String.Empty after reporting.
            return GetCfgString(strKeyName);
        }

        /// <summary>
        /// Set the configuration setting in the registry with the new DWORD value.
        /// </summary>
        /// <param name="strKeyName">The name of the registry value to set.</param>
        /// <param name="dwValue">The new unsigned integer (DWORD) value to be set in the specified value name.</param>        
        /// <returns></returns>
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/>       
        public static void SetClientRegistrySetting(string strKeyName, UInt32 dwValue)
        {
            // The failure is reported with the value name and the call returns normally.
            SetCfgDword(strKeyName, dwValue);
        }

        /// <summary>
        /// Set the configuration setting in the registry with the new string value.
        /// </summary>
        /// <param name="strKey">The name of the registry value to set.</param>
        /// <param name="strValue">The new string value to be set in the specified value name.</param>       
        /// <returns></returns>
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/>       
        public static void SetClientRegistrySetting(string strKey, string strValue)
        {
            // The failure is reported with the value name and the call returns normally.
            SetCfgString(strKey, strValue);
        }

        /// <summary>
        /// Reports the registry access failure to the cmdlet.
        /// </summary>
        /// <param name="ex">An exception.</param>
        /// <returns>None.</returns>
        private static void ReportCfgException(Cmdlet cmd, Exception ex, string strValueName, bool getOp)
        {
            string strActionDescription = String.Empty;
            // getOp false selects the "Getting" text and true selects "Setting"; every getter here
            // passes false and every setter passes true, so the flag has to stay in step with the
            // callers.
            if (!getOp)
            {
                strActionDescription = string.Format("Getting the value for '{0}' in the Windows Registry failed.", strValueName);
            }
            else
            {
                strActionDescription = string.Format("Setting the value for '{0}' in the Windows Registry failed.", strValueName);
            }

            // The benign writer only prints to the console (eNFY_OUTPUT), so registry errors never
            // terminate the pipeline or raise a PowerShell error record.
            SmSqlErrorPs.WriteExceptionBenign(cmd, ex, strActionDescription, ErrorCategory.InvalidArgument);            
        }

        /// <summary>
        /// Reports the registry access failure to the cmdlet.
        /// </summary>
        /// <param name="ex">An exception.</param>
        /// <returns>None.</returns>
        private static void ReportCfgException(Exception ex, string strValueName, bool getOp)
        {
            // Uses the cmdlet stored by the most recent constructor; if none was constructed, cmd
            // is null and WriteEx skips the console output.
            ReportCfgException(m_cmd, ex, strValueName, getOp);
        }

        /// <summary>
        /// Get the string configuration setting from the registry.
        /// </summary>
        /// <param name="strValueName">The name of the registry value.</param>
        /// <returns>A string containing the configuration data.</returns>
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/>
        public static String GetCfgString(string strValueName)
        {
            // Preset so a failed read returns an empty string instead of null.
            string strRet = string.Empty;
            try
            {
                strRet = SMSQLClientReg.GetString(strValueName, null);
            }
            catch (Exception ex)
            {
                // Swallowed after reporting, so execution falls through to return the empty
                // default.
                ReportCfgException(ex, strValueName, false);
            }

            return strRet;
        }

        /// <summary>
        /// Get the string configuration setting from the registry.
        /// </summary>
        /// <param name="key">The open handle to the registry key to be read.</param>
        /// <param name="strValueName">The name of the registry value.</param>
        /// <returns>A string containing the configuration data.</returns>
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/>
        public static String GetCfgString(ref Microsoft.Win32.RegistryKey key, string strValueName)
        {            
            // Preset so a failed read returns an empty string instead of null.
            string strRet = string.Empty;
            try
            {
                strRet = SMSQLClientReg.GetString(ref key, strValueName);           
            }
            catch (Exception ex)
            {
                ReportCfgException(ex, strValueName, false);
            }

            return strRet;
        }

        /// <summary>
        /// Set the string configuration setting in the registry.
        /// </summary>
        /// <param name="strValueName">The value name of the setting.</param>
        /// <param name="strData">A string containing the configuration data for the 
        /// specified value name.</param>
        /// <returns>None.</returns>
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/>
        public static void SetCfgString(string strValueName, string strData)
        {
            try
            {
                SMSQLClientReg.SetString(strValueName, strData, null);
            }
            catch (Exception ex)
            {
                ReportCfgException(ex, strValueName, true);
            }
        }

        /// <summary>
        /// Set the string configuration setting in the registry.
        /// </summary>
        /// <param name="strValueName">The value name of the setting.</param>
        /// <param name="strData">A string containing the configuration data for the 
        /// specified value name.</param>
        /// <param name="key">The open handle to the registry key to be read.</param>
        /// <returns>None.</returns>
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/>
        public static void SetCfgString(ref Microsoft.Win32.RegistryKey key, string strValueName, string strData)
        {            
            try
            {
                SMSQLClientReg.SetString(ref key, strValueName, strData);
            }
            catch (Exception ex)
            {
                ReportCfgException(ex, strValueName, true);
            }
        }

        /// <summary>
        /// Get the DWORD configuration setting from the registry.
        /// </summary>
        /// <param name="strValueName">The value name of the setting.</param>
        /// <returns>The configuration data.</returns>
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/>
        public static UInt32 GetCfgDword(string strValueName)
        {
            // 0 is both the default passed to GetDword and the result on exception, so a missing
            // value, a stored 0 and a failure all look the same to callers.
            UInt32 dwRet = 0;
            try
            {
                // The second argument is the default returned when the value doesn't exist.
                dwRet = SMSQLClientReg.GetDword(strValueName, 0);
            }
            catch (Exception ex)
            {
                ReportCfgException(ex, strValueName, false);
            }

            return dwRet;
        }

        /// <summary>
        /// Get the DWORD configuration setting from the registry.
        /// </summary>
        /// <param name="key">The open handle to the registry key to be read.</param>
        /// <param name="strValueName">The value name of the setting.</param>
        /// <returns>The configuration data.</returns>
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/>
        public static UInt32 GetCfgDword(ref Microsoft.Win32.RegistryKey key, string strValueName)          
        {            
            // As in the keyless overload, 0 stands for missing, stored 0 and failure alike.
            UInt32 dwRet = 0;
            try
            {
                dwRet = SMSQLClientReg.GetDword(ref key, strValueName, 0);
            }
            catch (Exception ex)
            {
                ReportCfgException(ex, strValueName, false);
            }

            return dwRet;
        }

        /// <summary>
        /// Set the DWORD configuration setting in the registry.
        /// </summary>
        /// <param name="strValueName">The value name of the setting.</param>
        /// <param name="dwData">An unsgined integer containing the configuration data for the 
        /// specified value name.</param>
        /// <returns>None.</returns>
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/>
        public static void SetCfgDword(string strValueName, UInt32 dwData)
        {
            try
            {
                SMSQLClientReg.SetDword(strValueName, dwData);
            }
            catch (Exception ex)
            {
                ReportCfgException(ex, strValueName, true);
            }
        }

        /// <summary>
        /// Set the DWORD configuration setting in the registry.
        /// </summary>
        /// <param name="key">The open handle to the registry key to be read.</param>
        /// <param name="strValueName">The value name of the setting.</param>
        /// <param name="dwData">An unsgined integer containing the configuration data for the 
        /// specified value name.</param>
        /// <returns>None.</returns>
        /// <exception cref="System.Exception">
        /// An exception is generated if error occurrs.
        /// </exception>
        /// <seealso cref="System.Exception"/>
        public static void SetCfgDword(ref Microsoft.Win32.RegistryKey key, string strValueName, UInt32 dwData)
        {            
            try
            {
                SMSQLClientReg.SetDword(ref key, strValueName, dwData);
            }
            catch (Exception ex)
            {
                ReportCfgException(ex, strValueName, true);
            }
        }

        /// <summary>
        /// Resolves the DBCC option flags into an option string and the leave-attached flag. Both
        /// outputs are reset first, so on any failure the caller sees null options and false.
        /// </summary>
        public static void GetDbccOptionString(Cmdlet cmd, EnumDbccOption eDbccOptionsRequestedDefault, ref bool bLeaveDbAttached, ref string strDbccOptions)
        {
            EnumDbccOption eOptionsToUse = EnumDbccOption.eNotUsed;
            bLeaveDbAttached = false;
            strDbccOptions = null;

            // An explicitly requested option set wins; only eNotUsed falls back to the
            // server-stored settings.
            eOptionsToUse = eDbccOptionsRequestedDefault;

            if (EnumDbccOption.eNotUsed == eDbccOptionsRequestedDefault)
            {
                // get server stored settings
                try
                {
                    eOptionsToUse = SMConfigBase.GetDbccOptions();
                }
                catch (Exception ex)
                {
                    // Reports through the given cmd rather than the static one; on failure
                    // eOptionsToUse stays eNotUsed, so no option string is built.
                    ReportCfgException(cmd, ex, "DBCC Options", false);
                }
            }
            // eNotUsed means DBCC is not wanted: strDbccOptions stays null, not empty.
            if (EnumDbccOption.eNotUsed != eOptionsToUse)
            {
                strDbccOptions = SMConfigBase.BuildDbccOptionString(eOptionsToUse);
                // bitwise-and with mask to look for flag
                if ((int)EnumDbccOption.eLeaveDbAttached == ((int)eOptionsToUse & (int)EnumDbccOption.eLeaveDbAttached))
                {
                    bLeaveDbAttached = true;
                }
            }

            return;
        }
    }

    #endregion
}
