/*
 * Hosts the database-backup view inside a management console form view: a tree of servers and
 * databases, a filter pane, a details list and action-pane items. A reload starts in
 * AsyncInitializeControl, which marks the tree as loading, shows the spinner, builds a fresh
 * SMSQLBackupProvider and starts the tree's asynchronous initialisation. When the tree raises its
 * load-complete event, the handler moves back to the UI thread, builds the nodes, the action pane
 * and the filter lists, then clears the loading flag. Checking instances rebuilds the
 * availability-group list from a map kept in chkLstBoxNodes.Tag, and Filter or Unfilter rebuilds
 * the tree with or without a DatabaseFilterCriteria. IFormViewControl.Initialize must run before
 * any of this, because almost every method uses m_parentView.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using System.ServiceModel;
using GaldaLor.SnapManager.SMSQLServices;

using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    public partial class SMSQLBackupCtrl : UserControl, IFormViewControl
    {
        /// <summary>
        /// Set by IFormViewControl.Initialize. The parameterless LoadActionPane returns early while
        /// it is null, but the other methods use it without a check.
        /// </summary>
        public SMSQLBackupView m_parentView = null;
        /// <summary>
        /// Replaced with a new provider on every InitializeControl and AsyncInitializeControl.
        /// PopulateFilterControls, DetachDB_handler and DelClone_handler read m_pDBInfo and
        /// m_svrSMSQL from whichever provider was built last.
        /// </summary>
        public SMSQLBackupProvider m_Provider = null;
        /// <summary>
        /// The scope node cast in AsyncInitializeControl. It stays null until that has run, and
        /// DelClone_handler takes the agent for its dialog from it.
        /// </summary>
        public SMSQLBackupNode exNode;
        /// <summary>
        /// The parent server node of the scope node. The notification handler matches its server
        /// name against the incoming name, and the load-complete handler uses its DisplayName in
        /// status text.
        /// </summary>
        public SMSQLServerNode nodeRoot;
        /// <summary>
        /// Saved by HideFilterPane and restored by ShowFilterPane. It is zero until the pane has
        /// been hidden once.
        /// </summary>
        private int spltrDistance;
        /// <summary>
        /// Decides which toggle action treeBkUp_AfterSelect adds. false means the pane is visible,
        /// so a Hide action is offered. PopulateFilterControls resets it to false when it reopens
        /// the pane.
        /// </summary>
        private bool bFilterPaneHidden = false;

        /// <summary>
        /// Delegate for Asynchronous operation - called when the load is complete for backup data
        /// </summary>
        public delegate void AysnchronousLoadComplete(object data);

        /// <summary>
        /// delegate for event handler for work done by main thread
        /// </summary>
        public delegate void NotificationHandlerDelegate(string strServer);

        /// <summary>
        /// Used by SetRefresh to post itself back onto the UI thread when it is called from a
        /// worker thread.
        /// </summary>
        public delegate void SetRefreshDelegate(bool bStatus);

        /// <summary>
        /// Reports load progress to the console. AsyncInitializeControl starts it at 3 of 10, the
        /// load-complete handler reports 8 and then 10, and Complete is called in that handler's
        /// finally block.
        /// </summary>
        public CustomStatus status = new CustomStatus();

        /// <summary>
        /// database selection
        /// </summary>
        Dictionary<string, List<string>> mapSQLServerInst = new Dictionary<string, List<string>>();

        /// <summary>
        /// One tooltip shared by every tree node. The hover handler swaps its text to the reason
        /// stored on the node under the mouse.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTipForDb = new System.Windows.Forms.ToolTip();

        /// <summary>
        /// Constructor 
        /// </summary>
        public SMSQLBackupCtrl()
        {
            // Must come first, because every statement after it touches controls created here.
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            // Only the tree's completion event finishes an asynchronous load. Without this
            // handler, bLoadOn would stay true and later refreshes would be ignored.
            treeBkUp.eventAysnchLoadComplete += new SMTree.AysnchronousLoadComplete(treeBkUp_eventAysnchLoadComplete);
            // Subscribed through the type rather than an instance, so notifications arrive for any
            // server. The handler drops those whose server name does not match nodeRoot.
            SMSQLNotificationHandler.eventBackup_NotifyRefresh += new SMSQLNotificationHandler.Backup_NotifyRefresh(SMSQLNotificationHandler_eventBackup_NotifyRefresh);
            treeBkUp.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeBkUp_AfterSelect);

            // Sets the priority range to the full span of the Max control, from its Minimum of 1
            // up to the NumericUpDown default Maximum of 100. The filter therefore starts out
            // accepting every priority.
            bkupPrioMin.Value = bkupPrioMax.Minimum;
            bkupPrioMax.Value = bkupPrioMax.Maximum;

            // The replica-type, preferred-replica and priority inputs start hidden and disabled.
            // EnableAGReleatedInputCtl switches them on only when an availability group is
            // checked.
            ShowAGReleatedInputCtl(false);
            EnableAGReleatedInputCtl(false);

            // Empties both checked lists and disables Filter and Unfilter until the first load
            // completes and repopulates them.
            EnableFilterControl(false);
        }
        /// <summary>
        /// To set the refresh bar.
        /// </summary>
        public void SetRefresh(bool bStatus)
        {
            try
            {
                // Checked so that worker-thread callers, such as the load-complete path, never
                // touch controls directly.
                if (this.InvokeRequired)
                {
                    // BeginInvoke queues the call and returns at once, so the worker thread does
                    // not wait for the UI thread to process it.
                    this.BeginInvoke(new SetRefreshDelegate(SetRefresh), new object[] { bStatus });
                    return;
                }
                if (pictureProgress != null)
                {
                    // The spinner image and the please-wait label are always shown or hidden
                    // together.
                    pictureProgress.Visible = bStatus;
                    lblPleaseWait.Visible = bStatus;
                }
            }
            catch (System.Exception)
            {
                // Exceptions are swallowed, for example when BeginInvoke fails because the window
                // handle is gone, so hiding the spinner never breaks the caller's path.
                return;
            }
        }

        private void treeBkUp_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Passes the inverse of bFilterPaneHidden so the toggle matches the pane's state.
                // A visible pane gets a Hide action, a hidden pane a Show action.
                LoadActionPane(!bFilterPaneHidden);
            }
            catch (System.Exception exp)
            {
                System.Windows.Forms.MessageBox.Show("Failed to load the elements of the Action Pane. \nDetails : "
                    + exp.Message + "\nStack Trace : " + exp.StackTrace, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void treeBkUp_eventAysnchLoadComplete(object data)
        {
            try
            {
                // The tree can finish loading after this control has been disposed. Returning here
                // avoids invoking on a dead control, and it skips the finally block below because
                // it is outside that try.
                if (this.IsDisposed == true)
                {
                    return;
                }
            }
            catch (System.Exception)
            {
            }

            try
            {
                // The event is raised on the tree's worker thread. The finally block below also
                // runs on this early return, so bLoadOn is cleared and progress completed on the
                // worker pass as well as on the UI pass.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new AysnchronousLoadComplete(treeBkUp_eventAysnchLoadComplete), new object[] { data });
                    return;
                }
                // Step 8 of the 10-step progress scale that AsyncInitializeControl started at 3.
                status.ReportProgress(8, 10, nodeRoot.DisplayName + ": Loading Backup data  ");
                status.Title = "Status :";
                // Nodes are built only when the provider set up a root node. Otherwise the method
                // falls through to the finally block with an empty tree.
                if (treeBkUp.m_nodeRoot != null)
                {
                    // The order matters: the nodes must exist before LoadActionPane reads
                    // SelectedNode and before Nodes[0] is expanded. PopulateFilterControls then
                    // reads m_Provider.m_pDBInfo, and only after that are the filter buttons
                    // enabled.
                    treeBkUp.AsynchLoadTree();
                    LoadActionPane(true);
                    treeBkUp.Nodes[0].Expand();

                    PopulateFilterControls(m_Provider);
                    EnableFilterControl(true);
                }
            }
            catch (System.Exception exception)
            {
                // Rebuilds the action pane even on failure, so the Backup action and the Hide
                // toggle are still offered.
                LoadActionPane(true);
                System.Windows.Forms.MessageBox.Show("Failed to load backup information. \nDetails : " + exception.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The return still runs the finally block, so the loading state is cleared on
                // failure too.
                return;
            }
            finally
            {
                try
                {
                    // Clearing the flag lets AsyncInitializeControl accept the next refresh. If it
                    // stayed true, every later reload would be skipped.
                    treeBkUp.bLoadOn = false;
                    SetRefresh(false);
                    status.ReportProgress(10, 10, nodeRoot.DisplayName + ": Loading Backup data  ");
                    status.Complete("load done", true);
                }
                catch (System.Exception)
                {
                }
            }
        }
        private void SMSQLNotificationHandler_eventBackup_NotifyRefresh(string strServer)
        {
            try
            {
                // Notifications can arrive after disposal and are dropped then.
                if (this.IsDisposed == true)
                {
                    return;
                }
            }
            catch (System.Exception)
            {
            }
            catch
            {
            }

            try
            {
                // An empty server name cannot match any view and is ignored.
                if (String.IsNullOrEmpty(strServer))
                {
                    return;
                }
                // Ignored until AsyncInitializeControl has set nodeRoot and its server data.
                if ((null == nodeRoot) || (null == nodeRoot.m_ServerData) || (String.IsNullOrEmpty(nodeRoot.m_ServerData.Server)))
                {
                    return;
                }

                // Comparison is case-insensitive through ToLower. For example, a notification for
                // "SQLHOST1" refreshes a view bound to "sqlhost1", and one for any other server is
                // ignored.
                if (nodeRoot.m_ServerData.Server.ToLower() != strServer.ToLower())
                {
                    return;
                }

                // The filters above run on the raising thread and run again on the UI thread when
                // the call is re-posted, because the posted call re-enters this same method.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new NotificationHandlerDelegate(SMSQLNotificationHandler_eventBackup_NotifyRefresh), new object[] { strServer });
                    return;
                }

                // Starts a full asynchronous reload. AsyncInitializeControl returns without
                // reloading if a load is already running.
                AsyncInitializeControl();
            }
            catch (System.Exception Exp)
            {
                // The second catch block below reports through the same handler, but without
                // exception details.
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("SnapManager for SQL Server configuration information failed to load.", Exp, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("SnapManager for SQL Server configuration information failed to load.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void LoadActionPane(bool bHideIt)
        {
            // Rebuilds the base items first, which clears the pane, so the toggle added below
            // always ends up last.
            LoadActionPane();

            // For example, bHideIt true gives "&Hide Filter Pane" with image 22 and the
            // HideFilterPane handler. false gives "&Show Filter Pane" with image 6 and
            // ShowFilterPane.
            string strActionName = bHideIt ? "&Hide Filter Pane" : "&Show Filter Pane";
            string strActionDesc = bHideIt ? "Hide Filter Pane" : "Show Filter Pane";            
            int iImageindex= bHideIt ? 22 : 6;

            Microsoft.ManagementConsole.Action action = new Microsoft.ManagementConsole.Action(strActionName, strActionDesc);
            action.ImageIndex = iImageindex;             
            if (bHideIt)
            {               
                action.Triggered += new Microsoft.ManagementConsole.ActionEventHandler(HideFilterPane);               
            }
            else
            {             
                action.Triggered += new Microsoft.ManagementConsole.ActionEventHandler(ShowFilterPane);                
            }
            // Relies on m_parentView already being set by Initialize. The overload called above
            // returns early when it is null, but this line still uses it.
            m_parentView.SelectionData.ActionsPaneItems.Add(action);
        }

        public void LoadActionPane()
        {
            try
            {
                // Leaves the pane untouched while the view or its scope hierarchy is not yet in
                // place.
                if (null == m_parentView ||
                    null == m_parentView.ScopeNode ||
                    null == m_parentView.ScopeNode.Parent)
                {
                    return;
                }

                // The title comes from the parent scope node. For a server node named "HOST1" the
                // pane reads "HOST1 - " followed by the BACK_UP resource text.
                string strNodeName = m_parentView.ScopeNode.Parent.DisplayName;
                m_parentView.SelectionData.EnabledStandardVerbs = StandardVerbs.Refresh;
                m_parentView.SelectionData.DisplayName = (strNodeName + " - " + SMSQLResource.BACK_UP);
                m_parentView.SelectionData.Update(m_parentView.SelectionData.DisplayName, false, null, null);
                // Clearing first keeps repeated calls, one per tree selection, from stacking
                // duplicate actions.
                m_parentView.SelectionData.ActionsPaneItems.Clear();

                // The backup action is always present whenever the view is ready.
                Microsoft.ManagementConsole.Action action = new Microsoft.ManagementConsole.Action("&Backup and Verify", "Backup and Verification");
                action.ImageIndex = 1;
                action.Triggered += new Microsoft.ManagementConsole.ActionEventHandler(Backup_handler);
                m_parentView.SelectionData.ActionsPaneItems.Add(action);

                TreeNode src = treeBkUp.SelectedNode;
                // Delete Clone is offered only when the selected node carries a "DATA" entry
                // holding a database whose bSnapshotLUN is true.
                if (src != null && src.Tag != null)
                {
                    try
                    {
                        if (! ((SMNode)src.Tag).m_Data.ContainsKey("DATA")) 
                        {
                            // This return leaves the method, so a node without "DATA" gets only
                            // the Backup action, plus the toggle added by the caller.
                            return;
                        }
                        GaldaLor.SnapManager.SMSQLServices.SmSqlDatabase dbInfo = ((SMNode)src.Tag).m_Data["DATA"] as GaldaLor.SnapManager.SMSQLServices.SmSqlDatabase;
                        if (dbInfo != null && dbInfo.bSnapshotLUN == true)
                        {
                            Microsoft.ManagementConsole.Action actionDClone = new Microsoft.ManagementConsole.Action("&Delete Clone", "Delete Clone");
                            actionDClone.ImageIndex = 22; 
                            actionDClone.Triggered += new Microsoft.ManagementConsole.ActionEventHandler(DelClone_handler);
                            m_parentView.SelectionData.ActionsPaneItems.Add(actionDClone);
                        }
                    }
                    catch { }
                }

                if (src == null) return;
            }
            catch (System.Exception exception)
            {
                System.Windows.Forms.MessageBox.Show("Failed to load the elements of the Action Pane. \nDetails : "
                    + exception.Message + "\nStack Trace : " + exception.StackTrace, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Tests the modifier bits in keyData, so any key pressed with both Ctrl and Shift held
            // toggles the mode, not only the bare Ctrl+Shift chord.
            int iKeydata = (int)keyData;
            if ((iKeydata & (int)Keys.Control) != 0 && (iKeydata & (int)Keys.Shift) != 0)
            {
                // Flips the tree's m_bIsAlt flag. Each press shows a message box stating the new
                // state.
                treeBkUp.m_bIsAlt = !treeBkUp.m_bIsAlt;
                if (treeBkUp.m_bIsAlt)
                {
                    MessageBox.Show("Selecting any database option is enabled. To disable this mode, press \"Ctrl + Shift\".", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                 }
                else
                {               
                    MessageBox.Show("Selecting any database option is disabled. To enable this mode, press \"Ctrl + Shift\".", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            // The key is always passed on to the base class, so normal key handling still happens
            // after the toggle.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                // Attached here rather than in the constructor. Right-clicks on the tree then open
                // the console's context menu.
                treeBkUp.MouseClick += new System.Windows.Forms.MouseEventHandler(this.SMSQLBackupCtrl_MouseClick);

            }
            catch (System.Exception exception)
            {
                System.Windows.Forms.MessageBox.Show("Failed to load backup information. \nDetails : " + exception.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void SMSQLBackupCtrl_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Converts the mouse location to screen coordinates through this control and asks
                // the view for its context menu.
                m_parentView.ShowContextMenu(this.PointToScreen(e.Location), true);
            }
        }
        #region IFormViewControl Members

        void IFormViewControl.Initialize(FormView parentSelectionFormView)
        {
            // The cast throws InvalidCastException if the host passes a form view of a different
            // type.
            m_parentView = (SMSQLBackupView)parentSelectionFormView;
        }

        public void Refresh_handler(object sender, ActionEventArgs e)
        {
            try
            {
                // Clears the tree and reloads synchronously behind a wait dialog, unlike the
                // notification path, which reloads asynchronously.
                treeBkUp.Nodes.Clear();
                InitializeControl();
            }
            catch (System.Exception exception)
            {
                System.Windows.Forms.MessageBox.Show("Failed to load backup information. \nDetails : " + exception.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        public void DetachDB_handler(object sender, ActionEventArgs e)
        {
            try
            {
                // Refuses to continue when the provider reports more instances than
                // UI_MAX_SQLINSTANCE, and prompts a refresh with F5.
                if (m_Provider.m_pDBInfo.cInstances > SMSQLKeyStrings.UI_MAX_SQLINSTANCE)
                {
                    String strMessage = String.Format("SnapManager for SQL Server detected an invalid number of server instances. Press F5 to refresh the server instance count. {0}", m_Provider.m_pDBInfo.cInstances);
                    System.Windows.Forms.MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return;
                }
                object selectedTag = treeBkUp.SelectedNode.Tag;
            }
            catch (System.ServiceModel.FaultException<GaldaLor.SnapManager.SMSQLServices.SmException>)
            {
            }
        }

        public void DelClone_handler(object sender, ActionEventArgs e)
        {
            // Records whether this handler took the per-server operation lock, so the finally
            // block releases only a lock this handler owns.
            bool bSetActive = false;
            try
            {
                try
                {
                    // A per-server lock shared with other operations. The finally block releases
                    // it only if this handler took it, so this early return leaves the other
                    // operation's lock in place.
                    if (SMSQLActiveOperations.IsActive(m_Provider.m_svrSMSQL.m_strServer))
                    {
                        System.Windows.Forms.MessageBox.Show("Complete the existing operation before you start the operation.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    try
                    {
                        // The flag is set before SetActive, so the finally block calls SetInActive
                        // even if SetActive threw.
                        bSetActive = true;
                        SMSQLActiveOperations.SetActive(m_Provider.m_svrSMSQL.m_strServer);
                    }
                    catch (System.Exception)
                    {
                    }

                    // Every return from here on runs the finally block and releases the lock.
                    TreeNode src = treeBkUp.SelectedNode;
                    if (src == null)
                    {
                        System.Windows.Forms.MessageBox.Show("Select a clone to delete it.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    // Assumes the node's Tag is an SMNode with a "DATA" entry. If it is not, the
                    // resulting exception is caught below and shown as a clone-load failure.
                    GaldaLor.SnapManager.SMSQLServices.SmSqlDatabase dbInfo = ((SMNode)src.Tag).m_Data["DATA"] as GaldaLor.SnapManager.SMSQLServices.SmSqlDatabase;
                    if (dbInfo == null || dbInfo.bSnapshotLUN == false)
                    {
                        System.Windows.Forms.MessageBox.Show("Select a valid clone from the list.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    GaldaLor.SnapManager.SMSQLServices.SmSqlBackupDataInfo pDataInfo = new GaldaLor.SnapManager.SMSQLServices.SmSqlBackupDataInfo();
                    if (pDataInfo == null)
                    {
                        System.Windows.Forms.MessageBox.Show("Out of Memory.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    SMSQLDelCloneDlg fRestoreDB = new SMSQLDelCloneDlg();

                    if (m_Provider.m_svrSMSQL.ValidateISnapMgr())
                    {
                        uint uilRet = 0;
                        try
                        {
                            bool bInclDbFamily = false;
                            // Collects the nodes that belong to the selected clone's group,
                            // without the wider database family because the flag is false.
                            List<TreeNode> CoBackupNodes = treeBkUp.GetCloneGroupNodes(src, bInclDbFamily);

                            pDataInfo.wszDbName = dbInfo.wszDbName;
                            // The host comes from the parent tree node's text. The disk comes from
                            // the first file of the first file group only.
                            pDataInfo.wszHost = src.Parent.Text;
                            if (dbInfo.pFileGroup[0].pDbFile != null)
                            {
                                pDataInfo.wszVDisks = dbInfo.pFileGroup[0].pDbFile[0].wszDBDisk;
                            }
                            if (CoBackupNodes != null)
                            {
                                // The dialog gets a copy of the whole group, including the
                                // selected node, before that node is removed from the list below.
                                fRestoreDB.m_lstDBNodes = new List<TreeNode>(CoBackupNodes);
                                // Co Backup Data begin
                                CoBackupNodes.Remove(src);
                                // After the selected node is removed, the array holds only the
                                // other members. For example, a group of 3 nodes gives an array of
                                // 2.
                                pDataInfo.pCoBackInfo = new GaldaLor.SnapManager.SMSQLServices.SmSqlCoBackupInfo[CoBackupNodes.Count];

                                int i = 0;
                                foreach (TreeNode tN1 in CoBackupNodes)
                                {
                                    GaldaLor.SnapManager.SMSQLServices.SmSqlDatabase dbInfo1 = ((SMNode)tN1.Tag).m_Data["DATA"] as GaldaLor.SnapManager.SMSQLServices.SmSqlDatabase;
                                    GaldaLor.SnapManager.SMSQLServices.SmSqlCoBackupInfo CPDataInfo = new GaldaLor.SnapManager.SMSQLServices.SmSqlCoBackupInfo();
                                    CPDataInfo.wszDbName = dbInfo1.wszDbName;
                                    if (dbInfo1.pFileGroup[0].pDbFile != null)
                                    {
                                        CPDataInfo.wszVDisks = dbInfo1.pFileGroup[0].pDbFile[0].wszDBDisk;
                                    }
                                    CPDataInfo.wszDbSIFPath = dbInfo1.wszSIFPath;
                                    // Each co-backup's instance is its parent tree node's text,
                                    // matching how wszHost is taken for the selected node.
                                    CPDataInfo.wszInstance = tN1.Parent.Text;
                                    pDataInfo.pCoBackInfo[i] = CPDataInfo;
                                    i++;
                                }

                                // Co Backup Data end
                            }
                            pDataInfo.cCoBackups = (uint)CoBackupNodes.Count;
                        }
                        catch (System.ServiceModel.FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> Exception)
                        {
                            // A service fault leaves its error code in uilRet. Otherwise uilRet
                            // stays 0, which the FAILED test below treats as success.
                            uilRet = Exception.Detail.ErrorCode;
                        }
                        if (SMSQLClientCommon.SMSQLHResult.FAILED(uilRet))
                        {
                            SMSQLClientCommon.SMSQLHResult.ReportCode(uilRet, "Failed to Get Specified Clone database Information.");
                            return;
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("SnapManager for SQL Server is not initialized.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    {
                        // The server and database indexes from the node's "ITEMDATA" entry are
                        // wrapped in one-element arrays for the by-ref call to
                        // setDeleteCloneStructure.
                        int[] n1 = new int[1];
                        int[] n2 = new int[1];
                        ItemData itm = (ItemData)((SMNode)src.Tag).m_Data["ITEMDATA"];
                        n1[0] = itm.m_nServer;
                        n2[0] = itm.m_nDb;
                        fRestoreDB.m_pDataInfo = pDataInfo;
                        fRestoreDB.setDeleteCloneStructure(ref m_Provider.m_pDBInfo, ref n1, ref n2);
                        Cursor.Current = Cursors.Default;
                        // Takes the agent from exNode, which is set only by
                        // AsyncInitializeControl.
                        fRestoreDB.m_Agent = exNode.m_ServerData.m_Agent;
                        // Modal. The operation lock stays held until the dialog closes and the
                        // finally block runs.
                        fRestoreDB.ShowDialog();
                    }
                }
                catch (System.Exception exception)
                {
                    System.Windows.Forms.MessageBox.Show("Failed to load clone information. \nDetails : " + exception.Message,
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            finally
            {
                try
                {
                    if (bSetActive)
                    {
                        // Releases the lock taken above. Failures here are swallowed so the method
                        // still exits normally.
                        SMSQLActiveOperations.SetInActive(m_Provider.m_svrSMSQL.m_strServer);
                    }
                }
                catch (System.Exception)
                {
                }

            }
        }

        public void Backup_handler(object sender, ActionEventArgs e)
        {
            try
            {
                List<TreeNode> selectedTreeNodes = treeBkUp.GetSelectedDatabases();
                // A null or empty selection shows a warning and no dialog opens.
                if ((null == selectedTreeNodes) || (0 == selectedTreeNodes.Count))
                {
                    MessageBox.Show(this, SMSQLResource.MSG_NOSGSSEL, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                List<string> dbs;
                List<string> dbDispNames;
                // Splits the selected nodes into two parallel lists, one of database names and one
                // of display names, which the backup dialog receives together.
                SMSQLConfigHelper.GetDatabaseNameAndDisplayName(selectedTreeNodes, out dbs, out dbDispNames);

                SMSQLBkupDlg backupDlg = new SMSQLBkupDlg(this, dbs, dbDispNames);
                backupDlg.ShowDialog();
            }
            catch (System.Exception exception)
            {
                System.Windows.Forms.MessageBox.Show("Failed to load backup information. \nDetails : " + exception.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        public void SelectAGDbs(List<TreeNode> lstDBsNodes)
        {
            GaldaLor.SnapManager.SMSQLServices.SmSqlDatabase dbInfo;
            foreach (TreeNode tN in lstDBsNodes)
            {
                // Only nodes whose data marks them as availability-group members get checked.
                // Other nodes keep whatever check state they already had.
                dbInfo = ((SMNode)tN.Tag).m_Data["DATA"] as GaldaLor.SnapManager.SMSQLServices.SmSqlDatabase;
                if (dbInfo != null && dbInfo.bIsAG == true)
                {
                    tN.Checked = true;
                }
            }
        }
        public void InitializeControl()
        {
            SMSQLWaitDlg loadProgress = new SMSQLWaitDlg();
            try
            {
                // Sets up a 10-unit progress dialog: WorkProcessed is set to 5 before the tree is
                // built and to 10 in the finally block.
                loadProgress.CanCancel = false;
                loadProgress.Title = "SnapManager for SQL Server";
                // set total work
                loadProgress.TotalWork = 10;
                loadProgress.DisplayDelay = new TimeSpan(0, 0, 0, 0, 1);
                loadProgress.StatusText = "Loading Backup data";
                // display the wait dialog
                loadProgress.ShowDialog();
                // work done in background.
                loadProgress.WorkProcessed = 5;

                treeBkUp.m_mapTypes = new Dictionary<string, SMNodeType>();
                // The scope node must be an SMSQLBackupNode. Otherwise temp1 is null, the next
                // line throws, and the catch shows the load failure.
                SMSQLBackupNode temp1 = m_parentView.ScopeNode as SMSQLBackupNode;
                m_Provider = new SMSQLBackupProvider(listBackup, temp1.m_ServerData.m_Agent);
                treeBkUp.TreeProvider = m_Provider;
                ((ISMTree)treeBkUp).InitializeCtrl();
                labelVSvr.Text = temp1.m_ServerData.Server;

                String strNodeName = m_parentView.ScopeNode.Parent.DisplayName;
                // This path clears the selection data and adds the resource-named Backup action
                // only. It adds no clone or filter-toggle action and leaves the filter controls
                // unchanged.
                m_parentView.SelectionData.Clear();
                m_parentView.SelectionData.EnabledStandardVerbs = StandardVerbs.Refresh;
                m_parentView.SelectionData.DisplayName = (strNodeName + " - " +  SMSQLResource.BACK_UP);
                m_parentView.SelectionData.Update(m_parentView.SelectionData.DisplayName, false, null, null);
                m_parentView.SelectionData.ActionsPaneItems.Clear();

                Microsoft.ManagementConsole.Action action = new Microsoft.ManagementConsole.Action(SMSQLResource.BACK_UP, SMSQLResource.BACK_UP_DESC);
                action.ImageIndex = 1;
                action.Triggered += new Microsoft.ManagementConsole.ActionEventHandler(Backup_handler);
                m_parentView.SelectionData.ActionsPaneItems.Add(action);

                // Throws if the provider produced no nodes. The catch reports it and the finally
                // block still closes the wait dialog.
                treeBkUp.Nodes[0].Expand();
            }
            catch (System.Exception exception)
            {
                System.Windows.Forms.MessageBox.Show("Failed to load backup information. \nDetails : " + exception.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // work done
                loadProgress.WorkProcessed = 10;
                // complete wait dialog
                loadProgress.CompleteDialog();

            }

        }

        public void AsyncInitializeControl()
        {
            try
            {
                // Runs before the re-entry check, so even an ignored second call empties the
                // filter lists and disables Filter and Unfilter.
                EnableFilterControl(false);

                // Re-entry guard. The flag is cleared only by the load-complete handler's finally
                // block or by the catch block below.
                if (treeBkUp.bLoadOn == true)
                    return;
                treeBkUp.bLoadOn = true;

                SetRefresh(true);

                if (treeBkUp != null)
                {
                    treeBkUp.Nodes.Clear();
                }

                if (m_parentView.SelectionData != null)
                {
                    m_parentView.SelectionData.Clear();
                }
                if (m_parentView.SelectionData.ActionsPaneHelpItems != null)
                {
                    m_parentView.SelectionData.ActionsPaneHelpItems.Clear();
                }

                // Gives each load a fresh node-type map so types from a previous server or load do
                // not carry over.
                treeBkUp.m_mapTypes = new Dictionary<string, SMNodeType>();
                exNode = m_parentView.ScopeNode as SMSQLBackupNode;
                if (exNode == null)
                {
                    return;
                }
                if (m_parentView.ScopeNode.Parent == null)
                {
                    return;
                }
                // The parent scope node is expected to be the server node. Its agent supplies the
                // header text, and its DisplayName labels progress.
                nodeRoot = m_parentView.ScopeNode.Parent as SMSQLServerNode;
                Show_PleaseWaitMessage();
                if (nodeRoot == null)
                {
                    return;
                }

                labelBk1.Text = "Backup - " + nodeRoot.m_SMSQLAgent.GetSQLServerNameEx();
                status.Title = "Status : ";
                status.Start(exNode);

                // Step 3 of 10. The load-complete handler continues with 8 and 10.
                status.ReportProgress(3, 10, nodeRoot.DisplayName + ": Loading Backup data  ");

                // A new provider is built for each load and bound to listBackup, so details show
                // in the lower list.
                m_Provider = new SMSQLBackupProvider(listBackup, exNode.m_ServerData.m_Agent);

                treeBkUp.TreeProvider = m_Provider;
                // Returns once the background load has started. The result comes back through
                // treeBkUp_eventAysnchLoadComplete.
                treeBkUp.AysnchInitializeCtrl();
            }
            catch (System.Exception exception)
            {
                // Undoes the loading state set above so a later refresh is not blocked and the
                // spinner is hidden.
                treeBkUp.bLoadOn = false;
                SetRefresh(false);
                LoadActionPane(true);
                System.Windows.Forms.MessageBox.Show("Failed to load the Backup information. \nDetails : " + exception.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void Show_PleaseWaitMessage()
        {
            String strTemp = "Please wait... \n\nLoading SQL Server database information from";
            // For example, a non-cluster agent with m_strServer "HOST1" ends the text with " Host
            // : HOST1", and a cluster ends it with " Cluster : " and the name.
            strTemp += (nodeRoot.m_SMSQLAgent.ClusterFlag) ? " Cluster : " : " Host : ";
            strTemp += nodeRoot.m_SMSQLAgent.m_strServer;

            lblPleaseWait.Text = strTemp;
        }

        private void PopulateFilterControls(SMSQLBackupProvider  bkupProvider)
        {            
            chkLstBoxNodes.Items.Clear();
            chkLstBoxAGs.Items.Clear();
            btnFilterHdr.Text = "Database Filter - " + nodeRoot.m_SMSQLAgent.GetSQLServerNameEx();
            GaldaLor.SnapManager.SMSQLServices.SmSqlInstances pDBInfo = bkupProvider.m_pDBInfo;
            Dictionary<string, List<string>> mapNodeToAG = new Dictionary<string,List<string>>();
            // Walks the first cInstances entries of pDbs. Instances with an empty server name add
            // nothing.
            for (int i = 0; i < pDBInfo.cInstances; i++)
            {
                String strTemp = pDBInfo.pDbs[i].wszServer;
                if (!String.IsNullOrEmpty(strTemp))
                {
                    chkLstBoxNodes.Items.Add(strTemp);
                    List<string> lstAGs = new List<string>();
                    // Collects each instance's availability-group names, skipping empty names and
                    // names already in that instance's list.
                    for(int j = 0; j<pDBInfo.pDbs[i].cAGs; j++)
                    {
                        String strAGName = pDBInfo.pDbs[i].rgAGs[j].wszAGName;
                        if(!String.IsNullOrEmpty(strAGName) && !lstAGs.Contains(strAGName))
                        {
                            lstAGs.Add(strAGName);
                        }                        
                    }
                    // Only instances that have at least one group are mapped. If the same instance
                    // name appears twice, the first entry's groups are kept.
                    if (!mapNodeToAG.ContainsKey(strTemp) && lstAGs != null && lstAGs.Count != 0)
                    {
                        mapNodeToAG.Add(strTemp, lstAGs);
                    }                                       
                }           
            }
            // Instance names that repeat across entries are reduced to one list item.
            RemoveDuplicateItems(chkLstBoxNodes);
            // The ItemCheck handler reads this map back from Tag to fill the group list.
            chkLstBoxNodes.Tag = mapNodeToAG;
            // Index 2 is the "All" replica type, so the default filter does not narrow by role.
            cbDBType.SelectedIndex = 2; //All

            // Opens the filter pane wide enough for its controls. For example, width 766,
            // grpAction width 239 and splitter width 5 give 766 - 239 - 5 - 10 = 512.
            spltCntrBkupTreeAndFilter.SplitterDistance = spltCntrBkupTreeAndFilter.Width - grpAction.Width - spltCntrBkupTreeAndFilter.SplitterWidth - 10;
            bFilterPaneHidden = false;
        }

        private void listBackup_MouseClick(object sender, MouseEventArgs e)
        {
        }


        private void treeBkUp_NodeMouseHover(object sender, TreeNodeMouseHoverEventArgs e)
        {
            if (e.Node != null && e.Node.Tag != null)
            {
                try
                {
                    if (!((SMNode)e.Node.Tag).m_Data.ContainsKey("DATA"))
                    {
                        return;
                    }
                    GaldaLor.SnapManager.SMSQLServices.SmSqlDatabase dbInfo = ((SMNode)e.Node.Tag).m_Data["DATA"] as GaldaLor.SnapManager.SMSQLServices.SmSqlDatabase;
                    // A node without database data clears the tooltip so an earlier database's
                    // reason does not linger.
                    if (dbInfo == null)
                    {
                        toolTipForDb.SetToolTip(treeBkUp, "");
                        return;
                    }

                    if (!String.IsNullOrEmpty(dbInfo.wszBadDbReason) )
                    {
                        // The text is reassigned only when it differs, so hovering repeatedly over
                        // the same node does not reset the tooltip each time.
                        if (dbInfo.wszBadDbReason != toolTipForDb.GetToolTip(treeBkUp))
                        {
                            toolTipForDb.SetToolTip(treeBkUp, dbInfo.wszBadDbReason);
                         }
                    }
                    else
                    {
                        toolTipForDb.SetToolTip(treeBkUp, "");
                    }

                }
                catch { }
            }

        }

        private void btnApplyFilter_Click(object sender, EventArgs e)
        {
            DatabaseFilterCriteria databaseFilterCriteria = new DatabaseFilterCriteria();

            // Collects the checked instance names. An empty list is passed on as is, and the tree
            // decides what no hosts means.
            for (int i = 0; i < chkLstBoxNodes.Items.Count; i++)
            {
                if (chkLstBoxNodes.GetItemChecked(i))
                {
                    databaseFilterCriteria.LstHostsName.Add(chkLstBoxNodes.Items[i] as string);
                }
            }
            for (int i = 0; i < chkLstBoxAGs.Items.Count; i++)
            {
                if (chkLstBoxAGs.GetItemChecked(i))
                {
                    databaseFilterCriteria.LstAGsName.Add(chkLstBoxAGs.Items[i] as string);
                }
            }

            // Maps the combo index to a replica type. Index -1, meaning no selection, falls to All
            // like index 2.
            switch (cbDBType.SelectedIndex)
            {
                case 0:
                    databaseFilterCriteria.DbType = DatabaseType.Primary;
                    break;
                case 1:
                    databaseFilterCriteria.DbType = DatabaseType.Secondary;
                    break;
                case 2:
                    databaseFilterCriteria.DbType = DatabaseType.All;
                    break;
                default:
                    databaseFilterCriteria.DbType = DatabaseType.All;
                    break;
            }
            // The bounds are copied as integers without checking that Min is at most Max.
            databaseFilterCriteria.BackupPriority[0] = (int)bkupPrioMin.Value;
            databaseFilterCriteria.BackupPriority[1] = (int)bkupPrioMax.Value;
            databaseFilterCriteria.PrefBackupReplica = chkPrefBackupReplica.Checked;
            // Rebuilds the tree from scratch with the criteria. The expand assumes the filtered
            // tree still has a root node.
            treeBkUp.Nodes.Clear();
            treeBkUp.InitializeCtrl(databaseFilterCriteria);
            treeBkUp.Nodes[0].Expand();
        }

        private void Unfilter()
        {
            // Rebuilds without criteria, which shows every database again.
            treeBkUp.Nodes.Clear();
            treeBkUp.InitializeCtrl();
            treeBkUp.Nodes[0].Expand();
        }

        private void btnShowAll_Click(object sender, EventArgs e)
        {
            Unfilter();
        }

        private void chkLstBoxNodes_ItemCheck(object sender, ItemCheckEventArgs ice)
        {
            try
            {            
                // The group list is rebuilt from scratch on every instance check change, so any
                // groups checked before are unchecked.
                chkLstBoxAGs.Items.Clear();
            
                Dictionary<string, List<string>> mapNodeToAG = chkLstBoxNodes.Tag as Dictionary<string, List<string>>;
                // ItemCheck fires before the state changes. The changed instance's new state is
                // therefore read from ice.NewValue, and that instance is skipped in the loop
                // below, where GetItemChecked would still return its old state.
                if (ice.NewValue == CheckState.Checked && mapNodeToAG.ContainsKey(chkLstBoxNodes.Items[ice.Index] as string))
                {
                        List<string> lstAGs = mapNodeToAG[chkLstBoxNodes.Items[ice.Index] as string];
                        foreach (String strAGName in lstAGs)
                        {
                            chkLstBoxAGs.Items.Add(strAGName);
                        }                   
                }

                for (int i = 0; i < chkLstBoxNodes.Items.Count; i++)
                {
                    if (i == ice.Index)
                        continue;

                    if (chkLstBoxNodes.GetItemChecked(i) && mapNodeToAG.ContainsKey(chkLstBoxNodes.Items[i] as string))
                    { 
                        List<string> lstAGs = mapNodeToAG[chkLstBoxNodes.Items[i] as string];
                        foreach (String strAGName in lstAGs)
                        {
                            chkLstBoxAGs.Items.Add(strAGName);
                        }
                    }
                }
                // Runs before duplicates are removed. The enable test looks at selected, not
                // checked, group items.
                EnableAGReleatedInputCtl(chkLstBoxAGs.Items.Count == 0 || chkLstBoxAGs.SelectedItems.Count == 0 ? false : true);
                // A group reachable from several checked instances is listed once after this call.
                RemoveDuplicateItems(chkLstBoxAGs);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("chkLstBoxNodes_ItemCheck - Exception : " + ex.Message);
            }

        }

        private void RemoveDuplicateItems(CheckedListBox chkListtBox)
        {
            // Keeps the first occurrence of each string, comparing case-sensitively. j counts down
            // so a removal never shifts an index still to be visited. For example,
            // ["A","B","A","A"] becomes ["A","B"].
            for (int i = 0; i < chkListtBox.Items.Count - 1; i++)
            {
                for (int j = (chkListtBox.Items.Count - 1); j > i; j--)
                {
                    if (String.Compare(chkListtBox.Items[i] as string, chkListtBox.Items[j] as string) == 0)
                    {
                        chkListtBox.Items.RemoveAt(j);
                    }
                }
            }
        }

        private bool ItemAlreadyPresent(string strItem)
        {
            bool bPresent = false;
            for (int i = 0; i < chkLstBoxNodes.Items.Count; i++)
            {
                // Case-insensitive, so "host1\inst" matches "HOST1\INST".
                if(String.Compare(strItem, chkLstBoxNodes.Items[i] as string, true) == 0)
                {
                    bPresent = true;
                    break;
                }
            }
            return bPresent;
        }

        private void chkLstBoxNodes_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                string strItem = chkLstBoxNodes.SelectedItem as string;
                if (String.IsNullOrEmpty(strItem))
                {
                    System.Windows.Forms.MessageBox.Show("Please select an instance before double clicking to select all instances on same node", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The node part is the text before the first backslash. "HOST1\INST2" gives
                // "HOST1", and a default instance "HOST1" also gives "HOST1".
                string strNode = strItem.Split(new char[] { '\\' })[0];
                for (int i = 0; i < chkLstBoxNodes.Items.Count; i++)
                {
                    // The comparison is case-sensitive. Each SetItemChecked call raises ItemCheck,
                    // so the group list is rebuilt once per matching instance.
                    if (String.Equals(strNode, (chkLstBoxNodes.Items[i].ToString().Split(new char[] { '\\' })[0])))
                    {
                        chkLstBoxNodes.SetItemChecked(i, true);
                    }
                }
            }
            catch (System.Exception)
            {

            }
        }

        private void HideFilterPane(System.Object sender, System.EventArgs e)
        {
            //switch the action and update the display
            try
            {                
                spltCntrFiltersInput.Panel1.AutoScroll = false;
                bFilterPaneHidden = true;
                spltCntrBkupTreeAndFilter.SuspendLayout();                
                // Lowers the minimum from 15 to 1 so the splitter can move to the right edge. The
                // current distance is saved first so ShowFilterPane can restore it.
                spltCntrBkupTreeAndFilter.Panel2MinSize = 1;
                spltrDistance = spltCntrBkupTreeAndFilter.SplitterDistance;
                spltCntrBkupTreeAndFilter.SplitterDistance = spltCntrBkupTreeAndFilter.Width;                           
                spltCntrBkupTreeAndFilter.ResumeLayout();
                // Swaps the toggle so the pane now offers Show Filter Pane.
                LoadActionPane(false);                
            }
            catch (System.Exception) 
            { 
            }
        }

        private void ShowFilterPane(System.Object sender, System.EventArgs e)
        {
            try
            {
                //Switch the action and update the display
                spltCntrBkupTreeAndFilter.Panel1.AutoScroll = true;
                bFilterPaneHidden = false;
                spltCntrBkupTreeAndFilter.SuspendLayout();
                // Restores the distance saved by HideFilterPane. Panel2MinSize stays at 1
                // afterwards.
                spltCntrBkupTreeAndFilter.SplitterDistance = spltrDistance;                 
                spltCntrBkupTreeAndFilter.ResumeLayout();                
                // Swaps the toggle back to Hide Filter Pane.
                LoadActionPane(true);
            }
            catch (System.Exception) 
            { 
            }
        }

        private void ShowAGReleatedInputCtl(bool bShow)
        {
            // Shows or hides every replica-type and priority input as one group.
            lblReplicaType.Visible = bShow;
            cbDBType.Visible = bShow;
            chkPrefBackupReplica.Visible = bShow;
            grpPriority.Visible = bShow;
            bkupPrioMin.Visible = bShow;
            bkupPrioMax.Visible = bShow;
        }

        private void EnableAGReleatedInputCtl(bool bEnable)
        {
            // Enables or disables the same inputs except the labels and group box, which stay
            // enabled whenever they are shown.
            cbDBType.Enabled = bEnable;
            chkPrefBackupReplica.Enabled = bEnable;
            bkupPrioMin.Enabled = bEnable;
            bkupPrioMax.Enabled = bEnable;
        }

        private void chkLstBoxAGs_ItemCheck(object sender, ItemCheckEventArgs ice)
        {
            try
            {
                // Checking any group enables the inputs at once.
                if (ice.NewValue == CheckState.Checked)
                {
                    EnableAGReleatedInputCtl(true);
                }
                else
                {
                    bool bReplicaTypeEnable = false;
                    // ItemCheck fires before the change, so the item being unchecked is skipped.
                    // The inputs stay enabled only if another group is still checked.
                    for (int i = 0; i < chkLstBoxAGs.Items.Count; i++)
                    {
                        if (i == ice.Index)
                            continue;

                        if (chkLstBoxAGs.GetItemChecked(i))
                        {
                            bReplicaTypeEnable = true;
                            break;
                        }
                    }
                    EnableAGReleatedInputCtl(bReplicaTypeEnable);
                }
            }
            catch (System.Exception)
            {
                
            }
        }

        private void EnableFilterControl(bool bEnabled)
        {
            // Disabling also empties both checked lists, so the user's checks are lost. Enabling
            // does not refill them; PopulateFilterControls does that beforehand.
            if (!bEnabled)
            {
                chkLstBoxNodes.Items.Clear();
                chkLstBoxAGs.Items.Clear();
            }
            btnApplyFilter.Enabled = bEnabled;
            btnShowAll.Enabled = bEnabled;
        }
        #endregion


   }
}
