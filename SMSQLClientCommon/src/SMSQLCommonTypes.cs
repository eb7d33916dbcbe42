/*
 * Declares an empty public class with no fields or methods.
 */
namespace SMSQLClientCommon
{
    public class SMSQLCommonTypes
    {

    }
}
