namespace SMSQLUISnapIn
{
    /// <summary>
    /// The kind of backup the backup dialog runs (m_nBackType): full backup, transaction log backup
    /// or verification only.
    /// </summary>
    public enum EnumBackupType
    {
        FULL = 0,
        TRANLOG = 1,
        VERIFY = 2
    }
}
