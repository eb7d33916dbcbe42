using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// The operation a wizard hands to SMSQLStatusDlg.SetType.
    /// </summary>
    public enum WizOpType : uint
    {
        MSSQL_BACKUP = (uint)SMSQLOperation.SMOP_BACKUP
    }
}
