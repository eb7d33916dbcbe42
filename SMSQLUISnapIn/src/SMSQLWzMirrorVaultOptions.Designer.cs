namespace SMSQLUISnapIn
{
    partial class SMSQLWzMirrorVaultOptions
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblInfo;
        public System.Windows.Forms.CheckBox chkUpdateSnapMirror;
        public System.Windows.Forms.CheckBox chkVerifyOnDestination;
        public System.Windows.Forms.CheckBox chkArchive;
        public System.Windows.Forms.CheckBox checkRestoreFromArchive;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.chkUpdateSnapMirror = new System.Windows.Forms.CheckBox();
            this.chkVerifyOnDestination = new System.Windows.Forms.CheckBox();
            this.chkArchive = new System.Windows.Forms.CheckBox();
            this.checkRestoreFromArchive = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(16, 16);
            this.lblInfo.Size = new System.Drawing.Size(440, 32);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Text = "Choose the SnapMirror and archive options for this operation.";
            // 
            // chkUpdateSnapMirror
            // 
            this.chkUpdateSnapMirror.Location = new System.Drawing.Point(24, 56);
            this.chkUpdateSnapMirror.Size = new System.Drawing.Size(420, 24);
            this.chkUpdateSnapMirror.Name = "chkUpdateSnapMirror";
            this.chkUpdateSnapMirror.Text = "Update SnapMirror after the operation";
            this.chkUpdateSnapMirror.CheckedChanged += new System.EventHandler(this.chkUpdateSnapMirror_CheckedChanged);
            // 
            // chkVerifyOnDestination
            // 
            this.chkVerifyOnDestination.Location = new System.Drawing.Point(44, 84);
            this.chkVerifyOnDestination.Size = new System.Drawing.Size(400, 24);
            this.chkVerifyOnDestination.Name = "chkVerifyOnDestination";
            this.chkVerifyOnDestination.Text = "Verify on the SnapMirror destination volumes";
            // 
            // chkArchive
            // 
            this.chkArchive.Location = new System.Drawing.Point(24, 116);
            this.chkArchive.Size = new System.Drawing.Size(420, 24);
            this.chkArchive.Name = "chkArchive";
            this.chkArchive.Text = "Archive the backup to secondary storage";
            // 
            // checkRestoreFromArchive
            // 
            this.checkRestoreFromArchive.Location = new System.Drawing.Point(24, 148);
            this.checkRestoreFromArchive.Size = new System.Drawing.Size(420, 24);
            this.checkRestoreFromArchive.Name = "checkRestoreFromArchive";
            this.checkRestoreFromArchive.Text = "Restore from the archived backup";
            this.checkRestoreFromArchive.Visible = false;
            // 
            // SMSQLWzMirrorVaultOptions
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.chkUpdateSnapMirror);
            this.Controls.Add(this.chkVerifyOnDestination);
            this.Controls.Add(this.chkArchive);
            this.Controls.Add(this.checkRestoreFromArchive);
            this.Name = "SMSQLWzMirrorVaultOptions";
            this.Size = new System.Drawing.Size(480, 320);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
