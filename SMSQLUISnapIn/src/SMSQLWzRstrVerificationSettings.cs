/*
 * Wizard page, shared by the restore, clone and availability-group replica wizards, that records
 * whether the restored database is checked with DBCC CHECKDB and which verification server and
 * credentials are used. The host is chosen by m_bClone and m_bReplica. These flags must be set
 * before Initialize, because Initialize casts the wizard once into the matching field and
 * RestoreData and ActionNext read only that field. The server itself is picked in a dialog run by
 * the agent, which keeps it in m_Agent.m_Data. On Next this page copies that server and its login
 * settings into the host's restore data, then moves to a follow-on page that depends on the host.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Wizard page that chooses whether the restored (cloned, replicated) database is verified
    /// with DBCC CHECKDB and on which verification server. The restore, clone and AG replica
    /// wizards share it; m_bClone and m_bReplica say which one hosts it and must be set before
    /// Initialize.
    /// </summary>
    public partial class SMSQLWzRstrVerificationSettings : UserControl, ISMWizardPage
    {
        public SMSQLAgent m_Agent;
        public SMSQLRstrWiz m_Wizard;
        public SMSQLCloneWiz m_CWizard;
        public SMSQLAGReplicaWiz m_RWizard;
        /// <summary>
        /// m_bReplica is tested before m_bClone everywhere, so with both set the page behaves as
        /// the replica page.
        /// </summary>
        public bool m_bClone = false;
        public bool m_bReplica = false;
        protected SMWizBase m_smWz;

        public SMSQLWzRstrVerificationSettings(SMSQLAgent sqlAgent)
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
            get
            {
                // Replica takes precedence over clone, and clone over restore. For example,
                // m_bClone true and m_bReplica false gives W_CLONE_SETTING.
                if (m_bReplica)
                    return SMSQLResource.W_BACKUP_VERSETTING;
                if (m_bClone)
                    return SMSQLResource.W_CLONE_SETTING;
                return SMSQLResource.W_RSTR_VERIFICATION;
            }
        }

        public string PageTitle
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Shows the verification server currently set for the agent.
        /// </summary>
        public void OnActivatePage()
        {
            // Read from the agent each time the page is shown, so the box shows the value the
            // agent currently holds rather than one cached on this page.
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
            // Only the field for the selected host is set and the other two stay null. Changing
            // m_bClone or m_bReplica after this call makes RestoreData and ActionNext read a null
            // field.
            if (m_bReplica)
                m_RWizard = m_smWz as SMSQLAGReplicaWiz;
            else if (m_bClone)
                m_CWizard = m_smWz as SMSQLCloneWiz;
            else
                m_Wizard = m_smWz as SMSQLRstrWiz;
        }

        /// <summary>
        /// Returns the restore data of the host selected by the same flags that Initialize used.
        /// </summary>
        private SMSQLRestoreData RestoreData
        {
            get
            {
                if (m_bReplica)
                    return m_RWizard.m_RstData;
                if (m_bClone)
                    return m_CWizard.m_RstData;
                return m_Wizard.m_RstData;
            }
        }

        /// <summary>
        /// Verification needs a verification server; without one the page stays.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                // A server is required only when verifying. With Do not verify selected, an empty
                // box passes, and Trim makes a box of only spaces count as empty.
                if (rdVerify.Checked && txtVerification.Text.Trim() == string.Empty)
                {
                    MessageBox.Show("Select a server instance which will act as the database verification server.",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                SMSQLRestoreData rstData = RestoreData;
                rstData.m_bPerformVerify = rdVerify.Checked;
                // The server and credentials are copied from the agent even when verification is
                // off, so the restore data always carries the agent's current settings.
                rstData.m_strMountSvrName = m_Agent.m_Data.m_strMountSvrName;
                rstData.m_strMountLogin = m_Agent.m_Data.m_strMountLogin;
                rstData.m_strMountPasswd = m_Agent.m_Data.m_strMountPasswd;
                rstData.m_bMountNTAuth = m_Agent.m_Data.m_bMountNTAuth;

                SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
                md.m_panelCurrent.Visible = false;
                // A next page linked earlier is reused. Otherwise the host decides: replicas go to
                // the add-replicas page, clones to their restore settings, a restore opened for
                // reseed straight to the run-command page, and any other restore to the restore
                // settings page.
                if (md.m_wzNext != null)
                {
                    m_smWz.ShowWizardPage(md.m_wzNext);
                }
                else if (m_bReplica)
                {
                    m_smWz.AddtoWizard(this, m_RWizard.ctrlAddReplicas);
                }
                else if (m_bClone)
                {
                    m_smWz.AddtoWizard(this, m_CWizard.ctrlRestoreSettings);
                }
                else if (m_Wizard.OpenedForReseed)
                {
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlRstrRunCmd);
                }
                else
                {
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlRestoreSettings);
                }
            }
            catch (Exception ex)
            {
                // Any exception above, such as a null host field, ends here and the page stays
                // shown.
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

        private void rdVerify_CheckedChanged(object sender, EventArgs e)
        {
            // The server button works only while Run DBCC CHECKDB is selected. The text box is
            // read-only, so the dialog is the only way to set a server on this page.
            btnVerification.Enabled = rdVerify.Checked;
        }

        private void btnVerification_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog stores the chosen server on the agent.
                if (m_Agent.SetVerificationSettings())
                {
                    // The box is updated only when the dialog call returns true; otherwise it
                    // keeps the previously shown server.
                    txtVerification.Text = m_Agent.m_Data.m_strMountSvrName;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to update verification settings. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
