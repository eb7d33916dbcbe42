/*
 * The first page of a SQL backup wizard, hosted as a user control that tells the wizard host which
 * buttons to show and where Next and Back lead. The constructor stores page metadata in Tag, and
 * the navigation methods read it back to find this page's panel and its neighbours. Initialize
 * must run before ActionNext, because ActionNext uses both m_smWz and the typed m_Wizard.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    public partial class SMSQLWzBackupStart : UserControl, ISMWizardPage
    {
        public SMSQLAgent m_Agent;
        public SMSQLBackupWiz m_Wizard;
        protected SMWizBase m_smWz;

        public SMSQLWzBackupStart(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();
            // ActionNext, ActionBack and IsNextSet all read this object back from Tag.
            SMWzPageMetadata panelCar = new SMWzPageMetadata(this);
            this.Tag = panelCar;
        }

        #region ISMWizardPage Members

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        
        public string NavigationID
        {
            get { return SMSQLResource.W_BACKUP_START; }
        }

        public string PageTitle
        {
            get { return string.Empty; }
        }

        public void OnActivatePage()
        {

        }

        public Boolean ShowHelp
        {
            get { return true; }
        }

        public Boolean ShowBack
        {
            get { return false; }
        }

        public Boolean ShowNext
        {
            get { return true; }
        }

        public Boolean ShowFinish
        {
            get { return false; }
        }

        public Boolean ShowCancel
        {
            get { return true; }
        }

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            // The cast yields null when the host is not an SMSQLBackupWiz.
            m_Wizard = m_smWz as SMSQLBackupWiz;
        }

        public void ActionNext()
        {
            try
            {
                SMWzPageMetadata panelCar = this.Tag as SMWzPageMetadata;
                // If a next page is already linked, it is shown directly; otherwise this page and
                // m_Wizard.ctrlBackupDbs are passed to AddtoWizard.
                if (panelCar.m_wzNext != null)
                {
                    // The current panel is hidden first so only the target page stays visible.
                    panelCar.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(panelCar.m_wzNext);
                }
                else
                {
                    panelCar.m_panelCurrent.Visible = false;
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlBackupDbs);
                }

            }
            catch (System.Exception ex)
            {
                // Any exception raised while moving forward is reported here in a message box
                // instead of reaching the wizard host.
                MessageBox.Show("An error occurred loading configuration data. Restart the Configuration Wizard.\nDetails : "+ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void ActionBack()
        {
            SMWzPageMetadata panelCar = this.Tag as SMWzPageMetadata;
            panelCar.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(panelCar.m_wzPrev);
        }

        /// <summary>
        /// Both return true on every call, with no checks on this page.
        /// </summary>
        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }

        /// <summary>
        /// True only when Tag holds metadata whose next page is set.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMWzPageMetadata panelCar = this.Tag as SMWzPageMetadata;
                if (panelCar == null) return false;
                if (panelCar.m_wzNext == null) return false;
                return true;
            }
        }

        public void ActionHelp()
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-07E067C4-2A43-4ECC-8AC3-E14766D830E0.html");
        }
        #endregion
    }
}
