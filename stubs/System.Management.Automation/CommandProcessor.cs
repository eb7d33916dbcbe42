// Stand-in for Windows PowerShell's automation library (System.Management.Automation), written from
// this project's callers: runs a parsed pipeline. Each command's class is created, its named
// parameters are bound (names and aliases, case-insensitive, or a unique prefix of them; values
// converted to the parameter's type: arrays from comma lists, numbers, $true/$false, enum names;
// the validation attributes applied; missing mandatory parameters refused), and then its
// BeginProcessing, ProcessRecord (once, or once per object piped in) and EndProcessing run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace System.Management.Automation
{
    /// <summary>The commands a runspace knows, by "Verb-Noun".</summary>
    internal sealed class CommandTable : Dictionary<string, Type>
    {
        internal CommandTable()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>
        /// Only Import-Module and Sort-Object are built in. Real PowerShell ships many more core
        /// cmdlets, but here any other such name is reported as not recognized unless it is added
        /// to the table.
        /// </summary>
        internal static CommandTable WithBuiltins()
        {
            var table = new CommandTable();
            table.Add(typeof(ImportModuleCommand));
            table.Add(typeof(SortObjectCommand));
            return table;
        }

        internal void Add(Type cmdletType)
        {
            var attribute = (CmdletAttribute)Attribute.GetCustomAttribute(cmdletType, typeof(CmdletAttribute));
            this[attribute.VerbName + "-" + attribute.NounName] = cmdletType;
        }

        internal CommandTable Copy()
        {
            var copy = new CommandTable();
            foreach (var entry in this)
                copy[entry.Key] = entry.Value;
            return copy;
        }
    }

    internal sealed class ParameterMetadata
    {
        internal string Name;
        internal string[] Aliases;
        internal Type Type;
        internal MemberInfo Member;
        internal ParameterAttribute Attribute;
        internal ValidateArgumentsAttribute[] Checks;

        internal bool IsSwitch => Type == typeof(SwitchParameter);

        internal static List<ParameterMetadata> Of(Type cmdletType)
        {
            var byName = new Dictionary<string, ParameterMetadata>(StringComparer.OrdinalIgnoreCase);
            foreach (MemberInfo member in cmdletType.GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!(member is PropertyInfo) && !(member is FieldInfo))
                    continue;
                // Only the first Parameter attribute of a member is used, so parameter sets are
                // ignored. In real PowerShell a member can carry one Parameter attribute per set,
                // with Mandatory, Position and pipeline settings applying per set.
                var attribute = (ParameterAttribute)member.GetCustomAttributes(typeof(ParameterAttribute), true).FirstOrDefault();
                if (attribute == null)
                    continue;
                // A member hidden by a derived class's member of the same name gives way to it.
                if (byName.TryGetValue(member.Name, out ParameterMetadata known) && !member.DeclaringType.IsSubclassOf(known.Member.DeclaringType))
                    continue;
                var alias = (AliasAttribute)member.GetCustomAttributes(typeof(AliasAttribute), true).FirstOrDefault();
                byName[member.Name] = new ParameterMetadata
                {
                    Name = member.Name,
                    Aliases = alias?.AliasNames ?? new string[0],
                    Type = member is PropertyInfo p ? p.PropertyType : ((FieldInfo)member).FieldType,
                    Member = member,
                    Attribute = attribute,
                    Checks = member.GetCustomAttributes(typeof(ValidateArgumentsAttribute), true).Cast<ValidateArgumentsAttribute>().ToArray(),
                };
            }
            return byName.Values.ToList();
        }

        internal void SetValue(object target, object value)
        {
            try
            {
                if (Member is PropertyInfo property)
                    property.SetValue(target, value, null);
                else
                    ((FieldInfo)Member).SetValue(target, value);
            }
            catch (TargetInvocationException ex)
            {
                throw new ArgumentException("Exception setting \"" + Name + "\": " + ex.InnerException.Message);
            }
        }
    }

    internal static class CommandProcessor
    {
        /// <summary>Runs a typed line; its output goes to the host, a terminating error is thrown as a RuntimeException.</summary>
        internal static void Run(string line, CommandTable commands, HostSink host, IEnumerable input)
        {
            Run(CommandLine.Parse(line), commands, host, input);
        }

        internal static void Run(IList<CommandCall> calls, CommandTable commands, HostSink host, IEnumerable input)
        {
            var state = new PipelineState { Host = host };
            RunPipeline(calls, commands, state, input?.Cast<object>().ToList(), host.WriteOutput);
        }

        private static void RunPipeline(IList<CommandCall> calls, CommandTable commands, PipelineState state, IList<object> input, Action<object> output)
        {
            // Each stage runs to completion, with its output gathered in a list, before the next
            // stage is created. Real PowerShell passes each object on as it is written and calls
            // BeginProcessing of every command before any record flows.
            for (int n = 0; n < calls.Count; n++)
            {
                List<object> collected = n == calls.Count - 1 ? null : new List<object>();
                Action<object> stageOutput = collected == null ? output : collected.Add;
                if (calls[n].Script != null)
                    RunPipeline(CommandLine.Parse(calls[n].Script), commands, state, null, stageOutput);
                else
                    RunCommand(calls[n], commands, state, input, stageOutput);
                input = collected;
            }
        }

        private static void RunCommand(CommandCall call, CommandTable commands, PipelineState state, IList<object> input, Action<object> output)
        {
            if (!commands.TryGetValue(call.Name, out Type type))
            {
                var notFound = new ErrorRecord(new Exception("The term '" + call.Name + "' is not recognized as the name of a cmdlet. Check the spelling of the name and try again."),
                    "CommandNotFoundException", ErrorCategory.ObjectNotFound, call.Name) { CommandName = call.Name };
                throw new RuntimeException(notFound.Exception.Message, notFound.Exception, notFound);
            }
            var attribute = (CmdletAttribute)Attribute.GetCustomAttribute(type, typeof(CmdletAttribute));
            var runtime = new CommandRuntime
            {
                CommandName = attribute.VerbName + "-" + attribute.NounName,
                State = state,
                Commands = commands,
                Output = output,
            };
            Cmdlet cmdlet = null;
            try
            {
                cmdlet = (Cmdlet)Activator.CreateInstance(type, true);
                cmdlet.Runtime = runtime;
                List<ParameterMetadata> parameters = ParameterMetadata.Of(type);
                var bound = new HashSet<ParameterMetadata>();
                BindNamed(runtime, cmdlet, parameters, call.Elements, bound);
                // Mandatory parameters are checked without regard to parameter sets. In real
                // PowerShell a mandatory parameter of a set not in use is not required, and an
                // interactive host prompts for a missing one rather than refusing the command.
                string[] missing = parameters
                    .Where(p => p.Attribute.Mandatory && !bound.Contains(p) && !(input != null && p.Attribute.ValueFromPipeline))
                    .Select(p => p.Name).ToArray();
                if (missing.Length > 0)
                    Fail(runtime, "Cannot process command because of one or more missing mandatory parameters: " + string.Join(" ", missing) + ".", "MissingMandatoryParameter");

                cmdlet.DoBeginProcessing();
                runtime.ThrowIfStopping();
                if (input == null)
                {
                    cmdlet.DoProcessRecord();
                    runtime.ThrowIfStopping();
                }
                else
                {
                    foreach (object item in input)
                    {
                        // Piped objects are bound only through ValueFromPipeline. Real PowerShell
                        // can also bind them by property name through
                        // ValueFromPipelineByPropertyName, which this stub never does.
                        if (!BindPipelineInput(cmdlet, parameters, item))
                        {
                            state.Host.WriteError(new ErrorRecord(new ArgumentException("The input object cannot be bound to any parameters for the command."),
                                "InputObjectNotBound", ErrorCategory.InvalidArgument, item) { CommandName = runtime.CommandName });
                            continue;
                        }
                        cmdlet.DoProcessRecord();
                        runtime.ThrowIfStopping();
                    }
                }
                cmdlet.DoEndProcessing();
                runtime.ThrowIfStopping();
            }
            catch (Exception ex)
            {
                if (ex is TargetInvocationException && ex.InnerException != null)
                    ex = ex.InnerException;
                if (state.StopRecord == null)
                    state.StopRecord = new ErrorRecord(ex, ex.GetType().Name, ErrorCategory.NotSpecified, null) { CommandName = runtime.CommandName };
                ErrorRecord record = state.StopRecord;
                throw new RuntimeException(record.ToString(), record.Exception, record);
            }
            finally
            {
                (cmdlet as IDisposable)?.Dispose();
            }
        }

        private static void BindNamed(CommandRuntime runtime, Cmdlet cmdlet, List<ParameterMetadata> parameters, List<CommandElement> elements, HashSet<ParameterMetadata> bound)
        {
            var positional = new List<object>();
            for (int n = 0; n < elements.Count; n++)
            {
                CommandElement element = elements[n];
                if (element.Parameter == null)
                {
                    positional.Add(element.Value);
                    continue;
                }
                ParameterMetadata parameter = Find(runtime, parameters, element.Parameter);
                object value;
                if (parameter == null || parameter.IsSwitch)
                {
                    value = element.HasValue ? element.Value : true;
                }
                else if (element.HasValue)
                {
                    value = element.Value;
                }
                else if (n + 1 < elements.Count && elements[n + 1].Parameter == null)
                {
                    value = elements[++n].Value;
                }
                else
                {
                    Fail(runtime, "Missing an argument for parameter '" + parameter.Name + "'. Specify a parameter of type '" + parameter.Type + "' and try again.", "MissingArgument");
                    return;
                }

                if (parameter == null)
                {
                    // -Verbose or -Debug
                    bool on = (bool)Convert(value, typeof(bool));
                    if (element.Parameter.Equals("Verbose", StringComparison.OrdinalIgnoreCase) || element.Parameter.Equals("vb", StringComparison.OrdinalIgnoreCase))
                        runtime.Verbose = on;
                    else
                        runtime.Debug = on;
                    continue;
                }
                if (bound.Contains(parameter))
                    Fail(runtime, "Cannot bind parameter because parameter '" + parameter.Name + "' is specified more than once.", "ParameterAlreadyBound");
                Bind(runtime, cmdlet, parameter, value);
                bound.Add(parameter);
            }

            List<ParameterMetadata> byPosition = parameters
                .Where(p => p.Attribute.Position >= 0 && !bound.Contains(p))
                .OrderBy(p => p.Attribute.Position).ToList();
            for (int n = 0; n < positional.Count; n++)
            {
                if (n >= byPosition.Count)
                    Fail(runtime, "A positional parameter cannot be found that accepts argument '" + Show(positional[n]) + "'.", "PositionalParameterNotFound");
                Bind(runtime, cmdlet, byPosition[n], positional[n]);
                bound.Add(byPosition[n]);
            }
        }

        /// <summary>The parameter a typed name means: a name or alias, else a unique prefix of them; null for -Verbose and -Debug.</summary>
        private static ParameterMetadata Find(CommandRuntime runtime, List<ParameterMetadata> parameters, string typed)
        {
            Func<string, bool> exact = name => name.Equals(typed, StringComparison.OrdinalIgnoreCase);
            Func<string, bool> prefix = name => name.StartsWith(typed, StringComparison.OrdinalIgnoreCase);
            ParameterMetadata[] matches = parameters.Where(p => exact(p.Name) || p.Aliases.Any(exact)).ToArray();
            // Only -Verbose and -Debug (and vb, db) are handled as common parameters. Real
            // PowerShell gives every cmdlet others such as -ErrorAction and -WarningAction, which
            // here are refused as unknown names unless the cmdlet declares them.
            if (matches.Length == 0 && new[] { "Verbose", "vb", "Debug", "db" }.Any(exact))
                return null;
            if (matches.Length == 0)
                matches = parameters.Where(p => prefix(p.Name) || p.Aliases.Any(prefix)).ToArray();
            if (matches.Length == 0 && new[] { "Verbose", "Debug" }.Count(prefix) == 1)
                return null;
            if (matches.Length == 0)
                Fail(runtime, "A parameter cannot be found that matches parameter name '" + typed + "'.", "NamedParameterNotFound");
            if (matches.Length > 1)
                Fail(runtime, "Parameter cannot be processed because the parameter name '" + typed + "' is ambiguous. Possible matches include: "
                    + string.Join(" ", matches.Select(p => "-" + p.Name)) + ".", "AmbiguousParameter");
            return matches[0];
        }

        private static void Bind(CommandRuntime runtime, Cmdlet cmdlet, ParameterMetadata parameter, object value)
        {
            object converted = null;
            try
            {
                converted = Convert(value, parameter.Type);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                Fail(runtime, "Cannot bind parameter '" + parameter.Name + "'. " + ex.Message, "CannotConvertArgument");
            }
            foreach (ValidateArgumentsAttribute check in parameter.Checks)
            {
                string reason = check.Check(converted);
                if (reason != null)
                    Fail(runtime, "Cannot validate argument on parameter '" + parameter.Name + "'. " + reason, "ParameterArgumentValidationError");
            }
            try
            {
                parameter.SetValue(cmdlet, converted);
            }
            catch (ArgumentException ex)
            {
                Fail(runtime, "Cannot bind parameter '" + parameter.Name + "'. " + ex.Message, "ParameterBindingException");
            }
        }

        /// <summary>Binds a piped object to the first parameter taking pipeline input that accepts it.</summary>
        private static bool BindPipelineInput(Cmdlet cmdlet, List<ParameterMetadata> parameters, object item)
        {
            foreach (ParameterMetadata parameter in parameters.Where(p => p.Attribute.ValueFromPipeline))
            {
                try
                {
                    object converted = Convert(item, parameter.Type);
                    if (parameter.Checks.Any(check => check.Check(converted) != null))
                        continue;
                    parameter.SetValue(cmdlet, converted);
                    return true;
                }
                catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is InvalidCastException || ex is OverflowException)
                {
                }
            }
            return false;
        }

        private static void Fail(CommandRuntime runtime, string message, string errorId)
        {
            runtime.State.StopRecord = new ErrorRecord(new ArgumentException(message), errorId, ErrorCategory.InvalidArgument, null) { CommandName = runtime.CommandName };
            throw new PipelineStoppedException();
        }

        /// <summary>Converts a typed value (string, NumberText, bool, null or object[] list) or a piped object to a parameter's type.</summary>
        internal static object Convert(object value, Type type)
        {
            if (value is PSObject wrapped && type != typeof(PSObject) && type != typeof(object))
                value = wrapped.BaseObject;
            if (value == null)
            {
                if (type.IsValueType)
                    throw new ArgumentException("Cannot convert null to type \"" + type + "\".");
                return null;
            }
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                object[] items = value is IList list && !(value is string) ? list.Cast<object>().ToArray() : new[] { value };
                Array array = Array.CreateInstance(elementType, items.Length);
                for (int n = 0; n < items.Length; n++)
                    array.SetValue(Convert(items[n], elementType), n);
                return array;
            }
            if (value is object[])
                throw new ArgumentException("Cannot convert the list \"" + Show(value) + "\" to type \"" + type + "\": give one value.");
            if (type == typeof(object))
                return value is NumberText number ? number.Value : value;
            if (type == typeof(PSObject))
                return value as PSObject ?? new PSObject(value is NumberText number ? number.Value : value);
            if (type.IsInstanceOfType(value))
                return value;
            if (type == typeof(string))
                return value.ToString();
            if (type == typeof(bool) || type == typeof(SwitchParameter))
            {
                bool flag;
                if (value is bool b)
                    flag = b;
                else if (value is NumberText number)
                    flag = System.Convert.ToDouble(number.Value, CultureInfo.InvariantCulture) != 0;
                else
                    throw new ArgumentException("Cannot convert value \"" + value + "\" to type \"System.Boolean\". Boolean parameters accept only Boolean values and numbers, such as $True, $False, 1 or 0.");
                return type == typeof(bool) ? (object)flag : new SwitchParameter(flag);
            }
            if (type.IsEnum)
            {
                object result = null;
                try
                {
                    result = value is NumberText number
                        ? Enum.ToObject(type, number.Value)
                        : Enum.Parse(type, value.ToString().Trim(), true);
                }
                catch (ArgumentException)
                {
                }
                if (result == null || !(Enum.IsDefined(type, result) || type.IsDefined(typeof(FlagsAttribute), false)))
                    throw new ArgumentException("Cannot convert value \"" + value + "\" to type \"" + type + "\". Specify one of the following enumeration values and try again. The possible enumeration values are \""
                        + string.Join(", ", Enum.GetNames(type)) + "\".");
                return result;
            }
            // The last step is Convert.ChangeType alone. PowerShell's own conversion also tries a
            // type's constructors and static Parse methods, so such targets fail here where real
            // PowerShell converts them.
            object raw = value is NumberText text ? text.Value : value;
            try
            {
                return System.Convert.ChangeType(raw is string s ? s.Trim() : raw, type, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                throw new ArgumentException("Cannot convert value \"" + value + "\" to type \"" + type + "\". Error: \"" + ex.Message + "\"");
            }
        }

        private static string Show(object value)
        {
            return value is object[] list ? string.Join(",", list.Select(Show)) : value?.ToString() ?? "$null";
        }
    }
}
