/*
 * Hosts the reports control in a console form view, filling the view, and reloads it on the report
 * scope node's refresh event or on the Refresh verb. OnInitialize casts the hosted control,
 * subscribes to the event when the scope node is a report node, enables only the Refresh verb and
 * loads the reports at once. Loading calls the control's InitializeControl synchronously, and each
 * failure is shown in a message box.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Summary description for ViewReport.
    /// </summary>
    public class SMSQLReportsView : FormView
    {
        protected SMSQLReportsCtrl m_ctrlRoot = null;

        protected override void OnInitialize(AsyncStatus status)
        {
            base.OnInitialize(status);
            m_ctrlRoot = (SMSQLReportsCtrl)Control;
            m_ctrlRoot.Dock = DockStyle.Fill;
            // The as-cast yields null for any other scope node type, and the refresh event is then
            // not subscribed.
            SMSQLReportNode root = (ScopeNode as SMSQLReportNode);
            if (root != null)
            {
                root.eventReportsRefresh += new SMSQLReportNode.ReportsRefreshDelegate(node_eventReportsRefresh);
            }

            // Configure the verbs for the selection area
            SelectionData.EnabledStandardVerbs =
                (((StandardVerbs.Refresh)) & StandardVerbs.Refresh);
            // Refresh & Refresh is simply Refresh, so Refresh is the only standard verb enabled;
            // the first load then happens within initialization.
            Refresh();
        }

        /// <summary>
        /// Refresh already catches its own errors, so this catch only logs anything that escapes.
        /// </summary>
        private void node_eventReportsRefresh()
        {
            try
            {
                Refresh();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Exception occurred while Refreshing SMSQL Reports" + ex.Message);
            }
        }

        /// <summary>
        /// If the control is already disposed, nothing loads. If the disposed check itself throws,
        /// the error is logged and the load is still tried.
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
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Exceptiion:" + ex.Message);
            }
            try
            {
                m_ctrlRoot.InitializeControl();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to load SnapManager for SQL Server reports.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                                   MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// OnSelectionAction
        /// </summary>
        /// <param name="action"></param>
        /// <param name="status"></param>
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
                status.EnableManualCompletion();
                status.Title = "Status";
                // A fixed progress of 4 out of 10 units is shown before the synchronous load.
                status.ReportProgress(4, 10, "Loading SnapManager Reports ");
                Refresh();

                base.OnRefresh(status);
                status.Complete("Loaded SnapManager Reports ", true);
            }
            catch(Exception ex)
            {
                // On failure the status completes as unsuccessful before the error is shown.
                status.Complete("Error loading SnapManager Reports ", false);
                MessageBox.Show("Failed to refresh report data.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                   MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
