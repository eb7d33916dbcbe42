/*
 * Provides small static helpers: a non-empty string test, an optional debug trace writer, and a
 * lookup of the newest report file for a backup, configuration or restore operation. Logger keeps
 * one shared StreamWriter. Init opens it only when the client registry flag for GUI debug tracing
 * is set, every Write variant returns quietly while it is null, and Deinit closes it. Every Logger
 * method catches its own exceptions, so tracing failures do not reach callers. GetLastOperation
 * builds a UNC report folder path from host, folder and server, picks the file with the latest
 * creation time, and returns its path and a name-derived timestamp.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.ServiceModel;
using SMSQLClientCommon;

using SMHelper;
using SMScheduler;

using System.Management;
using System.Management.Automation.Runspaces;

namespace SMSQLUISnapIn
{
    public class SMSTR
    {
        /// <summary>
        /// Returns false only for null or ""; a whitespace-only string counts as valid.
        /// </summary>
        public static bool Valid(string str)
        {
            if (str == null || str == string.Empty)
            {
                return false;
            }
            return true;
        }
    }

    public class Logger
    {
        static public StreamWriter s_streamWrite = null;
        /// <summary>
        /// When true, each written line is flushed at once.
        /// </summary>
        static public bool s_bFlush = false;
        static public bool s_bEnableUiDebugTrace = false;
        /// <summary>
        /// s_streamWrite is set to null before the registry check, so a later Init with tracing off
        /// turns every Write into a no-op.
        /// </summary>
        static public void Init(string strServerHost,bool bFlush)
        {
            try
            {
                s_bFlush = bFlush;
                s_streamWrite = null;

                s_bEnableUiDebugTrace = SMSQLClientReg.GetBool(SMSQLKeyStringsBase.CLIENT_KEY_ENABLE_DEBUG_GUITRACE, false);

                if (s_bEnableUiDebugTrace == false)
                {
                    return; 
                }

                 // Get file name from current module file names.
                string fileName = Assembly.GetCallingAssembly().Location;
                string dirName  = Path.GetDirectoryName(fileName);
                // For host "SRV1" the trace goes to "<assembly folder>\Report\Debug
                // [SRV1]\SmSqlUiSnapInDebugTrace.txt". CreateText overwrites any existing file,
                // and if the folder is missing, the exception is swallowed and tracing stays off.
                string strdebugpath = String.Format("Report\\Debug [{0}]\\SmSqlUiSnapInDebugTrace.txt",strServerHost);
                string strlogfile = Path.Combine(dirName, strdebugpath);
                // Open the file for writing.
                s_streamWrite = File.CreateText(strlogfile);
            }
            catch { }
        }

        /// <summary>
        /// s_streamWrite keeps its reference after closing, so later Write calls reach the closed
        /// writer, and the resulting exceptions are swallowed.
        /// </summary>
        static public void Deinit()
        {
            try
            {
                if (s_streamWrite != null)
                {
                    s_streamWrite.Close();
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns an empty string instead of throwing when the format and arguments do not match,
        /// for example "{1}" with one argument.
        /// </summary>
        public static string SafeStrFormat(string strFmt, params object[] args)
        {
            string strResult = string.Empty;
            try
            {
                strResult = String.Format(strFmt, args);
            }
            catch { }
            return strResult;
        }

        static public void Write(string strMessage, string strCategory)
        {
            try
            {
                if (s_streamWrite == null)
                {
                    return;
                }
                int iThreadID = Thread.CurrentThread.ManagedThreadId;

                // Pads the thread id to 5 characters and the category to 10, for example thread 7
                // and category "UI" give "7    Cat:UI         Msg:...".
                string strFmt = string.Format("{0,-5}Cat:{1,-10} Msg:{2}", iThreadID, strCategory, strMessage);

                s_streamWrite.WriteLine(strFmt);

                if (s_bFlush)
                    s_streamWrite.Flush();
            }
            catch { }
        }

        /// <summary>
        /// Each line has the thread id, a "MM-dd HH:mm:ss.f" local time and the function name,
        /// padded to 5, 18 and 40 characters, then the formatted message.
        /// </summary>
        static public void WriteFunc(string strFunction, string strMsgFmt, params object[] args)
        {

            try
            {
                if (s_streamWrite == null)
                {
                    return;
                }
                string strfmsg = SafeStrFormat(strMsgFmt, args);
                string strtime, strthrd, strline;
                strtime = DateTime.Now.ToString("MM-dd HH:mm:ss.f");
                strthrd = Thread.CurrentThread.ManagedThreadId.ToString();;

                strline = String.Format("{0,-5} {1,-18} {2,-40} Msg:{3}", strthrd, strtime, strFunction, strfmsg);
                s_streamWrite.WriteLine(strline);

                if (s_bFlush)
                    s_streamWrite.Flush();
            }
            catch { }
        }
        /// <summary>
        /// Pads the thread id to 10 characters and writes no category or time.
        /// </summary>
        public static void Write(string strMessage)
        {
            try
            {
                if (s_streamWrite == null)
                {
                    return;
                }

                int iThreadID = Thread.CurrentThread.ManagedThreadId;

                string strFmt = string.Format("{0,-10} Msg:{1}",iThreadID, strMessage);

                s_streamWrite.WriteLine(strFmt);

                if (s_bFlush)
                    s_streamWrite.Flush();
            }
            catch { }
        }
    }


    /// <summary>
    /// Class to handle UI State monitoring
    /// </summary>
    public static class SMSQLStateMonitor
    {
       
        static Dictionary<string, System.IO.FileSystemWatcher> mapListeners = new System.Collections.Generic.Dictionary<string, System.IO.FileSystemWatcher>();
        /// <summary>
        /// Returns false for any operation other than bk, cfg or rst, for a missing or empty
        /// folder, and on any exception. strOp is set before the folder is read, so it can hold an
        /// operation name even when false is returned.
        /// </summary>
        static public bool GetLastOperation(string strHost,string szServer ,SMSQLOp op, out string strOp, out string strTimeStamp, out string strPath)
        {
            strTimeStamp = string.Empty;
            strPath = string.Empty;
            strOp = "Invalid Operation";
            try
            {
                string szFolder = string.Empty;
                if (op == SMSQLOp.bk)
                {
                    szFolder = SMSQLKeyStrings.CLIENT_REPORT_FOLDER_BACKUP;
                    strOp = "Backup";
                }
                else if (op == SMSQLOp.cfg)
                {
                    szFolder = SMSQLKeyStrings.CLIENT_REPORT_FOLDER_CONFIG;
                    strOp = "Configuration";
                }
                else if (op == SMSQLOp.rst)
                {
                    szFolder = SMSQLKeyStrings.CLIENT_REPORT_FOLDER_RESTORE;
                    strOp = "Restore";
                }
                else
                {
                    return false;
                }
                // For host "H1" and server "S1" the path is "\\H1\SMSQLReportFolder", then the
                // folder key string, then " [S1]".
                string szPath = @"\\" + strHost + @"\SMSQLReportFolder" + szFolder;
                szPath = szPath + @" [" + szServer + @"]";
                string[] files = System.IO.Directory.GetFiles(szPath);
                if (files == null || files.Length <= 0)
                {
                    return false;
                }
                DateTime prevDT = System.IO.File.GetCreationTime(files[0]);
                string prevFile = files[0];
                foreach (string file in files)
                {
                    DateTime dt = System.IO.File.GetCreationTime(file);
                    // Because the comparison uses >=, when creation times tie, the file listed
                    // last by GetFiles wins.
                    if (dt >= prevDT)
                    {
                        prevDT = dt;
                        prevFile = file;
                    }
                }
                strPath = prevFile;
                // The last segment after splitting on backslashes is the file name.
                string[] tempList = prevFile.Split(@"\".ToCharArray());
                if (tempList != null && tempList.Length > 0)
                {
                    string szTemp = tempList[tempList.Length - 1];
                    // Trim removes any '.', 't' or 'x' characters from both ends of the file name;
                    // what remains is returned as strTimeStamp.
                    szTemp = szTemp.Trim(".txt".ToCharArray());
                    strTimeStamp = szTemp;
                }
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }
    }
}
