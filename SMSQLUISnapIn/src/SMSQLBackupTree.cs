/*
 * Shows SQL Server instances and their databases as a checkable tree (root node, then instance
 * nodes, then database nodes) and spreads a check or uncheck from one node to related nodes. Each
 * node's Tag is an SMNode whose m_strType picks an SMNodeType from m_mapTypes, and whose m_Data
 * holds keys such as "DATA", "INDEX" and "DISK". When the base tree calls UpdateSiblings, the
 * related nodes are found in one of two ways. In clone mode they are the nodes on the same disk,
 * from GetCloneGroupNodes; otherwise they are the nodes in the same backup group, from
 * SMSQLBackUpHelper.GetBackupGroup and GetBkUpGroupNodes. UpdateContainment is then applied to
 * each related node, raising the check events and recursing into children. The public flags are
 * set by callers and change which of these paths run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SMUIBaseLib;
using GaldaLor.SnapManager.SMSQLServices;



namespace SMSQLUISnapIn
{
    /// <summary>
    /// To designate the backup command on the dependent/adjacent items in tree view in SME UI.
    /// </summary>
    public class SMSQLBackupTree : SMUIBaseLib.SMTree
    {
        /// <summary>
        /// When true, GetCloneGroupNodes leaves the check state of other disk nodes alone on a
        /// check, instead of clearing them first.
        /// </summary>
        public bool m_bDeleteClone = false;
        /// <summary>
        /// When true, UpdateSiblings returns at once, so a check or uncheck never spreads to
        /// related nodes.
        /// </summary>
        public bool m_bIsAlt = false; // if copy based verification is enabled.
        /// <summary>
        /// Switches UpdateSiblings from backup-group spreading to clone spreading, where nodes are
        /// grouped by disk.
        /// </summary>
        public bool m_bClone = false;
        public bool m_bFromDeleteBackups = false;
        /// <summary>
        /// Container constructor
        /// </summary>
        /// <remarks>
        /// Required for designer support
        /// </remarks>
        public SMSQLBackupTree(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            // Creates the components container that Dispose later releases.
            InitializeComponent();
        }

        /// <summary>
        /// Common constructor
        /// </summary>
        /// <remarks></remarks>
        public SMSQLBackupTree()
        {
            ///
            /// This call is required by the Windows.Forms Designer.
            ///
            InitializeComponent();
        }
        /// <summary>
        /// A node counts as selected only if it is selectable and its state image is the checked
        /// image, so a disabled node never reports as selected.
        /// </summary>
        public bool IsSelected(TreeNode node)
        {
            if ((IsSelectable(node) == false))
            {
                return false;
            }
            if ((node.StateImageIndex == m_Metadata.ChIndex))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The Tag must be an SMNode whose type string is a key in m_mapTypes; otherwise the cast
        /// or lookup throws. Both CheckBox and CheckBoxEnabled must be true; the bool &amp;
        /// evaluates both sides.
        /// </summary>
        public bool IsSelectable(TreeNode node)
        {
            SMNode smnode = (SMNode)(node.Tag);
            SMNodeType nodeType = (SMNodeType)(m_mapTypes[smnode.m_strType]);
            if (((nodeType.CheckBox & nodeType.CheckBoxEnabled) == false))
            {
                return false;
            }

            // Even an enabled type is not selectable when this node shows the unchecked-disabled
            // image.
            if ((node.StateImageIndex == m_Metadata.UnChDisIndex))
            {
                return false;
            }
            return true;
        }

       /// <summary>
        /// Gets the tree nodes for the databases.
       /// </summary>
       /// <param name="bGetSelectedOnly"></param>
       /// <param name="bGetSelectableOnly"></param>
       /// <param name="strSqlServerInstance"></param>
       /// <returns></returns>
        public List<TreeNode> GetDatabasesEx(bool bGetSelectedOnly, bool bGetSelectableOnly, string strSqlServerInstance)
        {
            // Database nodes are the grandchildren of Nodes[0]; both flags filter independently
            // and a node must pass each one that is set. For example, (true, false, null) returns
            // the checked databases of every instance.
            List<TreeNode> lstNodes = new List<TreeNode>();

            // An empty tree yields an empty list rather than null.
            if ((Nodes == null) || (Nodes.Count <= 0) || (Nodes[0] == null))
            {
                return lstNodes;
            }

            TreeNodeCollection colInstNodes = (Nodes[0] as TreeNode).Nodes;
            if (colInstNodes == null)
            {
                return lstNodes;
            }

            foreach (TreeNode nodeInst in colInstNodes)
            {
                // With an instance name given, only the instance whose SmSqlDatabases (under
                // "DATA") has a matching wszServer is scanned; the comparison ignores case, and
                // null means all instances.
                if (strSqlServerInstance != null)
                {
                    SmSqlDatabases sqldbs = nodeInst.Tag is SMNode && (nodeInst.Tag as SMNode) != null && (nodeInst.Tag as SMNode).m_Data != null
                                   && (nodeInst.Tag as SMNode).m_Data["DATA"] != null ? (nodeInst.Tag as SMNode).m_Data["DATA"] as SmSqlDatabases : null;
                    if (string.Compare(strSqlServerInstance, sqldbs.wszServer, true) != 0)
                    {
                        continue;
                    }
                }

                TreeNodeCollection colDBNodes = nodeInst.Nodes;
                if (colDBNodes != null)
                {
                    foreach (TreeNode nodeDB in colDBNodes)
                    {
                        if ((bGetSelectedOnly) && (IsSelected(nodeDB) == false))
                        {
                            continue;
                        }
                        if ((bGetSelectableOnly) && (IsSelectable(nodeDB) == false))
                        {
                            continue;
                        }
                        lstNodes.Add(nodeDB);
                    }
                }
            }

            return lstNodes;
        }

        /// <summary>
        /// returns all the selected databases in the tree
        /// </summary>
        /// <returns></returns>
        public List<TreeNode> GetSelectedDatabases()
        {
            // No selectable filter is added because IsSelected already requires the node to be
            // selectable.
            return GetDatabasesEx(true, false, null);
        }

        /// <summary>
        /// returns all the databases in the tree
        /// </summary>
        /// <returns></returns>
        public List<TreeNode> GetDatabases(string strSqlServerInstance)
        {
            // Returns every selectable database of one instance, checked or not; passing null
            // covers all instances.
            return GetDatabasesEx(false, true, strSqlServerInstance);
        }

        /// <summary>
        /// GetInstances
        /// </summary>
        /// <returns></returns>
        public List<TreeNode> GetInstances()
        {
            // Returns the direct children of the root, whatever their check state.
            List<TreeNode> lstNodes = new List<TreeNode>();

            if ((Nodes == null) || (Nodes.Count <= 0) || (Nodes[0] == null))
            {
                return lstNodes;
            }

            TreeNodeCollection colInstNodes = (Nodes[0] as TreeNode).Nodes;
            if (colInstNodes == null)
            {
                return lstNodes;
            }

            foreach (TreeNode nodeInst in colInstNodes)
            {
                lstNodes.Add(nodeInst);
            }

            return lstNodes;
        }

        /// <summary>
        /// Returns the SQL Root node.
        /// </summary>
        /// <returns></returns>
        public TreeNode GetRoot()
        {
            // Returns null for an empty tree, so callers must test the result.
            if ((Nodes == null) || (Nodes.Count <= 0) || (Nodes[0] == null))
            {
                return null;
            }
            return Nodes[0];
        }

        /// <summary>
        /// Returns the SmsqlDatabase info from the dtatbases list
        /// </summary>
        /// <param name="lstNodes"></param>
        /// <returns></returns>
        public static List<SmSqlDatabase> GetDbInfo(List<TreeNode> lstNodes)
        {
            // Collects the SmSqlDatabase stored under "DATA" for each node, in input order. Null
            // nodes, nodes without a Tag, missing keys and data of another type are skipped. An
            // exception, such as a Tag that is not an SMNode, ends the loop and returns whatever
            // was collected up to that node.
            List<SmSqlDatabase> lstDbs = new List<SmSqlDatabase>();
            try
            {
                if ((lstNodes == null) || (lstNodes.Count <= 0))
                {
                    return lstDbs;
                }

                foreach (TreeNode node in lstNodes)
                {
                    if (node == null)
                    {
                        continue;
                    }
                    if ((node.Tag == null))
                    {
                        continue;
                    }

                    SMNode smnode = (SMNode)(node.Tag);
                    if ((smnode == null) || (smnode.m_Data == null))
                    {
                        continue;
                    }
                    if (smnode.m_Data.ContainsKey("DATA") == false)
                    {
                        continue;
                    }

                    SmSqlDatabase SmDb = smnode.m_Data["DATA"] as SmSqlDatabase;
                    if ((SmDb == null))
                    {
                        continue;
                    }

                    lstDbs.Add(SmDb);
                }

                return lstDbs;
            }
            catch (Exception)
            {
                return lstDbs;
            }
            catch
            {
                return lstDbs;
            }
        }

        #region private implementation
        /// <summary>
        ///  to designate the containment dependency
        ///  UpdateSiblings() calls IsParent()
        /// </summary>
        /// <param name="nodeSM"></param>
        /// <param name="bCheck"></param>
        /// <remarks></remarks>
        public override void UpdateSiblings(TreeNode nodeSM, bool bCheck)
        {
            try
            {
                // Under copy-based verification each node is checked alone.
                if (m_bIsAlt == true)
                {
                    return;
                }
                SMNode smnode = (SMNode)(nodeSM.Tag);
                SMNodeType type = (SMNodeType)(m_mapTypes[smnode.m_strType]);
                if ((type.CheckBox == false))
                {
                    return;
                }

                // Only instance nodes and the three database types spread; any other type returns
                // here.
                if ((type.TypeName == SMSQLKeyStrings.INSTANCE) == false)
                {
                    if (((type.TypeName == SMSQLKeyStrings.DATABASE) == false)
                        && ((type.TypeName == SMSQLKeyStrings.MULTIVOLDATABASE) == false)
                        && ((type.TypeName == SMSQLKeyStrings.ENABLEDSNAPSHOTDATABASE) == false))
                    {
                        return;
                    }
                }

                List<TreeNode> lstNodes = null;
                if (m_bClone)
                {
                    // In clone mode the group is the set of nodes on the same disk. When a regular
                    // database in a group of more than one is unchecked, the user is asked: Yes
                    // keeps the partial selection and returns; No falls through and unchecks the
                    // whole group.
                    lstNodes = GetCloneGroupNodes(nodeSM, bCheck);
                    if ((lstNodes.Count > 1) && (bCheck == false) && (type.TypeName != SMSQLKeyStrings.ENABLEDSNAPSHOTDATABASE))
                    {
                        string strMessage = "It is recommended to clone all databases that reside on the same LUN(s) at the same time.\n\n"
                          + "Click 'YES' to proceed with your selection.\n\n"
                          + "Click 'NO' to clear all databases in the same volume as this database. " + nodeSM.Name + ".";
                        DialogResult iResult = MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (iResult == DialogResult.Yes)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    List<int> lstBackUpGroup = null;
                    List<int> lstBackUpInstGroup = null;
                    int dbGroupNumber = -1;
                    int instGroupNumber = -1;
                    // For a database node, the group numbers come from its own INDEX and from its
                    // parent instance's INDEX; for an instance node, only the instance number is
                    // set and the database number stays -1.
                    if ((type.TypeName != SMSQLKeyStrings.INSTANCE))
                    {
                        dbGroupNumber = (int)(smnode.m_Data["INDEX"]);
                        instGroupNumber = (int)((nodeSM.Parent.Tag as SMNode).m_Data["INDEX"]);
                    }
                    else
                    {
                        instGroupNumber = (int)(smnode.m_Data["INDEX"]);
                    }

                    SMSQLBackupProvider _smtreeProvider = this.TreeProvider as SMSQLBackupProvider;
                    // The two out lists are parallel: entry i pairs an instance group number with
                    // a database group number, and GetBkUpGroupNodes matches them index by index.
                    SMSQLBackUpHelper.GetBackupGroup(instGroupNumber, dbGroupNumber, _smtreeProvider.m_GrpBackup,
                                            _smtreeProvider.m_GrpBackupInst, out lstBackUpInstGroup, out lstBackUpGroup);

                    //Get TreeNodes associated with this BackUp Group
                    if (lstBackUpGroup == null)
                    {
                        return;
                    }
                    lstNodes = GetBkUpGroupNodes(lstBackUpInstGroup, lstBackUpGroup);
                    if (lstNodes == null)
                    {
                        return;
                    }
                    // A group with zero or one node gives nothing to spread.
                    if (lstNodes.Count <= 1)
                    {
                        return;
                    }
                    // isMultiVollun becomes true as soon as any volume of the database has the
                    // FC_FILE_LUN_TYPE LUN type.
                    bool isMultiVollun = false;
                    if ((type.TypeName.Equals(SMSQLKeyStrings.DATABASE) || type.TypeName.Equals(SMSQLKeyStrings.MULTIVOLDATABASE)))
                    {
                        SmSqlDatabase sqldbs = smnode.m_Data["DATA"] as SmSqlDatabase;
                        for (int volcount = 0; volcount < sqldbs.cVolume; volcount++)
                        {
                            if (sqldbs.pVolume[volcount].eLunType == EnumLunType.FC_FILE_LUN_TYPE)
                            {
                                isMultiVollun = true;
                                break;
                            }
                        }
                        // Unchecking a database with no such volume prompts: Yes keeps the partial
                        // selection, No unchecks the group. Unchecking one that has such a volume
                        // never spreads. A check always spreads, and instance and snapshot-enabled
                        // database nodes skip this block entirely.
                        if ((bCheck == false) && (isMultiVollun == false))
                        {
                            string strMessage = "It is recommended to backup all databases that reside on the same storage volume at the same time.\n\n"
                                + "Click 'YES' to proceed with your selection to backup only some databases under the same storage volume.\n\n"
                                + "Click 'NO' to clear all databases in the same volume as this database. " + nodeSM.Name + ".";
                            // Warning message before unchecking as instructed by user
                            DialogResult iResult = MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (iResult == DialogResult.Yes)
                                return;
                        }
                        else if (bCheck == false)
                        {
                            if (isMultiVollun == true)
                            {
                                return;
                            }
                        }
                    }
                }

                // The clicked node is itself in the list, so it gets the same state as the others.
                foreach (TreeNode nodeG in lstNodes)
                {
                    UpdateContainment(nodeG, bCheck);
                }
            }
            catch (Exception exception)
            {
                // Any failure is shown to the user; nodes already updated before the failure keep
                // their new state.
                MessageBox.Show("An error occurred while processing selected items. Details: " + exception.Message,
                                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Updates the databases tree nodes which belongs to the specific AG.
        /// </summary>
        /// <param name="nodeSM"></param>
        /// <param name="lstAGName"></param>
        /// <param name="bCheck"></param>
        public void UpdateAGDatabases(TreeNode nodeSM, List<string> lstAGName, bool bCheck)
        {
            // Walks the subtree and sets only those nodes whose data is an availability-group
            // database named in lstAGName. A node whose type has no enabled checkbox stops the
            // walk for its whole subtree. Nodes that do not match are left unchanged, but their
            // children are still visited. Children of a matched node are visited only when its
            // type has ChildDep, and they too change only if they match.
            SMNode smnode = (SMNode)(nodeSM.Tag);
            SMNodeType type = (SMNodeType)(m_mapTypes[smnode.m_strType]);
            if (((type.CheckBox == false) || (type.CheckBoxEnabled == false)))
            {
                return;
            }

            SmSqlDatabase sqlDb = smnode.m_Data["DATA"] as SmSqlDatabase;
            if ((sqlDb != null) && (sqlDb.bIsAG) && (lstAGName.Contains(sqlDb.wszAGName)))
            {
                // Raising BeforeCheck lets handlers veto the change; a cancel leaves this node and
                // its subtree untouched.
                TreeViewCancelEventArgs tvceaInfo = new TreeViewCancelEventArgs(nodeSM, false, TreeViewAction.Unknown);
                OnBeforeCheck(tvceaInfo);
                if ((tvceaInfo.Cancel))
                {
                    return;
                }
                SetCheckState(nodeSM, bCheck);
                OnAfterCheck(new TreeViewEventArgs(nodeSM, TreeViewAction.Unknown));
                if ((type.ChildDep) == false)
                {
                    return;
                }

                if (nodeSM.Nodes == null)
                {
                    return;
                }
            }

            // The child count is read once before the loop, so a handler that adds children during
            // the walk does not extend it.
            int iCount = nodeSM.Nodes.Count;
            int i = 0;
            while ((i < iCount))
            {
                TreeNode nodeG = nodeSM.Nodes[i];
                UpdateAGDatabases(nodeG, lstAGName, bCheck);
                i++;
            }
        }
        /// <summary>
        ///  to designate the containment dependency
        ///  UpdateSiblings() calls IsParent()
        /// </summary>
        /// <param name="nodeSM"></param>
        /// <param name="bCheck"></param>
        /// <remarks></remarks>
        public override void UpdateContainment(TreeNode nodeSM, bool bCheck)
        {
            // Unlike UpdateAGDatabases, this sets the node and, when ChildDep is true, every
            // descendant, whatever their data. A node whose checkbox is missing or disabled is
            // skipped together with its subtree.
            SMNode smnode = (SMNode)(nodeSM.Tag);
            SMNodeType type = (SMNodeType)(m_mapTypes[smnode.m_strType]);
            if ((type.CheckBox == false || type.CheckBoxEnabled == false))
            {
                return;
            }

            // The same BeforeCheck and AfterCheck hooks as a user click are raised, with
            // TreeViewAction.Unknown so handlers can tell the difference; a cancel stops the
            // recursion below this node.
            TreeViewCancelEventArgs tvceaInfo = new TreeViewCancelEventArgs(nodeSM, false, TreeViewAction.Unknown);
            OnBeforeCheck(tvceaInfo);
            if ((tvceaInfo.Cancel))
            {
                return;
            }
            SetCheckState(nodeSM, bCheck);
            OnAfterCheck(new TreeViewEventArgs(nodeSM, TreeViewAction.Unknown));
            if ((type.ChildDep) == false)
            {
                return;
            }

            if (nodeSM.Nodes == null)
            {
                return;
            }

            int iCount = nodeSM.Nodes.Count;
            int i = 0;
            while ((i < iCount))
            {
                TreeNode nodeG = nodeSM.Nodes[i];
                UpdateContainment(nodeG, bCheck);
                i++;
            }
        }

        /// <summary>
        /// Determines the Tree view nodes associated with the backup Group
        /// </summary>
        /// <param name="lstBackUpInstGroup">Instance group numbers of the backup Group</param>
        /// <param name="lstBackUpGroup">Database group numbers of the backup Group</param>
        /// <returns>the Tree view nodes associated with the backup Group</returns>
        protected List<TreeNode> GetBkUpGroupNodes(List<int> lstBackUpInstGroup, List<int> lstBackUpGroup)
        {
            try
            {
                // Each instance's INDEX, held in iWarnThreshold, and each child's INDEX are
                // matched against the parallel lists. For example, instance lists [0,0,1] and
                // database lists [2,3,2] select databases 2 and 3 of instance 0 and database 2 of
                // instance 1.
                List<TreeNode> lstSelected = new List<TreeNode>();
                List<TreeNode> lstRemaining = new List<TreeNode>();
                TreeNode root = Nodes[0];
                foreach (TreeNode nodeS in root.Nodes)
                {
                    SMNode smnode = (SMNode)(nodeS.Tag);
                    int iWarnThreshold = (int)(smnode.m_Data["INDEX"]);
                    foreach (TreeNode nodeG in nodeS.Nodes)
                    {
                        SMNode grpNode = (SMNode)(nodeG.Tag);
                        int groupNumber = (int)(grpNode.m_Data["INDEX"]);
                        SMNodeType smType = (SMNodeType)(m_mapTypes[grpNode.m_strType]);
                        // Local and bad database nodes never join a backup group.
                        if ((smType.TypeName == SMSQLKeyStrings.LOCALDATABASE) || (smType.TypeName == SMSQLKeyStrings.BADDATABASE) || (smType.TypeName == SMSQLKeyStrings.BADMULTIVOLDATABASE))
                        {
                            continue;
                        }
                        bool bSelected = false;
                        // The loop is bounded by lstBackUpGroup.Count, so lstBackUpInstGroup must
                        // hold at least as many entries.
                        for (int i = 0; i < lstBackUpGroup.Count; i++)
                        {
                            if (iWarnThreshold == lstBackUpInstGroup[i] && lstBackUpGroup[i] == groupNumber)
                            {
                                bSelected = true;
                                break;
                            }
                        }
                        if ((bSelected == true) && (!(lstSelected.Contains(nodeG))))
                        {
                            lstSelected.Add(nodeG); // want only unique links
                        }
                    }
                }
                // The result keeps tree order, instance by instance.
                foreach (TreeNode nodeG in lstSelected)
                {
                    lstRemaining.Add(nodeG);
                }
                return lstRemaining;
            }
            catch (Exception exception)
            {
                // On failure an empty list is returned, which makes UpdateSiblings return at its
                // count check without spreading.
                MessageBox.Show("An error occurred while trying to retrive the backup group dependency.\nDetails : " + exception.Message,
                                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return new List<TreeNode>();
            }
        }


        public List<TreeNode> GetCloneGroupNodes(TreeNode nodeSM, bool bCheck)
        {
            // The node's m_Data must hold "DISK"; the node is expected two levels below an
            // instance (instance, disk, node), and otherwise an empty list is returned.
            SMNode node = (SMNode)(nodeSM.Tag);
            string szDiskType = node.m_Data["DISK"].ToString();
            List<TreeNode> lstRemaining = new List<TreeNode>();

            TreeNode nodeDisk = nodeSM.Parent;
            if (nodeDisk == null)
            {
                return lstRemaining;
            }

            TreeNode nodeInst = nodeDisk.Parent;
            if (nodeInst == null)
            {
                return lstRemaining;
            }



            // Without "VDISKDB" the group is just the clicked node; with it, the group is every
            // node under the instance whose disk matches, including the clicked node when it is
            // found in the scan.
            bool bVDiskBackup = node.m_Data.ContainsKey("VDISKDB");

            if (bVDiskBackup == false)
            {
                lstRemaining.Add(nodeSM);
            }

            foreach (TreeNode nodeParentDisk in nodeInst.Nodes)
            {
                foreach (TreeNode nodeG in nodeParentDisk.Nodes)
                {
                    if ((nodeG.Tag as SMNode).m_Data.ContainsKey("DISK") == true)
                    {
                        SMNode sibNode = nodeG.Tag as SMNode;
                        string szDisk = (nodeG.Tag as SMNode).m_Data["DISK"].ToString();

                        // When checking outside delete-clone mode, every disk-bearing node under
                        // the instance is cleared without events before UpdateSiblings re-checks
                        // the group, so only one disk group stays checked.
                        if (m_bDeleteClone == false)
                        {
                            if (bCheck == true)
                            {
                                SetCheckState(nodeG, false);
                            }
                        }
                        //Mount points disk are appended with "," and the disk type is the first value, which needs to be divided.
                        szDiskType = szDiskType.Split(',')[0];
                        // Only the first comma-separated field is compared, ignoring case; for
                        // example "E:,mnt1" and "e:" match.
                        szDisk = szDisk.Split(',')[0];
                        if ((bVDiskBackup == true) && (string.Compare(szDisk, szDiskType, true) == 0))
                        {
                            lstRemaining.Add(nodeG);
                            // Both the matched sibling and the clicked node are marked "VDISKFLAG"
                            // once another node shares the disk; ContainsKey guards against a
                            // duplicate-key add.
                            if (nodeG != nodeSM)
                            {
                                if (sibNode.m_Data.ContainsKey("VDISKFLAG") == false)
                                {
                                    sibNode.m_Data.Add("VDISKFLAG", true);
                                }
                                if (node.m_Data.ContainsKey("VDISKFLAG") == false)
                                {
                                    node.m_Data.Add("VDISKFLAG", true);
                                }
                            }
                        }
                    }
                }
            }

            return lstRemaining;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <remarks></remarks>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container before the base tree's own cleanup.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        /// <remarks></remarks>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        /// <remarks></remarks>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
        #endregion
    }
}
