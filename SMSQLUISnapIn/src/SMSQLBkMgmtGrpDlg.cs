/*
 * Shows a dialog that moves one backup, and every backup sharing its snapshot, to a different
 * retention management group. On load it lists the sharing backups, reads the current group from
 * the snapshot name's suffix and offers the other groups to choose from. OK sends the change to
 * the SnapManager service through m_Agent. It uses one of two calls: if m_pDataInfo is set it
 * sends that object; if it is null it builds a SnapInfo path from m_pDataSet and the index fields.
 * The caller must fill the public fields and text boxes before the form loads, because Load reads
 * them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ServiceModel;
using System.Collections.Generic;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using GaldaLor.SnapManager.SMSQLServices;
using System.Text;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Pairs a component string with a delete type; ToString returns the string so list controls
    /// that show items through ToString display it.
    /// </summary>
    public class SMSQLBkMgmtComp
    {
        public string strBkComp = String.Empty;
        public EnumDeleteType eDelType;
        public override string ToString()
        {
            return strBkComp;
        }
    }

    /// <summary>
    /// Owns the dialog state; the public fields act as its inputs and are read by Load and by the
    /// OK handler.
    /// </summary>
    public class SMSQLMgmtGrpDlg : System.Windows.Forms.Form
    {
        // Specifies the backup directory (snapinfo volume) at the server
        public string m_strSIFPath = String.Empty;
        // Specifies the target SQL server name
        public string m_wszServer = String.Empty;
        /// <summary>
        /// Nested backup catalog used only by the stream-based path, walked with m_nInstance,
        /// m_nDb, m_nFG and m_nFullBk in that order of nesting.
        /// </summary>
        public SmSqlDataSetInstances m_pDataSet;
        public int m_nInstance;
        public int m_nDb;
        public int m_nFG;
        public int m_nFullBk;
        /// <summary>
        /// Service connection; ValidateISnapMgr is checked before each service call.
        /// </summary>
        public SMSQLAgent m_Agent;
        /// <summary>
        /// When set, its parent view is refreshed after a change attempt on the snapshot path.
        /// </summary>
        public SMSQLRestoreCtrl m_ctrlRst;
        /// <summary>
        /// Current group as parsed from the snapshot name, sent to the service as the old level.
        /// </summary>
        public EnumRetentionType m_nRetent;
        /// <summary>
        /// Snapshot backup details; null marks a stream-based backup and sends OK down the other
        /// path.
        /// </summary>
        public SmSqlBackupDataInfo m_pDataInfo;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ColumnHeader colSnapInfoDisk;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnLUN;
        private System.Windows.Forms.ColumnHeader colSIFPath;
        private ListView listMgmtGroups;
        public System.Windows.Forms.Label label7;
        public System.Windows.Forms.TextBox textCurrentMgmtGroup;
        public System.Windows.Forms.Label label5;
        public System.Windows.Forms.Label label4;
        public System.Windows.Forms.Label label3;
        public System.Windows.Forms.Button buttonHelp;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.Button buttonCancel;
        public System.Windows.Forms.Button buttonOK;
        public System.Windows.Forms.ListView listBkups;
        private System.Windows.Forms.ColumnHeader columnSG;
        public System.Windows.Forms.Label label6;
        public System.Windows.Forms.TextBox txtDBName;
        public System.Windows.Forms.TextBox txtSnapShotName;

        public SMSQLMgmtGrpDlg()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            // Blanks the fifth column of listBkups, which no row fills because each row has text
            // plus three subitems.
            columnHeader1.Text = "";
        }

        /// <summary>
        /// Fills listBkups with one row for this backup and one per co-backup that shares the
        /// snapshot, as name, LUN, SnapInfo path and SnapInfo disk.
        /// </summary>
        public bool BuildSingleBackInfoList()
        {
            // Stream-based backups have no snapshot details, so the list stays empty; Load ignores
            // the false result.
            if (m_pDataInfo == null)
            {
                return false;
            }

            ListViewItem item = new ListViewItem();
            // The first row takes its name from the text box the caller filled, not from
            // m_pDataInfo.
            item.Text = txtDBName.Text;
            item.SubItems.Add(m_pDataInfo.wszVDisks);
            item.SubItems.Add(m_pDataInfo.wszSIFDir);
            item.SubItems.Add(m_pDataInfo.wszSIFDisk);
            listBkups.Items.Add(item);

            if (m_pDataInfo.pCoBackInfo != null)
            {
                // Bounded by cCoBackups rather than the array's own length.
                for (uint n = 0; n < m_pDataInfo.cCoBackups; n++)
                {
                    if (m_pDataInfo.pCoBackInfo[n] != null)
                    {
                        ListViewItem item2 = new ListViewItem();
                        item2.Text = m_pDataInfo.pCoBackInfo[n].wszDbName;
                        item2.SubItems.Add(m_pDataInfo.pCoBackInfo[n].wszVDisks);
                        item2.SubItems.Add(m_pDataInfo.pCoBackInfo[n].wszDbSIFPath);
                        item2.SubItems.Add(m_pDataInfo.pCoBackInfo[n].wszSIFDisk);
                        // Appended so co-backups follow the main row in their array order; a
                        // null entry is skipped and the later entries still append in order.
                        listBkups.Items.Add(item2);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the retention group from the end of the snapshot name, shows it and lists every
        /// other group as a choice.
        /// </summary>
        public bool ParseRetentionLevel()
        {
            // The three arrays are matched by index; the loop below starts at 1, so the first slot
            // is never compared and only keeps the indexes aligned.
            string[] mStrRet =
                {
                    "",
                    SMSQLKeyStrings.TEXT_RETENT_SS_DAILY,
                    SMSQLKeyStrings.TEXT_RETENT_SS_WEEKLY,
                    SMSQLKeyStrings.TEXT_RETENT_SS_MONTHLY
                };

            string[] mStrRetDisplay =
                {
                    "Standard",
                    "Daily",
                    "Weekly",
                    "Monthly"
                };

            EnumRetentionType[] mRetType = 
                {
                    EnumRetentionType.eRetentDefault,
                    EnumRetentionType.eRetentDaily,
                    EnumRetentionType.eRetentWeekly,
                    EnumRetentionType.eRetentMonthly
                };

            // Default when no suffix matches, for example a snapshot name with no group suffix,
            // which leaves the group as Standard.
            m_nRetent = EnumRetentionType.eRetentDefault;
            textCurrentMgmtGroup.Text = mStrRetDisplay[0]; // Default (Standard)
            for (int n = 1; n < SMSQLKeyStrings.TOT_RETENT; n++)
            {
                int len = mStrRet[n].Length;
                // Example: if the name ends with the weekly suffix, n=1 fails, n=2 matches,
                // m_nRetent becomes weekly and the box shows "Weekly".
                if (txtSnapShotName.Text.Substring(txtSnapShotName.Text.Length - len) == mStrRet[n])
                {
                    m_nRetent = mRetType[n];
                    textCurrentMgmtGroup.Text = mStrRetDisplay[n];
                    break;
                }
            }

            // Adds each group except the current one; with Weekly current the list holds Standard,
            // Daily and Monthly. The Tag keeps the enum value for the OK handler.
            for (int n = 0; n < SMSQLKeyStrings.TOT_RETENT; n++)
            {
                if (mRetType[n] != m_nRetent)
                {
                    ListViewItem item = new ListViewItem();
                    item.Text = mStrRetDisplay[n];
                    item.Tag = mRetType[n];
                    listMgmtGroups.Items.Add(item);
                }
            }
            return true;
        }

        /// <summary>
        /// Checks that a group is selected, confirms with the user, then sends the change down the
        /// snapshot or the stream-based path.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                if ((null == listMgmtGroups.SelectedItems) || (listMgmtGroups.SelectedItems.Count < 1) || (null == listMgmtGroups.SelectedItems[0]))
                {
                    MessageBox.Show("Select the new backup management group.",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // The OK button's DialogResult is OK, so resetting it to None keeps the form
                    // open and the user can pick a group.
                    DialogResult = DialogResult.None;
                    return;
                }

                EnumRetentionType nNewRetent;
                // Reads back the enum stored in the Tag by ParseRetentionLevel.
                nNewRetent = (EnumRetentionType)(listMgmtGroups.SelectedItems[0].Tag);

                DialogResult dr = MessageBox.Show(
                    "Are you sure you want to change the management group for this backup data set?",
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr != DialogResult.Yes)
                    return;


                if (null == m_pDataInfo) // old stream based backups
                {
                    ChangeStreamBasedBackupRetentionLevel(nNewRetent);
                    return;
                }

                //
                // New style Backups.
                if (m_Agent.ValidateISnapMgr() == true)
                {
                    uint hrCode = 0;

                    try
                    {
                        // Argument order here is new level, then old level; the stream-based call
                        // takes them the other way round.
                        m_Agent.ServiceProvider.config.ChangeBackupRetentionLevel(m_pDataInfo, nNewRetent, m_nRetent);
                    }
                    catch (FaultException<SmException> ex)
                    {
                        // A service fault carries an HRESULT, which is shown with its description
                        // and then also reported through FAILED below.
                        hrCode = ex.Detail.ErrorCode;
						string wszMessage = String.Format("Ex {0} Error {1} ", ex.Message, ex.Detail.ErrorCode);
                        wszMessage += SMSQLHResult.GetErrorDescription(hrCode);

                        MessageBox.Show(wszMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (FaultException ex)
                    {
                        // Faults with no error detail are turned into E_FAIL so the later FAILED
                        // check still reports failure.
                        hrCode = 0x80004005; // E_FAIL
                        string wszMessage = String.Format("Ex {0}", ex.Message);

                        MessageBox.Show(wszMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    }
                    catch (Exception ex)
                    {
                        hrCode = 0x80004005; // E_FAIL
                        string wszMessage = String.Format("Ex {0}", ex.Message);

                        MessageBox.Show(wszMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    if (m_ctrlRst != null)
                    {
                        // Refreshes the parent view whether the change worked or not, so the view
                        // is redrawn from the service's current data.
                        m_ctrlRst.m_parentView.Refresh(); 
                    }
                    if (SMSQLHResult.FAILED(hrCode))
                    {
                        SMSQLHResult.ReportCode(hrCode, "Failed to change the specified backup management group. Check the SnapManager backup report and the Application event log for details.");
                    }
                    else
                    {
                        MessageBox.Show("The management group for the specified backup data set was changed.",
                            SMSQLResource.MGMT_GROUP, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    MessageBox.Show("Invalid SnapManager for SQL Server pointer.",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                // Catches anything thrown outside the service call, such as a Tag that is not an
                // EnumRetentionType.
                string wszMsg = "Failed to change the specified backup management group.";
                wszMsg += ex.Message;
                MessageBox.Show(wszMsg, SMSQLResource.MSG_TITLE,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Makes the fields read-only, then fills the backup list before parsing the group; both
        /// read values the caller set before showing the form.
        /// </summary>
        private void SMSQLMgmtGrpDlg_Load(object sender, EventArgs e)
        {
            try
            {
                // Make the control disabled
                textCurrentMgmtGroup.Enabled = false;
                txtDBName.Enabled = false;
                txtSnapShotName.Enabled = false;

                Cursor.Current = Cursors.WaitCursor;

                BuildSingleBackInfoList();
                ParseRetentionLevel();

                // The finally block still runs after this return, so the cursor is restored on
                // success and on error.
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while loading the backup management group information.\nDetails : " +
                                ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Restore the cursor
                Cursor.Current = Cursors.Default;
            }
        }


        /// <summary>
        /// Builds the SnapInfo path of a stream-based full backup from the catalog indexes and asks
        /// the service to move it to nNewRetent.
        /// </summary>
        private void ChangeStreamBasedBackupRetentionLevel(EnumRetentionType nNewRetent)
        {
            // Get the Hostname
            string wszHost = m_pDataSet.wszHost;
            // Get the Instance name
            string wszInstance = m_pDataSet.pDBsSet[m_nInstance].wszServer;
            // The four index fields must be in range for the nested arrays; they are used without
            // any bounds checks.
            string wszDir = m_pDataSet.pDBsSet[m_nInstance].pDbSet[m_nDb].wszDbSIFDir;
            string wszFG = m_pDataSet.pDBsSet[m_nInstance].pDbSet[m_nDb].pFGSet[m_nFG].wszFGName;
            string wszDbName = m_pDataSet.pDBsSet[m_nInstance].pDbSet[m_nDb].wszDbName;
            string wszBackTime = m_pDataSet.pDBsSet[m_nInstance].pDbSet[m_nDb].pFGSet[m_nFG].pFullSet[m_nFullBk].wszTimeStamp;
            StringBuilder wszVSS = new StringBuilder();
            StringBuilder wszPath = new StringBuilder();
			uint hrCode = 0;


            wszPath.Append(wszDir);
            // Appends the existing subfolder names and a folder named from the timestamp and the
            // database, joined by a double underscore.
            wszVSS.AppendFormat("\\{0}\\{1}\\{2}__{3}",
                                    SMSQLKeyStrings.SNAPINFO_PREFIX_FGDIR, // FGDir
                                    SMSQLKeyStrings.SNAPINFO_DB_BACKUP_DIR, // Databases
                                    wszBackTime.Remove(0, 1), // Backup Time
                                    wszDbName       // Database Name
                                   );


            // PathAppend writes into wszPath by reference; a false result stops the change with a
            // warning and no service call.
            if (true == SMSQLHelper.PathAppend(ref wszPath, wszVSS))
            {
                if (m_Agent.ValidateISnapMgr() == true)
                {
                    try
                    {
                        // Old level comes before new level here, the reverse of the snapshot-path
                        // call.
                        m_Agent.ServiceProvider.config.ChangeStreamBackRetentionLevel(wszPath.ToString(), wszInstance,
                            wszDbName, wszBackTime, wszHost, m_nRetent, nNewRetent);
                    }
                    catch (FaultException<SmException> ex)
                    {
                        hrCode = ex.Detail.ErrorCode;
                        string wszMessage = "Failed to change the backup retention level.\n";
                        wszMessage += SMSQLHResult.GetErrorDescription(hrCode);

                        MessageBox.Show(wszMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (FaultException)
                    {
                        // Faults with no detail become E_FAIL, so the failure report below runs
                        // after the message box.
                        hrCode = 0x80004005; // E_FAIL
                        string wszMessage = "Failed to get the SnapManager backup information.\n";

                        MessageBox.Show(wszMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (Exception)
                    {
                        hrCode = 0x80004005; // E_FAIL
                        string wszMessage = "Failed to get the SnapManager backup information.\n";

                        MessageBox.Show(wszMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    if (SMSQLHResult.FAILED(hrCode))
                    {
                        SMSQLHResult.ReportCode(hrCode, "Failed to change the specified backup management group. Check the SnapManager backup report and the Application event log for details.");
                        // Returns before the success message; unlike the snapshot path, no view
                        // refresh follows here.
                        return;
                    }

                    MessageBox.Show("The management group of the specified backup data set was changed.",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show("SnapManager for SQL Server is not operating.",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show("Unable to call PathAppend.",
                                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Opens the dialog's help topic in the compiled help file, with this form as parent.
            Help.ShowHelp(this, "SnapMgrSql.chm", "GUID-D2F69E58-37FA-42EF-940C-E31DE2442F4B.html");
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed designer components are released, and only on an explicit dispose, not
            // from the finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.colSnapInfoDisk = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnLUN = new System.Windows.Forms.ColumnHeader();
            this.colSIFPath = new System.Windows.Forms.ColumnHeader();
            this.listMgmtGroups = new System.Windows.Forms.ListView();
            this.label7 = new System.Windows.Forms.Label();
            this.textCurrentMgmtGroup = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.listBkups = new System.Windows.Forms.ListView();
            this.columnSG = new System.Windows.Forms.ColumnHeader();
            this.label6 = new System.Windows.Forms.Label();
            this.txtDBName = new System.Windows.Forms.TextBox();
            this.txtSnapShotName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // colSnapInfoDisk
            // 
            this.colSnapInfoDisk.Text = "SnapInfo Disk";
            this.colSnapInfoDisk.Width = 100;
            // 
            // columnLUN
            // 
            this.columnLUN.Text = "LUN";
            this.columnLUN.Width = 80;
            // 
            // colSIFPath
            // 
            this.colSIFPath.Text = "SnapInfo Path";
            this.colSIFPath.Width = 160;
            // 
            // listMgmtGroups
            // 
            this.listMgmtGroups.Location = new System.Drawing.Point(287, 308);
            this.listMgmtGroups.MultiSelect = false;
            this.listMgmtGroups.Name = "listMgmtGroups";
            this.listMgmtGroups.Size = new System.Drawing.Size(159, 76);
            this.listMgmtGroups.TabIndex = 42;
            this.listMgmtGroups.UseCompatibleStateImageBehavior = false;
            this.listMgmtGroups.View = System.Windows.Forms.View.List;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(204, 308);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(77, 13);
            this.label7.TabIndex = 41;
            this.label7.Text = "Change to ==>";
            // 
            // textCurrentMgmtGroup
            // 
            this.textCurrentMgmtGroup.Location = new System.Drawing.Point(13, 308);
            this.textCurrentMgmtGroup.Name = "textCurrentMgmtGroup";
            this.textCurrentMgmtGroup.Size = new System.Drawing.Size(185, 20);
            this.textCurrentMgmtGroup.TabIndex = 40;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(284, 287);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(132, 13);
            this.label5.TabIndex = 39;
            this.label5.Text = "New &Management Group: ";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(11, 287);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(144, 13);
            this.label4.TabIndex = 38;
            this.label4.Text = "Current Management Group: ";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(13, 263);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(306, 13);
            this.label3.TabIndex = 37;
            this.label3.Text = "Select the backup management group you want to change to.  ";
            // 
            // buttonHelp
            // 
            this.buttonHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonHelp.Location = new System.Drawing.Point(271, 399);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(75, 23);
            this.buttonHelp.TabIndex = 32;
            this.buttonHelp.Text = "&Help";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(13, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(111, 13);
            this.label2.TabIndex = 31;
            this.label2.Text = "Database Name/LUN";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(14, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 13);
            this.label1.TabIndex = 30;
            this.label1.Text = "Snapshot Name: ";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCancel.Location = new System.Drawing.Point(190, 399);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 29;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonOK.Location = new System.Drawing.Point(109, 399);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 28;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // listBkups
            // 
            this.listBkups.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnSG,
            this.columnLUN,
            this.colSIFPath,
            this.colSnapInfoDisk,
            this.columnHeader1});
            this.listBkups.GridLines = true;
            this.listBkups.Location = new System.Drawing.Point(17, 110);
            this.listBkups.Name = "listBkups";
            this.listBkups.Size = new System.Drawing.Size(471, 138);
            this.listBkups.TabIndex = 36;
            this.listBkups.UseCompatibleStateImageBehavior = false;
            this.listBkups.View = System.Windows.Forms.View.Details;
            // 
            // columnSG
            // 
            this.columnSG.Text = "Database/LUN";
            this.columnSG.Width = 120;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(14, 68);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(465, 39);
            this.label6.TabIndex = 35;
            this.label6.Text = "Caution: The backup management group of all backups that share this snapshot will" +
                " be changed.\r\n\r\nBackups sharing this snapshot:\r\n";
            // 
            // txtDBName
            // 
            this.txtDBName.Location = new System.Drawing.Point(148, 12);
            this.txtDBName.Name = "txtDBName";
            this.txtDBName.Size = new System.Drawing.Size(339, 20);
            this.txtDBName.TabIndex = 34;
            // 
            // txtSnapShotName
            // 
            this.txtSnapShotName.Location = new System.Drawing.Point(148, 38);
            this.txtSnapShotName.Name = "txtSnapShotName";
            this.txtSnapShotName.Size = new System.Drawing.Size(339, 20);
            this.txtSnapShotName.TabIndex = 33;
            // 
            // SMSQLMgmtGrpDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(499, 438);
            this.Controls.Add(this.listMgmtGroups);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.textCurrentMgmtGroup);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.listBkups);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtDBName);
            this.Controls.Add(this.txtSnapShotName);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSQLMgmtGrpDlg";
            this.Text = "Change Backup Management Group";
            this.Load += new System.EventHandler(this.SMSQLMgmtGrpDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


    }
}
