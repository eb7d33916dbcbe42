/*
 * Backup wizard page that collects the availability group filter: the checked groups, the replica
 * type, the preferred replica flag and a backup priority range. OnActivatePage refills the group
 * list from the agent's database list each time the page is shown and keeps the earlier checks by
 * name. ActionNext validates the input, builds a new DatabaseFilterCriteria into AgParameter and
 * flags the backup data as an AG backup. It then hides this page and moves on. Initialize must run
 * before ActionNext, because ActionNext needs m_Wizard.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Backup wizard page for an availability group backup: which groups and which replicas. Next
    /// leaves the choice in AgParameter and goes on to the backup type.
    /// </summary>
    public partial class SMSQLWzAGParametersInputPage : UserControl, ISMWizardPage
    {
        public SMSQLAgent m_Agent;
        public SMSQLBackupWiz m_Wizard;
        protected SMWizBase m_smWz;
        /// <summary>
        /// Null until ActionNext succeeds; each successful Next replaces it with a freshly built
        /// object instead of editing the old one.
        /// </summary>
        private DatabaseFilterCriteria m_AgParameter;

        public SMSQLWzAGParametersInputPage(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();
            // The combo items are All, Primary and Secondary in that order. The index is cast to
            // DatabaseType here and cast back in ActionNext, so the enum values must line up with
            // the item positions.
            cbDBType.SelectedIndex = (int)DatabaseType.All;
            // The metadata stored in Tag holds this page's panel and its previous and next pages,
            // which the navigation methods read.
            this.Tag = new SMWzPageMetadata(this);
        }

        public DatabaseFilterCriteria AgParameter
        {
            get { return m_AgParameter; }
            set { m_AgParameter = value; }
        }

        #region ISMWizardPage Members

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public string NavigationID
        {
            get { return SMSQLResource.W_BACKUP_AVL_GRP; }
        }

        public string PageTitle
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Lists the availability groups of the connected server, keeping the groups already
        /// checked.
        /// </summary>
        public void OnActivatePage()
        {
            try
            {
                // Checked names are saved before Clear so the user's choice survives a return to
                // the page. Groups that are no longer listed drop out.
                List<string> lstChecked = new List<string>();
                foreach (object item in listAGs.CheckedItems)
                {
                    lstChecked.Add(item.ToString());
                }
                listAGs.Items.Clear();
                foreach (string strAG in SMSQLConfigHelper.GetListOfAGsPerServer(m_Agent.m_Data.m_pDBs))
                {
                    listAGs.Items.Add(strAG, lstChecked.Contains(strAG));
                }
            }
            catch (Exception ex)
            {
                // The list may be empty or partly filled after a failure; ActionNext will not
                // continue until at least one group is checked.
                MessageBox.Show("Failed to list the availability groups. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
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
        /// At least one group must be checked and the priority range must not be reversed.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                // Validation stops at the first problem and leaves the page in place. Equal
                // bounds, for example 50 and 50, pass the range check.
                if (listAGs.CheckedItems.Count == 0)
                {
                    MessageBox.Show("Select at least one availability group.", SMSQLResource.MSG_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (numPriorityMin.Value > numPriorityMax.Value)
                {
                    MessageBox.Show("The minimum backup priority must not exceed the maximum.", SMSQLResource.MSG_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                DatabaseFilterCriteria criteria = new DatabaseFilterCriteria();
                foreach (object item in listAGs.CheckedItems)
                {
                    criteria.LstAGsName.Add(item.ToString());
                }
                // The host list is taken from the agent's whole database list and does not depend
                // on which groups are checked.
                criteria.LstHostsName = SMSQLConfigHelper.GetListOfSQLInstncePerServer(m_Agent.m_Data.m_pDBs);
                criteria.DbType = (DatabaseType)cbDBType.SelectedIndex;
                criteria.PrefBackupReplica = chkPreferredReplica.Checked;
                // The two bounds are stored as a two-element array with the minimum first; left at
                // the designer defaults it is 1 and 100.
                criteria.BackupPriority = new int[] { (int)numPriorityMin.Value, (int)numPriorityMax.Value };
                m_AgParameter = criteria;
                // Marks the backup as an AG backup; nothing on this page clears the flag again.
                m_Wizard.m_BackupData.m_bAGBackup = true;

                SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
                // The current panel is hidden first. While the metadata has no next page, the
                // backup type page is added after this one; once a next page is set, it is shown
                // instead.
                md.m_panelCurrent.Visible = false;
                if (md.m_wzNext != null)
                    m_smWz.ShowWizardPage(md.m_wzNext);
                else
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlBackupType);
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
            // Back only hides and navigates, so AgParameter and the backup flag keep whatever the
            // last Next set.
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
