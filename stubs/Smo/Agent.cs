// Stand-in for SQL Server Management Objects (SMO), namespace Microsoft.SqlServer.Management.Smo.Agent:
// SQL Server Agent jobs, their steps and schedules, kept as one file per job under the instance
// folder's agent/ (see LocalModel.cs). The stand-in keeps jobs; it does not run them, so a job's
// last run stays "never" until something records a run in its file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.SqlServer.Management.Smo;

namespace Microsoft.SqlServer.Management.Smo.Agent
{
    public enum AgentSubSystem
    {
        TransactSql = 1,
        ActiveScripting = 2,
        CmdExec = 3,
        PowerShell = 12
    }

    public enum CompletionResult
    {
        Failed = 0,
        Succeeded = 1,
        Retry = 2,
        Cancelled = 3,
        InProgress = 4,
        Unknown = 5
    }

    public enum FrequencyTypes
    {
        Unknown = 0,
        OneTime = 1,
        Daily = 4,
        Weekly = 8,
        Monthly = 16,
        MonthlyRelative = 32,
        AutoStart = 64,
        OnIdle = 128
    }

    public enum FrequencySubDayTypes
    {
        Unknown = 0,
        Once = 1,
        Second = 2,
        Minute = 4,
        Hour = 8
    }

    [Flags]
    public enum FrequencyRelativeIntervals
    {
        First = 1,
        Second = 2,
        Third = 4,
        Fourth = 8,
        Last = 16
    }

    public class JobServer
    {
        internal readonly Server Server;

        internal JobServer(Server server)
        {
            Server = server;
        }

        internal string Dir { get { return Server.Instance.AgentDir; } }
        /// <summary>
        /// Each read lists the job files again and builds a new collection, unlike SMO, where the
        /// JobServer keeps one Jobs collection and refreshes it only on request.
        /// </summary>
        public JobCollection Jobs { get { return new JobCollection(this); } }

