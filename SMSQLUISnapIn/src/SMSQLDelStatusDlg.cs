using System;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Status window of a backup deletion run by SMSQLAsyncAgent.StartDelete3. The worker thread
    /// leaves the service's list of deleted (or, on preview, deletable) Snapshot copies in
    /// m_pDelPreviewSnapList and reports the end through OnOperationEnd.
    /// </summary>
    public partial class SMSQLDelStatusDlg : Form
    {
        public SmSqlSnapshotDeletePreviewList m_pDelPreviewSnapList = null;
        public bool m_bPreview = false;

        private delegate void OperationEndDelegate(bool bFailed, bool bPost);

        public SMSQLDelStatusDlg()
        {
            InitializeComponent();
            Icon = SMSQLKeyStrings.AppIcon;
        }

        /// <summary>
        /// Called from the worker thread: shows the result and the Snapshot copies, and lets the
        /// window be closed.
        /// </summary>
        public void OnOperationEnd(bool bFailed, bool bPost)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new OperationEndDelegate(OnOperationEnd), new object[] { bFailed, bPost });
                return;
            }

            if (bFailed)
                labelStatus.Text = m_bPreview ? "Previewing the backup deletion failed." : "Deleting the backups failed.";
            else
                labelStatus.Text = m_bPreview ? "These Snapshot copies would be deleted:" : "Deleted Snapshot copies:";

            listSnapshots.Items.Clear();
            if (m_pDelPreviewSnapList != null && m_pDelPreviewSnapList.delSnapShotPreview != null)
            {
                for (uint i = 0; i < m_pDelPreviewSnapList.cwDelSnapShotPreviewCount && i < m_pDelPreviewSnapList.delSnapShotPreview.Length; i++)
                {
                    SmSqlSnapshotDeletePreview snap = m_pDelPreviewSnapList.delSnapShotPreview[i];
                    ListViewItem item = new ListViewItem(snap.wszSnapShotName);
                    item.SubItems.Add(snap.wszFilerName + ":" + snap.wszVolName);
                    listSnapshots.Items.Add(item);
                }
            }
            btnClose.Enabled = true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
