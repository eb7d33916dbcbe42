/*
 * Collects options for a full database backup, a transaction log backup or a verification of
 * existing snapshot backups, then either starts the run in a status dialog or schedules it as a
 * job. The three radio buttons swap one of three option tabs into the tab control. btnBk_Click and
 * btnSchedule_Click follow the same path: validate the visible tab, call GetBackStructure (which
 * runs PreOnBackup and fills the retention, DBCC and mirror fields), call GetUtmOptions, then copy
 * those fields into SMSQLStatusDlg or SMSQLJobInitializer through the same SetBackup* calls in the
 * same order. The federated and availability group buttons replace the display list, the node list
 * and m_pDBs that later steps read, and a user close writes the displayed names back into the
 * backup tree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Management.Automation.Runspaces;
using Microsoft.Win32;
using Smo = Microsoft.SqlServer.Management.Smo;
using System.Management.Automation;

using GaldaLor.SnapManager.SMSQLServices;
using System.ServiceModel;

using SMSQLClientCommon;
using SMSQLUISnapIn.Resources;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    public partial class SMSQLBkupDlg : Form
    {
        /// <summary>
        /// Holds the cmdlet text built by the job initializer in btnBk_Click and handed to the
        /// status dialog; it stays empty until a backup is started.
        /// </summary>
        private string m_strCmdLet = string.Empty;
        /// <summary>
        /// The three tab pages are built in LoadControl, and the radio button handlers keep only
        /// one of them in tabOptions at a time.
        /// </summary>
        public TabPage tabPageBkOptions;
        public TabPage tabPageBkTLOptions;
        public TabPage tabPageBkVerifyOptions;
        /// <summary>
        /// These option controls are read directly by the backup, schedule and archive code, so
        /// they are null until the Load handler has run LoadControl.
        /// </summary>
        public SMSQLBackupOptions ctrlBkOptions;
        public SMSQLBackupTLOptions ctrlBkTLOptions;
        public SMSQLBackupVerifyOptions ctrlBkVerifyOptions;
        /// <summary>
        /// The owning backup control; the constructor borrows its provider, agent and tree, and the
        /// tree receives the displayed names when the user closes the form.
        /// </summary>
        public SMSQLBackupCtrl m_ctrlBkup;
        /// <summary>
        /// Names of the selected databases as passed in; GetBackStructure appends the name of every
        /// selected node each time it runs.
        /// </summary>
        public List<string> m_lstSelDBs;
        /// <summary>
        /// Names shown in the list box; the federated and availability group dialogs replace this
        /// list, and FormClosed writes it back to the tree.
        /// </summary>
        public List<string> m_lstDisplayDbs = new List<string>();
        public SMSQLBackupProvider m_Provider;
        public SMSQLAgent m_Agent;
        /// <summary>
        /// Instance and database data for the host; it starts as the provider's data and is
        /// replaced by a rebuilt set after a federated selection.
        /// </summary>
        SmSqlInstances m_pDBs;
        public SMSQLStatusDlg m_pDlg;
        /// <summary>
        /// Reset to 0 by PreOnBackup.
        /// </summary>
        public int m_nSelected;
        /// <summary>
        /// Backup type as an int, set by PreOnBackup from the radio buttons and compared both
        /// against EnumBackupType and against the literals 0, 1 and 2 in the submit code.
        /// </summary>
        public int m_nBackType;
        /// <summary>
        /// Tree nodes for the selected databases; each node's Tag holds an SMNode whose data
        /// dictionary maps "DATA" to the SmSqlDatabase.
        /// </summary>
        List<TreeNode> m_lstDBNodes = new List<TreeNode>();

        /// <summary>
        /// The fields from here to bUpdateMirror are filled by PreOnBackup and GetBackStructure and
        /// then passed unchanged to the status dialog or the job.
        /// </summary>
        bool bNoTruncated;
        float fKeepSIFShot;
        bool bSnapshotSIF;
        bool bDelSIFSnapshot;
        bool bDBCCBefore, bDBCCAfter;
        double nSnapShot;
        bool bUpdateMirror;

        /// <summary>
        /// Set to true in PreOnBackup when a mirror verification checkbox is checked; nothing in
        /// this form sets it back to false.
        /// </summary>
        bool m_bVerifyMirrored;
        /// <summary>
        /// Retention level taken from the management group combo for full and verification runs; a
        /// log backup leaves whatever value it already held.
        /// </summary>
        EnumRetentionType nRetentLevel;

        /// <summary>
        /// Filled by GetUtmOptions from the option control or the client registry; m_fUtmKeep is a
        /// day count when m_bUtmDays is true and a backup count otherwise.
        /// </summary>
        public bool m_bNewUtm;
        public bool m_bUtmDays;
        public float m_fUtmKeep;

        /// <summary>
        /// Host name copied from the instance data in the constructor and reused when the federated
        /// dialog's result rebuilds m_pDBs.
        /// </summary>
        public string m_wszHost;
        /// <summary>
        /// Becomes true once the federated dialog returns at least one node; its inverse is passed
        /// to that dialog.
        /// </summary>
        public bool m_bFederated;

        /// <summary>
        /// Share log retention values, filled by reference in GetBackStructure's helper call and
        /// passed last to SetBackupDataStructure5.
        /// </summary>
        public bool m_bShDelLogs;
        public bool m_bShDayBasedRentention;
        public int m_nShRetain;
        public float m_fShRetainDays;

        EnumRetentionType[] retentType =
        {
            EnumRetentionType.RTT_FULL,
            EnumRetentionType.RTT_WEEKLY,
            EnumRetentionType.RTT_DAY,
            EnumRetentionType.RTT_HOURLY
        };

        /// <summary>
        /// Starts as true; GetBackStructure assigns it through the out parameter of
        /// CheckAndGetOtherBackupParmaters before either submit path reads it.
        /// </summary>
        private bool bDelSIFSnapshotInExcess = true;

        /// <summary>
        /// One run-command pair for backups and one for verification; btnRunCmdCfg_ClickCommon
        /// replaces the objects, and the submit code picks a pair by backup type.
        /// </summary>
        public SMSQLRunCmd m_RunCmdPre = new SMSQLRunCmd(true);
        public SMSQLRunCmd m_RunCmdPost = new SMSQLRunCmd(false);
        public SMSQLRunCmd m_RunCmdPre_Verify = new SMSQLRunCmd(true);
        public SMSQLRunCmd m_RunCmdPost_Verify = new SMSQLRunCmd(false);
        /// <summary>
        /// Stays -1 until the federated dialog supplies a group ID; it is forwarded to the job
        /// initializer.
        /// </summary>
        public int m_MaxGrpID = -1;
        /// <summary>
        /// Mark name and description taken from the log tab; they are cleared when an availability
        /// group filter with names is set.
        /// </summary>
        public string m_wszTLMark = string.Empty;
        public string m_wszTLMarkDesc = string.Empty;
        /// <summary>
        /// Availability group filter; non-null only after the AG dialog returns OK, and
        /// btnAdvanced_Click sets it back to null.
        /// </summary>
        DatabaseFilterCriteria m_AGParameter;

        /// <summary>
        /// Default share option; GetBackStructure passes it by reference to the helper, which can
        /// replace it.
        /// </summary>
        private EnumBackupToShareType enBackupToShareOption = EnumBackupToShareType.MSSQLSERVER_BACKUP_SHARE;

        /// <summary>
        /// The submit code treats a null filter, or one with an empty name list, as a normal
        /// database run.
        /// </summary>
        public DatabaseFilterCriteria AGParameter
        {
            get
            {
                return m_AGParameter;
            }
            set
            {
                m_AGParameter = value;
            }
        }

        /// <summary>
        /// Wires the form to the caller's backup control; the option controls are not created here
        /// but in the Load handler.
        /// </summary>
        public SMSQLBkupDlg(SMSQLBackupCtrl ctrlBkup, List<string> lstDBs,List<string> lstDisplayDbs)
        {
            InitializeComponent();
            Icon = SMSQLKeyStrings.AppIcon;
            m_Provider = ctrlBkup.m_Provider;
            m_Agent = ctrlBkup.m_Provider.m_svrSMSQL;
            m_ctrlBkup = ctrlBkup;
            m_lstSelDBs = lstDBs;
            m_lstDisplayDbs = lstDisplayDbs;
            // The list box shows these names; later replacements rebind DataSource, because
            // assigning a new list to the field alone would not change what the box shows.
            this.lstDBs.DataSource = m_lstDisplayDbs;
            m_pDBs = ctrlBkup.m_Provider.m_pDBInfo;
            m_wszHost = m_pDBs.wszHost;
            // The selected nodes are read from the tree once, at construction; only the federated
            // dialog replaces this list afterwards.
            m_lstDBNodes = m_ctrlBkup.treeBkUp.GetSelectedDatabases();

            // Sets the federated ID of every database in every instance to -1, so each starts with
            // that value before any federated selection.
            for (int i = 0; i < m_pDBs.cInstances; i++)
            {
                for (int j = 0; j < m_pDBs.pDbs[i].cDBs; j++)
                    m_pDBs.pDbs[i].pDb[j].nFederatedID = -1;
            }
        }

        /// <summary>
        /// Builds the three option tabs. The mirror flags are stored in the controls before
        /// InitiatizeControl runs on the full and verify controls, so they are in place during
        /// those calls; the log control only gets m_bMirrored and no InitiatizeControl call here.
        /// An exception is swallowed and leaves the form without option pages.
        /// </summary>
        private void LoadControl()
        {
            try
            {
                tabPageBkOptions = new System.Windows.Forms.TabPage();
                tabPageBkTLOptions = new System.Windows.Forms.TabPage();
                tabPageBkVerifyOptions = new System.Windows.Forms.TabPage();

                ctrlBkOptions = new SMSQLBackupOptions(this);
                ctrlBkTLOptions = new SMSQLBackupTLOptions(this);
                ctrlBkVerifyOptions = new SMSQLBackupVerifyOptions(this);

                List<SmSqlDatabase> selectedDatabases = SMSQLBackupTree.GetDbInfo(m_lstDBNodes);
                // mv (qualifies for mirror update) goes to all three controls; vmv (qualifies for
                // mirror verification) goes only to the full and verify controls.
                bool mv = SmSqlCommonHelper.QualifyForSnapMirrorUpdate(selectedDatabases);
                bool vmv = SmSqlCommonHelper.QualifyForSnapMirrorVerification(selectedDatabases);
                ctrlBkOptions.m_bUpdateMirror = mv;
                ctrlBkOptions.m_bVerifyMirror = vmv;
                ctrlBkTLOptions.m_bMirrored = mv;
                ctrlBkVerifyOptions.m_bMirrored = mv;
                ctrlBkVerifyOptions.m_bVerifyMirror = vmv;

                ctrlBkOptions.InitiatizeControl();
                ctrlBkVerifyOptions.InitiatizeControl();

                tabPageBkOptions.Controls.Add((Control)ctrlBkOptions);
                tabPageBkOptions.Text = "Backup Settings";

                tabPageBkTLOptions.Controls.Add((Control)ctrlBkTLOptions);
                tabPageBkTLOptions.Text = "Backup Settings";

                tabPageBkVerifyOptions.Controls.Add((Control)ctrlBkVerifyOptions);
                tabPageBkVerifyOptions.Text = "Verification Settings";

                // The full page is added before rdFullBk is checked, so its CheckedChanged handler
                // finds the page present and returns after enabling the federated button; in the
                // other order the handler would add the page itself.
                this.tabOptions.TabPages.Add(tabPageBkOptions);
                this.rdFullBk.Checked = true;
            }
            catch (Exception)
            {
               
            }
        }

        /// <summary>
        /// Every later handler relies on the controls LoadControl creates here.
        /// </summary>
        private void SMSQLBkupDlg_Load(object sender, EventArgs e)
        {
            LoadControl();
        }

        /// <summary>
        /// Shows the full backup tab and enables the federated button. The early return also leaves
        /// the tabs alone when this button is being unchecked while its page is still showing.
        /// </summary>
        private void rdFullBk_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdFullBk.Checked)
            {
                this.btnAdvanced.Enabled = true;
            }
            if (this.tabOptions.TabPages.Contains(tabPageBkOptions))
                return;
            // Removing the other two pages before adding this one keeps exactly one page in
            // tabOptions.
            if (this.tabOptions.TabPages.Contains(tabPageBkTLOptions))
                this.tabOptions.TabPages.Remove(tabPageBkTLOptions);
            if (this.tabOptions.TabPages.Contains(tabPageBkVerifyOptions))
                this.tabOptions.TabPages.Remove(tabPageBkVerifyOptions);
            this.tabOptions.TabPages.Add(tabPageBkOptions);
            this.btnBk.Text = "Backup &Now...";
        }

        /// <summary>
        /// Same swap for the transaction log tab; the federated button stays enabled for log
        /// backups.
        /// </summary>
        private void rdTLBk_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdTLBk.Checked)
            {
                this.btnAdvanced.Enabled = true;
            }
            if (this.tabOptions.TabPages.Contains(tabPageBkTLOptions))
                return;
            if (this.tabOptions.TabPages.Contains(tabPageBkOptions))
                this.tabOptions.TabPages.Remove(tabPageBkOptions);
            if (this.tabOptions.TabPages.Contains(tabPageBkVerifyOptions))
                this.tabOptions.TabPages.Remove(tabPageBkVerifyOptions);
            this.tabOptions.TabPages.Add(tabPageBkTLOptions);
            this.btnBk.Text = "Backup &Now...";
        }

        /// <summary>
        /// Same swap for the verification tab; the federated button is disabled and the submit
        /// button reads "Verify Now...".
        /// </summary>
        private void rdVerifyBk_CheckedChanged(object sender, EventArgs e)
        {

            if (this.rdVerifyBk.Checked)
            {
                this.btnAdvanced.Enabled = false;
            }

            if (this.tabOptions.TabPages.Contains(tabPageBkVerifyOptions))
                return;
            if (this.tabOptions.TabPages.Contains(tabPageBkTLOptions))
                this.tabOptions.TabPages.Remove(tabPageBkTLOptions);
            if (this.tabOptions.TabPages.Contains(tabPageBkOptions))
                this.tabOptions.TabPages.Remove(tabPageBkOptions);
            this.tabOptions.TabPages.Add(tabPageBkVerifyOptions);
            this.btnBk.Text = "Verify &Now...";
        }

        /// <summary>
        /// Schedules the run instead of starting it: validates the visible tab, gathers data
        /// through GetBackStructure, fills an SMSQLJobInitializer with the values btnBk_Click gives
        /// its status dialog, and closes the form when ScheduleJob succeeds. Verification mode has
        /// no tab validation step here.
        /// </summary>
        private void btnSchedule_Click(object sender, EventArgs e)
        {
            try
            {
                bool bInputValid = true;
                //to validate the inputs.
                if (rdFullBk.Checked)
                {
                    // A full backup validates its own tab and, when a log backup should follow,
                    // the mark fields on the log tab as well.
                    bInputValid = ctrlBkOptions.ValidateInput();
                    if (bInputValid && ctrlBkOptions.chkTLbkAfterBk.Checked)
                        bInputValid = ctrlBkTLOptions.ValidateMarkInput();
                }
                else if (rdTLBk.Checked)
                {
                    bInputValid = ctrlBkTLOptions.ValidateInput();
                }

                if (bInputValid == false)
                {
                    return;
                }

                // Get the backup or verification structure
                if (!GetBackStructure())
                {
                    // This message comes after any message GetBackStructure or PreOnBackup showed
                    // themselves.
                    MessageBox.Show("Failed to get backup or verification data.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The mark is read from the log tab whenever one of its mark radio buttons is
                // checked, whatever the backup type.
                if (ctrlBkTLOptions.radioMarkName.Checked || ctrlBkTLOptions.radioDefaultMark.Checked)
                {
                    m_wszTLMark = ctrlBkTLOptions.txtMarkName.Text;
                    m_wszTLMarkDesc = ctrlBkTLOptions.txtMarkDescription.Text;
                }

                // Deletion options come from the tab of the chosen type, and verification uses the
                // library defaults; the first new instance is replaced in every branch.
                SmSqlDelOptions dOptions = new SmSqlDelOptions();
                if (rdFullBk.Checked)
                    dOptions = ctrlBkOptions.GetDeleteOptions();
                else if (rdTLBk.Checked)
                    dOptions = ctrlBkTLOptions.GetDeleteOptions();
                else
                    dOptions = SMSQLClientCommon.SmSqlDelOptions.GetDefaultDeleteOptions();

                // Each read of ArchiveInfo builds a new object from the current controls, so the
                // job gets the tab state at this moment.
                SMSQLJobInitializer job = new SMSQLJobInitializer(m_Agent);
                job.ArchiveInfo = this.ArchiveInfo;

                job.m_bFederated = m_bFederated;
                job.m_MaxGrpID = m_MaxGrpID;
                // For an availability group run the filter goes to the job and the mark fields are
                // cleared, so no mark is passed below.
                if (m_AGParameter != null && m_AGParameter.LstAGsName.Count > 0)
                {
                    job.m_AGParameter = m_AGParameter;
                    m_wszTLMark = string.Empty;
                    m_wszTLMarkDesc = string.Empty;
                }

                if (!string.IsNullOrEmpty(m_wszTLMark))
                    job.m_wszTLMark = m_wszTLMark;
                if (!string.IsNullOrEmpty(m_wszTLMarkDesc))
                    job.m_wszTLMarkDesc = m_wszTLMarkDesc;

                // GetUtmOptions must run before SetBackupStructure because it fills m_bNewUtm,
                // m_bUtmDays and m_fUtmKeep, which that call receives.
                GetUtmOptions();

                // The numeric type feeds three arguments: a flag for type 1, the verify checkbox
                // to use (the full tab's for 0, the log tab's otherwise) and a flag for type 2.
                job.SetBackupStructure(m_ctrlBkup.treeBkUp, ref m_pDBs, ref m_lstDBNodes,
                   dOptions.bDel, dOptions.bDelInExcess, (float)nSnapShot, (m_nBackType == 1) == true ? true : false,
                   (m_nBackType == 0) == true ? ctrlBkOptions.chkVerifybk.Checked : ctrlBkTLOptions.chkVerifyLogBk.Checked,
                   (m_nBackType == 2) == true ? true : false,
                   nRetentLevel,
                   m_bNewUtm,
                   m_bUtmDays,
                   m_fUtmKeep);

                // The remaining values come from GetBackStructure's helper call; the
                // log-after-backup flag is read from the full tab in every mode.
                job.SetBackupDataStructure2(ctrlBkOptions.chkTLbkAfterBk.Checked, bDBCCBefore, bDBCCAfter, bSnapshotSIF, fKeepSIFShot, bDelSIFSnapshot, bDelSIFSnapshotInExcess, bNoTruncated);

                // Verification runs use the verification run-command pair; both backup types share
                // the other pair.
                if ((int)EnumBackupType.VERIFY == m_nBackType)
                    job.SetBackupDataRunCmd(this.m_RunCmdPre_Verify, this.m_RunCmdPost_Verify);
                else
                    job.SetBackupDataRunCmd(this.m_RunCmdPre, this.m_RunCmdPost);

                job.SetBackupDataStructure4(bUpdateMirror, this.m_bVerifyMirrored);
                // Copy-only comes from the full tab only for type 0 and from the log tab only for
                // type 1; false is passed otherwise.
                job.SetBackupDataStructure5(m_nBackType == 0 ? ctrlBkOptions.chkBoxCopyOnly.Checked : false, enBackupToShareOption, m_nBackType == 1 ? ctrlBkTLOptions.chkBoxCopyOnly.Checked : false, m_bShDelLogs, m_nShRetain, m_fShRetainDays, m_bShDayBasedRentention);

                // When ScheduleJob returns false the form stays open and this method shows
                // nothing.
                if (job.ScheduleJob())
                {
                    MessageBox.Show("Scheduled job created successfully", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Close();
                }


            }
            catch (FaultException<SmException> )
            {
                // Service faults and other exceptions end the click here without a message.
                return;
            }
            catch (Exception )
            {
                return;
            }
        }
        /// <summary>
        /// Opens the run-command dialog for backup or verification commands, seeds its run flags
        /// and, on OK, replaces the matching pair and refreshes the summary text. The test (eOp
        /// &amp; X) == eOp holds when every bit set in eOp is also set in X: eOp equal to
        /// EXEC_BACKUP passes the first test, and an eOp of zero would pass both.
        /// </summary>
        public void btnRunCmdCfg_ClickCommon(object sender, EventArgs e, EnumOp eOp)
        {
            try{
            SMSQLRunCmdDlg dlg = new SMSQLRunCmdDlg(m_Agent, false, eOp);

            if ((eOp & (EnumOp)SMSQLRunCmd.EnumRunCmd.EXEC_BACKUP) == eOp)
            {
                // Only the m_bRun flags are copied into the dialog's objects.
                dlg.m_RunCmdPre.m_bRun = this.m_RunCmdPre.m_bRun;
                dlg.m_RunCmdPost.m_bRun = this.m_RunCmdPost.m_bRun;
            }
            if ((eOp & (EnumOp)SMSQLRunCmd.EnumRunCmd.EXEC_VERIFY) == eOp)
            {
                dlg.m_RunCmdPre.m_bRun = this.m_RunCmdPre_Verify.m_bRun;
                dlg.m_RunCmdPost.m_bRun = this.m_RunCmdPost_Verify.m_bRun;
            }

            DialogResult rt = dlg.ShowDialog();
            if (rt == DialogResult.OK)
            {
                if ((eOp & (EnumOp)SMSQLRunCmd.EnumRunCmd.EXEC_BACKUP) == eOp)
                {
                    // The dialog's objects replace the form's references, and the same summary
                    // goes to both the full and the log tab because those two tabs share this
                    // pair.
                    this.m_RunCmdPre = dlg.m_RunCmdPre;
                    this.m_RunCmdPost = dlg.m_RunCmdPost;
                    string strRunCmdSummary = SMSQLClientCommon.SMSQLRunCmd.GetSummary(m_RunCmdPre, m_RunCmdPost);
                    ctrlBkOptions.txtRunCmd.Text = strRunCmdSummary;
                    ctrlBkTLOptions.txtRunCmd.Text = strRunCmdSummary;
                }

                if ((eOp & (EnumOp)SMSQLRunCmd.EnumRunCmd.EXEC_VERIFY) == eOp)
                {
                    // Verification commands have their own pair, with a summary shown only on the
                    // verification tab.
                    this.m_RunCmdPre_Verify = dlg.m_RunCmdPre;
                    this.m_RunCmdPost_Verify = dlg.m_RunCmdPost;
                    string strRunCmdSummaryVerify = SMSQLClientCommon.SMSQLRunCmd.GetSummary(m_RunCmdPre_Verify, m_RunCmdPost_Verify);
                    ctrlBkVerifyOptions.txtRunCmd.Text = strRunCmdSummaryVerify;
                }
            }
}
            catch (Exception ex)
            {
                // Any error is reported as a warning through the shared handler.
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An Error occured while processing the run command options.", ex, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return; 
            }       
        }

        /// <summary>
        /// Sets the backup type, validates the retention count into nShot and saves it to the
        /// client registry, checks the verification server settings, warns about oversized
        /// instances and partial mirroring, then runs helper checks on the selected nodes. Returns
        /// false after a message or a declined prompt.
        /// </summary>
        private bool PreOnBackup(ref double nShot)
        {
            // Without instance data nothing can be backed up, so the method stops before it reads
            // the tabs.
            if (m_pDBs == null)
            {
                MessageBox.Show("SnapManager for SQL Server failed to detect any Data WELDEFEN LUNs connected to this computer. Databases cannot be backed up on this computer. "
                    , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // The type starts as full; the log and verify buttons override it, in that order.
            m_nBackType = (int)EnumBackupType.FULL;
            if (rdTLBk.Checked)
                m_nBackType = (int)EnumBackupType.TRANLOG;
            else if (rdVerifyBk.Checked)
                m_nBackType = (int)EnumBackupType.VERIFY;

            if (m_nBackType == (int)EnumBackupType.FULL)    //- for full backup
            {
                if (ctrlBkOptions.chkDelOldBk.Checked)
                {
                    if (ctrlBkOptions.radioInExcessOf.Checked)
                    {
                        // The count-based value comes from the combo selection and must lie in
                        // 1..FILER_MAX_SNAPSHOT; for example a selected "8" gives 8.0, which
                        // passes when the maximum is at least 8.
                        nShot = Convert.ToDouble(ctrlBkOptions.cmdExcess.SelectedItem);
                        if (nShot > SMSQLKeyStrings.FILER_MAX_SNAPSHOT || nShot < 1)
                        {
                            MessageBox.Show("Invalid number of Snapshot copies to retain after backup."
                                , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                    else
                    {
                        nShot = Convert.ToDouble(ctrlBkOptions.cmdOlderThan.Text);
                        if (nShot < 0)
                        {
                            MessageBox.Show("Invalid number of Snapshot copies to retain after the backup."
                                , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                }

                // When deletion is unchecked, nShot still holds the value the caller passed and
                // that value is saved. The cast drops any fraction, so 2.5 is saved as 2.
                uint nKeepInExcess = (uint)nShot;
                // Save to registry
                if (ctrlBkOptions.radioInExcessOf.Checked)
                {
                    // Option 0 marks count-based deletion and writes the count key; option 1 marks
                    // age-based deletion and writes the older-than key, so only one of the two
                    // keys changes per run.
                    SmSqlGuiConfig.SetClientRegistrySetting(SMSQLKeyStrings.CLIENT_DELETE_BACKUPS_OPTION, 0);
                    SmSqlGuiConfig.SetClientRegistrySetting(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY, nKeepInExcess);
                }
                else
                {
                    SmSqlGuiConfig.SetClientRegistrySetting(SMSQLKeyStrings.CLIENT_DELETE_BACKUPS_OPTION, 1);
                    SmSqlGuiConfig.SetClientRegistrySetting(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPOLDER_KEY, nKeepInExcess);
                }

                // Copy-only is saved as 1 or 0 under the same key for full and log backups.
                SmSqlGuiConfig.SetClientRegistrySetting(SMSQLKeyStrings.CLIENT_COPY_ONLY_BACKUP_OPTION,
                                                    (ctrlBkOptions.chkBoxCopyOnly.Checked) ? (uint)1 : (uint)0);

            }
            if (m_nBackType == (int)EnumBackupType.TRANLOG)
            {
                if (this.ctrlBkTLOptions.chkDeleteLogBk.Checked)
                {
                    if (this.ctrlBkTLOptions.radioInExcessOf.Checked)
                    {
                        // Log backups repeat the full backup checks against the log tab's controls
                        // and save under the log keys.
                        nShot = Convert.ToDouble(this.ctrlBkTLOptions.cmbDelExcess.SelectedItem);
                        if (nShot > SMSQLClientCommon.SMSQLKeyStringsBase.FILER_MAX_SNAPSHOT || nShot < 1)
                        {
                            MessageBox.Show("Invalid number of transaction log Snapshot copies to retain while creating a backup."
                                , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                    else
                    {
                        nShot = Convert.ToDouble(this.ctrlBkTLOptions.cmdOlderThan.Text);
                        if (nShot < 0)
                        {
                            MessageBox.Show("Invalid number of transaction log Snapshot copies to retain while creating a backup."
                                , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                }

                uint nKeepInExcess = (uint)nShot;

                // Save to registry
                if (this.ctrlBkTLOptions.radioInExcessOf.Checked)
                {
                    SmSqlGuiConfig.SetClientRegistrySetting(SMSQLKeyStrings.CLIENT_DELETE_LOG_BACKUPS_OPTION, 0);
                    SmSqlGuiConfig.SetClientRegistrySetting(SMSQLKeyStrings.CLIENT_DELLOGSNAP_KEEPNUM_KEY, nKeepInExcess);
                }
                else
                {
                    SmSqlGuiConfig.SetClientRegistrySetting(SMSQLKeyStrings.CLIENT_DELETE_LOG_BACKUPS_OPTION, 1);
                    SmSqlGuiConfig.SetClientRegistrySetting(SMSQLKeyStrings.CLIENT_DELLOGSNAP_KEEPOLDER_KEY, nKeepInExcess);
                }

                SmSqlGuiConfig.SetClientRegistrySetting(SMSQLKeyStrings.CLIENT_COPY_ONLY_BACKUP_OPTION,
                                                    (ctrlBkTLOptions.chkBoxCopyOnly.Checked) ? (uint)1 : (uint)0);

            }
            if (m_nBackType == ((int)EnumBackupType.VERIFY))
            {
                // The verification count must be in 1..FILER_MAX_SNAPSHOT; the message calls it
                // the number of snapshot copies to verify.
                nShot = Convert.ToInt32(this.ctrlBkVerifyOptions.cmbVerify.SelectedItem);
                if (nShot > SMSQLKeyStrings.FILER_MAX_SNAPSHOT || nShot < 1)
                {
                    MessageBox.Show("Invalid number of Snapshot copies to verify."
                        , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                uint nDbccOnlyNum = (uint)nShot;
                SmSqlGuiConfig.SetClientRegistrySetting(SMSQLKeyStrings.CLIENT_DBCCONLY_NUM_KEY, nDbccOnlyNum);
            }

            // A verification server is needed for a full backup with verify checked or for a
            // verification run. An empty server name, or no password without Windows
            // authentication, leads to SetVerificationSettings; if that fails the run stops, and
            // if it succeeds the run goes on.
            if ((((m_nBackType == ((int)EnumBackupType.FULL)) && ctrlBkOptions.chkVerifybk.Checked) || (m_nBackType == ((int)EnumBackupType.VERIFY))))
            {
                if (m_Agent.m_Data.m_strMountSvrName == "")
                {
                    MessageBox.Show("Select a server instance that acts as a database verification server.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    if (!m_Agent.SetVerificationSettings())
                    {
                        MessageBox.Show("Verification setting is not saved.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
                else if (!m_Agent.m_Data.m_bMountNTAuth && string.IsNullOrEmpty(m_Agent.m_Data.m_strMountPasswd))
                {
                    MessageBox.Show("Provide a password the server that performs the database verification operations.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    if (!m_Agent.SetVerificationSettings())
                    {
                        MessageBox.Show("Verification setting is not saved.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }

                // GetDBCCOptionString sets anyInstance; when it comes back true, the warning about
                // leaving databases attached must be answered Yes.
                bool anyInstance = false;
                String output = "";
                SMSQLClientCommon.SMConfigBase.GetDBCCOptionString(ref output, ref anyInstance);
                if (anyInstance)
                {
                    if (MessageBox.Show("WARNING: Because the DBCC option \"Leave database attached after verification\" is selected, SnapManager will leave the database attached and snapshot LUNs mounted after the DBCC CHECKDB operation completes. Unless you explicitly detach the database and dismount the Snapshot LUNs after this operation completes, subsequent backup operations on this database will encounter busy Snapshot copies.\n\nAre you sure you want to continue?"
		                                                                , SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) 
                    { 
                        return false; 
                    }
                }
            }

            // Sums filegroup counts over all instances into nDbCnt, and then adds 10; for example
            // instances with 3 and 4 filegroups give 17. An instance reporting 65535 or more
            // databases first needs a Yes.
            int nDbCnt = 0, nInstDb, nFile;
            for (nInstDb = 0; nInstDb < m_pDBs.cInstances; nInstDb++)
            {
                if (m_pDBs.pDbs[nInstDb].cDBs >= 65535)
                {
                    string strMsg = string.Format("WARNING: There are {0} databases on server instance {1}. " +
                        "\nThe number of databases on this server exceeds the maximum " +
                        "number of databases supported by this version of the " +
                        "SnapManager for SQL Server. Unexpected error may occur if you " +
                        "continue to use SnapManager for SQL Server before reducing the " +
                        "number of the databases on this server.\n\nContinue?",
                        m_pDBs.pDbs[nInstDb].cDBs, m_pDBs.pDbs[nInstDb].wszServer);
                    if (MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) != DialogResult.Yes)
                    {
                        return false;
                    }
                }

                int nCurrDB = 0;
                for (nFile = 0; nFile < (int)m_pDBs.pDbs[nInstDb].cDBs; nFile++)
                {
                    nCurrDB += (int)m_pDBs.pDbs[nInstDb].pDb[nFile].cFGs;
                }

                nDbCnt += nCurrDB;
            }

            // For Operation in progress dlg
            nDbCnt += 10;

            // Mirror flags are raised from whichever tab matches the type; this method only ever
            // sets them to true, and GetBackStructure then overwrites bUpdateMirror from the
            // checkbox.
            m_nSelected = 0;   //- index selected DB

            if (m_nBackType == ((int)EnumBackupType.FULL))     //- for full backup
            {
                if (ctrlBkOptions.chkUpdateSnapMirror.Checked)
                    bUpdateMirror = true;

                if (ctrlBkOptions.chkSnapMirrorVerify.Checked)
                    m_bVerifyMirrored = true;
            }
            else if (m_nBackType == ((int)EnumBackupType.TRANLOG))
            {
                if (ctrlBkTLOptions.chkUpdateSnapMirror.Checked)
                    bUpdateMirror = true;
            }
            else if (m_nBackType == ((int)EnumBackupType.VERIFY))
            {
                if (ctrlBkVerifyOptions.chkUpdateSnapMirror.Checked)
                    bUpdateMirror = true;

                if (ctrlBkVerifyOptions.chkSnapMirrorVerify.Checked)
                    m_bVerifyMirrored = true;
            }
            // The partial-mirror check runs only when names are selected and a mirror update is
            // requested; the helper gets the node list by reference.
            Boolean partialMirror = false;
            if (m_lstSelDBs.Count > 0 && bUpdateMirror)
            {
                partialMirror = SMSQLBackUpHelper.CheckSnapMirror(ref m_lstDBNodes);
            }
            if (partialMirror)
            {
                // A non-zero registry value suppresses this warning; otherwise the user must
                // answer Yes.
                Boolean bNoWarnPartialMirror = Convert.ToBoolean(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_NOWARN_PARTIAL_MIRROR));
                if (!bNoWarnPartialMirror)
                {
                    string message = "Warning: Not all the LUNs that are selected for back up or verification are configured for SnapMirror replication.\n\nYou should configure SnapMirror replication for all the LUNs hosting SQL Server databases and the SnapManager SnapInfo directory.\n\nContinue?";
                    if (MessageBox.Show(message, SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                        return false;
                }
            }

            /* Check requirements for the selected databases */

            // Check master Db backup set
            if (!SMSQLBackUpHelper.IsSelectedBackupSetsOK(ref m_pDBs, ref m_lstDBNodes, ref m_Agent.m_Data.m_pVldList))
                return false;

            // Type-specific helper checks: log backups stop when the simple recovery mode check
            // reports false, and verification runs stop when the stream-based database check
            // reports false.
            if (m_nBackType == ((int)EnumBackupType.TRANLOG) &&
                !SMSQLBackUpHelper.CheckLogBackupSimpleMode(ref m_pDBs, ref m_lstDBNodes)) 
                return false;

            if (m_nBackType == ((int)EnumBackupType.VERIFY) &&
                !SMSQLBackUpHelper.CheckStreamBasedDatabaseForVerification(ref m_pDBs, ref m_lstDBNodes))
                return false;

            // Bug 7108 : check verification versions against backup versions
            if ((((m_nBackType == ((int)EnumBackupType.FULL)) && ctrlBkOptions.chkVerifybk.Checked) || (m_nBackType == ((int)EnumBackupType.VERIFY))))
            {
                // Versions of the backed-up databases are checked against the verification server
                // only when verification will run.
                if (!SMSQLBackUpHelper.CheckBackDbWithVerifyServerVersion(ref m_pDBs, ref m_lstDBNodes, ref m_Agent))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Fills the three retention fields. Values set in the option control win; when both are -1
        /// the client registry decides: option 0 keeps a backup count (8 if absent), 1 keeps days
        /// ("7" if absent, with 0 or less made 3) and 2 keeps FILER_MAX_SNAPSHOT backups. When both
        /// are set, or the option is unknown, a message is shown and the method returns while the
        /// callers go on.
        /// </summary>
        private void GetUtmOptions()
        {
            //Retention type for UTM

            if (ctrlBkOptions.m_fUtmDays != -1 && ctrlBkOptions.m_nUtmBkups != -1)
            {
                MessageBox.Show("Error : Please choose either Day based or No of Backups based UTM retention. "
                    , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // With exactly one value set, days are tested first; for example m_nUtmBkups 5 with
            // days -1 gives m_bUtmDays false and m_fUtmKeep 5.
            if ((ctrlBkOptions.m_fUtmDays != -1) || (ctrlBkOptions.m_nUtmBkups != -1))
            {
                m_bNewUtm = true;
                if (ctrlBkOptions.m_fUtmDays != -1)
                {
                    m_bUtmDays = true;
                    m_fUtmKeep = ctrlBkOptions.m_fUtmDays;
                }
                else
                {
                    m_bUtmDays = false;
                    m_fUtmKeep = ctrlBkOptions.m_nUtmBkups;
                }
            }
            else
            {
                //All options are -1 , the dialog has been invoked without user modifying UTM options
                //Check registry for values
                m_bNewUtm = true;
                // The option is 1 (day based) when the value is absent from the client key under
                // local machine.
                uint ksUtmOpt = 1;

                Microsoft.Win32.RegistryKey regKeyInst = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SMSQLKeyStrings.CLIENT_KEY);
                // The presence test reads the local machine key directly, but the value itself is
                // read through the config helper for the agent's server.
                if (regKeyInst.GetValue(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY) != null)
                    ksUtmOpt = SmSqlGuiConfig.GetClientRegistryDWordSetting(m_Agent.m_strServer, SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY);

                if (ksUtmOpt == 0)
                {
                    int nKeepUtm = 8;
                    uint tempNumKeep = 8;

                    if (regKeyInst.GetValue(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY) != null)
                        tempNumKeep = SmSqlGuiConfig.GetClientRegistryDWordSetting(m_Agent.m_strServer, SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY);

                    // The count is 8 when the value is absent; a value that is present is cast to
                    // int as it is.
                    if (tempNumKeep >= 0) nKeepUtm = (int)tempNumKeep;

                    m_bUtmDays = false;
                    m_fUtmKeep = nKeepUtm;
                }
                else if (ksUtmOpt == 1)   //- day based
                {
                    string strDataArr = "7";
                    string data = null;

                    if (regKeyInst.GetValue(SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY) != null)
                        data = SmSqlGuiConfig.GetCfgSetting(m_Agent.m_strServer, SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY);

                    if (data != null)
                        strDataArr = data;

                    // A stored "2.5" gives 2.5 days and "0" or a negative value becomes 3; text
                    // that is not a number throws out of this method into the caller's catch.
                    double day = Convert.ToDouble(strDataArr);
                    if (day <= 0) day = 3;
                    m_bUtmDays = true;
                    m_fUtmKeep = (float)day;
                }
                else if (ksUtmOpt == 2)
                {
                    m_bUtmDays = false;
                    m_fUtmKeep = SMSQLClientCommon.SMSQLKeyStringsBase.FILER_MAX_SNAPSHOT;
                }
                else
                {
                    MessageBox.Show("Error : Please choose either Day based or No of Backups based UTM retention. "
                        , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
        }
        
        /// <summary>
        /// Collects everything a run needs: checks for selected nodes, appends their names to
        /// m_lstSelDBs, runs PreOnBackup, gets the snapshot info, DBCC, truncation and share
        /// settings from the helper, refreshes the mirror flag and picks the retention level.
        /// Returns true only when all of these succeed; an exception gives false with no message.
        /// </summary>
        private bool GetBackStructure() 
        {
            try
            {
                if (m_lstDBNodes == null || m_lstDBNodes.Count == 0)
                {
                    MessageBox.Show(this, SMSQLResource.MSG_NOSGSSEL, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                foreach (TreeNode node in m_lstDBNodes)
                {
                    // Each node's Tag must be an SMNode whose data is a dictionary holding "DATA";
                    // otherwise the lookup throws and the method returns false.
                    SmSqlDatabase db = (((Dictionary<object, object>)(node.Tag as SMNode).m_Data)["DATA"] as SmSqlDatabase);
                    m_lstSelDBs.Add(db.wszDbName);
                }

                // nSnapShot receives the retention count PreOnBackup validated and is later passed
                // on as a float.
                if(PreOnBackup(ref nSnapShot))
                {
                    // The list is checked again because PreOnBackup passes it by reference to
                    // helpers.
                    if (m_lstDBNodes.Count > 0)
                    {
                        // The helper fills the SIF, DBCC, truncation and share fields by reference
                        // and bDelSIFSnapshotInExcess through out; a false result stops the run.
                        if (!SMSQLBackUpHelper.CheckAndGetOtherBackupParmaters(ref bNoTruncated, ref bSnapshotSIF, ref bDelSIFSnapshot, ref fKeepSIFShot, ref bDBCCBefore, ref bDBCCAfter, m_nBackType, ctrlBkOptions.chkTLbkAfterBk.Checked,
                                            out bDelSIFSnapshotInExcess, ref enBackupToShareOption, ref m_bShDelLogs, ref m_nShRetain, ref m_fShRetainDays, ref m_bShDayBasedRentention))
                            return false;
                        //Take the case of PreOnBackup giving different values 
                        //for selection bases option : Transaction log only backup
                        if (m_nBackType == (int)EnumBackupType.FULL)
                            bUpdateMirror = ctrlBkOptions.chkUpdateSnapMirror.Checked;
                        else if (m_nBackType == (int)EnumBackupType.TRANLOG)
                            bUpdateMirror = ctrlBkTLOptions.chkUpdateSnapMirror.Checked;
                        else if (m_nBackType == (int)EnumBackupType.VERIFY)
                            bUpdateMirror = ctrlBkVerifyOptions.chkUpdateSnapMirror.Checked;

                        // Full and verification runs need a management group; its combo index
                        // picks the matching entry of the control's m_iRetentArray, for example
                        // index 1 gives m_iRetentArray[1] cast to EnumRetentionType.
                        if(  m_nBackType == (int)EnumBackupType.FULL)
                        {
                            int nIndex = ctrlBkOptions.cmbBkMgmtGrp.SelectedIndex;
                            if (nIndex == -1)
                            {
                                MessageBox.Show("Select a backup management group.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                            nRetentLevel = (EnumRetentionType)ctrlBkOptions.m_iRetentArray[ctrlBkOptions.cmbBkMgmtGrp.SelectedIndex];
                        }
                        else if (m_nBackType == (int)EnumBackupType.VERIFY)
                        {
                            int nIndex = ctrlBkVerifyOptions.cmdBkMgmtGrp.SelectedIndex;
                            if (nIndex == -1)
                            {
                                MessageBox.Show("Select a backup management group.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                            nRetentLevel = (EnumRetentionType)ctrlBkVerifyOptions.m_iRetentArray[ctrlBkVerifyOptions.cmdBkMgmtGrp.SelectedIndex];
                        }
                    }
                    else
                    {
                        MessageBox.Show("Select a database to backup.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts the run now: it stops while another operation is active on the agent's server,
        /// closes any earlier status dialog, validates, runs GetBackStructure, handles the archive
        /// prompts, fills a new SMSQLStatusDlg and shows it without blocking this form. A job
        /// initializer receives the same values only to build the cmdlet text given to the status
        /// dialog.
        /// </summary>
        private void btnBk_Click(object sender, EventArgs e)
        {

            // To validate the input. 
            try
            {
                if (SMSQLActiveOperations.IsActive(m_Agent.m_strServer))
                {
                    MessageBox.Show("Complete the existing operation before you start the backup operation."
                                        , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }


                #region Check Currently active operation dlg
                {
                    try
                    {
                        // An earlier status dialog from this form is closed first; errors while
                        // closing it are ignored, so a new run can still start.
                        if (m_pDlg != null)
                        {
                            m_pDlg.Close();
                            m_pDlg = null;
                        }
                    }
                    catch (Exception)
                    {

                    }
                    catch
                    {

                    }
                }
                #endregion
                // Same validation as in btnSchedule_Click; verification runs have no step here.
                bool bInputValid= true;
                if (rdFullBk.Checked)
                {
                    bInputValid = ctrlBkOptions.ValidateInput();
                    if(bInputValid && ctrlBkOptions.chkTLbkAfterBk.Checked)
                        bInputValid = ctrlBkTLOptions.ValidateMarkInput();
                }
                else if (rdTLBk.Checked)
                {
                    bInputValid = ctrlBkTLOptions.ValidateInput();
                }
                
                if (bInputValid == false)
                    return;

                if (ctrlBkTLOptions.radioMarkName.Checked || ctrlBkTLOptions.radioDefaultMark.Checked)
                {
                    m_wszTLMark = ctrlBkTLOptions.txtMarkName.Text;
                    m_wszTLMarkDesc = ctrlBkTLOptions.txtMarkDescription.Text;
                }

                if (GetBackStructure())
                {
                    // The status dialog is created only after every check passed, and it receives
                    // the federated state and its own ArchiveInfo object.
                    m_pDlg = new SMSQLStatusDlg(m_Agent);
                    m_pDlg.m_bFederated = m_bFederated;
                    m_pDlg.ArchiveInfo = this.ArchiveInfo;

                    // Archive prompts apply only to full backups with archiving on. When the
                    // client registry says recent-backup naming is in use, Yes switches to unique
                    // naming, No turns archiving and archive verification off and clears the tab
                    // options, and Cancel ends the click.
                    if (m_pDlg.ArchiveInfo != null && rdFullBk.Checked && m_pDlg.ArchiveInfo.bArchive == true)
                    {
                        Boolean bUseRecentBk = Convert.ToBoolean(SmSqlGuiConfig.GetClientRegistryDWordSetting(SMSQLKeyStrings.CLIENT_KEY_BACKUP_USERECENT));

                        if (bUseRecentBk == true)
                        {
                            DialogResult result1 = MessageBox.Show("You select to archive backup to secondary storage with the generic naming convention, that is not supported by SnapManager for SQL Server.\n\nContinue to archive backup to secondary storage?\n\nSelect 'Yes' to continue to archive backup to secondary storage with the unique naming convention;\nSelect 'No' to disable the backup archive operation and continue backup with the generic naming convention;\nSelect 'Cancel' to cancel the operation. You can use 'Backup Settings' from the Actions pane to change the default backup naming convention.",
                                                                        Resources.SMSQLResources.MSG_TITLE,
                                                                        MessageBoxButtons.YesNoCancel,
                                                                        MessageBoxIcon.Warning);
                            if (result1 == DialogResult.No)
                            {
                                // These changes go to the status dialog's ArchiveInfo; the job
                                // below builds a fresh ArchiveInfo from the controls after
                                // ClearArchivalOptions has run.
                                ctrlBkOptions.ClearArchivalOptions();
                                m_pDlg.ArchiveInfo.bArchive = false;
                                m_pDlg.ArchiveInfo.bVerifyOnArchive = false;
                            }
                            else if (result1 == DialogResult.Yes)
                            {
                                m_pDlg.ArchiveInfo.bChangeToUniqueNaming = true;
                            }
                            else
                            {
                                //Cancel
                                return;
                            }
                        }
                        // Hourly remote retention on databases with a data set enabled needs
                        // confirmation; No ends the click.
                        if (m_pDlg.ArchiveInfo.retentionRemote == EnumRemoteRetentionType.HOURLY && SmSqlCommonHelper.IsDataSetEnabledOnAnyDatabase(SMSQLBackupTree.GetDbInfo(m_lstDBNodes)))
                        {
                            DialogResult result2 = MessageBox.Show("You select to archive backups to a secondary storage using \"Hourly\" remote backup management group (retention type). By default, Protection Manager has a retention time of 0 hours and 0 minutes for \"Hourly\" backup. The hourly archived backups are deleted the next time the Protection Manager monitoring service runs.\n\nIf you do want to use \"Hourly\" backup retention, modify the policy to preserve hourly backup using Protection Manager.\n\nContinue to archive backup to secondary storage using \"Hourly\" backup retention?",
                                                                            Resources.SMSQLResources.MSG_TITLE,
                                                                            MessageBoxButtons.YesNo,
                                                                            MessageBoxIcon.Warning);
                            if (result2 == DialogResult.No)
                            {
                                return;
                            }
                        }
                    }

                    // Deletion options are chosen as in btnSchedule_Click.
                    SmSqlDelOptions dOptions = new SmSqlDelOptions();
                    if (rdFullBk.Checked)
                        dOptions = ctrlBkOptions.GetDeleteOptions();
                    else if (rdTLBk.Checked)
                        dOptions = ctrlBkTLOptions.GetDeleteOptions();
                    else
                        dOptions = SMSQLClientCommon.SmSqlDelOptions.GetDefaultDeleteOptions();

                    // The dialog gets its type and this form as launcher before any backup data is
                    // copied into it.
                    m_pDlg.SetType((uint)EnumDialogType.TYPE_BACKUP);
                    m_pDlg.m_Launch = this;

                    if (!string.IsNullOrEmpty(m_wszTLMark))
                        m_pDlg.m_wszTLMark = m_wszTLMark;
                    if (!string.IsNullOrEmpty(m_wszTLMarkDesc))
                        m_pDlg.m_wszTLMarkDesc = m_wszTLMarkDesc;

                    // GetUtmOptions fills the retention fields the next call receives, so it has
                    // to stay in front of it.
                    GetUtmOptions();
                    #region
                    // Arguments match the job call in btnSchedule_Click: types 1 and 2 become
                    // flags, 0 picks the full tab's verify checkbox and any other type the log
                    // tab's.
                    m_pDlg.SetBackupStructure(ref m_pDBs, ref m_lstDBNodes,
                        dOptions.bDel, dOptions.bDelInExcess, (float)nSnapShot, (m_nBackType == 1) == true ? true : false,
                        (m_nBackType == 0) == true ? ctrlBkOptions.chkVerifybk.Checked : ctrlBkTLOptions.chkVerifyLogBk.Checked, 
                        (m_nBackType == 2) == true ? true : false,
                        nRetentLevel,
                        m_bNewUtm, //True only if user had used the UTM series code
                        m_bUtmDays,
                        m_fUtmKeep);
                    #endregion

                    m_pDlg.SetBackupDataStructure2(ctrlBkOptions.chkTLbkAfterBk.Checked, bDBCCBefore, bDBCCAfter, bSnapshotSIF, fKeepSIFShot, bDelSIFSnapshot, bDelSIFSnapshotInExcess, bNoTruncated);
                    if ((int)EnumBackupType.VERIFY == m_nBackType)
                        m_pDlg.SetBackupDataRunCmd(this.m_RunCmdPre_Verify, this.m_RunCmdPost_Verify);
                    else
                        m_pDlg.SetBackupDataRunCmd(this.m_RunCmdPre, this.m_RunCmdPost);

                    m_pDlg.SetBackupDataStructure4(bUpdateMirror, this.m_bVerifyMirrored);
                    m_pDlg.SetBackupDataStructure5(m_nBackType == 0 ? ctrlBkOptions.chkBoxCopyOnly.Checked : false, enBackupToShareOption, m_nBackType == 1 ? ctrlBkTLOptions.chkBoxCopyOnly.Checked : false, m_bShDelLogs, m_nShRetain, m_fShRetainDays, m_bShDayBasedRentention);

                    // The AG filter, possibly null, is handed to the status dialog as it is.
                    m_pDlg.AGParameter = AGParameter;


                    SMSQLJobInitializer job = new SMSQLJobInitializer(m_Agent);
                    job.ArchiveInfo = this.ArchiveInfo;
                 
                    job.m_bFederated = m_bFederated;
                    job.m_MaxGrpID = m_MaxGrpID;
                    // For an AG run the mark fields are cleared here, after the status dialog has
                    // already taken them above, so only the job sees them empty.
                    if (m_AGParameter != null && m_AGParameter.LstAGsName.Count > 0)
                    {
                        job.m_AGParameter = m_AGParameter;
                        m_wszTLMark = string.Empty;
                        m_wszTLMarkDesc = string.Empty;
                    }

                    if (!string.IsNullOrEmpty(m_wszTLMark))
                        job.m_wszTLMark = m_wszTLMark;
                    if (!string.IsNullOrEmpty(m_wszTLMarkDesc))
                        job.m_wszTLMarkDesc = m_wszTLMarkDesc;
                    job.SetBackupStructure(m_ctrlBkup.treeBkUp, ref m_pDBs, ref m_lstDBNodes,
                            dOptions.bDel, dOptions.bDelInExcess, (float)nSnapShot, (m_nBackType == 1) == true ? true : false,
                            (m_nBackType == 0) == true ? ctrlBkOptions.chkVerifybk.Checked : ctrlBkTLOptions.chkVerifyLogBk.Checked, 
                            (m_nBackType == 2) == true ? true : false,
                            nRetentLevel,
                            m_bNewUtm, //True only if user had used the UTM series code
                            m_bUtmDays,
                            m_fUtmKeep);

                    job.SetBackupDataStructure2(ctrlBkOptions.chkTLbkAfterBk.Checked, bDBCCBefore, bDBCCAfter, bSnapshotSIF, fKeepSIFShot, bDelSIFSnapshot, bDelSIFSnapshotInExcess, bNoTruncated);
                    if ((int)EnumBackupType.VERIFY == m_nBackType)
                        job.SetBackupDataRunCmd(this.m_RunCmdPre_Verify, this.m_RunCmdPost_Verify);
                    else
                        job.SetBackupDataRunCmd(this.m_RunCmdPre, this.m_RunCmdPost);

                    job.SetBackupDataStructure4(bUpdateMirror, this.m_bVerifyMirrored);
                    job.SetBackupDataStructure5(m_nBackType == 0 ? ctrlBkOptions.chkBoxCopyOnly.Checked : false, enBackupToShareOption, m_nBackType == 1 ? ctrlBkTLOptions.chkBoxCopyOnly.Checked : false, m_bShDelLogs, m_nShRetain, m_fShRetainDays, m_bShDayBasedRentention);
                    // Only the cmdlet string is taken from the job; ScheduleJob is not called in
                    // this path.
                    job.GetStrcmdlet(true);
                    m_strCmdLet = job.m_strCmdLet;
                    m_pDlg.strCmdLet = m_strCmdLet;

                    // Show does not block, so this form stays usable while the status dialog runs;
                    // a later click closes that dialog once no operation is active.
                    m_pDlg.Show();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported as warnings through the shared handler.
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An error occured while processing the backup input information.", ex, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;
            }
            catch
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An error occured while processing the backup input information.", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;
            }
        }
        /// <summary>
        /// Opens the federated options dialog. AGParameter is cleared first, so an AG selection is
        /// dropped even if the dialog is cancelled. On OK the display list is replaced; if nodes
        /// came back the form switches to federated mode, forces the default mark on the log tab,
        /// replaces m_lstDBNodes and rebuilds m_pDBs from the dialog's server data.
        /// </summary>
        void btnAdvanced_Click(Object sender, EventArgs e)
        {
            try
            {
                AGParameter = null;

                // The last argument is the inverse of the current federated state.
                SMSQLBkupAdvOptions advDlg = new SMSQLBkupAdvOptions(m_Agent, m_Provider, m_lstDBNodes, !m_bFederated);

                if (advDlg.ShowDialog() != DialogResult.OK)
                    return;

                m_lstDisplayDbs = advDlg.m_lstDisplayDbs;
                lstDBs.DataSource = advDlg.m_lstDisplayDbs;

                if (advDlg.m_lstDBNodes.Count > 0)
                {
                    m_bFederated = true;
                    m_MaxGrpID = advDlg.m_MaxGrpID;
                    ctrlBkTLOptions.groupMarkingTransactionOptions.Enabled = m_bFederated ? true : false;
                    if (m_bFederated)
                    {
                        ctrlBkTLOptions.radioDefaultMark.Checked = true;
                        ctrlBkTLOptions.txtMarkDescription.Enabled = false;
                        ctrlBkTLOptions.txtMarkName.Enabled = false;
                    }
                    m_lstDBNodes = advDlg.m_lstDBNodes;
                    // The new instance set holds m_cInstances database sets from the dialog, keeps
                    // the original host name and uses a job limit of 255.
                    SmSqlInstances pDBs = new SmSqlInstances();
                    if (null == pDBs)
                        throw new System.Exception("Out of memory");

                    pDBs.cInstances = advDlg.m_cInstances;
                    pDBs.pDbs = new SmSqlDatabases[pDBs.cInstances];

                    if (null == pDBs.pDbs)
                        throw new System.Exception("Out of memory");

                    for (int nInsIdx = 0; nInsIdx < pDBs.cInstances; nInsIdx++)
                        pDBs.pDbs[nInsIdx] = new SmSqlDatabases();

                    for (int nInsIdx = 0; nInsIdx < advDlg.m_cInstances; nInsIdx++)
                    {
                        pDBs.pDbs[nInsIdx] = advDlg.m_pSvr.pDbs[nInsIdx];
                    }
                    pDBs.wszHost = m_wszHost;
                    pDBs.nMaxDbJob = 255;   //Set pDbs.nMaxDbJob for advOpt frm
                    m_pDBs = pDBs;
                }
                // Redraws the list box after its DataSource was rebound.
                lstDBs.Refresh();
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to load federated backup options. \nDetails : " + ex.Message
                    , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
    
        /// <summary>
        /// Check if the database selected for backup have atleast snapvault or snapmirror enabled
        /// </summary>
        /// <returns></returns>
        public bool QualifyforArchivalOperations()
        {
            // Returns true at the first database with a data set enabled or for which
            // IsSnapvaultEnableOnAnyVolumeofDB reports true; null nodes, tags and data entries are
            // skipped, and a null or empty list gives false. A Tag that is not an SMNode throws on
            // the cast and ends in the warning path with false.
            try
            {
                if (m_lstDBNodes == null || m_lstDBNodes.Count <= 0)
                {
                    return false;
                }
                foreach (TreeNode node in m_lstDBNodes)
                {
                    if (node != null && node.Tag != null)
                    {
                        SMNode pSMNode = (SMNode)node.Tag;
                        if (pSMNode != null)
                        {
                            SmSqlDatabase db = (((Dictionary<object, object>)pSMNode.m_Data)["DATA"] as SmSqlDatabase);
                            if (db != null)
                            {
                                if (db.bDataSetEnabled || SmSqlCommonHelper.IsSnapvaultEnableOnAnyVolumeofDB(db))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An error occured while determining if the databases qualify for Archive operations", ex, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            catch
            {
                SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An error occured while determining if the databases qualify for Archive operations", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Get user input for options that may be required later if backup is archived.
        /// </summary>
        public SMSQLClientCommon.SMSQLArchiveParams ArchiveInfo
        {
            // Builds a new object on each read from the tab of the checked radio button; a
            // disabled checkbox leaves its field at the object's initial value. Log backups never
            // archive and use the transaction log remote retention. An error shows a warning and
            // returns the partly filled object.
            get
            {
                SMSQLClientCommon.SMSQLArchiveParams archiveInfo = new SMSQLClientCommon.SMSQLArchiveParams();
                try
                {
                    if (this.rdFullBk.Checked)
                    {
                        if (this.ctrlBkOptions.checkArchive.Enabled)
                        {
                            archiveInfo.bArchive = this.ctrlBkOptions.checkArchive.Checked;
                        }
                        if (this.ctrlBkOptions.checkArchiveVerify.Enabled)
                        {
                            archiveInfo.bVerifyOnArchive = this.ctrlBkOptions.checkArchiveVerify.Checked;
                        }
                        // SmRetentionTypeHelper converts the selected remote group text; with no
                        // selection the string passed to it is null.
                        string remoteRetentiontypeString = this.ctrlBkOptions.comboRemoteMgmtGroup.SelectedItem as string;
                        EnumRemoteRetentionType retention = SmRetentionTypeHelper.RemoteRetentionType(remoteRetentiontypeString);

                        archiveInfo.retentionRemote = retention;
                    }
                    else if (this.rdTLBk.Checked)
                    {
                        archiveInfo.bArchive = false;//by default turn it off for TL BACKUPS.
                        archiveInfo.bVerifyOnArchive = false;
                        archiveInfo.retentionRemote = EnumRemoteRetentionType.TRANSACTIONLOG;
                    }
                    else if (this.rdVerifyBk.Checked)
                    {
                        if (this.ctrlBkVerifyOptions.checkArchive.Enabled)
                        {
                            archiveInfo.bArchive = this.ctrlBkVerifyOptions.checkArchive.Checked;
                        }
                        if (this.ctrlBkVerifyOptions.checkArchiveVerify.Enabled)
                        {
                            archiveInfo.bVerifyOnArchive = this.ctrlBkVerifyOptions.checkArchiveVerify.Checked;
                        }
                        string remoteRetentiontypeString = this.ctrlBkVerifyOptions.comboRemoteMgmtGroup.SelectedItem as string;
                        EnumRemoteRetentionType retention = SmRetentionTypeHelper.RemoteRetentionType(remoteRetentiontypeString);

                        archiveInfo.retentionRemote = retention;
                    }
                }
                catch (Exception ex)
                {
                    SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An error occured while processing the archival input.", ex, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return archiveInfo;
                }
                catch
                {
                    SMSQLClientCommon.SMSQLErrorHandler.ProcessSmSqlException("An error occured while processing the archival input.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return archiveInfo;
                }
                return archiveInfo;
            }
        }

        /// <summary>
        /// With no availability group on the host's instances this only informs the user. Otherwise
        /// the AG dialog's result becomes AGParameter, the list box shows the AG names, and
        /// transaction marking on the log tab is turned off, matching the submit code, which clears
        /// marks for AG runs.
        /// </summary>
        private void btnAGBAckup_Click(object sender, EventArgs e)
        {
            if (SMSQLConfigHelper.GetListOfAGsPerServer(m_Provider.m_pDBInfo).Count <= 0)
            {
                MessageBox.Show("Host \"" + m_Agent.m_strServer + "\" does not have any availability group.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                SMSQLAGParametersInputDlg agInputDlg = new SMSQLAGParametersInputDlg(m_ctrlBkup.treeBkUp, SMSQLConfigHelper.GetListOfAGsPerServer(m_Provider.m_pDBInfo), SMSQLConfigHelper.GetListOfSQLInstncePerServer(m_Provider.m_pDBInfo));
                if (agInputDlg.ShowDialog() == DialogResult.OK)
                {
                    this.AGParameter = agInputDlg.AGParameters;
                    m_lstDisplayDbs = agInputDlg.AGParameters.LstAGsName;
                    lstDBs.DataSource = m_lstDisplayDbs;
                    this.ctrlBkTLOptions.groupMarkingTransactionOptions.Enabled = false;
                    this.ctrlBkTLOptions.radioDefaultMark.Checked = false;
                    this.ctrlBkTLOptions.txtMarkDescription.Enabled = false;
                    this.ctrlBkTLOptions.txtMarkName.Enabled = false;
                }
            }
        }

        /// <summary>
        /// When the user closes the form, the displayed names go to UpdateAGDatabases for the
        /// tree's first root node, with false as the last argument.
        /// </summary>
        private void SMSQLBkupDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                List<string> lstDisplayDBs = m_lstDisplayDbs;
                
                m_ctrlBkup.treeBkUp.UpdateAGDatabases(((TreeView)m_ctrlBkup.treeBkUp).Nodes[0], lstDisplayDBs, false);
            }
        }
    }
}
