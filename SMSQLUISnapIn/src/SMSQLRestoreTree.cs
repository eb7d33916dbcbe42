using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SMUIBaseLib;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// The tree of backup sets in the Restore view and the restore, reseed and clone wizards.
    /// Selecting a backup node hands it to the restore provider (SMSQLRestoreProvider.SelectBackup)
    /// and raises eventBackUpSelected; the change flags then tell the later wizard pages to rebuild.
    /// </summary>
    public class SMSQLRestoreTree : SMUIBaseLib.SMTree
    {
        public delegate void Backup_SelectedDelegate(string strBackup);
        public delegate void Tree_NodeExpandDelegate(TreeViewEventArgs e);

        /// <summary>
        /// Raised with the backup's name when a backup node is selected.
        /// </summary>
        public event Backup_SelectedDelegate eventBackUpSelected;
        /// <summary>
        /// Raised after a node expands.
        /// </summary>
        public event Tree_NodeExpandDelegate eventTreeNodeExpand;

        // Set when another backup is selected; each wizard page that depends on the backup clears
        // its flag once it has rebuilt.
        public bool m_bPITChange = false;
        public bool m_bNameChange = false;
        public bool m_bSelectionChanged = false;
        public bool m_bTargetServerChange = false;
        public bool m_bDBStateChanged = false;

        /// <summary>
        /// Container constructor
        /// </summary>
        /// <remarks>
        /// Required for designer support
        /// </remarks>
        public SMSQLRestoreTree(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        public SMSQLRestoreTree()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True for a node of a full backup.
        /// </summary>
        public static bool IsBackupNode(SMNode smnode)
        {
            if (smnode == null)
            {
                return false;
            }
            return smnode.m_strType == SMSQLKeyStrings.BACKUPSET || smnode.m_strType == SMSQLKeyStrings.STREAM_BASED_BACKUPSET
                || smnode.m_strType == SMSQLKeyStrings.BACKUPSET_DBCC_CHK_OK || smnode.m_strType == SMSQLKeyStrings.BACKUPSET_DBCC_CHK_FAIL
                || smnode.m_strType == SMSQLKeyStrings.BACKUPSET_DBCC_PHY_OK;
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            SMNode smnode = e.Node == null ? null : e.Node.Tag as SMNode;
            SMSQLRestoreProvider provider = m_Provider as SMSQLRestoreProvider;
            if (provider == null || !IsBackupNode(smnode) || !provider.SelectBackup(smnode))
            {
                return;
            }
            m_bPITChange = true;
            m_bNameChange = true;
            m_bSelectionChanged = true;
            m_bTargetServerChange = true;
            m_bDBStateChanged = true;
            if (eventBackUpSelected != null)
            {
                eventBackUpSelected(e.Node.Text);
            }
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            if (eventTreeNodeExpand != null)
            {
                eventTreeNodeExpand(e);
            }
        }

        /// <summary>
        /// True when the selected backup is kept only on the remote (mirror or vault) storage.
        /// </summary>
        public bool IsRemoteBackupToBeRestored()
        {
            SMNode smnode = SelectedNode == null ? null : SelectedNode.Tag as SMNode;
            if (!IsBackupNode(smnode) || !smnode.m_Data.ContainsKey("DATA"))
            {
                return false;
            }
            SmSqlDataSetBackup pSet = smnode.m_Data["DATA"] as SmSqlDataSetBackup;
            return pSet != null && pSet.bRemoteBackup && !pSet.bLocalBackup;
        }

        /// <summary>
        /// True when the container node already holds a node named as smBackup.
        /// </summary>
        public bool IsBackupAlreadyLoaded(TreeNode nodeContainer, SMNode smBackup)
        {
            if (nodeContainer == null || smBackup == null)
            {
                return false;
            }
            foreach (TreeNode node in nodeContainer.Nodes)
            {
                SMNode smnode = node.Tag as SMNode;
                if (smnode != null && string.Compare(smnode.m_strNodeName, smBackup.m_strNodeName, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds a tree node for smnode (with its children) under nodeParent and returns it.
        /// </summary>
        public TreeNode AddSMNode(TreeNode nodeParent, SMNode smnode)
        {
            TreeNode node = CreateNode(smnode);
            nodeParent.Nodes.Add(node);
            return node;
        }

        private TreeNode CreateNode(SMNode smnode)
        {
            TreeNode node = new TreeNode(smnode.m_strNodeName);
            node.Name = smnode.m_strNodeName;
            node.Tag = smnode;
            SMNodeType type;
            if (smnode.m_strType != null && m_mapTypes.TryGetValue(smnode.m_strType, out type))
            {
                node.ImageIndex = type.ImgIndex;
                node.SelectedImageIndex = type.SelIndex;
            }
            foreach (SMNode child in smnode.m_lstChildren)
            {
                node.Nodes.Add(CreateNode(child));
            }
            return node;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
