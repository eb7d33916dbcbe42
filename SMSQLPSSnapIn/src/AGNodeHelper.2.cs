using System.Data.SqlClient;
using SmSqlServer;
using System.Net.NetworkInformation;
using SmSqlConfig;
using SM.Admin;
using SM.Admin.Util;
using System.ServiceModel;

namespace SMSQLPSSnapIn
{
}
