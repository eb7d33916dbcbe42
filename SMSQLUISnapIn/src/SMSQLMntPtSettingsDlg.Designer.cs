namespace SMSQLUISnapIn
{
    public partial class SMSQLMntPtSettingsDlg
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
            this.smsqlAccessLUN1 = new SMSQLUISnapIn.SMSQLAccessLUN(m_Agent);
            this.SuspendLayout();
            // 
            // smsqlAccessLUN1
            // 
            this.smsqlAccessLUN1.Location = new System.Drawing.Point(7, 7);
            this.smsqlAccessLUN1.Name = "smsqlAccessLUN1";
            this.smsqlAccessLUN1.Size = new System.Drawing.Size(450, 234);
            this.smsqlAccessLUN1.TabIndex = 0;
            // 
            // SMSQLMntPtSettingsDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(476, 222);
            this.Controls.Add(this.smsqlAccessLUN1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SnapMirrorOptions";
            this.Text = "SnapMirror Options";
            this.ResumeLayout(false);

        }

        #endregion

        public SMSQLAccessLUN smsqlAccessLUN1;
    }
}
