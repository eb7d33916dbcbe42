namespace SMSQLUISnapIn
{
    /// <summary>
    /// Backup kinds as the backup settings read SMSQLBackupData.m_nBackType; the same values as
    /// EnBackupType.
    /// </summary>
    public enum SMSQLBackupType_enum
    {
        SMSQL_FULL = (int)EnBackupType.SMSQL_FULL,
        SMSQL_LOG = (int)EnBackupType.SMSQL_LOG,
        SMSQL_VERIFY = (int)EnBackupType.SMSQL_VERIFY
    }
}
