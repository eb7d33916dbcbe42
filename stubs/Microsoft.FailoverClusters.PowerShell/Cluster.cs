// Stand-in for the failover-cluster module's result types (Microsoft.FailoverClusters.PowerShell),
// written from the console's callers: the objects Get-Cluster and Get-ClusterNode write, read by Name.
namespace Microsoft.FailoverClusters.PowerShell
{
    public class Cluster
    {
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class ClusterNode
    {
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
