/*
 * Finds SQL Server instances and their versions through SMO, checks credentials by connecting, and
 * reads two on/off switches from the application config. GetInstanceDetails asks
 * GetSqlInstanceInfo for a list of instances. GetSqlInstanceInfo enumerates servers, replaces
 * local aliases with the given server name, and calls GetSQLVersion once per entry; each of those
 * calls opens and closes its own connection. InstanceInformation then joins each entry's
 * Description into one comma-separated string. Errors are swallowed at each level and come back as
 * an empty list, version or string. ValidateCredentials is the exception: it shows a warning
 * dialog through SMSQLErrorHandler before returning false.
 */
using System;
using System.Collections.Generic;

using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;
using System.Data;
using System.ServiceProcess;

using System.Windows.Forms;
using System.Configuration;

namespace SMSQLClientCommon
{
    /// <summary>
    /// Pairs an instance name with the "major.minor" text that GetSQLVersion produces; either field
    /// may be left empty.
    /// </summary>
    public class SmSqlInstanceInfo
    {
        public string strSqlInstance = string.Empty;
        public string strVersion = string.Empty;
        /// <summary>
        /// With both fields set it gives the name followed by the version in parentheses, e.g.
        /// "SRV1\INST" and "10.50" give "SRV1\INST(10.50)". With no version it gives just the name,
        /// and with no name it gives an empty string even if a version is set.
        /// </summary>
        public string Description
        {
            get
            {
                if (string.IsNullOrEmpty(strSqlInstance))
                    return (string.Empty);
                else if (string.IsNullOrEmpty(strVersion))
                    return (strSqlInstance);

                return (strSqlInstance + "(" + strVersion + ")");
            }
        }
    }

    public class SmSqlHelper
    {
        /// <summary>
        /// Joins the descriptions and trims the trailing commas, e.g. two instances give
        /// "A(10.0),B(11.0)," and then "A(10.0),B(11.0)". An empty list from discovery gives an
        /// empty string.
        /// </summary>
        public static string GetInstanceDetails(string strServer, string strInstance)
        {
            List<SmSqlInstanceInfo> lstInstance = SmSqlHelper.GetSqlInstanceInfo(strServer, strInstance);

            if (lstInstance == null || lstInstance.Count <= 0)
            {
                return (string.Empty);
            }

            string strInfo = InstanceInformation(lstInstance);

            if (strInfo == null)
            {
                return (string.Empty);
            }
            return (strInfo.TrimEnd(','));
        }

        static private string InstanceInformation(List<SmSqlInstanceInfo> lstInstances)
        {
            string strDetails = string.Empty;

            if (lstInstances == null)
            {
                return (strDetails);
            }

            foreach (SmSqlInstanceInfo instance in lstInstances)
            {
                // Every entry adds a trailing comma, which GetInstanceDetails later trims; an
                // entry with an empty Description still adds a bare comma.
                strDetails += instance.Description + ",";
            }
            return (strDetails);
        }

        /// <summary>
        /// Returns an empty list for a missing server name, or when any step outside the per-name
        /// loop throws, including a failed connection. Callers therefore see "error" and "nothing
        /// found" the same way.
        /// </summary>
        static public List<SmSqlInstanceInfo> GetSqlInstanceInfo(string strServer, string strInstance)
        {
            List<SmSqlInstanceInfo> lstSqlInstances = new List<SmSqlInstanceInfo>();
            if (string.IsNullOrEmpty(strServer))
            {
                return (lstSqlInstances);                                         //Required Server Name
            }

            Server sqlServer = null;
            List<string> strAllInstanceList = new List<string>();
            List<string> strInstanceList = new List<string>();

            try
            {
                #region Get Instance Name(s)

                // The shown code uses this connection only to confirm that strServer can be
                // reached before enumerating, and it is disconnected at the end. Its last argument
                // is the one ValidateCredentials fills from bNTAuth; here it is set to true with
                // empty credentials.
                sqlServer = SMSQLClientCommon.CreateSMOServerConnection(strServer, string.Empty, string.Empty, true);
                if (sqlServer == null)
                {
                    throw (new Exception("Error: Failed to create SQL Server Object(null)"));
                }
                // Names come from SMO's enumeration of available SQL Servers with the local-only
                // argument set, not from the strServer connection; each row's Name column becomes
                // one candidate.
                DataTable dt = SmoApplication.EnumAvailableSqlServers(true);

                strInstanceList = new List<string>();
                foreach (DataRow row in dt.Rows)
                {
                    strInstanceList.Add(row["Name"].ToString());
                }

                if (strInstanceList == null)
                {
                    strAllInstanceList.Add(strInstance);
                }
                else
                {
                    long lCount = strInstanceList.Count;
                    // When enumeration finds nothing, the caller's strInstance becomes the only
                    // entry, so the result is not empty just because discovery came back blank.
                    if (lCount <= 0)
                    {
                        strAllInstanceList.Add(strInstance);
                    }

                    for (int i = 0; i < lCount; i++)
                    {
                        // A failure on one name skips only that name; the others are still added.
                        try
                        {
                            string str = strInstanceList[i].ToString();
                            if (string.IsNullOrEmpty(str))
                                continue;
                            // The local aliases "." and "(local)", matched without regard to case,
                            // are swapped for strServer. The entry and its version lookup then
                            // carry the server's own name.
                            if (str.ToLower() == "." || str.ToLower() == "(local)".ToLower())
                            {
                                str = strServer;
                            }
                            strAllInstanceList.Add(str);
                        }
                        catch (Exception)
                        {
                            //Ignore 
                        }
                        catch
                        {
                            //Exception is dummy
                        }
                    }
                }

                #endregion

                #region Serialize in Generic List

                // Each name costs one connection inside GetSQLVersion. An instance that cannot be
                // reached keeps an empty version and is still listed, showing only its name.
                foreach (string strTemp in strAllInstanceList)
                {
                    SmSqlInstanceInfo sqlInstance = new SmSqlInstanceInfo();
                    sqlInstance.strSqlInstance = strTemp;
                    sqlInstance.strVersion = GetSQLVersion(strTemp);
                    lstSqlInstances.Add(sqlInstance);
                }

                #endregion

                // Disconnects only if SMO left the check connection open.
                if (sqlServer != null && sqlServer.ConnectionContext.IsOpen)
                {
                    sqlServer.ConnectionContext.Disconnect();
                }
                return (lstSqlInstances);
            }
            catch (Exception)
            {
                //Eat Exception - Empty object will be returned to the caller of this routine

                return (lstSqlInstances);
            }
            catch
            {
                //Eat Exception - Empty object will be returned to the caller of this routine
                return (lstSqlInstances);
            }
        }

