/*
 * Asks the user for a folder through the WinForms FolderBrowserDialog, or for a computer name
 * through a small form built in code, depending on the BIF_BROWSEFORCOMPUTER bit of BrowseFlags.
 * The caller sets BrowseFlags and Title, calls ShowDialog, and reads FolderDisplayName and
 * FolderPath only when it returns true. ShowDialog clears both results first, so a cancelled call
 * leaves them null. The computer path fills only FolderDisplayName.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// What the shell browser lets the user pick (the shell's BROWSEINFO flag values).
    /// </summary>
    [Flags]
    public enum BrowseFlags
    {
        BIF_RETURNONLYFSDIRS = 0x0001,
        BIF_DONTGOBELOWDOMAIN = 0x0002,
        BIF_STATUSTEXT = 0x0004,
        BIF_NONEWFOLDERBUTTON = 0x0200,
        BIF_BROWSEFORCOMPUTER = 0x1000
    }

    /// <summary>
    /// Asks for a computer (BIF_BROWSEFORCOMPUTER) or a folder. ShowDialog returns true when one
    /// was chosen; FolderDisplayName is the computer's name or the folder's name, FolderPath the
    /// folder's full path. Computers are typed or picked from those this machine knows: itself.
    /// </summary>
    public class SMShellBrowser
    {
        /// <summary>
        /// Defaults to folder browsing; ShowDialog reads only the BIF_BROWSEFORCOMPUTER and
        /// BIF_NONEWFOLDERBUTTON bits.
        /// </summary>
        public BrowseFlags BrowseFlags = BrowseFlags.BIF_RETURNONLYFSDIRS;
        public string Title = string.Empty;
        public string FolderDisplayName = null;
        public string FolderPath = null;

        public bool ShowDialog()
        {
            // Cleared before every call, so a value from an earlier choice never survives a
            // cancel.
            FolderDisplayName = null;
            FolderPath = null;
            // The computer bit takes precedence over every other flag, and the folder dialog is
            // not shown at all.
            if ((BrowseFlags & BrowseFlags.BIF_BROWSEFORCOMPUTER) == BrowseFlags.BIF_BROWSEFORCOMPUTER)
            {
                return BrowseForComputer();
            }
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.Description = Title;
                // The new-folder button is shown unless BIF_NONEWFOLDERBUTTON is set.
                dlg.ShowNewFolderButton = (BrowseFlags & BrowseFlags.BIF_NONEWFOLDERBUTTON) == 0;
                if (dlg.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(dlg.SelectedPath))
                {
                    return false;
                }
                FolderPath = dlg.SelectedPath;
                // Trailing separators are trimmed so that GetFileName returns the last folder; for
                // example, "C:\Data\Logs\" becomes "C:\Data\Logs" and gives "Logs".
                FolderDisplayName = System.IO.Path.GetFileName(dlg.SelectedPath.TrimEnd(System.IO.Path.DirectorySeparatorChar));
                // For a drive root, "C:\" trims to "C:" and GetFileName returns an empty string,
                // so the full path "C:\" is shown instead.
                if (string.IsNullOrEmpty(FolderDisplayName))
                {
                    FolderDisplayName = dlg.SelectedPath;
                }
                return true;
            }
        }

        /// <summary>
        /// The list offers only Environment.MachineName; any other computer has to be typed into
        /// the text box.
        /// </summary>
        private bool BrowseForComputer()
        {
            using (Form dlg = new Form())
            {
                dlg.Text = string.IsNullOrEmpty(Title) ? "Browse for Computer" : Title;
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.MinimizeBox = false;
                dlg.MaximizeBox = false;
                dlg.ClientSize = new Size(360, 250);
                ListBox lstComputers = new ListBox();
                lstComputers.SetBounds(8, 8, 344, 150);
                lstComputers.Items.Add(Environment.MachineName);
                Label lblName = new Label();
                lblName.Text = "Computer:";
                lblName.SetBounds(8, 168, 70, 20);
                TextBox txtName = new TextBox();
                txtName.SetBounds(80, 166, 272, 20);
                // Picking from the list only copies the name into the text box; the text box is
                // what gets read, so typed and picked names are handled the same way.
                lstComputers.SelectedIndexChanged += delegate(object sender, EventArgs e)
                {
                    if (lstComputers.SelectedItem != null)
                    {
                        txtName.Text = lstComputers.SelectedItem.ToString();
                    }
                };
                Button btnOK = new Button();
                btnOK.Text = "OK";
                // Setting DialogResult on each button makes it close the modal form with that
                // result, so no click handlers are needed.
                btnOK.DialogResult = DialogResult.OK;
                btnOK.SetBounds(196, 214, 75, 23);
                Button btnCancel = new Button();
                btnCancel.Text = "Cancel";
                btnCancel.DialogResult = DialogResult.Cancel;
                btnCancel.SetBounds(277, 214, 75, 23);
                dlg.Controls.AddRange(new Control[] { lstComputers, lblName, txtName, btnOK, btnCancel });
                dlg.AcceptButton = btnOK;
                dlg.CancelButton = btnCancel;
                // A blank or whitespace-only name counts as a cancel; FolderPath stays null in
                // either case.
                if (dlg.ShowDialog() != DialogResult.OK || txtName.Text.Trim().Length == 0)
                {
                    return false;
                }
                FolderDisplayName = txtName.Text.Trim();
                return true;
            }
        }
    }
}
