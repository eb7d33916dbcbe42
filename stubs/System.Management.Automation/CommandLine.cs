// Stand-in for Windows PowerShell's automation library (System.Management.Automation), written from
// this project's callers: reads a typed command line as the job lines write it. A line is a
// pipeline of commands (`a | b`); each command is a name followed by parameters (-Name, or with any
// dash such as the en dash, -Name:value binds the value directly) and values: 'quoted' (with ''
// inside), "quoted" (with "" or a backtick escape inside), comma lists, $true, $false, $null,
// numbers and bare words.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace System.Management.Automation
{
    /// <summary>One command of a pipeline, or a script that is read when its stage runs.</summary>
    internal sealed class CommandCall
    {
        internal string Name;
        internal string Script;
        internal readonly List<CommandElement> Elements = new List<CommandElement>();
    }

    /// <summary>A parameter name (with its -Name:value, if any), or a value; a comma list is an object[].</summary>
    internal sealed class CommandElement
    {
        internal string Parameter;
        internal bool HasValue;
        internal object Value;
    }

    /// <summary>A bare number: converts as a number, binds to a string as it was typed.</summary>
    internal sealed class NumberText
    {
        internal object Value;
        internal string Text;

        public override string ToString() => Text;
    }

    internal static class CommandLine
    {
        internal static List<CommandCall> Parse(string line)
        {
            var pipeline = new List<CommandCall>();
            CommandCall call = null;
            int i = 0;
            while (true)
            {
                SkipSpace(line, ref i);
                if (i >= line.Length)
                    break;
                char c = line[i];
                if (c == '|')
                {
                    if (call == null)
                        throw ParseError("An empty pipe element is not allowed.");
                    call = null;
                    i++;
                }
                else if (c == ';' || c == ',')
                {
                    // PowerShell takes ';' as a statement separator, so one line may hold several
                    // statements; this reader refuses it.
                    throw ParseError("Unexpected token '" + c + "' at position " + i + ".");
                }
                else if (call == null)
                {
                    call = new CommandCall { Name = ReadValue(line, ref i).ToString() };
                    pipeline.Add(call);
                }
                else if (IsDash(c) && i + 1 < line.Length && (char.IsLetter(line[i + 1]) || line[i + 1] == '_' || line[i + 1] == '?'))
                {
                    int start = ++i;
                    while (i < line.Length && !char.IsWhiteSpace(line[i]) && line[i] != ':' && ",|;".IndexOf(line[i]) < 0 && !IsQuote(line[i]))
                        i++;
                    var element = new CommandElement { Parameter = line.Substring(start, i - start) };
                    if (i < line.Length && line[i] == ':')
                    {
                        i++;
                        SkipSpace(line, ref i);
                        element.HasValue = true;
                        element.Value = ReadList(line, ref i);
                    }
                    call.Elements.Add(element);
                }
                else
                {
                    call.Elements.Add(new CommandElement { Value = ReadList(line, ref i) });
                }
            }
            if (pipeline.Count > 0 && call == null)
                throw ParseError("An empty pipe element is not allowed.");
            return pipeline;
        }

        private static object ReadList(string line, ref int i)
        {
            var items = new List<object> { ReadValue(line, ref i) };
            while (true)
            {
                int next = i;
                SkipSpace(line, ref next);
                if (next >= line.Length || line[next] != ',')
                    break;
                i = next + 1;
                SkipSpace(line, ref i);
                items.Add(ReadValue(line, ref i));
            }
            return items.Count == 1 ? items[0] : items.ToArray();
        }

        private static object ReadValue(string line, ref int i)
        {
            if (i >= line.Length || ",|;".IndexOf(line[i]) >= 0)
                throw ParseError("Missing argument in parameter list at position " + i + ".");
            char c = line[i];
            if (IsSingleQuote(c))
            {
                var text = new System.Text.StringBuilder();
                for (i++; ; i++)
                {
                    if (i >= line.Length)
                        throw ParseError("The string is missing the terminator: '.");
                    if (IsSingleQuote(line[i]))
                    {
                        if (i + 1 < line.Length && IsSingleQuote(line[i + 1]))
                            i++;
                        else
                            break;
                    }
                    text.Append(line[i]);
                }
                i++;
                return text.ToString();
            }
            if (IsDoubleQuote(c))
            {
                // Unlike PowerShell, a double-quoted string here expands no $variable or $( )
                // subexpression. The text is kept as typed, apart from escapes and doubled quotes.
                var text = new System.Text.StringBuilder();
                for (i++; ; i++)
                {
                    if (i >= line.Length)
                        throw ParseError("The string is missing the terminator: \".");
                    if (line[i] == '`' && i + 1 < line.Length)
                    {
                        i++;
                        // Only `n, `t and `0 become control characters. Any other escaped
                        // character stands for itself, so `r gives r, where PowerShell gives a
                        // carriage return and also knows `a, `b, `f and `v.
                        text.Append(line[i] == 'n' ? '\n' : line[i] == 't' ? '\t' : line[i] == '0' ? '\0' : line[i]);
                        continue;
                    }
                    if (IsDoubleQuote(line[i]))
                    {
                        if (i + 1 < line.Length && IsDoubleQuote(line[i + 1]))
                            i++;
                        else
                            break;
                    }
                    text.Append(line[i]);
                }
                i++;
                return text.ToString();
            }
            int start = i;
            while (i < line.Length && !char.IsWhiteSpace(line[i]) && ",|;".IndexOf(line[i]) < 0)
                i++;
            string word = line.Substring(start, i - start);
            if (word.StartsWith("$", StringComparison.Ordinal))
            {
                switch (word.ToLowerInvariant())
                {
                    case "$true": return true;
                    case "$false": return false;
                    case "$null": return null;
                }
                throw ParseError("The variable '" + word + "' cannot be used here: only $true, $false and $null are known.");
            }
            // Hexadecimal forms such as 0x10 and size suffixes such as 10kb fail all three parses
            // here and come back as plain words, though PowerShell reads them as numbers.
            if (word.Length > 0 && (char.IsDigit(word[0]) || (word.Length > 1 && "-+.".IndexOf(word[0]) >= 0 && char.IsDigit(word[1]))))
            {
                if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n))
                    return new NumberText { Value = n, Text = word };
                if (long.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l))
                    return new NumberText { Value = l, Text = word };
                if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
                    return new NumberText { Value = d, Text = word };
            }
            return word;
        }

        private static void SkipSpace(string line, ref int i)
        {
            while (i < line.Length && char.IsWhiteSpace(line[i]))
                i++;
        }

        internal static bool IsDash(char c) => c == '-' || c == '\u2013' || c == '\u2014' || c == '\u2015';
        private static bool IsSingleQuote(char c) => c == '\'' || c == '\u2018' || c == '\u2019' || c == '\u201A' || c == '\u201B';
        private static bool IsDoubleQuote(char c) => c == '"' || c == '\u201C' || c == '\u201D' || c == '\u201E';
        private static bool IsQuote(char c) => IsSingleQuote(c) || IsDoubleQuote(c);

        private static RuntimeException ParseError(string message)
        {
            var record = new ErrorRecord(new FormatException(message), "ParseException", ErrorCategory.InvalidArgument, null);
            return new RuntimeException(message, record.Exception, record);
        }
    }
}
