namespace SMSQLUISnapIn
{
    partial class SMSQLBackupCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLBackupCtrl));
            this.tableSMBkup = new System.Windows.Forms.TableLayoutPanel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelVSvr = new System.Windows.Forms.Label();
            this.labelVerSvr = new System.Windows.Forms.Label();
            this.labelBk2 = new System.Windows.Forms.Label();
            this.labelBk1 = new System.Windows.Forms.Label();
            this.splitSMBkup = new System.Windows.Forms.SplitContainer();
            this.spltCntrBkupTreeAndFilter = new System.Windows.Forms.SplitContainer();
            this.lblPleaseWait = new System.Windows.Forms.Label();
            this.pictureProgress = new System.Windows.Forms.PictureBox();
            this.treeBkUp = new SMSQLUISnapIn.SMSQLBackupTree(this.components);
            this.spltCntrFiltersInput = new System.Windows.Forms.SplitContainer();
            this.btnFilterHdr = new System.Windows.Forms.Button();
            this.lblReplicaType = new System.Windows.Forms.Label();
            this.cbDBType = new System.Windows.Forms.ComboBox();
            this.btnShowAll = new System.Windows.Forms.Button();
            this.grpPriority = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.bkupPrioMax = new System.Windows.Forms.NumericUpDown();
            this.bkupPrioMin = new System.Windows.Forms.NumericUpDown();
            this.chkPrefBackupReplica = new System.Windows.Forms.CheckBox();
            this.btnApplyFilter = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.chkLstBoxNodes = new System.Windows.Forms.CheckedListBox();
            this.chkLstBoxAGs = new System.Windows.Forms.CheckedListBox();
            this.lblNodes = new System.Windows.Forms.Label();
            this.grpAlwaysOn = new System.Windows.Forms.GroupBox();
            this.grpAction = new System.Windows.Forms.GroupBox();
            this.listBackup = new SMUIBaseLib.SMList();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.tableSMBkup.SuspendLayout();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.splitSMBkup.Panel1.SuspendLayout();
            this.splitSMBkup.Panel2.SuspendLayout();
            this.splitSMBkup.SuspendLayout();
            this.spltCntrBkupTreeAndFilter.Panel1.SuspendLayout();
            this.spltCntrBkupTreeAndFilter.Panel2.SuspendLayout();
            this.spltCntrBkupTreeAndFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureProgress)).BeginInit();
            this.spltCntrFiltersInput.Panel1.SuspendLayout();
            this.spltCntrFiltersInput.Panel2.SuspendLayout();
            this.spltCntrFiltersInput.SuspendLayout();
            this.grpPriority.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bkupPrioMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bkupPrioMin)).BeginInit();
            this.SuspendLayout();
            // 
            // tableSMBkup
            // 
            this.tableSMBkup.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tableSMBkup.ColumnCount = 1;
            this.tableSMBkup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableSMBkup.Controls.Add(this.panelTop, 0, 0);
            this.tableSMBkup.Controls.Add(this.splitSMBkup, 0, 1);
            this.tableSMBkup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableSMBkup.Location = new System.Drawing.Point(0, 0);
            this.tableSMBkup.Name = "tableSMBkup";
            this.tableSMBkup.RowCount = 2;
            this.tableSMBkup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 71F));
            this.tableSMBkup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableSMBkup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableSMBkup.Size = new System.Drawing.Size(774, 819);
            this.tableSMBkup.TabIndex = 0;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.pictureBox1);
            this.panelTop.Controls.Add(this.labelVSvr);
            this.panelTop.Controls.Add(this.labelVerSvr);
            this.panelTop.Controls.Add(this.labelBk2);
            this.panelTop.Controls.Add(this.labelBk1);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTop.Location = new System.Drawing.Point(4, 4);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(766, 65);
            this.panelTop.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(8, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 9;
            this.pictureBox1.TabStop = false;
            // 
            // labelVSvr
            // 
            this.labelVSvr.AutoSize = true;
            this.labelVSvr.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVSvr.Location = new System.Drawing.Point(532, 37);
            this.labelVSvr.Name = "labelVSvr";
            this.labelVSvr.Size = new System.Drawing.Size(38, 15);
            this.labelVSvr.TabIndex = 2;
            this.labelVSvr.Text = "label1";
            this.labelVSvr.Visible = false;
            // 
            // labelVerSvr
            // 
            this.labelVerSvr.AutoSize = true;
            this.labelVerSvr.Location = new System.Drawing.Point(533, 37);
            this.labelVerSvr.Name = "labelVerSvr";
            this.labelVerSvr.Size = new System.Drawing.Size(0, 13);
            this.labelVerSvr.TabIndex = 3;
            // 
            // labelBk2
            // 
            this.labelBk2.AutoSize = true;
            this.labelBk2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBk2.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.labelBk2.Location = new System.Drawing.Point(44, 39);
            this.labelBk2.Name = "labelBk2";
            this.labelBk2.Size = new System.Drawing.Size(255, 13);
            this.labelBk2.TabIndex = 1;
            this.labelBk2.Text = "Choose the Databases you want to backup or verify \r\n";
            // 
            // labelBk1
            // 
            this.labelBk1.AutoSize = true;
            this.labelBk1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBk1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.labelBk1.Location = new System.Drawing.Point(43, 11);
            this.labelBk1.Name = "labelBk1";
            this.labelBk1.Size = new System.Drawing.Size(221, 16);
            this.labelBk1.TabIndex = 0;
            this.labelBk1.Text = "SnapManager for SQL- Backup";
            // 
            // splitSMBkup
            // 
            this.splitSMBkup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitSMBkup.Location = new System.Drawing.Point(4, 76);
            this.splitSMBkup.Name = "splitSMBkup";
            this.splitSMBkup.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitSMBkup.Panel1
            // 
            this.splitSMBkup.Panel1.Controls.Add(this.spltCntrBkupTreeAndFilter);
            // 
            // splitSMBkup.Panel2
            // 
            this.splitSMBkup.Panel2.Controls.Add(this.listBackup);
            this.splitSMBkup.Size = new System.Drawing.Size(766, 739);
            this.splitSMBkup.SplitterDistance = 544;
            this.splitSMBkup.TabIndex = 1;
            // 
            // spltCntrBkupTreeAndFilter
            // 
            this.spltCntrBkupTreeAndFilter.BackColor = System.Drawing.Color.White;
            this.spltCntrBkupTreeAndFilter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.spltCntrBkupTreeAndFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spltCntrBkupTreeAndFilter.Location = new System.Drawing.Point(0, 0);
            this.spltCntrBkupTreeAndFilter.Name = "spltCntrBkupTreeAndFilter";
            // 
            // spltCntrBkupTreeAndFilter.Panel1
            // 
            this.spltCntrBkupTreeAndFilter.Panel1.Controls.Add(this.lblPleaseWait);
            this.spltCntrBkupTreeAndFilter.Panel1.Controls.Add(this.pictureProgress);
            this.spltCntrBkupTreeAndFilter.Panel1.Controls.Add(this.treeBkUp);
            // 
            // spltCntrBkupTreeAndFilter.Panel2
            // 
            this.spltCntrBkupTreeAndFilter.Panel2.AutoScroll = true;
            this.spltCntrBkupTreeAndFilter.Panel2.Controls.Add(this.spltCntrFiltersInput);
            this.spltCntrBkupTreeAndFilter.Panel2MinSize = 15;
            this.spltCntrBkupTreeAndFilter.Size = new System.Drawing.Size(766, 544);
            this.spltCntrBkupTreeAndFilter.SplitterDistance = 489;
            this.spltCntrBkupTreeAndFilter.SplitterWidth = 5;
            this.spltCntrBkupTreeAndFilter.TabIndex = 1;
            // 
            // lblPleaseWait
            // 
            this.lblPleaseWait.AutoSize = true;
            this.lblPleaseWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblPleaseWait.ForeColor = System.Drawing.Color.Green;
            this.lblPleaseWait.Location = new System.Drawing.Point(60, 153);
            this.lblPleaseWait.Name = "lblPleaseWait";
            this.lblPleaseWait.Size = new System.Drawing.Size(397, 16);
            this.lblPleaseWait.TabIndex = 11;
            this.lblPleaseWait.Text = "Please wait... Loading SQL Server database information ";
            this.lblPleaseWait.Visible = false;
            // 
            // pictureProgress
            // 
            this.pictureProgress.Image = ((System.Drawing.Image)(resources.GetObject("pictureProgress.Image")));
            this.pictureProgress.Location = new System.Drawing.Point(38, 153);
            this.pictureProgress.Name = "pictureProgress";
            this.pictureProgress.Size = new System.Drawing.Size(16, 16);
            this.pictureProgress.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureProgress.TabIndex = 10;
            this.pictureProgress.TabStop = false;
            // 
            // treeBkUp
            // 
            this.treeBkUp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeBkUp.Location = new System.Drawing.Point(0, 0);
            this.treeBkUp.Name = "treeBkUp";
            this.treeBkUp.Size = new System.Drawing.Size(487, 542);
            this.treeBkUp.TabIndex = 1;
            this.treeBkUp.TreeProvider = null;
            this.treeBkUp.NodeMouseHover += new System.Windows.Forms.TreeNodeMouseHoverEventHandler(this.treeBkUp_NodeMouseHover);
            // 
            // spltCntrFiltersInput
            // 
            this.spltCntrFiltersInput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spltCntrFiltersInput.Location = new System.Drawing.Point(0, 0);
            this.spltCntrFiltersInput.Name = "spltCntrFiltersInput";
            this.spltCntrFiltersInput.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spltCntrFiltersInput.Panel1
            // 
            this.spltCntrFiltersInput.Panel1.Controls.Add(this.btnFilterHdr);
            // 
            // spltCntrFiltersInput.Panel2
            // 
            this.spltCntrFiltersInput.Panel2.AutoScroll = true;
            this.spltCntrFiltersInput.Panel2.BackColor = System.Drawing.Color.White;
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.lblReplicaType);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.cbDBType);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.btnShowAll);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.grpPriority);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.chkPrefBackupReplica);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.btnApplyFilter);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.label5);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.chkLstBoxNodes);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.chkLstBoxAGs);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.lblNodes);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.grpAlwaysOn);
            this.spltCntrFiltersInput.Panel2.Controls.Add(this.grpAction);
            this.spltCntrFiltersInput.Size = new System.Drawing.Size(270, 542);
            this.spltCntrFiltersInput.SplitterDistance = 25;
            this.spltCntrFiltersInput.TabIndex = 0;
            // 
            // btnFilterHdr
            // 
            this.btnFilterHdr.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(230)))), ((int)(((byte)(232)))));
            this.btnFilterHdr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnFilterHdr.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnFilterHdr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFilterHdr.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnFilterHdr.Location = new System.Drawing.Point(0, 0);
            this.btnFilterHdr.Name = "btnFilterHdr";
            this.btnFilterHdr.Size = new System.Drawing.Size(270, 25);
            this.btnFilterHdr.TabIndex = 0;
            this.btnFilterHdr.Text = "Database Filter on: ";
            this.btnFilterHdr.UseVisualStyleBackColor = false;
            // 
            // lblReplicaType
            // 
            this.lblReplicaType.AutoSize = true;
            this.lblReplicaType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReplicaType.Location = new System.Drawing.Point(26, 226);
            this.lblReplicaType.Name = "lblReplicaType";
            this.lblReplicaType.Size = new System.Drawing.Size(73, 13);
            this.lblReplicaType.TabIndex = 10;
            this.lblReplicaType.Text = "Replica Type:";
            // 
            // cbDBType
            // 
            this.cbDBType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDBType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDBType.FormattingEnabled = true;
            this.cbDBType.Items.AddRange(new object[] {
            "Primary ",
            "Secondary ",
            "All "});
            this.cbDBType.Location = new System.Drawing.Point(26, 244);
            this.cbDBType.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.cbDBType.Name = "cbDBType";
            this.cbDBType.Size = new System.Drawing.Size(213, 21);
            this.cbDBType.TabIndex = 5;
            // 
            // btnShowAll
            // 
            this.btnShowAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShowAll.BackColor = System.Drawing.SystemColors.Control;
            this.btnShowAll.Enabled = false;
            this.btnShowAll.FlatAppearance.BorderSize = 3;
            this.btnShowAll.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Blue;
            this.btnShowAll.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.btnShowAll.Image = ((System.Drawing.Image)(resources.GetObject("btnShowAll.Image")));
            this.btnShowAll.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnShowAll.Location = new System.Drawing.Point(185, 412);
            this.btnShowAll.Name = "btnShowAll";
            this.btnShowAll.Size = new System.Drawing.Size(66, 23);
            this.btnShowAll.TabIndex = 9;
            this.btnShowAll.Text = "Unfilter";
            this.btnShowAll.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnShowAll.UseVisualStyleBackColor = false;
            this.btnShowAll.Click += new System.EventHandler(this.btnShowAll_Click);
            // 
            // grpPriority
            // 
            this.grpPriority.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpPriority.Controls.Add(this.label3);
            this.grpPriority.Controls.Add(this.label2);
            this.grpPriority.Controls.Add(this.bkupPrioMax);
            this.grpPriority.Controls.Add(this.bkupPrioMin);
            this.grpPriority.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpPriority.Location = new System.Drawing.Point(26, 297);
            this.grpPriority.Name = "grpPriority";
            this.grpPriority.Size = new System.Drawing.Size(213, 69);
            this.grpPriority.TabIndex = 7;
            this.grpPriority.TabStop = false;
            this.grpPriority.Text = "Backup Priority";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(138, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(27, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Max";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(20, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Min";
            // 
            // bkupPrioMax
            // 
            this.bkupPrioMax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bkupPrioMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bkupPrioMax.Location = new System.Drawing.Point(138, 38);
            this.bkupPrioMax.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.bkupPrioMax.Name = "bkupPrioMax";
            this.bkupPrioMax.Size = new System.Drawing.Size(61, 20);
            this.bkupPrioMax.TabIndex = 3;
            this.bkupPrioMax.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // bkupPrioMin
            // 
            this.bkupPrioMin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bkupPrioMin.Location = new System.Drawing.Point(20, 38);
            this.bkupPrioMin.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.bkupPrioMin.Name = "bkupPrioMin";
            this.bkupPrioMin.Size = new System.Drawing.Size(61, 20);
            this.bkupPrioMin.TabIndex = 2;
            this.bkupPrioMin.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // chkPrefBackupReplica
            // 
            this.chkPrefBackupReplica.AutoSize = true;
            this.chkPrefBackupReplica.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkPrefBackupReplica.Location = new System.Drawing.Point(26, 273);
            this.chkPrefBackupReplica.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.chkPrefBackupReplica.Name = "chkPrefBackupReplica";
            this.chkPrefBackupReplica.Size = new System.Drawing.Size(177, 17);
            this.chkPrefBackupReplica.TabIndex = 6;
            this.chkPrefBackupReplica.Text = "Preferred Backup Replicas Only";
            this.chkPrefBackupReplica.UseVisualStyleBackColor = true;
            // 
            // btnApplyFilter
            // 
            this.btnApplyFilter.BackColor = System.Drawing.SystemColors.Control;
            this.btnApplyFilter.Enabled = false;
            this.btnApplyFilter.FlatAppearance.BorderSize = 3;
            this.btnApplyFilter.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Blue;
            this.btnApplyFilter.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.btnApplyFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnApplyFilter.Image = ((System.Drawing.Image)(resources.GetObject("btnApplyFilter.Image")));
            this.btnApplyFilter.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnApplyFilter.Location = new System.Drawing.Point(12, 412);
            this.btnApplyFilter.Name = "btnApplyFilter";
            this.btnApplyFilter.Size = new System.Drawing.Size(66, 23);
            this.btnApplyFilter.TabIndex = 8;
            this.btnApplyFilter.Text = "Filter";
            this.btnApplyFilter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnApplyFilter.UseVisualStyleBackColor = false;
            this.btnApplyFilter.Click += new System.EventHandler(this.btnApplyFilter_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(26, 207);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(96, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "Availability Groups:";
            // 
            // chkLstBoxNodes
            // 
            this.chkLstBoxNodes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkLstBoxNodes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.chkLstBoxNodes.CheckOnClick = true;
            this.chkLstBoxNodes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkLstBoxNodes.FormattingEnabled = true;
            this.chkLstBoxNodes.HorizontalScrollbar = true;
            this.chkLstBoxNodes.Location = new System.Drawing.Point(12, 29);
            this.chkLstBoxNodes.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.chkLstBoxNodes.Name = "chkLstBoxNodes";
            this.chkLstBoxNodes.Size = new System.Drawing.Size(240, 152);
            this.chkLstBoxNodes.TabIndex = 2;
            this.chkLstBoxNodes.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.chkLstBoxNodes_MouseDoubleClick);
            this.chkLstBoxNodes.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chkLstBoxNodes_ItemCheck);
            // 
            // chkLstBoxAGs
            // 
            this.chkLstBoxAGs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkLstBoxAGs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.chkLstBoxAGs.CheckOnClick = true;
            this.chkLstBoxAGs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkLstBoxAGs.FormattingEnabled = true;
            this.chkLstBoxAGs.HorizontalScrollbar = true;
            this.chkLstBoxAGs.IntegralHeight = false;
            this.chkLstBoxAGs.Location = new System.Drawing.Point(26, 223);
            this.chkLstBoxAGs.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.chkLstBoxAGs.Name = "chkLstBoxAGs";
            this.chkLstBoxAGs.Size = new System.Drawing.Size(213, 160);
            this.chkLstBoxAGs.TabIndex = 4;
            this.chkLstBoxAGs.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chkLstBoxAGs_ItemCheck);
            // 
            // lblNodes
            // 
            this.lblNodes.AutoSize = true;
            this.lblNodes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNodes.Location = new System.Drawing.Point(12, 13);
            this.lblNodes.Name = "lblNodes";
            this.lblNodes.Size = new System.Drawing.Size(114, 13);
            this.lblNodes.TabIndex = 1;
            this.lblNodes.Text = "SQL Server Instances:";
            // 
            // grpAlwaysOn
            // 
            this.grpAlwaysOn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAlwaysOn.Location = new System.Drawing.Point(12, 191);
            this.grpAlwaysOn.Name = "grpAlwaysOn";
            this.grpAlwaysOn.Size = new System.Drawing.Size(240, 208);
            this.grpAlwaysOn.TabIndex = 11;
            this.grpAlwaysOn.TabStop = false;
            this.grpAlwaysOn.Text = "AlwaysOn (For Microsoft SQL 2012)";
            // 
            // grpAction
            // 
            this.grpAction.Location = new System.Drawing.Point(12, 389);
            this.grpAction.Name = "grpAction";
            this.grpAction.Size = new System.Drawing.Size(239, 56);
            this.grpAction.TabIndex = 12;
            this.grpAction.TabStop = false;
            this.grpAction.Text = "Action";
            this.grpAction.Visible = false;
            // 
            // listBackup
            // 
            this.listBackup.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listBackup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBackup.GridLines = true;
            this.listBackup.Location = new System.Drawing.Point(0, 0);
            this.listBackup.Name = "listBackup";
            this.listBackup.Size = new System.Drawing.Size(766, 191);
            this.listBackup.TabIndex = 1;
            this.listBackup.UseCompatibleStateImageBehavior = false;
            this.listBackup.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Item";
            this.columnHeader1.Width = 150;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 464;
            // 
            // SMSQLBackupCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(230)))), ((int)(((byte)(232)))));
            this.Controls.Add(this.tableSMBkup);
            this.Name = "SMSQLBackupCtrl";
            this.Size = new System.Drawing.Size(774, 819);
            this.tableSMBkup.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.splitSMBkup.Panel1.ResumeLayout(false);
            this.splitSMBkup.Panel2.ResumeLayout(false);
            this.splitSMBkup.ResumeLayout(false);
            this.spltCntrBkupTreeAndFilter.Panel1.ResumeLayout(false);
            this.spltCntrBkupTreeAndFilter.Panel1.PerformLayout();
            this.spltCntrBkupTreeAndFilter.Panel2.ResumeLayout(false);
            this.spltCntrBkupTreeAndFilter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureProgress)).EndInit();
            this.spltCntrFiltersInput.Panel1.ResumeLayout(false);
            this.spltCntrFiltersInput.Panel2.ResumeLayout(false);
            this.spltCntrFiltersInput.Panel2.PerformLayout();
            this.spltCntrFiltersInput.ResumeLayout(false);
            this.grpPriority.ResumeLayout(false);
            this.grpPriority.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bkupPrioMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bkupPrioMin)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableSMBkup;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.SplitContainer splitSMBkup;
        private System.Windows.Forms.Label labelBk1;
        private System.Windows.Forms.Label labelBk2;
        private System.Windows.Forms.Label labelVerSvr;
        public SMSQLBackupTree treeBkUp;
        private System.Windows.Forms.PictureBox pictureBox1;
        public SMUIBaseLib.SMList listBackup;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.PictureBox pictureProgress;
        private System.Windows.Forms.SplitContainer spltCntrBkupTreeAndFilter;
        private System.Windows.Forms.CheckedListBox chkLstBoxAGs;
        private System.Windows.Forms.CheckedListBox chkLstBoxNodes;
        private System.Windows.Forms.Label labelVSvr;
        private System.Windows.Forms.GroupBox grpPriority;
        private System.Windows.Forms.NumericUpDown bkupPrioMax;
        private System.Windows.Forms.NumericUpDown bkupPrioMin;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnApplyFilter;
        private System.Windows.Forms.Label lblNodes;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox chkPrefBackupReplica;
        private System.Windows.Forms.Button btnShowAll;
        private System.Windows.Forms.ComboBox cbDBType;
        private System.Windows.Forms.SplitContainer spltCntrFiltersInput;
        private System.Windows.Forms.Button btnFilterHdr;
        private System.Windows.Forms.Label lblReplicaType;
        private System.Windows.Forms.GroupBox grpAlwaysOn;
        private System.Windows.Forms.GroupBox grpAction;
        private System.Windows.Forms.Label lblPleaseWait;
    }
}
