namespace SMSQLUISnapIn
{
    partial class SMSQLWzConfigDataSet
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
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzConfigDataSet));
            this.label1 = new System.Windows.Forms.Label();
            this.buttonSelectAll = new System.Windows.Forms.Button();
            this.buttonUnSelectAll = new System.Windows.Forms.Button();
            this.labelSGSelection = new System.Windows.Forms.Label();
            this.labelPolicySelection = new System.Windows.Forms.Label();
            this.checkedListBoxDbs = new System.Windows.Forms.CheckedListBox();
            this.comboBoxPolicy = new System.Windows.Forms.ComboBox();
            this.checkSkipDataSets = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonSelectAll
            // 
            resources.ApplyResources(this.buttonSelectAll, "buttonSelectAll");
            this.buttonSelectAll.Name = "buttonSelectAll";
            this.buttonSelectAll.UseVisualStyleBackColor = true;
            this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
            // 
            // buttonUnSelectAll
            // 
            resources.ApplyResources(this.buttonUnSelectAll, "buttonUnSelectAll");
            this.buttonUnSelectAll.Name = "buttonUnSelectAll";
            this.buttonUnSelectAll.UseVisualStyleBackColor = true;
            this.buttonUnSelectAll.Click += new System.EventHandler(this.buttonUnSelectAll_Click);
            // 
            // labelSGSelection
            // 
            resources.ApplyResources(this.labelSGSelection, "labelSGSelection");
            this.labelSGSelection.Name = "labelSGSelection";
            this.labelSGSelection.Click += new System.EventHandler(this.labelSGSelection_Click);
            // 
            // labelPolicySelection
            // 
            resources.ApplyResources(this.labelPolicySelection, "labelPolicySelection");
            this.labelPolicySelection.Name = "labelPolicySelection";
            // 
            // checkedListBoxDbs
            // 
            this.checkedListBoxDbs.CheckOnClick = true;
            this.checkedListBoxDbs.FormattingEnabled = true;
            resources.ApplyResources(this.checkedListBoxDbs, "checkedListBoxDbs");
            this.checkedListBoxDbs.Name = "checkedListBoxDbs";
            this.checkedListBoxDbs.Click += new System.EventHandler(this.checkedListBoxSGs_Click);
            // 
            // comboBoxPolicy
            // 
            this.comboBoxPolicy.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxPolicy, "comboBoxPolicy");
            this.comboBoxPolicy.Name = "comboBoxPolicy";
            this.comboBoxPolicy.SelectedIndexChanged += new System.EventHandler(this.comboBoxPolicy_SelectedIndexChanged);
            // 
            // checkSkipDataSets
            // 
            resources.ApplyResources(this.checkSkipDataSets, "checkSkipDataSets");
            this.checkSkipDataSets.Name = "checkSkipDataSets";
            this.checkSkipDataSets.UseVisualStyleBackColor = true;
            this.checkSkipDataSets.CheckedChanged += new System.EventHandler(this.checkSkipDataSets_CheckedChanged);
            // 
            // SMSQLWzConfigDataSet
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.checkSkipDataSets);
            this.Controls.Add(this.comboBoxPolicy);
            this.Controls.Add(this.checkedListBoxDbs);
            this.Controls.Add(this.labelPolicySelection);
            this.Controls.Add(this.labelSGSelection);
            this.Controls.Add(this.buttonUnSelectAll);
            this.Controls.Add(this.buttonSelectAll);
            this.Controls.Add(this.label1);
            this.Name = "SMSQLWzConfigDataSet";
            this.Load += new System.EventHandler(this.SMEWzConfigDataSet_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.CheckBox checkSkipDataSets;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.Button buttonSelectAll;
        public System.Windows.Forms.Button buttonUnSelectAll;
        public System.Windows.Forms.Label labelSGSelection;
        public System.Windows.Forms.Label labelPolicySelection;
        public System.Windows.Forms.CheckedListBox checkedListBoxDbs;
        public System.Windows.Forms.ComboBox comboBoxPolicy;
    }
}
