/*
 * Edits and stores the server's notification settings: e-mail after operations, event logging to
 * the storage system and AutoSupport. Initialize reads the stored settings from the server's
 * config service into the nested AutoNotificationCtrl, and ActionNext checks the e-mail fields,
 * writes them back through SaveNotificationSettings and moves on, adding the monitoring page to
 * the wizard the first time. The nested control builds its own layout in code and keeps the e-mail
 * text boxes enabled only while the e-mail box is checked. Its three content flags have no
 * controls in this class and are carried as plain fields from load to save.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Configuration wizard page for notification: e-mail after each operation, event logging and
    /// AutoSupport. Next stores the settings on the server. m_bFromCtrlFile says the page holds
    /// values imported from a control file.
    /// </summary>
    public partial class SMSQLWzConfigMail : UserControl, ISMWizardPage
    {
        public SMSQLAgent m_Agent;
        public SMSQLConfigWiz m_Wizard;
        protected SMWizBase m_smWz;
        public bool m_bFromCtrlFile = false;

        public SMSQLWzConfigMail(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();
            this.Tag = new SMWzPageMetadata(this);
        }

        /// <summary>
        /// Builds the notification settings from the page and stores them on the server.
        /// </summary>
        public bool SaveNotificationSettings()
        {
            // SMTP server, sender and recipient are trimmed before they are stored; the subject is
            // kept exactly as typed.
            SmNotifyInfo info = new SmNotifyInfo();
            info.bNotifyAuto = ctrlAutoNitification.checkEmail.Checked;
            info.wszSmtpServer = ctrlAutoNitification.textSMTP.Text.Trim();
            info.wszFrom = ctrlAutoNitification.textFrom.Text.Trim();
            info.wszTo = ctrlAutoNitification.textTo.Text.Trim();
            info.wszSubject = ctrlAutoNitification.textSubject.Text;
            // These three flags come from fields on the control, not from checkboxes, so they
            // carry back whatever LoadNotificationSettings or other code placed there.
            info.bLongMsg = ctrlAutoNitification.m_bLongMsg;
            info.bAttachment = ctrlAutoNitification.m_bAttachReport;
            info.bFailedReport = ctrlAutoNitification.m_bFailReport;
            info.bEnableEMS = ctrlAutoNitification.checkLog.Checked;
            info.bEnableAsup = ctrlAutoNitification.checkAutoSupport.Checked;
            info.bEnableAsupOnFail = ctrlAutoNitification.checkOnFailureOnly.Checked;
            try
            {
                m_Agent.ServiceProvider.config.SetNotificationSettings(info);
            }
            catch (FaultException<SmException> ex)
            {
                SMSQLHResult.ReportCode(ex.Detail.ErrorCode, "Failed to set the notification settings.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shows the server's stored notification settings.
        /// </summary>
        private void LoadNotificationSettings()
        {
            // Starting at null lets a failed call fall through to the check below, leaving the
            // controls at their defaults.
            SmNotifyInfo info = null;
            try
            {
                m_Agent.ServiceProvider.config.GetNotificationSettings(out info);
            }
            catch (Exception)
            {
                // No stored settings, or the server cannot be reached: the page starts empty.
            }
            if (info != null)
            {
                ctrlAutoNitification.checkEmail.Checked = info.bNotifyAuto;
                ctrlAutoNitification.textSMTP.Text = info.wszSmtpServer;
                ctrlAutoNitification.textFrom.Text = info.wszFrom;
                ctrlAutoNitification.textTo.Text = info.wszTo;
                ctrlAutoNitification.textSubject.Text = info.wszSubject;
                ctrlAutoNitification.m_bLongMsg = info.bLongMsg;
                ctrlAutoNitification.m_bAttachReport = info.bAttachment;
                ctrlAutoNitification.m_bFailReport = info.bFailedReport;
                ctrlAutoNitification.checkLog.Checked = info.bEnableEMS;
                ctrlAutoNitification.checkAutoSupport.Checked = info.bEnableAsup;
                ctrlAutoNitification.checkOnFailureOnly.Checked = info.bEnableAsupOnFail;
            }
            // Called unconditionally: setting checkEmail only raises CheckedChanged when the value
            // changes, so without this call the text boxes could be left in a state that does not
            // match the checkbox.
            ctrlAutoNitification.EnableEmail();
        }

        #region ISMWizardPage Members

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public string NavigationID
        {
            get { return SMSQLResource.W_CONFIG_EMAIL; }
        }

        public string PageTitle
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Nothing is reloaded on activation; whatever the page holds is kept across visits.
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
            LoadNotificationSettings();
        }

        /// <summary>
        /// E-mail notification needs the SMTP server, the sender and the recipient.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                // The three required fields are checked only while e-mail is on; a field holding
                // only spaces counts as empty after Trim. Returning here stores nothing and keeps
                // this page shown.
                if (ctrlAutoNitification.checkEmail.Checked &&
                    (ctrlAutoNitification.textSMTP.Text.Trim() == string.Empty ||
                     ctrlAutoNitification.textFrom.Text.Trim() == string.Empty ||
                     ctrlAutoNitification.textTo.Text.Trim() == string.Empty))
                {
                    MessageBox.Show("Enter the SMTP server, the sender and the recipient for e-mail notification.",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // SaveNotificationSettings has already reported the error, so the page just stays
                // where it is.
                if (!SaveNotificationSettings())
                    return;

                // On the first pass the metadata has no next page, and AddtoWizard links the
                // monitoring page after this one; later passes reuse that link.
                SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
                md.m_panelCurrent.Visible = false;
                if (md.m_wzNext != null)
                    m_smWz.ShowWizardPage(md.m_wzNext);
                else
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlConfigMonitor);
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

        /// <summary>
        /// The notification settings proper: e-mail fields, event logging and AutoSupport, and the
        /// e-mail content choices (long message, attached report, failures only).
        /// </summary>
        public class AutoNotificationCtrl : UserControl
        {
            /// <summary>
            /// Public so the outer page can read and set the controls directly when loading and
            /// saving.
            /// </summary>
            public CheckBox checkEmail = new CheckBox();
            public TextBox textSMTP = new TextBox();
            public TextBox textFrom = new TextBox();
            public TextBox textTo = new TextBox();
            public TextBox textSubject = new TextBox();
            public CheckBox checkLog = new CheckBox();
            public CheckBox checkAutoSupport = new CheckBox();
            public CheckBox checkOnFailureOnly = new CheckBox();
            /// <summary>
            /// Plain fields with no control on this panel; they default to false when nothing was
            /// loaded.
            /// </summary>
            public bool m_bLongMsg = false;
            public bool m_bAttachReport = false;
            public bool m_bFailReport = false;

            public AutoNotificationCtrl()
            {
                // y is the running top edge of the next row. The rows land at 0 (e-mail box), 28,
                // 54, 80 and 106 (the four fields), then 132 (logging), 158 (AutoSupport) and 184
                // (failure only).
                int y = 0;
                checkEmail.Text = "Send e-mail notification";
                checkEmail.SetBounds(0, y, 440, 24);
                // Keeps the fields' enabled state in step with the box, including when
                // LoadNotificationSettings sets it from stored values.
                checkEmail.CheckedChanged += delegate { EnableEmail(); };
                Controls.Add(checkEmail);
                y += 28;
                AddField("SMTP server:", textSMTP, ref y);
                AddField("From:", textFrom, ref y);
                AddField("To:", textTo, ref y);
                AddField("Subject:", textSubject, ref y);
                checkLog.Text = "Log events to the storage system syslog";
                checkLog.SetBounds(0, y, 440, 24);
                Controls.Add(checkLog);
                y += 26;
                checkAutoSupport.Text = "Send AutoSupport notification";
                checkAutoSupport.SetBounds(0, y, 440, 24);
                Controls.Add(checkAutoSupport);
                y += 26;
                checkOnFailureOnly.Text = "Only on failure";
                // Indented by 20 pixels, level with the field labels, under the AutoSupport box.
                checkOnFailureOnly.SetBounds(20, y, 420, 24);
                Controls.Add(checkOnFailureOnly);
                // The e-mail box starts unchecked, so this leaves the four text boxes disabled
                // until it is ticked or settings are loaded.
                EnableEmail();
            }

            /// <summary>
            /// Places the label at x 20, two pixels lower than its text box at x 114 so the two
            /// line up, then advances the caller's y by 26 through ref so the next row sits below.
            /// </summary>
            private void AddField(string strLabel, TextBox text, ref int y)
            {
                Label label = new Label();
                label.Text = strLabel;
                label.SetBounds(20, y + 2, 90, 20);
                Controls.Add(label);
                text.SetBounds(114, y, 320, 20);
                Controls.Add(text);
                y += 26;
            }

            /// <summary>
            /// The e-mail fields can be edited only while e-mail notification is on.
            /// </summary>
            public void EnableEmail()
            {
                // Only the four e-mail text boxes follow the checkbox; the logging and AutoSupport
                // boxes stay enabled.
                bool bEnable = checkEmail.Checked;
                textSMTP.Enabled = bEnable;
                textFrom.Enabled = bEnable;
                textTo.Enabled = bEnable;
                textSubject.Enabled = bEnable;
            }
        }
    }
}
