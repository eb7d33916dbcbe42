namespace SMSQLUISnapIn
{
    partial class SMSQLDeleteSingleBkup
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelDBName;
        public System.Windows.Forms.TextBox txtDBName;
        private System.Windows.Forms.Label labelSnapShot;
        public System.Windows.Forms.TextBox txtSnapShotName;
        private System.Windows.Forms.Label labelCoBackups;
        public System.Windows.Forms.ListView listCoBackups;
        private System.Windows.Forms.ColumnHeader columnDb;
        private System.Windows.Forms.ColumnHeader columnInstance;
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
            this.labelDBName = new System.Windows.Forms.Label();
            this.txtDBName = new System.Windows.Forms.TextBox();
            this.labelSnapShot = new System.Windows.Forms.Label();
            this.txtSnapShotName = new System.Windows.Forms.TextBox();
            this.labelCoBackups = new System.Windows.Forms.Label();
            this.listCoBackups = new System.Windows.Forms.ListView();
            this.columnDb = new System.Windows.Forms.ColumnHeader();
            this.columnInstance = new System.Windows.Forms.ColumnHeader();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelDBName
            // 
            this.labelDBName.Location = new System.Drawing.Point(12, 14);
            this.labelDBName.Size = new System.Drawing.Size(100, 20);
            this.labelDBName.Name = "labelDBName";
            this.labelDBName.Text = "Database:";
            // 
            // txtDBName
            // 
            this.txtDBName.Location = new System.Drawing.Point(116, 12);
            this.txtDBName.Size = new System.Drawing.Size(300, 20);
            this.txtDBName.Name = "txtDBName";
            this.txtDBName.ReadOnly = true;
            // 
            // labelSnapShot
            // 
            this.labelSnapShot.Location = new System.Drawing.Point(12, 42);
            this.labelSnapShot.Size = new System.Drawing.Size(100, 20);
            this.labelSnapShot.Name = "labelSnapShot";
            this.labelSnapShot.Text = "Backup:";
            // 
            // txtSnapShotName
            // 
            this.txtSnapShotName.Location = new System.Drawing.Point(116, 40);
            this.txtSnapShotName.Size = new System.Drawing.Size(300, 20);
            this.txtSnapShotName.Name = "txtSnapShotName";
            this.txtSnapShotName.ReadOnly = true;
            // 
            // labelCoBackups
            // 
            this.labelCoBackups.Location = new System.Drawing.Point(12, 72);
            this.labelCoBackups.Size = new System.Drawing.Size(404, 32);
            this.labelCoBackups.Name = "labelCoBackups";
            this.labelCoBackups.Text = "These databases were backed up together with it, and their backups in the same Snapshot copy are deleted too:";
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
            // listCoBackups
            // 
            this.listCoBackups.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnDb, this.columnInstance });
            this.listCoBackups.FullRowSelect = true;
            this.listCoBackups.Location = new System.Drawing.Point(12, 106);
            this.listCoBackups.Size = new System.Drawing.Size(404, 110);
            this.listCoBackups.Name = "listCoBackups";
            this.listCoBackups.View = System.Windows.Forms.View.Details;
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(234, 228);
            this.btnDelete.Size = new System.Drawing.Size(88, 24);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Text = "&Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(328, 228);
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            // 
            // SMSQLDeleteSingleBkup
            // 
            this.CancelButton = this.btnCancel;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(430, 264);
            this.Controls.Add(this.labelDBName);
            this.Controls.Add(this.txtDBName);
            this.Controls.Add(this.labelSnapShot);
            this.Controls.Add(this.txtSnapShotName);
            this.Controls.Add(this.labelCoBackups);
            this.Controls.Add(this.listCoBackups);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLDeleteSingleBkup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Delete Backup";
            this.Load += new System.EventHandler(this.SMSQLDeleteSingleBkup_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
