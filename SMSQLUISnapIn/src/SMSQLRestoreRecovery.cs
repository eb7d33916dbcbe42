/*
 * Static handlers for a restore page's recovery options. BuildList fills a grid with one row per
 * database: column 0 is a check box, and column 3 holds that database's index into the pbRecovery
 * flag array. The three radio handlers pick a recovery mode, reset every flag and re-check the
 * rows. The cell-click handler then toggles single flags, so BuildList has to run before any of
 * the other handlers. In PerformRecovery mode a checked row means its flag is true, and in
 * LeaveNoRecovery mode a checked row means its flag is false. GetDefaultStandbyPath builds the
 * suggested undo file path for standby restores.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using SMUIBaseLib;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Holds no state of its own: the caller passes the flag array, the controls and the mode by
    /// ref on every call.
    /// </summary>
    class SMSQLRestoreRecovery
    {
        /// <summary>
        /// Applies the PerformRecovery mode: enables the grid, disables the undo path box, sets
        /// every flag to true and so checks every row.
        /// </summary>
        public static void radiobtnDBOperational_CheckedChanged(ref bool[] pbRecovery, 
                                            ref RadioButton                 rdDBOperational, 
                                            ref RadioButton                 rdDBNotOperational, 
                                            ref RadioButton                 rdDBReadOnly, 
                                            ref DataGridView                lstDatabaseRecovery,
                                            ref TextBox                     txtUndoStandbyFile,
                                            ref int                         nRecoveryMode)
        {
                // CheckedChanged also fires on the button that was just unchecked, so only the
                // newly checked button does any work.
                if (!rdDBOperational.Checked)
                {
                    return;
                }
                lstDatabaseRecovery.Enabled = true;
                txtUndoStandbyFile.Enabled = false;
                int nIndex = 0;
                // Writing elements while a foreach walks an array is allowed in C#. Each element
                // becomes true whatever it held before.
                foreach (bool bRec in pbRecovery)
                {
                    pbRecovery[nIndex] = true;
                    nIndex++;
                }
                int nAtIndex = 0;
                for (int i = 0; i < lstDatabaseRecovery.Rows.Count; ++i)
                {
                    // Column 3 holds the flag index that BuildList stored. An index outside
                    // pbRecovery throws IndexOutOfRangeException.
                    nAtIndex = (int)lstDatabaseRecovery[3, i].Value;
                    if (pbRecovery[nAtIndex])
                    {
                        lstDatabaseRecovery[0, i].Value = true;
                        // Tag mirrors Value because the click handler reads the previous check
                        // state from Tag, not from Value.
                        lstDatabaseRecovery[0, i].Tag = true;
                    }
                    else
                    {
                        lstDatabaseRecovery[0, i].Value = false;
                        lstDatabaseRecovery[0, i].Tag = false;
                    }
                }
                nRecoveryMode = (int)SMSQLParameters.PerformRecovery;
        }

        /// <summary>
        /// Applies the LeaveNoRecovery mode: clears every flag. Because this mode maps a false flag
        /// to a checked row, every row still ends up checked.
        /// </summary>
        public static void radiobtnDBNotOperational_CheckedChanged(ref bool[] pbRecovery, 
                                            ref RadioButton                 rdDBOperational, 
                                            ref RadioButton                 rdDBNotOperational, 
                                            ref RadioButton                 rdDBReadOnly, 
                                            ref DataGridView                lstDatabaseRecovery,
                                            ref TextBox                     txtUndoStandbyFile,
                                            ref int                         nRecoveryMode)
        {
                if (!rdDBNotOperational.Checked)
                {
                    return;
                }
                lstDatabaseRecovery.Enabled = true;
                txtUndoStandbyFile.Enabled = false;
                int nIndex = 0;
                foreach (bool bRec in pbRecovery)
                {
                    pbRecovery[nIndex] = false;
                    nIndex++;
                }
                int nAtIndex = 0;
                for (int i = 0; i < lstDatabaseRecovery.Rows.Count; ++i)
                {
                    nAtIndex = (int)lstDatabaseRecovery[3, i].Value;
                    // The mapping is inverted here, so a false flag becomes a checked row.
                    if (!pbRecovery[nAtIndex])
                    {
                        lstDatabaseRecovery[0, i].Value = true;
                        lstDatabaseRecovery[0, i].Tag = true;
                    }
                    else
                    {
                        lstDatabaseRecovery[0, i].Value = false;
                        lstDatabaseRecovery[0, i].Tag = false;
                    }
                }
                nRecoveryMode = (int)SMSQLParameters.LeaveNoRecovery;
        }

        /// <summary>
        /// Applies the LeaveStandby mode: disables the grid, enables the undo path box, unchecks
        /// every row and clears every flag.
        /// </summary>
        public static void radiobtnDBReadOnly_CheckedChanged(ref bool[] pbRecovery, 
                                            ref RadioButton                 rdDBOperational, 
                                            ref RadioButton                 rdDBNotOperational, 
                                            ref RadioButton                 rdDBReadOnly, 
                                            ref DataGridView                lstDatabaseRecovery,
                                            ref TextBox                     txtUndoStandbyFile,
                                            ref int                         nRecoveryMode)
        {
                if (!rdDBReadOnly.Checked)
                {
                    return;
                }
                lstDatabaseRecovery.Enabled = false;
                txtUndoStandbyFile.Enabled = true;
                for (int i = 0; i < lstDatabaseRecovery.Rows.Count; ++i)
                {
                    lstDatabaseRecovery[0, i].Value = false;
                    lstDatabaseRecovery[0, i].Tag = false;
                }
                // Repaints the disabled grid at once so the cleared check boxes show.
                lstDatabaseRecovery.Update();
                int nIndex = 0;
                foreach (bool bRec in pbRecovery)
                {
                    pbRecovery[nIndex] = false;
                    nIndex++;
                }

                nRecoveryMode = (int) SMSQLParameters.LeaveStandby;
        }


        /// <summary>
        /// Toggles one database when its check box in column 0 is clicked. Tag holds the state
        /// before the click and is flipped, and the new state maps to a flag by mode. Example: in
        /// PerformRecovery a checked row (Tag true) becomes false and sets its flag to false. In
        /// LeaveNoRecovery the same click sets the flag to true. In LeaveStandby the flag stays
        /// unchanged and only Tag flips.
        /// </summary>
        public static void lstDatabaseRecovery_CellContentClick(DataGridViewCellEventArgs e, ref bool[] pbRecovery, 
                                            ref RadioButton                 rdDBOperational, 
                                            ref RadioButton                 rdDBNotOperational, 
                                            ref RadioButton                 rdDBReadOnly, 
                                            ref DataGridView                lstDatabaseRecovery,
                                            ref TextBox                     txtUndoStandbyFile,
                                            ref int                         nRecoveryMode)
        {
            if (e.ColumnIndex == 0)
            {
                int nAtIndex = (int)lstDatabaseRecovery[3, e.RowIndex].Value;
                // Unboxing requires that a bool was stored in Tag by BuildList or one of the radio
                // handlers.
                bool bChecked = (bool)lstDatabaseRecovery[0, e.RowIndex].Tag;
                bChecked = !bChecked;
                if (bChecked)
                {
                    if (nRecoveryMode == (int)SMSQLParameters.PerformRecovery)
                        pbRecovery[nAtIndex] = true;
                    else if (nRecoveryMode == (int) SMSQLParameters.LeaveNoRecovery)
                        pbRecovery[nAtIndex] = false;
                }
                else
                {
                    if (nRecoveryMode == (int)SMSQLParameters.PerformRecovery)
                        pbRecovery[nAtIndex] = false;
                    else if (nRecoveryMode == (int)SMSQLParameters.LeaveNoRecovery)
                        pbRecovery[nAtIndex] = true;
                }
                lstDatabaseRecovery[0, e.RowIndex].Tag = bChecked;
            }
        }

        /// <summary>
        /// Fills the grid from a vdisk data set, adding only the selected databases. Column 3 keeps
        /// the original index i, while nCount tracks the grid row. Example: pbSelected [false,
        /// true, true] gives rows 0 and 1 holding indexes 1 and 2. A null set leaves the grid as it
        /// was.
        /// </summary>
        public static void BuildList(SmSqlDataSetByVdisk pVdiskSet, ref DataGridView lstDatabaseRecovery)
        {
            if (null != pVdiskSet)
            {
                lstDatabaseRecovery.Rows.Clear();
                int nCount = 0;
                for (int i = 0; i < pVdiskSet.cByVdiskDbs; i++)
                {
                    if (pVdiskSet.pbSelected[i])
                    {
                        lstDatabaseRecovery.Rows.Add(new object[] { true, pVdiskSet.ppwszDbName[i], pVdiskSet.ppwszInstance[i], i });
                        lstDatabaseRecovery[0, nCount++].Tag = true;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the grid from database tree nodes and also computes the default standby path. Each
        /// node's Tag, and its parent's Tag, must be an SMNode whose "DATA" entry holds the
        /// database or instance object, or the loop throws. Every node adds a row, so the grid row
        /// equals i.
        /// </summary>
        public static void BuildList(bool bVDiskDbsShareLun, 
                                     List<TreeNode> lstDBNodes, 
                                     ref DataGridView lstDatabaseRecovery,
                                     ref string strUndoStandbyFileOut)
        {
            if (null == lstDBNodes)
                return;

            if (null != lstDatabaseRecovery)
            {
                lstDatabaseRecovery.Rows.Clear();
            }

            // A null out string stays null, which tells GetDefaultStandbyPath to skip building the
            // path.
            if(null != strUndoStandbyFileOut)
                strUndoStandbyFileOut = string.Empty;

            GetDefaultStandbyPath(bVDiskDbsShareLun, lstDBNodes, ref strUndoStandbyFileOut);
            
            for (int i = 0; i < lstDBNodes.Count; i++)
            {
                SMNode nodeInfo = lstDBNodes[i].Tag as SMNode;
                SmSqlDatabase sqlDb = nodeInfo.m_Data["DATA"] as SmSqlDatabase;
                SMNode nodeInstInfo = lstDBNodes[i].Parent.Tag as SMNode;
                SmSqlDatabases sqlInst = nodeInstInfo.m_Data["DATA"] as SmSqlDatabases;

                if (null != lstDatabaseRecovery)
                {
                    lstDatabaseRecovery.Rows.Add(new object[] { true, sqlDb.wszDbName, sqlInst.wszServer, i });
                    lstDatabaseRecovery[0, i].Tag = true;
                }
            }            
        }

        /// <summary>
        /// Collects the database name, instance name, SnapInfo share and data drive letter from the
        /// nodes. Each value ends up as the one read from the last node that supplied it. The path
        /// is then share plus "{VDISK}__drive" for a shared LUN, or share plus "SQL__instance"
        /// otherwise. For the non-shared case an undo file name is appended. Any failure leaves an
        /// empty string.
        /// </summary>
        public static void GetDefaultStandbyPath(bool bVDiskDbsShareLun, List<TreeNode> lstDBNodes, ref string strUndoStandbyFileOut)
        {
            if (null == lstDBNodes)
                return;
            
            string strBackupShareName = string.Empty;
            string strBackupDriveLetter = string.Empty;
            string strInstanceName = string.Empty;
            string strDbName = string.Empty;
            if (null != strUndoStandbyFileOut)
                strUndoStandbyFileOut = string.Empty;

            for (int i = 0; i < lstDBNodes.Count; i++)
            {
                SMNode nodeInfo = lstDBNodes[i].Tag as SMNode;
                SmSqlDatabase sqlDb = nodeInfo.m_Data["DATA"] as SmSqlDatabase;
                SMNode nodeInstInfo = lstDBNodes[i].Parent.Tag as SMNode;
                _ = nodeInstInfo.m_Data["DATA"] as SmSqlDatabases;

                try
                {
                    strDbName = sqlDb.wszDbName;
                    // The instance leaf comes from the parent node's name. Exceptions are
                    // swallowed, so the names keep their values from an earlier iteration.
                    SmSqlSrvName sqlSrv = new SmSqlSrvName(nodeInstInfo.m_strNodeName);
                    sqlSrv.GetInstanceLeaf(false, ref strInstanceName);
                }
                catch
                {
                }
                #region Get Share Name
                try
                {
                    // A missing "Database SnapInfo" key throws KeyNotFoundException and falls to
                    // the catch, which empties the share. A value of "N/A" means no share.
                    strBackupShareName = nodeInfo.m_lstList["Database SnapInfo"];
                    if ("N/A" == strBackupShareName)
                    {
                        strBackupShareName = string.Empty;
                    }
                }
                catch
                {
                    strBackupShareName = string.Empty;
                }
                #endregion

                #region Get Drive Letter
                try
                {
                    // Takes the drive from the first file group whose first file has a path.
                    // Example: Path.GetPathRoot("D:\\data\\x.mdf") is "D:\\", and Substring(0, 1)
                    // gives "D". An empty root makes Substring throw, which the catch turns into
                    // an empty drive letter.
                    for (Int64 j = 0; j < sqlDb.cFGs; j++)
                    {
                        if (sqlDb.pFileGroup[j].cDbFiles > 0)
                        {
                            if (null != sqlDb.pFileGroup[j].pDbFile &&
                                false == String.IsNullOrEmpty(sqlDb.pFileGroup[j].pDbFile[0].wszFilePath))
                            {
                                strBackupDriveLetter = Path.GetPathRoot(sqlDb.pFileGroup[j].pDbFile[0].wszFilePath);
                                strBackupDriveLetter = strBackupDriveLetter.Substring(0, 1);
                                break;
                            }
                        }
                    }
                }
                catch
                {
                    strBackupDriveLetter = string.Empty;
                }
                #endregion
            }

            // With a null out string the caller wants no path, so nothing is built.
            if (null != strUndoStandbyFileOut)
            {
                #region FormUndoFileName
                try
                {
                    string strDirName = string.Empty;
                    if (bVDiskDbsShareLun)
                    {
                        // Example: drive "D" gives the VDISK key string followed by "__D".
                        strDirName = string.Format("{0}__{1}", SMSQLKeyStrings.VDISK, strBackupDriveLetter);
                    }
                    else
                    {
                        strDirName = string.Format("{0}__{1}", "SQL", strInstanceName);
                    }
                    #region FormUndoFileName
                    // With an empty share, Path.Combine returns just the directory name.
                    strUndoStandbyFileOut = Path.Combine(strBackupShareName, strDirName);
                    //File must be present else we need to set the path as empty
                    FileAttributes fileAttributes = File.GetAttributes(strUndoStandbyFileOut);
                    // A path that names a file rather than a directory is rejected. A missing path
                    // makes GetAttributes throw, which the catch below turns into an empty string.
                    if ((fileAttributes & FileAttributes.Directory) != FileAttributes.Directory)
                    {
                        strUndoStandbyFileOut = string.Empty;
                    }

                    if (false == string.IsNullOrEmpty(strUndoStandbyFileOut) &&
                        false == bVDiskDbsShareLun)
                    {
                        // Example: instance "INST1" and database "Sales" give the prefix, then
                        // "INST1_Sales", then the extension.
                        string strUndoFileName = string.Format("{0}{1}_{2}{3}", SMSQLKeyStrings.UNDO_FILE_PREFIX, strInstanceName, strDbName, SMSQLKeyStrings.UNDO_FILE_EXTENSION);
                        strUndoStandbyFileOut = Path.Combine(strUndoStandbyFileOut, strUndoFileName);
                    }
                    #endregion
                }
                catch
                {
                    strUndoStandbyFileOut = string.Empty;
                }
                #endregion
            }
        }

        /// <summary>
        /// Lets the user pick a folder, not a file. The dialog opens at the text box's current
        /// path, and the text box changes only when the dialog returns OK.
        /// </summary>
        public static void btnUndofile_Click(ref TextBox txtUndoStandbyFile)
        {
            FolderBrowserDialog filedlg = new FolderBrowserDialog();
            filedlg.RootFolder = Environment.SpecialFolder.Desktop;
            filedlg.ShowNewFolderButton = false;
            filedlg.SelectedPath = txtUndoStandbyFile.Text;
            DialogResult result = filedlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                txtUndoStandbyFile.Text = filedlg.SelectedPath;
            }
        }
    }
}
