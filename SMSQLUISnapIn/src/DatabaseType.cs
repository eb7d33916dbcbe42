namespace SMSQLUISnapIn
{
    /// <summary>
    /// The availability group role a database filter keeps. A database's AG role number
    /// (SmSqlDatabase.ulAGRole: 1 primary, 2 secondary) is cast to this type and compared by name.
    /// </summary>
    public enum DatabaseType
    {
        All = 0,
        Primary = 1,
        Secondary = 2
    }
}
