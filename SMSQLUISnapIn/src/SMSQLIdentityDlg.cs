/*
 * Lets the user choose whether the server's COM application runs as the launching user or as a
 * named account, and stores that choice as the RunAs value under the application's APPID key in
 * HKEY_CLASSES_ROOT. The load handler reads the value. A missing or unusable value selects the
 * launching-user option; otherwise the account is shown and its stored password is fetched through
 * the helper. The Apply button's enabled state serves as the changed flag: edit handlers switch it
 * on, and both Apply and OK call ProcessPage, which validates, normalizes and verifies the account
 * before writing the value and password, or deletes the value for the launching user. The password
 * boxes hold a fixed asterisk placeholder so that GetChangedPassword can tell an untouched
 * password from a new one.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SMHelper;
using Microsoft.Win32;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Dialog for choosing the account the server runs as.
    /// </summary>
    public class SMSQLIdentityDlg : System.Windows.Forms.Form
    {
        /// <summary>
        /// Name of the registry value under the APPID key that holds the account. The load handler
        /// treats a missing or unusable value as the launching user, and ProcessPage deletes it
        /// when that option is saved.
        /// </summary>
        public static String REG_APPID_RUNAS = "RunAs";
        /// <summary>
        /// Only m_Data.m_strSQLHostName is read from it, to name the server in error messages and
        /// exceptions.
        /// </summary>
        public SMSQLAgent m_Agent = null;
        /// <summary>
        /// Password fetched by the load handler for a stored account. GetChangedPassword falls back
        /// to it when neither password box was edited. It stays empty when no account is stored or
        /// the helper returns a nonzero code.
        /// </summary>
        public String m_strRetrivedPasswd = String.Empty;
        private System.ComponentModel.IContainer components;

        public System.Windows.Forms.GroupBox groupIdentity;

        public System.Windows.Forms.Button buttonCancel;
        public System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radioLaunchingUser;
        private System.Windows.Forms.RadioButton radioThisUser;
        private System.Windows.Forms.Button buttonBrowse;
        public System.Windows.Forms.TextBox txtConfirmPassword;
        public System.Windows.Forms.TextBox txtPassword;
        public System.Windows.Forms.TextBox txtRunAs;
        public System.Windows.Forms.Label labelconfirm;
        public System.Windows.Forms.Label label4;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.Button buttonApply;
        private Button buttonHelp;
        private PictureBox pictureBox1;

        /// <summary>
        /// Checking radioLaunchingUser here fires its CheckedChanged handler, which disables the
        /// identity group and its inputs. These assignments also switch Apply on, and the load
        /// handler switches it off again afterwards.
        /// </summary>
        public SMSQLIdentityDlg(SMSQLAgent svrAgent)
        {
            InitializeComponent();
            m_Agent = svrAgent;
            //Default the run as this user to Launching User
            radioLaunchingUser.Checked = true;

            // Fifteen asterisks serve as a placeholder, not a password. GetChangedPassword
            // compares the boxes against this exact string, so all three copies of the literal
            // must stay identical.
            txtPassword.Text = "***************";
            txtConfirmPassword.Text = "***************";
            txtRunAs.Text = String.Empty;
            // Appends the local machine name in upper case to the caption; for example, host srv01
            // adds " [SRV01]".
            this.Text += " [" + System.Net.Dns.GetHostName().ToUpper() + "]";
        }

        private void buttonAdOptions_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// The designer gives this button DialogResult.OK, so the form closes unless the result is
        /// reset here. When Apply is disabled the form closes without calling ProcessPage.
        /// </summary>
        private void buttonOK_Click_1( object sender, EventArgs e )
        {
            try
            {
                if( !buttonApply.Enabled ) return;
                if ( !ProcessPage() )
                {
                    // Resetting DialogResult to None cancels the close, so the user stays on the
                    // page to correct whatever ProcessPage rejected.
                    DialogResult = DialogResult.None;
                    return;   
                }

            }
            catch (Exception f )
            {
                // On this path DialogResult is not reset, so the form still closes with OK after
                // the message.
                MessageBox.Show( "An Error occurred while processing the RunAs Identity information." +
                                    "Retry the operation.\nDetails : " + f.Message + "\nStack Trace :" + f.StackTrace, SMSQLResource.MSG_TITLE,
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void buttonCancel_Click_1(object sender, System.EventArgs e)
        {
            // The designer also sets DialogResult.Cancel on this button, so the form closes as
            // cancelled and nothing is written.
            Close();
        }

        /*
        * Delegate the call to the helper for locating
        * the user across domains.
        */
        private void buttonBrowse_Click(object sender, System.EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The helper shows an account picker owned by this window. A result that
                // SMSTR.Valid rejects leaves the text as it was. A new text fires TextChanged,
                // which enables Apply.
                String strUser = SMHelper.SMHelper.LoadBrowseUser(this.Handle);
                if (SMSTR.Valid(strUser))
                {
                    txtRunAs.Text = strUser;
                }
                return;
            }
            catch (Exception f )
            {
                MessageBox.Show("An Error occurred retrieving information from the " +
                                "Active Directory." + "\nDetails : " + f.Message,
                                SMSQLResource.MSG_TITLE, MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // Runs on both return paths above, so the wait cursor is cleared even after an
                // error.
                Cursor.Current = Cursors.Default;
            }
        }//buttonBrowse_Click

        //Launching user has been checked if you got in here.
        //Other option here would be "This User".
        private void radioLaunchingUser_CheckedChanged(object sender, System.EventArgs e)
        {
            // The two radios share one container and so form a single group, which means this
            // handler runs on both checking and unchecking. The group box and its inputs follow
            // the This User radio.
            buttonApply.Enabled = true;
            groupIdentity.Enabled = radioThisUser.Checked;
            EnableUserCtrl(radioThisUser.Checked);
        }

        /// <summary>
        /// Toggles the account box, both password boxes and Browse together. The group box's own
        /// Enabled is set separately by the radio handler.
        /// </summary>
        public void EnableUserCtrl(Boolean bEnable)
        {
            txtRunAs.Enabled = bEnable;
            txtPassword.Enabled = bEnable;
            txtConfirmPassword.Enabled = bEnable;
            buttonBrowse.Enabled = bEnable;
        }

        /// <summary>
        /// Runs when the form first loads, after the constructor. It reads the RunAs value through
        /// a read-only key and sets the radios, the account text and the cached password from it.
        /// Any failure disables the account inputs.
        /// </summary>
        private void SMEIdentityDlg_Load(object sender, System.EventArgs e)
        {
            RegistryKey classesRootKey = null;
            RegistryKey appIDKey = null;

            try
            {
                //When user selections changes from Launching User to This User, the
                //Apply button is enabled. When user checks back Launching User, we
                //need to disable this button.
                buttonApply.Enabled = false;
                //Set AppID based on the server type
                String strAppID = String.Format("APPID\\{0}", SMSQLKeyStrings.SMSQLSVRV_APP_GUID);
                classesRootKey = Registry.ClassesRoot;
                if (classesRootKey == null)
                {
                    throw new Exception("Error: Opening HKEY_CLASSES_ROOT in the Server: " +
                                        m_Agent.m_Data.m_strSQLHostName);
                }
                // Opened read-only. A missing key disables the inputs and returns, leaving the
                // launching-user radio checked from the constructor.
                appIDKey = classesRootKey.OpenSubKey(strAppID, false);
                if( appIDKey == null ) 
                {
                    MessageBox.Show( "Could not find registry entry for SnapManager for SQL Server: " + m_Agent.m_Data.m_strSQLHostName + 
                        "\nThe SnapManager server is not installed in this machine, or is not installed correctly.\nReinstall SnapManager for SQL Server.",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                    EnableUserCtrl( false );
                    return;
                }
            
                String strUser = string.Empty;
                // A read error is swallowed and leaves strUser empty. A value that is not a string
                // becomes null through the as cast. Either case selects the launching user below.
                try
                {
                    Object valueRunAs = appIDKey.GetValue( REG_APPID_RUNAS ); 
                    strUser = valueRunAs as String;
                }
                catch (Exception) 
                {
                }
                if( !SMSTR.Valid(strUser))
                {//Launching User
                    radioLaunchingUser.Checked = true;
                    EnableUserCtrl( false );
                }       
                else
                {//strUser has valid non-zero length.
                    // Checking this radio fires both radio handlers, which enable the group and
                    // the inputs and switch Apply back on. Setting the account text does the same.
                    radioThisUser.Checked = true;
                    txtRunAs.Text = strUser;
                    String strPasswd = string.Empty;
                    // A nonzero return code leaves m_strRetrivedPasswd empty, so an unedited
                    // password is later passed on as an empty string.
                    uint nRetCode = SMHelper.SMHelper.GetRunAsPassword( 
                        SMSQLKeyStrings.SMSQLSVRV_APP_GUID, out strPasswd );
                    if( nRetCode == 0 )
                    {
                        m_strRetrivedPasswd = strPasswd;
                    }
                }

            }//try
            catch (Exception f )
            {
                MessageBox.Show( "Error occurred while loading the 'RunAs' identity information for server: " 
                    + m_Agent.m_Data.m_strSQLHostName +
                    "\nDetails: " + f.Message + "\nStack Trace: " + f.StackTrace + "\n", 
                    SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                EnableUserCtrl( false );
            }
            finally
            {
                // Errors while closing the keys are ignored so they never escape the load handler.
                try
                {
                    if (classesRootKey != null)
                    {
                        classesRootKey.Close();
                        classesRootKey = null;
                    }
                    if (appIDKey != null)
                    {
                        appIDKey.Close();
                        appIDKey = null;
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Every edit to a radio or text box marks the page changed by enabling Apply. OK checks
        /// that flag before saving.
        /// </summary>
        private void radioThisUser_CheckedChanged(object sender, System.EventArgs e)
        {
            buttonApply.Enabled = true;
        }

        private void txtRunAs_TextChanged(object sender, System.EventArgs e)
        {
            buttonApply.Enabled = true;
        }

        private void txtPassword_TextChanged(object sender, System.EventArgs e)
        {
            buttonApply.Enabled = true;
        }

        private void txtConfirmPassword_TextChanged(object sender, System.EventArgs e)
        {
            buttonApply.Enabled = true;
        }

        /// <summary>
        /// Saves without closing the form. On success Apply is disabled, so a later OK closes
        /// without saving again. On failure Apply stays enabled for a retry.
        /// </summary>
        private void buttonApply_Click_1(object sender, System.EventArgs e)
        {
            try
            {
                if ( !ProcessPage() )
                {
                    return;
                }
                buttonApply.Enabled = false;
            }
            catch (Exception f )
            {
                MessageBox.Show( "An Error occurred while processing the RunAs identity information." +
                                    "Retry the operation.\nDetails : " + f.Message + "\nStack Trace :" + f.StackTrace, SMSQLResource.MSG_TITLE,
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
            }            
        }

        /// <summary>
        /// Puts the password to save in wszPasswd and returns true if either box counts as edited.
        /// A box counts as edited when its text differs from the placeholder, or when Modified
        /// shows the user retyped the placeholder itself; assigning Text in code does not set
        /// Modified. Otherwise it returns false with the password fetched at load. For example, an
        /// untouched dialog with a stored account passes that stored password on.
        /// </summary>
        public Boolean GetChangedPassword(ref String wszPasswd)
        {
            if( txtPassword.Text != "***************" || txtConfirmPassword.Text != "***************")
            {
                wszPasswd = txtPassword.Text;
                return true;
            }
            if (txtPassword.Modified || txtConfirmPassword.Modified)
            {
                wszPasswd = txtPassword.Text;
                return true;
            }
            wszPasswd = m_strRetrivedPasswd;
            return false;
        }

        /*
         * Return false if current content is not complete, user should
         * remain on the same page
         */
        private Boolean ProcessPage()
        {
            // Returns true once the choice is stored. For This User it validates and normalizes
            // the account, verifies it, then writes the RunAs value and the password. For the
            // launching user it deletes the value. Each rejection shows its own message and
            // returns false, and the finally block closes both keys on every path.
            RegistryKey classesRootKey = null;
            RegistryKey appIDKey = null;

            try
            {
                if (radioThisUser.Checked)
                {
                    //"This User" option is selected. Validate the account,
                    //then save the new identity information.
                    if (!SMSTR.Valid(txtRunAs.Text))
                    {
                        MessageBox.Show("Enter a user name", SMSQLResource.MSG_TITLE,
                                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                    // This comparison comes before the placeholder check, so editing only one of
                    // the two boxes fails here.
                    if (txtPassword.Text != txtConfirmPassword.Text)
                    {
                        MessageBox.Show("The passwords do not match.", SMSQLResource.MSG_TITLE,
                                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }

                    String wszPasswd = String.Empty;
                    // The true/false result is ignored; only wszPasswd is used, holding either the
                    // typed password or the stored one.
                    GetChangedPassword(ref wszPasswd);

                    String wszDomain = String.Empty;
                    String wszUserName = txtRunAs.Text;
                    int nPos = -1;

                    int nMsCookiePos = -1;
                    int nLackPos = -1;
                    nPos = txtRunAs.Text.IndexOf("\\");

                    nLackPos = txtRunAs.Text.LastIndexOf("\\");
                    nMsCookiePos = txtRunAs.Text.IndexOf("@");

                    if (nPos != -1)
                    {
                        if ((nPos != nLackPos) || (nMsCookiePos != -1))
                        {
                            MessageBox.Show("Invalid user account specified.\n\nEnter the user account in "
                                            + "the 'domain\\user' format or click Browse to select the "
                                            + "domain and user name.",
                                            SMSQLResource.MSG_TITLE, MessageBoxButtons.OK,
                                            MessageBoxIcon.Exclamation);
                            return false;
                        }
                    }

                    if (-1 == nPos)
                    {
                        // nLackPos is reused to hold the last @, which must equal the first. So
                        // "user1" (no @) and "a@b@c" (two) are both rejected.
                        nLackPos = txtRunAs.Text.LastIndexOf("@");
                        if (nMsCookiePos == -1 || ((nMsCookiePos != -1) && nMsCookiePos != nLackPos))
                        {
                            MessageBox.Show("Invalid user account specified.\n\nEnter the user account in"
                                            + " the 'domain\\user' or 'user@domain' format or click Browse"
                                            + " to select the domain and user name.",
                                            SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return false;
                        }
                        
                        wszUserName = txtRunAs.Text.Substring(0, nMsCookiePos);
                        wszDomain = txtRunAs.Text.Substring(nMsCookiePos + 1, txtRunAs.Text.Length - nMsCookiePos - 1);
                        txtRunAs.Text = wszDomain + "\\";
                        txtRunAs.Text += wszUserName;
                    }
                    else
                    {
                        wszDomain = txtRunAs.Text.Substring(0, nPos);
                        wszUserName = txtRunAs.Text.Substring(nPos + 1, txtRunAs.Text.Length - nPos - 1);
                    }

                    //Just to preserve the original user input
                    String strWishToPlace = wszDomain;
                    nPos = wszDomain.IndexOf(".");

                    if (nPos != -1)
                    {
                        wszDomain = txtRunAs.Text.Substring(0, nPos);
                        txtRunAs.Text = wszDomain + "\\";
                        txtRunAs.Text += wszUserName;
                    }

                    String strUser = wszDomain + "\\";
                    strUser += wszUserName;

                    if (!SMHelper.SMHelper.LookupAccountNameWrapper(strUser))
                    {//Retry with the domain exactly as entered

                        strUser = strWishToPlace + "\\";
                        strUser += wszUserName;

                        if (!SMHelper.SMHelper.LookupAccountNameWrapper(strUser))
                        {
                            MessageBox.Show("Incorrect user name or password.", SMSQLResource.MSG_TITLE,
                                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return false;
                        }
                        else
                        {
                            wszDomain = strWishToPlace;
                            txtRunAs.Text = wszDomain + "\\";
                            txtRunAs.Text += wszUserName;
                        }
                    }

                    // The logon check uses the domain that passed the lookup. Only two codes stop
                    // or question the save: the first rejects the name or password outright, and
                    // the second lets the user choose to continue. Any other code, zero included,
                    // goes on to the save.
                    UInt32 nRetCode = (uint)SMHelper.SMHelper.SSPLogonUser(wszDomain, wszUserName, wszPasswd);
                    if (nRetCode == 0x8009030Cu)
                    {
                        MessageBox.Show("Bad user name or password.", SMSQLResource.MSG_TITLE,
                                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                    else if (nRetCode == 0x80004005u)
                    {
                        if (MessageBox.Show("Failed to verify the user account.\n\nDo you want to use this "
                                            + "user account anyway?",
                                            SMSQLResource.MSG_TITLE,
                                            MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation)
                            != DialogResult.Yes)
                        {
                            return false;
                        }
                    }


                    //Set AppID based on the server type
                    String strAppID = String.Format("APPID\\{0}", SMSQLKeyStrings.SMSQLSVRV_APP_GUID);
                    classesRootKey = Registry.ClassesRoot;
                    if (classesRootKey == null)
                    {
                        throw new Exception("Error: Opening HKEY_CLASSES_ROOT in the Server: " + m_Agent.m_Data.m_strSQLHostName);
                    }
                    // Opened writable because the RunAs value is written below.
                    appIDKey = classesRootKey.OpenSubKey(strAppID, true);
                    if (appIDKey == null)
                    {
                        MessageBox.Show("Could not find registry entry for SnapManager for SQL Server: " + m_Agent.m_Data.m_strSQLHostName +
                            "\nThe SnapManager server is not installed in this machine, or is not installed correctly.\nReinstall SnapManager for SQL Server.",
                            SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }

                    try
                    {
                        appIDKey.SetValue(REG_APPID_RUNAS, txtRunAs.Text);
                    }
                    catch (Exception f)
                    {
                        MessageBox.Show("Failed to set the RunAs Registry Value\nDetails : " + f.Message + "\nStack Trace :" + f.StackTrace, SMSQLResource.MSG_TITLE,
                                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }

                    // This call comes after the RunAs value is written, so a nonzero code returns
                    // false with the new account name already in the registry.
                    // SMSQLHResult.ReportCode receives the code and a message.
                    nRetCode = (uint)SMHelper.SMHelper.SetRunAsPassword(SMSQLKeyStrings.SMSQLSVRV_APP_GUID, txtRunAs.Text, wszPasswd);
                    if (nRetCode == 0u)
                    {
                        MessageBox.Show("The change will take effect when SnapManager for SQL Server restarts.", SMSQLResource.MSG_TITLE,
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);//Display and Return
                        return true;
                    }
                    else
                    {
                        SMSQLHResult.ReportCode(nRetCode, "Failed to set the SnapManager RunAs password.");
                        return false;
                    }
                }

                //Set AppID based on the server type
                String strAppID1 = String.Format("APPID\\{0}",SMSQLKeyStrings.SMSQLSVRV_APP_GUID);                

                // Launching-user path. It is reached only when This User is not checked, because
                // that branch returns on every path.
                classesRootKey = Registry.ClassesRoot;
                if( classesRootKey == null)
                {
                    throw new Exception( "Please make sure that the Remote Registry Service is running in the Server: " + m_Agent.m_Data.m_strSQLHostName );
                }
                appIDKey = classesRootKey.OpenSubKey( strAppID1, true );
                if (appIDKey == null)
                {
                    MessageBox.Show("Could not find registry entry for SnapManager for SQL Server: " + m_Agent.m_Data.m_strSQLHostName + 
                        "\nThe SnapManager server is not installed in this machine, or is not installed correctly.\nReinstall SnapManager for SQL Server.",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                    return false;
                }

                try
                {
                    // Passing false means a missing value is not an error, so saving the launching
                    // user when no RunAs value exists still succeeds.
                    appIDKey.DeleteValue(REG_APPID_RUNAS, false);
                }
                catch (Exception f)
                {
                    MessageBox.Show("Failed to delete the RunAs Registry Value\nDetails : " + f.Message + "\nStack Trace :" + f.StackTrace, SMSQLResource.MSG_TITLE,
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }

                MessageBox.Show("The change will take effect when the SnapManager Server restarts the next time.", 
                    SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);//Display and Return

                return true;
            }//try
            catch (Exception f )
            {
                MessageBox.Show("An Error occurred while processing the RunAs Identity information. Retry the operation." +
                                    "\nDetails : " + f.Message + "\nStack Trace :" + f.StackTrace, SMSQLResource.MSG_TITLE,
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            finally
            {
                // Close errors are swallowed so they cannot replace the return value chosen above.
                try
                {
                    if (classesRootKey != null)
                    {
                        classesRootKey.Close();
                        classesRootKey = null;
                    }
                    if (appIDKey != null)
                    {
                        appIDKey.Close();
                        appIDKey = null;
                    }
                }
                catch (Exception) { }
            }//finally
        }

        /// <summary>
        /// Opens a fixed topic of the compiled help file, with this form as the owner.
        /// </summary>
        private void buttonHelp_Click( object sender, EventArgs e )
        {
            Help.ShowHelp( this, "SnapMgrSql.chm", "GUID-D68B82D3-EE5A-4506-81E8-9DA656E1DE90.html");
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer components are disposed only on explicit disposal; the base class then releases
        /// the form and its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ( disposing )
            {
                if( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for the Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Icon = SMSQLKeyStrings.AppIcon;

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLIdentityDlg));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupIdentity = new System.Windows.Forms.GroupBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.txtConfirmPassword = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtRunAs = new System.Windows.Forms.TextBox();
            this.labelconfirm = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.radioLaunchingUser = new System.Windows.Forms.RadioButton();
            this.radioThisUser = new System.Windows.Forms.RadioButton();
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupIdentity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click_1);
            // 
            // groupIdentity
            // 
            this.groupIdentity.Controls.Add(this.buttonBrowse);
            this.groupIdentity.Controls.Add(this.txtConfirmPassword);
            this.groupIdentity.Controls.Add(this.txtPassword);
            this.groupIdentity.Controls.Add(this.txtRunAs);
            this.groupIdentity.Controls.Add(this.labelconfirm);
            this.groupIdentity.Controls.Add(this.label4);
            this.groupIdentity.Controls.Add(this.label1);
            resources.ApplyResources(this.groupIdentity, "groupIdentity");
            this.groupIdentity.Name = "groupIdentity";
            this.groupIdentity.TabStop = false;
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // txtConfirmPassword
            // 
            resources.ApplyResources(this.txtConfirmPassword, "txtConfirmPassword");
            this.txtConfirmPassword.Name = "txtConfirmPassword";
            this.txtConfirmPassword.UseSystemPasswordChar = true;
            this.txtConfirmPassword.TextChanged += new System.EventHandler(this.txtConfirmPassword_TextChanged);
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // txtRunAs
            // 
            resources.ApplyResources(this.txtRunAs, "txtRunAs");
            this.txtRunAs.Name = "txtRunAs";
            this.txtRunAs.TextChanged += new System.EventHandler(this.txtRunAs_TextChanged);
            // 
            // labelconfirm
            // 
            resources.ApplyResources(this.labelconfirm, "labelconfirm");
            this.labelconfirm.Name = "labelconfirm";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click_1);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // radioLaunchingUser
            // 
            resources.ApplyResources(this.radioLaunchingUser, "radioLaunchingUser");
            this.radioLaunchingUser.Name = "radioLaunchingUser";
            this.radioLaunchingUser.TabStop = true;
            this.radioLaunchingUser.UseVisualStyleBackColor = true;
            this.radioLaunchingUser.CheckedChanged += new System.EventHandler(this.radioLaunchingUser_CheckedChanged);
            // 
            // radioThisUser
            // 
            resources.ApplyResources(this.radioThisUser, "radioThisUser");
            this.radioThisUser.Name = "radioThisUser";
            this.radioThisUser.TabStop = true;
            this.radioThisUser.UseVisualStyleBackColor = true;
            this.radioThisUser.CheckedChanged += new System.EventHandler(this.radioThisUser_CheckedChanged);
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click_1);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // SMSQLIdentityDlg
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.radioThisUser);
            this.Controls.Add(this.radioLaunchingUser);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupIdentity);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMEIdentityDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SMEIdentityDlg_Load);
            this.groupIdentity.ResumeLayout(false);
            this.groupIdentity.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #endregion
    }
}
