// Stand-in for Windows PowerShell's automation library (System.Management.Automation), written from
// this project's callers: the attributes that declare a cmdlet, its parameters and their checks,
// and the verb names the cmdlets use.
using System;
using System.Collections;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("PSHost")]

namespace System.Management.Automation
{
    /// <summary>Marks a class as the cmdlet "Verb-Noun".</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CmdletAttribute : Attribute
    {
        public CmdletAttribute(string verbName, string nounName)
        {
            VerbName = verbName;
            NounName = nounName;
        }

        public string VerbName { get; }
        public string NounName { get; }
        public bool SupportsShouldProcess { get; set; }
    }

    /// <summary>Marks a public property or field as a named parameter of the cmdlet.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public sealed class ParameterAttribute : Attribute
    {
        public bool Mandatory { get; set; }
        public bool ValueFromPipeline { get; set; }
        public bool ValueFromPipelineByPropertyName { get; set; }
        public string HelpMessage { get; set; }
        public int Position { get; set; } = int.MinValue;
    }

    /// <summary>Other names the parameter may be given by.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class AliasAttribute : Attribute
    {
        public AliasAttribute(params string[] aliasNames)
        {
            AliasNames = aliasNames;
        }

        public string[] AliasNames { get; }
    }

    /// <summary>A check applied to a parameter's value when it is bound.</summary>
    public abstract class ValidateArgumentsAttribute : Attribute
    {
        /// <summary>Returns the reason the value is refused, or null when it is accepted.</summary>
        internal abstract string Check(object value);

        internal static IEnumerable Items(object value)
        {
            if (value is IEnumerable list && !(value is string))
                return list;
            return new[] { value };
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ValidateNotNullOrEmptyAttribute : ValidateArgumentsAttribute
    {
        internal override string Check(object value)
        {
            bool empty = value == null || (value is ICollection c && c.Count == 0);
            foreach (object item in Items(value))
                if (item == null || (item is string s && s.Length == 0))
                    empty = true;
            return empty ? "The argument is null or empty. Supply an argument that is not null or empty and then try the command again." : null;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ValidateRangeAttribute : ValidateArgumentsAttribute
    {
        /// <summary>
        /// PowerShell's own constructor refuses a null bound, bounds of two different types and a
        /// maximum below the minimum. This stub stores both bounds unchecked, so a bad range shows
        /// itself only when Check runs.
        /// </summary>
        public ValidateRangeAttribute(object minRange, object maxRange)
        {
            MinRange = minRange;
            MaxRange = maxRange;
        }

        public object MinRange { get; }
        public object MaxRange { get; }

        internal override string Check(object value)
        {
            foreach (object item in Items(value))
            {
                if (!(item is IComparable comparable))
                    return "The argument \"" + item + "\" cannot be compared with the range.";
                if (comparable.CompareTo(Convert.ChangeType(MinRange, item.GetType())) < 0)
                    return "The " + item + " argument is less than the minimum allowed range of " + MinRange + ". Supply an argument that is greater than or equal to " + MinRange + " and then try the command again.";
                if (comparable.CompareTo(Convert.ChangeType(MaxRange, item.GetType())) > 0)
                    return "The " + item + " argument is greater than the maximum allowed range of " + MaxRange + ". Supply an argument that is less than or equal to " + MaxRange + " and then try the command again.";
            }
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ValidateCountAttribute : ValidateArgumentsAttribute
    {
        public ValidateCountAttribute(int minLength, int maxLength)
        {
            MinLength = minLength;
            MaxLength = maxLength;
        }

        public int MinLength { get; }
        public int MaxLength { get; }

        internal override string Check(object value)
        {
            int count = value is ICollection c ? c.Count : 1;
            if (count < MinLength || count > MaxLength)
                return "The parameter requires at least " + MinLength + " value(s) and no more than " + MaxLength + " value(s) - " + count + " value(s) were provided.";
            return null;
        }
    }

    // The verbs the cmdlets name through these classes.
    public static class VerbsCommon
    {
        /// <summary>
        /// PowerShell's VerbsCommon and the other verb classes define many more verbs; these stubs
        /// hold only the ones named here.
        /// </summary>
        public const string Clone = "Clone";
    }

    public static class VerbsData
    {
        public const string Import = "Import";
        public const string Restore = "Restore";
    }

    public static class VerbsDiagnostic
    {
        public const string Verify = "Verify";
    }

    public static class VerbsLifecycle
    {
        public const string Cancel = "Cancel";
    }
}
