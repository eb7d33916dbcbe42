/*
 * Holds public check boxes for picking which settings to import or export; both buttons only close
 * the form, and the DialogResult each one carries tells the caller which was pressed.
 */
using System;
using System.Windows.Forms;

namespace SMSQLUISnapIn {
    public partial class SMConfigImportExportAdvOption : Form {
        public SMConfigImportExportAdvOption() {
            InitializeComponent();
        }

        private void buttonOK_Click(object sender, EventArgs e) {
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e) {
            Close();
        }

    }
}
