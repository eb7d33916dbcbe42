using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SMSQLUISnapIn;

namespace SMUIBaseLib
{
    /// <summary>
    /// One item of the data a tree provider gives: its name, type (a key of the tree's node types),
    /// the name/value pairs the details list shows, its children and free data (DATA, INDEX, ...).
    /// A node that is not enabled shows a disabled check box.
    /// </summary>
    public class SMNode
    {
        public Dictionary<object, object> m_Data = new Dictionary<object, object>();
        public string m_strNodeName = string.Empty;
        public string m_strType = string.Empty;
        public List<SMNode> m_lstChildren = new List<SMNode>();
        public Dictionary<string, string> m_lstList = new Dictionary<string, string>();
        public bool bIsEnable = true;
    }

    /// <summary>
    /// How the nodes of one type show: images, whether they have a check box, whether it can be
    /// changed, and whether checking a node checks its children (ChildDep).
    /// </summary>
    public class SMNodeType
    {
        public string TypeName { get; set; }
        public int ImgIndex { get; set; }
        public int SelIndex { get; set; }
        public bool CheckBox { get; set; }
        public bool CheckBoxEnabled { get; set; }
        public bool ChildDep { get; set; }
    }

    /// <summary>
    /// A tree's node types and the indexes of its check box images in the state image list.
    /// </summary>
    public class SMTreeMetadata
    {
        private readonly List<SMNodeType> m_lstNodeTypes = new List<SMNodeType>();

        public List<SMNodeType> NodeTypes
        {
            get { return m_lstNodeTypes; }
        }

        public int ChIndex { get; set; }
        public int UnChIndex { get; set; }
        public int UnChDisIndex { get; set; }
    }

    /// <summary>
    /// What an SMTree loads from: its node types, images, data and the list that shows a node's details.
    /// </summary>
    public interface ISMTreeProvider
    {
        bool Initialize(object objInit);
        SMTreeMetadata GetTreeMetadata();
        SMNode GetRootData(object filterCriteria, bool bNeedFreshData);
        SMNode GetRootData();
        ISMList GetListView();
        ImageList GetStateImageList();
        ImageList GetImageList();
    }

    public interface ISMTree
    {
        ISMTreeProvider TreeProvider { get; set; }
        void InitializeCtrl();
    }

    /// <summary>
    /// The list beside an SMTree, showing the selected node's name/value pairs.
    /// </summary>
    public interface ISMList
    {
        void ShowDetails(Dictionary<string, string> lstDetails);
    }

    public class SMList : ListView, ISMList
    {
        public void ShowDetails(Dictionary<string, string> lstDetails)
        {
            BeginUpdate();
            Items.Clear();
            if (lstDetails != null)
            {
                foreach (KeyValuePair<string, string> pair in lstDetails)
                {
                    Items.Add(new ListViewItem(new string[] { pair.Key, pair.Value }));
                }
            }
            EndUpdate();
        }
    }

    /// <summary>
    /// A tree view over the SMNode data of an ISMTreeProvider, with check boxes drawn as state images.
    /// Clicking a check box checks or clears the node, its dependent children (UpdateContainment),
    /// related nodes (UpdateSiblings) and its parents (UpdateParentTree).
    /// </summary>
    public class SMTree : TreeView, ISMTree
    {
        public delegate void AysnchronousLoadComplete(object data);

        /// <summary>
        /// Indexes of the restore actions' images in the snap-in's image strip.
        /// </summary>
        public enum SMRestoreTreeImageType
        {
            SM_RESTORE_ACTIONPANE = 2,
            SM_RESTORE_MOUNTSNAPSHOT = 3,
            SM_RESTORE_MGMT_GROUP = 7,
            SM_DELETE_BACKUP = 22
        }

        public Dictionary<string, SMNodeType> m_mapTypes = new Dictionary<string, SMNodeType>();
        public SMTreeMetadata m_Metadata;
        public ISMTreeProvider m_Provider;
        public SMNode m_nodeRoot;
        public SMNode m_SelNode;
        /// <summary>
        /// Set by the owner while a load runs, so that a second refresh is ignored.
        /// </summary>
        public bool bLoadOn = false;

