/*
 * Shows the final summary page of the availability group replica wizard. On activation it reads
 * the wizard's shared state and writes one line per setting into the read-only text box: the
 * chosen group, the replication type, the selected databases, each replica node row and the verify
 * flag. Initialize must run before the page is activated, because m_Wizard is set only there. Back
 * returns to the page recorded in the page metadata, and ActionFinish itself only returns true.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Last page of the AG replica wizard: a summary of the choices. Finish is run by the wizard.
    /// </summary>
    public partial class SMSQLWzAGReplicaEnd : UserControl, ISMWizardPage
    {
        public SMSQLAgent m_Agent;
        public SMSQLAGReplicaWiz m_Wizard;
        protected SMWizBase m_smWz;

        public SMSQLWzAGReplicaEnd(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();
            this.Tag = new SMWzPageMetadata(this);
        }

        #region ISMWizardPage Members

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public string NavigationID
        {
            get { return SMSQLResource.W_AGR_END; }
        }

        public string PageTitle
        {
            get { return string.Empty; }
        }

        public void OnActivatePage()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // The group name shown here is the value held in m_selReplica.
            sb.AppendLine("Availability group: " + m_Wizard.m_AgData.m_selReplica);
            sb.AppendLine("Replication type: " + m_Wizard.m_AgData.m_ReplicaType.ToString());
            // An empty database list joins to an empty string, so the line then reads "Databases:
            // " with nothing after it.
            sb.AppendLine("Databases: " + string.Join(", ", m_Wizard.m_lstSelDBs.ToArray()));
            // With no replica node table, no secondary replica lines are written. Otherwise each
            // row's four columns are formatted as they are stored; the properties page sets them.
            if (m_Wizard.m_AgData.m_ReplicaNodes != null)
            {
                foreach (System.Data.DataRow row in m_Wizard.m_AgData.m_ReplicaNodes.Rows)
                {
                    sb.AppendLine(string.Format("Secondary replica: {0} (synchronous commit: {1}, automatic failover: {2}, readable: {3})",
                        row["Instance"], row["SyncCommit"], row["AutoFailover"], row["Readable"]));
                }
            }
            // The verify flag comes from m_RstData, not from m_AgData like the settings above.
            sb.AppendLine("Run DBCC CHECKDB: " + (m_Wizard.m_RstData.m_bPerformVerify ? "Yes" : "No"));
            txtConfirm.Text = sb.ToString();
        }

        public bool ShowHelp { get { return true; } }
        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return false; } }
        public bool ShowFinish { get { return true; } }
        public bool ShowCancel { get { return true; } }

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            // The as-cast leaves m_Wizard null if the host wizard is of another type, and
            // OnActivatePage would then throw.
            m_Wizard = m_smWz as SMSQLAGReplicaWiz;
        }

        public void ActionNext()
        {

        }

        public void ActionBack()
        {
            // The metadata is the object created in the constructor. The current panel is hidden
            // before the previous page is shown.
            SMWzPageMetadata md = this.Tag as SMWzPageMetadata;
            md.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(md.m_wzPrev);
        }

        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }

        public void ActionHelp()
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-00117C74-F072-42C9-B628-84B10C3B88AF.html");
        }

        #endregion
    }
}
