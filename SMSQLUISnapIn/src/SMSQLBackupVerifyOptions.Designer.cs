namespace SMSQLUISnapIn
{
    partial class SMSQLBackupVerifyOptions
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.chkUpdateSnapMirror = new System.Windows.Forms.CheckBox();
            this.cmbVerify = new System.Windows.Forms.ComboBox();
            this.cmdBkMgmtGrp = new System.Windows.Forms.ComboBox();
            this.chkSnapMirrorVerify = new System.Windows.Forms.CheckBox();
            this.groupArchival = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboRemoteMgmtGroup = new System.Windows.Forms.ComboBox();
            this.checkArchiveVerify = new System.Windows.Forms.CheckBox();
            this.checkArchive = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtRunCmd = new System.Windows.Forms.TextBox();
            this.btnRunCmdCfg = new System.Windows.Forms.Button();
            this.labelRunCommand = new System.Windows.Forms.Label();
            this.groupArchival.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(26, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(189, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Number of snapshot backups to verif&y:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(26, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(141, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "&Backup management group:";
            // 
            // chkUpdateSnapMirror
            // 
            this.chkUpdateSnapMirror.AutoSize = true;
            this.chkUpdateSnapMirror.Enabled = false;
            this.chkUpdateSnapMirror.Location = new System.Drawing.Point(28, 22);
            this.chkUpdateSnapMirror.Name = "chkUpdateSnapMirror";
            this.chkUpdateSnapMirror.Size = new System.Drawing.Size(186, 17);
            this.chkUpdateSnapMirror.TabIndex = 3;
            this.chkUpdateSnapMirror.Text = "&Update SnapMirror after operation";
            this.chkUpdateSnapMirror.UseVisualStyleBackColor = true;
            this.chkUpdateSnapMirror.CheckedChanged += new System.EventHandler(this.chkUpdateSnapMirror_CheckedChanged);
            // 
            // cmbVerify
            // 
            this.cmbVerify.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVerify.FormattingEnabled = true;
            this.cmbVerify.Location = new System.Drawing.Point(242, 15);
            this.cmbVerify.Name = "cmbVerify";
            this.cmbVerify.Size = new System.Drawing.Size(229, 21);
            this.cmbVerify.TabIndex = 4;
            // 
            // cmdBkMgmtGrp
            // 
            this.cmdBkMgmtGrp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmdBkMgmtGrp.FormattingEnabled = true;
            this.cmdBkMgmtGrp.Location = new System.Drawing.Point(242, 45);
            this.cmdBkMgmtGrp.Name = "cmdBkMgmtGrp";
            this.cmdBkMgmtGrp.Size = new System.Drawing.Size(229, 21);
            this.cmdBkMgmtGrp.TabIndex = 5;
            // 
            // chkSnapMirrorVerify
            // 
            this.chkSnapMirrorVerify.AutoSize = true;
            this.chkSnapMirrorVerify.Location = new System.Drawing.Point(28, 47);
            this.chkSnapMirrorVerify.Name = "chkSnapMirrorVerify";
            this.chkSnapMirrorVerify.Size = new System.Drawing.Size(262, 17);
            this.chkSnapMirrorVerify.TabIndex = 6;
            this.chkSnapMirrorVerify.Text = "Verify on available &SnapMirror destination volumes";
            this.chkSnapMirrorVerify.UseVisualStyleBackColor = true;
            this.chkSnapMirrorVerify.CheckedChanged += new System.EventHandler(this.chkSnapMirrorVerify_CheckedChanged);
            // 
            // groupArchival
            // 
            this.groupArchival.Controls.Add(this.label3);
            this.groupArchival.Controls.Add(this.comboRemoteMgmtGroup);
            this.groupArchival.Controls.Add(this.checkArchiveVerify);
            this.groupArchival.Controls.Add(this.checkArchive);
            this.groupArchival.Location = new System.Drawing.Point(28, 162);
            this.groupArchival.Name = "groupArchival";
            this.groupArchival.Size = new System.Drawing.Size(443, 103);
            this.groupArchival.TabIndex = 16;
            this.groupArchival.TabStop = false;
            this.groupArchival.Text = "Backup archiving options";
            this.groupArchival.Enter += new System.EventHandler(this.groupArchival_Enter);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(27, 25);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(181, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Remote Backup &management group:";
            // 
            // comboRemoteMgmtGroup
            // 
            this.comboRemoteMgmtGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboRemoteMgmtGroup.FormattingEnabled = true;
            this.comboRemoteMgmtGroup.Location = new System.Drawing.Point(231, 19);
            this.comboRemoteMgmtGroup.Name = "comboRemoteMgmtGroup";
            this.comboRemoteMgmtGroup.Size = new System.Drawing.Size(198, 21);
            this.comboRemoteMgmtGroup.TabIndex = 5;
            // 
            // checkArchiveVerify
            // 
            this.checkArchiveVerify.AutoSize = true;
            this.checkArchiveVerify.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkArchiveVerify.Location = new System.Drawing.Point(30, 72);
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
            this.checkArchive.Location = new System.Drawing.Point(30, 48);
            this.checkArchive.Name = "checkArchive";
            this.checkArchive.Size = new System.Drawing.Size(203, 17);
            this.checkArchive.TabIndex = 3;
            this.checkArchive.Text = "&Archive backup to secondary storage";
            this.checkArchive.UseVisualStyleBackColor = true;
            this.checkArchive.CheckedChanged += new System.EventHandler(this.checkArchive_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkUpdateSnapMirror);
            this.groupBox1.Controls.Add(this.chkSnapMirrorVerify);
            this.groupBox1.Location = new System.Drawing.Point(28, 72);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(443, 79);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "SnapMirror options";
            // 
            // txtRunCmd
            // 
            this.txtRunCmd.BackColor = System.Drawing.SystemColors.ControlLight;
            this.txtRunCmd.Location = new System.Drawing.Point(141, 279);
            this.txtRunCmd.Name = "txtRunCmd";
            this.txtRunCmd.Size = new System.Drawing.Size(293, 20);
            this.txtRunCmd.TabIndex = 22;
            this.txtRunCmd.Text = "< no commands set to run >";
            // 
            // btnRunCmdCfg
            // 
            this.btnRunCmdCfg.Location = new System.Drawing.Point(440, 279);
            this.btnRunCmdCfg.Name = "btnRunCmdCfg";
            this.btnRunCmdCfg.Size = new System.Drawing.Size(31, 23);
            this.btnRunCmdCfg.TabIndex = 23;
            this.btnRunCmdCfg.Text = "...";
            this.btnRunCmdCfg.UseVisualStyleBackColor = true;
            this.btnRunCmdCfg.Click += new System.EventHandler(this.btnRunCmdCfg_Click);
            // 
            // labelRunCommand
            // 
            this.labelRunCommand.AutoSize = true;
            this.labelRunCommand.Location = new System.Drawing.Point(29, 282);
            this.labelRunCommand.Name = "labelRunCommand";
            this.labelRunCommand.Size = new System.Drawing.Size(91, 13);
            this.labelRunCommand.TabIndex = 24;
            this.labelRunCommand.Text = "Run &Command(s):";
            // 
            // SMSQLBackupVerifyOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelRunCommand);
            this.Controls.Add(this.btnRunCmdCfg);
            this.Controls.Add(this.txtRunCmd);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupArchival);
            this.Controls.Add(this.cmdBkMgmtGrp);
            this.Controls.Add(this.cmbVerify);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "SMSQLBackupVerifyOptions";
            this.Size = new System.Drawing.Size(511, 348);
            this.Load += new System.EventHandler(this.SMSQLBackupVerifyOptions_Load);
            this.groupArchival.ResumeLayout(false);
            this.groupArchival.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.CheckBox chkUpdateSnapMirror;
        public System.Windows.Forms.CheckBox chkSnapMirrorVerify;
        public System.Windows.Forms.ComboBox cmbVerify;
        public System.Windows.Forms.ComboBox cmdBkMgmtGrp;
        public System.Windows.Forms.GroupBox groupArchival;
        public System.Windows.Forms.CheckBox checkArchiveVerify;
        public System.Windows.Forms.CheckBox checkArchive;
        public System.Windows.Forms.GroupBox groupBox1;
        public System.Windows.Forms.Label label3;
        public System.Windows.Forms.ComboBox comboRemoteMgmtGroup;
        public System.Windows.Forms.TextBox txtRunCmd;
        public System.Windows.Forms.Button btnRunCmdCfg;
        public System.Windows.Forms.Label labelRunCommand;


    }
}
