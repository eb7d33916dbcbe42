using System;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Message codes of the service's answers.
    /// </summary>
    public static class SMSQLMessageCode
    {
        public const UInt32 SMSQL_SUCCESS = 0;
    }
}
