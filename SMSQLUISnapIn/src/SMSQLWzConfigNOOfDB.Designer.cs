namespace SMSQLUISnapIn
{
    partial class SMSQLWzConfigNOOfDB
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzConfigNOOfDB));
            this.lblInfo1 = new System.Windows.Forms.Label();
            this.lblInfo2 = new System.Windows.Forms.Label();
            this.lblInfo3 = new System.Windows.Forms.Label();
            this.lblDBs = new System.Windows.Forms.Label();
            this.textDBs = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblInfo1
            // 
            this.lblInfo1.Location = new System.Drawing.Point(13, 9);
            this.lblInfo1.Name = "lblInfo1";
            this.lblInfo1.Size = new System.Drawing.Size(520, 36);
            this.lblInfo1.TabIndex = 0;
            this.lblInfo1.Text = resources.GetString("lblInfo1.Text");
            // 
            // lblInfo2
            // 
            this.lblInfo2.Location = new System.Drawing.Point(13, 63);
            this.lblInfo2.Name = "lblInfo2";
            this.lblInfo2.Size = new System.Drawing.Size(520, 51);
            this.lblInfo2.TabIndex = 1;
            this.lblInfo2.Text = resources.GetString("lblInfo2.Text");
            // 
            // lblInfo3
            // 
            this.lblInfo3.Location = new System.Drawing.Point(13, 138);
            this.lblInfo3.Name = "lblInfo3";
            this.lblInfo3.Size = new System.Drawing.Size(520, 39);
            this.lblInfo3.TabIndex = 2;
            this.lblInfo3.Text = "Please specify the maximum number of databases that reside on the same filer volum" +
                "e to back up concurrently: (Do not change default unless necessary)";
            // 
            // lblDBs
            // 
            this.lblDBs.AutoSize = true;
            this.lblDBs.Location = new System.Drawing.Point(13, 191);
            this.lblDBs.Name = "lblDBs";
            this.lblDBs.Size = new System.Drawing.Size(268, 13);
            this.lblDBs.TabIndex = 3;
            this.lblDBs.Text = "&Maximum number of databases to backup concurrently:";
            // 
            // textDBs
            // 
            this.textDBs.Location = new System.Drawing.Point(334, 191);
            this.textDBs.Name = "textDBs";
            this.textDBs.Size = new System.Drawing.Size(100, 20);
            this.textDBs.TabIndex = 4;
            // 
            // SMSQLWzConfigNOOfDB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.textDBs);
            this.Controls.Add(this.lblDBs);
            this.Controls.Add(this.lblInfo3);
            this.Controls.Add(this.lblInfo2);
            this.Controls.Add(this.lblInfo1);
            this.Name = "SMSQLWzConfigNOOfDB";
            this.Size = new System.Drawing.Size(577, 390);
            this.Load += new System.EventHandler(this.SMSQLWzConfigNOOfDB_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblInfo1;
        private System.Windows.Forms.Label lblInfo2;
        private System.Windows.Forms.Label lblInfo3;
        private System.Windows.Forms.Label lblDBs;
        private System.Windows.Forms.TextBox textDBs;
    }
}
