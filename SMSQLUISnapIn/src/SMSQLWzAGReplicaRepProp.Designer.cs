namespace SMSQLUISnapIn
{
    partial class SMSQLWzAGReplicaRepProp
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblInfo;
        public System.Windows.Forms.CheckBox chkSyncCommit;
        public System.Windows.Forms.CheckBox chkAutoFailover;
        public System.Windows.Forms.CheckBox chkReadable;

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
            this.chkSyncCommit = new System.Windows.Forms.CheckBox();
            this.chkAutoFailover = new System.Windows.Forms.CheckBox();
            this.chkReadable = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(16, 16);
            this.lblInfo.Size = new System.Drawing.Size(440, 32);
            this.lblInfo.Text = "Set the properties of the secondary replicas.";
            this.lblInfo.Name = "lblInfo";
            // 
            // chkSyncCommit
            // 
            this.chkSyncCommit.Location = new System.Drawing.Point(24, 56);
            this.chkSyncCommit.Size = new System.Drawing.Size(420, 24);
            this.chkSyncCommit.Text = "Synchronous commit";
            this.chkSyncCommit.Name = "chkSyncCommit";
            // 
            // chkAutoFailover
            // 
            this.chkAutoFailover.Location = new System.Drawing.Point(24, 84);
            this.chkAutoFailover.Size = new System.Drawing.Size(420, 24);
            this.chkAutoFailover.Text = "Automatic failover";
            this.chkAutoFailover.Name = "chkAutoFailover";
            // 
            // chkReadable
            // 
            this.chkReadable.Location = new System.Drawing.Point(24, 112);
            this.chkReadable.Size = new System.Drawing.Size(420, 24);
            this.chkReadable.Text = "Readable secondary";
            this.chkReadable.Name = "chkReadable";
            // 
            // SMSQLWzAGReplicaRepProp
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.chkSyncCommit);
            this.Controls.Add(this.chkAutoFailover);
            this.Controls.Add(this.chkReadable);
            this.Name = "SMSQLWzAGReplicaRepProp";
            this.Size = new System.Drawing.Size(480, 320);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
