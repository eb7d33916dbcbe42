/*
 * Hosts the restore view of the snap-in: a tree of backups on the left and a list on the right,
 * plus the actions that restore, reseed, clone, delete, regroup or mount a chosen backup.
 * AsyncInitializeControl resolves the scope nodes, builds a fresh SMSQLRestoreProvider, applies
 * the load settings and starts the tree's asynchronous load. The tree's completion event comes
 * back through treeRst_eventAysnchLoadComplete, which builds the nodes and clears the bLoadOn flag
 * that stops loads from overlapping. Selecting a node rebuilds the actions pane from
 * GetActionInfo, filtered by a category mask. The delete, group and mount handlers hold a
 * per-server active-operation flag while they run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.ServiceModel;
using System.Text;
using System.Management.Automation.Runspaces;
using System.Security.Principal;
using Microsoft.ManagementConsole;
using SMUIBaseLib;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    public partial class SMSQLRestoreCtrl : System.Windows.Forms.UserControl, IFormViewControl
	{
		/// <summary>
		/// Set by IFormViewControl.Initialize; the handlers use its SelectionData to build the
		/// actions pane and call its Refresh after a dialog returns OK.
		/// </summary>
		public SMSQLRestoreView m_parentView = null;
		/// <summary>
		/// Replaced on every InitializeControl or AsyncInitializeControl call; the handlers read
		/// m_pDataSet and m_svrSMSQL from it, so they need a completed load.
		/// </summary>
		public SMSQLRestoreProvider m_Provider = null;
		/// <summary>
		/// Scope node of this view, set in AsyncInitializeControl; SetLoadBackupSettings reads its
		/// load options and MgmtGroup_handler passes its agent to the dialog.
		/// </summary>
		public SMSQLRestoreNode exNode = null;
		/// <summary>
		/// Parent server node, set in AsyncInitializeControl; the refresh notification compares its
		/// server name, and the load-complete handler uses its agent's server in the status text.
		/// </summary>
		public SMSQLServerNode nodeRoot = null;
		/// <summary>
		/// Set in treeRestore_AfterSelect and handed to SMSQLRstDlg by the restore, reseed and
		/// clone handlers.
		/// </summary>
		public TreeNode currentlySelectedNode = null;

        /// <summary>
        /// Started by AsyncInitializeControl with exNode; progress goes 3, then 8, then 10 of 10 as
        /// the load advances.
        /// </summary>
        public CustomStatus status = new CustomStatus();
		/// <summary>
		/// Subscribes to the tree's load-completion event and to the shared restore-refresh
		/// notification. This class never removes either subscription, so both handlers check
		/// IsDisposed first.
		/// </summary>
		public SMSQLRestoreCtrl()
		{
			InitializeComponent();
			// Fills the form view's client area.
			this.Dock = DockStyle.Fill;

			// For asynchronous load
			//
            treeRestore.eventAysnchLoadComplete += new SMTree.AysnchronousLoadComplete(treeRst_eventAysnchLoadComplete);
            // Subscribed through the handler type itself, so every refresh broadcast reaches this
            // instance. The handler itself filters by server name.
            SMSQLNotificationHandler.eventRestore_NotifyRefresh += new SMSQLNotificationHandler.Restore_NotifyRefresh(SMSQLNotificationHandler_eventRestore_NotifyRefresh);

		}


        /// <summary>
        /// Lets SetRefresh post itself to the UI thread.
        /// </summary>
        public delegate void SetRefreshDelegate(bool bStatus);

        /// <summary>
        /// Shows or hides the progress picture from any thread. Off the UI thread it queues itself
        /// and returns at once, so the caller never waits for the change. Any exception is
        /// swallowed.
        /// </summary>
        public void SetRefresh(bool bStatus)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    // BeginInvoke queues the call and does not block; the visibility change
                    // happens later, on the thread that owns the control.
                    this.BeginInvoke(new SetRefreshDelegate(SetRefresh), new object[] { bStatus });
                    return;

                }

                if (this.pictureProgress != null)
                    this.pictureProgress.Visible = bStatus;

            }
            catch (Exception e1)
            {
            }

        } // End SetRefresh()

        // this is the delegate for SMSQLNotificationHandler.eventRestore_NotifyRefresh

        private void SMSQLNotificationHandler_eventRestore_NotifyRefresh(string strServer)
        {
            // Reloads the view when a refresh is broadcast for this control's server. The names
            // match without regard to case, e.g. "SQL01" and "sql01". All checks run on the
            // calling thread, and run again on the UI thread after marshalling.
            Logger.WriteFunc("RstCtl::SmSqlNfyHdl_evtRst_NfyRefresh", "SmSqlNfyHdl_evtRst_NfyRefresh - START");
            

            // A disposed control cannot BeginInvoke or reload, and it stays subscribed to the
            // broadcast.
            if (this.IsDisposed)
                return;
            try
            {
			    if (string.IsNullOrEmpty(strServer))
				    return;
			
                // nodeRoot is set only by AsyncInitializeControl, so before the first load there
                // is nothing to compare or refresh.
                if (nodeRoot == null || nodeRoot.m_ServerData == null || string.IsNullOrEmpty(nodeRoot.m_ServerData.Server))
                    return;

                if (nodeRoot.m_ServerData.Server.ToLower() != strServer.ToLower())
                    return;

                // The re-entered call on the UI thread repeats the checks above and then reaches
                // the reload.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new NotificationHandlerDelegate(SMSQLNotificationHandler_eventRestore_NotifyRefresh), new object[] { strServer });
                    Logger.WriteFunc("RstCtl::SmSqlNfyHdl_evtRst_NfyRefresh", "Wrong thread -- exiting");
                    return;

                }


                // AsyncInitializeControl returns at once while a load is already running, so
                // repeated broadcasts do not start overlapping loads.
                AsyncInitializeControl();
                
            }

		    catch(Exception SQLex)
		    {
			    SMSQLErrorHandler.ProcessSmSqlException("An error occured while loading SnapManager backup information.",
				    SQLex, MessageBoxButtons.OK, MessageBoxIcon.Error);
		    }
		    catch
		    {
			    SMSQLErrorHandler.ProcessSmSqlException("An error occured while loading SnapManager backup information.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
		    }
		    finally
		    {
			    // Runs on every path, including the early returns, so each START log line has a
			    // matching END.
			    Logger.WriteFunc("RstCtl::SmSqlNfyHdl_evtRst_NfyRefresh", "SmSqlNfyHdl_evtRst_NfyRefresh - END");
		    }

        }

        /// <summary>
        /// Used to marshal the notification handler onto the UI thread.
        /// </summary>
        public delegate void NotificationHandlerDelegate(string strServer);
        // this is the async event call back handler

	    public delegate void AysnchronousLoadComplete(object data);

	    /// <summary>
	    /// Finishes a load that AsyncInitializeControl started. It may be raised off the UI thread,
	    /// so it re-posts itself first. It builds the tree from the loaded data, then expands and
	    /// selects the first root. Its finally block clears bLoadOn and hides the progress picture
	    /// so that a later refresh can start a new load.
	    /// </summary>
	    private void treeRst_eventAysnchLoadComplete(object data)
	    {		

            Logger.WriteFunc("RstCtl::treeRst_eventAysnchLoadComplete", "treeRst_eventAysnchLoadComplete - START");

            // The control can be disposed between the start of the load and its completion.
            if (this.IsDisposed)
            {
                Logger.WriteFunc("RstCtl::treeRst_eventAysnchLoadComplete", "disposed!!, exiting");
                return;
            }

            try
            {
                // After BeginInvoke the UI-thread call repeats the disposed check and runs the
                // load steps.
                if (this.InvokeRequired)
                {
                    Logger.WriteFunc("RstCtl::treeRst_eventAysnchLoadComplete", "wrong thread, exiting");
                    this.BeginInvoke(new AysnchronousLoadComplete(treeRst_eventAysnchLoadComplete), new object[] { data });
                    return;
                }
            }
            catch
            { }

		    try
		    {

		        // Reads nodeRoot's agent, so AsyncInitializeControl must have set nodeRoot. The 8
		        // of 10 follows the 3 of 10 reported when the load started.
		        status.ReportProgress(8, 10 , nodeRoot.m_SMSQLAgent.m_strServer + ": Loading Restore data  ");
                status.Title = "Status : ";

			    // With no root node from the provider, only the finally block runs: the flag is
			    // cleared and the status is completed.
			    if (this.treeRestore.m_nodeRoot != null)
			    {
                    Logger.WriteFunc("RstCtl::treeRst_eventAysnchLoadComplete", "NOW calling this.treeRestore.AsynchLoadTree()ConstructTree"
                                     + ", treeRestore.m_nodeRoot != null");

                    this.treeRestore.AsynchLoadTree();
                    LoadActionPane();

				    // For first time load
				    //
				    try
				    {
					    // Expand the tree
					    //
					    if(this.treeRestore.Nodes.Count > 0)
					    {
						    // Setting SelectedNode raises AfterSelect, which fills the actions
						    // pane for the first root node.
						    this.treeRestore.Nodes[0].Expand();
						    this.treeRestore.SelectedNode = this.treeRestore.Nodes[0];
					    }
				    }catch(Exception ex)
				    {
				    }
				    
			    }
			
		    }
		    catch(Exception SQLex)
		    {
                // The message includes the stack trace as well as the exception message.
                this.LoadActionPane();
                MessageBox.Show("Failed to load the restore information. \nDetails : " + SQLex.Message + "\nStack Trace:" + SQLex.StackTrace,
					    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
		    }
            finally
            {
                // Mark the thread as execution over

                try
                {
                    // bLoadOn is the guard checked by AsyncInitializeControl, and it is cleared
                    // before the status calls that follow, which could throw.
                    treeRestore.bLoadOn = false;
                    SetRefresh(false);
                    // Completes the progress at 10 of 10.
                    status.ReportProgress(10, 10 , nodeRoot.m_SMSQLAgent.m_strServer + ": Loading Restore data  ");    
                    status.Complete("load done", true);
                    Logger.WriteFunc("RstCtl::treeRst_eventAysnchLoadComplete", "set loadOn=false, refresh=false,load done");
                }
                catch
                { }


            }

	    }


        public void LoadActionPane()
        {
        }


        /// <summary>
        /// The tree's click, selection and backup-chosen handlers become active only once the
        /// control raises its Load event.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            this.treeRestore.MouseClick += new MouseEventHandler(this.SMSQLRestoreCtrl_MouseClick);
            this.treeRestore.AfterSelect += new TreeViewEventHandler(this.treeRestore_AfterSelect);
            this.treeRestore.eventBackUpSelected += new SMSQLRestoreTree.Backup_SelectedDelegate(treeRestore_eventBackUpSelected);
        }

        /// <summary>
        /// Runs when a backup is chosen in the tree. Its name goes into textBackUp, and the
        /// restore, reseed and clone handlers need that box to be non-empty. For a clone level of 2
        /// or more, every Clone action is removed from the pane.
        /// </summary>
        private void treeRestore_eventBackUpSelected(string strBackup)
        {
            // A null or empty name leaves the box as it is; AfterSelect has already cleared it for
            // a new selection.
            if (strBackup != null && strBackup != string.Empty)
            {
                this.textBackUp.Text = strBackup;
            }
            // The tree's selected node must carry RestoreItemData under "ITEMDATA".
            RestoreItemData data = (treeRestore.m_SelNode.m_Data["ITEMDATA"] as RestoreItemData);
            // Level 0 or 1 keeps Clone; level 2, 3 or higher removes it.
            if (data.lCloneLevel >= 2)
            {
                //
                // For restore from a clone & restore from unmanaged backup neither provide the Clone action.
                for (int i = this.m_parentView.SelectionData.ActionsPaneItems.Count - 1; i >= 0; i--)
                {
                    // Clone actions are matched by the same display name that GetActionInfo gives
                    // them. The loop runs backwards so that RemoveAt does not shift items that are
                    // still to be checked.
                    Microsoft.ManagementConsole.Action paneAction = this.m_parentView.SelectionData.ActionsPaneItems[i] as Microsoft.ManagementConsole.Action;
                    if (paneAction != null && paneAction.DisplayName == SMSQLResource.W_CLONE)
                        this.m_parentView.SelectionData.ActionsPaneItems.RemoveAt(i);
                }
            }
            
        }


        /// <summary>
        /// Always returns all six action descriptors. The out mask decides which of them
        /// treeRestore_AfterSelect adds: an action is shown only when its category bit is set in
        /// the mask. For example, an unmanaged-backup enumeration sets only ActionCategoryRestore,
        /// so Restore and Reseed, which share that category, appear, and Clone, Delete, Mount and
        /// Group do not.
        /// </summary>
        public SMActionInfo[] GetActionInfo(out ActionCategory actionCategories)
        {
            actionCategories = ActionCategory.ActionCategoryUnknown;
            // Each entry holds a display name, a description, an image index, a Triggered handler
            // and the category used for filtering.
            SMActionInfo[] actionPaneInfo= new SMActionInfo[] {  
            new SMActionInfo(SMSQLResource.RESTORE_STR,
            	SMSQLResource.RESTORE_DESC,
            	(int)SMTree.SMRestoreTreeImageType.SM_RESTORE_ACTIONPANE,
			    new Microsoft.ManagementConsole.Action.ActionEventHandler(this.Restore_handler), 
			    ActionCategory.ActionCategoryRestore),
                
            new SMActionInfo(SMSQLResource.RES_RESEED,
            	SMSQLResource.RES_RESEED_DESC,
            	(int)SMTree.SMRestoreTreeImageType.SM_RESTORE_ACTIONPANE,
			    new Microsoft.ManagementConsole.Action.ActionEventHandler(this.Reseed_handler), 
			    ActionCategory.ActionCategoryRestore),                

            new SMActionInfo(SMSQLResource.W_CLONE,
    			SMSQLResource.W_CLONE_DESC,
                (int)SMTree.SMRestoreTreeImageType.SM_RESTORE_ACTIONPANE,
			    new Microsoft.ManagementConsole.Action.ActionEventHandler(this.actionClone_Triggered), 
			    ActionCategory.ActionCategoryClone),
          
            new SMActionInfo(SMSQLResource.DEL_BKUP,
				SMSQLResource.DEL_BKUP,
                (int)SMTree.SMRestoreTreeImageType.SM_DELETE_BACKUP,
				new Microsoft.ManagementConsole.Action.ActionEventHandler(this.DeleteBackup_handler), 
				ActionCategory.ActionCategoryDelete),

            new SMActionInfo(SMSQLResource.RES_SMSQL_ACTION_RESTORE_MOUNTSNAPSHOT,
    			"&amp;Mount and Attach DB",
                (int)SMTree.SMRestoreTreeImageType.SM_RESTORE_MOUNTSNAPSHOT,
    			new Microsoft.ManagementConsole.Action.ActionEventHandler(this.MountAndAttachDb_handler), 
    			ActionCategory.ActionCategoryMntAttach),

            new SMActionInfo(SMSQLResource.MGMT_GROUP,
				SMSQLResource.MGMT_GROUP,
                (int)SMTree.SMRestoreTreeImageType.SM_RESTORE_MGMT_GROUP,
				new Microsoft.ManagementConsole.Action.ActionEventHandler(this.MgmtGroup_handler), 
				ActionCategory.ActionCategoryChangeGroup)

		    };


            // Three cases: unmanaged backups, backups of another server, and the local server.
            if (m_Provider.IsUnmanagedBackupEnum())
            {
                actionCategories = ActionCategory.ActionCategoryRestore;
            }
            else if (m_Provider.IsOtherServerBackupEnum())
            {
                // For another server's backups the mask never gains ActionCategoryChangeGroup, so
                // the management-group action is never offered.
                actionCategories = actionCategories | ActionCategory.ActionCategoryRestoreData | ActionCategory.ActionCategoryRestoreEnum | ActionCategory.ActionCategoryClone | ActionCategory.ActionCategoryDelete | ActionCategory.ActionCategoryMntAttach;
            }
            else
            {
                actionCategories = actionCategories | ActionCategory.ActionCategoryRestoreData | ActionCategory.ActionCategoryRestoreEnum | ActionCategory.ActionCategoryClone | ActionCategory.ActionCategoryDelete | ActionCategory.ActionCategoryMntAttach;
                // Locally the group action is offered only when the backup to restore is not a
                // remote one.
                if (!treeRestore.IsRemoteBackupToBeRestored())
                {
                    actionCategories = actionCategories | ActionCategory.ActionCategoryChangeGroup;
                }
            }
            return actionPaneInfo;  
        }


        /// <summary>
        /// Rebuilds the actions pane for the newly selected node. Clearing textBackUp means a
        /// backup must be chosen again before restore, reseed or clone. Only nodes whose type has
        /// SelIndex 6, 7, 8 or 28 get actions; any other node keeps only the Refresh verb.
        /// Exceptions are swallowed, and the pane stays as far as it was built.
        /// </summary>
        private void treeRestore_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
		        //Enable/Disable buttons
		        this.textBackUp.Clear();
		        this.currentlySelectedNode = e.Node;

		        SMNode selNode = currentlySelectedNode.Tag as SMNode;
          		SMUIBaseLib.SMNodeType selType = treeRestore.NodeTypes[selNode.m_strType];
           
		        // Remove the old values		
                m_parentView.SelectionData.ActionsPaneItems.Clear();		// clear existing verbs
		        m_parentView.SelectionData.Clear();

		        // Setting the standard "REFRESH" verb for "Database View" and "Filegroup View"
		        m_parentView.SelectionData.EnabledStandardVerbs = StandardVerbs.Refresh;
		        m_parentView.SelectionData.DisplayName = currentlySelectedNode.Text;
		        // Sends the new display name to the console's selection.
		        m_parentView.SelectionData.Update(m_parentView.SelectionData.DisplayName, false, null, null);

		        // The "Snapshot View"
		        int selIndex = selType.SelIndex;

		        if (selIndex == 6 || selIndex == 7 || selIndex == 8 || selIndex == 28)
		        {
                    // Despite its name, dummy receives the category mask that drives the filter
                    // below.
                    ActionCategory dummy;
                    SMActionInfo[] actionsPaneInfoLocal = GetActionInfo(out dummy);
                    for (int i = 0; i < actionsPaneInfoLocal.Length; i++)
                    {
                        // A bitwise test on the category: with a mask of Restore and Clone, a
                        // Delete action gives zero and is skipped.
                        if ((dummy & actionsPaneInfoLocal[i].SMActionCategory) != 0)
                        {
                            Microsoft.ManagementConsole.Action taskPaneItem = new Microsoft.ManagementConsole.Action(actionsPaneInfoLocal[i].SMDisplayName, actionsPaneInfoLocal[i].SMDescription, actionsPaneInfoLocal[i].SMimageIndex);
                            // The console action raises the descriptor's handler, such as
                            // Restore_handler, when triggered.
                            taskPaneItem.Triggered += actionsPaneInfoLocal[i].SMActionEventHandler;
                            m_parentView.SelectionData.ActionsPaneItems.Add(taskPaneItem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {}
        } // End treeRestore_AfterSelect()

        /// <summary>
        /// Opens the restore dialog in clone mode for the selected node, but only after a backup
        /// name has been placed in textBackUp.
        /// </summary>
        private void actionClone_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(textBackUp.Text))
                {
                    MessageBox.Show("Double-click a backup to select it for clone operation.\n",
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                
                SMSQLRstDlg rdlg = new SMSQLRstDlg(this, currentlySelectedNode, EnumRestoreOperations.CLONE);
                rdlg.ShowDialog();
            }
            catch (Exception SQLex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occurred while loading the clone information. Please retry the operation.",
                    SQLex, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occurred while loading the clone information. Please retry the operation.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        /// <summary>
        /// Right-clicking the tree opens the parent view's context menu at a screen position.
        /// </summary>
        private void SMSQLRestoreCtrl_MouseClick(object sender, MouseEventArgs e)
		{
			
			if(e.Button == MouseButtons.Right)
			{
				m_parentView.ShowContextMenu( this.PointToScreen(e.Location),true );
			}
		}

		/// <summary>
		/// The console supplies the hosting form view; the cast needs it to be an SMSQLRestoreView,
		/// or it throws.
		/// </summary>
		void IFormViewControl.Initialize(FormView parentSelectionFormView)
		{
			m_parentView = (SMSQLRestoreView)parentSelectionFormView;
			
		} // End InitializeControl()

        /// <summary>
        /// Opens the restore dialog in restore mode. Like clone and reseed, it needs a backup name
        /// in textBackUp.
        /// </summary>
        public void Restore_handler(object sender,ActionEventArgs e)
		{
			try
			{
				if (string.IsNullOrEmpty(textBackUp.Text))
				{
					MessageBox.Show("Double-click a backup to select it for restore operation.\n",
						SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				SMSQLRstDlg rdlg = new SMSQLRstDlg(this, currentlySelectedNode, EnumRestoreOperations.RESTORE);
				rdlg.ShowDialog();
			}
			catch(Exception SQLex)
			{
				SMSQLErrorHandler.ProcessSmSqlException("An Error occurred while loading the restore data. Please retry the operation.",
					SQLex, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch 
			{
				SMSQLErrorHandler.ProcessSmSqlException("An Error occurred while loading the restore data. Please retry the operation.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		} // End Restore_handler()


        /// <summary>
        /// The same flow as Restore_handler, with the dialog in reseed mode.
        /// </summary>
        public void Reseed_handler(object sender, ActionEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(textBackUp.Text))
                {
                    MessageBox.Show("Double-click a backup to select it for reseed operation.\n",
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                SMSQLRstDlg rdlg = new SMSQLRstDlg(this, currentlySelectedNode, EnumRestoreOperations.RESEED);
                rdlg.ShowDialog();
            }
            catch (Exception SQLex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occurred while loading the reseed data. Please retry the operation.",
                    SQLex, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occurred while loading the reseed data. Please retry the operation.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        } // End Reseed_handler()



		/// <summary>
		/// Deletes the selected backup. Stream-based full backups that were not taken by virtual
		/// disk go through DeleteStreamFullBackup. All other backups first have their
		/// concurrent-backup details fetched from the service, then go to the delete dialog, and an
		/// OK result refreshes the view. The per-server active flag is set for the duration and
		/// cleared in finally.
		/// </summary>
		public void DeleteBackup_handler(object sender,ActionEventArgs e )
		{
			// Records whether this call set the active flag, so that finally clears only a flag it
			// owns.
			bool bActiveSet = false;
			try
			{
				//Check if any other operation is already active
				if(SMSQLActiveOperations.IsActive(m_Provider.m_svrSMSQL.m_strServer))
				{
					MessageBox.Show("Complete the existing operation before you start the operation.",
						SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information );
						// This return also runs the finally block, which leaves the active flag
						// alone because this call never set it.
						return;
				}
				else
				{
					//Mark this plugin as active to avoid concurrent operations
					//
					try
					{
						// If SetActive throws, bActiveSet stays false and the delete goes on
						// without the flag.
						SMSQLActiveOperations.SetActive(m_Provider.m_svrSMSQL.m_strServer);
						bActiveSet = true;
					}
					catch(Exception treeex1)
					{
					}
				}

				// Clears the chosen backup, so another action needs a backup to be chosen again.
				this.textBackUp.Clear();
				TreeNode node = this.treeRestore.SelectedNode;
				if(node == null)
				{
					MessageBox.Show("Select a backup to delete it.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK,MessageBoxIcon.Information );
					return;
				}
				SMNode selectedNode = node.Tag as SMNode;
				RestoreItemData data = selectedNode.m_Data["ITEMDATA"] as RestoreItemData;
				// A value of -1 in any of these indexes means the node is not a single backup; the
				// handler returns without a message, and finally still clears the flag.
				if(data == null || data.m_cInstance == -1 || data.m_cByVDisk == -1 ||
					data.m_cDb == -1 || data.m_cSet == -1)
					return;
				int instanceIndex = data.m_cInstance;
				int dbIndex = data.m_cDb;
				int fgIndex = data.m_cFG;
				int bkIndex = data.m_cSet;

				// Zero gives false and any other value gives true.
				bool byVDisk = Convert.ToBoolean(data.m_cByVDisk);

				// The database name is the backup's database in the data set; a filegroup node
				// stands between them only for a database of several filegroups.
				string dbName = m_Provider.m_pDataSet.pDBsSet[instanceIndex].pDbSet[dbIndex].wszDbName;

                // The indexes walk the data set from instance to database to filegroup to full
                // backup.
                if (!byVDisk && m_Provider.m_pDataSet.pDBsSet[instanceIndex].pDbSet[dbIndex].pFGSet[fgIndex].pFullSet[bkIndex].bStreamBased)
				{
					DeleteStreamFullBackup(
						m_Provider.m_pDataSet.wszHost, 
						m_Provider.m_pDataSet.pDBsSet[instanceIndex].wszServer,
						m_Provider.m_pDataSet.pDBsSet[instanceIndex].pDbSet[dbIndex].wszDbSIFDir,
						m_Provider.m_pDataSet.pDBsSet[instanceIndex].pDbSet[dbIndex].pFGSet[fgIndex].wszFGName,
						m_Provider.m_pDataSet.pDBsSet[instanceIndex].pDbSet[dbIndex].wszDbName,
						m_Provider.m_pDataSet.pDBsSet[instanceIndex].pDbSet[dbIndex].pFGSet[fgIndex].pFullSet[bkIndex].wszTimeStamp);
				}
				else
				{
                    // Only the filegroup and full-backup indexes are set here;
                    // GetOtherConcurrentBackups fills in the rest through the ref parameter.
                    SmSqlBackupDataInfo pDataInfo = new SmSqlBackupDataInfo();
					if(pDataInfo == null)
					{
						MessageBox.Show("Out of Memory.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK,MessageBoxIcon.Error);
						return;
					}
					pDataInfo.nFileGroupIndex = fgIndex;
					pDataInfo.nFullBkIndex = bkIndex;

					if(m_Provider.m_pDataSet.wszHost == null)
					{
						System.Windows.Forms.MessageBox.Show("Invalid host name.", SMSQLResource.MSG_TITLE,
							MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}

                    // Every service call here is gated by ValidateISnapMgr; without it the user is
                    // told that the service is not initialized.
                    if (m_Provider.m_svrSMSQL.ValidateISnapMgr())
                    {
                        uint cirId = 0;
                        try
                        {
                            // A service fault becomes an error code in cirId; other exceptions go
                            // to the outer catch. cirId stays 0 when no fault arrives.
                            m_Provider.m_svrSMSQL.ServiceProvider.backup.GetOtherConcurrentBackups(
                                                m_Provider.m_pDataSet.pDBsSet[instanceIndex].pDbSet[dbIndex], ref pDataInfo,
                                                m_Provider.m_pDataSet.wszHost);
                        }
                        catch (FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> ex)
                        {
                            cirId = ex.Detail.ErrorCode;
                        }

                        if (SMSQLHResult.FAILED(cirId))
                        {
                            SMSQLHResult.ReportCode(cirId, "Failed to Get Specified Snapshot Backup Information.");
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("SnapManager for SQL Server is not initialized.", SMSQLResource.MSG_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

					// The dialog shows the tree node's text as the snapshot name.
					string snapShotName = node.Text;

					

					SMSQLDeleteSingleBkup ssdbDeleteSingleBkupWindow = new SMSQLDeleteSingleBkup(m_Provider.m_svrSMSQL);
					ssdbDeleteSingleBkupWindow.txtDBName.Text = dbName;
					ssdbDeleteSingleBkupWindow.txtSnapShotName.Text = snapShotName;
					ssdbDeleteSingleBkupWindow.m_pDataInfo = pDataInfo;
					// Tells the dialog whether the backup is a remote one, using the same test
					// that GetActionInfo uses.
					ssdbDeleteSingleBkupWindow.m_bRemoteBackup = treeRestore.IsRemoteBackupToBeRestored();
				
				    if(ssdbDeleteSingleBkupWindow.ShowDialog() == DialogResult.OK)
				    {
					    m_parentView.Refresh();
				    }
				    pDataInfo = null;
				}
			}
			catch(Exception SQLex)
			{
				MessageBox.Show("An error occurred while deleting the backup. Verify the results and retry the operation.\nDetails : " + SQLex.Message,
					SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// Resets any wait cursor set by DeleteStreamFullBackup, whatever the exit path.
				Cursor.Current = Cursors.Default;

				//Mark this plugin as inactive
				try
				{
					if (bActiveSet)
						SMSQLActiveOperations.SetInActive(m_Provider.m_svrSMSQL.m_strServer);
				}
				catch(Exception treeex1)
				{}

			}

		} // End DeleteBackup_handler()



		/// <summary>
		/// Locates and deletes one stream-based full backup file. The folder is the database
		/// SnapInfo directory plus a filegroup folder and the backup folder. The file name is built
		/// from the timestamp without its first character, the database name, a retention suffix
		/// and the backup extension. A name using the first four characters of the database name is
		/// tried first, then the full name; the user must confirm before the service deletes the
		/// file.
		/// </summary>
		private void DeleteStreamFullBackup(string wszHost, string wszServer,
						string wszDbSIFDir, string wszFGName, string wszDbName, string wszTimeStamp)
		{
			StringBuilder wszSourcePath = new StringBuilder();
			StringBuilder wszDestPath = new StringBuilder();

			// wszSourcePath starts as a backslash, the filegroup prefix and the filegroup name,
			// and is appended to the destination.
			wszDestPath.Append(wszDbSIFDir);
			wszSourcePath.Append(string.Format(@"\{0}{1}", SMSQLKeyStrings.SNAPINFO_PREFIX_FGDIR, wszFGName));
			SMSQLHelper.PathAppend(ref wszDestPath, wszSourcePath);
			SMSQLHelper.PathAppend(ref wszDestPath, new System.Text.StringBuilder(@"" + SMSQLKeyStrings.SNAPINFO_DB_BACKUP_DIR));

			// The first timestamp character is the retention type and the rest is the time used in
			// the file name. An empty timestamp makes Substring throw, and a non-digit first
			// character makes Convert.ToInt32 throw; either reaches the caller's catch.
			string ssRetentionType = wszTimeStamp.Substring(0, 1);
			EnumRetentionType enRetentionType = (EnumRetentionType)Convert.ToInt32(ssRetentionType);
			
			string szBkType = "";
			// Only the DAILY and WEEKLY types add a suffix to the file name; every other type adds
			// nothing.
			switch(enRetentionType)
			{
			case EnumRetentionType.DAILY:
				szBkType = SMSQLKeyStrings.TEXT_RETENT_SS_DAILY;
				break;
			case EnumRetentionType.WEEKLY:
				szBkType = SMSQLKeyStrings.TEXT_RETENT_SS_WEEKLY;
				break;
			default:
				szBkType = "";
				break;
			}

			// Keeps the strings before the file name is appended, so the second candidate can be
			// built from them.
			string bkupSrcString = wszSourcePath.ToString();
			string bkupDstString = wszDestPath.ToString();

			// The first candidate file name uses only the first four characters of the database
			// name, e.g. database "Sales01" gives "...__Sale..."; a name shorter than four
			// characters is used whole.
			wszSourcePath.AppendFormat(@"{0}__{1}{2}{3}", 
				wszTimeStamp.Substring(1),
				wszDbName.Length > 4 ? wszDbName.Substring(0, 4) : wszDbName,
				szBkType,
				SMSQLKeyStrings.DBBACKUP_FILE_EXTENSION);



			// Remove strips the leading backslash and the filegroup prefix, so what is appended to
			// the destination is the filegroup name followed by the first candidate file name.
			if(SMSQLHelper.PathAppend(ref wszDestPath, wszSourcePath.Remove(0, SMSQLKeyStrings.SNAPINFO_PREFIX_FGDIR.Length + 1)))
			{
				string szDeletePath = wszDestPath.ToString();
				if(!File.Exists(wszDestPath.ToString()))	// Check if file exists in the WeldeFen
				{
					// The second candidate repeats the same build with the whole database name.
					StringBuilder srcTmpFilePath = new StringBuilder(bkupSrcString);
					StringBuilder dstTmpFilePath = new StringBuilder(bkupDstString);
					srcTmpFilePath.AppendFormat(@"{0}__{1}{2}{3}", 
						wszTimeStamp.Substring(1),
						wszDbName,
						szBkType,
						SMSQLKeyStrings.DBBACKUP_FILE_EXTENSION);
					if (!SMSQLHelper.PathAppend(ref dstTmpFilePath, srcTmpFilePath.Remove(0, SMSQLKeyStrings.SNAPINFO_PREFIX_FGDIR.Length + 1)))
					{
						MessageBox.Show("Unable to call PathAppend.",
							SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning );
						return;
					}
				
					// The confirmation and the service call use whichever candidate path is
					// current.
					szDeletePath = dstTmpFilePath.ToString();
					if(!File.Exists(dstTmpFilePath.ToString()))	// Check if file exists in the WeldeFen
					{
						MessageBox.Show("Failed to delete the selected stream based full database backup.",
							SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error );
						return;
					}
				}

				// The prompt shows the time part of the timestamp and the exact file that will be
				// deleted.
				string szMessage = string.Format(
					"WARNING: Do not delete backups individually.\n" +
					"Are you sure you want to delete the following full database backup (stream based)?\n\n" +
					"Host Name: {0}\n" + 
					"Server Name: {1}\n" +
					"Database Name: {2}\n" + 
					"Backup Time: {3}\n" +
					"Backup File Path: {4}", 
					wszHost, wszServer, wszDbName, wszTimeStamp.Substring(1), szDeletePath);

				// Answering No returns without a message.
				if(MessageBox.Show(szMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					Cursor.Current = Cursors.WaitCursor;
                    if (m_Provider.m_svrSMSQL.ValidateISnapMgr())
                    {
                        uint cirId = 0;

                        try
                        {
                            m_Provider.m_svrSMSQL.ServiceProvider.delete.DeleteStreamBackup(szDeletePath, wszServer, wszDbName,
                                                wszTimeStamp.Substring(1), wszHost, false);
                        }
                        catch (FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> ex)
                        {
                            // The cursor is reset on both the fault path and the normal path
                            // before any message box appears.
                            Cursor.Current = Cursors.Default;
                            cirId = ex.Detail.ErrorCode;
                        }

                        Cursor.Current = Cursors.Default;
                        if (SMSQLHResult.FAILED(cirId))
                        {
                            SMSQLHResult.ReportCode(cirId, "Failed to delete the selected stream based full database backup.");
                            return;
                        }
                        else
                        {
                            MessageBox.Show("Stream based full database backup successfully deleted.",
                                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("SnapManager for SQL Server is not initialized.", SMSQLResource.MSG_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
				}
			}
			else
			{
				MessageBox.Show("Unable to call PathAppend.",
					SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
		} // End Delete StreamFullBackup



		/// <summary>
		/// Opens the management-group dialog for the selected backup, holding the active flag as
		/// DeleteBackup_handler does. Stream-based full backups pass the data set and their indexes
		/// to the dialog. Other backups are refused if they are the most recent one; otherwise
		/// their details are fetched from the service and passed to the dialog.
		/// </summary>
		public void MgmtGroup_handler(object sender, ActionEventArgs e )
		{
			bool bActiveSet = false;
			try
			{
				//Check if any other operation is already active
				if(SMSQLActiveOperations.IsActive(m_Provider.m_svrSMSQL.m_strServer))
				{
					MessageBox.Show("Complete the existing operation before starting this operation.",
						SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information );
						return;
				}
				else
				{
					//Mark this plugin as active to avoid concurrent operations
					try
					{
						SMSQLActiveOperations.SetActive(m_Provider.m_svrSMSQL.m_strServer);
						bActiveSet = true;
					}
					catch(Exception treeex1)
					{
					}

				}

				this.textBackUp.Clear();
				TreeNode node = this.treeRestore.SelectedNode;
				if(node == null)
				{
					MessageBox.Show("Select a backup to  change it's Management group.",
						SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information );
					return;
				}

				SMNode selectedNode = node.Tag as SMNode;
				RestoreItemData data = selectedNode.m_Data["ITEMDATA"] as RestoreItemData;
				if(data == null || data.m_cInstance == -1 || 
					data.m_cByVDisk == -1 ||	data.m_cDb == -1 || data.m_cSet == -1)
					return;
				int instanceIndex = data.m_cInstance;
				int dbIndex = data.m_cDb;
				int fgIndex = data.m_cFG;
				int bkIndex = data.m_cSet;

				bool byVDisk = Convert.ToBoolean(data.m_cByVDisk);

                if (!byVDisk && m_Provider.m_pDataSet.pDBsSet[instanceIndex].pDbSet[dbIndex].pFGSet[fgIndex].pFullSet[bkIndex].bStreamBased)
				{
					// For stream-based backups the dialog gets no data info and works from the
					// data set and the four indexes instead.
					SMSQLMgmtGrpDlg ssmgmtGrpWindow = new SMSQLMgmtGrpDlg();
					string dbName = m_Provider.m_pDataSet.pDBsSet[instanceIndex].pDbSet[dbIndex].wszDbName;
					string snapShotName = node.Text;

					ssmgmtGrpWindow.txtDBName.Text = dbName;
					ssmgmtGrpWindow.txtSnapShotName.Text = snapShotName;
					ssmgmtGrpWindow.m_pDataInfo = null;
					ssmgmtGrpWindow.m_pDataSet = m_Provider.m_pDataSet;
					ssmgmtGrpWindow.m_nInstance = instanceIndex;
					ssmgmtGrpWindow.m_nDb = dbIndex;
					ssmgmtGrpWindow.m_nFG = fgIndex;
					ssmgmtGrpWindow.m_nFullBk = bkIndex;
					// exNode is set by AsyncInitializeControl, so a load must have run.
					ssmgmtGrpWindow.m_Agent = this.exNode.m_Agent;
					
					
					if(ssmgmtGrpWindow.ShowDialog() == DialogResult.OK)
					{
						m_parentView.Refresh();
					}
					
				}
				else
				{

                    // Checks whether the first occurrence of the recent-shot suffix ends the node
                    // text. For the text "X" followed by the suffix, the remainder equals the
                    // suffix length and the action is refused; if text follows the suffix, the
                    // lengths differ and it goes ahead.
                    if (node.Text.IndexOf(SMSQLKeyStrings.SIF_TAILFIX_RECENTSHOT) != -1 &&
                        node.Text.Substring(node.Text.IndexOf(SMSQLKeyStrings.SIF_TAILFIX_RECENTSHOT)).Length == SMSQLKeyStrings.SIF_TAILFIX_RECENTSHOT.Length)
                    {
						MessageBox.Show("You cannot change the backup management group of the most recent backup. Change it after you create a new backup.",
							SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
					
					SmSqlBackupDataInfo pDataInfo = new SmSqlBackupDataInfo();
					pDataInfo.nFileGroupIndex = fgIndex;
					pDataInfo.nFullBkIndex = bkIndex;
					if(m_Provider.m_pDataSet.wszHost == null)
					{
						System.Windows.Forms.MessageBox.Show("Invalid host name.", SMSQLResource.MSG_TITLE,
																			MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}

                    if (m_Provider.m_svrSMSQL.ValidateISnapMgr())
                    {
                        // Faults from this call are not turned into a code here; they reach the
                        // outer catch and its message box.
                        m_Provider.m_svrSMSQL.ServiceProvider.backup.GetOtherConcurrentBackups(
                                    m_Provider.m_pDataSet.pDBsSet[instanceIndex].pDbSet[dbIndex], ref pDataInfo,
                                    m_Provider.m_pDataSet.wszHost);
                    }
                    else
                    {
                        MessageBox.Show("SnapManager for SQL Server is not initialized.", SMSQLResource.MSG_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

					// When the database name is null, the virtual-disk text from the service
					// result is shown instead.
					string dbName = m_Provider.m_pDataSet.pDBsSet[instanceIndex].pDbSet[dbIndex].wszDbName != null 
						? m_Provider.m_pDataSet.pDBsSet[instanceIndex].pDbSet[dbIndex].wszDbName : pDataInfo.wszVDisks;
					string snapShotName = node.Text;

					SMSQLMgmtGrpDlg ssmgmtGrpWindow= new SMSQLMgmtGrpDlg();
					ssmgmtGrpWindow.txtDBName.Text = dbName;
					ssmgmtGrpWindow.m_Agent = exNode.m_Agent;
					ssmgmtGrpWindow.txtSnapShotName.Text = snapShotName;
					ssmgmtGrpWindow.m_pDataInfo = pDataInfo;
				
					if(ssmgmtGrpWindow.ShowDialog() == DialogResult.OK)
					{
						m_parentView.Refresh();
					}
				}

			}
			catch(Exception SQLex)
			{
				MessageBox.Show("An error occurred while retrieving/changing the backup management group. Retry the operation.\nDetails : " + SQLex.Message,
					SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				Cursor.Current = Cursors.Default;

				//Mark this plugin as inactive
				try
				{
					if (bActiveSet)
						SMSQLActiveOperations.SetInActive(m_Provider.m_svrSMSQL.m_strServer);
				}
				catch(Exception treeex1)
				{}

			}

		} // End MgmtGroup_handler()



		/// <summary>
		/// Runs the provider's mount-and-attach flow for the selected backup while holding the
		/// per-server active flag. The mount call sits in the same inner try as SetActive, so it
		/// runs only when the flag was set. All exceptions are swallowed without a message.
		/// </summary>
		public void MountAndAttachDb_handler(object sender, ActionEventArgs e)
		{
			bool bActiveSet = false;

			try
			{
				//Check if any other operation is already active
				if(SMSQLActiveOperations.IsActive(m_Provider.m_svrSMSQL.m_strServer))
				{
					MessageBox.Show("Complete the existing operation before you start the operation.",
						SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information );
						return;
				}
				else
				{
					//Mark this plugin as active to avoid concurrent operations
					try
					{
						SMSQLActiveOperations.SetActive(m_Provider.m_svrSMSQL.m_strServer);
                    
						bActiveSet = true;
						bool remoteBackup = this.treeRestore.IsRemoteBackupToBeRestored();


						// The remote flag decides whether the provider treats the backup as a
						// remote one.
						m_Provider.DoRestoreForMountAndVerifyDb(remoteBackup);

					}
					catch(Exception treeex1)
					{
					}

				}
			}

			catch(Exception installEx)
			{}
			finally
			{
				Cursor.Current = Cursors.Default;
				try
				{
					if (bActiveSet)
						SMSQLActiveOperations.SetInActive(m_Provider.m_svrSMSQL.m_strServer);
				}
				catch(Exception treeex1)
				{}
			}

		} // End MountAndAttachDb_handler()


		/// <summary>
		/// Loads the tree synchronously behind a wait dialog: it builds a new provider from the
		/// server node's agent and lets the tree initialize itself. Unlike AsyncInitializeControl,
		/// it sets neither exNode nor nodeRoot and applies no load settings.
		/// </summary>
		public void InitializeControl()
		{
						
			SMSQLWaitDlg m_WaitDlg = new SMSQLWaitDlg();

			try
			{
				// Work is counted out of 10: 5 when the load starts and 10 in finally.
				m_WaitDlg.CanCancel = false;
				m_WaitDlg.Title = "SnapManager for SQL Server";
				m_WaitDlg.TotalWork = 10;
				m_WaitDlg.DisplayDelay = TimeSpan.FromMilliseconds(1);	// Show wait dialog immediately
				m_WaitDlg.StatusText = "Loading Restore data.....";
				m_WaitDlg.Show();
				m_WaitDlg.WorkProcessed = 5;


				// A fresh node-type map is needed before the provider fills the tree.
				treeRestore.m_mapTypes = new Dictionary<string, SMUIBaseLib.SMNodeType>();
				// Clear the existing nodes
				//
				this.treeRestore.Nodes.Clear();

				// The scope node's parent must be a server node; otherwise a null agent leads to
				// an exception and the failure message.
				SMSQLServerNode serverNode = this.m_parentView.ScopeNode.Parent as SMSQLServerNode;
				SMSQLAgent agent = serverNode.m_SMSQLAgent;

				//Restore Tree Provider
				//
				m_Provider = new SMSQLRestoreProvider(listRestore, agent);

				ISMTree iTree = (ISMTree) treeRestore;
				iTree.TreeProvider = m_Provider;
				iTree.InitializeCtrl();      //  as we do not use Asynch Initilize
			
				// With no root node this index throws, and the failure message is shown.
				this.treeRestore.Nodes[0].Expand();
			}

			catch(Exception SQLex)
			{            
	          	MessageBox.Show("Failed to load the Restore data.\nDetails : " + SQLex.Message,
				SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// The finally block still runs after this return, so the wait dialog is always
				// closed.
				return;
			}
            finally
            {
				m_WaitDlg.WorkProcessed = 10;
				m_WaitDlg.CompleteDialog();
            }
		}

		/// <summary>
		/// Copies the restore-source options from the scope node into the provider and sets the
		/// header label. There are three cases: unmanaged backups from a SnapInfo directory,
		/// backups of another server, and the local server. It must run after the provider has been
		/// created.
		/// </summary>
		private void SetLoadBackupSettings(SMSQLAgent svrAgent)
		{
			SMSQLLoadRestoreBackups restoreSource = exNode.m_ServerData.m_loadRestore;
			if (restoreSource.m_bArchive)
			{
				string sifDir = string.IsNullOrEmpty(restoreSource.m_strSIFDir) ? "" : restoreSource.m_strSIFDir;

				// A path longer than 18 characters is cut to its first 15 plus "...", e.g. a
				// 20-character path gives 18 shown characters; a path of exactly 18 is shown
				// whole.
				if (sifDir.Length > 18)
				{
					sifDir = sifDir.Substring(0, 15) + "...";
				}
                labelRt.Text = string.Format("Restore - unmanaged: [ {0} ]", sifDir);
				
				
				m_Provider.m_bArchive = true;
				m_Provider.m_bDiffServer = restoreSource.m_bDiffServer;
				m_Provider.m_strServer = restoreSource.m_strSqlSrvInstance;
				m_Provider.m_strSIF = restoreSource.m_strSIFDir;
			}
			else if (restoreSource.m_bDiffServer)
			{
                labelRt.Text = string.Format("Restore - server: [ {0} ]", restoreSource.m_strHost);
				m_Provider.m_bArchive = false;
				m_Provider.m_bDiffServer = restoreSource.m_bDiffServer;
				m_Provider.m_strServer = restoreSource.m_strSqlSrvInstance;
				m_Provider.m_strSIF = restoreSource.m_strSIFDir;
			}
			else
			{
				// The local case leaves the provider's archive and server fields alone, so they
				// keep the values of the provider just constructed.
				labelRt.Text = string.Format("Restore - {0}", svrAgent.SQLServerName());
			}

			// The verbose setting is used once: it is copied to the provider and then reset at the
			// source, so later loads are not verbose unless it is set again.
			m_Provider.m_bVerboseFindBackups = restoreSource.m_bVerboseFindBackups;
			restoreSource.m_bVerboseFindBackups = false;
		}

		/// <summary>
		/// Starts a background reload unless one is running. It sets bLoadOn, shows progress,
		/// clears the tree and the selection, and resolves exNode and nodeRoot. It then builds a
		/// new provider, applies the load settings and starts the tree's asynchronous
		/// initialization. Completion arrives in treeRst_eventAysnchLoadComplete, which clears
		/// bLoadOn.
		/// </summary>
		public void	AsyncInitializeControl()
		{
			try
			{
                if (treeRestore.bLoadOn)
                {
                    Logger.WriteFunc("AsyncInitializeControl", "this.treeRestore.bLoadOn == true, exiting");
                    return;
                }

                // Set before any work, so that a notification arriving during the load is ignored.
                treeRestore.bLoadOn = true;
				SetRefresh(true);

                if (treeRestore != null)
                {
                    Logger.WriteFunc("AsyncInitializeControl", "Clear treeNodes");
                    treeRestore.Nodes.Clear();
                }
                if (this.m_parentView.SelectionData != null) 
                {
                    Logger.WriteFunc("AsyncInitializeControl", "this.m_parentView.SelectionData.Clear()");
                    this.m_parentView.SelectionData.Clear();
                }
                if (this.m_parentView.SelectionData.ActionsPaneHelpItems != null)
                {
                    Logger.WriteFunc("AsyncInitializeControl", "this.m_parentView.SelectionData.ActionsPaneHelpItems.Clear()");
                    this.m_parentView.SelectionData.ActionsPaneHelpItems.Clear();
                }
	
				exNode = this.m_parentView.ScopeNode as SMSQLRestoreNode;
				// The view must belong to a restore scope node with a server-node parent.
				if (exNode == null)
					return;

				if (this.m_parentView.ScopeNode.Parent == null)
					return;

				nodeRoot = this.m_parentView.ScopeNode.Parent as SMSQLServerNode;
				if (nodeRoot == null)
					return;

                status.Title = "Status : ";
				// Reports 3 of 10; the completion handler later reports 8 and 10.
				status.Start(exNode);
				status.ReportProgress(3, 10 , nodeRoot.m_SMSQLAgent.m_strServer + ": Loading Restore data  ");

				treeRestore.m_mapTypes = new Dictionary<string, SMUIBaseLib.SMNodeType>();
				SMSQLAgent agent = nodeRoot.m_SMSQLAgent;

				//Restore Tree Provider
				//
				m_Provider = new SMSQLRestoreProvider(listRestore, agent);

				// BackUp Server Instance
				//
				SetLoadBackupSettings(agent);
					

				ISMTree iTree = (ISMTree) treeRestore;
				iTree.TreeProvider = m_Provider;
				// Returns before the data arrives; the tree raises eventAysnchLoadComplete when it
				// is done.
				treeRestore.AysnchInitializeCtrl();

				treeRestore.eventTreeNodeExpand += new SMSQLRestoreTree.Tree_NodeExpandDelegate(treeRestore_eventTreeNodeExpand);
			}
			catch(Exception SQLex)
			{
                // On failure the completion handler will not clear the flag, so it is cleared here
                // and the progress picture hidden.
                treeRestore.bLoadOn = false;
                SetRefresh(false);
                
                SMSQLHResult.PromptException(SQLex, "Failed to load the Restore data.");
			}
            finally
            {
                // Runs on every exit, including the early returns.
                this.status.Complete("Completed", true);
            }
		} // End AsyncInitializeControl()

		private void labelRt_Click(object sender, System.EventArgs e)
		{
		
		}

        private void treeRestore_eventTreeNodeExpand(TreeViewEventArgs e)
		{
		
		}

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only managed disposal disposes the designer's component container.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Lays out a three-row table: a top panel with the header labels and the progress picture,
        /// a split container with the tree on the left and the list on the right, and a bottom
        /// panel showing the chosen backup. Text and sizes come from the control's resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLRestoreCtrl));
            this.labelBk2 = new System.Windows.Forms.Label();
            this.labelRt = new System.Windows.Forms.Label();
            this.splitSMBkup = new System.Windows.Forms.SplitContainer();
            this.treeRestore = new SMSQLRestoreTree(this.components);
            this.listRestore = new SMUIBaseLib.SMList();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.tableSMRst = new System.Windows.Forms.TableLayoutPanel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBackUp = new System.Windows.Forms.TextBox();
            this.labelSelBkUp = new System.Windows.Forms.Label();
            this.pictureProgress = new System.Windows.Forms.PictureBox();
            this.splitSMBkup.Panel1.SuspendLayout();
            this.splitSMBkup.Panel2.SuspendLayout();
            this.splitSMBkup.SuspendLayout();
            this.tableSMRst.SuspendLayout();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureProgress)).BeginInit();
            this.SuspendLayout();
            // 
            // labelBk2
            // 
            resources.ApplyResources(this.labelBk2, "labelBk2");
            this.labelBk2.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.labelBk2.Name = "labelBk2";
            // 
            // labelRt
            // 
            resources.ApplyResources(this.labelRt, "labelRt");
            this.labelRt.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.labelRt.Name = "labelRt";
            this.labelRt.Click += new System.EventHandler(this.labelRt_Click);
            // 
            // splitSMBkup
            // 
            resources.ApplyResources(this.splitSMBkup, "splitSMBkup");
            this.splitSMBkup.Name = "splitSMBkup";
            // 
            // splitSMBkup.Panel1
            // 
            this.splitSMBkup.Panel1.Controls.Add(this.treeRestore);
            // 
            // splitSMBkup.Panel2
            // 
            this.splitSMBkup.Panel2.Controls.Add(this.listRestore);
            // 
            // treeRestore
            // 
            resources.ApplyResources(this.treeRestore, "treeRestore");
            this.treeRestore.Name = "treeRestore";
            this.treeRestore.TreeProvider = null;
            // 
            // listRestore
            // 
            this.listRestore.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            resources.ApplyResources(this.listRestore, "listRestore");
            this.listRestore.GridLines = true;
            this.listRestore.Name = "listRestore";
            this.listRestore.UseCompatibleStateImageBehavior = false;
            this.listRestore.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // tableSMRst
            // 
            resources.ApplyResources(this.tableSMRst, "tableSMRst");
            this.tableSMRst.Controls.Add(this.panelTop, 0, 0);
            this.tableSMRst.Controls.Add(this.splitSMBkup, 0, 1);
            this.tableSMRst.Controls.Add(this.panel1, 0, 2);
            this.tableSMRst.Name = "tableSMRst";
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.Color.FromArgb(227, 230, 232);
            this.panelTop.Controls.Add(this.pictureProgress);
            this.panelTop.Controls.Add(this.pictureBox1);
            this.panelTop.Controls.Add(this.labelBk2);
            this.panelTop.Controls.Add(this.labelRt);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBackUp);
            this.panel1.Controls.Add(this.labelSelBkUp);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // textBackUp
            // 
            resources.ApplyResources(this.textBackUp, "textBackUp");
            this.textBackUp.Name = "textBackUp";
            // 
            // labelSelBkUp
            // 
            resources.ApplyResources(this.labelSelBkUp, "labelSelBkUp");
            this.labelSelBkUp.Name = "labelSelBkUp";
            // 
            // pictureProgress
            // 
            resources.ApplyResources(this.pictureProgress, "pictureProgress");
            this.pictureProgress.Name = "pictureProgress";
            this.pictureProgress.TabStop = false;
            // 
            // SMSQLRestoreCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(227, 230, 232);
            this.Controls.Add(this.tableSMRst);
            this.Name = "SMSQLRestoreCtrl";
            this.splitSMBkup.Panel1.ResumeLayout(false);
            this.splitSMBkup.Panel2.ResumeLayout(false);
            this.splitSMBkup.ResumeLayout(false);
            this.tableSMRst.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureProgress)).EndInit();
            this.ResumeLayout(false);

        }


        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelBk2;
        /// <summary>
        /// Header text set by SetLoadBackupSettings for each load.
        /// </summary>
        private System.Windows.Forms.Label labelRt;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Panel panelTop;
        public System.Windows.Forms.TableLayoutPanel tableSMRst;
        public System.Windows.Forms.SplitContainer splitSMBkup;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelSelBkUp;
        /// <summary>
        /// Given to each new SMSQLRestoreProvider together with the agent.
        /// </summary>
        public SMUIBaseLib.SMList listRestore;
        public SMSQLRestoreTree treeRestore;
        /// <summary>
        /// Holds the chosen backup's name; restore, reseed and clone refuse to run while it is
        /// empty.
        /// </summary>
        public System.Windows.Forms.TextBox textBackUp;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Shown and hidden by SetRefresh while a load runs.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureProgress;
        #endregion

    }
}
