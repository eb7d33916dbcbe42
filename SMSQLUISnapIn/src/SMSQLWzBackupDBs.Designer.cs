namespace SMSQLUISnapIn
{
    partial class SMSQLWzBackupDBs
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzBackupDBs));
            this.spltCntrBkupTreeAndFilter = new System.Windows.Forms.SplitContainer();
            this.spltCntrFiltersInput = new System.Windows.Forms.SplitContainer();
            this.btnFilterHdr = new System.Windows.Forms.Button();
            this.btnDummy = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.btnShowAll = new System.Windows.Forms.Button();
            this.cbDBType = new System.Windows.Forms.ComboBox();
            this.btnApplyFilter = new System.Windows.Forms.Button();
            this.chkPrefBackupReplica = new System.Windows.Forms.CheckBox();
            this.chkLstBoxNodes = new System.Windows.Forms.CheckedListBox();
            this.lblNodes = new System.Windows.Forms.Label();
            this.grpBackPriority = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.bkupPrioMax = new System.Windows.Forms.NumericUpDown();
            this.bkupPrioMin = new System.Windows.Forms.NumericUpDown();
            this.chkLstBoxAGs = new System.Windows.Forms.CheckedListBox();
            this.grpAvlGroup = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.splitCntrDBSelection = new System.Windows.Forms.SplitContainer();
            this.tableDBSelectionTop = new System.Windows.Forms.TableLayoutPanel();
            this.btnDBSelectionPane = new System.Windows.Forms.Button();
            this.btnShowFilterPane = new System.Windows.Forms.Button();
            this.btnShowPropertyPane = new System.Windows.Forms.Button();
            this.treeBackup = new SMSQLBackupTree(this.components);
            this.tableRst = new System.Windows.Forms.TableLayoutPanel();
            this.panelStatus = new System.Windows.Forms.Panel();
            this.pictureProgress = new System.Windows.Forms.PictureBox();
            this.lblPleaseWait = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainerRoot = new System.Windows.Forms.SplitContainer();
            this.sptrCntrProperties = new System.Windows.Forms.SplitContainer();
            this.btnProperties = new System.Windows.Forms.Button();
            this.listSMSQL = new SMUIBaseLib.SMList();
            this.Item = new System.Windows.Forms.ColumnHeader();
            this.Value = new System.Windows.Forms.ColumnHeader();
            this.spltCntrBkupTreeAndFilter.Panel1.SuspendLayout();
            this.spltCntrBkupTreeAndFilter.Panel2.SuspendLayout();
            this.spltCntrBkupTreeAndFilter.SuspendLayout();
            this.spltCntrFiltersInput.Panel1.SuspendLayout();
            this.spltCntrFiltersInput.Panel2.SuspendLayout();
            this.spltCntrFiltersInput.SuspendLayout();
            this.grpBackPriority.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bkupPrioMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bkupPrioMin)).BeginInit();
            this.grpAvlGroup.SuspendLayout();
            this.splitCntrDBSelection.Panel1.SuspendLayout();
            this.splitCntrDBSelection.Panel2.SuspendLayout();
            this.splitCntrDBSelection.SuspendLayout();
            this.tableDBSelectionTop.SuspendLayout();
            this.tableRst.SuspendLayout();
            this.panelStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureProgress)).BeginInit();
            this.panel1.SuspendLayout();
            this.splitContainerRoot.Panel1.SuspendLayout();
            this.splitContainerRoot.Panel2.SuspendLayout();
            this.splitContainerRoot.SuspendLayout();
            this.sptrCntrProperties.Panel1.SuspendLayout();
            this.sptrCntrProperties.Panel2.SuspendLayout();
            this.sptrCntrProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // spltCntrBkupTreeAndFilter
            // 
            resources.ApplyResources(this.spltCntrBkupTreeAndFilter, "spltCntrBkupTreeAndFilter");
            this.spltCntrBkupTreeAndFilter.Name = "spltCntrBkupTreeAndFilter";
            // 
            // spltCntrBkupTreeAndFilter.Panel1
            // 
            this.spltCntrBkupTreeAndFilter.Panel1.Controls.Add(this.spltCntrFiltersInput);
            // 
            // spltCntrBkupTreeAndFilter.Panel2
            // 
            resources.ApplyResources(this.spltCntrBkupTreeAndFilter.Panel2, "spltCntrBkupTreeAndFilter.Panel2");
            this.spltCntrBkupTreeAndFilter.Panel2.BackColor = System.Drawing.Color.White;
            this.spltCntrBkupTreeAndFilter.Panel2.Controls.Add(this.splitCntrDBSelection);
            // 
            // spltCntrFiltersInput
            // 
            this.spltCntrFiltersInput.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.spltCntrFiltersInput, "spltCntrFiltersInput");
            this.spltCntrFiltersInput.Name = "spltCntrFiltersInput";
            // 
            // spltCntrFiltersInput.Panel1
            // 
            this.spltCntrFiltersInput.Panel1.Controls.Add(this.btnFilterHdr);
            // 
            // spltCntrFiltersInput.Panel2
            // 
            resources.ApplyResources(this.spltCntrFiltersInput.Panel2, "spltCntrFiltersInput.Panel2");
            this.spltCntrFiltersInput.Panel2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.btnDummy);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.label2);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.btnShowAll);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.cbDBType);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.btnApplyFilter);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.chkPrefBackupReplica);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.chkLstBoxNodes);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.lblNodes);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.grpBackPriority);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.chkLstBoxAGs);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.grpAvlGroup);
            // 
            // btnFilterHdr
            // 
            this.btnFilterHdr.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnFilterHdr, "btnFilterHdr");
            this.btnFilterHdr.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnFilterHdr.Name = "btnFilterHdr";
            this.btnFilterHdr.UseVisualStyleBackColor = false;
            // 
            // btnDummy
            // 
            resources.ApplyResources(this.btnDummy, "btnDummy");
            this.btnDummy.Name = "btnDummy";
            this.btnDummy.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnShowAll
            // 
            resources.ApplyResources(this.btnShowAll, "btnShowAll");
            this.btnShowAll.BackColor = System.Drawing.SystemColors.Control;
            this.btnShowAll.FlatAppearance.BorderSize = 3;
            this.btnShowAll.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Blue;
            this.btnShowAll.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 0, 192);
            this.btnShowAll.Name = "btnShowAll";
            this.btnShowAll.UseVisualStyleBackColor = false;
            this.btnShowAll.Click += new System.EventHandler(this.btnShowAll_Click);
            // 
            // cbDBType
            // 
            resources.ApplyResources(this.cbDBType, "cbDBType");
            this.cbDBType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDBType.FormattingEnabled = true;
            this.cbDBType.Items.AddRange(new object[] {
            resources.GetString("cbDBType.Items"),
            resources.GetString("cbDBType.Items1"),
            resources.GetString("cbDBType.Items2"),
            resources.GetString("cbDBType.Items3")});
            this.cbDBType.Name = "cbDBType";
            // 
            // btnApplyFilter
            // 
            this.btnApplyFilter.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnApplyFilter, "btnApplyFilter");
            this.btnApplyFilter.FlatAppearance.BorderSize = 3;
            this.btnApplyFilter.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Blue;
            this.btnApplyFilter.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 0, 192);
            this.btnApplyFilter.Name = "btnApplyFilter";
            this.btnApplyFilter.UseVisualStyleBackColor = false;
            this.btnApplyFilter.Click += new System.EventHandler(this.btnApplyFilter_Click);
            // 
            // chkPrefBackupReplica
            // 
            resources.ApplyResources(this.chkPrefBackupReplica, "chkPrefBackupReplica");
            this.chkPrefBackupReplica.Name = "chkPrefBackupReplica";
            this.chkPrefBackupReplica.UseVisualStyleBackColor = true;
            // 
            // chkLstBoxNodes
            // 
            resources.ApplyResources(this.chkLstBoxNodes, "chkLstBoxNodes");
            this.chkLstBoxNodes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.chkLstBoxNodes.CheckOnClick = true;
            this.chkLstBoxNodes.FormattingEnabled = true;
            this.chkLstBoxNodes.Name = "chkLstBoxNodes";
            this.chkLstBoxNodes.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chkLstBoxNodes_ItemCheck);
            this.chkLstBoxNodes.DoubleClick += new System.EventHandler(this.chkLstBoxNodes_MouseDoubleClick);
            // 
            // lblNodes
            // 
            resources.ApplyResources(this.lblNodes, "lblNodes");
            this.lblNodes.Name = "lblNodes";
            // 
            // grpBackPriority
            // 
            resources.ApplyResources(this.grpBackPriority, "grpBackPriority");
            this.grpBackPriority.Controls.Add(this.label3);
            this.grpBackPriority.Controls.Add(this.label4);
            this.grpBackPriority.Controls.Add(this.bkupPrioMax);
            this.grpBackPriority.Controls.Add(this.bkupPrioMin);
            this.grpBackPriority.Name = "grpBackPriority";
            this.grpBackPriority.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // bkupPrioMax
            // 
            resources.ApplyResources(this.bkupPrioMax, "bkupPrioMax");
            this.bkupPrioMax.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.bkupPrioMax.Name = "bkupPrioMax";
            this.bkupPrioMax.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // bkupPrioMin
            // 
            resources.ApplyResources(this.bkupPrioMin, "bkupPrioMin");
            this.bkupPrioMin.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.bkupPrioMin.Name = "bkupPrioMin";
            this.bkupPrioMin.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // chkLstBoxAGs
            // 
            resources.ApplyResources(this.chkLstBoxAGs, "chkLstBoxAGs");
            this.chkLstBoxAGs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.chkLstBoxAGs.CheckOnClick = true;
            this.chkLstBoxAGs.FormattingEnabled = true;
            this.chkLstBoxAGs.Name = "chkLstBoxAGs";
            this.chkLstBoxAGs.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chkLstBoxAGs_ItemCheck);
            // 
            // grpAvlGroup
            // 
            resources.ApplyResources(this.grpAvlGroup, "grpAvlGroup");
            this.grpAvlGroup.Controls.Add(this.label5);
            this.grpAvlGroup.Name = "grpAvlGroup";
            this.grpAvlGroup.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // splitCntrDBSelection
            // 
            resources.ApplyResources(this.splitCntrDBSelection, "splitCntrDBSelection");
            this.splitCntrDBSelection.Name = "splitCntrDBSelection";
            // 
            // splitCntrDBSelection.Panel1
            // 
            this.splitCntrDBSelection.Panel1.Controls.Add(this.tableDBSelectionTop);
            // 
            // splitCntrDBSelection.Panel2
            // 
            this.splitCntrDBSelection.Panel2.Controls.Add(this.treeBackup);
            // 
            // tableDBSelectionTop
            // 
            resources.ApplyResources(this.tableDBSelectionTop, "tableDBSelectionTop");
            this.tableDBSelectionTop.Controls.Add(this.btnDBSelectionPane, 1, 0);
            this.tableDBSelectionTop.Controls.Add(this.btnShowFilterPane, 0, 0);
            this.tableDBSelectionTop.Controls.Add(this.btnShowPropertyPane, 2, 0);
            this.tableDBSelectionTop.Name = "tableDBSelectionTop";
            // 
            // btnDBSelectionPane
            // 
            this.btnDBSelectionPane.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnDBSelectionPane, "btnDBSelectionPane");
            this.btnDBSelectionPane.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnDBSelectionPane.Name = "btnDBSelectionPane";
            this.btnDBSelectionPane.UseVisualStyleBackColor = false;
            // 
            // btnShowFilterPane
            // 
            resources.ApplyResources(this.btnShowFilterPane, "btnShowFilterPane");
            this.btnShowFilterPane.Name = "btnShowFilterPane";
            this.btnShowFilterPane.UseVisualStyleBackColor = true;
            this.btnShowFilterPane.Click += new System.EventHandler(this.btnShowFilterPane_Click);
            // 
            // btnShowPropertyPane
            // 
            resources.ApplyResources(this.btnShowPropertyPane, "btnShowPropertyPane");
            this.btnShowPropertyPane.Name = "btnShowPropertyPane";
            this.btnShowPropertyPane.UseVisualStyleBackColor = true;
            this.btnShowPropertyPane.Click += new System.EventHandler(this.btnShowPropertyPane_Click);
            // 
            // treeBackup
            // 
            resources.ApplyResources(this.treeBackup, "treeBackup");
            this.treeBackup.Name = "treeBackup";
            this.treeBackup.TreeProvider = null;
            // 
            // tableRst
            // 
            resources.ApplyResources(this.tableRst, "tableRst");
            this.tableRst.Controls.Add(this.panelStatus, 0, 0);
            this.tableRst.Controls.Add(this.panel1, 0, 1);
            this.tableRst.Controls.Add(this.splitContainerRoot, 0, 2);
            this.tableRst.Name = "tableRst";
            this.tableRst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableRst.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableRst.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableRst.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableRst.Paint += new System.Windows.Forms.PaintEventHandler(this.tableRst_Paint);
            // 
            // panelStatus
            // 
            this.panelStatus.Controls.Add(this.pictureProgress);
            this.panelStatus.Controls.Add(this.lblPleaseWait);
            resources.ApplyResources(this.panelStatus, "panelStatus");
            this.panelStatus.Name = "panelStatus";
            // 
            // pictureProgress
            // 
            resources.ApplyResources(this.pictureProgress, "pictureProgress");
            this.pictureProgress.Name = "pictureProgress";
            this.pictureProgress.TabStop = false;
            // 
            // lblPleaseWait
            // 
            resources.ApplyResources(this.lblPleaseWait, "lblPleaseWait");
            this.lblPleaseWait.ForeColor = System.Drawing.Color.Green;
            this.lblPleaseWait.Name = "lblPleaseWait";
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
            // splitContainerRoot
            // 
            this.splitContainerRoot.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.splitContainerRoot, "splitContainerRoot");
            this.splitContainerRoot.Name = "splitContainerRoot";
            // 
            // splitContainerRoot.Panel1
            // 
            this.splitContainerRoot.Panel1.Controls.Add(this.spltCntrBkupTreeAndFilter);
            // 
            // splitContainerRoot.Panel2
            // 
            this.splitContainerRoot.Panel2.Controls.Add(this.sptrCntrProperties);
            // 
            // sptrCntrProperties
            // 
            this.sptrCntrProperties.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.sptrCntrProperties, "sptrCntrProperties");
            this.sptrCntrProperties.Name = "sptrCntrProperties";
            // 
            // sptrCntrProperties.Panel1
            // 
            this.sptrCntrProperties.Panel1.Controls.Add(this.btnProperties);
            // 
            // sptrCntrProperties.Panel2
            // 
            this.sptrCntrProperties.Panel2.Controls.Add(this.listSMSQL);
            // 
            // btnProperties
            // 
            this.btnProperties.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnProperties, "btnProperties");
            this.btnProperties.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.UseVisualStyleBackColor = false;
            // 
            // listSMSQL
            // 
            this.listSMSQL.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Item,
            this.Value});
            resources.ApplyResources(this.listSMSQL, "listSMSQL");
            this.listSMSQL.GridLines = true;
            this.listSMSQL.Name = "listSMSQL";
            this.listSMSQL.UseCompatibleStateImageBehavior = false;
            this.listSMSQL.View = System.Windows.Forms.View.Details;
            // 
            // Item
            // 
            resources.ApplyResources(this.Item, "Item");
            // 
            // Value
            // 
            resources.ApplyResources(this.Value, "Value");
            // 
            // SMSQLWzBackupDBs
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tableRst);
            this.Name = "SMSQLWzBackupDBs";
            this.Load += new System.EventHandler(this.SMSQLWzBackupDBs_Load);
            this.spltCntrBkupTreeAndFilter.Panel1.ResumeLayout(false);
            this.spltCntrBkupTreeAndFilter.Panel2.ResumeLayout(false);
            this.spltCntrBkupTreeAndFilter.ResumeLayout(false);
            this.spltCntrFiltersInput.Panel1.ResumeLayout(false);
            this.spltCntrFiltersInput.Panel2.ResumeLayout(false);
            this.spltCntrFiltersInput.Panel2.PerformLayout();
            this.spltCntrFiltersInput.ResumeLayout(false);
            this.grpBackPriority.ResumeLayout(false);
            this.grpBackPriority.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bkupPrioMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bkupPrioMin)).EndInit();
            this.grpAvlGroup.ResumeLayout(false);
            this.grpAvlGroup.PerformLayout();
            this.splitCntrDBSelection.Panel1.ResumeLayout(false);
            this.splitCntrDBSelection.Panel2.ResumeLayout(false);
            this.splitCntrDBSelection.ResumeLayout(false);
            this.tableDBSelectionTop.ResumeLayout(false);
            this.tableRst.ResumeLayout(false);
            this.panelStatus.ResumeLayout(false);
            this.panelStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureProgress)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.splitContainerRoot.Panel1.ResumeLayout(false);
            this.splitContainerRoot.Panel2.ResumeLayout(false);
            this.splitContainerRoot.ResumeLayout(false);
            this.sptrCntrProperties.Panel1.ResumeLayout(false);
            this.sptrCntrProperties.Panel2.ResumeLayout(false);
            this.sptrCntrProperties.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public SMUIBaseLib.SMList listSMSQL;
        public SMSQLBackupTree treeBackup;
        public System.Windows.Forms.TableLayoutPanel tableRst;
        public System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.SplitContainer splitContainerRoot;
        public System.Windows.Forms.ColumnHeader Item;
        public System.Windows.Forms.ColumnHeader Value;
        private System.Windows.Forms.SplitContainer spltCntrBkupTreeAndFilter;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbDBType;
        private System.Windows.Forms.Button btnShowAll;
        private System.Windows.Forms.Button btnFilterHdr;
        private System.Windows.Forms.GroupBox grpBackPriority;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown bkupPrioMax;
        private System.Windows.Forms.NumericUpDown bkupPrioMin;
        private System.Windows.Forms.CheckBox chkPrefBackupReplica;
        private System.Windows.Forms.Button btnApplyFilter;
        private System.Windows.Forms.CheckedListBox chkLstBoxNodes;
        private System.Windows.Forms.CheckedListBox chkLstBoxAGs;
        private System.Windows.Forms.Label lblNodes;
        private System.Windows.Forms.SplitContainer spltCntrFiltersInput;
        private System.Windows.Forms.SplitContainer splitCntrDBSelection;
        private System.Windows.Forms.Button btnDBSelectionPane;
        private System.Windows.Forms.SplitContainer sptrCntrProperties;
        private System.Windows.Forms.Button btnProperties;
        private System.Windows.Forms.TableLayoutPanel tableDBSelectionTop;
        private System.Windows.Forms.Button btnShowFilterPane;
        private System.Windows.Forms.GroupBox grpAvlGroup;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnDummy;
        private System.Windows.Forms.Panel panelStatus;
        private System.Windows.Forms.PictureBox pictureProgress;
        private System.Windows.Forms.Label lblPleaseWait;
        private System.Windows.Forms.Button btnShowPropertyPane;
    }
}
