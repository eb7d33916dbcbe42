namespace SMSQLUISnapIn
{
	partial class SMSQLWzRstrSettings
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzRstrSettings));
			this.label1 = new System.Windows.Forms.Label();
			this.btnRstrSettings = new System.Windows.Forms.Button();
			this.groupProxy = new System.Windows.Forms.GroupBox();
			this.textProxyServer = new System.Windows.Forms.TextBox();
			this.checkNoAccessToSecondary = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.chkboxMirrorDest = new System.Windows.Forms.CheckBox();
			this.chkboxChangePath = new System.Windows.Forms.CheckBox();
			this.groupProxy.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// btnRstrSettings
			// 
			resources.ApplyResources(this.btnRstrSettings, "btnRstrSettings");
			this.btnRstrSettings.Name = "btnRstrSettings";
			this.btnRstrSettings.UseVisualStyleBackColor = true;
			this.btnRstrSettings.Click += new System.EventHandler(this.btnRstrSettings_Click);
			// 
			// groupProxy
			// 
			this.groupProxy.Controls.Add(this.textProxyServer);
			this.groupProxy.Controls.Add(this.checkNoAccessToSecondary);
			this.groupProxy.Controls.Add(this.label2);
			this.groupProxy.Controls.Add(this.buttonBrowse);
			resources.ApplyResources(this.groupProxy, "groupProxy");
			this.groupProxy.Name = "groupProxy";
			this.groupProxy.TabStop = false;
			// 
			// textProxyServer
			// 
			resources.ApplyResources(this.textProxyServer, "textProxyServer");
			this.textProxyServer.Name = "textProxyServer";
			// 
			// checkNoAccessToSecondary
			// 
			resources.ApplyResources(this.checkNoAccessToSecondary, "checkNoAccessToSecondary");
			this.checkNoAccessToSecondary.Name = "checkNoAccessToSecondary";
			this.checkNoAccessToSecondary.UseVisualStyleBackColor = true;
			this.checkNoAccessToSecondary.CheckedChanged += new System.EventHandler(this.checkNoAccessToSecondary_CheckedChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// buttonBrowse
			// 
			resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.UseVisualStyleBackColor = true;
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// chkboxMirrorDest
			// 
			resources.ApplyResources(this.chkboxMirrorDest, "chkboxMirrorDest");
			this.chkboxMirrorDest.Name = "chkboxMirrorDest";
			this.chkboxMirrorDest.UseVisualStyleBackColor = true;
			this.chkboxMirrorDest.CheckedChanged += new System.EventHandler(this.chkboxMirrorDest_CheckedChanged);
			// 
			// chkboxChangePath
			// 
			resources.ApplyResources(this.chkboxChangePath, "chkboxChangePath");
			this.chkboxChangePath.Name = "chkboxChangePath";
			this.chkboxChangePath.UseVisualStyleBackColor = true;
			// 
			// SMSQLWzRstrSettings
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.Controls.Add(this.chkboxChangePath);
			this.Controls.Add(this.chkboxMirrorDest);
			this.Controls.Add(this.groupProxy);
			this.Controls.Add(this.btnRstrSettings);
			this.Controls.Add(this.label1);
			this.Name = "SMSQLWzRstrSettings";
			this.Load += new System.EventHandler(this.SMSQLWzRstrSettings_Load);
			this.groupProxy.ResumeLayout(false);
			this.groupProxy.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnRstrSettings;
		public System.Windows.Forms.GroupBox groupProxy;
		public System.Windows.Forms.TextBox textProxyServer;
		public System.Windows.Forms.CheckBox checkNoAccessToSecondary;
		public System.Windows.Forms.Label label2;
		public System.Windows.Forms.Button buttonBrowse;
		private System.Windows.Forms.CheckBox chkboxMirrorDest;
		private System.Windows.Forms.CheckBox chkboxChangePath;
	}
}
