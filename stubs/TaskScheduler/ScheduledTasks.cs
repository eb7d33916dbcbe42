// Stand-in for Windows Task Scheduler's wrapper library, written from this project's callers: the
// scheduled tasks of a machine, kept as files: one "<name>.job" file (XML) per task in the tasks
// folder, the setting TASKS_DIR (an environment variable or an appSettings key of the running
// program), by default ~/.tasks. Only this machine's scheduler is reachable: \\<this host>,
// \\localhost or a name of one of its addresses. Run starts the task's program with its
// parameters, under mono when the program is a .exe. Triggers are stored with the task; nothing
// here starts a task when a trigger comes due.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Windows.Forms;
using TaskSchedulerInterop;

namespace TaskScheduler
{
    public sealed class ScheduledTasks
    {
        private readonly string folder;

        /// <summary>Opens the scheduler of the machine named as "\\host".</summary>
        public ScheduledTasks(string computer)
        {
            string host = (computer ?? string.Empty).TrimStart('\\');
            if (!IsThisMachine(host))
                throw new IOException("The network path was not found: \\\\" + host);
            folder = TasksFolder();
            Directory.CreateDirectory(folder);
        }

        public string[] GetTaskNames()
        {
            return Directory.GetFiles(folder, "*.job").Select(Path.GetFileNameWithoutExtension).OrderBy(name => name).ToArray();
        }

        /// <summary>The task, or null when there is none of that name.</summary>
        public Task OpenTask(string name)
        {
            string file = FileOf(name);
            return File.Exists(file) ? new Task(Path.GetFileNameWithoutExtension(file), file, TaskRecord.Read(file)) : null;
        }

        /// <summary>A new task of that name, kept once SaveTask is called.</summary>
        public Task CreateTask(string name)
        {
            string file = FileOf(name);
            if (File.Exists(file))
                throw new ArgumentException("The task '" + name + "' already exists.");
            return new Task(Path.GetFileNameWithoutExtension(file), file, new TaskRecord());
        }

        public void SaveTask(Task task)
        {
            task.Save();
        }

        /// <summary>False when there is no task of that name.</summary>
        public bool DeleteTask(string name)
        {
            string file = FileOf(name);
            if (!File.Exists(file))
                return false;
            File.Delete(file);
            return true;
        }

        private string FileOf(string name)
        {
            if (name.EndsWith(".job", StringComparison.OrdinalIgnoreCase))
                name = name.Substring(0, name.Length - 4);
            return Path.Combine(folder, name + ".job");
        }

        private static string TasksFolder()
        {
            string value = Environment.GetEnvironmentVariable("TASKS_DIR");
            if (string.IsNullOrEmpty(value))
            {
                try { value = ConfigurationManager.AppSettings["TASKS_DIR"]; }
                catch (ConfigurationErrorsException) { value = null; }
            }
            return Path.GetFullPath(string.IsNullOrEmpty(value)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tasks")
                : value);
        }

        private static bool IsThisMachine(string host)
        {
            string thisHost = Dns.GetHostName();
            if (host.Length == 0 || host == "." || host.Equals("localhost", StringComparison.OrdinalIgnoreCase)
                || host.Equals(thisHost, StringComparison.OrdinalIgnoreCase)
                || host.Equals(thisHost.Split('.')[0], StringComparison.OrdinalIgnoreCase))
                return true;
            try
            {
                IPAddress[] own = Dns.GetHostAddresses(thisHost);
                return Dns.GetHostAddresses(host).Any(address => IPAddress.IsLoopback(address) || own.Contains(address));
            }
            catch (Exception ex) when (ex is System.Net.Sockets.SocketException || ex is ArgumentException)
            {
                return false;
            }
        }
    }

    public enum TaskStatus
    {
        Ready,
        Running,
        Disabled,
    }

    public sealed class Task
    {
        private readonly string file;
        private readonly TaskRecord record;

        internal Task(string name, string file, TaskRecord record)
        {
            Name = name;
            this.file = file;
            this.record = record;
            Triggers = record.Triggers.Select(Trigger.Create).ToList();
        }

        public string Name { get; }

        public string ApplicationName
        {
            get { return record.ApplicationName; }
            set { record.ApplicationName = value; }
        }

        public string Parameters
        {
            get { return record.Parameters; }
            set { record.Parameters = value; }
        }

        public string WorkingDirectory
        {
            get { return record.WorkingDirectory; }
            set { record.WorkingDirectory = value; }
        }

        public List<Trigger> Triggers { get; }

        public bool Enable => record.Enabled;

        public TaskStatus Status
        {
            get
            {
                if (!record.Enabled)
                    return TaskStatus.Disabled;
                return IsRunning() ? TaskStatus.Running : TaskStatus.Ready;
            }
        }

