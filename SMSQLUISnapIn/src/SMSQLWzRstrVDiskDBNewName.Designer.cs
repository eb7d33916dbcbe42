namespace SMSQLUISnapIn
{
    partial class SMSQLWzRstrVDiskDBNewName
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzRstrVDiskDBNewName));
            this.lblInfo = new System.Windows.Forms.Label();
            this.colDBs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSQLServer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRestoreAs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblRestoreAs = new System.Windows.Forms.Label();
            this.txtRestoreAs = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lstDBs = new System.Windows.Forms.ListView();
            this.colDB = new System.Windows.Forms.ColumnHeader();
            this.colSQL = new System.Windows.Forms.ColumnHeader();
            this.colNewName = new System.Windows.Forms.ColumnHeader();
            this.btnOtherLocation = new System.Windows.Forms.Button();
            this.txtOtherLocation = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            // 
            // colDBs
            // 
            this.colDBs.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colDBs, "colDBs");
            this.colDBs.Name = "colDBs";
            this.colDBs.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colSQLServer
            // 
            this.colSQLServer.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colSQLServer, "colSQLServer");
            this.colSQLServer.Name = "colSQLServer";
            this.colSQLServer.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colRestoreAs
            // 
            this.colRestoreAs.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colRestoreAs, "colRestoreAs");
            this.colRestoreAs.Name = "colRestoreAs";
            this.colRestoreAs.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // lblRestoreAs
            // 
            resources.ApplyResources(this.lblRestoreAs, "lblRestoreAs");
            this.lblRestoreAs.Name = "lblRestoreAs";
            // 
            // txtRestoreAs
            // 
            resources.ApplyResources(this.txtRestoreAs, "txtRestoreAs");
            this.txtRestoreAs.Name = "txtRestoreAs";
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lstDBs
            // 
            this.lstDBs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDB,
            this.colSQL,
            this.colNewName});
            this.lstDBs.FullRowSelect = true;
            this.lstDBs.HideSelection = false;
            resources.ApplyResources(this.lstDBs, "lstDBs");
            this.lstDBs.MultiSelect = false;
            this.lstDBs.Name = "lstDBs";
            this.lstDBs.UseCompatibleStateImageBehavior = false;
            this.lstDBs.View = System.Windows.Forms.View.Details;
            this.lstDBs.Click += new System.EventHandler(this.lstDBs_Click);
            // 
            // colDB
            // 
            resources.ApplyResources(this.colDB, "colDB");
            // 
            // colSQL
            // 
            resources.ApplyResources(this.colSQL, "colSQL");
            // 
            // colNewName
            // 
            resources.ApplyResources(this.colNewName, "colNewName");
            // 
            // btnOtherLocation
            // 
            resources.ApplyResources(this.btnOtherLocation, "btnOtherLocation");
            this.btnOtherLocation.Name = "btnOtherLocation";
            this.btnOtherLocation.UseVisualStyleBackColor = true;
            this.btnOtherLocation.Click += new System.EventHandler(this.btnOtherLocation_Click);
            // 
            // txtOtherLocation
            // 
            resources.ApplyResources(this.txtOtherLocation, "txtOtherLocation");
            this.txtOtherLocation.Name = "txtOtherLocation";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // SMSQLWzRstrVDiskDBNewName
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.btnOtherLocation);
            this.Controls.Add(this.txtOtherLocation);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lstDBs);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtRestoreAs);
            this.Controls.Add(this.lblRestoreAs);
            this.Controls.Add(this.lblInfo);
            this.Name = "SMSQLWzRstrVDiskDBNewName";
            this.Load += new System.EventHandler(this.SMSQLWzRstrVDiskDBNewName_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDBs;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSQLServer;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRestoreAs;
        private System.Windows.Forms.Label lblRestoreAs;
        private System.Windows.Forms.TextBox txtRestoreAs;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.ListView lstDBs;
        private System.Windows.Forms.ColumnHeader colDB;
        private System.Windows.Forms.ColumnHeader colSQL;
        private System.Windows.Forms.ColumnHeader colNewName;
        private System.Windows.Forms.Button btnOtherLocation;
        private System.Windows.Forms.TextBox txtOtherLocation;
        private System.Windows.Forms.Label label1;
    }
}
