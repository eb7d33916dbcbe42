/*
 * Runs a step-by-step wizard in a form. The left list shows the step names, and the right area
 * holds one control per page. Callers set it up in this order: InitializeWizard with the step
 * names, InitializeControls with the page controls, then AddtoWizard or ShowWizardPage. Each page
 * control carries an SMWzPageMetadata in its Tag, and that metadata links it to the previous and
 * next pages. ShowWizardPage highlights the step named by the page's NavigationID, sets the
 * buttons from the page, and records it in m_pageMetadata. The button handlers then pass Help,
 * Back, Next, Finish and Cancel to that page through ISMWizardPage, while Context holds values the
 * pages share.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SMSQLUISnapIn;

namespace SMUIBaseLib
{
    /// <summary>
    /// Most public members are virtual so derived wizards can override them. The designer controls
    /// are public fields, so pages and subclasses can reach them directly.
    /// </summary>
    public class SMWizBase : System.Windows.Forms.Form
    {
        /// <summary>
        /// Null until InitializeControls stores the caller's dictionary; each key becomes the Name
        /// of its control.
        /// </summary>
        public Dictionary<String, Control> m_mapControls;
        protected string m_strWzTitle;
        protected string m_strWzHeader;
        /// <summary>
        /// Holds the caller's list itself, not a copy, so RemoveItemsFromListNav also changes the
        /// list the caller passed in.
        /// </summary>
        protected List<string> m_lstNavigation;
        /// <summary>
        /// Filled from the MAX_WIZ_PAGES setting at the end of each InitializeWizard call.
        /// </summary>
        protected int m_nMaxPanels;
        /// <summary>
        /// Only stored and returned through StartPageMetadata in this class.
        /// </summary>
        protected SMWzPageMetadata m_pageStartMetadata;
        /// <summary>
        /// The page shown last. It stays null until the first ShowWizardPage, and every button
        /// handler reads it without a null check.
        /// </summary>
        protected SMWzPageMetadata m_pageMetadata;
        /// <summary>
        /// Maps each step name to its row in listSM. ShowWizardPage looks rows up here by
        /// NavigationID.
        /// </summary>
        protected Dictionary<String, ListViewItem> m_mapNav;
        /// <summary>
        /// The highlighted row. It goes back to normal color and image 1 when another page is
        /// shown.
        /// </summary>
        protected ListViewItem m_CurrentStep;
        /// <summary>
        /// Read only while InitializeWizard builds the step list.
        /// </summary>
        protected Boolean bCompactNavigation;
        /// <summary>
        /// Starts empty in the constructor. The Context setter can replace it with any dictionary,
        /// or with null.
        /// </summary>
        protected Dictionary<string, Object> m_Context;
        /// <summary>
        /// Owns imageSM, which is created with this container, and is disposed in Dispose.
        /// </summary>
        System.ComponentModel.IContainer components = null;

        /// <summary>
        /// True leaves out the blank spacer rows between steps.
        /// </summary>
        public Boolean CompactNavigation
        {
            get { return bCompactNavigation; }
            set { bCompactNavigation = value; }
        }
        /// <summary>
        /// InitializeComponent must run first, because it creates listSM before a handler is
        /// attached to it.
        /// </summary>
        public SMWizBase()
        {
            InitializeComponent();
            m_Context = new Dictionary<string, object>();
            m_mapNav = new Dictionary<string, ListViewItem>();
            // The designer also hooks listSM_SelectedIndexChanged_1, which does nothing; this
            // handler is the one that clears the selection.
            this.listSM.SelectedIndexChanged += new System.EventHandler(this.listSM_SelectedIndexChanged);
        }

        /// <summary>
        /// Changing Selected raises this event again. On that second call the count is 0, so
        /// nothing more happens.
        /// </summary>
        private void listSM_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listSM.SelectedItems == null)
            {
                return;
            }

            try
            {
                if (listSM.SelectedItems.Count == 1)
                {
                    // Clearing the only selected item right away keeps the step list display-only:
                    // a click never leaves a step highlighted by selection, so the current step
                    // shows only through color and icon.
                    listSM.SelectedItems[0].Selected = false;
                }                
            }
            catch (Exception)
            {
            }            
        }
        /// <summary>
        /// Sets the window caption from the title and the header label from the header. Rows are
        /// appended without clearing listSM, so rebuild through the parameterless overload instead
        /// of calling this one twice.
        /// </summary>
        public virtual void InitializeWizard(string strWzTitle, string strWzHeader, 
            List<string> lstNavigation) 
        {
            this.Text = strWzTitle;
            labelWzTitle.Text = strWzHeader;

            m_lstNavigation = lstNavigation;
            // In non-compact mode each step gets a blank spacer row before it, so ["A","B"] gives
            // rows "", "A", "", "B". Image 1 marks a step that is not current; image 0 marks the
            // current one.
            for (int i = 0; i < m_lstNavigation.Count; i++)
            {
                if (!bCompactNavigation)
                {
                    ListViewItem lvi = new ListViewItem();
                    lvi.Text = "";
                    listSM.Items.Add(lvi);
                }

                string strImgKey = m_lstNavigation[i];
                ListViewItem lvi1 = new ListViewItem();
                lvi1.Text = strImgKey;
                lvi1.ImageIndex = 1;
                lvi1.ForeColor = SystemColors.ControlText;
                listSM.Items.Add(lvi1);

                // Step names are the keys, so a repeated name throws here, after its row has
                // already been added to the list.
                m_mapNav.Add(strImgKey, lvi1);
            }

            string strNoOfPages = System.Configuration.ConfigurationSettings.AppSettings["MAX_WIZ_PAGES"];
            // A missing setting converts to 0; text that is not a number throws.
            m_nMaxPanels = System.Convert.ToInt32(strNoOfPages);
        }
        /// <summary>
        /// Only the backing list changes; the visible steps stay until InitializeWizard() rebuilds
        /// them. Only the first match is removed, and an absent name does nothing.
        /// </summary>
        public virtual void RemoveItemsFromListNav(string szItem)
        {
            m_lstNavigation.Remove(szItem);
        }
        /// <summary>
        /// Clearing both collections first is required, because rebuilding adds the same keys to
        /// m_mapNav again. The first overload must have set m_lstNavigation, and CompactNavigation
        /// must be set before this call to take effect.
        /// </summary>
        public virtual void InitializeWizard()
        {
            listSM.Items.Clear();
            m_mapNav.Clear();
            // Passes in the current caption and header text, so a rebuild keeps the title and
            // header unchanged.
            InitializeWizard(this.Text, labelWzTitle.Text, m_lstNavigation);
        }
        /// <summary>
        /// Each control is renamed to its key, hidden and docked to fill. Initialize runs only for
        /// controls that implement ISMWizardPage, but every control is added to the page area.
        /// </summary>
        public virtual void InitializeControls(Dictionary<String, Control> mapControls)
        {
            m_mapControls = mapControls;
            foreach (string controlname in m_mapControls.Keys)
            {
                Control panel = m_mapControls[controlname];
                panel.Name = controlname;
                panel.Dock = DockStyle.Fill;
                panel.BackColor = Color.WhiteSmoke;
                panel.Visible = false;

                ISMWizardPage iPage = panel as ISMWizardPage;
                if (iPage != null)
                {
                    // Initialize receives this form while the control is still hidden and not yet
                    // in the page area.
                    iPage.Initialize(this);
                }

                // All pages sit in Panel2 docked to fill, so visibility and z-order decide which
                // one is seen.
                splitSMWiz.Panel2.Controls.Add(panel);
            }
        }
        /// <summary>
        /// Only stored and returned here. Nothing in this class reads it to show a page.
        /// </summary>
        public SMWzPageMetadata StartPageMetadata
        {
            get { return m_pageStartMetadata; }
            set { m_pageStartMetadata = value; }
        }
        /// <summary>
        /// Returns the same dictionary every time, so a value one page writes can be read by
        /// another.
        /// </summary>
        public Dictionary<string, Object> Context
        {
            get { return m_Context; }
            set { m_Context = value; }
        }
        /// <summary>
        /// Both controls must carry an SMWzPageMetadata in Tag. Linking the next page clears its
        /// forward link, so anything that followed it is dropped from the chain.
        /// </summary>
        public virtual void AddtoWizard(Control ctrlCurrent, Control ctrlNext)
        {
            SMWzPageMetadata pageCurrent = ctrlCurrent.Tag as SMWzPageMetadata;
            SMWzPageMetadata pageNext = ctrlNext.Tag as SMWzPageMetadata;

            // Example: with A→B→C, AddtoWizard(A, D) gives A→D with D.prev = A and no D.next. B
            // still points back to A.
            pageNext.m_wzNext = null;
            pageNext.m_wzPrev = pageCurrent;
            pageNext.m_panelCurrent = ctrlNext;
            ctrlNext.Tag = pageNext;

            pageCurrent.m_wzNext = pageNext;

            // Showing comes last, so the page's OnActivatePage already sees its previous link set.
            ShowWizardPage(pageNext);
        }
        /// <summary>
        /// If the panel is not an ISMWizardPage, this logs and returns before anything on screen
        /// changes.
        /// </summary>
        public virtual void ShowWizardPage(SMWzPageMetadata pageMetadata)
        {             
            ISMWizardPage iPage = pageMetadata.m_panelCurrent as ISMWizardPage;
            if (iPage == null)
            {
                Logger.Write("The control has not implemented ISMWizardPage", "Critical");
                return;
            }

            labelWzPage.Text = iPage.PageTitle;
            if (m_CurrentStep != null)
            {
                // The old step is reset before the new one is looked up. When both are the same
                // row, it is reset and then highlighted again.
                m_CurrentStep.ForeColor = SystemColors.ControlText;
                m_CurrentStep.ImageIndex = 1;
            }

            // NavigationID must be a step name from the list, or this throws after the title and
            // the previous highlight have already changed.
            ListViewItem currLVI = m_mapNav[iPage.NavigationID];
            currLVI.ForeColor = Color.DarkBlue;
            currLVI.ImageIndex = 0;
            m_CurrentStep = currLVI;            

            // Finish is toggled through panelFinish, which contains btnFinish, rather than through
            // the button itself.
            btnBack.Visible = iPage.ShowBack;
            btnNext.Visible = iPage.ShowNext;
            btnCancel.Visible = iPage.ShowCancel;
            btnHelp.Visible = iPage.ShowHelp;
            panelFinish.Visible = iPage.ShowFinish;

            // The previously shown panel's visibility is left unchanged.
            pageMetadata.m_panelCurrent.Visible = true;
            iPage.OnActivatePage();
            // m_pageMetadata is set only after OnActivatePage returns, so during activation the
            // button handlers still act on the previous page.
            m_pageMetadata = pageMetadata;
        }

        /// <summary>
        /// Same as the other overload, but OnActivatePage runs only when bNoActivate is false.
        /// </summary>
        public virtual void ShowWizardPage(SMWzPageMetadata pageMetadata, Boolean bNoActivate)
        {
            ISMWizardPage iPage = pageMetadata.m_panelCurrent as ISMWizardPage;
            if (iPage == null)
            {
                Logger.Write("The control has not implemented ISMWizardPage", "Critical");
                return;
            }

            labelWzPage.Text = iPage.PageTitle;
            if (m_CurrentStep != null)
            {
                m_CurrentStep.ForeColor = SystemColors.ControlText;
                m_CurrentStep.ImageIndex = 1;
            }

            ListViewItem currLVI = m_mapNav[iPage.NavigationID];
            currLVI.ForeColor = Color.DarkBlue;
            currLVI.ImageIndex = 0;
            m_CurrentStep = currLVI;

            btnBack.Visible = iPage.ShowBack;
            btnNext.Visible = iPage.ShowNext;
            btnCancel.Visible = iPage.ShowCancel;
            btnHelp.Visible = iPage.ShowHelp;
            panelFinish.Visible = iPage.ShowFinish;

            pageMetadata.m_panelCurrent.Visible = true;

            // Passing true shows the page without running its activation. m_pageMetadata is still
            // updated, so the buttons act on this page.
            if (!bNoActivate)
            {
                iPage.OnActivatePage();
            }

            m_pageMetadata = pageMetadata;
        }

        /// <summary>
        /// The panel is only taken out of the page area; page links and the step list are left
        /// unchanged.
        /// </summary>
        public virtual void RemoveWizardPage(SMWzPageMetadata pageMetadata)
        {
            // Removing the control does not dispose it. It stays in m_mapControls and keeps its
            // metadata links, so it can be added back.
            splitSMWiz.Panel2.Controls.Remove(pageMetadata.m_panelCurrent);
        }

        /// <summary>
        /// ["A","B"] becomes [" ","A"," ","B"," "], so n names give 2n+1 entries.
        /// </summary>
        private void SpaceoutNavList(ref List<string> lstNavIDs)
        {
            List<string> lstNavIDsUpdated = new List<string>();
            lstNavIDsUpdated.Add(" ");
            for (int i = 0; i < lstNavIDs.Count; i++)
            {
                lstNavIDsUpdated.Add(lstNavIDs[i]);
                lstNavIDsUpdated.Add(" ");
            }

            lstNavIDs = lstNavIDsUpdated;
        }
        /// <summary>
        /// Each button handler needs a page already shown through ShowWizardPage, since
        /// m_pageMetadata starts out null.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        { 
            // A null m_panelCurrent is logged and ignored. Back, Finish, Cancel and Next repeat
            // this same guard.
            Control currPanel = m_pageMetadata.m_panelCurrent;
            if (currPanel == null)
            {
                Logger.Write("There is no control in the panel", "Critical");
                return;
            }

            ISMWizardPage iPage = currPanel as ISMWizardPage;
            if (iPage == null)
            {
                Logger.Write("The control has not implemented ISMWizardPage", "Critical");
                return;
            }

            iPage.ActionHelp();
        }
        /// <summary>
        /// This form does no navigation itself; moving to another page is up to the page's
        /// ActionBack.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            Control currPanel = m_pageMetadata.m_panelCurrent;
            if (currPanel == null)
            {
                Logger.Write("There is no control in the panel", "Critical");
                return;
            }

            ISMWizardPage iPage = currPanel as ISMWizardPage;
            if (iPage == null)
            {
                Logger.Write("The control has not implemented ISMWizardPage", "Critical");
                return;
            }

            iPage.ActionBack();
        }
        /// <summary>
        /// Closing on Finish is also left to the page's ActionFinish, since this handler only
        /// forwards the click.
        /// </summary>
        private void btnFinish_Click(object sender, EventArgs e)
        {
            Control currPanel = m_pageMetadata.m_panelCurrent;
            if (currPanel == null)
            {
                Logger.Write("There is no control in the panel", "Critical");
                return;
            }

            ISMWizardPage iPage = currPanel as ISMWizardPage;
            if (iPage == null)
            {
                Logger.Write("The control has not implemented ISMWizardPage", "Critical");
                return;
            }

            iPage.ActionFinish();
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Control currPanel = m_pageMetadata.m_panelCurrent;
            if (currPanel == null)
            {
                Logger.Write("There is no control in the panel", "Critical");
                return;
            }

            ISMWizardPage iPage = currPanel as ISMWizardPage;
            if (iPage == null)
            {
                Logger.Write("The control has not implemented ISMWizardPage", "Critical");
                return;
            }

            // The page's cancel action runs before the user is asked, so it also runs when the
            // answer is No.
            iPage.ActionCancel();

            string strMessage = "Do you want to quit the wizard?";
            // Choosing No leaves the wizard on the same page, after ActionCancel has already run.
            DialogResult result = MessageBox.Show(strMessage, "SnapManager for SQL Server", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                this.Close();
            }
        }
        /// <summary>
        /// Like Back, this only forwards the click. The page's ActionNext decides whether and where
        /// to move on.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            Control currPanel = m_pageMetadata.m_panelCurrent;
            if (currPanel == null)
            {
                Logger.Write("There is no control in the panel", "Critical");
                return;
            }

            ISMWizardPage iPage = currPanel as ISMWizardPage;
            if (iPage == null)
            {
                Logger.Write("The control has not implemented ISMWizardPage", "Critical");
                return;
            }

            iPage.ActionNext();
        }        

        /// <summary>
        /// These empty handlers are attached in InitializeComponent and do nothing when their
        /// events fire.
        /// </summary>
        private void label5_Click(object sender, EventArgs e)
        {

        }

        private void listSM_SelectedIndexChanged_1(object sender, EventArgs e)
        {

        }

        private void tableSMWiz_Paint(object sender, PaintEventArgs e)
        {

        }

        private void panelTop_Paint(object sender, PaintEventArgs e)
        {

        }

        private void labelWzPage_Click(object sender, EventArgs e)
        {

        }

        private void labelWzTitle_Click(object sender, EventArgs e)
        {

        }

        private void splitSMWiz_SplitterMoved(object sender, SplitterEventArgs e)
        {

        }

        private void panelFinish_Paint(object sender, PaintEventArgs e)
        {

        }

        private void panelBottom_Paint(object sender, PaintEventArgs e)
        {

        }
        #region Windows Form Designer generated code

        /// <summary>
        /// After the container is disposed, base.Dispose disposes the form's child controls,
        /// including pages still in Panel2. Pages removed with RemoveWizardPage are not disposed
        /// here.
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
        /// Builds a three-row table: the header panel on top, the split with the step list and page
        /// area in the middle, and the buttons at the bottom. Sizes, positions and texts come from
        /// the form's resources through ApplyResources. imageSM's images 0 and 1 are the ImageIndex
        /// values used for the current and other steps.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMWizBase));
            this.splitSMWiz = new System.Windows.Forms.SplitContainer();
            this.listSM = new System.Windows.Forms.ListView();
            this.imageSM = new System.Windows.Forms.ImageList(this.components);
            this.tableSMWiz = new System.Windows.Forms.TableLayoutPanel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelWzPage = new System.Windows.Forms.Label();
            this.labelWzTitle = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelFinish = new System.Windows.Forms.Panel();
            this.btnFinish = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.splitSMWiz.Panel1.SuspendLayout();
            this.splitSMWiz.SuspendLayout();
            this.tableSMWiz.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelFinish.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitSMWiz
            // 
            this.splitSMWiz.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitSMWiz, "splitSMWiz");
            this.splitSMWiz.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitSMWiz.Name = "splitSMWiz";
            // 
            // splitSMWiz.Panel1
            // 
            this.splitSMWiz.Panel1.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.splitSMWiz.Panel1.Controls.Add(this.listSM);
            // 
            // splitSMWiz.Panel2
            // 
            this.splitSMWiz.Panel2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.splitSMWiz.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitSMWiz_SplitterMoved);
            // 
            // listSM
            // 
            this.listSM.Activation = System.Windows.Forms.ItemActivation.TwoClick;
            this.listSM.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.listSM, "listSM");
            this.listSM.MultiSelect = false;
            this.listSM.Name = "listSM";
            this.listSM.SmallImageList = this.imageSM;
            this.listSM.TabStop = false;
            this.listSM.UseCompatibleStateImageBehavior = false;
            this.listSM.View = System.Windows.Forms.View.List;
            this.listSM.SelectedIndexChanged += new System.EventHandler(this.listSM_SelectedIndexChanged_1);
            // 
            // imageSM
            // 
            this.imageSM.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageSM.ImageStream")));
            this.imageSM.TransparentColor = System.Drawing.Color.Transparent;
            this.imageSM.Images.SetKeyName(0, "curr_ico.ico");
            this.imageSM.Images.SetKeyName(1, "curr_ico1.ico");
            // 
            // tableSMWiz
            // 
            resources.ApplyResources(this.tableSMWiz, "tableSMWiz");
            this.tableSMWiz.Controls.Add(this.splitSMWiz, 0, 1);
            this.tableSMWiz.Controls.Add(this.panelTop, 0, 0);
            this.tableSMWiz.Controls.Add(this.panelBottom, 0, 2);
            this.tableSMWiz.Name = "tableSMWiz";
            this.tableSMWiz.Paint += new System.Windows.Forms.PaintEventHandler(this.tableSMWiz_Paint);
            // 
            // panelTop
            // 
            this.panelTop.BackgroundImage = SMUIBaseLib.Properties.Resources.SMWzHeader;
            this.panelTop.Controls.Add(this.labelWzPage);
            this.panelTop.Controls.Add(this.labelWzTitle);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            this.panelTop.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTop_Paint);
            // 
            // labelWzPage
            // 
            resources.ApplyResources(this.labelWzPage, "labelWzPage");
            this.labelWzPage.BackColor = System.Drawing.Color.Transparent;
            this.labelWzPage.Name = "labelWzPage";
            this.labelWzPage.Click += new System.EventHandler(this.labelWzPage_Click);
            // 
            // labelWzTitle
            // 
            resources.ApplyResources(this.labelWzTitle, "labelWzTitle");
            this.labelWzTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelWzTitle.Name = "labelWzTitle";
            this.labelWzTitle.Click += new System.EventHandler(this.labelWzTitle_Click);
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelBottom.Controls.Add(this.panelFinish);
            this.panelBottom.Controls.Add(this.btnCancel);
            this.panelBottom.Controls.Add(this.btnNext);
            this.panelBottom.Controls.Add(this.btnBack);
            this.panelBottom.Controls.Add(this.btnHelp);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Paint += new System.Windows.Forms.PaintEventHandler(this.panelBottom_Paint);
            // 
            // panelFinish
            // 
            resources.ApplyResources(this.panelFinish, "panelFinish");
            this.panelFinish.BackColor = System.Drawing.SystemColors.Control;
            this.panelFinish.Controls.Add(this.btnFinish);
            this.panelFinish.Name = "panelFinish";
            this.panelFinish.Paint += new System.Windows.Forms.PaintEventHandler(this.panelFinish_Paint);
            // 
            // btnFinish
            // 
            resources.ApplyResources(this.btnFinish, "btnFinish");
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.UseVisualStyleBackColor = true;
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Name = "btnBack";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Tag = "&Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // SMWizBase
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tableSMWiz);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMWizBase";
            this.ShowIcon = false;
            this.splitSMWiz.Panel1.ResumeLayout(false);
            this.splitSMWiz.ResumeLayout(false);
            this.tableSMWiz.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelFinish.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        
        #region SMWzControls
        /// <summary>
        /// These are public so page controls given this form in Initialize, and derived wizards,
        /// can reach the layout and buttons.
        /// </summary>
        public SplitContainer splitSMWiz;
        public TableLayoutPanel tableSMWiz;
        public Panel panelTop;
        public ListView listSM;
        public Label labelWzPage;
        public Label labelWzTitle;
        public Panel panelBottom;
        public Button btnFinish;
        public Button btnCancel;
        public Button btnNext;
        public Button btnBack;
        public Button btnHelp;
        public ImageList imageSM;
        public Panel panelFinish;
        #endregion
    }
}
