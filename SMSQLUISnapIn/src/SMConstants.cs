using System;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Shared constants of the snap-in.
    /// </summary>
    public static class SMConstants
    {
        public const UInt32 SM_NO_ERROR = 0;
    }
}
