/*
 * Builds a read-only summary of the configuration wizard's choices each time the page is shown,
 * reading state that other pages left on the wizard object: the SnapInfo type page, the single and
 * per-database SnapInfo pages, the start page, the control file page and the move-database page.
 * The chosen SnapInfo layout and the validity flag end up in public fields for the wizard to read.
 * Initialize must run before OnActivatePage, because every other page is reached through m_Wizard,
 * which Initialize sets.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Last page of the configuration wizard: a summary of the new configuration. It marks the
    /// configuration valid when there is something to apply (the databases to move, or a control
    /// file) and hands the wizard the new SnapInfo layout (m_pNewMDbs). Finish is run by the wizard.
    /// </summary>
    public partial class SMSQLWzConfigFinish : UserControl, ISMWizardPage
    {
        /// <summary>
        /// Supplies the server name for the summary's heading and the verification server name for
        /// its last line.
        /// </summary>
        public SMSQLAgent m_Agent;
        public SMSQLConfigWiz m_Wizard;
        protected SMWizBase m_smWz;

        /// <summary>
        /// True once the summary found a configuration to apply.
        /// </summary>
        public bool m_bValid = false;
        /// <summary>
        /// Null when neither SnapInfo page produced a layout and no control file supplied one.
        /// </summary>
        public GaldaLor.SnapManager.SMSQLServices.SmSqlSnapInfosMultiDbPerDisk m_pNewMDbs;

        public SMSQLWzConfigFinish(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();
            // The metadata in Tag gives ActionBack the previous page and this page's panel.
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
            get { return SMSQLResource.W_CONFIG_FINISH; }
        }

        public string PageTitle
        {
            get { return string.Empty; }
        }

        public void OnActivatePage()
        {
            // Cleared before the try, so an exception anywhere below leaves the page empty and not
            // valid.
            m_bValid = false;
            txtConfirm.Text = string.Empty;
            try
            {
                // The SnapInfo layout comes from whichever SnapInfo page was used, else from the control file.
                m_pNewMDbs = m_Wizard.ctrlSnapInfoType.rdSingle.Checked ? m_Wizard.ctrlSingleSnapInfo.m_pNewMDbs : m_Wizard.ctrlConfigDBDSIF.m_pNewMDbs;
                // The control file is consulted only when the chosen SnapInfo page gave nothing,
                // so a layout built on a page wins over an imported one.
                if (m_pNewMDbs == null && m_Wizard.ctrlConfigStart.m_bUseCtrlFile)
                    m_pNewMDbs = m_Wizard.ctrlConfigImpExp.m_pNewMDBs;

                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("SnapManager for SQL Server configuration of " + m_Agent.m_strServer);
                sb.AppendLine();
                if (m_Wizard.ctrlConfigStart.m_bUseCtrlFile)
                    sb.AppendLine("Settings imported from a control file.");
                // Instances whose databases are being moved; null when no move was set up, and
                // then no server blocks are printed.
                GaldaLor.SnapManager.SMSQLServices.SmSqlInstances pNewSvr = m_Wizard.ctrlConfigMoveDB.m_pNewSvr;
                if (pNewSvr != null && pNewSvr.pDbs != null)
                {
                    // Both loops run by the count fields cInstances and cDBs rather than array
                    // lengths; for example two instances with three and one databases print two
                    // server blocks with three and one database lines.
                    for (int i = 0; i < pNewSvr.cInstances; i++)
                    {
                        sb.AppendLine("SQL Server: " + pNewSvr.pDbs[i].wszServer);
                        sb.AppendLine("  SnapInfo directory: " + pNewSvr.pDbs[i].wszDefaultSIF);
                        for (int j = 0; j < pNewSvr.pDbs[i].cDBs; j++)
                        {
                            sb.AppendLine("  Database: " + pNewSvr.pDbs[i].pDb[j].wszDbName);
                        }
                    }
                }
                sb.AppendLine();
                sb.AppendLine("Verification server: " + m_Agent.m_Data.m_strMountSvrName);
                txtConfirm.Text = sb.ToString();
                // Valid only when databases are being moved or a control file is in use; with
                // neither, the summary is still shown but m_bValid stays false.
                m_bValid = (pNewSvr != null) || m_Wizard.ctrlConfigStart.m_bUseCtrlFile;
            }
            catch (Exception ex)
            {
                // The summary text and m_bValid keep the empty and false values set at the top of
                // the method.
                MessageBox.Show("An error occurred while updating summary information. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public bool ShowHelp { get { return true; } }
        public bool ShowBack { get { return true; } }
        /// <summary>
        /// Next is hidden because this is the last page; Finish is offered instead.
        /// </summary>
        public bool ShowNext { get { return false; } }
        public bool ShowFinish { get { return true; } }
        public bool ShowCancel { get { return true; } }

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            // If smWz is not an SMSQLConfigWiz, m_Wizard is null and OnActivatePage ends in its
            // error message.
            m_Wizard = m_smWz as SMSQLConfigWiz;
        }

        public void ActionNext()
        {

        }

        /// <summary>
        /// Hides this page's panel before showing the previous page recorded in the metadata;
        /// nothing on this page is saved.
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

        /// <summary>
        /// Returns true with no checks of its own.
        /// </summary>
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
