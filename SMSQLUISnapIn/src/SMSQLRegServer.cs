/*
 * Collects either a SQL instance or, when constructed with true, a failover cluster name, plus
 * login details, into ServerData. On Load, a BackgroundWorker fills the combo box. The worker
 * reads a cached XML list kept beside the assembly. It fetches a fresh list and rewrites the cache
 * when the cache is missing, empty or deserializes to no entries, or when a refresh is requested.
 * The completion handler then copies the result into cbxItems and enables Refresh. Cluster mode
 * works with m_lstClusters of plain names; instance mode works with m_lstAllSQLData and shows each
 * entry's Server. Add validates the input, resolves host and version, fills ServerData and closes
 * the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using SMSQLClientCommon;
using SMHelper;
using System.Xml;
using System.Xml.Serialization;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    public partial class SMSQLRegServer : Form
    {
        /// <summary>
        /// Chooses cluster mode or instance mode; it is set in the constructor and read by the
        /// worker and by btnAdd_Click.
        /// </summary>
        private bool m_bAddingCluster = false;
        public bool AddingCluster
        {
            get { return m_bAddingCluster; }
            set { m_bAddingCluster = value; }
        }

        #region Variables
        /// <summary>
        /// Replaced wholesale by the worker, either from the cache file or from a fresh fetch.
        /// </summary>
        private List<SMSQLSvrData> m_lstAllSQLData = new List<SMSQLSvrData>();
        public List<SMSQLSvrData> ListOfAllSQLData
        {
            get { return m_lstAllSQLData; }
        }

        /// <summary>
        /// Reset from GetRegisteredServers at the start of each worker run, and overwritten again
        /// when instance mode fetches fresh data.
        /// </summary>
        private List<SMSQLSvrData> m_lstRegSQLData = new List<SMSQLSvrData>();
        public List<SMSQLSvrData> ListOfRegSQLData
        {
            get { return m_lstRegSQLData; }
        }

        /// <summary>
        /// Used only in cluster mode.
        /// </summary>
        private List<string> m_lstClusters = new List<string>();

        /// <summary>
        /// The dialog's result; only btnAdd_Click fills it.
        /// </summary>
        private SMSQLSvrData m_ServerData = new SMSQLSvrData();
        public SMSQLSvrData ServerData
        {
            get { return m_ServerData; }
        }
        #endregion

        /// <summary>
        /// Init must run first because it creates the controls that cluster mode then hides, moves
        /// or retitles. Refresh takes over the hidden Browse button's position.
        /// </summary>
        public SMSQLRegServer(bool bAddingCluster)
        {
            Init();
            AddingCluster = bAddingCluster;
            if (AddingCluster)
            {
                this.Text = "Add Windows Server Failover Cluster to be managed";
                this.buttonBrowse.Enabled = false;
                this.buttonBrowse.Visible = false;
                this.btnRefresh.Location = this.buttonBrowse.Location;
                this.labelReg.Text = "Choose the Cluster you want to manage.\n\n 1. Select a Cluster from the combo box or enter it by typing. \n 2. Provide the login credential\n 3. Click \"Add\" button";
                this.lblNote.Visible = true;
            }
        }
        public SMSQLRegServer()
        {
            Init();
        }

        /// <summary>
        /// The placeholder item and the disabled Refresh button stay until a load completes with
        /// data.
        /// </summary>
        private void Init()
        {
            InitializeComponent();
            cbxItems.Items.Add("Loading...Please wait");
            btnRefresh.Enabled = false;
        }

        /// <summary>
        /// The bool travels to DoWork as e.Argument; true forces the cache to be discarded. DoWork
        /// only fills fields, and controls are updated in the completion handler.
        /// </summary>
        private void PopulateData(bool bRefresh)
        {
            BackgroundWorker bkwkr = new BackgroundWorker();
            bkwkr.DoWork += new DoWorkEventHandler(bkwkr_DoWork);
            bkwkr.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bkwkr_RunWorkerCompleted);
            bkwkr.RunWorkerAsync(bRefresh);
        }

        private void bkwkr_DoWork(object sender, DoWorkEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            string filePath = string.Empty;
            try
            {
                // The file name depends on the mode, so cluster names and instance data are cached
                // in separate files.
                filePath = Path.Combine(SMSQLHelper.AssemblyDirectory, (AddingCluster ? " ListofAllClusters.xml" : "ListofAllSQLData.xml"));

                m_lstRegSQLData = SMSQLScopeTreeProvider.GetRegisteredServers();

                bool bRefresh = (bool)e.Argument;

                if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                {
                    // Deleting here makes the next existence check fail, so the list is fetched
                    // fresh.
                    if (bRefresh || File.ReadAllText(filePath).Length == 0)
                    {
                        File.Delete(filePath);
                    }
                }

                bool bUseCache = false;

                // The serializer type must match the list stored in that mode's file: List<string>
                // for clusters, List<SMSQLSvrData> for instances.
                System.Type tListType = (AddingCluster) ? (m_lstClusters.GetType()) : (m_lstAllSQLData.GetType());
                XmlSerializer serializer = new XmlSerializer(tListType);
                if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                {
                    XmlReader reader = XmlReader.Create(filePath);
                    if (AddingCluster)
                    {
                        m_lstClusters = serializer.Deserialize(reader) as List<string>;
                    }
                    else
                    {
                        m_lstAllSQLData = serializer.Deserialize(reader) as List<SMSQLSvrData>;
                    }
                    reader.Close();
                    // A cache that deserializes to an empty list counts as unusable and is
                    // overwritten below.
                    bUseCache = (AddingCluster ? m_lstClusters.Count > 0 : m_lstAllSQLData.Count > 0);
                }

                if (!bUseCache)
                {
                    // XmlWriter.Create creates or truncates the cache file before the fetch runs.
                    XmlWriter writer = XmlWriter.Create(filePath);
                    if (AddingCluster)
                    {
                        m_lstClusters = SMSQLHelper.GetClusterList();
                        serializer.Serialize(writer, m_lstClusters);
                    }
                    else
                    {
                        // Both out parameters replace the current lists, including the registered
                        // list read above.
                        SMSQLScopeTreeProvider.GetAllSMSQLServers(out m_lstAllSQLData, out m_lstRegSQLData);
                        serializer.Serialize(writer, m_lstAllSQLData);
                    }
                    writer.Close();
                }
            }
            catch (Exception )
            {
                // Exceptions are swallowed, and the cache file is removed if it exists; the
                // completion handler then works with whatever the lists hold.
                if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                Cursor.Current = Cursors.Default;
            }
        }

        private void bkwkr_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (AddingCluster)
                {
                    // An empty cluster list leaves the placeholder showing and Refresh disabled;
                    // the finally block still resets the cursor.
                    if (m_lstClusters == null || m_lstClusters.Count == 0)
                    {
                        return;
                    }

                    cbxItems.Items.Clear();

                    foreach (string data in m_lstClusters)
                    {
                        cbxItems.Items.Add(data);
                    }
                }
                else
                {
                    // Instance mode checks only for null, so an empty list clears the combo box
                    // and still enables Refresh.
                    if (m_lstAllSQLData == null)
                    {
                        return;
                    }

                    cbxItems.Items.Clear();

                    foreach (SMSQLSvrData data in m_lstAllSQLData)
                    {
                        cbxItems.Items.Add(data.Server);
                    }
                }
                // Refresh is enabled only here, and btnRefresh_Click disables it, so the button
                // cannot start a second load while one is pending.
                btnRefresh.Enabled = true;
            }
            catch
            {
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The catch only sees errors from starting the worker, because DoWork handles its own.
        /// Checking rdWindows raises rdWindows_CheckedChanged, which disables the login fields.
        /// </summary>
        private void SMSQLRegServer_Load(object sender, EventArgs e)
        {
            try
            {
                PopulateData(false);
                rdWindows.Checked = true;
            }
            catch (System.Exception Ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed to retrive the list of servers \n Details : " + Ex.Message, SMSQLResource.MSG_TITLE,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-3B62C3F6-14E9-483C-9D43-555F8FB3FE44.html");
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            SMShellBrowser dlg = new SMShellBrowser();

            dlg.BrowseFlags = BrowseFlags.BIF_BROWSEFORCOMPUTER | BrowseFlags.BIF_NONEWFOLDERBUTTON | BrowseFlags.BIF_STATUSTEXT;
            dlg.Title = "Select the SQL server you would like to manage...";

            bool bOk = dlg.ShowDialog();
            if (!bOk)
            {
                return;
            }

            string strFolderDisplayName = dlg.FolderDisplayName;
            if (strFolderDisplayName == null)
            {
                return;
            }

            cbxItems.Text = strFolderDisplayName;
        }

        /// <summary>
        /// Both handlers fire when the selection moves between the two radio buttons, and each sets
        /// the login fields to the same state.
        /// </summary>
        private void rdWindows_CheckedChanged(object sender, EventArgs e)
        {
            this.txtPassword.Enabled = !this.rdWindows.Checked;
            this.txtUserName.Enabled = !this.rdWindows.Checked;
        }

        private void rdSQL_CheckedChanged(object sender, EventArgs e)
        {
            this.txtPassword.Enabled = this.rdSQL.Checked;
            this.txtUserName.Enabled = this.rdSQL.Checked;
        }

        /// <summary>
        /// Setting DialogResult to None keeps the form open after a failed check, because btnAdd's
        /// DialogResult is OK.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (string.IsNullOrEmpty(cbxItems.Text))
            {
                MessageBox.Show("Select a valid SQL server to register", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.DialogResult = DialogResult.None;
                return;
            }
            if (this.rdSQL.Checked)
            {
                if (this.txtUserName.Text.Trim().Length == 0 || this.txtPassword.Text.Trim().Length == 0)
                {
                    MessageBox.Show("Specify a valid login user name and password", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.DialogResult = DialogResult.None;
                    return;
                }
            }

            // The text as typed is kept before "." or "(local)" is replaced. In cluster mode,
            // Server gets the typed name while SQLInstance gets the normalized upper-case one.
            string szTempClusterName = cbxItems.Text;

            // The "(local)" match ignores case. For example, "." typed on machine DBHOST becomes
            // "DBHOST", and the host is then resolved from "DBHOST".
            if (this.cbxItems.Text == "." || this.cbxItems.Text.ToLower() == "(local)".ToLower())
            {
                this.cbxItems.Text = System.Environment.MachineName;
            }

            this.ServerData.SQLInstance = this.cbxItems.Text.Trim().ToUpper();

            string szHost = string.Empty;
            if (m_bAddingCluster)
            {
                szHost = szTempClusterName;
                ServerData.ClusterFlag = m_bAddingCluster;
            }
            else
            {
                SMSQLHelper.GetSQLServerHostName(this.cbxItems.Text.Trim(), ref szHost);
            }
            this.ServerData.Server = szHost;

            this.ServerData.NTAuth = rdWindows.Checked;

            // A user name and password are stored only for SQL authentication; Windows
            // authentication clears both.
            if (!this.ServerData.NTAuth)
            {
                this.ServerData.User = this.txtUserName.Text;
                this.ServerData.Password = this.txtPassword.Text;
            }
            else
            {
                this.ServerData.User = string.Empty;
                this.ServerData.Password = string.Empty;
            }

            // The version lookup uses the values just stored and runs on the UI thread before the
            // form closes.
            this.ServerData.Version = SMSQLHelper.GetSQLVersion(m_ServerData.SQLInstance,
                m_ServerData.NTAuth, m_ServerData.User, m_ServerData.Password);

            this.Close();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Resets the combo box to the placeholder and disables Refresh, then reloads with bRefresh
        /// true, which deletes the cache file first.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            this.cbxItems.Items.Clear();
            btnRefresh.Enabled = false;
            cbxItems.Items.Add("Loading...Please wait");
            this.PopulateData(true);

        }
    }
}
