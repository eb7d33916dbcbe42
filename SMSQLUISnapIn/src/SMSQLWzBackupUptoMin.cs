/*
 * Wizard page that chooses how long up-to-the-minute restore ability is retained: a number of
 * days, a number of backups, or all backups. The Load handler fills both combo boxes, reads the
 * stored counts and option, and selects the matching radio button. ActionNext validates the
 * choice, writes it back through SmSqlGuiConfig for m_Agent.m_strServer and moves on. The same
 * page serves SMSQLBackupWiz, SMSQLCloneWiz and SMSQLAGReplicaWiz. m_bClone and m_bReplica must be
 * set before Initialize, because they decide which wizard reference is cast, which navigation ID
 * is reported and which page follows. The stored option value uses 0 for backups, 1 for days and 2
 * for all, both when read and when written.
 */
using System;
using System.Data;
using System.Windows.Forms;
using SMUIBaseLib;
using SMSQLClientCommon;
using GaldaLor.SnapManager.SMSQLServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using Microsoft.Win32;

namespace SMSQLUISnapIn
{
    public partial class SMSQLWzBackupUptoMin : UserControl, ISMWizardPage
    {
        public SMSQLAgent	            m_Agent;
        public SMSQLBackupWiz           m_Wizard;
        /// <summary>
        /// m_bClone and m_bReplica default to false, which selects the backup wizard path; they are
        /// read in Initialize, NavigationID and ActionNext.
        /// </summary>
        public bool                     m_bClone = false;
        public SMSQLCloneWiz            m_CWizard;
        public bool                     m_bReplica = false;
        public SMSQLAGReplicaWiz        m_RWizard;

        protected SMWizBase m_smWz = null;

        public SMSQLWzBackupUptoMin(SMSQLAgent sqlAgent)
        {
            this.m_Agent = sqlAgent;

            InitializeComponent();

            SMWzPageMetadata md = new SMWzPageMetadata(this);
            this.Tag = md;
        }

        #region Base Properties
        public SMWizBase WzBase
        {
            get { return this.m_smWz; }
            set { this.m_smWz = value; }
        }
        public string NavigationID
        {
            get { if (m_bClone)
                      return SMSQLResource.W_CLONE_BACKUP_SETTINGS;
                  else
                      return SMSQLResource.W_BACKUP_UPTOMIN; }
        }

