// Stand-in for the Microsoft Management Console's snap-in library and host (Microsoft.ManagementConsole),
// written from this project's callers: the snap-in object, the nodes of the console's scope tree and
// the views a node offers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.ManagementConsole
{
    /// <summary>
    /// A snap-in derives from this; the console creates it, calls OnInitialize and shows RootNode.
    /// </summary>
    public class SnapIn
    {
        private readonly ImageList m_SmallImages = new ImageList();

        public ScopeNode RootNode { get; set; }

        /// <summary>
        /// Images of the scope tree and the actions pane, by ImageIndex.
        /// </summary>
        public ImageList SmallImages
        {
            get { return m_SmallImages; }
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnShutdown(AsyncStatus status)
        {
        }

        internal void Initialize()
        {
            OnInitialize();
        }

        internal void Shutdown(AsyncStatus status)
        {
            OnShutdown(status);
        }
    }

    public class ScopeNode
    {
        private string m_strDisplayName;
        private readonly ScopeNodeCollection m_Children;
        private readonly ViewDescriptionCollection m_ViewDescriptions = new ViewDescriptionCollection();
        private readonly ActionsPaneItemCollection m_ActionsPaneItems = new ActionsPaneItemCollection();

        public ScopeNode()
        {
            m_Children = new ScopeNodeCollection(this);
            ImageIndex = -1;
            SelectedImageIndex = -1;
        }

        // The console redraws the node on this: its name or its children changed.
        internal event EventHandler Changed;

        public string DisplayName
        {
            get { return m_strDisplayName; }
            set
            {
                m_strDisplayName = value;
                OnChanged();
            }
        }

        public int ImageIndex { get; set; }
        public int SelectedImageIndex { get; set; }
        public StandardVerbs EnabledStandardVerbs { get; set; }

        public ScopeNode Parent { get; internal set; }

        public ScopeNodeCollection Children
        {
            get { return m_Children; }
        }

        public ViewDescriptionCollection ViewDescriptions
        {
            get { return m_ViewDescriptions; }
        }

        public ActionsPaneItemCollection ActionsPaneItems
        {
            get { return m_ActionsPaneItems; }
        }

        // Expanded once, the first time the node is opened or selected.
        internal bool Expanded { get; set; }

        /// <summary>
        /// Called once, when the console first opens or selects the node.
        /// </summary>
        protected virtual void OnExpand(AsyncStatus status)
        {
        }

        /// <summary>
        /// Called for the Refresh verb (EnabledStandardVerbs).
        /// </summary>
        protected virtual void OnRefresh(AsyncStatus status)
        {
        }

        internal void Expand(AsyncStatus status)
        {
            Expanded = true;
            OnExpand(status);
        }

        internal void Refresh(AsyncStatus status)
        {
            OnRefresh(status);
        }

        internal void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }

    public class ScopeNodeCollection : IEnumerable<ScopeNode>
    {
        private readonly ScopeNode m_Owner;
        private readonly List<ScopeNode> m_Nodes = new List<ScopeNode>();

        internal ScopeNodeCollection(ScopeNode owner)
        {
            m_Owner = owner;
        }

        public int Count
        {
            get { return m_Nodes.Count; }
        }

        public ScopeNode this[int index]
        {
            get { return m_Nodes[index]; }
        }

        public void Add(ScopeNode node)
        {
            node.Parent = m_Owner;
            m_Nodes.Add(node);
            m_Owner.OnChanged();
        }

        public void Remove(ScopeNode node)
        {
            if (m_Nodes.Remove(node))
            {
                node.Parent = null;
                m_Owner.OnChanged();
            }
        }

        public void Clear()
        {
            foreach (ScopeNode node in m_Nodes)
            {
                node.Parent = null;
            }
            m_Nodes.Clear();
            m_Owner.OnChanged();
        }

        public IEnumerator<ScopeNode> GetEnumerator()
        {
            return m_Nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Nodes.GetEnumerator();
        }
    }

    public abstract class ViewDescription
    {
        public string DisplayName { get; set; }

        /// <summary>
        /// The View class the console creates for this description.
        /// </summary>
        public Type ViewType { get; set; }
    }

    public class FormViewDescription : ViewDescription
    {
        /// <summary>
        /// The control the console creates and shows; it may implement IFormViewControl.
        /// </summary>
        public Type ControlType { get; set; }
    }

    public class ViewDescriptionCollection : IEnumerable<ViewDescription>
    {
        private readonly List<ViewDescription> m_Items = new List<ViewDescription>();

        /// <summary>
        /// The view the console shows when the node is selected.
        /// </summary>
        public int DefaultIndex { get; set; }

        public int Count
        {
            get { return m_Items.Count; }
        }

        public ViewDescription this[int index]
        {
            get { return m_Items[index]; }
        }

        public void Add(ViewDescription description)
        {
            m_Items.Add(description);
        }

        public IEnumerator<ViewDescription> GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
    }
}
