/*
 * Backup wizard page that turns the SnapMirror update, destination-verification and archive
 * checkboxes into flags in the backup wizard's backup data. Each time the page is shown,
 * OnActivatePage asks for the allowed options through the _GetSmMirrorVaultOptionsInfo event and
 * enables only those. The update checkbox's handler keeps verification usable only while an update
 * is checked. ActionNext copies the three check states into m_Wizard.m_BackupData, so Initialize
 * must have run first with an SMSQLBackupWiz host.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Asks the hosting wizard which SnapMirror and archive options the current operation
    /// qualifies for.
    /// </summary>
    public delegate void GetSmMirrorVaultOptionsInfo(out SmMirrorVaultOpInfo smMirrorVaultOpInfo);

    /// <summary>
    /// Backup wizard page for SnapMirror update, verification on the mirror destination and
    /// archiving. On activation it asks the wizard, through _GetSmMirrorVaultOptionsInfo, which
    /// options the selected databases allow and offers only those.
    /// </summary>
    public partial class SMSQLWzMirrorVaultOptions : UserControl, ISMWizardPage
    {
        public SMSQLAgent m_Agent;
        public SMSQLBackupWiz m_Wizard;
        protected SMWizBase m_smWz;

        /// <summary>
        /// Raised on every activation. If nobody subscribes, or the subscriber returns null, a
        /// default SmMirrorVaultOpInfo is used instead.
        /// </summary>
        public event GetSmMirrorVaultOptionsInfo _GetSmMirrorVaultOptionsInfo;

        /// <summary>
        /// Keeps the allowance from the last activation, so the CheckedChanged handler can work out
        /// the verify checkbox's Enabled state without raising the event again.
        /// </summary>
        private bool m_bVerifyOnDestinationAllowed = false;

        public SMSQLWzMirrorVaultOptions(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();
            // The metadata in Tag holds the panel and the previous and next page links that
            // ActionNext and ActionBack read.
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

        /// <summary>
        /// An option the operation does not qualify for is cleared and disabled.
        /// </summary>
        public void OnActivatePage()
        {
            SmMirrorVaultOpInfo info = null;
            if (_GetSmMirrorVaultOptionsInfo != null)
            {
                _GetSmMirrorVaultOptionsInfo(out info);
            }
            if (info == null)
            {
                // A default object lets the flag reads below skip null checks. Which options it
                // allows depends on SmMirrorVaultOpInfo's own defaults.
                info = new SmMirrorVaultOpInfo();
            }

            chkUpdateSnapMirror.Enabled = info.smMirrorParams.bUpdateMirror;
            if (!chkUpdateSnapMirror.Enabled)
                chkUpdateSnapMirror.Checked = false;
            m_bVerifyOnDestinationAllowed = info.smMirrorParams.bVerifyOnDestination;
            // Verify is enabled only when it is both allowed and update is checked. For example,
            // allowed with update unchecked gives Enabled false.
            chkVerifyOnDestination.Enabled = m_bVerifyOnDestinationAllowed && chkUpdateSnapMirror.Checked;
            if (!info.smMirrorParams.bVerifyOnDestination)
                chkVerifyOnDestination.Checked = false;
            chkArchive.Enabled = info.smArchiveParams.bArchive;
            if (!chkArchive.Enabled)
                chkArchive.Checked = false;
        }

        public bool ShowHelp { get { return true; } }
        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowFinish { get { return false; } }
        public bool ShowCancel { get { return true; } }

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            // With any other host type the cast yields null, and ActionNext then ends in its catch
            // block showing the error message.
            m_Wizard = m_smWz as SMSQLBackupWiz;
        }

        public void ActionNext()
        {
            try
            {
                // A box disabled on activation was also cleared there, so it is stored as false.
                m_Wizard.m_BackupData.m_bUpdateMirror = chkUpdateSnapMirror.Checked;
                m_Wizard.m_BackupData.m_bVerifyMirrored = chkVerifyOnDestination.Checked;
                m_Wizard.m_BackupData.archiveInput.bArchive = chkArchive.Checked;

                SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
                md.m_panelCurrent.Visible = false;
                // A next page linked on an earlier Next is shown again. Otherwise the advanced
                // backup settings page is added after this one.
                if (md.m_wzNext != null)
                    m_smWz.ShowWizardPage(md.m_wzNext);
                else
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlAdvBackupSettings);
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred in loading configuration data. Restart the Wizard.\nDetails : " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void ActionBack()
        {
            // Hides this page and shows the page recorded as previous when this one was added to
            // the wizard.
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

        private void chkUpdateSnapMirror_CheckedChanged(object sender, EventArgs e)
        {
            if (!chkUpdateSnapMirror.Checked)
                chkVerifyOnDestination.Checked = false;
            // Same rule as in OnActivatePage, using the allowance saved there.
            chkVerifyOnDestination.Enabled = m_bVerifyOnDestinationAllowed && chkUpdateSnapMirror.Checked;
        }
    }
}
