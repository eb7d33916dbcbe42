/*
 * Hosts the restore control in a management console form view and reloads it on first display, on
 * a console refresh and when the scope node raises its restore refresh event. OnInitialize
 * subscribes to that event, reports its status complete, then takes the view's Control as the
 * SMSQLRestoreCtrl and starts its asynchronous load. Every later reload goes through Refresh,
 * which reuses the same control. Load failures are shown in a message box rather than thrown to
 * the console.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.ManagementConsole;

namespace SMSQLUISnapIn
{
    public class SMSQLRestoreView : FormView
    {
        protected SMSQLRestoreCtrl m_ctrlRoot = null;
        public SMSQLRestoreNode nodeRst = null;

        protected override void OnInitialize(AsyncStatus status)
        {
            try
            {
                // When the scope node is not a restore node, no refresh event is hooked and only
                // console refreshes reload the view.
                nodeRst = ScopeNode as SMSQLRestoreNode;
                if (nodeRst != null)
                {
                    nodeRst.eventRestoreRefresh += new SMSQLRestoreNode.RestoreRefreshDelegate(nodeRst_eventRestoreRefresh);
                }
                status.EnableManualCompletion();

                base.OnInitialize(status);
                // The status is reported complete before the control's load is started, so the
                // load itself is not tracked by this status.
                status.Complete("Loading Restore data", true);
                // Assigned only here; Refresh and the refresh event handler both depend on it.
                m_ctrlRoot = (SMSQLRestoreCtrl)Control;

                try
                {
                    m_ctrlRoot.AsyncInitializeControl();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to initialize restore data \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to initialize restore data \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void nodeRst_eventRestoreRefresh()
        {
            try
            {
                //here m_ctrlRoot may be disposed before call, so need to handle in catch block.
                if ((m_ctrlRoot.IsDisposed == true))
                {
                    return;
                }
                Refresh();
            }
            catch (Exception ex)
            {
                // Failures of an event-driven refresh go only to debug output; no message box is
                // shown.
                Debug.WriteLine("Exception occurred while Refreshing SMSQL Restore" + ex.Message);
            }
        }

        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                status.EnableManualCompletion();
                status.Title = "Status";
                // Progress is fixed at 4 of 10 before loading.
                status.ReportProgress(4, 10, "Loading Restore data ");
                // The control is reloaded before the base refresh runs.
                Refresh();
                base.OnRefresh(status);
                status.Complete("Loaded Restore data ", true);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to refresh restore information \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void Refresh()
        {
            try
            {
                m_ctrlRoot.AsyncInitializeControl();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to load restore information. \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                     MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Selection actions are ignored by this view.
        /// </summary>
        protected override void OnSelectionAction(Microsoft.ManagementConsole.Action action, AsyncStatus status)
        {
        }
    }
}
