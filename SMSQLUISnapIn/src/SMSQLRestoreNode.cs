/*
 * Places restore in the console tree: the node shows a form view that hosts SMSQLRestoreCtrl,
 * offers the Refresh verb and, when expanded, copies the parent server node's restore actions into
 * its action pane. A console refresh and the public Refresh method both raise eventRestoreRefresh,
 * and its subscribers do the reloading.
 */
using System;
using System.Windows.Forms;
using Microsoft.ManagementConsole;

namespace SMSQLUISnapIn
{
    public class SMSQLRestoreNode : ScopeNode
    {
        protected AsyncStatus m_AsyncStatus;
        public SMSQLSvrData m_ServerData;
        public SMSQLAgent m_Agent;
        //delegates for restore refresh
        public delegate void RestoreRefreshDelegate();
        /// <summary>
        /// Raised by OnRefresh and Refresh; nothing happens when no one has subscribed.
        /// </summary>
        public event RestoreRefreshDelegate eventRestoreRefresh;

        public SMSQLRestoreNode(SMSQLSvrData ServerData)
        {
            DisplayName = SMSQLResource.NODE_RESTORE;
            m_ServerData = ServerData;
            m_Agent = m_ServerData.m_Agent;
            EnabledStandardVerbs = StandardVerbs.Refresh;

            ImageIndex = 2;
            SelectedImageIndex = ImageIndex;

            FormViewDescription fvDesc = new FormViewDescription();
            fvDesc.DisplayName = SMSQLResource.NODE_RESTORE;
            fvDesc.ViewType = typeof(SMSQLRestoreView);
            fvDesc.ControlType = typeof(SMSQLRestoreCtrl);

            ViewDescriptions.Add(fvDesc);
            ViewDescriptions.DefaultIndex = 0;
        }

        /// <summary>
        /// The status is completed before the event is raised, so the console's progress ends with
        /// "Loading Restore data" whatever the handlers then do; any exception they throw appears
        /// in a message box.
        /// </summary>
        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                m_AsyncStatus = status;
                status.EnableManualCompletion();
                status.Complete("Loading Restore data", true);
                if (eventRestoreRefresh != null)
                {
                    eventRestoreRefresh();
                }
                base.OnRefresh(status);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to refresh restore information \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void OnExpand(AsyncStatus status)
        {
            try
            {
                // When the parent is not a SMSQLServerNode the cast gives null, the call throws,
                // the catch ignores it and no actions are added; base.OnExpand still runs.
                SMSQLServerNode scopeNode = this.Parent as SMSQLServerNode;
                SMActionInfo[] actionItems = scopeNode.GetActionByCategory(ActionCategory.ActionCategoryRestore);
                for (int i = 0; i < actionItems.Length; i++)
                {
                    Microsoft.ManagementConsole.Action action = new Microsoft.ManagementConsole.Action(actionItems[i].SMDisplayName, actionItems[i].SMDescription, actionItems[i].SMimageIndex);
                    // Each action invokes the handler that the server node's action info supplies.
                    action.Triggered += actionItems[i].SMActionEventHandler;
                    this.ActionsPaneItems.Add(action);
                }
            }
            catch (Exception)
            {
            }
            base.OnExpand(status);
        }

        /// <summary>
        /// Raises the event without any async status; exceptions from handlers are ignored.
        /// </summary>
        public void Refresh()
        {
            try
            {
                if (eventRestoreRefresh != null)
                {
                    eventRestoreRefresh();
                }
            }
            catch (Exception)
            {
            }
        }
    } //END SMSQLRestoreNode
}
