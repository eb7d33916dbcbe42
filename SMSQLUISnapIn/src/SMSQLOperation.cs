namespace SMSQLUISnapIn
{
    /// <summary>
    /// The operation a status dialog runs, as passed to SMSQLStatusDlg.SetType
    /// (the configuration wizard passes 3, the AG replica wizard 8), and the operation a backup
    /// wizard's mirror and archive options are for (SmMirrorVaultOpInfo.opContext).
    /// </summary>
    public enum SMSQLOperation : uint
    {
        SMOP_BACKUP = 1,
        SMOP_RESTORE = 2,
        SMOP_CONFIG = 3,
        SMOP_CLONE = 4,
        SMOP_CLONE_DEL = 5,
        SMOP_CLONE_ONLY = 6,
        SMOP_RESEED = 7,
        SMOP_REPLICA_CLONE = 8,
        SMOP_DBCLONE_SPLIT = 9,
        SMOP_RESTORE_ONLY = 10,
        BACKUP,
        BK_VERIFY,
        TRN_BACKUP,
        TRN_VERIFY,
        opMirrorBackup,
        opMirrorVerify,
        opMirrorArchWithVerify
    }
}
