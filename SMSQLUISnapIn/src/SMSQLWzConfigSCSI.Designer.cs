namespace SMSQLUISnapIn
{
    partial class SMSQLWzConfigSCSI
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzConfigSCSI));
            this.lblInfo1 = new System.Windows.Forms.Label();
            this.lblInfo2 = new System.Windows.Forms.Label();
            this.lblSQL = new System.Windows.Forms.Label();
            this.lblNote = new System.Windows.Forms.Label();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnUnselect = new System.Windows.Forms.Button();
            this.lstSQLInstances = new System.Windows.Forms.ListView();
            this.colSQLInst = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lblInfo1
            // 
            resources.ApplyResources(this.lblInfo1, "lblInfo1");
            this.lblInfo1.Name = "lblInfo1";
            // 
            // lblInfo2
            // 
            resources.ApplyResources(this.lblInfo2, "lblInfo2");
            this.lblInfo2.Name = "lblInfo2";
            // 
            // lblSQL
            // 
            resources.ApplyResources(this.lblSQL, "lblSQL");
            this.lblSQL.Name = "lblSQL";
            // 
            // lblNote
            // 
            resources.ApplyResources(this.lblNote, "lblNote");
            this.lblNote.Name = "lblNote";
            // 
            // btnSelect
            // 
            resources.ApplyResources(this.btnSelect, "btnSelect");
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnUnselect
            // 
            resources.ApplyResources(this.btnUnselect, "btnUnselect");
            this.btnUnselect.Name = "btnUnselect";
            this.btnUnselect.UseVisualStyleBackColor = true;
            this.btnUnselect.Click += new System.EventHandler(this.btnUnselect_Click);
            // 
            // lstSQLInstances
            // 
            this.lstSQLInstances.CheckBoxes = true;
            this.lstSQLInstances.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colSQLInst});
            this.lstSQLInstances.FullRowSelect = true;
            this.lstSQLInstances.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            resources.ApplyResources(this.lstSQLInstances, "lstSQLInstances");
            this.lstSQLInstances.Name = "lstSQLInstances";
            this.lstSQLInstances.ShowGroups = false;
            this.lstSQLInstances.UseCompatibleStateImageBehavior = false;
            this.lstSQLInstances.View = System.Windows.Forms.View.List;
            // 
            // colSQLInst
            // 
            resources.ApplyResources(this.colSQLInst, "colSQLInst");
            // 
            // SMSQLWzConfigSCSI
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lstSQLInstances);
            this.Controls.Add(this.btnUnselect);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.lblSQL);
            this.Controls.Add(this.lblInfo2);
            this.Controls.Add(this.lblInfo1);
            this.Name = "SMSQLWzConfigSCSI";
            this.Load += new System.EventHandler(this.SMSQLWzConfigSCSI_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblInfo1;
        private System.Windows.Forms.Label lblInfo2;
        private System.Windows.Forms.Label lblSQL;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Button btnUnselect;
        private System.Windows.Forms.ListView lstSQLInstances;
        private System.Windows.Forms.ColumnHeader colSQLInst;
    }
}
