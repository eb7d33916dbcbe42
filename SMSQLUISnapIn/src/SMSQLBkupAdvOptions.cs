/*
 * Lets the user sort SQL Server databases from one or more instances into numbered federated
 * groups or a non-federated list, then turns that arrangement into per-instance database arrays
 * with group IDs. The constructor receives an agent, a provider and earlier chosen database nodes.
 * Load builds the two-root group tree and then either checks those nodes in the backup tree or
 * rebuilds their groups from each database's nFederatedID. Add, Remove and Add New Group edit the
 * group tree while keeping m_lstDBNodes and m_lstDisplayDbs in step with its leaves. Browse swaps
 * in another instance's agent, provider and backup tree. OK reads group membership back from the
 * tree labels and fills m_pSvr.
 */
using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using GaldaLor.SnapManager.SMSQLServices;
using SMUIBaseLib;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    public class SMSQLBkupAdvOptions : Form
    {
        // Properties
        public SMSQLSvrData m_ServerData = null;
        /// <summary>
        /// Connection used for the instance whose databases fill treeBkup. Browse replaces it after
        /// a successful connect, and Add reads its m_strServer as the host for backup-set
        /// validation.
        /// </summary>
        public SMSQLAgent m_Agent = null;
        /// <summary>
        /// Source for the backup tree contents. Its m_lVldList is passed by reference to the
        /// backup-set check in Add, and Browse replaces the provider with one bound to the new
        /// agent.
        /// </summary>
        public SMSQLBackupProvider m_Provider = null;
        private SMSQLRegServer formRegSvr = null;   // reg serv form
        private string m_strInstance;
        private string m_strConnectedServer;
        /// <summary>
        /// Labels of the form "dbname [server]" for every database already placed in a group. Add
        /// uses them as the duplicate key and Remove deletes from them. After OK succeeds it is
        /// replaced by labels of the form "dbname [server] -- groupN" for federated entries and
        /// plain labels for non-federated ones.
        /// </summary>
        public List<string> m_lstDisplayDbs = new List<string>();         // Database list for validation
        /// <summary>
        /// Nodes taken from the backup tree. Each Tag is an SMNode whose "DATA" entry is an
        /// SmSqlDatabase, and the parent node's Tag holds the SmSqlDatabases with the server name.
        /// OK turns these nodes into m_pSvr.
        /// </summary>
        public List<TreeNode> m_lstDBNodes = new List<TreeNode>();          // Collection of tree nodes
        /// <summary>
        /// Leaf nodes of the group tree, collected by OK and matched against m_lstDBNodes by label
        /// text to find each database's group.
        /// </summary>
        public List<TreeNode> m_lstGroupDBNodes = new List<TreeNode>();     // Grouped database list
        /// <summary>
        /// Output of OK: pDbs holds one slot per distinct server, each with its own database array
        /// and count.
        /// </summary>
        public SmSqlInstances m_pSvr = new SmSqlInstances();                // Federated Databases under different servers
        /// <summary>
        /// Number of pDbs slots in use. It is also copied into m_pSvr.cInstances each time a new
        /// slot is opened.
        /// </summary>
        public UInt32 m_cInstances = 0;                                     // No. of server instances
        /// <summary>
        /// Count of group-tree leaves found by OK. It sizes both dimensions of the m_pSvr arrays.
        /// </summary>
        private int m_cDBs = 0;                                             // No. of databases
        /// <summary>
        /// Highest group number assigned by OK. It stays -1 when no database lands in a federated
        /// group.
        /// </summary>
        public int m_MaxGrpID = -1;
        private bool m_bCheckDBs;
        /// <summary>
        /// Nodes to be checked in the backup tree on Load, used only when the dialog was opened
        /// with bCheckDBs true.
        /// </summary>
        private List<TreeNode> m_dispDBNodes;
        /// <summary>
        /// Both root texts also serve as markers: Add, Remove and OK recognise the roots by
        /// comparing node text with these strings.
        /// </summary>
        private string m_nonFedGrpName = "Non-federated databases";
        private string m_fedGrpName = "Federated Groups";

        // Controls
        private IContainer components;
        private Button btnCancel;
        private Button btnOk;
        private Button btnServer;
        private TextBox txtServer;
        private Label labelServer;
        public SMSQLBackupTree treeBkup;
        private Label labelDBs;
        public SMSQLBackupTree treeGroup;
        private Button btnAddGroup;
        private Button btnAdd;
        private Button btnRemove;
        private GroupBox groupBox1;
        private RadioButton radioButton2;
        private RadioButton radioButton1;

        // Constructor
        public SMSQLBkupAdvOptions()
        {
            InitializeComponent();
            this.Icon = SMSQLKeyStrings.AppIcon;
        }

        // Constructor
        public SMSQLBkupAdvOptions(SMSQLAgent bkupAgent, SMSQLBackupProvider bkupProvider, List<TreeNode> lstDBNodes, bool bCheckDBs)
        {
            InitializeComponent();
            this.Icon = SMSQLKeyStrings.AppIcon;
            // bCheckDBs picks the mode. When true, the nodes are only checked in the backup tree.
            // When false, they become the current selection and Load rebuilds their groups. A null
            // or empty list leaves m_lstDBNodes empty and m_dispDBNodes null.
            if (lstDBNodes != null && lstDBNodes.Count > 0)
            {
                if (bCheckDBs)
                    m_dispDBNodes = lstDBNodes;
                else
                    m_lstDBNodes = lstDBNodes;
            }
            m_Agent = bkupAgent;
            m_Provider = bkupProvider;

            // Keeps the chosen group highlighted while focus moves to the buttons, since Add uses
            // treeGroup.SelectedNode as the destination.
            treeGroup.HideSelection = false;
            m_bCheckDBs = bCheckDBs;
            // Browse compares this name with a newly chosen server to decide whether the
            // connection is remote. The provider argument is dereferenced here, so it must not be
            // null.
            m_strConnectedServer = bkupProvider.m_strServer;
        }

        // Event Handling
        private void SMSQLBkupAdvOptions_Load(object sender, EventArgs e)
        {
            // The caller's cursor is saved so the finally block can restore it after the wait
            // cursor.
            Cursor cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                txtServer.ReadOnly = true;
                txtServer.Text = m_strInstance;
                // Order matters: every other method reaches the federated root as Nodes[0] and the
                // non-federated root as Nodes[1].
                TreeNode nodFedGrp = new TreeNode(m_fedGrpName);
                TreeNode nodNonFedGrp = new TreeNode(m_nonFedGrpName);
                treeGroup.Nodes.Add(nodFedGrp);
                treeGroup.Nodes.Add(nodNonFedGrp);

                // Add default group at the beginning
                TreeNode nodDefaultGroup = treeGroup.Nodes[0].Nodes.Add("group0");
                // Selecting group0 gives Add a valid destination before the user picks one.
                treeGroup.SelectedNode = nodDefaultGroup;
                treeGroup.Nodes[0].Expand();
                // radioButton1 (SAN) is checked by default, so on first load this fills the tree
                // for SAN unless the NAS button was set.
                SMSQLBackUpHelper.InitializeBkupTreeForNASorSAN(radioButton2.Checked, treeBkup, m_Provider);

                if (m_bCheckDBs)
                {
                    if(m_dispDBNodes != null && m_dispDBNodes.Count >0)
                    {
                        // Checking the corresponding DBs on selected server instances
                        foreach (TreeNode tn in m_dispDBNodes)
                        {
                            TreeNode[] tnArray = null;
                            tnArray = treeBkup.Nodes.Find(tn.Text, true);
                            try
                            {
                                // Find matches on node Name, not Text, and searches every level.
                                // Only the first match whose parent text equals the source node's
                                // parent text (the server) is checked, and that server node is
                                // expanded.
                                foreach (TreeNode tn1 in treeBkup.Nodes.Find(tn.Text, true))
                                {
                                    if (string.Equals(tn1.Parent.Text, tn.Parent.Text))
                                    {
                                        treeBkup.SetCheckState(tn1, true);
                                        tn1.Parent.Expand();
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure affects only this database. The message is shown and
                                // the loop moves on to the next node.
                                MessageBox.Show("Failed to check the databases in backup tree. \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                continue;
                            }
                        }
                    }
                }
                else
                {
                    // Checking the selected DBs on the Federated Databases selection dialog
                    if (m_lstDBNodes != null && m_lstDBNodes.Count > 0)
                    {
                        foreach (TreeNode tn in m_lstDBNodes)
                        {
                            // Nodes whose Tag data is not an SmSqlDatabase are skipped.
                            SmSqlDatabase wDb = (tn.Tag as SMUIBaseLib.SMNode).m_Data["DATA"] as SmSqlDatabase;
                            if (wDb == null)
                                continue;

                            // Add this DB to the ListView and to the group data
                            string strLV = String.Empty;
                            string wszServer = String.Empty;
                            if (!string.IsNullOrEmpty(wDb.wszDbName))
                                strLV = wDb.wszDbName;
                            if (tn.Parent != null && !string.IsNullOrEmpty(tn.Parent.Text))
                                wszServer = tn.Parent.Text;
                            // Example: database "Sales" under a server node "SQL01" gives "Sales
                            // [SQL01]". This same format is built in Add, Remove and OK, and they
                            // match entries by it.
                            strLV = strLV + " [" + wszServer + "]";

                            // Repeated nodes for the same database and server are placed only
                            // once.
                            if (!m_lstDisplayDbs.Contains(strLV))
                            {
                                m_lstDisplayDbs.Add(strLV);

                                // An nFederatedID of -1 puts the database in the non-federated
                                // list. Any other value is a group number, and groups are created
                                // so that the node at index N is named "groupN".
                                if (wDb.nFederatedID != -1)
                                {
                                    // Example: only group0 exists and nFederatedID is 3. The loop
                                    // adds group1, group2 and group3, and the database then goes
                                    // under Nodes[3]. When the ID equals the current count,
                                    // exactly one group is added.
                                    if (wDb.nFederatedID == treeGroup.Nodes[0].Nodes.Count)
                                        treeGroup.Nodes[0].Nodes.Add("group" + wDb.nFederatedID.ToString());
                                    else if (wDb.nFederatedID > treeGroup.Nodes[0].Nodes.Count)
                                    {
                                        for (int i = treeGroup.Nodes[0].Nodes.Count; i <= wDb.nFederatedID; i++)
                                            treeGroup.Nodes[0].Nodes.Add("group" + i.ToString());
                                    }
                                    treeGroup.Nodes[0].Nodes[wDb.nFederatedID].Nodes.Add(strLV);
                                }
                                else
                                    treeGroup.Nodes[1].Nodes.Add(strLV);
                            }
                        }
                    }

                    // empty group is removed
                    for (int i = treeGroup.Nodes[0].Nodes.Count - 1; i >= 0; i--)
                    {
                        // The loop walks backwards so removing a node does not shift groups not
                        // yet visited. This can also drop the default group0. Example: IDs 0 and 2
                        // leave group0 and group2, so names keep their numbers and are no longer
                        // equal to their indexes.
                        TreeNode nodGroup = treeGroup.Nodes[0].Nodes[i];
                        if (nodGroup.Nodes == null || nodGroup.Nodes.Count == 0)
                            treeGroup.Nodes[0].Nodes.RemoveAt(i);
                    }
                    treeGroup.Nodes[0].ExpandAll();
                }
            }
            catch (Exception ex)
            {
                // The dialog still opens after this message, with whatever part of the trees was
                // built.
                MessageBox.Show("Failed to load the Federated backup dailog. \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                Cursor.Current = cursor;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Browse: asks for another SQL instance through SMSQLRegServer, checks it and connects,
        /// then replaces m_Agent, m_Provider and the backup tree. The group tree and both lists are
        /// left alone, so databases already grouped from earlier instances stay in place.
        /// </summary>
        private void btnServer_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                //=================================================================
                // Get SQL Server Name and AGs from the user using a memu form
                //=================================================================
                List<SMSQLSvrData> ListOfRegSQLData = new List<SMSQLSvrData>();
                List<SMSQLSvrData> ListOfRegSQLAGData = new List<SMSQLSvrData>();

                // Create an instance of the reg serv form

                formRegSvr = new SMSQLRegServer();

                formRegSvr.labelReg.Text = "Choose the Server you want to backup from.\r\n\r\n" +
                                "Select a Server from the list / 'Browse' to select a Server and click on 'Add' to \r\n" +
                                "add the server.";
                formRegSvr.Text = "Add SQL Instances to backup from";

                // If user cancels dialog window, return
                if (formRegSvr.ShowDialog() != DialogResult.OK)
                    return;

                ListOfRegSQLData = formRegSvr.ListOfRegSQLData;
                // Save off the correct server data object for later use
                m_ServerData = formRegSvr.ServerData;

                // Create an agent for this server
                SMSQLAgent agent = new SMSQLAgent(m_ServerData.SQLInstance);


                // Verify that the server name is not empty
                if (!SMSTR.Valid(m_ServerData.Server))
                {
                    MessageBox.Show("The specified server name is not valid.\n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Credentials are checked up front only for SQL authentication, and only when
                // EntryLevelSqlValidation returns true.
                if (m_ServerData != null && !m_ServerData.NTAuth && SmSqlHelper.EntryLevelSqlValidation())
                {
                    bool validateSqlPass = SmSqlHelper.ValidateCredentials(m_ServerData.SQLInstance, m_ServerData.NTAuth, m_ServerData.User, m_ServerData.Password);
                    if (!validateSqlPass)
                    {
                        MessageBox.Show("SQL Instance authentication failed.\n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                // Connect to server
                bool bRet = true;
                // The comparison ignores case. For example, "HOST1" against "host1" gives a local
                // (false) connection, and any other name gives a remote one.
                bool bIsRemote = (m_strConnectedServer.ToLower() == agent.m_strServer.ToLower()) ? false : true;
                bRet = agent.ConnectToSQLServer(true, false, null, m_ServerData.NTAuth, m_ServerData.User, m_ServerData.Password, bIsRemote);
                if (!bRet)
                {
                    // A failed connection is only logged. The dialog keeps its previous agent,
                    // provider and tree.
                    Logger.Write("Connection to server failed while adding new server : " + m_ServerData.Server);
                    return;
                }
                // The agent is swapped only after a successful connection.
                m_Agent = agent;
                // Setting Text raises TextChanged, which copies the same value into
                // m_ServerData.SQLInstance.
                txtServer.Text = m_ServerData.SQLInstance;

                //Clear existing Tree
                TreeNode tn = treeBkup.GetRoot();
                // The old root is removed before the tree is filled for the new provider.
                if (tn != null)
                    treeBkup.Nodes.Remove(tn);

                Cursor.Current = Cursors.WaitCursor;
                // Later Add clicks validate backup sets against this new provider's m_lVldList.
                m_Provider = new SMSQLBackupProvider(m_Agent);

                SMSQLBackUpHelper.InitializeBkupTreeForNASorSAN(radioButton2.Checked, treeBkup, m_Provider);
            }
            catch (Exception ex)
            {
                // Errors are not shown while the snap-in is shutting down.
                if (!SMSQLSnapIn.bShutdown)
                {
                    MessageBox.Show("An error occured while loading server backup data. \nDetails : " + ex.Message + "Stack Trace : " +
                        ex.StackTrace, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error); 
                }
                return;
            }
            finally
            {
                // The cursor is reset to Default rather than to whatever was set before the click.
                Cursor.Current = Cursors.Default;
            }
        }

        private void labelServer_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Copies the box text into m_ServerData.SQLInstance. This also runs when code sets the
        /// text, as Load and Browse do.
        /// </summary>
        private void txtServer_TextChanged(object sender, EventArgs e)
        {
            m_ServerData.SQLInstance = txtServer.Text;
        }

        /// <summary>
        /// btnOk has no DialogResult of its own, so the form closes only when this handler sets OK
        /// at the end. Every failure path leaves the dialog open.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // DialogResult None cancels the close that the click would otherwise start.
            if ( m_lstDBNodes==null || m_lstDBNodes.Count == 0)
            {
                MessageBox.Show("No database(s) added to the group(s). \n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.DialogResult = DialogResult.None;
                return;
            }
            List<string> lstDisplayDbs = new List<string>();
            // Show Group DBs List on the list
            for (int j = 0; j < treeGroup.Nodes[0].Nodes.Count; j++)
            {
                foreach (TreeNode tn in treeGroup.Nodes[0].Nodes[j].Nodes)
                {
                    lstDisplayDbs.Add(tn.Text + " -- " + tn.Parent.Text);
                    m_lstGroupDBNodes.Add(tn);
                    m_cDBs++;
                }
            }

            // Non-federated leaves keep their plain "dbname [server]" label.
            foreach (TreeNode tn in treeGroup.Nodes[1].Nodes)
            {
                lstDisplayDbs.Add(tn.Text);
                m_lstGroupDBNodes.Add(tn);
                m_cDBs++;
            }

            if (m_cDBs == 0)
            {
                MessageBox.Show("Please select at least one database to backup. \n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // Initialize the memory for the DBs for different server instances
                m_pSvr.pDbs = new SmSqlDatabases[m_cDBs];
                if (m_pSvr.pDbs == null) 
                    throw new Exception("Out of memory");

                // Both dimensions are sized to the database count to cover the extremes: every
                // database on its own instance, or all on one. Example: 3 databases give 3 slots
                // with 3 entries each.
                for (int j = 0; j < m_cDBs; j++)
                {
                    m_pSvr.pDbs[j] = new SmSqlDatabases();
                    m_pSvr.pDbs[j].pDb = new SmSqlDatabase[m_cDBs];
                    for (int j2 = 0; j2 < m_cDBs; j2++)
                        m_pSvr.pDbs[j].pDb[j2] = new SmSqlDatabase();
                }
                
                // Each chosen source node first gets its group reset to -1. Its group is then
                // recovered from the group tree, because the user may have moved it.
                foreach (TreeNode tn in m_lstDBNodes)
                {
                    bool bIsDiffSvr = false;

                    SmSqlDatabase wDb = (tn.Tag as SMUIBaseLib.SMNode).m_Data["DATA"] as SmSqlDatabase;
                    // The parent node's SmSqlDatabases supplies the server name used to group
                    // databases into slots, plus the service status copied into a new slot.
                    SmSqlDatabases wDbs = (tn.Parent.Tag as SMUIBaseLib.SMNode).m_Data["DATA"] as SmSqlDatabases;
                    wDb.nFederatedID = -1;

                    //Need to match the database name and Server Instance with the UI view, since the user could have
                    //changed the Groups
                    // Add this DB to the ListView and to the group data
                    string strLV = String.Empty;
                    string wszServer = String.Empty;
                    if (!string.IsNullOrEmpty(wDb.wszDbName))
                        strLV = wDb.wszDbName;
                    if (tn.Parent != null && !string.IsNullOrEmpty(tn.Parent.Text))
                        wszServer = tn.Parent.Text;
                    strLV = strLV + " [" + wszServer + "]";
                    foreach (TreeNode tn1 in m_lstGroupDBNodes)
                    {
                        // A leaf counts as federated when its label matches, its parent is not the
                        // non-federated root, and its grandparent is the federated root.
                        if (String.Compare(tn1.Text, strLV) == 0 && String.Compare(tn1.Parent.Text, m_nonFedGrpName) != 0
                            && String.Compare(tn1.Parent.Parent.Text, m_fedGrpName) == 0)
                        {
                            string temp = tn1.Parent.Text;
                            if (String.Compare(temp.Substring(0, 5), "group") == 0)
                            {
                                // The group number is the text after the five characters "group".
                                // For example, "group12" gives 12, so gaps left by removed groups
                                // carry into nFederatedID.
                                wDb.nFederatedID = Convert.ToInt32(tn1.Parent.Text.Substring(5));
                                if (wDb.nFederatedID > m_MaxGrpID)
                                    m_MaxGrpID = wDb.nFederatedID;
                            }
                        }
                    }
                    
                    if (m_cInstances != 0)
                    {
                        for (int i = 0; i < m_cInstances; i++)
                        {
                            // Server names are compared without regard to case. A match appends
                            // the database at index cDBs of that slot and sets bIsDiffSvr.
                            if (String.Compare(m_pSvr.pDbs[i].wszServer, wDbs.wszServer, true) == 0)
                            {
                                bIsDiffSvr = true;
                                m_pSvr.pDbs[i].pDb[m_pSvr.pDbs[i].cDBs] = wDb;
                                m_pSvr.pDbs[i].cDBs++;
                                break;
                            }
                        }
                    }
                    // With no matching slot, the next free slot is opened. Example: slot 0 holds
                    // server A, and the first database from server B fills slot 1 with cDBs 1,
                    // raising m_cInstances to 2.
                    if (!bIsDiffSvr) //Need to create the structure for this instance first
                    {
                        m_pSvr.pDbs[m_cInstances].wszServer = wDbs.wszServer;
                        m_pSvr.pDbs[m_cInstances].cDBs = 1;
                        m_pSvr.pDbs[m_cInstances].pDb[0] = wDb; 
                        m_pSvr.pDbs[m_cInstances].lSvcStatus = wDbs.lSvcStatus;
                        m_cInstances++;
                        m_pSvr.cInstances = m_cInstances;
                    }
                }

                // The " -- groupN" labels replace the "dbname [server]" list from here on.
                m_lstDisplayDbs = lstDisplayDbs;                                    // DisplayList of DBNames for Validation of Further User Changes
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to build instance list for federated backup. \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The new group number is the last group's number plus one. For example, a last node
        /// "group5" gives Substring(5) "5", then 6, then "group6". This relies on the last node
        /// being named "groupN". With no groups left, group0 is created, and the new group is
        /// selected as the next Add destination.
        /// </summary>
        private void btnAddGroup_Click(object sender, EventArgs e)
        {
            TreeNode tn = null;
            if (treeGroup.Nodes[0].Nodes.Count > 0)
            {
                // Add new groups to the database grouped list;
                // Need to add the empty group as well in order to keep track of the group created
                int iLastNodeIndex = treeGroup.Nodes[0].Nodes.Count - 1;
                string strLastNode = treeGroup.Nodes[0].Nodes[iLastNodeIndex].Text.Trim();
                strLastNode = strLastNode.Substring(5).Trim();
                iLastNodeIndex = Convert.ToInt32(strLastNode) + 1;
                tn = treeGroup.Nodes[0].Nodes.Add("group" + iLastNodeIndex);
            }
            else    // add the default group if none is created
                tn = treeGroup.Nodes[0].Nodes.Add("group0");

            treeGroup.Nodes[0].Expand();
            treeGroup.SelectedNode = tn;
        }

        /// <summary>
        /// Moves the databases checked in treeBkup into the selected group. It adds each new one to
        /// m_lstDBNodes, m_lstDisplayDbs and the group tree in the same order, then validates
        /// backup sets and rolls back this click's additions if the check fails.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {   
            try
            {
                // Clone the selected DBs from the DB Tree for keeping in the Group List, to be returned to the Provider class.
                List<TreeNode> tnSelDbs = treeBkup.GetSelectedDatabases();
                if (tnSelDbs == null || tnSelDbs.Count == 0)
                {
                    MessageBox.Show(this, SMSQLResource.MSG_NOSGSSEL, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Valid destinations are the non-federated root or a direct child of the federated
                // root. The federated root itself, any database leaf, or no selection is refused.
                if (treeGroup.SelectedNode == null || String.Compare(treeGroup.SelectedNode.Text, m_fedGrpName) == 0 ||
                    (String.Compare(treeGroup.SelectedNode.Text, m_nonFedGrpName) != 0 &&
                    String.Compare(treeGroup.SelectedNode.Parent.Text, m_fedGrpName) != 0))
                {
                    MessageBox.Show("Please select the destination group to move the databases to.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Only the first selected database is checked against those already in the groups.
                bool bDiffStorageTypeSameHost = SMSQLBackUpHelper.IsDifferentStorageFromSameHost(tnSelDbs[0], this.treeGroup, this.m_lstDBNodes, m_nonFedGrpName);
                if (bDiffStorageTypeSameHost)
                {
                    MessageBox.Show("Databases of different disk type from the same host cannot be added to the same Federated group. \n" , SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                
                bool bAlreadyAdded = false;
                bool bSysDbAdded = false;
                List<TreeNode> tnNewDbs = new List<TreeNode>();
                List<TreeNode> tnNewGroupNodes = new List<TreeNode>();
                          
                foreach (TreeNode tn in tnSelDbs)
                {
                    SmSqlDatabase wDb = (tn.Tag as SMUIBaseLib.SMNode).m_Data["DATA"] as SmSqlDatabase;  
                    if (wDb == null)
                        continue;

                    // System databases and stream-based databases are never added. They are only
                    // noted for the warning below.
                    if (wDb.bSystemDb || wDb.nMultiDBsDiskID == SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                    {
                        bSysDbAdded = true;
                        continue;
                    }
                    // Check whether the selected database has been already added to the group ListView
                    // If already added do not add
                    string strLV = String.Empty;
                    string wszServer = String.Empty;
                    if (!string.IsNullOrEmpty(wDb.wszDbName))
                        strLV = wDb.wszDbName;
                    if (tn.Parent != null && !string.IsNullOrEmpty(tn.Parent.Text))
                        wszServer = tn.Parent.Text;
                    strLV = strLV + " [" + wszServer + "]";

                    // tnNewDbs and tnNewGroupNodes grow together, so index i in one always pairs
                    // with index i in the other for the rollback below.
                    if (!m_lstDisplayDbs.Contains(strLV))
                    {
                        m_lstDBNodes.Add(tn);
                        tnNewDbs.Add(tn);
                        // Add the database to the group
                        tnNewGroupNodes.Add(treeGroup.SelectedNode.Nodes.Add(strLV));
                        m_lstDisplayDbs.Add(strLV);
                    }
                    else
                        bAlreadyAdded = true;

                    // The source checkbox is cleared whether the database was added or was a
                    // duplicate.
                    treeBkup.SetCheckState(tn, false);
                    treeBkup.UpdateParentTree(tn, false);
                }
                // Only one warning is shown. The duplicate warning wins over the system-database
                // warning, and the backup-set check below still runs for the databases that were added.
                if (bAlreadyAdded)
                {
                    MessageBox.Show("Databases that were already added will not be added again. \n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if (bSysDbAdded)
                {
                    MessageBox.Show("System databases or stream-based databases are not supported in federated backup so will not be added. \n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                if (tnNewDbs.Count > 0)
                {
                    //Need to check if the new DB selected belongs to same Instance and keep track of LSN
                    SmSqlInstances wSvr = new SmSqlInstances();
                    // Validation runs against the current agent's host, which Browse may have
                    // changed.
                    wSvr.wszHost = m_Agent.m_strServer;
                    // The helper gets a copy by reference, so tnNewDbs stays intact for the
                    // rollback.
                    List<TreeNode> tnChkDbs = new List<TreeNode>(tnNewDbs);
                    if (!SMSQLBackUpHelper.IsSelectedBackupSetsOK(ref wSvr, ref tnChkDbs, ref m_Provider.m_lVldList))
                    {
                        // On failure every database added by this click is removed from both lists
                        // and from the group tree. Their checkboxes in treeBkup stay cleared.
                        for (int i = 0; i < tnNewDbs.Count; i++)
                        {
                            m_lstDBNodes.Remove(tnNewDbs[i]);
                            m_lstDisplayDbs.Remove(tnNewGroupNodes[i].Text);
                            tnNewGroupNodes[i].Remove();
                        }
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to load backup database information. \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Removes a selected group or database leaf. Roots are refused. Matching entries in
        /// m_lstDisplayDbs and m_lstDBNodes are found by rebuilding the "dbname [server]" label
        /// from each source node.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if(treeGroup.SelectedNode == null)
            {
                MessageBox.Show("Select database or group from the following tree to remove.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                if (String.Compare(treeGroup.SelectedNode.Text, m_nonFedGrpName) == 0)
                {
                    MessageBox.Show("It is not allowed to remove the root of the non-federated databases. Please choose the destination group or database to remove. \n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else  if (String.Compare(treeGroup.SelectedNode.Text, m_fedGrpName) == 0)
                {
                    MessageBox.Show("It is not allowed to remove the root of the groups. Please choose the destination group or database to remove. \n", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // A direct child of the federated root is a group. Each of its leaves is dropped
                // from both lists before the group node itself is removed.
                if (String.Compare(treeGroup.SelectedNode.Parent.Text, m_fedGrpName) == 0)
                {
                    for (int i = 0; i < treeGroup.SelectedNode.Nodes.Count; i++)
                    {
                        m_lstDisplayDbs.Remove(treeGroup.SelectedNode.Nodes[i].Text);
                        foreach(TreeNode tn1 in m_lstDBNodes)
                        {
                            SmSqlDatabase wDb = (tn1.Tag as SMUIBaseLib.SMNode).m_Data["DATA"] as SmSqlDatabase;
                            if (wDb != null)
                            {
                                string strLVChild = String.Empty;
                                string wszServerChild = String.Empty;
                                if (!string.IsNullOrEmpty(wDb.wszDbName))
                                    strLVChild = wDb.wszDbName;
                                if (tn1.Parent != null && !string.IsNullOrEmpty(tn1.Parent.Text))
                                    wszServerChild = tn1.Parent.Text;
                                strLVChild = strLVChild + " [" + wszServerChild + "]";
                                if (String.Compare(strLVChild, treeGroup.SelectedNode.Nodes[i].Text) == 0)
                                {
                                    m_lstDBNodes.Remove(tn1);
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Any other node is a database leaf under a group or under the non-federated
                    // root. Only the first source node whose label matches is removed.
                    m_lstDisplayDbs.Remove(treeGroup.SelectedNode.Text);
                    foreach(TreeNode tn in m_lstDBNodes)
                    {
                        SmSqlDatabase wDb = (tn.Tag as SMUIBaseLib.SMNode).m_Data["DATA"] as SmSqlDatabase;
                        if (wDb != null)
                        {
                            string strLVChild = String.Empty;
                            string wszServerChild = String.Empty;
                            if (!string.IsNullOrEmpty(wDb.wszDbName))
                                strLVChild = wDb.wszDbName;
                            if (tn.Parent != null && !string.IsNullOrEmpty(tn.Parent.Text))
                                wszServerChild = tn.Parent.Text;
                            strLVChild = strLVChild + " [" + wszServerChild + "]";
                            if (String.Compare(strLVChild, treeGroup.SelectedNode.Text) == 0)
                            {
                                m_lstDBNodes.Remove(tn);
                                break;
                            }
                        }
                    }
                }
                // Removing a group removes its leaves with it. Remaining groups keep their names,
                // so numbering can have gaps.
                treeGroup.SelectedNode.Remove();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to remove item from the tree. \nDetails : " + ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Both storage buttons share this handler, so the backup tree is rebuilt for NAS or SAN
        /// whenever either button changes.
        /// </summary>
        private void rdStorage_CheckedChanged(object sender, EventArgs e)
        {
            bool nas = radioButton2.Checked;
            SMSQLBackUpHelper.InitializeBkupTreeForNASorSAN(nas, this.treeBkup, this.m_Provider);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. btnCancel closes with Cancel through its DialogResult, while btnOk
        /// relies on btnOk_Click. The SAN button starts checked, and the designer text for labelDBs
        /// comes from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SMSQLBkupAdvOptions));
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.btnServer = new Button();
            this.txtServer = new TextBox();
            this.labelServer = new Label();
            this.treeBkup = new SMSQLBackupTree(this.components);
            this.labelDBs = new Label();
            this.treeGroup = new SMSQLBackupTree(this.components);
            this.btnAddGroup = new Button();
            this.btnAdd = new Button();
            this.btnRemove = new Button();
            this.groupBox1 = new GroupBox();
            this.radioButton1 = new RadioButton();
            this.radioButton2 = new RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(436, 603);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 32;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(333, 603);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 33;
            this.btnOk.Text = "&Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnServer
            // 
            this.btnServer.Location = new Point(436, 25);
            this.btnServer.Name = "btnServer";
            this.btnServer.Size = new Size(75, 23);
            this.btnServer.TabIndex = 9;
            this.btnServer.Text = "&Browse...";
            this.btnServer.UseVisualStyleBackColor = true;
            this.btnServer.Click += new EventHandler(this.btnServer_Click);
            // 
            // txtServer
            // 
            this.txtServer.Location = new Point(27, 28);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new Size(390, 20);
            this.txtServer.TabIndex = 8;
            this.txtServer.TextChanged += new EventHandler(this.txtServer_TextChanged);
            // 
            // labelServer
            // 
            this.labelServer.AutoSize = true;
            this.labelServer.Location = new Point(24, 9);
            this.labelServer.Name = "labelServer";
            this.labelServer.Size = new Size(293, 13);
            this.labelServer.TabIndex = 7;
            this.labelServer.Text = "&Select more server instances and their databases to backup:";
            // 
            // treeBkup
            // 
            this.treeBkup.Location = new Point(27, 102);
            this.treeBkup.Name = "treeBkup";
            this.treeBkup.Size = new Size(484, 168);
            this.treeBkup.TabIndex = 36;
            this.treeBkup.TreeProvider = null;
            // 
            // labelDBs
            // 
            this.labelDBs.Location = new Point(24, 321);
            this.labelDBs.Name = "labelDBs";
            this.labelDBs.Size = new Size(487, 106);
            this.labelDBs.TabIndex = 38;
            this.labelDBs.Text = resources.GetString("labelDBs.Text");
            // 
            // treeGroup
            // 
            this.treeGroup.Location = new Point(27, 431);
            this.treeGroup.Name = "treeGroup";
            this.treeGroup.Size = new Size(484, 168);
            this.treeGroup.TabIndex = 40;
            this.treeGroup.TreeProvider = null;
            // 
            // btnAddGroup
            // 
            this.btnAddGroup.Location = new Point(27, 288);
            this.btnAddGroup.Name = "btnAddGroup";
            this.btnAddGroup.Size = new Size(130, 23);
            this.btnAddGroup.TabIndex = 41;
            this.btnAddGroup.Text = "Add &New Group";
            this.btnAddGroup.UseVisualStyleBackColor = true;
            this.btnAddGroup.Click += new EventHandler(this.btnAddGroup_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new Point(211, 288);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(130, 23);
            this.btnAdd.TabIndex = 42;
            this.btnAdd.Text = "&Add to Group";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new Point(381, 288);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(130, 23);
            this.btnRemove.TabIndex = 43;
            this.btnRemove.Text = "&Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButton2);
            this.groupBox1.Controls.Add(this.radioButton1);
            this.groupBox1.Location = new Point(27, 55);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(302, 39);
            this.groupBox1.TabIndex = 46;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Storage Type";
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new Point(21, 16);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new Size(120, 17);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "SAN (Luns/VMDKs)";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.Checked = true;
            this.radioButton1.CheckedChanged += new EventHandler(this.rdStorage_CheckedChanged);
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new Point(184, 16);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new Size(105, 17);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "NAS (SMBshare)";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.CheckedChanged += new EventHandler(this.rdStorage_CheckedChanged);
            // 
            // SMSQLBkupAdvOptions
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(537, 636);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnAddGroup);
            this.Controls.Add(this.treeGroup);
            this.Controls.Add(this.labelDBs);
            this.Controls.Add(this.treeBkup);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnServer);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.labelServer);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLBkupAdvOptions";
            this.ShowIcon = false;
            this.Text = "Federated Backup Options";
            this.Load += new EventHandler(this.SMSQLBkupAdvOptions_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
