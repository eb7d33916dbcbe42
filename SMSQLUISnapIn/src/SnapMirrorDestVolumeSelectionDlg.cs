/*
 * Lets the user pick, for each SnapMirror source volume, one of its destination volumes to use for
 * verification. Load fetches the volumes through the agent's verify service and adds one row per
 * volume, with the volume object kept in the row's Tag. Selecting a row refills the combo box with
 * that volume's DestVolumeList. Picking an entry writes the index and name back to the same object
 * and updates the row's text. OK turns each source/destination pair into an SmwSrcDestVolume and
 * sends the list for m_Agent.m_strServer, closing with OK only if that call succeeds.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Lists the SnapMirror source volumes of the server with the destination volumes that can
    /// be used for verification, and stores the chosen destination of each through the service.
    /// </summary>
    public partial class SnapMirrorDestVolumeSelectionDlg : Form
    {
        /// <summary>
        /// Must be supplied through the constructor; Load and OK both call the service through it.
        /// </summary>
        public SMSQLAgent m_Agent;
        /// <summary>
        /// Null until Load succeeds. The rows' Tags refer to these same objects, so combo choices
        /// change what btnOK_Click later reads.
        /// </summary>
        private SmSqlSnapMirrorVolume[] m_snapMirrorVolumes;
        /// <summary>
        /// True while the combo box is being refilled, so the SelectedIndexChanged events raised by
        /// Clear and by setting the index are not taken as user choices.
        /// </summary>
        private bool m_bFilling = false;

        public SnapMirrorDestVolumeSelectionDlg(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();
            Icon = SMSQLKeyStrings.AppIcon;
        }

        /// <summary>
        /// Gives "filer:volume", or an empty string for null so that a volume with no chosen
        /// destination shows a blank column.
        /// </summary>
        private static string VolumeText(SMFW.SmwFilerVolumeName vol)
        {
            if (vol == null)
                return string.Empty;
            return vol.strFilerName + ":" + vol.strVolName;
        }

        private void SnapMirrorDestVolumeSelectionDlg_Load(object sender, EventArgs e)
        {
            try
            {
                // If the service faults, the error is reported and the list is left empty.
                m_Agent.ServiceProvider.verify.GetFlexCloneDestVolumes(out m_snapMirrorVolumes, null, true, true);
            }
            catch (FaultException<SmException> ex)
            {
                SMSQLHResult.ReportCode(ex.Detail.ErrorCode, "Failed to get the SnapMirror destination volumes.");
                return;
            }

            listVolumes.Items.Clear();
            if (m_snapMirrorVolumes == null)
                return;
            foreach (SmSqlSnapMirrorVolume vol in m_snapMirrorVolumes)
            {
                ListViewItem item = new ListViewItem(VolumeText(vol.SourceFilerVolName));
                item.SubItems.Add(VolumeText(vol.SelectedDestVolName));
                item.Tag = vol;
                listVolumes.Items.Add(item);
            }
            // Selecting the first row raises listVolumes_SelectedIndexChanged, which fills the
            // combo box for that row.
            if (listVolumes.Items.Count > 0)
                listVolumes.Items[0].Selected = true;
        }

        private void listVolumes_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_bFilling = true;
            cbDestVolume.Items.Clear();
            // MultiSelect is off, so the count is 0 or 1. When it is 0, for example while the
            // selection moves between rows, the combo box is left empty.
            if (listVolumes.SelectedItems.Count == 1)
            {
                SmSqlSnapMirrorVolume vol = listVolumes.SelectedItems[0].Tag as SmSqlSnapMirrorVolume;
                foreach (SMFW.SmwFilerVolumeName dest in vol.DestVolumeList)
                {
                    cbDestVolume.Items.Add(VolumeText(dest));
                }
                // A stored index outside the candidate list is ignored, and the combo box then
                // shows no choice.
                if (vol.SelectedDestVolNameIndex >= 0 && vol.SelectedDestVolNameIndex < cbDestVolume.Items.Count)
                    cbDestVolume.SelectedIndex = vol.SelectedDestVolNameIndex;
            }
            m_bFilling = false;
        }

        private void cbDestVolume_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped during a refill, with no selected row, or with no combo entry chosen.
            if (m_bFilling || listVolumes.SelectedItems.Count != 1 || cbDestVolume.SelectedIndex < 0)
                return;
            ListViewItem item = listVolumes.SelectedItems[0];
            SmSqlSnapMirrorVolume vol = item.Tag as SmSqlSnapMirrorVolume;
            vol.SelectedDestVolNameIndex = cbDestVolume.SelectedIndex;
            // The combo index maps directly into DestVolumeList because the combo box was filled
            // from that list in the same order.
            vol.SelectedDestVolName = vol.DestVolumeList[cbDestVolume.SelectedIndex];
            item.SubItems[1].Text = VolumeText(vol.SelectedDestVolName);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            List<SMFW.SmwSrcDestVolume> lstSrcDest = new List<SMFW.SmwSrcDestVolume>();
            if (m_snapMirrorVolumes != null)
            {
                foreach (SmSqlSnapMirrorVolume vol in m_snapMirrorVolumes)
                {
                    // Volumes with no source or no chosen destination are not sent.
                    if (vol.SourceFilerVolName == null || vol.SelectedDestVolName == null)
                        continue;
                    SMFW.SmwSrcDestVolume srcDest = new SMFW.SmwSrcDestVolume();
                    srcDest.strSrcFiler = vol.SourceFilerVolName.strFilerName;
                    srcDest.strSrcVolume = vol.SourceFilerVolName.strVolName;
                    srcDest.strDestFiler = vol.SelectedDestVolName.strFilerName;
                    srcDest.strDestVolume = vol.SelectedDestVolName.strVolName;
                    srcDest.eSnapMirrorState = vol.SelectedDestVolName.eSnapMirrorState;
                    srcDest.eFlexCloneState = vol.SelectedDestVolName.eFlexCloneState;
                    // The number of candidate destinations for this source, as loaded.
                    srcDest.cFlexCloneDestVolumeCount = vol.DestVolumeList.Count;
                    lstSrcDest.Add(srcDest);
                }
            }

            try
            {
                m_Agent.ServiceProvider.verify.SetNewSelectedDestVolumes(lstSrcDest.ToArray(), m_Agent.m_strServer);
            }
            catch (FaultException<SmException> ex)
            {
                SMSQLHResult.ReportCode(ex.Detail.ErrorCode, "Failed to set the SnapMirror destination volumes.");
                return;
            }
            // Reached only on success; after a fault the dialog stays open with the choices
            // intact.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
