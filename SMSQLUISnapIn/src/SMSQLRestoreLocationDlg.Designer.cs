namespace SMSQLUISnapIn
{
    partial class SMSQLRestoreLocationDlg
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelInfo;
        public System.Windows.Forms.DataGridView gridFiles;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnOldPath;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnNewPath;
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
            this.gridFiles = new System.Windows.Forms.DataGridView();
            this.columnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnOldPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnNewPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridFiles)).BeginInit();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(12, 12);
            this.labelInfo.Size = new System.Drawing.Size(576, 32);
            this.labelInfo.Name = "labelInfo";
            // 
            // columnName
            // 
            this.columnName.HeaderText = "File";
            this.columnName.ReadOnly = true;
            this.columnName.Width = 120;
            // 
            // columnOldPath
            // 
            this.columnOldPath.HeaderText = "Backed up path";
            this.columnOldPath.ReadOnly = true;
            this.columnOldPath.Width = 210;
            // 
            // columnNewPath
            // 
            this.columnNewPath.HeaderText = "Restore to";
            this.columnNewPath.Width = 210;
            // 
            // gridFiles
            // 
            this.gridFiles.AllowUserToAddRows = false;
            this.gridFiles.AllowUserToDeleteRows = false;
            this.gridFiles.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.columnName, this.columnOldPath, this.columnNewPath });
            this.gridFiles.Location = new System.Drawing.Point(12, 48);
            this.gridFiles.Size = new System.Drawing.Size(576, 200);
            this.gridFiles.Name = "gridFiles";
            this.gridFiles.RowHeadersVisible = false;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(406, 260);
            this.btnOK.Size = new System.Drawing.Size(88, 24);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(500, 260);
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            // 
            // SMSQLRestoreLocationDlg
            // 
            this.CancelButton = this.btnCancel;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 296);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.gridFiles);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLRestoreLocationDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Restore to Other Location";
            this.Load += new System.EventHandler(this.SMSQLRestoreLocationDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridFiles)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
