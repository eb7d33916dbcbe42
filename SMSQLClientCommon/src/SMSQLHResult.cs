/*
 * Turns HRESULT-style error codes and exception details into user-facing error text, and can show
 * that text in a Windows Forms message box. The Prompt*, Report* and ReportComError entry points
 * all lead into ReportEx. ReportEx builds the text through FormatError and shows it only when the
 * NotifyType argument carries the message-box bit. FormatError falls back to GetErrorDescription
 * for the details when none are given. MsgBox writes its default title into the shared static
 * title field, so that title sticks for later boxes unless MsgBoxTitle is set. SUCCEEDED, FAILED
 * and HRESULT_CODE read a code's sign bit and its low 16 bits.
 */
using System;
using System.Windows.Forms;

namespace SMSQLClientCommon
{
    public class SMSQLHResult
    {
        /// <summary>
        /// Shortcuts to NotifyType members, so callers can pass SMSQLHResult.NFY_MSGBOX and the
        /// like; NFY_NONE carries no flag, so ReportEx shows nothing for it.
        /// </summary>
        public const NotifyType NFY_NONE = NotifyType.eNFY_NONE;
        public const NotifyType NFY_MSGBOX = NotifyType.eNFY_MSGBOX;
        public const NotifyType NFY_FATAL = NotifyType.eNFY_FATAL;
        
        /// <summary>
        /// Codes are kept as uint so that values with the high bit set fit without a cast;
        /// SUCCEEDED and FAILED below read that bit as the sign.
        /// </summary>
        public const uint SMSQLERR_RESTORE_GETSET_NOSIF = 0xC004087F;
        public const uint SMSQLERR_DELETE_STREAM_INVALIDNUMBER = 0xC004086F;
        public const uint SMSQLERR_OP_USERCANCEL =          0xC0040819;
        public const uint E_NOTIMPL =                       0x80004001; /* not implemented*/
        public const uint E_CANNOT_CONNECT_TO_SERVER =      0x80131501; /* Cannot connect to server. */
        public const uint REGDB_E_CLASSNOTREG =             0x80040154; /* SnapDrive is not installed */
        public const uint SMSQLERR_NO_ENOUGH_SPACE =        0xC00408DE;
        public const uint SMSQLERR_CONFIG_DATABASE_INUSE =  0xC0040916;
        public const uint S_OK =                            0;
        public const uint S_FALSE =                         0x00000001;
        public const uint E_FAIL =                          0x80004005;
        public const uint SMSQLERR_SNAPDRIVE_NO =           0xC00408E7;
        public const uint RPC_SERVER_NOTAVAILABLE =         0x80004005;
        public const uint SEC_E_LOGON_DENIED =              0x8009030C; /* could be caused by lack of backup permissions */
        public const uint SMSQLERR_BADSNAPINFO_KEY =        0xC0040803;
        public const uint SMSQLERR_CREATESERVER_KEY =       0xC0040801;
        public const uint SMSQLERR_OPENSERVER_KEY =         0xC00408DA;
        public const uint SMSQLERR_OPENBYVDISK_KEY =        0xC00408DB;
        public const uint SMSQLERR_NOINSTALL_KEY =          0xC0040806;
        public const uint SMSQLERR_SNAPDRIVE_VERSION1 =     0xC0040828;
        public const uint SMSQLERR_SNAPDRIVE_NOTINSTALL =   0xC0040834;
        public const uint SMSQLERR_INITSVR_CONNECTSQL =     0xC0040804;
        public const uint SMSQLERR_SQL_LESS_SP3 =           0xC00408E2;
        public const uint SMSQLERR_MOUNTPOINT_RETRIEVEFAIL = 0xC004091A;
        public const uint SMSQLERR_MOUNTPOINT_FAILSETUP =    0xC004091C;
        public const uint SMSQLERR_RUNCMD_HOST_NOINIT = 0xC00408D6;
        public const uint SMSQLERR_RUNCMD_PATH_NOFOUND =   0xC00408D7;
        public const uint SMSQLERR_RUNCMD_PATH_NOINIT =   0xC00408D8;
        public const uint SMSQLERR_RUNCMD_SETPATH_NOFOUND =   0xC00408D9;
        public const uint SMSQLERR_MOUNTDB_NOMSCS = 0xC0040841;
        public const uint SMSQLERR_MOUNTPOINT_SETINVALID = 0xC0040971;
        public const uint SMSQLERR_CLUSTER_MPDIR_NOTSET = 0xC0040976;

