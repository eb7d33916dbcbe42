/*
 * Modal dialog that edits how Utm backups are retained: keep a fixed count, keep by days, or keep
 * all. Load fills both combo boxes with 0..FILER_MAX_SNAPSHOT, reads the stored count, days and
 * option for the agent's server (falling back to 8, "7" and 1), and checks the matching radio
 * button. The radio handlers enable only the combo box for the chosen mode. OK validates that
 * combo box, writes its value and then the option code through SmSqlGuiConfig, and closes; a
 * failed check keeps the dialog open.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SMSQLUISnapIn
{
  public class SMSQLBkUtmOptions : Form
  {    
       /// <summary>
       /// Supplies the server name used by every read in Load and every write in OK, so a form
       /// built with the parameterless constructor needs this assigned before it is shown.
       /// </summary>
       public SMSQLAgent m_Agent;

         private IContainer components;
         public Button buttonOK;
         public Button buttonCancel;
         public Button buttonHelp;
         public RadioButton radioUtmDays;
         public RadioButton radioUtmBkups;
         public ComboBox comboUtmDays;
         public ComboBox comboUtmBkups;
         public RadioButton radioUtmAll;
         private GroupBox gpboxRetainUtm;

        public SMSQLBkUtmOptions()
      {
         InitializeComponent();
      }

      public SMSQLBkUtmOptions(SMSQLAgent svrAgent)
      {
         InitializeComponent();
         m_Agent = svrAgent;
      }

      private void SMSQLBkUtmOptions_Load(object sender, EventArgs e)
      {
         int i = 0;
         // The bound is inclusive, so each list gets FILER_MAX_SNAPSHOT + 1 entries, starting at
         // "0".
         for (i = 0; i <= SMSQLKeyStrings.FILER_MAX_SNAPSHOT; i++)
         {
             string strSnapCount = Convert.ToString(i);
             comboUtmBkups.Items.Add(strSnapCount);
             comboUtmDays.Items.Add(strSnapCount);
         }

         int iRetainUtmCount = 8;
         // Get the current setting value if it exists
         RegistryKey rootKey = Registry.LocalMachine.OpenSubKey(SMSQLKeyStrings.CLIENT_KEY);
         // The value's presence is tested on the local machine's key, and only then is it read
         // through the per-server helper; when either is missing the default of 8 stays.
         if (rootKey != null && rootKey.GetValue(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY) != null)
         {
             uint keepNumUtm1 = SmSqlGuiConfig.GetClientRegistryDWordSetting(m_Agent.m_strServer, SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY);
             if (keepNumUtm1 >= 0)
             {
                 iRetainUtmCount = (int)keepNumUtm1;
             }
         }

         // Text shows the value even if it is not one of the list entries, while SelectedItem only
         // takes effect when the string matches an entry.
         comboUtmBkups.Text = Convert.ToString(iRetainUtmCount);
         comboUtmBkups.SelectedItem = Convert.ToString(iRetainUtmCount);
         comboUtmBkups.Invalidate();

         string strRetainDaysUtm = "7";
         // Days are stored as a string, not a DWORD, so a null result keeps the "7" default.
         string RetainDaysUtm = SmSqlGuiConfig.GetCfgSetting(m_Agent.m_strServer, SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY);
         if (RetainDaysUtm != null)
         {
             strRetainDaysUtm = RetainDaysUtm;
         }

         // An empty string leaves -1 here, and a stored "-3" parses to -3; both are replaced by
         // "7" below, while a fraction such as "2.5" is kept as text.
         double retainUtmDaysValue = -1;
         if ((strRetainDaysUtm != null) && (strRetainDaysUtm.Length > 0))
         {
             retainUtmDaysValue = Convert.ToDouble(strRetainDaysUtm);
         }

         if (retainUtmDaysValue < 0)
         {
             strRetainDaysUtm = "7";
         }

         comboUtmDays.Text = strRetainDaysUtm;
         comboUtmDays.SelectedItem = strRetainDaysUtm;
         comboUtmDays.Invalidate();

         // Ensures one mode is checked even when the stored option matches no case below.
         radioUtmDays.Checked = true;  // default one of the radio buttons

         uint Utm_OptionValue = 1;
         if (rootKey != null && rootKey.GetValue(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY) != null)
         {
             Utm_OptionValue = SmSqlGuiConfig.GetClientRegistryDWordSetting(m_Agent.m_strServer, SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY);
         }

         // Codes match those written by buttonOK_Click: 0 count, 1 days, 2 all.
         switch (Utm_OptionValue)
         {
             case 0: // keep by count
                 this.radioUtmBkups.Checked = true;
                 break;

             case 1: // keep by days
                 this.radioUtmDays.Checked = true;
                 break;

             case 2: // keep all
                 this.radioUtmAll.Checked = true;
                 break;

             default:
                 break;
         }


      }//SMSQLBkUtmOptions_Load

      private void buttonOK_Click(object sender, EventArgs e)
      {
          uint Utm_Option;
          string UtmDeleteKey;
          string Option_Key = SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY;

          if (this.radioUtmDays.Checked)
          {
              double numDaysUtmValue;
              // Unparsable text becomes -1 so the single negative check below rejects it.
              if (!double.TryParse(comboUtmDays.Text, out numDaysUtmValue))
              {
                  numDaysUtmValue = -1;
              }
              float numDaysUtm = (float)numDaysUtmValue;
              if (numDaysUtm < 0)
               {
                   MessageBox.Show("Error: Please enter a valid number for the 'RetainUtmDays' parameter \n.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                   // Overrides the OK result set on the button so the dialog stays open; returning
                   // skips all writes.
                   DialogResult = DialogResult.None;
                   return;
               }

              UtmDeleteKey = SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY;
              // The raw text is stored, not the parsed number, so "2.5" is saved as "2.5".
              SmSqlGuiConfig.SetCfgSetting(m_Agent.m_strServer, UtmDeleteKey, comboUtmDays.Text);

              Utm_Option = 1; 
          } 
          else if (this.radioUtmBkups.Checked)
          {
              double numUtmBkupsValue;
              if (!double.TryParse(comboUtmBkups.Text, out numUtmBkupsValue))
              {
                  numUtmBkupsValue = -1;
              }
              float numUtmBkups = (float)numUtmBkupsValue;
              // Same inclusive range as the combo list, so typed values outside it are refused.
              if ((numUtmBkups < 0) || (numUtmBkups > SMSQLKeyStrings.FILER_MAX_SNAPSHOT))
               {
                   MessageBox.Show("Please enter a valid number for the RetainUtmBackups parameter (0-254)",
                       SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                   DialogResult = DialogResult.None;
                   return;
               }

              // The cast truncates, so "3.7" is stored as 3.
              long numUtmBkups1 = (long)numUtmBkups;

              UtmDeleteKey = SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY;
              SmSqlGuiConfig.SetCfgSetting(m_Agent.m_strServer, UtmDeleteKey, (uint)numUtmBkups1);
              Utm_Option = 0;
          } 
          else
          {
              // Keep all writes no count or days, leaving their stored values unchanged.
              Utm_Option = 2; 
          }

          // store Utm delete option
          SmSqlGuiConfig.SetCfgSetting(m_Agent.m_strServer, Option_Key, Utm_Option);

          DialogResult = DialogResult.OK;
          Close();
      }//buttonOK_Click()

      private void buttonHelp_Click(object sender, EventArgs e)
      {
          // Opens one fixed topic in the compiled help file.
          System.Windows.Forms.Help.ShowHelp(this, "SnapMgrSql.chm",
              "GUID-599DF5AE-C49F-4BF0-A96C-E6E71FAFF102.html");
      }//buttonHelp_Click()

      /// <summary>
      /// Only disables; the other two handlers re-enable a combo box when their button becomes
      /// checked.
      /// </summary>
      private void radioUtmAll_CheckedChanged(object sender, System.EventArgs e)
      {
          if (radioUtmAll.Checked)
          {
              comboUtmBkups.Enabled = false;
              comboUtmDays.Enabled = false;
          }
      }//radioUtmAll_CheckedChanged()

      /// <summary>
      /// Mirror of radioUtmBkups_CheckedChanged: whichever of the two is checked gets its combo box
      /// enabled and the other one disabled.
      /// </summary>
      private void radioUtmDays_CheckedChanged(object sender, System.EventArgs e)
      {
          if (radioUtmDays.Checked)
          {
              comboUtmBkups.Enabled = false;
              comboUtmDays.Enabled = true;
          }
          else
          {
              comboUtmBkups.Enabled = true;
              comboUtmDays.Enabled = false;
          }
      }//radioUtmDays_CheckedChanged()
      #region
      private void radioUtmBkups_CheckedChanged(object sender, System.EventArgs e)
      {
          if (radioUtmBkups.Checked)
          {
              comboUtmBkups.Enabled = true;
              comboUtmDays.Enabled = false;
          }
          else
          {
              comboUtmBkups.Enabled = false;
              comboUtmDays.Enabled = true;
          }
      }//radioUtmBkups_CheckedChanged()
        #endregion
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Text, positions and sizes come from the form's resources; OK and Cancel carry DialogResult
      /// values, so clicking them closes the modal dialog unless a handler resets the result.
      /// </summary>
      private void InitializeComponent()
      {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLBkUtmOptions));
          this.buttonOK = new System.Windows.Forms.Button();
          this.buttonCancel = new System.Windows.Forms.Button();
          this.buttonHelp = new System.Windows.Forms.Button();
          this.radioUtmDays = new System.Windows.Forms.RadioButton();
          this.radioUtmBkups = new System.Windows.Forms.RadioButton();
          this.comboUtmDays = new System.Windows.Forms.ComboBox();
          this.comboUtmBkups = new System.Windows.Forms.ComboBox();
          this.radioUtmAll = new System.Windows.Forms.RadioButton();
          this.gpboxRetainUtm = new System.Windows.Forms.GroupBox();
          this.gpboxRetainUtm.SuspendLayout();
          this.SuspendLayout(); ;
          // 
          // buttonOK
          // 
          this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
          resources.ApplyResources(this.buttonOK, "buttonOK");
          this.buttonOK.Name = "buttonOK";
          this.buttonOK.UseVisualStyleBackColor = true;
          this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
          // 
          // buttonCancel
          // 
          this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          resources.ApplyResources(this.buttonCancel, "buttonCancel");
          this.buttonCancel.Name = "buttonCancel";
          this.buttonCancel.UseVisualStyleBackColor = true;
          // 
          // buttonHelp
          // 
          resources.ApplyResources(this.buttonHelp, "buttonHelp");
          this.buttonHelp.Name = "buttonHelp";
          this.buttonHelp.UseVisualStyleBackColor = true;
          this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
          // 
          // radioUtmDays
          // 
          resources.ApplyResources(this.radioUtmDays, "radioUtmDays");
          this.radioUtmDays.Name = "radioUtmDays";
          this.radioUtmDays.TabStop = true;
          this.radioUtmDays.UseVisualStyleBackColor = true;
          this.radioUtmDays.CheckedChanged += new System.EventHandler(this.radioUtmDays_CheckedChanged);
          // 
          // radioUtmBkups
          // 
          resources.ApplyResources(this.radioUtmBkups, "radioUtmBkups");
          this.radioUtmBkups.Name = "radioUtmBkups";
          this.radioUtmBkups.TabStop = true;
          this.radioUtmBkups.UseVisualStyleBackColor = true;
          this.radioUtmBkups.CheckedChanged += new System.EventHandler(this.radioUtmBkups_CheckedChanged);
          // 
          // comboUtmDays
          // 
          this.comboUtmDays.FormattingEnabled = true;
          resources.ApplyResources(this.comboUtmDays, "comboUtmDays");
          this.comboUtmDays.Name = "comboUtmDays";
          // 
          // comboUtmBkups
          // 
          this.comboUtmBkups.FormattingEnabled = true;
          resources.ApplyResources(this.comboUtmBkups, "comboUtmBkups");
          this.comboUtmBkups.Name = "comboUtmBkups";
          // 
          // radioUtmAll
          // 
          resources.ApplyResources(this.radioUtmAll, "radioUtmAll");
          this.radioUtmAll.Name = "radioUtmAll";
          this.radioUtmAll.TabStop = true;
          this.radioUtmAll.UseVisualStyleBackColor = true;
          this.radioUtmAll.CheckedChanged += new System.EventHandler(this.radioUtmAll_CheckedChanged);
          // 
          // gpboxRetainUtm
          // 
          this.gpboxRetainUtm.Controls.Add(this.radioUtmDays);
          this.gpboxRetainUtm.Controls.Add(this.comboUtmBkups);
          this.gpboxRetainUtm.Controls.Add(this.radioUtmAll);
          this.gpboxRetainUtm.Controls.Add(this.comboUtmDays);
          this.gpboxRetainUtm.Controls.Add(this.radioUtmBkups);
          resources.ApplyResources(this.gpboxRetainUtm, "gpboxRetainUtm");
          this.gpboxRetainUtm.Name = "gpboxRetainUtm";
          this.gpboxRetainUtm.TabStop = false;
          // 
          // SMSQLBkUtmOptions
          // 
          resources.ApplyResources(this, "$this");
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.Controls.Add(this.gpboxRetainUtm);
          this.Controls.Add(this.buttonHelp);
          this.Controls.Add(this.buttonCancel);
          this.Controls.Add(this.buttonOK);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "SMSQLBkUtmOptions";
          this.ShowIcon = false;
          this.ShowInTaskbar = false;
          this.Load += new System.EventHandler(this.SMSQLBkUtmOptions_Load);
          this.gpboxRetainUtm.ResumeLayout(false);
          this.gpboxRetainUtm.PerformLayout();
          this.ResumeLayout(false);

      }
  } // end SMSQLBkUtmOptions

}
