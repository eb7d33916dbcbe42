// Stand-in for the Microsoft Management Console's snap-in library and host (Microsoft.ManagementConsole),
// written from this project's callers: the progress of a console call, shown in the console's status bar.
using System;

namespace Microsoft.ManagementConsole
{
    public class AsyncStatus
    {
        // The console's status bar; set by the console program.
        internal static System.Action<string> StatusText;

        private bool m_bManual;
        private bool m_bComplete;

        internal AsyncStatus()
        {
        }

        public string Title { get; set; }

        /// <summary>
        /// Without this the console completes the status itself when the call returns.
        /// </summary>
        public void EnableManualCompletion()
        {
            m_bManual = true;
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

        // Called by the console when the snap-in's call has returned.
        internal void CallReturned()
        {
            if (!m_bManual && !m_bComplete)
            {
                Complete("Ready", true);
            }
        }

        private void Show(string text)
        {
            if (StatusText != null)
            {
                StatusText((Title ?? string.Empty) + text);
            }
        }
    }
}
