/*
 * Page of the AG replica wizard where one availability group is picked. OnActivatePage lists the
 * groups found in the wizard's m_pDBs and restores the previous selection if that group is still
 * listed. ActionNext stores the group in the wizard's AG data and in the agent's data, looks up
 * the first instance in m_pDBs that lists it, then hides this page and moves to the database
 * selection page. Initialize must set m_Wizard before either method runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// AG replica wizard page: the availability group of the connected server to replicate. A group
    /// must be selected.
    /// </summary>
    public partial class SMSQLWzAGReplicaAGSelect : UserControl, ISMWizardPage
    {
        public SMSQLAgent m_Agent;
        public SMSQLAGReplicaWiz m_Wizard;
        protected SMWizBase m_smWz;

        public SMSQLWzAGReplicaAGSelect(SMSQLAgent sqlAgent)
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
            get { return SMSQLResource.W_AGR_AG; }
        }

        public string PageTitle
        {
            get { return string.Empty; }
        }

        public void OnActivatePage()
        {
            // The selection is read before Clear, which would drop it.
            string strSelected = listAGs.SelectedItem as string;
            listAGs.Items.Clear();
            // The groups of the server's databases, which the wizard's start page loaded.
            foreach (string strAG in SMSQLConfigHelper.GetListOfAGsPerServer(m_Wizard.m_pDBs))
            {
                listAGs.Items.Add(strAG);
            }
            // A group that is no longer listed leaves nothing selected, so Next will ask for a
            // choice.
            if (strSelected != null && listAGs.Items.Contains(strSelected))
                listAGs.SelectedItem = strSelected;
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
                // Without a selection the page stays put and nothing in the wizard or agent data
                // changes.
                if (listAGs.SelectedItem == null)
                {
                    MessageBox.Show("Select an availability group.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                m_Wizard.m_AgData.m_selReplica = listAGs.SelectedItem as string;
                // The later pages and the agent read the group and the instance it is listed on
                // (the first one, as in the list) from the agent's data.
                m_Agent.m_Data.m_strAgName = m_Wizard.m_AgData.m_selReplica;
                // Instances are searched in list order, and both loops stop at the first match.
                // For example, if instances A and B both list group G, A is chosen.
                var pDBs = m_Wizard.m_pDBs;
                string strInstance = null;
                for (int i = 0; i < pDBs.cInstances && strInstance == null; i++)
                {
                    for (int j = 0; j < pDBs.pDbs[i].cAGs && strInstance == null; j++)
                    {
                        if (pDBs.pDbs[i].rgAGs[j].wszAGName == m_Agent.m_Data.m_strAgName)
                            strInstance = pDBs.pDbs[i].wszServer;
                    }
                }
                // If no instance lists the group, m_instName keeps its earlier value.
                if (strInstance != null)
                    m_Agent.m_Data.m_instName = strInstance;
                SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
                md.m_panelCurrent.Visible = false;
                // While the metadata has no next page, the database selection page is added after
                // this one; once a next page is set, it is shown instead.
                if (md.m_wzNext != null)
                    m_smWz.ShowWizardPage(md.m_wzNext);
                else
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlAGSelectDbs);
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
            // Back does not undo the group and instance already written to the agent's data.
            m_smWz.ShowWizardPage(md.m_wzPrev);
        }

        public bool ActionCancel()
        {
            // Cancel and Finish have nothing to check on this page and always return true.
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
