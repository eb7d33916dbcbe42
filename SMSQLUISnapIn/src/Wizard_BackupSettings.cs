/*
 * Supplies two WinForms controls used by backup-related wizards and settings screens.
 * SMSQLWzBackupSettings is a wizard page shared by the backup, clone and replica wizards. Its
 * m_bClone and m_bReplica flags must be set before Initialize, because they decide which wizard
 * object supplies the backup data and which page comes next. Moving forward runs ProcessPage,
 * which may change the archive options or keep the user on the page, then hides this panel and
 * adds the next page for the current mode. SMSQLDBCCOptions edits six DBCC check options read from
 * and written through SMConfigBase, keeps PHYSICAL_ONLY tied to NO_INFOMSGS, and raises
 * eventModified on each change.
 */
using System;

using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using Microsoft.Win32;
using Microsoft.SqlServer.Management.Smo;

using Microsoft.ManagementConsole;
using SMSQLClientCommon;
using SMUIBaseLib;
using GaldaLor.SnapManager.SMSQLServices;
using SMScheduler;
using SMSQLUISnapIn.Resources;
namespace SMSQLUISnapIn
{
	/// <summary>
	/// Wizard page with a single button that opens the advanced backup settings dialog. Its
	/// behaviour in each of the three wizards is chosen by m_bClone and m_bReplica, and clone wins
	/// when both are set.
	/// </summary>
	public class SMSQLWzBackupSettings : System.Windows.Forms.UserControl, ISMWizardPage
    {
        /// <summary>
        /// Agent passed to the advanced settings dialog each time the button is clicked.
        /// </summary>
        public SMSQLAgent m_Agent;
        public SMSQLBackupWiz m_Wizard;
        public SMSQLCloneWiz m_CWizard;
        /// <summary>
        /// When true, Initialize, BackupData, NavigationID, ActionNext and the Load handler all
        /// take the clone branch; this flag is checked before m_bReplica.
        /// </summary>
        public bool m_bClone;
        public SMSQLAGReplicaWiz m_RWizard;
        /// <summary>
        /// Selects the replica branch only when m_bClone is false; leaving both flags false selects
        /// the plain backup wizard.
        /// </summary>
        public bool m_bReplica;
        protected SMWizBase m_smWz;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnSettings;
        /// <summary>
        /// Returns the backup data of whichever wizard the mode flags select. Throws
        /// NullReferenceException if that wizard field was never filled, for example when
        /// Initialize received a wizard of another type and the as-cast gave null.
        /// </summary>
        public SMSQLBackupData BackupData
        {
            get
            {
                if (m_bClone)
                    return m_CWizard.m_BackupData;
                if (m_bReplica)
                    return m_RWizard.m_BackupData;
                return m_Wizard.m_BackupData;
            }
        }

        public SMSQLWzBackupSettings(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // The metadata stored in Tag is what ActionNext, ActionBack and IsNextSet read to find
            // this page's panel and its neighbouring pages.
            SMWzPageMetadata thisMetadata = new SMWzPageMetadata(this);
            this.Tag = thisMetadata;
        }


        #region ISMWizardPage Members

        public SMWizBase WzBase
        {
            get
            {
                return m_smWz;
            }
            set
            {
                m_smWz = value;
            }
        }

        /// <summary>
        /// Resource key that identifies this page in wizard navigation; the replica wizard uses the
        /// verification key instead of the backup-options key.
        /// </summary>
        public string NavigationID
        {
            get
            {
                if (m_bClone)
                    return SMSQLResource.W_CLONE_BACKUP_SETTINGS;
                if (m_bReplica)
                    return SMSQLResource.W_BACKUP_VERIFICATION;
                    return (SMSQLResource.W_BACKUP_OPTIONS);
            }
        }

        public string PageTitle
        {
            get
            {
                return("Select to view and modify advanced backup settings");

            }
        }

        public void OnActivatePage()
        {

        }

