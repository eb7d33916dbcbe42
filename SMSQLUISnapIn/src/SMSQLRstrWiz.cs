using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Restore Wizard. The same wizard restores a backup or, opened for reseed, reseeds a database
    /// from it; the pages read OpenedForReseed to choose their wording and their next page. Finish
    /// is run by the end page (SMSQLWzRstrEnd), which prepares the restore input and hands it to the
    /// status dialog.
    /// </summary>
    public class SMSQLRstrWiz : SMWizBase
    {
        #region Control/Class Variables
        public SMSQLWzRstrSrcServer ctrlRstrSrcServer;
        public SMSQLWzRstrUnmanagedSrc ctrlRstrUnmanagedSrc;
        public SMSQLWzRstrDBs ctrlRstrDBs;
        public SMSQLWzRstrTLs ctrlRstrTLs;
        public SMSQLWzRstrTLNote ctrlRstrTLNote;
        public SMSQLWzRstrDBState ctrkRstrDBState;
        public SMSQLWzRstrVDIskDBState ctrkRstrVDiskDBState;
        public SMSQLWzRstrDBNewName ctrlRstrNewDBName;
        public SMSQLWzRstrVDiskDBNewName ctrlRstrVDiskNewDBName;
        public SMSQLWzRstrRestoreServer ctrlRstrServer;
        public SMSQLWzRstrTargetServer ctrlTargetServer;
        public SMSQLWzRstrVerificationSettings ctrlVerification;
        public SMSQLWzRstrSettings ctrlRestoreSettings;
        public SMSQLWzRstrRunCmd ctrlRstrRunCmd;
        public SMSQLWzRstrEnd ctrlRstrEnd;
        public SmSqlWzRstrEndFind ctrlRstrEndFind;

        public SMSQLAgent m_Agent;
        public SMSQLRestoreNode m_RestoreNode;
        public SMSQLRestoreData m_RstData = new SMSQLRestoreData();
        public SMSQLRestoreProvider m_RstProvider;
        public SMSQLLoadRestoreBackups m_loadRestoreNew;
        public bool bInitialized = false;

        private bool m_bReseed = false;

        protected static string RESTORE_SRC_SERVER = "RESTORE_SRC_SERVER";
        protected static string RESTORE_UNMANAGED_SRC = "RESTORE_UNMANAGED_SRC";
        protected static string RESTORE_DBS = "RESTORE_DBS";
        protected static string RESTORE_TLS = "RESTORE_TLS";
        protected static string RESTORE_TLNOTE = "RESTORE_TLNOTE";
        protected static string RESTORE_DBSTATE = "RESTORE_DBSTATE";
        protected static string RESTORE_VDISK_DBSTATE = "RESTORE_VDISK_DBSTATE";
        protected static string RESTORE_NEW_DBNAME = "RESTORE_NEW_DBNAME";
        protected static string RESTORE_VDISK_NEW_DBNAME = "RESTORE_VDISK_NEW_DBNAME";
        protected static string RESTORE_SERVER = "RESTORE_SERVER";
        protected static string RESTORE_TARGET_SERVER = "RESTORE_TARGET_SERVER";
        protected static string RESTORE_VERIFICATION = "RESTORE_VERIFICATION";
        protected static string RESTORE_SETTINGS = "RESTORE_SETTINGS";
        protected static string RESTORE_RUNCMD = "RESTORE_RUNCMD";
        protected static string RESTORE_END = "RESTORE_END";
        protected static string RESTORE_FIND_SRC = "RESTORE_FIND_SRC";
        protected static string RESTORE_FIND_END = "RESTORE_FIND_END";
        #endregion

        /// <summary>
        /// True when the wizard was opened to reseed a database rather than to restore it.
        /// </summary>
        public bool OpenedForReseed
        {
            get { return m_bReseed; }
        }

        /// <summary>
        /// Builds the restore (or reseed) pages for the server of the given restore node.
        /// </summary>
        public SMSQLRstrWiz(SMSQLRestoreNode restoreNode, bool bReseed)
            : this(restoreNode)
        {
            m_bReseed = bReseed;

            ctrlRstrSrcServer = new SMSQLWzRstrSrcServer(m_Agent);
            ctrlRstrUnmanagedSrc = new SMSQLWzRstrUnmanagedSrc(m_Agent);
            ctrlRstrDBs = new SMSQLWzRstrDBs(m_Agent);
            ctrlRstrTLs = new SMSQLWzRstrTLs(m_Agent);
            ctrlRstrTLNote = new SMSQLWzRstrTLNote(m_Agent);
            ctrkRstrDBState = new SMSQLWzRstrDBState();
            ctrkRstrVDiskDBState = new SMSQLWzRstrVDIskDBState(m_Agent);
            ctrlRstrNewDBName = new SMSQLWzRstrDBNewName(m_Agent);
            ctrlRstrVDiskNewDBName = new SMSQLWzRstrVDiskDBNewName(m_Agent);
            ctrlRstrServer = new SMSQLWzRstrRestoreServer(m_Agent);
            ctrlTargetServer = new SMSQLWzRstrTargetServer(m_Agent);
            ctrlVerification = new SMSQLWzRstrVerificationSettings(m_Agent);
            ctrlRestoreSettings = new SMSQLWzRstrSettings(m_Agent);
            ctrlRstrRunCmd = new SMSQLWzRstrRunCmd(m_Agent);
            ctrlRstrEnd = new SMSQLWzRstrEnd(m_Agent);

            ctrlRstrDBs.m_bReseed = bReseed;
            ctrlRstrTLs.m_bReseed = bReseed;
            ctrlRstrEnd.m_bReseed = bReseed;

            // Pages may share a step: both database state pages show as one step, and so do the
            // two new name pages.
            List<string> stepList = new List<string>();
            stepList.Add(SMSQLResource.W_RSTR_START);
            stepList.Add(SMSQLResource.W_RSTR_SRC_SERVER);
            stepList.Add(SMSQLResource.W_RSTR_OTHER_SRC_SERVER);
            stepList.Add(SMSQLResource.W_RSTR_DBS);
            stepList.Add(SMSQLResource.W_RSTR_TLS);
            stepList.Add(SMSQLResource.W_RSTR_DBSTATE);
            stepList.Add(SMSQLResource.W_RSTR_NEW_DBNAME);
            stepList.Add(SMSQLResource.W_RSTR_DEST_SERVER);
            stepList.Add(SMSQLResource.W_RSTR_TARGET_SERVER);
            stepList.Add(SMSQLResource.W_RSTR_VERIFICATION);
            stepList.Add(SMSQLResource.W_RSTR_SETTINGS);
            stepList.Add(SMSQLResource.W_RSTR_RUNCMD);
            stepList.Add(SMSQLResource.W_RSTR_END);
            InitializeWizard(bReseed ? "SnapManager for SQL Server Reseed Wizard" : "SnapManager for SQL Server Restore Wizard",
                SMSQLResource.W_RSTR_START, stepList);

            Dictionary<string, Control> mapControls = new Dictionary<string, Control>();
            mapControls.Add(RESTORE_SRC_SERVER, ctrlRstrSrcServer);
            mapControls.Add(RESTORE_UNMANAGED_SRC, ctrlRstrUnmanagedSrc);
            mapControls.Add(RESTORE_DBS, ctrlRstrDBs);
            mapControls.Add(RESTORE_TLS, ctrlRstrTLs);
            mapControls.Add(RESTORE_TLNOTE, ctrlRstrTLNote);
            mapControls.Add(RESTORE_DBSTATE, ctrkRstrDBState);
            mapControls.Add(RESTORE_VDISK_DBSTATE, ctrkRstrVDiskDBState);
            mapControls.Add(RESTORE_NEW_DBNAME, ctrlRstrNewDBName);
            mapControls.Add(RESTORE_VDISK_NEW_DBNAME, ctrlRstrVDiskNewDBName);
            mapControls.Add(RESTORE_SERVER, ctrlRstrServer);
            mapControls.Add(RESTORE_TARGET_SERVER, ctrlTargetServer);
            mapControls.Add(RESTORE_VERIFICATION, ctrlVerification);
            mapControls.Add(RESTORE_SETTINGS, ctrlRestoreSettings);
            mapControls.Add(RESTORE_RUNCMD, ctrlRstrRunCmd);
            mapControls.Add(RESTORE_END, ctrlRstrEnd);
            InitializeControls(mapControls);

            ShowWizardPage(m_mapControls[RESTORE_SRC_SERVER].Tag as SMWzPageMetadata);
        }

        /// <summary>
        /// Common part of the restore and find wizards: agent, restore data and form settings. The
        /// pages are built by the caller.
        /// </summary>
        protected SMSQLRstrWiz(SMSQLRestoreNode restoreNode)
        {
            Icon = SMSQLKeyStrings.AppIcon;
            InitializeComponent();

            m_RestoreNode = restoreNode;
            m_Agent = restoreNode.m_Agent;

            // The backups are first loaded from the connected server.
            m_RstData.m_strRestoreHost = m_Agent.m_Data.m_strServerName;
            m_RstData.m_strSIFDir = string.Empty;
            m_RstData.m_bSqlServerRootChanged = true;
            m_RstData.m_strMountSvrName = m_Agent.m_Data.m_strMountSvrName;
            m_RstData.m_strMountLogin = m_Agent.m_Data.m_strMountLogin;
            m_RstData.m_strMountPasswd = m_Agent.m_Data.m_strMountPasswd;
            m_RstData.m_bMountNTAuth = m_Agent.m_Data.m_bMountNTAuth;
        }

        public void LoadWizard()
        {
            base.ShowDialog();
            btnNext.Select();
        }

        /// <summary>
        /// Carries the settings page's choices for a backup kept on secondary storage into the
        /// restore input: whether the remote copy is used and, without local access to it, which
        /// proxy server reads it.
        /// </summary>
        public void ProcessRestoreFromArchiveOptions(ref SmSqlRestoreDbIn rstIn)
        {
            bool bRemote = false;
            if (ctrlRstrDBs != null && ctrlRstrDBs.treeRestore != null)
            {
                bRemote = ctrlRstrDBs.treeRestore.IsRemoteBackupToBeRestored();
            }
            rstIn.bUseRemoteBackup = bRemote;
            rstIn.bNoLocalAccessToRemoteBackup = bRemote && ctrlRestoreSettings.checkNoAccessToSecondary.Checked;
            if (rstIn.bNoLocalAccessToRemoteBackup)
            {
                rstIn.wszProxyServer = ctrlRestoreSettings.textProxyServer.Text.Trim();
            }
        }

        #region IContainer Members
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(741, 566);
            this.Name = "SMSQLRstrWiz";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "SnapManager for SQL Server Restore Wizard";
        }
        #endregion
    }

    /// <summary>
    /// Find Backups wizard: takes the SnapInfo folder of unmanaged backups and, on Finish, hands
    /// the search settings to the Restore node, which reloads its tree with them.
    /// </summary>
    public class SmSqlWzRstrFind : SMSQLRstrWiz
    {
        public SMSQLWzRstrUnmanagedSrcFind ctrlRstrUnmanagedSrcFind;

        public SmSqlWzRstrFind(SMSQLRestoreNode restoreNode)
            : base(restoreNode)
        {
            ctrlRstrUnmanagedSrcFind = new SMSQLWzRstrUnmanagedSrcFind(m_Agent);
            ctrlRstrEndFind = new SmSqlWzRstrEndFind(m_Agent);

            List<string> stepList = new List<string>();
            stepList.Add(SMSQLResource.W_RSTR_OTHER_SRC_SERVER);
            stepList.Add(SMSQLResource.W_RSTR_FIND_BACKUPS_END);
            InitializeWizard("SnapManager for SQL Server Find Backups", SMSQLResource.W_RSTR_OTHER_SRC_SERVER, stepList);

            Dictionary<string, Control> mapControls = new Dictionary<string, Control>();
            mapControls.Add(RESTORE_FIND_SRC, ctrlRstrUnmanagedSrcFind);
            mapControls.Add(RESTORE_FIND_END, ctrlRstrEndFind);
            InitializeControls(mapControls);

            // Unmanaged backups are searched for on this server's instance.
            m_RstData.m_bArchieve = true;
            ShowWizardPage(m_mapControls[RESTORE_FIND_SRC].Tag as SMWzPageMetadata);
        }
    }
}
