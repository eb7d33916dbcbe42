namespace SMSQLUISnapIn
{
    partial class SMSQLWzBackupTranLogs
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzBackupTranLogs));
            this.lblInfo1 = new System.Windows.Forms.Label();
            this.rdTakeLogBackup = new System.Windows.Forms.RadioButton();
            this.rdNoLogBackup = new System.Windows.Forms.RadioButton();
            this.lblInfo2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblInfo1
            // 
            resources.ApplyResources(this.lblInfo1, "lblInfo1");
            this.lblInfo1.Name = "lblInfo1";
            // 
            // rdTakeLogBackup
            // 
            resources.ApplyResources(this.rdTakeLogBackup, "rdTakeLogBackup");
            this.rdTakeLogBackup.Name = "rdTakeLogBackup";
            this.rdTakeLogBackup.TabStop = true;
            this.rdTakeLogBackup.UseVisualStyleBackColor = true;
            // 
            // rdNoLogBackup
            // 
            resources.ApplyResources(this.rdNoLogBackup, "rdNoLogBackup");
            this.rdNoLogBackup.Name = "rdNoLogBackup";
            this.rdNoLogBackup.TabStop = true;
            this.rdNoLogBackup.UseVisualStyleBackColor = true;
            // 
            // lblInfo2
            // 
            resources.ApplyResources(this.lblInfo2, "lblInfo2");
            this.lblInfo2.Name = "lblInfo2";
            // 
            // SMSQLWzBackupTranLogs
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lblInfo2);
            this.Controls.Add(this.rdNoLogBackup);
            this.Controls.Add(this.rdTakeLogBackup);
            this.Controls.Add(this.lblInfo1);
            this.Name = "SMSQLWzBackupTranLogs";
            this.Load += new System.EventHandler(this.SMSQLWzBackupTranLogs_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblInfo1;
        private System.Windows.Forms.RadioButton rdTakeLogBackup;
        private System.Windows.Forms.RadioButton rdNoLogBackup;
        private System.Windows.Forms.Label lblInfo2;
    }
}
