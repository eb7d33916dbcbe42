namespace SMSQLUISnapIn
{
    partial class SMSQLBkupDlg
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLBkupDlg));
            this.lstDBs = new System.Windows.Forms.ListBox();
            this.rdFullBk = new System.Windows.Forms.RadioButton();
            this.rdTLBk = new System.Windows.Forms.RadioButton();
            this.rdVerifyBk = new System.Windows.Forms.RadioButton();
            this.tabOptions = new System.Windows.Forms.TabControl();
            this.btnBk = new System.Windows.Forms.Button();
            this.btnSchedule = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnAdvanced = new System.Windows.Forms.Button();
            this.btnAGBackup = new System.Windows.Forms.Button();
            this.lblDBList = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lstDBs
            // 
            this.lstDBs.FormattingEnabled = true;
            this.lstDBs.Location = new System.Drawing.Point(12, 28);
            this.lstDBs.Name = "lstDBs";
            this.lstDBs.Size = new System.Drawing.Size(282, 108);
            this.lstDBs.TabIndex = 0;
            // 
            // rdFullBk
            // 
            this.rdFullBk.AutoSize = true;
            this.rdFullBk.Location = new System.Drawing.Point(312, 15);
            this.rdFullBk.Name = "rdFullBk";
            this.rdFullBk.Size = new System.Drawing.Size(127, 17);
            this.rdFullBk.TabIndex = 1;
            this.rdFullBk.TabStop = true;
            this.rdFullBk.Text = "&Full database backup";
            this.rdFullBk.UseVisualStyleBackColor = true;
            this.rdFullBk.CheckedChanged += new System.EventHandler(this.rdFullBk_CheckedChanged);
            // 
            // rdTLBk
            // 
            this.rdTLBk.AutoSize = true;
            this.rdTLBk.Location = new System.Drawing.Point(312, 42);
            this.rdTLBk.Name = "rdTLBk";
            this.rdTLBk.Size = new System.Drawing.Size(140, 17);
            this.rdTLBk.TabIndex = 2;
            this.rdTLBk.TabStop = true;
            this.rdTLBk.Text = "&Transaction log backup ";
            this.rdTLBk.UseVisualStyleBackColor = true;
            this.rdTLBk.CheckedChanged += new System.EventHandler(this.rdTLBk_CheckedChanged);
            // 
            // rdVerifyBk
            // 
            this.rdVerifyBk.Location = new System.Drawing.Point(312, 63);
            this.rdVerifyBk.Name = "rdVerifyBk";
            this.rdVerifyBk.Size = new System.Drawing.Size(229, 36);
            this.rdVerifyBk.TabIndex = 3;
            this.rdVerifyBk.TabStop = true;
            this.rdVerifyBk.Text = "Verify &most recent unverified snapshot \r\nbackups only(run DBCC CHECKDB)";
            this.rdVerifyBk.UseVisualStyleBackColor = true;
            this.rdVerifyBk.CheckedChanged += new System.EventHandler(this.rdVerifyBk_CheckedChanged);
            // 
            // tabOptions
            // 
            this.tabOptions.Location = new System.Drawing.Point(12, 146);
            this.tabOptions.Name = "tabOptions";
            this.tabOptions.SelectedIndex = 0;
            this.tabOptions.Size = new System.Drawing.Size(529, 437);
            this.tabOptions.TabIndex = 4;
            // 
            // btnBk
            // 
            this.btnBk.Location = new System.Drawing.Point(436, 590);
            this.btnBk.Name = "btnBk";
            this.btnBk.Size = new System.Drawing.Size(105, 23);
            this.btnBk.TabIndex = 5;
            this.btnBk.Text = "Backup &Now...";
            this.btnBk.UseVisualStyleBackColor = true;
            this.btnBk.Click += new System.EventHandler(this.btnBk_Click);
            // 
            // btnSchedule
            // 
            this.btnSchedule.Location = new System.Drawing.Point(322, 590);
            this.btnSchedule.Name = "btnSchedule";
            this.btnSchedule.Size = new System.Drawing.Size(105, 23);
            this.btnSchedule.TabIndex = 6;
            this.btnSchedule.Text = "&Schedule...";
            this.btnSchedule.UseVisualStyleBackColor = true;
            this.btnSchedule.Click += new System.EventHandler(this.btnSchedule_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBox1.Location = new System.Drawing.Point(485, 15);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 23;
            this.pictureBox1.TabStop = false;
            // 
            // btnAdvanced
            // 
            this.btnAdvanced.Location = new System.Drawing.Point(12, 590);
            this.btnAdvanced.Name = "btnAdvanced";
            this.btnAdvanced.Size = new System.Drawing.Size(127, 23);
            this.btnAdvanced.TabIndex = 24;
            this.btnAdvanced.Text = "&Federated Backup...";
            this.btnAdvanced.UseVisualStyleBackColor = true;
            this.btnAdvanced.Click += new System.EventHandler(this.btnAdvanced_Click);
            // 
            // btnAGBackup
            // 
            this.btnAGBackup.Location = new System.Drawing.Point(148, 590);
            this.btnAGBackup.Name = "btnAGBackup";
            this.btnAGBackup.Size = new System.Drawing.Size(165, 23);
            this.btnAGBackup.TabIndex = 24;
            this.btnAGBackup.Text = "&Availability Group Backup...";
            this.btnAGBackup.UseVisualStyleBackColor = true;
            this.btnAGBackup.Click += new System.EventHandler(this.btnAGBAckup_Click);
            // 
            // lblDBList
            // 
            this.lblDBList.AutoSize = true;
            this.lblDBList.Location = new System.Drawing.Point(12, 10);
            this.lblDBList.Name = "lblDBList";
            this.lblDBList.Size = new System.Drawing.Size(228, 13);
            this.lblDBList.TabIndex = 25;
            this.lblDBList.Text = "Database(s) or Availability Group(s) to back up:";
            // 
            // SMSQLBkupDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(553, 623);
            this.Controls.Add(this.lblDBList);
            this.Controls.Add(this.btnAGBackup);
            this.Controls.Add(this.btnAdvanced);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnSchedule);
            this.Controls.Add(this.btnBk);
            this.Controls.Add(this.tabOptions);
            this.Controls.Add(this.rdVerifyBk);
            this.Controls.Add(this.rdTLBk);
            this.Controls.Add(this.rdFullBk);
            this.Controls.Add(this.lstDBs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLBkupDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SnapManager for SQL Server - Backup and Verification";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SMSQLBkupDlg_FormClosed);
            this.Load += new System.EventHandler(this.SMSQLBkupDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox lstDBs;
        private System.Windows.Forms.RadioButton rdFullBk;
        private System.Windows.Forms.RadioButton rdTLBk;
        private System.Windows.Forms.RadioButton rdVerifyBk;
        private System.Windows.Forms.TabControl tabOptions;
        private System.Windows.Forms.Button btnBk;
        private System.Windows.Forms.Button btnSchedule;
        private System.Windows.Forms.PictureBox pictureBox1;
        public System.Windows.Forms.Button btnAdvanced;
        public System.Windows.Forms.Button btnAGBackup;
        private System.Windows.Forms.Label lblDBList;
    }
}
