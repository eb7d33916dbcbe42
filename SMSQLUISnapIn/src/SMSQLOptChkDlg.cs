using System.Windows.Forms;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Warns before a restore whose log backup may fail without aborting it. OK continues, No
    /// asks for the restore settings first, Cancel stops the restore.
    /// </summary>
    public partial class SMSQLOptChkDlg : Form
    {
        public SMSQLOptChkDlg()
        {
            InitializeComponent();
            Icon = SMSQLKeyStrings.AppIcon;
        }
    }
}
