/*
 * Edits the verification server settings held in the agent's data. LoadData copies them into the
 * controls, and OK checks the entered server through the agent's service before anything is
 * written back. The writes happen in order: first the server name goes to the agent's mount point
 * settings, with the stored mount directory and drive letter flag passed back unchanged. Only if
 * that succeeds are the authentication fields and the server version returned by validation copied
 * into the agent's data. Any failure keeps the dialog open.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Verification server settings of the connected server: which SQL Server instance runs
    /// DBCC CHECKDB and how to log in to it. OK validates the server through the service and
    /// stores it in the server's mount point settings and in the agent's data.
    /// </summary>
    public partial class SMSQLVerSettingsDlg : Form
    {
        /// <summary>
        /// Must be assigned before LoadData, OK or the mount point button is used, since each of
        /// them goes through it.
        /// </summary>
        public SMSQLAgent m_Agent;

        public SMSQLVerSettingsDlg()
        {
            InitializeComponent();
            Icon = SMSQLKeyStrings.AppIcon;
        }

        /// <summary>
        /// Shows the agent's current verification settings; m_Agent must be set first.
        /// </summary>
        public void LoadData()
        {
            txtServer.Text = m_Agent.m_Data.m_strMountSvrName;
            rdNTAuth.Checked = m_Agent.m_Data.m_bMountNTAuth;
            // Both buttons are set explicitly so the pair matches the stored flag whichever button
            // the designer checked by default.
            rdSqlAuth.Checked = !m_Agent.m_Data.m_bMountNTAuth;
            txtLogin.Text = m_Agent.m_Data.m_strMountLogin;
            txtPassword.Text = m_Agent.m_Data.m_strMountPasswd;
        }

        private void rdNTAuth_CheckedChanged(object sender, EventArgs e)
        {
            // The login and password apply only to SQL Server authentication, so they are disabled
            // while NT authentication is checked.
            txtLogin.Enabled = !rdNTAuth.Checked;
            txtPassword.Enabled = !rdNTAuth.Checked;
        }

        private void btnMountPoint_Click(object sender, EventArgs e)
        {
            try
            {
                // The mount point dialog works on the same agent; OK later reads the agent's mount
                // directory and drive letter flag and passes them back as they are.
                SMSQLMntPtSettingsDlg dlg = new SMSQLMntPtSettingsDlg(m_Agent);
                dlg.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to update the mount point settings. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string strServer = txtServer.Text.Trim();
            if (strServer == string.Empty)
            {
                MessageBox.Show("Enter the name of the verification server.", SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // A login is required only for SQL Server authentication; an empty password is
            // accepted.
            if (rdSqlAuth.Checked && txtLogin.Text.Trim() == string.Empty)
            {
                MessageBox.Show("Enter the login for SQL Server authentication.", SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            int lServerVersion = 0;
            try
            {
                // Validation runs before anything is stored; the service fills lServerVersion,
                // which is saved as m_lVerifySqlVersion only if every later step succeeds.
                m_Agent.ServiceProvider.admin.ValidateMountSqlServer(strServer, txtLogin.Text.Trim(), txtPassword.Text,
                    rdNTAuth.Checked, true, out lServerVersion, false);
            }
            catch (FaultException<SmException> ex)
            {
                // Service faults carry an error code, which is reported by code; any other
                // exception is shown from the exception itself. In both cases the cursor is reset
                // and the dialog stays open.
                Cursor.Current = Cursors.Default;
                SMSQLHResult.ReportCode(ex.Detail.ErrorCode, "Validation of the verification server has failed.\nMake sure that the verification server is a valid server");
                return;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                SMSQLHResult.PromptException(ex, "Validation of the verification server has failed.\nMake sure that the verification server is a valid server");
                return;
            }

            // Only the server name changes here. A false result keeps the dialog open and leaves
            // the login fields in the agent's data untouched.
            if (!m_Agent.SetMountPointRegSettings(strServer, m_Agent.m_Data.m_strMountDir, m_Agent.m_Data.m_bUseDrvLetterIfAvail))
            {
                Cursor.Current = Cursors.Default;
                return;
            }
            Cursor.Current = Cursors.Default;

            m_Agent.m_Data.m_bMountNTAuth = rdNTAuth.Checked;
            // With NT authentication the stored login and password are cleared rather than kept
            // from an earlier SQL login.
            m_Agent.m_Data.m_strMountLogin = rdNTAuth.Checked ? string.Empty : txtLogin.Text.Trim();
            m_Agent.m_Data.m_strMountPasswd = rdNTAuth.Checked ? string.Empty : txtPassword.Text;
            m_Agent.m_Data.m_lVerifySqlVersion = lServerVersion;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
