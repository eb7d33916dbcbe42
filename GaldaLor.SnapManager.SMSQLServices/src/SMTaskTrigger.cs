using System;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// A scheduled task's trigger as the service sends and stores it: the fields of the Task
    /// Scheduler trigger (TASK_TRIGGER), with the type-specific data in SmTriggerTypeData.
    /// </summary>
    [Serializable]
    public class SMTaskTrigger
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
        public TaskSchedulerInterop.TaskTriggerType Type;
        public SmTriggerTypeData Data;
        public ushort Reserved2;
        public ushort RandomMinutesInterval;
    }
}
