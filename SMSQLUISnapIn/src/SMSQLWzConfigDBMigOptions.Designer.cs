using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    public partial class SMSQLWzConfigDBMigOptions
    {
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzConfigDBMigOptions));
            this.lblInfo = new System.Windows.Forms.Label();
            this.chkVerBeforeMigration = new System.Windows.Forms.CheckBox();
            this.chkVerAfterMigration = new System.Windows.Forms.CheckBox();
            this.chkDelete = new System.Windows.Forms.CheckBox();
            this.chkUpdateStats = new System.Windows.Forms.CheckBox();
            this.lblInfo2 = new System.Windows.Forms.Label();
            this.lblInfo3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // lblInfo
            //
            this.lblInfo.Location = new System.Drawing.Point(3, 9);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(523, 42);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = resources.GetString("lblInfo.Text");
            //
            // chkVerBeforeMigration
            //
            this.chkVerBeforeMigration.AutoSize = true;
            this.chkVerBeforeMigration.Checked = true;
            this.chkVerBeforeMigration.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVerBeforeMigration.Location = new System.Drawing.Point(6, 72);
            this.chkVerBeforeMigration.Name = "chkVerBeforeMigration";
            this.chkVerBeforeMigration.Size = new System.Drawing.Size(290, 17);
            this.chkVerBeforeMigration.TabIndex = 1;
            this.chkVerBeforeMigration.Text = "&Run DBCC physical integrity verification before migration";
            this.chkVerBeforeMigration.UseVisualStyleBackColor = true;
            //
            // chkVerAfterMigration
            //
            this.chkVerAfterMigration.AutoSize = true;
            this.chkVerAfterMigration.Location = new System.Drawing.Point(6, 116);
            this.chkVerAfterMigration.Name = "chkVerAfterMigration";
            this.chkVerAfterMigration.Size = new System.Drawing.Size(284, 17);
            this.chkVerAfterMigration.TabIndex = 2;
            this.chkVerAfterMigration.Text = "Run DBCC physical integrity verification &after migration ";
            this.chkVerAfterMigration.UseVisualStyleBackColor = true;
            //
            // chkDelete
            //
            this.chkDelete.AutoSize = true;
            this.chkDelete.Checked = true;
            this.chkDelete.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDelete.Location = new System.Drawing.Point(3, 201);
            this.chkDelete.Name = "chkDelete";
            this.chkDelete.Size = new System.Drawing.Size(283, 17);
            this.chkDelete.TabIndex = 3;
            this.chkDelete.Text = "&Delete Copy of Migrated Database at Original Location";
            this.chkDelete.UseVisualStyleBackColor = true;
            //
            // chkUpdateStats
            //
            this.chkUpdateStats.AutoSize = true;
            this.chkUpdateStats.Checked = true;
            this.chkUpdateStats.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUpdateStats.Location = new System.Drawing.Point(3, 273);
            this.chkUpdateStats.Name = "chkUpdateStats";
            this.chkUpdateStats.Size = new System.Drawing.Size(357, 17);
            this.chkUpdateStats.TabIndex = 4;
            this.chkUpdateStats.Text = "Run &UPDATE STATISTICS on tables before detaching the databases";
            this.chkUpdateStats.UseVisualStyleBackColor = true;
            //
            // lblInfo2
            //
            this.lblInfo2.Location = new System.Drawing.Point(6, 161);
            this.lblInfo2.Name = "lblInfo2";
            this.lblInfo2.Size = new System.Drawing.Size(520, 37);
            this.lblInfo2.TabIndex = 5;
            this.lblInfo2.Text = "Select whether you want to delete copy of the migrated database at the original l" +
                "ocation after the migration completes successfully.";
            //
            // lblInfo3
            //
            this.lblInfo3.AutoSize = true;
            this.lblInfo3.Location = new System.Drawing.Point(4, 240);
            this.lblInfo3.Name = "lblInfo3";
            this.lblInfo3.Size = new System.Drawing.Size(412, 13);
            this.lblInfo3.TabIndex = 6;
            this.lblInfo3.Text = "Select whether you want to update statistics on all tables before detaching databa" +
                "ses.";
            //
            // SMSQLWzConfigDBMigOptions
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lblInfo3);
            this.Controls.Add(this.lblInfo2);
            this.Controls.Add(this.chkUpdateStats);
            this.Controls.Add(this.chkDelete);
            this.Controls.Add(this.chkVerAfterMigration);
            this.Controls.Add(this.chkVerBeforeMigration);
            this.Controls.Add(this.lblInfo);
            this.Name = "SMSQLWzConfigDBMigOptions";
            this.Size = new System.Drawing.Size(588, 390);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private Label lblInfo;
        public CheckBox chkVerBeforeMigration;
        public CheckBox chkVerAfterMigration;
        public CheckBox chkDelete;
        public CheckBox chkUpdateStats;
        private Label lblInfo2;
        private Label lblInfo3;
    }
}
