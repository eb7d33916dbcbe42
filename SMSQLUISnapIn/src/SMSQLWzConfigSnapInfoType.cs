/*
 * Wizard page where the user chooses between a single SnapInfo location and an advanced
 * configuration, stored as a client registry DWORD (0 for single, 1 for advanced). On load, the
 * stored value selects the radio button. ActionNext writes the choice back, hides this page's
 * panel and asks the wizard base to add either the advanced SIF page or the single SnapInfo page
 * after it. The page keeps its navigation metadata in Tag, created in the constructor and read by
 * ActionNext and ActionBack. Initialize must run before Load or navigation, because it sets the
 * wizard references those steps use.
 */
using System;
using System.Windows.Forms;

namespace SMSQLUISnapIn
{
	/// <summary>
	/// Provides the ability to Configure the SIF based on Database and Volume level.
	/// </summary>
	public class SMSQLWzConfigSnapInfoType : UserControl, SMUIBaseLib.ISMWizardPage
	{
		private System.Windows.Forms.Label lblInfo;
		private System.ComponentModel.IContainer components;
        public System.Windows.Forms.RadioButton rdSingle;
        public System.Windows.Forms.RadioButton rdAdvanced;

        public SMSQLAgent m_Agent;
        /// <summary>
        /// Set in Initialize by casting the wizard base; ActionNext and InitializeControl read
        /// other pages through it, so the host must be an SMSQLConfigWiz.
        /// </summary>
        public SMSQLConfigWiz m_Wizard;
        protected SMUIBaseLib.SMWizBase m_smWz;

		public SMSQLWzConfigSnapInfoType(SMSQLAgent sqlAgent)
		{
            m_Agent = sqlAgent;

			InitializeComponent();
      
            // ActionNext and ActionBack read this metadata back from Tag to hide the current panel
            // and to find the previous page.
            SMUIBaseLib.SMWzPageMetadata mdPage = new SMUIBaseLib.SMWzPageMetadata(this);
            this.Tag = mdPage;
		}

        #region ISMWizardPage Members
        public SMUIBaseLib.SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public string NavigationID
        {
            get
            {
                return SMSQLResource.W_CONFIG_SNAPINFO;
            }
        }

        public string PageTitle
        {
            get { return SMSQLResource.RES_SNAPMGR_CONFIG_SIF_TYPE_TITLE; } 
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

        /// <summary>
        /// Finish stays hidden because this page always leads on to another page.
        /// </summary>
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
        /// Stores the host wizard twice: as the base type for navigation calls and, cast, as
        /// m_Wizard for reaching the other configuration pages.
        /// </summary>
        public void Initialize(SMUIBaseLib.SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMSQLConfigWiz;
        }

        public void ActionNext()
        {
            try
            {
                // Persists the choice, Single as 0 and Advanced as 1; InitializeControl reads the
                // same key with the same mapping, so the selection is restored the next time the
                // page loads.
                SmSqlGuiConfig.SetClientRegistrySetting(SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_SINGLE_SNAPINFO, (rdSingle.Checked) ? ((uint)0) : ((uint)1));

                SMUIBaseLib.SMWzPageMetadata mdPage = this.Tag as SMUIBaseLib.SMWzPageMetadata;
                // This page's panel is hidden before the next page is added, so only the new page
                // is visible.
                mdPage.m_panelCurrent.Visible = false;

                // The advanced page is also chosen whenever m_Wizard.m_pDBs.rgHosts is non-null,
                // so Single checked with rgHosts set still leads to ctrlConfigSIF.
                if (rdAdvanced.Checked || m_Wizard.m_pDBs.rgHosts != null)
                {
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlConfigSIF);
                }
                else
                {
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlSingleSnapInfo);
                }
            }
            catch (Exception ex)
            {
                // Any failure above, such as a missing Tag metadata object or a failed registry
                // write, is shown in a message box and not rethrown, so no next page is added.
                MessageBox.Show("An Error occurred loading the Configuration data. Please try restarting the Wizard.\nDetails : " + ex.Message,
                                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        } //ActionNext()

        public void ActionBack()
        {
            // Back always returns to the previous page recorded in the metadata, whichever radio
            // button is checked.
            SMUIBaseLib.SMWzPageMetadata mdPage = this.Tag as SMUIBaseLib.SMWzPageMetadata;
            mdPage.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(mdPage.m_wzPrev);
        }

        public bool ActionCancel()
        {
            // Cancel is always allowed from this page.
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
                SMUIBaseLib.SMWzPageMetadata mdPage = this.Tag as SMUIBaseLib.SMWzPageMetadata;
                if (mdPage == null)
                {
                    return false;
                }

                if (mdPage.m_wzNext == null)
                {
                    return false;
                }
                return true;
            }
        }

        public void ActionHelp()
        {
            // Opens this page's topic in the compiled help file, using the control as the parent
            // window.
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-D5365A46-A05C-4818-9F82-8C81455753FD.html");
        }

        #endregion

