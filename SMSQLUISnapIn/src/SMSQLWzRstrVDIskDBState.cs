/*
 * Lets the user pick the state a restored or cloned database is left in (operational, not
 * operational, or read-only with an undo file) and pick which databases are recovered, inside
 * either the restore wizard or the clone wizard. m_bClone selects the wizard, and Initialize must
 * run after it is set, because only the matching wizard field gets filled.
 * InitializeStateCloneOrRestore copies the active wizard's provider, restore data, database page
 * and recovery array into fields, on both Load and every activation. OnActivatePage then rebuilds
 * the grid when the database tree or the vdisk selection has changed. Radio, grid and browse
 * events go to SMSQLRestoreRecovery helpers, which update these controls, m_pbRecovery and
 * m_nRecoveryMode through ref. ActionNext stores the undo path in the wizard's restore data and
 * chooses the next page.
 */
using System;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    public partial class SMSQLWzRstrVDIskDBState : UserControl, ISMWizardPage
    {
        #region Member Variable Declarations

        public SMSQLAgent m_Agent = null;
        /// <summary>
        /// Initialize fills only one of m_Wizard and m_CWizard, chosen by m_bClone, and every
        /// branch here reads only the one that matches m_bClone.
        /// </summary>
        public SMSQLRstrWiz m_Wizard = null;
        public SMSQLCloneWiz m_CWizard = null;
        SMSQLWzRstrDBs m_ctrlRstrDBs = null;
        /// <summary>
        /// Set by SetData, then replaced by the provider's data set in
        /// InitializeStateCloneOrRestore whenever a provider exists.
        /// </summary>
        SmSqlDataSetInstances m_pDataSet = null;

        SMSQLRestoreProvider m_RstProvider = null;
        /// <summary>
        /// By-vdisk set for the provider's current instance, database, file group and full backup;
        /// it stays null when there is no provider or the database has no file group set. When it
        /// is non-null, BuildDatabaseList and SelectAllItems use it in preference to the clone
        /// path.
        /// </summary>
        SmSqlDataSetByVdisk m_pVdiskSet = null;
        SMSQLRestoreData m_RstData = null;
        /// <summary>
        /// Per-database recovery flags. This holds the same array object as the vdisk set or the
        /// clone wizard, so element changes made by the helpers are seen by the owning wizard too.
        /// </summary>
        bool[] m_pbRecovery = null;
        /// <summary>
        /// Written by the SMSQLRestoreRecovery radio and grid helpers through ref.
        /// </summary>
        public int m_nRecoveryMode = 0;
        /// <summary>
        /// Must be set before Initialize is called; Initialize, NavigationID, RestoreData and the
        /// page routing all branch on it.
        /// </summary>
        public bool m_bClone = false;

        #endregion 

        #region Base Constructors
        public SMSQLWzRstrVDIskDBState()
        {
            InitializeComponent();
            // ActionNext, ActionBack and IsNextSet read this metadata from Tag to get the page's
            // panel and its previous and next pages.
            SMWzPageMetadata wzMetaData = new SMWzPageMetadata(this);
			this.Tag = wzMetaData;
        }
        public SMSQLWzRstrVDIskDBState(SMSQLAgent agentIn)
        {
            m_Agent = agentIn;
            InitializeComponent();
            SMWzPageMetadata wzMetaData = new SMWzPageMetadata(this);
			this.Tag = wzMetaData;
        }

        public void SetAgent(SMSQLAgent m_agt)
        {
            m_Agent = m_agt;
        }

        public void SetData(SmSqlDataSetInstances m_SSDIs, string wszDbSIFDir)
        {
            m_pDataSet = m_SSDIs;

            // Load, and BuildDatabaseList in clone mode, can overwrite this text later.
            txtUndoStandbyFile.Text = wszDbSIFDir;
        }

        #endregion

        #region ISMCfgPage Members

        protected SMWizBase m_smWz = null;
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
                if (m_bClone)
                {
                    return SMSQLResource.W_CLONE_RESTORE_SETTINGS;
                }
                return SMSQLResource.W_RSTR_DBSTATE;
            }
        }

        public string PageTitle
        {
            get
            {
                return string.Empty;
            }
        }

        //Recall this page is vdisk selection has changed
        public bool ReloadForVDisk
        {
            // Reads the vdisk-selection-changed flag on the active wizard's transaction-log page;
            // if that page is missing, or the wizard field is null and throws, the result is
            // false.
            get
            {
                try
                {
                    SMSQLWzRstrTLs ctrlRstrTLs = null;
                    if (m_bClone)
                    {
                        ctrlRstrTLs = m_CWizard.ctrlRstrTLs;
                    }
                    else
                    {
                        ctrlRstrTLs = m_Wizard.ctrlRstrTLs;
                    }
                    if (ctrlRstrTLs == null)
                    {
                        return false;
                    }
                    return ctrlRstrTLs.bVDiskDBSelectionChange;
                }
                catch (System.Exception)
                {
                    return  false;
                }
                catch
                {
                    return false;
                }
            }
            // Writes the same flag; if the page is missing or the access throws, nothing happens.
            set
            {
                try
                {
                    SMSQLWzRstrTLs ctrlRstrTLs = null;
                    if (m_bClone)
                    {
                        ctrlRstrTLs = m_CWizard.ctrlRstrTLs;
                    }
                    else
                    {
                        ctrlRstrTLs = m_Wizard.ctrlRstrTLs;
                    }
                    if (ctrlRstrTLs == null)
                    {
                        return;
                    }
                    ctrlRstrTLs.bVDiskDBSelectionChange = value; 
                }
                catch (System.Exception)
                {
                }
                catch
                {
                }
                
            }
        }

        public SMSQLRestoreData RestoreData
        {
            get
            {
                // There is no null check, so this throws if the matching wizard was never set by
                // Initialize.
                if (m_bClone)
                {
                    return m_CWizard.m_RstData;
                }
                else
                {
                    return m_Wizard.m_RstData;
                }
            }
        }

        public void BuildDatabaseList()
        {
            // A by-vdisk set takes precedence. Clone mode without one builds the rows from the
            // clone wizard's database nodes and puts the returned SIF directory in the undo box.
            // Restore mode without one leaves the grid unchanged.
            if (m_pVdiskSet != null)
            {
                SMSQLRestoreRecovery.BuildList(m_pVdiskSet, ref lstDatabaseRecovery);
            }
            else if (m_bClone)
            {
                String wszSIFDir = String.Empty;
                SMSQLRestoreRecovery.BuildList(true, m_CWizard.m_lstDBNodes, ref lstDatabaseRecovery, ref wszSIFDir);
                txtUndoStandbyFile.Text = wszSIFDir;
            }
        }

        
        private void SelectAllItems()
        {
            if (m_pVdiskSet != null)
            {
                // j counts only selected databases, so grid row j is the j-th selected vdisk
                // database; with pbSelected {true,false,true}, rows 0 and 1 get their checkbox Tag
                // set to true.
                int j =0;
                for (int i = 0; i < m_pVdiskSet.cByVdiskDbs; i++)
                {
                    if (m_pVdiskSet.pbSelected[i] == true)
                    {
                        lstDatabaseRecovery[0, j].Tag = true;
                        j++;
                    }
                }
            }
            else if (m_bClone)
            {
                 // A new array of m_nSelected entries replaces the clone wizard's array, and this
                 // page shares it, so every database starts marked for recovery.
                 m_CWizard.m_pbRecovery = new bool[m_CWizard.m_nSelected];
                 m_pbRecovery = m_CWizard.m_pbRecovery;
                
                 for (int i = 0; i < m_CWizard.m_nSelected; i++)
                     m_pbRecovery[i] = true;
        
            }
        }
        #endregion



        private void InitializeStateCloneOrRestore()
        {
            if (m_bClone)
            {
                m_ctrlRstrDBs = m_CWizard.ctrlRstrDBs;
                // The provider is taken only for CloneBkSetDB clones; for other clone types the
                // field keeps whatever it held before.
                if (m_CWizard.m_nCloneType == EnumCloneType.CloneBkSetDB)
                {
                    m_RstProvider = m_CWizard.m_RstProvider;
                }

                m_RstData = m_CWizard.m_RstData;

                if (m_RstProvider != null)
                {
                    m_pDataSet = m_RstProvider.m_pDataSet;
                }
            }
            else
            {
                m_ctrlRstrDBs = m_Wizard.ctrlRstrDBs;

                m_RstProvider = m_Wizard.m_RstProvider;

                m_RstData = m_Wizard.m_RstData;

                if (m_RstProvider != null)
                {
                    m_pDataSet = m_RstProvider.m_pDataSet;
                }
            }

            m_pVdiskSet = null;
            // The walk goes instance, database, file group, full backup. Only pFGSet is tested for
            // null; the file-group and full-backup indexes are used as they stand.
            if ((m_RstProvider != null) && (m_RstProvider.m_pDataSet.pDBsSet[m_RstProvider.m_nInstanceIndex].pDbSet[m_RstProvider.m_nDbIndex].pFGSet != null))
            {
                m_pVdiskSet = m_RstProvider.m_pDataSet.pDBsSet[m_RstProvider.m_nInstanceIndex].pDbSet[m_RstProvider.m_nDbIndex].pFGSet[m_RstProvider.m_nFileGroupIndex].pFullSet[m_RstProvider.m_nFullBkIndex].pByVdiskSet;
            }

            // In restore mode without a vdisk set, m_pbRecovery keeps its previous array.
            if (m_pVdiskSet != null)
            {
                m_pbRecovery = m_pVdiskSet.pbRecovery;
            }
            else if (m_bClone)
            {
                // With no by-vdisk set a clone falls back to the clone wizard's array.
                m_pbRecovery = m_CWizard.m_pbRecovery;
            }
        }


        #region ISMCfgPage Members

        public void OnActivatePage()
        {
            // References are refreshed on every activation because the wizard may have swapped its
            // provider or restore data since the last visit.
            InitializeStateCloneOrRestore();

            if (m_ctrlRstrDBs.treeRestore.m_bDBStateChanged || ReloadForVDisk)
            {
                // The flag is cleared before the rebuild, so the next activation rebuilds only if
                // the flag is set again.
                if (ReloadForVDisk)
                {
                    ReloadForVDisk = false;
                }
                BuildDatabaseList();
                SelectAllItems();
                // Resets the state to operational; the CheckedChanged helper runs only if this
                // button was not already checked.
                rdDBOperational.Checked = true;
                m_ctrlRstrDBs.treeRestore.m_bDBStateChanged = false;

                // Now reset all flags for the remaining wizard pages to force loading data.
                m_ctrlRstrDBs.treeRestore.m_bNameChange = true;
                m_ctrlRstrDBs.treeRestore.m_bSelectionChanged = true;
                m_ctrlRstrDBs.treeRestore.m_bTargetServerChange = true;
            }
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
            if (m_bClone)
            {
                m_CWizard = smWz as SMSQLCloneWiz;
            }
            else
            {
                m_Wizard = smWz as SMSQLRstrWiz;
            }
        }

        public void ActionNext()
        {
            try
            {
                // Read-only state needs an undo file path; if it is empty, the user is told and
                // the page stays.
                if ((rdDBReadOnly.Checked) && (String.IsNullOrEmpty(txtUndoStandbyFile.Text)))
                {
                    MessageBox.Show("Please enter undo file path.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (rdDBReadOnly.Checked)
                {
                    RestoreData.m_strStandbyFile = txtUndoStandbyFile.Text;
                }
                else
                {
                    // For the other two states a null standby file tells the restore data that no
                    // undo file applies.
                    RestoreData.m_strStandbyFile = null;
                }

                SMWzPageMetadata wzMetaData = this.Tag as SMWzPageMetadata;
                // The panel is hidden before routing and shown again only when no instance is
                // selected.
                wzMetaData.m_panelCurrent.Visible = false;

                if (m_bClone)
                {
                    // Clones skip the naming pages and go straight to the run-command page.
                    m_smWz.AddtoWizard(this, m_CWizard.ctrlRstrRunCmd);
                    return;
                }

                SmSqlDataSetDatabases m_pByVdiskSet = null;
                // In restore mode m_RstProvider must be set; if no instance is selected the page
                // stays put and its panel is shown again.
                if (!m_RstProvider.GetSelectedDatasetInstance(SMSQLHResult.NotifyType.Restore, out m_pByVdiskSet))
                {
                    wzMetaData.m_panelCurrent.Visible = true;
                    return;
                }

                // Datasets with bByVdisk set go to the vdisk naming page, and all others go to the
                // standard new-name page.
                if (m_pByVdiskSet.bByVdisk)
                {
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlRstrVDiskNewDBName);
                }
                else
                {
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlRstrNewDBName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An Error occurred loading the Configuration data. Please try restarting the Wizard.\nDetails : " + ex.Message , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK,  MessageBoxIcon.Error);
            }
        }

        public void ActionBack()
        {
            // Unlike ActionNext, this does no validation and keeps nothing the user entered on
            // this page.
            SMWzPageMetadata wzMetaData = this.Tag as SMWzPageMetadata;
            // Hide the current config page
            wzMetaData.m_panelCurrent.Visible = false;
            // Show the previous page.
            m_smWz.ShowWizardPage(wzMetaData.m_wzPrev);
        }

        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }

        bool IsNextSet
        {
            // Is false when Tag holds no page metadata or no next page has been linked yet.
            get
            {
                SMWzPageMetadata wzMetaData = this.Tag as SMWzPageMetadata;
                if (wzMetaData == null)
                {
                    return false;
                }
                if (wzMetaData.m_wzNext == null)
                {
                    return false;
                }
                return true;
            }
        }

        public void ActionHelp()
        {
            System.Windows.Forms.Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-F6D07A70-6920-40F1-BC2D-DE8DD6AAE34A.html");
        }

        private void rdDBOperational_CheckedChanged(object sender, EventArgs e)
        {
            // Each handler passes the controls and state fields by ref so one shared helper can
            // update the radios, grid, undo box, recovery flags and mode together.
            SMSQLRestoreRecovery.radiobtnDBOperational_CheckedChanged(ref m_pbRecovery, ref rdDBOperational, ref rdDBNotOperational, ref rdDBReadOnly, ref lstDatabaseRecovery, ref txtUndoStandbyFile, ref m_nRecoveryMode);
        }

        private void rdDBNotOperational_CheckedChanged(object sender, EventArgs e)
        {
            SMSQLRestoreRecovery.radiobtnDBNotOperational_CheckedChanged(ref m_pbRecovery, ref rdDBOperational, ref rdDBNotOperational, ref rdDBReadOnly, ref lstDatabaseRecovery, ref txtUndoStandbyFile, ref m_nRecoveryMode);
        }

        private void rdDBReadOnly_CheckedChanged(object sender, EventArgs e)
        {
            SMSQLRestoreRecovery.radiobtnDBReadOnly_CheckedChanged(ref m_pbRecovery, ref rdDBOperational, ref rdDBNotOperational, ref rdDBReadOnly, ref lstDatabaseRecovery, ref txtUndoStandbyFile, ref m_nRecoveryMode);
        }

        private void btnUndofile_Click(object sender, EventArgs e)
        {
            SMSQLRestoreRecovery.btnUndofile_Click(ref txtUndoStandbyFile);
        }

        private void SMSQLWzRstrVDIskDBState_Load(object sender, EventArgs e)
        {
            // Load marks the database state as changed, so the first OnActivatePage always
            // rebuilds the list. Only treeRestore is tested for null here, not m_ctrlRstrDBs.
            InitializeStateCloneOrRestore();

            if (m_ctrlRstrDBs.treeRestore != null)
            {
                m_ctrlRstrDBs.treeRestore.m_bDBStateChanged = true;
            }

            if (m_RstProvider != null)
            {
                // The undo path defaults to the SIF directory of the database the provider has
                // selected, replacing any value given to SetData.
                txtUndoStandbyFile.Text = m_RstProvider.m_pDataSet.pDBsSet[m_RstProvider.m_nInstanceIndex].pDbSet[m_RstProvider.m_nDbIndex].wszDbSIFDir;
            }
        }

        private void lstDatabaseRecovery_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // The event args go along so the helper can find which cell was clicked.
            SMSQLRestoreRecovery.lstDatabaseRecovery_CellContentClick(e, ref m_pbRecovery, ref rdDBOperational, ref rdDBNotOperational, ref rdDBReadOnly, ref lstDatabaseRecovery, ref txtUndoStandbyFile, ref m_nRecoveryMode);
        }
        #endregion

    }
}
