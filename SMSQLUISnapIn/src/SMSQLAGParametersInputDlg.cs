/*
 * Collects which availability groups to back up and how replicas are filtered, and turns the
 * choice into a DatabaseFilterCriteria. The constructor fills the checked list with the given
 * group names and starts the replica combo at All. btnOK_Click validates the input, builds the
 * criteria and closes with OK, after which the caller reads AGParameters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Backup dialog's choice of availability groups to back up, with the replica filter. OK
    /// leaves the choice in AGParameters.
    /// </summary>
    public partial class SMSQLAGParametersInputDlg : Form
    {
        private SMSQLBackupTree m_treeBackup;
        private List<string> m_lstHosts;
        private DatabaseFilterCriteria m_AGParameters;

        public SMSQLAGParametersInputDlg(SMSQLBackupTree treeBackup, List<string> lstAGs, List<string> lstHosts)
        {
            m_treeBackup = treeBackup;
            m_lstHosts = lstHosts;
            InitializeComponent();
            Icon = SMSQLKeyStrings.AppIcon;
            foreach (string strAG in lstAGs)
            {
                listAGs.Items.Add(strAG);
            }
            // The combo's items are All, Primary and Secondary in that order, so casting between
            // the selected index and DatabaseType relies on the enum using the same order.
            cbDBType.SelectedIndex = (int)DatabaseType.All;
        }

        /// <summary>
        /// Null unless OK has passed validation.
        /// </summary>
        public DatabaseFilterCriteria AGParameters
        {
            get { return m_AGParameters; }
        }

        /// <summary>
        /// At least one group must be checked and the priority range must not be reversed.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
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
            if (m_lstHosts != null)
            {
                // Copied so that later changes to the caller's host list do not alter the
                // criteria.
                criteria.LstHostsName = new List<string>(m_lstHosts);
            }
            criteria.DbType = (DatabaseType)cbDBType.SelectedIndex;
            criteria.PrefBackupReplica = chkPreferredReplica.Checked;
            // Kept as a two-element array of min then max; with the default values this is {1,
            // 100}.
            criteria.BackupPriority = new int[] { (int)numPriorityMin.Value, (int)numPriorityMax.Value };
            m_AGParameters = criteria;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
