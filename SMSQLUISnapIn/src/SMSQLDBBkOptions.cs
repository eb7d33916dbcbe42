/*
 * Shows and edits the DBCC verification choices and the naming convention for full database
 * backups, as a control embedded in a tab. InitControl reads the stored values through
 * SMConfigBase, user changes raise eventModified to the host, and SaveSettings writes all four
 * values back in one call. The advanced naming flag has no control of its own. It lives in
 * bUseRecentAdvanced and changes only through the dialog opened by the Advanced button, which is
 * enabled only while generic naming is chosen.
 */
using System;
using System.Windows.Forms;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    public partial class SMSQLDBBkOptions : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Filled by InitControl and written back unchanged by SaveSettings unless the Advanced
        /// dialog was confirmed with Ok.
        /// </summary>
        public bool bUseRecentAdvanced;
        public SMSQLAgent m_Agent = null;

        public SMSQLDBBkOptions()
        {
            InitializeComponent();
        }

        public delegate void SetModified();
        public event SetModified eventModified;

        public void InitControl()
        {
            bool bVrfAftrBk;
            bool bVrfBfrBk;
            bool bNamGnrc;
            // Must run before SaveSettings; otherwise bUseRecentAdvanced keeps its default of
            // false and is saved as false.
            SMConfigBase.GetDBCCSettings(out bVrfAftrBk, out bVrfBfrBk, out bNamGnrc, out bUseRecentAdvanced);
            chkAfterBk.Checked = bVrfAftrBk;
            chkBeforeBk.Checked = bVrfBfrBk;
            rdGeneric.Checked = bNamGnrc;
            // Exactly one radio button ends up checked, so its CheckedChanged handler sets
            // btnAdvanced to match the loaded convention.
            rdTimeStamp.Checked = !bNamGnrc;
        }

        private void SMSQLDBBkOptions_Load(object sender, EventArgs e)
        {
        }

        public bool SaveSettings()
        {
            try
            {
                SMConfigBase.SetDBCCSettings(chkAfterBk.Checked, chkBeforeBk.Checked, rdGeneric.Checked, bUseRecentAdvanced);
            }
            catch (System.ServiceModel.FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> ex)
            {
                // A fault sent by the service is reported as a server failure, and any other
                // exception gets the generic message. Both return false so the host dialog stays
                // open.
                MessageBox.Show(
                    "Failed to save DBCC settings to the server. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand
                    );
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "Failed to save DBCC settings. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand
                    );
                return false;
            }
            return true;
        }

        private void rdTimeStamp_CheckedChanged(object sender, EventArgs e)
        {
            if (eventModified != null)
            {
                eventModified();
            }
            // Selecting timestamp naming disables Advanced; the handler on rdGeneric turns it back
            // on.
            if (rdTimeStamp.Checked == true)
            {
                btnAdvanced.Enabled = false;
            }
        }

        private void rdGeneric_CheckedChanged(object sender, EventArgs e)
        {
            if (eventModified != null)
            {
                eventModified();
            }
            if (rdGeneric.Checked == true)
            {
                btnAdvanced.Enabled = true;
            }
        }

        private void chkBeforeBk_CheckedChanged(object sender, EventArgs e)
        {
            if (eventModified != null)
            {
                eventModified();
            }
        }

        private void chkAfterBk_CheckedChanged(object sender, EventArgs e)
        {
            if (eventModified != null)
            {
                eventModified();
            }
        }

        private void txtNoOfDBs_TextChanged(object sender, EventArgs e)
        {
            if (eventModified != null)
            {
                eventModified();
            }
        }

        private void btnAdvanced_Click(object sender, EventArgs e)
        {
            SMSQLAdvSnapshotNamingDlg dlg = new SMSQLAdvSnapshotNamingDlg();
            dlg.chkEnhNaming.Checked = bUseRecentAdvanced;
            dlg.m_bUseRecentAdvanced = bUseRecentAdvanced;
            // Only Ok copies the checkbox back and reports a change; cancelling leaves
            // bUseRecentAdvanced as it was.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                bUseRecentAdvanced = dlg.chkEnhNaming.Checked;
                if (eventModified != null)
                {
                    eventModified();
                }
            }
        }
    }
}
