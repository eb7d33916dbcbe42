using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Fractional space reservation settings: the policies the server's FSR service keeps for its
    /// storage systems, volumes and LUNs, shown in a tree by the FSR tree provider, which uses this
    /// dialog's display form of a LUN's mount point name.
    /// </summary>
    public class SMSQLFSRSettingsDlg : Form
    {
        /// <summary>Reads the policies from the agent's server; throws when it cannot.</summary>
        public SMSQLFSRSettingsDlg(SMSQLAgent agent)
        {
            SMSQLFSRTreeProvider provider = new SMSQLFSRTreeProvider(agent);
            agent.ServiceProvider.fsr.GetPolicySettings(out provider.m_fsrPolicySettings);
            SMTree tree = new SMTree();
            tree.Dock = DockStyle.Fill;
            tree.TreeProvider = provider;
            tree.InitializeCtrl();
            tree.ExpandAll();
            Button buttonClose = new Button();
            buttonClose.Text = "Close";
            buttonClose.Dock = DockStyle.Bottom;
            buttonClose.DialogResult = DialogResult.Cancel;
            Controls.Add(tree);
            Controls.Add(buttonClose);
            CancelButton = buttonClose;
            Text = "Fractional Space Reservation Settings";
            ClientSize = new System.Drawing.Size(360, 320);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// A mount point name as shown in the tree: "E:\" becomes "E:", "F:\mp1\" becomes
        /// "F:\mp1".
        /// </summary>
        public static string LunNameToText(string strMpName)
        {
            if (string.IsNullOrEmpty(strMpName))
                return string.Empty;
            return strMpName.TrimEnd('\\');
        }
    }
}
