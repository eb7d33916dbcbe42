namespace SMSQLUISnapIn
{
    /// <summary>
    /// The state a restored database is left in.
    /// </summary>
    public enum SMSQLParameters
    {
        PerformRecovery = 0,
        LeaveNoRecovery = 1,
        LeaveStandby = 2
    }
}
