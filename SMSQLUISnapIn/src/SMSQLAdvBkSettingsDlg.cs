/*
 * Hosts the full-database, transaction-log and concurrency option controls as tabs of one modal
 * dialog and commits them together. On load it builds each control, hands it the shared m_Agent
 * and fills it from the stored settings. The concurrency tab is filled only when the constructor
 * flag allows it, and is removed otherwise. Ok saves each control in turn and closes only when
 * every save succeeds.
 */
using System;
using System.Windows.Forms;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    public partial class SMSQLAdvBkSettingsDlg : System.Windows.Forms.Form
    {

        /// <summary>
        /// The caller sets this before the form is shown, because Load copies it into the child
        /// controls.
        /// </summary>
        public SMSQLAgent m_Agent = null;
        public SMSQLDBBkOptions ctrlDbbkOptions = null;
        public SMSQLTLBkOptions ctrlTlbkOptions = null;
        public SMSQLBkConcurrencyOpt ctrlBkConcurrencyOptions = null;
        /// <summary>
        /// Fixed by the constructor; Load and btnOk_Click both read it, so the concurrency control
        /// is initialised and saved only when it is true.
        /// </summary>
        public bool m_bShowMaxConcurrency = true;

        public SMSQLAdvBkSettingsDlg(bool bShowMaxConcurrency)
        {
            InitializeComponent();
            m_bShowMaxConcurrency = bShowMaxConcurrency;
        }

        private void SMSQLAdvBkSettings_Load(object sender, EventArgs e)
        {

            ctrlDbbkOptions = new SMSQLDBBkOptions();
            ctrlDbbkOptions.Dock = System.Windows.Forms.DockStyle.Fill;

            ctrlTlbkOptions = new SMSQLTLBkOptions();
            ctrlTlbkOptions.Dock = System.Windows.Forms.DockStyle.Fill;

            ctrlBkConcurrencyOptions = new SMSQLBkConcurrencyOpt();
            ctrlBkConcurrencyOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            
            ctrlDbbkOptions.m_Agent = m_Agent;
            ctrlTlbkOptions.m_Agent = m_Agent;
            ctrlBkConcurrencyOptions.m_Agent = m_Agent;

            ctrlDbbkOptions.InitControl();
            ctrlTlbkOptions.InitControl();

            tabFullDB.Controls.Add(ctrlDbbkOptions);
            tabTL.Controls.Add(ctrlTlbkOptions);

            // Subscribing after InitControl means the CheckedChanged events raised while stored
            // values are loaded do not reach this form.
            ctrlTlbkOptions.eventModified += new SMSQLTLBkOptions.SetModified(ctrlTlbkOptions_eventModified);
            ctrlDbbkOptions.eventModified += new SMSQLDBBkOptions.SetModified(ctrlDbbkOptions_eventModified);
            
            if (m_bShowMaxConcurrency)
            {
                ctrlBkConcurrencyOptions.InitControl();
                tabConcurrency.Controls.Add(ctrlBkConcurrencyOptions);
                ctrlBkConcurrencyOptions.eventModified += new SMSQLBkConcurrencyOpt.SetModified(ctrlBkConcurrencyOptions_eventModified);
            }
            else
            {
                tabControl1.TabPages.Remove(tabConcurrency);
            }
        }

        private void ctrlTlbkOptions_eventModified()
        {
            btnOk.Enabled = true;
        }

        private void ctrlDbbkOptions_eventModified()
        {
            btnOk.Enabled = true;
        }

        private void ctrlBkConcurrencyOptions_eventModified()
        {
            btnOk.Enabled = true;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {

            // The designer gives btnOk DialogResult.OK, so it is reset here to keep the dialog
            // open if a save below fails and shows its error.
            DialogResult = DialogResult.None;

            // Saves run in tab order and stop at the first failure; settings already saved by an
            // earlier control stay saved.
            if (false == ctrlDbbkOptions.SaveSettings())
            {
                return;
            }
            if (false == ctrlTlbkOptions.SaveSettings())
            {
                return;
            }

            if (m_bShowMaxConcurrency)
            {
                if (false == ctrlBkConcurrencyOptions.SaveSettings())
                {
                    return;
                }
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-BF811CC4-DF42-447F-B39F-72AF959C99F3.html");
        }
    }
}
