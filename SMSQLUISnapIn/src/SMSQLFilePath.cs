/*
 * Shows and edits the file paths of a SQL Server database held in two SmSqlDatabase objects:
 * m_pOldDb supplies the current paths and m_pDB receives the new ones. SMSQLFileGroup lists
 * filegroups, and its Details button opens SMSQLDbPropPageDlg for the chosen filegroup index. That
 * dialog hosts SMSQLDataFiles, whose Details button opens SMSQLFilePath with the old and new path
 * of the chosen file and, on OK, writes the new path straight into m_pDB. Because m_pDB is the
 * same object passed down every level, edits are visible to all callers at once, and Cancel does
 * not undo them. SMSQLNotificationHandler separately routes refresh requests for a server to
 * static events by notification type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Data.SqlClient;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Management;
using GaldaLor.SnapManager.SMSQLServices;
using SMHelper;
using SMSQLClientCommon;
using Microsoft.SqlServer.Management.Smo;

namespace SMSQLUISnapIn
{
    public partial class SMSQLFilePath : Form
    {
        /// <summary>
        /// Current path, shown read-only and compared with the new path when the caller stores the
        /// result.
        /// </summary>
        public string  m_strPath;
        /// <summary>
        /// Must be seeded with a non-empty path before OK is pressed in editable mode, since its
        /// first character is the drive letter the typed path is checked against.
        /// </summary>
        public string  m_strNewPath;
        /// <summary>
        /// When either flag is true, btnOK_Click skips all validation and the dialog closes with
        /// whatever m_strNewPath already holds.
        /// </summary>
        public bool    m_bReadOnly;
        public bool    m_bNoNewPath;

        public SMSQLFilePath()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The designer gives btnOK DialogResult.OK, so the form closes on click unless this
        /// handler resets DialogResult to None, which is how each failed check keeps the dialog
        /// open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!m_bReadOnly && !m_bNoNewPath)
            {
                if (textBoxNewPath.Text == string.Empty)
                {
                    MessageBox.Show("Please enter the new file path.", SMSQLResource.MSG_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                   
                    // Resetting to None cancels the close that btnOK's DialogResult would
                    // otherwise cause.
                    this.DialogResult = DialogResult.None;
                    return;
                }

                // Drive letters are compared case-insensitively by first character, e.g. seeded
                // "D:\Data\a.mdf" and typed "d:\New\a.mdf" both give "d" and pass, while
                // "E:\a.mdf" gives "e" and is rejected.
                string strOldDrv = m_strNewPath.Substring(0, 1).ToLower();
                string strNewDrv = textBoxNewPath.Text.Substring(0, 1).ToLower();
                if (strNewDrv != strOldDrv)
                {
                    MessageBox.Show("You should not change the drive letter for the new path.", SMSQLResource.MSG_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    this.DialogResult = DialogResult.None;
                    return;
                }

                // Stored only after both checks pass, so a rejected entry leaves the seeded path
                // unchanged.
                m_strNewPath = textBoxNewPath.Text;

                // check if it's a qualified path
                uint uLen = Convert.ToUInt32(SMSQLKeyStrings.MAX_PATH * 2);
                // The buffer is twice MAX_PATH characters, matching uLen passed as its capacity.
                StringBuilder sBuf = new StringBuilder(SMSQLKeyStrings.MAX_PATH * 2);
                if ( ! SMSQLConfigHelper.PathSearchAndQualify(new StringBuilder(m_strNewPath), out sBuf, uLen))
                {
                    // This failure only informs; DialogResult is not reset, so the dialog still
                    // closes with OK and the unqualified path kept in m_strNewPath.
                    MessageBox.Show("The new path entered is not a qualified path.", SMSQLResource.MSG_TITLE, 
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Opens the same help topic as the property dialog's Help button.
        /// </summary>
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-E71E736A-AC01-4CB7-8F98-AC1398B46597.html");
        }
    }

    public partial class SMSQLDataFiles : UserControl
    {
        /// <summary>
        /// -1 means no single filegroup: the list then shows filegroup names or, with m_bLogs set,
        /// log files; any other value indexes pFileGroup and lists that group's data files.
        /// </summary>
        public int m_nFG;
        /// <summary>
        /// Database object that receives edited paths; m_pOldDb is only read, for the current
        /// paths.
        /// </summary>
        public SmSqlDatabase m_pDB;
        public SmSqlDatabase m_pOldDb;
        public bool m_bLogs;
        /// <summary>
        /// Set once a new path is written into m_pDB; SMSQLDbPropPageDlg reads it on Cancel to warn
        /// that the change is already applied.
        /// </summary>
        public bool m_bChanged;
 
        public SMSQLDataFiles()
        {
            m_nFG = -1;
            InitializeComponent();
        }

        /// <summary>
        /// List order follows array order, so buttonDetails_Click can use SelectedIndex directly as
        /// an index into pLogFile or pDbFile.
        /// </summary>
        private void ctrlDataFiles_Load(object sender, EventArgs e)
        {
            if (m_pDB == null)
                return;

            try
            {
                List<string> fileList = new List<string>();
                if (m_nFG == -1)
                {
                    if (!m_bLogs)
                    {
                        for (uint i = 0; i < m_pDB.cFGs; i++)
                            fileList.Add(m_pDB.pFileGroup[i].wszGroupName);
                    }
                    else
                    {
                        for (uint i = 0; i < m_pDB.cLogFiles; i++)
                        {
                            // Each entry shows the file name followed by its disk in parentheses,
                            // e.g. "db_log (L:)".
                            string strName = string.Format("{0} ({1})", m_pDB.pLogFile[i].wszFileName, m_pDB.pLogFile[i].wszDBDisk);
                            fileList.Add(strName);
                        }
                    }
                }
                else
                {
                    for (uint i = 0; i < m_pDB.pFileGroup[m_nFG].cDbFiles; i++)
                    {
                        // When the group has no file array, no rows are added even if cDbFiles is
                        // non-zero.
                        if (m_pDB.pFileGroup[m_nFG].pDbFile != null)
                        {
                            string strName = string.Format("{0} ({1})", m_pDB.pFileGroup[m_nFG].pDbFile[i].wszFileName, m_pDB.pFileGroup[m_nFG].pDbFile[i].wszDBDisk);
                            fileList.Add(strName);
                        }
                    }
                }

                listBoxFile.DataSource = fileList;
            }
            catch (Exception)
            {
                // Any failure, such as an index past the arrays, leaves the list unbound and only
                // reports the error.
                MessageBox.Show("Catch an error when loading database file information.", SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        private void buttonDetails_Click(object sender, EventArgs e)
        {
            try
            {
                int nFile = listBoxFile.SelectedIndex;
                if (nFile < 0)
                {
                    MessageBox.Show("Please select a file for details.", SMSQLResource.MSG_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The dialog is filled in two layers: current path from m_pOldDb, proposed path
                // from m_pDB, so the user sees before and after side by side.
                SMSQLFilePath fileDlg = new SMSQLFilePath();
                if (m_bLogs)
                {
                    string strNew = string.Format("Transaction Log {0} Property", listBoxFile.SelectedValue.ToString());
                    fileDlg.Text = strNew;
                    
                    fileDlg.m_strPath = m_pOldDb.pLogFile[nFile].wszFilePath;
                    fileDlg.textBoxCurrPath.Text = fileDlg.m_strPath;
                    fileDlg.textBoxCurrPath.Enabled = false;

                    // Without an edit target the dialog is view-only and m_strNewPath stays unset.
                    if (m_pDB == null)
                    {
                        fileDlg.m_bReadOnly = true;
                        fileDlg.m_bNoNewPath = true;
                    }
                    else
                    {
                        fileDlg.m_bNoNewPath = false;

                        // A file with no path in m_pDB can only be viewed.
                        if (m_pDB.pLogFile[nFile].wszFilePath == null)
                            fileDlg.m_bReadOnly = true;
                        else
                        {
                            fileDlg.m_strNewPath = m_pDB.pLogFile[nFile].wszFilePath;
                            fileDlg.textBoxNewPath.Text = fileDlg.m_strNewPath;
                        }

                        // The master database is always view-only, whatever its case, e.g.
                        // "Master".
                        if (m_pDB.wszDbName.ToLower() == "master")
                        {
                            fileDlg.m_bReadOnly = true;
                        }
                    }
                }
                else
                {
                    // Data-file details are shown only for a real filegroup; otherwise the dialog
                    // opens with its designer defaults.
                    if (m_pOldDb.pFileGroup[m_nFG].pDbFile != null && m_nFG != -1)
                    {
                        string strNew = string.Format("Data File {0} Property", listBoxFile.SelectedValue.ToString());
                        fileDlg.Text = strNew;

                        fileDlg.m_strPath = m_pOldDb.pFileGroup[m_nFG].pDbFile[nFile].wszFilePath;
                        fileDlg.textBoxCurrPath.Text = fileDlg.m_strPath;
                        fileDlg.textBoxCurrPath.Enabled = false;

                        if (m_pDB == null)
                        {
                            fileDlg.m_bReadOnly = true;
                            fileDlg.m_bNoNewPath = true;
                        }
                        else
                        {
                            fileDlg.m_bNoNewPath = false;

                            if (m_pDB.pFileGroup[m_nFG].pDbFile != null)
                            {
                                if (m_pDB.pFileGroup[m_nFG].pDbFile[nFile].wszFilePath == null)
                                    fileDlg.m_bReadOnly = true;
                                else
                                {
                                    fileDlg.m_strNewPath = m_pDB.pFileGroup[m_nFG].pDbFile[nFile].wszFilePath;
                                    fileDlg.textBoxNewPath.Text = fileDlg.m_strNewPath;
                                }
                            }

                            if (m_pDB.wszDbName.ToLower() == "master")
                            {
                                fileDlg.m_bReadOnly = true;
                            }
                        }
                    }
                }

                // Disabling the box is what makes read-only visible; the flag itself only skips
                // validation in the dialog.
                if (fileDlg.m_bReadOnly)
                {
                    fileDlg.textBoxNewPath.Enabled = false;
                }

                DialogResult result = fileDlg.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // Stores only a non-empty path that differs ignoring case, e.g. current
                    // "C:\a.mdf" and new "c:\A.MDF" count as equal and nothing changes.
                    if ((fileDlg.m_strNewPath != null && fileDlg.m_strNewPath != string.Empty) && 
                        fileDlg.m_strNewPath.ToLower() != fileDlg.m_strPath.ToLower())
                    {
                        if (m_bLogs == true)
                        {
                            // Writes into the shared m_pDB object itself, so the change is live
                            // for every holder of that reference.
                            m_pDB.pLogFile[nFile].wszFilePath = fileDlg.m_strNewPath;
                        }
                        else
                        {
                            if (m_pDB.pFileGroup[m_nFG].pDbFile != null && m_nFG != -1)
                            {
                                m_pDB.pFileGroup[m_nFG].pDbFile[nFile].wszFilePath = fileDlg.m_strNewPath;
                            }
                        }
                       
                        m_bChanged = true;
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Catch an error when setting the new path.", SMSQLResource.MSG_TITLE, 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    public partial class SMSQLDbPropPageDlg : Form
    {
        /// <summary>
        /// Created only when the constructor is called with nFG -1 and bLog true.
        /// </summary>
        public TabPage tabPageFilegroups;
        public TabPage tabPageTransactionLog;
        public SMSQLFileGroup pPage1;
        public SMSQLDataFiles pPage2;
        /// <summary>
        /// Same object as the pDb argument; handed back to SMSQLFileGroup after the dialog closes.
        /// </summary>
        public SmSqlDatabase m_pDb;

        /// <summary>
        /// nFG -1 builds log mode: an optional Filegroups tab when bLog is true, plus a Transaction
        /// Logs tab; any other nFG builds a single Data Files tab for that filegroup.
        /// </summary>
        public  SMSQLDbPropPageDlg(SmSqlDatabase pOldDb, SmSqlDatabase pDb, string strTitle, int nFG, bool bLog)
        {
            InitializeComponent();
            
            this.Text = strTitle;
            m_pDb = pDb;

            if (nFG == -1)
            {
                if (bLog == true)
                {
                    tabPageFilegroups = new System.Windows.Forms.TabPage();

                    pPage1 = new SMSQLFileGroup();
                    pPage1.labelDB.Text = "Filegroups:";
                    pPage1.m_pDB = pDb;
                    pPage1.m_pOldDb = pOldDb;

                    tabPageFilegroups.Controls.Add(pPage1);
                    tabPageFilegroups.Text = "Filegroups";
                }
                
                pPage2 = new SMSQLDataFiles();
                pPage2.labelDB.Text = "Data Files:";
                // In the -1 branch the data page lists log files whether or not bLog is true.
                pPage2.m_bLogs = true;
                pPage2.m_pDB = pDb;
                pPage2.m_pOldDb = pOldDb;

                tabPageTransactionLog = new System.Windows.Forms.TabPage();
                tabPageTransactionLog.Controls.Add(pPage2);
                tabPageTransactionLog.Text = "Transaction Logs";
               
            }
            else
            {
                pPage2 = new SMSQLDataFiles();
                pPage2.labelDB.Text = "Data Files:";
                pPage2.m_bLogs = false;
                pPage2.m_pDB = pDb;
                pPage2.m_pOldDb = pOldDb;
                pPage2.m_nFG = nFG;

                tabPageTransactionLog = new System.Windows.Forms.TabPage();
                tabPageTransactionLog.Controls.Add(pPage2);
                tabPageTransactionLog.Text = "Data Files";
            }

            // Null checks are needed because each tab is created in only some branches; Filegroups
            // is added first so it appears as the first tab.
            if (tabPageFilegroups != null)
            {
                tabOptions.TabPages.Add(tabPageFilegroups);
            }

            if (tabPageTransactionLog != null)
            {
                tabOptions.TabPages.Add(tabPageTransactionLog);
            }
        }

        /// <summary>
        /// Path edits are already written into the database object by the data-files page, so
        /// closing is all OK has to do.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-E71E736A-AC01-4CB7-8F98-AC1398B46597.html");
        }

        /// <summary>
        /// Cancel does not roll back edits; it only tells the user that paths changed through the
        /// data-files page remain applied.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (pPage2 != null && pPage2.m_bChanged == true)
            {
                if (pPage2.m_bLogs)
                {
                    MessageBox.Show("The changes to the log file path are already made.", SMSQLResource.MSG_TITLE, 
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show("The changes to the database file path are already made.", SMSQLResource.MSG_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            this.Close();
        }
    }

    public partial class SMSQLFileGroup : UserControl
    {
        /// <summary>
        /// Set to -1 here; the filegroup passed on by Details comes from the list selection
        /// instead.
        /// </summary>
        public int m_nFG;
        public SmSqlDatabase m_pDB;
        public SmSqlDatabase m_pOldDb;
        public bool m_bLogs;

        public SMSQLFileGroup()
        {
            m_nFG = -1;
            InitializeComponent();
        }

        /// <summary>
        /// Same listing as SMSQLDataFiles in group mode, but log entries show only the file name,
        /// without the disk.
        /// </summary>
        private void ctrlFileGroup_Load(object sender, EventArgs e)
        {
            if (m_pDB == null)
                return;

            try
            {
                List<string> fileList = new List<string>();
                if (!m_bLogs)
                {
                    for (uint i = 0; i < m_pDB.cFGs; i++)
                        fileList.Add(m_pDB.pFileGroup[i].wszGroupName); 
                }
                else
                {
                    for (uint i = 0; i < m_pDB.cLogFiles; i++)
                        fileList.Add(m_pDB.pLogFile[i].wszFileName);
                }
                listBoxFile.DataSource = fileList;
            }
            catch (Exception)
            {
                MessageBox.Show("Catch an error when loading file group information.", SMSQLResource.MSG_TITLE, 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// The selected row index is passed as the filegroup index with bLog false, so the dialog
        /// opens a single Data Files tab for that group.
        /// </summary>
        private void buttonDetails_Click(object sender, EventArgs e)
        {
            try
            {
                int nFile = listBoxFile.SelectedIndex;
                if (nFile >= 0)
                {
                    string strTitle = string.Format("Filegroups Property: {0}", m_pDB.pFileGroup[nFile].wszGroupName);
                    SMSQLDbPropPageDlg fileDlg = new SMSQLDbPropPageDlg(m_pOldDb, m_pDB, strTitle, nFile, false);

                    DialogResult result = fileDlg.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        // The dialog holds the same reference that was passed in, so this keeps
                        // m_pDB pointing at the object the edits were made to.
                        m_pDB = fileDlg.m_pDb;
                    }
                }
                else
                {
                    MessageBox.Show("Please select a filegroup for details.", SMSQLResource.MSG_TITLE, 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("catch an error when setting the new path.", SMSQLResource.MSG_TITLE, 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// Static events let any part of the snap-in ask backup, restore or job views to refresh for a
    /// given server without holding references to them.
    /// </summary>
    internal static class SMSQLNotificationHandler
    {
        public delegate void Backup_NotifyRefresh(string strServer);
        public delegate void Restore_NotifyRefresh(string strServer);
        public delegate void Jobs_NotifyRefresh(string strServer);

        public static event Backup_NotifyRefresh eventBackup_NotifyRefresh;

        public static event Restore_NotifyRefresh eventRestore_NotifyRefresh;

        public static event Jobs_NotifyRefresh eventJobs_NotifyRefresh;

        /// <summary>
        /// An invalid server string, an unknown type or an event with no subscribers does nothing;
        /// exceptions, including those thrown by subscribers, are swallowed.
        /// </summary>
        public static void Notify(SMSQLNotificationType type, string strServer)
        {
            // Verify param
            try
            {
                if (SMSTR.Valid(strServer) == false)
                    return;

                // Notify
                if (type == SMSQLNotificationType.BKUP)
                {
                    // The null check makes a notification with no subscribers a no-op instead of a
                    // null invocation.
                    if (eventBackup_NotifyRefresh != null)
                        eventBackup_NotifyRefresh(strServer);
                }
                else if (type == SMSQLNotificationType.RST)
                {
                    if (eventRestore_NotifyRefresh != null)
                    {
                        // Only restore notifications are logged before raising.
                        Logger.WriteFunc("SmSqlNfyHandler::Notify", "eventRestore_NotifyRefresh, raising");
                        eventRestore_NotifyRefresh(strServer);
                    }
                }
                else if (type == SMSQLNotificationType.JOBS)
                {
                    if (eventJobs_NotifyRefresh != null)
                        eventJobs_NotifyRefresh(strServer);
                }
            }
            catch (Exception)
            {
                return;
            }
            catch
            {
                return;
            }
        }
    }
}
