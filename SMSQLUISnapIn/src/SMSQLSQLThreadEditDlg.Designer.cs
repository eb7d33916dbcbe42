namespace SMSQLUISnapIn
{
    partial class SMSQLSQLThreadEditDlg
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelInstance;
        public System.Windows.Forms.TextBox txtInstance;
        private System.Windows.Forms.Label labelCurr;
        public System.Windows.Forms.TextBox txtCurrThreads;
        private System.Windows.Forms.Label labelNew;
        public System.Windows.Forms.NumericUpDown numNewThreads;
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
            this.labelCurr = new System.Windows.Forms.Label();
            this.txtCurrThreads = new System.Windows.Forms.TextBox();
            this.labelNew = new System.Windows.Forms.Label();
            this.numNewThreads = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelInstance
            // 
            this.labelInstance.Location = new System.Drawing.Point(12, 14);
            this.labelInstance.Size = new System.Drawing.Size(140, 20);
            this.labelInstance.Text = "SQL Server:";
            this.labelInstance.Name = "labelInstance";
            // 
            // txtInstance
            // 
            this.txtInstance.Location = new System.Drawing.Point(156, 12);
            this.txtInstance.Size = new System.Drawing.Size(220, 20);
            this.txtInstance.ReadOnly = true;
            this.txtInstance.Name = "txtInstance";
            // 
            // labelCurr
            // 
            this.labelCurr.Location = new System.Drawing.Point(12, 42);
            this.labelCurr.Size = new System.Drawing.Size(140, 20);
            this.labelCurr.Text = "Current threads:";
            this.labelCurr.Name = "labelCurr";
            // 
            // txtCurrThreads
            // 
            this.txtCurrThreads.Location = new System.Drawing.Point(156, 40);
            this.txtCurrThreads.Size = new System.Drawing.Size(80, 20);
            this.txtCurrThreads.ReadOnly = true;
            this.txtCurrThreads.Name = "txtCurrThreads";
            // 
            // labelNew
            // 
            this.labelNew.Location = new System.Drawing.Point(12, 70);
            this.labelNew.Size = new System.Drawing.Size(140, 20);
            this.labelNew.Text = "New number of threads:";
            this.labelNew.Name = "labelNew";
            // 
            // numNewThreads
            // 
            this.numNewThreads.Location = new System.Drawing.Point(156, 68);
            this.numNewThreads.Size = new System.Drawing.Size(80, 20);
            this.numNewThreads.Minimum = 1;
            this.numNewThreads.Maximum = 32767;
            this.numNewThreads.Name = "numNewThreads";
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
            // SMSQLSQLThreadEditDlg
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(390, 140);
            this.Controls.Add(this.labelInstance);
            this.Controls.Add(this.txtInstance);
            this.Controls.Add(this.labelCurr);
            this.Controls.Add(this.txtCurrThreads);
            this.Controls.Add(this.labelNew);
            this.Controls.Add(this.numNewThreads);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLSQLThreadEditDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SQL Server Threads";
            this.Load += new System.EventHandler(this.SMSQLSQLThreadEditDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
