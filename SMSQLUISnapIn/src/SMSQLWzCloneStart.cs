/*
 * Provides the opening page of the clone wizard: a control with two resource-driven labels that
 * offers Help, Next and Cancel and leaves navigation to the hosting wizard. The constructor stores
 * page metadata in Tag, which ActionNext, ActionBack and IsNextSet later read to find the
 * neighbouring pages and the current panel. Initialize must run before Next is pressed, because it
 * supplies the wizard used for navigation and, through the clone-wizard cast, the clone-type page
 * added when no next page is linked yet. Exceptions raised while moving forward are reported in a
 * warning box instead of propagating.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SMUIBaseLib;
using SMSQLUISnapIn;
using SMSQLClientCommon;




namespace SMSQLUISnapIn
{
    public class SMSQLWzCloneStart : UserControl, ISMWizardPage
    {
        public SMSQLAgent m_Agent;
        public SMSQLCloneWiz m_Wizard;



        protected SMWizBase m_smWz;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;

        public SMSQLWzCloneStart(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();
            
            // The metadata in Tag is this page's only link to its neighbours, and the navigation
            // methods cast Tag back to SMWzPageMetadata to use it.
            SMWzPageMetadata pgData = new SMWzPageMetadata(this);
            this.Tag = pgData;
        }



        #region ISMWizardPage Members

        /// <summary>
        /// Properties of the SMSQLWzCloneStart
        /// </summary>
        public SMWizBase WzBase
        {
            get
            {
                return m_smWz;
            }
            set
            {
                m_smWz = value; ;
            }
        }
        public string NavigationID
        {
            get
            {
                return SMSQLResource.W_CLONE_START;
            }
        }
        public string PageTitle
        {
            get
            {
                return string.Empty;
            }
        }
        public void OnActivatePage()
        {

        }

        public bool ShowHelp { get { return true; } }
        public bool ShowBack { get { return false; } }
        public bool ShowNext { get { return true; } }
        public bool ShowFinish { get { return false; } }
        public bool ShowCancel { get { return true; } }

        /// <summary>
        /// Initialize the variables on the Page. This happens before user related
        /// events like the valueChanged. This needs to be after any/all the 
        /// SqlInstance is assigned.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            // m_Wizard stays null if the host is not an SMSQLCloneWiz; only the branch in
            // ActionNext that appends the clone-type page reads it.
            m_Wizard = m_smWz as SMSQLCloneWiz;
        }

        /// <summary>
        /// User pressed the next button.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                SMWzPageMetadata pgMetaData = this.Tag as SMWzPageMetadata;
                // A next page that is already linked is shown again; otherwise the clone-type
                // control is appended after this page. Both branches hide the current panel first,
                // so only one page is visible at a time.
                if (pgMetaData.m_wzNext != null)
                {
                    pgMetaData.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(pgMetaData.m_wzNext);
                }
                else
                {
                    pgMetaData.m_panelCurrent.Visible = false;
                    m_smWz.AddtoWizard(this, m_Wizard.ctrlCloneType);
                }
            }
            catch (System.Exception ex)
            {
                // A missing Tag, or Initialize never having been called, surfaces here as an
                // exception and is shown as a warning while the user stays in the wizard.
                SMSQLErrorHandler.ProcessSmSqlException("An Error occurred loading the Clone data. Please try restarting the Wizard."

                                                       , ex
                                                       , MessageBoxButtons.OK
                                                       , MessageBoxIcon.Warning
                                                       );

            }
            catch //not all exceptions are derived from System.Exception
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occurred loading the Clone data. Please try restarting the Wizard."

                                                       , MessageBoxButtons.OK
                                                       , MessageBoxIcon.Warning
                                                       );
            }
        }

        /// <summary>
        /// User pressed the back button.
        /// </summary>
        public void ActionBack()
        {
            // Hides the current panel and shows the page recorded as previous. ShowBack is false,
            // so the wizard does not offer Back on this page.
            SMWzPageMetadata pgMetaData = this.Tag as SMWzPageMetadata;
            pgMetaData.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(pgMetaData.m_wzPrev);
        }
        public Boolean ActionCancel()
        {
            // Returns true because this page has nothing to validate or save before the wizard is
            // cancelled.
            return true;
        }

        public Boolean ActionFinish()
        {
            return true;
        }
        #endregion
        /// <summary>
        /// Is the Next page set?
        /// Helper function
        /// </summary>
        private Boolean IsNextSet
        {
            get
            {
                // Reports false when Tag holds no metadata or no next page has been linked.
                SMWzPageMetadata pgMetaData = this.Tag as SMWzPageMetadata;
                if (pgMetaData == null)
                {
                    return false;
                }
                if (pgMetaData.m_wzNext == null)
                {
                    return false;
                }

                return true;
            }
        }

        public void ActionHelp()
        {
            // Opens the compiled help file at the fixed topic for this page.
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-1E16E4C1-0580-4658-AFFE-17725146F560.html");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit dispose and only if it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Label text, placement and the control's size come from this type's resources, so visual
        /// changes are made there rather than in code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzCloneStart));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // SMSQLWzCloneStart
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "SMSQLWzCloneStart";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
