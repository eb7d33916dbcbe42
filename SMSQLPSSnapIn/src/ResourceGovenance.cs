
namespace SMSQLPSSnapIn
{
}