        /// <summary>The account is kept; the password is not, as tasks run as the user who starts them here.</summary>
        public void SetAccountInformation(string accountName, string password)
        {
            record.AccountName = accountName;
        }

        public void EnableTask()
        {
            record.Enabled = true;
            if (File.Exists(file))
                Save();
        }

        public void DisableTask()
        {
            record.Enabled = false;
            if (File.Exists(file))
                Save();
        }

        /// <summary>Starts the task's program now with its parameters.</summary>
        public void Run()
        {
            string program = ApplicationName ?? string.Empty;
            if (!File.Exists(program) && File.Exists(program.Replace('\\', '/')))
                program = program.Replace('\\', '/');
            if (!Path.IsPathRooted(program) && !string.IsNullOrEmpty(WorkingDirectory))
                program = Path.Combine(WorkingDirectory, program);
            // Each blank-separated word of the parameters is passed as it is (quotes and all), so that
            // the program's command line reads as the parameters were written, as on Windows.
            IEnumerable<string> words = (Parameters ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            var start = new ProcessStartInfo { UseShellExecute = false };
            if (program.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
            {
                start.FileName = "mono";
                words = new[] { program }.Concat(words);
            }
            else
            {
                start.FileName = program;
            }
            start.Arguments = string.Join(" ", words.Select(word => "'" + word.Replace("'", "'\\''") + "'"));
            if (Directory.Exists(WorkingDirectory))
                start.WorkingDirectory = WorkingDirectory;
            using (Process process = Process.Start(start))
            {
                record.ProcessId = process.Id;
                try
                {
                    record.ProcessStart = process.StartTime;
                }
                catch (InvalidOperationException)
                {
                    // It has already ended.
                    record.ProcessId = 0;
                }
            }
            if (File.Exists(file))
                Save();
        }

        /// <summary>Shows the task's settings for editing; OK keeps the changes. True when they were kept.</summary>
        public bool DisplayForEdit()
        {
            using (var form = new Form { Text = Name, Width = 520, Height = 230, FormBorderStyle = FormBorderStyle.FixedDialog })
            {
                var fields = new[] { ApplicationName, Parameters, WorkingDirectory }.Select((value, n) => new TextBox { Left = 110, Top = 12 + n * 30, Width = 380, Text = value }).ToArray();
                string[] labels = { "Run:", "Parameters:", "Start in:" };
                for (int n = 0; n < labels.Length; n++)
                    form.Controls.Add(new Label { Left = 10, Top = 15 + n * 30, Width = 95, Text = labels[n] });
                var enabled = new CheckBox { Left = 110, Top = 102, Width = 200, Text = "Enabled", Checked = Enable };
                var ok = new Button { Left = 330, Top = 140, Text = "OK", DialogResult = DialogResult.OK };
                var cancel = new Button { Left = 415, Top = 140, Text = "Cancel", DialogResult = DialogResult.Cancel };
                form.Controls.AddRange(fields);
                form.Controls.AddRange(new Control[] { enabled, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK)
                    return false;
                ApplicationName = fields[0].Text;
                Parameters = fields[1].Text;
                WorkingDirectory = fields[2].Text;
                record.Enabled = enabled.Checked;
                Save();
                return true;
            }
        }

        public void Close()
        {
        }

        internal void Save()
        {
            record.Triggers = Triggers.Select(trigger => trigger.smTaskTrigger).ToList();
            record.Write(file);
        }

        private bool IsRunning()
        {
            if (record.ProcessId == 0)
                return false;
            try
            {
                using (Process process = Process.GetProcessById(record.ProcessId))
                    return !process.HasExited && Math.Abs((process.StartTime - record.ProcessStart).TotalSeconds) < 2;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is InvalidOperationException)
            {
                return false;
            }
        }
    }

    /// <summary>What a task file holds.</summary>
    [DataContract(Name = "Task", Namespace = "")]
    internal sealed class TaskRecord
    {
        [DataMember] public string ApplicationName;
        [DataMember] public string Parameters;
        [DataMember] public string WorkingDirectory;
        [DataMember] public string AccountName;
        [DataMember] public bool Enabled = true;
        [DataMember] public List<TaskTrigger> Triggers = new List<TaskTrigger>();
        [DataMember] public int ProcessId;
        [DataMember] public DateTime ProcessStart;

        private static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(TaskRecord));

        internal static TaskRecord Read(string file)
        {
            using (FileStream stream = File.OpenRead(file))
                return (TaskRecord)Serializer.ReadObject(stream);
        }

        internal void Write(string file)
        {
            using (FileStream stream = File.Create(file))
                Serializer.WriteObject(stream, this);
        }
    }
}
