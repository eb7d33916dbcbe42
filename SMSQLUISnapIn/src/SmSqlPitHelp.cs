using System;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Texts and checks for the point in time a restore stops at. DateTime.MaxValue stands for
    /// "no point in time": all selected logs are applied.
    /// </summary>
    public static class SmSqlPitHelp
    {
        /// <summary>
        /// Format of a point in time as the service takes it (SmSqlRestoreDbIn.wszPointInTime).
        /// </summary>
        public const string PIT_FORMAT = "MM/dd/yyyy HH:mm:ss";

        /// <summary>
        /// A point in time is valid when it is set: neither the minimum, nor the maximum, nor the
        /// OLE Automation base date that a zero date gives.
        /// </summary>
        public static bool IsValidPointInTime(DateTime dtPIT)
        {
            return dtPIT != DateTime.MinValue && dtPIT != DateTime.MaxValue && dtPIT > DateTime.FromOADate(0.0);
        }

        /// <summary>
        /// The text of the list's point-in-time column for a database with cLogs logs.
        /// </summary>
        public static void GetPointInTimeColumnName(DateTime dtPIT, long cLogs, out string strColumn)
        {
            if (cLogs <= 0)
            {
                strColumn = "Full backup only";
            }
            else if (IsValidPointInTime(dtPIT))
            {
                strColumn = "Point in time: " + dtPIT.ToString(PIT_FORMAT);
            }
            else
            {
                strColumn = "All logs";
            }
        }

        /// <summary>
        /// The summary shown for the database at strLocation: where the restore stops. strLogInfo
        /// gets the number of logs applied.
        /// </summary>
        public static string GetPointInTimeStatus(DateTime dtPIT, int cLogs, string strLocation, out string strLogInfo)
        {
            strLogInfo = string.Format("Total Logs = {0}", cLogs < 0 ? 0 : cLogs);
            if (cLogs <= 0)
            {
                return string.Format("{0}: full database backup only", strLocation);
            }
            if (IsValidPointInTime(dtPIT))
            {
                return string.Format("{0}: up to {1}", strLocation, dtPIT.ToString(PIT_FORMAT));
            }
            return string.Format("{0}: all {1} log backup(s)", strLocation, cLogs);
        }
    }
}
