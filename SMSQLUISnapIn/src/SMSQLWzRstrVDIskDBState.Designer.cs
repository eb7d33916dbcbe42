namespace SMSQLUISnapIn
{
    partial class SMSQLWzRstrVDIskDBState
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzRstrVDIskDBState));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
            this.rdDBNotOperational = new System.Windows.Forms.RadioButton();
            this.rdDBReadOnly = new System.Windows.Forms.RadioButton();
            this.rdDBOperational = new System.Windows.Forms.RadioButton();
            this.lblInfo = new System.Windows.Forms.Label();
            this.txtUndoStandbyFile = new System.Windows.Forms.TextBox();
            this.btnUndofile = new System.Windows.Forms.Button();
            this.lblUndo = new System.Windows.Forms.Label();
            this.lstDatabaseRecovery = new System.Windows.Forms.DataGridView();
            this.m_CheckBox = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.m_Database = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_SqlServer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DbIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.lstDatabaseRecovery)).BeginInit();
            this.SuspendLayout();
            // 
            // rdDBNotOperational
            // 
            resources.ApplyResources(this.rdDBNotOperational, "rdDBNotOperational");
            this.rdDBNotOperational.Name = "rdDBNotOperational";
            this.rdDBNotOperational.TabStop = true;
            this.rdDBNotOperational.UseVisualStyleBackColor = true;
            this.rdDBNotOperational.CheckedChanged += new System.EventHandler(this.rdDBNotOperational_CheckedChanged);
            // 
            // rdDBReadOnly
            // 
            resources.ApplyResources(this.rdDBReadOnly, "rdDBReadOnly");
            this.rdDBReadOnly.Name = "rdDBReadOnly";
            this.rdDBReadOnly.TabStop = true;
            this.rdDBReadOnly.UseVisualStyleBackColor = true;
            this.rdDBReadOnly.CheckedChanged += new System.EventHandler(this.rdDBReadOnly_CheckedChanged);
            // 
            // rdDBOperational
            // 
            resources.ApplyResources(this.rdDBOperational, "rdDBOperational");
            this.rdDBOperational.Checked = true;
            this.rdDBOperational.Name = "rdDBOperational";
            this.rdDBOperational.TabStop = true;
            this.rdDBOperational.UseVisualStyleBackColor = true;
            this.rdDBOperational.CheckedChanged += new System.EventHandler(this.rdDBOperational_CheckedChanged);
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            // 
            // txtUndoStandbyFile
            // 
            resources.ApplyResources(this.txtUndoStandbyFile, "txtUndoStandbyFile");
            this.txtUndoStandbyFile.Name = "txtUndoStandbyFile";
            // 
            // btnUndofile
            // 
            resources.ApplyResources(this.btnUndofile, "btnUndofile");
            this.btnUndofile.Name = "btnUndofile";
            this.btnUndofile.UseVisualStyleBackColor = true;
            this.btnUndofile.Click += new System.EventHandler(this.btnUndofile_Click);
            // 
            // lblUndo
            // 
            resources.ApplyResources(this.lblUndo, "lblUndo");
            this.lblUndo.Name = "lblUndo";
            // 
            // lstDatabaseRecovery
            // 
            this.lstDatabaseRecovery.AllowUserToAddRows = false;
            this.lstDatabaseRecovery.AllowUserToDeleteRows = false;
            this.lstDatabaseRecovery.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.lstDatabaseRecovery.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.lstDatabaseRecovery.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_CheckBox,
            this.m_Database,
            this.m_SqlServer,
            this.DbIndex});
            dataGridViewCellStyle20.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle20.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle20.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle20.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle20.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle20.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.lstDatabaseRecovery.DefaultCellStyle = dataGridViewCellStyle20;
            this.lstDatabaseRecovery.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnF2;
            resources.ApplyResources(this.lstDatabaseRecovery, "lstDatabaseRecovery");
            this.lstDatabaseRecovery.MultiSelect = false;
            this.lstDatabaseRecovery.Name = "lstDatabaseRecovery";
            this.lstDatabaseRecovery.RowHeadersVisible = false;
            this.lstDatabaseRecovery.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.lstDatabaseRecovery.ShowEditingIcon = false;
            this.lstDatabaseRecovery.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.lstDatabaseRecovery_CellContentClick);
            // 
            // m_CheckBox
            // 
            resources.ApplyResources(this.m_CheckBox, "m_CheckBox");
            this.m_CheckBox.Name = "m_CheckBox";
            this.m_CheckBox.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.m_CheckBox.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // m_Database
            // 
            resources.ApplyResources(this.m_Database, "m_Database");
            this.m_Database.Name = "m_Database";
            this.m_Database.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // m_SqlServer
            // 
            resources.ApplyResources(this.m_SqlServer, "m_SqlServer");
            this.m_SqlServer.Name = "m_SqlServer";
            // 
            // DbIndex
            // 
            resources.ApplyResources(this.DbIndex, "DbIndex");
            this.DbIndex.Name = "DbIndex";
            // 
            // SMSQLWzRstrVDIskDBState
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lstDatabaseRecovery);
            this.Controls.Add(this.lblUndo);
            this.Controls.Add(this.btnUndofile);
            this.Controls.Add(this.txtUndoStandbyFile);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.rdDBReadOnly);
            this.Controls.Add(this.rdDBNotOperational);
            this.Controls.Add(this.rdDBOperational);
            this.Name = "SMSQLWzRstrVDIskDBState";
            this.Load += new System.EventHandler(this.SMSQLWzRstrVDIskDBState_Load);
            ((System.ComponentModel.ISupportInitialize)(this.lstDatabaseRecovery)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton rdDBNotOperational;
        private System.Windows.Forms.RadioButton rdDBReadOnly;
        private System.Windows.Forms.RadioButton rdDBOperational;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.TextBox txtUndoStandbyFile;
        private System.Windows.Forms.Button btnUndofile;
        private System.Windows.Forms.Label lblUndo;
        public System.Windows.Forms.FolderBrowserDialog folderBrowser;
        public System.Windows.Forms.DataGridView lstDatabaseRecovery;
        private System.Windows.Forms.DataGridViewCheckBoxColumn m_CheckBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_Database;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_SqlServer;
        private System.Windows.Forms.DataGridViewTextBoxColumn DbIndex;
    }
}
