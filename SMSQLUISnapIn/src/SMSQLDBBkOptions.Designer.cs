namespace SMSQLUISnapIn
{
    partial class SMSQLDBBkOptions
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
            this.grpBkNaming = new System.Windows.Forms.GroupBox();
            this.rdTimeStamp = new System.Windows.Forms.RadioButton();
            this.rdGeneric = new System.Windows.Forms.RadioButton();
            this.grpVerify = new System.Windows.Forms.GroupBox();
            this.chkAfterBk = new System.Windows.Forms.CheckBox();
            this.chkBeforeBk = new System.Windows.Forms.CheckBox();
            this.btnAdvanced = new System.Windows.Forms.Button();
            this.grpBkNaming.SuspendLayout();
            this.grpVerify.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpBkNaming
            // 
            this.grpBkNaming.Controls.Add(this.btnAdvanced);
            this.grpBkNaming.Controls.Add(this.rdTimeStamp);
            this.grpBkNaming.Controls.Add(this.rdGeneric);
            this.grpBkNaming.Location = new System.Drawing.Point(14, 39);
            this.grpBkNaming.Name = "grpBkNaming";
            this.grpBkNaming.Size = new System.Drawing.Size(386, 73);
            this.grpBkNaming.TabIndex = 1;
            this.grpBkNaming.TabStop = false;
            this.grpBkNaming.Text = "Select a backup naming convention for the newest created backup";
            // 
            // rdTimeStamp
            // 
            this.rdTimeStamp.AutoSize = true;
            this.rdTimeStamp.Location = new System.Drawing.Point(25, 50);
            this.rdTimeStamp.Name = "rdTimeStamp";
            this.rdTimeStamp.Size = new System.Drawing.Size(236, 17);
            this.rdTimeStamp.TabIndex = 1;
            this.rdTimeStamp.TabStop = true;
            this.rdTimeStamp.Text = "Use &Unique (time stamp) Naming Convention";
            this.rdTimeStamp.UseVisualStyleBackColor = true;
            this.rdTimeStamp.CheckedChanged += new System.EventHandler(this.rdTimeStamp_CheckedChanged);
            // 
            // rdGeneric
            // 
            this.rdGeneric.AutoSize = true;
            this.rdGeneric.Location = new System.Drawing.Point(25, 20);
            this.rdGeneric.Name = "rdGeneric";
            this.rdGeneric.Size = new System.Drawing.Size(235, 17);
            this.rdGeneric.TabIndex = 0;
            this.rdGeneric.TabStop = true;
            this.rdGeneric.Text = "Use &Generic (\"_recent\") Naming Convention";
            this.rdGeneric.UseVisualStyleBackColor = true;
            this.rdGeneric.CheckedChanged += new System.EventHandler(this.rdGeneric_CheckedChanged);
            // 
            // grpVerify
            // 
            this.grpVerify.Controls.Add(this.chkAfterBk);
            this.grpVerify.Controls.Add(this.chkBeforeBk);
            this.grpVerify.Location = new System.Drawing.Point(14, 140);
            this.grpVerify.Name = "grpVerify";
            this.grpVerify.Size = new System.Drawing.Size(386, 89);
            this.grpVerify.TabIndex = 2;
            this.grpVerify.TabStop = false;
            this.grpVerify.Text = "Verify mounted online databases";
            // 
            // chkAfterBk
            // 
            this.chkAfterBk.AutoSize = true;
            this.chkAfterBk.Location = new System.Drawing.Point(10, 55);
            this.chkAfterBk.Name = "chkAfterBk";
            this.chkAfterBk.Size = new System.Drawing.Size(296, 17);
            this.chkAfterBk.TabIndex = 1;
            this.chkAfterBk.Text = "Run DBCC physical integrity verification &after the backup ";
            this.chkAfterBk.UseVisualStyleBackColor = true;
            this.chkAfterBk.CheckedChanged += new System.EventHandler(this.chkAfterBk_CheckedChanged);
            // 
            // chkBeforeBk
            // 
            this.chkBeforeBk.AutoSize = true;
            this.chkBeforeBk.Location = new System.Drawing.Point(10, 31);
            this.chkBeforeBk.Name = "chkBeforeBk";
            this.chkBeforeBk.Size = new System.Drawing.Size(302, 17);
            this.chkBeforeBk.TabIndex = 0;
            this.chkBeforeBk.Text = "Run DBCC physical integrity verification &before the backup";
            this.chkBeforeBk.UseVisualStyleBackColor = true;
            this.chkBeforeBk.CheckedChanged += new System.EventHandler(this.chkBeforeBk_CheckedChanged);
            // 
            // btnAdvanced
            // 
            this.btnAdvanced.Location = new System.Drawing.Point(267, 20);
            this.btnAdvanced.Name = "btnAdvanced";
            this.btnAdvanced.Size = new System.Drawing.Size(75, 23);
            this.btnAdvanced.TabIndex = 2;
            this.btnAdvanced.Text = "Advanced...";
            this.btnAdvanced.UseVisualStyleBackColor = true;
            this.btnAdvanced.Click += new System.EventHandler(this.btnAdvanced_Click);
            // 
            // SMSQLDBBkOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpVerify);
            this.Controls.Add(this.grpBkNaming);
            this.Name = "SMSQLDBBkOptions";
            this.Size = new System.Drawing.Size(418, 289);
            this.Load += new System.EventHandler(this.SMSQLDBBkOptions_Load);
            this.grpBkNaming.ResumeLayout(false);
            this.grpBkNaming.PerformLayout();
            this.grpVerify.ResumeLayout(false);
            this.grpVerify.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox grpBkNaming;
        private System.Windows.Forms.GroupBox grpVerify;
        private System.Windows.Forms.RadioButton rdTimeStamp;
        private System.Windows.Forms.RadioButton rdGeneric;
        private System.Windows.Forms.CheckBox chkAfterBk;
        private System.Windows.Forms.CheckBox chkBeforeBk;
        private System.Windows.Forms.Button btnAdvanced;
    }
}
