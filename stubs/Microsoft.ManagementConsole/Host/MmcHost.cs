// Stand-in for the Microsoft Management Console's snap-in library and host (mmc.exe), written from this
// project's callers: it loads a snap-in assembly, creates its SnapIn class and shows in one window the
// scope tree, the selected node's form view and the actions pane.
//
//   mono MmcHost.exe <snap-in assembly> [<SnapIn class name>]
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using MmcAction = Microsoft.ManagementConsole.Action;

namespace MmcHost
{
    /// <summary>
    /// Loads the snap-in assembly named by the first argument, resolving its dependencies from that
    /// assembly's folder, and creates the first non-abstract SnapIn subclass found, or the one
    /// whose short or full name matches the second argument. It then calls OnInitialize and shows
    /// one WinForms window. The window keeps a TreeNode and at most one cached FormView per
    /// ScopeNode, and listens to Changed events on nodes, actions and selections to redraw the tree
    /// and rebuild the actions pane. Every call into the snap-in goes through RunSnapInCall, which
    /// shows any exception in a message box and completes the status unless manual completion was
    /// enabled. Unlike MMC, which finds a snap-in through its installed registration and runs
    /// snap-in code on a thread apart from the console's UI thread, this host takes an assembly
    /// path on the command line and makes every snap-in call synchronously on the window's thread.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: MmcHost.exe <snap-in assembly> [<SnapIn class name>]");
                return 2;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            SnapIn snapIn;
            try
            {
                snapIn = CreateSnapIn(Path.GetFullPath(args[0]), args.Length > 1 ? args[1] : null);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Cannot load the snap-in: " + ex);
                return 1;
            }

