using System;
using System.Windows.Forms;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Advanced naming of the most recent backup Snapshot copy. The caller reads chkEnhNaming after
    /// OK.
    /// </summary>
    public partial class SMSQLAdvSnapshotNamingDlg : Form
    {
        public bool m_bUseRecentAdvanced = false;

        public SMSQLAdvSnapshotNamingDlg()
        {
            InitializeComponent();
            Icon = SMSQLKeyStrings.AppIcon;
        }

        private void SMSQLAdvSnapshotNamingDlg_Load(object sender, EventArgs e)
        {
            chkEnhNaming.Checked = m_bUseRecentAdvanced;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            m_bUseRecentAdvanced = chkEnhNaming.Checked;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
