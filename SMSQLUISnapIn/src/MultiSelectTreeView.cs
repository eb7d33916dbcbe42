using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// A tree view in which Ctrl+click adds or removes a node from the selection and Shift+click
    /// selects the nodes between the anchor (m_first) and the clicked node. The selected nodes are
    /// in CachedNodes and are painted highlighted; a plain click selects one node.
    /// </summary>
    public class MultiSelectTreeView : TreeView
    {
        public ArrayList CachedNodes = new ArrayList();
        public TreeNode m_first = null;
        private TreeNode m_last = null;

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            if (e.Cancel || e.Node == null)
            {
                return;
            }
            bool bControl = (ModifierKeys & Keys.Control) == Keys.Control;
            bool bShift = (ModifierKeys & Keys.Shift) == Keys.Shift;
            // A second Ctrl+click on a selected node takes it out of the selection.
            if (bControl && CachedNodes.Contains(e.Node))
            {
                e.Cancel = true;
                removePaintFromNode(e.Node);
                CachedNodes.Remove(e.Node);
                return;
            }
            m_last = e.Node;
            if (!bShift)
            {
                m_first = e.Node;
            }
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            bool bControl = (ModifierKeys & Keys.Control) == Keys.Control;
            bool bShift = (ModifierKeys & Keys.Shift) == Keys.Shift;
            if (e.Node != null)
            {
                if (bControl)
                {
                    if (!CachedNodes.Contains(e.Node))
                    {
                        CachedNodes.Add(e.Node);
                    }
                }
                else if (bShift && m_first != null && m_first.Parent == e.Node.Parent)
                {
                    removePaintOnCachedNodes();
                    CachedNodes.Clear();
                    TreeNodeCollection siblings = e.Node.Parent == null ? Nodes : e.Node.Parent.Nodes;
                    int nFrom = Math.Min(m_first.Index, e.Node.Index);
                    int nTo = Math.Max(m_first.Index, e.Node.Index);
                    for (int i = nFrom; i <= nTo; i++)
                    {
                        CachedNodes.Add(siblings[i]);
                    }
                }
                else
                {
                    removePaintOnCachedNodes();
                    CachedNodes.Clear();
                    CachedNodes.Add(e.Node);
                }
                paintCachedNodes();
            }
            base.OnAfterSelect(e);
        }

        private void paintCachedNodes()
        {
            foreach (TreeNode node in CachedNodes)
            {
                node.BackColor = SystemColors.Highlight;
                node.ForeColor = SystemColors.HighlightText;
            }
        }

        private void removePaintFromNode(TreeNode node)
        {
            node.BackColor = BackColor;
            node.ForeColor = ForeColor;
        }

        /// <summary>
        /// Paints the cached nodes as not selected; the cache itself is left as it is.
        /// </summary>
        public void removePaintOnCachedNodes()
        {
            foreach (TreeNode node in CachedNodes)
            {
                removePaintFromNode(node);
            }
        }
    }
}
