/*
 * A user control offering one button that opens the destination-volume selection dialog used for
 * verification, and a Help button that opens a compiled help topic. The agent given to the
 * constructor is kept and passed on to that dialog, and any exception raised while the dialog runs
 * is shown in an error message box instead of propagating.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;
using SMSQLClientCommon;
using System.Management.Automation.Runspaces;

using SMSQLUISnapIn.Resources;
using SM = GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    public partial class SMSQLAccessLUN : UserControl
    {
        #region Delegates
        public delegate void SetModified();
        #endregion

        #region Events
        public event SetModified eventModified;
        #endregion
        
        #region Public Data
        //Variables public to the rest of the classes and used most commonly throughout the classes.
        public SMSQLAgent m_Agent = null;
        public bool m_bUseDrvIfAvail = false;
        public string m_strMountSvrName;
        #endregion

        #region Constructor
        /// <summary>
        /// The agent is stored before InitializeComponent, so it is already set by the time any
        /// button can be clicked.
        /// </summary>
        public SMSQLAccessLUN(SMSQLAgent sqlAgent)
        {
            m_Agent = sqlAgent;
            InitializeComponent();
        }
        #endregion

        #region Events
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                // Modal dialog; this control reads nothing back from it, so any selection is
                // handled inside the dialog itself.
                SnapMirrorDestVolumeSelectionDlg m = new SnapMirrorDestVolumeSelectionDlg(m_Agent);
                m.ShowDialog();
            }
            catch (Exception err)
            { MessageBox.Show("An Error occurred while retrieving/setting the Snap Mirrored Destination Volumes for Integrity Verification Settings . Please retry the operation.\nDetails : " + err.Message, SMSQLResources.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }
        #endregion

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Opens a fixed topic in the product help file, with this control as the parent
            // window.
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-D68B82D3-EE5A-4506-81E8-9DA656E1DE90.html");
        }
    }
}
