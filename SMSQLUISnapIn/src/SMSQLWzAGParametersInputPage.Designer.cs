namespace SMSQLUISnapIn
{
    partial class SMSQLWzAGParametersInputPage
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelAGs;
        public System.Windows.Forms.CheckedListBox listAGs;
        private System.Windows.Forms.Label labelDbType;
        public System.Windows.Forms.ComboBox cbDBType;
        public System.Windows.Forms.CheckBox chkPreferredReplica;
        private System.Windows.Forms.Label labelPriority;
        public System.Windows.Forms.NumericUpDown numPriorityMin;
        public System.Windows.Forms.NumericUpDown numPriorityMax;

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
            this.labelAGs = new System.Windows.Forms.Label();
            this.listAGs = new System.Windows.Forms.CheckedListBox();
            this.labelDbType = new System.Windows.Forms.Label();
            this.cbDBType = new System.Windows.Forms.ComboBox();
            this.chkPreferredReplica = new System.Windows.Forms.CheckBox();
            this.labelPriority = new System.Windows.Forms.Label();
            this.numPriorityMin = new System.Windows.Forms.NumericUpDown();
            this.numPriorityMax = new System.Windows.Forms.NumericUpDown();
            this.SuspendLayout();
            // 
            // labelAGs
            // 
            this.labelAGs.Location = new System.Drawing.Point(16, 12);
            this.labelAGs.Size = new System.Drawing.Size(400, 20);
            this.labelAGs.Name = "labelAGs";
            this.labelAGs.Text = "Availability groups to back up:";
            // 
            // listAGs
            // 
            this.listAGs.CheckOnClick = true;
            this.listAGs.Location = new System.Drawing.Point(16, 34);
            this.listAGs.Size = new System.Drawing.Size(400, 100);
            this.listAGs.Name = "listAGs";
            // 
            // labelDbType
            // 
            this.labelDbType.Location = new System.Drawing.Point(16, 146);
            this.labelDbType.Size = new System.Drawing.Size(140, 20);
            this.labelDbType.Name = "labelDbType";
            this.labelDbType.Text = "Replicas to back up:";
            // 
            // cbDBType
            // 
            this.cbDBType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDBType.Items.AddRange(new object[] { "All", "Primary", "Secondary" });
            this.cbDBType.Location = new System.Drawing.Point(160, 144);
            this.cbDBType.Size = new System.Drawing.Size(140, 21);
            this.cbDBType.Name = "cbDBType";
            // 
            // chkPreferredReplica
            // 
            this.chkPreferredReplica.Location = new System.Drawing.Point(16, 174);
            this.chkPreferredReplica.Size = new System.Drawing.Size(400, 24);
            this.chkPreferredReplica.Name = "chkPreferredReplica";
            this.chkPreferredReplica.Text = "Back up on the preferred backup replica only";
            // 
            // labelPriority
            // 
            this.labelPriority.Location = new System.Drawing.Point(16, 208);
            this.labelPriority.Size = new System.Drawing.Size(140, 20);
            this.labelPriority.Name = "labelPriority";
            this.labelPriority.Text = "Backup priority (min, max):";
            // 
            // numPriorityMin
            // 
            this.numPriorityMin.Location = new System.Drawing.Point(160, 206);
            this.numPriorityMin.Size = new System.Drawing.Size(60, 20);
            this.numPriorityMin.Minimum = 1;
            this.numPriorityMin.Maximum = 100;
            this.numPriorityMin.Value = 1;
            this.numPriorityMin.Name = "numPriorityMin";
            // 
            // numPriorityMax
            // 
            this.numPriorityMax.Location = new System.Drawing.Point(230, 206);
            this.numPriorityMax.Size = new System.Drawing.Size(60, 20);
            this.numPriorityMax.Minimum = 1;
            this.numPriorityMax.Maximum = 100;
            this.numPriorityMax.Value = 100;
            this.numPriorityMax.Name = "numPriorityMax";
            // 
            // SMSQLWzAGParametersInputPage
            // 
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Size = new System.Drawing.Size(480, 320);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelAGs);
            this.Controls.Add(this.listAGs);
            this.Controls.Add(this.labelDbType);
            this.Controls.Add(this.cbDBType);
            this.Controls.Add(this.chkPreferredReplica);
            this.Controls.Add(this.labelPriority);
            this.Controls.Add(this.numPriorityMin);
            this.Controls.Add(this.numPriorityMax);
            this.Name = "SMSQLWzAGParametersInputPage";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
