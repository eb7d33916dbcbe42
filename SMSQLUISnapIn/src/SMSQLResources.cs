namespace SMSQLUISnapIn.Resources
{
    /// <summary>
    /// The message box title, read from the snap-in's one resource set (SMSQLResource).
    /// </summary>
    internal class SMSQLResources
    {
        internal static string MSG_TITLE
        {
            get { return SMSQLResource.MSG_TITLE; }
        }
    }
}
