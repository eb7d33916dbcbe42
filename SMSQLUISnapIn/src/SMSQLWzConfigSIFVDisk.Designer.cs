namespace SMSQLUISnapIn
{
    partial class SMSQLWzConfigSIFVDisk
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzConfigSIFVDisk));
            this.label1 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.buttonReconfigure = new System.Windows.Forms.Button();
            this.treeResults = new SMUIBaseLib.TreeGridView();
            this.columnDisk = new SMUIBaseLib.TreeGridColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.treeStorage = new SMUIBaseLib.TreeGridView();
            this.treeSQL = new SMUIBaseLib.TreeGridView();
            this.colDisk = new SMUIBaseLib.TreeGridColumn();
            this.colPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonLink = new System.Windows.Forms.Button();
            this.labelTitle = new System.Windows.Forms.Label();
            this.Disks = new SMUIBaseLib.TreeGridColumn();
            this.empty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.treeResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeStorage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeSQL)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = false;
            // 
            // buttonReconfigure
            // 
            this.buttonReconfigure.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonReconfigure, "buttonReconfigure");
            this.buttonReconfigure.Name = "buttonReconfigure";
            this.buttonReconfigure.UseVisualStyleBackColor = false;
            this.buttonReconfigure.Click += new System.EventHandler(this.buttonReconfigure_Click);
            // 
            // treeResults
            // 
            this.treeResults.AllowUserToAddRows = false;
            this.treeResults.AllowUserToDeleteRows = false;
            this.treeResults.AllowUserToResizeRows = false;
            this.treeResults.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.treeResults.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeResults.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnDisk,
            this.dataGridViewTextBoxColumn1,
            this.columnStatus});
            this.treeResults.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeResults.ImageList = this.imageList;
            resources.ApplyResources(this.treeResults, "treeResults");
            this.treeResults.MultiSelect = false;
            this.treeResults.Name = "treeResults";
            this.treeResults.RowHeadersVisible = false;
            this.treeResults.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // columnDisk
            // 
            this.columnDisk.DefaultNodeImage = null;
            resources.ApplyResources(this.columnDisk, "columnDisk");
            this.columnDisk.Name = "columnDisk";
            this.columnDisk.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.columnDisk.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn1
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // columnStatus
            // 
            resources.ApplyResources(this.columnStatus, "columnStatus");
            this.columnStatus.Name = "columnStatus";
            this.columnStatus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // treeStorage
            // 
            this.treeStorage.AllowUserToAddRows = false;
            this.treeStorage.AllowUserToDeleteRows = false;
            this.treeStorage.AllowUserToResizeRows = false;
            this.treeStorage.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeStorage.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Disks,
            this.empty});
            this.treeStorage.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeStorage.ImageList = null;
            resources.ApplyResources(this.treeStorage, "treeStorage");
            this.treeStorage.MultiSelect = false;
            this.treeStorage.Name = "treeStorage";
            this.treeStorage.RowHeadersVisible = false;
            this.treeStorage.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // treeSQL
            // 
            this.treeSQL.AllowUserToAddRows = false;
            this.treeSQL.AllowUserToDeleteRows = false;
            this.treeSQL.AllowUserToResizeRows = false;
            this.treeSQL.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.treeSQL.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeSQL.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colDisk,
            this.colPath,
            this.colStatus});
            this.treeSQL.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeSQL.ImageList = this.imageList;
            resources.ApplyResources(this.treeSQL, "treeSQL");
            this.treeSQL.MultiSelect = false;
            this.treeSQL.Name = "treeSQL";
            this.treeSQL.RowHeadersVisible = false;
            this.treeSQL.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // colDisk
            // 
            this.colDisk.DefaultNodeImage = null;
            resources.ApplyResources(this.colDisk, "colDisk");
            this.colDisk.Name = "colDisk";
            this.colDisk.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colDisk.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colPath
            // 
            resources.ApplyResources(this.colPath, "colPath");
            this.colPath.Name = "colPath";
            this.colPath.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colStatus
            // 
            resources.ApplyResources(this.colStatus, "colStatus");
            this.colStatus.Name = "colStatus";
            this.colStatus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // buttonLink
            // 
            this.buttonLink.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonLink, "buttonLink");
            this.buttonLink.Name = "buttonLink";
            this.buttonLink.UseVisualStyleBackColor = false;
            this.buttonLink.Click += new System.EventHandler(this.buttonLink_Click);
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // Disks
            // 
            this.Disks.DefaultNodeImage = null;
            resources.ApplyResources(this.Disks, "Disks");
            this.Disks.Name = "Disks";
            this.Disks.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Disks.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // empty
            // 
            resources.ApplyResources(this.empty, "empty");
            this.empty.Name = "empty";
            this.empty.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // SMSQLWzConfigSIFVDisk
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.buttonReconfigure);
            this.Controls.Add(this.treeResults);
            this.Controls.Add(this.treeStorage);
            this.Controls.Add(this.treeSQL);
            this.Controls.Add(this.buttonLink);
            this.Controls.Add(this.labelTitle);
            this.Name = "SMSQLWzConfigSIFVDisk";
            this.Load += new System.EventHandler(this.SMSQLWzConfigSIFVDisk_Load);
            ((System.ComponentModel.ISupportInitialize)(this.treeResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeStorage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeSQL)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button buttonReconfigure;
        private SMUIBaseLib.TreeGridView treeResults;
        private System.Windows.Forms.ImageList imageList;
        private SMUIBaseLib.TreeGridView treeStorage;
        private SMUIBaseLib.TreeGridView treeSQL;
        private System.Windows.Forms.Button buttonLink;
        private System.Windows.Forms.Label labelTitle;
        private SMUIBaseLib.TreeGridColumn colDisk;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPath;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
        private SMUIBaseLib.TreeGridColumn columnDisk;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnStatus;
        private SMUIBaseLib.TreeGridColumn Disks;
        private System.Windows.Forms.DataGridViewTextBoxColumn empty;
    }
}
