/*
 * Edits one server setting, the largest number of databases backed up in one job, through the
 * agent's config service. InitControl reads the value into the spin box and SaveSettings writes it
 * back, returning false after showing an error, so m_Agent must be set before either is called.
 * Each change in the box raises eventModified so the host can mark its settings as changed.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// The "Backup Concurrency" tab of the advanced backup settings: the largest number of databases
    /// the server backs up in one job (config.Get/SetMaxDbPerJob).
    /// </summary>
    public class SMSQLBkConcurrencyOpt : System.Windows.Forms.UserControl
    {
        public SMSQLAgent m_Agent = null;

        public delegate void SetModified();
        public event SetModified eventModified;

        public Label lblMaxDb;
        public NumericUpDown numMaxDb;
        public Label lblNote;

        public SMSQLBkConcurrencyOpt()
        {
            InitializeComponent();
        }

        public void InitControl()
        {
            try
            {
                int nMaxDbJob;
                m_Agent.ServiceProvider.config.GetMaxDbPerJob(out nMaxDbJob);
                // The server value is clamped to the box's 1–255 range because NumericUpDown.Value
                // throws outside it: 300 shows as 255 and 0 shows as 1. Setting Value here also
                // raises eventModified when the loaded value differs from the one shown.
                numMaxDb.Value = Math.Max(numMaxDb.Minimum, Math.Min(numMaxDb.Maximum, nMaxDbJob));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to get the backup concurrency from the server. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        public bool SaveSettings()
        {
            try
            {
                // The decimal is cast to int; the box's range keeps it between 1 and 255.
                m_Agent.ServiceProvider.config.SetMaxDbPerJob((int)numMaxDb.Value);
            }
            catch (FaultException<SmException> ex)
            {
                MessageBox.Show("Failed to save the backup concurrency to the server. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to save the backup concurrency. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            return true;
        }

        private void numMaxDb_ValueChanged(object sender, EventArgs e)
        {
            // No handler may be attached. The designer sets Value to 35 before it wires this
            // handler, so that first value raises nothing.
            if (eventModified != null)
            {
                eventModified();
            }
        }

        private void InitializeComponent()
        {
            this.lblMaxDb = new Label();
            this.numMaxDb = new NumericUpDown();
            this.lblNote = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxDb)).BeginInit();
            this.SuspendLayout();
            this.lblMaxDb.SetBounds(12, 16, 280, 20);
            this.lblMaxDb.Text = "Maximum databases backed up in one job:";
            this.numMaxDb.SetBounds(296, 14, 70, 20);
            this.numMaxDb.Minimum = 1;
            this.numMaxDb.Maximum = 255;
            this.numMaxDb.Value = 35;
            this.numMaxDb.ValueChanged += new EventHandler(this.numMaxDb_ValueChanged);
            this.lblNote.SetBounds(12, 46, 380, 40);
            this.lblNote.Text = "Databases beyond this number are backed up in further jobs, one after another.";
            this.Controls.AddRange(new Control[] { this.lblMaxDb, this.numMaxDb, this.lblNote });
            this.Name = "SMSQLBkConcurrencyOpt";
            this.Size = new System.Drawing.Size(424, 290);
            ((System.ComponentModel.ISupportInitialize)(this.numMaxDb)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
