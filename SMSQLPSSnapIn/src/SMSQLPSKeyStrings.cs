namespace SMSQLPSSnapIn
{
    /// <summary>
    /// Centralizes key strings for SnapManager for SQL Server Powershell.
    /// </summary>
    /// 
    /// <remarks>
    /// The need for constants has been abused, e.g.
    /// the Help strings HelpSQLBizViewsubComps are too long, so they cannot be
    /// combined with syntax indentation into a TABbed Help for example
    /// "HelpSQLBizView" + SMSQLPSKeyStrings.TPP_SUB_INFO + HelpSQLBizViewSubCompsLINE_1 + ...
    /// </remarks>
    /// 
    public class SMSQLPSKeyStrings : SMSQLClientCommon.SMSQLKeyStringsBase
    {
        public SMSQLPSKeyStrings() { }

        public static readonly string DBCC_T_SQL_PHYONLY = "PHYSICAL_ONLY";
        public static readonly string DBCC_T_SQL_NOINDEX = "NOINDEX";

        /// <summary>
        /// Indent widths of one, two and three spaces used in building help text.
        /// </summary>
        public static readonly string TINDENT1 = " ";
        public static readonly string TINDENT2 = "  ";
        public static readonly string TINDENT3 = "   ";
    }
}
