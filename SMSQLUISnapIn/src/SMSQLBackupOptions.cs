/*
 * Runs the backup options panel of the backup dialog and keeps its controls consistent with one
 * another. InitiatizeControl fills the management group and retention count lists, restores the
 * saved deletion choices from client registry values, and then calls InitializeArchiveControls,
 * which asks the owning dialog whether archiving is offered. The CheckedChanged and Click handlers
 * enforce the dependencies: the deletion controls follow the delete checkbox, SnapMirror
 * verification pulls in the SnapMirror update and database verification, and SnapMirror
 * verification and archive verification exclude each other. The owner reads the results through
 * GetDeleteOptions, ValidateInput, the public controls and the up-to-minute fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SMSQLUISnapIn
{
    public partial class SMSQLBackupOptions : UserControl
    {
        /// <summary>
        /// Owning dialog; supplies the agent, the pre and post run commands and the archival check,
        /// and must be set before Load fires because the Load handler dereferences it.
        /// </summary>
        public SMSQLBkupDlg dlgBackup = null;
        /// <summary>
        /// Filled by InitiatizeControl with the retention enum values as ints, in the same order as
        /// the cmbBkMgmtGrp items, so a selected index maps to its retention type.
        /// </summary>
        public int[] m_iRetentArray = null;
        /// <summary>
        /// Up-to-minute retention in days; -1 means unset. Normally at most one of this and
        /// m_nUtmBkups is not -1.
        /// </summary>
        public float m_fUtmDays = -1;
        /// <summary>
        /// Up-to-minute retention as a backup count; -1 means unset and FILER_MAX_SNAPSHOT means
        /// keep all.
        /// </summary>
        public int m_nUtmBkups = -1;
        public SMSQLAgent m_Agent = null;
        /// <summary>
        /// Read only by InitiatizeControl to enable the SnapMirror checkboxes, so it must be
        /// assigned before that call.
        /// </summary>
        public bool m_bUpdateMirror;
        public bool m_bVerifyMirror;

        public SMSQLBackupOptions()
        {
            // This constructor leaves dlgBackup and m_Agent null and does not wire the archive
            // Click handlers; ContainerControl must supply the dialog before the control loads.
            InitializeComponent();
        }


        public SMSQLBackupOptions(SMSQLBkupDlg dlg)
        {
            InitializeComponent();
            dlgBackup = dlg;
            // The agent is copied once here and later passed to the up-to-minute options dialog.
            m_Agent = dlgBackup.m_Agent;

            // Click rather than CheckedChanged is used, so these run only on user clicks and not
            // when code such as ClearArchivalOptions sets Checked.
            checkArchive.Click += new EventHandler(checkArchive_Click);
            checkArchiveVerify.Click += new EventHandler(checkArchiveVerify_Click);
        }

        private void checkArchive_Click(object sender, EventArgs e)
        {
            // By the time Click is raised the checkbox has already toggled, so Checked holds the
            // new state.
            if (checkArchive.Checked)
            {
                //
                // Let the operator turn ON/OFF the secondary ARchive verification
                //
                checkArchiveVerify.Enabled = chkVerifybk.Checked ? true : false;
                // Archive Backup Management Group option is made user selectable
                comboRemoteMgmtGroup.Enabled = true;
            }
            else
            {
                // Turning archiving off also clears archive verification so a disabled,
                // still-checked option is not left behind.
                checkArchiveVerify.Enabled = false;
                checkArchiveVerify.Checked = false;
                comboRemoteMgmtGroup.Enabled = false;
            }
        }


        private void checkArchiveVerify_Click(object sender, EventArgs e)
        {
            // Both the Click handler and checkArchiveVerify_CheckedChanged clear SnapMirror
            // verification; this one acts even when that checkbox is disabled.
            if (checkArchiveVerify.Checked)
            {
                //
                // The SnapMirror destination verification and the Archival verification
                // are mutually exclusive.
                //
                if (chkSnapMirrorVerify.Checked)
                {
                    this.chkSnapMirrorVerify.Checked = false;
                }
            }
        }
        public SMSQLBkupDlg ContainerControl
        {
            set
            {
                dlgBackup = value;
            }
            get
            {
                return dlgBackup;
            }
        }



        //
        // InitiatizeControl
        // Input: none
        // Output: none
        // Description: 
        // This function is called to initialize the control with specific data 
        // which pertains to backup operation initialization.
        //
        public void InitiatizeControl()
        {
            try
            {
                // The three local arrays below each hold MAX_RETENT entries, so the loop bound
                // TOT_RETENT must not be larger than 3.
                const int MAX_RETENT = 3;
                int    i = 0;
                uint   nFilerSnapshotKeepCount = 0;
                uint   uValue = 0;

                string[] pzManageGrpStr = { "Standard", "Daily", "Weekly" };
                GaldaLor.SnapManager.SMSQLServices.EnumRetentionType[] etRetentArray = {
                                                                                         GaldaLor.SnapManager.SMSQLServices.EnumRetentionType.STANDARD,
                                                                                         GaldaLor.SnapManager.SMSQLServices.EnumRetentionType.DAILY,
                                                                                         GaldaLor.SnapManager.SMSQLServices.EnumRetentionType.WEEKLY
                                                                                     };

                // A new array is created on every call, but the combo box items are appended, not
                // replaced, so calling this twice would list the groups twice.
                m_iRetentArray = new int[MAX_RETENT];

                //
                // Initialize the drop down menu with the backup management groups of 
                // standard,daily and weekly.
                //
                for(i = 0; i < SMSQLKeyStrings.TOT_RETENT ; i++)
                {
                    cmbBkMgmtGrp.Items.Add(pzManageGrpStr[i]);
                    m_iRetentArray[i] = (int)etRetentArray[i];
                }

                // Standard is the default group.
                cmbBkMgmtGrp.SelectedIndex = 0;

                //
                // Configure the snapshot counts
                //
                for (i = 1; i < SMSQLKeyStrings.FILER_MAX_SNAPSHOT; i++)
                {
                    cmdExcess.Items.Add(i);
                    cmdOlderThan.Items.Add(i);
                }

                // 
                // Get the LRU and MRU valuse to initialize the combo boxes.
                //
                
                uValue = SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY);
                // A registry value of 0 is treated as not set and falls back to 7.
                if (0 == uValue)
                {
                    uValue = 7; // A weak week
                }
                // Items start at 1, so index uValue - 1 selects the value uValue: 7 gives index 6,
                // which holds 7. A stored count with no matching item makes the setter throw,
                // which lands in the catch below.
                cmdExcess.SelectedIndex = (int)uValue - 1; //Use the LRU value for keeping backup count

                nFilerSnapshotKeepCount = SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPOLDER_KEY);
                if (0 == nFilerSnapshotKeepCount)
                {
                    nFilerSnapshotKeepCount = 7;
                }
                // cmdOlderThan is not a drop-down list, so its text is set directly and any typed
                // value is accepted here; ValidateInput checks it later.
                cmdOlderThan.Text = nFilerSnapshotKeepCount.ToString();

                // Excess-count mode is set as the default here and may be overridden by the saved
                // option read further down.
                cmdOlderThan.Enabled = false;
                cmdExcess.Enabled = true;
                radioInExcessOf.Checked = true;
                //
                // Enable the remaining options depending up on the context
                //
                chkUpdateSnapMirror.Enabled = m_bUpdateMirror;
                chkSnapMirrorVerify.Enabled = m_bVerifyMirror;

                List<string> remoteRetentionTypes = SMSQLClientCommon.SmRetentionTypeHelper.RemoteRetentionTypes();
                // The remote group list comes from the shared helper; selecting "Daily" has effect
                // only if that helper returns such an entry.
                comboRemoteMgmtGroup.Items.AddRange(remoteRetentionTypes.ToArray());
                //
                // Set the LRU for remote management group to Daily
                //
                comboRemoteMgmtGroup.SelectedItem = "Daily";
                //
                // Having created the entire UI, we can initialize the archive attributes
                // Here we can control the archival options being displayed
                //
                InitializeArchiveControls();

                // A nonzero value of this setting selects day-based deletion; 0 selects
                // count-based deletion.
                uValue = SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELETE_BACKUPS_OPTION);
                if (uValue == 0)
                {
                    cmdExcess.Enabled = true;
                    radioInExcessOf.Checked = true;
                    cmdOlderThan.Enabled = false;
                    // Setting both radios explicitly keeps them opposite even though they share
                    // groupBox1; each set also raises its CheckedChanged handler, which sets the
                    // combo enabling again.
                    radioOlderThan.Checked = !radioInExcessOf.Checked;
                }
                else
                {
                    cmdExcess.Enabled = false;
                    radioInExcessOf.Checked = false;
                    cmdOlderThan.Enabled = true;
                    radioOlderThan.Checked = !radioInExcessOf.Checked;
                }

            }
            catch (Exception ex)
            {
                // Any failure aborts the rest of initialization, so controls set after the failing
                // step keep their designer defaults.
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An error occured while initializing backup options.", ex, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An error occured while initializing backup options.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void chkDelOldBk_CheckedChanged(object sender, EventArgs e)
        {
            //
            // We may have both LRU and MRU there so why not use it ?
            // Implement the mutual exclusive selection
            //
            radioInExcessOf.Enabled = chkDelOldBk.Checked;
            // The radios follow the delete checkbox; when deletion is on, only the combo of the
            // checked radio is enabled, and when it is off both combos are disabled.
            radioOlderThan.Enabled = chkDelOldBk.Checked;
            if (!chkDelOldBk.Checked)
            {
                cmdExcess.Enabled = chkDelOldBk.Checked;
                cmdOlderThan.Enabled = chkDelOldBk.Checked;
            } 
            else 
            {
                cmdExcess.Enabled = radioInExcessOf.Checked ? true : false;
                cmdOlderThan.Enabled = radioOlderThan.Checked ? true : false;
            }
            // Up-to-minute retention options apply only when old backups are deleted.
            btnUtmRestore.Enabled = chkDelOldBk.Checked;
        }

        private void SMSQLBackupOptions_Load(object sender, EventArgs e)
        {
            // Shows a one-line summary of the owner's configured pre and post commands in place of
            // the designer's placeholder text.
            txtRunCmd.Text = SMSQLClientCommon.SMSQLRunCmd.GetSummary(dlgBackup.m_RunCmdPre, dlgBackup.m_RunCmdPost);
            
        }

        private void chkVerifybk_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps SnapMirror verification in step with database verification, but only when the
            // SnapMirror update is on: unchecking database verification therefore also unchecks
            // SnapMirror verification.
            if (this.chkSnapMirrorVerify.Enabled && chkUpdateSnapMirror.Checked)
            {
                this.chkSnapMirrorVerify.Checked = this.chkVerifybk.Checked;
            }

            if (this.checkArchive.Enabled)
            {
                // Archive verification is usable only when archiving and database verification are
                // both checked; for example, archiving checked and verification unchecked gives a
                // disabled, cleared archive verify box.
                this.checkArchiveVerify.Enabled = this.checkArchive.Checked ? chkVerifybk.Checked : false;
                if (!chkVerifybk.Checked)
                {
                    this.checkArchiveVerify.Checked = false;
                }
            }

        }

        private void chkUpdateSnapMirror_CheckedChanged(object sender, EventArgs e)
        {
            if (!chkUpdateSnapMirror.Checked)
            {
                // SnapMirror verification cannot remain on without the SnapMirror update.
                chkSnapMirrorVerify.Checked = false;
            }
        }

        private void chkSnapMirrorVerify_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chkSnapMirrorVerify.Checked)
                {
                    // The update box is checked before chkVerifybk so that, when
                    // chkVerifybk_CheckedChanged runs, its condition sees the update as on and
                    // sets this box to true again, which changes nothing and raises no further
                    // event.
                    chkUpdateSnapMirror.Checked = true;
                    chkVerifybk.Checked = true;
                    //
                    // Both the options, namely the snapmirror destination and archive verification are mutually exclusive
                    //
                    if (checkArchiveVerify.Enabled)
                    {
                        if (this.checkArchiveVerify.Checked)
                        {
                            // Clearing archive verification raises
                            // checkArchiveVerify_CheckedChanged, which does nothing when the box
                            // is unchecked, so the two handlers do not loop.
                            this.checkArchiveVerify.Checked = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An error occured while processing verification on SnapMirror destinataion volume options.", ex,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An error occured while processing verification on SnapMirror destinataion volume options.",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void groupSnapMirrorOptions_Enter(object sender, EventArgs e)
        {

        }

        private void checkArchiveVerify_CheckedChanged(object sender, EventArgs e)
        {
            try
            {

                // Mirror of the rule in chkSnapMirrorVerify_CheckedChanged, here acting only when
                // the SnapMirror box is enabled.
                if (checkArchiveVerify.Checked)
                {
                    //
                    // Only one of the two verification options can be enabled
                    //
                    if (chkSnapMirrorVerify.Enabled)
                    {
                        if (chkSnapMirrorVerify.Checked)
                        {
                            this.chkSnapMirrorVerify.Checked = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An error occured while processing archival options.", ex,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An error occured while processing archival options.",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

        }

        public void InitializeArchiveControls()
        {
            try
            {
                // The owning dialog decides whether the current selection qualifies for archiving.
                bool bShowArchive = dlgBackup.QualifyforArchivalOperations();

                if (!bShowArchive)
                {
                    // Disabling the group box disables all its children, so archive checkbox
                    // states are left as they are.
                    groupArchival.Enabled = false;
                }
                else
                {
                    groupArchival.Enabled = true;
                    checkArchive.Enabled = true;
                    // Archive verification and the remote group stay disabled until the archive
                    // checkbox is clicked on.
                    checkArchiveVerify.Enabled = false;
                    comboRemoteMgmtGroup.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An error occured while initializing archival options.", ex,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An error occured while initializing archival options.",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

        }



        public void ClearArchivalOptions()
        {
            // Setting Checked in code does not raise the Click handlers, so the enabling of the
            // verification box and remote group is not updated here.
            checkArchive.Checked = false;
            checkArchiveVerify.Checked = false;
        }

        private void radioInExcessOf_CheckedChanged(object sender, EventArgs e)
        {
            cmdExcess.Enabled = radioInExcessOf.Checked;
            // The radios' handlers make the two combos exclusive: exactly one is enabled after
            // either radio changes.
            cmdOlderThan.Enabled = !cmdExcess.Enabled;
        }

        private void radioOlderThan_CheckedChanged(object sender, EventArgs e)
        {
            cmdOlderThan.Enabled = radioOlderThan.Checked;
            cmdExcess.Enabled = !cmdOlderThan.Enabled;
        }
        public SMSQLClientCommon.SmSqlDelOptions GetDeleteOptions()
        {
            SMSQLClientCommon.SmSqlDelOptions options = new SMSQLClientCommon.SmSqlDelOptions();
            options.bDel = this.chkDelOldBk.Checked;
            // bDelInExcess true means fDeleteKeep is a backup count; false means it is a number of
            // days.
            options.bDelInExcess = radioInExcessOf.Checked;
            if (radioInExcessOf.Checked)
            {
                // The double cast unboxes the stored int and converts it to float; for example,
                // item 7 gives 7.0f.
                options.fDeleteKeep = (float)(int)cmdExcess.SelectedItem;
            }
            else
            {
                options.fDeleteKeep = (float) Convert.ToDouble(cmdOlderThan.Text);
            }
            return options;
        }

        public bool ValidateInput()
        {
            try
            {
                if (radioOlderThan.Checked)
                {
                    // Only the day-based entry is free text, so it is the only value validated;
                    // the count combo is a fixed list.
                    bool bValidResult = SMSQLClientCommon.SmSqlDelOptions.ValidateDayBasedRetention(cmdOlderThan.Text);
                    if (!bValidResult)
                    {
                        SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("Error: Invalid input specified for the \"Delete backups older than\" option", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        // Returns focus to the rejected field so the user can correct it.
                        cmdOlderThan.Focus();
                    }
                    return bValidResult;
                }
                return true;
            }
            catch (Exception ex)
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An error occured while validating the \"Delete backup\" input options.", ex,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            catch
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An error occured while validating the \"Delete backup\" input options.",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        private void btnRunCmdCfg_Click(object sender, EventArgs e)
        {
            // The run-command editor is shared with the owner dialog and opened here for the
            // backup operation.
            dlgBackup.btnRunCmdCfg_ClickCommon(sender, e, GaldaLor.SnapManager.SMSQLServices.EnumOp.BACKUP);
        }

        private void btnUtmRestore_Click(object sender, EventArgs e)
        {
            try
            {
                SMSQLBkUtmOptions utmOptionsDlg = new SMSQLBkUtmOptions(m_Agent);

                // -1 in both fields means nothing has been chosen yet, so the dialog opens with
                // its own defaults.
                if(m_fUtmDays != -1 && m_nUtmBkups != -1)
                {
                    string errMsg = String.Format("Error : Please choose either Day based or No of Backups based UTM retention. ");
                    // Both values set is reported, yet the dialog still opens and its result
                    // replaces both fields.
                    MessageBox.Show(errMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else if(m_fUtmDays != -1 || m_nUtmBkups != -1)
                {
                    // A prior day-based choice preloads the day combo; otherwise a count equal to
                    // FILER_MAX_SNAPSHOT is shown as keep all, and any other count is preloaded
                    // into the backups combo.
                    if(m_fUtmDays != -1)
                    {
                        utmOptionsDlg.radioUtmDays.Enabled = true;
                        utmOptionsDlg.comboUtmDays.Text = m_fUtmDays.ToString();
                    }
                    else
                    {
                        if(m_nUtmBkups == SMSQLKeyStrings.FILER_MAX_SNAPSHOT)
                        {
                            utmOptionsDlg.radioUtmAll.Enabled = true;
                        }
                        else
                        {
                            utmOptionsDlg.radioUtmBkups.Enabled = true;
                            utmOptionsDlg.comboUtmBkups.Text = m_nUtmBkups.ToString();   
                        }
                    }
                }

                // On OK the checked radio decides which field is stored, and the other is reset to
                // -1; if no radio is checked, both fields keep their previous values.
                if(utmOptionsDlg.ShowDialog() == DialogResult.OK)
                {
                    if(utmOptionsDlg.radioUtmDays.Checked)
                    {
                        m_nUtmBkups = -1;
                        m_fUtmDays = (float)Convert.ToDouble(utmOptionsDlg.comboUtmDays.Text);
                    }
                    else if(utmOptionsDlg.radioUtmBkups.Checked)
                    {
                        m_fUtmDays = -1;
                        m_nUtmBkups = Convert.ToInt32(utmOptionsDlg.comboUtmBkups.Text);
                    }
                    else if(utmOptionsDlg.radioUtmAll.Checked)
                    {
                        m_fUtmDays = -1;
                        // Keep all is stored as FILER_MAX_SNAPSHOT, the same value the preload
                        // step above recognizes.
                        m_nUtmBkups = SMSQLKeyStrings.FILER_MAX_SNAPSHOT;
                    }
                }
            }
            catch(Exception ex)
            {
                // Conversion or dialog failures are reported with the exception message, and the
                // fields keep whatever values were assigned before the failure.
                string errMsg = String.Format("Failed to initialize/set the Retain UTM Restore Ability options data.\nDetails : {0}", ex.Message);
                MessageBox.Show(errMsg,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void chkTLbkAfterBk_CheckedChanged(object sender, EventArgs e)
        {
        }


    }
}
