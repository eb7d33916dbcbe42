namespace SMSQLUISnapIn
{
    partial class SMSQLVerSettingsDlg
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelServer;
        public System.Windows.Forms.TextBox txtServer;
        public System.Windows.Forms.RadioButton rdNTAuth;
        public System.Windows.Forms.RadioButton rdSqlAuth;
        private System.Windows.Forms.Label labelLogin;
        public System.Windows.Forms.TextBox txtLogin;
        private System.Windows.Forms.Label labelPassword;
        public System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Button btnMountPoint;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelServer = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.rdNTAuth = new System.Windows.Forms.RadioButton();
            this.rdSqlAuth = new System.Windows.Forms.RadioButton();
            this.labelLogin = new System.Windows.Forms.Label();
            this.txtLogin = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnMountPoint = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelServer
            // 
            this.labelServer.Location = new System.Drawing.Point(12, 14);
            this.labelServer.Size = new System.Drawing.Size(120, 20);
            this.labelServer.Name = "labelServer";
            this.labelServer.Text = "Verification server:";
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(136, 12);
            this.txtServer.Size = new System.Drawing.Size(260, 20);
            this.txtServer.Name = "txtServer";
            // 
            // rdNTAuth
            // 
            this.rdNTAuth.Checked = true;
            this.rdNTAuth.Location = new System.Drawing.Point(12, 42);
            this.rdNTAuth.Size = new System.Drawing.Size(384, 24);
            this.rdNTAuth.Name = "rdNTAuth";
            this.rdNTAuth.Text = "Use Windows authentication";
            this.rdNTAuth.CheckedChanged += new System.EventHandler(this.rdNTAuth_CheckedChanged);
            // 
            // rdSqlAuth
            // 
            this.rdSqlAuth.Location = new System.Drawing.Point(12, 68);
            this.rdSqlAuth.Size = new System.Drawing.Size(384, 24);
            this.rdSqlAuth.Name = "rdSqlAuth";
            this.rdSqlAuth.Text = "Use SQL Server authentication";
            // 
            // labelLogin
            // 
            this.labelLogin.Location = new System.Drawing.Point(32, 100);
            this.labelLogin.Size = new System.Drawing.Size(100, 20);
            this.labelLogin.Name = "labelLogin";
            this.labelLogin.Text = "Login:";
            // 
            // txtLogin
            // 
            this.txtLogin.Enabled = false;
            this.txtLogin.Location = new System.Drawing.Point(136, 98);
            this.txtLogin.Size = new System.Drawing.Size(260, 20);
            this.txtLogin.Name = "txtLogin";
            // 
            // labelPassword
            // 
            this.labelPassword.Location = new System.Drawing.Point(32, 128);
            this.labelPassword.Size = new System.Drawing.Size(100, 20);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Enabled = false;
            this.txtPassword.Location = new System.Drawing.Point(136, 126);
            this.txtPassword.Size = new System.Drawing.Size(260, 20);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // btnMountPoint
            // 
            this.btnMountPoint.Location = new System.Drawing.Point(12, 164);
            this.btnMountPoint.Size = new System.Drawing.Size(120, 24);
            this.btnMountPoint.Name = "btnMountPoint";
            this.btnMountPoint.Text = "&Mount Point...";
            this.btnMountPoint.Click += new System.EventHandler(this.btnMountPoint_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(214, 164);
            this.btnOK.Size = new System.Drawing.Size(88, 24);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(308, 164);
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            // 
            // SMSQLVerSettingsDlg
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(410, 200);
            this.Controls.Add(this.labelServer);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.rdNTAuth);
            this.Controls.Add(this.rdSqlAuth);
            this.Controls.Add(this.labelLogin);
            this.Controls.Add(this.txtLogin);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btnMountPoint);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLVerSettingsDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Verification Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
