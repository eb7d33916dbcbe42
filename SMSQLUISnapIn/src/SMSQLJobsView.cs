/*
 * Shows the scheduled jobs in an MMC form view whose control is an SMSQLJobsCtrl. OnInitialize
 * keeps that control, docks it to fill the view, subscribes to the jobs node's refresh event,
 * enables the standard Refresh verb and loads the jobs once. Every reload, whether from
 * initialization, the node's event or the Refresh verb, goes through Refresh, which asks the
 * control to reload itself unless it has been disposed.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.ManagementConsole;

namespace SMSQLUISnapIn
{
    public class SMSQLJobsView : FormView
    {
        protected SMSQLJobsCtrl m_ctrlRoot = null;

        protected override void OnInitialize(AsyncStatus status)
        {
            base.OnInitialize(status);
            // The view's control must be an SMSQLJobsCtrl, or this cast throws.
            m_ctrlRoot = (SMSQLJobsCtrl)Control;
            m_ctrlRoot.Dock = DockStyle.Fill;
            SMSQLJobsNode root = (ScopeNode as SMSQLJobsNode);
            if (root != null)
            {
                // Refresh events raised by the jobs node reload this view.
                root.eventJobsRefresh += new SMSQLJobsNode.JobsRefreshDelegate(node_eventJobsRefresh);
            }

            SelectionData.EnabledStandardVerbs = StandardVerbs.Refresh;
            Refresh();
        }

        private void node_eventJobsRefresh()
        {
            try
            {
                Refresh();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Exception occurred while Refreshing SMSQL Scheduled Jobs" + ex.Message);
            }
        }

        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                // With manual completion the status stays open until Complete is called; progress
                // is shown as 4 of 10 during the load.
                status.EnableManualCompletion();
                status.Title = "Status";
                status.ReportProgress(4, 10, "Loading Scheduled Jobs ");
                Refresh();
                base.OnRefresh(status);
                status.Complete("Loaded Scheduled Jobs ", true);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("exception:" + ex.Message);
            }
        }

        /// <summary>
        /// A reload error is shown in a message box and not thrown, so callers go on after a failed
        /// load.
        /// </summary>
        public void Refresh()
        {
            try
            {
                //here m_ctrlRoot may be disposed before call, so need to handle in catch block.
                if ((m_ctrlRoot.IsDisposed == true))
                {
                    return;
                }
                m_ctrlRoot.InitializeControl();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to load the scheduled jobs.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                                   MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void OnSelectionAction(Microsoft.ManagementConsole.Action action, AsyncStatus status)
        {
        }
    }
}
