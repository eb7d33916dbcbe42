namespace SMSQLUISnapIn
{
    partial class SMSQLWzBackupUptoMin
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzBackupUptoMin));
            this.labelHeading = new System.Windows.Forms.Label();
            this.radioUtmDays = new System.Windows.Forms.RadioButton();
            this.radioUtmBkups = new System.Windows.Forms.RadioButton();
            this.radioUtmAll = new System.Windows.Forms.RadioButton();
            this.comboUtmDays = new System.Windows.Forms.ComboBox();
            this.comboUtmBkups = new System.Windows.Forms.ComboBox();
            this.labelWarning = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelHeading
            // 
            resources.ApplyResources(this.labelHeading, "labelHeading");
            this.labelHeading.Name = "labelHeading";
            // 
            // radioUtmDays
            // 
            resources.ApplyResources(this.radioUtmDays, "radioUtmDays");
            this.radioUtmDays.Name = "radioUtmDays";
            this.radioUtmDays.TabStop = true;
            this.radioUtmDays.UseVisualStyleBackColor = true;
            this.radioUtmDays.CheckedChanged += new System.EventHandler(this.radioUtmDays_CheckedChanged);
            // 
            // radioUtmBkups
            // 
            resources.ApplyResources(this.radioUtmBkups, "radioUtmBkups");
            this.radioUtmBkups.Name = "radioUtmBkups";
            this.radioUtmBkups.TabStop = true;
            this.radioUtmBkups.UseVisualStyleBackColor = true;
            this.radioUtmBkups.CheckedChanged += new System.EventHandler(this.radioUtmBkups_CheckedChanged);
            // 
            // radioUtmAll
            // 
            resources.ApplyResources(this.radioUtmAll, "radioUtmAll");
            this.radioUtmAll.Name = "radioUtmAll";
            this.radioUtmAll.TabStop = true;
            this.radioUtmAll.UseVisualStyleBackColor = true;
            this.radioUtmAll.CheckedChanged += new System.EventHandler(this.radioUtmAll_CheckedChanged);
            // 
            // comboUtmDays
            // 
            this.comboUtmDays.FormattingEnabled = true;
            resources.ApplyResources(this.comboUtmDays, "comboUtmDays");
            this.comboUtmDays.Name = "comboUtmDays";
            // 
            // comboUtmBkups
            // 
            this.comboUtmBkups.FormattingEnabled = true;
            resources.ApplyResources(this.comboUtmBkups, "comboUtmBkups");
            this.comboUtmBkups.Name = "comboUtmBkups";
            // 
            // labelWarning
            // 
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.Name = "labelWarning";
            // 
            // SMSQLWzBackupUptoMin
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.labelWarning);
            this.Controls.Add(this.comboUtmBkups);
            this.Controls.Add(this.comboUtmDays);
            this.Controls.Add(this.radioUtmAll);
            this.Controls.Add(this.radioUtmBkups);
            this.Controls.Add(this.radioUtmDays);
            this.Controls.Add(this.labelHeading);
            this.Name = "SMSQLWzBackupUptoMin";
            this.Load += new System.EventHandler(this.SMSQLWzBackupUptoMin_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelHeading;
        public System.Windows.Forms.RadioButton radioUtmDays;
        public System.Windows.Forms.RadioButton radioUtmBkups;
        public System.Windows.Forms.RadioButton radioUtmAll;
        public System.Windows.Forms.ComboBox comboUtmDays;
        public System.Windows.Forms.ComboBox comboUtmBkups;
        public System.Windows.Forms.Label labelWarning;
    }
}
