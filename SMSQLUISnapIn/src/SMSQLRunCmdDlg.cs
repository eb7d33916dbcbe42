/*
 * Edits the commands run before and after one operation, backed by the agent's config service. On
 * Load, the server's stored host, path, arguments and error handling fill m_RunCmdPre and
 * m_RunCmdPost, and those fill the controls. On OK, each side is read back from its controls and,
 * if set to run, checked on its host. Only when both pass are they saved, pre first, and the
 * dialog closes with OK. A read-only dialog skips reading and saving.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Commands run before and after an operation. The dialog shows the server's stored commands
    /// for the operation, with the run flags the caller put in m_RunCmdPre and m_RunCmdPost. OK
    /// checks each command that is to run on its host, stores the commands on the server and
    /// leaves them in m_RunCmdPre and m_RunCmdPost.
    /// </summary>
    public partial class SMSQLRunCmdDlg : Form
    {
        public SMSQLAgent m_Agent;
        /// <summary>
        /// The caller may set m_bRun and a default m_strHost before showing the dialog; LoadCommand
        /// never replaces m_bRun and keeps the host when the server returns none.
        /// </summary>
        public SMSQLRunCmd m_RunCmdPre = new SMSQLRunCmd(true);
        public SMSQLRunCmd m_RunCmdPost = new SMSQLRunCmd(false);
        public bool m_bStandbyRestore = false;

        private bool m_bReadOnly;
        /// <summary>
        /// Passed to every GetRunCmd and SetRunCmd call, so both commands belong to this operation.
        /// </summary>
        private EnumOp m_eOp;

        /// <summary>
        /// bReadOnly shows the commands without letting them be changed.
        /// </summary>
        public SMSQLRunCmdDlg(SMSQLAgent sqlAgent, bool bReadOnly, EnumOp eOp)
        {
            m_Agent = sqlAgent;
            m_bReadOnly = bReadOnly;
            m_eOp = eOp;
            InitializeComponent();
            Icon = SMSQLKeyStrings.AppIcon;
        }

        private void LoadCommand(bool bPreCmd, SMSQLRunCmd runCmd)
        {
            string strHost, strPath, strArgs;
            bool bExec;
            EnumHandleCmdError eHandleErrors;
            try
            {
                m_Agent.ServiceProvider.config.GetRunCmd(bPreCmd, m_eOp, out strHost, out strPath, out strArgs, out bExec, out eHandleErrors);
                // An empty stored host keeps the host already in runCmd instead of blanking it.
                if (!string.IsNullOrEmpty(strHost))
                    runCmd.m_strHost = strHost;
                runCmd.m_strPath = strPath;
                runCmd.m_strArgs = strArgs;
                // No control edits the error handling; it goes from here to SetRunCmd unchanged.
                runCmd.m_eHandleErrors = eHandleErrors;
            }
            catch (FaultException<SmException>)
            {
                // Nothing stored yet for this operation: the fields start empty.
            }
        }

        private void SMSQLRunCmdDlg_Load(object sender, EventArgs e)
        {
            LoadCommand(true, m_RunCmdPre);
            LoadCommand(false, m_RunCmdPost);

            chkPre.Checked = m_RunCmdPre.m_bRun;
            txtPreHost.Text = m_RunCmdPre.m_strHost;
            txtPrePath.Text = m_RunCmdPre.m_strPath;
            txtPreArgs.Text = m_RunCmdPre.m_strArgs;
            chkPost.Checked = m_RunCmdPost.m_bRun;
            txtPostHost.Text = m_RunCmdPost.m_strHost;
            txtPostPath.Text = m_RunCmdPost.m_strPath;
            txtPostArgs.Text = m_RunCmdPost.m_strArgs;

            grpPre.Enabled = !m_bReadOnly;
            grpPost.Enabled = !m_bReadOnly;
        }

        /// <summary>
        /// A command to be run needs a host and a path, and its host must accept it.
        /// </summary>
        private bool ReadCommand(bool bPreCmd, CheckBox chk, TextBox txtHost, TextBox txtPath, TextBox txtArgs, SMSQLRunCmd runCmd)
        {
            // Fields are overwritten before any check, so a rejected OK still leaves the typed
            // values in runCmd.
            runCmd.m_bRun = chk.Checked;
            runCmd.m_strHost = txtHost.Text.Trim();
            runCmd.m_strPath = txtPath.Text.Trim();
            runCmd.m_strArgs = txtArgs.Text.Trim();
            // An unchecked command is kept as typed, even empty, without asking its host.
            if (!runCmd.m_bRun)
                return true;

            if (runCmd.m_strHost == string.Empty || runCmd.m_strPath == string.Empty)
            {
                MessageBox.Show(string.Format("Enter the host and the path of the command to run {0} the operation.", bPreCmd ? "before" : "after"),
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            try
            {
                m_Agent.ServiceProvider.config.VerifyRunCmd(runCmd.m_strHost, runCmd.m_strPath, runCmd.m_strArgs);
            }
            catch (FaultException<SmException> ex)
            {
                SMSQLHResult.ReportCode(ex.Detail.ErrorCode, string.Format("The command {0} cannot be run on {1}.", runCmd.m_strPath, runCmd.m_strHost));
                return false;
            }
            return true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!m_bReadOnly)
            {
                // The pre side is checked first; if it fails, the post controls are not read and
                // the dialog stays open.
                if (!ReadCommand(true, chkPre, txtPreHost, txtPrePath, txtPreArgs, m_RunCmdPre))
                    return;
                if (!ReadCommand(false, chkPost, txtPostHost, txtPostPath, txtPostArgs, m_RunCmdPost))
                    return;

                try
                {
                    // Pre is saved before post, so if saving post fails, the pre command stays
                    // stored on the server.
                    if (m_RunCmdPre.IsValidForSave())
                        m_Agent.ServiceProvider.config.SetRunCmd(true, m_eOp, m_RunCmdPre.m_strHost, m_RunCmdPre.m_strPath, m_RunCmdPre.m_strArgs, m_RunCmdPre.m_bRun, m_RunCmdPre.m_eHandleErrors);
                    if (m_RunCmdPost.IsValidForSave())
                        m_Agent.ServiceProvider.config.SetRunCmd(false, m_eOp, m_RunCmdPost.m_strHost, m_RunCmdPost.m_strPath, m_RunCmdPost.m_strArgs, m_RunCmdPost.m_bRun, m_RunCmdPost.m_eHandleErrors);
                }
                catch (FaultException<SmException> ex)
                {
                    SMSQLHResult.ReportCode(ex.Detail.ErrorCode, "Failed to save the run command settings.");
                    return;
                }
            }
            // Also reached in read-only mode, so the caller gets OK with nothing saved.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
