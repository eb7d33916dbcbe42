namespace SMSQLUISnapIn
{
    partial class SMSQLWzAGReplicaSelectDBs
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblInfo;
        public System.Windows.Forms.TextBox txtAG;
        public System.Windows.Forms.CheckBox chkQuick;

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
            this.txtAG = new System.Windows.Forms.TextBox();
            this.chkQuick = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(16, 16);
            this.lblInfo.Size = new System.Drawing.Size(440, 32);
            this.lblInfo.Text = "Databases of the availability group below are selected on the next page.";
            this.lblInfo.Name = "lblInfo";
            // 
            // txtAG
            // 
            this.txtAG.Location = new System.Drawing.Point(24, 56);
            this.txtAG.Size = new System.Drawing.Size(300, 20);
            this.txtAG.ReadOnly = true;
            this.txtAG.Name = "txtAG";
            // 
            // chkQuick
            // 
            this.chkQuick.Location = new System.Drawing.Point(24, 88);
            this.chkQuick.Size = new System.Drawing.Size(420, 24);
            this.chkQuick.Text = "Use the default backup settings";
            this.chkQuick.Name = "chkQuick";
            // 
            // SMSQLWzAGReplicaSelectDBs
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.txtAG);
            this.Controls.Add(this.chkQuick);
            this.Name = "SMSQLWzAGReplicaSelectDBs";
            this.Size = new System.Drawing.Size(480, 320);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
