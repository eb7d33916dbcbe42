using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Confirms the deletion of a clone and runs it in the status dialog. The clone is given by
    /// the server and database indexes into the backup view's database list; the databases cloned
    /// together with it (m_lstDBNodes, when set) share its Snapshot LUNs and are deleted with it.
    /// </summary>
    public partial class SMSQLDelCloneDlg : Form
    {
        public SMSQLAgent m_Agent;
        public List<TreeNode> m_lstDBNodes;
        public SmSqlBackupDataInfo m_pDataInfo;

        private SmSqlInstances m_pDBs;
        private int[] m_nServers;
        private int[] m_nDBs;
        private SMSQLStatusDlg m_pDlg = null;

        public SMSQLDelCloneDlg()
        {
            InitializeComponent();
            Icon = SMSQLKeyStrings.AppIcon;
        }

        /// <summary>
        /// Takes the database list and the parallel server and database indexes of the clones to
        /// delete.
        /// </summary>
        public void setDeleteCloneStructure(ref SmSqlInstances pDBs, ref int[] nServers, ref int[] nDBs)
        {
            m_pDBs = pDBs;
            m_nServers = nServers;
            m_nDBs = nDBs;
        }

        /// <summary>
        /// With a clone group, every database of the group is deleted; their indexes come from the
        /// tree nodes.
        /// </summary>
        private void SMSQLDelCloneDlg_Load(object sender, EventArgs e)
        {
            if (m_lstDBNodes != null && m_lstDBNodes.Count > 0)
            {
                List<int> lstServers = new List<int>();
                List<int> lstDBs = new List<int>();
                foreach (TreeNode tn in m_lstDBNodes)
                {
                    ItemData itm = (tn.Tag as SMNode).m_Data["ITEMDATA"] as ItemData;
                    if (itm == null)
                        continue;
                    lstServers.Add(itm.m_nServer);
                    lstDBs.Add(itm.m_nDb);
                }
                if (lstServers.Count > 0)
                {
                    m_nServers = lstServers.ToArray();
                    m_nDBs = lstDBs.ToArray();
                }
            }

            listClones.Items.Clear();
            for (int i = 0; i < m_nServers.Length; i++)
            {
                SmSqlDatabases svr = m_pDBs.pDbs[m_nServers[i]];
                ListViewItem item = new ListViewItem(svr.pDb[m_nDBs[i]].wszDbName);
                item.SubItems.Add(svr.wszServer);
                listClones.Items.Add(item);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_pDlg != null)
                {
                    m_pDlg.Close();
                    m_pDlg = null;
                }
            }
            catch (Exception) { }

            try
            {
                List<TreeNode> lstDBNodes = m_lstDBNodes != null ? m_lstDBNodes : new List<TreeNode>();
                m_pDlg = new SMSQLStatusDlg(m_Agent);
                m_pDlg.SetType((uint)SMSQLOperation.SMOP_CLONE_DEL);
                m_pDlg.m_Launch = this;
                m_pDlg.SetDeleteCloneStructure(ref lstDBNodes, ref m_pDBs, ref m_nServers, ref m_nDBs, chkTerminateConnection.Checked);
                m_pDlg.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to delete the clone. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
