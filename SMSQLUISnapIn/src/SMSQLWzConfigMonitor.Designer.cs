namespace SMSQLUISnapIn
{
    partial class SMSQLWzConfigMonitor
    {
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.CheckBox chkBoxMonitorEnable;
        public System.Windows.Forms.CheckBox checkBoxBackup;
        public System.Windows.Forms.CheckBox checkBoxVerification;
        public System.Windows.Forms.CheckBox checkBoxClone;
        private System.Windows.Forms.Label lblInterval;
        public System.Windows.Forms.ComboBox comboBoxDay;
        public System.Windows.Forms.NumericUpDown numericUpDownDay;
        public System.Windows.Forms.ComboBox comboBoxHour;
        public System.Windows.Forms.NumericUpDown numericUpDownHour;
        private System.Windows.Forms.Label lblStart;
        public System.Windows.Forms.DateTimePicker dateTimePickerStart;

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
            this.chkBoxMonitorEnable = new System.Windows.Forms.CheckBox();
            this.checkBoxBackup = new System.Windows.Forms.CheckBox();
            this.checkBoxVerification = new System.Windows.Forms.CheckBox();
            this.checkBoxClone = new System.Windows.Forms.CheckBox();
            this.lblInterval = new System.Windows.Forms.Label();
            this.comboBoxDay = new System.Windows.Forms.ComboBox();
            this.numericUpDownDay = new System.Windows.Forms.NumericUpDown();
            this.comboBoxHour = new System.Windows.Forms.ComboBox();
            this.numericUpDownHour = new System.Windows.Forms.NumericUpDown();
            this.lblStart = new System.Windows.Forms.Label();
            this.dateTimePickerStart = new System.Windows.Forms.DateTimePicker();
            this.SuspendLayout();
            // 
            // chkBoxMonitorEnable
            // 
            this.chkBoxMonitorEnable.Location = new System.Drawing.Point(16, 16);
            this.chkBoxMonitorEnable.Size = new System.Drawing.Size(440, 24);
            this.chkBoxMonitorEnable.Text = "Monitor SnapManager operations";
            this.chkBoxMonitorEnable.CheckedChanged += new System.EventHandler(this.chkBoxMonitorEnable_CheckedChanged);
            this.chkBoxMonitorEnable.Name = "chkBoxMonitorEnable";
            // 
            // checkBoxBackup
            // 
            this.checkBoxBackup.Location = new System.Drawing.Point(36, 44);
            this.checkBoxBackup.Size = new System.Drawing.Size(400, 24);
            this.checkBoxBackup.Text = "Backup";
            this.checkBoxBackup.Name = "checkBoxBackup";
            // 
            // checkBoxVerification
            // 
            this.checkBoxVerification.Location = new System.Drawing.Point(36, 68);
            this.checkBoxVerification.Size = new System.Drawing.Size(400, 24);
            this.checkBoxVerification.Text = "Verification";
            this.checkBoxVerification.Name = "checkBoxVerification";
            // 
            // checkBoxClone
            // 
            this.checkBoxClone.Location = new System.Drawing.Point(36, 92);
            this.checkBoxClone.Size = new System.Drawing.Size(400, 24);
            this.checkBoxClone.Text = "Clone";
            this.checkBoxClone.Name = "checkBoxClone";
            // 
            // lblInterval
            // 
            this.lblInterval.Location = new System.Drawing.Point(16, 128);
            this.lblInterval.Size = new System.Drawing.Size(160, 20);
            this.lblInterval.Text = "Check every (days, hours):";
            this.lblInterval.Name = "lblInterval";
            // 
            // comboBoxDay
            // 
            this.comboBoxDay.Location = new System.Drawing.Point(180, 126);
            this.comboBoxDay.Size = new System.Drawing.Size(50, 21);
            this.comboBoxDay.TextChanged += new System.EventHandler(this.comboBoxDay_TextChanged);
            this.comboBoxDay.Name = "comboBoxDay";
            // 
            // numericUpDownDay
            // 
            this.numericUpDownDay.Location = new System.Drawing.Point(232, 126);
            this.numericUpDownDay.Size = new System.Drawing.Size(18, 20);
            this.numericUpDownDay.Maximum = 30;
            this.numericUpDownDay.ValueChanged += new System.EventHandler(this.numericUpDownDay_ValueChanged);
            this.numericUpDownDay.Name = "numericUpDownDay";
            // 
            // comboBoxHour
            // 
            this.comboBoxHour.Location = new System.Drawing.Point(260, 126);
            this.comboBoxHour.Size = new System.Drawing.Size(50, 21);
            this.comboBoxHour.TextChanged += new System.EventHandler(this.comboBoxHour_TextChanged);
            this.comboBoxHour.Name = "comboBoxHour";
            // 
            // numericUpDownHour
            // 
            this.numericUpDownHour.Location = new System.Drawing.Point(312, 126);
            this.numericUpDownHour.Size = new System.Drawing.Size(18, 20);
            this.numericUpDownHour.Maximum = 23;
            this.numericUpDownHour.ValueChanged += new System.EventHandler(this.numericUpDownHour_ValueChanged);
            this.numericUpDownHour.Name = "numericUpDownHour";
            // 
            // lblStart
            // 
            this.lblStart.Location = new System.Drawing.Point(16, 160);
            this.lblStart.Size = new System.Drawing.Size(160, 20);
            this.lblStart.Text = "Report at:";
            this.lblStart.Name = "lblStart";
            // 
            // dateTimePickerStart
            // 
            this.dateTimePickerStart.Location = new System.Drawing.Point(180, 158);
            this.dateTimePickerStart.Size = new System.Drawing.Size(100, 20);
            this.dateTimePickerStart.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerStart.ShowUpDown = true;
            this.dateTimePickerStart.Name = "dateTimePickerStart";
            // 
            // SMSQLWzConfigMonitor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.chkBoxMonitorEnable);
            this.Controls.Add(this.checkBoxBackup);
            this.Controls.Add(this.checkBoxVerification);
            this.Controls.Add(this.checkBoxClone);
            this.Controls.Add(this.lblInterval);
            this.Controls.Add(this.comboBoxDay);
            this.Controls.Add(this.numericUpDownDay);
            this.Controls.Add(this.comboBoxHour);
            this.Controls.Add(this.numericUpDownHour);
            this.Controls.Add(this.lblStart);
            this.Controls.Add(this.dateTimePickerStart);
            this.Name = "SMSQLWzConfigMonitor";
            this.Size = new System.Drawing.Size(480, 320);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
