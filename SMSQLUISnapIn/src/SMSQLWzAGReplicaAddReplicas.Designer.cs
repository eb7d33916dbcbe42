namespace SMSQLUISnapIn
{
    partial class SMSQLWzAGReplicaAddReplicas
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblInfo;
        public System.Windows.Forms.TextBox txtInstance;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        public System.Windows.Forms.ListBox listReplicas;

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
            this.txtInstance = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.listReplicas = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(16, 16);
            this.lblInfo.Size = new System.Drawing.Size(440, 32);
            this.lblInfo.Text = "Add the SQL Server instances that host the secondary replicas.";
            this.lblInfo.Name = "lblInfo";
            // 
            // txtInstance
            // 
            this.txtInstance.Location = new System.Drawing.Point(16, 56);
            this.txtInstance.Size = new System.Drawing.Size(300, 20);
            this.txtInstance.Name = "txtInstance";
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(324, 54);
            this.btnAdd.Size = new System.Drawing.Size(64, 24);
            this.btnAdd.Text = "&Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.btnAdd.Name = "btnAdd";
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(392, 54);
            this.btnRemove.Size = new System.Drawing.Size(64, 24);
            this.btnRemove.Text = "&Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            this.btnRemove.Name = "btnRemove";
            // 
            // listReplicas
            // 
            this.listReplicas.Location = new System.Drawing.Point(16, 86);
            this.listReplicas.Size = new System.Drawing.Size(440, 140);
            this.listReplicas.Name = "listReplicas";
            // 
            // SMSQLWzAGReplicaAddReplicas
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.txtInstance);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.listReplicas);
            this.Name = "SMSQLWzAGReplicaAddReplicas";
            this.Size = new System.Drawing.Size(480, 320);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
