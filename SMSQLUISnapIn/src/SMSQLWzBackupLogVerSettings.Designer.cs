namespace SMSQLUISnapIn
{
    partial class SMSQLWzBackupLogVerSettings
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblInfo1;
        public System.Windows.Forms.RadioButton rdVerifyBackup;
        public System.Windows.Forms.RadioButton rdNoVerify;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox txtVerification;
        public System.Windows.Forms.Button btnVerification;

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
            this.lblInfo1 = new System.Windows.Forms.Label();
            this.rdVerifyBackup = new System.Windows.Forms.RadioButton();
            this.rdNoVerify = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.txtVerification = new System.Windows.Forms.TextBox();
            this.btnVerification = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInfo1
            // 
            this.lblInfo1.Location = new System.Drawing.Point(16, 16);
            this.lblInfo1.Size = new System.Drawing.Size(440, 32);
            this.lblInfo1.Name = "lblInfo1";
            this.lblInfo1.Text = "Choose whether the databases are verified after the transaction log backup.";
            // 
            // rdVerifyBackup
            // 
            this.rdVerifyBackup.Location = new System.Drawing.Point(24, 56);
            this.rdVerifyBackup.Size = new System.Drawing.Size(420, 24);
            this.rdVerifyBackup.Name = "rdVerifyBackup";
            this.rdVerifyBackup.Text = "Verify the databases after the log backup";
            this.rdVerifyBackup.CheckedChanged += new System.EventHandler(this.rdVerifyBackup_CheckedChanged);
            // 
            // rdNoVerify
            // 
            this.rdNoVerify.Location = new System.Drawing.Point(24, 84);
            this.rdNoVerify.Size = new System.Drawing.Size(420, 24);
            this.rdNoVerify.Name = "rdNoVerify";
            this.rdNoVerify.Text = "Do not verify";
            this.rdNoVerify.Checked = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(24, 120);
            this.label1.Size = new System.Drawing.Size(200, 20);
            this.label1.Name = "label1";
            this.label1.Text = "Verification server:";
            // 
            // txtVerification
            // 
            this.txtVerification.Location = new System.Drawing.Point(24, 142);
            this.txtVerification.Size = new System.Drawing.Size(300, 20);
            this.txtVerification.Name = "txtVerification";
            this.txtVerification.ReadOnly = true;
            // 
            // btnVerification
            // 
            this.btnVerification.Location = new System.Drawing.Point(334, 140);
            this.btnVerification.Size = new System.Drawing.Size(100, 24);
            this.btnVerification.Name = "btnVerification";
            this.btnVerification.Text = "&Verification Server...";
            this.btnVerification.Enabled = false;
            this.btnVerification.Click += new System.EventHandler(this.btnVerification_Click);
            // 
            // SMSQLWzBackupLogVerSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lblInfo1);
            this.Controls.Add(this.rdVerifyBackup);
            this.Controls.Add(this.rdNoVerify);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtVerification);
            this.Controls.Add(this.btnVerification);
            this.Name = "SMSQLWzBackupLogVerSettings";
            this.Size = new System.Drawing.Size(480, 320);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
