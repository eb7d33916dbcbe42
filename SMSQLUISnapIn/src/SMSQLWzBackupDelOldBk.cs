/*
 * Provides the wizard page where the user decides whether older backups get deleted, and by which
 * rule: keep a fixed number of backups, or remove backups older than a number of days. The same
 * control serves the backup, clone and replica wizards. The m_bClone and m_bReplica flags, with
 * clone taking precedence, pick which wizard object Initialize stores and which one BackupData
 * reads from. On load the page fills both combo boxes and applies registry defaults. ActionNext
 * then validates the choice, copies it into the shared backup data and adds the next page, which
 * depends on the wizard kind and on the checkbox.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    public partial class SMSQLWzBackupDelOldBk : UserControl, ISMWizardPage
    {

        // **********************************************************
        //
        // Class Data
        //
        // **********************************************************
        #region ClassData
        public SMSQLAgent        m_Agent;
        /// <summary>
        /// Only the wizard field matching the flags is assigned by Initialize; the other wizard
        /// fields are not touched here.
        /// </summary>
        public SMSQLBackupWiz    m_Wizard;

        /// <summary>
        /// Must be set before Initialize and before the control loads, since both read it to choose
        /// between the clone, replica and backup paths.
        /// </summary>
        public bool              m_bClone;
        public SMSQLCloneWiz     m_CWizard;
        /// <summary>
        /// Checked only when m_bClone is false, so clone wins if both flags are set.
        /// </summary>
        public bool m_bReplica;
        public SMSQLAGReplicaWiz m_RWizard;
        protected SMWizBase m_smWz;
        #endregion ClassData


        // **********************************************************
        //
        // Public Methods
        //
        // **********************************************************
        #region PublicMethods
        public SMSQLWzBackupDelOldBk(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();

            // Create and wire in our Meta Data
            SMWzPageMetadata wzPage = new SMWzPageMetadata( this );
            // Tag carries the page metadata; ActionNext, ActionBack and IsNextSet cast it back to
            // reach this page's panel and its neighbouring pages.
            this.Tag = wzPage;
        }

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        // HELP: The Navigation ID for each page must li[e up to the actual wizard HTML page for Backup/Clone
        public String NavigationID
        {
            // Replica pages get the backup help ID, because only m_bClone is tested here.
            get
            {
                //?? This navigation help page can end up getting re-used for the cloning wizard
                //   when the user with a complete a backup but then go onto a clone operation.
                if (m_bClone)
                    return SMSQLResource.W_CLONE_BACKUP_SETTINGS;
                else
                    return SMSQLResource.W_BACKUP_DEL_OLD;
            }
        }

        public string PageTitle
        {
            get
            {
                return "Delete the oldest full backup";
            }
        }

        public void OnActivatePage()
        {
        }

        public bool ShowHelp
        {
            get
            {
                return true;
            }
        }

        public bool ShowBack
        {
            get
            {
                return true;
            }
        }

        public bool ShowNext
        {
            get
            {
                return true;
            }
        }

        public bool ShowFinish
        {
            get
            {
                return false;
            }
        }
        public bool ShowCancel
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Stores the wizard and casts it to the type the flags call for; an as-cast yields null
        /// for a wizard of another type, and BackupData and ActionNext dereference the chosen
        /// field.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;

            if (m_bClone)
                m_CWizard = m_smWz as SMSQLCloneWiz;
            else if (m_bReplica)
                m_RWizard = m_smWz as SMSQLAGReplicaWiz;
            else
                m_Wizard = m_smWz as SMSQLBackupWiz;
        }
        public void ActionNext()
        {
            try
            {
                bool isValid = true;

                // The day box is free-typed (it is not a drop-down list), so it is checked only
                // when deletion is on and the older-than rule is chosen; on failure the user is
                // warned, focus returns to the box and the page stays.
                if (chkDelOldBk.Checked && radioOlderThan.Checked)
                {
                    isValid = SmSqlDelOptions.ValidateDayBasedRetention(cmdOlderThan.Text);
                    if (!isValid)
                    {
                        SMSQLErrorHandler.ProcessSmSqlException("Error: Invalid input specified for 'delete backups older than' option", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        cmdOlderThan.Focus();
                        return;
                    }
                }
                SmSqlDelOptions delOption = this.GetDeleteOptions();
                // On a false result the page stays open; no message is shown by this method.
                isValid = SmSqlDelOptions.ValidateDeletionOptions(delOption);
                if(!isValid)
                {
                    return;
                }
                // Copies the choice into the backup data shared with the rest of the wizard;
                // fDeleteKeep is a backup count or a day count depending on bDelInExcess.
                BackupData.m_bDelCmd = delOption.bDel;
                BackupData.m_bDelInExcess = delOption.bDelInExcess;
                BackupData.m_SnapKeep = delOption.fDeleteKeep;

                // STEP 1) Hide this page
                SMWzPageMetadata curPage = (SMWzPageMetadata)this.Tag;
                curPage.m_panelCurrent.Visible = false;

                // With deletion on, every wizard kind goes to its ctrlBackupUptoMin page; with it
                // off, clone and replica go to advanced backup settings and the plain backup
                // wizard goes to verification.
                if (m_bClone)
                {
                    // Show either a uptodate page or VerifyWhenDB type page
                    if (chkDelOldBk.Checked)
                        m_smWz.AddtoWizard( this, m_CWizard.ctrlBackupUptoMin );
                    else
                        m_smWz.AddtoWizard( this, m_CWizard.ctrlAdvBackupSettings );
                }
                else if (m_bReplica)
                {
                    if (chkDelOldBk.Checked)
                        m_smWz.AddtoWizard(this, m_RWizard.ctrlBackupUptoMin);
                    else
                        m_smWz.AddtoWizard(this, m_RWizard.ctrlAdvBackupSettings);
                }
                else
                {
                    if (chkDelOldBk.Checked)
                        m_smWz.AddtoWizard( this, m_Wizard.ctrlBackupUptoMin );
                    else
                        m_smWz.AddtoWizard( this, m_Wizard.ctrlBackupVerification );
                }
            }
            catch (Exception ex)
            {
				// Any exception thrown above, including a failed number conversion, is reported in
				// a message box instead of propagating to the wizard.
				MessageBox.Show("An error occurred loading configuration data. Restart the Configuration Wizard." +
					"\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Hides this page and shows the one recorded as previous in the page metadata; the options
        /// are not saved on the way back.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata curPage = (SMWzPageMetadata)this.Tag;
            curPage.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(curPage.m_wzPrev);
        }

        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }

        /// <summary>
        /// True only when Tag holds page metadata whose next page is set; a null Tag casts to null
        /// and gives false.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMWzPageMetadata curPage = (SMWzPageMetadata)this.Tag;
                if (curPage == null)
                    return false;
                else if(curPage.m_wzNext == null)
                    return false;
                else
                    return true;
            }
        }

        public void ActionHelp()
        {
            // Opens a fixed topic of the compiled help file, the same topic for every wizard kind.
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-73D69CE7-B955-466E-81F5-87CE92EC290D.html");
        }

        /// <summary>
        /// Runs when the control is first loaded, so the flags and Initialize must already be in
        /// place, since LoadDeletionOptions reads BackupData through the chosen wizard.
        /// </summary>
        private void SMSQLWzBackupDelOldBk_Load(object sender, EventArgs e)
        {
            try
            {

                // Clone and replica get their own heading and description; the plain backup wizard
                // keeps the resource texts applied in the designer.
                if (m_bClone)
                {
                    label1.Text = "Automatically delete older backups after the clone operation completes";
                    label2.Text = "Select whether to delete the oldest backups in the specified backup" +
                                   " management group" + "after this clone operation is completed successfully.";
                }
                else if (m_bReplica)
                {
                    label1.Text = "Automatically delete older backups after the replica operation completes";
                    label2.Text = "Select whether to delete the oldest backups in the specified backup" +
                                   " management group" + "after this Replica operation is completed successfully.";
                }
                LoadDeletionOptions();
            }
            catch(Exception exp)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while initializing the backup deletion options.", exp, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while initializing the backup deletion options.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        /// <summary>
        /// Sets the controls to their starting state and defaults, reporting any failure in a
        /// message box rather than throwing.
        /// </summary>
        public void LoadDeletionOptions()
        {
            try
            {
                chkDelOldBk.Checked = true;

                // Checking radioOlderThan raises its handler, which enables cmdOlderThan, so the
                // next line disables it again.
                radioOlderThan.Checked = true;
                cmdOlderThan.Enabled = false;
                // m_bDelCmd is set to match the checkbox that was just checked.
                if (null != BackupData)
                    BackupData.m_bDelCmd = true;

                int num;
                // Both lists hold the values 1 up to FILER_MAX_SNAPSHOT - 1 as boxed ints, so the
                // item at index i is i + 1; GetDeleteOptions relies on this by casting
                // SelectedItem to int.
                for (num = 1; num < SMSQLKeyStrings.FILER_MAX_SNAPSHOT; num++)
                {
                    cmdExcess.Items.Add(num);
                    cmdOlderThan.Items.Add(num);
                }

                // A stored value of 0 falls back to 7, and the count becomes an index by
                // subtracting one; for example 0 gives 7, then SelectedIndex 6, which is item 7.
                // Stored counts from 1 to FILER_MAX_SNAPSHOT - 1 match the list.
                uint defaultIndex = SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY);
                if (defaultIndex == 0)
                {
                    defaultIndex = 7;
                }
                cmdExcess.SelectedIndex = (int)defaultIndex - 1;

                // The day default also falls back to 7 when the stored value is 0; it is written
                // as text because the older-than box is editable and is read back through Text.
                uint defaultLetThings = SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPOLDER_KEY);
                if (defaultLetThings == 0)
                {
                    defaultLetThings = 7;
                }
                cmdOlderThan.Text = defaultLetThings.ToString();

                // Set last: both radios share panel2, so this unchecks radioOlderThan, whose
                // handler disables cmdOlderThan while this radio's handler enables cmdExcess; the
                // page therefore opens on the keep-count rule.
                radioInExcessOf.Checked = true;
               
            }
            catch (Exception exp)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while initializing the backup deletion options.", exp, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while initializing the backup deletion options.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        #endregion PublicMethods


        // **********************************************************
        //
        // Properties
        //
        // **********************************************************
        #region Properties
        public SMSQLBackupData BackupData
        {
            // Returns the backup data of whichever wizard the flags select, in the order clone,
            // then replica, then backup.
            get
            {
                if(m_bClone)
                    return m_CWizard.m_BackupData;
                else if (m_bReplica)
                    return m_RWizard.m_BackupData;
                else
                    return m_Wizard.m_BackupData;
            }
        }
        /// <summary>
        /// Builds the options from the current controls; the rule values are read even when the
        /// checkbox is clear. For example, the keep-count rule with 10 selected gives bDelInExcess
        /// true and fDeleteKeep 10, while the older-than rule with text 3.5 gives bDelInExcess
        /// false and fDeleteKeep 3.5.
        /// </summary>
        public SmSqlDelOptions GetDeleteOptions()
        {
            SmSqlDelOptions delOption = new SmSqlDelOptions();
            delOption.bDel = chkDelOldBk.Checked;
            delOption.bDelInExcess = radioInExcessOf.Checked;
            if (radioInExcessOf.Checked)
            {
                 delOption.fDeleteKeep = (int)this.cmdExcess.SelectedItem;
            }
            else
            {
                 delOption.fDeleteKeep = (float)Convert.ToDouble(this.cmdOlderThan.Text);
            }
            return delOption;
        }
        #endregion Properties


        // **********************************************************
        //
        // Event Handlers
        //
        // **********************************************************
        #region EventHandlers
        #endregion EventHandlers

        private void chkDelOldBk_CheckedChanged(object sender, EventArgs e)
        {

            // Turning deletion off disables every option; turning it on enables both combo boxes,
            // whichever radio is selected.
            radioInExcessOf.Enabled = chkDelOldBk.Checked;
            radioOlderThan.Enabled = chkDelOldBk.Checked;
            cmdExcess.Enabled = chkDelOldBk.Checked;
            cmdOlderThan.Enabled = chkDelOldBk.Checked;
        }

        private void radioInExcessOf_CheckedChanged(object sender, EventArgs e)
        {
            // Also fires when this radio is unchecked by its partner, which disables this combo,
            // so each radio handler governs only its own box.
            cmdExcess.Enabled = radioInExcessOf.Checked;

        }

        private void radioOlderThan_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the handler above for the day box, including when it is unchecked by
            // radioInExcessOf.
            cmdOlderThan.Enabled = radioOlderThan.Checked;
        }
    }
}
