using System;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Result codes the snap-in compares with job results and service faults.
    /// </summary>
    public static class SMSQLErrorCode
    {
        public const UInt32 S_OK = 0;
        public const UInt32 E_FAIL = 0x80004005;
        /// <summary>
        /// The scheduler's Windows account is not valid.
        /// </summary>
        public const UInt32 E_SMSCHED_INVALID_WIN32_ACCOUNT = 0xC0040A01;
        /// <summary>
        /// No snapshot matched the request.
        /// </summary>
        public const UInt32 E_SSEC_NO_SNAPSHOT_FOUND = 0xC0040A02;
    }
}
