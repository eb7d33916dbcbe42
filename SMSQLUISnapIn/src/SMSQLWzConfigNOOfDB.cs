/*
 * Wizard page that lets the user set how many databases on one volume are backed up at once.
 * Initialize must run before the Load event. Load reads the current limit from the move page of
 * the owning SMSQLConfigWiz and shows it in the text box. ActionNext writes the edited value back
 * to the same place and then adds the SnapInfo type page after this one.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;
using SMSQLClientCommon;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    public partial class SMSQLWzConfigNOOfDB : UserControl, ISMWizardPage
    {
        /// <summary>
        /// Null if the wizard passed to Initialize is not an SMSQLConfigWiz; Load and ActionNext
        /// both dereference it.
        /// </summary>
        public SMSQLConfigWiz       m_Wizard;
        /// <summary>
        /// Limit shown and saved by this page; it is set on Load and kept when the typed text does
        /// not parse.
        /// </summary>
        public int                  m_nMaxDbJob;
        public bool                 m_bModifyThread;
        public bool                 m_bModified;

        protected SMWizBase         m_smWz;

        public SMSQLWzConfigNOOfDB( SMSQLAgent smsqlAgent )
        {
            InitializeComponent();

            // The metadata in Tag carries the panel and the previous and next pages that
            // ActionNext, ActionBack and IsNextSet read back.
            SMWzPageMetadata smWzPageMetadata = new SMWzPageMetadata( this );
            this.Tag = smWzPageMetadata;
            m_bModifyThread = false;
        }

        // ISMWizardPage

        public SMWizBase WzBase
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

        public String NavigationID
        {
            get
            {
                return SMSQLResource.W_CONFIG_N_DB;
            }
        }

        public String PageTitle
        {
            get
            {
                return String.Empty;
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

        public void Initialize( SMWizBase smWz )
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMSQLConfigWiz;
        }

        public void ActionNext()
        {
            try
            {
                int nMaxDbJob;
                // On a parse failure the value from Load stays, e.g. text "abc" after a stored 0
                // saves 255; any integer TryParse accepts is saved unchanged.
                if (int.TryParse(textDBs.Text, out nMaxDbJob))
                    m_nMaxDbJob = nMaxDbJob;
                m_Wizard.ctrlConfigMoveDB.m_pNewSvr.nMaxDbJob = m_nMaxDbJob;
                SMWzPageMetadata mySelfInfo = Tag as SMWzPageMetadata;
                SmSqlInstances pNewSvr = m_Wizard.ctrlConfigMoveDB.m_pNewSvr;
                // Each database's lNewMaxWorkThread is set equal to its current lMaxWorkThread;
                // this step is skipped when the array is empty.
                if (false == SmSqlHelper.IsArrayEmpty(pNewSvr.pDbs))
                {
                    foreach (SmSqlDatabases db in pNewSvr.pDbs)
                    {
                        db.lNewMaxWorkThread = db.lMaxWorkThread;
                    }
                }

                // The page is hidden only after everything above succeeded; if any step throws,
                // the catch shows the message and the page stays visible.
                mySelfInfo.m_panelCurrent.Visible = false;
                m_smWz.AddtoWizard(this, m_Wizard.ctrlSnapInfoType);
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred loading configuration data. Restart the Configuration Wizard.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns to the page recorded as previous in the Tag metadata.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata mySelfInfo = Tag as SMWzPageMetadata;
            mySelfInfo.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(mySelfInfo.m_wzPrev);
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
        /// True only when the Tag metadata exists and names a next page.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMWzPageMetadata mySelfInfo = Tag as SMWzPageMetadata;
                if (mySelfInfo == null)
                    return false;
                if (mySelfInfo.m_wzNext == null)
                    return false;
                return true;
            }
        }

        #region help
        public void ActionHelp()
        {
        }
        #endregion

        private void SMSQLWzConfigNOOfDB_Load(object sender, EventArgs e)
        {
            m_nMaxDbJob = m_Wizard.ctrlConfigMoveDB.m_pNewSvr.nMaxDbJob;
            // A stored 0 is shown as 255, and ActionNext then saves 255 unless the user enters
            // another number.
            if (m_nMaxDbJob == 0)
            {
                m_nMaxDbJob = 255;
            }
            textDBs.Text = m_nMaxDbJob.ToString();
        }

    }
}
