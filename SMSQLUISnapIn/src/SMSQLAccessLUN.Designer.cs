namespace SMSQLUISnapIn
{
    partial class SMSQLAccessLUN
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
            this.btnChooseSnapMirror = new System.Windows.Forms.Button();
            this.gbChooseSnapMirror = new System.Windows.Forms.GroupBox();
            this.lblChooseSnapMirror = new System.Windows.Forms.Label();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.gbChooseSnapMirror.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnChooseSnapMirror
            // 
            this.btnChooseSnapMirror.Location = new System.Drawing.Point(80, 77);
            this.btnChooseSnapMirror.Name = "btnChooseSnapMirror";
            this.btnChooseSnapMirror.Size = new System.Drawing.Size(201, 23);
            this.btnChooseSnapMirror.TabIndex = 1;
            this.btnChooseSnapMirror.Text = "Verification on Destination volumes";
            this.btnChooseSnapMirror.UseVisualStyleBackColor = true;
            this.btnChooseSnapMirror.Click += new System.EventHandler(this.button1_Click);
            // 
            // gbChooseSnapMirror
            // 
            this.gbChooseSnapMirror.Controls.Add(this.lblChooseSnapMirror);
            this.gbChooseSnapMirror.Controls.Add(this.btnChooseSnapMirror);
            this.gbChooseSnapMirror.Location = new System.Drawing.Point(33, 22);
            this.gbChooseSnapMirror.Name = "gbChooseSnapMirror";
            this.gbChooseSnapMirror.Size = new System.Drawing.Size(390, 150);
            this.gbChooseSnapMirror.TabIndex = 0;
            this.gbChooseSnapMirror.TabStop = false;
            // 
            // lblChooseSnapMirror
            // 
            this.lblChooseSnapMirror.Location = new System.Drawing.Point(23, 30);
            this.lblChooseSnapMirror.Name = "lblChooseSnapMirror";
            this.lblChooseSnapMirror.Size = new System.Drawing.Size(346, 23);
            this.lblChooseSnapMirror.TabIndex = 0;
            this.lblChooseSnapMirror.Text = "Choose SnapMirror and SnapVault Destination Volumes to be used for verification:";
            // 
            // buttonHelp
            // 
            this.buttonHelp.Location = new System.Drawing.Point(348, 185);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(75, 23);
            this.buttonHelp.TabIndex = 1;
            this.buttonHelp.Text = "Help";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // SMSQLAccessLUN
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(476, 333);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.gbChooseSnapMirror);
            this.Name = "SMSQLMntPtSettingsDlg";
            this.Text = "SnapMirror Options";
            this.gbChooseSnapMirror.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btnChooseSnapMirror;
        private System.Windows.Forms.GroupBox gbChooseSnapMirror;
        private System.Windows.Forms.Label lblChooseSnapMirror;
        private System.Windows.Forms.Button buttonHelp;
    }
}
