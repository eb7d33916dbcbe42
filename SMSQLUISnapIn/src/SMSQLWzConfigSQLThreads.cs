/*
 * Wizard page that lists SQL Server instances with their current worker-thread value and a
 * recommended new one, and writes the chosen values into a server object it shares with the
 * wizard's move-database page. Initialize must run first to attach the wizard. The Load event then
 * calls InitializeControl, which asks the agent's service for per-instance counts and fills the
 * list. The edit and apply-all buttons change only the list text. ActionNext copies that text back
 * into the shared object and moves to the next page.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;
using System.ServiceModel;
using GaldaLor.SnapManager.SMSQLServices;


namespace SMSQLUISnapIn
{
    public partial class SMSQLWzConfigSQLThreads : UserControl, ISMWizardPage
    {
        #region _members

        /// <summary>
        /// Supplies the service proxy and the validation list used when the page asks the server
        /// for counts.
        /// </summary>
        public SMSQLAgent m_Agent = null;
        public SMSQLConfigWiz m_Wizard = null;
        public bool m_bUseCtrlFile = false;
        /// <summary>
        /// The same object the move-database page holds, reached by reference, so the
        /// lNewMaxWorkThread values set here are seen by later pages.
        /// </summary>
        public SmSqlInstances m_pNewSvr = null;
 
        protected SMWizBase m_smWz = null;        

        #endregion

        #region _constructors

        /// <summary>
        /// The SMWzPageMetadata stored in Tag is what ActionNext and ActionBack read for the
        /// current panel and the previous and next pages.
        /// </summary>
        public SMSQLWzConfigSQLThreads(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();
            SMWzPageMetadata pgData = new SMWzPageMetadata(this);
            this.Tag = pgData;
        }

        #endregion

        #region _properties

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

        public string NavigationID
        {
            get
            {
                return SMSQLResource.W_CONFIG_N_DB; 
            }
        }

        public string PageTitle
        {
            get
            {
                return string.Empty;
            }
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
        
        #region _events

        /// <summary>
        /// True only when Tag holds page metadata whose next page has been set.
        /// </summary>
        private bool IsNextSet
        {
            // Has the next pannel ever been set?
            get
            {
                SMWzPageMetadata pgData = this.Tag as SMWzPageMetadata;
                if(pgData == null)
                    return false;
                if(pgData.m_wzNext == null)
                    return false;

                return true;
            }
        }

        #endregion

        #region _methods

        public void Initialize(SMWizBase smWz)
        {
            // Must be called before the page loads, because InitializeControl reads m_Wizard.
            // m_Wizard stays null when smWz is not an SMSQLConfigWiz.
            m_smWz = smWz;
            m_Wizard = m_smWz as SMSQLConfigWiz; 
        }

        public bool InitializeControl()
        {
            m_pNewSvr = m_Wizard.ctrlConfigMoveDB.m_pNewSvr;

            // Read before the service call, so the cap uses the nMaxDbJob value from before
            // GetConcurrentMaxDbCount updates m_pNewSvr.
            int nMaxConcurrentVolJob = m_pNewSvr.nMaxDbJob;
            try
            {
                // Passed by ref so the service can fill per-instance counts. On any failure the
                // page shows a message and returns false with the list left empty.
                m_Agent.ServiceProvider.config.GetConcurrentMaxDbCount(ref m_pNewSvr, m_Agent.m_Data.m_pVldList);
            }
            catch (FaultException<SmException> fEx)
            {
                MessageBox.Show("Failed to get information from server. Details: " + fEx.Message
                        , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
            catch (Exception exp)
            {
                MessageBox.Show("Failed to get information from server. Details: " + exp.Message
                        , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            int nRecommended;
            ListViewItem lvi;
            int nMaxVolDbCount;
            // Entries with a null server name get no row, so a row's position can differ from its
            // pDbs index.
            for (int i = 0; i < m_pNewSvr.cInstances; ++i)
            {
                if(m_pNewSvr.pDbs[i].wszServer != null)
                {
                    lvi = lvInstances.Items.Add(m_pNewSvr.pDbs[i].wszServer); 
                    if (m_pNewSvr.pDbs[i].wszServiceName != null)    
                    {
                        lvi.SubItems.Add(String.Format("{0}", m_pNewSvr.pDbs[i].lMaxWorkThread));
                        // Base value before the per-volume increase. The count is capped at
                        // nMaxConcurrentVolJob and then scaled by band. For example, 40 gives
                        // 255+20=275. A count of 80 gives 255+80=335. A count of 120 capped at 100
                        // gives 255+300=555. A count of 30 or less adds nothing.
                        nRecommended = 255;
                        nMaxVolDbCount = (int)m_pNewSvr.pDbs[i].lMaxVolDbCount;
                        if (nMaxVolDbCount > nMaxConcurrentVolJob)
                            nMaxVolDbCount = nMaxConcurrentVolJob;
                        if(30 < nMaxVolDbCount && nMaxVolDbCount < 65)
                            nRecommended += nMaxVolDbCount/2;
                        else if (65 <= nMaxVolDbCount && nMaxVolDbCount < 100)
                            nRecommended += nMaxVolDbCount;
                        else if (100 <= nMaxVolDbCount && nMaxVolDbCount < 150)
                            nRecommended += nMaxVolDbCount*3;
                        else if (150 <= nMaxVolDbCount)
                            nRecommended += nMaxVolDbCount*4;
                        // If no increase was added and the instance currently reports 0, the
                        // recommendation stays 0 rather than 255.
                        if(nRecommended == 255 && m_pNewSvr.pDbs[i].lMaxWorkThread == 0)
                            nRecommended = 0;
                        // Stored now so pDbs holds a value even if the user never edits it.
                        // ActionNext later overwrites it with whatever the list shows.
                        m_pNewSvr.pDbs[i].lNewMaxWorkThread = nRecommended;
                        lvi.SubItems.Add(String.Format("{0}", nRecommended));   
                    }
                    else
                    {
                        // Instances with no service name get text in both value columns;
                        // ActionNext and the edit and apply-all buttons parse these columns as
                        // integers and pass over values that are not numbers.
                        lvi.SubItems.Add("Not running");
                        lvi.SubItems.Add("Not running");
                    }
                    // Row-to-entry link that ActionNext uses to find the right pDbs slot.
                    lvi.Tag = i;
                }
            }
            return true;
        }

        public void ActionNext()
        {
            try
            {
                for (int i = 0; i < lvInstances.Items.Count; ++i)
                {
                    // Copies the displayed, possibly edited, values back through each row's Tag
                    // index into pDbs; rows whose value is not numeric are skipped.
                    int nNewThreads;
                    if (int.TryParse(lvInstances.Items[i].SubItems[2].Text, out nNewThreads))
                        m_pNewSvr.pDbs[(int)lvInstances.Items[i].Tag].lNewMaxWorkThread = nNewThreads;
                }

                // Show the next page.
                SMWzPageMetadata pgData = this.Tag as SMWzPageMetadata;
                // Tag is assumed to hold page metadata; if it does not, the catch below reports
                // the error.
                pgData.m_panelCurrent.Visible = false;

                // Has the next pannel ever been set?
                if (pgData.m_wzNext != null)
                {
                    pgData.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(pgData.m_wzNext);
                }
                else
                {
                    pgData.m_panelCurrent.Visible = false;
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlSnapInfoType); 
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An Error occurred loading the Configuration data. Please try restarting the Wizard.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        public void ActionBack()
        {
            // Relies on Tag holding metadata with a previous page set by the wizard.
            SMWzPageMetadata pgData = this.Tag as SMWzPageMetadata;
            pgData.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(pgData.m_wzPrev);

            return;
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
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Needs a selected row. Rows showing "Not running" fail the parse below and return
            // without opening the dialog.
            if (lvInstances.SelectedItems.Count == 0)
                return;
            SMSQLSQLThreadEditDlg dlg = new SMSQLSQLThreadEditDlg();
            dlg.m_strInstance = lvInstances.SelectedItems[0].Text;
            int nCurrThread, nNewThreads;
            if (!int.TryParse(lvInstances.SelectedItems[0].SubItems[1].Text, out nCurrThread)
                || !int.TryParse(lvInstances.SelectedItems[0].SubItems[2].Text, out nNewThreads))
                return;
            dlg.m_nCurrThread = nCurrThread;
            dlg.m_nNewThreads = nNewThreads;
            // Only the list text changes on OK. pDbs is updated when ActionNext runs.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                lvInstances.SelectedItems[0].SubItems[2].Text = dlg.m_nNewThreads.ToString();
            }
        }

        private void btnApplyAll_Click(object sender, EventArgs e)
        {
            // Copies the selected row's new-value text to every row. Rows that showed "Not
            // running" in that column then hold a number, which ActionNext writes back.
            if (lvInstances.SelectedItems.Count == 0)
                return;
            int nSelThreads;
            if (!int.TryParse(lvInstances.SelectedItems[0].SubItems[2].Text, out nSelThreads))
                return;
            for (int i = 0; i < lvInstances.Items.Count; ++i)
            {
                lvInstances.Items[i].SubItems[2].Text = lvInstances.SelectedItems[0].SubItems[2].Text;
            }
        }

        private void SMSQLWzConfigSQLThreads_Load(object sender, EventArgs e)
        {
            // The list is filled when the page is first shown, so Initialize must already have
            // attached the wizard by then.
            InitializeControl();
        }

        #endregion
    }



}
