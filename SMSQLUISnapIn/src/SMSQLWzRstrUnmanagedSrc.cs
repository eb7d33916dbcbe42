/*
 * A restore-wizard page that takes a SnapInfo directory holding the metadata of an archived
 * backup. On Next, the path is checked by asking the agent's restore service for data sets under
 * it; a successful check also records whether the backup's host differs from the agent's server.
 * The trimmed path is then stored in the restore data, and a change from a previous non-empty path
 * sets m_bSqlServerRootChanged. The archive flag is set, and AddToWizard appends the following
 * page. AddToWizard is virtual, so a subclass can send the wizard to a different next page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SMSQLClientCommon;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Summary description for SMSQLWzRstrUnmanagedSrc.
    /// </summary>
    public class SMSQLWzRstrUnmanagedSrc : System.Windows.Forms.UserControl, ISMWizardPage
    {
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtSnapInfo;
        private System.Windows.Forms.Button btnBrowseSIF;
        public SMSQLAgent m_Agent             = null;
        /// <summary>
        /// Filled by Initialize through an as cast. It is null when the wizard is not a
        /// SMSQLRstrWiz, and ActionNext then fails into its catch.
        /// </summary>
        public SMSQLRstrWiz m_Wizard      = null;
        protected SMWizBase m_smWz            = null;
        private IContainer components;
        private Label label1;

        public SMSQLWzRstrUnmanagedSrc(SMSQLAgent sqlAgent)
        {
            m_Agent         = sqlAgent;            
            InitializeComponent();
			// ActionBack and ActionNext read the current panel and the previous page from this
			// metadata through Tag.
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
            get { return SMSQLResource.W_RSTR_OTHER_SRC_SERVER; }
        }

        public string PageTitle
        {
            get { return string.Empty ; }
        }

        /// <summary>
        /// Nothing is refreshed on activation, so the box keeps any path entered earlier.
        /// </summary>
        public void OnActivatePage()
        {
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
        #endregion
	    #region ISMWizardPage Members
		public void Initialize(SMWizBase smWz)
		{
			m_smWz		= smWz;
            m_Wizard    = m_smWz as SMSQLRstrWiz;
		}
		/// <summary>
		/// Gets Called when m_Next.click gets called
		/// </summary>
		public void ActionNext()
		{
            try
            {
                // Valid the path entered is a unmanaged media file
                if (!IsUnmanagedMediaMetadataPath(txtSnapInfo.Text))
                {
                    // The validator has already shown its own message, so the page simply stays
                    // put.
                    return;
                }

                // destination directory has been changed
                string strOriginalSnapInfoPath = m_Wizard.m_RstData.m_strSIFDir;
                m_Wizard.m_RstData.m_strSIFDir = txtSnapInfo.Text.Trim();
                if (!string.IsNullOrEmpty(strOriginalSnapInfoPath) &&
                    string.Compare(strOriginalSnapInfoPath, m_Wizard.m_RstData.m_strSIFDir, true) != 0)
                {
                    m_Wizard.m_RstData.m_bSqlServerRootChanged = true;
                }

                // setting restore archive flag
                SMWzPageMetadata pageMetaData = Tag as SMWzPageMetadata;
                // The archive flag is set on every successful Next, whatever path was chosen.
                m_Wizard.m_RstData.m_bArchieve = true;
                pageMetaData.m_panelCurrent.Visible = false;
                AddToWizard();
            }
            catch (System.Exception exp)
            {
                MessageBox.Show("An Error occurred loading the Configuration data. Please try restarting the Wizard.\nDetails : " + exp.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}

        /// <summary>
        /// This function is added into a virtual method to allow overriding by derived classes.
        /// </summary>
        public virtual void AddToWizard()
        {
            // The base page appends the restore wizard's database page.
            m_smWz.AddtoWizard(this, m_Wizard.ctrlRstrDBs);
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
			System.Windows.Forms.Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-90E1B135-1800-4755-A291-6C1E749AA7CB.html");
		}

        public bool InitializeControl()
        {
            // Called from the Load handler; it always reports success.
            return true;
        }
        #endregion
		#region Events
		private void SMSQLWzRstrArchieve_Load(object sender, System.EventArgs e)
		{
			InitializeControl();
		}
		#endregion

        private void btnBrowseSIF_Click(object sender, EventArgs e)
        {
            // The browser opens at the current box text and does not offer new folders. The box
            // changes only when the user picks OK.
            FolderBrowserDialog  dlg        = new FolderBrowserDialog();
            dlg.Description                 = "Please select a SnapInfo Directory ...";
            dlg.RootFolder = System.Environment.SpecialFolder.Desktop;
            dlg.ShowNewFolderButton         = false;
            dlg.SelectedPath                = txtSnapInfo.Text;

            DialogResult dlgResult = dlg.ShowDialog();
            if (dlgResult == DialogResult.OK)
            {
                txtSnapInfo.Text = dlg.SelectedPath;
            }
        }

        /// <summary>
        /// Entry function to validate the path of unmanaged media file
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        private bool IsUnmanagedMediaMetadataPath(string strPath)
        {
            // The patch is empty
            if (string.IsNullOrEmpty(strPath) ||
                string.IsNullOrEmpty(strPath.Trim()))
            {
                // Null, empty and whitespace-only paths are rejected before any service call.
                SMSQLHResult.MsgBox(MessageBoxButtons.OK, MessageBoxIcon.Error, "Please enter a SnapInfo directory path.");
                return false;
            }
            // From here on, the trimmed path is both the one checked and, in ActionNext, the one
            // stored.
            strPath = strPath.Trim();
            bool bResult = true;
            
            // verify if there are metadata files under the path
            try
            {
                // CheckSnapinfoValid shows its own error and returns false on failure. A bad path
                // therefore shows two messages: the service error first, then the missing-metadata
                // message below.
                if (CheckSnapinfoValid(strPath))
                {
                    bResult = true;
                }
                else
                {
                    bResult = false;
                }
            }
            catch (FileNotFoundException)
            {
                bResult = false;
            }
            catch (DirectoryNotFoundException)
            {
                bResult = false;
            }
            catch (System.Exception) {}

            // One message covers every false result, whether from a failed check or a missing file
            // or directory.
            if (!bResult)
            {
                SMSQLHResult.MsgBox(MessageBoxButtons.OK, MessageBoxIcon.Error,
                   "The selected directory is missing the required metadata files (e.g. xxxx.SML, xxxx.DMP). Please select a new path.");
            }
            return bResult;
        }

        /// <summary>
        /// validate overwrite policy/clone point unmanaged media information path
        /// </summary>
        /// <param name="strSifPath"></param>
        /// <returns></returns>
        private bool CheckSnapinfoValid(string strSifPath)
        {
            // Returns true only when the restore service returns data sets for the agent's server
            // under the folder. Any exception, including one from that call, is shown through
            // PromptException and yields false.
            bool bRtnValue = false;
         	
            // The data set is used only to read its host name; the data sets themselves are not
            // kept.
            GaldaLor.SnapManager.SMSQLServices.SmSqlDataSetInstances resultDataSet = null;
            try
            {
                // pass metadata snapinfo folder to service and get result data set
                m_Agent.ServiceProvider.restore.GetRestoreDataSets(
                                        out resultDataSet, m_Agent.m_strServer, strSifPath,
                                        true, false, false);

                // find the SQL Server the backup set was made on
                m_Wizard.m_RstData.m_bRestoreFromOtherServer = false;
                // The flag was reset to false just above, so a true value left from an earlier
                // check cannot carry over. The host roots are compared ignoring case, and only a
                // mismatch marks the restore as coming from another server.
                SmSqlSrvName srvName = new SmSqlSrvName(resultDataSet.wszHost);
                SmSqlSrvName agtText = new SmSqlSrvName(m_Agent.m_strServer);
                if (0 != string.Compare(srvName.GetHostRoot(), agtText.GetHostRoot(), true))
                {
                    m_Wizard.m_RstData.m_bRestoreFromOtherServer = true;
                }
                bRtnValue = true;
            }
            catch (System.Exception exp)
            {
                SMSQLHResult.PromptException(exp, string.Format("Failed to find unmanaged backups under '{0}'.", strSifPath));
            }
            return bRtnValue;
        }

        #region Private for Windows Form designer

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // As on the other page, designer components are disposed only on an explicit Dispose.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzRstrUnmanagedSrc));
            this.label3 = new System.Windows.Forms.Label();
            this.txtSnapInfo = new System.Windows.Forms.TextBox();
            this.btnBrowseSIF = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(38, 236);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(449, 50);
            this.label3.TabIndex = 3;
            this.label3.Text = "Please enter the SnapInfo directory that contains the metadata for the archived backup that will be restored: (For example: H:\\SMSQL_SnapInfo\\SQL__MySQLServer\\DB__MyDb\\FG__\\09-29-2003_16:54:18\\)";
            // 
            // txtSnapInfo
            // 
            this.txtSnapInfo.Location = new System.Drawing.Point(41, 290);
            this.txtSnapInfo.Name = "txtSnapInfo";
            this.txtSnapInfo.Size = new System.Drawing.Size(446, 20);
            this.txtSnapInfo.TabIndex = 4;
            // 
            // btnBrowseSIF
            // 
            this.btnBrowseSIF.Location = new System.Drawing.Point(412, 326);
            this.btnBrowseSIF.Name = "btnBrowseSIF";
            this.btnBrowseSIF.Size = new System.Drawing.Size(75, 23);
            this.btnBrowseSIF.TabIndex = 5;
            this.btnBrowseSIF.Text = "&Browse";
            this.btnBrowseSIF.UseVisualStyleBackColor = true;
            this.btnBrowseSIF.Click += new System.EventHandler(this.btnBrowseSIF_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(32, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(472, 156);
            this.label1.TabIndex = 0;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // SMSQLWzRstrUnmanagedSrc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.btnBrowseSIF);
            this.Controls.Add(this.txtSnapInfo);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Name = "SMSQLWzRstrUnmanagedSrc";
            this.Size = new System.Drawing.Size(588, 390);
            this.Load += new System.EventHandler(this.SMSQLWzRstrArchieve_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
    }
}
