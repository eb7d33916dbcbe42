namespace SMSQLUISnapIn
{
    partial class SMSQLWzBackupRunCmd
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzBackupRunCmd));
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.radioNo = new System.Windows.Forms.RadioButton();
            this.radioYes = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableRst = new System.Windows.Forms.TableLayoutPanel();
            this.txtboxRunCmd = new System.Windows.Forms.TextBox();
            this.btnRunCmdCfg = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableRst.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // radioNo
            // 
            resources.ApplyResources(this.radioNo, "radioNo");
            this.radioNo.Name = "radioNo";
            this.radioNo.TabStop = true;
            this.radioNo.UseVisualStyleBackColor = true;
            // 
            // radioYes
            // 
            resources.ApplyResources(this.radioYes, "radioYes");
            this.radioYes.Name = "radioYes";
            this.radioYes.TabStop = true;
            this.radioYes.UseVisualStyleBackColor = true;
            this.radioYes.CheckedChanged += new System.EventHandler(this.radiobtnRunCmd_Changed);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnRunCmdCfg);
            this.panel2.Controls.Add(this.txtboxRunCmd);
            this.panel2.Controls.Add(this.radioNo);
            this.panel2.Controls.Add(this.radioYes);
            this.panel2.Controls.Add(this.label2);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // tableRst
            // 
            resources.ApplyResources(this.tableRst, "tableRst");
            this.tableRst.Controls.Add(this.panel1, 0, 0);
            this.tableRst.Controls.Add(this.panel2, 0, 1);
            this.tableRst.Name = "tableRst";
            // 
            // txtboxRunCmd
            // 
            resources.ApplyResources(this.txtboxRunCmd, "txtboxRunCmd");
            this.txtboxRunCmd.Name = "txtboxRunCmd";
            this.txtboxRunCmd.ReadOnly = true;
            this.txtboxRunCmd.TabStop = false;
            // 
            // btnRunCmdCfg
            // 
            resources.ApplyResources(this.btnRunCmdCfg, "btnRunCmdCfg");
            this.btnRunCmdCfg.Name = "btnRunCmdCfg";
            this.btnRunCmdCfg.UseVisualStyleBackColor = true;
            this.btnRunCmdCfg.Click += new System.EventHandler(this.btnRunCmdCfg_Click);
            // 
            // SMSQLWzBackupRunCmd
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tableRst);
            this.Name = "SMSQLWzBackupRunCmd";
            this.Load += new System.EventHandler(this.SMSQLWzBackupRunCmd_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableRst.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        public System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.RadioButton radioNo;
        public System.Windows.Forms.RadioButton radioYes;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.Panel panel2;
        public System.Windows.Forms.TableLayoutPanel tableRst;
        private System.Windows.Forms.Button btnRunCmdCfg;
        private System.Windows.Forms.TextBox txtboxRunCmd;
    }
}
