/*
 * A wizard page that lets the user pick a backup from a tree of restore data. The same page serves
 * a restore wizard, a clone wizard, and a reseed form of restore. Initialize binds the host
 * wizard, and m_bClone decides which wizard type is used. InitializeControl runs from Load in
 * clone mode and from OnActivatePage in restore mode; it creates or reuses a restore provider kept
 * on the wizard and rebuilds the tree and detail list from it. Picking a backup fills the
 * read-only text box, and expanding an instance node records the target server. ActionNext checks
 * the selection, copies the provider's selection fields into the wizard's restore data and moves
 * to the next page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SMUIBaseLib;
using SMSQLClientCommon;
using GaldaLor.SnapManager.SMSQLServices;
namespace SMSQLUISnapIn
{
	/// <summary>
	/// Navigation depends on the SMWzPageMetadata stored in Tag, and the page state depends on
	/// m_bClone, which has to be set before Initialize runs.
	/// </summary>
	public class SMSQLWzRstrDBs : UserControl, ISMWizardPage
	{
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableRst;
        private Panel panel1;
        private Label label1;
        private Panel panel2;
        /// <summary>
        /// Used for the server name in clone mode and for resolving full instance names when a node
        /// is expanded.
        /// </summary>
        public SMSQLAgent       m_Agent;
        /// <summary>
        /// Bound only when m_bClone is false; the restore-mode paths dereference it without a null
        /// check.
        /// </summary>
        public SMSQLRstrWiz     m_Wizard;
        public SMSQLCloneWiz    m_CWizard;
        /// <summary>
        /// Selects the clone wizard (m_CWizard) instead of the restore wizard (m_Wizard) in every
        /// mode-dependent branch.
        /// </summary>
        public bool             m_bClone;
        /// <summary>
        /// Set by Initialize when the restore wizard was opened for reseed; it changes the prompt,
        /// the help topic, the provider flag and the empty-selection message.
        /// </summary>
        public bool             m_bReseed;
        public bool             m_bInit;
        private Label labelSelBackup;
        public TextBox txtBackup;
        private SplitContainer splitContainer1;
        public SMUIBaseLib.SMList listSME;
        private ColumnHeader Item;
        private ColumnHeader Value;
        private ColumnHeader PlaceHolder;
        public SMSQLRestoreTree treeRestore;
       
        /// <summary>
        /// Host wizard, assigned by Initialize or WzBase; page changes go through its
        /// ShowWizardPage and AddtoWizard.
        /// </summary>
        protected SMWizBase m_smWz = null;

		public SMSQLWzRstrDBs(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
			InitializeComponent();

            // ActionNext, ActionBack and IsNextSet read this metadata back from Tag to find the
            // current panel and the previous and next pages.
            SMWzPageMetadata wzMd = new SMWzPageMetadata(this);
            this.Tag = wzMd;

            // Every tree selection empties the text box, so it holds a name only after the tree
            // raises eventBackUpSelected; ActionNext treats an empty box as no backup chosen.
            treeRestore.AfterSelect += new TreeViewEventHandler(smeRestoreTree_AfterSelect);
            
            treeRestore.eventBackUpSelected += new SMSQLRestoreTree.Backup_SelectedDelegate(treeRestore_eventBackUpSelected);
            // The Load handler also subscribes to node expansion, and in clone mode it builds the
            // tree.
            this.Load += new System.EventHandler(this.SMSQLWzRstrDBs_Load);            
        }
          
        private void smeRestoreTree_AfterSelect(Object sender, TreeViewEventArgs e)
        {
            txtBackup.Clear();            
        }
        
        /// <summary>
        /// Shows the chosen backup name; in restore mode it also sets m_bResetRstPaths on the
        /// restore data to false.
        /// </summary>
        void treeRestore_eventBackUpSelected(string strBackup)
        {
            txtBackup.Text = strBackup;
            if ( (! m_bClone) && (m_Wizard != null))
            {
                m_Wizard.m_RstData.m_bResetRstPaths = false;
            }
        }
        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set  { m_smWz = value; }
        }
        /// <summary>
        /// Returns a different resource key for clone and restore, so the wizard can tell the two
        /// uses of this page apart.
        /// </summary>
        public string NavigationID
        {
            get
            {
                if (m_bClone)
                {
                    return SMSQLResource.W_CLONE_BACKUPSET_SELECTION;
                }
                return SMSQLResource.W_RSTR_DBS;
            }
        }
        

        public string PageTitle
        {
            get { return String.Empty; }
        }
          
        /// <summary>
        /// Clone mode only updates the prompt, because its tree is built on Load. Reseed changes
        /// the prompt and then continues as restore does. Restore rebuilds only while
        /// m_bSqlServerRootChanged is set, and it clears that flag only when the provider reports
        /// eOk, so any other load status is retried on the next activation.
        /// </summary>
        public void OnActivatePage()
        {
          
          try
          {
            if (m_bClone)
            {
                this.label1.Text = "Double-click to select a backup under the database you want to clone.";
                return;
            }
            if (m_bReseed)
            {
                this.label1.Text = "Double-click to select a backup under the database you want to reseed.";
            }
          
            if (m_Wizard.m_RstData.m_bSqlServerRootChanged)
            {
                      
                      // InitializeControl assigns the wizard's provider and tree provider, so both
                      // are read back here only after that call.
                      this.InitializeControl();
                      if (this.treeRestore == null)
                          return;
                      SMSQLRestoreProvider provider = (this.treeRestore.TreeProvider) as SMSQLRestoreProvider;
                      if (provider == null)
                          return;
                      if (provider.eSmSqlRstDataLoadStatus == SmSqlRstDataLoadStatus.eOk)
                      {
                          m_Wizard.bInitialized = true;
                          m_Wizard.ctrlRstrSrcServer.eRestoreType = m_Wizard.ctrlRstrSrcServer.RestoreType;
                          m_Wizard.m_RstData.m_bSqlServerRootChanged = false;
                      }
               
            }
          }
          catch (Exception sqlEx)
          {
              SMSQLErrorHandler.ProcessSmSqlException("An Error occured while loading configuration information.", sqlEx, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          }
          catch  
          {
              // An untyped catch after catch(Exception) handles thrown objects that do not derive
              // from Exception.
              SMSQLErrorHandler.ProcessSmSqlException("An Error occured while loading configuration information.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          }
          

          
        }
        
        /// <summary>
        /// Picks the restore data and provider from the active wizard, creates the provider on
        /// first use, refreshes its server settings, then clears and repopulates the tree. It
        /// returns true in every case.
        /// </summary>
        public bool InitializeControl()
        {

            SMSQLRestoreProvider sqlRestoreProvider = null;
            SMSQLRestoreData sqlRestoreData = null;  
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (this.m_bClone)
                {
                    // Clone mode always starts as a database mount, restores on the agent's own
                    // server and uses an empty SIF directory.
                    this.m_CWizard.m_RstData.m_bMountDb = true;//By default we do Db clone otherwise change would be done at last page 
                    sqlRestoreData = this.m_CWizard.m_RstData;
                    sqlRestoreData.m_strRestoreHost = this.m_Agent.m_Data.m_strServerName;
                    sqlRestoreData.m_strSIFDir = string.Empty;
                    sqlRestoreProvider = this.m_CWizard.m_RstProvider;
                }
                else
                {
                    sqlRestoreProvider = this.m_Wizard.m_RstProvider;
                    sqlRestoreData = this.m_Wizard.m_RstData;
                }
                // A provider is created only when the wizard has none, so the column setup and the
                // width increases apply once per provider rather than on every rebuild.
                if (sqlRestoreProvider == null)
                {
                    this.listSME.GridLines = true;
                    this.listSME.Columns[0].Text = "Item";
                    this.listSME.Columns[1].Text = "Detail";
                    this.listSME.Columns[2].Text = string.Empty;
                    // The widths grow by 60, 250 and 10 pixels on top of the widths applied from
                    // the designer resources.
                    this.listSME.Columns[0].Width += 60;
                    this.listSME.Columns[1].Width += 250;
                    this.listSME.Columns[2].Width += 10;
                    this.listSME.FullRowSelect = true;
                    this.listSME.HideSelection = false;
                    // The provider is stored on the wizard right away so later calls and other
                    // pages reuse the same instance.
                    sqlRestoreProvider = new SMSQLRestoreProvider(this.listSME, this.m_Agent);
                    sqlRestoreProvider.m_strServer = sqlRestoreData.m_strRestoreHost;
                    sqlRestoreProvider.m_strSIF = sqlRestoreData.m_strSIFDir;
                    sqlRestoreProvider.m_bClone = this.m_bClone;
                    if (m_bClone)
                        m_CWizard.m_RstProvider = sqlRestoreProvider;
                    else
                        m_Wizard.m_RstProvider = sqlRestoreProvider;
                }

                if (this.m_bReseed)
                {
                    sqlRestoreProvider.m_bReseed = this.m_bReseed;
                }

                if (!this.m_bClone)
                {
                    // After a server root change or an archive restore, the provider takes the
                    // server and SIF directory from the restore data, and the archive radio button
                    // sets its archive flag.
                    if ((this.m_Wizard.m_RstData.m_bSqlServerRootChanged) || (this.m_Wizard.m_RstData.m_bArchieve))
                    {
                        this.m_Wizard.m_RstProvider.m_strServer = this.m_Wizard.m_RstData.m_strRestoreHost;
                        this.m_Wizard.m_RstProvider.m_strSIF = this.m_Wizard.m_RstData.m_strSIFDir;
                        if (this.m_Wizard.ctrlRstrSrcServer != null && this.m_Wizard.ctrlRstrSrcServer.rdArchieve.Checked)
                        {
                            this.m_Wizard.m_RstProvider.m_bArchive = true;
                        }
                        else
                        {
                            this.m_Wizard.m_RstProvider.m_bArchive = false;
                        }

                    }
                }
           
                // For restore, the archive flag is then overwritten with the restore data's own
                // m_bArchieve, and m_bDiffServer follows m_bRestoreFromOtherServer.
                if (!this.m_bClone)
                {
                    this.m_Wizard.m_RstProvider.m_bArchive = sqlRestoreData.m_bArchieve;
                    this.m_Wizard.m_RstProvider.m_bDiffServer = sqlRestoreData.m_bRestoreFromOtherServer;
                }
                // Binding the provider, starting a new type map and clearing nodes, list and text
                // box before InitializeCtrl means no entries from an earlier server survive the
                // rebuild.
                this.treeRestore.TreeProvider = (ISMTreeProvider)sqlRestoreProvider;
                this.treeRestore.m_mapTypes = new Dictionary<string, SMNodeType>();
                this.treeRestore.Nodes.Clear();
                this.ClearSmList();
                ((ISMTree)this.treeRestore).InitializeCtrl();
                this.txtBackup.Clear();
                TreeView sMTree = this.treeRestore.GetSMTree();
                // Expands the top node so the first level is visible without a click.
                TreeNode topNode = sMTree.TopNode;
                topNode.Expand();
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs even after an exception: it restores the cursor and writes whatever
                // provider and data were reached back to the wizard.
                Cursor.Current = Cursors.Default;
                if (this.m_bClone)
                {
                    this.m_CWizard.m_RstProvider = sqlRestoreProvider;
                    this.m_CWizard.m_RstData = sqlRestoreData;
                }
                else
                {
                    this.m_Wizard.m_RstProvider = sqlRestoreProvider;
                    this.m_Wizard.m_RstData = sqlRestoreData;
                }
            }
            return true;
        }
      
        
        
        /// <summary>
        /// Clears the detail list only when it exists and has items; errors are ignored.
        /// </summary>
        public void ClearSmList()
        {
            try
            {
                if ((listSME != null) && (listSME.Items != null) && (listSME.Items.Count > 0))
                {
                    listSME.Items.Clear();
                }
            }
            catch (Exception)
            {

            }
            catch
            { 
            }
        }

        /// <summary>
        /// Help, Back, Next and Cancel are shown; Finish is hidden.
        /// </summary>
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
        /// The as-casts give null when the host is not the expected wizard type, and the reseed
        /// flag is read only from a restore wizard.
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
            if (!m_bClone)
            {
                if (m_Wizard.OpenedForReseed)
                {
                    m_bReseed = true;
                }
            }
        }
        
        /// <summary>
        /// Moves forward only when the text box is non-empty and the tree has a selected node;
        /// otherwise it shows a mode-specific prompt and stays. The second check has no reseed
        /// wording.
        /// </summary>
        public void ActionNext()
        {

            try
            {
                if (txtBackup.Text == String.Empty)
                {
                    if (m_bClone)
                    {
                        MessageBox.Show("Please select a backup dataset for clone.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information); 
                        return;
                    }
                    else if (m_bReseed)
                        MessageBox.Show("Please select a backup dataset for reseed.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information); 
                    else
                        MessageBox.Show("Please select a backup dataset for restore.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information); 
                    return;
                } 
                
                if(treeRestore.m_SelNode == null)
                {
                    if (m_bClone)
                        MessageBox.Show("Please select a backup dataset for clone.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information); 
                    else
                        MessageBox.Show("Please select a backup dataset for restore.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information); 
                    return;
                }
                SMSQLRestoreData sqlRestoreData = null;     
             
                if (m_bClone)
                {
                    sqlRestoreData = m_CWizard.m_RstData;
                }
                else
                {
                    sqlRestoreData = m_Wizard.m_RstData;
                }
                SMSQLRestoreProvider treeRestoreProvider = treeRestore.m_Provider as SMSQLRestoreProvider;

                // The selected node's "ITEMDATA" entry becomes the item to restore; the other
                // fields come from the provider's state for the current selection.
                RestoreItemData itemData = treeRestore.m_SelNode.m_Data["ITEMDATA"] as RestoreItemData;
              
                sqlRestoreData.m_RstItemData = itemData;

                sqlRestoreData.m_strTimeStamp         = treeRestoreProvider.m_strTimeStamp;
                sqlRestoreData.m_strSnapShotName      = treeRestoreProvider.m_strSnapShotName;
                sqlRestoreData.m_bStreamBased         = treeRestoreProvider.m_bStreamBased;
                sqlRestoreData.m_strLogList           = treeRestoreProvider.m_strLogList;
                sqlRestoreData.m_nStartLogIndex       = treeRestoreProvider.m_nStartLogIndex;
                sqlRestoreData.m_strRestoreParam      = treeRestoreProvider.m_strParameter;
                sqlRestoreData.m_strNewServer         = treeRestoreProvider.m_strNewServer;   
                sqlRestoreData.m_strNewDbName         = treeRestoreProvider.m_strNewDbName; 
                // This check runs after the restore data has been filled. For example, a clone
                // level of 1 passes, while 2 or more stops on this page.
                if (m_bClone && itemData.lCloneLevel >= 2u)
                {
                    MessageBox.Show("Clone is not supported beyond this level", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information); 
                    return;
                }

                SMWzPageMetadata wzMd = this.Tag as SMWzPageMetadata;
                // If a next page is already linked, it is shown. Otherwise the wizard's
                // ctrlRstrTLs page is added after this one; both branches first hide this page's
                // panel.
                if(wzMd.m_wzNext != null)
                {
                    wzMd.m_panelCurrent.Visible = false;//Hide the current wizard page;
                    m_smWz.ShowWizardPage(wzMd.m_wzNext);
                }
                else
                {
                    wzMd.m_panelCurrent.Visible = false;//Hide self
                    if (m_bClone)
                    {
                        m_smWz.AddtoWizard(this, m_CWizard.ctrlRstrTLs);
                    }
                    else
                        m_smWz.AddtoWizard(this, m_Wizard.ctrlRstrTLs);
                }
            }
            catch (Exception ex)
            {
                // Any failure while copying or navigating is reported and leaves the user on this
                // page.
                MessageBox.Show(string.Format("An Error occurred loading the data. Please try restarting the Wizard.\nDetails : {0}", ex.Message), SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Hides this page and shows the page recorded as previous in the Tag metadata.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata wzMd = this.Tag as SMWzPageMetadata; 
            wzMd.m_panelCurrent.Visible = false;//Hide self
            m_smWz.ShowWizardPage(wzMd.m_wzPrev);
            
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



        /// <summary>
        /// True only when Tag holds page metadata whose next page is set.
        /// </summary>
        bool IsNextSet
        {
            get 
            {
                SMWzPageMetadata wzMd = this.Tag as SMWzPageMetadata;
                if (wzMd == null)
                    return false;
                if (wzMd.m_wzNext == null)
                    return false;
                return true;  
            }
        }

        /// <summary>
        /// The help topic defaults to restore; reseed is checked before clone and takes precedence.
        /// </summary>
        public void ActionHelp()
        {
            string htmlfile = "GUID-C81E0BEA-1117-44F8-A5D3-74E132008FD9.html";
            if (m_bReseed)
            {
                htmlfile = "GUID-2DEC9D6D-C6B2-44FC-A59C-1C05F30B826C.html";
            }
            else if (m_bClone)
            {
                htmlfile = "GUID-247FB266-0AE1-40A3-96CD-5E27061AC221.html";
            }
            // Specify the help file.
            Help.ShowHelp(this, "SnapMgrSql.chm", htmlfile);
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void SMSQLWzRstrDBs_Load(object sender, EventArgs e)
        {
            // Subscribes here rather than in the constructor, so expansion is tracked from the
            // time the control loads.
            treeRestore.eventTreeNodeExpand += new SMSQLRestoreTree.Tree_NodeExpandDelegate(treeRestore_eventTreeNodeExpand);
            if (m_bClone)
            {
                InitializeControl();
            }
        }

        /// <summary>
        /// Only instance nodes matter: the expanded instance becomes the provider's new server. For
        /// a restore from the same server, the agent resolves the node name into the full instance
        /// name through the ref argument; for another server, or in clone mode, the node name is
        /// used as it is.
        /// </summary>
        private void treeRestore_eventTreeNodeExpand(TreeViewEventArgs e)
        {
            SMNode smNode = (e.Node.Tag as SMNode);
            if (smNode.m_strType == SMSQLKeyStrings.INSTANCE)
            {
                if (m_bClone)
                {
                    m_CWizard.m_RstProvider.m_strNewServer = smNode.m_strNodeName;
                }
                else
                {
                    if (!this.m_Wizard.m_RstData.m_bRestoreFromOtherServer)
                    {
                        this.m_Agent.GetFullInstanceName(ref m_Wizard.m_RstProvider.m_strNewServer, smNode.m_strNodeName);
                    }
                    else
                    {
                        m_Wizard.m_RstProvider.m_strNewServer = smNode.m_strNodeName;
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the designer's component container before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzRstrDBs));
            this.tableRst = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeRestore = new SMSQLRestoreTree(this.components);
            this.listSME = new SMUIBaseLib.SMList();
            this.Item = new System.Windows.Forms.ColumnHeader();
            this.Value = new System.Windows.Forms.ColumnHeader();
            this.PlaceHolder = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.labelSelBackup = new System.Windows.Forms.Label();
            this.txtBackup = new System.Windows.Forms.TextBox();
            this.tableRst.SuspendLayout();
            this.panel2.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableRst
            // 
            resources.ApplyResources(this.tableRst, "tableRst");
            this.tableRst.Controls.Add(this.panel1, 0, 0);
            this.tableRst.Controls.Add(this.panel2, 0, 2);
            this.tableRst.Controls.Add(this.splitContainer1, 0, 1);
            this.tableRst.Name = "tableRst";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.txtBackup);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeRestore);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.listSME);
            // 
            // treeRestore
            // 
            resources.ApplyResources(this.treeRestore, "treeRestore");
            this.treeRestore.Name = "treeRestore";
            this.treeRestore.TreeProvider = null;
            // 
            // listSME
            // 
            this.listSME.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Item,
            this.Value,
            this.PlaceHolder});
            resources.ApplyResources(this.listSME, "listSME");
            this.listSME.GridLines = true;
            this.listSME.Name = "listSME";
            this.listSME.UseCompatibleStateImageBehavior = false;
            this.listSME.View = System.Windows.Forms.View.Details;
            // 
            // Item
            // 
            resources.ApplyResources(this.Item, "Item");
            // 
            // Value
            // 
            resources.ApplyResources(this.Value, "Value");
            // 
            // PlaceHolder
            // 
            resources.ApplyResources(this.PlaceHolder, "PlaceHolder");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelSelBackup
            // 
            resources.ApplyResources(this.labelSelBackup, "labelSelBackup");
            this.labelSelBackup.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelSelBackup.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelSelBackup.Name = "labelSelBackup";
            // 
            // txtBackup
            // 
            resources.ApplyResources(this.txtBackup, "txtBackup");
            this.txtBackup.Name = "txtBackup";
            this.txtBackup.ReadOnly = true;
            // 
            // SMSQLWzRstrDBs
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelSelBackup);
            this.Controls.Add(this.tableRst);
            this.Name = "SMSQLWzRstrDBs";
            this.tableRst.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

	}
}
