namespace SMSQLUISnapIn
{
    partial class SMSQLWzAGReplicaEnd
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblInfo;
        public System.Windows.Forms.RichTextBox txtConfirm;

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
            this.txtConfirm = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(16, 16);
            this.lblInfo.Size = new System.Drawing.Size(440, 32);
            this.lblInfo.Text = "Verify the following settings, then click 'Finish'.";
            this.lblInfo.Name = "lblInfo";
            // 
            // txtConfirm
            // 
            this.txtConfirm.Location = new System.Drawing.Point(16, 56);
            this.txtConfirm.Size = new System.Drawing.Size(440, 240);
            this.txtConfirm.ReadOnly = true;
            this.txtConfirm.Name = "txtConfirm";
            // 
            // SMSQLWzAGReplicaEnd
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.txtConfirm);
            this.Name = "SMSQLWzAGReplicaEnd";
            this.Size = new System.Drawing.Size(480, 320);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
