// Stand-in for Windows PowerShell's automation library (System.Management.Automation), written from
// this project's callers: a runspace configured with snap-ins by name, and the invoker that runs a
// typed line in it. A snap-in name is found as PowerShell finds a registered snap-in: the
// registry key HKLM\SOFTWARE\Microsoft\PowerShell\1\PowerShellSnapIns\<name>, value ModuleName (the
// assembly's path), which the host program's -register form writes; a path to the assembly itself
// is taken as well, and a console file's path (.psc1) is looked up by its file name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;

namespace System.Management.Automation.Runspaces
{
    public sealed class RunspaceConfiguration
    {
        internal readonly CommandTable Commands = CommandTable.WithBuiltins();

        private RunspaceConfiguration()
        {
        }

        public static RunspaceConfiguration Create()
        {
            return new RunspaceConfiguration();
        }

        /// <summary>
        /// Adds the cmdlets of the snap-in's assembly. Throws PSSnapInException when the snap-in is
        /// not registered or holds no snap-in class; types that fail to load are reported in warning.
        /// </summary>
        public void AddPSSnapIn(string name, out PSSnapInException warning)
        {
            warning = SnapInLoader.Load(name, Commands);
        }
    }

    public static class RunspaceFactory
    {
        public static Runspace CreateRunspace(RunspaceConfiguration runspaceConfiguration)
        {
            return new Runspace(runspaceConfiguration.Commands.Copy());
        }
    }

    public sealed class Runspace
    {
        internal readonly CommandTable Commands;
        internal bool Opened;

        internal Runspace(CommandTable commands)
        {
            Commands = commands;
        }

        public void Open()
        {
            Opened = true;
        }
    }

    public class RunspaceInvoke
    {
        private readonly Runspace runspace;

        public RunspaceInvoke(Runspace runspace)
        {
            this.runspace = runspace;
        }

        /// <summary>Runs the line; a terminating error is thrown as a RuntimeException.</summary>
        public Collection<PSObject> Invoke(string script)
        {
            return Invoke(script, null, out IList errors);
        }

        /// <summary>Runs the line with input piped to its first command; errors receives the non-terminating ErrorRecords.</summary>
        public Collection<PSObject> Invoke(string script, IEnumerable input, out IList errors)
        {
            if (!runspace.Opened)
                throw new InvalidOperationException("The runspace is not open.");
            var host = new HostSink();
            errors = host.Errors;
            CommandProcessor.Run(script, runspace.Commands, host, input);
            return host.Results;
        }
    }

    internal static class SnapInLoader
    {
        private const string RegistryPath = @"SOFTWARE\Microsoft\PowerShell\1\PowerShellSnapIns";

        internal static PSSnapInException Load(string name, CommandTable commands)
        {
            string path = Resolve(name);
            if (path == null)
                throw new PSSnapInException("The Windows PowerShell snap-in '" + name + "' is not installed on this machine.");
            Type[] types = TypesOf(path, out PSSnapInException warning);
            if (!types.Any(IsSnapIn))
                throw new PSSnapInException("'" + path + "' holds no snap-in class.");
            foreach (Type type in types.Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(Cmdlet)) && t.IsDefined(typeof(CmdletAttribute), false)))
                commands.Add(type);
            return warning;
        }

        /// <summary>Registers the assembly's snap-in under its own Name and the other names given; returns the names.</summary>
        internal static List<string> Register(string assemblyPath, IEnumerable<string> otherNames)
        {
            string path = Path.GetFullPath(assemblyPath);
            Type snapInType = TypesOf(path, out PSSnapInException warning).FirstOrDefault(IsSnapIn);
            if (snapInType == null)
                throw new PSSnapInException("'" + path + "' holds no snap-in class.");
            var names = new List<string> { ((PSSnapIn)Activator.CreateInstance(snapInType)).Name };
            names.AddRange(otherNames);
            foreach (string name in names)
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryPath + @"\" + name))
                    key.SetValue("ModuleName", path);
            }
            return names;
        }

        private static Type[] TypesOf(string path, out PSSnapInException warning)
        {
            warning = null;
            try
            {
                return Assembly.LoadFrom(path).GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                warning = new PSSnapInException("Some types of '" + path + "' could not be loaded: " + ex.LoaderExceptions.FirstOrDefault()?.Message);
                return ex.Types.Where(t => t != null).ToArray();
            }
        }

        private static string Resolve(string name)
        {
            if (File.Exists(name))
                return Path.GetFullPath(name);
            // A console file's path ("C:\SM\shell.psc1") is looked up by its file name.
            foreach (string key in new[] { name, name.Substring(name.LastIndexOfAny(new[] { '\\', '/' }) + 1) })
            {
                using (RegistryKey entry = Registry.LocalMachine.OpenSubKey(RegistryPath + @"\" + key))
                {
                    if (entry?.GetValue("ModuleName") is string path)
                        return path;
                }
            }
            return null;
        }

        private static bool IsSnapIn(Type type)
        {
            return !type.IsAbstract && type.IsSubclassOf(typeof(PSSnapIn));
        }
    }
}
