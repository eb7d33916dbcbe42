namespace SMSQLUISnapIn
{
    partial class SMSQLWzConfigVer
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzConfigVer));
            this.checkSetVerLater = new System.Windows.Forms.CheckBox();
            this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this.rdNTAuth = new System.Windows.Forms.RadioButton();
            this.rdSQLAuth = new System.Windows.Forms.RadioButton();
            this.lblLoginName = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtLoginName = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnAdvanced = new System.Windows.Forms.Button();
            this.lblVerification = new System.Windows.Forms.Label();
            this.cmdVerificationServer = new System.Windows.Forms.ComboBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.gbVerificationSetting = new System.Windows.Forms.GroupBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtMountPoint = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.rdMountNTFS = new System.Windows.Forms.RadioButton();
            this.rdAutoAssign = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.folderBrowser1 = new System.Windows.Forms.FolderBrowserDialog();
            this.cmbClusterInstances = new System.Windows.Forms.ComboBox();
            this.lblClusInst = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblPleaseWait = new System.Windows.Forms.Label();
            this.gbVerificationSetting.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkSetVerLater
            // 
            resources.ApplyResources(this.checkSetVerLater, "checkSetVerLater");
            this.checkSetVerLater.Name = "checkSetVerLater";
            this.checkSetVerLater.UseVisualStyleBackColor = true;
            this.checkSetVerLater.CheckedChanged += new System.EventHandler(this.checkSetVerLater_CheckedChanged);
            // 
            // rdNTAuth
            // 
            resources.ApplyResources(this.rdNTAuth, "rdNTAuth");
            this.rdNTAuth.Name = "rdNTAuth";
            this.rdNTAuth.TabStop = true;
            this.rdNTAuth.UseVisualStyleBackColor = true;
            this.rdNTAuth.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // rdSQLAuth
            // 
            resources.ApplyResources(this.rdSQLAuth, "rdSQLAuth");
            this.rdSQLAuth.Name = "rdSQLAuth";
            this.rdSQLAuth.TabStop = true;
            this.rdSQLAuth.UseVisualStyleBackColor = true;
            this.rdSQLAuth.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // lblLoginName
            // 
            resources.ApplyResources(this.lblLoginName, "lblLoginName");
            this.lblLoginName.Name = "lblLoginName";
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // txtLoginName
            // 
            resources.ApplyResources(this.txtLoginName, "txtLoginName");
            this.txtLoginName.Name = "txtLoginName";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // btnAdvanced
            // 
            resources.ApplyResources(this.btnAdvanced, "btnAdvanced");
            this.btnAdvanced.Name = "btnAdvanced";
            this.btnAdvanced.UseVisualStyleBackColor = true;
            this.btnAdvanced.Click += new System.EventHandler(this.btnAdvanced_Click);
            // 
            // lblVerification
            // 
            resources.ApplyResources(this.lblVerification, "lblVerification");
            this.lblVerification.Name = "lblVerification";
            // 
            // cmdVerificationServer
            // 
            resources.ApplyResources(this.cmdVerificationServer, "cmdVerificationServer");
            this.cmdVerificationServer.FormattingEnabled = true;
            this.cmdVerificationServer.Name = "cmdVerificationServer";
            this.cmdVerificationServer.SelectionChangeCommitted += new System.EventHandler(this.cmdVerificationServer_SelectedIndexChanged);
            this.cmdVerificationServer.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmdVerificationServer_KeyPress);
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // gbVerificationSetting
            // 
            resources.ApplyResources(this.gbVerificationSetting, "gbVerificationSetting");
            this.gbVerificationSetting.Controls.Add(this.btnBrowse);
            this.gbVerificationSetting.Controls.Add(this.txtMountPoint);
            this.gbVerificationSetting.Controls.Add(this.label2);
            this.gbVerificationSetting.Controls.Add(this.rdMountNTFS);
            this.gbVerificationSetting.Controls.Add(this.rdAutoAssign);
            this.gbVerificationSetting.Controls.Add(this.label1);
            this.gbVerificationSetting.Name = "gbVerificationSetting";
            this.gbVerificationSetting.TabStop = false;
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtMountPoint
            // 
            resources.ApplyResources(this.txtMountPoint, "txtMountPoint");
            this.txtMountPoint.Name = "txtMountPoint";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // rdMountNTFS
            // 
            resources.ApplyResources(this.rdMountNTFS, "rdMountNTFS");
            this.rdMountNTFS.Name = "rdMountNTFS";
            this.rdMountNTFS.TabStop = true;
            this.rdMountNTFS.UseVisualStyleBackColor = true;
            this.rdMountNTFS.CheckedChanged += new System.EventHandler(this.rdMountNTFS_CheckedChanged);
            // 
            // rdAutoAssign
            // 
            resources.ApplyResources(this.rdAutoAssign, "rdAutoAssign");
            this.rdAutoAssign.Name = "rdAutoAssign";
            this.rdAutoAssign.TabStop = true;
            this.rdAutoAssign.UseVisualStyleBackColor = true;
            this.rdAutoAssign.CheckedChanged += new System.EventHandler(this.rdAutoAssign_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // folderBrowser1
            // 
            this.folderBrowser1.ShowNewFolderButton = false;
            // 
            // cmbClusterInstances
            // 
            resources.ApplyResources(this.cmbClusterInstances, "cmbClusterInstances");
            this.cmbClusterInstances.FormattingEnabled = true;
            this.cmbClusterInstances.Name = "cmbClusterInstances";
            // 
            // lblClusInst
            // 
            resources.ApplyResources(this.lblClusInst, "lblClusInst");
            this.lblClusInst.Name = "lblClusInst";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.txtPassword);
            this.groupBox1.Controls.Add(this.txtLoginName);
            this.groupBox1.Controls.Add(this.lblPassword);
            this.groupBox1.Controls.Add(this.lblLoginName);
            this.groupBox1.Controls.Add(this.rdSQLAuth);
            this.groupBox1.Controls.Add(this.rdNTAuth);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lblPleaseWait
            // 
            resources.ApplyResources(this.lblPleaseWait, "lblPleaseWait");
            this.lblPleaseWait.Name = "lblPleaseWait";
            // 
            // SMSQLWzConfigVer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lblPleaseWait);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblClusInst);
            this.Controls.Add(this.cmbClusterInstances);
            this.Controls.Add(this.checkSetVerLater);
            this.Controls.Add(this.btnAdvanced);
            this.Controls.Add(this.gbVerificationSetting);
            this.Controls.Add(this.cmdVerificationServer);
            this.Controls.Add(this.lblVerification);
            this.Name = "SMSQLWzConfigVer";
            this.Load += new System.EventHandler(this.SMSQLWzConfigVer_Load);
            this.gbVerificationSetting.ResumeLayout(false);
            this.gbVerificationSetting.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public System.Windows.Forms.CheckBox checkSetVerLater;
        public System.Windows.Forms.FolderBrowserDialog folderBrowser;
        public System.Windows.Forms.RadioButton rdNTAuth;
        public System.Windows.Forms.RadioButton rdSQLAuth;
        public System.Windows.Forms.Label lblLoginName;
        public System.Windows.Forms.Label lblPassword;
        public System.Windows.Forms.TextBox txtLoginName;
        public System.Windows.Forms.TextBox txtPassword;
        public System.Windows.Forms.Button btnAdvanced;
        public System.Windows.Forms.Label lblVerification;
        public System.Windows.Forms.ComboBox cmdVerificationServer;
        public System.Windows.Forms.Label lblClusInst;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.GroupBox gbVerificationSetting;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.RadioButton rdAutoAssign;
        public System.Windows.Forms.RadioButton rdMountNTFS;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.TextBox txtMountPoint;
        private System.Windows.Forms.Button btnBrowse;
        public System.Windows.Forms.FolderBrowserDialog folderBrowser1;
        public System.Windows.Forms.ComboBox cmbClusterInstances;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblPleaseWait;
    }
}
