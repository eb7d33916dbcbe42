/*
 * Lets the user choose whether a transaction log backup is followed by verification, and names the
 * verification server. The server name lives in the agent's data as m_strMountSvrName. It is shown
 * on activation and refreshed after the Verification Server button runs the agent's
 * SetVerificationSettings. The button is enabled only while the verify option is selected. Next
 * refuses verification without a server name, then writes m_BackupData.m_bBkVerify and moves to
 * the linked page or, when none is linked yet, to ctrlMirrorArchiveOptions.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Backup wizard page for a transaction log backup: whether the databases are verified
    /// afterwards and on which server. Its choice sets m_BackupData.m_bBkVerify.
    /// </summary>
    public partial class SMSQLWzBackupLogVerSettings : UserControl, ISMWizardPage
    {
        public SMSQLAgent m_Agent;
        public SMSQLBackupWiz m_Wizard;
        protected SMWizBase m_smWz;

        public SMSQLWzBackupLogVerSettings(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();
            this.Tag = new SMWzPageMetadata(this);
        }

        #region ISMWizardPage Members

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public string NavigationID
        {
            get { return SMSQLResource.W_BACKUP_VERSETTING; }
        }

        public string PageTitle
        {
            get { return string.Empty; }
        }

        public void OnActivatePage()
        {
            // The box is read-only, so its text changes only here and in the button handler.
            txtVerification.Text = m_Agent.m_Data.m_strMountSvrName;
        }

        public bool ShowHelp { get { return true; } }
        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowFinish { get { return false; } }
        public bool ShowCancel { get { return true; } }

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMSQLBackupWiz;
        }

        /// <summary>
        /// Verification needs a verification server; without one the page stays.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                // Trim makes a name of only spaces count as empty. With Do not verify selected,
                // the server name is not checked at all.
                if (rdVerifyBackup.Checked && txtVerification.Text.Trim() == string.Empty)
                {
                    MessageBox.Show("Select a server instance which will act as the database verification server.",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The flag is written only after the check passes, so a refused Next leaves the
                // earlier value in place.
                m_Wizard.m_BackupData.m_bBkVerify = rdVerifyBackup.Checked;

                SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
                md.m_panelCurrent.Visible = false;
                // Without a linked next page, the mirror and archive options page is passed to
                // AddtoWizard with this page.
                if (md.m_wzNext != null)
                    m_smWz.ShowWizardPage(md.m_wzNext);
                else
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlMirrorArchiveOptions);
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred in loading configuration data. Restart the Wizard.\nDetails : " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void ActionBack()
        {
            SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
            md.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(md.m_wzPrev);
        }

        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }

        public void ActionHelp()
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-00117C74-F072-42C9-B628-84B10C3B88AF.html");
        }

        #endregion

        private void rdVerifyBackup_CheckedChanged(object sender, EventArgs e)
        {
            // rdNoVerify has no handler of its own. Selecting it unchecks rdVerifyBackup, which
            // raises this event and disables the button, matching the designer default of a
            // disabled button.
            btnVerification.Enabled = rdVerifyBackup.Checked;
        }

        private void btnVerification_Click(object sender, EventArgs e)
        {
            try
            {
                // The text box is updated only when SetVerificationSettings returns true; on false
                // the name already shown is kept.
                if (m_Agent.SetVerificationSettings())
                {
                    txtVerification.Text = m_Agent.m_Data.m_strMountSvrName;
                }
            }
            catch (Exception ex)
            {
                // An error in the agent call is shown in a message box, and the previous server
                // name stays in the box.
                MessageBox.Show("Failed to update verification settings. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
