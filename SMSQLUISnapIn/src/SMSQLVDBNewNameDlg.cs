using System;
using System.Windows.Forms;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// New name of one database of a multi-database backup set, restored or cloned under another
    /// name. The caller fills the three names; OK leaves the new name in m_strNewDbName.
    /// </summary>
    public partial class SMSQLVDBNewNameDlg : Form
    {
        public string m_strDbName = string.Empty;
        public string m_strNewDbName = string.Empty;
        public string m_strNewServer = string.Empty;

        public SMSQLVDBNewNameDlg()
        {
            InitializeComponent();
            Icon = SMSQLKeyStrings.AppIcon;
        }

        private void SMSQLVDBNewNameDlg_Load(object sender, EventArgs e)
        {
            txtDbName.Text = m_strDbName;
            txtServer.Text = m_strNewServer;
            txtNewDbName.Text = m_strNewDbName;
        }

        /// <summary>
        /// The new name must not be empty.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtNewDbName.Text.Trim() == string.Empty)
            {
                MessageBox.Show("Enter the new database name.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            m_strNewDbName = txtNewDbName.Text.Trim();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
