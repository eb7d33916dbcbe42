namespace SMSQLUISnapIn
{
    /// <summary>
    /// This class allows the restore unmanaged backup path being completed through FindRestoreSet wizard
    /// </summary>
    public class SMSQLWzRstrUnmanagedSrcFind : SMSQLWzRstrUnmanagedSrc
    {
        /// <summary>
        /// Variant of the unmanaged source page that sends the chosen path to the find results page
        /// instead of the database selection page.
        /// </summary>
        public SMSQLWzRstrUnmanagedSrcFind(SMSQLAgent sqlAgent)
            : base(sqlAgent)
        {
        }

        /// <summary>
        /// After restore path is gotten, Advanced find wizard will be launched to verify if any content
        /// existed under path. If yes, then verify it contains result set that be able to being restored,
        /// if yes, add result panel to restore wizard
        /// </summary>
        public override void AddToWizard()
        {
            // The host wizard must be an SmSqlWzRstrFind; otherwise advFindwizard is null and the
            // next line throws, which the base ActionNext turns into an error message.
            SmSqlWzRstrFind advFindwizard = m_Wizard as SmSqlWzRstrFind;
            // A new loader is made on each Next, so settings from an earlier path do not carry
            // over.
            advFindwizard.m_loadRestoreNew = new SMSQLLoadRestoreBackups();
            advFindwizard.m_loadRestoreNew.m_strSIFDir = m_Wizard.m_RstData.m_strSIFDir;
            advFindwizard.m_loadRestoreNew.m_strSqlSrvInstance = m_Wizard.m_RstData.m_strRestoreHost;
            advFindwizard.m_loadRestoreNew.m_bArchive = m_Wizard.m_RstData.m_bArchieve;
            advFindwizard.m_loadRestoreNew.m_bDiffServer = m_Wizard.m_RstData.m_bRestoreFromOtherServer;
            advFindwizard.m_loadRestoreNew.m_unmanagedBackups = true;
            // m_strHost is filled from the expanded host root of the restore instance, so
            // m_strSqlSrvInstance must be set before this call.
            SMSQLClientCommon.SmSqlSrvName.GetExpandedHostRoot(advFindwizard.m_loadRestoreNew.m_strSqlSrvInstance,
                out advFindwizard.m_loadRestoreNew.m_strHost);
            m_smWz.AddtoWizard(this, advFindwizard.ctrlRstrEndFind);
        }
    }
}
