/*
 * Fills in the operation's title, note and backup name, then on the wizard button shows the
 * matching wizard. The constructor keeps the restore control, node and operation. The click
 * handler takes the parent view's scope node and the provider's agent, builds the clone wizard or
 * the restore wizard (for restore or reseed), and sets OK once that wizard returns.
 */
using System;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Opened from the Restore view for the backup selected there. It names the operation
    /// (restore, reseed or clone) and the backup, and launches the wizard that performs it.
    /// </summary>
    public partial class SMSQLRstDlg : Form
    {
        private SMSQLRestoreCtrl m_RestoreCtrl;
        private TreeNode m_SelectedNode;
        private EnumRestoreOperations m_eOperation;

        public SMSQLRstDlg(SMSQLRestoreCtrl restoreCtrl, TreeNode selectedNode, EnumRestoreOperations eOperation)
        {
            m_RestoreCtrl = restoreCtrl;
            m_SelectedNode = selectedNode;
            m_eOperation = eOperation;
            InitializeComponent();
            Icon = SMSQLKeyStrings.AppIcon;

            // Any operation other than CLONE or RESEED falls to the default case and is titled as
            // a restore.
            switch (eOperation)
            {
                case EnumRestoreOperations.CLONE:
                    this.Text = "Clone";
                    labelInfo.Text = "The Clone Wizard creates a new database from a backup set. Select the backup again in the wizard.";
                    break;
                case EnumRestoreOperations.RESEED:
                    this.Text = "Reseed";
                    labelInfo.Text = "The Reseed Wizard reseeds a database from a backup. Select the backup again in the wizard.";
                    break;
                default:
                    this.Text = "Restore";
                    labelInfo.Text = "The Restore Wizard restores databases from a backup. Select the backup again in the wizard.";
                    break;
            }
            // With a null node the backup box keeps the text the designer gave it.
            if (selectedNode != null)
            {
                txtBackup.Text = selectedNode.Text;
            }
        }

        /// <summary>
        /// Runs the wizard for the operation on the view's server.
        /// </summary>
        private void btnWizard_Click(object sender, EventArgs e)
        {
            try
            {
                // The cast yields null when the scope node is not a restore node; the clone branch
                // does not need it, but the restore wizard's constructor reads its agent, so a
                // null there throws and is reported by the catch below.
                SMSQLRestoreNode restoreNode = m_RestoreCtrl.m_parentView.ScopeNode as SMSQLRestoreNode;
                SMSQLAgent agent = m_RestoreCtrl.m_Provider.m_svrSMSQL;

                // The wizard runs modal over this dialog, which closes when the wizard does.
                if (m_eOperation == EnumRestoreOperations.CLONE)
                {
                    SMSQLCloneWiz cloneWiz = new SMSQLCloneWiz(agent, EnumCloneType.CloneBkSetDB);
                    cloneWiz.LoadWizard();
                }
                else
                {
                    // The flag opens the same wizard for reseed; any other non-clone operation
                    // restores.
                    SMSQLRstrWiz rstrWiz = new SMSQLRstrWiz(restoreNode, m_eOperation == EnumRestoreOperations.RESEED);
                    rstrWiz.LoadWizard();
                }
                // LoadWizard shows the wizard modally, so this runs only after it closes; setting
                // the result then closes this dialog.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Any failure while building or showing a wizard skips the OK result, so the
                // dialog stays open after the message.
                MessageBox.Show("An error occurred while launching the wizard. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
