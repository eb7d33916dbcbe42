namespace SMSQLUISnapIn
{
    partial class SMSQLAdvSnapshotNamingDlg
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelInfo;
        public System.Windows.Forms.CheckBox chkEnhNaming;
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
            this.labelInfo = new System.Windows.Forms.Label();
            this.chkEnhNaming = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(12, 12);
            this.labelInfo.Size = new System.Drawing.Size(366, 48);
            this.labelInfo.Text = "With enhanced naming, the most recent backup Snapshot copy keeps the name of its database and server, so scripts can find it.";
            this.labelInfo.Name = "labelInfo";
            // 
            // chkEnhNaming
            // 
            this.chkEnhNaming.Location = new System.Drawing.Point(12, 64);
            this.chkEnhNaming.Size = new System.Drawing.Size(366, 24);
            this.chkEnhNaming.Text = "Use enhanced naming for the most recent Snapshot copy";
            this.chkEnhNaming.Name = "chkEnhNaming";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(196, 96);
            this.btnOK.Size = new System.Drawing.Size(88, 24);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(290, 96);
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            // 
            // SMSQLAdvSnapshotNamingDlg
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(390, 132);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.chkEnhNaming);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLAdvSnapshotNamingDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Advanced Snapshot Naming";
            this.Load += new System.EventHandler(this.SMSQLAdvSnapshotNamingDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
