/*
 * Shows a confirmation message, as one wizard page, after a backup has been chosen for a restore
 * or a clone. The owner sets m_bClone before Initialize. Initialize then casts the wizard to
 * SMSQLCloneWiz or SMSQLRstrWiz, and this page uses that cast for its next step. Each activation
 * rewrites the label text for the current mode. Next shows an already linked page if there is one;
 * otherwise it links the new database name page for a clone or the database state page for a
 * restore. NavigationID is W_RSTR_START in both modes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SMUIBaseLib;
using SMSQLClientCommon;
namespace SMSQLUISnapIn
{
    public class SMSQLWzRstrTLNote : System.Windows.Forms.UserControl, ISMWizardPage
    {
        public SMSQLAgent m_Agent;
        public SMSQLRstrWiz m_Wizard;
        /// <summary>
        /// Decides the wizard cast in Initialize, the next page, the help topic and the label text.
        /// Set it before Initialize.
        /// </summary>
        public bool m_bClone;
        public SMSQLCloneWiz m_CWizard;

        protected SMWizBase m_smWz;

        private System.ComponentModel.IContainer components;
        private Label lblConfirmation;

        public SMSQLWzRstrTLNote(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();

            // The metadata in Tag carries the navigation links that ActionNext, ActionBack and
            // IsNextSet read.
            SMWzPageMetadata metadata = new SMWzPageMetadata(this);
            this.Tag = metadata;

        }
        #region ISMWizardPage Members
        public SMWizBase WzBase
        {
            set
            {
                this.m_smWz = value;
            }
            get
            {
                return this.m_smWz;
            }
        }

        public string NavigationID
        {
            get
            {
                return SMSQLResource.W_RSTR_START;
            }
        }

        public string PageTitle
        {
            get
            {
                return String.Empty;
            }
        }

        public void InitializeControl()
        {            

        }

        /// <summary>
        /// Errors while activating are reported as warnings and the page stays shown. The second
        /// catch handles thrown objects that do not derive from Exception.
        /// </summary>
        public void OnActivatePage()
        {
            try
            {
                InitializeControl();
                DisplayConfirmationText();
            }
            catch (Exception smExc)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while activating the transaction log backup selection details page", smExc, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while activating the transaction log backup selection details page", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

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
        public bool ShowNext
        {
            get
            {
                return true;
            }
        }
        public bool ShowFinish
        {
            get
            {
                return false;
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
        /// Only the wizard matching m_bClone is cast and stored; the other stays null, and
        /// ActionNext uses only the matching one.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            this.m_smWz = smWz;
            if (m_bClone)
            {
                this.m_CWizard = this.m_smWz as SMSQLCloneWiz;
            }
            else
            {
                this.m_Wizard = this.m_smWz as SMSQLRstrWiz;
            }
        }
        public void ActionNext()
        {
            try
            {
                #region Navigation code
                SMWzPageMetadata metadata = this.Tag as SMWzPageMetadata;
                // On a return visit the linked page is shown, so the same next page is not added
                // twice.
                if (metadata.m_wzNext != null)
                {
                    metadata.m_panelCurrent.Visible = false;
                    this.m_smWz.ShowWizardPage(metadata.m_wzNext);
                    return;
                }

                // The clone path continues to ctrlRstrNewDBName and the restore path to
                // ctrkRstrDBState.
                metadata.m_panelCurrent.Visible = false;
                if (m_bClone)
                {
                    this.m_smWz.AddtoWizard(this, this.m_CWizard.ctrlRstrNewDBName);
                }
                else
                {
                    this.m_smWz.AddtoWizard(this, this.m_Wizard.ctrkRstrDBState);
                }
                #endregion
            }
            catch (Exception exc)
            {
                MessageBox.Show("An Error occurred loading the Configuration data. Please try restarting the Wizard.\nDetails : " + exc.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Needs metadata in Tag with a previous page linked.
        /// </summary>
        public void ActionBack()
        {
            #region Navigation code
            SMWzPageMetadata metadata = this.Tag as SMWzPageMetadata;
            metadata.m_panelCurrent.Visible = false;
            this.m_smWz.ShowWizardPage(metadata.m_wzPrev);
            #endregion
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
                SMWzPageMetadata metadata = this.Tag as SMWzPageMetadata;
                if (metadata == null)
                {
                    return false;
                }
                if (metadata.m_wzNext == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Opens the compiled help file at a topic that differs for clone and restore.
        /// </summary>
        public void ActionHelp()
        {
            string strTopicID = "GUID-BAEAEEE5-2FBB-4F8B-943A-0D982684D3B4.html";
            if (m_bClone)
            {
                strTopicID = "GUID-1E16E4C1-0580-4658-AFFE-17725146F560.html";
            }
            Help.ShowHelp(this, "SnapMgrSql.chm", strTopicID);
        }
        #endregion

        private void SMSQLWzRstrTLNote_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The message differs only in naming the operation, restore or clone. Each line is
        /// separated with Environment.NewLine.
        /// </summary>
        public void DisplayConfirmationText()
        {
            if (m_bClone)
            {
                lblConfirmation.Text = "The backup has been selected for the clone operation." + Environment.NewLine + "Please select 'Next' to proceed further...";
                return;
            }

            lblConfirmation.Text = "The backup has been selected for the restore operation." + Environment.NewLine + "Please select 'Next' to proceed further...";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzRstrTLNote));
            this.lblConfirmation = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblConfirmation
            // 
            resources.ApplyResources(this.lblConfirmation, "lblConfirmation");
            this.lblConfirmation.Name = "lblConfirmation";
            // 
            // SMSQLWzRstrTLNote
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lblConfirmation);
            this.Name = "SMSQLWzRstrTLNote";
            this.Load += new System.EventHandler(this.SMSQLWzRstrTLNote_Load);
            this.ResumeLayout(false);
        }

    }
}
