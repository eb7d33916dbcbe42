namespace SMSQLUISnapIn
{
    partial class SMSQLVDBNewNameDlg
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelDb;
        public System.Windows.Forms.TextBox txtDbName;
        private System.Windows.Forms.Label labelServer;
        public System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.Label labelNewName;
        public System.Windows.Forms.TextBox txtNewDbName;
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
            this.labelDb = new System.Windows.Forms.Label();
            this.txtDbName = new System.Windows.Forms.TextBox();
            this.labelServer = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.labelNewName = new System.Windows.Forms.Label();
            this.txtNewDbName = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelDb
            // 
            this.labelDb.Location = new System.Drawing.Point(12, 14);
            this.labelDb.Size = new System.Drawing.Size(120, 20);
            this.labelDb.Text = "Database:";
            this.labelDb.Name = "labelDb";
            // 
            // txtDbName
            // 
            this.txtDbName.Location = new System.Drawing.Point(136, 12);
            this.txtDbName.Size = new System.Drawing.Size(240, 20);
            this.txtDbName.ReadOnly = true;
            this.txtDbName.Name = "txtDbName";
            // 
            // labelServer
            // 
            this.labelServer.Location = new System.Drawing.Point(12, 42);
            this.labelServer.Size = new System.Drawing.Size(120, 20);
            this.labelServer.Text = "SQL Server:";
            this.labelServer.Name = "labelServer";
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(136, 40);
            this.txtServer.Size = new System.Drawing.Size(240, 20);
            this.txtServer.ReadOnly = true;
            this.txtServer.Name = "txtServer";
            // 
            // labelNewName
            // 
            this.labelNewName.Location = new System.Drawing.Point(12, 70);
            this.labelNewName.Size = new System.Drawing.Size(120, 20);
            this.labelNewName.Text = "Restore as database:";
            this.labelNewName.Name = "labelNewName";
            // 
            // txtNewDbName
            // 
            this.txtNewDbName.Location = new System.Drawing.Point(136, 68);
            this.txtNewDbName.Size = new System.Drawing.Size(240, 20);
            this.txtNewDbName.Name = "txtNewDbName";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(196, 104);
            this.btnOK.Size = new System.Drawing.Size(88, 24);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(290, 104);
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            // 
            // SMSQLVDBNewNameDlg
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(390, 140);
            this.Controls.Add(this.labelDb);
            this.Controls.Add(this.txtDbName);
            this.Controls.Add(this.labelServer);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.labelNewName);
            this.Controls.Add(this.txtNewDbName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLVDBNewNameDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Restore As";
            this.Load += new System.EventHandler(this.SMSQLVDBNewNameDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
