using System;
using System.Windows.Forms;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Progress window shown while the console loads or connects. The work runs on the caller's
    /// thread after Show or ShowDialog returns, so neither blocks: the window appears once
    /// DisplayDelay has passed and is repainted on each progress update. It closes on
    /// CompleteDialog or when the processed work reaches the total.
    /// </summary>
    public partial class SMSQLWaitDlg : Form
    {
        private bool m_bCanCancel = false;
        private TimeSpan m_tsDisplayDelay = TimeSpan.Zero;
        private DateTime m_dtStart = DateTime.MinValue;
        private bool m_bCompleted = false;

        public SMSQLWaitDlg()
        {
            InitializeComponent();
        }

        public bool CanCancel
        {
            get { return m_bCanCancel; }
            set { m_bCanCancel = value; btnCancel.Visible = value; }
        }

        public string Title
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        public int TotalWork
        {
            get { return progressBar.Maximum; }
            set { progressBar.Maximum = Math.Max(1, value); }
        }

        public TimeSpan DisplayDelay
        {
            get { return m_tsDisplayDelay; }
            set { m_tsDisplayDelay = value; }
        }

        public string StatusText
        {
            get { return labelStatus.Text; }
            set { labelStatus.Text = value; RefreshIfShown(); }
        }

        public int WorkProcessed
        {
            get { return progressBar.Value; }
            set
            {
                progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(value, progressBar.Maximum));
                RefreshIfShown();
            }
        }

        /// <summary>
        /// Starts the display; the window shows once the display delay has passed.
        /// </summary>
        public new void Show()
        {
            m_dtStart = DateTime.Now;
            m_bCompleted = false;
            RefreshIfShown();
        }

        /// <summary>
        /// Same as Show: the caller goes on with the work while the window is up.
        /// </summary>
        public new void ShowDialog()
        {
            Show();
        }

        public void UpdateProgress(int nWorkProcessed, int nTotalWork, string strStatusText)
        {
            TotalWork = nTotalWork;
            labelStatus.Text = strStatusText;
            WorkProcessed = nWorkProcessed;
            if (nWorkProcessed >= nTotalWork)
            {
                CompleteDialog();
            }
        }

        public void CompleteDialog()
        {
            m_bCompleted = true;
            if (!this.IsDisposed)
            {
                this.Close();
            }
        }

        private void RefreshIfShown()
        {
            if (m_bCompleted || m_dtStart == DateTime.MinValue || this.IsDisposed)
                return;
            if (!this.Visible)
            {
                if (DateTime.Now - m_dtStart < m_tsDisplayDelay)
                    return;
                base.Show();
            }
            this.Refresh();
            Application.DoEvents();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            CompleteDialog();
        }
    }
}
