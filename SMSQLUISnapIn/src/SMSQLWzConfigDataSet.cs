/*
 * A wizard page where the user picks which databases of the target server get a dataset and
 * chooses one policy for them, then writes the dataset name and policy onto each database object.
 * Initialize must run first, because every later step reads the wizard, and through it the
 * move-database page's server info, which is re-read into m_pSqlInfo on each call. Activation
 * loads the checklist, InitializeDataSetInfo fills the policy combo, and ActionNext runs
 * ProcessData before moving on. Navigation uses the page metadata kept in Tag.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using GaldaLor.SnapManager.SMSQLServices;
using SMSQLUISnapIn.Resources;
using SMSQLClientCommon;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    public partial class SMSQLWzConfigDataSet : UserControl, ISMWizardPage
    {
        #region SMWizPageIF_IMPL Definition

        /// <summary>
        /// Wizard host that ActionNext and ActionBack navigate through; it is set by Initialize or
        /// by the WzBase setter.
        /// </summary>
        protected SMWizBase m_smWz = null;

        public SMWizBase WzBase
        {
            set { m_smWz = value; }
            get { return m_smWz; }
        }

        public string NavigationID
        {
            get { return SMSQLResource.W_CONFIG_DATASET; }
        }

        public string PageTitle
        {
            get
            {
                return "Configure Backup Archival Policy";
            }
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

        public SMSQLAgent m_Agent = null;
        public SMSQLConfigWiz m_Wizard = null;
        public SmSqlInstances m_pSqlInfo = null;
        /// <summary>
        /// GetDataSetName fills {0} with a host name, so host "SQL01" gives
        /// "SnapMgr_SQLServer_SQL01".
        /// </summary>
        static string _dataset = "SnapMgr_SQLServer_{0}";
        public bool bDataSetPageActivated = false;
        /// <summary>
        /// Set when the server's existing policy matched a combo entry; it keeps the combo locked
        /// even when the skip checkbox is cleared.
        /// </summary>
        bool bPolicyAlreadyCreated = false;
        /// <summary>
        /// SetActive loads the checklist only while this is true and then clears it, so the user's
        /// checks survive moving back and forth; setting it true forces a fresh load on the next
        /// activation.
        /// </summary>
        public bool bNeedReload = true; 

        /// <summary>
        /// InitializeComponent must run before the ItemCheck hookup because it creates the list.
        /// The metadata placed in Tag names this page as the current panel for ActionNext,
        /// ActionBack and IsNextSet.
        /// </summary>
        public SMSQLWzConfigDataSet(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();

            this.checkedListBoxDbs.ItemCheck += new ItemCheckEventHandler(checkedListBoxDbs_ItemCheck);
            // DropDownList stops the user from typing free text, so SelectedItem is either a
            // loaded policy name or null.
            this.comboBoxPolicy.DropDownStyle = ComboBoxStyle.DropDownList;

            SMWzPageMetadata data = new SMWzPageMetadata(this);
            data.m_panelCurrent = this;
            this.Tag = data;
        }

        /// <summary>
        /// ItemCheck fires before the item's state changes, so e.NewValue is the pending state. The
        /// handler detaches itself so that check changes the helper makes do not re-enter it. The
        /// finally block reattaches it even if the helper throws, and errors are swallowed so the
        /// click still takes effect.
        /// </summary>
        private void checkedListBoxDbs_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            try
            {
                checkedListBoxDbs.ItemCheck -= new ItemCheckEventHandler(checkedListBoxDbs_ItemCheck);

                bool bNewState = false;
                if (e.NewValue == CheckState.Checked)
                {
                    bNewState = true;
                }

                // Only Checked takes the check path; a pending Indeterminate state is handled as
                // an uncheck.
                if (bNewState)
                {
                    SmSqlDataSetHelper.HandleCheckEvent(checkedListBoxDbs, e);
                }
                else
                {
                    SmSqlDataSetHelper.HandleUnCheckEvent(checkedListBoxDbs, e);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                checkedListBoxDbs.ItemCheck += new ItemCheckEventHandler(checkedListBoxDbs_ItemCheck);
            }
        }

        #region ISMWizardPage Members

        /// <summary>
        /// m_Wizard is null when smWz is not an SMSQLConfigWiz, and SetActive,
        /// InitializeDataSetInfo, GetDataSetName and ProcessData all read it.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMSQLConfigWiz;
        }

        #endregion

        /// <summary>
        /// Errors are shown as warnings instead of propagating to the wizard; the second catch
        /// covers throws that are not Exception objects.
        /// </summary>
        public void OnActivatePage()
        {
            try
            {
                bDataSetPageActivated = true;
                SetActive();
            }
            catch (Exception eX)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while initializing Dataset Policy configuration information.", eX, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while initializing Dataset Policy configuration information.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Takes the server info from the move page and disables the whole page when datasets are
        /// not possible. Otherwise it loads the wizard's policy list and fills the combo,
        /// preselecting the server's current policy.
        /// </summary>
        public void InitializeDataSetInfo()
        {
            try
            {
                SMSQLWzConfigMove pCTRL = m_Wizard.ctrlConfigMoveDB;

                if (pCTRL == null || pCTRL.m_pNewSvr == null)
                {
                    MessageBox.Show("Error: The SQL Server information is null/empty.", "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                m_pSqlInfo = pCTRL.m_pNewSvr;

                // A disabled page returns here, before the combo is filled.
                if (!m_pSqlInfo.bDataSetPossible)
                {
                    this.Enabled = false;
                    return;
                }

                this.Enabled = true;

                if (m_pSqlInfo == null || m_pSqlInfo.pDbs == null)
                {
                    MessageBox.Show("Error: The SQL Server information is null/empty.", "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                String strPolicy = string.Empty;
                m_Wizard.LoadDataSetPolicies();

                strPolicy = SmSqlDataSetHelper.GetPolicy(m_pSqlInfo);                

                // The combo is filled only while empty, so repeat calls add no duplicates. The
                // loop runs to nPolicyCount and indexes rgPolicy with it, so rgPolicy must hold at
                // least that many entries.
                if (comboBoxPolicy.Items.Count <= 0 && m_Wizard.lstPolicies != null &&
                        m_Wizard.lstPolicies.nPolicyCount > 0 && m_Wizard.lstPolicies.rgPolicy != null &&
                        m_Wizard.lstPolicies.rgPolicy.Length > 0)
                {
                    for (int i = 0; i < m_Wizard.lstPolicies.nPolicyCount; i++)
                    {
                        SmeDataSetPolicy pSmePol = m_Wizard.lstPolicies.rgPolicy[i];
                        if (pSmePol != null && !string.IsNullOrEmpty(pSmePol.strPolicyName))
                        {
                            comboBoxPolicy.Items.Add(pSmePol.strPolicyName);

                            // The match ignores case through ToLower. A match selects that entry,
                            // locks the combo and records that the policy exists; if several
                            // entries match, the last one stays selected.
                            if (!string.IsNullOrEmpty(strPolicy) &&
                                strPolicy.ToLower() == pSmePol.strPolicyName.ToLower())
                            {
                                comboBoxPolicy.SelectedItem = pSmePol.strPolicyName;
                                comboBoxPolicy.Enabled = false;
                                bPolicyAlreadyCreated = true;
                            }
                        }
                    }

                    // With no existing policy, the first item is chosen, then replaced by the
                    // first item whose name contains "Remote backups only" (case-sensitive). For
                    // example, with items "Daily" and "Remote backups only, weekly", the second is
                    // selected.
                    if (comboBoxPolicy.SelectedItem == null ||
                        string.IsNullOrEmpty(comboBoxPolicy.SelectedItem.ToString()))  //select the remote backups only policy, else the first Policy in the combo
                    {
                        comboBoxPolicy.SelectedItem = comboBoxPolicy.Items[0];

                        for (int index = 0; index < comboBoxPolicy.Items.Count; index++)
                        {
                            if (comboBoxPolicy.Items[index].ToString().Contains("Remote backups only"))
                            {
                                comboBoxPolicy.SelectedItem = comboBoxPolicy.Items[index];
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception eX)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while initializing Protection Manager Dataset/Policy information.", eX, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while initializing Protection Manager Dataset/Policy information.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Refreshes the server info and runs the helper's disk-ID, qtree-ID and SnapVault-flag
        /// steps on it every time the page is activated. The qtree IDs come from the move page's
        /// m_pVldList, and the steps run before the checklist is loaded.
        /// </summary>
        public void SetActive()
        {
            SMSQLWzConfigMove pCTRL = m_Wizard.ctrlConfigMoveDB;

            if (pCTRL == null || pCTRL.m_pNewSvr == null)
            {                
                return;
            }

            m_pSqlInfo = pCTRL.m_pNewSvr;
            int nNumMarkedForProt = 0; 

            SmSqlDataSetHelper.SetDatabasesShareSameDiskID(m_pSqlInfo, ref nNumMarkedForProt);
            SmSqlDataSetHelper.SetQTreeIDsInSqlInfo(m_pSqlInfo,  m_Wizard.ctrlConfigMoveDB.m_pVldList);
            SmSqlDataSetHelper.SetSnapVaultFlagInSqlInfo(m_pSqlInfo);
            if (bNeedReload)
            {
                SmSqlDataSetHelper.Load(checkedListBoxDbs, m_pSqlInfo);
                bNeedReload = false;
            }

            // The message is only informational; the method goes on to the SnapVault check with an
            // empty list.
            if (checkedListBoxDbs.Items.Count == 0)
            {
                MessageBox.Show("There is no database configured on the storage system that is available for archive.", SMSQLResources.MSG_TITLE, MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
            }
            // Runs on every activation, after any reload, so it also applies to a list kept from
            // an earlier visit.
            SmSqlDataSetHelper.HandleInvalidDatabasesForSnapVault(checkedListBoxDbs);
        }

        /// <summary>
        /// Uses the new server's host when it is known and falls back to the local machine name,
        /// then fills the _dataset pattern with it.
        /// </summary>
        public String GetDataSetName()
        {
            String strMachineName = Environment.MachineName;
            
            SMSQLWzConfigMove pCTRL = m_Wizard.ctrlConfigMoveDB;

            if (pCTRL != null && pCTRL.m_pNewSvr != null && !String.IsNullOrEmpty(pCTRL.m_pNewSvr.wszHost))
            {
                strMachineName = pCTRL.m_pNewSvr.wszHost;
            }

            String strDataSet = String.Format(_dataset, strMachineName);

            return strDataSet;
        }

        /// <summary>
        /// Returns false only when the user declines the no-policy prompt. Every other path, caught
        /// exceptions included, returns true, so the wizard advances. When the skip box is checked,
        /// nothing is written and values set on an earlier pass stay on the databases.
        /// </summary>
        public bool ProcessData()
        {
            try
            {
                if (checkSkipDataSets.Checked)
                {
                    return true;
                }

                SMSQLWzConfigMove pCTRL = m_Wizard.ctrlConfigMoveDB;

                if (pCTRL == null || pCTRL.m_pNewSvr == null)
                {
                    return true;
                }

                m_pSqlInfo = pCTRL.m_pNewSvr;

                // With no instances or database lists there is nothing to annotate, so the page
                // lets navigation continue.
                if (m_pSqlInfo.cInstances <= 0 ||
                        m_pSqlInfo.pDbs == null ||
                        m_pSqlInfo.pDbs.Length <= 0)
                {
                    return true;
                }

                String strPolicy = string.Empty;
                // SelectedItem is null when nothing is chosen, and the as-cast then yields null.
                String strPol = comboBoxPolicy.SelectedItem as String;
                
                if (!String.IsNullOrEmpty(strPol))
                {
                    strPolicy = strPol;
                }
                else
                {
                    // Answering Yes continues with strPolicy left empty, so selected databases
                    // receive an empty policy string.
                    if (DialogResult.Yes != MessageBox.Show("Select a policy for datasets, or the default backup policy will be used.\n\nDo you want to continue?",
                                        SMSQLResources.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                    {
                        return false;
                    }
                }

                // cInstances bounds the index into pDbs, and cDBs bounds the index into pDb; null
                // entries and unnamed databases are skipped.
                for (int i = 0; i < m_pSqlInfo.cInstances; i++)
                {
                    SmSqlDatabases pDbs = m_pSqlInfo.pDbs[i];

                    if (pDbs == null)
                    {
                        continue;
                    }

                    for (int j = 0; j < pDbs.cDBs; j++)
                    {
                        SmSqlDatabase pDb = pDbs.pDb[j];

                        if (pDb == null || String.IsNullOrEmpty(pDb.wszDbName))
                        {
                            continue;
                        }

                        // Selected databases get the dataset name and policy. Unselected ones get
                        // both set to null, clearing any choice from an earlier pass.
                        bool bSelected = SmSqlDataSetHelper.IsSelectedforProtection(checkedListBoxDbs, pDb);

                        if (bSelected)
                        {
                            pDb.wszDataSet = GetDataSetName();
                            pDb.wszDataSetPolicy = strPolicy;
                        }
                        else
                        {
                            pDb.wszDataSet = null;
                            pDb.wszDataSetPolicy = null;
                        }
                    }
                }
            }
            catch (Exception eX)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while processing Protection Manager Dataset/Policy information.", eX, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while processing Protection Manager Dataset/Policy information.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return true;
        }

        /// <summary>
        /// Hides this panel and shows the recorded next page. If none is recorded yet, the
        /// repository-share page is added after this one. A false result from ProcessData leaves
        /// the user on this page.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                //process and save data, then navigate to next wz page
                if (!ProcessData())
                {
                    return;
                }

                SMWzPageMetadata metadata = this.Tag as SMWzPageMetadata;
                metadata.m_panelCurrent.Visible = false;
                if (metadata.m_wzNext != null)
                {
                    m_smWz.ShowWizardPage(metadata.m_wzNext);
                }
                else
                {
                    m_smWz.AddtoWizard(
                                this,
                                m_Wizard.ctrlConfigRepositoryShare
                    );
                }
            }
            catch (Exception eX)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occurred while processing the dataset configuration information. Please retry the operation.", eX, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Going back runs no processing, so nothing is written to the databases; the checklist
        /// keeps its state because it is not reloaded.
        /// </summary>
        public void ActionBack()
        {
            //hide panel, then navigate to previous wz page
            SMWzPageMetadata metadata = this.Tag as SMWzPageMetadata;
            metadata.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(metadata.m_wzPrev);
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
        /// True only when Tag holds page metadata with a next page recorded.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMWzPageMetadata data2 = this.Tag as SMWzPageMetadata;
                if (data2 == null)
                {
                    return false;
                }
                if (data2.m_wzNext == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Opens the given topic of the compiled help file, with this control as the parent.
        /// </summary>
        public void ActionHelp()
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-D6F0DD8F-3E54-465E-B141-726639AFB1B5.html");
        }

        /// <summary>
        /// The helper checks every item in the list; the ItemCheck handler stays attached while it
        /// does so.
        /// </summary>
        private void buttonSelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                SmSqlDataSetHelper.HandleCheckAll(checkedListBoxDbs, true);
            }
            catch (Exception eX)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occurred while selecting all databases. Please retry the operation.", eX, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public void buttonUnSelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                SmSqlDataSetHelper.HandleCheckAll(checkedListBoxDbs, false);
            }
            catch (Exception eX)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occurred while unselecting all databases. Please retry the operation.", eX, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void SMEWzConfigDataSet_Load(object sender, EventArgs e)
        {

        }

        private void comboBoxPolicy_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void checkedListBoxSGs_Click(object sender, EventArgs e)
        {
        }

        private void checkedListBoxDbs_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void labelSGSelection_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Checking skip disables the list and both buttons; clearing it enables them again. The
        /// combo follows the same rule unless an existing policy was found, in which case it stays
        /// disabled.
        /// </summary>
        private void checkSkipDataSets_CheckedChanged(object sender, EventArgs e)
        {
            bool bEnabled = !checkSkipDataSets.Checked;

            checkedListBoxDbs.Enabled = bEnabled;
            buttonSelectAll.Enabled = bEnabled;
            buttonUnSelectAll.Enabled = bEnabled;

            if (!bPolicyAlreadyCreated)
            {
                comboBoxPolicy.Enabled = bEnabled;
            }
        }
    }
}
