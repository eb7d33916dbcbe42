// Stand-in for Windows PowerShell's automation library (System.Management.Automation), written from
// this project's callers: the built-in commands their scripts use (Import-Module, Sort-Object) and
// the failover-cluster module's Get-Cluster and Get-ClusterNode, which answer for a machine that is
// a node of no cluster.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace System.Management.Automation
{
    [Cmdlet("Import", "Module")]
    internal sealed class ImportModuleCommand : Cmdlet
    {
        [Parameter(Mandatory = true, Position = 0)]
        public string[] Name { get; set; }

        protected override void ProcessRecord()
        {
            foreach (string module in Name)
            {
                // Only FailoverClusters is known: it adds this stub's two cluster commands to the
                // runtime's command table. Any other name writes a module-not-found error, where
                // PowerShell's Import-Module would load the module.
                if (module.Equals("FailoverClusters", StringComparison.OrdinalIgnoreCase))
                {
                    Runtime.Commands.Add(typeof(GetClusterCommand));
                    Runtime.Commands.Add(typeof(GetClusterNodeCommand));
                }
                else
                {
                    WriteError(new ErrorRecord(new System.IO.FileNotFoundException("The specified module '" + module + "' was not loaded because no valid module file was found in any module directory."),
                        "Modules_ModuleNotFound", ErrorCategory.ObjectNotFound, module));
                }
            }
        }
    }

    [Cmdlet("Sort", "Object")]
    internal sealed class SortObjectCommand : Cmdlet
    {
        private readonly List<PSObject> items = new List<PSObject>();

        [Parameter(Position = 0)]
        public string[] Property { get; set; }

        [Parameter(ValueFromPipeline = true)]
        public PSObject InputObject { get; set; }

        protected override void ProcessRecord()
        {
            if (InputObject != null)
                items.Add(InputObject);
        }

        protected override void EndProcessing()
        {
            IEnumerable<PSObject> sorted = items;
            if (Property == null || Property.Length == 0)
            {
                sorted = items.OrderBy(item => item.BaseObject, Comparer<object>.Create(Compare));
            }
            else
            {
                IOrderedEnumerable<PSObject> ordered = null;
                foreach (string name in Property)
                {
                    Func<PSObject, object> key = item => ValueOf(item.BaseObject, name);
                    ordered = ordered == null ? items.OrderBy(key, Comparer<object>.Create(Compare)) : ordered.ThenBy(key, Comparer<object>.Create(Compare));
                }
                sorted = ordered;
            }
            foreach (PSObject item in sorted)
                WriteObject(item);
        }

        private static object ValueOf(object target, string name)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            if (target == null)
                return null;
            PropertyInfo property = target.GetType().GetProperty(name, flags);
            if (property != null)
                return property.GetValue(target, null);
            return target.GetType().GetField(name, flags)?.GetValue(target);
        }

        private static int Compare(object x, object y)
        {
            if (x == null || y == null)
                return x == null ? (y == null ? 0 : -1) : 1;
            // Two strings go to String.CompareTo, which is case-sensitive, while PowerShell's
            // Sort-Object ignores case unless -CaseSensitive is given.
            if (x.GetType() == y.GetType() && x is IComparable comparable)
                return comparable.CompareTo(y);
            return string.Compare(x.ToString(), y.ToString(), StringComparison.OrdinalIgnoreCase);
        }
    }

    [Cmdlet("Get", "Cluster")]
    internal sealed class GetClusterCommand : Cmdlet
    {
        [Parameter(Position = 0)]
        public string Name { get; set; }

        [Parameter]
        public string Domain { get; set; }

        // The domain holds no cluster this machine could see, and this machine is in none.
        protected override void ProcessRecord()
        {
            // With -Domain this stub writes nothing, and without it an error. PowerShell's
            // Get-Cluster would return the cluster objects it finds.
            if (Domain == null)
                WriteError(new ErrorRecord(new InvalidOperationException("The cluster '" + (Name ?? ".") + "' was not found: this computer is not a node of a cluster."),
                    "GetClusterFailed", ErrorCategory.ObjectNotFound, Name));
        }
    }

    [Cmdlet("Get", "ClusterNode")]
    internal sealed class GetClusterNodeCommand : Cmdlet
    {
        [Parameter(Position = 0)]
        public string Name { get; set; }

        [Parameter]
        public string Cluster { get; set; }

        protected override void ProcessRecord()
        {
            WriteError(new ErrorRecord(new InvalidOperationException("The cluster '" + (Cluster ?? ".") + "' was not found: this computer is not a node of a cluster."),
                "GetClusterNodeFailed", ErrorCategory.ObjectNotFound, Cluster));
        }
    }
}
