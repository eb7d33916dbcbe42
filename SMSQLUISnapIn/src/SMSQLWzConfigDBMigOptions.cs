/*
 * Wizard page that collects database-migration options: DBCC physical integrity checks before and
 * after migration, deleting the copy left at the original location, and running UPDATE STATISTICS
 * before detaching. The check boxes are public fields, so other wizard code reads their state
 * directly. The constructor attaches an SMWzPageMetadata to Tag, and the navigation methods later
 * read it back from there. Initialize must run before ActionNext, because ActionNext uses the
 * SMSQLConfigWiz reference set there to pick the next page.
 */
using System;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    public partial class SMSQLWzConfigDBMigOptions : UserControl, SMUIBaseLib.ISMWizardPage
    {
        public SMSQLAgent m_Agent;
        public SMSQLConfigWiz m_Wizard;
        protected SMUIBaseLib.SMWizBase m_smWz;

        public SMSQLWzConfigDBMigOptions(SMSQLAgent smsqlAgent)
        {
            m_Agent = smsqlAgent;
            InitializeComponent();
            // The metadata lives in Tag; ActionNext, ActionBack and IsNextSet all retrieve it by
            // casting Tag back to SMWzPageMetadata.
            SMUIBaseLib.SMWzPageMetadata page = new SMUIBaseLib.SMWzPageMetadata(this);
            Tag = page;
        }


        #region ISmWizardPage Members

        #region ISmWizardPage Members
        public SMUIBaseLib.SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }
        #endregion

        public string NavigationID
        {
            get { return (SMSQLResource.W_CONFIG_MIG_SETTING); }
        }

        public string PageTitle
        {
            get { return (SMSQLResource.RES_SNAPMGR_CONFIG_DBCC_OPTION); }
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
            // The "as" cast leaves m_Wizard null when the wizard is not an SMSQLConfigWiz, so
            // ActionNext then throws inside its try and shows the error box.
            m_Wizard = m_smWz as SMSQLConfigWiz;
        }

        public void ActionNext()
        {
            try
            {
                SMUIBaseLib.SMWzPageMetadata page = this.Tag as SMUIBaseLib.SMWzPageMetadata;
                page.m_panelCurrent.Visible = false;
                // The next page depends on the iSCSI dependency flag of the databases chosen on
                // the move-database page: true goes to the SCSI page, false skips straight to mail
                // notification.
                if (m_Wizard.ctrlConfigMoveDB.m_pDBs.bDependiSCSI)
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlConfigSCSI);
                else
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlMailNotification);
            }
            catch (Exception exp)
            {
                MessageBox.Show("An error occurred loading the data. Restart the wizard.\nDetails : " + exp.Message,
                                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        public void ActionBack()
        {
            SMUIBaseLib.SMWzPageMetadata page = this.Tag as SMUIBaseLib.SMWzPageMetadata;
            page.m_panelCurrent.Visible = false;
            // Returns to whichever page the metadata recorded as previous.
            m_smWz.ShowWizardPage(page.m_wzPrev);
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
        /// False when Tag holds no page metadata or no next page has been recorded; true only when
        /// both exist.
        /// </summary>
        private bool IsNextSet
        {
            //Check if the next page is set
            get
            {
                SMUIBaseLib.SMWzPageMetadata page = this.Tag as SMUIBaseLib.SMWzPageMetadata;
                if (page == null)
                    return false;
                if (page.m_wzNext == null)
                    return false;
                return true;
            }
        }

        public void ActionHelp()
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-3B62C3F6-14E9-483C-9D43-555F8FB3FE44.html");

        }

        #endregion
    }
}
