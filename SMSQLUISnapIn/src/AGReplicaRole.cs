namespace SMSQLUISnapIn
{
    /// <summary>
    /// Availability replica roles as bits, so that the roles met in one availability group can be
    /// or-ed together.
    /// </summary>
    public enum AGReplicaRole : uint
    {
        AVAILABILITY_REPLICA_ROLE_RESOLVING = 0,
        AVAILABILITY_REPLICA_ROLE_PRIMARY = 1,
        AVAILABILITY_REPLICA_ROLE_SECONDARY = 2
    }
}
