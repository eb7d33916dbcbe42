namespace SMSQLUISnapIn
{
    /// <summary>
    /// The kind of backup the backup wizard runs (SMSQLBackupData.m_nBackType).
    /// The values are the same as EnumBackupType's, which the backup dialog keeps in the same field.
    /// </summary>
    public enum EnBackupType
    {
        SMSQL_FULL = 0,
        SMSQL_LOG = 1,
        SMSQL_VERIFY = 2
    }
}