            ConsoleWindow window = new ConsoleWindow(snapIn);
            try
            {
                snapIn.Initialize();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("The snap-in failed to initialize: " + ex);
                return 1;
            }
            window.ShowRoot();
            Application.Run(window);
            return 0;
        }

        private static SnapIn CreateSnapIn(string strAssembly, string strClass)
        {
            Assembly assembly = Assembly.LoadFrom(strAssembly);
            // Like the console, the snap-in's own folder is where its dependencies are found.
            string strDir = Path.GetDirectoryName(Path.GetFullPath(strAssembly));
            AppDomain.CurrentDomain.AssemblyResolve += delegate(object sender, ResolveEventArgs args)
            {
                string strFile = Path.Combine(strDir, new AssemblyName(args.Name).Name + ".dll");
                return File.Exists(strFile) ? Assembly.LoadFrom(strFile) : null;
            };
            foreach (Type type in assembly.GetTypes())
            {
                if (!type.IsAbstract && typeof(SnapIn).IsAssignableFrom(type)
                    && (strClass == null || type.Name == strClass || type.FullName == strClass))
                {
                    return (SnapIn)Activator.CreateInstance(type);
                }
            }
            throw new InvalidOperationException("no SnapIn class in " + strAssembly);
        }
    }

    /// <summary>
    /// The console window: scope tree on the left, the selected node's view in the middle, the actions
    /// pane on the right, the status of the last call at the bottom.
    /// </summary>
    internal class ConsoleWindow : Form
    {
        private readonly SnapIn m_SnapIn;
        private readonly TreeView m_Tree = new TreeView();
        private readonly Panel m_ViewPane = new Panel();
        private readonly FlowLayoutPanel m_ActionsPane = new FlowLayoutPanel();
        private readonly ToolStripStatusLabel m_Status = new ToolStripStatusLabel();
        private readonly ToolTip m_ToolTip = new ToolTip();
        private readonly Dictionary<ScopeNode, TreeNode> m_TreeNodes = new Dictionary<ScopeNode, TreeNode>();
        private readonly Dictionary<ScopeNode, FormView> m_Views = new Dictionary<ScopeNode, FormView>();
        private ScopeNode m_SelectedNode;
        private FormView m_CurrentView;

        public ConsoleWindow(SnapIn snapIn)
        {
            m_SnapIn = snapIn;
            Text = "Console";
            Size = new Size(1100, 700);

            m_Tree.Dock = DockStyle.Fill;
            m_Tree.HideSelection = false;
            m_Tree.ImageList = snapIn.SmallImages;
            m_Tree.BeforeExpand += Tree_BeforeExpand;
            m_Tree.AfterSelect += Tree_AfterSelect;

            m_ViewPane.Dock = DockStyle.Fill;

            m_ActionsPane.Dock = DockStyle.Fill;
            m_ActionsPane.FlowDirection = FlowDirection.TopDown;
            m_ActionsPane.WrapContents = false;
            m_ActionsPane.AutoScroll = true;
            m_ActionsPane.BackColor = SystemColors.Window;

            SplitContainer right = new SplitContainer();
            right.Dock = DockStyle.Fill;
            right.FixedPanel = FixedPanel.Panel2;
            right.Panel1.Controls.Add(m_ViewPane);
            right.Panel2.Controls.Add(m_ActionsPane);

            SplitContainer main = new SplitContainer();
            main.Dock = DockStyle.Fill;
            main.FixedPanel = FixedPanel.Panel1;
            main.Panel1.Controls.Add(m_Tree);
            main.Panel2.Controls.Add(right);

            StatusStrip statusStrip = new StatusStrip();
            statusStrip.Items.Add(m_Status);

            Controls.Add(main);
            Controls.Add(statusStrip);

            main.SplitterDistance = 230;
            right.SplitterDistance = 620;

            AsyncStatus.StatusText = ShowStatus;
        }

        public void ShowRoot()
        {
            ScopeNode root = m_SnapIn.RootNode;
            if (root == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(root.DisplayName))
            {
                Text = root.DisplayName + " - Console";
            }
            m_Tree.Nodes.Add(CreateTreeNode(root));
            m_Tree.SelectedNode = m_Tree.Nodes[0];
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            RunSnapInCall(delegate(AsyncStatus status) { m_SnapIn.Shutdown(status); });
            base.OnFormClosing(e);
        }

        private TreeNode CreateTreeNode(ScopeNode node)
        {
            TreeNode treeNode = new TreeNode();
            treeNode.Tag = node;
            m_TreeNodes[node] = treeNode;
            node.Changed += ScopeNode_Changed;
            UpdateTreeNode(node, treeNode);
            return treeNode;
        }

        /// <summary>
        /// Name, images and children of a tree node from its scope node. A node not yet expanded
        /// keeps a placeholder child, so that it shows as expandable.
        /// </summary>
        private void UpdateTreeNode(ScopeNode node, TreeNode treeNode)
        {
            treeNode.Text = node.DisplayName ?? string.Empty;
            treeNode.ImageIndex = node.ImageIndex;
            treeNode.SelectedImageIndex = node.SelectedImageIndex >= 0 ? node.SelectedImageIndex : node.ImageIndex;

            List<TreeNode> children = new List<TreeNode>();
            foreach (ScopeNode child in node.Children)
            {
                TreeNode childTreeNode;
                if (!m_TreeNodes.TryGetValue(child, out childTreeNode))
                {
                    childTreeNode = CreateTreeNode(child);
                }
                children.Add(childTreeNode);
            }
            if (children.Count == 0 && !node.Expanded)
            {
                children.Add(new TreeNode("..."));
            }

            bool bSame = children.Count == treeNode.Nodes.Count;
            for (int i = 0; bSame && i < children.Count; i++)
            {
                bSame = treeNode.Nodes[i] == children[i];
            }
            if (!bSame)
            {
                foreach (TreeNode old in treeNode.Nodes)
                {
                    ScopeNode oldNode = old.Tag as ScopeNode;
                    if (oldNode != null && oldNode.Parent != node)
                    {
                        oldNode.Changed -= ScopeNode_Changed;
                        m_TreeNodes.Remove(oldNode);
                    }
                }
                treeNode.Nodes.Clear();
                treeNode.Nodes.AddRange(children.ToArray());
            }
        }

        private void ScopeNode_Changed(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(ScopeNode_Changed), sender, e);
                return;
            }
            ScopeNode node = (ScopeNode)sender;
            TreeNode treeNode;
            if (m_TreeNodes.TryGetValue(node, out treeNode))
            {
                UpdateTreeNode(node, treeNode);
            }
            if (node == m_SelectedNode)
            {
                UpdateActionsPane();
            }
        }

        private void ExpandOnce(ScopeNode node)
        {
            if (node.Expanded)
            {
                return;
            }
            RunSnapInCall(delegate(AsyncStatus status) { node.Expand(status); });
            UpdateTreeNode(node, m_TreeNodes[node]);
        }

        private void Tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            ScopeNode node = e.Node.Tag as ScopeNode;
            if (node != null)
            {
                ExpandOnce(node);
            }
        }

        private void Tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ScopeNode node = e.Node.Tag as ScopeNode;
            if (node == null)
            {
                return;
            }
            if (m_SelectedNode != null)
            {
                m_SelectedNode.ActionsPaneItems.Changed -= Actions_Changed;
            }
            m_SelectedNode = node;
            node.ActionsPaneItems.Changed += Actions_Changed;
            ExpandOnce(node);
            ShowView(node);
            UpdateActionsPane();
        }

        /// <summary>
        /// Shows the node's default form view. A view is created once per node, then kept.
        /// </summary>
        private void ShowView(ScopeNode node)
        {
            if (m_CurrentView != null)
            {
                m_CurrentView.Control.Visible = false;
                m_CurrentView.SelectionData.Changed -= Actions_Changed;
                m_CurrentView.SelectionData.ActionsPaneItems.Changed -= Actions_Changed;
            }
            m_CurrentView = null;

            FormView view;
            if (!m_Views.TryGetValue(node, out view))
            {
                if (node.ViewDescriptions.Count == 0)
                {
                    return;
                }
                int index = node.ViewDescriptions.DefaultIndex;
                if (index < 0 || index >= node.ViewDescriptions.Count)
                {
                    index = 0;
                }
                FormViewDescription description = node.ViewDescriptions[index] as FormViewDescription;
                if (description == null)
                {
                    return;
                }
                try
                {
                    view = (FormView)Activator.CreateInstance(description.ViewType);
                    Control control = (Control)Activator.CreateInstance(description.ControlType);
                    control.Dock = DockStyle.Fill;
                    view.ScopeNode = node;
                    view.Control = control;
                    m_ViewPane.Controls.Add(control);
                    IFormViewControl formViewControl = control as IFormViewControl;
                    if (formViewControl != null)
                    {
                        formViewControl.Initialize(view);
                    }
                }
                catch (Exception ex)
                {
                    ShowError(ex);
                    return;
                }
                m_Views[node] = view;
                RunSnapInCall(delegate(AsyncStatus status) { view.Initialize(status); });
            }

            m_CurrentView = view;
            view.Control.Visible = true;
            view.SelectionData.Changed += Actions_Changed;
            view.SelectionData.ActionsPaneItems.Changed += Actions_Changed;
        }

        private void Actions_Changed(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(Actions_Changed), sender, e);
                return;
            }
            UpdateActionsPane();
        }

        /// <summary>
        /// The node's actions under its name, then the selection's actions under the selection's name.
        /// </summary>
        private void UpdateActionsPane()
        {
            m_ActionsPane.SuspendLayout();
            foreach (Control old in m_ActionsPane.Controls)
            {
                m_ToolTip.SetToolTip(old, null);
            }
            m_ActionsPane.Controls.Clear();

            ScopeNode node = m_SelectedNode;
            if (node != null)
            {
                AddHeading(node.DisplayName);
                foreach (ActionsPaneItem item in node.ActionsPaneItems)
                {
                    MmcAction action = item as MmcAction;
                    if (action != null)
                    {
                        AddActionButton(action.DisplayName, action.Description, action.ImageIndex,
                            delegate { RunSnapInCall(delegate(AsyncStatus status) { action.Fire(); }); });
                    }
                }
                if ((node.EnabledStandardVerbs & StandardVerbs.Refresh) != 0)
                {
                    AddActionButton("&Refresh", "Refresh", -1,
                        delegate { RunSnapInCall(delegate(AsyncStatus status) { node.Refresh(status); }); });
                }
            }

            FormView view = m_CurrentView;
            if (view != null && (view.SelectionData.DisplayName != null || view.SelectionData.ActionsPaneItems.Count > 0))
            {
                AddHeading(view.SelectionData.DisplayName);
                foreach (ActionsPaneItem item in view.SelectionData.ActionsPaneItems)
                {
                    MmcAction action = item as MmcAction;
                    if (action != null)
                    {
                        AddActionButton(action.DisplayName, action.Description, action.ImageIndex,
                            delegate { RunSnapInCall(delegate(AsyncStatus status) { view.RunSelectionAction(action); }); });
                    }
                }
                if ((view.SelectionData.EnabledStandardVerbs & StandardVerbs.Refresh) != 0)
                {
                    AddActionButton("&Refresh", "Refresh", -1,
                        delegate { RunSnapInCall(delegate(AsyncStatus status) { view.Refresh(); }); });
                }
            }
            m_ActionsPane.ResumeLayout();
        }

        private void AddHeading(string text)
        {
            Label heading = new Label();
            heading.Text = text ?? string.Empty;
            heading.Font = new Font(Font, FontStyle.Bold);
            heading.BackColor = SystemColors.ControlLight;
            heading.Width = PaneWidth();
            heading.Height = 22;
            heading.TextAlign = ContentAlignment.MiddleLeft;
            m_ActionsPane.Controls.Add(heading);
        }

        private void AddActionButton(string text, string description, int imageIndex, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.TextAlign = ContentAlignment.MiddleLeft;
            button.ImageAlign = ContentAlignment.MiddleLeft;
            button.TextImageRelation = TextImageRelation.ImageBeforeText;
            if (imageIndex >= 0 && imageIndex < m_SnapIn.SmallImages.Images.Count)
            {
                button.Image = m_SnapIn.SmallImages.Images[imageIndex];
            }
            button.Width = PaneWidth();
            button.Height = 24;
            button.Click += click;
            m_ToolTip.SetToolTip(button, description);
            m_ActionsPane.Controls.Add(button);
        }

        private int PaneWidth()
        {
            return Math.Max(150, m_ActionsPane.ClientSize.Width - 8);
        }

        /// <summary>
        /// One call into the snap-in with a fresh status; what it throws is shown, as the console does.
        /// </summary>
        private void RunSnapInCall(System.Action<AsyncStatus> call)
        {
            AsyncStatus status = new AsyncStatus();
            try
            {
                call(status);
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
            status.CallReturned();
        }

        private void ShowError(Exception ex)
        {
            MessageBox.Show(this, ex.ToString(), "Console", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void ShowStatus(string text)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new System.Action<string>(ShowStatus), text);
                return;
            }
            m_Status.Text = text;
        }
    }
}
