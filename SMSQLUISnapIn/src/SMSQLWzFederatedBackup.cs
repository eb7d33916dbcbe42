/*
 * Lets the user sort SQL Server databases into numbered federated groups or a non-federated list,
 * as one page of a backup wizard. The upper tree (treeBkup) lists the databases of the current
 * server for the chosen storage type, SAN or NAS. The lower tree (treeGroup) has two roots: a
 * federated root whose children are "groupN" nodes, and a non-federated root that holds database
 * entries directly. Add and Remove keep that tree, m_lstDBNodes and m_lstDisplayDbs in step.
 * ActionNext then turns the tree into per-server arrays in m_pSvr, tagging each database with its
 * group number, and passes control to the wizard's own validation before the backup type page.
 * Browse switches to another SQL instance and refills the upper tree.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Management;
using System.Security.Principal;

using Microsoft.SqlServer.Management.Smo;

using SMUIBaseLib;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;


namespace SMSQLUISnapIn
{
	/// <summary>
	/// A wizard page: the wizard reads the Show* flags and calls the Action* methods. Tag holds the
	/// SMWzPageMetadata that ActionNext and ActionBack use to hide this panel and to find the
	/// previous page.
	/// </summary>
	public class SMSQLWzFederatedBackup : System.Windows.Forms.UserControl , ISMWizardPage
    {
        /// <summary>
        /// Set by Initialize. The page relies on it for the agent, the provider, the earlier
        /// database selection, Backup_handler and the next page.
        /// </summary>
        public SMSQLBackupWiz m_Wizard;
        public SMSQLSvrData m_ServerData = null;
        /// <summary>
        /// Replaced by the wizard's agent in Initialize and by a new agent for each instance picked
        /// with Browse. Add takes the host for its same-host check from it.
        /// </summary>
        public SMSQLAgent m_Agent = null;
        /// <summary>
        /// Load replaces it with the wizard's provider and Browse with a provider for the new
        /// agent. treeBkup is filled from it, and Add validates against its m_lVldList.
        /// </summary>
        public SMSQLBackupProvider m_Provider;

        /// <summary>
        /// One "dbname [parent text]" string for every database entry in treeGroup. Add treats a
        /// string already present as a duplicate, anywhere in the tree, not just in the selected
        /// group.
        /// </summary>
        public List<string> m_lstDisplayDbs = new List<string>();
        /// <summary>
        /// Source nodes from treeBkup, not the text copies in treeGroup. Their SMNode tags carry
        /// the SmSqlDatabase data that ActionNext reads.
        /// </summary>
        public List<TreeNode> m_lstDBNodes = new List<TreeNode>();
        /// <summary>
        /// The treeGroup entry nodes, rebuilt on each Next, that ActionNext matches source nodes
        /// against.
        /// </summary>
        public List<TreeNode> m_lstGroupDBNodes = new List<TreeNode>();

        SMSQLRegServer formRegSvr = null;

        string m_strInstance = string.Empty;
        string m_strConnectedServer;

       
        /// <summary>
        /// Nodes chosen earlier in the wizard. Load checks their counterparts again in treeBkup.
        /// </summary>
        private List<TreeNode> m_dispDBNodes;
        protected SMWizBase m_smWz;

        /// <summary>
        /// Output of ActionNext: pDbs[k] holds one server, its service status and its databases.
        /// </summary>
        public SmSqlInstances m_pSvr = new SmSqlInstances();
        /// <summary>
        /// Number of filled server entries in m_pSvr.pDbs, also copied into m_pSvr.cInstances.
        /// </summary>
        public uint m_cInstances = 0;
        /// <summary>
        /// Highest group number found by ActionNext; stays -1 when no database is in a federated
        /// group.
        /// </summary>
        public int m_MaxGrpID = -1;
        int m_cDBs = 0;


        /// <summary>
        /// Text of the non-federated root. Add, Remove and ActionNext tell roots from groups by
        /// comparing node texts with this field and the next one.
        /// </summary>
        private string m_nonFedGrpName = "Non-federated databases";
        private string m_fedGrpName = "Federated Groups";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelServer;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.Button btnServer;
        public SMSQLBackupTree treeBkup;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Label labelDBs;
        public SMSQLBackupTree treeGroup;
        private System.Windows.Forms.Button btnAddGroup;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.GroupBox groupBox1;


        /// <summary>
        /// Tag gets metadata here, before any Action* call, because ActionNext and ActionBack cast
        /// Tag back to SMWzPageMetadata without a null check.
        /// </summary>
        public SMSQLWzFederatedBackup(SMSQLAgent sqlAgent)
        {
            InitializeComponent();


            SMWzPageMetadata wzMT = new SMWzPageMetadata(this);
            Tag = wzMT;
        }

        public SMWizBase WzBase
        {
            set
            {
                m_smWz = value;
            }
            get
            {
                return m_smWz;
            }
        }

        // Implement ISMWizardPage.NavigationID
        public string NavigationID  
        {
            get { return SMSQLResource.W_BACKUP_FEDERATEDBACKUP; }
        }
        public string PageTitle
        {
            get { return "Federated Backup Options"; }
        }
        public void OnActivatePage()
        { }

        public bool ShowHelp { get { return true; } }
        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowFinish { get { return false; } }
        public bool ShowCancel { get { return true; } }


        /// <summary>
        /// Must run before Load, which reads m_Wizard; the cast to SMSQLBackupWiz must succeed. The
        /// provider made here is replaced by the wizard's provider in Load.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMSQLBackupWiz;
            m_Provider = new SMSQLBackupProvider(m_Agent);
            m_Agent = m_Wizard.m_Agent;
        }

        /// <summary>
        /// Uses the wizard's Backup_handler; false makes ActionNext stay on this page.
        /// </summary>
        private Boolean ValidateData()
        {                                
            if (m_Wizard.Backup_handler() == false)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Reads both roots of treeGroup into a flat list and builds m_pSvr from the source nodes.
        /// Each database is grouped by server and gets its group number from the "groupN" parent of
        /// its tree entry. Only then does the wizard validate, and this page hands over to the
        /// backup type page. Each error shows a message and leaves the user on this page.
        /// </summary>
        public void ActionNext()
        {
            // m_lstDBNodes only fills through Add, so an empty list means nothing was added yet.
            if (m_lstDBNodes == null || m_lstDBNodes.Count == 0)
            {
                MessageBox.Show("No database(s) added to the group(s). \n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            List<string> lstDbs = new List<string>();
            // A second Next (after a failed check, or after Back) counts the tree again from zero.
            m_lstGroupDBNodes.Clear();
            m_cDBs = 0;
            m_cInstances = 0;
            m_MaxGrpID = -1;
            
            // Walks the federated root, which Load always adds first. Each child is a "groupN"
            // node whose children are database entries, so every entry is listed as its text, for
            // example "Sales [SQL01]".
            for (int i=0; i < treeGroup.Nodes[0].Nodes.Count; i++)
            {
                foreach (TreeNode node in treeGroup.Nodes[0].Nodes[i].Nodes)
                {
                    lstDbs.Add(node.Text);
                    m_lstGroupDBNodes.Add(node);
                    m_cDBs++;
                }               
            }

            // Entries under the non-federated root sit one level higher, with no group node
            // between.
            foreach (TreeNode node in treeGroup.Nodes[1].Nodes)
            {
                lstDbs.Add(node.Text);
                m_lstGroupDBNodes.Add(node);
                m_cDBs++;
            }

            // Reached when both roots hold no database entries.
            if (m_cDBs == 0)
            {
                MessageBox.Show("Please select at least one database to backup. \n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // create an array of server first
            try
            {
                // Both dimensions use the database count, because there can be no more servers
                // than databases and no server can have more databases than that. Example: 3
                // databases, 2 on SQL01 and 1 on SQL02, give three server slots of three database
                // slots each; only pDbs[0] (cDBs 2) and pDbs[1] (cDBs 1) get filled.
                m_pSvr.pDbs = new SmSqlDatabases[m_cDBs];

                if (m_pSvr.pDbs == null)
                {
                    throw new Exception("Out of memory");
                }

                for (int i = 0; i < m_cDBs; i++)
                {
                    m_pSvr.pDbs[i] = new SmSqlDatabases();
                    m_pSvr.pDbs[i].pDb = new SmSqlDatabase[m_cDBs];
                    for (int j = 0; j < m_cDBs; j++)
                    {
                        m_pSvr.pDbs[i].pDb[j] = new SmSqlDatabase();
                    }
                }

                // The parent of each source node in treeBkup is its server node, whose tag holds
                // the SmSqlDatabases with the server name and service status.
                foreach (TreeNode node in m_lstDBNodes)
                {
                    bool bFound = false;

                    SmSqlDatabase pDb = (((SMNode)node.Tag).m_Data["DATA"]) as SmSqlDatabase;

                    SmSqlDatabases pDbs = (((SMNode)node.Parent.Tag).m_Data["DATA"]) as SmSqlDatabases;

                    // -1 marks the database as non-federated unless a group entry below matches
                    // it.
                    pDb.nFederatedID = -1;


                    string strDbViewName = string.Empty;
                    string strDbGroup = string.Empty;

                    if (!string.IsNullOrEmpty(pDb.wszDbName))
                    {
                        strDbViewName = pDb.wszDbName;
                    }
                    if (node.Parent != null && !string.IsNullOrEmpty(node.Parent.Text))
                    {
                        strDbGroup = node.Parent.Text;
                    }

                    // Rebuilds the same text Add gave the entry in treeGroup, so the entry can be
                    // found by comparing texts.
                    strDbViewName = strDbViewName + " [" + strDbGroup + "]";

                    foreach (TreeNode grpNode in m_lstGroupDBNodes)
                    {
                        // The non-federated check comes before grpNode.Parent.Parent, whose text
                        // would fail for an entry directly under a root. The group number is the
                        // text after "group": "group2" gives Substring(5) "2", so nFederatedID is
                        // 2. If the same text is found more than once, the last match wins.
                        if (string.Compare(grpNode.Text, strDbViewName) == 0 && string.Compare(grpNode.Parent.Text, m_nonFedGrpName) != 0 && string.Compare(grpNode.Parent.Parent.Text, m_fedGrpName) == 0 && string.Compare(grpNode.Parent.Text.Substring(0, 5), "group")==0)
                        {
                            pDb.nFederatedID = Convert.ToInt32(grpNode.Parent.Text.Substring(5));

                            if (pDb.nFederatedID > m_MaxGrpID)
                                m_MaxGrpID = pDb.nFederatedID;
                        }
                    }


                    // Server names compare case-insensitively. A known server gets the database in
                    // its next free slot, cDBs, which is then incremented.
                    if (m_cInstances != 0)
                    {
                        for (int j = 0; j < m_cInstances; j++)
                        {
                            if (string.Compare(m_pSvr.pDbs[j].wszServer, pDbs.wszServer, true) == 0)
                            {
                                bFound = true;
                                m_pSvr.pDbs[j].pDb[m_pSvr.pDbs[j].cDBs] = pDb;
                                m_pSvr.pDbs[j].cDBs++;
                                break;
                            }
                        }
                    }
                    // First database of a new server: the entry at index m_cInstances is filled
                    // and the count grows.
                    if (!bFound)
                    {
                        m_pSvr.pDbs[m_cInstances].wszServer = pDbs.wszServer;
                        m_pSvr.pDbs[m_cInstances].cDBs = 1;
                        m_pSvr.pDbs[m_cInstances].pDb[0] = pDb;
                        m_pSvr.pDbs[m_cInstances].lSvcStatus = pDbs.lSvcStatus;
                        m_cInstances++;
                        m_pSvr.cInstances = m_cInstances;
                    }
                }

                // The display list is replaced with the flat list built above, in the same
                // "dbname [parent text]" form that the duplicate checks and removal look up.
                m_lstDisplayDbs = lstDbs;
                // The wizard's backup data gets the highest group number; the per-database numbers
                // travel in m_pSvr.
                m_Wizard.m_BackupData.m_MaxGrpID = m_MaxGrpID;
            }
            catch(Exception ex)
            {
                MessageBox.Show("Failed to build instance list for federated backup. \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }


            SMWzPageMetadata wzMT;
            try
            {
                // Runs only after m_pSvr is complete, so the wizard's handler sees the current
                // grouping.
                if (ValidateData() == false)
                {
                    return;
                }

                wzMT = Tag as SMWzPageMetadata;
                wzMT.m_panelCurrent.Visible = false;

                // Hands the wizard this page together with its backup type page, after this panel
                // is hidden.
                m_smWz.AddtoWizard(this, m_Wizard.ctrlBackupType);
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred loading configuration data. Restart the Configuration Wizard.\nDetails : "
                                     + ex.Message, SMSQLResource.MSG_TITLE,
                                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Goes to the page recorded as previous in the metadata and leaves the groups and lists as
        /// they are.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata wzMT = Tag as SMWzPageMetadata;
            wzMT.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(wzMT.m_wzPrev);
        }

        public Boolean ActionCancel()
        {
            return true;
        }

        public Boolean ActionFinish()
        {
            return true;
        }

        /// <summary>
        /// True only when Tag holds metadata with a next page set.
        /// </summary>
        private Boolean IsNextSet
        {
            get
            {
                SMWzPageMetadata wzMT = Tag as SMWzPageMetadata;
                if (wzMT == null)
                    return false;

                if (wzMT.m_wzNext == null)
                    return false;
                return true;
            }
        }

        public void ActionHelp()
        {
        }


        /// <summary>
        /// Builds the two roots and selects a starting "group0" so that Add has a destination at
        /// once. Fills treeBkup for the storage type whose radio button is checked, then checks
        /// again the databases chosen earlier in the wizard. The wait cursor is put back in finally
        /// on every path.
        /// </summary>
        private void SMSQLWzFederatedBackup_Load(object sender, EventArgs e)
        {
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Earlier choices are taken over only when the wizard has a non-empty selection
                // list.
                if (m_Wizard.m_lstSelDBs != null && m_Wizard.m_lstSelDBs.Count > 0)
                {
                    m_dispDBNodes = m_Wizard.m_lstDBNodes;
                }

               
                m_Provider = m_Wizard.m_Provider;
                // Saved so Browse can tell whether a picked instance is on a different server.
                m_strConnectedServer = m_Wizard.m_Provider.m_strServer;
                treeGroup.HideSelection = false;
                txtServer.ReadOnly = true;
                txtServer.Text = m_strInstance;

                TreeNode rootNode = new TreeNode(m_fedGrpName);
                TreeNode rootNodeNon = new TreeNode(m_nonFedGrpName);
                treeGroup.Nodes.Add(rootNode);
                treeGroup.Nodes.Add(rootNodeNon);

                TreeNode node = treeGroup.Nodes[0].Nodes.Add("group" + 0);
                treeGroup.SelectedNode = node;
                treeGroup.Nodes[0].Expand();

                SMSQLBackUpHelper.InitializeBkupTreeForNASorSAN(radioButton2.Checked, treeBkup, m_Provider);

                if (m_dispDBNodes != null && m_dispDBNodes.Count > 0)
                {
                    foreach (TreeNode node1 in m_dispDBNodes)
                    {
                        treeBkup.Nodes.Find(node1.Text, true);

                        try
                        {
                            // TreeNodeCollection.Find matches each node's Name key at every depth.
                            // The first match whose parent text equals the earlier node's parent
                            // text is checked, and its parent expanded.
                            foreach (TreeNode node2 in treeBkup.Nodes.Find(node1.Text, true))
                            {
                                if (string.Equals(node2.Parent.Text, node1.Parent.Text))
                                {
                                    treeBkup.SetCheckState(node2, true);
                                    node2.Parent.Expand();
                                    break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure here is reported for one database and the loop goes on
                            // with the next.
                            MessageBox.Show("Failed to check the databases in backup tree. \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }

            }
            catch(Exception ex)
            {
                MessageBox.Show("Failed to load the Federated backup dailog. \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Picks another SQL instance with a dialog and checks its name and, for SQL logins, its
        /// credentials. Connects a new agent and refills treeBkup from a provider built on it.
        /// Groups already built keep their entries, so databases from several instances can be
        /// combined.
        /// </summary>
        private void btnServer_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                formRegSvr = new SMSQLRegServer();
                formRegSvr.labelReg.Text = "Choose the Server you want to backup from.\r\n\r\nSelect a Server from the list / 'Browse' to select a Server and click on 'Add' to \r\nadd the server.";
                formRegSvr.Text = "Add SQL Instances to backup from";

                if (formRegSvr.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                var lstSvrData = formRegSvr.ListOfRegSQLData;

                m_ServerData = formRegSvr.ServerData;

                m_Agent = new SMSQLAgent(m_ServerData.SQLInstance);

                if (!SMSTR.Valid(m_ServerData.Server))
                {
                    MessageBox.Show("The specified server name is not valid.\n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // SQL logins are checked only when EntryLevelSqlValidation returns true; Windows
                // authentication skips this step.
                if ((m_ServerData != null) && (m_ServerData.NTAuth == false))
                {
                    if (SmSqlHelper.EntryLevelSqlValidation())
                    {

                        if (!SmSqlHelper.ValidateCredentials(m_ServerData.SQLInstance, m_ServerData.NTAuth, m_ServerData.User, m_ServerData.Password))
                        {
                            MessageBox.Show("SQL Instance authentication failed.\n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }

                bool bRet = true;
                // Compares server names case-insensitively by lowering both. Example: "sql01"
                // against "SQL01" is not remote.
                bool isRemote = (m_strConnectedServer.ToLower() != m_Agent.m_strServer.ToLower());
                bRet = m_Agent.ConnectToSQLServer(true, false, null, m_ServerData.NTAuth, m_ServerData.User, m_ServerData.Password, isRemote);
                

                // A failed connection is only logged; the text box, agent data and tree keep their
                // earlier contents.
                if (bRet == false)
                {
                    Logger.Write("Connection to server failed while adding new server : " + m_ServerData.Server);
                    return;
                }

                txtServer.Text = m_ServerData.SQLInstance;

                // Add validates against this new provider from now on.
                m_Provider = new SMSQLBackupProvider(m_Agent);

                SMSQLBackUpHelper.InitializeBkupTreeForNASorSAN(radioButton2.Checked, treeBkup, m_Provider);

            }
            catch (Exception ex)
            {
                // No message while the snap-in is shutting down.
                if (SMSQLSnapIn.bShutdown == false)
                {
                    MessageBox.Show ("An error occured while loading server backup data. \nDetails : " + ex.Message
                        + "Stack Trace : " + ex.StackTrace, SMSQLResource.MSG_TITLE,
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }
            finally
            {
                // Puts back the default cursor, not a saved one.
                Cursor.Current = Cursors.Default;
            }
        }

        private void labelServer_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Keeps the instance name in m_ServerData in step with the box; Browse writes the box only
        /// after m_ServerData is set.
        /// </summary>
        private void txtServer_TextChanged(object sender, EventArgs e)
        {
            m_ServerData.SQLInstance = txtServer.Text;
        }


        /// <summary>
        /// The new number is one more than the last group's number, not the highest: removing
        /// group1 from group0..group2 and adding gives group3. When no group is left it starts at
        /// group0. The new group is selected so the next Add goes into it.
        /// </summary>
        private void btnAddGroup_Click(object sender, EventArgs e)
        {
            
            TreeNode groupNode=null;


            if (treeGroup.Nodes[0].Nodes.Count > 0)
            {
                int lastInx = treeGroup.Nodes[0].Nodes.Count - 1;

                string strprevgrpID = treeGroup.Nodes[0].Nodes[lastInx].Text.Trim();
                strprevgrpID = strprevgrpID.Substring(5).Trim();
                lastInx = Convert.ToInt32(strprevgrpID) + 1;

                groupNode = treeGroup.Nodes[0].Nodes.Add("group" + lastInx);
            }
            else
            {
                groupNode = treeGroup.Nodes[0].Nodes.Add("group" + 0);
            }

            treeGroup.Nodes[0].Expand();

            treeGroup.SelectedNode = groupNode;

        }

        /// <summary>
        /// Copies the checked databases of treeBkup into the selected group as text nodes, after
        /// checking the destination, storage type per host and duplicates. It then runs the
        /// provider's validation on the new ones and takes them out again if it fails.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {

                List<TreeNode> checkedNodes = treeBkup.GetSelectedDatabases();

                if (checkedNodes == null || checkedNodes.Count == 0)
                {
                    MessageBox.Show(this, SMSQLResource.MSG_NOSGSSEL, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Accepts a group node under the federated root or the non-federated root itself.
                // It rejects no selection, the federated root and database entries, whose parent
                // is a group or the non-federated root. SelectedNode.Parent is read only after
                // both root texts are ruled out, because roots have no parent.
                if (treeGroup.SelectedNode == null || (string.Compare(treeGroup.SelectedNode.Text, m_fedGrpName) == 0 || (string.Compare(treeGroup.SelectedNode.Text, m_nonFedGrpName) != 0 && string.Compare(treeGroup.SelectedNode.Parent.Text, m_fedGrpName) != 0)))
                {
                    MessageBox.Show("Please select the destination group to move the databases to.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Only the first checked node goes to the storage-type check against the databases
                // already added.
                bool bResult = SMSQLBackUpHelper.IsDifferentStorageFromSameHost(checkedNodes[0], treeGroup, m_lstDBNodes, m_nonFedGrpName);

                if (bResult == true)
                {
                    MessageBox.Show("Databases of different disk type from the same host cannot be added to the same Federated group. \n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }


                bool bDbReDup = false;
                bool bSystem = false;
                List<TreeNode> lstNewDbs = new List<TreeNode>();
                List<TreeNode> lstNewGroupNodes = new List<TreeNode>();

                foreach (TreeNode node in checkedNodes)
                {
                    SmSqlDatabase pDb = (((SMNode)node.Tag).m_Data["DATA"]) as SmSqlDatabase;

                    if (pDb != null)
                    {
                        // System and stream-based databases are skipped and stay checked in
                        // treeBkup.
                        if (pDb.bSystemDb || pDb.nMultiDBsDiskID == SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                        {
                            bSystem = true;
                        }
                        else
                        {

                            string strDbViewName = string.Empty;
                            string strDbGroup = string.Empty;

                            if (!string.IsNullOrEmpty(pDb.wszDbName))
                            {
                                strDbViewName = pDb.wszDbName;
                            }
                            if (node.Parent != null && !string.IsNullOrEmpty(node.Parent.Text))
                            {
                                strDbGroup = node.Parent.Text;
                            }

                            strDbViewName = strDbViewName + " [" + strDbGroup + "]";

                            // The key includes the parent's text, so "Sales [SQL01]" and "Sales
                            // [SQL02]" can both be added, while a second "Sales [SQL01]" anywhere
                            // in the tree is refused.
                            if (!m_lstDisplayDbs.Contains(strDbViewName))
                            {
                                m_lstDBNodes.Add(node);
                                lstNewDbs.Add(node);
                                // The tree entry carries only text. The data stays on the source
                                // node kept in m_lstDBNodes, and ActionNext relates the two
                                // through this text.
                                lstNewGroupNodes.Add(treeGroup.SelectedNode.Nodes.Add(strDbViewName));
                                m_lstDisplayDbs.Add(strDbViewName);
                            }
                            else
                            {
                                bDbReDup = true;
                            }
                            // Added and duplicate databases are both unchecked, and the parent's
                            // check state is updated to match.
                            treeBkup.SetCheckState(node, false);
                            treeBkup.UpdateParentTree(node, false);
                        }
                    }
                }

                // Only one warning is shown, the duplicate one first. The per-host check below still
                // runs for the databases that were added.
                if (bDbReDup == true)
                {
                    MessageBox.Show("Databases that were already added will not be added again. \n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if (bSystem == true)
                {
                    MessageBox.Show("System databases or stream-based databases are not supported in federated backup so will not be added. \n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }


                //Allow databases selected only from the same host
                SmSqlInstances pSvr = new SmSqlInstances();
                pSvr.wszHost = m_Agent.m_strServer;

                // Only this call's new databases are checked, with the current agent's server as
                // host.
                if (SMSQLBackUpHelper.IsSelectedBackupSetsOK(ref pSvr, ref lstNewDbs, ref m_Provider.m_lVldList) == false)
                {
                    // A rejected selection is taken out of the group tree and the lists again.
                    for (int i = 0; i < lstNewDbs.Count; i++)
                    {
                        m_lstDBNodes.Remove(lstNewDbs[i]);
                        m_lstDisplayDbs.Remove(lstNewGroupNodes[i].Text);
                        lstNewGroupNodes[i].Remove();
                    }
                    return;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to load backup database information. \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }


        /// <summary>
        /// Removing a group drops each of its entries from both lists before the group node goes.
        /// Removing one entry drops just that database. The two roots cannot be removed.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {

            if (treeGroup.SelectedNode == null)
            {
                MessageBox.Show("Select database or group from the following tree to remove.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            try
            {

                // The root checks come first because a root has no parent to read below.
                if (string.Compare(treeGroup.SelectedNode.Text, m_nonFedGrpName) == 0)
                {
                    MessageBox.Show("It is not allowed to remove the root of the non-federated databases. Please choose the destination group or database to remove. \n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (string.Compare(treeGroup.SelectedNode.Text, m_fedGrpName) == 0)
                {
                    MessageBox.Show("It is not allowed to remove the root of the groups. Please choose the destination group or database to remove. \n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }


                // A parent that is the federated root means the selection is a group node.
                if (string.Compare(treeGroup.SelectedNode.Parent.Text, m_fedGrpName) == 0)
                {

                    for (int i = 0; i < treeGroup.SelectedNode.Nodes.Count; i++)
                    {
                        m_lstDisplayDbs.Remove(treeGroup.SelectedNode.Nodes[i].Text);

                        // The source node is found by rebuilding its display text. The loop must
                        // break right after Remove, because changing a List during foreach throws
                        // InvalidOperationException.
                        foreach (TreeNode node in m_lstDBNodes)
                        {

                            SmSqlDatabase pDb = (((SMNode)node.Tag).m_Data["DATA"]) as SmSqlDatabase;

                            if (pDb != null)
                            {
                                string strDbViewName = string.Empty;
                                string strDbGroup = string.Empty;

                                if (!string.IsNullOrEmpty(pDb.wszDbName))
                                {
                                    strDbViewName = pDb.wszDbName;
                                }
                                if (node.Parent != null && !string.IsNullOrEmpty(node.Parent.Text))
                                {
                                    strDbGroup = node.Parent.Text;
                                }

                                strDbViewName = strDbViewName + " [" + strDbGroup + "]";

                                if (string.Compare(strDbViewName, treeGroup.SelectedNode.Nodes[i].Text) == 0)
                                {
                                    m_lstDBNodes.Remove(node);
                                    break;
                                }
                            }
                        }

                    }
                }

                else
                {
                    // A single database entry, under a group or under the non-federated root.
                    m_lstDisplayDbs.Remove(treeGroup.SelectedNode.Text);

                    foreach (TreeNode node in m_lstDBNodes)
                    {

                        SmSqlDatabase pDb = (((SMNode)node.Tag).m_Data["DATA"]) as SmSqlDatabase;

                        if (pDb != null)
                        {
                            string strDbViewName = string.Empty;
                            string strDbGroup = string.Empty;

                            if (!string.IsNullOrEmpty(pDb.wszDbName))
                            {
                                strDbViewName = pDb.wszDbName;
                            }
                            if (node.Parent != null && !string.IsNullOrEmpty(node.Parent.Text))
                            {
                                strDbGroup = node.Parent.Text;
                            }

                            strDbViewName = strDbViewName + " [" + strDbGroup + "]";

                            if (string.Compare(strDbViewName, treeGroup.SelectedNode.Text) == 0)
                            {
                                m_lstDBNodes.Remove(node);
                                break;
                            }
                        }
                    }
                }
                // Removes the node and any children from the tree after the lists are updated.
                treeGroup.SelectedNode.Remove();


            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to remove item from the tree. \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }


        }

        /// <summary>
        /// Both storage radio buttons use this handler; treeBkup is filled for NAS when the second
        /// button is checked, otherwise for SAN.
        /// </summary>
        private void rdStorage_CheckedChanged(object sender, EventArgs e)
        {
            bool bIsNAS = radioButton2.Checked;

            SMSQLBackUpHelper.InitializeBkupTreeForNASorSAN(bIsNAS, treeBkup, m_Provider);

        }

        /// <summary>
        /// Disposes the container, which holds both trees because they were created with it.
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
        /// Lays out the page. Both trees are created with the components container, and the SAN
        /// radio button starts checked, so Load first fills treeBkup for SAN. The label text below
        /// the buttons comes from the control's resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLWzFederatedBackup));
            this.labelServer = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.btnServer = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.labelDBs = new System.Windows.Forms.Label();
            this.btnAddGroup = new System.Windows.Forms.Button();
            this.treeGroup = new SMSQLBackupTree(this.components);
            this.treeBkup = new SMSQLBackupTree(this.components);
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelServer
            // 
            this.labelServer.AutoSize = true;
            this.labelServer.Location = new System.Drawing.Point(12, 11);
            this.labelServer.Name = "labelServer";
            this.labelServer.Size = new System.Drawing.Size(293, 13);
            this.labelServer.TabIndex = 8;
            this.labelServer.Text = "&Select more server instances and their databases to backup:";
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(12, 31);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new System.Drawing.Size(390, 20);
            this.txtServer.TabIndex = 9;
            this.txtServer.TextChanged += new System.EventHandler(this.txtServer_TextChanged);
            // 
            // btnServer
            // 
            this.btnServer.Location = new System.Drawing.Point(421, 29);
            this.btnServer.Name = "btnServer";
            this.btnServer.Size = new System.Drawing.Size(75, 23);
            this.btnServer.TabIndex = 10;
            this.btnServer.Text = "&Browse...";
            this.btnServer.UseVisualStyleBackColor = true;
            this.btnServer.Click += new System.EventHandler(this.btnServer_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(209, 213);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(130, 23);
            this.btnAdd.TabIndex = 43;
            this.btnAdd.Text = "&Add to Group";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(366, 213);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(130, 23);
            this.btnRemove.TabIndex = 44;
            this.btnRemove.Text = "&Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // labelDBs
            // 
            this.labelDBs.Location = new System.Drawing.Point(12, 244);
            this.labelDBs.Name = "labelDBs";
            this.labelDBs.Size = new System.Drawing.Size(484, 90);
            this.labelDBs.TabIndex = 45;
            this.labelDBs.Text = resources.GetString("labelDBs.Text");
            // 
            // btnAddGroup
            // 
            this.btnAddGroup.Location = new System.Drawing.Point(15, 213);
            this.btnAddGroup.Name = "btnAddGroup";
            this.btnAddGroup.Size = new System.Drawing.Size(130, 23);
            this.btnAddGroup.TabIndex = 47;
            this.btnAddGroup.Text = "Add &New Group";
            this.btnAddGroup.UseVisualStyleBackColor = true;
            this.btnAddGroup.Click += new System.EventHandler(this.btnAddGroup_Click);
            // 
            // treeGroup
            // 
            this.treeGroup.Location = new System.Drawing.Point(12, 332);
            this.treeGroup.Name = "treeGroup";
            this.treeGroup.Size = new System.Drawing.Size(484, 100);
            this.treeGroup.TabIndex = 46;
            this.treeGroup.TreeProvider = null;
            // 
            // treeBkup
            // 
            this.treeBkup.Location = new System.Drawing.Point(12, 102);
            this.treeBkup.Name = "treeBkup";
            this.treeBkup.Size = new System.Drawing.Size(484, 100);
            this.treeBkup.TabIndex = 37;
            this.treeBkup.TreeProvider = null;
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(184, 15);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(105, 17);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "NAS (SMBshare)";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.CheckedChanged += new System.EventHandler(this.rdStorage_CheckedChanged);
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new System.Drawing.Point(21, 15);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(120, 17);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "SAN (Luns/VMDKs)";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.rdStorage_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButton2);
            this.groupBox1.Controls.Add(this.radioButton1);
            this.groupBox1.Location = new System.Drawing.Point(15, 56);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(302, 39);
            this.groupBox1.TabIndex = 48;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Storage Type";
            // 
            // SMSQLWzFederatedBackup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnAddGroup);
            this.Controls.Add(this.treeGroup);
            this.Controls.Add(this.labelDBs);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.treeBkup);
            this.Controls.Add(this.btnServer);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.labelServer);
            this.Name = "SMSQLWzFederatedBackup";
            this.Size = new System.Drawing.Size(507, 422);
            this.Load += new System.EventHandler(this.SMSQLWzFederatedBackup_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
