namespace SMSQLUISnapIn
{
    partial class SMSQLDelCloneDlg
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelInfo;
        public System.Windows.Forms.ListView listClones;
        private System.Windows.Forms.ColumnHeader columnDb;
        private System.Windows.Forms.ColumnHeader columnInstance;
        public System.Windows.Forms.CheckBox chkTerminateConnection;
        private System.Windows.Forms.Button btnDelete;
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
            this.listClones = new System.Windows.Forms.ListView();
            this.columnDb = new System.Windows.Forms.ColumnHeader();
            this.columnInstance = new System.Windows.Forms.ColumnHeader();
            this.chkTerminateConnection = new System.Windows.Forms.CheckBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(12, 12);
            this.labelInfo.Size = new System.Drawing.Size(404, 32);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Text = "These cloned databases are detached and their Snapshot LUNs disconnected:";
            // 
            // columnDb
            // 
            this.columnDb.Text = "Database";
            this.columnDb.Width = 200;
            // 
            // columnInstance
            // 
            this.columnInstance.Text = "SQL Server";
            this.columnInstance.Width = 196;
            // 
            // listClones
            // 
            this.listClones.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnDb, this.columnInstance });
            this.listClones.FullRowSelect = true;
            this.listClones.Location = new System.Drawing.Point(12, 48);
            this.listClones.Size = new System.Drawing.Size(404, 120);
            this.listClones.Name = "listClones";
            this.listClones.View = System.Windows.Forms.View.Details;
            // 
            // chkTerminateConnection
            // 
            this.chkTerminateConnection.Location = new System.Drawing.Point(12, 176);
            this.chkTerminateConnection.Size = new System.Drawing.Size(404, 24);
            this.chkTerminateConnection.Name = "chkTerminateConnection";
            this.chkTerminateConnection.Text = "Terminate active connections to the cloned databases";
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(234, 210);
            this.btnDelete.Size = new System.Drawing.Size(88, 24);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Text = "&Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(328, 210);
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            // 
            // SMSQLDelCloneDlg
            // 
            this.CancelButton = this.btnCancel;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(430, 246);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.listClones);
            this.Controls.Add(this.chkTerminateConnection);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLDelCloneDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Delete Clone";
            this.Load += new System.EventHandler(this.SMSQLDelCloneDlg_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
