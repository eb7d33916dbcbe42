/*
 * Wizard page that lists the SQL Server instances of the server being configured, one check box
 * each, and records which are marked. Load fills the list from the move page's instance data with
 * every item checked, and the two buttons check or clear all items. ActionNext copies each check
 * state into the matching entry by position before moving on. Initialize must run before Load,
 * which reaches the move page through m_Wizard.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    public partial class SMSQLWzConfigSCSI : UserControl, ISMWizardPage
    {
        public SMSQLAgent                   m_Agent;
        public SMSQLConfigWiz               m_Wizard;
        /// <summary>
        /// Instance data read from the move page on Load; its pDbs entries are paired with list
        /// items by position.
        /// </summary>
        public GaldaLor.SnapManager.SMSQLServices.SmSqlInstances
                                          m_pNewSvr;

        protected SMWizBase                 m_smWz;

        public SMSQLWzConfigSCSI( SMSQLAgent sqlAgent )
        {

            m_Agent = sqlAgent;            
            InitializeComponent();
            SMWzPageMetadata smWzPageMetadata = new SMWzPageMetadata( this );
            this.Tag = smWzPageMetadata;
        }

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
                return SMSQLResource.W_CONFIG_SCSI;
            }
        }

        public String PageTitle
        {
            get
            {
                return SMSQLResource.RES_SNAPMGR_CONFIG_ISCSI_DEPENDENCY;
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

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMSQLConfigWiz;             
        }

        public void ActionNext()
        {
            try
            {
                // Item i must describe pDbs[i]. Load builds the list in the same order from
                // cInstances entries, so the pairing holds as long as m_pNewSvr is not changed
                // between Load and this call.
                for (int i = 0; i < m_pNewSvr.cInstances; i++)
                {
                    m_pNewSvr.pDbs[i].bAddiSCSI = lstSQLInstances.Items[i].Checked;
                }
                SMWzPageMetadata mySelfInfo = Tag as SMWzPageMetadata;
                // A next page already recorded in the metadata is shown again instead of being
                // added a second time; otherwise the mail notification page is added after this
                // one.
                if (mySelfInfo.m_wzNext != null)
                {
                    mySelfInfo.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(mySelfInfo.m_wzNext);
                }
                else
                {
                    mySelfInfo.m_panelCurrent.Visible = false;
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlMailNotification);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the loop or navigation lands here, and the page stays open after
                // the message unless its panel was already hidden.
                MessageBox.Show("An error occurred loading configuration data. Restart the Configuration Wizard.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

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
            return false;
        }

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

        public void ActionHelp()
        {
            // Opens this page's topic in the compiled help file by its topic file name.
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-3B62C3F6-14E9-483C-9D43-555F8FB3FE44.html");
        }

        /// <summary>
        /// WinForms raises Load once, when the control is first shown, so revisiting the page keeps
        /// the user's check marks instead of rebuilding the list.
        /// </summary>
        private void SMSQLWzConfigSCSI_Load(object sender, EventArgs e)
        {
            SMSQLWzConfigMove page2 = m_Wizard.ctrlConfigMoveDB;
            m_pNewSvr = page2.m_pNewSvr;
            lstSQLInstances.Items.Clear();
            string instname;
            for (int i = 0; i < m_pNewSvr.cInstances; i++)
            {
                // Each label shows server and service name; e.g. server SQL1 with no service name
                // gives "((SQL1) (Not running))".
                instname = string.Format("(({0}) ({1}))", m_pNewSvr.pDbs[i].wszServer, m_pNewSvr.pDbs[i].wszServiceName != null ? m_pNewSvr.pDbs[i].wszServiceName : "Not running");
                ListViewItem item = lstSQLInstances.Items.Add(instname);
                // Every instance starts checked, so pressing Next without changes sets bAddiSCSI
                // true for all of them.
                item.Checked = true;
            }
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lstSQLInstances.Items.Count; i++)
            {
                lstSQLInstances.Items[i].Checked = true;
            }
        }

        private void btnUnselect_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lstSQLInstances.Items.Count; i++)
            {
                lstSQLInstances.Items[i].Checked = false;
            }
        }


    }
}
