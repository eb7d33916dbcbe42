/*
 * Hosts the reports pane of an MMC form view: a tree of report files read from the agent's report
 * folder sits on the left, and a web browser on the right shows the selected report.
 * IFormViewControl.Initialize links the control to its parent view and agent. InitializeControl
 * then rebuilds the tree from disk, and runs again when the watcher reports a deletion, on
 * refresh, or after a failed delete. Each selection rebuilds the view's Actions pane, with one
 * path for a single folder or report and another for a multi-selection kept in the tree's
 * CachedNodes. The print, find and refresh actions work on the embedded browser, and the Auto
 * checkbox drives a 5-second timer that reloads the page.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.ManagementConsole;
using System.IO; 

namespace SMSQLUISnapIn
{
    public partial class SMSQLReportsCtrl : UserControl, IFormViewControl
    {
        /// <summary>
        /// Parent form view, set in IFormViewControl.Initialize. Its SelectionData receives the
        /// display name and the Actions pane items built on every selection, and it shows the
        /// context menu. It stays null until Initialize runs, so any handler that uses it before
        /// then fails into its catch block.
        /// </summary>
        SMSQLReportsView        m_parentView;
        /// <summary>
        /// Agent of the scope node's server, taken in Initialize. InitializeControl reads the
        /// report root from m_Data.m_strReportFolder and builds no tree while this is null.
        /// </summary>
        public SMSQLAgent       m_Agent;
        /// <summary>
        /// Command group GUID passed to IOleCommandTarget.Exec in Find, paired with a
        /// MiscCommandTarget value as the command id. Exec takes it by ref, which needs a variable
        /// rather than a constant.
        /// </summary>
        private Guid cmdGuid =  new Guid("ED016940-BD5B-11CF-BA4E-00C04FD70816");

        /// <summary>
        /// Lets InitializeControl call itself again through Control.Invoke when it is entered off
        /// the UI thread, for example from the file watcher.
        /// </summary>
        public delegate void InitializeControlDelegate();
        /// <summary>
        /// Command ids for the Exec call; Find passes Find (1).
        /// </summary>
        private enum MiscCommandTarget
        {
            Find = 1,
            ViewSource = 2,
            Options = 3
        }
        
        /// <summary>
        /// Wires the tree and timer handlers after InitializeComponent has created treeRp. The
        /// timer gets a 5000 ms interval but runs only while checkAuto is checked. The watcher is
        /// hooked only for deletions, and each one rebuilds the whole tree.
        /// </summary>
        public SMSQLReportsCtrl()
        {
            InitializeComponent();
            treeRp.AfterSelect      += new TreeViewEventHandler(treeRp_AfterSelect);
            treeRp.BeforeSelect     += new TreeViewCancelEventHandler(treeRp_BeforeSelect);

            m_Clock.Interval        = 5000;
            m_Clock.Tick            += new EventHandler(m_Clock_Tick);
            m_Watcher.Deleted       += new FileSystemEventHandler(m_Watcher_Changed);
            treeRp.MouseClick       +=new MouseEventHandler(Report_MouseClick);
        }

        /// <summary>
        /// Runs before a node becomes selected. It acts only when exactly Ctrl or exactly Shift is
        /// held; Ctrl and Shift together match neither comparison. If the target node's path is
        /// then a folder, the cached multi-selection is cleared, its highlight is removed and
        /// m_first is reset, so folders do not join a multi-selection of reports. Nodes without a
        /// Tag are ignored.
        /// </summary>
        void treeRp_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                bool bCtrl = ModifierKeys == Keys.Control;
                bool bShift = ModifierKeys == Keys.Shift;
                if (bCtrl || bShift)
                {
                    System.Windows.Forms.TreeNode selectedNode = e.Node;
                    if (selectedNode == null || selectedNode.Tag == null)
                        return;
                    string strPath = selectedNode.Tag as string;
                    if (Directory.Exists(strPath))
                    {
                        if (treeRp.CachedNodes.Count > 0)
                        {
                            treeRp.removePaintOnCachedNodes();
                            treeRp.CachedNodes.Clear();
                        }
                        treeRp.m_first = null; 
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed in report tree view Before Selection event." + "\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Bound only to Deleted in the constructor. FileSystemWatcher raises its events on a
        /// worker thread, and InitializeControl handles that by moving to the UI thread. Any
        /// deletion under the report folder rebuilds the whole tree and selects the root again.
        /// </summary>
        void m_Watcher_Changed(object sender, FileSystemEventArgs e)
        {
            InitializeControl();
        }

        /// <summary>
        /// Reload timer. A Windows Forms timer ticks on the UI thread, so Tick can use webBrowser
        /// directly.
        /// </summary>
        public System.Windows.Forms.Timer m_Clock = new System.Windows.Forms.Timer();
        /// <summary>
        /// Watches the report root set in InitializeControl, subfolders included.
        /// </summary>
        public System.IO.FileSystemWatcher m_Watcher = new System.IO.FileSystemWatcher();
        /// <summary>
        /// Every 5 seconds while Auto is checked, reloads the page the browser is showing.
        /// </summary>
        void m_Clock_Tick(object sender, EventArgs e)
        {
            webBrowser.Refresh();
        }

        /// <summary>
        /// Rebuilds the display name and Actions pane after each selection. When more than one node
        /// is cached in the tree's multi-selection, it shows a placeholder instead of the browser
        /// and offers only Delete and Print for the whole set. Otherwise a folder node shows a
        /// prompt and, unless it is the root, a Delete All action. A report node is loaded into the
        /// browser and gets refresh, delete, new window, Notepad, print, preview and find actions.
        /// </summary>
        void treeRp_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (treeRp.CachedNodes.Count > 1)
                {
                    System.Windows.Forms.TreeNode selectedNode = treeRp.SelectedNode;
                    if (selectedNode == null || selectedNode.Tag == null)
                        return;
                    string strPath = selectedNode.Tag as string;
                    // In multi-select mode with a folder as the current node, the title and
                    // Actions pane stay as the previous selection left them.
                    if (Directory.Exists(strPath))
                        return;
                
                    // In multi-select mode the pane title is the parent folder's name, for example
                    // "Backup" when several reports from that folder are selected.
                    m_parentView.SelectionData.DisplayName = selectedNode.Parent.Text;
                    m_parentView.SelectionData.Update(m_parentView.SelectionData.DisplayName, false);
                    // Cleared on every selection so that actions added for the previous node do
                    // not pile up; only the standard Refresh verb stays enabled.
                    m_parentView.SelectionData.ActionsPaneItems.Clear();

                    m_parentView.SelectionData.EnabledStandardVerbs = StandardVerbs.Refresh;
                    // Blanks the browser so a previously shown report is not left hidden behind
                    // the placeholder text.
                    webBrowser.Navigate("about:blank");
                    webBrowser.Visible = false;
                    txtRoot.Visible = true;
                    txtRoot.Text = "\nReport view is not available when multiple items are selected.";

                     Microsoft.ManagementConsole.Action actionDel = new Microsoft.ManagementConsole.Action("&Delete", "Delete");
                    actionDel.ImageIndex = 21;
                    actionDel.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(del_Multiple_Triggered);
                    m_parentView.SelectionData.ActionsPaneItems.Add(actionDel);

                    Microsoft.ManagementConsole.Action action = new Microsoft.ManagementConsole.Action("&Print", "Print");
                    action.ImageIndex = 5;
                    action.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(print_Multiple_Triggered);
                    m_parentView.SelectionData.ActionsPaneItems.Add(action);
                    return;
                }
                // Single-selection path: the node's own text becomes the pane title.
                TreeNode selectedNode1 = treeRp.SelectedNode;
                if (selectedNode1 == null || selectedNode1.Tag == null)
                    return;
                string strPath1 = selectedNode1.Tag as string;
                m_parentView.SelectionData.DisplayName = selectedNode1.Text;

     
                m_parentView.SelectionData.Update(m_parentView.SelectionData.DisplayName, false);
                m_parentView.SelectionData.ActionsPaneItems.Clear();
                m_parentView.SelectionData.EnabledStandardVerbs = StandardVerbs.Refresh;
                if (Directory.Exists(strPath1))
                {
                    // The root node has no parent, so the report root itself never gets a Delete
                    // All action. Subfolders do, and del_Triggered empties them while keeping the
                    // folder.
                    if (selectedNode1.Parent != null)
                    {
                        Microsoft.ManagementConsole.Action actionAll = new Microsoft.ManagementConsole.Action("&Delete All", "&Delete All");
                        actionAll.ImageIndex = 21;
                        actionAll.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(del_Triggered);
                        m_parentView.SelectionData.ActionsPaneItems.Add(actionAll);
                    }

                    webBrowser.Navigate("about:blank");
                    webBrowser.Visible = false;
                    txtRoot.Visible = true;
                    txtRoot.Text = "\nPlease select a report to view its contents.";
                }
                else
                {
                    webBrowser.Visible = true;
                    txtRoot.Visible = false;
                    Microsoft.ManagementConsole.Action actionEx = new Microsoft.ManagementConsole.Action("R&efresh Report", "Refresh Report");
                    actionEx.ImageIndex = 38;
                    actionEx.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(ref_Triggered);
                    m_parentView.SelectionData.ActionsPaneItems.Add(actionEx);

                    actionEx = new Microsoft.ManagementConsole.Action("&Delete", "Delete");
                    actionEx.ImageIndex = 21;
                    actionEx.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(del_Triggered);
                    m_parentView.SelectionData.ActionsPaneItems.Add(actionEx);

                    // new Uri throws for a Tag that is not an absolute path, which ends in the
                    // catch message. Url and Navigate both load the same path.
                    webBrowser.Url = new System.Uri(strPath1);
                    webBrowser.Navigate(strPath1);

                    actionEx = new Microsoft.ManagementConsole.Action("&New window", "New window");
                    actionEx.ImageIndex = 5;
                    actionEx.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(new_Triggered);
                    m_parentView.SelectionData.ActionsPaneItems.Add(actionEx);

                    try
                    {
                        // The Notepad action is offered only when the path is an existing file; if
                        // the check throws, the action is simply left out.
                        if (File.Exists(strPath1))
                        { 
                            actionEx = new Microsoft.ManagementConsole.Action("&Open in Notepad", "Open in Notepad");
                            actionEx.ImageIndex = 5;
                            actionEx.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(notepad_Triggered);
                            m_parentView.SelectionData.ActionsPaneItems.Add(actionEx);
                        }
                    }
                    catch (Exception)
                    { 
                    }
                    actionEx = new Microsoft.ManagementConsole.Action("&Print", "Print");
                    actionEx.ImageIndex = 5;
                    actionEx.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(print_Triggered);
                    m_parentView.SelectionData.ActionsPaneItems.Add(actionEx);

                    actionEx = new Microsoft.ManagementConsole.Action("P&rint Preview", "Print Preview");
                    actionEx.ImageIndex = 5;
                    actionEx.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(printpreview_Triggered);
                    m_parentView.SelectionData.ActionsPaneItems.Add(actionEx);

                    actionEx = new Microsoft.ManagementConsole.Action("&Find in Report", "Find in Report");
                    actionEx.ImageIndex = 5;
                    actionEx.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(findReport_Triggered);
                    m_parentView.SelectionData.ActionsPaneItems.Add(actionEx);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed to load the report data." + "\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
         /// <summary>
         /// Runs the browser's find command on the loaded report through Find. Find reports its own
         /// errors, so this catch sees only failures around the call.
         /// </summary>
         public void findReport_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Find();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed to invoke the Find dialog." + "\nDetails : " + ex.Message + "\nStack Trace : " + ex.StackTrace, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Prints every report in the multi-selection with the current print settings after one
        /// Yes/No confirmation. It does nothing when fewer than two nodes are cached.
        /// </summary>
        private void print_Multiple_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (treeRp.CachedNodes.Count > 1)
                {
                    if (System.Windows.Forms.MessageBox.Show("Do you want to print all the selected reports using current print settings?\n", SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                        return;
                    int yes = treeRp.CachedNodes.Count;
                    // Each report is loaded into its own off-screen browser and printed once it
                    // has loaded. The loop returns at the first node without a tag and at the
                    // first folder, so later reports are not printed.
                    foreach (TreeNode node in treeRp.CachedNodes)
                    {
                        System.Windows.Forms.TreeNode selectedNode = node;
                        if (selectedNode == null || selectedNode.Tag == null)
                            return;
                        string strPath = selectedNode.Tag as string;
                        if (Directory.Exists(strPath))
                            return;
                        // This browser is never added to the form and lives until
                        // PrintLoadedReport disposes it. Setting Url starts an asynchronous load,
                        // so printing happens later in DocumentCompleted, after this method has
                        // returned.
                        WebBrowser wbPrint = new WebBrowser();
                        wbPrint.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(PrintLoadedReport);
                        wbPrint.Url = new System.Uri(strPath);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed to print the selected reports." + "\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Completion handler for the off-screen browsers created in print_Multiple_Triggered.
        /// WebBrowser.Print prints without a dialog using the current settings. The browser is
        /// disposed whether or not printing succeeds.
        /// </summary>
        private void PrintLoadedReport(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            WebBrowser wbPrint = (WebBrowser)sender;
            try
            {
                wbPrint.Print();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed to print the selected reports." + "\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
            finally
            {
                wbPrint.Dispose();
            }
        }
        /// <summary>
        /// Opens the print dialog for the report in the main browser.
        /// </summary>
        private void print_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                webBrowser.ShowPrintDialog();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed to invoke the Print dialog." + "\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Opens the print preview dialog for the report in the main browser.
        /// </summary>
        private void printpreview_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                webBrowser.ShowPrintPreviewDialog();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed to invoke the Print Preview dialog." + "\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Reloads the selected report from disk. If the selected node is a folder, it rebuilds the
        /// whole tree instead.
        /// </summary>
        private void ref_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                TreeNode selectedNode = treeRp.SelectedNode;
                if (selectedNode == null || selectedNode.Tag == null)
                    return;
                string strPath = selectedNode.Tag as string;
                if (strPath == null)
                    return;
                if (Directory.Exists(strPath))
                {
                    InitializeControl();
                    return;
                }
                webBrowser.Url = new System.Uri(strPath);
                webBrowser.Navigate(strPath);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed to load the report data." + "\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Rebuilds the tree from disk. InitializeControl already shows its own failures in a
        /// message box.
        /// </summary>
        private void refresh_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
				InitializeControl();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed to load the report data." + "\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Deletes a folder recursively. Files go first, then each subfolder through this method,
        /// then the folder itself, because Directory.Delete without the recursive flag fails on a
        /// non-empty folder. The first file that fails stops the walk and leaves the rest in place.
        /// Example: if R\A holds x.txt and R\A\B holds y.txt, x.txt is deleted, then y.txt and B,
        /// then A.
        /// </summary>
        public void Delete(string strPath)
        {
            string[] sDirs = Directory.GetDirectories(strPath);
            string[] sFiles = Directory.GetFiles(strPath);
            foreach (string sFile in sFiles)
                File.Delete(sFile);
            foreach (string sFolder in sDirs)
                Delete(sFolder);
            Directory.Delete(strPath);
        }
        /// <summary>
        /// Empties a folder the same way Delete does but keeps the folder itself, so the folder
        /// node in the tree stays valid after Delete All.
        /// </summary>
        public void DeleteEx(string strPath)
        {
            string[] sDirs = Directory.GetDirectories(strPath);
            string[] sFiles = Directory.GetFiles(strPath);
            foreach (string sFile in sFiles)
                File.Delete(sFile);
            foreach (string sFolder in sDirs)
                Delete(sFolder);
        }
        /// <summary>
        /// Deletes every report file in the multi-selection after one confirmation, removing each
        /// node from both the cache and the tree.
        /// </summary>
        private void del_Multiple_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (treeRp.CachedNodes.Count > 1)
                {
                    if (System.Windows.Forms.MessageBox.Show("Are you sure you want to delete the selected reports?\n", SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                        return;
                    int yes = treeRp.CachedNodes.Count;
                    treeRp.SelectedNode = null; 
                    // Walks the cache from the end so that RemoveAt(i) never shifts an entry not
                    // yet visited; with 3 cached nodes the indices go 2, 1, 0. The walk stops at
                    // the first folder or untagged entry it reaches.
                    for (int i = yes - 1; i >= 0; i--)
                    {
                         System.Windows.Forms.TreeNode selectedNode = (System.Windows.Forms.TreeNode)treeRp.CachedNodes[i];
                        if (selectedNode == null || selectedNode.Tag == null)
                            return;
                        string strPath = selectedNode.Tag as string;
                        if (Directory.Exists(strPath))
                            return;
                        File.Delete(strPath);
                        TreeNode parentNode = selectedNode.Parent;
                        if (parentNode != null)
                        {
                            treeRp.CachedNodes.RemoveAt(i); 
                            parentNode.Nodes.Remove(selectedNode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Deletion of reports failed." + "\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                // After a failure partway through, the tree is rebuilt from disk so it again
                // matches the files that remain.
                InitializeControl();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

        }
        /// <summary>
        /// Deletes the selected item after confirmation. A report file is deleted and its node
        /// removed. A folder is emptied with DeleteEx and only its child nodes are cleared, so the
        /// folder node stays selected.
        /// </summary>
        private void del_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                TreeNode selectedNode = treeRp.SelectedNode;
                if (selectedNode == null || selectedNode.Tag == null)
                    return;
                string strPath = selectedNode.Tag as string;
                if (strPath == null)
                    return;
                TreeNode parentNode = selectedNode.Parent;
                if (System.Windows.Forms.MessageBox.Show("Are you sure you want to delete the selected reports?\n", SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                        return;
                if (Directory.Exists(strPath))
                {
                    DeleteEx(strPath);
                    if (selectedNode.Nodes != null)
                        selectedNode.Nodes.Clear();
                }
                else
                {
                    File.Delete(strPath);
                    if (parentNode != null)   
                        parentNode.Nodes.Remove (selectedNode); 
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Deletion of reports failed." + "\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                InitializeControl();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        #region IFormViewControl Members

        /// <summary>
        /// Called by MMC when the form view is created. It keeps the parent view and, if its scope
        /// node is an SMSQLReportNode, that server's agent. Otherwise m_Agent stays null and
        /// InitializeControl later leaves the tree empty. The tree is not built here; that happens
        /// only when InitializeControl runs.
        /// </summary>
        void IFormViewControl.Initialize(FormView parentSelectionFormView)
        {
            try
            {
                m_parentView = (SMSQLReportsView)parentSelectionFormView;
                SMSQLReportNode reportNode = m_parentView.ScopeNode as SMSQLReportNode;
                if (reportNode == null)
                    return;
                m_Agent = reportNode.m_ServerData.m_Agent;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed to load the report data." + "\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
        }

        #endregion

        /// <summary>
        /// Picks a folder node's icon from its own text. Backup, Restore, Config, Delete and Debug
        /// are tested in that order (case-sensitive), the first match decides the index, and 15 is
        /// the default. Example: "RestoreDebug" gets 16 because Restore is tested before Debug. The
        /// indices refer to the image strip loaded in SMEReportsCtrl_Load.
        /// </summary>
        private void SetImageIndexEx(TreeNode node)
        {
            try
            { 
                if (node == null)
                    return;
                node.ImageIndex = 15;
                node.SelectedImageIndex = 15; 
                if (node.Text.IndexOf("Backup") != -1)
                {
                    node.ImageIndex = 15;
                    node.SelectedImageIndex = 15; 
                }
                else if (node.Text.IndexOf("Restore") != -1)
                {
                    node.ImageIndex = 16;
                    node.SelectedImageIndex = 16; 
                }
                else if (node.Text.IndexOf("Config") != -1)
                {
                    node.ImageIndex = 14;
                    node.SelectedImageIndex = 14; 
                }
                else if (node.Text.IndexOf("Delete") != -1)
                {
                    node.ImageIndex = 21;
                    node.SelectedImageIndex = 21; 
                }
                else if (node.Text.IndexOf("Debug") != -1)
                {
                    node.ImageIndex = 34;
                    node.SelectedImageIndex = 34; 
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Applies the same mapping to report nodes, but from the parent folder's text, so every
        /// report shares its folder's icon. Nodes without a parent keep their current icons.
        /// </summary>
        private void SetImageIndex(TreeNode node)
        {
            try
            {
                if (node == null)
                    return;
                if (node.Parent == null)
                    return;
                node.ImageIndex = 15;
                node.SelectedImageIndex = 15; 
                if (node.Parent.Text.IndexOf("Backup") != -1)
                {
                    node.ImageIndex = 15;
                    node.SelectedImageIndex = 15; 
                }
                else if (node.Parent.Text.IndexOf("Restore") != -1)
                {
                    node.ImageIndex = 16;
                    node.SelectedImageIndex = 16; 
                }
                else if (node.Parent.Text.IndexOf("Config") != -1)
                {
                    node.ImageIndex = 14;
                    node.SelectedImageIndex = 14; 
                }
                else if (node.Parent.Text.IndexOf("Delete") != -1)
                {
                    node.ImageIndex = 21;
                    node.SelectedImageIndex = 21; 
                }
                else if (node.Parent.Text.IndexOf("Debug") != -1)
                {
                    node.ImageIndex = 34;
                    node.SelectedImageIndex = 34; 
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rebuilds the tree from the report folder on disk in three levels: the root node tagged
        /// with the folder, one node per subfolder, and one node per file in each subfolder. Files
        /// directly in the root and folders nested deeper are not listed. Each node's Tag holds its
        /// full path, and the selection and action handlers use Directory.Exists on it to tell
        /// folders from files.
        /// </summary>
        public void InitializeControl()
        {
            try
            {
                // Watcher events and other callers may arrive on another thread. In that case the
                // call is repeated on the UI thread and this invocation returns.
                if (this.InvokeRequired)
                {
                    this.Invoke(new InitializeControlDelegate(InitializeControl));
                    return;
                }
                // The cache is cleared along with the nodes so that no multi-selection refers to
                // removed nodes. Both happen before the agent check, so a null agent leaves an
                // empty tree.
                treeRp.CachedNodes.Clear();
                treeRp.Nodes.Clear();
                Cursor.Current = Cursors.WaitCursor;
                if (m_Agent == null)
                    return;
                string strRoot = m_Agent.m_Data.m_strReportFolder;
                TreeNode root = treeRp.Nodes.Add("SnapManager Reports");
                root.Tag = strRoot;
                root.ImageIndex = 5;
                root.SelectedImageIndex = 5; 
                // Points the watcher at the current root on every rebuild. A missing or invalid
                // folder throws here or in GetDirectories, which ends in the message box with only
                // the root node in the tree.
                m_Watcher.Path = strRoot;
                m_Watcher.IncludeSubdirectories = true;
                string[] folders = Directory.GetDirectories(strRoot);
                string[] list;
                TreeNode actionNode;
                string[] files;
                ArrayList fileList;
                string[] Filename;
                string FilePath;
                TreeNode child;  
              
                foreach (string folder in folders)
                {
                    // The last segment after a backslash or slash becomes the node text. For example,
                    // "C:\Reports\Backup" is shown as "Backup" while the full path stays in Tag.
                    list = folder.Split("\\/".ToCharArray());
                    if (list != null && list.Length > 0)
                    {
                        actionNode = root.Nodes.Add(list[list.Length - 1]);
                        actionNode.Tag = folder;
                        SetImageIndexEx(actionNode); 
                        files = Directory.GetFiles(folder);
                        fileList = new ArrayList(files);
                        foreach (string filename in fileList)
                        {
                            Filename = filename.Split("\\/".ToCharArray());
                            if (Filename != null && Filename.Length > 0)
                            {
                                FilePath = Filename[Filename.Length - 1];
                                // Files whose names start with "jbmgmt" are not shown.
                                if (FilePath.StartsWith("jbmgmt"))
                                    continue;
                                // Drops ".txt" from the shown name only; for example,
                                // "C:\Reports\Backup\Run1.txt" shows as "Run1" while Tag keeps the
                                // full path. Other extensions stay visible.
                                if (FilePath.EndsWith(".txt"))
                                    FilePath = FilePath.Substring(0, FilePath.Length - ".txt".Length);
                                child = actionNode.Nodes.Add(FilePath);
                                child.Tag = filename;
                                SetImageIndex(child); 
                            }
                        }
                    }
                }
                // Selecting the root fires AfterSelect, which shows the "select a report" prompt
                // and resets the Actions pane.
                if (treeRp.Nodes.Count > 0)
                {
                    treeRp.Nodes[0].Expand();
                    treeRp.SelectedNode = treeRp.Nodes[0]; 
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed to initialize report data." + "\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// A right-click on the tree asks the parent view to show its context menu at the click
        /// point converted to screen coordinates. Failures are ignored.
        /// </summary>
        void Report_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                    m_parentView.ShowContextMenu(this.PointToScreen(e.Location), true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the selected node's path in Notepad as a separate process. AfterSelect offers this
        /// action only for existing files.
        /// </summary>
        void notepad_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                TreeNode selectedNode = treeRp.SelectedNode;
                if (selectedNode == null || selectedNode.Tag == null)
                {
                    System.Windows.Forms.MessageBox.Show("Select an item in the Report Tree.\n", SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }
                string Report = selectedNode.Tag as string;
                if (Report == null)
                {
                    System.Windows.Forms.MessageBox.Show("Select an item in the Report Tree.\n", SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }
                Process prc = new Process();
                prc.StartInfo.FileName = "notepad.exe";
                prc.StartInfo.Arguments = Report;
                prc.Start();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed to load the rreport." + "\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Hands the selected report path to SMSQLHelper.ShowReportAsync so it is shown outside
        /// this pane.
        /// </summary>
        void new_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                TreeNode selectedNode = treeRp.SelectedNode;
                if (selectedNode == null || selectedNode.Tag == null)
                {
                    System.Windows.Forms.MessageBox.Show("Select an item in the Report Tree.\n", SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }
                string Report = selectedNode.Tag as string;
                if (Report == null)
                {
                    System.Windows.Forms.MessageBox.Show("Select an item in the Report Tree.\n", SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }
                SMSQLHelper.ShowReportAsync(Report);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed to load the Report." + "\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void panel4_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Builds the tree's image list from the SMSQLimagelist bitmap. AddStrip cuts the strip
        /// into images of the list's ImageSize (16 by 16 by default), and pure green (0, 255, 0) is
        /// made transparent. All the ImageIndex values given to tree nodes index this list.
        /// </summary>
        private void SMEReportsCtrl_Load(object sender, EventArgs e)
        {
            try
            {
                Bitmap theBitmap = new Bitmap(SMSQLResource.SMSQLimagelist);
                treeRp.ImageList = new ImageList();
                Color mask = Color.FromArgb(0, 255, 0);
                treeRp.ImageList.TransparentColor = mask;
                treeRp.ImageList.Images.AddStrip(theBitmap);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed to load the Report data." + "\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Starts or stops the 5-second reload of the browser.
        /// </summary>
        private void checkAuto_CheckedChanged(object sender, EventArgs e)
        {
            if (checkAuto.Checked)
                m_Clock.Start();
            else
                m_Clock.Stop();
        }

        /// <summary>
        /// Runs the Find command (MiscCommandTarget.Find) through the loaded document's
        /// IOleCommandTarget, with cmdGuid as the command group and objNull passed as both the in
        /// and out argument. With no document loaded, GetDocument returns null and reading
        /// DomDocument throws, which ends in the message box.
        /// </summary>
        public void Find()
        {
            IOleCommandTarget cmdTarget;
            object objNull = new object();
            try
            {
                cmdTarget = (IOleCommandTarget)GetDocument().DomDocument;
                cmdTarget.Exec(ref cmdGuid, (uint)MiscCommandTarget.Find, 0, ref objNull, ref objNull);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed to load the .html document."
                                                     + "\nDetails : " + ex.Message
                                                     + "\nStack Trace : " + ex.StackTrace, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }

        }

        /// <summary>
        /// Returns the browser's current document, which is null when nothing is loaded, so callers
        /// must allow for null.
        /// </summary>
        private HtmlDocument GetDocument()
        {
            try
            {
                HtmlDocument doc = webBrowser.Document;
                return doc;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed to load the Html Document."
                                                     + "\nDetails : " + ex.Message
                                                     + "\nStack Trace : " + ex.StackTrace, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                return null;
            }
        }
    }
}
