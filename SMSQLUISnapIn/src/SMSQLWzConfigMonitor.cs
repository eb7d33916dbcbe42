/*
 * Edits and stores the server's monitoring options: which operations (backup, verification, clone)
 * are reported, the interval between checks and the report time. Initialize loads the stored
 * options once. The interval is shown in day and hour combo boxes, each mirrored by a numeric
 * spinner through paired change handlers, and is turned back into total hours when saving.
 * ActionNext checks the choices, saves them through the config service and moves on, adding the
 * finish page to the wizard the first time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Configuration wizard page for monitoring: which operations are watched, how often and at what
    /// time the monitoring report runs. Next stores the settings on the server.
    /// </summary>
    public partial class SMSQLWzConfigMonitor : UserControl, ISMWizardPage
    {
        public SMSQLAgent m_Agent;
        public SMSQLConfigWiz m_Wizard;
        protected SMWizBase m_smWz;

        /// <summary>
        /// Guards LoadMonitoringSettings, so the combo box items are added only once and stored
        /// values are not applied again over the user's edits.
        /// </summary>
        private bool m_bLoaded = false;

        /// <summary>
        /// Splits an interval in hours into the day and hour boxes.
        /// </summary>
        public void SetMonitorInterval(int nIntervalHours)
        {
            // For example, 50 hours becomes day "2" and hour "2". Days are not limited here, so
            // 800 hours gives "33", which is past the day spinner's maximum of 30 and so leaves
            // the spinner unchanged.
            comboBoxDay.Text = (nIntervalHours / 24).ToString();
            comboBoxHour.Text = (nIntervalHours % 24).ToString();
        }

        /// <summary>
        /// TryParse yields 0 for text that is not a number, so day "1" and hour "6" give 30, while
        /// day "x" and hour "5" give 5.
        /// </summary>
        private int GetIntervalHours()
        {
            int nDays, nHours;
            int.TryParse(comboBoxDay.Text, out nDays);
            int.TryParse(comboBoxHour.Text, out nHours);
            return nDays * 24 + nHours;
        }

        /// <summary>
        /// Stores the page's settings on the server; with monitoring off no operation is watched.
        /// </summary>
        public bool SaveMonitoringSettings()
        {
            GaldaLor.SnapManager.SMSQLServices.SmSqlMonitorOption option = new GaldaLor.SnapManager.SMSQLServices.SmSqlMonitorOption();
            // The report time is stored as the picker's displayed text in its Time format, and
            // LoadMonitoringSettings puts it back as text.
            option.strRptOClock = dateTimePickerStart.Text;
            option.nIntervalHours = GetIntervalHours();
            // With the master box off, all three flags are stored false whatever the operation
            // boxes show; on the next load the master box is derived from these flags.
            option.bRptBackup = chkBoxMonitorEnable.Checked && checkBoxBackup.Checked;
            option.bRptVerify = chkBoxMonitorEnable.Checked && checkBoxVerification.Checked;
            option.bRptClone = chkBoxMonitorEnable.Checked && checkBoxClone.Checked;
            try
            {
                m_Agent.ServiceProvider.config.SetSmSqlMonitorSettings(option);
            }
            catch (System.ServiceModel.FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> ex)
            {
                SMSQLClientCommon.SMSQLHResult.ReportCode(ex.Detail.ErrorCode, "Failed to set the monitoring settings.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shows the server's stored settings once; later visits keep what the page holds.
        /// </summary>
        private void LoadMonitoringSettings()
        {
            if (m_bLoaded)
                return;
            m_bLoaded = true;
            // The item ranges 0 to 30 and 0 to 23 match the maxima of the two spinners.
            for (int i = 0; i <= 30; i++)
                comboBoxDay.Items.Add(i.ToString());
            for (int i = 0; i <= 23; i++)
                comboBoxHour.Items.Add(i.ToString());
            try
            {
                GaldaLor.SnapManager.SMSQLServices.SmSqlMonitorOption option;
                m_Agent.ServiceProvider.config.GetSmSqlMonitorSettings(out option);
                if (option != null)
                {
                    // An empty stored time leaves the picker at its default value.
                    if (!string.IsNullOrEmpty(option.strRptOClock))
                        dateTimePickerStart.Text = option.strRptOClock;
                    checkBoxBackup.Checked = option.bRptBackup;
                    checkBoxVerification.Checked = option.bRptVerify;
                    checkBoxClone.Checked = option.bRptClone;
                    SetMonitorInterval(option.nIntervalHours);
                }
            }
            catch (Exception)
            {
                // No stored settings, or the server cannot be reached: the page starts empty.
            }
            chkBoxMonitorEnable.Checked = checkBoxBackup.Checked || checkBoxVerification.Checked || checkBoxClone.Checked;
            // Setting the master box only raises CheckedChanged when its value changes, and it
            // starts unchecked, so this call makes sure the enabled state matches when nothing was
            // stored.
            EnableControls();
        }

        private void EnableControls()
        {
            bool bEnable = chkBoxMonitorEnable.Checked;
            checkBoxBackup.Enabled = bEnable;
            checkBoxVerification.Enabled = bEnable;
            checkBoxClone.Enabled = bEnable;
            numericUpDownDay.Enabled = bEnable;
            numericUpDownHour.Enabled = bEnable;
            comboBoxDay.Enabled = bEnable;
            comboBoxHour.Enabled = bEnable;
            dateTimePickerStart.Enabled = bEnable;
        }

        private void chkBoxMonitorEnable_CheckedChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        /// <summary>
        /// The spinner follows the text only for whole numbers inside its range; typing 5 sets the
        /// spinner to 5, whose handler writes "5" back, while 40 or text that is not a number
        /// leaves the spinner as it was.
        /// </summary>
        private void comboBoxDay_TextChanged(object sender, EventArgs e)
        {
            int n;
            if (int.TryParse(comboBoxDay.Text, out n) && n >= numericUpDownDay.Minimum && n <= numericUpDownDay.Maximum)
                numericUpDownDay.Value = n;
        }

        private void numericUpDownDay_ValueChanged(object sender, EventArgs e)
        {
            comboBoxDay.Text = numericUpDownDay.Value.ToString();
        }

        private void comboBoxHour_TextChanged(object sender, EventArgs e)
        {
            int n;
            if (int.TryParse(comboBoxHour.Text, out n) && n >= numericUpDownHour.Minimum && n <= numericUpDownHour.Maximum)
                numericUpDownHour.Value = n;
        }

        private void numericUpDownHour_ValueChanged(object sender, EventArgs e)
        {
            comboBoxHour.Text = numericUpDownHour.Value.ToString();
        }

        public SMSQLWzConfigMonitor(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();
            this.Tag = new SMWzPageMetadata(this);
        }

        #region ISMWizardPage Members

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public string NavigationID
        {
            get { return SMSQLResource.W_CONFIG_MONITOR; }
        }

        public string PageTitle
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Nothing is reloaded on activation; the page keeps its values across visits.
        /// </summary>
        public void OnActivatePage()
        {

        }

        public bool ShowHelp { get { return true; } }
        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowFinish { get { return false; } }
        public bool ShowCancel { get { return true; } }

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMSQLConfigWiz;
            // Loaded here, before the control file page may fill the page with imported values.
            LoadMonitoringSettings();
        }

        public void ActionNext()
        {
            try
            {
                // The operation and interval checks apply only while monitoring is on; with it
                // off, the options are saved with all operations false and whatever interval the
                // boxes hold.
                if (chkBoxMonitorEnable.Checked)
                {
                    if (!checkBoxBackup.Checked && !checkBoxVerification.Checked && !checkBoxClone.Checked)
                    {
                        MessageBox.Show("Select at least one operation to monitor.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    // Day 0 and hour 0, or boxes that do not parse, give 0 hours and stop here
                    // before anything is saved.
                    if (GetIntervalHours() <= 0)
                    {
                        MessageBox.Show("Enter a monitoring interval of at least one hour.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                if (!SaveMonitoringSettings())
                    return;
                // On the first pass the metadata has no next page, and AddtoWizard links the
                // finish page after this one; later passes reuse that link.
                SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
                md.m_panelCurrent.Visible = false;
                if (md.m_wzNext != null)
                    m_smWz.ShowWizardPage(md.m_wzNext);
                else
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlConfigFinish);
            }
            catch (Exception ex)
            {
                // Catches anything the checks, the save or the navigation throw, including
                // non-fault errors from the service call.
                MessageBox.Show("An error occurred in loading configuration data. Restart the Wizard.\nDetails : " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Going back does not save; the values stay on the page until Next is used again.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
            md.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(md.m_wzPrev);
        }

        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }

        public void ActionHelp()
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-00117C74-F072-42C9-B628-84B10C3B88AF.html");
        }

        #endregion
    }
}