        public string PageTitle
        {
            get { return string.Empty; }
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
        #endregion

        public void Initialize(SMWizBase smWz)
        {
            this.m_smWz = smWz;
            // The else pairs only with the replica test, so with m_bClone set and m_bReplica clear
            // m_Wizard is also assigned, and the as-cast leaves it null unless the wizard is an
            // SMSQLBackupWiz.
            if (m_bClone)
                this.m_CWizard = this.m_smWz as SMSQLCloneWiz;
            if (m_bReplica)
                this.m_RWizard = this.m_smWz as SMSQLAGReplicaWiz;
            else
                this.m_Wizard = this.m_smWz as SMSQLBackupWiz;
        }

        /// <summary>
        /// Only the combo of the selected option is checked; with all backups selected the method
        /// returns true without reading either combo.
        /// </summary>
        public bool Validate()
        {
            if (radioUtmDays.Checked)
            {
                if (SMSQLHelper.ValidateCombo(comboUtmDays) == false)
                {
                    MessageBox.Show("Invalid Input for number of 'Days' up-to-the-minute restore ability retention option.\n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            else if (radioUtmBkups.Checked)
            {
                if (SMSQLHelper.ValidateCombo(comboUtmBkups) == false)
                {
                    MessageBox.Show("Invalid Input for 'Number of backups' up-to-the-minute restore ability retention option.\n"
                        , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                float val = (float)Convert.ToDouble(comboUtmBkups.Text);
                if ((val < 0) || (val > SMSQLKeyStrings.FILER_MAX_SNAPSHOT))
                {
                    MessageBox.Show("Please enter a valid number for the RetainUtmBackups parameter (0-254)", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            return true;
        }
        public void ActionNext()
        {
            try
            {
                if (Validate() == false)
                    return;

                string regStr, cfgStr;
                uint kNum;

                // Each option writes its own value first and this option key last, so if the value
                // write throws, the option key is not written.
                regStr = SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY;

                if (radioUtmDays.Checked)
                {
                    float fk = (float)Convert.ToDouble(comboUtmDays.Text);
                    // Negative day counts are refused here; the day text itself is stored exactly
                    // as typed, so an entry such as 2.5 is kept as that string.
                    if (fk < 0)
                    {
                        MessageBox.Show("Error: Please enter a valid number for the 'RetainUtmDays' parameter \n.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    cfgStr = SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY;
                    SmSqlGuiConfig.SetCfgSetting(m_Agent.m_strServer, cfgStr, comboUtmDays.Text);

                    kNum = 1;
                }
                else if (radioUtmBkups.Checked)
                {
                    float fk = (float)Convert.ToDouble(comboUtmBkups.Text);
                    if ((fk < 0) || (fk > SMSQLKeyStrings.FILER_MAX_SNAPSHOT))
                    {
                        MessageBox.Show("Please enter a valid number for the RetainUtmBackups parameter (0-254)", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // Casting to long drops any fraction: a count of 3.7 that passed validation
                    // would be stored as 3.
                    long lk = (long)fk;

                    cfgStr = SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY;
                    SmSqlGuiConfig.SetCfgSetting(m_Agent.m_strServer, cfgStr, (uint)lk);

                    kNum = 0;
                }
                else
                {
                    // retain all backups
                    kNum = 2;
                }

                // With all backups selected only this option key is written, and the stored day
                // and backup counts keep their earlier values.
                SmSqlGuiConfig.SetCfgSetting(m_Agent.m_strServer, regStr, kNum);

                if (m_bClone)
                {
                    SMSQLBackupData backupOptions = m_CWizard.m_BackupData;
                }
                else if (m_bReplica)
                {
                    SMSQLBackupData backupOptions = m_RWizard.m_BackupData;
                }
                else
                {
                    SMSQLBackupData backupOptions = m_Wizard.m_BackupData;
                }
                
                // Create the next Page
                SMWzPageMetadata metadata = this.Tag as SMWzPageMetadata;
                // An existing next page is shown again; otherwise the following page depends on
                // the wizard: ctrlAdvBackupSettings for clone and replica, ctrlBackupVerification
                // for the backup wizard.
                if (metadata.m_wzNext != null)
                {
                    metadata.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(metadata.m_wzNext);
                    return;
                }
                metadata.m_panelCurrent.Visible = false;
                if (m_bClone)
                    m_smWz.AddtoWizard(this, m_CWizard.ctrlAdvBackupSettings);
                else if (m_bReplica)
                    m_smWz.AddtoWizard(this, m_RWizard.ctrlAdvBackupSettings);
                else
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlBackupVerification);

            }
            catch (Exception ex)
            {
                // Parse and configuration errors land here, and the page stays visible.
                MessageBox.Show("An Error occurred loading the Configuration data. Please try restarting the Wizard.\n"
                                            + "Details : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void ActionBack()
        {
            SMWzPageMetadata metadata = this.Tag as SMWzPageMetadata;
            metadata.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(metadata.m_wzPrev);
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
        /// True only when Tag holds page metadata whose next link is set.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMWzPageMetadata metadata = this.Tag as SMWzPageMetadata;
                if (metadata == null)
                    return false;
                if (metadata.m_wzNext == null)
                    return false;
                return true;
            }
        }

        public void ActionHelp()
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-73D69CE7-B955-466E-81F5-87CE92EC290D.html");
        }

        private void rdUptoMin_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void SMSQLWzBackupUptoMin_Load(object sender, EventArgs e)
        {
            int i = 0;
            // The loop is inclusive, so each combo gets FILER_MAX_SNAPSHOT + 1 entries, from "0"
            // up to FILER_MAX_SNAPSHOT as text.
            for (i = 0;i <= SMSQLKeyStrings.FILER_MAX_SNAPSHOT; i++)
            {
                string iString = Convert.ToString(i);
                comboUtmBkups.Items.Add(iString);
                comboUtmDays.Items.Add(iString);
            }

            // default value for RetainUtmBackups
            int retainUtmBackups = 8;

            // check to see if we have a UTM backups keep number
            RegistryKey hklm_key = Registry.LocalMachine;
            // Whether a stored value exists is tested in the local machine's registry under
            // CLIENT_KEY, while the value itself is read through SmSqlGuiConfig for
            // m_Agent.m_strServer; if the key or value is missing, the default of 8 stays.
            RegistryKey k = hklm_key.OpenSubKey(SMSQLKeyStrings.CLIENT_KEY);

            if (k != null && k.GetValue(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY) != null)
            {
                uint val = SmSqlGuiConfig.GetClientRegistryDWordSetting(m_Agent.m_strServer, SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY);
                if (val >= 0)
                {
                    retainUtmBackups = (int)val;
                }
            }

            comboUtmBkups.Text = Convert.ToString(retainUtmBackups);
            comboUtmBkups.SelectedItem = Convert.ToString(retainUtmBackups);
            comboUtmBkups.Invalidate();

            // default value for RetainUtmDays
            string retainUtmDays = "7";

            // A null result keeps the default of 7 days.
            string sVal = SmSqlGuiConfig.GetCfgSetting(m_Agent.m_strServer, SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY);
            if (sVal != null)
            {
                retainUtmDays = sVal;
            }
            double dVal = -1;
            if (retainUtmDays != null && retainUtmDays.Length > 0)
            {
                dVal = Convert.ToDouble(retainUtmDays);
            }
            if (dVal < 0)
            {
                retainUtmDays = "7";
            }

            comboUtmDays.Text = retainUtmDays;
            comboUtmDays.SelectedItem = retainUtmDays;
            comboUtmDays.Invalidate();

            //Now load the radio buttons
            //default
            radioUtmDays.Checked = true;

            // Without a stored option the default 1 keeps days selected, and any stored value
            // other than 0, 1 or 2 also leaves days selected.
            uint vUtmOpt = 1;

            if (k != null && k.GetValue(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY) != null)
            {
                vUtmOpt = SmSqlGuiConfig.GetClientRegistryDWordSetting(m_Agent.m_strServer, SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY);
            }

            switch (vUtmOpt)
            {
                case 0:
                    radioUtmBkups.Checked = true;
                    break;

                case 1:
                    radioUtmDays.Checked = true;
                    break;

                case 2:
                    radioUtmAll.Checked = true;
                    break;
            }

        }

        /// <summary>
        /// Checking all disables both combos; clearing it changes nothing here.
        /// </summary>
        private void radioUtmAll_CheckedChanged(object sender, EventArgs e)
        {
            if (radioUtmAll.Checked)
            {
                comboUtmBkups.Enabled = false;
                comboUtmDays.Enabled = false;
            }
        }

        /// <summary>
        /// The else branch runs whenever days is cleared, including when all is chosen, and then
        /// enables the backup combo.
        /// </summary>
        private void radioUtmDays_CheckedChanged(object sender, EventArgs e)
        {
            if (radioUtmDays.Checked)
            {
                comboUtmBkups.Enabled = false;
                comboUtmDays.Enabled = true;
            }
            else
            {
                comboUtmBkups.Enabled = true;
                comboUtmDays.Enabled = false;
            }
        }

        /// <summary>
        /// Mirrors the days handler: clearing backups, including when all is chosen, enables the
        /// day combo.
        /// </summary>
        private void radioUtmBkups_CheckedChanged(object sender, EventArgs e)
        {
            if (radioUtmBkups.Checked)
            {
                comboUtmBkups.Enabled = true;
                comboUtmDays.Enabled = false;
            }
            else
            {
                comboUtmBkups.Enabled = false;
                comboUtmDays.Enabled = true;
            }
        }
    }
}
