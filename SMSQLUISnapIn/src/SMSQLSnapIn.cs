using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Microsoft.ManagementConsole;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// The snap-in the console loads. Its root lists the registered SQL Servers (one
    /// SMSQLServerNode each) and offers to register another server or cluster.
    /// </summary>
    public class SMSQLSnapIn : SnapIn
    {
        /// <summary>
        /// Set when the console shuts the snap-in down; long loads check it to stop early.
        /// </summary>
        public static bool bShutdown = false;

        public SMSQLSnapIn()
        {
            // Branding first: it selects the registry keys and the icon that the rest reads. An
            // assembly without a company attribute keeps the default branding, without a message.
            SMSQLKeyStrings.SetBranding(false);
            SmSqlGuiConfig.Initialize();
            Logger.Init(Dns.GetHostName(), true);

            SmallImages.TransparentColor = Color.FromArgb(0, 255, 0);
            SmallImages.Images.AddStrip(new Bitmap(SMSQLResource.SMSQLimagelist));

            RootNode = new ScopeNode();
            RootNode.DisplayName = SMSQLResource.NODE_ROOT;
            RootNode.ImageIndex = 0;
            RootNode.SelectedImageIndex = 0;

            Microsoft.ManagementConsole.Action connectServer = new Microsoft.ManagementConsole.Action(
                SMSQLResource.RES_SMSQL_ACTION_RECONNECT_SERVER, SMSQLResource.RES_SMSQL_ACTION_RECONNECT_SERVER, 0);
            connectServer.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(ConnectServer_handler);
            RootNode.ActionsPaneItems.Add(connectServer);

            Microsoft.ManagementConsole.Action connectCluster = new Microsoft.ManagementConsole.Action(
                SMSQLResource.RES_SMSQL_ACTION_RECONNECT_CLUSTER, SMSQLResource.RES_SMSQL_ACTION_RECONNECT_CLUSTER, 0);
            connectCluster.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(ConnectCluster_handler);
            RootNode.ActionsPaneItems.Add(connectCluster);
        }

        protected override void OnInitialize()
        {
            bShutdown = false;
            try
            {
                foreach (SMSQLSvrData data in SMSQLScopeTreeProvider.GetRegisteredServers())
                {
                    RootNode.Children.Add(new SMSQLServerNode(data));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to read the registered servers.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void OnShutdown(AsyncStatus status)
        {
            bShutdown = true;
            Logger.Deinit();
        }

        private void ConnectServer_handler(object sender, ActionEventArgs e)
        {
            RegisterServer(false);
        }

        private void ConnectCluster_handler(object sender, ActionEventArgs e)
        {
            RegisterServer(true);
        }

        /// <summary>
        /// Asks for a server (or cluster) to register, keeps it in the registered-servers file and
        /// shows it under the root, in place of an earlier node for the same instance.
        /// </summary>
        private void RegisterServer(bool bCluster)
        {
            try
            {
                SMSQLRegServer dlg = new SMSQLRegServer(bCluster);
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                SMSQLSvrData data = dlg.ServerData;
                SMSQLScopeTreeProvider.RegisterServer(data);

                List<ScopeNode> lstOld = new List<ScopeNode>();
                foreach (ScopeNode node in RootNode.Children)
                {
                    SMSQLServerNode serverNode = node as SMSQLServerNode;
                    if (serverNode != null && string.Compare(serverNode.m_ServerData.SQLInstance, data.SQLInstance, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        lstOld.Add(node);
                    }
                }
                foreach (ScopeNode node in lstOld)
                {
                    RootNode.Children.Remove(node);
                }
                RootNode.Children.Add(new SMSQLServerNode(data));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to register the server.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
