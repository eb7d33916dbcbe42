/*
 * Runs a multi-page wizard form, built on SMWizBase, that collects backup configuration for a SQL
 * Server instance and starts the configuration when the user presses Finish. The constructor
 * creates every page control with the same SMSQLAgent, registers them under string keys with the
 * base class and shows the start page. Finish passes a series of gates: no active operation, a
 * valid finish page, and a free-space check. It may then apply common settings imported from a
 * control file through ApplyCommonConfigureSettings and ApplyRunCmdSettings. Finally it hands the
 * gathered structures to a non-modal status dialog. m_pVldList and m_pOldMDbs are read here but
 * never assigned in this class, so other code has to fill them before Finish.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.ServiceModel;
using System.Management;
using Microsoft.ManagementConsole;
using TaskScheduler;
using SMHelper;


using SMSQLClientCommon;
using SMSQLUISnapIn.Resources;
using GaldaLor.SnapManager.SMSQLServices;
using SMUIBaseLib;
using SMFW;


namespace SMSQLUISnapIn
{
	public class SMSQLConfigWiz : SMWizBase
	{

		/// <summary>
		/// String keys naming wizard pages; the constructor uses them as keys in the map passed to
		/// InitializeControls, and the start key is used again to look up the first page in
		/// m_mapControls.
		/// </summary>
		private static string CONFIG_START = "CONFIG_START";
		private static string CONFIG_IMPEXP = "CONFIG_IMPEXP";
		private static string CONFIG_VSERVER_SELECTION = "CONFIG_VSERVER_SELECTION";
		private static string CONFIG_DB_SELECTION = "CONFIG_DB_SELECTION";
		private static string CONFIG_SNAPINFO_TYPE = "CONFIG_SNAPINFO_TYPE";
		private static string CONFIG_SINGLE_SNAPINFO = "CONFIG_SINGLE_SNAPINFO";
		private static string CONFIG_NOOFDBTOBACKUP = "CONFIG_NOOFDBTOBACKUP";
		private static string CONFIG_SQLTHREADS = "CONFIG_SQLTHREADS";
		private static string CONFIG_ADV_SNAPINFO_DIR = "CONFIG_ADV_SNAPINFO_DIR";
		private static string CONFIG_ADV_SNAPINFO_VDISK_DIR = "CONFIG_ADV_SNAPINFO_VDISK_DIR";
		private static string CONFIG_ADV_SNAPINFO_DB_DIR = "CONFIG_ADV_SNAPINFO_DB_DIR";
		
		private static string CONFIG_REPOSITORY_SHARE = "CONFIG_REPOSITORY_SHARE";
		private static string CONFIG_DB_MIG_OPTIONS = "CONFIG_DB_MIG_OPTIONS";
		private static string CONFIG_SCSI = "CONFIG_SCSI";
		private static string CONFIG_EMAIL_NOTIFICATION = "CONFIG_EMAIL_NOTIFICATION";
		private static string CONFIG_MONITOR = "CONFIG_MONITOR";
		
		private static string CONFIG_FINISH = "CONFIG_FINISH";
		private static string CONFIG_DATASET = "CONFIG_DATASET";

		/// <summary>
		/// Public map of item details keyed by a long identifier, created empty with the wizard.
		/// </summary>
		public Dictionary<long, SMSQLItemInfo> m_mapItemInfo = new Dictionary<long, SMSQLItemInfo>();

        /// <summary>
        /// Receives the data-set policy list from the provider in LoadDataSetPolicies; starts as an
        /// empty list so readers never see null before that call.
        /// </summary>
        public SmeDataSetPolicyList lstPolicies = new SmeDataSetPolicyList();
        /// <summary>
        /// Copied from the agent's ClusterFlag when the wizard is constructed.
        /// </summary>
        public bool m_bConfiguringCluster;
        
        /// <summary>
        /// Forwarded to each new status dialog in btnFinish_Click.
        /// </summary>
        public bool bIsInit=false;

        /// <summary>
        /// The one agent shared by the wizard and every page control; it supplies the server name,
        /// the service provider proxies and the cached configuration data that the pages read and
        /// write.
        /// </summary>
        public SMSQLAgent m_Agent;
        
        /// <summary>
        /// Page controls; each is created in the constructor with m_Agent and registered under its
        /// key, and btnFinish_Click and ApplyCommonConfigureSettings read their public state and
        /// check boxes directly.
        /// </summary>
        public SMSQLWzConfigStart ctrlConfigStart;
        public SMSQLWzConfigImpExpCtrlFile ctrlConfigImpExp;
        public SMSQLWzConfigVer ctrlConfigVerification;
        public SMSQLWzConfigMove ctrlConfigMoveDB;
        public SMSQLWzConfigSnapInfoType ctrlSnapInfoType;
        public SMSQLWzConfigSingleSnapInfo ctrlSingleSnapInfo;
        public SMSQLWzConfigNOOfDB ctrlConfigNOOfDB;
        public SMSQLWzConfigSQLThreads ctrlSQLThreads;
        public SMSQLWzConfigMoveSIF ctrlConfigSIF;
        public SMSQLWzConfigSIFDB ctrlConfigDBDSIF;
        public SMSQLWzConfigRepositoryShare ctrlConfigRepositoryShare;
        public SMSQLWzConfigDBMigOptions ctrlConfigDBMigOptions;
        public SMSQLWzConfigSCSI ctrlConfigSCSI;
        public SMSQLWzConfigMail ctrlMailNotification;
        public SMSQLWzConfigMonitor ctrlConfigMonitor;
        public SMSQLWzConfigFinish ctrlConfigFinish;
        public SMSQLWzConfigDataSet ctrlConfigDataSet;

        /// <summary>
        /// LUN list, instance list and old snapinfo layout passed to ConfigCheckFreeSpace and to
        /// the status dialog; m_pVldList must be non-null or Finish closes the wizard with a
        /// missing-data message.
        /// </summary>
        public SmLunList m_pVldList;
        public SmSqlInstances m_pDBs;
        public SmSqlSnapInfosMultiDbPerDisk m_pOldMDbs;
        public bool bHasVMDK;
        /// <summary>
        /// The status dialog started by the last Finish; kept so that a repeated Finish can close
        /// the previous dialog before opening a new one.
        /// </summary>
        private SMSQLStatusDlg m_pDlg;
        /// <summary>
        /// Set by LoadDataSetPolicies in its finally block, so the provider is asked for policies
        /// at most once per wizard instance.
        /// </summary>
        public bool bPoliciesInitialized = false;
		
        /// <summary>
        /// Builds all pages before InitializeWizard and InitializeControls, because the control map
        /// given to the base class must hold finished controls, and ends by showing the start page.
        /// </summary>
        public SMSQLConfigWiz(SMSQLAgent smsqlAgent)
        {
            //Set configuring cluster flag
            this.m_bConfiguringCluster = smsqlAgent.ClusterFlag;

            Icon = SMSQLKeyStrings.AppIcon;
            // Add configuration Event handlers
			this.btnFinish.Click += new EventHandler(this.btnFinish_Click);
            this.btnCancel.Click += new EventHandler(btnCancel_Click);

            m_Agent = smsqlAgent;
            
            // Every page receives the same agent, so a value one page stores on the agent is
            // visible to the pages that follow.
            ctrlConfigStart = new SMSQLWzConfigStart(m_Agent);
            ctrlConfigImpExp = new SMSQLWzConfigImpExpCtrlFile(m_Agent);
            
            ctrlConfigVerification = new SMSQLWzConfigVer(m_Agent);
            //Set Configure Wizard specific flag
            this.ctrlConfigVerification.m_isConfigWizardPage = true;

            ctrlSnapInfoType = new SMSQLWzConfigSnapInfoType(m_Agent);
            ctrlSingleSnapInfo = new SMSQLWzConfigSingleSnapInfo(m_Agent);
            
            ctrlConfigMoveDB = new SMSQLWzConfigMove(m_Agent);
            ctrlConfigNOOfDB = new SMSQLWzConfigNOOfDB(m_Agent);
            ctrlSQLThreads = new SMSQLWzConfigSQLThreads(m_Agent);
            ctrlConfigSIF = new SMSQLWzConfigMoveSIF(m_Agent);
            ctrlConfigDBDSIF = new SMSQLWzConfigSIFDB(m_Agent);
            ctrlConfigSCSI = new SMSQLWzConfigSCSI(m_Agent);
            ctrlConfigRepositoryShare = new SMSQLWzConfigRepositoryShare(m_Agent);
            ctrlConfigDBMigOptions = new SMSQLWzConfigDBMigOptions(m_Agent);
            
            ctrlMailNotification = new SMSQLWzConfigMail(m_Agent);
            ctrlConfigMonitor = new SMSQLWzConfigMonitor(m_Agent);
            
            ctrlConfigFinish = new SMSQLWzConfigFinish(m_Agent);
            ctrlConfigDataSet = new SMSQLWzConfigDataSet(m_Agent);

            // Create TimeLine Strings
            List<string> TimeLineStrings = new List<string>();
            // Timeline captions passed to InitializeWizard in this order; there are fewer captions
            // than registered pages.
            TimeLineStrings.Add(SMSQLResource.W_CONFIG_START);
            TimeLineStrings.Add(SMSQLResource.W_CONFIG_IMPEXP);
            TimeLineStrings.Add(SMSQLResource.W_CONFIG_VSERVER);
            
            TimeLineStrings.Add(SMSQLResource.W_CONFIG_DB);
            TimeLineStrings.Add(SMSQLResource.W_CONFIG_SNAPINFO);
            
            TimeLineStrings.Add(SMSQLResource.W_CONFIG_DATASET);
            TimeLineStrings.Add(SMSQLResource.W_REPOSITORY_FILE_SHARE);
            TimeLineStrings.Add(SMSQLResource.W_CONFIG_MIG_SETTING);
            TimeLineStrings.Add(SMSQLResource.W_CONFIG_SCSI);
            TimeLineStrings.Add(SMSQLResource.W_CONFIG_EMAIL);
            TimeLineStrings.Add(SMSQLResource.W_CONFIG_MONITOR);
            
            TimeLineStrings.Add(SMSQLResource.W_CONFIG_FINISH);

            // The title, header and timeline are set up here, before the page controls are
            // registered below.
            InitializeWizard(SMSQLResource.CONFIG_WIZ_TITLE,
                             SMSQLResource.CONFIG_WIZ_HEADER,
                             TimeLineStrings);

            // Maps each page key to its control; InitializeControls must run before
            // ShowWizardPage, which reads m_mapControls[CONFIG_START] and casts its Tag with "as",
            // so a Tag of another type would pass null.
            Dictionary<string, Control> mapControls = new Dictionary<string, Control>();
            mapControls.Add(CONFIG_START, ctrlConfigStart);
            mapControls.Add(CONFIG_IMPEXP, ctrlConfigImpExp);
            mapControls.Add(CONFIG_VSERVER_SELECTION, ctrlConfigVerification);
            mapControls.Add(CONFIG_DB_SELECTION, ctrlConfigMoveDB);
            mapControls.Add(CONFIG_SINGLE_SNAPINFO, ctrlSingleSnapInfo);
            mapControls.Add(CONFIG_SNAPINFO_TYPE, ctrlSnapInfoType);
            
            mapControls.Add(CONFIG_ADV_SNAPINFO_DIR, ctrlConfigSIF);
            mapControls.Add(CONFIG_ADV_SNAPINFO_DB_DIR, ctrlConfigDBDSIF);

            // The data-set page is registered here; btnFinish_Click reads its
            // bDataSetPageActivated and checkSkipDataSets to decide bConfigDataSet.
            mapControls.Add(CONFIG_DATASET, ctrlConfigDataSet);
            
            mapControls.Add(CONFIG_REPOSITORY_SHARE, ctrlConfigRepositoryShare);
            mapControls.Add(CONFIG_DB_MIG_OPTIONS,ctrlConfigDBMigOptions);
            mapControls.Add(CONFIG_SCSI, ctrlConfigSCSI);
            mapControls.Add(CONFIG_EMAIL_NOTIFICATION, ctrlMailNotification);
            mapControls.Add(CONFIG_MONITOR, ctrlConfigMonitor);
            mapControls.Add(CONFIG_FINISH, ctrlConfigFinish);

            // Hands the keyed pages to the base class, which fills m_mapControls used on the next
            // line.
            InitializeControls(mapControls);
            // Opens the wizard on the start page using the metadata stored in that control's Tag.
            ShowWizardPage(m_mapControls[CONFIG_START].Tag as
                                                        SMWzPageMetadata);
        }

		/// <summary>
		/// Designer layout: loads the image list stream from the form's resources, names two image
		/// keys, sets a 741 by 566 client area centred on the parent, and wires the Finish and
		/// Cancel handlers.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLConfigWiz));
            this.panelFinish.SuspendLayout();
            this.SuspendLayout();
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // imageSM
            // 
            this.imageSM.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageSM.ImageStream")));
            this.imageSM.Images.SetKeyName(0, "curr_ico.ico");
            this.imageSM.Images.SetKeyName(1, "curr_ico1.ico");
            // 
            // SMSQLConfigWiz
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(741, 566);
            this.Name = "SMSQLConfigWiz";
            this.ShowIcon = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SnapManager Wizard";
            this.panelFinish.ResumeLayout(false);
            this.ResumeLayout(false);

		}

        /// <summary>
        /// Displays the wizard.
        /// </summary>
       
        public void LoadWizard()
		{
         
            // Shows the wizard as a modal dialog owned by the caller.
            this.ShowDialog();
            this.btnNext.Select();
        }
        
		 /// <summary>
		 /// Finish handler; each gate returns early with a message, in this order: active
		 /// operation, finish-page validity, free-space result, missing configure data, and only
		 /// then is the status dialog created, so nothing is sent to the server until all gates
		 /// pass.
		 /// </summary>
		 private void btnFinish_Click(object sender, EventArgs e)
        {
            try
            {
                // Refuses to start while another operation is recorded as active for the agent's
                // server.
                if (SMSQLActiveOperations.IsActive(m_Agent.m_strServer))
                {
                    System.Windows.Forms.MessageBox.Show(
                            "Complete the existing operation " +
                            "before starting the configuration.", SMSQLResource.MSG_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The finish page sets m_bValid after checking its entries; a false value stops
                // here before any service call.
                if (!ctrlConfigFinish.m_bValid)
                {
                    System.Windows.Forms.MessageBox.Show(
                            "There are invalid entries " +
                            "for configuring databases for backup.\nVerify the " +
                            "configuration and reconfigure the settings again.", 
                             SMSQLResource.MSG_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Stays 0 when the free-space check succeeds; an SmException fault stores its
                // ErrorCode, and any other exception stores 0x80004005, the standard generic
                // failure HRESULT.
                uint ui32HResult = 0;
                string msg = string.Empty;
                string strErrMsg;
                // The free-space check runs only when ValidateISnapMgr succeeds; otherwise the
                // else branch shows a message and execution continues to the import and configure
                // steps below.
                if (m_Agent.ValidateISnapMgr())
                {
                    // Free space is checked when no control file is used, or when a control file
                    // is used and its storage section was imported.
                    if (!ctrlConfigStart.m_bUseCtrlFile || ctrlConfigImpExp.m_bStorageImported)
                    {
                        try
                        {
                            // Asks the service to compare the current databases, new server
                            // layout, old and new snapinfo layouts and LUN list against free
                            // space; it reports problems only by throwing.
                            m_Agent.m_Provider.config.ConfigCheckFreeSpace(m_pDBs, ctrlConfigMoveDB.m_pNewSvr, m_pOldMDbs, ctrlConfigFinish.m_pNewMDbs, m_pVldList);
                        }
                        catch (FaultException<SmException> fe)
                        {
                            ui32HResult = fe.Detail.ErrorCode;
                        }
                        catch (Exception)
                        {
                            ui32HResult = 0x80004005;
                        }
                        // Only two codes stop Finish: this one produces the disk-space message,
                        // and the next one is reported through ReportCode; any other nonzero code,
                        // 0x80004005 included, falls through and configuration continues.
                        if (ui32HResult == 0xC00408DE)
                        {
                            msg =  String.Format("There is not enough disk space on the selected " +
                                                "database destination storage, error: {0:X}. " +
                                                "See the event log for more details.\n\n " +
                                                "Please free some disk space and retry the operation.", ui32HResult);
                            SMSQLHResult.MsgBox(MessageBoxButtons.OK, MessageBoxIcon.Information, msg);
                            return;
                        }
                        else if (ui32HResult == 0xC0040916)
                        {
                            strErrMsg = "Unable to proceed with SnapManager Configuration Wizard.";
                            SMSQLHResult.ReportCode(ui32HResult, strErrMsg);
                            return;
                        }
                    }
                }
                else
                {
                    MessageBox.Show("SnapManager for SQL Server is not initialized.", SMSQLResource.MSG_TITLE,
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                // On the control-file import path the imported common settings are applied now,
                // before the status dialog starts; on every other path the section mask is reset
                // so the status dialog receives CF_SEC_NONE.
                if (this.ctrlConfigStart.m_bUseCtrlFile && this.ctrlConfigImpExp.m_bImport)
                {
                    if (this.ctrlConfigImpExp.m_commConfig != null)
                    {
                        // The success message appears only when ApplyCommonConfigureSettings
                        // returns true, which needs at least one section saved with no recorded
                        // error.
                        if (ApplyCommonConfigureSettings())
                        {
                            MessageBox.Show("The imported common settings have been applied successfully.", SMSQLResource.MSG_TITLE,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
                else
                {
                    this.ctrlConfigImpExp.m_eSection = CONTROL_FILE_SECTION.CF_SEC_NONE;
                }

                // The move page must have produced both the database list and the new server
                // structure, and the LUN list must be set; if any is null the wizard closes
                // instead of configuring.
                if (ctrlConfigMoveDB.m_pDBs == null || ctrlConfigMoveDB.m_pNewSvr == null || m_pVldList == null)
                {
                    MessageBox.Show("Configure data is missing.");
                    this.Close();
                    return;
                }


                // Migration options come straight from the check boxes on the migration options
                // page.
                SmSqlConfigIn cfgInputData = new SmSqlConfigIn();
                cfgInputData.bDBCC = ctrlConfigDBMigOptions.chkVerBeforeMigration.Checked;
                cfgInputData.bDBCC2 = ctrlConfigDBMigOptions.chkVerAfterMigration.Checked;
                cfgInputData.bDelete = ctrlConfigDBMigOptions.chkDelete.Checked;
                cfgInputData.bUpdateStatistics = ctrlConfigDBMigOptions.chkUpdateStats.Checked;
                // Data-set configuration is off unless the data-set page was shown and its skip
                // box is unchecked; a page never visited keeps it false.
                cfgInputData.bConfigDataSet = false;
                if (ctrlConfigDataSet.bDataSetPageActivated)
                {
                    cfgInputData.bConfigDataSet = !ctrlConfigDataSet.checkSkipDataSets.Checked;
                }
                //Dispose off the old details dialog before creating new dialog.
                try
                {
                    // Closes the previous status dialog; any exception while closing is ignored so
                    // that it cannot stop the new dialog from being created.
                    if (m_pDlg != null)
                    {
                        m_pDlg.Close();
                        m_pDlg = null;
                    }
                }
                catch (Exception)
                {
                }
                m_pDlg = new SMSQLStatusDlg(m_Agent);
                m_pDlg.bIsInit = bIsInit;
                m_pDlg.SetType(3);
                // Repository share and mount server are copied into the new server structure just
                // before it is handed to the dialog, so the values are the ones on the pages when
                // Finish is pressed.
                ctrlConfigMoveDB.m_pNewSvr.wszRepositoryShare = ctrlConfigRepositoryShare.m_strRepositoryShare;
                ctrlConfigMoveDB.m_pNewSvr.wszMountSvr = ctrlConfigVerification.m_strMountSvrName;
                // Passes the section mask and imported common configuration too, so the dialog
                // knows which imported sections apply (CF_SEC_NONE on the non-import path).
                m_pDlg.SetConfigureStructure(ctrlConfigMoveDB.m_pDBs, ctrlConfigMoveDB.m_pNewSvr, m_pOldMDbs, ctrlConfigFinish.m_pNewMDbs, cfgInputData, m_pVldList,
                    this.ctrlConfigImpExp.m_eSection, this.ctrlConfigImpExp.m_commConfig);
                // Gives the dialog a reference back to this wizard.
                m_pDlg.m_Launch = this;
                // Non-modal Show, so the handler returns at once while the dialog carries out the
                // configuration.
                m_pDlg.Show();
            }
            catch (Exception exp)
            {
                // Any exception not caught by the inner blocks, including null members reached
                // above, ends in this one error message.
                System.Windows.Forms.MessageBox.Show("An error occurred while starting the configuration operation. Details: " +
                    exp.Message, SMSQLResource.MSG_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {

        }
       
        /// <summary>
        /// If converting the older run-command layout in the imported configuration succeeds, the
        /// run-command bit is ORed into the section mask; for example a mask with only
        /// CF_SEC_BKUP_SETTINGS gains CF_SEC_RUN_CMD_SETTINGS, so the run-command block in
        /// ApplyCommonConfigureSettings then runs.
        /// </summary>
        private void ConvertVersion50ToCurrentRunCmdSettings(ref SmwCommonConfigure commonConfig, ref CONTROL_FILE_SECTION peSection)
        {
            if (SmwRuncmdSettingsForOp.ConvertVersion50RunCmdSettings(commonConfig))
            {
                peSection |= CONTROL_FILE_SECTION.CF_SEC_RUN_CMD_SETTINGS;
            }
        }

        /// <summary>
        /// Sends the imported pre- and post-command settings for backup, verify, restore and clone
        /// to the service with SetRunCmd; returns 0 when nothing failed, otherwise the HRESULT of
        /// the last failure, and sets bSaved when any single call succeeds.
        /// </summary>
        private uint ApplyRunCmdSettings(SmwCommonConfigure commonConfig, CONTROL_FILE_SECTION eSection, ref bool bSaved)
        {
            uint ui32HResult = 0;
            string strMsg = string.Empty;
            // Defaults to the local host name so an error message has a host to show before any
            // command host is read.
            string strHost = System.Net.Dns.GetHostName();
            string strPreOrPost = "pre";
            SmwRuncmdSettingsOnSrvr cmdSettingsOnSrvr = null;
            try
            {
                // A missing run-command section or a missing server part means nothing to save:
                // the method returns 0 and leaves bSaved unchanged.
                if (commonConfig.runcmdSettings == null)
                {
                    return ui32HResult;
                }
                if (commonConfig.runcmdSettings.cmdSrvr == null)
                {
                    return ui32HResult;
                }
                cmdSettingsOnSrvr = commonConfig.runcmdSettings.cmdSrvr;
                // The four operations are processed in this fixed order; an operation whose
                // settings are null is skipped.
                EnumOp[] rOpTypes = {EnumOp.BACKUP, EnumOp.VERIFY, 
                                                EnumOp.RESTORE, EnumOp.CLONE};
                SmwRuncmdSettingsForOp cmd;
                foreach (EnumOp eOp in rOpTypes)
                {
                    // Reset on each pass so an operation without settings never reuses the
                    // previous operation's command.
                    cmd = null;
                    switch (eOp)
                    {
                        case EnumOp.BACKUP:
                            if (cmdSettingsOnSrvr.cmdBackup != null)
                            {
                                cmd = cmdSettingsOnSrvr.cmdBackup;
                            }
                            break;
                        case EnumOp.VERIFY:
                            if (cmdSettingsOnSrvr.cmdVerify != null)
                            {
                                cmd = cmdSettingsOnSrvr.cmdVerify;
                            }
                            break;
                        case EnumOp.RESTORE:
                            if (cmdSettingsOnSrvr.cmdRestore != null)
                            {
                                cmd = cmdSettingsOnSrvr.cmdRestore;
                            }
                            break;
                        case EnumOp.CLONE:
                            if (cmdSettingsOnSrvr.cmdClone != null)
                            {
                                cmd = cmdSettingsOnSrvr.cmdClone;
                            }
                            break;
                        default:
                            break;
                    }
                    if (cmd != null)
                    {
                        try
                        {
                            // Pre and post commands sit in separate try blocks, so a failure
                            // saving the pre command still lets the post command be tried; each
                            // failure overwrites ui32HResult, so if backup-pre fails and
                            // verify-post fails the verify code is returned.
                            strPreOrPost = "pre";
                            // A command is sent only when both its host and its path are
                            // non-empty; a null argument string is replaced by an empty string in
                            // the imported object before sending.
                            if (!string.IsNullOrEmpty(cmd.strCmdHostPre)
                                && !string.IsNullOrEmpty(cmd.strCmdPathPre))
                            {
                                strHost = cmd.strCmdHostPre;
                                if (cmd.strCmdArgsPre == null)
                                {
                                    cmd.strCmdArgsPre = string.Empty;
                                }
                                // The leading true marks this as the pre command; the post block
                                // below passes false in the same position.
                                m_Agent.ServiceProvider.config.SetRunCmd(true, eOp, cmd.strCmdHostPre,
                                                                          cmd.strCmdPathPre, cmd.strCmdArgsPre,
                                                                          true, cmd.eCmdHandleErrorsPre);
                                bSaved = true;
                            }
                        }
                        catch (Exception expPre)
                        {
                            // The error is shown to the user here and the loop goes on to the next
                            // command.
                            ui32HResult = SMSQLErrorHandler.GetExceptionHResult(expPre);
                            strMsg = String.Format("An error occurred while saving " +
                             "the {0} {1}-command settings on {2} .", eOp.ToString(), strPreOrPost, strHost);
                            SMSQLErrorHandler.ProcessSmSqlException(strMsg, expPre, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        try
                        {
                            strPreOrPost = "post";
                            if (!string.IsNullOrEmpty(cmd.strCmdHostPost)
                                && !string.IsNullOrEmpty(cmd.strCmdPathPost))
                            {
                                // strHost now names the post command's host, so an error message
                                // for this call reports that host.
                                strHost = cmd.strCmdHostPost;
                                if (cmd.strCmdArgsPost == null)
                                {
                                    cmd.strCmdArgsPost = string.Empty;
                                }
                                m_Agent.ServiceProvider.config.SetRunCmd(false, eOp, cmd.strCmdHostPost,
                                                                         cmd.strCmdPathPost, cmd.strCmdArgsPost,
                                                                         true, cmd.eCmdHandleErrorsPost);
                                bSaved = true;
                            }
                        }
                        catch (Exception expPost)
                        {
                            ui32HResult = SMSQLErrorHandler.GetExceptionHResult(expPost);
                            strMsg = String.Format("An error occurred while saving " +
                            "the {0} {1}-command settings on {2} .", eOp.ToString(), strPreOrPost, strHost);
                            SMSQLErrorHandler.ProcessSmSqlException(strMsg, expPost, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Catches failures outside the per-command blocks; the message then has no
                // operation name, only the pre/post word and host last set.
                ui32HResult = SMSQLErrorHandler.GetExceptionHResult(exp);
                strMsg = String.Format("An error occurred while saving " +
                                      "the {0}-command settings on {1} .", strPreOrPost, strHost);
                SMSQLErrorHandler.ProcessSmSqlException(strMsg, exp, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Returns the code of the last recorded failure, or 0 when every attempted call
            // succeeded or there was nothing to apply.
            return ui32HResult;
        }

        /// <summary>
        /// Applies each imported section of the control file whose bit is set in the import page's
        /// mask (or when the mask equals CF_SEC_ALL) and whose payload is present. It returns true
        /// when at least one section was saved and no error code was recorded, false when nothing
        /// was saved, an error was recorded, or the schedule dialog was cancelled; many failures
        /// only show a message and do not affect the result.
        /// </summary>
        private bool ApplyCommonConfigureSettings()
        {
            uint ui32HResult = 0;
            string strMsg;
            bool bSaved = false;

            try
            {

                // With no imported data there is nothing to apply; this path returns true after
                // the message.
                if (this.ctrlConfigImpExp.m_commConfig == null)
                {
                    strMsg = string.Format("There is no common data imported.");
                    MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return true;
                }

                // An empty section mask returns false without touching anything.
                if (this.ctrlConfigImpExp.m_eSection == CONTROL_FILE_SECTION.CF_SEC_NONE)
                {
                    return bSaved;
                }

                // Notification settings are saved through the mail page; a failure shows a message
                // but neither records an error code nor sets bSaved.
                if (((this.ctrlConfigImpExp.m_eSection & CONTROL_FILE_SECTION.CF_SEC_NOTIFY) == 
                                       CONTROL_FILE_SECTION.CF_SEC_NOTIFY || this.ctrlConfigImpExp.m_eSection == CONTROL_FILE_SECTION.CF_SEC_ALL)
                    && this.ctrlConfigImpExp.m_commConfig.notifyInfo != null)
                {
                    if (!ctrlMailNotification.SaveNotificationSettings())
                    {
                        strMsg = string.Format("Failed to set notification settings.");
                        MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }


                if (((this.ctrlConfigImpExp.m_eSection & CONTROL_FILE_SECTION.CF_SEC_VS_SETTINGS) == 
                                      CONTROL_FILE_SECTION.CF_SEC_VS_SETTINGS || this.ctrlConfigImpExp.m_eSection == CONTROL_FILE_SECTION.CF_SEC_ALL)
                    && this.ctrlConfigImpExp.m_commConfig.verifyInfo != null)
                {
                    // The checks use the verification server, drive-letter flag and mount
                    // directory held on m_Agent.m_Data; a missing server, or a missing mount
                    // directory when drive letters are not used, skips the verification settings
                    // with a message.
                    if (m_Agent.m_Data.m_strMountSvrName == null || m_Agent.m_Data.m_strMountSvrName == string.Empty)
                    {
                        strMsg = string.Format("There is no verification server specified. " +
                                                                "All other verification settings will be ignored.");
                        MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else 
                    {
                        if (!m_Agent.m_Data.m_bUseDrvLetterIfAvail && m_Agent.m_Data.m_strMountDir == string.Empty)
                        {
                            strMsg = string.Format("The mount point directory is not " +
                                                                    "specified correctly. All other verification " + 
                                                                    "settings will be ignored.");
                            MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            try
                            {
                                // bSaved becomes true even when this returns false; only an
                                // exception records an error code and makes the method return
                                // false.
                                bool bRet = ctrlConfigVerification.VerifyVerificationSettings();
                                if (!bRet)
                                {
                                    strMsg = string.Format("Failed to set verification settings.");
                                    MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                bSaved = true;
                            }
                            catch (FaultException<SmException> fe)
                            {
                                // An SmException fault records its code without a message, unlike
                                // the two general catches below which record 1 and show the error.
                                ui32HResult = fe.Detail.ErrorCode;
                            }
                            catch (FaultException fe)
                            {
                                ui32HResult = 1;
                                MessageBox.Show(("An error occured while applying the verification settings.\nDetails :" + fe.Message),
                                                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            catch (Exception exp)
                            {
                                ui32HResult = 1;
                                MessageBox.Show(("An error occured while applying the verification settings.\nDetails :" + exp.Message),
                                                 SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }

                if ( ((this.ctrlConfigImpExp.m_eSection & CONTROL_FILE_SECTION.CF_SEC_GENERAL_SETTINGS) == 
                                           CONTROL_FILE_SECTION.CF_SEC_GENERAL_SETTINGS|| this.ctrlConfigImpExp.m_eSection == CONTROL_FILE_SECTION.CF_SEC_ALL)
                    && this.ctrlConfigImpExp.m_commConfig.reportFolder != null)
                {
                    // hr starts at 1 and the share name defaults to the agent's server when the
                    // service returns none; for example, when the share name equals the server
                    // (ignoring case) the first call is skipped, the share is set once on the
                    // server, and with hr 1 the folder path is saved.
                    int hr = 1;
                    string strServerName = null;
                    string strShareName = null;
                    bool bLocal = false;
                    m_Agent.ServiceProvider.config.GetReportFolderPath(out strServerName, out strShareName, m_Agent.m_strServer, out bLocal);
                    if (strShareName == null)
                    {
                        strShareName = m_Agent.m_strServer;
                    }
                    // When the report share lives on another name, the share is first set on the
                    // agent's server; only if that returns 1 is it also set on the share host and
                    // the path saved.
                    if (String.Compare(strShareName, m_Agent.m_strServer, true) != 0)
                    {
                        hr = SMHelper.SMHelper.SetReportFolderShare(m_Agent.m_strServer,
                                               this.ctrlConfigImpExp.m_commConfig.reportFolder,
                                              true,
                                              SMSQLKeyStrings.SERVER_REPORT_FOLDER_SHARE,
                                              SMSQLKeyStrings.SMSQL_SHARE_REMRAK,
                                              SMSQLKeyStrings.SMSQL_APP_NAME);
                    }
                    if (hr == 1)
                    {
                        hr = SMHelper.SMHelper.SetReportFolderShare(strShareName,
                                               this.ctrlConfigImpExp.m_commConfig.reportFolder,
                                              true,
                                              SMSQLKeyStrings.SERVER_REPORT_FOLDER_SHARE,
                                              SMSQLKeyStrings.SMSQL_SHARE_REMRAK,
                                              SMSQLKeyStrings.SMSQL_APP_NAME);
                        if (hr == 1)
                        {
                            m_Agent.ServiceProvider.config.SetReportFolderPath(this.ctrlConfigImpExp.m_commConfig.reportFolder);
                        }
                    }
                    // A return of 0 from either share call is reported; bSaved is set below
                    // whatever the outcome.
                    if (hr == 0)
                    {
                        strMsg = string.Format("Failed to set NetShare on report directory [{0}] on SQL Server computer {1}.",
                           this.ctrlConfigImpExp.m_commConfig.reportFolder, m_Agent.m_strServer);
                        MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    bSaved = true;
                }

                if (((this.ctrlConfigImpExp.m_eSection & CONTROL_FILE_SECTION.CF_SEC_MONITORING) == 
                                        CONTROL_FILE_SECTION.CF_SEC_MONITORING || this.ctrlConfigImpExp.m_eSection == CONTROL_FILE_SECTION.CF_SEC_ALL)
                    && this.ctrlConfigImpExp.m_commConfig.monitorSettings != null)
                {
                    // Monitoring counts as saved only when the monitor page reports success.
                    if (ctrlConfigMonitor.SaveMonitoringSettings())
                    {
                        bSaved = true;
                    }
                }

                if (((this.ctrlConfigImpExp.m_eSection & CONTROL_FILE_SECTION.CF_SEC_BKUP_SETTINGS) == CONTROL_FILE_SECTION.CF_SEC_BKUP_SETTINGS
                       || this.ctrlConfigImpExp.m_eSection == CONTROL_FILE_SECTION.CF_SEC_ALL)
                       && this.ctrlConfigImpExp.m_commConfig.backupSettings != null)
                {
                    // Conversion runs before the run-command check further down, so a bit it adds
                    // takes effect in this same call.
                    ConvertVersion50ToCurrentRunCmdSettings(ref this.ctrlConfigImpExp.m_commConfig,ref this.ctrlConfigImpExp.m_eSection);
                    if (this.ctrlConfigImpExp.m_commConfig.backupSettings.bkupSettingsClient != null)
                    {
                        // Each client backup value is written as a string for the agent's server;
                        // if the client part is null, nothing is written but the section still
                        // counts as saved.
                        SMSQLHelper.SetClientCfgSetting(m_Agent.m_strServer, 
                            SMSQLKeyStrings.CLIENT_KEY_BACKUP_USERECENT, 
                            this.ctrlConfigImpExp.m_commConfig.backupSettings.bkupSettingsClient.uUseRecent.ToString());
                        SMSQLHelper.SetClientCfgSetting(m_Agent.m_strServer,
                            SMSQLKeyStrings.CLIENT_KEY_BACKUP_USERECENT_ADV, 
                            this.ctrlConfigImpExp.m_commConfig.backupSettings.bkupSettingsClient.uUseRecentAdvanced.ToString());
                        SMSQLHelper.SetClientCfgSetting(m_Agent.m_strServer, 
                            SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY, 
                            this.ctrlConfigImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshot.ToString());
                        SMSQLHelper.SetClientCfgSetting(m_Agent.m_strServer, 
                            SMSQLKeyStrings.CLIENT_DELETE_BACKUPS_OPTION, 
                            this.ctrlConfigImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOpt.ToString());
                        SMSQLHelper.SetClientCfgSetting(m_Agent.m_strServer,
                           SMSQLKeyStrings.CLIENT_DELETE_LOG_BACKUPS_OPTION,
                           this.ctrlConfigImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotLogOpt.ToString());
                        SMSQLHelper.SetClientCfgSetting(m_Agent.m_strServer, 
                            SMSQLKeyStrings.CLIENT_DELSNAP_KEEPOLDER_KEY, 
                            this.ctrlConfigImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOlder.ToString());
                        SMSQLHelper.SetClientCfgSetting(m_Agent.m_strServer, 
                            SMSQLKeyStrings.CLIENT_DELLOGSNAP_KEEPNUM_KEY, 
                            this.ctrlConfigImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotLogs.ToString());
                        SMSQLHelper.SetClientCfgSetting(m_Agent.m_strServer, 
                            SMSQLKeyStrings.CLIENT_DELLOGSNAP_KEEPOLDER_KEY, 
                            this.ctrlConfigImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotLogsOlder.ToString());
                        SMSQLHelper.SetClientCfgSetting(m_Agent.m_strServer, 
                            SMSQLKeyStrings.CLIENT_DBCCONLY_NUM_KEY, 
                            this.ctrlConfigImpExp.m_commConfig.backupSettings.bkupSettingsClient.uVerifyLastNSnapshot.ToString());

                        // An empty UTM day value is stored as "0" in the imported object before
                        // writing, so an empty string is never written.
                        if (string.IsNullOrEmpty(this.ctrlConfigImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOlderDayUtm))
                        {
                            this.ctrlConfigImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOlderDayUtm = "0";
                        }
                        SMSQLHelper.SetClientCfgSetting(m_Agent.m_strServer,
                                                  SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY,
                                                  this.ctrlConfigImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOlderDayUtm);
                        // The two UTM count values are written as DWORD settings rather than
                        // strings.
                        SMSQLHelper.SetClientDwordCfgSetting(m_Agent.m_strServer,
                                                  SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY,
                                                  this.ctrlConfigImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotUtm);
                        SMSQLHelper.SetClientDwordCfgSetting(m_Agent.m_strServer,
                                                  SMSQLKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY,
                                                  this.ctrlConfigImpExp.m_commConfig.backupSettings.bkupSettingsClient.uKeepLastNSnapshotOptUtm);

                    }
                    bSaved = true;
                }

                // No payload check here; ApplyRunCmdSettings itself returns 0 without saving when
                // the run-command data is missing, and its result replaces any earlier code in
                // ui32HResult.
                if (((this.ctrlConfigImpExp.m_eSection & CONTROL_FILE_SECTION.CF_SEC_RUN_CMD_SETTINGS) == CONTROL_FILE_SECTION.CF_SEC_RUN_CMD_SETTINGS
                      || this.ctrlConfigImpExp.m_eSection == CONTROL_FILE_SECTION.CF_SEC_ALL))
                {
                    ui32HResult = ApplyRunCmdSettings(this.ctrlConfigImpExp.m_commConfig, this.ctrlConfigImpExp.m_eSection, ref bSaved);
                }

                // Destination volumes are applied only when the move page has not yet built a new
                // server, the import page has a non-empty volume list, and the imported selections
                // are present.
                if (((this.ctrlConfigImpExp.m_eSection & CONTROL_FILE_SECTION.CF_SEC_VS_FOR_WIZARD) == 
                                              CONTROL_FILE_SECTION.CF_SEC_VS_FOR_WIZARD || this.ctrlConfigImpExp.m_eSection == CONTROL_FILE_SECTION.CF_SEC_ALL)
                    && this.ctrlConfigMoveDB.m_pNewSvr == null
                    && this.ctrlConfigImpExp.m_snapMirrorVolumeList != null
                    && this.ctrlConfigImpExp.m_snapMirrorVolumeList.Length > 0
                    && this.ctrlConfigImpExp.m_commConfig.snapMirrorList != null
                    && this.ctrlConfigImpExp.m_commConfig.snapMirrorList.pSelectedSrcDestVols != null)
                {
                    SmSqlSnapMirrorVolume vol = null;
                    List<SmwSrcDestVolume> listSrcDestVol = new List<SmwSrcDestVolume>();
                    // Each volume with source filer and volume names yields exactly one entry: the
                    // imported destination when a selection with the same source names
                    // case-insensitively also matches one of its destinations, otherwise the
                    // volume's own SelectedDestVolName.
                    for (int index = 0; index < this.ctrlConfigImpExp.m_snapMirrorVolumeList.Length; index++)
                    {
                        vol = this.ctrlConfigImpExp.m_snapMirrorVolumeList[index];
                        if (vol != null
                            && vol.SourceFilerVolName != null
                            && vol.SourceFilerVolName.strFilerName != null
                            && vol.SourceFilerVolName.strVolName != null)
                        {
                            bool bOverridden = false;
                            // Only the first selection with a matching source is examined, because
                            // the break after the destination search ends this loop whether or not
                            // a destination matched.
                            foreach (SmwSrcDestVolume1 selectedVol in this.ctrlConfigImpExp.m_commConfig.snapMirrorList.pSelectedSrcDestVols)
                            {
                                if (selectedVol.strSrcFiler != null && selectedVol.strSrcVolume != null
                                       &&
                                       vol.SourceFilerVolName.strFilerName.ToLower()
                                                             .Equals(selectedVol.strSrcFiler.ToLower())
                                                             && vol.SourceFilerVolName.strVolName.ToLower().Equals(
                                                                selectedVol.strSrcVolume.ToLower()))
                                {
                                    for (int i2 = 0; i2 < vol.DestVolumeList.Count; i2++)
                                    {
                                        if (vol.DestVolumeList[i2].strFilerName.ToLower().Equals(
                                                selectedVol.strDestFiler.ToLower() )
                                                && vol.DestVolumeList[i2].strVolName.ToLower().Equals(
                                                     selectedVol.strDestVolume.ToLower()))
                                        {
                                            SmwSrcDestVolume srcDestVol = new SmwSrcDestVolume();
                                            srcDestVol.strSrcFiler       = vol.SourceFilerVolName.strFilerName;
                                            srcDestVol.strSrcVolume      = vol.SourceFilerVolName.strVolName;
                                            srcDestVol.strDestFiler      = vol.DestVolumeList[i2].strFilerName;
                                            srcDestVol.strDestVolume     = vol.DestVolumeList[i2].strVolName;
                                            srcDestVol.eSnapMirrorState  = vol.DestVolumeList[i2].eSnapMirrorState;
                                            srcDestVol.eFlexCloneState   = vol.DestVolumeList[i2].eFlexCloneState;
                                            // Records how many destinations the volume has, in
                                            // both the matched and the fallback entry.
                                            srcDestVol.cFlexCloneDestVolumeCount = vol.DestVolumeList.Count;
											listSrcDestVol.Add(srcDestVol);
											bOverridden = true;
											break;
                                        }
                                    }//end for loop
                                    break;
                                }//end if
                            }//end foreach
                            // Also reached when a source matched but none of its destinations did,
                            // so that volume falls back to its current selected destination.
                            if (!bOverridden)
                            {
                                SmwSrcDestVolume srcDestVol = new SmwSrcDestVolume();
                                srcDestVol.strSrcFiler
                                                = vol.SourceFilerVolName.strFilerName;
                                srcDestVol.strSrcVolume
                                                = vol.SourceFilerVolName.strVolName;
                                srcDestVol.strDestFiler
                                                = vol.SelectedDestVolName.strFilerName;
                                srcDestVol.strDestVolume
                                                = vol.SelectedDestVolName.strVolName;
                                srcDestVol.eSnapMirrorState
                                                = vol.SelectedDestVolName.eSnapMirrorState;
                                srcDestVol.eFlexCloneState =
                                   vol.SelectedDestVolName.eFlexCloneState;
                                srcDestVol.cFlexCloneDestVolumeCount = vol.DestVolumeList.Count;
                                listSrcDestVol.Add(srcDestVol);
                            }
                        }//end if (vol.SourceFilerVolName!=null && vol.SourceFilerVolName.strFilerName!=null && vol.SourceFilerVolName.strVolName!=null)
                    }//end for loop
                    strMsg = string.Empty;
                    try
                    {
                        // Sends the whole list in one call for the agent's server; the catches
                        // choose the message, and the section counts as saved even when the call
                        // fails.
                        m_Agent.ServiceProvider.verify.SetNewSelectedDestVolumes(listSrcDestVol.ToArray(), m_Agent.m_strServer);
                    }
                    catch(FaultException<SmException> fe)
                    {
                        ui32HResult = fe.Detail.ErrorCode;
                        strMsg = String.Format("Failed to set selected destisnation volumes. Error code: 0x{0:x4}", ui32HResult);
                    }
                    catch (FaultException fe)
                    {
                        ui32HResult = 1;
                        strMsg = "Failed to set selected destisnation volumes. Details: " + SMSQLErrorHandler.Format(fe);
                    }
                    catch (Exception exp)
                    {
                        ui32HResult = 1;
                        strMsg = "Failed to set selected destisnation volumes. Details: " + SMSQLErrorHandler.Format(exp);
                    }
                    if (ui32HResult != 0)
                    {
                        MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    bSaved = true;
                }// if (this.ctrlConfigImpExp.m_snapMirrorVolumeList != null

                // Only the two scheduled-job bits are tested here, with no separate CF_SEC_ALL
                // alternative, and a job list must be present.
                if (((this.ctrlConfigImpExp.m_eSection & CONTROL_FILE_SECTION.CF_SEC_SDJ_SETTINGS) == 
                                  CONTROL_FILE_SECTION.CF_SEC_SDJ_SETTINGS || (this.ctrlConfigImpExp.m_eSection & CONTROL_FILE_SECTION.CF_SEC_SDJ_TASKS) == 
                                  CONTROL_FILE_SECTION.CF_SEC_SDJ_TASKS)
                    && this.ctrlConfigImpExp.m_commConfig.smScheduledJobList != null
                    && this.ctrlConfigImpExp.m_commConfig.smScheduledJobList.scheduledJobList != null)
                {
                    // A job with a trigger list becomes a scheduled task that needs run-as
                    // credentials; jobs without one become SQL Server Agent jobs below.
                    bool bHasTriggers = false;
                    foreach (SmwScheduledJob smJob in this.ctrlConfigImpExp.m_commConfig.smScheduledJobList.scheduledJobList)
                    {
                        SmwTriggerList smTrigList = smJob.smTriggerList;
                        if (smTrigList != null)
                        {
                            bHasTriggers = true;
                            break;
                        }
                    }
                    string strUser = string.Empty, strPassword = string.Empty;
                    if (bHasTriggers)
                    {
                        SMSQLScheduleDlg dlgSchedule = new SMSQLScheduleDlg(m_Agent);
                        dlgSchedule.m_bImportJob = true;
                        dlgSchedule.checkReplace.Visible = false;
                        // Cancelling the credential dialog returns false at once, skipping every
                        // job and ignoring sections already saved.
                        if (dlgSchedule.ShowDialog() != DialogResult.OK)
                        {
                            return false;
                        }
                        strUser = dlgSchedule.txtRunAs.Text;
                        strPassword = dlgSchedule.txtPassword.Text;
                    }

                    // With triggers present, an empty user or password shows an error and creates
                    // no jobs at all, including the SQL Server Agent ones in the else branch.
                    if (bHasTriggers == true
                             && (strUser == string.Empty || strPassword == string.Empty))
                    {
                        MessageBox.Show("Failed to get the current user credentials for creating scheduled jobs.",
                                          SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        List<string> taskHostList = new List<string>();
                        if (bHasTriggers)
                        {
                            // For a clustered instance the user chooses whether tasks go on every
                            // node; for example "Yes" on a two-node cluster gives both node names,
                            // while "No" gives the active node when known, else the server name.
                            bool bCreateOnAllNodes = false;
                            if (m_Agent.m_Data.m_bMSCS)
                            {
                                string nodes = m_Agent.FormatClusterNodes();
                                strMsg = "SQL Server : " + m_Agent.m_strInstance + " [ Host: " + m_Agent.m_strServer +
                                            " ] is a clustered configuration.\n" +
                                            "Do you want this job to be scheduled on all of the cluster nodes for fault tolerance?\n" +
                                            nodes +
                                            "\nThe Job that is scheduled in the active nnode alone implements the backup/verification operation.\n";

                                DialogResult ret = MessageBox.Show(strMsg, SMSQLResource.MSG_TITLE,
                                                                   MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                                if (ret == DialogResult.Yes)
                                {
                                    bCreateOnAllNodes = true;
                                }
                            }

                            if (bCreateOnAllNodes)
                            {
                                // Falls back to the server name when the node list is empty or
                                // missing.
                                if (m_Agent.m_ClusterNodes.cNodeCount == 0 || m_Agent.m_ClusterNodes.NodeName == null)
                                {
                                    taskHostList.Add(m_Agent.m_Data.m_strServerName);
                                }
                                else
                                {
                                    for (int i = 0; i < m_Agent.m_ClusterNodes.cNodeCount; i++)
                                    {
                                        taskHostList.Add(m_Agent.m_ClusterNodes.NodeName[i]);
                                    }
                                }
                            }
                            else
                            {
                                if (m_Agent.m_Data.m_bMSCS == true && m_Agent.m_ClusterNodes.strActiveNode != null && m_Agent.m_ClusterNodes.strActiveNode != string.Empty)
                                {
                                    taskHostList.Add(m_Agent.m_ClusterNodes.strActiveNode);
                                }
                                else
                                {
                                    taskHostList.Add(m_Agent.m_Data.m_strServerName);
                                }
                            }
                        }
                        // Reused across hosts and jobs; each host gets a fresh ScheduledTasks
                        // connection before CreateTask.
                        Task task = null;
                        ScheduledTasks taskList = null;
                        foreach (SmwScheduledJob smJob in this.ctrlConfigImpExp.m_commConfig.smScheduledJobList.scheduledJobList)
                        {
                            SmwTriggerList smTrigList = smJob.smTriggerList;
                            // No trigger list: the job is created as a SQL Server Agent job with
                            // the instance's credentials and the job's own schedule, then the loop
                            // moves on without touching the task hosts.
                            if (smTrigList == null)
                            {
                                try
                                {
                                    uint outcome = 0;
                                    // outcome becomes 1 when the parameters contain either clone
                                    // operation name, otherwise 0, and is passed as is to
                                    // CreateSQLServerAgentJob.
                                    string[] strOP = { "delete-clone", "clone-database" };
                                    if (smJob.parameters.IndexOf(strOP[0]) != -1 || smJob.parameters.IndexOf(strOP[1]) != -1)
                                        outcome = 1;
                                    string outcomeMsg = null;
                                    // The agent job command is the application name and the
                                    // parameters joined by one space.
                                    string params1 = smJob.applicationName + " " + smJob.parameters;
                                    bool status = SMSQLClientCommon.SMSQLClientCommon.CreateSQLServerAgentJob(m_Agent.m_strInstance,
                                        m_Agent.m_Data.m_bNTAuth, m_Agent.m_Data.m_strLogin, m_Agent.m_Data.m_strPasswd,
                                        smJob.jobName, params1, smJob.smSqlJobSchedule,
                                        outcome, out outcomeMsg);
                                    // An "already exists." result is only a warning and records no
                                    // error; any other failed status records 1 and shows the
                                    // returned text.
                                    if (outcomeMsg.EndsWith("already exists."))
                                    {
                                        strMsg = "Failed to create the SQL Server Agent job that was imported from the control file." +
                                      "\nDetails: " + outcomeMsg + " The job is not modified.";
                                        System.Windows.Forms.MessageBox.Show(strMsg, SMSQLUISnapIn.Resources.SMSQLResources.MSG_TITLE,
                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    else if (!status)
                                    {
                                        ui32HResult = 1;
                                        MessageBox.Show(outcomeMsg, SMSQLUISnapIn.Resources.SMSQLResources.MSG_TITLE,
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    continue;
                                }
                                catch (Exception exp)
                                {
                                    ui32HResult = 1;
                                    strMsg = "Failed to create the SQL Server Agent job that was imported from the control file." +
                                            "\nDetails: " + exp.Message;
                                    // strMsg ends with the exception text, so this detects the
                                    // same "already exists." wording reported by an exception.
                                    if (strMsg.EndsWith("already exists."))
                                    {
                                        strMsg += " The task is not modified.";
                                        System.Windows.Forms.MessageBox.Show(strMsg, SMSQLUISnapIn.Resources.SMSQLResources.MSG_TITLE,
                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    else
                                    {
                                        MessageBox.Show(strMsg, SMSQLUISnapIn.Resources.SMSQLResources.MSG_TITLE,
                                             MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    continue;
                                }
                            }
                            // The task is created separately on each chosen host through the
                            // \\host path; a failure on one host is reported and the next host is
                            // still tried.
                            foreach (string nodeNmForTask in taskHostList)
                            {
                                try
                                {
                                    taskList = new ScheduledTasks(@"\\" + nodeNmForTask);
                                    task = taskList.CreateTask(smJob.jobName);
                                }
                                catch (Exception exp)
                                {
                                    ui32HResult = 1;
                                    strMsg = "Failed to create the job imported from the control file." +
                                            "\nDetails: " + exp.Message;
                                    if (strMsg.EndsWith("already exists."))
                                    {
                                        strMsg += " This task is not modified.";
                                        System.Windows.Forms.MessageBox.Show(strMsg, SMSQLUISnapIn.Resources.SMSQLResources.MSG_TITLE,
                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    else
                                    {
                                        MessageBox.Show(strMsg, SMSQLUISnapIn.Resources.SMSQLResources.MSG_TITLE,
                                             MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    continue;
                                }
                                // A null task from CreateTask is treated as a job name already in
                                // use on that host, recorded as error 1.
                                if (task == null)
                                {
                                    ui32HResult = 1;
                                    System.Windows.Forms.MessageBox.Show("A Job named : " + smJob.jobName +
                                                     " already exists in the server. " + smJob.hostName + " .",
                                                      SMSQLResource.MSG_TITLE, MessageBoxButtons.OK,
                                                      MessageBoxIcon.Warning);
                                    continue;
                                }

                                // The working directory is set only when the imported value passes
                                // SMSTR.Valid; application and parameters are always copied.
                                if (SMSTR.Valid(smJob.startDir))
                                {
                                    task.WorkingDirectory = smJob.startDir;
                                }
                                task.ApplicationName = smJob.applicationName;
                                task.Parameters = smJob.parameters;

                                // Every task on every host runs under the one account entered in
                                // the schedule dialog.
                                task.SetAccountInformation(strUser, strPassword);
                                try
                                {
                                    // Each imported trigger list is converted in the same way:
                                    // SetSmTrigger copies the imported values into a new trigger
                                    // of the matching kind, SetTaskTrigger prepares it, and it is
                                    // added to the task.
                                    if (smTrigList.runOnceTriggers != null)
                                    {
                                        foreach (SMTrigger smTrig in smTrigList.runOnceTriggers.runOnceList)
                                        {
                                            RunOnceTrigger runOnceTrig = new RunOnceTrigger();
                                            smTrig.SetSmTrigger(runOnceTrig);
                                            runOnceTrig.SetTaskTrigger();
                                            task.Triggers.Add(runOnceTrig);
                                        }
                                    }
                                    if (smTrigList.dailyTriggers != null)
                                    {
                                        foreach (SMTrigger smTrig in smTrigList.dailyTriggers.dailyList)
                                        {
                                            DailyTrigger dailyTrig = new DailyTrigger();
                                            smTrig.SetSmTrigger(dailyTrig);
                                            dailyTrig.SetTaskTrigger();
                                            task.Triggers.Add(dailyTrig);
                                        }
                                    }
                                    if (smTrigList.weeklyTriggers != null)
                                    {
                                        foreach (SMTrigger smTrig in smTrigList.weeklyTriggers.weeklyList)
                                        {
                                            WeeklyTrigger weeklyTrig = new WeeklyTrigger();
                                            smTrig.SetSmTrigger(weeklyTrig);
                                            weeklyTrig.SetTaskTrigger();
                                            task.Triggers.Add(weeklyTrig);
                                        }
                                    }
                                    if (smTrigList.monthlyDOWTriggers != null)
                                    {
                                        foreach (SMTrigger smTrig in smTrigList.monthlyDOWTriggers.monthlyDOWList)
                                        {
                                            MonthlyDOWTrigger monthlyDOWTrig = new MonthlyDOWTrigger();
                                            smTrig.SetSmTrigger(monthlyDOWTrig);
                                            monthlyDOWTrig.SetTaskTrigger();
                                            task.Triggers.Add(monthlyDOWTrig);
                                        }
                                    }
                                    if (smTrigList.monthlyTriggers != null)
                                    {
                                        foreach (SMTrigger smTrig in smTrigList.monthlyTriggers.monthlyList)
                                        {
                                            MonthlyTrigger monthlyTrig = new MonthlyTrigger();
                                            smTrig.SetSmTrigger(monthlyTrig);
                                            monthlyTrig.SetTaskTrigger();
                                            task.Triggers.Add(monthlyTrig);
                                        }
                                    }
                                    if (smTrigList.onIdleTriggers != null)
                                    {
                                        foreach (SMTrigger smTrig in smTrigList.onIdleTriggers.onIdleList)
                                        {
                                            OnIdleTrigger onIdleTrig = new OnIdleTrigger();
                                            smTrig.SetSmTrigger(onIdleTrig);
                                            onIdleTrig.SetTaskTrigger();
                                            task.Triggers.Add(onIdleTrig);
                                        }
                                    }
                                    if (smTrigList.onSysStartTriggers != null)
                                    {
                                        foreach (SMTrigger smTrig in smTrigList.onSysStartTriggers.onSystemStartList)
                                        {
                                            OnSystemStartTrigger onSysStartTrig = new OnSystemStartTrigger();
                                            smTrig.SetSmTrigger(onSysStartTrig);
                                            onSysStartTrig.SetTaskTrigger();
                                            task.Triggers.Add(onSysStartTrig);
                                        }
                                    }
                                    if (smTrigList.onLogonTriggers != null)
                                    {
                                        foreach (SMTrigger smTrig in smTrigList.onLogonTriggers.onLogonList)
                                        {
                                            OnLogonTrigger onLogonTrig = new OnLogonTrigger();
                                            smTrig.SetSmTrigger(onLogonTrig);
                                            onLogonTrig.SetTaskTrigger();
                                            task.Triggers.Add(onLogonTrig);
                                        }
                                    }
                                    // Saved only after all triggers were added; an exception while
                                    // building any trigger skips SaveTask for this host.
                                    taskList.SaveTask(task);
                                }
                                catch (Exception exp)
                                {
                                    ui32HResult = 1;
                                    MessageBox.Show("An error occurred while creating triggers.\nDetails :"
                                              + exp.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                    }

                    // The scheduled-job section counts as saved even when some jobs failed; those
                    // failures show up through ui32HResult instead.
                    bSaved = true;
                }//if ((((this.ctrlConfigImpExp.m_eSection & CONTROL_FILE_SECTION.CF_SEC_SDJ_SETTINGS)              
            }
            catch (Exception exp)
            {
                // An exception escaping the section blocks records 1, so the method returns false
                // if anything had been saved, and false anyway if nothing had.
                ui32HResult = 1;
                MessageBox.Show("An error occurred while applying the configuration.\nDetails :"
                         + exp.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Result table: saved and no code gives true, saved with a code gives false, nothing
            // saved gives false.
            if (bSaved)
            {
                if (ui32HResult != 0)
                {
                    return false;
                }
                return true;
            }
            return bSaved;
        }
        /// <summary>
        /// Loads the data-set protection policies into lstPolicies once; the finally block sets
        /// bPoliciesInitialized on every path, so the early return for a missing agent or provider
        /// also stops later calls from trying again.
        /// </summary>
        public void LoadDataSetPolicies()
        {
            try
            {
                if (bPoliciesInitialized || m_Agent == null || m_Agent.m_Provider == null)
                {
                    return;
                }
                // The provider replaces lstPolicies through the out parameter, so after this call
                // it may be null.
                m_Agent.m_Provider.config.ListDataSetPolicies(out lstPolicies);

                // A null list, a zero count or an empty policy array only shows a warning;
                // lstPolicies keeps whatever the provider returned.
                if (lstPolicies == null || lstPolicies.nPolicyCount <= 0 || lstPolicies.rgPolicy == null || lstPolicies.rgPolicy.Length <= 0)
                {
                    System.Windows.Forms.MessageBox.Show("No dataSet protection policies are available.", "SnapManager for SQL Server",
                               MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            catch (Exception)
            {
                // A failure of the list call is reported as a warning, and the wizard goes on
                // without policies.
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while retrieving the list of Data Protection Policies from Protection Manager.",
                           MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                bPoliciesInitialized = true;
            }
        }

        /// <summary>
        /// False until the move page holds a database list; after that it follows that list's
        /// bDataSetPossible flag.
        /// </summary>
        public bool IsDataProtectionPossible
        {
            get
            {
                if (ctrlConfigMoveDB == null || ctrlConfigMoveDB.m_pDBs == null)
                {
                    return false;
                }
                return ctrlConfigMoveDB.m_pDBs.bDataSetPossible;                
            }
        }
    }
}