        /// <summary>
        /// Raised on the loading thread when AysnchInitializeCtrl has read the data (m_nodeRoot);
        /// the handler then calls AsynchLoadTree on the UI thread.
        /// </summary>
        public event AysnchronousLoadComplete eventAysnchLoadComplete;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISMTreeProvider TreeProvider
        {
            get { return m_Provider; }
            set { m_Provider = value; }
        }

        public Dictionary<string, SMNodeType> NodeTypes
        {
            get { return m_mapTypes; }
        }

        public TreeView GetSMTree()
        {
            return this;
        }

        public void InitializeCtrl()
        {
            InitializeMetadata();
            m_nodeRoot = m_Provider.GetRootData();
            AsynchLoadTree();
        }

        public void InitializeCtrl(object filterCriteria)
        {
            InitializeCtrl(filterCriteria, true);
        }

        public void InitializeCtrl(object filterCriteria, bool bNeedFreshData)
        {
            InitializeMetadata();
            m_nodeRoot = m_Provider.GetRootData(filterCriteria, bNeedFreshData);
            AsynchLoadTree();
        }

        /// <summary>
        /// Reads the data on another thread and returns at once; see eventAysnchLoadComplete.
        /// </summary>
        public void AysnchInitializeCtrl()
        {
            InitializeMetadata();
            m_nodeRoot = null;
            ISMTreeProvider provider = m_Provider;
            Thread loader = new Thread(delegate()
            {
                SMNode nodeRoot = null;
                try
                {
                    nodeRoot = provider.GetRootData();
                }
                catch (Exception ex)
                {
                    Logger.Write("Loading the tree failed: " + ex.Message, "Critical");
                }
                m_nodeRoot = nodeRoot;
                if (eventAysnchLoadComplete != null)
                {
                    eventAysnchLoadComplete(nodeRoot);
                }
            });
            loader.IsBackground = true;
            loader.Start();
        }

