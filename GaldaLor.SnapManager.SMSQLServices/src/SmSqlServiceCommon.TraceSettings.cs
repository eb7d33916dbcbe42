using System;
using System.Configuration;
using System.Threading;

namespace GaldaLor.SnapManager.SMSQLServices
{
    public partial class SmTrace
    {
        /// <summary>
        /// The trace level from the application's settings ("SmTraceLevel"), else _defaultLevel.
        /// </summary>
        static string GetLevel()
        {
            string value = ConfigurationManager.AppSettings["SmTraceLevel"];
            return String.IsNullOrEmpty(value) ? _defaultLevel : value;
        }

        /// <summary>
        /// The trace path from the application's settings ("SmTracePath"), else _defaultPath.
        /// </summary>
        static string GetPath()
        {
            string value = ConfigurationManager.AppSettings["SmTracePath"];
            return (value == null) ? _defaultPath : value;
        }

        /// <summary>
        /// One trace line: local time, thread and the message.
        /// </summary>
        static string FormatMessage(string sMessage)
        {
            return String.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, Thread.CurrentThread.ManagedThreadId, sMessage);
        }
    }

    public partial class SmTraceHelper
    {
        /// <summary>
        /// Traces the end of the traced block.
        /// </summary>
        void OnDispose()
        {
            if (_end != null)
            {
                SmTrace.Trace(_msg + _end);
            }
        }
    }
}
