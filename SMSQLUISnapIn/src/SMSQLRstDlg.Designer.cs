namespace SMSQLUISnapIn
{
    partial class SMSQLRstDlg
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.Label labelBackup;
        public System.Windows.Forms.TextBox txtBackup;
        private System.Windows.Forms.Button btnWizard;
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
            this.labelBackup = new System.Windows.Forms.Label();
            this.txtBackup = new System.Windows.Forms.TextBox();
            this.btnWizard = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(12, 12);
            this.labelInfo.Size = new System.Drawing.Size(400, 40);
            this.labelInfo.Name = "labelInfo";
            // 
            // labelBackup
            // 
            this.labelBackup.Location = new System.Drawing.Point(12, 60);
            this.labelBackup.Size = new System.Drawing.Size(100, 20);
            this.labelBackup.Name = "labelBackup";
            this.labelBackup.Text = "Selected backup:";
            // 
            // txtBackup
            // 
            this.txtBackup.Location = new System.Drawing.Point(116, 58);
            this.txtBackup.Size = new System.Drawing.Size(296, 20);
            this.txtBackup.Name = "txtBackup";
            this.txtBackup.ReadOnly = true;
            // 
            // btnWizard
            // 
            this.btnWizard.Location = new System.Drawing.Point(196, 96);
            this.btnWizard.Size = new System.Drawing.Size(120, 24);
            this.btnWizard.Name = "btnWizard";
            this.btnWizard.Text = "&Launch Wizard...";
            this.btnWizard.Click += new System.EventHandler(this.btnWizard_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(324, 96);
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            // 
            // SMSQLRstDlg
            // 
            this.AcceptButton = this.btnWizard;
            this.CancelButton = this.btnCancel;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(426, 134);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.labelBackup);
            this.Controls.Add(this.txtBackup);
            this.Controls.Add(this.btnWizard);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLRstDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