        /// <summary>
        /// Builds the tree nodes from m_nodeRoot.
        /// </summary>
        public void AsynchLoadTree()
        {
            BeginUpdate();
            try
            {
                Nodes.Clear();
                m_SelNode = null;
                // Mono's TreeView keeps a removed node as its selection; the rebuilt tree starts with none.
                SelectedNode = null;
                if (m_nodeRoot != null)
                {
                    Nodes.Add(CreateTreeNode(m_nodeRoot));
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        private void InitializeMetadata()
        {
            ImageList = m_Provider.GetImageList();
            StateImageList = m_Provider.GetStateImageList();
            m_Metadata = m_Provider.GetTreeMetadata();
            if (m_mapTypes == null)
            {
                m_mapTypes = new Dictionary<string, SMNodeType>();
            }
            if (m_Metadata != null)
            {
                foreach (SMNodeType type in m_Metadata.NodeTypes)
                {
                    m_mapTypes[type.TypeName] = type;
                }
            }
        }

        private TreeNode CreateTreeNode(SMNode smnode)
        {
            TreeNode node = new TreeNode(smnode.m_strNodeName);
            node.Name = smnode.m_strNodeName;
            node.Tag = smnode;

            SMNodeType type;
            if (smnode.m_strType != null && m_mapTypes.TryGetValue(smnode.m_strType, out type))
            {
                node.ImageIndex = type.ImgIndex;
                node.SelectedImageIndex = type.SelIndex;
                if (type.CheckBox && m_Metadata != null)
                {
                    node.StateImageIndex = (smnode.bIsEnable && type.CheckBoxEnabled) ? m_Metadata.UnChIndex : m_Metadata.UnChDisIndex;
                }
            }

            foreach (SMNode child in smnode.m_lstChildren)
            {
                node.Nodes.Add(CreateTreeNode(child));
            }
            return node;
        }

        /// <summary>
        /// Shows the node checked or cleared. A node shown disabled stays as it is.
        /// </summary>
        public void SetCheckState(TreeNode node, bool bCheck)
        {
            if (m_Metadata == null || node.StateImageIndex < 0 || node.StateImageIndex == m_Metadata.UnChDisIndex)
            {
                return;
            }
            node.StateImageIndex = bCheck ? m_Metadata.ChIndex : m_Metadata.UnChIndex;
        }

        /// <summary>
        /// After a node changed: clearing it clears each parent with a check box; checking it checks
        /// a parent once all of that parent's enabled children are checked.
        /// </summary>
        public void UpdateParentTree(TreeNode node, bool bCheck)
        {
            TreeNode parent = node.Parent;
            while (parent != null && parent.StateImageIndex >= 0 && parent.StateImageIndex != m_Metadata.UnChDisIndex)
            {
                if (bCheck)
                {
                    foreach (TreeNode child in parent.Nodes)
                    {
                        if (child.StateImageIndex >= 0 && child.StateImageIndex != m_Metadata.UnChDisIndex
                            && child.StateImageIndex != m_Metadata.ChIndex)
                        {
                            return;
                        }
                    }
                }
                SetCheckState(parent, bCheck);
                parent = parent.Parent;
            }
        }

        /// <summary>
        /// Checks or clears the node and, where its type has ChildDep, its children.
        /// </summary>
        public virtual void UpdateContainment(TreeNode nodeSM, bool bCheck)
        {
            SMNode smnode = nodeSM.Tag as SMNode;
            SMNodeType type;
            if (smnode == null || !m_mapTypes.TryGetValue(smnode.m_strType, out type)
                || type.CheckBox == false || type.CheckBoxEnabled == false)
            {
                return;
            }

            TreeViewCancelEventArgs tvceaInfo = new TreeViewCancelEventArgs(nodeSM, false, TreeViewAction.Unknown);
            OnBeforeCheck(tvceaInfo);
            if (tvceaInfo.Cancel)
            {
                return;
            }
            SetCheckState(nodeSM, bCheck);
            OnAfterCheck(new TreeViewEventArgs(nodeSM, TreeViewAction.Unknown));
            if (type.ChildDep == false)
            {
                return;
            }
            foreach (TreeNode child in nodeSM.Nodes)
            {
                UpdateContainment(child, bCheck);
            }
        }

        /// <summary>
        /// Nodes that must change together with nodeSM; the base tree has none.
        /// </summary>
        public virtual void UpdateSiblings(TreeNode nodeSM, bool bCheck)
        {
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (e.Button == MouseButtons.Left && m_Metadata != null && StateImageList != null
                && e.Node.StateImageIndex >= 0 && IsOnStateImage(e.Node, e.X))
            {
                ToggleCheck(e.Node);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Space && SelectedNode != null && m_Metadata != null && SelectedNode.StateImageIndex >= 0)
            {
                ToggleCheck(SelectedNode);
                e.Handled = true;
            }
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            m_SelNode = e.Node == null ? null : e.Node.Tag as SMNode;
            ISMList list = m_Provider == null ? null : m_Provider.GetListView();
            if (list != null)
            {
                list.ShowDetails(m_SelNode == null ? null : m_SelNode.m_lstList);
            }
            base.OnAfterSelect(e);
        }

        // The state image sits left of the node's image, which sits left of its text (Bounds).
        private bool IsOnStateImage(TreeNode node, int x)
        {
            int right = node.Bounds.Left - (ImageList != null ? ImageList.ImageSize.Width + 3 : 0);
            return x < right && x >= right - StateImageList.ImageSize.Width - 3;
        }

        private void ToggleCheck(TreeNode node)
        {
            if (node.StateImageIndex == m_Metadata.UnChDisIndex)
            {
                return;
            }
            bool bCheck = node.StateImageIndex != m_Metadata.ChIndex;
            UpdateContainment(node, bCheck);
            UpdateSiblings(node, bCheck);
            UpdateParentTree(node, bCheck);
        }
    }
}
