namespace SMSQLUISnapIn
{
    partial class SMSQLFileGroup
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
            this.labelDB = new System.Windows.Forms.Label();
            this.listBoxFile = new System.Windows.Forms.ListBox();
            this.buttonDetails = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelDB
            // 
            this.labelDB.AutoSize = true;
            this.labelDB.Location = new System.Drawing.Point(12, 15);
            this.labelDB.Name = "labelDB";
            this.labelDB.Size = new System.Drawing.Size(58, 13);
            this.labelDB.TabIndex = 0;
            this.labelDB.Text = "Filegroups:";
            // 
            // listBoxFile
            // 
            this.listBoxFile.FormattingEnabled = true;
            this.listBoxFile.Location = new System.Drawing.Point(16, 37);
            this.listBoxFile.Name = "listBoxFile";
            this.listBoxFile.Size = new System.Drawing.Size(361, 134);
            this.listBoxFile.TabIndex = 1;
            // 
            // buttonDetails
            // 
            this.buttonDetails.Location = new System.Drawing.Point(18, 184);
            this.buttonDetails.Name = "buttonDetails";
            this.buttonDetails.Size = new System.Drawing.Size(69, 28);
            this.buttonDetails.TabIndex = 2;
            this.buttonDetails.Text = "&Detail...";
            this.buttonDetails.UseVisualStyleBackColor = true;
            this.buttonDetails.Click += new System.EventHandler(this.buttonDetails_Click);
            // 
            // SMSQLFileGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonDetails);
            this.Controls.Add(this.listBoxFile);
            this.Controls.Add(this.labelDB);
            this.Name = "SMSQLFileGroup";
            this.Size = new System.Drawing.Size(395, 245);
            this.Load += new System.EventHandler(this.ctrlFileGroup_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public System.Windows.Forms.Label labelDB;
        private System.Windows.Forms.ListBox listBoxFile;
        private System.Windows.Forms.Button buttonDetails;
    }
}
