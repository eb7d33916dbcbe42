namespace SMSQLUISnapIn
{
    partial class SMSQLOptChkDlg
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.Button btnContinue;
        private System.Windows.Forms.Button btnSettings;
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
            this.labelWarning = new System.Windows.Forms.Label();
            this.btnContinue = new System.Windows.Forms.Button();
            this.btnSettings = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelWarning
            // 
            this.labelWarning.Location = new System.Drawing.Point(12, 12);
            this.labelWarning.Size = new System.Drawing.Size(420, 72);
            this.labelWarning.Name = "labelWarning";
            this.labelWarning.Text = "WARNING: The \"Abort restore if the log backup before restore fails\" option is disabled. If the transaction log backup taken before the restore fails, the restore goes ahead and transactions logged after the last backup may be lost.\n\nContinue the restore, or change the restore settings first?";
            // 
            // btnContinue
            // 
            this.btnContinue.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnContinue.Location = new System.Drawing.Point(112, 96);
            this.btnContinue.Size = new System.Drawing.Size(100, 24);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Text = "&Continue";
            // 
            // btnSettings
            // 
            this.btnSettings.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnSettings.Location = new System.Drawing.Point(218, 96);
            this.btnSettings.Size = new System.Drawing.Size(120, 24);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Text = "Restore &Settings...";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(344, 96);
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            // 
            // SMSQLOptChkDlg
            // 
            this.AcceptButton = this.btnContinue;
            this.CancelButton = this.btnCancel;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 132);
            this.Controls.Add(this.labelWarning);
            this.Controls.Add(this.btnContinue);
            this.Controls.Add(this.btnSettings);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLOptChkDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Restore Settings";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
