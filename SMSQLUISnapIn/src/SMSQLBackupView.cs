/*
 * Hosts the backup control in a console form view and reloads it whenever the backup scope node
 * raises its refresh event or the user refreshes the view. OnInitialize subscribes to the node's
 * event, reports the status as complete and then starts AsyncInitializeControl on the control.
 * Every refresh path ends in the same AsyncInitializeControl call, and each failure is shown in a
 * message box instead of being passed to the console.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.ManagementConsole;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Summary description for MyView.
    /// </summary>
    public class SMSQLBackupView : FormView
    {
        /// <summary>
        /// Stays null until OnInitialize reads the hosted Control; a refresh before then fails
        /// inside Refresh's try and is reported in a message box.
        /// </summary>
        protected SMSQLBackupCtrl m_ctrlRoot = null;
        /// <summary>
        /// Stays null when the scope node is not an SMSQLBackupNode, and then no refresh event is
        /// subscribed.
        /// </summary>
        public SMSQLBackupNode nodeBk = null;

        protected override void OnInitialize(AsyncStatus status)
        {
            try
            {
                nodeBk = ScopeNode as SMSQLBackupNode;
                if (nodeBk != null)
                {
                    nodeBk.eventBackupRefresh += new SMSQLBackupNode.BackupRefreshDelegate(nodeBk_eventBackupRefresh);
                }
                // The status is marked complete before the control's load is started, so the
                // console's progress does not wait for AsyncInitializeControl.
                status.EnableManualCompletion();

                base.OnInitialize(status);
                status.Complete("Loading Backup data", true);
                m_ctrlRoot = (SMSQLBackupCtrl)Control;

                // Do Async control initialization.
                try
                {
                    // The inner catch shows the error and returns; the outer catch covers failures
                    // in subscribing to the event or casting the control.
                    m_ctrlRoot.AsyncInitializeControl();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to initialize backup data \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to initialize backup data \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// If m_ctrlRoot has been disposed, the refresh is skipped. If reading it throws, the error
        /// is only logged and Refresh still runs, reporting its own failure.
        /// </summary>
        private void nodeBk_eventBackupRefresh()
        {
            try
            {
                //here m_ctrlRoot may be disposed before call, so need to handle in catch block.
                if ((m_ctrlRoot.IsDisposed == true))
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("exception:" + ex.Message);
            }
            try
            {
                Refresh();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to refresh backup information \nDetails : " + ex.Message
                    , SMSQLResource.MSG_TITLE,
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
                MessageBox.Show("Failed to load backup information. \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                     MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// No selection actions are handled by this view.
        /// </summary>
        protected override void OnSelectionAction(Microsoft.ManagementConsole.Action action, AsyncStatus status)
        {
        }

        /// <summary>
        /// Refresh Result Page
        /// </summary>
        /// <param name="status"></param>
        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                // As in OnInitialize, the status completes before Refresh starts the load, and
                // base.OnRefresh runs only if no exception was thrown.
                status.EnableManualCompletion();
                status.Complete("Loading Backup data", true);

                Refresh();

                base.OnRefresh(status);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to refresh backup information. \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
