using System;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// First page of the restore wizard: where the backups come from. Backups of this server and of
    /// a named other server are listed on the backup page; unmanaged media first asks for the
    /// SnapInfo folder that holds them.
    /// </summary>
    public partial class SMSQLWzRstrSrcServer : UserControl, ISMWizardPage
    {
        public SMSQLAgent m_Agent;
        public SMSQLRstrWiz m_Wizard;
        protected SMWizBase m_smWz;

        /// <summary>
        /// The source type the backup page last loaded its tree for.
        /// </summary>
        public SMRestoreType eRestoreType = SMRestoreType.eUndefined;

        public SMSQLWzRstrSrcServer(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();
            this.Tag = new SMWzPageMetadata(this);
        }

        /// <summary>
        /// The source type chosen on this page.
        /// </summary>
        public SMRestoreType RestoreType
        {
            get
            {
                if (rdArchieve.Checked)
                    return SMRestoreType.eUnManagedMedia;
                if (rdOtherServer.Checked)
                    return SMRestoreType.eDifferentServer;
                return SMRestoreType.eSameServer;
            }
        }

        #region ISMWizardPage Members

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public string NavigationID
        {
            get { return SMSQLResource.W_RSTR_SRC_SERVER; }
        }

        public string PageTitle
        {
            get { return string.Empty; }
        }

        public void OnActivatePage()
        {
        }

        public bool ShowHelp { get { return true; } }
        public bool ShowBack { get { return false; } }
        public bool ShowNext { get { return true; } }
        public bool ShowFinish { get { return false; } }
        public bool ShowCancel { get { return true; } }

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMSQLRstrWiz;
        }

        /// <summary>
        /// Stores the chosen source in the restore data. A change of server or of source type marks
        /// the backup tree for reloading.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                string strHost = m_Agent.m_Data.m_strServerName;
                if (rdOtherServer.Checked)
                {
                    if (txtOtherServer.Text.Trim() == string.Empty)
                    {
                        MessageBox.Show("Enter the name of the server whose backups are to be restored.", SMSQLResource.MSG_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    strHost = txtOtherServer.Text.Trim();
                }

                SMSQLRestoreData rstData = m_Wizard.m_RstData;
                if (RestoreType != eRestoreType ||
                    string.Compare(rstData.m_strRestoreHost, strHost, true) != 0)
                {
                    rstData.m_bSqlServerRootChanged = true;
                }
                rstData.m_strRestoreHost = strHost;
                rstData.m_bRestoreFromOtherServer = rdOtherServer.Checked;
                rstData.m_bArchieve = rdArchieve.Checked;
                if (!rdArchieve.Checked)
                {
                    rstData.m_strSIFDir = string.Empty;
                }

                // The next page depends on the choice, so it is linked anew on every Next.
                SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
                md.m_panelCurrent.Visible = false;
                if (rdArchieve.Checked)
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlRstrUnmanagedSrc);
                else
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlRstrDBs);
            }
            catch (Exception ex)
            {
                MessageBox.Show("An Error occurred loading the restore data. Please try restarting the Wizard.\nDetails : " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void ActionBack()
        {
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
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-BAEAEEE5-2FBB-4F8B-943A-0D982684D3B4.html");
        }

        #endregion

        private void rdSource_CheckedChanged(object sender, EventArgs e)
        {
            txtOtherServer.Enabled = rdOtherServer.Checked;
        }
    }
}
