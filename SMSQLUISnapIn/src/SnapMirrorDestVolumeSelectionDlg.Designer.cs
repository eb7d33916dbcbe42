namespace SMSQLUISnapIn
{
    partial class SnapMirrorDestVolumeSelectionDlg
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelInfo;
        public System.Windows.Forms.ListView listVolumes;
        private System.Windows.Forms.ColumnHeader columnSource;
        private System.Windows.Forms.ColumnHeader columnDest;
        private System.Windows.Forms.Label labelDest;
        public System.Windows.Forms.ComboBox cbDestVolume;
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
            this.listVolumes = new System.Windows.Forms.ListView();
            this.columnSource = new System.Windows.Forms.ColumnHeader();
            this.columnDest = new System.Windows.Forms.ColumnHeader();
            this.labelDest = new System.Windows.Forms.Label();
            this.cbDestVolume = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(12, 12);
            this.labelInfo.Size = new System.Drawing.Size(456, 32);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Text = "Select the SnapMirror destination volume used for verification of each source volume.";
            // 
            // columnSource
            // 
            this.columnSource.Text = "Source volume";
            this.columnSource.Width = 220;
            // 
            // columnDest
            // 
            this.columnDest.Text = "Destination volume";
            this.columnDest.Width = 228;
            // 
            // listVolumes
            // 
            this.listVolumes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnSource, this.columnDest });
            this.listVolumes.FullRowSelect = true;
            this.listVolumes.HideSelection = false;
            this.listVolumes.MultiSelect = false;
            this.listVolumes.Location = new System.Drawing.Point(12, 48);
            this.listVolumes.Size = new System.Drawing.Size(456, 150);
            this.listVolumes.Name = "listVolumes";
            this.listVolumes.View = System.Windows.Forms.View.Details;
            this.listVolumes.SelectedIndexChanged += new System.EventHandler(this.listVolumes_SelectedIndexChanged);
            // 
            // labelDest
            // 
            this.labelDest.Location = new System.Drawing.Point(12, 210);
            this.labelDest.Size = new System.Drawing.Size(120, 20);
            this.labelDest.Name = "labelDest";
            this.labelDest.Text = "Destination volume:";
            // 
            // cbDestVolume
            // 
            this.cbDestVolume.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDestVolume.Location = new System.Drawing.Point(136, 208);
            this.cbDestVolume.Size = new System.Drawing.Size(332, 21);
            this.cbDestVolume.Name = "cbDestVolume";
            this.cbDestVolume.SelectedIndexChanged += new System.EventHandler(this.cbDestVolume_SelectedIndexChanged);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(286, 244);
            this.btnOK.Size = new System.Drawing.Size(88, 24);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(380, 244);
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            // 
            // SnapMirrorDestVolumeSelectionDlg
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 280);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.listVolumes);
            this.Controls.Add(this.labelDest);
            this.Controls.Add(this.cbDestVolume);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SnapMirrorDestVolumeSelectionDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SnapMirror Destination Volumes";
            this.Load += new System.EventHandler(this.SnapMirrorDestVolumeSelectionDlg_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
