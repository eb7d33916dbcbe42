/*
 * Two static dictionaries, shared by every caller in the process, map a server string to an agent
 * or a server node. Three MMC scope nodes (backup, scheduled jobs and reports) each register one
 * form view. On expand, each copies the actions that its parent server node holds for its category
 * into its own actions pane. A refresh on those nodes is forwarded to whatever handlers subscribed
 * to the node's parameterless event, so the reload work lives in the subscribers. The clone node
 * only sets its name and icon.
 */
using System;
using System.Collections.Generic;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using System.ServiceModel;
using GaldaLor.SnapManager.SMSQLServices;
using System.Windows.Forms;
using Microsoft.SqlServer.Management.Common;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Keys use the default string comparer, so lookups are ordinal and case-sensitive: "SQL01" and
    /// "sql01" are separate entries.
    /// </summary>
    internal static class SMSQLAgentFactory
    {
        private static Dictionary<string, SMSQLAgent> m_Map = new Dictionary<string, SMSQLAgent>();
        /// <summary>
        /// Removing first lets a second insert replace the entry instead of making Add throw on a
        /// duplicate key. Inserting "SQL01" twice leaves only the second agent.
        /// </summary>
        public static void InsertAgent(string strServer, SMSQLAgent svrAgent)
        {
            if (m_Map.ContainsKey(strServer))
            {
                m_Map.Remove(strServer);
            }
            m_Map.Add(strServer, svrAgent);
        }
        /// <summary>
        /// An unknown server gives null rather than an exception, so callers must check the result.
        /// </summary>
        public static SMSQLAgent GetAgent(string strServer)
        {
            if (m_Map.ContainsKey(strServer))
            {
                return m_Map[strServer];
            }
            return null;
        }
        /// <summary>
        /// Removing a server that was never inserted does nothing.
        /// </summary>
        public static void RemoveAgent(string strServer)
        {
            if (m_Map.ContainsKey(strServer))
            {
                m_Map.Remove(strServer);
            }
        }
    } //END of SMSQLAgentFactory

    /// <summary>
    /// Insert uses the same replace-on-insert rule as the agent registry. This class has no removal
    /// method, so entries remain for the life of the process.
    /// </summary>
    internal static class SMSQLServerFactory
    {
        private static Dictionary<string, SMSQLServerNode> m_Map = new Dictionary<string, SMSQLServerNode>();
        public static void Insert(string strServer, SMSQLServerNode sqlServerNode)
        {
            if (m_Map.ContainsKey(strServer))
            {
                m_Map.Remove(strServer);
            }
            m_Map.Add(strServer, sqlServerNode);
        }
        public static SMSQLServerNode Get(string strServer)
        {
            if (m_Map.ContainsKey(strServer))
            {
                return m_Map[strServer];
            }
            return null;
        }
    } //END of SMSQLServer

    public class SMSQLBackupNode : ScopeNode
    {
        /// <summary>
        /// Keeps the last status passed to OnRefresh or OnExpand. Both complete it before
        /// returning, so it holds a finished status.
        /// </summary>
        protected AsyncStatus m_AsyncStatus;
        public SMSQLSvrData m_ServerData;
        //delegates for backup refresh
        public delegate void BackupRefreshDelegate();
        public event BackupRefreshDelegate eventBackupRefresh;

        /// <summary>
        /// Only the Refresh verb is enabled. The single form view is made the default, so selecting
        /// the node opens the backup control. Normal and selected states share icon 1.
        /// </summary>
        public SMSQLBackupNode(SMSQLSvrData ServerData)
        {
            DisplayName = SMSQLResource.NODE_BACKUP;
            this.m_ServerData = ServerData;
            EnabledStandardVerbs = StandardVerbs.Refresh;

            ImageIndex = 1;
            SelectedImageIndex = ImageIndex;

            FormViewDescription fvDesc = new FormViewDescription();
            fvDesc.DisplayName = SMSQLResource.RES_SMSQLDASHBOARD;
            fvDesc.ViewType = typeof(SMSQLBackupView);
            fvDesc.ControlType = typeof(SMSQLBackupCtrl);

            ViewDescriptions.Add(fvDesc);
            ViewDescriptions.DefaultIndex = 0;
        }

        /// <summary>
        /// The status is completed before subscribers run, so the console stops showing progress
        /// while they may still be loading. Manual completion must be enabled before Complete is
        /// called. Any exception from a subscriber or from the base call is shown in a message box
        /// instead of reaching the console.
        /// </summary>
        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                m_AsyncStatus = status;
                status.EnableManualCompletion();
                status.Complete("Loading Backup data", true);
                if (eventBackupRefresh != null)
                {
                    eventBackupRefresh();
                }
                base.OnRefresh(status);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to refresh backup information \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// If the parent is not a SMSQLServerNode, scopeNode is null. The inner catch swallows the
        /// resulting exception, so the node still expands, with no backup actions.
        /// </summary>
        protected override void OnExpand(AsyncStatus status)
        {
            try
            {
                m_AsyncStatus = status;
                status.EnableManualCompletion();
                status.Complete("Loading Backup data", true);

                try
                {
                    SMSQLServerNode scopeNode = this.Parent as SMSQLServerNode;
                    SMActionInfo[] actionItems = scopeNode.GetActionByCategory(ActionCategory.ActionCategoryBackup);
                    for (int i = 0; i < actionItems.Length; i++)
                    {
                        // Each SMActionInfo becomes an MMC Action whose Triggered event runs the
                        // handler held by the server node. Clicking an action here therefore runs
                        // the server node's code.
                        Microsoft.ManagementConsole.Action action = new Microsoft.ManagementConsole.Action(actionItems[i].SMDisplayName, actionItems[i].SMDescription, actionItems[i].SMimageIndex);
                        action.Triggered += actionItems[i].SMActionEventHandler;
                        this.ActionsPaneItems.Add(action);
                    }
                }
                catch (Exception)
                {
                }
                base.OnExpand(status);
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while retrieving the backup data. \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The event is raised without a null check. With no subscribers, the exception is
        /// swallowed and the call does nothing. An exception from one subscriber also stops the
        /// subscribers after it in the invocation list.
        /// </summary>
        public void Refresh()
        {
            try
            {
                eventBackupRefresh();
            }
            catch (Exception)
            {
            }
        }

    } //END SMSQLBackupNode

    public class SMSQLCloneNode : ScopeNode
    {
        protected AsyncStatus m_AsyncStatus;
        public SMSQLSvrData m_ServerData;

        /// <summary>
        /// Only the display name and icon are set. No view, verb or selected icon is registered.
        /// </summary>
        public SMSQLCloneNode(SMSQLSvrData ServerData)
        {
            DisplayName = SMSQLResource.NODE_CLONE;
            ImageIndex = 1;
        }

    } //END SMSQLCloneNode

    public class SMSQLJobsNode : ScopeNode
    {
        public SMSQLSvrData m_ServerData;
        public SMSQLAgent m_Agent;
        protected AsyncStatus m_AsyncStatus;
        //delegates for jobs refresh
        public delegate void JobsRefreshDelegate();
        public event JobsRefreshDelegate eventJobsRefresh;

        /// <summary>
        /// ServerData must be non-null, because its agent is read straight away. The form view is
        /// titled with the server name.
        /// </summary>
        public SMSQLJobsNode(SMSQLSvrData ServerData)
        {
            m_ServerData = ServerData;
            m_Agent = m_ServerData.m_Agent;
            DisplayName = "Scheduled Jobs";
            ImageIndex = 4;
            SelectedImageIndex = ImageIndex;

            FormViewDescription fvDesc = new FormViewDescription();
            fvDesc.DisplayName = ServerData.Server;
            fvDesc.ViewType = typeof(SMSQLJobsView);
            fvDesc.ControlType = typeof(SMSQLJobsCtrl);

            ViewDescriptions.Add(fvDesc);
            ViewDescriptions.DefaultIndex = 0;
        }
         /// <summary>
         /// Progress 4 of 10 is reported before subscribers run. The finally block completes the
         /// status whether or not they threw, so the console is never left waiting on this refresh.
         /// </summary>
         protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                status.EnableManualCompletion();
                status.ReportProgress(4, 10, "Loading SnapManager Scheduled Jobs");
                if (eventJobsRefresh != null)
                {
                    eventJobsRefresh();
                }
                base.OnRefresh(status);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to refresh the scheduled job information.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                status.Complete("Loaded SnapManager Scheduled Jobs", true);
            }
        }

      

        /// <summary>
        /// Unlike the backup and report nodes, this one does not take manual completion, so the
        /// status is left to the base call. A missing or wrongly typed parent is swallowed and
        /// leaves the pane without job actions.
        /// </summary>
        protected override void OnExpand(AsyncStatus status)
        {
            try
            {
                SMSQLServerNode scopeNode = this.Parent as SMSQLServerNode;
                SMActionInfo[] actionItems = scopeNode.GetActionByCategory(ActionCategory.ActionCategoryJobs);
                for (int i = 0; i < actionItems.Length; i++)
                {
                    Microsoft.ManagementConsole.Action action = new Microsoft.ManagementConsole.Action(actionItems[i].SMDisplayName, actionItems[i].SMDescription, actionItems[i].SMimageIndex);
                    action.Triggered += actionItems[i].SMActionEventHandler;
                    this.ActionsPaneItems.Add(action);
                }
            }
            catch (Exception)
            {
            }
            base.OnExpand(status);
        }
    } //END SMSQLJobsNode

    public class SMSQLReportNode : ScopeNode
    {
        public SMSQLSvrData m_ServerData;
        public SMSQLAgent m_Agent;
        protected AsyncStatus m_AsyncStatus;
        //delegates for Reports refresh
        public delegate void ReportsRefreshDelegate();
        public event ReportsRefreshDelegate eventReportsRefresh;

        public SMSQLReportNode(SMSQLSvrData ServerData)
        {
            m_ServerData = ServerData;
            m_Agent = m_ServerData.m_Agent;
            DisplayName = "Reports";
            ImageIndex = 5;
            SelectedImageIndex = ImageIndex;

            FormViewDescription fvDesc = new FormViewDescription();
            // The view title appends a suffix to the server name, for example "SQL01_Reports".
            fvDesc.DisplayName = ServerData.Server + "_Reports";
            fvDesc.ViewType = typeof(SMSQLReportsView);
            fvDesc.ControlType = typeof(SMSQLReportsCtrl);

            ViewDescriptions.Add(fvDesc);
            ViewDescriptions.DefaultIndex = 0;
        }       

        /// <summary>
        /// Success is reported only after subscribers and the base refresh return. If either
        /// throws, the status is completed with the failure flag false, and then the message is
        /// shown.
        /// </summary>
        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                status.EnableManualCompletion();
                status.Title = "Status : ";
                status.ReportProgress(4, 10, "Loading SnapManager Reports ");
                if (eventReportsRefresh != null)
                {
                    eventReportsRefresh();
                }
                base.OnRefresh(status);
                status.Complete("Loaded SnapManager Reports ", true);
            }
            catch (Exception ex)
            {
                status.Complete("Error loading SnapManager Reports ", false);
                MessageBox.Show("Failed to refresh the report information.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// The status is completed at once, before actions are added. The parent lookup and action
        /// copying match the backup node but use the report category.
        /// </summary>
        protected override void OnExpand(AsyncStatus status)
        {
            try
            {
                m_AsyncStatus = status;
                status.EnableManualCompletion();
                status.Complete("Loading Backup data", true);
                try
                {
                    SMSQLServerNode scopeNode = this.Parent as SMSQLServerNode;
                    SMActionInfo[] actionItems = scopeNode.GetActionByCategory(ActionCategory.ActionCategoryReport);
                    for (int i = 0; i < actionItems.Length; i++)
                    {
                        Microsoft.ManagementConsole.Action action =
                      new Microsoft.ManagementConsole.Action(actionItems[i].SMDisplayName, actionItems[i].SMDescription, actionItems[i].SMimageIndex);
                        action.Triggered += actionItems[i].SMActionEventHandler;
                        this.ActionsPaneItems.Add(action);
                    }
                }
                catch (Exception)
                {
                }
                base.OnExpand(status);
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while retrieving the backup data \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Invoke on a null event throws, and the catch swallows it. With no subscribers this does
        /// nothing, and an exception from one subscriber silently skips the rest.
        /// </summary>
        public void Refresh()
        {
            try
            {
                eventReportsRefresh.Invoke();
            }
            catch (Exception)
            {
            }
        }

    } //END SMSQLReportsNode

}