        /// <summary>
        /// Builds "major.minor" from the server's version properties, e.g. 10 and 50 give "10.50".
        /// An empty name, a failed connection or any other error gives an empty string.
        /// </summary>
        static public string GetSQLVersion(string strSQLInstance)
        {
            string strVersion = string.Empty;
            if (string.IsNullOrEmpty(strSQLInstance))
            {
                return (strVersion);                                //Required: SQL Instance Name
            }

            Server sqlServer = null;

            try
            {
                sqlServer = SMSQLClientCommon.CreateSMOServerConnection(strSQLInstance, string.Empty, string.Empty, true);
                if (sqlServer == null)
                {
                    throw (new Exception("Error: Failed to create SQL Server Object(null)"));
                }
                strVersion = sqlServer.VersionMajor.ToString() + "." + sqlServer.VersionMinor.ToString();
                if (sqlServer != null && sqlServer.ConnectionContext.IsOpen)
                {
                    sqlServer.ConnectionContext.Disconnect();
                }
                return (strVersion);
            }
            catch (Exception)
            {
                //Eat Exception
                if (strVersion == null)
                {
                    strVersion = string.Empty;
                }
                return (strVersion);
            }
            catch
            {
                //Eat Exception
                if (strVersion == null)
                {
                    strVersion = string.Empty;
                }
                return (strVersion);
            }
        }

        /// <summary>
        /// The credentials count as valid when the connection helper returns a Server without
        /// throwing, and the connection is dropped right away. On any error the user sees a warning
        /// dialog and the method returns false, so calling it can put up UI.
        /// </summary>
        static public bool ValidateCredentials(string strServer, bool bNTAuth, string strUserName, string strPassword)
        {
            Server sqlServer = null;

            try
            {
                #region Check Server connectivity

                sqlServer = SMSQLClientCommon.CreateSMOServerConnection(strServer, strUserName, strPassword, bNTAuth);
                if (sqlServer == null)
                {
                    throw (new Exception("Error: Failed to create SQL Server Object(null)"));
                }
                if (sqlServer != null && sqlServer.ConnectionContext.IsOpen)
                {
                    sqlServer.ConnectionContext.Disconnect();
                }
                return (true);

                #endregion Check Server connectivity
            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while validating the credentials.\nPlease verify the Server name and credentials", ex, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while validating the credentials.\nPlease verify the Server name and credentials", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// True only when the validate_sql_entry_level app setting is exactly "1". A missing key,
        /// "0", "true" or an error while reading the config all give false.
        /// </summary>
        static public bool EntryLevelSqlValidation()
        {
            try
            {
                string strValFlag = ConfigurationManager.AppSettings["validate_sql_entry_level"];

                if (string.IsNullOrEmpty(strValFlag))
                    return (false);

                if (strValFlag.ToLower() == "1".ToLower())
                    return (true);

                return (false);
            }
            catch (Exception)
            {
                return (false);
            }
            catch
            {
                return (false);
            }
        }

        /// <summary>
        /// Applies the same rule as EntryLevelSqlValidation to the ondemand_mode setting. The
        /// setting is read again on every access, not cached.
        /// </summary>
        static public bool OnDemandMode
        {
            get
            {
                try
                {
                    string strValFlag = ConfigurationManager.AppSettings["ondemand_mode"];

                    if (string.IsNullOrEmpty(strValFlag))
                        return (false);

                    if (strValFlag.ToLower() == "1".ToLower())
                        return (true);

                    return (false);
                }
                catch (Exception)
                {
                    return (false);
                }
                catch
                {
                    return (false);
                }
            }
        }

        /// <summary>
        /// Null and zero-length arrays are both treated as empty.
        /// </summary>
        public static bool IsArrayEmpty(object[] aryObjects)
        {
            if (aryObjects == null)
            {
                return true;
            }

            if (aryObjects.Length <= 0)
            {
                return true;
            }

            return false;
        }
    }
}
