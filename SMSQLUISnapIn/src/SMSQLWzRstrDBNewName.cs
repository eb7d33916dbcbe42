/*
 * Collects the new database name for a restore or a clone, stores it in the wizard's restore data
 * and decides which page follows. The mode comes from m_bClone, which must be set before
 * Initialize, because Initialize uses it to fill only one of m_Wizard or m_CWizard. OnActivatePage
 * pre-fills the name box from the wizard's stored name. ActionNext checks and stores the name,
 * then shows a linked next page or appends the server page; in clone mode it also rebuilds the
 * old-to-new name map. The other-location button opens a dialog that shares this page's database,
 * path and disk lists by ref and writes the chosen paths back into the restore data.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel ;
using System.Collections.Generic;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
	/// <summary>
	/// Summary description for SMSQLWzRstrDBNewName
	/// </summary>
	public class SMSQLWzRstrDBNewName : System.Windows.Forms.UserControl, ISMWizardPage
	{
        private System.Windows.Forms.Label lblInfo ;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDBs;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSQLServer;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRestoreAs;
        private System.Windows.Forms.Label lblRestoreAs;
        private System.Windows.Forms.TextBox txtNewDBName;
        private System.Windows.Forms.Button btnOtherLocation;
        private System.Windows.Forms.TextBox txtOtherLocation;
        private Label label1;
        public SMSQLAgent m_Agent             = null;
        public SMSQLRstrWiz m_Wizard          = null;
        /// <summary>
        /// Chooses clone mode. It must be set before Initialize runs, because Initialize reads it
        /// to decide which wizard field to fill; the other field stays null.
        /// </summary>
        public bool m_bClone                  = false;
        public SMSQLCloneWiz m_CWizard        = null;
        /// <summary>
        /// These lists persist across openings of the other-location dialog, so the dialog reopens
        /// with the earlier selection. StartRstLocationDlg rebuilds them only while
        /// m_bResetRstPaths is false, then passes them by ref.
        /// </summary>
        private List<SmSqlDatabase> m_pSelectedDbs = new List<SmSqlDatabase>();
        private List<SmSqlNewRestorePath> m_pNewRestorePaths = new List<SmSqlNewRestorePath>();
        private List<int> m_nShareDisks = new List<int>();
        /// <summary>
        /// These hold results handed back by the location dialog after each show, together with
        /// m_bConfigLoaded, and are passed into the next opening.
        /// </summary>
        private SmSqlInstances m_pDBs;
        private SmLunList m_pVldList;
        private SmSqlSnapInfosMultiDbPerDisk m_pMDBInfo;
        private int m_nLastShareTwoId = 0;
        /// <summary>
        /// Holds the name captured when the restore paths were last rebuilt. The dialog receives
        /// this value rather than the current box text, so later edits to the name reach the dialog
        /// only after a rebuild.
        /// </summary>
        private string strOldDBName = string.Empty;
        private bool m_bConfigLoaded = false;
        private bool m_bIsGetDBInfoSuccessful = false;
        protected SMWizBase m_smWz            = null;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public SMSQLWzRstrDBNewName(SMSQLAgent sqlAgent)
		{
			m_Agent         = sqlAgent;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The navigation methods read m_panelCurrent, m_wzNext and m_wzPrev from this metadata
			// through Tag, so Tag must keep this object.
			SMWzPageMetadata pageMetaData = new SMWzPageMetadata(this);
			Tag = pageMetaData;
		}

		#region ISMWizardPage Members
		public SMWizBase WzBase
		{
			get { return m_smWz; }
            set 
            { 
                m_smWz = value; 
            }
		}

		public string NavigationID
		{
			get 
            { 
                // Clone mode reports a different navigation id, so the same page class can be
                // registered in both wizards.
                if (m_bClone)
                {
                    return SMSQLResource.W_CLONE_RESTORE_SETTINGS; 
                }
                return SMSQLResource.W_RSTR_NEW_DBNAME; 
            }
		}

		public string PageTitle
		{
			get {return string.Empty;}
		}

        public void OnActivatePage()
		{
            // Only an empty box is filled, so a name typed earlier survives going Back and then
            // Next again.
            if (txtNewDBName.Text == string.Empty)
            {
                if (m_bClone)
                {
                    txtNewDBName.Text = m_CWizard.m_RstData.m_strNewDbName;
                    // In clone mode the other-location label, box and button are hidden, so
                    // StartRstLocationDlg, which reads only m_Wizard, cannot be reached there.
                    label1.Hide();
                    txtOtherLocation.Hide();
                    btnOtherLocation.Hide();
                }
                else
                {
                    txtNewDBName.Text = m_Wizard.m_RstData.m_strNewDbName;
                }
            }
		}

		public bool ShowHelp
		{
			get { return true; }
		}
    
		public bool  ShowBack
		{
			get{ return true;}
		}

		public bool ShowNext
		{
			get{ return true;}
		}

		public bool ShowFinish
		{
			get{ return false;}
		}

		public bool ShowCancel
		{
			get{ return true;}
		}

		public void Initialize(SMWizBase smWz)
		{
			m_smWz		= smWz;
            // Initialize uses an as cast, so a wizard of the other type leaves the field null. The
            // next access then throws, and ActionNext reports that through its catch.
            if (m_bClone)
            {
                m_CWizard = m_smWz as SMSQLCloneWiz;
            }
            else
            {
                m_Wizard = m_smWz as SMSQLRstrWiz;
            }
		}

		/// <summary>
		/// Gets Called when m_Next.click gets called
		/// </summary>
		public void ActionNext()
		{
            try
            {
                // Only a box with no text at all is rejected here; the text is trimmed only when
                // it is stored.
                if(txtNewDBName.Text == string.Empty)
                {
                    MessageBox.Show("Please select an appropriate new database name." , SMSQLResource.MSG_TITLE ,MessageBoxButtons.OK,MessageBoxIcon.Information) ;
                    return ;
                }
                
                if(!m_bClone)
                    m_Wizard.m_RstData.m_strNewDbName       = txtNewDBName.Text.Trim();
                else
                    m_CWizard.m_RstData.m_strNewDbName      = txtNewDBName.Text.Trim();
                
                SMWzPageMetadata pageMetaData = Tag as SMWzPageMetadata;
                // In restore mode a linked next page is reused. Otherwise restore mode falls to
                // the else branch and appends the server page.
                if(pageMetaData.m_wzNext != null && !m_bClone)
                {
                    pageMetaData.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(pageMetaData.m_wzNext);
                }
                else
                {
                    pageMetaData.m_panelCurrent.Visible = false;
                    if (m_bClone)
                    {
                        m_CWizard.m_RstData.m_strNewDbName       = txtNewDBName.Text.Trim();
                        m_CWizard.m_htNewDBs.Clear();
                        string strOldDbName = string.Empty;
                        SmSqlDataSetInstances resultDataSet;
                        // For a backup-set clone, the source name is read from the provider's data
                        // set at the stored instance and database indexes and becomes the only
                        // selected database. Otherwise the first selected database is the source,
                        // so m_lstSelDBs must not be empty.
                        if (m_CWizard.m_nCloneType == EnumCloneType.CloneBkSetDB)
                        {
                            resultDataSet = m_CWizard.m_RstProvider.m_pDataSet;
                            strOldDbName = resultDataSet.pDBsSet[m_CWizard.m_RstProvider.m_nInstanceIndex].pDbSet[m_CWizard.m_RstProvider.m_nDbIndex].wszDbName;
                            m_CWizard.m_lstSelDBs.Clear();
                            m_CWizard.m_lstSelDBs.Add(strOldDbName);
                        }
                        else
                        {
                            strOldDbName = m_CWizard.m_lstSelDBs[0];
                        }
                        m_CWizard.m_lstbNewCloneDbNameAssinged.Clear();
                        bool bDbNameAssigned = false;
                        // The comparison ignores case. With old 'Sales' and new 'sales', the map
                        // gets 'sales' -> 'sales__Clone' and the flag is true. With old 'Sales'
                        // and new 'Sales2', the map gets 'sales' -> 'Sales2' and the flag is
                        // false. Both collections were just cleared, so each ends with one entry.
                        if (string.Compare(strOldDbName.ToLower(), txtNewDBName.Text.Trim().ToLower()) != 0)
                        {
                            m_CWizard.m_htNewDBs.Add(strOldDbName.ToLower(), txtNewDBName.Text.Trim());
                        }
                        else
                        {
                            m_CWizard.m_htNewDBs.Add(strOldDbName.ToLower(), txtNewDBName.Text.Trim() + "__Clone");
                            bDbNameAssigned = true;
                        }
                        m_CWizard.m_lstbNewCloneDbNameAssinged.Add(bDbNameAssigned);
                        // A clone uses a linked next page if there is one; otherwise it appends
                        // the clone wizard's server page.
                        if (pageMetaData.m_wzNext != null)
                            m_smWz.ShowWizardPage(pageMetaData.m_wzNext);
                        else
                            m_smWz.AddtoWizard(this, m_CWizard.ctrlRstrServer);
                    }
                    else
                    {
                        m_smWz.AddtoWizard(this, m_Wizard.ctrlRstrServer);
                    }
                }
            }
			catch(System.Exception exp)
			{
                MessageBox.Show("An Error occurred loading the Configuration data. Please try restarting the Wizard.\nDetails : " + exp.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
        
		/// <summary>
		/// Gets called when the Back.Cleick is gets called.
		/// </summary>
		public void ActionBack()
		{
	        SMWzPageMetadata pageMetaData = Tag as SMWzPageMetadata;
            pageMetaData.m_panelCurrent.Visible = false;
			m_smWz.ShowWizardPage(pageMetaData.m_wzPrev);
		}

		public bool ActionCancel()
		{
			return true;
		}

		public bool ActionFinish()
		{
			return true;
		}

		private bool IsNextSet
		{
			// Returns true only when Tag holds page metadata that has a next page linked.
			get
			{
				SMWzPageMetadata pageMetaData = Tag as SMWzPageMetadata;
				if(pageMetaData == null)
					return false;
				if(pageMetaData.m_wzNext == null)
					return false;
				return true;
			}
		}
        
		public void ActionHelp()
		{
            string strHelpFile = "GUID-BAEAEEE5-2FBB-4F8B-943A-0D982684D3B4.html";
            // The help topic depends on the mode, matching the two navigation ids.
            if (m_bClone)
            {
                strHelpFile = "GUID-1E16E4C1-0580-4658-AFFE-17725146F560.html";
            }
			System.Windows.Forms.Help.ShowHelp(this, "SnapMgrSql.chm", strHelpFile);
		}
		#endregion

        /// <summary>
        /// Works on m_Wizard only, so it assumes restore mode.
        /// </summary>
        private void StartRstLocationDlg()
        {
            try
            {
                string strNewServer = m_Wizard.m_RstData.m_strNewServer;
                // While the flag is false, the lists are rebuilt from the single-backup database
                // set. The flag is then set, so later openings keep the user's edits.
                if (!m_Wizard.m_RstData.m_bResetRstPaths)
                {
                    // Without a single-backup database set there is nothing to build the lists
                    // from. A message is shown and no dialog opens.
                    if (m_Wizard.m_RstProvider.m_pDbsFrmOneBkup == null)
                    {
                        MessageBox.Show("Restore to other location doesn't support system or stream based database backups.", 
                            SMSQLResource.MSG_TITLE, 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Information);
                        return;
                    }
                    m_pSelectedDbs.Clear();
                    m_pNewRestorePaths.Clear();
                    m_nShareDisks.Clear();
                    // The share counter restarts at zero with the cleared disk list, so numbering
                    // starts fresh for the rebuilt paths.
                    m_nLastShareTwoId = 0;
                    SMSQLRestoreConfigHelper.InitializeNewDBList(ref m_Wizard.m_RstProvider.m_pDbsFrmOneBkup, ref m_pSelectedDbs);
                    SMSQLRestoreConfigHelper.InitializeNewRestorePathList(ref m_Wizard.m_RstProvider.m_pDbsFrmOneBkup, ref m_pNewRestorePaths);
                    m_Wizard.m_RstData.m_bResetRstPaths = true;
                    strOldDBName = m_Wizard.m_RstData.m_strNewDbName;
                }
                string strOldDbName = strOldDBName;

                SMSQLRestoreLocationDlg rstLocationDlg = new SMSQLRestoreLocationDlg(strOldDbName, 
                    strNewServer, 
                    m_Agent, 
                    m_Wizard.m_RstProvider.m_pDbsFrmOneBkup,
                    ref m_pDBs,
                    ref m_pVldList,
                    ref m_pSelectedDbs,
                    ref m_pNewRestorePaths,
                    ref m_nShareDisks,
                    m_nLastShareTwoId,
                    m_bConfigLoaded);
                // Only OK stores the paths and sets m_bRestoreLocation, and the box shows "LUN: "
                // followed by the dialog's display text. Cancel leaves the restore data unchanged.
                if (rstLocationDlg.ShowDialog() == DialogResult.OK)
                {   
                    txtOtherLocation.Text = "LUN: " + rstLocationDlg.StrLunDisplay;
                    m_Wizard.m_RstData.m_pNewRstPaths = m_pNewRestorePaths;
                    m_Wizard.m_RstData.m_bRestoreLocation = true;
                }
                // The cached state is copied back whatever the dialog result, so the next opening
                // receives what this one loaded.
                m_bConfigLoaded = rstLocationDlg.m_bConfigLoaded;
                m_pDBs = rstLocationDlg.m_pDBs;
                m_pVldList = rstLocationDlg.m_pVldList;
            }
            catch (Exception exp)
            {
                // Errors from building the lists or from the dialog end here; the restore data
                // keeps whatever was already assigned.
                MessageBox.Show("An Error occurred while starting restore to other location dialog.\n" +
                    "Please restart the restore wizard.\n" +
                    "Exception: " + exp.Message,
                    SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// calling restore to other location button event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOtherLocation_Click(object sender, EventArgs e)
        {
            StartRstLocationDlg();
        }

        public static void GetLUNList()
        {
        }

        #region Private for Windows Form designer

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Designer components are disposed only on an explicit Dispose, not during
            // finalization.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }


        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzRstrDBNewName));
            this.lblInfo = new System.Windows.Forms.Label();
            this.colDBs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSQLServer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRestoreAs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblRestoreAs = new System.Windows.Forms.Label();
            this.txtNewDBName = new System.Windows.Forms.TextBox();
            this.btnOtherLocation = new System.Windows.Forms.Button();
            this.txtOtherLocation = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            // 
            // colDBs
            // 
            this.colDBs.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colDBs, "colDBs");
            this.colDBs.Name = "colDBs";
            this.colDBs.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colSQLServer
            // 
            this.colSQLServer.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colSQLServer, "colSQLServer");
            this.colSQLServer.Name = "colSQLServer";
            this.colSQLServer.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colRestoreAs
            // 
            this.colRestoreAs.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colRestoreAs, "colRestoreAs");
            this.colRestoreAs.Name = "colRestoreAs";
            this.colRestoreAs.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // lblRestoreAs
            // 
            resources.ApplyResources(this.lblRestoreAs, "lblRestoreAs");
            this.lblRestoreAs.Name = "lblRestoreAs";
            // 
            // txtNewDBName
            // 
            resources.ApplyResources(this.txtNewDBName, "txtNewDBName");
            this.txtNewDBName.Name = "txtNewDBName";
            // 
            // btnOtherLocation
            // 
            resources.ApplyResources(this.btnOtherLocation, "btnOtherLocation");
            this.btnOtherLocation.Name = "btnOtherLocation";
            this.btnOtherLocation.UseVisualStyleBackColor = true;
            this.btnOtherLocation.Click += new System.EventHandler(this.btnOtherLocation_Click);
            // 
            // txtOtherLocation
            // 
            resources.ApplyResources(this.txtOtherLocation, "txtOtherLocation");
            this.txtOtherLocation.Name = "txtOtherLocation";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // SMSQLWzRstrDBNewName
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.btnOtherLocation);
            this.Controls.Add(this.txtOtherLocation);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtNewDBName);
            this.Controls.Add(this.lblRestoreAs);
            this.Controls.Add(this.lblInfo);
            this.Name = "SMSQLWzRstrDBNewName";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
    }
}
