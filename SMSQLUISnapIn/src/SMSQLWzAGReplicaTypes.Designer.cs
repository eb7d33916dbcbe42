namespace SMSQLUISnapIn
{
    partial class SMSQLWzAGReplicaTypes
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblInfo;
        public System.Windows.Forms.RadioButton rdAGReplica;
        public System.Windows.Forms.RadioButton rdAddDbToAG;
        public System.Windows.Forms.CheckBox chkAgFilter;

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
            this.rdAGReplica = new System.Windows.Forms.RadioButton();
            this.rdAddDbToAG = new System.Windows.Forms.RadioButton();
            this.chkAgFilter = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(16, 16);
            this.lblInfo.Size = new System.Drawing.Size(440, 32);
            this.lblInfo.Text = "Select the kind of replication.";
            this.lblInfo.Name = "lblInfo";
            // 
            // rdAGReplica
            // 
            this.rdAGReplica.Location = new System.Drawing.Point(24, 56);
            this.rdAGReplica.Size = new System.Drawing.Size(420, 24);
            this.rdAGReplica.Text = "Create availability group replicas of the databases";
            this.rdAGReplica.Checked = true;
            this.rdAGReplica.Name = "rdAGReplica";
            // 
            // rdAddDbToAG
            // 
            this.rdAddDbToAG.Location = new System.Drawing.Point(24, 84);
            this.rdAddDbToAG.Size = new System.Drawing.Size(420, 24);
            this.rdAddDbToAG.Text = "Add databases to an existing availability group";
            this.rdAddDbToAG.Name = "rdAddDbToAG";
            // 
            // chkAgFilter
            // 
            this.chkAgFilter.Location = new System.Drawing.Point(24, 120);
            this.chkAgFilter.Size = new System.Drawing.Size(420, 24);
            this.chkAgFilter.Text = "List only the databases of the selected availability group";
            this.chkAgFilter.Name = "chkAgFilter";
            // 
            // SMSQLWzAGReplicaTypes
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.rdAGReplica);
            this.Controls.Add(this.rdAddDbToAG);
            this.Controls.Add(this.chkAgFilter);
            this.Name = "SMSQLWzAGReplicaTypes";
            this.Size = new System.Drawing.Size(480, 320);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
