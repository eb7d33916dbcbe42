/*
 * Shows the stored restore options as check boxes when the form loads and writes them back when OK
 * is clicked. Two mappings are not one to one. The log backup box is the inverse of the stored
 * no-log-backup flag. The single fetch mode read on load drives two separate ignore boxes, and on
 * save these go back as two flags. A failed save leaves the dialog open.
 */
using System;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Restore settings of this console, kept in the client settings and read by every restore:
    /// the log backup taken before restore, overwriting, replication and which log backups are
    /// restored.
    /// </summary>
    public partial class SMSQLRstrOptDlg : Form
    {
        public SMSQLRstrOptDlg()
        {
            InitializeComponent();
            Icon = SMSQLKeyStrings.AppIcon;
        }

        private void SMSQLRstrOptDlg_Load(object sender, EventArgs e)
        {
            bool bRecoverNoRestore, bKeepReplication, bForceRestore, bNoLogBackup, bLogFailAbort;
            EnumFetchLogbackups eFetchLogBackups;
            EnumBackupToShareType eBackupToShare;
            SMConfigBase.GetRestoreOptions(out bRecoverNoRestore, out bKeepReplication, out bForceRestore,
                out bNoLogBackup, out bLogFailAbort, out eFetchLogBackups, out eBackupToShare);

            // Stored as "no log backup", so it is negated for display.
            chkLogBackup.Checked = !bNoLogBackup;
            chkLogFailAbort.Checked = bLogFailAbort;
            chkForceRestore.Checked = bForceRestore;
            chkKeepReplication.Checked = bKeepReplication;
            chkRecoverNoRestore.Checked = bRecoverNoRestore;
            // Only one fetch mode is read, so at most one of the two ignore boxes is checked on
            // load; any other mode leaves both clear.
            chkIgnoreAllLogs.Checked = eFetchLogBackups == EnumFetchLogbackups.NOLOGS;
            chkIgnoreRepLogs.Checked = eFetchLogBackups == EnumFetchLogbackups.NOREPLICATION;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            bool bRecoverNoRestore = chkRecoverNoRestore.Checked;
            bool bKeepReplication = chkKeepReplication.Checked;
            bool bForceRestore = chkForceRestore.Checked;
            // Negated back to the stored "no log backup" form.
            bool bNoLogBackup = !chkLogBackup.Checked;
            bool bLogFailAbort = chkLogFailAbort.Checked;
            // The two ignore boxes are saved as separate flags, not as the fetch mode read on
            // load.
            bool bIgnoreRepLogs = chkIgnoreRepLogs.Checked;
            bool bIgnoreAllLogs = chkIgnoreAllLogs.Checked;
            try
            {
                SMConfigBase.SetRestoreOptions(ref bRecoverNoRestore, ref bKeepReplication, ref bForceRestore,
                    ref bNoLogBackup, ref bLogFailAbort, ref bIgnoreRepLogs, ref bIgnoreAllLogs);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to save the restore settings. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // DialogResult stays unset, so the dialog remains open for another try or Cancel.
                return;
            }
            // OK is reported only after the settings were saved.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
