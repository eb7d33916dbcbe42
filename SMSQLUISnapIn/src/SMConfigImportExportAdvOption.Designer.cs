namespace SMSQLUISnapIn {
    partial class SMConfigImportExportAdvOption {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.checkStorageLayout = new System.Windows.Forms.CheckBox();
            this.checkNotifySettings = new System.Windows.Forms.CheckBox();
            this.checkVerifySettings = new System.Windows.Forms.CheckBox();
            this.checkReportFolder = new System.Windows.Forms.CheckBox();
            this.checkBackupSettings = new System.Windows.Forms.CheckBox();
            this.checkSnapMirrorVol = new System.Windows.Forms.CheckBox();
            this.checkScheduleJobs = new System.Windows.Forms.CheckBox();
            this.checkRunCmdSettings = new System.Windows.Forms.CheckBox();
            this.checkMonitor = new System.Windows.Forms.CheckBox();
            this.checkCloneScheduledJobs = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(330, 300);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(65, 25);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(405, 300);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(65, 25);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(42, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(402, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "To specify the settings to be imported or exported, select the following check bo" +
    "xes.";
            // 
            // checkStorageLayout
            // 
            this.checkStorageLayout.AutoSize = true;
            this.checkStorageLayout.Location = new System.Drawing.Point(75, 60);
            this.checkStorageLayout.Name = "checkStorageLayout";
            this.checkStorageLayout.Size = new System.Drawing.Size(98, 17);
            this.checkStorageLayout.TabIndex = 4;
            this.checkStorageLayout.Text = "&Storage Layout";
            this.checkStorageLayout.UseVisualStyleBackColor = true;
            // 
            // checkNotifySettings
            // 
            this.checkNotifySettings.AutoSize = true;
            this.checkNotifySettings.Location = new System.Drawing.Point(75, 85);
            this.checkNotifySettings.Name = "checkNotifySettings";
            this.checkNotifySettings.Size = new System.Drawing.Size(118, 17);
            this.checkNotifySettings.TabIndex = 5;
            this.checkNotifySettings.Text = "&Notification settings";
            this.checkNotifySettings.UseVisualStyleBackColor = true;
            // 
            // checkVerifySettings
            // 
            this.checkVerifySettings.AutoSize = true;
            this.checkVerifySettings.Location = new System.Drawing.Point(75, 110);
            this.checkVerifySettings.Name = "checkVerifySettings";
            this.checkVerifySettings.Size = new System.Drawing.Size(117, 17);
            this.checkVerifySettings.TabIndex = 6;
            this.checkVerifySettings.Text = "&Verification settings";
            this.checkVerifySettings.UseVisualStyleBackColor = true;
            // 
            // checkReportFolder
            // 
            this.checkReportFolder.AutoSize = true;
            this.checkReportFolder.Location = new System.Drawing.Point(75, 135);
            this.checkReportFolder.Name = "checkReportFolder";
            this.checkReportFolder.Size = new System.Drawing.Size(121, 17);
            this.checkReportFolder.TabIndex = 7;
            this.checkReportFolder.Text = "&Report folder setting";
            this.checkReportFolder.UseVisualStyleBackColor = true;
            // 
            // checkBackupSettings
            // 
            this.checkBackupSettings.AutoSize = true;
            this.checkBackupSettings.Location = new System.Drawing.Point(75, 160);
            this.checkBackupSettings.Name = "checkBackupSettings";
            this.checkBackupSettings.Size = new System.Drawing.Size(102, 17);
            this.checkBackupSettings.TabIndex = 8;
            this.checkBackupSettings.Text = "&Backup settings";
            this.checkBackupSettings.UseVisualStyleBackColor = true;
            // 
            // checkSnapMirrorVol
            // 
            this.checkSnapMirrorVol.AutoSize = true;
            this.checkSnapMirrorVol.Location = new System.Drawing.Point(75, 208);
            this.checkSnapMirrorVol.Name = "checkSnapMirrorVol";
            this.checkSnapMirrorVol.Size = new System.Drawing.Size(132, 17);
            this.checkSnapMirrorVol.TabIndex = 9;
            this.checkSnapMirrorVol.Text = "Snap&Mirrored Volumes";
            this.checkSnapMirrorVol.UseVisualStyleBackColor = true;
            // 
            // checkScheduleJobs
            // 
            this.checkScheduleJobs.AutoSize = true;
            this.checkScheduleJobs.Location = new System.Drawing.Point(75, 255);
            this.checkScheduleJobs.Name = "checkScheduleJobs";
            this.checkScheduleJobs.Size = new System.Drawing.Size(218, 17);
            this.checkScheduleJobs.TabIndex = 10;
            this.checkScheduleJobs.Text = "Backup and Verification Scheduled &Jobs";
            this.checkScheduleJobs.UseVisualStyleBackColor = true;
            // 
            // checkRunCmdSettings
            // 
            this.checkRunCmdSettings.AutoSize = true;
            this.checkRunCmdSettings.Location = new System.Drawing.Point(75, 183);
            this.checkRunCmdSettings.Name = "checkRunCmdSettings";
            this.checkRunCmdSettings.Size = new System.Drawing.Size(137, 17);
            this.checkRunCmdSettings.TabIndex = 11;
            this.checkRunCmdSettings.Text = "Run &Command Settings";
            this.checkRunCmdSettings.UseVisualStyleBackColor = true;
            // 
            // checkMonitor
            // 
            this.checkMonitor.AutoSize = true;
            this.checkMonitor.Location = new System.Drawing.Point(75, 232);
            this.checkMonitor.Name = "checkMonitor";
            this.checkMonitor.Size = new System.Drawing.Size(186, 17);
            this.checkMonitor.TabIndex = 12;
            this.checkMonitor.Text = "Monitoring &and Reporting Settings";
            this.checkMonitor.UseVisualStyleBackColor = true;
            // 
            // checkCloneScheduledJobs
            // 
            this.checkCloneScheduledJobs.AutoSize = true;
            this.checkCloneScheduledJobs.Location = new System.Drawing.Point(75, 278);
            this.checkCloneScheduledJobs.Name = "checkCloneScheduledJobs";
            this.checkCloneScheduledJobs.Size = new System.Drawing.Size(132, 17);
            this.checkCloneScheduledJobs.TabIndex = 13;
            this.checkCloneScheduledJobs.Text = "Clone &Scheduled Jobs";
            this.checkCloneScheduledJobs.UseVisualStyleBackColor = true;
            // 
            // SMConfigImportExportAdvOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(477, 334);
            this.Controls.Add(this.checkCloneScheduledJobs);
            this.Controls.Add(this.checkMonitor);
            this.Controls.Add(this.checkRunCmdSettings);
            this.Controls.Add(this.checkScheduleJobs);
            this.Controls.Add(this.checkSnapMirrorVol);
            this.Controls.Add(this.checkBackupSettings);
            this.Controls.Add(this.checkReportFolder);
            this.Controls.Add(this.checkVerifySettings);
            this.Controls.Add(this.checkNotifySettings);
            this.Controls.Add(this.checkStorageLayout);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMConfigImportExportAdvOption";
            this.Text = "Configuration Import/Export Advanced Options";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.CheckBox checkStorageLayout;
        public System.Windows.Forms.CheckBox checkNotifySettings;
        public System.Windows.Forms.CheckBox checkVerifySettings;
        public System.Windows.Forms.CheckBox checkReportFolder;
        public System.Windows.Forms.CheckBox checkBackupSettings;
        public System.Windows.Forms.CheckBox checkSnapMirrorVol;
        public System.Windows.Forms.CheckBox checkScheduleJobs;
        public System.Windows.Forms.CheckBox checkRunCmdSettings;
        public System.Windows.Forms.CheckBox checkMonitor;
        public System.Windows.Forms.CheckBox checkCloneScheduledJobs;
    }
}
