/*
 * Wizard page that asks how a restored database is left: operational, not operational, or
 * read-only with an undo file path. One control serves both the restore wizard and the clone
 * wizard. m_bClone picks the type that Initialize casts the host to, and it then decides the
 * navigation ID, where RestoreData points, how the default undo path is built and which page comes
 * next. Each activation refills the undo path through InitializeControl. ActionNext checks the
 * choice, writes the recovery flag and standby file into the wizard's restore data, then moves on
 * through the page metadata kept in Tag.
 */
using GaldaLor.SnapManager.SMSQLServices;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.SqlEnum;
using SMUIBaseLib;
using SMHelper;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    public class SMSQLWzRstrDBState : System.Windows.Forms.UserControl, ISMWizardPage
    {
        public SMSQLAgent m_Agent = null;
        public SMSQLRstrWiz m_Wizard = null;
        public SMSQLCloneWiz m_CWizard = null;
        /// <summary>
        /// m_bClone must be set before Initialize runs, because Initialize fills only the wizard
        /// field it selects and the other stays null.
        /// </summary>
        public bool m_bClone = false;
        protected SMWizBase m_smWz = null;
        

        private System.Windows.Forms.RadioButton rdDBNotOperational;
        private System.Windows.Forms.RadioButton rdDBReadOnly;
        private System.Windows.Forms.RadioButton rdDBOperational;
        private System.Windows.Forms.TextBox txtUndoFile;
        private System.Windows.Forms.Button btnUndofile;
        private System.Windows.Forms.Label lblUndo;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.FolderBrowserDialog folderBrowser;
        private System.ComponentModel.IContainer components;

        public SMSQLWzRstrDBState()
        {
            // This call is required by the Win Form Designer.
            InitializeComponent();
            // Set the required metadata for this wizard page
            // Wizards MUST initialize this property
            SMWzPageMetadata m = new SMWzPageMetadata(this);
            // Tag carries this page's SMWzPageMetadata; ActionNext, ActionBack and IsNextSet cast
            // it back to reach the current panel and the neighbouring pages.
            this.Tag = m;
        }

        public void setSQLAgent(SMSQLAgent varAgent)
        {
            m_Agent = varAgent;
        }

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public string NavigationID
        {
            get
            {
                if (m_bClone == true)
                    return SMSQLResource.W_CLONE_RESTORE_SETTINGS;
                return SMSQLResource.W_RSTR_DBSTATE;
            }
        }

        public string PageTitle
        {
            get { return ("Database state after restore"); }
        }

        public void OnActivatePage()
        {
            // Load data in to controls for when Next or Back 
            // causes this page to be shown

            InitializeControl();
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

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            if (m_bClone == true)
            {
                // If the host is not of the expected type, the as cast leaves the field null, and
                // later reads through it throw inside the callers' catch blocks.
                m_CWizard = m_smWz as SMSQLCloneWiz;
            }
            else
            {
                m_Wizard = m_smWz as SMSQLRstrWiz;
            }
        }

        public SMSQLRestoreData RestoreData
        {
            get
            {
                // Both modes expose the same restore data type, so the rest of the page reads and
                // writes it the same way in either wizard.
                if (m_bClone == true)
                    return m_CWizard.m_RstData;
                return m_Wizard.m_RstData;
            }
        }

        public void ActionNext()
        {
            try
            {
                // Read-only needs an undo path; when it is empty a message is shown and the method
                // returns before any restore data is written, so the user stays on this page.
                if ((rdDBReadOnly.Checked == true) && (txtUndoFile.Text == String.Empty))
                {
                    MessageBox.Show("Please enter restore undo file path.", SMSQLResource.MSG_TITLE,
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;

                }
                // Only the operational choice sets m_bRecovery; not operational and read-only both
                // clear it, and the standby file is kept only for read-only and set to null
                // otherwise.
                if (rdDBOperational.Checked == true)
                    RestoreData.m_bRecovery = true;
                else
                    RestoreData.m_bRecovery = false;

                if (rdDBReadOnly.Checked == true)
                    RestoreData.m_strStandbyFile = txtUndoFile.Text;
                else
                    RestoreData.m_strStandbyFile = null;


                SMWzPageMetadata m = this.Tag as SMWzPageMetadata;
                // When the metadata already records a next page, that page is shown again instead
                // of a new one being added.
                if (null != m.m_wzNext)
                {
                    m.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(m.m_wzNext);
                    return;
                }

                // Display next control
                m.m_panelCurrent.Visible = false;
                // Otherwise a new page is added after this one: m_CWizard.ctrlRstrRunCmd in clone
                // mode, m_Wizard.ctrlRstrNewDBName in restore mode.
                if (m_bClone == true)
                {
                    m_smWz.AddtoWizard(this, m_CWizard.ctrlRstrRunCmd);
                }
                else
                {
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlRstrNewDBName);
                }
            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException(
                  "An Error occurred loading the Configuration data. " +
                  "Please try restarting the Wizard.",
                  ex, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException(
                  "An Error occurred loading the Configuration data. " +
                  "Please try restarting the Wizard.",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public void ActionBack()
        {
            // Going back saves nothing, so the choices made here reach RestoreData only through
            // ActionNext.
            SMWzPageMetadata m = this.Tag as SMWzPageMetadata;
            m.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(m.m_wzPrev);
        }

        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }

        private bool IsNextSet
        {
            get
            {
                // This is false when Tag holds no metadata or no next page has been recorded yet.
                SMWzPageMetadata m = this.Tag as SMWzPageMetadata;
                if (null == m)
                    return false;
                if (null == m.m_wzNext)
                    return false;
                return true;
            }
        }

        public void ActionHelp()
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-65D19AC6-D865-4E41-8937-466DCAD3DA66.html");
            
        }

        private void lblUndo_Click(object sender, EventArgs e)
        {

        }

        private void rdDBOperational_CheckedChanged(object sender, EventArgs e)
        {
            txtUndoFile.Enabled = false;
            btnUndofile.Enabled = false;
        }

        private void btnUndofile_Click(object sender, EventArgs e)
        {
            try
            {
                // SelectedPath is seeded with the current text so the browser opens at that
                // folder; only OK replaces the text, and it is replaced with the chosen folder's
                // path.
                folderBrowser.Description = SMSQLResource.BROWSE_MP;
                folderBrowser.RootFolder = System.Environment.SpecialFolder.Desktop;
                folderBrowser.ShowNewFolderButton = false;
                folderBrowser.SelectedPath = txtUndoFile.Text;
                DialogResult retVal = folderBrowser.ShowDialog();
                if (retVal == DialogResult.OK)
                {
                    txtUndoFile.Text = folderBrowser.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occurred while processing Undo file directory.", ex,
                                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occurred while processing Undo file directory.",
                                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public void InitializeControl()
        {
            try
            {
                SMSQLRestoreProvider rstrProvider = null;

                if (m_bClone == true)
                {
                    // In clone mode the operational option is checked again on every activation,
                    // so an earlier choice is not kept.
                    rdDBOperational.Checked = true;
                    // For ClonedDB and CloneOfClonedDB the undo path comes from
                    // GetDefaultStandbyPath, and the method returns early without using the
                    // provider-based path below.
                    if ((m_CWizard.m_nCloneType == EnumCloneType.ClonedDB) ||
                        (m_CWizard.m_nCloneType == EnumCloneType.CloneOfClonedDB))
                    {
                        string undoFile = String.Empty;
                        SMSQLRestoreRecovery.GetDefaultStandbyPath(false, m_CWizard.m_lstDBNodes, ref undoFile);
                        txtUndoFile.Text = undoFile;
                        return;
                    }
                    rstrProvider = (SMSQLRestoreProvider)m_CWizard.m_RstProvider;
                }
                else
                {
                    rstrProvider = (SMSQLRestoreProvider)m_Wizard.m_RstProvider;
                }

                // The entry chosen by m_nInstanceIndex and m_nDbIndex gives the name: prefix,
                // server, an underscore, database name, then extension; for example, server S1 and
                // database Db1 give prefix + "S1_Db1" + extension.
                String strTemp = SMSQLKeyStrings.UNDO_FILE_PREFIX + rstrProvider.m_pDataSet.pDBsSet[rstrProvider.m_nInstanceIndex].wszServer +
                                 "_" + rstrProvider.m_pDataSet.pDBsSet[rstrProvider.m_nInstanceIndex].pDbSet[rstrProvider.m_nDbIndex].wszDbName + 
                                 SMSQLKeyStrings.UNDO_FILE_EXTENSION;
                
                String strPath = rstrProvider.m_pDataSet.pDBsSet[rstrProvider.m_nInstanceIndex].pDbSet[rstrProvider.m_nDbIndex].wszDbSIFDir;
                // wszDbSIFDir is joined to the name with no separator inserted between them.
                strPath += strTemp;
                // This runs on every activation, so any text typed into the box earlier is
                // replaced by the default.
                txtUndoFile.Text = strPath;
            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException(
                  "An Error occurred loading the Configuration data for Restore Database state. " +
                  "Please try restarting the Wizard.",
                  ex, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException(
                  "An Error occurred loading the Configuration data for Restore Database state. " +
                  "Please try restarting the Wizard.",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void SMSQLWzRstrDBState_Load(object sender, EventArgs e)
        {

            // The designer checks rdDBOperational before wiring its CheckedChanged handler, so
            // that handler does not run for the initial state and the undo controls are disabled
            // here instead.
            txtUndoFile.Enabled = false;
            btnUndofile.Enabled = false;

        }

        private void rdDBNotOperational_CheckedChanged(object sender, EventArgs e)
        {
            txtUndoFile.Enabled = false;
            btnUndofile.Enabled = false;
        }

        private void rdDBReadOnly_CheckedChanged(object sender, EventArgs e)
        {
            // The undo path controls are enabled whenever this button's Checked changes, in either
            // direction.
            txtUndoFile.Enabled = true;
            btnUndofile.Enabled = true;
            txtUndoFile.Update();
            txtUndoFile.Update();

        }

        public void SetUndoFileText(String parStr)
        {
            txtUndoFile.Text = parStr;
        }

        public String GetUndoFileText()
        {
            return txtUndoFile.Text;
        }

        //------------------------------------------
        // This method returns 0 if Dtabase State is operational
        // This method returns 1 if Dtabase State is non-operational
        // This method returns 2 if Dtabase State is read-only
        //------------------------------------------
        public int GetRecoveryStatus()
        {
            // Read-only is the fallback whenever neither of the other two buttons is checked.
            if (rdDBOperational.Checked == true)
                return 0;
            if (rdDBNotOperational.Checked == true)
                return 1;
            return 2;
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzRstrDBState));
            this.rdDBNotOperational = new System.Windows.Forms.RadioButton();
            this.rdDBReadOnly = new System.Windows.Forms.RadioButton();
            this.rdDBOperational = new System.Windows.Forms.RadioButton();
            this.txtUndoFile = new System.Windows.Forms.TextBox();
            this.btnUndofile = new System.Windows.Forms.Button();
            this.lblUndo = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this.SuspendLayout();
            resources.ApplyResources(this.rdDBNotOperational, "rdDBNotOperational");
            this.rdDBNotOperational.Name = "rdDBNotOperational";
            this.rdDBNotOperational.UseVisualStyleBackColor = true;
            this.rdDBNotOperational.CheckedChanged += new System.EventHandler(this.rdDBNotOperational_CheckedChanged);
            resources.ApplyResources(this.rdDBReadOnly, "rdDBReadOnly");
            this.rdDBReadOnly.Name = "rdDBReadOnly";
            this.rdDBReadOnly.UseVisualStyleBackColor = true;
            this.rdDBReadOnly.CheckedChanged += new System.EventHandler(this.rdDBReadOnly_CheckedChanged);
            resources.ApplyResources(this.rdDBOperational, "rdDBOperational");
            this.rdDBOperational.Checked = true;
            this.rdDBOperational.Name = "rdDBOperational";
            this.rdDBOperational.TabStop = true;
            this.rdDBOperational.UseVisualStyleBackColor = true;
            this.rdDBOperational.CheckedChanged += new System.EventHandler(this.rdDBOperational_CheckedChanged);
            resources.ApplyResources(this.txtUndoFile, "txtUndoFile");
            this.txtUndoFile.Name = "txtUndoFile";
            resources.ApplyResources(this.btnUndofile, "btnUndofile");
            this.btnUndofile.Name = "btnUndofile";
            this.btnUndofile.UseVisualStyleBackColor = true;
            this.btnUndofile.Click += new System.EventHandler(this.btnUndofile_Click);
            resources.ApplyResources(this.lblUndo, "lblUndo");
            this.lblUndo.Name = "lblUndo";
            this.lblUndo.Click += new System.EventHandler(this.lblUndo_Click);
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.folderBrowser.ShowNewFolderButton = false;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblUndo);
            this.Controls.Add(this.btnUndofile);
            this.Controls.Add(this.txtUndoFile);
            this.Controls.Add(this.rdDBReadOnly);
            this.Controls.Add(this.rdDBNotOperational);
            this.Controls.Add(this.rdDBOperational);
            this.Name = "SMSQLWzRstrDBState";
            this.Load += new System.EventHandler(this.SMSQLWzRstrDBState_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
