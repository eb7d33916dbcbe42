/*
 * Turns exceptions into user-facing text at two levels of detail, and either shows that text or
 * returns it. Format and FormatEx dispatch on the runtime type, testing the most specific type
 * first: ManagementException, then the service fault carrying SmException detail, then plain
 * FaultException, then CommunicationException, then any Exception. The order matters because the
 * generic fault derives from FaultException, which derives from CommunicationException. An earlier
 * general test would hide the richer branch. The short formatters mostly give just the message,
 * while the Ex ones add source, stack trace and inner or detail text. FormatAttributes builds on
 * Format to also yield a numeric code, and the ProcessSmSqlException overloads attach formatted
 * details to a caller's message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.Management;

namespace SMSQLClientCommon
{
    public class SMSQLErrorHandler
    {
        /// <summary>
        /// A null exception gives an empty string. Otherwise only the message is returned, with no
        /// newline added.
        /// </summary>
        public static string FormatException(Exception ex)
        {
            string strMsg = string.Empty;
            if (ex == null)
            {
                return strMsg;
            }
            if (!string.IsNullOrEmpty(ex.Message))
            {
                strMsg += ex.Message;
            }
            return strMsg;
        }

        /// <summary>
        /// The message is appended without a trailing newline, so "Source:" follows it on the same
        /// line unless the message already ends with one. The source and stack trace parts each end
        /// with a newline.
        /// </summary>
        public static string FormatExceptionEx(Exception ex)
        {
            string strMsg = string.Empty;
            if (ex == null)
            {
                return strMsg;
            }
            if (!string.IsNullOrEmpty(ex.Message))
            {
                strMsg += ex.Message;
            }
            if (!string.IsNullOrEmpty(ex.Source))
            {
                strMsg += "Source: " + ex.Source + "\n";
            }
            if (!string.IsNullOrEmpty(ex.StackTrace))
            {
                strMsg += "Stack Trace: " + ex.StackTrace + "\n";
            }
            return strMsg;
        }

        /// <summary>
        /// Gives the same output as FormatException. The parameter type only narrows what Format
        /// routes here.
        /// </summary>
        public static string FormatCommunicationException(System.ServiceModel.CommunicationException ex)
        {
            string strMsg = string.Empty;
            if (ex == null)
            {
                return strMsg;
            }
            if (!string.IsNullOrEmpty(ex.Message))
            {
                strMsg += ex.Message;
            }
            return strMsg;
        }

        /// <summary>
        /// Like FormatExceptionEx, with the inner exception's message added under "Details:" when
        /// it is non-empty.
        /// </summary>
        public static string FormatCommunicationExceptionEx(System.ServiceModel.CommunicationException ex)
        {
            string strMsg = string.Empty;
            if (ex == null)
            {
                return strMsg;
            }
            if (!string.IsNullOrEmpty(ex.Message))
            {
                strMsg += ex.Message;
            }
            if (!string.IsNullOrEmpty(ex.Source))
            {
                strMsg += "Source: " + ex.Source + "\n";
            }
            if (!string.IsNullOrEmpty(ex.StackTrace))
            {
                strMsg += "Stack Trace: " + ex.StackTrace + "\n";
            }
            if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
            {
                strMsg += "Details: " + ex.InnerException.Message + "\n";
            }
            return strMsg;
        }

        /// <summary>
        /// Message only, as in FormatException.
        /// </summary>
        public static string FormatFaultException(System.ServiceModel.FaultException ex)
        {
            string strMsg = string.Empty;
            if (ex == null)
            {
                return strMsg;
            }
            if (!string.IsNullOrEmpty(ex.Message))
            {
                strMsg += ex.Message;
            }
            return strMsg;
        }

        public static string FormatFaultExceptionEx(System.ServiceModel.FaultException ex)
        {
            string strMsg = string.Empty;
            if (ex == null)
            {
                return strMsg;
            }
            if (!string.IsNullOrEmpty(ex.Message))
            {
                strMsg += ex.Message;
            }
            if (!string.IsNullOrEmpty(ex.Source))
            {
                strMsg += "Source: " + ex.Source + "\n";
            }
            if (!string.IsNullOrEmpty(ex.StackTrace))
            {
                strMsg += "Stack Trace: " + ex.StackTrace + "\n";
            }
            if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
            {
                strMsg += "Details: " + ex.InnerException.Message + "\n";
            }
            return strMsg;
        }

        /// <summary>
        /// Unlike the plain fault formatters, this one ends the message with a newline. The
        /// SmException detail is left out at this level.
        /// </summary>
        public static string FormatSMFaultException(System.ServiceModel.FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> ex)
        {
            string strMsg = string.Empty;
            if (ex == null)
            {
                return strMsg;
            }
            if (!string.IsNullOrEmpty(ex.Message))
            {
                strMsg += ex.Message + "\n";
            }
            return strMsg;
        }

        /// <summary>
        /// Full form. It gives the fault message, then the Detail object expanded by
        /// FormatSMExceptionEx, then the fault's own source, stack trace and inner message, each
        /// labelled as coming from the WCF layer. The order keeps the service's error text ahead of
        /// the client-side trace.
        /// </summary>
        public static string FormatSMFaultExceptionEx(System.ServiceModel.FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> ex)
        {
            string strMsg = string.Empty;
            if (ex == null)
            {
                return strMsg;
            }
            if (!string.IsNullOrEmpty(ex.Message))
            {
                strMsg += ex.Message +"\n";
            }
            if (ex.Detail != null)
            {
                string strMsgD = FormatSMExceptionEx(ex.Detail);
                strMsg += strMsgD;
            }
            if (!string.IsNullOrEmpty(ex.Source))
            {
                strMsg += "WCF Error Source: " + ex.Source + "\n";
            }
            if (!string.IsNullOrEmpty(ex.StackTrace))
            {
                strMsg += "WCF Stack Trace: " + ex.StackTrace + "\n";
            }
            if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
            {
                strMsg += "WCF Inner Exception Details: " + ex.InnerException.Message + "\n";
            }
            return strMsg;
        }

        /// <summary>
        /// ErrorCode is a ManagementStatus value, so ToString gives the member name for defined
        /// values. The code is printed only when a message exists.
        /// </summary>
        public static string FormatMgmtException(ManagementException ex)
        {
            string strMsg = string.Empty;
            if (ex == null)
            {
                return strMsg;
            }

            if (!string.IsNullOrEmpty(ex.Message))
            {
                strMsg += ex.Message;
                strMsg += "[Error Code: " + ex.ErrorCode.ToString() + "]";
                strMsg += "\n";
            }

            if (!string.IsNullOrEmpty(ex.Source))
            {
                strMsg += "Source: " + ex.Source + "\n";
            }

            // Reads Description from the WMI error object. If the property is missing, the indexer
            // throws, and the empty catch keeps the text built so far. No newline follows this
            // part.
            if (ex.ErrorInformation != null)
            {
                try
                {
                    strMsg += "Extended Information: " + ex.ErrorInformation["Description"];
                }
                catch (Exception)
                {
                }
            }

            return strMsg;
        }

        /// <summary>
        /// Same as FormatMgmtException, plus the stack trace. The trace is appended even when it is
        /// null, so its label is always present, and it is joined directly after the extended
        /// information.
        /// </summary>
        public static string FormatMgmtExceptionEx(ManagementException ex)
        {
            string strMsg = string.Empty;
            if (ex == null)
            {
                return strMsg;
            }

            if (!string.IsNullOrEmpty(ex.Message))
            {
                strMsg += ex.Message;
                strMsg += "[Error Code: " + ex.ErrorCode.ToString() + "]";
                strMsg += "\n";
            }

            if (!string.IsNullOrEmpty(ex.Source))
            {
                strMsg += "Source: " + ex.Source + "\n";
            }

            if (ex.ErrorInformation != null)
            {
                try
                {
                    strMsg += "Extended Information: " + ex.ErrorInformation["Description"];
                }
                catch (Exception)
                {
                }
            }

            strMsg += "Stack Trace: " + ex.StackTrace;
            return strMsg;
        }

        /// <summary>
        /// Builds the message, with the error code shown only when the message exists and the code
        /// is non-zero. Description and detail follow under one label, then resolution, source and
        /// stack trace. Example: message "M", ErrorCode 5, Description "D", empty Detail gives
        /// "M[Error Code: 5]\nError Information: D\n". Resolution, source and trace get no newline
        /// of their own.
        /// </summary>
        public static string FormatSMExceptionEx(GaldaLor.SnapManager.SMSQLServices.SmException ex)
        {
            string strMsg = string.Empty;
            if (ex == null)
            {
                return strMsg;
            }
            if (!string.IsNullOrEmpty(ex.Message))
            {
                strMsg += ex.Message;
                if (ex.ErrorCode != 0)
                {
                    strMsg += "[Error Code: " + ex.ErrorCode.ToString() + "]";
                }
                strMsg += "\n";
            }

            // Description and Detail are collected first so that the "Error Information:" label
            // appears once when either is present, and not at all when both are empty.
            string strtemp = string.Empty;
            if (!string.IsNullOrEmpty(ex.Description))
            {
                strtemp += ex.Description + "\n";
            }
            if (!string.IsNullOrEmpty(ex.Detail))
            {
                strtemp += ex.Detail + "\n";
            }
            if (!string.IsNullOrEmpty(strtemp))
            {
                strMsg += "Error Information: " + strtemp;
            }
            if (!string.IsNullOrEmpty(ex.Resolution))
            {
                strMsg += "Resolution: " + ex.Resolution;
            }

            if (!string.IsNullOrEmpty(ex.Source))
            {
                strMsg += "Source: " + ex.Source;
            }

            if (!string.IsNullOrEmpty(ex.StackTrace))
            {
                strMsg += "Stack Trace: " + ex.StackTrace;
            }

            return strMsg;
        }

        /// <summary>
        /// Same as FormatSMExceptionEx, without the source and stack trace.
        /// </summary>
        public static string FormatSMException(GaldaLor.SnapManager.SMSQLServices.SmException ex)
        {
            string strMsg = string.Empty;
            if (ex == null)
            {
                return strMsg;
            }
            if (!string.IsNullOrEmpty(ex.Message))
            {
                strMsg += ex.Message;
                if (ex.ErrorCode != 0)
                {
                    strMsg += "[Error Code: " + ex.ErrorCode.ToString() + "]";
                }
                strMsg += "\n";
            }

            string strtemp = string.Empty;
            if (!string.IsNullOrEmpty(ex.Description))
            {
                strtemp += ex.Description + "\n";
            }
            if (!string.IsNullOrEmpty(ex.Detail))
            {
                strtemp += ex.Detail + "\n";
            }
            if (!string.IsNullOrEmpty(strtemp))
            {
                strMsg += "Error Information: " + strtemp;
            }
            if (!string.IsNullOrEmpty(ex.Resolution))
            {
                strMsg += "Resolution: " + ex.Resolution;
            }

            return strMsg;
        }

        /// <summary>
        /// Returns an empty string for null. If a formatter throws, the exception is caught and
        /// replaced by a generic message with the thrown exception's text appended.
        /// </summary>
        public static string Format(Exception ex)
        {
            if (ex == null)
            {
                return string.Empty;
            }
            string strMsg;
            try
            {
                if (ex is ManagementException)
                {
                    return FormatMgmtException(ex as ManagementException);
                }
                else if (ex is System.ServiceModel.FaultException<GaldaLor.SnapManager.SMSQLServices.SmException>)
                {
                    return SMSQLErrorHandler.FormatSMFaultException(ex as System.ServiceModel.FaultException<GaldaLor.SnapManager.SMSQLServices.SmException>);
                }
                else if (ex is System.ServiceModel.FaultException)
                {
                    return SMSQLErrorHandler.FormatFaultException(ex as System.ServiceModel.FaultException);
                }
                else if (ex is System.ServiceModel.CommunicationException)
                {
                    return SMSQLErrorHandler.FormatCommunicationException(ex as System.ServiceModel.CommunicationException);
                }
                else
                {
                    return SMSQLErrorHandler.FormatException(ex);
                }

            }
            catch (Exception e)
            {
                strMsg = "An unexpected error occured.\n";
                if (e != null && !string.IsNullOrEmpty(e.Message))
                {
                    strMsg += "Details:" + e.Message;
                }
            }
            return strMsg;
        }

        /// <summary>
        /// Same dispatch as Format, but each type is routed to its Ex formatter for the detailed
        /// text.
        /// </summary>
        public static string FormatEx(Exception ex)
        {
            if (ex == null)
            {
                return string.Empty;
            }
            string strMsg;
            try
            {
                if (ex is ManagementException)
                {
                    return FormatMgmtExceptionEx(ex as ManagementException);
                }
                else if (ex is System.ServiceModel.FaultException<GaldaLor.SnapManager.SMSQLServices.SmException>)
                {
                    return SMSQLErrorHandler.FormatSMFaultExceptionEx(ex as System.ServiceModel.FaultException<GaldaLor.SnapManager.SMSQLServices.SmException>);
                }
                else if (ex is System.ServiceModel.FaultException)
                {
                    return SMSQLErrorHandler.FormatFaultExceptionEx(ex as System.ServiceModel.FaultException);
                }
                else if (ex is System.ServiceModel.CommunicationException)
                {
                    return SMSQLErrorHandler.FormatCommunicationExceptionEx(ex as System.ServiceModel.CommunicationException);
                }
                else
                {
                    return SMSQLErrorHandler.FormatExceptionEx(ex);
                }

            }
            catch (Exception e)
            {
                strMsg = "An unexpected error occured.\n";
                if (e != null && !string.IsNullOrEmpty(e.Message))
                {
                    strMsg += "Details:" + e.Message;
                }
            }
            return strMsg;
        }

        /// <summary>
        /// Returns false as written, which keeps FormatAttributes on the shorter Format output.
        /// </summary>
        public static bool IsDetailedExceptionLogging()
        {
            bool bDetailed = false;

            return bDetailed;
        }

        /// <summary>
        /// Produces the text and also a code through hr. For an SmException fault the code is the
        /// detail's ErrorCode. Otherwise it is the HRESULT that the runtime associates with the
        /// exception, cast from int to uint (for example, -1 becomes 4294967295). A null exception,
        /// a null Detail, or any failure while reading the code leaves hr at 0. Text-formatting
        /// failures give an empty string.
        /// </summary>
        public static string FormatAttributes(Exception ex, ref uint hr)
        {
            string strMsg = string.Empty;
            hr = 0;
            if (ex == null)
            {
                return strMsg;
            }

            try
            {
                if (IsDetailedExceptionLogging())
                {
                    strMsg = FormatEx(ex);
                }
                else
                {
                    strMsg = Format(ex);
                }
            }
            catch (Exception )
            {
                strMsg = string.Empty;
            }

            try
            {
                hr = 0;
                if (ex is System.ServiceModel.FaultException<GaldaLor.SnapManager.SMSQLServices.SmException>)
                {
                    hr = (ex as System.ServiceModel.FaultException<GaldaLor.SnapManager.SMSQLServices.SmException>).Detail.ErrorCode;
                }
                else
                {
                    hr = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(ex);
                }
            }
            catch (Exception)
            {
                hr = 0;
            }

            return strMsg;
        }

        /// <summary>
        /// Appends the formatted text to strOriginalMsg on a new line, unless the text is empty or
        /// the caller's message already contains it. The result is written back through the ref and
        /// also returned. strOriginalMsg must be non-null whenever the formatted text is non-empty,
        /// because Contains is called on it.
        /// </summary>
        public static string FormatAttributes(Exception ex, ref uint hr, ref string strOriginalMsg)
        {
            string strMsg = FormatAttributes(ex, ref hr);

            if (!string.IsNullOrEmpty(strMsg) && !strOriginalMsg.Contains(strMsg))
            {
                strOriginalMsg += "\n" + strMsg;
            }

            return strOriginalMsg;
        }

        /// <summary>
        /// Keeps only the code from FormatAttributes and discards the text. Returns 0 for null or
        /// when no code could be read.
        /// </summary>
        public static uint GetExceptionHResult(Exception ex)
        {
            uint hr = 0;

            SMSQLErrorHandler.FormatAttributes(ex, ref hr);

            return hr;
        }

        /// Common handler for displaying the exception 

        public static DialogResult ProcessSmSqlException(string strMsg, MessageBoxButtons button, MessageBoxIcon icon)
        {
            // Null or empty text is replaced by a generic message before it is shown. Returns the
            // button the user pressed.
            if (string.IsNullOrEmpty(strMsg))
            {
                strMsg = "An Unknown error occured.\n";
            }

            DialogResult result = MessageBox.Show(strMsg, "SnapManager for SQL Server", button, icon);
            return result;
        }

        /// <summary>
        /// Appends the short Format details after a blank line. Any non-null exception adds the
        /// "Details:" label, even when its formatted text is empty.
        /// </summary>
        public static DialogResult ProcessSmSqlException(string strMsg, Exception ex, MessageBoxButtons button, MessageBoxIcon icon)
        {
            if (string.IsNullOrEmpty(strMsg))
            {
                strMsg = "An Unknown error occured.\n";
            }
            if (ex != null)
            {
                strMsg += "\n\nDetails: " + SMSQLErrorHandler.Format(ex);
            }

            DialogResult result = MessageBox.Show(strMsg, "SnapManager for SQL Server", button, icon);
            return result;
        }

        /// <summary>
        /// Returns the string instead of showing it. Details are added only when the formatted text
        /// is non-empty, unlike the message-box overload above.
        /// </summary>
        public static string ProcessSmSqlException(string strMsg, Exception ex)
        {
            if (string.IsNullOrEmpty(strMsg))
            {
                strMsg = "An Unknown error occured.\n";
            }

            string strEx = string.Empty;
            if (ex != null)
            {
                strEx = SMSQLErrorHandler.Format(ex);
            }

            if (!string.IsNullOrEmpty(strEx))
            {
                strMsg += "\n\nDetails: " + strEx;
            }

            return strMsg;
        }

        /// <summary>
        /// Same as the overload above, but uses the detailed FormatEx text and separates it with a
        /// single newline instead of a blank line.
        /// </summary>
        public static string ProcessSmSqlExceptionEx(string strMsg, Exception ex)
        {
            if (string.IsNullOrEmpty(strMsg))
            {
                strMsg = "An Unknown error occured.\n";
            }

            string strEx = string.Empty;
            if (ex != null)
            {
                strEx = SMSQLErrorHandler.FormatEx(ex);
            }

            if (!string.IsNullOrEmpty(strEx))
            {
                strMsg += "\nDetails: " + strEx;
            }
            return strMsg;
        }
    }
}
