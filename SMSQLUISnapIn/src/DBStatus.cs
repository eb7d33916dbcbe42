using System;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// What the restore checks on a database's log chain and cluster nodes find. The values are bits,
    /// and a check can return them or-ed (IncorrectPermission_Log | NodeMismatch).
    /// </summary>
    [Flags]
    public enum DBStatus
    {
        NoError = 0,
        IncorrectPermission_Data = 1,
        IncorrectPermission_Log = 2,
        NodeMismatch = 4
    }
}
