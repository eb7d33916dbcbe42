using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// The operation a status dialog shows, as the backup dialog passes it to SMSQLStatusDlg.SetType.
    /// </summary>
    public enum EnumDialogType : uint
    {
        TYPE_BACKUP = (uint)SMSQLOperation.SMOP_BACKUP
    }
}