        internal string FileOf(string jobName)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in jobName)
                sb.Append(char.IsLetterOrDigit(c) || c == ' ' || c == '-' || c == '_' || c == '.' ? c.ToString() : "%" + ((int)c).ToString("X4"));
            return Path.Combine(Dir, sb + ".xml");
        }

        public void RemoveJobByID(Guid jobId)
        {
            Job job = Jobs.Cast<Job>().FirstOrDefault(j => j.JobID == jobId);
            if (job == null)
                throw FailedOperationException.For("Remove job", "JobServer '" + Server.Name + "'", "The specified @job_id ('" + jobId + "') does not exist.");
            job.Drop();
        }
    }

    public class JobCollection : SmoCollectionBase<Job>
    {
        private readonly JobServer m_jobServer;

        internal JobCollection(JobServer jobServer)
        {
            m_jobServer = jobServer;
        }

        internal override List<Job> Items()
        {
            if (!Directory.Exists(m_jobServer.Dir))
                return new List<Job>();
            return Directory.GetFiles(m_jobServer.Dir, "*.xml").Select(f => new Job(m_jobServer, LocalModel.Load(f)))
                .OrderBy(j => j.Name, StringComparer.OrdinalIgnoreCase).ToList();
        }

        internal override string KeyOf(Job item) { return item.Name; }
    }

    public class Job
    {
        private readonly JobServer m_parent;
        internal XDocument Doc;
        private bool m_exists;

        internal Job(JobServer parent, XDocument doc)
        {
            m_parent = parent;
            Doc = doc;
            m_exists = true;
        }

        public Job(JobServer jobServer, string name)
        {
            m_parent = jobServer;
            Doc = new XDocument(new XElement("Job", new XAttribute("Name", name), new XAttribute("JobID", Guid.NewGuid()), new XAttribute("Description", ""),
                new XAttribute("DateCreated", DateTime.Now.ToString("o"))));
        }

        internal string File { get { return m_parent.FileOf(Name); } }
        internal string Target { get { return "Job '" + Name + "'"; } }

        public string Name { get { return LocalModel.Attr(Doc.Root, "Name"); } }
        public Guid JobID { get { return new Guid(LocalModel.Attr(Doc.Root, "JobID")); } }
        public string Description { get { return LocalModel.Attr(Doc.Root, "Description", ""); } set { Doc.Root.SetAttributeValue("Description", value); } }

        public JobStepCollection JobSteps
        {
            get { return new JobStepCollection(Doc.Root.Elements("Step").Select(e => new JobStep(this, e)).ToList()); }
        }

        public bool HasStep { get { return Doc.Root.Elements("Step").Any(); } }

        public DateTime LastRunDate
        {
            get { string d = LocalModel.Attr(Doc.Root, "LastRunDate"); return d == null ? DateTime.MinValue : DateTime.Parse(d, null, System.Globalization.DateTimeStyles.RoundtripKind); }
        }

        public CompletionResult LastRunOutcome
        {
            get { return (CompletionResult)Enum.Parse(typeof(CompletionResult), LocalModel.Attr(Doc.Root, "LastRunOutcome", "Unknown"), true); }
        }

        /// <summary>The earliest next run over the job's schedules; DateTime.MinValue when none.</summary>
        public DateTime NextRunDate
        {
            // This value is worked out from the job's schedules and the clock each time it is
            // read, unlike SMO, which reads the next run date that SQL Server Agent has stored for
            // the job.
            get
            {
                DateTime now = DateTime.Now;
                DateTime best = DateTime.MinValue;
                foreach (XElement s in Doc.Root.Elements("Schedule"))
                {
                    DateTime next = new JobSchedule(this, s).NextRun(now);
                    if (next != DateTime.MinValue && (best == DateTime.MinValue || next < best))
                        best = next;
                }
                return best;
            }
        }

        internal void Save()
        {
            LocalModel.Save(Doc, File);
        }

        internal void RequireCreated()
        {
            if (!m_exists)
                throw FailedOperationException.For("Create", Target, "The job '" + Name + "' has not been created on the server yet.");
        }

        /// <summary>
        /// This writes the job's file, and no server is involved. A name whose file already exists
        /// is refused with the same message SQL Server gives for a duplicate job name.
        /// </summary>
        public void Create()
        {
            if (System.IO.File.Exists(File))
                throw FailedOperationException.For("Create", Target, "The specified @job_name ('" + Name + "') already exists.");
            Save();
            m_exists = true;
        }

        public void Drop()
        {
            if (!System.IO.File.Exists(File))
                throw FailedOperationException.For("Drop", Target, "The specified @job_name ('" + Name + "') does not exist.");
            System.IO.File.Delete(File);
            m_exists = false;
        }

        /// <summary>Only this machine's instances are targets here.</summary>
        public void ApplyToTargetServer(string serverName)
        {
            RequireCreated();
            string host = (serverName ?? "").Split('\\')[0];
            if (!LocalModel.IsLocalHost(host))
                throw FailedOperationException.For("Apply to target server", Target, "The specified @server_name ('" + serverName + "') does not exist.");
            Doc.Root.SetAttributeValue("TargetServer", serverName);
            Save();
        }
    }

    public class JobStepCollection : SmoCollectionBase<JobStep>
    {
        private readonly List<JobStep> m_items;
        internal JobStepCollection(List<JobStep> items) { m_items = items; }
        internal override List<JobStep> Items() { return m_items; }
        internal override string KeyOf(JobStep item) { return item.Name; }
    }

    public class JobStep
    {
        private readonly Job m_job;
        private readonly XElement m_e;

        internal JobStep(Job job, XElement e)
        {
            m_job = job;
            m_e = e;
        }

        public JobStep(Job job, string name)
        {
            m_job = job;
            m_e = new XElement("Step", new XAttribute("Name", name), new XAttribute("SubSystem", AgentSubSystem.TransactSql), new XAttribute("Command", ""));
        }

        public string Name { get { return LocalModel.Attr(m_e, "Name"); } }
        public string Command { get { return LocalModel.Attr(m_e, "Command", ""); } set { m_e.SetAttributeValue("Command", value); } }

        public AgentSubSystem SubSystem
        {
            get { return (AgentSubSystem)Enum.Parse(typeof(AgentSubSystem), LocalModel.Attr(m_e, "SubSystem"), true); }
            set { m_e.SetAttributeValue("SubSystem", value); }
        }

        public void Create()
        {
            m_job.RequireCreated();
            m_job.Doc = LocalModel.Load(m_job.File);
            if (m_job.Doc.Root.Elements("Step").Any(s => string.Equals(LocalModel.Attr(s, "Name"), Name, StringComparison.OrdinalIgnoreCase)))
                throw FailedOperationException.For("Create", "JobStep '" + Name + "'", "The specified @step_name ('" + Name + "') already exists.");
            m_e.SetAttributeValue("Id", m_job.Doc.Root.Elements("Step").Count() + 1);
            m_job.Doc.Root.Add(new XElement(m_e));
            m_job.Save();
        }
    }

    public class JobSchedule
    {
        private readonly Job m_job;
        private readonly XElement m_e;

        internal JobSchedule(Job job, XElement e)
        {
            m_job = job;
            m_e = e;
        }

        public JobSchedule(Job job, string name)
        {
            m_job = job;
            m_e = new XElement("Schedule", new XAttribute("Name", name),
                new XAttribute("FrequencyTypes", FrequencyTypes.Unknown), new XAttribute("FrequencySubDayTypes", FrequencySubDayTypes.Unknown),
                new XAttribute("FrequencyRelativeIntervals", FrequencyRelativeIntervals.First),
                new XAttribute("FrequencyInterval", 0), new XAttribute("FrequencySubDayInterval", 0), new XAttribute("FrequencyRecurrenceFactor", 0),
                new XAttribute("ActiveStartDate", DateTime.Today.ToString("yyyy-MM-dd")), new XAttribute("ActiveStartTimeOfDay", TimeSpan.Zero),
                new XAttribute("ActiveEndDate", new DateTime(9999, 12, 31).ToString("yyyy-MM-dd")), new XAttribute("ActiveEndTimeOfDay", new TimeSpan(23, 59, 59)));
        }

        T Enum<T>(string name) { return (T)System.Enum.Parse(typeof(T), LocalModel.Attr(m_e, name), true); }
        DateTime Date(string name) { return DateTime.Parse(LocalModel.Attr(m_e, name)); }
        TimeSpan Time(string name) { return TimeSpan.Parse(LocalModel.Attr(m_e, name)); }

        public string Name { get { return LocalModel.Attr(m_e, "Name"); } }
        public FrequencyTypes FrequencyTypes { get { return Enum<FrequencyTypes>("FrequencyTypes"); } set { m_e.SetAttributeValue("FrequencyTypes", value); } }
        public FrequencySubDayTypes FrequencySubDayTypes { get { return Enum<FrequencySubDayTypes>("FrequencySubDayTypes"); } set { m_e.SetAttributeValue("FrequencySubDayTypes", value); } }
        public FrequencyRelativeIntervals FrequencyRelativeIntervals { get { return Enum<FrequencyRelativeIntervals>("FrequencyRelativeIntervals"); } set { m_e.SetAttributeValue("FrequencyRelativeIntervals", value); } }
        public int FrequencyInterval { get { return LocalModel.IntAttr(m_e, "FrequencyInterval"); } set { m_e.SetAttributeValue("FrequencyInterval", value); } }
        public int FrequencySubDayInterval { get { return LocalModel.IntAttr(m_e, "FrequencySubDayInterval"); } set { m_e.SetAttributeValue("FrequencySubDayInterval", value); } }
        public int FrequencyRecurrenceFactor { get { return LocalModel.IntAttr(m_e, "FrequencyRecurrenceFactor"); } set { m_e.SetAttributeValue("FrequencyRecurrenceFactor", value); } }
        public DateTime ActiveStartDate { get { return Date("ActiveStartDate"); } set { m_e.SetAttributeValue("ActiveStartDate", value.Date.ToString("yyyy-MM-dd")); } }
        public TimeSpan ActiveStartTimeOfDay { get { return Time("ActiveStartTimeOfDay"); } set { m_e.SetAttributeValue("ActiveStartTimeOfDay", value); } }
        public DateTime ActiveEndDate { get { return Date("ActiveEndDate"); } set { m_e.SetAttributeValue("ActiveEndDate", value.Date.ToString("yyyy-MM-dd")); } }
        public TimeSpan ActiveEndTimeOfDay { get { return Time("ActiveEndTimeOfDay"); } set { m_e.SetAttributeValue("ActiveEndTimeOfDay", value); } }

        public void Create()
        {
            m_job.RequireCreated();
            FrequencyTypes type = FrequencyTypes;
            // The only checks here are a daily interval below 1, a weekly day mask outside 1 to
            // 127, and a minute or hour step below 1. SQL Server Agent's own schedule checks
            // reject more, such as a monthly day outside 1 to 31.
            if ((type == FrequencyTypes.Daily && FrequencyInterval < 1) ||
                (type == FrequencyTypes.Weekly && (FrequencyInterval < 1 || FrequencyInterval > 127)) ||
                ((FrequencySubDayTypes == FrequencySubDayTypes.Minute || FrequencySubDayTypes == FrequencySubDayTypes.Hour) && FrequencySubDayInterval < 1))
                throw FailedOperationException.For("Create", "JobSchedule '" + Name + "'", "The specified schedule ('" + Name + "') has an invalid frequency interval.");
            m_job.Doc = LocalModel.Load(m_job.File);
            m_e.SetAttributeValue("Id", m_job.Doc.Root.Elements("Schedule").Count() + 1);
            m_job.Doc.Root.Add(new XElement(m_e));
            m_job.Save();
        }

        /// <summary>The first run after now, for one-time, daily, weekly and monthly schedules.</summary>
        internal DateTime NextRun(DateTime now)
        {
            FrequencyTypes type = FrequencyTypes;
            DateTime startDate = ActiveStartDate.Date, endDate = ActiveEndDate.Date;
            int factor = Math.Max(FrequencyRecurrenceFactor, 1);
            // The search goes one day at a time from today or the start date, whichever is later,
            // and stops after 400 days. For example, a daily schedule with interval 2 that starts
            // on the 1st runs on the 1st, 3rd, 5th and so on. Monthly relative, auto-start and
            // on-idle schedules return DateTime.MinValue here, so Job.NextRunDate leaves them out.
            for (DateTime day = (now.Date > startDate ? now.Date : startDate); day <= endDate && day <= now.Date.AddDays(400); day = day.AddDays(1))
            {
                bool runs;
                switch (type)
                {
                    case FrequencyTypes.OneTime: runs = day == startDate; break;
                    case FrequencyTypes.Daily: runs = (day - startDate).Days % Math.Max(FrequencyInterval, 1) == 0; break;
                    case FrequencyTypes.Weekly: runs = (FrequencyInterval & (1 << (int)day.DayOfWeek)) != 0 && ((day - startDate).Days / 7) % factor == 0; break;
                    case FrequencyTypes.Monthly: runs = day.Day == FrequencyInterval && ((day.Year - startDate.Year) * 12 + day.Month - startDate.Month) % factor == 0; break;
                    default: return DateTime.MinValue;
                }
                if (!runs)
                    continue;
                TimeSpan step = FrequencySubDayTypes == FrequencySubDayTypes.Hour ? TimeSpan.FromHours(FrequencySubDayInterval)
                    : FrequencySubDayTypes == FrequencySubDayTypes.Minute ? TimeSpan.FromMinutes(FrequencySubDayInterval)
                    : FrequencySubDayTypes == FrequencySubDayTypes.Second ? TimeSpan.FromSeconds(FrequencySubDayInterval) : TimeSpan.Zero;
                for (TimeSpan t = ActiveStartTimeOfDay; t <= ActiveEndTimeOfDay; t += step)
                {
                    if (day + t > now)
                        return day + t;
                    if (step <= TimeSpan.Zero)
                        break;
                }
            }
            return DateTime.MinValue;
        }
    }
}
