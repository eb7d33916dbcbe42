using System;
using System.Collections.Generic;
using TaskScheduler;
using TaskSchedulerInterop;
using SMSQLClientCommon;

namespace SMScheduler
{
    /// <summary>
    /// One SnapManager job kept as a Windows scheduled task on one host.
    /// </summary>
    public class SMScheduleInfo
    {
        public Task m_Task;
        public string m_strJob = string.Empty;
        /// <summary>
        /// The command the task runs: its program and parameters.
        /// </summary>
        public string m_strJobDetails = string.Empty;
        public string m_strHost = string.Empty;
        /// <summary>
        /// DateTime.MinValue when no trigger comes due again, or when the run is unknown.
        /// </summary>
        public DateTime m_NextRunTime = DateTime.MinValue;
        public DateTime m_LastRunTime = DateTime.MinValue;
        public uint nLastReturnCode;
        public TaskStatus eStatus = TaskStatus.Ready;
    }

    /// <summary>
    /// Reads the SnapManager jobs kept as Windows scheduled tasks on a list of hosts (the cluster
    /// nodes, or the one server).
    /// </summary>
    public class SMSchedulerWrapper
    {
        public enum CmdletOp
        {
            GetScheduledJobs
        }

        private List<string> m_hosts;

        public SMSchedulerWrapper(List<string> hosts)
        {
            m_hosts = hosts;
        }

        /// <summary>
        /// The task scheduler of Windows 2016 and later is read through its V2 interface; this
        /// machine has none, so the task objects are read.
        /// </summary>
        public bool IsWindows2016()
        {
            OperatingSystem os = Environment.OSVersion;
            return os.Platform == PlatformID.Win32NT && os.Version.Major >= 10;
        }

        /// <summary>
        /// The tasks of every host whose command runs a SnapManager cmdlet job; a host whose
        /// scheduler cannot be opened is skipped.
        /// </summary>
        public List<SMScheduleInfo> GetScheduledJobs(CmdletOp op)
        {
            List<SMScheduleInfo> jobs = new List<SMScheduleInfo>();
            foreach (string host in m_hosts)
            {
                ScheduledTasks tasks = null;
                try
                {
                    tasks = new ScheduledTasks(@"\\" + host);
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (string name in tasks.GetTaskNames())
                {
                    Task task = tasks.OpenTask(name);
                    if (task == null || !IsCmdletJob(task))
                    {
                        continue;
                    }
                    SMScheduleInfo info = new SMScheduleInfo();
                    info.m_Task = task;
                    info.m_strJob = task.Name;
                    info.m_strHost = host.ToLower();
                    info.m_strJobDetails = task.ApplicationName + " " + task.Parameters;
                    info.m_NextRunTime = GetNextRunTime(task, DateTime.Now);
                    info.eStatus = task.Status;
                    jobs.Add(info);
                }
            }
            return jobs;
        }

        /// <summary>
        /// The V2 listing gives the same entries; its rows carry their status in eStatus.
        /// </summary>
        public List<SMScheduleInfo> GetV2_ScheduledJobs(CmdletOp op)
        {
            return GetScheduledJobs(op);
        }

        /// <summary>
        /// The named task from the first host that has it, or null.
        /// </summary>
        public Task GetTask(string strJob, CmdletOp op)
        {
            foreach (SMScheduleInfo info in GetScheduledJobs(op))
            {
                if (string.Compare(info.m_strJob, strJob, true) == 0)
                {
                    return info.m_Task;
                }
            }
            return null;
        }

        private static bool IsCmdletJob(Task task)
        {
            string cmd = task.Parameters ?? string.Empty;
            return cmd.IndexOf(SmSqlAgentJobMgr._cmd_backup) != -1 ||
                   cmd.IndexOf(SmSqlAgentJobMgr._cmd_verify) != -1 ||
                   cmd.IndexOf(SmSqlAgentJobMgr._cmd_clone) != -1 ||
                   cmd.IndexOf(SmSqlAgentJobMgr._cmd_delete_clone) != -1;
        }

        /// <summary>
        /// The earliest time after now at which a once, daily or weekly trigger of the task comes
        /// due; DateTime.MinValue when none does.
        /// </summary>
        public static DateTime GetNextRunTime(Task task, DateTime now)
        {
            DateTime next = DateTime.MinValue;
            foreach (Trigger trigger in task.Triggers)
            {
                TaskTrigger data = trigger.smTaskTrigger;
                DateTime start;
                try
                {
                    start = new DateTime(data.BeginYear, data.BeginMonth, data.BeginDay, data.StartHour, data.StartMinute, 0);
                }
                catch (ArgumentOutOfRangeException)
                {
                    continue;
                }
                DateTime due = DateTime.MinValue;
                switch (data.Type)
                {
                    case TaskTriggerType.TASK_TIME_TRIGGER_ONCE:
                        if (start > now)
                            due = start;
                        break;
                    case TaskTriggerType.TASK_TIME_TRIGGER_DAILY:
                        int days = Math.Max((int)data.Data.daily.DaysInterval, 1);
                        due = start;
                        if (due <= now)
                            due = start.AddDays(((int)((now - start).TotalDays / days) + 1) * days);
                        break;
                    case TaskTriggerType.TASK_TIME_TRIGGER_WEEKLY:
                        // DaysOfTheWeek has bit 0 for Sunday; the weeks count from the start's week.
                        int weeks = Math.Max((int)data.Data.weekly.WeeksInterval, 1);
                        DateTime weekStart = start.Date.AddDays(-(int)start.DayOfWeek);
                        DateTime first = start.Date > now.Date ? start.Date : now.Date;
                        for (DateTime day = first; due == DateTime.MinValue && day <= first.AddDays(7 * weeks + 7); day = day.AddDays(1))
                        {
                            DateTime at = day.Add(start.TimeOfDay);
                            if (at > now && ((data.Data.weekly.DaysOfTheWeek >> (int)day.DayOfWeek) & 1) != 0
                                && ((int)(day - weekStart).TotalDays / 7) % weeks == 0)
                                due = at;
                        }
                        break;
                }
                if (due != DateTime.MinValue && (next == DateTime.MinValue || due < next))
                    next = due;
            }
            return next;
        }
    }
}
