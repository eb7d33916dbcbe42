using System;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// SnapInfo directory of an SQL Server instance or database. The new directory must be on one of
    /// the LUNs in the given list; OK leaves it in m_strNewSIF.
    /// </summary>
    public partial class SMSQLSIFPath : Form
    {
        public string m_strNewSIF = string.Empty;

        private string m_strInstance;
        private string m_strOldSIF;
        private SmLunList m_pVldList;

        public SMSQLSIFPath(string strInstance, string strOldSIF, string strNewSIF, SmLunList pVldList)
        {
            m_strInstance = strInstance;
            m_strOldSIF = strOldSIF;
            m_strNewSIF = strNewSIF;
            m_pVldList = pVldList;
            InitializeComponent();
            Icon = SMSQLKeyStrings.AppIcon;
        }

        private void SMSQLSIFPath_Load(object sender, EventArgs e)
        {
            txtInstance.Text = m_strInstance;
            txtOldSIF.Text = m_strOldSIF;
            txtNewSIF.Text = m_strNewSIF;
        }

        /// <summary>
        /// True when strPath lies on one of the LUNs of the list (a drive letter or a mount point).
        /// </summary>
        private bool IsOnLun(string strPath)
        {
            if (m_pVldList == null || m_pVldList.rgVLDInfo == null)
                return true;
            foreach (SmLunInfo lun in m_pVldList.rgVLDInfo)
            {
                if (lun == null || string.IsNullOrEmpty(lun.strVLD))
                    continue;
                string strVLD = lun.strVLD.TrimEnd('\\', ':');
                if (strPath.StartsWith(strVLD, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The directory must be a full path on a LUN.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            string strPath = txtNewSIF.Text.Trim();
            if (strPath == string.Empty || strPath.Length < 3 || strPath[1] != ':')
            {
                MessageBox.Show("Enter the full path of the SnapInfo directory.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (!IsOnLun(strPath))
            {
                MessageBox.Show("The SnapInfo directory must be on a LUN of " + m_strInstance + ".", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            m_strNewSIF = strPath;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
