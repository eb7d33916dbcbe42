namespace SMSQLUISnapIn
{
    /// <summary>
    /// Notification types a status dialog handles besides plain text (type 0): a percent message
    /// moves the progress bar one step, a user defined percent moves it to the step it names.
    /// Type 150 (a task step) is handled before these.
    /// </summary>
    public enum EventLogType
    {
        ntText = 0,
        ntPercent = 100,
        ntUserDefinedPercent = 101
    }
}
