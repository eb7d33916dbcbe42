/*
 * Shows the SMSQLAccessLUN control in a fixed-size dialog. It also has handlers that open
 * SnapMirrorDestVolumeSelectionDlg with the same agent and show a help topic.
 */
using System;
using System.Windows.Forms;
using SMSQLClientCommon;
using SMSQLUISnapIn.Resources;

namespace SMSQLUISnapIn
{
    public partial class SMSQLMntPtSettingsDlg : Form
    {
        public SMSQLAgent m_Agent;
        public SMSQLMntPtSettingsDlg(SMSQLAgent sqlAgent)
        {
            // This must come before InitializeComponent, which passes m_Agent to the
            // SMSQLAccessLUN constructor; in the other order the control would receive null.
            m_Agent = sqlAgent;
            InitializeComponent();
        }
        public bool m_bUseDrvIfAvail;
        public string m_strMountSvrName;
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                SnapMirrorDestVolumeSelectionDlg sel = new SnapMirrorDestVolumeSelectionDlg(m_Agent);
                sel.ShowDialog();
            }
            catch (Exception exc)
            {
                // Any failure while building or showing the selection dialog is reported in this
                // message box instead of being passed on.
                MessageBox.Show("An Error occurred while retrieving/setting the Snap Mirrored Destination Volumes for Integrity Verification Settings . Please retry the operation.\nDetails : " + exc.Message, SMSQLResources.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-D68B82D3-EE5A-4506-81E8-9DA656E1DE90.html");
        }
    }
}
