// Stand-in for Windows Task Scheduler's wrapper library, written from this project's callers: the
// raw trigger data (the fields of Task Scheduler's TASK_TRIGGER), which the callers copy field by
// field into and out of their own serialisable copy.
using System;

namespace TaskSchedulerInterop
{
    public enum TaskTriggerType
    {
        TASK_TIME_TRIGGER_ONCE,
        TASK_TIME_TRIGGER_DAILY,
        TASK_TIME_TRIGGER_WEEKLY,
        TASK_TIME_TRIGGER_MONTHLYDATE,
        TASK_TIME_TRIGGER_MONTHLYDOW,
        TASK_EVENT_TRIGGER_ON_IDLE,
        TASK_EVENT_TRIGGER_AT_SYSTEMSTART,
        TASK_EVENT_TRIGGER_AT_LOGON,
    }

    [Serializable]
    public struct Daily
    {
        public ushort DaysInterval;
    }

    [Serializable]
    public struct Weekly
    {
        public ushort WeeksInterval;
        public ushort DaysOfTheWeek;
    }

    [Serializable]
    public struct MonthlyDate
    {
        public uint Days;
        public ushort Months;
    }

    [Serializable]
    public struct MonthlyDOW
    {
        public ushort WhichWeek;
        public ushort DaysOfTheWeek;
        public ushort Months;
    }

    /// <summary>The data of the trigger's type: only the member for its Type is read.</summary>
    [Serializable]
    public struct TriggerTypeData
    {
        public Daily daily;
        public Weekly weekly;
        public MonthlyDate monthlyDate;
        public MonthlyDOW monthlyDOW;
    }

    [Serializable]
    public struct TaskTrigger
    {
        public ushort TriggerSize;
        public ushort Reserved1;
        public ushort BeginYear;
        public ushort BeginMonth;
        public ushort BeginDay;
        public ushort EndYear;
        public ushort EndMonth;
        public ushort EndDay;
        public ushort StartHour;
        public ushort StartMinute;
        public uint MinutesDuration;
        public uint MinutesInterval;
        public uint Flags;
        public TaskTriggerType Type;
        public TriggerTypeData Data;
        public ushort Reserved2;
        public ushort RandomMinutesInterval;
    }
}
