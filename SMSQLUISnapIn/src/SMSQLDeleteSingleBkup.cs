using System;
using System.ServiceModel;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Confirms the deletion of the backup selected in the Restore view and deletes it through the
    /// service. The caller fills the database and backup names, the backup description
    /// (m_pDataInfo, with the databases backed up together with it) and whether the backup is
    /// remote. OK is returned only when the backup was deleted.
    /// </summary>
    public partial class SMSQLDeleteSingleBkup : Form
    {
        public SMSQLAgent m_Agent;
        public SmSqlBackupDataInfo m_pDataInfo;
        public bool m_bRemoteBackup = false;

        public SMSQLDeleteSingleBkup(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();
            Icon = SMSQLKeyStrings.AppIcon;
        }

        private void SMSQLDeleteSingleBkup_Load(object sender, EventArgs e)
        {
            listCoBackups.Items.Clear();
            if (m_pDataInfo != null && m_pDataInfo.pCoBackInfo != null)
            {
                foreach (SmSqlCoBackupInfo coBackup in m_pDataInfo.pCoBackInfo)
                {
                    if (coBackup == null)
                        continue;
                    ListViewItem item = new ListViewItem(coBackup.wszDbName);
                    item.SubItems.Add(coBackup.wszInstance);
                    listCoBackups.Items.Add(item);
                }
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(string.Format("Delete backup {0} of database {1}?", txtSnapShotName.Text, txtDBName.Text),
                SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                m_Agent.ServiceProvider.delete.DeleteSingleBackup(m_pDataInfo, m_bRemoteBackup);
            }
            catch (FaultException<SmException> ex)
            {
                Cursor.Current = Cursors.Default;
                SMSQLHResult.ReportCode(ex.Detail.ErrorCode, "Failed to delete the backup.");
                return;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                SMSQLHResult.PromptException(ex, "Failed to delete the backup.");
                return;
            }
            Cursor.Current = Cursors.Default;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
