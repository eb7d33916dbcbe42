using System.Data.SqlClient;
using System.Net.NetworkInformation;
using System.ServiceModel;

namespace SMSQLPSSnapIn
{
}
