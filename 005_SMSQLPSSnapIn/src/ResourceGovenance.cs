using SmSqlConfig;
using SM.Admin;

namespace SMSQLPSSnapIn
{
}
