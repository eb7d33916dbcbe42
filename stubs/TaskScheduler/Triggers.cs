// Stand-in for Windows Task Scheduler's wrapper library, written from this project's callers: the
// trigger kinds a task can carry. A trigger holds its raw data in smTaskTrigger; the callers fill
// that field and then call SetTaskTrigger.
using System;
using TaskSchedulerInterop;

namespace TaskScheduler
{
    /// <summary>
    /// Trigger classes that each carry one TASK_TRIGGER type and start on today's date. Create
    /// turns stored raw data back into the class that matches its Type, and any value not listed
    /// gives an OnLogonTrigger. SetTaskTrigger writes the class's own type back over whatever Type
    /// the caller put in smTaskTrigger.
    /// </summary>
    public abstract class Trigger
    {
        public TaskTrigger smTaskTrigger;
        private readonly TaskTriggerType kind;

        protected Trigger(TaskTriggerType type)
        {
            DateTime today = DateTime.Today;
            kind = type;
            smTaskTrigger.Type = type;
            smTaskTrigger.BeginYear = (ushort)today.Year;
            smTaskTrigger.BeginMonth = (ushort)today.Month;
            smTaskTrigger.BeginDay = (ushort)today.Day;
        }

        /// <summary>Takes the raw data set in smTaskTrigger as this trigger's; its kind stays that of its class.</summary>
        public void SetTaskTrigger()
        {
            smTaskTrigger.Type = kind;
        }

        internal static Trigger Create(TaskTrigger data)
        {
            Trigger trigger;
            switch (data.Type)
            {
                case TaskTriggerType.TASK_TIME_TRIGGER_ONCE: trigger = new RunOnceTrigger(); break;
                case TaskTriggerType.TASK_TIME_TRIGGER_DAILY: trigger = new DailyTrigger(); break;
                case TaskTriggerType.TASK_TIME_TRIGGER_WEEKLY: trigger = new WeeklyTrigger(); break;
                case TaskTriggerType.TASK_TIME_TRIGGER_MONTHLYDATE: trigger = new MonthlyTrigger(); break;
                case TaskTriggerType.TASK_TIME_TRIGGER_MONTHLYDOW: trigger = new MonthlyDOWTrigger(); break;
                case TaskTriggerType.TASK_EVENT_TRIGGER_ON_IDLE: trigger = new OnIdleTrigger(); break;
                case TaskTriggerType.TASK_EVENT_TRIGGER_AT_SYSTEMSTART: trigger = new OnSystemStartTrigger(); break;
                default: trigger = new OnLogonTrigger(); break;
            }
            trigger.smTaskTrigger = data;
            return trigger;
        }
    }

    public sealed class RunOnceTrigger : Trigger
    {
        public RunOnceTrigger() : base(TaskTriggerType.TASK_TIME_TRIGGER_ONCE) { }
    }

    public sealed class DailyTrigger : Trigger
    {
        public DailyTrigger() : base(TaskTriggerType.TASK_TIME_TRIGGER_DAILY)
        {
            smTaskTrigger.Data.daily.DaysInterval = 1;
        }
    }

    public sealed class WeeklyTrigger : Trigger
    {
        public WeeklyTrigger() : base(TaskTriggerType.TASK_TIME_TRIGGER_WEEKLY)
        {
            smTaskTrigger.Data.weekly.WeeksInterval = 1;
        }
    }

    public sealed class MonthlyTrigger : Trigger
    {
        public MonthlyTrigger() : base(TaskTriggerType.TASK_TIME_TRIGGER_MONTHLYDATE) { }
    }

    public sealed class MonthlyDOWTrigger : Trigger
    {
        public MonthlyDOWTrigger() : base(TaskTriggerType.TASK_TIME_TRIGGER_MONTHLYDOW) { }
    }

    public sealed class OnIdleTrigger : Trigger
    {
        public OnIdleTrigger() : base(TaskTriggerType.TASK_EVENT_TRIGGER_ON_IDLE) { }
    }

    public sealed class OnSystemStartTrigger : Trigger
    {
        public OnSystemStartTrigger() : base(TaskTriggerType.TASK_EVENT_TRIGGER_AT_SYSTEMSTART) { }
    }

    public sealed class OnLogonTrigger : Trigger
    {
        public OnLogonTrigger() : base(TaskTriggerType.TASK_EVENT_TRIGGER_AT_LOGON) { }
    }
}
