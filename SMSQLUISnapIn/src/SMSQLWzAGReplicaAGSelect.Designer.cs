namespace SMSQLUISnapIn
{
    partial class SMSQLWzAGReplicaAGSelect
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblInfo;
        public System.Windows.Forms.ListBox listAGs;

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
            this.listAGs = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(16, 16);
            this.lblInfo.Size = new System.Drawing.Size(440, 32);
            this.lblInfo.Text = "Select the availability group.";
            this.lblInfo.Name = "lblInfo";
            // 
            // listAGs
            // 
            this.listAGs.Location = new System.Drawing.Point(16, 56);
            this.listAGs.Size = new System.Drawing.Size(440, 160);
            this.listAGs.Name = "listAGs";
            // 
            // SMSQLWzAGReplicaAGSelect
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.listAGs);
            this.Name = "SMSQLWzAGReplicaAGSelect";
            this.Size = new System.Drawing.Size(480, 320);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
