namespace SMSQLUISnapIn
{
    partial class SMSQLFilePath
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
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabFilePath = new System.Windows.Forms.TabControl();
            this.tabPagePath = new System.Windows.Forms.TabPage();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.labelCurrPath = new System.Windows.Forms.Label();
            this.labelNewPath = new System.Windows.Forms.Label();
            this.textBoxCurrPath = new System.Windows.Forms.TextBox();
            this.textBoxNewPath = new System.Windows.Forms.TextBox();
            this.tabFilePath.SuspendLayout();
            this.tabPagePath.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(209, 292);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&Ok";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(290, 292);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // tabFilePath
            // 
            this.tabFilePath.Controls.Add(this.tabPagePath);
            this.tabFilePath.Location = new System.Drawing.Point(12, 13);
            this.tabFilePath.Name = "tabFilePath";
            this.tabFilePath.SelectedIndex = 0;
            this.tabFilePath.Size = new System.Drawing.Size(437, 273);
            this.tabFilePath.TabIndex = 3;
            // 
            // tabPagePath
            // 
            this.tabPagePath.Controls.Add(this.textBoxNewPath);
            this.tabPagePath.Controls.Add(this.textBoxCurrPath);
            this.tabPagePath.Controls.Add(this.labelNewPath);
            this.tabPagePath.Controls.Add(this.labelCurrPath);
            this.tabPagePath.Location = new System.Drawing.Point(4, 22);
            this.tabPagePath.Name = "tabPagePath";
            this.tabPagePath.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePath.Size = new System.Drawing.Size(429, 247);
            this.tabPagePath.TabIndex = 0;
            this.tabPagePath.Text = "Data File Path";
            this.tabPagePath.UseVisualStyleBackColor = true;
            // 
            // buttonHelp
            // 
            this.buttonHelp.Location = new System.Drawing.Point(372, 293);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(75, 23);
            this.buttonHelp.TabIndex = 4;
            this.buttonHelp.Text = "Help";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // labelCurrPath
            // 
            this.labelCurrPath.AutoSize = true;
            this.labelCurrPath.Location = new System.Drawing.Point(21, 21);
            this.labelCurrPath.Name = "labelCurrPath";
            this.labelCurrPath.Size = new System.Drawing.Size(114, 13);
            this.labelCurrPath.TabIndex = 0;
            this.labelCurrPath.Text = "&Current Data File Path:";
            // 
            // labelNewPath
            // 
            this.labelNewPath.AutoSize = true;
            this.labelNewPath.Location = new System.Drawing.Point(22, 110);
            this.labelNewPath.Name = "labelNewPath";
            this.labelNewPath.Size = new System.Drawing.Size(101, 13);
            this.labelNewPath.TabIndex = 1;
            this.labelNewPath.Text = "&New Data File path:";
            // 
            // textBoxCurrPath
            // 
            this.textBoxCurrPath.Location = new System.Drawing.Point(24, 48);
            this.textBoxCurrPath.Name = "textBoxCurrPath";
            this.textBoxCurrPath.Size = new System.Drawing.Size(386, 20);
            this.textBoxCurrPath.TabIndex = 2;
            // 
            // textBoxNewPath
            // 
            this.textBoxNewPath.Location = new System.Drawing.Point(24, 140);
            this.textBoxNewPath.Name = "textBoxNewPath";
            this.textBoxNewPath.Size = new System.Drawing.Size(386, 20);
            this.textBoxNewPath.TabIndex = 3;
            // 
            // SMSQLFilePath
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(461, 327);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.tabFilePath);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLFilePath";
            this.Text = "Advanced Verification Settings";
            this.tabFilePath.ResumeLayout(false);
            this.tabPagePath.ResumeLayout(false);
            this.tabPagePath.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.TabControl tabFilePath;
        private System.Windows.Forms.TabPage tabPagePath;
        private System.Windows.Forms.Label labelNewPath;
        private System.Windows.Forms.Label labelCurrPath;
        public System.Windows.Forms.TextBox textBoxCurrPath;
        public System.Windows.Forms.TextBox textBoxNewPath;
    }
}
