/*
 * Wizard page, shared by the restore wizard and the clone wizard, where the user picks the SQL
 * Server instance to restore or clone to. The m_bClone flag decides which wizard Initialize casts
 * its host to, and so whether m_Wizard or m_CWizard is read and written later on. OnActivatePage
 * proposes a default server from the restore provider, the agent or the clone tree, and in clone
 * mode it also loads that server's mount-point setting; the browse button lets the user pick
 * another server. ActionNext checks the choice, copies it into the wizard's restore data, and
 * picks the next page from the DBCC result of the selected full backup and the clone type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using SMUIBaseLib;
using SMSQLUISnapIn.Resources;
using SMSQLClientCommon;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    public class SMSQLWzRstrRestoreServer : UserControl, ISMWizardPage
    {
        /// <summary>
        /// Agent passed to the constructor; used for instance-name expansion, mount-point lookup
        /// and validation, and it receives the clone database and instance names.
        /// </summary>
        public SMSQLAgent m_Agent = null;
        public SMSQLRstrWiz m_Wizard = null;
        /// <summary>
        /// Must be set before Initialize, which reads it to decide which wizard field is filled;
        /// the other field stays null.
        /// </summary>
        public bool m_bClone = false;
        public SMSQLCloneWiz m_CWizard = null;

        /// <summary>
        /// Host wizard, set by Initialize or the WzBase setter; used to add the next page and to
        /// show the previous one.
        /// </summary>
        protected SMWizBase m_smWz = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.Button btnBrowseServer;
        private System.Windows.Forms.RadioButton radioButtonMP;
        private System.Windows.Forms.RadioButton radioButtonDrvLetter;
        private System.Windows.Forms.Label labelMPDirDes;
        private System.Windows.Forms.GroupBox groupBoxLUNAccess;
        private System.Windows.Forms.TextBox textMountDir;

        /// <summary>
        /// Starts as the local machine name and is replaced by the server OnActivatePage proposes;
        /// ActionNext compares its host root with the chosen server's to set
        /// m_bRestoreFromOtherServer for archive restores.
        /// </summary>
        public string m_strSourceOriginalSqlServer = System.Environment.MachineName;

        public SMSQLWzRstrRestoreServer(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();

            // The metadata is kept in Tag; ActionNext, ActionBack and IsNextSet read it back from
            // there to reach the current panel and the previous and next pages.
            SMWzPageMetadata md = new SMWzPageMetadata(this);
            Tag = md;
        }

        #region ISMWizardPage members

        public SMWizBase WzBase
        {
             get { return m_smWz; }
             set { m_smWz = value; }
        }

        //
        // return an ID that needs to be unique for this page
        // string comparison is done on the ID
        // note : only the wizard has to read this string
        public string NavigationID
        {
            get 
            { 
                // Clone and restore modes return different IDs because the wizard tells pages
                // apart by comparing this string.
                if (m_bClone)
                {
                    return SMSQLResource.W_CLONE_SERVER;
                }
                else
                {
                    return SMSQLResource.W_RSTR_DEST_SERVER;
                }
            }
        }

        //
        // return the Page Title
        public string PageTitle
        {
            get 
            { 
                return String.Empty;
            }
        }

        /// <summary>
        /// Runs each time the page is shown. It fills txtServer only while the box is empty, so
        /// coming back with Back keeps whatever the user entered or browsed.
        /// </summary>
        public void OnActivatePage()
        {
            //never overwrite Restore path info when the wizard go back to this page
            if (!String.IsNullOrEmpty(txtServer.Text) || txtServer.Text.Trim() != "")
            {
                //user already select a restore path 
                return;
            }

            string strSql;
            string strServer = String.Empty;
            string strPath;
            if( m_bClone )
            {
                switch (m_CWizard.m_nCloneType)
                {
                    case EnumCloneType.CloneBkSetDB:
                    {
                        // Backup-set clones take the server of the backup source selected in the
                        // provider; if nothing is selected, the provider's own server name is
                        // used.
                        if (!m_CWizard.m_RstProvider.GetSelectedDefaultRestoreSourceNames(out strSql, out strServer, out strPath))
                        {
                            strServer = m_CWizard.m_RstProvider.m_strServer;
                        }
                        break;
                    }
                    case EnumCloneType.CloneProdDB:
                    case EnumCloneType.CloneOfClonedDB:
                    default:
                    {
                        // Production clones, clones of clones and any other type start from the
                        // agent's instance name, or from its server name when the instance is
                        // empty.
                        if (null!=m_CWizard && null!=m_CWizard.m_Agent )
                        {
                            if (!String.IsNullOrEmpty(m_CWizard.m_Agent.m_strInstance))
                            {
                                strServer = m_CWizard.m_Agent.m_strInstance;
                            }
                            else if (!String.IsNullOrEmpty(m_CWizard.m_Agent.m_strServer))
                            {
                                strServer = m_CWizard.m_Agent.m_strServer;
                            }
                            // On a non-cluster agent the clone tree is scanned in order. The first
                            // instance with at least one database found by GetDatabasesEx supplies
                            // the clone database name stored on m_Agent and replaces the server
                            // name; later instances are ignored.
                            if (!m_CWizard.m_Agent.m_Data.m_bMSCS )
                            {
                                List<TreeNode> instances = m_CWizard.ctrlCloneDbs.treeBackup.GetInstances();
                                string strOriginalServer = String.Empty;
                                foreach (TreeNode instanceNode in instances)
                                {
                                    SmSqlDatabases svr = (instanceNode.Tag as SMNode).m_Data["DATA"] as SmSqlDatabases;
                                    List<TreeNode> databases = m_CWizard.ctrlCloneDbs.treeBackup.GetDatabasesEx(true, true, svr.wszServer);
                                    if (databases.Count != 0)
                                    {
                                        SmSqlDatabase cloneDatabases = ((databases[0] as TreeNode).Tag as SMNode).m_Data["DATA"] as SmSqlDatabase;
                                        m_Agent.m_Data.m_strCloneDb = cloneDatabases.wszDbName;
                                        strOriginalServer = svr.wszServer;
                                        break;
                                    }
                                }
                                if (!String.IsNullOrEmpty(strOriginalServer))
                                {
                                    strServer = strOriginalServer;
                                }
                            }
                        }
                        break;
                    }
                }
                
                // Falls back to the local machine so that the mount-point lookup and the two
                // stored names are never empty.
                if (String.IsNullOrEmpty(strServer))
                {
                    strServer = System.Environment.MachineName;
                }
                // Loads the target's mount-point settings into the radio buttons and the directory
                // box, then records the server as the clone's original server and as the agent's
                // clone instance.
                DisplayTargetServerMountPointSetting(strServer);
                m_CWizard.m_RstData.m_strOrigServer = strServer;
                m_Agent.m_Data.m_strCloneInst = strServer;
            }
            else
            {
                // Restore mode uses the same selected-source rule with the same fallback as
                // backup-set clones.
                if (!m_Wizard.m_RstProvider.GetSelectedDefaultRestoreSourceNames(out strSql, out strServer, out strPath))
                {
                    strServer = m_Wizard.m_RstProvider.m_strServer;
                }
            }
            // Only the restore path can still be empty here, since the clone path has already
            // filled it.
            if (String.IsNullOrEmpty(strServer))
            {
                strServer = System.Environment.MachineName;
            }
            

            // The proposed server is both shown and kept as the source server for the later host
            // comparison in ActionNext.
            txtServer.Text = strServer;
            m_strSourceOriginalSqlServer = strServer;
        }

        public bool ShowHelp
        {
            get { return true; }
        }

        public bool ShowBack
        {
            get { return true; }
        }

        //
        // this page always shows next button
        public bool ShowNext
        {
            get { return true; }
        }

        //
        // does not show the finish button
        public bool ShowFinish
        {
            get { return false; }
        }

        //
        // shows the cancel button
        public bool ShowCancel
        {
            get { return true; }
        }

        /// <summary>
        /// Stores the host and casts it to the wizard type that matches m_bClone; if the host is of
        /// another type, the cast leaves the field null.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;

            if (m_bClone)
            {
                m_CWizard = m_smWz as SMSQLCloneWiz;
            }
            else
            {
                m_Wizard = m_smWz as SMSQLRstrWiz;
            }
        }

        /// <summary>
        /// Get the sql server host name (without instance)
        /// </summary>
        /// <param name="strServer">server name with instance</param>
        /// <returns>sql host name</returns>
        private string GetSQLServerHostName(String strServer)
        {
            string strInst = null;
            if (String.IsNullOrEmpty(strServer))
            {
                return String.Empty;
            }
            // Example: for "HOST1\INST2" IndexOf returns 5 and Substring(0, 5) gives "HOST1"; a
            // name with no backslash is returned as it is.
            int iPos = strServer.IndexOf("\\");
            if (iPos != -1)
            {
                strInst = strServer.Substring(0, iPos);
            }
            else
            {
                strInst = strServer;
            }
            return strInst;
        }

        /// <summary>
        /// Every failed check returns without adding a page, so the user stays here. Any exception
        /// is caught and shown in a message box instead of moving on.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                // Only an exactly empty box is rejected here; the text is trimmed when it is
                // copied into the restore data.
                if (txtServer.Text == "")
                {
                    MessageBox.Show("Please select appropriate server name.", SMSQLResource.MSG_TITLE,
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                if (m_bClone)
                {
                    m_CWizard.m_RstData.m_strNewServer = txtServer.Text.Trim();
                    // m_bUseDrvAvail mirrors the drive-letter radio button.
                    if (radioButtonDrvLetter.Checked)
                    {
                        m_CWizard.m_RstData.m_bUseDrvAvail = true;
                    }
                    else
                    {
                        m_CWizard.m_RstData.m_bUseDrvAvail = false;
                    }
                    // A mount directory is needed in both modes; with drive letters chosen it
                    // serves as the fallback when no letter is free.
                    if (String.IsNullOrEmpty(textMountDir.Text))
                    {
                        if (radioButtonDrvLetter.Checked)
                        {
                            MessageBox.Show("Please specify mount point directory even if drive letter is selected. The mount point directory will be used if there is no available drive letter.", SMSQLResource.MSG_TITLE,
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        else
                        {
                            MessageBox.Show("Please specify mount point directory.", SMSQLResource.MSG_TITLE,
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        return;
                    }
                    m_CWizard.m_RstData.m_strMountDirOnNewServer = textMountDir.Text.Trim();

                    // The chosen server becomes the only entry in the clone wizard's list of new
                    // instances.
                    m_CWizard.m_lstNewInstances.Clear();
                    m_CWizard.m_lstNewInstances.Add(m_CWizard.m_RstData.m_strNewServer);

                    m_CWizard.m_RstData.m_bMountDb = true;

                    if ((null != m_CWizard) && (null!= m_CWizard.m_RstData))
                    {
                        // Checks the target with the credentials saved by the browse dialog and
                        // the drive-letter choice; a false result keeps the user on this page.
                        bool bVerRet = m_CWizard.m_Agent.VerifyRestoreToAlternative2(m_CWizard.m_RstData.m_strNewServer,
                                                        m_CWizard.m_RstData.m_bResMountAuth,
                                                        m_CWizard.m_RstData.m_strResMountLogin, m_CWizard.m_RstData.m_strResMountPasswd, m_CWizard.m_RstData.m_bUseDrvAvail);
                        
                        if (!bVerRet)
                            return;
                    }

                    // The mount directory is then checked on the target server, and a failure also
                    // keeps the user here.
                    if (!m_CWizard.m_Agent.ValidateMountPoint(m_CWizard.m_RstData.m_strNewServer, m_CWizard.m_RstData.m_strMountDirOnNewServer))
                    {
                        return;
                    }
                }
                else
                {
                    m_Wizard.m_RstData.m_strNewServer = txtServer.Text.Trim();

                    // Only host parts are compared, without regard to case: "HOST1\INST2" against
                    // "host1" counts as the same host, so another instance on the same machine
                    // gives no warning. For a different host, only a Yes answer continues.
                    string strNewServer = GetSQLServerHostName(m_Wizard.m_RstData.m_strNewServer);
                    string strCurrentServer = GetSQLServerHostName(m_Agent.m_Data.m_strServerName);
                    if (String.Compare(strNewServer, strCurrentServer, true) != 0)
                    {
                        string strMSG = String.Format("SnapManager does not support restore to remote server '{0}' unless you are restoring a backup created from a different server or restoring to alternate location. You can clone databases to a remote target instead. Restore might fail if you choose to continue. Do you still want to continue the restore? ", strNewServer);
                        DialogResult res = MessageBox.Show(strMSG, Resources.SMSQLResources.MSG_TITLE,
                                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                        if (res != DialogResult.Yes)
                            return;
                    }

                    // Restore mode restores the database instead of mounting it; clone mode sets
                    // this flag to true.
                    m_Wizard.m_RstData.m_bMountDb = false;

                    // On a cluster, unless the special SERVER_ORIGNAME_BYVDISK name was entered,
                    // the name is expanded to a full instance name and compared with the agent's
                    // instance, ignoring case. On a mismatch, Yes switches both the restore data
                    // and the box to the agent's instance; No asks a second question, where No
                    // stays on the page and Yes keeps the user's name.
                    if (m_Agent.m_Data.m_bMSCS && m_Wizard.m_RstData.m_strNewServer != SMSQLKeyStrings.SERVER_ORIGNAME_BYVDISK)
                    {
                        string newSqlServerInstanceName = m_Wizard.m_RstData.m_strNewServer;
                        m_Agent.GetFullInstanceName(ref newSqlServerInstanceName, m_Wizard.m_RstData.m_strNewServer);
                        if (!String.IsNullOrEmpty(m_Agent.m_strInstance) && newSqlServerInstanceName.ToLower() != m_Agent.m_strInstance.ToLower())
                        {
                            string strWarnMsg = String.Format("You should only specify the SQL virtual server [{0}] as Restore to Server.\n\nDo you want to restore the selected backup to SQL Server instance [{1}]?", m_Agent.m_strInstance, m_Agent.m_strInstance);
                            DialogResult res = MessageBox.Show(strWarnMsg, SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (res != DialogResult.Yes)
                            {
                                string strMSG = "Warning: The restore will fail if you proceed further.\nDo you still wish to proceed further ?";
                                DialogResult ret = MessageBox.Show(strMSG, SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
                                if (ret == DialogResult.No)
                                    return;
                            }
                            else
                            {
                                m_Wizard.m_RstData.m_strNewServer = m_Agent.m_strInstance;
                                txtServer.Text = m_Agent.m_strInstance;
                            }
                        }
                    }
                    // For archive restores the flag is cleared first and set again only when the
                    // host roots of the source server and the chosen server differ, ignoring case.
                    if (m_Wizard.m_RstData.m_bArchieve)
                    {
                        m_Wizard.m_RstData.m_bRestoreFromOtherServer = false;
                        SmSqlSrvName oOldSqlSvrName = new SmSqlSrvName(m_strSourceOriginalSqlServer);
                        SmSqlSrvName oNewSqlSvrName = new SmSqlSrvName(m_Wizard.m_RstData.m_strNewServer);

                        if (String.Compare(oOldSqlSvrName.GetHostRoot(), oNewSqlSvrName.GetHostRoot(), true) != 0)
                        {
                            m_Wizard.m_RstData.m_bRestoreFromOtherServer = true;
                        }
                    }
                }
                // The current panel is hidden before the next page is added.
                SMWzPageMetadata md = Tag as SMWzPageMetadata;
                md.m_panelCurrent.Visible = false;
                // The default value remains when the clone type is E_NULL or a clone of a clone;
                // otherwise the provider's instance, database, filegroup and full-backup indexes
                // select the full backup whose DBCC result is read.
                EnumDBCCResult eDBCC = default(EnumDBCCResult);
                if (m_bClone)
                {
                    if (m_CWizard.m_nCloneType != EnumCloneType.E_NULL && m_CWizard.m_nCloneType != EnumCloneType.CloneOfClonedDB)
                    {
                        SMSQLRestoreProvider provider = m_CWizard.m_RstProvider;
                        eDBCC = provider.m_pDataSet.pDBsSet[provider.m_nInstanceIndex].pDbSet[provider.m_nDbIndex].pFGSet[provider.m_nFileGroupIndex].pFullSet[provider.m_nFullBkIndex].nDBCC;
                    }
                }
                else
                {
                    SMSQLRestoreProvider provider = m_Wizard.m_RstProvider;
                    eDBCC = provider.m_pDataSet.pDBsSet[provider.m_nInstanceIndex].pDbSet[provider.m_nDbIndex].pFGSet[provider.m_nFileGroupIndex].pFullSet[provider.m_nFullBkIndex].nDBCC;
                }
                // If the backup carries a DBCC result, success or failure, restore settings follow
                // directly. Otherwise production clones, clones of clones and every restore go to
                // verification, while other clone types go to restore settings.
                if (eDBCC == EnumDBCCResult.E_DBCC_FAIL || eDBCC == EnumDBCCResult.E_DBCC_SUCCESS)
                {
                    if (m_bClone)
                    {
                        m_smWz.AddtoWizard(this, m_CWizard.ctrlRestoreSettings);
                    }
                    else
                    {
                        m_smWz.AddtoWizard(this, m_Wizard.ctrlRestoreSettings);
                    }
                }
                else
                {
                    if (m_bClone)
                    {
                        switch (m_CWizard.m_nCloneType)
                        {
                        case EnumCloneType.CloneProdDB:
                        case EnumCloneType.CloneOfClonedDB:
                            m_smWz.AddtoWizard(this, m_CWizard.ctrlVerification);
                            break;
                        default:
                            m_smWz.AddtoWizard(this, m_CWizard.ctrlRestoreSettings);
                            break;
                        }
                    }
                    else
                    {
                        m_smWz.AddtoWizard(this, m_Wizard.ctrlVerification);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("An Error occurred loading the Configuration data. Please try restarting the Wizard.\nDetails : " + e.Message,
                            SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Hides this page and shows the previous page recorded in the metadata; nothing is saved,
        /// and because txtServer is not cleared, OnActivatePage keeps the entry when the user
        /// returns.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata md = Tag as SMWzPageMetadata;
            md.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(md.m_wzPrev);
        }

        /// <summary>
        /// Cancel and Finish are always allowed from this page.
        /// </summary>
        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }

        ////////////////////////////////////////////////////////////////////
        // here you may override some action handlers
        private bool IsNextSet
        {
            // True only when the page has metadata and that metadata names a next page.
            get
            {
                SMWzPageMetadata md = Tag as SMWzPageMetadata;
                if (null == md)
                    return false;

                if (null == md.m_wzNext)
                    return false;

                return true;
            }
        }

        public void ActionHelp()
        {
            // The help topic depends on the mode; both topics are opened from the same compiled
            // help file.
            string strHelpFile = "GUID-BAEAEEE5-2FBB-4F8B-943A-0D982684D3B4.html";
            if (m_bClone)
            {
                strHelpFile = "GUID-1E16E4C1-0580-4658-AFFE-17725146F560.html";
            }

            Help.ShowHelp(this, "SnapMgrSql.chm", strHelpFile);
        }

        #endregion
        #region control event handlers

        //
        // Browse server 
        private void btnBrowseServer_Click(object sender, EventArgs e)
        {
            // Clone mode and mount restores may pick remote servers, while plain restores limit
            // the dialog to local ones. Any exception is swallowed, leaving the earlier choice in
            // place.
            try
            {
                SMSQLBrowseServerDlg dlg = new SMSQLBrowseServerDlg();
                dlg.m_Agent = m_Agent;
                if (m_bClone)
                {
                    dlg.m_bLocalOnly = false;
                }
                else if (!m_Wizard.m_RstData.m_bMountDb)
                {
                    dlg.m_bLocalOnly = true;
                }
                else
                {
                    dlg.m_bLocalOnly = false;
                    dlg.Text = "Select a SQL Server to mount:";             
                }
                string strServer = "";

                // In restore mode with a non-empty SIF directory and a backup that is not from
                // another server, the dialog starts at the full instance name of the current
                // target; otherwise it starts empty.
                if (!m_bClone && m_Wizard.m_RstData.m_strSIFDir != "" && !m_Wizard.m_RstData.m_bRestoreFromOtherServer)
                {
                    m_Agent.GetFullInstanceName(ref strServer, m_Wizard.m_RstData.m_strNewServer);
                }

                dlg.m_strServer = strServer;
                // On OK the server, login, password and the Windows-authentication choice go into
                // the active wizard's restore data; clone mode passes them to the target check in
                // ActionNext and also reloads the mount-point settings for the new server.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    txtServer.Text = dlg.m_strJobServer;
                    if (m_bClone)
                    {
                        m_CWizard.m_RstData.m_strNewServer = dlg.m_strJobServer;

                        m_CWizard.m_RstData.m_strResMountLogin = dlg.ctrlServer.m_strLogin;
                        m_CWizard.m_RstData.m_strResMountPasswd = dlg.ctrlServer.m_strPasswd;
                        m_CWizard.m_RstData.m_bResMountAuth = dlg.ctrlServer.rdNTAuth.Checked;

                        DisplayTargetServerMountPointSetting(dlg.m_strJobServer);
                    }
                    else
                    {
                        m_Wizard.m_RstData.m_strNewServer = dlg.m_strJobServer;

                        m_Wizard.m_RstData.m_strResMountLogin = dlg.ctrlServer.m_strLogin;
                        m_Wizard.m_RstData.m_strResMountPasswd = dlg.ctrlServer.m_strPasswd;
                        m_Wizard.m_RstData.m_bResMountAuth = dlg.ctrlServer.rdNTAuth.Checked;
                    }
                    txtServer.Update();
                }
            }
            catch (Exception)
            {
            }
        }

        private void chkRestoreWritable_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bClone)
            {
                m_Wizard.m_RstData.m_bMountDb = true;
            }
            else
            {
                m_Wizard.m_RstData.m_bMountDb = false;
            }
        }

        #endregion

        /// <summary>
        /// Clone mode relabels the page, while restore mode hides the mount-point controls, because
        /// ActionNext reads them only in clone mode. Exceptions are ignored.
        /// </summary>
        private void SMSQLWzRstrRestoreServer_Load(object sender, EventArgs e)
        {
            try
            {
                if (m_bClone)
                {
                    lblInfo.Text = "\n\n\n\n\n\n\n\n\nSpecify the server where you want to clone the selected database";
                    lblServer.Text = "Clone Server Instance: ";
                }
                else
                {
                    groupBoxLUNAccess.Visible = false;
                    labelMPDirDes.Visible = false;
                    textMountDir.Visible = false;
                }
            }
            catch (Exception)
            {
                ; //Do Nothing.
            }
        }

        /// <summary>
        /// Each radio handler acts only when its own button becomes checked; unchecking is covered
        /// by the other button's handler firing.
        /// </summary>
        private void radioButtonDrvLetter_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonDrvLetter.Checked)
            {
                textMountDir.Enabled = false;
            }
        }

        private void radioButtonMP_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonMP.Checked)
            {
                textMountDir.Enabled = true;
            }
        }

        /// <summary>
        /// Asks the agent for the mount-point settings of the instance. bUseDrvLetter starts true,
        /// so if the agent leaves it unchanged the drive-letter option is selected. The directory
        /// is shown in both cases but can only be edited in mount-point mode.
        /// </summary>
        public void DisplayTargetServerMountPointSetting(String strSqlServerInstance)
        {
            string _strSqlServerInstance = strSqlServerInstance;
            string strMountDir = String.Empty;
            bool bUseDrvLetter = true;

            m_Agent.GetMountPointRegSettingsEx(ref _strSqlServerInstance, ref strMountDir, ref bUseDrvLetter, true);

            if (bUseDrvLetter)
            {
                radioButtonDrvLetter.Checked = true;
                textMountDir.Enabled = false;
            }
            else
            {
                radioButtonMP.Checked = true;
                textMountDir.Enabled = true;
            }
            textMountDir.Text = strMountDir;
        }

        /// <summary>
        /// Disposes the designer component container when disposing, then lets the base control
        /// release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and applies their text and layout from the resource file; it also
        /// wires the browse, radio and Load handlers that the rest of the page relies on.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzRstrRestoreServer));
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblServer = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.btnBrowseServer = new System.Windows.Forms.Button();
            this.radioButtonMP = new System.Windows.Forms.RadioButton();
            this.radioButtonDrvLetter = new System.Windows.Forms.RadioButton();
            this.labelMPDirDes = new System.Windows.Forms.Label();
            this.groupBoxLUNAccess = new System.Windows.Forms.GroupBox();
            this.textMountDir = new System.Windows.Forms.TextBox();
            this.groupBoxLUNAccess.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            // 
            // lblServer
            // 
            resources.ApplyResources(this.lblServer, "lblServer");
            this.lblServer.Name = "lblServer";
            // 
            // txtServer
            // 
            resources.ApplyResources(this.txtServer, "txtServer");
            this.txtServer.Name = "txtServer";
            // 
            // btnBrowseServer
            // 
            resources.ApplyResources(this.btnBrowseServer, "btnBrowseServer");
            this.btnBrowseServer.Name = "btnBrowseServer";
            this.btnBrowseServer.UseVisualStyleBackColor = true;
            this.btnBrowseServer.Click += new System.EventHandler(this.btnBrowseServer_Click);
            // 
            // radioButtonMP
            // 
            resources.ApplyResources(this.radioButtonMP, "radioButtonMP");
            this.radioButtonMP.Name = "radioButtonMP";
            this.radioButtonMP.TabStop = true;
            this.radioButtonMP.UseVisualStyleBackColor = true;
            this.radioButtonMP.CheckedChanged += new System.EventHandler(this.radioButtonMP_CheckedChanged);
            // 
            // radioButtonDrvLetter
            // 
            resources.ApplyResources(this.radioButtonDrvLetter, "radioButtonDrvLetter");
            this.radioButtonDrvLetter.Name = "radioButtonDrvLetter";
            this.radioButtonDrvLetter.TabStop = true;
            this.radioButtonDrvLetter.UseVisualStyleBackColor = true;
            this.radioButtonDrvLetter.CheckedChanged += new System.EventHandler(this.radioButtonDrvLetter_CheckedChanged);
            // 
            // labelMPDirDes
            // 
            resources.ApplyResources(this.labelMPDirDes, "labelMPDirDes");
            this.labelMPDirDes.Name = "labelMPDirDes";
            // 
            // groupBoxLUNAccess
            // 
            this.groupBoxLUNAccess.Controls.Add(this.radioButtonMP);
            this.groupBoxLUNAccess.Controls.Add(this.radioButtonDrvLetter);
            this.groupBoxLUNAccess.Controls.Add(this.labelMPDirDes);
            this.groupBoxLUNAccess.Controls.Add(this.textMountDir);
            resources.ApplyResources(this.groupBoxLUNAccess, "groupBoxLUNAccess");
            this.groupBoxLUNAccess.Name = "groupBoxLUNAccess";
            this.groupBoxLUNAccess.TabStop = false;
            // 
            // textMountDir
            // 
            resources.ApplyResources(this.textMountDir, "textMountDir");
            this.textMountDir.Name = "textMountDir";
            // 
            // SMSQLWzRstrRestoreServer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.groupBoxLUNAccess);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnBrowseServer);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.lblServer);
            this.Name = "SMSQLWzRstrRestoreServer";
            this.Load += new System.EventHandler(this.SMSQLWzRstrRestoreServer_Load);
            this.groupBoxLUNAccess.ResumeLayout(false);
            this.groupBoxLUNAccess.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
