/*
 * Verification-options panel of the backup dialog: it fills the verify-count and management-group
 * lists and applies the saved count. It keeps the SnapMirror-verify and archive-verify choices
 * mutually exclusive and enables archive controls only when the owning dialog qualifies. The owner
 * should set dlgBackup (through the dlg constructor or ContainerControl) and the two mirror flags,
 * then call InitiatizeControl. The Load handler and the archive setup both dereference dlgBackup.
 * Checkbox handlers trigger one another, because setting Checked in code raises CheckedChanged
 * again.
 */
using System;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    public partial class SMSQLBackupVerifyOptions : UserControl
    {
        public SMSQLBkupDlg dlgBackup;
        /// <summary>
        /// Read only when InitiatizeControl runs, so it must be set before that call to enable
        /// chkUpdateSnapMirror.
        /// </summary>
        public bool m_bMirrored;
        /// <summary>
        /// Likewise decides whether chkSnapMirrorVerify is enabled, read once in InitiatizeControl.
        /// </summary>
        public bool m_bVerifyMirror;
        /// <summary>
        /// Filled by LoadRetentionTypes in step with cmdBkMgmtGrp, so
        /// m_iRetentArray[cmdBkMgmtGrp.SelectedIndex] gives the retention enum value as an int for
        /// the chosen entry.
        /// </summary>
        public int[] m_iRetentArray;
        /// <summary>
        /// Leaves dlgBackup null, so Load and InitializeArchiveControls will fail unless
        /// ContainerControl is assigned first.
        /// </summary>
        public SMSQLBackupVerifyOptions()
        {
            InitializeComponent();
        }
        public SMSQLBackupVerifyOptions(SMSQLBkupDlg dlg)
        {
            InitializeComponent();

            dlgBackup = dlg;

            checkArchive.Click += new System.EventHandler(checkArchive_Click);
            checkArchiveVerify.Click += new System.EventHandler(checkArchiveVerify_Click);
        }
        private void checkArchive_Click(object sender, EventArgs e)
        { 
        }

        private void checkArchiveVerify_Click(object sender, EventArgs e)
        {
        }

        public SMSQLBkupDlg ContainerControl
        {
            get
            {
                return dlgBackup;
            }
            set
            {
                dlgBackup = value;
            }
        }
        /// <summary>
        /// Items start at 1, so an item's index is its value minus one: a saved count of 0 becomes
        /// 7 and selects index 6, the item 7. A saved value beyond the list makes SelectedIndex
        /// throw. The catch then shows a warning, and the mirror enabling and archive setup below
        /// are skipped.
        /// </summary>
        public void InitiatizeControl()
        {
            try
            {
                LoadRetentionTypes();
                for (int i = 1; i < SMSQLKeyStrings.FILER_MAX_SNAPSHOT; i++)
                    cmbVerify.Items.Add(i);
                UInt32 temp = SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DBCCONLY_NUM_KEY);
                if (temp == 0)
                    temp = 7;
                cmbVerify.SelectedIndex = (int)(temp - 1);
                chkUpdateSnapMirror.Enabled = m_bMirrored;
                chkSnapMirrorVerify.Enabled = m_bVerifyMirror;
                InitializeArchiveControls();
            }
            catch (Exception eSource)
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An Error occured while initializing the verification options", eSource, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An Error occured while initializing the verification options", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Shows a summary of the pre- and post-verify commands held by the owning dialog,
        /// replacing the designer placeholder text.
        /// </summary>
        private void SMSQLBackupVerifyOptions_Load(object sender, EventArgs e)
        {
            txtRunCmd.Text = SMSQLClientCommon.SMSQLRunCmd.GetSummary(dlgBackup.m_RunCmdPre_Verify, dlgBackup.m_RunCmdPost_Verify);
        }

        private void chkUpdateSnapMirror_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Turning on mirror verification clears archive verification. That raises
        /// checkArchiveVerify_CheckedChanged, which re-enables cmdBkMgmtGrp and disables and clears
        /// the archive controls.
        /// </summary>
        private void chkSnapMirrorVerify_CheckedChanged(object sender, EventArgs e)
        {

            try
            {
                if ((chkSnapMirrorVerify.Checked) && (checkArchiveVerify.Enabled) && (checkArchiveVerify.Checked))
                {
                    checkArchiveVerify.Checked = false;
                }
            }
            catch (Exception eSource)
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An Error occured while processing verification on Snapmirror destinataion volume options", eSource, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An Error occured while processing verification on Snapmirror destinataion volume options", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void groupArchival_Enter(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// When checked, the local group stays usable only while checkArchive is checked. When
        /// unchecked, clearing checkArchive raises checkArchive_CheckedChanged, which returns at
        /// once because archive verify is already off.
        /// </summary>
        private void checkArchiveVerify_CheckedChanged(object sender, EventArgs e)
        {
            try
            {

                if (checkArchiveVerify.Checked == true)
                {

                    // Clearing the mirror option here raises its handler, which does nothing
                    // further because checkArchiveVerify is then checked but the mirror box is
                    // not.
                    if ((chkSnapMirrorVerify.Enabled == true) && (chkSnapMirrorVerify.Checked == true))
                    {
                        chkSnapMirrorVerify.Checked = false;
                    }
                    comboRemoteMgmtGroup.Enabled = true;
                    checkArchive.Enabled = true;
                    cmdBkMgmtGrp.Enabled = checkArchive.Checked;
                }
                else
                {
                    cmdBkMgmtGrp.Enabled = true;
                    comboRemoteMgmtGroup.Enabled = false;
                    checkArchive.Enabled = false;
                    checkArchive.Checked = false;
                }
            }
            catch (Exception eSource)
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An Error occured while processing options for verification of archived backups", eSource, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An Error occured while processing options for verification of archived backups", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }
        /// <summary>
        /// The remote list is loaded before the qualification check, so it is filled even when the
        /// whole archive group ends up disabled.
        /// </summary>
        public void InitializeArchiveControls()
        {
            try
            {
                SmSqlBkUiHelper.LoadRemoteRetentionTypesForDeferredVerification(comboRemoteMgmtGroup);

                bool qualifyStatus = dlgBackup.QualifyforArchivalOperations();
                if (qualifyStatus == false)
                {
                    groupArchival.Enabled = false;
                    return;
                }

                // Starting state: only the archive-verify box is usable, and
                // checkArchiveVerify_CheckedChanged unlocks the rest.
                groupArchival.Enabled = true;
                checkArchiveVerify.Enabled = true;
                checkArchive.Enabled = false;
                comboRemoteMgmtGroup.Enabled = false;
            }
            catch (Exception eSource)
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An Error occured while initializing Archival options", eSource, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An Error occured while initializing Archival options", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Labels and enum values are parallel seven-entry arrays, so adding an entry needs both
        /// arrays and the loop bound changed together. For example, selecting "Weekly" at index 3
        /// maps to (int)EnumRetentionType.enumRetentionTypeWeekly.
        /// </summary>
        public void LoadRetentionTypes()
        {

            try
            {
                if (cmdBkMgmtGrp == null) return;
                cmdBkMgmtGrp.Items.Clear();
                string[] textarray = { "Standard", "Recent", "Daily", "Weekly", "__Daily", "__Weekly", "All" };
                EnumRetentionType[] typearray = { EnumRetentionType.enumRetentionTypeStandard, EnumRetentionType.enumRetentionTypeRecent,
				    EnumRetentionType.enumRetentionTypeDaily, EnumRetentionType.enumRetentionTypeWeekly,
				    EnumRetentionType.enumRetentionTypeHourly, EnumRetentionType.enumRetentionTypeHalfhourly, 
				    EnumRetentionType.enumRetentionTypeOther };
                m_iRetentArray = new int[7];
                for (int index = 0; index < 7; index++)
                {
                    cmdBkMgmtGrp.Items.Add(textarray[index]);
                    m_iRetentArray[index] = (int)(typearray[index]);
                }
                // Selects the first entry so the list is never left with no choice.
                cmdBkMgmtGrp.SelectedIndex = 0;
            }
            catch (Exception eSource)
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An Error occured while loading retention types", eSource, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An Error occured while loading retention types", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Acts only while archive verify is checked. Archiving then disables the local management
        /// group, and clearing it re-enables the group.
        /// </summary>
        private void checkArchive_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (checkArchiveVerify.Checked == false)
                    return;
                cmdBkMgmtGrp.Enabled = checkArchive.Checked;
            }
            catch (Exception eSource)
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An Error occured while processing options for backup archival", eSource, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An Error occured while processing options for backup archival", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// The owning dialog runs the shared command setup, with the operation marked as verify.
        /// </summary>
        private void btnRunCmdCfg_Click(object sender, EventArgs e)
        {
            dlgBackup.btnRunCmdCfg_ClickCommon(sender, e, EnumOp.enumOpOnVerify);
        }

        private void label4_Click(object sender, EventArgs e)
        {

        }
    }
}
