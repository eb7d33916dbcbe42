using System;

using GaldaLor.SnapManager.SMSQLServices;
using System.IO;


namespace SMSQLClientCommon
{
    // Fields common to all per-profile pre/post commands
    public class SMSQLRunCmd
    {
        /// <summary>
        /// Starts false, so a new command is not run until enabled. The host defaults to the local
        /// machine.
        /// </summary>
        public bool m_bRun;
        public string m_strHost = System.Environment.MachineName;
        public string m_strPath = string.Empty;
        public string m_strArgs = string.Empty;
        public EnumHandleCmdError m_eHandleErrors;

        /// <summary>
        /// The operation a run-command setting belongs to, as EnumOp numbers it.
        /// </summary>
        public enum EnumRunCmd
        {
            /// <summary>
            /// Values equal the matching EnumOp members, so the two can be cast to each other.
            /// </summary>
            EXEC_BACKUP = EnumOp.BACKUP,
            EXEC_VERIFY = EnumOp.VERIFY
        }


        /// <summary>
        /// Only the default error handling differs between pre and post commands.
        /// </summary>
        public SMSQLRunCmd(bool bPreCmd)
        {
            if (true == bPreCmd)
            {
                 m_eHandleErrors = EnumHandleCmdError.SMSQL_USE_RUN_IGNORE_ERROR_PRE_DEFAULT;
            }
            else
            {
                m_eHandleErrors = EnumHandleCmdError.SMSQL_USE_RUN_IGNORE_ERROR_POST_DEFAULT;
            }
        }

        public SMSQLRunCmd(bool bRun, string strHost, string strPath, string strArgs, EnumHandleCmdError eHandleErrors)
        {
            this.m_bRun = bRun;
            this.m_strHost = strHost;
            this.m_strPath = strPath;
            this.m_strArgs = strArgs;
            this.m_eHandleErrors = eHandleErrors;
        }


        // Compare bRun, strHost, strPath, strArgs, eHandleErrors
        public bool IsEqual(bool bPreCmd, bool bIncludeVolatile, SMSQLRunCmd runCmd)
        {
            bool bEqual = true;

            // m_bRun is compared only when volatile fields are included. Host, path, args and
            // error handling are always compared, with case-sensitive ordinal string equality.
            if (true == bIncludeVolatile)
            {
                if (this.m_bRun != runCmd.m_bRun)
                {
                    bEqual = false;
                }
            }

            if ((true == bEqual) &&
                 (this.m_strHost == runCmd.m_strHost) &&
                 (this.m_strPath == runCmd.m_strPath) &&
                 (this.m_strArgs == runCmd.m_strArgs) &&
                 ((false == bIncludeVolatile) || (this.m_bRun == runCmd.m_bRun)) &&
                 (this.m_eHandleErrors == runCmd.m_eHandleErrors)
               )
            {
                return (true);
            }

            return (false);
        }


        // a run-able pre/post cmd has these fields populated: m_bRun, m_strHost, and m_strPath
        public bool IsValidForRun()
        {
            return ((true == m_bRun) && (! string.IsNullOrEmpty(m_strPath)) && (! string.IsNullOrEmpty(m_strHost)));
        }


        // a save-able pre/post cmd has these fields populated: m_strHost and m_strPath
        public bool IsValidForSave()
        {
            return ((! string.IsNullOrEmpty(m_strPath)) && (! string.IsNullOrEmpty(m_strHost)));
        }


        public static string GetSummaryUnselected()
        {
            return ("<No pre-post command(s) selected>");
        }


        /// <summary>
        /// Shows only the file name, for example "C:\\tools\\pre.bat" gives "...\\pre.bat". An
        /// empty path, a path ending in a separator, or a path GetFileName rejects gives the
        /// unselected text.
        /// </summary>
        public string GetSummary()
        {
            string strSummary = string.Empty;

            try
            {
                if (! string.IsNullOrEmpty(m_strPath))
                {
                    strSummary = System.IO.Path.GetFileName(m_strPath);
                }

                if (! string.IsNullOrEmpty(strSummary))
                {
                    strSummary = "...\\" + strSummary;
                }
                else
                {
                    strSummary = GetSummaryUnselected();
                }
            }
            catch
            {
                strSummary = GetSummaryUnselected();
            }

            return (strSummary);
        }


        /// <summary>
        /// Example: "...\\pre.bat, ...\\post.bat". Commands with m_bRun false are left out. Both
        /// arguments must be non-null.
        /// </summary>
        public static string GetSummary(SMSQLRunCmd runCmdPre, SMSQLRunCmd runCmdPost)
        {
            string strSummary = string.Empty;

            if (runCmdPre.m_bRun)
            {
                strSummary = runCmdPre.GetSummary();
            }

            if (runCmdPost.m_bRun)
            {
                if (! string.IsNullOrEmpty(strSummary))
                {
                     strSummary = strSummary + ", ";
                }
                strSummary = strSummary + runCmdPost.GetSummary();
            }

            if (string.IsNullOrEmpty(strSummary))
            {
                strSummary = GetSummaryUnselected();
            }

            return (strSummary);
        }


        /* combine the specified EnumHandleCmdError entries into a bit mask:
         *  IMPORTANT: EnumHandleCmdError entires must be of power-of-2 values so that they can be masked/bit-ored together as a bit mask
         *
         * EnumHandleCmdError[] errorArrayIn - input array of 0 .. n EnumHandleCmdError elements
         * Returns: a bit mask of the inputted EnumHandleCmdError entires
         */
        public static EnumHandleCmdError GetCommandErrorsMask(EnumHandleCmdError[] errorArrayIn)
        {
            // An empty array gives SMSQL_HANDLE_CMD_ERROR_NONE. A null array throws.
            EnumHandleCmdError eCommandErrorsMask = EnumHandleCmdError.SMSQL_HANDLE_CMD_ERROR_NONE;
            foreach (EnumHandleCmdError e in errorArrayIn)
            {
                eCommandErrorsMask |= e;
            }

            return (eCommandErrorsMask);
        }
    }
}
