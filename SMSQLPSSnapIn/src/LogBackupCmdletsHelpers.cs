using System.Management.Automation;
using System.Security.Principal;
using System.Management;
using System.ServiceModel;
namespace SMSQLPSSnapIn
{
}
