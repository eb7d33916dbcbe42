using System;
using System.Windows.Forms;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Number of worker threads SnapManager allows an SQL Server instance. The caller fills the
    /// instance and the current and new counts; OK leaves the new count in m_nNewThreads.
    /// </summary>
    public partial class SMSQLSQLThreadEditDlg : Form
    {
        public string m_strInstance = string.Empty;
        public int m_nCurrThread = 0;
        public int m_nNewThreads = 1;

        public SMSQLSQLThreadEditDlg()
        {
            InitializeComponent();
            Icon = SMSQLKeyStrings.AppIcon;
        }

        private void SMSQLSQLThreadEditDlg_Load(object sender, EventArgs e)
        {
            txtInstance.Text = m_strInstance;
            txtCurrThreads.Text = m_nCurrThread.ToString();
            numNewThreads.Value = Math.Max(numNewThreads.Minimum, Math.Min(numNewThreads.Maximum, m_nNewThreads));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            m_nNewThreads = (int)numNewThreads.Value;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
