/*
 * Records the kind of replication and the database filter for the availability group replica
 * wizard. On Next it writes the radio choice as a ReplicaType and the filter check box into
 * m_AgData, where later pages read them. It then moves to the next page already linked in the page
 * metadata or, when none is linked yet, passes ctrlAGSelect to AddtoWizard. Nothing is loaded when
 * the page is activated.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// AG replica wizard page: the kind of replication, a new availability group replica or databases
    /// added to an existing group, and whether the database list is narrowed to the chosen group.
    /// </summary>
    public partial class SMSQLWzAGReplicaTypes : UserControl, ISMWizardPage
    {
        public SMSQLAGReplicaWiz m_Wizard;
        protected SMWizBase m_smWz;

        public SMSQLWzAGReplicaTypes()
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
            get { return SMSQLResource.W_AGR_TYP; }
        }

        public string PageTitle
        {
            get { return string.Empty; }
        }

        public void OnActivatePage()
        {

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
                // Only rdAddDbToAG is tested. Every other state, including the designer default
                // with rdAGReplica checked, maps to ReplicaType.AGReplica.
                m_Wizard.m_AgData.m_ReplicaType = rdAddDbToAG.Checked ? ReplicaType.AddDbToAG : ReplicaType.AGReplica;
                // The filter flag is stored whichever replication type is chosen.
                m_Wizard.m_AgData.bAgFilter = chkAgFilter.Checked;
                SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
                md.m_panelCurrent.Visible = false;
                // The group selection page is created through AddtoWizard only when no next page
                // is linked yet; later passes reuse the linked page.
                if (md.m_wzNext != null)
                    m_smWz.ShowWizardPage(md.m_wzNext);
                else
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlAGSelect);
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is reported here and does not propagate to
                // the wizard host.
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
