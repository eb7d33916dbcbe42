/*
 * Modal dialog for choosing what a restore recovers to: a specific date and time inside the range
 * of the selected backups, the most recent backup, or full database backups only. The constructor
 * stores the range, may trim one second off its end, and shows the range. Load then places both
 * pickers on the range end. OK either returns a mode code at once or checks the picked moment
 * against the range, leaving the result in m_PITime for the caller to read after the dialog
 * closes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.SqlEnum;
using SMSQLClientCommon;
using SMHelper;
using SMUIBaseLib;


namespace SMSQLUISnapIn
{
    public class SMSQLPointinTime : System.Windows.Forms.Form
	{
        /// <summary>
        /// Each value is cast straight to DialogResult, so 1 is OK, 2 is Cancel, 5 is Ignore, 6 is
        /// Yes and 7 is No; the caller can cast the returned DialogResult back to this enum.
        /// </summary>
        public enum EnumPitDialogResult
        {
            ePitRequest = 1,
            eCancel = 2,
            eInvalidEntry = 5,
            eFullDbBackupOnly = 6,
            eMostRecentBackup = 7
        };
        /// <summary>
        /// m_firstTime and m_lastTime bound the selectable range; m_PITime holds the chosen moment,
        /// or DateTime.MaxValue when no specific time applies.
        /// </summary>
        public DateTime m_firstTime, m_lastTime, m_PITime;
        private System.Windows.Forms.DateTimePicker pitDate;
        private System.Windows.Forms.Label pitDescriptonLabel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.RadioButton radiobtnSpecificTime;
        private System.Windows.Forms.RadioButton radiobtnMostRecent;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label TimeLabel;
        private System.Windows.Forms.Label DateLabel;
        private System.Windows.Forms.DateTimePicker pitTime;
        private System.Windows.Forms.Label labelPitRange;
        private System.Windows.Forms.Label labelPitRangeValue;
        private System.Windows.Forms.Label labelPITuptominute;
        private System.Windows.Forms.RadioButton radiobtnFullBackups;
        private System.ComponentModel.IContainer components;

        public SMSQLPointinTime(DateTime fstTime, DateTime lstTime)
        {
            this.m_firstTime = fstTime;
            this.m_lastTime = lstTime;

            if ((SmSqlPitHelp.IsValidPointInTime(fstTime) && (SmSqlPitHelp.IsValidPointInTime(lstTime))))
            {
                // Seconds is only the seconds component (0 to 59) of the span, not its total
                // length: 10:00:00 to 10:02:05 gives 5, so the end becomes 10:02:04, while
                // 10:00:00 to 10:02:00 gives 0 and the end is kept.
                if ((lstTime - fstTime).Seconds >= 1)
                {
                    m_lastTime = m_lastTime.Subtract(new TimeSpan(0,0,1));

                }
            }

            InitializeComponent();
            // Checking this after InitializeComponent raises radiobtn_PitType_Changed, which
            // enables the pickers.
            this.radiobtnSpecificTime.Checked = true;
            this.labelPitRangeValue.Text = m_firstTime.ToShortDateString() + " " + m_firstTime.ToLongTimeString()
                                         + "  --  " + m_lastTime.ToShortDateString() + " " + m_lastTime.ToLongTimeString() + " "; 
        }
        private void SetDialogResult(EnumPitDialogResult eResult)
        {
            // Setting DialogResult to anything but None closes a modal form and becomes the value
            // ShowDialog returns.
            DialogResult = (DialogResult)eResult;
        }
      
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            SetDialogResult(EnumPitDialogResult.eCancel);
        }
        private void pitTime_ValueChanged(object sender, EventArgs e)
        {
        }
        private void SMSQLPointinTime_Load(object sender, EventArgs e)
        {
            // Replaces the fixed value the designer gave pitTime, so both pickers start at the
            // latest allowed moment.
            this.pitTime.Value = this.m_lastTime;
            this.pitDate.Value = this.m_lastTime;
            this.pitTime.Update();
            this.pitDate.Update();
        }

        private void radiobtn_SpecifiedPIT_Changed(object sender, EventArgs e)
        {

        }

        private void radiobtn_MostRecentPIT_Changed(object sender, EventArgs e)
        {
            if (radiobtnSpecificTime.Checked != true)
            {
                pitDate.Enabled = false;
                pitTime.Enabled = false;
            }
        }

        private void picker_PitDate_Changed(object sender, EventArgs e)
        {

        }

        private void picker_PitTime_Changed(object sender, EventArgs e)
        {

        }

        private void btn_PitOK_Click(object sender, EventArgs e)
        {

            // Both non-specific modes return at once with no range check.
            if (radiobtnMostRecent.Checked == true)
            {
                m_PITime = DateTime.MaxValue;
                SetDialogResult(EnumPitDialogResult.eMostRecentBackup);
                return;
            }

            if (radiobtnFullBackups.Checked == true)
            {
                m_PITime = DateTime.MaxValue;
                SetDialogResult(EnumPitDialogResult.eFullDbBackupOnly);
                return;
            }

            DateTime userdate;
            DateTime date = this.pitDate.Value;

            // The day comes from pitDate and the hour, minute and second from pitTime, with
            // milliseconds dropped; for example, date 3/5 with time 14:30:15 gives 3/5 14:30:15.
            userdate = new DateTime(date.Year, pitDate.Value.Month, pitDate.Value.Day, pitTime.Value.Hour, pitTime.Value.Minute, pitTime.Value.Second);

            // A time out of range shows a warning, moves both pickers to the bound it crossed and
            // returns without setting DialogResult, so the dialog stays open for another try.
            if (userdate.Ticks < m_firstTime.Ticks)
            {
                MessageBox.Show("The point-in-time specified occurred before the first backup was created.",
                    SMSQLResource.MSG_TITLE,MessageBoxButtons.OK, MessageBoxIcon.Warning);
                pitDate.Value = this.m_firstTime;
                pitTime.Value = this.m_firstTime;
                pitDate.Update();
                pitTime.Update();
                return;
            }
            if (userdate.Ticks > m_lastTime.Ticks)
            {
                MessageBox.Show("The point-in-time specified occurred after the last transaction log backup was created.",
                    SMSQLResource.MSG_TITLE,MessageBoxButtons.OK, MessageBoxIcon.Warning);
                pitDate.Value = this.m_lastTime;
                pitTime.Value = this.m_lastTime;
                pitDate.Update();
                pitTime.Update();
                return;
            }

            this.m_PITime = userdate;
            SetDialogResult(EnumPitDialogResult.ePitRequest);
            return;
        }

        private void btn_PitCancel_Click(object sender, EventArgs e)
        {
            this.m_PITime = DateTime.MaxValue;
            SetDialogResult(EnumPitDialogResult.eCancel);
        }

        private void radiobtn_PitType_Changed(object sender, EventArgs e)
        {
            // This handler is shared by all three radio buttons, and the pickers are enabled only
            // while the specific-time option is checked.
            if (radiobtnSpecificTime.Checked == true) 
            {
                pitDate.Enabled = true;
                pitTime.Enabled = true;
            }
            if (radiobtnSpecificTime.Checked != true)
            {
                pitDate.Enabled = false;
                pitTime.Enabled = false;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pitTime = new System.Windows.Forms.DateTimePicker();
            this.pitDate = new System.Windows.Forms.DateTimePicker();
            this.pitDescriptonLabel = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.radiobtnSpecificTime = new System.Windows.Forms.RadioButton();
            this.radiobtnMostRecent = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radiobtnFullBackups = new System.Windows.Forms.RadioButton();
            this.labelPitRangeValue = new System.Windows.Forms.Label();
            this.labelPitRange = new System.Windows.Forms.Label();
            this.TimeLabel = new System.Windows.Forms.Label();
            this.DateLabel = new System.Windows.Forms.Label();
            this.labelPITuptominute = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pitTime
            // 
            this.pitTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.pitTime.Location = new System.Drawing.Point(105, 182);
            this.pitTime.Name = "pitTime";
            this.pitTime.ShowUpDown = true;
            this.pitTime.Size = new System.Drawing.Size(191, 20);
            this.pitTime.TabIndex = 1;
            this.pitTime.Value = new System.DateTime(2007, 9, 4, 0, 0, 0, 0);
            this.pitTime.ValueChanged += new System.EventHandler(this.picker_PitTime_Changed);
            // 
            // pitDate
            // 
            this.pitDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.pitDate.Location = new System.Drawing.Point(105, 147);
            this.pitDate.Name = "pitDate";
            this.pitDate.Size = new System.Drawing.Size(191, 20);
            this.pitDate.TabIndex = 0;
            this.pitDate.ValueChanged += new System.EventHandler(this.picker_PitDate_Changed);
            // 
            // pitDescriptonLabel
            // 
            this.pitDescriptonLabel.Location = new System.Drawing.Point(19, 22);
            this.pitDescriptonLabel.Name = "pitDescriptonLabel";
            this.pitDescriptonLabel.Size = new System.Drawing.Size(387, 39);
            this.pitDescriptonLabel.TabIndex = 2;
            this.pitDescriptonLabel.Text = "Point in time restore will restore completed SQL transactions up to the specified" +
                " date and time. You can specify to restore to a point in time or to the state th" +
                "at existed at the most recent backup.";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(232, 347);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btn_PitOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(328, 347);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btn_PitCancel_Click);
            // 
            // radiobtnSpecificTime
            // 
            this.radiobtnSpecificTime.AutoSize = true;
            this.radiobtnSpecificTime.Location = new System.Drawing.Point(14, 65);
            this.radiobtnSpecificTime.Name = "radiobtnSpecificTime";
            this.radiobtnSpecificTime.Size = new System.Drawing.Size(234, 17);
            this.radiobtnSpecificTime.TabIndex = 5;
            this.radiobtnSpecificTime.TabStop = true;
            this.radiobtnSpecificTime.Text = "Committed transactions at the specified time:";
            this.radiobtnSpecificTime.UseVisualStyleBackColor = true;
            this.radiobtnSpecificTime.CheckedChanged += new System.EventHandler(this.radiobtn_PitType_Changed);
            // 
            // radiobtnMostRecent
            // 
            this.radiobtnMostRecent.AutoSize = true;
            this.radiobtnMostRecent.Location = new System.Drawing.Point(14, 19);
            this.radiobtnMostRecent.Name = "radiobtnMostRecent";
            this.radiobtnMostRecent.Size = new System.Drawing.Size(163, 17);
            this.radiobtnMostRecent.TabIndex = 6;
            this.radiobtnMostRecent.TabStop = true;
            this.radiobtnMostRecent.Text = "Most recent backup selected";
            this.radiobtnMostRecent.UseVisualStyleBackColor = true;
            this.radiobtnMostRecent.CheckedChanged += new System.EventHandler(this.radiobtn_PitType_Changed);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radiobtnFullBackups);
            this.groupBox1.Controls.Add(this.labelPitRangeValue);
            this.groupBox1.Controls.Add(this.labelPitRange);
            this.groupBox1.Controls.Add(this.TimeLabel);
            this.groupBox1.Controls.Add(this.DateLabel);
            this.groupBox1.Controls.Add(this.radiobtnMostRecent);
            this.groupBox1.Controls.Add(this.radiobtnSpecificTime);
            this.groupBox1.Controls.Add(this.pitDate);
            this.groupBox1.Controls.Add(this.pitTime);
            this.groupBox1.Location = new System.Drawing.Point(22, 123);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(384, 218);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Restore to the ";
            // 
            // radiobtnFullBackups
            // 
            this.radiobtnFullBackups.AutoSize = true;
            this.radiobtnFullBackups.Location = new System.Drawing.Point(14, 42);
            this.radiobtnFullBackups.Name = "radiobtnFullBackups";
            this.radiobtnFullBackups.Size = new System.Drawing.Size(175, 17);
            this.radiobtnFullBackups.TabIndex = 11;
            this.radiobtnFullBackups.TabStop = true;
            this.radiobtnFullBackups.Text = "Full database backups selected";
            this.radiobtnFullBackups.UseVisualStyleBackColor = true;
            this.radiobtnFullBackups.CheckedChanged += new System.EventHandler(this.radiobtn_PitType_Changed);
            // 
            // labelPitRangeValue
            // 
            this.labelPitRangeValue.AutoSize = true;
            this.labelPitRangeValue.Location = new System.Drawing.Point(56, 117);
            this.labelPitRangeValue.Name = "labelPitRangeValue";
            this.labelPitRangeValue.Size = new System.Drawing.Size(322, 13);
            this.labelPitRangeValue.TabIndex = 10;
            this.labelPitRangeValue.Text = "                                                                                " +
                "                         ";
            this.labelPitRangeValue.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // labelPitRange
            // 
            this.labelPitRange.AutoSize = true;
            this.labelPitRange.Location = new System.Drawing.Point(56, 94);
            this.labelPitRange.Name = "labelPitRange";
            this.labelPitRange.Size = new System.Drawing.Size(121, 13);
            this.labelPitRange.TabIndex = 9;
            this.labelPitRange.Text = "Selected backup range:";
            this.labelPitRange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TimeLabel
            // 
            this.TimeLabel.AutoSize = true;
            this.TimeLabel.Location = new System.Drawing.Point(56, 186);
            this.TimeLabel.Name = "TimeLabel";
            this.TimeLabel.Size = new System.Drawing.Size(33, 13);
            this.TimeLabel.TabIndex = 8;
            this.TimeLabel.Text = "Time:";
            // 
            // DateLabel
            // 
            this.DateLabel.AutoSize = true;
            this.DateLabel.Location = new System.Drawing.Point(56, 147);
            this.DateLabel.Name = "DateLabel";
            this.DateLabel.Size = new System.Drawing.Size(33, 13);
            this.DateLabel.TabIndex = 7;
            this.DateLabel.Text = "Date:";
            // 
            // labelPITuptominute
            // 
            this.labelPITuptominute.Location = new System.Drawing.Point(19, 75);
            this.labelPITuptominute.Name = "labelPITuptominute";
            this.labelPITuptominute.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.labelPITuptominute.Size = new System.Drawing.Size(384, 33);
            this.labelPITuptominute.TabIndex = 9;
            this.labelPITuptominute.Text = "If you backup the most recent transactions, and select them for restore, you ca" +
                "n restore those backups to get an up-to-the-minute restore.";
            // 
            // SMSQLPointinTime
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(422, 377);
            this.Controls.Add(this.labelPITuptominute);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.pitDescriptonLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLPointinTime";
            this.Text = "Point-in-Time";
            this.Load += new System.EventHandler(this.SMSQLPointinTime_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }

}
