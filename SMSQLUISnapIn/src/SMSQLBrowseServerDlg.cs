/*
 * Lets the user pick a SQL Server instance, or enter login details for one, in a modal dialog that
 * returns the choice through its public fields. The caller sets the public fields before showing
 * the form. On Load the form builds an SMSQLServerBrowser, copies those fields into it, sets its
 * authentication mode from the agent data and docks it in the single tab. Clicking OK may check
 * credentials, then runs ValidateSettings. ValidateSettings compares the source and destination
 * hosts through WMI and writes the chosen name back to m_strJobServer and m_strServer. Setting
 * DialogResult to None keeps the dialog open after a failed check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SMUIBaseLib;
using SMSQLClientCommon;


namespace SMSQLUISnapIn
{
	public class SMSQLBrowseServerDlg : System.Windows.Forms.Form
    {
        public SMSQLServerBrowser ctrlServer;
        public SMSQLAgent m_Agent;
        public int m_nBackType;
        public string m_strJobServer;
        public bool m_bLocalOnly;
        public bool m_bForRestoreOnly;
        public string m_strServer;
        public bool m_bMountDB;
        public bool m_bServerAuth;
        public bool m_bJobServer;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabSQLServer;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

		public SMSQLBrowseServerDlg()
		{
			InitializeComponent();
		}

        private void SMSQLJobServer_Load(object sender, System.EventArgs e)
        {
            // The browser control is created here rather than in InitializeComponent, so the
            // caller's field values are already set when they are copied into it.
            this.ctrlServer = new SMSQLServerBrowser();
            this.ctrlServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlServer.m_Agent = this.m_Agent;
            this.ctrlServer.m_bLocalOnly = this.m_bLocalOnly;
            this.ctrlServer.m_bForRestoreOnly = this.m_bForRestoreOnly;
            this.ctrlServer.m_strServer = m_strServer;
            this.ctrlServer.cmbServers.Text = m_strServer;
            this.ctrlServer.m_bMountDB = this.m_bMountDB;
            this.ctrlServer.m_bJobServer = this.m_bJobServer;

            // Only the label changes for mount mode; the flag itself was already passed to the
            // browser above.
            if (this.m_bMountDB)
            {
                this.ctrlServer.lblServer.Text = "Select a SQL Server to mount: ";                
            }
            
           
            // Authentication defaults come from the agent only when there is one and the dialog is
            // not in login-details mode; otherwise the browser keeps its own defaults.
            if ((this.m_Agent != null) && (!this.m_bServerAuth))
            {
                if (this.m_Agent.m_Data.m_bNTAuth)
                {
                    // m_nAuth is 1 when the agent uses NT authentication and 0 otherwise.
                    this.ctrlServer.m_nAuth = 1;
                }
                else
                {
                    this.ctrlServer.m_nAuth = 0;
                }
                
                // The second operand also requires NT authentication to be off, so the flag is set
                // exactly when m_bNTAuth is false, whatever m_nBackType holds.
                if((!m_Agent.m_Data.m_bNTAuth) || (this.m_nBackType == 2) && (!m_Agent.m_Data.m_bNTAuth))
                {
                    this.ctrlServer.m_bMachinesForPasswdEncryptionOnly = true;
                }
            }
                        
            tabSQLServer.Controls.Add(this.ctrlServer);
            // Every change reported by the browser enables OK.
            this.ctrlServer.eventModified += new SMSQLServerBrowser.SetModified(this.ctrlVerServer_eventModified);
            
            
            // Login-details mode locks the server choice and pre-fills the login name from
            // m_strUsername. m_strUsername must therefore be set before the form loads.
            if (this.m_bServerAuth)
            {
                this.ctrlServer.cmbServers.Enabled = false;
                this.ctrlServer.txtLoginName.Text = this.m_strUsername;
                this.ctrlServer.lblServer.Text = "Specify login details for connecting to SQL server";
            }
        }

        /// <summary>
        /// Returns false and leaves the output fields untouched on any failed check. Only a full
        /// pass copies the selected name into m_strJobServer and m_strServer.
        /// </summary>
        public bool ValidateSettings()
        {
            try
            {
                if (String.IsNullOrEmpty(this.ctrlServer.cmbServers.Text))
                {
                    SMSQLHResult.MsgBox(MessageBoxButtons.OK, MessageBoxIcon.Stop, "Invalid empty server name entered. Enter the name again.");
                    return false;
                }

                if (this.m_Agent != null)
                {
                    string strSrcHost = this.m_Agent.m_Data.m_strSQLHostName;
                    // On a cluster, the WMI check runs against m_strMSCSNode instead of the SQL
                    // host name.
                    if (this.m_Agent.m_Data.m_bMSCS)
                    {
                        strSrcHost = this.m_Agent.m_Data.m_strMSCSNode;
                    }

                    try
                    {
                        SMWMIWrapper wmiSrc = new SMWMIWrapper(strSrcHost);
                        SMWMIWrapper wmiDest = new SMWMIWrapper(this.ctrlServer.cmbServers.Text);
                        // The warning appears only when the source reports IsVMware and the
                        // destination does not. Any answer other than Yes rejects the selection.
                        if (wmiSrc.IsVMware() && !wmiDest.IsVMware())
                        {
                            string strWarning = "\n\nWARNING: You cannot specify a non-VMware virtual machine as a restore-clone target server if the source database(s) were on VMDK storage.";
                            string strMsg = string.Format("The source SQL Server (host: {0}) is running on a VMware virtual machine. The selected destination server {1} is not on a VMware virtual machine {2}.\n{3}\n\nWould you like to continue with your selection anyway?", strSrcHost, this.ctrlServer.cmbServers.Text.ToUpper(), wmiDest.SystemModelDescription(), strWarning);
                            if (DialogResult.Yes != MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                            {
                                return false;
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show("WMI query failed to get server model on " + strSrcHost + " or " + this.ctrlServer.cmbServers.Text + "\nDetails : " + exc.Message + "\n\nIt may be due to Network Discovery being off or firewall being on.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return false;
                    }
                }

                this.m_strJobServer = this.ctrlServer.cmbServers.Text;
                this.m_strServer = this.ctrlServer.cmbServers.Text;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }



        /// <summary>
        /// Hooked to the browser's eventModified in the Load handler.
        /// </summary>
        private void ctrlVerServer_eventModified()
        {
            this.btnOK.Enabled = true;
        }

        /// <summary>
        /// Read only in the Load handler, so it has to be assigned before ShowDialog.
        /// </summary>
        public string m_strUsername = string.Empty;
        private void btnOK_Click_1(object sender, System.EventArgs e)
        {
            // Credentials are checked only when EntryLevelSqlValidation holds and SQL
            // authentication is selected. A failed check keeps the dialog open by setting
            // DialogResult to None.
            if (SmSqlHelper.EntryLevelSqlValidation() && this.ctrlServer.rdSQLAuth.Checked)
            {
                bool bValid = SmSqlHelper.ValidateCredentials(this.ctrlServer.cmbServers.Text, this.ctrlServer.rdNTAuth.Checked, this.ctrlServer.txtLoginName.Text, this.ctrlServer.txtPassword.Text);
                if (!bValid)
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }
            }

            // The typed name is stored before validation, so the browser and the caller both see
            // it even if validation then keeps the dialog open.
            ctrlServer.m_strServer = this.ctrlServer.cmbServers.Text;
            m_strServer = this.ctrlServer.cmbServers.Text;

            if (!ValidateSettings())
            {
                this.DialogResult = DialogResult.None;
                return;
            }

            // Setting DialogResult on a modal form closes it. This is the only path that returns
            // OK.
            DialogResult = DialogResult.OK;
        }
        
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            return;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Icon = SMSQLKeyStrings.AppIcon;
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabSQLServer = new System.Windows.Forms.TabPage();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabSQLServer);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(438, 316);
            this.tabControl1.TabIndex = 0;
            // 
            // tabSQLServer
            // 
            this.tabSQLServer.Location = new System.Drawing.Point(4, 22);
            this.tabSQLServer.Name = "tabSQLServer";
            this.tabSQLServer.Padding = new System.Windows.Forms.Padding(3);
            this.tabSQLServer.Size = new System.Drawing.Size(430, 290);
            this.tabSQLServer.TabIndex = 0;
            this.tabSQLServer.Text = "SQL Server";
            this.tabSQLServer.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(289, 340);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&Ok";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click_1);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(371, 340);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // SMSQLBrowseServerDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(462, 375);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tabControl1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLBrowseServerDlg";
            this.Text = "Select SQL Server Instance...";
            this.Load += new System.EventHandler(this.SMSQLJobServer_Load);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
