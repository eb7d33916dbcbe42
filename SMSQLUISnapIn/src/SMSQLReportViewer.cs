using System;
using System.IO;
using System.Windows.Forms;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Window showing one operation report. LoadAsync runs it on the calling thread's message
    /// loop, so SMSQLHelper.ShowReportAsync starts it on a thread of its own.
    /// </summary>
    public partial class SMSQLReportViewer : Form
    {
        public SMSQLReportViewer()
        {
            InitializeComponent();
            Icon = SMSQLKeyStrings.AppIcon;
        }

        /// <summary>
        /// Shows the report file. Mono's X11 driver can wait for ever when a second thread makes
        /// the window while the console's thread reads the display, so the window is shown on the
        /// console's thread when there is one; else this returns when the window is closed.
        /// </summary>
        public void LoadAsync(string strPath)
        {
            this.Text = Path.GetFileName(strPath);
            try
            {
                txtReport.Text = File.ReadAllText(strPath);
            }
            catch (Exception ex)
            {
                txtReport.Text = "The report " + strPath + " cannot be read.\r\nDetails : " + ex.Message;
            }
            txtReport.Select(0, 0);
            if (Application.OpenForms.Count > 0)
                Application.OpenForms[0].BeginInvoke(new MethodInvoker(Show));
            else
                Application.Run(this);
        }
    }
}
