// Host program of the stand-in for Windows PowerShell's automation library, written from this
// project's callers. It runs one typed cmdlet line against a snap-in and prints what the cmdlets
// write: objects on stdout, warnings (and verbose/debug text with -Verbose/-Debug) on stdout with
// their prefix, errors on stderr. It asks on the console when a cmdlet asks whether to continue.
//
//   mono PSHost.exe <snap-in name or assembly path> <cmdlet line>
//   mono PSHost.exe -register <snap-in assembly path> [other name ...]
//
// -register records the assembly under its snap-in's Name and the other names given, as
// installing a snap-in does, so that those names can be given to the first form and to
// RunspaceConfiguration.AddPSSnapIn.
using System;
using System.Collections;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Reflection;

namespace PSHost
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length >= 2 && args[0].Equals("-register", StringComparison.OrdinalIgnoreCase))
            {
                foreach (string name in SnapInLoader.Register(args[1], args.Skip(2)))
                    Console.WriteLine("Registered snap-in '" + name + "': " + System.IO.Path.GetFullPath(args[1]));
                return 0;
            }
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: PSHost.exe <snap-in name or assembly path> <cmdlet line>");
                Console.Error.WriteLine("       PSHost.exe -register <snap-in assembly path> [other name ...]");
                return 2;
            }

            RunspaceConfiguration configuration = RunspaceConfiguration.Create();
            try
            {
                configuration.AddPSSnapIn(args[0], out PSSnapInException warning);
                if (warning != null)
                    Console.WriteLine("WARNING: " + warning.Message);
            }
            catch (PSSnapInException ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }

            var host = new ConsoleHost();
            try
            {
                CommandProcessor.Run(string.Join(" ", args.Skip(1)), configuration.Commands, host, null);
            }
            catch (RuntimeException ex)
            {
                host.WriteError(ex.ErrorRecord ?? new ErrorRecord(ex, ex.GetType().Name, ErrorCategory.NotSpecified, null));
            }
            return host.Errors.Count > 0 ? 1 : 0;
        }
    }

    internal sealed class ConsoleHost : HostSink
    {
        internal override void WriteOutput(object sendToPipeline)
        {
            object value = sendToPipeline is PSObject wrapped ? wrapped.BaseObject : sendToPipeline;
            if (value == null)
                return;
            if (value is IEnumerable items && !(value is string))
            {
                foreach (object item in items)
                    WriteOutput(item);
                return;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal || value is DateTime
                || type.GetMethod("ToString", Type.EmptyTypes).DeclaringType != typeof(object))
            {
                Console.WriteLine(value);
                return;
            }
            // Objects without a text of their own are shown as a list of their public properties and fields.
            MemberInfo[] members = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0)
                .Cast<MemberInfo>().Concat(type.GetFields(BindingFlags.Public | BindingFlags.Instance)).ToArray();
            int width = members.Length == 0 ? 0 : members.Max(m => m.Name.Length);
            Console.WriteLine();
            foreach (MemberInfo member in members)
            {
                object memberValue;
                try
                {
                    memberValue = member is PropertyInfo p ? p.GetValue(value, null) : ((FieldInfo)member).GetValue(value);
                }
                catch (TargetInvocationException ex)
                {
                    memberValue = ex.InnerException.Message;
                }
                Console.WriteLine(member.Name.PadRight(width) + " : " + Show(memberValue));
            }
            Console.WriteLine();
        }

        private static string Show(object value)
        {
            if (value is IEnumerable items && !(value is string))
                return "{" + string.Join(", ", items.Cast<object>().Select(item => item?.ToString() ?? "")) + "}";
            return value?.ToString() ?? "";
        }

        internal override void WriteError(ErrorRecord errorRecord)
        {
            base.WriteError(errorRecord);
            Console.Error.WriteLine((errorRecord.CommandName != null ? errorRecord.CommandName + " : " : "") + errorRecord);
            Console.Error.WriteLine("    + CategoryInfo          : " + errorRecord.Category + ": (" + errorRecord.TargetObject + ") [" + errorRecord.CommandName + "], "
                + errorRecord.Exception?.GetType().Name);
            Console.Error.WriteLine("    + FullyQualifiedErrorId : " + errorRecord.FullyQualifiedErrorId);
        }

        internal override void WriteWarning(string text)
        {
            Console.WriteLine("WARNING: " + text);
        }

        internal override void WriteVerbose(string text)
        {
            Console.WriteLine("VERBOSE: " + text);
        }

        internal override void WriteDebug(string text)
        {
            Console.WriteLine("DEBUG: " + text);
        }

        internal override string Prompt(string query, string caption)
        {
            Console.WriteLine();
            Console.WriteLine(caption);
            Console.WriteLine(query);
            Console.Write("[Y] Yes  [A] Yes to All  [N] No  [L] No to All (default is \"Y\"): ");
            string answer = Console.In.ReadLine();
            if (answer == null)
                Console.WriteLine();
            return answer;
        }
    }
}
