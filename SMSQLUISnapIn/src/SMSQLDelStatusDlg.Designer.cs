namespace SMSQLUISnapIn
{
    partial class SMSQLDelStatusDlg
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelStatus;
        public System.Windows.Forms.ListView listSnapshots;
        private System.Windows.Forms.ColumnHeader columnSnapshot;
        private System.Windows.Forms.ColumnHeader columnVolume;
        private System.Windows.Forms.Button btnClose;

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
            this.labelStatus = new System.Windows.Forms.Label();
            this.listSnapshots = new System.Windows.Forms.ListView();
            this.columnSnapshot = new System.Windows.Forms.ColumnHeader();
            this.columnVolume = new System.Windows.Forms.ColumnHeader();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new System.Drawing.Point(12, 12);
            this.labelStatus.Size = new System.Drawing.Size(404, 32);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Text = "Deleting backups...";
            // 
            // columnSnapshot
            // 
            this.columnSnapshot.Text = "Snapshot copy";
            this.columnSnapshot.Width = 220;
            // 
            // columnVolume
            // 
            this.columnVolume.Text = "Volume";
            this.columnVolume.Width = 176;
            // 
            // listSnapshots
            // 
            this.listSnapshots.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnSnapshot, this.columnVolume });
            this.listSnapshots.FullRowSelect = true;
            this.listSnapshots.Location = new System.Drawing.Point(12, 48);
            this.listSnapshots.Size = new System.Drawing.Size(404, 150);
            this.listSnapshots.Name = "listSnapshots";
            this.listSnapshots.View = System.Windows.Forms.View.Details;
            // 
            // btnClose
            // 
            this.btnClose.Enabled = false;
            this.btnClose.Location = new System.Drawing.Point(328, 208);
            this.btnClose.Size = new System.Drawing.Size(88, 24);
            this.btnClose.Name = "btnClose";
            this.btnClose.Text = "&Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // SMSQLDelStatusDlg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(430, 244);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.listSnapshots);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLDelStatusDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Delete Backups";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
