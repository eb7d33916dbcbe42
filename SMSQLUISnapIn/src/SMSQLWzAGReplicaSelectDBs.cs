/*
 * Shows the availability group chosen earlier in the wizard and records whether the default backup
 * settings are used. On activation it copies m_AgData.m_selReplica into the read-only box. On Next
 * it stores the check box in the wizard's bQuick flag, then shows the linked next page or, when
 * none is linked yet, passes ctrlBackupDbs to AddtoWizard. Initialize must have run first, since
 * m_Wizard is set only there.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// AG replica wizard page before the database selection: names the chosen availability group and
    /// offers to replicate with the default backup settings, which skips the backup setting pages.
    /// </summary>
    public partial class SMSQLWzAGReplicaSelectDBs : UserControl, ISMWizardPage
    {
        public SMSQLAGReplicaWiz m_Wizard;
        protected SMWizBase m_smWz;

        public SMSQLWzAGReplicaSelectDBs()
        {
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
            get { return SMSQLResource.W_AGR_DB; }
        }

        public string PageTitle
        {
            get { return string.Empty; }
        }

        public void OnActivatePage()
        {
            // The name is read on activation rather than in the constructor, because m_Wizard is
            // known only after Initialize.
            txtAG.Text = m_Wizard.m_AgData.m_selReplica;
        }

        public bool ShowHelp { get { return true; } }
        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowFinish { get { return false; } }
        public bool ShowCancel { get { return true; } }

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMSQLAGReplicaWiz;
        }

        public void ActionNext()
        {
            try
            {
                // The flag is written before navigation so that later pages can read it. An
                // unchecked box writes false, which clears an earlier choice.
                m_Wizard.bQuick = chkQuick.Checked;
                SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
                md.m_panelCurrent.Visible = false;
                // Without a linked next page, the backup database page is passed to AddtoWizard
                // with this page.
                if (md.m_wzNext != null)
                    m_smWz.ShowWizardPage(md.m_wzNext);
                else
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlBackupDbs);
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is reported here, and the wizard host does
                // not see it.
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
    }
}
