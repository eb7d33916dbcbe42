/*
 * This wizard page collects the rule for deleting old transaction log backups and writes it into
 * the backup wizard's shared data. The rule either keeps a fixed number of backups or deletes
 * backups older than a number of days. Initialize must run first so that m_Wizard is set; the Load
 * event then fills both lists and reads defaults from client registry settings. ActionNext
 * validates the choice through SmSqlDelOptions, copies it into m_Wizard.m_BackupData and moves
 * forward.
 */
using System;
using System.Windows.Forms;
using SMSQLClientCommon;
using SMUIBaseLib;



namespace SMSQLUISnapIn
{
    public partial class SMSQLWzBackupDelOldTLBk : System.Windows.Forms.UserControl,ISMWizardPage
    {
        public SMSQLAgent m_Agent;
        public SMSQLBackupWiz m_Wizard;


        public SMSQLWzBackupDelOldTLBk(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();
            // ActionNext, ActionBack and IsNextSet read this metadata back from Tag to find the
            // current panel and the neighbouring pages.
            SMUIBaseLib.SMWzPageMetadata pageMetadata = new SMUIBaseLib.SMWzPageMetadata(this);
            this.Tag = pageMetadata;
        }

        protected SMWizBase m_smWz;
        #region ISMWizardPage Members

        public SMUIBaseLib.SMWizBase WzBase
        {
            get
            {
                return m_smWz;
            }
            set
            {
                m_smWz = value;
            }
        }

        public string NavigationID
        {
            get { return SMSQLResource.W_BACKUP_DEL_OLD; }
        }

        public string PageTitle
        {
            get { return @"Delete the oldest transaction log backup"; }
        }

        public void OnActivatePage()
        {
        }


        public bool ShowHelp
        {
            get { return true; }
        }

        public bool ShowBack
        {
            get { return true; }
        }

        public bool ShowNext
        {
            get { return true; }
        }

        public bool ShowFinish
        {
            get { return false; }
        }

        public bool ShowCancel
        {
            get { return true; }
        }

