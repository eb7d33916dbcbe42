/*
 * Page of the AG replica wizard where SQL Server instance names for the secondary replicas are
 * typed in. The Add and Remove buttons edit the list box directly. ActionNext turns the list into
 * a new ReplicaNodes table and sets the restore target server to the first listed instance. It
 * then moves on to the replica properties page. Initialize must set m_Wizard before ActionNext
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// AG replica wizard page: the SQL Server instances that receive a secondary replica. At least one
    /// instance must be added; the list is kept in m_AgData.m_ReplicaNodes.
    /// </summary>
    public partial class SMSQLWzAGReplicaAddReplicas : UserControl, ISMWizardPage
    {
        public SMSQLAGReplicaWiz m_Wizard;
        protected SMWizBase m_smWz;

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string strInstance = txtInstance.Text.Trim();
            // Blank input and names already in the list are ignored, and the text box keeps the
            // name. The match is case-sensitive string equality, so sql1 and SQL1 are both added.
            if (strInstance == string.Empty || listReplicas.Items.Contains(strInstance))
                return;
            listReplicas.Items.Add(strInstance);
            txtInstance.Clear();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Does nothing when no entry is selected, that is, when SelectedIndex is -1.
            if (listReplicas.SelectedIndex >= 0)
                listReplicas.Items.RemoveAt(listReplicas.SelectedIndex);
        }

        public SMSQLWzAGReplicaAddReplicas()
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
            get { return SMSQLResource.W_AGR_REPLICA; }
        }

        public string PageTitle
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Nothing is refreshed here; the list box keeps its entries for as long as the page object
        /// exists.
        /// </summary>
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
                // Without any instance the page stays put and the wizard data is left as it was.
                if (listReplicas.Items.Count == 0)
                {
                    MessageBox.Show("Add at least one SQL Server instance for a secondary replica.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // A new table is built on each Next, so changes made after going back replace the
                // earlier table. SyncCommit, AutoFailover and Readable start out false for every
                // row.
                System.Data.DataTable table = new System.Data.DataTable("ReplicaNodes");
                table.Columns.Add("Instance", typeof(string));
                table.Columns.Add("SyncCommit", typeof(bool));
                table.Columns.Add("AutoFailover", typeof(bool));
                table.Columns.Add("Readable", typeof(bool));
                foreach (object item in listReplicas.Items)
                {
                    table.Rows.Add(item.ToString(), false, false, false);
                }
                m_Wizard.m_AgData.m_ReplicaNodes = table;
                // The clone replica is restored on the instance the restore data names: the first one.
                m_Wizard.m_RstData.m_strNewServer = listReplicas.Items[0].ToString();
                SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
                md.m_panelCurrent.Visible = false;
                // While the metadata has no next page, the replica properties page is added after
                // this one; once a next page is set, it is shown instead.
                if (md.m_wzNext != null)
                    m_smWz.ShowWizardPage(md.m_wzNext);
                else
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlRepProp);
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
