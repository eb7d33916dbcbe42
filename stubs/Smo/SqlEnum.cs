// Stand-in for SQL Server Management Objects (SMO): the namespace Microsoft.SqlServer.Management.Smo.SqlEnum,
// which the product imports without using any of its types.
namespace Microsoft.SqlServer.Management.Smo.SqlEnum
{
    internal static class NamespaceMarker
    {
    }
}
