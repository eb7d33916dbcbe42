// Stand-in for Windows PowerShell's automation library (System.Management.Automation), written from
// this project's callers: a pipeline built from scripts and commands with parameters, run in a
// runspace of its own that knows the built-in commands.
using System;
using System.Collections.ObjectModel;

namespace System.Management.Automation
{
    public sealed class PowerShell
    {
        private readonly CommandTable commands = CommandTable.WithBuiltins();

        private PowerShell()
        {
        }

        public static PowerShell Create()
        {
            return new PowerShell();
        }

        public PSCommand Commands { get; set; } = new PSCommand();

        /// <summary>Runs the commands as one pipeline; a terminating error is thrown as a RuntimeException.</summary>
        public Collection<PSObject> Invoke()
        {
            var host = new HostSink();
            CommandProcessor.Run(Commands.Calls, commands, host, null);
            return host.Results;
        }
    }

    public sealed class PSCommand
    {
        internal readonly System.Collections.Generic.List<CommandCall> Calls = new System.Collections.Generic.List<CommandCall>();

        public PSCommand AddScript(string script)
        {
            Calls.Add(new CommandCall { Script = script });
            return this;
        }

        public PSCommand AddCommand(string command)
        {
            Calls.Add(new CommandCall { Name = command });
            return this;
        }

        public PSCommand AddParameter(string parameterName, object value)
        {
            Calls[Calls.Count - 1].Elements.Add(new CommandElement { Parameter = parameterName, HasValue = true, Value = value });
            return this;
        }
    }
}
