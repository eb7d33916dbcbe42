/*
 * Implements one page of a configuration wizard where the user picks the SQL Server used for
 * backup verification, how to log in to it, and where snapshots are mounted there (a free drive
 * letter or an NTFS directory). On Load, InitializeControl fills the server list through
 * EnumerateVerificationServersOptimally, which uses a cached XML list or a live enumeration, and
 * then copies stored settings from the public m_ fields into the controls. Picking a server reads
 * that server's mount point registry settings through ShowVerSettings. On Next, ActionNext runs
 * VerifyVerificationSettings and SaveSetting only when m_bModified is set, and then moves on using
 * the SMWzPageMetadata kept in Tag. Initialize must run before ActionNext, because navigation
 * dereferences m_Wizard and m_smWz.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Xml;
using System.ServiceModel;

using SMUIBaseLib;
using SMSQLClientCommon;
using SMSQLUISnapIn;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    public partial class SMSQLWzConfigVer : UserControl, ISMWizardPage
    {
        // Variables
        public string m_strServer = string.Empty;
        /// <summary>
        /// Server chosen in an earlier round. VerifyVerificationSettings asks for confirmation when
        /// the new server differs from it, but only if this is not empty, a single space or null.
        /// btn_VerSrvrSet_Click refreshes it from the per-instance map.
        /// </summary>
        public string m_strOldServer = "";
        /// <summary>
        /// Keyed by the text of cmbClusterInstances. btn_VerSrvrSet_Click reads this map with the
        /// indexer, so a key that is not present throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, SMVerSetInfo> m_MapSQLSrvrVerSet = new Dictionary<string, SMVerSetInfo>();
        public string m_strLogin = string.Empty;
        public string m_strPasswd = string.Empty;
        /// <summary>
        /// 1 means Windows (NT) authentication and 0 means a SQL Server login. The two auth radio
        /// handlers set it, and VerifyVerificationSettings sets it again from rdSQLAuth.
        /// </summary>
        public UInt32 m_nAuth = 1;
        public SMSQLAgent m_Agent;
        /// <summary>
        /// Verification server name taken from the combo text. "." and "local" are replaced with
        /// the real host name before use.
        /// </summary>
        public string m_strMountSvrName = string.Empty;
        public string m_strMountPointDir = string.Empty;
        /// <summary>
        /// Directory read from the registry for the current server. It is the fallback when the
        /// text box is empty and the baseline for the change notice, compared case-insensitively.
        /// </summary>
        public string m_strOldMountPointDir = string.Empty;
        public string m_strClustInst = string.Empty;
        /// <summary>
        /// True selects mounting on an available drive letter (rdAutoAssign). False selects
        /// mounting into the NTFS directory (rdMountNTFS).
        /// </summary>
        public bool m_bUseDrvIfAvail = true;
        public bool m_bFirstTime;
        public bool m_bForVerifyServer = true;
        public String m_strVerServer = string.Empty;
        public SMSQLConfigWiz m_Wizard;
        /// <summary>
        /// Set only by the two auth radio handlers. In ActionNext it decides whether validation and
        /// saving run, and in VerifyVerificationSettings it makes the UI values override the stored
        /// ones.
        /// </summary>
        public bool m_bModified;
        /// <summary>
        /// When this is true and m_bGUI is false, InitializeControl skips loading stored settings
        /// and only restores the authentication controls from the fields.
        /// </summary>
        public bool m_bVerificationImported;
        public bool m_bSkipSetup;
        public bool m_bGUI;
        /// <summary>
        /// While true, the server-change confirmation is suppressed. It is cleared only after the
        /// registry write succeeds.
        /// </summary>
        public bool m_bFirstSet;

        public bool m_bLocalOnly;
        public bool m_bForRestoreOnly;
        public bool m_bMountDB;
        public bool m_bMachinesForPasswdEncryptionOnly;

        /// <summary>
        /// Mirrors the contents of ListofVerificatonServers.xml next to the assembly, so later
        /// loads can skip the slow enumeration.
        /// </summary>
        private List<string> m_lstAllVerificationServers = new List<string>();
        /// <summary>
        /// Only picks which error text the catch in VerifyVerificationSettings shows.
        /// </summary>
        public bool m_isConfigWizardPage;

        /// <summary>
        /// Raised by the radio and browse handlers so the hosting code can react to edits. Each
        /// raise is guarded by a null check, because no subscriber may exist.
        /// </summary>
        public delegate void SetModified();
        public event SetModified eventModified;
        public string m_strLocalHost;
        /// <summary>
        /// Wizard host used for navigation. It is set through Initialize or the WzBase setter.
        /// </summary>
        protected SMWizBase m_smWz;

         /// <summary>
         /// The agent is stored before InitializeComponent. Tag receives metadata whose
         /// m_panelCurrent is this page, and ActionNext, ActionBack and IsNextSet read it back.
         /// m_bGUI stays false with this constructor.
         /// </summary>
         public SMSQLWzConfigVer(SMSQLAgent sqlAgent)
         {
             this.m_Agent = sqlAgent;
             InitializeComponent();

             // Store the Metadata of this page for easy navigation
             SMWzPageMetadata pageMetadata = new SMWzPageMetadata(this);
             pageMetadata.m_panelCurrent = this;
             this.Tag = pageMetadata;
         }
        
        /// <summary>
        /// Same as the other constructor, but it also records bGUI. That flag makes
        /// VerifyVerificationSettings read the combo and the text box again, and makes
        /// InitializeControl always load stored settings.
        /// </summary>
        public SMSQLWzConfigVer(SMSQLAgent sqlAgent, bool bGUI)
        {
            this.m_Agent = sqlAgent;
            InitializeComponent();

            // Store the Metadata of this page for easy navigation
            SMWzPageMetadata pageMetadata = new SMWzPageMetadata(this);
            pageMetadata.m_panelCurrent = this;
            this.Tag = pageMetadata;
            m_bGUI = bGUI;

        }
         #region ISMWzPage Members
         /// <summary>
         /// Exposes the same field that Initialize writes. The setter does not update m_Wizard, so
         /// only Initialize prepares the page for ActionNext.
         /// </summary>
         public SMWizBase WzBase
         {
             get { return m_smWz; }
             set { m_smWz = value; }
         }

         public string NavigationID
         {
             get { return SMSQLResource.W_CONFIG_VSERVER; }
         }

         public string PageTitle
         {
             get { return SMSQLResource.RES_SNAPMGR_CONFIG_VER_TITLE; }
         }

         /// <summary>
         /// Help, Back, Next and Cancel are shown and Finish is hidden; ActionNext continues to the
         /// move-database page and ActionFinish returns false.
         /// </summary>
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

         /// <summary>
         /// If the wizard is not an SMSQLConfigWiz, m_Wizard becomes null. ActionNext then throws
         /// on m_Wizard.ctrlConfigStart, and its catch turns that into an error dialog.
         /// </summary>
         public void Initialize(SMWizBase smWz)
         {
             m_smWz = smWz;
             m_Wizard = m_smWz as SMSQLConfigWiz;
         }

         /// <summary>
         /// Nothing runs on activation; the controls are filled by the Load event instead.
         /// </summary>
         public void OnActivatePage()
         {
         }
         public bool ProcessPage()
         {
             return VerifyVerificationSettings();
         }

         /// <summary>
         /// Checks and applies the verification settings in order: the deferral checkbox, the
         /// server name, a virtual-machine pairing check over WMI, credentials, the mount
         /// directory, the service-side validation, the registry write, and finally the stored
         /// settings and the agent data. Each failed step shows a dialog and returns false.
         /// </summary>
         public bool VerifyVerificationSettings()
         {
             bool bSudo;
             int iVersion = 0;

             try
             {
                 // With deferral checked, nothing is validated or written and the page counts as
                 // valid.
                 if (checkSetVerLater.Checked == true)
                 {
                     // User does not want to set the verified server as this time.
                     return true;
                 }

                 UInt32 lRet = 0x0;
                 
                 
                 // In GUI or modified mode the combo text and the text box are the source. The
                 // registry values for that server are read into m_strOldMountPointDir, and the
                 // call may rewrite the server name through ref. bSudo receives the drive-letter
                 // flag, so m_bUseDrvIfAvail keeps the radio choice.
                 if (m_bGUI || m_bModified)
                 {
                     m_strMountSvrName = cmdVerificationServer.Text;
                     m_strMountPointDir = txtMountPoint.Text;
                     //Get Mount Point Setting for current selected server
                     bSudo = false;
                     lRet = m_Agent.GetMountPointRegSettings(ref  m_strMountSvrName, ref m_strOldMountPointDir, ref bSudo);
                 }
                 else 
                 {
                     // When the start page uses a control file, m_strMountSvrName keeps the value
                     // set elsewhere. Otherwise the combo text is taken. The mount directory is
                     // left as it is in both cases.
                     if((m_Wizard != null) && (m_Wizard.ctrlConfigStart.m_bUseCtrlFile == false ))
                        m_strMountSvrName = cmdVerificationServer.Text;
                 }

                 // Cleared up front so Windows authentication ends with empty credentials in the
                 // stored settings and the agent data.
                 m_strLogin = string.Empty;
                 m_strPasswd = string.Empty;

                 bool bNTAuth = true;

                 m_nAuth = 1;
                 if (rdSQLAuth.Checked == true)
                 {
                     bNTAuth = false;
                     m_nAuth = 0;
                 }
                 
                 // A name made only of whitespace is rejected the same way as an empty one.
                 if (m_strMountSvrName.Trim().Length == 0)
                 {
                     MessageBox.Show("Please select a SQL Server from the list.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                     return false;
                 }

                 // Replacing the aliases with the real host name gives WMI and the later
                 // case-insensitive comparisons an actual machine name.
                 if (m_strMountSvrName == "." || m_strMountSvrName == "local")
                 {
                     SMSQLConfigHelper.GetHostName(ref m_strMountSvrName);
                 }

                 // On a cluster (m_bMSCS) the node name is queried instead of the SQL host name,
                 // because WMI is asked about a machine.
                 string strSrcServer = m_Agent.m_Data.m_strSQLHostName; 
                 if (m_Agent.m_Data.m_bMSCS == true)
                     strSrcServer = m_Agent.m_Data.m_strMSCSNode;

                 // Display warning if source server is VMware and the chosen
                 // verification server is not. This combination doesn't work.
                 try { 

                     // Any exception from either wrapper, such as WMI being unreachable, stops
                     // validation with an error dialog; the check is not skipped.
                     SMWMIWrapper wmiSrc = new SMWMIWrapper(strSrcServer);
                     SMWMIWrapper wmiDest= new SMWMIWrapper(m_strMountSvrName);

                     // Only the pairing where IsVMware is true for the source and false for the
                     // destination prompts. Any answer other than Yes returns false.
                     if (wmiSrc.IsVMware() == true &&
                        wmiDest.IsVMware() == false ) {

			string warning = "\n\nWARNING: You cannot specify a non-VMware virtual machine as a verification server if the source database(s) reside on VMDK storage.";
	
			string message =  String.Format(
			    "The source SQL Server (host: {0}) is running on a VMware virtual machine. The selected destination server {1} is not on a VMware virtual machine {2}." +
			    "\n{3}\n\nWould you like to continue with your selection anyway?",
			  
				strSrcServer, m_strMountSvrName.ToUpper(), wmiDest.SystemModelDescription(), warning);


				if (DialogResult.Yes != MessageBox.Show(message, SMSQLResource.MSG_TITLE,MessageBoxButtons.YesNo , MessageBoxIcon.Warning))
                                         return false;
                      }

                 } catch (Exception ex) { 

			 string strMsg =  "WMI query failed to get server model on " +
				 strSrcServer + " or " +  m_strMountSvrName +  "\nDetails : " + ex.Message +
				 "\n\nIt may be due to Network Discovery being off or firewall being on."; 

                         MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE,
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
			 return false;
		 }


                 // we are just collecting the data... we'll use it later
                 if (m_nAuth == 0)
                 {
                     // Both fields must hold something other than blanks. The values are trimmed,
                     // so a password with leading or trailing spaces is kept without them.
                     if ((txtLoginName.Text.Trim().Length == 0) || (txtPassword.Text.Trim().Length == 0))
                     {
                         MessageBox.Show("Please provide valid login and password for SQL Server login.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                         return false;
                     }

                     m_strLogin = txtLoginName.Text.Trim();
                     m_strPasswd = txtPassword.Text.Trim();
                 }

                 // The helper may ask the user to confirm a UNC path, and answering No returns
                 // false. For a UNC path, the directory checks and the server-change confirmation
                 // below are skipped.
                 bool bIsUNCPath = false;
                 if (CheckMountPointPathForSMB(ref bIsUNCPath) == false)
                 {
                     return false;
                 }

                 if (bIsUNCPath == false)
                 {
                     // Directory mode needs a directory. An empty text box falls back to the
                     // registry value, and if both are empty the page stops.
                     if (m_bUseDrvIfAvail == false)
                     {
                         if (string.IsNullOrEmpty(m_strMountPointDir))
                         {
                             if (string.IsNullOrEmpty(m_strOldMountPointDir))
                             {
                                 MessageBox.Show("Please set default mount point directory for server:" + m_strMountSvrName + ".", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                 return false;
                             }
                             m_strMountPointDir = m_strOldMountPointDir;
                         }
                         else if (((m_strMountPointDir != string.Empty)) && (m_strMountPointDir.ToLower() != m_strOldMountPointDir.ToLower()))
                         {
                             string strMessage = string.Format("The default mount point directory is about to be changed to {0}.\n\n", m_strMountPointDir);
                             strMessage += "If SQL Server failover cluster instance is selected as verification server, the mount point directory should be on a shared disk in the same cluster group.\n";

                             if (MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information) == DialogResult.No)
                             {
                                 return false;
                             }
                         }
                     }
                     else if (m_bUseDrvIfAvail)
                     {
                         if (string.IsNullOrEmpty(m_strMountPointDir))
                         {
                             if (!m_bGUI)
                             {
                                 if (string.IsNullOrEmpty(m_strOldMountPointDir))
                                 {
                                     MessageBox.Show("Please set default mount point directory before clicking next.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                     return false;
                                 }
                                 m_strMountPointDir = m_strOldMountPointDir;
                             }
                             else
                             {
                                 MessageBox.Show("The default mount point directory in verification settings is not set. The default mount point directory needs to be specified even if drive letter is selected. The default mount point directory will be used if there is no available drive letter.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                 return false;
                             }
                         }
                     }

                     // Confirmation about scheduled jobs appears only for a verification-server
                     // page, an existing previous server, and not the first set. The names are
                     // compared ignoring case, so "SQL01" against "sql01" does not prompt.
                     if (m_bForVerifyServer == true &&
                         m_strOldServer != string.Empty && m_strOldServer != " " && m_strOldServer != null &&
                         m_strMountSvrName.ToLower() != m_strOldServer.ToLower() &&
                         m_bFirstSet == false)
                     {
                         string strMessage = string.Format("The verification server is about to be changed to {0}. Previously existing scheduled jobs may need to be deleted using Scheduled Tasks in the Windows Control Panel or SQL Server Agent Job in SSMS and then recreated using SnapManager in order to reflect the new verification server.\n\n", m_strMountSvrName);
                         strMessage += "The verification server and the default mount point directory should be both shared or both non-shared.\n\nDo you want to continue?";
                         if (MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                         {
                             return false;
                         }
                     }
                 }

                 // Only a FaultException<SmException> sets this code. Any other exception goes to
                 // the outer catch.
                 UInt32 error = (uint)SMConstants.SM_NO_ERROR;
                 try
                 {
                     bool isClusterInstance = false;
                     bool isCnoMonitoredInstance = false;

                     // Validation runs on the service. It returns the SQL version and whether the
                     // server is a cluster instance and whether it is monitored through a CNO, all
                     // as out parameters.
                     m_Agent.ServiceProvider.admin.ValidateMountSqlServer2( m_strMountSvrName, m_strLogin, m_strPasswd, 
                         bNTAuth,
                         true, out iVersion, false, out isClusterInstance, out isCnoMonitoredInstance);
                     // In drive-letter mode, a clustered instance reported as CNO-monitored is
                     // rejected with an error dialog.
                     if (m_bUseDrvIfAvail == true)
                     {
                         if (isClusterInstance == true) {
                             if (isCnoMonitoredInstance == true)
                             {
                                 string strMsg = String.Format(
                                   "The verification server {0} is a Windows 2003 or older cluster server." +
                                   "  Using available drive letter for mounting snapshot on clustered instance " +
                                   "is not supported on Windows Server 2003 because SQL server resources " +
                                   "will need to be taken offline during the verification process." +
                                   "\n\nPlease use a mount point directory belonging a shared disk on the " +
                                   "SQL Server cluster group.", 
                                   m_strMountSvrName);

                                 MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error); 
                                 return false;
                             }
                         }
                     }

                     // The agent data is updated only when the validation call returned without a
                     // fault.
                     m_Agent.m_Data.m_lVerifySqlVersion = iVersion;
                     m_Agent.m_Data.m_strMountSvrName = m_strMountSvrName;
                 }
                 catch (FaultException<SmException> ex)
                 {
                     error = ex.Detail.ErrorCode;
                 }

                 // The listed codes are treated like success and processing goes on to the
                 // registry write. Any other code is reported; one of them gets a message that
                 // names the server, and the page stays put.
                 if (error != (uint)SMConstants.SM_NO_ERROR &&
                     error != 0xC0040803u &&
                     error != 0xC0040801u &&
                     error != 0xC00408DAu &&
                     error != 0xC00408DBu &&
                     error != 0xC0040841u)
                 {
                     string strMsg = "Failed to validate SQL Server for verification.";

                     if (error == 0x80040154u)
                     {
                         strMsg = "\nFailed to verify SnapManager for SQL Server.\nPlease make sure SnapManager for SQL Server is installed correctly on computer ";
                         strMsg += m_strMountSvrName;
                     }
                     SMSQLHResult.ReportCode(error, strMsg);
                     return false;
                 }

                 // Set Mount Point Registry entries too
                 if (m_Agent.SetMountPointRegSettings(m_strMountSvrName, m_strMountPointDir, m_bUseDrvIfAvail) == false)
                 {
                     // Failed to Set Mount Point Registry Entries.
                     return false;
                 }
                 // Clearing this only after a successful registry write means later server changes
                 // are confirmed again.
                 m_bFirstSet = false;


                 // The second argument is true for Windows authentication. The deferral flag is
                 // always false here, because a checked box returns earlier.
                 SMConfigBase.SetVerificationSettings(checkSetVerLater.Checked,
                                                     (m_nAuth == 0) ? false : true,
                                                     m_strMountSvrName, m_strLogin,
                                                     m_strMountPointDir,
                                                     m_Agent.m_strServer);

                 // The agent data follows the chosen authentication. With Windows authentication
                 // the stored credentials are cleared and no password is needed.
                 if (m_nAuth == 1)
                 {
                     m_Agent.m_Data.m_bNeedPasswd = false;
                     m_Agent.m_Data.m_strMountLogin = string.Empty;
                     m_Agent.m_Data.m_strMountPasswd = string.Empty;
                     m_Agent.m_Data.m_bMountNTAuth = true;
                 }
                 else
                 {
                     m_Agent.m_Data.m_bNeedPasswd = true;
                     m_Agent.m_Data.m_strMountLogin = m_strLogin;
                     m_Agent.m_Data.m_strMountPasswd = m_strPasswd;
                     m_Agent.m_Data.m_bMountNTAuth = false;
                 }
             }
             catch (Exception ex)
             {
                 // Any other exception ends here. m_isConfigWizardPage selects the wording, and
                 // the page reports failure.
                 if(m_isConfigWizardPage)
                     MessageBox.Show("Failed to configure Verification server settings: " + m_strOldServer + ".Please retry the operation.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                 else
                    MessageBox.Show("An Error occurred while setting the Verification Server.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                 return false;
             }
             return true;
         }

         /// <summary>
         /// An empty directory counts as acceptable and not UNC. A path that Uri cannot parse as
         /// absolute makes the constructor throw, and that exception reaches the caller's catch.
         /// For example, "\\host\share\mnt" is UNC and prompts, while "C:\Mount" is a local file
         /// URI and passes silently.
         /// </summary>
         public bool CheckMountPointPathForSMB(ref bool bIsUNCPath)
         {
             bIsUNCPath = false;
             if (string.IsNullOrEmpty(m_strMountPointDir))
             {
                 return true;
             }

             Uri oUri = new Uri(m_strMountPointDir);

             if (oUri.IsUnc == true)
             {
                 bIsUNCPath = true;
                 string strMessage = "You are specifying a UNC path as the default mount point directory which indicates that: ";
                 strMessage += "\n\n1. A Failover Cluster Instance (FCI) is selected as the verification server;\n2. The selected FCI verification server uses SMB share only;\n3. The connected SQL Server instance uses SMB share only.\n";
                 strMessage += "\nThe backup verification and database clone will fail if a default mount point directory is not specified correctly and you are not running SMB only configuration.\n";
                 strMessage += "\nAre you sure you want to specify a UNC path as the default mount point directory?";

                 if (MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                 {
                     return false;
                 }
             }
             return true;
         }

         /// <summary>
         /// Only a page marked modified runs validation and saving before moving on. An unmodified
         /// page navigates straight away.
         /// </summary>
         public void ActionNext()
         {
             try
             {
                 Cursor.Current = Cursors.WaitCursor;
                 if (m_bModified == true)
                 {
                     if (ProcessPage() == false)
                     {
                         return;
                     }

                     if (SaveSetting() == false)
                     {
                         return;
                     }
                 }

                 // The move-database page is refreshed once, and then the flag is cleared so later
                 // Next clicks skip it.
                 if (m_Wizard.ctrlConfigStart.m_bNeed2Fresh == true)
                 {
                     m_Wizard.ctrlConfigMoveDB.SetActive();
                     m_Wizard.ctrlConfigStart.m_bNeed2Fresh = false;
                 }

                 // The current panel is hidden first. An already linked next page is reused;
                 // otherwise the move-database page is added after this one.
                 SMWzPageMetadata pageMetadata = this.Tag as SMWzPageMetadata;
                 pageMetadata.m_panelCurrent.Visible = false;

                 // Proceed based on the Navigation defined initially
                 if (pageMetadata.m_wzNext != null)
                 {
                     // Show previously stored Next Wizard Page
                     m_smWz.ShowWizardPage(pageMetadata.m_wzNext);
                 }
                 else
                 {
                     // Show new wizard page
                     m_smWz.AddtoWizard(this, m_Wizard.ctrlConfigMoveDB);
                 }
             }
             catch (Exception ex)
             {
                 MessageBox.Show("Failed to configure Verification server settings.Please retry the operation.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                 return;
             }
             finally
             {
                 Cursor.Current = Cursors.Default;
             }
         }

         /// <summary>
         /// Going back runs no validation, so unsaved edits on this page are kept in the controls
         /// but not checked.
         /// </summary>
         public void ActionBack()
         {
             SMWzPageMetadata pageMetadata = this.Tag as SMWzPageMetadata;
             pageMetadata.m_panelCurrent.Visible = false;
             m_smWz.ShowWizardPage(pageMetadata.m_wzPrev);
         }

         /// <summary>
         /// Cancel is always allowed and Finish never completes from this page.
         /// </summary>
         public bool ActionCancel()
         {
             return true;
         }

         public bool ActionFinish()
         {
             return false;
         }

         /// <summary>
         /// True only when Tag holds metadata that already points to a next page.
         /// </summary>
         bool IsNextSet
         {
             get
             {
                 SMWzPageMetadata pageMetadata = this.Tag as SMWzPageMetadata;
                 if (pageMetadata == null)
                 {
                     return false;
                 }
                 if (pageMetadata.m_wzNext == null)
                 {
                     return false;
                 }
                 return true;
             }
         }

         /// <summary>
         /// Opens the help topic for this page from the compiled help file.
         /// </summary>
         public void ActionHelp()
         {
             Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-D68B82D3-EE5A-4506-81E8-9DA656E1DE90.html");
    
         }

         

         /// <summary>
         /// Only checks that a verification server is entered and warns if not; nothing else is
         /// applied.
         /// </summary>
         public void buttonAdv_Click(object sender, EventArgs e)
         {
             try
             {
                 if ((cmdVerificationServer.Text == null) || (cmdVerificationServer.Text == string.Empty))
                 {
                     MessageBox.Show("Please select a verification server.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                     return;
                 }
             }
             catch (Exception ex)
             {
                 MessageBox.Show("An Error occurred while setting the Mount Point settings.Please retry the operation.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
             }
         }
         #endregion ISMWzPage Members

        #region agent loading
         /// <summary>
         /// Fills the server list, then loads values from one of three sources: review-config mode,
         /// the stored settings, or imported fields (authentication only). bRefresh true throws
         /// away the cached server list.
         /// </summary>
         public void InitializeControl(bool bRefresh)
         {
             try
             {
                 Cursor.Current = Cursors.WaitCursor;
                 // The instance combo is disabled and only shows the agent's server.
                 cmbClusterInstances.Enabled = false;
				 EnumerateVerificationServersOptimally(bRefresh);

                 // In review mode the fields are copied into the controls and directory mode is
                 // selected. That fires rdMountNTFS_CheckedChanged, which sets m_bUseDrvIfAvail to
                 // false.
                 if ((m_Wizard != null) && !(m_Wizard.ctrlConfigImpExp == null)
                     && (m_Wizard.ctrlConfigImpExp.checkReviewConfig.Checked == true))
                 {
                     cmbClusterInstances.Text = m_Agent.m_strServer;
                     cmdVerificationServer.Text = m_strMountSvrName;
                     txtMountPoint.Text = m_strMountPointDir;
                     // Use available drive letter is not checked.
                     rdMountNTFS.Checked = true;

                 }

                // LoadVerificationSettings receives this page and fills its fields for the agent's
                // server, and the controls then show them. Setting the radio buttons fires their
                // handlers, which update m_bUseDrvIfAvail and raise eventModified.
                if ((m_bVerificationImported == false) || (m_bGUI == true))
                 {
                     SMSQLConfigHelper.LoadVerificationSettings(this, m_Agent.m_strServer);

                     cmbClusterInstances.Text = m_Agent.m_strServer;
                     cmdVerificationServer.Text = m_strMountSvrName;
                     txtMountPoint.Text = m_strMountPointDir;
                     rdAutoAssign.Checked = m_bUseDrvIfAvail;
                     rdMountNTFS.Checked = !m_bUseDrvIfAvail;
                 }
                 else
                 {
                     // In imported mode only the authentication controls are restored. Setting
                     // rdNTAuth.Checked fires the radio handlers, which set m_nAuth and
                     // m_bModified.
                     if (m_nAuth == 1)
                     {
                         txtLoginName.Enabled = false;
                         txtPassword.Enabled = false;
                         lblLoginName.Enabled = false;
                         lblPassword.Enabled = false;
                         rdNTAuth.Checked = true;
                     }
                     else
                     {
                         txtLoginName.Enabled = true;
                         txtPassword.Enabled = true;
                         lblLoginName.Enabled = true;
                         lblPassword.Enabled = true;
                         txtLoginName.Text = m_strLogin;
                         txtPassword.Text = m_strPasswd;
                         rdNTAuth.Checked = false;
                     }
                     rdSQLAuth.Checked = !rdNTAuth.Checked;
                 }

             }
             catch (Exception ex)
             {
                 Cursor.Current = Cursors.Default;
                 MessageBox.Show("An Error occurred while loading the Database Verification Server settings.\nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                 return;
             }
             finally
             {
                 Cursor.Current = Cursors.Default;
             }
         }

         #endregion

         #region events
         /// <summary>
         /// Loads with the cached server list; only the Refresh button forces a new enumeration.
         /// </summary>
         public void SMSQLWzConfigVer_Load(object sender, EventArgs e)
         {
            InitializeControl(false);     
         }

         /// <summary>
         /// Deferring disables the server and mount controls. The authentication controls and the
         /// Browse button keep their state.
         /// </summary>
         private void checkSetVerLater_CheckedChanged(object sender, EventArgs e)
         {
             cmdVerificationServer.Enabled = !(checkSetVerLater.Checked);
             rdAutoAssign.Enabled = !(checkSetVerLater.Checked);
             rdMountNTFS.Enabled = !(checkSetVerLater.Checked);
             txtMountPoint.Enabled = !(checkSetVerLater.Checked);
         }

         /// <summary>
         /// Wired to rdNTAuth. It does not read Checked, so it runs when the button is checked and
         /// also when it is unchecked, and each run marks the page modified.
         /// </summary>
         private void radioButton1_CheckedChanged(object sender, EventArgs e)
         {
             m_nAuth = 1;

             txtLoginName.Enabled = false;
             txtPassword.Enabled = false;
             lblLoginName.Enabled = false;
             lblPassword.Enabled = false;

             if (eventModified != null)
             {
                 eventModified();
             }

             m_bModified = true;
         }

         /// <summary>
         /// Wired to rdSQLAuth. Like the NT handler, it runs on any state change and enables the
         /// login fields.
         /// </summary>
         private void radioButton2_CheckedChanged(object sender, EventArgs e)
         {
             m_nAuth = 0;

             txtLoginName.Enabled = true;
             txtPassword.Enabled = true;
             lblLoginName.Enabled = true;
             lblPassword.Enabled = true;

             if (eventModified != null)
             {
                 eventModified();
             }

             m_bModified = true;
         }

         /// <summary>
         /// Opens the modal mount point settings dialog for the same agent. Any failure is shown
         /// instead of thrown.
         /// </summary>
         private void btnAdvanced_Click(object sender, EventArgs e)
         {
             try
             {
                 SMSQLMntPtSettingsDlg dlg = new SMSQLMntPtSettingsDlg(m_Agent);
                 dlg.ShowDialog();
             }
             catch (Exception ex)
             {
                 MessageBox.Show("Failed to load mount point settings. Details: " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
             }
         }
         /// <summary>
         /// Prefers the selected item over the typed text. The registry is read into
         /// m_strMountPointDir and m_bUseDrvIfAvail, and the directory is copied to
         /// m_strOldMountPointDir as the baseline for the change notice. An empty name does
         /// nothing.
         /// </summary>
         private void ShowVerSettings()
         {
             ComboBox cbServer = cmdVerificationServer;

             string strValue = String.Empty;
             if (cbServer.SelectedItem != null)
             {
                 strValue = cbServer.SelectedItem.ToString();
             }
             else
             {
                 strValue = cbServer.Text;
             }

             if (!String.IsNullOrEmpty(strValue))
             {
                 // Show Registry values too
                 m_Agent.GetMountPointRegSettings(ref strValue, ref m_strMountPointDir, ref m_bUseDrvIfAvail);
                 m_strOldMountPointDir = m_strMountPointDir;
                 txtMountPoint.Text = m_strMountPointDir;
                 rdAutoAssign.Checked = m_bUseDrvIfAvail;
                 rdMountNTFS.Checked = !m_bUseDrvIfAvail;                
                 // In directory mode, whether Browse is usable depends on whether the chosen
                 // server is this machine.
                 if (rdMountNTFS.Checked == true)
                 {
                     EnableBrowseBtn();
                 }
             }
         }
         /// <summary>
         /// Hooked to SelectionChangeCommitted, so it runs on a user selection and not when code
         /// sets Text.
         /// </summary>
         private void cmdVerificationServer_SelectedIndexChanged(object sender, EventArgs e)
         {
             ComboBox cbServer = (ComboBox)sender;
             ShowVerSettings();
         }

         /// <summary>
         /// Pressing Enter applies a server name typed into the combo.
         /// </summary>
         private void cmdVerificationServer_KeyPress(object sender, KeyPressEventArgs e)
         {
             if (e.KeyChar == '\r')
             {
                 ShowVerSettings();
             }
         }
         /// <summary>
         /// Drive-letter mode disables directory entry and raises eventModified, but does not set
         /// m_bModified.
         /// </summary>
         private void rdAutoAssign_CheckedChanged(object sender, EventArgs e)
         {
             txtMountPoint.Enabled = false;
             btnBrowse.Enabled = false;
             m_bUseDrvIfAvail = true;
             if (eventModified != null)
             {
                 eventModified();
             }
         }

        /// <summary>
        /// The folder dialog browses this machine, so Browse is enabled only when the server's host
        /// root equals the local host name, ignoring case, or for the cluster case below. For
        /// example, local "NODE1" with server "node1\INST" enables it. Any exception is swallowed
        /// and the button keeps its previous state.
        /// </summary>
        public void EnableBrowseBtn()
        {
            try
            {
                SMSQLClientCommon.SmSqlPath.GetHostName(ref m_strLocalHost);
                string strLocalHostName = m_strLocalHost;

                // Get whether in failover cluster instance or not
                // Strip the named instance if any is specified
                string strPureHostName;

                ComboBox cbServer = cmdVerificationServer;
                string strValue = String.Empty;
                if (cbServer.SelectedItem != null)
                {
                    strValue = cbServer.SelectedItem.ToString();
                }
                else
                {
                    strValue = cbServer.Text;
                }

                SMSQLClientCommon.SmSqlSrvName.GetExpandedHostRoot(strValue, out strPureHostName);

                if (!string.IsNullOrEmpty(strLocalHostName) && !string.IsNullOrEmpty(strPureHostName) && (strLocalHostName.ToLower() == strPureHostName.ToLower()))
                {
                    btnBrowse.Enabled = true;
                }
                else
                {
                    // On a cluster, Browse is enabled when this machine is the active node and the
                    // chosen host equals the agent's server name.
                    if (m_Agent.m_Data.m_bMSCS == true)
                    {
                        if (m_Agent.m_ClusterNodes.strActiveNode.ToLower() == strLocalHostName.ToLower() && m_Agent.m_strServer.ToLower() == strPureHostName.ToLower())
                        {
                            btnBrowse.Enabled = true;
                            return;
                        }
                    }
                    btnBrowse.Enabled = false;
                }
            }
            catch { /*NOP*/}
        }

         /// <summary>
         /// Enables the directory box, recomputes Browse for the current server, and switches to
         /// directory mode.
         /// </summary>
         private void rdMountNTFS_CheckedChanged(object sender, EventArgs e)
         {
             txtMountPoint.Enabled = true;
             EnableBrowseBtn();
             m_bUseDrvIfAvail = false;
             if (eventModified != null)
             {
                 eventModified();
             }
         }

         /// <summary>
         /// Starts from the Desktop root with the current text preselected. Cancel keeps the text
         /// as it was, but eventModified is raised either way.
         /// </summary>
         private void btnBrowse_Click(object sender, EventArgs e)
         {
             folderBrowser.Description = SMSQLResource.BROWSE_MP;
             folderBrowser.RootFolder = Environment.SpecialFolder.Desktop;
             folderBrowser.ShowNewFolderButton = false;
             folderBrowser.SelectedPath = txtMountPoint.Text;
             DialogResult result = folderBrowser.ShowDialog();

             if (result == DialogResult.OK)
             {
                 txtMountPoint.Text = folderBrowser.SelectedPath;
             }

             if (eventModified != null)
             {
                 eventModified();
             }
         }

         /// <summary>
         /// Checks the mount point on the service. On success it updates the map entry for the
         /// instance, moving the current values to the "old" fields, then runs the full
         /// verification and saves. The instance must already be a key in the map.
         /// </summary>
         private void btn_VerSrvrSet_Click(object sender, EventArgs e)
         {
             string strMtPt = txtMountPoint.Text;
             string strClustInst = cmbClusterInstances.Text;
             string strVerSvrName = cmdVerificationServer.Text;
             m_strMountSvrName = cmdVerificationServer.Text;
             m_strOldServer = m_MapSQLSrvrVerSet[strClustInst].strOldMountServer;

             bool bRes = true;
             bRes = m_Agent.ValidateMountPoint(strVerSvrName, strMtPt);

             if (bRes == true)
             {
                 // The edited entry is written back into the map, so later reads see the new
                 // server and directory.
                 SMVerSetInfo verSetinfo = SMVerSetInfo.Create();
                 verSetinfo = m_MapSQLSrvrVerSet[strClustInst];
                 verSetinfo.strOldMountServer = verSetinfo.strMountServer;
                 verSetinfo.strMountServer = strVerSvrName;
                 verSetinfo.strOldMountPointDir = verSetinfo.strMountPointDir;
                 verSetinfo.strMountPointDir = strMtPt;
                 verSetinfo.bModified = true;
                 m_MapSQLSrvrVerSet[strClustInst] = verSetinfo;
                 m_strMountSvrName = strVerSvrName;
                 m_strMountPointDir = strMtPt;

                 if (!VerifyVerificationSettings())
                 {
                     return;
                 }

                 SaveSetting();
             }
         }
		 #endregion
		 
		 /// <summary>
        /// Considerable time is being used to validate if an instance is SMSQL
		/// enabled or not. SMSQL-enabling is done by the verification server...
		/// so the list of verification servers is cached in an xml file. If the
		/// list doesn't exist, then we go and get it the old fashioned way.
        /// </summary>
        private void EnumerateVerificationServersOptimally(bool bRefresh)
        {
            // The cache file sits next to the assembly and holds the server names as an
            // XML-serialized List<string>.
            string strDirPath = SMSQLHelper.AssemblyDirectory;
            Cursor.Current = Cursors.WaitCursor;
            string strFilePath = System.IO.Path.Combine(strDirPath, "ListofVerificatonServers.xml");
            try
            {
                if (strFilePath != null && strFilePath != string.Empty && System.IO.File.Exists(strFilePath))
                {
                    // A refresh request or an empty file deletes the cache, which forces a live
                    // enumeration below.
                    if ((bRefresh == true) || (System.IO.File.ReadAllText(strFilePath).Length == 0))
                    {
                        System.IO.File.Delete(strFilePath);
                    }
                }

                bool bSavedListExists = false;
                Type t1 = m_lstAllVerificationServers.GetType();
                System.Xml.Serialization.XmlSerializer ser1 = new System.Xml.Serialization.XmlSerializer(t1);

                if (strFilePath != null && strFilePath != string.Empty)
                {
                    if (System.IO.File.Exists(strFilePath))
                    {
                        // An empty deserialized list counts as no cache and falls through to a
                        // live enumeration.
                        System.Xml.XmlReader reader = System.Xml.XmlReader.Create(strFilePath);
                        m_lstAllVerificationServers = ser1.Deserialize(reader) as List<string>;
                        reader.Close();
                        bSavedListExists = (m_lstAllVerificationServers.Count > 0) ? true : false;
                    }
                }

                if (bSavedListExists == true)
                {
                    // Text is set back to m_strMountSvrName, so the current choice stays shown
                    // even when it is not in the list.
                    cmdVerificationServer.Items.Clear();
                    foreach (string strEntry in m_lstAllVerificationServers)
                    {
                        cmdVerificationServer.Items.Add(strEntry);
                        cmdVerificationServer.Text = m_strMountSvrName;
                    }
                }
                else
                {
                    // Enumerates the servers into the combo, copies the items into the list and
                    // serializes them to the file for the next load.
                    System.Xml.XmlWriter serializingWriter = System.Xml.XmlWriter.Create(strFilePath);
                    SMSQLHelper.EnumerateSQLServers(m_Agent, cmdVerificationServer);
                    cmdVerificationServer.Text = m_strMountSvrName;
                    m_lstAllVerificationServers.Clear();
                    for (int i = 0; i < cmdVerificationServer.Items.Count; i++)
                    {
                        m_lstAllVerificationServers.Add(cmdVerificationServer.Items[i] as string);
                    }
                    ser1.Serialize(serializingWriter, m_lstAllVerificationServers);
                    serializingWriter.Close();
                }

            }
            catch (Exception)
            {
                // On any failure the cache file is deleted, so a partial or unreadable file is not
                // read again next time.
                if (strFilePath != null && strFilePath != string.Empty)
                {
                    if (System.IO.File.Exists(strFilePath))
                    {
                        System.IO.File.Delete(strFilePath);
                    }
                }
                Cursor.Current = Cursors.Default;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
		
		 /// <summary>
		 /// The wait label is visible while the reload runs with bRefresh true, which deletes the
		 /// cache and enumerates the servers again.
		 /// </summary>
		 private void btnRefresh_Click(object sender, EventArgs e)
         {
             cmdVerificationServer.Items.Clear();
			 lblPleaseWait.Visible = true;
             InitializeControl(true);
			 lblPleaseWait.Visible = false;
		 }

         /// <summary>
         /// Deferral returns true without saving. Otherwise the mount directory text is required in
         /// both modes. A new SMSQLAgent connects to the verification server and writes the text
         /// box value and the rdAutoAssign choice to its registry, and the method returns the
         /// result of that write.
         /// </summary>
         public bool SaveSetting()
         {
             try
             {
                 if (checkSetVerLater.Checked == true)
                 {
                     // User does not want to set the verified server as this time.
                     return true;
                 }

                 // If text box is empty then show msg
                 if (string.IsNullOrEmpty(txtMountPoint.Text))
                 {
                     if (rdAutoAssign.Checked)
                     {
                         MessageBox.Show("The change of the setting is not saved.\n\nNote: The mount point directory needs to be specified even if drive letter is selected. The mount point directory will be used if there is no available drive letter.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                     }
                     else
                     {
                         MessageBox.Show("The change of the setting is not saved. The mount point directory is not specified.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                     }
                     return false;
                 }

                 //Set Mount Point Registry entries too
                 SMSQLAgent agent = new SMSQLAgent(m_strMountSvrName);
                 agent.ConnectToServer(m_strMountSvrName);
                 return agent.SetMountPointRegSettings(m_strMountSvrName, txtMountPoint.Text, rdAutoAssign.Checked);
             }
             catch (FaultException<SmException>)
             {
                 // Service faults and other exceptions show the same message, and the method
                 // returns false.
                 MessageBox.Show("Failed to save mount point settings for " + m_strMountSvrName + ".", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
             }
             catch (Exception)
             {
                 MessageBox.Show("Failed to save mount point settings for " + m_strMountSvrName + ".", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
             }
             return false;
         }
     }
 }
