namespace SMSQLUISnapIn
{
    partial class SMSQLBackupOptions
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
            this.label1 = new System.Windows.Forms.Label();
            this.cmbBkMgmtGrp = new System.Windows.Forms.ComboBox();
            this.chkTLbkAfterBk = new System.Windows.Forms.CheckBox();
            this.chkDelOldBk = new System.Windows.Forms.CheckBox();
            this.chkVerifybk = new System.Windows.Forms.CheckBox();
            this.chkUpdateSnapMirror = new System.Windows.Forms.CheckBox();
            this.cmdExcess = new System.Windows.Forms.ComboBox();
            this.chkSnapMirrorVerify = new System.Windows.Forms.CheckBox();
            this.groupSnapMirrorOptions = new System.Windows.Forms.GroupBox();
            this.groupArchival = new System.Windows.Forms.GroupBox();
            this.checkArchiveVerify = new System.Windows.Forms.CheckBox();
            this.checkArchive = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboRemoteMgmtGroup = new System.Windows.Forms.ComboBox();
            this.radioInExcessOf = new System.Windows.Forms.RadioButton();
            this.radioOlderThan = new System.Windows.Forms.RadioButton();
            this.cmdOlderThan = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.labelRunCommand = new System.Windows.Forms.Label();
            this.txtRunCmd = new System.Windows.Forms.TextBox();
            this.btnRunCmdCfg = new System.Windows.Forms.Button();
            this.btnUtmRestore = new System.Windows.Forms.Button();
            this.chkBoxCopyOnly = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupSnapMirrorOptions.SuspendLayout();
            this.groupArchival.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 1);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 25;
            // 
            // cmbBkMgmtGrp
            // 
            this.cmbBkMgmtGrp.AllowDrop = true;
            this.cmbBkMgmtGrp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBkMgmtGrp.FormattingEnabled = true;
            this.cmbBkMgmtGrp.Location = new System.Drawing.Point(194, 55);
            this.cmbBkMgmtGrp.Name = "cmbBkMgmtGrp";
            this.cmbBkMgmtGrp.Size = new System.Drawing.Size(301, 21);
            this.cmbBkMgmtGrp.TabIndex = 1;
            // 
            // chkTLbkAfterBk
            // 
            this.chkTLbkAfterBk.AutoSize = true;
            this.chkTLbkAfterBk.Checked = true;
            this.chkTLbkAfterBk.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTLbkAfterBk.Location = new System.Drawing.Point(27, 27);
            this.chkTLbkAfterBk.Name = "chkTLbkAfterBk";
            this.chkTLbkAfterBk.Size = new System.Drawing.Size(283, 17);
            this.chkTLbkAfterBk.TabIndex = 2;
            this.chkTLbkAfterBk.Text = "&Run transaction log backup after full database backup";
            this.chkTLbkAfterBk.UseVisualStyleBackColor = true;
            this.chkTLbkAfterBk.CheckedChanged += new System.EventHandler(this.chkTLbkAfterBk_CheckedChanged);
            // 
            // chkDelOldBk
            // 
            this.chkDelOldBk.AutoSize = true;
            this.chkDelOldBk.Checked = true;
            this.chkDelOldBk.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDelOldBk.Location = new System.Drawing.Point(50, 84);
            this.chkDelOldBk.Name = "chkDelOldBk";
            this.chkDelOldBk.Size = new System.Drawing.Size(120, 17);
            this.chkDelOldBk.TabIndex = 3;
            this.chkDelOldBk.Text = "&Delete full backups ";
            this.chkDelOldBk.UseVisualStyleBackColor = true;
            this.chkDelOldBk.CheckedChanged += new System.EventHandler(this.chkDelOldBk_CheckedChanged);
            // 
            // chkVerifybk
            // 
            this.chkVerifybk.AutoSize = true;
            this.chkVerifybk.Checked = true;
            this.chkVerifybk.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVerifybk.Location = new System.Drawing.Point(27, 174);
            this.chkVerifybk.Name = "chkVerifybk";
            this.chkVerifybk.Size = new System.Drawing.Size(277, 17);
            this.chkVerifybk.TabIndex = 5;
            this.chkVerifybk.Text = "Verif&y databases after backup (run DBCC CHECKDB)";
            this.chkVerifybk.UseVisualStyleBackColor = true;
            this.chkVerifybk.CheckedChanged += new System.EventHandler(this.chkVerifybk_CheckedChanged);
            // 
            // chkUpdateSnapMirror
            // 
            this.chkUpdateSnapMirror.AutoSize = true;
            this.chkUpdateSnapMirror.Enabled = false;
            this.chkUpdateSnapMirror.Location = new System.Drawing.Point(33, 22);
            this.chkUpdateSnapMirror.Name = "chkUpdateSnapMirror";
            this.chkUpdateSnapMirror.Size = new System.Drawing.Size(186, 17);
            this.chkUpdateSnapMirror.TabIndex = 7;
            this.chkUpdateSnapMirror.Text = "U&pdate SnapMirror after operation";
            this.chkUpdateSnapMirror.UseVisualStyleBackColor = true;
            this.chkUpdateSnapMirror.CheckedChanged += new System.EventHandler(this.chkUpdateSnapMirror_CheckedChanged);
            // 
            // cmdExcess
            // 
            this.cmdExcess.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmdExcess.FormattingEnabled = true;
            this.cmdExcess.Location = new System.Drawing.Point(129, 22);
            this.cmdExcess.Name = "cmdExcess";
            this.cmdExcess.Size = new System.Drawing.Size(60, 21);
            this.cmdExcess.TabIndex = 8;
            // 
            // chkSnapMirrorVerify
            // 
            this.chkSnapMirrorVerify.AutoSize = true;
            this.chkSnapMirrorVerify.Location = new System.Drawing.Point(33, 46);
            this.chkSnapMirrorVerify.Name = "chkSnapMirrorVerify";
            this.chkSnapMirrorVerify.Size = new System.Drawing.Size(262, 17);
            this.chkSnapMirrorVerify.TabIndex = 9;
            this.chkSnapMirrorVerify.Text = "Verify on available &SnapMirror destination volumes";
            this.chkSnapMirrorVerify.UseVisualStyleBackColor = true;
            this.chkSnapMirrorVerify.CheckedChanged += new System.EventHandler(this.chkSnapMirrorVerify_CheckedChanged);
            // 
            // groupSnapMirrorOptions
            // 
            this.groupSnapMirrorOptions.Controls.Add(this.chkUpdateSnapMirror);
            this.groupSnapMirrorOptions.Controls.Add(this.chkSnapMirrorVerify);
            this.groupSnapMirrorOptions.Location = new System.Drawing.Point(27, 196);
            this.groupSnapMirrorOptions.Name = "groupSnapMirrorOptions";
            this.groupSnapMirrorOptions.Size = new System.Drawing.Size(468, 72);
            this.groupSnapMirrorOptions.TabIndex = 10;
            this.groupSnapMirrorOptions.TabStop = false;
            this.groupSnapMirrorOptions.Text = "SnapMirror options";
            this.groupSnapMirrorOptions.Enter += new System.EventHandler(this.groupSnapMirrorOptions_Enter);
            // 
            // groupArchival
            // 
            this.groupArchival.Controls.Add(this.checkArchiveVerify);
            this.groupArchival.Controls.Add(this.checkArchive);
            this.groupArchival.Controls.Add(this.label2);
            this.groupArchival.Controls.Add(this.comboRemoteMgmtGroup);
            this.groupArchival.Location = new System.Drawing.Point(27, 276);
            this.groupArchival.Name = "groupArchival";
            this.groupArchival.Size = new System.Drawing.Size(468, 90);
            this.groupArchival.TabIndex = 15;
            this.groupArchival.TabStop = false;
            this.groupArchival.Text = "Backup archiving options";
            // 
            // checkArchiveVerify
            // 
            this.checkArchiveVerify.AutoSize = true;
            this.checkArchiveVerify.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkArchiveVerify.Location = new System.Drawing.Point(33, 65);
            this.checkArchiveVerify.Name = "checkArchiveVerify";
            this.checkArchiveVerify.Size = new System.Drawing.Size(234, 17);
            this.checkArchiveVerify.TabIndex = 4;
            this.checkArchiveVerify.Text = "Verify archive backup on secondary storage";
            this.checkArchiveVerify.UseVisualStyleBackColor = true;
            this.checkArchiveVerify.CheckedChanged += new System.EventHandler(this.checkArchiveVerify_CheckedChanged);
            // 
            // checkArchive
            // 
            this.checkArchive.AutoSize = true;
            this.checkArchive.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkArchive.Location = new System.Drawing.Point(33, 43);
            this.checkArchive.Name = "checkArchive";
            this.checkArchive.Size = new System.Drawing.Size(207, 17);
            this.checkArchive.TabIndex = 3;
            this.checkArchive.Text = "&Archive backup to Secondary Storage";
            this.checkArchive.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(25, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(141, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Backup &management group:";
            // 
            // comboRemoteMgmtGroup
            // 
            this.comboRemoteMgmtGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboRemoteMgmtGroup.FormattingEnabled = true;
            this.comboRemoteMgmtGroup.Location = new System.Drawing.Point(179, 18);
            this.comboRemoteMgmtGroup.Name = "comboRemoteMgmtGroup";
            this.comboRemoteMgmtGroup.Size = new System.Drawing.Size(269, 21);
            this.comboRemoteMgmtGroup.TabIndex = 0;
            // 
            // radioInExcessOf
            // 
            this.radioInExcessOf.AutoSize = true;
            this.radioInExcessOf.Location = new System.Drawing.Point(35, 28);
            this.radioInExcessOf.Name = "radioInExcessOf";
            this.radioInExcessOf.Size = new System.Drawing.Size(82, 17);
            this.radioInExcessOf.TabIndex = 16;
            this.radioInExcessOf.TabStop = true;
            this.radioInExcessOf.Text = "In &excess of";
            this.radioInExcessOf.UseVisualStyleBackColor = true;
            this.radioInExcessOf.CheckedChanged += new System.EventHandler(this.radioInExcessOf_CheckedChanged);
            // 
            // radioOlderThan
            // 
            this.radioOlderThan.AutoSize = true;
            this.radioOlderThan.Location = new System.Drawing.Point(35, 51);
            this.radioOlderThan.Name = "radioOlderThan";
            this.radioOlderThan.Size = new System.Drawing.Size(74, 17);
            this.radioOlderThan.TabIndex = 17;
            this.radioOlderThan.TabStop = true;
            this.radioOlderThan.Text = "&Older than";
            this.radioOlderThan.UseVisualStyleBackColor = true;
            this.radioOlderThan.CheckedChanged += new System.EventHandler(this.radioOlderThan_CheckedChanged);
            // 
            // cmdOlderThan
            // 
            this.cmdOlderThan.FormattingEnabled = true;
            this.cmdOlderThan.Location = new System.Drawing.Point(129, 47);
            this.cmdOlderThan.Name = "cmdOlderThan";
            this.cmdOlderThan.Size = new System.Drawing.Size(61, 21);
            this.cmdOlderThan.TabIndex = 18;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(196, 55);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 13);
            this.label3.TabIndex = 19;
            this.label3.Text = "days";
            // 
            // labelRunCommand
            // 
            this.labelRunCommand.AutoSize = true;
            this.labelRunCommand.Location = new System.Drawing.Point(24, 377);
            this.labelRunCommand.Name = "labelRunCommand";
            this.labelRunCommand.Size = new System.Drawing.Size(94, 13);
            this.labelRunCommand.TabIndex = 20;
            this.labelRunCommand.Text = "Run &Command(s)::";
            // 
            // txtRunCmd
            // 
            this.txtRunCmd.BackColor = System.Drawing.SystemColors.ControlLight;
            this.txtRunCmd.Location = new System.Drawing.Point(128, 374);
            this.txtRunCmd.Name = "txtRunCmd";
            this.txtRunCmd.Size = new System.Drawing.Size(328, 20);
            this.txtRunCmd.TabIndex = 21;
            this.txtRunCmd.Text = "< no commands set to run >";
            // 
            // btnRunCmdCfg
            // 
            this.btnRunCmdCfg.Location = new System.Drawing.Point(462, 372);
            this.btnRunCmdCfg.Name = "btnRunCmdCfg";
            this.btnRunCmdCfg.Size = new System.Drawing.Size(31, 23);
            this.btnRunCmdCfg.TabIndex = 22;
            this.btnRunCmdCfg.Text = "...";
            this.btnRunCmdCfg.UseVisualStyleBackColor = true;
            this.btnRunCmdCfg.Click += new System.EventHandler(this.btnRunCmdCfg_Click);
            // 
            // btnUtmRestore
            // 
            this.btnUtmRestore.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnUtmRestore.Location = new System.Drawing.Point(264, 48);
            this.btnUtmRestore.Name = "btnUtmRestore";
            this.btnUtmRestore.Size = new System.Drawing.Size(184, 23);
            this.btnUtmRestore.TabIndex = 23;
            this.btnUtmRestore.Text = "Up-to-minute Restore &Options...";
            this.btnUtmRestore.UseVisualStyleBackColor = true;
            this.btnUtmRestore.Click += new System.EventHandler(this.btnUtmRestore_Click);
            // 
            // chkBoxCopyOnly
            // 
            this.chkBoxCopyOnly.AutoSize = true;
            this.chkBoxCopyOnly.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkBoxCopyOnly.Location = new System.Drawing.Point(27, 4);
            this.chkBoxCopyOnly.Name = "chkBoxCopyOnly";
            this.chkBoxCopyOnly.Size = new System.Drawing.Size(111, 17);
            this.chkBoxCopyOnly.TabIndex = 24;
            this.chkBoxCopyOnly.Text = "Copy-only backup";
            this.chkBoxCopyOnly.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioOlderThan);
            this.groupBox1.Controls.Add(this.radioInExcessOf);
            this.groupBox1.Controls.Add(this.btnUtmRestore);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cmdOlderThan);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cmdExcess);
            this.groupBox1.Location = new System.Drawing.Point(27, 84);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(466, 80);
            this.groupBox1.TabIndex = 25;
            this.groupBox1.TabStop = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(196, 30);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(48, 13);
            this.label4.TabIndex = 19;
            this.label4.Text = "backups";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(24, 58);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(141, 13);
            this.label5.TabIndex = 27;
            this.label5.Text = "&Backup Management Group";
            // 
            // SMSQLBackupOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label5);
            this.Controls.Add(this.chkBoxCopyOnly);
            this.Controls.Add(this.btnRunCmdCfg);
            this.Controls.Add(this.txtRunCmd);
            this.Controls.Add(this.labelRunCommand);
            this.Controls.Add(this.groupArchival);
            this.Controls.Add(this.groupSnapMirrorOptions);
            this.Controls.Add(this.chkVerifybk);
            this.Controls.Add(this.chkDelOldBk);
            this.Controls.Add(this.chkTLbkAfterBk);
            this.Controls.Add(this.cmbBkMgmtGrp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Name = "SMSQLBackupOptions";
            this.Size = new System.Drawing.Size(520, 409);
            this.Load += new System.EventHandler(this.SMSQLBackupOptions_Load);
            this.groupSnapMirrorOptions.ResumeLayout(false);
            this.groupSnapMirrorOptions.PerformLayout();
            this.groupArchival.ResumeLayout(false);
            this.groupArchival.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.ComboBox cmbBkMgmtGrp;
        public System.Windows.Forms.CheckBox chkTLbkAfterBk;
        public System.Windows.Forms.CheckBox chkDelOldBk;
        public System.Windows.Forms.CheckBox chkVerifybk;
        public System.Windows.Forms.CheckBox chkUpdateSnapMirror;
        public System.Windows.Forms.ComboBox cmdExcess;
        public System.Windows.Forms.CheckBox chkSnapMirrorVerify;
        public System.Windows.Forms.GroupBox groupSnapMirrorOptions;
        public System.Windows.Forms.GroupBox groupArchival;
        public System.Windows.Forms.CheckBox checkArchiveVerify;
        public System.Windows.Forms.CheckBox checkArchive;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.ComboBox comboRemoteMgmtGroup;
        public System.Windows.Forms.ComboBox cmdOlderThan;
        public System.Windows.Forms.RadioButton radioInExcessOf;
        public System.Windows.Forms.RadioButton radioOlderThan;
        public System.Windows.Forms.Label label3;
        public System.Windows.Forms.Label labelRunCommand;
        public System.Windows.Forms.TextBox txtRunCmd;
        public System.Windows.Forms.Button btnRunCmdCfg;
        private System.Windows.Forms.Button btnUtmRestore;
        public System.Windows.Forms.CheckBox chkBoxCopyOnly;
        private System.Windows.Forms.GroupBox groupBox1;
        public System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
    }
}
