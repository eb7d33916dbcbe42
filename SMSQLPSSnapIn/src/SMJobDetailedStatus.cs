using System;
using SMFW;

namespace SMSQLPSSnapIn
{
    /// <summary>
    /// The object Get-JobStatus writes for one job of the queue or of the job repository:
    /// the job's detailed status as the queue service reports it.
    /// </summary>
    public class SMJobDetailedStatus
    {
        private SMJobDetailedStatusData m_data;

        public SMJobDetailedStatus(SMJobDetailedStatusData data)
        {
            m_data = data;
        }

        public int JobID { get { return m_data.JobID; } }
        public SMJobType JobType { get { return m_data.JobType; } }
        public SMJobStatus JobStatus { get { return m_data.JobStatus; } }
        public int Priority { get { return m_data.Priority; } }
        public string Server { get { return m_data.Server; } }
        public string ServerHost { get { return m_data.ServerHost; } }
        public int ParentJobID { get { return m_data.ParentJobID; } }
        public SMJobType ParentJobType { get { return m_data.ParentJobType; } }
        public string ParentServer { get { return m_data.ParentServer; } }
        public DateTime SubmissionTime { get { return m_data.SubmissionTime; } }
        public DateTime StartTime { get { return m_data.StartTime; } }
        public DateTime CompleteTime { get { return m_data.CompleteTime; } }
        public string ReportFilePath { get { return m_data.ReportFilePath; } }
    }
}
