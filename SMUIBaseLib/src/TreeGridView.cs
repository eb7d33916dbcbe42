/*
 * Shows a tree as the rows of a DataGridView. Each node is a row, and a node collection inserts a
 * new row just after the last row of its owner's subtree, so the rows run in depth-first order.
 * Expand and Collapse pass visibility down the tree through SetShown. A click inside a node's +/-
 * box toggles it, and TreeGridCell paints that box at the same GlyphLeft offset. A child node can
 * be added only once its owner is in a grid, because the child collection finds its grid through
 * the owner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SMUIBaseLib
{
    /// <summary>
    /// A DataGridView whose rows form a tree. Every node is a row of the grid, placed after its
    /// parent and the parent's earlier children; the TreeGridColumn draws the indent, the +/- box
    /// and the node's image. Nodes start expanded; clicking the +/- box hides or shows the children.
    /// </summary>
    public class TreeGridView : DataGridView
    {
        private readonly TreeGridNodeCollection m_Nodes;

        public TreeGridView()
        {
            // The top-level collection has no owner, so it takes its grid from this reference.
            m_Nodes = new TreeGridNodeCollection(this, null);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeGridNodeCollection Nodes
        {
            get { return m_Nodes; }
        }

        /// <summary>
        /// Images for TreeGridNode.ImageIndex.
        /// </summary>
        public ImageList ImageList { get; set; }

        // The grid row index after the last row of the node's subtree, or after the last node for null.
        internal int EndOfSubtree(TreeGridNode node)
        {
            // Follows the last child at each level down to a leaf. Example: A at 0 with children B
            // at 1 and C at 2, and C with child D at 3; EndOfSubtree(A) follows C to D and returns
            // 4.
            TreeGridNodeCollection nodes = node == null ? m_Nodes : node.Nodes;
            if (nodes.Count == 0)
            {
                // An empty grid places new nodes above the new-row placeholder when the grid shows
                // one (NewRowIndex >= 0).
                return node == null ? (NewRowIndex >= 0 ? NewRowIndex : Rows.Count) : node.Index + 1;
            }
            return EndOfSubtree(nodes[nodes.Count - 1]);
        }

        protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
        {
            // e.X is relative to the cell, as GlyphLeft is. At level 1, GlyphLeft is 18, so a
            // click at X 18 to 29 hits the box.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && Columns[e.ColumnIndex] is TreeGridColumn)
            {
                TreeGridNode node = Rows[e.RowIndex] as TreeGridNode;
                if (node != null && node.HasChildren && e.X >= node.GlyphLeft && e.X < node.GlyphLeft + TreeGridCell.GlyphSize)
                {
                    if (node.IsExpanded)
                    {
                        node.Collapse();
                    }
                    else
                    {
                        node.Expand();
                    }
                }
            }
            // The base call comes after the toggle, so CellMouseClick handlers see the new
            // expanded state.
            base.OnCellMouseClick(e);
        }
    }

    public class TreeGridNode : DataGridViewRow
    {
        private readonly TreeGridNodeCollection m_Nodes;
        /// <summary>
        /// Nodes start expanded, so children added later show when their parent shows.
        /// </summary>
        private bool m_bExpanded = true;

        public TreeGridNode()
        {
            m_Nodes = new TreeGridNodeCollection(null, this);
            // -1 means no image from the grid's ImageList, and painting falls back to the column's
            // DefaultNodeImage.
            ImageIndex = -1;
        }

        public TreeGridNodeCollection Nodes
        {
            get { return m_Nodes; }
        }

        /// <summary>
        /// The node this one is a child of; null for a top-level node.
        /// </summary>
        public TreeGridNode Parent { get; internal set; }

        internal TreeGridView Grid { get; set; }

        public bool HasChildren
        {
            get { return m_Nodes.Count > 0; }
        }

        public int ImageIndex { get; set; }

        internal bool IsExpanded
        {
            get { return m_bExpanded; }
        }

        internal int Level
        {
            get { return Parent == null ? 0 : Parent.Level + 1; }
        }

        internal int GlyphLeft
        {
            // A 2-pixel margin plus 16 pixels per level, e.g. 34 at level 2.
            get { return 2 + Level * TreeGridCell.IndentWidth; }
        }

        internal void Expand()
        {
            m_bExpanded = true;
            foreach (TreeGridNode child in m_Nodes)
            {
                // Children show again only if this row is visible itself, so expanding under a
                // collapsed ancestor keeps them hidden.
                child.SetShown(Visible);
            }
        }

        internal void Collapse()
        {
            // The grid does not let the row holding the current cell be hidden, so the current
            // cell moves to this node's row, in the same column, before any descendant row is
            // hidden.
            if (Grid != null && Grid.CurrentCell != null && IsAncestorOf(Grid.Rows[Grid.CurrentCell.RowIndex] as TreeGridNode))
            {
                Grid.CurrentCell = Cells[Grid.CurrentCell.ColumnIndex];
            }
            m_bExpanded = false;
            foreach (TreeGridNode child in m_Nodes)
            {
                child.SetShown(false);
            }
        }

        // A node shows when its parent shows and is expanded.
        internal void SetShown(bool bShown)
        {
            // A row not yet in the grid has Index -1 and is skipped, but its children are still
            // walked.
            if (Index >= 0)
            {
                Visible = bShown;
            }
            foreach (TreeGridNode child in m_Nodes)
            {
                // A child shows only if this node shows and is expanded. The node's own expanded
                // flag is left alone, so its subtree comes back as it was when an ancestor
                // reopens.
                child.SetShown(bShown && m_bExpanded);
            }
        }

        private bool IsAncestorOf(TreeGridNode node)
        {
            // The walk starts at the node's parent, so a node is not its own ancestor; null gives
            // false.
            for (TreeGridNode n = node == null ? null : node.Parent; n != null; n = n.Parent)
            {
                if (n == this)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// The children of a node, or the top-level nodes of a grid. Adding a node adds its row to the grid.
    /// </summary>
    public class TreeGridNodeCollection : IEnumerable<TreeGridNode>
    {
        private readonly List<TreeGridNode> m_List = new List<TreeGridNode>();
        private readonly TreeGridView m_Grid;
        private readonly TreeGridNode m_Owner;

        internal TreeGridNodeCollection(TreeGridView grid, TreeGridNode owner)
        {
            m_Grid = grid;
            m_Owner = owner;
        }

        private TreeGridView Grid
        {
            // Child collections resolve the grid through their owner at each call, so they work
            // once the owner has been added.
            get { return m_Owner != null ? m_Owner.Grid : m_Grid; }
        }

        public int Count
        {
            get { return m_List.Count; }
        }

        public TreeGridNode this[int index]
        {
            get { return m_List[index]; }
        }

        /// <summary>
        /// A new node with these cell values, in column order.
        /// </summary>
        public TreeGridNode Add(params object[] values)
        {
            TreeGridView grid = Grid;
            // The position is taken before the node joins m_List. Otherwise EndOfSubtree would
            // reach the new row, whose Index is still -1, and return 0.
            int rowIndex = grid.EndOfSubtree(m_Owner);
            TreeGridNode node = new TreeGridNode();
            // One cell per grid column. Values past the column count are dropped, and missing
            // values leave their cells empty.
            node.CreateCells(grid);
            for (int i = 0; values != null && i < values.Length && i < node.Cells.Count; i++)
            {
                node.Cells[i].Value = values[i];
            }
            node.Parent = m_Owner;
            node.Grid = grid;
            m_List.Add(node);
            grid.Rows.Insert(rowIndex, node);
            // Set after the insert, because Visible needs the row to be in the grid. Top-level
            // nodes always show, and a child is hidden under a hidden or collapsed owner.
            node.Visible = m_Owner == null || (m_Owner.Visible && m_Owner.IsExpanded);
            return node;
        }

        /// <summary>
        /// Takes the node and its children out of the tree, from whichever collection holds it.
        /// </summary>
        public void Remove(TreeGridNode node)
        {
            // A node already removed, or never added, has no grid and is ignored.
            if (node == null || node.Grid == null)
            {
                return;
            }
            // The holder comes from the node's own parent, so Remove called on any collection
            // takes the node out of the one that really holds it.
            TreeGridNodeCollection holder = node.Parent != null ? node.Parent.Nodes : node.Grid.Nodes;
            RemoveRows(node);
            holder.m_List.Remove(node);
            node.Parent = null;
            node.Grid = null;
        }

        public void RemoveAt(int index)
        {
            Remove(m_List[index]);
        }

        public void Clear()
        {
            // The list is copied first, because Remove changes m_List during the loop.
            foreach (TreeGridNode node in m_List.ToArray())
            {
                Remove(node);
            }
        }

        private static void RemoveRows(TreeGridNode node)
        {
            // Descendant rows go first, then the node's own row, so the whole subtree leaves the
            // grid. The child lists are kept.
            foreach (TreeGridNode child in node.Nodes)
            {
                RemoveRows(child);
            }
            if (node.Index >= 0)
            {
                node.Grid.Rows.Remove(node);
            }
        }

        public IEnumerator<TreeGridNode> GetEnumerator()
        {
            return m_List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_List.GetEnumerator();
        }
    }

    /// <summary>
    /// The tree column: its cells draw the node's indent, +/- box, image and text.
    /// </summary>
    public class TreeGridColumn : DataGridViewTextBoxColumn
    {
        public TreeGridColumn()
        {
            CellTemplate = new TreeGridCell();
        }

        /// <summary>
        /// The image of nodes whose ImageIndex is not set.
        /// </summary>
        public Image DefaultNodeImage { get; set; }

        public override object Clone()
        {
            // base.Clone does not copy this property, so copied columns would otherwise lose their
            // default image.
            TreeGridColumn column = (TreeGridColumn)base.Clone();
            column.DefaultNodeImage = DefaultNodeImage;
            return column;
        }
    }

    public class TreeGridCell : DataGridViewTextBoxCell
    {
        internal const int IndentWidth = 16;
        internal const int GlyphSize = 12;

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // Background, selection and border as a text cell; the content is drawn here.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, string.Empty, errorText,
                cellStyle, advancedBorderStyle, paintParts);

            TreeGridNode node = OwningRow as TreeGridNode;
            if (node == null)
            {
                return;
            }

            // The same offset the click test uses, so the drawn box and the clickable area line
            // up.
            int x = cellBounds.X + node.GlyphLeft;
            int middle = cellBounds.Y + cellBounds.Height / 2;
            if (node.HasChildren)
            {
                // A 10×10 box. The horizontal stroke is always drawn; the vertical one, added only
                // when collapsed, turns the minus into a plus.
                Rectangle box = new Rectangle(x, middle - GlyphSize / 2, GlyphSize - 2, GlyphSize - 2);
                graphics.FillRectangle(Brushes.White, box);
                graphics.DrawRectangle(Pens.Gray, box);
                graphics.DrawLine(Pens.Black, box.Left + 2, middle - 1, box.Right - 2, middle - 1);
                if (!node.IsExpanded)
                {
                    graphics.DrawLine(Pens.Black, box.Left + box.Width / 2, box.Top + 2, box.Left + box.Width / 2, box.Bottom - 2);
                }
            }
            // The glyph's width is skipped even for leaves, so sibling images and text line up.
            x += GlyphSize + 2;

            Image image = null;
            TreeGridView grid = DataGridView as TreeGridView;
            // An index outside the ImageList falls back to the column's default image, as an unset
            // index does.
            if (node.ImageIndex >= 0 && grid != null && grid.ImageList != null && node.ImageIndex < grid.ImageList.Images.Count)
            {
                image = grid.ImageList.Images[node.ImageIndex];
            }
            else if (OwningColumn is TreeGridColumn)
            {
                image = ((TreeGridColumn)OwningColumn).DefaultNodeImage;
            }
            if (image != null)
            {
                // The image is at most 16 pixels and shrinks for short rows, e.g. a 14-pixel row
                // gives 12.
                int size = Math.Min(16, cellBounds.Height - 2);
                graphics.DrawImage(image, new Rectangle(x, middle - size / 2, size, size));
                x += size + 3;
            }

            bool bSelected = (cellState & DataGridViewElementStates.Selected) != 0;
            // The width is clamped at 0 when a deep indent runs past the cell's right edge.
            Rectangle textBounds = new Rectangle(x, cellBounds.Y, Math.Max(0, cellBounds.Right - x), cellBounds.Height);
            // NoPrefix shows an "&" as typed, and EndEllipsis trims text that does not fit the
            // cell.
            TextRenderer.DrawText(graphics, formattedValue == null ? string.Empty : formattedValue.ToString(), cellStyle.Font,
                textBounds, bSelected ? cellStyle.SelectionForeColor : cellStyle.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }
    }
}
