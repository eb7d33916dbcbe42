/*
 * Provides safe-mode guards and a start-if-stopped check for a Windows service, run before
 * connecting. Safe mode is read from the local SystemInformation.BootMode. The Check methods throw
 * SafeModeException in that case rather than returning true, so whenever they return, the result
 * is false. CheckSvcStatusAndStartIfRequired lists a machine's services, starts the service named
 * by _SmServiceName when no running entry matches, and closes every ServiceController it obtained.
 */
using System;
using System.ServiceProcess;
using System.Windows.Forms;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// Exception reported when an operation is attempted in safe mode.
    /// </summary>
    public class SafeModeException : Exception
    {
        /// <summary>
        /// The constructors only forward the message and the inner exception to Exception.
        /// </summary>
        public SafeModeException(string msg) : base(msg)
        {
            return;
        }

        public SafeModeException(string msg, Exception exInner) : base(msg, exInner)
        {
            return;
        }
    }

    public class SmSqlServiceHelper
    {
        #region safemode methods

        /// <summary>
        /// Test for SafeMode via ManagedCode.
        /// </summary>
        /// <param name="bootType">Safemode type.</param>
        /// <returns>Return safemode test result.</returns>
        public static bool IsSafeMode_viaManagedApi(out BootMode bootType)
        {
            bootType = SystemInformation.BootMode;

            // Both FailSafe and FailSafeWithNetwork count as safe mode.
            return (SystemInformation.BootMode != BootMode.Normal);
        }

        /// <summary>
        /// Test for SafeMode via ManagedCode, setting a message if so.
        /// </summary>
        /// <param name="msg">Safemode message.</param>
        /// <returns>Return safemode test result.</returns>
        public static bool IsSafeMode(ref string msg)
        {
            BootMode bootType = BootMode.Normal;
            msg = String.Empty;
            if (IsSafeMode_viaManagedApi(out bootType))
            {
                // The boot mode appears in the message as its integer value.
                msg = String.Format("This operation is not supported in safe mode ({0}).", ((int)bootType).ToString());

                return true;
            }
            return false;
        }

        /// <summary>
        /// Check if a given exception is safemode connection exception.
        /// </summary>
        /// <param name="ex"></param>
        /// <returns>Return safemode test result.</returns>
        public static bool CheckIsSafeModeConnectException(Exception ex)
        {
            string msg = string.Empty;

            // An existing SafeModeException is rethrown unchanged, so wrapping it twice is
            // avoided.
            if (ex is SafeModeException)
            {
                throw ex;
            }

            if (IsSafeMode(ref msg))
            {
                if (ex != null && !string.IsNullOrEmpty(ex.Message))
                {
                    msg = msg + "\n\nDetails:"+ex.Message;
                }
                // The new exception carries the safe-mode text plus the original message, and
                // takes ex.InnerException, not ex, as its inner exception. Outside safe mode the
                // method returns false and leaves ex to the caller.
                throw new SafeModeException(msg, ex.InnerException);
            }

            return false;
        }

        /// <summary>
        /// Check if to a given machine is safemode connection.
        /// </summary>
        /// <param name="strMachine"></param>
        /// <returns>Return safemode test result.</returns>
        public static bool CheckIsSafeModeConnection(string strMachine)
        {
            // strMachine is not consulted; only the local boot mode decides.
            string msg = string.Empty;

            if (IsSafeMode(ref msg))
            {
                throw new SafeModeException(msg);
            }

            return false;
        }
        #endregion

        #region Service methods
        private const string _SmServiceName = "SnapManagerService";
        public static void CheckSvcStatusAndStartIfRequired(string machinename)
        {
            ServiceController[] services = null;
            ServiceController ctrSmSql   = null;
            try
            {
                // A null or empty name means the local machine.
                if (string.IsNullOrEmpty(machinename))
                {
                    machinename = Environment.MachineName;
                }

                CheckIsSafeModeConnection(machinename);

                services = ServiceController.GetServices(machinename);
                if (services == null)
                {
                    return;
                }

                bool bFound = false;
                foreach (ServiceController svc in services)
                {
                    // Names are compared case-insensitively. A matching service in any state other
                    // than Running, such as Stopped, counts as not found and leads to Start.
                    if (svc.ServiceName.ToLower() == _SmServiceName.ToLower() && svc.Status == ServiceControllerStatus.Running)
                    {
                        bFound = true;
                        break;
                    }
                }

                // start only if the service is not running
                if (!bFound)
                {
                    ctrSmSql = new ServiceController(_SmServiceName, machinename);
                    if (ctrSmSql != null)
                    {
                        ctrSmSql.Start();
                        // This waits up to 15 minutes. If the service is not Running by then,
                        // WaitForStatus throws System.ServiceProcess.TimeoutException.
                        ctrSmSql.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0,15,0));
                    }
                }

            }
            catch (Exception ex)
            {
                // Outside safe mode every failure in this method is swallowed here, including that
                // timeout or a service that does not exist, and the method returns normally.
                CheckIsSafeModeConnectException(ex);
            }
            finally
            {
                // Every controller returned by GetServices is closed, as is the one used for
                // Start. Errors while closing are ignored.
                try
                {
                    if (services != null)
                    {
                        foreach (ServiceController svc in services)
                        {
                            svc.Close();
                        }
                        services = null;
                    }
                    if (ctrSmSql != null)
                    {
                        ctrSmSql.Close();
                        ctrSmSql = null;
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
        #endregion

    }
}
