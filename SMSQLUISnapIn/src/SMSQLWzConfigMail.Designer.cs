namespace SMSQLUISnapIn
{
    partial class SMSQLWzConfigMail
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblInfo;
        public AutoNotificationCtrl ctrlAutoNitification;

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
            this.ctrlAutoNitification = new AutoNotificationCtrl();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(16, 16);
            this.lblInfo.Size = new System.Drawing.Size(440, 32);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Text = "Choose how SnapManager reports the results of its operations.";
            // 
            // ctrlAutoNitification
            // 
            this.ctrlAutoNitification.Location = new System.Drawing.Point(16, 52);
            this.ctrlAutoNitification.Size = new System.Drawing.Size(448, 240);
            this.ctrlAutoNitification.Name = "ctrlAutoNitification";
            // 
            // SMSQLWzConfigMail
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.ctrlAutoNitification);
            this.Name = "SMSQLWzConfigMail";
            this.Size = new System.Drawing.Size(480, 320);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
