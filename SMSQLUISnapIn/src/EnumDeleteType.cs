namespace SMSQLUISnapIn
{
    /// <summary>
    /// The kind of backup deletion the management group dialog holds (its eDelType field; no member is read).
    /// </summary>
    public enum EnumDeleteType
    {
    }
}
