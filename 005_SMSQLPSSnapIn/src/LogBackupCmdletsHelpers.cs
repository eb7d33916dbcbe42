using System.Management.Automation;
using System.Security.Principal;
using System.Management;
using SqlManagerUiMerged = SqlManagerUI;
using SmCommonData;
using SmSqlConfig;
using SmSqlServer;
using SM.Admin.Util;
using System.ServiceModel;
namespace SMSQLPSSnapIn
{
}
