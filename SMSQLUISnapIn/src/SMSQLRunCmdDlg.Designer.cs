namespace SMSQLUISnapIn
{
    partial class SMSQLRunCmdDlg
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox grpPre;
        public System.Windows.Forms.CheckBox chkPre;
        private System.Windows.Forms.Label lblPreHost;
        public System.Windows.Forms.TextBox txtPreHost;
        private System.Windows.Forms.Label lblPrePath;
        public System.Windows.Forms.TextBox txtPrePath;
        private System.Windows.Forms.Label lblPreArgs;
        public System.Windows.Forms.TextBox txtPreArgs;
        private System.Windows.Forms.GroupBox grpPost;
        public System.Windows.Forms.CheckBox chkPost;
        private System.Windows.Forms.Label lblPostHost;
        public System.Windows.Forms.TextBox txtPostHost;
        private System.Windows.Forms.Label lblPostPath;
        public System.Windows.Forms.TextBox txtPostPath;
        private System.Windows.Forms.Label lblPostArgs;
        public System.Windows.Forms.TextBox txtPostArgs;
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
            this.grpPre = new System.Windows.Forms.GroupBox();
            this.chkPre = new System.Windows.Forms.CheckBox();
            this.lblPreHost = new System.Windows.Forms.Label();
            this.txtPreHost = new System.Windows.Forms.TextBox();
            this.lblPrePath = new System.Windows.Forms.Label();
            this.txtPrePath = new System.Windows.Forms.TextBox();
            this.lblPreArgs = new System.Windows.Forms.Label();
            this.txtPreArgs = new System.Windows.Forms.TextBox();
            this.grpPost = new System.Windows.Forms.GroupBox();
            this.chkPost = new System.Windows.Forms.CheckBox();
            this.lblPostHost = new System.Windows.Forms.Label();
            this.txtPostHost = new System.Windows.Forms.TextBox();
            this.lblPostPath = new System.Windows.Forms.Label();
            this.txtPostPath = new System.Windows.Forms.TextBox();
            this.lblPostArgs = new System.Windows.Forms.Label();
            this.txtPostArgs = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // grpPre
            // 
            this.grpPre.Location = new System.Drawing.Point(12, 12);
            this.grpPre.Size = new System.Drawing.Size(456, 130);
            this.grpPre.Name = "grpPre";
            this.grpPre.Text = "Command before the operation";
            this.chkPre.Location = new System.Drawing.Point(12, 20);
            this.chkPre.Size = new System.Drawing.Size(400, 22);
            this.chkPre.Name = "chkPre";
            this.chkPre.Text = "&Run this command";
            this.lblPreHost.Location = new System.Drawing.Point(12, 48);
            this.lblPreHost.Size = new System.Drawing.Size(90, 20);
            this.lblPreHost.Text = "Host:";
            this.txtPreHost.Location = new System.Drawing.Point(104, 46);
            this.txtPreHost.Size = new System.Drawing.Size(340, 20);
            this.txtPreHost.Name = "txtPreHost";
            this.lblPrePath.Location = new System.Drawing.Point(12, 74);
            this.lblPrePath.Size = new System.Drawing.Size(90, 20);
            this.lblPrePath.Text = "Command path:";
            this.txtPrePath.Location = new System.Drawing.Point(104, 72);
            this.txtPrePath.Size = new System.Drawing.Size(340, 20);
            this.txtPrePath.Name = "txtPrePath";
            this.lblPreArgs.Location = new System.Drawing.Point(12, 100);
            this.lblPreArgs.Size = new System.Drawing.Size(90, 20);
            this.lblPreArgs.Text = "Arguments:";
            this.txtPreArgs.Location = new System.Drawing.Point(104, 98);
            this.txtPreArgs.Size = new System.Drawing.Size(340, 20);
            this.txtPreArgs.Name = "txtPreArgs";
            this.grpPre.Controls.Add(this.chkPre);
            this.grpPre.Controls.Add(this.lblPreHost);
            this.grpPre.Controls.Add(this.txtPreHost);
            this.grpPre.Controls.Add(this.lblPrePath);
            this.grpPre.Controls.Add(this.txtPrePath);
            this.grpPre.Controls.Add(this.lblPreArgs);
            this.grpPre.Controls.Add(this.txtPreArgs);
            // 
            // grpPost
            // 
            this.grpPost.Location = new System.Drawing.Point(12, 150);
            this.grpPost.Size = new System.Drawing.Size(456, 130);
            this.grpPost.Name = "grpPost";
            this.grpPost.Text = "Command after the operation";
            this.chkPost.Location = new System.Drawing.Point(12, 20);
            this.chkPost.Size = new System.Drawing.Size(400, 22);
            this.chkPost.Name = "chkPost";
            this.chkPost.Text = "&Run this command";
            this.lblPostHost.Location = new System.Drawing.Point(12, 48);
            this.lblPostHost.Size = new System.Drawing.Size(90, 20);
            this.lblPostHost.Text = "Host:";
            this.txtPostHost.Location = new System.Drawing.Point(104, 46);
            this.txtPostHost.Size = new System.Drawing.Size(340, 20);
            this.txtPostHost.Name = "txtPostHost";
            this.lblPostPath.Location = new System.Drawing.Point(12, 74);
            this.lblPostPath.Size = new System.Drawing.Size(90, 20);
            this.lblPostPath.Text = "Command path:";
            this.txtPostPath.Location = new System.Drawing.Point(104, 72);
            this.txtPostPath.Size = new System.Drawing.Size(340, 20);
            this.txtPostPath.Name = "txtPostPath";
            this.lblPostArgs.Location = new System.Drawing.Point(12, 100);
            this.lblPostArgs.Size = new System.Drawing.Size(90, 20);
            this.lblPostArgs.Text = "Arguments:";
            this.txtPostArgs.Location = new System.Drawing.Point(104, 98);
            this.txtPostArgs.Size = new System.Drawing.Size(340, 20);
            this.txtPostArgs.Name = "txtPostArgs";
            this.grpPost.Controls.Add(this.chkPost);
            this.grpPost.Controls.Add(this.lblPostHost);
            this.grpPost.Controls.Add(this.txtPostHost);
            this.grpPost.Controls.Add(this.lblPostPath);
            this.grpPost.Controls.Add(this.txtPostPath);
            this.grpPost.Controls.Add(this.lblPostArgs);
            this.grpPost.Controls.Add(this.txtPostArgs);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(286, 292);
            this.btnOK.Size = new System.Drawing.Size(88, 24);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(380, 292);
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            // 
            // SMSQLRunCmdDlg
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 328);
            this.Controls.Add(this.grpPre);
            this.Controls.Add(this.grpPost);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLRunCmdDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Run Command Settings";
            this.Load += new System.EventHandler(this.SMSQLRunCmdDlg_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