        public void Initialize(SMUIBaseLib.SMWizBase smWz)
        {
            m_smWz = smWz;
            // This is null when the wizard is not an SMSQLBackupWiz; ActionNext and
            // LoadDeletionOptions then fail on m_BackupData and end in their catch blocks.
            m_Wizard = m_smWz as SMSQLBackupWiz;
        }

        
        public void ActionNext()
        {
            try
            {
                bool bRet = true;

                // The day text is checked only when deletion is on and the older-than option is
                // chosen. The count list is a drop-down list, so it cannot hold free text.
                if (this.chkDelOldBk.Checked && this.radioOlderThan.Checked)
                {
                    bRet = SmSqlDelOptions.ValidateDayBasedRetention(this.cmdOlderThan.Text);
                    if (!bRet)
                    {
                        SMSQLErrorHandler.ProcessSmSqlException("Error: Invalid input specified for 'delete backups older than' option", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        this.cmdOlderThan.Focus();
                        return;
                    }
                }

                SmSqlDelOptions sDelOptions = this.GetDeleteOptions();
                // On false this page stays current and nothing is written to the backup data.
                bRet = SmSqlDelOptions.ValidateDeletionOptions(sDelOptions);
                if (!bRet)
                {
                    return;
                }

                m_Wizard.m_BackupData.m_bDelCmd = sDelOptions.bDel;
                m_Wizard.m_BackupData.m_bDelInExcess = sDelOptions.bDelInExcess;
                // In excess mode this holds a count; in older-than mode it holds a number of days.
                // Which one it is depends on m_bDelInExcess.
                m_Wizard.m_BackupData.m_SnapKeep = sDelOptions.fDeleteKeep;

                SMUIBaseLib.SMWzPageMetadata prevMetadata = this.Tag as SMUIBaseLib.SMWzPageMetadata;
                // If a next page is already linked, for example after going back to this page,
                // that page is shown again and no new page is added.
                if (this.IsNextSet)
                {
                    prevMetadata.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(prevMetadata.m_wzNext);
                    return;
                }

                prevMetadata.m_panelCurrent.Visible = false;
                // On the first pass, the backup log verification page is added after this one.
                m_smWz.AddtoWizard(this, m_Wizard.ctrlBackupLogVerification);
            }
            catch (Exception e1)
            {
                MessageBox.Show("An error occurred loading configuration data. Restart the Configuration Wizard.\nDetails : " + e1.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch
            {
            }
        }

        public void ActionBack()
        {
            SMUIBaseLib.SMWzPageMetadata prevMetadata = this.Tag as SMUIBaseLib.SMWzPageMetadata;
            prevMetadata.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(prevMetadata.m_wzPrev);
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
        /// True only when Tag holds page metadata that already links a next page.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMUIBaseLib.SMWzPageMetadata prevMetadata = this.Tag as SMUIBaseLib.SMWzPageMetadata;
                if (null == prevMetadata)
                {
                    return false;
                }
                else
                {
                    if(null == prevMetadata.m_wzNext)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }

            }
        }

        public void ActionHelp()
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-73D69CE7-B955-466E-81F5-87CE92EC290D.html");
        }


        #endregion

        private void SMSQLWzBackupDelOldTLBk_Load(object sender, EventArgs e)
        {
            this.chkDelOldBk.Checked = true;
            this.LoadDeletionOptions();
        }

        public void LoadDeletionOptions()
        {
            try
            {
                this.chkDelOldBk.Checked = true;
                this.radioOlderThan.Checked = true;
                this.cmdOlderThan.Enabled = false;

                // m_Wizard must already be set by Initialize; if it is null, this line throws and
                // the catch reports an initialization error.
                if (this.m_Wizard.m_BackupData != null)
                {
                    this.m_Wizard.m_BackupData.m_bDelCmd = true;
                }

                int index;
                // Both lists get the values 1 through FILER_MAX_SNAPSHOT - 1 as boxed ints, so
                // each item's index is its value minus one. Items are appended on each call and
                // never cleared.
                for (index = 1; index < SMSQLKeyStrings.FILER_MAX_SNAPSHOT; index++)
                {
                    this.cmdExcess.Items.Add(index);
                    this.cmdOlderThan.Items.Add(index);
                }

                uint uValue = SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY);
                if (uValue == 0)
                {  // 0 is the default
                    uValue = 7;	// default to 7
                }
                // Worked example: a registry value of 0 becomes 7, which gives index 6 and selects
                // item 7. A stored value above the last item makes SelectedIndex throw
                // ArgumentOutOfRangeException, and the catch below reports it.
                this.cmdExcess.SelectedIndex = (int)uValue - 1;
                uint uOlderThan = SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPOLDER_KEY);
                if (uOlderThan == 0.0)
                {
                    uOlderThan = 7;	// default to 7
                }
                // The older-than box gets free text instead of a selected index, so any stored
                // number of days is shown even if it is not among the items.
                this.cmdOlderThan.Text = uOlderThan.ToString();

                // Checking this last unchecks radioOlderThan, because both sit in panel2. The page
                // therefore opens in keep-count mode, and the CheckedChanged handlers leave
                // cmdExcess enabled and cmdOlderThan disabled.
                this.radioInExcessOf.Checked = true;
            }
            catch (Exception e1)
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An Error occured while initializing the backup deletion options.", e1, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
            catch 
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An Error occured while initializing the backup deletion options.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);

            }
        }

        public SmSqlDelOptions GetDeleteOptions()
        {
            SmSqlDelOptions sSnapOptions = new SmSqlDelOptions();

            sSnapOptions.bDel = this.chkDelOldBk.Checked;

            sSnapOptions.bDelInExcess = this.radioInExcessOf.Checked;
            if (this.radioInExcessOf.Checked)
            {
                // SelectedItem unboxes to int because the list was filled with int values.
                sSnapOptions.fDeleteKeep = (int)this.cmdExcess.SelectedItem;
            }
            else
            {
                // Text such as "14" becomes 14.0 days. Non-numeric text throws FormatException;
                // ActionNext checks the text first when deletion is on, and otherwise its catch
                // handles the error.
                sSnapOptions.fDeleteKeep = (float)Convert.ToDouble(this.cmdOlderThan.Text);
            }
            return sSnapOptions;
        }

        private void chkDelOldBk_CheckedChanged_1(object sender, EventArgs e)
        {
            // Turning deletion off disables both options and both lists. Turning it on enables
            // both lists again, whichever radio button is checked.
            this.radioInExcessOf.Enabled = this.chkDelOldBk.Checked;
            this.radioOlderThan.Enabled = this.chkDelOldBk.Checked;
            this.cmdExcess.Enabled = this.chkDelOldBk.Checked;
            this.cmdOlderThan.Enabled = this.chkDelOldBk.Checked;
        }

        private void radioInExcessOf_CheckedChanged_1(object sender, EventArgs e)
        {
            // Each list stays enabled only while its own option is chosen.
            this.cmdExcess.Enabled = this.radioInExcessOf.Checked;
        }

        private void radioOlderThan_CheckedChanged_1(object sender, EventArgs e)
        {
            this.cmdOlderThan.Enabled = this.radioOlderThan.Checked;
        }


    }

}
