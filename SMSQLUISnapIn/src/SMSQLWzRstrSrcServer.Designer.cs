namespace SMSQLUISnapIn
{
    partial class SMSQLWzRstrSrcServer
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.RadioButton rdSameServer;
        public System.Windows.Forms.RadioButton rdOtherServer;
        public System.Windows.Forms.RadioButton rdArchieve;
        public System.Windows.Forms.TextBox txtOtherServer;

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
            this.label1 = new System.Windows.Forms.Label();
            this.rdSameServer = new System.Windows.Forms.RadioButton();
            this.rdOtherServer = new System.Windows.Forms.RadioButton();
            this.txtOtherServer = new System.Windows.Forms.TextBox();
            this.rdArchieve = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Size = new System.Drawing.Size(440, 32);
            this.label1.Name = "label1";
            this.label1.Text = "Select where the backups to be restored come from.";
            // 
            // rdSameServer
            // 
            this.rdSameServer.Location = new System.Drawing.Point(24, 56);
            this.rdSameServer.Size = new System.Drawing.Size(420, 24);
            this.rdSameServer.Name = "rdSameServer";
            this.rdSameServer.Text = "Restore data from backups created on this server";
            this.rdSameServer.Checked = true;
            this.rdSameServer.CheckedChanged += new System.EventHandler(this.rdSource_CheckedChanged);
            // 
            // rdOtherServer
            // 
            this.rdOtherServer.Location = new System.Drawing.Point(24, 88);
            this.rdOtherServer.Size = new System.Drawing.Size(420, 24);
            this.rdOtherServer.Name = "rdOtherServer";
            this.rdOtherServer.Text = "Restore data from backups created on a different server";
            this.rdOtherServer.CheckedChanged += new System.EventHandler(this.rdSource_CheckedChanged);
            // 
            // txtOtherServer
            // 
            this.txtOtherServer.Location = new System.Drawing.Point(44, 116);
            this.txtOtherServer.Size = new System.Drawing.Size(300, 20);
            this.txtOtherServer.Name = "txtOtherServer";
            this.txtOtherServer.Enabled = false;
            // 
            // rdArchieve
            // 
            this.rdArchieve.Location = new System.Drawing.Point(24, 148);
            this.rdArchieve.Size = new System.Drawing.Size(420, 24);
            this.rdArchieve.Name = "rdArchieve";
            this.rdArchieve.Text = "Restore data from unmanaged media (archived backups)";
            this.rdArchieve.CheckedChanged += new System.EventHandler(this.rdSource_CheckedChanged);
            // 
            // SMSQLWzRstrSrcServer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rdSameServer);
            this.Controls.Add(this.rdOtherServer);
            this.Controls.Add(this.txtOtherServer);
            this.Controls.Add(this.rdArchieve);
            this.Name = "SMSQLWzRstrSrcServer";
            this.Size = new System.Drawing.Size(480, 320);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
