namespace SMSQLUISnapIn
{
    partial class SMSQLAdvBkSettingsDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabFullDB = new System.Windows.Forms.TabPage();
            this.tabTL = new System.Windows.Forms.TabPage();
            this.tabConcurrency = new System.Windows.Forms.TabPage();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabFullDB);
            this.tabControl1.Controls.Add(this.tabTL);
            this.tabControl1.Controls.Add(this.tabConcurrency);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(432, 323);
            this.tabControl1.TabIndex = 0;
            // 
            // tabFullDB
            // 
            this.tabFullDB.Location = new System.Drawing.Point(4, 22);
            this.tabFullDB.Name = "tabFullDB";
            this.tabFullDB.Padding = new System.Windows.Forms.Padding(3);
            this.tabFullDB.Size = new System.Drawing.Size(424, 297);
            this.tabFullDB.TabIndex = 0;
            this.tabFullDB.Text = "Full Database Backup";
            this.tabFullDB.UseVisualStyleBackColor = true;
            // 
            // tabTL
            // 
            this.tabTL.Location = new System.Drawing.Point(4, 22);
            this.tabTL.Name = "tabTL";
            this.tabTL.Padding = new System.Windows.Forms.Padding(3);
            this.tabTL.Size = new System.Drawing.Size(424, 297);
            this.tabTL.TabIndex = 1;
            this.tabTL.Text = "Transaction Log Backup";
            this.tabTL.UseVisualStyleBackColor = true;
            // 
            // tabConcurrency
            // 
            this.tabConcurrency.Location = new System.Drawing.Point(4, 22);
            this.tabConcurrency.Name = "tabConcurrency";
            this.tabConcurrency.Size = new System.Drawing.Size(424, 297);
            this.tabConcurrency.TabIndex = 2;
            this.tabConcurrency.Text = "Backup Concurrency";
            this.tabConcurrency.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(285, 342);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(366, 342);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.TabIndex = 2;
            this.btnHelp.Text = "Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(204, 342);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "&Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // SMSQLAdvBkSettingsDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(456, 385);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.tabControl1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(472, 424);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(472, 424);
            this.Name = "SMSQLAdvBkSettingsDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Backup Settings";
            this.Load += new System.EventHandler(this.SMSQLAdvBkSettings_Load);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabControl1;
        public System.Windows.Forms.TabPage tabFullDB;
        public System.Windows.Forms.TabPage tabTL;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.TabPage tabConcurrency;
    }
}
