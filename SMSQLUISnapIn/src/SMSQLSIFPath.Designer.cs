namespace SMSQLUISnapIn
{
    partial class SMSQLSIFPath
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelInstance;
        public System.Windows.Forms.TextBox txtInstance;
        private System.Windows.Forms.Label labelOld;
        public System.Windows.Forms.TextBox txtOldSIF;
        private System.Windows.Forms.Label labelNew;
        public System.Windows.Forms.TextBox txtNewSIF;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelInstance = new System.Windows.Forms.Label();
            this.txtInstance = new System.Windows.Forms.TextBox();
            this.labelOld = new System.Windows.Forms.Label();
            this.txtOldSIF = new System.Windows.Forms.TextBox();
            this.labelNew = new System.Windows.Forms.Label();
            this.txtNewSIF = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelInstance
            // 
            this.labelInstance.Location = new System.Drawing.Point(12, 14);
            this.labelInstance.Size = new System.Drawing.Size(120, 20);
            this.labelInstance.Text = "SQL Server:";
            this.labelInstance.Name = "labelInstance";
            // 
            // txtInstance
            // 
            this.txtInstance.Location = new System.Drawing.Point(136, 12);
            this.txtInstance.Size = new System.Drawing.Size(240, 20);
            this.txtInstance.ReadOnly = true;
            this.txtInstance.Name = "txtInstance";
            // 
            // labelOld
            // 
            this.labelOld.Location = new System.Drawing.Point(12, 42);
            this.labelOld.Size = new System.Drawing.Size(120, 20);
            this.labelOld.Text = "Current directory:";
            this.labelOld.Name = "labelOld";
            // 
            // txtOldSIF
            // 
            this.txtOldSIF.Location = new System.Drawing.Point(136, 40);
            this.txtOldSIF.Size = new System.Drawing.Size(240, 20);
            this.txtOldSIF.ReadOnly = true;
            this.txtOldSIF.Name = "txtOldSIF";
            // 
            // labelNew
            // 
            this.labelNew.Location = new System.Drawing.Point(12, 70);
            this.labelNew.Size = new System.Drawing.Size(120, 20);
            this.labelNew.Text = "New directory:";
            this.labelNew.Name = "labelNew";
            // 
            // txtNewSIF
            // 
            this.txtNewSIF.Location = new System.Drawing.Point(136, 68);
            this.txtNewSIF.Size = new System.Drawing.Size(240, 20);
            this.txtNewSIF.Name = "txtNewSIF";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(196, 104);
            this.btnOK.Size = new System.Drawing.Size(88, 24);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(290, 104);
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            // 
            // SMSQLSIFPath
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(390, 140);
            this.Controls.Add(this.labelInstance);
            this.Controls.Add(this.txtInstance);
            this.Controls.Add(this.labelOld);
            this.Controls.Add(this.txtOldSIF);
            this.Controls.Add(this.labelNew);
            this.Controls.Add(this.txtNewSIF);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLSIFPath";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SnapInfo Directory";
            this.Load += new System.EventHandler(this.SMSQLSIFPath_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