        public static uint RPC_S_SERVER_UNAVAILABLE = 1722;

        /// <summary>
        /// Process-wide title shared by every message box that MsgBox shows; it is null until the
        /// setter or MsgBox's fallback fills it.
        /// </summary>
        private static string m_msgBoxTitle;
        public static string MsgBoxTitle
        {
            get
            {
                return m_msgBoxTitle; 
            }
            set
            {
                m_msgBoxTitle = value;
            }
        }

        /// <summary>
        /// MsgBox
        /// 3-21-2011 updated to use provided title if established
        /// </summary>
        public static void MsgBox(MessageBoxButtons eButtons, MessageBoxIcon eIcon, string strFullMsg)
        {
            // A null or empty message is replaced with a generic text that points to the reports
            // and event logs, so the box is never blank.
            if (string.IsNullOrEmpty(strFullMsg))
                strFullMsg = "An error occured while performing the requested operation.\nPlease check the SnapManager Reports and Windows EventLogs for more information.";
            // The fallback title is stored in the static field rather than used once, so
            // MsgBoxTitle returns it afterwards and later calls skip this branch.
            if ( string.IsNullOrEmpty(m_msgBoxTitle))
                m_msgBoxTitle = "SnapManager for SQL Server";
            MessageBox.Show(strFullMsg, m_msgBoxTitle, eButtons, eIcon);

        }

        /// <summary>
        /// Returns the formatted text whether or not a box was shown, so callers can also log it.
        /// Only the eNFY_MSGBOX bit of eNotify has any effect here: eNFY_MSGBOX | eNFY_EVENTLOG
        /// still shows a box, while eNFY_NONE does not.
        /// </summary>
        public static string ReportEx(NotifyType eNotify, uint hr, string strErrorDetails, string strError)
        {
            string strFullMsg = strError;
            strFullMsg = FormatError(hr, strErrorDetails, strError);
	        // the msg body is the same for each cat
	        if ( (NotifyType.eNFY_MSGBOX & eNotify) ==  NotifyType.eNFY_MSGBOX)
            {
                MsgBox(MessageBoxButtons.OK, MessageBoxIcon.Error, strFullMsg);
            }
            return strFullMsg;
        }
        
        /// <summary>
        /// left class member functions for backwards compatibility
        /// </summary>
        /// <param name="hr"></param>
        /// <param name="strErrorSummary"></param>
        public static void PromptHresult(uint hr, string strErrorSummary)
        {
            // Passes null details, so FormatError looks the description up from hr whenever hr is
            // non-zero.
            ReportEx(NotifyType.eNFY_MSGBOX, hr, null, strErrorSummary);
        }

        public static void PromptDetails(uint hr, string strErrorDetails, string strErrorSummary)
        {
            ReportEx(NotifyType.eNFY_MSGBOX, hr, strErrorDetails, strErrorSummary);
        }

        public static uint PromptException(Exception ex, string strErrorSummary)
        {
            uint hResult = 0;
            // FormatAttributes fills hResult by reference along with the details text; it starts
            // at zero so that an unset code can be recognised.
            string strErrorDetails = SMSQLErrorHandler.FormatAttributes(ex, ref hResult);
            PromptDetails(hResult, strErrorDetails, strErrorSummary);
            // A zero code from the exception is returned as 0x80004005, so the caller always gets
            // a failing value back and FAILED(result) is true.
            return (hResult == 0) ? 0x80004005 : hResult; // EFAIL
        }

        public static string GetErrorDescription(uint hr)
        {
            return GaldaLor.SnapManager.SMSQLServices.SMSQLErrors.GetErrorDescription(hr);
        }

