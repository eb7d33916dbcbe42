/*
 * Shows and changes the report folder path that the SnapManager service keeps for one SQL server.
 * On load it asks the agent's service for the current path and for the computer hosting the SQL
 * server, records both, and fills the text box and the hint label. Browse opens a local folder
 * picker only when that host is this machine. OK checks the path and asks before replacing a
 * changed folder. It then creates the report share on the host, first also on the server name when
 * the two differ, and stores the new path through the service.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Text;
using System.Security.Principal;
using Microsoft.Win32;
using System.ServiceModel;

using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
	/// <summary>
	/// Dialog for the report directory settings.
	/// </summary>
	public class SMSQLReportDirSettingsDlg : System.Windows.Forms.Form
	{
        /// <summary>
        /// Connection to the service for one SQL server: m_strServer names the server, and
        /// ServiceProvider.config carries the get and set calls for the report path. It is set in
        /// the constructor and used by the load, Browse and OK handlers.
        /// </summary>
        public SMSQLAgent m_Agent;
        
      #region Design
      #pragma warning disable 1591
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabBkUp;
        private System.Windows.Forms.TabPage tabBackUp;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Label labeExSvr;
        private System.Windows.Forms.FolderBrowserDialog folderBrowser;
        /// <summary>
        /// Public, so code outside the class can read or preset it; a successful OK rewrites it
        /// with the path built in strFilePath.
        /// </summary>
        public System.Windows.Forms.TextBox textReportDir;
        private System.Windows.Forms.Label label2;

        /// <summary>
        /// Report folder the service returned on load. OK compares the text box to it, ignoring
        /// case, to decide whether the folder changed. It stays empty if the load lookup failed.
        /// </summary>
        String m_strOrigFolder = String.Empty;

        //For cluster support
        public string m_strSQLHost = String.Empty;
        
        /// <summary>
        /// When true, a failed lookup on load is not reported, and the text box gets a Report
        /// folder under the process's current directory instead. The constructor sets it to false.
        /// </summary>
        public bool m_bFirstTime;
        
        public SMSQLReportDirSettingsDlg(SMSQLAgent svrAgent)
		{
			
			InitializeComponent();
            // This default remains only when the load handler cannot read the service's path while
            // m_bFirstTime is false, or when the agent fails validation.
            textReportDir.Text = @"C:\Program Files\SnapManager For SQL\Report";
            m_bFirstTime = false;
            labeExSvr.Text = String.Empty;

            m_Agent = svrAgent;
		}

        #region Events

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            
        }
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            

        }

        /// <summary>
        /// A folder picker only sees the local file system, so it is offered only when the recorded
        /// SQL host matches this machine's DNS host name, ignoring case. An empty m_strSQLHost
        /// never matches, so the user is told to type the path.
        /// </summary>
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                string strHost = Dns.GetHostName();
                if (m_strSQLHost.ToLower() == strHost.ToLower())
                {
                    folderBrowser.Description = SMSQLResource.REP_FOLER;
                    folderBrowser.RootFolder = System.Environment.SpecialFolder.Desktop;
                    // The user cannot create a folder from the picker, only choose one that
                    // exists.
                    folderBrowser.ShowNewFolderButton = false;
                    // Starting from the current text preselects that folder in the picker.
                    folderBrowser.SelectedPath = textReportDir.Text;
                    System.Windows.Forms.DialogResult result = folderBrowser.ShowDialog();
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        textReportDir.Text = folderBrowser.SelectedPath;
                    }
                }
                else
                {
                    string strMessage = String.Format("Report directory browse is not available.\n\nEnter the Report Directory path on computer {0} of the SQL server {1}.", m_strSQLHost, m_Agent.m_strServer);
                    MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while selecting the report directory path.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The OK button carries DialogResult.OK, so the dialog closes after this handler unless a
        /// branch sets DialogResult to None. The steps run in order: text checks, agent validation,
        /// choice of host, length limit, change confirmation, share creation, then saving the path.
        /// </summary>
        private void buttonOK_Click_1(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            string strMessage = string.Empty;
            UInt32 uiErrorCode = SMSQLMessageCode.SMSQL_SUCCESS;
            try
            {
                //Check if Textbox is empty
                if (!SMSTR.Valid(textReportDir.Text))
                {
                    MessageBox.Show("Enter a valid path.", SMSQLResource.MSG_TITLE);
                    return;
                }
                string strPath = textReportDir.Text;
                // Rejects text made only of whitespace, such as three spaces.
                if (strPath.Trim() == String.Empty)
                {
                    MessageBox.Show("Enter a valid path.", SMSQLResource.MSG_TITLE);
                    return;
                }

                StringBuilder strFilePath = new StringBuilder(SMSQLKeyStrings.MAX_PATH);

                if (m_Agent.ValidateISnapMgr())
                {
                    // The shares and messages target the SQL host found on load when there is one,
                    // otherwise the server name itself.
                    String strSQLHost = m_Agent.m_strServer;
                    if (SMSTR.Valid(m_strSQLHost))
                    {
                        strSQLHost = m_strSQLHost;
                    }

                    strFilePath.Append(textReportDir.Text);
                    // The normalized path in strFilePath, not the raw text, is what the shares,
                    // the service call and the success message use.
                    SMSQLHelper.PathRemoveBackslash(ref strFilePath);

                    // The limit on the typed path shrinks by the host name length plus a fixed 43
                    // characters. For example, an 8-character host name gives iLength 51, so the
                    // text may be at most MAX_PATH minus 51 characters long. The check measures
                    // the raw text, not the normalized path.
                    int iLength = strSQLHost.Length + 18 + 23 + 2;
                    if (textReportDir.Text.Length > SMSQLKeyStrings.MAX_PATH - iLength)
                    {
                        strMessage = String.Format("The path length is too long. Enter a valid path with length less than {0}.", SMSQLKeyStrings.MAX_PATH - iLength);
                        MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    // bYes set to true means keep the current folder: either the text matches the
                    // original folder ignoring case, or the user gives any answer but Yes to the
                    // change prompt.
                    bool bYes = false;
                    if ((m_strOrigFolder.ToLower() == textReportDir.Text.ToLower()))
                    {
                        bYes = true;
                    }
                    else
                    {
                        strMessage = "The SnapManager for SQL Server report folder for the server on computer ";
                        strMessage += strSQLHost;
                        strMessage += " is changed.\n";
                        strMessage += "The current path for SnapManager for SQL Server report folder share ";
                        strMessage += SMSQLKeyStrings.SERVER_REPORT_FOLDER_SHARE;
                        strMessage += " is set to\n";
                        strMessage += m_strOrigFolder;
                        strMessage += ".\n\n";

                        strMessage += "Do you want to change to the new report folder\n";
                        strMessage += textReportDir.Text;
                        strMessage += "?\n\n";

                        strMessage += "Click Yes to use the new report folder location.\n";
                        strMessage += "Click No to use the old report folder location. \n\n";

                        strMessage += "If you change the report directory, the share on the old report folder location will be removed\n";
                        strMessage += "and a new share is created for the new location.\n";
                        strMessage += "Additionally, you will not be able to access the existing reports ";
                        strMessage += "using SnapManager for SQL Server. \nThey can still be accessed in ";
                        strMessage += m_strOrigFolder;
                        strMessage += " .";

                        
                        if (MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            bYes = true;
                        }
                    }
                    if (bYes == false && uiErrorCode == SMSQLMessageCode.SMSQL_SUCCESS)
                    {
                        // Starting at 1 lets the second share run when the first is skipped
                        // because the host and the server are the same computer.
                        int iStatus = 1;

                        //create share on SnapManager host, with the computer name of the sql server in the remark section.
                        if (String.Compare(strSQLHost, m_Agent.m_strServer, true) != 0)
                        {
                            iStatus = SMHelper.SMHelper.SetReportFolderShare(m_Agent.m_strServer, strFilePath.ToString(), true, SMSQLKeyStrings.SERVER_REPORT_FOLDER_SHARE, SMSQLKeyStrings.SMSQL_SHARE_REMRAK, SMSQLKeyStrings.SMSQL_APP_NAME);
                        }

                        // A status of 1 from the first share lets the second share run; any other
                        // value skips it and falls through to the checks below.
                        if (iStatus == 1)
                        {
                            //Create share on SMSQL service host, with the computer name of the sql server in the remark section.
                            iStatus = SMHelper.SMHelper.SetReportFolderShare(strSQLHost, strFilePath.ToString(), false, SMSQLKeyStrings.SERVER_REPORT_FOLDER_SHARE, SMSQLKeyStrings.SMSQL_SHARE_REMRAK, SMSQLKeyStrings.SMSQL_APP_NAME);
                            if (iStatus == 1)
                            {
                                try
                                {
                                    // The service stores the path only after both shares return 1.
                                    // A fault from it becomes an error code instead of reaching
                                    // the outer catch.
                                    m_Agent.ServiceProvider.config.SetReportFolderPath(strFilePath.ToString());
                                }
                                catch (FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> sfe)
                                {
                                    uiErrorCode = sfe.Detail.ErrorCode;
                                }
                            }
                        }
                        if (iStatus == 1 && uiErrorCode == SMSQLMessageCode.SMSQL_SUCCESS)
                        {
                            strMessage = String.Format("Setup of report directory to {0} on SQL server computer {1} successfully completed.", strFilePath.ToString(), strSQLHost);
                            // The text box shows the normalized path before the dialog closes.
                            textReportDir.Text = strFilePath.ToString();
                            MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            this.Close();
                        }
                        else if (iStatus == 0)
                        {
                            // Setting DialogResult to None cancels the close the OK button's
                            // result would cause, so the dialog stays open for another path. No
                            // message is shown on this branch.
                            DialogResult = DialogResult.None;
                        }
                        else if (uiErrorCode != SMSQLMessageCode.SMSQL_SUCCESS)
                        {
                            strMessage = String.Format("Failed to set the SnapManager Report Directory path on the SQL server computer {0}.", strSQLHost);
                            strMessage += "\n" + SMSQLHResult.GetErrorDescription(uiErrorCode);
                            MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            DialogResult = DialogResult.None;
                        }
                    }
                    else if (bYes == true)
                    {
                        // The folder is unchanged or the user declined the change, so the dialog
                        // closes with nothing written.
                        this.Close();
                    }
                    else
                    {
                        strMessage = String.Format("Failed to set the SnapManager Report Directory path on the SQL server computer {0}.", strSQLHost);
                        strMessage += "\n" + SMSQLHResult.GetErrorDescription(uiErrorCode);
                        MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    MessageBox.Show("Validation of SnapManager for SQL Server reference failed", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                // Any other exception is shown and the dialog closes.
                MessageBox.Show("An error occurred while associating the selected object and the LUN. Retry the operation." + "\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
            finally
            {
                // The cursor is restored on every exit, including the early returns.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Cancel closes the dialog through the button's DialogResult.Cancel, set in
        /// InitializeComponent, so this handler needs no code.
        /// </summary>
        private void buttonCancel_Click_1(object sender, EventArgs e)
        {

        }

        private void tabBackUp_Click(object sender, EventArgs e)
        {

        }

        #endregion
        /// <summary>
        /// Reads the service's path and the computer hosting the SQL server, records them for
        /// Browse and OK, and writes the hint into labeExSvr. Nothing is loaded and the label stays
        /// empty if the agent fails validation.
        /// </summary>
        private void SMEReportDirSettingsDlg_Load(object sender, EventArgs e)
        {
            try
            {
                String strMessage = String.Empty;
                if (m_Agent.ValidateISnapMgr())
                {
                    string SnapMgrFolderPath = string.Empty;
                    string strSQLHost = string.Empty;
                    uint errCode = SMSQLMessageCode.SMSQL_SUCCESS;

                    bool validity = false;
                    try
                    {
                        // A fault is caught here and kept in errCode, so the code below chooses
                        // between reporting it and the first-time fallback.
                        m_Agent.ServiceProvider.config.GetReportFolderPath(out SnapMgrFolderPath, out strSQLHost, m_Agent.m_strServer, out validity);
                    }
                    catch (FaultException<GaldaLor.SnapManager.SMSQLServices.SmException> sfe)
                    {
                        errCode = sfe.Detail.ErrorCode;
                    }

                    if (errCode == SMSQLMessageCode.SMSQL_SUCCESS)
                    {
                        if (SMSTR.Valid(strSQLHost))
                        {
                            // With no host from the service, m_strSQLHost stays empty, which
                            // leaves Browse unavailable and makes OK use the server name.
                            m_strSQLHost = strSQLHost;
                        }
                        m_strOrigFolder = SnapMgrFolderPath;
                        textReportDir.Text = SnapMgrFolderPath;
                    }
                    else
                    {
                        if (m_bFirstTime == false)
                        {
                            strMessage = String.Format("Failed to get the Report Directory path of the SQL server {0}.", m_Agent.m_strServer);
                            strMessage += "\n" + SMSQLHResult.GetErrorDescription(errCode);
                            MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        // First-time fallback: a current directory of D:\App gives D:\App\Report.
                        // m_strOrigFolder stays empty, so OK treats any path as a change and asks
                        // for confirmation.
                        string path = Directory.GetCurrentDirectory();
                        textReportDir.Text = Path.Combine(path, "Report");
                    }

                    if (!SMSTR.Valid(strSQLHost))
                    {
                        strMessage = String.Format("Enter the report directory path for SQL server {0}\n.", m_Agent.m_strServer);
                    }
                    else
                    {
                        m_strSQLHost = strSQLHost;

                        strMessage = String.Format("Enter the report directory path for the SQL server {0}\n on computer {1}.", m_Agent.m_strServer, m_strSQLHost);

                        // This comparison is case-sensitive, unlike the one in OK, so names that
                        // differ only in case get the second note.
                        if (String.Compare(m_Agent.m_strServer, m_strSQLHost) == 0)
                        {
                            strMessage += "\n";
                            strMessage += "\nNote: Cluster shared disk path is supported only for Clustered SQL Server Instance.";
                        }
                        else
                        {
                            strMessage = strMessage + "\n" + "\nNote: Cluster shared disk path is supported only if it belongs \n to the same Cluster group as that of  " + m_Agent.m_strServer.ToUpper();
                        }
                    }
                    labeExSvr.Text = strMessage;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while loading the Report Directory settings.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonHelp_Click_1(object sender, EventArgs e)
        {
            // Opens one fixed topic of the compiled help file.
            Help.ShowHelp(this, @"SnapMgrSql.chm", @"GUID-1D412C13-3EFE-4906-9942-B690025F13FE.html");
        }


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a true disposing releases the designer container; the base call runs in both
			// cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.Icon = SMSQLKeyStrings.AppIcon;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLReportDirSettingsDlg));
            this.tabBkUp = new System.Windows.Forms.TabControl();
            this.tabBackUp = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.textReportDir = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.labeExSvr = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this.tabBkUp.SuspendLayout();
            this.tabBackUp.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabBkUp
            // 
            this.tabBkUp.Controls.Add(this.tabBackUp);
            resources.ApplyResources(this.tabBkUp, "tabBkUp");
            this.tabBkUp.Name = "tabBkUp";
            this.tabBkUp.SelectedIndex = 0;
            // 
            // tabBackUp
            // 
            this.tabBackUp.BackColor = System.Drawing.Color.Transparent;
            this.tabBackUp.Controls.Add(this.label2);
            this.tabBackUp.Controls.Add(this.textReportDir);
            this.tabBackUp.Controls.Add(this.buttonBrowse);
            this.tabBackUp.Controls.Add(this.labeExSvr);
            resources.ApplyResources(this.tabBackUp, "tabBackUp");
            this.tabBackUp.Name = "tabBackUp";
            this.tabBackUp.UseVisualStyleBackColor = true;
            this.tabBackUp.Click += new System.EventHandler(this.tabBackUp_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textReportDir
            // 
            resources.ApplyResources(this.textReportDir, "textReportDir");
            this.textReportDir.Name = "textReportDir";
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // labeExSvr
            // 
            resources.ApplyResources(this.labeExSvr, "labeExSvr");
            this.labeExSvr.Name = "labeExSvr";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click_1);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click_1);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click_1);
            // 
            // SMSQLReportDirSettingsDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.tabBkUp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLReportDirSettingsDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SMEReportDirSettingsDlg_Load);
            this.tabBkUp.ResumeLayout(false);
            this.tabBackUp.ResumeLayout(false);
            this.tabBackUp.PerformLayout();
            this.ResumeLayout(false);

		}
      #pragma warning restore 1591
      #endregion
   }
}