        public bool ShowHelp
        {
            get { return true; }
        }

        public bool ShowBack
        {
            get { return true; }
        }

        public bool ShowNext
        {
            get { return true; }
        }

        public bool ShowFinish
        {
            get { return false; }
        }

        public bool ShowCancel
        {
            get { return true; }
        }

        /// <summary>
        /// Stores the wizard and casts it to the type implied by the mode flags, so the flags must
        /// already be set. Only the matching wizard field is assigned; the other two stay as they
        /// were.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            if (m_bClone)
                m_CWizard = m_smWz as SMSQLCloneWiz;
            else if (m_bReplica)
                m_RWizard = m_smWz as SMSQLAGReplicaWiz;
            else
                m_Wizard = m_smWz as SMSQLBackupWiz;
        }

        /// <summary>
        /// ProcessPage returning false leaves the page visible and adds nothing. Otherwise the
        /// panel is hidden and the next page for the current mode is added. Any exception is
        /// reported in an error box.
        /// </summary>
        public void ActionNext()
        {
            try
            {                
                if (!ProcessPage())
                    return;
                SMWzPageMetadata thisMetadata = this.Tag as SMWzPageMetadata;
                thisMetadata.m_panelCurrent.Visible = false;

                if (m_bClone)
                {
                    // Clone mode picks the next page from m_nSelected: a value of 1 leads to
                    // ctrlRstrNewDBName, and any other value leads to ctrlRstrVDiskNewDBName.
                    if (m_CWizard.m_nSelected == 1)
                        m_smWz.AddtoWizard(this, m_CWizard.ctrlRstrNewDBName);
                    else
                        m_smWz.AddtoWizard(this, m_CWizard.ctrlRstrVDiskNewDBName);
                }
                else if (m_bReplica)
                {
                    m_smWz.AddtoWizard(this, m_RWizard.ctrlVerificationSettings);
                }
                else
                {
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlBackupRunCmd);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("An error occurred loading configuration data. Restarting the Configuration Wizard.\nDetails : " + e.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Hides this panel and shows the page recorded as m_wzPrev. This depends on Tag still
        /// holding the metadata set in the constructor.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata thisMetadata = this.Tag as SMWzPageMetadata;

            thisMetadata.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(thisMetadata.m_wzPrev);
        }

        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }

        /// <summary>
        /// True only when Tag holds page metadata whose m_wzNext is non-null.
        /// </summary>
        bool IsNextSet
        {
            get
            {
                SMWzPageMetadata thisMetadata = this.Tag as SMWzPageMetadata;
                if (thisMetadata == null)
                    return false;
                if (thisMetadata.m_wzNext == null)
                    return false;
                return true;
            }
        }

        public void ActionHelp()
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-BF811CC4-DF42-447F-B39F-72AF959C99F3.html");
        }
        #endregion
        //**************************************************************************
        // btnSettings_Click
        //
        //
        //**************************************************************************
        private void btnSettings_Click(object sender, EventArgs e)
        {
            try
            {

                // The dialog is shown modally with the agent passed in, and this page reads
                // nothing back from it after it closes.
                SMSQLAdvBkSettingsDlg advBkSettingsDlg = new SMSQLAdvBkSettingsDlg(false);
                advBkSettingsDlg.m_Agent = m_Agent;
                advBkSettingsDlg.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to update backup settings. Details: " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //**************************************************************************
        // BackupSettings_Load
        //
        //
        //**************************************************************************
        private void SMSQLWzBackupSettings_Load(object sender, EventArgs e)
        {
            // Only clone mode replaces the label and button text; the other modes keep the
            // resource text applied in InitializeComponent.
            if (m_bClone)
            {
                label1.Text = "Click the Clone Backup Settings button to view and configure advanced backup settings for full database backups created as part of clone operation.";
                btnSettings.Text = "&Clone Backup Settings";            
            }
        }


        //**************************************************************************
        // ProcessPage
        //
        //
        //**************************************************************************
        public bool ProcessPage()
        {
            // Checks the archive settings before the wizard advances. Returns false only when the
            // user cancels the naming prompt.
            try
            {

                // Process backup Archival and Secondary SnapMirror
                if (BackupData.m_nBackType == (int)SMSQLBackupType_enum.SMSQL_FULL)
                {
                    // The naming prompt applies only to full backups that are set to archive.
                    // Other backup types, and full backups that do not archive, pass straight
                    // through.
                    if (BackupData.archiveInput.bArchive)
                    {
                        // The registry DWORD goes through Convert.ToBoolean, so any non-zero value
                        // turns on the generic naming path.
                        bool useRecent = Convert.ToBoolean(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_KEY_BACKUP_USERECENT));
                        bool showUserRecent = Convert.ToBoolean(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_KEY_BACKUP_USERECENT_ADV));

                        if (useRecent)
                        {
                            DialogResult nRes = MessageBox.Show("You select to archive backup to a secondary storage with the generic naming convention, which is not supported by SnapManager for SQL Server.\n\nDo you want to continue to archive the backup to a secondary storage?\n\nSelect 'Yes' to continue to archive the backup to a secondary storage with the unique naming convention;\nSelect 'No' to disable the backup archive option and continue backup with the generic naming convention;\nSelect 'Cancel' to cancel the operation. You can use 'Backup Settings' from Action Pane to change the default backup naming convention.", SMSQLResources.MSG_TITLE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                            // Yes keeps archiving and sets bChangeToUniqueNaming. No clears both
                            // archiving and verify-on-archive. Cancel, including closing the box,
                            // reaches the else branch and returns false, so ActionNext stays on
                            // this page.
                            if (nRes == DialogResult.No)
                            {
                                BackupData.archiveInput.bArchive = false;
                                BackupData.archiveInput.bVerifyOnArchive = false;
                            }
                            else if (nRes == DialogResult.Yes)
                            {
                                BackupData.archiveInput.bChangeToUniqueNaming = true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                   
                }

            }
            catch (Exception e)
            {
                // Errors are shown as a warning and execution falls through to return true, so the
                // wizard still advances.
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while processing the SnapMirror & Backup Archival related options", e, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while processing the SnapMirror & Backup Archival related options", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the text and placement of label1 and btnSettings come from the class's
        /// resource file, and Load is wired to the clone-mode text change.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzBackupSettings));
            this.label1 = new System.Windows.Forms.Label();
            this.btnSettings = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnSettings
            // 
            resources.ApplyResources(this.btnSettings, "btnSettings");
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.UseVisualStyleBackColor = true;
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // SMSQLWzBackupSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.btnSettings);
            this.Controls.Add(this.label1);
            this.Name = "SMSQLWzBackupSettings";
            this.Load += new System.EventHandler(this.SMSQLWzBackupSettings_Load);
            this.ResumeLayout(false);
        }

    }
    //**********************************************************************
    // Class SMSQLDBCCOptions
    //
    //
    //**********************************************************************
	public class SMSQLDBCCOptions : System.Windows.Forms.UserControl
	{
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpDBCC;
        private System.Windows.Forms.CheckBox chkPhysical;
        private System.Windows.Forms.CheckBox chkTabLock;
        private System.Windows.Forms.CheckBox chkNoInfoMsg;
        private System.Windows.Forms.CheckBox chkAllErrMsg;
        private System.Windows.Forms.CheckBox chkNoIndex;
        private System.Windows.Forms.CheckBox chkLeaveDBAttached;
        private System.Windows.Forms.Label lblNote;

        /// <summary>
        /// Raised after each checkbox change so a host can mark its settings as changed. Every
        /// raise site checks for null, so subscribing is optional.
        /// </summary>
        public delegate void SetModified();
        public event SetModified eventModified;
        /// <summary>
        /// Set by the Load handler. SaveSettings checks it and loads the stored values first when
        /// the control was never shown, so an unshown control saves the stored options rather than
        /// blank checkboxes.
        /// </summary>
        private bool m_bLoadedGUI = false;
        public string m_strMountPassword;

        public SMSQLDBCCOptions()
		{
            InitializeComponent();
		}

        //**************************************************************************
        // ctrlDBCCOptions_Load
        //
        //	
        //**************************************************************************
        private void ctrlDBCCOptions_Load(object sender, System.EventArgs e)
        {
            // Load handler that fills the checkboxes from SMConfigBase. Setting Checked raises
            // CheckedChanged, so loading also fires eventModified and applies the PHYSICAL_ONLY
            // rule.
            m_bLoadedGUI = true;

            bool enm = false;
            bool eam = false;
            bool enim = true;
            bool etl = false;
            bool epo = true;
            bool dbAttach = false;
            try
            {
                // The out parameters arrive in the order NOINDEX, ALL_ERRORMSGS, NO_INFOMSGS,
                // TABLOCK, PHYSICAL_ONLY, leave-attached. Any exception is swallowed, and the
                // checkboxes keep their designer state, all unchecked.
                SMConfigBase.GetDBCCOptions(
                            out enm,
                            out eam,
                            out enim,
                            out etl,
                            out epo,
                            out dbAttach);
                this.chkAllErrMsg.Checked = eam;
                this.chkLeaveDBAttached.Checked = dbAttach;
                // NO_INFOMSGS is assigned before PHYSICAL_ONLY, so the physical handler sees the
                // loaded value. A stored pair of physical on and no-info off therefore comes back
                // with no-info switched on.
                this.chkNoInfoMsg.Checked = enim;
                this.chkNoIndex.Checked = enm;
                this.chkTabLock.Checked = etl;
                this.chkPhysical.Checked = epo;
            }
            catch
            {

            }
        }

        #region Methods

        //**************************************************************************
        // SaveSettings
        //
        //	
        //**************************************************************************
        public bool SaveSettings()
        {
            // Returns false only when an exception occurs. Declining the leave-attached warning
            // still returns true but writes nothing.
            try
            {
                if (!m_bLoadedGUI)
                    ctrlDBCCOptions_Load(null, null);

                if (this.chkLeaveDBAttached.Checked)
                {
                    DialogResult DRes = MessageBox.Show("WARNING: Because the DBCC option \"Leave database attached after verification\" is selected, SnapManager will leave the database attached and snapshot LUNs mounted after the DBCC CHECKDB operation completes. Unless you explicitly detach the database and dismount the snapshot LUNs after this operation completes, subsequent backup operations on this database will encounter busy Snapshot copies.\n\nContinue?",
                    SMSQLResource.MSG_TITLE,
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Warning);

                    // Any answer other than Yes returns before SetDBCCOptions, so the stored
                    // options stay unchanged.
                    if (DRes != DialogResult.Yes)
                        return true;                    
                }

                // The arguments follow the same order as GetDBCCOptions, so each value round-trips
                // to the same checkbox.
                SMConfigBase.SetDBCCOptions(this.chkNoIndex.Checked,
                                               this.chkAllErrMsg.Checked,
                                               this.chkNoInfoMsg.Checked,
                                               this.chkTabLock.Checked,
                                               this.chkPhysical.Checked,
                                               this.chkLeaveDBAttached.Checked);
            }
            catch (Exception)
            {
                MessageBox.Show("Failed to save DBCC settings.",
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        #endregion

        #region Events

        /// <summary>
        /// Checking PHYSICAL_ONLY forces NO_INFOMSGS on. That assignment re-enters
        /// chkNoInfoMsg_CheckedChanged, so eventModified fires twice: once from the nested handler
        /// and once here.
        /// </summary>
        private void chkPhysical_CheckedChanged(object sender, System.EventArgs e)
        {
            // Physical Only cannot be set without NO_INFOMSGS being set.
            if (this.chkPhysical.Checked && !this.chkNoInfoMsg.Checked)
            {
                this.chkNoInfoMsg.Checked = true;
            }

            if (eventModified != null)
                eventModified();
        }

        private void chkNoInfoMsg_CheckedChanged(object sender, System.EventArgs e)
        {
            // Unchecking NO_INFOMSGS while PHYSICAL_ONLY is on is undone. Re-checking re-enters
            // this handler with the box checked, which raises eventModified, and then the warning
            // appears. The outer call returns without raising the event again.
            if (!this.chkNoInfoMsg.Checked && this.chkPhysical.Checked)
            {
                this.chkNoInfoMsg.Checked = true;
                MessageBox.Show("WARNING: Because the DBCC PHYSICAL_ONLY option is checked the NO_INFOMSGS option is implied. Please first deselect the physical only checkbox to deselect the NO_INFOMSGS option. ",
					SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (eventModified != null)
                eventModified();
        }

        /// <summary>
        /// This handler and the ones below carry no rules and only notify the host.
        /// </summary>
        private void chkNoIndex_CheckedChanged(object sender, System.EventArgs e)
        {
            if (eventModified != null)
                eventModified();
        }

        private void chkAllErrMsg_CheckedChanged(object sender, System.EventArgs e)
        {
            if (eventModified != null)
                eventModified();
        }

        private void chkTabLock_CheckedChanged(object sender, System.EventArgs e)
        {
            if (eventModified != null)
                eventModified();
        }


        private void chkLeaveDBAttached_CheckedChanged(object sender, EventArgs e)
        {
            if (eventModified != null)
                eventModified();
        }

		#endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the five DBCC checkboxes sit inside grpDBCC. The leave-attached
        /// checkbox and the note label, whose text comes from resources, sit directly on the
        /// control.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLDBCCOptions));
            this.grpDBCC = new System.Windows.Forms.GroupBox();
            this.chkPhysical = new System.Windows.Forms.CheckBox();
            this.chkTabLock = new System.Windows.Forms.CheckBox();
            this.chkNoInfoMsg = new System.Windows.Forms.CheckBox();
            this.chkAllErrMsg = new System.Windows.Forms.CheckBox();
            this.chkNoIndex = new System.Windows.Forms.CheckBox();
            this.chkLeaveDBAttached = new System.Windows.Forms.CheckBox();
            this.lblNote = new System.Windows.Forms.Label();
            this.grpDBCC.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpDBCC
            // 
            this.grpDBCC.Controls.Add(this.chkPhysical);
            this.grpDBCC.Controls.Add(this.chkTabLock);
            this.grpDBCC.Controls.Add(this.chkNoInfoMsg);
            this.grpDBCC.Controls.Add(this.chkAllErrMsg);
            this.grpDBCC.Controls.Add(this.chkNoIndex);
            this.grpDBCC.Location = new System.Drawing.Point(55, 3);
            this.grpDBCC.Name = "grpDBCC";
            this.grpDBCC.Size = new System.Drawing.Size(316, 177);
            this.grpDBCC.TabIndex = 0;
            this.grpDBCC.TabStop = false;
            this.grpDBCC.Text = "DBCC Options";
            // 
            // chkPhysical
            // 
            this.chkPhysical.AutoSize = true;
            this.chkPhysical.Location = new System.Drawing.Point(35, 150);
            this.chkPhysical.Name = "chkPhysical";
            this.chkPhysical.Size = new System.Drawing.Size(113, 17);
            this.chkPhysical.TabIndex = 4;
            this.chkPhysical.Text = "&PHYSICAL_ONLY";
            this.chkPhysical.UseVisualStyleBackColor = true;
            this.chkPhysical.CheckedChanged += new System.EventHandler(this.chkPhysical_CheckedChanged);
            // 
            // chkTabLock
            // 
            this.chkTabLock.AutoSize = true;
            this.chkTabLock.Location = new System.Drawing.Point(35, 120);
            this.chkTabLock.Name = "chkTabLock";
            this.chkTabLock.Size = new System.Drawing.Size(75, 17);
            this.chkTabLock.TabIndex = 3;
            this.chkTabLock.Text = "&TABLOCK";
            this.chkTabLock.UseVisualStyleBackColor = true;
            this.chkTabLock.CheckedChanged += new System.EventHandler(this.chkTabLock_CheckedChanged);
            // 
            // chkNoInfoMsg
            // 
            this.chkNoInfoMsg.AutoSize = true;
            this.chkNoInfoMsg.Location = new System.Drawing.Point(35, 86);
            this.chkNoInfoMsg.Name = "chkNoInfoMsg";
            this.chkNoInfoMsg.Size = new System.Drawing.Size(104, 17);
            this.chkNoInfoMsg.TabIndex = 2;
            this.chkNoInfoMsg.Text = "&NO_INFOMSGS";
            this.chkNoInfoMsg.UseVisualStyleBackColor = true;
            this.chkNoInfoMsg.CheckedChanged += new System.EventHandler(this.chkNoInfoMsg_CheckedChanged);
            // 
            // chkAllErrMsg
            // 
            this.chkAllErrMsg.AutoSize = true;
            this.chkAllErrMsg.Location = new System.Drawing.Point(35, 53);
            this.chkAllErrMsg.Name = "chkAllErrMsg";
            this.chkAllErrMsg.Size = new System.Drawing.Size(121, 17);
            this.chkAllErrMsg.TabIndex = 1;
            this.chkAllErrMsg.Text = "&ALL_ERRORMSGS";
            this.chkAllErrMsg.UseVisualStyleBackColor = true;
            this.chkAllErrMsg.CheckedChanged += new System.EventHandler(this.chkAllErrMsg_CheckedChanged);
            // 
            // chkNoIndex
            // 
            this.chkNoIndex.AutoSize = true;
            this.chkNoIndex.Location = new System.Drawing.Point(35, 20);
            this.chkNoIndex.Name = "chkNoIndex";
            this.chkNoIndex.Size = new System.Drawing.Size(75, 17);
            this.chkNoIndex.TabIndex = 0;
            this.chkNoIndex.Text = "NO&INDEX";
            this.chkNoIndex.UseVisualStyleBackColor = true;
            this.chkNoIndex.CheckedChanged += new System.EventHandler(this.chkNoIndex_CheckedChanged);
            // 
            // chkLeaveDBAttached
            // 
            this.chkLeaveDBAttached.AutoSize = true;
            this.chkLeaveDBAttached.Location = new System.Drawing.Point(55, 196);
            this.chkLeaveDBAttached.Name = "chkLeaveDBAttached";
            this.chkLeaveDBAttached.Size = new System.Drawing.Size(229, 17);
            this.chkLeaveDBAttached.TabIndex = 1;
            this.chkLeaveDBAttached.Text = "&Leave database attached after verification.";
            this.chkLeaveDBAttached.UseVisualStyleBackColor = true;
            this.chkLeaveDBAttached.CheckedChanged += new System.EventHandler(this.chkLeaveDBAttached_CheckedChanged);
            // 
            // lblNote
            // 
            this.lblNote.Location = new System.Drawing.Point(17, 226);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(394, 104);
            this.lblNote.TabIndex = 2;
            this.lblNote.Text = resources.GetString("lblNote.Text");
            // 
            // SMSQLDBCCOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.chkLeaveDBAttached);
            this.Controls.Add(this.grpDBCC);
            this.Name = "SMSQLDBCCOptions";
            this.Size = new System.Drawing.Size(430, 339);
            this.Load += new System.EventHandler(this.ctrlDBCCOptions_Load);
            this.grpDBCC.ResumeLayout(false);
            this.grpDBCC.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
