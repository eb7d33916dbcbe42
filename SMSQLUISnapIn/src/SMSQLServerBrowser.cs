/*
 * A user control that keeps its public fields and its on-screen controls in step. Load copies
 * m_nAuth and m_strServer into the radio buttons and combo box, and every later edit goes through
 * OnModified, which copies the login and password back, recomputes m_nAuth and raises
 * eventModified. The server list is filled lazily, on the first drop-down or on Refresh, through
 * SMSQLHelper.EnumerateSQLServers with the agent the host places in m_Agent.
 */
using System;
using System.Windows.Forms;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Picks a SQL Server instance and the login used on it. The instances are those the service
    /// finds (local ones only when m_bLocalOnly); Refresh lists them again. m_strServer, m_strLogin
    /// and m_strPasswd follow what the user types; m_nAuth (1 Windows, 0 SQL Server login) sets the
    /// login kind shown first.
    /// </summary>
    public class SMSQLServerBrowser : System.Windows.Forms.UserControl
    {
        public SMSQLAgent m_Agent = null;
        public bool m_bLocalOnly = false;
        public bool m_bForRestoreOnly = false;
        public bool m_bMountDB = false;
        public bool m_bJobServer = false;
        public bool m_bMachinesForPasswdEncryptionOnly = false;
        public string m_strServer = string.Empty;
        public string m_strLogin = string.Empty;
        public string m_strPasswd = string.Empty;
        public int m_nAuth = 1;

        public delegate void SetModified();
        public event SetModified eventModified;

        public Label lblServer;
        public ComboBox cmbServers;
        public Button btnRefresh;
        public GroupBox groupAuth;
        public RadioButton rdNTAuth;
        public RadioButton rdSQLAuth;
        public Label lblLoginName;
        public TextBox txtLoginName;
        public Label lblPassword;
        public TextBox txtPassword;

        public SMSQLServerBrowser()
        {
            InitializeComponent();
        }

        private void SMSQLServerBrowser_Load(object sender, EventArgs e)
        {
            // Any m_nAuth other than 1 selects SQL Server login. These assignments, like the combo
            // text below, fire OnModified through the handlers wired in InitializeComponent, so
            // the host already gets eventModified during Load.
            rdNTAuth.Checked = (m_nAuth == 1);
            rdSQLAuth.Checked = (m_nAuth != 1);
            if (!string.IsNullOrEmpty(m_strServer))
            {
                cmbServers.Text = m_strServer;
            }
            UpdateAuth();
        }

        private void LoadServers()
        {
            if (m_Agent == null)
            {
                return;
            }
            // Enumerating may reset the combo's text; saving and restoring it keeps what the user
            // typed or picked.
            string strText = cmbServers.Text;
            SMSQLHelper.EnumerateSQLServers(m_Agent, cmbServers, m_bLocalOnly);
            cmbServers.Text = strText;
        }

        private void cmbServers_DropDown(object sender, EventArgs e)
        {
            // Only an empty list is filled here, so later drop-downs reuse the same list until
            // Refresh runs.
            if (cmbServers.Items.Count == 0)
            {
                LoadServers();
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadServers();
        }

        private void UpdateAuth()
        {
            // The login boxes are usable only with SQL Server authentication; m_nAuth becomes 1
            // for Windows, 0 otherwise.
            txtLoginName.Enabled = rdSQLAuth.Checked;
            txtPassword.Enabled = rdSQLAuth.Checked;
            m_nAuth = rdNTAuth.Checked ? 1 : 0;
        }

        private void OnModified(object sender, EventArgs e)
        {
            m_strLogin = txtLoginName.Text;
            m_strPasswd = txtPassword.Text;
            UpdateAuth();
            if (eventModified != null)
            {
                eventModified();
            }
        }

        private void InitializeComponent()
        {
            this.lblServer = new Label();
            this.cmbServers = new ComboBox();
            this.btnRefresh = new Button();
            this.groupAuth = new GroupBox();
            this.rdNTAuth = new RadioButton();
            this.rdSQLAuth = new RadioButton();
            this.lblLoginName = new Label();
            this.txtLoginName = new TextBox();
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.groupAuth.SuspendLayout();
            this.SuspendLayout();
            this.lblServer.SetBounds(12, 12, 380, 20);
            this.lblServer.Text = "Select a SQL Server: ";
            this.cmbServers.SetBounds(12, 34, 300, 21);
            this.cmbServers.DropDown += new EventHandler(this.cmbServers_DropDown);
            this.cmbServers.TextChanged += new EventHandler(this.OnModified);
            this.btnRefresh.SetBounds(318, 33, 75, 23);
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            this.groupAuth.SetBounds(12, 66, 381, 128);
            this.groupAuth.Text = "Login";
            this.rdNTAuth.SetBounds(12, 20, 300, 20);
            this.rdNTAuth.Text = "Use Windows authentication";
            this.rdNTAuth.Checked = true;
            this.rdNTAuth.CheckedChanged += new EventHandler(this.OnModified);
            this.rdSQLAuth.SetBounds(12, 42, 300, 20);
            this.rdSQLAuth.Text = "Use SQL Server authentication";
            this.rdSQLAuth.CheckedChanged += new EventHandler(this.OnModified);
            this.lblLoginName.SetBounds(30, 70, 90, 20);
            this.lblLoginName.Text = "Login name:";
            this.txtLoginName.SetBounds(124, 68, 240, 20);
            this.txtLoginName.TextChanged += new EventHandler(this.OnModified);
            this.lblPassword.SetBounds(30, 96, 90, 20);
            this.lblPassword.Text = "Password:";
            this.txtPassword.SetBounds(124, 94, 240, 20);
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.TextChanged += new EventHandler(this.OnModified);
            this.groupAuth.Controls.AddRange(new Control[] { this.rdNTAuth, this.rdSQLAuth, this.lblLoginName, this.txtLoginName, this.lblPassword, this.txtPassword });
            this.Controls.AddRange(new Control[] { this.lblServer, this.cmbServers, this.btnRefresh, this.groupAuth });
            this.Name = "SMSQLServerBrowser";
            this.Size = new System.Drawing.Size(405, 206);
            this.Load += new EventHandler(this.SMSQLServerBrowser_Load);
            this.groupAuth.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
