/*
 * A console scope node for one registered server. The constructor builds the agent from the
 * instance name, builds the fixed action list, and registers the agent and the node in the shared
 * factories under the agent's server name. Expanding or refreshing runs Connect with the console's
 * status, and the Reconnect action runs it without one. Each run clears and rebuilds the child
 * nodes and the action pane, so the m_node fields are replaced by new nodes on every successful
 * connection. Disconnect drops the server from the registered-servers file and from the tree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.ManagementConsole;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// One registered SQL Server under the console's root. Expanding it connects its agent to the
    /// server's SnapManager service and adds the Backup, Restore, Clone, Scheduled Jobs and
    /// Reports nodes; the server's actions are grouped by ActionCategory, and the child nodes ask
    /// for theirs with GetActionByCategory.
    /// </summary>
    public class SMSQLServerNode : ScopeNode
    {
        /// <summary>
        /// Status of the latest expansion, kept by OnExpand; OnRefresh does not store its status
        /// here.
        /// </summary>
        protected AsyncStatus m_AsyncStatus;
        public SMSQLAgent m_SMSQLAgent;
        public SMSQLSvrData m_ServerData;

        /// <summary>
        /// These five are null until the first successful Connect and are replaced by new nodes on
        /// each later one; the backup wizard action reads m_nodeBackUp.
        /// </summary>
        public SMSQLBackupNode m_nodeBackUp;
        public SMSQLRestoreNode m_nodeRestore;
        public SMSQLCloneNode m_nodeClone;
        public SMSQLJobsNode m_nodeJobs;
        public SMSQLReportNode m_nodeReports;

        /// <summary>
        /// Every server action with its category. Connect's failure path adds only the last entry,
        /// so the Disconnect action must stay last in this array.
        /// </summary>
        private SMActionInfo[] m_Actions;

        public SMSQLServerNode(SMSQLSvrData ServerData)
        {
            m_ServerData = ServerData;
            // The agent is keyed by the SQL instance name and is also hung on the server data, so
            // code handed m_ServerData can reach this same agent.
            m_SMSQLAgent = new SMSQLAgent(ServerData.SQLInstance);
            m_SMSQLAgent.ClusterFlag = ServerData.ClusterFlag;
            m_ServerData.m_Agent = m_SMSQLAgent;

            // The instance name is both the node's label and the key that registration and
            // unregistration match on, without regard to case.
            DisplayName = ServerData.SQLInstance;
            ImageIndex = 0;
            SelectedImageIndex = ImageIndex;
            // Refresh is the only standard verb enabled, and the console routes it to OnRefresh.
            EnabledStandardVerbs = StandardVerbs.Refresh;

            m_Actions = new SMActionInfo[] {
                new SMActionInfo(SMSQLResource.RES_SMSQL_ACTION_BACKUP_WIZARD, SMSQLResource.BACK_WIZ_HEADER, 1,
                    new Microsoft.ManagementConsole.Action.ActionEventHandler(BackupWizard_handler), ActionCategory.ActionCategoryBackup),
                new SMActionInfo(SMSQLResource.RES_SMSQL_ACTION_CONFIG_WIZARD, SMSQLResource.RES_SMSQL_ACTION_CONFIG_WIZARD, 0,
                    new Microsoft.ManagementConsole.Action.ActionEventHandler(ConfigWizard_handler), ActionCategory.ActionCategoryUnknown),
                new SMActionInfo(SMSQLResource.RES_SMSQL_ACTION_REPLICA_WIZARD, SMSQLResource.RES_SMSQL_ACTION_REPLICA_WIZARD, 0,
                    new Microsoft.ManagementConsole.Action.ActionEventHandler(ReplicaWizard_handler), ActionCategory.ActionCategoryUnknown),
                new SMActionInfo(SMSQLResource.RES_SMSQL_ACTION_BACKUP_VER_SETTINGS, SMSQLResource.RES_SMSQL_ACTION_BACKUP_VER_SETTINGS, 0,
                    new Microsoft.ManagementConsole.Action.ActionEventHandler(VerificationSettings_handler), ActionCategory.ActionCategoryUnknown),
                new SMActionInfo(SMSQLResource.RES_SMSQL_ACTION_RESTORE_MOUNTSNAPSHOT, SMSQLResource.RES_SMSQL_ACTION_RESTORE_MOUNTSNAPSHOT, 0,
                    new Microsoft.ManagementConsole.Action.ActionEventHandler(MountSettings_handler), ActionCategory.ActionCategoryUnknown),
                new SMActionInfo(SMSQLResource.RES_SMSQL_ACTION_REPORT_DIR_SETTING, SMSQLResource.RES_SMSQL_ACTION_REPORT_DIR_SETTING, 0,
                    new Microsoft.ManagementConsole.Action.ActionEventHandler(ReportDirSettings_handler), ActionCategory.ActionCategoryUnknown),
                new SMActionInfo(SMSQLResource.RES_SMSQL_ACTION_FSR, SMSQLResource.RES_SMSQL_ACTION_FSR, 0,
                    new Microsoft.ManagementConsole.Action.ActionEventHandler(FSRSettings_handler), ActionCategory.ActionCategoryUnknown),
                new SMActionInfo(SMSQLResource.RES_SMSQL_ACTION_RUNAS, SMSQLResource.RES_SMSQL_ACTION_RUNAS, 0,
                    new Microsoft.ManagementConsole.Action.ActionEventHandler(RunAs_handler), ActionCategory.ActionCategoryUnknown),
                new SMActionInfo(ServerData.ClusterFlag ? SMSQLResource.RES_SMSQL_ACTION_DISCONNECT_CLUSTER : SMSQLResource.RES_SMSQL_ACTION_DISCONNECT_SERVER,
                    ServerData.ClusterFlag ? SMSQLResource.RES_SMSQL_ACTION_DISCONNECT_CLUSTER : SMSQLResource.RES_SMSQL_ACTION_DISCONNECT_SERVER, 0,
                    new Microsoft.ManagementConsole.Action.ActionEventHandler(Disconnect_handler), ActionCategory.ActionCategoryUnknown)
            };

            // The status dialog finds this node by the agent's server name to refresh its children
            // after an operation.
            SMSQLAgentFactory.InsertAgent(m_SMSQLAgent.m_strServer, m_SMSQLAgent);
            SMSQLServerFactory.Insert(m_SMSQLAgent.m_strServer, this);
        }

        /// <summary>
        /// The server's actions of the given categories, for the child nodes' action panes.
        /// </summary>
        public SMActionInfo[] GetActionByCategory(ActionCategory category)
        {
            List<SMActionInfo> lstActions = new List<SMActionInfo>();
            foreach (SMActionInfo info in m_Actions)
            {
                // An entry is kept when its category and the requested one share any set bit, so
                // flags combined with | ask for several categories at once; asking for
                // ActionCategoryBackup returns the Backup Wizard entry. When nothing matches, the
                // result is an empty array.
                if ((info.SMActionCategory & category) != 0)
                {
                    lstActions.Add(info);
                }
            }
            return lstActions.ToArray();
        }

        protected override void OnExpand(AsyncStatus status)
        {
            try
            {
                m_AsyncStatus = status;
                // Manual completion keeps the console waiting for the Complete call in the finally
                // block, which runs whether Connect succeeds, returns unconnected or throws, so
                // the node does not stay busy.
                status.EnableManualCompletion();
                Connect(status);
                base.OnExpand(status);
            }
            catch (Exception ex)
            {
                // The message uses the registered instance name, the same text the node shows as
                // its label.
                MessageBox.Show("Failed to connect to " + m_ServerData.SQLInstance + ".\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                status.Complete("Ready", true);
            }
        }

        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                // Same flow as OnExpand, except that the status is not kept in m_AsyncStatus.
                status.EnableManualCompletion();
                Connect(status);
                base.OnRefresh(status);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to connect to " + m_ServerData.SQLInstance + ".\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                status.Complete("Ready", true);
            }
        }

        /// <summary>
        /// Connects the agent and, when it succeeds, shows the server's nodes and actions; a
        /// failed connection leaves only the actions to connect again or disconnect. Without a
        /// console status (an action's call) the connection shows no progress.
        /// </summary>
        private void Connect(AsyncStatus status)
        {
            // Clearing first makes each call a full rebuild, so repeated refreshes or reconnects
            // do not duplicate nodes or actions; if the connection attempt then throws, the node
            // is left with neither children nor actions.
            Children.Clear();
            ActionsPaneItems.Clear();

            bool bConnected = m_SMSQLAgent.ConnectToSQLServer(true, status != null, status, m_ServerData.NTAuth,
                m_ServerData.User, m_ServerData.Password, false);
            if (!bConnected)
            {
                // Both the reconnect label and the disconnect label follow ClusterFlag, so a
                // registered cluster shows cluster wording throughout.
                Microsoft.ManagementConsole.Action reconnect = new Microsoft.ManagementConsole.Action(
                    m_ServerData.ClusterFlag ? SMSQLResource.RES_SMSQL_ACTION_RECONNECT_CLUSTER : SMSQLResource.RES_SMSQL_ACTION_RECONNECT_SERVER,
                    m_ServerData.SQLInstance, 0);
                reconnect.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(Reconnect_handler);
                ActionsPaneItems.Add(reconnect);
                // The last entry of m_Actions is Disconnect, so a server that cannot be reached
                // can still be removed from the console.
                AddActions(new SMActionInfo[] { m_Actions[m_Actions.Length - 1] });
                return;
            }

            // Every child node gets the same server data, and with it the agent attached in the
            // constructor.
            m_nodeBackUp = new SMSQLBackupNode(m_ServerData);
            m_nodeRestore = new SMSQLRestoreNode(m_ServerData);
            m_nodeClone = new SMSQLCloneNode(m_ServerData);
            m_nodeJobs = new SMSQLJobsNode(m_ServerData);
            m_nodeReports = new SMSQLReportNode(m_ServerData);

            Children.Add(m_nodeBackUp);
            Children.Add(m_nodeRestore);
            Children.Add(m_nodeClone);
            Children.Add(m_nodeJobs);
            Children.Add(m_nodeReports);

            AddActions(m_Actions);
        }

        private void AddActions(SMActionInfo[] actions)
        {
            ActionsPaneItemCollection items = ActionsPaneItems;
            // The helper takes the collection by ref, and a property cannot be passed by ref,
            // hence the local copy.
            SMSQLHelper.AddAction(ref items, actions);
        }

        private void Reconnect_handler(object sender, ActionEventArgs e)
        {
            try
            {
                // A null status runs the connection without console progress; Connect itself never
                // calls Complete, so nothing is left pending.
                Connect(null);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to connect to " + m_ServerData.SQLInstance + ".\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void BackupWizard_handler(object sender, ActionEventArgs e)
        {
            try
            {
                // Connect adds this action to the pane only after it has built m_nodeBackUp, so
                // the wizard gets the current backup node.
                SMSQLBackupWiz wizard = new SMSQLBackupWiz(m_nodeBackUp);
                wizard.LoadWizard();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to start the Backup Wizard.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ConfigWizard_handler(object sender, ActionEventArgs e)
        {
            try
            {
                SMSQLConfigHelper.OpenConfiguratorWizard(m_SMSQLAgent);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to start the Configuration Wizard.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ReplicaWizard_handler(object sender, ActionEventArgs e)
        {
            try
            {
                SMSQLAGReplicaWiz wizard = new SMSQLAGReplicaWiz(this);
                wizard.LoadWizard();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to start the Replica Wizard.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void VerificationSettings_handler(object sender, ActionEventArgs e)
        {
            m_SMSQLAgent.SetVerificationSettings();
        }

        private void MountSettings_handler(object sender, ActionEventArgs e)
        {
            // The settings dialogs are given the agent, so they work on this server's connection.
            SMSQLMntPtSettingsDlg dlg = new SMSQLMntPtSettingsDlg(m_SMSQLAgent);
            dlg.ShowDialog();
        }

        private void ReportDirSettings_handler(object sender, ActionEventArgs e)
        {
            SMSQLReportDirSettingsDlg dlg = new SMSQLReportDirSettingsDlg(m_SMSQLAgent);
            dlg.ShowDialog();
        }

        private void FSRSettings_handler(object sender, ActionEventArgs e)
        {
            try
            {
                SMSQLFSRSettingsDlg dlg = new SMSQLFSRSettingsDlg(m_SMSQLAgent);
                dlg.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to read the fractional space reservation settings.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void RunAs_handler(object sender, ActionEventArgs e)
        {
            SMSQLIdentityDlg dlg = new SMSQLIdentityDlg(m_SMSQLAgent);
            dlg.ShowDialog();
        }

        private void Disconnect_handler(object sender, ActionEventArgs e)
        {
            try
            {
                // The file entry goes first: if removing it throws, the agent and the node stay as
                // they were and the failure is shown. Unregistering removes every registration
                // with this instance name, compared without case.
                SMSQLScopeTreeProvider.UnregisterServer(m_ServerData);
                SMSQLAgentFactory.RemoveAgent(m_SMSQLAgent.m_strServer);
                // A node that has not been added under a parent is only unregistered and dropped
                // from the agent factory.
                if (Parent != null)
                {
                    Parent.Children.Remove(this);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to disconnect from " + m_ServerData.SQLInstance + ".\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    } //END SMSQLServerNode
}
