namespace SMSQLUISnapIn
{
    /// <summary>
    /// What the restore dialog (SMSQLRstDlg) is opened for from the Restore view.
    /// </summary>
    public enum EnumRestoreOperations
    {
        RESTORE = 0,
        CLONE = 1,
        RESEED = 2
    }
}
