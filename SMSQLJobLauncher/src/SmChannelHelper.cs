/*
 * Flushes the SmSqlServiceFactory provider cache and swallows any exception, so the caller's exit
 * path is never interrupted.
 */
using System;

namespace SMSQLJobLauncher
{
    using GaldaLor.SnapManager.SMSQLServices;
    public class SmChannelHelper
    {
        public static void FlushChannels()
        {
            try
            {
                SmSqlServiceFactory.FlushProviderCache();
            }
            catch (Exception)
            {
                return;
            }
            catch 
            { 
            }
        }
    }
}