        /// <summary>
        /// format the error string using the error summary and the result of GetErrorDescription if details 
        /// is empty
        /// </summary>
        public static string FormatError(uint hr, string strErrorDetails, string strErrorSummary)
        {
            // Example: hr 0x80004005, null details and summary "Backup failed" give "Backup
            // failed\n\nDetails: " followed by GetErrorDescription(0x80004005); with hr 0 and no
            // details, only the summary comes back.
            string strSummary = strErrorSummary;

            // main msg body depending on level of detail provided   
            if (string.IsNullOrEmpty(strSummary))
                strSummary = "An error occured while performing the requested operation.\nPlease check the SnapManager Reports and Windows EventLogs for more information.";

            // A details string passed in wins over the code lookup, and a code of 0 never triggers
            // a lookup.
            if (string.IsNullOrEmpty(strErrorDetails) && hr != 0)
                strErrorDetails = GetErrorDescription(hr);

            if (!string.IsNullOrEmpty(strSummary) && !string.IsNullOrEmpty(strErrorDetails))
                strSummary += ("\n\nDetails: " + strErrorDetails);

            
            return strSummary;
        }

        public static void ReportCode(uint hr, string strErrorSummary)
        {
            ReportEx(NotifyType.eNFY_MSGBOX, hr, null, strErrorSummary);
        }

        public static void ReportDetails(uint hr, string strErrorDetails, string strErrorSummary)
        {
            ReportEx(NotifyType.eNFY_MSGBOX, hr, strErrorDetails, strErrorSummary);
        }

        public static void ReportException(Exception ex, string strErrorSummary)
        {
            uint hResult = 0;
            string strErrorDetails = SMSQLErrorHandler.FormatAttributes(ex, ref hResult);
            // Shows the same box as PromptException, but the code taken from the exception is
            // dropped instead of returned.
            PromptDetails(hResult, strErrorDetails, strErrorSummary);
        }

        public static void ReportComError(string strErrorSummary, uint hr, bool msgBox)
        {
            // When msgBox is false, NotifyType value 0 is passed, so the text is still formatted
            // but nothing is shown and the returned string is discarded.
            ReportEx(msgBox ? NotifyType.eNFY_MSGBOX : 0, hr, null, strErrorSummary);	
        }
        

        /// <summary>
        /// SUCCEEDED macro
        /// </summary>
        /// <param name="hr"></param>
        /// <returns></returns>
        public static bool SUCCEEDED(uint hr)
        {
            // Casting to int reinterprets the high bit as the sign: 0xC0040819 becomes negative
            // and fails, while S_OK (0) and S_FALSE (1) both succeed.
            return (int)hr >= 0;
        }

        /// <summary>
        /// FAILED macro
        /// </summary>
        /// <param name="hr"></param>
        /// <returns></returns>
        public static bool FAILED(uint hr)
        {
            // The exact complement of SUCCEEDED: every code with the high bit set, such as
            // 0x80004005, counts as a failure.
            return (int)hr < 0;
        }

        /// <summary>
        /// HRESULT_CODE macro
        /// </summary>
        /// <param name="hr"></param>
        /// <returns></returns>
        public static long HRESULT_CODE(uint hr)
        {
            // Keeps the low 16 bits, so 0x80004005 & 0xFFFF gives 0x4005; the result is widened to
            // long but never exceeds 0xFFFF.
            return hr & 0x0000FFFF;
        }

        
        /// <summary>
        /// notification types
        /// </summary>
        [Flags]
        public enum NotifyType : int
        {
            /// <summary>
            /// Values are separate bits so they can be combined with |; ReportEx tests only
            /// eNFY_MSGBOX.
            /// </summary>
            eNFY_NONE		=0x0000,
            eNFY_MSGBOX  =0x0001,
            eNFY_EMAIL   =0x0002,
            eNFY_EVENTLOG=0x0008,
            eNFY_OUTPUT  =0x0010,
            eNFY_ERROR   =0x0020,
            eNFY_FATAL   =0x0040,
            // Names the console's restore pages pass: a message box, an error, and none
            Information  =eNFY_MSGBOX,
            error        =eNFY_ERROR,
            /// <summary>
            /// Restore is 0, like eNFY_NONE, so passing it to ReportEx shows no box.
            /// </summary>
            Restore      =eNFY_NONE
        }
    }
}