        #region Initialization Functions - Create the UI and Initialize the objects here
        /// <summary>
        /// Runs from the Load handler, so m_Wizard must already be set by Initialize.
        /// </summary>
        private void InitializeControl()
        {
            #region Determine where to store the SIF

            int iSIFConflicts = 0;
            string strSIFPath = "";
            SMSQLWzConfigMove wMove = m_Wizard.ctrlConfigMoveDB;

            //1. Find the Non-Shared disks
            if (wMove.m_pDBs != null)
            {
                for (ulong idx = 0; idx < wMove.m_pDBs.cInstances; idx++)
                {
                    for (ulong mdx = 0; mdx < wMove.m_pDBs.pDbs[idx].cDBs; mdx++)
                    {
                        // A database's own SIF path wins over its instance default; the first path
                        // found becomes the reference, and any later path that differs ignoring
                        // case, such as "E:\SIF" against "e:\sif2", sets the conflict flag.
                        if (wMove.m_pDBs.pDbs[idx].pDb[mdx].wszSIFPath != null)
                        {
                            if (strSIFPath.Length != 0)
                            {
                                if(strSIFPath.ToLower() != wMove.m_pDBs.pDbs[idx].pDb[mdx].wszSIFPath.ToLower())
                                {
                                    iSIFConflicts = 1;
                                }
                            }
                            else
                            {
                                strSIFPath = wMove.m_pDBs.pDbs[idx].pDb[mdx].wszSIFPath;
                            }
                        }
                        else if (wMove.m_pDBs.pDbs[idx].wszDefaultSIF != null)
                        {
                            if (strSIFPath.Length != 0)
                            {
                                if(strSIFPath.ToLower() != wMove.m_pDBs.pDbs[idx].wszDefaultSIF.ToLower())
                                {
                                    iSIFConflicts = 1;
                                }
                            }
                            else
                            {
                                strSIFPath = wMove.m_pDBs.pDbs[idx].wszDefaultSIF;
                            }
                        }
                        // Stops the inner database loop at the first conflict; the outer check
                        // below then stops the instance loop too.
                        if (iSIFConflicts != 0)
                        {
                            break;
                        }
                    }
                    if (iSIFConflicts != 0)
                    {
                        break;
                    }
                }
            }

            //2. Find the Shared disks
			
            if ((wMove != null) && ( wMove.m_pOldMDbs != null))
            {
                for (ulong idx = 0; idx < wMove.m_pOldMDbs.cShareDisks; idx++)
                {
                    // Shared-disk sets are compared against the same reference path as the
                    // per-database paths above.
                    if (wMove.m_pOldMDbs.pMDbSet[idx].wszSIFPath != null)
                    {
                        if (strSIFPath.Length != 0)
                        {
                            if(strSIFPath.ToLower() != wMove.m_pOldMDbs.pMDbSet[idx].wszSIFPath.ToLower())
                            {
                                iSIFConflicts = 1;
                            }
                        }
                        else
                        {
                            strSIFPath = wMove.m_pOldMDbs.pMDbSet[idx].wszSIFPath;
                        }
                    }
                    if (iSIFConflicts != 0)
                    {
                        break;
                    }
                }
            }

            //3. In case of Control File, find for the New MDbs
            if (m_Wizard.ctrlConfigStart.m_bUseCtrlFile && (m_Wizard.ctrlConfigImpExp.m_bImport))
            {
                if (m_Wizard.ctrlConfigImpExp.m_pNewMDBs != null)
                {
                    for (ulong idx = 0; idx < m_Wizard.ctrlConfigImpExp.m_pNewMDBs.cShareDisks; idx++)
                    {
                        if (m_Wizard.ctrlConfigImpExp.m_pNewMDBs.pMDbSet[idx].wszSIFPath != null)
                        {
                            if (strSIFPath.Length != 0)
                            {
                                
                                if(strSIFPath.ToLower() != m_Wizard.ctrlConfigImpExp.m_pNewMDBs.pMDbSet[idx].wszSIFPath.ToLower())
                                {
                                    iSIFConflicts = 1;
                                }

                            }
                            else
                            {
                                strSIFPath = m_Wizard.ctrlConfigImpExp.m_pNewMDBs.pMDbSet[idx].wszSIFPath;
                            }
                        }
                        if (iSIFConflicts != 0)
                        {
                            break;
                        }
                    }
                }
            }

			//Single or Advanced Radio Buttons
			uint dwSkipSingleSnapInfoPage = SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_SINGLE_SNAPINFO);
			// Registry value 0 selects Single; any other value, such as 1 written by ActionNext,
			// selects Advanced, overriding the designer default of Single.
			if (dwSkipSingleSnapInfoPage == 0)
            {
                rdSingle.Checked = true;
            }
			else
            {
                rdAdvanced.Checked = true;
            }

            #endregion
        }
        #endregion

        #region Events
        /// <summary>
        /// Wired to Load in InitializeComponent, so the radio buttons reflect the stored setting
        /// before the page is first shown.
        /// </summary>
        private void SMSQLWzConfigSnapInfoType_Load(object sender, EventArgs e)
        {
            InitializeControl();
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Control text, sizes and positions come from the resource file through ApplyResources;
		/// rdSingle starts checked here until InitializeControl applies the stored value on Load.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzConfigSnapInfoType));
            this.lblInfo = new System.Windows.Forms.Label();
            this.rdSingle = new System.Windows.Forms.RadioButton();
            this.rdAdvanced = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            // 
            // rdSingle
            // 
            resources.ApplyResources(this.rdSingle, "rdSingle");
            this.rdSingle.Checked = true;
            this.rdSingle.Name = "rdSingle";
            this.rdSingle.TabStop = true;
            this.rdSingle.UseVisualStyleBackColor = true;
            // 
            // rdAdvanced
            // 
            resources.ApplyResources(this.rdAdvanced, "rdAdvanced");
            this.rdAdvanced.Name = "rdAdvanced";
            this.rdAdvanced.UseVisualStyleBackColor = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.rdAdvanced);
            this.Controls.Add(this.rdSingle);
            this.Controls.Add(this.lblInfo);
            this.Name = "SMSQLWzConfigSnapInfoType";
            this.Load += new System.EventHandler(this.SMSQLWzConfigSnapInfoType_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion
    }
}
