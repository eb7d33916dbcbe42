namespace SMSQLUISnapIn
{
    partial class SMSQLWzConfigMoveSIF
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzConfigMoveSIF));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.labelTitle = new System.Windows.Forms.Label();
            this.buttonLink = new System.Windows.Forms.Button();
            this.buttonReconfigure = new System.Windows.Forms.Button();
            this.buttonDetails = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.treeResults = new SMUIBaseLib.TreeGridView();
            this.colInstance = new SMUIBaseLib.TreeGridColumn();
            this.From = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.To = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.splitContainerFilterAndDBs = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.btnHostpane = new System.Windows.Forms.Button();
            this.checkedListBoxHosts = new System.Windows.Forms.CheckedListBox();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.btnDBSelectionPane = new System.Windows.Forms.Button();
            this.treeSQL = new SMUIBaseLib.TreeGridView();
            this.colInst = new SMUIBaseLib.TreeGridColumn();
            this.Disk = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.button2 = new System.Windows.Forms.Button();
            this.treeStorage = new SMUIBaseLib.TreeGridView();
            this.Disks = new SMUIBaseLib.TreeGridColumn();
            this.empty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeResults)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.splitContainerFilterAndDBs.Panel1.SuspendLayout();
            this.splitContainerFilterAndDBs.Panel2.SuspendLayout();
            this.splitContainerFilterAndDBs.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeSQL)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeStorage)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // labelTitle
            // 
            this.labelTitle.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tableLayoutPanel1.SetColumnSpan(this.labelTitle, 4);
            this.labelTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelTitle.Location = new System.Drawing.Point(3, 9);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(623, 50);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = resources.GetString("labelTitle.Text");
            this.labelTitle.Click += new System.EventHandler(this.labelTitle_Click);
            // 
            // buttonLink
            // 
            this.buttonLink.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonLink.BackColor = System.Drawing.SystemColors.Control;
            this.buttonLink.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonLink.Location = new System.Drawing.Point(421, 169);
            this.buttonLink.Name = "buttonLink";
            this.buttonLink.Size = new System.Drawing.Size(34, 23);
            this.buttonLink.TabIndex = 2;
            this.buttonLink.Text = "&<=>";
            this.buttonLink.UseVisualStyleBackColor = false;
            this.buttonLink.Click += new System.EventHandler(this.buttonLink_Click);
            // 
            // buttonReconfigure
            // 
            this.buttonReconfigure.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonReconfigure.BackColor = System.Drawing.SystemColors.Control;
            this.buttonReconfigure.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonReconfigure.Location = new System.Drawing.Point(25, 66);
            this.buttonReconfigure.Name = "buttonReconfigure";
            this.buttonReconfigure.Size = new System.Drawing.Size(81, 24);
            this.buttonReconfigure.TabIndex = 6;
            this.buttonReconfigure.Text = "&Reconfigure";
            this.buttonReconfigure.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.buttonReconfigure.UseVisualStyleBackColor = false;
            this.buttonReconfigure.Click += new System.EventHandler(this.buttonReconfigure_Click);
            // 
            // buttonDetails
            // 
            this.buttonDetails.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonDetails.BackColor = System.Drawing.SystemColors.Control;
            this.buttonDetails.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonDetails.Location = new System.Drawing.Point(25, 130);
            this.buttonDetails.Name = "buttonDetails";
            this.buttonDetails.Size = new System.Drawing.Size(81, 24);
            this.buttonDetails.TabIndex = 7;
            this.buttonDetails.Text = "&Details...";
            this.buttonDetails.UseVisualStyleBackColor = false;
            this.buttonDetails.Click += new System.EventHandler(this.buttonDetails_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Left;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(0, 273);
            this.label1.Margin = new System.Windows.Forms.Padding(0, 0, 30, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(274, 23);
            this.label1.TabIndex = 8;
            this.label1.Text = "Default SQL Server Instance snapinfo directory path &list: ";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 66.58203F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 6.530774F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 5.097189F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 21.79F));
            this.tableLayoutPanel1.Controls.Add(this.labelTitle, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.treeResults, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 3, 4);
            this.tableLayoutPanel1.Controls.Add(this.buttonLink, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.splitContainerFilterAndDBs, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.splitContainer1, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(629, 482);
            this.tableLayoutPanel1.TabIndex = 9;
            // 
            // treeResults
            // 
            this.treeResults.AllowUserToAddRows = false;
            this.treeResults.AllowUserToDeleteRows = false;
            this.treeResults.AllowUserToResizeRows = false;
            this.treeResults.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.treeResults.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeResults.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colInstance,
            this.From,
            this.To});
            this.tableLayoutPanel1.SetColumnSpan(this.treeResults, 3);
            this.treeResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeResults.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeResults.ImageList = this.imageList;
            this.treeResults.Location = new System.Drawing.Point(3, 299);
            this.treeResults.MultiSelect = false;
            this.treeResults.Name = "treeResults";
            this.treeResults.RowHeadersVisible = false;
            this.treeResults.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.treeResults.Size = new System.Drawing.Size(485, 180);
            this.treeResults.TabIndex = 5;
            // 
            // colInstance
            // 
            this.colInstance.DefaultNodeImage = null;
            this.colInstance.HeaderText = "SQL Server Instance";
            this.colInstance.Name = "colInstance";
            this.colInstance.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colInstance.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // From
            // 
            this.From.HeaderText = "From";
            this.From.Name = "From";
            this.From.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // To
            // 
            this.To.HeaderText = "To";
            this.To.Name = "To";
            this.To.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.buttonDetails, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.buttonReconfigure, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(494, 299);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 28.88889F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30.55556F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40.55556F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(132, 180);
            this.tableLayoutPanel2.TabIndex = 9;
            // 
            // splitContainerFilterAndDBs
            // 
            this.splitContainerFilterAndDBs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerFilterAndDBs.Location = new System.Drawing.Point(3, 72);
            this.splitContainerFilterAndDBs.Name = "splitContainerFilterAndDBs";
            // 
            // splitContainerFilterAndDBs.Panel1
            // 
            this.splitContainerFilterAndDBs.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainerFilterAndDBs.Panel1MinSize = 0;
            // 
            // splitContainerFilterAndDBs.Panel2
            // 
            this.splitContainerFilterAndDBs.Panel2.Controls.Add(this.splitContainer3);
            this.splitContainerFilterAndDBs.Panel2MinSize = 0;
            this.tableLayoutPanel1.SetRowSpan(this.splitContainerFilterAndDBs, 2);
            this.splitContainerFilterAndDBs.Size = new System.Drawing.Size(412, 198);
            this.splitContainerFilterAndDBs.SplitterDistance = 137;
            this.splitContainerFilterAndDBs.SplitterWidth = 1;
            this.splitContainerFilterAndDBs.TabIndex = 10;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.btnHostpane);
            this.splitContainer2.Panel1MinSize = 0;
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.checkedListBoxHosts);
            this.splitContainer2.Panel2MinSize = 0;
            this.splitContainer2.Size = new System.Drawing.Size(137, 198);
            this.splitContainer2.SplitterDistance = 25;
            this.splitContainer2.SplitterWidth = 1;
            this.splitContainer2.TabIndex = 0;
            // 
            // btnHostpane
            // 
            this.btnHostpane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnHostpane.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHostpane.Location = new System.Drawing.Point(0, 0);
            this.btnHostpane.Name = "btnHostpane";
            this.btnHostpane.Size = new System.Drawing.Size(137, 25);
            this.btnHostpane.TabIndex = 1;
            this.btnHostpane.Text = "Hosts List Pane";
            this.btnHostpane.UseVisualStyleBackColor = true;
            // 
            // checkedListBoxHosts
            // 
            this.checkedListBoxHosts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.checkedListBoxHosts.CheckOnClick = true;
            this.checkedListBoxHosts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkedListBoxHosts.FormattingEnabled = true;
            this.checkedListBoxHosts.HorizontalScrollbar = true;
            this.checkedListBoxHosts.Location = new System.Drawing.Point(0, 0);
            this.checkedListBoxHosts.Name = "checkedListBoxHosts";
            this.checkedListBoxHosts.Size = new System.Drawing.Size(137, 167);
            this.checkedListBoxHosts.TabIndex = 1;
            this.checkedListBoxHosts.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxHosts_ItemCheck);
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.btnDBSelectionPane);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.treeSQL);
            this.splitContainer3.Size = new System.Drawing.Size(274, 198);
            this.splitContainer3.SplitterDistance = 25;
            this.splitContainer3.SplitterWidth = 1;
            this.splitContainer3.TabIndex = 0;
            // 
            // btnDBSelectionPane
            // 
            this.btnDBSelectionPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnDBSelectionPane.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDBSelectionPane.Location = new System.Drawing.Point(0, 0);
            this.btnDBSelectionPane.Name = "btnDBSelectionPane";
            this.btnDBSelectionPane.Size = new System.Drawing.Size(274, 25);
            this.btnDBSelectionPane.TabIndex = 2;
            this.btnDBSelectionPane.Text = "SQL Server Instance Selection Pane";
            this.btnDBSelectionPane.UseVisualStyleBackColor = true;
            // 
            // treeSQL
            // 
            this.treeSQL.AllowUserToAddRows = false;
            this.treeSQL.AllowUserToDeleteRows = false;
            this.treeSQL.AllowUserToResizeRows = false;
            this.treeSQL.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.treeSQL.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeSQL.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colInst,
            this.Disk,
            this.Status});
            this.treeSQL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeSQL.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeSQL.ImageList = this.imageList;
            this.treeSQL.Location = new System.Drawing.Point(0, 0);
            this.treeSQL.MultiSelect = false;
            this.treeSQL.Name = "treeSQL";
            this.treeSQL.RowHeadersVisible = false;
            this.treeSQL.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.treeSQL.Size = new System.Drawing.Size(274, 172);
            this.treeSQL.TabIndex = 4;
            // 
            // colInst
            // 
            this.colInst.DefaultNodeImage = null;
            this.colInst.FillWeight = 137.0558F;
            this.colInst.HeaderText = "SQL Server Instance";
            this.colInst.Name = "colInst";
            this.colInst.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colInst.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Disk
            // 
            this.Disk.FillWeight = 81.47208F;
            this.Disk.HeaderText = "Disk";
            this.Disk.Name = "Disk";
            this.Disk.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Status
            // 
            this.Status.FillWeight = 81.47208F;
            this.Status.HeaderText = "Status";
            this.Status.Name = "Status";
            this.Status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // splitContainer1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.splitContainer1, 2);
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(462, 72);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.button2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.treeStorage);
            this.tableLayoutPanel1.SetRowSpan(this.splitContainer1, 2);
            this.splitContainer1.Size = new System.Drawing.Size(164, 198);
            this.splitContainer1.SplitterDistance = 25;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 11;
            // 
            // button2
            // 
            this.button2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button2.Location = new System.Drawing.Point(0, 0);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(164, 25);
            this.button2.TabIndex = 5;
            this.button2.Text = "Disk Selection Pane";
            this.button2.UseVisualStyleBackColor = true;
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
            this.treeStorage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeStorage.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeStorage.ImageList = null;
            this.treeStorage.Location = new System.Drawing.Point(0, 0);
            this.treeStorage.MultiSelect = false;
            this.treeStorage.Name = "treeStorage";
            this.treeStorage.RowHeadersVisible = false;
            this.treeStorage.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.treeStorage.Size = new System.Drawing.Size(164, 172);
            this.treeStorage.TabIndex = 0;
            // 
            // Disks
            // 
            this.Disks.DefaultNodeImage = null;
            this.Disks.HeaderText = "Available Disks";
            this.Disks.Name = "Disks";
            this.Disks.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Disks.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Disks.Width = 125;
            // 
            // empty
            // 
            this.empty.HeaderText = "";
            this.empty.Name = "empty";
            this.empty.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // SMSQLWzConfigMoveSIF
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SMSQLWzConfigMoveSIF";
            this.Size = new System.Drawing.Size(629, 482);
            this.Load += new System.EventHandler(this.SMSQLWzConfigMove_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeResults)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.splitContainerFilterAndDBs.Panel1.ResumeLayout(false);
            this.splitContainerFilterAndDBs.Panel2.ResumeLayout(false);
            this.splitContainerFilterAndDBs.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeSQL)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeStorage)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Button buttonLink;
        private SMUIBaseLib.TreeGridView treeStorage;
        private SMUIBaseLib.TreeGridView treeSQL;
        private System.Windows.Forms.ImageList imageList;
        private SMUIBaseLib.TreeGridView treeResults;
        private System.Windows.Forms.Button buttonReconfigure;
        private System.Windows.Forms.Button buttonDetails;
        private System.Windows.Forms.Label label1;
        private SMUIBaseLib.TreeGridColumn colInstance;
        private System.Windows.Forms.DataGridViewTextBoxColumn From;
        private System.Windows.Forms.DataGridViewTextBoxColumn To;
        private SMUIBaseLib.TreeGridColumn colInst;
        private System.Windows.Forms.DataGridViewTextBoxColumn Disk;
        private System.Windows.Forms.DataGridViewTextBoxColumn Status;
        private SMUIBaseLib.TreeGridColumn Disks;
        private System.Windows.Forms.DataGridViewTextBoxColumn empty;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.SplitContainer splitContainerFilterAndDBs;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.Button btnHostpane;
        private System.Windows.Forms.CheckedListBox checkedListBoxHosts;
        private System.Windows.Forms.Button btnDBSelectionPane;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button button2;
    }
}
