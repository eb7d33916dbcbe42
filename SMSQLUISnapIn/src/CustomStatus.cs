using System;
using Microsoft.ManagementConsole;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// The progress of a view's own background load, which runs after the console's call has
    /// returned: it is kept here for the node it loads and written to the snap-in's log.
    /// </summary>
    public class CustomStatus
    {
        private ScopeNode m_Node = null;
        private string m_strText = string.Empty;
        private bool m_bComplete = true;

        public string Title = string.Empty;

        public ScopeNode Node
        {
            get { return m_Node; }
        }

        public string Text
        {
            get { return m_strText; }
        }

        public bool IsComplete
        {
            get { return m_bComplete; }
        }

        public void Start(ScopeNode node)
        {
            m_Node = node;
            m_bComplete = false;
            m_strText = string.Empty;
        }

        public void ReportProgress(int workProcessed, int totalWork, string statusText)
        {
            Show(string.Format("{0} ({1}/{2})", statusText, workProcessed, totalWork));
        }

        public void Complete(string statusText, bool succeeded)
        {
            m_bComplete = true;
            Show(succeeded ? statusText : statusText + " (failed)");
        }

        private void Show(string text)
        {
            m_strText = Title + text;
            Logger.Write(m_strText);
        }
    }
}
