namespace SMSQLUISnapIn
{
    partial class SMSQLRstrOptDlg
    {
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.CheckBox chkLogBackup;
        public System.Windows.Forms.CheckBox chkLogFailAbort;
        public System.Windows.Forms.CheckBox chkForceRestore;
        public System.Windows.Forms.CheckBox chkKeepReplication;
        public System.Windows.Forms.CheckBox chkRecoverNoRestore;
        public System.Windows.Forms.CheckBox chkIgnoreRepLogs;
        public System.Windows.Forms.CheckBox chkIgnoreAllLogs;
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
            this.chkLogBackup = new System.Windows.Forms.CheckBox();
            this.chkLogFailAbort = new System.Windows.Forms.CheckBox();
            this.chkForceRestore = new System.Windows.Forms.CheckBox();
            this.chkKeepReplication = new System.Windows.Forms.CheckBox();
            this.chkRecoverNoRestore = new System.Windows.Forms.CheckBox();
            this.chkIgnoreRepLogs = new System.Windows.Forms.CheckBox();
            this.chkIgnoreAllLogs = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chkLogBackup
            // 
            this.chkLogBackup.Location = new System.Drawing.Point(16, 16);
            this.chkLogBackup.Size = new System.Drawing.Size(440, 24);
            this.chkLogBackup.Name = "chkLogBackup";
            this.chkLogBackup.Text = "Create transaction log backup before restore";
            // 
            // chkLogFailAbort
            // 
            this.chkLogFailAbort.Location = new System.Drawing.Point(16, 44);
            this.chkLogFailAbort.Size = new System.Drawing.Size(440, 24);
            this.chkLogFailAbort.Name = "chkLogFailAbort";
            this.chkLogFailAbort.Text = "Abort the restore if the log backup before restore fails";
            // 
            // chkForceRestore
            // 
            this.chkForceRestore.Location = new System.Drawing.Point(16, 72);
            this.chkForceRestore.Size = new System.Drawing.Size(440, 24);
            this.chkForceRestore.Name = "chkForceRestore";
            this.chkForceRestore.Text = "Overwrite the database if it exists";
            // 
            // chkKeepReplication
            // 
            this.chkKeepReplication.Location = new System.Drawing.Point(16, 100);
            this.chkKeepReplication.Size = new System.Drawing.Size(440, 24);
            this.chkKeepReplication.Name = "chkKeepReplication";
            this.chkKeepReplication.Text = "Retain SQL Server replication settings";
            // 
            // chkRecoverNoRestore
            // 
            this.chkRecoverNoRestore.Location = new System.Drawing.Point(16, 128);
            this.chkRecoverNoRestore.Size = new System.Drawing.Size(440, 24);
            this.chkRecoverNoRestore.Name = "chkRecoverNoRestore";
            this.chkRecoverNoRestore.Text = "Recover the database without restoring it";
            // 
            // chkIgnoreRepLogs
            // 
            this.chkIgnoreRepLogs.Location = new System.Drawing.Point(16, 156);
            this.chkIgnoreRepLogs.Size = new System.Drawing.Size(440, 24);
            this.chkIgnoreRepLogs.Name = "chkIgnoreRepLogs";
            this.chkIgnoreRepLogs.Text = "Do not restore logs of replicated transactions";
            // 
            // chkIgnoreAllLogs
            // 
            this.chkIgnoreAllLogs.Location = new System.Drawing.Point(16, 184);
            this.chkIgnoreAllLogs.Size = new System.Drawing.Size(440, 24);
            this.chkIgnoreAllLogs.Name = "chkIgnoreAllLogs";
            this.chkIgnoreAllLogs.Text = "Do not restore any transaction log backups";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(280, 220);
            this.btnOK.Size = new System.Drawing.Size(88, 24);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.Controls.Add(this.btnOK);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(374, 220);
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Controls.Add(this.btnCancel);
            // 
            // SMSQLRstrOptDlg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 256);
            this.Controls.Add(this.chkLogBackup);
            this.Controls.Add(this.chkLogFailAbort);
            this.Controls.Add(this.chkForceRestore);
            this.Controls.Add(this.chkKeepReplication);
            this.Controls.Add(this.chkRecoverNoRestore);
            this.Controls.Add(this.chkIgnoreRepLogs);
            this.Controls.Add(this.chkIgnoreAllLogs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLRstrOptDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Restore Settings";
            this.Load += new System.EventHandler(this.SMSQLRstrOptDlg_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
