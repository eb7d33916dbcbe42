/*
 * Provides the wizard page that asks whether a transaction log backup follows the full database
 * backup; the backup, clone and replica wizards all use it. The m_bClone and m_bReplica flags
 * decide which wizard object Initialize stores and whose backup data ActionNext writes. On load
 * the take-log option is preselected. ActionNext records the choice in m_bLogBackupAfter and adds
 * the next page: normally the delete-old-backups page, or the log-marking page for a federated
 * backup with a log backup chosen.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    public partial class SMSQLWzBackupTranLogs : UserControl, ISMWizardPage
    {

        // **********************************************************
        //
        // Class Data
        //
        // **********************************************************
        #region ClassData
        public SMSQLAgent        m_Agent;
        public SMSQLBackupWiz    m_Wizard;

        /// <summary>
        /// Must be set before Initialize, since both Initialize and ActionNext read it.
        /// </summary>
        public bool              m_bClone;
        public SMSQLCloneWiz     m_CWizard;

        /// <summary>
        /// Tested after m_bClone in ActionNext, so clone takes precedence there.
        /// </summary>
        public bool m_bReplica;
        public SMSQLAGReplicaWiz m_RWizard;
        protected SMWizBase      m_smWz;
        #endregion ClassData


        // **********************************************************
        //
        // Public Methods
        //
        // **********************************************************
        #region PublicMethods
        public SMSQLWzBackupTranLogs(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();

            // Create and wire in our Meta Data
            SMWzPageMetadata wzPage = new SMWzPageMetadata( this );
            // Tag carries the page metadata; ActionNext, ActionBack and IsNextSet cast it back to
            // reach this page's panel and neighbours.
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
            get
            {
                // Replica pages get the backup help ID, because only m_bClone is tested.
                if (m_bClone)
                    return SMSQLResource.W_CLONE_BACKUP_SETTINGS;
                else
                    return SMSQLResource.W_BACKUP_TRANLOGS;
            }
        }

        public string PageTitle
        {
            get
            {
                return "Back Up Transaction Log after Full Database Backup";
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
        /// Stores the wizard and casts it to the wizard types the flags call for; an as-cast yields
        /// null for a wizard of another type.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;

            if (m_bClone)
                m_CWizard = m_smWz as SMSQLCloneWiz;

            if (m_bReplica)
                m_RWizard = m_smWz as SMSQLAGReplicaWiz;
            else
                m_Wizard = m_smWz as SMSQLBackupWiz;
        }
        public void ActionNext()
        {
            try
            {
                // Picks the backup data with clone first, then replica, then the plain backup
                // wizard.
                SMSQLBackupData bkupData = null;

                if (m_bClone)
                    bkupData = m_CWizard.m_BackupData;
                else if (m_bReplica)
                    bkupData = m_RWizard.m_BackupData;
                else
                    bkupData = m_Wizard.m_BackupData;

                // Both radio states write the flag, so coming back to this page and pressing Next
                // again overwrites the earlier choice.
                if (rdTakeLogBackup.Checked)
                    bkupData.m_bLogBackupAfter = true;
                else
                    bkupData.m_bLogBackupAfter = false;

                // STEP 1) Hide this page
                SMWzPageMetadata curPage = (SMWzPageMetadata)this.Tag;
                curPage.m_panelCurrent.Visible = false;

                // Clone and replica always go on to their own delete-old-backups page.
                if (m_bClone)
                    m_smWz.AddtoWizard( this, m_CWizard.ctrlBackupDelOldBk );
                else if (m_bReplica)
                    m_smWz.AddtoWizard(this, m_RWizard.ctrlBackupDelOldBk);
                else
                {
                    // for federated availability databases backup log on primary is always true, the updateability for the federated 
                    // availability databases will be marked on the activeSecondary when that secondary is switchover to primary
                    if (rdTakeLogBackup.Checked && m_Wizard.m_BackupData.m_bFederated)
                        m_smWz.AddtoWizard(this, m_Wizard.ctrlBackupMarkTL);
                    else
                        m_smWz.AddtoWizard(this, m_Wizard.ctrlBackupDelOldBk);
                }
            }
            catch (Exception ex)
            {
				// Any exception thrown above is shown in a message box instead of propagating to
				// the wizard.
				MessageBox.Show("An error occurred loading configuration data. Restart the Configuration Wizard." +
					"\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Hides this page and shows the previous one from the metadata; the radio choice is not
        /// saved on the way back.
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
            // Opens a fixed topic of the compiled help file, the same for every wizard kind.
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-06269BCC-4199-4728-A92F-2D168204D3BA.html");
        }

        private void SMSQLWzBackupTranLogs_Load(object sender, EventArgs e)
        {
            // Both radios sit directly in this control, so checking this one clears rdNoLogBackup,
            // and the page opens with a log backup selected.
            rdTakeLogBackup.Checked = true;
        }

        #endregion PublicMethods
    }
}
