/*
 * Shows every data and log file of one database from the chosen backup in a grid, with its
 * backed-up path and an editable target path, and on OK turns the grid back into a new-path record
 * with the same filegroup and log layout. Load finds the database in the backup's list, loads the
 * server lists if the caller has not yet, fills the grid and pre-fills targets from an earlier
 * record for the same database. OK depends on the grid row order that Load wrote (filegroup files
 * in order, then log files), reading rows back with one running counter. The selected-database
 * list and the new-path list are the caller's own list objects, kept side by side at matching
 * indexes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Restore to another location: a new path for each data and log file of one database of the
    /// backup. OK records the database's new paths in the lists the caller passed (one entry per
    /// database, replaced when the database is set again) and names the disks used in
    /// StrLunDisplay. The server's database and LUN lists are loaded once and handed back through
    /// m_pDBs, m_pVldList and m_bConfigLoaded so the caller can keep them for the next call.
    /// </summary>
    public partial class SMSQLRestoreLocationDlg : Form
    {
        /// <summary>
        /// Public so the caller can read them once the dialog closes; Load replaces them with the
        /// agent's lists when m_bConfigLoaded starts out false.
        /// </summary>
        public SmSqlInstances m_pDBs;
        public SmLunList m_pVldList;
        public bool m_bConfigLoaded;

        private string m_strDbName;
        private string m_strNewServer;
        private SMSQLAgent m_Agent;
        private SmSqlDatabases m_pDbsFrmOneBkup;
        /// <summary>
        /// m_pSelectedDbs and m_pNewRestorePaths are parallel: entry i of one belongs to entry i of
        /// the other, and IndexOfSelectedDb looks up that shared index by database name.
        /// </summary>
        private List<SmSqlDatabase> m_pSelectedDbs;
        private List<SmSqlNewRestorePath> m_pNewRestorePaths;
        private List<int> m_nShareDisks;
        /// <summary>
        /// The backup's record of the database named m_strDbName, found in Load; it stays null when
        /// the backup lacks that name, and then OK does nothing.
        /// </summary>
        private SmSqlDatabase m_pDb;
        private string m_strLunDisplay = string.Empty;

        /// <summary>
        /// The lists are stored as they are, not copied, so entries that OK adds or replaces show
        /// up in the caller's lists.
        /// </summary>
        public SMSQLRestoreLocationDlg(string strDbName, string strNewServer, SMSQLAgent sqlAgent,
            SmSqlDatabases pDbsFrmOneBkup, ref SmSqlInstances pDBs, ref SmLunList pVldList,
            ref List<SmSqlDatabase> pSelectedDbs, ref List<SmSqlNewRestorePath> pNewRestorePaths,
            ref List<int> nShareDisks, int nLastShareTwoId, bool bConfigLoaded)
        {
            m_strDbName = strDbName;
            m_strNewServer = strNewServer;
            m_Agent = sqlAgent;
            m_pDbsFrmOneBkup = pDbsFrmOneBkup;
            m_pDBs = pDBs;
            m_pVldList = pVldList;
            m_pSelectedDbs = pSelectedDbs;
            m_pNewRestorePaths = pNewRestorePaths;
            m_nShareDisks = nShareDisks;
            m_bConfigLoaded = bConfigLoaded;
            InitializeComponent();
            Icon = SMSQLKeyStrings.AppIcon;
        }

        /// <summary>
        /// The disks the new paths lie on, for example "F:\, G:\".
        /// </summary>
        public string StrLunDisplay
        {
            get { return m_strLunDisplay; }
        }

        private void SMSQLRestoreLocationDlg_Load(object sender, EventArgs e)
        {
            labelInfo.Text = string.Format("Enter the paths on {0} to restore the files of database {1} to.", m_strNewServer, m_strDbName);

            // Only the first dialog of a session takes the lists from the agent; a later caller
            // that passes bConfigLoaded true keeps the lists it handed in.
            if (!m_bConfigLoaded)
            {
                m_pDBs = m_Agent.m_Data.m_pDBs;
                m_pVldList = m_Agent.m_Data.m_pVldList;
                m_bConfigLoaded = true;
            }

            m_pDb = null;
            if (m_pDbsFrmOneBkup != null && m_pDbsFrmOneBkup.pDb != null)
            {
                // Names are compared ignoring case, and the first match wins; null entries in the
                // backup's list are skipped.
                foreach (SmSqlDatabase db in m_pDbsFrmOneBkup.pDb)
                {
                    if (db != null && string.Compare(db.wszDbName, m_strDbName, true) == 0)
                    {
                        m_pDb = db;
                        break;
                    }
                }
            }
            // With no match the grid stays empty and m_pDb stays null, so OK returns at once and
            // only Cancel closes the dialog.
            if (m_pDb == null)
            {
                MessageBox.Show("The database " + m_strDbName + " is not in the selected backup.", SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // A path set earlier for this database is shown again.
            SmSqlNewRestorePath oldPath = null;
            int nIndex = IndexOfSelectedDb();
            // The upper bound guards against the two parallel lists having different lengths;
            // without a usable index every target starts as the backed-up path.
            if (nIndex >= 0 && nIndex < m_pNewRestorePaths.Count)
                oldPath = m_pNewRestorePaths[nIndex];

            gridFiles.Rows.Clear();
            // Row order example: two filegroups with two and one files and one log file give rows
            // 0 and 1 for the first group, row 2 for the second and row 3 for the log; btnOK_Click
            // reads rows back in exactly this order.
            for (int i = 0; i < m_pDb.cFGs; i++)
            {
                for (int j = 0; j < m_pDb.pFileGroup[i].cDbFiles; j++)
                {
                    SmSqlDbLogFile file = m_pDb.pFileGroup[i].pDbFile[j];
                    // The earlier record is read at the same filegroup and file positions as the
                    // backup's files, so it has to have the layout that the same backup gave it in
                    // an earlier OK.
                    string strNew = oldPath != null ? oldPath.pFileGroup[i].pDbFile[j].wszFilePath : file.wszFilePath;
                    gridFiles.Rows.Add(file.wszFileName, file.wszFilePath, strNew);
                }
            }
            for (int k = 0; k < m_pDb.cLogFiles; k++)
            {
                SmSqlDbLogFile file = m_pDb.pLogFile[k];
                string strNew = oldPath != null ? oldPath.pLogFile[k].wszFilePath : file.wszFilePath;
                gridFiles.Rows.Add(file.wszFileName, file.wszFilePath, strNew);
            }
        }

        /// <summary>
        /// Linear search by name, ignoring case; -1 when the database has no entry yet.
        /// </summary>
        private int IndexOfSelectedDb()
        {
            for (int i = 0; i < m_pSelectedDbs.Count; i++)
            {
                if (string.Compare(m_pSelectedDbs[i].wszDbName, m_strDbName, true) == 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Keeps only the file name and takes the disk from the new path's root, for example
        /// "F:\Data\a.mdf" gives "F:\"; a relative path gives an empty root. Disk and volume
        /// numbers are set to -1.
        /// </summary>
        private static SmSqlDbLogFile NewFile(SmSqlDbLogFile file, string strNewPath)
        {
            SmSqlDbLogFile newFile = new SmSqlDbLogFile();
            newFile.wszFileName = file.wszFileName;
            newFile.wszFilePath = strNewPath;
            newFile.wszDBDisk = Path.GetPathRoot(strNewPath);
            newFile.nDisk = -1;
            newFile.nVolume = -1;
            return newFile;
        }

        /// <summary>
        /// Every file needs a path.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_pDb == null)
                return;
            // All rows are checked first, so nothing is built or added while any target is empty
            // or only white space.
            foreach (DataGridViewRow row in gridFiles.Rows)
            {
                string strPath = row.Cells[2].Value as string;
                if (string.IsNullOrEmpty(strPath) || strPath.Trim() == string.Empty)
                {
                    MessageBox.Show("Enter a path for every file.", SMSQLResource.MSG_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            SmSqlNewRestorePath newPath = new SmSqlNewRestorePath();
            newPath.cFGs = m_pDb.cFGs;
            newPath.pFileGroup = new SmSqlFileGroup[m_pDb.cFGs];
            List<string> lstRoots = new List<string>();
            // nRow walks the grid in Load's order: filegroup files first, then log files.
            int nRow = 0;
            for (int i = 0; i < m_pDb.cFGs; i++)
            {
                SmSqlFileGroup fg = new SmSqlFileGroup();
                fg.wszGroupName = m_pDb.pFileGroup[i].wszGroupName;
                fg.cDbFiles = m_pDb.pFileGroup[i].cDbFiles;
                fg.pDbFile = new SmSqlDbLogFile[fg.cDbFiles];
                for (int j = 0; j < fg.cDbFiles; j++)
                {
                    // The cell value is cast to string and trimmed; the check above has already
                    // ruled out null or blank values.
                    fg.pDbFile[j] = NewFile(m_pDb.pFileGroup[i].pDbFile[j], ((string)gridFiles.Rows[nRow++].Cells[2].Value).Trim());
                    // Distinct roots are kept in first-seen order; List.Contains compares them
                    // case-sensitively.
                    if (!lstRoots.Contains(fg.pDbFile[j].wszDBDisk))
                        lstRoots.Add(fg.pDbFile[j].wszDBDisk);
                }
                newPath.pFileGroup[i] = fg;
            }
            newPath.cLogFiles = m_pDb.cLogFiles;
            newPath.pLogFile = new SmSqlDbLogFile[m_pDb.cLogFiles];
            for (int k = 0; k < m_pDb.cLogFiles; k++)
            {
                newPath.pLogFile[k] = NewFile(m_pDb.pLogFile[k], ((string)gridFiles.Rows[nRow++].Cells[2].Value).Trim());
                if (!lstRoots.Contains(newPath.pLogFile[k].wszDBDisk))
                    lstRoots.Add(newPath.pLogFile[k].wszDBDisk);
            }

            // Replaces this database's entry, or appends to both lists together so their indexes
            // stay matched.
            int nIndex = IndexOfSelectedDb();
            if (nIndex >= 0 && nIndex < m_pNewRestorePaths.Count)
            {
                m_pNewRestorePaths[nIndex] = newPath;
            }
            else
            {
                m_pSelectedDbs.Add(m_pDb);
                m_pNewRestorePaths.Add(newPath);
            }
            // Example: roots "F:\", "G:\" and "F:\" again were collected as "F:\" and "G:\", which
            // gives "F:\, G:\".
            m_strLunDisplay = string.Join(", ", lstRoots.ToArray());

            // Setting DialogResult before Close lets ShowDialog return OK to the caller.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
