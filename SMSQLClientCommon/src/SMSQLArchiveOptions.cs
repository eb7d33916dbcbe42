/*
 * Holds two archive-related flags, both off by default.
 */
namespace SMSQLClientCommon
{
    public class SMSQLArchiveOptions
    {
        public bool bArchive = false;
        public bool bGenericNamaing = false;
    }
}
