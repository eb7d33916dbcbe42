using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SMSQLUISnapIn
{
    public partial class SMSQLWzBackupDelOldTLBk : System.Windows.Forms.UserControl
    {
        //UserControl overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzBackupDelOldTLBk));
            this.label3 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.tableRst = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.radioOlderThan = new System.Windows.Forms.RadioButton();
            this.cmdOlderThan = new System.Windows.Forms.ComboBox();
            this.radioInExcessOf = new System.Windows.Forms.RadioButton();
            this.cmdExcess = new System.Windows.Forms.ComboBox();
            this.chkDelOldBk = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.tableRst.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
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
            // tableRst
            // 
            resources.ApplyResources(this.tableRst, "tableRst");
            this.tableRst.Controls.Add(this.panel1, 0, 0);
            this.tableRst.Controls.Add(this.panel2, 0, 1);
            this.tableRst.Name = "tableRst";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.radioOlderThan);
            this.panel2.Controls.Add(this.cmdOlderThan);
            this.panel2.Controls.Add(this.radioInExcessOf);
            this.panel2.Controls.Add(this.cmdExcess);
            this.panel2.Controls.Add(this.chkDelOldBk);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.label2);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // radioOlderThan
            // 
            resources.ApplyResources(this.radioOlderThan, "radioOlderThan");
            this.radioOlderThan.Name = "radioOlderThan";
            this.radioOlderThan.TabStop = true;
            this.radioOlderThan.UseVisualStyleBackColor = true;
            this.radioOlderThan.CheckedChanged += new System.EventHandler(this.radioOlderThan_CheckedChanged_1);
            // 
            // cmdOlderThan
            // 
            this.cmdOlderThan.FormattingEnabled = true;
            resources.ApplyResources(this.cmdOlderThan, "cmdOlderThan");
            this.cmdOlderThan.Name = "cmdOlderThan";
            // 
            // radioInExcessOf
            // 
            resources.ApplyResources(this.radioInExcessOf, "radioInExcessOf");
            this.radioInExcessOf.Name = "radioInExcessOf";
            this.radioInExcessOf.TabStop = true;
            this.radioInExcessOf.UseVisualStyleBackColor = true;
            this.radioInExcessOf.CheckedChanged += new System.EventHandler(this.radioInExcessOf_CheckedChanged_1);
            // 
            // cmdExcess
            // 
            this.cmdExcess.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmdExcess.FormattingEnabled = true;
            resources.ApplyResources(this.cmdExcess, "cmdExcess");
            this.cmdExcess.Name = "cmdExcess";
            // 
            // chkDelOldBk
            // 
            resources.ApplyResources(this.chkDelOldBk, "chkDelOldBk");
            this.chkDelOldBk.Checked = true;
            this.chkDelOldBk.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDelOldBk.Name = "chkDelOldBk";
            this.chkDelOldBk.UseVisualStyleBackColor = true;
            this.chkDelOldBk.CheckedChanged += new System.EventHandler(this.chkDelOldBk_CheckedChanged_1);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // SMSQLWzBackupDelOldTLBk
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tableRst);
            this.Name = "SMSQLWzBackupDelOldTLBk";
            this.Load += new System.EventHandler(this.SMSQLWzBackupDelOldTLBk_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableRst.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }
        public System.Windows.Forms.Label label3;
        public System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.TableLayoutPanel tableRst;
        public System.Windows.Forms.Panel panel2;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.Label label4;
        public System.Windows.Forms.RadioButton radioOlderThan;
        public System.Windows.Forms.ComboBox cmdOlderThan;
        public System.Windows.Forms.RadioButton radioInExcessOf;
        public System.Windows.Forms.ComboBox cmdExcess;
        public System.Windows.Forms.CheckBox chkDelOldBk;
    }
}
