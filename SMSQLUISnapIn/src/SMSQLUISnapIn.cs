/*
 * Defines two small data holders that pair an operation value with display text and flags, and a
 * wizard page that collects an optional shared network folder for the repository. The wizard
 * constructs the page with an agent and then calls Initialize, which must come before the page
 * loads, because the Load handler reads the wizard's database list and prior settings. Those
 * decide the checkbox state and the prefilled folder. Navigation runs through the SMWzPageMetadata
 * kept in Tag, and ActionNext saves the entered folder into m_strRepositoryShare before moving on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlClient;
using System.ServiceModel;
using System.ComponentModel;
using System.Management;
using System.Net.NetworkInformation;
using SmSql =  GaldaLor.SnapManager.SMSQLServices;
using Microsoft.ManagementConsole;
using SMUIBaseLib;
using Microsoft.SqlServer.Management.Smo;
using SMScheduler;
using System.Management.Automation;
using System.Security.Cryptography;
using SMHelper;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Describes one command parameter: its name, description, the operation it belongs to, whether
    /// it is supported before or after a command, whether it needs quoting, and whether a standby
    /// restore is required. The constructor sets every field, so the initializer defaults only
    /// matter to code that changes the fields later.
    /// </summary>
    public class SMSQLCmdParam
    {
        public GaldaLor.SnapManager.SMSQLServices.EnumOp m_eOp;
        public string m_strName = String.Empty;
        public string m_strDescription = String.Empty;
        public bool m_bPreCmdSupported = true;
        public bool m_bPostCmdSupported = true;
        public bool m_bQuotesNeeded = false;
        public bool m_bStandbyRestoreRequired = false;

        public SMSQLCmdParam(string strNameIn, bool bQuotesNeededIn, GaldaLor.SnapManager.SMSQLServices.EnumOp eOperationIn, bool bPreCmdIn, bool bPostCmdIn, bool bStandbyRestoreIn, string strDescIn)
        {
            m_strName = strNameIn;
            m_strDescription = strDescIn;
            m_bQuotesNeeded = bQuotesNeededIn;
            m_eOp = eOperationIn;
            m_bPreCmdSupported = bPreCmdIn;
            m_bPostCmdSupported = bPostCmdIn;
            m_bStandbyRestoreRequired = bStandbyRestoreIn;
        }
    }

    /// <summary>
    /// Pairs an operation with its display name; because ToString returns the name, list and combo
    /// controls holding these objects show that name.
    /// </summary>
    public class SMSQLCmdOperation
    {
        public GaldaLor.SnapManager.SMSQLServices.EnumOp m_eOp;
        public string m_strOpName = String.Empty;

        public SMSQLCmdOperation(string strOpNameIn, GaldaLor.SnapManager.SMSQLServices.EnumOp eOpIn)
        {
            m_strOpName = strOpNameIn;
            m_eOp = eOpIn;
        }
        public override string ToString()
        {
            return m_strOpName;
        }

    }

    public class SMSQLWzConfigRepositoryShare : UserControl, ISMWizardPage
    {
        public SMSQLAgent m_Agent = null;
        public SMSQLConfigWiz m_ConfigWizard = null;
        public bool m_bModified;
        /// <summary>
        /// Copied from the text box in ActionNext, so it only reflects user input after Next has
        /// been pressed.
        /// </summary>
        public string m_strRepositoryShare = string.Empty;
        protected SMWizBase m_smWz;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox chkBoxUseShare;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtTLShare;
        private System.Windows.Forms.FolderBrowserDialog folderBrowseDlg;

        public SMSQLWzConfigRepositoryShare(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();
            // The metadata in Tag is what ActionNext, ActionBack and IsNextSet cast back to find
            // the current panel and neighbouring pages; replacing Tag would make those casts yield
            // null.
            SMWzPageMetadata oMetadata = new SMWzPageMetadata(this);
            this.Tag = oMetadata;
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
                return SMSQLResource.W_REPOSITORY_FILE_SHARE;
            }
        }

        public string PageTitle
        {
            get
            {
                return SMSQLResource.RES_SNAPMGR_REPOSITORY_SHARE_TITLE;                
            }
        }

        public void OnActivatePage()
        {
            txtTLShare.Focus();
            txtTLShare.SelectAll();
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

        // Description:
        //      This method is called from the wizard to allow the page to initialize
        //      any data based on the wizard initialization settings.
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            // The as-cast leaves m_ConfigWizard null if the wizard is some other type, and the
            // Load and checkbox handlers would then throw when they dereference it.
            m_ConfigWizard = this.m_smWz as SMSQLConfigWiz;
        }

        private void SMSQLWzConfigTLShare_Load(object sender, EventArgs e)
        {
            // A non-empty list starts the page with the share enabled: one returned server checks
            // the box and enables the text box and Browse button, while an empty list leaves all
            // three off.
            List<string> sqlServers = SMSQLConfigHelper.GetListOfAGsPerServer(this.m_ConfigWizard.m_pDBs);
            if (sqlServers.Count > 0)
            {
                chkBoxUseShare.Checked = true;
            }
            else
            {
                chkBoxUseShare.Checked = false;
            }
            btnBrowse.Enabled = txtTLShare.Enabled = chkBoxUseShare.Checked;

            // The text is prefilled from the wizard's stored share only when m_pOldMDbs is set;
            // selecting it lets typing replace the value.
            if (m_ConfigWizard.m_pOldMDbs != null)
            {
                txtTLShare.Text = this.m_ConfigWizard.m_pDBs.wszRepositoryShare;
                txtTLShare.Focus();
                txtTLShare.SelectAll();
            }
        }

        public void ActionNext()
        {
            try
            {
                m_strRepositoryShare = txtTLShare.Text;
                // A checked box with an empty or null path stops navigation with a message, and
                // the page stays where it is.
                if (chkBoxUseShare.Checked == true && String.IsNullOrEmpty(m_strRepositoryShare))
                {
                    MessageBox.Show("Please specify valid shared network folder.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    SMWzPageMetadata oMetadata = this.Tag as SMWzPageMetadata;

                    // If a following page is already linked, it is reused; otherwise the migration
                    // options page is added after this one. In both branches the current panel is
                    // hidden first.
                    if (oMetadata.m_wzNext != null)
                    {
                        oMetadata.m_panelCurrent.Visible = false;
                        m_smWz.ShowWizardPage(oMetadata.m_wzNext);
                    }
                    else
                    {
                        oMetadata.m_panelCurrent.Visible = false;
                        m_smWz.AddtoWizard(this, m_ConfigWizard.ctrlConfigDBMigOptions);
                    }
                }
            }
            catch (System.Exception err)
            {
                MessageBox.Show("An Error occurred loading the Configuration data. Please try restarting the Wizard.\nDetails : " + err.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void ActionBack()
        {
            // Assumes a previous page is linked in the metadata; the current panel is hidden
            // before that page is shown.
            SMWzPageMetadata oMetadata = this.Tag as SMWzPageMetadata;
            oMetadata.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(oMetadata.m_wzPrev);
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
                SMWzPageMetadata oMetadata = this.Tag as SMWzPageMetadata;

                if (oMetadata == null)
                    return false;
                if (oMetadata.m_wzNext == null)
                    return false;

                return true;
            }
        }

        public void ActionHelp()
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-646635C7-9F44-4FB1-B386-71DAAB75BF40.html");
        }

        /// <summary>
        /// Clearing the box also clears the text, so ActionNext then stores an empty share.
        /// Checking it refills the text from the wizard's value only when m_pOldMDbs is set.
        /// </summary>
        private void chkBoxUseShare_Click(object sender, EventArgs e)
        {
            txtTLShare.Enabled = chkBoxUseShare.Checked;
            btnBrowse.Enabled = chkBoxUseShare.Checked;
            if (chkBoxUseShare.Checked == true)
            {
                if (m_ConfigWizard.m_pOldMDbs != null)
                {
                    txtTLShare.Text = this.m_ConfigWizard.m_pDBs.wszRepositoryShare;
                    txtTLShare.Focus();
                    txtTLShare.SelectAll();
                }
            }
            else
            {
                txtTLShare.Text = String.Empty;
            }

        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Only an OK result copies the chosen path, so cancelling the dialog keeps whatever
            // was typed before.
            folderBrowseDlg.ShowNewFolderButton = false;
            folderBrowseDlg.Description = "Select a shared network folder";
            DialogResult result = folderBrowseDlg.ShowDialog();

            if (result == DialogResult.OK)
            {
                txtTLShare.Text = folderBrowseDlg.SelectedPath;
            }
        }

        /// <summary>
        /// Disposes the designer's component container along with the control.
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
        /// Builds the child controls, applies their layout and text from the form's resources, and
        /// wires up the checkbox and Browse click handlers and the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzConfigRepositoryShare));
            this.chkBoxUseShare = new System.Windows.Forms.CheckBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtTLShare = new System.Windows.Forms.TextBox();
            this.folderBrowseDlg = new System.Windows.Forms.FolderBrowserDialog();
            this.SuspendLayout();
            // 
            // chkBoxUseShare
            // 
            resources.ApplyResources(this.chkBoxUseShare, "chkBoxUseShare");
            this.chkBoxUseShare.Name = "chkBoxUseShare";
            this.chkBoxUseShare.UseVisualStyleBackColor = true;
            this.chkBoxUseShare.Click += new System.EventHandler(this.chkBoxUseShare_Click);
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtTLShare
            // 
            resources.ApplyResources(this.txtTLShare, "txtTLShare");
            this.txtTLShare.Name = "txtTLShare";
            // 
            // SMSQLWzConfigRepositoryShare
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.chkBoxUseShare);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtTLShare);
            this.Name = "SMSQLWzConfigRepositoryShare";
            this.Load += new System.EventHandler(this.SMSQLWzConfigTLShare_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
