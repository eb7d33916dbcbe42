/*
 * Provides the last page of the restore and clone wizards, which shows a read-only summary of the
 * chosen settings and starts the job when Finish is clicked. When the page is activated,
 * OnActivatePage clears the text box and DisplayConfirmation rebuilds it, one line per TextFunc
 * call, from the restore data and provider held by the owning wizard. m_bClone decides which
 * wizard field Initialize fills and which one every later method reads, so it must be set before
 * Initialize. On Finish, a restore runs SMSQLRestoreHelper.PrepareRestore and hands the result to
 * a non-modal status dialog. SmSqlWzRstrEndFind reuses the page to confirm and start a search for
 * backups instead of a restore.
 */
using System;
using System.Windows.Forms;

using SMSQLUISnapIn;
using SMUIBaseLib;
using GaldaLor.SnapManager.SMSQLServices;
using System.ComponentModel;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Wizard page bound to either a restore wizard or a clone wizard, chosen by m_bClone; it
    /// offers Back, Finish, Cancel and Help but no Next.
    /// </summary>
    public class SMSQLWzRstrEnd : System.Windows.Forms.UserControl, SMUIBaseLib.ISMWizardPage
    {
        /// <summary>
        /// Designer component container; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        
        /// <summary>
        /// Agent given to the constructor; ActionFinish passes it by ref to PrepareRestore, which
        /// may reassign this field, and then gives it to the status dialog.
        /// </summary>
        public SMSQLAgent m_Agent;
        
        //rich text box
        public System.Windows.Forms.RichTextBox txtConfirm;
        /// <summary>
        /// Table layout with the label panel in row 0 and the summary panel in row 1.
        /// </summary>
        public System.Windows.Forms.TableLayoutPanel tableRst;
        public System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Instruction text above the summary; the Load handler replaces it for clone and
        /// find-backups pages.
        /// </summary>
        public System.Windows.Forms.Label lblVrfy;
        public System.Windows.Forms.Panel panel2;

        /// <summary>
        /// Restore wizard; Initialize sets it only when m_bClone is false, and the restore path of
        /// ActionFinish and DisplayConfirmation reads it.
        /// </summary>
        public SMSQLRstrWiz m_Wizard;

        /// <summary>
        /// Selects clone mode: NavigationID, Initialize, DisplayConfirmation, ActionFinish,
        /// ActionHelp and the Load handler all branch on it.
        /// </summary>
        public Boolean m_bClone;
        /// <summary>
        /// Clone wizard; Initialize sets it only when m_bClone is true.
        /// </summary>
        public SMSQLCloneWiz m_CWizard;
        /// <summary>
        /// Status dialog from the last Finish, kept so that the next Finish can close it before
        /// opening a new one.
        /// </summary>
        private SMSQLStatusDlg Statusdlg;

        /// <summary>
        /// Reseed mode: it picks the reseed type for the status dialog and the reseed help topic.
        /// </summary>
        public Boolean m_bReseed;

        /// <summary>
        /// The Tag metadata is created after the designer controls exist; ActionBack reads it back
        /// to find the current panel and the previous page.
        /// </summary>
        public SMSQLWzRstrEnd(SMSQLAgent sqlAgent)
        {
            this.m_Agent = sqlAgent;
            //This call is required by the Windows Form Designer.
            InitializeComponent();

            //Indicate that this control is a wizard page and register it with its
            //parent...
            this.Tag = new SMWzPageMetadata(this);
        }

        #region ISMWizardPage interface
        // Local data

        // Use a private member so users of this page can have direct access..
        protected SMWizBase m_smWz = null;

        // Public read-write odd man out interface..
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
        /// Clone pages and restore pages report different navigation IDs, so the same class can be
        /// registered as the end page of either wizard.
        /// </summary>
        public virtual string NavigationID
        {
            get
            {
                if(m_bClone)
                    return SMSQLResource.W_CLONE_END;
                else
                return SMSQLResource.W_RSTR_END;
            }
        }

        public string PageTitle
        {
            get
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// The text is cleared first because TextFunc only appends; without this, coming back to
        /// the page would add a second copy of the summary.
        /// </summary>
        public void OnActivatePage()
        {
            txtConfirm.Text = "";
            DisplayConfirmation();
        }

        // Public read-only interface
        public bool ShowHelp
        {
            get
            {
                return true;
            }
        }
        public bool ShowBack
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Next is hidden and Finish is shown because this is the last page; ActionNext does
        /// nothing.
        /// </summary>
        public bool ShowNext
        {
            get
            {
                return false;
            }
        }
        public bool ShowFinish
        {
            get
            {
                return true;
            }
        }
        public bool ShowCancel
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The base wizard is cast to the clone or restore type according to m_bClone at this
        /// moment. If the cast fails the field is null, and DisplayConfirmation then shows its
        /// error box.
        /// </summary>
        public virtual void Initialize(SMWizBase smWz)
        {
            //Do local initialization here...
            this.m_smWz = smWz;
            if (m_bClone)
                this.m_CWizard = this.m_smWz as SMSQLCloneWiz;
            else
                this.m_Wizard = this.m_smWz as SMSQLRstrWiz;
        }

        public void ActionNext()
        {
            //Next for restore is meaningless
        }

        /// <summary>
        /// Relies on Tag still holding the SMWzPageMetadata set in the constructor: it hides this
        /// page's panel, then asks the wizard to show the previous page it records.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
            md.m_panelCurrent.Visible = false;
            this.m_smWz.ShowWizardPage(md.m_wzPrev);
        }

        public bool ActionCancel()
        {
            return true;
        }

        /// <summary>
        /// A clone page returns true at once and starts nothing here. A restore page prepares the
        /// restore, opens a status dialog for it, and returns false only when preparation fails.
        /// </summary>
        public virtual bool ActionFinish()
        {
            if(m_bClone)
            {
                return true;
            }

            try
            {
                // Any status dialog from an earlier Finish is closed and dropped first; an
                // exception from closing one that is already closed is swallowed.
                if (Statusdlg != null)
                {
                    Statusdlg.Close();
                    Statusdlg = null;
                }
            }
            catch (System.Exception)
            {
                // sink the exception as already close
            }
            SMSQLRestoreData RstData = null;
            SMSQLRestoreProvider RstProvider = null;
            
            SmSqlRestoreDbIn Rstdbin = null;

            RstData = m_Wizard.m_RstData;
            RstProvider = m_Wizard.m_RstProvider;

            // All three arguments are passed by ref, so the helper may replace the agent, data or
            // provider; the provider used later for SetRestoreStructure is whatever this call
            // leaves behind. A null result means preparation failed.
            Rstdbin = SMSQLRestoreHelper.PrepareRestore(ref m_Agent, 
                                                                ref RstData, 
                                                                ref RstProvider);
            if (Rstdbin == null)
            {
                MessageBox.Show("An error occurred while preparing for restore.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Lets the restore wizard adjust the prepared input for its restore-from-archive
            // options before the job is handed to the status dialog.
            if(!m_bClone)
                m_Wizard.ProcessRestoreFromArchiveOptions(ref Rstdbin);

            Statusdlg = new SMSQLStatusDlg(m_Agent);
            
            // The dialog type is the only thing that separates a reseed from a plain restore in
            // this method.
            if(m_bReseed)
            {
                Statusdlg.SetType((UInt32)SMSQLStatusDlg.SQLSTATUS_DLG_TYPE.SMSQLSTATUS_RESTORE_RESEED);
            }
            else
            {
            Statusdlg.SetType((UInt32)SMSQLStatusDlg.SQLSTATUS_DLG_TYPE.SMSQLSTATUS_RESTORE);
            }

            Statusdlg.m_Launch = m_Wizard;

            // Passes by ref the database entry the provider has selected, indexed first by
            // instance and then by database, together with the prepared input. The dialog is shown
            // non-modally, so Finish returns while the dialog stays open.
            Statusdlg.SetRestoreStructure(ref RstProvider.m_pDataSet.pDBsSet[RstProvider.m_nInstanceIndex].pDbSet[RstProvider.m_nDbIndex], Rstdbin);
            Statusdlg.Show();
            return true;
        }

        private Boolean IsNextSet
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Picks the help topic in the product's help file. Reseed is checked before clone, so a
        /// page with both flags set shows the reseed topic.
        /// </summary>
        public void ActionHelp()
        {
            String strHelpID = "GUID-BAEAEEE5-2FBB-4F8B-943A-0D982684D3B4.html";
            if (m_bReseed)
            {
                strHelpID = "GUID-2DEC9D6D-C6B2-44FC-A59C-1C05F30B826C.html";
            }
            else if (m_bClone)
            {
                strHelpID = "GUID-1E16E4C1-0580-4658-AFFE-17725146F560.html";
            }
            Help.ShowHelp(this, "SnapMgrSql.chm", strHelpID);
        }

       

        

        #endregion

        #region Helper Functions

        

        /// <summary>
        /// Appends a newline and then the given text to the box; for example "A" followed by
        /// TextFunc("B") gives "A\nB". The very first call on an empty box therefore leaves a
        /// leading blank line.
        /// </summary>
        public void TextFunc(String strText)
        {
            String str = String.Format("{0}\n{1}", txtConfirm.Text, strText);
            txtConfirm.Text = str;
        }

        

        #endregion

       

        /// <summary>
        /// Builds the summary in a fixed order: header, target host, database, server and snapshot,
        /// backup set, per-database details for a shared virtual disk, recovery, point in time,
        /// mark, stream, verification, alternate path, then the pre and post commands. Any
        /// exception stops the listing and shows one error box, so lines already written stay in
        /// the box.
        /// </summary>
        public virtual void DisplayConfirmation()
        {
            try
            {
                SMSQLRestoreProvider RstProvider = null;
                SMSQLRestoreData RstData = null;
                int nInstance = 0;
                int nDb = 0;
                if (m_bClone)
                {
                    RstProvider = m_CWizard.m_RstProvider;
                    RstData = m_CWizard.m_RstData;
                }
                else
                {
                    RstProvider = m_Wizard.m_RstProvider;
                    RstData = m_Wizard.m_RstData;
                }

                String str = "";

                TextFunc("SnapManager for SQL Server\r\n");

                TextFunc("OVERALL JOB DESCRIPTION");

                // Instance and database indexes pick this restore's entry in the provider's data
                // set; every lookup below uses them.
                nInstance = RstProvider.m_nInstanceIndex;
                nDb = RstProvider.m_nDbIndex;

                if (m_bClone)
                {
                    if (RstData.m_strRestoreHost != null)
                    {
                        str = "Clone Host: " + RstData.m_strRestoreHost;
                        TextFunc(str);
                    }

                    if (RstData.m_strNewDbName != null)
                    {
                        str = "Clone as Database: " + RstData.m_strNewDbName;
                        TextFunc(str);
                    }
                    if (RstData.m_strNewServer != null)
                    {
                        str = "Clone to server: " + RstData.m_strNewServer;
                        TextFunc(str);
                    }

                    if (RstData.m_strTimeStamp != null)
                    {
                        // Substring(1) drops the first character of the stored timestamp before it
                        // is displayed; the backup set line below does the same.
                        str = "Clone Snapshot: " + RstData.m_strTimeStamp.Substring(1);
                        TextFunc(str);
                    }
                    TextFunc("Clone all file groups");

                }
                else
                {

                    if (RstData.m_strRestoreHost != null)
                    {
                        str = "Restore Host: " + RstData.m_strRestoreHost;
                        TextFunc(str);
                    }

                    if (RstData.m_strNewDbName != null)
                    {
                        str = "Restore as Database: " + RstData.m_strNewDbName;
                        TextFunc(str);
                    }
                    if (RstData.m_strNewServer != null)
                    {
                        str = "Restore to server: " + RstData.m_strNewServer;
                        TextFunc(str);
                    }

                    if (RstData.m_strTimeStamp != null)
                    {
                        str = "Restore Snapshot: " + RstData.m_strTimeStamp.Substring(1);
                        TextFunc(str);
                    }
                    TextFunc("Restore all file groups");

                }

                // A negative full-backup index means that no backup set is selected, so the line
                // is skipped.
                if (RstProvider.m_nFullBkIndex >= 0)
                {
                    str = "Backup sets: " + RstProvider.m_pDataSet.pDBsSet[nInstance].pDbSet[nDb].pFGSet[RstProvider.m_nFileGroupIndex].pFullSet[RstProvider.m_nFullBkIndex].wszTimeStamp.Substring(1);
                    TextFunc(str);
                }

                // When several databases share one virtual disk, each of them is listed with its
                // instance, its clone name in clone mode, and its selection and recovery choices.
                if (RstProvider.m_pDataSet.pDBsSet[nInstance].bByVdisk)
                {
                    TextFunc("Multiple Database Sharing Single Virtual Disk:");
                    if (RstProvider.m_pDataSet.pDBsSet[nInstance].wszServer != null)
                    {
                        str = string.Format("Old Instance: {0}", RstProvider.m_pDataSet.pDBsSet[nInstance].wszServer);
                        TextFunc(str);
                    }

                    // The shared-disk details come from the selected full backup of the selected
                    // file group.
                    SmSqlDataSetByVdisk pVdiskSet = RstProvider.m_pDataSet.pDBsSet[nInstance].pDbSet[nDb].pFGSet[RstProvider.m_nFileGroupIndex].pFullSet[RstProvider.m_nFullBkIndex].pByVdiskSet;

                    if (pVdiskSet != null)
                    {       

                        int i;
                        TextFunc("");
                        // Walks the first cByVdiskDbs entries of the parallel arrays; entry i of
                        // each array describes the same database.
                        for (i = 0; i < pVdiskSet.cByVdiskDbs; i++)
                        {
                            if (pVdiskSet.ppwszDbName[i] != null && pVdiskSet.ppwszInstance[i] != null)
                            {
                                str = string.Format("Database {0} : {1} ({2})", i + 1, pVdiskSet.ppwszDbName[i], pVdiskSet.ppwszInstance[i]);
                                TextFunc(str);
                            }

                            // In clone mode this loop also writes back into the shared set.
                            // Without resync, an assigned entry takes the source name. With
                            // resync, an assigned entry whose new name lacks "__Clone" becomes the
                            // source name plus that suffix, so "Sales" becomes "Sales__Clone".
                            if (m_bClone)
                            {
                                if(!RstData.m_bCloneResync && m_CWizard.m_lstbNewCloneDbNameAssinged[i])
                                {
                                    pVdiskSet.ppwszNewDbName[i] = pVdiskSet.ppwszDbName[i];
                                }
                                else
                                if (RstData.m_bCloneResync && m_CWizard.m_lstbNewCloneDbNameAssinged[i] && !pVdiskSet.ppwszNewDbName[i].Contains("__Clone"))
                                {
                                    pVdiskSet.ppwszNewDbName[i] = pVdiskSet.ppwszDbName[i] + "__Clone";
                                }
                                if (pVdiskSet.ppwszNewDbName[i] != null)
                                {
                                    str = string.Format("New database name {0} : {1}", i + 1, pVdiskSet.ppwszNewDbName[i]);
                                    TextFunc(str);
                                }
                            }
                            // A database that is not selected gets a blank line and no recovery
                            // line. If reading the selection flag throws, the exception is
                            // swallowed and the recovery line is still written.
                            try
                            {
                                if (pVdiskSet.pbSelected[i])
                                    TextFunc("Selected for restore: Yes");
                                else
                                    TextFunc("Selected for restore: No");

                                if (!pVdiskSet.pbSelected[i])
                                {
                                    TextFunc("");
                                    continue;
                                }
                            }
                            catch { }

                            if (pVdiskSet.pbRecovery[i])
                            {
                                TextFunc("Recover Database: Yes");
                            }
                            else
                            {
                                TextFunc("Recover Database: No");
                            }

                            TextFunc("");

                        }
                    }
                }
                // This recovery line is overall and appears whether or not per-database recovery
                // lines were listed above.
                if (RstData.m_bRecovery)
                {
                    TextFunc("Recover Database(no more logs can be restored): Yes");
                }
                else
                {
                    TextFunc("Recover Database(no more logs can be restored): No");
                }

                if (RstData.m_bPointInTime)
                {
                    str = string.Format("Point-In-Time: {0}", RstData.m_strPointInTime);
                    TextFunc(str);
                }

                if (RstData.m_bUseRestoreToMark)
                {
                    str = string.Format("Restore to mark: {0} at {1}. \nRestore before mark: {2}", RstData.m_wszMarkName, RstData.m_wszMarkTime, RstData.m_bRestoreBeforeMark ? "Yes" : "No");
                    TextFunc (str) ;
                }

                if (RstData.m_bStreamBased)
                {
                    TextFunc("Stream-based restore: Yes");
                }
                else
                {
                    TextFunc("Stream-based restore: No");
                }

                // The verification server is listed only when verification is on and a mount
                // server name is set.
                if (RstData.m_bPerformVerify)
                {
                    TextFunc("Run DBCC CHECKDB: Yes");
                    if (RstData.m_strMountSvrName != null)
                    {
                        str = string.Format("Verification Server: {0}", RstData.m_strMountSvrName);
                        TextFunc(str);
                    }
                }
                else
                {
                    TextFunc("Run DBCC CHECKDB: No");
                }

                // The writable-snapshot alternate path option applies only to restore, so clone
                // summaries leave it out.
                if (!m_bClone)
                {
                    if (RstData.m_bMountDb)
                    {
                        TextFunc("Restore to Alternate Path using Writable Snapshot: Yes");
                    }
                    else
                    {
                        TextFunc("Restore to Alternate Path using Writable Snapshot: No");
                    }
                }

                TextFunc(" ");
                // The pre-command block lists host, path, arguments and error handling only when
                // the command is enabled; the post-command block below follows the same layout.
                if (RstData.m_RunCmdPre.m_bRun)
                {
                    TextFunc("Run Command before the current operation: Yes");

                    
                    TextFunc("    Run Command Host Name: " + RstData.m_RunCmdPre.m_strHost);
                    TextFunc("    Command Path:");
                    TextFunc("      " + RstData.m_RunCmdPre.m_strPath);
                    
                    TextFunc("    Command Arguments:");
                    TextFunc("      " + RstData.m_RunCmdPre.m_strArgs);

                    TextFunc("    Command Error Handling: " + RstData.m_RunCmdPre.m_eHandleErrors.ToString());

                }
                else
                {
                    TextFunc("Run Command before the current operation: No");
                }

                TextFunc(" ");

                if (RstData.m_RunCmdPost.m_bRun)
                {
                    TextFunc("Run Command after the current operation: Yes");


                    TextFunc("    Run Command Host Name: " + RstData.m_RunCmdPost.m_strHost);
                    TextFunc("    Command Path:");
                    TextFunc("      " + RstData.m_RunCmdPost.m_strPath);

                    TextFunc("    Command Arguments:");
                    TextFunc("      " + RstData.m_RunCmdPost.m_strArgs);

                    TextFunc("    Command Error Handling: " + RstData.m_RunCmdPost.m_eHandleErrors.ToString());
                    
                }
                else
                {
                    TextFunc("Run Command after the current operation: No");
                }
                
            }
            catch (System.Exception e)
            {
                MessageBox.Show("An error occurred while updating summary information. Details: " + e.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only clone mode changes the label; restore keeps the text applied from designer
        /// resources.
        /// </summary>
        public virtual void SMSQLWzRstrEnd_Load(object sender, System.EventArgs e)
        {
            if (m_bClone)
            {
                lblVrfy.Text = "Verify the following settings, then click 'Finish' to proceed with the Clone Databases from existing Backup Set.";
            }
        }

		#region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
     
            // Designer-owned components are released only on an explicit dispose, not from the
            // finalizer path.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzRstrEnd));
            this.txtConfirm = new System.Windows.Forms.RichTextBox();
            this.tableRst = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblVrfy = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableRst.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtConfirm
            // 
            this.txtConfirm.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.txtConfirm, "txtConfirm");
            this.txtConfirm.Name = "txtConfirm";
            this.txtConfirm.ReadOnly = true;
            // 
            // tableRst
            // 
            resources.ApplyResources(this.tableRst, "tableRst");
            this.tableRst.Controls.Add(this.panel1, 0, 0);
            this.tableRst.Controls.Add(this.panel2, 0, 1);
            this.tableRst.Name = "tableRst";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblVrfy);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lblVrfy
            // 
            resources.ApplyResources(this.lblVrfy, "lblVrfy");
            this.lblVrfy.Name = "lblVrfy";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.txtConfirm);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // SMSQLWzRstrEnd
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tableRst);
            this.Name = "SMSQLWzRstrEnd";
            this.Load += new System.EventHandler(this.SMSQLWzRstrEnd_Load);
            this.tableRst.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion		
	}




    /// <summary>
    /// End page of the find-backups wizard: instead of a restore, Finish queues a backup search on
    /// a tree node. m_bClone stays false here, so Initialize stores the wizard in m_Wizard, and
    /// both overrides cast it to SmSqlWzRstrFind.
    /// </summary>
    public class SmSqlWzRstrEndFind : SMSQLWzRstrEnd
    {
        /// <summary>
        /// Declared but never assigned in this class; the overrides read the wizard through
        /// m_Wizard instead.
        /// </summary>
        private SmSqlWzRstrFind m_WizardFind;

        public SmSqlWzRstrEndFind(SMSQLAgent sqlAgent) : base(sqlAgent) { }

        public override string NavigationID
        {
            get
            {
                return SMSQLResource.W_RSTR_FIND_BACKUPS_END;
            }
        }
        /// <summary>
        /// Marks the new load request as verbose and attaches it to the node's server data. It then
        /// closes the wizard and refreshes the node, which picks up that request. Errors are
        /// reported through PromptException, and the method returns true either way.
        /// </summary>
        public override bool ActionFinish()
        {
            try
            {
                SmSqlWzRstrFind SegWizard = this.m_Wizard as SmSqlWzRstrFind;

                // set restore parameters to verbose find backups (relevant when find/display dialog started for "find"/fresh load)
                SegWizard.m_loadRestoreNew.m_bVerboseFindBackups = true;

                // assign load/rescan object to node in tree
                SegWizard.m_RestoreNode.m_ServerData.m_loadRestore = SegWizard.m_loadRestoreNew;

                // close the wizard and refresh the node
                SegWizard.Close();
                // Refresh comes after the load object is assigned, so the node sees the new
                // request when it reloads.
                SegWizard.m_RestoreNode.Refresh();


            }
            catch (System.Exception e)
            {
                SMSQLHResult.PromptException(e, "Failed to initiate loading of backups for restore");
            }

            return true;
        }

        /// <summary>
        /// Replaces the restore summary with the search settings: host, SQL Server instance,
        /// information location, unmanaged-backup flag and different-server flag. Each string ends
        /// in a newline and TextFunc adds another, so the entries come out separated by blank
        /// lines.
        /// </summary>
        public override void DisplayConfirmation()
        {
            try
            {
                String str = string.Empty;

                // Set top of message
                TextFunc("SnapManager for SQL Server Find Backups for restore\r\n");

                SmSqlWzRstrFind Wizard = this.m_Wizard as SmSqlWzRstrFind;

                SMSQLLoadRestoreBackups loadRestore = Wizard.m_loadRestoreNew;

                str = string.Format("Host: {0}\r\n", loadRestore.m_strHost);
                TextFunc(str);

                str = string.Format("  SQL Server: {0}\n", loadRestore.m_strSqlSrvInstance);    
                TextFunc(str);

                // An empty or null directory is shown as "<Default for Server>".
                str = string.Format("  Snapshot Information Location: {0}\n", 
                    (string.IsNullOrEmpty(loadRestore.m_strSIFDir) ? "<Default for Server>" : loadRestore.m_strSIFDir));
                TextFunc(str);

                // Booleans are formatted by string.Format and appear as "True" or "False".
                str = string.Format("  Unmanaged Backup(s): {0}\n", loadRestore.m_bArchive);
                TextFunc(str);

                str = string.Format("  Different Server: {0}\n", loadRestore.m_bDiffServer);
                TextFunc(str);
            
            }
            catch (System.Exception e)
            {
                SMSQLHResult.PromptException(e, "An error occurred while displaying the information where to find the backups");
            }

        }

        /// <summary>
        /// Always sets the find-backups instructions, whatever m_bClone holds.
        /// </summary>
        public override void SMSQLWzRstrEnd_Load(object sender, System.EventArgs e)
        {
            lblVrfy.Text = "Verify the following settings, then click 'Finish' to proceed with loading the backups for restore.\nWhen the backups are found they will be loaded into the restore tree to be selected and restored.";
        }
    }
}
